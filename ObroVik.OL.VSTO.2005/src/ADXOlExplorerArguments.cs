using System;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	#region ADXOlExplorerArguments

	/// <summary>
	/// Holds one explorer window's handle, its folder and the cached folder facts; Dispose releases
	/// the folder reference it holds. The explorer itself stays the caller's.
	/// </summary>
	internal class ADXOlExplorerArguments : IDisposable
	{
		private object explorerObj = null;
		private IntPtr explorerWindowHandle = IntPtr.Zero;
		private object folderObj = null;
		private string folderEntryID = String.Empty;
		private string fullFolderName = String.Empty;
		private ADXOlExplorerItemTypes explorerItemType = ADXOlExplorerItemTypes.olUnknownItem;

		/// <summary>
		/// Takes the explorer's current folder.
		/// </summary>
		public ADXOlExplorerArguments(ADXOlFormsManager FormsManager, object ExplorerObj, ADXOlCodeContext CodeContext)
			: this(FormsManager, ExplorerObj, null, CodeContext)
		{
		}

		/// <summary>
		/// Takes the given folder (the new folder of BeforeFolderSwitch, WebView processing), or the
		/// explorer's current folder when FolderObj is null. The given folder stays the caller's:
		/// a reference of its own is taken for Dispose to release.
		/// </summary>
		public ADXOlExplorerArguments(ADXOlFormsManager FormsManager, object ExplorerObj, object FolderObj, ADXOlCodeContext CodeContext)
		{
			explorerObj = ExplorerObj;
			if (ExplorerObj != null)
				explorerWindowHandle = WindowsAPI.GetExplorerWindowHandle(ExplorerObj);
			if (FolderObj != null)
				folderObj = OutlookUtils.NewRefObj(FolderObj);
			else
				folderObj = OutlookUtils.GetCurrentFolder(ExplorerObj);
			if (folderObj != null)
			{
				folderEntryID = OutlookUtils.GetEntryID(folderObj);
				fullFolderName = OutlookUtils.GetFullFolderName(folderObj);
				explorerItemType = OutlookUtils.GetExplorerItemType(folderObj);
			}
		}

		#region IDisposable member

		public void Dispose()
		{
			if(folderObj != null){
				Globals.ReleaseComObject(folderObj);
				folderObj = null;
			}
			explorerObj = null;
		}

		#endregion

		#region Properties

		public object ExplorerObj {
			get {
				return explorerObj;
			}
		}

		public IntPtr ExplorerWindowHandle {
			get {
				return explorerWindowHandle;
			}
		}

		public object FolderObj {
			get {
				return folderObj;
			}
		}

		public string FolderEntryID {
			get {
				return folderEntryID;
			}
		}

		public string FullFolderName {
			get {
				return fullFolderName;
			}
		}

		public ADXOlExplorerItemTypes ExplorerItemType {
			get {
				return explorerItemType;
			}
		}

		#endregion
	}

	#endregion
}
