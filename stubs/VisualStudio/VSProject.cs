// Stand-in for the language project object of a C# or VB project (VSLangProj.VSProject, References,
// Reference), which the wizards reach late-bound through Project.Object. It reads and writes the
// <Reference> items of the project file on disk at once. A reference's Path is its HintPath, or else
// the assembly of that name in the assembly folders, or "" when neither is there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace VisualStudio
{
	public class VSProject
	{
		private References references;

		public VSProject(string projectFile, List<string> assemblyFolders)
		{
			references = new References(projectFile, assemblyFolders);
		}

		public References References
		{
			get { return references; }
		}
	}

	public class References
	{
		private string projectFile;
		private List<string> assemblyFolders;

		internal References(string projectFile, List<string> assemblyFolders)
		{
			this.projectFile = projectFile;
			this.assemblyFolders = assemblyFolders;
		}

		/// <summary>
		/// The reference whose assembly name is bstrIdentity, or null.
		/// </summary>
		public Reference Find(string bstrIdentity)
		{
			XmlDocument document = Load();
			foreach (XmlElement element in document.GetElementsByTagName("Reference"))
			{
				string include = element.GetAttribute("Include");
				if (String.Compare(new AssemblyName(include).Name, bstrIdentity, true) == 0)
					return new Reference(this, include);
			}
			return null;
		}

		/// <summary>
		/// Adds a reference to the assembly file bstrPath; a file name alone is looked for in the
		/// project folder and then in the assembly folders.
		/// </summary>
		public Reference Add(string bstrPath)
		{
			string path = Resolve(bstrPath);
			if (path == null)
				throw new FileNotFoundException("A reference to '" + bstrPath + "' could not be added.", bstrPath);
			string include = AssemblyName.GetAssemblyName(path).FullName;

			XmlDocument document = Load();
			string ns = document.DocumentElement.NamespaceURI;
			XmlElement group = document.CreateElement("ItemGroup", ns);
			XmlElement reference = document.CreateElement("Reference", ns);
			reference.SetAttribute("Include", include);
			reference.AppendChild(document.CreateElement("HintPath", ns)).InnerText = path;
			group.AppendChild(reference);
			document.DocumentElement.AppendChild(group);
			document.Save(projectFile);
			return new Reference(this, include);
		}

		internal string Resolve(string file)
		{
			List<string> folders = new List<string>();
			folders.Add(Path.GetDirectoryName(projectFile));
			folders.AddRange(assemblyFolders);
			foreach (string folder in folders)
			{
				string path = Path.Combine(folder, file);
				if (File.Exists(path)) return Path.GetFullPath(path);
			}
			return null;
		}

		internal XmlDocument Load()
		{
			XmlDocument document = new XmlDocument();
			document.Load(projectFile);
			return document;
		}

		internal XmlElement Find(XmlDocument document, string include)
		{
			foreach (XmlElement element in document.GetElementsByTagName("Reference"))
				if (element.GetAttribute("Include") == include) return element;
			return null;
		}

		internal void Save(XmlDocument document)
		{
			document.Save(projectFile);
		}
	}

	public class Reference
	{
		private References references;
		private string include;

		internal Reference(References references, string include)
		{
			this.references = references;
			this.include = include;
		}

		public string Path
		{
			get
			{
				string hintPath = GetMetadata("HintPath");
				string path = references.Resolve(hintPath != null ? hintPath : new AssemblyName(include).Name + ".dll");
				return path != null ? path : String.Empty;
			}
		}

		/// <summary>
		/// Whether the assembly is copied to the output folder (the Private metadata).
		/// </summary>
		public bool CopyLocal
		{
			get { return GetMetadata("Private") != "False"; }
			set { SetMetadata("Private", value ? "True" : "False"); }
		}

		public bool SpecificVersion
		{
			get { return GetMetadata("SpecificVersion") != "False"; }
			set { SetMetadata("SpecificVersion", value ? "True" : "False"); }
		}

		private string GetMetadata(string name)
		{
			foreach (XmlNode metadata in references.Find(references.Load(), include).ChildNodes)
				if (metadata.LocalName == name) return metadata.InnerText;
			return null;
		}

		private void SetMetadata(string name, string value)
		{
			XmlDocument document = references.Load();
			XmlElement reference = references.Find(document, include);
			XmlNode metadata = null;
			foreach (XmlNode node in reference.ChildNodes)
				if (node.LocalName == name) metadata = node;
			if (metadata == null)
				metadata = reference.AppendChild(document.CreateElement(name, document.DocumentElement.NamespaceURI));
			metadata.InnerText = value;
			references.Save(document);
		}
	}
}
