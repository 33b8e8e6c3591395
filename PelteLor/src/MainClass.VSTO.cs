using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;


using OBDELIXRegistry = ADXRegistry;

namespace PelteLor
{
	/// <summary>
	/// Only static Main does any work; this form is never created or shown.
	/// </summary>
	public class MainClass : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;

		public MainClass()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "MainClass";
			this.Text = "Form1";
		}
		#endregion

		/// <summary>
		/// Returns 0 on success and 1 after a failure that reaches the outer catch. An action other
		/// than Install or Uninstall does nothing and returns 0.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			try
			{
				System.String aPath = System.String.Empty;
				System.String aBinPath = System.String.Empty;			
				// With no arguments, args[0] throws, which is caught below and gives exit code 1.
				switch(args[0])	//Action is the first command line parameter
				{
					case "Install":
						#region Code to install your files
						try
						{
							// Quotes are removed from the install folder. The library goes into
							// its Bin subfolder.
							aPath = args[1].Replace("\"", System.String.Empty);
							aBinPath = System.IO.Path.Combine(args[1].Replace("\"", System.String.Empty), "Bin");
							args[2] = args[2].Replace("\"", System.String.Empty);

							// Marks the product key with VS2005 = 1. Uninstall removes this value
							// again.
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2007 for VSTO\\"))
							{
								if (key.CurrentKey != null)
									key.CurrentKey.SetValue("VS2005", 1);	
							}

							InstallWorkflow.ExtractResource("PelteLor.vstonet", "vsto", System.IO.Path.Combine(aBinPath, "ObroVik.VSTO.dll"));
							InstallWorkflow.AfterInstall(aPath, args[2]);


							//Check can I remove my registry keys before
							bool lAllSubkeysDeleted = true;

							// Removes the outdated VSTO entry. The ObroVik key above it goes only
							// when no other product subkey is left.
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts\\ObroVik", true))
							{
								if (key.CurrentKey != null)
								{
									key.CurrentKey.DeleteSubKey("VSTO", false);
									//if there are subkeys there then other products are installed.
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}

							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts", true))
								{
									if (key.CurrentKey != null)
										key.CurrentKey.DeleteSubKey("ObroVik", false);
								}
							}

							//Check can I remove my registry key
							lAllSubkeysDeleted = true;
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts", true))
							{
								if (key.CurrentKey != null)
								{
									// Matching names are collected first and deleted in a second
									// pass. A failed delete is ignored so the remaining ones still
									// go.
									ArrayList subkeyList = new ArrayList();
									System.String[] subkeys = key.CurrentKey.GetSubKeyNames();
									for(System.Int32 i=0;i<subkeys.Length; i++)
									{
										if (Globals.IndexOfOBDELIXString(subkeys[i], "ObroVik.VSTO") >= 0)
										{
											subkeyList.Add(subkeys[i]);
										}
									}
									for(System.Int32 i=0;i<subkeyList.Count;i++)
									{
										try 
										{
											key.CurrentKey.DeleteSubKeyTree((System.String)subkeyList[i]);
										}
										catch
										{
										}
									}

									//if there are subkeys there then other products are installed.
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}

							// This is also true when InstalledProducts is absent, so the whole
							// Pelnonia tree is removed then too.
							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE", true))
								{
									if (key.CurrentKey != null)
									{
										try
										{
											key.CurrentKey.DeleteSubKeyTree("Pelnonia");
										}
										catch
										{
										}
									}
								}
							}

							//Check can I remove my registry key
							lAllSubkeysDeleted = true;
							// The same cleanup is done for the current user's hive.
							using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE\\Pelnonia", true))
							{
								if (key.CurrentKey != null)
								{
									key.CurrentKey.DeleteSubKey("OBDELIX4VSTO", false);
									//if there are subkeys there then other products are installed.
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}
							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.OpenKey("SOFTWARE", true))
								{
									if (key.CurrentKey != null)
										key.CurrentKey.DeleteSubKey("Pelnonia", false);
								}
							}
						}
						finally
						{
						}
						#endregion
						// Install failures pass through the empty finally to the outer catch,
						// giving exit code 1.
						break;
					case "Uninstall":
						#region Code to remove your files
						// Every failure here is swallowed, including missing arguments, so
						// Uninstall always returns 0.
						try
						{
							aPath = args[1].Replace("\"", System.String.Empty);
							aBinPath = System.IO.Path.Combine(args[1].Replace("\"",System.String.Empty), "Bin");
							args[2] = args[2].Replace("\"", System.String.Empty);
							// Only Uninstall strips '#' from the second argument.
							args[2] = args[2].Replace("#", System.String.Empty);

							InstallWorkflow.BeforeUninstall(aPath, args[2]);

							bool lAllSubkeysDeleted = true;
							// Plugins is deleted only when no plugin subkeys remain.
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2007 for VSTO\\Plugins", false))
							{
								//if there are subkeys there then other products are installed.
								if (key.CurrentKey != null)
								{
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}

							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2007 for VSTO\\", true))
								{
									if (key.CurrentKey != null)
										key.CurrentKey.DeleteSubKey("Plugins", false);
								}
							}


							lAllSubkeysDeleted = true;
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2007 for VSTO", true))
							{
								if (key.CurrentKey != null)
								{
									key.CurrentKey.DeleteValue("VS2005", false);	
									//if there are subkeys there then other products are installed.
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}

							// Deleting the product key does not depend on any values it still
							// holds.
							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", true))
								{
									if (key.CurrentKey != null)
										key.CurrentKey.DeleteSubKey("ObroVik 2007 for VSTO", false);
								}
							}

							//Check can I remove my registry key
							lAllSubkeysDeleted = true;
							using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\", false))
							{
								//if there are subkeys there then other products are installed.
								if (key.CurrentKey != null)
								{
									if( key.CurrentKey.SubKeyCount > 0 )
										lAllSubkeysDeleted = false;
								}
							}

							// This also holds when InstalledProducts is missing, and then the
							// whole ObroVik tree is deleted.
							if( lAllSubkeysDeleted )
							{
								using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE", true))
								{
									if (key.CurrentKey != null)
									{
										try
										{
											key.CurrentKey.DeleteSubKeyTree("ObroVik");
										}
										catch
										{
										}
									}
								}
							}
						}
						catch
						{
						}
						#endregion
						break;
				}
			}
			catch(System.Exception ex)
			{
				// The error text is shown to the user before exit code 1 signals failure to setup.
				System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				return 1;
			}
			return 0;
		}
	}

}
