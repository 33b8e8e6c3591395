using System;
using System.Windows.Forms;
using ObroVik.VSTO;
using OfficeHost;

namespace OfficeHostExample
{
	/// <summary>
	/// Loads one small add-in module per Office host on the stand-in and drives it as Office does.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string host = args.Length > 0 ? args[0].ToLowerInvariant() : "all";
			if (host == "all" || host == "outlook")
				RunOutlook();
			if (host == "all" || host == "word")
				RunWord();
			if (host == "all" || host == "worddocument")
				RunWordDocument();
			if (host == "all" || host == "excel")
				RunExcel();
			if (host == "all" || host == "infopath")
				RunInfoPath();
			return 0;
		}

		/// <summary>
		/// Outlook 2003: explorer and inspector bars, the Outlook events, option and folder pages, the
		/// extension reached through the COM add-in's Object.
		/// </summary>
		public static OutlookApplication RunOutlook()
		{
			Log.Write("== Outlook");
			Hosts.Register("Outlook", "OfficeHostExample.OutlookAddin");
			OutlookApplication app = new OutlookApplication("11.0.8206");
			app.COMAddIns.Register("OfficeHostExample.OutlookAddin");
			MAPIFolder inbox = app.Session.GetDefaultFolder(6);
			MAPIFolder calendar = app.Session.GetDefaultFolder(9);
			Explorer explorer = inbox.GetExplorer(Type.Missing);
			explorer.Activate();
			VstoAddIn vsto = new VstoAddIn(app, app.ActiveWindow);

			ADXAddinModule module = Hosts.Start(vsto, typeof(OutlookAddin));
			Log.Write("ProgID: " + module.AddinName);
			Hosts.PrintBars("Inbox explorer", explorer.CommandBars);
			(Hosts.FindControl(explorer.CommandBars, "ExampleSendReport") as CommandBarButton).UserClick();
			explorer.SelectFolder(calendar);
			Hosts.PrintBars("Calendar explorer", explorer.CommandBars);
			explorer.SelectFolder(app.Session.GetDefaultFolder(5));
			Hosts.PrintBars("Sent Items explorer", explorer.CommandBars);
			explorer.SelectFolder(inbox);

			OutlookItem mail = new OutlookItem(inbox, 43, "Hello");
			mail.Display();
			Hosts.PrintBars("mail inspector", (CommandBars)mail.GetInspector.CommandBars);
			app.Send(mail);
			mail.GetInspector.Close(0);
			app.ReceiveMail("00000001");
			app.Reminders.Fire(mail);
			PropertyPages pages = app.ShowOptions();
			Log.Write("Options pages: " + pages.Count + (pages.Count > 0 ? " '" + pages.Title(1) + "'" : string.Empty));
			pages = app.Session.ShowFolderProperties(inbox);
			Log.Write("Inbox pages: " + pages.Count + (pages.Count > 0 ? " '" + pages.Title(1) + "'" : string.Empty));

			object index = "OfficeHostExample.OutlookAddin";
			object remote = app.COMAddIns.Item(ref index).Object;
			remote.GetType().InvokeMember("DoExtensionEvent", System.Reflection.BindingFlags.InvokeMethod, null, remote,
				new object[] { Hosts.ExtensionsID, "FolderChanged", new object[] { "Inbox" } });

			Hosts.Stop(vsto);
			Hosts.PrintBars("Inbox explorer after the user unloaded the add-in", explorer.CommandBars);
			return app;
		}

		/// <summary>
		/// Word 2007 application-level: ribbon XML and callbacks, a toolbar found again on the next
		/// start, task panes per document window.
		/// </summary>
		public static WordApplication RunWord()
		{
			Log.Write("== Word");
			Hosts.Register("Word", "OfficeHostExample.WordAddin");
			WordApplication app = new WordApplication("12.0.6425");
			app.Documents.Open("/tmp/Letter.docx", "Dear Sir");
			VstoAddIn vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });

			ADXAddinModule module = Hosts.Start(vsto, typeof(WordAddin));
			Log.Write("ProgID: " + module.AddinName);
			Log.Write("customUI for an Outlook mail: " + ((IRibbonExtensibility)module).GetCustomUI("Microsoft.Outlook.Mail.Read"));
			Log.Write("customUI: " + ((IRibbonExtensibility)module).GetCustomUI("Microsoft.Word.Document"));
			Hosts.Callback(module, "ribbonLoaded_Callback", new RibbonUI());
			Log.Write("label of exampleButton: " + Hosts.Callback(module, "getLabel_Callback", new RibbonControl("exampleButton")));
			Hosts.Callback(module, "onActionCommon_Callback", new RibbonControl("exampleButton"));
			Hosts.Callback(module, "onActionState_Callback", new RibbonControl("exampleCheck"), true);
			Log.Write("exampleCheck pressed: " + Hosts.Callback(module, "getPressed_Callback", new RibbonControl("exampleCheck")));
			Log.Write("exampleDropDown items: " + Hosts.Callback(module, "getItemCount_Callback", new RibbonControl("exampleDropDown")));
			Hosts.Callback(module, "onActionSelected_Callback", new RibbonControl("exampleDropDown"), "largeItem", 1);
			Hosts.Callback(module, "OnChange_Callback", new RibbonControl("exampleEdit"), "invoice");
			Log.Write("exampleEdit text: " + Hosts.Callback(module, "getText_Callback", new RibbonControl("exampleEdit")));

			Hosts.PrintBars("Word", app.CommandBars);
			(Hosts.FindControl(app.CommandBars, "ExampleCountWords") as CommandBarButton).UserClick();
			Document memo = app.Documents.Add();
			Log.Write("task panes: " + vsto.TaskPanes.Count);
			memo.Close();
			app.Documents.Item(1).ActiveWindow.Activate();
			Log.Write("task panes after closing the memo: " + vsto.TaskPanes.Count);

			app.Quit();
			Hosts.Stop(vsto);
			Hosts.PrintBars("Word after quitting", app.CommandBars);

			Log.Write("-- Word, next start");
			vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });
			Hosts.Start(vsto, typeof(WordAddin));
			Hosts.PrintBars("Word", app.CommandBars);
			Hosts.Stop(vsto);
			Hosts.PrintBars("Word after the user unloaded the add-in", app.CommandBars);
			return app;
		}

		/// <summary>
		/// Word 2003 document-level customization: the action pane and the document's events.
		/// </summary>
		public static VstoDocument RunWordDocument()
		{
			Log.Write("== Word document");
			WordApplication app = new WordApplication("11.0.8307");
			Document doc = app.Documents.Open("/tmp/Report.doc", "Quarterly report");
			doc.CustomDocumentProperties.Add("_AssemblyLocation", "{5B8F1C7E-2F4A-4C55-9E2B-0D6E1A3F7C11}");
			VstoDocument vsto = new VstoDocument(app);

			Hosts.Start(vsto, typeof(WordDocument));
			Log.Write("action pane controls: " + vsto.Pane.Controls.Count);
			doc.Save();
			Hosts.Stop(vsto);
			return vsto;
		}

		/// <summary>
		/// Excel 2007: toolbar, task pane, WorkbookRowsetComplete and AfterCalculate.
		/// </summary>
		public static ExcelApplication RunExcel()
		{
			Log.Write("== Excel");
			Hosts.Register("Excel", "OfficeHostExample.ExcelAddin");
			ExcelApplication app = new ExcelApplication("12.0.6425");
			Workbook book = app.Workbooks.Open("/tmp/Sales.xlsx");
			VstoAddIn vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });

			Hosts.Start(vsto, typeof(ExcelAddin));
			Hosts.PrintBars("Excel", app.CommandBars);
			Log.Write("task panes: " + vsto.TaskPanes.Count);
			app.Calculate();
			app.RefreshRowset(book, "Orders query", "Sheet1", true);
			Hosts.Stop(vsto);
			return app;
		}

		/// <summary>
		/// InfoPath 2007: its application events, the toolbar per window, a task pane per window.
		/// </summary>
		public static InfoPathApplication RunInfoPath()
		{
			Log.Write("== InfoPath");
			InfoPathApplication app = new InfoPathApplication("12.0.6425");
			VstoAddIn vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });

			Hosts.Start(vsto, typeof(InfoPathAddin));
			app.OpenForm("/tmp/Expense.xml", true);
			app.OpenForm("/tmp/Travel.xml", false);
			Hosts.PrintBars("InfoPath window", app.ActiveWindow.CommandBars);
			Log.Write("task panes: " + vsto.TaskPanes.Count);
			app.ActiveWindow.Resize();
			app.ActiveWindow.Print();
			app.ActiveWindow.Save();
			app.ActiveWindow.Close();
			app.ActiveWindow.Activate();
			Log.Write("task panes after closing a form: " + vsto.TaskPanes.Count);
			app.Quit();
			Hosts.Stop(vsto);

			Log.Write("-- InfoPath, next start");
			vsto = new VstoAddIn(app, delegate { return app.ActiveWindow; });
			Hosts.Start(vsto, typeof(InfoPathAddin));
			app.ActiveWindow.Activate();
			Hosts.PrintBars("InfoPath window", app.ActiveWindow.CommandBars);
			Hosts.Stop(vsto);
			Hosts.PrintBars("InfoPath after the user unloaded the add-in", app.ActiveWindow.CommandBars);
			return app;
		}
	}
}
