/*
 * Runs a hidden message window and a set of checking objects that together report when windows
 * inside a host appear, disappear or move. ADXOlReceiverWindow receives registered window messages
 * and dispatches each one to the CustomWindowMessage objects in its list and to the fixed
 * callbacks given at construction, using its Execute flag to block re-entry. Each
 * CustomWindowMessage registers its name with Windows to get a message ID and can send that
 * message synchronously to a receiver handle. Watch objects do one check per Execute call: they
 * look up a target window through IHandleFinder, compare its visibility with the last confirmed
 * state, send a show or hide message on a change, and set StopWatch when done.
 */
using System;
using System.Collections;
using System.Text;


namespace ObroVik.OL {
	#region ADXOlReceiverWindow
	internal class ADXOlReceiverWindow : System.Windows.Forms.NativeWindow, IDisposable
	{
		/// <summary>
		/// Returned as the message result when a recognised message arrives while a handler is
		/// still running. A sender that tests for zero, as the watch objects do, takes this as not
		/// handled and tries again on a later pass.
		/// </summary>
		private const int NoRealized = 10;

		private ADXOlFormsManager formsManager = null;
		/// <summary>
		/// Custom messages dispatched by WndProc. An entry is removed there once it sets
		/// StopProcess, and all remaining entries are disposed along with the window.
		/// </summary>
		private ArrayList customMessages = null;

		

		/// <summary>
		/// Filled after the handle is created by reading back the window's class name and caption;
		/// both stay empty when creation yields no handle.
		/// </summary>
		internal string ReceiverClassName = string.Empty;
		internal string ReceiverWindowName = string.Empty;

		//Events of engine
		private Window_EventHandler OnShowSearchWindow = null;
		private Window_EventHandler OnHideSearchWindow = null;
		private DeleteEmulateWindow_EventHandler OnDeleteEmulateWindow = null;
		private Window_EventHandler OnHideWindow = null;
		private Window_EventHandler OnAsyncWordEditorHide = null;


		/// <summary>
		/// The callback fields are assigned first, so a null argument leaves that callback unset
		/// and WndProc skips it. The window is then created as a child of the desktop with the
		/// given caption.
		/// </summary>
		public ADXOlReceiverWindow(
			ADXOlFormsManager formsManager, 
			string caption,
			Window_EventHandler	OnShowSearchWindow, 
			Window_EventHandler OnHideSearchWindow, 
			DeleteEmulateWindow_EventHandler OnDeleteEmulateWindow,
			Window_EventHandler OnHideWindow,
			Window_EventHandler OnAsyncWordEditorHide)
		{
			this.formsManager = formsManager;
			this.OnShowSearchWindow += OnShowSearchWindow;
			this.OnHideSearchWindow += OnHideSearchWindow;
			this.OnDeleteEmulateWindow +=OnDeleteEmulateWindow;
			this.OnHideWindow += OnHideWindow;
			this.OnAsyncWordEditorHide += OnAsyncWordEditorHide;

			System.Windows.Forms.CreateParams cp = new System.Windows.Forms.CreateParams();
			cp.Parent = WindowsAPI.GetDesktopWindow();
			cp.Style = 0x40000000; //WS_CHILD
			cp.Caption = caption;
			CreateHandle(cp);
			customMessages = new ArrayList();
			if(this.Handle != IntPtr.Zero){
				// Both reads use a 255-character buffer, so longer names come back cut off.
				StringBuilder StringBuilder = new StringBuilder(255);
				WindowsAPI.GetClassName(this.Handle, StringBuilder, 255);
				ReceiverClassName = StringBuilder.ToString();
			
				WindowsAPI.GetWindowText(this.Handle, StringBuilder, 255);
				ReceiverWindowName= StringBuilder.ToString();
				
			}else {
				ReceiverClassName = string.Empty;
				ReceiverWindowName = string.Empty;
			}
		}

