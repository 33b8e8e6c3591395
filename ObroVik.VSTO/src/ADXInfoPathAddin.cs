/*
 * Hosts an add-in module in a COM host application. It connects a sink object to the host's event
 * source, turns each incoming host event into a .NET event on the module, and releases the COM
 * arguments afterwards. DoBeginInit may register the module object in the host's COMAddIns
 * collection. DoEndInit then creates the sink and advises it on the connection point found through
 * the host's Events property. Window activation rebuilds or reconnects the module's command bars
 * and loads custom task panes, and creating or opening a document loads task panes for the active
 * window. Quit sets a flag that Dispose reads to decide whether to unadvise the sink before
 * releasing it.
 */
using System.Reflection;
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Xml;
using Microsoft.Win32;
using System.ComponentModel.Design.Serialization;
using ObroVik.OL;

namespace ObroVik.VSTO {
public class ADXInfoPathAddin : ADXAddinModule {
    /// <summary>
    /// Backing delegates for the public events below. Each Do method checks its delegate for null
    /// before invoking it, so an event with no subscribers raises nothing.
    /// </summary>
    private ADXInfoPathWindow_EventHandler windowActivate;
    private ADXInfoPathWindow_EventHandler windowDeactivate;
    private ADXInfoPathWindow_EventHandler windowSize;
    private ADXInfoPathXDocumentBeforeAction_EventHandler xDocumentBeforeClose;
    private ADXInfoPathXDocumentBeforeAction_EventHandler xDocumentBeforePrint;
    private ADXInfoPathXDocumentBeforeAction_EventHandler xDocumentBeforeSave;
    private ADXInfoPathXDocument_EventHandler newXDocument;
    private ADXInfoPathXDocument_EventHandler xDocumentOpen;
    private System.EventHandler quit;
    private System.EventHandler xDocumentChange;
    private ADXTaskPaneBeforeCreate_EventHandler taskPaneBeforeCreate;
    private ADXTaskPaneAfterCreate_EventHandler taskPaneAfterCreate;
    private ADXTaskPaneBeforeShow_EventHandler taskPaneBeforeShow;
    private ADXTaskPaneAfterShow_EventHandler taskPaneAfterShow;
    private ADXTaskPaneBeforeDestroy_EventHandler taskPaneBeforeDestroy;

