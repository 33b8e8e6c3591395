using System;
using System.Windows.Forms;

using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Collections;

namespace PelteLor
{
	#region  Extract.exe
	/// <summary>
	/// Flag values combine bitwise, so they must stay distinct powers of two.
	/// </summary>
	internal enum CREATE_ASM_NAME_OBJ_FLAGS
	{
		CANOF_PARSE_DISPLAY_NAME = 0x1,
		CANOF_SET_DEFAULT_VALUES = 0x2
	}
	
	internal enum ASM_NAME
	{
		/// <summary>
		/// Members take consecutive values from 0, so their order is the property ID passed to
		/// IAssemblyName.GetProperty and SetProperty; inserting or reordering a member shifts every
		/// ID after it.
		/// </summary>
		ASM_NAME_PUBLIC_KEY = 0,
		ASM_NAME_PUBLIC_KEY_TOKEN,
		ASM_NAME_HASH_VALUE,
		ASM_NAME_NAME,
		ASM_NAME_MAJOR_VERSION,
		ASM_NAME_MINOR_VERSION,
		ASM_NAME_BUILD_NUMBER,
		ASM_NAME_REVISION_NUMBER,
		ASM_NAME_CULTURE,
		ASM_NAME_PROCESSOR_ID_ARRAY,
		ASM_NAME_OSINFO_ARRAY,
		ASM_NAME_HASH_ALGID,
		ASM_NAME_ALIAS,
		ASM_NAME_CODEBASE_URL,
		ASM_NAME_CODEBASE_LASTMOD,
		ASM_NAME_NULL_PUBLIC_KEY,
		ASM_NAME_NULL_PUBLIC_KEY_TOKEN,
		ASM_NAME_CUSTOM,
		ASM_NAME_NULL_CUSTOM,
		ASM_NAME_MVID,
		ASM_NAME_MAX_PARAMS
	}
	
	internal enum ASM_CMP_FLAGS
	{
		ASM_CMPF_NAME = 0x1,
		ASM_CMPF_MAJOR_VERSION = 0x2,
		ASM_CMPF_MINOR_VERSION = 0x4,
		ASM_CMPF_BUILD_NUMBER = 0x8,
		ASM_CMPF_REVISION_NUMBER = 0x10,
		ASM_CMPF_PUBLIC_KEY_TOKEN = 0x20,
		ASM_CMPF_CULTURE = 0x40,
		ASM_CMPF_CUSTOM = 0x80,
		/// <summary>
		/// Combines the eight single-field flags, 0x01 through 0x80, giving 0xFF; ASM_CMPF_DEFAULT
		/// (0x100) is outside it.
		/// </summary>
		ASM_CMPF_ALL = (ASM_CMPF_NAME | ASM_CMPF_MAJOR_VERSION | ASM_CMPF_MINOR_VERSION | ASM_CMPF_BUILD_NUMBER | ASM_CMPF_REVISION_NUMBER | ASM_CMPF_PUBLIC_KEY_TOKEN | ASM_CMPF_CULTURE | ASM_CMPF_CUSTOM),
		ASM_CMPF_DEFAULT = 0x100
	}
	
	internal enum ASM_DISPLAY_FLAGS
	{
		ASM_DISPLAYF_VERSION = 0x01,
		ASM_DISPLAYF_CULTURE = 0x02,
		ASM_DISPLAYF_PUBLIC_KEY_TOKEN = 0x04,
		ASM_DISPLAYF_PUBLIC_KEY = 0x08,
		ASM_DISPLAYF_CUSTOM = 0x10,
		ASM_DISPLAYF_PROCESSORARCHITECTURE = 0x20,
		ASM_DISPLAYF_LANGUAGEID = 0x40
	}
	
