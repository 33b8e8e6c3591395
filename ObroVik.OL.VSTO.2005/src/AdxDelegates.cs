/*
 * Delegate types for window, reading pane, emulated window and pane button notifications. Most of
 * the window delegates pass a host handle and an item type as an int.
 */
using System;

namespace ObroVik.OL
{
	#region Delegate
	internal delegate void Window_EventHandler(IntPtr HostHandle, int ItemType);
	internal delegate void VisibleChangeWindow_EventHandler(IntPtr HostHandle, int ItemType);
	internal delegate void MoveReadingPaneWindow_EventHandler(IntPtr HostHandle, int ItemType, ADXOlReadingPaneLayout ReadingPaneLayout);
	internal delegate void HideReadingPaneWindow_EventHandler(IntPtr HostHandle, int ItemType);
	internal delegate void ShowChildWindow_EventHandler(IntPtr HostHandle, int ItemType);
	internal delegate void DeleteEmulateWindow_EventHandler(IntPtr EmulateWindowHandle);
	internal delegate void BtnMouseClick_EventHandler(object sender, AdxPaneButton pb);
	/// <summary>
	/// Enabled is passed by ref so a handler can change the button's enabled state before
	/// returning.
	/// </summary>
	internal delegate void BtnChangeStateEvent_EventHandler(object sender, AdxPaneButton pb, ref bool Enabled);
	internal delegate void ReconnectAfterSkipMessageHandler(IntPtr hwnd);
	#endregion

}
