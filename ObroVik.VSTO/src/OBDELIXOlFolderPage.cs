/*
 * Describes one Outlook folder property page: the folders it targets (FolderName, defaulting to
 * "*", and the FolderNames collection), the item types, the page's type name and its tab title.
 * PageControl creates the page control lazily by resolving PageType as a type name in the add-in
 * module's assembly. It then copies PageTitle into the control's string Caption property through
 * reflection when such a property exists. The module reference comes from SetCollection, which
 * takes the collection's Owner, or from SetModule. It has to be set before PageControl is first
 * read with a non-empty PageType. Dispose removes the page from its collection and disposes the
 * control it holds.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using ObroVik.OL;

namespace ObroVik.VSTO
{
    #region ADXOlFolderPage
    /// <summary>
    /// Outlook folder property page component
    /// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
    public sealed class ADXOlFolderPage : Component
    {
        /// <summary>
        /// Set on the first disposing call, so a repeated Dispose neither removes the page twice
        /// nor disposes the control twice.
        /// </summary>
        private bool disposed = false;
        private string folderName = "*";
        private string pageType = "";
        private string pageTitle = "";
        private Control pageControl = null;
        private ADXAddinModule addinModule = null;
        private ADXOlFolderPageCollection collection = null;
        private ADXFolderNamesCollection folderNames = null;
        private ADXOlExplorerItemTypes itemTypes = ADXOlExplorerItemTypes.olMailItem;

        public ADXOlFolderPage(IContainer container)
        {
            InitializeComponent();
        }
        public ADXOlFolderPage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                disposed = true;
                if (collection != null) collection.Remove(this);
                if (pageControl != null)
                {
                    // Any exception from the control's own Dispose is swallowed, so base.Dispose
                    // still runs.
                    try { pageControl.Dispose(); }
                    catch {}
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            folderNames = new ADXFolderNamesCollection(this);
        }

        #region public properties
        [DefaultValue("*"), Browsable(true)]
        [Description("A folder for which the property page will be shown.")]
        public string FolderName
        {
            get
            {
                return folderName;
            }
            set
            {
                folderName = value;
            }
        }

        [Browsable(true)]
        [Description("Folders for which the property page will be shown."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ADXFolderNamesCollection FolderNames
        {
            get
            {
                return folderNames;
            }
        }

        [DefaultValue(""), Browsable(true)]
        [TypeConverter(typeof(ADXForCheckingPurposesConverter))]
        [Editor(typeof(ADXProgIdEditor), typeof(UITypeEditor))]
        [Description("A ProgID of the property page.")]
        public string PageType
        {
            get
            {
                return pageType;
            }
            set
            {
                pageType = value;
            }
        }

        [DefaultValue(""), Browsable(true)]
        [Description("A title of the property page tab.")]
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                pageTitle = value;
                // A title change reaches a control that already exists only if PageType is
                // non-empty. For example, setting PageTitle to "Sync" after creation sets the
                // control's Caption to "Sync". If there is no string Caption property, nothing
                // happens.
                if (pageControl != null && pageType != string.Empty)
                {
                    PropertyInfo p = pageControl.GetType().GetProperty("Caption", typeof(string));
                    if (p != null)
                    {
                        try { p.SetValue(pageControl, pageTitle, null); }
                        catch {}                        
                    }
                }
            }
        }

        [Browsable(false)]
		[Description("Gets a control that represents an Outlook Folder Page.")]
        public Control PageControl
        {
            get
            {
                // The created control is cached, so later reads return it. If creation fails,
                // pageControl stays null and the next read tries again.
                if (pageControl == null && PageType != string.Empty)
                {
                    // Passing false makes GetType return null instead of throwing for an unknown
                    // name. The name must be a full type name inside the add-in module's assembly,
                    // and addinModule must not be null here.
                    Type pageCtrlType = addinModule.GetType().Assembly.GetType(PageType, false);
                    if (pageCtrlType != null)
                    {
                        // The "as" cast yields null when the created type is not a Control.
                        // Exceptions from the constructor go to the module's DoError instead of
                        // propagating.
                        try { pageControl = Activator.CreateInstance(pageCtrlType) as Control; }
                        catch(Exception ex) { addinModule.DoError(this, ex); }                        
                        // An empty title leaves the control's own Caption unchanged.
                        if (pageControl != null && PageTitle != string.Empty)
                        {
                            PropertyInfo p = pageControl.GetType().GetProperty("Caption", typeof(string));
                            if (p != null)
                            {
                                try { p.SetValue(pageControl, PageTitle, null); }
                                catch {}
                            }
                        } 
                    }
                }
                return pageControl;
            }
            set
            {
                // Assigning a control directly skips lazy creation. Whatever is stored here is
                // disposed by Dispose.
                pageControl = value;
            }
        }

        [DefaultValue(ADXOlExplorerItemTypes.olMailItem), Browsable(true),
        TypeConverter(typeof(ADXOlExplorerItemTypesConvertor)), Editor(typeof(ADXOlExplorerItemTypesEditor), typeof(UITypeEditor))]
        [Description("Item types for which the property page will be shown.")]
        public ADXOlExplorerItemTypes ItemTypes
        {
            get
            {
                return itemTypes;
            }
            set
            {
                itemTypes = value;
            }
        }

        [Browsable(false)]
        public ADXOlFolderPageCollection Collection
        {
            get { return collection; }
        }
        #endregion

        #region internal
        internal void SetCollection(ADXOlFolderPageCollection collection)
        {
            this.collection = collection;
            // Passing null detaches the page but keeps the previously set module.
            if (collection != null) addinModule = collection.Owner;
        }
        /// <summary>
        /// Supplies the module for a page that gets it without going through SetCollection;
        /// PageControl needs it to resolve PageType.
        /// </summary>
        internal void SetModule(ADXAddinModule module)
        {            
            addinModule = module;
        }
        #endregion
    }
    #endregion
}
