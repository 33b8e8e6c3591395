/*
 * Holds the settings of one action pane: a type name edited at design time, a back-reference to
 * the owning collection and the control shown for it. The collection side fills in the collection
 * and control through the internal setters, since the pane never creates its control itself. When
 * disposed, the pane asks its collection to remove it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using ObroVik.OL;

namespace ObroVik.VSTO
{
    #region ADXActionPane
    /// <summary>
    /// Action pane component
    /// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(false)]
    public sealed class ADXActionPane : Component
    {
        /// <summary>
        /// Guards against a second Dispose call, so the collection's Remove runs only once.
        /// </summary>
        private bool disposed = false;
        private string typeName = string.Empty;
        private ADXActionPaneCollection collection = null;
        private Control control = null;

        #region construction & destruction & methods
        public ADXActionPane(IContainer container)
        {
            InitializeComponent();
        }
        public ADXActionPane()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                disposed = true;
                // The back-reference is set only through SetCollection; if it is null, nothing is
                // removed.
                if (collection != null) collection.Remove(this);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
        #endregion

        #region public properties
        [DefaultValue(""), Browsable(true)]
        [Editor(typeof(ADXProgIdEditor), typeof(UITypeEditor))]
        [Description("A type of an action pane control.")]
        public string TypeName
        {
            get
            {
                return typeName;
            }
            set
            {
                typeName = value;
            }
        }
        #endregion

        #region internal properties and methods
        /// <summary>
        /// Read-only here; stays null until SetControl is called.
        /// </summary>
        [Browsable(false)]
        public Control Control
        {
            get
            {
                return control;
            }
        }

        [Browsable(false)]
        public ADXActionPaneCollection Collection
        {
            get
            {
                return collection;
            }
        }

        /// <summary>
        /// Called by the collection side; the pane does not check the argument, so null detaches
        /// it.
        /// </summary>
        internal void SetCollection(ADXActionPaneCollection collection)
        {
            this.collection = collection;
        }

        internal void SetControl(Control ctrl)
        {
            control = ctrl;
        }
        #endregion
    }
    #endregion
}
