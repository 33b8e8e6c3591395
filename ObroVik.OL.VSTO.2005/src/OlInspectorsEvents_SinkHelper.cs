/*
 * Advises itself on the application's Inspectors collection and creates a per-inspector sink for
 * each new inspector that passes a check on its current item. An inspector is registered only when
 * its item's Class can be read and CheckOlInspectorItemTypes accepts it; the sink class depends on
 * the owner's OutlookVersion. A registered inspector is announced to the forms manager and then
 * activated through its sink, while an unregistered inspector object is released at once.
 * RemoveConnection disconnects every listed sink before unadvising and always resets the state.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorsEvents_SinkHelper : IInspectorsEvents, IDisposable
    {
        #region Fields
        private UCOMIConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// A non-zero value means ConnectTo advised successfully; RemoveConnection always resets it
        /// to 0.
        /// </summary>
        private int m_Cookie;

        protected ADXOlFormsManager owner;
        /// <summary>
        /// Holds sinks that connected successfully in RegisterInspector. RemoveConnection clears
        /// it.
        /// </summary>
        private ArrayList inspectorList;
		internal ADXOlFormsManager Owner 
		{ 
			get 
			{ 
				return owner; 
			} 
		}
		internal ADXOlFormsManager FormsManager 
		{ 
			get { return Owner; } 
		}

		internal ArrayList InspectorList
        {
            get
            {
                return inspectorList;
            }
        }

		#endregion Fields

		private bool disposed = false;
		private object inspectorsObj = null;
		#region OlInspectorsEvents_SinkHelper(ADXOlFormsManager owner)
		/// <summary>
		/// Constructor.
		/// </summary>
		public OlInspectorsEvents_SinkHelper(ADXOlFormsManager owner)
		{
		    inspectorList = new System.Collections.ArrayList();
			this.m_oConnectionPoint = null;
            this.m_Cookie = 0;
			this.owner = owner;
		}
		#endregion OlInspectorsEvents_SinkHelper(ADXOlFormsManager owner) 

		#region Finalizer
        ~OlInspectorsEvents_SinkHelper()
        {
            Dispose();
        }
		#endregion Finalizer

		#region Dispose()
		/// <summary>
		/// Releases the Inspectors collection and the connection point, only once. Unadvising and
		/// resetting the fields are left to RemoveConnection.
		/// </summary>
		public void Dispose()
        {	
			if (!disposed)
			{
				disposed = true;
                if (inspectorsObj != null)
                    Marshal.ReleaseComObject(inspectorsObj);
                if (this.m_oConnectionPoint != null)
                    Marshal.ReleaseComObject(m_oConnectionPoint);
			}
			GC.SuppressFinalize(this);
		}
		#endregion Dispose()

        #region ConnectTo(object app)
        /// <summary>
        /// Same pattern as the explorer collection: reads Inspectors by late binding, then finds
        /// and advises on the connection point. Returns false if already advised or on any
        /// exception, and otherwise true only for a positive cookie.
        /// </summary>
        internal bool ConnectTo(object app)
        {
            if (m_Cookie != 0)
                return false;
            try
            {
                inspectorsObj = app.GetType().InvokeMember("Inspectors", BindingFlags.GetProperty, null, app, null);
                if (inspectorsObj != null)
                {
                    Guid iEventsGuid = new System.Guid("00063079-0000-0000-C000-000000000046");
                    UCOMIConnectionPointContainer container = ((UCOMIConnectionPointContainer)inspectorsObj);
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
        #endregion ConnectTo(object app)

        #region RemoveConnection()
        /// <summary>
        /// Each listed sink is disconnected and disposed before this object unadvises. Every
        /// exception is ignored, and the finally block always resets the cookie, the references and
        /// the list, so a later ConnectTo can advise again.
        /// </summary>
        internal void RemoveConnection()
        {
            try
            {
                if (m_Cookie != 0 && m_oConnectionPoint != null)
                {
                    OlInspectorEvents_BaseLogic explE;
                    for (int i = 0; i < inspectorList.Count; i++)
                    {
                        explE = inspectorList[i] as OlInspectorEvents_BaseLogic;
                        explE.RemoveConnection();
                        explE.Dispose();
                    }
                    m_oConnectionPoint.Unadvise(m_Cookie);
                    Marshal.ReleaseComObject(m_oConnectionPoint);
                    Marshal.ReleaseComObject(inspectorsObj);
                }
            }
            catch
            {}
            finally
            {
                m_Cookie = 0;
                inspectorsObj = null;
                m_oConnectionPoint = null;
                inspectorList.Clear();
            }
        }
        #endregion RemoveConnection()

        #region internal RegisterInspector(object InspectorObj)
        /// <summary>
        /// Returns null for a null inspector, when the current item's Class cannot be read, when
        /// the item type is rejected, or when the sink fails to connect.
        /// </summary>
        internal OlInspectorEvents_BaseLogic RegisterInspector(object InspectorObj)
        {
            if (InspectorObj == null)
                return null;
            OlInspectorEvents_BaseLogic explEvent = null;
            IntPtr iHandle = IntPtr.Zero;
            try
            {
                // A failed lookup leaves the handle at zero, and the sink is still created with
                // that value.
                iHandle = WindowsAPI.GetNewInspectorWindowHandle(InspectorObj, Owner.OutlookVersion, false);
            }
            catch
            {}
            Int32 insItemType = -1;
            object currentItem = null;
            try
            {
                currentItem = OutlookUtils.GetInspectorCurrentItem(InspectorObj);

                // Class is read by late binding. Any failure along the way leaves insItemType at
                // -1, which ends registration below.
                insItemType = Convert.ToInt32(currentItem.GetType().InvokeMember("Class",
                        BindingFlags.GetProperty, null, currentItem, null));
            }
            catch 
            {
            }
            finally
            {
                // The item is released whether or not Class could be read.
                if (currentItem != null)
                    Marshal.ReleaseComObject(currentItem);
            }

            if (insItemType == -1)
                return null;

            ADXOlInspectorItemTypes def = ADXOlInspectorItemTypes.olRecipient | 
                ADXOlInspectorItemTypes.olAppointment | 
                ADXOlInspectorItemTypes.olMeetingRequest |
                ADXOlInspectorItemTypes.olMeetingCancellation | 
                ADXOlInspectorItemTypes.olMeetingResponseNegative | 
                ADXOlInspectorItemTypes.olMeetingResponsePositive |
                ADXOlInspectorItemTypes.olMeetingResponseTentative | 
                ADXOlInspectorItemTypes.olContact | 
                ADXOlInspectorItemTypes.olJournal | 
                ADXOlInspectorItemTypes.olMail | 
                ADXOlInspectorItemTypes.olPost | 
                ADXOlInspectorItemTypes.olTask | 
                ADXOlInspectorItemTypes.olTaskRequest | 
                ADXOlInspectorItemTypes.olTaskRequestUpdate | 
                ADXOlInspectorItemTypes.olTaskRequestAccept |
                ADXOlInspectorItemTypes.olTaskRequestDecline | 
                ADXOlInspectorItemTypes.olDistributionList;

            if (Globals.CheckOlInspectorItemTypes(def, insItemType))
            {
                object cmdBars = null;
                try
                {
                    cmdBars = (InspectorObj as IOlInspector).CommandBars;
                }
                catch
                {}
                if (cmdBars != null)
                    Marshal.ReleaseComObject(cmdBars);

                // Versions 2003 and 2002 use the _10 sink; every other version uses the older one.
                if (owner.OutlookVersion == ADXOutlookVersion.v2003)
                    explEvent = new OlInspectorEvents_10_SinkHelper(this, insItemType);
                else if (owner.OutlookVersion == ADXOutlookVersion.v2002)
                    explEvent = new OlInspectorEvents_10_SinkHelper(this, insItemType);
                else
                    explEvent = new OlInspectorEvents_SinkHelper(this, insItemType);

                // A sink that fails to connect is disposed and null is returned, so DoNewInspector
                // releases the inspector object.
                if (explEvent.ConnectTo(InspectorObj, iHandle))
                    inspectorList.Add(explEvent);
                else
                {
                    explEvent.Dispose();
                    explEvent = null;
                }
            }
            return explEvent;
        }
        #endregion internal RegisterInspector(object InspectorObj)

        /// <summary>
        /// For a registered inspector, the forms manager gets DoInspectorNew and then the sink's
        /// activate call, both while the same arguments are alive. Otherwise the inspector object
        /// is released here.
        /// </summary>
        internal void DoNewInspector(object sender, object inspector)
        {
            OlInspectorEvents_BaseLogic explEvents = RegisterInspector(inspector);
            if (explEvents != null)
            {
                using (ADXOlInspectorArguments args = new ADXOlInspectorArguments(Owner, explEvents.inspectorObj, explEvents.InspectorWindowHandle, ADXOlCodeContext.NewInspector))
                {
                    FormsManager.DoInspectorNew(args);
                    explEvents.DoInspectorActivate();
                }
            }
            else
                Globals.ReleaseComObject(inspector);
        }

        #region IInspectorsEvents Members
	    void IInspectorsEvents.NewInspector (object inspector)               { DoNewInspector (this, inspector); }
		#endregion IInspectorsEvents Members
    }
}
