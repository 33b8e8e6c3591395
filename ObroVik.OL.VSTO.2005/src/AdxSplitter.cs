/*
 * Implements a thin bar window docked beside a hosted form that can be dragged to resize the form
 * and carries a small button that collapses the form to the bar or restores it.
 * RecalcScreenPosition derives the bar's rectangle from the form's ScreenPos, layout and minimized
 * state. DrawSplitter renders the background into an off-screen bitmap, and
 * AdxSplitterButton.Paint draws into that same bitmap through the owner's fields. A drag runs
 * OnMouseDown, where GetClipRect and MoveRect are captured first, then OnMouseMove, which checks
 * VerifyConstrains and inverts an outline on the screen, then OnMouseUp, which moves the bar and
 * has the host lay out again while DeltaX and DeltaY hold the offset.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.OL {
  /// <summary>
  /// Inherits AdxTheme.
  /// </summary>
  /// <exclude/>

  internal class AdxSplitter : AdxTheme {
    private IntPtr _adxHandle;
    internal uint SpltDC;
    /// <summary>
    /// Nonzero only during the AdxRefresh call at the end of a drag; they hold the drag offset in
    /// pixels and are reset to zero right after.
    /// </summary>
    internal int DeltaX;
    internal int DeltaY;
    internal WindowsAPI.WINDOWPOS ScreenPos;
    internal ADXForm fAdxControl;
    /// <summary>
    /// Set by any left press and cleared on release; while it is set the hover highlight stays
    /// frozen.
    /// </summary>
    internal bool fMouseDown;
    /// <summary>
    /// True only between a press on the bar (not the button) and its release, while the pointer is
    /// captured.
    /// </summary>
    internal bool fSplitMove;
    /// <summary>
    /// Current drag offset from TopDown, the screen point where the drag began; it is also where
    /// the last outline was drawn.
    /// </summary>
    internal Point OldPos;
    internal bool fVisible;
    internal Point TopDown;
    internal AdxSplitterButton fButton;
    /// <summary>
    /// Screen rectangle of the bar when the drag started; the outline is drawn at this rectangle
    /// shifted by OldPos.
    /// </summary>
    internal WindowsAPI.RECT MoveRect;
    /// <summary>
    /// Screen-space limits for a drag, set by GetClipRect and read by VerifyConstrains.
    /// </summary>
    internal WindowsAPI.RECT ClipRect;
    private IntPtr FocusHandle;

    internal IntPtr AdxHandle {
      get {
        if (_adxHandle == IntPtr.Zero) _adxHandle = this.Handle;
        return _adxHandle;
      }
    }

    internal AdxSplitter(ADXForm AAdxControl) : base() {
      this.fAdxControl = AAdxControl;
      // The button keeps a reference to this bar so it can read the form state and draw into this
      // bar's bitmap.
      this.fButton = new AdxSplitterButton(this);
      InitializeComponent();
    }

    /// <summary>
    /// A press on the button only arms it; elsewhere it starts a drag (not while minimized): the
    /// host's client area is taken as the limit and the XOR outline is drawn at the bar.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e) {
      base.OnMouseDown(e);
      // Only the left button starts anything; other buttons leave all drag and button state
      // untouched.
      if (e.Button != MouseButtons.Left) return;
      fMouseDown = true;
      if (fButton.IsCursor()) {
        fButton.State = AdxItemState.isPressed;
        DrawSplitter();
        return;
      }
      if (this.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) return;
      fSplitMove = true;
      this.Capture = true;
      GetClipRect();
      WindowsAPI.GetWindowRect(this.AdxHandle, out MoveRect);
      TopDown = Control.MousePosition;
      // The first inverted draw at offset zero puts the outline over the bar itself; since
      // inverting twice restores the screen, each later draw at the same place erases it.
      OldPos = new Point(0, 0);
      DrawMoveSplitter(OldPos, false);
    }

    /// <summary>
    /// While dragging, the outline follows the mouse as far as VerifyConstrains allows; otherwise
    /// the button is highlighted under the mouse.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);
      if (fSplitMove) {
        // The offset is measured in screen coordinates from the press point, so it does not depend
        // on where the bar currently is.
        Point newPos = new Point(Control.MousePosition.X - TopDown.X, Control.MousePosition.Y - TopDown.Y);
        if (VerifyConstrains(newPos)) {
          // Erases the old outline by inverting it again, then draws it at the new offset; a
          // rejected position leaves the last valid outline on screen.
          DrawMoveSplitter(OldPos, false);
          OldPos = newPos;
          DrawMoveSplitter(OldPos, false);
        }
      }
      else if (!fMouseDown) {
        // Highlights the button while the cursor is over it and returns it to normal elsewhere,
        // redrawing only on an actual state change.
        AdxItemState newState = fButton.IsCursor() ? AdxItemState.isFocused : AdxItemState.isUp;
        if (fButton.State != newState) {
          fButton.State = newState;
          DrawSplitter();
        }
      }
    }

    protected override void OnMouseLeave(EventArgs e) {
      base.OnMouseLeave(e);
      // Clears a hover highlight when the pointer leaves, unless a press is in progress.
      if (!fMouseDown && fButton.State != AdxItemState.isUp) {
        fButton.State = AdxItemState.isUp;
        DrawSplitter();
      }
    }

    /// <summary>
    /// Ends a drag: the outline is erased, the bar moved by the drag offset and the host laid out
    /// again, so the form takes the offset (DeltaX/DeltaY) into its size. A click released on the
    /// button minimizes the region to the bar, or restores it.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
      base.OnMouseUp(e);
      if (fSplitMove) {
        fSplitMove = false;
        this.Capture = false;
        DeltaX = OldPos.X;
        DeltaY = OldPos.Y;
        // This final inversion removes the last outline, and the true flag then moves the window
        // by the same offset.
        DrawMoveSplitter(OldPos, true);
        this.fAdxControl.appWindow.AdxRefresh();
        DeltaX = 0;
        DeltaY = 0;
      }
      else if (fMouseDown && fButton.IsCursor()) {
        if (this.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) {
          this.fAdxControl.FormRegion.State = AdxRegionState.ssNormal;
          this.fAdxControl.ShowOnTop();
        }
        else {
          this.fAdxControl.FormRegion.State = AdxRegionState.ssMinimize;
          this.fAdxControl.HideOfTop();
        }
        this.fAdxControl.appWindow.AdxRefresh();
        // The cursor is still on the button after the click, so it is shown as hovered rather than
        // normal.
        fButton.State = AdxItemState.isFocused;
        DrawSplitter();
      }
      fMouseDown = false;
    }

    public new void Dispose() {
      this.fButton = null;
      base.Dispose();
    }

    /// <summary>
    /// Asks the form's app window for its position through a custom message, with an unmanaged
    /// WINDOWPOS buffer that is freed in finally. On a reply other than TRUE only the local appPos
    /// gets default values and ClipRect keeps whatever it held before.
    /// </summary>
    internal void GetClipRect() {
      WindowsAPI.WINDOWPOS appPos;
      appPos = new WindowsAPI.WINDOWPOS();
      IntPtr pAppPos = AdxMarshal.NewPtr(appPos);
      try {
        int appWindow = (int) WindowsAPI.SendMessage(this.fAdxControl.appWindow.Handle, Globals.msgGetAppWindowPos, IntPtr.Zero, pAppPos);
        if (appWindow != (int) WindowsAPI.BOOL.TRUE) {
          appPos.x = 0;
          appPos.y = 0;
          appPos.cx = 1024;
          appPos.cy = 768;
        } else {
          appPos = AdxMarshal.PtrToWINDOWPOS(pAppPos);
          ClipRect.Left = appPos.x;
          ClipRect.Top = appPos.y;
          Point cp = new Point(ClipRect.Left, ClipRect.Top);
          // The reported position is in the parent's client coordinates; converting the corner
          // makes ClipRect comparable with screen positions.
          WindowsAPI.ClientToScreen(this.fAdxControl.fAppWindow.Parent, ref cp);
          ClipRect.Left = cp.X;
          ClipRect.Top = cp.Y;
          // The right and bottom edges are the screen origin plus the client size: x=10 with cx=800
          // gives Right = Left+800.
          ClipRect.Right = ClipRect.Left + appPos.cx;
          ClipRect.Bottom = ClipRect.Top + appPos.cy;
        }
      }
      finally {
        Marshal.FreeHGlobal(pAppPos);
      }
    }

    /// <summary>
    /// Returns true when the moved bar stays inside the limits: at least a margin from the parent's
    /// near edge and a margin short of ClipRect's far edge. Horizontal layouts use a 10-pixel
    /// margin; vertical ones use the pane's header height when the container holds at least two
    /// forms, else 10. With Top=100, an offset of -95 and a margin of 10, 5 &gt; 10 fails and the
    /// move is rejected. Any other layout value also returns false.
    /// </summary>
    internal bool VerifyConstrains(Point MOffset) {
      bool fLimited = false;
      int hHeight = 10;
      if (this.fAdxControl.ContainerForm != null &&
         this.fAdxControl.ContainerForm.ListForm.Count >= 2) hHeight = this.fAdxControl.ContainerForm.Pane.HeaderHeight;
      switch (this.fAdxControl.AdxLayout) {
        case ADXWindowLayout.Left:
        case ADXWindowLayout.Right:
          fLimited = (((base.Left + MOffset.X) > 10) && ((ClipRect.Left + base.Left + MOffset.X) < (ClipRect.Right - 10)));
          break;
        case ADXWindowLayout.Top:
        case ADXWindowLayout.Bottom:
          fLimited = (((base.Top + MOffset.Y) > hHeight) && ((ClipRect.Top + base.Top + MOffset.Y) < (ClipRect.Bottom - hHeight)));
          break;
      }
      return fLimited;
    }

    public new bool Visible {
      get => this.fVisible;
      // Show and Hide update fVisible; Show leaves it false when fSplitterStyle is 0.
      set {
        if(this.fVisible != value)
          if(value) this.Show();
          else this.Hide();
      }
    }

    /// <summary>
    /// Normal state puts a 4-pixel bar on the form's inner edge and stretches it over the container
    /// header; minimized state uses a 5-pixel bar on the form's opposite edge, and irState=0 drops
    /// the header term. With x=0, cx=200, y=50, cy=300 and a 24-pixel header, Left gives x=200,
    /// y=26, cx=4, cy=324; minimized it gives x=0, y=50, cx=5, cy=300.
    /// </summary>
    internal void RecalcScreenPosition() {
      int hHeight = 0;
      if(this.fAdxControl.ContainerForm != null &&
               this.fAdxControl.ContainerForm.ListForm.Count >= 2) hHeight = this.fAdxControl.ContainerForm.Pane.HeaderHeight;
      int irState = 1;
      int borderWidth = 4;
      if(this.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) {
        irState = 0;
        borderWidth = 5;
      }
      WindowsAPI.WINDOWPOS csp = this.fAdxControl.ScreenPos;
      switch (this.fAdxControl.AdxLayout) {
        case ADXWindowLayout.Left:
          this.ScreenPos.x = csp.x + csp.cx * irState;
          this.ScreenPos.y = csp.y;
          this.ScreenPos.cx = borderWidth;
          this.ScreenPos.cy = csp.cy;
          this.ScreenPos.y = this.ScreenPos.y - hHeight * irState;
          this.ScreenPos.cy = this.ScreenPos.cy + hHeight * irState;
          this.Cursor = Cursors.VSplit;
          break;
        case ADXWindowLayout.Right:
          // For Right the bar sits just left of the form, and when minimized it moves right by the
          // form's width.
          this.ScreenPos.x = csp.x - borderWidth;
          if(this.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) this.ScreenPos.x = this.ScreenPos.x + csp.cx;
          this.ScreenPos.y = csp.y;
          this.ScreenPos.cx = borderWidth;
          this.ScreenPos.cy = csp.cy;
          this.ScreenPos.y = this.ScreenPos.y - hHeight * irState;
          this.ScreenPos.cy = this.ScreenPos.cy + hHeight * irState;
          this.Cursor = Cursors.VSplit;
          break;
        case ADXWindowLayout.Top:
          this.ScreenPos.x = csp.x;
          this.ScreenPos.y = csp.y + csp.cy * irState;
          this.ScreenPos.cx = csp.cx;
          this.ScreenPos.cy = borderWidth;
          this.Cursor = Cursors.HSplit;
          break;
        case ADXWindowLayout.Bottom:
          this.ScreenPos.x = csp.x;
          // For Bottom the bar sits above the form and its header, and when minimized it moves
          // down by the form's height.
          this.ScreenPos.y = csp.y - borderWidth - hHeight * irState;
          if(this.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) this.ScreenPos.y = this.ScreenPos.y + csp.cy;
          this.ScreenPos.cx = csp.cx;
          this.ScreenPos.cy = borderWidth;
          this.Cursor = Cursors.HSplit;
          break;
      }
    }

    /// <summary>
    /// Inverts a bar-sized rectangle on the whole screen's device context at MoveRect shifted by
    /// aPos, one pixel longer across the drag axis. When MoveSplitter is set it also moves the
    /// window by aPos, keeping its size.
    /// </summary>
    internal void DrawMoveSplitter(Point aPos, bool MoveSplitter) {
      IntPtr myWindowDC = WindowsAPI.GetWindowDC(IntPtr.Zero);
      switch (this.fAdxControl.AdxLayout) {
        case ADXWindowLayout.Left:
        case ADXWindowLayout.Right:
          WindowsAPI.PatBlt(myWindowDC, MoveRect.Left + aPos.X, MoveRect.Top, base.Width + 1, base.Height, WindowsAPI.DSTINVERT);
          if (MoveSplitter) {
            int NewLeft = base.Left + aPos.X;
            WindowsAPI.SetWindowPosAndRestoreStyle(this.AdxHandle, IntPtr.Zero, NewLeft, base.Top, 0, 0, (int) WindowsAPI.SWP_NOSIZE);
          }
          break;
        case ADXWindowLayout.Top:
        case ADXWindowLayout.Bottom:
          WindowsAPI.PatBlt(myWindowDC, MoveRect.Left, MoveRect.Top + aPos.Y, base.Width, base.Height + 1, WindowsAPI.DSTINVERT);
          if (MoveSplitter) WindowsAPI.SetWindowPosAndRestoreStyle(this.AdxHandle, IntPtr.Zero, base.Left, base.Top + aPos.Y, 0, 0, (int) WindowsAPI.SWP_NOSIZE);
          break;
      }
      WindowsAPI.ReleaseDC(WindowsAPI.GetDesktopWindow(), myWindowDC);
    }

    /// <summary>
    /// Does nothing for a zero-sized bar. It paints into a fresh bitmap through grBitmap, which
    /// fButton.Paint also uses, so these fields must be set before Paint runs. The finally block
    /// still copies the bitmap to the window and disposes everything if drawing throws.
    /// </summary>
    internal void DrawSplitter() {
      if (base.Width == 0 || base.Height == 0) return;
      fBitmap = new Bitmap(base.Width + 1, base.Height + 1);
      thisGraphics = this.CreateGraphics();
      grBitmap = Graphics.FromImage(fBitmap);
      try {
        // The background depends on the host version: 9 and 10 use the form's theme in simple
        // mode, 11 and 12 choose by item type, and any other version gets no background.
        switch (this.fAdxControl.fHostVersion) {
          case 9:
          case 10:
            this.fAdxControl.fTheme.DrawBackGround(grBitmap, new Rectangle(0, 0, base.Width, base.Height), DrawMode.drwSimple);
            break;
          case 11:
            if (this.fAdxControl.ItemType >= (int) WindowsAPI.MSOCTL.msoctlExplorerBar && this.fAdxControl.ItemType <= (int) WindowsAPI.MSOCTL.msoctlExplorerBarExpando2) DrawBackGround(grBitmap, new Rectangle(0, 0, base.Width, base.Height), DrawMode.drwSimple);
            else DrawBackGround(grBitmap, new Rectangle(0, 0, base.Width, base.Height), DrawMode.drwThemed);
            break;
          case 12:
            if (this.fAdxControl.ItemType >= (int) WindowsAPI.MSOCTL.msoctlExplorerBar) DrawBackGround(grBitmap, new Rectangle(0, 0, base.Width, base.Height), DrawMode.drwThemed);
            else {
              WindowsAPI.RECT hr;
              WindowsAPI.GetWindowRect(this.fAdxControl.fHostHandle, out hr);
              // Moves the host rectangle to the origin so it gives the host's size, used as the
              // area the bar's slice is taken from.
              WindowsAPI.OffsetRect(ref hr, -hr.Left, -hr.Top);
              DrawTransBackGround(grBitmap, new Rectangle(0, 0, hr.Right, hr.Bottom - 50),
                          new Rectangle(base.Left, base.Top, base.Width, base.Height), DrawMode.drwThemed);
            }
            break;
        }
        this.fButton.Layout = this.fAdxControl.AdxLayout;
        switch (this.fAdxControl.FormRegion.State) {
          case AdxRegionState.ssNormal:
            switch (this.fButton.Layout) {
              case ADXWindowLayout.Left:
              case ADXWindowLayout.Right:
                // In normal state the button is a 3-by-44 strip centered along the bar when half
                // the length is at least 22; a height of 100 gives (0,28,3,44). Shorter bars get
                // an empty rectangle, which Paint skips.
                if ((base.Height / 2) >= 22) fButton.BoundsRect = new Rectangle(0, base.Height / 2 - 22, 3, 44);
                else fButton.BoundsRect = new Rectangle();
                break;
              case ADXWindowLayout.Top:
              case ADXWindowLayout.Bottom:
                if ((base.Width / 2) >= 22) fButton.BoundsRect = new Rectangle(base.Width / 2 - 22, 0, 44, 3);
                else fButton.BoundsRect = new Rectangle();
                break;
            }
            break;
          case AdxRegionState.ssMinimize:
            // When minimized, the whole bar acts as the button.
            fButton.BoundsRect = base.ClientRectangle;
            break;
        }
        fButton.Paint();
      }
      finally {
        grBitmap.Dispose();
        thisGraphics.DrawImage(fBitmap, 0, 0);
        thisGraphics.Dispose();
        fBitmap.Dispose();
      }
    }

    /// <summary>
    /// Left empty so the background is not erased before DrawSplitter covers the whole area, which
    /// avoids flicker.
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent) {
    }

    public new void Show() {
      // A splitter style of 0 keeps the bar from ever showing.
      if (this.fAdxControl.fSplitterStyle == 0) return;
      // Reparents to the same parent as the form's app window, so the bar's position is in that
      // parent's coordinates.
      WindowsAPI.SetParent(this.AdxHandle, WindowsAPI.GetParent(this.fAdxControl.fAppWindow.Handle));
      if (!WindowsAPI.IsWindowVisible(this.AdxHandle)) {
        base.Visible = true;
        fVisible = true;
        DrawSplitter();
      }
    }

    new public void Hide() {
      base.Hide();
      fVisible = false;
      // Detaching from the parent means Show must reparent before the bar can appear again.
      WindowsAPI.SetParent(this.AdxHandle, IntPtr.Zero);
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
      DrawSplitter();
    }
 
    private void InitializeComponent() {
      // 
      // AdxSplitter
      // 
      this.SuspendLayout();
      this.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// Implements base control.
  /// </summary>
  /// <exclude/>

  internal class AdxSplitterButton {
    private Rectangle fBoundsRect;
    private AdxItemState fState = AdxItemState.isUp;
    private ADXWindowLayout fLayout = ADXWindowLayout.Left;
    public Color BtnColor = SystemColors.Control;

    protected AdxSplitter Owner;
    private OfficeColors msoColor = new OfficeColors();

    public AdxSplitterButton(AdxSplitter AOwner) {
      Owner = AOwner;
    }

    public AdxItemState State {
      get => fState;
      set {
        if(this.fState != value) this.fState = value; 
      }
    }

    public Rectangle BoundsRect {
      get => this.fBoundsRect;
      set => this.fBoundsRect = value;
    }

    public ADXWindowLayout Layout {
      get => this.fLayout;
      set  {
        if(value != this.fLayout) this.fLayout = value; 
      }
    }

    /// <summary>
    /// Per channel, it steps from EndColor toward BeginColor by an integer step of (difference /
    /// SplitSize), truncated toward zero. With Begin 255, End 0 and SplitSize 4 the step is 63, so
    /// index 2 gives 126.
    /// </summary>
    private Color GDColor(Color BeginColor, Color EndColor, int index, int SplitSize) {
      int R = EndColor.R + ((BeginColor.R - EndColor.R) / SplitSize) * index;
      int G = EndColor.G + ((BeginColor.G - EndColor.G) / SplitSize) * index;
      int B = EndColor.B + ((BeginColor.B - EndColor.B) / SplitSize) * index;
      return Color.FromArgb(R, G, B);
    }

    /// <summary>
    /// Draws into the owner's bitmap, which DrawSplitter sets up, so it must be called from there.
    /// An empty BoundsRect draws nothing.
    /// </summary>
    public void Paint() {
      if (BoundsRect.IsEmpty) return;
      Pen fPen = new Pen(SystemColors.Control);
      int borderWidth = 4;
      Color beginColor = Color.White;
      Color endColor = Color.White;
      if (Owner.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) {
        borderWidth = 5;
      }
      int ir = 0;
      ADXWindowLayout fLayer = Layout;
      // Minimized state mirrors the layout for drawing the grip marks and shifts them by one pixel
      // through ir.
      if (Owner.fAdxControl.FormRegion.State == AdxRegionState.ssMinimize) {
        switch (Layout) {
          case ADXWindowLayout.Left:
            fLayer = ADXWindowLayout.Right;
            break;
          case ADXWindowLayout.Right:
            fLayer = ADXWindowLayout.Left;
            break;
          case ADXWindowLayout.Top:
            fLayer = ADXWindowLayout.Bottom;
            break;
          case ADXWindowLayout.Bottom:
            fLayer = ADXWindowLayout.Top;
            break;
        }
        ir = 1;
      }
      int SplitSize = borderWidth - 1;
      // Paints borderWidth parallel lines across the bar, each shaded by its index; the state
      // picks the color pair, with pressed reversing the focused pair.
      for (int i = 0; i < borderWidth; i++) {
        switch (fState) {
          case AdxItemState.isUp:
            beginColor = this.GDColor(SystemColors.Control, SystemColors.AppWorkspace, 1, borderWidth);
            endColor = SystemColors.Control;
            break;
          case AdxItemState.isFocused:
            beginColor = msoColor.clMSOBtnSelectedStyleBegin;
            endColor = msoColor.clMSOBtnFocusedStyleBegin;
            break;
          case AdxItemState.isPressed:
            endColor = msoColor.clMSOBtnSelectedStyleBegin;
            beginColor = msoColor.clMSOBtnFocusedStyleBegin;
            break;
        }
        switch (fLayer) {
          case ADXWindowLayout.Top:
          case ADXWindowLayout.Bottom:
            fPen.Color = this.GDColor(beginColor, endColor, i, borderWidth);
            Owner.grBitmap.DrawLine(fPen, BoundsRect.Left, BoundsRect.Top + i, BoundsRect.Right, BoundsRect.Top + i);
            break;
          case ADXWindowLayout.Left:
          case ADXWindowLayout.Right:
            fPen.Color = this.GDColor(beginColor, endColor, i, borderWidth);
            Owner.grBitmap.DrawLine(fPen, BoundsRect.Left + i, BoundsRect.Top, BoundsRect.Left + i, BoundsRect.Bottom);
            break;
        }
      }
      // Draws three small marks 10 pixels apart around the middle of the bounds; bounds from 28 to
      // 72 put them at 40, 50 and 60. Pressed swaps the two colors.
      for (int i = 0; i < 3; i++) {
        if (fState == AdxItemState.isPressed) {
          beginColor = SystemColors.AppWorkspace;
          endColor = Color.White;
        } else {
          beginColor = Color.White;
          endColor = SystemColors.AppWorkspace;
        }
        fPen.Color = endColor;
        int l;
        switch (fLayer) {
          case ADXWindowLayout.Bottom:
            l = BoundsRect.Left + (BoundsRect.Right - BoundsRect.Left) / 2 - 10 + i * 10;
            Owner.grBitmap.DrawLine(fPen, l - 2, 1 + ir, l - 1, 1 + ir);
            Owner.grBitmap.DrawLine(fPen, l + 1, 1 + ir, l + 2, 1 + ir);
            Owner.grBitmap.DrawLine(fPen, l - 1, 2 + ir, l + 1, 2 + ir);
            Owner.fBitmap.SetPixel(l, 3 + ir, endColor);
            Owner.fBitmap.SetPixel(l - 3, 1 + ir, beginColor);
            Owner.fBitmap.SetPixel(l - 2, 2 + ir, beginColor);
            Owner.fBitmap.SetPixel(l - 1, 3 + ir, beginColor);
            Owner.fBitmap.SetPixel(l, 1 + ir, beginColor);
            break;
          case ADXWindowLayout.Top:
            l = BoundsRect.Left + (BoundsRect.Right - BoundsRect.Left) / 2 - 10 + i * 10;
            Owner.grBitmap.DrawLine(fPen, l - 2, 2 + ir, l - 1, 2 + ir);
            Owner.grBitmap.DrawLine(fPen, l + 1, 2 + ir, l + 2, 2 + ir);
            Owner.grBitmap.DrawLine(fPen, l - 1, 1 + ir, l + 1, 1 + ir);
            Owner.fBitmap.SetPixel(l, 0 + ir, endColor);
            Owner.fBitmap.SetPixel(l - 3, 2 + ir, beginColor);
            Owner.fBitmap.SetPixel(l - 2, 1 + ir, beginColor);
            Owner.fBitmap.SetPixel(l - 1, 0 + ir, beginColor);
            Owner.fBitmap.SetPixel(l, 2 + ir, beginColor);
            break;
          case ADXWindowLayout.Left:
            l = BoundsRect.Top + (BoundsRect.Bottom - BoundsRect.Top) / 2 - 10 + i * 10;
            Owner.grBitmap.DrawLine(fPen, 2 + ir, l - 2, 2 + ir, l - 1);
            Owner.grBitmap.DrawLine(fPen, 2 + ir, l + 1, 2 + ir, l + 2);
            Owner.grBitmap.DrawLine(fPen, 1 + ir, l - 1, 1 + ir, l + 1);
            Owner.fBitmap.SetPixel(0 + ir, l, endColor);
            Owner.fBitmap.SetPixel(2 + ir, l - 3, beginColor);
            Owner.fBitmap.SetPixel(1 + ir, l - 2, beginColor);
            Owner.fBitmap.SetPixel(0 + ir, l - 1, beginColor);
            Owner.fBitmap.SetPixel(2 + ir, l, beginColor);
            break;
          case ADXWindowLayout.Right:
            l = BoundsRect.Top + (BoundsRect.Bottom - BoundsRect.Top) / 2 - 10 + i * 10;
            Owner.grBitmap.DrawLine(fPen, 1 + ir, l - 2, 1 + ir, l - 1);
            Owner.grBitmap.DrawLine(fPen, 1 + ir, l + 1, 1 + ir, l + 2);
            Owner.grBitmap.DrawLine(fPen, 2 + ir, l - 1, 2 + ir, l + 1);
            Owner.fBitmap.SetPixel(3 + ir, l, endColor);
            Owner.fBitmap.SetPixel(1 + ir, l - 3, beginColor);
            Owner.fBitmap.SetPixel(2 + ir, l - 2, beginColor);
            Owner.fBitmap.SetPixel(3 + ir, l - 1, beginColor);
            Owner.fBitmap.SetPixel(1 + ir, l, beginColor);
            break;
        }
      }
      fPen.Dispose();
    }

    /// <summary>
    /// Converts the screen mouse position to window-relative coordinates and tests it against
    /// BoundsRect grown by one pixel on each side. An empty BoundsRect therefore still matches the
    /// 2-by-2 area at the window's top-left corner.
    /// </summary>
    public bool IsCursor() {
      Rectangle TrackRect = BoundsRect;
      bool fCursor = false;
      WindowsAPI.RECT appRect;
      WindowsAPI.GetWindowRect(this.Owner.AdxHandle, out appRect);
      Point Cursor = new Point(Control.MousePosition.X, Control.MousePosition.Y);
      Cursor.Offset(-appRect.Left, -appRect.Top);
      TrackRect.Inflate(1, 1);
      if (TrackRect.Contains(Cursor)) fCursor = true;
      return fCursor;
    }
  }
}
