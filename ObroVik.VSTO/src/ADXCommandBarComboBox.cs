using System.Reflection;
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Xml;
using Microsoft.Win32;
using System.ComponentModel.Design.Serialization;

namespace ObroVik.VSTO {
    /// <summary>
    /// Command Bar ComboBox for Microsoft VSTO Add-in
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(false)]
    [DesignTimeVisible(false)]
    [Designer(typeof(ADXCommandBarComboBoxDesigner))]
    public sealed class ADXCommandBarComboBox : ADXCustomCommandBarComboBox
    {
        #region(Designer generated code)

        public ADXCommandBarComboBox(System.ComponentModel.IContainer container) : base(container)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for the ADXCommandBarComboBox object
        /// </summary>
        public ADXCommandBarComboBox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Do not do anything
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        #endregion

        #region(Public properties)

        /// <summary>
        /// Returns or sets the number of lines in a command bar combo box control.
        /// </summary>
        /// <value>0</value>
        /// <remarks>
        /// Type: <c>System.Int32</c>
        /// <para>
        /// Value must be a nonnegative integer. If the value is 0, then the number of lines is limited 
        /// by the height of the drop-down list.
        /// </para>
        /// </remarks>
        [DefaultValue(0)]
        [Browsable(true)]
        [Description("Returns or sets the number of lines in a command bar combo box control.")]
        public int DropDownLines
        {
            get
            {
                return GetDropdownLines();
            }
            set
            {
                // Negative values are silently ignored, and the previous setting stays in place.
                if (value >= 0)
                    SetDropdownLines(value);
            }
        }

        /// <summary>
        /// Returns or sets the width (in pixels) of the list. 
        /// </summary>
        /// <value>100</value>
        /// <remarks>
        /// Type: <c>System.Int32</c>
        /// <para>
        /// Value must be a nonnegative integer. If the value is 0, the width is controlled by Microsoft 
        /// Word. The width will be at least as wide as the control.
        /// </para>
        /// </remarks>
        [DefaultValue(100)]
        [Browsable(true)]
        [Description("Returns or sets the width (in pixels) of the list.")]
        public int DropDownWidth
        {
            get
            {
                return GetDropDownWidth();
            }
            set
            {
                // Negative widths are ignored. A value of 0 is accepted and passed on to the
                // control.
                if (value >= 0)
                    SetDropDownWidth(value);
            }
        }

        /// <summary>
        /// Provides access to the list of items (strings) in the list portion of the combo box.
        /// </summary>
        /// <remarks>
        /// Type: <c>ObroVik.VSTO.ADXStringCollection</c>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [Description("Provides access to the list of items (strings) in the list portion of the combo box.")]
        public ADXStringCollection Items
        {
            get
            {
                return GetItems();
            }
        }

        /// <summary>
        /// Returns or sets the data of the item at a specified position in a combo box control.
        /// </summary>
        /// <remarks>
        /// Type: <c>System.String</c>
        /// </remarks>
        [Browsable(false)]
        public string this[int index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                SetItem(index, value);
            }
        }

        /// <summary>
        /// Returns the number of items in the list.
        /// </summary>
        /// <value>0</value>
        /// <remarks>
        /// Type: <c>System.Int32</c>
        /// </remarks>
        [Browsable(false)]
        public int ListCount
        {
            get
            {
                return GetListCount();
            }
        }

        /// <summary>
        /// Returns or sets the number of list items in the command bar combo box control that appears 
        /// above the separator line.
        /// </summary>
        /// <value>0</value>
        /// <remarks>
        /// Type: <c>System.Int32</c>
        /// </remarks>
        [DefaultValue(0)]
        [Browsable(true)]
        [Description("Returns or sets the number of list items in the command bar combo box control that appears above the separator line.")]
        public int ListHeaderCount
        {
            get
            {
                return GetListHeaderCount();
            }
            set
            {
                // Negative values are ignored. Values above the item count are accepted here, but
                // InitComboBox reapplies only counts within range.
                if (value >= 0)
                    SetListHeaderCount(value);
            }
        }

        /// <summary>
        /// Returns or sets the index number of the selected item in the list portion of the command 
        /// bar combo box controls.
        /// </summary>
        /// <value>0</value>
        /// <remarks>
        /// Type: <c>System.Int32</c>
        /// </remarks>
        [DefaultValue(0)]
        [Browsable(true)]
        [Description("Returns or sets the index number of the selected item in the list portion of the command bar combo box controls.")]
        public int ListIndex
        {
            get
            {
                return GetListIndex();
            }
            set
            {
                // Negative indexes are ignored, so 0 can be set but -1 cannot.
                if (value >= 0)
                    SetListIndex(value);
            }
        }

        /// <summary>
        /// The text of the combo box.
        /// </summary>
        /// <value>String.Empty</value>
        /// <remarks>
        /// Type: <c>System.String</c>
        /// </remarks>
        [DefaultValue("")]
        [Browsable(true)]
        [Description("The text of the combo box.")]
        public string Text
        {
            get
            {
                return GetText();
            }
            set
            {
                SetText(value);
            }
        }

        #endregion

        #region(Implementation of IADXCommandBarComboBox)
        /// <summary>
        /// Rebuilds the native combo box from the stored settings. The saved list index is captured
        /// first because refilling the list can reset it. Nonzero lines and width are applied, and
        /// the items are re-added in order. Any failure is swallowed.
        /// </summary>
        internal override void InitComboBox()
        {
            try
            {
                base.InitComboBox();
                int itemIndex = _ListIndex;
                if (_DropDownLines != 0)
                    SetDropdownLines(_DropDownLines);
                if (_DropDownWidth != 0)
                    SetDropDownWidth(_DropDownWidth);
                _ComboBox.Clear();
                for (int i = 0; i < GetItems().Count; i++)
                    ((_ICommandBarComboBox)_ComboBox).AddItem(GetItems()[i], System.Type.Missing);
                if (_ComboBox.ListCount > 0)
                {
                    // The list index is 1-based and clamped to the item count. For example, 7 with
                    // 5 items selects item 5. An index of 0 restores the stored text instead.
                    if (itemIndex > 0)
                        if (itemIndex <= _ComboBox.ListCount)
                            SetListIndex(itemIndex);
                        else
                            SetListIndex(_ComboBox.ListCount);
                    else
                        Text = _Text;
                    // The header count is reapplied only when it is between 1 and the item count.
                    // For example, 3 with 5 items is applied, and 6 is skipped.
                    if (_ListHeaderCount > 0 && _ListHeaderCount <= _ComboBox.ListCount)
                        SetListHeaderCount(_ListHeaderCount);
                }
            }
            catch { }
        }
        #endregion
    }
}
