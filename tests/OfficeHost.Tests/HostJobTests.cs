using System;
using System.Collections.Generic;
using System.Xml;
using ObroVik.VSTO;
using OfficeHost;
using OfficeHostExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test per add-in job, each reading what the example printed while it drove the module on the
/// Office stand-in. Each host run happens once and its lines are shared.
/// </summary>
public class HostJobTests
{
	private static readonly Lazy<List<string>> outlook = new Lazy<List<string>>(delegate { return Run(delegate { Program.RunOutlook(); }); });
	private static readonly Lazy<List<string>> word = new Lazy<List<string>>(delegate { return Run(delegate { Program.RunWord(); }); });

	/// <summary>
	/// Each host run starts from a profile where the example's add-ins left no command bar records.
	/// </summary>
	private static List<string> Run(Action run)
	{
		foreach (string progId in new string[] { "OfficeHostExample", "OfficeHostExample.OutlookAddin", "OfficeHostExample.WordAddin", "OfficeHostExample.ExcelAddin" })
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\Common\VSTOUserData\" + progId, false);
		Log.Lines.Clear();
		run();
		return new List<string>(Log.Lines);
	}

	private static void InOrder(List<string> lines, params string[] expected)
	{
		int at = -1;
		foreach (string line in expected)
		{
			int next = lines.FindIndex(at + 1, delegate(string l) { return l == line; });
			Assert.True(next > at, "missing or out of order: " + line);
			at = next;
		}
	}

	[Fact]
	public void StartFindsTheProgIDAndAUserCloseRemovesTheBars()
	{
		string progId = outlook.Value.Find(delegate(string l) { return l.StartsWith("ProgID: "); });
		Assert.Equal("ProgID: OfficeHostExample.OutlookAddin", progId, StringComparer.OrdinalIgnoreCase);
		InOrder(outlook.Value, "Outlook: OnInitialize", "Outlook: OnStartupComplete", "(box closed: ObroVik for VSTO)",
			"Outlook: OnBeginShutdown", "Inbox explorer after the user unloaded the add-in: no bars");
	}

	[Fact]
	public void CustomUIHoldsEveryControlOfTheRibbonAsked()
	{
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(word.Value.Find(delegate(string l) { return l.StartsWith("customUI: "); }).Substring(10));
		XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
		ns.AddNamespace("c", "http://schemas.microsoft.com/office/2006/01/customui");
		Assert.Equal(4, xml.SelectNodes("//c:tabs/c:tab[@id='exampleTab']/c:group[@id='exampleGroup']/*", ns).Count);
		Assert.Equal(1, xml.SelectNodes("//c:contextualTabs/c:tabSet[@idMso='TabSetTableTools']/c:tab/c:group/c:button[@id='exampleTableButton']", ns).Count);
		Assert.Equal(1, xml.SelectNodes("//c:officeMenu/c:button[@id='exampleExport']", ns).Count);
		Assert.DoesNotContain("exampleTab", word.Value.Find(delegate(string l) { return l.StartsWith("customUI for an Outlook mail: "); }));
	}

	[Fact]
	public void CallbacksReachTheirControls()
	{
		string customUI = word.Value.Find(delegate(string l) { return l.StartsWith("customUI: "); }).Substring(10);
		Assert.Contains("sizeString=\"12\"", customUI);
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(customUI);
		foreach (XmlNode attribute in xml.SelectNodes("//@*"))
			if (attribute.Value.EndsWith("_Callback"))
				Assert.NotNull(typeof(WordAddin).GetMethod(attribute.Value, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance));
		InOrder(word.Value, "Word: RibbonLoaded", "label of exampleButton: Count Words", "Word: ribbon exampleButton clicked",
			"Word: ribbon exampleCheck pressed True", "exampleCheck pressed: True", "exampleDropDown items: 2",
			"Word: ribbon exampleDropDown selected largeItem #1", "Word: ribbon exampleEdit text invoice", "exampleEdit text: invoice");
	}

	[Fact]
	public void ToolbarsAreBuiltWithAllControlsAndFoundAgainOnTheNextStart()
	{
		string bar = "Word: bar 'Example Toolbar' visible, controls: Count Words, More [Statistics]";
		InOrder(word.Value, bar, "Word: Count Words clicked", "Word after quitting: bar 'Example Toolbar' visible, controls: Count Words, More [Statistics]",
			"-- Word, next start", bar, "Word after the user unloaded the add-in: no bars");
		Assert.Contains("Inbox explorer: bar 'Example Explorer Bar' visible, controls: Send Report, Tools [Archive, Clean Up]", outlook.Value);
	}

