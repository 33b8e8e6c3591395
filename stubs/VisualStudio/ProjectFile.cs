// Stand-in for a C# or VB project open in Visual Studio (EnvDTE.Project, ProjectItems, ProjectItem),
// read from its MSBuild project file on disk. The kind follows the file extension; the items are the
// file's Compile, None, Content and EmbeddedResource items in their order, an item with DependentUpon
// under its parent item; a code file's FileCodeModel is read from its source (CodeModel); Object is
// the language project (VSProject) with the References of the project file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EnvDTE;
using Moq;

namespace VisualStudio
{
	public class ProjectFile
	{
		public const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public const string VBProjectKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

		private static string[] itemTypes = new string[] {"Compile", "None", "Content", "EmbeddedResource"};

		private Mock<Project> project = new Mock<Project>(MockBehavior.Strict);
		private string directory;
		// Item paths by the file name of the item they depend upon; "" holds the top-level items.
		private Dictionary<string, List<string>> dependents = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

		public ProjectFile(string fileName, List<string> assemblyFolders)
		{
			directory = Path.GetDirectoryName(fileName);

			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			foreach (XmlNode group in document.DocumentElement.ChildNodes)
			{
				if (group.LocalName != "ItemGroup") continue;
				foreach (XmlNode item in group.ChildNodes)
				{
					if (!(item is XmlElement) || Array.IndexOf(itemTypes, item.LocalName) < 0) continue;
					string parent = String.Empty;
					foreach (XmlNode metadata in item.ChildNodes)
						if (metadata.LocalName == "DependentUpon") parent = metadata.InnerText;
					if (!dependents.ContainsKey(parent)) dependents[parent] = new List<string>();
					dependents[parent].Add(((XmlElement)item).GetAttribute("Include"));
				}
			}

			project.Setup(p => p.Name).Returns(Path.GetFileNameWithoutExtension(fileName));
			project.Setup(p => p.Kind).Returns(String.Compare(Path.GetExtension(fileName), ".vbproj", true) == 0 ? VBProjectKind : CSharpProjectKind);
			project.Setup(p => p.FullName).Returns(fileName);
			project.Setup(p => p.Object).Returns(new VSProject(fileName, assemblyFolders));
			project.Setup(p => p.ProjectItems).Returns(NewItems(String.Empty, project.Object));
		}

		public Project Project
		{
			get { return project.Object; }
		}

		private ProjectItems NewItems(string parentName, object parent)
		{
			List<ProjectItem> list = new List<ProjectItem>();
			if (dependents.ContainsKey(parentName))
				foreach (string include in dependents[parentName])
					list.Add(NewItem(include));

			Mock<ProjectItems> items = new Mock<ProjectItems>(MockBehavior.Strict);
			items.Setup(i => i.Count).Returns(() => list.Count);
			items.Setup(i => i.Item(It.IsAny<object>())).Returns((object index) => list[Convert.ToInt32(index) - 1]);
			items.Setup(i => i.Parent).Returns(parent);
			items.Setup(i => i.ContainingProject).Returns(project.Object);
			return items.Object;
		}

		private ProjectItem NewItem(string include)
		{
			string path = Path.Combine(directory, include.Replace('\\', Path.DirectorySeparatorChar));
			string name = Path.GetFileName(path);

			Mock<ProjectItem> item = new Mock<ProjectItem>(MockBehavior.Strict);
			item.Setup(i => i.Name).Returns(name);
			item.Setup(i => i.FileCodeModel).Returns(() => CodeModel.Read(path));
			// A file is no sub-project.
			item.Setup(i => i.Object).Returns((object)null);
			item.Setup(i => i.ProjectItems).Returns(NewItems(name, item.Object));
			return item.Object;
		}
	}
}
