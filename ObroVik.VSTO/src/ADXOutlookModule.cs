using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ObroVik.OL;

namespace ObroVik.VSTO{
/// <summary>
/// Represents a module for Microsoft Outlook.
/// </summary>	

  public class ADXOutlookModule : ADXAddinModule{
 #region Class Helpers	  	  	  	  

    /// <summary>
    /// COM event sink for a command bars collection: the OnUpdate callback is forwarded to
    /// module.DoCommandBarsUpdate, which raises CommandBarsUpdate. Each OlExplorerEvents_BaseLogic
    /// owns one and connects it to its explorer's CommandBars, in ConnectTo or, when that attempt
    /// did not connect, in DoExplorerActivate. ClassInterfaceType.None means COM reaches the object
    /// only through the interfaces it implements, and that is how the connection point calls
    /// ICommandBarsEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CommandBarsEvents_SinkHelper :
          ICommandBarsEvents,
          IDisposable{
        /// <summary>
        /// Connection point found for the event interface; it is held from ConnectTo until
        /// RemoveConnection or Dispose releases it.
        /// </summary>
        private IConnectionPoint m_oConnectionPoint;
        /// <summary>
        /// Cookie returned by Advise; 0 means not connected. ConnectTo refuses to run again while
        /// it is non-zero, and RemoveConnection resets it to 0 so the sink can be connected anew.
        /// </summary>
        private int m_Cookie;
        private ADXOutlookModule module;
    
        /// <summary>
        /// Guards Dispose so the COM release runs once, whether Dispose is first called explicitly
        /// or only from the finalizer.
        /// </summary>
        private bool disposed = false;

        public CommandBarsEvents_SinkHelper(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
        }
        
        /// <summary>
        /// The finalizer routes to the same Dispose, so a sink that was never disposed still has
        /// its connection point released when it is collected.
        /// </summary>
        ~CommandBarsEvents_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Releases the connection point but does not call Unadvise; that happens only in
        /// RemoveConnection, which also nulls m_oConnectionPoint so a later Dispose has nothing
        /// left to release.
        /// </summary>
        public void Dispose(){
            if(!disposed){
                disposed = true;
                if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            // Runs on every call, so after the first Dispose the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
    
        public bool IsConnected{
            get{
                // True only after Advise handed back a positive cookie; DoExplorerActivate checks
                // this before trying to connect a second time.
                return (m_Cookie > 0);
            }
        }
    
        /// <summary>
        /// Returns false without doing anything while a cookie is held. A null argument, an object
        /// that is not an IConnectionPointContainer or a missing connection point leaves the cookie
        /// at 0 and so also gives false. A COM exception from FindConnectionPoint or Advise is
        /// caught and turned into false.
        /// </summary>
        internal bool ConnectTo(object commandBars){
            if(m_Cookie != 0) return false;
            try{
                 if(commandBars != null){
                    // Interface id of the event interface this sink implements;
                    // FindConnectionPoint uses it to pick the matching source on the container.
                    Guid iid_ICommandBarsEvents = new Guid("000C0352-0000-0000-C000-000000000046");
                    IConnectionPointContainer cpc = commandBars as IConnectionPointContainer;
                    if(cpc != null){
                        cpc.FindConnectionPoint(ref iid_ICommandBarsEvents, out m_oConnectionPoint);					
                        if (m_oConnectionPoint != null){
                            // Passing this registers the sink with the source, so the host calls
                            // ICommandBarsEvents.OnUpdate on this object until the cookie is
                            // handed to Unadvise.
                            m_oConnectionPoint.Advise(this, out m_Cookie);
                        }
                        cpc = null;
                    }
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        /// <summary>
        /// Unadvises and releases only when both a cookie and a connection point exist, and
        /// swallows errors. The finally block resets the state on every path, so even after a
        /// failed Unadvise the sink reads as disconnected and Dispose will not release the
        /// connection point a second time.
        /// </summary>
        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                m_oConnectionPoint = null;
            }
        }

        #region ICommandBarsEvents Members

        /// <summary>
        /// Runs on the host's callback; an exception from a handler is caught inside
        /// DoCommandBarsUpdate and is not rethrown to the host.
        /// </summary>
        void ICommandBarsEvents.OnUpdate() {
            this.module.DoCommandBarsUpdate();
        }

        #endregion
    }

    /// <summary>
    /// Sink for the reminders collection, built like CommandBarsEvents_SinkHelper but also keeping
    /// the collection object so it can release it. OlApplicationEvents_BaseLogic creates one in its
    /// constructor and connects it through DoConnectToReminders after the application events are
    /// connected.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemindersEvents_SinkHelper :
          IRemindersEvents,
          IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        private ADXOutlookModule module;
    
        private bool disposed = false;
        /// <summary>
        /// Reminders collection passed to ConnectTo; released by RemoveConnection when connected,
        /// otherwise by Dispose.
        /// </summary>
        private object remindersObj = null;
        public RemindersEvents_SinkHelper(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
        }
        
        ~RemindersEvents_SinkHelper(){
            Dispose();
        }
        
        public void Dispose(){
            if(!disposed){
                disposed = true;
                // Releases the collection first, then the connection point; both are null after
                // RemoveConnection, so a disconnect followed by Dispose releases nothing twice.
                if(remindersObj != null) Globals.ReleaseComObject(remindersObj);
                if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }
    
        public bool IsConnected{
            get{
                return (m_Cookie > 0);
            }
        }
    
        /// <summary>
        /// Same rules as CommandBarsEvents_SinkHelper.ConnectTo: false when already connected, on
        /// null input, when no container or connection point is found, or when a COM call throws.
        /// </summary>
        internal bool ConnectTo(object reminders){
            if(m_Cookie != 0) return false;
            try{
                // The collection is stored before the null and container checks, so even when
                // connecting fails the reference is kept and later released by Dispose.
                remindersObj = reminders;
                if (remindersObj != null) {
                    Guid iid_IRemindersEvents = new Guid("000630B2-0000-0000-C000-000000000046");
                    IConnectionPointContainer cpc = remindersObj as IConnectionPointContainer;
                    if(cpc != null){
                        cpc.FindConnectionPoint(ref iid_IRemindersEvents, out m_oConnectionPoint);					
                        if (m_oConnectionPoint != null){
                            m_oConnectionPoint.Advise(this, out m_Cookie);
                        }
                        cpc = null;
                    }
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    // The collection is released together with the connection point, and only in
                    // the connected case; the finally block then nulls both.
                    Globals.ReleaseComObject(remindersObj);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0;
                remindersObj = null;		
                m_oConnectionPoint = null;
            }
        }

                #region IRemindersEvents Members

                /// <summary>
                /// cancel is passed by ref, so the value left by DoBeforeReminderShow travels back
                /// to the host.
                /// </summary>
                void IRemindersEvents.BeforeReminderShow(ref bool cancel) {
            module.DoBeforeReminderShow(ref cancel);
        }

        /// <summary>
        /// The reminder is handed to Globals.ReleaseComObject as soon as the handlers return, so
        /// handlers use it only during the call; ReminderChange, ReminderFire and Snooze below
        /// follow the same pattern.
        /// </summary>
        void IRemindersEvents.ReminderAdd(object reminderObj) {
            module.DoReminderAdd(reminderObj);
            Globals.ReleaseComObject(reminderObj);
                }

        void IRemindersEvents.ReminderChange(object reminderObj) {
            module.DoReminderChange(reminderObj);
            Globals.ReleaseComObject(reminderObj);
                }

        void IRemindersEvents.ReminderFire(object reminderObj) {
            module.DoReminderFire(reminderObj);
            Globals.ReleaseComObject(reminderObj);
                }

        /// <summary>
        /// This callback carries no reminder object, so nothing is released.
        /// </summary>
        void IRemindersEvents.ReminderRemove() {
                            module.DoReminderRemove();
                }

        void IRemindersEvents.Snooze(object reminderObj) {
            module.DoSnooze(reminderObj);
            Globals.ReleaseComObject(reminderObj);
                }

        #endregion
        }

    /// <summary>
    /// Shared logic for the application event sink. The subclass supplies the event interface id
    /// through GetGUID and implements the COM interface itself, while this base connects and
    /// disconnects, raises Startup, post-processes ItemSend, adds the module's own options page and
    /// owns the reminders sink.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class OlApplicationEvents_BaseLogic : IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        protected ADXOutlookModule module;
        private string hostVersion;
        /// <summary>
        /// Returns the interface id string that ConnectTo turns into a Guid for
        /// FindConnectionPoint; it has to match the COM interface the subclass implements.
        /// </summary>
        protected abstract string GetGUID();
        private RemindersEvents_SinkHelper remindersCollection = null;
    
        public OlApplicationEvents_BaseLogic(ADXOutlookModule module, string hostVersion){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
            // The reminders sink is created here but connected later, only by
            // DoConnectToReminders.
            this.remindersCollection = new RemindersEvents_SinkHelper(this.module);
            this.hostVersion = hostVersion;
        }

                private bool disposed = false;

                /// <summary>
                /// Disposes the reminders sink and releases the connection point once; this class
                /// has no finalizer, and the concrete subclass adds one that calls this method.
                /// </summary>
                public void Dispose(){
            if (!disposed) {
                disposed = true;
                remindersCollection.Dispose();
                if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }
    
        /// <summary>
        /// Virtual so the subclass can add the reminders connection after a successful connect. The
        /// direct cast throws for an object without IConnectionPointContainer, and that exception
        /// lands in the catch and returns false.
        /// </summary>
        internal virtual bool ConnectTo(object app){
            if(m_Cookie != 0) return false;
            try{
                Guid iid_IApplicationEvents = new Guid(GetGUID());
                IConnectionPointContainer cpc = (IConnectionPointContainer)app;
                cpc.FindConnectionPoint(ref iid_IApplicationEvents, out m_oConnectionPoint);					
                if (m_oConnectionPoint != null){
                    m_oConnectionPoint.Advise(this, out m_Cookie);
                }
                cpc = null;
            }
            catch{
                return false;
            }
            // Startup is raised from here, right after a successful Advise, rather than from the
            // COM Startup callback, which the subclass answers with 0 and nothing else. A failed
            // connection raises no Startup.
            if(m_Cookie > 0) module.DoStartup();
            return (m_Cookie > 0);
        }

        /// <summary>
        /// Reminders are disconnected first, then the application connection; the finally block
        /// leaves the sink ready to be connected again.
        /// </summary>
        internal void RemoveConnection(){
            remindersCollection.RemoveConnection();
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                m_oConnectionPoint = null;
            }
        }

        /// <summary>
        /// Handles the send callback. Module handlers run first and may set cancel; only when the
        /// send goes on does it read the item's Class and its inspector's command bars and pass
        /// them to module.SaveInspCommandBars. If reading fails, itemClass stays 0 and
        /// commandBarsObj null, and SaveInspCommandBars is still called with those values.
        /// </summary>
        internal void DoItemSend(object item, ref bool cancel){
            int itemClass = 0;
            IOlInspector inspectorObj = null;
            ICommandBars commandBarsObj = null;

            try {
                module.DoItemSend(item, ref cancel);
                if (!cancel){
                    try{
                        // Class is read by late binding, through InvokeMember on the COM object's
                        // runtime type; Convert.ToInt32 turns the returned value into the item
                        // class number passed to SaveInspCommandBars.
                        itemClass = Convert.ToInt32(item.GetType().InvokeMember("Class",
                                                                                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                                                BindingFlags.GetProperty,
                                                                                null,
                                                                                item,
                                                                                new object[] { }));
                        // GetInspector is fetched as a property. A result that is not an
                        // IOlInspector becomes null, and the null dereference on the next line is
                        // caught below, which leaves commandBarsObj null.
                        inspectorObj = item.GetType().InvokeMember("GetInspector",
                                                                  BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                                  BindingFlags.GetProperty,
                                                                  null,
                                                                  item,
                                                                  new object[] { }) as IOlInspector;
                        commandBarsObj = inspectorObj.CommandBars as ICommandBars;
                    }
                    catch{
                    }
                    finally{
                        // The inspector is released as soon as its command bars have been read;
                        // the command bars reference itself is kept until after
                        // SaveInspCommandBars.
                        if(inspectorObj != null) Globals.ReleaseComObject(inspectorObj);
                    }
                    module.SaveInspCommandBars(commandBarsObj, itemClass);
                }
            }
            finally{
                if(commandBarsObj != null) Globals.ReleaseComObject(commandBarsObj);
                // The item is released after the handlers and the save, on every path, a cancelled
                // send included.
                ObroVik.VSTO.Globals.ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Adds the module's own page to the host's options dialog when PageType is set. It fills a
        /// temporary ADXOlFolderPage from PageTitle, PageType and PageControl, lets
        /// BeforeOptionPageAdd cancel it, and calls the pages collection's Add with the control and
        /// title. OptionPagesAdd is raised and the pages object released whether or not a page was
        /// added.
        /// </summary>
        internal void DoOptionsPagesAdd(object pages){
            if (pages != null){
                if (module.PageType != string.Empty){																	
                    bool cancel = false;
                    ADXOlFolderPage page = new ADXOlFolderPage();
                    page.SetModule(module);
                    page.PageTitle = module.PageTitle;
                    page.PageType = module.PageType;
                    // Reading PageControl may create the control from PageType on first use; see
                    // the PageControl getter.
                    page.PageControl = module.PageControl;
                    module.DoBeforeOptionPageAdd(page, ref cancel);
                    if (!cancel){
                        try{
                            // Add is invoked late bound with the control and the title; a failure
                            // goes to DoError and does not stop the OptionPagesAdd event below.
                            pages.GetType().InvokeMember("Add",
                                                        BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance,
                                                        null,
                                                        pages,
                                                        new object[]{page.PageControl, page.PageTitle});
                        }
                        catch(Exception err){
                            module.DoError(this, err);
                        }
                    }
                    // The temporary page stops referring to the control; the control stays with
                    // the module, which disposes it in Dispose(bool).
                    page.PageControl = null;
                }
            }
            module.DoOptionPagesAdd(pages);
            ObroVik.VSTO.Globals.ReleaseComObject(pages);
        }

        /// <summary>
        /// Reads the application's Reminders collection. When the read throws, remindersObj stays
        /// null and ConnectTo(null) returns false, so a reminders source that cannot be reached
        /// never undoes the application connection.
        /// </summary>
        internal void DoConnectToReminders(object app){
            object remindersObj = null;
            try{
                remindersObj = app.GetType().InvokeMember("Reminders",
                                                          BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                          null,
                                                          app,
                                                          new object[] { });
            }
            catch{
            }
            remindersCollection.ConnectTo(remindersObj);
        }
    }

    /// <summary>
    /// Concrete application sink created by DoEndInit; each interface member forwards to the base
    /// class or to a module Do* method and returns 0 to the host.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlApplicationEvents_11_SinkHelper : OlApplicationEvents_BaseLogic, IOutlookApplicationEvents_11{
        public OlApplicationEvents_11_SinkHelper(ADXOutlookModule module, string hostVersion) : base(module, hostVersion){
        }
    
        ~OlApplicationEvents_11_SinkHelper(){
            Dispose();
        }
    
        /// <summary>
        /// Interface id for the IOutlookApplicationEvents_11 source, used by the base ConnectTo.
        /// </summary>
        protected override string GetGUID(){
            return "0006302C-0000-0000-C000-000000000046";
        }

        /// <summary>
        /// Reminders are attached only after the application connection succeeded, and so after
        /// Startup has been raised.
        /// </summary>
        internal override bool ConnectTo(object app){
            bool result = base.ConnectTo(app);
            if (result) DoConnectToReminders(app);
            return result;
        }

        /// <summary>
        /// cancel is passed through by ref, so a handler that sets Cancel stops the send.
        /// </summary>
        int IOutlookApplicationEvents_11.ItemSend(object item, ref bool cancel){
            DoItemSend(item, ref cancel);
            return 0;
        }

        int IOutlookApplicationEvents_11.NewMail(){
            module.DoNewMail();
            return 0;
        }
    
        /// <summary>
        /// The item is released after the handlers return.
        /// </summary>
        int IOutlookApplicationEvents_11.Reminder(object item) {
            module.DoReminder(item);
            Globals.ReleaseComObject(item);
            return 0;
        }

        int IOutlookApplicationEvents_11.OptionsPagesAdd(object pages) {
            DoOptionsPagesAdd(pages);
            return 0;
        }

        /// <summary>
        /// Returns without forwarding; the module's Startup event is raised from the base ConnectTo
        /// instead.
        /// </summary>
        int IOutlookApplicationEvents_11.Startup() {
            return 0;
        }

        /// <summary>
        /// Returns without forwarding; the module's Quit event comes from Dispose(bool) through
        /// DoQuit.
        /// </summary>
        int IOutlookApplicationEvents_11.Quit() {
            return 0;
        }

        /// <summary>
        /// The search object is released after the handlers; AdvancedSearchStopped below does the
        /// same.
        /// </summary>
        int IOutlookApplicationEvents_11.AdvancedSearchComplete(object searchObject){
            module.DoAdvancedSearchComplete(searchObject);
            Globals.ReleaseComObject(searchObject);
            return 0;
        }
    
        int IOutlookApplicationEvents_11.AdvancedSearchStopped(object searchObject) {
            module.DoAdvancedSearchStopped(searchObject);
            Globals.ReleaseComObject(searchObject);
            return 0;
        }

        int IOutlookApplicationEvents_11.MAPILogonComplete() {
            module.DoMAPILogonComplete();
            return 0;
        }

        /// <summary>
        /// The entry id string is forwarded as it arrives, and nothing needs releasing.
        /// </summary>
        void IOutlookApplicationEvents_11.NewMailEx(string entryIDCollection){
            module.DoNewMailEx(entryIDCollection);
        }
    }

    /// <summary>
    /// Sink for the Explorers collection. It turns each NewExplorer callback into a per-explorer
    /// sink stored in module.GetExplorerList(), and on RemoveConnection it disconnects and disposes
    /// those sinks before clearing the list.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorersEvents_SinkHelper : IExplorersEvents, IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        private ADXOutlookModule module;
    
        private bool disposed = false;
        /// <summary>
        /// Explorers collection read in ConnectTo; released by RemoveConnection or Dispose.
        /// </summary>
        private object explorersObj = null;
        public OlExplorersEvents_SinkHelper(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
        }
        
        ~OlExplorersEvents_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Disposes each per-explorer sink in the module's list, then releases the collection and
        /// the connection point, once.
        /// </summary>
        public void Dispose(){
            if(!disposed){
                disposed = true;
                OlExplorerEvents_BaseLogic explorerObj;
                for(int i = 0; i < module.GetExplorerList().Count; i++){
                    explorerObj = module.GetExplorerList()[i] as OlExplorerEvents_BaseLogic;
                    explorerObj.Dispose();
                }
        
                if(explorersObj != null) Globals.ReleaseComObject(explorersObj);
                if(m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }

        #region Connections
            
        /// <summary>
        /// Fetches the Explorers property late bound and advises on it. A null result returns
        /// false; an object without IConnectionPointContainer makes the cast throw, which the catch
        /// turns into false.
        /// </summary>
        internal bool ConnectTo(object app){
            if(m_Cookie != 0) return false;
            try{
                explorersObj = app.GetType().InvokeMember("Explorers",
                                                          BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                          null,
                                                          app,
                                                          new object[] { });
                if(explorersObj != null){
                    Guid iid_IExplorersEvents = new Guid("00063078-0000-0000-C000-000000000046");
                    IConnectionPointContainer cpc = (IConnectionPointContainer)explorersObj;
                    cpc.FindConnectionPoint(ref iid_IExplorersEvents, out m_oConnectionPoint);					
                    if (m_oConnectionPoint != null){
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    }
                    cpc = null;
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        /// <summary>
        /// Each per-explorer sink is disconnected before it is disposed: RemoveConnection sets its
        /// cookie to 0, so its Dispose skips DoExplorerClose and raises no ExplorerClose during
        /// teardown. The list is cleared in finally even when this sink was never connected.
        /// </summary>
        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    OlExplorerEvents_BaseLogic explorerObj;
                    for(int i = 0; i < module.GetExplorerList().Count; i++){
                        explorerObj = module.GetExplorerList()[i] as OlExplorerEvents_BaseLogic;
                        explorerObj.RemoveConnection();
                        explorerObj.Dispose();
                    }
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    Globals.ReleaseComObject(explorersObj);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                explorersObj = null;		
                m_oConnectionPoint = null;
                module.GetExplorerList().Clear();
            }
        }

        #endregion

        /// <summary>
        /// Creates, connects and registers a sink for one explorer, notifies the advanced control
        /// adapters, raises NewExplorer, and loads saved explorer bars and task panes. sender is
        /// null only when DoEndInit replays the explorer that was already open, and then the sink's
        /// DoExplorerActivate runs at once; from the COM callback sender is this, and activation
        /// waits for the explorer's Activate or first FolderSwitch.
        /// </summary>
        internal void DoNewExplorer(object sender, object explorer){
            if (explorer != null){
                OlExplorerEvents_BaseLogic explorerObj;
                ADXCommandBar commandBar;
                object[] eParams;
                ADXCommandBarAdvancedControl curControl;

                eParams = new object[1];
                eParams[0] = explorer;
                // The sink type follows the host version: when Globals.IndexOfADXString reports
                // one of the prefixes "12.", "11." or "10." at index 0, the sink for
                // IExplorerEvents_10, which adds window and item Before* events, is used; for any
                // other HostVersion the sink for IExplorerEvents is used.
                if(Globals.IndexOfADXString(module.HostVersion, "12.") == 0 || Globals.IndexOfADXString(module.HostVersion, "11.") == 0 || Globals.IndexOfADXString(module.HostVersion, "10.") == 0){
                    explorerObj = new OlExplorerEvents_10_SinkHelper(module);
                }
                else{
                    explorerObj = new OlExplorerEvents_SinkHelper(module);
                }
                if(explorerObj != null){
                    // Only a sink whose ConnectTo succeeded is stored and set up; for any other
                    // the rest of this method is skipped.
                    if(explorerObj.ConnectTo(explorer)){
                        module.GetExplorerList().Add(explorerObj);
                        // Inspector bars are skipped, so only explorer-side bars have their
                        // advanced controls told about the new explorer.
                        for(int i = 0; i < module.CommandBarsCount; i++){
                            if(module.CommandBars(i) is ADXOlInspectorCommandBar) continue;
                            commandBar = module.CommandBars(i);
                            for(int j = 0; j < commandBar.Controls.Count; j++){
                                // For each advanced control, its adapter's non-public NewExplorer
                                // method is called by reflection with the explorer as its single
                                // argument.
                                if(commandBar.Controls[j] is ADXCommandBarAdvancedControl){
                                    curControl = (commandBar.Controls[j] as ADXCommandBarAdvancedControl);
                                    if(curControl.ControlAdapter != null) curControl.ControlAdapter.GetType().InvokeMember("NewExplorer",
                                                                                                                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                                                           null,
                                                                                                                           curControl.ControlAdapter,
                                                                                                                           eParams);
                                }
                            }
                        }
                        // Order: the event first, then the saved explorer bars, then task panes,
                        // which load only when CTPFactory is set and always with an empty folder
                        // name.
                        module.DoNewExplorer(explorer);
                        module.LoadExplCommandBars();
                        if(module.CTPFactory != null) module.LoadTaskPanes(explorer, string.Empty);
                        if(sender == null) explorerObj.DoExplorerActivate();
                    }
                }
            }
        }

        #region IExplorersEvents Members

        /// <summary>
        /// Passing this as sender keeps DoNewExplorer from forcing activation.
        /// </summary>
        void IExplorersEvents.NewExplorer(object explorer){
            DoNewExplorer(this, explorer);
        }

        #endregion
    }

    /// <summary>
    /// Per-explorer sink base. It holds the explorer object, its own connection and a
    /// CommandBarsEvents_SinkHelper for that explorer's command bars, and implements activation,
    /// folder switching and closing; subclasses choose the event interface through GetGUID.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class OlExplorerEvents_BaseLogic : IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        protected ADXOutlookModule module;
        /// <summary>
        /// Explorer object taken over in ConnectTo; released by RemoveConnection, or by Dispose if
        /// it is still set.
        /// </summary>
        protected object explorerObj;
        protected abstract string GetGUID();
        /// <summary>
        /// Created with the sink and connected to the explorer's CommandBars in ConnectTo, or in
        /// DoExplorerActivate when that first attempt did not connect.
        /// </summary>
        private CommandBarsEvents_SinkHelper commandBarsUpdate = null;
    
        public OlExplorerEvents_BaseLogic(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
            this.commandBarsUpdate = new CommandBarsEvents_SinkHelper(module);
        }

        #region IDisposable Members

        private bool disposed = false;
        /// <summary>
        /// Set after a successful Advise and cleared by the first DoExplorerFolderSwitch, which
        /// runs DoExplorerActivate once before switching; RemoveConnection clears it too.
        /// </summary>
        private bool firstStart = false;

        /// <summary>
        /// disposed is set before DoExplorerClose runs, so when DoExplorerClose ends with its own
        /// Dispose call that nested call only suppresses finalization. DoExplorerClose runs here
        /// only while the cookie is non-zero, which is why the collection teardown calls
        /// RemoveConnection first.
        /// </summary>
        public void Dispose() {
            if (!disposed) {
                disposed = true;
                if (m_Cookie != 0) DoExplorerClose();
                commandBarsUpdate.Dispose();
                if (explorerObj != null) Globals.ReleaseComObject(explorerObj);
                if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Connections

        /// <summary>
        /// Stores the explorer, advises on it and, once a cookie is held, connects the command bars
        /// sink to the explorer's CommandBars. A failure while reading the command bars is ignored
        /// and does not undo the explorer connection.
        /// </summary>
        internal bool ConnectTo(object explorer){
            if(m_Cookie != 0) return false;
            try{
                if(explorer != null){
                    explorerObj = explorer;
                    Guid iid_IExplorerEvents = new Guid(GetGUID());
                    IConnectionPointContainer cpc = (IConnectionPointContainer)explorerObj;
                    cpc.FindConnectionPoint(ref iid_IExplorerEvents, out m_oConnectionPoint);					
                    if (m_oConnectionPoint != null){
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                        if(m_Cookie > 0){
                            object commandBarsObj = null;
                            try{
                                commandBarsObj = explorerObj.GetType().InvokeMember("CommandBars",
                                                                                    BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                                                    null,
                                                                                    explorerObj,
                                                                                    new object[] { });
                                commandBarsUpdate.ConnectTo(commandBarsObj);
                            }
                            catch{
                            }
                            finally{
                                // This is the reference fetched just above; it is released whether
                                // or not the command bars sink connected.
                                if(commandBarsObj != null) Globals.ReleaseComObject(commandBarsObj);
                            }
                            firstStart = true;
                        }
                    }
                    cpc = null;
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        /// <summary>
        /// Clears firstStart and disconnects the command bars sink before the explorer itself, then
        /// releases the explorer; the finally block nulls everything, so a later Dispose has
        /// nothing left to release.
        /// </summary>
        internal void RemoveConnection(){
            firstStart = false;
            commandBarsUpdate.RemoveConnection();
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    Globals.ReleaseComObject(explorerObj);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                explorerObj = null;		
                m_oConnectionPoint = null;
            }
        }

        #endregion

        /// <summary>
        /// Attaches the module's explorer command bars to this explorer. module.CommandBarsObj is
        /// pointed at this explorer's CommandBars for the attach work and set back to null in the
        /// finally of the container branch. ExplorerAddCommandBars is raised before any bar is
        /// attached, and ExplorerActivate and task panes come after.
        /// </summary>
        internal void DoExplorerActivate(){
            try{
                module.CommandBarsObj = explorerObj.GetType().InvokeMember("CommandBars", 																													
                                                                           BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                                           null,
                                                                           explorerObj,
                                                                           new object[] { }) as _ICommandBars;
            }
            catch{
            }
            module.DoExplorerAddCommandBars(explorerObj);
            if(module.GetContainer() != null){
                object[] eParams;
                ADXCommandBar commandBar = null;
                ADXCommandBarAdvancedControl curControl;
                try{
                    eParams = new object[1];
                    eParams[0] = explorerObj;								
                    // Second chance for the command bars sink when ConnectTo could not reach the
                    // explorer's CommandBars.
                    if(!commandBarsUpdate.IsConnected) commandBarsUpdate.ConnectTo(module.CommandBarsObj);
                    foreach(IComponent cmdBar in module.GetCommandBarList().GetValueList()){					
                        if(cmdBar is ADXOlInspectorCommandBar) continue;
                        // For each explorer-side ADXCommandBar the module and native bar, looked
                        // up by CommandBarName, are set; a bar not yet connected is added through
                        // InternalAddCmdBar and a connected one reconnects its controls; then each
                        // advanced control's adapter receives ExplorerActivate with this explorer.
                        if(cmdBar is ADXCommandBar){
                            commandBar = cmdBar as ADXCommandBar;
                            commandBar.AddinModule = module;
                            commandBar.CommandBarObj = module.FindCommandBarObj(commandBar.CommandBarName);
                            if(!commandBar._IsConnected) module.InternalAddCmdBar(commandBar, true);
                            else commandBar.ReconnectControls();
                            for(int j = 0; j < commandBar.Controls.Count; j++){
                                if(commandBar.Controls[j] is ADXCommandBarAdvancedControl){
                                    curControl = (commandBar.Controls[j] as ADXCommandBarAdvancedControl);
                                    if(curControl.ControlAdapter != null) curControl.ControlAdapter.GetType().InvokeMember("ExplorerActivate",
                                                                                                                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                                                           null,
                                                                                                                           curControl.ControlAdapter,
                                                                                                                           eParams);
                                }
                            }
                        }
                    }
                    // Every built-in control in the module's tag list is added here, with no
                    // per-bar filter, unlike the inspector side. An exception anywhere in this
                    // block ends the remaining attach work without a report.
                    for(int k = 0; k < module.GetBuiltInControlTagList().GetValueList().Count; k++){
                        module.InternalAddBuiltInControl(module.GetBuiltInControlTagList().GetValueList()[k] as ADXBuiltInControl);
                    }
                }
                catch{
                }
                finally{
                    module.CommandBarsObj = null;
                }
            }
            // Raised after the bars are attached, and also when the container branch was skipped.
            module.DoExplorerActivate(explorerObj);
            if(module.CTPFactory != null) module.LoadTaskPanes(explorerObj, string.Empty);
        }

        /// <summary>
        /// Runs activation first if this explorer has not been activated since connecting. Then,
        /// with a container, it reads the default item type and full folder name of the active
        /// explorer's current folder, shows or hides each non-built-in explorer bar through
        /// CheckExplorerCommandBarVisible, scans every explorer bar's controls for that item type,
        /// and at the end raises ExplorerFolderSwitch.
        /// </summary>
        internal void DoExplorerFolderSwitch(){
            if(firstStart){
                DoExplorerActivate();
                firstStart = false;
            }
            if(module.GetContainer() != null){
                ADXOlExplorerCommandBar commandBar;
                int curItemType = 0;
                string folderName = string.Empty;

                object activeExplorerObj = null;
                object curFolderObj =  null;
                try{
                    // The folder comes from the application's active explorer, not from
                    // explorerObj. If any read fails, curItemType stays 0 and folderName empty,
                    // and the bars are still evaluated with those values.
                    activeExplorerObj = module.HostApplication.GetType().InvokeMember("ActiveExplorer",
                                                                                    BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                    null,
                                                                                    module.HostApplication,
                                                                                    new object[] { });
                    curFolderObj = activeExplorerObj.GetType().InvokeMember("CurrentFolder",
                                                                            BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                            null,
                                                                            activeExplorerObj,
                                                                            new object[] { });
                    if(curFolderObj != null){
                        curItemType = Convert.ToInt32(curFolderObj.GetType().InvokeMember("DefaultItemType",
                                                                                        BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                        null,
                                                                                        curFolderObj,
                                                                                        new object[] { }));
                        folderName = module.GetFullFolderName(curFolderObj, false);
                    }
                }
                catch{
                }
                finally{
                    // Folder and explorer references are released whether or not the reads
                    // succeeded.
                    if(curFolderObj != null) Globals.ReleaseComObject(curFolderObj);
                    if(activeExplorerObj != null) Globals.ReleaseComObject(activeExplorerObj);
                }
                bool prevState, needScanControls;
                foreach(IComponent component in module.GetCommandBarList().GetValueList()){					
                    if(component is ADXOlExplorerCommandBar){
                        commandBar = component as ADXOlExplorerCommandBar;
                        try{
                            if(!commandBar.BuiltIn){
                                prevState = commandBar.Enabled;
                                // Enabled is recomputed from the bar's FolderName, FolderNames and
                                // ItemTypes against the current folder and item type, and Visible
                                // is set to the same value on the next line.
                                commandBar.Enabled = module.CheckExplorerCommandBarVisible(commandBar.FolderName,
                                                                                           folderName,
                                                                                           commandBar.FolderNames,
                                                                                           commandBar.ItemTypes,
                                                                                           curItemType);
                                commandBar.Visible = commandBar.Enabled;
                                // Only when Enabled actually changed, and only for a bar holding
                                // no advanced control, is Left written twice, +1 then −1: a bar at
                                // Left 120 goes to 121 and back to 120, ending where it started.
                                if(prevState != commandBar.Enabled){
                                    needScanControls = true;
                                    foreach(ADXCommandBarControl ctrl in commandBar.Controls)
                                        if(ctrl is ADXCommandBarAdvancedControl){
                                            needScanControls = false;
                                            break;
                                        }
                                    if(needScanControls){
                                        commandBar.Left += 1;
                                        commandBar.Left -= 1;
                                    }
                                }
                            }
                            // Runs for every explorer bar, built-in or not, whether or not its
                            // state changed; an exception for one bar is swallowed and the loop
                            // moves on to the next.
                            module.ScanOlExplorerControls(curItemType, commandBar, commandBar.Controls);
                        }
                        catch{
                        }
                    }
                }
            }
            // Raised on every call, also when there is no container.
            module.DoExplorerFolderSwitch(explorerObj);
        }

        /// <summary>
        /// Closes this explorer. ExplorerClose is raised first while explorerObj is still valid,
        /// task panes are synchronized, each explorer-side advanced control's adapter gets
        /// ExplorerClose, and explorer bars are saved. Only when the sink is still in the module's
        /// list is it removed, disconnected and disposed.
        /// </summary>
        internal void DoExplorerClose(){
            module.DoExplorerClose(explorerObj);
            if(module.CTPFactory != null) module.SynchronizePanes(explorerObj);
            ADXCommandBar commandBar;
            object[] eParams;
            ADXCommandBarAdvancedControl curControl;

            eParams = new object[1];
            eParams[0] = explorerObj;
            for(int i = 0; i < module.CommandBarsCount; i++){
                if(module.CommandBars(i) is ADXOlInspectorCommandBar) continue;
                commandBar = module.CommandBars(i);
                for(int j = 0; j < commandBar.Controls.Count; j++){
                    if(commandBar.Controls[j] is ADXCommandBarAdvancedControl){
                        curControl = (commandBar.Controls[j] as ADXCommandBarAdvancedControl);
                        if(curControl.ControlAdapter != null) curControl.ControlAdapter.GetType().InvokeMember("ExplorerClose",
                                                                                                               BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                                               null,
                                                                                                               curControl.ControlAdapter,
                                                                                                               eParams);
                    }
                }
            }
            module.SaveExplCommandBars();
            int index = module.GetExplorerList().IndexOf(this);
            if(index >= 0){
                module.GetExplorerList().RemoveAt(index);
                RemoveConnection();
                // When the last explorer is gone, every inspector is closed. Each DoInspectorClose
                // finds itself at index 0, removes itself and disposes, so the while loop shrinks
                // the list by one per pass until it is empty.
                if(module.GetExplorerList().Count == 0){
                    while(module.GetInspectorList().Count > 0){
                        (module.GetInspectorList()[0] as OlInspectorEvents_BaseLogic).DoInspectorClose();
                    }
                }
                // When DoExplorerClose was reached from Dispose, disposed is already true and this
                // call only suppresses finalization.
                Dispose();
            }
        }
    }

    /// <summary>
    /// Explorer sink for hosts outside the version prefixes checked in DoNewExplorer; its event
    /// members are void and forward to the base class or the module.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorerEvents_SinkHelper : OlExplorerEvents_BaseLogic, IExplorerEvents{
        public OlExplorerEvents_SinkHelper(ADXOutlookModule module) : base(module){
        }
        
        ~OlExplorerEvents_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Interface id passed to FindConnectionPoint by the base ConnectTo.
        /// </summary>
        protected override string GetGUID(){
            return "0006304F-0000-0000-C000-000000000046";
        }

        #region IExplorerEvents Members

        /// <summary>
        /// Activation attaches the module's bars each time this explorer becomes active.
        /// </summary>
        void IExplorerEvents.Activate(){
            DoExplorerActivate();
        }

        void IExplorerEvents.FolderSwitch(){
            DoExplorerFolderSwitch();
        }

        /// <summary>
        /// The new folder is released after the handlers return, while the explorer itself stays
        /// held by the sink; BeforeViewSwitch releases the new view the same way.
        /// </summary>
        void IExplorerEvents.BeforeFolderSwitch(object newFolder, ref bool cancel){
            module.DoExplorerBeforeFolderSwitch(explorerObj, newFolder, ref cancel);
            Globals.ReleaseComObject(newFolder);
        }

        void IExplorerEvents.ViewSwitch(){
            module.DoExplorerViewSwitch(explorerObj);
        }

        void IExplorerEvents.BeforeViewSwitch(object newView, ref bool cancel){
            module.DoExplorerBeforeViewSwitch(explorerObj, newView, ref cancel);
            Globals.ReleaseComObject(newView);
        }

        void IExplorerEvents.Deactivate(){
            module.DoExplorerDeactivate(explorerObj);
        }

        void IExplorerEvents.SelectionChange(){
            module.DoExplorerSelectionChange(explorerObj);
        }

        /// <summary>
        /// Close runs the full close path, which ends by disposing this sink.
        /// </summary>
        void IExplorerEvents.Close(){
            DoExplorerClose();
        }

        #endregion
    }

    /// <summary>
    /// Explorer sink used when HostVersion matches one of the prefixes checked in DoNewExplorer;
    /// its members return 0 to the host, and it adds window and item Before* events that the other
    /// explorer sink lacks.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlExplorerEvents_10_SinkHelper : OlExplorerEvents_BaseLogic, IExplorerEvents_10{
        public OlExplorerEvents_10_SinkHelper(ADXOutlookModule module) : base(module){
        }
        
        ~OlExplorerEvents_10_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Interface id for the IExplorerEvents_10 source, used by the base ConnectTo.
        /// </summary>
        protected override string GetGUID(){
            return "0006300F-0000-0000-C000-000000000046";
        }

        #region IExplorerEvents_10 Members

        int IExplorerEvents_10.Activate(){
            DoExplorerActivate();
            return 0;
        }

        int IExplorerEvents_10.FolderSwitch(){
            DoExplorerFolderSwitch();
            return 0;
        }

        int IExplorerEvents_10.BeforeFolderSwitch(object newFolder, ref bool cancel){
            module.DoExplorerBeforeFolderSwitch(explorerObj, newFolder, ref cancel);
            Globals.ReleaseComObject(newFolder);
            return 0;
        }

        int IExplorerEvents_10.ViewSwitch(){
            module.DoExplorerViewSwitch(explorerObj);
            return 0;
        }

        int IExplorerEvents_10.BeforeViewSwitch(object newView, ref bool cancel){
            module.DoExplorerBeforeViewSwitch(explorerObj, newView, ref cancel);
            Globals.ReleaseComObject(newView);
            return 0;
        }

        int IExplorerEvents_10.Deactivate(){
            module.DoExplorerDeactivate(explorerObj);
            return 0;
        }

        int IExplorerEvents_10.SelectionChange(){
            module.DoExplorerSelectionChange(explorerObj);
            return 0;
        }

        int IExplorerEvents_10.Close(){
            DoExplorerClose();
            return 0;
        }

        /// <summary>
        /// Only cancel is forwarded, so the module's event arguments do not identify which explorer
        /// raised it; the same holds for the other Before* members below.
        /// </summary>
        int IExplorerEvents_10.BeforeMaximize(ref bool cancel){
            module.DoExplorerBeforeMaximize(ref cancel);
            return 0;
        }

        int IExplorerEvents_10.BeforeMinimize(ref bool cancel){
            module.DoExplorerBeforeMinimize(ref cancel);
            return 0;
        }

        int IExplorerEvents_10.BeforeMove(ref bool cancel){
            module.DoExplorerBeforeMove(ref cancel);
            return 0;
        }

        int IExplorerEvents_10.BeforeSize(ref bool cancel){
            module.DoExplorerBeforeSize(ref cancel);
            return 0;
        }

        void IExplorerEvents_10.BeforeItemCopy(ref bool cancel){
            module.DoExplorerBeforeItemCopy(ref cancel);
        }

        void IExplorerEvents_10.BeforeItemCut(ref bool cancel){
            module.DoExplorerBeforeItemCut(ref cancel);
        }

        /// <summary>
        /// clipboardContent and folder go to the handlers as they arrive.
        /// </summary>
        void IExplorerEvents_10.BeforeItemPaste(object clipboardContent, object folder, ref bool cancel){
            module.DoExplorerBeforeItemPaste(clipboardContent, folder, ref cancel);
        }

        #endregion
    }

    /// <summary>
    /// Sink for the Inspectors collection; it creates per-inspector sinks in DoNewInspector and
    /// keeps them in module.GetInspectorList().
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorsEvents_SinkHelper : IInspectorsEvents, IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        private ADXOutlookModule module;
    
        private bool disposed = false;
        private object inspectorsObj = null;
        public OlInspectorsEvents_SinkHelper(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
        }
        
        ~OlInspectorsEvents_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Releases only the collection and the connection point; the per-inspector sinks are
        /// disconnected and disposed by RemoveConnection.
        /// </summary>
        public void Dispose(){
            if(!disposed){
                disposed = true;

                if(inspectorsObj != null) Globals.ReleaseComObject(inspectorsObj);
                if(m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }

        #region Connections
            
        /// <summary>
        /// Same shape as the explorers ConnectTo: reads Inspectors late bound and advises; any
        /// failure returns false.
        /// </summary>
        internal bool ConnectTo(object app){
            if(m_Cookie != 0) return false;
            try{
                inspectorsObj = app.GetType().InvokeMember("Inspectors",
                                                           BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                           null,
                                                           app,
                                                           new object[] { });
                if(inspectorsObj != null){
                    Guid iid_IInspectorsEvents = new Guid("00063079-0000-0000-C000-000000000046");
                    IConnectionPointContainer cpc = (IConnectionPointContainer)inspectorsObj;
                    cpc.FindConnectionPoint(ref iid_IInspectorsEvents, out m_oConnectionPoint);					
                    if (m_oConnectionPoint != null){
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    }
                    cpc = null;
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        /// <summary>
        /// Each inspector sink is disconnected, then disposed, before the collection is unadvised;
        /// the module's inspector list is cleared in finally on every path.
        /// </summary>
        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    OlInspectorEvents_BaseLogic inspectorObj;
                    for(int i = 0; i < module.GetInspectorList().Count; i++){
                        inspectorObj = module.GetInspectorList()[i] as OlInspectorEvents_BaseLogic;
                        inspectorObj.RemoveConnection();
                        inspectorObj.Dispose();
                    }
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    Globals.ReleaseComObject(inspectorsObj);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                inspectorsObj = null;		
                m_oConnectionPoint = null;
                module.GetInspectorList().Clear();
            }
        }

        #endregion

        /// <summary>
        /// Decides whether an inspector gets a sink. It reads the current item's Class, accepts
        /// only classes in the mask below and requires readable CommandBars; then it creates a
        /// version-specific sink, connects it, notifies the inspector-side advanced control
        /// adapters, raises NewInspector with the folder name found by ConnectTo, activates the
        /// sink and loads the saved bars for the item class.
        /// </summary>
        internal void DoNewInspector(object sender, object inspector){
            bool inspectorAdded = false;
            // A null inspector returns before the try, so no NewInspector is raised for it.
            if(inspector == null) return;
            try{
                int itemClass = -1;
                object item = null;
                
                try{
                    item = inspector.GetType().InvokeMember("CurrentItem",
                                                            BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                            null,
                                                            inspector,
                                                            new object[] { });
                    itemClass = Convert.ToInt32(item.GetType().InvokeMember("Class",
                                                                            BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                                            null,
                                                                            item,
                                                                            new object[] { }));
                }                        
                catch{
                }
                finally{
                    // Only the class number is kept; the item itself is released at once.
                    if(item != null) Globals.ReleaseComObject(item);
                }
                
                // -1 means CurrentItem or Class could not be read. Returning here still runs the
                // outer finally, which raises NewInspector with an empty folder name and releases
                // the inspector.
                if(itemClass == -1) return;

                // Mask of item types that may get a sink and command bars; a class outside it
                // takes the same finally path as an unreadable one.
                ADXOlInspectorItemTypes itemTypes = ADXOlInspectorItemTypes.olRecipient | ADXOlInspectorItemTypes.olAppointment |
                                                    ADXOlInspectorItemTypes.olMeetingRequest | ADXOlInspectorItemTypes.olMeetingCancellation |
                                                    ADXOlInspectorItemTypes.olMeetingResponseNegative | ADXOlInspectorItemTypes.olMeetingResponsePositive |
                                                    ADXOlInspectorItemTypes.olMeetingResponseTentative | ADXOlInspectorItemTypes.olContact |
                                                    ADXOlInspectorItemTypes.olJournal | ADXOlInspectorItemTypes.olMail | ADXOlInspectorItemTypes.olPost |
                                                    ADXOlInspectorItemTypes.olTask | ADXOlInspectorItemTypes.olTaskRequest | ADXOlInspectorItemTypes.olTaskRequestUpdate |
                                                    ADXOlInspectorItemTypes.olTaskRequestAccept | ADXOlInspectorItemTypes.olTaskRequestDecline | ADXOlInspectorItemTypes.olDistributionList;
                if(module.CheckOlInspectorItemTypes(itemTypes, itemClass)){
                    object commandBarsObj = null;
                    try{
                        // Probe only: an inspector whose CommandBars cannot be read gets no sink.
                        // The reference is released right away, and the sink reads CommandBars
                        // again when it needs them.
                        commandBarsObj = (inspector as IOlInspector).CommandBars;
                    }
                    catch{
                    }
                    if(commandBarsObj != null){
                        Globals.ReleaseComObject(commandBarsObj);
                        OlInspectorEvents_BaseLogic inspectorObj;
                        // The same version rule as in DoNewExplorer picks between the
                        // IInspectorEvents_10 sink and the IInspectorEvents sink.
                        if(Globals.IndexOfADXString(module.HostVersion, "12.") == 0 || Globals.IndexOfADXString(module.HostVersion, "11.") == 0 || Globals.IndexOfADXString(module.HostVersion, "10.") == 0){
                            inspectorObj = new OlInspectorEvents_10_SinkHelper(module, itemClass);
                        }
                        else{
                            inspectorObj = new OlInspectorEvents_SinkHelper(module, itemClass);
                        }
                        if(inspectorObj != null){
                            if(inspectorObj.ConnectTo(inspector)){
                                // Set before any further work, so an exception after this point no
                                // longer triggers the fallback NewInspector in finally.
                                inspectorAdded = true;
                                module.GetInspectorList().Add(inspectorObj);
                                ADXCommandBar commandBar;
                                object[] eParams;
                                ADXCommandBarAdvancedControl curControl;
                                eParams = new object[1];
                                eParams[0] = inspector;
                                for(int i = 0; i < module.CommandBarsCount; i++){
                                    if(module.CommandBars(i) is ADXOlInspectorCommandBar){
                                        commandBar = module.CommandBars(i);
                                        for(int j = 0; j < commandBar.Controls.Count; j++){
                                            if(commandBar.Controls[j] is ADXCommandBarAdvancedControl){
                                                curControl = (commandBar.Controls[j] as ADXCommandBarAdvancedControl);
                                                if(curControl.ControlAdapter != null) curControl.ControlAdapter.GetType().InvokeMember("NewInspector",
                                                                                                                                       BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                                                                       null,
                                                                                                                                       curControl.ControlAdapter,
                                                                                                                                       eParams);
                                            }
                                        }
                                    }
                                }
                                // Order: NewInspector with the folder name, then activation that
                                // attaches bars, then loading of the saved bar state for this item
                                // class.
                                module.DoNewInspector(inspector, inspectorObj.FolderName);
                                inspectorObj.DoInspectorActivate();
                                module.LoadInspCommandBars(itemClass);
                            }
                        }
                    }
                }
            }
            finally{
                // Fallback for every path that did not register a sink: handlers still learn of
                // the inspector, with an empty folder name, and the inspector reference is
                // released, since no sink owns it.
                if(!inspectorAdded){
                    module.DoNewInspector(inspector, "");
                    Globals.ReleaseComObject(inspector);
                }
            }
        }

        #region IInspectorsEvents Members

        void IInspectorsEvents.NewInspector(object inspector){
            DoNewInspector(this, inspector);
        }

        #endregion	
    }

    /// <summary>
    /// Per-inspector sink base. It owns the inspector object and its connection, remembers the item
    /// class and the folder name captured at connect time, and tracks the module bars it attached
    /// so they can be detached on close.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class OlInspectorEvents_BaseLogic : IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        protected ADXOutlookModule module;
        protected IOlInspector inspectorObj = null;
        /// <summary>
        /// Bars this inspector added or reconnected, kept without duplicates; ReleaseCommandBars
        /// walks it on close and Dispose clears it.
        /// </summary>
        private ArrayList installedCommandBars;
        /// <summary>
        /// Full name of the active explorer's current folder when ConnectTo ran; used for bar
        /// visibility and passed along with the inspector events.
        /// </summary>
        private string folderName;
        /// <summary>
        /// Item class read in DoNewInspector; it drives bar visibility, control scans and the saved
        /// bar state.
        /// </summary>
        protected int itemClass = 0;
        protected abstract string GetGUID();

        public OlInspectorEvents_BaseLogic(ADXOutlookModule module, int itemClass){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
            this.installedCommandBars = new ArrayList(); 
            this.itemClass = itemClass;
        }

        #region IDisposable Members

        private bool disposed = false;

        /// <summary>
        /// Sets the cookie to 0 and releases the inspector and connection point if they are still
        /// set. Unadvise belongs to RemoveConnection, which DoInspectorClose and the collection
        /// sink call before this and which nulls both references.
        /// </summary>
        public void Dispose() {
            if (!disposed) {
                disposed = true;
                m_Cookie = 0;
                installedCommandBars.Clear();
                if (inspectorObj != null) Globals.ReleaseComObject(inspectorObj);
                if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        internal string FolderName{ 
            get{
                return folderName;
            } 
        }

        #region Connections

        /// <summary>
        /// Connects only an object that is an IOlInspector. After Advise it records folderName from
        /// the active explorer's current folder; when there is no active explorer, folderName stays
        /// null. An exception in any of these steps returns false.
        /// </summary>
        internal bool ConnectTo(object inspector){
            if(m_Cookie != 0) return false;
            try{
                inspectorObj = inspector as IOlInspector;
                if(inspectorObj != null){
                    Guid iid_IInspectorEvents = new Guid(GetGUID());
                    IConnectionPointContainer cpc = (IConnectionPointContainer)inspector;
                    cpc.FindConnectionPoint(ref iid_IInspectorEvents, out m_oConnectionPoint);					
                    if (m_oConnectionPoint != null){
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                        object activeExplorerObj = null;
                        try{
                            activeExplorerObj = module.HostApplication.GetType().InvokeMember("ActiveExplorer",
                                                                                            BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                            null,
                                                                                            module.HostApplication,
                                                                                            new object[] { });
                            if(activeExplorerObj != null){
                                // GetFullFolderName is called with true here, while the explorer
                                // folder switch and the namespace option pages pass false.
                                this.folderName = module.GetFullFolderName(activeExplorerObj.GetType().InvokeMember("CurrentFolder",
                                                                                                                    BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                                                    null,
                                                                                                                    activeExplorerObj,
                                                                                                                    new object[] { }), true);
                            }
                        }
                        finally{
                            if(activeExplorerObj != null) Globals.ReleaseComObject(activeExplorerObj);
                        }
                    }
                    cpc = null;
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    Globals.ReleaseComObject(inspectorObj);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                inspectorObj = null;		
                m_oConnectionPoint = null;
            }
        }

        #endregion

        /// <summary>
        /// Attaches the module's inspector bars to this inspector. module.CommandBarsObj holds the
        /// inspector's CommandBars for the whole method and is set back to null at its end.
        /// InspectorAddCommandBars is raised before attaching; the attach loop runs only with a
        /// container and a folderName other than string.Empty; InspectorActivate and task panes
        /// follow.
        /// </summary>
        internal void DoInspectorActivate(){
            try{
                module.CommandBarsObj = inspectorObj.CommandBars;
            }
            catch{
            }
            module.DoInspectorAddCommandBars(inspectorObj, folderName);

            if(module.GetContainer() != null && folderName != string.Empty){
                try{
                    object[] eParams;
                    eParams = new object[1];
                    eParams[0] = inspectorObj;								
                    // Any exception inside this loop ends it for the remaining bars and is
                    // ignored.
                    foreach(IComponent cmdBar in module.GetCommandBarList().GetValueList()){					
                        if(cmdBar is ADXOlInspectorCommandBar){
                            ADXOlInspectorCommandBar commandBar = cmdBar as ADXOlInspectorCommandBar;
                            commandBar.AddinModule = module;
                            // Cleared first, so a bar skipped as hidden is left without a native
                            // bar found for an earlier inspector.
                            commandBar.CommandBarObj = null;
                            // Non-built-in bars are shown or hidden by
                            // CheckInspectorCommandBarVisible, using the bar's folder settings,
                            // this inspector's folder and its item class; a hidden bar is skipped
                            // for the rest of the loop, so it is neither attached nor scanned.
                            if(!commandBar.BuiltIn){
                                if(!module.CheckInspectorCommandBarVisible(commandBar.FolderName,
                                                                           folderName,
                                                                           commandBar.FolderNames,
                                                                           commandBar.ItemTypes,
                                                                           itemClass)){
                                    commandBar.SetVisible(false);
                                    continue;
                                }
                                commandBar.SetVisible(true);
                            }
                            commandBar.CommandBarObj = module.FindCommandBarObj(commandBar.CommandBarName);
                            // A bar not yet connected is added and recorded; a connected one
                            // reconnects its controls and is recorded only if missing, so
                            // installedCommandBars never holds a bar twice.
                            if(!commandBar._IsConnected){
                                module.InternalAddCmdBar(commandBar, true);
                                this.installedCommandBars.Add(commandBar);
                            }
                            else{
                                commandBar.ReconnectControls();
                                if(this.installedCommandBars.IndexOf(commandBar) < 0) this.installedCommandBars.Add(commandBar);
                            }
                            for(int j = 0; j < commandBar.Controls.Count; j++){
                                if(commandBar.Controls[j] is ADXCommandBarAdvancedControl){
                                    ADXCommandBarAdvancedControl curControl = (commandBar.Controls[j] as ADXCommandBarAdvancedControl);
                                    if(curControl.ControlAdapter != null) curControl.ControlAdapter.GetType().InvokeMember("InspectorActivate",
                                                                                                                           BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                                                           null,
                                                                                                                           curControl.ControlAdapter,
                                                                                                                           eParams);
                                }
                            }
                            // Controls are scanned against the item class after the adapters have
                            // been notified.
                            module.ScanOlInspectorControls(itemClass, commandBar, commandBar.Controls);
                            for(int k = 0; k < module.GetBuiltInControlTagList().GetValueList().Count; k++){
                                // A built-in control is added only when it belongs to the bar
                                // being processed.
                                if((module.GetBuiltInControlTagList().GetValueList()[k] as ADXBuiltInControl).CommandBar == commandBar){
                                    module.InternalAddBuiltInControl(module.GetBuiltInControlTagList().GetValueList()[k] as ADXBuiltInControl);
                                }
                            }
                        }
                    }
                }
                catch{
                }
            }
            // Raised after the bars are handled, with the folder name captured at connect time.
            module.DoInspectorActivate(inspectorObj, folderName);
            if(module.CTPFactory != null) module.LoadTaskPanes(inspectorObj, folderName);
            // Set back to null so the module no longer refers to this inspector's command bars.
            module.CommandBarsObj = null;
        }
        
        /// <summary>
        /// Detaches one control collection, recursing into popups. canCleaned is true only when the
        /// closing inspector is the last one: with it, buttons, combo boxes and popups lose their
        /// ControlObj, and without it they are left alone. Advanced controls are handled either
        /// way: their adapter receives InspectorClose with this inspector, and their ControlObj is
        /// cleared.
        /// </summary>
        private void ReleaseInterfaces(ADXBaseControlCollection controls, bool canCleaned){
            ADXCommandBarControl control;
            object[] eParams;
                                
            eParams = new object[1];
            eParams[0] = inspectorObj;
            for(int i = 0; i < controls.Count; i++){
                control = controls[i];
                if(canCleaned && control is ADXCommandBarButton){
                    control.ControlObj = null;
                    continue;
                }
                if(canCleaned && control is ADXCustomCommandBarComboBox){
                    control.ControlObj = null;
                    continue;
                }
                if(control is ADXCommandBarAdvancedControl){
                    control.AsAdvancedControl.ControlAdapter.GetType().InvokeMember("InspectorClose",
                                                                                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod ,
                                                                                    null,
                                                                                    control.AsAdvancedControl.ControlAdapter,
                                                                                    eParams);
                    control.ControlObj = null;
                    continue;
                }
                if(canCleaned && control is ADXCommandBarPopup){
                    ReleaseInterfaces(control.AsPopup.Controls, canCleaned);
                    control.ControlObj = null;
                }
            }
        }

        /// <summary>
        /// Detaches every bar this inspector recorded and clears its CommandBarObj; each bar has
        /// its own try, so a failure on one does not stop the rest.
        /// </summary>
        private void ReleaseCommandBars(bool canCleaned){
            for(int i = 0; i < installedCommandBars.Count; i++){
                try{
                    ReleaseInterfaces((installedCommandBars[i] as ADXCommandBar).Controls, canCleaned);
                    (installedCommandBars[i] as ADXCommandBar).CommandBarObj = null;
                }
                catch{
                }
            }
        }

        private bool CanHandleInspectorClose(){
            if(Globals.IndexOfADXString(module.HostVersion, "12.") == -1){
                if((inspectorObj is IOLEWindow) && module.GetExplorerList().Count > 0 && 
                   module.CheckOlInspectorItemTypes(ADXOlInspectorItemTypes.olMail, itemClass)){
                    IOLEWindow oleObj = inspectorObj as IOLEWindow;
                    IntPtr handle = IntPtr.Zero;
                    oleObj.GetWindow(out handle);
                    if(handle != IntPtr.Zero){
                        return !Win32.IsWindowVisible(handle);
                    }
                }
            }
            return true;
        }

        #region DoInspectorClose

        /// <summary>
        /// Closes this inspector. InspectorClose is raised first, task panes are synchronized and
        /// the bar state is saved for the item class; then, if the sink is still listed, its bars
        /// are detached and it is removed from the list, disconnected and disposed.
        /// </summary>
        internal void DoInspectorClose(){
            object commandBarsObj = null;
            module.DoInspectorClose(inspectorObj, FolderName, itemClass);
            if(module.CTPFactory != null) module.SynchronizePanes(inspectorObj);
            try{
                // A failure reading or saving the command bars is ignored, and the reference is
                // released either way.
                commandBarsObj = inspectorObj.CommandBars;
                module.SaveInspCommandBars(commandBarsObj as ICommandBars, itemClass);
            }
            catch{
            }
            finally{
                if(commandBarsObj != null) Globals.ReleaseComObject(commandBarsObj);
            }
            int index = module.GetInspectorList().IndexOf(this);
            if(index >= 0){
                // The count is read before RemoveAt, so 1 means this is the last inspector. With
                // three inspectors open, closing one passes false and only advanced controls at
                // the bars' top level are detached; closing the last passes true and the other
                // controls, popup contents included, lose their ControlObj too.
                ReleaseCommandBars(module.GetInspectorList().Count == 1);
                module.GetInspectorList().RemoveAt(index);
                RemoveConnection();
                Dispose();
            }
        }
        #endregion
    }

    /// <summary>
    /// Inspector sink for hosts outside the version prefixes checked in DoNewInspector; its members
    /// are void.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorEvents_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents{
        public OlInspectorEvents_SinkHelper(ADXOutlookModule module, int itemClass) : base(module, itemClass) {
        }
        
        ~OlInspectorEvents_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Interface id used by the base ConnectTo.
        /// </summary>
        protected override string GetGUID(){
            return "0006307D-0000-0000-C000-000000000046";
        }

        #region IInspectorEvents Members

        void IInspectorEvents.Activate(){
            DoInspectorActivate();	
        }

        void IInspectorEvents.Deactivate(){
            module.DoInspectorDeactivate(inspectorObj, FolderName);
        }

        /// <summary>
        /// Close runs the full close path, which ends by disposing this sink.
        /// </summary>
        void IInspectorEvents.Close(){
            DoInspectorClose();
        }

        #endregion
    }

    /// <summary>
    /// Inspector sink for hosts matching the version prefixes; its members return 0 to the host,
    /// and it adds Before* window events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlInspectorEvents_10_SinkHelper : OlInspectorEvents_BaseLogic, IInspectorEvents_10{
        public OlInspectorEvents_10_SinkHelper(ADXOutlookModule module, int itemClass) : base(module, itemClass) {
        }
        
        ~OlInspectorEvents_10_SinkHelper(){
            Dispose();
        }
        
        /// <summary>
        /// Interface id for the IInspectorEvents_10 source, used by the base ConnectTo.
        /// </summary>
        protected override string GetGUID(){
            return "0006302A-0000-0000-C000-000000000046";
        }

        #region IInspectorEvents_10 Members

        int IInspectorEvents_10.Activate(){
            DoInspectorActivate();
            return 0;
        }

        int IInspectorEvents_10.Deactivate(){
            module.DoInspectorDeactivate(inspectorObj, FolderName);
            return 0;
        }

        int IInspectorEvents_10.Close(){
            DoInspectorClose();
            return 0;
        }

        /// <summary>
        /// Only cancel is forwarded, so the handlers' arguments do not name the inspector; the
        /// other Before* members below do the same.
        /// </summary>
        int IInspectorEvents_10.BeforeMaximize(ref bool cancel){
            module.DoInspectorBeforeMaximize(ref cancel);
            return 0;
        }

        int IInspectorEvents_10.BeforeMinimize(ref bool cancel){
            module.DoInspectorBeforeMinimize(ref cancel);
            return 0;
        }

        int IInspectorEvents_10.BeforeMove(ref bool cancel){
            module.DoInspectorBeforeMove(ref cancel);
            return 0;       
        }

        int IInspectorEvents_10.BeforeSize(ref bool cancel){
            module.DoInspectorBeforeSize(ref cancel);
            return 0;       
        }

        #endregion
    }

    /// <summary>
    /// Sink for the MAPI namespace, the source of folder option page and AutoDiscoverComplete
    /// callbacks.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlNameSpaceEvents_SinkHelper : INameSpaceEvents, IDisposable{
        private IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;
        private ADXOutlookModule module;
    
        private bool disposed = false;
        /// <summary>
        /// Namespace object from GetNamespace; released by RemoveConnection or Dispose.
        /// </summary>
        private object _namespace = null;
        public OlNameSpaceEvents_SinkHelper(ADXOutlookModule module){
            m_oConnectionPoint = null;
            m_Cookie = 0;
            this.module = module;
        }
        
        ~OlNameSpaceEvents_SinkHelper(){
            Dispose();
        }
        
        public void Dispose(){
            if(!disposed){
                disposed = true;

                if(_namespace != null) Globals.ReleaseComObject(_namespace);
                if(m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
            }
            GC.SuppressFinalize(this);
        }

        #region Connections
            
        /// <summary>
        /// Calls the application's GetNamespace with "MAPI" and advises on the result; a null
        /// result or any failure returns false.
        /// </summary>
        internal bool ConnectTo(object app){
            if(m_Cookie != 0) return false;
            try{
                _namespace = app.GetType().InvokeMember("GetNamespace",
                                                        BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod,
                                                        null,
                                                        app,
                                                        new object[] { "MAPI" });
                if(_namespace != null){
                    Guid iid_INameSpaceEvents = new Guid("0006308C-0000-0000-C000-000000000046");
                    IConnectionPointContainer cpc = (IConnectionPointContainer)_namespace;
                    cpc.FindConnectionPoint(ref iid_INameSpaceEvents, out m_oConnectionPoint);					
                    if (m_oConnectionPoint != null){
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    }
                    cpc = null;
                }
            }
            catch{
                return false;
            }
            return (m_Cookie > 0);
        }

        internal void RemoveConnection(){
            try{
                if (m_Cookie != 0 && m_oConnectionPoint != null){
                    m_oConnectionPoint.Unadvise(m_Cookie);	
                    Globals.ReleaseComObject(m_oConnectionPoint);
                    Globals.ReleaseComObject(_namespace);
                }
            }
            catch{
            }
            finally{
                m_Cookie = 0; 		
                _namespace = null;		
                m_oConnectionPoint = null;
            }
        }

        #endregion

        #region INameSpaceEvents Members

        /// <summary>
        /// Adds the FolderPages entries that match the folder. Then it raises
        /// NamespaceOptionPagesAdd and releases the folder and pages.
        /// </summary>
        void INameSpaceEvents.OptionsPagesAdd(object pages, object folder){
            bool cancel;
            object objFolder = folder;
            Guid iidMailItem = new Guid("00063006-0000-0000-C000-000000000046");
            string fullName = string.Empty;
            try{
                // The folder's DefaultItemType is tested against each page's ItemTypes, and its
                // full name decides the folder match. An exception here, or while adding any page,
                // skips the remaining pages and goes to DoError, while the event and the releases
                // below still run.
                int itemClass = Convert.ToInt32(folder.GetType().InvokeMember("DefaultItemType",
                                                                              BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                              null,
                                                                              folder,
                                                                              new object[] { }));
                fullName = this.module.GetFullFolderName(folder, false);
                // An empty full name adds no pages, though NamespaceOptionPagesAdd is still
                // raised.
                if(fullName != string.Empty){
                    int pgCount = 1;
                    string pgTitle ="";
                    for(int k = 0; k < this.module.FolderPages.Count; k++){
                        ADXOlFolderPage folderPage = this.module.FolderPages[k];
                        // A page matches when its FolderName equals the folder's full name, is "*"
                        // by CompareADXStrings, or is empty, or when FolderNames contains the full
                        // name; in each case CheckOlExplorerItemTypes must also accept the
                        // folder's item type. A page with an empty FolderName is therefore offered
                        // for every folder whose item type passes that check.
                        if((folderPage.FolderName == fullName || 
                            Globals.CompareADXStrings(folderPage.FolderName, "*") ||
                            folderPage.FolderName == string.Empty || 
                            folderPage.FolderNames.IndexOf(fullName) >= 0) && 
                            module.CheckOlExplorerItemTypes(folderPage.ItemTypes, itemClass)){
                            cancel = false;
                            // Each matching page can be cancelled on its own by
                            // NamespaceBeforeOptionPageAdd.
                            module.DoNamespaceBeforeOptionPageAdd(folderPage, folder, ref cancel);
                            if(!cancel){
                                // A page without its own title is added as "New Page 1".
                                pgTitle = "New Page 1";
                                if(folderPage.PageTitle != string.Empty) pgTitle = folderPage.PageTitle;
                                else pgCount ++;						
                                pages.GetType().InvokeMember("Add",
                                                            BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance,
                                                            null,
                                                            pages,
                                                            new object[]{folderPage.PageControl, pgTitle});
                            }
                        }	
                    }
                }
            }
            catch(Exception err){
                module.DoError(this, err);
            }
            module.DoNamespaceOptionPagesAdd(pages, folder);
            // Folder and pages are released after all handlers, on every path.
            Globals.ReleaseComObject(folder);
            Globals.ReleaseComObject(pages);
        }

        /// <summary>
        /// Forwards to a virtual hook that is empty in this class.
        /// </summary>
        void INameSpaceEvents.AutoDiscoverComplete(){
            module.DoAutoDiscoverComplete();
        }

        #endregion	
    }
        
    #endregion	

    #region Private Fields

    /// <summary>
    /// Application event sink, created in DoEndInit and disconnected or disposed in Dispose(bool),
    /// like the three sinks below.
    /// </summary>
    private OlApplicationEvents_BaseLogic outlookEvents = null;
    private OlExplorersEvents_SinkHelper explorersEvents = null;
    private OlInspectorsEvents_SinkHelper inspectorsEvents = null;
    private OlNameSpaceEvents_SinkHelper nameSpaceEvents = null;

    /// <summary>
    /// Backing delegates for the events declared below; each Do* method tests its field for null
    /// before invoking it.
    /// </summary>
    private ADXOlItem_EventHandler _Reminder;
    private ADXOlOptionPages_EventHandler _OptionPagesAdd;
    private ADXOlBeforeOptionPageAdd_EventHandler _BeforeOptionPageAdd;
    private System.EventHandler _Startup;
    private System.EventHandler _Quit;
    private ADXOlInspector_EventHandler _NewInspector;
    private ADXOlInspector_EventHandler _InspectorActivate;
    private ADXOlInspector_EventHandler _InspectorAddCommandBars;
    private ADXOlInspector_EventHandler _InspectorDeactivate;
    private ADXOlInspector_EventHandler _InspectorClose;
    private ADXOlExplorer_EventHandler _NewExplorer;
    private ADXOlExplorer_EventHandler _ExplorerActivate;
    private ADXOlExplorer_EventHandler _ExplorerAddCommandBars;
    private ADXOlExplorer_EventHandler _ExplorerFolderSwitch;
    private ADXOlExplorer_EventHandler _ExplorerClose;
    private ADXOlExplorerBeforeFolderSwitch_EventHandler _ExplorerBeforeFolderSwitch;
    private ADXOlExplorer_EventHandler _ExplorerViewSwitch;
    private ADXOlExplorerBeforeViewSwitch_EventHandler _ExplorerBeforeViewSwitch;
    private ADXOlExplorer_EventHandler _ExplorerDeactivate;
    private ADXOlExplorer_EventHandler _ExplorerSelectionChange;
    private ADXOlNamespaceOptionPages_EventHandler _NamespaceOptionPagesAdd;
    private ADXOlNamespaceBeforeOptionPageAdd_EventHandler _NamespaceBeforeOptionPageAdd;
    private System.EventHandler _CommandBarsUpdate;
    private ADXHostActiveObject_EventHandler _AdvancedSearchComplete;
    private ADXHostActiveObject_EventHandler _AdvancedSearchStopped;
    private System.EventHandler _MAPILogonComplete;
    private ADXHostAction_EventHandler _ExplorerBeforeMaximize;
    private ADXHostAction_EventHandler _ExplorerBeforeMinimize;
    private ADXHostAction_EventHandler _ExplorerBeforeMove;
    private ADXHostAction_EventHandler _ExplorerBeforeSize;
    private ADXHostAction_EventHandler _ExplorerBeforeItemCopy;
    private ADXHostAction_EventHandler _ExplorerBeforeItemCut;
    private ADXOlExplorerBeforeItemPaste_EventHandler _ExplorerBeforeItemPaste;
    private ADXHostAction_EventHandler _InspectorBeforeMaximize;
    private ADXHostAction_EventHandler _InspectorBeforeMinimize;
    private ADXHostAction_EventHandler _InspectorBeforeMove;
    private ADXHostAction_EventHandler _InspectorBeforeSize;
    private ADXOlNewMailEx_EventHandler _NewMailEx;
    private ADXOlBeforeReminderShow_EventHandler _BeforeReminderShow;
    private ADXOlReminder_EventHandler _ReminderAdd;
    private ADXOlReminder_EventHandler _ReminderChange;
    private ADXOlReminder_EventHandler _ReminderFire;
    private System.EventHandler _ReminderRemove;
    private ADXOlReminder_EventHandler _Snooze;

    /// <summary>
    /// Created by InitializeComponent and disposed in Dispose(bool); read by the namespace
    /// OptionsPagesAdd handler.
    /// </summary>
    protected ADXOlFolderPageCollection folderPagesCollection = null;
    /// <summary>
    /// Name of the control type for the main options page; empty means DoOptionsPagesAdd adds no
    /// page.
    /// </summary>
    private string pageType = "";
    private string pageTitle = "";
    /// <summary>
    /// Created lazily by the PageControl getter and disposed in Dispose(bool).
    /// </summary>
    private Control pageControl = null;
    #endregion
	
    #region Public Events
    /// <summary>
    /// Occurs whenever an item is sent, either by the user through an Inspector (before the inspector is closed, but after the user clicks the Send button) 
    /// or when the Send method is used in a program.
    /// </summary>
    [Category("Application")]
    [Description("Occurs whenever an item is sent, either by the user through an Inspector (before the inspector is closed, but after the user clicks the Send button) or when the Send method is used in a program.")]
    public event ADXOlItemSend_EventHandler ItemSend
    {
      // Synchronized on an instance accessor locks the module instance, so concurrent subscribe
      // and unsubscribe calls do not lose delegates; every event accessor below carries the same
      // attribute.
      [MethodImpl(MethodImplOptions.Synchronized)]
          add{
         this._ItemSend += value;
              }
      [MethodImpl(MethodImplOptions.Synchronized)]
          remove{
         this._ItemSend -= value;
              }
    }
    /// <summary>
    /// Read by DoItemSend, which runs on each send callback from the application sink.
    /// </summary>
    private ADXOlItemSend_EventHandler _ItemSend;
    /// <summary>
    /// Occurs when one or more new e-mail messages are received in the Inbox.
    /// </summary>
    [Category("Application")]
    [Description("Occurs when one or more new e-mail messages are received in the Inbox.")]
    public event System.EventHandler NewMail
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
          add{
         this._NewMail += value;
              }
      [MethodImpl(MethodImplOptions.Synchronized)]
          remove{
         this._NewMail -= value;
              }
    }
    /// <summary>
    /// Raised by DoNewMail from the application sink's NewMail callback.
    /// </summary>
    private System.EventHandler _NewMail;
        /// <summary>
        /// Occurs immediately before a reminder is displayed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs immediately before a reminder is displayed.")]
        public event ADXOlItem_EventHandler Reminder
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Reminder handlers get the item before the application sink releases it.
                this._Reminder += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._Reminder -= value;
            }
        }

        /// <summary>	
        /// Event that allows adding property pages to Outlook's property pages.
        /// </summary>
        [Category("Application")]
        [Description("Event that allows ObroVik to add its property pages to Outlook's property pages.")]
        public event ADXOlOptionPages_EventHandler OptionPagesAdd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine with the cast does the same as the += form above; combining
                // onto a null field yields the value itself.
                this._OptionPagesAdd = (ADXOlOptionPages_EventHandler)Delegate.Combine(this._OptionPagesAdd, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._OptionPagesAdd = (ADXOlOptionPages_EventHandler)Delegate.Remove(this._OptionPagesAdd, value);
            }
        }

        /// <summary>
        /// Occurs before a new option page is added to the collection of Outlook option pages.
        /// </summary>
        [Category("Application")]
        [Description("Occurs before a new option page is added to the collection of Outlook option pages.")]
        public event ADXOlBeforeOptionPageAdd_EventHandler BeforeOptionPageAdd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised by DoOptionsPagesAdd before the module's own page is added; setting
                // Cancel skips only that page.
                this._BeforeOptionPageAdd = (ADXOlBeforeOptionPageAdd_EventHandler)Delegate.Combine(this._BeforeOptionPageAdd, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._BeforeOptionPageAdd = (ADXOlBeforeOptionPageAdd_EventHandler)Delegate.Remove(this._BeforeOptionPageAdd, value);
            }
        }


        /// <summary>
        /// Occurs when Microsoft Outlook is starting, but after all add-in programs have been loaded.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when Microsoft Outlook is starting, but after all add-in programs have been loaded.")]
        public event System.EventHandler Startup
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised from OlApplicationEvents_BaseLogic.ConnectTo after each successful
                // application connect, which DoEndInit performs.
                this._Startup = (System.EventHandler)Delegate.Combine(this._Startup, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._Startup = (System.EventHandler)Delegate.Remove(this._Startup, value);
            }
        }

        /// <summary>
        /// Occurs when Microsoft Outlook begins to close.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when Microsoft Outlook begins to close.")]
        public event System.EventHandler Quit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised by Dispose(bool) through DoQuit only when DisconnectMode is not
                // adxUserClosed, which includes the case of no open explorers.
                this._Quit = (System.EventHandler)Delegate.Combine(this._Quit, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._Quit = (System.EventHandler)Delegate.Remove(this._Quit, value);
            }
        }
        
        /// <summary>
        /// Occurs whenever a new inspector window is opened, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspectors")]
        [Description("Occurs whenever a new inspector window is opened, either as a result of user action or through program code.")]
        public event ADXOlInspector_EventHandler NewInspector
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised with the captured folder name for inspectors that get a sink, and with an
                // empty name for those that do not.
                this._NewInspector = (ADXOlInspector_EventHandler)Delegate.Combine(this._NewInspector, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._NewInspector = (ADXOlInspector_EventHandler)Delegate.Remove(this._NewInspector, value);
            }
        }
        /// <summary>
        /// Occurs when an inspector becomes the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an inspector becomes the active window, either as a result of user action or through program code.")]
        public event ADXOlInspector_EventHandler InspectorActivate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised at the end of each DoInspectorActivate, after the bars are handled.
                this._InspectorActivate = (ADXOlInspector_EventHandler)Delegate.Combine(this._InspectorActivate, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._InspectorActivate = (ADXOlInspector_EventHandler)Delegate.Remove(this._InspectorActivate, value);
            }
        }

