/*
 * Subclasses a host window by swapping its window procedure for WndProc, keeping the procedure it
 * replaced in OldWindowProc and passing every unanswered message on to it. WM_WINDOWPOSCHANGING is
 * where the host's position is recorded in MainPos; when a size is given, the owner form, its
 * splitter and its container pane are moved, and the pending change is rewritten. Registered
 * Globals messages let several such subclasses on one window share forms, sizes and positions, and
 * relink the procedure chain among themselves. SetAddress learns the native address of the
 * delegate without leaving it installed. Handle must be set before the Set/Restore procedure
 * helpers, and SetCurrentProcToOldWindowProc must run before SetNewWindowProc so forwarding
 * reaches the previous procedure.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.OL
{
    internal class AppWindow: IDisposable
	{
		private bool disposed = false;
		private IntPtr handle = IntPtr.Zero;

		internal IntPtr Handle
		{
			set
			{
				this.handle = value;
				// The Unicode flag is recomputed every time a new handle is assigned.
				this.WindowUnicode = WindowsAPI.IsWindowUnicode(this.handle);
			}
			get
			{ 
				return this.handle;
			}
		}

		internal IntPtr Parent
		{
			set
			{
				this.fParent = value;
			}
			get
			{ 
				return this.fParent;
			}
		}

		internal IntPtr OldWindowProc;
		/// <summary>
		/// Kept in a field so the delegate stays reachable for as long as native code may call
		/// through the pointer made from it.
		/// </summary>
		internal WindowsAPI.WindowsProc NewWindowProc;
		internal IntPtr fParent = IntPtr.Zero;
		internal WindowsAPI.WINDOWPOS MainPos = new WindowsAPI.WINDOWPOS();
		internal WindowsAPI.WINDOWPOS ScreenPos = new WindowsAPI.WINDOWPOS();
		internal ADXForm owner = null;
		/// <summary>
		/// Native address of NewWindowProc as the window reports it. Comparing it with the window's
		/// current procedure tells whether this subclass is still the top of the chain.
		/// </summary>
		internal IntPtr NewWindowProcPointer = IntPtr.Zero;
		/// <summary>
		/// While true, WndProc forwards every message untouched to OldWindowProc.
		/// </summary>
		public bool GettingAddress = false;
		public bool WindowUnicode = true;

		public AppWindow(ADXForm owner)
		{
			this.owner = owner;
			this.NewWindowProc = new WindowsAPI.WindowsProc(WndProc);
		}

		/// <summary>
		/// Returns the cached address when one is known. Otherwise it installs NewWindowProc on the
		/// given window, reads back the value the window now reports, and then puts the window's
		/// own procedure back. While this runs, any message that arrives goes straight to that
		/// window's original procedure because GettingAddress is set.
		/// </summary>
		public IntPtr SetAddress(IntPtr AnyWindowHandle)
		{
			if (this.NewWindowProcPointer != IntPtr.Zero)
				return this.NewWindowProcPointer;
			this.GettingAddress = true;
			// OldWindowProc is borrowed to hold the probed window's procedure, so this object's
			// real value is saved here and restored in the finally block.
			IntPtr tmpOldWindowProc = this.OldWindowProc;
			this.OldWindowProc = WindowsAPI.GetWindowLongCheckUnicode(AnyWindowHandle, (int)WindowsAPI.GWL.GWL_WNDPROC);
			try
			{
				WindowsAPI.SetWindowProcCheckUnicode(AnyWindowHandle, (int)WindowsAPI.GWL.GWL_WNDPROC, NewWindowProc);
				this.NewWindowProcPointer = WindowsAPI.GetWindowLongCheckUnicode(AnyWindowHandle, (int)WindowsAPI.GWL.GWL_WNDPROC);
				return this.NewWindowProcPointer;
			}
			finally
			{
				// Runs even if installing the procedure throws, so the probed window is never left
				// pointing at this subclass.
				WindowsAPI.SetWindowLong2CheckUnicode (AnyWindowHandle, (int)WindowsAPI.GWL.GWL_WNDPROC, (uint)this.OldWindowProc.ToInt32());
				this.GettingAddress = false;
				this.OldWindowProc = tmpOldWindowProc;
			}
		}

		/// <summary>
		/// Invalidates the window and then recurses into its first child and each following
		/// sibling, so every descendant is marked for repaint. The loop ends when GetWindow returns
		/// zero.
		/// </summary>
		internal void Invalidate(IntPtr StartWnd)
		{
			IntPtr hWnd = IntPtr.Zero;
			WindowsAPI.InvalidateRect (StartWnd, IntPtr.Zero, true);
			for (hWnd = WindowsAPI.GetWindow (StartWnd, (int)WindowsAPI.GetWindow_Cmd.GW_CHILD); hWnd.ToInt32() > 0; hWnd = WindowsAPI.GetWindow (hWnd, (int)WindowsAPI.GetWindow_Cmd.GW_HWNDNEXT))
				Invalidate (hWnd);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the disposing path releases the owner reference and cancels finalization; the
		/// finalizer path does nothing.
		/// </summary>
		public void Dispose(bool disposing)
		{
			if(disposing) 
			{
				this.owner = null;
				GC.SuppressFinalize(this);
			}
		}

		~AppWindow()
		{
			Dispose(false);
		}

		/// <summary>
		/// Built-in messages are handled in the switch cases and registered ones in the default
		/// branch. A handler either returns a reply at once or breaks, and a break falls through to
		/// forwarding at the end.
		/// </summary>
		public int WndProc(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam)
		{
			if (this.GettingAddress)
				return WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, uMsg, wParam, lParam).ToInt32();

			int m = 0;
			int ccd;
			AppWindowProperty _appWindowProperty;
			WindowsAPI.WINDOWPOS _mainPos;
			bool isIncorrectSize, isPosChange, isSizeChange;
			WindowsAPI.WINDOWPOS _screenPos, ScreenPosPaneAD;
			IntPtr iPtr;

			switch (uMsg)
			{
				case (int)WindowsAPI.WindowsMessages.WM_PARENTNOTIFY:
					// Takes the low word of wParam with sign extension: shifting left 16 and then
					// arithmetically right 16 turns 0x00010002 into 2. For WM_PARENTNOTIFY that
					// word names the child event.
					ccd = wParam.ToInt32() << 16 >> 16;
					if (ccd == (int)WindowsAPI.ParentNotify.WM_DESTROY)
					{
						_appWindowProperty = this.owner.fAppWindowProperty;
						if (!WindowsAPI.IsWindowVisible(_appWindowProperty.HostHandle))
							WindowsAPI.SendMessage(_appWindowProperty.ReceiverHandle, Globals.msgReadingPaneHideFromSbcls, _appWindowProperty.HostHandle, (IntPtr)10);
					}
					break;
				case (int)WindowsAPI.WindowsMessages.WM_WINDOWPOSCHANGING:
					// lParam points at the WINDOWPOS the system is about to apply.
					_mainPos = AdxMarshal.PtrToWINDOWPOS(lParam);
					// True whenever a width or height is given, for example cx=800, cy=0; only 0
					// and 0 make it false.
					isIncorrectSize = ((_mainPos.cx + _mainPos.cy) > 0);
					// True unless both SWP_NOSIZE and SWP_NOMOVE are set.
					isPosChange = (((_mainPos.flags & (int)WindowsAPI.SWPFlags.SWP_NOSIZE) <= 0) || ((_mainPos.flags & (int)WindowsAPI.SWPFlags.SWP_NOMOVE) <= 0));
					if (!isIncorrectSize)
					{
						if (isPosChange)
							this.MainPos = _mainPos;
					}
					// True unless both SWP_NOREDRAW and SWP_FRAMECHANGED are set.
					isSizeChange = (((_mainPos.flags & (int)WindowsAPI.SWPFlags.SWP_NOREDRAW) <= 0) || ((_mainPos.flags & (int)WindowsAPI.SWPFlags.SWP_FRAMECHANGED) <= 0));
					if (isIncorrectSize)
					{
						if (isSizeChange)
						{
							// The steps run in order. The owner recomputes its screen position
							// from the new MainPos. The pending WINDOWPOS is then overwritten with
							// this.ScreenPos, so the host applies that rectangle instead of the
							// requested one. Only after that are the owner and its satellites
							// moved to match.
							MainPos = _mainPos;
							owner.RecalcScreenPosition();
							AdxMarshal.SaveToExistsPtr(this.ScreenPos, lParam);
							_screenPos = owner.ScreenPos;
							WindowsAPI.SetWindowPosAndRestoreStyle(owner.Handle, IntPtr.Zero, _screenPos.x, _screenPos.y, _screenPos.cx, _screenPos.cy, (int)(WindowsAPI.SWPFlags.SWP_NOZORDER | WindowsAPI.SWPFlags.SWP_NOACTIVATE));
							owner.Invalidate(true);
							owner.DrawFrame();

							if (owner.Splitter != null)
							{
								owner.Splitter.RecalcScreenPosition();
								_screenPos = owner.Splitter.ScreenPos;
								WindowsAPI.SetWindowPosAndRestoreStyle(owner.Splitter.Handle, (IntPtr)1, _screenPos.x, _screenPos.y, _screenPos.cx, _screenPos.cy, (int)(WindowsAPI.SWPFlags.SWP_NOACTIVATE));
							}
							if (!(owner.ContainerForm == null))
							{
								// The pane is repositioned only while the container holds at least
								// two forms; with fewer it is hidden.
								if ((owner.ContainerForm.ListForm.Count) >= 2)
								{
									owner.ContainerForm.Pane.RecalcScreenPosition();
									ScreenPosPaneAD = owner.ContainerForm.Pane.ScreenPos;
									WindowsAPI.SetWindowPosAndRestoreStyle(owner.ContainerForm.Pane.Handle, (IntPtr)1, ScreenPosPaneAD.x, ScreenPosPaneAD.y, ScreenPosPaneAD.cx, ScreenPosPaneAD.cy, (int)(WindowsAPI.SWPFlags.SWP_NOACTIVATE));
								}
								else
									owner.ContainerForm.Pane.Hide();
							}
							// ScreenPos is copied into unmanaged memory and sent straight to the
							// previous procedure as msgWMISetPos. ObdelixWMIEmulateWindow handles
							// a message of this id by resizing its control. The buffer is freed
							// even if the call throws.
							iPtr = AdxMarshal.NewPtr(this.ScreenPos);
							try
							{
								WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, Globals.msgWMISetPos, IntPtr.Zero, iPtr);
							}
							finally
							{
								Marshal.FreeHGlobal(iPtr);
							}
						}
					}
					break;
				case (int)WindowsAPI.WindowsMessages.WM_THEMECHANGED:
					owner.fTheme.Refresh();
					break;
				default:
					// Registered message ids are not constants, so they cannot be switch cases and
					// are tested here one by one. A matching message that is not answered still
					// reaches the forward at the end.
					if (uMsg == Globals.msgUpdateFormParam)
					{
						if (owner.ContainerForm != null)
							owner.ContainerForm.UpdateParam(lParam);
						break;
					}
					// These fixed replies let a caller probe whether a procedure in the chain is
					// one of these subclasses, as msgSetLatestProc does.
					if (uMsg == Globals.msgExists)
						return 'M';
					if (uMsg == Globals.msgGetTypeSublass)
						return 'e';
					else if (uMsg == Globals.msgAddForm)
					{
						// Acts only for a sender with the owner's item type and layout; other
						// senders are forwarded so another subclass can take them. The container
						// is created on demand and seeded with the owner's own parameters. The
						// sender is added unless it is the owner itself, so the reply is 'M' only
						// when a foreign form was added.
						AdxFormParam _inputObdelixFormParam = AdxMarshal.PtrToAdxFormParam(lParam);
						if ((owner.ItemType == _inputObdelixFormParam.ItemType) && (owner.AdxLayout == _inputObdelixFormParam.Layout))
						{
							if (owner.fContainerForm == null)
								owner.fContainerForm = new AdxContainer(owner);
							owner.InitFormParamStructure();
							if (owner.fContainerForm.ListForm.Count <= 0)
								owner.fContainerForm.AddForm(owner.FormParam);
							if (_inputObdelixFormParam.FormHandle != owner.Handle)
							{
								owner.fContainerForm.AddForm(_inputObdelixFormParam);
								owner.fContainerForm.Pane.SetItemsList();
								owner.fContainerForm.Pane.Show();
								m = 'M';
							}
							return m;
						}
						break;
					}
                    if (uMsg == Globals.msgSetActivate)
                    {
                        // Answers 'M' only when the sender matches and is found in the container.
                        // In every other case it falls through to the later checks and finally to
                        // forwarding.
                        AdxFormParam _setActivate = AdxMarshal.PtrToAdxFormParam(lParam);
                        if ((owner.ItemType == _setActivate.ItemType) && (owner.AdxLayout == _setActivate.Layout) && (owner.fContainerForm != null))
                        {
                            int index = owner.fContainerForm.GetIndex(_setActivate);
                            if (index >= 0)
                            {
                                owner.AdxExtract(index);
                                return 'M';
                            }
                        }
                    }
                    if (uMsg == Globals.msgSetContainer)
                    {
                        AdxFormParam _inputObdelixFormParams = new AdxFormParam();
                        _inputObdelixFormParams.MainPos = new WindowsAPI.WINDOWPOS();
                        // The structure is read from lParam, replacing the values built on the two
                        // lines above.
                        _inputObdelixFormParams = AdxMarshal.PtrToAdxFormParam(lParam);
                        if ((owner.ItemType == _inputObdelixFormParams.ItemType) && (owner.AdxLayout == _inputObdelixFormParams.Layout))
                        {
                            // A list of two or more forms moves into this owner's container and
                            // its pane is shown. Whatever the count, the owner is marked as
                            // injected and adopts the sender's MainPos.
                            if (_inputObdelixFormParams.Count >= 2)
                            {
                                if (owner.fContainerForm == null)
                                    owner.fContainerForm = new AdxContainer(owner);
                                owner.ContainerForm.MoveList(_inputObdelixFormParams.List, _inputObdelixFormParams.Count);
                                owner.fContainerForm.Pane.Show();
                            }
                            owner.fInjected = true;
                            m = 'M';
                            this.MainPos = _inputObdelixFormParams.MainPos;
                            if (wParam != IntPtr.Zero)
                            {
                                // The optional region in wParam sets the user width for side
                                // layouts and the user height for top or bottom layouts. Invaild
                                // changes neither, but FormRegion is updated in every case.
                                AdxRegionParam _obdelixRegionParam = (AdxRegionParam)Marshal.PtrToStructure(wParam, typeof(AdxRegionParam));
                                switch (owner.AdxLayout)
                                {
                                    case ADXWindowLayout.Left:
                                    case ADXWindowLayout.Right:
                                        owner.UserWidth = _obdelixRegionParam.Size;
                                        break;
                                    case ADXWindowLayout.Top:
                                    case ADXWindowLayout.Bottom:
                                        owner.UserHeight = _obdelixRegionParam.Size;
                                        break;
                                    case ADXWindowLayout.Invaild:
                                        break;
                                }
                                owner.FormRegion.Size = _obdelixRegionParam.Size;
                                owner.FormRegion.State = _obdelixRegionParam.State;
                            }
                            owner.ShowOnTop();
                            if (WindowsAPI.IsWindowVisible(owner.AdxHandle))
                                owner.Focus();
                            return m;
                        }
                        break;
                    }
                    if (uMsg == Globals.msgDeleteForm)
					{
						// Answers 'M' only if the container exists and is non-empty; otherwise the
						// message is forwarded.
						AdxFormParam _deleteObdelixFormParam = AdxMarshal.PtrToAdxFormParam(lParam);
						if ((owner.ItemType == _deleteObdelixFormParam.ItemType) && (owner.AdxLayout == _deleteObdelixFormParam.Layout) && (owner.fContainerForm != null))
						{
							if (owner.ContainerForm.ListForm.Count > 0)
							{
								owner.ContainerForm.DeleteForm(_deleteObdelixFormParam);
								owner.ContainerForm.Pane.SetItemsList();
								return 'M';
							}
						}
						break;
					}
					if (uMsg == Globals.msgGetAppWindowPos)
					{
						IntPtr aWndProc = IntPtr.Zero;
						aWndProc = WindowsAPI.GetWindowLongCheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC);
						// Only the subclass at the top of the chain writes its MainPos into the
						// caller's buffer. A lower one forwards the message instead of answering.
						if (aWndProc == this.NewWindowProcPointer) 
						{
							AdxMarshal.SaveToExistsPtr(this.MainPos, lParam);
							WindowsAPI.WINDOWPOS _appWindowPOS = new WindowsAPI.WINDOWPOS();
							_appWindowPOS = AdxMarshal.PtrToWINDOWPOS(lParam);
							return 'M';
						}
					}
					if (uMsg == Globals.msgGetRegionSize)
					{
						// lParam carries the layout to match. wParam must point to a
						// AdxRegionParam buffer to fill.
						if ((this.owner.AdxLayout == (ADXWindowLayout)lParam.ToInt32()) && (wParam != IntPtr.Zero))
						{
							// For a layout outside the four named ones, region.Size keeps the
							// value the constructor gave it.
							AdxRegionParam region = new AdxRegionParam();
							region.State = owner.FormRegion.State;
							switch(this.owner.AdxLayout)
							{
								case ADXWindowLayout.Left:
								case ADXWindowLayout.Right:
									region.Size = this.owner.UserWidth;
									break;
								case ADXWindowLayout.Top:
								case ADXWindowLayout.Bottom:
									region.Size = this.owner.UserHeight;
									break;
							}
							Marshal.StructureToPtr(region, wParam, false);							
							return 'M';
						}
					}
					if (uMsg == Globals.msgSetLatestProc)
					{
						// Sends the message down only as far as the next procedure. If that
						// procedure does not answer 'M' to msgExists, this is the lowest subclass:
						// its OldWindowProc is handed out through lParam and the address read from
						// wParam becomes its new previous procedure. Otherwise the message is
						// forwarded, so it travels down until it reaches that lowest subclass.
						if ('M' != WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, Globals.msgExists, IntPtr.Zero, IntPtr.Zero).ToInt32())
						{
							Marshal.WriteIntPtr(lParam, this.OldWindowProc);
							this.OldWindowProc = (IntPtr)Marshal.ReadInt32(wParam);
							return 'M';
						}
					}
					if (uMsg == Globals.msgSetMainPos)
					{
						WindowsAPI.WINDOWPOS _newMainPos = AdxMarshal.PtrToWINDOWPOS(lParam);
						this.MainPos = _newMainPos;						
						return 'M';
					}
					if (uMsg == Globals.msgSetFormSize)
					{
						WindowsAPI.WINDOWPOS _formSize = AdxMarshal.PtrToWINDOWPOS(lParam);					
						// cx becomes the user width and cy the user height.
						this.owner.UserWidth = _formSize.cx;
						this.owner.UserHeight = _formSize.cy;
						return 'M';
					}
					if (uMsg == Globals.msgGetContainerForm)
					{
						if (owner != null)
						{
							AdxFormParam _inputObdelixFormParams = AdxMarshal.PtrToAdxFormParam(lParam);
							if ((owner.ItemType == _inputObdelixFormParams.ItemType) && (owner.AdxLayout == _inputObdelixFormParams.Layout))
							{
								// A matching sender gets 'c' when there is no container or it is
								// empty, and '7' when the container holds forms.
								m = 'c';
								if ((owner.fContainerForm != null) && (owner.fContainerForm.ListForm.Count > 0))
									m = '7';
								return m;
							}
						}
					}
					if (uMsg == Globals.msgDelProc)
					{
						// The subclass whose previous procedure equals the 32-bit value at wParam
						// replaces it with the value at lParam. Any other subclass forwards the
						// request down the chain.
						int oldProc = Marshal.ReadInt32(wParam);
						if (this.OldWindowProc == (IntPtr)oldProc)
						{
							int newProc = Marshal.ReadInt32(lParam);
							this.OldWindowProc = (IntPtr)newProc;
							return 'M';
						}
					}
					if (uMsg == Globals.msgSetNewProc)
					{
						// Same relinking rule as msgDelProc, applied under a separate message id.
						int oldProc2 = Marshal.ReadInt32(wParam);
						if (this.OldWindowProc == (IntPtr)oldProc2)
						{
							int newProc = Marshal.ReadInt32(lParam);
							this.OldWindowProc = (IntPtr)newProc;
							return 'M';
						}
					}
					break;
			}
			// Everything not answered above goes on to the procedure this subclass replaced.
			return WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, uMsg, wParam, lParam).ToInt32();
		}
		/// <summary>
		/// The host must be visible, or the item type must be 12. The position is first asked of
		/// the whole chain; an 'M' reply means the top subclass supplied its MainPos, which is
		/// applied. Without that reply, this object's own MainPos is applied. When an emulate
		/// window is set, it is also sent msgWMISetPos and MainPos is read back from the buffer.
		/// The window tree is repainted afterwards.
		/// </summary>
		public void AdxRefresh()
		{
			try
			{
				if (this.Handle != IntPtr.Zero)
				{
					if (WindowsAPI.IsWindowVisible(owner.fHostHandle) || owner.fItemType == 12)
					{
						WindowsAPI.WINDOWPOS _appWindowPOS = new WindowsAPI.WINDOWPOS();
						IntPtr _ptrAppWindowPOS = AdxMarshal.NewPtr(_appWindowPOS);
						try
						{
							Marshal.StructureToPtr(_appWindowPOS, _ptrAppWindowPOS, false);
							int MsgResult = WindowsAPI.SendMessage(this.Handle, Globals.msgGetAppWindowPos, IntPtr.Zero, 
								_ptrAppWindowPOS).ToInt32();
							if (MsgResult == 'M')
							{
								_appWindowPOS = AdxMarshal.PtrToWINDOWPOS(_ptrAppWindowPOS);
								WindowsAPI.SetWindowPosAndRestoreStyle(this.Handle, IntPtr.Zero, _appWindowPOS.x, 
									_appWindowPOS.y, _appWindowPOS.cx, 
									_appWindowPOS.cy, 
									(int)(WindowsAPI.SWPFlags.SWP_NOZORDER|WindowsAPI.SWPFlags.SWP_NOACTIVATE));
							}
							else
							{
								WindowsAPI.SetWindowPosAndRestoreStyle(this.Handle, IntPtr.Zero, this.MainPos.x, this.MainPos.y, this.MainPos.cx, this.MainPos.cy, (int)(WindowsAPI.SWPFlags.SWP_NOZORDER|WindowsAPI.SWPFlags.SWP_NOACTIVATE));
								if ((this.owner.fEmulateWindow).ToInt32() > 0)
								{
									IntPtr _ptrMainPos = AdxMarshal.NewPtr(this.MainPos);
									try
									{
										WindowsAPI.SendMessage(this.Handle, Globals.msgWMISetPos, IntPtr.Zero, _ptrMainPos);
										this.MainPos = AdxMarshal.PtrToWINDOWPOS(_ptrMainPos);
									}
									finally
									{
										Marshal.FreeHGlobal(_ptrMainPos);
									}
								}
							}
							Invalidate(this.Handle);
						}
						finally 
						{
							Marshal.FreeHGlobal(_ptrAppWindowPOS);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// True only while this subclass is the window's current procedure, that is, the top of the
		/// chain.
		/// </summary>
		public bool CurrentProcEqualMyNewProc()
		{
			return (WindowsAPI.GetWindowLongCheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC) == this.NewWindowProcPointer);
		}
		public void RestoreOldWindowProc()
		{
			// Writes the saved previous procedure back as the window's procedure.
			WindowsAPI.SetWindowLong2CheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC, (uint)this.OldWindowProc.ToInt32());
		}
		public void SetNewWindowProc()
		{
			// Installs the delegate and records the address the window reports, which
			// CurrentProcEqualMyNewProc and msgGetAppWindowPos compare against.
			WindowsAPI.SetWindowProcCheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC, this.NewWindowProc);
			this.NewWindowProcPointer = WindowsAPI.GetWindowLongCheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC);
		}
		public void SetCurrentProcToOldWindowProc()
		{
			// Captures the window's current procedure so that a later SetNewWindowProc chains to
			// it.
			this.OldWindowProc = WindowsAPI.GetWindowLongCheckUnicode(this.Handle, (int)WindowsAPI.GWL.GWL_WNDPROC);
		}
	}
}
