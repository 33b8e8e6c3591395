/*
 * Enumerations and one interop struct shared by the pane code: Outlook item and window kinds,
 * layouts, host versions, task pane options and region states. The enums carry no logic of their
 * own. AppWindowProperty keeps its layout, item type, container type and splitter as plain ints
 * rather than as these enum types.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using Microsoft.Win32;

namespace ObroVik.OL
{
	#region enums
	
	/// <summary>
	/// Each nonzero member is a distinct bit, so a set of item kinds is an OR of them. For example,
	/// olMail | olPost = 512 + 1024 = 1536. olUnknown (0) is the empty set, and the long base
	/// leaves room above the 65536 of olDistributionList.
	/// </summary>
	[Flags, ComVisible(false)]
	public enum ADXOlInspectorItemTypes: long
	{
		olUnknown = 0,
		olRecipient = 1,
		olAppointment = 2,
		olMeetingRequest = 4,
		olMeetingCancellation = 8,
		olMeetingResponseNegative = 16,
		olMeetingResponsePositive = 32,
		olMeetingResponseTentative = 64,
		olContact = 128,
		olJournal = 256,
		olMail = 512,
		olPost = 1024,
		olTask = 2048,
		olTaskRequest = 4096,
		olTaskRequestUpdate = 8192,
		olTaskRequestAccept = 16384,
		olTaskRequestDecline = 32768,
		olDistributionList = 65536
	}
	[ComVisible(false)]
	internal enum ADXOlPane
	{
		olFolderList = 2,
		olNavigationPane = 4,
		olOutlookBar = 1,
		olPreview = 3,
	}
	[ComVisible(false)]
	internal enum ADXOrdersLayout
	{
		olVTotal = 10, 
		olHTotal = 11,
	}
	[ComVisible(false)]
	internal enum ADXWindowLayout
	{
		Invaild = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8,
		Client = 16
	}
	[ComVisible(false)]
	public enum ADXOlInspectorLayout
	{
		Unknown = 0,
		TopSubpane = 1,
		BottomSubpane = 2,
		RightSubpane = 3,
		LeftSubpane = 4
	}

	[Flags]
	public enum ADXOlReadingPaneLayout
	{
		Right = 7221,
		Bottom = 7222,
		Off = 7223
	}

	[ComVisible(false)]
	public enum ADXOlSplitterBehavior
	{
		None = 0,
		Standard = 1,
	}

	[ComVisible(false)]
	internal enum ADXOutlookVersion
	{
		vUnknown = 0,
		v2000 = 9,
		v2002 = 10,
		v2003 = 11,
		v2007 = 12
	}

	[ComVisible(false)]
	internal enum ADXOlSubPaneType
	{
		Unknown = 0,
		Explorer = 1,
		Inspector = 2,
		ReadingPane = 3
	}

	internal enum AdxItemType
	{
		OlUnknown = 0,
		OlFolderList = 1,
		OlOutlookBar = 2,
		OlNavigationPane = 3,
		OlMail = 4,
		OlAppointment = 5,
		OlContact = 6,
		OlJournal = 7,
		OlNote = 8,
		OlTask = 9,
		OlReadingPane = 10,
		OlTodoBar = 11,
		OlMailInspector = 12,
		OlWordMailInspector = 13,
		OlAppointmentInspector = 14,
		OlTaskInspector = 15,
		OlContactInspector = 16,
		OlJournalInspector = 17,
		OlWebViewPane = 18,
		// The item kinds of the pane watches: the explorer views, posts shown in the mail view,
		// and the Word document window of a WordMail inspector.
		OlMailItem = OlMail,
		OlAppointmentItem = OlAppointment,
		OlContactItem = OlContact,
		OlJournalItem = OlJournal,
		OlNoteItem = OlNote,
		/// <summary>
		/// OlPostItem and OlMailItem both equal OlMail (4), so this value cannot tell a post from a
		/// mail, and a single switch cannot list both as separate cases.
		/// </summary>
		OlPostItem = OlMail,
		OlWordDocument = OlWordMailInspector
	}

	#endregion

	#region structs

	/// <summary>
	/// Sequential layout makes the field order the marshaled order, so adding, removing or
	/// reordering fields changes what unmanaged code reads. Caption is passed across as a pointer
	/// to an ANSI string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct AppWindowProperty
	{
		public IntPtr EmulateWindowHandle;
		public IntPtr WindowHandle;
		public int Offset;
		public int VisibleState;
		public IntPtr HostHandle;
		public int Layout;
		public int ItemType;
		public int ContainerType;
		[MarshalAs(UnmanagedType.LPStr)]
		public string Caption;
		public int HostVersion;
		public int Splitter;
		public IntPtr ReceiverHandle;
		public int ColorShemeIndex;
	}

	#endregion

	#region From TaskPanesManager.cs
	
	#region maps of MSO constants
	/// <summary>
	/// Each option is a single bit, so options combine by OR. For example, toShowBorder |
	/// toTabsOnBottom = 0x0000A000.
	/// </summary>
	internal enum AdxTaskPaneOption : uint
	{
		toShowBorder    = 0x00002000,
		toPopup2003     = 0x00004000,
		toTabsOnBottom  = 0x00008000,
		toShowSinglePageAlways = 0x00010000
	}

	internal enum AdxTaskPanePreset
	{
		tpsDefault		= 0,
		tpsXP			= 1
	}
	#endregion
	#endregion

	#region from AdxPaneManager.cs

	internal enum AdxRegionState
	{
		ssUnknown = 0,
		ssNormal = 1,
		ssMinimize = 2
	}

	#endregion
}
