using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// The Office menu (the Office button's menu), the root of the controls added to it.
    /// </summary>
    [DesignTimeVisible(true)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public sealed class ADXRibbonOfficeMenu : ADXRibbonCustomControl
    {
        private bool disposed = false;
        /// <summary>
        /// Allows up to 1000 child controls.
        /// </summary>
        private int collectionRestricted = 1000;
        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;

        /// <summary>
        /// The controls the Office menu takes.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonButton),
                                                   typeof(ADXRibbonCheckBox),
                                                   typeof(ADXRibbonGallery),
                                                   typeof(ADXRibbonMenu),
                                                   typeof(ADXRibbonMenuSeparator),
                                                   typeof(ADXRibbonSplitButton)
                                                 };

        public ADXRibbonOfficeMenu(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public ADXRibbonOfficeMenu()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            controls = new ADXRibbonControlCollection(this, collectionRestricted);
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

        [DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonsConvertor))]
        [Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor))]
        [Description("Item types for which the Ribbon Tab is shown.")]
        public ADXRibbons Ribbons
        {
            get { return AsRibbon.Ribbons; }
            set { AsRibbon.Ribbons = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonControlCollectionConverter))]
        [Editor(typeof(ADXRibbonControlCollectionEditor), typeof(UITypeEditor))]
        [Description("Controls of the Office menu.")]
        public ADXRibbonControlCollection Controls
        {
            get { return controls; }
            set { controls = value; }
        }

        protected override ADXRibbonControlCollection GetControls()
        {
            return controls;
        }

        protected override string GetXmlType()
        {
            return "officeMenu";
        }

        /// <summary>
        /// The officeMenu element has no attributes of its own.
        /// </summary>
        protected override SortedList GetAttributes()
        {
            return new SortedList();
        }

        /// <summary>
        /// The Office menu is the top of its tree.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            return this;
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
