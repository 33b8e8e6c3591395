/*
 * Keeps one Office custom task pane per host window for a single pane definition, and pushes that
 * definition's visibility, size, dock position and dock restriction to every live pane through
 * late-bound reflection calls. ADXTaskPane stores the settings and a sorted list of
 * ADXCustomTaskPaneInstance objects keyed by the IUnknown pointer value of each pane's window, and
 * CustomTaskPane wraps the raw pane COM object. Connect registers a new pane, Update and
 * IsTaskPaneAdded reconcile panes when windows change, and the Delete methods tear them down. The
 * lockUpdates flag is shared by the component and its instances, so pane events caused by this
 * code are not recorded as user changes.
 */
using ObroVik.OL;
namespace ObroVik.VSTO {
	#region ADXTaskPane

	/// <summary>
	/// Each key in instances holds one COM reference taken by GetIUnknownForObject in Connect. Code
	/// that removes an entry releases that key (except 0) and disposes the instance, as Delete,
	/// DeleteByKey, RemovePaneRegistration, IsTaskPaneAdded and Update do.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.ComponentModel.DesignTimeVisible(false)]
	public sealed class ADXTaskPane : System.ComponentModel.Component {
		public event System.EventHandler DockPositionStateChange = null;
		public event System.EventHandler VisibleStateChange = null;

		#region private variables

		private bool disposed = false;
		/// <summary>
		/// Set by Connect; IsConnected clears it again once no instances remain.
		/// </summary>
		private bool isConnectedPane = false;
		private int width = 0;
		private int height = 0;
		private bool visible = true;
		private string title = string.Empty;
		/// <summary>
		/// Backing store for ControlType; this class only stores the string.
		/// </summary>
		private string contentControl = null;
		private ADXTaskPaneCollection collection = null;	
		private ADXAddinModule addinModule = null;
		private ADXCTPDockPositionRestrict dockPositionRestrict = ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone;
		private ADXCTPDockPosition dockPosition = ADXCTPDockPosition.ctpDockPositionRight;
		/// <summary>
		/// While true, OnVisibleStateChange skips recording visibility, and the instance Visible
		/// and DockPosition setters do nothing, so writes made by this code don't feed back into
		/// the stored state.
		/// </summary>
		private bool lockUpdates = false;
		/// <summary>
		/// Maps the IUnknown pointer of a host window, held as a long, to its
		/// ADXCustomTaskPaneInstance; key 0 holds a pane whose Window was null when it was
		/// connected.
		/// </summary>
		private System.Collections.SortedList instances = null;
		private ADXCTPOutlookWindow outlookWindows = ADXCTPOutlookWindow.olExplorers | ADXCTPOutlookWindow.olInspectors;
		/// <summary>
		/// Re-entrancy guard shared by both public events: while either handler runs, a nested
		/// change of either kind is not raised again.
		/// </summary>
		private bool inUse = false;

		#endregion

		/// <summary>
		/// The container is not used; both constructors only create the instance list.
		/// </summary>
		public ADXTaskPane(System.ComponentModel.IContainer container) {
			InitializeComponent();
		}

		public ADXTaskPane() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			// Only explicit disposal removes the pane from its collection, and only once.
			if (disposing && !disposed) {
				disposed = true;
				if (collection != null) collection.Remove(this);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.instances = new System.Collections.SortedList();
		}

		#region properties

		#region Responding to Outlook events

