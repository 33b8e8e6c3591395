// Stand-in for Excel 2007 as a VSTO add-in sees it: the VSTO runtime's add-in object (ThisAddIn),
// whose Application member ObroVik.VSTO reads by reflection, and the Excel Application object, whose
// members the module reads late-bound (Name to tell the host, Version for the Office release).
// Members the module tries and this host lacks (CommandBars, COMAddIns, ActiveWorkbook, events)
// fail as on a host without them, and the module goes on without them.
namespace Office
{
	public class ExcelApplication
	{
		private string version;

		public ExcelApplication(string version)
		{
			this.version = version;
		}

		public string Name
		{
			get { return "Microsoft Excel"; }
		}

		public string Version
		{
			get { return this.version; }
		}
	}

	public class VstoAddIn
	{
		private object application;

		public VstoAddIn(object application)
		{
			this.application = application;
		}

		public object Application
		{
			get { return this.application; }
		}
	}
}
