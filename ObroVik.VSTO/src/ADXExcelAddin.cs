/*
 * Hosts an Excel add-in module that routes Office callbacks into public .NET events. The base
 * module calls the internal Do methods below. Each one checks for subscribers, invokes them inside
 * a try block, and hands any exception, wrapped by ADXExternalException.Wrap, to DoError. Every
 * task pane callback except AfterShow sets the pane's LockUpdates while the handler runs and
 * clears it in a finally block. One constructor marks automation mode and the other captures a
 * host application object through reflection; both create the action pane collection.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    #region ADXExcelAddin
    public class ADXExcelAddin : ADXExcelModule
    {
        /// <summary>
        /// Set on the first Dispose(true), so the guarded block runs only once. base.Dispose is
        /// still called on every call.
        /// </summary>
        private Boolean disposed = false;

        #region Events

        /// <summary>
        /// The Do methods below invoke subscribers of the five task pane events with the pane
        /// itself as sender, not this module. The ribbon and application events pass this module as
        /// sender.
        /// </summary>
        [Description("")]
        [Browsable(true), Category("Custom Task Panes")]
        public event ADXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate;

        [Description("")]
        [Browsable(true), Category("Custom Task Panes")]
        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate;

        [Description("")]
        [Browsable(true), Category("Custom Task Panes")]
        public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow;

        [Description("")]
        [Browsable(true), Category("Custom Task Panes")]
        public event ADXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow;

        [Description("")]
        [Browsable(true), Category("Custom Task Panes")]
        public event ADXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy;

        [Description(".")]
        [Browsable(true), Category("Ribbon UI")]
        public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;

        [Description("Occurs once, when the Ribbon markup file is about to be loaded.")]
        [Browsable(true), Category("Ribbon UI")]
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;

        [Description("Occurs once, when the Ribbon markup file is successfully loaded.")]
        [Browsable(true), Category("Ribbon UI")]
        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;

        #endregion

        #region Application events

        [Description("")]
        [Category("Application")]
        public event ADXExcelWorkbookRowsetComplete_EventHandler WorkbookRowsetComplete;

        [Description("")]
        [Category("Application")]
        public event EventHandler AfterCalculate;

        #endregion

        #region Constructors

        /// <summary>
        /// Marks the instance as running in automation mode. No application object is captured on
        /// this path.
        /// </summary>
        public ADXExcelAddin()
		{
			this.automationMode = true;
			InitializeComponent();
		}

        /// <summary>
        /// Passes null to the base constructor and takes the host objects from the argument
        /// instead. The argument is kept as vstoApplication, and its Application member becomes
        /// applicationObject; that member is read through reflection as a public or non-public
        /// instance field or property. A null application throws a NullReferenceException at
        /// GetType, before InitializeComponent runs.
        /// </summary>
        public ADXExcelAddin(object application)
            : base(null)
        {
            this.vstoApplication = application;
            this.applicationObject = application.GetType().InvokeMember("Application", System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, application, null);
            InitializeComponent();
        }
        #endregion

        #region IDispose
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && !disposed)
            {
                disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the action pane collection bound to this module; ActionPanes returns this same
        /// instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.actionPanesCollection = new ADXActionPaneCollection(this);
        }
        #endregion

        #region Public
        /// <summary>
        /// Hidden from the property grid and read-only. It exposes the collection built in
        /// InitializeComponent.
        /// </summary>
        [Browsable(false)]
        public override ADXActionPaneCollection ActionPanes
        {
            get
            {
                return this.actionPanesCollection;
            }
        }

        [Description("Gets a collection of custom task panes.")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ADXTaskPaneCollection TaskPanes
        {
            get
            {
                return this.taskPanesCollection;
            }
        }
        #endregion

        #region Overridden
        /// <summary>
        /// Returns false as soon as any handle collected by Win32.FindWindow for these search
        /// arguments belongs to a visible window. It returns true when none is visible or none is
        /// found.
        /// </summary>
        internal override Boolean FindWorkbooks(object collection)
        {
            Boolean ret = true;
            Win32.FindWindow fw = new Win32.FindWindow(System.IntPtr.Zero, 0, "bosa_sdm_XL9", null);
            foreach (IntPtr ptr in fw.Handles)
            {
                if (Win32.IsWindowVisible(ptr))
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Task panes, ribbons and actions are all reported as supported, with no condition on this
        /// host.
        /// </summary>
        internal override Boolean IsTaskPanesSupported()
        {
            return true;
        }
        protected override void DoBeginInit()
        {
            // The block runs whenever Globals.IndexOfADXString returns anything other than 0 for
            // "12." in HostVersion.
            if (Globals.IndexOfADXString(this.HostVersion, "12.") != 0)
            {
                object index = null;
                ICOMAddIn ad = null;
                ICOMAddIns aa = null;
                try
                {
                    // Fetches the host's COMAddIns collection by late binding; the as-cast yields
                    // null if the result is not an ICOMAddIns.
                    aa = this.applicationObject.GetType().InvokeMember("COMAddIns", System.Reflection.BindingFlags.GetProperty, null, this.applicationObject, null) as ICOMAddIns;
                    // Walks the collection with 1-based indexes, passing each index boxed and by
                    // reference as Item requires. The first add-in whose ProgId matches
                    // addinProgID gets remoteModule as its Object, and the search stops there.
                    for (int i = 1; i <= aa.Count; i++)
                    {
                        ad = null;
                        try
                        {
                            index = i;
                            ad = aa.Item(ref index);
                            if (Globals.CompareADXStrings(ad.ProgId, this.addinProgID))
                            {
                                ad.Object = this.remoteModule;
                                break;
                            }
                        }
                        finally
                        {
                            // Each fetched add-in is released in the finally block, including the
                            // matching one after the break, so no reference from the loop outlives
                            // its iteration.
                            if (ad != null) Globals.ReleaseComObject(ad);
                        }
                    }
                }
                catch { }
                finally
                {
                    // Any failure while enumerating is discarded by the empty catch, and the
                    // collection object is released afterwards either way.
                    if (aa != null) Globals.ReleaseComObject(aa);
                }
            }
        }
        internal override Boolean CanAddRibbons()
        {
            return true;
        }
        internal override Boolean IsActionAllowed(object _object)
        {
            return true;
        }
        /// <summary>
        /// StartFromScratch and Namespace are overridden only to attach Ribbon UI designer
        /// attributes, including the Excel-specific converter and editor. Get and set pass straight
        /// to the base.
        /// </summary>
        [Category("Ribbon UI")]
        [DefaultValue(ADXRibbons.msrNone)]
        [Description("")]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonsExcelConvertor))]
        [Editor(typeof(ADXRibbonsExcelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override ADXRibbons StartFromScratch
        {
            get
            {
                return base.StartFromScratch;
            }
            set
            {
                base.StartFromScratch = value;
            }
        }

        [Category("Ribbon UI")]
        [DefaultValue("")]
        [Description("")]
        [Browsable(true)]
        public override String Namespace
        {
            get
            {
                return base.Namespace;
            }
            set
            {
                base.Namespace = value;
            }
        }
        #endregion

        #region Locals
        internal override void DoRibbonLoaded(IRibbonUI ribbon)
        {
            if (this.OnRibbonLoaded != null)
            {
                try
                {
                    this.OnRibbonLoaded(this, ribbon);
                }
                catch (Exception ex)
                {
                    this.DoError(this, ADXExternalException.Wrap(ex));
                }
            }
        }
        internal override void DoRibbonBeforeCreate(string ribbonId)
        {
            if (this.OnRibbonBeforeCreate != null)
            {
                try
                {
                    this.OnRibbonBeforeCreate(this, ribbonId);
                }
                catch (Exception ex)
                {
                    this.DoError(this, ADXExternalException.Wrap(ex));
                }
            }
        }
        /// <summary>
        /// Handlers see the current markup in the event args and may replace e.Xml. The result is
        /// written back through ref only if the handler returns normally, so a throwing handler
        /// leaves xmlText unchanged.
        /// </summary>
        internal override void DoRibbonBeforeLoad(string ribbonId, ref string xmlText)
        {
            if (this.OnRibbonBeforeLoad != null)
            {
                try
                {
                    ADXRibbonBeforeLoadEventArgs e = new ADXRibbonBeforeLoadEventArgs(ribbonId, xmlText);
                    this.OnRibbonBeforeLoad(this, e);
                    xmlText = e.Xml;
                }
                catch (Exception ex)
                {
                    this.DoError(this, ADXExternalException.Wrap(ex));
                }
            }
        }
        internal override void DoTaskPaneBeforeCreate(ADXTaskPane pane, ADXTaskPaneCreateEventArgs ctpCreateArgs)
        {
            try
            {
                if (this.OnTaskPaneBeforeCreate != null)
                {
                    // LockUpdates is raised only when there are subscribers, but the finally block
                    // clears it on every call, including calls where nothing was subscribed.
                    pane.LockUpdates = true;
                    this.OnTaskPaneBeforeCreate(pane, ctpCreateArgs);
                }
            }
            catch (Exception ex)
            {
                this.DoError(this, ADXExternalException.Wrap(ex));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }
        internal override void DoTaskPaneAfterCreate(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance, Object control)
        {
            try
            {
                if (this.OnTaskPaneAfterCreate != null)
                {
                    pane.LockUpdates = true;
                    this.OnTaskPaneAfterCreate(pane, instance, control);
                }
            }
            catch (Exception ex)
            {
                this.DoError(this, ADXExternalException.Wrap(ex));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }
        internal override void DoTaskPaneBeforeShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                if (this.OnTaskPaneBeforeShow != null)
                {
                    pane.LockUpdates = true;
                    // Cancel starts false, so the instance becomes visible unless a handler sets
                    // Cancel. If a handler throws, Visibility is not assigned at all.
                    ADXTaskPaneShowEventArgs ea = new ADXTaskPaneShowEventArgs(false, instance);
                    this.OnTaskPaneBeforeShow(pane, ea);
                    instance.Visibility = !ea.Cancel;
                }
            }
            catch (Exception ex)
            {
                this.DoError(this, ADXExternalException.Wrap(ex));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }
        internal override void DoTaskPaneAfterShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                // Unlike the other pane callbacks, this one leaves LockUpdates untouched.
                if (this.OnTaskPaneAfterShow != null)
                {
                    this.OnTaskPaneAfterShow(pane, instance);
                }
            }
            catch (Exception ex)
            {
                this.DoError(this, ADXExternalException.Wrap(ex));
            }
        }
        internal override void DoTaskPaneBeforeDestroy(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                if (this.OnTaskPaneBeforeDestroy != null)
                {
                    pane.LockUpdates = true;
                    this.OnTaskPaneBeforeDestroy(pane, instance);
                }
            }
            catch (Exception ex)
            {
                this.DoError(this, ADXExternalException.Wrap(ex));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }
        /// <summary>
        /// Forwards the workbook, description, sheet and success flag unchanged, with this module
        /// as sender.
        /// </summary>
        internal override void DoWorkbookRowsetComplete(Object workbook, String description, String sheet, Boolean success)
        {
            if (this.WorkbookRowsetComplete != null)
            {
                try
                {
                    this.WorkbookRowsetComplete(this, workbook, description, sheet, success);
                }
                catch (Exception ex)
                {
                    this.DoError(this, ADXExternalException.Wrap(ex));
                }
            }
        }
        /// <summary>
        /// Raises a plain EventHandler with EventArgs.Empty, so subscribers receive no calculation
        /// details.
        /// </summary>
        internal override void DoAfterCalculate()
        {
            if (this.AfterCalculate != null)
            {
                try
                {
                    this.AfterCalculate(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    this.DoError(this, ADXExternalException.Wrap(ex));
                }
            }
        }
        #endregion
    }
    #endregion

}