	[Fact]
	public void OutlookEventsReachTheModuleAndBarsFollowFolderAndItemType()
	{
		InOrder(outlook.Value, "Outlook: Startup", "Outlook: NewExplorer", "Outlook: ExplorerActivate", "Outlook: Send Report clicked",
			"Outlook: ExplorerFolderSwitch", "Calendar explorer: bar 'Example Explorer Bar' hidden, controls: Send Report, Tools [Archive, Clean Up]",
			"Sent Items explorer: bar 'Example Explorer Bar' hidden, controls: Send Report, Tools [Archive, Clean Up]",
			"Outlook: NewInspector in Personal Folders\\Inbox", "mail inspector: bar 'Example Inspector Bar' visible, controls: Quick Reply",
			"Outlook: ItemSend", "Outlook: InspectorClose", "Outlook: NewMailEx 00000001", "Outlook: ReminderFire",
			"Options pages: 1 'Example'", "Outlook: NamespaceOptionPagesAdd", "Inbox pages: 1 'Inbox Rules'");
	}

	[Fact]
	public void WordExcelAndInfoPathEventsReachTheirModules()
	{
		List<string> document = Run(delegate { Program.RunWordDocument(); });
		InOrder(document, "action pane controls: 1", "WordDocument: DocumentBeforeSave");
		List<string> excel = Run(delegate { Program.RunExcel(); });
		InOrder(excel, "Excel: bar 'Example Data' visible, controls: Refresh", "Excel: AfterCalculate", "Excel: WorkbookRowsetComplete Sheet1 True");
		List<string> infoPath = Run(delegate { Program.RunInfoPath(); });
		InOrder(infoPath, "InfoPath: NewXDocument", "InfoPath: WindowActivate", "InfoPath: WindowDeactivate", "InfoPath: XDocumentOpen",
			"InfoPath window: bar 'Example Forms' visible, controls: Submit", "InfoPath: WindowSize", "InfoPath: XDocumentBeforePrint",
			"InfoPath: XDocumentBeforeSave", "InfoPath: XDocumentBeforeClose", "InfoPath: XDocumentChange", "InfoPath: Quit");
	}

	[Fact]
	public void TaskPanesAreMadePerWindowAndPrunedWhenOneCloses()
	{
		InOrder(word.Value, "Word: TaskPaneBeforeCreate", "Word: TaskPaneAfterCreate", "Word: TaskPaneBeforeShow", "Word: TaskPaneAfterShow",
			"Word: NewDocument", "Word: TaskPaneAfterCreate", "task panes: 2", "Word: DocumentBeforeClose", "task panes after closing the memo: 1");
	}

	[Fact]
	public void TheExtensionGetsTheModuleEventsAndDoExtensionEvent()
	{
		InOrder(outlook.Value, "Extension: AddinInitialize", "Extension: AddinStartupComplete", "Extension: FolderChanged Inbox",
			"Extension: AddinBeginShutdown", "Extension: AddinFinalize");
	}

	[Fact]
	public void TaskPaneSettingsReachThePanesOfEveryWindowAndStayWhenAnotherIsActivated()
	{
		foreach (bool windowsInTaskbar in new bool[] { true, false })
		{
			WordApplication app = new WordApplication("12.0.6425");
			app.ShowWindowsInTaskbar = windowsInTaskbar;
			Document letter = app.Documents.Open("/tmp/Letter.docx", "Dear Sir");
			VstoAddIn vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });
			Run(delegate { Hosts.Register("Word", "OfficeHostExample.WordAddin"); Hosts.Start(vsto, typeof(WordAddin)); });
			ADXTaskPane pane = ((WordAddin)ADXAddinModule.CurrentInstance).TaskPanes[0];
			try
			{
				app.Documents.Add();
				pane.DockPosition = ADXCTPDockPosition.ctpDockPositionLeft;
				pane.Visible = false;
				letter.ActiveWindow.Activate();
				Assert.Equal(2, vsto.TaskPanes.Count);
				for (int i = 0; i < vsto.TaskPanes.Count; i++)
				{
					Assert.Equal((int)ADXCTPDockPosition.ctpDockPositionLeft, vsto.TaskPanes[i].DockPosition);
					Assert.False(vsto.TaskPanes[i].Visible, "pane shown again, taskbar mode " + windowsInTaskbar);
				}
			}
			finally
			{
				Hosts.Stop(vsto);
			}
		}
	}

	[Fact]
	public void ADocumentModuleSeesWindowDeactivateOnlyForItsOwnDocument()
	{
		WordApplication app = new WordApplication("11.0.8307");
		Document report = app.Documents.Open("/tmp/Report.doc", "Quarterly report");
		report.CustomDocumentProperties.Add("_AssemblyLocation", "{5B8F1C7E-2F4A-4C55-9E2B-0D6E1A3F7C11}");
		VstoDocument vsto = new VstoDocument(app);
		Run(delegate { Hosts.Start(vsto, typeof(WordDocument)); });
		List<string> deactivated = new List<string>();
		((WordDocument)ADXAddinModule.CurrentInstance).WindowDeactivate += delegate(object sender, object document, object window) { deactivated.Add(((Document)document).FullName); };
		try
		{
			app.Documents.Open("/tmp/Other.doc", "Another text");
			report.ActiveWindow.Activate();
			Assert.Equal(new string[] { "/tmp/Report.doc" }, deactivated.ToArray());
		}
		finally
		{
			Hosts.Stop(vsto);
		}
	}
}
