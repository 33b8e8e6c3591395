using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// Wraps the MSO drop-down list (msoControlDropdown): a combo box whose text can only be
	/// chosen from its items.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public sealed class ADXCommandBarDropDownList : ADXCustomCommandBarComboBox
	{
		public ADXCommandBarDropDownList(IContainer container)
			: base(container)
		{
		}

		public ADXCommandBarDropDownList()
		{
		}

		[DefaultValue(0), Browsable(true)]
		[Description("Returns or sets the number of lines in the drop-down list.")]
		public int DropDownLines
		{
			get
			{
				return GetDropdownLines();
			}
			set
			{
				if (value >= 0)
					SetDropdownLines(value);
			}
		}

		[DefaultValue(100), Browsable(true)]
		[Description("Returns or sets the width (in pixels) of the list.")]
		public int DropDownWidth
		{
			get
			{
				return GetDropDownWidth();
			}
			set
			{
				if (value >= 0)
					SetDropDownWidth(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
		[Description("Provides access to the list of items (strings) of the drop-down list.")]
		public ADXStringCollection Items
		{
			get
			{
				return GetItems();
			}
		}

		[Browsable(false)]
		public int ListCount
		{
			get
			{
				return GetListCount();
			}
		}

		[DefaultValue(0), Browsable(true)]
		[Description("Returns or sets the number of list items that appear above the separator line.")]
		public int ListHeaderCount
		{
			get
			{
				return GetListHeaderCount();
			}
			set
			{
				if (value >= 0)
					SetListHeaderCount(value);
			}
		}

		[DefaultValue(0), Browsable(true)]
		[Description("Returns or sets the index number of the selected item.")]
		public int ListIndex
		{
			get
			{
				return GetListIndex();
			}
			set
			{
				if (value >= 0)
					SetListIndex(value);
			}
		}

		/// <summary>
		/// Fills the host list from the items, then selects the stored index (clamped to the
		/// item count) and sets the header count when it is within the item count.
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
					_ComboBox.AddItem(GetItems()[i], System.Type.Missing);
				if (_ComboBox.ListCount > 0)
				{
					if (itemIndex > 0)
						SetListIndex(itemIndex <= _ComboBox.ListCount ? itemIndex : _ComboBox.ListCount);
					if (_ListHeaderCount > 0 && _ListHeaderCount <= _ComboBox.ListCount)
						SetListHeaderCount(_ListHeaderCount);
				}
			}
			catch { }
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlDropdown;
		}
	}
}
#pragma warning restore 1591
