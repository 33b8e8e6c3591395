namespace ObroVik.OL
{
	/// <summary>
	/// Outlook major version numbers, as the host version of a form's window property carries them.
	/// </summary>
	internal class OutlookHelper
	{
		internal const int OUTLOOK2000 = 9;
		internal const int OUTLOOK2002 = 10;
		internal const int OUTLOOK2003 = 11;
		internal const int OUTLOOK2007 = 12;
	}
}
