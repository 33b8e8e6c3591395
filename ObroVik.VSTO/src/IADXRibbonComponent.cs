using System;
using System.Collections;
using System.Windows.Forms;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The common face of every ribbon component (tab, group, control, item). The module builds the
	/// customUI markup through it and answers the ribbon callbacks from its state.
	/// </summary>
	public interface IADXRibbonComponent
	{
		ADXRibbons Ribbons { get; set; }
		string Id { get; set; }
		string IdMso { get; set; }
		int Image { get; set; }
		ImageList ImageList { get; set; }
		string ImageMso { get; set; }
		string InsertAfterId { get; set; }
		string InsertAfterIdMso { get; set; }
		string InsertBeforeId { get; set; }
		string InsertBeforeIdMso { get; set; }
		string Caption { get; set; }
		bool ShowCaption { get; set; }
		string Description { get; set; }
		ADXRibbonXControlSize Size { get; set; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		string SuperTip { get; set; }
		string ScreenTip { get; set; }
		string KeyTip { get; set; }
		bool Pressed { get; set; }
		string Context { get; set; }
		string Text { get; set; }
		int SelectedItemIndex { get; set; }
		string SelectedItemId { get; set; }
		int ItemHeight { get; set; }
		int ItemWidth { get; set; }
		string Title { get; set; }
		int Tag { get; set; }

		/// <summary>
		/// The module the component belongs to; GetCustomUI sets it on every component of the module.
		/// </summary>
		ADXAddinModule ADXModule { get; set; }
		/// <summary>
		/// The collection that holds the component, or null for a root (tab, office menu, QAT).
		/// </summary>
		ADXRibbonControlCollection Collection { get; set; }
		ADXRibbonCustomControl Root { get; }

		string XmlType { get; }
		string WrappedXmlType { get; }
		SortedList Attributes { get; }
		SortedList WrappedAttributes { get; }
		ADXRibbonControlCollection Controls { get; }
		ADXRibbonControlCollection Items { get; }
		bool IsValid { get; }

		void DoAction(ADXRibbonOnActionEventArgs e);
		void DoCreateMenu(ADXRibbonOnCreateMenuEventArgs e);
	}
}
