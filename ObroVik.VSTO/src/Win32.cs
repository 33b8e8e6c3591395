using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The Windows functions the modules call: the keyboard hook, window tests and the OLE picture.
	/// </summary>
	internal sealed class Win32
	{
		private Win32()
		{
		}

		internal delegate int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam);

		internal delegate void SendAsyncProc(int hwnd, uint uMsg, uint dwData, int lResult);

		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[StructLayout(LayoutKind.Sequential)]
		internal struct PICTDESC
		{
			public int cbSizeOfStruct;
			public int picType;
			public int handle1;
			public int handle2;
			public int handle3;
		}

		[DllImport("user32.dll")]
		internal static extern int SetWindowsHookEx(int idHook, KeyboardHookProc lpfn, IntPtr hMod, int dwThreadId);

		[DllImport("user32.dll")]
		internal static extern bool UnhookWindowsHookEx(int idHook);

		[DllImport("user32.dll")]
		internal static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		internal static extern int GetCurrentThreadId();

		[DllImport("user32.dll")]
		internal static extern short GetKeyState(int nVirtKey);

		[DllImport("user32.dll")]
		internal static extern bool SendMessageCallback(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam,
			SendAsyncProc lpCallBack, int dwData);

		[DllImport("user32.dll")]
		internal static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("oleaut32.dll")]
		internal static extern int OleCreatePictureIndirect(ref PICTDESC pPictDesc, ref Guid riid, bool fOwn,
			[MarshalAs(UnmanagedType.Interface)] ref IPictureDisp lplpvObj);

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumThreadWindows(int dwThreadId, EnumWindowsProc lpfn, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		/// <summary>
		/// Collects the windows of a class and/or caption (a null one is not tested): the children
		/// of parent, or with a zero parent the top-level windows of the thread threadId (0: of
		/// every thread).
		/// </summary>
		internal class FindWindow
		{
			private ArrayList handles = new ArrayList();
			private string className;
			private string caption;

			internal FindWindow(IntPtr parent, int threadId, string className, string caption)
			{
				this.className = className;
				this.caption = caption;
				EnumWindowsProc proc = new EnumWindowsProc(this.OnWindow);
				if (parent != IntPtr.Zero)
					EnumChildWindows(parent, proc, IntPtr.Zero);
				else if (threadId != 0)
					EnumThreadWindows(threadId, proc, IntPtr.Zero);
				else
					EnumWindows(proc, IntPtr.Zero);
				GC.KeepAlive(proc);
			}

			internal ArrayList Handles
			{
				get { return handles; }
			}

			private bool OnWindow(IntPtr hWnd, IntPtr lParam)
			{
				StringBuilder text = new StringBuilder(256);
				if (className != null)
				{
					GetClassName(hWnd, text, text.Capacity);
					if (text.ToString() != className)
						return true;
				}
				if (caption != null)
				{
					text.Length = 0;
					GetWindowText(hWnd, text, text.Capacity);
					if (text.ToString() != caption)
						return true;
				}
				handles.Add(hWnd);
				return true;
			}
		}
	}
}
