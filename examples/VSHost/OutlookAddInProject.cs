using System;
using System.IO;

namespace VSHost
{
	/// <summary>
	/// Writes a VSTO 2005 SE Outlook add-in project to disk as Visual Studio's project template
	/// makes it: the project file, with the VSTO project extensions the wizard reads, and ThisAddIn
	/// with its Startup and Shutdown handlers.
	/// </summary>
	public static class OutlookAddInProject
	{
		public static string Create(string folder, string name, bool vb)
		{
			string dir = Path.Combine(folder, name);
			Directory.CreateDirectory(dir);
			string ext = vb ? "vb" : "cs";
			File.WriteAllText(Path.Combine(dir, "ThisAddIn." + ext), vb
				? "Public Class ThisAddIn\r\n\r\n\tPrivate Sub ThisAddIn_Startup(ByVal sender As Object, ByVal e As System.EventArgs) Handles Me.Startup\r\n\tEnd Sub\r\n\r\n"
					+ "\tPrivate Sub ThisAddIn_Shutdown(ByVal sender As Object, ByVal e As System.EventArgs) Handles Me.Shutdown\r\n\tEnd Sub\r\n\r\nEnd Class\r\n"
				: "using System;\r\n\r\nnamespace " + name + "\r\n{\r\n\tpublic partial class ThisAddIn\r\n\t{\r\n"
					+ "\t\tprivate void ThisAddIn_Startup(object sender, System.EventArgs e)\r\n\t\t{\r\n\t\t}\r\n\r\n"
					+ "\t\tprivate void ThisAddIn_Shutdown(object sender, System.EventArgs e)\r\n\t\t{\r\n\t\t}\r\n\t}\r\n}\r\n");
			string projectFile = Path.Combine(dir, name + "." + ext + "proj");
			File.WriteAllText(projectFile,
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n"
				+ "<Project DefaultTargets=\"Build\" xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\r\n"
				+ "  <PropertyGroup>\r\n"
				+ "    <ProjectTypeGuids>{BAA0C2D2-18E2-41B9-852F-F413020CAA33};" + (vb ? "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}" : "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") + "</ProjectTypeGuids>\r\n"
				+ "    <OutputType>Library</OutputType>\r\n"
				+ "    <RootNamespace>" + name + "</RootNamespace>\r\n"
				+ "    <AssemblyName>" + name + "</AssemblyName>\r\n"
				+ "  </PropertyGroup>\r\n"
				+ "  <ItemGroup>\r\n"
				+ "    <Reference Include=\"System\" />\r\n"
				+ "    <Reference Include=\"Microsoft.Office.Interop.Outlook, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c\" />\r\n"
				+ "  </ItemGroup>\r\n"
				+ "  <ItemGroup>\r\n"
				+ "    <Compile Include=\"ThisAddIn." + ext + "\" />\r\n"
				+ "  </ItemGroup>\r\n"
				+ "  <ProjectExtensions>\r\n"
				+ "    <VisualStudio>\r\n"
				+ "      <FlavorProperties GUID=\"{BAA0C2D2-18E2-41B9-852F-F413020CAA33}\">\r\n"
				+ "        <ProjectProperties HostName=\"Outlook\" ApplicationType=\"Outlook\" Language=\"" + ext + "\" />\r\n"
				+ "        <Host Name=\"Outlook\" GeneratedCodeNamespace=\"" + name + "\">\r\n"
				+ "          <HostItem Name=\"ThisAddIn\" Code=\"ThisAddIn." + ext + "\" CanonicalName=\"AddIn\" />\r\n"
				+ "        </Host>\r\n"
				+ "        <ProjectClient>\r\n"
				+ "          <VSTO_CompatibleProducts>\r\n"
				+ "            <Product Code=\"{XX12XXXX-XXXX-XXXX-X000-X000000FF1CE}\" Feature=\"OUTLOOKFiles\" />\r\n"
				+ "          </VSTO_CompatibleProducts>\r\n"
				+ "        </ProjectClient>\r\n"
				+ "      </FlavorProperties>\r\n"
				+ "    </VisualStudio>\r\n"
				+ "  </ProjectExtensions>\r\n"
				+ "</Project>\r\n");
			return projectFile;
		}

		/// <summary>
		/// Adds a code file with the given text to the project as a Compile item.
		/// </summary>
		public static void AddFile(string projectFile, string fileName, string text)
		{
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(projectFile), fileName), text);
			AddItem(projectFile, "<Compile Include=\"" + fileName + "\" />");
		}

		/// <summary>
		/// Adds an item (e.g. a Reference) to the project file, as the IDE saves it.
		/// </summary>
		public static void AddItem(string projectFile, string item)
		{
			string project = File.ReadAllText(projectFile);
			int at = project.IndexOf("  <ProjectExtensions>");
			File.WriteAllText(projectFile, project.Insert(at, "  <ItemGroup>\r\n    " + item + "\r\n  </ItemGroup>\r\n"));
		}
	}
}
