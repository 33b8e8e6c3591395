using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Undoes what the setup programs did for an assembly: its COM registration, its type library,
/// its GAC entry (installed with the file path as reference) and the empty marker keys named by
/// its full name under the InstalledProducts keys. A file that is not there was never installed.
/// </summary>
internal static class ADXUninstaller
{
	[DllImport("oleaut32.dll", PreserveSig = false)]
	private static extern void UnRegisterTypeLib(ref Guid libID, short wVerMajor, short wVerMinor, int lcid, System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

	public static void AssemblyUninstall(string path)
	{
		if (!File.Exists(path))
			return;
		Assembly assembly = Assembly.LoadFrom(path);
		string fullName = assembly.FullName;
		DeleteMarkerKeys(@"SOFTWARE\ObroVik\InstalledProducts", fullName);
		DeleteMarkerKeys(@"Software\Pelnonia\InstalledProducts", fullName);
		new RegistrationServices().UnregisterAssembly(assembly);
		Guid libID = Marshal.GetTypeLibGuidForAssembly(assembly);
		int major, minor;
		Marshal.GetTypeLibVersionForAssembly(assembly, out major, out minor);
		UnRegisterTypeLib(ref libID, (short)major, (short)minor, 0, System.Runtime.InteropServices.ComTypes.SYSKIND.SYS_WIN32);
		GACInstall.RemoveAssemblyFromCache(fullName, path);
	}

	public static void WizardUninstall(string path)
	{
		if (!File.Exists(path))
			return;
		new RegistrationServices().UnregisterAssembly(Assembly.LoadFrom(path));
	}

	private static void DeleteMarkerKeys(string productsKey, string fullName)
	{
		using (ADXRegistry products = ADXRegistry.LocalMachine.OpenKey(productsKey, false))
		{
			if (products.CurrentKey == null)
				return;
			foreach (string product in products.CurrentKey.GetSubKeyNames())
			{
				using (ADXRegistry key = ADXRegistry.OpenSubKey(products, product, true))
				{
					if (key.CurrentKey.OpenSubKey(fullName) != null)
						key.CurrentKey.DeleteSubKeyTree(fullName);
				}
			}
		}
	}
}
