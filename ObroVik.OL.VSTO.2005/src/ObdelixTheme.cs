/*
 * Works out the colours used to paint the add-in's frames and backgrounds from the host Office
 * version or the current Windows visual style, and draws with them. The constructor sets fallback
 * colours and checks whether visual styles can be used. Initialize records the host version and
 * calls AdxRefresh, which fills fWndColor and fBtnColor. The drawing methods only read those
 * colours, so Initialize must run before drawing for themed output. The hidden control also gets
 * window messages, and a theme change triggers AdxRefresh again.
 */
using System;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.OL 
{
	internal class AdxTheme : System.Windows.Forms.Control
	{
		internal int fAppVersion = 0;
		protected IntPtr fHostHandle;
		protected int fItemType;

		protected WindowColor fWndColor = new WindowColor();
		protected ButtonColor fBtnColor =  new ButtonColor();
		protected AdxGradient fGradient = new AdxGradient();

		private bool fThemeActive = false;
		private bool fThemesAvailable = false;
		private string fThemeFileName;
		private string fColorBuf;

		/// <summary>
		/// Theme handle from OpenThemeData stored as an int; 0 means none was opened, and Dispose
		/// closes it only when non-zero.
		/// </summary>
		private int fTheme = 0;
		private bool fOfficeThemeAvailable = false;
		private OfficeColors OfficeColor = new OfficeColors();
		private ObdelixMSOTheme MSO_Message = null;

		internal Graphics grBitmap = null;
		internal Bitmap fBitmap = null;

		protected Graphics thisGraphics = null;

		private string fSizeBuf = "";
		private int fBackgroundColor = 0;
		private int fFrameColor = 0;

		public AdxTheme()
		{
			this.Visible = false;
			this.fThemesAvailable = false;
			this.Height = 0;
			this.Width = 0;
			this.Text = "";
			fWndColor.Background = SystemColors.ControlLightLight;
			fWndColor.Border = Color.Black;
			fBtnColor.Border = SystemColors.Window;
			fBtnColor.FocusedBegin = SystemColors.ActiveBorder;
			fBtnColor.FocusedEnd = SystemColors.Window;
			fBtnColor.SelectedBegin = SystemColors.ActiveCaptionText;
			fBtnColor.SelectedEnd = SystemColors.ActiveCaptionText;
			fBtnColor.PaneBegin = SystemColors.Window;
			fBtnColor.PaneEnd = SystemColors.Window;

			bool fNewStyle = false;

			WindowsAPI.OSVERSIONINFO OSVerInfo = new WindowsAPI.OSVERSIONINFO();
			OSVerInfo.dwOSVersionInfoSize = Marshal.SizeOf(OSVerInfo);
			WindowsAPI.GetVersionEx(OSVerInfo);
			// True for version 5.1 or later: 5.0 gives false, 5.1 and 6.0 give true.
			fNewStyle = (((OSVerInfo.dwMajorVersion == 5) && (OSVerInfo.dwMinorVersion >= 1)) || (OSVerInfo.dwMajorVersion > 5));

			// Theme data is opened only on the NT platform with that version or later; otherwise
			// fThemesAvailable stays false and AdxRefresh never takes the visual-style branch.
			if (OSVerInfo.dwPlatformId == WindowsAPI.VER_PLATFORM_WIN32_NT) 
			{ 
				if (fNewStyle) 
				{ 
					fTheme = WindowsAPI.OpenThemeData(fHostHandle.ToInt32(), "Window");
					fThemesAvailable = WindowsAPI.IsAppThemed();
				}
			}
			
		}

		public void Dispose()
		{
			fGradient.Dispose();
			if (fTheme != 0) fTheme = WindowsAPI.CloseThemeData((IntPtr)fTheme);
			base.Dispose();
		}

		internal void AdxRefresh()
		{
			// Stays 0 when no Office theme object exists, which keeps the blue palette below.
			int MSO_Ind = 0;

			// Resets the colours before a branch overrides them, so a refresh after a theme change
			// does not keep the previous palette.
			fWndColor.Background = SystemColors.ControlLightLight;
			fWndColor.Border = SystemColors.ControlDark;
			fBtnColor.Border = Color.Black;
			fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
			fBtnColor.SelectedBegin = SystemColors.ActiveCaptionText;
			fBtnColor.SelectedEnd = SystemColors.ActiveCaptionText;
			fBtnColor.PaneBegin = SystemColors.Control;
			fBtnColor.PaneEnd = SystemColors.Control;

			// The Office branch wins over Windows visual styles, so an Office 12 host never reads
			// the Windows theme name.
			if (fOfficeThemeAvailable) 
			{
				if (MSO_Message != null) MSO_Ind = MSO_Message.ThemeIndex;
	
				fBtnColor.FocusedBegin = OfficeColor.clMSOBtnFocusedStyleBegin;
				fBtnColor.FocusedEnd = OfficeColor.clMSOBtnFocusedStyleEnd;
				fBtnColor.SelectedBegin = OfficeColor.clMSOBtnSelectedStyleBegin;
				fBtnColor.SelectedEnd = OfficeColor.clMSOBtnSelectedStyleEnd;
	
				// Default blue style
				fWndColor.Background = OfficeColor.clMSOWndBackBlueBegin;
				fWndColor.Shadow = OfficeColor.clMSOWndBackBlueEnd;
				fWndColor.Border = OfficeColor.clMSOWndFrameBlue;
				fBtnColor.PaneBegin = OfficeColor.clMSOPaneBlueBegin;
				fBtnColor.PaneEnd = OfficeColor.clMSOPaneBlueEnd;
				fBtnColor.Border = OfficeColor.clMSOBtnFrameSelected;

				// Index 2 selects silver and 3 selects black; any other value keeps the blue
				// palette set just above.
				switch (MSO_Ind) 
				{
					case 2: //Silver theme
						fWndColor.Border = OfficeColor.clMSOWndFrameSilver;
						fWndColor.Background = OfficeColor.clMSOWndBackSilverBegin;
						fWndColor.Shadow = OfficeColor.clMSOWndBackSilverEnd;
						fBtnColor.PaneBegin = OfficeColor.clMSOPaneSilverBegin;
						fBtnColor.PaneEnd = OfficeColor.clMSOPaneSilverEnd;
						break;
					case 3: //Black theme
						fWndColor.Background = OfficeColor.clMSOWndBackBlackBegin;
						fWndColor.Shadow = OfficeColor.clMSOWndBackBlackEnd;
						fWndColor.Border = OfficeColor.clMSOWndFrameBlack;
						fBtnColor.PaneBegin = OfficeColor.clMSOPaneBlackBegin;
						fBtnColor.PaneEnd = OfficeColor.clMSOPaneBlackEnd;
						break;
				}
			} 
			else if (fThemesAvailable) 
			{   
				StringBuilder fTBuf = new StringBuilder(255);
				StringBuilder fColorBuffer = new StringBuilder(255);
				StringBuilder fWndBuffer = new StringBuilder(255);
				// Each buffer holds up to 255 characters: the theme file path, the colour scheme
				// name and the size name.
				WindowsAPI.GetCurrentThemeName(fTBuf, 255, fColorBuffer, 255, fWndBuffer, 255);

				fThemeFileName = fTBuf.ToString();
				fColorBuf = fColorBuffer.ToString();
				string fThemeName = "";

				if (fTBuf.Length > 0) 
				{
					fThemeFileName = fTBuf.ToString();
					// Only the file part of the path is compared, upper-cased, so a theme file in
					// any folder whose name starts with LUNA matches.
					fThemeName = Path.GetFileName(fThemeFileName);
				}

				fThemeActive = WindowsAPI.IsThemeActive();
				fThemeName = fThemeName.ToUpper();

				// Classic gradients are the fallback when styles are off or the Luna colour scheme
				// is not one of the three names tested.
				fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedClassicBegin;
				fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedClassicEnd;
				fBtnColor.SelectedBegin = OfficeColor.clBtnSelectClassicBegin;
				fBtnColor.SelectedEnd = OfficeColor.clBtnSelectClassicEnd;
				fBtnColor.PaneBegin = OfficeColor.clPaneClassicBegin;
				fBtnColor.PaneEnd = OfficeColor.clPaneClassicEnd;

				if (fThemeActive && (fThemeName.StartsWith("LUNA"))) 
				{
					// Colour scheme names are compared upper-cased, so the match ignores case.
					if (fColorBuf.ToUpper() == "NORMALCOLOR") 
					{  
						fWndColor.Border = OfficeColor.clWndFrameBlue;
						fWndColor.Background = OfficeColor.clWndBackBlue;
						fBtnColor.Border = OfficeColor.clBtnFrameBlue;

						fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
						fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
						fBtnColor.SelectedBegin = OfficeColor.clBtnSelectBlueBegin;
						fBtnColor.SelectedEnd = OfficeColor.clBtnSelectBlueEnd;
						fBtnColor.PaneBegin = OfficeColor.clPaneBlueBegin;
						fBtnColor.PaneEnd = OfficeColor.clPaneBlueEnd;
					} 
					else if (fColorBuf.ToUpper() == "HOMESTEAD") 
					{
						fWndColor.Border = OfficeColor.clWndFrameHomeStead;
						fWndColor.Background = OfficeColor.clWndBackHomeStead;
						fBtnColor.Border = OfficeColor.clBtnFrameHomeStead;

						fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
						fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
						fBtnColor.SelectedBegin = OfficeColor.clBtnSelectHomeSteadBegin;
						fBtnColor.SelectedEnd = OfficeColor.clBtnSelectHomeSteadEnd;
						fBtnColor.PaneBegin = OfficeColor.clPaneHomeSteadBegin;
						fBtnColor.PaneEnd = OfficeColor.clPaneHomeSteadEnd;
					} 
					else if (fColorBuf.ToUpper() == "METALLIC")
					{
						fWndColor.Border = OfficeColor.clWndFrameMetallic;
						fWndColor.Background = OfficeColor.clWndBackMetallic;
						fBtnColor.Border = OfficeColor.clBtnFrameMetallic;

						fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
						fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
						fBtnColor.SelectedBegin = OfficeColor.clBtnSelectMetallicBegin;
						fBtnColor.SelectedEnd = OfficeColor.clBtnSelectMetallicEnd;
						fBtnColor.PaneBegin = OfficeColor.clPaneMetallicBegin;
						fBtnColor.PaneEnd = OfficeColor.clPaneMetallicEnd;
					}
				}
			}
		}

		internal void DrawFrame(Graphics dc, Rectangle rect, DrawMode mode)
		{
			// Modes other than drwSimple and drwThemed draw no frame.
			switch (mode) 
			{
				case DrawMode.drwSimple:
					ControlPaint.DrawBorder3D(dc, rect, Border3DStyle.SunkenOuter);
					break;
				case DrawMode.drwThemed:
					ControlPaint.DrawBorder(dc, rect, fWndColor.Border, ButtonBorderStyle.Solid);
					break;
			}
		}

		internal void DrawFrameAPI(IntPtr WinHandle, int BorderSize, DrawMode Mode)
		{
			// The window DC covers the whole window, non-client area included, so the frame can be
			// drawn over the window's own border.
			IntPtr dc = WindowsAPI.GetWindowDC(WinHandle);

			// A hollow brush keeps the Rectangle call from filling the inside, so only the outline
			// is painted.
			IntPtr hollow = WindowsAPI.GetStockObject(WindowsAPI.Color.HOLLOW_BRUSH);
			IntPtr hPrev = WindowsAPI.SelectObject(dc,hollow);

			IntPtr hPen = IntPtr.Zero;
			IntPtr pPen = IntPtr.Zero;

			WindowsAPI.RECT fRect;
			WindowsAPI.GetWindowRect(WinHandle, out fRect);
			// GetWindowRect gives screen coordinates; moving the rect to 0,0 turns it into
			// coordinates for the window DC.
			WindowsAPI.OffsetRect(ref fRect, -fRect.Left, -fRect.Top);

			switch(Mode) 
			{
				case DrawMode.drwThemed:
					uint fLongColor = WindowsAPI.ColorToRGB(fWndColor.Border.R, fWndColor.Border.G, fWndColor.Border.B);
					hPen = WindowsAPI.CreatePen(0, BorderSize, (uint)(fLongColor));
					pPen = WindowsAPI.SelectObject(dc,hPen);
					WindowsAPI.RectangleCE(dc, fRect.Left, fRect.Top, fRect.Right, fRect.Bottom);
					break;
				case DrawMode.drwSimple:
					hPen = WindowsAPI.CreatePen(0, BorderSize, (uint)SystemColors.Control.ToArgb());
					pPen = WindowsAPI.SelectObject(dc,hPen);
					WindowsAPI.DrawEdge(dc, ref fRect, (uint)WindowsAPI.EdgeStyle.BDR_SUNKENOUTER, (uint)WindowsAPI.EdgeFlag.BF_RECT);
					break;
			}

			// The original brush and pen go back into the DC before the created pen is deleted,
			// since a GDI object should not be deleted while it is selected. The DC is released
			// last.
			WindowsAPI.SelectObject(dc, hPrev);
			WindowsAPI.SelectObject(dc, pPen);
			WindowsAPI.DeleteObject(hPen);
			WindowsAPI.ReleaseDC(WinHandle, dc);

		}

		internal void DrawBackGround(Graphics dc, Rectangle rect, DrawMode mode)
		{
			// The brush starts as the system control colour, which every mode except drwThemed
			// uses.
			SolidBrush myBrush = new SolidBrush(SystemColors.Control);
			try 
			{
				switch (mode) 
				{
					case DrawMode.drwThemed:
						myBrush.Color = fWndColor.Background;
						break;
				}
				dc.FillRectangle(myBrush, rect);
			} 
			finally 
			{
				// Disposed in finally so the GDI brush is freed even if FillRectangle throws.
				myBrush.Dispose();
			}
		}

		internal void DrawTransBackGround(Graphics dc, Rectangle MainRect, Rectangle Rect, DrawMode mode)
		{
			Bitmap picture = null;
			Graphics dg = null;
			try
			{
				// An empty rectangle returns before anything is created; the finally block then
				// finds both objects null.
				if (Rect.IsEmpty) return;

				picture = new Bitmap(Rect.Width, Rect.Height);
				dg = Graphics.FromImage(picture);

				fGradient.DrawStyle = AdxGradientStyle.gtTopToBottom;
	
				// The start and end colours are taken at Rect's top-left and bottom-right corners
				// within MainRect, between the shadow and background colours.
				fGradient.BeginColor = fGradient.GetAverageColor(MainRect, new Point(Rect.Left, Rect.Top), fWndColor.Shadow, fWndColor.Background);
				fGradient.EndColor = fGradient.GetAverageColor(MainRect, new Point(Rect.Right, Rect.Bottom), fWndColor.Shadow, fWndColor.Background);

				// Rect is moved to the origin so the gradient fills the bitmap from its corner;
				// the moved rectangle is also the place where the image lands on dc.
				Rect.Offset(-Rect.Left, -Rect.Top);
				fGradient.DrawGradient(dg, Rect);

				dc.DrawImage(picture, Rect);

			} 
			finally 
			{
				if (picture != null) picture.Dispose();
				if (dg != null) dg.Dispose();
			}
		}

		internal void Initialize(int AppVersion, int ItemType, IntPtr AHostHandle)
		{
			fAppVersion = AppVersion;
			// Only version 12 turns on the Office palette; any other value leaves Windows visual
			// styles or classic colours to AdxRefresh.
			fOfficeThemeAvailable = (AppVersion == 12);

			fHostHandle = AHostHandle;
			fItemType = ItemType;

			// The theme object is created once and kept, and only when the Office palette is in
			// use.
			if ((MSO_Message == null) & (fOfficeThemeAvailable)) MSO_Message = new ObdelixMSOTheme(this);

			AdxRefresh();
		}

		internal bool ThemeActive
		{
			get
			{
				return fThemeActive;
			}
		}

		internal bool ThemesAvailable
		{
			get
			{
				return fThemesAvailable;
			}
		}

		internal string ThemeFileName
		{
			get
			{
				return fThemeFileName;
			}
		}

		internal string ColorBufName
		{
			get
			{
				return fColorBuf;
			}
		}

		internal string SizeBufBame
		{
			get
			{
				return fSizeBuf;
			}
		}

		internal int BackgroundColor
		{
			get
			{
				return fBackgroundColor;
			}
		}

		internal int FrameColor
		{
			get
			{
				return fFrameColor;
			}
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			base.WndProc (ref m);
			// 0x31A is WM_THEMECHANGED. The base handler runs first, then the colours are rebuilt
			// for the new theme.
			if (m.Msg == 0x31A) AdxRefresh();   // User theme recreate
		}
	}
}
