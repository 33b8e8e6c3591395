/*
 * Draws a caption strip above a hosted form that lets the user switch between the forms an
 * AdxContainer keeps in ListForm, plus a helper that paints a color gradient into a cached bitmap.
 * The constructor wires the pane's back, next, menu and close buttons to ListControlState, which
 * enables them from the active form's index, and to ListControlMouseClick, which calls AdxExtract
 * on a neighbouring index. SetItemsList builds the context menu in ListForm order, so a menu index
 * equals a form index in ListControlChange. RecalcScreenPosition places the strip from the form's
 * ScreenPos, and Show and Hide reparent the window. In AdxGradient, setting a color or the style
 * rebuilds the 256-entry color table that DrawGradient paints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Microsoft.Win32;

namespace ObroVik.OL {
  /// <summary>
  /// Inherits AdxTaskPane.
  /// </summary>
  /// <exclude/>

  internal class AdxContainerPane : AdxTaskPane {
    /// <summary>
    /// Parks the pane under the desktop window until Show reparents it, creates an empty context
    /// menu, and routes state queries and clicks from all four header buttons through the two
    /// handlers below.
    /// </summary>
    public AdxContainerPane(AdxContainer owner) {
      this.owner = owner;
      this.fVisible = false;
      this.fAdxControl = owner.Owner;
      WindowsAPI.SetParent(this.AdxHandle, WindowsAPI.GetDesktopWindow());
      this.fOptions = 0;
      WindowsAPI.SetWindowLong(this.AdxHandle, -16, 0x40000000);
      this.TaskCaption = string.Empty;
      this.ForeColor = Color.Black;
      this.ListControl = new ContextMenu();
      this.ListControl.MenuItems.Clear();
      fBackButton.BtnChangeStateEvent += new BtnChangeStateEvent_EventHandler(ListControlState);
      fNextButton.BtnChangeStateEvent += new BtnChangeStateEvent_EventHandler(ListControlState);
      fMenuButton.BtnChangeStateEvent += new BtnChangeStateEvent_EventHandler(ListControlState);
      fCloseButton.BtnChangeStateEvent += new BtnChangeStateEvent_EventHandler(ListControlState);

      fBackButton.BtnMouseClick += new BtnMouseClick_EventHandler(ListControlMouseClick);
      fNextButton.BtnMouseClick += new BtnMouseClick_EventHandler(ListControlMouseClick);
      fMenuButton.BtnMouseClick += new BtnMouseClick_EventHandler(ListControlMouseClick);
      fCloseButton.BtnMouseClick += new BtnMouseClick_EventHandler(ListControlMouseClick);
    }

    /// <summary>
    /// Answers a button's enable query by writing to the ref argument; for pbClose no case applies,
    /// so Enabled keeps the value the caller passed in.
    /// </summary>
    internal void ListControlState(object sender, AdxPaneButton pb, ref bool Enabled) {
      switch (pb) {
        case AdxPaneButton.pbBack:
          // Back is enabled only when the active form is not first; with three forms and the
          // active one at index 2, Back is enabled and Next is not.
          Enabled = owner.GetIndex(fAdxControl.FormParam) > 0;
          break;
        case AdxPaneButton.pbNext:
          Enabled = owner.GetIndex(fAdxControl.FormParam) < owner.ListForm.Count - 1;
          break;
        case AdxPaneButton.pbMenu:
          // The drop-down only makes sense when there is more than one form to choose from.
          Enabled = this.ListControl.MenuItems.Count > 1; 
          break;
      }
    }

    /// <summary>
    /// Back and Next mark the neighbouring menu item as default before extracting that form, which
    /// keeps the menu's check in step with the active form; pbClose falls through without an
    /// action.
    /// </summary>
    internal void ListControlMouseClick(object sender, AdxPaneButton pb) {
      int index = -1;
      AdxTaskPaneButton btn = (AdxTaskPaneButton)sender;
      if (sender == null) return;
      switch (pb) {
        case AdxPaneButton.pbBack:
          index = owner.GetIndex(this.AdxControl.FormParam);
          // The bound check repeats the rule ListControlState used to enable the button, so a
          // click on a stale enabled state cannot index outside the menu.
          if (index > 0) {
            this.ListControl.MenuItems[index - 1].DefaultItem = true;
            this.AdxControl.AdxExtract(index - 1);
          }
          break;
        case AdxPaneButton.pbNext:
          index = owner.GetIndex(this.AdxControl.FormParam);
          if (index < owner.ListForm.Count - 1) {
            this.ListControl.MenuItems[index + 1].DefaultItem = true;
            this.AdxControl.AdxExtract(index + 1);
          }
          break;
        case AdxPaneButton.pbMenu:
          // The menu opens at the bottom-right corner of the menu button, in the pane's client
          // coordinates.
          this.ListControl.Show(this, new Point(btn.BoundsRect.Right, btn.BoundsRect.Bottom));
          break;
      }
    }

    protected override void WndProc(ref System.Windows.Forms.Message m) {
      // Gives the pane keyboard focus when a click activates it, before the base class handles the
      // message.
      if (m.Msg == WindowsAPI.WM_MOUSEACTIVATE) WindowsAPI.SetFocus(this.AdxHandle);
      base.WndProc(ref m);
    }

    /// <summary>
    /// Places the strip directly above the form with the form's width and the header's height: a
    /// form at y=200 with a 24-pixel header gives y=176, cy=24.
    /// </summary>
    internal void RecalcScreenPosition() {
      WindowsAPI.WINDOWPOS csp = this.AdxControl.ScreenPos;
      this.ScreenPos.x = csp.x;
      this.ScreenPos.y = csp.y - this.HeaderHeight;
      this.ScreenPos.cx = csp.cx;
      this.ScreenPos.cy = this.HeaderHeight;
    }

    private void ListControlChange(object sender, EventArgs e) {
      // The clicked item's position in the menu is also its form's index in ListForm, because
      // SetItemsList adds items in that order.
      int newID = this.ListControl.MenuItems.IndexOf((MenuItem) sender);
      this.ListControl.MenuItems[newID].DefaultItem = true;
      // AdxExtract runs only when the chosen form is not already the active one.
      if (owner.GetIndex(this.AdxControl.FormParam) != newID) this.fAdxControl.AdxExtract(newID);
    }

    /// <summary>
    /// Rebuilds the menu from scratch with one captioned item per ListForm entry; the item whose
    /// form handle matches the active form becomes the default, and if none matches no item is
    /// marked.
    /// </summary>
    internal void SetItemsList() {
      int defID = -1;
      this.ListControl.MenuItems.Clear();
      for (int i = 0; i <= owner.ListForm.Count - 1; i++) {
        AdxFormParam FormParam = (AdxFormParam) owner.ListForm[i];
        if (this.AdxControl.AdxHandle == (IntPtr) FormParam.FormHandle) defID = i;
        MenuItem nw = new MenuItem();
        nw.Text = FormParam.Caption;
        this.ListControl.MenuItems.Add(nw);
        this.ListControl.MenuItems[i].Click += new System.EventHandler(this.ListControlChange);
      }
      if (defID >= 0) this.ListControl.MenuItems[defID].DefaultItem = true;
    }

    public void Show() {
      // A minimized region keeps the strip hidden; when it shows, the pane is reparented to the
      // form's app window parent and made visible only if it is not visible already.
      if (this.fAdxControl.FormRegion.State != AdxRegionState.ssMinimize) {
        WindowsAPI.SetParent(this.AdxHandle, this.fAdxControl.appWindow.Parent);
        if (!WindowsAPI.IsWindowVisible(this.Handle)) {
          base.Visible = true;
          fVisible = true;
        }
      }
    }

    /// <summary>
    /// Hiding also detaches the window from its parent, so Show must reparent it before it can
    /// appear again.
    /// </summary>
    public void Hide() {
      base.Visible = false;
      fVisible = false;
      WindowsAPI.SetParent(this.AdxHandle, IntPtr.Zero);
    }

    internal ADXForm AdxControl {
      get { return this.fAdxControl; }
    }

    /// <summary>
    /// Acts only on a real change; fVisible is set before Show runs, so it reads true even when
    /// Show does nothing because the region is minimized.
    /// </summary>
    internal bool Visible {
      get { return this.fVisible; }
      set {
        if (this.fVisible != value) {
          this.fVisible = value;
          if (value) this.Show();
          else this.Hide();
        }
      }
    }

    /// <summary>
    /// Caches the window handle on first read; reading Handle creates the window if it does not
    /// exist yet.
    /// </summary>
    internal IntPtr AdxHandle {
      get {
        if (_adxHandle == IntPtr.Zero) _adxHandle = this.Handle;
        return _adxHandle;
      }
    }

    private AdxContainer owner = null;
    internal object fItDraw = null;
    private ADXForm fAdxControl = null;
    internal ContextMenu ListControl = null;
    private bool fVisible = false;
    internal WindowsAPI.WINDOWPOS ScreenPos;
    private IntPtr _adxHandle = IntPtr.Zero;
    private void InitializeComponent() {
      // 
      // AdxContainerPane
      // 
      this.SuspendLayout();
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// Implements base background.
  /// </summary>
  /// <exclude/>
  internal class AdxGradient {
    private Bitmap fBitmap;
    private Rectangle fOldRect;
    /// <summary>
    /// Holds one color per step of the gradient, filled by CalculateColorTable and read by
    /// InternalDrawGradient.
    /// </summary>
    private Color[] fColorTable = new Color[256];

    private AdxGradientStyle fGradientStyle;
    private AdxGradientDirection fDirection;

    private Color fBeginColor;
    private Color fEndColor;

    public void Dispose() {
      if (fBitmap != null) fBitmap.Dispose();
    }

    internal Bitmap GradientBitmap {
      get { return this.fBitmap; }
    }

    internal AdxGradientStyle DrawStyle {
      get { return this.fGradientStyle; }
      // Each style, begin or end color change recomputes the table right away, so it always
      // matches the current settings.
      set { this.fGradientStyle = value; CalculateColorTable(); }
    }

    internal AdxGradientDirection Direction {
      get { return this.fDirection; }
    }

    public Color BeginColor {
      get { return fBeginColor; }
      set { fBeginColor = value; CalculateColorTable(); }
    }

    public Color EndColor {
      get { return fEndColor; }
      set { fEndColor = value; CalculateColorTable(); }
    }

    /// <summary>
    /// Works only for gtTopToBottom and returns Color.Empty for other styles or when NeedPoint.Y
    /// maps outside 0..255. Y is scaled to a step as Y*255/Height; Height 100 and Y 50 give 127.5,
    /// which Convert.ToInt32 rounds to even, 128, and black to white yields (128,128,128). A zero
    /// Height makes the conversion throw OverflowException.
    /// </summary>
    public Color GetAverageColor(Rectangle GradientRect, Point NeedPoint, Color ABeginColor, Color AEndColor) {
      Color LEndColor = Color.Empty;
      Color LBeginColor = Color.Empty;
      Color AverageColor = Color.Empty;
      if (this.fGradientStyle == AdxGradientStyle.gtTopToBottom) {
        LEndColor = AEndColor;
        LBeginColor = ABeginColor;
        int offset = System.Convert.ToInt32((double) (NeedPoint.Y * 255) / (double) (GradientRect.Height));
        int cR = LEndColor.R;
        int cG = LEndColor.G;
        int cB = LEndColor.B;
        int bcR = cR;
        int bcG = cG;
        int bcB = cB;
        int R = LBeginColor.R - bcR;
        int G = LBeginColor.G - bcG;
        int B = LBeginColor.B - bcB;
        // Walks the steps up to the requested offset and takes the end color moved i/255 of the
        // way toward the begin color.
        for (int i = 0; i <= 255; i++) {
          cR = bcR + System.Convert.ToInt32((double) R / 255 * i);
          cG = bcG + System.Convert.ToInt32((double) G / 255 * i);
          cB = bcB + System.Convert.ToInt32((double) B / 255 * i);
          if (offset == i) {
            AverageColor = System.Drawing.Color.FromArgb(cR, cG, cB);
            break;
          }
        }
      }
      return AverageColor;
    }

    protected void CalculateColorTable() {
      Color LBeginColor = Color.Empty;
      Color LEndColor = Color.Empty;
      // A forward direction runs from begin to end; otherwise the two colors are swapped before
      // interpolation.
      if (this.fDirection == AdxGradientDirection.gdForward) {
        LBeginColor = this.fBeginColor;
        LEndColor = this.fEndColor;
      }
      else {
        LBeginColor = this.fEndColor;
        LEndColor = this.fBeginColor;
      }
      int fcR = LBeginColor.R;
      int fcG = LBeginColor.G;
      int fcB = LBeginColor.B;
      int cR = fcR;
      int cG = fcG;
      int cB = fcB;
      int R = LEndColor.R - cR;
      int G = LEndColor.G - cG;
      int B = LEndColor.B - cB;
      // Only gtTopToBottom fills the table; for other styles it keeps its previous contents. Each
      // step adds i/255 of the channel difference, so a red difference of 255 grows by about 1 per
      // step.
      if (this.fGradientStyle == AdxGradientStyle.gtTopToBottom) {
        for (int i = 0; i <= 255; i++) {
          this.fColorTable[i] = Color.FromArgb(fcR, fcG, fcB);
          fcR = cR + System.Convert.ToInt32((double) R / 255 * i); 
          fcG = cG + System.Convert.ToInt32((double) G / 255 * i);
          fcB = cB + System.Convert.ToInt32((double) B / 255 * i);
        }
      }
    }

    protected void InternalDrawGradient(Graphics g, int X, int Y, int Width, int Height) {
      // Band height is Height/255, and LH adds one pixel so rounded band edges overlap rather than
      // leave gaps; Height 510 gives stp=2 and LH=3.
      double step = Width / (double) 255;
      double stp = Height / (double) 255;
      int LH = System.Convert.ToInt32(stp) + 1;
      int LW = System.Convert.ToInt32(step) + 1;
      Rectangle R = new Rectangle(X, Y, Width, Height);
      int TX = X;
      int TY = Y;
      // Because | binds tighter than &&, the whole test is true only when the style is
      // gtTopToBottom.
      if (this.fGradientStyle == AdxGradientStyle.gtVerticalToCenter |
          this.fGradientStyle == AdxGradientStyle.gtHorizontalToCenter |
          this.fGradientStyle == AdxGradientStyle.gtLeftToRight |
          this.fGradientStyle == AdxGradientStyle.gtTopToBottom |
          this.fGradientStyle == AdxGradientStyle.gtCornerTopLeft |
          this.fGradientStyle == AdxGradientStyle.gtCornerTopRight |
          this.fGradientStyle == AdxGradientStyle.gtCornerBottomRight |
          this.fGradientStyle == AdxGradientStyle.gtCornerBottomLeft &&
          this.fGradientStyle == AdxGradientStyle.gtTopToBottom) {
        SolidBrush b = new SolidBrush(Color.Empty);
        try {
          // Fills one rectangle per table color, moving its start by stp for each step, and
          // disposes the brush even if drawing throws.
          for (int i = 0; i <= 255; i++) {
            b.Color = this.fColorTable[i];
            R.Y = TX;
            R.Height = TX + LH;
            g.FillRectangle(b, R);
            TX = System.Convert.ToInt32(stp * i);
          }
        }
        finally {
          b.Dispose();
        }
      }
    }

    internal void DrawGradient(Graphics g, Rectangle ARect) {
      int LNewWidth = ARect.Right - ARect.Left;
      int LNewHeight = ARect.Bottom - ARect.Top;
      int LOldWidth = fOldRect.Right - fOldRect.Left;
      int LOldHeight = fOldRect.Bottom - fOldRect.Top;
      // A new bitmap is allocated only when the size differs from the previous call; otherwise the
      // cached one is redrawn in place.
      if (LNewWidth != LOldWidth || LNewHeight != LOldHeight) fBitmap = new Bitmap(LNewWidth, LNewHeight);
      Graphics lg = Graphics.FromImage(fBitmap);
      this.fOldRect = ARect;
      this.InternalDrawGradient(lg, 0, 0, LNewWidth, LNewHeight);
      // With a null Graphics the gradient is only rendered into the bitmap, which stays readable
      // through GradientBitmap.
      if (g != null) g.DrawImage(this.fBitmap, ARect);
      lg.Dispose();
    }
  }
}
