// Stand-in for the native COM server ADXVSTOUtils.TemplateGenerator, which hands the VSTO item wizard
// (ObroVik.VSTOWizard) its templates. IsRegistered() is its licence check: 0 registered, 1 trial,
// 2 not activated. This stand-in is never activated, so the wizard stops there and asks for no template.
using System;
using System.Runtime.InteropServices;

namespace ADXVSTOUtils
{
	[ComVisible(true)]
	[ProgId("ADXVSTOUtils.TemplateGenerator")]
	public class TemplateGenerator
	{
		public int IsRegistered()
		{
			return 2;
		}
	}
}
