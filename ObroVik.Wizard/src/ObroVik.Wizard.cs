/*
 * Installs and removes a set of C# project and item wizard templates and COM-visible assemblies as
 * installer events fire. After install, a COM object created from a ProgID supplies the template
 * text. The code rewrites placeholders in that text and writes .vsz and .vsdir files into folders
 * it finds through registry keys. It then registers three assemblies through RegistrationServices
 * and GACInstall, and registers the wizard assembly with its code base. Before uninstall or
 * rollback it waits until no development-environment instance is running, then unregisters the
 * same assemblies and deletes their files; after uninstall or rollback it deletes the template
 * files. The install and uninstall handlers read the install folder from the "Installation"
 * context parameter and work in its Bin subfolder, and most file and registry errors are caught so
 * later steps still run.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using EnvDTE;
using System.Configuration.Install;
using Hashtable = System.Collections.Hashtable;
using System.Windows.Forms;
using PelteLor;

namespace ObroVik.Wizard
{
	/// <summary>
	/// Installer component found through RunInstaller(true); all of its work is done in event
	/// handlers hooked up in the constructor.
	/// </summary>
	[ComVisible(false)]
	[Guid("C6F22A52-B77A-4a92-B8C4-E9EBB9D5D666"),
	RunInstaller(true), ToolboxItem(false)]
	public class ADXWizardInstaller : System.Configuration.Install.Installer
	{
		private const string resSubDir = "Bin\\1033\\ObroVik.WizardUI.dll";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Native registration of an exported type library; with PreserveSig=false a failing
		/// HRESULT is thrown as an exception instead of being returned, so it reaches the catch
		/// around AssemblyRegistration.
		/// </summary>
		[DllImport("oleaut32.dll", CharSet=CharSet.Unicode, PreserveSig=false)]
		private static extern void RegisterTypeLib(
			System.Runtime.InteropServices.ComTypes.ITypeLib ptlib, 
			[MarshalAs(UnmanagedType.LPWStr)] string szFullPath, 
			[MarshalAs(UnmanagedType.LPWStr)] string szHelpDir);
		private CultureInfo wizardLocalization = CultureInfo.InvariantCulture;
        
		/// <summary>
		/// Wires handlers to the installer's lifecycle events; the Before and After handlers run
		/// when the base Install, Uninstall and Rollback methods raise them.
		/// </summary>
		public ADXWizardInstaller()
		{
			InitializeComponent();

			BeforeInstall += new InstallEventHandler(Installer_BeforeInstall);
			AfterInstall  += new InstallEventHandler(Installer_AfterInstall);
			Committed += new InstallEventHandler(Installer_Committed);
			// Rollback reuses the uninstall path: BeforeRollback runs the same process check and
			// unregistration as BeforeUninstall, and AfterRollback removes the template files as
			// AfterUninstall does.
			BeforeUninstall +=new InstallEventHandler(Installer_BeforeUninstall);
			AfterUninstall +=new InstallEventHandler(Installer_AfterUninstall);
			BeforeRollback  +=new InstallEventHandler(Installer_BeforeRollback);
			AfterRollback  +=new InstallEventHandler(Installer_AfterRollback);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Removes the generated template files once the base uninstall has finished.
		/// </summary>
		private void Installer_AfterUninstall(object sender, InstallEventArgs e)
		{
			this.Uninstall();
		}
		/// <summary>
		/// No work is done on commit; the template files and registrations are already in place
		/// after AfterInstall.
		/// </summary>
		private void Installer_Committed(object sender, InstallEventArgs e)
		{
		}
		private void Installer_AfterRollback(object sender, InstallEventArgs e)
		{
			this.Uninstall();
		}
		private void Installer_BeforeInstall(object sender, InstallEventArgs e)
		{
		}
		/// <summary>
		/// Shows the error with Yes and No buttons. Yes returns, so the caller goes on with its
		/// next registration step. No throws a new Exception carrying the same message, which
		/// leaves the install handler.
		/// </summary>
		private void DoErrorQuestion(string message, string source)
		{
			if(MessageBox.Show(message + " Click 'Yes' to continue.", source, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
			{
				throw new Exception(message);
			}
		}
		/// <summary>
		/// Runs before the base uninstall: it blocks until no running environment object is found,
		/// then unregisters the assemblies in Bin and deletes their files.
		/// </summary>
		private void Installer_BeforeUninstall(object sender, InstallEventArgs e)
		{
			string uiPath = string.Empty;
			// If the Installation parameter is absent, Path.Combine below throws
			// ArgumentNullException and nothing is unregistered.
			string installPath = Context.Parameters["Installation"];
			string wizardPath = Path.Combine(installPath, "Bin");

			bool bConnect;
			// Loops until neither running-object ProgID is found. Each pass tries the 7.1 ProgID,
			// then the 8.0 one; GetActiveObject throws when no object is registered, and the empty
			// catch turns that into null. Retry runs another pass, and Cancel throws and stops the
			// uninstall.
			do
			{
				bConnect = true;
				object objConnect = null;
				try 
				{	
					objConnect = Marshal.GetActiveObject("VisualStudio.DTE.7.1");}
				catch {}
				if(objConnect == null) {
					try {	
						objConnect = Marshal.GetActiveObject("VisualStudio.DTE.8.0");}
					catch{}}
				if(objConnect != null)
				{
					bConnect = false;
					// The reference was only needed to detect the instance, so it is released
					// before the prompt is shown.
					Marshal.ReleaseComObject(objConnect);
					if(MessageBox.Show("You have Visual Studio .NET running at the moment. Please close the application.", "ObroVik .NET",
						MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel){
						throw new ApplicationException("The uninstallation process has been canceled.");
					}
				}
			}while(!bConnect);
			
			// Each unregistration has its own try block, so a failure is shown in a message box
			// and the remaining assemblies are still processed.
			try
			{
				ADXUninstaller.AssemblyUninstall(Path.Combine(wizardPath, "ObroVik.MSO.2005.dll"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			try
			{
				ADXUninstaller.AssemblyUninstall(Path.Combine(wizardPath, "ObroVik.RTD.2005.dll"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,ex.Source, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			try
			{
				ADXUninstaller.AssemblyUninstall(Path.Combine(wizardPath, "ObroVik.SmartTag.2005.dll"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			try
			{
				// The wizard assembly is handled by a separate call, just as at install time it is
				// registered by WizardRegistration rather than AssemblyRegistration.
				ADXUninstaller.WizardUninstall(Path.Combine(wizardPath, "ObroVik.Wizard.dll"));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, ex.Source,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Only the three assemblies are deleted here; DeleteFile ignores files that do not
			// exist or cannot be deleted.
			if(Directory.Exists(wizardPath))
			{
				this.DeleteFile(Path.Combine(wizardPath, "ObroVik.MSO.2005.dll"));
				this.DeleteFile(Path.Combine(wizardPath, "ObroVik.RTD.2005.dll"));
				this.DeleteFile(Path.Combine(wizardPath, "ObroVik.SmartTag.2005.dll"));
			}
		}

		/// <summary>
		/// Rollback needs the same unregistration as uninstall, since AfterInstall may already have
		/// registered some assemblies before the failure.
		/// </summary>
		private void Installer_BeforeRollback(object sender, InstallEventArgs e)
		{
			this.Installer_BeforeUninstall(sender, e);
		}
		/// <summary>
		/// Generates the template files from data supplied by a COM object, then registers the
		/// assemblies from Bin. Template writing comes first and its errors are not caught, so a
		/// failure there skips all registration.
		/// </summary>
		private void Installer_AfterInstall(object sender, InstallEventArgs e)
		{
			string installPath = Context.Parameters["Installation"];
			string wizardPath = Path.Combine(installPath, "Bin");

			Object adxLib = null;
			Type adxWizardGenerator = null;
			// The generator is late bound: its type comes from a ProgID and every call goes
			// through InvokeMember by name.
			adxWizardGenerator = ComActivator.GetTypeFromProgID("ADXVCSUtils.WizardGenerator", true);
			adxLib = Activator.CreateInstance(adxWizardGenerator);

			// A result of 2 from IsRegistered stops installation with a message before any file is
			// written.
			if (Convert.ToInt32(adxLib.GetType().InvokeMember("IsRegistered", 
				BindingFlags.InvokeMethod, null, adxLib, null)) == 2)
			{
				MessageBox.Show("ObroVik library is not activated!", "ObroVik .NET", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw new Exception("ObroVik library is not activated!");
			}

			// The resource GUID written into .vsdir files is GuidList.guidADXPackagePkg with its
			// last byte raised by one. For example, a GUID ending in ...-0000000000A1 yields one
			// ending in ...-0000000000A2, and a last byte of FF wraps to 00 in the default
			// unchecked context.
			byte[] guidBytes = GuidList.guidADXPackagePkg.ToByteArray();
			guidBytes[15]++;
			Guid guidPackageId = new Guid(guidBytes);
			// Both folders come from the 8.0 VCSExpress setup key, and an empty result skips the
			// matching block below.
			string vcsPT = this.GetVCSharpProjectsTemplatesPath("8.0");
			string vcsIT = this.GetVCShartItemsTemplatesPath("8.0");
			string itemData = string.Empty;
			if(vcsIT != string.Empty)
			{									
				// GetItemData takes an index and a second argument that is 0 in every call here.
				// Convert.ToString turns a null result into an empty string, so the empty checks
				// also cover null. Indexes 0, 1, 2, 7, 8 and 10 to 14 produce .vsz files in the
				// folder root.
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{0, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "OutlookPropertyPageWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{1, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "AddinModuleWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{2, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "AddinAdditionalModuleWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{7, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ExcelAddinModuleWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{8, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "OutlookItemsEventsClassWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{10, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "OutlookFoldersEventsClassWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{11, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "OutlookItemEventsClassWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{12, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ExcelWorksheetEventsClassWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{13, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ExcelSheetModuleWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{14, 0}));
				if(itemData != string.Empty)
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "WordDocumentModuleWiz.vsz"), 
						new string[] { "ADXNETWizard" }, 
						new string[] { "VCSWizard" });

				// Indexes 3, 4, 5, 6, 9 and 15 produce .vsdir files. Before writing, %SAFE_EXT%
				// becomes cs, "ADX " is removed, and relative prefixes are shortened to suit each
				// file's depth. In this root file every ..\ is removed, so ..\..\Item.vsz becomes
				// Item.vsz.
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{3, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					itemData = itemData.Replace("..\\", string.Empty);
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "CSharpItems.vsdir"), 
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{4, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					// One level down in ObroVikItems, each ..\..\ becomes ..\, so ..\..\Item.vsz
					// becomes ..\Item.vsz.
					itemData = itemData.Replace("..\\..\\", "..\\");
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ObroVikItems\\ObroVikItems.vsdir"), 
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{5, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					// Two levels down, each ..\..\..\ becomes ..\..\; the Outlook, Excel and Word
					// subfolders below use the same rewrite, and RenderFile creates each subfolder
					// if needed.
					itemData = itemData.Replace("..\\..\\..\\", "..\\..\\");
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ObroVikItems\\Modules\\Modules.vsdir"),
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{6, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					itemData = itemData.Replace("..\\..\\..\\", "..\\..\\");
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ObroVikItems\\Outlook\\Outlook.vsdir"),
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{9, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					itemData = itemData.Replace("..\\..\\..\\", "..\\..\\");
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ObroVikItems\\Excel\\Excel.vsdir"),
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
				itemData = Convert.ToString(adxLib.GetType().InvokeMember("GetItemData",
					BindingFlags.InvokeMethod, null, adxLib, new object[]{15, 0}));
				if(itemData != string.Empty)
				{
					itemData = itemData.Replace("%SAFE_EXT%", "cs");
					itemData = itemData.Replace("..\\..\\..\\", "..\\..\\");
					itemData = itemData.Replace("ADX ", string.Empty);
					this.RenderFile(itemData,
						Path.Combine(vcsIT, "ObroVikItems\\Word\\Word.vsdir"),
						new string[] { "%RESOURCES%" }, 
						new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
				}
			}
			// Project templates come in pairs from GetProjectData. A first argument of 0 gives
			// .vsz text and 1 gives .vsdir text; the second argument 0, 1 or 2 selects the pair
			// written to the ADXCOMAdd-in, ADXRTDServer or ADXSmartTag files.
			if(vcsPT != string.Empty)
			{
				if(!Directory.Exists(vcsPT))
					Directory.CreateDirectory(vcsPT);
				string projectData0 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{0, 0}));
				string adxProject = Path.Combine(vcsPT, "ADXCOMAdd-in.vsz");
				// In .vsz text, %INSTALLPATH% becomes the Bin folder and ADXNETWizard becomes
				// VCSWizard; RenderFile applies the pairs in order.
				this.RenderFile(projectData0, adxProject, 
					new string[] { "%INSTALLPATH%", "ADXNETWizard" }, 
					new string[] { wizardPath, "VCSWizard" });

				string projectData1 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{1, 0}));
				string adxTemplate = Path.Combine(vcsPT, "ADXCOMAdd-in.vsdir");
				this.RenderFile(projectData1, adxTemplate, 
					new string[] { "%RESOURCES%" }, 
					new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });

				string projectData2 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{0, 1}));
				string adxProject2 = Path.Combine(vcsPT, "ADXRTDServer.vsz");
				this.RenderFile(projectData2, adxProject2, 
					new string[] { "%INSTALLPATH%", "ADXNETWizard" }, 
					new string[] { wizardPath, "VCSWizard" });

				string projectData3 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{1, 1}));
				string adxTemplate2 = Path.Combine(vcsPT, "ADXRTDServer.vsdir");
				this.RenderFile(projectData3, adxTemplate2, 
					new string[] { "%RESOURCES%" }, 
					new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });

				string projectData4 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{0, 2}));
				string adxProject3 = Path.Combine(vcsPT, "ADXSmartTag.vsz");
				this.RenderFile(projectData4, adxProject3, 
					new string[] { "%INSTALLPATH%", "ADXNETWizard" }, 
					new string[] { wizardPath, "VCSWizard" });

				string projectData5 = Convert.ToString(adxLib.GetType().InvokeMember("GetProjectData", 
					BindingFlags.InvokeMethod, null, adxLib, new object[]{1, 2}));
				string adxTemplate3 = Path.Combine(vcsPT, "ADXSmartTag.vsdir");
				this.RenderFile(projectData5, adxTemplate3, 
					new string[] { "%RESOURCES%" }, 
					new string[] { NativeMethods.ToUpperADXString(guidPackageId.ToString("B")) });
			}
				
			// The generator is no longer needed once all template text has been read.
			if(adxLib != null) 
				Marshal.ReleaseComObject(adxLib);

			//ObroVik.MSO.2005
			try
			{
				// A registration failure asks the user through DoErrorQuestion: Yes moves on to
				// the next assembly, No ends the handler with an exception.
				this.AssemblyRegistration("ObroVik.MSO.2005");
			}
			catch(Exception ex)
			{
				this.DoErrorQuestion(ex.Message, ex.Source);
			}
			//ObroVik.RTD.2005
			try
			{
				this.AssemblyRegistration("ObroVik.RTD.2005");
			}
			catch(Exception ex)
			{
				this.DoErrorQuestion(ex.Message, ex.Source);
			}
			//ObroVik.SmartTag.2005
			try
			{
				this.AssemblyRegistration("ObroVik.SmartTag.2005");
			}
			catch(Exception ex)
			{
				this.DoErrorQuestion(ex.Message, ex.Source);
			}
			//Wizard
			try
			{
				// The wizard is registered last and with its code base, not through the GACInstall
				// path used for the other three.
				this.WizardRegistration("ObroVik.Wizard");
			}
			catch(Exception ex)
			{
				this.DoErrorQuestion(ex.Message, ex.Source);
			}
		}
		/// <summary>
		/// Deletes the file names that AfterInstall writes, plus the whole ObroVikItems folder, so
		/// both lists must be kept in step when a template is added or renamed.
		/// </summary>
		private void Uninstall()
		{
			string installPath = Context.Parameters["Installation"];
			string wizardPath = Path.Combine(installPath, "Bin");
			string vcsPT = this.GetVCSharpProjectsTemplatesPath("8.0");
			string vcsIT = this.GetVCShartItemsTemplatesPath("8.0");
			if(vcsIT != string.Empty)
			{
				this.DeleteFile(Path.Combine(vcsIT, "AddinModuleWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "AddinAdditionalModuleWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "OutlookPropertyPageWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "ExcelAddinModuleWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "OutlookItemsEventsClassWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "OutlookFoldersEventsClassWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "OutlookItemEventsClassWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "ExcelWorksheetEventsClassWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "ExcelSheetModuleWiz.vsz"));
				this.DeleteFile(Path.Combine(vcsIT, "WordDocumentModuleWiz.vsz"));

				this.DeleteFile(Path.Combine(vcsIT, "CSharpItems.vsdir"));
				// The whole ObroVikItems tree is deleted recursively, including any file a user
				// has added there.
				this.DeleteDirectory(Path.Combine(vcsIT, "ObroVikItems"));
			}
			// Unlike the item folder, the project folder is checked for existence; DeleteFile also
			// skips missing files.
			if(vcsPT != string.Empty && Directory.Exists(vcsPT))
			{
				this.DeleteFile(Path.Combine(vcsPT, "ADXCOMAdd-in.vsz"));
				this.DeleteFile(Path.Combine(vcsPT, "ADXCOMAdd-in.vsdir"));
				this.DeleteFile(Path.Combine(vcsPT, "ADXRTDServer.vsz"));
				this.DeleteFile(Path.Combine(vcsPT, "ADXRTDServer.vsdir"));
				this.DeleteFile(Path.Combine(vcsPT, "ADXSmartTag.vsz"));
				this.DeleteFile(Path.Combine(vcsPT, "ADXSmartTag.vsdir"));
			}
		}
		/// <summary>
		/// Deletes a file if it exists and swallows any exception, so a locked or protected file is
		/// left in place without notice.
		/// </summary>
		private void DeleteFile(String fileName)
		{
			if(File.Exists(fileName))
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
		/// Deletes a whole folder recursively; a missing folder is skipped and errors are
		/// swallowed, which can leave a partly deleted tree.
		/// </summary>
		private void DeleteDirectory(String dirPath)
		{
			if(Directory.Exists(dirPath))
			{
				try 
				{
					Directory.Delete(dirPath, true);
				}
				catch 
				{
				}
			}
		}
		/// <summary>
		/// Removes from vsFile every line that contains any of the criteria strings, and every
		/// blank line. The kept lines go to a temporary file beside it, which is then copied back
		/// over the original.
		/// </summary>
		private void DeleteVSDIR(string vsFile, string[] criteria)
		{
			FileStream fstream = null;
			FileStream tmpstream = null;
			StreamReader reader = null;
			StreamWriter writer = null;

			if(File.Exists(vsFile))
			{
				fstream = new FileStream(vsFile,
					FileMode.Open, 
					FileAccess.Read);
				string strNewFile = Path.GetFileName(vsFile);
				// The temporary name puts tmp before the file name in the same folder; for
				// example, C:\T\a.vsdir gives C:\T\tmpa.vsdir.
				strNewFile = Path.GetDirectoryName(vsFile) + "\\tmp" + strNewFile;
				tmpstream = new FileStream(strNewFile,
					FileMode.Create, 
					FileAccess.Write);
				if(fstream != null && tmpstream != null)
				{
					string strResult = "";
					string strLine = "";
					bool b = false;
					
					reader = new StreamReader(fstream);
					writer = new StreamWriter(tmpstream);
					if(reader != null && writer != null)
					{
						reader.BaseStream.Seek(0, SeekOrigin.Begin);
						while(reader.Peek() > -1)
						{
							bool bFound;
							strLine = reader.ReadLine();
							bFound = false;
							for(int i=0; i<criteria.Length; i++)
							{
								if(NativeMethods.IndexOfADXString(strLine, criteria[i])>=0)
								{
									bFound = true;
									break;
								}
							}
							// Kept lines are joined with newlines, and a separator is added only
							// while more input follows. For lines A, x, B with criterion x, the
							// result is A, a newline, then B.
							if(!bFound && strLine.Trim() != string.Empty)
							{
								strResult += strLine;
								if(reader.Peek() > -1)
									strResult += writer.NewLine;
							}
						}
						// If no line survives, nothing is written and the original file is left
						// unchanged.
						if(strResult != string.Empty)
						{
							writer.Write(strResult);
							b = true;
                        }
						reader.Close();
						writer.Close();
					}
					fstream.Close();
					tmpstream.Close();
					if(b)
					{
						// The copy overwrites the original; the temporary file is then deleted,
						// and failures are ignored.
						File.Copy(strNewFile, vsFile, true);
						try 
						{
							File.Delete(strNewFile);
						}
						catch 
						{}
					}
				}
			}
		}
		/// <summary>
		/// Writes data to newName after replacing each template[i] with value[i] in order, so
		/// template must have at least as many entries as value. Each ';' starts a new line, so
		/// "a;b" is written as the lines a and b. Returns the written path, or an empty string when
		/// data is empty, in which case no file or folder is created.
		/// </summary>
		private string RenderFile(string data, String newName, String[] template, String[] value)
		{
			FileStream fstream = null;
			StreamWriter writer = null;
			
			if (data != string.Empty)
			{
				for (int i = 0; i < value.Length; i++)
					data = data.Replace(template[i], value[i]);
				if(!Directory.Exists(Path.GetDirectoryName(newName)))
					Directory.CreateDirectory(Path.GetDirectoryName(newName));
				// FileMode.Create replaces any existing file of that name.
				fstream = new FileStream(newName, 
					FileMode.Create, 
					FileAccess.Write);
				if (fstream != null)
				{
					writer = new StreamWriter(fstream);
					if(writer != null)
					{
						foreach(string item in data.Split(';'))
						{
							writer.WriteLine(item);
						}
						writer.Close();
					}
					fstream.Close();
					return newName;
				}
			}
			return "";
		}	  
		/// <summary>
		/// Works like DeleteVSDIR, but after the kept lines it appends data split on ';', one line
		/// per part, with template replaced by value. It rewrites the file even when no old line
		/// survives.
		/// </summary>
		private void EditVSDIR(string data, string vsFile, string template, string value, string[] criteria)
		{
			FileStream fstream = null;
			FileStream tmpstream = null;
			StreamReader reader = null;
			StreamWriter writer = null;
			if(File.Exists(vsFile))
			{
				fstream = new FileStream(vsFile,
					FileMode.Open, 
					FileAccess.Read);
				string strNewFile = Path.GetFileName(vsFile);
				strNewFile = Path.GetDirectoryName(vsFile) + "\\tmp" + strNewFile;
				tmpstream = new FileStream(strNewFile,
					FileMode.Create, 
					FileAccess.Write);
				if(fstream != null && tmpstream != null)
				{
					string strResult = "";
					string strLine = "";
					bool b = false;
					
					reader = new StreamReader(fstream);
					writer = new StreamWriter(tmpstream);
					if(reader != null && writer != null)
					{
						reader.BaseStream.Seek(0, SeekOrigin.Begin);
						while(reader.Peek() > -1)
						{
							bool bFound;
							strLine = reader.ReadLine();
							bFound = false;
							for(int i=0; i<criteria.Length; i++)
							{
								if(NativeMethods.IndexOfADXString(strLine, criteria[i])>=0)
								{
									bFound = true;
									break;
								}
							}
							if(!bFound && strLine.Trim() != string.Empty)
							{
								strResult += strLine;
								// Here every kept line gets a newline, so the appended data always
								// starts on its own line.
								strResult += writer.NewLine;
							}
						}
                        writer.Write(strResult);
                        foreach (string item in data.Split(';'))
						{
							writer.WriteLine(item.Replace(template, value));
						}
						b = true;
						reader.Close();
						writer.Close();
					}
					fstream.Close();
					tmpstream.Close();
					if(b)
					{
						File.Copy(strNewFile, vsFile, true);
						try 
						{
							File.Delete(strNewFile);
						}
						catch 
						{}
					}
				}
			}
		}
		/// <summary>
		/// Returns true when the version's registry key exists with a non-empty InstallDir, which
		/// is copied to installDir; a missing key or any exception returns false.
		/// </summary>
		private bool CheckInstalledVSVersion(string version, ref string installDir)
		{
			ADXRegistry vsKey = null;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + version, false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
							return true;
					}
				}
			}
			catch{}
			return false;
		}
		/// <summary>
		/// Probes 8.0, then 7.1, then 7.0 and returns the first with a non-empty InstallDir, so the
		/// newest wins. installDir holds the last value read, and an empty string is returned when
		/// no version qualifies.
		/// </summary>
		private string GetVSLatestVersion(ref string installDir)
		{
			ADXRegistry vsKey = null;

			//VS NET 2005
			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
							return "8.0";
					}
				}
			}
			catch{}
			//VS NET 2003
			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.1", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
							return "7.1";
					}
				}
			}
			catch{}
			//VS NET 2002
			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.0", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
							return "7.0";
					}
				}
			}
			catch{}
			return string.Empty;
		}
		/// <summary>
		/// Builds a ';'-separated list, in ascending order, of the versions that have a non-empty
		/// InstallDir. With 7.1 and 8.0 present it returns "7.1;8.0"; with none it returns an empty
		/// string.
		/// </summary>
		private string GetInstalledVSVersions()
		{
			ADXRegistry vsKey = null;
	
			string vers = string.Empty;
			
			//VS NET 2002
			try
			{
				using (vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.0", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						string installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
							vers += "7.0";
					}
				}
			}
			catch{}
			//VS NET 2003
			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.1", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						string installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
						{
							if(vers != string.Empty)
								vers += ";";
							vers += "7.1";
						}
					}
				}
			}
			catch{}
			//VS NET 2005
			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false))
				{
					if(vsKey != null && vsKey.CurrentKey != null)
					{
						string installDir = (string)vsKey.CurrentKey.GetValue("InstallDir", string.Empty);
						if(installDir != string.Empty)
						{
							if(vers != string.Empty)
								vers += ";";
							vers += "8.0";
						}
					}
				}
			}
			catch{}
            return vers;
		}
		/// <summary>
		/// Reads ProductDir from the VCSExpress setup key for the version and appends
		/// CSharpProjectItems. A missing key or an exception gives an empty string. A key without
		/// ProductDir gives the relative name CSharpProjectItems, because Path.Combine returns the
		/// second part when the first is empty.
		/// </summary>
		private string GetVCShartItemsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VCSExpress\" + 
					vsVersion + @"\Setup\VC#", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						String vsExprDir = (string)vsKey.CurrentKey.GetValue("ProductDir", string.Empty);
						vsExprDir = Path.Combine(vsExprDir, "CSharpProjectItems");
						return vsExprDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		/// <summary>
		/// Reads ItemTemplatesDir under the project-type key given by the GUID for the version; a
		/// missing key or value, or any exception, yields an empty string. The sibling getters
		/// below differ only in the GUID and in reading ItemTemplatesDir or ProjectTemplatesDir.
		/// </summary>
		private string GetVBItemsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVBItemsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVBItemsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
						return GetVBItemsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetVCItemsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVCItemsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVCItemsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
						return GetVCItemsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetVJShartItemsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVJShartItemsTemplatesPath = string.Empty;
			

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVJShartItemsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
						return GetVJShartItemsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetChromeItemsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetChromeItemsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{656346D9-4656-40DA-A068-22D5425D4639}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetChromeItemsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ItemTemplatesDir", string.Empty);
						return GetChromeItemsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		/// <summary>
		/// Same lookup as GetVCShartItemsTemplatesPath but appends CSharpProjects, and the same
		/// rule gives a relative name when ProductDir is absent.
		/// </summary>
		private string GetVCSharpProjectsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VCSExpress\" + 
					vsVersion + @"\Setup\VC#", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						String vsExprDir = (string)vsKey.CurrentKey.GetValue("ProductDir", string.Empty);
						vsExprDir = Path.Combine(vsExprDir, "CSharpProjects");
						return vsExprDir;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetVBProjectsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVBProjectsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVBProjectsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
						return GetVBProjectsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetVCProjectsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVCProjectsTemplatesPath = string.Empty;
			

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVCProjectsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
						return GetVCProjectsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetVJSharpProjectsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetVJSharpProjectsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{E6FDF86B-F3D1-11D4-8576-0002A516ECE8}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetVJSharpProjectsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
						return GetVJSharpProjectsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		private string GetChromeProjectsTemplatesPath(string vsVersion)
		{
			ADXRegistry vsKey = null;

			string GetChromeProjectsTemplatesPath = string.Empty;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + 
					vsVersion + @"\Projects\{656346D9-4656-40DA-A068-22D5425D4639}", false))
				{
					if (vsKey != null && vsKey.CurrentKey != null)
					{
						GetChromeProjectsTemplatesPath = (string)vsKey.CurrentKey.GetValue("ProjectTemplatesDir", string.Empty);
						return GetChromeProjectsTemplatesPath;
					}
				}
			}
			catch {}
			return string.Empty;
		}
		/// <summary>
		/// Returns true if any value under the product key, named twice by fullName, has data that
		/// NativeMethods.CompareADXStrings matches with frameworkVersion. AssemblyRegistration
		/// creates keys of this shape using the assembly's full name.
		/// </summary>
		private bool IsProductInstalled(string frameworkVersion, string fullName)
		{
			ADXRegistry vsKey = null;

			try
			{
				using( vsKey = ADXRegistry.LocalMachine.OpenKey(@"Software\Pelnonia\InstalledProducts\" + fullName + @"\" + fullName, false))
				{
					if (vsKey != null && vsKey.CurrentKey != null) 
					{
						string[] values = vsKey.CurrentKey.GetValueNames();
						for(int i=0; i<values.Length; i++)
							if(NativeMethods.CompareADXStrings((string)vsKey.CurrentKey.GetValue(values[i], string.Empty), frameworkVersion))
								return true;
					}
				}
			}
			catch {}
			return false;
		}
		/// <summary>
		/// For each type that RegistrationServices reports as registrable, checks that
		/// CLSID\{guid}\ProgID holds the type's ProgID. If it does, the default value of
		/// InprocServer32 is set to a full mscoree.dll path. With an empty mscoreePath the system
		/// folder is used, for example C:\Windows\system32\mscoree.dll. Errors are swallowed per
		/// type, so one failing type does not stop the rest.
		/// </summary>
		private void SetFullPathForMscoree(System.Reflection.Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			//hkey_classes_root
			//  CLSID
			//      {GUID}
			//          InprocServer32 = "mscoree.dll" (c:\WINDOWS\system32)
			//  ProgID
			//      progID
			Guid guid = Guid.Empty;
			Type[] types;
			string progID;

			types = regService.GetRegistrableTypesInAssembly(assembly);

			foreach (Type t in types)
			{
				try
				{
					guid = t.GUID;
					progID = regService.GetProgIdForType(t);
					if(guid != Guid.Empty && progID != string.Empty)
					{
						// Guid.ToString() gives the form without braces, so the braces are added
						// to build the CLSID key name.
						using(ADXRegistry progKey = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\ProgID", false))
						{
							if(progKey != null && progKey.CurrentKey != null)
							{
								string pid = (string)progKey.CurrentKey.GetValue("", string.Empty);
								if(NativeMethods.CompareADXStrings(pid, progID))
								{
									// This key is opened writable because its default value is
									// replaced.
									using(ADXRegistry srvKey = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + guid.ToString() + @"}\InprocServer32", true))
									{
										if(srvKey != null && srvKey.CurrentKey != null)
										{
											if(mscoreePath == string.Empty)
												srvKey.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
											else
												srvKey.CurrentKey.SetValue("", Path.Combine(mscoreePath, "mscoree.dll"));
										}
									}
								}
							}
						}
					}
				}
				catch{}
			}
		}
		/// <summary>
		/// Loads the named assembly from Bin and registers it for COM with SetCodeBase, so the
		/// registry records the file's location; then the server path is made absolute. Exceptions
		/// reach the caller, which asks the user through DoErrorQuestion.
		/// </summary>
		private void WizardRegistration(string aseemblyName)
		{
			string installPath = Context.Parameters["Installation"];
			string wizardPath = Path.Combine(installPath, "Bin");
			System.Reflection.Assembly assembly = Assembly.LoadFrom(Path.Combine(wizardPath, aseemblyName + ".dll"));
			RegistrationServices rs = new RegistrationServices();
			rs.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
			this.SetFullPathForMscoree(assembly, rs, string.Empty);
		}
		/// <summary>
		/// Registers an assembly from Bin for COM, exports and registers its type library, adds it
		/// through GACInstall, and creates a marker registry key named by its full name.
		/// </summary>
		private void AssemblyRegistration(string aseemblyName)
		{
			string installPath = Context.Parameters["Installation"];
			string wizardPath = Path.Combine(installPath, "Bin");

			System.Reflection.Assembly assembly = Assembly.LoadFrom(Path.Combine(wizardPath, aseemblyName + ".dll"));

			if(assembly != null)
			{
				// COM and type library registration run only when GACInstall.IsInstalled returns
				// false for the full name; AddAssemblyToCache runs either way.
				if(!GACInstall.IsInstalled(assembly.FullName))
				{
					RegistrationServices rs = new RegistrationServices();
					// Without SetCodeBase, no file location is recorded for these types.
					rs.RegisterAssembly(assembly, AssemblyRegistrationFlags.None);
					this.SetFullPathForMscoree(assembly, rs, string.Empty);
					TypelibExporter regasm = new TypelibExporter();
					// ExportAssembly produces the type library. RegisterTypeLib records it at
					// regasm.TLBName, with that file's folder as the help directory, and a failing
					// HRESULT is thrown.
					System.Runtime.InteropServices.ComTypes.ITypeLib typeLib = regasm.ExportAssembly(assembly);
					if(typeLib != null)
						RegisterTypeLib(typeLib, regasm.TLBName, Path.GetDirectoryName(regasm.TLBName));
				}
				GACInstall.AddAssemblyToCache(Path.Combine(wizardPath, aseemblyName + ".dll"), Path.Combine(wizardPath, aseemblyName + ".dll"));
				try
				{
					// An empty key is created only as a marker of the form read by
					// IsProductInstalled, and a failure to create it is ignored.
					using(ADXRegistry mfKey = ADXRegistry.LocalMachine.CreateKey("Software\\Pelnonia\\InstalledProducts\\" 
						+ assembly.FullName + "\\" + assembly.FullName))
					{
					}
				}
				catch{}
			}
		}
	}
}
