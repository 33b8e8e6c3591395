/*
 * A borderless form that is shown inside an Outlook explorer or inspector window and holds
 * references to that window's Outlook objects. Initialize attaches the forms manager and
 * collection item, and InitializeForm takes explorer or inspector arguments and stores the window
 * handle, folder, items and explorer or inspector references. AdxOlShow raises ADXBeforeFormShow
 * while LockVisible is set, so a handler can cancel the display by hiding the form. Hide, a
 * cancelled show and Dispose all release the stored COM references through DisposeOutlookObjects.
 */
namespace ObroVik.OL {
   using System;
   using System.Windows.Forms;
   using System.Drawing;
   using System.ComponentModel;
   using System.Runtime.InteropServices;

   /// <summary>
   /// A custom form class.
   /// </summary>
   [DesignTimeVisible(false), ToolboxItem(false)]
   public class ADXOlForm : ObroVik.OL.ADXForm {
		/// <summary>
		/// Represents the method that will handle the ADXBeforeFormShow event.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFormShow_EventHandler();

		/// <summary>
		/// Represents the method that will handle the ADXAfterFormShow event.
		/// </summary>
		[ComVisible(false)]
		public delegate void AfterFormShow_EventHandler();

		/// <summary>
		/// Represents the method that will handle the ADXSelectionChange event.
		/// </summary>
		[ComVisible(false)]
		public delegate void SelectionChange_EventHandler();

		/// <summary>
		/// Represents the method that will handle the ADXBeforeInspectorSubpaneClose event.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeInspectorSubpaneClose_EventHandler();

      /// <summary>
      /// Is fired before the form is displayed.
      /// </summary>
      [Category("ObroVik"), Description("Is fired before the form is displayed.")]
		public event BeforeFormShow_EventHandler ADXBeforeFormShow;

      /// <summary>
      /// Is fired after the form is displayed.
      /// </summary>
      [Category("ObroVik"), Description("Is fired after the form is displayed.")]
		public event AfterFormShow_EventHandler ADXAfterFormShow;

      /// <summary>
      /// Is fired on Outlook.SelectionChange Event.
      /// </summary>
      [Category("ObroVik"), Description("Is fired on Outlook.SelectionChange Event.")]
		public event SelectionChange_EventHandler ADXSelectionChange;

      /// <summary>
      /// Is fired before the sub-pane is closed.
      /// </summary>
      [Category("ObroVik"), Description("Is fired before the sub-pane is closed.")]
      public event BeforeInspectorSubpaneClose_EventHandler ADXBeforeInspectorSubpaneClose;

      /// <summary>
      /// Designer component container, disposed only when Dispose is called with disposing true.
      /// </summary>
      private System.ComponentModel.Container components = null;

      private ADXOlCachedFormsCollection collection = null;
      private bool _isInspectorForm = false;
      private bool _isExplorerForm = false;
      /// <summary>
      /// Handle of the Outlook window this form was initialized for; CheckOutlookWindowHandle
      /// compares against it, and Dispose resets it to zero.
      /// </summary>
      internal IntPtr outlookWindowHandle = IntPtr.Zero;
      private string folderEntryID = String.Empty;
      /// <summary>
      /// Set after the first OnLoad so that base Load handling runs at most once per form instance.
      /// </summary>
      private bool wasLoad = false;
      /// <summary>
      /// These four COM references are assigned in InitializeForm and released and nulled in
      /// DisposeOutlookObjects.
      /// </summary>
      private object explorerObj = null;
      private object folderObj = null;
      private object folderItemsObj = null;
      private object inspectorObj = null;
      private ADXOlFormsManager formsManager = null;
      private ADXOlFormsCollectionItem item = null;

      /// <summary>
      /// Default class constructor.
      /// </summary>
      public ADXOlForm() : base() {
         this.InitializeComponent();
      }

		internal bool CheckOutlookWindowHandle(IntPtr Handle) 
		{
			return (this.outlookWindowHandle == Handle);
		}

		/// <summary>
		/// Runs the parameterless Initialize overload before storing the manager and item, which
		/// Show, OutlookAppObj and AdxLayoutKey later read.
		/// </summary>
		internal void Initialize(ADXOlFormsManager formsManager, ADXOlFormsCollectionItem item) {
         this.Initialize();
         this.formsManager = formsManager;
         this.item = item;
      }

      internal void SetCollection(ADXOlCachedFormsCollection collection) {
         this.collection = collection;
      }

		/// <summary>
		/// The method displays the form.
		/// </summary>
		public override void Show()
		{
			// While LockVisible is set, during ADXBeforeFormShow, Show only sets Visible;
			// otherwise the forms manager's TryShow decides how the form is displayed.
			if (this.LockVisible)
				this.Visible = true;
			else
				this.FormsManager.TryShow(this);
		}

		/// <summary>
		/// The method hides the form.
		/// </summary>
		public override void Hide()
		{
			// An already hidden form returns here, so hiding it again does not release its Outlook
			// references.
			if (!this.Visible)
				return;

			// Under LockVisible, setting Visible to false is how a before-show handler signals
			// cancellation; AdxOlShow reads Visible afterwards.
			if (this.LockVisible)
				this.Visible = false;
			else
			{
				base.Hide();
				DisposeOutlookObjects();
			}
		}

