using ObroVik.OL;
#pragma warning disable 1591

namespace ObroVik.VSTO {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    #region ADXWordModule

    public class ADXWordModule : ADXAddinModule {
        private bool disposed = false;
        private string documentFullName = string.Empty;
        private string documentID = string.Empty;
        protected ADXActionPaneCollection actionPanesCollection = null;
        private WordApplicationEvents_BaseLogic wordEvents;

        private bool shuttingDown = false;
        
        #region Event handlers
        private ADXHostBeforeAction_EventHandler documentBeforeClose;
        private ADXHostBeforeAction_EventHandler documentBeforePrint;
        private ADXHostBeforeSave_EventHandler documentBeforeSave;
        private System.EventHandler documentChange;
        private ADXHostActiveObject_EventHandler documentOpen;
        private ADXHostActiveObject_EventHandler newDocument;
        private System.EventHandler quit;
        private System.EventHandler startup;
        private ADXHostWindow_EventHandler windowActivate;
        private ADXHostBeforeAction_EventHandler windowBeforeDoubleClick;
        private ADXHostBeforeAction_EventHandler windowBeforeRightClick;
        private ADXHostWindow_EventHandler windowDeactivate;
        private ADXHostActiveObject_EventHandler windowSelectionChange;
        private ADXHostActiveObject_EventHandler ePostagePropertyDialog;
        private ADXHostActiveObject_EventHandler ePostageInsert;
        private ADXWordMailAfterMerge_EventHandler mailMergeAfterMerge;
        private ADXWordMailMerge_EventHandler mailMergeAfterRecordMerge;
        private ADXWordMailBeforeMerge_EventHandler mailMergeBeforeMerge;
        private ADXHostBeforeAction_EventHandler mailMergeBeforeRecordMerge;
        private ADXWordMailMerge_EventHandler mailMergeDataSourceLoad;
        private ADXHostAfterAction_EventHandler mailMergeDataSourceValidate;
        private ADXWordMailMerge_EventHandler mailMergeWizardSendToCustom;
        private ADXWordMailMergeStateChange_EventHandler mailMergeWizardStateChange;
        private ADXHostWindow_EventHandler windowSize;
        private ADXWordXMLSelectionChange_EventHandler xmlSelectionChange;
        private ADXWordXMLValidationError_EventHandler xmlValidationError;
        private ADXWordDocumentSync_EventHandler documentSync;
        private ADXWordEPostageInsertEx_EventHandler ePostageInsertEx;        
        #endregion

