/*
 * Visibility and pane button enums, plus a sequential struct giving a region's size and state.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.OL
{
	#region enums
	internal enum VisibleState
	{
		/// <summary>
		/// Unknown (-1) marks a state that is not yet known, kept apart from hidden (0).
		/// </summary>
		Unknown					= -1,
		Unvisible				= 0,
		Visible					= 1
	}

	[Flags]
	internal enum AdxPaneButton
	{
		pbBack					= 0x2000,
		pbNext					= 0x4000,
		pbMenu					= 0x8000,
		pbClose					= 0x1600,
		pbDots					= 0x3200
	}
	#endregion

	#region structs
	[StructLayout(LayoutKind.Sequential)]
	internal struct AdxRegionParam
	{
		public int Size;
		public AdxRegionState State;
	}
	#endregion
}
