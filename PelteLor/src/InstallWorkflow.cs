/*
 * Installs and removes Visual Studio Express C# and VB wizard templates, and the COM registration
 * of four shared 2005 assemblies found under an install path. AfterInstall and BeforeUninstall
 * turn the selected language and version flags into calls to the per-language install or uninstall
 * methods. Each install asks a COM WizardGenerator for template text and writes it with RenderFile
 * into .vsz and .vsdir files, in folders read from the Express registry keys. It then registers
 * the shared assemblies and installs the wizard. Two static flags make the shared registration and
 * unregistration run only on the first call in a process. Registry lookups catch exceptions and
 * return empty strings, and callers treat an empty string as "skip this folder".
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using OBDELIXRegistry = ADXRegistry;
using OBDELIXUninstaller = ADXUninstaller;

namespace PelteLor
{
	/// <summary>
	/// Holds only static members, so all per-process state is in the two flags declared below and
	/// is shared by every caller.
	/// </summary>
	internal class InstallWorkflow
	{
		/// <summary>
		/// Fixed to the invariant culture so that case-insensitive matching of file names, ProgIDs
		/// and .vsdir lines gives the same result on any user locale. Both CompareOBDELIXStrings
		/// and IndexOfOBDELIXString use it.
		/// </summary>
		private static CultureInfo wizardLocalization = CultureInfo.InvariantCulture;
		/// <summary>
		/// Public arrays of source file names, one list per project kind. Because they are arrays,
		/// any caller can replace single entries even though the field references are set once.
		/// </summary>
		public static string[] rtdSourceFiles = new string[] {"About.cs", "AssemblyInfo.cs", "ADXRTDServerModule.cs", "ADXRTDTopic.cs", "Common.cs", "Interfaces.cs", "OBDELIXLoaderSupport.cs", "OBDELIXErrorForm.cs", "OBDELIXExceptionManager.cs"};
		public static string[] stSourceFiles = new string[] {"About.cs", "AssemblyInfo.cs", "OBDELIXSmartTag.cs", "OBDELIXSmartTagAction.cs", "OBDELIXSmartTagActionImpl.cs", "OBDELIXSmartTagModule.cs", "OBDELIXSmartTagRecognizerImpl.cs", "Common.cs", "Interfaces.cs", "OBDELIXCollections.cs", "OBDELIXDescriptors.cs", "OBDELIXLoaderSupport.cs", "OBDELIXErrorForm.cs", "OBDELIXExceptionManager.cs"};
		public static string[] msoSourceFiles = new string[] {"About.cs", "AssemblyInfo.cs", "OBDELIXAddinModule.cs", "OBDELIXBuiltInControl.cs", 
				"OBDELIXCollections.cs", "OBDELIXCommandBar.cs", "OBDELIXCommandBarButton.cs", "OBDELIXCommandBarComboBox.cs", "OBDELIXCommandBarControl.cs", 
				"OBDELIXCommandBarDropDownList.cs", "OBDELIXCommandBarEdit.cs", "OBDELIXCommandBarPopup.cs", "OBDELIXCustomCommandBarComboBox.cs", "OBDELIXOlExplorerCommandBar.cs", 
				"OBDELIXOlFolderPage.cs", "OBDELIXOlInspectorCommandBar.cs", "Common.cs", "Interfaces.cs", "OBDELIXOlPropertyPage.cs", "OBDELIXBaseAppEvents.cs",
				"OBDELIXExcelAppEvents.cs", "OBDELIXOutlookAppEvents.cs", "OBDELIXWordAppEvents.cs", "OBDELIXPowerPointAppEvents.cs", "OBDELIXProjectAppEvents.cs",
				"OBDELIXEventsForm.cs", "OBDELIXVisioAppEvents.cs", "OBDELIXMapPointAppEvents.cs", "OBDELIXPublisherAppEvents.cs", "OBDELIXFrontPageAppEvents.cs", "OBDELIXAccessAppEvents.cs", "OBDELIXAddinAdditionalModule.cs", 
				"OBDELIXAddinAdditionalModuleItem.cs", "OBDELIXExcelAddinModule.cs", "OBDELIXAbstractControlAdapter.cs", "OBDELIXCommandBarAdvancedControl.cs", "OBDELIXHostSinkHelpers.cs", "OBDELIXDocumentModule.cs",
				"OBDELIXExcelSheetModule.cs", "OBDELIXWordDocumentModule.cs", "ADXMSFormsCheckBox.cs", "ADXMSFormsComboBox.cs",
				"ADXMSFormsCommandButton.cs", "ADXMSFormsControl.cs", "ADXMSFormsImage.cs", "ADXMSFormsLabelControl.cs",
				"ADXMSFormsListBox.cs", "ADXMSFormsOptionButton.cs", "ADXMSFormsScrollBar.cs", "ADXMSFormsSpinButton.cs",
				"ADXMSFormsTextBox.cs", "ADXMSFormsToggleButton.cs", "OBDELIXOlBarGroup.cs", "OBDELIXOlBarShortcut.cs", 
				"OBDELIXOlBarShortcutManager.cs", "OBDELIXKeyboardShortcut.cs", "OBDELIXInfoPathAppEvents.cs", "OBDELIXRibbonSupport.cs", 
				"OBDELIXLoaderSupport.cs", "OBDELIXCustomTaskPane.cs", "OBDELIXDocumentInspector.cs", "OBDELIXErrorForm.cs", "OBDELIXExceptionManager.cs", 
				"OBDELIXTaskPane.cs", "OBDELIXContextMenu.cs", "OBDELIXMainMenu.cs", "OBDELIXOlExplorerMainMenu.cs", "OBDELIXOlInspectorMainMenu.cs", "ADXXLLAdditionalModuleItem.cs", "ADXXLLAdditionalModule.cs", "ADXXLLModule.cs"
			};
		/// <summary>
		/// Set by whichever uninstall method runs first, after its four AssemblyUninstall attempts,
		/// so that uninstalling several language/version pairs unregisters the shared assemblies
		/// only once.
		/// </summary>
		private static bool obdelixUnregistered = false;
		/// <summary>
		/// Set by whichever install method first finishes all four AssemblyRegistration calls. If
		/// one of those calls throws, the flag stays false and the next install call tries all four
		/// again.
		/// </summary>
		private static bool obdelixRegistered = false;

		/// <summary>
		/// Declares oleaut32's RegisterTypeLib. With PreserveSig=false, a failing HRESULT is raised
		/// as a .NET exception rather than returned, so AssemblyRegistration does not check a
		/// result code.
		/// </summary>
		[DllImport("oleaut32.dll", PreserveSig=false, CharSet=CharSet.Unicode)]
		private static extern void RegisterTypeLib(
			ITypeLib ptlib,
			[MarshalAs(UnmanagedType.LPWStr)] string szFullPath,
			[MarshalAs(UnmanagedType.LPWStr)] string szHelpDir);

		/// <summary>
		/// Reads the named object from the resource set `resource` in the assembly that defines
		/// MainClass, and writes its bytes to fileName. FileMode.Create makes an existing file be
		/// truncated and overwritten.
		/// </summary>
		public static void ExtractResource(string resource, string name, string fileName)
		{
			FileStream fs = null;
			ResourceManager rm = new ResourceManager(resource, typeof(MainClass).Assembly);
			// The cast needs the resource to be a byte array. A resource of another type throws
			// InvalidCastException here, before any file is opened.
			byte[] file = (byte[])rm.GetObject(name);
			try
			{
				fs = new FileStream(fileName, FileMode.Create);
				fs.Write(file, 0, file.Length);
			}
			finally
			{
				// The stream is closed in finally, so the file handle is released even when Write
				// throws.
				if (fs != null)
					fs.Close();
			}
		}

		/// <summary>
		/// Starts exeFile with the given argument string, with a hidden window, and blocks the
		/// calling thread until the process exits. The exit code is not read, so a failing child
		/// process is not reported to the caller.
		/// </summary>
		public static void ProcessFile(string exeFile, string commandLine)
		{
			Process proc = null;
			try
			{
				proc = new Process();
				proc.StartInfo.FileName = exeFile;
				proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				proc.StartInfo.Arguments = commandLine;
				proc.Start();
				proc.WaitForExit();
			}
			finally
			{
				// Close and Dispose in finally release the process handle even if Start or
				// WaitForExit throws.
				if (proc != null)
				{
					proc.Close();
					proc.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns true when the strings match ignoring case under the invariant culture. For
		/// example, "mscoree" and "MSCOREE" give true. Under String.Compare rules, two null
		/// arguments also compare equal and give true.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if (String.Compare(str1, str2, true, wizardLocalization) == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Returns the zero-based position of str in source ignoring case, or -1 when it is absent.
		/// The .vsdir rewriters use a result of 0 or more to mean "drop this line".
		/// </summary>
		public static int IndexOfOBDELIXString(string source, string str)
		{
			return wizardLocalization.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
		}

		/// <summary>
		/// Removes the C# Express wizard and templates for one Express version ("8.0" or "9.0").
		/// The order is: shared assemblies (first call only), then the wizard, then the item and
		/// project template files. Each uninstall step has its own try/catch, so a failure shows a
		/// message box and the remaining steps still run.
		/// </summary>
		public static void VCSUninstall(string installPath, string version)
		{
			string binPath = Path.Combine(installPath, "Bin");

			if (!obdelixUnregistered)
			{
				try
				{
					// Each shared assembly is uninstalled in its own try block, so if one DLL is
					// missing the other three are still processed.
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.Design.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.MSO.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.RTD.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.SmartTag.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// Set even if some of the uninstalls above failed, so later calls for other
				// languages or versions neither retry them nor show the same error boxes again.
				obdelixUnregistered = true;
			}

			try
			{
				// The wizard DLL path is fixed under Bin\Packages\VS2005\VCSExpress, whatever
				// version is being removed.
				OBDELIXUninstaller.WizardUninstall(Path.Combine(binPath, @"Packages\VS2005\VCSExpress\ObroVik.Wizard.dll"));
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Both lookups return an empty string when the VCSExpress Setup\VC# key for this
			// version cannot be opened. Either block below is then skipped.
			string projectTemplatesDir = GetVCSharpProjectsTemplatesPath(version);
			string itemTemplatesDir = GetVCShartItemsTemplatesPath(version);

			// DeleteFile and DeleteDirectory ignore missing targets and swallow errors, so this
			// block never throws. The ObroVikItems folder is removed with all of its contents.
			if (itemTemplatesDir != String.Empty)
			{
				DeleteFile(Path.Combine(itemTemplatesDir, "AddinModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookPropertyPageWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelAddinModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelSheetModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "WordDocumentModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "XLLModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "RTDServerModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "SmartTagModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "CSharpItems.vsdir"));
				DeleteDirectory(Path.Combine(itemTemplatesDir, "ObroVikItems"), true);
			}

			// Unlike the item folder, the project folder must also exist before its files are
			// removed.
			if (projectTemplatesDir != String.Empty && Directory.Exists(projectTemplatesDir))
			{
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXRTDServer.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXRTDServer.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsdir"));
			}
		}

		/// <summary>
		/// VB counterpart of VCSUninstall. It reads the VBExpress registry key, removes the
		/// VBExpress wizard and deletes VBItems.vsdir instead of CSharpItems.vsdir. It shares
		/// obdelixUnregistered with VCSUninstall, so the shared assemblies are unregistered by
		/// whichever of the two runs first.
		/// </summary>
		public static void VBUninstall(string installPath, string version)
		{
			string binPath = Path.Combine(installPath, "Bin");

			if (!obdelixUnregistered)
			{
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.Design.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.MSO.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.RTD.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				try
				{
					OBDELIXUninstaller.AssemblyUninstall(Path.Combine(binPath, "ObroVik.SmartTag.2005.dll"));
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// From here on, any later VCSUninstall or VBUninstall call in this process skips
				// the shared-assembly block.
				obdelixUnregistered = true;
			}

			try
			{
				// The wizard DLL is taken from the VBExpress package folder, which is separate
				// from the C# one.
				OBDELIXUninstaller.WizardUninstall(Path.Combine(binPath, @"Packages\VS2005\VBExpress\ObroVik.Wizard.dll"));
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// An empty result means the VBExpress key for this version is absent, and the matching
			// deletion block is skipped.
			string projectTemplatesDir = GetVBProjectsTemplatesPath(version);
			string itemTemplatesDir = GetVBItemsTemplatesPath(version);

			if (itemTemplatesDir != String.Empty)
			{
				DeleteFile(Path.Combine(itemTemplatesDir, "AddinModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "AddinAdditionalModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookPropertyPageWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelAddinModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookItemsEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "OutlookItemEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "ExcelSheetModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "WordDocumentModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "XLLModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "XLLAdditionalModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "RTDServerModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "SmartTagModuleWiz.vsz"));
				DeleteFile(Path.Combine(itemTemplatesDir, "VBItems.vsdir"));
				DeleteDirectory(Path.Combine(itemTemplatesDir, "ObroVikItems"), true);
			}

			if (projectTemplatesDir != String.Empty && Directory.Exists(projectTemplatesDir))
			{
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXRTDServer.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXRTDServer.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsdir"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsz"));
				DeleteFile(Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsdir"));
			}
		}

		/// <summary>
		/// Runs the selected uninstalls in a fixed order: C# 8.0, VB 8.0, C# 9.0, VB 9.0. For
		/// example, with only installVB and installVCS9 true, VBUninstall("8.0") unregisters the
		/// shared assemblies, and VCSUninstall("9.0") then removes only its own wizard and
		/// templates.
		/// </summary>
		public static void BeforeUninstall(string installPath, bool installVCS, bool installVB, bool installVCS9, bool installVB9)
		{
			if (installVCS)
				VCSUninstall(installPath, "8.0");
			if (installVB)
				VBUninstall(installPath, "8.0");
			if (installVCS9)
				VCSUninstall(installPath, "9.0");
			if (installVB9)
				VBUninstall(installPath, "9.0");
		}

		/// <summary>
		/// Generates and writes the C# Express templates for one version, then registers the shared
		/// assemblies and installs the C# wizard. Template text comes from the COM object created
		/// from the ADXVCSUtils.WizardGenerator ProgID, called late-bound through InvokeMember.
		/// </summary>
		public static void VCSInstall(string installPath, string version)
		{
			string binPath = Path.Combine(installPath, "Bin");
			object vcsWizard = null;
			Type t = ComActivator.GetTypeFromProgID("ADXVCSUtils.WizardGenerator", true);
			vcsWizard = Activator.CreateInstance(t);
			// An IsRegistered result of 2 stops the install with a message box and an exception,
			// before any template file is written.
			if (Convert.ToInt32(vcsWizard.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, vcsWizard, null)) == 2)
			{
				MessageBox.Show("ObroVik library is not activated!", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw new Exception("ObroVik library is not activated!");
			}

			// The template GUID is the package GUID with its last byte (byte 15) raised by one.
			// For example, a GUID ending in 41 becomes one ending in 42. In the default unchecked
			// context, a last byte of FF wraps to 00, with no carry into byte 14.
			byte[] guidBytes = GuidList.guidADXPackagePkg.ToByteArray();
			guidBytes[15]++;
			Guid tmplGuid = new Guid(guidBytes);

			string projectTemplatesDir = GetVCSharpProjectsTemplatesPath(version);
			string itemTemplatesDir = GetVCShartItemsTemplatesPath(version);
			string data;

			// Each GetItemData(index, 0) call returns one template's text. Convert.ToString turns
			// a null result into an empty string, and the empty check then skips writing that
			// file. In each .vsz, every "ADXNETWizard" is replaced with "VCSWizard".
			if (itemTemplatesDir != String.Empty)
			{
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)0, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookPropertyPageWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)1, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "AddinModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)2, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "AddinAdditionalModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)7, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelAddinModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)8, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookItemsEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)10, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)11, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookItemEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)12, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)13, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelSheetModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)14, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "WordDocumentModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)17, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)18, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLAdditionalModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)19, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "RTDServerModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)20, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "SmartTagModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VCSWizard"});

				// Indices 3, 4, 5, 6, 9 and 15 return .vsdir listings. Each is written at a
				// different folder depth, so its relative "..\" prefixes are shortened to match
				// that depth before "%RESOURCES%" is replaced with the braced template GUID.
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)3, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					// The root CSharpItems.vsdir sits at the top of the item folder, so every
					// "..\" is removed. For example, "..\..\Foo" becomes "Foo".
					data = data.Replace(@"..\", String.Empty);
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, "CSharpItems.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)4, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					// One level down, in ObroVikItems, String.Replace works left to right without
					// overlap, so "..\..\..\Foo" becomes "..\..\Foo". This removes exactly one
					// level.
					data = data.Replace(@"..\..\", @"..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)5, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					// Two levels down, in ObroVikItems\Modules, "..\..\..\Foo" becomes
					// "..\..\Foo". RenderFile creates the Modules subfolder if it does not exist.
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)6, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Outlook\Outlook.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)9, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Excel\Excel.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)15, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "cs");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Word\Word.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
			}

			// The project folder is created here if missing. RenderFile would also create it,
			// since it builds the parent folder of each output file.
			if (projectTemplatesDir != String.Empty)
			{
				if (!Directory.Exists(projectTemplatesDir))
					Directory.CreateDirectory(projectTemplatesDir);
				// GetProjectData(0, n) gives a project's .vsz and GetProjectData(1, n) its .vsdir,
				// for n = 0 to 3. These results are not checked for empty here, but RenderFile
				// writes nothing and returns "" when the data is empty.
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)0, (int)0}));
				// In .vsz files, %INSTALLPATH% becomes the Bin folder and the wizard name becomes
				// "VCSWizard". In .vsdir files, only %RESOURCES% is replaced, with the template
				// GUID.
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VCSWizard"});
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)1, (int)0}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)0, (int)1}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXRTDServer.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VCSWizard"});
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)1, (int)1}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXRTDServer.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)0, (int)2}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VCSWizard"});
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)1, (int)2}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)0, (int)3}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VCSWizard"});
				data = Convert.ToString(vcsWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vcsWizard, new object[]{(int)1, (int)3}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
			}

			// The generator is released before registration starts, so it is no longer needed by
			// then.
			if (vcsWizard != null)
				Marshal.ReleaseComObject(vcsWizard);

			// Registers MSO, RTD, SmartTag and Design in that order. A throw from any of them
			// leaves the flag false and skips the wizard install below.
			if (!obdelixRegistered)
			{
				AssemblyRegistration("ObroVik.MSO.2005", installPath);
				AssemblyRegistration("ObroVik.RTD.2005", installPath);
				AssemblyRegistration("ObroVik.SmartTag.2005", installPath);
				AssemblyRegistration("ObroVik.Design.2005", installPath);
				obdelixRegistered = true;
			}
			// The C# wizard is installed after the shared assemblies, on every call, even when
			// registration was skipped because an earlier call had done it.
			OBDELIXWizardInstaller.WizardInstall(Path.Combine(binPath, @"Packages\VS2005\VCSExpress\ObroVik.Wizard.dll"));
		}

		/// <summary>
		/// VB counterpart of VCSInstall. It uses the ADXVBUtils.WizardGenerator ProgID, the VB
		/// package GUID, the VB template folders, "VBWizard" as the wizard name, "vb" for
		/// %SAFE_EXT% and the VBExpress wizard path. It shares obdelixRegistered with VCSInstall.
		/// </summary>
		public static void VBInstall(string installPath, string version)
		{
			string binPath = Path.Combine(installPath, "Bin");
			object vbWizard = null;
			Type t = ComActivator.GetTypeFromProgID("ADXVBUtils.WizardGenerator", true);
			vbWizard = Activator.CreateInstance(t);
			if (Convert.ToInt32(vbWizard.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, vbWizard, null)) == 2)
			{
				MessageBox.Show("ObroVik library is not activated!", "ObroVik .NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw new Exception("ObroVik library is not activated!");
			}

			// Same derivation as the C# path: only byte 15 of the VB package GUID is incremented,
			// and FF wraps to 00.
			byte[] guidBytes = GuidList.guidOBDELIXPackagePkg_VB.ToByteArray();
			guidBytes[15]++;
			Guid tmplGuid = new Guid(guidBytes);

			string projectTemplatesDir = GetVBProjectsTemplatesPath(version);
			string itemTemplatesDir = GetVBItemsTemplatesPath(version);
			string data;

			if (itemTemplatesDir != String.Empty)
			{
				// As in the C# path, a null or empty GetItemData result leaves that .vsz
				// unwritten, and any file already there stays as it was.
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)0, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookPropertyPageWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)1, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "AddinModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)2, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "AddinAdditionalModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)7, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelAddinModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)8, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookItemsEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)10, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookFoldersEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)11, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "OutlookItemEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)12, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelWorksheetEventsClassWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)13, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "ExcelSheetModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)14, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "WordDocumentModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)17, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)18, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLAdditionalModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)17, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)18, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "XLLAdditionalModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)19, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "RTDServerModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)20, (int)0}));
				if (data != string.Empty)
					RenderFile(data, Path.Combine(itemTemplatesDir, "SmartTagModuleWiz.vsz"), new string[]{"ADXNETWizard"}, new string[]{"VBWizard"});

				// Writes the root VBItems.vsdir after removing every "..\", because this listing
				// sits at the top of the VB item folder.
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)3, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\", String.Empty);
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, "VBItems.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)4, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\..\", @"..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\ObroVikItems.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)5, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Modules\Modules.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)6, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Outlook\Outlook.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)9, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Excel\Excel.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)15, (int)0}));
				if (data != string.Empty)
				{
					data = data.Replace("%SAFE_EXT%", "vb");
					data = data.Replace(@"..\..\..\", @"..\..\");
					data = data.Replace("OBDELIX ", String.Empty);
					RenderFile(data, Path.Combine(itemTemplatesDir, @"ObroVikItems\Word\Word.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
				}
			}

			// The VB project templates go to the VBProjects folder under the VBExpress ProductDir.
			// The folder is created if it does not exist.
			if (projectTemplatesDir != String.Empty)
			{
				if (!Directory.Exists(projectTemplatesDir))
					Directory.CreateDirectory(projectTemplatesDir);
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)0, (int)0}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VBWizard"});
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)1, (int)0}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXCOMAdd-in.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)0, (int)1}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXRTDServer.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VBWizard"});
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)1, (int)1}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXRTDServer.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)0, (int)2}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VBWizard"});
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)1, (int)2}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "OBDELIXSmartTag.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});

				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)0, (int)3}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsz"), new string[]{"%INSTALLPATH%", "ADXNETWizard"}, new string[]{binPath, "VBWizard"});
				data = Convert.ToString(vbWizard.GetType().InvokeMember("GetProjectData", BindingFlags.InvokeMethod, null, vbWizard, new object[]{(int)1, (int)3}));
				RenderFile(data, Path.Combine(projectTemplatesDir, "ADXXLLAdd-in.vsdir"), new string[]{"%RESOURCES%"}, new string[]{PelteLor.Globals.ToUpperOBDELIXString(tmplGuid.ToString("B"))});
			}

			// Releases the late-bound VB generator before the shared assemblies are registered.
			if (vbWizard != null)
				Marshal.ReleaseComObject(vbWizard);

			// Skipped if VCSInstall or an earlier VBInstall in this process has already registered
			// all four assemblies.
			if (!obdelixRegistered)
			{
				AssemblyRegistration("ObroVik.MSO.2005", installPath);
				AssemblyRegistration("ObroVik.RTD.2005", installPath);
				AssemblyRegistration("ObroVik.SmartTag.2005", installPath);
				AssemblyRegistration("ObroVik.Design.2005", installPath);
				obdelixRegistered = true;
			}

			OBDELIXWizardInstaller.WizardInstall(Path.Combine(binPath, @"Packages\VS2005\VBExpress\ObroVik.Wizard.dll"));
		}

		/// <summary>
		/// Runs the selected installs in the order C# 8.0, VB 8.0, C# 9.0, VB 9.0. Nothing here
		/// catches exceptions, so a failure in one install, such as the not-activated check, stops
		/// the remaining ones.
		/// </summary>
		public static void AfterInstall(string installPath, bool installVCS, bool installVB, bool installVCS9, bool installVB9)
		{
			if (installVCS)
				VCSInstall(installPath, "8.0");
			if (installVB)
				VBInstall(installPath, "8.0");
			if (installVCS9)
				VCSInstall(installPath, "9.0");
			if (installVB9)
				VBInstall(installPath, "9.0");
		}

		/// <summary>
		/// Deletes the file only if it exists. Any failure, such as a locked or read-only file, is
		/// ignored, so callers can delete long lists of files without checks.
		/// </summary>
		public static void DeleteFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				try
				{
					File.Delete(fileName);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// With force, deletes the folder and everything in it. Without force, it deletes only when
		/// the folder has no files directly inside it; subfolders are not counted, and the
		/// recursive delete then removes them with their contents. Errors are ignored.
		/// </summary>
		public static void DeleteDirectory(string dirPath, bool force)
		{
			if (Directory.Exists(dirPath))
			{
				try
				{
					if (force)
						Directory.Delete(dirPath, true);
					else if (Directory.GetFiles(dirPath).Length == 0)
						Directory.Delete(dirPath, true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Rewrites vsFile without the lines that contain any criterion (case-insensitive) and
		/// without blank lines. The result goes first to a "tmp"-prefixed copy in the same folder,
		/// which is then copied over the original. If every line is removed, the original is left
		/// unchanged.
		/// </summary>
		private static void DeleteVSDIR(string vsFile, string[] criteria)
		{
			FileStream old_file = null;
			FileStream new_file = null;
			StreamReader sr = null;
			StreamWriter sw = null;

			if (File.Exists(vsFile))
			{
				old_file = new FileStream(vsFile, FileMode.Open, FileAccess.Read);
				string fileName = Path.GetFileName(vsFile);
				fileName = Path.GetDirectoryName(vsFile) + "\\tmp" + fileName;
				new_file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				// FileStream constructors throw rather than return null, so this check and the
				// reader/writer check below always pass once the code reaches them.
				if (old_file != null && new_file != null)
				{
					string str_new = "";
					string str = "";
					bool ok = false;
					sr = new StreamReader(old_file);
					sw = new StreamWriter(new_file);
					if (sr != null && sw != null)
					{
						sr.BaseStream.Seek(0, SeekOrigin.Begin);
						while (sr.Peek() > -1)
						{
							str = sr.ReadLine();
							bool isDel = false;
							for (int i=0; i<criteria.Length; i++)
							{
								if (IndexOfOBDELIXString(str, criteria[i]) >= 0)
								{
									isDel = true;
									break;
								}
							}
							// A newline is added only while more input remains. For example, lines
							// "A", "x B", "C" with criterion "b" give "A\r\nC" with no newline at
							// the end.
							if (!isDel && str.Trim() != string.Empty)
							{
								str_new += str;
								if (sr.Peek() > -1)
									str_new += sw.NewLine;
							}
						}
						if (str_new != string.Empty)
						{
							sw.Write(str_new);
							ok = true;
						}
						sr.Close();
						sw.Close();
					}

					old_file.Close();
					new_file.Close();
					if (ok)
					{
						// The temp copy replaces the original only when something was written. The
						// temp file is then deleted, and a failure to delete it is ignored.
						File.Copy(fileName, vsFile, true);
						try
						{
							File.Delete(fileName);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies each template[i] to value[i] replacement for i up to value.Length, so template
		/// must have at least that many entries. It then writes the text to newName, creating the
		/// parent folder first, and returns newName, or "" when data is empty.
		/// </summary>
		private static string RenderFile(string data, string newName, string[] template, string[] value)
		{
			FileStream fs = null;
			StreamWriter sw = null;

			if (data != string.Empty)
			{
				for (int i=0; i<value.Length; i++)
					data = data.Replace(template[i], value[i]);
				if(!Directory.Exists(Path.GetDirectoryName(newName)))
					Directory.CreateDirectory(Path.GetDirectoryName(newName));
				fs = new FileStream(newName, FileMode.Create, FileAccess.Write);
				if (fs != null)
				{
					sw = new StreamWriter(fs);
					if (sw != null) 
					{
						// Each ';' in the data starts a new line. For example, "a;b" is written as
						// "a\r\nb\r\n". StreamWriter on a stream writes UTF-8 without a byte-order
						// mark.
						foreach (string str in data.Split(';'))
							sw.WriteLine(str);
						sw.Close();
					}
					fs.Close();
					return newName;
				}
			}
			return "";
		}

		/// <summary>
		/// Like DeleteVSDIR, it keeps the lines that match no criterion and are not blank, but it
		/// ends every kept line with a newline. It then appends each ';'-separated piece of data
		/// with template replaced by value, and always copies the result over vsFile.
		/// </summary>
		private static void EditVSDIR(string data, string vsFile, string template, string value, string[] criteria)
		{
			FileStream old_file = null;
			FileStream new_file = null;
			StreamReader sr = null;
			StreamWriter sw = null;

			if (File.Exists(vsFile))
			{
				old_file = new FileStream(vsFile, FileMode.Open, FileAccess.Read);
				string fileName = Path.GetFileName(vsFile);
				fileName = Path.GetDirectoryName(vsFile) + "\\tmp" + fileName;
				new_file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
				if (old_file != null && new_file != null)
				{
					string str_new = "";
					string str = "";
					bool ok = false;
					sr = new StreamReader(old_file);
					sw = new StreamWriter(new_file);
					if (sr != null && sw != null)
					{
						sr.BaseStream.Seek(0, SeekOrigin.Begin);
						while (sr.Peek() > -1)
						{
							str = sr.ReadLine();
							bool isDel = false;
							for (int i=0; i<criteria.Length; i++)
							{
								if (IndexOfOBDELIXString(str, criteria[i]) >= 0)
								{
									isDel = true;
									break;
								}
							}
							if (!isDel && str.Trim() != string.Empty)
							{
								str_new += str;
								str_new += sw.NewLine;
							}
						}
						sw.Write(str_new);

						foreach (string str2 in data.Split(';'))
							sw.WriteLine(str2.Replace(template, value));
						ok = true;
						sr.Close();
						sw.Close();
					}
					old_file.Close();
					new_file.Close();
					if (ok)
					{
						File.Copy(fileName, vsFile, true);
						try
						{
							File.Delete(fileName);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true and sets installDir when the Visual Studio key for version has a non-empty
		/// InstallDir. If the key exists but InstallDir is empty, installDir is set to "" and the
		/// result is false. Any registry exception also gives false.
		/// </summary>
		private static bool CheckInstalledVSVersion(string version, ref string installDir)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\" + version, false))
				{
					if (key.CurrentKey != null)
					{
						installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
							return true;
					}
				}
			}
			catch {}
			return false;
		}

		/// <summary>
		/// Checks 8.0, then 7.1, then 7.0, and returns the first version whose InstallDir is
		/// non-empty, with installDir set to that folder. When none match it returns an empty
		/// string, and installDir holds whatever value was read last, if any.
		/// </summary>
		private static string GetVSLatestVersion(ref string installDir)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\8.0", false))
				{
					if (key.CurrentKey != null)
					{
						installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
							return "8.0";
					}
				}
			}
			catch {}
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\7.1", false))
				{
					if (key.CurrentKey != null)
					{
						installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
							return "7.1";
					}
				}
			}
			catch {}
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\7.0", false))
				{
					if (key.CurrentKey != null)
					{
						installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
							return "7.0";
					}
				}
			}
			catch {}

			return string.Empty;
		}

		/// <summary>
		/// Builds a ';'-separated list in ascending order of the Visual Studio versions that have
		/// an InstallDir. For example, with 7.1 and 8.0 present it returns "7.1;8.0". With none
		/// present it returns an empty string.
		/// </summary>
		private static string GetInstalledVSVersions()
		{
			string ret = String.Empty;

			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\7.0", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
							ret += "7.0";
					}
				}
			}
			catch {}
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VisualStudio\\7.1", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
						{
							if (ret != string.Empty)
								ret += ";";
							ret += "7.1";
						}
					}
				}
			}
			catch {}
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
						{
							if (ret != string.Empty)
								ret += ";";
							ret += "8.0";
						}
					}
				}
			}
			catch {}
			return ret;
		}

		/// <summary>
		/// Returns ProductDir + "CSharpProjectItems" from the VCSExpress Setup\VC# key for
		/// vsVersion. If the key exists but ProductDir is missing, the result is the relative path
		/// "CSharpProjectItems", not an empty string, so callers still go on.
		/// </summary>
		private static string GetVCShartItemsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VCSExpress\\" + vsVersion + "\\Setup\\VC#", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("ProductDir", "");
						installDir = Path.Combine(installDir, "CSharpProjectItems");
						return installDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}

		/// <summary>
		/// Same key as the item lookup, but it returns ProductDir + "CSharpProjects". The result is
		/// empty only when the key cannot be opened or reading it throws.
		/// </summary>
		private static string GetVCSharpProjectsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VCSExpress\\" + vsVersion + "\\Setup\\VC#", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("ProductDir", "");
						installDir = Path.Combine(installDir, "CSharpProjects");
						return installDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}

		/// <summary>
		/// Returns ProductDir + "VBProjectItems" from the VBExpress Setup\VB key for vsVersion, or
		/// an empty string when the key is absent.
		/// </summary>
		private static string GetVBItemsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VBExpress\\" + vsVersion + "\\Setup\\VB", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("ProductDir", "");
						installDir = Path.Combine(installDir, "VBProjectItems");
						return installDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}

		/// <summary>
		/// Returns ProductDir + "VBProjects" from the same VBExpress key that the item lookup
		/// reads.
		/// </summary>
		private static string GetVBProjectsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Microsoft\\VBExpress\\" + vsVersion + "\\Setup\\VB", false))
				{
					if (key.CurrentKey != null)
					{
						string installDir = (string)key.CurrentKey.GetValue("ProductDir", "");
						installDir = Path.Combine(installDir, "VBProjects");
						return installDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}

		/// <summary>
		/// Opens the installed-products subkey named after fullName and returns true if any value
		/// under it equals frameworkVersion, ignoring case. A missing key or any exception gives
		/// false.
		/// </summary>
		private static bool IsProductInstalled(string frameworkVersion, string fullName)
		{
			try
			{
				using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\" + fullName, false))
				{
					if (key.CurrentKey != null)
					{
						string[] names = key.CurrentKey.GetValueNames();
						for(int i = 0; i < names.Length; i++)
						{	
							if (CompareOBDELIXStrings((string)key.CurrentKey.GetValue(names[i], string.Empty), frameworkVersion))
								return true;
						}
					}
				}
			}
			catch {}
			return false;
		}

		/// <summary>
		/// For each COM-visible type in the assembly, finds the CLSID entry whose ProgID default
		/// value matches the type's ProgID. It then sets that entry's InprocServer32 default value
		/// to an absolute mscoree.dll path: the system folder when mscoreePath is empty, otherwise
		/// mscoreePath. Each type has its own try block, so one registry failure does not stop the
		/// others.
		/// </summary>
		internal static void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			Guid classGUID = Guid.Empty;
			string progID;
			string value;

			Type[] types = regService.GetRegistrableTypesInAssembly(assembly);

			foreach(Type type in types)
			{
				try
				{
					classGUID = type.GUID;
					progID = regService.GetProgIdForType(type);

					// Types that have no GUID or an empty ProgID are skipped, because their CLSID
					// entry cannot be matched.
					if(classGUID != Guid.Empty && progID != string.Empty)
					{
						using (OBDELIXRegistry classesRoot = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + classGUID.ToString() + @"}\ProgID", false))
						{
							if (classesRoot.CurrentKey != null)
							{
								value = (string)classesRoot.CurrentKey.GetValue("", string.Empty);
								// The ProgID check makes sure only entries that still point at
								// this type are changed, and not a CLSID entry that now belongs to
								// something else.
								if (CompareOBDELIXStrings(value, progID))
								{
									using (OBDELIXRegistry classesRoot2 = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + classGUID.ToString() + @"}\InprocServer32", true))
									{
										if (classesRoot2.CurrentKey != null)
										{
											if (mscoreePath == string.Empty)
												classesRoot2.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
											else
												classesRoot2.CurrentKey.SetValue("", Path.Combine(mscoreePath, "mscoree.dll"));
										}
									}
								}
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Opens the file, makes a buffer of its full length and fills it with one Read call. The
		/// stream is closed in finally, even if the read throws.
		/// </summary>
		private static byte[] LoadFile(string filename)
		{
			FileStream fs = null;
			byte[] buffer = null;
            
			try
			{
				fs = new FileStream(filename, FileMode.Open);
				buffer = new byte[(int)fs.Length];
				fs.Read(buffer, 0, buffer.Length);
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
			return buffer;
		}

		/// <summary>
		/// Loads the named C# Express wizard assembly from its package folder, registers its COM
		/// types with SetCodeBase so the registry records the DLL's file location, and then sets
		/// the absolute mscoree.dll path.
		/// </summary>
		private static void VCSWizardRegistration(string aseemblyName, string installPath)
		{
			string wizPath = Path.Combine(installPath, @"Bin\Packages\VS2005\VCSExpress");
			Assembly assembly = Assembly.LoadFrom(Path.Combine(wizPath, aseemblyName + ".dll"));
			RegistrationServices regService = new RegistrationServices();
			regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			SetFullPathForMscoree(assembly, regService, string.Empty);
		}

		/// <summary>
		/// Same as the C# version, but it loads the assembly from the VBExpress package folder.
		/// </summary>
		private static void VBWizardRegistration(string aseemblyName, string installPath)
		{
			string wizPath = Path.Combine(installPath, @"Bin\Packages\VS2005\VBExpress");
			Assembly assembly = Assembly.LoadFrom(Path.Combine(wizPath, aseemblyName + ".dll"));
			RegistrationServices regService = new RegistrationServices();
			regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			SetFullPathForMscoree(assembly, regService, string.Empty);
		}

		/// <summary>
		/// Loads Bin\&lt;name&gt;.dll. If GACInstall does not report the assembly's full name as
		/// installed, it registers its COM types, sets the mscoree.dll path, and exports and
		/// registers a type library. It then adds the DLL to the cache and creates an empty marker
		/// key for the assembly under the installed-products key.
		/// </summary>
		private static void AssemblyRegistration(string aseemblyName, string installPath)
		{
			string binPath = Path.Combine(installPath, "Bin");
			Assembly assembly = Assembly.LoadFrom(Path.Combine(binPath, aseemblyName + ".dll"));
			if (assembly != null)
			{
				if (!GACInstall.IsInstalled(assembly.FullName))
				{
					RegistrationServices regService = new RegistrationServices();
					regService.RegisterAssembly(assembly, AssemblyRegistrationFlags.None);
					SetFullPathForMscoree(assembly, regService, string.Empty);

					TypelibExporter exporter = new TypelibExporter();
					ITypeLib typeLib = exporter.ExportAssembly(assembly);
					// The help directory passed to RegisterTypeLib is the folder that contains the
					// exported type library file.
					if (typeLib != null)
						RegisterTypeLib(typeLib, exporter.TLBName, Path.GetDirectoryName(exporter.TLBName));
				}

				// Runs whether or not the COM registration block above ran, so the cache entry is
				// refreshed on every call.
				GACInstall.AddAssemblyToCache(Path.Combine(binPath, aseemblyName + ".dll"), Path.Combine(binPath, aseemblyName + ".dll"));

				try
				{
					// The key is created and closed at once with no values, and a failure to
					// create it is ignored.
					using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.CreateKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2009 for VS Express\" + assembly.FullName))
					{
					}
				}
				catch
				{
				}
			}
		}
	}
}
