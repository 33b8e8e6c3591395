using ObroVik.OL;
#pragma warning disable 1591

namespace ObroVik.VSTO {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    #region ADXExcelModule

    /// <summary>
    /// Excel host module, the Excel twin of ADXWordModule: the workbook-level module whose
    /// owning workbook is the one active at initialisation. It raises the Excel application
    /// events WorkbookRowsetComplete and AfterCalculate to the derived modules.
    /// </summary>
    public class ADXExcelModule : ADXAddinModule {
        private bool disposed = false;
        private string workbookFullName = string.Empty;
        private string workbookID = string.Empty;
        protected ADXActionPaneCollection actionPanesCollection = null;
        private ExcelApplicationEvents_SinkHelper excelEvents;

        public ADXExcelModule() {
            // The parameterless constructor runs in automation mode with no workbook.
            automationMode = true;
            InitializeComponent();
        }

        /// <summary>
        /// The workbook object's ThisApplication member, field or property, public or not, becomes
        /// the host application. With a null workbook neither is set.
        /// </summary>
        public ADXExcelModule(object workbook) {
            if (workbook != null) {
                this.vstoApplication = workbook;
                this.applicationObject = workbook.GetType().InvokeMember(
                    "ThisApplication",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.GetField |
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    workbook,
                    null);
            }
            InitializeComponent();
        }

        /// <summary>
        /// When FindWorkbooks says so, the module disconnects as on host shutdown rather than as a
        /// user close; on a user close the event connection is removed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && !disposed) {
                this.disposed = true;
                if (this.actionPanesCollection != null)
                    this.actionPanesCollection.Dispose();

