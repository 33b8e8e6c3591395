/*
 * Declares flag and value enums for Office hosts, Outlook default folders, explorer item types,
 * pane layouts and caching choices, two explorer event delegates, and a static helper class that
 * finds Win32 windows. The helpers walk a window's children with GetWindow (GW_CHILD, then
 * GW_HWNDNEXT) and match class names and captions by substring. FindChildWindow and
 * FindWindowFromPath are the two search primitives. GetAppWindowHandle chains them along a fixed
 * class-name route chosen by a host version number (9 through 12) and an AdxItemType. Utils holds
 * only constants, so each result depends on the arguments and on the live window tree at the
 * moment of the call.
 */
using System;
using System.Windows.Forms;
namespace ObroVik.OL
{
	/// <summary>
	/// Defines which Office Host Apps installed on the user's system
	/// </summary>
	/// <remarks>This enum type is used by the Office Host Apps collection editor.</remarks>
	[Flags]
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum ADXOfficeHostApp 
	{
		/// <summary>Office host application is unkown</summary>
		ohaUnknown = 0,
		/// <summary>Excel host application</summary>
		ohaExcel = 1 << 0,
		/// <summary>Word host application</summary>
		ohaWord = 1 << 1,
		/// <summary>Outlook host application</summary>
		ohaOutlook = 1 << 2,
		/// <summary>PowerPoint host application</summary>
		ohaPowerPoint = 1 << 3,
		/// <summary>Access host application</summary>
		ohaAccess = 1 << 4,
		/// <summary>MS Project host application</summary>
		ohaProject = 1 << 5,
		/// <summary>FrontPage host application</summary>
		ohaFrontPage = 1 << 6,
		/// <summary>MapPoint host application</summary>
		ohaMapPoint = 1 << 7,
        /// <summary>Visio host application</summary>
        ohaVisio = 1 << 8,
        /// <summary>Publisher host application</summary>
        ohaPublisher = 1 << 9,
        /// <summary>InfoPath host application</summary>
        ohaInfoPath = 1 << 10
	}

	/// <summary>
	/// Event signature that passes the explorer as a plain object, so handlers must cast it to the
	/// type they expect.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
	/// <summary>
	/// Event signature for the folder-switch notification, whose details travel in
	/// ADXOlExplorerBeforeFolderSwitchEventArgs.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void ADXOlExplorerBeforeFolderSwitch_EventHandler(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e);

	/// <summary>
	/// Defines Outlook default folders
	/// </summary>
	/// <remarks>This enum type is used by the DefaultFolders collection editor.</remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum ADXOlDefaultFolders 
	{
		/// <summary>Default folder: Deleted Items</summary>
		olFolderDeletedItems = 3,

		/// <summary>Default folder: Outbox</summary>
		olFolderOutbox = 4,

		/// <summary>Default folder: Sent Mail</summary>
		olFolderSentMail = 5,

		/// <summary>Default folder: Inbox</summary>
		olFolderInbox = 6,

		/// <summary>Default folder: Calendar</summary>
		olFolderCalendar = 9,

		/// <summary>Default folder: Contacts</summary>
		olFolderContacts = 10,

		/// <summary>Default folder: Journal</summary>
		olFolderJournal = 11,

		/// <summary>Default folder: Notes</summary>
		olFolderNotes = 12,

		/// <summary>Default folder: Tasks</summary>
		olFolderTasks = 13,

		/// <summary>Default folder: Drafts</summary>
		olFolderDrafts = 16,

		/// <summary>Default folder: All Public Folders</summary>
		olPublicFoldersAllPublicFolders = 18,

		/// <summary>Default folder: Conflicts</summary>
		olFolderConflicts = 19,

		/// <summary>Default folder: Sync Issues</summary>
		olFolderSyncIssues = 20,

		/// <summary>Default folder: Local Failures</summary>
		olFolderLocalFailures = 21,

		/// <summary>Default folder: Server Failures</summary>
		olFolderServerFailures = 22,

		/// <summary>Default folders: Junk</summary>
		olFolderJunk = 23
	}

	/// <summary>
	/// Defines which Outlook Item types should be handled with the registered explorer events
	/// </summary>
	/// <remarks>This enum type is used by the RegisterExplorerEvents collection editor.</remarks>
	[System.FlagsAttribute]
	public enum ADXOlExplorerItemTypes 
	{
		/// <summary>olUnknownItem</summary>
		olUnknownItem = 0,

