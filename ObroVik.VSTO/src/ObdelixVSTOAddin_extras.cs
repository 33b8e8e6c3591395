/*
 * Provides two components for an Office add-in: a Word add-in module that exposes task pane,
 * ribbon and mail-merge validation events, and a command bar component that mirrors a native
 * CommandBar object. The module keeps each event's subscribers in a private delegate field and
 * raises them from an internal Do… override, which wraps handler exceptions with
 * ADXExternalException.Wrap and hands them to DoError so they never reach the caller. The command
 * bar caches every setting; while connected, getters read the native bar and setters write both
 * the bar and the cache, so UpdateCommandBarObj can replay the cache after a (re)connection. A
 * per-bar registry key holds an update counter, which lets SetProperties skip reapplying settings
 * that have not changed, while reconnection, uninstall and teardown find native objects through
 * the add-in module's Find… methods.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing;
using System.Timers;
using ObroVik.OL;

namespace ObroVik.VSTO {
#region ADXWordAddin
	/// <summary>
	/// Allows you to write an application-level add-in.
	/// </summary>
	public class ADXWordAddin : ADXWordModule 
	{
		#region private fields
		/// <summary>
		/// Backing delegates for the custom event accessors below. Each Do… method tests its field
		/// for null before invoking it, so an event with no subscribers does nothing.
		/// </summary>
		private ADXTaskPaneBeforeCreate_EventHandler onTaskPaneBeforeCreate;
		private ADXTaskPaneAfterCreate_EventHandler onTaskPaneAfterCreate;
		private ADXTaskPaneBeforeShow_EventHandler onTaskPaneBeforeShow;
		private ADXTaskPaneAfterShow_EventHandler onTaskPaneAfterShow;
		private ADXTaskPaneBeforeDestroy_EventHandler onTaskPaneBeforeDestroy;
		private ADXRibbonBeforeCreate_EventHandler onRibbonBeforeCreate;
		private ADXRibbonBeforeLoad_EventHandler onRibbonBeforeLoad;
		private ADXRibbonLoaded_EventHandler onRibbonLoaded;
		/// <summary>
		/// Uses the after-action handler type: the handler's Success value becomes the host's
		/// handled flag in DoMailMergeDataSourceValidate2.
		/// </summary>
		private ADXHostAfterAction_EventHandler onMailMergeDataSourceValidate2;

		#endregion

		#region public events
		/// <summary>
		/// Occurs before a new Task Pane is actually created.
		/// </summary>
		[ADXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event ADXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate 
		{
			add 
			{ 
				onTaskPaneBeforeCreate += value; 
			}
			remove 
			{ 
				onTaskPaneBeforeCreate -= value; 
			}
		}

		/// <summary>
		/// Occurs after a new Task Pane has been successfully created.
		/// </summary>
		[ADXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event ADXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate 
		{
			add 
			{ 
				onTaskPaneAfterCreate += value; 
			}
			remove 
			{ 
				onTaskPaneAfterCreate -= value; 
			}
		}

		/// <summary>
		/// Occurs before a Task Pane becomes visible.
		/// </summary>
		[ADXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event ADXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow 
		{
			add 
			{ 
				onTaskPaneBeforeShow += value; 
			}
			remove 
			{ 
				onTaskPaneBeforeShow -= value; 
			}
		}
		
		/// <summary>
		/// Occurs after a Task Pane becomes visible.
		/// </summary>
		[ADXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event ADXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow 
		{
			add 
			{ 
				onTaskPaneAfterShow += value; 
			}
			remove 
			{ 
				onTaskPaneAfterShow -= value; 
			}
		}
		
		/// <summary>
		/// Occurs before a Task Pane is actually destroyed.
		/// </summary>
		[ADXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event ADXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy 
		{
			add 
			{ 
				onTaskPaneBeforeDestroy += value; 
			}
			remove 
			{ 
				onTaskPaneBeforeDestroy -= value; 
			}
		}

		/// <summary>
		///  Occurs before the Ribbon markup file is loaded.
		/// </summary>
		[ADXBrowsable(true), Category("Ribbon UI"), Description(".")] 
		public event ADXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate
		{
			add 
			{ 
				onRibbonBeforeCreate += value; 
			}
			remove 
			{ 
				onRibbonBeforeCreate -= value; 
			}
		}

		/// <summary>
		/// Occurs once, when the Ribbon markup file is about to be loaded.
		/// </summary>
		[ADXBrowsable(true), Category("Ribbon UI"), Description("Occurs once, when the Ribbon markup file is about to be loaded.")] 
		public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad
		{
			add
			{ 
				onRibbonBeforeLoad += value; 
			}
			remove
			{ 
				onRibbonBeforeLoad -= value; 
			}
		}

		/// <summary>
		/// Occurs once, when the Ribbon markup file is successfully loaded.
		/// </summary>
		[ADXBrowsable(true), Category("Ribbon UI"), Description("Occurs once, when the Ribbon markup file is successfully loaded.")] 
		public event ADXRibbonLoaded_EventHandler OnRibbonLoaded
		{
			add
			{
				onRibbonLoaded += value;
			}
			remove
			{
				onRibbonLoaded -= value;
			}
		}

		/// <summary>
		/// Occurs when a user performs address verification by clicking Validate in the Mail Merge Recipients dialog box.
		/// </summary>
		[Category("Application"), Description("Occurs when a user performs address verification by clicking Validate in the Mail Merge Recipients dialog box.")]
		public event ADXHostAfterAction_EventHandler MailMergeDataSourceValidate2 
		{
			add 
			{ 
				onMailMergeDataSourceValidate2 += value; 
			}
			remove 
			{ 
				onMailMergeDataSourceValidate2 -= value; 
			}
		}
		#endregion

		/// <summary>
		/// Set on the first managed Dispose call. It only records state; base.Dispose runs on every
		/// call.
		/// </summary>
		private bool disposed = false;

		#region Designer generated code
		/// <summary>
		/// Required for the Designer support.
		/// </summary>
		public ADXWordAddin() 
		{
			// Designer constructor: automationMode is set before InitializeComponent builds the
			// action pane collection.
			automationMode = true;
			InitializeComponent();
		}

		/// <summary>
		/// Host constructor. It reads the host object's "Application" member through late-bound
		/// reflection, which accepts a field or property, public or not, and keeps both objects. A
		/// null application throws at GetType, and a missing member makes InvokeMember throw.
		/// </summary>
		public ADXWordAddin(object application):base(null) 
		{
			vstoApplication = application;
			applicationObject = application.GetType().InvokeMember("Application", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.GetProperty, null, application, null);
			InitializeComponent();
		}

		#region IDispose
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			// The disposed flag guards nothing else here; base.Dispose is always called with the
			// same argument.
			if (disposing) 
			{
				if (!disposed) 
				{
					disposed = true;
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			actionPanesCollection = new ADXActionPaneCollection(this);
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets an action pane collection.
		/// </summary>
		[Browsable(false)]
		public override ADXActionPaneCollection ActionPanes 
		{
			get
			{
				return actionPanesCollection;
			}
		}

		/// <summary>
		/// Gets a collection of custom task panes.
		/// </summary>
		[Browsable(true), Description("Gets a collection of custom task panes.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXTaskPaneCollection TaskPanes
		{
			get
			{
				return taskPanesCollection;
			}
		}
		#endregion

		#region internal properties
		/// <summary>
		/// These capability checks answer true for every input. IsActionAllowed ignores its
		/// argument.
		/// </summary>
		internal override bool CanSaveNormalTemplate() 
		{
			return true;
		}
		internal override bool CanAddRibbons() 
		{
			return true;
		}
		
		internal override bool IsActionAllowed(object _object) 
		{
			return true;
		}

		internal override bool IsTaskPanesSupported()
		{
			return true;
		}
		#endregion

		#region internal methods
		/// <summary>
		/// Finds this add-in's entry in the host's COMAddIns collection by comparing ProgIds and
		/// assigns remoteModule to that entry's Object property. Failures are swallowed, so startup
		/// continues without the assignment.
		/// </summary>
		protected override void DoBeginInit() {
			int i;
			object _id;
			ICOMAddIn comAddIn = null;
			ICOMAddIns comAddins = null;
			// As in the other add-in modules, this registration is skipped when HostVersion starts
			// with "12." (Word 2007) and runs for every other version.
			if (Globals.IndexOfADXString(HostVersion, "12.") != 0) {
				try {
					// COMAddIns is 1-based, so the loop runs from 1 through Count inclusive. Item
					// takes its index as a ref object, which is why the int is boxed into _id on
					// each pass.
					_id = null;
					comAddins = applicationObject.GetType().InvokeMember("COMAddIns", BindingFlags.GetProperty, null, applicationObject, null) as ICOMAddIns;
					for (i = 1; i <= comAddins.Count; i++) {
						comAddIn = null;
						try {
							_id = i;
							comAddIn = comAddins.Item(ref _id);
							if (Globals.CompareADXStrings(comAddIn.ProgId, addinProgID)) {
								comAddIn.Object = remoteModule;
								// Stops at the first matching ProgId. The finally block below
								// still releases that entry.
								break;
							}
						}
						finally {
							// Every entry is released, whether it matched or not and also when
							// Item or ProgId throws.
							if (comAddIn != null)
								Globals.ReleaseComObject(comAddIn);
						}
					}
				}
				catch {}
				finally {
					// The collection is released even if the lookup failed. A null cast result
					// makes Count throw, and the empty catch absorbs that.
					if (comAddins != null)
						Globals.ReleaseComObject(comAddins);
				}
			}
		}
		#endregion

		#region public properties
		/// <summary>
		/// Returns a Ribbons object that represents the existing Ribbons in your Word Add-In.
		/// </summary>
		[Browsable(true), Category("Ribbon UI"), Description("")]
		[TypeConverter(typeof(ADXRibbonsWordConvertor))]
		[Editor(typeof(ADXRibbonsWordEditor), typeof(UITypeEditor))]
		[DefaultValue(ADXRibbons.msrNone)]
		public override ADXRibbons StartFromScratch 
		{
			get
			{
				// Pass-through override. It exists only to attach the Word-specific type converter
				// and editor for the designer.
				return base.StartFromScratch;
			}
			set
			{
				base.StartFromScratch = value;
			}
		}

		/// <summary>
		/// A namespace for the office: attributes, such as imageMso/labelMso, and 
		/// loadImage/getLabel event handler attributes. This property will be ignored if the RibbonUI is 
		/// described with the CustomUI part.
		/// </summary>
		[Browsable(true), Category("Ribbon UI"), DefaultValue(""), Description("")]
		public override string Namespace 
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

		#region internal methods
		/// <summary>
		/// Called by the base module with the loaded IRibbonUI. A handler's exception is routed to
		/// DoError instead of propagating.
		/// </summary>
		internal override void DoRibbonLoaded(IRibbonUI ribbon) 
		{
			if (onRibbonLoaded != null) 
			{
				try 
				{
					onRibbonLoaded(this, ribbon);
				}
				catch (Exception exception) 
				{
					DoError(this, ADXExternalException.Wrap(exception));
				}
			}
		}

		internal override void DoRibbonBeforeCreate(string ribbonId)
		{
			if (onRibbonBeforeCreate != null) 
			{
				try 
				{
					onRibbonBeforeCreate(this, ribbonId);
				}
				catch (Exception exception) 
				{
					DoError(this, ADXExternalException.Wrap(exception));
				}
			}
		}

		/// <summary>
		/// Lets handlers rewrite the ribbon markup. The args start with the current xmlText, and
		/// whatever the handler leaves in Xml is written back through the ref parameter. If there
		/// is no handler, or the handler throws before the write-back, xmlText stays unchanged.
		/// </summary>
		internal override void DoRibbonBeforeLoad(string ribbonId, ref string xmlText) 
		{
			if (onRibbonBeforeLoad != null) 
			{
				try 
				{
					ADXRibbonBeforeLoadEventArgs ribbonLoadArgs = new ADXRibbonBeforeLoadEventArgs(ribbonId, xmlText);
					onRibbonBeforeLoad(this, ribbonLoadArgs);
					xmlText = ribbonLoadArgs.Xml;
				}
				catch (Exception exception) 
				{
					DoError(this, ADXExternalException.Wrap(exception));
				}
			}
		}

		/// <summary>
		/// Pane updates are locked only while a handler runs. The finally block always leaves
		/// LockUpdates false, even when there was no subscriber or the handler threw.
		/// </summary>
		internal override void DoTaskPaneBeforeCreate(ADXTaskPane pane, ADXTaskPaneCreateEventArgs ctpCreateArgs) 
		{
			try 
			{
				if (onTaskPaneBeforeCreate != null) 
				{
					pane.LockUpdates = true;
					onTaskPaneBeforeCreate(pane, ctpCreateArgs);
				}
			}
			catch (Exception exception) 
			{
				DoError(this, ADXExternalException.Wrap(exception));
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
				if (onTaskPaneAfterCreate != null) 
				{
					pane.LockUpdates = true;
					onTaskPaneAfterCreate(pane, instance, control);
				}
			}
			catch (Exception exception) 
			{
				DoError(this, ADXExternalException.Wrap(exception));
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
				if (onTaskPaneBeforeShow != null) 
				{
					pane.LockUpdates = true;
					// Cancel starts false, and the handler's final Cancel decides visibility:
					// Cancel true gives Visibility false. With no subscriber, or if the handler
					// throws, Visibility is not assigned.
					ADXTaskPaneShowEventArgs ctpShowArgs = new ADXTaskPaneShowEventArgs(false, instance);
					onTaskPaneBeforeShow(pane, ctpShowArgs);
					instance.Visibility = !ctpShowArgs.Cancel;
				}
			}
			catch (Exception exception) 
			{
				DoError(this, ADXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		/// <summary>
		/// Unlike the other pane events, this one does not touch LockUpdates.
		/// </summary>
		internal override void DoTaskPaneAfterShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance) 
		{
			try 
			{
				if (onTaskPaneAfterShow != null) 
				{
					onTaskPaneAfterShow(pane, instance);
				}
			}
			catch (Exception exception) 
			{
				DoError(this, ADXExternalException.Wrap(exception));
			}
		}
		internal override void DoTaskPaneBeforeDestroy(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance) 
		{
			try 
			{
				if (onTaskPaneBeforeDestroy != null) 
				{
					pane.LockUpdates = true;
					onTaskPaneBeforeDestroy(pane, instance);
				}
			}
			catch (Exception exception) 
			{
				DoError(this, ADXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		
		/// <summary>
		/// handled enters as the initial Success, and the handler's Success is copied back. If the
		/// handler throws, handled keeps its incoming value.
		/// </summary>
		internal override void DoMailMergeDataSourceValidate2(object doc, ref bool handled) 
		{
			if (onMailMergeDataSourceValidate2 != null) 
			{
				try 
				{
					ADXHostAfterActionEventArgs ahaArgs = new ADXHostAfterActionEventArgs(doc, handled);
					onMailMergeDataSourceValidate2(this, ahaArgs);
					handled = ahaArgs.Success;
				}
				catch (Exception exception) 
				{
					DoError(this, ADXExternalException.Wrap(exception));
				}
			}
		}
		#endregion
	}
#endregion

#region ADXCommandBar
	/// <summary>
	/// Represents a command bar.
	/// </summary>
	[ToolboxBitmap(typeof(ADXCommandBar), "CommandBar.bmp"),
	DesignTimeVisible(true), ToolboxItem(false), ComVisible(false),
	Designer(typeof(ADXCommandBarDesigner))]
	public class ADXCommandBar: Component {
		#region private fields
		/// <summary>
		/// Cached settings used while no native bar is attached. For Left, Top and RowIndex, -1
		/// means "not set", and UpdateCommandBarObj skips such values.
		/// </summary>
		private ADXCommandBarControlCollection controls;
		private bool disposed = false;
		private Container components = null;
		/// <summary>
		/// The native bar. It is null until Connect receives an object that casts to ICommandBar.
		/// </summary>
		private ICommandBar commandBar = null;
		private bool enabled = true;
		private ADXMsoBarPosition position = ADXMsoBarPosition.adxMsoBarFloating;
		private bool temporary = false;
		private int commandBarLeft = -1;
		private string commandBarName = "";
		private ADXMsoBarProtection protection = ADXMsoBarProtection.adxMsoBarNoProtection;
		private int commandBarTop = -1;
		private int rowIndex = -1;
		private bool visible = true;
		private bool adaptiveMenu = false;
		private string commandBarNameLocal = "";
		private string context = "";
		private int height = 0;
		private int width = 0;
		/// <summary>
		/// Compared against the value stored in the registry by IsKeyChanged to decide whether
		/// settings need reapplying.
		/// </summary>
		private int updateCounter = 0;
		/// <summary>
		/// Set by Connect and cleared by Disconnect. The IsConnected getters also probe the native
		/// object before trusting this flag.
		/// </summary>
		private bool isConnectedCommandBar = false;
		private string description = "";
		private ADXAddinModule addinModule = null;
		/// <summary>
		/// Replaced by a new GUID string in InitializeComponent. It names the per-bar registry
		/// subkey used by SetProperties.
		/// </summary>
		private string commandBarTag = "";
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required for the Designer support.
		/// </summary>
		/// <param name="container"></param>
		public ADXCommandBar(IContainer container):base() {
			// Registers with the designer container before initialising. A null container throws
			// here.
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Required by the ADXRemote class.
		/// </summary>
		public ADXCommandBar():base() {
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			controls = new ADXCommandBarControlCollection(this);
			commandBarTag = Guid.NewGuid().ToString();
		}

		#region IDispose
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Disposes the controls first, then finalizes the native bar only if it still answers,
			// without triggering a reconnect. Errors are swallowed, and clearing CommandBarObj
			// routes through Connect(null), which disconnects and releases the COM reference.
			if (disposing) {
				if (!disposed) {
					disposed = true;
					try {
						controls.Dispose();
						if (_IsConnected)
							FinalizeCommandBar(true);
					}
					catch {}
					finally {
						CommandBarObj = null;
					}
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#endregion
		#region internal props

		/// <summary>
		/// The caller's counter value, compared with the registry copy in IsKeyChanged and saved in
		/// ApplyChanges.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int UpdateCounter {
			get {
				return updateCounter;
			}
			set {
				updateCounter = value;
			}
		}

		/// <summary>
		/// Setting the module pushes it to every top-level control, so the controls can look up
		/// their native objects.
		/// </summary>
		internal ADXAddinModule AddinModule{
			get {
				return addinModule;
			}
			set {
				addinModule = value;
				for (int i = 0; i < Controls.Count; i ++)
					Controls[i].AddinModule = addinModule;
			}
		}
		#endregion

		#region public props

		/// <summary>
		/// The tag of the command bar.		
		/// </summary>
		[Browsable(false), DefaultValue("")]
		public string CommandBarTag {
			get {
				return commandBarTag;
			}
			set {
				// Null and empty values are ignored, so the tag always stays usable as a registry
				// subkey name.
				if ((value != string.Empty) && (value != null))
					commandBarTag = value;
			}
		}
		/// <summary>
		/// The horizontal position of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(-1), Description("The horizontal position of the command bar.")]
		public int Left {
			// Same pattern as the other live properties: a connected bar reports its native value,
			// otherwise the cache. The setter ignores values below -1 and writes the native bar
			// before the cache, so a native failure leaves the cache unchanged. For example, Left
			// = -5 is dropped, while Left = 100 while disconnected is cached and applied later by
			// UpdateCommandBarObj.
			get	{
				if (IsConnected)
					return commandBar.Left;
				else
					return commandBarLeft;
			}
			set {
				try {
					if (value >= -1) {
						if (IsConnected)
							commandBar.Left = value;
						commandBarLeft = value;
					}
				}
				catch {}
			}
		}

		/// <summary>
		/// A name of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(""),
		TypeConverter(typeof(ADXForCheckingPurposesConverter)),
		Description("A name of the command bar.")]
		public string CommandBarName {
			get	{
				if (IsConnected)
					return commandBar.Name;
				else
					return commandBarName;
			}
			set {
				// Null and empty names are rejected. The cached name is also the key that
				// FindCommandBarObj uses to locate the bar.
				if ((value != string.Empty) && (value != null)) {
					try	{ 
						if (IsConnected)
							commandBar.Name = value;
						commandBarName = value;
					}
					catch {}
				}
			}
		}

		/// <summary>
		/// The vertical position of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(-1), Description("The vertical position of the command bar.")]
		public int Top {
			get	{
				if (IsConnected)
					return commandBar.Top;
				else
					return commandBarTop;
			}
			set {
				try {
					if (value >= -1) {
						if (IsConnected)
							commandBar.Top = value;
						commandBarTop = value;
					}
				}
				catch {}
			}
		}


		/// <summary>
		/// Enables the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("Enables the command bar."), RefreshProperties(RefreshProperties.Repaint)]
		public bool Enabled {
			get {
				if (IsConnected)
					return commandBar.Enabled;
				else
					return enabled;
			}
			set {
				try	{
					if (IsConnected)
						commandBar.Enabled = value;
					enabled = value;
				}
				catch {}
			}
		}
		
		/// <summary>
		/// Controls of the command bar.
		/// </summary>
		[Browsable(true), Description("Controls of the command bar."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXCommandBarControlCollection Controls {
			get {
				return controls;
			}
		}

		/// <summary>
		/// Returns a value that represents the type of a command bar.
		/// </summary>
		[Browsable(false)]
		public ADXMsoBarType Type_ {
			// A disconnected bar reports the normal bar type.
			get	{
				if (IsConnected)
					return commandBar.Type;
				else
					return ADXMsoBarType.adxMsoBarTypeNormal;
			}
		}
		
		/// <summary>
		/// A position of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(ADXMsoBarPosition.adxMsoBarFloating), Description("A position of the command bar.")]
		public ADXMsoBarPosition Position {
			get {
				if (IsConnected)
					return commandBar.Position;
				else
					return position;
			}
			set {
				// Popup and menu-bar positions are silently refused while any advanced control is
				// on the bar.
				if (((value == ADXMsoBarPosition.adxMsoBarPopup) || (value == ADXMsoBarPosition.adxMsoBarMenuBar)) && IsAdvancedControlExists())
					return;
				try {
					if (IsConnected)
						commandBar.Position = value;
					position = value;
				}
				catch {}
			}
		}
		/// <summary>
		/// Checks only the top-level Controls collection, not controls nested inside popups.
		/// </summary>
		private bool IsAdvancedControlExists() {
			foreach (ADXCommandBarControl item in Controls)
				if (item is ADXCommandBarAdvancedControl)
					return true;
			return false;
		}
		/// <summary>
		/// Returns or sets the way a command bar is protected from user customization.
		/// </summary>
		[Browsable(true), DefaultValue(ADXMsoBarProtection.adxMsoBarNoProtection), Description("Returns or sets the way a command bar is protected from user customization.")]
		public ADXMsoBarProtection Protection {
			get	{
				if (IsConnected)
					return commandBar.Protection;
				else
					return protection;
			}
			set {
				// While an advanced control exists, NoChangeDock is the only protection value the
				// setter accepts.
				if ((value != ADXMsoBarProtection.adxMsoBarNoChangeDock) && (IsAdvancedControlExists()))
					return;
				try	{
					if (IsConnected)
						commandBar.Protection = value;
					protection = value;
				}
				catch {}
			}
		}

		/// <summary>
		/// A row index of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(-1), Description("A row index of the command bar.")]
		public int RowIndex {
			get	{
				if (IsConnected)
					return commandBar.RowIndex;
				else
					return rowIndex;
			}
			set {
				try {
					if (value >= -1) {
						if (IsConnected)
							commandBar.RowIndex = value;
						rowIndex = value;
					}
				}
				catch {}
			}
		}
		/// <summary>
		/// Makes the new command bar temporary.
		/// </summary>
		[Browsable(true), DefaultValue(false), Description("Makes the new command bar temporary.")]
		public bool Temporary {
			get {
				return temporary;
			}
			set {
				// Cascades to every top-level control. A temporary bar also forces SetProperties
				// to reapply settings and never writes the registry.
				temporary = value;
				for (int i = 0; i < Controls.Count; i ++)
					Controls[i].Temporary = temporary;
			}
		}

		/// <summary>
		/// Shows / hides the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("Shows / hides the command bar.")]
		public virtual bool Visible {
			get {
				if (IsConnected)
					return commandBar.Visible;
				else
					return visible;
			}
			set	{
				try	{
					// Visibility is forced to false while the bar is disabled, and Enabled is read
					// live when connected. For example, with Enabled false, setting Visible to
					// true stores false in both places.
					if (IsConnected)
						commandBar.Visible = (Enabled) ? value : false;
					visible = (Enabled) ? value : false;
				}
				catch {}
			}
		}

		/// <summary>
		/// A description of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("A description of the command bar.")]
		public string Description {
			get {
				return description;
			}
			set {
				description = value;
			}
		}

		/// <summary>
		/// If equal true then Word dynamically adjusts which menu items are displayed.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public bool AdaptiveMenu {
			get {
				if (IsConnected)
					return commandBar.AdaptiveMenu;
				else
					return adaptiveMenu;
			}
			set {
				try	{
					if (IsConnected)
						commandBar.AdaptiveMenu = value;
					adaptiveMenu = value;
				}
				catch {}
			}
		}
		/// <summary>
		/// True if the command bar is a built-in command bar.
		/// </summary>
		[Browsable(false)]
		public bool BuiltIn {
			get {
				if (IsConnected)
					return commandBar.BuiltIn;
				else
					return false;
			}
		}
		/// <summary>
		/// Forced to use the name provided regardless of the locale of the application.
		/// </summary>
		[Browsable(false), DefaultValue("")]
		public string CommandBarNameLocal {
			get {
				if (IsConnected)
					return commandBar.NameLocal;
				else
					return commandBarNameLocal;
			}
			set {
				try	{
					if (IsConnected)
						commandBar.NameLocal = value;
					commandBarNameLocal = value;
				}
				catch {}
			}
		}

		/// <summary>
		/// The context of the command bar.
		/// </summary>
		[Browsable(false), DefaultValue("")]
		public string Context {
			get {
				if (IsConnected)
					return commandBar.Context;
				else
					return context;
			}
			set {
				try	{
					if (IsConnected)
						commandBar.Context = value;
					context = value;
				}
				catch {}
			}
		}

		/// <summary>
		/// The height of a command bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int Height {
			get {
				if (IsConnected)
					return commandBar.Height;
				else
					return height;
			}
		}

		/// <summary>
		/// An index of the command bar.
		/// </summary>
		[Browsable(false)]
		public int Index {
			get {
				if (IsConnected)
					return commandBar.Index;
				else
					return 0;
			}
		}

		/// <summary>
		/// An object representing the parent for the command bar.
		/// </summary>
		[Browsable(false)]
		public object ParentObj {
			get {
				if (IsConnected)
					return commandBar.Parent;
				else
					return null;
			}
		}
		/// <summary>
		/// The width of a command bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int Width {
			get	{
				if (IsConnected)
					return commandBar.Width;
				else
					return width;
			}
		}
		/// <summary>
		/// The reference to the native CommandBar object instance.
		/// </summary>
		[Browsable(false), DefaultValue((string)null)]
		public object CommandBarObj {
			// Assigning goes through Connect, so setting null disconnects and releases the current
			// native bar.
			get	{
				return commandBar;
			}
			set
            {
				Connect(value);
			}
		}

		/// <summary>
		/// Determines if the control is connected to the native CommandBar object instance.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public bool IsConnected {
			// Probes the native object by reading InstanceId. If that throws, TryReconnect looks
			// the bar up again by its cached name, and the returned flag reflects that attempt.
			// Because most getters call this, reading a property can trigger a reconnect.
			get {
				if (isConnectedCommandBar) {
					try	{
						// The value is discarded; only whether the call throws matters.
						int _id = (CommandBarObj as ICommandBar).InstanceId;
					}
					catch {
						TryReconnect();
					}
				}
				return isConnectedCommandBar;
			}
		}

		/// <summary>
		/// Performs the same probe without reconnecting: it reports false on failure but leaves the
		/// flag set. Dispose and ReconnectControls use it so they don't start a lookup.
		/// </summary>
		internal bool _IsConnected {
			get {
				if (isConnectedCommandBar) {
					try	{
						int _id = (CommandBarObj as ICommandBar).InstanceId;
					}
					catch {
						return false;
					}
				}
				return isConnectedCommandBar;
			}
		}

		/// <summary>
		/// True only when the bar answers and its Controls collection can be read without throwing.
		/// </summary>
		internal bool IsCollectionExists {
			get {
				if (_IsConnected) {
					try {
						return commandBar.Controls != null;
					}
					catch {}
				}
				return false;
			}
		}
		#endregion

		#region private methods
		#region connect / disconnect methods
		/// <summary>
		/// Attaches to a command bar.
		/// </summary>
		protected virtual void Connect(object commandBar) {
			// Any previous native bar is disconnected and its COM reference released before
			// replacement. An object that does not cast to ICommandBar, including null, leaves the
			// component disconnected.
			if (this.commandBar != null) {
				Disconnect();
				Globals.ReleaseComObject(this.commandBar);
			}
			this.commandBar = commandBar as ICommandBar;
			if (this.commandBar != null) {
				isConnectedCommandBar = true;
			}
		}
		
		/// <summary>
		/// Detaches from a command bar.
		/// </summary>
		protected virtual void Disconnect() {
			isConnectedCommandBar = false;
		}

		#endregion
		/// <summary>
		/// Writes the bar name as the key's default value, the current update counter, and a flag
		/// value of 1 under the current-user key. Registry failures are swallowed.
		/// </summary>
		private void ApplyChanges(string regKey) {
			try {
				using(ADXRegistry reg = ADXRegistry.CurrentUser.CreateKey(regKey)) {
					if (reg.CurrentKey != null) {
						reg.CurrentKey.SetValue("", this.CommandBarName);
						reg.CurrentKey.SetValue("UpdateCounter", updateCounter);
						reg.CurrentKey.SetValue("InPublisherPresent", 1);
					}
				}
			}
			catch {}
		}
		/// <summary>
		/// Defaults to "changed": a missing key, a missing counter or a read error all return true.
		/// For example, a stored counter of 3 with updateCounter 3 returns false, while
		/// updateCounter 4 returns true.
		/// </summary>
		private bool IsKeyChanged(string regKey) {
			bool result = true;
			try {
				using(ADXRegistry reg = ADXRegistry.CurrentUser.CreateKey(regKey)) {
					if (reg.CurrentKey != null) {
						object tmp = reg.CurrentKey.GetValue("UpdateCounter", null);
						if (tmp != null)
							result = (Convert.ToInt32(reg.CurrentKey.GetValue("UpdateCounter")) != updateCounter);
					}
				}
			}
			catch {}
			return result;
		}
		/// <summary>
		/// Replays the cached settings onto a connected bar. Enabled is applied before Visible
		/// because the Visible setter reads Enabled, and positions still at -1 are left to the
		/// host.
		/// </summary>
		public virtual void UpdateCommandBarObj(ADXAddinModule addinModule) {
			if (addinModule != null)
				this.addinModule = addinModule;
			if (IsConnected) {
				// Assigning the cache through the property writes the native bar, and the setter
				// rewrites the same value into the cache.
				Enabled = enabled;
				if (Enabled)
					Visible = visible;
				Protection = protection;
				Position = position;
				if (commandBarLeft != -1)
					Left = commandBarLeft;
				if (commandBarTop != -1)
					Top = commandBarTop;
				if (rowIndex != -1)
					RowIndex = rowIndex;
			}
		}

		internal bool SetProperties(string regKey, bool forceUpdate) {
			// Settings live under regKey\CommandBars\<tag>. Temporary and forceUpdate
			// short-circuit, so the registry is read only for persistent bars without a forced
			// update. For example, a stored counter of 2 with updateCounter 2 gives false and
			// nothing is applied.
			bool IsChanged = ((Temporary) || (forceUpdate) || (IsKeyChanged(regKey + "\\CommandBars\\" + CommandBarTag)));
			if (IsChanged) {
				UpdateCommandBarObj(addinModule);
				// Only persistent bars record the applied counter, so a temporary bar is reapplied
				// on every call.
				if (!Temporary)
					ApplyChanges(regKey + "\\CommandBars\\" + CommandBarTag);
			}
			return IsChanged;
		}

		/// <summary>
		/// Walks the 1-based collection from Count down to 1, so deleting an item never shifts one
		/// still to be visited. Popups are emptied recursively before they are deleted, and any
		/// exception silently ends the walk.
		/// </summary>
		private void ClearLostControls(ICommandBarControls collection) {
			int i;
			try	{
				for (i = collection.Count; i > 0 ; i --) {
					if (collection[i].Type == MsoControlType.msoControlPopup) {
						try
						{
							ICommandBarPopup popup = collection[i] as ICommandBarPopup;
							if (popup.Controls != null)
								ClearLostControls(popup.Controls);
						}
						catch {}
					}
					collection[i].Delete(false);
				}
			}
			catch {}
		}
		/// <summary>
		/// Does nothing without an add-in module. The flag is cleared first, so BuiltIn is read
		/// directly from commandBar, because the property would now report false. The native bar is
		/// deleted only when the disconnect mode is user-closed and the bar is not built in.
		/// </summary>
		private void FinalizeCommandBar(bool deleteFromContainer) 
		{
			if (addinModule != null) 
			{
				Disconnect();
				if (addinModule.DisconnectMode == ADXDisconnectMode.adxUserClosed 
					&& !commandBar.BuiltIn)
				 {
					 if (deleteFromContainer)
						 addinModule.DeleteFromContainer(this);
					 if (IsCollectionExists)
						 ClearLostControls(commandBar.Controls);
					commandBar.Delete();
				}
			}
		}
		/// <summary>
		/// Finalizes only if the bar is connected, which may first reconnect it. The finally block
		/// always releases the native reference, while any exception still propagates to the
		/// caller.
		/// </summary>
		internal 
			virtual void Delete(bool deleteFromContainer) {
			try {
				if (IsConnected)
					FinalizeCommandBar(deleteFromContainer);
			}
			finally {
				CommandBarObj = null;
			}
		}
		/// <summary>
		/// Acts only when the add-in was closed by the user. Popups whose _Id is not 1 are located
		/// by _Id; other controls are located by tag. Each search tries this bar first, then the
		/// whole host.
		/// </summary>
		internal void UninstallControl(ADXCommandBarControl control) {
			if ((addinModule != null) && (addinModule.DisconnectMode == ADXDisconnectMode.adxUserClosed)) {
				if ((control is ADXCommandBarPopup) && (control._Id != 1)) {
					control.ControlObj = addinModule.FindControlObj(commandBar, MsoControlType.msoControlPopup, control._Id);
					if (control.ControlObj == null)
						control.ControlObj = addinModule.FindControlObj(control._ControlType, control._Id);
				}
				else {
					control.ControlObj = addinModule.FindControlObj(commandBar, control._ControlType, control._ControlTag);
					if (control.ControlObj == null)
						control.ControlObj = addinModule.FindControlObj(control._ControlType, control._ControlTag);
				}
				// Popups remove themselves and their children. Other controls are deleted only if
				// a native object was found.
				if (control is ADXCommandBarPopup)
					(control as ADXCommandBarPopup).Uninstall();
				else if (control.ControlObj != null)
					control.Delete(false);
			}
		}

		/// <summary>
		/// Re-locates the native bar by name, uninstalls the controls last to first, then deletes
		/// the bar.
		/// </summary>
		internal void Uninstall(bool deleteFromContainer) {
			if (addinModule != null) {
				CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
				for (int i = Controls.Count - 1; i >= 0; i --) {
					UninstallControl(Controls[i]);
				}
				Delete(deleteFromContainer);
			}
		}
		/// <summary>
		/// Changes only the cache, so the native bar is unaffected until UpdateCommandBarObj
		/// replays it.
		/// </summary>
		internal void SetVisible(bool state) {
			enabled = state;
			visible = state;
		}
		/// <summary>
		/// Rebinds each control to its native object after the bar has been located. Missing
		/// non-popup controls are recreated, popups recurse into their own children, and combo
		/// boxes are reinitialised once connected.
		/// </summary>
		internal void ReconnectControls() {
			bool newControlCreated = false;
			if (addinModule != null) {
				object controlObj = null;
				if (!_IsConnected)
					CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
				for (int i = 0; i < Controls.Count; i++) 
				{
					ADXCommandBarControl control = Controls[i];
					// Reset for every control, because only a control created in this pass should
					// skip the advanced-control refresh.
					newControlCreated = false;
					if ((control is ADXCommandBarPopup) && (control._Id != 1)) {
						controlObj = addinModule.FindControlObj(CommandBarObj, MsoControlType.msoControlPopup, control._Id);
						if (controlObj == null)
							controlObj = AddinModule.FindControlObj(MsoControlType.msoControlPopup, control._Id);
					}
					else {
						controlObj = addinModule.FindControlObj(CommandBarObj, control._ControlType, control._ControlTag);
						if (controlObj == null) {
							controlObj = addinModule.FindControlObj(control._ControlType, control._ControlTag);
							if (controlObj == null) {
								// After the control is added, the lookup is repeated within this
								// bar to obtain the newly created native object.
								AddinModule.InternalAddControl(control, this, null, true, false);
								controlObj = addinModule.FindControlObj(CommandBarObj, control._ControlType, control._ControlTag);
								newControlCreated = true;
							}
						}
					}
					if (control is ADXCommandBarPopup) 
					{
						control.AddinModule = AddinModule;
						control.ControlObj = controlObj;
						(control as ADXCommandBarPopup).ReconnectControls(this);						
					} 
					else 
					{
						if (control is ADXCommandBarAdvancedControl)
						{
							// An advanced control that was just created is not refreshed, and an
							// existing one is refreshed only if it holds a Control. This branch
							// never assigns ControlObj.
							if(!newControlCreated)
							{
								ADXCommandBarAdvancedControl myAdvancedControl = control as ADXCommandBarAdvancedControl;
								if (myAdvancedControl.Control != null) myAdvancedControl.UpdateControlObj(addinModule);
							}
						}
						else
						{
							control.AddinModule = AddinModule;
							control.ControlObj = controlObj;
							if ((control is ADXCustomCommandBarComboBox) && (control._IsConnected))
								(control as ADXCustomCommandBarComboBox).InitComboBox();
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only in Word. Combo boxes get the module and have their IsConnected read, with the
		/// result discarded, so only the getter's own work has any effect. Popups check their own
		/// children.
		/// </summary>
		internal void CheckControls() {
			if (addinModule != null) {
				if (AddinModule.HostType == ADXOfficeHostApp.ohaWord) {
					ADXCommandBarControl control;
					for (int i = 0; i < Controls.Count; i ++) {
						control = Controls[i];
						if (control is ADXCustomCommandBarComboBox) {
							control.AddinModule = AddinModule;
							bool _id = control.IsConnected;
						}
						else if (control is ADXCommandBarPopup)
							(control as ADXCommandBarPopup).CheckControls();
					}
				}
			}
		}

		/// <summary>
		/// Reached from IsConnected when the probe fails. Assigning through CommandBarObj releases
		/// the stale reference first, and a lookup that returns null leaves the bar disconnected.
		/// </summary>
		internal void TryReconnect() {
			try {
				// The stored name field is used rather than CommandBarName, which would read from
				// the stale bar. A failed lookup is swallowed and marks the bar disconnected.
				CommandBarObj = addinModule.FindCommandBarObj(commandBarName);
			}
			catch {
				Disconnect();
			}
		}
		#endregion
	}
#endregion
}
