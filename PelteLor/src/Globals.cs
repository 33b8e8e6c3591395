using System;

namespace PelteLor
{
	/// <summary>
	/// The string helpers of the setup programs; like InstallWorkflow's, they compare through the
	/// invariant culture.
	/// </summary>
	internal class Globals
	{
		public static int IndexOfOBDELIXString(string source, string str)
		{
			return NativeMethods.IndexOfADXString(source, str);
		}

		public static string ToUpperOBDELIXString(string str)
		{
			return NativeMethods.ToUpperADXString(str);
		}
	}
}
