/*
 * Plain record pairing host and window handles with item type and receiver handle.
 */
using System;

namespace ObroVik.OL
{
	internal class WindowControl
	{
		public IntPtr HostHandle;
		public IntPtr WindowHandle;
		public int ItemType;
		public IntPtr ReceiverHandle = IntPtr.Zero;
	}
}
