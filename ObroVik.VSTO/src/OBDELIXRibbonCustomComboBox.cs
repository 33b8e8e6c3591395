using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

namespace ObroVik.VSTO 
{
	/// <summary>
	/// The ADXRibbonCustomComboBox control.
	/// </summary>
	[DesignTimeVisible(false), System.Runtime.InteropServices.ComVisible(false), ToolboxItem(false)]
	public class ADXRibbonCustomComboBox : ADXRibbonCustomControl
	{
		/// <summary>
		/// A handler of the control's OnChange event.
		/// </summary>
		[Description("")]
		public event ADXRibbonOnActionChange_EventHandler OnChange;
		
		#region Designer generated code
		
		private bool disposed = false;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Only MaxLength and SizeString are kept in fields here; the other properties are stored
		/// on the ribbon component.
		/// </summary>
		private int maxLength = 0;
		private string sizeString = String.Empty;

		/// <summary>
		/// Items collection.
		/// </summary>
		protected ADXRibbonControlCollection items = null;

		private bool inUse = false;
      
		/// <summary>
		///  A constructor needed for the Windows Form Designer support.
		/// </summary>
		/// <param name="container">The container of this control</param>
		public ADXRibbonCustomComboBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///  A default constructor.
		/// </summary>
		public ADXRibbonCustomComboBox()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Releases the resources used by the ADXRibbonCustomComboBox.
		/// </summary>
		/// <param name="disposing"> To release unmanaged and managed resources, set to true, otherwise it should be to false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !this.disposed)
			{
				this.disposed = true;		
				// The item collection is created in InitializeComponent, so every constructor path
				// leaves it non-null here.
				this.items.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This is required for the Windows.Forms Designer support.
		/// </summary>		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.items = new ADXRibbonControlCollection(this, 1000);
		}

		#endregion
		