		/// <summary>olMailItem</summary>
		olMailItem = 1 << 0,

		/// <summary>olAppointmentItem</summary>
		olAppointmentItem = 1 << 1,

		/// <summary>olContactItem</summary>
		olContactItem = 1 << 2,

		/// <summary>olTaskItem</summary>
		olTaskItem = 1 << 3,

		/// <summary>olJournalItem</summary>
		olJournalItem = 1 << 4,

		/// <summary>olNoteItem</summary>
		olNoteItem = 1 << 5,

		/// <summary>olPostItem</summary>
		olPostItem = 1 << 6,

		/// <summary>olDistributionListItem</summary>
		olDistributionListItem = 1 << 7
	}

	/// <summary>
	/// Values are implicit: Initialize is 0 and each later name is one higher, so reordering the
	/// names changes any stored or compared numeric value.
	/// </summary>
	internal enum ADXOlCodeContext 
	{
		Initialize, NewInspector, InspectorClose, InspectorActivate, UnregisterInspector, NewExplorer, ExplorerClose, FolderEvent, WebViewProcess
	}
	/// <summary>
	/// Unknown is listed first and so equals 0, which makes it the value of any unassigned field of
	/// this type.
	/// </summary>
	internal enum ADXOlFormType 
	{
		Unknown, Explorer, Inspector
	} 

	/// <summary>
	/// Defines Layouts of Office Explorers
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum ADXOlExplorerLayout 
	{
		/// <summary>Unknown layout</summary>
		Unknown = 0,

		/// <summary>Layout type - TopSubpane</summary>
		TopSubpane = 1,

		/// <summary>Layout type - BottomSubpane</summary>
		BottomSubpane = 2,

		/// <summary>Layout type - RightSubpane</summary>
		RightSubpane = 3,

		/// <summary>Reserved</summary>
		WebViewPane = 5,

		/// <summary>Layout type - LeftSubpane</summary>
		LeftSubpane = 6,

		/// <summary>Layout type - BottomOutlookBar</summary>
		BottomOutlookBar = 7,

		/// <summary>Layout type - BottomNavigationPane</summary>
		BottomNavigationPane = 8,

		/// <summary>Layout type - BottomTodoBar</summary>
		BottomTodoBar = 9,

		/// <summary>Layout type - TopReadingPane</summary>
		TopReadingPane = 10,

		/// <summary>Layout type - BottomReadingPane</summary>
		BottomReadingPane = 11,

		/// <summary>Layout type - LeftReadingPane</summary>
		LeftReadingPane = 12,

		/// <summary>Layout type - RightReadingPane</summary>
		RightReadingPane = 13
	}

	/// <summary>
	/// Defines the caching strategy for the explorer and its panes.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum ADXOlCachingStrategy
	{
		/// <summary>For the current folder or window only.</summary>
		None,

		/// <summary>Every folder and window uses a unique host instance.</summary>
		NewInstanceForEachFolder,

		/// <summary>All folders share a common host instance.</summary>
		OneInstanceForAllFolders
	}
	/// <summary>
	/// Static window-search helpers shared by the rest of the add-in; every member is internal and
	/// static, and none keeps data between calls.
	/// </summary>
	internal class Utils 
	{
		internal const int HeaderHeight2000 = 19;
		internal const int HeaderHeightXP = 26;
		internal const int TaskButtonHeight = 16;
		internal const int TaskButtonWidth = 15;
		internal const int BorderSize = 1;
		internal const int AdxFormID = 777;

		/// <summary>
		/// Climbs the parent chain from hwnd and returns true at the first ancestor whose handle
		/// maps to an ADXOlForm, storing that ancestor in FormHandle. hwnd itself is never tested,
		/// only its ancestors. FormHandle is left unchanged whenever the result is false.
		/// </summary>
		internal static bool IsAdxFormHandle(IntPtr hwnd, ref IntPtr FormHandle) 
		{
			IntPtr desktopWindow = WindowsAPI.GetDesktopWindow();
			IntPtr hWnd = hwnd;
			// An invalid or hidden starting window ends the search at once with false, before any
			// parent lookups.
			if (!WindowsAPI.IsWindow(hWnd))
				return false;
			if (!WindowsAPI.IsWindowVisible(hWnd))
				return false;
			// The loop ends either at a form or when GetParent returns zero at the top of the
			// chain, so it cannot run past the root.
			while(true) 
			{
				IntPtr parent = WindowsAPI.GetParent(hWnd);
				if (parent == IntPtr.Zero) 
					return false;
				// Control.FromHandle yields null for windows with no WinForms control in this
				// process, and "null is ADXOlForm" is false, so native windows are simply climbed
				// past.
				Control c = Control.FromHandle(parent);
				if (c is ADXOlForm) 
				{
					FormHandle = parent;
					return true;
				}
				hWnd = parent;
			}
		}

