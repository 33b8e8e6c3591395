using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Resources;
using Microsoft.Win32;
using System.Drawing.Design;
namespace ObroVik.OL{
	#region ADXOlFormsManager
	/// <summary>
	/// A designer-visible component that owns an ADXOlFormsCollection of form definitions and
	/// drives when their form instances appear in Outlook windows. It is created by either
	/// constructor and bound to an add-in module through SetOwner; in design mode SetOwner,
	/// ConnectAddinModuleEvents and the runtime part of FinalizeClass do nothing, so the designer
	/// never touches Outlook.
	/// </summary>
	[
	DesignTimeVisible(true), 
	ToolboxItem(false), 
	ComVisible(true), 
	Designer(typeof(ADXOlFormsManagerDesigner)), 
	Guid("ADE6F0D5-0005-406d-B0BF-F9879F000001"), 
	ToolboxBitmap(typeof(ADXOlFormsManager), "ADXOlFormsManager.bmp"),
	DesignerSerializer(typeof(ObroVik.OL.ADXOlFormsManagerCodeDomSerializer), typeof(CodeDomSerializer))]
	public sealed class ADXOlFormsManager : Component 
	{
		/// <summary>
		/// Process-wide flags, static so every manager instance and every handler sees the same
		/// values. A handler sets a flag for the length of an operation inside try/finally and
		/// other handlers test it to return early; for example DoExplorerClose raises
		/// isExplorerCloseRunning so that pane hide and reading-pane move notices arriving during
		/// the close are ignored.
		/// </summary>
		internal class State
		{
		/// <summary>
		/// Clears every flag; DoAddinInitialize calls it first so values left from an earlier
		/// initialization, such as WasAddinInitialize or WasWebViewLoad, cannot suppress work in
		/// the new session.
		/// </summary>
		public static void Restore()
		{
			isRefreshingFolder = false;
			isProcessAllFolders = false;
			isShutdown = false;
			WasWebViewLoad = false;
			isNewExplorerRunning = false;
			WasAddinInitialize = false;
			isAddinInitialize = false;
			BeforeViewSwitchJustNowOccured = false;
			isNotifyAddin = false;
			OutlookNewExplorerJustNowOccured = false;
			WasFirstNewExplorer = false;
			isExplorerCloseRunning = false;
			isAsyncWordEditorHideRunning = false;
			BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
		}
		/// <summary>
		/// True while RefreshCurrentFolder bounces the explorer through the Outbox; the
		/// folder-switch, before-view-switch, selection-change, web-view-load and web-view-pane
		/// handlers return early so the two synthetic switches neither show nor hide forms.
		/// </summary>
		public static bool isRefreshingFolder = false;
		/// <summary>
		/// True while ProcessRootFoldersWebViewPane walks every store; ProcessFolderWebViewPane
		/// then skips its Outbox and public-folder ancestry checks, since the walk already excludes
		/// those folders by direct comparison.
		/// </summary>
		public static bool isProcessAllFolders = false;
		/// <summary>
		/// Raised for the whole of DoAddinBeginShutdown; the before-folder-switch,
		/// before-view-switch, folder-switch and web-view-load handlers return at once while it is
		/// set.
		/// </summary>
		public static bool isShutdown = false;
		/// <summary>
		/// Set by DoWebViewLoad on every call, even one that then returns early; once set,
		/// DoAddinInitialize skips its refresh of the current folder and its per-explorer form
		/// showing.
		/// </summary>
		public static bool WasWebViewLoad = false;
		public static bool isNewExplorerRunning = false;
		/// <summary>
		/// Set by DoExplorerNew on every version except v2007; it makes the next
		/// DoExplorerBeforeFolderSwitch skip its work and the next DoExplorerFolderSwitch skip its
		/// hide pass, and DoExplorerFolderSwitch clears it in its finally block.
		/// </summary>
		public static bool OutlookNewExplorerJustNowOccured = false;
		/// <summary>
		/// Set in the finally block of DoAddinInitialize, so it becomes true even when startup
		/// threw; the pane show handlers DoOutlookBarShow, DoFolderListShow, DoNavigationPaneShow,
		/// DoReadingPaneShow and DoTodoBarShow return until it is true.
		/// </summary>
		public static bool WasAddinInitialize = false;
		/// <summary>
		/// True only from just after RegisterMessages until DoAddinInitialize leaves.
		/// </summary>
		public static bool isAddinInitialize = false;
		/// <summary>
		/// Set when DoExplorerBeforeViewSwitch finishes and cleared by DoExplorerViewSwitch, which
		/// does nothing unless it is set, so a view switch is processed only after a
		/// before-view-switch.
		/// </summary>
		public static bool BeforeViewSwitchJustNowOccured = false;
		/// <summary>
		/// Set at the end of DoExplorerBeforeFolderSwitch; the next DoExplorerViewSwitch consumes
		/// it and returns without touching forms, and DoExplorerFolderSwitch clears it as well.
		/// </summary>
		public static bool BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
		/// <summary>
		/// True while NotifyAddins broadcasts to other add-ins; Synchronize returns at once while
		/// it is set, so a notice echoed back to this manager during the broadcast is dropped.
		/// </summary>
		public static bool isNotifyAddin = false;
		public static bool WasFirstNewExplorer = false;
		/// <summary>
		/// True while DoExplorerClose runs; OnCommonExplorerWindowHide and OnMoveReadingPaneWindow
		/// return early so panes vanishing with the closing explorer do not start hide or move
		/// processing.
		/// </summary>
		public static bool isExplorerCloseRunning = false;
		/// <summary>
		/// True while OnAsyncWordEditorHide rebinds an inspector to its new window handle.
		/// </summary>
		public static bool isAsyncWordEditorHideRunning = false;
		}
		#region delegates
		//delegates
		[ComVisible(false)]
		public delegate void OnComponentInitialize_EventHandler();
		[ComVisible(false)]
		public delegate void NewInspector_EventHandler(object inspectorObj);
		/// <summary>
		/// Raised from DoExplorerBeforeFolderSwitch with the explorer, the source and destination
		/// folders and the collection items that ADXOlCompatibilityVersion1.FindItemByFolder finds
		/// for each folder.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFolderSwitch_EventHandler(object explorerObj, ADXOlFormsCollectionItem SrcItem, object SrcFolder, ADXOlFormsCollectionItem DstItem, object DstFolder);
		[ComVisible(false)]
		public delegate void BeforeFolderSwitchEx_EventHandler(object sender, BeforeFolderSwitchExEventArgs args);
		/// <summary>
		/// FolderSwitchEventArgs carries ShowForm; a subscriber that clears it stops
		/// DoExplorerFolderSwitch from showing any form and from raising ADXFolderSwitchEx.
		/// </summary>
		[ComVisible(false)]
		public delegate void FolderSwitch_EventHandler(object sender, FolderSwitchEventArgs args);
		[ComVisible(false)]
		public delegate void FolderSwitchEx_EventHandler(object sender, FolderSwitchExEventArgs args);
		[ComVisible(false)]
		internal delegate void ExplorerActivate_EventHandler(object sender);
		/// <summary>
		/// The hide and show argument objects are built with true on the Outlook bar paths and
		/// false on the folder list and navigation pane paths.
		/// </summary>
		[ComVisible(false)]
		public delegate void NavigationPaneHide_EventHandler(object sender, NavigationPaneHideEventArgs args);
		[ComVisible(false)]
		public delegate void NavigationPaneShow_EventHandler(object sender, NavigationPaneShowEventArgs args);
		[ComVisible(false)]
		public delegate void ReadingPaneHide_EventHandler(object sender, ReadingPaneHideEventArgs args);
		[ComVisible(false)]
		public delegate void ReadingPaneShow_EventHandler(object sender, ReadingPaneShowEventArgs args);
		[ComVisible(false)]
		public delegate void ReadingPaneMove_EventHandler(object sender, ReadingPaneMoveEventArgs args);
		[ComVisible(false)]
		public delegate void BeforeFormInstanceCreate_EventHandler(object sender, BeforeFormInstanceCreateEventArgs args);
		#endregion 
		/// <summary>
		/// Sink for the Outlook Explorers collection, created by ConnectOutlookEvents; its
		/// ExplorerList is scanned by window handle in GetRegisterExplorer and IsRegisterExplorer,
		/// so those lookups depend on ConnectOutlookEvents having run.
		/// </summary>
		private OlExplorersEvents_SinkHelper explorersEvents;
		/// <summary>
		/// Sink for the Inspectors collection; its InspectorList holds OlInspectorEvents_BaseLogic
		/// entries that tie an inspector window handle to the inspector object and, for Word mail,
		/// to its emulate window.
		/// </summary>
		private OlInspectorsEvents_SinkHelper inspectorsEvents;
		/// <summary>
		/// Connection point found on the owner in ConnectAddinModuleEvents; m_Cookie below is the
		/// Advise cookie, and zero means not advised.
		/// </summary>
		UCOMIConnectionPoint m_oConnectionPoint = null;
		private int updateCounter = 0;
		private System.ComponentModel.Container components = null;
		private OutlookHandleFinder outlookHandleFinder = null;
		internal bool disposed = false;
		/// <summary>
		/// Created in DoAddinInitialize and disposed in FinalizeClass.
		/// </summary>
		private ADXOLHook _outlookHook = null;
		/// <summary>
		/// Hidden window that receives the custom show, hide, move and word-editor-hide messages;
		/// each registered ReceiverCustomMessageBase carries the delegate to call, and
		/// ReceiverWindowHandle is the target handed to watch objects and forms.
		/// </summary>
		private ADXOlReceiverWindow _receiverWindow = null;
		/// <summary>
		/// Created in DoAddinInitialize on the receiver handle, fed watch objects by the
		/// AddWindowForSearching family and started at the end of startup; StopWatchEngine sets it
		/// to null, after which callers that test for null skip their watch step.
		/// </summary>
		private WatchEngine _watchEngine = null;
		/// <summary>
		/// Maps an explorer window handle to its MoveReadingPaneWindowWatchObject so each explorer
		/// has at most one live reading-pane move watcher; an entry is removed when that explorer's
		/// searching is deleted, and all are cleared when the engine stops.
		/// </summary>
		private System.Collections.Hashtable moveReadingPaneWatchObjects = new System.Collections.Hashtable();
		/// <summary>
		/// Filled from the module's AddinName property in SetOwner.
		/// </summary>
		private object addinModuleName = string.Empty;
		private int m_Cookie = 0;
		/// <summary>
		/// Full name of the default Inbox, filled by InitDefaultFolders.
		/// </summary>
		internal string InboxFullFolderName = string.Empty;
		/// <summary>
		/// Default folder COM objects captured by InitDefaultFolders and released by
		/// ReleaseDefaultFolders; OutboxFolderObj is required by RefreshCurrentFolder, and the
		/// Outbox and public folder roots are excluded from web view processing.
		/// </summary>
		private object InboxFolderObj = null;
		private object OutboxFolderObj = null;
		private object PublicFoldersObj = null;
		private object PublicFoldersAllPublicFoldersObj = null;
		/// <summary>
		/// Raw Application.Version string; SetOutlookVersion derives outlookVersion from it and the
		/// explorers sink is given it too.
		/// </summary>
		private string hostVersion = "";
		/// <summary>
		/// Stays vUnknown until SetOutlookVersion runs inside ConnectOutlookEvents; the per-version
		/// switches in this class match no case, or take the default branch, for vUnknown.
		/// </summary>
		private ADXOutlookVersion outlookVersion = ADXOutlookVersion.vUnknown;
		/// <summary>
		/// Changed only through SetWordThreadID.
		/// </summary>
		private IntPtr wordThreadID = IntPtr.Zero;
		private bool _isExplorerForm = false;
		private bool _isInspectorForm = false;
		/// <summary>
		/// Backing delegates for the events declared near the end of the class; each raise site
		/// tests for null first, so an event without subscribers is skipped.
		/// </summary>
		private ADXOlFormsManager.ExplorerActivate_EventHandler explorerActivate;
		private ADXOlFormsManager.BeforeFolderSwitch_EventHandler beforeFolderSwitch;
		private ADXOlFormsManager.BeforeFolderSwitchEx_EventHandler beforeFolderSwitchEx;
		private ADXOlFormsManager.FolderSwitch_EventHandler folderSwitch;
		private ADXOlFormsManager.FolderSwitchEx_EventHandler folderSwitchEx;
		private ADXOlFormsManager.OnComponentInitialize_EventHandler componentInitialize;
		private ADXOlFormsManager.NewInspector_EventHandler newInspector;
		private ADXOlFormsManager.BeforeFormInstanceCreate_EventHandler beforeFormInstanceCreate;
		private ADXOlFormsManager.NavigationPaneHide_EventHandler navigationPaneHide;
		private ADXOlFormsManager.NavigationPaneShow_EventHandler navigationPaneShow;
		private ADXOlFormsManager.ReadingPaneHide_EventHandler readingPaneHide;
		private ADXOlFormsManager.ReadingPaneShow_EventHandler readingPaneShow;
		private ADXOlFormsManager.ReadingPaneMove_EventHandler readingPaneMove;

		/// <summary>
		/// Assembly that called SetOwner; CreateForm instantiates form classes from it by name.
		/// </summary>
		private System.Reflection.Assembly callingAssembly = null;
		/// <summary>
		/// The add-in module passed to SetOwner; AddinModule returns it, and OutlookApplication,
		/// RestoreWebViewFolderSettings and StoreFolderSettingsInRegistry read its properties
		/// through reflection.
		/// </summary>
		private object owner = null;
		/// <summary>
		/// Changed only by LockUpdates and UnlockUpdates and read through IsLockUpdates.
		/// </summary>
		private bool isLockUpdates = false;

		/// <summary>
		/// Shared by both constructors; the forms collection is given this manager as its owner.
		/// </summary>
		private void InitializeClass()
		{
			items = new ADXOlFormsCollection(this);
			outlookHandleFinder = new OutlookHandleFinder();
		}
		public ADXOlFormsManager()
		{
			InitializeClass();
		}
		/// <summary>
		/// Adds itself to the designer container first so the container disposes it together with
		/// the other components.
		/// </summary>
		public ADXOlFormsManager(System.ComponentModel.IContainer container)
		{
			if (container != null)
				container.Add(this);
			InitializeClass();
		}

		/// <summary>
		/// The disposed flag is set before any cleanup so that a later Dispose, such as the one
		/// DoAddinBeginShutdown makes at its end, returns at once. Runtime resources are released
		/// whether or not disposing is true, while the components container is disposed only for an
		/// explicit call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// CODEGEN: The Dispose method prepares class members for garbage collection.
			if(!disposed)
			{
				disposed = true;
                // Runtime teardown is skipped in the designer, where no runtime objects were
                // created.
                if (!base.DesignMode)
                    FinalizeClass();
				if(disposing)
					if(components != null) 
						components.Dispose();
				base.Dispose(true);
			}
		}

