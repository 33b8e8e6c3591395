using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The base of all ribbon components. It keeps the state the ribbon callbacks read and hands the
	/// markup pieces (element name, attributes, children) of the derived controls to the module
	/// through IADXRibbonComponent (AsRibbon).
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[ComVisible(false)]
	[Designer("ObroVik.Design.ADXRibbonComponentDesigner, ObroVik.Design")]
	public class ADXRibbonCustomControl : Component, IADXRibbonComponent
	{
		private ADXRibbons ribbons = ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation;
		private string id = string.Empty;
		private string idMso = string.Empty;
		private int image = -1;
		private ImageList imageList = null;
		private string imageMso = string.Empty;
		private string insertAfterId = string.Empty;
		private string insertAfterIdMso = string.Empty;
		private string insertBeforeId = string.Empty;
		private string insertBeforeIdMso = string.Empty;
		private string caption = string.Empty;
		private bool showCaption = true;
		private string description = string.Empty;
		private ADXRibbonXControlSize size = ADXRibbonXControlSize.Regular;
		private bool enabled = true;
		private bool visible = true;
		private string superTip = string.Empty;
		private string screenTip = string.Empty;
		private string keyTip = string.Empty;
		private bool pressed = false;
		private string context = string.Empty;
		private int itemHeight = -1;
		private int itemWidth = -1;
		private string title = string.Empty;
		private int tag = 0;
		private ADXAddinModule module = null;
		private ADXRibbonControlCollection collection = null;

		/// <summary>
		/// The text of a combo or edit box; the controls store the text the user typed here.
		/// </summary>
		protected string textValue = string.Empty;
		/// <summary>
		/// The item chosen last in a drop-down or gallery, by id and by index.
		/// </summary>
		protected string selectedId = string.Empty;
		protected int selectedIndex = -1;

		public ADXRibbonCustomControl()
		{
		}

		/// <summary>
		/// The ribbon view of this component.
		/// </summary>
		[Browsable(false)]
		public IADXRibbonComponent AsRibbon
		{
			get { return this; }
		}

		#region virtuals of the controls
		/// <summary>
		/// The customUI element name of the control.
		/// </summary>
		protected virtual string GetXmlType()
		{
			return string.Empty;
		}

		/// <summary>
		/// The element a control wraps itself in (the button of a dialog box launcher or split button).
		/// </summary>
		protected virtual string GetWrappedXmlType()
		{
			return string.Empty;
		}

		protected virtual SortedList GetAttributes()
		{
			return new SortedList();
		}

		protected virtual SortedList GetWrappedAttributes()
		{
			return null;
		}

		/// <summary>
		/// The top of the tree the control stands in (tab, Office menu or QAT).
		/// </summary>
		protected virtual ADXRibbonCustomControl GetRoot()
		{
			return this;
		}

		protected virtual ADXRibbonControlCollection GetControls()
		{
			return null;
		}

		protected virtual ADXRibbonControlCollection GetItems()
		{
			return null;
		}

		/// <summary>
		/// The number of child controls the control takes.
		/// </summary>
		protected virtual int GetControlsRestricted()
		{
			return 0;
		}

		/// <summary>
		/// The types of child controls the control takes.
		/// </summary>
		protected virtual Type[] GetAllowedTypes()
		{
			return new Type[0];
		}

		protected virtual void DoInternalAction(ADXRibbonOnActionEventArgs e)
		{
		}

		protected virtual string GetTitle()
		{
			return this.title;
		}

		/// <summary>
		/// A control that is not valid is left out of the markup with its children.
		/// </summary>
		protected virtual bool Validate()
		{
			return true;
		}

		internal Type[] AllowedTypes
		{
			get { return GetAllowedTypes(); }
		}
		#endregion

		#region IADXRibbonComponent
		ADXRibbons IADXRibbonComponent.Ribbons
		{
			get { return this.ribbons; }
			set { this.ribbons = value; }
		}

		string IADXRibbonComponent.Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		string IADXRibbonComponent.IdMso
		{
			get { return this.idMso; }
			set { this.idMso = value; }
		}

		int IADXRibbonComponent.Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		ImageList IADXRibbonComponent.ImageList
		{
			get { return this.imageList; }
			set { this.imageList = value; }
		}

		string IADXRibbonComponent.ImageMso
		{
			get { return this.imageMso; }
			set { this.imageMso = value; }
		}

		string IADXRibbonComponent.InsertAfterId
		{
			get { return this.insertAfterId; }
			set { this.insertAfterId = value; }
		}

		string IADXRibbonComponent.InsertAfterIdMso
		{
			get { return this.insertAfterIdMso; }
			set { this.insertAfterIdMso = value; }
		}

		string IADXRibbonComponent.InsertBeforeId
		{
			get { return this.insertBeforeId; }
			set { this.insertBeforeId = value; }
		}

		string IADXRibbonComponent.InsertBeforeIdMso
		{
			get { return this.insertBeforeIdMso; }
			set { this.insertBeforeIdMso = value; }
		}

		string IADXRibbonComponent.Caption
		{
			get { return this.caption; }
			set { this.caption = value; }
		}

		bool IADXRibbonComponent.ShowCaption
		{
			get { return this.showCaption; }
			set { this.showCaption = value; }
		}

		string IADXRibbonComponent.Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		ADXRibbonXControlSize IADXRibbonComponent.Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		bool IADXRibbonComponent.Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		bool IADXRibbonComponent.Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		string IADXRibbonComponent.SuperTip
		{
			get { return this.superTip; }
			set { this.superTip = value; }
		}

		string IADXRibbonComponent.ScreenTip
		{
			get { return this.screenTip; }
			set { this.screenTip = value; }
		}

		string IADXRibbonComponent.KeyTip
		{
			get { return this.keyTip; }
			set { this.keyTip = value; }
		}

		bool IADXRibbonComponent.Pressed
		{
			get { return this.pressed; }
			set { this.pressed = value; }
		}

		string IADXRibbonComponent.Context
		{
			get { return this.context; }
			set { this.context = value; }
		}

		string IADXRibbonComponent.Text
		{
			get { return this.textValue; }
			set { this.textValue = value; }
		}

		int IADXRibbonComponent.SelectedItemIndex
		{
			get { return this.selectedIndex; }
			set { this.selectedIndex = value; }
		}

		string IADXRibbonComponent.SelectedItemId
		{
			get { return this.selectedId; }
			set { this.selectedId = value; }
		}

		int IADXRibbonComponent.ItemHeight
		{
			get { return this.itemHeight; }
			set { this.itemHeight = value; }
		}

		int IADXRibbonComponent.ItemWidth
		{
			get { return this.itemWidth; }
			set { this.itemWidth = value; }
		}

		string IADXRibbonComponent.Title
		{
			get { return GetTitle(); }
			set { this.title = value; }
		}

		int IADXRibbonComponent.Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		ADXAddinModule IADXRibbonComponent.ADXModule
		{
			get { return this.module; }
			set { this.module = value; }
		}

		ADXRibbonControlCollection IADXRibbonComponent.Collection
		{
			get { return this.collection; }
			set { this.collection = value; }
		}

		ADXRibbonCustomControl IADXRibbonComponent.Root
		{
			get { return GetRoot(); }
		}

		string IADXRibbonComponent.XmlType
		{
			get { return GetXmlType(); }
		}

		string IADXRibbonComponent.WrappedXmlType
		{
			get { return GetWrappedXmlType(); }
		}

		SortedList IADXRibbonComponent.Attributes
		{
			get { return GetAttributes(); }
		}

		SortedList IADXRibbonComponent.WrappedAttributes
		{
			get { return GetWrappedAttributes(); }
		}

		ADXRibbonControlCollection IADXRibbonComponent.Controls
		{
			get { return GetControls(); }
		}

		ADXRibbonControlCollection IADXRibbonComponent.Items
		{
			get { return GetItems(); }
		}

		bool IADXRibbonComponent.IsValid
		{
			get { return Validate(); }
		}

		void IADXRibbonComponent.DoAction(ADXRibbonOnActionEventArgs e)
		{
			DoInternalAction(e);
		}

		/// <summary>
		/// No control of this library builds its content at run time, so the menu content stays empty.
		/// </summary>
		void IADXRibbonComponent.DoCreateMenu(ADXRibbonOnCreateMenuEventArgs e)
		{
		}
		#endregion
	}
}
