using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// A ribbon group, between a tab and its controls. It also holds the group's dialog box
    /// launcher; the module writes only the first launcher of a group.
    /// </summary>
    [DesignTimeVisible(false)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public class ADXRibbonGroup : ADXRibbonCustomControl
    {
        private bool disposed = false;
        /// <summary>
        /// Allows up to 1000 child controls.
        /// </summary>
        private int collectionRestricted = 1000;
        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;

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
                                                   typeof(ADXRibbonSeparator),
                                                   typeof(ADXRibbonSplitButton),
                                                   typeof(ADXRibbonDialogBoxLauncher)
                                                 };

        public ADXRibbonGroup(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public ADXRibbonGroup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        [TypeConverter(typeof(ADXRibbonsConvertor))]
        [Browsable(true)]
        [Description("Item types for which the Ribbon Tab is shown.")]
        [DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation)]
        [Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor))]
        public ADXRibbons Ribbons
        {
            get { return AsRibbon.Ribbons; }
            set { AsRibbon.Ribbons = value; }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string Id
        {
            get { return AsRibbon.Id; }
            set { AsRibbon.Id = value; }
        }

        /// <summary>
        /// The idMso of a built-in group.
        /// </summary>
        [Browsable(true), DefaultValue(""), Description("")]
        public string IdMso
        {
            get { return AsRibbon.IdMso; }
            set { AsRibbon.IdMso = value; }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string Caption
        {
            get { return AsRibbon.Caption; }
            set { AsRibbon.Caption = value; }
        }

        /// <summary>
        /// The image of the group when the ribbon shows it collapsed.
        /// </summary>
        [Browsable(true), DefaultValue(-1), Description("Specifies the bitmap that appears on the ribbon control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(ADXImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(AdvancedImageIndexConverter))]
        public int Image
        {
            get { return AsRibbon.Image; }
            set { AsRibbon.Image = value; }
        }

        [Browsable(true), DefaultValue(null), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public ImageList ImageList
        {
            get { return AsRibbon.ImageList; }
            set { AsRibbon.ImageList = value; }
        }

        [Browsable(true), DefaultValue(""), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public string ImageMso
        {
            get { return AsRibbon.ImageMso; }
            set { AsRibbon.ImageMso = value; }
        }

        [Browsable(true), DefaultValue(true), Description("")]
        public bool Visible
        {
            get { return AsRibbon.Visible; }
            set { AsRibbon.Visible = value; }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string KeyTip
        {
            get { return AsRibbon.KeyTip; }
            set { AsRibbon.KeyTip = value; }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string ScreenTip
        {
            get { return AsRibbon.ScreenTip; }
            set { AsRibbon.ScreenTip = value; }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string SuperTip
        {
            get { return AsRibbon.SuperTip; }
            set { AsRibbon.SuperTip = value; }
        }

        [Browsable(true), DefaultValue(""), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterIdMso
        {
            get { return AsRibbon.InsertAfterIdMso; }
            set { AsRibbon.InsertAfterIdMso = value; }
        }

        [Browsable(true), DefaultValue(""), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertAfterId
        {
            get { return AsRibbon.InsertAfterId; }
            set { AsRibbon.InsertAfterId = value; }
        }

        [Browsable(true), DefaultValue(""), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertBeforeIdMso
        {
            get { return AsRibbon.InsertBeforeIdMso; }
            set { AsRibbon.InsertBeforeIdMso = value; }
        }

        [Browsable(true), DefaultValue(""), Description(""), RefreshProperties(RefreshProperties.Repaint)]
        public string InsertBeforeId
        {
            get { return AsRibbon.InsertBeforeId; }
            set { AsRibbon.InsertBeforeId = value; }
        }

        /// <summary>
        /// Gets or sets a collection of controls that belongs to the group; a dialog box launcher
        /// goes last.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonControlCollectionConverter))]
        [Editor(typeof(ADXRibbonControlCollectionEditor), typeof(UITypeEditor))]
        [Description("Controls of the ribbon group.")]
        public ADXRibbonControlCollection Controls
        {
            get { return controls; }
            set { controls = value; }
        }

        protected override string GetXmlType()
        {
            return "group";
        }

        protected override SortedList GetAttributes()
        {
            SortedList tmpArr = new SortedList();
            IADXRibbonComponent comp = AsRibbon;

            if (IdMso != "")
            {
                tmpArr["idMso"] = comp.IdMso;
                // A built-in group on a built-in tab gets only idMso.
                if (comp.Collection.Owner.AsRibbon.IdMso != "")
                    return tmpArr;
            }
            else
            {
                if (comp.ADXModule.Namespace != "")
                    tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id);
                else
                    tmpArr["id"] = comp.Id;

                tmpArr["getLabel"] = "getLabel_Callback";
                tmpArr["getKeytip"] = "getKeytip_Callback";
                tmpArr["getScreentip"] = "getScreenTip_Callback";
                tmpArr["getSupertip"] = "getSuperTip_Callback";

                if (comp.Image >= 0)
                    tmpArr["getImage"] = "getImage_Callback";
                if (comp.ImageMso != "")
                    tmpArr["imageMso"] = comp.ImageMso;
            }

            if (comp.InsertAfterIdMso != "")
            {
                tmpArr["insertAfterMso"] = comp.InsertAfterIdMso;
            }
            else if (comp.InsertAfterId != "")
            {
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

            tmpArr["getVisible"] = "getVisible_Callback";

            return tmpArr;
        }

        protected override ADXRibbonCustomControl GetRoot()
        {
            return AsRibbon.Collection.Owner.AsRibbon.Root;
        }

        protected override ADXRibbonControlCollection GetControls()
        {
            return controls;
        }

        protected override int GetControlsRestricted()
        {
            return collectionRestricted;
        }

        protected override System.Type[] GetAllowedTypes()
        {
            return allowedTypes;
        }
    }
}
