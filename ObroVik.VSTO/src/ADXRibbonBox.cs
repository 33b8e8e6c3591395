using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// The ribbon box wrapper class for the IRibbonControl interface
    /// </summary>
    [DesignTimeVisible(false)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public class ADXRibbonBox : ADXRibbonCustomControl
    {
        private bool disposed = false;
        /// <summary>
        /// Allows up to 1000 child controls.
        /// </summary>
        private int collectionRestricted = 1000;

        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;
        private ADXRibbonXBoxStyle boxStyle = ADXRibbonXBoxStyle.Horizontal;

        /// <summary>
        /// A box may contain other boxes, so nesting depth is bounded only by the collection limit
        /// at each level.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonBox),
                                                   typeof(ADXRibbonButton),
                                                   typeof(ADXRibbonButtonGroup),
                                                   typeof(ADXRibbonCheckBox),
                                                   typeof(ADXRibbonComboBox),
                                                   typeof(ADXRibbonDropDown),
                                                   typeof(ADXRibbonEditBox),
                                                   typeof(ADXRibbonGallery),
                                                   typeof(ADXRibbonLabel),
                                                   typeof(ADXRibbonMenu),
                                                   typeof(ADXRibbonSplitButton)
                                                 };
		
        /// <summary>
        /// Instantiates an ADXRibbonBox object
        /// </summary>
        /// <exception cref="ADXException">If failed</exception>
        public ADXRibbonBox(System.ComponentModel.IContainer container)
        {
            // The container is added to before InitializeComponent creates the child collection.
            container.Add(this);
            InitializeComponent();
        }
        /// <summary>
        /// Instantiates an ADXRibbonBox object
        /// <exception cref="ADXException">If failed</exception>
        /// </summary>
        public ADXRibbonBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Dispose method disposes an instance of the ADXRibbonBox class
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guards against disposing the child collection twice; the base Dispose is still
                // called every time.
                if (!disposed)
                {
                    disposed = true;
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
        [TypeConverter(typeof(ADXRibbonsConvertor))]
        [Browsable(true)]
        [Description("Item types for which the Ribbon Tab is shown.")]
        [DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation)]
        [Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor))]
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
        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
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
        [Browsable(true)]
        [Description("")]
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
        /// This control should be positioned immediately before the specified control.
        /// idMso of the target control.
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
        [RefreshProperties(RefreshProperties.Repaint)]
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
        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
        [RefreshProperties(RefreshProperties.Repaint)]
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
        /// TRUE if the control is visible; otherwise, FALSE.
        /// </summary>
        [Browsable(true)]
        [Description("")]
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
        ///Gets or sets a collection of menu items that belongs to the ADXRibbonBox.
        ///</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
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
        /// The boxStyle attribute of the box control specifies the orientation style of 
        /// the child controls.
        /// </summary>
        [Description("")]
        [Browsable(true)]
        [DefaultValue(ADXRibbonXBoxStyle.Horizontal)]
        public ADXRibbonXBoxStyle BoxStyle
        {
            get
            {
                return boxStyle;
            }
            set
            {
                boxStyle = value;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override string GetXmlType()
        {
            return "box";
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override SortedList GetAttributes()
        {
            SortedList tmpArr = new SortedList();

            IADXRibbonComponent comp = AsRibbon;

            // Visibility is always requested, including for a built-in box given by IdMso.
            tmpArr["getVisible"] = "getVisible_Callback";

            // A built-in box emits only idMso, so placement and BoxStyle are not written for it.
            if (IdMso != "")
            {
                tmpArr["idMso"] = comp.IdMso;
            }
            else
            {
                if (comp.ADXModule.Namespace != "")
                    tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id);
                else
                    tmpArr["id"] = comp.Id;

                // The first non-empty placement wins, checked in the order after-idMso, after-Id,
                // before-idMso, before-Id.
                if (comp.InsertAfterIdMso != "")
                {
                    tmpArr["insertAfterMso"] = comp.InsertAfterIdMso;
                }
                else if (comp.InsertAfterId != "")
                {
                    // An Id-based placement is written only when a namespace exists, otherwise it
                    // is silently skipped.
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

                // A style other than Horizontal or Vertical writes no boxStyle attribute.
                if (boxStyle == ADXRibbonXBoxStyle.Horizontal)
                    tmpArr["boxStyle"] = "horizontal";
                else if (boxStyle == ADXRibbonXBoxStyle.Vertical)
                    tmpArr["boxStyle"] = "vertical";
            }

            return tmpArr;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            // Throws if the box is not yet owned through a collection, because the root is read
            // from the parent.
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
