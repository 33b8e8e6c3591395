/*
 * Docks a Windows Forms form as a child window inside a host application's window, on the Left,
 * Right, Top or Bottom side or in the Client area. It does this by chaining window procedures and
 * exchanging custom messages that carry marshalled structures. Initialize creates the helpers.
 * Show(AppWindowProperty) reads the host window's rectangle into fAppWindow.MainPos, sizes the
 * form through RecalcScreenPosition, then calls AdxInject to register with the host and swap
 * window procedures. Hide stores the current size in FormRegion, and AdxReject undoes the
 * registration or hands the host over to another form of the shared container. Visibility is
 * tracked in fVisible rather than base.Visible. Most command keys are forwarded to the host
 * window.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.OL
{
    public class ADXForm : Form
    {
        /// <summary>
        /// While true, the Visible setter only records fVisible; the LockVisible setter saves the
        /// state into UserVisible and restores it from there.
        /// </summary>
        private bool _LockVisible = false;
        /// <summary>
        /// Raised in AdxInject after the window procedure has been installed and just before
        /// fInjected becomes true.
        /// </summary>
        private event BeforeFormActivate_EventHandler ADXBeforeFormActivate;
        [ComVisible(false)]
        private delegate void BeforeFormActivate_EventHandler();
        /// <summary>
        /// Designer container; disposed and cleared in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Frame width in pixels: 0 until Initialize sets it to 1. WM_NCCALCSIZE shrinks the client
        /// area by this amount on every side, and DrawFrame paints it.
        /// </summary>
        private int fBorderSize = 0;
        /// <summary>
        /// When true, SetBoundsCore accepts a requested size into UserWidth/UserHeight instead of
        /// pinning it. Show consumes a true value instead of loading the stored region size.
        /// </summary>
        private bool EnableSize = false;
        /// <summary>
        /// Cached window handle, filled lazily by AdxHandle; zero means "read base.Handle on next
        /// access".
        /// </summary>
        private IntPtr _adxHandle = System.IntPtr.Zero;
        /// <summary>
        /// Wrapper around the host window: its handle, parent, MainPos/ScreenPos rectangles and the
        /// old and new window procedure pointers used for chaining.
        /// </summary>
        internal AppWindow fAppWindow;
        /// <summary>
        /// True only after AdxInject got past the host's msgAddForm reply; cleared by AdxReject, by
        /// the exception path of AdxInject, and by AdxExtract when the host answers msgSetContainer
        /// with 77.
        /// </summary>
        internal bool fInjected;
        /// <summary>
        /// Copy of the properties passed to Show; SetAppWindowProperty copies it back out to
        /// callers.
        /// </summary>
        internal AppWindowProperty fAppWindowProperty;

        /// <summary>
        /// Window that receives forwarded keys, focus and WM_NCACTIVATE posts.
        /// </summary>
        internal IntPtr fHostHandle;
        /// <summary>
        /// When its value as int is positive, Show attaches to this window instead of the
        /// property's WindowHandle.
        /// </summary>
        internal IntPtr fEmulateWindow;
        /// <summary>
        /// Docking side; selects the branch taken in RecalcScreenPosition, SetBoundsCore, Hide and
        /// the region-size messages.
        /// </summary>
        internal ADXWindowLayout fAdxLayout;
        internal int fItemType;
        internal int fContainerType;

        /// <summary>
        /// Selects the frame drawing mode in DrawFrame and the pane preset in Show.
        /// </summary>
        internal int fHostVersion;
        /// <summary>
        /// Nonzero adds a 4-pixel gap (Decal) between form and host area in RecalcScreenPosition.
        /// Show sets it to 2, and the Client layout resets it to 0.
        /// </summary>
        internal int fSplitterStyle;

        internal AdxSplitter fSplitter;
        /// <summary>
        /// Emulated visibility returned by Visible; set true by Show even when injection did not
        /// succeed.
        /// </summary>
        internal bool fVisible;
        //бывшая реализация .Visible в .NET
        internal FormWindowState fWindowState;

        /// <summary>
        /// Applied only in the Left and Right layouts: added to the form's y and subtracted from
        /// its height.
        /// </summary>
        internal int VOffset;
        /// <summary>
        /// Requested extent along the docking axis: UserHeight for Top/Bottom, UserWidth for
        /// Left/Right. RecalcScreenPosition clamps these and writes them back while injected.
        /// </summary>
        internal int UserHeight;
        internal int UserWidth;

        /// <summary>
        /// Holds ListForm, the AdxFormParam entries of forms sharing the docked area. With two or
        /// more entries a pane header is shown, and its height is reserved above the form.
        /// </summary>
        internal AdxContainer fContainerForm;

        /// <summary>
        /// Parameter block refilled by InitFormParamStructure before each message to the host; its
        /// List and Count are set only while sending.
        /// </summary>
        internal AdxFormParam FormParam;
        internal AdxTheme fTheme;

        /// <summary>
        /// Keeps the minimized/normal state and the size stored by Hide for the next Show.
        /// </summary>
        internal AdxFormRegion FormRegion;

        /// <summary>
        /// Computed position and size of this form in the parent's client coordinates.
        /// </summary>
        internal WindowsAPI.WINDOWPOS ScreenPos = new WindowsAPI.WINDOWPOS();
        /// <summary>
        /// Visibility saved while LockVisible is true, restored into fVisible on unlock.
        /// </summary>
        internal bool UserVisible = false;

        /// <summary>
        /// Constructor of the class ADXForm
        /// </summary>
        public ADXForm()
        {
            // Only applies designer settings; Initialize must still run before Show, because Show
            // dereferences fTheme, fAppWindow, FormRegion, fContainerForm and fSplitter.
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    this.components.Dispose();
                    this.components = null;
                }
                if (!this.DesignMode)
                {
                    // Reject first, while fAppWindow still exists, so the host's window procedure
                    // is restored before the wrapper below is disposed.
                    if (this.fVisible) this.AdxReject();
                    if (this.fSplitter != null)
                    {
                        this.fSplitter.Dispose();
                        this.fSplitter = null;
                    }

                    if (fContainerForm != null)
                    {
                        fContainerForm.Dispose();
                        fContainerForm = null;
                    }

                    if (fAppWindow != null)
                    {
                        fAppWindow.Dispose();
                        fAppWindow = null;
                    }
                    if (fTheme != null)
                    {
                        fTheme.Dispose();
                        fTheme = null;
                    }
                    if (FormRegion != null) FormRegion = null;
                    GC.SuppressFinalize(this);
                }
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Creates the helper objects and turns the form into a hidden, borderless window with no
        /// parent. Skipped at design time.
        /// </summary>
        internal void Initialize()
        {
            if (!this.DesignMode)
            {
                this.fSplitterStyle = 0;
                this.fInjected = false;
                fTheme = new AdxTheme();
                // base.Visible is set directly; the new Visible property would only compare
                // fVisible.
                base.Visible = false;
                this.fVisible = false;
                fBorderSize = 1;
                _LockVisible = false;
                this.UserVisible = this.fVisible;
                base.WindowState = FormWindowState.Normal;
                this.fWindowState = FormWindowState.Normal;
                this.fAppWindow = new AppWindow(this);
                // Clearing the cache makes the next AdxHandle read base.Handle again, which
                // creates the window if needed.
                this._adxHandle = System.IntPtr.Zero;
                this.fAppWindow.SetAddress(this.AdxHandle);
                this.FormBorderStyle = FormBorderStyle.None;

                this.FormRegion = new AdxFormRegion(this);
                // GWL_STYLE: WS_CHILD | WS_CLIPCHILDREN
                WindowsAPI.SetWindowLong2CheckUnicode(AdxHandle, -16, 0x42000000u);

                // A zero parent detaches the window to the desktop until Show reparents it into
                // the host area.
                WindowsAPI.SetParent(this.AdxHandle, System.IntPtr.Zero);

                // Container and splitter are created last because both receive this form in their
                // constructors.
                this.fContainerForm = new AdxContainer(this);
                this.fSplitter = new AdxSplitter(this);
            }

        }

        /// <summary>
        /// Designer-generated defaults; Initialize overrides the border style again at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ADXForm";
            this.ShowInTaskbar = false;
            this.Text = "ADXForm";
            this.ResumeLayout(false);

        }

        internal int BorderSize
        {
            get
            {
                return fBorderSize;
            }
        }

        /// <summary>
        /// it draws the frame of the window
        /// </summary>
        internal void DrawFrame()
        {
            // With BorderSize 0 nothing is drawn. The first two version constants get a simple
            // frame, the next two a themed one, and any other version gets none.
            if (this.BorderSize > 0)
            {
                switch (this.fHostVersion)
                {
                    case OutlookHelper.OUTLOOK2000:
                    case OutlookHelper.OUTLOOK2002:
                        this.fTheme.DrawFrameAPI(this.AdxHandle, this.BorderSize, DrawMode.drwSimple);
                        break;
                    case OutlookHelper.OUTLOOK2003:
                    case OutlookHelper.OUTLOOK2007:
                        this.fTheme.DrawFrameAPI(this.AdxHandle, this.BorderSize, DrawMode.drwThemed);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// While locked, Visible only changes the stored state; unlocking restores it
        /// </summary>
        internal bool LockVisible
        {
            get
            {
                return _LockVisible;
            }
            // Example: with fVisible true, locking saves true into UserVisible. Setting Visible =
            // false while locked only clears fVisible, and unlocking puts true back without
            // showing or hiding any window.
            set
            {
                if (_LockVisible != value)
                {
                    _LockVisible = value;
                    if (value) UserVisible = fVisible;
                    else fVisible = UserVisible;
                }
            }
        }

        /// <summary>
        /// Use Visible property of ADXForm class
        /// </summary>
        public new bool Visible
        {
            get
            {
                return fVisible;
            }
            // At design time or while locked, only the flag changes. Otherwise the call defers to
            // the virtual Show() or Hide() overloads without parameters.
            set
            {
                if (fVisible != value)
                {
                    //это эмуляция ДОТНЕТовского .Visible
                    if (this.DesignMode) fVisible = value;
                    else
                        if (_LockVisible) fVisible = value;
                        else
                            if (value) this.Show(); else this.Hide();
                }
            }
        }

        /// <summary>
        /// Determines if ADXForm is active 
        /// </summary>
        public bool Active
        {
            // Requires both successful injection and a window that Win32 reports as visible.
            get { return fInjected && WindowsAPI.IsWindowVisible(this.AdxHandle); }
        }

        internal System.IntPtr AdxHandle
        {
            get
            {
                // Zero is the "not yet read" marker, so a handle is fetched at most once until
                // Initialize clears it.
                if (this._adxHandle == System.IntPtr.Zero) this._adxHandle = base.Handle;
                return this._adxHandle;
            }
        }

        /// <summary>
        /// Computes ScreenPos (this form) and fAppWindow.ScreenPos (the host area that remains)
        /// from fAppWindow.MainPos, the user size, splitter drag offsets and the docking side.
        /// </summary>
        internal void RecalcScreenPosition()
        {
            // Nothing is computed until Show has assigned a host window handle whose value as int
            // is positive.
            if ((int)fAppWindow.Handle <= 0) return;
            int deltaX = 0;
            int deltaY = 0;
            int Decal = 0;
            // SWP_FRAMECHANGED
            bool ExternalGrowing = (fAppWindow.MainPos.flags & 0x20) != 0;

            if (Splitter != null)
            {
                WindowsAPI.WINDOWPOS sp = Splitter.ScreenPos;
                // Gap between form and host area: 4 when a splitter style is set, otherwise 0. A
                // minimized region always uses 5.
                Decal = 4 * Convert.ToByte(fSplitterStyle != 0);
                if (FormRegion.State == AdxRegionState.ssMinimize) Decal = 5;
                // Drag offsets count only while the splitter's stored position differs from its
                // current Left/Top, that is, while it is being moved.
                deltaX = Splitter.DeltaX * Convert.ToByte(sp.x != Splitter.Left);
                deltaY = Splitter.DeltaY * Convert.ToByte(sp.y != Splitter.Top);
            }
            // Smallest height for the Top/Bottom layouts: 10, or header height + 1 when two or
            // more forms share the container.
            int minHeightForOneItem = 10;
            if (ContainerForm != null && ContainerForm.ListForm.Count >= 2)
                minHeightForOneItem = ContainerForm.Pane.HeaderHeight + 1;

            // Both rectangles start from the host's main rectangle; each layout case below then
            // trims them.
            ScreenPos = fAppWindow.MainPos;
            fAppWindow.ScreenPos = fAppWindow.MainPos;

            switch (fAdxLayout)
            {
                // The form takes the whole main rectangle, and the host area's rectangle is
                // zeroed.
                case ADXWindowLayout.Client:
                    {
                        fSplitterStyle = 0;
                        fAppWindow.ScreenPos.x = 0;
                        fAppWindow.ScreenPos.y = 0;
                        fAppWindow.ScreenPos.cx = 0;
                        fAppWindow.ScreenPos.cy = 0;
                        break;
                    }
                // Worked example: MainPos x=0 cx=800, UserWidth 200, no drag, Decal 4, not
                // growing, not minimized. The form gets x=0 cx=200, and the host area gets x=204
                // cx=596.
                case ADXWindowLayout.Left:
                    {
                        ScreenPos.cx = UserWidth + deltaX;
                        if (ExternalGrowing)
                        {
                            // When growing, the form keeps its current left edge. The main
                            // rectangle moves there and widens by form width plus gap, so the host
                            // area is not shifted (the multiplier below is 0).
                            this.ScreenPos.x = base.Location.X;
                            fAppWindow.MainPos.x = this.ScreenPos.x;
                            fAppWindow.MainPos.cx = fAppWindow.MainPos.cx + this.ScreenPos.cx + Decal;
                        }
                        if (deltaX != 0 && fInjected) UserWidth = ScreenPos.cx;
                        // Width is kept between 10 and MainPos.cx - 10, and the clamped value
                        // becomes the new UserWidth while injected.
                        if (this.ScreenPos.cx > fAppWindow.MainPos.cx - 10)
                        {
                            this.ScreenPos.cx = fAppWindow.MainPos.cx - 10;
                            if (fInjected) UserWidth = ScreenPos.cx;
                        }
                        if (this.ScreenPos.cx < 10)
                        {
                            this.ScreenPos.cx = 10;
                            if (fInjected) UserWidth = ScreenPos.cx;
                        }
                        this.ScreenPos.y = this.ScreenPos.y + VOffset; this.ScreenPos.cy = this.ScreenPos.cy - VOffset;

                        // A minimized region leaves only the gap, so the host area loses just
                        // Decal pixels.
                        if (FormRegion.State == AdxRegionState.ssMinimize)
                        {
                            fAppWindow.ScreenPos.x = fAppWindow.ScreenPos.x + Decal;
                            fAppWindow.ScreenPos.cx = fAppWindow.ScreenPos.cx - Decal;
                        }
                        else
                        {
                            fAppWindow.ScreenPos.x = fAppWindow.ScreenPos.x + ((this.ScreenPos.cx + Decal) * Convert.ToInt32(!ExternalGrowing));
                            fAppWindow.ScreenPos.cx = fAppWindow.ScreenPos.cx - ((this.ScreenPos.cx + Decal) * Convert.ToInt32(!ExternalGrowing));
                        }

                        break;
                    }
                // Worked example: MainPos x=0 cx=800, UserWidth 200, splitter dragged 30 to the
                // left (deltaX -30), Decal 4. The form gets x=570 cx=230, and the host area keeps
                // x=0 with cx=800-234=566.
                case ADXWindowLayout.Right:
                    {
                        ScreenPos.cx = UserWidth;
                        if (ExternalGrowing) fAppWindow.MainPos.cx = fAppWindow.MainPos.cx + this.ScreenPos.cx + Decal;
                        // The form is anchored to the right edge, so a drag moves its left edge
                        // and changes its width by the opposite amount.
                        this.ScreenPos.x = fAppWindow.MainPos.x + fAppWindow.MainPos.cx - this.ScreenPos.cx + deltaX;
                        this.ScreenPos.cx = this.ScreenPos.cx - deltaX;
                        // When clamping, x is recomputed so the form stays flush with the right
                        // edge.
                        if (this.ScreenPos.cx > fAppWindow.MainPos.cx - 10)
                        {
                            this.ScreenPos.cx = fAppWindow.MainPos.cx - 10;
                            this.ScreenPos.x = fAppWindow.MainPos.x + fAppWindow.MainPos.cx - this.ScreenPos.cx;
                        }

                        if (deltaX != 0 && fInjected) UserWidth = ScreenPos.cx;

                        if (this.ScreenPos.cx < 10)
                        {
                            this.ScreenPos.cx = 10;
                            this.ScreenPos.x = fAppWindow.MainPos.x + fAppWindow.MainPos.cx - this.ScreenPos.cx;
                            if (fInjected) UserWidth = ScreenPos.cx;
                        }
                        this.ScreenPos.y = this.ScreenPos.y + VOffset; this.ScreenPos.cy = this.ScreenPos.cy - VOffset;

                        if (FormRegion.State == AdxRegionState.ssMinimize) fAppWindow.ScreenPos.cx = fAppWindow.ScreenPos.cx - Decal;
                        else fAppWindow.ScreenPos.cx = fAppWindow.ScreenPos.cx - ((this.ScreenPos.cx + Decal) * Convert.ToInt32(!ExternalGrowing));

                        break;
                    }
                // Same scheme as Left along the vertical axis, but without VOffset and with
                // minHeightForOneItem as the lower bound.
                case ADXWindowLayout.Top:
                    {
                        ScreenPos.cy = UserHeight + deltaY;
                        if (ExternalGrowing)
                        {
                            this.ScreenPos.y = base.Top;
                            fAppWindow.MainPos.y = this.ScreenPos.y;
                            fAppWindow.MainPos.cy = fAppWindow.MainPos.cy + this.ScreenPos.cy + Decal;
                        }
                        if (deltaY != 0 && fInjected) UserHeight = ScreenPos.cy;
                        if (this.ScreenPos.cy > fAppWindow.MainPos.cy - 10)
                        {
                            this.ScreenPos.cy = fAppWindow.MainPos.cy - 10;
                            if (fInjected) UserHeight = ScreenPos.cy;
                        }

                        if (this.ScreenPos.cy < minHeightForOneItem)
                        {
                            this.ScreenPos.cy = minHeightForOneItem;
                            if (fInjected) UserHeight = ScreenPos.cy;
                        }

                        if (FormRegion.State == AdxRegionState.ssMinimize)
                        {
                            fAppWindow.ScreenPos.y = fAppWindow.ScreenPos.y + Decal;
                            fAppWindow.ScreenPos.cy = fAppWindow.ScreenPos.cy - Decal;
                        }
                        else
                        {
                            fAppWindow.ScreenPos.y = fAppWindow.ScreenPos.y + ((this.ScreenPos.cy + Decal) * Convert.ToInt32(!ExternalGrowing));
                            fAppWindow.ScreenPos.cy = fAppWindow.ScreenPos.cy - ((this.ScreenPos.cy + Decal) * Convert.ToInt32(!ExternalGrowing));
                        }
                        break;
                    }
                // Same scheme as Right along the vertical axis, anchored to the bottom edge.
                case ADXWindowLayout.Bottom:
                    {
                        ScreenPos.cy = UserHeight;
                        if (ExternalGrowing) fAppWindow.MainPos.cy = fAppWindow.MainPos.cy + this.ScreenPos.cy + Decal;
                        this.ScreenPos.y = fAppWindow.MainPos.y + fAppWindow.MainPos.cy - this.ScreenPos.cy + deltaY;
                        this.ScreenPos.cy = this.ScreenPos.cy - deltaY;
                        if (deltaY != 0 && fInjected) UserHeight = ScreenPos.cy;

                        if (this.ScreenPos.cy > fAppWindow.MainPos.cy - 10)
                        {
                            this.ScreenPos.cy = fAppWindow.MainPos.cy - 10;
                            this.ScreenPos.y = fAppWindow.MainPos.y + fAppWindow.MainPos.cy - this.ScreenPos.cy;
                        }
                        if (this.ScreenPos.cy < minHeightForOneItem)
                        {
                            this.ScreenPos.cy = minHeightForOneItem;
                            this.ScreenPos.y = fAppWindow.MainPos.y + fAppWindow.MainPos.cy - this.ScreenPos.cy;
                            if (fInjected) UserHeight = ScreenPos.cy;
                        }

                        if (FormRegion.State == AdxRegionState.ssMinimize) fAppWindow.ScreenPos.cy = fAppWindow.ScreenPos.cy - Decal;
                        else fAppWindow.ScreenPos.cy = fAppWindow.ScreenPos.cy - ((this.ScreenPos.cy + Decal) * Convert.ToInt32(!ExternalGrowing));

                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // With two or more forms, the pane header sits above the form. Example: y=0 cy=500
            // with header 24 gives y=24 cy=476.
            if (fContainerForm != null && fContainerForm.ListForm.Count >= 2 && FormRegion.State != AdxRegionState.ssMinimize)
            {
                ScreenPos.y = this.ScreenPos.y + fContainerForm.Pane.HeaderHeight;
                ScreenPos.cy = this.ScreenPos.cy - fContainerForm.Pane.HeaderHeight;
            }
        }
        /// <summary>
        /// Count and List are reset here; SendMessageToAppWindowWithFormParam fills them just
        /// before sending.
        /// </summary>
        internal void InitFormParamStructure()
        {
            FormParam.Caption = this.Text;
            FormParam.FormHandle = AdxHandle;
            FormParam.AppHandle = fAppWindow.Handle;
            FormParam.NewWindowProc = fAppWindow.NewWindowProcPointer;
            FormParam.OldWindowProc = fAppWindow.OldWindowProc;
            FormParam.Layout = this.AdxLayout;
            FormParam.ItemType = this.ItemType;
            FormParam.Count = 0;
            FormParam.List = System.IntPtr.Zero;
            FormParam.MainPos = fAppWindow.MainPos;
        }
        /// <summary>
        /// Injects the ADXForm into the host's application window
        /// and replaces the host's window procedure with its own one
        /// </summary>
        internal void AdxInject()
        {
            // Already injected forms are left alone, so repeated calls do not chain the window
            // procedure twice.
            if (this.fInjected) return;
            this.fInjected = false;
            bool Order = false;
            if (!this.AdxHandle.Equals(System.IntPtr.Zero))
            {
                // Runs before InitFormParamStructure so the OldWindowProc copied into FormParam
                // reflects this call.
                this.fAppWindow.SetCurrentProcToOldWindowProc();
                this.InitFormParamStructure();
                try
                {
                    // A reply of 77 leaves the form uninjected; any other reply continues the
                    // injection.
                    IntPtr Res = this.SendMessageToAppWindowWithFormParam(Globals.msgAddForm);

                    if (Res.ToInt32() != 77)
                    {
                        // Refreshes MainPos from the host's reply before the procedure swap.
                        SendMessageToAppWindowWithYourMainPos(Globals.msgGetAppWindowPos);
                        // Order is set when the global order layout matches this form's axis:
                        // vertical total with Left/Right, horizontal total with Top/Bottom.
                        switch (Globals.OrderLayout)
                        {
                            case ADXOrdersLayout.olVTotal:
                                if (this.AdxLayout == ADXWindowLayout.Left || this.AdxLayout == ADXWindowLayout.Right) Order = true;
                                break;
                            case ADXOrdersLayout.olHTotal:
                                if (this.AdxLayout == ADXWindowLayout.Bottom || this.AdxLayout == ADXWindowLayout.Top) Order = true;
                                break;
                        }
                        if (Order)
                        {
                            Res = SendMessageToAppWindowWithOldWindowProc(Globals.msgSetLatestProc, fAppWindow.NewWindowProcPointer);
                            //Добавлено, чтобы не изменять собственную NewWindowProc при получении отрицательного (AdxNullResponse)
                            //ответа исполняемого модуля при отправлении сообщения msgSetLatestProc
                            if (Res.ToInt32() != 77) fAppWindow.SetNewWindowProc();
                        }
                        else fAppWindow.SetNewWindowProc();
                        // Subscribers run after the procedure swap but before fInjected is true.
                        if (this.ADXBeforeFormActivate != null) this.ADXBeforeFormActivate();
                        this.fInjected = true;
                    }
                }
                catch (Exception e)
                {
                    // Any failure puts the host's previous procedure back and reports the message
                    // to the user.
                    this.fAppWindow.RestoreOldWindowProc();
                    this.fInjected = false;
                    System.Windows.Forms.MessageBox.Show("ERROR AdxInject: " + e.Message);
                }

                // Runs on success and failure alike so the host re-lays out its windows.
                this.fAppWindow.AdxRefresh();
            }
        }

        /// <summary>
        /// Removes the form from the host window again
        /// and restores the former window procedure
        /// </summary>
        internal void AdxReject()
        {
            // The container index is looked up before msgDeleteForm is sent; -1 means not found or
            // no container.
            this.InitFormParamStructure();
            int idx = -1;
            if (fContainerForm != null) idx = fContainerForm.GetIndex(FormParam);
            // Sent even when the form is not injected.
            SendMessageToAppWindowWithFormParam(Globals.msgDeleteForm);
            if (this.fInjected)
            {
                IntPtr fType = this.SendMessageToAppWindowWithFormParam(Globals.msgGetContainerForm);
                // A reply of 55 routes to the shared-container path; any other reply removes this
                // form's own procedure.
                if (fType.ToInt32() != 55)
                {
                    // If this form's procedure is still the window's current one, the old
                    // procedure receives MainPos through msgSetMainPos and is reinstalled.
                    // Otherwise another procedure is chained above it, so the chain is asked
                    // through msgDelProc to remove this one.
                    if (fAppWindow.CurrentProcEqualMyNewProc())
                    {
                        this.CallWindowProcWithMainPos(fAppWindow.OldWindowProc, fAppWindow.Handle, Globals.msgSetMainPos, ref this.fAppWindow.MainPos);
                        fAppWindow.RestoreOldWindowProc();
                    }
                    else
                        SendMessageToAppWindowWithOldWindowProc(Globals.msgDelProc, fAppWindow.NewWindowProcPointer);
                }
                else
                {
                    // An index at or beyond Count falls back to entry 0. An index of -1 passes
                    // through and AdxExtract returns at once.
                    if (fContainerForm.ListForm.Count > 0)
                    {
                        if (idx < fContainerForm.ListForm.Count) AdxExtract(idx);
                        else AdxExtract(0);
                        // The header is shown only for two or more forms, so with at most one left
                        // the list is cleared and the pane hidden.
                        if (fContainerForm.ListForm.Count <= 1)
                        {
                            fContainerForm.ListForm.Clear();
                            fContainerForm.Pane.Hide();
                        }
                    }
                    else
                        SendMessageToAppWindowWithOldWindowProc(Globals.msgDelProc, fAppWindow.NewWindowProcPointer);
                }
            }

            // Cleared and refreshed on every path, including when the form was never injected.
            this.fInjected = false;
            fAppWindow.AdxRefresh();
        }

        /// <summary>
        /// Hands the host window over to the container entry at index: that form receives this
        /// form's old procedure, the host installs the entry's procedure, and the container is told
        /// of the change.
        /// </summary>
        internal void AdxExtract(int index)
        {
            try
            {
                // Painting of the host's parent is frozen before the early returns; the finally
                // block always unfreezes it.
                WindowsAPI.APILockWindowUpdate(this.appWindow.Parent);

                if (index < 0) return;
                if (fContainerForm.ListForm.Count < index + 1) return;
                this.InitFormParamStructure();
                if (fContainerForm.ListForm[index] == null) return;
                AdxFormParam CloserForm = (AdxFormParam)fContainerForm.ListForm[index];
                // The receiving form's WndProc stores the pointer as its OldWindowProc and answers
                // 77; only then does the handover continue.
                IntPtr Res = this.SendMessageWithNewAndOldWindowProc(CloserForm.FormHandle, Globals.msgSetOldProc, System.IntPtr.Zero, ref fAppWindow.OldWindowProc);
                if (Res.ToInt32() == 77)
                {
                    // If the host does not confirm the new procedure, the entry's procedure gets
                    // MainPos directly and is written as the window's GWL_WNDPROC.
                    Res = this.SendMessageWithNewAndOldWindowProc(fAppWindow.Handle, Globals.msgSetNewProc, fAppWindow.NewWindowProcPointer, ref CloserForm.NewWindowProc);
                    if (Res.ToInt32() != 77)
                    {
                        this.CallWindowProcWithMainPos(CloserForm.NewWindowProc, fAppWindow.Handle, Globals.msgSetMainPos, ref fAppWindow.MainPos);
                        // GWL_WNDPROC
                        WindowsAPI.SetWindowLong2CheckUnicode(fAppWindow.Handle, -4, (uint)CloserForm.NewWindowProc.ToInt32());
                    }
                    // msgSetContainer carries the region state and size. A reply of 77 detaches
                    // this form: it is marked uninjected, hidden, reparented to the desktop, and
                    // the list is cleared.
                    Res = this.SendMessageToAppWindowWithFormParam(Globals.msgSetContainer);
                    if (Res.ToInt32() == 77)
                    {
                        this.fInjected = false;
                        HideOfTop();
                        fContainerForm.ListForm.Clear();
                    }
                    fAppWindow.AdxRefresh();
                }
            }
            finally
            {
                WindowsAPI.APILockWindowUpdate(System.IntPtr.Zero);
            }
        }

        internal void AdxSwapWndProc(IntPtr Handle)
        {

        }

        internal void SetFocusToHost() { WindowsAPI.SetFocus(fHostHandle); }

        /// <summary>
        /// Base implementation has no registry key; subclasses may return one.
        /// </summary>
        internal virtual Microsoft.Win32.RegistryKey AdxRegistryKey()
        {
            return null;
        }
        
        /// <summary>
        /// Base layout key is the literal "Unknown"; subclasses may override it.
        /// </summary>
        internal virtual string AdxLayoutKey()
        {
            return "Unknown";
        }

        /// <summary>
        /// Replaces the overlapped style with the child style and clears the extended
        /// control-parent bit.
        /// </summary>
        internal void SetFormChildStyle()
        {
            WindowsAPI.UnSetWinAPIProperty(AdxHandle, WindowsAPI.WindowStyles.WS_OVERLAPPED);
            WindowsAPI.SetWinAPIProperty(AdxHandle, WindowsAPI.WindowStyles.WS_CHILD);
            // WS_EX_CONTROLPARENT
            WindowsAPI.UnSetExWinAPIProperty(AdxHandle, 0x10000);
        }

        /// <summary>
        /// Attaches the form to the host window described by appWindowProperty and shows it; does
        /// nothing when the form is already visible or injected.
        /// </summary>
        internal void Show(AppWindowProperty appWindowProperty)
        {
            if (this.fVisible || this.fInjected) return;
            Utils.CopyAppWindowProperty(ref this.fAppWindowProperty, appWindowProperty);
            this.fAdxLayout = (ADXWindowLayout)this.fAppWindowProperty.Layout;
            this.fItemType = this.fAppWindowProperty.ItemType;
            this.fHostHandle = this.fAppWindowProperty.HostHandle;
            this.fHostVersion = this.fAppWindowProperty.HostVersion;
            this.fContainerType = this.fAppWindowProperty.ContainerType;
            // Style 2 makes RecalcScreenPosition insert a 4-pixel gap for the splitter.
            this.fSplitterStyle = 2;
            this.fEmulateWindow = this.fAppWindowProperty.EmulateWindowHandle;

            // An emulated window handle, when its value as int is positive, takes precedence over
            // the real window handle as the attachment target.
            if (fAppWindowProperty.EmulateWindowHandle.ToInt32() > 0)
            {
                this.fAppWindow.Handle = fAppWindowProperty.EmulateWindowHandle;
                this.fAppWindow.Parent = WindowsAPI.GetParent(this.fAppWindowProperty.EmulateWindowHandle);
            }
            else
            {
                this.fAppWindow.Handle = fAppWindowProperty.WindowHandle;
                this.fAppWindow.Parent = WindowsAPI.GetParent(this.fAppWindowProperty.WindowHandle);
            }

            // An empty caption keeps the current Text.
            if (fAppWindowProperty.Caption != string.Empty) this.Text = fAppWindowProperty.Caption;
            VOffset = this.fAppWindowProperty.Offset;
            WindowsAPI.RECT rect;
            // Converts the host's screen rectangle into parent client coordinates. Example: screen
            // corner (100,200) with the parent client origin at screen (80,150) becomes (20,50).
            WindowsAPI.GetWindowRect(fAppWindow.Handle, out rect);
            System.Drawing.Point pt = new System.Drawing.Point(rect.Left, rect.Top);
            WindowsAPI.ScreenToClient(fAppWindow.Parent, ref pt);
            rect.Top = pt.Y;
            rect.Left = pt.X;
            System.Drawing.Point pt2 = new System.Drawing.Point(rect.Right, rect.Bottom);
            WindowsAPI.ScreenToClient(fAppWindow.Parent, ref pt2);
            rect.Bottom = pt2.Y;
            rect.Right = pt2.X;

            fAppWindow.MainPos.cx = rect.Right - rect.Left;
            fAppWindow.MainPos.cy = rect.Bottom - rect.Top;
            fAppWindow.MainPos.x = rect.Left;
            fAppWindow.MainPos.y = rect.Top;
            // Flags start at 0, so the first calculation never takes the external-growing branch.
            fAppWindow.MainPos.flags = 0;

            // Versions outside the four constants keep the pane's existing preset and options.
            switch (fHostVersion)
            {
                case OutlookHelper.OUTLOOK2000:
                case OutlookHelper.OUTLOOK2002:
                    fContainerForm.Pane.Preset = AdxTaskPanePreset.tpsDefault;
                    fContainerForm.Pane.Options = AdxTaskPaneOption.toShowBorder;
                    break;
                case OutlookHelper.OUTLOOK2003:
                case OutlookHelper.OUTLOOK2007:
                    fContainerForm.Pane.Preset = AdxTaskPanePreset.tpsXP;
                    fContainerForm.Pane.Options = AdxTaskPaneOption.toTabsOnBottom | AdxTaskPaneOption.toShowSinglePageAlways;
                    break;
            }

            this.fTheme.Initialize(fHostVersion, fItemType, fHostHandle);
            this.fContainerForm.Pane.Initialize(fHostVersion, fItemType, fHostHandle);
            this.fSplitter.Initialize(fHostVersion, fItemType, fHostHandle);
            FormRegion.Initialize();

            // A true EnableSize means a size was already set through SetBoundsCore; the flag is
            // consumed. Otherwise the size stored by the last Hide is used for the docking axis.
            if (EnableSize) EnableSize = false;
            else
            {
                switch (AdxLayout)
                {
                    case ADXWindowLayout.Left:
                    case ADXWindowLayout.Right:
                        UserWidth = FormRegion.Size;
                        break;
                    case ADXWindowLayout.Top:
                    case ADXWindowLayout.Bottom:
                        UserHeight = FormRegion.Size;
                        break;
                    default:
                        break;
                }
            }
            // The position is computed and the child style applied before injection; focus then
            // returns to the host window.
            RecalcScreenPosition();
            WindowsAPI.SetCHILDStyle(AdxHandle);
            AdxInject();
            WindowsAPI.SetForegroundWindow(fHostHandle);

            // Set even when injection failed, so a later Hide still reaches AdxReject.
            this.fVisible = true;
            if (this.fInjected)
            {
                // A minimized region keeps the form window hidden; only the splitter, and the pane
                // for two or more forms, are shown.
                if (this.FormRegion.State != AdxRegionState.ssMinimize)
                {
                    WindowsAPI.SetParent(this.AdxHandle, fAppWindow.Parent);
                    if (!WindowsAPI.IsWindowVisible(AdxHandle)) base.Visible = true;
                }
                if (fContainerForm != null && fContainerForm.ListForm.Count >= 2) fContainerForm.Pane.Show();
                if (fSplitter != null)
                    fSplitter.Show();
            }
        }

        /// <summary>
        /// Copies the stored property into the caller's structure.
        /// </summary>
        internal void SetAppWindowProperty(ref AppWindowProperty appWindowProperty)
        {
            Utils.CopyAppWindowProperty(ref appWindowProperty, this.fAppWindowProperty);
        }

        /// <summary>
        /// Makes the ADXForm a child window of the host area and shows it
        /// </summary>
        internal void ShowOnTop()
        {
            // Reparents into the host area and shows form, splitter and pane. The form window
            // stays hidden while the region is minimized.
            WindowsAPI.SetParent(this.AdxHandle, fAppWindow.Parent);
            WindowsAPI.SetCHILDStyle(AdxHandle);
            if (FormRegion.State != AdxRegionState.ssMinimize)
                if (!WindowsAPI.IsWindowVisible(AdxHandle)) base.Show();
            if (fSplitter != null)
                fSplitter.Show();
            if (fContainerForm != null && fContainerForm.ListForm.Count >= 2) fContainerForm.Pane.Show();
        }

        /// <summary>
        /// Hides the ADXForm and makes it a top-level window again
        /// </summary>        
        internal void HideOfTop()
        {
            // The splitter stays visible when the region is minimized. The window is reparented to
            // the desktop last.
            base.Hide();
            if (Splitter != null && FormRegion.State != AdxRegionState.ssMinimize) Splitter.Hide();
            if (fContainerForm != null) fContainerForm.Pane.Hide();
            WindowsAPI.SetParent(this.AdxHandle, System.IntPtr.Zero);
        }

        /// <summary>
        /// Not supported; use the Visible property instead
        /// </summary>
        public virtual void Show() { MessageBox.Show("Show could not raise");  }

        /// <summary>
        /// Makes the form visible 
        /// </summary>
        public virtual void Activate()
        {
            // Only an uninjected form asks the host. A reply of 77 activates the window and raises
            // Activated explicitly.
            if (!this.DesignMode && !this.fInjected)
            {
                this.InitFormParamStructure();
                IntPtr Res = this.SendMessageToAppWindowWithFormParam(Globals.msgSetActivate);
                if (Res.ToInt32() == 77)
                {
                    base.Activate();
                    this.OnActivated(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Hides the ADXForm and removes it from the host window
        /// </summary>
        public virtual void Hide()
        {
            // At design time only the normal form hide happens.
            if (this.DesignMode)
            {
                base.Hide(); 
                return;
            }

            if (fVisible == false) return;
            // The current size is stored with the current region state, so the next Show restores
            // it.
            if (fInjected)
            {
                switch (AdxLayout)
                {
                    case ADXWindowLayout.Left:
                    case ADXWindowLayout.Right:
                        FormRegion.Store(UserWidth, FormRegion.State);
                        break;
                    case ADXWindowLayout.Top:
                    case ADXWindowLayout.Bottom:
                        FormRegion.Store(UserHeight, FormRegion.State);
                        break;
                    default:
                        break;
                }
            }
            // AdxReject runs before the window is hidden and detached, so the host gets its
            // procedure back first.
            WindowsAPI.SetCHILDStyle(AdxHandle);
            AdxReject();
            base.Hide();
            this.fVisible = false;
            if (Splitter != null) Splitter.Hide();
            if (fContainerForm != null) fContainerForm.Pane.Hide();
            WindowsAPI.SetParent(this.AdxHandle, System.IntPtr.Zero);
        }

        internal AppWindow appWindow
        {
            get { return fAppWindow; }
        }
        
        internal int ItemType
        {
            get
            {
                return fItemType;
            }
        }

        internal AdxSplitter Splitter
        {
            get
            {
                return fSplitter;
            }
        }

        internal int HostVersion
        {
            get
            {
                return fHostVersion;
            }
        }

        internal AdxContainer ContainerForm
        {
            get
            {
                return fContainerForm;
            }
        }

        internal ADXWindowLayout AdxLayout
        {
            get
            {
                return fAdxLayout;
            }
        }

        internal bool Injected
        {
            get
            {
                return fInjected;
            }
        }

        /// <summary>
        /// While injected, the cross-axis extent is pinned to the current window rectangle. The
        /// docking-axis extent is accepted only when EnableSize is set, and otherwise pinned as
        /// well.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!DesignMode)
                if (fInjected)
                {
                    int extH = 0;
                    WindowsAPI.RECT r;
                    WindowsAPI.GetWindowRect(this.AdxHandle, out r);
                    // Only Top/Bottom use extH. Example: a requested height of 200 with a 24-pixel
                    // header stores UserHeight 224, because RecalcScreenPosition subtracts the
                    // header again.
                    if (ContainerForm.ListForm.Count >= 2) extH = ContainerForm.Pane.HeaderHeight;
                    switch (fAdxLayout)
                    {
                        case ADXWindowLayout.Left:
                        case ADXWindowLayout.Right:
                            height = r.Bottom - r.Top;
                            if (EnableSize) UserWidth = width; else width = r.Right - r.Left;
                            break;
                        case ADXWindowLayout.Top:
                        case ADXWindowLayout.Bottom:
                            width = r.Right - r.Left;
                            if (EnableSize) UserHeight = height + extH; else height = r.Bottom - r.Top;
                            break;
                        default:
                            break;
                    }
                }
                else
                    if (EnableSize)
                    {
                        // Uninjected with EnableSize set, both requested extents are recorded for
                        // the next Show.
                        UserWidth = width;
                        UserHeight = height;
                    }
            base.SetBoundsCore(x, y, width, height, specified);

            // After an accepted injected resize, the host re-lays out and the flag is consumed.
            if (!DesignMode)
                if (this.fInjected && EnableSize)
                {
                    fAppWindow.AdxRefresh();
                    EnableSize = false;
                }
        }

        /// <summary>
        /// Встроенный в библиотеку
        /// </summary>
        internal IntPtr SendMessageToAppWindowWithFormParam(int Msg)
        {
            // Marshals ListForm, its count and FormParam into unmanaged memory and sends the
            // message to the host window. For msgSetContainer it also passes the region state and
            // size in wParam. Buffers are freed after SendMessage returns, since the host reads
            // them during the synchronous call.
            IntPtr _result = IntPtr.Zero;

            FormParam.List = AdxMarshal.NewPtrForAdxFormParamArray(this.fContainerForm.ListForm);
            FormParam.Count = fContainerForm.ListForm.Count;
            IntPtr FormParamPtr = AdxMarshal.NewPtr(FormParam);

            if (Msg == Globals.msgSetContainer)
            {
                AdxRegionParam RegionParam = new AdxRegionParam();
                RegionParam.State = FormRegion.State;
                switch (AdxLayout)
                {
                    case ADXWindowLayout.Left:
                    case ADXWindowLayout.Right:
                        RegionParam.Size = UserWidth;
                        break;
                    case ADXWindowLayout.Top:
                    case ADXWindowLayout.Bottom:
                        RegionParam.Size = UserHeight;
                        break;
                    default:
                        break;
                }

                IntPtr BuffPointer = Marshal.AllocHGlobal(Marshal.SizeOf(RegionParam));
                Marshal.StructureToPtr(RegionParam, BuffPointer, false);
                _result = WindowsAPI.SendMessage(this.fAppWindow.Handle, Msg, BuffPointer, FormParamPtr);
                Marshal.FreeHGlobal(BuffPointer);
            }
            else
                _result = WindowsAPI.SendMessage(this.fAppWindow.Handle, Msg, System.IntPtr.Zero, FormParamPtr);

            Marshal.FreeHGlobal(FormParam.List);
            Marshal.FreeHGlobal(FormParamPtr);
            return _result;
        }

        /// <summary>
        /// Passes MainPos by pointer and reads it back, so the host can update the rectangle in
        /// place.
        /// </summary>
        internal IntPtr SendMessageToAppWindowWithYourMainPos(int Msg)
        {
            IntPtr MainPosPointer = AdxMarshal.NewPtr(fAppWindow.MainPos);
            IntPtr Res = System.IntPtr.Zero;
            try
            {
                Res = WindowsAPI.SendMessage(fAppWindow.Handle, Msg, System.IntPtr.Zero, MainPosPointer);
                fAppWindow.MainPos = AdxMarshal.PtrToWINDOWPOS(MainPosPointer);

            }
            finally
            {
                Marshal.FreeHGlobal(MainPosPointer);
            }

            return Res;
        }

        /// <summary>
        /// wParam points at the new procedure and lParam at this form's old procedure. The receiver
        /// may overwrite the latter, and the value read back replaces fAppWindow.OldWindowProc.
        /// </summary>
        internal IntPtr SendMessageToAppWindowWithOldWindowProc(int Msg, IntPtr NewWindowProc)
        {
            IntPtr BuffOldWndProc = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(BuffOldWndProc, fAppWindow.OldWindowProc);
            IntPtr BuffNewWndProc = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(BuffNewWndProc, NewWindowProc);
            IntPtr Res = WindowsAPI.SendMessage(fAppWindow.Handle, Msg, BuffNewWndProc, BuffOldWndProc);
            fAppWindow.OldWindowProc = Marshal.ReadIntPtr(BuffOldWndProc);
            Marshal.FreeHGlobal(BuffOldWndProc);
            Marshal.FreeHGlobal(BuffNewWndProc);
            return Res;
        }

        /// <summary>
        /// The layout goes in lParam as an int. ARegion is overwritten only when the host replies
        /// 77; otherwise the caller's value is left as it was.
        /// </summary>
        internal IntPtr SendMessageToAppWindowWithYourRegionSize(ref AdxRegionParam ARegion)
        {
            IntPtr RegionParamPointer = Marshal.AllocHGlobal(Marshal.SizeOf(ARegion));

            IntPtr Res = System.IntPtr.Zero;
            try
            {
                Res = WindowsAPI.SendMessage(fAppWindow.Handle, Globals.msgGetRegionSize, RegionParamPointer, (IntPtr)(int)fAdxLayout);
                if (Res.ToInt32() == 77) ARegion = (AdxRegionParam)Marshal.PtrToStructure(RegionParamPointer, typeof(AdxRegionParam));
            }
            finally
            {
                Marshal.FreeHGlobal(RegionParamPointer);
            }
            return Res;
        }

        /// <summary>
        /// Sends a message to a specific WindowProc and exchanges old and new pointers
        /// </summary>
        internal IntPtr SendMessageWithNewAndOldWindowProc(IntPtr ReceiverHandle, int Msg, IntPtr NewWindowProc, ref IntPtr OldWindowProc)
        {
            // Same exchange as above but to any receiver. The possibly updated old pointer is
            // returned through the ref parameter.
            IntPtr BuffOldWndProc = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(BuffOldWndProc, OldWindowProc);
            IntPtr BuffNewWndProc = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(BuffNewWndProc, NewWindowProc);
            IntPtr Res = WindowsAPI.SendMessage(ReceiverHandle, Msg, BuffNewWndProc, BuffOldWndProc);
            OldWindowProc = Marshal.ReadIntPtr(BuffOldWndProc);
            Marshal.FreeHGlobal(BuffOldWndProc);
            Marshal.FreeHGlobal(BuffNewWndProc);
            return Res;
        }

        /// <summary>
        /// Calls the given procedure directly, bypassing whatever procedure the window currently
        /// has, then reads the rectangle back into winPos.
        /// </summary>
        internal void CallWindowProcWithMainPos(IntPtr winProc, IntPtr handle, int Msg, ref WindowsAPI.WINDOWPOS winPos)
        {
            IntPtr MainPosPointer = AdxMarshal.NewPtr(winPos);
            try
            {
                WindowsAPI.CallWindowProc(winProc, handle, Msg, System.IntPtr.Zero, MainPosPointer);
                winPos = AdxMarshal.PtrToWINDOWPOS(MainPosPointer);
            }
            finally
            {
                Marshal.FreeHGlobal(MainPosPointer);
            }
        }


        /// <summary>
        /// Handles the custom and non-client messages outside design mode; anything not returned
        /// early reaches the default procedure at the end.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (!this.DesignMode)
            {
                // Receiving side of AdxExtract's first message: the pointer is stored and 77
                // confirms the handover.
                if (m.Msg == Globals.msgSetOldProc)
                {
                    fAppWindow.OldWindowProc = Marshal.ReadIntPtr(m.LParam);
                    m.Result = (IntPtr)77;
                    return;
                }
                // The default painting runs first, so the frame drawn afterwards stays on top.
                if (m.Msg == WindowsAPI.WM_NCPAINT)
                {
                    base.WndProc(ref m);
                    DrawFrame();
                    return;
                }
                else
                    if (m.Msg == WindowsAPI.WM_NCCALCSIZE)
                    {
                        // Only when wParam is nonzero are the proposed client bounds shrunk by
                        // BorderSize on every side. Example: 0,0,200,300 with border 1 becomes
                        // 1,1,199,299. A zero wParam falls through to the default handling at the
                        // end.
                        if (m.WParam.ToInt32() > 0)
                        {
                            base.WndProc(ref m);
                            WindowsAPI.NCCalcSizePARAM sizeParam = new WindowsAPI.NCCalcSizePARAM();
                            sizeParam = (WindowsAPI.NCCalcSizePARAM)Marshal.PtrToStructure(m.LParam, typeof(WindowsAPI.NCCalcSizePARAM));
                            sizeParam.rect0.Left = sizeParam.rect0.Left + BorderSize;
                            sizeParam.rect0.Top = sizeParam.rect0.Top + BorderSize;
                            sizeParam.rect0.Right = sizeParam.rect0.Right - BorderSize;
                            sizeParam.rect0.Bottom = sizeParam.rect0.Bottom - BorderSize;
                            Marshal.StructureToPtr(sizeParam, m.LParam, false);
                            return;
                        }
                    }
                    else
                        // WM_THEMECHANGED
                        if (m.Msg == 0x031A) fTheme.AdxRefresh();
                        else
                            if (m.Msg == WindowsAPI.WM_MOUSEACTIVATE)
                            {
                                // The class name of the foreground window is checked for a fixed
                                // substring; on a match the form keeps the child style and that
                                // window is put back in the foreground.
                                IntPtr foregroundWindow = WindowsAPI.GetForegroundWindow();
                                string className = Utils.GetWindowClassName(foregroundWindow);
                                if (className.IndexOf("bosa") >= 0)
                                {
                                    WindowsAPI.SetWinAPIProperty(AdxHandle, WindowsAPI.WindowStyles.WS_CHILD);
                                    WindowsAPI.SetForegroundWindow(foregroundWindow);
                                }
                            }
                            else
                                // WM_ACTIVATE
                                if (m.Msg == 0x0006)
                                {
                                    // On deactivation (wParam zero), the host's caption is drawn
                                    // inactive unless activation goes to the host itself or one of
                                    // its children; on activation the host's caption is drawn
                                    // active.
                                    if (m.WParam == IntPtr.Zero)
                                    {
                                        if (m.LParam == IntPtr.Zero)
                                            WindowsAPI.PostMessage(fHostHandle, WindowsAPI.WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
                                        else
                                            if (WindowsAPI.IsChild(fHostHandle, m.LParam) == false)
                                                if (m.LParam != fHostHandle)
                                                    WindowsAPI.PostMessage(fHostHandle, WindowsAPI.WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);
                                    }
                                    else
                                        WindowsAPI.PostMessage(fHostHandle, WindowsAPI.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
                                }

                // The command with wParam 11 moves focus as a Tab key would; this message never
                // reaches the default procedure.
                if (m.Msg == Globals.msgAdxCommand)
                {
                    if ((int)m.WParam == 11) this.ProcessDialogKey(Keys.Tab);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Forwards a command key to the host by giving the host focus and posting the same
        /// message. Every key is still processed locally afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool Extrn = true;
            Keys key = keyData & Keys.KeyCode;

            #region Delete и События для ListView, TreeView, TextBox  - хост и внешние эмуляторы ловят события; в ADX - нет

            // Key codes from XButton1 through NumPad9 (including letters, digits, arrows and
            // Delete) stay local. Above that range, for example F5 (0x74), keys are forwarded even
            // with modifiers, because only the key code is tested.
            if ((int)key >= (int)Keys.XButton1 && (int)key <= (int)Keys.NumPad9) Extrn = false;

            #endregion

            #region Numpad без Control

            // Number-pad keys without Control already fall in the range above, so they also stay
            // local.
            if (((int)key >= (int)Keys.NumPad0 && (int)key <= (int)Keys.NumPad9) && (((int)keyData & (int)Keys.Control) == 0))
                Extrn = false;

            #endregion

            #region Отправка в хост - наша реализация обработчиков

            if (Extrn)
            {
                WindowsAPI.SetCHILDStyle(this.AdxHandle);
                SetFocusToHost();
                WindowsAPI.PostMessage(this.fHostHandle, msg.Msg, msg.WParam, msg.LParam);
            }
            #endregion

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                #region хост не реагирует на панели | CTRL | SHIFT кроме ESC и ENTER
                // Only unmodified keys are inspected; Escape first moves focus to the host.
                if (((int)keyData & (int)(Keys.Shift | Keys.Control)) == 0)
                {
                    Keys key = keyData & Keys.KeyCode;
                    switch (key)
                    {
                        case Keys.Escape:
                            {
                                SetFocusToHost();
                                return base.ProcessDialogKey(keyData);
                            }
                        case Keys.Enter:
                            break;
                    }

                }

                #endregion
                // Any exception is reported through the exception manager and default dialog-key
                // processing runs anyway.
                return base.ProcessDialogKey(keyData);
            }
            catch (Exception exc) { ADXExceptionManager.DoError(exc, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name); }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Get or set the text from the title bar of the form.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            // Also renames this form's entry in the shared container, outside design mode.
            set
            {
                base.Text = value;
                if (!this.DesignMode)
                    if (fContainerForm != null)
                        fContainerForm.SetItemCaption(FormParam, value);
            }
        }
    }

}
