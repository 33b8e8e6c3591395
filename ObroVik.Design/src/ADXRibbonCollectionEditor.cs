using System;
using System.Runtime.InteropServices;

namespace ObroVik.Design
{
	/// <summary>
	/// The editor of the Controls collection of a ribbon component (tab, group, box, menu…).
	/// </summary>
	[ComVisible(false)]
	public class ADXRibbonCollectionEditor : ADXCustomTreeViewCollectionEditor
	{
	}
}