		/// <summary>
		/// Copies the twelve listed members of Src into Dst one by one; any member of
		/// AppWindowProperty not named here is not copied.
		/// </summary>
		internal static void CopyAppWindowProperty(
			ref AppWindowProperty Dst, AppWindowProperty Src) 
		{
			Dst.WindowHandle = Src.WindowHandle;
			Dst.Offset = Src.Offset;
			Dst.VisibleState = Src.VisibleState;
			Dst.HostHandle = Src.HostHandle;
			Dst.Layout = Src.Layout;
			Dst.ItemType = Src.ItemType;
			Dst.ContainerType = Src.ContainerType;
			Dst.HostVersion = Src.HostVersion;
			Dst.Splitter = Src.Splitter;
			Dst.Caption = Src.Caption;
			Dst.ReceiverHandle = Src.ReceiverHandle;
			Dst.EmulateWindowHandle = Src.EmulateWindowHandle;
		}

		/// <summary>
		/// Every branch, default included, sets 0, so the result is 0 for any item type, and
		/// FHostVersion is not read at all.
		/// </summary>
		internal static int GetOffset(int FHostVersion, AdxItemType FItemType) 
		{
			int Offset = 0;
			switch (FItemType) 
			{
				case AdxItemType.OlFolderList :
					Offset = 0;
					break;
				case AdxItemType.OlNavigationPane :
					Offset = 0;
					break;
				case AdxItemType.OlMail :
				case AdxItemType.OlTask :
					Offset = 0;
					break;
				case AdxItemType.OlReadingPane :
					Offset = 0;
					break;
				case AdxItemType.OlAppointment :
					Offset = 0;
					break;
				case AdxItemType.OlNote :
					Offset = 0;
					break;
				case AdxItemType.OlContact :
					Offset = 0;
					break;
				case AdxItemType.OlJournal :
					Offset = 0;
					break;
				case AdxItemType.OlMailInspector :
					Offset = 0;
					break;
				case AdxItemType.OlTodoBar :
					Offset = 0;
					break;
				default :
					Offset = 0;
					break;
			}
			return Offset;
		}

		/// <summary>
		/// Sends Msg with the given wparam and lparam to each direct child of HWNDParent whose
		/// class name contains WindowClass and whose caption contains WindowName. Grandchildren are
		/// not visited. An empty filter matches every window, because IndexOf of an empty string
		/// returns 0.
		/// </summary>
		internal static void SendMessageFindWindows(IntPtr HWNDParent, string WindowName, 
			string WindowClass, int Msg, IntPtr wparam, IntPtr lparam) 
		{
			// One 255-character buffer is reused for class names and captions; longer texts are
			// cut short, so the substring tests see only their first part.
			System.Text.StringBuilder tagText = new System.Text.StringBuilder(255);
            IntPtr Window = WindowsAPI.GetWindow(HWNDParent, (int)WindowsAPI.GW_CHILD);
			string Caption = string.Empty; 
			string ClassName = string.Empty;
			// GetWindow returns zero after the last sibling, which ends the walk.
			while((int)Window > 0) 
			{
				if (WindowsAPI.GetClassName(Window, tagText, 255) > 0) 
					ClassName = tagText.ToString();
				if (WindowsAPI.GetWindowText(Window, tagText, 255) > 0) 
					Caption = tagText.ToString();
				// Matching is by substring, so a WindowClass of "AfxWnd" also matches "AfxWndA"
				// and "AfxWndW".
				bool ClassNameIsValid = ClassName.IndexOf(WindowClass) >= 0 || WindowClass == string.Empty;
				bool CaptionIsValid = Caption.IndexOf(WindowName) >= 0 || WindowName == string.Empty;
				if (ClassNameIsValid) 
				{
					if (CaptionIsValid)
						WindowsAPI.SendMessage(Window, Msg, wparam, lparam);
				}
                // Advancing with GW_HWNDNEXT keeps the walk on HWNDParent's own children, in
                // z-order.
                Window = WindowsAPI.GetWindow(Window, WindowsAPI.GW_HWNDNEXT);
			}
		}

