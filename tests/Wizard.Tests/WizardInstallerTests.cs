using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using ObroVik.Wizard;
using Xunit;

/// <summary>
/// ADXWizardInstaller driven as installutil drives an installer: Mono's installutil.exe raises
/// OnBefore…, calls Install/Uninstall and raises OnAfter…, and on a failed install raises
/// OnBeforeRollback, calls Rollback and raises OnAfterRollback. Mono's installutil leaves Context
/// unset, so the context is built here from the command line Microsoft's installutil would take.
/// The registry is Mono's file store (MONO_REGISTRY_PATH).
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
	private static List<string> Run(out Exception error, bool install, params string[] args)
	{
		Installer installer = new ADXWizardInstaller();
		// Microsoft's InstallContext drops the switch's '/'; Mono's keeps it in the key (and lowers
		// the value's case), so the switches are handed over without it.
		for (int i = 0; i < args.Length; i++)
			args[i] = args[i].TrimStart('/');
		installer.Context = new InstallContext(null, args);
		Hashtable state = new Hashtable();
		Exception failure = null;
		List<string> boxes = UserBoxes.CloseWhile(delegate
		{
			try
			{
				Call(installer, install ? "OnBeforeInstall" : "OnBeforeUninstall", state);
				if (install)
					installer.Install(state);
				else
					installer.Uninstall(state);
				Call(installer, install ? "OnAfterInstall" : "OnAfterUninstall", state);
			}
			catch (Exception e)
			{
				failure = e;
				if (install)
				{
					Call(installer, "OnBeforeRollback", state);
					installer.Rollback(state);
					Call(installer, "OnAfterRollback", state);
				}
			}
		});
		error = failure;
		return boxes;
	}

	private static void Call(Installer installer, string handler, IDictionary state)
	{
		try
		{
			typeof(Installer).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { state });
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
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
		Exception error = null;
		Assert.Throws<ArgumentNullException>(delegate { Run(out error, true); });
	}
}
