using System;
using System.IO;
using EnvDTE;
using VSHost;
using Program = VSHost.Program;
using Xunit;

public class WizardTests : IDisposable
{
	private static string folder = Path.Combine(Path.GetTempPath(), "Wizards.Tests." + Guid.NewGuid().ToString("N"));
	private DialogCloser closer = new DialogCloser();
	private VisualStudio.VisualStudio vs = new VisualStudio.VisualStudio("8.0");

	public WizardTests()
	{
		vs.AssemblyFolders.Add(AppDomain.CurrentDomain.BaseDirectory);
	}

	public void Dispose()
	{
		closer.Dispose();
	}

	private Project Open(string name, bool vb)
	{
		return vs.OpenProject(OutlookAddInProject.Create(folder, name + (vb ? "VB" : "CS"), vb));
	}

	private bool Saw(string text)
	{
		return closer.Seen.Exists(s => s.Contains(text));
	}

	[Theory]
	[InlineData("OUTLOOKOPTIONSPAGEWIZ", false)]
	[InlineData("OUTLOOKOPTIONSPAGEWIZ", true)]
	[InlineData("OUTLOOKITEMSEVENTSWIZ", false)]
	[InlineData("OUTLOOKITEMSEVENTSWIZ", true)]
	[InlineData("OUTLOOKFOLDERSEVENTSWIZ", false)]
	[InlineData("OUTLOOKFOLDERSEVENTSWIZ", true)]
	[InlineData("OUTLOOKITEMEVENTSWIZ", false)]
	[InlineData("OUTLOOKITEMEVENTSWIZ", true)]
	public void OutlookItemStopsAtLicenceGate(string job, bool vb)
	{
		Project project = Open(job, vb);
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunVSTOWizard(vs.DTE, project, Program.AddItemWizard, job, "Item1"));
		Assert.True(Saw("ObroVik library is not activated!"));
		Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(project.FullName), "Item1" + (vb ? ".vb" : ".cs"))));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ModuleAddsReferenceThenStopsAtLicenceGate(bool vb)
	{
		Project project = Open("Module", vb);
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunVSTOWizard(vs.DTE, project, Program.AddItemWizard, "ADXMODULEWIZ", "Module1"));
		Assert.NotNull(((VisualStudio.VSProject)project.Object).References.Find("ObroVik.VSTO"));
		Assert.True(Saw("ObroVik library is not activated!"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SecondModuleIsRefused(bool vb)
	{
		string projectFile = OutlookAddInProject.Create(folder, "Refused" + vb, vb);
		OutlookAddInProject.AddItem(projectFile, "<Reference Include=\"ObroVik.VSTO\"><HintPath>" + typeof(ObroVik.VSTO.ADXAddinModule).Assembly.Location + "</HintPath></Reference>");
		OutlookAddInProject.AddFile(projectFile, "AddinModule1" + (vb ? ".vb" : ".cs"), vb
			? "Public Class AddinModule1\r\n\tInherits ObroVik.VSTO.ADXAddinModule\r\nEnd Class\r\n"
			: "namespace N\r\n{\r\n\tclass AddinModule1 : ADXAddinModule\r\n\t{\r\n\t}\r\n}\r\n");
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunVSTOWizard(vs.DTE, vs.OpenProject(projectFile), Program.AddItemWizard, "ADXMODULEWIZ", "Module2"));
		Assert.True(Saw("ObroVik .NET for VSTO"));
		Assert.False(Saw("not activated"));
	}

	[Fact]
	public void WrongWizardNameFails()
	{
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunVSTOWizard(vs.DTE, Open("WrongName", false), Program.AddItemWizard, "NOSUCHWIZ", "Item1"));
		Assert.Empty(closer.Seen);
	}

	[Fact]
	public void NewProjectWizardTypeThrows()
	{
		object[] context = Program.ContextParams(Program.NewProjectWizard, Open("NewProject", false), "");
		object[] custom = new object[] {"WIZARD_NAME = ADXMODULEWIZ", "PROJECT_TYPE = CSPROJ"};
		wizardResult retval = wizardResult.wizardResultCancel;
		Exception e = Assert.ThrowsAny<Exception>(() => new ObroVik.VSTO.Wizard.ADXVSTOWizard().Execute(vs.DTE, IntPtr.Zero, ref context, ref custom, ref retval));
		Assert.Equal("Unsupported wizard type.", e.Message);
	}

	[Fact]
	public void InvalidItemNameBacksOut()
	{
		Assert.Equal(wizardResult.wizardResultBackOut, Program.RunVSTOWizard(vs.DTE, Open("BadName", false), Program.AddItemWizard, "ADXMODULEWIZ", "Item-1"));
		Assert.True(Saw("ObroVik .NET for VSTO"));
	}

	[Theory]
	[InlineData(false)]
	public void FolderFormNeedsFormsManagerReference(bool vb)
	{
		Project project = Open("NoForms", vb);
		object[] context = Program.ContextParams(Program.AddItemWizard, project, "FolderForm1.cs");
		object[] custom = new object[] {"WIZARD_NAME = ADXOLFOLDERFORM"};
		wizardResult retval = wizardResult.wizardResultCancel;
		Exception e = Assert.ThrowsAny<Exception>(() => new ObroVik.OL.NewFolderFormWizard().Execute(vs.DTE, IntPtr.Zero, ref context, ref custom, ref retval));
		Assert.Contains("Outlook Forms Manager", e.Message);
		Assert.Equal(wizardResult.wizardResultFailure, retval);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FolderFormStopsAtLicenceGate(bool vb)
	{
		Project project = Open("Forms", vb);
		OutlookAddInProject.AddItem(project.FullName, "<Reference Include=\"ObroVik.OL.VSTO.2005\" />");
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunFolderFormWizard(vs.DTE, project, Program.AddItemWizard, "ADXOLFOLDERFORM", "FolderForm1"));
		Assert.True(Saw("ADX Extensions for Microsoft Outlook is not activated!"));
	}

	[Fact]
	public void FolderFormFindsItsProjectInASolutionFolder()
	{
		string target = OutlookAddInProject.Create(folder, "Nested", false);
		OutlookAddInProject.AddItem(target, "<Reference Include=\"ObroVik.OL.VSTO.2005\" />");
		Project folderProject = vs.OpenSolutionFolder("Folder", OutlookAddInProject.Create(folder, "Sibling", false), target);
		Assert.Equal(wizardResult.wizardResultFailure, Program.RunFolderFormWizard(vs.DTE, (Project)folderProject.ProjectItems.Item(2).Object, Program.AddItemWizard, "ADXOLFOLDERFORM", "FolderForm1"));
		Assert.True(Saw("ADX Extensions for Microsoft Outlook is not activated!"));
	}
}
