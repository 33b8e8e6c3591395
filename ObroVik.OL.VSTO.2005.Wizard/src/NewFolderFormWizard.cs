/*
 * Adds a generated source file to a project as a Visual Studio item wizard exposed to COM. The IDE
 * calls Execute, which stores the target project and item paths in fields, finds the project in
 * the solution, checks that it references the required assembly and then dispatches on the
 * project's kind. The per-language methods fetch a template string from a COM template generator,
 * split it into lines, expand each [% key %] placeholder through ProcessString and
 * EvaluateFragment, write the file and add it with AddProjectItem. EvaluateFragment reads the
 * fields Execute filled, so Execute must set them before any rendering. Errors pass through a
 * dialog in DoError, where Cancel rethrows.
 */
using System;
using EnvDTE;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace ObroVik.OL
{
	/// <summary>
	/// The GUID attribute gives the CLSID under which the registration functions below add or
	/// remove the Control subkey; COM clients create the wizard by the ProgId name.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("ADE6F0D5-2005-406d-B0BF-F9879F000002")]
	[System.Runtime.InteropServices.ProgIdAttribute("ADXOLVSTO2005.NewFolderFormWizard")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class NewFolderFormWizard : IDTWizard, IWin32Window
	{
		#region ADDIN TEMPLATE
		#region Declarations
		/// <summary>
		/// The automation root, taken from Execute's Application argument. Handle and the solution
		/// search read it, so neither works before Execute has run.
		/// </summary>
		private DTE application;

		#endregion
		
		/// <summary>
		/// Stays empty until Execute finds the named project. Execute then reports "not found" in
		/// its diagnostic text, and its dispatch switch falls to the default case and throws.
		/// </summary>
		private string _sProjectKind = string.Empty;
		
		/// <summary>
		/// Item context that Execute copies from ContextParams. EvaluateFragment reads these fields
		/// when it expands placeholders such as filename, directory or projectname.
		/// </summary>
		private string _sProjectname;
		private ProjectItems _projitems;
		private string _sNewItemDir;
		private string _sNewItemName;
		private string _sLangInstallDir;

		private bool _bRunSilent = false;

		/// <summary>
		/// Writes the message to trace output and then shows the error dialog. OK lets the caller
		/// carry on after the failure, while Cancel rethrows the exception.
		/// </summary>
		private void DoError(Exception e, object sender, string whereHappened)
		{
			string helpStr;
			helpStr = "Error occured in " + whereHappened + 
				" . See 'Details' section to get more detailed information about the error.";
			
			System.Diagnostics.Trace.WriteLine(e.Message, helpStr);
			
			string formatStr = "{0} error: ";

			object[] args = new object[1]{sender.GetType().FullName};
			if (ADXExceptionManager.ShowDialog(
				string.Format(formatStr, args), helpStr, 
				e, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, 
				ADXExceptionManager.UserErrorDefaultButton.Button3)
				== DialogResult.Cancel) 
			{
				throw e;
			}
		}

		public IntPtr Handle
		{
			// Return the window handle associated with the application's 
			//   main window
			get
			{
				// add-in wizards run under an IDE process
				//   so this is safe to do on the wizard side
				return (IntPtr)application.MainWindow.HWnd;
			}
		}

		/// <summary>
		/// Depth-first search by case-insensitive name. The project itself is checked first, then
		/// each item whose Object is itself a Project. EnvDTE collections are 1-based. Returns null
		/// when nothing in the tree matches.
		/// </summary>
		public EnvDTE.Project GetProject(EnvDTE.Project project,
			string projectName)
		{
			if(CompareADXStrings(project.Name , projectName))
				return project;

			EnvDTE.Project subProject  = null;

			// Each item that is itself a project is searched in turn until one yields the name.
			for (int i=1; i <= project.ProjectItems.Count; i++)
			{
				subProject = project.ProjectItems.Item(i).Object
					as EnvDTE.Project;

				// The assignment reuses subProject for the recursive result. An item that is not a
				// project is skipped, and a subtree without a match gives null, so the loop moves
				// on.
				if(subProject != null && (subProject = GetProject(subProject ,projectName)) != null)
					return subProject;
			}
			return null;
		}

		/// <summary>
		/// Only the second wizard-type GUID adds an item. The first reads its seven context
		/// parameters and reports failure, and any other type also fails.
		/// </summary>
		public void Execute(object Application, IntPtr hwndOwner, ref
			object[] ContextParams, ref object[] CustomParams, ref
			wizardResult retval)
		{
			
			application = (DTE) Application;
			
			string defaultWizardType = (string)ContextParams[0];
			
			if (string.Compare(defaultWizardType, "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}", true) == 0)
			{
				string wizardName= (string) ContextParams[1];
				string projectName= (string) ContextParams[2];
				string installDir = (string) ContextParams[3];
				bool silent=(bool)ContextParams[4];
				string vsInstallDir = (string) ContextParams[5];
				bool fOkayToProceed= (bool) ContextParams[6];

				retval = wizardResult.wizardResultFailure;
         
			}
				
			else if (string.Compare (defaultWizardType, "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}", true) == 0)
			{
				this._sProjectname = (string)ContextParams[1];
				this._projitems = (ProjectItems)ContextParams[2];
				this._sNewItemDir = (string)ContextParams[3];
				this._sNewItemName = (string)ContextParams[4];
				this._sLangInstallDir = (string)ContextParams[5];
				// GetUpperBound(0) >= 6 means at least seven elements, so a shorter array leaves
				// _bRunSilent false instead of throwing.
				if(ContextParams.GetUpperBound(0) >= 6)
					this._bRunSilent = (bool)ContextParams[6];

				// Each custom parameter must have the form Key=Value, split at the first '=' with
				// both sides trimmed. For "WIZARD_NAME = ADXOLFOLDERFORM" the '=' is at index 12,
				// which gives key "WIZARD_NAME" and value "ADXOLFOLDERFORM". Unknown keys are
				// ignored, and a parameter without '=' aborts the wizard.
				foreach(object o in CustomParams)
				{
					string s = (string)o;
					int i = s.IndexOf("=");
					if(i < 0) throw new Exception("Bad parameter format. Expected [Key]=[Value]. Got\n\n" + s);
					string sKey = s.Substring(0,i).Trim();
					string sValue = s.Substring(i+1).Trim();
					switch (sKey)
					{
						case "TEMPLATE_FILE_CONTROL":
							this._sTemplateFileControl = ProcessString(sValue);
							break; 							
						case "TEMPLATE_FILE_HTM":
							this._sTemplateFileHTM = ProcessString(sValue);
							break; 							
						case "WIZARD_NAME" :
							this._sWizardName = ProcessString(sValue);
							break;

					}
				}

				// Searches each top-level project tree for the name from ContextParams[1]. The
				// first match supplies the kind used for dispatch and stays in selected, where it
				// is used later to open the new item.
				EnvDTE.Project selected=null;
				for (int i = 1; i <= application.Solution.Projects.Count; i++)
				{
					selected=
						GetProject(application.Solution.Projects.Item(i),
						_sProjectname);
					if (selected != null)
					{
						_sProjectKind = selected.Kind;
						break;
					} 
				}

				// Only used in the unsupported-type exception. When no project matched, it lists
				// every solution project name so the search can be checked.
				System.Text.StringBuilder strMsg = new System.Text.StringBuilder();
				strMsg.Append(Environment.NewLine
					+ "New ADXOLForm Wizard ...");

				if (_sProjectKind == string.Empty)
				{
					strMsg.Append(Environment.NewLine
						+ "Current project: " 
						+ _sProjectname + ".");

					for (int i = 1; i <= application.Solution.Projects.Count; i++)
						strMsg.Append(Environment.NewLine
							+ "Project[" + i.ToString() + "]: " 
							+ application.Solution.Projects.Item(i).Name + ".");

					strMsg.Append(Environment.NewLine
						+ "Current project kind: [not found]");
				}
				else
				{
					strMsg.Append(Environment.NewLine
						+ "Current project kind: ["
						+ _sProjectKind + "]");
				}

				// Calls References.Find late-bound on the containing project's language-specific
				// object. A null result means the assembly is not referenced, and the wizard
				// throws before any file is written.
				object project = _projitems.ContainingProject.Object;
				Type oPType = project.GetType();
				object oType = oPType.InvokeMember("References",
					BindingFlags.GetProperty,
					null, project, null);

				Type oType2 = oType.GetType();
				if (oType2.InvokeMember("Find",
					BindingFlags.InvokeMethod, null, oType,
					new object[] { "ObroVik.OL.VSTO.2005" }) == null)
				{
					retval = wizardResult.wizardResultFailure;

					throw new Exception("To add new Outlook forms you should add an Outlook Forms Manager to the add-in module");

				}

				bool vBSuppressUI;

				vBSuppressUI = application.SuppressUI;

				// Setting SuppressUI to True here prevents VS from hiding
				//   the Add New Item dialog when another project item is
				//   about to be opened in the source editor.   --> Read More:
				//   http://msdn.microsoft.com/library/default.asp?url=/library/en-us/automat/htm/vxfctypesandenumerationsobjectmodel2.asp
				
				application.SuppressUI = true;

				try
				{

					// The kind is upper-cased because each NativeMethods constant uses uppercase
					// hex digits, so the match doesn't depend on the case the IDE returns. Each
					// branch passes CustomParams on, and its first entry must be the wizard-name
					// parameter.
					switch (_sProjectKind.ToUpper())
					{
						case NativeMethods.CSharpProjectKind :
							retval = AddItemToCSharpProject(_sProjectname,
								_projitems, _sNewItemDir, _sNewItemName,
								CustomParams);
							break;
						case NativeMethods.VBProjectKind :
							retval = AddItemToVBProject(_sProjectname,
								_projitems, _sNewItemDir, _sNewItemName,
								CustomParams);
							break;
						case NativeMethods.ChromeProjectKind :
							retval = AddItemToChromeProject(_sProjectname,
								_projitems, _sNewItemDir, _sNewItemName,
								CustomParams);
							break;
						default:
							throw new Exception("Unsupported project type "
								+ _sProjectKind.ToUpper() + "."
								+ Environment.NewLine + "C# "
								+ NativeMethods.CSharpProjectKind
								+ Environment.NewLine + "VB "
								+ NativeMethods.VBProjectKind
								+ Environment.NewLine + "Chrome "
								+ NativeMethods.ChromeProjectKind
								+ Environment.NewLine + strMsg.ToString());
					}

					// After the add, searches the selected project's items, and one nesting level
					// below them, for the item named after the new file without its extension. The
					// first match is opened in the designer and activated.
					object objProjectItem = null;
					ProjectItems projitems2 = null;
					EnvDTE.Window window = null;


					for (int i = 1; i <= selected.ProjectItems.Count; i++ )
					{
						objProjectItem = selected.ProjectItems.Item(i);

						projitems2 = objProjectItem.GetType().InvokeMember(
							"ProjectItems",
							BindingFlags.GetProperty,
							null, objProjectItem, null)
							as ProjectItems;

						// Nested items compare each child's name unchanged against the base name.
						// Top-level items compare both names with the extension stripped.
						if((projitems2 != null)&& (projitems2.Count>0))
						{
							for (int j = 1; j <= projitems2.Count; j++)
								if(CompareADXStrings(projitems2.Item(j).Name,
									Path.GetFileNameWithoutExtension(_sNewItemName)))
								{
									EnvDTE.ProjectItem projectItem = 
										projitems2.Item(j);
									window = projectItem.Open(EnvDTE.Constants.vsViewKindDesigner);
									window.Activate();
									break;
								}
						}
						else
						{
							if(CompareADXStrings(Path.GetFileNameWithoutExtension(
								selected.ProjectItems.Item(i).Name), 
								Path.GetFileNameWithoutExtension(_sNewItemName)))
							{
								EnvDTE.ProjectItem projectItem = 
									selected.ProjectItems.Item(i);
								window = projectItem.Open(EnvDTE.Constants.vsViewKindDesigner);
								window.Activate();
								break;
							}
						}
					}
				}
				finally
				{
					application.SuppressUI = vBSuppressUI;
				}
			}
			else
			{
				retval = wizardResult.wizardResultFailure;
			}
		}
		#region AddItemToLanguageProject
		
		/// <summary>
		/// Each language method goes ahead only when the first custom parameter, trimmed, equals
		/// "WIZARD_NAME = ADXOLFOLDERFORM" case-insensitively, spacing included; otherwise it
		/// reports failure without touching the project. The number selects the generator's
		/// template, and the character splits that template into lines, here an apostrophe.
		/// </summary>
		private wizardResult AddItemToCSharpProject(string projectName, ProjectItems projectItems, 
			string newItemDir, string newItemName, object[] customParams)
		{
			string cp =  ((string) customParams[0]).Trim(); 

			if (CompareADXStrings(cp, "WIZARD_NAME = " + "ADXOLFOLDERFORM"))
			{
				wizardResult retVal = AddProjectItem(RenderTemplate(5101, 
					newItemName, newItemDir, projectName, projectItems, '\''), projectItems);

				return retVal; 
			}
			else 
				return wizardResult.wizardResultFailure;

		}

		/// <summary>
		/// Same check as the C# method, with template 5802 split on '@'.
		/// </summary>
		private wizardResult AddItemToChromeProject(string projectName, ProjectItems projectItems, 
			string newItemDir, string newItemName, object[] customParams)
		{
			string cp =  ((string) customParams[0]).Trim(); 

			if (CompareADXStrings(cp, "WIZARD_NAME = " + "ADXOLFOLDERFORM"))
			{
				return AddProjectItem(RenderTemplate(5802, 
					newItemName, newItemDir, projectName, projectItems, '@'), projectItems); 
			}
			else 
				return wizardResult.wizardResultFailure;

		}

		/// <summary>
		/// Same check, with template 5202 split on ';'.
		/// </summary>
		private wizardResult AddItemToVBProject(string projectName, ProjectItems projectItems, 
			string newItemDir, string newItemName, object[] customParams)
		{
			string cp =  ((string) customParams[0]).Trim(); 

			if (CompareADXStrings(cp, "WIZARD_NAME = " + "ADXOLFOLDERFORM"))
			{
				wizardResult retVal = AddProjectItem(RenderTemplate(5202,  
					newItemName, newItemDir, projectName, projectItems, ';'), projectItems); 

				return retVal;
			}
			else 
				return wizardResult.wizardResultFailure;

		}

		/// <summary>
		/// Same check, with template 5301 split on the apostrophe.
		/// </summary>
		private wizardResult AddItemToJSharpProject(string projectName, ProjectItems projectItems, 
			string newItemDir, string newItemName, object[] customParams)
		{
			string cp =  ((string) customParams[0]).Trim(); 

			if (CompareADXStrings(cp, "WIZARD_NAME = " + "ADXOLFOLDERFORM"))
			{
				return AddProjectItem(RenderTemplate(5301,  
					newItemName, newItemDir, projectName, projectItems, '\''), projectItems);
			}
			else 
				return wizardResult.wizardResultFailure;
		}

		#endregion

		/// <summary>
		/// Adds the file at fileName to the project items and opens it in code view. Any exception
		/// goes to the DoError dialog, and if the user picks OK the method returns failure instead
		/// of propagating it.
		/// </summary>
		private wizardResult AddProjectItem(string fileName, ProjectItems projectItems)
		{
			try
			{
				ProjectItem newItem = projectItems.AddFromFile (fileName);
                
				// If you want to show the code module when it's created...
				newItem.Open(EnvDTE.Constants.vsViewKindCode).Activate();

				return wizardResult.wizardResultSuccess;
			}
			catch(Exception ex)
			{
				DoError(this, ex);
			}
			return wizardResult.wizardResultFailure;
		}

		/// <summary>
		/// Creates the template generator from its ProgID and refuses to go on if it is
		/// unregistered or if IsRegistered returns 2. The template is cut at every separator
		/// character, and each piece becomes one output line after placeholder expansion. The file
		/// is written to destdir combined with newItemName, replacing any file of that name.
		/// Returns that full path, or an empty string when an error was passed over in the dialog.
		/// </summary>
		private string RenderTemplate(int template, string newItemName, string destdir, 
			string projectName, ProjectItems projectItems, char separator)
		{
			FileStream fs = null;
			StreamWriter sw = null;
			object oTemplateGenerator = null;
			try
			{
				Type oTemplateGeneratorType = ComActivator.GetTypeFromProgID("ADXXNETOL1VSTOPREUtils.ADXOLTemplateGenerator");
				if(oTemplateGeneratorType == null)
					throw new Exception("Class ADXOutlookTemplateGenerator is not registered.");
				oTemplateGenerator = Activator.CreateInstance(oTemplateGeneratorType);
				if(Convert.ToInt32(oTemplateGenerator.GetType().InvokeMember(
					"IsRegistered", 
					System.Reflection.BindingFlags.InvokeMethod,
					null, 
					oTemplateGenerator, 
					null)) == 2)
					throw new Exception("ADX Extensions for Microsoft Outlook is not activated!");

				// Starts with the project name and switches to the DefaultNamespace property if
				// the containing project has one. The 1-based property collection is scanned by
				// name.
				string ns = projectName; 
				for (int i = 1; i <= projectItems.ContainingProject.Properties.Count; i++)
				{
					if(projectItems.ContainingProject.Properties.Item(i).Name == "DefaultNamespace")
					{
						ns = (string) projectItems.ContainingProject.Properties.Item(i).Value;
						break;
					}
				}

				// get ADXOLTemplateGenerator template
				string newItemNamebase = Path.GetFileNameWithoutExtension(newItemName);
				string[] templstrs; 
				string templ = Convert.ToString(oTemplateGenerator.GetType().InvokeMember(
					"GetTemplate", System.Reflection.BindingFlags.InvokeMethod, null, 
					oTemplateGenerator, new object[] {
						template
					}));
					
				// With the C# separator, "a'[% filename %]'c" splits into three pieces. The middle
				// piece becomes the new item's file name and is written as the second line.
				templstrs = templ.Split(new char[]{separator});
				// create the file
				if(templstrs.Length > 0)
				{
					for (int i = 0; i < templstrs.Length; i++)
					{
						templstrs[i] = ProcessString( templstrs[i]);
					}
					
					fs  = new FileStream( Path.Combine(destdir, newItemName), FileMode.Create, FileAccess.Write );
					sw = new StreamWriter( fs );


					for (int i = 0; i < templstrs.Length; i++)
					{
						sw.WriteLine( templstrs[i] );
					}

					sw.Close();
					fs.Close();
					return Path.Combine(destdir, newItemName);
				}
				else
					if(System.Runtime.InteropServices.Marshal.IsComObject(oTemplateGenerator)) System.Runtime.InteropServices.Marshal.ReleaseComObject(oTemplateGenerator);
			}
			catch(Exception ex)
			{
				DoError(this, ex);
				if(oTemplateGenerator != null && System.Runtime.InteropServices.Marshal.IsComObject(oTemplateGenerator)) System.Runtime.InteropServices.Marshal.ReleaseComObject(oTemplateGenerator);
				if(sw != null) sw.Close();
				if(fs != null) fs.Close();
			}
			return string.Empty;
		}

		/// <summary>
		/// Scans an open text document for [% ... %] blocks with edit points. ep moves to each
		/// "[%", sp marks the text just after it, and a second search from sp finds "%]" with ssp
		/// at its start and ep2 past its end. The trimmed text between sp and ssp is evaluated, the
		/// block from ep to ep2 is replaced, and scanning resumes at ep2. Any error is shown in a
		/// message box and gives Cancel.
		/// </summary>
		private wizardResult ProcessDocument(TextDocument td)
		{
			// Example of the following below, could also be done 
			//   using a regular *.IndexOf
			EditPoint ep = td.StartPoint.CreateEditPoint();
			EditPoint sp = null;
			EditPoint ep2 = null;
			EditPoint ssp = null;

			try
			{
				TextRanges tr = null;
				while (ep.FindPattern("[%", 0, ref sp, ref tr))
				{
					ssp = sp.CreateEditPoint();
					if (!ssp.FindPattern("%]",
						0, ref ep2, ref tr))
						throw new Exception("Mismatched directive block! No end marker %] found.");

					string txtToEval = sp.GetText(ssp);
					txtToEval = txtToEval.Trim();
					string sReplacement = EvaluateFragment(txtToEval);

					ep.Delete(ep2);
					ep.Insert(sReplacement);

					ep.MoveToPoint(ep2);
				}

 				return wizardResult.wizardResultSuccess;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return wizardResult.wizardResultCancel;
			}
		}

		/// <summary>
		/// Expands [% key %] placeholders, searching again after each one because every replacement
		/// moves later positions. For "ns [% namespace %] end", iPos is 3, the text from 5 up to
		/// the "%]" at 16 trims to "namespace", and Remove(3, 15) cuts the whole block before the
		/// value is inserted at 3.
		/// </summary>
		private string ProcessString(string s)
		{
			try
			{
				while (s.IndexOf("[%") > -1)
				{

					int iPos = s.IndexOf("[%");
					int iStartPos = iPos + 2;
					int iEndPos = s.IndexOf("%]");
					int iLen = iEndPos + 2;

					// After the dialog, the catch block returns the string as far as it had been
					// expanded.
					if (iEndPos < 0) 
					{
						throw new Exception("No end marker %] found in '" + s + "'!");
					}

					string txtToEval = s.Substring(iStartPos, iEndPos - iStartPos);
					txtToEval = txtToEval.Trim();

					string sReplacement = EvaluateFragment(txtToEval);

					s = s.Remove(iPos, iLen - iPos);
					s = s.Insert(iPos, sReplacement);
				}

				return s;
			}
			catch (Exception ex)
			{
				DoError(ex, this, this.GetType().Name + "." + 
					MethodInfo.GetCurrentMethod().Name); 
				return s;
			}
		}

		/// <summary>
		/// Maps one trimmed key to its text. Keys match case-sensitively, and an unknown key goes
		/// into the output as a visible "[Unknown fragment: ...]" marker instead of failing.
		/// </summary>
		private string EvaluateFragment(string fragment)
		{
			string sReplacement="";
	
			switch (fragment)
			{
				// Emits an Outlook alias import in the project's language only when the interop
				// assembly is referenced, and nothing otherwise. The ChromeProjectKind text starts
				// with a comma and a line break instead of a whole statement.
				case "outlookinterop":
					object project = _projitems.ContainingProject.Object;
					Type oPType = project.GetType();
					object oType = oPType.InvokeMember("References",
						BindingFlags.GetProperty,
						null, project, null);
					Type oType2 = oType.GetType();
					if(oType2.InvokeMember("Find",
						BindingFlags.InvokeMethod, null, oType,
						new object[] { "Microsoft.Office.Interop.Outlook"} ) != null)
					{
						switch (_sProjectKind.ToUpper())
						{
							case NativeMethods.CSharpProjectKind:
								sReplacement = "using Outlook = Microsoft.Office.Interop.Outlook;";
								break;
							case NativeMethods.VBProjectKind:
								sReplacement = "Imports Outlook = Microsoft.Office.Interop.Outlook";
								break;
							case NativeMethods.JSharpProjectKind:
								sReplacement = string.Empty;
								break;
							case NativeMethods.ChromeProjectKind:
								sReplacement = "," + Environment.NewLine + 
									"  Microsoft.Office.Interop.Outlook";
								break;
							default:
								throw new Exception("Unsupported project type "
									+ _sProjectKind.ToUpper() + "."
									+ Environment.NewLine + "C# "
									+ NativeMethods.CSharpProjectKind
									+ Environment.NewLine + "VB "
									+ NativeMethods.VBProjectKind
									+ Environment.NewLine + "Chrome "
									+ NativeMethods.ChromeProjectKind);
						}
					}
					else 
						sReplacement = string.Empty;
					break;
				case "fullfilename":
					sReplacement = Path.Combine( _sNewItemDir, _sNewItemName );
					break;
				case "filename":
					sReplacement = Path.GetFileName(_sNewItemName);
					break;
				case "filenamebase":
					sReplacement = Path.GetFileNameWithoutExtension(_sNewItemName);
					break;
				case "directory":
					sReplacement = _sNewItemDir;
					break;
				case "fullusername":
					sReplacement = GetFullName(Environment.UserDomainName + @"\"
						+ Environment.UserName);
					break;
				case "namespace":
					// A missing DefaultNamespace property or a value that isn't a string leaves
					// the replacement empty.
					try
					{
						EnvDTE.Property p = _projitems.ContainingProject.Properties.Item("DefaultNamespace");
						sReplacement = p.Value as string;
					}
					catch{}
					break;
				case "domainname":
					sReplacement = Environment.UserDomainName;
					break;
				case "username":
					sReplacement = Environment.UserName;
					break;
				case "domainusername":
					System.Security.Principal.WindowsIdentity identity =
						System.Security.Principal.WindowsIdentity.GetCurrent();
					sReplacement = identity.Name;
					break;
				case "machinename":
					sReplacement = Environment.MachineName;
					break;
				case "projectname":
					sReplacement = _sProjectname;
					break;
				// Uses the short date format of the current culture, so the text varies by machine
				// settings.
				case "curdate":
					sReplacement = DateTime.Today.ToShortDateString();
					break;
				default:
					sReplacement = "[Unknown fragment: " + fragment + "]";
					break;
			}

			return sReplacement;
		}

		private string GetFullName(string strLogin)
		{
			string sRet = "";
			int i = strLogin.IndexOf('\\');
			if(i == -1) i = strLogin.IndexOf('@');
			string strDomainName, strUserName;
			if(i != -1)
			{
				strDomainName = strLogin.Substring(0, i);
				strUserName = strLogin.Substring(i+1);
			}
			else
			{
				strDomainName = Environment.MachineName;
				strUserName = strLogin;
			}

			System.DirectoryServices.DirectoryEntry oDE = null;
			oDE = new System.DirectoryServices.DirectoryEntry(@"WinNT://" + strDomainName + @"/" 
				+ strUserName);
			System.DirectoryServices.PropertyCollection oDEProps = oDE.Properties;

			object oFullName = oDEProps["FullName"].Value;
			sRet  = oFullName.ToString();
			return sRet;
		}

		/// <summary>
		/// Turns every schema validation event, warning or error, into an exception that carries
		/// its severity and message.
		/// </summary>
		private static void ValidationHandler(Object sender, System.Xml.Schema.ValidationEventArgs args)
		{
			string err = args.Severity + " " + args.Message;
			throw new Exception(err); 
		}
		/// <summary>
		/// Set from the TEMPLATE_FILE_CONTROL, TEMPLATE_FILE_HTM and WIZARD_NAME custom parameters
		/// after placeholder expansion.
		/// </summary>
		private string _sTemplateFileControl="";
		private string _sTemplateFileHTM="";
		private string _sWizardName="";

		/// <summary>
		/// Ignores case and uses the invariant culture, so names match the same way under every
		/// system locale.
		/// </summary>
		private bool CompareADXStrings(string str1,string str2)
		{
			if (string.Compare(str1, str2, true, wizardLocalization) == 0) 
				return true;
			else 
				return false;
		}
		private System.Globalization.CultureInfo wizardLocalization = System.Globalization.CultureInfo.InvariantCulture;

		/// <summary>
		/// Shows the same dialog as the other overload but without the trace write. Passing the
		/// sender first selects this overload.
		/// </summary>
		private void DoError(object sender, Exception e)
		{
			string helpStr;
			helpStr = "Error occured in the code of " + sender.GetType().Name + 
				" . See 'Details' section to get more detailed information about the error.";
			
			string formatStr = "{0} error: the add-in installation has fired an exception. ";

			object[] args = new object[1]{sender.GetType().FullName};
			if (ADXExceptionManager.ShowDialog(
				string.Format(formatStr, args), helpStr,
				e, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, 
				ADXExceptionManager.UserErrorDefaultButton.Button3)
				== DialogResult.Cancel) 
			{
				throw e;
			}
		}

		/// <summary>
		/// Runs during COM registration and adds a Control subkey under this class's CLSID key.
		/// </summary>
		[System.Runtime.InteropServices.ComRegisterFunction()]
		public static void RegisterFunction(Type t)
		{
			ComHelper.ControlRegister(t);
		}
		
		/// <summary>
		/// Undoes the registration step by removing that subkey.
		/// </summary>
		[System.Runtime.InteropServices.ComUnregisterFunction()]
		public static void UnregisterFunction(Type t)
		{
			ComHelper.ControlUnregister(t);
		}

		/// <summary>
		/// Project kind GUIDs compared against Project.Kind. Only the C#, VB and ChromeProjectKind
		/// values lead to Execute adding a file.
		/// </summary>
		internal class NativeMethods
		{
			public const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
			public const string VBProjectKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
			public const string VCProjectKind = "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}";
			public const string JSharpProjectKind = "{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}";
			public const string ChromeProjectKind = "{656346D9-4656-40DA-A068-22D5425D4639}";
		}

		internal class ComHelper
		{
			/// <summary>
			/// t.GUID.ToString() has no braces, so they are added to form the CLSID\{...} key name.
			/// Any failure is swallowed after the open keys are closed, so this step never makes
			/// registration throw.
			/// </summary>
			public static void ControlRegister(Type t)
			{
				Microsoft.Win32.RegistryKey rk = null;
				Microsoft.Win32.RegistryKey rk1 = null;
				try
				{

					rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + t.GUID.ToString() + @"}" , true);
					if(rk != null)
					{
						rk1  = rk.CreateSubKey("Control");
						if(rk1 != null)
							rk1.Close();
						if(rk != null)
							rk.Close();
					}

				}
				catch{
					if(rk != null)
						rk.Close();
					if(rk1 != null)
						rk1.Close();
				}

			}

			public static void ControlUnregister(Type t)
			{
				Microsoft.Win32.RegistryKey rk = null;
				try
				{

					rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + t.GUID.ToString() + @"}" , true);
					if(rk != null)
					{
						// Passing false means a missing Control subkey is not treated as an error.
						rk.DeleteSubKey("Control", false);
						rk.Close();
					}
				}
				catch{
					if(rk != null)
						rk.Close();
				}
			}
		}

		#endregion ADDIN TEMPLATE		
	}
}
