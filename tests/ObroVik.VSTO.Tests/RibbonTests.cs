using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using ObroVik.VSTO;
using OfficeHost;
using Xunit;

namespace ObroVik.VSTO.Tests
{
	/// <summary>
	/// An Excel add-in module as its designer code builds it: a tab with a group and a button.
	/// </summary>
	public class RibbonAddin : ADXExcelAddin
	{
		public readonly Container Parts = new Container();
		public ADXRibbonTab Tab;
		public ADXRibbonGroup Group;
		public ADXRibbonButton Button;

		public RibbonAddin(object vstoApp) : base(vstoApp)
		{
			BeginInit();
			Tab = new ADXRibbonTab(Parts);
			Tab.Id = "tab1";
			Tab.Caption = "My Tab";
			Group = new ADXRibbonGroup(Parts);
			Group.Id = "group1";
			Group.Caption = "My Group";
			Button = new ADXRibbonButton(Parts);
			Button.Id = "button1";
			Button.Caption = "Press";
			Tab.Controls.Add(Group);
			Group.Controls.Add(Button);
			EndInit();
		}

		public override IContainer GetContainer()
		{
			return Parts;
		}
	}

	public class RibbonTests
	{
		// Office's part: start the add-in the way the VSTO template does, ask for the markup, stop.
		private static string CustomUI(Action<RibbonAddin> change, string ribbonID)
		{
			// The add-in's entry under Excel's AddIns key, with its manifest beside the module's assembly.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Excel\AddIns\RibbonTests.Addin"))
				key.SetValue("Manifest", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RibbonTests.Addin.dll.manifest"));
			VstoAddIn vsto = new VstoAddIn(new ExcelApplication("12.0"), delegate { return null; });
			UserBoxes.CloseWhile(delegate { ADXAddinModule.Initialize(vsto, typeof(RibbonAddin)); });
			RibbonAddin module = (RibbonAddin)ADXAddinModule.CurrentInstance;
			try
			{
				if (change != null)
					change(module);
				return ((IRibbonExtensibility)module).GetCustomUI(ribbonID);
			}
			finally
			{
				UserBoxes.CloseWhile(delegate { ADXAddinModule.Finalize(vsto); });
			}
		}

		private static XmlDocument Xml(string customUI)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(customUI);
			return doc;
		}

		private static XmlNamespaceManager Ns(XmlDocument doc)
		{
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("c", "http://schemas.microsoft.com/office/2006/01/customui");
			return ns;
		}

		[Fact]
		public void EveryChildIsWrittenButOneDialogBoxLauncher()
		{
			XmlDocument doc = Xml(CustomUI(delegate(RibbonAddin m)
			{
				ADXRibbonButton second = new ADXRibbonButton(m.Parts);
				second.Id = "button2";
				m.Group.Controls.Add(second);
				for (int i = 1; i <= 2; i++)
				{
					ADXRibbonDialogBoxLauncher launcher = new ADXRibbonDialogBoxLauncher(m.Parts);
					launcher.Id = "launcher" + i;
					m.Group.Controls.Add(launcher);
				}
			}, "Microsoft.Excel.Workbook"));

			XmlNodeList children = doc.SelectNodes("//c:group[@id='group1']/*", Ns(doc));
			Assert.Equal(3, children.Count);
			Assert.Equal(new[] { "button", "button", "dialogBoxLauncher" }, new[] { children[0].LocalName, children[1].LocalName, children[2].LocalName });
			Assert.Equal("launcher1", children[2].FirstChild.Attributes["id"].Value);
		}

		[Fact]
		public void ContextualTabGoesIntoTheTabSetOfItsContext()
		{
			XmlDocument doc = Xml(CustomUI(delegate(RibbonAddin m) { m.Tab.Context = "Excel.TabSetChartTools"; }, "Microsoft.Excel.Workbook"));

			Assert.Null(doc.SelectSingleNode("//c:tabs", Ns(doc)));
			Assert.NotNull(doc.SelectSingleNode("/c:customUI/c:ribbon/c:contextualTabs/c:tabSet[@idMso='TabSetChartTools']/c:tab[@id='tab1']/c:group/c:button", Ns(doc)));
		}

		[Fact]
		public void SeparatorsPlacedByIdGetTheModuleNamespace()
		{
			XmlDocument doc = Xml(CustomUI(delegate(RibbonAddin m)
			{
				m.Namespace = "ns";
				ADXRibbonSeparator separator = new ADXRibbonSeparator(m.Parts);
				separator.Id = "separator1";
				separator.InsertAfterId = "button1";
				m.Group.Controls.Add(separator);
				ADXRibbonMenu menu = new ADXRibbonMenu(m.Parts);
				menu.Id = "menu1";
				ADXRibbonMenuSeparator menuSeparator = new ADXRibbonMenuSeparator(m.Parts);
				menuSeparator.Id = "menuSeparator1";
				menuSeparator.InsertBeforeId = "button1";
				menu.Controls.Add(menuSeparator);
				m.Group.Controls.Add(menu);
			}, "Microsoft.Excel.Workbook"));

			Assert.Equal("ns:button1", doc.SelectSingleNode("//c:separator/@insertAfterQ", Ns(doc)).Value);
			Assert.Equal("ns:button1", doc.SelectSingleNode("//c:menuSeparator/@insertBeforeQ", Ns(doc)).Value);
		}

		[Fact]
		public void ComponentsOfOtherRibbonsAreLeftOut()
		{
			Action<RibbonAddin> wordOnlyButton = delegate(RibbonAddin m) { m.Button.Ribbons = ADXRibbons.msrWordDocument; };

			XmlDocument excel = Xml(CustomUI(wordOnlyButton, "Microsoft.Excel.Workbook"));
			Assert.NotNull(excel.SelectSingleNode("//c:group[@id='group1']", Ns(excel)));
			Assert.Null(excel.SelectSingleNode("//c:button", Ns(excel)));

			XmlDocument contact = Xml(CustomUI(null, "Microsoft.Outlook.Contact"));
			Assert.Null(contact.SelectSingleNode("//c:tab", Ns(contact)));
		}
	}
}