	/// <summary>
	/// With InterfaceIsIUnknown, COM calls go by method position, so the declaration order here
	/// must match the native vtable; PreserveSig returns the HRESULT as an int instead of throwing.
	/// </summary>
	[ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), GuidAttribute("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
	internal interface IAssemblyName
	{
		[PreserveSig()]
		int SetProperty(uint PropertyId, /* in const void * */ IntPtr pvProperty, uint cbProperty);
		
		[PreserveSig()]
		int GetProperty(uint PropertyId, /* out void * */ out IntPtr pvProperty, ref uint pcbProperty);
		
		[PreserveSig()]
		int Finalize();
		
		[PreserveSig()]
		int GetDisplayName([MarshalAs(UnmanagedType.LPWStr)]out string szDisplayName, ref uint pccDisplayName, uint dwDisplayFlags);
		
		[PreserveSig()]
		int BindToObject(ref Guid refIID, IntPtr pUnkSink, IntPtr pUnkContext, [MarshalAs(UnmanagedType.LPWStr)]string szCodeBase, long llFlags, IntPtr pvReserved, uint cbReserved, out IntPtr ppv);
		
		[PreserveSig()]
		int GetName(ref uint lpcwBuffer, [MarshalAs(UnmanagedType.LPWStr)]out string pwzName);
		
		[PreserveSig()]
		int GetVersion(out uint pdwVersionHi, out uint pdwVersionLow);

		[PreserveSig()]
		int IsEqual([MarshalAs(UnmanagedType.Interface)]IAssemblyName pName, uint dwCmpFlags);

		[PreserveSig()]
		int Clone([MarshalAs(UnmanagedType.Interface)]out IAssemblyName pName);
	}
	
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), GuidAttribute("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
	internal interface IAssemblyCache
	{
		[PreserveSig()]
		int UninstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName, /* in const FUSION_INSTALL_REFERENCE * */ IntPtr pvReserved, out uint pulDisposition);

		[PreserveSig()]
		int QueryAssemblyInfo(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName, /* in ASSEMBLY_INFO * */ IntPtr pAsmInfo);
		
		[PreserveSig()]
		int CreateAssemblyCacheItem(uint dwFlags, IntPtr pvReserved, out /* IAssemblyCacheItem * */ IntPtr ppAsmItem, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName);

		[PreserveSig()]
		int CreateAssemblyScavenger(out Object ppAsmScavenger);

		[PreserveSig()]
		int InstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszManifestFilePath, /* in const FUSION_INSTALL_REFERENCE * */ IntPtr pvReserved);
	}
	
	[StructLayout(LayoutKind.Sequential)]
	internal struct ASSEMBLY_INFO
	{
		public uint cbAssemblyInfo;             // size of this structure for future expansion
		public uint dwAssemblyFlags;
		public ulong uliAssemblySizeInKB;
		[MarshalAs(UnmanagedType.LPWStr)]public string pszCurrentAssemblyPathBuf;
		public uint cchBuf;             // size of path buf.
	}
	
	internal struct FUSION_INSTALL_REFERENCE
	{
		public uint cbSize;
		public uint dwFlags;
		public Guid guidScheme;
		[MarshalAs(UnmanagedType.LPWStr)]public string szIdentifier;
		[MarshalAs(UnmanagedType.LPWStr)]public string szNonCannonicalData;
	}
	
	[ComImport()]
	[Guid("56B1A988-7C0C-4AA2-8639-C3EB5A90226F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInstallReferenceEnum
	{
		[PreserveSig()]
		int GetNextInstallReferenceItem([MarshalAs(UnmanagedType.Interface)]out IInstallReferenceItem ppRefItem, int dwFlags, IntPtr pvReserved);
	}

	[ComImport()]
	[Guid("582DAC66-E678-449f-ABA6-6FAAEC8A9394")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInstallReferenceItem
	{
		[PreserveSig()]
		int GetReference(out IntPtr ppRefData, uint dwFlags, IntPtr pvReserved);
	}

	[ComImport]
	[GuidAttribute("00020406-0000-0000-C000-000000000046")] 
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(false)]
	internal interface UCOMICreateITypeLib
	{
		/// <summary>
		/// Stub slots keep SaveAllChanges at its vtable position; they declare no parameters, so
		/// only SaveAllChanges may be called.
		/// </summary>
		void CreateTypeInfo(); // stub
		void SetName(); // stub
		void SetVersion(); // stub
		void SetGuid(); // stub
		void SetDocString(); // stub
		void SetHelpFileName(); // stub
		void SetHelpContext(); // stub
		void SetLcid(); // stub
		void SetLibFlags(); // stub
		void SaveAllChanges();
	}

	/// <summary>
	/// Wraps another exception without passing it to the base constructor, so the wrapped error is
	/// reachable only through AppException, not InnerException, and Message is the default text.
	/// </summary>
	internal class AccessDenideException : Exception
	{
		private Exception appException;
		
		public AccessDenideException(Exception err) : base()
		{
			appException = err;
		}
		
		public Exception AppException
		{
			get
			{
				return appException;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Main never creates this form; it only hosts the static entry point.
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
		/// Exit code is 1 only when an exception reaches the outer catch after the error box is
		/// shown; an unknown verb or any failure swallowed inside Uninstall still returns 0. No
		/// arguments at all makes args[0] throw, which also ends in exit code 1.
		/// </summary>
		[STAThread()]
		static int Main(string[] args)
		{
			try
			{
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
				switch (args[0])
				{
					case "Install":
						try
						{
							// Arguments arrive wrapped in quotes; they are stripped because a
							// quote is an invalid path character for Path.Combine. At least six
							// arguments are required, or indexing throws.
							root = args[1].Replace("\"", string.Empty);
							installerPath = Path.Combine(args[1].Replace("\"", string.Empty), "Bin");
							// An edition counts as present when its argument is non-empty after
							// stripping, so passing "" marks it absent.
							is_vcs = args[2].Replace("\"", string.Empty);
							is_vb = args[3].Replace("\"", string.Empty);
							is_vcs9 = args[4].Replace("\"", string.Empty);
							is_vb9 = args[5].Replace("\"", string.Empty);
							
							regKey = OBDELIXRegistry.LocalMachine.CreateKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\");
							
							try
							{
								if (regKey.CurrentKey != null)
								{
									// VS2005 is set when either 2005-era edition is present,
									// VS2008 when either 9 edition is; the per-edition values
									// follow.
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
							
							// Helpers and encrypted libraries are written into Bin first; the
							// finally block below deletes all of them whether or not the install
							// succeeds, leaving only the decrypted DLLs.
							InstallWorkflow.ExtractResource("PelteLor.encryptexe", "encrypt", Path.Combine(installerPath, "extract.exe"));
							InstallWorkflow.ExtractResource("PelteLor.guid_utilexe", "guid", Path.Combine(installerPath, "guid_util.exe"));
							InstallWorkflow.ExtractResource("PelteLor.msonet", "mso", Path.Combine(installerPath, "adxmso.2005.crypt"));
							InstallWorkflow.ExtractResource("PelteLor.rtdnet", "rtd", Path.Combine(installerPath, "adxrtd.2005.crypt"));
							InstallWorkflow.ExtractResource("PelteLor.stnet", "st", Path.Combine(installerPath, "adxst.2005.crypt"));
							
							if (! File.Exists(Path.Combine(installerPath, "extract.exe")))
								throw new ApplicationException("The extract.exe file doesn't exist in the target directory.");
							
							file = Path.Combine(installerPath, "adxmso.2005.crypt");
							destinationFile = Path.Combine(installerPath, "ObroVik.MSO.2005.dll");
							// Each library must decrypt, or the install stops here; extract.exe
							// takes a quoted source and a quoted destination.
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
							
							// Runs only after all three DLLs have been produced.
							InstallWorkflow.AfterInstall(root, is_vcs != string.Empty, is_vb != string.Empty, is_vcs9 != string.Empty, is_vb9 != string.Empty);
							
							try
							{
								file = Path.Combine(root, "Sources\\ObroVik .NET\\OBDELIXLib");
								// Source files are decrypted in place: the same path is given as
								// both input and output.
								for (i = 0; i < InstallWorkflow.msoSourceFiles.Length; i++)
								{
									destinationFile = Path.Combine(file, (string)InstallWorkflow.msoSourceFiles.GetValue(i));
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

								// guid_util.exe runs once per source folder; a trailing backslash
								// is appended because Path.Combine does not add one.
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
							
							// flag stays true only when the parent key is left without subkeys,
							// and only then is the parent removed.
							flag = true;
							regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts\\ObroVik", true);
							try
							{
								if (regKey.CurrentKey != null)
								{
									// DeleteSubKey with false ignores a missing key, but throws if
									// that key still has subkeys; the Install branch has no catch,
									// so that would end with exit code 1.
									regKey.CurrentKey.DeleteSubKey(".NET", false);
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
							
							flag = true;
							regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\Pelnonia\\InstalledProducts", true);
							try
							{
								if (regKey.CurrentKey != null)
								{
									ArrayList pelnoniaProducts;
									string[] keys;
									int j;
									
									// Matching names are gathered first and each tree is deleted
									// in its own try, so one failed deletion does not stop the
									// others.
									pelnoniaProducts = new ArrayList();
									keys = regKey.CurrentKey.GetSubKeyNames();
									for (i = 0; i < keys.Length; i++)
									{
										if (Globals.IndexOfOBDELIXString(keys[i], "ObroVik.MSO") >= 0 || Globals.IndexOfOBDELIXString(keys[i], "ObroVik.RTD") >= 0 || Globals.IndexOfOBDELIXString(keys[i], "ObroVik.SmartTag") >= 0)
											pelnoniaProducts.Add(keys[i]);
									}
									
									for (j = 0; j < pelnoniaProducts.Count; j++)
									{
										try
										{
											regKey.CurrentKey.DeleteSubKeyTree((string)pelnoniaProducts[j]);
										}
										catch
										{
										}
									}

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
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE", true);
								try
								{
									if (regKey.CurrentKey != null)
										try
										{
											// Removes the whole vendor tree once no products
											// remain under InstalledProducts.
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
							// Runs before any registry key is removed.
							InstallWorkflow.BeforeUninstall(root, is_vcs != string.Empty, is_vb != string.Empty, is_vcs9 != string.Empty, is_vb9 != string.Empty);
							try
							{
								flag = true;
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express\\Plugins", false);
								try
								{
									// Plugins is removed only when no plugin subkeys remain under
									// it.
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
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for VS Express", false);
								try
								{
									if (regKey.CurrentKey != null)
									{}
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
								
								flag = true;
								
								bool exists = false;
								regKey = OBDELIXRegistry.LocalMachine.OpenKey("SOFTWARE\\ObroVik\\InstalledProducts\\ObroVik 2009 for .NET", false);
								try
								{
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
							// Only the decrypted DLLs are deleted; the Bin folder itself is left
							// in place.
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
				return 0;
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, err.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return 1;
		}
	}
}
