using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.OL;
using ObroVik.VSTO;

namespace OfficeHostExample
{
	/// <summary>
	/// Outlook add-in module as the wizard generates it: an explorer bar (button and popup) for the
	/// Inbox, an inspector bar for mail, an options page, a folder page and an extension.
	/// </summary>
	[ComVisible(true)]
	public class OutlookAddin : ADXOutlookModule
	{
		private IContainer components;
		internal ADXOlExplorerCommandBar explorerBar;
		internal ADXCommandBarButton sendButton;
		internal ADXCommandBarPopup toolsPopup;
		internal ADXCommandBarButton firstTool;
		internal ADXCommandBarButton secondTool;
		internal ADXOlInspectorCommandBar inspectorBar;
		internal ADXCommandBarButton replyButton;
		internal ADXOlFolderPage folderPage;
		internal ADXTaskPane notesPane;
		internal Extension extension;

		public OutlookAddin(object application) : base(application)
		{
			InitializeComponent();
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		private void InitializeComponent()
		{
			components = new Container();
			explorerBar = new ADXOlExplorerCommandBar(components);
			sendButton = new ADXCommandBarButton(components);
			toolsPopup = new ADXCommandBarPopup(components);
			firstTool = new ADXCommandBarButton(components);
			secondTool = new ADXCommandBarButton(components);
			inspectorBar = new ADXOlInspectorCommandBar(components);
			replyButton = new ADXCommandBarButton(components);
			folderPage = new ADXOlFolderPage(components);
			notesPane = new ADXTaskPane(components);
			((ISupportInitialize)this).BeginInit();
			explorerBar.CommandBarName = "Example Explorer Bar";
			explorerBar.CommandBarTag = "ExampleExplorerBar";
			explorerBar.FolderName = "Personal Folders\\Inbox";
			explorerBar.ItemTypes = ADXOlExplorerItemTypes.olMailItem;
			explorerBar.Controls.Add(sendButton);
			explorerBar.Controls.Add(toolsPopup);
			sendButton.Caption = "Send Report";
			sendButton.ControlTag = "ExampleSendReport";
			sendButton.Click += delegate(object sender) { Log.Write("Outlook: Send Report clicked"); };
			toolsPopup.Caption = "Tools";
			toolsPopup.ControlTag = "ExampleTools";
			toolsPopup.Controls.Add(firstTool);
			toolsPopup.Controls.Add(secondTool);
			firstTool.Caption = "Archive";
			firstTool.ControlTag = "ExampleArchive";
			secondTool.Caption = "Clean Up";
			secondTool.ControlTag = "ExampleCleanUp";
			inspectorBar.CommandBarName = "Example Inspector Bar";
			inspectorBar.CommandBarTag = "ExampleInspectorBar";
			inspectorBar.ItemTypes = ADXOlInspectorItemTypes.olMail;
			inspectorBar.Controls.Add(replyButton);
			replyButton.Caption = "Quick Reply";
			replyButton.ControlTag = "ExampleQuickReply";
			PageType = "OfficeHostExample.OptionsPage";
			PageTitle = "Example";
			folderPage.FolderName = "Personal Folders\\Inbox";
			folderPage.PageType = "OfficeHostExample.OptionsPage";
			folderPage.PageTitle = "Inbox Rules";
			FolderPages.Add(folderPage);
			notesPane.ControlType = "OfficeHostExample.NotesPane";
			notesPane.Title = "Notes";
			taskPanesCollection.Add(notesPane);
			extension = new Extension(this);
			OutlookForms.Add(this, components);
			OnInitialize += delegate { Log.Write("Outlook: OnInitialize"); };
			OnError += delegate(ADXErrorEventArgs e) { Log.Write("Outlook: error " + e.ADXError.ToString()); };
			OnStartupComplete += delegate { Log.Write("Outlook: OnStartupComplete"); };
			OnBeginShutdown += delegate { Log.Write("Outlook: OnBeginShutdown"); };
			Startup += delegate { Log.Write("Outlook: Startup"); };
			Quit += delegate { Log.Write("Outlook: Quit"); };
			NewExplorer += delegate(object sender, object explorer) { Log.Write("Outlook: NewExplorer"); };
			ExplorerActivate += delegate(object sender, object explorer) { Log.Write("Outlook: ExplorerActivate"); };
			ExplorerFolderSwitch += delegate(object sender, object explorer) { Log.Write("Outlook: ExplorerFolderSwitch"); };
			ExplorerClose += delegate(object sender, object explorer) { Log.Write("Outlook: ExplorerClose"); };
			NewInspector += delegate(object sender, object inspector, string folderName) { Log.Write("Outlook: NewInspector in " + folderName); };
			InspectorActivate += delegate(object sender, object inspector, string folderName) { Log.Write("Outlook: InspectorActivate"); };
			InspectorClose += delegate(object sender, object inspector, string folderName) { Log.Write("Outlook: InspectorClose"); };
			ItemSend += delegate(object sender, ADXOlItemSendEventArgs e) { Log.Write("Outlook: ItemSend"); };
			NewMailEx += delegate(object sender, string entryIDCollection) { Log.Write("Outlook: NewMailEx " + entryIDCollection); };
			ReminderFire += delegate(object sender, object reminder) { Log.Write("Outlook: ReminderFire"); };
			OptionPagesAdd += delegate(object sender, object pages) { Log.Write("Outlook: OptionPagesAdd"); };
			NamespaceOptionPagesAdd += delegate(object sender, object pages, object folder) { Log.Write("Outlook: NamespaceOptionPagesAdd"); };
			((ISupportInitialize)this).EndInit();
		}
	}

