using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The two setup programs, run through their Main as the installer runs them. The registry is
/// Mono's file store (MONO_REGISTRY_PATH points it at a temp folder); each test seeds its keys.
/// </summary>
public class SetupProgramTests : IDisposable
{
	private const string Express = @"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for VS Express";
	private const string Vsto = @"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2007 for VSTO";
	private readonly string root = Path.Combine(Path.GetTempPath(), "peltelor-" + Guid.NewGuid().ToString("N"));

	public SetupProgramTests()
	{
		Directory.CreateDirectory(Path.Combine(root, "Bin"));
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ObroVik", false);
	}

	public void Dispose()
	{
		Directory.Delete(root, true);
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ObroVik", false);
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VCSExpress", false);
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VBExpress", false);
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VisualStudio\8.0", false);
	}

	private static int Run(string program, out int boxes, params string[] args)
	{
		List<string> captions;
		int rc = Run(program, out captions, args);
		boxes = captions.Count;
		return rc;
	}

	private static int Run(string program, out List<string> captions, params string[] args)
	{
		int rc = -1;
		captions = UserBoxes.CloseWhile(delegate
		{
			rc = (int)Assembly.Load(program).EntryPoint.Invoke(null, new object[] { args });
		});
		return rc;
	}

	private string Seed(string relativePath)
	{
		string path = Path.Combine(root, relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, "seed");
		return path;
	}

	[Fact]
	public void ExpressWithoutArgumentsFailsAfterItsErrorBox()
	{
		int boxes;
		Assert.Equal(1, Run("PelteLor", out boxes));
		Assert.Equal(1, boxes);
	}

	[Fact]
	public void ExpressInstallWritesProductKeyThenStopsAtTheMissingHelpers()
	{
		int boxes;
		Assert.Equal(1, Run("PelteLor", out boxes, "Install", root, "1", "", "1", ""));
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Express))
		{
			Assert.Equal(1, key.GetValue("VS2005"));
			Assert.Equal(1, key.GetValue("VCSExpress9"));
			Assert.Null(key.GetValue("VBExpress"));
		}
		Assert.Equal(1, boxes);
		Assert.Empty(Directory.GetFiles(Path.Combine(root, "Bin")));
	}

	[Fact]
	public void ExpressUninstallRemovesTemplatesKeysAndLibraries()
	{
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VCSExpress\8.0\Setup\VC#"))
			key.SetValue("ProductDir", Path.Combine(root, "vcs"));
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VBExpress\8.0\Setup\VB"))
			key.SetValue("ProductDir", Path.Combine(root, "vb"));
		Registry.LocalMachine.CreateSubKey(Express).SetValue("VS2005", 1);
		Registry.LocalMachine.CreateSubKey(Express + @"\ObroVik.MSO.2005, Version=4.0.0.0");
		string item = Seed(@"vcs/CSharpProjectItems/AddinModuleWiz.vsz");
		string set = Seed(@"vcs/CSharpProjectItems/ObroVikItems/ObroVikItems.vsdir");
		string project = Seed(@"vcs/CSharpProjects/ADXCOMAdd-in.vsz");
		string library = Seed(@"Bin/ObroVik.MSO.2005.dll");
		string vbItems = Seed(@"vb/VBProjectItems/VBItems.vsdir");

		int boxes;
		Run("PelteLor", out boxes, "Uninstall", root, "1", "1", "1", "");
		Assert.False(File.Exists(item) || Directory.Exists(Path.GetDirectoryName(set)) || File.Exists(project) || File.Exists(library) || File.Exists(vbItems));
		Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ObroVik"));
	}

	[Fact]
	public void ExpressUninstallKeepsThePluginsOfOtherProducts()
	{
		Registry.LocalMachine.CreateSubKey(Express + @"\Plugins\Other");

		int boxes;
		Run("PelteLor", out boxes, "Uninstall", root, "", "", "", "");
		Assert.NotNull(Registry.LocalMachine.OpenSubKey(Express + @"\Plugins\Other"));
	}

	[Fact]
	public void VstoInstallExtractsRuntimeRegistersUtilsThenStopsAtTheLicenceGate()
	{
		List<string> boxes;
		Assert.Equal(1, Run("PelteLor.VSTO", out boxes, "Install", root, "1"));
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Vsto))
			Assert.Equal(1, key.GetValue("VS2005"));
		Assert.Equal("ObroVik.VSTO", AssemblyName.GetAssemblyName(Path.Combine(root, @"Bin/ObroVik.VSTO.dll")).Name);
		Assert.NotNull(Registry.ClassesRoot.OpenSubKey(@"ADXVSTOUtils.WizardGenerator\CLSID"));
		Assert.Equal("ObroVik for VSTO", boxes[0]);
	}

	[Fact]
	public void VstoUninstallRemovesComKeysRuntimeAndTemplates()
	{
		Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0").SetValue("InstallDir", root);
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\8.0\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
			key.SetValue("ItemTemplatesDir", Path.Combine(root, "cs"));
		Registry.LocalMachine.CreateSubKey(Vsto).SetValue("VS2005", 1);
		Registry.ClassesRoot.CreateSubKey(@"ADXVSTOUtils.WizardGenerator\CLSID");
		string item = Seed(@"cs/ADXVSTOModuleWiz.vsz");
		string runtime = Seed(@"Bin/ObroVik.VSTO.dll");

		int boxes;
		Run("PelteLor.VSTO", out boxes, "Uninstall", root, "1");
		Assert.False(File.Exists(item) || File.Exists(runtime));
		Assert.Null(Registry.ClassesRoot.OpenSubKey("ADXVSTOUtils.WizardGenerator"));
		Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ObroVik"));
	}
}
