/*
 * Implements a Visual Studio add-item wizard that, when Execute is called by the IDE, finds the
 * target C# or Visual Basic project, makes sure it references ObroVik.VSTO.dll, and adds a
 * generated source file for the chosen item kind. Execute stores the DTE object and the project's
 * item collection in fields, and later helpers read that shared projectItems field rather than a
 * parameter, so Execute must run first. On the C# path, RenderTemplateCSharp gets text from a COM
 * template generator and fills its placeholders with host details that GetExtension reads from the
 * project file. For a module it also patches the host class's startup and shutdown methods through
 * the code model. Before a module is added, IsModuleExists walks the project's code model and
 * refuses a second module, and AddProjectItem then adds the written file, opens it and saves the
 * project.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using EnvDTE;

namespace ObroVik.VSTO.Wizard
{
	#region ADXVSTOWizard

	[
	Guid("C6539F1E-8B59-4ccb-B77F-AF956881F42F"),
	ProgId("ADXNET.ADXVSTOWizard"),
	]
	public partial class ADXVSTOWizard : IDTWizard, IWin32Window
	{
		#region Members

		/// <summary>
		/// The IDE automation object handed to Execute; Handle, the registry-root checks and
		/// SaveSolution all read it, so none of them work before Execute has run.
		/// </summary>
		private DTE application;
		/// <summary>
		/// Item collection of the target project, set by Execute and possibly replaced with the
		/// found project's own items; IsModuleExists, AddConnectionCode and RenderTemplateCSharp
		/// read this field instead of their parameters.
		/// </summary>
		private ProjectItems projectItems;
		/// <summary>
		/// Context array and owner window handle kept from the last Execute call.
		/// </summary>
		private object[] activeContext;
		private int owner;

		/// <summary>
		/// Resource manager for this type, created fresh on each Execute call.
		/// </summary>
		System.Resources.ResourceManager resources = null;
		CultureInfo wizardLocalization = CultureInfo.InvariantCulture;

		#endregion

		#region Constructors
		
		public ADXVSTOWizard()
		{
		}
		#endregion

		#region IWin32Window Members

		/// <summary>
		/// Lets the wizard act as an IWin32Window owner by handing out the IDE main window's
		/// handle; it reads application, so it is valid only after Execute has assigned it.
		/// </summary>
		public IntPtr Handle
		{
			get	
			{
				return application.MainWindow.HWnd;
			}
		}
		#endregion

		#region IDTWizard Members

		/// <summary>
		/// IDTWizard entry point. The context array is read by position: [0] is the wizard type,
		/// [1] the project name, [2] the project items, [3] the target folder, [4] the new item
		/// name, [5] the install directory and an optional [6] the silent flag. The result is
		/// reported through retval.
		/// </summary>
		public void Execute(
			object Application,
			IntPtr hwndOwner,
			ref object[] contextParams,
			ref object[] customParams,
			ref wizardResult retval)
		{		
			application = (DTE)Application;
			activeContext = contextParams;
			owner = (int)hwndOwner;

			// Only one wizard-type GUID is accepted, compared case-insensitively; any other type
			// ends in the "Unsupported wizard type." exception.
			string wizardType = (string)contextParams[0];

			resources = new ResourceManager(this.GetType());

			// Stays empty unless the registry lookup below finds a value.
			string sdkRoot = "";

			if (string.Compare(wizardType, "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", true) == 0)
			{
					try
					{
						// Any failure while reading the .NET Framework key, such as a missing key,
						// is swallowed by the empty catch, and sdkRoot then remains empty.
						using (ADXRegistry root = ADXRegistry.LocalMachine.OpenKey("SOFTWARE\\Microsoft\\.NETFramework", false))
						{
							if (root.CurrentKey != null)
							{
								string tmp = application.RegistryRoot;
								// Keeps only the last three characters of the registry root. For
								// example, a root ending in "\8.0" leaves "8.0", which is the only
								// suffix that makes the SDK root get read.
								tmp = tmp.Remove(0, tmp.Length - 3);
								if (NativeMethods.CompareADXStrings(tmp, "8.0"))
									sdkRoot = (string)root.CurrentKey.GetValue("sdkInstallRootv2.0", string.Empty);
							}
						}
					} 
					catch {}

					string newItemName = (string)contextParams[4];

					// The name is validated before anything in the project changes; a rejected
					// name backs out of the wizard after showing a message.
					if (CheckName(newItemName))
                    {
					    string projectName = (string) contextParams[1];
					    projectItems = (ProjectItems)contextParams[2];
						string newItemLocation = (string)contextParams[3];
                        string productInstallDirectory = (string)contextParams[5];   //dummy info for vsto wizards
                        bool runSilent = false;
                        // The silent flag is optional, so a six-element context keeps runSilent
                        // false.
                        if (contextParams.Length > 6)
                            runSilent = (bool)contextParams[6];

					    // At least two custom parameters are required; the item handlers read the
					    // wizard name from the first one.
					    if(customParams.Length < 2)
						    throw new Exception("Wrong length of custom parameters.");

                        Project project;
                        project = null;
                        string projKind = "";

                        // DTE collections are 1-based, hence the loop from 1 to Count. If no
                        // project matches the name, projKind stays empty and the switch below
                        // throws "Unsupported project type.".
                        for (int i = 1; i <= application.Solution.Projects.Count; i++)
                        {
                            if (application.Solution.Projects.Item(i).Name == projectName)
                            {
                                project = (Project)application.Solution.Projects.Item(i);
                                projKind = project.Kind;
                                // If the items supplied by the IDE belong to another parent, such
                                // as a folder, they are replaced with the project's root items, so
                                // the shared field always points at the whole project.
                                if (projectItems.Parent != project)
                                {
                                    projectItems = project.ProjectItems;
                                }
                                break;
                            }
                        }

						// The current SuppressUI setting is saved so it can be put back once the
						// item has been added.
						bool suppressUI = application.SuppressUI;
						application.SuppressUI = true;

						// The upper-cased project kind GUID picks the C# or the Visual Basic
						// handler; each returns the wizard result directly.
						switch (NativeMethods.ToUpperADXString(projKind))
						{
							case "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}":
								retval = AddItemToCSharpProject(projectName, projectItems, newItemLocation, newItemName, productInstallDirectory, runSilent, customParams, sdkRoot);
								break;
							case "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}":
								retval = AddItemToVBProject(projectName, projectItems, newItemLocation, newItemName, productInstallDirectory, runSilent, customParams, sdkRoot);
								break;
							default:
								throw new Exception("Unsupported project type.");
						}

                        // Save All runs only after a successful add, so a failed or refused item
                        // leaves unsaved state as it was.
                        if (retval == wizardResult.wizardResultSuccess)
                            SaveSolution();

						application.SuppressUI = suppressUI;
                    }
				    else
				    {
					    MessageBox.Show("The item name '" + newItemName + "' is not valid. You can use letters and digits only.", "ObroVik .NET for VSTO", MessageBoxButtons.OK, MessageBoxIcon.Error);
					    retval = wizardResult.wizardResultBackOut;										
				    }
			}
			else
				throw new Exception("Unsupported wizard type.");
		}

		/// <summary>
		/// Accepts a name when every character before the extension is a letter or digit, judged by
		/// Char.IsLetterOrDigit and so including non-Latin letters. For example, "Module1.cs"
		/// checks "Module1" and passes, while "My-Module.cs" fails at '-'. A name with nothing
		/// before the extension passes because the loop never runs.
		/// </summary>
		private bool CheckName(string itemName)
		{
			string withoutExtension = Path.GetFileNameWithoutExtension(itemName);
			for (int i=0; i<withoutExtension.Length; i++)
				if (!Char.IsLetterOrDigit(withoutExtension, i)) return false;
			return true;
		}

		/// <summary>
		/// Walks the base classes depth-first. found becomes true once a base resolves to a type in
		/// the ObroVik.VSTO namespace that is baseType or derives from it. Bases that cannot be
		/// resolved, or that lie outside that namespace, are followed further through the code
		/// model.
		/// </summary>
		private void ProcessClass(CodeClass _class, Type baseType, ref bool found)
		{
			Type type;
			string name;
			CodeElement codeElement = null;
			CodeElements bases = null;

			try
			{
				// Reading Bases is guarded; if it throws, for example when _class is null because
				// the caller's cast to CodeClass failed, bases stays null and the method returns
				// without changing found.
				bases = _class.Bases;
			}
			catch {}

			if(bases != null)
			{
				int i = 0;
				// The counter is raised before Item is called because code-model collections are
				// 1-based, and the loop stops as soon as any recursion sets found.
				while(i < bases.Count && !found)
				{
					i++;

					codeElement = bases.Item(i);

					// Only class bases and VC bases are examined; other base kinds are skipped.
					if (codeElement.Kind == vsCMElement.vsCMElementClass || 
						codeElement.Kind == vsCMElement.vsCMElementVCBase)
					{
						name = codeElement.FullName;
						// A C++-style qualified name such as "A::B" is turned into the dotted form
						// "A.B" before reflection lookup.
						name = name.Replace("::", ".");
						// An unqualified name, as the code model gives for a base that is not yet
						// resolved, is assumed to live in ObroVik.VSTO. For example
						// "ADXAddinModule" becomes "ObroVik.VSTO.ADXAddinModule".
						if (name.IndexOf(".") == -1) name = "ObroVik.VSTO." + name;
						// Type.GetType with a bare name searches only the calling assembly and
						// mscorlib, so a miss falls back to the assembly that defines baseType;
						// both lookups ignore case and return null instead of throwing.
						type = Type.GetType(name, false, true);
						if (type == null) type = baseType.Assembly.GetType(name, false, true);

						if (type != null)
						{
							// A resolved type inside ObroVik.VSTO ends this branch: either it
							// matches baseType or the search stops there. Resolved types elsewhere
							// are still followed through their code-model bases, because a user
							// class may derive from ObroVik.VSTO only indirectly.
							if (NativeMethods.IndexOfADXString(type.FullName, "ObroVik.VSTO") >= 0)
							{
								if (type.IsSubclassOf(baseType) || type.Equals(baseType)) 
									found = true;
							}
							else
								ProcessClass(codeElement as CodeClass, baseType, ref found);
						}
						else
							ProcessClass(codeElement as CodeClass, baseType, ref found);
					}
				}
			}
		}

		/// <summary>
		/// Visits every member of a namespace in order, recursing into nested namespaces and
		/// sending classes to ProcessClass. It stops early once found becomes true; other member
		/// kinds such as interfaces or enums are ignored.
		/// </summary>
		private void ProcessNamespace(CodeNamespace _namespace, Type baseType, ref bool found)
		{
			CodeElements namespaceMembers = null;
			CodeElement namespaceMember = null;

			int i = 0;

			// Members is 1-based; i is raised before each Item call, for the same reason as in
			// ProcessClass.
			namespaceMembers = _namespace.Members;
			
			while(i < namespaceMembers.Count && !found)
			{
				i++;

				namespaceMember = namespaceMembers.Item(i);

				switch(namespaceMember.Kind)
				{
					case vsCMElement.vsCMElementNamespace:
						ProcessNamespace(namespaceMember as CodeNamespace, baseType, ref found);
						break;
					case vsCMElement.vsCMElementClass:
						ProcessClass(namespaceMember as CodeClass, baseType, ref found);
						break;
				}
			}
		}

		/// <summary>
		/// Searches the whole project tree for a class derived from baseType. rootItemObj may be a
		/// Project or a ProjectItem, which is why ProjectItems is fetched by late binding rather
		/// than through one interface.
		/// </summary>
		private void ProcessItems(object rootItemObj, Type baseType, ref bool found)
		{
			int i = 0;
			int j;

			FileCodeModel fileCodeModel = null;
			ProjectItem projectItem = null;
			ProjectItems items = null;

			CodeElement codeElement = null;
			CodeElements codeElements = null;
			
			// Get ProjectItems using Reflection
			items = rootItemObj.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, rootItemObj, null) as ProjectItems;
			
			// The loop stops as soon as any nested call sets found, so the remaining items are not
			// parsed.
			while(i < items.Count && !found)
			{
				i++;

				projectItem=items.Item(i);
				// An item without a code model, such as a folder, is searched recursively. An item
				// with a code model has only its top-level namespaces and classes scanned, and its
				// sub-items are not visited.
				fileCodeModel = projectItem.FileCodeModel;
				if (fileCodeModel != null)
				{
					j = 0;

					codeElements = fileCodeModel.CodeElements;
				
					while(j < codeElements.Count && !found)
					{
						j++;

						codeElement = codeElements.Item(j);

						switch(codeElement.Kind)
						{
							case vsCMElement.vsCMElementNamespace:
								ProcessNamespace(codeElement as CodeNamespace, baseType, ref found);
								break;
							case vsCMElement.vsCMElementClass:
								ProcessClass(codeElement as CodeClass, baseType, ref found);
								break;
						}
					}
				}
				else
					ProcessItems(projectItem, baseType, ref found);
			}
		}

		/// <summary>
		/// Returns false only when the reference path is set, the assembly loads, its module base
		/// type resolves and no project class derives from it. A found module shows a warning, and
		/// any error is reported through DoError; both of those paths return true, which makes the
		/// caller skip adding the item.
		/// </summary>
		private bool IsModuleExists(string vstoAssembly)
		{
			try
			{
				bool found = false;
				
				// An empty path means the reference step in the caller could not obtain the
				// ObroVik.VSTO reference path.
				if(vstoAssembly == string.Empty)
					throw new ApplicationException("The ObroVik.VSTO.dll assembly doesn't exist in the project referencies.");

				// The referenced assembly is loaded from the path the project reports, so its base
				// type can be compared with the types the code model names.
				Assembly asm = Assembly.LoadFrom(vstoAssembly);

				Type baseType; 
				// throwOnError is true, so an assembly without this type raises an exception and
				// ends in the catch below.
				baseType = asm.GetType("ObroVik.VSTO.ADXAddinModule", true, true);
				
				// Reads the shared projectItems field and walks the entire containing project, not
				// just the folder being added to.
				ProcessItems(projectItems.ContainingProject, baseType, ref found);

				if(found)
					MessageBox.Show("It is not allowable to add more than one ADX Module to the VSTO based project.", "ObroVik .NET for VSTO", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				else
					return false;
			}
			catch (Exception ex)
			{
				NativeMethods.DoError(this, ex);
			}

			return true;
		}
		
		/// <summary>
		/// Ensures the ObroVik.VSTO reference exists, then maps the trimmed first custom parameter
		/// to a fixed generator template number (1, 3, 4, 5 or 6) and adds the rendered file.
		/// Returns failure for an unknown wizard name and for a module when IsModuleExists reports
		/// one present or an error.
		/// </summary>
		private wizardResult AddItemToCSharpProject(string projectName, ProjectItems projectItems, string newItemLocation, string newItemName, string productInstallDirectory, bool runSilent, object[] customParams, string sdkRoot)
		{
			string pathToAssembly = String.Empty;

			// Holds the last three characters of the registry root, as in Execute, and is passed
			// to the renderer as vsVersion.
			string productKeyName = application.RegistryRoot;
			productKeyName = productKeyName.Remove(0, productKeyName.Length - 3);

			object pro, refs, newRef;

			try 
			{	
				// The language-specific project object is reached by late binding so that its
				// References collection can be used without a compile-time type.
				pro = projectItems.ContainingProject.Object;
				refs = pro.GetType().InvokeMember("References", BindingFlags.GetProperty, null, pro, null);
				
				newRef = refs.GetType().InvokeMember(
					"Find",
					BindingFlags.InvokeMethod,
					null,
					refs,
					new object[]{"ObroVik.VSTO"});
				
				// A reference is added only when Find returns nothing. It is set to CopyLocal =
				// false and SpecificVersion = false, so the DLL is not copied to the output and
				// any installed version satisfies it.
				if(newRef == null)
				{
					newRef = refs.GetType().InvokeMember(
						"Add", 
						BindingFlags.InvokeMethod, 
						null, 
						refs, 
						new object[]{"ObroVik.VSTO.dll"});
					
					newRef.GetType().InvokeMember(
						"CopyLocal", 
						BindingFlags.SetProperty, 
						null, 
						newRef, 
						new object[]{false});
					
					newRef.GetType().InvokeMember(
						"SpecificVersion", 
						BindingFlags.SetProperty, 
						null, 
						newRef, 
						new object[]{false});
				}
				// The reference's Path becomes the input for IsModuleExists. If any step above
				// throws, the empty catch leaves pathToAssembly empty, so the module wizard ends
				// as a failure after an error report.
				if(newRef != null)
					pathToAssembly = Convert.ToString(newRef.GetType().InvokeMember(
					"Path", 
					BindingFlags.GetProperty, 
					null, 
					newRef, 
					null));
			}
			catch{}

			// The custom parameter is trimmed and then compared against the full "WIZARD_NAME =
			// ..." line.
			string wiz_name = ((string)customParams[0]).Trim();

			if(NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = ADXMODULEWIZ"))
			{
				if(!IsModuleExists(pathToAssembly))
				{
					return AddProjectItem(
						RenderTemplateCSharp(1, "WIZARD_NAME = ADXMODULEWIZ", newItemName, 
						newItemLocation, projectName, false, sdkRoot, productKeyName, null), 
						projectItems);
				}
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ"))
			{
				return AddProjectItem(
					RenderTemplateCSharp(3, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ", newItemName, 
					newItemLocation, projectName, false, sdkRoot, productKeyName, null), 
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateCSharp(4, "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ", newItemName,
					newItemLocation, projectName, false, sdkRoot, productKeyName, null),
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateCSharp(5, "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ", newItemName,
					newItemLocation, projectName, false, sdkRoot, productKeyName, null),
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateCSharp(6, "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ", newItemName, 
					newItemLocation, projectName, false, sdkRoot, productKeyName, null), 
					projectItems);
			}
			return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Same flow as the C# handler: the reference is set up the same way, then template numbers
		/// 2, 7, 8, 9 and 10 are rendered with RenderTemplateVB. No extra parameter array is passed
		/// to that renderer.
		/// </summary>
		private wizardResult AddItemToVBProject(string projectName, ProjectItems projectItems, string newItemLocation, string newItemName, string productInstallDirectory, bool runSilent, object[] customParams, string sdkRoot)
		{
			string pathToAssembly = String.Empty;

			string productKeyName = application.RegistryRoot;
			productKeyName = productKeyName.Remove(0, productKeyName.Length - 3);

			object pro, refs, newRef;

			try 
			{
				pro = projectItems.ContainingProject.Object;
				refs = pro.GetType().InvokeMember("References", BindingFlags.GetProperty, null, pro, null);
				
				newRef = refs.GetType().InvokeMember(
					"Find",
					BindingFlags.InvokeMethod,
					null,
					refs,
					new object[]{"ObroVik.VSTO"});
				
				if(newRef == null)
				{
					newRef = refs.GetType().InvokeMember(
						"Add", 
						BindingFlags.InvokeMethod, 
						null, 
						refs, 
						new object[]{"ObroVik.VSTO.dll"});
					
					newRef.GetType().InvokeMember(
						"CopyLocal", 
						BindingFlags.SetProperty, 
						null, 
						newRef, 
						new object[]{false});
					
					newRef.GetType().InvokeMember(
						"SpecificVersion", 
						BindingFlags.SetProperty, 
						null, 
						newRef, 
						new object[]{false});
				}
				
				if(newRef != null)
					pathToAssembly = Convert.ToString(newRef.GetType().InvokeMember(
					"Path", 
					BindingFlags.GetProperty, 
					null, 
					newRef, 
					null));
			}
			catch{}

			string wiz_name = ((string)customParams[0]).Trim();

			if(NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = ADXMODULEWIZ"))
			{
				if(!IsModuleExists(pathToAssembly))
				{
					return AddProjectItem(
						RenderTemplateVB(2, "WIZARD_NAME = ADXMODULEWIZ", newItemName, 
						newItemLocation, projectName, false, sdkRoot, productKeyName), 
						projectItems);
				}
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ"))
			{
				return AddProjectItem(
					RenderTemplateVB(7, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ", newItemName, 
					newItemLocation, projectName, false, sdkRoot, productKeyName), 
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateVB(8, "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ", newItemName,
					newItemLocation, projectName, false, sdkRoot, productKeyName),
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateVB(9, "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ", newItemName,
					newItemLocation, projectName, false, sdkRoot, productKeyName),
					projectItems);
			}
			else if (NativeMethods.CompareADXStrings(wiz_name, "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ"))
			{
				return AddProjectItem(
					RenderTemplateVB(10, "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ", newItemName,
					newItemLocation, projectName, false, sdkRoot, productKeyName),
					projectItems);
			}
			return wizardResult.wizardResultFailure;
        }

        /// <summary>
        /// An empty file name, which is what the renderers return on error, yields failure without
        /// touching the project. Otherwise the file is added to the given collection, opened in
        /// code view and activated, and the project is saved to its own path. Exceptions are
        /// reported through DoError and turn into failure.
        /// </summary>
        private wizardResult AddProjectItem(string fileName, ProjectItems projectItems)
        {
            try
            {
                if (fileName != String.Empty)
                {
                    ProjectItem projItem = projectItems.AddFromFile(fileName);
                    projItem.Open(EnvDTE.Constants.vsViewKindCode).Activate();
                    projectItems.ContainingProject.Save(
                        projectItems.ContainingProject.FullName);
                    return wizardResult.wizardResultSuccess;
                }
            }
            catch (Exception ex)
            {
                NativeMethods.DoError(this, ex);
            }
            return wizardResult.wizardResultFailure;
        }

		/// <summary>
		/// Scans the project file as XML and fills the ref arguments from ProjectExtensions:
		/// ApplicationType from ProjectProperties, Name from Host, CanonicalName from HostItem, and
		/// the Product Code under VSTO_CompatibleProducts. Each ReadToFollowing only moves forward,
		/// so these elements must appear in that document order. The method returns true once Host
		/// is found; any later value that is absent leaves its ref argument unchanged. Parse errors
		/// propagate to the caller, and the reader is closed in finally.
		/// </summary>
		private bool GetExtension(string fileName, 
				ref string appType, ref string hostName, 
				ref string canonicalName, ref string productGuid
		  )
		{
			XmlTextReader reader = null;
			string s = String.Empty;
			try 
			{ 
				reader = new XmlTextReader(fileName);
				// With no resolver set, external DTDs and entities are not fetched while reading.
				reader.XmlResolver = null;
				
				reader.MoveToContent();  
				reader.Read(); 

				while (!reader.EOF)
				{ 
					reader.Read(); 
					reader.MoveToContent(); 

					if (reader.NodeType == XmlNodeType.Element)
					{ 
						if (NativeMethods.CompareADXStrings(reader.Name, "ProjectExtensions"))
						{
							// If ProjectProperties or Host is not found, ReadToFollowing leaves
							// the reader at end of file, so the outer loop ends and the method
							// returns false.
							if (reader.ReadToFollowing("ProjectProperties"))
							{
								appType = reader.GetAttribute("ApplicationType");
								
							if (reader.ReadToFollowing("Host"))
								{
									hostName = reader.GetAttribute("Name");
									if (reader.ReadToFollowing("HostItem"))
										canonicalName = reader.GetAttribute("CanonicalName");
									if (reader.ReadToFollowing("VSTO_CompatibleProducts")) 
									{
										if (reader.ReadToDescendant("Product"))
										{
											productGuid = reader.GetAttribute("Code");
                                        }
                                    }
									return true;
								}
							}
						}
					}
				}
			}
			finally
			{
				if (reader != null) reader.Close();
			}
			return false;
		}

		/// <summary>
		/// Finds the host's generated class and file from the host name and language, then inserts
		/// module initialisation at the top of its Startup method body and finalisation at the top
		/// of its Shutdown method body. It throws if the file or class cannot be found.
		/// </summary>
		private void AddConnectionCode(ADXProjectLang lang, string host, string moduleName, string canonicalName)
		{
			string fileName = String.Empty;
			string className = String.Empty;
			if (NativeMethods.CompareADXStrings(host, "Outlook"))
			{
				switch (lang)
				{
				    case ADXProjectLang.CSharp:
					// Outlook projects whose host item canonical name contains "Application" use
					// ThisApplication; all others use ThisAddIn.
					if (NativeMethods.IndexOfADXString(canonicalName, "Application") != -1)
                    	{
                        	className = "ThisApplication";
                        	fileName = "ThisApplication.cs";
                    	}
                    	else
                    	{
                        	className = "ThisAddIn";
                        	fileName = "ThisAddIn.cs";
                    	}
                    	break;
                	case ADXProjectLang.VB:
                    	if (NativeMethods.IndexOfADXString(canonicalName, "Application") != -1)
                    	{
                        	className = "ThisApplication";
                        	fileName = "ThisApplication.vb";
                    	}
                    	else
                    	{
                        	className = "ThisAddIn";
                        	fileName = "ThisAddIn.vb";
                    	}
                    	break;
				}
			}
			else if (NativeMethods.CompareADXStrings(host, "Excel Document"))
			{
				className = "ThisWorkbook";
				switch (lang)
				{
					case ADXProjectLang.CSharp:    
						fileName = "ThisWorkbook.cs";
						break;
					case ADXProjectLang.VB:
						fileName = "ThisWorkbook.vb";
						break;
				}
			}
			else if (NativeMethods.CompareADXStrings(host, "Word Document"))
			{
				className = "ThisDocument";
				switch (lang)
				{
					case ADXProjectLang.CSharp:    
						fileName = "ThisDocument.cs";
						break;
					case ADXProjectLang.VB:
						fileName = "ThisDocument.vb";
						break;
				}
			}
			else if (NativeMethods.CompareADXStrings(host, "PowerPoint") ||
				NativeMethods.CompareADXStrings(host, "Visio") || 
				NativeMethods.CompareADXStrings(host, "Excel") ||
				NativeMethods.CompareADXStrings(host, "Word") ||
				NativeMethods.CompareADXStrings(host, "InfoPath"))
			{
				className = "ThisAddIn";
				switch (lang)
				{
					case ADXProjectLang.CSharp:    
						fileName = "ThisAddIn.cs";
						break;
					case ADXProjectLang.VB:
						fileName = "ThisAddIn.vb";
						break;
				}
			}
			ProjectItem item = null;
			// Searches the project root and one level of child items only. Setting i past Count on
			// a child match ends the outer loop as well as the inner one.
			for(int i = 1; i <= projectItems.ContainingProject.ProjectItems.Count; i++)
			{
				ProjectItem pi = projectItems.ContainingProject.ProjectItems.Item(i);
				if (NativeMethods.CompareADXStrings(pi.Name, fileName))
				{
					item = pi;
					break;
				}
				if (pi.ProjectItems.Count > 0)
				{
					for(int j = 1; j <= pi.ProjectItems.Count; j++)
					{
						if (NativeMethods.CompareADXStrings(pi.ProjectItems.Item(j).Name, fileName))
						{
							item = pi.ProjectItems.Item(j);
							i = projectItems.ContainingProject.ProjectItems.Count + 1;
							break;
						}
					}
				}
			}
			if (item == null) throw new Exception("The '" + fileName + "' item doesn't exist in the project.");

			// The class is found by name anywhere in the file's namespaces, depth-first.
			CodeClass appClass = GetApplicationClass(item.FileCodeModel.CodeElements, className) as CodeClass;
			if(appClass == null) throw new Exception("The '" + className + "' class doesn't exist in the '" + fileName + "' item.");

			TextPoint newPoint;
			EditPoint newEditPoint;
			CodeElement method;
			CodeFunction function;


			newPoint = null;
			newEditPoint = null;		
			method = null;
			function = null;
			
			// Members are matched by the names className + "_Startup" and className + "_Shutdown".
			// For example, with className ThisAddIn and module AddinModule1, C# gets
			// "AddinModule1.Initialize(this, typeof(AddinModule1));" at the start of
			// ThisAddIn_Startup.
			for(int i = 1; i <= appClass.Members.Count; i++)
			{
				method = (CodeElement)appClass.Members.Item(i);
				if (method.Kind == vsCMElement.vsCMElementFunction)
				{
					if (NativeMethods.CompareADXStrings(method.Name, className + "_Startup"))
					{
						function = method as CodeFunction;
						newPoint = function.GetStartPoint(vsCMPart.vsCMPartBody);
						// An EditPoint advances past each Insert, so the lines appear in call
						// order at the start of the body.
						newEditPoint = (EditPoint)newPoint.CreateEditPoint();
						switch (lang)
						{
							case ADXProjectLang.CSharp:
								newEditPoint.Insert("#region ObroVik .NET for VSTO generated code;\r\n");
								newEditPoint.Insert(moduleName + ".Initialize(this, typeof(" + moduleName + "));\r\n");
								newEditPoint.Insert("#endregion;\r\n");
								break;
							case ADXProjectLang.VB:
								newEditPoint.Insert("'ObroVik .NET for VSTO generated code\r\n");
								// VB resolves the module type by string as
								// "ProjectName.ModuleName", which assumes the module lives in a
								// namespace named after the project.
								newEditPoint.Insert(moduleName + ".Initialize(Me, System.Type.GetType(\"" + projectItems.ContainingProject.Name + "." + moduleName + "\"))\r\n");
								break;
						}
						// SmartFormat re-indents the range from the body start to the edit point,
						// which now sits after the inserted lines.
						newEditPoint.SmartFormat(newPoint);	
					}
					else if (NativeMethods.CompareADXStrings(method.Name, className + "_Shutdown"))
					{
						function = method as CodeFunction;
						newPoint = function.GetStartPoint(vsCMPart.vsCMPartBody);
						newEditPoint = (EditPoint)newPoint.CreateEditPoint();
						switch (lang)
						{
							case ADXProjectLang.CSharp:
								newEditPoint.Insert("#region ObroVik .NET for VSTO generated code;\r\n");
								newEditPoint.Insert(moduleName + ".Finalize(this);\r\n");
								newEditPoint.Insert("#endregion;\r\n");
								break;
							case ADXProjectLang.VB:
								newEditPoint.Insert("'ObroVik .NET for VSTO generated code\r\n");
								newEditPoint.Insert(moduleName + ".Finalize(Me)\r\n");
								break;
						}
						newEditPoint.SmartFormat(newPoint);	
					}
				}
			}
		}

		/// <summary>
		/// Depth-first search through code elements and nested namespaces. It returns the first
		/// class whose name matches, or null; a namespace that yields nothing lets the scan
		/// continue with the next element.
		/// </summary>
		private CodeElement GetApplicationClass(CodeElements collection, string className)
		{
			int i = 0;
			CodeElement ce = null;
			CodeElement res = null;
			while(i < collection.Count && res == null)
			{
				i++;
				ce = (CodeElement)collection.Item(i);
				if (ce.Kind == vsCMElement.vsCMElementClass && NativeMethods.CompareADXStrings(ce.Name, className)) 
				{
					res = ce;
				}
				else if (ce.Kind == vsCMElement.vsCMElementNamespace)
				{
					res = GetApplicationClass((ce as CodeNamespace).Members, className);
				}
			}
			return res;
		}

		/// <summary>
		/// Returns true only for a non-empty GUID string in which IndexOfADXString places "12" at
		/// position 3 and "000000FF1CE" at position 26; null or empty input returns false.
		/// </summary>
		private bool IsRibbonSupported(string productGuid)
		{
			if (productGuid != null && productGuid != string.Empty)
			{
				if (NativeMethods.IndexOfADXString(productGuid, "12") == 3 && NativeMethods.IndexOfADXString(productGuid, "000000FF1CE") == 26) 
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets template text from the COM TemplateGenerator, fills its placeholders for the item
		/// kind and host, writes it to destdir\newItemName and returns that path. On any exception
		/// it reports the error and returns an empty string, which AddProjectItem treats as
		/// failure. For modules it also edits the host class through AddConnectionCode.
		/// </summary>
		private string RenderTemplateCSharp(int template, string templateName, string newItemName, string destdir,
			string projectName, bool shimed, string sdkRoot, string vsVersion, object[] parameters)
		{
			FileStream fs = null;
			StreamWriter wr = null;
			object activator = null;

			try
			{
				// The generator is created late-bound from its ProgID; an unregistered ProgID
				// gives a null type and an immediate exception.
				Type t = ComActivator.GetTypeFromProgID("ADXVSTOUtils.TemplateGenerator");
				if (t == null)
					throw new Exception("Class TemplateGenerator is not registered.");

				activator = Activator.CreateInstance(t);
				
				// An IsRegistered result of 2 stops rendering before any template is requested.
				if (Convert.ToInt32(activator.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, activator, null)) == 2) 
					throw new Exception("ObroVik library is not activated!");
			
				// The project name is the fallback namespace if the project has no
				// DefaultNamespace property.
				string ns = projectName;

				for(int i = 1; i <= projectItems.ContainingProject.Properties.Count; i++)
				{
					if (NativeMethods.CompareADXStrings(projectItems.ContainingProject.Properties.Item(i).Name, "DefaultNamespace"))
					{
						ns = (string)projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}

				string className = Path.GetFileNameWithoutExtension(newItemName);
				string temp = string.Empty;
				// Builds a partial ThisAddIn class that overrides RequestService: when the ribbon
				// extensibility interface is requested, it initialises the module and returns its
				// current instance, and otherwise it defers to the base class. For example,
				// className "AddinModule1" produces "AddinModule1.Initialize(this,
				// typeof(AddinModule1));".
				temp += "\r\n\tpublic partial class ThisAddIn\r\n";
				temp += "\t{\r\n";
				temp += "\t\tprotected override object RequestService(Guid serviceGuid)\r\n";
				temp += "\t\t{\r\n";
				temp += "\t\t\tif (serviceGuid == typeof(Office.IRibbonExtensibility).GUID)\r\n";
				temp += "\t\t\t{\r\n";
				temp += "\t\t\t\t" + className + ".Initialize(this, typeof(" + className + "));\r\n";
				temp += "\t\t\t\treturn " + className + ".CurrentInstance;\r\n";
				temp += "\t\t\t}\r\n";
				temp += "\r\n";
				temp += "\t\t\treturn base.RequestService(serviceGuid);\r\n";
				temp += "\t\t}\r\n";
				temp += "\t}\r\n";

		
				// The template arrives as one string with an apostrophe as the line separator, so
				// each piece is written later as its own line.
				string[] templateStrings = Convert.ToString(activator.GetType().InvokeMember("GetTemplate", BindingFlags.InvokeMethod, null, activator,	new object[]{template})).Split( new char[]{'\''} );
				// The ThisAddIn override goes once, into the last line that holds a brace.
				int lastBraceLine = templateStrings.Length - 1;
				while (lastBraceLine > 0 && templateStrings[lastBraceLine].IndexOf('}') == -1) lastBraceLine--;

				if(templateStrings.Length > 0)
				{
					string appType = string.Empty;
					string appName = string.Empty;
					string appCanonicalName = string.Empty;
					string appProductGuid = string.Empty;

					// The project file is parsed for each template line; the connection code is
					// inserted once, with the first line.
					for (int i = 0; i < templateStrings.Length; i++)
					{
						switch (templateName)
						{
							case "WIZARD_NAME = ADXMODULEWIZ":

								// Module templates receive the namespace and class placeholders on
								// every line before the host-specific replacements.
								templateStrings[i] = templateStrings[i].Replace("%SAFE_NAMESPACE_NAME%", ns);     
								templateStrings[i] = templateStrings[i].Replace("%SAFE_CLASS%", className); 

								// The project file is re-read for each template line; a project
								// whose file lacks the Host details aborts rendering with "Unknown
								// application type.".
								if (!GetExtension(projectItems.ContainingProject.FullName, ref appType, ref appName, ref appCanonicalName, ref appProductGuid))
									throw new Exception("Unknown application type.");
								if (NativeMethods.CompareADXStrings(appType, "outlook"))
								{
					                // An Outlook project whose canonical name contains
					                // "application" gets the module base class and no ribbon
					                // changes; any other Outlook project is treated as an add-in.
					                if (NativeMethods.IndexOfADXString(appCanonicalName, "application") != -1)
					                	templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXOutlookModule");
					                else
					                {
                                        if (IsRibbonSupported(appProductGuid))
                                        {
                                            int searchIndex;

                                            searchIndex = NativeMethods.IndexOfADXString(templateStrings[i], "public class");
                                            // The ComVisible attribute goes directly before
                                            // "public class", but only when the match is past
                                            // position 0, on every line that holds that text.
                                            if (searchIndex > 0)
                                                templateStrings[i] = templateStrings[i].Insert(
                                                searchIndex,
                                                "[ComVisible(true)]\r\n\t");

                                            searchIndex = NativeMethods.LastIndexOfADXString(templateStrings[i], "}");
                                            // The RequestService class is inserted before the last
                                            // closing brace of the last brace-holding line. For a
                                            // final line "}" this places ThisAddIn just inside the
                                            // closing brace, within the namespace.
                                            if (i == lastBraceLine && searchIndex != -1)
                                                templateStrings[i] = templateStrings[i].Insert(
                                                searchIndex,
                                                temp);

                                        }

						                templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXOutlookAddin");
                                    }

									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Outlook = Microsoft.Office.Interop.Outlook");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Outlook._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "OutlookApp");
								}
								// The outlook and excel checks are separate ifs; the word check
								// starts an else-if chain that also covers the document and
								// template types and the other hosts.
								if (NativeMethods.CompareADXStrings(appType, "excel"))
								{
                                    if (IsRibbonSupported(appProductGuid))
                                    {
                                        int searchIndex;

                                        searchIndex = NativeMethods.IndexOfADXString(templateStrings[i], "public class");
                                        if (searchIndex > 0)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            "[ComVisible(true)]\r\n\t");

                                        searchIndex = NativeMethods.LastIndexOfADXString(templateStrings[i], "}");
                                        if (i == lastBraceLine && searchIndex != -1)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            temp);
                                    }

                                    templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXExcelAddin");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Excel = Microsoft.Office.Interop.Excel");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Excel._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "ExcelApp");
								}
								if (NativeMethods.CompareADXStrings(appType, "word"))
								{
                                    if (IsRibbonSupported(appProductGuid))
                                    {
                                        int searchIndex;

                                        searchIndex = NativeMethods.IndexOfADXString(templateStrings[i], "public class");
                                        if (searchIndex > 0)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            "[ComVisible(true)]\r\n\t");

                                        searchIndex = NativeMethods.LastIndexOfADXString(templateStrings[i], "}");
                                        if (i == lastBraceLine && searchIndex != -1)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            temp);
                                    }

                                    templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXWordAddin");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Word = Microsoft.Office.Interop.Word");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Word._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "WordApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "DOC"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXWordModule");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Word = Microsoft.Office.Interop.Word");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Word._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "WordApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "DOT"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXWordModule");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Word = Microsoft.Office.Interop.Word");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Word._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "WordApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "XLS"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXExcelModule");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Excel = Microsoft.Office.Interop.Excel");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Excel._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "ExcelApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "XLT"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXExcelModule");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Excel = Microsoft.Office.Interop.Excel");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Excel._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "ExcelApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "PowerPoint"))
								{
                                    if (IsRibbonSupported(appProductGuid))
                                    {
                                        int searchIndex;

                                        searchIndex = NativeMethods.IndexOfADXString(templateStrings[i], "public class");
                                        if (searchIndex > 0)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            "[ComVisible(true)]\r\n\t");

                                        searchIndex = NativeMethods.LastIndexOfADXString(templateStrings[i], "}");
                                        if (i == lastBraceLine && searchIndex != -1)
                                            templateStrings[i] = templateStrings[i].Insert(
                                            searchIndex,
                                            temp);
                                    }

									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXPowerPointAddin");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "PowerPoint = Microsoft.Office.Interop.PowerPoint");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "PowerPoint._Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "PowerPointApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "Visio"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXVisioAddin");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "Visio = Microsoft.Office.Interop.Visio");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "Visio.Application");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "VisioApp");
								}
								else if (NativeMethods.CompareADXStrings(appType, "InfoPath"))
								{
									templateStrings[i] = templateStrings[i].Replace("%SAFE_BASECLASS%", "ADXInfoPathAddin");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PIA%", "InfoPath = Microsoft.Office.Interop.InfoPath");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_APPCLASS%", "InfoPath._Application3");
									templateStrings[i] = templateStrings[i].Replace("%SAFE_PROPERTY%", "InfoPathApp");
								}
								// The host Name read from the Host element, not the
								// ApplicationType, decides which class AddConnectionCode patches.
								if (i == 0) AddConnectionCode(ADXProjectLang.CSharp, appName, className, appCanonicalName);
								break;
							case "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ":
							case "WIZARD_NAME = OUTLOOKITEMSEVENTSWIZ":
							case "WIZARD_NAME = OUTLOOKFOLDERSEVENTSWIZ":
							case "WIZARD_NAME = OUTLOOKITEMEVENTSWIZ":

								templateStrings[i] = templateStrings[i].Replace("%SAFE_NAMESPACE_NAME%", ns);  
								templateStrings[i] = templateStrings[i].Replace("%SAFE_CLASS_NAME%", className);       
								// Each line receives an upper-cased GUID produced by Guid.NewGuid
								// for the %SAFE_GUID% placeholder.
								templateStrings[i] = templateStrings[i].Replace("%SAFE_GUID%", NativeMethods.ToUpperADXString(Guid.NewGuid().ToString()));
								// The ProgID is the project name and class name joined by a dot.
								// For example, project "MyAddin" and item "Options1.cs" give
								// "MyAddin.Options1".
								templateStrings[i] = templateStrings[i].Replace("%SAFE_PROGID%", projectName + "." + className);

								if (!GetExtension(projectItems.ContainingProject.FullName, ref appType, ref appName, ref appCanonicalName, ref appProductGuid))
									throw new Exception("Unknown application type.");
								
								if (NativeMethods.CompareADXStrings(appType, "outlook"))
								{
								    // For the options page, the project's ComVisible property is
								    // set to true. Item wizards on a non-Outlook project throw
								    // "Unknown application type.".
								    if (NativeMethods.CompareADXStrings(templateName, "WIZARD_NAME = OUTLOOKOPTIONSPAGEWIZ"))
								    {
										for (int j = 1; j <= projectItems.ContainingProject.Properties.Count; j++)
										{
											if (NativeMethods.CompareADXStrings(projectItems.ContainingProject.Properties.Item(j).Name, "ComVisible"))
											{
												projectItems.ContainingProject.Properties.Item(j).Value = true;
												break;
											}
										}
								    }
								}
								else
									throw new Exception("Unknown application type.");
								break;
						}
					}

					// FileMode.Create overwrites any existing file of the same name in destdir.
					fs = new FileStream(Path.Combine(destdir,newItemName), FileMode.Create, FileAccess.Write);
					wr = new StreamWriter(fs);

					for (int i = 0; i < templateStrings.Length; i++) 
					{
						wr.WriteLine(templateStrings[i]);
					}
					wr.Close();
					fs.Close();

					return Path.Combine(destdir,newItemName);
				}
								
				if (Marshal.IsComObject(activator)) Marshal.ReleaseComObject(activator);
			}
			catch (Exception ex)
			{
				// The error is reported first, then the COM generator is released and any open
				// writer and stream are closed.
				NativeMethods.DoError(this, ex);

				if (activator != null && Marshal.IsComObject(activator)) Marshal.ReleaseComObject(activator);
				if (wr != null) wr.Close();
				if (fs != null) fs.Close();
			}								

			return string.Empty;
		}
		
		/// <summary>
		/// Returns true when the Visual Studio registry key for this version and language exists
		/// and either its project-template or its item-template directory value names an existing
		/// directory.
		/// </summary>
		private bool IsLanguageInstalled(string vsVersion, string language)
		{
			using (ADXRegistry root = ADXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\" + 
				vsVersion + "\\Projects\\" + language, false))
			{
				if (root.CurrentKey != null)
				{
					string s = (string)root.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
					if (Directory.Exists(s)) return true;
					s = (string)root.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
					if (Directory.Exists(s)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes each string as one line to fileName, replacing any existing file; on error it
		/// closes whatever was opened and reports through DoError without rethrowing.
		/// </summary>
		private void WriteStrings(string fileName, string[] strings) 
		{
			FileStream fs = null;
			StreamWriter wr = null;
			try 
			{ 
				fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				wr = new StreamWriter(fs);
				for (int i = 0; i < strings.Length; i++) 
				{
					wr.WriteLine(strings[i]);
				}
				wr.Close();
				fs.Close();
			}
            catch (Exception ex)
            {
                if (wr != null) wr.Close();
                if (fs != null) fs.Close();						
				NativeMethods.DoError(this, ex);														
            }
		}

        private void SaveSolution()
        {
            Command cmd = null;
            try
            {
                // A failed command lookup is swallowed, and Save All then does not run.
                cmd = application.Commands.Item("File.SaveAll", -1);
            }
            catch{};

            // Save All runs only when the command exists and is available in the current IDE
            // state.
            if (cmd != null && cmd.IsAvailable)
            {
                application.ExecuteCommand("File.SaveAll", "");
            }
        }

		#endregion
	}
	#endregion
}