	/// <summary>
	/// Word application-level add-in: a ribbon tab with a group and a few controls, a toolbar with a
	/// button and a popup, and a task pane per document window.
	/// </summary>
	[ComVisible(true)]
	public class WordAddin : ADXWordAddin
	{
		private IContainer components;
		internal ADXRibbonTab tab;
		internal ADXRibbonGroup group;
		internal ADXRibbonButton button;
		internal ADXRibbonCheckBox checkBox;
		internal ADXRibbonDropDown dropDown;
		internal ADXRibbonItem smallItem;
		internal ADXRibbonItem largeItem;
		internal ADXRibbonEditBox editBox;
		internal ADXRibbonTab contextTab;
		internal ADXRibbonGroup contextGroup;
		internal ADXRibbonButton contextButton;
		internal ADXRibbonOfficeMenu officeMenu;
		internal ADXRibbonButton menuButton;
		internal ADXCommandBar toolbar;
		internal ADXCommandBarButton toolbarButton;
		internal ADXCommandBarPopup toolbarPopup;
		internal ADXCommandBarButton popupButton;
		internal ADXTaskPane outlinePane;

		public WordAddin(object application) : base(application)
		{
			InitializeComponent();
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		private void InitializeComponent()
		{
			components = new Container();
			tab = new ADXRibbonTab(components);
			group = new ADXRibbonGroup(components);
			button = new ADXRibbonButton(components);
			checkBox = new ADXRibbonCheckBox(components);
			dropDown = new ADXRibbonDropDown(components);
			smallItem = new ADXRibbonItem(components);
			largeItem = new ADXRibbonItem(components);
			editBox = new ADXRibbonEditBox(components);
			contextTab = new ADXRibbonTab(components);
			contextGroup = new ADXRibbonGroup(components);
			contextButton = new ADXRibbonButton(components);
			officeMenu = new ADXRibbonOfficeMenu(components);
			menuButton = new ADXRibbonButton(components);
			toolbar = new ADXCommandBar(components);
			toolbarButton = new ADXCommandBarButton(components);
			toolbarPopup = new ADXCommandBarPopup(components);
			popupButton = new ADXCommandBarButton(components);
			outlinePane = new ADXTaskPane(components);
			((ISupportInitialize)this).BeginInit();
			tab.Id = "exampleTab";
			tab.Caption = "Example";
			tab.Ribbons = ADXRibbons.msrWordDocument;
			tab.Controls.Add(group);
			group.Id = "exampleGroup";
			group.Caption = "Tools";
			group.Ribbons = ADXRibbons.msrWordDocument;
			group.Controls.Add(button);
			group.Controls.Add(checkBox);
			group.Controls.Add(dropDown);
			group.Controls.Add(editBox);
			button.Id = "exampleButton";
			button.Caption = "Count Words";
			button.Ribbons = ADXRibbons.msrWordDocument;
			button.OnClick += delegate(object sender, IRibbonControl control, bool pressed) { Log.Write("Word: ribbon " + control.Id + " clicked"); };
			checkBox.Id = "exampleCheck";
			checkBox.Caption = "Show Marks";
			checkBox.Ribbons = ADXRibbons.msrWordDocument;
			checkBox.OnClick += delegate(object sender, IRibbonControl control, bool pressed) { checkBox.Pressed = pressed; Log.Write("Word: ribbon " + control.Id + " pressed " + pressed); };
			dropDown.Id = "exampleDropDown";
			dropDown.Caption = "Font Size";
			dropDown.Ribbons = ADXRibbons.msrWordDocument;
			dropDown.SizeString = 12;
			dropDown.Items.Add(smallItem);
			dropDown.Items.Add(largeItem);
			dropDown.OnAction += delegate(object sender, IRibbonControl control, string selectedId, int selectedIndex) { Log.Write("Word: ribbon " + control.Id + " selected " + selectedId + " #" + selectedIndex); };
			smallItem.Id = "smallItem";
			smallItem.Caption = "Small";
			largeItem.Id = "largeItem";
			largeItem.Caption = "Large";
			editBox.Id = "exampleEdit";
			editBox.Caption = "Find";
			editBox.Ribbons = ADXRibbons.msrWordDocument;
			editBox.OnChange += delegate(object sender, IRibbonControl control, string text) { Log.Write("Word: ribbon " + control.Id + " text " + text); };
			contextTab.Id = "exampleTableTab";
			contextTab.Caption = "Example Table";
			contextTab.Context = "TabSetTableTools";
			contextTab.Ribbons = ADXRibbons.msrWordDocument;
			contextTab.Controls.Add(contextGroup);
			contextGroup.Id = "exampleTableGroup";
			contextGroup.Caption = "Table";
			contextGroup.Ribbons = ADXRibbons.msrWordDocument;
			contextGroup.Controls.Add(contextButton);
			contextButton.Id = "exampleTableButton";
			contextButton.Caption = "Sum";
			contextButton.Ribbons = ADXRibbons.msrWordDocument;
			officeMenu.Ribbons = ADXRibbons.msrWordDocument;
			officeMenu.Controls.Add(menuButton);
			menuButton.Id = "exampleExport";
			menuButton.Caption = "Export Example";
			menuButton.Ribbons = ADXRibbons.msrWordDocument;
			toolbar.CommandBarName = "Example Toolbar";
			toolbar.CommandBarTag = "ExampleToolbar";
			toolbar.Controls.Add(toolbarButton);
			toolbar.Controls.Add(toolbarPopup);
			toolbarButton.Caption = "Count Words";
			toolbarButton.ControlTag = "ExampleCountWords";
			toolbarButton.Click += delegate(object sender) { Log.Write("Word: Count Words clicked"); };
			toolbarPopup.Caption = "More";
			toolbarPopup.ControlTag = "ExampleMore";
			toolbarPopup.Controls.Add(popupButton);
			popupButton.Caption = "Statistics";
			popupButton.ControlTag = "ExampleStatistics";
			outlinePane.ControlType = "OfficeHostExample.NotesPane";
			outlinePane.Title = "Outline";
			TaskPanes.Add(outlinePane);
			OnInitialize += delegate { Log.Write("Word: OnInitialize"); };
			OnError += delegate(ADXErrorEventArgs e) { Log.Write("Word: error " + e.ADXError.ToString()); };
			OnStartupComplete += delegate { Log.Write("Word: OnStartupComplete"); };
			OnBeginShutdown += delegate { Log.Write("Word: OnBeginShutdown"); };
			NewDocument += delegate(object sender, object doc) { Log.Write("Word: NewDocument"); };
			DocumentOpen += delegate(object sender, object doc) { Log.Write("Word: DocumentOpen"); };
			WindowActivate += delegate(object sender, object doc, object window) { Log.Write("Word: WindowActivate"); };
			DocumentBeforeClose += delegate(object sender, ADXHostBeforeActionEventArgs e) { Log.Write("Word: DocumentBeforeClose"); };
			Quit += delegate { Log.Write("Word: Quit"); };
			OnTaskPaneBeforeCreate += delegate(object sender, ADXTaskPaneCreateEventArgs e) { Log.Write("Word: TaskPaneBeforeCreate"); };
			OnTaskPaneAfterCreate += delegate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control) { Log.Write("Word: TaskPaneAfterCreate"); };
			OnTaskPaneBeforeShow += delegate(object sender, ADXTaskPaneShowEventArgs e) { Log.Write("Word: TaskPaneBeforeShow"); };
			OnTaskPaneAfterShow += delegate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance) { Log.Write("Word: TaskPaneAfterShow"); };
			OnRibbonLoaded += delegate(object sender, IRibbonUI ribbon) { Log.Write("Word: RibbonLoaded"); };
			((ISupportInitialize)this).EndInit();
		}
	}

