using System;
using System.Globalization;

/// <summary>
/// The string helpers of the wizards and setup programs: every case-insensitive comparison goes
/// through the invariant culture, so a match does not depend on the user's locale.
/// </summary>
internal static partial class NativeMethods
{
	private static CultureInfo ADXCultureInfo = CultureInfo.InvariantCulture;

	public static bool CompareADXStrings(string str1, string str2)
	{
		return String.Compare(str1, str2, true, ADXCultureInfo) == 0;
	}

	public static int IndexOfADXString(string source, string str)
	{
		return ADXCultureInfo.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
	}

	public static int LastIndexOfADXString(string source, string str)
	{
		return ADXCultureInfo.CompareInfo.LastIndexOf(source, str, CompareOptions.IgnoreCase);
	}

	public static string ToUpperADXString(string str)
	{
		return str.ToUpper(ADXCultureInfo);
	}
}
