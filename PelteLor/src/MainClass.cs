/*
 * Acts as an installer helper: the first command-line argument selects "Install" or "Uninstall",
 * and the remaining five give the root folder and four edition flags. Install registers the
 * selected editions under HKLM, then unpacks embedded payloads into root\Bin. It runs the unpacked
 * extract tool to produce three DLLs, post-processes the source folders, and prunes older registry
 * entries. Uninstall walks the same registry keys in reverse, deleting each parent only once it is
 * empty. It then removes the three DLLs. Exit code 0 means the switch finished; 1 means an
 * exception reached Main's handler and was shown in a message box.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Collections;

using OBDELIXRegistry = ADXRegistry;

namespace PelteLor
{
	/// <summary>
	/// The form only hosts the static entry point; Main never constructs it, so the designer
	/// members below have no effect on either command.
	/// </summary>
	public class MainClass: Form
	{
		private System.ComponentModel.IContainer components;
		
		public MainClass()
		{
			InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)
		{
			// components stays null unless the designer adds components, hence the null check
			// before disposing it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region  Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "MainClass";
			this.Text = "Form1";
		}
		#endregion
	
		/// <summary>
		/// Windows Forms expects a single-threaded apartment, which the MessageBox in the outer
		/// catch relies on.
		/// </summary>
		[STAThread()]
		static int Main(string[] args)
		{
			try
			{
				// Starts empty so the Install finally block can still build paths if argument
				// parsing throws; Path.Combine("", "extract.exe") then yields a bare name relative
				// to the current directory.
				string installerPath = string.Empty;
				// "Install" install_path is_vcs_exists is_vb_exists is_vcs9_exists is_vb9_exists
				string root;
				string is_vcs;
				string is_vb;
				string is_vcs9;
				string is_vb9;
				string destinationFile;
				OBDELIXRegistry regKey;
				string file;
				int i;
				bool flag;
				// With no arguments, args[0] throws and Main returns 1 via the outer catch; an
				// unrecognised verb matches no case and returns 0.
				switch (args[0])
				{
					case "Install":
						try
						{
							// Quotes are stripped because the caller may pass quoted paths, e.g.
							// "\"C:\\X\"" becomes C:\X, and Bin is always taken under that root.
							root = args[1].Replace("\"", string.Empty);
							installerPath = Path.Combine(args[1].Replace("\"", string.Empty), "Bin");
							// Each edition flag means present when non-empty after quote removal,
							// so an argument of "" (two quote characters) counts as absent.
							is_vcs = args[2].Replace("\"", string.Empty);
							is_vb = args[3].Replace("\"", string.Empty);
							is_vcs9 = args[4].Replace("\"", string.Empty);
							is_vb9 = args[5].Replace("\"", string.Empty);
							
							// Any exception from here up to the source-processing block skips to
							// the outer catch, after the finally below deletes the temporary
							// files.
							regKey = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\");
							
							try
							{
								if (regKey.CurrentKey != null)
								{
									// VS2005 is written when either 2005-era edition is present
									// and VS2008 for either "9" edition; each edition also gets
									// its own value.
									if (is_vcs != string.Empty || is_vb != string.Empty)
										regKey.CurrentKey.SetValue("VS2005", 1);
									if (is_vcs9 != string.Empty || is_vb9 != string.Empty)
										regKey.CurrentKey.SetValue("VS2008", 1);
									if (is_vcs != string.Empty)
										regKey.CurrentKey.SetValue("VCSExpress", 1);
									if (is_vb != string.Empty)
										regKey.CurrentKey.SetValue("VBExpress", 1);
									if (is_vcs9 != string.Empty)
										regKey.CurrentKey.SetValue("VCSExpress9", 1);
									if (is_vb9 != string.Empty)
										regKey.CurrentKey.SetValue("VBExpress9", 1);
								}
							}
							finally
							{
								if (regKey != null)
									regKey.Dispose();
							}
							
							// Five embedded resources are written into Bin: two tools and three
							// encrypted payloads. The existence check that follows stops the
							// install if the extract tool is missing.
							InstallWorkflow.ExtractResource("PelteLor.encryptexe", "encrypt", Path.Combine(installerPath, "extract.exe"));
							InstallWorkflow.ExtractResource("PelteLor.guid_utilexe", "guid", Path.Combine(installerPath, "guid_util.exe"));
							InstallWorkflow.ExtractResource("PelteLor.msonet", "mso", Path.Combine(installerPath, "adxmso.2005.crypt"));
							InstallWorkflow.ExtractResource("PelteLor.rtdnet", "rtd", Path.Combine(installerPath, "adxrtd.2005.crypt"));
							InstallWorkflow.ExtractResource("PelteLor.stnet", "st", Path.Combine(installerPath, "adxst.2005.crypt"));
							
							if (! File.Exists(Path.Combine(installerPath, "extract.exe")))
								throw new ApplicationException("The extract.exe file doesn't exist in the target directory.");
							
							file = Path.Combine(installerPath, "adxmso.2005.crypt");
							destinationFile = Path.Combine(installerPath, "ObroVik.MSO.2005.dll");
							// extract.exe is called with the quoted input and output paths; each
							// of the three payloads must exist or installation stops with an
							// error.
							if (File.Exists(file))
								InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + file + "\" \"" + destinationFile + "\"");
							else
								throw new ApplicationException("The adxmso.crypt file doesn't exist in the target directory.");
							
							file = Path.Combine(installerPath, "adxrtd.2005.crypt");
							destinationFile = Path.Combine(installerPath, "ObroVik.RTD.2005.dll");
							if (File.Exists(file))
								InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + file + "\" \"" + destinationFile + "\"");
							else
								throw new ApplicationException("The adxrtd.crypt file doesn't exist in the target directory.");
							
							file = Path.Combine(installerPath, "adxst.2005.crypt");
							destinationFile = Path.Combine(installerPath, "ObroVik.SmartTag.2005.dll");
							if (File.Exists(file))
								InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + file + "\" \"" + destinationFile + "\"");
							else
								throw new ApplicationException("The adxst.crypt file doesn't exist in the target directory.");
							
							// Runs only after all three DLLs have been produced, and receives the
							// same four flags as booleans.
							InstallWorkflow.AfterInstall(root, is_vcs != string.Empty, is_vb != string.Empty, is_vcs9 != string.Empty, is_vb9 != string.Empty);
							
							// Every failure in this block, including a missing guid_util.exe, is
							// swallowed, so source processing never fails the install.
							try
							{
								file = Path.Combine(root, "Sources\\ObroVik .NET\\OBDELIXLib");
								for (i = 0; i < InstallWorkflow.msoSourceFiles.Length; i++)
								{
									destinationFile = Path.Combine(file, (string)InstallWorkflow.msoSourceFiles.GetValue(i));
									// Input and output are the same path, so each listed source
									// file is processed in place.
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + destinationFile + "\" \"" + destinationFile + "\"");
								}

								file = Path.Combine(root, "Sources\\ObroVik .NET\\ADXRTDLib");
								for (i = 0; i < InstallWorkflow.rtdSourceFiles.Length; i++)
								{
									destinationFile = Path.Combine(file, (string)InstallWorkflow.rtdSourceFiles.GetValue(i));
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + destinationFile + "\" \"" + destinationFile + "\"");
								}

								file = Path.Combine(root, "Sources\\ObroVik .NET\\OBDELIXSmartTagLib");
								for (i = 0; i < InstallWorkflow.stSourceFiles.Length; i++)
								{
									destinationFile = Path.Combine(file, (string)InstallWorkflow.stSourceFiles.GetValue(i));
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "extract.exe") + "\"", "\"" + destinationFile + "\" \"" + destinationFile + "\"");
								}

								// guid_util is given each of the three source folders with a
								// trailing backslash, one call per folder.
								if (File.Exists(Path.Combine(installerPath, "guid_util.exe")))
								{
									file = Path.Combine(root, "Sources\\ObroVik .NET\\OBDELIXLib");
									file += "\\";
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "guid_util.exe") + "\"", "\"" + file + "\"");
									file = Path.Combine(root, "Sources\\ObroVik .NET\\ADXRTDLib");
									file += "\\";
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "guid_util.exe") + "\"", "\"" + file + "\"");
									file = Path.Combine(root, "Sources\\ObroVik .NET\\OBDELIXSmartTagLib");
									file += "\\";
									InstallWorkflow.ProcessFile("\"" + Path.Combine(installerPath, "guid_util.exe") + "\"", "\"" + file + "\"");
								}
								else
									throw new ApplicationException("The guid_util.exe file doesn't exist in the target directory.");
							}
							catch
							{}
							
							// flag is reset before each check and ends true only when the
							// inspected key turned out empty.
							flag = true;
							regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts\\ObroVik", true);
							try
							{
								if (regKey.CurrentKey != null)
								{
									regKey.CurrentKey.DeleteSubKey(".NET", false);
									// If any subkey other than the one just removed remains, the
									// product key is kept.
									if (regKey.CurrentKey.SubKeyCount > 0)
										flag = false;
								}
							}
							finally
							{
								if (regKey != null)
									regKey.Dispose();
							}
							if (flag)
							{
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts", true);
								try
								{
									if (regKey.CurrentKey != null)
										regKey.CurrentKey.DeleteSubKey("ObroVik", false);
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
							}
							
							// A second pass clears component entries directly under the vendor's
							// InstalledProducts key.
							flag = true;
							regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts", true);
							try
							{
								if (regKey.CurrentKey != null)
								{
									ArrayList pelnoniaProducts;
									string[] keys;
									int j;
									
									pelnoniaProducts = new ArrayList();
									keys = regKey.CurrentKey.GetSubKeyNames();
									for (i = 0; i < keys.Length; i++)
									{
										// Names are collected first and deleted afterwards, so the
										// key is not modified while its name list is still being
										// scanned.
										if (Globals.IndexOfOBDELIXString(keys[i], "ObroVik.MSO") >= 0 || Globals.IndexOfOBDELIXString(keys[i], "ObroVik.RTD") >= 0 || Globals.IndexOfOBDELIXString(keys[i], "ObroVik.SmartTag") >= 0)
											pelnoniaProducts.Add(keys[i]);
									}
									
									for (j = 0; j < pelnoniaProducts.Count; j++)
									{
										try
										{
											// Each deletion has its own catch, so one failing
											// entry does not stop the remaining ones.
											regKey.CurrentKey.DeleteSubKeyTree((string)pelnoniaProducts[j]);
										}
										catch
										{
										}
									}

									// Any remaining product entry keeps the vendor key alive.
									if (regKey.CurrentKey.SubKeyCount > 0)
										flag = false;
								}
							}
							finally
							{
								if (regKey != null)
									regKey.Dispose();
							}
							if (flag)
							{
								// Removing the whole vendor tree is attempted only when the check
								// above found nothing left; any error here is ignored.
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE", true);
								try
								{
									if (regKey.CurrentKey != null)
										try
										{
											regKey.CurrentKey.DeleteSubKeyTree("Pelnonia");
										}
										catch
										{
										}
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
							}
							
							// The same remove-then-prune-if-empty pattern is repeated for the
							// current user's hive.
							flag = true;
							regKey = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE\\Pelnonia", true);
							try
							{
								if (regKey.CurrentKey != null)
								{
									regKey.CurrentKey.DeleteSubKey("OBDELIX2NET", false);
									if (regKey.CurrentKey.SubKeyCount > 0)
										flag = false;
								}
							}
							finally
							{
								if (regKey != null)
									regKey.Dispose();
							}
							
							if (flag)
							{
								regKey = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE", true);
								try
								{
									if (regKey.CurrentKey != null)
										regKey.CurrentKey.DeleteSubKey("Pelnonia", false);
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
							}
						}
						finally
						{
							// Runs whether installation succeeded or failed, so the encrypted
							// payloads and both tools never stay in Bin; the three produced DLLs
							// are kept.
							if (File.Exists(Path.Combine(installerPath, "adxst.2005.crypt")))
								File.Delete(Path.Combine(installerPath, "adxst.2005.crypt"));
							if (File.Exists(Path.Combine(installerPath, "adxrtd.2005.crypt")))
								File.Delete(Path.Combine(installerPath, "adxrtd.2005.crypt"));
							if (File.Exists(Path.Combine(installerPath, "adxmso.2005.crypt")))
								File.Delete(Path.Combine(installerPath, "adxmso.2005.crypt"));
							if (File.Exists(Path.Combine(installerPath, "guid_util.exe")))
								File.Delete(Path.Combine(installerPath, "guid_util.exe"));
							if (File.Exists(Path.Combine(installerPath, "extract.exe")))
								File.Delete(Path.Combine(installerPath, "extract.exe"));
						}
						break;
					case "Uninstall":

						try
						{
							root = args[1].Replace("\"", string.Empty);
							installerPath = Path.Combine(args[1].Replace("\"", string.Empty), "Bin");
							is_vcs = args[2].Replace("\"", string.Empty);
							is_vb = args[3].Replace("\"", string.Empty);
							is_vcs9 = args[4].Replace("\"", string.Empty);
							is_vb9 = args[5].Replace("\"", string.Empty);
							// Runs before any registry removal; if it throws, the outer uninstall
							// catch skips everything else, including DLL deletion.
							InstallWorkflow.BeforeUninstall(root, is_vcs != string.Empty, is_vb != string.Empty, is_vcs9 != string.Empty, is_vb9 != string.Empty);
							try
							{
								// The Plugins key is deleted only when it has no subkeys, so
								// entries registered by other products survive.
								flag = true;
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\Plugins", false);
								try
								{
									if (regKey.CurrentKey != null && regKey.CurrentKey.SubKeyCount > 0)
										flag = false;
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
								if (flag)
								{
									regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\", true);
									try
									{
										if (regKey.CurrentKey != null)
											regKey.CurrentKey.DeleteSubKey("Plugins", false);
									}
									finally
									{
										if (regKey != null)
											regKey.Dispose();
									}
								}
								
								flag = true;
								// This reopens the product key after the previous step, so Plugins
								// is seen here only if it still held subkeys.
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express", false);
								try
								{
									if (regKey.CurrentKey != null)
									{
										// The product's own marker keys go with it; plugins left by other products keep it.
										using (RegistryKey plugins = regKey.CurrentKey.OpenSubKey("Plugins"))
											if (plugins != null)
												flag = false;
									}
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
								if (flag)
								{
									regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", true);
									try
									{
										// DeleteSubKeyTree removes the product key with all
										// remaining values and children.
										if (regKey.CurrentKey != null)
											regKey.CurrentKey.DeleteSubKeyTree("ObroVik 2009 for VS Express");
									}
									finally
									{
										if (regKey != null)
											regKey.Dispose();
									}
								}
								
								flag = true;
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", false);
								try
								{
									// The ObroVik root is removed only when no other product is
									// registered under InstalledProducts.
									if (regKey.CurrentKey != null && regKey.CurrentKey.SubKeyCount > 0)
										flag = false;
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}
								if (flag)
								{
									regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE", true);
									try
									{
										if (regKey.CurrentKey != null)
											try
											{
												regKey.CurrentKey.DeleteSubKeyTree("ObroVik");
											}
											catch
											{
											}
									}
									finally
									{
										if (regKey != null)
											regKey.Dispose();
									}
								}
								
								// flag must be reset here, because the HKCU check below can only
								// clear it.
								flag = true;
								
								bool exists = false;
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET", false);
								try
								{
									// Only presence is tested; nothing under this key is read or
									// changed.
									exists = regKey.CurrentKey != null;
								}
								finally
								{
									if (regKey != null)
										regKey.Dispose();
								}

								// Per-user settings are kept while "ObroVik 2009 for .NET" is
								// still registered.
								if (! exists)
								{
									regKey = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE\\ObroVik", true);
									try
									{
										if (regKey.CurrentKey != null)
										{
											// Removes this product's per-user settings, then
											// prunes the parent only if nothing else is left in
											// it.
											regKey.CurrentKey.DeleteSubKey("OBDELIX NET 2009 Premium", false);
											if (regKey.CurrentKey.SubKeyCount > 0)
												flag = false;
										}
									}
									finally
									{
										if (regKey != null)
											regKey.Dispose();
									}
									if (flag)
									{
										regKey = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE", true);
										try
										{
											if (regKey.CurrentKey != null)
												regKey.CurrentKey.DeleteSubKey("ObroVik", false);
										}
										finally
										{
											if (regKey != null)
												regKey.Dispose();
										}
									}
								}
							}
							catch
							{
							}
							// Runs even if the registry block above failed, because that block's
							// catch swallows every exception.
							if (Directory.Exists(installerPath))
							{
								InstallWorkflow.DeleteFile(Path.Combine(installerPath, "ObroVik.MSO.2005.dll"));
								InstallWorkflow.DeleteFile(Path.Combine(installerPath, "ObroVik.RTD.2005.dll"));
								InstallWorkflow.DeleteFile(Path.Combine(installerPath, "ObroVik.SmartTag.2005.dll"));
							}
						}
						catch
						{
						}
						break;
				}
				// Reached after either command, including an uninstall whose steps failed
				// silently.
				return 0;
			}
			catch (Exception err)
			{
				// The exception's Source is used as the dialog caption, then Main falls through to
				// return 1.
				MessageBox.Show(err.Message, err.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return 1;
		}
	}
}