		#region IDisposable member
		/// <summary>
		/// Subtracting each callback field from itself leaves it null, so no callback can fire
		/// after this point. The handle is destroyed before the custom messages are disposed, and
		/// the list is set to null, so the window must not be used afterwards.
		/// </summary>
		public void Dispose() {
			this.OnShowSearchWindow -= OnShowSearchWindow;
            this.OnHideSearchWindow -= OnHideSearchWindow;
            this.OnDeleteEmulateWindow -= OnDeleteEmulateWindow;
			this.OnHideWindow -= OnHideWindow;
			this.OnAsyncWordEditorHide -= OnAsyncWordEditorHide;
			DestroyHandle();
			
			for(int i=0; i<customMessages.Count; i++)
				if(customMessages[i] != null)
					((CustomWindowMessage)customMessages[i]).Dispose();
			customMessages.Clear();
			customMessages = null;
		}

		#endregion

		/// <summary>
		/// Matches on the exact runtime type, so an instance of a subclass of
		/// customWindowMessageType does not count. AddReceiverCustomMessage does not check for
		/// duplicates, so this is the way to find out whether a message class is already in the
		/// list.
		/// </summary>
		public bool Exists(System.Type customWindowMessageType) {
			bool result = false;
		
			for(int i=0; i<customMessages.Count; i++) {
				if(customMessages[i].GetType() == customWindowMessageType) {
					result = true;
					break;
				}
			}
			return result;
		}

		public void AddReceiverCustomMessage(CustomWindowMessage customWindowMessage)
		{
			if(customWindowMessage == null) return;
			customMessages.Add(customWindowMessage);
		}

		/// <summary>
		/// True while a handler started from WndProc is running. Any recognised message that
		/// arrives in that time is answered with NoRealized instead of being dispatched, which
		/// keeps a handler that sends or pumps messages from re-entering.
		/// </summary>
		internal bool Execute {
			get {
				return _execute;
			}
			set {
				_execute = value;
			}
		}
		private bool _execute = false;

		private int LastExecutedMessage = 0;

		/// <summary>
		/// Decides whether WndProc handles a message itself: it does when any custom message in the
		/// list has this ID, or when the ID is one of the fixed Globals messages. Every other
		/// message goes to the default window procedure.
		/// </summary>
		private bool RegisterMessage(int Msg) {

			bool registered = false;
			if(customMessages != null){
				for(int i=0; i<customMessages.Count; i++)
					if(((CustomWindowMessage)customMessages[i]).MessageID == Msg)
						registered = true;
			}
			bool isObdelixMessage = 
				((Msg == Globals.msgSearchWindowEngineShow) ||
				(Msg == Globals.msgSearchWindowEngineHide) ||
				(Msg == Globals.msgWindowEngineHide) ||
				(Msg == Globals.msgDeleteEmulateWindow) ||
				(Msg == Globals.msgCloseAppWindow) ||
				(Msg == Globals.msgWordEditorHide) ||
				(Msg == Globals.msgTest));
			
			return ((registered)? true: isObdelixMessage);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m) {
			if(RegisterMessage(m.Msg)) { 
				if(Execute){
					m.Result = new IntPtr(NoRealized);
				}else{
					LastExecutedMessage = m.Msg;
					// Each custom message with a matching ID runs in turn, so two entries with one
					// ID both see the message. After each entry, whether it matched or not, an
					// entry with StopProcess set is disposed and removed, and i is not advanced
					// because RemoveAt shifts the next entry into slot i. Example: with A, B and C
					// where B stops, A runs at index 0, B runs and is removed at index 1, and C is
					// then checked at index 1.
					for(int i=0; (0 <= i && i < customMessages.Count); ) {
						if(((CustomWindowMessage)customMessages[i]).MessageID == m.Msg) {
							// The finally clears Execute even when the handler throws, for example
							// a ShowChildWindowMessage that has no handler.
							try {
								Execute = true;
								((CustomWindowMessage)customMessages[i]).ProcessMessage(m.WParam, m.LParam);
							}
							finally {
								Execute = false;
							}
						}
						// dellete custompMessages[i] !
						if(((CustomWindowMessage)customMessages[i]).StopProcess) {
							((CustomWindowMessage)customMessages[i]).Dispose();
							customMessages[i] = null;
							customMessages.RemoveAt(i);
						}else i++;
					}
					// The fixed Globals messages are handled after the custom list, so an ID that
					// is both in the list and a Globals value is seen by both.
					if(m.Msg == Globals.msgTest){
					}else
					if(m.Msg == Globals.msgWordEditorHide){
						try {
							Execute = true;
							IntPtr handle = m.WParam;
							// LParam carries the item type as an integer, cast through
							// AdxItemType and back for the handler.
							AdxItemType iItemType = (AdxItemType)(int)m.LParam;
							if(OnAsyncWordEditorHide != null)
								OnAsyncWordEditorHide(handle, (int)iItemType);
						}finally {
							Execute = false;
						}
					}else
					 if(m.Msg == Globals.msgSearchWindowEngineShow) {
						try {
							Execute = true;
							IntPtr handle = m.WParam;
							// WParam carries the host window handle and LParam the item type,
							// which is handed to the callback as an int.
							AdxItemType iItemType = (AdxItemType)(int)m.LParam;
							if(OnShowSearchWindow != null)
								OnShowSearchWindow(handle, (int)iItemType);
						}finally {
							Execute = false;
						}
					}else
					if(m.Msg == Globals.msgSearchWindowEngineHide) {
						try {
							Execute = true;
							IntPtr handle = m.WParam;
							AdxItemType iItemType = (AdxItemType)(int)m.LParam;
							if(OnHideSearchWindow != null)
								OnHideSearchWindow(handle, (int)iItemType);

						}finally {
							Execute = false;
						}
					}else
					if(m.Msg == Globals.msgWindowEngineHide) {
						try {
							Execute = true;
							IntPtr handle = m.WParam;
							AdxItemType iItemType = (AdxItemType)(int)m.LParam;
							if(OnHideWindow != null)
								OnHideWindow(handle, (int)iItemType);

						}finally {
							Execute = false;
						}
					}else
					if(m.Msg == Globals.msgDeleteEmulateWindow) {
						try {
							Execute = true;
							// This callback receives only WParam; LParam is not read.
							if(OnDeleteEmulateWindow != null)
								OnDeleteEmulateWindow(m.WParam);

						}finally {
							Execute = false;
						}
					}else 
					if(m.Msg == Globals.msgCloseAppWindow) {
						try {
							Execute = true;
						}
						finally {
							Execute = false;
						}
					}
					
				}
			}
			else base.WndProc (ref m);
		}
	}