		/// <summary>
		/// Registers each named message with ADXRegisterWindowMessage and keeps the returned id in
		/// the matching Globals field; DoAddinInitialize calls it before any form is shown, because
		/// DoShowExplorerForm and DoShowInspectorForm send Globals.msgGetTypeSublass.
		/// </summary>
		private void RegisterMessages()
		{
			Globals.msgTest = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_TEST);
			Globals.msgDeletedProcInHooksChain = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_DELETE_PROC_IN_HOOKS_CHAIN);
			Globals.msgWinProcIsADXWinProc = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_WIN_PROC_IS_ADX_WIN_PROC);
			Globals.msgDelProc = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXDELPROC);
			Globals.msgSetOldProc = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETOLDPROC);
			Globals.msgSetNewProc = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETNEWPROC);
			Globals.msgGetContainerForm = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETCONTAINERFORM);
			Globals.msgAddForm = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXADDFORM);
			Globals.msgDeleteForm = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXDELETEFORM);
			Globals.msgSetContainer = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETCONTAINER);
			Globals.msgGetAppWindowPos = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETAPPWINDOWPOS);
			Globals.msgGetRegionSize = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETREGIONSIZE);
			Globals.msgUpdateFormParam = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXUPDATEFORMPARAM);
			Globals.msgSetMainPos = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETMAINPOS);
			Globals.msgSetFormSize = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETFORMSIZE);
			Globals.msgCloseAppWindow = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXCLOSEAPPWINDOW);
			Globals.msgSetLatestProc = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETLATESTPROC);
			Globals.msgExists = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXEXIST);
			Globals.msgWMIGetControl = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMIGETCONTROL);
			Globals.msgWMIPosChange = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMIPOSCHANGE);
			Globals.msgWMISetPos = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMISETPOS);
			Globals.msgAdxCommand = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXCOMMAND);
			Globals.msgSearchWindowEngineHide = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_SEARCH_WINDOW_ENGINE_HIDE);
			Globals.msgSearchWindowEngineShow = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_SEARCH_WINDOW_ENGINE_SHOW);
			Globals.msgDeleteEmulateWindow = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_DELETE_EMULATE_WINDOW);
			Globals.msgWindowEngineHide = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_WINDOW_ENGINE_HIDE);
			Globals.msgWordEditorHide = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_WORDEDITOR_HIDE);
			Globals.msgMSOBroadcastChange = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_MSO_BROADCASTCHANGE);
			Globals.msgReadingPaneHideFromSbcls = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_READING_PANE_HIDE_FROM_SBCLS);
			Globals.msgSetActivate = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETACTIVATE);
			Globals.msgGetTypeSublass = (int) WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETTYPESUBCLASS);
		}
		/// <summary>
		/// Zero before DoAddinInitialize creates the receiver window and again after FinalizeClass
		/// disposes it; the watch engine and every message object built here take the handle at
		/// construction, so the receiver must exist before them.
		/// </summary>
		internal IntPtr ReceiverWindowHandle
		{
			get
			{
				if (_receiverWindow == null)
					return IntPtr.Zero;
				else
					return _receiverWindow.Handle;
			}
		}
		/// <summary>
		/// Runtime teardown used by Dispose. The watch engine is stopped first, while the receiver
		/// window its watch objects target still exists; then the receiver window and hook are
		/// disposed, the HTML file and its root folder deleted, default folders released, the
		/// Outlook and module sinks disconnected and the forms collection disposed. Each step nulls
		/// or resets its field, so after DoAddinBeginShutdown the repeated steps do nothing.
		/// Exceptions are reported through ADXExceptionManager rather than thrown.
		/// </summary>
		private void FinalizeClass()
		{
			try
			{
                if (!base.DesignMode)
                {// runtime
                    StopWatchEngine();
                    if (_receiverWindow != null)
                    {
                        _receiverWindow.Dispose();
                        _receiverWindow = null;
                    }
                    if (_outlookHook != null)
                    {
                        _outlookHook.Dispose();
                        _outlookHook = null;
                    }
                    if (AddinModule != null)
                    {
                        Globals.DeleteHTMLFile(Globals.HTMLFileFullName(AddinModule));
                        Globals.DeleteHTMLRootDir(Globals.HTMLFileRootDir(AddinModule));
                    }
                    ReleaseDefaultFolders();
                    ReleaseOwner();
                    DisconnectOutlookEvents();
                    DisconnectAddinModuleEvents();

                    if (items != null)
                    {
                        items.Dispose();
                        items = null;
                    }
                    ReleaseCallingAssembly();
                    outlookHandleFinder = null;
                }
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		internal object AddinModuleName
		{
			get
			{
				return addinModuleName;
			}
		}
		/// <summary>
		/// Registers the reading-pane hide handler once per receiver window; the Exists check by
		/// message type keeps repeated calls from adding duplicates, and the notice is routed to
		/// OnCommonReceiverWindowHide.
		/// </summary>
		private void ReceiverAddHideReadingPaneWindowMessage()
		{
			if (! _receiverWindow.Exists(typeof(HideReadingPaneWindowFromSBCLSMessage)))
			{
				HideReadingPaneWindow_EventHandler d = new HideReadingPaneWindow_EventHandler(OnCommonReceiverWindowHide);
				HideReadingPaneWindowFromSBCLSMessage appMsg = new HideReadingPaneWindowFromSBCLSMessage(ReceiverWindowHandle, d);
				_receiverWindow.AddReceiverCustomMessage(appMsg);
			}
		}
		/// <summary>
		/// Sets up pane watching for one explorer window. v2000 and v2002 watch the Outlook bar,
		/// folder list and reading pane; v2003 the navigation pane and reading pane; v2007 the
		/// navigation pane, to-do bar and reading pane; vUnknown gets no watch object. Called from
		/// DoAddinInitialize for each open explorer and from DoExplorerNew.
		/// </summary>
		internal void AddExplorerWindowsForSearching(ADXOlExplorerArguments ExplorerArgs)
		{
			ReceiverAddHideReadingPaneWindowMessage();
			switch (OutlookVersion)
			{
				case ADXOutlookVersion.v2000:
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlOutlookBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlFolderList);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlReadingPane);
					break;
				case ADXOutlookVersion.v2002:
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlOutlookBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlFolderList);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlReadingPane);
					break;
				case ADXOutlookVersion.v2003:
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlNavigationPane);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlReadingPane);
					break;
				case ADXOutlookVersion.v2007:
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlNavigationPane);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlTodoBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle, AdxItemType.OlReadingPane);
					break;
			}

		}
		/// <summary>
		/// Undoes AddExplorerWindowsForSearching: drops the explorer's reading-pane watcher entry,
		/// which is a no-op when it has none, and every watch object the engine holds for this host
		/// handle.
		/// </summary>
		internal void DeleteExplorerWindowsForSearching(ADXOlExplorerArguments ExplorerArgs)
		{
			moveReadingPaneWatchObjects.Remove(ExplorerArgs.ExplorerWindowHandle);
			if (_watchEngine != null)
				_watchEngine.DeleteByHostHandle(ExplorerArgs.ExplorerWindowHandle);
		}
		/// <summary>
		/// Removes every watch object the engine holds for this inspector window; nothing happens
		/// once the engine has been stopped.
		/// </summary>
		internal void DeleteInspectorWindowsForSearching(ADXOlInspectorArguments InspectorArgs)
		{
			if (_watchEngine != null)
				_watchEngine.DeleteByHostHandle(InspectorArgs.InspectorWindowHandle);
		}
		/// <summary>
		/// Adds one VisibleChangeWindowWatchObject for the given host window and pane type. For
		/// each type the show and hide handlers are registered on the receiver once, keyed by
		/// message type, pointing to OnCommonReceiverWindowShow and OnCommonReceiverWindowHide,
		/// while the message objects handed to the watch object are fresh ones with a null
		/// delegate. Only one branch can match; any other type adds nothing. Both _receiverWindow
		/// and _watchEngine must already exist.
		/// </summary>
		private void AddWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			if (ItemType == AdxItemType.OlTodoBar)
			{
				if (! _receiverWindow.Exists(typeof(ShowTodoBarMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowShow);
					ReceiverCustomMessageBase appMsg = new ShowTodoBarMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				if (! _receiverWindow.Exists(typeof(HideTodoBarMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowHide);
					ReceiverCustomMessageBase appMsg = new HideTodoBarMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				// Pane type and version are passed as plain integers, matching the int ItemType
				// that the show and hide handlers cast back to AdxItemType.
				WatchObject wObj = new VisibleChangeWindowWatchObject(outlookHandleFinder, new ShowTodoBarMessage(ReceiverWindowHandle, null), new HideTodoBarMessage(ReceiverWindowHandle, null), HostHandle, (int) ItemType, (int) OutlookVersion);
				_watchEngine.Add(wObj);
			}

			if (ItemType == AdxItemType.OlNavigationPane)
			{
				if (! _receiverWindow.Exists(typeof(ShowNavigationPaneMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowShow);
					ReceiverCustomMessageBase appMsg = new ShowNavigationPaneMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				if (! _receiverWindow.Exists(typeof(HideNavigationPaneMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowHide);
					ReceiverCustomMessageBase appMsg = new HideNavigationPaneMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				WatchObject wObj = new VisibleChangeWindowWatchObject(outlookHandleFinder, new ShowNavigationPaneMessage(ReceiverWindowHandle, null), new HideNavigationPaneMessage(ReceiverWindowHandle, null), HostHandle, (int) ItemType, (int) OutlookVersion);
				_watchEngine.Add(wObj);
			}

			if (ItemType == AdxItemType.OlReadingPane)
			{
				if (! _receiverWindow.Exists(typeof(ShowReadingPaneMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowShow);
					ReceiverCustomMessageBase appMsg = new ShowReadingPaneMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				if (! _receiverWindow.Exists(typeof(HideReadingPaneMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowHide);
					ReceiverCustomMessageBase appMsg = new HideReadingPaneMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				WatchObject wObj = new VisibleChangeWindowWatchObject(outlookHandleFinder, new ShowReadingPaneMessage(ReceiverWindowHandle, null), new HideReadingPaneMessage(ReceiverWindowHandle, null), HostHandle, (int) ItemType, (int) OutlookVersion);
				_watchEngine.Add(wObj);
			}

			if (ItemType == AdxItemType.OlFolderList)
			{
				if (! _receiverWindow.Exists(typeof(ShowFolderListMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowShow);
					ReceiverCustomMessageBase appMsg = new ShowFolderListMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				if (! _receiverWindow.Exists(typeof(HideFolderListMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowHide);
					ReceiverCustomMessageBase appMsg = new HideFolderListMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				WatchObject wObj = new VisibleChangeWindowWatchObject(outlookHandleFinder, new ShowFolderListMessage(ReceiverWindowHandle, null), new HideFolderListMessage(ReceiverWindowHandle, null), HostHandle, (int) ItemType, (int) OutlookVersion);
				_watchEngine.Add(wObj);
			}

			if (ItemType == AdxItemType.OlOutlookBar)
			{
				if (! _receiverWindow.Exists(typeof(ShowOutlookBarMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowShow);
					ReceiverCustomMessageBase appMsg = new ShowOutlookBarMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				if (! _receiverWindow.Exists(typeof(HideOutlookBarMessage)))
				{
					VisibleChangeWindow_EventHandler d = new VisibleChangeWindow_EventHandler(OnCommonReceiverWindowHide);
					ReceiverCustomMessageBase appMsg = new HideOutlookBarMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}

				WatchObject wObj = new VisibleChangeWindowWatchObject(outlookHandleFinder, new ShowOutlookBarMessage(ReceiverWindowHandle, null), new HideOutlookBarMessage(ReceiverWindowHandle, null), HostHandle, (int) ItemType, (int) OutlookVersion);
				_watchEngine.Add(wObj);
			}
		}
		/// <summary>
		/// Explorer and inspector variants both end in AddWindowForSearching with the same
		/// arguments.
		/// </summary>
		private void AddExplorerWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			AddWindowForSearching(HostHandle, ItemType);
		}
		private void AddInspectorWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			AddWindowForSearching(HostHandle, ItemType);
		}
		/// <summary>
		/// Registers a ShowChildWindowMessage bound to this inspector window, handled by
		/// OnCommonReceiverWindowShow, and adds a matching ShowChildWindowWatchObject. There is no
		/// Exists check, so each call adds another message object carrying this inspector's handle;
		/// nothing happens once the watch engine has been stopped.
		/// </summary>
		private void ReceiverAddInspectorWindowForSearching(ADXOlInspectorArguments InspectorArgs)
		{
			if (_watchEngine != null)
			{
				ShowChildWindow_EventHandler d = new ShowChildWindow_EventHandler(OnCommonReceiverWindowShow);
				ReceiverCustomMessageBase appMsg = new ShowChildWindowMessage(ReceiverWindowHandle, InspectorArgs.InspectorWindowHandle, d);
				_receiverWindow.AddReceiverCustomMessage(appMsg);
				WatchObject wObj = new ShowChildWindowWatchObject(outlookHandleFinder, ReceiverWindowHandle, InspectorArgs.InspectorWindowHandle, (int) OutlookVersion, InspectorArgs.ItemType());
				_watchEngine.Add(wObj);
			}
		}
		/// <summary>
		/// Handler for MoveReadingPaneWindowMessage. It maps the host window back to a registered
		/// explorer and raises ADXReadingPaneMove with the layout supplied by the watcher; the move
		/// is dropped while an explorer is closing or when no registered explorer owns the handle.
		/// The short-lived arguments are disposed in finally.
		/// </summary>
		private void OnMoveReadingPaneWindow(IntPtr HostHandle, int ItemType, ADXOlReadingPaneLayout ReadingPaneLayout)
		{
			if (ADXOlFormsManager.State.isExplorerCloseRunning)
				return;
			object activeExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref activeExplorerObj);
			if (activeExplorerObj != null)
			{
				ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, activeExplorerObj, ADXOlCodeContext.NewExplorer);
				try
				{
					DoReadingPaneMove(ExplorerArgs, ReadingPaneLayout);
				}
				finally
				{
					if (ExplorerArgs != null)
						ExplorerArgs.Dispose();
					activeExplorerObj = null;
				}
			}

		}
		/// <summary>
		/// Entry point for show notices from the receiver window: pane types go to the explorer
		/// path and inspector types to the inspector path, and any other item type, such as
		/// OlUnknown, is ignored.
		/// </summary>
		private void OnCommonReceiverWindowShow(IntPtr HostHandle, int ItemType)
		{
			switch ((AdxItemType) ItemType)
			{
				case AdxItemType.OlOutlookBar:
				case AdxItemType.OlFolderList:
				case AdxItemType.OlNavigationPane:
				case AdxItemType.OlTodoBar:
				case AdxItemType.OlReadingPane:
					OnCommonExplorerWindowShow(HostHandle, ItemType);
					break;
				case AdxItemType.OlMailInspector:
				case AdxItemType.OlTaskInspector:
				case AdxItemType.OlContactInspector:
				case AdxItemType.OlAppointmentInspector:
				case AdxItemType.OlJournalInspector:
				case AdxItemType.OlWordMailInspector:
					OnCommonInspectorWindowShow(HostHandle, ItemType);
					break;
			}
		}
		/// <summary>
		/// Given to the receiver as its inspector-only hide handler; a pane item type arriving here
		/// matches no case and does nothing.
		/// </summary>
		private void OnCommonReceiverInspectorWindowHide(IntPtr HostHandle, int ItemType)
		{
			switch ((AdxItemType) ItemType)
			{
				case AdxItemType.OlMailInspector:
				case AdxItemType.OlTaskInspector:
				case AdxItemType.OlContactInspector:
				case AdxItemType.OlAppointmentInspector:
				case AdxItemType.OlJournalInspector:
				case AdxItemType.OlWordMailInspector:
					OnCommonInspectorWindowHide(HostHandle, ItemType);
					break;
			}
		}

		/// <summary>
		/// Moves an inspector to a new window handle. The previous handle is read before
		/// SetInspectorWindowHandle replaces it, because each collection item needs both values to
		/// retarget its forms in ChangeOutlookWindowHandle.
		/// </summary>
		private void ChangeInspectorWindowHandle(OlInspectorEvents_BaseLogic inspectorEvents, IntPtr CurrentInspectorWindowHandle)
		{
			IntPtr PrevInspectorWindowHandle = inspectorEvents.InspectorWindowHandle;
			inspectorEvents.SetInspectorWindowHandle(CurrentInspectorWindowHandle);

			for (int Item = 0; Item < Items.Count; Item++)
				Items[Item].ChangeOutlookWindowHandle(PrevInspectorWindowHandle, CurrentInspectorWindowHandle);
		}



		/// <summary>
		/// Handler for the word-editor-hide notice. It finds the inspector whose stored window
		/// handle equals HostHandle and asks for the inspector's current window handle, first with
		/// the last argument true and, when that gives zero, with false. When a non-zero handle
		/// differs from the stored one, the inspector and all form items are rebound to it,
		/// inspector forms are shown on the new window, and the new window is registered for hide
		/// control. Only the first matching inspector is processed; a zero or unchanged handle
		/// changes nothing.
		/// </summary>
		private void OnAsyncWordEditorHide(IntPtr HostHandle, int ItemType)
		{
			ADXOlFormsManager.State.isAsyncWordEditorHideRunning = true;
			try
			{
				for (int i = 0; i < inspectorsEvents.InspectorList.Count; i++ )
				{
					OlInspectorEvents_BaseLogic inspectorEvents = (OlInspectorEvents_BaseLogic) inspectorsEvents.InspectorList[i];
					if (HostHandle == inspectorEvents.InspectorWindowHandle)
					{
						IntPtr CurrentInspectorWindowHandle = WindowsAPI.GetNewInspectorWindowHandle(inspectorEvents.inspectorObj, OutlookVersion, true);
						if (CurrentInspectorWindowHandle == IntPtr.Zero)
							CurrentInspectorWindowHandle = WindowsAPI.GetNewInspectorWindowHandle(inspectorEvents.inspectorObj, OutlookVersion, false);

						string inspectorCaption = string.Empty;
						try
						{
							inspectorCaption = OutlookUtils.GetInspectorCaption(inspectorEvents.inspectorObj);
						}
						catch(Exception exc)
						{
							inspectorCaption = exc.Message;
						}

						if ( (CurrentInspectorWindowHandle != IntPtr.Zero) && (CurrentInspectorWindowHandle != inspectorEvents.InspectorWindowHandle))
						{
							ChangeInspectorWindowHandle(inspectorEvents, CurrentInspectorWindowHandle);
							using (ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, inspectorEvents.inspectorObj, inspectorEvents.InspectorWindowHandle, ADXOlCodeContext.NewInspector))
							{
								DoInspectorWindowShow(InspectorArgs);
								if (_watchEngine != null)
								{
									WindowControl wnd = new WindowControl();
									wnd.HostHandle = InspectorArgs.InspectorWindowHandle;
									wnd.WindowHandle = InspectorArgs.InspectorWindowHandle;
									wnd.ItemType = ItemType;
									_watchEngine.AddWindowForHideControl(wnd);
								}
							}
						}
						break;
					}
				}
			}
			finally
			{
				ADXOlFormsManager.State.isAsyncWordEditorHideRunning = false;
			}
		}

		/// <summary>
		/// Entry point for hide notices, mirroring OnCommonReceiverWindowShow: pane types go to
		/// OnCommonExplorerWindowHide, inspector types to OnCommonInspectorWindowHide, and other
		/// values are ignored.
		/// </summary>
		private void OnCommonReceiverWindowHide(IntPtr HostHandle, int ItemType)
		{
			switch ((AdxItemType) ItemType)
			{
				case AdxItemType.OlOutlookBar:
				case AdxItemType.OlFolderList:
				case AdxItemType.OlNavigationPane:
				case AdxItemType.OlTodoBar:
				case AdxItemType.OlReadingPane:
					OnCommonExplorerWindowHide(HostHandle, ItemType);
					break;
				case AdxItemType.OlMailInspector:
				case AdxItemType.OlTaskInspector:
				case AdxItemType.OlContactInspector:
				case AdxItemType.OlAppointmentInspector:
				case AdxItemType.OlJournalInspector:
				case AdxItemType.OlWordMailInspector:
					OnCommonInspectorWindowHide(HostHandle, ItemType);
					break;
			}
		}
		/// <summary>
		/// Resolves the registered explorer that owns HostHandle and runs the show handler for the
		/// pane type with the NewExplorer context; the arguments are disposed in finally even when
		/// a show handler throws.
		/// </summary>
		private void OnCommonExplorerWindowShow(IntPtr HostHandle, int ItemType)
		{
			AdxItemType adxItemType = (AdxItemType) ItemType;
		
			object ExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref ExplorerObj);
			ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.NewExplorer);
			try
			{
				switch(adxItemType)
				{
					case AdxItemType.OlOutlookBar:
						DoOutlookBarShow(ExplorerArgs);
						break;
					case AdxItemType.OlFolderList:
						DoFolderListShow(ExplorerArgs);
						break;
					case AdxItemType.OlNavigationPane:
						DoNavigationPaneShow(ExplorerArgs);
						break;
					case AdxItemType.OlTodoBar:
						DoTodoBarShow(ExplorerArgs);
						break;
					case AdxItemType.OlReadingPane:
						DoReadingPaneShow(ExplorerArgs);
						break;
				}
			}
			finally
			{
				if (ExplorerArgs != null)
					ExplorerArgs.Dispose();
				ExplorerObj = null;
			}
		}
		/// <summary>
		/// Hide counterpart of OnCommonExplorerWindowShow. It returns while DoExplorerClose runs or
		/// when no registered explorer owns HostHandle; otherwise it builds arguments with the
		/// ExplorerClose context and dispatches to the pane's hide handler.
		/// </summary>
		private void OnCommonExplorerWindowHide(IntPtr HostHandle, int ItemType)
		{
			if (ADXOlFormsManager.State.isExplorerCloseRunning)
				return;

			object ExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref ExplorerObj);
			if (ExplorerObj != null)
			{
				ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.ExplorerClose);
				try
				{
					switch((AdxItemType) ItemType)
					{
						case AdxItemType.OlOutlookBar:
							DoOutlookBarHide(ExplorerArgs);
							break;
						case AdxItemType.OlFolderList:
							DoFolderListHide(ExplorerArgs);
							break;
						case AdxItemType.OlNavigationPane:
							DoNavigationPaneHide(ExplorerArgs);
							break;
						case AdxItemType.OlTodoBar:
							DoTodoBarHide(ExplorerArgs);
							break;
						case AdxItemType.OlReadingPane:
							DoReadingPaneHide(ExplorerArgs);
							break;
					}
				}
				finally
				{
					if (ExplorerArgs != null)
						ExplorerArgs.Dispose();
					ExplorerObj = null;
				}
			}
		}
		/// <summary>
		/// Runs DoInspectorWindowHide with the InspectorClose context for the registered inspector
		/// that owns HostHandle; an unregistered handle is ignored.
		/// </summary>
		private void OnCommonInspectorWindowHide(IntPtr HostHandle, int ItemType)
		{
			object InspectorObj = null;
			GetRegisterOutlookInspector(HostHandle, ref InspectorObj);

			if (InspectorObj != null)
			{
				ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, InspectorObj, HostHandle, ADXOlCodeContext.InspectorClose);
				try
				{
					DoInspectorWindowHide(InspectorArgs);
				}
				finally
				{
					if (InspectorArgs != null)
						InspectorArgs.Dispose();
					if (InspectorObj != null) InspectorObj = null;
				}
			}
		}
		/// <summary>
		/// Registers HostHandle with the watch engine through AddWindowForHideControl, skipped once
		/// the engine is stopped, and then shows every matching inspector form using the
		/// NewInspector context.
		/// </summary>
		private void OnCommonInspectorWindowShow(IntPtr HostHandle, int ItemType)
		{
			object InspectorObj = null;
			if (_watchEngine != null)
			{
				WindowControl wnd = new WindowControl();
				wnd.HostHandle = HostHandle;
				wnd.WindowHandle = HostHandle;
				wnd.ItemType = ItemType;
				_watchEngine.AddWindowForHideControl(wnd);
			}
			
			GetRegisterOutlookInspector(HostHandle, ref InspectorObj);
			ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, InspectorObj, HostHandle, ADXOlCodeContext.NewInspector);
			try
			{
				DoInspectorWindowShow(InspectorArgs);
			}
			finally
			{
				if (InspectorArgs != null)
					InspectorArgs.Dispose();
				if (InspectorObj != null) InspectorObj = null;
			}
		}
		private void OnDeleteEmulateWindowEvent(IntPtr EmulateWindowHandle)
		{
		}
		/// <summary>
		/// Linear search of InspectorList by window handle. When nothing matches the ref argument
		/// keeps the value the caller passed, which is null at every call site in this class.
		/// </summary>
		private void GetRegisterOutlookInspector(IntPtr InspectorWindowHandle, ref object InspectorObj)
		{
			for (int i = 0; i < inspectorsEvents.InspectorList.Count; i++)
				if ((inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle == InspectorWindowHandle)
				{
					InspectorObj = (inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).inspectorObj;
					break;
				}
		}
		/// <summary>
		/// Same search as GetRegisterOutlookInspector but returns the events object itself, which
		/// also holds the Word mail emulate window.
		/// </summary>
		private void GetRegisterInspectorEvents(IntPtr InspectorWindowHandle, ref OlInspectorEvents_BaseLogic InspectorEvents)
		{
			for (int i = 0; i < inspectorsEvents.InspectorList.Count; i++)
				if ((inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle == InspectorWindowHandle)
				{
					InspectorEvents = inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic;
					break;
				}
		}
		/// <summary>
		/// Linear search of ExplorerList by window handle; the explorer object is returned by ref
		/// and left as passed, null at every call site here, when nothing matches.
		/// </summary>
		private void GetRegisterExplorer(IntPtr ExplorerWindowHandle, ref object ExplorerObj)
		{
			for (int i = 0; i < explorersEvents.ExplorerList.Count; i++)
				if ((explorersEvents.ExplorerList[i] as OlExplorerEvents_BaseLogic).ExplorerWindowHandle == ExplorerWindowHandle)
				{
					ExplorerObj = (explorersEvents.ExplorerList[i] as OlExplorerEvents_BaseLogic)._Explorer;
					break;
				}
		}
		/// <summary>
		/// Shows a form for every collection item whose inspector context matches, so several items
		/// can place forms in the same inspector.
		/// </summary>
		private void DoInspectorWindowShow(ADXOlInspectorArguments InspectorArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondInspectorContext(InspectorArgs))
					DoShowInspectorForm(Items[Item], InspectorArgs);
		}
		/// <summary>
		/// Word mail inspectors only hide their forms, while other inspectors have them deleted; in
		/// both cases the registered inspector's emulate window is deleted afterwards.
		/// </summary>
		private void DoInspectorWindowHide(ADXOlInspectorArguments InspectorArgs)
		{
			if (InspectorArgs.IsWordMail)
				HideInspectorForms(InspectorArgs);
			else
				DeleteInspectorForms(InspectorArgs);
			OlInspectorEvents_BaseLogic inspectorEvents = null;
			GetRegisterInspectorEvents(InspectorArgs.InspectorWindowHandle, ref inspectorEvents);
			if (inspectorEvents != null)
				inspectorEvents.DeleteEmulateWindow();
		}
		/// <summary>
		/// Outlook bar show handler. Subscribers to ADXNavigationPaneShow run before any form is
		/// shown, then forms of matching items with the Outlook bar layout are shown. Nothing
		/// happens until DoAddinInitialize has finished.
		/// </summary>
		private void DoOutlookBarShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.WasAddinInitialize)
				return;
			if (navigationPaneShow != null)
            {
                using (NavigationPaneShowEventArgs x = new NavigationPaneShowEventArgs(true))
                {
                    navigationPaneShow(this, x);
                }
            }
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsOutlookBarLayout)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
		}
		/// <summary>
		/// Folder list show handler for v2000 and v2002; it shows navigation-pane-layout items,
		/// because GetExplorerAdxItemType maps BottomNavigationPane to the folder list on those
		/// versions.
		/// </summary>
		private void DoFolderListShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.WasAddinInitialize)
				return;
			if (navigationPaneShow != null)
            {
                using (NavigationPaneShowEventArgs x = new NavigationPaneShowEventArgs(false))
                {
                    navigationPaneShow(this, x);
                }
            }
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsNavigationPaneLayout)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
		}
		/// <summary>
		/// Same steps as DoFolderListShow, used for the navigation pane of v2003 and v2007.
		/// </summary>
		private void DoNavigationPaneShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.WasAddinInitialize)
				return;
			if (navigationPaneShow != null)
            {
                using (NavigationPaneShowEventArgs x = new NavigationPaneShowEventArgs(false))
                {
                    navigationPaneShow(this, x);
                }
            }
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsNavigationPaneLayout)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
		}


		/// <summary>
		/// Starts watching reading-pane moves for one explorer. The reading pane window must exist:
		/// when outlookHandleFinder returns zero nothing is registered. The move handler message is
		/// registered once per receiver window, while the watcher is per explorer and kept in
		/// moveReadingPaneWatchObjects.
		/// </summary>
		private void ReceiverAddMoveReadingPaneWindowMessage(ADXOlExplorerArguments ExplorerArgs)
		{
			// v2000 and v2002 get no move watcher.
			if (OutlookVersion == ADXOutlookVersion.v2000 || OutlookVersion == ADXOutlookVersion.v2002)
				return;
			IntPtr ReadingPaneHandle = outlookHandleFinder.GetAppWindowHandle((int) OutlookVersion, (int) AdxItemType.OlReadingPane, ExplorerArgs.ExplorerWindowHandle);
			if (ReadingPaneHandle != IntPtr.Zero)
			{
				if (! _receiverWindow.Exists(typeof(MoveReadingPaneWindowMessage)))
				{
					MoveReadingPaneWindow_EventHandler d = new MoveReadingPaneWindow_EventHandler(OnMoveReadingPaneWindow);
					ReceiverCustomMessageBase appMsg = new MoveReadingPaneWindowMessage(ReceiverWindowHandle, d);
					_receiverWindow.AddReceiverCustomMessage(appMsg);
				}
				// A watch object that stopped itself when the pane was hidden is replaced; a live one is kept.
				WatchObject watching = (WatchObject) moveReadingPaneWatchObjects[ExplorerArgs.ExplorerWindowHandle];
				if (watching == null || watching.StopWatch)
				{
					WatchObject wObj = new MoveReadingPaneWindowWatchObject(ReceiverWindowHandle, ExplorerArgs.ExplorerWindowHandle, ReadingPaneHandle);
					_watchEngine.Add(wObj);
					moveReadingPaneWatchObjects[ExplorerArgs.ExplorerWindowHandle] = wObj;
				}
			}
		}




		/// <summary>
		/// Reading pane show handler. Before any form is shown, ADXReadingPaneShow subscribers
		/// receive the current layout read from the pane window. After matching reading-pane forms
		/// are shown, a move watcher is ensured for this explorer.
		/// </summary>
		private void DoReadingPaneShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.WasAddinInitialize)
				return;
			if (readingPaneShow != null)
			{
				// The pane window lookup and layout read happen only when there are subscribers.
				IntPtr ReadingPane = outlookHandleFinder.GetAppWindowHandle((int) OutlookVersion, (int) AdxItemType.OlReadingPane, ExplorerArgs.ExplorerWindowHandle);
				ADXOlReadingPaneLayout rpl = MoveReadingPaneWindowWatchObject.CurrentLayout(ReadingPane);
				using (ReadingPaneShowEventArgs x = new ReadingPaneShowEventArgs(rpl))
				{
					readingPaneShow(this, x);
				}
			}
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsReadingPaneLayout)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
			ReceiverAddMoveReadingPaneWindowMessage(ExplorerArgs);
		}
		/// <summary>
		/// To-do bar show handler; it raises no event and only shows forms of matching items with
		/// the to-do bar layout.
		/// </summary>
		private void DoTodoBarShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.WasAddinInitialize)
				return;
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsTodoBarLayout)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
		}
		/// <summary>
		/// The hide handlers share one pattern: for each matching item of the pane's layout, forms
		/// that are not cached are deleted and the rest hidden, and then the pane's hide event is
		/// raised. Unlike the show handlers they do not wait for WasAddinInitialize.
		/// </summary>
		private void DoOutlookBarHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsOutlookBarLayout)
					{
						// Deleting first means only cached forms survive, and those are hidden
						// rather than destroyed.
						Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[Item].HideExplorerForms(ExplorerArgs);
					}
			if (navigationPaneHide != null)
            {
                using (NavigationPaneHideEventArgs x = new NavigationPaneHideEventArgs(true))
                {
                    navigationPaneHide(this, x);
                }
            }
		}
		private void DoFolderListHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsNavigationPaneLayout)
					{
						Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[Item].HideExplorerForms(ExplorerArgs);
					}
			if (navigationPaneHide != null)
            {
                using (NavigationPaneHideEventArgs x = new NavigationPaneHideEventArgs(false))
                {
                    navigationPaneHide(this, x);
                }
            }
		}
		private void DoNavigationPaneHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsNavigationPaneLayout)
					{
						Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[Item].HideExplorerForms(ExplorerArgs);
					}
			if (navigationPaneHide != null)
            {
                using (NavigationPaneHideEventArgs x = new NavigationPaneHideEventArgs(false))
                {
                    navigationPaneHide(this, x);
                }
            }
		}
		private void DoReadingPaneHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsReadingPaneLayout)
					{
						Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[Item].HideExplorerForms(ExplorerArgs);
					}
			if (readingPaneHide != null)
            {
                using (ReadingPaneHideEventArgs x = new ReadingPaneHideEventArgs())
                {
                    readingPaneHide(this, x);
                }
            }
		}
		/// <summary>
		/// No event is raised for the to-do bar.
		/// </summary>
		private void DoTodoBarHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsTodoBarLayout)
					{
						Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[Item].HideExplorerForms(ExplorerArgs);
					}
		}

		/// <summary>
		/// Only raises ADXReadingPaneMove; no form is repositioned here.
		/// </summary>
		private void DoReadingPaneMove(ADXOlExplorerArguments ExplorerArgs, ADXOlReadingPaneLayout ReadingPaneLayout)
		{
			if (readingPaneMove != null)
            {
                using (ReadingPaneMoveEventArgs x = new ReadingPaneMoveEventArgs(ReadingPaneLayout))
                {
                    readingPaneMove(this, x);
                }
            }
		}
		
		/// <summary>
		/// Broadcasts a Synchronize extension event with the given key to every connected COM
		/// add-in, taken by 1-based index from Application.COMAddIns. The payload is extID,
		/// "Synchronize" and an array holding the key and an empty argument array. Each add-in
		/// reference is released in its own finally, and isNotifyAddin is held true for the whole
		/// broadcast so that Synchronize ignores echoes.
		/// </summary>
		private void NotifyAddins(string key)
		{
			try
			{
				ADXOlFormsManager.State.isNotifyAddin = true;
				try
				{
					object COMAddins = null;
					try
					{
						COMAddins = OutlookApplication.GetType().InvokeMember("COMAddIns", BindingFlags.GetProperty, null, OutlookApplication, new object[]{});
						if (COMAddins == null)
							ADXExceptionManager.DoError(new Exception("COM AddIns have not been determined."), this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
						// With zero add-ins the loop body never runs.
						double val = Convert.ToInt32(COMAddins.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, COMAddins, new object[]{}));
						for (int i = 1; i <= val; i++)
						{
							object COMAddin = null;
							object Object = null;
							try
							{
								COMAddin = COMAddins.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, COMAddins, new object[]{i});
								// Add-ins whose Connect property is false are skipped.
								if (Convert.ToBoolean(COMAddin.GetType().InvokeMember("Connect", BindingFlags.GetProperty, null, COMAddin, new object[]{})))
								{
									Object = COMAddin.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, COMAddin, new object[]{});
									if (Object != null)
									{
										// Objects behind a remoting transparent proxy are called
										// through Globals.CallRemoteMethod only when the proxied
										// type is named ADXRemoteObject.
										if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(Object))
										{
											System.Runtime.Remoting.Proxies.RealProxy realProxy = System.Runtime.Remoting.RemotingServices.GetRealProxy(Object);
											Type proxyType = realProxy.GetProxiedType();
											if (Globals.CompareADXStrings(proxyType.Name, "ADXRemoteObject"))
												Globals.CallRemoteMethod(Object, "DoExtensionEvent", new object[]{Globals.extID, "Synchronize", new object[]{key, new object[]{}}});
										}
										else
										{
											// For a direct object DoExtensionEvent is looked up on
											// the base type, not on the object's own type, and may
											// be non-public.
											Type baseType = Object.GetType().BaseType;
											if (baseType != null)
											{
												MethodInfo mi = baseType.GetMethod("DoExtensionEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
												if (mi != null)
												{
													mi.Invoke(Object, new object[]{Globals.extID, "Synchronize", new object[]{key, new object[]{}}});
												}
											}
										}
									}
								}
							}
							finally
							{
								if (COMAddin != null)
									Marshal.ReleaseComObject(COMAddin);
								if (Object != null) Object = null;
							}
						}
					}
					finally
					{
						if (COMAddins != null)
							Marshal.ReleaseComObject(COMAddins);
					}
				}
				catch(Exception E)
				{
					// Errors during the broadcast are shown to the user in a message box and not
					// rethrown.
					MessageBox.Show(E.Message);
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				ADXOlFormsManager.State.isNotifyAddin = false;
			}
		}
		/// <summary>
		/// Reprocesses each registered inspector that has both an inspector object and a non-zero
		/// window handle.
		/// </summary>
		private void RefreshAllInspectors()
		{
			for (int Item = 0; Item < inspectorsEvents.InspectorList.Count; Item++)
			{
				IntPtr InspectorWindowHandle = (inspectorsEvents.InspectorList[Item] as OlInspectorEvents_BaseLogic).InspectorWindowHandle;
				object InspectorObj = (inspectorsEvents.InspectorList[Item] as OlInspectorEvents_BaseLogic).inspectorObj;
				if ((InspectorObj != null) && (InspectorWindowHandle != IntPtr.Zero))
					ProcessNewInspector(InspectorObj, InspectorWindowHandle);
			}
		}
		/// <summary>
		/// Refreshes the current folder in each open explorer, enumerated 1-based through
		/// Application.Explorers. Each explorer reference is released in its own finally, failures
		/// are reported through ADXExceptionManager, and nothing happens without an Outlook
		/// application.
		/// </summary>
		private void RefreshCurrentFolderForAllExplorers()
		{
			if (OutlookApplication == null)
				return;
			try
			{
				object explorers = null;
				try
				{
					explorers = OutlookApplication.GetType().InvokeMember("Explorers", BindingFlags.GetProperty, null, OutlookApplication, new object[]{});
					if (explorers != null)
					{
						int Count = 0;
						Count = Convert.ToInt32(explorers.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, explorers, new object[]{}));
						for (int Item = 1; Item <= Count; Item++)
						{
							object explorer = null;
							try
							{
								explorer = explorers.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, explorers, new object[]{Item});
								using (ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, explorer, ADXOlCodeContext.FolderEvent))
								{
									RefreshCurrentFolder(ExplorerArgs);
								}
							}
							finally
							{
								if (explorer != null)
								{
									Marshal.ReleaseComObject(explorer);
									explorer = null;
								}
							}
						}
					}
				}
				finally
				{
					if (explorers != null)
						Marshal.ReleaseComObject(explorers);
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Refreshes only the active explorer; its reference is released even when the refresh
		/// throws.
		/// </summary>
		private void RefreshCurrentFolderForActiveExplorer()
		{
			object explorer = null;
			try
			{
				try
				{
					explorer = OutlookUtils.GetActiveExplorer(OutlookApplication);
					using (ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, explorer, ADXOlCodeContext.FolderEvent))
					{
						RefreshCurrentFolder(ExplorerArgs);
					}
				}
				finally
				{
					if (explorer != null)
					{
						Marshal.ReleaseComObject(explorer);
						explorer = null;
					}
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Re-enters the explorer's current folder by switching to the Outbox, letting pending
		/// messages run, and switching back, with drawing in the explorer window suppressed. Both
		/// the current folder and OutboxFolderObj must be non-null, so InitDefaultFolders must have
		/// run; otherwise nothing happens. isRefreshingFolder stays true for the whole bounce so
		/// the folder and view handlers ignore the two synthetic switches.
		/// </summary>
		private void RefreshCurrentFolder(ADXOlExplorerArguments ExplorerArgs)
		{
			if (ExplorerArgs == null)
				return;
			try
			{
				ADXOlFormsManager.State.isRefreshingFolder = true;
				try
				{
					if ((ExplorerArgs.FolderObj != null) && (OutboxFolderObj != null))
					{
						try
						{
							// LockWindowUpdate suppresses drawing in the explorer window during
							// the bounce.
							WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
							OutlookUtils.SetExplorerFolder(ExplorerArgs.ExplorerObj, OutboxFolderObj, OutlookVersion);
							// DoEvents lets the Outbox switch be processed before switching back.
							Application.DoEvents();
							OutlookUtils.SetExplorerFolder(ExplorerArgs.ExplorerObj, ExplorerArgs.FolderObj, OutlookVersion);
						}
						finally
						{
							// Passing zero releases the lock even when a switch throws.
							WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
						}
					}
				}
				finally
				{
					ADXOlFormsManager.State.isRefreshingFolder = false;
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Maps the version string by substring: "9.0" gives v2000, "10.0" v2002, "11.0" v2003 and
		/// "12.0" v2007. The tests run in that order and each match overwrites the previous one, so
		/// a string beginning "12.0" ends as v2007. Any other string leaves vUnknown and throws, as
		/// does a missing Outlook application.
		/// </summary>
		private void SetOutlookVersion()
		{
			if (OutlookApplication != null)
			{
				hostVersion = Convert.ToString(OutlookApplication.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, OutlookApplication, new object[]{}));
				if (Globals.IndexOfADXString(hostVersion, "9.0") >= 0 ) outlookVersion = ADXOutlookVersion.v2000;
				if (Globals.IndexOfADXString(hostVersion, "10.0") >= 0 ) outlookVersion = ADXOutlookVersion.v2002;
				if (Globals.IndexOfADXString(hostVersion, "11.0") >= 0 ) outlookVersion = ADXOutlookVersion.v2003;
				if (Globals.IndexOfADXString(hostVersion, "12.0") >= 0 ) outlookVersion = ADXOutlookVersion.v2007;
				if (outlookVersion == ADXOutlookVersion.vUnknown)
					throw new Exception("Outlook version has not defined. SetOutlookVersion.");
			}
			else
				throw new Exception("Unable get OutlookHost");
		}
		/// <summary>
		/// Sets the version and then connects the Explorers and Inspectors sinks. A failed
		/// ConnectTo throws, which is caught and reported here; when the explorers connection
		/// fails, the inspectors sink is never created.
		/// </summary>
		private void ConnectOutlookEvents()
		{
			try
			{
				if (OutlookApplication == null)
					throw new Exception("Unable get OutlookHost");
				if (OutlookApplication != null)
				{
					SetOutlookVersion();
					explorersEvents = new OlExplorersEvents_SinkHelper(this, hostVersion);
					if (!explorersEvents.ConnectTo(OutlookApplication))
						throw new Exception("ConnectOutlookEvents: explorersEvents.ConnectTo");
					inspectorsEvents = new OlInspectorsEvents_SinkHelper(this);
					if (!inspectorsEvents.ConnectTo(OutlookApplication))
						throw new Exception("ConnectOutlookEvents: inspectorsEvents.ConnectTo");
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Each sink's connection is removed before it is disposed, and the field is nulled, so a
		/// second call does nothing.
		/// </summary>
		private void DisconnectOutlookEvents()
		{
			try
			{
				if (explorersEvents != null)
				{
					explorersEvents.RemoveConnection();
					explorersEvents.Dispose();
					explorersEvents = null;
				}
				if (inspectorsEvents != null)
				{
					inspectorsEvents.RemoveConnection();
					inspectorsEvents.Dispose();
					inspectorsEvents = null;
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Advises this component on the owner's connection point identified by the GUID and stores
		/// the cookie for DisconnectAddinModuleEvents; the owner must implement
		/// UCOMIConnectionPointContainer or the cast throws. Skipped at design time.
		/// </summary>
		private void ConnectAddinModuleEvents()
		{
			if (!base.DesignMode)
			{
				Guid guid = new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");
				UCOMIConnectionPointContainer oConnectionPointContainer = (UCOMIConnectionPointContainer) owner;
				oConnectionPointContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
				if (m_oConnectionPoint != null)
					m_oConnectionPoint.Advise(this, out m_Cookie);
			}
		}
		/// <summary>
		/// Unadvises only while a cookie is held and resets it to zero, so a repeat call does
		/// nothing.
		/// </summary>
		private void DisconnectAddinModuleEvents()
		{
			if (m_Cookie != 0)
			{
				m_oConnectionPoint.Unadvise(m_Cookie);
				m_Cookie = 0;
			}
		}
		private void DoAddinStartupComplete(object sender, EventArgs ea)
		{
			Form form1 = new Form();
			((System.ComponentModel.Component) (form1)).Dispose();
		}
		/// <summary>
		/// Captures the default Inbox, Outbox and public folder objects; they serve as comparison
		/// targets and as the detour folder in RefreshCurrentFolder, and ReleaseDefaultFolders must
		/// release them.
		/// </summary>
		private void InitDefaultFolders()
		{
			if (OutlookApplication != null)
			{
				InboxFolderObj = OutlookUtils.GetInboxFolder(OutlookApplication);
				if (InboxFolderObj != null)
					InboxFullFolderName = OutlookUtils.GetFullFolderName(InboxFolderObj);
				OutboxFolderObj = OutlookUtils.GetOutboxFolder(OutlookApplication);

				PublicFoldersObj = OutlookUtils.GetPublicFolders(OutlookApplication);
				PublicFoldersAllPublicFoldersObj = OutlookUtils.GetPublicFoldersAllPublicFolders(OutlookApplication);
			}
		}
		/// <summary>
		/// Releases each COM folder reference and nulls it, so DoExplorerClose,
		/// DoAddinBeginShutdown and FinalizeClass can each call it and every object is released
		/// once.
		/// </summary>
		private void ReleaseDefaultFolders()
		{
			if (InboxFolderObj != null)
			{
				Marshal.ReleaseComObject(InboxFolderObj);
                InboxFolderObj = null;
			}
			if (OutboxFolderObj != null)
			{
				Marshal.ReleaseComObject(OutboxFolderObj);
                OutboxFolderObj = null;
			}
			if (PublicFoldersObj != null)
			{
				Marshal.ReleaseComObject(PublicFoldersObj);
                PublicFoldersObj = null;
			}
			if (PublicFoldersAllPublicFoldersObj != null)
			{
				Marshal.ReleaseComObject(PublicFoldersAllPublicFoldersObj);
                PublicFoldersAllPublicFoldersObj = null;
			}
		}
		/// <summary>
		/// Takes WatchEngine.LockObject, then stops, disposes and drops the engine. The
		/// reading-pane watcher map is cleared with it because its entries were engine watch
		/// objects. A second call finds the field null and does nothing.
		/// </summary>
		private void StopWatchEngine()
		{
			lock (WatchEngine.LockObject)
			{
				if (_watchEngine != null)
				{
					_watchEngine.Stop();
					_watchEngine.Dispose();
					_watchEngine = null;
					moveReadingPaneWatchObjects.Clear();
				}
			}
		}
		/// <summary>
		/// Main startup sequence; it returns at once without an Outlook application. Flags are
		/// reset, the receiver window is built with its handlers, the hook created and messages
		/// registered, OnInitialize subscribers run, the watch engine created on the receiver
		/// handle, the HTML file written, default folders captured, Outlook sinks connected and
		/// stored web view settings restored. Then web view panes are prepared, each open explorer
		/// is registered and given its forms and pane watchers, and the engine is started last.
		/// Errors are reported, and WasAddinInitialize ends true either way.
		/// </summary>
		private void DoAddinInitialize(object sender, EventArgs ea)
		{
			if (OutlookApplication == null) return;
			
			ADXOlFormsManager.State.Restore();

            try
            {
                Window_EventHandler d1 = new Window_EventHandler(OnCommonReceiverWindowShow);
                Window_EventHandler d2 = new Window_EventHandler(OnCommonReceiverWindowHide);
                Window_EventHandler d3 = new Window_EventHandler(
                    OnCommonReceiverInspectorWindowHide);
                Window_EventHandler d4 = new Window_EventHandler(OnAsyncWordEditorHide);
                // d1 and d2 handle pane and inspector show and hide, d3 inspector-only hides and
                // d4 word-editor hides; the delegate argument between d2 and d3 is null.
                _receiverWindow = new ADXOlReceiverWindow(this, "ADXOlReceiverWindowCaption", d1, d2,
                    null, d3, d4);
                _outlookHook = new ADXOLHook();
                RegisterMessages();
                ADXOlFormsManager.State.isAddinInitialize = true;
                if (OutlookUtils.ExplorersCount(OutlookApplication) == 0)
                {
                }
                // OnInitialize subscribers run after the receiver and messages exist but before
                // the watch engine, folders and Outlook sinks are set up.
                if (componentInitialize != null)
                    componentInitialize();
                // Must follow receiver creation, because ReceiverWindowHandle is zero until then
                // and the engine is given the handle only at construction.
                _watchEngine = new WatchEngine(ReceiverWindowHandle);
                Globals.SaveHTMLFile(Globals.HTMLFileFullName(AddinModule));
                InitDefaultFolders();
                // ConnectOutlookEvents sets outlookVersion, which AddExplorerWindowsForSearching
                // switches on, and creates explorersEvents, which the registration loop below
                // uses.
                ConnectOutlookEvents();
                // Puts back web view settings stored earlier before this session stores any new
                // ones.
                RestoreWebViewFolderSettings();
                // When any enabled explorer item uses a web view, every store's folders are walked
                // to install the HTML page.
                if (HasWebViewPane)
                {
                    object ExplorerObj = OutlookUtils.GetActiveExplorer(OutlookAppObj);
                    ADXOlExplorerArguments ExplorerArgs = null;
                    try
                    {
                        ProcessRootFoldersWebViewPane(ExplorerObj);
                        ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.Initialize);
                        // The current folder is refreshed so the active explorer reloads it,
                        // unless a web view load has already been reported.
                        if (!ADXOlFormsManager.State.WasWebViewLoad)
                            RefreshCurrentFolder(ExplorerArgs);

                    }
                    finally
                    {
                        if (ExplorerArgs != null)
                            ExplorerArgs.Dispose();
                        if (ExplorerObj != null)
                        {
                            Marshal.ReleaseComObject(ExplorerObj);
                            ExplorerObj = null;
                        }
                    }    
                }
                // Registers each explorer already open and, unless a web view load has been seen,
                // shows the forms of every matching grid or pane item and sets up its pane
                // watchers.
                object explorers = OutlookUtils.GetExplorers(OutlookApplication);
                int Count = OutlookUtils.ExplorersCount(OutlookApplication);
                try
                {// MS Outlook Explorers count starts from 1
                    for (int Item = 1; Item <= Count; Item++)
                    {
                        object explorerObj = explorers.GetType().InvokeMember(
                            "Item", BindingFlags.GetProperty, null, explorers, new object[] { Item });
                        ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(
                            this, explorerObj, ADXOlCodeContext.Initialize);

                        // Registration happens even when form showing is skipped.
                        explorersEvents.RegisterExplorer(explorerObj);
                        if (!ADXOlFormsManager.State.WasWebViewLoad)
                        {
                            try
                            {
                                try
                                {
                                    // Drawing in the explorer window is suppressed while its forms
                                    // are shown, and zero in the finally block releases it.
                                    WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
                                    for (int i = 0; i < Items.Count; i++)
                                        if (Items[i].CorrespondExplorerContext(ExplorerArgs))
                                            if (Items[i].IsSuperGridLayout || Items[i].IsReadingPaneLayout ||
                                                Items[i].IsNavigationPaneLayout || Items[i].IsOutlookBarLayout ||
                                                Items[i].IsTodoBarLayout)
                                                DoShowExplorerForm(Items[i], ExplorerArgs);
                                }
                                finally
                                {
                                    WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
                                }
                                AddExplorerWindowsForSearching(ExplorerArgs);
                            }
                            finally
                            {
                                ExplorerArgs.Dispose();
                                if (explorerObj != null) explorerObj = null;
                            }
                        }
                    }
                }
                finally
                {
                    if (explorers != null)
                        Marshal.ReleaseComObject(explorers);
                }
                // Started last, after all startup watch objects have been added.
                _watchEngine.Start();
            }
            catch (Exception E)
            {
                ADXExceptionManager.DoError(E, this,
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Runs even when startup threw, so from now on the pane show handlers stop
                // returning early.
                ADXOlFormsManager.State.isAddinInitialize = false;
                ADXOlFormsManager.State.WasAddinInitialize = true;
            }
		}
		/// <summary>
		/// Shows one item's form in an explorer. The item fills the window properties and
		/// ReceiverHandle is set afterwards, so it always names this manager's receiver. A window
		/// handle of zero or less skips everything. The target window is asked for its subclass
		/// type; an answer of 202 shows an unsupported-add-in message instead of the form.
		/// Otherwise the form already made for this explorer is reused, or the item supplies one
		/// through GetForm, and it is initialized and shown only while not visible, so repeated
		/// show notices leave a visible form alone.
		/// </summary>
		private void DoShowExplorerForm(ADXOlFormsCollectionItem Item, ADXOlExplorerArguments ExplorerArgs)
		{
			AppWindowProperty appProp = new AppWindowProperty();
			Item.SetExplorerAppWindowProperty(ExplorerArgs, ref appProp);
            appProp.ReceiverHandle = this.ReceiverWindowHandle;
			if ((int) appProp.WindowHandle > 0)
			{
				int MsgResult = (int) WindowsAPI.SendMessage(appProp.WindowHandle, Globals.msgGetTypeSublass, IntPtr.Zero, IntPtr.Zero);
				if (MsgResult == 202) // VCL -1
					MessageBox.Show("ADX Extensions for Outlook: The current version does not support work with Delphi(VCL) add-ins.", "ADX Extensions");
				else
				if ( (int) appProp.WindowHandle > 0)
				{
					ADXOlForm frm = Item.FindExplorerForm(ExplorerArgs);
					if (frm == null)
						frm = Item.GetForm();
					if ( (frm != null) && (frm.Visible== false))
					{
						frm.InitializeForm(ExplorerArgs);
						frm.AdxOlShow(appProp);//ExplorerShow
					}
				}
			}
		}
		/// <summary>
		/// Inspector counterpart of DoShowExplorerForm; here ReceiverHandle is set before the item
		/// fills the properties, so the item's values take precedence. For Word mail inspectors an
		/// emulate window is created on first show, after recording the target window on the
		/// inspector events. When that creation reports a new window through isNewWindowForHide,
		/// the watch engine gets resize control of it, paired with the host and the returned
		/// receiver handle. The emulate window handle is then handed to the form. A Word mail
		/// inspector must be registered.
		/// </summary>
		private void DoShowInspectorForm(ADXOlFormsCollectionItem Item, ADXOlInspectorArguments InspectorArgs)
		{
			AppWindowProperty appProp = new AppWindowProperty();
			appProp.ReceiverHandle = this.ReceiverWindowHandle;
			Item.SetInspectorAppWindowProperty(InspectorArgs, ref appProp);

			if ((int) appProp.WindowHandle > 0)
			{
				int MsgResult = (int) WindowsAPI.SendMessage(appProp.WindowHandle, Globals.msgGetTypeSublass, IntPtr.Zero, IntPtr.Zero);
				if (MsgResult == 202) // VCL -1
					MessageBox.Show("ADX Extensions for Outlook: The current version does not support work with Delphi(VCL) add-ins.", "ADX Extensions .NET");
				else
				{
					if (InspectorArgs.IsWordMail)
					{
						OlInspectorEvents_BaseLogic inspectorEvents = null;
						GetRegisterInspectorEvents(InspectorArgs.InspectorWindowHandle, ref inspectorEvents);
						IntPtr receiverHandle = IntPtr.Zero;
						bool isNewWindowForHide = false;
						if (inspectorEvents.emulateWindowHandle == IntPtr.Zero)
						{ //Create ReceiverWindow
							inspectorEvents.windowHandle = appProp.WindowHandle;

							inspectorEvents.DoEmulateWindowHandle(ref receiverHandle, ref isNewWindowForHide);
						}
						if (isNewWindowForHide)
						{//Create WatchObject
							WindowControl wnd = new WindowControl();
							wnd.HostHandle = InspectorArgs.InspectorWindowHandle;
							wnd.ReceiverHandle = receiverHandle;
							wnd.WindowHandle = appProp.WindowHandle;
							_watchEngine.AddWindowForResizeControl(wnd);
						}
						appProp.EmulateWindowHandle = inspectorEvents.emulateWindowHandle;
					}
					if ( (int) appProp.WindowHandle > 0)
					{
						ADXOlForm frm = Item.FindInspectorForm(InspectorArgs);
						if (frm == null)
							frm = Item.GetForm();
						if ( (frm != null) && (frm.Visible== false))
						{
							frm.InitializeForm(InspectorArgs);
							frm.AdxOlShow(appProp);
						}
					}
					else
						MessageBox.Show("DoShowInspectorForm:  Window not found. ");
				}
			}
		}
		/// <summary>
		/// Shows a hidden inspector form through DoShowInspectorForm with the NewInspector context;
		/// visible forms and explorer forms are left alone.
		/// </summary>
		internal void TryShowInInspector(ADXOlForm Form, object InspectorObj, IntPtr InspectorWindowHandle)
		{
			if (! Form.Visible)
				if (Form.IsInspectorForm)
				{
					using (ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, InspectorObj, InspectorWindowHandle, ADXOlCodeContext.NewInspector))
					DoShowInspectorForm(Form.Item,InspectorArgs);
				}
		}
		/// <summary>
		/// Shows a hidden explorer form through DoShowExplorerForm with the NewExplorer context;
		/// visible forms and inspector forms are left alone.
		/// </summary>
		internal void TryShowInExplorer(ADXOlForm Form, object ExplorerObj, IntPtr ExplorerWindowHandle)
		{
			if (! Form.Visible)
				if (Form.IsExplorerForm)
				{
					using (ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.NewExplorer))
					DoShowExplorerForm(Form.Item, ExplorerArgs);
				}
		}
		private void DoAddinFinalize(object sender, EventArgs e)
		{
		}
		private void DoPreparationDisableAddinInCOMAddinsDialog()
		{
            RestoreWebViewFolderSettings();
		    RefreshCurrentFolderForAllExplorers();
		}
		/// <summary>
		/// Shutdown sequence. While explorers are still open, stored web view settings are restored
		/// and each explorer's folder refreshed so it redisplays with them. The watch engine is
		/// then stopped before forms are hidden and deleted, folders released, settings restored
		/// again (a no-op once the registry key is gone), files deleted and all sinks disconnected.
		/// isShutdown guards the folder and view handlers during the refreshes and is cleared in
		/// finally.
		/// </summary>
		private void DoAddinBeginShutdown(object sender, EventArgs e)
		{
			ADXOlFormsManager.State.isShutdown = true;
            try
            {
                if (OutlookUtils.ExplorersCount(OutlookApplication) > 0)
                    DoPreparationDisableAddinInCOMAddinsDialog();
                StopWatchEngine();
                HideAllForms();
                DeleteAllForms();
                ReleaseDefaultFolders();
                RestoreWebViewFolderSettings();
                FreeExistentInspectors();
                FreeExistentExplorers();
                Globals.DeleteHTMLFile(Globals.HTMLFileFullName(AddinModule));
                Globals.DeleteHTMLRootDir(Globals.HTMLFileRootDir(AddinModule));

                DisconnectOutlookEvents();
                DisconnectAddinModuleEvents();

                if (items != null)
                {
                    items.Dispose();
                    items = null;
                }
                ReleaseCallingAssembly();
            }
            finally
            {
                ADXOlFormsManager.State.isShutdown = false;
                // Dispose runs FinalizeClass, whose repeated steps find their fields already null;
                // the receiver window and hook are disposed there.
                this.Dispose();
            }
		}



		internal string HostVersion
		{
			get
			{
				return hostVersion;
			}
		}
		/// <summary>
		/// vUnknown until ConnectOutlookEvents has run.
		/// </summary>
		internal ADXOutlookVersion OutlookVersion
		{
			get
			{
				return outlookVersion;
			}
		}
		internal void ReleaseOwner()
		{
			owner = null;
		}
		[DefaultValue(0), Browsable(false)]
		internal int UpdateCounter
		{
			get
			{
				return updateCounter;
			}
			set
			{
				updateCounter = value;
			}
		}
		internal IntPtr WordThreadID
		{
			get
			{
				return wordThreadID;
			}
		}
		internal void SetWordThreadID(IntPtr ThreadID)
		{
			wordThreadID = ThreadID;
		}
		/// <summary>
		/// Both overloads return false before ConnectOutlookEvents has created the explorers sink;
		/// this one also rejects a zero handle.
		/// </summary>
		internal bool IsRegisterExplorer(IntPtr ExplorerWindowHandle)
		{
			if (ExplorerWindowHandle == IntPtr.Zero)
				return false;
			if (explorersEvents == null)
				return false;
			for (int Item = 0; Item < explorersEvents.ExplorerList.Count; Item++)
				if ((explorersEvents.ExplorerList[Item] as OlExplorerEvents_BaseLogic).ExplorerWindowHandle == ExplorerWindowHandle)
					return true; 
			return false;
		}
		internal bool IsRegisterExplorer(object ExplorerObj)
		{
			if (ExplorerObj == null)
				return false;
			if (explorersEvents == null)
				return false; 
			return explorersEvents.ExistsInListAtObj(ExplorerObj);
		}
		/// <summary>
		/// Handles a new explorer: pane watchers are added for its window first. On v2007 its forms
		/// are shown at once. On other versions OutlookNewExplorerJustNowOccured is set, so the
		/// next before-folder-switch does nothing and the next folder switch skips its hide pass
		/// and only shows. Errors are reported, and isNewExplorerRunning is cleared in finally.
		/// </summary>
		internal void DoExplorerNew(ADXOlExplorerArguments ExplorerArgs)
		{
			try
			{
				ADXOlFormsManager.State.isNewExplorerRunning = true;
				try
				{
					AddExplorerWindowsForSearching(ExplorerArgs);

					ADXOlFormsManager.State.OutlookNewExplorerJustNowOccured = !(OutlookVersion == ADXOutlookVersion.v2007);

					if (OutlookVersion == ADXOutlookVersion.v2007) //for show the Form,   //Issue: less events for Outlook 2007
						for (int Item = 0; Item < Items.Count; Item++)
							if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
								if (Items[Item].IsSuperGridLayout || Items[Item].IsReadingPaneLayout ||
									Items[Item].IsNavigationPaneLayout ||
									Items[Item].IsOutlookBarLayout ||
									Items[Item].IsTodoBarLayout)
									DoShowExplorerForm(Items[Item], ExplorerArgs);
					if (ADXOlFormsManager.State.WasAddinInitialize)
					{
					}
				}
				catch(Exception E)
				{
					ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			finally
			{
				ADXOlFormsManager.State.isNewExplorerRunning = false;
			}
		}
		/// <summary>
		/// Raises the selection change on every visible form of every item, whatever window it is
		/// in; null slots in formInstances are skipped. Ignored during a folder refresh.
		/// </summary>
		internal void DoExplorerSelectionChange(ADXOlExplorerArguments ExplorerArgs)
		{
			if (ADXOlFormsManager.State.isRefreshingFolder)
				return;
			for (int Item = 0; Item < Items.Count; Item++)
			{
				int c = ((ADXOlFormsCollectionItem) Items[Item]).formInstances.Count;
				for (int i = 0; i < c; i++)
					if (Items[Item].formInstances[i] != null)
					{
						ADXOlForm frm = (ADXOlForm) Items[Item].formInstances[i];
						if (((frm.outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle) && (frm.Visible == true)) || 
							frm.Visible == true)
							frm.RaiseADXSelectionChange(this);
					}
			}
		}
		internal void DoInspectorActivate(ADXOlInspectorArguments InspectorArgs)
		{
		}
		internal void DoInspectorNew(ADXOlInspectorArguments InspectorArgs)
		{
		}
		internal void DoWindowInspectorClose(IntPtr InspectorWindowHandle)
		{
			ProcessInspectorClose(InspectorWindowHandle);
		}
		internal void DoWindowInspectorHide(IntPtr InspectorWindowHandle)
		{
			ProcessInspectorClose(InspectorWindowHandle);
		}
		internal bool IsExplorerForm
		{
			get 
			{
				return _isExplorerForm;
			}
		}
		internal bool IsInspectorForm
		{
			get 
			{
				return _isInspectorForm;
			}
		}
		/// <summary>
		/// Re-shows a hidden form in the window recorded in its outlookWindowHandle, looked up
		/// among registered explorers for explorer forms and registered inspectors for inspector
		/// forms; when no registered window has that handle nothing happens.
		/// </summary>
		internal void TryShow(ADXOlForm form)
		{
			if (form.IsExplorerForm)
			{
				object obj = null;
				GetRegisterExplorer(form.outlookWindowHandle, ref obj);
				try
				{
					if (obj != null)
						TryShowInExplorer(form, obj, form.outlookWindowHandle);
				}
				finally
				{
					if (obj != null) obj = null;
				}
			}
			if (form.IsInspectorForm)
			{
				object obj = null;
				GetRegisterOutlookInspector(form.outlookWindowHandle, ref obj);
				try
				{
					if (obj != null)
						TryShowInInspector(form, obj, form.outlookWindowHandle);
				}
				finally
				{
					if (obj != null) obj = null;
				}
			}
		}
		internal void ProcessAllInspectorClose()
		{
			for (int Item = 0; Item < inspectorsEvents.InspectorList.Count; Item++)
			{
				IntPtr InspectorWindowHandle = (inspectorsEvents.InspectorList[Item] as OlInspectorEvents_BaseLogic).InspectorWindowHandle;
				if (InspectorWindowHandle != IntPtr.Zero)
					ProcessInspectorClose(InspectorWindowHandle);
			}
		}
		internal void ProcessInspectorClose(IntPtr InspectorWindowHandle)
		{
		}
		internal void DeleteFormsForAbsentInspectors()
		{
			for (int Item = 0; Item < Items.Count; Item++)
				Items[Item].DeleteFormsForAbsentInspectors();
		}
		internal void RestoreDataForExistentInspectors()
		{
		}
		internal void DoInspectorClose(ADXOlInspectorArguments InspectorArgs)
		{
        }



        /// <summary>
        /// Decides from the current explorer count whether an explorer close means Outlook is
        /// closing. v2000 treats one or fewer as closing, while v2002, v2003 and v2007 need zero;
        /// for example, on v2000 a count of 2 gives false and 1 gives true. An unknown version
        /// counts as closing, which sends DoExplorerClose into the full teardown.
        /// </summary>
        internal bool isClosingOutlookOnExplorerClose
        {
            get
            {
                switch (OutlookVersion)
                {
                    case ADXOutlookVersion.v2000:
                        return OutlookUtils.ExplorersCount(OutlookApplication) <= 1;
                    case ADXOutlookVersion.v2002:
                        return OutlookUtils.ExplorersCount(OutlookApplication) == 0;
                    case ADXOutlookVersion.v2003:
                    case ADXOutlookVersion.v2007:
                        return OutlookUtils.ExplorersCount(OutlookApplication) == 0;
                    default:
                        return true;
                }
            }
        }
		/// <summary>
		/// Raises OnExplorerActivate with this manager as sender, not the sender it received.
		/// </summary>
		internal void DoExplorerActivate(object sender)
		{
			if (explorerActivate != null)
				explorerActivate(this);
		}
		internal void FreeExistentInspectors()
		{
		}
		internal void FreeExistentExplorers()
		{
		}
		/// <summary>
		/// Explorer close. isExplorerCloseRunning suppresses pane hide and move notices for the
		/// duration. Under WatchEngine.LockObject either everything is torn down, when
		/// isClosingOutlookOnExplorerClose is true, or only this explorer's forms are deleted.
		/// StopWatchEngine takes the same lock again, which does not block because a C# lock is
		/// re-entrant on the owning thread.
		/// </summary>
		internal void DoExplorerClose(ADXOlExplorerArguments ExplorerArgs)
		{
			try
			{
				ADXOlFormsManager.State.isExplorerCloseRunning = true;
				try
				{
					lock (WatchEngine.LockObject)
					{
						if (this.isClosingOutlookOnExplorerClose)
						{
							StopWatchEngine();
							HideAllForms();
							DeleteAllForms();
							ReleaseDefaultFolders();
							RestoreWebViewFolderSettings();
							FreeExistentInspectors();
							FreeExistentExplorers();
						}
						else
							DeleteExplorerForms(ExplorerArgs);
					}
				}
				catch(Exception E)
				{
					ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			finally
			{
				ADXOlFormsManager.State.isExplorerCloseRunning = false;
			}
		}
		/// <summary>
		/// Hides grid forms of every item before a view change, without a context check, and marks
		/// that a before-view-switch occurred so DoExplorerViewSwitch will act; the mark is not set
		/// when returning early during shutdown or a refresh.
		/// </summary>
		internal void DoExplorerBeforeViewSwitch(ADXOlExplorerArguments ExplorerArgs)
		{
			if (ADXOlFormsManager.State.isShutdown || ADXOlFormsManager.State.isRefreshingFolder)
				return;
			try
			{
				for (int Item = 0; Item < Items.Count; Item++)
						if (Items[Item].IsSuperGridLayout)
							Items[Item].HideExplorerForms(ExplorerArgs);
			}
			finally
			{
				ADXOlFormsManager.State.BeforeViewSwitchJustNowOccured = true;
			}
		}
		/// <summary>
		/// Prepares a folder switch. Unless a new explorer was just opened, it hides the current
		/// explorer's grid, web view pane and reading pane forms and the pane forms that do not fit
		/// the destination folder, with drawing suppressed. It then raises ADXBeforeFolderSwitch
		/// and ADXBeforeFolderSwitchEx and prepares the destination's web view. The finally block
		/// marks the next DoExplorerViewSwitch to be skipped; errors are reported, not rethrown.
		/// </summary>
		internal void DoExplorerBeforeFolderSwitch(ADXOlExplorerArguments ExplorerArgs, ADXOlExplorerArguments NewFolderExplorerArgs)
		{
			if (ADXOlFormsManager.State.isShutdown || ADXOlFormsManager.State.isRefreshingFolder)
				return;
			try
			{
				try
				{
					if (!ADXOlFormsManager.State.OutlookNewExplorerJustNowOccured)  // Mirror works incorrectly by ViewSwitch
					{
						try
						{
							WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
							for (int Item = 0; Item < Items.Count; Item++)
							{
								if (Items[Item].IsSuperGridLayout || Items[Item].IsWebViewPaneLayout ||
									Items[Item].IsReadingPaneLayout)
									Items[Item].HideExplorerForms(ExplorerArgs);
								// Pane items are judged against the destination folder: forms of
								// an item that will not apply there are hidden now, while forms
								// that will apply stay visible across the switch.
								if (Items[Item].IsNavigationPaneLayout || Items[Item].IsReadingPaneLayout ||
									Items[Item].IsOutlookBarLayout || Items[Item].IsTodoBarLayout)
									if (!(Items[Item].CorrespondExplorerContext(NewFolderExplorerArgs)))
										Items[Item].HideExplorerForms(NewFolderExplorerArgs);
							}
						}
						finally
						{
							WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
						}
						if (beforeFolderSwitch != null)
						{
							ADXOlFormsCollectionItem DstItem = ADXOlCompatibilityVersion1.FindItemByFolder(this, NewFolderExplorerArgs.FolderObj);
							ADXOlFormsCollectionItem SrcItem = ADXOlCompatibilityVersion1.FindItemByFolder(this, ExplorerArgs.FolderObj);
							beforeFolderSwitch(ExplorerArgs.ExplorerObj, SrcItem, ExplorerArgs.FolderObj, DstItem, NewFolderExplorerArgs.FolderObj);
						}
						if (beforeFolderSwitchEx != null)
						{
							using (BeforeFolderSwitchExEventArgs args = new BeforeFolderSwitchExEventArgs(ExplorerArgs.FolderObj, NewFolderExplorerArgs.FolderObj))
							{
								beforeFolderSwitchEx(this, args);
							}
						}
                        // Stores and replaces the destination folder's web view only when a
                        // matching item uses the web view pane layout.
                        ProcessFolderWebViewPane(NewFolderExplorerArgs.ExplorerObj, NewFolderExplorerArgs.FolderObj);
					}
				}
				catch(Exception E)
				{
					ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

			}
			finally
			{
				ADXOlFormsManager.State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = true;
			}

		}
		/// <summary>
		/// Rebuilds grid forms after a view change, only when DoExplorerBeforeViewSwitch ran first.
		/// If a folder switch left the skip mark, the mark is consumed and nothing else happens.
		/// Otherwise non-cached grid forms of every item are deleted and the rest hidden, then grid
		/// forms of matching items are shown. The before-view flag is cleared in finally in every
		/// case.
		/// </summary>
		internal void DoExplorerViewSwitch(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!ADXOlFormsManager.State.BeforeViewSwitchJustNowOccured)
				return;
			try
			{
				try
				{
					if (ADXOlFormsManager.State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch)
					{// BeforeFolderSwitch<->ViewSwitch omitted in Outlook 2003
						ADXOlFormsManager.State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
						return;
					}
					for (int Item = 0; Item < Items.Count; Item++)
						if (Items[Item].IsSuperGridLayout)
						{
							Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
							Items[Item].HideExplorerForms(ExplorerArgs);
						}
					for (int Item = 0; Item < Items.Count; Item++)
						if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
							if (Items[Item].IsSuperGridLayout)
								DoShowExplorerForm(Items[Item], ExplorerArgs);
				}
				catch(Exception E)
				{
					ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			finally
			{
				ADXOlFormsManager.State.BeforeViewSwitchJustNowOccured = false;
			}
		}
		internal void ProcessRedirectForAllInspectors()
		{
			OlInspectorEvents_BaseLogic inspectorEvents = null;
			for (int Item = 0; Item < inspectorsEvents.InspectorList.Count; Item++)
			{
				inspectorEvents = (inspectorsEvents.InspectorList[Item] as OlInspectorEvents_BaseLogic);
				ProcessNewInspector(inspectorEvents.inspectorObj, inspectorEvents.InspectorWindowHandle);
			}
		}
		internal void ProcessFolderSubPaneForAllExplorers()
		{
		}
		/// <summary>
		/// Folder switch. The folder's own web view state is read first, and grid forms are shown
		/// only when it has none. Unless a new explorer was just opened, a hide pass deletes
		/// non-cached forms and hides grid, web view pane and non-matching pane forms.
		/// ADXFolderSwitch may then cancel all showing by clearing ShowForm; otherwise matching
		/// forms are shown with drawing suppressed and ADXFolderSwitchEx is raised.
		/// </summary>
		internal void DoExplorerFolderSwitch(ADXOlExplorerArguments ExplorerArgs)
		{
			if (ADXOlFormsManager.State.isShutdown || ADXOlFormsManager.State.isRefreshingFolder)
				return;
			try
			{
				// Starts as true and falls back to true when the property cannot be read, so in
				// that case grid forms are not shown.
				bool isFolderHasInternalWebView = true;
				try
				{
					isFolderHasInternalWebView = OutlookUtils.GetWebViewOn(ExplorerArgs.FolderObj);
				}
				catch
				{
					/* 2007 Issues: Read-only MAPI properties */
					isFolderHasInternalWebView = true;
				}
				if (isFolderHasInternalWebView)
				{
				}
				if (!ADXOlFormsManager.State.OutlookNewExplorerJustNowOccured)  //Issue: Outlook 2007 by call from STA thread: "Cannot allocate memory".
				{
					try
					{
						WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
						//Hide all non-correspond context forms
						for (int Item = 0; Item < Items.Count; Item++)
						{
							// Every item loses its non-cached forms, whether or not it matches the
							// new folder.
							Items[Item].DeleteNotCachedExplorerForms(ExplorerArgs);
							if (Items[Item].IsSuperGridLayout || Items[Item].IsWebViewPaneLayout)
								Items[Item].HideExplorerForms(ExplorerArgs);
							if (Items[Item].IsNavigationPaneLayout || Items[Item].IsReadingPaneLayout ||
								Items[Item].IsOutlookBarLayout || Items[Item].IsTodoBarLayout ||
								Items[Item].IsReadingPaneLayout
								)
								Items[Item].HideNotCorrespondedExplorerForms(ExplorerArgs);
						}
					}
					finally
					{
						WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
					}
				}
				if (folderSwitch != null)
				{
					ADXOlFormsCollectionItem Item = ADXOlCompatibilityVersion1.FindItemByFolder(this, ExplorerArgs.FolderObj);
					FolderSwitchEventArgs args = new FolderSwitchEventArgs(ExplorerArgs.ExplorerObj, Item, ExplorerArgs.FolderObj);
					folderSwitch(this, args);
					// Returning here still runs the finally block, so both one-shot flags are
					// cleared even when a subscriber cancels.
					if (!args.ShowForm)
						return;
				}
				try
				{
					// Drawing is suppressed again for the show pass and released in finally.
					WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
					//Show correspond forms
					for (int Item = 0; Item < Items.Count; Item++)
						if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
							if ( (Items[Item].IsSuperGridLayout && !isFolderHasInternalWebView) ||
								Items[Item].IsNavigationPaneLayout || Items[Item].IsOutlookBarLayout ||
								Items[Item].IsTodoBarLayout || Items[Item].IsReadingPaneLayout ||
								Items[Item].IsWebViewPaneLayout )
								DoShowExplorerForm(Items[Item], ExplorerArgs);
				}
				finally
				{
					WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
				}
				if (folderSwitchEx != null)
				{
					using (FolderSwitchExEventArgs args = new FolderSwitchExEventArgs(ExplorerArgs.ExplorerObj, ExplorerArgs.FolderObj))
					{
						folderSwitchEx(this, args);
					}
				}
			}
			finally
			{
				// Clearing here means the new-explorer and skip-view-switch marks each affect only
				// the folder switch that follows them.
				ADXOlFormsManager.State.OutlookNewExplorerJustNowOccured = false;
				ADXOlFormsManager.State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
			}
		}


		/// <summary>
		/// Forwarders to the Do* lifecycle methods.
		/// </summary>
		private void AddinInitialize(object sender, EventArgs e)
		{
			DoAddinInitialize(sender, e);
		}
		private void AddinStartupComplete(object sender, EventArgs e)
		{
			DoAddinStartupComplete(sender, e);
		}
		private void AddinFinalize(object sender, EventArgs e)
		{
			DoAddinFinalize(sender, e);
		}
		private void AddinBeginShutdown(object sender, EventArgs e)
		{
			DoAddinBeginShutdown(sender, e);
		}
		/// <summary>
		/// Handles Synchronize extension events. Only the web view load key is used: the value is
		/// an object array whose first element is the container window handle as int and whose
		/// second is a Size. The active explorer is passed to DoWebViewLoad and released
		/// afterwards. Other keys are ignored, and every call is dropped while NotifyAddins is
		/// broadcasting.
		/// </summary>
		private void Synchronize(string key, object value)
		{
			if (ADXOlFormsManager.State.isNotifyAddin)
				return;
			if (Globals.CompareADXStrings(key, Globals.WebViewLoadFlag))
			{
				object[] values = (object[]) value;
				int ContainerHandle = (int) values.GetValue(0);
				Size SizeContainer = (Size) values.GetValue(1);
				object ExplorerObj = OutlookUtils.GetActiveExplorer(OutlookAppObj);
				try
				{
					using (ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.FolderEvent))
					{
						DoWebViewLoad(ExplorerArgs, ContainerHandle);
					}
				}
				finally
				{
					if (ExplorerObj != null)
						Marshal.ReleaseComObject(ExplorerObj);
				}
			}
		}
		/// <summary>
		/// Shows the web view forms of matching items in the explorer. WasWebViewLoad is set before
		/// the shutdown and refresh checks, so even a load ignored for those reasons counts as
		/// having happened.
		/// </summary>
		private void DoWebViewLoad(ADXOlExplorerArguments ExplorerArgs, int ContainerHandle)
		{
			ADXOlFormsManager.State.WasWebViewLoad = true;
			if (ADXOlFormsManager.State.isShutdown)
				return;
			if (ADXOlFormsManager.State.isRefreshingFolder)
				return;
			if (!IsRegisterExplorer(ExplorerArgs.ExplorerWindowHandle))
			{
			}
			for (int Item = 0; Item < Items.Count; Item++)
				if (Items[Item].CorrespondExplorerContext(ExplorerArgs))
					if (Items[Item].IsWebView)
						DoShowExplorerForm(Items[Item], ExplorerArgs);
		}
		/// <summary>
		/// Passes the arguments to ADXBeforeFormInstanceCreate subscribers when there are any.
		/// </summary>
		internal void RaiseADXBeforeFormInstanceCreate(BeforeFormInstanceCreateEventArgs args)
		{
			if (beforeFormInstanceCreate != null)
				beforeFormInstanceCreate(this, args);
		}
		private void ProcessForm(ADXOlForm FolderForm, IntPtr ContainerHandle, Size SizeContainer)
		{
			try
			{
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		private void SetCallingAssembly(System.Reflection.Assembly assembly)
		{
			callingAssembly = assembly;
		}
		private void ReleaseCallingAssembly()
		{
			callingAssembly = null;
		}



		[DescriptionAttribute("Returns the add-in module"), Browsable(false)]
		public object AddinModule
		{
			get
			{
				return owner;
			}
		}
		/// <summary>
		/// Binds the manager to its add-in module at run time. The module's base type must be named
		/// ADXAddinModule, ADXOutlookModule or ADXOutlookAddin, otherwise the call returns
		/// silently. The calling assembly is recorded for CreateForm, AddinName is read and the
		/// manager advises itself on the module's connection point. A second call on a bound
		/// manager throws internally and is reported, keeping the first owner; because the assembly
		/// is recorded before that check, it is still replaced. Does nothing in design mode.
		/// </summary>
		public void SetOwner(object AddinModule)
		{
			try
			{
				if (!base.DesignMode)
				{
					string addinModuleBase = string.Empty;
					try
					{
						addinModuleBase = AddinModule.GetType().BaseType.Name;
					}
					catch
					{
						addinModuleBase = string.Empty;
					}
					if (!Globals.CompareADXStrings(addinModuleBase, "ADXAddinModule") && !Globals.CompareADXStrings(addinModuleBase, "ADXOutlookModule") && !Globals.CompareADXStrings(addinModuleBase, "ADXOutlookAddin"))
						return;
					// GetCallingAssembly names the assembly of the method that called SetOwner,
					// which is where CreateForm later looks up form classes.
					SetCallingAssembly(System.Reflection.Assembly.GetCallingAssembly());
				
					if (owner == null) 
					{
						owner = AddinModule;
						addinModuleName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, null, AddinModule, new object[]{}));
						if (owner == null)
							throw new Exception("Can not initialize owner to null");
						ConnectAddinModuleEvents();
					}
					else
						throw new Exception("Effort set initialized owner");
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Looked up afresh on each access through reflection on the owner: null without an owner
		/// or when HostType is anything but 4, otherwise the owner's HostApplication.
		/// </summary>
		internal object OutlookApplication
		{
			get
			{
				if (AddinModule == null)
					return null;
				int hostType = Convert.ToInt32(owner.GetType().InvokeMember("HostType", BindingFlags.GetProperty, null, owner, new object[]{}));
				if (hostType != 4)
					return null;
				return owner.GetType().InvokeMember("HostApplication", BindingFlags.GetProperty, null, owner, new object[]{});
			}
		}
		internal bool IsLockUpdates
		{
			get
			{
				return isLockUpdates;
			}
		}
		/// <summary>
		/// Only sets the flag exposed by IsLockUpdates; UnlockUpdates clears it.
		/// </summary>
		[Browsable(false), DescriptionAttribute("")]
		public void LockUpdates()
		{
			isLockUpdates = true;
		}
		[Browsable(false), DescriptionAttribute("")]
		public void UnlockUpdates()
		{
			isLockUpdates = false;
		}
		[DescriptionAttribute("Returns a reference to the Outlook.Application"), Browsable(false)]
		public object OutlookAppObj
		{
			get
			{
				return OutlookApplication;
			}
		}
		[DescriptionAttribute("Returns a reference to the form created for the active Explorer and the active folder. Returns null if the form was not created."), Browsable(false)]
		public ADXOlForm CurrentForm
		{
			get
			{
				return null;
			}
		}

		//items collection
		private ADXOlFormsCollection items = null;

		/// <summary>
		/// Serialized by the designer as content, so the collection's items are written out rather
		/// than the property value.
		/// </summary>
		[DescriptionAttribute("Collection of Outlook folder forms"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXOlFormsCollection Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

        /// <summary>
        /// Accessors marked Synchronized lock the manager instance, so adds and removes on one
        /// manager do not interleave; every event below follows the same pattern.
        /// </summary>
        internal event ADXOlFormsManager.ExplorerActivate_EventHandler OnExplorerActivate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                explorerActivate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                explorerActivate -= value;
            }
        }
		[DescriptionAttribute("Is fired before folder switch."), CategoryAttribute("ObroVik")]
		public event BeforeFolderSwitch_EventHandler ADXBeforeFolderSwitch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                beforeFolderSwitch += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                beforeFolderSwitch -= value;
            }
        }
		[DescriptionAttribute("Is fired before folder switch."), CategoryAttribute("ObroVik")]
		public event BeforeFolderSwitchEx_EventHandler ADXBeforeFolderSwitchEx
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                beforeFolderSwitchEx += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                beforeFolderSwitchEx -= value;
            }
        }
		[DescriptionAttribute("Is fired when folder switch occurs. Set ShowForm to False to prevent any ADXOlForm showing and prevent ADXFolderSwitch to fire."), CategoryAttribute("ObroVik")]
		public event FolderSwitch_EventHandler ADXFolderSwitch
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                folderSwitch += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                folderSwitch -= value;
            }
        }
		[DescriptionAttribute("Is fired when folder switch occurs. "), CategoryAttribute("ObroVik")]
		public event FolderSwitchEx_EventHandler ADXFolderSwitchEx
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                folderSwitchEx += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                folderSwitchEx -= value;
            }
        }
		[DescriptionAttribute("Is fired before Forms Manager is initialized."), CategoryAttribute("ObroVik")]
		public event OnComponentInitialize_EventHandler OnInitialize
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                componentInitialize += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                componentInitialize -= value;
            }
        }
		[DescriptionAttribute("Is fired on Outlook.NewInspector Event."), CategoryAttribute("ObroVik")]
		public event NewInspector_EventHandler ADXNewInspector
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                newInspector += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                newInspector -= value;
            }
        }
		[DescriptionAttribute("Is fired before a form instance creating."), CategoryAttribute("ObroVik")]
		public event BeforeFormInstanceCreate_EventHandler ADXBeforeFormInstanceCreate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                beforeFormInstanceCreate += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                beforeFormInstanceCreate -= value;
            }
        }

		[DescriptionAttribute("Is fired after the Navigation Pane becomes hidden."), CategoryAttribute("ObroVik")]
		public event NavigationPaneHide_EventHandler ADXNavigationPaneHide
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                navigationPaneHide += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                navigationPaneHide -= value;
            }
        }

		[DescriptionAttribute("Is fired after the Navigation Pane shows up but before showing any ADXOlForm."), CategoryAttribute("ObroVik")]
		public event NavigationPaneShow_EventHandler ADXNavigationPaneShow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                navigationPaneShow += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                navigationPaneShow -= value;
            }
        }

		[DescriptionAttribute("Is fired after the Reading Pane becomes hidden."), CategoryAttribute("ObroVik")]
		public event ReadingPaneHide_EventHandler ADXReadingPaneHide
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                readingPaneHide += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                readingPaneHide -= value;
            }
        }

		[DescriptionAttribute("Is fired after the Reading Pane shows up but before showing any ADXOlForm."), CategoryAttribute("ObroVik")]
		public event ReadingPaneShow_EventHandler ADXReadingPaneShow
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                readingPaneShow += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                readingPaneShow -= value;
            }
        }

		[DescriptionAttribute("Is fired after the Reading Pane position changes."), CategoryAttribute("ObroVik")]
		public event ReadingPaneMove_EventHandler ADXReadingPaneMove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                readingPaneMove += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                readingPaneMove -= value;
            }
        }

		internal System.Reflection.Assembly CallingAssembly
		{
			get
			{
				return callingAssembly;
			}
			set
			{
				callingAssembly = value;
			}
		}
		/// <summary>
		/// Puts back the web view settings saved by StoreFolderSettingsInRegistry. Under the
		/// owner's RegistryKey in the current-user hive, Globals.ADXXOL\Globals.WebView holds one
		/// value per folder: the name is the folder EntryID and the data a string array of URL and
		/// on flag. Each folder found is restored, each value deleted in finally whether or not
		/// restoring worked, and the ADXXOL subtree removed afterwards, so a second call finds
		/// nothing. Does nothing without an owner.
		/// </summary>
		internal void RestoreWebViewFolderSettings()
		{
			if (AddinModule == null)
				return;
			RegistryKey rk = null;
			RegistryKey rkEntryID = null;
			RegistryKey rkADXXOL = null;
			try
			{
				// The key path comes from the owner's RegistryKey property, read by reflection.
				string key = Convert.ToString(owner.GetType().InvokeMember("RegistryKey", BindingFlags.GetProperty, null, owner, new object[]{}));
				rk = Registry.CurrentUser.OpenSubKey(key, true);
				if (rk != null)
				{
					rkADXXOL = rk.OpenSubKey(Globals.ADXXOL, true);
					if (rkADXXOL != null)
					{
						rkEntryID = rkADXXOL.OpenSubKey(Globals.WebView, true);
						if (rkEntryID != null)
						{
							string[] names = rkEntryID.GetValueNames();
							for (int Item = 0; Item < names.Length; Item++)
							{
								object Folder = null;
								try
								{
									try
									{
										string[] values = (string[]) rkEntryID.GetValue(names[Item]);
										if (values != null)
										{
											Folder = OutlookUtils.FolderFromEntryID(OutlookApplication, names[Item]);
											if (Folder != null)
											{
												// Worked case: a stored array {Globals.EMPTY,
												// "False"} restores an empty URL with the web view
												// off, while {url, "True"} restores that URL with it
												// on.
												if (Globals.CompareADXStrings(values[0], Globals.EMPTY))
													values[0] = string.Empty;
												OutlookUtils.SetWebView(Folder, values[0], Convert.ToBoolean(values[1]));
											}
										}
									}
									catch
									{
									}
								}
								finally
								{
									if (Folder != null)
									{
										Marshal.ReleaseComObject(Folder);
										Folder = null;
									}
									// Deleted in finally, so a folder that cannot be opened or
									// restored does not leave its value behind.
									rkEntryID.DeleteValue(names[Item]);
								}
							}
						}
					}
					// The subtree is removed once all values are processed, which also clears
					// values that could not be read.
					if (rk.OpenSubKey(Globals.ADXXOL) != null)
						rk.DeleteSubKeyTree(Globals.ADXXOL);
				}
			}
			finally
			{
				if (rk != null) rk.Close();
				if (rkEntryID != null) rkEntryID.Close();
				if (rkADXXOL != null) rkADXXOL.Close();
			}
		}
		/// <summary>
		/// Picks the collection item for an inspector in three passes over enabled items, each able
		/// to replace the earlier choice: item types matching the current item's Class, then
		/// message class lists, then the single message class. So an item naming the exact message
		/// class wins over one matching only by type. A null inspector, no current item or a Class
		/// of -1 gives null; the current item is released in finally.
		/// </summary>
		internal ADXOlFormsCollectionItem FindItemByInspector(object InspectorObj)
		{
			if (InspectorObj == null)
				return null;
			object InspectorCurrItem = null;
			int PropValue = -1;
			ADXOlFormsCollectionItem Item = null;
			try
			{
				InspectorCurrItem = OutlookUtils.GetInspectorCurrentItem(InspectorObj);
				if (InspectorCurrItem == null)
					return null;
				// Class is read by reflection on the current item; -1 ends the search with null.
				PropValue = Convert.ToInt32(InspectorCurrItem.GetType().InvokeMember("Class", BindingFlags.GetProperty, null, InspectorCurrItem, null));
				if (PropValue == -1)
					return null;
				for (int Cycle = 0; Cycle < Items.Count; Cycle++)
					if (Items[Cycle].IsEnableForInspector)
						if (Globals.CheckOlInspectorItemTypes(Items[Cycle].InspectorItemTypes, PropValue))
						{
							Item = Items[Cycle];
							break;
						}
				//Check InspectorMessageClasses
				string messageClass = OutlookUtils.GetInspectorMessageClass(InspectorObj);
				// The message class passes run only when the inspector reports a non-empty message
				// class.
				if (messageClass != string.Empty)
				{
					// The break leaves only the inner list loop, so a later item that also lists
					// the class replaces an earlier one.
					for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
						if (Items[Cycle].IsEnableForInspector)
							if (Items[Cycle].InspectorMessageClasses != null)
								for (int msgClassesItem = 0; msgClassesItem < Items[Cycle].InspectorMessageClasses.Count; msgClassesItem++)
									if (Globals.CompareADXStrings(Items[Cycle].InspectorMessageClasses[msgClassesItem], messageClass))
									{
										Item = Items[Cycle];
										break;
									}
				}
				//Check InspectorMessageClass
				if (messageClass != string.Empty)
				{
					for (int Cycle = 0; Cycle <= Items.Count - 1; Cycle ++)
						if (Items[Cycle].IsEnableForInspector)
							if (Globals.CompareADXStrings(Items[Cycle].InspectorMessageClass, messageClass))
							{
								Item = Items[Cycle];
								break;
							}
				}
			}
			finally
			{
				if (InspectorCurrItem != null)
					Marshal.ReleaseComObject(InspectorCurrItem);		
			}
			return Item;

		}
		/// <summary>
		/// Picks the collection item for a folder in four passes over explorer-enabled items, each
		/// able to overwrite the previous result: a "*" folder name, then matching default item
		/// types, then FolderNames lists, then the single FolderName. For example, with one item
		/// named "*" and another whose FolderName equals the folder's full name, the second is
		/// returned. Names are passed through Globals.WithoutLastChar with a backslash before
		/// comparing. An empty full name gives null.
		/// </summary>
		internal ADXOlFormsCollectionItem FindItemByFolder(object FolderObj)
		{
			if (FolderObj == null)
				return null;
			ADXOlFormsCollectionItem Item = null;
			int _iDefaultItemType = 0;
			_iDefaultItemType = OutlookUtils.GetDefaultItemType(FolderObj);
			string folderFullName = string.Empty;
			folderFullName = OutlookUtils.GetFullFolderName(FolderObj);
			if (folderFullName != string.Empty)
			{
				// Lowest priority: the first enabled item whose FolderName is "*" matches any
				// folder.
				for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
					if (Items[Cycle].IsEnableForExplorer)
						if (Globals.CompareADXStrings(Items[Cycle].FolderName, "*"))
						{
							Item = Items[Cycle];
							break;
						}
				for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
					if (Items[Cycle].IsEnableForExplorer)
						if (Globals.CheckOlExplorerItemTypes(Items[Cycle].ExplorerItemTypes, _iDefaultItemType))
						{
							Item = Items[Cycle];
							break;
						}
				// As in FindItemByInspector, the break leaves only the inner loop, so the last
				// item listing the folder wins this pass.
				for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
					if (Items[Cycle].IsEnableForExplorer)
						if (Items[Cycle].FolderNames != null)
							for (int fldNamesItem = 0; fldNamesItem < Items[Cycle].FolderNames.Count; fldNamesItem++)
								if (Globals.CompareADXStrings(Globals.WithoutLastChar(Items[Cycle].FolderNames[fldNamesItem], Convert.ToChar(@"\")), folderFullName))
								{
									Item = Items[Cycle];
									break;
								}
				// Highest priority: the single FolderName equal to the folder's full name.
				for (int Cycle = 0; Cycle <= Items.Count - 1; Cycle ++)
					if (Items[Cycle].IsEnableForExplorer)
						if (Globals.CompareADXStrings(Globals.WithoutLastChar(Items[Cycle].FolderName, Convert.ToChar(@"\")), folderFullName))
						{
							Item = Items[Cycle];
							break;
						}
				return Item;
			}
			else
				return null;
		}
		/// <summary>
		/// Returns the inspector events object for a window handle, or null when none matches or
		/// the inspectors sink does not exist.
		/// </summary>
		internal OlInspectorEvents_BaseLogic FindInspectorEventsByInspectorWindowHandle(IntPtr InspectorWindowHandle)
		{
			if (inspectorsEvents == null)
				return null;
			for (int i = 0; i < inspectorsEvents.InspectorList.Count; i++)
			{
				if (inspectorsEvents.InspectorList[i] is OlInspectorEvents_BaseLogic)
				if ((inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle == InspectorWindowHandle)
					return inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic;
			}
			return null;
		}
		private void ProcessNewInspector(object InspectorObj, IntPtr InspectorWindowHandle)
		{
		}



		/// <summary>
		/// Saves a folder's current web view URL and on flag under its EntryID before the manager
		/// changes them. An existing value is never overwritten, so the first saved settings are
		/// the ones RestoreWebViewFolderSettings puts back even when the folder is processed many
		/// times. An empty URL is stored as Globals.EMPTY, a folder without EntryID is skipped, and
		/// the owner's key is created if absent.
		/// </summary>
		internal void StoreFolderSettingsInRegistry(object FolderObj)
		{
			string stStore = string.Empty;
			bool blnStore = false;
			string entryID = string.Empty;
			entryID = OutlookUtils.GetEntryID(FolderObj);
			stStore = OutlookUtils.GetWebViewURL(FolderObj);
			blnStore = OutlookUtils.GetWebViewOn(FolderObj);
			if (entryID != string.Empty)
			{
				RegistryKey rk = null;
				RegistryKey rwvKey = null;
				try
				{
					string key = Convert.ToString(owner.GetType().InvokeMember("RegistryKey", BindingFlags.GetProperty, null, owner, new object[]{}));
					rk = Registry.CurrentUser.OpenSubKey(key, true);
					if (rk == null)
						rk = Registry.CurrentUser.CreateSubKey(key);
					if (rk != null)
					{
						rwvKey = rk.CreateSubKey(Globals.ADXXOL).CreateSubKey(Globals.WebView);
						if (rwvKey != null)
						{
							// Only the first save per EntryID is kept.
							if (rwvKey.GetValue(entryID) == null)
							{
								if (stStore == string.Empty)
									stStore = Globals.EMPTY;
								string[] values = new string[]{stStore, blnStore.ToString()};
								rwvKey.SetValue(entryID, values);
							}
						}
					}
				}
				finally
				{
					if (rk != null) rk.Close();
					if (rwvKey != null) rwvKey.Close();
				}
			}
		}
		/// <summary>
		/// Depth-first walk over a folder's subfolders, 1-based, applying ProcessFolderWebViewPane
		/// to each and recursing into it. The Outbox and both public folder roots are skipped
		/// together with everything beneath them. Each subfolder and the Folders collection are
		/// released in finally, and any exception is swallowed.
		/// </summary>
		private void ProcessFoldersWebViewPane(object ExplorerObj, object FolderObj)
		{
			if (FolderObj == null)
				return;
			try
			{
				object Folders = null;
				try
				{
					Folders = FolderObj.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, FolderObj, new object[]{});
					if (Folders == null) return;
					int Count = Convert.ToInt32(Folders.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, Folders, new object[]{}));
					for (int c = 1; c <= Count; c++)
					{
						object Folder = null;
						try
						{
							Folder = Folders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, Folders, new object[]{c});
							// A null item ends this level of the walk; the caller's own loop
							// continues.
							if (Folder == null) return;
							if (!OutlookUtils.CompareFolders(Folder, OutboxFolderObj) && !OutlookUtils.CompareFolders(Folder, PublicFoldersAllPublicFoldersObj) && !OutlookUtils.CompareFolders(Folder, PublicFoldersObj))
							{
								ProcessFolderWebViewPane(ExplorerObj, Folder);
								ProcessFoldersWebViewPane(ExplorerObj, Folder);
							}
						}
						finally
						{
							if (Folder != null)
							{
								Marshal.ReleaseComObject(Folder);
								Folder = null;
							}
						}
					}
				}
				finally
				{
					if (Folders != null)
					{
						Marshal.ReleaseComObject(Folders);
						Folders = null;
					}
				}
			}
			catch
			{/*Outlook bug*/}

		}
		/// <summary>
		/// Installs the add-in's HTML page as the web view of one folder when any matching item
		/// uses the web view pane layout, saving the folder's original settings first. It returns
		/// during a refresh and, outside the all-folders walk, for folders under the Outbox or
		/// public folders.
		/// </summary>
		internal void ProcessFolderWebViewPane(object ExplorerObj, object FolderObj)
		{
			if (FolderObj == null)
				return;
			string stFolderFullName = OutlookUtils.GetFolderName(FolderObj);
			if (ADXOlFormsManager.State.isRefreshingFolder || (!ADXOlFormsManager.State.isProcessAllFolders && (OutlookUtils.IsUnderOutbox(OutlookApplication, FolderObj, OutboxFolderObj) || (OutlookUtils.IsUnderPublicFolders(OutlookApplication, FolderObj, PublicFoldersObj)))))
				return;
			ADXOlExplorerArguments ExplorerArgs = null;
			try
			{
				ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, FolderObj, ADXOlCodeContext.WebViewProcess);
				// A second matching item stores again and sets the same page; the stored original
				// is not overwritten.
				for (int Item = 0; Item < Items.Count; Item++)
					if (Items[Item].CorrespondExplorerContext(ExplorerArgs) && Items[Item].IsWebViewPaneLayout)
					{
						StoreFolderSettingsInRegistry(FolderObj);
						OutlookUtils.SetWebView(FolderObj, Globals.HTMLFileFullName(AddinModule), true);
					}
			}
			finally
			{
				if (ExplorerArgs != null)
					ExplorerArgs.Dispose();
			}
		}
		internal bool HasWebViewPane
		{
			get
			{
				for (int Item = 0; Item < Items.Count; Item++)
					if (Items[Item].IsEnableForExplorer && Items[Item].IsWebView)
						return true;
				return false;
			}
		}
		/// <summary>
		/// Starts the web view walk at the top-level folders of the MAPI namespace, skipping the
		/// public folders root. isProcessAllFolders is held true throughout and cleared in finally
		/// along with releasing the namespace and folder collection; errors are reported.
		/// </summary>
		internal void ProcessRootFoldersWebViewPane(object ExplorerObj)
		{
			try
			{
				object nameSpace = null;
				object oFolders = null;
				try
				{
					ADXOlFormsManager.State.isProcessAllFolders = true;
						if (OutlookApplication == null) {}
					   else { nameSpace = OutlookApplication.GetType().InvokeMember("GetNamespace", BindingFlags.GetProperty, null, OutlookApplication, new object[]{"MAPI"});}

					if (nameSpace != null)
					{
						oFolders = nameSpace.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, nameSpace, new object[]{});
						if (oFolders != null)
						{
							int Count = Convert.ToInt32(oFolders.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, oFolders, new object[]{}));
							for (int i = 1; i <= Count; i++)
							{
								object Folder = null;
								try
								{
									Folder = oFolders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, oFolders, new object[]{i});
									if (Folder != null)
		 								if (!OutlookUtils.CompareFolders(Folder, PublicFoldersObj))
											ProcessFoldersWebViewPane(ExplorerObj, Folder);
								}
								finally
								{
									if (Folder != null)
									{
										Marshal.ReleaseComObject(Folder);
										Folder = null;
									}
								}
							}
						}
					}
				}
				finally
				{
					ADXOlFormsManager.State.isProcessAllFolders = false;
					if (nameSpace != null)
					{
						Marshal.ReleaseComObject(nameSpace);
						nameSpace = null;
					}
					if (oFolders != null)
					{
						Marshal.ReleaseComObject(oFolders);
						oFolders = null;
					}
				}
			}
			catch(Exception E)
			{
				ADXExceptionManager.DoError(E, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Creates a form by class name from the assembly recorded in SetOwner; null when there is
		/// no item, no recorded assembly, no such type, or the instance is not an ADXOlForm.
		/// </summary>
		private ADXOlForm CreateForm(ADXOlFormsCollectionItem Item)
		{
			if (Item == null)
				return null;
			if (CallingAssembly == null)
				return null;
			object ObjResult = null;
			ObjResult = CallingAssembly.CreateInstance(Item.AssemblyFormClassName); 
			if (ObjResult == null)
				return null;
			if (ObjResult is ADXOlForm)
				return ObjResult as ADXOlForm;
			else
				return null;
		}

		private ADXOlForm CreateExplorerForm(ADXOlFormsCollectionItem Item, object ExplorerObj, object FolderObj)
		{        
            return null;
		}
		
		private ADXOlForm CreateReadingPaneForm(ADXOlFormsCollectionItem Item, object ExplorerObj, object FolderObj)
		{
			return null;
		}
		private ADXOlForm CreateInspectorForm(ADXOlFormsCollectionItem Item, object InspectorObj, IntPtr InspectorWindowHandle)
		{
			return null;
		}

		private ADXOlForm GetExplorerForm(ADXOlFormsCollectionItem Item, object ExplorerObj, object FolderObj)
		{
			return null;
		}
		private ADXOlForm GetInspectorForm(IntPtr InspectorWindowHandle)
		{
			return null;
		}
		/// <summary>
		/// Maps an inspector to the receiver's item type; only the four subpane layouts give
		/// anything but OlUnknown. The tests run in sequence and each match overwrites, so with
		/// several flags the last one tested wins: types holding both olMail and olTask give
		/// OlTaskInspector, and olDistributionList, tested last, gives OlContactInspector.
		/// Mail-like types become OlWordMailInspector when the inspector uses Word mail.
		/// </summary>
		internal AdxItemType GetInspectorAdxItemType(ADXOlInspectorLayout InspectorLayout, ADXOlInspectorArguments InspectorArgs)
		{
			AdxItemType adxItemType = AdxItemType.OlUnknown;
			switch (InspectorLayout)
			{
				case ADXOlInspectorLayout.TopSubpane:
				case ADXOlInspectorLayout.BottomSubpane:
				case ADXOlInspectorLayout.RightSubpane:
				case ADXOlInspectorLayout.LeftSubpane:
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olRecipient))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olAppointment))
						adxItemType = AdxItemType.OlAppointmentInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingRequest))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingCancellation))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponseNegative))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponsePositive))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponseTentative))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olContact))
						adxItemType = AdxItemType.OlContactInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olJournal))
						adxItemType = AdxItemType.OlJournalInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMail))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olPost))
						if (InspectorArgs.IsWordMail)
							adxItemType = AdxItemType.OlWordMailInspector;
						else
							adxItemType = AdxItemType.OlMailInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTask))
						adxItemType = AdxItemType.OlTaskInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequest))
						adxItemType = AdxItemType.OlTaskInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestUpdate))
						adxItemType = AdxItemType.OlTaskInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestAccept))
						adxItemType = AdxItemType.OlTaskInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestDecline))
						adxItemType = AdxItemType.OlTaskInspector;
					if (Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olDistributionList))
						adxItemType = AdxItemType.OlContactInspector;									
					break;
			}
			return adxItemType;
		}
		/// <summary>
		/// Maps an explorer layout to the receiver's item type. Subpane layouts follow the folder's
		/// item type, with distribution list and post folders treated as mail. The bottom
		/// navigation pane becomes the folder list on v2000 and v2002 and the navigation pane on
		/// v2003 and v2007, the Outlook bar applies only to v2000 and v2002, and other combinations
		/// stay OlUnknown.
		/// </summary>
		internal AdxItemType GetExplorerAdxItemType(ADXOlExplorerLayout ExplorerLayout, ADXOlExplorerArguments ExplorerArgs)
		{
			AdxItemType adxItemType = AdxItemType.OlUnknown;
			switch (ExplorerLayout)
			{
				case ADXOlExplorerLayout.TopSubpane:
				case ADXOlExplorerLayout.BottomSubpane:
				case ADXOlExplorerLayout.RightSubpane:
				case ADXOlExplorerLayout.LeftSubpane:
					switch (ExplorerArgs.ExplorerItemType)
					{
						case ADXOlExplorerItemTypes.olMailItem:
							adxItemType = AdxItemType.OlMail;
							break;
						case ADXOlExplorerItemTypes.olAppointmentItem:
							adxItemType = AdxItemType.OlAppointment;
							break;
						case ADXOlExplorerItemTypes.olContactItem:
							adxItemType = AdxItemType.OlContact;
							break;
						case ADXOlExplorerItemTypes.olTaskItem:
							adxItemType = AdxItemType.OlTask;
							break;
						case ADXOlExplorerItemTypes.olJournalItem:
							adxItemType = AdxItemType.OlJournal;
							break;
						case ADXOlExplorerItemTypes.olNoteItem:
							adxItemType = AdxItemType.OlNote;
							break;
						case ADXOlExplorerItemTypes.olDistributionListItem:
							adxItemType = AdxItemType.OlMail;
							break;
						case ADXOlExplorerItemTypes.olPostItem:
							adxItemType = AdxItemType.OlMail;
							break;
					}
					break;
				case ADXOlExplorerLayout.WebViewPane:
					adxItemType = AdxItemType.OlWebViewPane;
					break;
				case ADXOlExplorerLayout.BottomOutlookBar:
					if (OutlookVersion == ADXOutlookVersion.v2000 || OutlookVersion == ADXOutlookVersion.v2002)
						adxItemType = AdxItemType.OlOutlookBar;
					break;
				case ADXOlExplorerLayout.BottomNavigationPane:
					if (OutlookVersion == ADXOutlookVersion.v2000 || OutlookVersion == ADXOutlookVersion.v2002)
						adxItemType = AdxItemType.OlFolderList;
					else 
						if (OutlookVersion == ADXOutlookVersion.v2003 || OutlookVersion == ADXOutlookVersion.v2007)
							adxItemType = AdxItemType.OlNavigationPane;
						else{}
					break;
				case ADXOlExplorerLayout.BottomTodoBar:
					adxItemType = AdxItemType.OlTodoBar;
					break;
				case ADXOlExplorerLayout.TopReadingPane:
				case ADXOlExplorerLayout.BottomReadingPane:
				case ADXOlExplorerLayout.LeftReadingPane:
				case ADXOlExplorerLayout.RightReadingPane:
					adxItemType = AdxItemType.OlReadingPane;
					break;
			}
			return adxItemType;
		}
		/// <summary>
		/// Bulk helpers that forward one operation to every collection item in order.
		/// </summary>
		private void HideAllForms()
		{
			for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
				Items[Cycle].HideAllForms();
		}
		private void DeleteAllForms()
		{
			for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
				Items[Cycle].DeleteAllForms();
		}
		/// <summary>
		/// Deletes each item's forms for one explorer; DoExplorerClose uses it when Outlook keeps
		/// running.
		/// </summary>
		private void DeleteExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
				Items[Cycle].DeleteExplorerForms(ExplorerArgs);
		}
		/// <summary>
		/// DoInspectorWindowHide chooses this hide variant for Word mail and the delete variant
		/// below otherwise.
		/// </summary>
		private void HideInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
				Items[Cycle].HideInspectorForms(InspectorArgs);
		}
		private void DeleteInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			for (int Cycle = 0; Cycle < Items.Count; Cycle ++)
				Items[Cycle].DeleteInspectorForms(InspectorArgs);
		}
	}
	#endregion
}
