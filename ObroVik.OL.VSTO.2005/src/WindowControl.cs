/*
 * Field-only record pairing host, window and receiver handles with an item type.
 */
using System;

namespace ObroVik.OL
{
    internal class WindowControl
    {
        public System.IntPtr HostHandle;
        public System.IntPtr WindowHandle;
        public int ItemType;
        public System.IntPtr ReceiverHandle;
    }
}
