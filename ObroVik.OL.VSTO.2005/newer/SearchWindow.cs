/*
 * Plain data record for one tracked search window: host and own handles, state and type values,
 * three list-clearing switches, and a find counter.
 */
using System;

namespace ObroVik.OL
{
	internal class SearchWindow
	{
		public IntPtr HostHandle;
		public IntPtr WindowHandle;
		public int VisibleState;
		public int ItemType;
		public int HostVersion;

		public bool ClearWindowListIfNoOrUnvisibleHostWindow;
		public bool ClearWindowListIfSendHide;
		public bool ClearWindowListIfSendShow;
		public int FindCount = 0;
	}
}