		/// <summary>
		/// Searches the children of HWNDParent for a window whose class contains WindowClass and
		/// whose caption contains WindowName, and returns the first acceptable match. If none
		/// qualifies, it returns the last match seen, or zero if nothing matched. With no exclude
		/// class, a match is acceptable when it is visible. With detail set, each non-matching
		/// child's subtree is searched depth-first, but a matching window's own children are never
		/// searched for further matches.
		/// </summary>
		internal static IntPtr FindChildWindow(IntPtr HWNDParent, string WindowName, 
			string WindowClass, string ExcludeChildWindowClass, bool detail) 
		{
			System.Text.StringBuilder tagText = new System.Text.StringBuilder(255);
			string Caption = string.Empty; 
			string ClassName = string.Empty;
			IntPtr WindowResult = IntPtr.Zero;
			IntPtr LastWindowResult = IntPtr.Zero;
			string S = string.Empty;
            IntPtr Window = WindowsAPI.GetWindow(HWNDParent, (int)WindowsAPI.GW_CHILD);
			while((int)Window > 0) 
			{
				// When WindowName is empty, the caption is never read and Caption stays empty;
				// this is harmless because an empty WindowName accepts any caption.
				if (WindowName != string.Empty && WindowsAPI.GetWindowText(Window, tagText, 255) > 0) 
					Caption = tagText.ToString();
				if (WindowsAPI.GetClassName(Window, tagText, 255) > 0) 
					ClassName = tagText.ToString();
				bool ClassNameIsValid = ClassName.IndexOf(WindowClass) >= 0 || WindowClass == string.Empty;
				bool CaptionIsValid = Caption.IndexOf(WindowName) >= 0 || WindowName == string.Empty;
				// Example: the children are A, class "AfxWnd" and hidden, then B, class "AfxWndW"
				// and visible. Searching for "AfxWnd" matches A first, but A is hidden so the loop
				// goes on. B also contains "AfxWnd" and is visible, so B is returned.
				if (ClassNameIsValid && CaptionIsValid) 
				{
					WindowResult = Window;
					LastWindowResult = WindowResult;
					// With an exclude class, visibility is ignored and acceptance depends only on
					// the candidate's direct children.
					if (ExcludeChildWindowClass != string.Empty) 
					{
						// A leading "#" inverts the test. "#X" accepts a candidate only if it has
						// a direct child of class X, while a plain "X" accepts it only if it has
						// none.
						if (ExcludeChildWindowClass.IndexOf("#") == 0) 
						{
							S = ExcludeChildWindowClass; 
							S = S.Remove(0, 1);
							// This inner call has no detail flag and no exclude class, so it
							// checks only the candidate's immediate children.
							if ((int)FindChildWindow(Window, string.Empty, 
								S, string.Empty, false) > 0) 
							{
								break;
							}
						} 
						else 
						{
							if ((int)FindChildWindow(Window, string.Empty, 
								ExcludeChildWindowClass, string.Empty, false) <= 0) 
							{
								break;
							}
						}
					} 
					else 
					{
						// A hidden match is remembered in LastWindowResult but does not stop the
						// loop, so a visible match among later siblings wins.
						if (WindowsAPI.IsWindowVisible(WindowResult)) 
							break;
					}
				} 
				else 
				{
					// The recursion passes the same filters down, so WindowName, WindowClass and
					// the exclude rule all apply at every depth.
					if (detail) 
					{
						// A hidden match found deeper is remembered; only a visible one stops the
						// walk.
						WindowResult = FindChildWindow(Window, WindowName, 
							WindowClass, ExcludeChildWindowClass, true);
						if ((int)WindowResult > 0) 
						{
							LastWindowResult = WindowResult;
							if (WindowsAPI.IsWindowVisible(WindowResult)) 
								break;
						}
					}
				}
                Window = WindowsAPI.GetWindow(Window, WindowsAPI.GW_HWNDNEXT);
			}
			// A zero result means no window matched at any searched depth.
			WindowResult = LastWindowResult;
			return WindowResult;
		}

