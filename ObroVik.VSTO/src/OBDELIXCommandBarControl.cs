/*
 * Wraps one host command bar control as a designer component that keeps each property in two
 * places. A private field holds the value while no COM control is attached, and the live control
 * holds it once Connect has attached one. Getters read the live control when IsConnected is true
 * and the field otherwise. Setters write the live control when connected, then the field, and
 * swallow COM failures. UpdateControlObj pushes the stored fields onto an attached control and
 * moves it to the position given by Before, BeforeID or AfterID. UpdateProperties compares an
 * UpdateCounter saved under a per-control registry key to decide whether that push is needed, then
 * records the counter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using ObroVik.OL;

#pragma warning disable 1591
namespace ObroVik.VSTO {

	/// <summary>
	/// OBDELIX VSTO CommandBars - Wraps the MSO CommandBarControl object (root for all controls).
	/// </summary>
    [ComVisible(false)]
    [Designer(typeof(ADXCommandBarControlDesigner))]
    [ToolboxItem(false),DesignTimeVisible(false)]
	public class ADXCommandBarControl: System.ComponentModel.Component
    {
        #region Fields
        /// <summary>
        /// Guards Dispose so that the collection removal and the COM release run only on the first
        /// disposing call.
        /// </summary>
        private bool disposed = false;
        
		/// <summary>
		/// Live COM control. It stays null until Connect receives an object implementing
		/// ICommandBarControl. After Disconnect it can still be non-null, so isConnectedControl,
		/// not this reference, tells whether it is in use.
		/// </summary>
		private ICommandBarControl control = null;
		
		private MsoControlOLEUsage oleUsage = MsoControlOLEUsage.msoControlOLEUsageNeither;
		
		private ADXOlExplorerItemTypes olExplItemTypes =
            ADXOlExplorerItemTypes.olMailItem;
		
		private ADXOlInspectorItemTypes olInspItemTypes
			= ADXOlInspectorItemTypes.olMail;

		private ADXOLItemTypeAction olItemTypeAction =
            ADXOLItemTypeAction.adxOlActionNone;

		private int height = 0;

		private string onAction = "";

		private string tag = "";

		private int width = 0;

		/// <summary>
		/// Identity used to find this control again in the host. InitializeComponent gives each
		/// instance a new GUID string, UpdateOfficeTag writes it to the control's Tag, and
		/// UpdateProperties and TryReconnect use it as the registry subkey name and the lookup key.
		/// </summary>
		private string officeTag = "";

		/// <summary>
		/// UpdateProperties compares this with the value saved in the registry; a difference makes
		/// it push the stored fields onto the live control again.
		/// </summary>
		private int updateCounter = 0;

        private bool temporary = false;

		/// <summary>
		/// Starts at 1, and the Id setter accepts only values of 1 or more.
		/// </summary>
		private int id = 1;

		/// <summary>
		/// Owning collection, set through SetCollection. Its Owner, a command bar or a popup,
		/// decides which bar the control is moved on and whether Temporary is forced on.
		/// </summary>
		private ADXBaseControlCollection collection = null;

		/// <summary>
		/// At most one of before, beforeID and afterID is non-zero, because each position setter
		/// clears the other two. Zero means no repositioning.
		/// </summary>
		private int before = 0;

		private ADXAddinModule addinModule = null;

		private int beforeID = 0;

		private int afterID = 0;

		private string caption = "";

		private bool beginGroup = false;

		private string descriptionText = "";

		private bool enabled = true;

		private int helpContextId = 0;

		private string helpFile = "";

		private string parameter = "";

		private int priority = 0;

		private string tooltipText = "";

		private bool visible = true;

		/// <summary>
		/// Set by Connect when a control of the right interface arrives and cleared by Disconnect.
		/// IsConnected probes the live control before trusting this flag.
		/// </summary>
		protected bool   isConnectedControl = false;

        protected System.ComponentModel.Container components = null;
        #endregion

        #region constructors and destructors
        /// <summary>
        /// Registers with the container before InitializeComponent, so both constructors end with a
        /// fresh officeTag GUID.
        /// </summary>
        public ADXCommandBarControl(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
        }        
		
        public ADXCommandBarControl()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            // Detaches from the owning collection and releases the COM control only once. Later
            // calls go straight to the base Dispose.
            if (disposing && !disposed)
            {
                disposed = true;
                if (collection != null)
                    collection.Remove(this);
                if (control != null)
                    Globals.ReleaseComObject(control);
            }

            base.Dispose(disposing);
		}

		/// <summary>
		/// A ControlTag assigned later through its setter, for example by designer-generated code,
		/// replaces the GUID generated here.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            officeTag = System.Guid.NewGuid().ToString();
		}
		#endregion

        #region public properties

        /// <summary>
        /// A counter of the properties changes.
        /// </summary>
        /// 
        [System.ComponentModel.DefaultValue(0), System.ComponentModel.Browsable(false)]
        public int UpdateCounter
        {
            get
            {
                return (int)updateCounter;
            }
            set
            {
                updateCounter = value;
            }
        }

        internal virtual ADXAddinModule AddinModule
        {
            get
            {
                return addinModule;
            }
            set
            {
                addinModule = value;
            }
        }

        /// <summary>
        /// Sets the position of the new control on the command bar using the control's IDj.
        /// </summary>
        ///
        [Description("Indicates the position of the new control on the command bar.")]
        [Category("Position"), RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(0), Browsable(true)]
        public int BeforeID
        {
            get
            {
                return beforeID;
            }
            // Negative values are ignored. Any accepted value, including zero, clears Before and
            // AfterID, so BeforeID = 0 removes all positioning. Example: Before = 3 then BeforeID
            // = 5 leaves before 0 and beforeID 5.
            set
            {
                if (value >= 0)
                {
                    afterID = 0;
                    before = 0;
                    beforeID = value;
                }
            }
        }

        /// <summary>
        /// Sets the position of the new control on the command bar using the control's IDj.
        /// </summary>
        ///
        [Description("Indicates the position of the new control on the command bar.")]
        [Category("Position"), RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(0), Browsable(true)]
        public int AfterID
        {
            get
            {
                return afterID;
            }
            // Same rule as BeforeID. A non-negative value clears Before and BeforeID, and
            // UpdateControlObj places the control just after the control with this Id.
            set
            {
                if (value >= 0)
                {
                    before = 0;
                    beforeID = 0;
                    afterID = value;
                }
            }
        }

        /// <summary>
        /// Sets the position of the new control on the command bar using the control's index.
        /// </summary>
        ///
        [Description("Indicates the position of the new control on the command bar.")]
        [Category("Position"), RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(0), Browsable(true)]
        public int Before
        {
            get
            {
                return before;
            }
            // Same rule as BeforeID, but the value is a 1-based slot on the bar rather than a
            // control Id.
            set
            {
                if (value >= 0)
                {
                    beforeID = 0;
                    afterID = 0;
                    before = value;
                }
            }
        }

        /// <summary>
        /// Returns or sets whether command bar control appears at the beginning of a group of controls.
        /// </summary>
        ///
        [Description("Specifies that command bar control will appear at the beginning of a group of controls.")]
        [DefaultValue(false), Browsable(true)]
        public bool BeginGroup
        {
            get
            {
                if (IsConnected)
                    return control.BeginGroup;
                else
                    return beginGroup;
            }
            // The live control is written first. If that throws, the empty catch also skips the
            // field assignment, so stored and live values stay as they were. The plain read-write
            // setters below follow this pattern.
            set
            {
                try
                {
                    if (IsConnected)
                        control.BeginGroup = value;
                    beginGroup = value;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The underscore-prefixed internal accessors read and write only the stored field, never
        /// the live control. They therefore return the pending value and skip the connection probe.
        /// </summary>
        internal bool _BeginGroup
        {
            get
            {
                return beginGroup;
            }
            set
            {
                beginGroup = value;
            }
        }

        /// <summary>
        /// Returns whether a command bar control is built-in.
        /// </summary>
        /// 
        [System.ComponentModel.Browsable(false)]
        public virtual bool BuiltIn
        {
            // A control that is not connected is reported as not built-in.
            get
            {
                if (IsConnected)
                    return control.BuiltIn;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns or sets the caption text for a command bar control.
        /// </summary>
        ///
        [Description("Returns or sets the caption text for a command bar control.")]
        [DefaultValue(""), Browsable(true)]
        public virtual string Caption
        {
            get
            {
                if (IsConnected)
                    return control.Caption;
                else
                    return caption;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.Caption = value;
                    caption = value;
                }
                catch
                {
                }
            }
        }

        internal string _Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

        /// <summary>
        /// Returns the reference to the command bar control.
        /// </summary>
        /// 
        [System.ComponentModel.DefaultValue((string)null), Browsable(false)]
        public virtual object ControlObj
        {
            get
            {
                return this.control;
            }
            // Assigning routes through Connect, so assigning null releases the current control and
            // leaves the wrapper disconnected.
            set
            {
                Connect(value);
            }
        }

        /// <summary>
        /// Returns or sets the description for a command bar control.
        /// </summary>
        ///
        [Description("Returns or sets the description for a command bar control.")]
        [DefaultValue(""), Browsable(true)]
        public string DescriptionText
        {
            get
            {
                if (IsConnected)
                    return control.DescriptionText;
                else
                    return descriptionText;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.DescriptionText = value;
                    descriptionText = value;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Specifies the types of the Outlook Explorer items in which the component will be enabled.
        /// </summary>
        ///
        [Description("")]
        [DefaultValue(ADXOlExplorerItemTypes.olMailItem), Browsable(true)]
        [TypeConverter(typeof(ADXOlExplorerItemTypesConvertor)), Editor(typeof(ADXOlExplorerItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ADXOlExplorerItemTypes OlExplorerItemTypes
        {
            get
            {
                return olExplItemTypes;
            }
            set
            {
                olExplItemTypes = value;
            }
        }

        /// <summary>
        /// Specifies the types of the Outlook Inspector items in which the component will be enabled.
        /// </summary>
        ///
        [Description("")]
        [DefaultValue(ADXOlInspectorItemTypes.olMail), Browsable(true)]
        [TypeConverter(typeof(ADXOlInspectorItemTypesConvertor)), Editor(typeof(ADXOlInspectorItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ADXOlInspectorItemTypes OlInspectorItemTypes
        {
            get
            {
                return olInspItemTypes;
            }
            set
            {
                olInspItemTypes = value;
            }
        }

        /// <summary>
        /// Specifies the action disabled for the specified types of the Outlook Explorer/Inspector items.
        /// </summary>
        ///
        [Description("")]
        [DefaultValue(ADXOLItemTypeAction.adxOlActionNone), Browsable(true)]
        public ADXOLItemTypeAction OlItemTypeAction
        {
            get
            {
                return olItemTypeAction;
            }
            set
            {
                olItemTypeAction = value;
            }
        }
        
        internal string _DescriptionText
        {
            get
            {
                return descriptionText;
            }
            set
            {
                descriptionText = value;
            }
        }

        /// <summary>
        /// Returns or sets whether a command bar control is enabled.
        /// </summary>
        ///
        [Description("Enables or disables the control.")]
        [DefaultValue(true), Browsable(true)]
        public bool Enabled
        {
            get
            {
                if (IsConnected)
                    return control.Enabled;
                else
                    return enabled;
            }
            // The live control is touched only when the value actually differs. The width is then
            // raised by one and lowered by one, so the net width is unchanged.
            set
            {
                try
                {
                    if (IsConnected)
                        if (control.Enabled != value)
                        {
                            control.Enabled = value;
                            control.Width += 1;
                            control.Width -= 1;
                        }
                    enabled = value;
                }
                catch
                {
                }
            }
        }

        internal bool _Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
        
        /// <summary>
        /// Returns or sets the height of command bar controls.
        /// </summary>
        ///
        [Description("Returns or sets the height of command bar controls.")]
        [DefaultValue(0), Browsable(true)]
        public int Height
        {
            get
            {
                if (IsConnected)
                    return control.Height;
                else
                    return height;
            }
            // Negative heights are ignored in both places. Zero is stored, but UpdateControlObj
            // treats a zero height as not set and does not push it.
            set
            {
                try
                {
                    if (value >= 0)
                    {
                        if (IsConnected)
                            control.Height = value;
                        height = value;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns or sets the Help context Id number for the Help topic.
        /// </summary>
        ///
        [Description("Returns or sets the Help context Id number for the Help topic.")]
        [DefaultValue(0), Browsable(true)]
        public virtual int HelpContextID
        {
            get
            {
                if (IsConnected)
                    return control.HelpContextId;
                else
                    return helpContextId;
            }
            // Negative ids are ignored. Unlike Height, UpdateControlObj pushes this value even
            // when it is zero.
            set
            {
                try
                {
                    if (value >= 0)
                    {
                        if (IsConnected)
                            control.HelpContextId = value;
                        helpContextId = value;
                    }
                }
                catch
                {
                }
            }
        }

        internal int _HelpContextID
        {
            get
            {
                return helpContextId;
            }
            set
            {
                helpContextId = value;
            }
        }

        /// <summary>
        /// Returns or sets a file name for the Help topic.
        /// </summary>
        ///
        [Description("Returns or sets a file name for the Help topic.")]
        [DefaultValue(""), Browsable(true)]
        public virtual string HelpFile
        {
            get
            {
                if (IsConnected)
                    return control.HelpFile;
                else
                    return helpFile;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.HelpFile = value;
                    helpFile = value;
                }
                catch
                {
                }
            }
        }

        internal string _HelpFile
        {
            get
            {
                return helpFile;
            }
            set
            {
                helpFile = value;
            }
        }

        /// <summary>
        /// The reference to the command bar control.
        /// </summary>
        ///
        [DefaultValue(1), Browsable(true)]
        public virtual int Id
        {
            get
            {
                if (IsConnected)
                    return control.Id;
                else
                    return id;
            }
            // Values below 1 are ignored. The setter never writes the live control, so the stored
            // id reaches only code that reads _Id, such as ApplyChanges.
            set
            {
                if (value >= 1)
                {
                    id = value;
                }
            }
        }

        internal int _Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Returns the reference to command bar controls.
        /// </summary>
        ///
        [Browsable(false)]
        public int Index
        {
            // Disconnected controls report index 0; connected host positions start at 1.
            get
            {
                if (IsConnected)
                    return control.Index;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns whether an priority was dropped.
        /// </summary>
        /// 
        [Browsable(false)]
        public bool IsPriorityDropped
        {
            get
            {
                if (IsConnected)
                    return control.IsPriorityDropped;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the left position of the top-left corner of the command bar control, in pixels.
        /// </summary>
        ///
        [Browsable(false)]
        public int Left
        {
            get
            {
                if (IsConnected)
                    return control.Left;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns or sets the method of displaying an OLE object when the control is selected.
        /// </summary>
        ///
        [DefaultValue(MsoControlOLEUsage.msoControlOLEUsageNeither), Browsable(false)]
        public virtual object OLEUsage
        {
            get
            {
                if (IsConnected)
                    return control.OLEUsage;
                else
                    return oleUsage;
            }
            // The value is cast to MsoControlOLEUsage. A value of another type throws
            // InvalidCastException, which the empty catch absorbs, leaving the field unchanged.
            set
            {
                try
                {
                    if (IsConnected)
                        control.OLEUsage = (MsoControlOLEUsage)value;
                    oleUsage = (MsoControlOLEUsage)value;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns or sets the name of the add-in's DLL file.
        /// </summary>
        ///
        [Browsable(false)]
        [DefaultValue("")]
        public virtual string OnAction
        {
            get
            {
                if (IsConnected)
                    return control.OnAction;
                else
                    return onAction;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.OnAction = value;
                    onAction = value;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// An additional property that is similar to the ControlTag property value.
        /// </summary>
        ///
        [Description("An additional property that is similar to the ControlTag property value.")]
        [DefaultValue(""), Browsable(true)]
        public string Parameter
        {
            get
            {
                if (IsConnected)
                    return control.Parameter;
                else
                    return parameter;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.Parameter = value;
                    parameter = value;
                }
                catch
                {
                }
            }
        }

        internal string _Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }

        /// <summary>
        /// Returns the parent object for command bar controls.
        /// </summary>
        ///
        [Browsable(false)]
        public object ParentObj
        {
            get
            {
                if (IsConnected)
                    return control.Parent;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns or sets the priority of a command bar control.
        /// </summary>
        ///
        [Description("Returns or sets the priority of a command bar control.")]
        [DefaultValue(0), Browsable(true)]
        public int Priority
        {
            get
            {
                if (IsConnected)
                    return control.Priority;
                else
                    return priority;
            }
            set
            {
                try
                {
                    if (value >= 0)
                    {
                        if (IsConnected)
                            control.Priority = value;
                        priority = value;
                    }
                }
                catch
                {
                }
            }
        }

        internal int _Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// Gets a value that stores additional information about the component.
        /// </summary>
        ///
        [Description("Gets or sets the component tag.")]
        [DefaultValue(""), Browsable(true)]
        public string Tag
        {
            // Kept only in the wrapper and never sent to the host. The host-side Tag is
            // ControlTag.
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Returns or sets the text displayed in a command bar control's ToolTip.
        /// </summary>
        ///
        [Description("Gets or sets the text displayed in a command bar control's ToolTip.")]
        [DefaultValue(""), Browsable(true)]
        public virtual string TooltipText
        {
            get
            {
                if (IsConnected)
                    return control.TooltipText;
                else
                    return tooltipText;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.TooltipText = value;
                    tooltipText = value;
                }
                catch
                {
                }
            }
        }

        internal string _TooltipText
        {
            get
            {
                return tooltipText;
            }
            set
            {
                tooltipText = value;
            }
        }

        /// <summary>
        /// Returns the top position of the top-left corner of the command bar control, in pixels.
        /// </summary>
        ///
        [Browsable(false)]
        public int Top
        {
            get
            {
                if (IsConnected)
                    return control.Top;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns the type for a command bar control.
        /// </summary>
        ///
        [Browsable(false)]
        public object ControlType
        {
            // When disconnected, falls back to the type the subclass declares through
            // GetSupportedTypeControl; the base returns null.
            get
            {
                if (IsConnected)
                    return control.Type;
                else
                    return GetSupportedTypeControl();
            }
        }

        internal object _ControlType
        {
            get
            {
                return GetSupportedTypeControl();
            }
        }

        /// <summary>
        /// Returns or sets whether a command bar control is visible.
        /// </summary>
        ///
        [DefaultValue(true), Description("Returns true if the command bar control is visible."), Browsable(true)]
        public bool Visible
        {
            get
            {
                if (IsConnected)
                    return control.Visible;
                else
                    return visible;
            }
            set
            {
                try
                {
                    if (IsConnected)
                        control.Visible = value;
                    visible = value;
                }
                catch
                {
                }
            }
        }

        internal bool _Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        /// <summary>
        /// Returns or sets the width (in pixels) of the command bar control.
        /// </summary>
        ///
        [Description("Returns or sets the width (in pixels) of the command bar control.")]
        [DefaultValue(0), Browsable(true)]
        public int Width
        {
            get
            {
                if (IsConnected)
                    return control.Width;
                else
                    return width;
            }
            set
            {
                try
                {
                    if (value >= 0)
                    {
                        if (IsConnected)
                            control.Width = value;
                        width = value;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A unique tag that identifies a control in the command bars system of the host application. The tag must be GUID (http://msdn.microsoft.com/en-us/library/system.guid.aspx).
        /// </summary>
        ///
        [Description("A unique value that identifies a control in the command bars system of the host application.")]
        [DefaultValue(""), Browsable(true)]
        [TypeConverter(typeof(ADXNewGuidConvertor)), Editor(typeof(ADXNewGuidEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ControlTag
        {
            get
            {
                if (IsConnected)
                    return control.Tag;
                else
                    return officeTag;
            }
            // Null and empty strings are ignored, so officeTag keeps the non-empty GUID from
            // InitializeComponent unless another non-empty value replaces it.
            set
            {
                try
                {
                    if (value != string.Empty && value != null)
                    {
                        if (IsConnected)
                            control.Tag = value;
                        officeTag = value;
                    }
                }
                catch
                {
                }
            }
        }

        internal string _ControlTag
        {
            get
            {
                return officeTag;
            }
        }

        /// <summary>
        /// true to create a "temporary" control; otherwise false. The default value of this property is false.
        /// </summary>
        ///
        [Description("Determines if a control is temporary.")]
        [DefaultValue(false), Browsable(true)]
        public virtual bool Temporary
        {
            get
            {
                return temporary;
            }
            // A control inside a temporary command bar or a temporary popup is forced to be
            // temporary, so assigning false there still leaves it true. SetCollection reruns this
            // setter so the rule applies once the owner is known.
            set
            {
                temporary = value;
                if (collection != null)
                {
                    if (collection.Owner is ADXCommandBar)
                    {
                        if ((collection.Owner as ADXCommandBar).Temporary)
                            temporary = true;
                    }
                    else if (collection.Owner is ADXCommandBarPopup)
                    {
                        if ((collection.Owner as ADXCommandBarPopup).Temporary)
                            temporary = true;
                    }
                }
            }
        }

        /// <summary>
        /// The base collection where this control is stored.
        /// </summary>
        ///
        [Browsable(false)]
        public ADXBaseControlCollection Collection
        {
            get
            {
                return collection;
            }
        }

        /// <summary>
        /// The As... properties are typed downcasts that return null when this instance is not of
        /// that subclass.
        /// </summary>
        [Browsable(false)]
        public ADXCommandBarButton AsButton
        {
            get
            {
                return this as ADXCommandBarButton;
            }
        }

        [Browsable(false)]
        public ADXCommandBarPopup AsPopup
        {
            get
            {
                return this as ADXCommandBarPopup;
            }
        }

        [Browsable(false)]
        public ADXCommandBarEdit AsEdit
        {
            get
            {
                return this as ADXCommandBarEdit;
            }
        }

        [Browsable(false)]
        public ADXCommandBarComboBox AsComboBox
        {
            get
            {
                return this as ADXCommandBarComboBox;
            }
        }

        [Browsable(false)]
        public ADXCommandBarDropDownList AsDropDownList
        {
            get
            {
                return this as ADXCommandBarDropDownList;
            }
        }

        [Browsable(false)]
        public ADXCommandBarAdvancedControl AsAdvancedControl
        {
            get
            {
                return this as ADXCommandBarAdvancedControl;
            }
        }

        [DefaultValue(false), Browsable(false)]
        public bool IsConnected
        {
            // Probes the live control by writing the stored helpFile back into it, so reading
            // IsConnected also resets the live HelpFile to the stored value. If the COM call
            // fails, TryReconnect looks the control up again by officeTag. The flag is read after
            // that attempt, so it reports whether the reconnect succeeded.
            get
            {
                if (isConnectedControl)
                {
                    try
                    {
                        control.HelpFile = helpFile;
                    }
                    catch
                    {
                        TryReconnect();
                    }
                }
                return isConnectedControl;

            }
        }

        /// <summary>
        /// Same probe as IsConnected, but on failure it returns false without reconnecting or
        /// changing the flag.
        /// </summary>
        internal bool _IsConnected
        {
            get
            {
                if (isConnectedControl)
                {
                    try
                    {
                        control.HelpFile = helpFile;
                    }
                    catch
                    {
                        return false;
                    }
                }
                return isConnectedControl;

            }
        }

        internal bool IsDesignMode
        {
            get
            {
                return DesignMode;
            }
        }
        #endregion

        #region public methods

		/// <summary>
		/// Updates the command bar's properties.
		/// </summary>
		/// <param name="addinModule">Specifies the component.</param>
		/// 
        public virtual void UpdateControlObj(ADXAddinModule addinModule)
        {
            // Replaces the stored add-in module only when a non-null one is passed.
            if (addinModule != null)
                AddinModule = addinModule;

            // Stamps officeTag onto the live control before anything else, so later lookups by tag
            // can find it.
            UpdateOfficeTag();
            // Nothing is pushed while disconnected; the fields keep their values for a later call.
            if (IsConnected)
            {
                // Empty strings and zero sizes mean not set and leave the host's own value in
                // place. BeginGroup, Enabled, HelpContextID, Priority and Visible are pushed
                // unconditionally.
                if (parameter != string.Empty)
                    this.Parameter = parameter;
                
                this.BeginGroup = beginGroup;

                if (caption != string.Empty)
                    this.Caption = caption;
                
                if (descriptionText != string.Empty)
                    this.DescriptionText = descriptionText;
                
                this.Enabled = enabled;
                
                if (height != 0)
                    this.Height = height;
                
                if (helpFile != string.Empty)
                    this.HelpFile = helpFile;
                
                this.HelpContextID = helpContextId;
                this.Priority = priority;

                if (tooltipText != string.Empty)
                    this.TooltipText = tooltipText;
                
                this.Visible = visible;
                if (width != 0)
                    this.Width = width;

                // index stays 0 unless a move is needed. Host positions are 1-based, so 0 means
                // the control stays where it is.
                int index = 0;
                // Example: before = 3 while the control sits at index 5 gives index 3. If it
                // already sits at 3, no move happens.
                if (before > 0)
                {
                    if (before != control.Index)
                        index = before;
                }
                else
                {
                    bool exist;
                    ICommandBar commandBar;
                    ICommandBarControl controlAtPos;
                    ICommandBarControl controlAlreadyInPos;

                    if (beforeID > 0)
                    {
                        exist = true;
                        commandBar = null;
                        controlAtPos = null;
                        controlAlreadyInPos = null;

                        // The target bar is the owner's own bar for a command bar, or the sub-bar
                        // of the live popup control for a popup.
                        if (this.collection.Owner is ADXCommandBar)
                            commandBar = (this.collection.Owner as ADXCommandBar).CommandBarObj as ICommandBar;
                        else if (this.collection.Owner is ADXCommandBarPopup)
                            commandBar = ((this.collection.Owner as ADXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar;

                        // Reads the neighbour just after this control. If there is none, the
                        // indexer throws and exist becomes false.
                        try
                        {
                            controlAtPos = commandBar.Controls[control.Index + 1];
                        }
                        catch
                        {
                            exist = false;
                        }

                        // A move is needed only when the next control is missing or has another
                        // Id. FindControl, with recursive search off, looks on this bar alone for
                        // a control with that Id, and the control is moved into that control's
                        // index, ahead of it. Example: beforeID 4 found at index 6 gives index 6.
                        if (!exist || controlAtPos.Id != beforeID)
                        {
                            controlAlreadyInPos = commandBar.FindControl(Type.Missing, beforeID, Type.Missing, Type.Missing, false);
                            if (controlAlreadyInPos != null)
                                index = controlAlreadyInPos.Index;
                        }
                    }
                    else if (afterID > 0)
                    {
                            exist = true;
                            commandBar = null;
                            controlAtPos = null;
                            controlAlreadyInPos = null;

                            if (this.collection.Owner is ADXCommandBar)
                                commandBar = (this.collection.Owner as ADXCommandBar).CommandBarObj as ICommandBar;
                            else if (this.collection.Owner is ADXCommandBarPopup)
                                commandBar = ((this.collection.Owner as ADXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar;

                            try
                            {
                                controlAtPos = commandBar.Controls[control.Index - 1];
                            }
                            catch
                            {
                                exist = false;
                            }

                            // Mirrors the BeforeID case using the neighbour just before this
                            // control, and the target is one past the found control. Example:
                            // afterID 4 found at index 6 gives index 7.
                            if (!exist || controlAtPos.Id != afterID)
                            {
                                controlAlreadyInPos = commandBar.FindControl(Type.Missing, afterID, Type.Missing, Type.Missing, false);
                                if (controlAlreadyInPos != null)
                                    index = controlAlreadyInPos.Index + 1;
                            }
                    }
                }

                // A failed move is reported to the add-in module's error handler rather than
                // swallowed.
                if (index > 0)
                {
                    try
                    {
                        if (this.collection.Owner is ADXCommandBar)
                        {
                            control.Move((this.collection.Owner as ADXCommandBar).CommandBarObj, index);
                        }
                        else if (this.collection.Owner is ADXCommandBarPopup)
                        {
                            control.Move(((this.collection.Owner as ADXCommandBarPopup).ControlObj as ICommandBarPopup).CommandBar, index);
                        }
                    }
                    catch (Exception ex)
                    {
                        AddinModule.DoError(this, ex);
                    }
                }
            }
        }
        #endregion
        #region internal methods
        /// <summary>
        /// Reassigns Temporary to itself so the owner's temporary flag is applied now that the
        /// owner is known.
        /// </summary>
        internal void SetCollection(ADXBaseControlCollection collection)
        {
            this.collection = collection;
            this.Temporary = temporary;
        }

        /// <summary>
        /// Does nothing while disconnected; officeTag is stamped on the next connected update.
        /// </summary>
        internal void UpdateOfficeTag()
        {
            if (IsConnected)
                control.Tag = officeTag;
        }

        #endregion

        #region protected methods
        /// <summary>
        /// Disconnects and releases any previous control before taking the new one. An object that
        /// does not implement ICommandBarControl leaves control null and the wrapper disconnected.
        /// Disconnect is virtual, so subclass cleanup runs here too.
        /// </summary>
        protected virtual void Connect(object control)
        {
            if (this.control != null)
            {
                Disconnect();
                Globals.ReleaseComObject(this.control);
            }

            this.control = control as ICommandBarControl;
            if (this.control != null)
            {
                this.isConnectedControl = true;
            }
        }

        /// <summary>
        /// Clears only the flag. The COM reference is released later by Connect or Dispose.
        /// </summary>
        protected virtual void Disconnect()
        {
            this.isConnectedControl = false;
        }

        /// <summary>
        /// Deletes the host control only when the module's disconnect mode is adxUserClosed, after
        /// removing the wrapper from the module's container. In other modes the control is only
        /// marked disconnected and stays in the host.
        /// </summary>
        private void FinalizeControl(bool temp)
        {
            if (this.addinModule != null)
            {
                Disconnect();
                if (this.addinModule.DisconnectMode == ADXDisconnectMode.adxUserClosed)
                {
                    this.addinModule.DeleteFromContainer(this);
                    control.Delete(temp);
                }
            }
        }

        /// <summary>
        /// The finally block clears ControlObj whether or not deletion succeeded, so the wrapper
        /// ends disconnected, with the previous COM reference released through Connect.
        /// </summary>
        internal virtual void Delete(bool temp)
        {
            try
            {
                if (IsConnected)
                    FinalizeControl(temp);
            }
            finally
            {
                this.ControlObj = null;
            }
        }
        /// <summary>
        /// Hooks for subclasses. The base has no sub-collection and declares no control type, which
        /// makes ControlType null while disconnected.
        /// </summary>
        protected virtual ADXBaseControlCollection GetSubCollection()
        {
            return null;
        }

        protected virtual object GetSupportedTypeControl()
        {
            return null;
        }

        /// <summary>
        /// Climbs through nested popups to the top-level collection. It returns that command bar's
        /// name, or an empty string if the top owner is not a command bar.
        /// </summary>
        public string GetCommandBarName()
        {
            ADXBaseControlCollection col = Collection;
            while (col.Owner is ADXCommandBarPopup)
                col = (col.Owner as ADXCommandBarPopup).Collection;

            if (col.Owner is ADXCommandBar)
                return (col.Owner as ADXCommandBar).CommandBarName;
            else
                return String.Empty;
        }

        /// <summary>
        /// Same climb as GetCommandBarName, returning the top-level command bar itself or null.
        /// </summary>
        [DesignOnly(true)]
        public ADXCommandBar GetCommandBar()
        {
            ADXBaseControlCollection col = Collection;
            while (col.Owner is ADXCommandBarPopup)
                col = (col.Owner as ADXCommandBarPopup).Collection;

            if (col.Owner is ADXCommandBar)
                return col.Owner as ADXCommandBar;
            else
                return null;
        }

        /// <summary>
        /// Records under the per-control key the command bar name, the current UpdateCounter and
        /// the stored Id, plus a fixed InPublisherPresent value of 1. Registry failures are
        /// ignored, so the next IsKeyChanged check reports a change again.
        /// </summary>
        protected void ApplyChanges(string regKey)
        {
            try
            {
                using (ADXRegistry reg = ADXRegistry.CurrentUser.CreateKey(regKey))
                {
                    if (reg.CurrentKey != null)
                    {
                        reg.CurrentKey.SetValue("CommandBarName", GetCommandBarName());
                        reg.CurrentKey.SetValue("UpdateCounter", this.UpdateCounter);
                        reg.CurrentKey.SetValue("Id", _Id);
                        reg.CurrentKey.SetValue("InPublisherPresent", 1);
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Starts at true, so a missing key, a missing UpdateCounter value, a non-numeric value or
        /// any registry error all count as changed. Example: stored 3 with updateCounter 3 gives
        /// false; stored 3 with updateCounter 4 gives true.
        /// </summary>
        protected bool IsKeyChanged(string regKey)
        {
            bool res = true;
            try
            {
                using (ADXRegistry reg = ADXRegistry.CurrentUser.CreateKey(regKey))
                {
                    if (reg.CurrentKey != null)
                    {
                        object value = reg.CurrentKey.GetValue("UpdateCounter", null);
                        if (value != null)
                            res = (System.Convert.ToInt32(reg.CurrentKey.GetValue("UpdateCounter")) != updateCounter);

                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Temporary controls and forced updates always re-apply. Other controls re-apply only when
        /// the saved counter differs. Temporary controls never write the record, so they are
        /// re-applied on every call. Example: regKey R and tag G check R\Controls\G.
        /// </summary>
        protected virtual bool UpdateProperties(string regKey, bool forceUpdate)
        {
            bool res = (this.Temporary || forceUpdate) || (this.IsKeyChanged(regKey + @"\Controls\" + officeTag));
            if (res)
            {
                // Passes the stored module, so UpdateControlObj's null check keeps the module as
                // it is.
                this.UpdateControlObj(addinModule);
                if (!this.Temporary)
                    this.ApplyChanges(regKey + @"\Controls\" + officeTag);
            }
            return res;

        }

        internal bool SetProperties(string regKey, bool forceUpdate)
        {
            return UpdateProperties(regKey, forceUpdate);
        }

        /// <summary>
        /// Asks the add-in module for a host control of this subclass's type carrying officeTag and
        /// attaches it through ControlObj. If the lookup yields null, Connect leaves the wrapper
        /// disconnected.
        /// </summary>
        internal void TryReconnect()
        {
            try
            {
                // Any failure is swallowed and the control is marked as disconnected.
                ControlObj = addinModule.FindControlObj(GetSupportedTypeControl(), officeTag);
            }
            catch
            {
                Disconnect();
            }
        }

        #endregion
    }
}

#pragma warning restore 1591
