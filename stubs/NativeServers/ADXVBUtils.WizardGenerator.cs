// Stand-in for the native COM server ADXVBUtils.WizardGenerator, the Visual Basic Express twin of
// ADXVCSUtils.WizardGenerator (PelteLor's VBInstall): the same item and project indices and the same
// text, which the setup fills in for VB ("ADXNETWizard" becomes "VBWizard", %SAFE_EXT% "vb").
// IsRegistered() is its licence check and always answers 2 (not activated).
using System;
using System.Runtime.InteropServices;

namespace ADXVBUtils
{
	[ComVisible(true)]
	[ProgId("ADXVBUtils.WizardGenerator")]
	public class WizardGenerator : ADXVCSUtils.WizardGenerator
	{
	}
}
