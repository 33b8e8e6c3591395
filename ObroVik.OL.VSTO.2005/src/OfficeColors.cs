using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

namespace ObroVik.OL {
	/// <summary>
	/// Colour table for the client's visual themes, held as instance fields. Each palette suffix
	/// names one theme: Blue, HomeStead, Metallic, Royale and Classic for panes and buttons, and
	/// Blue, Silver and Black for the MSO set.
	/// </summary>
	internal class OfficeColors {
		/// <summary>
		/// Window frame and back colours exist only for the Blue, HomeStead and Metallic themes;
		/// Royale and Classic have none here.
		/// </summary>
		internal Color clWndFrameBlue				= Color.FromArgb(0, 44, 148);
		internal Color clWndFrameHomeStead			= Color.FromArgb(99, 130, 90);
		internal Color clWndFrameMetallic			= Color.FromArgb(123, 125, 148);
		internal Color clWndBackBlue				= Color.FromArgb(214, 227, 247);
		internal Color clWndBackHomeStead			= Color.FromArgb(239, 239, 231);
		internal Color clWndBackMetallic			= Color.FromArgb(247, 243, 247);
		/// <summary>
		/// The MSO button focus and selection colours are shared by all MSO palettes, so there is
		/// no per-theme variant.
		/// </summary>
		internal Color clMSOBtnFocusedStyleBegin	= Color.FromArgb(255, 245, 204);
		internal Color clMSOBtnFocusedStyleEnd		= Color.FromArgb(255, 220, 122);
		internal Color clMSOBtnFrameFocused			= Color.FromArgb(255, 189, 105);
		internal Color clMSOBtnFrameSelected		= Color.FromArgb(251, 203, 60);
		internal Color clMSOBtnSelectedStyleBegin	= Color.FromArgb(252, 151, 61);
		internal Color clMSOBtnSelectedStyleEnd		= Color.FromArgb(255, 184, 94);
		/// <summary>
		/// A Begin/End pair gives the two ends of one gradient, so a change to one end should be
		/// checked against the other.
		/// </summary>
		internal Color clMSOPaneBlueBegin			= Color.FromArgb(227, 239, 255);
		internal Color clMSOPaneBlueEnd				= Color.FromArgb(179, 212, 255);
		internal Color clMSOWndFrameBlue			= Color.FromArgb(101, 147, 207);
		internal Color clMSOWndBackBlueBegin		= Color.FromArgb(191, 219, 255);
		internal Color clMSOWndBackBlueEnd			= Color.FromArgb(101, 145, 205);
		internal Color clMSOPaneSilverBegin			= Color.FromArgb(242, 242, 249);
		internal Color clMSOPaneSilverEnd			= Color.FromArgb(153, 151, 181);
		internal Color clMSOWndFrameSilver			= Color.FromArgb(111, 112, 116);
		internal Color clMSOWndBackSilverBegin		= Color.FromArgb(207, 211, 220);
		internal Color clMSOWndBackSilverEnd		= Color.FromArgb(155, 159, 166);
		/// <summary>
		/// The Black palette's pane gradient runs from white, and only its window back gradient is
		/// dark.
		/// </summary>
		internal Color clMSOPaneBlackBegin			= Color.FromArgb(255, 255, 255);
		internal Color clMSOPaneBlackEnd			= Color.FromArgb(189, 193, 200);
		internal Color clMSOWndFrameBlack			= Color.FromArgb(76, 83, 92);
		internal Color clMSOWndBackBlackBegin		= Color.FromArgb(83, 83, 83);
		internal Color clMSOWndBackBlackEnd			= Color.FromArgb(176, 176, 176);
		internal Color clPaneRoyaleBegin			= Color.FromArgb(247, 247, 247);
		internal Color clPaneRoyaleEnd				= Color.FromArgb(239, 235, 239);
		internal Color clPaneClassicBegin			= Color.FromArgb(247, 243, 247);
		internal Color clPaneClassicEnd				= Color.FromArgb(214, 211, 206);
		internal Color clPaneBlueBegin				= Color.FromArgb(216, 233, 253);
		internal Color clPaneBlueEnd				= Color.FromArgb(123, 164, 224);
		internal Color clPaneHomeSteadBegin			= Color.FromArgb(239, 243, 214);
		internal Color clPaneHomeSteadEnd			= Color.FromArgb(181, 199, 140);
		internal Color clPaneMetallicBegin			= Color.FromArgb(247, 243, 255);
		internal Color clPaneMetallicEnd			= Color.FromArgb(148, 146, 181);
		internal Color clBtnFrameClassic			= Color.FromArgb(8, 36, 107);
		/// <summary>
		/// This has the same value as clWndFrameBlue; the two fields are separate, so editing one
		/// does not change the other.
		/// </summary>
		internal Color clBtnFrameBlue				= Color.FromArgb(0, 44, 148);
		internal Color clBtnFrameHomeStead			= Color.FromArgb(57, 93, 57);
		internal Color clBtnFrameMetallic			= Color.FromArgb(74, 73, 107);
		/// <summary>
		/// In Classic both ends of the focus and select pairs are equal, so the gradient paints as
		/// a solid fill.
		/// </summary>
		internal Color clBtnFocusedClassicBegin		= Color.FromArgb(181, 190, 214);
		internal Color clBtnFocusedClassicEnd		= Color.FromArgb(181, 190, 214);
		internal Color clBtnFocusedStyleBegin		= Color.FromArgb(255, 235, 189);
		internal Color clBtnFocusedStyleEnd			= Color.FromArgb(255, 211, 148);		
		internal Color clBtnSelectClassicBegin		= Color.FromArgb(247, 247, 247);
		internal Color clBtnSelectClassicEnd		= Color.FromArgb(247, 247, 247);
		internal Color clBtnSelectBlueBegin			= Color.FromArgb(231, 239, 255);
		internal Color clBtnSelectBlueEnd			= Color.FromArgb(156, 190, 239);
		internal Color clBtnSelectHomeSteadBegin	= Color.FromArgb(239, 239, 214);
		internal Color clBtnSelectHomeSteadEnd		= Color.FromArgb(198, 211, 165);
		internal Color clBtnSelectMetallicBegin		= Color.FromArgb(231, 235, 247);
		internal Color clBtnSelectMetallicEnd		= Color.FromArgb(198, 195, 214);
	}
}
