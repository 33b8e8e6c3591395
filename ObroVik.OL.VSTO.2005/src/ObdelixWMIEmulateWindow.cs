/*
 * Wraps a control in an extra window placed between the control and its parent. The constructor
 * puts the wrapper into the parent, sizes it to the parent's client area and moves the control
 * inside it; Dispose reverses that. WndProc answers msgWMIGetControl with the control's handle,
 * tracks changes in the parent's size on msgWMIPosChange, resizes the control on msgWMISetPos, and
 * suppresses background erasing.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.OL
{
	internal class ObdelixWMIEmulateWindow : NativeWindow, IDisposable
	{
		private IntPtr fParentControlHandle;
		private IntPtr fControlHandle;
		private WindowsAPI.WINDOWPOS MainPos;
		WindowsAPI.RECT fRect;
		private int OffsetX, OffsetY;
		bool fResponse;

		public ObdelixWMIEmulateWindow(IntPtr ControlHandle)
		{
			CreateParams cp = new CreateParams();
			cp.Caption = Globals.AdxWMIEmulateWindowCaption;
			base.CreateHandle (cp);
			fControlHandle = ControlHandle;
			fResponse = true;
			// With a zero handle the wrapper window exists but is never placed or shown.
			if (fControlHandle.ToInt32() > 0)
			{
				WindowsAPI.RECT rect; 
				WindowsAPI.GetWindowRect (fControlHandle, out rect);
				WindowsAPI.GetWindowRect(WindowsAPI.GetParent (fControlHandle), out fRect);
				// The offsets are how much larger the parent window is than the control, minus 4.
				// With a parent 500 wide and a control 400 wide, OffsetX is 96, so a later
				// msgWMISetPos with cx=600 makes the control 504 wide.
				OffsetX = fRect.Right - fRect.Left - (rect.Right - rect.Left) - 4;
				OffsetY = fRect.Bottom - fRect.Top - (rect.Bottom - rect.Top) - 4;
				WindowsAPI.SetParent (this.Handle, WindowsAPI.GetParent (fControlHandle));
				// fRect now holds the parent's client rectangle, which is the baseline
				// msgWMIPosChange compares against.
				WindowsAPI.GetClientRect (WindowsAPI.GetParent (fControlHandle), out fRect);
				MainPos.x = 0;
				MainPos.y = 0;
				MainPos.cx = fRect.Right - fRect.Left;
				MainPos.cy = fRect.Bottom - fRect.Top;
				WindowsAPI.SetWindowPosAndRestoreStyle (this.Handle, IntPtr.Zero, MainPos.x, MainPos.y, MainPos.cx, MainPos.cy, (int)(WindowsAPI.SWPFlags.SWP_NOZORDER|WindowsAPI.SWPFlags.SWP_NOACTIVATE));
				// The style becomes a visible child that clips its siblings.
				WindowsAPI.SetWindowLong2CheckUnicode (this.Handle, (int)WindowsAPI.GWL.GWL_STYLE, (uint)(WindowsAPI.WindowStyles.WS_CLIPSIBLINGS|WindowsAPI.WindowStyles.WS_VISIBLE|WindowsAPI.WindowStyles.WS_CHILD));
				fParentControlHandle = WindowsAPI.GetParent (fControlHandle);
				// The original parent is recorded before the control is moved under the wrapper,
				// so Dispose can return it there.
				WindowsAPI.SetParent (fControlHandle, this.Handle);
				WindowsAPI.ShowWindowAsync (this.Handle, Convert.ToInt32(WindowsAPI.SHOWWINDOW.SW_SHOWNORMAL));
			}
		}

		public void Dispose()
		{
			// The control is put back under its parent only if both windows still exist. This
			// comes before the wrapper is destroyed, which would destroy its child windows too.
			if (WindowsAPI.IsWindow(fParentControlHandle) && WindowsAPI.IsWindow(fControlHandle))
				WindowsAPI.SetParent(fControlHandle, fParentControlHandle);

			fParentControlHandle = IntPtr.Zero;
			// The wrapper is hidden and detached from the parent before its handle is destroyed.
			WindowsAPI.ShowWindow (this.Handle, WindowsAPI.SHOWWINDOW.SW_HIDE);
			WindowsAPI.SetParent(this.Handle, WindowsAPI.GetDesktopWindow());
			DestroyHandle ();
		}

		protected override void WndProc(ref Message m)
		{
			if(!fResponse)
				base.WndProc (ref m);
			else if (m.Msg == Globals.msgWMIGetControl)
			{
				m.Result = fControlHandle;
			}
			else
			{
				if (m.Msg == Globals.msgWMIPosChange)
				{
					WindowsAPI.RECT rect;
					WindowsAPI.GetClientRect(WindowsAPI.GetParent(this.Handle), out rect);
					// The wrapper grows by the change in the parent's client size. If the client
					// width goes from 800 to 850, dx is 50 and MainPos.cx increases by 50. The new
					// rectangle becomes the baseline for the next change.
					int dx = rect.Right - rect.Left - (fRect.Right - fRect.Left);
					int dy = rect.Bottom - rect.Top - (fRect.Bottom - fRect.Top);
					fRect = rect;
					if (dx != 0 || dy != 0)
					{
						MainPos.cx = MainPos.cx + dx;
						MainPos.cy = MainPos.cy + dy;
						WindowsAPI.SetWindowPosAndRestoreStyle (this.Handle, IntPtr.Zero, 0, 0, MainPos.cx, MainPos.cy, (int)(WindowsAPI.SWPFlags.SWP_NOACTIVATE|WindowsAPI.SWPFlags.SWP_NOZORDER|WindowsAPI.SWPFlags.SWP_NOMOVE));
					}
				}
				if (m.Msg == Globals.msgWMISetPos) 
				{
					WindowsAPI.WINDOWPOS ptr = AdxMarshal.PtrToWINDOWPOS(m.LParam);
					// Only the size is applied, reduced by the offsets, and the position is left
					// unchanged.
					WindowsAPI.SetWindowPosAndRestoreStyle (fControlHandle, IntPtr.Zero, 0, 0, ptr.cx - OffsetX, ptr.cy - OffsetY, (int)(WindowsAPI.SWPFlags.SWP_NOMOVE|WindowsAPI.SWPFlags.SWP_NOACTIVATE|WindowsAPI.SWPFlags.SWP_NOREDRAW|WindowsAPI.SWPFlags.SWP_FRAMECHANGED));
				}
				if (m.Msg == Convert.ToInt32(WindowsAPI.WindowsMessages.WM_ERASEBKGND))
					m.Result = (IntPtr)1;
				else
					base.WndProc (ref m);
			}
		}
	}
}
