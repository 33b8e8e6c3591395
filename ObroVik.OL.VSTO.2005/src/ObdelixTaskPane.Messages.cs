/*
 * Draws the pane's header and handles mouse input for its buttons. Message_WM_NCPAINT draws into
 * an off-screen bitmap: first the preset's background and border, then the Dots, Back and Next
 * buttons from the left, then Close and Menu from the right, then the caption in the space
 * between. It copies the bitmap to the window at the end. Each button's bounds come from the last
 * paint, in window-relative coordinates, and the mouse handlers test the cursor against those same
 * bounds. They update button states, raise clicks, and send WM_NCPAINT (0x85, routed by WndProc)
 * to redraw.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroVik.OL {
	internal partial class AdxTaskPane : AdxTheme {
		#region private fields
		protected AdxPaneButton         		fPaneButtons;
		protected AdxTaskPaneButton         	fDotsButton;
		protected AdxTaskPaneButton         	fBackButton;
		protected AdxTaskPaneButton         	fNextButton;
		protected AdxTaskPaneButton         	fCloseButton;
		protected AdxTaskPaneButton         	fMenuButton;
		private Rectangle           			fRect_Text;
		private String              			fTaskCaption;
		/// <summary>
		/// Read in the painter only to choose between four and two dots; the strip height itself
		/// comes from the window rectangle.
		/// </summary>
		private Int32               			fHeaderHeight;
		protected AdxTaskPaneOption         	fOptions;
		private AdxTaskPanePreset   			fPreset;
		#endregion

		#region some private methods
		/// <summary>
		/// Overwrites the shared fGradient settings on every call and draws onto grBitmap, so it
		/// only works while Message_WM_NCPAINT holds a live grBitmap.
		/// </summary>
		private void DrawGradient(Rectangle Rect, Color Color1, Color Color2, AdxGradientStyle Style) {
			fGradient.BeginColor = Color1;
			fGradient.EndColor = Color2;
			fGradient.DrawStyle = Style;
			fGradient.DrawGradient(grBitmap, Rect);
		}

		/// <summary>
		/// Draws one grip dot: a 2x2 black block at (X,Y) with gray pixels to its right and below
		/// it as a shadow, covering 3x3 pixels. SetPixel throws if any of these pixels falls
		/// outside fBitmap.
		/// </summary>
		private void DotToPosition(Int32 X, Int32 Y) {
			fBitmap.SetPixel(X,     Y,      Color.Black);
			fBitmap.SetPixel(X + 1, Y,      Color.Black);
			fBitmap.SetPixel(X,     Y + 1,  Color.Black);
			fBitmap.SetPixel(X + 1, Y + 1,  Color.Black);
			fBitmap.SetPixel(X + 2, Y + 1,  Color.Gray);
			fBitmap.SetPixel(X + 2, Y + 2,  Color.Gray);
			fBitmap.SetPixel(X + 1, Y + 2,  Color.Gray);
		}
      
		#endregion

		#region private message handlers
		/// <summary>
		/// Resets the four clickable buttons to the up state and repaints at once, since
		/// SendMessage runs the WM_NCPAINT handler before it returns. The Dots button has no state
		/// to reset.
		/// </summary>
		private void Message_WM_MOUSELEAVE() {
			fBackButton.State = AdxItemState.isUp;
			fNextButton.State = AdxItemState.isUp;
			fMenuButton.State = AdxItemState.isUp;
			fCloseButton.State = AdxItemState.isUp;
			WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
		}

		private void Message_WM_NCPAINT() {
			Boolean pbNext = true;
			Int32 i, j;
			Int32 lShift = 0;
			WindowsAPI.RECT R;
			Rectangle NetRect, Rect;
			Boolean BT_visible;
			Boolean bEnabled = false;
			String fTaskCaption;
			Int32 UsedWidth;
			Pen pen = new Pen(Color.Black);
			Int32 i_border = 0;
			// Skips drawing in the designer, and while a mouse handler is changing button states.
			if (this.DesignMode) return;
			if (fUpdating) return;
			WindowsAPI.GetWindowRect(this.Handle, out R);
			// Moves the window rectangle to the origin, so every coordinate below is relative to
			// the window's top-left corner, the same space the mouse handlers convert the cursor
			// into.
			WindowsAPI.OffsetRect(ref R, -R.Left, -R.Top);
			NetRect = WindowsAPI.GetNetRect(R);
			// With an empty area there is nothing to draw, and a bitmap of zero size cannot be
			// created.
			if (NetRect.IsEmpty) return;
			thisGraphics = CreateGraphics();
			fBitmap = new Bitmap(GetRectWidth(NetRect), GetRectHeight(NetRect));
			grBitmap = Graphics.FromImage(fBitmap);
			Rect = NetRect;
            i_border = 0;
            fTaskCaption = this.TaskCaption;
            // With a border, i_border insets the Dots button's hit area by one pixel at the top
            // and bottom.
            if ((fOptions & AdxTaskPaneOption.toShowBorder) == AdxTaskPaneOption.toShowBorder)
                i_border = 1;
			// XP fills a vertical gradient and draws a border on the left, top and right edges
			// only. Default fills the flat Control color and lights the left and top edges with
			// Window color, so the pane looks raised. Any other preset draws no background.
			switch (fPreset) {
				case AdxTaskPanePreset.tpsXP:
					DrawGradient(Rect, fBtnColor.PaneBegin, fBtnColor.PaneEnd, AdxGradientStyle.gtTopToBottom);
					if ((fOptions & AdxTaskPaneOption.toShowBorder) == AdxTaskPaneOption.toShowBorder) {
						pen.Color = fWndColor.Border;
						pen.DashStyle = DashStyle.Solid;
						pen.Width = 1;
						grBitmap.DrawLine(pen, NetRect.Left,          NetRect.Bottom - 1,  NetRect.Left,          NetRect.Top);		
						grBitmap.DrawLine(pen, NetRect.Left,          NetRect.Top,         NetRect.Right - 1,     NetRect.Top);		
						grBitmap.DrawLine(pen, NetRect.Right - 1,     NetRect.Top,         NetRect.Right - 1,     NetRect.Bottom - 1);		
					}
					break;
				case AdxTaskPanePreset.tpsDefault:
					DrawGradient(Rect, SystemColors.Control, SystemColors.Control, AdxGradientStyle.gtTopToBottom);
					if ((fOptions & AdxTaskPaneOption.toShowBorder) == AdxTaskPaneOption.toShowBorder) {
						pen.Color = SystemColors.Window;
						grBitmap.DrawLine(pen, NetRect.Left,          NetRect.Bottom - 1,  NetRect.Left,          NetRect.Top          						);		
						grBitmap.DrawLine(pen, NetRect.Left,          NetRect.Top,         NetRect.Right - 1,     NetRect.Top                            );		
						pen.Color = SystemColors.ControlDark;
						grBitmap.DrawLine(pen, NetRect.Right - 1,     NetRect.Top,         NetRect.Right - 1,     NetRect.Bottom - 1                     );
					}
					break;
			}
			try {
				pen.Width = 1;
				// Centres a 16-pixel strip vertically. A height of 26 gives an offset of 5, and 19
				// gives 1. A height below 16 clamps the offset to 0.
				i = (GetRectHeight(Rect) - 16) / 2;
				if (i < 0) i = 0;
				Rect.Y = Rect.Y + i;
				Rect.Height = 16;
				BT_visible = true;
				fRect_Text = Rect;
				// i is the x cursor for the left-hand buttons and starts at 5. j is the strip's
				// middle row; each glyph spans j-4 to j+4.
				i = 5;
				j = Rect.Top + 8;
				// UsedWidth tracks the right edge of the left-hand buttons, so Close and Menu can
				// tell when they would overlap them.
				UsedWidth = 0;

				// The grip shows only when pbDots is set and the preset includes the XP bit. A
				// header taller than 16 gets four dots; otherwise only the middle two are drawn.
				if ((fPaneButtons & AdxPaneButton.pbDots) == AdxPaneButton.pbDots && (Preset & AdxTaskPanePreset.tpsXP) == AdxTaskPanePreset.tpsXP) {
					if (HeaderHeight > 16)	DotToPosition(i, Rect.Top + 2);
					                        DotToPosition(i, Rect.Top + 6);
					                        DotToPosition(i, Rect.Top + 10);
					if (HeaderHeight > 16)	DotToPosition(i, Rect.Top + 14);
					// The grip's hit area is only 3 pixels wide, but i advances by 8 to leave a
					// gap before Back.
					fDotsButton.SetPos(i, Rect.Top + i_border, 3, GetRectHeight(Rect) - (i_border * 2));
					fRect_Text.X = fDotsButton.BoundsRect.Right + 3;
					i = i + 8;
					UsedWidth = fDotsButton.BoundsRect.Right;
				}
				else {
					fDotsButton.SetPos(0, 0, 0, 0);
				}
				if ((fPaneButtons & AdxPaneButton.pbBack) == AdxPaneButton.pbBack) {
					fBackButton.SetPos(i - 3, Rect.Top, 15, 16);
					// Enable decides both the glyph color and whether a hover or press highlight
					// is drawn. A disabled button gets the AppWorkspace glyph and no highlight.
					if (bEnabled = fBackButton.Enable(AdxPaneButton.pbBack)) {
						switch (fBackButton.State) {
							case AdxItemState.isUp:
								pen.Color = Color.Black;
								break;
							case AdxItemState.isFocused:
								// A focused button gets a light gradient; a pressed one gets the
								// reversed gradient in XP, or the Selected colors in Default. Both
								// get a Border-colored frame and a black glyph.
								switch (fPreset) {
									case AdxTaskPanePreset.tpsXP:
										DrawGradient(fBackButton.BoundsRect, fBtnColor.FocusedBegin, fBtnColor.FocusedEnd, AdxGradientStyle.gtTopToBottom);
										break;
									case AdxTaskPanePreset.tpsDefault:
										DrawGradient(fBackButton.BoundsRect, fBtnColor.PaneBegin, fBtnColor.PaneBegin, AdxGradientStyle.gtTopToBottom);
										break;
								}
								pen.Color = fBtnColor.Border;
								grBitmap.DrawRectangle(pen, fBackButton.BoundsRect);
								pen.Color = Color.Black;
								break;
							case AdxItemState.isPressed:
								switch (fPreset) {
									case AdxTaskPanePreset.tpsXP:
										DrawGradient(fBackButton.BoundsRect, fBtnColor.FocusedEnd, fBtnColor.FocusedBegin, AdxGradientStyle.gtTopToBottom);
										break;
									case AdxTaskPanePreset.tpsDefault:
										DrawGradient(fBackButton.BoundsRect, fBtnColor.SelectedBegin, fBtnColor.SelectedEnd, AdxGradientStyle.gtTopToBottom);
										break;
								}
								pen.Color = fBtnColor.Border;
								grBitmap.DrawRectangle(pen, fBackButton.BoundsRect);
								pen.Color = Color.Black;
								break;
						}
					}
					else pen.Color = SystemColors.AppWorkspace;

					// A left-pointing arrow with its tip at (i, j): a shaft 8 pixels long and a
					// head widening to 9 rows.
					grBitmap.DrawLine(pen, i    , j,     i + 8, j);		
					grBitmap.DrawLine(pen, i + 1, j - 1, i + 8, j - 1);		
					grBitmap.DrawLine(pen, i + 2, j - 2, i + 8, j - 2);		
					grBitmap.DrawLine(pen, i + 3, j - 3, i + 5, j - 3);		
					grBitmap.DrawLine(pen, i + 4, j - 4, i + 5, j - 4);		
					grBitmap.DrawLine(pen, i + 1, j + 1, i + 8, j + 1);		
					grBitmap.DrawLine(pen, i + 2, j + 2, i + 8, j + 2);		
					grBitmap.DrawLine(pen, i + 3, j + 3, i + 5, j + 3);		
					grBitmap.DrawLine(pen, i + 4, j + 4, i + 5, j + 4);		

					// When the button is pressed and enabled, a Window-colored outline traces the
					// arrow's edge.
					if (fBackButton.State == AdxItemState.isPressed & bEnabled) {
						pen.Color = SystemColors.Window;
						grBitmap.DrawLine(pen, i    , j, i + 4, j - 4);		
						grBitmap.DrawLine(pen, i + 4, j - 4, i + 5, j - 4);
						grBitmap.DrawLine(pen, i + 5, j - 4, i + 5, j - 2);
						grBitmap.DrawLine(pen, i + 5, j - 2, i + 8, j - 2);
						grBitmap.DrawLine(pen, i + 8, j - 2, i + 8, j + 2);
						grBitmap.DrawLine(pen, i + 8, j + 2, i + 5, j + 2);
						grBitmap.DrawLine(pen, i + 5, j + 2, i + 5, j + 4);
						grBitmap.DrawLine(pen, i + 5, j + 4, i + 4, j + 4);
						grBitmap.DrawLine(pen, i + 4, j + 4, i    , j);

					}
					fRect_Text.X = fBackButton.BoundsRect.Right + 3;
					// Back occupies 15 pixels plus a 2-pixel gap, so Next starts 17 pixels further
					// right.
					i = i + 15 + 2;
					UsedWidth = fBackButton.BoundsRect.Right;
				}
				else fBackButton.SetPos(0, 0, 0, 0);
				if ((fPaneButtons & AdxPaneButton.pbNext) == AdxPaneButton.pbNext) {
					fNextButton.SetPos(i - 4, Rect.Top, 15, 16);
					UsedWidth = fNextButton.Right;
					// A Next button that would pass the strip's right edge is hidden. pbNext
					// becomes false, which later suppresses the caption. UsedWidth jumps to
					// Rect.Right, so the Close and Menu overlap tests fail and those buttons are
					// hidden too.
					if (fNextButton.BoundsRect.Right > Rect.Right) {
						fNextButton.SetPos(0, 0, 0, 0);
						pbNext = false;
						UsedWidth = Rect.Right;
					}
					else {
						if (bEnabled = fNextButton.Enable(AdxPaneButton.pbNext)){
							switch (fNextButton.State) {
								case AdxItemState.isUp:
									pen.Color = Color.Black;
									break;
								case AdxItemState.isFocused:
									switch (fPreset) {
										case AdxTaskPanePreset.tpsXP:
											DrawGradient(fNextButton.BoundsRect, fBtnColor.FocusedBegin, fBtnColor.FocusedEnd, AdxGradientStyle.gtTopToBottom);
											break;
										case AdxTaskPanePreset.tpsDefault:
											DrawGradient(fNextButton.BoundsRect, fBtnColor.PaneBegin, fBtnColor.PaneBegin, AdxGradientStyle.gtTopToBottom);
											break;
									}
									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fNextButton.BoundsRect);
									pen.Color = Color.Black;
									break;
								case AdxItemState.isPressed:
									switch (fPreset) {
										case AdxTaskPanePreset.tpsXP:
											DrawGradient(fNextButton.BoundsRect, fBtnColor.FocusedEnd, fBtnColor.FocusedBegin, AdxGradientStyle.gtTopToBottom);
											break;
										case AdxTaskPanePreset.tpsDefault:
											DrawGradient(fNextButton.BoundsRect, fBtnColor.SelectedBegin, fBtnColor.SelectedEnd, AdxGradientStyle.gtTopToBottom);
											break;
									}
									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fNextButton.BoundsRect);
									pen.Color = Color.Black;
									break;
							}
						}
						else pen.Color = SystemColors.AppWorkspace;

						// The mirror of the Back arrow, with its tip at (i + 8, j).
						grBitmap.DrawLine(pen, i	, j    , i + 8, j);		
						grBitmap.DrawLine(pen, i	, j - 1, i + 7, j - 1);		
						grBitmap.DrawLine(pen, i	, j - 2, i + 6, j - 2);		
						grBitmap.DrawLine(pen, i + 3, j - 3, i + 5, j - 3);		
						grBitmap.DrawLine(pen, i + 3, j - 4, i + 4, j - 4);		
						grBitmap.DrawLine(pen, i	, j + 1, i + 7, j + 1);		
						grBitmap.DrawLine(pen, i	, j + 2, i + 6, j + 2);		
						grBitmap.DrawLine(pen, i + 3, j + 3, i + 5, j + 3);		
						grBitmap.DrawLine(pen, i + 3, j + 4, i + 4, j + 4);		

						if (fNextButton.State == AdxItemState.isPressed & bEnabled) {
							// Moving i to the tip mirrors the Back outline. This is harmless,
							// because i is reset before the right-hand buttons.
							i += 8;
							pen.Color = SystemColors.Window;
							grBitmap.DrawLine(pen, i    , j, i - 4, j - 4);		
							grBitmap.DrawLine(pen, i - 4, j - 4, i - 5, j - 4);
							grBitmap.DrawLine(pen, i - 5, j - 4, i - 5, j - 2);
							grBitmap.DrawLine(pen, i - 5, j - 2, i - 8, j - 2);
							grBitmap.DrawLine(pen, i - 8, j - 2, i - 8, j + 2);
							grBitmap.DrawLine(pen, i - 8, j + 2, i - 5, j + 2);
							grBitmap.DrawLine(pen, i - 5, j + 2, i - 5, j + 4);
							grBitmap.DrawLine(pen, i - 5, j + 4, i - 4, j + 4);
							grBitmap.DrawLine(pen, i - 4, j + 4, i    , j);
						}
					}
				}
				else fNextButton.SetPos(0, 0, 0, 0);
				// The caption starts at least 3 pixels past Next. A hidden Next has zero bounds,
				// so Math.Max keeps the earlier left edge.
				fRect_Text.X = Math.Max(fRect_Text.X, fNextButton.BoundsRect.Right + 3);
				// i now becomes the cursor for the right-hand buttons. For a width of 200 with a
				// border, i is 192, and Close spans x 181 to 195.
				i = GetRectWidth(Rect) - 7;
                if ((fOptions & AdxTaskPaneOption.toShowBorder) == AdxTaskPaneOption.toShowBorder)
                    i--;
				if ((fPaneButtons & AdxPaneButton.pbClose) == AdxPaneButton.pbClose) {
					fCloseButton.SetPos(i - 11, Rect.Top, 15, 16);
					// Close is hidden when its left edge comes within 5 pixels of the left-hand
					// buttons. This also suppresses the caption and, through UsedWidth, hides
					// Menu.
					if (fCloseButton.Bounds.X < UsedWidth + 5) {
						fCloseButton.SetPos(0, 0, 0, 0);
						pbNext = false;
						UsedWidth = Rect.Right;
					}
					else {
						if (bEnabled = fCloseButton.Enable(AdxPaneButton.pbClose)) {
							// lShift reserves Close's 17 pixels when the Menu button is widened.
							// It is set only when Close is enabled.
							lShift = 17;
							switch (fCloseButton.State) {
								case AdxItemState.isUp:
									pen.Color = Color.Black;
									break;
								case AdxItemState.isFocused:
									switch (fPreset) {
										case AdxTaskPanePreset.tpsXP:
											DrawGradient(fCloseButton.BoundsRect, fBtnColor.FocusedBegin, fBtnColor.FocusedEnd, AdxGradientStyle.gtTopToBottom);
											break;
										case AdxTaskPanePreset.tpsDefault:
											DrawGradient(fCloseButton.BoundsRect, fBtnColor.PaneBegin, fBtnColor.PaneBegin, AdxGradientStyle.gtTopToBottom);
											break;
									}
									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fCloseButton.BoundsRect);
									pen.Color = Color.Black;
									break;
								case AdxItemState.isPressed:
									switch (fPreset) {
										case AdxTaskPanePreset.tpsXP:
											DrawGradient(fCloseButton.BoundsRect, fBtnColor.FocusedEnd, fBtnColor.FocusedBegin, AdxGradientStyle.gtTopToBottom);
											break;
										case AdxTaskPanePreset.tpsDefault:
											DrawGradient(fCloseButton.BoundsRect, fBtnColor.SelectedBegin, fBtnColor.SelectedEnd, AdxGradientStyle.gtTopToBottom);
											break;
									}
									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fCloseButton.BoundsRect);
									pen.Color = Color.Black;
									break;
							}
						}
						else pen.Color = SystemColors.AppWorkspace;
						// An X glyph of crossing diagonal strokes, about 8 pixels square, ending
						// at column i.
						grBitmap.DrawLine(pen, i, j - 3, i - 7, j + 4);		
						grBitmap.DrawLine(pen, i-1, j - 3, i - 8, j + 4);		
						grBitmap.DrawLine(pen, i, j - 3, i - 7, j + 4);		
						grBitmap.DrawLine(pen, i - 7, j - 3, i, j + 4);		
						grBitmap.DrawLine(pen, i - 6, j - 3, i + 1, j + 4);		
						// Menu is placed 17 pixels left of Close. When Close is hidden or absent,
						// Menu sits at the rightmost slot instead.
						i = i - 17;
					}
				} else fCloseButton.SetPos(0, 0, 0, 0);

				if ((fPaneButtons & AdxPaneButton.pbMenu) == AdxPaneButton.pbMenu) {
					if (fMenuButton.Enable(AdxPaneButton.pbMenu))
						pen.Color = Color.Black;
					else
						pen.Color = SystemColors.AppWorkspace;
					
					fMenuButton.SetPos(i - 10, Rect.Top, 15, 16);
					
					// The caption first runs up to the Menu button's left edge. If Menu is then
					// hidden, this width is kept.
					fRect_Text.Width = fMenuButton.BoundsRect.Left - fRect_Text.Left;
					if (fMenuButton.BoundsRect.Left < UsedWidth + 5) {
						fMenuButton.SetPos(0, 0, 0, 0);
					 } else {
						// In popup mode, Menu widens to cover the caption area, so clicking the
						// caption raises the menu click. For a width of 200, a caption left edge
						// of 40 and lShift 17, the button spans x 39 to 180. The caption is then
						// trimmed to 180 - 40 - 17 = 123 pixels, leaving room for the arrow.
						if ((fOptions & AdxTaskPaneOption.toPopup2003) == AdxTaskPaneOption.toPopup2003) { 
							fMenuButton.SetPos(fRect_Text.Left - 1, fMenuButton.BoundsRect.Y, this.Width - lShift - fRect_Text.Left - 2, 16);
							fRect_Text.Width = fMenuButton.BoundsRect.Right - fRect_Text.Left - 15 - 2;
						}	
					
						if (bEnabled = fMenuButton.Enable(AdxPaneButton.pbMenu) ) {
							switch (fMenuButton.State) {
								case AdxItemState.isUp:
									pen.Color = Color.Black;
									break;

								case AdxItemState.isFocused:
									switch (fPreset) {
										case AdxTaskPanePreset.tpsXP:
											DrawGradient(fMenuButton.BoundsRect, fBtnColor.FocusedBegin, fBtnColor.FocusedEnd, AdxGradientStyle.gtTopToBottom);
											break;
										case AdxTaskPanePreset.tpsDefault:
											DrawGradient(fMenuButton.BoundsRect, fBtnColor.PaneBegin, fBtnColor.PaneBegin, AdxGradientStyle.gtTopToBottom);
											break;
									}

									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fMenuButton.BoundsRect);

									pen.Color = Color.Black;
									break;

								case AdxItemState.isPressed:
									// A pressed Menu uses the Selected colors in both presets.
									DrawGradient(fMenuButton.BoundsRect, fBtnColor.SelectedBegin, fBtnColor.SelectedEnd, AdxGradientStyle.gtTopToBottom);

									pen.Color = fBtnColor.Border;
									grBitmap.DrawRectangle(pen, fMenuButton.BoundsRect);
									pen.Color = Color.Black;
									break;
							}
						}
						else
							pen.Color = SystemColors.AppWorkspace;
						
					    // A down-pointing triangle, 10 pixels wide on row j-2 and narrowing to 2
					    // pixels on row j+2. It is drawn at i, so it stays at the right even when
					    // the button is widened.
					    grBitmap.DrawLine(pen, i    , j - 2, i - 9, j - 2);		
						grBitmap.DrawLine(pen, i - 1, j - 1, i - 8, j - 1);		
						grBitmap.DrawLine(pen, i - 2, j    , i - 7, j    );		
						grBitmap.DrawLine(pen, i - 3, j + 1, i - 6, j + 1);		
						grBitmap.DrawLine(pen, i - 4, j + 2, i - 5, j + 2);		
						fBitmap.SetPixel(i - 4, j + 1, pen.Color);		
					}	
				}
				else fMenuButton.SetPos(0, 0, 0, 0);
				// BT_visible stays true, so the caption is drawn only when neither Next nor Close
				// was dropped for lack of room, and the caption is not empty. The text is drawn
				// bold, one pixel lower, and without wrapping, so a long caption is clipped to
				// fRect_Text.
				if (BT_visible == pbNext && fTaskCaption != "") {
					pen.Color = Color.Black;
					pen.DashStyle = DashStyle.Solid;
					SolidBrush myBrush = new SolidBrush(Color.Black);
					fRect_Text.Y += 1;
					grBitmap.DrawString(fTaskCaption, new Font(this.Font, this.Font.Style | FontStyle.Bold), myBrush, fRect_Text, new StringFormat(StringFormatFlags.NoWrap));
					myBrush.Dispose();
				} 
				else {
					// A zero rectangle marks that no caption was drawn.
					fRect_Text.X = 0;
					fRect_Text.Y = 0;
					fRect_Text.Width = 0;
					fRect_Text.Height = 0;
				}
			}
			finally {
				// Runs even if drawing throws, so whatever was drawn still reaches the window and
				// the bitmap and graphics objects are released.
				thisGraphics.DrawImage(fBitmap, NetRect);
				thisGraphics.Dispose();
				fBitmap.Dispose();
				grBitmap.Dispose();
			}
		}

		private void Message_WM_SETCURSOR() {
			AdxTaskPaneButton Btn = null;
			WindowsAPI.RECT R;
			// Converts the screen cursor position into the window-relative space used for the
			// button bounds.
			WindowsAPI.GetWindowRect(this.Handle, out R);
			Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			pos.Offset(-R.Left, -R.Top);
			fUpdating = true;
			// The loop tests Back, Next, Close and Menu in that order. It resets each visited
			// button to up and focuses the first one under the cursor, then stops, so buttons
			// after a hit keep their previous state. Hidden buttons have zero-sized bounds, which
			// never contain a point.
			for (int i = 0; i <= 3; i++) {
				switch (i) {
					case 0:
						Btn = fBackButton;
						break;
					case 1:
						Btn = fNextButton;
						break;
					case 2:
						Btn = fCloseButton;
						break;
					case 3:
						Btn = fMenuButton;
						break;
				}
				if (Btn != null) {
					Btn.State = AdxItemState.isUp;
					if (Btn.BoundsRect.Contains(pos)) {
						if (Btn.State == AdxItemState.isUp)
							Btn.State = AdxItemState.isFocused;
						break;
					}
				}
			}
			fUpdating = false;
			WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
		}

		private void Message_WM_LBUTTONDOWN() {
			AdxTaskPaneButton Btn = null;
			WindowsAPI.RECT R;
			WindowsAPI.GetWindowRect(this.Handle, out R);
			Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			pos.Offset(-R.Left, -R.Top);
			fUpdating = true;
			for (int i = 0; i <= 3; i++) {
				switch (i) {
					case 0:
						Btn = fBackButton;
						break;
					case 1:
						Btn = fNextButton;
						break;
					case 2:
						Btn = fCloseButton;
						break;
					case 3:
						Btn = fMenuButton;
						break;
				}
				if (Btn != null) {
					Btn.State = AdxItemState.isUp;
					if (Btn.BoundsRect.Contains(pos)) {
						// The hit button is marked pressed; the click itself is raised only on
						// button-up.
						Btn.State = AdxItemState.isPressed;
						break;
					}
				}
			}
			fUpdating = false;
			WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
		}

		private void Message_WM_LBUTTONUP() {
			AdxTaskPaneButton Btn = null;
			// BtnID carries the flag matching the current button, so Enable and the click event
			// learn which button was hit.
			AdxPaneButton BtnID = AdxPaneButton.pbMenu;
			WindowsAPI.RECT R;
			WindowsAPI.GetWindowRect(this.Handle, out R);
			Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			pos.Offset(-R.Left, -R.Top);
			fUpdating = true;
			for (int i = 0; i <= 3; i++) {
				switch (i) {
					case 0:
						Btn = fBackButton;
						BtnID = AdxPaneButton.pbBack;
						break;
					case 1:
						Btn = fNextButton;
						BtnID = AdxPaneButton.pbNext;
						break;
					case 2:
						Btn = fCloseButton;
						BtnID = AdxPaneButton.pbClose;
						break;
					case 3:
						Btn = fMenuButton;
						BtnID = AdxPaneButton.pbMenu;
						break;
				}
				if (Btn != null) {
					Btn.State = AdxItemState.isUp;
					if (Btn.BoundsRect.Contains(pos)) {
						// The click fires only if the button is still enabled and the cursor is
						// over it on release. Every visited button returns to up regardless.
						if (Btn.Enable(BtnID))
							Btn.RaiseBtnMouseClick(Btn, BtnID);
						break;
					}
				}
			}
			fUpdating = false;
			WindowsAPI.SendMessage(this.Handle, 0x85, IntPtr.Zero, IntPtr.Zero);
		}

		#endregion

		#region protected methods
		protected override void OnPaint(PaintEventArgs e) {
			// Client painting also goes through the header painter, so the whole pane is drawn
			// from a single bitmap.
			this.Message_WM_NCPAINT();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent) {
			 // disable to avoid flickering
		}
		#endregion

		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				case 32: // WM_SETCURSOR message
					this.Message_WM_SETCURSOR();
					break;

				case 0x85: // WM_NCPAINT message
					// Returning without calling the base procedure keeps the default non-client
					// frame from being drawn over the custom one.
					this.Message_WM_NCPAINT();
					m.Result = new IntPtr(1);
					return;

				case 513: // WM_LBUTTONDOWN message
					this.Message_WM_LBUTTONDOWN();
					break;

				case 514: // WM_LBUTTONUP message
					this.Message_WM_LBUTTONUP();
					break;

				case 675: // WM_MOUSELEAVE message
					this.Message_WM_MOUSELEAVE();
					break;

				case 20:
					m.Result = new IntPtr(1);
					return;
			}
			// The mouse messages handled above still fall through to the default processing.
			base.WndProc(ref m);
		}
	}
}
