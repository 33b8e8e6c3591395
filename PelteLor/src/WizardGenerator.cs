using System;

namespace PelteLor
{
	/// <summary>
	/// What the wizard generator's IsRegistered() answers for an activated library.
	/// </summary>
	internal enum WizardRegistrationStatus
	{
		Activated = 0
	}

	/// <summary>
	/// The item indices that the VSTO wizard generator's GetItemData(index, 0) takes.
	/// </summary>
	internal enum WizardPackageWeight
	{
		CsharpOlAssemblyWizard = 0,
		CsharpOlOptionsPageWizard = 1,
		CsharpOlItemsEventsWizard = 2,
		CsharpOlFoldersEventsWizard = 3,
		CsharpOlItemEventsWizard = 4,
		CsharpWizardSet = 5,
		CsharpItemWizardSet = 6,
		ModuleWizardSet = 7,
		OutlookWizardSet = 8
	}
}
