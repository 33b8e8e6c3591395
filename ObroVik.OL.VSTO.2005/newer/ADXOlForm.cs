/*
 * Hosts a borderless WinForms form inside Outlook explorer or inspector windows, and keeps a
 * collection of form items for a forms manager. InitializeForm gives the form its Outlook context:
 * it releases any earlier COM references, then takes new ones for the explorer or inspector, the
 * folder and the folder items. Hiding the form outside the visibility lock, vetoing display in
 * ADXBeforeFormShow, or disposing the form releases these references again. Show goes through the
 * forms manager unless LockVisible is set, in which case it only flips Visible. The collection
 * ignores duplicates and links each inserted item back to itself.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	#region ADXOlForm
	[
	System.ComponentModel.DesignTimeVisible(false), 
	ToolboxItem(false), 
	CLSCompliant(true)
	]
	public class ADXOlForm: ADXForm
	{
		#region Generated custom event handlers

		/// <summary>
		/// Each public event below is backed by a private delegate field, and the internal Raise
		/// methods and AdxOlShow invoke that field directly.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFormShow_EventHandler();
		private BeforeFormShow_EventHandler _ADXBeforeFormShow;

		[ComVisible(false)]
		public delegate void AfterFormShow_EventHandler();
		private AfterFormShow_EventHandler _ADXAfterFormShow;

		[ComVisible(false)]
		public delegate void SelectionChange_EventHandler();
		private SelectionChange_EventHandler _ADXSelectionChange;

		[ComVisible(false)]
		public delegate void BeforeInspectorSubpaneClose_EventHandler();
		private BeforeInspectorSubpaneClose_EventHandler _ADXBeforeInspectorSubpaneClose;

		#endregion Generated custom event handlers

		private System.ComponentModel.Container components = null;
		private ADXOlCachedFormsCollection collection = null;
		private bool _isInspectorForm = false;
		private bool _isExplorerForm = false;
		/// <summary>
		/// Set from the explorer or inspector arguments in InitializeForm and reset to zero in
		/// Dispose; CheckOutlookWindowHandle compares against it to match this form to an Outlook
		/// window.
		/// </summary>
		internal IntPtr outlookWindowHandle = IntPtr.Zero;
		private String folderEntryID = String.Empty;
		/// <summary>
		/// Makes the base Load logic run at most once, however often OnLoad or RaiseLoad is called.
		/// </summary>
		private bool wasLoad = false;
		private object explorerObj = null;
		private object folderObj = null;
		private object folderItemsObj = null;
		private object inspectorObj = null;
		private ADXOlFormsManager formsManager = null;
		private ADXOlFormsCollectionItem item = null;

		/// <summary>
		/// Constructor for Generated and ADXOlForm classes
		/// </summary>
		public ADXOlForm() : base()
		{
			//This call is	required by the generated code.
			InitializeComponent();
		}

		internal bool CheckOutlookWindowHandle(IntPtr Handle)
		{
			return this.outlookWindowHandle == Handle;
		}

		/// <summary>
		/// Runs the base parameterless Initialize first, then stores the manager and item; Show
		/// dereferences FormsManager when LockVisible is off, so the manager must be set before
		/// then.
		/// </summary>
		internal void Initialize(ADXOlFormsManager formsManager, ADXOlFormsCollectionItem item)
		{
			this.Initialize();
			this.formsManager = formsManager;
			this.item = item;
		}
		internal void SetCollection(ADXOlCachedFormsCollection collection)
		{
			this.collection = collection;
		}
		public override void Show()
		{
			// LockVisible is true only while AdxOlShow runs BeforeFormShow handlers, so Show then
			// just sets Visible for AdxOlShow to read back, without going to the manager.
			if(base.LockVisible)
			{
				this.Visible = true;
			}
			else
			{
				this.FormsManager.TryShow(this);
			}
		}
		public override void Hide()
		{
			// Returns early when already hidden, so repeated Hide calls do not release COM objects
			// twice.
			if(!Visible)
			{
				return;
			}
			// Inside the lock, hiding only clears Visible, which AdxOlShow reads as a veto; the
			// COM references stay held here.
			if(base.LockVisible)
			{
				this.Visible = false;
			}
			else
			{
				base.Hide();
				// Outside the lock, hiding also drops the form's Outlook references until the next
				// InitializeForm call.
				DisposeOutlookObjects();
			}
		}
		/// <summary>
		/// Releases folder items, folder, explorer and inspector in that order, each in its own
		/// try. A failure is reported through ADXExceptionManager, that field stays non-null and
		/// the remaining ones are still released.
		/// </summary>
		private void DisposeOutlookObjects()
		{
			if(this.folderItemsObj != null)
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.folderItemsObj);
					this.folderItemsObj = null;
				}
				catch(Exception ex)
				{
					ADXExceptionManager.DoError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " (Release folderItemsObj)");
				}
			}
			if(this.folderObj != null)
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.folderObj);
					this.folderObj = null;
				}
				catch(Exception ex)
				{
					ADXExceptionManager.DoError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " (Release folderObj)");
				}
			}
			if(this.explorerObj != null)
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.explorerObj);
					this.explorerObj = null;
				}
				catch(Exception ex)
				{
					ADXExceptionManager.DoError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " (Release explorerObj)");
				}
			}
			if(this.inspectorObj != null)
			{
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(this.inspectorObj);
					this.inspectorObj = null;
				}
				catch(Exception ex)
				{
					ADXExceptionManager.DoError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + " (Release ispectorObj)");
				}
			}
		}
		internal bool IsInspectorForm
		{
			get
			{
				return this._isInspectorForm;
			}
		}
		internal bool IsExplorerForm
		{
			get
			{
				return this._isExplorerForm;
			}
		}
		/// <summary>
		/// A null context leaves all state untouched. Otherwise old references are released first,
		/// then each branch runs if its argument type matches. The explorer and inspector flags are
		/// set here and never cleared.
		/// </summary>
		internal void InitializeForm(object contextArgs)
		{
			if(contextArgs == null)
			{
				return;
			}
			DisposeOutlookObjects();
			ADXOlExplorerArguments explorerArgs = contextArgs as ADXOlExplorerArguments;
			if(explorerArgs != null)
			{
				this._isExplorerForm = true;
				this.outlookWindowHandle = explorerArgs.ExplorerWindowHandle;
				// These stored references are the ones DisposeOutlookObjects later passes to
				// Marshal.ReleaseComObject.
				this.explorerObj = OutlookUtils.NewRefObj(explorerArgs.ExplorerObj);
				this.folderObj = OutlookUtils.NewRefObj(explorerArgs.FolderObj);
				this.folderEntryID = explorerArgs.FolderEntryID;
				this.folderItemsObj = OutlookUtils.GetFolderItems(this.folderObj);
			}
			ADXOlInspectorArguments inspectorArgs = contextArgs as ADXOlInspectorArguments;
			if(inspectorArgs != null)
			{
				this._isInspectorForm = true;
				this.outlookWindowHandle = inspectorArgs.InspectorWindowHandle;
				this.inspectorObj = OutlookUtils.NewRefObj(inspectorArgs.InspectorObj);
				this.folderObj = OutlookUtils.NewRefObj(inspectorArgs.ParentFolderObj);
				this.folderEntryID = inspectorArgs.ParentFolderEntryID;
				this.folderItemsObj = OutlookUtils.GetFolderItems(inspectorArgs.ParentFolderObj);
			}
		}
		internal void RaiseADXBeforeInspectorSubpaneClose()
		{
			if(_ADXBeforeInspectorSubpaneClose != null) _ADXBeforeInspectorSubpaneClose();
		}
		/// <summary>
		/// Copies the form's Text into the window caption first. For example, if a BeforeFormShow
		/// handler calls Hide, Visible is still true, so Hide does not return early; LockVisible is
		/// set, so Hide only sets Visible to false. showWindow then becomes false and the COM
		/// references are released without showing the form. With no handlers, showWindow stays
		/// true.
		/// </summary>
		internal void AdxOlShow(AppWindowProperty appWindowProperty)
		{
			bool showWindow = true;
			appWindowProperty.Caption = this.Text;
			if(this._ADXBeforeFormShow != null)
			{
				this.LockVisible = true;
				this.Visible = true;
				this._ADXBeforeFormShow();
				showWindow = this.Visible;
				// Cleared before showing, so later Show and Hide calls take the forms manager path
				// again.
				this.LockVisible = false;
			}
			if(showWindow)
			{
				this.Show(appWindowProperty);
				// AfterFormShow fires only after Show(appWindowProperty) has returned.
				if(this._ADXAfterFormShow != null)
				{
					this._ADXAfterFormShow();
				}
			}
			else
			{
				DisposeOutlookObjects();
			}
		}
		internal string RegistryKey()
		{
			return String.Empty;
		}
		/// <summary>
		/// At design time this only runs the base dispose. At runtime a visible form is hidden
		/// first, then its links and handle are cleared. DisposeOutlookObjects skips null fields,
		/// so it releases only what Hide left.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!this.DesignMode)
			{
				if(Visible)
				{
					Hide();
				}
				this.formsManager = null;
				this.item = null;
				this.folderEntryID = String.Empty;
				this.outlookWindowHandle = IntPtr.Zero;
				this.DisposeOutlookObjects();
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
						components = null;
					}
				}
				base.Dispose(disposing);
			}
			else
			{
				base.Dispose(disposing);
			}
		}
		internal override Microsoft.Win32.RegistryKey AdxRegistryKey()
		{
			// Opens or creates each level of HKCU\Software\Microsoft\Office\Outlook\AddIns\ADXForm
			// and returns the deepest key to the caller.
			Microsoft.Win32.RegistryKey microsoftKey = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Microsoft");
			Microsoft.Win32.RegistryKey officeKey = microsoftKey.CreateSubKey("Office");
			Microsoft.Win32.RegistryKey outlookKey = officeKey.CreateSubKey("Outlook");
			Microsoft.Win32.RegistryKey addInsKey = outlookKey.CreateSubKey("AddIns");
			Microsoft.Win32.RegistryKey formKey = addInsKey.CreateSubKey("ADXForm");		
			return formKey;
		}
		/// <summary>
		/// An explorer reference takes precedence over an inspector one. For example, a form with
		/// ExplorerObj set returns "Explorer" followed by the string form of Item.ExplorerLayout.
		/// Without Item, or without either reference, the result is "Unknown".
		/// </summary>
		internal override string AdxLayoutKey()
		{
			if(this.Item != null)
			{
				if(this.ExplorerObj != null)
				{
					return "Explorer" + this.Item.ExplorerLayout.ToString();
				}
				else if(this.InspectorObj != null)
				{
					return "Inspector" + this.Item.InspectorLayout.ToString();
				}
			}
			return "Unknown";
		}
		#region Component Designer generated code
		private void InitializeComponent()
		{ 
			// 
			// ADXOlFolderForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ADXOlFolderForm";
			this.ShowInTaskbar = false;
			this.Text = "ADXOLFolderForm";
		}
		#endregion Component Designer generated code
		internal string FolderEntryID
		{
			get
			{
				return this.folderEntryID;
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			if(!this.wasLoad)
			{
				try
				{
					base.OnLoad(e);
				}
				finally
				{
					// Set in finally, so even if a Load handler throws, later OnLoad calls do not
					// raise Load again.
					this.wasLoad = true;
				}
			}
		}
		/// <summary>
		/// Lets the manager trigger Load explicitly; the wasLoad guard still limits it to one run.
		/// </summary>
		internal void RaiseLoad()
		{
			this.OnLoad(new EventArgs());
		}
		/// <summary>
		/// The sender is not passed on, because the handlers take no arguments.
		/// </summary>
		internal void RaiseADXSelectionChange(object sender)
		{
			if(_ADXSelectionChange != null)
			{
				_ADXSelectionChange();
			}
		}
		#region Design-time properties
		[Browsable(false)]
		public object OutlookAppObj
		{
			get
			{
				return this.FormsManager.OutlookApplication;
			}
		}
		[Browsable(false)]
		public object ExplorerObj
		{
			get
			{
				return this.explorerObj;
			}
		}
		[Browsable(false)]
		public object FolderObj
		{
			get
			{
				return this.folderObj;
			}
		}
		[Browsable(false)]
		public object FolderItemsObj
		{
			get
			{
				return this.folderItemsObj;
			}
		}
		[Browsable(false)]
		public object InspectorObj
		{
			get
			{
				return this.inspectorObj;
			}
		}
		[Browsable(false)]
		public ADXOlFormsManager FormsManager
		{
			get
			{
				return this.formsManager;
			}
		}
		/// <summary>
		/// Gets the add-in module associated with the form through its forms manager.
		/// This property may be useful in the event handlers to access
		/// the add-in module via its properties and methods.
		/// </summary>
		/// <value> The add-in module object, or null if there is no forms manager</value>
		[Browsable(false),
		Description("Returns the add-in module")]
		public object AddinModule
		{
			get
			{
				return this.FormsManager == null ? null : this.FormsManager.AddinModule;
			}
		}

		[Browsable(false)]
		public ADXOlFormsCollectionItem Item
		{
			get
			{
				return this.item;
			}
		}
		#endregion Design-time properties

		#region Generated custom event handlers

		[Category("ObroVik"), Description("Is fired before the form is displayed.")]
		public event BeforeFormShow_EventHandler ADXBeforeFormShow
		{
			// Synchronized accessors lock on the form instance, so concurrent subscriptions cannot
			// lose each other's updates.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ADXBeforeFormShow += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ADXBeforeFormShow -= value;
			}
		}

		[Category("ObroVik"), Description("Is fired after the form is displayed.")]
		public event AfterFormShow_EventHandler ADXAfterFormShow
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ADXAfterFormShow += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ADXAfterFormShow -= value;
			}
		}

		[Category("ObroVik"), Description("Is fired on Outlook.SelectionChange Event.")]
		public event SelectionChange_EventHandler ADXSelectionChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ADXSelectionChange += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ADXSelectionChange -= value;
			}
		}

		[Category("ObroVik"), Description("Is fired before the sub-pane is closed.")]
		public event BeforeInspectorSubpaneClose_EventHandler ADXBeforeInspectorSubpaneClose
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this._ADXBeforeInspectorSubpaneClose += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this._ADXBeforeInspectorSubpaneClose -= value;
			}
		}

		#endregion Generated custom event handlers
	}
	#endregion ADXOlForm

	#region FormsCollection
	[
	Editor(typeof(ObroVik.OL.ADXOlFormsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
	TypeConverter(typeof(ADXOlFormsCollectionConverter)),
	ComVisible(false)
	]
	public sealed class ADXOlFormsCollection : CollectionBase
	{
		private bool disposed = false;
		private ADXOlFormsManager owner = null;
		public ADXOlFormsCollection()
		{ 
			this.owner = null;
		}
		public ADXOlFormsCollection(int capacity)
		{
			this.owner = null;
		}
		public ADXOlFormsCollection(ADXOlFormsManager owner)
		{ 
			this.owner = owner;
		}
		~ADXOlFormsCollection()
		{
			Dispose();
		}
		/// <summary>
		/// The disposed flag turns repeated calls into no-ops. SuppressFinalize stops the finalizer
		/// from running this again after an explicit call.
		/// </summary>
		public void Dispose()
		{
			if(!disposed)
			{
				disposed = true;
				if(this.Count > 0) this.Clear();
				this.owner = null;
				GC.SuppressFinalize(this);
			}
		}
		public ADXOlFormsManager Owner
		{
			get
			{
				return this.owner;
			}
		}
		public ADXOlFormsCollectionItem this[int index]
		{
			get
			{
				return (ADXOlFormsCollectionItem)List[index];
			}
		}
		/// <summary>
		/// An item that is already present is returned unchanged and not added twice. A new item is
		/// linked to this collection by OnInsertComplete.
		/// </summary>
		public ADXOlFormsCollectionItem Add(ADXOlFormsCollectionItem formsItem)
		{
			if(List.Contains(formsItem)) return formsItem;
			return ((List.Add(formsItem) >= 0) ? formsItem : null);
		}
		/// <summary>
		/// Removes items one at a time from the front through List.RemoveAt, so CollectionBase's
		/// per-item remove hooks run for each item.
		/// </summary>
		public new void Clear()
		{ 
			while(List.Count > 0)
			{
				RemoveAt(0);
			}
		}

		public new void RemoveAt(int index)
		{ 
			List.RemoveAt(index);
		}

		public int IndexOf(ADXOlFormsCollectionItem formsItem)
		{ 
			return List.IndexOf(formsItem);
		}

		public bool Contains(object formsItem)
		{
			return List.Contains(formsItem);
		}
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// The type check is needed because the IList view of CollectionBase accepts any
			// object.
			if(value is ADXOlFormsCollectionItem) ((ADXOlFormsCollectionItem)value).SetCollection(this);
		}
		public void Remove(ADXOlFormsCollectionItem formsItem)
		{ 
			// Checks membership first, because CollectionBase's IList.Remove throws
			// ArgumentException for an absent item; removing an item that is not present is a
			// no-op.
			if(List.IndexOf(formsItem) != -1) 
			{ 
				List.Remove(formsItem); 
			}
		}
	}
	#endregion FormsCollection
}
