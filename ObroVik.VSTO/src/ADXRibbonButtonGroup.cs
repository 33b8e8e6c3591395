using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// The ribbon button group wrapper class for the IRibbonControl interface
    /// </summary>
    [DesignTimeVisible(false)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public class ADXRibbonButtonGroup : ADXRibbonCustomControl
    {
        private bool disposed = false;
        /// <summary>
        /// Allows up to 1000 child controls.
        /// </summary>
        private int collectionRestricted = 1000;

        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;

        /// <summary>
        /// Only buttons, menus, galleries and split buttons may be placed inside a button group.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonButton), 
                                                   typeof(ADXRibbonMenu), 
                                                   typeof(ADXRibbonGallery),
                                                   typeof(ADXRibbonSplitButton)
                                                 };
		
        /// <summary>
        /// Instantiates an ADXRibbonButtonGroup object
        /// </summary>
        /// <exception cref="ADXException">If failed</exception>
        public ADXRibbonButtonGroup(System.ComponentModel.IContainer container)
        {
            // The container is added to before the child collection is created in
            // InitializeComponent.
            container.Add(this);
            InitializeComponent();
        }
        /// <summary>
        /// Instantiates an ADXRibbonButtonGroup object
        /// <exception cref="ADXException">If failed</exception>
        /// </summary>
        public ADXRibbonButtonGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Dispose method disposes an instance of the ADXRibbonButtonGroup class
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag makes a repeated Dispose(true) dispose the children only once; the base
                // Dispose still runs each time.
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
        [Browsable(true)]
        [Description("")]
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
        [Description("")]
        [Browsable(true)]
        [DefaultValue("")]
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
        [Description("")]
        [Browsable(true)]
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
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("")]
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
        [DefaultValue("")]
        [Description("")]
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
        ///Gets or sets a collection of menu items that belongs to the ADXRibbonButtonGroup.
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
        /// For internal use only.
        /// </summary>
        protected override string GetXmlType()
        {
            return "buttonGroup";
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override SortedList GetAttributes()
        {
            SortedList tmpArr = new SortedList();

            IADXRibbonComponent comp = AsRibbon;

            // Visibility is requested for built-in and custom groups alike, unlike the id and
            // placement attributes below.
            tmpArr["getVisible"] = "getVisible_Callback";

            // A built-in group gets only idMso, and any placement settings are ignored.
            if (IdMso != "")
            {
                tmpArr["idMso"] = comp.IdMso;
            }
            else
            {
                // With a namespace the id is qualified, e.g. "x" and "g" give idQ "x:g"; otherwise
                // the plain id is written.
                if (comp.ADXModule.Namespace != "")
                    tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id);
                else
                    tmpArr["id"] = comp.Id;

                // Only the first non-empty placement is used, checked in the order after-idMso,
                // after-Id, before-idMso, before-Id.
                if (comp.InsertAfterIdMso != "")
                {
                    tmpArr["insertAfterMso"] = comp.InsertAfterIdMso;
                }
                else if (comp.InsertAfterId != "")
                {
                    // An Id-based placement needs a namespace; if it is empty the placement is
                    // dropped without falling back to later options.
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
            }

            return tmpArr;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            // The root is taken from the parent, so this throws if the group is not yet in a
            // collection with an owner.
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
