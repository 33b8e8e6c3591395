using System;
using System.IO;
using EnvDTE;
using ObroVik.OL;
using ObroVik.VSTO.Wizard;

namespace VSHost
{
	/// <summary>
	/// Plays Visual Studio 2005 for the Add New Item wizards: opens a C# and a VB VSTO Outlook add-in
	/// project (written to a temp folder) and calls each wizard's Execute with the context and custom
	/// parameters its .vsz file passes, then prints the result and what changed in the project.
	/// </summary>
	public class Program
	{
		public const string AddItemWizard = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";
		public const string NewProjectWizard = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";

		private static string[] vstoJobs = new string[] {"ADXMODULEWIZ", "OUTLOOKOPTIONSPAGEWIZ",
			"OUTLOOKITEMSEVENTSWIZ", "OUTLOOKFOLDERSEVENTSWIZ", "OUTLOOKITEMEVENTSWIZ"};

		[STAThread]
		public static int Main(string[] args)
		{
			string folder = Path.Combine(Path.GetTempPath(), "VSHost." + Guid.NewGuid().ToString("N").Substring(0, 8));
			Console.WriteLine("Projects in " + folder);
			DialogCloser closer = new DialogCloser();

			VisualStudio.VisualStudio vs = new VisualStudio.VisualStudio("8.0");
			// The ObroVik libraries are installed beside this program.
			vs.AssemblyFolders.Add(AppDomain.CurrentDomain.BaseDirectory);

			foreach (bool vb in new bool[] {false, true})
			{
				Project project = vs.OpenProject(OutlookAddInProject.Create(folder, vb ? "OutlookAddIn2" : "OutlookAddIn1", vb));
				foreach (string job in vstoJobs)
					RunVSTOWizard(vs.DTE, project, AddItemWizard, job, "Item1");
			}

			foreach (bool vb in new bool[] {false, true})
			{
				string projectFile = OutlookAddInProject.Create(folder, vb ? "OutlookAddIn4" : "OutlookAddIn3", vb);
				OutlookAddInProject.AddItem(projectFile, "<Reference Include=\"ObroVik.VSTO\"><HintPath>" + typeof(ObroVik.VSTO.ADXAddinModule).Assembly.Location + "</HintPath></Reference>");
				OutlookAddInProject.AddFile(projectFile, vb ? "AddinModule1.vb" : "AddinModule1.cs", vb
					? "Public Class AddinModule1\r\n\tInherits ObroVik.VSTO.ADXAddinModule\r\nEnd Class\r\n"
					: "namespace OutlookAddIn3\r\n{\r\n\tpublic class AddinModule1 : ObroVik.VSTO.ADXAddinModule\r\n\t{\r\n\t}\r\n}\r\n");
				Console.WriteLine("(the next project already references ObroVik.VSTO and has a module)");
				RunVSTOWizard(vs.DTE, vs.OpenProject(projectFile), AddItemWizard, "ADXMODULEWIZ", "Item2");
			}

			Project first = vs.DTE.Solution.Projects.Item(1);
			RunVSTOWizard(vs.DTE, first, AddItemWizard, "NOSUCHWIZ", "Item3");
			RunVSTOWizard(vs.DTE, first, NewProjectWizard, "ADXMODULEWIZ", "Item3");
			RunVSTOWizard(vs.DTE, first, AddItemWizard, "ADXMODULEWIZ", "Item-3");

			Project second = vs.DTE.Solution.Projects.Item(2);
			RunFolderFormWizard(vs.DTE, first, AddItemWizard, "ADXOLFOLDERFORM", "FolderForm1");
			foreach (Project project in new Project[] {first, second})
			{
				// The Outlook Forms Manager, dropped on the add-in module, referenced its library.
				OutlookAddInProject.AddItem(project.FullName, "<Reference Include=\"ObroVik.OL.VSTO.2005\" />");
				Console.WriteLine("(ObroVik.OL.VSTO.2005 referenced by " + project.Name + ")");
				RunFolderFormWizard(vs.DTE, project, AddItemWizard, "ADXOLFOLDERFORM", "FolderForm1");
			}
			RunFolderFormWizard(vs.DTE, first, AddItemWizard, "NOSUCHWIZ", "FolderForm2");
			RunFolderFormWizard(vs.DTE, first, NewProjectWizard, "ADXOLFOLDERFORM", "FolderForm2");
			closer.Dispose();
			return 0;
		}

		/// <summary>
		/// Calls ADXVSTOWizard as Visual Studio does for one of its item .vsz files.
		/// </summary>
		public static wizardResult RunVSTOWizard(DTE dte, Project project, string wizardType, string wizardName, string itemName)
		{
			string ext = project.FullName.EndsWith(".vbproj") ? ".vb" : ".cs";
			object[] customParams = new object[] {"WIZARD_NAME = " + wizardName, "PROJECT_TYPE = " + (ext == ".vb" ? "VBPROJ" : "CSPROJ")};
			VisualStudio.References references = ((VisualStudio.VSProject)project.Object).References;
			bool referenced = references.Find("ObroVik.VSTO") != null;
			wizardResult retval = Run(new ADXVSTOWizard(), dte, project, wizardType, customParams, itemName + ext);
			VisualStudio.Reference reference = references.Find("ObroVik.VSTO");
			Console.WriteLine("    ObroVik.VSTO reference: " + (reference == null ? "none" : reference.Path + (referenced ? "" : " (added)")));
			return retval;
		}

		/// <summary>
		/// Calls NewFolderFormWizard as Visual Studio does for its item .vsz file.
		/// </summary>
		public static wizardResult RunFolderFormWizard(DTE dte, Project project, string wizardType, string wizardName, string itemName)
		{
			string ext = project.FullName.EndsWith(".vbproj") ? ".vb" : ".cs";
			return Run(new NewFolderFormWizard(), dte, project, wizardType, new object[] {"WIZARD_NAME = " + wizardName}, itemName + ext);
		}

		/// <summary>
		/// Add item: type, project name, its items, folder, item name, install folder, silent. New
		/// project: type, project name, folder, install folder, exclusive, solution name, silent.
		/// </summary>
		public static object[] ContextParams(string wizardType, Project project, string itemName)
		{
			string dir = Path.GetDirectoryName(project.FullName);
			return wizardType == AddItemWizard
				? new object[] {wizardType, project.Name, project.ProjectItems, dir, itemName, "", false}
				: new object[] {wizardType, project.Name, dir, "", false, "Solution1", false};
		}

		private static wizardResult Run(IDTWizard wizard, DTE dte, Project project, string wizardType, object[] customParams, string itemName)
		{
			string dir = Path.GetDirectoryName(project.FullName);
			object[] contextParams = ContextParams(wizardType, project, itemName);
			wizardResult retval = wizardResult.wizardResultCancel;
			Console.WriteLine(wizard.GetType().Name + ": " + customParams[0] + ", " + itemName + " in " + project.Name
				+ (wizardType == AddItemWizard ? "" : " (wizard type " + wizardType + ")"));
			try
			{
				wizard.Execute(dte, IntPtr.Zero, ref contextParams, ref customParams, ref retval);
			}
			catch (Exception e)
			{
				Console.WriteLine("    Execute threw: " + e.Message);
			}
			Console.WriteLine("    result " + retval + "; " + itemName + (File.Exists(Path.Combine(dir, itemName)) ? " written" : " not written"));
			return retval;
		}
	}
}
