using System.Collections;

namespace ObroVik.OL
{
	/// <summary>
	/// Shared state of the design-time editors: the control-name map that
	/// ADXOlFormsCollectionEditor builds once on first use.
	/// </summary>
	internal static class Helper
	{
		internal static Hashtable ADXOlFormsCollectionEditorMap;
	}
}