	/// <summary>
	/// Word document-level customization: its action pane control.
	/// </summary>
	public class WordDocument : ADXWordModule
	{
		private IContainer components;
		internal ADXActionPane actionPane;

		public WordDocument(object document) : base(document)
		{
			InitializeComponent();
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		private void InitializeComponent()
		{
			components = new Container();
			actionPane = new ADXActionPane(components);
			((ISupportInitialize)this).BeginInit();
			actionPane.TypeName = "OfficeHostExample.NotesPane";
			ActionPanes.Add(actionPane);
			OnInitialize += delegate { Log.Write("WordDocument: OnInitialize"); };
			OnError += delegate(ADXErrorEventArgs e) { Log.Write("WordDocument: error " + e.ADXError.ToString()); };
			DocumentBeforeSave += delegate(object sender, ADXHostBeforeSaveEventArgs e) { Log.Write("WordDocument: DocumentBeforeSave"); };
			((ISupportInitialize)this).EndInit();
		}
	}

	/// <summary>
	/// Excel add-in: a toolbar, a task pane and the two Excel events.
	/// </summary>
	[ComVisible(true)]
	public class ExcelAddin : ADXExcelAddin
	{
		private IContainer components;
		internal ADXCommandBar toolbar;
		internal ADXCommandBarButton refreshButton;
		internal ADXTaskPane dataPane;