		/// <summary>
		/// Returns the window's class name, or an empty string when GetClassName returns 0, for
		/// example for a handle that is no longer valid.
		/// </summary>
		internal static string GetWindowClassName(IntPtr HWNDWindow) 
		{
			System.Text.StringBuilder tagText = new System.Text.StringBuilder(255);
			if (WindowsAPI.GetClassName(HWNDWindow, tagText, 255) > 0) 
				return tagText.ToString();
			return string.Empty;
		}

		/// <summary>
		/// Depth-first search below Parent for a window that matches the class and caption filters
		/// and answers the Globals.msgWMIGetControl message with ControlHandle. It returns the
		/// first such window, or zero if none is found.
		/// </summary>
		internal static IntPtr FindEmulateWindow(IntPtr Parent, string WindowName, 
			string WindowClass, IntPtr ControlHandle) 
		{
			System.Text.StringBuilder tagText = new System.Text.StringBuilder(255);
			IntPtr Window, Result = IntPtr.Zero;
			string className = string.Empty;
			string caption = string.Empty;
            for (Window = WindowsAPI.GetWindow(Parent, (int)WindowsAPI.GW_CHILD); 
				(int)Window > 0; 
                Window = WindowsAPI.GetWindow(Window, WindowsAPI.GW_HWNDNEXT)) 
			{
				if (WindowsAPI.GetWindowText(Window, tagText, 255) > 0) 
					caption = tagText.ToString();
				if (WindowsAPI.GetClassName(Window, tagText, 255) > 0) 
					className = tagText.ToString();
				// Both filters use substring matching, and an empty filter accepts anything.
				bool ClassNameIsValid = className.IndexOf(WindowClass) >= 0 || WindowClass == string.Empty;
				bool CaptionIsValid = caption.IndexOf(WindowName) >= 0 || WindowName == string.Empty;
				// A window that matches the filters but gives a different reply is skipped, and
				// its children are not searched.
				if ((ClassNameIsValid && CaptionIsValid)) 
				{
					// The match is decided by the value that SendMessage returns, so each
					// candidate window must process the message synchronously.
					if(WindowsAPI.SendMessage(Window, Globals.msgWMIGetControl, IntPtr.Zero, 
						IntPtr.Zero) == ControlHandle) 
					{
						Result = Window;
						return Result;
					} 
				} 
				else 
				{
					// Only windows that fail the filters are descended into, and the first
					// non-zero result from a subtree ends the whole search.
					Result = FindEmulateWindow(Window, WindowName, 
						WindowClass, ControlHandle);
					if (Result != IntPtr.Zero) 
						return Result;
				}
			}
			return Result;
		}

		/// <summary>
		/// Finds a descendant of HWNDParent by its chain of class names, each followed by a
		/// backslash, counted from HWNDParent's children downward. FoundWindowPath carries the
		/// chain being built. Callers pass it empty, and after a successful match it holds the
		/// matched path. Without ChildAssist the first exact match is returned. With ChildAssist, a
		/// match that has a child window wins, and a childless match is kept as a fallback.
		/// </summary>
		internal static IntPtr FindWindowFromPath(IntPtr HWNDParent, 
			string FindWindowPath, ref string FoundWindowPath, bool ChildAssist) 
		{
			IntPtr result, InternalResult = IntPtr.Zero;
			IntPtr WindowResult = IntPtr.Zero;
			System.Text.StringBuilder tagText = new System.Text.StringBuilder(255);
            IntPtr Window = WindowsAPI.GetWindow(HWNDParent, (int)WindowsAPI.GW_CHILD);
			string S = string.Empty;
			while ((int)Window > 0) 
			{
				// Saving the prefix lets each sibling be tested against its parent's path rather
				// than a path extended by the previous sibling.
				S = FoundWindowPath;
				if (WindowsAPI.GetClassName(Window, tagText, 255) > 0) 
					FoundWindowPath = FoundWindowPath + tagText.ToString() + "\\";
				// Example: the target is "rctrl_renwnd32\rctrl_renwnd32\AfxWndW\" and the search
				// starts from an empty path. The host's child rctrl_renwnd32 gives
				// "rctrl_renwnd32\", which does not match, so the search recurses. Its child
				// rctrl_renwnd32 extends the path to two levels, and that window's AfxWndW child
				// completes an exact match.
				if (FoundWindowPath == FindWindowPath && (int)Window > 0) 
				{
					InternalResult = Window;
					if (!ChildAssist) 
						break;
					else 
					{
						// With ChildAssist, a childless match does not stop the loop. It stays in
						// InternalResult unless a later result replaces it.
						if ((int)WindowsAPI.GetWindow(InternalResult, (int)WindowsAPI.GW_CHILD) > 0) 
							break;
					}
				}
				// The recursive call extends the same FoundWindowPath, so paths deeper than the
				// target can never match.
				WindowResult = FindWindowFromPath(Window, FindWindowPath, 
					ref FoundWindowPath, ChildAssist);
				// Any non-zero result from a subtree ends the search, and the path is then left
				// describing that subtree's match.
				if ((int)WindowResult > 0) 
				{
					InternalResult = WindowResult;
					break;
				}
                Window = WindowsAPI.GetWindow(Window, WindowsAPI.GW_HWNDNEXT);
				// The prefix is restored before the next sibling, so an unsuccessful search leaves
				// FoundWindowPath as the caller passed it.
				FoundWindowPath = S;
			}
			result = InternalResult;
			return result;
		}