    /// <summary>
    /// The events use explicit add and remove accessors over the private delegates so that the Do
    /// methods can invoke those delegates directly.
    /// </summary>
    [Category("Application")]
    public event ADXInfoPathWindow_EventHandler WindowActivate
    {
        add { this.windowActivate += value; }
        remove { this.windowActivate -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathWindow_EventHandler WindowDeactivate
    {
        add { this.windowDeactivate += value; }
        remove { this.windowDeactivate -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathWindow_EventHandler WindowSize
    {
        add { this.windowSize += value; }
        remove { this.windowSize -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathXDocumentBeforeAction_EventHandler XDocumentBeforeClose
    {
        add { this.xDocumentBeforeClose += value; }
        remove { this.xDocumentBeforeClose -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathXDocumentBeforeAction_EventHandler XDocumentBeforePrint
    {
        add { this.xDocumentBeforePrint += value; }
        remove { this.xDocumentBeforePrint -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathXDocumentBeforeAction_EventHandler XDocumentBeforeSave
    {
        add { this.xDocumentBeforeSave += value; }
        remove { this.xDocumentBeforeSave -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathXDocument_EventHandler NewXDocument
    {
        add { this.newXDocument += value; }
        remove { this.newXDocument -= value; }
    }
    
    [Category("Application")]
    public event ADXInfoPathXDocument_EventHandler XDocumentOpen
    {
        add { this.xDocumentOpen += value; }
        remove { this.xDocumentOpen -= value; }
    }
    
    [Category("Application")]
    public event System.EventHandler Quit
    {
        add { this.quit += value; }
        remove { this.quit -= value; }
    }
    
    [Category("Application")]
    public event System.EventHandler XDocumentChange
    {
        add { this.xDocumentChange += value; }
        remove { this.xDocumentChange -= value; }
    }
    
        /// <summary>
        /// Task pane events pass the pane as the sender, not the module. Every matching Do override
        /// except the one for OnTaskPaneAfterShow sets LockUpdates around its handler call.
        /// </summary>
        [Description("")]
        [Category("Custom Task Panes")]
        [Browsable(true)]
        public event ADXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate
        {
            add { this.taskPaneBeforeCreate += value; }
            remove { this.taskPaneBeforeCreate -= value; }
        }

        [Description("")]
        [Category("Custom Task Panes")]
        [Browsable(true)]
        public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate
        {
            add { this.taskPaneAfterCreate += value; }
            remove { this.taskPaneAfterCreate -= value; }
        }

        [Description("")]
        [Category("Custom Task Panes")]
        [Browsable(true)]
        public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow
        {
            add { this.taskPaneBeforeShow += value; }
            remove { this.taskPaneBeforeShow -= value; }
        }

        [Description("")]
        [Category("Custom Task Panes")]
        [Browsable(true)]
        public event ADXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow
        {
            add { this.taskPaneAfterShow += value; }
            remove { this.taskPaneAfterShow -= value; }
        }

        [Description("")]
        [Category("Custom Task Panes")]
        [Browsable(true)]
        public event ADXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy
        {
            add { this.taskPaneBeforeDestroy += value; }
            remove { this.taskPaneBeforeDestroy -= value; }
        }

        /// <summary>
        /// disposed keeps Dispose from running its cleanup twice. shuttingDown is set only by
        /// DoQuit, and it makes Dispose treat the disconnect as a host shutdown.
        /// </summary>
        private bool disposed = false;
        private bool shuttingDown = false;

        /// <summary>
        /// COM event sink. With ClassInterfaceType.None, COM sees only the implemented interfaces,
        /// so the connection point can query it for IInfoPathApplicationEvents. Each callback
        /// forwards to the owning module and then releases the COM document and window arguments,
        /// so subscribers must not keep those objects after their handler returns.
        /// </summary>
        [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
        public class InfoPathApplicationEvents_SinkHelper : IInfoPathApplicationEvents, IDisposable
        {

            /// <summary>
            /// m_Cookie is the Advise cookie, and 0 means not connected; ConnectTo refuses to
            /// connect again while it is nonzero. events holds the object read from the host's
            /// Events property so that it can be released together with the connection point.
            /// </summary>
            private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
            private int m_Cookie;
            private ADXInfoPathAddin module;
            private bool disposed = false;
            private object events = null;

            public InfoPathApplicationEvents_SinkHelper(ADXInfoPathAddin module)
            {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.module = module;
            }

            /// <summary>
            /// Runs only for a sink that was never disposed, because Dispose calls
            /// GC.SuppressFinalize.
            /// </summary>
            ~InfoPathApplicationEvents_SinkHelper()
            {
                Dispose();
            }

            /// <summary>
            /// Releases the connection point and the events object without calling Unadvise. If
            /// RemoveConnection ran first, it has already set both fields to null, so nothing is
            /// released twice.
            /// </summary>
            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    if (m_oConnectionPoint != null)
                        Globals.ReleaseComObject(m_oConnectionPoint);
                    if (events != null)
                        Globals.ReleaseComObject(events);
                }
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Returns false if the sink is already connected or if any step throws, and returns
            /// true only when Advise produced a positive cookie. The host object is late-bound: its
            /// Events property is read by reflection, cast to IConnectionPointContainer and
            /// searched for the connection point of the event interface identified by the GUID, and
            /// then this sink is advised on that connection point.
            /// </summary>
            internal bool ConnectTo(object app)
            {
                if (m_Cookie != 0)
                    return false;

                lock (this)
                {
                    try
                    {
                        System.Guid classGuid = new System.Guid("096CD72D-0786-11D1-95FA-0080C78EE3BB");
                        events = app.GetType().InvokeMember("Events",
                            BindingFlags.GetProperty,
                            null, app, null);
                        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)events;
                        cpc.FindConnectionPoint(ref classGuid, out m_oConnectionPoint);
                        if (m_oConnectionPoint != null)
                        {
                            m_oConnectionPoint.Advise(this, out m_Cookie);
                        }
                        cpc = null;
                    }
                    catch
                    {
                        return false;
                    }
                }
                return m_Cookie > 0;
            }

            /// <summary>
            /// Unadvises and releases only when a connection exists, and any COM failure is
            /// swallowed. The finally block resets the cookie and both references in every case, so
            /// a later ConnectTo can advise again and Dispose finds nothing left to release.
            /// </summary>
            internal void RemoveConnection()
            {
                lock (this)
                {
                    try
                    {
                        if (m_Cookie != 0 && m_oConnectionPoint != null)
                        {
                            m_oConnectionPoint.Unadvise(m_Cookie);
                            Globals.ReleaseComObject(m_oConnectionPoint);
                            Globals.ReleaseComObject(events);
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        m_Cookie = 0;
                        m_oConnectionPoint = null;
                        events = null;
                    }
                }
            }

            /// <summary>
            /// module.CommandBarsObj holds the activated window's CommandBars only while the
            /// command bar pass below runs. The finally block resets it to null before the event is
            /// raised, and a failure to read CommandBars is ignored.
            /// </summary>
            void IInfoPathApplicationEvents.WindowActivate(object document, object window)
            {
                try
                {
                    try
                    {
                        module.CommandBarsObj = window.GetType().InvokeMember("CommandBars",
                            BindingFlags.GetProperty,
                            null, window, null) as _ICommandBars;
                    }
                    catch { }
                    // Runs only when the module has a container. Outlook explorer and inspector
                    // bars are skipped, and every other ADXCommandBar is bound to this module and
                    // to the command bar object found by its CommandBarName. A bar that is not yet
                    // connected is added, and a connected one has its controls reconnected; this
                    // runs again for each window that is activated.
                    if (module.GetContainer() != null)
                    {
                        ADXCommandBar ctb = null;
                        foreach (System.ComponentModel.IComponent q in module.GetCommandBarList().GetValueList())
                            if (q is ADXOlExplorerCommandBar || q is ADXOlInspectorCommandBar)
                                continue;
                            else if (q is ADXCommandBar)
                            {
                                ctb = q as ADXCommandBar;
                                ctb.AddinModule = module;
                                ctb.CommandBarObj = module.FindCommandBarObj(ctb.CommandBarName);
                                if (!ctb._IsConnected)
                                    module.InternalAddCmdBar(ctb, true);
                                else
                                    ctb.ReconnectControls();
                            };
                    }
                }
                finally
                {
                    // Runs even if the command bar pass throws. The WindowActivate event is
                    // raised, task panes are loaded for this window when a task pane factory
                    // exists, and both COM arguments are released last, after every handler has
                    // used them.
                    module.CommandBarsObj = null;
                    module.DoWindowActivate(document, window);
                    if (module.CTPFactory != null)
                        module.LoadTaskPanes(window, String.Empty);
                    Globals.ReleaseComObject(document);
                    Globals.ReleaseComObject(window);
                }
            }

            /// <summary>
            /// DoWindowDeactivate catches handler exceptions itself, so the releases that follow
            /// still run.
            /// </summary>
            void IInfoPathApplicationEvents.WindowDeactivate(object document, object window)
            {
                module.DoWindowDeactivate(document, window);
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }

            void IInfoPathApplicationEvents.WindowSize(object document, object window)
            {
                module.DoWindowSize(document, window);
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }

            /// <summary>
            /// fCancel is passed by ref through the module, so a subscriber's Cancel value flows
            /// back to the host. The document is released only after that value has been set.
            /// </summary>
            void IInfoPathApplicationEvents.XDocumentBeforeClose(object document, ref bool fCancel)
            {
                module.DoXDocumentBeforeClose(document, ref fCancel);
                Globals.ReleaseComObject(document);
            }

            void IInfoPathApplicationEvents.XDocumentBeforePrint(object document, ref bool fCancel)
            {
                module.DoXDocumentBeforePrint(document, ref fCancel);
                Globals.ReleaseComObject(document);
            }

            void IInfoPathApplicationEvents.XDocumentBeforeSave(object document, ref bool fCancel)
            {
                module.DoXDocumentBeforeSave(document, ref fCancel);
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// After the NewXDocument event, task panes are loaded for the host's current
            /// ActiveWindow when a factory exists. The window is released in the inner finally and
            /// the document in the outer one, so both are released even if raising the event or
            /// loading the panes throws.
            /// </summary>
            void IInfoPathApplicationEvents.NewXDocument(object document)
            {
                object win = null;
                try
                {
                    module.DoNewXDocument(document);
                    if (module.CTPFactory != null)
                    {
                        try
                        {
                            win = module.HostApplication.GetType().InvokeMember("ActiveWindow",
                                            BindingFlags.GetProperty,
                                            null, module.HostApplication, null);
                            module.LoadTaskPanes(win, String.Empty);
                        }
                        finally { if (win != null) Globals.ReleaseComObject(win); }
                    }
                }
                finally { Globals.ReleaseComObject(document); }
            }

            /// <summary>
            /// Follows the same sequence as NewXDocument but raises XDocumentOpen instead.
            /// </summary>
            void IInfoPathApplicationEvents.XDocumentOpen(object document)
            {
                object win = null;
                try
                {
                    module.DoXDocumentOpen(document);
                    if (module.CTPFactory != null)
                    {
                        try
                        {
                            win = module.HostApplication.GetType().InvokeMember("ActiveWindow",
                                            BindingFlags.GetProperty,
                                            null, module.HostApplication, null);
                            module.LoadTaskPanes(win, String.Empty);
                        }
                        finally { if (win != null) Globals.ReleaseComObject(win); }
                    }
                }
                finally { Globals.ReleaseComObject(document); }
            }

            /// <summary>
            /// Quit and XDocumentChange carry no COM arguments, so nothing is released here.
            /// </summary>
            void IInfoPathApplicationEvents.Quit()
            {
                module.DoQuit();
            }

            void IInfoPathApplicationEvents.XDocumentChange()
            {
                module.DoXDocumentChange();
            }
        }

        /// <summary>
        /// Created in DoEndInit and torn down in Dispose; it stays null until initialization ends.
        /// </summary>
        private ADXInfoPathAddin.InfoPathApplicationEvents_SinkHelper infoPathEvents = null;

        #region(IADXDisconnect)

        /// <summary>
        /// Parameterless construction only sets automationMode. The other constructor instead takes
        /// a host object and reads its Application member.
        /// </summary>
        public ADXInfoPathAddin()
        {
            automationMode = true;
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the passed object as vstoApplication and resolves applicationObject by reading its
        /// Application member through reflection. The member may be a field or a property, public
        /// or not.
        /// </summary>
        public ADXInfoPathAddin(object application)
        {
            this.vstoApplication = application;
            this.applicationObject = application.GetType().InvokeMember("Application",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                BindingFlags.GetField | BindingFlags.GetProperty, null, application, null);
            InitializeComponent();
        }

        /// <summary>
        /// Cleanup runs once and only for a known host type. A Quit seen earlier forces
        /// DisconnectMode to host shutdown. The sink is unadvised only in user-closed mode, but in
        /// every mode it is then disposed, which releases its COM references. For example, after
        /// the host fires Quit, shuttingDown is true and the mode becomes adxHostShutdown, so
        /// RemoveConnection is skipped and only Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                this.disposed = true;
                if (HostType != ADXOfficeHostApp.ohaUnknown)
                {
                    if (shuttingDown)
                        DisconnectMode = ADXDisconnectMode.adxHostShutdown;
                    if (DisconnectMode == ADXDisconnectMode.adxUserClosed)
                    {
                        if (this.infoPathEvents != null)
                            this.infoPathEvents.RemoveConnection();
                    };
                    if (this.infoPathEvents != null)
                        this.infoPathEvents.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion(IADXDisconnect)

        #region(IADXBaseConnect)
        private void InitializeComponent()
        {
        }
        #endregion(IADXBaseConnect)

        /// <summary>
        /// The designer serializes this collection as content, and the getter returns the inherited
        /// field itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [Description("Gets a collection of custom task panes.")]
        public ObroVik.VSTO.ADXTaskPaneCollection TaskPanes
        {
            get
            {
                return this.taskPanesCollection;
            }
        }

        /// <summary>
        /// Capability overrides for this host: command bars, built-in controls and task panes are
        /// allowed, while explorer bars, inspector bars and ribbons are not. IsActionAllowed
        /// accepts any object.
        /// </summary>
        internal override bool CanAddCommandBar() { return true; }

        internal override bool CanAddExplorerBar() { return false; }

        internal override bool CanAddInspectorBar() { return false; }

        internal override bool CanAddBuiltInControl() { return true; }

        internal override bool CanAddRibbons() { return false; }

        internal override bool IsActionAllowed(object _object) { return true; }

        internal override bool IsTaskPanesSupported() { return true; }

        #region(IADXDisconnect)
        /// <summary>
        /// Runs only when Globals.IndexOfADXString does not return 0 for HostVersion and "12.". It
        /// then walks the host's 1-based COMAddIns collection and sets the Object of the entry
        /// whose ProgId matches addinProgID to remoteModule. The inner finally also runs on break,
        /// so every fetched entry is released: with Count 3 and a match at 2, entries 1 and 2 are
        /// fetched and released and entry 3 is never fetched. Any failure, including a collection
        /// that cannot be cast, is swallowed.
        /// </summary>
        protected override void DoBeginInit()
        {
            if (Globals.IndexOfADXString(HostVersion, "12.") != 0)
            {
                Object index = null;
                ICOMAddIn addinObj = null;
                ICOMAddIns addAddInsObj = null;
                try
                {
                    addAddInsObj = applicationObject.GetType().InvokeMember("COMAddIns",
                        BindingFlags.GetProperty,
                        null, applicationObject, null) as ICOMAddIns;
                    for (int i = 1; i <= addAddInsObj.Count; i++)
                    {
                        addinObj = null;
                        try
                        {
                            // Item takes its index by ref as an object, so the loop counter is
                            // boxed into index first.
                            index = i;
                            addinObj = addAddInsObj.Item(ref index);
                            if (Globals.CompareADXStrings(addinObj.ProgId, addinProgID))
                            {
                                addinObj.Object = remoteModule;
                                break;
                            }
                        }
                        finally
                        {
                            if (addinObj != null)
                                Globals.ReleaseComObject(addinObj);
                        }
                    }
                }
                catch { }
                finally
                {
                    if (addAddInsObj != null)
                        Globals.ReleaseComObject(addAddInsObj);
                }
            }
        }

        /// <summary>
        /// Runs after DoBeginInit. The result of ConnectTo is ignored, so a failed connection
        /// leaves the module without host events and throws nothing here.
        /// </summary>
        protected override void DoEndInit()
        {
            infoPathEvents = new InfoPathApplicationEvents_SinkHelper(this);
            infoPathEvents.ConnectTo(this.HostApplication);
        }
        #endregion(IADXDisconnect)

        /// <summary>
        /// Each Do method raises its event only when it has subscribers. A handler exception is
        /// passed to DoError, wrapped by ADXExternalException.Wrap, instead of propagating into the
        /// calling sink method.
        /// </summary>
        internal void DoWindowActivate(object document, object window)
        {
            if (windowActivate != null)
            {
                try
                {
                    windowActivate(this, document, window);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoWindowDeactivate(object document, object window)
        {
            if (windowDeactivate != null)
            {
                try
                {
                    windowDeactivate(this, document, window);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoWindowSize(object document, object window)
        {
            if (windowSize != null)
            {
                try
                {
                    windowSize(this, document, window);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        /// <summary>
        /// Wraps the document and the current fCancel in event args and copies args.Cancel back. If
        /// a handler throws, that assignment is skipped and fCancel keeps the value the host passed
        /// in. For example, the host passes false, a handler sets Cancel to true, and true goes
        /// back through fCancel.
        /// </summary>
        internal void DoXDocumentBeforeClose(object document, ref bool fCancel)
        {
            if (xDocumentBeforeClose != null)
            {
                try
                {
                    ADXInfoPathXDocumentEventArgs args = new ADXInfoPathXDocumentEventArgs(document, fCancel);
                    xDocumentBeforeClose(this, args);
                    fCancel = args.Cancel;
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoXDocumentBeforePrint(object document, ref bool fCancel)
        {
            if (xDocumentBeforePrint != null)
            {
                try
                {
                    ADXInfoPathXDocumentEventArgs args = new ADXInfoPathXDocumentEventArgs(document, fCancel);
                    xDocumentBeforePrint(this, args);
                    fCancel = args.Cancel;
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoXDocumentBeforeSave(object document, ref bool fCancel)
        {
            if (xDocumentBeforeSave != null)
            {
                try
                {
                    ADXInfoPathXDocumentEventArgs args = new ADXInfoPathXDocumentEventArgs(document, fCancel);
                    xDocumentBeforeSave(this, args);
                    fCancel = args.Cancel;
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoNewXDocument(object document)
        {
            if (newXDocument != null)
            {
                try
                {
                    newXDocument(this, document);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoXDocumentOpen(object document)
        {
            if (xDocumentOpen != null)
            {
                try
                {
                    xDocumentOpen(this, document);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        /// <summary>
        /// shuttingDown is set before the handlers run, so Dispose sees the shutdown even when a
        /// Quit handler throws or there is no handler at all.
        /// </summary>
        internal void DoQuit()
        {
            shuttingDown = true;
            if (quit != null)
            {
                try
                {
                    quit(this, System.EventArgs.Empty);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        internal void DoXDocumentChange()
        {
            if (xDocumentChange != null)
            {
                try
                {
                    xDocumentChange(this, System.EventArgs.Empty);
                }
                catch (Exception e) { this.DoError(this, ADXExternalException.Wrap(e)); }
            }
        }

        /// <summary>
        /// LockUpdates is set only when a handler exists, but it is cleared in finally in every
        /// case, so the pane leaves this method with LockUpdates false.
        /// </summary>
        internal override void DoTaskPaneBeforeCreate(ADXTaskPane pane, ADXTaskPaneCreateEventArgs ctpCreateArgs)
        {
            try
            {
                if (taskPaneBeforeCreate != null)
                {
                    pane.LockUpdates = true;
                    taskPaneBeforeCreate(pane, ctpCreateArgs);
                }
            }
            catch (Exception e)
            {
                DoError(this, ADXExternalException.Wrap(e));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }

        internal override void DoTaskPaneAfterCreate(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
        {
            try
            {
                if (taskPaneAfterCreate != null)
                {
                    pane.LockUpdates = true;
                    taskPaneAfterCreate(pane, instance, control);
                }
            }
            catch (Exception e)
            {
                DoError(this, ADXExternalException.Wrap(e));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }

        /// <summary>
        /// The args start with Cancel false, and the instance's Visibility becomes the opposite of
        /// the final Cancel value. For example, a handler that sets Cancel to true hides the
        /// instance. With no subscriber, or when the handler throws, Visibility is left unchanged.
        /// </summary>
        internal override void DoTaskPaneBeforeShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                if (taskPaneBeforeShow != null)
                {
                    pane.LockUpdates = true;
                    ADXTaskPaneShowEventArgs ctpShowArgs = new ADXTaskPaneShowEventArgs(false, instance);
                    taskPaneBeforeShow(pane, ctpShowArgs);
                    instance.Visibility = !ctpShowArgs.Cancel;
                }
            }
            catch (Exception e)
            {
                DoError(this, ADXExternalException.Wrap(e));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }

        /// <summary>
        /// Unlike the other task pane hooks, this one does not touch LockUpdates.
        /// </summary>
        internal override void DoTaskPaneAfterShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                if (taskPaneAfterShow != null)
                {
                    taskPaneAfterShow(pane, instance);
                }
            }
            catch (Exception e)
            {
                DoError(this, ADXExternalException.Wrap(e));
            }
        }

        /// <summary>
        /// Uses the same locking pattern as the before-create hook, so LockUpdates is true only
        /// while the handler runs.
        /// </summary>
        internal override void DoTaskPaneBeforeDestroy(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
        {
            try
            {
                if (taskPaneBeforeDestroy != null)
                {
                    pane.LockUpdates = true;
                    taskPaneBeforeDestroy(pane, instance);
                }
            }
            catch (Exception e)
            {
                DoError(this, ADXExternalException.Wrap(e));
            }
            finally
            {
                pane.LockUpdates = false;
            }
        }
    }
}