        #region Public events
        [Category("Application"),
         Description("Occurs immediately before any open document closes.")]
        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentBeforeClose += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentBeforeClose -= value; }
        }

        [Category("Application"),
         Description("Occurs before any open document is printed.")]
        public event ADXHostBeforeAction_EventHandler DocumentBeforePrint {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentBeforePrint += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentBeforePrint -= value; }
        }

        [Category("Application"),
         Description("Occurs before any open document is saved.")]
        public event ADXHostBeforeSave_EventHandler DocumentBeforeSave {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentBeforeSave += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentBeforeSave -= value; }
        }

        [Category("Application"),
         Description("Occurs when a new document is created, when an existing document is opened, or when another document is made the active document.")]
        public event System.EventHandler DocumentChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentChange -= value; }
        }

        [Category("Application"),
         Description("Occurs when a document is opened.")]
        public event ADXHostActiveObject_EventHandler DocumentOpen {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentOpen += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentOpen -= value; }
        }

        [Category("Application"),
         Description("Occurs when a new document is created.")]
        public event ADXHostActiveObject_EventHandler NewDocument {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.newDocument += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.newDocument -= value; }
        }

        [Category("Application"),
         Description("Occurs when the user quits Word.")]
        public event System.EventHandler Quit {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.quit += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.quit -= value; }
        }

        [Category("Application"),
         Description("Occurs when Word starts")]
        public event System.EventHandler Startup {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.startup += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.startup -= value; }
        }

        [Category("Application"),
         Description("Occurs when any document window is activated.")]
        public event ADXHostWindow_EventHandler WindowActivate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowActivate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowActivate -= value; }
        }

        [Category("Application"),
         Description("Occurs when the editing area of a document window is double-clicked, before the default double-click action.")]
        public event ADXHostBeforeAction_EventHandler WindowBeforeDoubleClick {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowBeforeDoubleClick += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowBeforeDoubleClick -= value; }
        }

        [Category("Application"),
         Description("Occurs when the editing area of a document window is right-clicked, before the default right-click action.")]
        public event ADXHostBeforeAction_EventHandler WindowBeforeRightClick {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowBeforeRightClick += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowBeforeRightClick -= value; }
        }

        [Category("Application"),
         Description("Occurs when any document window is deactivated.")]
        public event ADXHostWindow_EventHandler WindowDeactivate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowDeactivate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowDeactivate -= value; }
        }

        [Category("Application"),
         Description("Occurs when the selection changes in the active document window.")]
        public event ADXHostActiveObject_EventHandler WindowSelectionChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowSelectionChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowSelectionChange -= value; }
        }

        [Category("Application"),
         Description("Occurs when a user clicks the E-postage Properties (Labels and Envelopes dialog box) button or Print Electronic Postage toolbar button.")]
        public event ADXHostActiveObject_EventHandler EPostagePropertyDialog {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.ePostagePropertyDialog += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.ePostagePropertyDialog -= value; }
        }

        [Category("Application"),
         Description("Occurs when a user inserts electronic postage into a document.")]
        public event ADXHostActiveObject_EventHandler EPostageInsert {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.ePostageInsert += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.ePostageInsert -= value; }
        }

        [Category("Application"),
         Description("Occurs after all records in a mail merge have merged successfully.")]
        public event ADXWordMailAfterMerge_EventHandler MailMergeAfterMerge {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeAfterMerge += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeAfterMerge -= value; }
        }

        [Category("Application"),
         Description("Occurs after each record in the data source successfully merges in a mail merge.")]
        public event ADXWordMailMerge_EventHandler MailMergeAfterRecordMerge {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeAfterRecordMerge += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeAfterRecordMerge -= value; }
        }

        [Category("Application"),
         Description("Occurs when a merge is executed before any records merge.")]
        public event ADXWordMailBeforeMerge_EventHandler MailMergeBeforeMerge {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeBeforeMerge += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeBeforeMerge -= value; }
        }

        [Category("Application"),
         Description("Occurs as a merge is executed for the individual records in a merge.")]
        public event ADXHostBeforeAction_EventHandler MailMergeBeforeRecordMerge {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeBeforeRecordMerge += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeBeforeRecordMerge -= value; }
        }

        [Category("Application"),
         Description("Occurs when the data source is loaded for a mail merge.")]
        public event ADXWordMailMerge_EventHandler MailMergeDataSourceLoad {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeDataSourceLoad += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeDataSourceLoad -= value; }
        }

        [Category("Application"),
         Description("Occurs when a user performs address verification by clicking Validate in the Mail Merge Recipients dialog box.")]
        public event ADXHostAfterAction_EventHandler MailMergeDataSourceValidate {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeDataSourceValidate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeDataSourceValidate -= value; }
        }

        [Category("Application"),
         Description("Occurs when the custom button is clicked on step six of the Mail Merge Wizard.")]
        public event ADXWordMailMerge_EventHandler MailMergeWizardSendToCustom {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeWizardSendToCustom += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeWizardSendToCustom -= value; }
        }

        [Category("Application"),
         Description("Occurs when a user changes from a specified step to a specified step in the Mail Merge Wizard.")]
        public event ADXWordMailMergeStateChange_EventHandler MailMergeWizardStateChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.mailMergeWizardStateChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.mailMergeWizardStateChange -= value; }
        }

        [Category("Application"),
         Description("Occurs when the application window is resized or moved.")]
        public event ADXHostWindow_EventHandler WindowSize {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.windowSize += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.windowSize -= value; }
        }

        [Category("Application"),
         Description("Occurs when the parent XML node of the current selection changes.")]
        public event ADXWordXMLSelectionChange_EventHandler XMLSelectionChange {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.xmlSelectionChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.xmlSelectionChange -= value; }
        }

        [Category("Application"),
         Description("Occurs when there is a validation error in the document.")]
        public event ADXWordXMLValidationError_EventHandler XMLValidationError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.xmlValidationError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.xmlValidationError -= value; }
        }

        [Category("Application"),
         Description("Occurs when the local copy of a document that is part of a Document Workspace is synchronized with the copy on the server.")]
        public event ADXWordDocumentSync_EventHandler DocumentSync {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.documentSync += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.documentSync -= value; }
        }

        [Category("Application"),
         Description("Occurs when a user inserts electronic postage into a document.")]
        public event ADXWordEPostageInsertEx_EventHandler EPostageInsertEx {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.ePostageInsertEx += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.ePostageInsertEx -= value; }
        }
        #endregion
        
        public ADXWordModule() {
            // The parameterless constructor runs in automation mode with no document.
            automationMode = true;
            InitializeComponent();
        }
        
        /// <summary>
        /// The document object's ThisApplication member, field or property, public or not, becomes
        /// the host application. With a null document neither is set.
        /// </summary>
        public ADXWordModule(object document) {
            if (document != null) {
                this.vstoApplication = document;
                this.applicationObject = document.GetType().InvokeMember(
                    "ThisApplication",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.GetField |
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    document,
                    null);
            }
            InitializeComponent();
        }
        
        protected override void Dispose(bool disposing) {
            if (disposing && !disposed) {
                
                // Set first so that a second Dispose call, or a re-entrant one from the calls
                // below, does nothing.
                this.disposed = true;
                if (this.actionPanesCollection != null)
                    this.actionPanesCollection.Dispose();
                
                if (this.HostType != ADXOfficeHostApp.ohaUnknown) {
                    
                    bool needDisconnect = false;
                    object docs = null;
                    object amdoc = null;

                    if (!this.shuttingDown) {
                        
                        try {
                            docs = this.HostApplication.GetType()
                                .InvokeMember(
                                "Documents",
                                System.Reflection.BindingFlags.GetProperty,
                                null,
                                this.HostApplication,
                                null);
                            // True when some open document has the same _AssemblyLocation value as
                            // this module's document but a different full name, i.e. a copy of it
                            // is still open; then the module disconnects as on host shutdown
                            // rather than as a user close.
                            needDisconnect = this.FindDocuments(docs);
                        }
                        catch { }
                        finally {
                            if (amdoc != null) Globals.ReleaseComObject(amdoc);
                            if (docs != null) Globals.ReleaseComObject(docs);
                        }
                    }

                    // Shutdown mode is forced either by a prior Quit event or by the copy found
                    // above; otherwise the mode set elsewhere decides.
                    if (needDisconnect || this.shuttingDown) 
                        this.DisconnectMode = ADXDisconnectMode.adxHostShutdown;

                    // On a user close only the event connection is removed; any other mode raises
                    // Quit to subscribers unless Quit has already been raised, since DoQuit sets
                    // shuttingDown.
                    if (this.DisconnectMode == ADXDisconnectMode.adxUserClosed) {
                        if (this.wordEvents != null)
                            this.wordEvents.RemoveConnection();
                    }
                    else if (!this.shuttingDown) {
                        DoQuit();
                    }
                    if (this.wordEvents != null)
                        this.wordEvents.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.actionPanesCollection = new ADXActionPaneCollection(this);
        }

        [Category("Microsoft Excel"),
         Description("Gets a collection of action panes."),
         Browsable(true),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual ADXActionPaneCollection ActionPanes {
            get { return this.actionPanesCollection; }
        }
        
        /// <summary>
        /// Returns the custom document property named _AssemblyLocation, or null. COM collections
        /// are 1-based, so i runs from 1 to Count. Each property that does not match is released
        /// before the next is read; the matching one is returned unreleased, and the caller must
        /// release it.
        /// </summary>
        internal IDocumentProperty FindProperty(IDocumentProperties collection) {
            IDocumentProperty result = null;
            for (int i = 1; i <= collection.Count; i++) {
                if (result != null)
                    Globals.ReleaseComObject(result);
                result = collection[i];
                if (Globals.CompareADXStrings(result.Name, "_AssemblyLocation"))
                    return result;
            }
            return null;
        }
        
        /// <summary>
        /// Scans all open documents; for each one, failures on a single document are swallowed so
        /// the scan goes on, and each document's COM objects are released in finally even when the
        /// loop breaks.
        /// </summary>
        internal bool FindDocuments(object collection) {
            object doc;
            int count = 0;
            string docfn;
            bool result = false;

            count = System.Convert.ToInt32(collection.GetType().InvokeMember(
                "Count",
                System.Reflection.BindingFlags.GetProperty,
                null,
                collection,
                null));
            IDocumentProperty dp;
            IDocumentProperties dps;
            for (int i = 1; i <= count; i++) {
                doc = null;
                dp = null;
                dps = null;
                try {
                    doc = collection.GetType().InvokeMember(
                        "Item",
                        System.Reflection.BindingFlags.InvokeMethod,
                        null,
                        collection,
                        new object[] { i });
                        
                    docfn = System.Convert.ToString(doc.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        doc,
                        null));
                        
                    dps = doc.GetType().InvokeMember(
                        "CustomDocumentProperties",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        doc,
                        null) as IDocumentProperties;
                    dp = this.FindProperty(dps);
                    if (dp != null) {
                        // Same assembly ID but a different full name means a separate document
                        // from the same template; the module's own document is skipped by the name
                        // check.
                        if (Globals.CompareADXStrings(dp.Value.ToString(), this.documentID)) {
                            if (!Globals.CompareADXStrings(docfn, this.documentFullName)) {
                                result = true;
                                break;
                            }
                        }
                    }

                }
                catch {}
                finally {
                    if (dp != null) Globals.ReleaseComObject(dp);
                    if (dps != null) Globals.ReleaseComObject(dps);
                    if (doc != null) Globals.ReleaseComObject(doc);
                }
            }
            return result;
        }

        internal override bool CanAddCommandBar() {
            return true;
        }

        internal override bool CanAddExplorerBar() {
            return false;
        }

        internal override bool CanAddInspectorBar() {
            return false;
        }

        internal override bool CanAddBuiltInControl() {
            return true;
        }
        
        internal override bool CanAddRibbons() {
            return false;
        }

        internal override bool IsTaskPanesSupported() {
            return false;
        }

        #region Events
        /// <summary>
        /// Exceptions from subscribers go to DoError; cancel then keeps the host's value.
        /// </summary>
        internal void DoDocumentBeforeClose(object doc,ref bool cancel){
            if (this.documentBeforeClose != null) {
                try    {
                    ADXHostBeforeActionEventArgs args = new ADXHostBeforeActionEventArgs(doc,cancel);
                    this.documentBeforeClose(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoDocumentBeforePrint(object doc,ref bool cancel){
            if (this.documentBeforePrint != null) {
                try    {
                    ADXHostBeforeActionEventArgs args = new ADXHostBeforeActionEventArgs(doc,cancel);
                    this.documentBeforePrint(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoDocumentBeforeSave(object doc,ref bool saveAsUI,ref bool cancel){
            if (this.documentBeforeSave != null) {
                try    {
                    ADXHostBeforeSaveEventArgs args = new ADXHostBeforeSaveEventArgs(doc,saveAsUI,cancel);
                    this.documentBeforeSave(this,args);
                    saveAsUI = args.SaveAsUI;
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoDocumentChange(){
            if (this.documentChange != null) {
                try    {
                    this.documentChange(this,EventArgs.Empty);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoDocumentOpen(object doc){
            if (this.documentOpen != null) {
                try    {
                    this.documentOpen(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoNewDocument(object doc){
            if (this.newDocument != null) {
                try    {
                    this.newDocument(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoQuit(){
            // Set before subscribers run so that a Dispose triggered from a Quit handler does not
            // query Documents or raise Quit a second time.
            this.shuttingDown = true;
            if (this.quit != null) {
                try    {
                    this.quit(this,EventArgs.Empty);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoStartup(){
            if (this.startup != null) {
                try    {
                    this.startup(this,EventArgs.Empty);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowActivate(object doc,object wn){
            if (this.windowActivate != null) {
                try    {
                    this.windowActivate(this,doc,wn);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowBeforeDoubleClick(object sel,ref bool cancel){
            if (this.windowBeforeDoubleClick != null) {
                try    {
                    ADXHostBeforeActionEventArgs args = new ADXHostBeforeActionEventArgs(sel,cancel);
                    this.windowBeforeDoubleClick(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowBeforeRightClick(object sel,ref bool cancel){
            if (this.windowBeforeRightClick != null) {
                try    {
                    ADXHostBeforeActionEventArgs args = new ADXHostBeforeActionEventArgs(sel,cancel);
                    this.windowBeforeRightClick(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowDeactivate(object doc,object wn){
            if (this.windowDeactivate != null) {
                try    {
                    this.windowDeactivate(this,doc,wn);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowSelectionChange(object sel){
            if (this.windowSelectionChange != null) {
                try    {
                    this.windowSelectionChange(this,sel);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoEPostagePropertyDialog(object doc){
            if (this.ePostagePropertyDialog != null) {
                try    {
                    this.ePostagePropertyDialog(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoEPostageInsert(object doc){
            if (this.ePostageInsert != null) {
                try    {
                    this.ePostageInsert(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeAfterMerge(object doc,object docResult){
            if (this.mailMergeAfterMerge != null) {
                try    {
                    this.mailMergeAfterMerge(this,doc,docResult);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeAfterRecordMerge(object doc){
            if (this.mailMergeAfterRecordMerge != null) {
                try    {
                    this.mailMergeAfterRecordMerge(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeBeforeMerge(object doc,long start,long end,ref bool cancel){
            if (this.mailMergeBeforeMerge != null) {
                try    {
                    ADXWordMailBeforeMergeEventArgs args = new ADXWordMailBeforeMergeEventArgs(doc,start,end,cancel);
                    this.mailMergeBeforeMerge(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeBeforeRecordMerge(object doc,ref bool cancel){
            if (this.mailMergeBeforeRecordMerge != null) {
                try    {
                    ADXHostBeforeActionEventArgs args = new ADXHostBeforeActionEventArgs(doc,cancel);
                    this.mailMergeBeforeRecordMerge(this,args);
                    cancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeDataSourceLoad(object doc){
            if (this.mailMergeDataSourceLoad != null) {
                try    {
                    this.mailMergeDataSourceLoad(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        /// <summary>
        /// Success from the event args is copied back as handled, telling the host whether the
        /// add-in took over validation.
        /// </summary>
        internal void DoMailMergeDataSourceValidate(object doc,ref bool handled){
            if (this.mailMergeDataSourceValidate != null) {
                try {
                    ADXHostAfterActionEventArgs args = new ADXHostAfterActionEventArgs(doc,handled);
                    this.mailMergeDataSourceValidate(this,args);
                    handled = args.Success;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoMailMergeWizardSendToCustom(object doc){
            if (this.mailMergeWizardSendToCustom != null) {
                try    {
                    this.mailMergeWizardSendToCustom(this,doc);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        /// <summary>
        /// Subscribers may change the wizard step values and handled; all three are written back to
        /// the host by reference.
        /// </summary>
        internal void DoMailMergeWizardStateChange(object doc,ref int fromState,ref int toState,ref bool handled){
            if (this.mailMergeWizardStateChange != null) {
                try    {
                    ADXWordMailMergeStateChangeEventArgs args = new ADXWordMailMergeStateChangeEventArgs(doc,fromState,toState,handled);
                    this.mailMergeWizardStateChange(this,args);
                    fromState = args.FromState;
                    toState = args.ToState;
                    handled = args.Handled;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoWindowSize(object doc,object wn){
            if (this.windowSize != null) {
                try    {
                    this.windowSize(this,doc,wn);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoXMLSelectionChange(object sel,object oldXMLNode,object newXMLNode,ref long reason){
            if (this.xmlSelectionChange != null) {
                try    {
                    ADXWordXMLSelectionChangeEventArgs args = new ADXWordXMLSelectionChangeEventArgs(sel,oldXMLNode,newXMLNode,reason);
                    this.xmlSelectionChange(this,args);
                    reason = args.Reason;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoXMLValidationError(object xmlNode){
            if (this.xmlValidationError != null) {
                try    {
                    this.xmlValidationError(this,xmlNode);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoDocumentSync(object doc,ADXSyncEventType syncEventType){
            if (this.documentSync != null) {
                try    {
                    this.documentSync(this,doc,syncEventType);
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }

        internal void DoEPostageInsertEx(object doc,int cpDeliveryAddrStart,int cpDeliveryAddrEnd,int cpReturnAddrStart,int cpReturnAddrEnd,int xaWidth,int yaHeight,string bstrPrinterName,string bstrPaperFeed,bool fPrint,ref bool fCancel){
            if (this.ePostageInsertEx != null) {
                try    {
                    ADXWordEPostageInsertExEventArgs args = new ADXWordEPostageInsertExEventArgs(doc,cpDeliveryAddrStart,cpDeliveryAddrEnd,cpReturnAddrStart,cpReturnAddrEnd,xaWidth,yaHeight,bstrPrinterName,bstrPaperFeed,fPrint,fCancel);
                    this.ePostageInsertEx(this,args);
                    fCancel = args.Cancel;
                }
                catch (System.Exception exception) {
                    this.DoError(this, ADXExternalException.Wrap(exception));
                }
            }
        }
        #endregion

        internal virtual void DoMailMergeDataSourceValidate2(object doc, ref bool handled) {
        }

        /// <summary>
        /// Decides whether an event about _object concerns the owning document, by comparing full
        /// names. A null _object means the active document is used. Any COM failure, or having no
        /// documents open, yields false.
        /// </summary>
        internal override bool IsActionAllowed(object _object) {
            object docs = null;
            object amdoc = _object;
            try {
                docs = this.HostApplication.GetType()
                    .InvokeMember(
                    "Documents",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    this.HostApplication,
                    null);
                int count = System.Convert.ToInt32(docs.GetType().InvokeMember(
                    "Count",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    docs,
                    null));
                if (count > 0) {
                    // ActiveDocument raises an error when no document is open, so it is read only
                    // after Count is checked.
                    if (amdoc == null) amdoc = this.HostApplication.GetType()
                        .InvokeMember(
                        "ActiveDocument",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        this.HostApplication,
                        null);
                    string docfn = System.Convert.ToString(amdoc.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        amdoc,
                        null));
                    if (Globals.CompareADXStrings(this.DocumentFullName, docfn)) return true;
                }
            }
            catch {}
            finally {
                // Only an ActiveDocument fetched here is released; a document passed in by the
                // caller is still owned by that caller.
                if (amdoc != null && _object == null) Globals.ReleaseComObject(amdoc);
                if (docs != null) Globals.ReleaseComObject(docs);
            }
            return false;
        }
        
        /// <summary>
        /// Records the full name and _AssemblyLocation ID of the document active at initialisation;
        /// these identify the owning document for all later checks. With no document open both stay
        /// empty strings.
        /// </summary>
        protected override void DoBeginInit() {
            
            object docs = null;
            object amdoc = null;
            IDocumentProperty dp = null;
            IDocumentProperties dps = null;

            try {

                docs = this.HostApplication.GetType()
                    .InvokeMember(
                        "Documents",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        this.HostApplication,
                        null);

                int count = System.Convert.ToInt32(docs.GetType().InvokeMember(
                                                        "Count",
                                                        System.Reflection.BindingFlags.GetProperty,
                                                        null,
                                                        docs,
                                                        null));

                if (count > 0) {

                    amdoc = this.HostApplication.GetType()
                        .InvokeMember(
                        "ActiveDocument",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        this.HostApplication,
                        null);
                    
                    this.documentFullName = System.Convert.ToString(amdoc.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        amdoc,
                        null));

                    // A document without custom properties, or with a failing property read,
                    // leaves documentID empty instead of aborting initialisation.
                    try {
                        dps = amdoc.GetType().InvokeMember(
                            "CustomDocumentProperties",
                            System.Reflection.BindingFlags.GetProperty,
                            null,
                            amdoc,
                            null) as IDocumentProperties;

                        dp = this.FindProperty(dps);

                        if (dp != null)
                            this.documentID = dp.Value.ToString();

                    }
                    catch { }
                    finally {
                        if (dp != null) Globals.ReleaseComObject(dp);
                        if (dps != null) Globals.ReleaseComObject(dps);
                    }
                }
            }
            finally {
                if (amdoc != null) Globals.ReleaseComObject(amdoc);
                if (docs != null) Globals.ReleaseComObject(docs);
            }
        }

        /// <summary>
        /// Connects the event sink (which raises Startup on success), then replays open or new and,
        /// on host version 12, window activate for the already active document, because those host
        /// events fired before the sink was attached.
        /// </summary>
        protected override void DoEndInit()
        {
            object docs = null;
            object amdoc = null;
            this.wordEvents = new WordApplicationEvents4_SinkHelper(this);
            this.wordEvents.ConnectTo(this.HostApplication);

            // Finding a document 
            try
            {
                // On host version 12 ShowWindowsInTaskbar is cached before the replayed
                // WindowActivate, which reads the module's state.
                if (Globals.IndexOfADXString(HostVersion, "12.") == 0)
                    ShowWindowsInTaskbar = Convert.ToBoolean(HostApplication.GetType().InvokeMember(
                                        "ShowWindowsInTaskbar", 
                                        System.Reflection.BindingFlags.GetProperty,
                                        null, HostApplication, null));
                docs = this.HostApplication.GetType()
                    .InvokeMember(
                    "Documents",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    this.HostApplication,
                    null);
                int count = System.Convert.ToInt32(docs.GetType().InvokeMember(
                    "Count",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    docs,
                    null));
                if (count > 0)
                {
                    amdoc = this.HostApplication.GetType()
                        .InvokeMember(
                        "ActiveDocument",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        this.HostApplication,
                        null);
                    object words = null;
                    try
                    {
                        words = amdoc.GetType().InvokeMember(
                            "Words",
                            System.Reflection.BindingFlags.GetProperty,
                            null,
                            amdoc,
                            null);
                        int wc = System.Convert.ToInt32(words.GetType().InvokeMember(
                            "Count",
                            System.Reflection.BindingFlags.GetProperty,
                            null,
                            words,
                            null));
                        // A Words count above 1 is treated as existing content (DocumentOpen); an
                        // empty document reports one word and is treated as new. The replay
                        // handlers release amdoc.
                        if (wc > 1) 
                            this.wordEvents.DoDocumentOpen(amdoc);
                        else 
                            this.wordEvents.DoNewDocument(amdoc);

                        if (Globals.IndexOfADXString(HostVersion, "12.") == 0) {
                            object win = null;
                            win = this.HostApplication.GetType()
                                .InvokeMember(
                                "ActiveWindow",
                                System.Reflection.BindingFlags.GetProperty,
                                null,
                                this.HostApplication,
                                null);
                            // The replay above released amdoc, so the active document is read again.
                            amdoc = this.HostApplication.GetType().InvokeMember("ActiveDocument", System.Reflection.BindingFlags.GetProperty, null, this.HostApplication, null);
                            this.wordEvents.DoWindowActivate(amdoc, win);
                        }

                    }
                    finally {
                        if (words != null) Globals.ReleaseComObject(words);
                    }
                }

                // Each action pane entry names a type in this module's assembly; it is
                // instantiated and added to the document's ActionsPane controls. An entry with a
                // type name that cannot be resolved throws and stops initialisation; an empty name
                // is skipped.
                if (this.ActionPanes != null) {
                    System.Type at;
                    object panes;
                    object controls;
                    ADXActionPane cpref;
                    object[] args = new object[1]; 
                    
                    // The host object may expose ActionsPane either as a field or as a property;
                    // this probe decides which reflection flag to use below, because GetField on a
                    // property (or GetProperty on a field) fails.
                    bool hasActionsPane = (this.vstoApplication.GetType().GetField(
                    "ActionsPane",
                        System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.GetField) != null);

                    for (int i = 0; i < this.ActionPanes.Count; i++) {
                        cpref = this.ActionPanes[i];
                        if (cpref.TypeName != string.Empty){
                            at = this.GetType().Assembly.GetType(cpref.TypeName.Trim(),false);
                            if (at != null) {

                                if (hasActionsPane)  {
                                    panes = this.vstoApplication.GetType().InvokeMember(
                                    "ActionsPane",
                                    System.Reflection.BindingFlags.NonPublic |
                                    System.Reflection.BindingFlags.Instance |
                                    System.Reflection.BindingFlags.GetField,
                                    null, vstoApplication, null);
                                }
                                else {
                                    panes = this.vstoApplication.GetType().InvokeMember(
                                    "ActionsPane",
                                        System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance |
                                        System.Reflection.BindingFlags.GetProperty,
                                    null, vstoApplication, null);
                                }

                                controls = panes.GetType().InvokeMember(
                                    "Controls",
                                    System.Reflection.BindingFlags.GetProperty,
                                    null, panes, null);
                                // A type that is not a Control yields null, and that entry adds
                                // nothing.
                                cpref.SetControl(System.Activator.CreateInstance(at) as Control);
                                if (cpref.Control != null)
                                {
                                    args[0] = cpref.Control;
                                    controls.GetType().InvokeMember(
                                        "Add",
                                        System.Reflection.BindingFlags.InvokeMethod,
                                        null, controls, args);
                                }
                            }
                            else
                                throw new System.ApplicationException("Can't create the '" + cpref.TypeName + "' type to add a new control to the action pane.");
                        }
                    }
                }                                 
            }
            finally {
                if (docs != null) Globals.ReleaseComObject(docs);
            }
        }
        
        [Browsable(false)]
        public string DocumentFullName {
            get { return this.documentFullName; }
        }

        [Browsable(false)]
        public string DocumentID {
            get { return this.documentID; }
        }
        
        #region SinkHelper
        [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
        public abstract class WordApplicationEvents_BaseLogic : System.IDisposable {
            private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
            private int m_Cookie;
            protected ADXWordModule module;
            /// <summary>
            /// Cookie 0 means not connected.
            /// </summary>
            private enum DocumentActivateType {
                atNew,
                atOpen,
                atWindowActivate,
                atClose,
                atSync
            }
            /// <summary>
            /// Returns the connection point interface GUID in registry format; ConnectTo parses it,
            /// so a malformed value makes ConnectTo return false.
            /// </summary>
            protected abstract string GetGUID();
            private bool disposed = false;
            private bool beforeDeleteOccured = false;

            public WordApplicationEvents_BaseLogic(ADXWordModule module) {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.module = module;
            }

            public void Dispose() {
                if(!this.disposed) {
                    this.disposed = true;
                    if (m_oConnectionPoint != null) Globals.ReleaseComObject(m_oConnectionPoint);
                }
                System.GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Subscribes this sink to the host's connection point for the interface named by
            /// GetGUID. Returns false when already connected (non-zero cookie), when the host is
            /// not a connection point container, or when Advise fails. Startup is raised only when
            /// a cookie was obtained.
            /// </summary>
            internal bool ConnectTo(object app) {
                // A non-zero cookie means already advised; a second Advise would register the sink
                // twice.
                if(m_Cookie != 0) return false;
                try {
                    System.Guid oInterfaceId = new System.Guid(this.GetGUID());
                    System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)app;
                    oConnectionPointContainer.FindConnectionPoint(ref oInterfaceId, out m_oConnectionPoint);
                    if (m_oConnectionPoint != null) {
                        m_oConnectionPoint.Advise(this,out m_Cookie);
                    }
                    oConnectionPointContainer = null;
                }
                catch {
                    return false;
                }

                if (m_Cookie > 0) this.module.DoStartup();
                return (m_Cookie > 0);
            }

            /// <summary>
            /// The cookie and connection point are cleared even if Unadvise throws, so ConnectTo
            /// can be called again.
            /// </summary>
            internal void RemoveConnection() {
                try {
                    if (m_Cookie != 0 && m_oConnectionPoint != null) {
                        m_oConnectionPoint.Unadvise(m_Cookie);
                        Globals.ReleaseComObject(m_oConnectionPoint);
                    }
                }
                catch {}
                finally {
                    m_Cookie = 0;
                    m_oConnectionPoint = null;
                }
            }

            /// <summary>
            /// The document is released after subscribers return; handlers must not keep the
            /// reference.
            /// </summary>
            internal void DoDocumentOpen(object doc) {
                this.module.DoDocumentOpen(doc);
                Globals.ReleaseComObject(doc);
            }

            internal void DoNewDocument(object doc) {
                this.module.DoNewDocument(doc);
                Globals.ReleaseComObject(doc);
            }

            /// <summary>
            /// A DocumentChange after a DocumentBeforeClose is when the closed document is gone;
            /// task panes are then resynchronised once, and the flag is reset so later changes skip
            /// this.
            /// </summary>
            internal void DoDocumentChange() {
                this.module.DoDocumentChange();
                if (this.beforeDeleteOccured) {
                    this.beforeDeleteOccured = false;
                    if (this.module.CTPFactory != null) {
                        this.module.ShowWindowsInTaskbar = Convert.ToBoolean(this.module.HostApplication.GetType().InvokeMember(
                                            "ShowWindowsInTaskbar",
                                            System.Reflection.BindingFlags.GetProperty,
                                            null, this.module.HostApplication, null));
                        this.module.SynchronizePanes(null);
                    }

                }
            }

            /// <summary>
            /// Marks a pending close so the next DocumentChange resynchronises task panes.
            /// </summary>
            internal void DoDocumentBeforeClose(object document, ref bool cancel) {
                this.beforeDeleteOccured = true;
                this.module.DoDocumentBeforeClose(document, ref cancel);
                Globals.ReleaseComObject(document);
            }

            internal void DoDocumentSync(object document,ADXSyncEventType syncEventType) {
                this.module.DoDocumentSync(document, syncEventType);
                Globals.ReleaseComObject(document);
            }

            /// <summary>
            /// Recurses into popups before the BuiltIn check, so children of a built-in popup are
            /// still updated. Enabling reconnects the control through UpdateControlObj; disabling
            /// touches only controls already connected to a host object.
            /// </summary>
            private void SetControlsState(ADXBaseControlCollection controls, bool enabled){
                ADXCommandBarControl cpc;
                for (int i = 0; i < controls.Count; i++) {
                    cpc = controls[i];
                    if (cpc is ADXCommandBarPopup) 
                        this.SetControlsState(cpc.AsPopup.Controls, enabled);
                    if (cpc.BuiltIn)
                        continue;
                    if (enabled)
                        cpc.UpdateControlObj(this.module);
                    else {
                        if (cpc.IsConnected) {
                            (cpc.ControlObj as ICommandBarControl).Enabled = enabled;
                        }
                    }
                }
            }

            internal void DoWindowActivate(object doc,object wn) {
                IDocumentProperty dp = null;
                IDocumentProperties dps = null;
                try {
                    // A document supplies its own CommandBars; with no document the application's
                    // CommandBars are used. Failure leaves CommandBarsObj as before and is
                    // ignored.
                    if (doc != null) { 

                        try
                        {
                            this.module.CommandBarsObj = doc.GetType().InvokeMember(
                                                    "CommandBars",
                                                    System.Reflection.BindingFlags.GetProperty,
                                                    null, doc, null) as _ICommandBars;
                        }
                        catch { }
                    }
                    else {
                        try {
                            this.module.CommandBarsObj = this.module.HostApplication.GetType().InvokeMember(
                                                        "CommandBars",
                                                        System.Reflection.BindingFlags.GetProperty,
                                                        null, this.module.HostApplication, null) as _ICommandBars;
                        }
                        catch { }
                    }
                    if (this.module.GetContainer() != null) {

                        bool thisdocactive = false;
                            
                        ADXCommandBar adxbar = null;
                        // With no DocumentID (the owning document has no _AssemblyLocation
                        // property) the ownership check is skipped and every window's command bars
                        // stay enabled.
                        if (this.module.DocumentID != string.Empty) {
                            string docfn = Convert.ToString(doc.GetType().InvokeMember(
                                    "FullName",
                                    System.Reflection.BindingFlags.GetProperty,
                                    null,
                                    doc,
                                    null));
                            if (Globals.CompareADXStrings(this.module.DocumentFullName, docfn)) thisdocactive = true;

                            string docid = string.Empty;
                            try {
                                dps = doc.GetType().InvokeMember(
                                    "CustomDocumentProperties",
                                    System.Reflection.BindingFlags.GetProperty,
                                    null,
                                    doc,
                                    null) as IDocumentProperties;

                                dp = this.module.FindProperty(dps);

                                if (dp != null)
                                    docid = dp.Value.ToString();

                            }
                            catch {}
                            finally {
                                if (dp != null) Globals.ReleaseComObject(dp);
                                if (dps != null) Globals.ReleaseComObject(dps);
                            }

                            // Another open document carrying the same _AssemblyLocation value as
                            // the owning document is a second copy of it; command bars are left
                            // untouched for that window, while the finally block below still
                            // releases doc and wn and raises WindowActivate when allowed.
                            if (!thisdocactive && Globals.CompareADXStrings(docid, this.module.DocumentID))
                                return;
                        }

                        // top-level CommandBars
                        foreach (System.ComponentModel.IComponent comp in this.module.GetCommandBarList().GetValueList()){
                            // Explorer and inspector bars belong to another host and are skipped
                            // here.
                            if ((comp is ADXOlExplorerCommandBar) || (comp is ADXOlInspectorCommandBar)) {continue;}
                            if (comp is ADXCommandBar) {
                                adxbar = comp as ADXCommandBar;
                                adxbar.AddinModule = this.module;
                                adxbar.CommandBarObj = this.module.FindCommandBarObj(adxbar.CommandBarName);
                                // Bars not yet created in this window's CommandBars are added;
                                // existing ones only have their controls reattached.
                                if (!adxbar._IsConnected) {
                                    this.module.InternalAddCmdBar(adxbar, true);
                                }
                                else {
                                    adxbar.ReconnectControls();
                                }
                                // Custom controls are enabled only while the owning document is
                                // active and disabled for every other document's window; built-in
                                // controls are never touched by SetControlsState.
                                if (this.module.DocumentID != string.Empty)
                                    this.SetControlsState(adxbar.Controls, thisdocactive);
                            }
                        }

                        for (int i = 0; i < this.module.GetBuiltInControlTagList().GetValueList().Count; i++) {
                            this.module.InternalAddBuiltInControl(this.module.GetBuiltInControlTagList().GetValueList()[i] as ADXBuiltInControl);
                        }
                    }
                }
                finally {
                    // Cleared before anything else in finally so that no later code keeps the
                    // per-window CommandBars object after this event returns.
                    this.module.CommandBarsObj = null;

                    // Subscribers see WindowActivate only for the owning document, even when the
                    // command bar work above threw or returned early.
                    if (this.module.IsActionAllowed(doc)) this.module.DoWindowActivate(doc, wn);

                    if (this.module.CTPFactory != null) {
                        this.module.ShowWindowsInTaskbar = Convert.ToBoolean(this.module.HostApplication.GetType().InvokeMember(
                                            "ShowWindowsInTaskbar",
                                            System.Reflection.BindingFlags.GetProperty,
                                            null, this.module.HostApplication, null));

                        this.module.LoadTaskPanes(wn, string.Empty);
                    }
                    
                    // doc and wn are released here, after every use above; the wrappers passed to
                    // subscribers are no longer usable once this handler returns.
                    Globals.ReleaseComObject(doc);
                    Globals.ReleaseComObject(wn);
                }
            }

            internal void DoWindowDeactivate(object doc,object wn) {
                // As for WindowActivate, subscribers see only the owning document's windows, and
                // doc and wn are released afterwards.
                if (this.module.IsActionAllowed(doc)) this.module.DoWindowDeactivate(doc, wn);
                Globals.ReleaseComObject(doc);
                Globals.ReleaseComObject(wn);
            }
        }

        [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
        public class WordApplicationEvents4_SinkHelper : WordApplicationEvents_BaseLogic, IWordApplicationEvents4 { 
            public WordApplicationEvents4_SinkHelper(ADXWordModule module) : base(module) {
            }

            /// <summary>
            /// The finalizer only releases the connection point; it does not Unadvise, so
            /// RemoveConnection must be called first for a clean disconnect.
            /// </summary>
            ~WordApplicationEvents4_SinkHelper() {
                this.Dispose();
            }

            protected override string GetGUID() {
                return "00020A01-0000-0000-C000-000000000046";
            }
            void IWordApplicationEvents4.DocumentBeforeClose(object doc,ref bool cancel){
                this.DoDocumentBeforeClose(doc,ref cancel);
            }
            void IWordApplicationEvents4.DocumentBeforePrint(object doc,ref bool cancel){
                this.module.DoDocumentBeforePrint(doc,ref cancel);
                Globals.ReleaseComObject(doc);
            }
            void IWordApplicationEvents4.DocumentBeforeSave(object doc,ref bool saveAsUI,ref bool cancel){
                this.module.DoDocumentBeforeSave(doc,ref saveAsUI,ref cancel);
                Globals.ReleaseComObject(doc);
            }
            void IWordApplicationEvents4.DocumentChange() {
                this.DoDocumentChange();
            }
            void IWordApplicationEvents4.DocumentOpen(object doc){
                this.DoDocumentOpen(doc);
            }
            void IWordApplicationEvents4.NewDocument(object doc){
                this.DoNewDocument(doc);
            }
            void IWordApplicationEvents4.Quit(){
                this.module.DoQuit();
            }
            void IWordApplicationEvents4.Startup(){
                this.module.DoStartup();
            }
            void IWordApplicationEvents4.WindowActivate(object doc,object wn) { 
                this.DoWindowActivate(doc,wn);
            }
            void IWordApplicationEvents4.WindowBeforeDoubleClick(object sel,ref bool cancel){
                this.module.DoWindowBeforeDoubleClick(sel,ref cancel);
                Globals.ReleaseComObject(sel);
            }
            void IWordApplicationEvents4.WindowBeforeRightClick(object sel,ref bool cancel){
                this.module.DoWindowBeforeRightClick(sel,ref cancel);
                Globals.ReleaseComObject(sel);
            }
            void IWordApplicationEvents4.WindowDeactivate(object doc,object wn) {
                this.DoWindowDeactivate(doc, wn);
            }
            void IWordApplicationEvents4.WindowSelectionChange(object sel) {
                this.module.DoWindowSelectionChange(sel);
                Globals.ReleaseComObject(sel);
            }
            void IWordApplicationEvents4.EPostagePropertyDialog(object document){
                this.module.DoEPostagePropertyDialog(document);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.EPostageInsert(object document){
                this.module.DoEPostageInsert(document);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeAfterMerge(object document,object documentResult){
                this.module.DoMailMergeAfterMerge(document,documentResult);
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(documentResult);
            }
            void IWordApplicationEvents4.MailMergeAfterRecordMerge(object document) {
                this.module.DoMailMergeAfterRecordMerge(document);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeBeforeMerge(object document,long startRecord,long endRecord,ref bool cancel){
                this.module.DoMailMergeBeforeMerge(document,startRecord,endRecord,ref cancel);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeBeforeRecordMerge(object document,ref bool cancel){
                this.module.DoMailMergeBeforeRecordMerge(document,ref cancel);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeDataSourceLoad(object document){
                this.module.DoMailMergeDataSourceLoad(document);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeDataSourceValidate(object document,ref bool handled){
                this.module.DoMailMergeDataSourceValidate(document,ref handled);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeWizardSendToCustom(object document){
                this.module.DoMailMergeWizardSendToCustom(document);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.MailMergeWizardStateChange(object document,ref int fromState,ref int toState,ref bool handled){
                this.module.DoMailMergeWizardStateChange(document,ref fromState,ref toState,ref handled);
                Globals.ReleaseComObject(document);
            }
            void IWordApplicationEvents4.WindowSize(object document,object window){
                this.module.DoWindowSize(document,window);
                Globals.ReleaseComObject(document);
                Globals.ReleaseComObject(window);
            }
            void IWordApplicationEvents4.XMLSelectionChange(object selection,object oldXMLNode,object newXMLNode,ref long reason){
                this.module.DoXMLSelectionChange(selection,oldXMLNode,newXMLNode,ref reason);
                Globals.ReleaseComObject(selection);
                Globals.ReleaseComObject(oldXMLNode);
                Globals.ReleaseComObject(newXMLNode);
            }
            void IWordApplicationEvents4.XMLValidationError(object xmlNode){
                this.module.DoXMLValidationError(xmlNode);
                Globals.ReleaseComObject(xmlNode);
            }
            void IWordApplicationEvents4.DocumentSync(object document,ADXSyncEventType syncEventType){
                this.DoDocumentSync(document,syncEventType);
            }
            void IWordApplicationEvents4.EPostageInsertEx(object document,int cpDeliveryAddrStart,int cpDeliveryAddrEnd,int cpReturnAddrStart,int cpReturnAddrEnd,int xaWidth,int yaHeight,string bstrPrinterName,string bstrPaperFeed,bool fPrint,ref bool fCancel){
                this.module.DoEPostageInsertEx(document,cpDeliveryAddrStart,cpDeliveryAddrEnd,cpReturnAddrStart,cpReturnAddrEnd,xaWidth,yaHeight,bstrPrinterName,bstrPaperFeed,fPrint,ref fCancel);
                Globals.ReleaseComObject(document);
            }
        }
        #endregion
    }
    #endregion ADXWordModule
}
