using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using InstallHost;
using ObroVik.Wizard;
using Xunit;

/// <summary>
/// ADXWizardInstaller driven by the example's installutil part (examples/InstallHost). The registry
/// is Mono's file store (MONO_REGISTRY_PATH).
/// </summary>
public class WizardInstallerTests : IDisposable
{
	private const string VCSExpress = @"Software\Microsoft\VCSExpress";
	private const string Markers = @"Software\Pelnonia";
	private readonly string root = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));

	public WizardInstallerTests()
	{
		Directory.CreateDirectory(Path.Combine(root, "Bin"));
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(VCSExpress + @"\8.0\Setup\VC#"))
			key.SetValue("ProductDir", Path.Combine(root, "vcs"));
	}

	public void Dispose()
	{
		Directory.Delete(root, true);
		Registry.LocalMachine.DeleteSubKeyTree(VCSExpress, false);
		Registry.LocalMachine.DeleteSubKeyTree(Markers, false);
	}

	// Returns the captions of the boxes the user closed; error is what ended the job, if anything.
	private static List<string> Run(out Exception error, bool install, params string[] switches)
	{
		Exception rollbackError;
		return Program.Run(new ADXWizardInstaller(), install, switches, out error, out rollbackError);
	}

	private string Seed(string relativePath)
	{
		string path = Path.Combine(root, relativePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, "seed");
		return path;
	}

	// A library in Bin under the name the installer registers, with the marker key its install leaves.
	private string SeedLibrary(string name)
	{
		AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Path.Combine(root, "Bin"));
		builder.DefineDynamicModule(name, name + ".dll");
		builder.Save(name + ".dll");
		string fullName = builder.FullName;
		Registry.LocalMachine.CreateSubKey(Markers + @"\InstalledProducts\" + fullName + @"\" + fullName).Close();
		return fullName;
	}

	[Fact]
	public void InstallStopsAtTheLicenceGateAndRollsBack()
	{
		string item = Seed(@"vcs/CSharpProjectItems/AddinModuleWiz.vsz");
		Exception error;
		List<string> boxes = Run(out error, true, "/Installation=" + root);
		Assert.Equal("ObroVik library is not activated!", error.Message);
		Assert.Equal(new string[] { "ObroVik .NET" }, boxes);
		Assert.False(File.Exists(item));
	}

	[Fact]
	public void UninstallDeletesTemplatesLibrariesAndMarkerKeys()
	{
		string[] files = {
			Seed(@"vcs/CSharpProjectItems/WordDocumentModuleWiz.vsz"),
			Seed(@"vcs/CSharpProjectItems/CSharpItems.vsdir"),
			Seed(@"vcs/CSharpProjectItems/ObroVikItems/Outlook/Outlook.vsdir"),
			Seed(@"vcs/CSharpProjects/ADXSmartTag.vsdir") };
		string fullName = SeedLibrary("ObroVik.RTD.2005");
		Exception error;
		Run(out error, false, "/Installation=" + root);
		Assert.Null(error);
		foreach (string file in files)
			Assert.False(File.Exists(file), file);
		Assert.False(File.Exists(Path.Combine(root, @"Bin/ObroVik.RTD.2005.dll")));
		Assert.Null(Registry.LocalMachine.OpenSubKey(Markers + @"\InstalledProducts\" + fullName + @"\" + fullName));
	}

	[Fact]
	public void InstallWithoutInstallationFailsAtItsPathAndSoDoesItsRollback()
	{
		Exception error, rollbackError;
		Program.Run(new ADXWizardInstaller(), true, new string[0], out error, out rollbackError);
		Assert.IsType<ArgumentNullException>(error);
		Assert.IsType<ArgumentNullException>(rollbackError);
	}
}
