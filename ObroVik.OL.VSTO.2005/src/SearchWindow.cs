/*
 * Field-only record grouping host and window handles, visibility, item type and host version with
 * three list-clearing switches and a find counter.
 */
using System;

namespace ObroVik.OL
{
    internal class SearchWindow
    {
        public System.IntPtr HostHandle;
        public System.IntPtr WindowHandle;
        public int VisibleState;
        public int ItemType;
        public int HostVersion;
        public bool ClearWindowListIfNoOrUnvisibleHostWindow;
        public bool ClearWindowListIfSendHide;
        public bool ClearWindowListIfSendShow;

        public int FindCount;
    }
}
