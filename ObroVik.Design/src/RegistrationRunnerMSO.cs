/*
 * Performs add-in registration and public-token lookup for an assembly inside a separate
 * AppDomain, then unloads that domain. Execute and GetPublicToken follow the same order. Each
 * hooks AssemblyResolve on the current domain, creates a uniquely named domain and creates an
 * ADXPrimaryOutputMSO proxy in it. Each then passes the window handle, calls the worker method and
 * rethrows any exception it returns. The finally block unhooks the resolver and unloads the domain
 * whether or not the call succeeded.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Policy;
using System.Windows.Forms;

namespace ObroVik.Design
{
	class RegistrationRunnerMSO
	{
		public static void Execute(string assemblyfile, ADXMode opMode, string kind,
			string configurationName, string projectFolder, int handle, string manifestAssemblyName)
		{
			Evidence evPatch = null;
			AppDomain newDomain = null;

			// The GUID suffix gives each temporary domain a distinct name across calls.
			string DomainName = "ADXReg: " + Guid.NewGuid().ToString();
			string assemblyFile = Path.GetFullPath(assemblyfile);

			ADXPrimaryOutputMSO executor = null;
			AppDomain currentDomain = null;
			try
			{
				currentDomain = AppDomain.CurrentDomain;
				currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

				// Passing null evidence makes the new domain use the current domain's evidence.
				newDomain = AppDomain.CreateDomain(DomainName, evPatch);
				if (newDomain == null) 
				{
					throw new ApplicationException("Unable to create an instance of the AppDomain class."); 
				}
						
				executor = newDomain.CreateInstanceFromAndUnwrap(
					Assembly.GetAssembly(typeof(ADXPrimaryOutputMSO)).Location,
					typeof(ADXPrimaryOutputMSO).FullName) as ADXPrimaryOutputMSO;
				if (executor != null) 
				{
					executor.SetHandle(handle);
					// The worker reports failure by returning an exception instead of throwing; a
					// non-null result is rethrown here in the calling domain.
					Exception exception = executor.RegisterPrimaryOutput(assemblyFile, (int)opMode,
						kind, configurationName, projectFolder, newDomain, manifestAssemblyName);
					if (exception != null)
						throw (exception);
				}
				else
				{
					throw new ApplicationException("Unable to create proxy for the ADXPrimaryOutputMSO class."); 
				}
			}
			finally
			{
				if (currentDomain != null)
					currentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
				if (newDomain != null)
					AppDomain.Unload(newDomain);
			}
		}

	    public static void GetPublicToken(string assemblyfile, int handle, 
			bool searchForXll, ref string publicToken, ref string xllClass)
		{
			Evidence evPatch = null;
			AppDomain newDomain = null;

			string DomainName = "ADXPublicToken: " + Guid.NewGuid().ToString();
			string assemblyFile = Path.GetFullPath(assemblyfile);
			
			ADXPrimaryOutputMSO executor = null;
			AppDomain currentDomain = null;
			try
			{
				// Unlike Execute, this domain uses the assembly's own folder as its application
				// base with shadow copying off, so its dependencies are probed beside it.
				AppDomainSetup setup = new AppDomainSetup();
				setup.ShadowCopyFiles = "false";
				setup.ApplicationBase = Path.GetDirectoryName(assemblyfile);
				currentDomain = AppDomain.CurrentDomain;
				currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

				newDomain = AppDomain.CreateDomain(DomainName, evPatch, setup);
				if (newDomain == null) 
				{
					throw new ApplicationException("Unable to create an instance of the AppDomain class."); 
				}
						
				executor = newDomain.CreateInstanceFromAndUnwrap(
					Assembly.GetAssembly(typeof(ADXPrimaryOutputMSO)).Location,
					typeof(ADXPrimaryOutputMSO).FullName) as ADXPrimaryOutputMSO;
				if (executor != null) 
				{
					executor.SetHandle(handle);
					// publicToken and xllClass come back through ref parameters across the domain
					// boundary.
					Exception exception = executor.GetPublicToken(assemblyFile, 
						searchForXll, ref publicToken, ref xllClass);
					if (exception != null)
						throw (exception);
				}
				else
				{
					throw new ApplicationException("Unable to create proxy for the ADXPrimaryOutput class."); 
				}
			}
			finally
			{
				if (currentDomain != null)
					currentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
				if (newDomain != null)
					AppDomain.Unload(newDomain);
			}
		}
	    
		/// <summary>
		/// Returns this design assembly for any assembly name the current domain cannot resolve,
		/// whatever was requested; both callers attach it only for the length of one call.
		/// </summary>
		public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
		{
			return (typeof(RegistrationRunnerMSO).Assembly);
		}
	}
}
