using System;
using System.Collections;
using System.ComponentModel;
namespace ObroVik.VSTO 
{
	/// <summary>
	/// The ADXRibbonComboBox control.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class ADXRibbonComboBox : ADXRibbonCustomComboBox
	{
		#region Designer generated code

		private bool disposed = false;	
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Only ADXRibbonItem children may be added to the Items collection.
		/// </summary>
		private System.Type[] allowedTypes = {typeof(ADXRibbonItem)};
		
		/// <summary>
		///  A constructor needed for the Windows Form Designer support.
		/// </summary>
		/// <param name="container">The container of this control</param>
		public ADXRibbonComboBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///  A default constructor.
		/// </summary>
		public ADXRibbonComboBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the resources used by the ADXRibbonComboBox.
		/// </summary>
		/// <param name="disposing"> To release unmanaged and managed resources, set to true, otherwise it should be to false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !this.disposed)
			{
				this.disposed = true;		
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This is required for the Windows.Forms Designer support.
		/// </summary>		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
		
		/// <summary>
		/// Items of the ribbon combobox.
		/// </summary>
		[CLSCompliant(false), Description("Items of the ribbon combo box."), Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(ADXRibbonItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(ADXRibbonItemCollectionConverter))]
		public new ADXRibbonControlCollection Items
		{
			// The collection itself is read-only as a property; items are changed through the
			// collection, which the designer serializes by content.
			get{return this.items;}
		}

		/// <summary>
		/// Control XML type.
		/// </summary>
		/// <returns>"comboBox"</returns>
		protected override string GetXmlType()
		{
			return "comboBox";
		}
		
		/// <summary>
		/// Control specific XML attributes.
		/// </summary>
		/// <returns>SortedList</returns>
		protected override SortedList GetAttributes()
		{
			// The base attributes are extended, so the id, text, onChange and insert settings stay
			// the same as for the custom combo box.
			SortedList list = base.GetAttributes();
			IADXRibbonComponent o = this.AsRibbon;
			// Item callbacks are added only for a custom combo box with its own Id and no idMso;
			// an overridden built-in control keeps its own items.
			if(this.Id != String.Empty && this.IdMso == string.Empty)
			{
				list["getItemCount"] = "getItemCount_Callback";
				list["getItemID"] = "getItemID_Callback";
				list["getItemImage"] = "getItemImage_Callback";
				list["getItemLabel"] = "getItemLabel_Callback";
				list["getItemScreentip"] = "getItemScreenTip_Callback";
				list["getItemSupertip"] = "getItemSuperTip_Callback";
				// invalidateContentOnDrop asks the ribbon to reload the items each time the list
				// is dropped down.
				list["invalidateContentOnDrop"] = "true";
			}
			return list;
		}

		/// <summary>
		/// Gets allowed types of child controls.
		/// </summary>
		/// <returns>Type[]</returns>
		protected override Type[] GetAllowedTypes()
		{
			return this.allowedTypes;
		}
	}
}