		/// <summary>
		/// Maps a host version (9 to 12) and an item type to one target window under FHostHandle by
		/// following a fixed route of class names. Each step searches inside the previous result,
		/// and several routes try a second class when the first is missing. It returns zero when
		/// the handle is not positive, when the type or version has no route, or when any step
		/// finds nothing.
		/// </summary>
		internal static IntPtr GetAppWindowHandle(int FHostVersion, 
			AdxItemType FItemType, IntPtr FHostHandle) 
		{
			string S = string.Empty;
			IntPtr FParentWindowHandle = IntPtr.Zero;
			IntPtr FWindowHandle = IntPtr.Zero; 
			// A zero or negative host handle returns zero before any window is searched.
			if ((int)FHostHandle <= 0)
				return IntPtr.Zero;

			switch (FItemType) 
			{
				// Only versions 9 and 10 have a route: a tree view found under the first
				// rctrl_renwnd32 child.
				case AdxItemType.OlFolderList :
					if (FHostVersion == 9 || FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SysTreeView32", string.Empty, false);
					}
					break;
				// Versions 9 and 10 use different routes; any other version returns zero.
				case AdxItemType.OlOutlookBar :
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						// Version 9 searches the whole tree for a list view and then climbs two
						// parents. The guards stop the climb once a step returns zero.
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"SysListView32", string.Empty, true);
						FWindowHandle = FParentWindowHandle;
						if ((int)FWindowHandle > 0) 
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
						if ((int)FWindowHandle > 0) 
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
					}
					break;
				// Version 11 walks three child levels. Version 12 matches an exact four-level path
				// and returns the parent of the final NetUIHWND window.
				case AdxItemType.OlNavigationPane :
					if (FHostVersion == 11) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "WUNDERBAR", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"NativeHWNDHost", string.Empty, false);
					}
					if (FHostVersion == 12) 
					{
						S = string.Empty;
						// ChildAssist is false here, so the first window whose path matches
						// exactly is used, whether or not it has children.
						FParentWindowHandle = FindWindowFromPath(FHostHandle, 
							"AfxWndW\\WUNDERBAR\\NetUINativeHWNDHost\\NetUIHWND\\",
							ref S, false);
						FWindowHandle = WindowsAPI.GetParent(FParentWindowHandle);
					}
					break;
				// All four versions share one shape: rctrl_renwnd32, then an Afx frame, then
				// SUPERGRID if present, otherwise a nested rctrl_renwnd32. Versions 11 and 12 ask
				// for "AfxWndW"; versions 9 and 10 ask for "AfxWnd", which by substring matching
				// also accepts AfxWndA and AfxWndW.
				case AdxItemType.OlMail :
					if (FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						// This fallback searches the same frame, so the grid is preferred whenever
						// both windows exist.
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 11) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					break;
				// Same route as the mail case: versions 11 and 12 share the AfxWndW branch, and
				// versions 9 and 10 use the AfxWnd branch.
				case AdxItemType.OlTask :
					if (FHostVersion == 11 || 
						FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					break;
				// S is reset once here; this is enough because exactly one version branch runs and
				// a failed FindWindowFromPath leaves S as it was passed.
				case AdxItemType.OlReadingPane :
					S = string.Empty;
					if (FHostVersion == 12) 
					{
						// ChildAssist prefers an AfxWndW that has children. The handle returned
						// afterwards is its parent, the inner rctrl_renwnd32.
						FWindowHandle = FindWindowFromPath(FHostHandle, 
							"rctrl_renwnd32\\rctrl_renwnd32\\AfxWndW\\", 
							ref S, true);
						if (FWindowHandle != IntPtr.Zero)
						{
							// A pane with an empty size, as reported by WindowsAPI.EmptySize, is
							// treated as not found and zero is returned.
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
							if (WindowsAPI.EmptySize(FWindowHandle))
								FWindowHandle = IntPtr.Zero;
						}
					}
					if (FHostVersion == 11) 
					{
						FWindowHandle = FindWindowFromPath(FHostHandle, 
							"rctrl_renwnd32\\rctrl_renwnd32\\AfxWndW\\", 
							ref S, true);
						if (FWindowHandle != IntPtr.Zero)
						{
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
							if (WindowsAPI.EmptySize(FWindowHandle))
								FWindowHandle = IntPtr.Zero;
						}
					}
					// Versions 9 and 10 stop at the second rctrl_renwnd32 and return it directly
					// rather than its parent.
					if (FHostVersion == 10) 
					{
						FWindowHandle = FindWindowFromPath(FHostHandle, 
							"rctrl_renwnd32\\rctrl_renwnd32\\", ref S, true);
						if (FWindowHandle != IntPtr.Zero && WindowsAPI.EmptySize(FWindowHandle))
							FWindowHandle = IntPtr.Zero;
					}
					if (FHostVersion == 9) 
					{
						FWindowHandle = FindWindowFromPath(FHostHandle, 
							"rctrl_renwnd32\\rctrl_renwnd32\\", ref S, true);
						if (FWindowHandle != IntPtr.Zero && WindowsAPI.EmptySize(FWindowHandle))
							FWindowHandle = IntPtr.Zero;
					}
					break;
				// Versions 11 and 12 prefer SUPERGRID and fall back to a nested AfxWndW pair,
				// returning the outer window of that pair. Version 11 searches for the grid in
				// depth, while version 12 checks direct children only.
				case AdxItemType.OlAppointment :
					if (FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						// The path is relative to the frame found above, and it resolves to the
						// inner AfxWndW, whose parent is then returned.
						if (FWindowHandle == IntPtr.Zero) 
						{
							S = string.Empty;
							FWindowHandle = FindWindowFromPath(FParentWindowHandle, 
								"AfxWndW\\AfxWndW\\", ref S, true);
							if (FWindowHandle != IntPtr.Zero) 
								FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
						}
					}
					if (FHostVersion == 11) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, true);
						if (FWindowHandle == IntPtr.Zero) 
						{
							S = string.Empty;
							FWindowHandle = FindWindowFromPath(FParentWindowHandle, 
								"AfxWndW\\AfxWndW\\", ref S, true);
							if (FWindowHandle != IntPtr.Zero) 
								FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
						}
					}
					// For versions 9 and 10 the order is reversed: an AfxWnd child is tried before
					// SUPERGRID.
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					break;
				// Each version has its own fallback once the first choice is missing.
				case AdxItemType.OlNote :
					if (FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"SysListView32", string.Empty, true);
					}
					if (FHostVersion == 11) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, true);
						// The AfxWndW fallback is searched in depth and, because "SysAnimate32"
						// carries no "#", it accepts only a window with no SysAnimate32 child.
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"AfxWndW", "SysAnimate32", true);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					break;
				// Versions 11 and 12 prefer SUPERGRID. Version 10 tries AfxWnd, then SUPERGRID,
				// then rctrl_renwnd32; version 9 tries rctrl_renwnd32 before SUPERGRID.
				case AdxItemType.OlContact :
					if (FHostVersion == 11 || 
						FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						// Each fallback runs only if every earlier search returned zero.
						if (FWindowHandle == IntPtr.Zero) 
						{
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
							if (FWindowHandle == IntPtr.Zero) 
								FWindowHandle = FindChildWindow(FParentWindowHandle, 
									string.Empty, "rctrl_renwnd32", string.Empty, false);
						}
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					break;
				case AdxItemType.OlJournal :
					if (FHostVersion == 11 || 
						FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"SUPERGRID", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"rctrl_renwnd32", string.Empty, false);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWnd", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, 
								string.Empty, "SUPERGRID", string.Empty, false);
					}
					break;
				// Only version 12 has a route; every other version returns zero.
				case AdxItemType.OlTodoBar :
					if (FHostVersion == 12) 
					{
						S = string.Empty;
						// The path ends at NetUICtrlNotifySink; climbing two parents returns the
						// NetUINativeHWNDHost above it.
						FWindowHandle = FindWindowFromPath(FHostHandle, 
							"AfxWndW\\WUNDERBAR\\NetUINativeHWNDHost\\NetUIHWND\\NetUICtrlNotifySink\\", ref S, true);
						// Each climb is guarded, so a missing window or a zero parent yields zero
						// instead of a further lookup.
						if ((int)FWindowHandle > 0) 
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
						if ((int)FWindowHandle > 0) 
							FWindowHandle = WindowsAPI.GetParent(FWindowHandle);
					}
					break;
				// Versions 9 and 10 take an Afx child of rctrl_renwnd32; versions 11 and 12 go one
				// level deeper to a "Shell Embedding" window.
				case AdxItemType.OlWebViewPane :
					if (FHostVersion == 9)
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
					}
					if (FHostVersion == 10)
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
					}
					if (FHostVersion == 11 || 
						FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"rctrl_renwnd32", string.Empty, false);
						FParentWindowHandle = FindChildWindow(FParentWindowHandle, 
							string.Empty, "AfxWndW", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"Shell Embedding", string.Empty, false);
					}
					break;
				// Versions 9 and 10 look inside the Afx frame for a "#32770" child and otherwise
				// search that frame in depth for another Afx window. Versions 11 and 12 return the
				// AfxWndW frame itself.
				case AdxItemType.OlMailInspector :
					if (FHostVersion == 9) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
						// Here "#32770" is the class filter, not the exclude argument, so its "#"
						// has no special meaning and is matched as plain text.
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"#32770", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"AfxWnd", string.Empty, true);
					}
					if (FHostVersion == 10) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"#32770", string.Empty, false);
						if (FWindowHandle == IntPtr.Zero) 
							FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
								"AfxWndA", string.Empty, true);
					}
					if (FHostVersion == 11 || 
						FHostVersion == 12) 
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
						FWindowHandle = FParentWindowHandle;
					}
					break;
				// Versions 10 and 11 search for "_WwB" inside the "_WwF" child; version 9 searches
				// for "_WwB" in depth directly under the host.
				case AdxItemType.OlWordMailInspector :
					if (FHostVersion == 9)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"_WwB", string.Empty, true);
					if (FHostVersion == 10)
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"_WwF", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"_WwB", string.Empty, true);
					}
					if (FHostVersion == 11)
					{
						FParentWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"_WwF", string.Empty, false);
						FWindowHandle = FindChildWindow(FParentWindowHandle, string.Empty, 
							"_WwB", string.Empty, true);
					}
					// For version 12 a modal message box is shown, blocking until it is dismissed,
					// and zero is returned.
					if (FHostVersion == 12)
						MessageBox.Show("Outlook 2007 has not WordEditor.");
					break;
				// The appointment, task, contact and journal inspector cases all return a direct
				// Afx child of the host, using "AfxWnd" for version 9, "AfxWndA" for 10 and
				// "AfxWndW" for 11 and 12. The substring match means "AfxWnd" also accepts the
				// other two.
				case AdxItemType.OlAppointmentInspector :
					if (FHostVersion == 9)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
					if (FHostVersion == 10)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
					if (FHostVersion == 11)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					if (FHostVersion == 12)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					break;
				case AdxItemType.OlTaskInspector :
					if (FHostVersion == 9)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
					if (FHostVersion == 10)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
					if (FHostVersion == 11)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					if (FHostVersion == 12)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					break;
				case AdxItemType.OlContactInspector :
					if (FHostVersion == 9)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
					if (FHostVersion == 10)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
					if (FHostVersion == 11)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					if (FHostVersion == 12)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					break;
				case AdxItemType.OlJournalInspector :
					if (FHostVersion == 9)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWnd", string.Empty, false);
					if (FHostVersion == 10)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndA", string.Empty, false);
					if (FHostVersion == 11)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					if (FHostVersion == 12)
						FWindowHandle = FindChildWindow(FHostHandle, string.Empty, 
							"AfxWndW", string.Empty, false);
					break;
			}
			// Zero is returned for item types with no case and for versions that match none of a
			// case's branches.
			return FWindowHandle;
		}
	}
} 