		[System.ComponentModel.Editor(typeof(ADXCTPOutlookWindowsEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.TypeConverterAttribute(typeof(ADXCTPOutlookWindowsConvertor))]
		[System.ComponentModel.Description("Gets or sets a combination of one or more Outlook windows types (Inspector, Explorer) in which the custom task pane will be displayed.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(ADXCTPOutlookWindow.olExplorers | ADXCTPOutlookWindow.olInspectors)]
		public ADXCTPOutlookWindow OutlookWindows
		{
			get {
				return this.outlookWindows;
			}
			set {
				this.outlookWindows = value;
			}
		}

		#endregion

		#region CustomTaskPane

		[System.ComponentModel.Description("Gets or sets the Title of the window that contains the control in a TaskPane object.This property returns or sets a String. The requested title property.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public string Title {
			get {
				return this.title;
			}
			set {
				this.title = value;
			}
		}
	
		[System.ComponentModel.Description("Gets or sets the visibility of the parent TaskPane object. This property returns or sets a Boolean value. Returns True if the task pane is currently visible; otherwise, False. Read/write.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(true)]
		public bool Visible {
			get {
				return this.visible;
			}
			set {
				object windowObj = null;
				try {
					// The stored value changes even when not connected, and Connect later uses it
					// as a new pane's initial visibility. With ShowWindowsInTaskbar every window's
					// pane follows the value; otherwise only the host's active window shows it,
					// and panes of other windows are hidden while still remembering the new value
					// for when their window becomes active.
					this.visible = value;
					if (this.IsConnected && this.lockUpdates == false) {
						// Locking first keeps the VisibleChanged events fired by the writes below
						// from overwriting the stored Visibility through OnVisibleStateChange.
						this.lockUpdates = true;
						if (this.AddinModule.ShowWindowsInTaskbar) {
							foreach (object instance in this.instances.GetKeyList()) {
								long wnd = (long) instance;
								ADXCustomTaskPaneInstance existing = this.instances[wnd] as ADXCustomTaskPaneInstance;
								try {
									existing.Visibility = value;
									// The instance's public Visible setter would do nothing here
									// because lockUpdates is already true, so the internal
									// _Visible is written, and only when the live state differs.
									if (existing._Visible != value) existing._Visible = value;
								}
								catch {}
							}
						}
						else {
						    // ActiveWindow is read late-bound from the host application object.
						    windowObj = this.AddinModule.HostApplication.GetType().InvokeMember("ActiveWindow",
							System.Reflection.BindingFlags.GetProperty,null, this.AddinModule.HostApplication,null);
						    // The IUnknown pointer of the window object is the dictionary key; the
						    // reference GetIUnknownForObject adds is released once the key is used,
						    // and the window object itself in the finally block.
						    long wnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(windowObj).ToInt64();
							foreach (object instance in this.instances.GetKeyList()) {
                                long w = (long) instance;
							    try {
								    (this.instances[w] as ADXCustomTaskPaneInstance).Visibility = value;
								    // Stored Visibility is set for every pane, but only panes of
								    // other windows are hidden live; the active window's pane is
								    // handled next.
								    if (wnd != w) (this.instances[w] as ADXCustomTaskPaneInstance)._Visible = false;
							    }
							    catch {}
                            }
							try {
								// The active window may have no pane yet, in which case only the
								// stored values change.
								if (this.instances.ContainsKey(wnd)) (this.instances[wnd] as ADXCustomTaskPaneInstance)._Visible = value;																				
							}
							catch {}
							System.Runtime.InteropServices.Marshal.Release((System.IntPtr) wnd);
						}
					}
				}
				finally {
					// Resets the lock even when a reflection call throws.
					this.lockUpdates = false;
					if (windowObj != null) Globals.ReleaseComObject(windowObj);
				}
			}
		}
	
		[System.ComponentModel.Editor(typeof(ADXProgIdEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.Description("The ControlType property holds the name of the UserControl class to be displayed inside the task pane. To set the property, use the Select the Component Type window. The Windows Forms Tasks Type Component Toolbox tab contains only .NET components. To add better COM components registered on your computer, use the COM Components tab on the Choose Items toolbox dialog-box.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue("")]
		public string ControlType {
			get {
				return this.contentControl;
			}
			set {
				this.contentControl = value;
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("Use the Height property to set the height of the custom task pane. The Height property is both readable and writable, but can only be set when the AllowXXSize property of the CustomTaskPane object is True.")]
		[System.ComponentModel.Browsable(true)]
		public int Height {
			get {
				return this.height;
			}
			set {
				// Zero or negative values are ignored, so the field keeps its last positive value;
				// the default 0 makes Connect leave a new pane's height alone.
				if (value > 0) {
					this.height = value;
					if (this.IsConnected) {
						foreach (long window in this.instances.GetKeyList()) {
							ADXCustomTaskPaneInstance existing = this.instances[window] as ADXCustomTaskPaneInstance;
							try {
								// Instance Height returns -1 when the read fails, which differs
								// from any accepted value, so a write is still attempted.
								if (existing.Height != value) existing.Height = value;
							}
							catch {}
						}
					}
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("")]
		public ADXCustomTaskPaneInstance this[object window] {
			get {
				// Looks up a window's pane by the same pointer key Connect uses, returning null
				// when not found or when the object yields no IUnknown. The reference taken for
				// the lookup is released in finally; hWnd 0 means none was taken.
				long hWnd = 0;
				try {
					hWnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(window).ToInt64();
					if (this.instances.ContainsKey(hWnd)) 	
						return this.instances[hWnd] as ADXCustomTaskPaneInstance;
				}
				catch {}
				finally {
					if (hWnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hWnd);
				}
				return null;
			}
		}
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("Use the Width property to set the width of custom task pane. The Width property is both readable and writable, but can only be set when the AllowXXSize property of the CustomTaskPane object is True.")]
		[System.ComponentModel.DefaultValue(0)]
		public int Width {
			get {
				return this.width;
			}
			set {
				// Same rules as Height: non-positive values are dropped, and 0 leaves new panes at
				// their own width.
				if (value > 0) {
					this.width = value;
					if (this.IsConnected) {
						foreach (long window in this.instances.GetKeyList()) {
							ADXCustomTaskPaneInstance existing = this.instances[window] as ADXCustomTaskPaneInstance;	
							try {							
								if (existing.Width != value) existing.Width = value;
							}
							catch {}
						}
					}
				}
			}
		}

		[
		System.ComponentModel.Description("Use the DockPosition property to set the location of the custom task pane."),
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(ADXCTPDockPosition.ctpDockPositionRight)
		]
		public ADXCTPDockPosition DockPosition {
			get {
				return this.dockPosition;
			}
			set {
				try {
					// The stored value is also what Connect applies to panes created later.
					this.dockPosition = value;
					if (this.IsConnected) {
						// Each instance setter locks updates itself while it moves its pane.
						foreach (long window in this.instances.GetKeyList()) {
							ADXCustomTaskPaneInstance existing = this.instances[window] as ADXCustomTaskPaneInstance;	
							try {							
								// If another update holds lockUpdates, the instance setter ignores
								// the value.
								if (existing.DockPosition != value) existing.DockPosition = value;
							}
							catch {}
						}
					}
				}
				finally {
					// Leaves lockUpdates false afterwards, whatever its state before.
					this.lockUpdates = false;
				}
			}
		}

		[System.ComponentModel.Description("Restricts the position of the custom task pane.")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone)]
		public ADXCTPDockPositionRestrict DockPositionRestrict {
			get {
				return this.dockPositionRestrict;
			}
			set {
				// Unlike DockPosition, the instance's restriction setter takes no lock and
				// swallows its own errors.
				this.dockPositionRestrict = value;
				if (this.IsConnected) {
					foreach (long window in this.instances.GetKeyList()) {
						ADXCustomTaskPaneInstance existing = this.instances[window] as ADXCustomTaskPaneInstance;	
						try {							
							if (existing.DockPositionRestrict != value) existing.DockPositionRestrict = value;
						}
						catch {}
					}
				}
			}
		}

		#endregion

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Browsable(false)]
		public bool IsConnected {
			get {
				// Connected state only falls back: once the last instance is removed it turns
				// false and stays false until the next Connect. For example, connect two panes and
				// delete both by key, and IsConnected then reports false.
				if (this.isConnectedPane) {
					this.isConnectedPane = this.instances.Count > 0;
				}
				return this.isConnectedPane;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ADXTaskPaneCollection Collection {
			get {
				return this.collection;
			}
		}

		#endregion

		internal void SetCollection(ADXTaskPaneCollection collection) {
			// Called by the owning collection; Dispose uses the stored reference to remove this
			// pane from it.
			this.collection = collection;
		}
	
		internal void Delete() {
			// Disposes every instance, which removes its pane from the host's pane collection, and
			// releases each key's reference. The list is cleared in finally even if something
			// throws; when IsConnected is already false, nothing is disposed, but the entries are
			// still dropped.
			try {
				if (this.IsConnected) {
					foreach (long window in this.instances.GetKeyList()) {
						try {
							(this.instances[window] as ADXCustomTaskPaneInstance).AsDisposable.Dispose();
						}
						catch {}
						if (window != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) window);
					}
				}
			}
			finally {				
				this.instances.Clear();
			}
		}
	
		internal void DeleteByKey(long hwnd) {
			// Removes one window's pane by its pointer key, swallowing all failures; key 0 carries
			// no reference, so it is not released.
			try {
				if (this.instances.Contains(hwnd)) {
					try {
						(this.instances[hwnd] as ADXCustomTaskPaneInstance).AsDisposable.Dispose();
					}
					catch {}
				}
				if (hwnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hwnd);
				this.instances.Remove(hwnd);
			}
			catch {}
		}

		internal ADXCustomTaskPaneInstance Connect(object paneObj) {
			// Wraps the pane object, giving it the host's CTP factory as the collection it is
			// removed from, and stores it under its window's pointer key. The reference from
			// GetIUnknownForObject stays with the key. If the content control is not a
			// UserControl, the pane is removed, and the resulting "Invalid type." exception is
			// swallowed by the outer catch, so the caller gets null.
			ADXCustomTaskPaneInstance rTask = null;
			CustomTaskPane task = new CustomTaskPane(paneObj, this.AddinModule.CTPFactory);
			if (task != null)	{
				try {
					long winHandle = 0;
					// A pane with no window is stored under key 0.
					if (task.Window != null) winHandle = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(task.Window).ToInt64();
					try {
						rTask = new ADXCustomTaskPaneInstance(this, task, this.visible);
					}
					catch(System.Exception ex) {
						try {
							task.Delete();
						} catch {}
						throw new System.Exception("Invalid type.", ex);
					}
					// Registering before applying settings keeps the entry in place even if a
					// later setting call throws.
					this.instances[winHandle] = rTask;
					// Stored settings are copied to the new pane; a zero height or width leaves
					// the host's default size.
					rTask.DockPosition = this.dockPosition;
					rTask.DockPositionRestrict = this.dockPositionRestrict;
					if (this.height > 0) rTask.Height = this.height;
					if (this.width > 0) rTask.Width = this.width;
					// Handlers are attached late-bound through the events' add_ accessors, so both
					// events of every pane route to this component.
					rTask.CTP.GetType().InvokeMember("add_DockPositionChanged",
						System.Reflection.BindingFlags.InvokeMethod, null, rTask.CTP,
						new object[] {new System.EventHandler(this.OnDockPositionStateChange)});
					rTask.CTP.GetType().InvokeMember("add_VisibleChanged",
						System.Reflection.BindingFlags.InvokeMethod, null, rTask.CTP,
							new object[] {new System.EventHandler(this.OnVisibleStateChange)});
				}
				catch {}
				// Set even when registration failed and rTask is null.
				this.isConnectedPane = true;
			}
			return rTask;
		}

		internal bool IsTaskPaneAdded(object parent)
		{
			if (parent != null)	{
				long hWnd = 0;
				try {
					hWnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(parent).ToInt64();
					if (this.instances.ContainsKey(hWnd)) {
						bool invalidated = false;
						bool started = true;
						ADXTaskPane.ADXCustomTaskPaneInstance existing = this.instances[hWnd] as ADXCustomTaskPaneInstance;
						try {
							if (existing._Window != null) {
								long current = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(existing.Window).ToInt64();
								// This reference is needed only for the comparison, so it is
								// released at once.
								System.Runtime.InteropServices.Marshal.Release((System.IntPtr) current);
								if (current != hWnd) {
									invalidated = true;
								}
								else {
									started = false;
								}
							}
						}
						catch {
							invalidated = true;
						}
						if (started) {
							try {
								if (invalidated) existing.AsDisposable.Dispose();
							}
							catch {}
							if (hWnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hWnd);
							this.instances.Remove(hWnd);
						}
						return !started;
					}
					else {
						return false;
					}
				}
				finally {
					// Releases the reference taken at the top of this call, separate from the
					// stored key's reference released above.
					if (hWnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hWnd);
				}
			}
			else return false;
		}

		internal void Update(object window) {
			// Reconciles live pane visibility. With null, every pane gets its stored Visibility;
			// with ShowWindowsInTaskbar, each pane gets its own stored value; otherwise only the
			// given window's pane is shown per its stored value, and all others are hidden. Panes
			// whose live state can't be read or written are disposed, released and removed.
			long hWnd = 0;
			try {
				if (window == null) {
					//activate all
					this.lockUpdates = true;
					foreach (object instance in this.instances.GetKeyList()) {
						long wnd = (long) instance;
						(this.instances[wnd] as ADXCustomTaskPaneInstance).ApplyVisibility();
					}
				}
				else if (this.AddinModule.ShowWindowsInTaskbar) {
					//mutilwindow
					this.lockUpdates = true;
					// The pointer is taken here only to be released in finally.
					hWnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(window).ToInt64();					
					// Instances returns a copied array, so entries can be removed while looping.
					foreach (long instance in this.Instances) {
						long wnd = instance;						
						ADXCustomTaskPaneInstance existing = this.instances[wnd] as ADXCustomTaskPaneInstance;
						try	{
							bool shown = existing._Visible;
							if (shown != existing.Visibility) existing._Visible = existing.Visibility;
						}
						catch {
							existing.AsDisposable.Dispose();
							if (wnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) wnd);
							this.instances.Remove(wnd);
						}
					}
				}
				else {
					//single window
					this.lockUpdates = true;
					hWnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(window).ToInt64();
					foreach (long instance in this.Instances) {
						long wnd = instance;
						if (hWnd != wnd) {
							ADXCustomTaskPaneInstance existing = this.instances[wnd] as ADXCustomTaskPaneInstance;
							try	{							
								existing._Visible = false;
							}
							catch {
								existing.AsDisposable.Dispose();
								if (wnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) wnd);
								this.instances.Remove(wnd);
							}
						}
					}
					// A window with no pane yet gets nothing shown.
					if (this.instances.ContainsKey(hWnd)) 
						(this.instances[hWnd] as ADXCustomTaskPaneInstance).ApplyVisibility();
				}
			}
			finally {
				this.lockUpdates = false;	
				if (hWnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hWnd);
			}
		}

		#region object model via AddinModule

		internal ADXAddinModule AddinModule {
			get {
				return this.addinModule;
			}
			set {
				this.addinModule = value;
			}
		}
		#endregion

		internal long[] Instances {
			get {
				// Snapshot of the keys; later changes to the list don't affect the returned array.
				long[] winHandles = new long[this.instances.GetKeyList().Count];
				this.instances.GetKeyList().CopyTo(winHandles,0);
				return winHandles;
			}
		}

		/// <summary>
		/// Updates only the stored Visibility of the window's pane, not the live pane; errors and
		/// unknown windows are ignored.
		/// </summary>
		internal void ChangeVisibilityFlag(object window, bool state) {
			long hWnd = 0;
			try {
				hWnd = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(window).ToInt64();
				if (this.instances.ContainsKey(hWnd)) (this.instances[hWnd] as ADXCustomTaskPaneInstance).Visibility = state;
			}
			catch {}
			finally {
				if (hWnd != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) hWnd);
			}
		}

		/// <summary>
		/// Lets instance setters share the component's lock.
		/// </summary>
		internal bool LockUpdates {
			get {
				return this.lockUpdates;
			}
			set {
				this.lockUpdates = value;
			}
		}

		#region CTP & CustomTaskPanes collection events

		private void OnDockPositionStateChange(object sender, System.EventArgs e) {
			// The sender pane is replaced by this component in the raised event.
			if (this.DockPositionStateChange != null && !this.inUse) {
				inUse = true;
				try {
					this.DockPositionStateChange(this, e);
				}
				catch (System.Exception exx) {
					// Handler exceptions go to the add-in module's error handling instead of back
					// to the COM event source.
					this.AddinModule.DoError(this, ADXExternalException.Wrap(exx));
				}
				finally {
					this.inUse = false;
				}
			}
		}
		#region waiting for the site for a new window
		/// <summary>
		/// Finds the entry whose raw pane object equals pane by linear search, then disposes,
		/// releases and removes it. -1 marks not found, because 0 is a valid key.
		/// </summary>
		internal void RemovePaneRegistration(object pane) {
			long winHandle = -1;
			try {
				foreach (long window in this.Instances) {
					if ((this.instances[window] as ADXCustomTaskPaneInstance).CTP.Equals(pane)) {
						winHandle = window;
						break;
					}
				}
				if (winHandle >= 0) {
					ADXCustomTaskPaneInstance existing = this.instances[winHandle] as ADXCustomTaskPaneInstance;
					existing.AsDisposable.Dispose();
					if (winHandle != 0) System.Runtime.InteropServices.Marshal.Release((System.IntPtr) winHandle);
					this.instances.Remove(winHandle);
				}
			}
			catch{}
		}

		/// <summary>
		/// Copies the pane's live Visible into the stored Visibility, so a pane the user closed or
		/// opened keeps that state through later Update calls.
		/// </summary>
		internal void ChangePaneVisibility(object pane) {
			long winHandle = -1;
			try {
				foreach (long window in this.Instances) {
					if ((this.instances[window] as ADXCustomTaskPaneInstance).CTP.Equals(pane)) {
						winHandle = window;
						break;
					}
				}
				if (winHandle >= 0) {
					(this.instances[winHandle] as ADXCustomTaskPaneInstance).Visibility = System.Convert.ToBoolean(pane.GetType().InvokeMember("Visible",
						System.Reflection.BindingFlags.GetProperty, null, pane, null));
				}
			}
			catch{}
		}
		#endregion

		private void OnVisibleStateChange(object sender, System.EventArgs e) {
			// Skipped while locked, so visibility changes made by this code are not taken as user
			// changes.
			if (this.lockUpdates == false) {
				if (sender.GetType().InvokeMember("Window",
					System.Reflection.BindingFlags.GetProperty, null, sender, null) != null) {
					this.ChangePaneVisibility(sender);
				}
				else {				
					// A pane that lost its window is unregistered, unless a key-0 entry exists,
					// which is where Connect stores panes that had no window.
					if (this.instances.ContainsKey(0L) == false) this.RemovePaneRegistration(sender);
				}
			}									

			if (this.VisibleStateChange != null && !this.inUse) {
				inUse = true;
				try {
					this.VisibleStateChange(this, e);
				}
				catch (System.Exception exx) {
					this.AddinModule.DoError(this, ADXExternalException.Wrap(exx));
				}
				finally {
					this.inUse = false;
				}
			}			
		}
		#endregion

		/// <summary>
		/// Called at most once per instance, when its content UserControl is disposed.
		/// </summary>
		internal void DoDisposeContentControl(ADXCustomTaskPaneInstance instance) {
			if (this.addinModule != null) {
				this.addinModule.DoDisposeContentControl(this, instance);
			}
		}
		#region inner class CustomTaskPane
		/// <summary>
		/// Late-bound wrapper over one pane COM object and the object it was created from. Every
		/// member invokes the pane by name, so failures reach the caller as reflection exceptions.
		/// </summary>
		internal class CustomTaskPane {
			private object paneObj = null;
			private object panesObj = null;
			public CustomTaskPane(object paneObj, object panesObj) {
				this.paneObj = paneObj;
				this.panesObj = panesObj;
			}
			
			public object CTP {
				get {
					return this.paneObj;
				}
			}

			public string Title {
				get {
					return System.Convert.ToString(this.paneObj.GetType().InvokeMember("Title",
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null));
				}
			}

			public object Window {
				get {
					return this.paneObj.GetType().InvokeMember("Window",
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null);
				}
			}

			public bool Visible {
				get {
					return System.Convert.ToBoolean(this.paneObj.GetType().InvokeMember("Visible", 
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null));
				}
				set {
					this.paneObj.GetType().InvokeMember("Visible", System.Reflection.BindingFlags.SetProperty,
						null, this.paneObj, new object[] {value});
				}
			}
	
			public object ContentControl {
				get {
					return this.paneObj.GetType().InvokeMember("Control", 
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null);
				}
			}

			public int Height {
				get {
					return System.Convert.ToInt32(this.paneObj.GetType().InvokeMember("Height",
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null));
				}
				set {
					this.paneObj.GetType().InvokeMember("Height", System.Reflection.BindingFlags.SetProperty,
						null, this.paneObj, new object[] {value});
				}
			}

			public int Width {
				get {
					return System.Convert.ToInt32(this.paneObj.GetType().InvokeMember("Width",
						System.Reflection.BindingFlags.GetProperty,null, this.paneObj,null));
				}
				set {
					this.paneObj.GetType().InvokeMember("Width", System.Reflection.BindingFlags.SetProperty,
						null, this.paneObj, new object[] {value});
				}
			}

			public ADXCTPDockPosition DockPosition {
				get {
					System.Reflection.MethodInfo info = this.paneObj.GetType().GetMethod("get_DockPosition");
					// The value crosses as an int and is cast to the enum; the setter converts the
					// same way.
					return (ADXCTPDockPosition) System.Convert.ToInt32(info.Invoke(this.paneObj,null));
				}
				set {		
					System.Reflection.MethodInfo info = this.paneObj.GetType().GetMethod("set_DockPosition");
					info.Invoke(this.paneObj, new object[] {(int) value});
				}
			}

			public ADXCTPDockPositionRestrict DockPositionRestrict {
				get {
					System.Reflection.MethodInfo info = this.paneObj.GetType().GetMethod("get_DockPositionRestrict");
					return (ADXCTPDockPositionRestrict) System.Convert.ToInt32(info.Invoke(this.paneObj,null));
				}
				set {		
					System.Reflection.MethodInfo info = this.paneObj.GetType().GetMethod("set_DockPositionRestrict");
					info.Invoke(this.paneObj, new object[] {(int) value});
				}
			}
	
			/// <summary>
			/// Removes the pane by passing it to Remove on the factory object given to the
			/// constructor.
			/// </summary>
			public void Delete() {
				panesObj.GetType().InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod,
					null, panesObj, new object[] {this.paneObj});
			}
		}
		#endregion inner class CustomTaskPane

		#region inner class ADXCustomTaskPaneInstance
		/// <summary>
		/// Ties one live pane to its ADXTaskPane and keeps a stored Visibility separate from the
		/// pane's live state. Public accessors swallow failures and return fallbacks (null, -1,
		/// empty string, false, or no restriction). The internal _Window and _Visible let
		/// exceptions through, so callers can detect a pane that no longer works.
		/// </summary>
		public class ADXCustomTaskPaneInstance : System.IDisposable {
			private bool disposed = false;
			private bool disposedControl = false;
			private ADXTaskPane parent = null;
			private CustomTaskPane pane = null;
			private bool visibility = false;

			internal ADXCustomTaskPaneInstance(ADXTaskPane parent, CustomTaskPane pane, bool visibility) {
				this.parent = parent;
				this.pane= pane;				
				this.visibility = visibility;
				// Requires a UserControl content control; otherwise it throws, which Connect turns
				// into removing the pane.
				if (pane.ContentControl is System.Windows.Forms.UserControl) {
					(pane.ContentControl as System.Windows.Forms.UserControl).Disposed += 
						new System.EventHandler(this.DisposeContentControl);
				}
				else throw new System.Runtime.InteropServices.COMException("The 'ContentControl' of the '" + pane.Title
					+ "' task pane doesn't inherit the UserControl class.");
			}

			/// <summary>
			/// Runs Delete once; later calls do nothing.
			/// </summary>
			void System.IDisposable.Dispose() {
				try {
					if (!this.disposed) {
						this.disposed = true;
						this.Delete();
					}
				}
				finally {
					System.GC.SuppressFinalize(this);
				}
			}

			/// <summary>
			/// disposedControl makes the notification fire at most once.
			/// </summary>
			private void DisposeContentControl(object sender, System.EventArgs e) {
				if (!this.disposedControl) {
					this.disposedControl = true;
					this.parent.DoDisposeContentControl(this);
				}
			}

			internal System.IDisposable AsDisposable {
				get {
					return this as System.IDisposable;
				}
			}

			internal object CTP {
				get {
					return this.pane.CTP;
				}
			}
			#region info
			public ADXTaskPane Parent {
				get {
					return this.parent;
				}
			}

			public object Window {
				get {
					try {
						return this.pane.Window;
					}
					catch {
						return null;
					}
				}
			}

			internal object _Window {
				get {
					return this.pane.Window;
				}
			}

			public object Control {
				get {
					try {
						return this.pane.ContentControl;
					}
					catch {
						return null;
					}
				}
			}

			public ADXCTPDockPosition DockPosition {
				get {
					return this.pane.DockPosition;
				}
				set {
					// Ignored while the parent is locked; otherwise the parent stays locked during
					// the write and is unlocked even if it throws.
					if (!this.parent.LockUpdates) {
						this.parent.LockUpdates = true;
						try {							
							this.pane.DockPosition = value;					
						}
						finally {
							this.parent.LockUpdates = false;
						}
					}
				}
			}

			public ADXCTPDockPositionRestrict DockPositionRestrict {
				get {					
					try {
						return this.pane.DockPositionRestrict;
					}
					catch {
						return ADXCTPDockPositionRestrict.ctpDockPositionRestrictNone;
					}					
				}
				set {
					try {
						this.pane.DockPositionRestrict = value;
					}
					catch {}
				}
			}
		
			public int Height {
				get {
					try {
						return this.pane.Height;
					}
					catch {
						return -1;
					}
					
				}
				set {
					try {
						this.pane.Height = value;
					}
					catch {}
				}
			}

			public string Title {
				get {
					try {
						return this.pane.Title;
					}
					catch {
						return string.Empty;
					}
				}
			}

			#region visibility
			public bool Visible {
				get {
					try {
						return this.pane.Visible;
					}
					catch {
						return false;
					}
				}
				set {
					// Same lock rule as DockPosition, and errors from the pane are swallowed.
					if (!this.parent.LockUpdates) {
						this.parent.LockUpdates = true;
						try {
							try {this.pane.Visible = value;} catch{}
						}
						finally {
							this.parent.LockUpdates = false;
						}
					}
				}
			}

			internal bool _Visible {
				get {
					return this.pane.Visible;
				}
				set {
					this.pane.Visible = value;
				}
			}

			/// <summary>
			/// Desired visibility kept by this code, seeded from the parent's Visible and pushed to
			/// the live pane by ApplyVisibility.
			/// </summary>
			internal bool Visibility {
				get {
					return this.visibility;
				}
				set {
					this.visibility = value;
				}
			} 

			internal void ApplyVisibility() {
				try {
					this._Visible = this.visibility;
				}
				catch {}
			}

			#endregion visibility

			public int Width {
				get {
					try {
						return this.pane.Width;
					}
					catch {
						return -1;
					}
				}
				set {
					try {
						this.pane.Width = value;
					}
					catch {}
				}
			}
			#endregion

			internal void Delete() {
				// pane is cleared in finally, so after a failed Remove the instance still counts
				// as deleted, and public accessors fall back to their defaults.
				if (this.pane != null) {
					try {
						this.pane.Delete();
					}
					finally {
						this.pane = null;
					}
				}
			}
		}
		#endregion inner class ADXCustomTaskPaneInstance
	}

	#endregion
	
}