		/// <summary>
		///  Determines item types for which the Ribbon Tab is shown.
		/// </summary>
		[Browsable(true), TypeConverter(typeof(ADXRibbonsConvertor)), 
		Description("Item types for which the Ribbon Tab is shown."),
		Editor(typeof(ADXRibbonsEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(
			(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | 
			ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | 
			ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation))]
		public new ADXRibbons Ribbons
		{
			get{return this.AsRibbon.Ribbons;}
			set{this.AsRibbon.Ribbons = value;}
		}

		/// <summary>
		/// Ribbon identifier.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public string Id
		{
			get{return this.AsRibbon.Id;}
			set{this.AsRibbon.Id = value;}
		}
		
		/// <summary>
		/// Name of the built-in control for which to override the behavior.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public  string IdMso
		{
			get{return this.AsRibbon.IdMso;}
			set{this.AsRibbon.IdMso = value;}
		}
		
		/// <summary>
		/// Specifies the bitmap that appears on the ribbon control.
		/// </summary>
		[Description("Specifies the bitmap that appears on the ribbon control.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(-1)]
		[Editor(typeof(ADXImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(AdvancedImageIndexConverter))]
		public int Image
		{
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
		/// Name of the image from the set of built-in images.
		/// </summary>
		[Browsable(true), DefaultValue(""), 
		Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string ImageMso
		{
			get{return this.AsRibbon.ImageMso;}
			set{this.AsRibbon.ImageMso = value;}
		}

		/// <summary>
		/// A control's idMso attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), 
		Description(""), 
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
		[Browsable(true), DefaultValue(""), 
		Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeIdMso
		{
			get{return this.AsRibbon.InsertBeforeIdMso;}
			set{this.AsRibbon.InsertBeforeIdMso = value;}
		}

		/// <summary>
		/// A control's id attribute that indicates where to place this element. 
		/// </summary>
		[Browsable(true), DefaultValue(""), 
		Description(""),
		RefreshProperties(RefreshProperties.Repaint)]
		public string InsertBeforeId
		{
			get{return this.AsRibbon.InsertBeforeId;}
			set{this.AsRibbon.InsertBeforeId = value;}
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
		/// Determines, if the text label of a control is visible.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public bool ShowCaption
		{
			get{return this.AsRibbon.ShowCaption;}
			set{this.AsRibbon.ShowCaption = value;}
		}

		/// <summary>
		/// Specifies the number of characters that can be typed in the control.
		/// </summary>
		[Browsable(true), DefaultValue(0), Description("")]
		public int MaxLength
		{
			get{return this.maxLength;}
			set{this.maxLength = value;}
		}

		/// <summary>
		/// Used to indicate how wide to make the control.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public string SizeString
		{
			get{return this.sizeString;}
			set{this.sizeString = value;}
		}

		/// <summary>
		/// Populates the text displayed in the edit box portion of the combo box.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public string Text
		{
			get{return this.AsRibbon.Text;}
			set{this.AsRibbon.Text = value;}
		}

		/// <summary>
		/// Determines, if the control is enabled.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public bool Enabled
		{
			get{return this.AsRibbon.Enabled;}
			set{this.AsRibbon.Enabled = value;}
		}

		/// <summary>
		/// Determines, if the control is visible.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public bool Visible
		{
			get{return this.AsRibbon.Visible;}
			set{this.AsRibbon.Visible = value;}
		}
		
		/// <summary>
		/// Text of the tooltip footer.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public string SuperTip
		{
			get{return this.AsRibbon.SuperTip;}
			set{this.AsRibbon.SuperTip = value;}
		}

		/// <summary>
		/// Text of the tooltip header.
		/// </summary>
		[Browsable(true), DefaultValue(true), Description("")]
		public string ScreenTip
		{
			get{return this.AsRibbon.ScreenTip;}
			set{this.AsRibbon.ScreenTip = value;}
		}

		/// <summary>
		/// Specifies the keyboard shortcut for the control.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("")]
		public string KeyTip
		{
			get{return this.AsRibbon.KeyTip;}
			set{this.AsRibbon.KeyTip = value;}
		}

		/// <summary>
		/// Method that handles the control's onAction event.
		/// </summary>
		/// <param name="e">An instance of the ADXRibbonOnActionEventArgs class.</param>
		protected override void DoInternalAction(ADXRibbonOnActionEventArgs e)
		{
			// The text is stored before the handler runs, so subscribers and later getText
			// requests see the new value even when no handler is attached.
			this.textValue = e.Text;
			// The inUse flag blocks re-entry: an action that arrives while a handler is still
			// running updates the stored text but does not raise OnChange again.
			if(this.OnChange != null && this.inUse == false)
			{
				this.inUse = true;
				try
				{
					this.OnChange(this, e.Control, e.Text);
				}
				catch(Exception exc)
				{
					// A handler exception is wrapped and reported through the module instead of
					// leaving the callback.
					this.AsRibbon.ADXModule.DoError(this, ADXExternalException.Wrap(exc));
				}
				finally
				{
					// The flag is reset in finally so a failing handler does not silence later
					// changes.
					this.inUse = false;
				}
			}
		}

		/// <summary>
		/// Control XML type.
		/// </summary>
		/// <returns>"customComboBox"</returns>
		protected override string GetXmlType()
		{
			return "customComboBox";
		}
		
		/// <summary>
		/// Control specific XML attributes.
		/// </summary>
		/// <returns>SortedList</returns>
		protected override SortedList GetAttributes()
		{
			SortedList list = new SortedList();
			IADXRibbonComponent o = this.AsRibbon;
			if(this.IdMso != String.Empty)
			{
				list["idMso"] = o.IdMso;
				// When both this control and its owner override built-in controls by idMso, only
				// the idMso attribute is emitted and insert positions and getVisible are skipped.
				if(this.AsRibbon.Collection.Owner.AsRibbon.IdMso != String.Empty)
					return list;
			}
			else
			{
				if(o.ADXModule.Namespace != String.Empty) 
					list["idQ"] = o.ADXModule.Namespace +  ":" + o.Id;
				else
					list["id"] = o.Id;
				// Zero or a negative length writes no maxLength; values above 1024 are capped, so
				// 5000 becomes "1024" and 200 stays "200".
				if(this.maxLength > 0)
				{
					if (this.maxLength > 1024)
						list["maxLength"] =  "1024";
					else
						list["maxLength"] = this.maxLength.ToString();
				}
				if(this.sizeString != String.Empty)
					list["sizeString"] = this.sizeString;
				if(o.ImageMso != string.Empty)
					list["imageMso"] = o.ImageMso;
				// The image is supplied at run time through the getImage callback, not as markup.
				if(o.Image >= 0)
					list["getImage"] = "getImage_Callback";
				// showImage is true whenever a built-in image name or an image index of zero or
				// more is set; the default index -1 counts as no image.
				if(o.ImageMso != String.Empty || o.Image >= 0)
					list["showImage"] = "true";
				else
					list["showImage"] = "false";
				// These callback names must match the handler methods that the ribbon invokes by
				// name.
				list["getKeytip"] = "getKeytip_Callback";
				list["getLabel"] = "getLabel_Callback";
				list["getSupertip"] = "getSuperTip_Callback";
				list["getScreentip"] = "getScreenTip_Callback";
				list["getShowLabel"] = "getShowLabel_Callback";
				list["getEnabled"] = "getEnabled_Callback";
				list["getText"] = "getText_Callback";
				list["onChange"] = "OnChange_Callback";
			}
			
			// this attribute set the insert point for the control
			// See the documentation for more details 
			if(o.InsertAfterIdMso != String.Empty) 
				list["insertAfterMso"] = o.InsertAfterIdMso;
			// Insert after the custom control which has a specified Id
			else if(o.InsertAfterId != String.Empty) 
			{
				// An id-based insert point is written only when a module namespace exists, as
				// namespace:id; without one, nothing is written and the insert setting is ignored.
				if(o.ADXModule.Namespace != String.Empty) 
				{
					list["insertAfterQ"] =  o.ADXModule.Namespace +  ":" + o.InsertAfterId;
				}
			}
			else if(o.InsertBeforeIdMso != String.Empty) 
				list["insertBeforeMso"] = o.InsertBeforeIdMso;
			// Insert before the custom control which has a specified Id
			else if(o.InsertBeforeId != String.Empty) 
			{
				if(o.ADXModule.Namespace != String.Empty) 
				{
					list["insertBeforeQ"] =  o.ADXModule.Namespace +  ":" + o.InsertBeforeId;
				}
			}
			// getVisible is added on every path that reaches here, including the idMso case.
			list["getVisible"] = "getVisible_Callback";
			return list;
		}

		/// <summary>
		/// A parent for the custom controls.
		/// </summary>
		/// <returns>ADXRibbonCustomControl</returns>
		protected override ADXRibbonCustomControl GetRoot()
		{
			return 	this.AsRibbon.Collection.Owner.AsRibbon.Root;
		}

		/// <summary>
		/// Collection of child controls.
		/// </summary>
		/// <returns>ADXRibbonControlCollection</returns>
		protected override ADXRibbonControlCollection GetControls()
		{
			return null;
		}

		/// <summary>
		/// Collection of child items.
		/// </summary>
		/// <returns>ADXRibbonControlCollection</returns>
		protected override ADXRibbonControlCollection GetItems()
		{
			// The items collection is exposed to the base class; derived combo boxes publish it as
			// Items.
			return this.items;
		}
	}
}
