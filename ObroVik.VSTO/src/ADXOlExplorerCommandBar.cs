using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using ObroVik.OL;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// A command bar of the Outlook explorer windows, shown only for the folders and item types
	/// it names.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false)]
	public class ADXOlExplorerCommandBar : ADXCommandBar
	{
		private string folderName = "";
		private ADXFolderNamesCollection folderNames = null;
		private ADXOlExplorerItemTypes itemTypes = ADXOlExplorerItemTypes.olMailItem;

		public ADXOlExplorerCommandBar(IContainer container)
			: base(container)
		{
			InitializeComponent();
		}

		public ADXOlExplorerCommandBar()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			folderNames = new ADXFolderNamesCollection(this);
		}

		/// <summary>
		/// The full name of the folder the bar is shown for; "*" or an empty name: every folder.
		/// </summary>
		[DefaultValue(""), Browsable(true)]
		[Description("A folder for which the command bar will be shown.")]
		public string FolderName
		{
			get
			{
				return folderName;
			}
			set
			{
				folderName = value;
			}
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Folders for which the command bar will be shown.")]
		public ADXFolderNamesCollection FolderNames
		{
			get
			{
				return folderNames;
			}
		}

		[DefaultValue(ADXOlExplorerItemTypes.olMailItem), Browsable(true)]
		[TypeConverter(typeof(ADXOlExplorerItemTypesConvertor)), Editor(typeof(ADXOlExplorerItemTypesEditor), typeof(UITypeEditor))]
		[Description("Item types for which the command bar will be shown.")]
		public ADXOlExplorerItemTypes ItemTypes
		{
			get
			{
				return itemTypes;
			}
			set
			{
				itemTypes = value;
			}
		}
	}
}
#pragma warning restore 1591
