using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing;
using System.Timers;

namespace ObroVik.VSTO {
#region OBDELIXWordAddin
	/// <summary>
	/// Allows you to write an application-level add-in.
	/// </summary>
	public class OBDELIXWordAddin : OBDELIXWordModule 
	{
		#region private fields
		private OBDELIXTaskPaneBeforeCreate_EventHandler onTaskPaneBeforeCreate;
		private OBDELIXTaskPaneAfterCreate_EventHandler onTaskPaneAfterCreate;
		private OBDELIXTaskPaneBeforeShow_EventHandler onTaskPaneBeforeShow;
		private OBDELIXTaskPaneAfterShow_EventHandler onTaskPaneAfterShow;
		private OBDELIXTaskPaneBeforeDestroy_EventHandler onTaskPaneBeforeDestroy;
		private OBDELIXRibbonBeforeCreate_EventHandler onRibbonBeforeCreate;
		private OBDELIXRibbonBeforeLoad_EventHandler onRibbonBeforeLoad;
		private OBDELIXRibbonLoaded_EventHandler onRibbonLoaded;
		private OBDELIXHostAfterAction_EventHandler onMailMergeDataSourceValidate2;

		#endregion

		#region public events
		/// <summary>
		/// Occurs before a new Task Pane is actually created.
		/// </summary>
		[OBDELIXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event OBDELIXTaskPaneBeforeCreate_EventHandler OnTaskPaneBeforeCreate 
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
		[OBDELIXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event OBDELIXTaskPaneAfterCreate_EventHandler OnTaskPaneAfterCreate 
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
		[OBDELIXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event OBDELIXTaskPaneBeforeShow_EventHandler OnTaskPaneBeforeShow 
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
		[OBDELIXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event OBDELIXTaskPaneAfterShow_EventHandler OnTaskPaneAfterShow 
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
		[OBDELIXBrowsable(true), Category("Custom Task Panes"), Description("")]
		public event OBDELIXTaskPaneBeforeDestroy_EventHandler OnTaskPaneBeforeDestroy 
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
		[OBDELIXBrowsable(true), Category("Ribbon UI"), Description(".")] 
		public event OBDELIXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate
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
		[OBDELIXBrowsable(true), Category("Ribbon UI"), Description("Occurs once, when the Ribbon markup file is about to be loaded.")] 
		public event OBDELIXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad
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
		[OBDELIXBrowsable(true), Category("Ribbon UI"), Description("Occurs once, when the Ribbon markup file is successfully loaded.")] 
		public event OBDELIXRibbonLoaded_EventHandler OnRibbonLoaded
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
		public event OBDELIXHostAfterAction_EventHandler MailMergeDataSourceValidate2 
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

		private bool disposed = false;

		#region Designer generated code
		/// <summary>
		/// Required for the Designer support.
		/// </summary>
		public OBDELIXWordAddin() 
		{
			// The parameterless constructor is used by the designer and sets automation mode; the
			// other constructor takes the host object directly.
			automationMode = true;
			InitializeComponent();
		}

		public OBDELIXWordAddin(object application):base(null) 
		{
			vstoApplication = application;
			// The host's Application object is read with late binding, so any object exposing an
			// Application field or property is accepted.
			applicationObject = application.GetType().InvokeMember("Application", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.GetProperty, null, application, null);
			InitializeComponent();
		}

		#region IDispose
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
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
			actionPanesCollection = new OBDELIXActionPaneCollection(this);
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets an action pane collection.
		/// </summary>
		[Browsable(false)]
		public override OBDELIXActionPaneCollection ActionPanes 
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
		public OBDELIXTaskPaneCollection TaskPanes
		{
			get
			{
				return taskPanesCollection;
			}
		}
		#endregion

		#region internal properties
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
		protected override void DoBeginInit() {
			int i;
			object _id;
			ICOMAddIn comAddIn = null;
			ICOMAddIns comAddins = null;
			// This registration runs only when HostVersion starts with "12." (Word 2007); for
			// every other version the method does nothing.
			if (Globals.IndexOfOBDELIXString(HostVersion, "12.") != 0) {
				try {
					_id = null;
					comAddins = applicationObject.GetType().InvokeMember("COMAddIns", BindingFlags.GetProperty, null, applicationObject, null) as ICOMAddIns;
					// The COMAddIns collection is 1-based. The loop stops at the first ProgId
					// match, and each item is released in finally whether or not it matched.
					for (i = 1; i <= comAddins.Count; i++) {
						comAddIn = null;
						try {
							_id = i;
							comAddIn = comAddins.Item(ref _id);
							if (Globals.CompareOBDELIXStrings(comAddIn.ProgId, addinProgID)) {
								// Exposing remoteModule through the Object property makes it
								// reachable by other code through this add-in's COMAddIn entry.
								comAddIn.Object = remoteModule;
								break;
							}
						}
						finally {
							if (comAddIn != null)
								Marshal.ReleaseComObject(comAddIn);
						}
					}
				}
				catch {}
				finally {
					if (comAddins != null)
						Marshal.ReleaseComObject(comAddins);
				}
			}
		}
		#endregion

		#region public properties
		/// <summary>
		/// Returns a Ribbons object that represents the existing Ribbons in your Word Add-In.
		/// </summary>
		[Browsable(true), Category("Ribbon UI"), Description("")]
		[TypeConverter(typeof(OBDELIXRibbonsWordConvertor))]
		[Editor(typeof(OBDELIXRibbonsWordEditor), typeof(UITypeEditor))]
		[DefaultValue(OBDELIXRibbons.msrNone)]
		public override OBDELIXRibbons StartFromScratch 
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
					// Handler exceptions are wrapped and routed to DoError instead of reaching the
					// host.
					DoError(this, OBDELIXExternalException.Wrap(exception));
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
					DoError(this, OBDELIXExternalException.Wrap(exception));
				}
			}
		}

		internal override void DoRibbonBeforeLoad(string ribbonId, ref string xmlText) 
		{
			if (onRibbonBeforeLoad != null) 
			{
				try 
				{
					OBDELIXRibbonBeforeLoadEventArgs ribbonLoadArgs = new OBDELIXRibbonBeforeLoadEventArgs(ribbonId, xmlText);
					onRibbonBeforeLoad(this, ribbonLoadArgs);
					// Handlers may replace the ribbon XML. If a handler throws, the caller's text
					// is kept.
					xmlText = ribbonLoadArgs.Xml;
				}
				catch (Exception exception) 
				{
					DoError(this, OBDELIXExternalException.Wrap(exception));
				}
			}
		}

		internal override void DoTaskPaneBeforeCreate(OBDELIXTaskPane pane, OBDELIXTaskPaneCreateEventArgs ctpCreateArgs) 
		{
			try 
			{
				if (onTaskPaneBeforeCreate != null) 
				{
					// Updates are locked only while handlers run; finally always unlocks, even
					// when no handler is attached or a handler throws.
					pane.LockUpdates = true;
					onTaskPaneBeforeCreate(pane, ctpCreateArgs);
				}
			}
			catch (Exception exception) 
			{
				DoError(this, OBDELIXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		internal override void DoTaskPaneAfterCreate(OBDELIXTaskPane pane, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance, object control) 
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
				DoError(this, OBDELIXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		internal override void DoTaskPaneBeforeShow(OBDELIXTaskPane pane, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance) 
		{
			try 
			{
				if (onTaskPaneBeforeShow != null) 
				{
					pane.LockUpdates = true;
					OBDELIXTaskPaneShowEventArgs ctpShowArgs = new OBDELIXTaskPaneShowEventArgs(false, instance);
					onTaskPaneBeforeShow(pane, ctpShowArgs);
					// The pane is shown unless a handler cancels. Because this line follows the
					// handler call, a handler exception leaves the visibility unchanged.
					instance.Visibility = !ctpShowArgs.Cancel;
				}
			}
			catch (Exception exception) 
			{
				DoError(this, OBDELIXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		internal override void DoTaskPaneAfterShow(OBDELIXTaskPane pane, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance) 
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
				DoError(this, OBDELIXExternalException.Wrap(exception));
			}
		}
		internal override void DoTaskPaneBeforeDestroy(OBDELIXTaskPane pane, OBDELIXTaskPane.OBDELIXCustomTaskPaneInstance instance) 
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
				DoError(this, OBDELIXExternalException.Wrap(exception));
			}
			finally
			{
				pane.LockUpdates = false;
			}
		}
		
		internal override void DoMailMergeDataSourceValidate2(object doc, ref bool handled) 
		{
			if (onMailMergeDataSourceValidate2 != null) 
			{
				try 
				{
					OBDELIXHostAfterActionEventArgs ahaArgs = new OBDELIXHostAfterActionEventArgs(doc, handled);
					onMailMergeDataSourceValidate2(this, ahaArgs);
					// The handled flag is written back only when the handlers finish; an exception
					// leaves it as the host passed it.
					handled = ahaArgs.Success;
				}
				catch (Exception exception) 
				{
					DoError(this, OBDELIXExternalException.Wrap(exception));
				}
			}
		}
		#endregion
	}
#endregion

#region OBDELIXCommandBar
	/// <summary>
	/// Represents a command bar.
	/// </summary>
	[ToolboxBitmap(typeof(OBDELIXCommandBar), "CommandBar.bmp"),
	DesignTimeVisible(true), ToolboxItem(false), ComVisible(false),
	Designer(typeof(OBDELIXCommandBarDesigner))]
	public class OBDELIXCommandBar: Component {
		#region private fields
		private OBDELIXCommandBarControlCollection controls;
		private bool disposed = false;
		private Container components = null;
		private ICommandBar commandBar = null;
		private bool enabled = true;
		private OBDELIXMsoBarPosition position = OBDELIXMsoBarPosition.obdelixMsoBarFloating;
		private bool temporary = false;
		private int commandBarLeft = -1;
		private string commandBarName = "";
		private OBDELIXMsoBarProtection protection = OBDELIXMsoBarProtection.obdelixMsoBarNoProtection;
		private int commandBarTop = -1;
		private int rowIndex = -1;
		private bool visible = true;
		private bool adaptiveMenu = false;
		private string commandBarNameLocal = "";
		private string context = "";
		private int height = 0;
		private int width = 0;
		private int updateCounter = 0;
		private bool isConnectedCommandBar = false;
		private string description = "";
		private OBDELIXAddinModule addinModule = null;
		private string commandBarTag = "";
		#endregion

		#region Designer generated code
		/// <summary>
		/// Required for the Designer support.
		/// </summary>
		/// <param name="container"></param>
		public OBDELIXCommandBar(IContainer container):base() {
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Required by the OBDELIXRemote class.
		/// </summary>
		public OBDELIXCommandBar():base() {
			InitializeComponent();
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			controls = new OBDELIXCommandBarControlCollection(this);
			commandBarTag = Guid.NewGuid().ToString();
		}

		#region IDispose
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (!disposed) {
					disposed = true;
					try {
						controls.Dispose();
						// The internal check is used here so that disposing never starts a
						// reconnect lookup.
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

		[Browsable(false), DefaultValue(0)]
		public int UpdateCounter {
			get {
				return updateCounter;
			}
			set {
				updateCounter = value;
			}
		}

		internal OBDELIXAddinModule AddinModule{
			get {
				return addinModule;
			}
			set {
				addinModule = value;
				// The module is pushed down to every control so that later lookups and deletes
				// reach the host.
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
				// Null and empty tags are rejected, so the GUID assigned at construction stays as
				// the registry subkey.
				if ((value != string.Empty) && (value != null))
					commandBarTag = value;
			}
		}
		/// <summary>
		/// The horizontal position of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(-1), Description("The horizontal position of the command bar.")]
		public int Left {
			get	{
				if (IsConnected)
					return commandBar.Left;
				else
					return commandBarLeft;
			}
			set {
				try {
					// Values below -1 are ignored; -1 is kept as the "unset" marker that
					// UpdateCommandBarObj skips.
					if (value >= -1) {
						if (IsConnected)
							commandBar.Left = value;
						// The local copy is updated even when disconnected, so the value is
						// applied once a bar connects. If the native assignment throws, the local
						// copy is left unchanged.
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
		TypeConverter(typeof(OBDELIXForCheckingPurposesConverter)),
		Description("A name of the command bar.")]
		public string CommandBarName {
			get	{
				if (IsConnected)
					return commandBar.Name;
				else
					return commandBarName;
			}
			set {
				// Null and empty names are ignored, keeping the name that TryReconnect and
				// Uninstall use to find the bar.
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
		public OBDELIXCommandBarControlCollection Controls {
			get {
				return controls;
			}
		}

		/// <summary>
		/// Returns a value that represents the type of a command bar.
		/// </summary>
		[Browsable(false)]
		public OBDELIXMsoBarType Type_ {
			get	{
				if (IsConnected)
					return commandBar.Type;
				else
					return OBDELIXMsoBarType.obdelixMsoBarTypeNormal;
			}
		}
		
		/// <summary>
		/// A position of the command bar.
		/// </summary>
		[Browsable(true), DefaultValue(OBDELIXMsoBarPosition.obdelixMsoBarFloating), Description("A position of the command bar.")]
		public OBDELIXMsoBarPosition Position {
			get {
				if (IsConnected)
					return commandBar.Position;
				else
					return position;
			}
			set {
				// A bar holding an advanced control cannot become a popup or menu bar; the
				// assignment is silently ignored.
				if (((value == OBDELIXMsoBarPosition.obdelixMsoBarPopup) || (value == OBDELIXMsoBarPosition.obdelixMsoBarMenuBar)) && IsAdvancedControlExists())
					return;
				try {
					if (IsConnected)
						commandBar.Position = value;
					position = value;
				}
				catch {}
			}
		}
		private bool IsAdvancedControlExists() {
			foreach (OBDELIXCommandBarControl item in Controls)
				if (item is OBDELIXCommandBarAdvancedControl)
					return true;
			return false;
		}
		/// <summary>
		/// Returns or sets the way a command bar is protected from user customization.
		/// </summary>
		[Browsable(true), DefaultValue(OBDELIXMsoBarProtection.obdelixMsoBarNoProtection), Description("Returns or sets the way a command bar is protected from user customization.")]
		public OBDELIXMsoBarProtection Protection {
			get	{
				if (IsConnected)
					return commandBar.Protection;
				else
					return protection;
			}
			set {
				// A bar holding an advanced control only accepts the no-change-dock protection;
				// any other value is ignored.
				if ((value != OBDELIXMsoBarProtection.obdelixMsoBarNoChangeDock) && (IsAdvancedControlExists()))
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
				temporary = value;
				// Child controls inherit the bar's temporary flag each time it is set.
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
			get {
				// A failing InstanceId read means the held COM reference has gone stale, so
				// TryReconnect looks the bar up again by its stored name; the result reflects
				// whether that lookup succeeded.
				if (isConnectedCommandBar) {
					try	{
						int _id = (CommandBarObj as ICommandBar).InstanceId;
					}
					catch {
						TryReconnect();
					}
				}
				return isConnectedCommandBar;
			}
		}

		internal bool _IsConnected {
			get {
				// Unlike IsConnected, a stale reference here reports false without trying to
				// reconnect, so callers on the teardown path never trigger a fresh lookup.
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
			// Any previous native bar is disconnected and its COM reference released before the
			// new one is stored. Passing null therefore works as a full release.
			if (this.commandBar != null) {
				Disconnect();
				Marshal.ReleaseComObject(this.commandBar);
			}
			this.commandBar = commandBar as ICommandBar;
			if (this.commandBar != null) {
				// Only a value that casts to ICommandBar marks the component connected. Any other
				// object leaves commandBar null and the connected flag unchanged.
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
		private void ApplyChanges(string regKey) {
			try {
				using(OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey(regKey)) {
					if (reg.CurrentKey != null) {
						// The default value stores the bar name; UpdateCounter is what
						// IsKeyChanged later compares against.
						reg.CurrentKey.SetValue("", this.CommandBarName);
						reg.CurrentKey.SetValue("UpdateCounter", updateCounter);
						reg.CurrentKey.SetValue("InPublisherPresent", 1);
					}
				}
			}
			catch {}
		}
		private bool IsKeyChanged(string regKey) {
			// The result defaults to true, so a missing key, a missing UpdateCounter value or any
			// registry failure counts as changed and forces an update.
			bool result = true;
			try {
				using(OBDELIXRegistry reg = OBDELIXRegistry.CurrentUser.CreateKey(regKey)) {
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
		public virtual void UpdateCommandBarObj(OBDELIXAddinModule addinModule) {
			if (addinModule != null)
				this.addinModule = addinModule;
			if (IsConnected) {
				// Enabled is applied before Visible because the Visible setter forces false while
				// the bar is disabled.
				Enabled = enabled;
				if (Enabled)
					Visible = visible;
				Protection = protection;
				Position = position;
				// A value of -1 means "not set", so the host's own placement is kept for that
				// coordinate.
				if (commandBarLeft != -1)
					Left = commandBarLeft;
				if (commandBarTop != -1)
					Top = commandBarTop;
				if (rowIndex != -1)
					RowIndex = rowIndex;
			}
		}

		internal bool SetProperties(string regKey, bool forceUpdate) {
			// Temporary bars are always reapplied, since nothing about them is kept in the
			// registry; persistent bars are reapplied only when forced or when the stored
			// UpdateCounter differs from this one.
			bool IsChanged = ((Temporary) || (forceUpdate) || (IsKeyChanged(regKey + "\\CommandBars\\" + CommandBarTag)));
			if (IsChanged) {
				UpdateCommandBarObj(addinModule);
				// The registry is written only after UpdateCommandBarObj, so a bar whose
				// properties were never pushed is not marked as current.
				if (!Temporary)
					ApplyChanges(regKey + "\\CommandBars\\" + CommandBarTag);
			}
			return IsChanged;
		}

		private void ClearLostControls(ICommandBarControls collection) {
			int i;
			try	{
				// This walks backwards from Count down to 1 because the collection is 1-based and
				// each Delete shifts later items; walking forwards would skip every other control.
				for (i = collection.Count; i > 0 ; i --) {
					// Popups are emptied recursively before the popup itself is deleted.
					if (collection[i].Type == MsoControlType.msoControlPopup) {
						try
						{
							ICommandBarPopup popup = collection[i] as ICommandBarPopup;
							if (popup.Controls != null)
								ClearLostControls(popup.Controls);
						}
						catch {}
					}
					// This call is outside the inner try, so a failure here ends the whole loop
					// through the outer catch, leaving the remaining controls in place.
					collection[i].Delete(false);
				}
			}
			catch {}
		}
		private void FinalizeCommandBar(bool deleteFromContainer) 
		{
			if (addinModule != null) 
			{
				// Disconnect runs first, so later IsConnected checks return false, but commandBar
				// still holds the COM reference used below.
				Disconnect();
				// The native bar is deleted only when the user closed the add-in and the bar is
				// not built in; on any other disconnect it stays in the host and only the managed
				// link is dropped.
				if (addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelixUserClosed 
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
		internal 
			virtual void Delete(bool deleteFromContainer) {
			try {
				if (IsConnected)
					FinalizeCommandBar(deleteFromContainer);
			}
			finally {
				// This sits in finally, so the reference is always cleared and released even when
				// finalization throws.
				CommandBarObj = null;
			}
		}
		internal void UninstallControl(OBDELIXCommandBarControl control) {
			if ((addinModule != null) && (addinModule.DisconnectMode == OBDELIXDisconnectMode.obdelixUserClosed)) {
				// A popup with an _Id other than 1 is located by _Id; every other control is
				// located by its tag, first on this bar and then anywhere in the host.
				if ((control is OBDELIXCommandBarPopup) && (control._Id != 1)) {
					control.ControlObj = addinModule.FindControlObj(commandBar, MsoControlType.msoControlPopup, control._Id);
					if (control.ControlObj == null)
						control.ControlObj = addinModule.FindControlObj(control._ControlType, control._Id);
				}
				else {
					control.ControlObj = addinModule.FindControlObj(commandBar, control._ControlType, control._ControlTag);
					if (control.ControlObj == null)
						control.ControlObj = addinModule.FindControlObj(control._ControlType, control._ControlTag);
				}
				if (control is OBDELIXCommandBarPopup)
					(control as OBDELIXCommandBarPopup).Uninstall();
				else if (control.ControlObj != null)
					control.Delete(false);
			}
		}

		internal void Uninstall(bool deleteFromContainer) {
			if (addinModule != null) {
				CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
				// Controls are walked from last to first.
				for (int i = Controls.Count - 1; i >= 0; i --) {
					UninstallControl(Controls[i]);
				}
				Delete(deleteFromContainer);
			}
		}
		internal void SetVisible(bool state) {
			enabled = state;
			visible = state;
		}
		internal void ReconnectControls() {
			bool newControlCreated = false;
			if (addinModule != null) {
				object controlObj = null;
				// A missing native bar is looked up by name before controls are matched against
				// it.
				if (!_IsConnected)
					CommandBarObj = addinModule.FindCommandBarObj(CommandBarName);
				// Only the first control is reconnected here.
				if (Controls.Count > 0) 
				{
					OBDELIXCommandBarControl control = Controls[0];
					if ((control is OBDELIXCommandBarPopup) && (control._Id != 1)) {
						controlObj = addinModule.FindControlObj(CommandBarObj, MsoControlType.msoControlPopup, control._Id);
						if (controlObj == null)
							controlObj = AddinModule.FindControlObj(MsoControlType.msoControlPopup, control._Id);
					}
					else {
						controlObj = addinModule.FindControlObj(CommandBarObj, control._ControlType, control._ControlTag);
						if (controlObj == null) {
							controlObj = addinModule.FindControlObj(control._ControlType, control._ControlTag);
							if (controlObj == null) {
								// When the control exists nowhere in the host it is recreated,
								// then looked up again on this bar.
								AddinModule.InternalAddControl(control, this, null, true, false);
								controlObj = addinModule.FindControlObj(CommandBarObj, control._ControlType, control._ControlTag);
								newControlCreated = true;
							}
						}
					}
					if (control is OBDELIXCommandBarPopup) 
					{
						control.AddinModule = AddinModule;
						control.ControlObj = controlObj;
						(control as OBDELIXCommandBarPopup).ReconnectControls(this);						
					} 
					else 
					{
						if (control is OBDELIXCommandBarAdvancedControl)
						{
							// An advanced control that was just recreated skips UpdateControlObj.
							if(!newControlCreated)
							{
								OBDELIXCommandBarAdvancedControl myAdvancedControl = control as OBDELIXCommandBarAdvancedControl;
								if (myAdvancedControl.Control != null) myAdvancedControl.UpdateControlObj(addinModule);
							}
						}
						else
						{
							control.AddinModule = AddinModule;
							control.ControlObj = controlObj;
							if ((control is OBDELIXCustomCommandBarComboBox) && (control._IsConnected))
								(control as OBDELIXCustomCommandBarComboBox).InitComboBox();
						}
					}
				}
			}
		}

		internal void CheckControls() {
			if (addinModule != null) {
				if (AddinModule.HostType == OBDELIXOfficeHostApp.ohaWord) {
					OBDELIXCommandBarControl control;
					for (int i = 0; i < Controls.Count; i ++) {
						control = Controls[i];
						if (control is OBDELIXCustomCommandBarComboBox) {
							control.AddinModule = AddinModule;
							// Reading IsConnected is kept only for its side effects on the combo
							// box connection.
							bool _id = control.IsConnected;
						}
						else if (control is OBDELIXCommandBarPopup)
							(control as OBDELIXCommandBarPopup).CheckControls();
					}
				}
			}
		}

		internal void TryReconnect() {
			try {
				// The stored name field is used rather than CommandBarName, which would read from
				// the stale bar. Lookup failures are swallowed and leave the state as it was.
				CommandBarObj = addinModule.FindCommandBarObj(commandBarName);
			}
			catch {}
		}
		#endregion
	}
#endregion
}
