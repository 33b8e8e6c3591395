using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
namespace ObroVik.VSTO 
{
	/// <summary>
	/// The ADXRibbonItem control.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class ADXRibbonItem : ADXRibbonCustomControl
	{
		#region Designer generated code

		private bool disposed = false;
		private System.ComponentModel.Container components = null;

		/// <summary>
		///  A constructor needed for the Windows Form Designer support.
		/// </summary>
		/// <param name="container">The container of this control</param>
		public ADXRibbonItem(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///  A default constructor.
		/// </summary>
		public ADXRibbonItem()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the resources used by the ADXRibbonItem.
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
		/// Ribbon identifier.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public  string Id
		{
			get{return this.AsRibbon.Id;}
			set{this.AsRibbon.Id = value;}
		}
		
		/// <summary>
		/// Specifies the bitmap that appears on the ribbon control.
		/// </summary>
		[Description("Specifies the bitmap that appears on the ribbon control.")]
		[DefaultValue(-1)]
		[Editor(typeof(ADXImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(AdvancedImageIndexConverter))]
		public int Image
		{
			// The default -1 means no image index is selected from the ImageList.
			get{return this.AsRibbon.Image;}
			set{this.AsRibbon.Image = value;}
		}

		/// <summary>
		/// An ImageList component that stores the images associated with a ribbon control.
		/// </summary>
		[Browsable(true), DefaultValue(null), 
		Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList
		{
			get{return this.AsRibbon.ImageList;}
			set{this.AsRibbon.ImageList = value;}
		}

		/// <summary>
		/// Text string that appears beside a control.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public string Caption
		{
			get{return this.AsRibbon.Caption;}
			set{this.AsRibbon.Caption = value;}
		}

		/// <summary>
		/// Text of the tooltip footer
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public string SuperTip
		{
			// The DefaultValue of true on this string property does not match a string value, so
			// the designer never treats the text as being at its default.
			get{return this.AsRibbon.SuperTip;}
			set{this.AsRibbon.SuperTip = value;}
		}

		/// <summary>
		/// Text of the tooltip header
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public string ScreenTip
		{
			get{return this.AsRibbon.ScreenTip;}
			set{this.AsRibbon.ScreenTip = value;}
		}
		
		/// <summary>
		/// Control XML type.
		/// </summary>
		/// <returns>"item"</returns>
		protected override string GetXmlType()
		{
			return "item";
		}
		
		/// <summary>
		/// Control specific XML attributes.
		/// </summary>
		/// <returns>SortedList</returns>
		protected override SortedList GetAttributes()
		{
			// An item emits no attributes of its own; its id, caption, image and tips reach the
			// ribbon through the parent combo box's item callbacks.
			return null;
		}

		/// <summary>
		/// A parent for the custom controls.
		/// </summary>
		/// <returns>ADXRibbonCustomControl</returns>
		protected override ADXRibbonCustomControl GetRoot()
		{
			// The root is found through the owning combo box's collection, so the item must
			// already be placed in a collection.
			return 	this.AsRibbon.Collection.Owner.AsRibbon.Root;
	}

		/// <summary>
		/// Collection of child controls.
		/// </summary>
		/// <returns>ADXRibbonControlCollection</returns>
		protected override ADXRibbonControlCollection GetControls()
		{
			// Items are leaves, with no child controls or items.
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