		public ExcelAddin(object application) : base(application)
		{
			InitializeComponent();
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		private void InitializeComponent()
		{
			components = new Container();
			toolbar = new ADXCommandBar(components);
			refreshButton = new ADXCommandBarButton(components);
			dataPane = new ADXTaskPane(components);
			((ISupportInitialize)this).BeginInit();
			toolbar.CommandBarName = "Example Data";
			toolbar.CommandBarTag = "ExampleData";
			toolbar.Controls.Add(refreshButton);
			refreshButton.Caption = "Refresh";
			refreshButton.ControlTag = "ExampleRefresh";
			dataPane.ControlType = "OfficeHostExample.NotesPane";
			dataPane.Title = "Data";
			TaskPanes.Add(dataPane);
			OnInitialize += delegate { Log.Write("Excel: OnInitialize"); };
			OnError += delegate(ADXErrorEventArgs e) { Log.Write("Excel: error " + e.ADXError.ToString()); };
			WorkbookRowsetComplete += delegate(object sender, object workbook, string description, string sheet, bool success) { Log.Write("Excel: WorkbookRowsetComplete " + sheet + " " + success); };
			AfterCalculate += delegate { Log.Write("Excel: AfterCalculate"); };
			OnTaskPaneAfterCreate += delegate(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control) { Log.Write("Excel: TaskPaneAfterCreate"); };
			((ISupportInitialize)this).EndInit();
		}
	}

