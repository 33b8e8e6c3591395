using System;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The Outlook context menus (Outlook's OlContextMenu), as given to ContextMenuClose.
	/// </summary>
	public enum ADXOlContextMenu
	{
		olItemContextMenu = 0,
		olViewContextMenu = 1,
		olFolderContextMenu = 2,
		olAttachmentContextMenu = 3,
		olStoreContextMenu = 4,
		olShortcutContextMenu = 5
	}
}
