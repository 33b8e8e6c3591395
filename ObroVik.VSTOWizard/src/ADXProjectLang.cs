using System;

namespace ObroVik.VSTO.Wizard
{
	/// <summary>
	/// The language of the project the wizard adds to: it picks the host file (ThisAddIn.cs or
	/// ThisAddIn.vb) and the syntax of the connection code.
	/// </summary>
	internal enum ADXProjectLang
	{
		CSharp,
		VB
	}
}
