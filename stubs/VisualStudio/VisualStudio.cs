// Stand-in for Visual Studio 2005 (devenv) as its automation model, EnvDTE, shows it to an Add New
// Item wizard: the DTE with its registry root and SuppressUI switch, and the solution's projects,
// each opened from its project file on disk (ProjectFile), some inside a solution folder. It carries
// only what the item wizards reach; any other member throws (strict mocks).
using System;
using System.Collections.Generic;
using EnvDTE;
using Moq;

namespace VisualStudio
{
	public class VisualStudio
	{
		private Mock<DTE> dte = new Mock<DTE>(MockBehavior.Strict);
		private List<Project> projects = new List<Project>();
		private List<string> assemblyFolders = new List<string>();

		/// <summary>
		/// version is the IDE's registry version, e.g. "8.0" for Visual Studio 2005.
		/// </summary>
		public VisualStudio(string version)
		{
			Mock<Projects> solutionProjects = new Mock<Projects>(MockBehavior.Strict);
			solutionProjects.Setup(p => p.Count).Returns(() => projects.Count);
			solutionProjects.Setup(p => p.Item(It.IsAny<object>())).Returns((object index) => projects[Convert.ToInt32(index) - 1]);

			Mock<Solution> solution = new Mock<Solution>(MockBehavior.Strict);
			solution.Setup(s => s.Projects).Returns(solutionProjects.Object);

			dte.Setup(d => d.Solution).Returns(solution.Object);
			dte.Setup(d => d.RegistryRoot).Returns(@"Software\Microsoft\VisualStudio\" + version);
			dte.SetupProperty(d => d.SuppressUI, false);
		}

		public DTE DTE
		{
			get { return dte.Object; }
		}

		/// <summary>
		/// The folders where Add Reference looks for an assembly given by file name only, like the
		/// AssemblyFolders that setups register for Visual Studio.
		/// </summary>
		public List<string> AssemblyFolders
		{
			get { return assemblyFolders; }
		}

		/// <summary>
		/// Opens a .csproj or .vbproj file as a project of the solution.
		/// </summary>
		public Project OpenProject(string fileName)
		{
			Project project = new ProjectFile(fileName, assemblyFolders).Project;
			projects.Add(project);
			return project;
		}

		/// <summary>
		/// Opens project files inside a solution folder: a project of the solution whose items hold
		/// the sub-projects as their Object.
		/// </summary>
		public Project OpenSolutionFolder(string name, params string[] fileNames)
		{
			List<ProjectItem> list = new List<ProjectItem>();
			foreach (string fileName in fileNames)
			{
				Mock<ProjectItem> item = new Mock<ProjectItem>(MockBehavior.Strict);
				item.Setup(i => i.Object).Returns(new ProjectFile(fileName, assemblyFolders).Project);
				list.Add(item.Object);
			}
			Mock<ProjectItems> items = new Mock<ProjectItems>(MockBehavior.Strict);
			items.Setup(i => i.Count).Returns(list.Count);
			items.Setup(i => i.Item(It.IsAny<object>())).Returns((object index) => list[Convert.ToInt32(index) - 1]);
			Mock<Project> folder = new Mock<Project>(MockBehavior.Strict);
			folder.Setup(p => p.Name).Returns(name);
			folder.Setup(p => p.ProjectItems).Returns(items.Object);
			projects.Add(folder.Object);
			return folder.Object;
		}
	}
}
