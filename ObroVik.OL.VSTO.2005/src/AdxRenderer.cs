/*
 * Enums and color structs for drawing panes and buttons. They cover gradient style and direction,
 * draw mode, button item states, command codes and key press states.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	#region enums
	internal enum AdxGradientStyle
	{
		/// <summary>
		/// Members take implicit values from 0 (gtCornerTopLeft) to 11 (gtTopToBottom) in
		/// declaration order, so inserting a member shifts every later value.
		/// </summary>
		gtCornerTopLeft,
		gtCornerTopRight,
		gtCornerBottomRight,
		gtCornerBottomLeft,
		gtDiagonalRising,
		gtDiagonalFalling,
		gtEllipse,
		gtPyramid,
		gtVerticalToCenter,
		gtHorizontalToCenter,
		gtLeftToRight,
		gtTopToBottom
	}

	internal enum AdxGradientDirection
	{
		gdNormal,
		gdInverse,
		/// <summary>
		/// gdForward is an alias of gdNormal (0), not a third direction.
		/// </summary>
		gdForward = gdNormal
	}

	/// <summary>
	/// The Begin and End pairs hold the two colors for the focused, selected and pane states.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct ButtonColor
	{
		public Color Border;
		public Color Background;
		public Color FocusedBegin;
		public Color FocusedEnd;
		public Color SelectedBegin;
		public Color SelectedEnd;
		public Color PaneBegin;
		public Color PaneEnd;
	}

	internal enum DrawMode
	{
		drwThemed,
		drwSimple,
		drwGradient
	}

	internal enum AdxCommand
	{
		adxUnknown			= 0x0000,
		adxEmulateTab		= 0x000B,
		adxEmulateKey		= 0x0016
	}

	internal enum AdxItemState
	{
		isUp,
		isFocused,
		isPressed,
		isDisabled
	}

	internal enum AuditKeyState
	{
		csPressed		= 0x0F,
		csReleased		= 0xF0
	}
	#endregion

	#region structs
	[StructLayout(LayoutKind.Sequential)]
	internal struct AuditKey
	{
		internal bool EnableAction;
		internal AuditKeyState State;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct WindowColor
	{
		public Color Border;
		public Color Background;
		public Color Shadow;
		public Color Caption;
	}
	#endregion
}
