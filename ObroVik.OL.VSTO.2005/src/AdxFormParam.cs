/*
 * A sequential struct holding one form's handles, window procedures, layout and item type for
 * interop.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.OL
{
	#region AdxFormParam
	[StructLayout(LayoutKind.Sequential)]
	internal struct AdxFormParam
	{
		/// <summary>
		/// Marshaled as a fixed 60-character inline buffer, so longer captions are cut to fit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
		public string Caption;
		public IntPtr FormHandle;
		public IntPtr AppHandle;
		public IntPtr NewWindowProc;
		public IntPtr OldWindowProc;
		public ADXWindowLayout Layout;
		public int ItemType;
		public IntPtr List;
		public int Count;
		public WindowsAPI.WINDOWPOS MainPos;
	}
	#endregion
}
