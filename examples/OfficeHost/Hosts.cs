using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using ObroVik.VSTO;
using OfficeHost;

namespace OfficeHostExample
{
	/// <summary>
	/// What is printed, kept for the tests as well.
	/// </summary>
	public static class Log
	{
		public static List<string> Lines = new List<string>();

		public static void Write(string line)
		{
			Lines.Add(line);
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// The host's part: install entries, the VSTO runtime's Initialize/Finalize, the ribbon calls
	/// by name, and a look at the command bars.
	/// </summary>
	public static class Hosts
	{
		public static readonly Guid ExtensionsID = new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");

		/// <summary>
		/// The add-in's entry under the host's AddIns key, with its manifest next to the assembly.
		/// </summary>
		public static void Register(string host, string progId)
		{
			string dir = Path.GetDirectoryName(typeof(Hosts).Assembly.Location);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\" + host + @"\AddIns\" + progId))
			{
				key.SetValue("Manifest", Path.Combine(dir, progId + ".dll.manifest"));
				key.SetValue("LoadBehavior", 3);
			}
		}

		/// <summary>
		/// The VSTO runtime starts the module; the boxes that open (the trial box) are closed as a
		/// user would and printed.
		/// </summary>
		public static ADXAddinModule Start(object vsto, Type moduleType)
		{
			foreach (string caption in UserBoxes.CloseWhile(delegate { ADXAddinModule.Initialize(vsto, moduleType); }))
				Log.Write("(box closed: " + caption + ")");
			return ADXAddinModule.CurrentInstance;
		}

		public static void Stop(object vsto)
		{
			foreach (string caption in UserBoxes.CloseWhile(delegate { ADXAddinModule.Finalize(vsto); }))
				Log.Write("(box closed: " + caption + ")");
		}

		/// <summary>
		/// Office calls a ribbon callback by its name.
		/// </summary>
		public static object Callback(ADXAddinModule module, string name, params object[] args)
		{
			return module.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, module, args);
		}

		public static ICommandBarControl FindControl(CommandBars bars, string tag)
		{
			return bars.FindControl(Type.Missing, Type.Missing, tag, Type.Missing);
		}

		public static void PrintBars(string where, CommandBars bars)
		{
			if (bars.Count == 0)
				Log.Write(where + ": no bars");
			for (int i = 1; i <= bars.Count; i++)
			{
				ICommandBar bar = bars[i];
				Log.Write(where + ": bar '" + bar.Name + "'" + (bar.Visible ? " visible" : " hidden") + ", controls: " + Controls(bar.Controls));
			}
		}

		private static string Controls(ICommandBarControls controls)
		{
			string result = string.Empty;
			for (int i = 1; i <= controls.Count; i++)
			{
				ICommandBarControl control = controls[i];
				result += (i > 1 ? ", " : string.Empty) + control.Caption + (control.Enabled ? string.Empty : " (disabled)");
				if (control is ICommandBarPopup)
					result += " [" + Controls((control as ICommandBarPopup).Controls) + "]";
			}
			return result;
		}
	}
}
