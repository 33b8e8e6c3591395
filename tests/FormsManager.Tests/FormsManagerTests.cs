using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using ObroVik.OL;
using ObroVik.VSTO;
using OfficeHost;
using Xunit;

namespace FormsManager.Tests
{
	/// <summary>
	/// The add-in's Inbox form. It sits on a design-mode site, so ADXForm.Initialize leaves out the
	/// window embedding (user32), which only Windows has.
	/// </summary>
	public class InboxForm : ADXOlForm
	{
		public InboxForm()
		{
			Site = new DesignSite();
		}

		private class DesignSite : ISite
		{
			public IComponent Component { get { return null; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type serviceType) { return null; }
		}
	}

	/// <summary>
	/// An Outlook add-in module with a forms manager, as the designer's serializer writes it.
	/// </summary>
	public class FormsAddin : ADXOutlookModule
	{
		public readonly Container Parts = new Container();
		public ADXOlFormsManager FormsManager;
		public ADXOlFormsCollectionItem InboxItem;

		public FormsAddin(object vstoApp) : base(vstoApp)
		{
			FormsManager = new ADXOlFormsManager(Parts);
			InboxItem = new ADXOlFormsCollectionItem(Parts);
			BeginInit();
			FormsManager.Items.Add(InboxItem);
			InboxItem.ExplorerLayout = ADXOlExplorerLayout.WebViewPane;
			InboxItem.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem;
			InboxItem.FormClassName = typeof(InboxForm).FullName;
			FormsManager.SetOwner(this);
			EndInit();
		}

		public override IContainer GetContainer()
		{
			return Parts;
		}
	}

	/// <summary>
	/// Another add-in with a forms manager, which Office loads into an application domain of its
	/// own; it notes the Synchronize events its module's extensions get.
	/// </summary>
	public class OtherAddin : MarshalByRefObject
	{
		private List<string> keys = new List<string>();

		/// <summary>
		/// Starts the add-in on its own Outlook and gives the object its module puts into the COM
		/// add-in's Object.
		/// </summary>
		public object Load()
		{
			OutlookApplication app = new OutlookApplication("11.0.8206");
			COMAddIn addin = app.COMAddIns.Register("FormsManager.Tests.FormsAddin");
			VstoAddIn vsto;
			List<string> boxes;
			FormsAddin module = FormsManagerTests.Start(app, out vsto, out boxes);
			Guid id = new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");
			IConnectionPoint point;
			int cookie;
			((IConnectionPointContainer)module).FindConnectionPoint(ref id, out point);
			point.Advise(this, out cookie);
			return addin.Object;
		}

		public string[] Keys { get { return keys.ToArray(); } }

		private void Synchronize(string key, object value)
		{
			keys.Add(key);
		}
	}

	public class FormsManagerTests
	{
		// What the library's error path reports (ADXExceptionManager.DoError traces before its box).
		private class Reports : TraceListener
		{
			public List<string> Lines = new List<string>();
			public override void Write(string message) { }
			public override void WriteLine(string message) { }
			public override void WriteLine(string message, string category) { Lines.Add(category + " " + message); }
		}

		// The add-in installed for Outlook (its manifest next to the assembly) and started by the
		// VSTO runtime on the given Outlook; the boxes that open are closed.
		internal static FormsAddin Start(OutlookApplication app, out VstoAddIn vsto, out List<string> boxes)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Outlook\AddIns\FormsManager.Tests.FormsAddin"))
				key.SetValue("Manifest", Path.Combine(Path.GetDirectoryName(typeof(FormsAddin).Assembly.Location), "FormsManager.Tests.FormsAddin.dll.manifest"));
			VstoAddIn addIn = new VstoAddIn(app, app.ActiveWindow);
			vsto = addIn;
			boxes = UserBoxes.CloseWhile(delegate { ADXAddinModule.Initialize(addIn, typeof(FormsAddin)); });
			return (FormsAddin)ADXAddinModule.CurrentInstance;
		}

		private static void Stop(VstoAddIn vsto)
		{
			UserBoxes.CloseWhile(delegate { ADXAddinModule.Finalize(vsto); });
		}

