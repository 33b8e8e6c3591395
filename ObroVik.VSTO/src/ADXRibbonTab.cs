using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
    /// <summary>
    /// A ribbon tab, the root of its groups. A tab with a Context is a contextual tab: the module
    /// writes it into the tab set that Context names.
    /// </summary>
    [DesignTimeVisible(true)]
    [ComVisible(false)]
    [ToolboxItem(false)]
    public class ADXRibbonTab : ADXRibbonCustomControl
    {
        private bool disposed = false;
        /// <summary>
        /// Allows up to 1000 groups.
        /// </summary>
        private int collectionRestricted = 1000;
        private System.ComponentModel.Container components = null;

        private ADXRibbonControlCollection controls = null;

        /// <summary>
        /// Only groups may be placed on a tab.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonGroup) };

        public ADXRibbonTab(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public ADXRibbonTab()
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
        /// The idMso of a built-in tab to which the groups are added.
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
        /// The tab set of a contextual tab, e.g. "Excel.TabSetChartTools": the text after the first
        /// '.' is the idMso of the tab set. Empty for a regular tab.
        /// </summary>
        [Browsable(true), DefaultValue(""), Description("")]
        public string Context
        {
            get { return AsRibbon.Context; }
            set { AsRibbon.Context = value; }
        }

        /// <summary>
        /// Gets or sets a collection of groups that belongs to the tab.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [TypeConverter(typeof(ADXRibbonControlCollectionConverter))]
        [Editor(typeof(ADXRibbonControlCollectionEditor), typeof(UITypeEditor))]
        [Description("Controls of the ribbon tab.")]
        public ADXRibbonControlCollection Controls
        {
            get { return controls; }
            set { controls = value; }
        }

        protected override string GetXmlType()
        {
            return "tab";
        }

        protected override SortedList GetAttributes()
        {
            SortedList tmpArr = new SortedList();
            IADXRibbonComponent comp = AsRibbon;

            tmpArr["getVisible"] = "getVisible_Callback";

            // A built-in tab gets only idMso: its label and key tip stay Office's own.
            if (IdMso != "")
            {
                tmpArr["idMso"] = comp.IdMso;
                return tmpArr;
            }

            if (comp.ADXModule.Namespace != "")
                tmpArr["idQ"] = (comp.ADXModule.Namespace + ":" + comp.Id);
            else
                tmpArr["id"] = comp.Id;

            tmpArr["getLabel"] = "getLabel_Callback";
            tmpArr["getKeytip"] = "getKeytip_Callback";

            // The first non-empty placement wins, in the order after-idMso, after-Id, before-idMso,
            // before-Id; an Id-based placement needs a namespace.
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

            return tmpArr;
        }

        /// <summary>
        /// The tab is the top of its tree.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot()
        {
            return this;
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
