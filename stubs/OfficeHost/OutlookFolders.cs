// Stands in for what the Outlook forms manager (ObroVik.OL.ADXOlFormsManager) reaches on Outlook
// besides the add-in module's members: a folder's EntryID and web view settings (MAPIFolder.EntryID,
// WebViewURL, WebViewOn), the folder lookup by EntryID (NameSpace.GetFolderFromID) and whether a
// COM add-in is loaded (Office COMAddIn.Connect).
using System;
using System.Runtime.InteropServices;

namespace OfficeHost
{
	public partial class MAPIFolder
	{
		private string entryID = Guid.NewGuid().ToString("N").ToUpper();
		private string webViewURL = string.Empty;
		private bool webViewOn = false;

		/// <summary>
		/// The folder's id in its store, fixed when the folder is made.
		/// </summary>
		public string EntryID { get { return entryID; } }

		/// <summary>
		/// The page Outlook shows for the folder while WebViewOn is set.
		/// </summary>
		public string WebViewURL { get { return webViewURL; } set { webViewURL = value; } }
		public bool WebViewOn { get { return webViewOn; } set { webViewOn = value; } }
	}

	public partial class NameSpace
	{
		/// <summary>
		/// The folder of that EntryID, searched through every folder of the store. Outlook fails
		/// for an EntryID it doesn't know.
		/// </summary>
		public MAPIFolder GetFolderFromID(string entryIDFolder)
		{
			MAPIFolder folder = FindFolder(Folders, entryIDFolder);
			if (folder == null)
				throw new COMException("The operation failed. An object could not be found.", unchecked((int)0x8004010F)); // MAPI_E_NOT_FOUND
			return folder;
		}

		private static MAPIFolder FindFolder(Folders folders, string entryID)
		{
			for (int i = 1; i <= folders.Count; i++)
			{
				MAPIFolder folder = folders.Item(i);
				if (folder.EntryID == entryID)
					return folder;
				folder = FindFolder(folder.Folders, entryID);
				if (folder != null)
					return folder;
			}
			return null;
		}
	}

	public partial class COMAddIn
	{
		private bool connect = false;

		/// <summary>
		/// Set while the add-in is loaded: Office sets it when it connects the add-in, the user
		/// clears it in the COM Add-Ins dialog.
		/// </summary>
		public bool Connect { get { return connect; } set { connect = value; } }
	}
}
