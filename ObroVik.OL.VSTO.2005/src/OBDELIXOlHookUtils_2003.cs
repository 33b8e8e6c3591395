using System;

namespace ObroVik.OL
{
	/// <summary>
	/// Exposes Utils.GetAppWindowHandle through IHandleFinder, casting the int item type to
	/// AdxItemType.
	/// </summary>
	internal class OutlookHandleFinder : IHandleFinder
	{
		public IntPtr GetAppWindowHandle(int hostVersion, int itemType, IntPtr hostHandle)
		{
			return Utils.GetAppWindowHandle(hostVersion, (AdxItemType) itemType, hostHandle);
		}
	}

	internal class FindHandleUtils
	{
		/// <summary>
		/// Passes all arguments to Utils.FindChildWindow unchanged.
		/// </summary>
		internal static IntPtr FindChildWindow(IntPtr HWNDParent, string WindowName, string WindowClass, 
			string ExcludeChildWindowClass, bool detail)
		{
			return Utils.FindChildWindow(HWNDParent, WindowName, WindowClass, ExcludeChildWindowClass, detail);
		}
	}
}