		[Fact]
		public void ModuleStartReachesTheManagerWhichStopsAtItsFirstWindowsCall()
		{
			Reports reports = new Reports();
			Trace.Listeners.Add(reports);
			OutlookApplication app = new OutlookApplication("11.0.8206");
			VstoAddIn vsto;
			List<string> boxes;
			// The flags are static: this run must set them whatever an earlier run left.
			ADXOlFormsManager.State.WasAddinInitialize = false;
			ADXOlFormsManager.State.isAddinInitialize = true;
			FormsAddin module = Start(app, out vsto, out boxes);
			Trace.Listeners.Remove(reports);
			try
			{
				Assert.Same(module, module.FormsManager.AddinModule);
				Assert.Same(app, module.FormsManager.OutlookAppObj);
				// The receiver window of the start-up asks user32 for the desktop window.
				Assert.Contains("ObroVik.OL.ADXOlFormsManager error: ", boxes);
				Assert.Contains(reports.Lines, line => line.Contains("ADXOlFormsManager.DoAddinInitialize") && line.Contains("GetDesktopWindow"));
				Assert.True(ADXOlFormsManager.State.WasAddinInitialize);
				Assert.False(ADXOlFormsManager.State.isAddinInitialize);
			}
			finally
			{
				Stop(vsto);
			}
		}

		[Fact]
		public void WebViewItemKeepsTheInboxSettingsUnderHKCUAndPointsTheInboxAtItsPage()
		{
			OutlookApplication app = new OutlookApplication("11.0.8206");
			VstoAddIn vsto;
			List<string> boxes;
			FormsAddin module = Start(app, out vsto, out boxes);
			try
			{
				MAPIFolder inbox = app.Session.GetDefaultFolder(6);
				inbox.WebViewURL = "http://intranet/";
				// Set by the start-up's default folders, which come after its first Windows call.
				module.FormsManager.InboxFullFolderName = @"Personal Folders\Inbox";
				module.FormsManager.ProcessFolderWebViewPane(null, inbox);
				module.FormsManager.ProcessFolderWebViewPane(null, inbox);

				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(module.RegistryKey + @"\ADXXOL\WebView"))
					Assert.Equal(new string[] { "http://intranet/", "False" }, key.GetValue(inbox.EntryID));
				Assert.EndsWith(@"\" + module.AddinName + "2005.html", inbox.WebViewURL);
				Assert.True(inbox.WebViewOn);
			}
			finally
			{
				Stop(vsto);
			}
		}

		[Fact]
		public void BeginShutdownDeletesTheFormsAndTheWebViewSettingsAndLeavesTheModule()
		{
			OutlookApplication app = new OutlookApplication("11.0.8206");
			VstoAddIn vsto;
			List<string> boxes;
			FormsAddin module = Start(app, out vsto, out boxes);
			ADXOlFormsManager manager = module.FormsManager;
			ADXOlForm form = module.InboxItem.GetForm();
			manager.StoreFolderSettingsInRegistry(app.Session.GetDefaultFolder(6));
			string registryKey = module.RegistryKey;
			bool disposed = false;
			manager.Disposed += delegate { disposed = true; };

			Assert.Empty(UserBoxes.CloseWhile(delegate { ADXAddinModule.Finalize(vsto); }));
			Assert.True(form.IsDisposed);
			Assert.True(disposed);
			Assert.Null(manager.AddinModule);
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
				Assert.Null(key.OpenSubKey("ADXXOL"));
		}

		[Fact]
		public void NotifyAddinsSynchronizesTheConnectedAddinsOfOtherDomains()
		{
			AppDomain domain = AppDomain.CreateDomain("OtherAddin", null, AppDomain.CurrentDomain.SetupInformation);
			OutlookApplication app = new OutlookApplication("11.0.8206");
			VstoAddIn vsto;
			List<string> boxes;
			FormsAddin module = Start(app, out vsto, out boxes);
			try
			{
				OtherAddin other = (OtherAddin)domain.CreateInstanceAndUnwrap(typeof(OtherAddin).Assembly.FullName, typeof(OtherAddin).FullName);
				COMAddIn loaded = app.COMAddIns.Register("Other.Loaded");
				loaded.Object = other.Load();
				loaded.Connect = true;
				app.COMAddIns.Register("Other.NotLoaded").Object = loaded.Object;

				Assert.Empty(UserBoxes.CloseWhile(delegate
				{
					typeof(ADXOlFormsManager).GetMethod("NotifyAddins", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(module.FormsManager, new object[] { "Refresh" });
				}));
				Assert.Equal(new string[] { "Refresh" }, other.Keys);
			}
			finally
			{
				Stop(vsto);
				AppDomain.Unload(domain);
			}
		}
	}
}
