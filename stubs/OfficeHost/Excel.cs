// Stands in for Excel (Excel Application, Workbooks/Workbook, Window) as the add-in modules reach
// it: members by name and the application events connection point (AppEvents).
using System;
using System.Collections;
using ObroVik.VSTO;

namespace OfficeHost
{
	public class ExcelApplication : EventSource
	{
		private string version;
		private Workbooks workbooks;
		private CommandBars commandBars = new CommandBars();
		private COMAddIns comAddIns = new COMAddIns();
		internal Workbook activeWorkbook;

		public ExcelApplication(string version) : base(typeof(IExcelApplicationEvents))
		{
			this.version = version;
			workbooks = new Workbooks(this);
		}

		public string Name { get { return "Microsoft Excel"; } }
		public string Version { get { return version; } }
		public CommandBars CommandBars { get { return commandBars; } }
		public COMAddIns COMAddIns { get { return comAddIns; } }
		public Workbooks Workbooks { get { return workbooks; } }
		public Workbook ActiveWorkbook { get { return activeWorkbook; } }
		public ExcelWindow ActiveWindow { get { return activeWorkbook == null ? null : activeWorkbook.Window; } }

		/// <summary>
		/// The user recalculates: AfterCalculate follows.
		/// </summary>
		public void Calculate()
		{
			foreach (IExcelApplicationEvents sink in Sinks(typeof(IExcelApplicationEvents)))
				sink.AfterCalculate();
		}

		/// <summary>
		/// A rowset (OLE DB query) of a workbook has been refreshed.
		/// </summary>
		public void RefreshRowset(Workbook workbook, string description, string sheet, bool success)
		{
			foreach (IExcelApplicationEvents sink in Sinks(typeof(IExcelApplicationEvents)))
				sink.WorkbookRowsetComplete(workbook, description, sheet, success);
		}
	}

	public class Workbooks
	{
		private ExcelApplication application;
		private ArrayList list = new ArrayList();

		public Workbooks(ExcelApplication application)
		{
			this.application = application;
		}

		public int Count { get { return list.Count; } }

		public Workbook Item(object index)
		{
			return (Workbook)list[Convert.ToInt32(index) - 1];
		}

		public Workbook Open(string fullName)
		{
			Workbook book = new Workbook(application, fullName);
			list.Add(book);
			application.activeWorkbook = book;
			return book;
		}
	}

	public class Workbook
	{
		private ExcelApplication application;
		private string fullName;
		private DocumentProperties customDocumentProperties = new DocumentProperties();
		private ExcelWindow window;

		public Workbook(ExcelApplication application, string fullName)
		{
			this.application = application;
			this.fullName = fullName;
			window = new ExcelWindow(this);
		}

		public ExcelApplication Application { get { return application; } }
		public string FullName { get { return fullName; } }
		public string Name { get { return System.IO.Path.GetFileName(fullName); } }
		public DocumentProperties CustomDocumentProperties { get { return customDocumentProperties; } }
		public ExcelWindow Window { get { return window; } }
	}

	public class ExcelWindow
	{
		private Workbook workbook;

		public ExcelWindow(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public string Caption { get { return workbook.Name; } }
	}
}
