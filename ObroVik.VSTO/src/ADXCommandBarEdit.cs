/*
 * Presents a command bar edit box. It reuses the combo box base class but declares the
 * msoControlEdit control type, and it turns every list-related accessor into a no-op that reports
 * zero or an empty string. Only the text is exposed. During InitComboBox the base initialization
 * runs first, and then the stored text is pushed onto the control through the Text property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.VSTO
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [Designer(typeof(ObroVik.VSTO.ADXCommandBarEditDesigner))]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ADXCommandBarEdit : ADXCustomCommandBarComboBox
    {

        #region Constructors

        public ADXCommandBarEdit(System.ComponentModel.IContainer container) : base(container)
        {
            InitializeComponent();
        }
        public ADXCommandBarEdit()
        {
            InitializeComponent();
        }
        #endregion

        #region IDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
        #endregion

        #region Accessors

        /// <summary>
        /// An edit box has no list, so these getters report 0 and the setters discard the value.
        /// The base class sees an empty, zero-width list whatever it tries to set.
        /// </summary>
        protected override int GetDropdownLines()
        {
            return 0;
        }
        protected override void SetDropdownLines(int value)
        {
        }
        protected override int GetDropDownWidth()
        {
            return 0;
        }
        protected override void SetDropDownWidth(int value)
        {
        }
        /// <summary>
        /// Any index yields an empty string and writes are ignored, since there are no items behind
        /// this control.
        /// </summary>
        protected override string GetItem(int index)
        {
            return "";
        }
        protected override void SetItem(int index, string value)
        {
        }
        protected override int GetListCount()
        {
            return 0;
        }
        protected override int GetListHeaderCount()
        {
            return 0;
        }
        protected override void SetListHeaderCount(int value)
        {
        }
        protected override int GetListIndex()
        {
            return 0;
        }
        protected override void SetListIndex(int value)
        {
        }
        /// <summary>
        /// Reads and writes go straight to the base class's GetText and SetText, so this property
        /// adds designer attributes without holding a value of its own.
        /// </summary>
        [Description("The text of the edit box.")]
        [Browsable(true)]
        [DefaultValue("")]
        public String Text
        {
            get
            {
                return this.GetText();
            }
            set
            {
                this.SetText(value);
            }
        }
        #endregion

        #region Locals

        internal override void InitComboBox()
        {
            try
            {
                base.InitComboBox();
                // The stored _Text can only be reapplied after the base initialization has created
                // the control. An exception from either step is swallowed, so initialization never
                // fails from here.
                this.Text = this._Text;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Tells the base class which command bar control type to create for this component.
        /// </summary>
        protected override object GetSupportedTypeControl()
        {
            return MsoControlType.msoControlEdit;
        }
        #endregion

    }
}
