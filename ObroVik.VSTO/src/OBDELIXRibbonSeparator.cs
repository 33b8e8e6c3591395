using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
namespace ObroVik.VSTO 
{
	/// <summary>
	/// The ADXRibbonSeparator control.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class ADXRibbonSeparator : ADXRibbonCustomControl
	{
		#region Designer generated code

		private bool disposed = false;
		private System.ComponentModel.Container components = null;

		/// <summary>
		///  A constructor needed for the Windows Form Designer support.
		/// </summary>
		/// <param name="container">The container of this control</param>
		public ADXRibbonSeparator(System.ComponentModel.IContainer container)
		{
			// The container takes the component before initialization, as the designer expects.
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///  A default constructor.
		/// </summary>
		public ADXRibbonSeparator()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the resources used by the ADXRibbonSeparator.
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
		///  Determines item types for which the Ribbon Tab is shown.
		/// </summary>
		[Browsable(true), TypeConverter(typeof(ADXRibbonsConvertor)), 
		Description("Item types for which the Ribbon Tab is shown."),
		Editor(typeof(ADXRibbonsEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(
			(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | 
			ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation))]
		public new ADXRibbons Ribbons
		{
			// All placement and identity properties are stored on the ribbon component rather than
			// in fields of this class.
			get{return this.AsRibbon.Ribbons;}
			set{this.AsRibbon.Ribbons = value;}
		}
		
		/// <summary>
		/// Ribbon identifier.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public  string Id
		{
			get{return this.AsRibbon.Id;}
			set{this.AsRibbon.Id = value;}
		}

		/// <summary>
		/// A control's idMso attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterIdMso
		{
			get{return this.AsRibbon.InsertAfterIdMso;}
			set{this.AsRibbon.InsertAfterIdMso = value;}
		}

		/// <summary>
		/// A control's id attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertAfterId
		{
			get{return this.AsRibbon.InsertAfterId;}
			set{this.AsRibbon.InsertAfterId = value;}
		}

		/// <summary>
		/// A control's idMso attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso
		{
			get{return this.AsRibbon.InsertBeforeIdMso;}
			set{this.AsRibbon.InsertBeforeIdMso = value;}
		}

		/// <summary>
		/// A control's id attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId
		{
			get{return this.AsRibbon.InsertBeforeId;}
			set{this.AsRibbon.InsertBeforeId = value;}
		}
		
		/// <summary>
		/// Control XML type.
		/// </summary>
		/// <returns>"separator"</returns>
		protected override string GetXmlType()
		{
			return "separator";
		}
		
		/// <summary>
		/// Control specific XML attributes.
		/// </summary>
		/// <returns>SortedList</returns>
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent o = this.AsRibbon;
			// With a module namespace the id is written qualified as idQ in the form namespace:id,
			// for example a namespace "ns" and Id "sep1" give "ns:sep1"; otherwise the plain id
			// attribute is used.
			if(o.ADXModule.Namespace != String.Empty) 
				list["idQ"] = o.ADXModule.Namespace +  ":" + o.Id;
			else
				list["id"] = o.Id;
			// Only one insert position is emitted, checked in this order: after an idMso, after an
			// id, before an idMso, then before an id; any later settings are ignored.
			if(o.InsertAfterIdMso != String.Empty) 
				list["insertAfterMso"] = o.InsertAfterIdMso;
			else if(o.InsertAfterId != String.Empty) 
				list["insertAfterQ"] = (o.ADXModule.Namespace != String.Empty ? o.ADXModule.Namespace + ":" : "") + o.InsertAfterId;
			else if(o.InsertBeforeIdMso != String.Empty) 
				list["insertBeforeMso"] = o.InsertBeforeIdMso;
			else if(o.InsertBeforeId != String.Empty) 
				list["insertBeforeQ"] = (o.ADXModule.Namespace != String.Empty ? o.ADXModule.Namespace + ":" : "") + o.InsertBeforeId;
			return list;
		}

		/// <summary>
		/// A parent for the custom controls.
		/// </summary>
		/// <returns>ADXRibbonCustomControl</returns>
		protected override ADXRibbonCustomControl GetRoot()
		{
			// The root is reached through the owning collection's owner, so a separator must
			// belong to a collection before this is called.
			return 	this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}

		/// <summary>
		/// Collection of child controls.
		/// </summary>
		/// <returns>ADXRibbonControlCollection</returns>
		protected override ADXRibbonControlCollection GetControls()
		{
			// A separator has no child controls or items, so both collections are null.
			return null;
		}

		/// <summary>
		/// Collection of child items.
		/// </summary>
		/// <returns>ADXRibbonControlCollection</returns>
		protected override ADXRibbonControlCollection GetItems()
		{
			return null;
		}
	}
}
