using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ObroVik.OL;

namespace ObroVik.VSTO
{
	/// <summary>
	/// Helpers shared by the modules: culture-independent string tests, the host tables index and
	/// the release of Office objects.
	/// </summary>
	internal sealed class Globals
	{
		private Globals()
		{
		}

		internal static bool CompareADXStrings(string str1, string str2)
		{
			return NativeMethods.CompareADXStrings(str1, str2);
		}

		internal static int IndexOfADXString(string source, string str)
		{
			return NativeMethods.IndexOfADXString(source, str);
		}

		internal static string ToUpperADXString(string str)
		{
			return NativeMethods.ToUpperADXString(str);
		}

		/// <summary>
		/// The row of the Consts host tables for a host: the position of its field in the
		/// declaration of ADXOfficeHostApp. A value that is no single field gives -1.
		/// </summary>
		internal static int IndexOfApp(ADXOfficeHostApp app)
		{
			FieldInfo[] fields = typeof(ADXOfficeHostApp).GetFields(BindingFlags.Static | BindingFlags.Public);
			for (int i = 0; i < fields.Length; i++)
			{
				if ((ADXOfficeHostApp)fields[i].GetValue(null) == app)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// A host is installed when its ProgID is registered in HKEY_CLASSES_ROOT with a CLSID.
		/// </summary>
		internal static bool IsHostAppInstalled(ADXOfficeHostApp app)
		{
			int i = IndexOfApp(app);
			if (i < 0 || Consts.adxOfficeProgIDs[i].Length == 0)
				return false;
			using (ADXRegistry key = ADXRegistry.ClassesRoot.OpenKey(Consts.adxOfficeProgIDs[i] + @"\CLSID", false))
			{
				return key.CurrentKey != null;
			}
		}

		/// <summary>
		/// Releases a reference to an Office object. Objects that are not COM objects (managed
		/// objects standing for the host) hold no COM reference and are left alone.
		/// </summary>
		internal static void ReleaseComObject(object obj)
		{
			if (obj != null && Marshal.IsComObject(obj))
				Marshal.ReleaseComObject(obj);
		}
	}
}
