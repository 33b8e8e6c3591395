// Stand-in for the native COM server ADXVSTOUtils.WizardGenerator, which hands the VSTO setup
// (PelteLor.VSTO) the text of the item wizard files it writes for C# and VB. IsRegistered() is its
// licence check: 0 registered, 1 trial, 2 not activated. This stand-in is never activated, so the
// setup stops there.
// GetItemData(n, 0): n = 0-4 is the .vsz of an item wizard of ObroVik.VSTOWizard (ProgID
// ADXNET.ADXVSTOWizard, which takes at least two custom parameters, the first naming the wizard);
// n = 5-8 is an item list (.vsdir text) for the language folder, ObroVikVSTOItems, its Modules and its
// Outlook folder. Lines are separated by ';', the list's package is %RESOURCES% and the source file
// extension %SAFE_EXT%: the setup fills those in.
using System;
using System.Runtime.InteropServices;

namespace ADXVSTOUtils
{
	[ComVisible(true)]
	[ProgId("ADXVSTOUtils.WizardGenerator")]
	public class WizardGenerator
	{
		// Item wizards by index: .vsz file name, wizard name, shown name, suggested file name.
		private static readonly string[][] items = new string[][] {
			new string[] {"ADXVSTOModuleWiz", "ADXMODULEWIZ", "VSTO Module", "AddinModule"},
			new string[] {"ADXVSTOOlOptionsPageWiz", "OUTLOOKOPTIONSPAGEWIZ", "Outlook Options Page", "OptionsPage"},
			new string[] {"ADXVSTOOlItemsEventsWiz", "OUTLOOKITEMSEVENTSWIZ", "Outlook Items Events Class", "OutlookItemsEventsClass"},
			new string[] {"ADXVSTOOlFoldersEventsWiz", "OUTLOOKFOLDERSEVENTSWIZ", "Outlook Folders Events Class", "OutlookFoldersEventsClass"},
			new string[] {"ADXVSTOOlItemEventsWiz", "OUTLOOKITEMEVENTSWIZ", "Outlook Item Events Class", "OutlookItemEventsClass"}
		};
		private static readonly int[] allItems = {0, 1, 2, 3, 4};
		private static readonly int[] moduleItems = {0};
		private static readonly int[] outlookItems = {1, 2, 3, 4};

		public int IsRegistered()
		{
			return 2;
		}

		public string GetItemData(int index, int reserved)
		{
			switch (index)
			{
				case 5:
					return GetList(0, allItems);
				case 6:
					return GetList(1, allItems);
				case 7:
					return GetList(2, moduleItems);
				case 8:
					return GetList(2, outlookItems);
			}
			if (index < 0 || index >= items.Length)
				return string.Empty;
			return "VSWIZARD 7.0;Wizard=ADXNET.ADXVSTOWizard;Param=\"WIZARD_NAME = " + items[index][1] + "\";Param=\"WIZARD_UI = FALSE\"";
		}

		// One .vsdir line per item: path|package|name|sort priority|description|package|icon|flags|suggested name.
		private static string GetList(int depth, int[] list)
		{
			string up = string.Empty;
			for (int i = 0; i < depth; i++)
				up += "..\\";
			string data = string.Empty;
			for (int i = 0; i < list.Length; i++)
			{
				string[] item = items[list[i]];
				if (data != string.Empty)
					data += ";";
				data += up + item[0] + ".vsz|%RESOURCES%|ADX " + item[2] + "|" + (i + 1) + "|Adds a new ADX " + item[2]
					+ "|%RESOURCES%|0|0|" + item[3] + ".%SAFE_EXT%";
			}
			return data;
		}
	}
}
