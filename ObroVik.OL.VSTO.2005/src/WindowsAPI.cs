using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ObroVik.OL
{
	/// <summary>
	/// The Win32 surface of the library: user32, gdi32, uxtheme, kernel32 and ole32 declarations,
	/// their structures, constants and callbacks, and the small helpers built on them. Handles and
	/// pointers are IntPtr, so the declarations hold in 32-bit and 64-bit processes alike.
	/// </summary>
	internal class WindowsAPI
	{
		#region constants

		internal const int WM_NCCALCSIZE = 0x0083;
		internal const int WM_NCPAINT = 0x0085;
		internal const int WM_NCACTIVATE = 0x0086;
		internal const int WM_MOUSEACTIVATE = 0x0021;
		internal const int WM_KEYDOWN = 0x0100;
		internal const int WM_KEYUP = 0x0101;
		internal const int WM_CHAR = 0x0102;

		internal const int GW_HWNDNEXT = 2;
		internal const int GW_CHILD = 5;

		internal const int SWP_NOSIZE = 0x0001;

		// PatBlt raster operation: inverts the destination.
		internal const int DSTINVERT = 0x00550009;

		internal const int VER_PLATFORM_WIN32_NT = 2;

		#endregion

		#region enums

		internal enum BOOL
		{
			FALSE = 0,
			TRUE = 1
		}

		internal enum GWL
		{
			GWL_WNDPROC = -4,
			GWL_STYLE = -16,
			GWL_EXSTYLE = -20
		}

		internal enum GetWindow_Cmd : uint
		{
			GW_HWNDNEXT = 2,
			GW_CHILD = 5
		}

		[Flags]
		internal enum SWPFlags
		{
			SWP_NOSIZE = 0x0001,
			SWP_NOMOVE = 0x0002,
			SWP_NOZORDER = 0x0004,
			SWP_NOREDRAW = 0x0008,
			SWP_NOACTIVATE = 0x0010,
			SWP_FRAMECHANGED = 0x0020
		}

		[Flags]
		internal enum WindowStyles : uint
		{
			WS_OVERLAPPED = 0x00000000,
			WS_CLIPSIBLINGS = 0x04000000,
			WS_VISIBLE = 0x10000000,
			WS_CHILD = 0x40000000
		}

		internal enum WindowsMessages
		{
			WM_PAINT = 0x000F,
			WM_ERASEBKGND = 0x0014,
			WM_SETTINGCHANGE = 0x001A,
			WM_WINDOWPOSCHANGING = 0x0046,
			WM_PARENTNOTIFY = 0x0210,
			WM_THEMECHANGED = 0x031A
		}

		/// <summary>
		/// Events in the low word of WM_PARENTNOTIFY's wParam.
		/// </summary>
		internal enum ParentNotify
		{
			WM_DESTROY = 0x0002
		}

		internal enum SHOWWINDOW
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1
		}

		/// <summary>
		/// GetStockObject indexes.
		/// </summary>
		internal enum Color
		{
			HOLLOW_BRUSH = 5
		}

		internal enum EdgeStyle : uint
		{
			BDR_SUNKENOUTER = 0x0002
		}

		internal enum EdgeFlag : uint
		{
			BF_RECT = 0x000F
		}

		internal enum HookType
		{
			WH_KEYBOARD = 2
		}

		/// <summary>
		/// Item types of the Office task-pane host (explorer bars), numbered after the Outlook item
		/// types (AdxItemType 0..18), so an Outlook pane is never an explorer bar. Not Windows SDK
		/// values.
		/// </summary>
		internal enum MSOCTL
		{
			msoctlExplorerBar = 100,
			msoctlExplorerBarExpando2 = 102
		}

		#endregion

		#region structs and delegates

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWPOS
		{
			public IntPtr hwnd;
			public IntPtr hwndInsertAfter;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public int flags;
		}

		/// <summary>
		/// NCCALCSIZE_PARAMS: rect0 is the proposed window rectangle on entry and the client
		/// rectangle on return.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct NCCalcSizePARAM
		{
			public RECT rect0;
			public RECT rect1;
			public RECT rect2;
			public IntPtr lppos;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct MSG
		{
			public IntPtr hwnd;
			public int Msg;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public System.Drawing.Point pt;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal class OSVERSIONINFO
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
		}

		internal delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

		internal delegate int WindowsProc(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam);

		#endregion

		#region user32

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern uint RegisterWindowMessage(string lpString);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		internal static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool IsWindowUnicode(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		internal static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		internal static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		internal static extern bool OffsetRect(ref RECT lprc, int dx, int dy);

		[DllImport("user32.dll")]
		internal static extern bool ScreenToClient(IntPtr hWnd, ref System.Drawing.Point lpPoint);

		[DllImport("user32.dll")]
		internal static extern bool ClientToScreen(IntPtr hWnd, ref System.Drawing.Point lpPoint);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		internal static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, SHOWWINDOW nCmdShow);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		[DllImport("user32.dll")]
		internal static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

		[DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
		internal static extern bool APILockWindowUpdate(IntPtr hWndLock);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		internal static extern bool DrawEdge(IntPtr hdc, ref RECT qrc, uint edge, uint grfFlags);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SetWindowsHookEx(HookType idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

		[DllImport("user32.dll")]
		internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll")]
		internal static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool GetKeyboardState(byte[] lpKeyState);

		[DllImport("user32.dll")]
		private static extern int ToAscii(uint uVirtKey, uint uScanCode, byte[] lpKeyState, out ushort lpChar, uint uFlags);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		// 32-bit user32 has only the Get/SetWindowLong entry points; 64-bit user32 adds the ...Ptr
		// ones, which carry a whole pointer.
		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowLongW(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowLongA(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowLongPtrW(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowLongPtrA(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowLongW(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowLongA(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowLongPtrW(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowLongPtrA(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		#endregion

		#region gdi32

		[DllImport("gdi32.dll")]
		internal static extern bool PatBlt(IntPtr hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, int dwRop);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr GetStockObject(Color fnObject);

		// gdi32 Rectangle, renamed so it does not meet System.Drawing.Rectangle.
		[DllImport("gdi32.dll", EntryPoint = "Rectangle")]
		internal static extern bool RectangleCE(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		#endregion

		#region uxtheme

		[DllImport("uxtheme.dll")]
		internal static extern bool IsAppThemed();

		[DllImport("uxtheme.dll")]
		internal static extern bool IsThemeActive();

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hWnd, string pszClassList);

		/// <summary>
		/// The caller keeps the theme handle as an int; it is only tested against zero.
		/// </summary>
		internal static int OpenThemeData(int hWnd, string pszClassList)
		{
			return (int)OpenThemeData((IntPtr)hWnd, pszClassList).ToInt64();
		}

		[DllImport("uxtheme.dll")]
		internal static extern int CloseThemeData(IntPtr hTheme);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetCurrentThemeName(StringBuilder pszThemeFileName, int dwMaxNameChars,
			StringBuilder pszColorBuff, int cchMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);

		#endregion

		#region kernel32 and ole32

		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		internal static extern bool GetVersionEx([In, Out] OSVERSIONINFO lpVersionInfo);

		[DllImport("ole32.dll")]
		internal static extern int GetRunningObjectTable(int reserved, out UCOMIRunningObjectTable pprot);

		[DllImport("ole32.dll")]
		internal static extern int CreateBindCtx(int reserved, out UCOMIBindCtx ppbc);

		#endregion

		#region helpers

		/// <summary>
		/// Registers one of the library's window messages under its name as written, so every window
		/// that registers the same name gets the same id.
		/// </summary>
		internal static int ADXRegisterWindowMessage(string lpString)
		{
			return (int)RegisterWindowMessage(lpString);
		}

		/// <summary>
		/// Reads a window long through the A or W entry point that matches the window's character
		/// set, so GWL_WNDPROC gives the procedure the window itself calls.
		/// </summary>
		internal static IntPtr GetWindowLongCheckUnicode(IntPtr hWnd, int nIndex)
		{
			if (IntPtr.Size == 8)
				return IsWindowUnicode(hWnd) ? GetWindowLongPtrW(hWnd, nIndex) : GetWindowLongPtrA(hWnd, nIndex);
			return IsWindowUnicode(hWnd) ? GetWindowLongW(hWnd, nIndex) : GetWindowLongA(hWnd, nIndex);
		}

		private static IntPtr SetWindowLongCheckUnicode(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			if (IntPtr.Size == 8)
				return IsWindowUnicode(hWnd) ? SetWindowLongPtrW(hWnd, nIndex, dwNewLong) : SetWindowLongPtrA(hWnd, nIndex, dwNewLong);
			return IsWindowUnicode(hWnd) ? SetWindowLongW(hWnd, nIndex, dwNewLong) : SetWindowLongA(hWnd, nIndex, dwNewLong);
		}

		/// <summary>
		/// Writes a 32-bit value (a style, or a procedure pointer the caller took with ToInt32); it is
		/// widened back with its sign. Returns the previous value.
		/// </summary>
		internal static IntPtr SetWindowLong2CheckUnicode(IntPtr hWnd, int nIndex, uint dwNewLong)
		{
			return SetWindowLongCheckUnicode(hWnd, nIndex, new IntPtr((int)dwNewLong));
		}

		/// <summary>
		/// Installs the delegate as the window procedure. The caller must keep the delegate alive while
		/// it is installed. Returns the previous procedure.
		/// </summary>
		internal static IntPtr SetWindowProcCheckUnicode(IntPtr hWnd, int nIndex, WindowsProc newProc)
		{
			return SetWindowLongCheckUnicode(hWnd, nIndex, Marshal.GetFunctionPointerForDelegate(newProc));
		}

		/// <summary>
		/// Adds style bits to GWL_STYLE.
		/// </summary>
		internal static void SetWinAPIProperty(IntPtr hWnd, WindowStyles style)
		{
			uint current = (uint)GetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_STYLE).ToInt64();
			SetWindowLong2CheckUnicode(hWnd, (int)GWL.GWL_STYLE, current | (uint)style);
		}

		/// <summary>
		/// Removes style bits from GWL_STYLE.
		/// </summary>
		internal static void UnSetWinAPIProperty(IntPtr hWnd, WindowStyles style)
		{
			uint current = (uint)GetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_STYLE).ToInt64();
			SetWindowLong2CheckUnicode(hWnd, (int)GWL.GWL_STYLE, current & ~(uint)style);
		}

		/// <summary>
		/// Removes extended style bits (WS_EX_*) from GWL_EXSTYLE.
		/// </summary>
		internal static void UnSetExWinAPIProperty(IntPtr hWnd, int exStyle)
		{
			uint current = (uint)GetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_EXSTYLE).ToInt64();
			SetWindowLong2CheckUnicode(hWnd, (int)GWL.GWL_EXSTYLE, current & ~(uint)exStyle);
		}

		/// <summary>
		/// Makes a hosted form a child window again, e.g. when focus goes back to the host.
		/// </summary>
		internal static void SetCHILDStyle(IntPtr hWnd)
		{
			SetWinAPIProperty(hWnd, WindowStyles.WS_CHILD);
		}

		/// <summary>
		/// Drops WS_CHILD, so the hosted form can take activation and keyboard focus for itself.
		/// WS_OVERLAPPED is no bit of its own: an overlapped window is one without WS_CHILD.
		/// </summary>
		internal static void SetOVERLAPPEDStyle(IntPtr hWnd)
		{
			UnSetWinAPIProperty(hWnd, WindowStyles.WS_CHILD);
		}

		/// <summary>
		/// SetWindowPos that leaves the window with the style it had before: if a window procedure
		/// changed GWL_STYLE while the window was moved, the old style is written back.
		/// </summary>
		internal static bool SetWindowPosAndRestoreStyle(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags)
		{
			IntPtr style = GetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_STYLE);
			bool result = SetWindowPos(hWnd, hWndInsertAfter, X, Y, cx, cy, uFlags);
			if (GetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_STYLE) != style)
				SetWindowLongCheckUnicode(hWnd, (int)GWL.GWL_STYLE, style);
			return result;
		}

		/// <summary>
		/// True when the window's rectangle has no width or no height (a hidden pane).
		/// </summary>
		internal static bool EmptySize(IntPtr hWnd)
		{
			RECT r;
			GetWindowRect(hWnd, out r);
			return (r.Right - r.Left) <= 0 || (r.Bottom - r.Top) <= 0;
		}

		internal static System.Drawing.Rectangle GetNetRect(RECT R)
		{
			return System.Drawing.Rectangle.FromLTRB(R.Left, R.Top, R.Right, R.Bottom);
		}

		/// <summary>
		/// Packs R, G and B into a GDI COLORREF (0x00BBGGRR).
		/// </summary>
		internal static uint ColorToRGB(byte R, byte G, byte B)
		{
			return (uint)(R | (G << 8) | (B << 16));
		}

		/// <summary>
		/// The character a keystroke gives with the current keyboard state (Enter gives 13, Ctrl+C
		/// gives 3), or 0 when it gives none. KeyData is the keystroke's lParam; its bits 16-23 hold
		/// the scan code.
		/// </summary>
		internal static int GetCharAscii(int KeyCode, int KeyData)
		{
			byte[] keyState = new byte[256];
			GetKeyboardState(keyState);
			ushort chars;
			if (ToAscii((uint)KeyCode, (uint)((KeyData >> 16) & 0xFF), keyState, out chars, 0) == 1)
				return chars & 0xFF;
			return 0;
		}

		/// <summary>
		/// The top-level Outlook window (class rctrl_renwnd32) whose caption is the explorer's caption.
		/// A caption that cannot be read throws to the caller, which treats the handle as unknown.
		/// </summary>
		internal static IntPtr GetExplorerWindowHandle(object explorer)
		{
			string caption = Convert.ToString(explorer.GetType().InvokeMember("Caption",
				System.Reflection.BindingFlags.GetProperty, null, explorer, new object[] {}));
			return FindCaptionWindow("rctrl_renwnd32", caption);
		}

		/// <summary>
		/// The top-level window of an inspector, found by the inspector's caption. With wordEditor
		/// set it is the Word window (OpusApp) that Outlook 2000-2003 use for WordMail; Outlook 2007
		/// has no such window, so zero is returned. Otherwise it is the Outlook inspector window
		/// (rctrl_renwnd32). Of windows with the same caption the one highest in the z-order, the
		/// newest, is taken.
		/// </summary>
		internal static IntPtr GetNewInspectorWindowHandle(object inspector, ADXOutlookVersion version, bool wordEditor)
		{
			string className = "rctrl_renwnd32";
			if (wordEditor)
			{
				if (version == ADXOutlookVersion.v2007)
					return IntPtr.Zero;
				className = "OpusApp";
			}
			return FindCaptionWindow(className, OutlookUtils.GetInspectorCaption(inspector));
		}

		/// <summary>
		/// A caption that could not be read finds no window, rather than any window of the class.
		/// </summary>
		private static IntPtr FindCaptionWindow(string className, string caption)
		{
			if (caption == null)
				return IntPtr.Zero;
			return FindWindow(className, caption);
		}

		#endregion
	}
}