        /// <summary>
        /// Occurs before ADX adds command bars to the active inspector.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs before ADX adds command bars to the active inspector.")]
        public event ADXOlInspector_EventHandler InspectorAddCommandBars
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised at the start of DoInspectorActivate, before any inspector bar is
                // attached.
                this._InspectorAddCommandBars = (ADXOlInspector_EventHandler)Delegate.Combine(this._InspectorAddCommandBars, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._InspectorAddCommandBars = (ADXOlInspector_EventHandler)Delegate.Remove(this._InspectorAddCommandBars, value);
            }
        }

        /// <summary>
        /// Occurs when an inspector stops being the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an inspector stops being the active window, either as a result of user action or through program code.")]
        public event ADXOlInspector_EventHandler InspectorDeactivate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised directly from the inspector sinks' Deactivate callbacks.
                this._InspectorDeactivate = (ADXOlInspector_EventHandler)Delegate.Combine(this._InspectorDeactivate, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._InspectorDeactivate = (ADXOlInspector_EventHandler)Delegate.Remove(this._InspectorDeactivate, value);
            }
        }

        /// <summary>
        /// Occurs when the inspector associated with a Microsoft Outlook item or when an explorer is being closed.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the inspector associated with a Microsoft Outlook item or when an explorer is being closed.")]
        public event ADXOlInspector_EventHandler InspectorClose
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised first in each DoInspectorClose, which also runs for every remaining
                // inspector when the last explorer closes.
                this._InspectorClose = (ADXOlInspector_EventHandler)Delegate.Combine(this._InspectorClose, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._InspectorClose = (ADXOlInspector_EventHandler)Delegate.Remove(this._InspectorClose, value);
            }
        }

        /// <summary>
        /// Occurs whenever a new explorer window is opened, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorers")]
        [Description("Occurs whenever a new explorer window is opened, either as a result of user action or through program code.")]
        public event ADXOlExplorer_EventHandler NewExplorer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised after the explorer sink is connected and the adapters notified, before
                // saved bars and task panes load.
                this._NewExplorer = (ADXOlExplorer_EventHandler)Delegate.Combine(this._NewExplorer, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._NewExplorer = (ADXOlExplorer_EventHandler)Delegate.Remove(this._NewExplorer, value);
            }
        }

        /// <summary>
        /// Occurs when an explorer becomes the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an explorer becomes the active window, either as a result of user action or through program code.")]
        public event ADXOlExplorer_EventHandler ExplorerActivate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised after the explorer bars have been attached.
                this._ExplorerActivate = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerActivate, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerActivate = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerActivate, value);
            }
        }

        /// <summary>
        /// Occurs before ADX adds command bars to the active explorer.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before ADX adds command bars to the active explorer.")]
        public event ADXOlExplorer_EventHandler ExplorerAddCommandBars
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised before DoExplorerActivate attaches any explorer bar.
                this._ExplorerAddCommandBars = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerAddCommandBars, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerAddCommandBars = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerAddCommandBars, value);
            }
        }

        /// <summary>
        /// Occurs when the explorer goes to a new folder, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the explorer goes to a new folder, either as a result of user action or through program code.")]
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised after bar visibility and control scans for the new folder.
                this._ExplorerFolderSwitch = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerFolderSwitch, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerFolderSwitch = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerFolderSwitch, value);
            }
        }

        /// <summary>
        /// Occurs when the inspector associated with a Microsoft Outlook item or when an explorer is being closed.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the inspector associated with a Microsoft Outlook item or when an explorer is being closed.")]
        public event ADXOlExplorer_EventHandler ExplorerClose
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised first in DoExplorerClose, before adapters are notified and bars saved.
                this._ExplorerClose = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerClose, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerClose = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerClose, value);
            }
        }

        /// <summary>
        /// Occurs before the explorer goes to a new folder, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before the explorer goes to a new folder, either as a result of user action or through program code.")]
        public event ADXOlExplorerBeforeFolderSwitch_EventHandler ExplorerBeforeFolderSwitch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Handlers can cancel through the args, and Cancel is copied back to the host; the
                // new folder is released after they return.
                this._ExplorerBeforeFolderSwitch = (ADXOlExplorerBeforeFolderSwitch_EventHandler)Delegate.Combine(this._ExplorerBeforeFolderSwitch, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerBeforeFolderSwitch = (ADXOlExplorerBeforeFolderSwitch_EventHandler)Delegate.Remove(this._ExplorerBeforeFolderSwitch, value);
            }
        }

        /// <summary>
        /// Occurs when the view in the explorer changes, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the view in the explorer changes, either as a result of user action or through program code.")]
        public event ADXOlExplorer_EventHandler ExplorerViewSwitch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Forwarded straight from the explorer sinks' ViewSwitch callbacks.
                this._ExplorerViewSwitch = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerViewSwitch, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ExplorerViewSwitch = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerViewSwitch, value);
            }
        }

        /// <summary>
        /// Occurs before the explorer changes to a new view, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs before the explorer changes to a new view, either as a result of user action or through program code.")]
        public event ADXOlExplorerBeforeViewSwitch_EventHandler ExplorerBeforeViewSwitch
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Cancel from the args is copied back to the host, and the new view is released
				// after the handlers.
				this._ExplorerBeforeViewSwitch = (ADXOlExplorerBeforeViewSwitch_EventHandler)Delegate.Combine(this._ExplorerBeforeViewSwitch, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeViewSwitch = (ADXOlExplorerBeforeViewSwitch_EventHandler)Delegate.Remove(this._ExplorerBeforeViewSwitch, value);
			}
		}

        /// <summary>
        /// Occurs when an explorer stops being the active window, either as a result of user action or through program code.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an explorer stops being the active window, either as a result of user action or through program code.")]
        public event ADXOlExplorer_EventHandler ExplorerDeactivate
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Forwarded from the explorer sinks' Deactivate callbacks.
				this._ExplorerDeactivate = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerDeactivate, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerDeactivate = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerDeactivate, value);
			}
		}

        /// <summary>
        /// Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically.")]
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Forwarded from SelectionChange; handlers get only the explorer.
				this._ExplorerSelectionChange = (ADXOlExplorer_EventHandler)Delegate.Combine(this._ExplorerSelectionChange, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerSelectionChange = (ADXOlExplorer_EventHandler)Delegate.Remove(this._ExplorerSelectionChange, value);
			}
		}

        /// <summary>
        /// Occurs when Outlook updates the option page collections of folders.
        /// </summary>
        [Category("Namespace")]
        [Description("Occurs when Outlook updates the option page collections of folders.")]
        public event ADXOlNamespaceOptionPages_EventHandler NamespaceOptionPagesAdd
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Raised after the module's matching folder pages were offered, also when none
				// matched or an error occurred.
				this._NamespaceOptionPagesAdd = (ADXOlNamespaceOptionPages_EventHandler)Delegate.Combine(this._NamespaceOptionPagesAdd, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._NamespaceOptionPagesAdd = (ADXOlNamespaceOptionPages_EventHandler)Delegate.Remove(this._NamespaceOptionPagesAdd, value);
			}
		}

        /// <summary>
        /// Occurs before a new option page is added to the collection of Outlook option pages.
        /// </summary>
        [Category("Namespace")]
        [Description("Occurs before a new option page is added to the collection of Outlook option pages.")]
        public event ADXOlNamespaceBeforeOptionPageAdd_EventHandler NamespaceBeforeOptionPageAdd
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Raised once for each folder page that matches the folder; Cancel skips that
				// page.
				this._NamespaceBeforeOptionPageAdd = (ADXOlNamespaceBeforeOptionPageAdd_EventHandler)Delegate.Combine(this._NamespaceBeforeOptionPageAdd, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._NamespaceBeforeOptionPageAdd = (ADXOlNamespaceBeforeOptionPageAdd_EventHandler)Delegate.Remove(this._NamespaceBeforeOptionPageAdd, value);
			}
		}

        /// <summary>
        /// Occurs when Outlook updates its command bars.
        /// </summary>
        [Category("Command Bars")]
        [Description("Occurs when Outlook updates its command bars.")]
        public event System.EventHandler CommandBarsUpdate
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Raised by each explorer's command bar sink on OnUpdate.
				this._CommandBarsUpdate = (System.EventHandler)Delegate.Combine(this._CommandBarsUpdate, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._CommandBarsUpdate = (System.EventHandler)Delegate.Remove(this._CommandBarsUpdate, value);
			}
		}

        /// <summary>
        /// Occurs when the AdvancedSearch method has completed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when the AdvancedSearch method has completed.")]
        public event ADXHostActiveObject_EventHandler AdvancedSearchComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // The search object is released after the handlers return.
                _AdvancedSearchComplete = (ADXHostActiveObject_EventHandler)Delegate.Combine(_AdvancedSearchComplete, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _AdvancedSearchComplete = (ADXHostActiveObject_EventHandler)Delegate.Remove(_AdvancedSearchComplete, value);
            }
        }

        /// <summary>
        /// Occurs when a specified Search object's Stop method has been executed.
        /// </summary>
        [Category("Application")]
        [Description("Occurs when a specified Search object's Stop method has been executed.")]
        public event ADXHostActiveObject_EventHandler AdvancedSearchStopped
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Same release rule as AdvancedSearchComplete.
                _AdvancedSearchStopped = (ADXHostActiveObject_EventHandler)Delegate.Combine(_AdvancedSearchStopped, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _AdvancedSearchStopped = (ADXHostActiveObject_EventHandler)Delegate.Remove(_AdvancedSearchStopped, value);
            }
        }

        /// <summary>
        /// Occurs after the user has logged onto the system.  
        /// </summary>
        [Category("Application")]
        [Description("Occurs after the user has logged onto the system.")]
        public event System.EventHandler MAPILogonComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Forwarded from the application sink's MAPILogonComplete callback.
                _MAPILogonComplete = (System.EventHandler)Delegate.Combine(_MAPILogonComplete, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _MAPILogonComplete = (System.EventHandler)Delegate.Remove(_MAPILogonComplete, value);
            }
        }

        /// <summary>
        /// Occurs when an Explorer or Inspector is maximized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an Explorer or Inspector is maximized by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeMaximize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Raised only through the IExplorerEvents_10 sink, so only when HostVersion
				// matches the prefixes checked in DoNewExplorer; the other explorer Before* events
				// below share this rule.
				this._ExplorerBeforeMaximize = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeMaximize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeMaximize = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeMaximize, value);
			}
		}

        /// <summary>
        /// Occurs when the active Explorer or Inspector is minimized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the active Explorer or Inspector is minimized by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeMinimize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ExplorerBeforeMinimize = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeMinimize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeMinimize = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeMinimize, value);
			}
		}

        /// <summary>
        /// Occurs when the Inspector or Explorer is moved by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the Inspector or Explorer is moved by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeMove
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ExplorerBeforeMove = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeMove, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeMove = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeMove, value);
			}
		}

        /// <summary>
        /// Occurs when the user sizes the current Explorer or Inspector. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when the user sizes the current Explorer or Inspector. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeSize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ExplorerBeforeSize = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeSize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeSize = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeSize, value);
			}
		}

        /// <summary>
        /// Occurs when an item is copied. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an item is copied. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeItemCopy
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ExplorerBeforeItemCopy = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeItemCopy, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeItemCopy = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeItemCopy, value);
			}
		}

        /// <summary>
        /// Occurs when an item is cut from a folder. This method can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when an item is cut from a folder. This method can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler ExplorerBeforeItemCut
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ExplorerBeforeItemCut = (ADXHostAction_EventHandler)Delegate.Combine(this._ExplorerBeforeItemCut, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeItemCut = (ADXHostAction_EventHandler)Delegate.Remove(this._ExplorerBeforeItemCut, value);
			}
		}

        /// <summary>
        /// Occurs when a Microsoft Outlook item is pasted. This event can be cancelled after it has started.
        /// </summary>
        [Category("Explorer")]
        [Description("Occurs when a Microsoft Outlook item is pasted. This event can be cancelled after it has started.")]
        public event ADXOlExplorerBeforeItemPaste_EventHandler ExplorerBeforeItemPaste
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Handlers get the clipboard content and the target folder as well as Cancel.
				this._ExplorerBeforeItemPaste = (ADXOlExplorerBeforeItemPaste_EventHandler)Delegate.Combine(this._ExplorerBeforeItemPaste, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ExplorerBeforeItemPaste = (ADXOlExplorerBeforeItemPaste_EventHandler)Delegate.Remove(this._ExplorerBeforeItemPaste, value);
			}
		}

        /// <summary>
        /// Occurs when an Explorer or Inspector is maximized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when an Explorer or Inspector is maximized by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler InspectorBeforeMaximize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Raised only through the IInspectorEvents_10 sink, under the same version rule;
				// so are the other inspector Before* events below.
				this._InspectorBeforeMaximize = (ADXHostAction_EventHandler)Delegate.Combine(this._InspectorBeforeMaximize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._InspectorBeforeMaximize = (ADXHostAction_EventHandler)Delegate.Remove(this._InspectorBeforeMaximize, value);
			}
		}

        /// <summary>
        /// Occurs when the active Explorer or Inspector is minimized by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the active Explorer or Inspector is minimized by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler InspectorBeforeMinimize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._InspectorBeforeMinimize = (ADXHostAction_EventHandler)Delegate.Combine(this._InspectorBeforeMinimize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._InspectorBeforeMinimize = (ADXHostAction_EventHandler)Delegate.Remove(this._InspectorBeforeMinimize, value);
			}
		}

        /// <summary>
        /// Occurs when the Inspector or Explorer is moved by the user. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the Inspector or Explorer is moved by the user. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler InspectorBeforeMove
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._InspectorBeforeMove = (ADXHostAction_EventHandler)Delegate.Combine(this._InspectorBeforeMove, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._InspectorBeforeMove = (ADXHostAction_EventHandler)Delegate.Remove(this._InspectorBeforeMove, value);
			}
		}

        /// <summary>
        /// Occurs when the user sizes the current Explorer or Inspector. This event can be cancelled after it has started.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when the user sizes the current Explorer or Inspector. This event can be cancelled after it has started.")]
        public event ADXHostAction_EventHandler InspectorBeforeSize
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._InspectorBeforeSize = (ADXHostAction_EventHandler)Delegate.Combine(this._InspectorBeforeSize, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._InspectorBeforeSize = (ADXHostAction_EventHandler)Delegate.Remove(this._InspectorBeforeSize, value);
			}
		}

        /// <summary>
        /// Occurs when one or more new items are received in the Inbox.
        /// </summary>
        [Category("Inspector")]
        [Description("Occurs when one or more new items are received in the Inbox.")]
        public event ADXOlNewMailEx_EventHandler NewMailEx
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Forwarded from NewMailEx with the entry id string as received.
                _NewMailEx = (ADXOlNewMailEx_EventHandler)Delegate.Combine(_NewMailEx, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _NewMailEx = (ADXOlNewMailEx_EventHandler)Delegate.Remove(_NewMailEx, value);
            }
        }

        /// <summary>
        /// Occurs before the Reminder dialog box is displayed.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs before the Reminder dialog box is displayed.")]
        public event ADXOlBeforeReminderShow_EventHandler BeforeReminderShow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised from the reminders sink; Cancel from the args is written to the host's
                // ref parameter.
                _BeforeReminderShow = (ADXOlBeforeReminderShow_EventHandler)Delegate.Combine(_BeforeReminderShow, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _BeforeReminderShow = (ADXOlBeforeReminderShow_EventHandler)Delegate.Remove(_BeforeReminderShow, value);
            }
        }

        /// <summary>
        /// Occurs after a reminder is added.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs after a reminder is added.")]
        public event ADXOlReminder_EventHandler ReminderAdd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Reminder handlers in this group receive the reminder before the sink releases
                // it.
                _ReminderAdd = (ADXOlReminder_EventHandler)Delegate.Combine(_ReminderAdd, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _ReminderAdd = (ADXOlReminder_EventHandler)Delegate.Remove(_ReminderAdd, value);
            }
        }

        /// <summary>
        /// Occurs after a reminder has been modified.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs after a reminder has been modified.")]
        public event ADXOlReminder_EventHandler ReminderChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _ReminderChange = (ADXOlReminder_EventHandler)Delegate.Combine(_ReminderChange, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _ReminderChange = (ADXOlReminder_EventHandler)Delegate.Remove(_ReminderChange, value);
            }
        }

        /// <summary>
        /// Occurs before the reminder is executed.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs before the reminder is executed.")]
        public event ADXOlReminder_EventHandler ReminderFire
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _ReminderFire = (ADXOlReminder_EventHandler)Delegate.Combine(_ReminderFire, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _ReminderFire = (ADXOlReminder_EventHandler)Delegate.Remove(_ReminderFire, value);
            }
        }

        /// <summary>
        /// Occurs when a Reminder object has been removed from the collection.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs when a Reminder object has been removed from the collection.")]
        public event System.EventHandler ReminderRemove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Raised with EventArgs.Empty, since the callback carries no reminder.
                _ReminderRemove = (System.EventHandler)Delegate.Combine(_ReminderRemove, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _ReminderRemove = (System.EventHandler)Delegate.Remove(_ReminderRemove, value);
            }
        }

        /// <summary>
        /// Occurs when a reminder is dismissed using the Snooze button.
        /// </summary>
        [Category("Reminders")]
        [Description("Occurs when a reminder is dismissed using the Snooze button.")]
        public event ADXOlReminder_EventHandler Snooze
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _Snooze = (ADXOlReminder_EventHandler)Delegate.Combine(_Snooze, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _Snooze = (ADXOlReminder_EventHandler)Delegate.Remove(_Snooze, value);
            }
        }
        #endregion Public Events

    #region Public Constructors

        /// <summary>
        /// The parameterless form sets automationMode before creating the folder page collection.
        /// </summary>
        public ADXOutlookModule(){
            this.automationMode = true;
            InitializeComponent();
        }

        /// <summary>
        /// With an application object, it stores it in vstoApplication and stores the result of
        /// calling its GetPrimaryControl, public or not, in applicationObject; with null, neither
        /// is set.
        /// </summary>
        public ADXOutlookModule(object application){
            if (application != null){
                this.vstoApplication = application;
                this.applicationObject = application.GetType().InvokeMember("GetPrimaryControl",
                                                                            BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance,
                                                                            null,
                                                                            application,
                                                                            null);
            }
            // Both constructors end here, so the folder page collection exists once construction
            // finishes.
            InitializeComponent();
        }
    #endregion

	#region IADXInterface Members		
	#region IDisposable Members
		
        /// <summary>
        /// Keeps the module's own cleanup to one pass; base.Dispose is still called each time.
        /// </summary>
        private bool disposed = false;

		/// <summary>
		/// Cleanup runs only when disposing is true and has not run before.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && !disposed) {
				disposed = true;
				this.folderPagesCollection.Dispose();
				if(this.pageControl != null){
					try{this.pageControl.Dispose();}
					catch{}
				}
				// Host-side teardown runs only when a host was identified.
				if(HostType != ADXOfficeHostApp.ohaUnknown){
                    int explsCount = 0;
                    object explorers = null;
                    try{
                        explorers = HostApplication.GetType().InvokeMember("Explorers",
                                                                            BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.GetProperty,
                                                                            null,
                                                                            HostApplication,
                                                                            new object[] { });
                        // Counts the open explorers; if the read fails, explsCount stays 0.
                        explsCount = Convert.ToInt32(explorers.GetType().InvokeMember("Count",
                                                                                        BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.GetProperty,
                                                                                        null,
                                                                                        explorers,
                                                                                        new object[] { }));
                    }
                    catch{
                    }
                    finally{
                        if(explorers != null) Globals.ReleaseComObject(explorers);
                    }

                    // Zero open explorers, a failed count included, switches to adxHostShutdown,
                    // so Quit is raised below instead of disconnecting.
                    if(explsCount == 0) this.DisconnectMode = ADXDisconnectMode.adxHostShutdown;

                    // A user close unadvises inspectors, explorers, application and namespace in
                    // that order without raising Quit; any other mode raises Quit and leaves the
                    // connections to the Dispose calls below.
                    if(this.DisconnectMode == ADXDisconnectMode.adxUserClosed){
						if(this.inspectorsEvents != null) this.inspectorsEvents.RemoveConnection();
						if(this.explorersEvents != null) this.explorersEvents.RemoveConnection();
						if(this.outlookEvents != null) this.outlookEvents.RemoveConnection();
						if(this.nameSpaceEvents != null) this.nameSpaceEvents.RemoveConnection();
					}else{
						DoQuit();
					}
                    // The sinks are disposed in both modes.
                    if (this.inspectorsEvents != null) this.inspectorsEvents.Dispose();
					if (this.explorersEvents != null) this.explorersEvents.Dispose();
					if (this.nameSpaceEvents != null) this.nameSpaceEvents.Dispose();
					if (this.outlookEvents != null) this.outlookEvents.Dispose();
				}
			}
			// Called on every Dispose, including a call with disposing false.
			base.Dispose(disposing);
		}
					
		#endregion
	#endregion

	#region Component Designer generated code
		
		/// <summary>
		/// Called from both constructors; gives FolderPages its backing collection.
		/// </summary>
		private void InitializeComponent() {
			this.folderPagesCollection = new ObroVik.VSTO.ADXOlFolderPageCollection(this);
		}
		#endregion
	#region Public Properties
            
        /// <summary>
        /// Gets a reference to the Outlook module registered.
        /// </summary>
        public static ADXOutlookModule Instance{
            // Null when the registered module is not an ADXOutlookModule.
            get{
                return ADXModule as ADXOutlookModule;
            }
        }

        /// <summary>
        /// Gets a folder page collection of ADXOlFolderPage objects.
        /// </summary>
        [Browsable(true)]
        [Category("Microsoft Outlook")]
        [Description("Gets a collection of Outlook property pages related to folders.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ADXOlFolderPageCollection FolderPages{
			get {
				return this.folderPagesCollection;
			}
		}
	
        /// <summary>
        /// Gets or sets a type name of the property page that will be added to the main Outlook Options dialog box.
        /// </summary>
        [Browsable(true)]
        [Category("Microsoft Outlook")]
        [Description("Gets or sets a type name of the property page that will be added to the main Outlook Options dialog box.")]
        [DefaultValue("")]
        [Editor(typeof(ADXProgIdEditor), typeof(UITypeEditor))]
        public string PageType{
            get{
                return this.pageType;
            }
            // Only stores the name; the control is created later in the PageControl getter, from
            // the assembly of the module's runtime type, so the name has to be a full type name
            // there.
            set{
                this.pageType = value;
            }
        }

        /// <summary>
        /// Gets or sets a title of the property page that will be added to the main Outlook Options dialog box.
        /// </summary>
        [Browsable(true)]
        [Category("Microsoft Outlook")]
        [Description("Gets or sets a title of the property page that will be added to the main Outlook Options dialog box.")]
        [DefaultValue("")]
        public string PageTitle{
            get{
                return this.pageTitle;
            }
            // When a control already exists and PageType is set, the new title is also written to
            // the control's string Caption property, if it has one; failures are ignored.
            set{
                this.pageTitle = value;
                if(this.pageControl != null && this.pageType != string.Empty){
                    PropertyInfo captionProp = this.pageControl.GetType().GetProperty("Caption", typeof(System.String));
                    if(captionProp != null){
                        try{captionProp.SetValue(this.pageControl, this.pageTitle, null);}
                        catch{}
                    }
                }
            }
        }

        /// <summary>
        /// Gets a control that represents an Outlook Property Page.
        /// </summary>
        [Browsable(false)]
        [Description("Gets a control that represents an Outlook Property Page.")]
        public Control PageControl{
			// Creates the control on a read with a non-empty PageType while none exists: the type
			// is looked up, without throwing, in the assembly of the module's runtime type,
			// created through Activator, and given PageTitle as Caption when both exist. A
			// creation error goes to DoError and null is returned; an unknown type name also gives
			// null, and the next read tries again.
			get{
				if(this.pageControl == null && this.PageType != string.Empty){
                    Type controlType = this.GetType().Assembly.GetType(this.PageType, false);
                    if(controlType != null){
                        try{this.pageControl = Activator.CreateInstance(controlType) as Control;}
                        catch(Exception err){DoError(this, err);}
                        if(this.pageControl != null && this.PageTitle != string.Empty){
                            PropertyInfo captionProp = this.pageControl.GetType().GetProperty("Caption", typeof(System.String));
                            if(captionProp != null){
                                try{captionProp.SetValue(this.pageControl, this.PageTitle, null);}
                                catch{}
                            }
                        }
                    }
                }
                return this.pageControl;
			}
            // Replacing the control bypasses creation and the Caption update.
            set{
                this.pageControl = value;
            }
		}
		#endregion
	#region Private CommandBars Helpers

		/// <summary>
		/// Command bars, explorer and inspector bars and built-in controls are allowed for this
		/// host; ribbons and task panes are reported as unsupported below.
		/// </summary>
		internal override bool CanAddCommandBar(){
			return true;
		}

		internal override bool CanAddExplorerBar(){
			return true;
		}

		internal override bool CanAddInspectorBar(){
			return true;
		}

		internal override bool CanAddBuiltInControl(){
			return true;
		}

        internal override bool CanAddRibbons()
        {
            return false;
        }

        /// <summary>
        /// Returns True if TaskPane is supported by the host.
        /// </summary>
        internal override bool IsTaskPanesSupported() {
            return false;
        }
		#endregion
	#region Internal Events Handlers
                /// <summary>
                /// Pattern shared by the event-raising Do* methods below: nothing happens without
                /// subscribers, handlers run inside a try, and an exception is wrapped by
                /// ADXExternalException.Wrap and sent to DoError instead of being rethrown. Here
                /// the incoming cancel seeds the args and args.Cancel is written back, so a handler
                /// can read and change it; after an exception cancel keeps its incoming value.
                /// </summary>
                internal void DoItemSend(object item, ref bool cancel){
            if(this._ItemSend != null){
                try{
                    ADXOlItemSendEventArgs itemSendArg = new ADXOlItemSendEventArgs(item, cancel);
                    this._ItemSend(this, itemSendArg);
                    cancel = itemSendArg.Cancel;
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called from the application sink's NewMail callback.
        /// </summary>
        internal void DoNewMail(){
            if(this._NewMail != null){
                try{
                    this._NewMail.Invoke(this, EventArgs.Empty);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// The item is released by the caller after this returns.
        /// </summary>
        internal void DoReminder(object item){
            if (this._Reminder != null){
                try{
                    this._Reminder(this, item);
                }
                catch (Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called at the end of DoOptionsPagesAdd, whether or not the module's page was added.
        /// </summary>
        internal void DoOptionPagesAdd(object pages){
            if (this._OptionPagesAdd != null){
                try{
                    this._OptionPagesAdd(this, pages);
                }
                catch (Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called by OlApplicationEvents_BaseLogic.ConnectTo after a successful Advise.
        /// </summary>
        internal void DoStartup(){
            if(this._Startup != null){
                try{
                    this._Startup.Invoke(this, EventArgs.Empty);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called only from Dispose(bool), when the disconnect mode is not adxUserClosed.
        /// </summary>
        internal void DoQuit(){
            if(this._Quit != null){
                try{
                    this._Quit.Invoke(this, EventArgs.Empty);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }
        /// <summary>
        /// folderName is empty for inspectors that got no sink.
        /// </summary>
        internal void DoNewInspector(object inspector, string folderName){
            if(this._NewInspector != null){
                try{
                    this._NewInspector(this, inspector, folderName);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called at the end of OlInspectorEvents_BaseLogic.DoInspectorActivate.
        /// </summary>
        internal void DoInspectorActivate(object inspector, string folderName){
            if(this._InspectorActivate != null){
                try{
                    this._InspectorActivate(this, inspector, folderName);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called before any inspector bar is attached.
        /// </summary>
        internal void DoInspectorAddCommandBars(object inspector, string folderName){
            if(this._InspectorAddCommandBars != null){
                try{
                    this._InspectorAddCommandBars(this, inspector, folderName);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoInspectorDeactivate(object inspector, string folderName){
            if(this._InspectorDeactivate != null){
                try{
                    this._InspectorDeactivate(this, inspector, folderName);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called first in OlInspectorEvents_BaseLogic.DoInspectorClose.
        /// </summary>
        internal void DoInspectorClose(object inspector, string folderName, int itemClass){
            if(this._InspectorClose != null){
                try{
                    this._InspectorClose(this, inspector, folderName);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }				

        /// <summary>
        /// Called from DoNewExplorer once the sink is connected.
        /// </summary>
        internal void DoNewExplorer(object explorer){
            if(this._NewExplorer != null){
                try{
                    this._NewExplorer(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called at the end of DoExplorerActivate.
        /// </summary>
        internal void DoExplorerActivate(object explorer){
            if(this._ExplorerActivate != null){
                try{
                    this._ExplorerActivate(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called before the explorer bars are attached.
        /// </summary>
        internal void DoExplorerAddCommandBars(object explorer){
            if(this._ExplorerAddCommandBars != null){
                try{
                    this._ExplorerAddCommandBars(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called at the end of DoExplorerFolderSwitch.
        /// </summary>
        internal void DoExplorerFolderSwitch(object explorer){
            if(this._ExplorerFolderSwitch != null){
                try{
                    this._ExplorerFolderSwitch(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called first in DoExplorerClose.
        /// </summary>
        internal void DoExplorerClose(object explorer){
            if(this._ExplorerClose != null){
                try{
                    this._ExplorerClose(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }
				
        /// <summary>
        /// The incoming cancel seeds the args and args.Cancel goes back to the sink, which then
        /// releases newFolder.
        /// </summary>
        internal void DoExplorerBeforeFolderSwitch(object explorer, object newFolder, ref bool cancel){
            if(this._ExplorerBeforeFolderSwitch != null){
                try{
                    ADXOlExplorerBeforeFolderSwitchEventArgs args = new ADXOlExplorerBeforeFolderSwitchEventArgs(explorer, newFolder, cancel);
                    this._ExplorerBeforeFolderSwitch(this, args);
                    cancel = args.Cancel;
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerViewSwitch(object explorer){
            if(this._ExplorerViewSwitch != null){
                try{
                    this._ExplorerViewSwitch(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Same cancel round trip as DoExplorerBeforeFolderSwitch; the sink releases newView
        /// afterwards.
        /// </summary>
        internal void DoExplorerBeforeViewSwitch(object explorer, object newView, ref bool cancel){
            if(this._ExplorerBeforeViewSwitch != null){
                try{
                    ADXOlExplorerBeforeViewSwitchEventArgs args = new ADXOlExplorerBeforeViewSwitchEventArgs(explorer, newView, cancel);
                    this._ExplorerBeforeViewSwitch(this, args);
                    cancel = args.Cancel;
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerDeactivate(object explorer){
            if(this._ExplorerDeactivate != null){
                try{
                    this._ExplorerDeactivate(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerSelectionChange(object explorer){
            if(this._ExplorerSelectionChange != null){
                try{
                    this._ExplorerSelectionChange(this, explorer);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called after the namespace sink offered its folder pages.
        /// </summary>
        internal void DoNamespaceOptionPagesAdd(object pages, object folder){
            if(this._NamespaceOptionPagesAdd != null){
                try{
                    this._NamespaceOptionPagesAdd(this, pages, folder);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called from CommandBarsEvents_SinkHelper.OnUpdate.
        /// </summary>
        internal void DoCommandBarsUpdate(){
            if(this._CommandBarsUpdate != null){
                try{
                    this._CommandBarsUpdate.Invoke(this, EventArgs.Empty);
                }
                catch(Exception err){
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// searchObj is released by the sink after this returns.
        /// </summary>
        internal void DoAdvancedSearchComplete(object searchObj)
        {
            if (this._AdvancedSearchComplete != null)
            {
                try
                {
                    this._AdvancedSearchComplete(this, searchObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoAdvancedSearchStopped(object searchObj)
        {
            if (this._AdvancedSearchStopped != null)
            {
                try
                {
                    this._AdvancedSearchStopped(this, searchObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoMAPILogonComplete()
        {
            if (this._MAPILogonComplete != null)
            {
                try
                {
                    this._MAPILogonComplete.Invoke(this, EventArgs.Empty);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// The only input is cancel, which ADXHostActionEventArgs carries in and out; the other
        /// Before* methods below follow the same pattern.
        /// </summary>
        internal void DoExplorerBeforeMaximize(ref bool cancel)
        {
            if (this._ExplorerBeforeMaximize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeMaximize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerBeforeMinimize(ref bool cancel)
        {
            if (this._ExplorerBeforeMinimize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeMinimize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerBeforeMove(ref bool cancel)
        {
            if (this._ExplorerBeforeMove != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeMove(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerBeforeSize(ref bool cancel)
        {
            if (this._ExplorerBeforeSize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeSize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerBeforeItemCopy(ref bool cancel)
        {
            if (this._ExplorerBeforeItemCopy != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeItemCopy(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoExplorerBeforeItemCut(ref bool cancel)
        {
            if (this._ExplorerBeforeItemCut != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._ExplorerBeforeItemCut(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Adds the clipboard content and the target folder to the args.
        /// </summary>
        internal void DoExplorerBeforeItemPaste(object clipboardContent, object folder, ref bool cancel)
        {
            if (this._ExplorerBeforeItemPaste != null)
            {
                try
                {
                    ADXOlExplorerBeforeItemPasteEventArgs actionArgs = new ADXOlExplorerBeforeItemPasteEventArgs(clipboardContent, folder, cancel);
                    this._ExplorerBeforeItemPaste(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoInspectorBeforeMaximize(ref bool cancel)
        {
            if (this._InspectorBeforeMaximize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._InspectorBeforeMaximize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoInspectorBeforeMinimize(ref bool cancel)
        {
            if (this._InspectorBeforeMinimize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._InspectorBeforeMinimize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoInspectorBeforeMove(ref bool cancel)
        {
            if (this._InspectorBeforeMove != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._InspectorBeforeMove(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoInspectorBeforeSize(ref bool cancel)
        {
            if (this._InspectorBeforeSize != null)
            {
                try
                {
                    ADXHostActionEventArgs actionArgs = new ADXHostActionEventArgs(cancel);
                    this._InspectorBeforeSize(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoNewMailEx(string entryIDCollection)
        {
            if (this._NewMailEx != null)
            {
                try
                {
                    this._NewMailEx(this, entryIDCollection);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called from the reminders sink with the host's cancel flag; args.Cancel is written back
        /// to it.
        /// </summary>
        internal void DoBeforeReminderShow(ref bool cancel)
        {
            if (this._BeforeReminderShow != null)
            {
                try
                {
                    ADXCancelEventArgs actionArgs = new ADXCancelEventArgs();
                    this._BeforeReminderShow(this, actionArgs);
                    cancel = actionArgs.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// The reminder is released by the reminders sink after this returns; the same holds for
        /// ReminderChange, ReminderFire and Snooze.
        /// </summary>
        internal void DoReminderAdd(object reminderObj)
        {
            if (this._ReminderAdd != null)
            {
                try
                {
                    this._ReminderAdd(this, reminderObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoReminderChange(object reminderObj)
        {
            if (this._ReminderChange != null)
            {
                try
                {
                    this._ReminderChange(this, reminderObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoReminderFire(object reminderObj)
        {
            if (this._ReminderFire != null)
            {
                try
                {
                    this._ReminderFire(this, reminderObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Handlers get EventArgs.Empty.
        /// </summary>
        internal void DoReminderRemove()
        {
            if (this._ReminderRemove != null)
            {
                try
                {
                    this._ReminderRemove.Invoke(this, EventArgs.Empty);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        internal void DoSnooze(object reminderObj)
        {
            if (this._Snooze != null)
            {
                try
                {
                    this._Snooze(this, reminderObj);
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called for each matching folder page from the namespace OptionsPagesAdd; handlers get
        /// the folder plus args holding the page and cancel.
        /// </summary>
        internal void DoNamespaceBeforeOptionPageAdd(ADXOlFolderPage fp, object folder, ref bool cancel)
        {
            if (this._NamespaceBeforeOptionPageAdd != null)
            {
                try
                {
                    ADXOptionPageAddEventArgs ev = new ADXOptionPageAddEventArgs(fp, cancel);
                    this._NamespaceBeforeOptionPageAdd(this, folder, ev);
                    cancel = ev.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Called from DoOptionsPagesAdd for the module's main options page.
        /// </summary>
        internal void DoBeforeOptionPageAdd(ADXOlFolderPage page, ref bool cancel)
        {
            if (this._BeforeOptionPageAdd != null)
            {
                try
                {
                    ADXOptionPageAddEventArgs ev = new ADXOptionPageAddEventArgs(page, cancel);
                    this._BeforeOptionPageAdd(this, ev);
                    cancel = ev.Cancel;
                }
                catch (Exception err)
                {
                    DoError(this, ADXExternalException.Wrap(err));
                }
            }
        }

        /// <summary>
        /// Empty virtual hooks in this class; of these, DoAutoDiscoverComplete is the one called by
        /// the code here, from the namespace sink.
        /// </summary>
        internal virtual void DoAttachmentContextMenuDisplay(object commandBar, object attachmentSelection){
        }
        
        internal virtual void DoFolderContextMenuDisplay(object commandBar, object folder){
        }
        
        internal virtual void DoStoreContextMenuDisplay(object commandBar, object store){
        }
        
        internal virtual void DoShortcutContextMenuDisplay(object commandBar, object shortcut){
        }    
        
        internal virtual void DoViewContextMenuDisplay(object commandBar, object view){
        }
        
        internal virtual void DoItemContextMenuDisplay(object commandBar, object selection){
        }

        internal virtual void DoContextMenuClose(ADXOlContextMenu contextMenu){
        }

        internal virtual void DoItemLoad(object item){
        }

        internal virtual void DoBeforeFolderSharingDialog(object folderToShare, ref bool cancel){
        }

        internal virtual void DoPageChange(ref string activePageName){
        }
        
        internal virtual void DoAutoDiscoverComplete(){
        }        

            /// <summary>
            /// Returns true for any object, null included.
            /// </summary>
            internal override bool IsActionAllowed(object _object) {
            return true;
        }
            #endregion

	#region Protected Functions and Procedures


        /// <summary>
        /// Unless HostVersion starts with "12.", walks the application's COMAddIns collection and,
        /// for the entry whose ProgId equals addinProgID, sets Object to remoteModule and stops.
        /// Each entry is released in its own finally and the collection in the outer one; any
        /// failure ends the search without a report.
        /// </summary>
        private void DoConnectToOutlook(){
            if (ObroVik.VSTO.Globals.IndexOfADXString(this.HostVersion, "12.") != 0){
                object itemIndex = null;
                ICOMAddIn comAddInObj = null;
                ICOMAddIns comAddInsObj = null;
                try{
                    comAddInsObj = this.applicationObject.GetType().InvokeMember("COMAddIns",
                                                                                BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                                                                                null,
                                                                                this.applicationObject,
                                                                                new object[] { }) as ICOMAddIns;
                    for (int i = 1; i <= comAddInsObj.Count; i++){
                        comAddInObj = null;
                        try{
                            // Item takes its index by ref as object, so i is boxed into itemIndex
                            // on each pass; the loop counts from 1 to Count inclusive.
                            itemIndex = i;
                            comAddInObj = comAddInsObj.Item(ref itemIndex);
                            if (Globals.CompareADXStrings(comAddInObj.ProgId, this.addinProgID)){
                                comAddInObj.Object = this.remoteModule;
                                break;
                            }
                        }
                        finally{
                            if (comAddInObj != null) Globals.ReleaseComObject(comAddInObj);
                        }
                    }
                }
                catch{
                }
                finally{
                    if (comAddInsObj != null) Globals.ReleaseComObject(comAddInsObj);
                }
            }
        }
        /// <summary>
        /// The COMAddIns lookup runs at the start of initialization.
        /// </summary>
        protected override void DoBeginInit(){
            DoConnectToOutlook();
        }

        /// <summary>
        /// Wires the sinks in order: application (raising Startup and attaching reminders),
        /// namespace, explorers, inspectors. After the explorers and inspectors collections
        /// connect, the active explorer and inspector, if any, go to DoNewExplorer and
        /// DoNewInspector with a null sender, so windows opened before this point still get sinks
        /// and bars; the explorer replay also activates it at once.
        /// </summary>
        protected override void DoEndInit(){
            this.outlookEvents = new OlApplicationEvents_11_SinkHelper(this, base.HostVersion);
            this.outlookEvents.ConnectTo(this.HostApplication);
			
            this.nameSpaceEvents = new OlNameSpaceEvents_SinkHelper(this);
            this.nameSpaceEvents.ConnectTo(this.HostApplication);

            this.explorersEvents = new OlExplorersEvents_SinkHelper(this);
            // The active explorer is replayed only when the collection connected; a failure
            // reading ActiveExplorer is ignored.
            if(this.explorersEvents.ConnectTo(this.HostApplication)){
                object activeExplorer = null;
                try{
                    activeExplorer = this.HostApplication.GetType().InvokeMember("ActiveExplorer",
                                                                                    BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                    null,
                                                                                    this.HostApplication,
                                                                                    new object[] { });
                }
                catch{
                }
                if(activeExplorer != null){
                    this.explorersEvents.DoNewExplorer(null, activeExplorer);
                }
            }
                        
            this.inspectorsEvents = new OlInspectorsEvents_SinkHelper(this);
            // The active inspector is replayed only when the collection connected; a failure
            // reading ActiveInspector is ignored.
            if(this.inspectorsEvents.ConnectTo(this.HostApplication)){
                object activeInspector = null;
                try{
                    activeInspector = this.HostApplication.GetType().InvokeMember("ActiveInspector",
                                                                                    BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.GetProperty ,
                                                                                    null,
                                                                                    this.HostApplication,
                                                                                    new object[] { });
                }
                catch{
                }
                if(activeInspector != null){
                    this.inspectorsEvents.DoNewInspector(null, activeInspector);
                }
            }
        }

       #endregion	
	}
}
