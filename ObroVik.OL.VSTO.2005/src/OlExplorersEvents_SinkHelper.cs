/*
 * Advises itself on the application's Explorers collection through a COM connection point and, for
 * each new explorer, creates a per-explorer sink chosen by host version and keeps it in a list.
 * Explorer events reach the ADXOlFormsManager owner as ADXOlExplorerArguments built around the
 * explorer object. On close, the per-explorer sink calls back into the collection sink, which
 * notifies the manager and unlists the sink; the per-explorer sink then unadvises and releases
 * itself. ConnectTo must run before any events arrive. RemoveConnection disconnects every listed
 * sink before unadvising the collection.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.OL
{
    #region ADXOlExplorerBeforeFolderSwitchEventArgs
    /// <summary>
    /// Carries the explorer and the target folder of a folder switch as given, along with a Cancel
    /// flag that handlers can read and set.
    /// </summary>
    [ComVisible(false)]
	public class ADXOlExplorerBeforeFolderSwitchEventArgs : EventArgs
	{
		#region Fields
        private object explorer;
        private object newFolder;
		private bool  cancel;
		#endregion Fields

		#region ADXOlExplorerBeforeFolderSwitchEventArgs(object explorer, object newFolder, bool cancel)
		public ADXOlExplorerBeforeFolderSwitchEventArgs(object explorer, object newFolder, bool cancel)
		{
			this.explorer  = explorer;
            this.newFolder = newFolder; 
			this.cancel    = cancel;
		}
		#endregion 
				
		#region Properties
		public object Explorer
		{
			get
			{
				return this.explorer;
			}
		}
        public object NewFolder
        {
            get
            {
                return this.newFolder;
            }
        }

		public bool Cancel {
			set
			{
				this.cancel = value;
			}
			get
			{
				return this.cancel;
			}
		}
		#endregion Properties
	}
    #endregion ADXOlExplorerBeforeFolderSwitchEventArgs

    #region OlExplorersEvents_SinkHelper
    #region OlExplorersEvents_SinkHelper
    /// <summary>
    /// Advised on the Explorers collection. It owns one OlExplorerEvents_BaseLogic sink for each
    /// registered explorer and forwards their notifications to the forms manager passed to the
    /// constructor.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorersEvents_SinkHelper : IExplorersEvents, IDisposable
    {
        #region Fields
        /// <summary>
        /// Set by ConnectTo together with m_Cookie. A non-zero cookie means the sink is advised,
        /// and RemoveConnection resets both.
        /// </summary>
        private UCOMIConnectionPoint m_oConnectionPoint;

        protected ADXOlFormsManager owner;
        /// <summary>
        /// Holds sinks added by RegisterExplorer after a successful ConnectTo. UnregisterExplorer
        /// removes single entries, and RemoveConnection clears the list.
        /// </summary>
        private ArrayList explorerList;
        /// <summary>
        /// RegisterExplorer searches this string to choose the sink class.
        /// </summary>
        private string hostVersion;
        /*
         * Simple error handler.
         */
        private void DoError(Exception e, object sender, string whereHappened)
        {
            string message = "Error occured in " + whereHappened
                + " . See 'Details' section to get more detailed information about the error.";

			string caption = String.Format("{0} error: ", sender.GetType().FullName);
			if (ADXExceptionManager.ShowDialog(caption, message, e, 
				MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, 
				ADXExceptionManager.UserErrorDefaultButton.Button3) == DialogResult.Cancel)
				throw (e);
        }

		/// <summary>
		/// Both properties return the same manager reference, which is null after Dispose.
		/// </summary>
		internal ADXOlFormsManager FormsManager { get { return this.Owner; } }
		internal ADXOlFormsManager Owner 
		{ 
			get 
			{ 
				return owner; 
			} 
		}
		#endregion Fields

        private bool disposed = false;
        private int m_Cookie = 0;
		
        /// <summary>
        /// The Explorers collection fetched in ConnectTo. It serves as the connection point
        /// container and is released in Dispose.
        /// </summary>
        private object _explorers = null;

		#region OlExplorersEvents_SinkHelper(ADXOlFormsManager owner)
		/// <summary>
		/// Constructor.
		/// </summary>
        public OlExplorersEvents_SinkHelper(ADXOlFormsManager owner, string hostVersion)
		{
			this.m_oConnectionPoint = null;
            this.m_Cookie = 0;
			this.owner = owner;
            explorerList = new ArrayList();
            this.hostVersion = hostVersion;
		}
		#endregion OlExplorersEvents_SinkHelper(ADXOlFormsManager owner) 

		#region Finalizer
        ~OlExplorersEvents_SinkHelper()
        {
            Dispose();
        }
		#endregion Finalizer
		
		#region Dispose()
		/// <summary>
		/// The disposed flag is set first, so a finalizer call after an explicit Dispose does
		/// nothing. Only COM references are released here; the advise is undone only in
		/// RemoveConnection.
		/// </summary>
		public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.owner = null;
                if (this.m_oConnectionPoint != null)
                {
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                    this.m_oConnectionPoint = null;
                }

                if (_explorers != null)
                {
                    Marshal.ReleaseComObject(_explorers);
                    _explorers = null;
                }
                
                // Take yourself off the Finalization queue 
                // to prevent finalization code for this object
                // from executing a second time.
                GC.SuppressFinalize(this);
            }
		}

		#endregion Dispose()

        #region internal ExplorerList
        internal System.Collections.ArrayList ExplorerList
        {
            get
            {
                return explorerList;
            }
        }
        #endregion internal ExplorerList

        #region ConnectTo(object app)
        /// <summary>
        /// Reads the Explorers property by late binding, finds the connection point for the fixed
        /// interface ID through the collection's container, and advises this object on it. A
        /// non-zero cookie makes a repeat call return false at once, and any exception also returns
        /// false.
        /// </summary>
        internal bool ConnectTo(object app)
        {
            if (m_Cookie != 0)
                return false;
            try
            {
                 this._explorers = app.GetType().InvokeMember("Explorers", BindingFlags.GetProperty, null, app, null);
                if (this._explorers != null)
                {
                    Guid iEventsGuid = new System.Guid("00063078-0000-0000-C000-000000000046");
                    UCOMIConnectionPointContainer container = ((UCOMIConnectionPointContainer)this._explorers);
                    container.FindConnectionPoint(ref iEventsGuid, out m_oConnectionPoint);
                    if (m_oConnectionPoint != null)
                    {
                        IExplorersEvents events = (IExplorersEvents)this;
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    }
                    container = null;
                }
            }
            catch 
            {
                return false;
            }
            // True only when Advise produced a positive cookie. If no connection point was found,
            // the cookie stays 0 and the result is false.
            return m_Cookie > 0;
        }
        #endregion ConnectTo(object app)

        #region RemoveConnection()
        /// <summary>
        /// Does nothing unless advised. Each listed sink is disconnected and disposed before this
        /// object unadvises, and then the list is cleared. Exceptions go to DoError, which rethrows
        /// only on Cancel. Otherwise the connection point is released and the cookie reset to zero,
        /// so ConnectTo can advise again.
        /// </summary>
        internal void RemoveConnection()
        {
            if (m_Cookie != 0 && m_oConnectionPoint != null)
            {
                try
                {
                    for (int i = 0; i < explorerList.Count; i++)
                    {
                        if ((explorerList[i] as OlExplorerEvents_BaseLogic)._Explorer != null)
                        {
                            string expl = OutlookUtils.GetExplorerCaption((explorerList[i] as OlExplorerEvents_BaseLogic)._Explorer);
                        }
                        (explorerList[i]as OlExplorerEvents_BaseLogic).RemoveConnection();
                        (explorerList[i] as OlExplorerEvents_BaseLogic).Dispose();
                    }
                    m_oConnectionPoint.Unadvise(m_Cookie);
                    explorerList.Clear();
                }
                catch(Exception ex)
                {
                    DoError(ex, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

                if (m_oConnectionPoint != null)
                {
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                    m_oConnectionPoint = null;
                    m_Cookie = 0;
                }
            }
        }
        #endregion RemoveConnection()

        
        #region internal ExistsInList()
        /// <summary>
        /// Looks the sink up with ArrayList.Contains. A null list gives false.
        /// </summary>
        internal bool ExistsInList(OlExplorerEvents_BaseLogic expl)
        {
            if (ExplorerList == null)
                return false;
            return ExplorerList.Contains(expl);
        }
        #endregion internal ExistsInList()

        #region internal UnregisterExplorer()
        internal void UnregisterExplorer(OlExplorerEvents_BaseLogic expl)
        {
            if (ExplorerList != null)
            {
                int no = ExplorerList.IndexOf(expl);
                ExplorerList.RemoveAt(no);
            }
        }
        #endregion internal UnregisterExplorer()
        #region internal ExistsInListAtObj(object ExplorerObj)
        /// <summary>
        /// Matches by the explorer window handle rather than by object, so an explorer object
        /// counts as registered when any listed sink has the same handle. A null object gives
        /// false, and entries of other types are skipped.
        /// </summary>
        internal bool ExistsInListAtObj(object ExplorerObj)
        {
            if (ExplorerObj == null)
                return false;
            else
            {
                IntPtr wHandle = WindowsAPI.GetExplorerWindowHandle(ExplorerObj);
                for (int i = 0; i < ExplorerList.Count; i++)
                    if ((ExplorerList[i] is OlExplorerEvents_BaseLogic) && ((ExplorerList[i] as OlExplorerEvents_BaseLogic).ExplorerWindowHandle == wHandle))
                        return true;
                return false;
            }
        }
        #endregion internal ExistsInListAtObj(object ExplorerObj)

        #region internal OlExplorerEvents_BaseLogic RegisterExplorer(object ExplorerObj)
        /// <summary>
        /// Chooses the sink by host version: when IndexOfADXString finds "11.0" or "10.0" in
        /// it, the _10 event interface is used, otherwise the older one. A null explorer yields
        /// null.
        /// </summary>
        internal OlExplorerEvents_BaseLogic RegisterExplorer(object ExplorerObj)
        {
            OlExplorerEvents_BaseLogic explEvent = null;
            if (ExplorerObj != null)
            {
                if (Globals.IndexOfADXString(hostVersion, "11.0") >= 0)
                    explEvent = new OlExplorerEvents_10_SinkHelper(this);
                else if (Globals.IndexOfADXString(hostVersion, "10.0") >= 0)
                    explEvent = new OlExplorerEvents_10_SinkHelper(this);
                else
                    explEvent = new OlExplorerEvents_SinkHelper(this);
                // A sink whose ConnectTo fails is left out of the list but is still returned to
                // the caller.
                if (explEvent != null)
                    if (explEvent.ConnectTo(ExplorerObj))
                        explorerList.Add(explEvent);
            }
            return explEvent;
        }
        #endregion internal RegisterExplorer()

        /// <summary>
        /// Registers the explorer before telling the forms manager, so the new sink is already
        /// listed while DoExplorerNew runs; the registration result is not checked. The finally
        /// block disposes the arguments even if DoExplorerNew throws.
        /// </summary>
        internal void DoNewExplorer(object sender, object explorer)
        {
            RegisterExplorer(explorer);
            ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner, explorer, ADXOlCodeContext.NewExplorer);
            try
            {
                owner.DoExplorerNew(args);
            }
            finally
            {
                args.Dispose();
                args = null;
            }
        }
        #region internal DoExplorerClose(OlExplorerEvents_BaseLogic expl)
        /// <summary>
        /// Skipped once Dispose has cleared owner. The manager hears of the close while the sink is
        /// still listed. The sink is then removed, and the same arguments go to
        /// DeleteExplorerWindowsForSearching before the using block disposes them.
        /// </summary>
        internal void DoExplorerClose(OlExplorerEvents_BaseLogic expl)
        {
            if (owner != null)
            {
                using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner, expl._Explorer, ADXOlCodeContext.ExplorerClose))
                {
                    FormsManager.DoExplorerClose(args);
                    UnregisterExplorer(expl);
                    FormsManager.DeleteExplorerWindowsForSearching(args);
                }
            }
        }
        #endregion internal DoExplorerClose(OlExplorerEvents_BaseLogic expl)

		#region IExplorersEvents Members
		/// <summary>
		/// The COM event enters here and passes the collection sink as sender.
		/// </summary>
		void IExplorersEvents.NewExplorer (object explorer)  { DoNewExplorer (this, explorer); }
		#endregion IExplorersEvents Members
    }
    #endregion OlExplorersEvents_SinkHelper

    #region OlExplorerEvents_BaseLogic
    /// <summary>
    /// Shared logic for one explorer's event sink. It advises itself on the explorer's connection
    /// point named by GetGUID and keeps the explorer object and its window handle. It routes close
    /// and activate back through the collection sink to the forms manager. Subclasses supply
    /// GetGUID and implement the matching event interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class OlExplorerEvents_BaseLogic : IDisposable
    {
        #region Fields
        private UCOMIConnectionPoint m_oConnectionPoint;
        private int m_Cookie;

        protected OlExplorersEvents_SinkHelper owner;
        private object _explorer;

        /// <summary>
        /// Returns the interface ID string that ConnectTo passes to FindConnectionPoint.
        /// </summary>
        protected abstract string GetGUID();
        /*
         * Simple error handler.
         */
        private void DoError(Exception e, object sender, string whereHappened)
        {
            string message = "Error occured in " + whereHappened
                + " . See 'Details' section to get more detailed information about the error.";

            string caption = String.Format("{0} error: ", sender.GetType().FullName);
            if (ADXExceptionManager.ShowDialog(caption, message, e, 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, 
                ADXExceptionManager.UserErrorDefaultButton.Button3) == DialogResult.Cancel)
                throw (e);
        }
		
		internal OlExplorersEvents_SinkHelper Owner 
		{ 
			get 
			{ 
				return owner; 
			} 
		}

		/// <summary>
		/// Null once Dispose has cleared owner, or when the collection sink has lost its manager.
		/// </summary>
		internal ADXOlFormsManager FormsManager 
		{ 
			get 
			{ 
				if (Owner == null)
					return null;
				return owner.Owner; 
			} 
		}

		internal IntPtr ExplorerWindowHandle 
		{ 
			get 
			{ 
				return explorerWindowHandle; 
			} 
		}
		internal IntPtr ReadingPaneHandle 
		{ 
			get 
			{ 
				return readingPaneHandle; 
			} 
		}
		#endregion Fields

		private bool disposed = false;
		/// <summary>
		/// Set in ConnectTo and left at zero when the handle lookup throws. ExistsInListAtObj
		/// compares against this value.
		/// </summary>
		private IntPtr explorerWindowHandle = IntPtr.Zero;
		private IntPtr readingPaneHandle = IntPtr.Zero;
		
		#region OlExplorerEvents_BaseLogic(ExplorersEvents_SinkHelper owner)
		/// <summary>
		/// Constructor.
		/// </summary>
		public OlExplorerEvents_BaseLogic(OlExplorersEvents_SinkHelper owner)
		{
			this.m_oConnectionPoint = null;
			this.m_Cookie = 0;
			this.owner = owner;
		}
		#endregion OlExplorerEvents_BaseLogic(ExplorersEvents_SinkHelper owner)

        internal object _Explorer 
		{ 
			get 
			{ 
				return _explorer; 
			} 
		}
		#region Dispose()
        
        /// <summary>
        /// The disposed guard makes the finalizer and explicit calls release the connection point
        /// and explorer only once. Clearing owner makes DoExplorerActivate do nothing afterwards.
        /// </summary>
        public void Dispose() 
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.owner = null;
                if (this.m_oConnectionPoint != null)
                {
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                    this.m_oConnectionPoint = null;
                }

                if (_explorer != null)
                {
                    Marshal.ReleaseComObject(_explorer);
                    _explorer = null;
                }

                // Take yourself off the Finalization queue 
                // to prevent finalization code for this object
                // from executing a second time.
                GC.SuppressFinalize(this);
            }
        }

        #endregion Dispose()

		#region internal window notifications
        internal void DoWindowReadingPaneClose()
        {
        }

        internal void DoWindowChildReadingPaneCreated(IntPtr ChildReadingPaneHandle)
        {
        }
        internal void DoWindowReadingPaneHide()
        {
        }
        internal void DoWindowExplorerClose(IntPtr InspectorWindowHandle)
        {
        }
		#endregion internal window notifications

        #region ConnectTo(object explorer)
        /// <summary>
        /// Stores the explorer first, so _Explorer is set for later events, then reads its window
        /// handle and ignores any failure. It then treats the explorer as a connection point
        /// container and advises on the point for GetGUID. Returns false if already advised or on
        /// any exception, and otherwise true only for a positive cookie.
        /// </summary>
        internal bool ConnectTo(object explorer)
        {
            if (m_Cookie != 0)
                return false;
            try
            {
                if (explorer != null)
                {
                    _explorer = explorer;
                    try 
                    {
						explorerWindowHandle = WindowsAPI.GetExplorerWindowHandle(explorer);
					}
                    catch
                    {}

                    IntPtr readingPane;
                    if (this.ExplorerWindowHandle != IntPtr.Zero)
						readingPane = IntPtr.Zero;

                    Guid iEventsGuid = new System.Guid(this.GetGUID());
                    UCOMIConnectionPointContainer container = ((UCOMIConnectionPointContainer)_explorer);
                    container.FindConnectionPoint(ref iEventsGuid, out m_oConnectionPoint);
                    if (m_oConnectionPoint != null)
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    container = null;
                }
            }
            catch
            {

                return false;
            }
            return m_Cookie > 0;
        }
        #endregion ConnectTo(object explorer)
        #region RemoveConnection()
        /// <summary>
        /// Runs only while advised. Unadvise errors go to DoError. Afterwards the connection point
        /// and explorer are released and the cookie is reset, so _Explorer is null from here on.
        /// </summary>
        internal void RemoveConnection()
        {
            if (m_Cookie != 0 && m_oConnectionPoint != null)
            {
                try
                {
                    m_oConnectionPoint.Unadvise(m_Cookie);
                }
                catch(Exception ex)
                {
                    DoError(ex, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }

                if (m_oConnectionPoint != null)
                {
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                    m_oConnectionPoint = null;
                    m_Cookie = 0;
                }
                if (_explorer != null)
                {
                    Marshal.ReleaseComObject(_explorer);
                    _explorer = null;
                }
            }
        }
        #endregion RemoveConnection()

        internal void DoReadingPaneShowing()
        {
        }


        /// <summary>
        /// The list check makes a repeated Close do nothing once the sink has been unlisted. The
        /// owner is notified first because its arguments are built from _Explorer, which
        /// RemoveConnection releases and clears; Dispose then drops the owner reference.
        /// </summary>
        internal void DoExplorerClose()
        {
            if (owner.ExistsInList(this))
            {
                owner.DoExplorerClose(this);
                RemoveConnection();
                Dispose();
            }
            
        }

        /// <summary>
        /// Forwards only while both the collection sink and its forms manager are present.
        /// </summary>
        internal void DoExplorerActivate()
        {
            if (owner != null && owner.Owner != null)
                FormsManager.DoExplorerActivate(this);
        }
    }
    #endregion OlExplorerEvents_BaseLogic

    #region OlExplorerEvents_SinkHelper
    /// <summary>
    /// Sink for the event interface with void handlers. Each handler wraps _Explorer in FolderEvent
    /// arguments and passes them to the forms manager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorerEvents_SinkHelper : OlExplorerEvents_BaseLogic, IExplorerEvents
    {

        #region OlExplorerEvents_SinkHelper(ExplorersEvents_SinkHelper owner)
        /// <summary>
        /// Constructor.
        /// </summary>
        public OlExplorerEvents_SinkHelper(OlExplorersEvents_SinkHelper owner)
            : base(owner)
        { }
        #endregion OlExplorerEvents_SinkHelper(ExplorersEvents_SinkHelper owner)
        #region Finalizer
        /// <summary>
        /// Dispose is guarded, so this does nothing after an explicit Dispose.
        /// </summary>
        ~OlExplorerEvents_SinkHelper()
        {
            Dispose();
        }
        #endregion Finalizer

        #region IExplorerEvents Members

        protected override string GetGUID()
        {
            return "0006304F-0000-0000-C000-000000000046";
        }

        void IExplorerEvents.Activate()
		{
            DoExplorerActivate();
        }

        void IExplorerEvents.FolderSwitch()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerFolderSwitch(args);
            }
        }

        /// <summary>
        /// The forms manager receives one set of arguments for the explorer and a second that also
        /// holds newFolder. newFolder is released after both sets are disposed.
        /// </summary>
        void IExplorerEvents.BeforeFolderSwitch(object newFolder, ref bool cancel)
        {
            using (ADXOlExplorerArguments args1 = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                using (ADXOlExplorerArguments args2 = new ADXOlExplorerArguments(owner.Owner, _Explorer, newFolder, ADXOlCodeContext.FolderEvent))
                {
                    FormsManager.DoExplorerBeforeFolderSwitch(args1, args2);
                }
            }
			Globals.ReleaseComObject(newFolder);
        }

        void IExplorerEvents.ViewSwitch()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerViewSwitch(args);
            }

        }

        void IExplorerEvents.BeforeViewSwitch(object newView, ref bool cancel)
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerBeforeViewSwitch(args);
            }

        }

        void IExplorerEvents.Deactivate()
        {}

        void IExplorerEvents.SelectionChange()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerSelectionChange(args);
            }
        }

        /// <summary>
        /// Goes through the shared close path in the base class, which unlists, unadvises and
        /// disposes this sink.
        /// </summary>
        void IExplorerEvents.Close()
        {
            DoExplorerClose();
        }



        #endregion
    }
    #endregion OlExplorerEvents_SinkHelper

    #region OlExplorerEvents_10_SinkHelper
    /// <summary>
    /// Sink for the event interface whose handlers return int. Every handler returns 0, and those
    /// that do work forward to the same forms-manager methods as the void-handler sink.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorerEvents_10_SinkHelper: OlExplorerEvents_BaseLogic, IExplorerEvents_10
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OlExplorerEvents_10_SinkHelper(OlExplorersEvents_SinkHelper owner)
            : base(owner)
        { }

        #region Finalizer
        ~OlExplorerEvents_10_SinkHelper()
        {
            Dispose();
        }
        #endregion Finalizer

        #region IExplorerEvents_10 Members

        /// <summary>
        /// This interface ID is what ConnectTo advises on for this sink.
        /// </summary>
        protected override string GetGUID()
        {
            return "0006300F-0000-0000-C000-000000000046";
        }

        int IExplorerEvents_10.Activate()
        {
            DoExplorerActivate();
            return 0;
        }

        int IExplorerEvents_10.FolderSwitch()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
                FormsManager.DoExplorerFolderSwitch(args);
            return 0;
        }

        int IExplorerEvents_10.BeforeFolderSwitch(object newFolder, ref bool cancel)
        {
            using (ADXOlExplorerArguments args1 = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                using (ADXOlExplorerArguments args2 = new ADXOlExplorerArguments(owner.Owner, _Explorer, newFolder, ADXOlCodeContext.FolderEvent))
                {
                    FormsManager.DoExplorerBeforeFolderSwitch(args1, args2);
                    Globals.ReleaseComObject(newFolder);
                }
            }
            return 0;
        }

        int IExplorerEvents_10.ViewSwitch()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
                FormsManager.DoExplorerViewSwitch(args);
            return 0;
        }

        int IExplorerEvents_10.BeforeViewSwitch(object newView, ref bool cancel)
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerBeforeViewSwitch(args);
            }
            return 0;
        }

        int IExplorerEvents_10.Deactivate()
        {
            return 0;
        }

        int IExplorerEvents_10.SelectionChange()
        {
            using (ADXOlExplorerArguments args = new ADXOlExplorerArguments(owner.Owner, _Explorer, ADXOlCodeContext.FolderEvent))
            {
                FormsManager.DoExplorerSelectionChange(args);
            }
            return 0;
        }

        int IExplorerEvents_10.Close()
        {
            DoExplorerClose();
            return 0;
        }


        int IExplorerEvents_10.BeforeMaximize(ref bool cancel)
        {
            return 0;
        }

        int IExplorerEvents_10.BeforeMinimize(ref bool cancel)
        {
            return 0;
        }

        int IExplorerEvents_10.BeforeMove(ref bool cancel)
        {
            return 0;
        }

        int IExplorerEvents_10.BeforeSize(ref bool cancel)
        {
            return 0;
        }


        void IExplorerEvents_10.BeforeItemCopy(ref bool cancel)
        {
            
        }

        void IExplorerEvents_10.BeforeItemCut(ref bool cancel)
        {
            
        }

        void IExplorerEvents_10.BeforeItemPaste(object clipboardContent, object folder, ref bool cancel)
        {
            
        }


        #endregion


    }
    #endregion OlExplorerEvents_10_SinkHelper
    #endregion OlExplorersEvents_SinkHelper
}
