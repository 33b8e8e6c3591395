// Stand-in for the native COM server ADXVCSUtils.WizardGenerator, which hands the Visual C# Express
// setups (ObroVik.Wizard's ADXWizardInstaller, PelteLor's VCSInstall) the text of the wizard files
// they write. IsRegistered() is its licence check: 0 registered, 1 trial, 2 not activated. This
// stand-in is never activated, so the setups stop there.
// GetItemData(n, 0): n names an item wizard (.vsz text) or an item list (.vsdir text, whose paths
// climb one folder more than the list's depth and whose names carry an "ADX " prefix; the setups
// trim both). GetProjectData(0, k) is the .vsz and GetProjectData(1, k) the .vsdir of project k.
// Lines are separated by ';', the wizard's ProgID starts with "ADXNETWizard" and the project .vsz
// names the install folder as %INSTALLPATH%, the list's package as %RESOURCES% and the source file
// extension as %SAFE_EXT%: the setups fill those in.
using System;
using System.Runtime.InteropServices;

namespace ADXVCSUtils
{
	[ComVisible(true)]
	[ProgId("ADXVCSUtils.WizardGenerator")]
	public class WizardGenerator
	{
		// Item wizards by index: .vsz file name, shown name, suggested file name.
		private static readonly string[][] items = new string[][] {
			new string[] {"OutlookPropertyPageWiz", "Outlook Property Page", "PropertyPage"},
			new string[] {"AddinModuleWiz", "COM Add-in Module", "AddinModule"},
			new string[] {"AddinAdditionalModuleWiz", "COM Add-in Additional Module", "AddinAdditionalModule"},
			null, null, null, null,
			new string[] {"ExcelAddinModuleWiz", "Excel Add-in Module", "ExcelAddinModule"},
			new string[] {"OutlookItemsEventsClassWiz", "Outlook Items Events Class", "OutlookItemsEventsClass"},
			null,
			new string[] {"OutlookFoldersEventsClassWiz", "Outlook Folders Events Class", "OutlookFoldersEventsClass"},
			new string[] {"OutlookItemEventsClassWiz", "Outlook Item Events Class", "OutlookItemEventsClass"},
			new string[] {"ExcelWorksheetEventsClassWiz", "Excel Worksheet Events Class", "ExcelWorksheetEventsClass"},
			new string[] {"ExcelSheetModuleWiz", "Excel Sheet Module", "ExcelSheetModule"},
			new string[] {"WordDocumentModuleWiz", "Word Document Module", "WordDocumentModule"},
			null, null,
			new string[] {"XLLModuleWiz", "XLL Module", "XLLModule"},
			new string[] {"XLLAdditionalModuleWiz", "XLL Additional Module", "XLLAdditionalModule"},
			new string[] {"RTDServerModuleWiz", "RTD Server Module", "RTDServerModule"},
			new string[] {"SmartTagModuleWiz", "Smart Tag Module", "SmartTagModule"}
		};
		// Item lists by index: folder depth below the item templates folder, the item wizards listed.
		private const int itemListAll = 3, itemListObroVik = 4, itemListModules = 5, itemListOutlook = 6, itemListExcel = 9, itemListWord = 15;
		private static readonly int[] allItems = {1, 2, 0, 7, 8, 10, 11, 12, 13, 14, 17, 18, 19, 20};
		private static readonly int[] moduleItems = {1, 2, 7, 13, 14, 17, 18, 19, 20};
		private static readonly int[] outlookItems = {0, 8, 10, 11};
		private static readonly int[] excelItems = {7, 12, 13, 17, 18};
		private static readonly int[] wordItems = {14};
		// Projects by index: file name, shown name, suggested project name.
		private static readonly string[][] projects = new string[][] {
			new string[] {"ADXCOMAdd-in", "COM Add-in", "MyAddin"},
			new string[] {"ADXRTDServer", "RTD Server", "MyRTDServer"},
			new string[] {"ADXSmartTag", "Smart Tag", "MySmartTag"},
			new string[] {"ADXXLLAdd-in", "XLL Add-in", "MyXLLAddin"}
		};

		public int IsRegistered()
		{
			return 2;
		}

		public string GetItemData(int index, int reserved)
		{
			switch (index)
			{
				case itemListAll:
					return GetList(0, allItems);
				case itemListObroVik:
					return GetList(1, allItems);
				case itemListModules:
					return GetList(2, moduleItems);
				case itemListOutlook:
					return GetList(2, outlookItems);
				case itemListExcel:
					return GetList(2, excelItems);
				case itemListWord:
					return GetList(2, wordItems);
			}
			if (index < 0 || index >= items.Length || items[index] == null)
				return string.Empty;
			return GetWizard("ADXNETWizard.ItemWizard", items[index][0]);
		}

		public string GetProjectData(int kind, int project)
		{
			if (project < 0 || project >= projects.Length)
				return string.Empty;
			string[] p = projects[project];
			if (kind == 0)
				return GetWizard("ADXNETWizard.ProjectWizard", p[0]) + ";Param=\"INSTALL_PATH = %INSTALLPATH%\"";
			if (kind == 1)
				return GetEntry(p[0] + ".vsz", p[1], 1, p[2]);
			return string.Empty;
		}

		private static string GetWizard(string progID, string name)
		{
			return "VSWIZARD 7.0;Wizard=" + progID + ";Param=\"WIZARD_NAME = " + name.ToUpper() + "\"";
		}

		private static string GetList(int depth, int[] list)
		{
			string up = "..\\";
			for (int i = 0; i < depth; i++)
				up += "..\\";
			string data = string.Empty;
			for (int i = 0; i < list.Length; i++)
			{
				string[] item = items[list[i]];
				if (data != string.Empty)
					data += ";";
				data += GetEntry(up + item[0] + ".vsz", item[1], i + 1, item[2] + ".%SAFE_EXT%");
			}
			return data;
		}

		// One .vsdir line: path|package|name|sort priority|description|package|icon|flags|suggested name.
		private static string GetEntry(string path, string name, int priority, string baseName)
		{
			return path + "|%RESOURCES%|ADX " + name + "|" + priority + "|Adds a new ADX " + name + "|%RESOURCES%|0|0|" + baseName;
		}
	}
}
