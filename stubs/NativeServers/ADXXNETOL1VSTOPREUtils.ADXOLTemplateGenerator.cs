// Stand-in for the native COM server ADXXNETOL1VSTOPREUtils.ADXOLTemplateGenerator, which hands the
// Outlook folder form wizard (NewFolderFormWizard) its templates. IsRegistered() is its licence check:
// 0 registered, 1 trial, 2 not activated. This stand-in is never activated, so the wizard stops there
// and asks for no template.
using System;
using System.Runtime.InteropServices;

namespace ADXXNETOL1VSTOPREUtils
{
	[ComVisible(true)]
	[ProgId("ADXXNETOL1VSTOPREUtils.ADXOLTemplateGenerator")]
	public class ADXOLTemplateGenerator
	{
		public int IsRegistered()
		{
			return 2;
		}
	}
}
