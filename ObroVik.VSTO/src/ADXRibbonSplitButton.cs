using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.VSTO
{
    /// <summary>
    /// The ribbon split button wrapper class for the IRibbonControl interface
    /// </summary>
    [DesignTimeVisible(false)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public class ADXRibbonSplitButton : ADXRibbonCustomControl
    {
        /// <summary>
        /// Occurs when the user presses the button.
        /// </summary>
        [Description("")]
        public event ObroVik.VSTO.ADXRibbonOnAction_EventHandler OnClick;
        private bool disposed = false;
        /// <summary>
        /// Caps the child collection at one control, so the split button holds its single drop-down
        /// menu and nothing else.
        /// </summary>
        private int collectionRestricted = 1;
        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;
        private bool toggleButton = false;
        private bool inUse = false;

        /// <summary>
        /// Only ADXRibbonMenu may be added as a child; the designer and collection read this array
        /// through GetAllowedTypes.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonMenu) };
		
        /// <summary>
        /// Instantiates an ADXRibbonSplitButton object
        /// </summary>
        /// <exception cref="ADXException">If failed</exception>
        public ADXRibbonSplitButton(System.ComponentModel.IContainer container)
        {
            // The container is added to before InitializeComponent runs, so the child collection
            // is not yet built while the container holds this instance.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Instantiates an ADXRibbonSplitButton object
        /// <exception cref="ADXException">If failed</exception>
        /// </summary>
        public ADXRibbonSplitButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Dispose method disposes an instance of the ADXRibbonSplitButton class
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag makes a second Dispose(true) skip disposing the child collection again,
                // while the base Dispose still runs every time.
                if (!disposed)
                {
                    disposed = true;
                    // The child collection is created in InitializeComponent from both
                    // constructors; assigning null through the Controls setter would make this
                    // throw.
                    controls.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            controls = new ADXRibbonControlCollection(this, collectionRestricted);
        }

        /// <summary>
        /// Specifies that the ribbon contains controls relevant to the specified item types.
        /// </summary>
        [DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation)]
        [Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor))]
        [Description("Item types for which the Ribbon Tab is shown.")]
        [TypeConverter(typeof(ADXRibbonsConvertor))]
        [Browsable(true)]
        public ADXRibbons Ribbons
        {
            get
            {
                return AsRibbon.Ribbons;
            }
            set
            {
                AsRibbon.Ribbons = value;
            }
        }

        /// <summary>
        /// Specifies a custom ID of the control.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue("")]
        public string Id
        {
            get
            {
                return AsRibbon.Id;
            }
            set
            {
                AsRibbon.Id = value;
            }
        }

        /// <summary>
        /// The idMso of the ribbon control whose behavior you want emulate.
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
        public string IdMso
        {
            get
            {
                return AsRibbon.IdMso;
            }
            set
            {
                AsRibbon.IdMso = value;
            }
        }

        /// <summary>
        /// The index of a button's bitmap.
        /// </summary>
        [TypeConverter(typeof(AdvancedImageIndexConverter))]
        [Description("Specifies the bitmap that appears on the ribbon control.")]
        [Editor(typeof(ADXImageIndexEditor), typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Image
        {
            get
            {
                return AsRibbon.Image;
            }
            set
            {
                AsRibbon.Image = value;
            }
        }

        /// <summary>
        /// Specifies the custom image list that contains the images to appear on the ribbon controls.
        /// </summary>
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("")]
        [DefaultValue(null)]
        public ImageList ImageList
        {
            get
            {
                return AsRibbon.ImageList;
            }
            set
            {
                AsRibbon.ImageList = value;
            }
        }

        /// <summary>
        /// The idMso of the image to appear on the ribbon control.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string ImageMso
        {
            get
            {
                return AsRibbon.ImageMso;
            }
            set
            {
                AsRibbon.ImageMso = value;
            }
        }

         /// <summary>
        /// This control should be positioned immediately after the specified control.
        /// idMso of the target control.
        /// </summary>
        [Browsable(true)]
        [Description("")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterIdMso
        {
            get
            {
                return AsRibbon.InsertAfterIdMso;
            }
            set
            {
                AsRibbon.InsertAfterIdMso = value;
            }
        }
        
        /// <summary>
        /// This control should be positioned immediately after the specified ADXRibbonControl object.
        /// Id of the target control.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterId
        {
            get
            {
                return AsRibbon.InsertAfterId;
            }
            set
            {
                AsRibbon.InsertAfterId = value;
            }
        }

        /// <summary>
        /// his control should be positioned immediately before the specified control.
        /// idMso of the target control.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [Description("")]
        [DefaultValue("")]
        public string InsertBeforeIdMso
        {
            get
            {
                return AsRibbon.InsertBeforeIdMso;
            }
            set
            {
                AsRibbon.InsertBeforeIdMso = value;
            }
        }

        /// <summary>
        /// This control should be positioned immediately before the specified ADXRibbonControl object.
        /// Id of the target control.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(true)]
        [DefaultValue("")]
        [Description("")]
        public string InsertBeforeId
        {
            get
            {
                return AsRibbon.InsertBeforeId;
            }
            set
            {
                AsRibbon.InsertBeforeId = value;
            }
        }

        /// <summary>
        /// A label for controls.
        /// </summary>
        [DefaultValue("")]
        [Description("")]
        [Browsable(true)]
        public string Caption
        {
            get
            {
                return AsRibbon.Caption;
            }
            set
            {
                AsRibbon.Caption = value;
            }
        }

        /// <summary>
        /// Whether the control's label should be displayed in the user interface.
        /// TRUE if the control's label should be displayed in the user interface.
        /// </summary>
        [Browsable(true)]
        [Description("")]
        [DefaultValue(true)]
        public bool ShowCaption
        {
            get
            {
                return AsRibbon.ShowCaption;
            }
            set
            {
                AsRibbon.ShowCaption = value;
            }
        }

        /// <summary>
        /// A description of the purpose of a control.
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
        public string Description
        {
            get
            {
                return AsRibbon.Description;
            }
            set
            {
                AsRibbon.Description = value;
            }
        }
        
        /// <summary>
        ///Gets or sets a collection of menu items that belongs to the ADXRibbonSplitButton.
        ///</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ADXRibbonControlCollection Controls
        {
            get
            {
                return controls;
            }
            set
            {
                controls = value;
            }
        }

        /// <summary>
        /// Specifies the size of the control.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(ADXRibbonXControlSize.Regular)]
        public ADXRibbonXControlSize Size
        {
            get
            {
                return AsRibbon.Size;
            }
            set
            {
                AsRibbon.Size = value;
            }
        }

        /// <summary>
        /// TRUE if the control should be a toggle button.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ToggleButton
        {
            get
            {
                return toggleButton;
            }
            set
            {
                toggleButton = value;
            }
        }

        /// <summary>
        /// The initial state (Boolean) of a toggle button.
        /// TRUE if the button should be pressed; otherwise, FALSE.
        /// </summary>
        [Browsable(true)]
        [Description("")]
        [DefaultValue(false)]
        public bool Pressed
        {
            get
            {
                return AsRibbon.Pressed;
            }
            set
            {
                AsRibbon.Pressed = value;
            }
        }

        /// <summary>
        /// TRUE if the control is enabled; FALSE if the control should be disabled (grayed out).
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return AsRibbon.Enabled;
            }
            set
            {
                AsRibbon.Enabled = value;
            }
        }

        /// <summary>
        /// TRUE if the control is visible; otherwise, FALSE.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return AsRibbon.Visible;
            }
            set
            {
                AsRibbon.Visible = value;
            }
        }

        /// <summary>
        /// Extended description that pops up in a second screen-tip that appears after 
        /// the user hovers the mouse or otherwise focuses on (via keyboard) the control for 
        /// a few seconds.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(true)]
        public string SuperTip
        {
            get
            {
                return AsRibbon.SuperTip;
            }
            set
            {
                AsRibbon.SuperTip = value;
            }
        }

        /// <summary>
        /// Screen tip text that pops up when the user hovers the mouse or otherwise focuses two the control.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(true)]
        public string ScreenTip
        {
            get
            {
                return AsRibbon.ScreenTip;
            }
            set
            {
                AsRibbon.ScreenTip = value;
            }
        }

        /// <summary>
        /// String to receive focus when the control is located in the Quick Access Toolbar (QAT).
        /// </summary>
        [Browsable(true)]
        [Description("")]
        [DefaultValue(true)]
        public string KeyTip
        {
            get
            {
                return AsRibbon.KeyTip;
            }
            set
            {
                AsRibbon.KeyTip = value;
            }
        }
        
        /// <summary>
        /// Performs an internal action for a XML callback event.
        /// This method is called automatically.
        /// It is recommended that you never call the DoInternalAction method yourself. The DoInternalAction method 
        /// defines behavior that is performed on behalf of the ADXRibbonSplitButton.
        /// <param name="e">The event arguments containing the control and pressed properties</param>
        /// </summary>
        protected override void DoInternalAction(ADXRibbonOnActionEventArgs e)
        {
            // The inUse flag drops a click that arrives while OnClick is still running, so a
            // handler that re-triggers the action cannot recurse into itself.
            if (OnClick != null && !inUse)
            {
                inUse = true;
                try
                {
                    try
                    {
                        // A handler exception is passed to the module's DoError instead of
                        // propagating back into the ribbon callback.
                        OnClick(this, e.Control, e.Pressed);
                    }
                    catch (Exception ex)
                    {
                        AsRibbon.ADXModule.DoError(this, ADXExternalException.Wrap(ex));
                    }
                }
                finally
                {
                    // Reset in finally so that a failing handler, or a failing DoError, does not
                    // leave the button ignoring every later click.
                    inUse = false;
                }
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override string GetXmlType()
        {
            return "splitButton";
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override SortedList GetAttributes()
        {
            SortedList tmpArr = new SortedList();
            IADXRibbonComponent comp = AsRibbon;
            // A control that sets IdMso reuses a built-in control, so none of the custom id or
            // label and enable callbacks are written for it.
            if (IdMso != "")
            {
                tmpArr["idMso"] = comp.IdMso;
                // When the owning control is also a built-in control, only idMso is emitted, and
                // placement, size and visibility attributes are skipped.
                if (AsRibbon.Collection.Owner.AsRibbon.IdMso != "")
                {
                    return tmpArr;
                }
            }
            else
            {
                // With a namespace the id is written qualified, e.g. namespace "x" and Id "a" give
                // idQ "x:a"; without one the plain id attribute is used.
                if (comp.ADXModule.Namespace != "")
                    tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id);
                else
                    tmpArr["id"] = comp.Id;

                tmpArr["getShowLabel"] = "getShowLabel_Callback";
                tmpArr["getEnabled"] = "getEnabled_Callback";

                tmpArr["getKeytip"] = "getKeytip_Callback";
            }

            // Only the first non-empty placement wins, in this order: after-idMso, after-Id,
            // before-idMso, before-Id.
            if (comp.InsertAfterIdMso != "")
            {
                tmpArr["insertAfterMso"] = comp.InsertAfterIdMso;
            }
            else if (comp.InsertAfterId != "")
            {
                // An Id-based placement is emitted only with a namespace; if the namespace is
                // empty the setting is dropped and no later placement is tried either.
                if (comp.ADXModule.Namespace != "")
                    tmpArr["insertAfterQ"] = (comp.ADXModule.Namespace + ":" + comp.InsertAfterId);
            }
            else if (comp.InsertBeforeIdMso != "")
            {
                tmpArr["insertBeforeMso"] = comp.InsertBeforeIdMso;
            }
            else if (comp.InsertBeforeId != "")
            {
                if (comp.ADXModule.Namespace != "")
                    tmpArr["insertBeforeQ"] = (comp.ADXModule.Namespace + ":" + comp.InsertBeforeId);
            }

            // Size is not requested when the parent is a menu or button group, or when the root is
            // the Office menu.
            if (!(comp.Collection.Owner is ADXRibbonMenu) &&
                !(comp.Collection.Owner is ADXRibbonButtonGroup) &&
                !(GetRoot() is ADXRibbonOfficeMenu))
                tmpArr["getSize"] = "getSize_Callback";

            tmpArr["getVisible"] = "getVisible_Callback";

            return tmpArr;
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override SortedList GetWrappedAttributes()
        {
            // Attributes for the inner button that the split button wraps, as opposed to the outer
            // splitButton element.
            SortedList tmpArr = new SortedList();

            IADXRibbonComponent comp = AsRibbon;

            // A built-in split button gets no wrapped attributes, so the inner element is written
            // with none.
            if (IdMso == "")
            {
                if (comp.ADXModule.Namespace != "")
                    tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id + "_wrapped");
                else
                    tmpArr["id"] = (comp.Id + "_wrapped");

                if (comp.ImageMso != "")
                    tmpArr["imageMso"] = comp.ImageMso;

                // Image is an index into the image list, and -1 (the default) means no image.
                if (comp.Image >= 0)
                    tmpArr["getImage"] = "getImage_Callback";

                // showImage is true when either an idMso image or an image-list index is set.
                if (comp.ImageMso != "" || comp.Image >= 0)
                    tmpArr["showImage"] = "true";
                else
                    tmpArr["showImage"] = "false";

                tmpArr["getLabel"] = "getLabel_Callback";

                tmpArr["getSupertip"] = "getSuperTip_Callback";
                tmpArr["getScreentip"] = "getScreenTip_Callback";
                tmpArr["getDescription"] = "getDescription_Callback";

                // A toggle inner button reports its state through getPressed and uses the
                // state-aware action callback; a plain button uses the common one.
                if (ToggleButton)
                {
                    tmpArr["getPressed"] = "getPressed_Callback";
                    tmpArr["onAction"] = "onActionState_Callback";
                }
                else
                {
                    tmpArr["onAction"] = "onActionCommon_Callback";
                }
            }

            return tmpArr;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            return AsRibbon.Collection.Owner.AsRibbon.Root;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonControlCollection GetControls()
        {
            return controls;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonControlCollection GetItems()
        {
            return null;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override string GetWrappedXmlType()
        {
            // Must agree with the onAction choice in GetWrappedAttributes, since both depend on
            // ToggleButton.
            if (ToggleButton)
                return "toggleButton";
            else
                return "button";

        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override string GetTitle()
        {
            // The title is taken from the first child, which is the menu since the collection
            // holds at most one control.
            if (Controls != null && Controls.Count > 0)
            {
                return ((ADXRibbonCustomControl)Controls[0]).AsRibbon.Title;
            }
            else
                return base.GetTitle();
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override bool Validate()
        {
            // A custom split button is valid only when it has its menu; a built-in one is valid
            // even when empty.
            if (IdMso == "" && Controls.Count == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override int GetControlsRestricted()
        {
            return collectionRestricted;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override System.Type[] GetAllowedTypes()
        {
            return allowedTypes;
        }
    }
}