                if (this.HostType != ADXOfficeHostApp.ohaUnknown) {
                    object books = null;
                    try {
                        books = this.HostApplication.GetType().InvokeMember(
                            "Workbooks",
                            System.Reflection.BindingFlags.GetProperty,
                            null,
                            this.HostApplication,
                            null);
                        if (this.FindWorkbooks(books))
                            this.DisconnectMode = ADXDisconnectMode.adxHostShutdown;
                    }
                    catch { }
                    finally {
                        Globals.ReleaseComObject(books);
                    }
                    if (this.excelEvents != null) {
                        if (this.DisconnectMode == ADXDisconnectMode.adxUserClosed)
                            this.excelEvents.RemoveConnection();
                        this.excelEvents.Dispose();
                    }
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
        /// Returns the custom document property named _AssemblyLocation, or null; the caller
        /// releases the property returned.
        /// </summary>
        private IDocumentProperty FindProperty(IDocumentProperties collection) {
            IDocumentProperty result = null;
            for (int i = 1; i <= collection.Count; i++) {
                result = collection[i];
                if (Globals.CompareADXStrings(result.Name, "_AssemblyLocation"))
                    return result;
                Globals.ReleaseComObject(result);
            }
            return null;
        }

        /// <summary>
        /// True when another open workbook (same _AssemblyLocation, other full name) holds this
        /// module, i.e. the module is closed because Excel is closing it, not because the user
        /// unloaded it.
        /// </summary>
        internal virtual bool FindWorkbooks(object collection) {
            object book;
            string bookfn;
            bool result = false;

            int count = System.Convert.ToInt32(collection.GetType().InvokeMember(
                "Count",
                System.Reflection.BindingFlags.GetProperty,
                null,
                collection,
                null));
            IDocumentProperty dp;
            IDocumentProperties dps;
            for (int i = 1; i <= count; i++) {
                book = null;
                dp = null;
                dps = null;
                try {
                    book = collection.GetType().InvokeMember(
                        "Item",
                        System.Reflection.BindingFlags.InvokeMethod,
                        null,
                        collection,
                        new object[] { i });
                    bookfn = System.Convert.ToString(book.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        book,
                        null));
                    dps = book.GetType().InvokeMember(
                        "CustomDocumentProperties",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        book,
                        null) as IDocumentProperties;
                    dp = this.FindProperty(dps);
                    if (dp != null && Globals.CompareADXStrings(dp.Value.ToString(), this.workbookID)
                        && !Globals.CompareADXStrings(bookfn, this.workbookFullName)) {
                        result = true;
                        break;
                    }
                }
                catch {}
                finally {
                    Globals.ReleaseComObject(dp);
                    Globals.ReleaseComObject(dps);
                    Globals.ReleaseComObject(book);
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

        /// <summary>
        /// An event about _object concerns the module when _object (null: the active workbook) is
        /// the owning workbook.
        /// </summary>
        internal override bool IsActionAllowed(object _object) {
            object book = _object;
            try {
                if (book == null) book = this.HostApplication.GetType().InvokeMember(
                    "ActiveWorkbook",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    this.HostApplication,
                    null);
                if (book != null) {
                    string bookfn = System.Convert.ToString(book.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        book,
                        null));
                    return Globals.CompareADXStrings(this.workbookFullName, bookfn);
                }
            }
            catch {}
            finally {
                if (_object == null) Globals.ReleaseComObject(book);
            }
            return false;
        }

        /// <summary>
        /// Records the full name and _AssemblyLocation ID of the workbook active at
        /// initialisation; they identify the owning workbook.
        /// </summary>
        protected override void DoBeginInit() {
            object book = null;
            IDocumentProperty dp = null;
            IDocumentProperties dps = null;
            try {
                book = this.HostApplication.GetType().InvokeMember(
                    "ActiveWorkbook",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    this.HostApplication,
                    null);
                if (book != null) {
                    this.workbookFullName = System.Convert.ToString(book.GetType().InvokeMember(
                        "FullName",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        book,
                        null));
                    dps = book.GetType().InvokeMember(
                        "CustomDocumentProperties",
                        System.Reflection.BindingFlags.GetProperty,
                        null,
                        book,
                        null) as IDocumentProperties;
                    dp = this.FindProperty(dps);
                    if (dp != null)
                        this.workbookID = dp.Value.ToString();
                }
            }
            catch {}
            finally {
                Globals.ReleaseComObject(dp);
                Globals.ReleaseComObject(dps);
                Globals.ReleaseComObject(book);
            }
        }

        /// <summary>
        /// Connects the application event sink.
        /// </summary>
        protected override void DoEndInit() {
            this.excelEvents = new ExcelApplicationEvents_SinkHelper(this);
            this.excelEvents.ConnectTo(this.HostApplication);
        }

        internal virtual void DoWorkbookRowsetComplete(object workbook, string description, string sheet, bool success) {
        }

        internal virtual void DoAfterCalculate() {
        }

        #region ExcelApplicationEvents_SinkHelper

        [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
        public class ExcelApplicationEvents_SinkHelper : IExcelApplicationEvents, IDisposable {
            private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
            private int m_Cookie;
            private ADXExcelModule module;
            private bool disposed = false;

            public ExcelApplicationEvents_SinkHelper(ADXExcelModule module) {
                m_oConnectionPoint = null;
                m_Cookie = 0;
                this.module = module;
            }

            ~ExcelApplicationEvents_SinkHelper() {
                this.Dispose();
            }

            public void Dispose() {
                if (!this.disposed) {
                    this.disposed = true;
                    Globals.ReleaseComObject(m_oConnectionPoint);
                }
                System.GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Advises this sink on the application's connection point for the Excel application
            /// events. Returns false when already connected or when the host has no such
            /// connection point.
            /// </summary>
            internal bool ConnectTo(object app) {
                if (m_Cookie != 0) return false;
                try {
                    System.Guid oInterfaceId = typeof(IExcelApplicationEvents).GUID;
                    System.Runtime.InteropServices.ComTypes.IConnectionPointContainer oConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)app;
                    oConnectionPointContainer.FindConnectionPoint(ref oInterfaceId, out m_oConnectionPoint);
                    if (m_oConnectionPoint != null) {
                        m_oConnectionPoint.Advise(this, out m_Cookie);
                    }
                }
                catch {
                    return false;
                }
                return (m_Cookie > 0);
            }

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
            /// The workbook is released after subscribers return.
            /// </summary>
            void IExcelApplicationEvents.WorkbookRowsetComplete(object workbook, string description, string sheet, bool success) {
                this.module.DoWorkbookRowsetComplete(workbook, description, sheet, success);
                Globals.ReleaseComObject(workbook);
            }

            void IExcelApplicationEvents.AfterCalculate() {
                this.module.DoAfterCalculate();
            }
        }

        #endregion
    }

    #endregion
}
