using System;
using System.IO;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;

using OBDELIXRegistry = ADXRegistry;
using OBDELIXUninstaller = ADXUninstaller;

namespace PelteLor
{
	/// <summary>
	/// Every member is static and the constructor is empty, so an instance carries no state;
	/// callers use the static methods directly.
	/// </summary>
	internal class InstallWorkflow
	{
		/// <summary>
		/// Path relative to the install directory, inside the same Bin\Package\VS2005 tree that
		/// WizardRegistration loads the wizard assembly from, with an added 1033 subfolder.
		/// </summary>
		private const string resSubDir = @"Bin\Package\VS2005\1033\ObroVik.VSTOWizardUI.dll";

		/// <summary>
		/// PreserveSig = false makes the interop layer turn a failing HRESULT from oleaut32 into a
		/// thrown exception instead of returning it, so callers handle failure with try/catch
		/// rather than by checking a result.
		/// </summary>
		[DllImport("oleaut32.dll", CharSet=CharSet.Unicode, PreserveSig = false)]
		private static extern void RegisterTypeLib
			(	[MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.ITypeLib ptlib, 			
				[MarshalAs(UnmanagedType.LPWStr)] String szFullPath, 
				[MarshalAs(UnmanagedType.LPWStr)] String szHelpDir); 

		/// <summary>
		/// The invariant culture makes CompareOBDELIXStrings and IndexOfOBDELIXString give the same
		/// result whatever the culture of the machine running the installer.
		/// </summary>
		private static CultureInfo wizardLocalization = CultureInfo.InvariantCulture;
		/// <summary>
		/// Starts as an empty array rather than null, so any loop over it does nothing until
		/// something assigns a real list.
		/// </summary>
		public static string[] vstoSourceFiles = new string[0];

		public InstallWorkflow()
		{
		}

		/// <summary>
		/// Loads the object called name from the resource set whose base name is resource, in the
		/// assembly that defines MainClass, and writes its bytes to fileName. The cast requires the
		/// resource to be a byte array, and a value of any other type makes the cast throw before
		/// the file is opened.
		/// </summary>
		public static void ExtractResource(string resource, string name, string fileName)
		{
			FileStream stream = null;
			ResourceManager manager = new ResourceManager(resource, typeof(MainClass).Assembly);
			byte[] data = (byte[])manager.GetObject(name);
			try
			{
				// FileMode.Create truncates an existing file, so the written file holds exactly
				// the resource bytes and nothing from an earlier copy.
				stream = new FileStream(fileName, FileMode.Create);
				stream.Write(data, 0, data.Length);
			}
			finally
			{
				// Runs even when Write throws, so the file handle is released and a later delete
				// or retry on the same path is not blocked by this process.
				if (stream != null) stream.Close();

			}
		}
		/// <summary>
		/// Starts exeFile with commandLine in a hidden window and blocks until it exits. The exit
		/// code is not read, so the caller learns only whether starting the process threw, and that
		/// exception propagates after the finally block cleans up.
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
				// There is no timeout, so a child process that never exits holds the installer
				// here indefinitely.
				proc.WaitForExit();
			}
			finally 
			{ 
				if (proc != null)
				{
					// Close and Dispose release the process handle. The finally block makes this
					// happen even when Start throws, for example when exeFile does not exist.
					proc.Close();
					proc.Dispose();
				}
			} 

		}
		/// <summary>
		/// Case-insensitive equality under the invariant culture. For example, ("YES", "yes") gives
		/// true and ("1", "2") gives false. Two nulls compare equal, and null against "1" gives
		/// false.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if (string.Compare(str1, str2, true, wizardLocalization) == 0) return true;
			return false;
		}
		/// <summary>
		/// Returns the case-insensitive position of str in source, or -1 when it does not occur.
		/// For example, ("Foo.VSZ", "vsz") gives 4. DeleteVSDIR and EditVSDIR treat any result of 0
		/// or more as a match.
		/// </summary>
		public static int IndexOfOBDELIXString(string source, string str)
		{
			return wizardLocalization.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
		}
        /// <summary>
        /// Writes three ProgID keys, three CLSID entries and one type library entry, all pointing
        /// at ADXVSTOUtils.dll in binPath. Each entry is written only if its key does not already
        /// exist, so an existing registration is left untouched. The outer catch swallows
        /// everything, so a failure partway through keeps the keys already written and skips the
        /// rest. AfterInstall detects that case only later, when it tries to create
        /// WizardGenerator.
        /// </summary>
        private static void RegisterOBDELIXUtils(string binPath)
        {
            try
            {
                // The flag is reset to true before each of the seven check-then-create blocks.
                // Every block decides only from its own lookup.
                bool blnIsNotRegistered = true;
                // Opened read-only just to test whether the key exists. The code treats a null
                // CurrentKey as "key absent" throughout this file.
                OBDELIXRegistry obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.DTTools", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    // The handle is disposed before the same variable is reassigned to the created
                    // key, so at most one top-level key handle is open at a time.
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    // The ProgID key's CLSID subkey maps the name to a class GUID. That GUID has
                    // to match the CLSID block written further down for the same class, or lookup
                    // by ProgID will point at an entry that does not exist.
                    obdelixReg = OBDELIXRegistry.ClassesRoot.CreateKey(@"ADXVSTOUtils.DTTools");
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg = OBDELIXRegistry.CreateSubKey(obdelixReg, @"CLSID"))
                            {
                                if (obdelixSubReg.CurrentKey != null)
                                {
                                    // An empty value name sets the key's default value. All three
                                    // ProgID blocks store their GUID this way.
                                    obdelixSubReg.CurrentKey.SetValue(string.Empty, @"{B46C6CAA-9C85-4C8B-AFCA-B90F43DB91A7}");
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                // The same pattern repeats for the TemplateGenerator ProgID. Its GUID must equal
                // the one used in the TemplateGenerator CLSID block.
                blnIsNotRegistered = true;
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.TemplateGenerator", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    obdelixReg = OBDELIXRegistry.ClassesRoot.CreateKey(@"ADXVSTOUtils.TemplateGenerator");
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg = OBDELIXRegistry.CreateSubKey(obdelixReg, @"CLSID"))
                            {
                                if (obdelixSubReg.CurrentKey != null)
                                {
                                    obdelixSubReg.CurrentKey.SetValue(string.Empty, @"{2F856BCA-3CBB-4F61-AADB-D8F52A7DBCB9}");
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                // WizardGenerator is the ProgID that AfterInstall activates right after this
                // method returns, so this block and its CLSID block must both succeed for
                // installation to continue.
                blnIsNotRegistered = true;
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.WizardGenerator", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    obdelixReg = OBDELIXRegistry.ClassesRoot.CreateKey(@"ADXVSTOUtils.WizardGenerator");
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg = OBDELIXRegistry.CreateSubKey(obdelixReg, @"CLSID"))
                            {
                                if (obdelixSubReg.CurrentKey != null)
                                {
                                    obdelixSubReg.CurrentKey.SetValue(string.Empty, @"{40AC7AA8-8FB3-467E-A6FB-466866071F1D}");
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                blnIsNotRegistered = true;
                // The CLSID entry is checked on its own, separately from the ProgID. A machine
                // that already has the ProgID but not the class entry still gets the class entry
                // written.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{B46C6CAA-9C85-4C8B-AFCA-B90F43DB91A7}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    // The CLSID root is opened for writing because the class subkey is created
                    // beneath it, not by a full path from ClassesRoot.
                    obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg1 = OBDELIXRegistry.CreateSubKey(obdelixReg, @"{B46C6CAA-9C85-4C8B-AFCA-B90F43DB91A7}"))
                            {
                                if (obdelixSubReg1.CurrentKey != null)
                                {
                                    obdelixSubReg1.CurrentKey.SetValue(string.Empty, @"DTTools Object");
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"InprocServer32"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            // The InprocServer32 default value is the full DLL
                                            // path, so an install folder of X gives
                                            // X\Bin\ADXVSTOUtils.dll. Apartment is written as the
                                            // threading model, and all three classes share this
                                            // same DLL.
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, Path.Combine(binPath, "ADXVSTOUtils.dll"));
                                            obdelixSubReg2.CurrentKey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"ProgID"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"ADXVSTOUtils.DTTools");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"TypeLib"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            // Points the class at the type library GUID that is
                                            // registered in the last block of this method.
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"{D31813BD-46A4-4819-90A9-510D31FD194D}");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"Version"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            // The version "1.0" matches the 1.0 subkey created
                                            // under the type library entry.
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"1.0");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                blnIsNotRegistered = true;
                // The same class layout is written for WizardGenerator. Only the GUID, the
                // description and the ProgID differ from the DTTools block.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{40AC7AA8-8FB3-467E-A6FB-466866071F1D}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg1 = OBDELIXRegistry.CreateSubKey(obdelixReg, @"{40AC7AA8-8FB3-467E-A6FB-466866071F1D}"))
                            {
                                if (obdelixSubReg1.CurrentKey != null)
                                {
                                    obdelixSubReg1.CurrentKey.SetValue(string.Empty, @"WizardGenerator Object");
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"InprocServer32"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, Path.Combine(binPath, "ADXVSTOUtils.dll"));
                                            obdelixSubReg2.CurrentKey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"ProgID"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"ADXVSTOUtils.WizardGenerator");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"TypeLib"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"{D31813BD-46A4-4819-90A9-510D31FD194D}");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"Version"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"1.0");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                blnIsNotRegistered = true;
                // The same class layout is written for TemplateGenerator, using the GUID that its
                // ProgID block above refers to.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{2F856BCA-3CBB-4F61-AADB-D8F52A7DBCB9}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg1 = OBDELIXRegistry.CreateSubKey(obdelixReg, @"{2F856BCA-3CBB-4F61-AADB-D8F52A7DBCB9}"))
                            {
                                if (obdelixSubReg1.CurrentKey != null)
                                {
                                    obdelixSubReg1.CurrentKey.SetValue(string.Empty, @"TemplateGenerator Object");
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"InprocServer32"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, Path.Combine(binPath, "ADXVSTOUtils.dll"));
                                            obdelixSubReg2.CurrentKey.SetValue("ThreadingModel", "Apartment");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"ProgID"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"ADXVSTOUtils.TemplateGenerator");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"TypeLib"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"{D31813BD-46A4-4819-90A9-510D31FD194D}");
                                        }
                                    }
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"Version"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"1.0");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }
                }

                blnIsNotRegistered = true;
                // Writes the type library in the standard COM layout: TypeLib\{guid}\1.0 holds the
                // name, and its subkeys 0\win32, FLAGS and HELPDIR hold the DLL path, 0 and the
                // folder.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"TypeLib\{D31813BD-46A4-4819-90A9-510D31FD194D}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsNotRegistered = false;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsNotRegistered)
                {
                    obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"TypeLib", true);
                    try
                    {
                        if (obdelixReg.CurrentKey != null)
                        {
                            using (OBDELIXRegistry obdelixSubReg1 = OBDELIXRegistry.CreateSubKey(obdelixReg, @"{D31813BD-46A4-4819-90A9-510D31FD194D}"))
                            {
                                if (obdelixSubReg1.CurrentKey != null)
                                {
                                    using (OBDELIXRegistry obdelixSubReg2 = OBDELIXRegistry.CreateSubKey(obdelixSubReg1, @"1.0"))
                                    {
                                        if (obdelixSubReg2.CurrentKey != null)
                                        {
                                            obdelixSubReg2.CurrentKey.SetValue(string.Empty, @"ADXVSTOUtils Library");
                                            // The 0 subkey is the locale level of the type library
                                            // layout, and its win32 child holds the path for
                                            // 32-bit loading.
                                            using (OBDELIXRegistry obdelixSubReg3 = OBDELIXRegistry.CreateSubKey(obdelixSubReg2, @"0"))
                                            {
                                                if (obdelixSubReg3.CurrentKey != null)
                                                {
                                                    using (OBDELIXRegistry obdelixSubReg4 = OBDELIXRegistry.CreateSubKey(obdelixSubReg3, @"win32"))
                                                    {
                                                        if (obdelixSubReg4.CurrentKey != null)
                                                        {
                                                            obdelixSubReg4.CurrentKey.SetValue(string.Empty, Path.Combine(binPath, "ADXVSTOUtils.dll"));
                                                        }
                                                    }
                                                }
                                            }
                                            using (OBDELIXRegistry obdelixSubReg3 = OBDELIXRegistry.CreateSubKey(obdelixSubReg2, @"FLAGS"))
                                            {
                                                if (obdelixSubReg3.CurrentKey != null)
                                                {
                                                    obdelixSubReg3.CurrentKey.SetValue(string.Empty, @"0");
                                                }
                                            }
                                            using (OBDELIXRegistry obdelixSubReg3 = OBDELIXRegistry.CreateSubKey(obdelixSubReg2, @"HELPDIR"))
                                            {
                                                if (obdelixSubReg3.CurrentKey != null)
                                                {
                                                    // A backslash is appended, so a binPath of X\Bin is
                                                    // stored as X\Bin\.
                                                    obdelixSubReg3.CurrentKey.SetValue(string.Empty, binPath + "\\");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (obdelixReg != null) obdelixReg.Dispose();
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Removes the same keys RegisterOBDELIXUtils writes; each deletion is checked and guarded
        /// on its own so one missing or locked key does not stop the others.
        /// </summary>
        private static void UnregisterOBDELIXUtils()
        {
            try
            {
                bool blnIsRegistered = false;
                // Each of the seven removals first tests for the key read-only, and deletes only
                // when the key is present.
                OBDELIXRegistry obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.DTTools", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        // ProgID keys are deleted through Microsoft.Win32.Registry.ClassesRoot
                        // directly, while the CLSID and TypeLib entries below go through a
                        // writable parent opened with the wrapper. DeleteSubKeyTree also removes
                        // the CLSID subkey under the ProgID.
                        Registry.ClassesRoot.DeleteSubKeyTree(@"ADXVSTOUtils.DTTools");
                    }
                    catch
                    {
                    }

                }

                blnIsRegistered = false;
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.TemplateGenerator", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(@"ADXVSTOUtils.TemplateGenerator");
                    }
                    catch
                    {
                    }

                }

                blnIsRegistered = false;
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"ADXVSTOUtils.WizardGenerator", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(@"ADXVSTOUtils.WizardGenerator");
                    }
                    catch
                    {
                    }

                }

                blnIsRegistered = false;
                // The class entries are removed independently of their ProgIDs, so a partly
                // registered machine is still cleaned up.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{B46C6CAA-9C85-4C8B-AFCA-B90F43DB91A7}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        // The CLSID parent is opened writable because deleting a subkey needs
                        // write access to its parent. The inner catch covers the delete, and the
                        // outer catch covers the open.
                        obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
                        try
                        {
                            if (obdelixReg.CurrentKey != null)
                            {
                                try
                                {
                                    obdelixReg.CurrentKey.DeleteSubKeyTree(@"{B46C6CAA-9C85-4C8B-AFCA-B90F43DB91A7}");
                                }
                                catch
                                {
                                }
                            }
                        }
                        finally
                        {
                            if (obdelixReg != null) obdelixReg.Dispose();
                        }
                    }
                    catch
                    {
                    }

                }

                blnIsRegistered = false;
                // The same guarded removal is done for the TemplateGenerator class entry.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{2F856BCA-3CBB-4F61-AADB-D8F52A7DBCB9}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
					try
					{
						obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
						try
						{
							if (obdelixReg.CurrentKey != null)
							{
								try
								{
									obdelixReg.CurrentKey.DeleteSubKeyTree(@"{2F856BCA-3CBB-4F61-AADB-D8F52A7DBCB9}");
								}
								catch
								{
								}
							}
						}
						finally
						{
							if (obdelixReg != null) obdelixReg.Dispose();
						}
					}
					catch
					{
					}

                }

                blnIsRegistered = false;
                // The same guarded removal is done for the WizardGenerator class entry.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{40AC7AA8-8FB3-467E-A6FB-466866071F1D}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
                        try
                        {
                            if (obdelixReg.CurrentKey != null)
                            {
                                try
                                {
                                    obdelixReg.CurrentKey.DeleteSubKeyTree(@"{40AC7AA8-8FB3-467E-A6FB-466866071F1D}");
                                }
                                catch
                                {
                                }
                            }
                        }
                        finally
                        {
                            if (obdelixReg != null) obdelixReg.Dispose();
                        }
                    }
                    catch
                    {
                    }

                }

                blnIsRegistered = false;
                // Deleting the type library GUID key removes every version and locale beneath it,
                // not just the 1.0 entry this installer writes.
                obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"TypeLib\{D31813BD-46A4-4819-90A9-510D31FD194D}", false);
                try
                {
                    if (obdelixReg.CurrentKey != null)
                    {
                        blnIsRegistered = true;
                    }
                }
                finally
                {
                    if (obdelixReg != null) obdelixReg.Dispose();
                }

                if (blnIsRegistered)
                {
                    try
                    {
                        obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"TypeLib", true);
                        try
                        {
                            if (obdelixReg.CurrentKey != null)
                            {
                                try
                                {
                                    obdelixReg.CurrentKey.DeleteSubKeyTree(@"{D31813BD-46A4-4819-90A9-510D31FD194D}");
                                }
                                catch
                                {
                                }
                            }
                        }
                        finally
                        {
                            if (obdelixReg != null) obdelixReg.Dispose();
                        }
                    }
                    catch
                    {
                    }

                }
            }
            catch
            {
            }
        }
		/// <summary>
		/// Runs the uninstall in a fixed order. It first waits until Visual Studio 8.0 is closed,
		/// because the registry, the assemblies and the template files are removed afterwards. Then
		/// it unregisters the COM helper, uninstalls the add-in and wizard assemblies, reruns
		/// devenv /setup, and deletes the files. installPath is the root whose Bin folder holds the
		/// binaries. A vstudio80 value of "1" turns on the Visual Studio 8.0 specific steps.
		/// </summary>
		public static void BeforeUninstall(string installPath, string vstudio80)
		{
			string vs80InstallDir = String.Empty;

			// Get working dir
			// ===================
			string workDir = Path.Combine(installPath, "Bin");

			// check VS.NET running 
			//======================
			object vs = null;
			try
			{
				// GetActiveObject looks up a running instance by ProgID and throws when none is
				// registered. The empty catch turns that into vs staying null, meaning no instance
				// is running.
				vs = Marshal.GetActiveObject("VisualStudio.DTE.8.0");
			}
			catch
			{
			}

			// Loops until no instance is found. Each round releases the COM reference before
			// prompting, so the uninstaller holds no reference to the instance while the user
			// closes it.
			while (vs != null)
			{
				Marshal.ReleaseComObject(vs);
                if(MessageBox.Show("You have Visual Studio .NET running at the moment. Please close the application.", 
					"ObroVik for VSTO", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
				{
					// Cancel aborts with an exception that reaches the caller. Nothing has been
					// removed yet at this point, so the machine is left as it was.
					throw new System.ApplicationException("The uninstallation process has been canceled."); 
				}
				vs = null;
				try
				{
					vs = Marshal.GetActiveObject("VisualStudio.DTE.8.0");
				}
				catch
				{
				}
			}

            // Runs only after Visual Studio is closed. Unregistration swallows its own failures,
            // so the steps below always run.
            UnregisterOBDELIXUtils();

			// VSTO uninstallation
			//======================
			try
			{
				// Each uninstall call is wrapped on its own, so a failure for the add-in assembly
				// does not skip the wizard assembly. The paths match the ones AssemblyRegistration
				// and WizardRegistration loaded from.
				OBDELIXUninstaller.AssemblyUninstall(Path.Combine(workDir, "ObroVik.VSTO.dll"));
			}
			catch
			{
			}
			try
			{
				OBDELIXUninstaller.WizardUninstall(Path.Combine(workDir, @"Package\VS2005\ObroVik.VSTOWizard.dll"));
			}
			catch
			{
			}

			// Additional uninstallation
			//==========================
			if( (CompareOBDELIXStrings(vstudio80, "1")))
			{
				// devenv.exe /setup is rerun only when the flag is "1" and the registry gives a
				// non-empty install folder containing devenv.exe. It runs hidden and the
				// uninstaller waits for it, so it finishes before the template files are deleted.
				if(CheckInstalledVSVersion("8.0", ref vs80InstallDir))
				{
					if(vs80InstallDir != string.Empty)
					{
						string exeFile = Path.Combine(vs80InstallDir, "devenv.exe");
						if(File.Exists(exeFile))
						{
							try
							{
								Process proc = new Process(); 
								proc.StartInfo.FileName = exeFile; 
								proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; 
								proc.StartInfo.Arguments = "/setup";
								proc.Start();
								proc.WaitForExit();
							}
							catch
							{
							}
						}
					}
				}
			}

			// Cleaning
			//=========
			if(Directory.Exists(workDir))
			{
				// Removes the add-in assembly file from Bin. DeleteFile ignores the case where the
				// file is absent or locked.
				DeleteFile(Path.Combine(workDir, @"ObroVik.VSTO.dll"));
			}

			// Get Install versions
			//=====================
			string installVersions = string.Empty;
			// Only "8.0" can be chosen here. The split and loop also accept a semicolon list such
			// as "7.1;8.0", which is the format GetInstalledVSVersions builds.
			if(CompareOBDELIXStrings(vstudio80, "1"))
			{
				installVersions = "8.0";
			}

			if(installVersions != string.Empty)
			{
				string[] fields = installVersions.Split(';');
				for(int i = 0; i < fields.Length; i++)
				{
					string installDir = "";
					string visualStudioVersion = fields[i];
					// Skips any version whose registry key has no non-empty InstallDir, so an
					// uninstalled Visual Studio version is not touched.
					if(!CheckInstalledVSVersion(visualStudioVersion, ref installDir))
					{
						continue;
					}

					// get VstdProject.Item templates path
					string vcsharpPath = GetVCShartItemsTemplatesPath(visualStudioVersion);
					string vbPath	   = GetVBItemsTemplatesPath(visualStudioVersion);

					// delete VSZ and VSDIR files
					if(vcsharpPath != string.Empty)
					{
						// These names must stay in step with the files AfterInstall renders. A
						// file written there but not listed here would be left behind after
						// uninstall.
						DeleteFile(Path.Combine(vcsharpPath, @"ADXVSTOModuleWiz.vsz"));
						DeleteFile(Path.Combine(vcsharpPath, @"ADXVSTOOlOptionsPageWiz.vsz"));
						DeleteFile(Path.Combine(vcsharpPath, @"ADXVSTOOlItemsEventsWiz.vsz"));
						DeleteFile(Path.Combine(vcsharpPath, @"ADXVSTOOlFoldersEventsWiz.vsz"));
						DeleteFile(Path.Combine(vcsharpPath, @"ADXVSTOOlItemEventsWiz.vsz"));
						DeleteFile(Path.Combine(vcsharpPath, @"CSharpADXVSTOItems.vsdir"));
						// The Modules and Outlook subfolders are deleted with their contents,
						// along with the modules.vsdir and outlook.vsdir files written into them.
						// The items .vsdir file is deleted next, and the parent folder last.
						DeleteDirectory(Path.Combine(vcsharpPath, @"ObroVikVSTOItems\Modules"), true);
						DeleteDirectory(Path.Combine(vcsharpPath, @"ObroVikVSTOItems\Outlook"), true);
						DeleteFile(Path.Combine(vcsharpPath, @"ObroVikVSTOItems\ObroVikVSTOItems.vsdir"));
						// A non-forced delete removes the folder only when it holds no files
						// directly, so a folder that still contains files stays in place.
						// Subfolders alone do not block the delete.
						DeleteDirectory(Path.Combine(vcsharpPath, @"ObroVikVSTOItems"), false);
					}
					if(vbPath != string.Empty)
					{
						DeleteFile(Path.Combine(vbPath, @"ADXVSTOModuleWiz.vsz"));
						DeleteFile(Path.Combine(vbPath, @"ADXVSTOOlOptionsPageWiz.vsz"));
						DeleteFile(Path.Combine(vbPath, @"ADXVSTOOlItemsEventsWiz.vsz"));
						DeleteFile(Path.Combine(vbPath, @"ADXVSTOOlFoldersEventsWiz.vsz"));
						DeleteFile(Path.Combine(vbPath, @"ADXVSTOOlItemEventsWiz.vsz"));
						DeleteFile(Path.Combine(vbPath, @"vbprojectADXVSTOitems.vsdir"));
						DeleteDirectory(Path.Combine(vbPath, @"ObroVikVSTOItems\Modules"), true);
						DeleteDirectory(Path.Combine(vbPath, @"ObroVikVSTOItems\Outlook"), true);
						DeleteFile(Path.Combine(vbPath, @"ObroVikVSTOItems\ObroVikVSTOItems.vsdir"));
						DeleteDirectory(Path.Combine(vbPath, @"ObroVikVSTOItems"), false);
					}
				}
			}
		}

		/// <summary>
		/// Runs the install in a fixed order. It registers the COM helper, creates WizardGenerator
		/// and requires it to report Activated, and renders wizard files for each selected Visual
		/// Studio version. It then releases the object, registers the add-in assembly and the
		/// wizard assembly, and reruns devenv /setup. A failed activation throws before any file or
		/// assembly is touched.
		/// </summary>
		public static void AfterInstall(string installPath, string vstudio80)
		{
			string workDir = Path.Combine(installPath, "Bin");

            // Register ADXVSTOUtils.dll
            // =========================
            RegisterOBDELIXUtils(workDir);

			// Check the library activation
			//=============================
			object obj = null;
			// Passing true makes an unknown ProgID throw instead of returning null, so a failed or
			// skipped RegisterOBDELIXUtils surfaces here as an exception rather than as a null
			// reference later.
			Type progType = ComActivator.GetTypeFromProgID("ADXVSTOUtils.WizardGenerator", true);
			// The object is driven through late-bound InvokeMember calls, so the method names
			// IsRegistered and GetItemData are checked only at run time.
			obj = Activator.CreateInstance(progType);
			// The result is converted to an int and compared with
			// WizardRegistrationStatus.Activated. Any other value shows an error and throws, which
			// ends AfterInstall before rendering or registration.
			if(Convert.ToInt32(obj.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, obj, null)) != (int)WizardRegistrationStatus.Activated)
			{
				MessageBox.Show("ObroVik library is not activated!", "ObroVik for VSTO", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new Exception("ObroVik library is not activated!");
			}
			
			// Get Install versions
			//=====================
			string installVersions = string.Empty;
			// The same single-version selection as in BeforeUninstall, so install and uninstall
			// act on the same template folders.
			if(CompareOBDELIXStrings(vstudio80, "1"))
			{
				installVersions = "8.0";
			}
			
			if(installVersions != string.Empty)
			{
				string[] fields = installVersions.Split(';');
				for(int i = 0; i < fields.Length; i++)
				{
					string installDir = "";
					string visualStudioVersion = fields[i];
					if(!CheckInstalledVSVersion(visualStudioVersion, ref installDir))
					{
						continue;
					}

					// get VstdProject.Item templates path
					string vcsharpPath		= GetVCShartItemsTemplatesPath(visualStudioVersion);
					string vbPath			= GetVBItemsTemplatesPath(visualStudioVersion);

					// RENDER VSZ & VSDIR files
					byte[] bytes			= GuidList.guidOBDELIXPackagePkg.ToByteArray();
					bytes[15]++;

					// This ID is written in braces and upper case, through ToString("B") and
					// ToUpperOBDELIXString, into each .vsdir file.
					Guid idGuid				= new Guid(bytes);
					string newFile			= string.Empty;

					if(vcsharpPath != string.Empty)
					{
						// GetItemData(kind, 0) returns the whole text of one wizard file, with its
						// lines separated by ';'. Convert.ToString turns a null result into an
						// empty string, so both null and empty skip that file.
						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlAssemblyWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vcsharpPath, @"ADXVSTOModuleWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlOptionsPageWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vcsharpPath, @"ADXVSTOOlOptionsPageWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlItemsEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vcsharpPath, @"ADXVSTOOlItemsEventsWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlFoldersEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vcsharpPath, @"ADXVSTOOlFoldersEventsWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlItemEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vcsharpPath, @"ADXVSTOOlItemEventsWiz.vsz"), new string[] {}, new string[] {});

						// In .vsdir text, %SAFE_EXT% becomes "cs" here and "vb" in the VB branch,
						// and %RESOURCES% becomes the derived ID. Plain .vsz files get no
						// substitution, because RenderFile is given empty arrays for them.
						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "cs");
							RenderFile(newFile, Path.Combine(vcsharpPath, @"CSharpADXVSTOItems.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpItemWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "cs");
							// Files under ObroVikVSTOItems and its Modules and Outlook subfolders
							// are written after RenderFile creates any folders that do not exist
							// yet.
							RenderFile(newFile, Path.Combine(vcsharpPath, @"ObroVikVSTOItems\ObroVikVSTOItems.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.ModuleWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "cs");
							RenderFile(newFile, Path.Combine(vcsharpPath, @"ObroVikVSTOItems\Modules\modules.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.OutlookWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "cs");
							RenderFile(newFile, Path.Combine(vcsharpPath, @"ObroVikVSTOItems\Outlook\outlook.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}
					}

					if(vbPath != string.Empty)
					{
						// The VB folder receives .vsz files from the same GetItemData kinds as the
						// C# folder. Only the .vsdir files differ, by the "vb" extension and the
						// name of the root .vsdir file.
						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlAssemblyWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vbPath, @"ADXVSTOModuleWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlOptionsPageWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vbPath, @"ADXVSTOOlOptionsPageWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlItemsEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vbPath, @"ADXVSTOOlItemsEventsWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlFoldersEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vbPath, @"ADXVSTOOlFoldersEventsWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpOlItemEventsWizard, 0}));
						if(newFile != string.Empty)	RenderFile(newFile, Path.Combine(vbPath, @"ADXVSTOOlItemEventsWiz.vsz"), new string[] {}, new string[] {});

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "vb");
							RenderFile(newFile, Path.Combine(vbPath, @"vbprojectADXVSTOitems.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.CsharpItemWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "vb");
							RenderFile(newFile, Path.Combine(vbPath, @"ObroVikVSTOItems\ObroVikVSTOItems.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.ModuleWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "vb");
							RenderFile(newFile, Path.Combine(vbPath, @"ObroVikVSTOItems\Modules\modules.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}

						newFile					= Convert.ToString(obj.GetType().InvokeMember("GetItemData", BindingFlags.InvokeMethod, null, obj, new object[] {(int)WizardPackageWeight.OutlookWizardSet, 0}));
						if(newFile != string.Empty)
						{
							newFile					= newFile.Replace("%SAFE_EXT%", "vb");
							RenderFile(newFile, Path.Combine(vbPath, @"ObroVikVSTOItems\Outlook\outlook.vsdir"), new string[] {"%RESOURCES%"}, new string[] {Globals.ToUpperOBDELIXString(idGuid.ToString("B"))});
						}
					}
				}
			}

			// RELEASE Wizard Add-in
			//======================
			if (obj != null)
				Marshal.ReleaseComObject(obj);

			// Assembly registration comes after the COM object is released. The add-in assembly is
			// registered from Bin, and the wizard assembly from Bin\Package\VS2005. Neither call
			// catches, so a load failure reaches the caller after the wizard files are already
			// rendered.
			AssemblyRegistration(installPath, @"ObroVik.VSTO");
            WizardRegistration(installPath, @"ObroVik.VSTOWizard");
			
			if(CompareOBDELIXStrings(vstudio80, "1"))
			{
				try
				{
					// Reads InstallDir from the 8.0 key directly, with the same result
					// CheckInstalledVSVersion would give, then runs devenv /setup hidden and
					// waits, just as BeforeUninstall does.
					using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\Microsoft\VisualStudio\8.0", false))
					{
						if(obdelixReg0.CurrentKey != null)
						{
							string installDir = (string)obdelixReg0.CurrentKey.GetValue("InstallDir", string.Empty);
							if(installDir != string.Empty)
							{
								string exeFile = Path.Combine(installDir, @"devenv.exe");
								if(File.Exists(exeFile))
								{
									try
									{
										Process proc = new Process(); 
										proc.StartInfo.FileName = exeFile; 
										proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; 
										proc.StartInfo.Arguments = "/setup";
										proc.Start();
										proc.WaitForExit();
									}
									catch
									{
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

        public static void DeleteFile(string fileName)
		{
			if(File.Exists(@fileName))
			{
				try
				{
					File.Delete(@fileName);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// With force set, the folder and everything in it are deleted. Without force, it is
		/// deleted only when it has no files directly inside, and then still recursively. For
		/// example, a folder holding only an empty subfolder is removed together with that
		/// subfolder.
		/// </summary>
		public static void DeleteDirectory(string dirPath, bool force)
		{
			if (!Directory.Exists(dirPath)) return;
			try
			{
				if (force) Directory.Delete(dirPath, true);
				else if (Directory.GetFiles(dirPath).Length == 0) Directory.Delete(dirPath, true);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Rewrites vsFile without blank lines and without any line containing one of the criteria,
		/// matched case-insensitively. The output goes first to a temporary file and is copied back
		/// only when at least one line survives. If nothing survives, the original file is left
		/// unchanged.
		/// </summary>
		private static void DeleteVSDIR(string vsFile, string[] criteria)
		{
			FileStream fs			= null;
			FileStream fsTemp		= null;
			StreamReader rs			= null;
			StreamWriter ws			= null;

			if(File.Exists(vsFile))
			{
				fs						= new FileStream(vsFile, FileMode.Open, FileAccess.Read);
				string fileName			= Path.GetFileName(vsFile);
				// The temporary file sits beside the original with a tmp prefix, so a folder F
				// holding a.vsdir gets F\tmpa.vsdir.
				fileName				= Path.GetDirectoryName(vsFile) + "\\tmp" + fileName;
				fsTemp					= new FileStream(fileName, FileMode.Create, FileAccess.Write);
				if(fs != null && fsTemp != null)
				{
					string sVsdir			= "";
					string fileStr			= "";
					bool success			= false;

					rs						= new StreamReader(fs);
					ws						= new StreamWriter(fsTemp);
					if(rs != null && ws != null)
					{
						rs.BaseStream.Seek(0, SeekOrigin.Begin);
						// Peek returns -1 at end of input, so every line is read, including a
						// final line without a newline.
						while(rs.Peek() > -1)
						{
							fileStr					= rs.ReadLine();
							bool blnDelete			= false;
							for(int i=0; i < criteria.Length; i++)
							{
								if(IndexOfOBDELIXString(fileStr, criteria[i]) >= 0)
								{
									blnDelete		= true;
									break;
								}
							}
							// A line is kept only if it matches no criterion and is not made of
							// whitespace alone.
							if(!(blnDelete || fileStr.Trim() == string.Empty))
							{
								sVsdir		   += fileStr;
								// A newline is added only while more input remains. For input A,
								// then a removed line B, the output is "A" followed by a newline,
								// because B was still unread when A was kept.
								if(rs.Peek() > -1) sVsdir += ws.NewLine;
							}
						}
						if(sVsdir != string.Empty)
						{
							ws.Write(sVsdir);
							success				   = true;
						}

						rs.Close();
						ws.Close();
					}
					
					fs.Close();
					fsTemp.Close();
					
					if(success)
					{
						// The original is overwritten with the filtered copy. A failure to delete
						// the temporary file afterwards is ignored.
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
		/// Replaces each template[i] with value[i] for every index of value, so template needs at
		/// least as many entries as value. It then writes each ';'-separated field of data as its
		/// own line in newName. For example, "a;b" gives two lines, a and b. It returns newName, or
		/// "" when data is empty.
		/// </summary>
		private static string RenderFile(string data, string newName, string[] template, string[] value)
		{
			FileStream fs			= null;
			StreamWriter ws			= null;
			
			if(data != string.Empty)
			{
				for(int i=0; i < value.Length; i++)
				{
					data					= data.Replace(template[i], value[i]);
				}
				// Creates any folders along the path that do not exist yet, such as the
				// ObroVikVSTOItems\Modules level below a template folder.
				if(!Directory.Exists(Path.GetDirectoryName(newName))) Directory.CreateDirectory(Path.GetDirectoryName(newName));
				// FileMode.Create overwrites an existing file, so reinstalling replaces earlier
				// wizard files instead of appending to them.
				fs						= new FileStream(newName, FileMode.Create, FileAccess.Write);
				if(fs != null) 
				{
					ws						= new StreamWriter(fs);
					if(ws != null) 
					{
						string[] fields			= data.Split(';');
						for(int i=0; i < fields.Length; i++) ws.WriteLine(fields[i]);
						ws.Close();
					}
					fs.Close();
					return newName;
				}
			}
			return "";
		}
		
		/// <summary>
		/// Like DeleteVSDIR, this keeps only non-blank lines that match no criterion. It then
		/// always appends the ';'-separated fields of data, with template replaced by value, and
		/// always copies the result back. When the criteria match the appended lines, rerunning it
		/// leaves one copy of them instead of a duplicate.
		/// </summary>
		private static void EditVSDIR(string data, string vsFile, string template, string value, string[] criteria)
		{
			FileStream fs				= null;
			FileStream fsTemp			= null;
			StreamReader rs				= null;
			StreamWriter ws				= null;

			if(File.Exists(vsFile))
			{
				fs							= new FileStream(vsFile, FileMode.Open, FileAccess.Read);
				string fileName				= Path.GetFileName(vsFile);
				fileName					= Path.GetDirectoryName(vsFile) + "\\tmp" + fileName;
				fsTemp						= new FileStream(fileName, FileMode.Create, FileAccess.Write);
				if(fs != null && fsTemp != null)
				{
					string sVsdir				= "";
					string fileStr				= "";
					bool success				= false;

					rs							= new StreamReader(fs);
					ws							= new StreamWriter(fsTemp);
					if(rs != null && ws != null)
					{
						rs.BaseStream.Seek(0, SeekOrigin.Begin);
						while(rs.Peek() > -1)
						{
							fileStr						= rs.ReadLine();
							bool blnDelete				= false;
							for(int i=0; i < criteria.Length; i++)
							{
								if(IndexOfOBDELIXString(fileStr, criteria[i]) >= 0)
								{
									blnDelete				= true;
									break;
								}
							}
							if(!(blnDelete || fileStr.Trim() == string.Empty))
							{
								sVsdir					   += fileStr;
								// Unlike DeleteVSDIR, a newline follows every kept line, so the
								// appended lines always start on a line of their own.
								sVsdir					   += ws.NewLine;
							}
						}
						ws.Write(sVsdir);

						//RenderFile
						string[] fields					= data.Split(';');
						for(int i=0; i < fields.Length; i++)
						{
							ws.WriteLine(fields[i].Replace(template, value));
						}
						success					   = true;

						rs.Close();
						ws.Close();
					}
					
					fs.Close();
					fsTemp.Close();
					
					if(success)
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
		/// Returns true only when the version's key exists and has a non-empty InstallDir, which is
		/// passed back through installDir. Any exception, including a non-string InstallDir, gives
		/// false. installDir can be overwritten with "" even when the result is false.
		/// </summary>
		private static bool CheckInstalledVSVersion(string version, ref string installDir)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + version, false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty) return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Checks 8.0, then 7.1, then 7.0, and returns the first version with a non-empty
		/// InstallDir, or an empty string when none has one. installDir holds the last value read,
		/// even when that value was empty.
		/// </summary>
		private static string GetVSLatestVersion(ref string installDir)
		{
			// check Whidbey
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty) return "8.0";
					}
				}
			}
			catch
			{
			}

			// check NET 2003
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.1", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty) return "7.1";
					}
				}
			}
			catch
			{
			}
			
			// check NET 2002
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.0", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty) return "7.0";
					}
				}
			}
			catch
			{
			}

			return string.Empty;
		}
		
		/// <summary>
		/// Builds a ';'-separated list in ascending order. For example, with 7.1 and 8.0 present it
		/// returns "7.1;8.0", and with none present it returns an empty string. This is the format
		/// the version loops in AfterInstall and BeforeUninstall split.
		/// </summary>
		private static string GetInstalledVSVersions()
		{
			// check .NET 2002
			string installVersions	= string.Empty;
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.0", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						string installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
						{
							installVersions	   += "7.0";
						}
					}
				}
			}
			catch
			{
			}
			
			// check .NET 2003
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\7.1", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						string installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
						{
							installVersions += (installVersions != string.Empty ? ";" : "") + "7.1";
						}
					}
				}
			}
			catch
			{
			}

			// check Whidbey
			try
			{
				using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\8.0", false))
				{
					if(obdelixReg0.CurrentKey != null)
					{
						string installDir	= (string)obdelixReg0.CurrentKey.GetValue("InstallDir", "");
						if (installDir != string.Empty)
						{
							installVersions += (installVersions != string.Empty ? ";" : "") + "8.0";
						}
					}
				}
			}
			catch
			{
			}

			return installVersions;
		}

		/// <summary>
		/// Reads ItemTemplatesDir under the version's Projects key for the GUID shown. An absent
		/// key or value gives an empty string, which callers treat as "skip this language".
		/// </summary>
		private static string GetVCShartItemsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false))
				{
					if(obdelixReg.CurrentKey != null)
					{
						string itemTemplatesDir		= (string)obdelixReg.CurrentKey.GetValue("ItemTemplatesDir", "");
						return itemTemplatesDir;
					}
				}
			}
			catch
			{
			}
			return string.Empty;
		}
		/// <summary>
		/// Same lookup as the C# variant, but under the project key the VB methods use.
		/// </summary>
		private static string GetVBItemsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false))
				{
					if(obdelixReg.CurrentKey != null)
					{
						string itemTemplatesDir		= (string)obdelixReg.CurrentKey.GetValue("ItemTemplatesDir", "");
						return itemTemplatesDir;
					}
				}
			}
			catch
			{
			}
			return string.Empty;
		}
		/// <summary>
		/// Reads ProjectTemplatesDir rather than ItemTemplatesDir, despite the local's name, from
		/// the same key as the C# item lookup.
		/// </summary>
		private static string GetVCSharpProjectsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}", false))
				{
					if(obdelixReg.CurrentKey != null)
					{
						string itemTemplatesDir		= (string)obdelixReg.CurrentKey.GetValue("ProjectTemplatesDir", "");
						return itemTemplatesDir;
					}
				}
			}
			catch
			{
			}
			return string.Empty;
		}
		/// <summary>
		/// Reads ProjectTemplatesDir from the same key as the VB item lookup.
		/// </summary>
		private static string GetVBProjectsTemplatesPath(string vsVersion)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.OpenKey(@"Software\Microsoft\VisualStudio\" + vsVersion + @"\Projects\{F184B08F-C81C-45F6-A57F-5ABD9991F28F}", false))
				{
					if(obdelixReg.CurrentKey != null)
					{
						string itemTemplatesDir		= (string)obdelixReg.CurrentKey.GetValue("ProjectTemplatesDir", "");
						return itemTemplatesDir;
					}
				}
			}
			catch
			{
			}
			return string.Empty;
		}

		/// <summary>
		/// Looks for a key named by fullName under the installed products path, the same key
		/// AssemblyRegistration creates from an assembly's FullName. Returns true when any value's
		/// data equals frameworkVersion case-insensitively. AssemblyRegistration writes no values,
		/// so a key created only by it gives false.
		/// </summary>
		private static bool IsProductInstalled(string frameworkVersion ,string fullName)
		{
			try
			{
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.OpenKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2007 for VSTO\" + fullName, false))
				{
					if(obdelixReg.CurrentKey != null)
					{
						string[] names			= obdelixReg.CurrentKey.GetValueNames();
						for(int i = 0; i < names.Length; i++)
						{
							// A value that is not a string makes the cast throw, and the outer
							// catch then makes the whole call return false.
							if(CompareOBDELIXStrings((string)obdelixReg.CurrentKey.GetValue(names[i], string.Empty), frameworkVersion))
							{
								return true;
							}
						}
					}
				}
			}
			catch
			{
			}
			return false;
		}
		
		/// <summary>
		/// For each registrable type with a class GUID and a non-empty ProgID, it checks that
		/// CLSID\{guid}\ProgID names that same ProgID. If so, it sets the InprocServer32 default
		/// value to a full mscoree.dll path: in the system folder when mscoreePath is empty,
		/// otherwise in mscoreePath. The try inside the loop makes one failing type skip only
		/// itself.
		/// </summary>
		private static void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService, string mscoreePath)
		{
			Guid classID					= Guid.Empty;
			foreach(Type type in regService.GetRegistrableTypesInAssembly(assembly))
			{
				try
				{
					classID						= type.GUID;
					string progID				= regService.GetProgIdForType(type);
					if(classID != Guid.Empty && progID != string.Empty)
					{
						// Guid.ToString() gives the form without braces, so they are added to
						// build a key such as CLSID\{...}\ProgID.
						using (OBDELIXRegistry obdelixReg0 = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + classID.ToString() + "}" + @"\ProgID", false))
						{
							if(obdelixReg0.CurrentKey != null)
							{
								string obdelixStr		= (string)obdelixReg0.CurrentKey.GetValue(@"", string.Empty);
								// The ProgID check leaves alone any CLSID entry that the registry
								// records under a different ProgID.
								if(CompareOBDELIXStrings(obdelixStr, progID))
								{
									using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\{" + classID.ToString() + "}" + @"\InprocServer32", true))
									{
										if(obdelixReg != null)
										{
											if(mscoreePath == string.Empty)	obdelixReg.CurrentKey.SetValue(@"", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"mscoree.dll"));
											else							obdelixReg.CurrentKey.SetValue(@"", Path.Combine(mscoreePath, "mscoree.dll"));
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
		/// Loads the wizard assembly from Bin\Package\VS2005 and registers it for COM with
		/// SetCodeBase, so the registration records the file location. The boolean result is
		/// ignored. The InprocServer32 entries are then pointed at mscoree.dll in the system
		/// folder.
		/// </summary>
		private static void WizardRegistration(string installPath, string aseemblyName)
		{
			string workDir			= Path.Combine(installPath, @"Bin\Package\VS2005");
			Assembly assem			= Assembly.LoadFrom(Path.Combine(workDir, aseemblyName + ".dll"));
		    RegistrationServices regSrvc = new RegistrationServices();
		    if(regSrvc.RegisterAssembly(assem, AssemblyRegistrationFlags.SetCodeBase))
			{
			}
			SetFullPathForMscoree(assem, regSrvc, string.Empty);
		}

		/// <summary>
		/// Loads the assembly from Bin, hands the same path twice to GACInstall.AddAssemblyToCache,
		/// and then creates the installed-products key named by the assembly's FullName.
		/// IsProductInstalled reads under that same key.
		/// </summary>
		private static void AssemblyRegistration(string installPath, string aseemblyName)
		{
			string workDir			= Path.Combine(installPath, "Bin");
			Assembly assem			= Assembly.LoadFrom(Path.Combine(workDir, aseemblyName + ".dll"));
			if(assem != null)
			{
			    GACInstall.AddAssemblyToCache(Path.Combine(workDir, aseemblyName + ".dll"), Path.Combine(workDir, aseemblyName + ".dll"));

				// The using block is empty because creating the key is all that is needed. Its
				// name is the full display name, in the form Name, Version=..., Culture=...,
				// PublicKeyToken=....
				using (OBDELIXRegistry obdelixReg = OBDELIXRegistry.LocalMachine.CreateKey(@"SOFTWARE\ObroVik\InstalledProducts\ObroVik 2007 for VSTO\" + assem.FullName))
				{
				}
			}
		}
	}
}
