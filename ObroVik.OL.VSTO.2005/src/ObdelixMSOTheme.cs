/*
 * Creates a hidden child window of the desktop whose only job is to receive broadcast messages. On
 * a theme change, a settings change or msgMSOBroadcastChange, it sends WM_THEMECHANGED and then
 * WM_PAINT to the AdxTheme window it was given. ThemeIndex reads the registry again on every
 * access.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.OL
{
	internal class ObdelixMSOTheme: NativeWindow
	{
		private IntPtr _adxHandle;
		private AdxTheme fObdelixTheme = null;

		internal IntPtr AdxHandle
		{
			get
			{
				// The handle is read from the base window on first use and cached afterwards.
				if (this._adxHandle == IntPtr.Zero)
					this._adxHandle = this.Handle;
				return this._adxHandle;
			}
		}

		public ObdelixMSOTheme(AdxTheme AObdelixTheme)
		{
			CreateParams p = new CreateParams();
			p.Parent = WindowsAPI.GetDesktopWindow();
			p.Style = Convert.ToInt32 
				(WindowsAPI.WindowStyles.WS_CHILD);
			p.Caption = "";
			base.CreateHandle(p);
			if (base.Handle == IntPtr.Zero)
				System.Windows.Forms.MessageBox.Show("ADXMSOTheme does not have a handle");
			this.fObdelixTheme = AObdelixTheme;
		}

		private int GetThemeIndex()
		{
			Microsoft.Win32.RegistryKey key = null;
			int retVal = 0;
			try
			{
				// CreateSubKey opens each level, creating any that are missing, so key is normally
				// non-null. A missing Theme value yields 0.
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software")
					.CreateSubKey(@"Microsoft").CreateSubKey(@"Office")
					.CreateSubKey(@"12.0").CreateSubKey(@"Common");
				if (key != null)
					retVal = (int)key.GetValue("Theme",0);
			}
			finally
			{
				if (key != null)
					key.Close();
			}
			return retVal;
		}

		internal int ThemeIndex
		{
			get
			{
				return GetThemeIndex();
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Default handling runs first, and only then is the theme window notified.
			base.WndProc (ref m);
			if(((m.Msg == Globals.msgMSOBroadcastChange)
				||(m.Msg == Convert.ToInt32(WindowsAPI.WindowsMessages.WM_THEMECHANGED))
				||(m.Msg == Convert.ToInt32(WindowsAPI.WindowsMessages.WM_SETTINGCHANGE))) 
				&& (this.fObdelixTheme != null))
			{
				WindowsAPI.SendMessage(this.fObdelixTheme.Handle, (int)WindowsAPI.WindowsMessages.WM_THEMECHANGED, IntPtr.Zero, IntPtr.Zero);
				WindowsAPI.SendMessage(this.fObdelixTheme.Handle, (int)WindowsAPI.WindowsMessages.WM_PAINT, IntPtr.Zero, IntPtr.Zero);
			}
		}
	}
}