	#endregion

	#region CustomWindowMessage
	/// <summary>
	/// Base for a named, registered window message that can be both sent and processed. The
	/// constructor calls the abstract GetMessageName before any subclass constructor body runs, so
	/// an override must not depend on fields of the subclass; the overrides here return constants
	/// or a Globals value.
	/// </summary>
	internal abstract class CustomWindowMessage : IDisposable {

		IntPtr _receiverHandle=IntPtr.Zero;
		string _messageName=string.Empty;
		int _messageID=0;

		protected abstract string GetMessageName();

		/// <summary>
		/// Set by a subclass inside ProcessMessage to ask the receiver window to dispose of this
		/// entry and remove it after the current message.
		/// </summary>
		public bool StopProcess = false;

		public CustomWindowMessage(IntPtr receiverHandle)
		{
			_receiverHandle = receiverHandle;
			RegisterMessage(GetMessageName());
		}

		#region IDisposable member
		public virtual void Dispose() {
			GC.SuppressFinalize(this);
		}
		#endregion

		public string MessageName {
			get {
				return _messageName;
			}
		}

		public int MessageID {
			get {
				return _messageID;
			}
		}

		/// <summary>
		/// Windows returns the same ID for the same name to every caller, so a sending instance and
		/// a receiving instance built separately agree on MessageID.
		/// </summary>
		private void RegisterMessage(string messageName)
		{
			_messageName = messageName;
			_messageID = (int)WindowsAPI.RegisterWindowMessage(_messageName);
		}

		public abstract IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam);
		