		/// <summary>
		/// Each reference is released in its own try block, so a failure on one does not stop the
		/// others; a field is nulled only after its release succeeds, and failures are reported to
		/// ADXExceptionManager with a "Type.Method (Release ...)" label.
		/// </summary>
		private void DisposeOutlookObjects() {
         if (this.folderItemsObj != null) {
            try {
               Marshal.ReleaseComObject(this.folderItemsObj);
               this.folderItemsObj = null;
            } 
            catch (Exception ex) { ADXExceptionManager.DoError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " (Release folderItemsObj)"); }
         }

         if (this.folderObj != null) {
            try {
               Marshal.ReleaseComObject(this.folderObj);
               this.folderObj = null;
            } 
            catch (Exception ex) { ADXExceptionManager.DoError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " (Release folderObj)"); }
         }

         if (this.explorerObj != null) {
            try {
               Marshal.ReleaseComObject(this.explorerObj);
               this.explorerObj = null;
            } 
            catch (Exception ex) { ADXExceptionManager.DoError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " (Release explorerObj)"); }
         }

         if (this.inspectorObj != null) {
            try {
               Marshal.ReleaseComObject(this.inspectorObj);
               this.inspectorObj = null;
            } 
            catch (Exception ex) { ADXExceptionManager.DoError(ex, this, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " (Release ispectorObj)"); }
         }
      }

      internal bool IsInspectorForm {
         get {
            return this._isInspectorForm;
         }
      }

      internal bool IsExplorerForm {
         get {
            return this._isExplorerForm;
         }
      }

      /// <summary>
      /// A null argument returns before anything is released, leaving the previous references in
      /// place; otherwise old references are released first so that reinitializing does not leak
      /// them. The explorer and inspector flags are set to true here and are never cleared.
      /// </summary>
      internal void InitializeForm(Object contextArgs) {
         if (contextArgs == null)
            return;
         DisposeOutlookObjects();
         ADXOlExplorerArguments eArgs = contextArgs as ADXOlExplorerArguments;
         if (eArgs != null) {
            this._isExplorerForm = true;
            this.outlookWindowHandle = eArgs.ExplorerWindowHandle;
            // NewRefObj is applied to each incoming object before it is stored, and these stored
            // references are the ones DisposeOutlookObjects releases.
            this.explorerObj = OutlookUtils.NewRefObj(eArgs.ExplorerObj);
            this.folderObj = OutlookUtils.NewRefObj(eArgs.FolderObj);
            this.folderEntryID = eArgs.FolderEntryID;
            // The explorer branch gets items from the stored folder reference, while the inspector
            // branch below passes the argument's folder object directly.
            this.folderItemsObj = OutlookUtils.GetFolderItems(folderObj);
         }

         ADXOlInspectorArguments iArgs = contextArgs as ADXOlInspectorArguments;
         if (iArgs != null) {
            this._isInspectorForm = true;
            this.outlookWindowHandle = iArgs.InspectorWindowHandle;
            this.inspectorObj = OutlookUtils.NewRefObj(iArgs.InspectorObj);
            this.folderObj = OutlookUtils.NewRefObj(iArgs.ParentFolderObj);
            this.folderEntryID = iArgs.ParentFolderEntryID;
            this.folderItemsObj = OutlookUtils.GetFolderItems(iArgs.ParentFolderObj);
         }

      }

		/// <summary>
		/// Invoked from outside the form to notify handlers that the inspector sub-pane is about to
		/// close.
		/// </summary>
		internal void RaiseADXBeforeInspectorSubpaneClose() {
			if (this.ADXBeforeInspectorSubpaneClose != null)
				this.ADXBeforeInspectorSubpaneClose();
		}

		/// <summary>
		/// Example: a before-show handler that calls Hide makes Visible false, so cancel is true
		/// and the Outlook references are released without showing. With no handler attached,
		/// cancel stays false and the form is always shown, followed by ADXAfterFormShow.
		/// </summary>
		internal void AdxOlShow(AppWindowProperty appWindowProperty) {
         Boolean cancel = false;
         // The window caption is taken from the form's Text before any handler runs, so later Text
         // changes made in ADXBeforeFormShow do not reach it.
         appWindowProperty.Caption = this.Text;
         if (this.ADXBeforeFormShow != null) {
            this.LockVisible = true;
            this.Visible = true;
            this.ADXBeforeFormShow();
            cancel = !this.Visible;
            this.LockVisible = false;
         }
         if (!cancel) {
            this.Show(appWindowProperty);
            if (this.ADXAfterFormShow != null) {
               this.ADXAfterFormShow();
            }
         } else
            DisposeOutlookObjects();
      }

      internal string RegistryKey() {
         return "";
      }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(System.Boolean disposing)
		{
			// Outside design mode, Hide releases references for a visible form;
			// DisposeOutlookObjects runs again to cover forms that were already hidden or were
			// hidden under LockVisible.
			if (!this.DesignMode) {
				if (this.Visible)
					this.Hide();
            this.formsManager = null;
            this.item = null;
            this.folderEntryID = String.Empty;
            this.outlookWindowHandle = IntPtr.Zero;
            this.DisposeOutlookObjects();
				if (disposing && (components != null)) {
					components.Dispose();
               this.components = null;
            }
				base.Dispose(disposing);
			} else {
				base.Dispose( disposing );
			}
		}

		/// <summary>
		/// Each CreateSubKey opens the level or creates it if missing, so the ADXForm key under the
		/// current user's Software\Microsoft\Office\Outlook\AddIns path exists after this call.
		/// </summary>
		internal override Microsoft.Win32.RegistryKey AdxRegistryKey() {
         Microsoft.Win32.RegistryKey base_key = 
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software").
				CreateSubKey("Microsoft").
				CreateSubKey("Office").
				CreateSubKey("Outlook").
				CreateSubKey("AddIns").
				CreateSubKey("ADXForm");
			return base_key;
      }

		/// <summary>
		/// The explorer reference is checked first, so the result is "Explorer" followed by the
		/// item's ExplorerLayout text, "Inspector" followed by InspectorLayout text, or "Unknown"
		/// when there is no item or neither reference is held.
		/// </summary>
		internal override string AdxLayoutKey() {
         if (this.Item != null) {
            if (this.ExplorerObj != null)
               return "Explorer" + this.Item.ExplorerLayout.ToString();
            else if (this.InspectorObj != null) {
               return "Inspector" + this.Item.InspectorLayout.ToString();
            }
         }
         return "Unknown";
      }

      /// <summary>
      /// Designer setup: the form has no border, is not shown in the taskbar and scrolls its
      /// content.
      /// </summary>
      private void InitializeComponent() {
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.AutoScroll = true;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.ClientSize = new System.Drawing.Size(292, 266);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Name = "ADXOlFolderForm";
         this.ShowInTaskbar = false;
         this.Text = "ADXOLFolderForm";
      }

      internal string FolderEntryID {
         get {
            return this.folderEntryID;
         }
      }

      /// <summary>
      /// wasLoad is set in finally, so even if a Load handler throws, the form counts as loaded and
      /// later calls skip base.OnLoad.
      /// </summary>
      protected override void OnLoad(EventArgs e) {
         if (!this.wasLoad) {
            try {
               base.OnLoad (e);
            } finally {
               this.wasLoad = true;
            }
         }
      }

		/// <summary>
		/// Lets the manager trigger Load explicitly; because of the wasLoad guard, repeated calls
		/// have no effect.
		/// </summary>
		internal void RaiseLoad()
		{
			this.OnLoad(new EventArgs());
		}

		/// <summary>
		/// The sender argument is not passed on; handlers receive no arguments.
		/// </summary>
		internal void RaiseADXSelectionChange(Object sender)
		{
			if (this.ADXSelectionChange != null)
				this.ADXSelectionChange();
		}

		#region Accessible Object Model
		/// <summary>
      /// The property returns the Outlook Application object instance. Read-only.
      /// </summary>
      [Browsable(false)]
      public Object OutlookAppObj {
         get {
            // Reads through the forms manager, so it works only after Initialize has supplied one.
            return this.FormsManager.OutlookApplication;
         }
      }

      /// <summary>
      /// The property returns a pointer to the Explorer window object instance. Read-only member.
      /// </summary>
      [Browsable(false)]
      public Object ExplorerObj {
         get {
            // Returns the stored reference, which is null before InitializeForm and after the form
            // is hidden or disposed.
            return this.explorerObj;
         }
      }

      /// <summary>
      /// The property returns the Outlook folder object. Read-only member.
      /// </summary>
      [Browsable(false)]
      public Object FolderObj {
         get {
            return this.folderObj;
         }
      }

      /// <summary>
      /// The property returns the Outlook folder items object instance. Read-only member.
      /// </summary>
      [Browsable(false)]
      public Object FolderItemsObj {
         get {
            return this.folderItemsObj;
         }
      }

		/// <summary>
		/// The property returns the Outlook Inspector object. Read-only member.
		/// </summary>
		[Browsable(false)]
		public Object InspectorObj
		{
			get
			{
				return this.inspectorObj;
			}
		}

		/// <summary>
		/// The property returns the ADXOlFormsManager object. Read-only member.
		/// </summary>
		[Browsable(false)]
		public ADXOlFormsManager FormsManager
		{
			get
			{
				return this.formsManager;
			}
		}

		/// <summary>
		/// Returns the add-in module
		/// </summary>
		[Browsable(false), Description("Returns the add-in module")]
		public System.Object AddinModule
		{
			get
			{
				// Returns null when no forms manager has been attached.
				return (this.formsManager == null) ? null : this.formsManager.AddinModule;
			}
		}

		/// <summary>
		/// Returns the ADXOLFormsCollectionItem object
		/// </summary>
		[Browsable(false)]
		public ADXOlFormsCollectionItem Item
		{
			get
			{
            return this.item;
			}
		}
		#endregion
    }
}
