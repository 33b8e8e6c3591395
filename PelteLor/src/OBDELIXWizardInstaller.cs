using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PelteLor
{
	/// <summary>
	/// Registers a wizard assembly for COM with SetCodeBase, so the registration records the file's
	/// location, and points its classes at mscoree.dll in the System folder.
	/// </summary>
	internal class OBDELIXWizardInstaller
	{
		public static void WizardInstall(string path)
		{
			Assembly assembly = Assembly.LoadFrom(path);
			RegistrationServices regService = new RegistrationServices();
			regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			InstallWorkflow.SetFullPathForMscoree(assembly, regService, string.Empty);
		}
	}
}