		/// <summary>
		/// Sends synchronously to the handle given at construction and returns the receiver's
		/// result, and throws when that handle is zero. The watch objects treat only a zero result
		/// as handled.
		/// </summary>
		public IntPtr SendMessage(IntPtr wParam, IntPtr lParam)
		{
			if(_receiverHandle == IntPtr.Zero)
				throw new Exception(this.GetType().Name + ". ReceiverHandle shoud be define.");
			return WindowsAPI.SendMessage(_receiverHandle, MessageID, wParam, lParam);
		}

	}
	#endregion 


	#region ShowChildWindowMessage
	/// <summary>
	/// A one-shot message. It acts only for the host handle it was built with, and setting
	/// StopProcess after the first match removes it from the receiver's list.
	/// </summary>
	internal class ShowChildWindowMessage: CustomWindowMessage{
		ShowChildWindow_EventHandler _handler=null;
		IntPtr _hostHandle = IntPtr.Zero;

		public ShowChildWindowMessage(IntPtr receiverHandle, IntPtr hostHandle, ShowChildWindow_EventHandler handler) : base(receiverHandle)
		{
			_hostHandle = hostHandle;
			if(handler != null) _handler+=handler;
		}

		#region IDisposable member
		public override void Dispose() {
			base.Dispose();
		}
		#endregion

		protected override string GetMessageName()
		{
			return "WM_NET_ShowChildWindowMessage";
		}

		public override IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam)
		{
			IntPtr hostHandle = wParam;
			int itemType = (int)lParam;
			// Messages for other hosts are ignored and the entry stays registered. For its own
			// host, a missing handler throws before StopProcess is set, so the entry also stays in
			// the list.
			if(_hostHandle == hostHandle){
				if(_handler != null) {
					_handler(hostHandle, itemType);
				} else throw new Exception("ShowChilWindowMessage: handler does not set");
				StopProcess = true;
			}
			return IntPtr.Zero;
		}
	}
	#endregion


	#region WatchObject

	/// <summary>
	/// Base for a check done once per Execute call. A subclass puts the check in DoExecute and sets
	/// StopWatch when no more checks are needed.
	/// </summary>
	internal class WatchObject: IDisposable {
		private bool isExecute = false;
		private bool _stopWatch = false;

		public WatchObject() {
		}

		public bool StopWatch {
			get {
				return _stopWatch;
			}
			set {
				_stopWatch = value;
			}
		}

		protected virtual void DoExecute() {
		}

		/// <summary>
		/// A call made while DoExecute is still running, for example from a message sent during it,
		/// returns at once. The finally resets the flag even if DoExecute throws.
		/// </summary>
		public void Execute() {
			if(isExecute) return;
			isExecute = true;
			try {
				DoExecute();
			}
			finally {
				isExecute = false;
			}
		}

		#region IDisposable member
		public virtual void Dispose() {
			GC.SuppressFinalize(this);
		}
		#endregion
	}
	#endregion

	#region ShowChildWindowWatchObject
	/// <summary>
	/// Waits until the window found by the handle finder is non-empty and visible inside a visible
	/// host, then sends the show-child message and stops watching once the message is accepted.
	/// </summary>
	internal class ShowChildWindowWatchObject: WatchObject {
		
		IHandleFinder _handleFinder = null;
		ShowChildWindowMessage _showChildWindowMessage = null;
		IntPtr _hostHandle = IntPtr.Zero;
		int _hostVersion = 0;
		int _itemType = 0;
		IntPtr _requiredWindowHandle=IntPtr.Zero;
		VisibleState _visibleState = VisibleState.Unknown;

		public ShowChildWindowWatchObject(IHandleFinder handleFinder, IntPtr receiverHandle, IntPtr hostHandle, int hostVersion, int itemType)
		{
			_handleFinder = handleFinder;

			// This instance is used only to send the message, so it is given no handler.
			_showChildWindowMessage = new ShowChildWindowMessage(receiverHandle, hostHandle, null);
			
			_hostHandle = hostHandle;
			_hostVersion = hostVersion;
			_itemType = itemType;
		}

		/// <summary>
		/// A handle that is no longer a window counts as empty. Otherwise width plus height at or
		/// below zero counts as empty; for example, a rect from (10,10) to (10,10) gives 0.
		/// </summary>
		private bool EmptySize(IntPtr handle) {

			bool result = false;
			
			if(WindowsAPI.IsWindow(handle)) {
				WindowsAPI.RECT r = new WindowsAPI.RECT();
				WindowsAPI.GetWindowRect(handle, out r);
				result = ((r.Right - r.Left + r.Bottom - r.Top)<= 0);
			} else result = true;

			return result;
		}

		protected override void DoExecute() {
			// The handle is looked up again on every pass, so a window recreated between passes is
			// still found. A zero handle means nothing happens until the next call.
			_requiredWindowHandle = this._handleFinder.GetAppWindowHandle(_hostVersion, _itemType, _hostHandle);

			if(_requiredWindowHandle != IntPtr.Zero) {
				if(!EmptySize(_requiredWindowHandle) &&
					(WindowsAPI.IsWindowVisible(_requiredWindowHandle) && WindowsAPI.IsWindowVisible(_hostHandle)))
					_visibleState = VisibleState.Visible;
				else _visibleState = VisibleState.Unvisible;
								
				if(_visibleState == VisibleState.Visible) {
					// The host handle and the item type go in wParam and lParam, which is where
					// ShowChildWindowMessage.ProcessMessage reads them. Only a zero result ends
					// the watch; any other result, such as a busy reply, leaves the state
					// Unvisible so the next pass tries again.
					int r = (int)_showChildWindowMessage.SendMessage(_hostHandle, (IntPtr)_itemType);
					if(r == 0)
						StopWatch = true;
					else _visibleState = VisibleState.Unvisible;
				}
			}
		}

		#region IDisposable member
		public override void Dispose() {
			_handleFinder = null;
			if(_showChildWindowMessage != null) {
				_showChildWindowMessage.Dispose();
				_showChildWindowMessage = null;
			}
			base.Dispose();
		}
		#endregion
	}
	#endregion

	#region VisibleChangeWindowMessage
	/// <summary>
	/// Unlike ShowChildWindowMessage, this class never sets StopProcess, so it stays registered and
	/// handles every message with its ID for any host. Subclasses only supply the message name.
	/// </summary>
	internal abstract class VisibleChangeWindowMessage: CustomWindowMessage{
		VisibleChangeWindow_EventHandler _handler=null;
				

		public VisibleChangeWindowMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle) {
			if(handler != null) _handler+=handler;
		}

		#region IDisposable member
		public override void Dispose() {
			base.Dispose();
		}
		#endregion

		public override IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam)
		{
			// wParam: host window handle
			IntPtr handle = wParam;
			// lParam: item type
			int vs = (int)lParam;
			if(_handler != null) {
				_handler(handle, vs);
			} else throw new Exception("HideReadingPaneWindowMessage: handler does not set");

			return IntPtr.Zero;
		}
		
	}
	#endregion

	#region HostHandleWatchObject
	/// <summary>
	/// Adds a read-only host handle that subclasses assign.
	/// </summary>
	internal class HostHandleWatchObject : WatchObject{
		protected IntPtr hostHandle=IntPtr.Zero;

		public IntPtr HostHandle {
			get {
				return hostHandle;
			}
		}
	}
	
	#endregion

	#region VisibleChangeWindowWatchObject

	/// <summary>
	/// Tracks the visibility of one window inside a host. It sends the show message when the window
	/// becomes visible and the hide message when it stops being visible, and keeps the last
	/// confirmed state in visibleState.
	/// </summary>
	internal class VisibleChangeWindowWatchObject: HostHandleWatchObject {
		protected IHandleFinder handleFinder = null;
		protected IntPtr windowHandle=IntPtr.Zero;

		protected VisibleChangeWindowMessage showWindowMessage;
		protected VisibleChangeWindowMessage hideWindowMessage;
		protected VisibleState visibleState;
		protected int itemType;
		protected int hostVersion;

		/// <summary>
		/// The handle is looked up again when the state is Unknown, when the stored handle is no
		/// longer a window, or, for hostVersion 9 only, whenever the window was last seen not
		/// visible.
		/// </summary>
		public virtual bool NeedFindHandle(IntPtr windowHandle, VisibleState visibleState, int hostVersion){
			return ((visibleState == VisibleState.Unknown) ||
				((hostVersion == 9) && (visibleState == VisibleState.Unvisible))||
				(!WindowsAPI.IsWindow(windowHandle)));
		
		}

		/// <summary>
		/// Besides the width-plus-height test, for hostVersion 12 with the navigation pane or to-do
		/// bar item types, a width of 50 or less also counts as empty. For example, a rect 40 wide
		/// and 600 high sums to 640 but is still empty.
		/// </summary>
		public static bool OutlookWindowEmptySize(IntPtr windowHandle, int hostVersion, int itemType) {

			bool result = false;
			
			if(WindowsAPI.IsWindow(windowHandle)) {
				WindowsAPI.RECT r = new WindowsAPI.RECT();
				WindowsAPI.GetWindowRect(windowHandle, out r);
				result = ((r.Right - r.Left + r.Bottom - r.Top)<= 0);
				if(hostVersion == 12) {
					if( ((AdxItemType)itemType == AdxItemType.OlNavigationPane) ||
						((AdxItemType)itemType == AdxItemType.OlTodoBar)) {
						bool isEmpty = ((r.Right - r.Left) <= 50);
						result =  result? true: isEmpty;
					}
				}
			} else result = true;

			return result;
		}

		public virtual bool EmptySize(IntPtr windowHandle, int hostVersion, int itemType) {

			return OutlookWindowEmptySize(windowHandle, hostVersion, itemType);
		}

		/// <summary>
		/// Visible requires all three conditions: a non-empty rectangle, the window visible and the
		/// host visible. Anything else gives Unvisible; this method never returns Unknown.
		/// </summary>
		public virtual VisibleState GetVisibleState(IntPtr windowHandle, IntPtr hostHandle, int hostVersion, int itemType) {
			VisibleState p_VisibleState;
			if(!(EmptySize(windowHandle, hostVersion, itemType))&&
				(WindowsAPI.IsWindowVisible(windowHandle) &&
				WindowsAPI.IsWindowVisible(hostHandle)))
				p_VisibleState = VisibleState.Visible;
			else p_VisibleState = VisibleState.Unvisible;
			
			return p_VisibleState;
		}

		/// <summary>
		/// Starts with no handle and the Unknown state, so the first DoExecute looks the handle up.
		/// Both message objects passed in are disposed by Dispose.
		/// </summary>
		public VisibleChangeWindowWatchObject(IHandleFinder handleFinder, 
			VisibleChangeWindowMessage showWindowMessage,
			VisibleChangeWindowMessage hideWindowMessage,
			IntPtr hostHandle,
			int itemType, int hostVersion): base()
		{
			this.handleFinder = handleFinder;
			this.showWindowMessage = showWindowMessage;
			this.hideWindowMessage = hideWindowMessage;

			this.hostHandle = hostHandle;
			this.itemType = itemType;
			this.hostVersion = hostVersion;
			this.windowHandle = IntPtr.Zero;
			this.visibleState = VisibleState.Unknown;
		}

		#region IDisposable member

		public override void Dispose() {
			handleFinder = null;
			if(this.showWindowMessage != null) {
				this.showWindowMessage.Dispose();
				this.showWindowMessage = null;
			}
			if(this.hideWindowMessage != null) {
				this.hideWindowMessage.Dispose();
				this.hideWindowMessage = null;
			}
			base.Dispose();
		}

		#endregion

		protected override void DoExecute() {
			// A host that is gone or hidden ends the watch without sending a hide message.
			if(!WindowsAPI.IsWindow(hostHandle) || (!WindowsAPI.IsWindowVisible(hostHandle))) {
				StopWatch = true;
			} else {
				// The state before any reset is kept here because the re-lookup below sets
				// visibleState to Unknown, and the hide decision further down must still know the
				// window had been shown.
				VisibleState currentVisibleState = this.visibleState;
				if(NeedFindHandle(this.windowHandle, this.visibleState, this.hostVersion)) {
					this.windowHandle = handleFinder.GetAppWindowHandle(this.hostVersion, this.itemType, this.hostHandle);
					// A window that was shown but can no longer be found gets a hide message at
					// once, and the result of that send is not checked.
					if((this.visibleState == VisibleState.Visible) && (this.windowHandle == IntPtr.Zero))
						hideWindowMessage.SendMessage(hostHandle, (IntPtr)itemType);
					this.visibleState = VisibleState.Unknown;
				}
				if(this.windowHandle != IntPtr.Zero) {
					VisibleState newVisibleState = GetVisibleState(this.windowHandle, this.hostHandle, this.hostVersion, this.itemType);
					// A new state is adopted only when the receiver returns zero, so a refused
					// show or hide is sent again on the next pass. Example: a Visible window
					// becomes hidden and the hide is sent; a result of 0 sets Unvisible, while a
					// result of 10 leaves Visible and the hide is retried.
					if(this.visibleState != newVisibleState) {
						switch(newVisibleState) {
							case VisibleState.Visible:
								int rShow = (int)this.showWindowMessage.SendMessage(this.hostHandle, (IntPtr)this.itemType);
								if(rShow == 0)
									this.visibleState = newVisibleState;
								break;
							// Going from Unknown to Unvisible sends nothing and leaves the state
							// Unknown, so a window first seen hidden is looked up again on every
							// pass until it shows.
							case VisibleState.Unvisible:
								if(currentVisibleState == VisibleState.Visible) {
									int rHide = (int)this.hideWindowMessage.SendMessage(this.hostHandle, (IntPtr)this.itemType);
									if(rHide == 0)
										visibleState = newVisibleState;
								}
								break;
						}
					}
				}
			}
		}
		
	}

	#endregion

	#region TestVisibleChangeWindowWatchObject

	/// <summary>
	/// Its DoExecute repeats the base class's DoExecute step for step, so a change made to one is
	/// not picked up by the other.
	/// </summary>
	internal class TestVisibleChangeWindowWatchObject: VisibleChangeWindowWatchObject { 
		public TestVisibleChangeWindowWatchObject(IHandleFinder handleFinder, 
			VisibleChangeWindowMessage showWindowMessage,
			VisibleChangeWindowMessage hideWindowMessage,
			IntPtr hostHandle,
			int itemType, int hostVersion) : base (handleFinder, showWindowMessage,hideWindowMessage,
											hostHandle,
											itemType, hostVersion){}
		protected override void DoExecute() {
			if(!WindowsAPI.IsWindow(hostHandle) || (!WindowsAPI.IsWindowVisible(hostHandle))) {
				StopWatch = true;
			} else {
				VisibleState currentVisibleState = this.visibleState;
				if(NeedFindHandle(this.windowHandle, this.visibleState, this.hostVersion)) {
					this.windowHandle = handleFinder.GetAppWindowHandle(this.hostVersion, this.itemType, this.hostHandle);
					if((this.visibleState == VisibleState.Visible) && (this.windowHandle == IntPtr.Zero))
						hideWindowMessage.SendMessage(hostHandle, (IntPtr)itemType);
					this.visibleState = VisibleState.Unknown;
				}
				if(this.windowHandle != IntPtr.Zero) {
					VisibleState newVisibleState = GetVisibleState(this.windowHandle, this.hostHandle, this.hostVersion, this.itemType);
					if(this.visibleState != newVisibleState) {
						switch(newVisibleState) {
							case VisibleState.Visible:
								int rShow = (int)this.showWindowMessage.SendMessage(this.hostHandle, (IntPtr)this.itemType);
								if(rShow == 0)
									this.visibleState = newVisibleState;
								break;
							case VisibleState.Unvisible:
								if(currentVisibleState == VisibleState.Visible) {
									int rHide = (int)this.hideWindowMessage.SendMessage(this.hostHandle, (IntPtr)this.itemType);
									if(rHide == 0)
										visibleState = newVisibleState;
								}
								break;
						}
					}
				}
			}
		}
	}


	#endregion

	#region ShowTodoBarMessage
	/// <summary>
	/// Supplies only the registered message name. Each show and hide class for a pane uses a
	/// distinct name, so each gets its own message ID.
	/// </summary>
	internal class ShowTodoBarMessage:VisibleChangeWindowMessage {
	
		public ShowTodoBarMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_TODO_BAR_SHOW";
		}
	}

	#endregion

	#region HideTodoBarMessage
	internal class HideTodoBarMessage:VisibleChangeWindowMessage{
		

		public HideTodoBarMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
		

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_TODO_BAR_HIDE";
		}
	}

	#endregion

	#region ShowNavigationPaneMessage
	internal class ShowNavigationPaneMessage:VisibleChangeWindowMessage{

		public ShowNavigationPaneMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
		

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_NAVIGATION_PANE_SHOW";
		}
	}

	#endregion

	#region HideNavigationPaneMessage

	internal class HideNavigationPaneMessage:VisibleChangeWindowMessage{

		public HideNavigationPaneMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
	
		
		protected override string GetMessageName()
		{
			return "WM_OBDELIX_NAVIGATION_PANE_HIDE";
		}
	}

	#endregion

	#region ShowReadingPaneMessage
	internal class ShowReadingPaneMessage:VisibleChangeWindowMessage{

		public ShowReadingPaneMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
		

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_READING_PANE_SHOW";
		}
	}

	#endregion

	#region HideReadingPaneMessage

	internal class HideReadingPaneMessage:VisibleChangeWindowMessage{

		public HideReadingPaneMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){; }
		

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_READING_PANE_HIDE";
		}
	}
	#endregion


	#region ShowOutlookBarMessage
	internal class ShowOutlookBarMessage:VisibleChangeWindowMessage{

		public ShowOutlookBarMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}


		protected override string GetMessageName()
		{
			return "WM_OBDELIX_OUTLOOK_BAR_SHOW";
		}
	}

	#endregion

	#region HideOutlookBarMessage

	internal class HideOutlookBarMessage:VisibleChangeWindowMessage{

		public HideOutlookBarMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
	
		protected override string GetMessageName()
		{
			return "WM_OBDELIX_OUTLOOK_BAR_HIDE";
		}
	}
	#endregion

	#region ShowFolderListMessage
	internal class ShowFolderListMessage:VisibleChangeWindowMessage{

		public ShowFolderListMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}


		protected override string GetMessageName()
		{
			return "WM_OBDELIX_FOLDER_LIST_SHOW";
		}
	}

	#endregion

	#region HideFolderListMessage

	internal class HideFolderListMessage:VisibleChangeWindowMessage{

		public HideFolderListMessage(IntPtr receiverHandle, VisibleChangeWindow_EventHandler handler): base(receiverHandle, handler){}
	

		protected override string GetMessageName()
		{
			return "WM_OBDELIX_FOLDER_LIST_HIDE";
		}
	}
	#endregion

	#region HideReadingPaneWindowFromSBCLSMessage
	/// <summary>
	/// Takes its name from Globals. Like the visibility messages, it stays registered across
	/// messages and passes wParam and lParam to its handler as the host handle and the item type.
	/// </summary>
	internal class HideReadingPaneWindowFromSBCLSMessage: CustomWindowMessage{
		HideReadingPaneWindow_EventHandler _handler=null;
		
		
		public HideReadingPaneWindowFromSBCLSMessage(IntPtr receiverHandle, HideReadingPaneWindow_EventHandler handler): base(receiverHandle)
		{
			if(handler != null) _handler+=handler;
		}
		#region IDisposable member
		public override void Dispose() {
			base.Dispose();
		}
		#endregion

		protected override string GetMessageName()
		{
			return Globals.WM_ADX_READING_PANE_HIDE_FROM_SBCLS;
		}

		public override IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam){
			// wParam:
			//  handle Хоста
			IntPtr hostHandle = wParam;
			//  itemtype (LParam)
			int itemType = (int)lParam;
			if(_handler != null) {
				_handler(hostHandle, itemType);
			} else throw new Exception("HideReadingPaneWindowMessage: handler does not set");

			return IntPtr.Zero;
		}

	}
	#endregion

	#region ReadingPaneWindowMessage

	/// <summary>
	/// Reads lParam as a reading pane layout value and passes it to the handler along with the host
	/// handle from wParam and a fixed second argument of 10. It stays registered after each
	/// message.
	/// </summary>
	internal class MoveReadingPaneWindowMessage: CustomWindowMessage {

		MoveReadingPaneWindow_EventHandler _handler = null;

		
		public MoveReadingPaneWindowMessage(IntPtr receiverHandle, MoveReadingPaneWindow_EventHandler handler ): base(receiverHandle)
		{
			if(handler != null) _handler+=handler;
		}

		#region IDisposable member
		public override void Dispose() {
			base.Dispose();
		}
		#endregion

		protected override string GetMessageName()
		{
			return "WM_NET_MoveReadingPaneWindowMessage";
		}

		public override IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam) {
			// wParam:
			//  handle Хоста
			IntPtr hostHandle = wParam;
			//  readingpanepos
			ADXOlReadingPaneLayout rpLayout = (ADXOlReadingPaneLayout)(int) lParam;
			if(_handler != null) {
				_handler(hostHandle, 10, rpLayout);
			} else throw new Exception("MoveReadingPaneWindowMessage: handler does not set");
			
			return IntPtr.Zero;
		}

	}
	#endregion

	
}
