using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ObroVik.VSTO
{
	/// <summary>
	/// A further module of an add-in: like ADXAddinModule it is a designer root, so ribbon
	/// components may be placed on it (ObroVik.Design's ADXRibbonComponentDesigner accepts both).
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(AddinModuleDesigner), typeof(IRootDesigner))]
	public class ADXAddinAdditionalModule : Component
	{
	}
}
