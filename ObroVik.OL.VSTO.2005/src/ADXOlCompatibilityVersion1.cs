namespace ObroVik.OL
{
	/// <summary>
	/// The item lookup the older folder-switch events were raised with.
	/// </summary>
	internal class ADXOlCompatibilityVersion1
	{
		/// <summary>
		/// The item whose form would be shown for the folder, or null.
		/// </summary>
		internal static ADXOlFormsCollectionItem FindItemByFolder(ADXOlFormsManager FormsManager, object FolderObj)
		{
			return FormsManager.FindItemByFolder(FolderObj);
		}
	}
}
