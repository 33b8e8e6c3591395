using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// The ribbon QAT wrapper class for the IRibbonControl interface
    /// </summary>
    [ToolboxBitmap(typeof(ADXRibbonQuickAccessToolbar), "RibbonQAT.bmp")]
    [DesignTimeVisible(true)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public sealed class ADXRibbonQuickAccessToolbar : ADXRibbonCustomControl
    {
        private bool disposed = false;

        /// <summary>
        /// Allows up to 1000 child controls.
        /// </summary>
        private int collectionRestricted = 1000;
        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;

        /// <summary>
        /// Only buttons and separators may be placed on the quick access toolbar.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonButton),
                                                   typeof(ADXRibbonSeparator)
                                                 };
		
        /// <summary>
        /// Instantiates an ADXRibbonQuickAccessToolbar object
        /// </summary>
        /// <exception cref="ADXException">If failed</exception>
        public ADXRibbonQuickAccessToolbar(System.ComponentModel.IContainer container)
        {
            // The container is added to before the child collection is created.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Instantiates an ADXRibbonQuickAccessToolbar object
        /// <exception cref="ADXException">If failed</exception>
        /// </summary>
        public ADXRibbonQuickAccessToolbar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            controls = new ADXRibbonControlCollection(this, collectionRestricted);
        }

        /// <summary>
        /// The Dispose method disposes an instance of the ADXRibbonQuickAccessToolbar class
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The child collection is disposed only once; the base Dispose still runs on every
                // call.
                if (!disposed)
                {
                    disposed = true;
                    controls.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Specifies that the ribbon contains controls relevant to the specified item types.
        /// </summary>
        [DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonsConvertor))]
        [Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor))]
        [Description("Item types for which the Ribbon Tab is shown.")]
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
        /// Gets or sets a collection of controls that belongs to the ribbon QAT.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonControlCollectionConverter))]
        [Editor(typeof(ADXRibbonControlCollectionEditor), typeof(UITypeEditor))]
        [Description("Controls of the ribbon qat.")]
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
        protected override string GetXmlType()
        {
            return "qat";
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override SortedList GetAttributes()
        {
            // The qat element is written with no attributes of its own; only its children carry
            // content.
            return new SortedList();
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            // The toolbar is the top of its tree, so child controls that walk up through their
            // parents end here.
            return this;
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