	/// <summary>
	/// InfoPath add-in: a toolbar re-bound per window, a task pane and the application events.
	/// </summary>
	[ComVisible(true)]
	public class InfoPathAddin : ADXInfoPathAddin
	{
		private IContainer components;
		internal ADXCommandBar toolbar;
		internal ADXCommandBarButton submitButton;
		internal ADXTaskPane helpPane;

		public InfoPathAddin(object application) : base(application)
		{
			InitializeComponent();
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		private void InitializeComponent()
		{
			components = new Container();
			toolbar = new ADXCommandBar(components);
			submitButton = new ADXCommandBarButton(components);
			helpPane = new ADXTaskPane(components);
			((ISupportInitialize)this).BeginInit();
			toolbar.CommandBarName = "Example Forms";
			toolbar.CommandBarTag = "ExampleForms";
			toolbar.Controls.Add(submitButton);
			submitButton.Caption = "Submit";
			submitButton.ControlTag = "ExampleSubmit";
			helpPane.ControlType = "OfficeHostExample.NotesPane";
			helpPane.Title = "Help";
			taskPanesCollection.Add(helpPane);
			OnInitialize += delegate { Log.Write("InfoPath: OnInitialize"); };
			OnError += delegate(ADXErrorEventArgs e) { Log.Write("InfoPath: error " + e.ADXError.ToString()); };
			NewXDocument += delegate(object sender, object document) { Log.Write("InfoPath: NewXDocument"); };
			XDocumentOpen += delegate(object sender, object document) { Log.Write("InfoPath: XDocumentOpen"); };
			WindowActivate += delegate(object sender, object document, object window) { Log.Write("InfoPath: WindowActivate"); };
			WindowDeactivate += delegate(object sender, object document, object window) { Log.Write("InfoPath: WindowDeactivate"); };
			XDocumentBeforeClose += delegate(object sender, ADXInfoPathXDocumentEventArgs e) { Log.Write("InfoPath: XDocumentBeforeClose"); };
			WindowSize += delegate(object sender, object document, object window) { Log.Write("InfoPath: WindowSize"); };
			XDocumentBeforePrint += delegate(object sender, ADXInfoPathXDocumentEventArgs e) { Log.Write("InfoPath: XDocumentBeforePrint"); };
			XDocumentBeforeSave += delegate(object sender, ADXInfoPathXDocumentEventArgs e) { Log.Write("InfoPath: XDocumentBeforeSave"); };
			XDocumentChange += delegate { Log.Write("InfoPath: XDocumentChange"); };
			Quit += delegate { Log.Write("InfoPath: Quit"); };
			((ISupportInitialize)this).EndInit();
		}
	}

	/// <summary>
	/// An extension living in another part of the add-in (as the Outlook forms manager does): it
	/// advises on the module's extensions connection point and takes the module's events by name.
	/// </summary>
	public class Extension
	{
		public Extension(ADXAddinModule module)
		{
			Guid id = new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");
			System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
			int cookie;
			((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)module).FindConnectionPoint(ref id, out point);
			point.Advise(this, out cookie);
		}

		private void AddinInitialize(object sender, EventArgs e) { Log.Write("Extension: AddinInitialize"); }
		private void AddinStartupComplete(object sender, EventArgs e) { Log.Write("Extension: AddinStartupComplete"); }
		private void AddinBeginShutdown(object sender, EventArgs e) { Log.Write("Extension: AddinBeginShutdown"); }
		private void AddinFinalize(object sender, EventArgs e) { Log.Write("Extension: AddinFinalize"); }
		private void FolderChanged(string folder) { Log.Write("Extension: FolderChanged " + folder); }
	}

	public class NotesPane : UserControl
	{
	}

	public class OptionsPage : UserControl
	{
	}
}
