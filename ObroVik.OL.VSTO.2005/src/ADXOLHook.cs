using System;
using System.Windows.Forms;

namespace ObroVik.OL{
	/// <summary>
	/// Thread keyboard hook that forwards selected keys to the focused hosted form.
	/// </summary>
	internal class ADXOLHook{
		/// <summary>
		/// The delegate is kept in a field so the native hook does not call a collected delegate.
		/// </summary>
		private WindowsAPI.HookProc CallbackDelegate = null;

		private IntPtr HookHandle = IntPtr.Zero;
		private IntPtr ActiveHandle = IntPtr.Zero;
		private IntPtr FormHandle = IntPtr.Zero;
		private OBDELIXAuditKeys AuditKeys = new OBDELIXAuditKeys();
		
		internal System.Windows.Forms.Keys[] SearchKeys = new System.Windows.Forms.Keys[] {Keys.Back, Keys.Tab, Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.Delete, Keys.End, Keys.Home, Keys.PageUp, Keys.PageDown, Keys.Enter };
		
		public ADXOLHook(){
			CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
			// A WH_KEYBOARD hook on the current thread needs no module handle.
			HookHandle = WindowsAPI.SetWindowsHookEx(WindowsAPI.HookType.WH_KEYBOARD, CallbackDelegate, IntPtr.Zero, (int) WindowsAPI.GetCurrentThreadId());
		}
		
		public void Dispose(){
			WindowsAPI.UnhookWindowsHookEx(HookHandle);
		}

		private void HookAction_SetFormStyleOVERLAPPED(){
			if (FormHandle != IntPtr.Zero)
				WindowsAPI.SetOVERLAPPEDStyle(FormHandle);
		}

		private void HookAction_SetFormStyleCHILD(){
			if (FormHandle != IntPtr.Zero) {
				WindowsAPI.SetCHILDStyle(FormHandle);
				FormHandle = IntPtr.Zero;
			}
		}

		private bool ProcessKeyAction(int KeyCode, int KeyData){
			bool Done = false;
			WindowsAPI.MSG Msg;
			Msg = new WindowsAPI.MSG();
			Msg.wParam = (IntPtr) KeyCode;			
			Msg.lParam = (IntPtr) KeyData;
			// The switch relies on the state that UpdateKeyState has just set for this keystroke.
			switch (AuditKeys.Items[(byte) KeyCode].State){
				case AuditKeyState.csPressed:
					ActiveHandle = WindowsAPI.GetFocus();
					if (Utils.IsAdxFormHandle(ActiveHandle, ref FormHandle) && (FormHandle != IntPtr.Zero)){
						// For Tab, the form receives a command message and does its own focus
						// move, with no key message sent.
						if (KeyCode == (int) Keys.Tab)
							WindowsAPI.SendMessage(FormHandle, Globals.msgAdxCommand, (IntPtr) 11, ActiveHandle);
						else{
							Msg.hwnd = ActiveHandle;
							Msg.Msg = WindowsAPI.WM_KEYDOWN;
							WindowsAPI.SendMessage(Msg.hwnd, Msg.Msg, Msg.wParam, Msg.lParam);
							int CharAscii = WindowsAPI.GetCharAscii(KeyCode, KeyData);
							if (CharAscii != 0) {
								Msg.wParam = (IntPtr) CharAscii;
								Msg.Msg = WindowsAPI.WM_CHAR;
								WindowsAPI.SendMessage(Msg.hwnd, Msg.Msg, Msg.wParam, Msg.lParam);
							}
						}
						Done = true;
					}
					break;
				case AuditKeyState.csReleased:
					// A key-up is forwarded only when a hosted form was found on the last press.
					if (FormHandle != IntPtr.Zero) {
						Msg.hwnd = ActiveHandle;
						Msg.Msg = WindowsAPI.WM_KEYUP;
						WindowsAPI.SendMessage(Msg.hwnd, Msg.Msg, Msg.wParam, Msg.lParam);
						Done = true;
					}
					break;
			}
			return Done;
		}

		private int CallbackFunction(int code, IntPtr wParam, IntPtr lParam) {
			bool Done = false;
			if (code == 0) {
				Keys KeyPressed = (Keys) wParam.ToInt32();
				AuditKeys.UpdateKeyState(KeyPressed, (uint)lParam.ToInt32());
				// The Ctrl+C, Ctrl+X, Ctrl+V and Ctrl/Shift+Insert clipboard shortcuts are
				// forwarded only while a modifier is down.
				if ((KeyPressed == Keys.V) || (KeyPressed == Keys.X) || (KeyPressed == Keys.C)){
					if (AuditKeys.Items[(int) Keys.ControlKey].State == AuditKeyState.csPressed)
						if (ProcessKeyAction((int) wParam, (int) lParam))
							Done = true;
				}
				if (KeyPressed == Keys.Insert)
					if ((AuditKeys.Items[(int) Keys.ControlKey].State == AuditKeyState.csPressed) || (AuditKeys.Items[(int) Keys.ShiftKey].State == AuditKeyState.csPressed))
						if (ProcessKeyAction((int) wParam, (int) lParam))
							Done = true;
				if (Array.IndexOf(SearchKeys, KeyPressed) >= 0)
					if (ProcessKeyAction((int) wParam, (int) lParam))
						Done = true;
			}
			// Returning 1 stops the client's own handling of a key already delivered to the hosted
			// form; the next hook is still called.
			if (Done){
				WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
				return 1;
			}
			else
				return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
		}
	}
}
