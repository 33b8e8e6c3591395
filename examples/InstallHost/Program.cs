using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace InstallHost
{
	/// <summary>
	/// installutil's part: <c>InstallHost.exe [/u] /Installation=&lt;dir&gt; &lt;assembly&gt;</c> loads the
	/// assembly, creates each [RunInstaller(true)] installer with a context built from the switches,
	/// and runs it: OnBefore…, Install/Uninstall, OnAfter…; a failed install is rolled back
	/// (OnBeforeRollback, Rollback, OnAfterRollback). The boxes that open are closed as a user would.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			bool install = true;
			List<string> switches = new List<string>();
			string assemblyPath = null;
			foreach (string arg in args)
			{
				if (arg == "/u" || arg == "/uninstall")
					install = false;
				else if (arg.StartsWith("/"))
					switches.Add(arg);
				else
					assemblyPath = arg;
			}
			if (assemblyPath == null)
			{
				Console.WriteLine("Usage: InstallHost.exe [/u] /Installation=<dir> <assembly>");
				return 1;
			}
			int result = 0;
			foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
			{
				RunInstallerAttribute runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
				if (runInstaller == null || !runInstaller.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
					continue;
				Console.WriteLine((install ? "Installing " : "Uninstalling ") + type.FullName);
				Exception error, rollbackError;
				foreach (string caption in Run((Installer)Activator.CreateInstance(type), install, switches.ToArray(), out error, out rollbackError))
					Console.WriteLine("(box closed: " + caption + ")");
				if (error != null)
				{
					Console.WriteLine("Error: " + error.GetType().Name + ": " + error.Message);
					result = 1;
				}
				if (rollbackError != null)
					Console.WriteLine("Rollback error: " + rollbackError.GetType().Name + ": " + rollbackError.Message);
				else if (error != null && install)
					Console.WriteLine("Rolled back.");
			}
			Console.WriteLine("The " + (install ? "install" : "uninstall") + (result == 0 ? " completed." : " failed."));
			return result;
		}

		/// <summary>
		/// Runs one installer; gives back the captions of the boxes closed, what ended the install or
		/// uninstall (error) and what ended its rollback (rollbackError), if anything.
		/// </summary>
		public static List<string> Run(Installer installer, bool install, string[] switches, out Exception error, out Exception rollbackError)
		{
			// Microsoft's InstallContext drops the switch's '/'; Mono's keeps it in the key, so the
			// switches are handed over without it.
			string[] parameters = new string[switches.Length];
			for (int i = 0; i < switches.Length; i++)
				parameters[i] = switches[i].TrimStart('/');
			installer.Context = new InstallContext(null, parameters);
			Hashtable state = new Hashtable();
			Exception failure = null, rollbackFailure = null;
			List<string> boxes = UserBoxes.CloseWhile(delegate
			{
				try
				{
					Raise(installer, install ? "OnBeforeInstall" : "OnBeforeUninstall", state);
					if (install)
						installer.Install(state);
					else
						installer.Uninstall(state);
					Raise(installer, install ? "OnAfterInstall" : "OnAfterUninstall", state);
				}
				catch (Exception e)
				{
					failure = e;
				}
				if (failure != null && install)
				{
					try
					{
						Raise(installer, "OnBeforeRollback", state);
						installer.Rollback(state);
						Raise(installer, "OnAfterRollback", state);
					}
					catch (Exception e)
					{
						rollbackFailure = e;
					}
				}
			});
			error = failure;
			rollbackError = rollbackFailure;
			return boxes;
		}

		private static void Raise(Installer installer, string handler, IDictionary state)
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
	}
}
