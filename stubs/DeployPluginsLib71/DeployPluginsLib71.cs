// Stand-in for DeployPluginsLib71, the Visual Studio .NET 2003 setup-project (.vdproj) interop:
// the plug-ins of a deployment project and the modules, folders, assemblies and custom actions
// they hold. Only the types and members that ObroVik.OL's ADXSolutionUtilites uses are here.
using System;
using System.Collections;
using System.IO;

namespace DeployPluginsLib71
{
	public enum vsdCustomActionInstallActions
	{
		vsdCAInstall = 1,
		vsdCARollback = 3,
		vsdCAUninstall = 4
	}

	public enum vsdCustomActionFileTypes
	{
		vsdCAPrimaryOutput = 5
	}

	public interface IVsdCollection : IEnumerable
	{
		void Add(object item);
	}

	public interface IVsdPlugIn
	{
		IVsdCollection Items { get; }
	}

	public interface IVsdPlugInCollection
	{
		IVsdPlugIn Item(object index);
	}

	public interface IVsdDeployable
	{
		IVsdPlugInCollection PlugIns { get; }
	}

	public interface IVsdMergeModulePlugIn : IVsdPlugIn { }
	public interface IVsdFolderPlugIn : IVsdPlugIn { }
	public interface IVsdFilePlugIn : IVsdPlugIn { }
	public interface IVsdCustomActionPlugIn : IVsdPlugIn { }

	public interface IVsdTargetFolder { }
	public interface IVsdGlobalAssemblyCacheFolder { }

	public interface IVsdModule
	{
		string Name { get; }
		string SourcePath { get; set; }
	}

	public interface IVsdFile
	{
		string SourcePath { get; set; }
	}

	public interface IVsdAssembly
	{
		string DisplayName { get; }
		string SourcePath { get; set; }
		VsdFolder Folder { get; set; }
		bool IsDependency { get; set; }
	}

	public class VsdFolder { }

	public class VsdGlobalAssemblyCacheFolder : VsdFolder, IVsdGlobalAssemblyCacheFolder { }

	/// <summary>A merge module; its name is the file name of its source.</summary>
	public class VsdModule : IVsdModule
	{
		private string sourcePath = String.Empty;

		public string Name
		{
			get { return Path.GetFileName(sourcePath); }
		}

		public string SourcePath
		{
			get { return sourcePath; }
			set { sourcePath = value; }
		}
	}

	/// <summary>An assembly file of the project; its display name is the file name of its source.</summary>
	public class VsdAssembly : IVsdAssembly
	{
		private string sourcePath = String.Empty;
		private VsdFolder folder;
		private bool isDependency;

		public string DisplayName
		{
			get { return Path.GetFileName(sourcePath); }
		}

		public string SourcePath
		{
			get { return sourcePath; }
			set { sourcePath = value; }
		}

		public VsdFolder Folder
		{
			get { return folder; }
			set { folder = value; }
		}

		public bool IsDependency
		{
			get { return isDependency; }
			set { isDependency = value; }
		}
	}

	public class VsdCustomAction
	{
		private object obj;
		private string name = String.Empty;
		private bool installerClass;
		private string customActionData = String.Empty;
		private vsdCustomActionInstallActions installAction;
		private vsdCustomActionFileTypes fileType;

		public object Object
		{
			get { return obj; }
			set { obj = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool InstallerClass
		{
			get { return installerClass; }
			set { installerClass = value; }
		}

		public string CustomActionData
		{
			get { return customActionData; }
			set { customActionData = value; }
		}

		public vsdCustomActionInstallActions InstallAction
		{
			get { return installAction; }
			set { installAction = value; }
		}

		public vsdCustomActionFileTypes FileType
		{
			get { return fileType; }
			set { fileType = value; }
		}
	}
}
