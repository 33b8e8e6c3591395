/*
 * Hosts custom forms inside the Outlook explorer and inspector windows of an add-in module.
 * SetOwner binds the module and subscribes to its events through a COM connection point.
 * DoAddinInitialize then creates a hidden receiver window, registers the shared window messages,
 * starts a watch engine and connects explorer and inspector event sinks. Watch objects post show
 * and hide messages for panes and inspector windows to the receiver window, whose callbacks reach
 * OnCommonReceiverWindowShow or Hide and then the Do* methods, which raise the ADX events and tell
 * each ADXOlFormsCollectionItem to show, hide or delete its forms. Explorer folder, view and close
 * events arrive through the DoExplorer* methods, and static State flags let each path skip work
 * while another is running. Shutdown stops the engine, removes all forms, restores the web view
 * folder settings saved in the registry and releases the COM references it holds.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using System.Runtime.InteropServices.ComTypes;


namespace ObroVik.OL
{
	/// <summary>
	/// Sealed component with a fixed COM GUID, a custom designer and a CodeDom serializer, so it
	/// can sit on an add-in module's design surface while staying out of the toolbox. Nothing
	/// touches the host until SetOwner binds a module and DoAddinInitialize runs. In design mode
	/// SetOwner, the event connection and FinalizeClass do nothing.
	/// </summary>
	[Guid("ADE6F0D5-1005-406d-B0BF-F9879F000001"),
	Designer(typeof(ADXOlFormsManagerDesigner)),
	ToolboxItem(false),
	ToolboxBitmap(typeof(ADXOlFormsManager), "ADXOlFormsManager.bmp"),
	DesignerSerializer(typeof(ADXOlFormsManagerCodeDomSerializer), typeof(CodeDomSerializer)),
	 ComVisible(true),
	  DesignTimeVisible(true)
	]
	public sealed class ADXOlFormsManager : Component
	{
		#region Delegates
        
		/// <summary>
		/// Signature of OnExplorerActivate. DoExplorerActivate raises it with the manager itself as
		/// sender, whatever sender it was given.
		/// </summary>
		[ComVisible(false)]
		internal delegate void ExplorerActivate_EventHandler(object sender);
        
		/// <summary>
		/// Signature of OnInitialize. DoAddinInitialize raises it after the receiver window, hook
		/// and window messages exist, but before the watch engine is created and before the host
		/// events are connected.
		/// </summary>
		[ComVisible(false)]
		public delegate void OnComponentInitialize_EventHandler();
                       
		/// <summary>
		/// Signature of ADXBeforeFormInstanceCreate, raised by RaiseADXBeforeFormInstanceCreate
		/// with the manager as sender so handlers can change the arguments before a form is made.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFormInstanceCreate_EventHandler(object sender, BeforeFormInstanceCreateEventArgs args);
        
		/// <summary>
		/// DoExplorerBeforeFolderSwitch fills SrcItem and SrcFolder from the folder being left and
		/// DstItem and DstFolder from the folder being entered. Each item comes from
		/// ADXOlCompatibilityVersion1.FindItemByFolder for that folder.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFolderSwitch_EventHandler(object explorerObj, ADXOlFormsCollectionItem SrcItem, object SrcFolder, ADXOlFormsCollectionItem DstItem, object DstFolder);

		/// <summary>
		/// Extended before-switch signature. Its arguments carry the current folder and the new
		/// folder instead of the matched items.
		/// </summary>
		[ComVisible(false)]
		public delegate void BeforeFolderSwitchEx_EventHandler(object sender, BeforeFolderSwitchExEventArgs args);

		/// <summary>
		/// The handler may clear ShowForm in the arguments. DoExplorerFolderSwitch then returns
		/// before showing any form and before raising ADXFolderSwitchEx.
		/// </summary>
		[ComVisible(false)]
		public delegate void FolderSwitch_EventHandler(object sender, FolderSwitchEventArgs args);
        
		[ComVisible(false)]
		public delegate void FolderSwitchEx_EventHandler(object sender, FolderSwitchExEventArgs args);

		[ComVisible(false)]
		public delegate void NewInspector_EventHandler(object inspectorObj);
        
		[ComVisible(false)]
		public delegate void NavigationPaneHide_EventHandler(object sender, NavigationPaneHideEventArgs args);
        
		/// <summary>
		/// The show and hide arguments carry a flag. The outlook bar paths pass true, while the
		/// folder list and navigation pane paths pass false, so a handler can tell the outlook bar
		/// from the other panes.
		/// </summary>
		[ComVisible(false)]
		public delegate void NavigationPaneShow_EventHandler(object sender, NavigationPaneShowEventArgs args);
        
		/// <summary>
		/// DoReadingPaneHide builds these arguments with no values, after the matching forms have
		/// already been deleted or hidden.
		/// </summary>
		[ComVisible(false)]
		public delegate void ReadingPaneHide_EventHandler(object sender, ReadingPaneHideEventArgs args);
        
		/// <summary>
		/// The arguments carry the layout that MoveReadingPaneWindowWatchObject.CurrentLayout reads
		/// from the reading pane window found for the explorer. It is computed only when a handler
		/// is attached.
		/// </summary>
		[ComVisible(false)]
		public delegate void ReadingPaneShow_EventHandler(object sender, ReadingPaneShowEventArgs args);
        
		/// <summary>
		/// The arguments carry the layout reported by the move watch object.
		/// OnMoveReadingPaneWindow passes it through DoReadingPaneMove.
		/// </summary>
		[ComVisible(false)]
		public delegate void ReadingPaneMove_EventHandler(object sender, ReadingPaneMoveEventArgs args);
		#endregion

		#region State struct

		/// <summary>
		/// The flags are static, so every manager in the process reads and writes the same values.
		/// Most are set at the start of one handler and cleared in its finally block, and other
		/// handlers test them to skip work while that operation runs.
		/// </summary>
		internal class State
		{
			/// <summary>
			/// True while RefreshCurrentFolder moves an explorer to the Outbox and back. The
			/// folder-switch, view-switch, selection-change and web view handlers return early, so
			/// the temporary switch shows or hides no forms.
			/// </summary>
			public static bool isRefreshingFolder = false;
			/// <summary>
			/// True while ProcessRootFoldersWebViewPane walks every store. During the walk
			/// ProcessFolderWebViewPane drops its under-Outbox and under-public-folders test,
			/// because the walk itself already skips those roots.
			/// </summary>
			public static bool isProcessAllFolders = false;
			/// <summary>
			/// True for the duration of DoAddinBeginShutdown. Folder-switch, view-switch and web
			/// view load handling return at once while it is set.
			/// </summary>
			public static bool isShutdown = false;
			/// <summary>
			/// Set by DoWebViewLoad. Once true, DoAddinInitialize still registers each explorer but
			/// skips the folder refresh, the form showing and the pane watching for it.
			/// </summary>
			public static bool WasWebViewLoad = false;
			/// <summary>
			/// True only while DoExplorerNew runs.
			/// </summary>
			public static bool isNewExplorerRunning = false;
			/// <summary>
			/// Set by DoExplorerNew on every version but v2007. The next BeforeFolderSwitch then
			/// skips its hiding and events, and the next FolderSwitch skips its hiding pass.
			/// DoExplorerFolderSwitch clears it in its finally block.
			/// </summary>
			public static bool OutlookNewExplorerJustNowOccured = false;
			/// <summary>
			/// Becomes true when DoAddinInitialize finishes, even after a failure. The pane-show
			/// handlers return until then, so no form is shown before initialization ends.
			/// </summary>
			public static bool WasAddinInitialize = false;
			/// <summary>
			/// True only while DoAddinInitialize runs its body.
			/// </summary>
			public static bool isAddinInitialize = false;		
			/// <summary>
			/// Set by DoExplorerBeforeViewSwitch. DoExplorerViewSwitch acts only while it is true
			/// and clears it, pairing each view switch with the before-switch that came before it.
			/// </summary>
			public static bool BeforeViewSwitchJustNowOccured =false;	
			/// <summary>
			/// Set by DoExplorerBeforeFolderSwitch. The next DoExplorerViewSwitch consumes it and
			/// returns without re-showing forms, and DoExplorerFolderSwitch also clears it.
			/// </summary>
			public static bool BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
			/// <summary>
			/// True while NotifyAddins broadcasts to other add-ins. Synchronize ignores calls made
			/// during that time, so this manager does not act on its own broadcast.
			/// </summary>
			public static bool isNotifyAddin = false;
			public static bool WasFirstNewExplorer = false;
			/// <summary>
			/// True while DoExplorerClose runs. The pane-hide and reading-pane-move callbacks
			/// return at once, leaving the forms of the closing explorer to DoExplorerClose.
			/// </summary>
			public static bool isExplorerCloseRunning = false;
			/// <summary>
			/// True while OnAsyncWordEditorHide rebinds an inspector to a new window handle. The
			/// finally block clears it even if the rebinding throws.
			/// </summary>
			public static bool isAsyncWordEditorHideRunning = false;
            
			/// <summary>
			/// Sets every flag to false. DoAddinInitialize calls it first, so each initialization
			/// starts from a known state no matter what an earlier run left behind.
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
		}

		#endregion

		#region Fields(7)
		/// <summary>
		/// Sink for the Explorers collection. Its ExplorerList maps explorer window handles to
		/// explorer objects, and every lookup by explorer handle goes through it. It is created in
		/// ConnectOutlookEvents and set to null by DisconnectOutlookEvents.
		/// </summary>
		private OlExplorersEvents_SinkHelper explorersEvents;
		/// <summary>
		/// Sink for the Inspectors collection. Its InspectorList holds one
		/// OlInspectorEvents_BaseLogic per inspector and is searched by window handle.
		/// GetRegisterOutlookInspector and similar lookups read it without a null check, so they
		/// expect the events to be connected.
		/// </summary>
		private OlInspectorsEvents_SinkHelper inspectorsEvents;
		/// <summary>
		/// The connection point found on the owner for add-in events. It is kept so
		/// DisconnectAddinModuleEvents can call Unadvise on the same point.
		/// </summary>
		private IConnectionPoint m_oConnectionPoint;

		#region ADXOutlookHook
		private int updateCounter = 0;
		/// <summary>
		/// Child components container. Dispose(true) disposes it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Finds the window of a given pane type under a host window for the current version. The
		/// same instance is shared with every show/hide watch object and by
		/// ReceiverAddMoveReadingPaneWindowMessage and DoReadingPaneShow.
		/// </summary>
		private OutlookHandleFinder outlookHandleFinder = null;
		/// <summary>
		/// Set before any cleanup in Dispose, so FinalizeClass runs once even when Dispose is
		/// called again, for example by DoAddinBeginShutdown and then by a container.
		/// </summary>
		internal bool disposed = false;

		/// <summary>
		/// Created in DoAddinInitialize and disposed by FinalizeClass.
		/// </summary>
		private ADXOLHook _outlookHook = null;
		
		/// <summary>
		/// Hidden window whose handle watch objects post registered messages to. Each custom
		/// message type is added to it at most once, guarded by Exists checks, and its handlers
		/// lead back into this class.
		/// </summary>
		private ADXOlReceiverWindow _receiverWindow = null;
		/// <summary>
		/// Created in DoAddinInitialize after OnInitialize and bound to the receiver window handle.
		/// Started only at the end of that method. It is null before that and after
		/// StopWatchEngine, which is why most callers check it.
		/// </summary>
		private WatchEngine _watchEngine = null;
		/// <summary>
		/// Maps an explorer window handle to its MoveReadingPaneWindowWatchObject so each explorer
		/// has at most one live move watcher. Entries are removed when an explorer stops being
		/// watched and all are cleared with the engine.
		/// </summary>
		private System.Collections.Hashtable moveReadingPaneWatchObjects = new System.Collections.Hashtable();
		
		/// <summary>
		/// Filled from the module's AddinName property in SetOwner and stored as the converted
		/// string.
		/// </summary>
		private object addinModuleName = string.Empty;

		/// <summary>
		/// Advise cookie for the add-in event connection. Zero means not connected, so
		/// DisconnectAddinModuleEvents does nothing when it is zero and resets it to zero after
		/// Unadvise.
		/// </summary>
		private int m_Cookie = 0;
		#endregion

		#region Field(s)

		/// <summary>
		/// Full name of the Inbox, set by InitDefaultFolders. It stays empty when no Inbox is
		/// returned.
		/// </summary>
		internal string InboxFullFolderName = string.Empty;
		private object InboxFolderObj = null;

		/// <summary>
		/// COM references taken in InitDefaultFolders and released in ReleaseDefaultFolders.
		/// RefreshCurrentFolder uses the Outbox as its temporary folder, and the web view walk
		/// compares folders against all three to skip them.
		/// </summary>
		private object OutboxFolderObj = null;
		private object PublicFoldersObj = null;
		private object PublicFoldersAllPublicFoldersObj = null;


		/// <summary>
		/// Raw version string of the host, read in SetOutlookVersion.
		/// </summary>
		private string hostVersion = "";
		/// <summary>
		/// Parsed from hostVersion by SetOutlookVersion. It stays vUnknown until
		/// ConnectOutlookEvents runs, and the per-version switches treat vUnknown as "add nothing".
		/// </summary>
		private ADXOutlookVersion outlookVersion = ADXOutlookVersion.vUnknown;
        
		/// <summary>
		/// Zero until SetWordThreadID stores a value. It is only read back through WordThreadID.
		/// </summary>
		private IntPtr wordThreadID = IntPtr.Zero;
        
		private bool _isExplorerForm = false;
		private bool _isInspectorForm = false;
        
        


		/// <summary>
		/// The assembly that called SetOwner. CreateForm instantiates form classes by name from it,
		/// so it must be the assembly that defines those forms.
		/// </summary>
		private Assembly callingAssembly = null;
		
		/// <summary>
		/// The add-in module, set once by SetOwner and cleared by ReleaseOwner. Its HostType,
		/// HostApplication, AddinName and RegistryKey properties are read late-bound through
		/// reflection.
		/// </summary>
		private object owner = null;

		/// <summary>
		/// Toggled by LockUpdates and UnlockUpdates and read through IsLockUpdates.
		/// </summary>
		private bool isLockUpdates = false;
		
		/// <summary>
		/// Form items collection. It is created in InitializeClass with a reference back to this
		/// manager, and disposed and set to null by FinalizeClass and DoAddinBeginShutdown.
		/// </summary>
		private ADXOlFormsCollection items = null;
		#endregion 

		#endregion

		#region Methods(64)

		/// <summary>
		/// Called by both constructors, in design mode too, so Items and the handle finder exist
		/// before the designer or SetOwner use them.
		/// </summary>
		private void InitializeClass() 
		{
			items = new ADXOlFormsCollection(this);
			outlookHandleFinder = new OutlookHandleFinder();
		}
		#region  Constructors(2)
		public ADXOlFormsManager()
		{
			InitializeClass();
		}

		/// <summary>
		/// Adding the component to the container makes the container dispose it together with the
		/// other components.
		/// </summary>
		public ADXOlFormsManager(IContainer container)
		{
			if (container != null)
				container.Add(this);
			InitializeClass();
		}
		#endregion
		
		/// <summary>
		/// The disposed flag makes later calls return at once. Host cleanup through FinalizeClass
		/// runs only outside design mode, and components is disposed only on the disposing path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (!this.disposed)
            {
                this.disposed = true;
                if (!this.DesignMode)
                {                    
                    this.FinalizeClass();
                }
                if( disposing )
                {
                    if(components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose( true );
            }
		}
		#region ADXOutlookHook

		#region UtilityStuff

		/// <summary>
		/// RegisterWindowMessage returns the same id for the same name in every process and module,
		/// so ids stored in Globals match the ones watch objects and other add-ins use.
		/// DoAddinInitialize calls this before any form is shown, because DoShowExplorerForm sends
		/// Globals.msgGetTypeSublass.
		/// </summary>
		private void RegisterMessages()
		{       
			Globals.msgTest = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_TEST);
			Globals.msgDeletedProcInHooksChain = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_DELETE_PROC_IN_HOOKS_CHAIN);
			Globals.msgWinProcIsADXWinProc = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_WIN_PROC_IS_ADX_WIN_PROC);
			Globals.msgDelProc = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXDELPROC);
			Globals.msgSetOldProc = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETOLDPROC);
			Globals.msgSetNewProc = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETNEWPROC);
			Globals.msgGetContainerForm = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETCONTAINERFORM);

			Globals.msgAddForm = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXADDFORM);
			Globals.msgDeleteForm = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXDELETEFORM);
			Globals.msgSetContainer = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETCONTAINER);
			Globals.msgGetAppWindowPos = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETAPPWINDOWPOS);
			Globals.msgGetRegionSize = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETREGIONSIZE);
			Globals.msgUpdateFormParam = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXUPDATEFORMPARAM);
			Globals.msgSetMainPos = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETMAINPOS);
			Globals.msgSetFormSize = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETFORMSIZE);
			Globals.msgCloseAppWindow = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXCLOSEAPPWINDOW);
			
			Globals.msgSetLatestProc = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETLATESTPROC);
			Globals.msgExists = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXEXIST);
				
			Globals.msgWMIGetControl = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMIGETCONTROL);
			Globals.msgWMIPosChange = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMIPOSCHANGE);
			Globals.msgWMISetPos = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXWMISETPOS);
			
			Globals.msgAdxCommand = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXCOMMAND);

			Globals.msgSearchWindowEngineHide = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_SEARCH_WINDOW_ENGINE_HIDE);
			Globals.msgSearchWindowEngineShow = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_SEARCH_WINDOW_ENGINE_SHOW);
			Globals.msgDeleteEmulateWindow = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_DELETE_EMULATE_WINDOW);
			
			Globals.msgWindowEngineHide = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_WINDOW_ENGINE_HIDE);
			Globals.msgWordEditorHide = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADX_WORDEDITOR_HIDE);       

			Globals.msgMSOBroadcastChange = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_MSO_BROADCASTCHANGE);       

			Globals.msgReadingPaneHideFromSbcls = (int)WindowsAPI.ADXRegisterWindowMessage(
				Globals.WM_ADX_READING_PANE_HIDE_FROM_SBCLS);

			Globals.msgSetActivate = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXSETACTIVATE);
			Globals.msgGetTypeSublass = (int)WindowsAPI.ADXRegisterWindowMessage(Globals.WM_ADXGETTYPESUBCLASS);
		}
		#endregion

		/// <summary>
		/// IntPtr.Zero until DoAddinInitialize creates the receiver window and again after
		/// FinalizeClass disposes it. Message objects built in either period carry a zero target.
		/// </summary>
		internal IntPtr ReceiverWindowHandle
		{
			get
			{
				if(_receiverWindow == null)
				{
					return IntPtr.Zero;                    
				}
				else
				{
					return _receiverWindow.Handle;
				}                
			}
		}


		/// <summary>
		/// The watch engine stops first, so no watch object posts to the receiver window after it
		/// is destroyed. The HTML file is deleted before ReleaseOwner, since AddinModule returns
		/// the owner and gives null afterwards. Any exception is reported through
		/// ADXExceptionManager, and the remaining steps are then skipped.
		/// </summary>
		private void FinalizeClass()
		{
			try 
			{
				if (!this.DesignMode)
				{
					StopWatchEngine();                
					if(_receiverWindow != null)
					{                    
						_receiverWindow.Dispose();
						_receiverWindow = null;
					}

					if(_outlookHook != null)
					{
						_outlookHook.Dispose();
						_outlookHook = null;
					}
					if(AddinModule != null)
					{
						Globals.DeleteHTMLFile(Globals.HTMLFileFullName(AddinModule));
						Globals.DeleteHTMLRootDir(Globals.HTMLFileRootDir(AddinModule));
					}
					ReleaseDefaultFolders();
					ReleaseOwner();
					DisconnectOutlookEvents();
					DisconnectAddinModuleEvents();
					if (this.items != null)
					{
						this.items.Dispose();
						this.items = null;
					}
					ReleaseCallingAssembly();
					outlookHandleFinder = null;
				}
			}
			catch (Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Returns the AddinName string stored by SetOwner. It is empty before SetOwner succeeds.
		/// </summary>
		internal object AddinModuleName
		{
			get
			{
				return this.addinModuleName;
			}
		}

		#region WE_hide_sbcls_reading_pane
		/// <summary>
		/// Adds, at most once, the receiver message that routes a reading-pane hide reported from a
		/// subclassed window to OnCommonReceiverWindowHide. It is called for every new explorer and
		/// relies on the Exists check to avoid duplicates.
		/// </summary>
		private void ReceiverAddHideReadingPaneWindowMessage()
		{
			if(!_receiverWindow.Exists(typeof(HideReadingPaneWindowFromSBCLSMessage)))
			{
				HideReadingPaneWindow_EventHandler hideHandler = new HideReadingPaneWindow_EventHandler(this.OnCommonReceiverWindowHide);                
				HideReadingPaneWindowFromSBCLSMessage hideMessage = new HideReadingPaneWindowFromSBCLSMessage(this.ReceiverWindowHandle, hideHandler);
				_receiverWindow.AddReceiverCustomMessage(hideMessage);
			}
		}
		#endregion

		#region Explorer Engine
		
		#region Add/Del Explorers
		/// <summary>
		/// Chooses the panes to watch by host version: v2000 and v2002 watch the outlook bar,
		/// folder list and reading pane; v2003 watches the navigation pane and reading pane; v2007
		/// watches the navigation pane, to-do bar and reading pane. An unknown version watches no
		/// pane but still gets the hide message.
		/// </summary>
		internal void AddExplorerWindowsForSearching(ADXOlExplorerArguments ExplorerArgs)
		{
			ReceiverAddHideReadingPaneWindowMessage();

			switch(OutlookVersion)
			{				
				case ADXOutlookVersion.v2000:
				{
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlOutlookBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlFolderList);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlReadingPane);
					break;
				}
				case ADXOutlookVersion.v2002:
				{
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlOutlookBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlFolderList);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlReadingPane);
					break;
				}
				case ADXOutlookVersion.v2003:
				{
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlNavigationPane);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlReadingPane);
					break;
				}
				case ADXOutlookVersion.v2007:
				{
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlNavigationPane);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlTodoBar);
					AddExplorerWindowForSearching(ExplorerArgs.ExplorerWindowHandle,  AdxItemType.OlReadingPane);
					break;
				}			
			}
		}

		/// <summary>
		/// Drops the move watcher entry for this explorer, then every watch object whose host is
		/// the explorer window. Removing an absent key from the Hashtable does nothing.
		/// </summary>
		internal void DeleteExplorerWindowsForSearching(ADXOlExplorerArguments ExplorerArgs)
		{
			moveReadingPaneWatchObjects.Remove(ExplorerArgs.ExplorerWindowHandle);
			if(_watchEngine != null)
			{
				_watchEngine.DeleteByHostHandle(ExplorerArgs.ExplorerWindowHandle);
			}
		}

		/// <summary>
		/// Removes every watch object hosted by the inspector window. It does nothing before
		/// initialization or after the engine has stopped.
		/// </summary>
		internal void DeleteInspectorWindowsForSearching(ADXOlInspectorArguments InspectorArgs)
		{
			if(_watchEngine != null)
			{
				_watchEngine.DeleteByHostHandle(InspectorArgs.InspectorWindowHandle);
			}
		}


		/// <summary>
		/// For the given pane type, the receiver window first gets show and hide messages wired to
		/// the common handlers, once per message type. A new watch object then gets handler-less
		/// copies of the same message types, which it only uses to post. Types other than the five
		/// below add nothing, and the method expects the receiver window and watch engine to exist.
		/// </summary>
		private void AddWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			WatchObject watchObject;

			if (ItemType == AdxItemType.OlTodoBar)
			{
				if(!_receiverWindow.Exists(typeof(ShowTodoBarMessage)))
				{
					VisibleChangeWindow_EventHandler showAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowShow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new ShowTodoBarMessage(this.ReceiverWindowHandle, showAdxWindow));
				}
				if(!_receiverWindow.Exists(typeof(HideTodoBarMessage)))
				{
					VisibleChangeWindow_EventHandler hideAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowHide);
					_receiverWindow.AddReceiverCustomMessage(
						new HideTodoBarMessage(this.ReceiverWindowHandle, hideAdxWindow));
				}

				// The item type and version are passed as ints so the watch object can ask the
				// shared handle finder for this pane's window under the host.
				watchObject 
					= new VisibleChangeWindowWatchObject(outlookHandleFinder, 
					new ShowTodoBarMessage(this.ReceiverWindowHandle, null), 
					new HideTodoBarMessage(this.ReceiverWindowHandle, null),
					HostHandle, (int)ItemType, (int)OutlookVersion);
				_watchEngine.Add(watchObject);

			}
			if (ItemType == AdxItemType.OlNavigationPane)
			{
				if(!_receiverWindow.Exists(typeof(ShowNavigationPaneMessage)))
				{
					VisibleChangeWindow_EventHandler showAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowShow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new ShowNavigationPaneMessage(this.ReceiverWindowHandle, showAdxWindow));
				}
				if(!_receiverWindow.Exists(typeof(HideNavigationPaneMessage)))
				{
					VisibleChangeWindow_EventHandler hideAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowHide);
					_receiverWindow.AddReceiverCustomMessage(
						new HideNavigationPaneMessage(this.ReceiverWindowHandle, hideAdxWindow));
				}

				watchObject 
					= new VisibleChangeWindowWatchObject(outlookHandleFinder, 
					new ShowNavigationPaneMessage(this.ReceiverWindowHandle, null), 
					new HideNavigationPaneMessage(this.ReceiverWindowHandle, null),
					HostHandle, (int)ItemType, (int)OutlookVersion);
				_watchEngine.Add(watchObject);
			}
			if (ItemType == AdxItemType.OlReadingPane)
			{
				if(!_receiverWindow.Exists(typeof(ShowReadingPaneMessage)))
				{
					VisibleChangeWindow_EventHandler showAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowShow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new ShowReadingPaneMessage(this.ReceiverWindowHandle, showAdxWindow));
				}
				if(!_receiverWindow.Exists(typeof(HideReadingPaneMessage)))
				{
					VisibleChangeWindow_EventHandler hideAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowHide);
					_receiverWindow.AddReceiverCustomMessage(
						new HideReadingPaneMessage(this.ReceiverWindowHandle, hideAdxWindow));
				}

				watchObject 
					= new VisibleChangeWindowWatchObject(outlookHandleFinder, 
					new ShowReadingPaneMessage(this.ReceiverWindowHandle, null), 
					new HideReadingPaneMessage(this.ReceiverWindowHandle, null),
					HostHandle, (int)ItemType, (int)OutlookVersion);
				_watchEngine.Add(watchObject);
			}
			if (ItemType == AdxItemType.OlFolderList)
			{
				if(!_receiverWindow.Exists(typeof(ShowFolderListMessage)))
				{
					VisibleChangeWindow_EventHandler showAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowShow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new ShowFolderListMessage(this.ReceiverWindowHandle, showAdxWindow));
				}
				if(!_receiverWindow.Exists(typeof(HideFolderListMessage)))
				{
					VisibleChangeWindow_EventHandler hideAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowHide);
					_receiverWindow.AddReceiverCustomMessage(
						new HideFolderListMessage(this.ReceiverWindowHandle, hideAdxWindow));
				}

				watchObject 
					= new VisibleChangeWindowWatchObject(outlookHandleFinder, 
					new ShowFolderListMessage(this.ReceiverWindowHandle, null), 
					new HideFolderListMessage(this.ReceiverWindowHandle, null),
					HostHandle, (int)ItemType, (int)OutlookVersion);
				_watchEngine.Add(watchObject);
			}			
			if (ItemType == AdxItemType.OlOutlookBar)
			{
				if(!_receiverWindow.Exists(typeof(ShowOutlookBarMessage)))
				{
					VisibleChangeWindow_EventHandler showAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowShow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new ShowOutlookBarMessage(this.ReceiverWindowHandle, showAdxWindow));
				}
				if(!_receiverWindow.Exists(typeof(HideOutlookBarMessage)))
				{
					VisibleChangeWindow_EventHandler hideAdxWindow = new VisibleChangeWindow_EventHandler(this.OnCommonReceiverWindowHide);
					_receiverWindow.AddReceiverCustomMessage(
						new HideOutlookBarMessage(this.ReceiverWindowHandle, hideAdxWindow));
				}

				watchObject 
					= new VisibleChangeWindowWatchObject(outlookHandleFinder, 
					new ShowOutlookBarMessage(this.ReceiverWindowHandle, null), 
					new HideOutlookBarMessage(this.ReceiverWindowHandle, null),
					HostHandle, (int)ItemType, (int)OutlookVersion);
				_watchEngine.Add(watchObject);
			}			
		}

		/// <summary>
		/// Explorer-side name for AddWindowForSearching. Both paths add the same kind of watch
		/// objects.
		/// </summary>
		private void AddExplorerWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			AddWindowForSearching(HostHandle, ItemType);
		}

		/// <summary>
		/// Inspector-side name for AddWindowForSearching.
		/// </summary>
		private void AddInspectorWindowForSearching(IntPtr HostHandle, AdxItemType ItemType)
		{
			AddWindowForSearching(HostHandle, ItemType);
		}

		/// <summary>
		/// Each inspector gets its own show message bound to its window handle, so no Exists check
		/// applies. The watch object reports when the inspector's child window of the given item
		/// type appears. Nothing is added before the engine exists.
		/// </summary>
		private void ReceiverAddInspectorWindowForSearching(ADXOlInspectorArguments InspectorArgs)
		{
			if(_watchEngine != null)
			{
				ShowChildWindowMessage showChildWindowMessage 
					= new ShowChildWindowMessage(this.ReceiverWindowHandle, 
					InspectorArgs.InspectorWindowHandle, 
					new ShowChildWindow_EventHandler(this.OnCommonReceiverWindowShow));

				_receiverWindow.AddReceiverCustomMessage(showChildWindowMessage);

				ShowChildWindowWatchObject watchObject
					= new ShowChildWindowWatchObject(outlookHandleFinder, ReceiverWindowHandle, 
					InspectorArgs.InspectorWindowHandle, 
					(int)this.OutlookVersion, InspectorArgs.ItemType());
				_watchEngine.Add(watchObject);
			}
		}
		#endregion Add/Del Explorers		

		#region Move Reading Pane
		/// <summary>
		/// Callback for MoveReadingPaneWindowMessage. It ignores moves while an explorer is closing
		/// or when the host handle belongs to no registered explorer, otherwise it raises
		/// ADXReadingPaneMove with the new layout. The explorer reference is the one held by the
		/// ExplorerList entry, so it is dropped here and not released.
		/// </summary>
		private void OnMoveReadingPaneWindow(IntPtr HostHandle, int ItemType, ADXOlReadingPaneLayout ReadingPaneLayout )
		{
			if(State.isExplorerCloseRunning)
			{
				return;
			}

			object ExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref ExplorerObj);
			if (ExplorerObj != null)
			{				
				ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.NewExplorer);
				try
				{				
					DoReadingPaneMove(ExplorerArgs, ReadingPaneLayout);
				}
				finally
				{
					if(ExplorerArgs != null)
					{
						ExplorerArgs.Dispose();
					}
					ExplorerObj = null;
				}
			}
				
		}
		#endregion

		#region Common Window Events handlers
		
		/// <summary>
		/// Show callback shared by the receiver window's constructor handler, the pane show
		/// messages and the inspector child-window messages. It passes explorer panes and inspector
		/// windows to their own handlers.
		/// </summary>
		private void OnCommonReceiverWindowShow(IntPtr HostHandle, int ItemType)
		{
			switch (ItemType)
			{
				// The watch objects send back AdxItemType values: explorer panes, then inspector
				// types. Any other code is ignored.
				case (int)AdxItemType.OlFolderList:
				case (int)AdxItemType.OlOutlookBar:
				case (int)AdxItemType.OlNavigationPane:
				case (int)AdxItemType.OlReadingPane:
				case (int)AdxItemType.OlTodoBar:
					OnCommonExplorerWindowShow(HostHandle, ItemType);
					break;
				case (int)AdxItemType.OlMailInspector:
				case (int)AdxItemType.OlWordMailInspector:
				case (int)AdxItemType.OlAppointmentInspector:
				case (int)AdxItemType.OlTaskInspector:
				case (int)AdxItemType.OlContactInspector:
				case (int)AdxItemType.OlJournalInspector:
					OnCommonInspectorWindowShow(HostHandle, ItemType);
					break;
				default:
					break;
			}
		}
        
		/// <summary>
		/// Inspector-only hide callback given to the receiver window in DoAddinInitialize. Explorer
		/// pane codes fall to the default case, unlike in OnCommonReceiverWindowHide.
		/// </summary>
		private void OnCommonReceiverInspectorWindowHide(IntPtr HostHandle, int ItemType )
		{
			switch (ItemType)
			{				
				case (int)AdxItemType.OlMailInspector:
				case (int)AdxItemType.OlWordMailInspector:
				case (int)AdxItemType.OlAppointmentInspector:
				case (int)AdxItemType.OlTaskInspector:
				case (int)AdxItemType.OlContactInspector:
				case (int)AdxItemType.OlJournalInspector:
					OnCommonInspectorWindowHide(HostHandle, ItemType );
					break;
				default:
					break;                
			}
		}

		/// <summary>
		/// The old handle is read before the events object is rebound, then each item moves its
		/// forms from the old handle to the new one. Later lookups by handle, such as
		/// GetRegisterOutlookInspector, then find both the inspector and its forms under the new
		/// window.
		/// </summary>
		private void ChangeInspectorWindowHandle(OlInspectorEvents_BaseLogic inspectorEvents, IntPtr CurrentInspectorWindowHandle)
		{
			IntPtr OldInspectorWindowHandle = inspectorEvents.InspectorWindowHandle;
			inspectorEvents.SetInspectorWindowHandle(CurrentInspectorWindowHandle);
			
			for(int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].ChangeOutlookWindowHandle(OldInspectorWindowHandle, CurrentInspectorWindowHandle);
			}
		}

		/// <summary>
		/// Runs when a watched Word editor window hides. The inspector entry bound to that window
		/// asks the inspector object for its current window, first with true and then with false if
		/// that gives zero. When a different nonzero handle comes back, the inspector is rebound,
		/// its forms are shown in the new window, and that window is watched for hiding. Only the
		/// first matching entry is processed.
		/// </summary>
		private void OnAsyncWordEditorHide(IntPtr HostHandle, int ItemType)
		{
			State.isAsyncWordEditorHideRunning = true;
			try
			{
				for(int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
				{					
					OlInspectorEvents_BaseLogic inspectorEventsBaseLogic = (OlInspectorEvents_BaseLogic)this.inspectorsEvents.InspectorList[i];
					bool isEquals = HostHandle == inspectorEventsBaseLogic.InspectorWindowHandle;
					if (isEquals)
					{					
						//Get new Outlook InspectorWindowHandle from Outlook Inspector Object for Word
						IntPtr NewInspectorWindowHandle 
							= WindowsAPI.GetNewInspectorWindowHandle(inspectorEventsBaseLogic.inspectorObj, 
							this.OutlookVersion, true);
						
						if(NewInspectorWindowHandle == IntPtr.Zero)
						{							
							NewInspectorWindowHandle 
								= WindowsAPI.GetNewInspectorWindowHandle(inspectorEventsBaseLogic.inspectorObj, 
								this.OutlookVersion, false);							
						}
						string strCaption = string.Empty;
						// A failure while reading the caption is caught and its message kept
						// instead, so it cannot stop the rebinding below.
						try
						{
							strCaption = OutlookUtils.GetInspectorCaption(inspectorEventsBaseLogic.inspectorObj);
						}
						catch(Exception e)
						{
							strCaption = e.Message;
						} 
						if (NewInspectorWindowHandle  != IntPtr.Zero && 
							NewInspectorWindowHandle  != inspectorEventsBaseLogic.InspectorWindowHandle   )
						{
							ChangeInspectorWindowHandle(inspectorEventsBaseLogic, NewInspectorWindowHandle);

							// The arguments are built after ChangeInspectorWindowHandle, so
							// InspectorWindowHandle already holds the new window when the forms
							// are shown.
							using (ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, 
									   inspectorEventsBaseLogic.inspectorObj, 
									   inspectorEventsBaseLogic.InspectorWindowHandle, 
									   ADXOlCodeContext.NewInspector))
							{
								DoInspectorWindowShow(InspectorArgs);								
								if(_watchEngine != null)
								{
									WindowControl wm = new WindowControl();
									wm.HostHandle = InspectorArgs.InspectorWindowHandle;
									wm.WindowHandle = InspectorArgs.InspectorWindowHandle;
									wm.ItemType = ItemType;
									_watchEngine.AddWindowForHideControl(wm);                        
								}

							}
						}
						break;
					}                
				}
			}
			finally
			{
				State.isAsyncWordEditorHideRunning = false;
			}
		}

		/// <summary>
		/// Hide callback for panes and inspectors. Any item type not listed is ignored.
		/// </summary>
		private void OnCommonReceiverWindowHide(IntPtr HostHandle, int ItemType )
		{
			switch (ItemType)
			{
				case (int)AdxItemType.OlFolderList:
				case (int)AdxItemType.OlOutlookBar:
				case (int)AdxItemType.OlNavigationPane:
				case (int)AdxItemType.OlReadingPane:
				case (int)AdxItemType.OlTodoBar:
					OnCommonExplorerWindowHide(HostHandle, ItemType );
					break;
				case (int)AdxItemType.OlMailInspector:
				case (int)AdxItemType.OlWordMailInspector:
				case (int)AdxItemType.OlAppointmentInspector:
				case (int)AdxItemType.OlTaskInspector:
				case (int)AdxItemType.OlContactInspector:
				case (int)AdxItemType.OlJournalInspector:
					OnCommonInspectorWindowHide(HostHandle, ItemType );
					break;
				default:
					break;                
			}
		}

		/// <summary>
		/// Looks up the explorer registered for the host window and runs the show routine for the
		/// pane type with context NewExplorer. The arguments are disposed when the switch ends.
		/// </summary>
		private void OnCommonExplorerWindowShow(IntPtr HostHandle, int ItemType)
		{
			object ExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref ExplorerObj);
			
			using(ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, 
					   ExplorerObj, ADXOlCodeContext.NewExplorer))
			{
				switch (ItemType)
				{
					case (int)AdxItemType.OlOutlookBar:
						DoOutlookBarShow(ExplorerArgs);
						break;
					case (int)AdxItemType.OlFolderList:
						DoFolderListShow(ExplorerArgs);
						break;
					case (int)AdxItemType.OlNavigationPane:
						DoNavigationPaneShow(ExplorerArgs);
						break;
					case (int)AdxItemType.OlTodoBar:
						DoTodoBarShow(ExplorerArgs);
						break;
					case (int)AdxItemType.OlReadingPane:
						DoReadingPaneShow(ExplorerArgs);
						break;
				}
			}
			ExplorerObj = null;
		}

		/// <summary>
		/// Ignored while DoExplorerClose runs, because that method deletes the forms of the closing
		/// explorer itself. Hide callbacks for unregistered windows do nothing. The arguments use
		/// context ExplorerClose and are disposed in the finally block.
		/// </summary>
		private void OnCommonExplorerWindowHide(IntPtr HostHandle, int ItemType)
		{
			if(State.isExplorerCloseRunning)
			{
				return;
			}

			object ExplorerObj = null;
			GetRegisterExplorer(HostHandle, ref ExplorerObj);

			if (ExplorerObj != null)
			{
				ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, 
					ADXOlCodeContext.ExplorerClose);
				
				try
				{
					switch (ItemType)
					{
						case (int)AdxItemType.OlOutlookBar:
							DoOutlookBarHide(ExplorerArgs);
							break;
						case (int)AdxItemType.OlFolderList:
							DoFolderListHide(ExplorerArgs);
							break;
						case (int)AdxItemType.OlNavigationPane:
							DoNavigationPaneHide(ExplorerArgs);
							break;
						case (int)AdxItemType.OlTodoBar:
							DoTodoBarHide(ExplorerArgs);
							break;
						case (int)AdxItemType.OlReadingPane:
							DoReadingPaneHide(ExplorerArgs);
							break;
					}
				}
				finally
				{
					if(ExplorerArgs != null)
					{
						ExplorerArgs.Dispose();
					}
					ExplorerObj = null;
				}
			}
		}

		/// <summary>
		/// Only inspectors found in InspectorList are handled. Lookup is by the window handle the
		/// watch object reported, and that handle is passed on to the arguments.
		/// </summary>
		private void OnCommonInspectorWindowHide(IntPtr HostHandle, int ItemType )
		{
			object  InspectorObj = null;			
			GetRegisterOutlookInspector(HostHandle, ref InspectorObj);            
			if(InspectorObj != null)
			{
				ADXOlInspectorArguments InspectorArgs
					= new ADXOlInspectorArguments(this, InspectorObj, HostHandle, 
					ADXOlCodeContext.InspectorClose);
				try
				{
					DoInspectorWindowHide(InspectorArgs);
				}
				finally
				{
					if(InspectorArgs != null)
					{
						InspectorArgs.Dispose();
					}
					if (InspectorObj != null)
					{
						InspectorObj = null;
					}
				}
			}
		}

		/// <summary>
		/// The window is registered for hide control before any form is shown, so the engine
		/// reports later when this inspector window hides. The forms are then shown through
		/// DoInspectorWindowShow with context NewInspector.
		/// </summary>
		private void OnCommonInspectorWindowShow(IntPtr HostHandle, int ItemType )
		{
			object  InspectorObj = null;
			WindowControl wm = new WindowControl();
			wm.HostHandle = HostHandle;
			wm.WindowHandle = HostHandle;
			wm.ItemType = ItemType;
			if(_watchEngine != null)
			{
				_watchEngine.AddWindowForHideControl(wm); 
			}
			
			GetRegisterOutlookInspector(HostHandle, ref InspectorObj);
			ADXOlInspectorArguments InspectorArgs 
				= new ADXOlInspectorArguments(this, InspectorObj, HostHandle, ADXOlCodeContext.NewInspector);

			try
			{
				DoInspectorWindowShow(InspectorArgs);
			}
			finally
			{
				if(InspectorArgs != null)
				{
					InspectorArgs.Dispose();
				}
				if (InspectorObj != null)
				{
					InspectorObj = null;
				}
			}
		}

		private void OnDeleteEmulateWindowEvent(IntPtr EmulateWindowHandle)
		{            
		}

		/// <summary>
		/// Linear search of InspectorList by window handle. The first match wins, and InspectorObj
		/// is left as the caller set it, normally null, when nothing matches.
		/// </summary>
		private void GetRegisterOutlookInspector(IntPtr InspectorWindowHandle, ref object InspectorObj )
		{
			for(int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				if((this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle 
					== InspectorWindowHandle)
				{
					InspectorObj = (this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).inspectorObj;
					return;
				}
			}
		}

		/// <summary>
		/// Same search as GetRegisterOutlookInspector, but returns the events object so callers can
		/// change its window handle or emulate window.
		/// </summary>
		private void GetRegisterInspectorEvents(IntPtr InspectorWindowHandle, ref OlInspectorEvents_BaseLogic InspectorEvents)
		{
			for(int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				if((this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle 
					== InspectorWindowHandle)
				{
					InspectorEvents = this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic;
					return;
				}
			}
		}

		/// <summary>
		/// Linear search of ExplorerList by window handle. The first match's explorer object is
		/// returned, and ExplorerObj is left unchanged when nothing matches.
		/// </summary>
		private void GetRegisterExplorer(IntPtr ExplorerWindowHandle, ref object ExplorerObj )
		{
			for(int i = 0; i < this.explorersEvents.ExplorerList.Count; i++)
			{
				if((this.explorersEvents.ExplorerList[i] as OlExplorerEvents_BaseLogic).ExplorerWindowHandle == ExplorerWindowHandle)
				{
					ExplorerObj = (this.explorersEvents.ExplorerList[i] as OlExplorerEvents_BaseLogic)._Explorer;
					return;
				}
			}
		}

		#endregion

		#region Do
		

		/// <summary>
		/// Every item whose inspector context matches shows its form, so several items can place
		/// forms in one inspector.
		/// </summary>
		private void DoInspectorWindowShow(ADXOlInspectorArguments InspectorArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondInspectorContext(InspectorArgs))
				{
					DoShowInspectorForm(this.Items[i], InspectorArgs);
				}
			}
		}

		/// <summary>
		/// Word mail inspectors only hide their forms, which leaves them for FindInspectorForm when
		/// the window shows again. Other inspectors delete theirs. The emulate window tied to the
		/// inspector is deleted either way.
		/// </summary>
		private void DoInspectorWindowHide(ADXOlInspectorArguments InspectorArgs)
		{
			if (InspectorArgs.IsWordMail)
			{
				HideInspectorForms(InspectorArgs);
			}
			else
			{
				DeleteInspectorForms(InspectorArgs);
			}

			OlInspectorEvents_BaseLogic inspectorEvents = null;
			GetRegisterInspectorEvents(InspectorArgs.InspectorWindowHandle, ref inspectorEvents);                
			if(inspectorEvents != null)
			{                
				inspectorEvents.DeleteEmulateWindow();
			}
		}

		/// <summary>
		/// Nothing happens until initialization ends. ADXNavigationPaneShow fires with true before
		/// any form appears, then each matching item with an outlook bar layout shows its form.
		/// </summary>
		private void DoOutlookBarShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!State.WasAddinInitialize)
				return;
			if (this.ADXNavigationPaneShow != null)
			{
					
				using(NavigationPaneShowEventArgs args = new NavigationPaneShowEventArgs(true))
				{
					this.ADXNavigationPaneShow(this, args);								
				}
			}

			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsOutlookBarLayout)
					{
						DoShowExplorerForm(this.Items[i], ExplorerArgs);
					}
				}
			}
		}
        
		/// <summary>
		/// Folder list forms use the navigation pane layout, because GetExplorerAdxItemType maps
		/// BottomNavigationPane to OlFolderList on v2000 and v2002.
		/// </summary>
		private void DoFolderListShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!State.WasAddinInitialize)
				return;
			if (this.ADXNavigationPaneShow != null)
			{
					
				using(NavigationPaneShowEventArgs args = new NavigationPaneShowEventArgs(false))
				{
					this.ADXNavigationPaneShow(this, args);								
				}
			}

			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsNavigationPaneLayout)
					{
						DoShowExplorerForm(this.Items[i], ExplorerArgs);
					}
				}
			}
		}
        
		/// <summary>
		/// Same steps as the folder list show. On v2003 and v2007 BottomNavigationPane maps to
		/// OlNavigationPane.
		/// </summary>
		private void DoNavigationPaneShow(ADXOlExplorerArguments ExplorerArgs)
		{			
			if (!State.WasAddinInitialize)
				return;
			if (this.ADXNavigationPaneShow != null)
			{					
				using(NavigationPaneShowEventArgs args = new NavigationPaneShowEventArgs(false))
				{
					this.ADXNavigationPaneShow(this, args);								
				}
			}

			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsNavigationPaneLayout)
					{
						DoShowExplorerForm(this.Items[i], ExplorerArgs);
					}
				}
			}
		}

		/// <summary>
		/// Starts reading pane move tracking for one explorer once its reading pane window exists.
		/// When no reading pane window is found, nothing is added and a later show tries again.
		/// </summary>
		private void ReceiverAddMoveReadingPaneWindowMessage(ADXOlExplorerArguments ExplorerArgs)
		{
			if(OutlookVersion == ADXOutlookVersion.v2000 || OutlookVersion == ADXOutlookVersion.v2002)
			{
				return;
			}
			// Reading pane move tracking is used only on v2003 and later.
			IntPtr AppWindowHandle = outlookHandleFinder.GetAppWindowHandle((int)OutlookVersion, (int)AdxItemType.OlReadingPane, ExplorerArgs.ExplorerWindowHandle);
			if(AppWindowHandle != IntPtr.Zero)
			{
				if(!_receiverWindow.Exists(typeof(MoveReadingPaneWindowMessage)))
				{
					MoveReadingPaneWindow_EventHandler moveReadingPaneWindowHandler = 
						new MoveReadingPaneWindow_EventHandler(this.OnMoveReadingPaneWindow);                    
					_receiverWindow.AddReceiverCustomMessage(
						new MoveReadingPaneWindowMessage(this.ReceiverWindowHandle, moveReadingPaneWindowHandler));
				}

				// A watch object that stopped itself when the pane was hidden is replaced; a live one is kept.
				WatchObject watching = (WatchObject)moveReadingPaneWatchObjects[ExplorerArgs.ExplorerWindowHandle];
				// The watcher is kept in moveReadingPaneWatchObjects so a repeat show of the same
				// pane adds no second watcher.
				if(_watchEngine != null && (watching == null || watching.StopWatch))
				{
					MoveReadingPaneWindowWatchObject moveReadingPaneWindowWatchObject 
						= new  MoveReadingPaneWindowWatchObject(this.ReceiverWindowHandle, 
						ExplorerArgs.ExplorerWindowHandle, AppWindowHandle);
					
					_watchEngine.Add(moveReadingPaneWindowWatchObject);
					moveReadingPaneWatchObjects[ExplorerArgs.ExplorerWindowHandle] = moveReadingPaneWindowWatchObject;
				}
			}
		}

		/// <summary>
		/// The reading pane layout is read only when a handler is attached. The event fires before
		/// forms are shown, and move tracking is set up after them.
		/// </summary>
		private void DoReadingPaneShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!State.WasAddinInitialize)
				return;
			if (this.ADXReadingPaneShow != null)
			{
				IntPtr currentReadingPaneWindowHandle = 
					outlookHandleFinder.GetAppWindowHandle((int)OutlookVersion, (int)AdxItemType.OlReadingPane, ExplorerArgs.ExplorerWindowHandle);

				ADXOlReadingPaneLayout   CurrentLayout = MoveReadingPaneWindowWatchObject.CurrentLayout(
					currentReadingPaneWindowHandle );

				using(ReadingPaneShowEventArgs args = new ReadingPaneShowEventArgs(CurrentLayout))
				{
					this.ADXReadingPaneShow(this, args);								
				}
			}

			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsReadingPaneLayout)
					{
						DoShowExplorerForm(this.Items[i], ExplorerArgs);
					}
				}
			}
			ReceiverAddMoveReadingPaneWindowMessage(ExplorerArgs);
		}
		
		/// <summary>
		/// No ADX event belongs to the to-do bar. Only the matching items with a to-do bar layout
		/// show their forms.
		/// </summary>
		private void DoTodoBarShow(ADXOlExplorerArguments ExplorerArgs)
		{
			if (!State.WasAddinInitialize)
				return;
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsTodoBarLayout)
					{
						DoShowExplorerForm(this.Items[i], ExplorerArgs);
					}
				}
			}
		}        
        
		/// <summary>
		/// For each matching outlook bar item, forms that are not cached are deleted and the rest
		/// are hidden. ADXNavigationPaneHide fires with true after that, so handlers see the forms
		/// already gone.
		/// </summary>
		private void DoOutlookBarHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsOutlookBarLayout)
					{
						this.Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						this.Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}
			if(this.ADXNavigationPaneHide != null)
			{					
				using(NavigationPaneHideEventArgs args = new NavigationPaneHideEventArgs(true))
				{
					this.ADXNavigationPaneHide(this, args);								
				}
			}
		}
        
		/// <summary>
		/// Folder list hide uses navigation pane layout items, as the show path does, and raises
		/// ADXNavigationPaneHide with false after the forms are handled.
		/// </summary>
		private void DoFolderListHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsNavigationPaneLayout)
					{
						this.Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						this.Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}
			if(this.ADXNavigationPaneHide != null)
			{					
				using(NavigationPaneHideEventArgs args = new NavigationPaneHideEventArgs(false))
				{
					this.ADXNavigationPaneHide(this, args);								
				}
			}
		}
        
		/// <summary>
		/// Same steps as the folder list hide, for the v2003 and v2007 navigation pane.
		/// </summary>
		private void DoNavigationPaneHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsNavigationPaneLayout)
					{
						this.Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						this.Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}
			if(this.ADXNavigationPaneHide != null)
			{					
				using(NavigationPaneHideEventArgs args = new NavigationPaneHideEventArgs(false))
				{
					this.ADXNavigationPaneHide(this, args);								
				}
			}
		}
		/// <summary>
		/// Reading pane items delete their uncached forms and hide the rest, then
		/// ADXReadingPaneHide fires. Move tracking is not stopped here.
		/// </summary>
		private void DoReadingPaneHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsReadingPaneLayout)
					{
						this.Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						this.Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}
			if(this.ADXReadingPaneHide != null)
			{
				using(ReadingPaneHideEventArgs args = new ReadingPaneHideEventArgs())
				{
					this.ADXReadingPaneHide(this, args);								
				}
			}
		}

		/// <summary>
		/// To-do bar forms are deleted or hidden with no event, matching the show path.
		/// </summary>
		private void DoTodoBarHide(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
				{
					if(this.Items[i].IsTodoBarLayout)
					{
						this.Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						this.Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}            
		}

		/// <summary>
		/// Raised only when a handler is attached. The arguments are disposed right after the call.
		/// </summary>
		private void DoReadingPaneMove(ADXOlExplorerArguments ExplorerArgs, ADXOlReadingPaneLayout ReadingPaneLayout)
		{
			if(this.ADXReadingPaneMove != null)
			{
				using(ReadingPaneMoveEventArgs args = new ReadingPaneMoveEventArgs(ReadingPaneLayout))
				{
					this.ADXReadingPaneMove(this, args);								
				}
			}
		}
		#endregion Do

		/// <summary>
		/// Walks the host's COM add-ins and, for each connected one, calls DoExtensionEvent with
		/// Globals.extID, "Synchronize" and the key. A remoting proxy to ADXRemoteObject is called
		/// through Globals.CallRemoteMethod. Any other object is called by reflection on its base
		/// type. isNotifyAddin stays set for the whole broadcast so Synchronize here ignores it.
		/// </summary>
		private void NotifyAddins(string key)
		{
			try
			{
				ADXOlFormsManager.State.isNotifyAddin = true;
				try
				{
					object COMAddIns = null;
					try
					{
						COMAddIns = OutlookApplication.GetType().InvokeMember("COMAddIns", BindingFlags.GetProperty, 
							null, OutlookApplication, new object[]{});
						
						if(null == COMAddIns)
							ADXExceptionManager.DoError(new Exception("COM AddIns have not been determined."), 
								this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

						object addinsCount = COMAddIns.GetType().InvokeMember("Count", BindingFlags.GetProperty, 
							null, COMAddIns, new object[]{});

						// COM collections are indexed from 1, so the loop runs 1 through Count
						// inclusive.
						for(int i=1; i<=System.Convert.ToInt32(addinsCount); i++)
						{
							object COMAddIn = null;
							object addinObject = null;
							try
							{
								COMAddIn = COMAddIns.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, COMAddIns, new object[1] {i});
								if(System.Convert.ToBoolean(COMAddIn.GetType().InvokeMember("Connect", BindingFlags.GetProperty, null, COMAddIn, new object[]{})))
								{
									addinObject = COMAddIn.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, COMAddIn, new object[]{});
									if(null!=addinObject)
									{
										if(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(addinObject))
										{
											System.Runtime.Remoting.Proxies.RealProxy realProxy
												= System.Runtime.Remoting.RemotingServices.GetRealProxy(addinObject);
											System.Type type = realProxy.GetProxiedType();
											if(Globals.CompareADXStrings(type.Name, "ADXRemoteObject"))
											{
												Globals.CallRemoteMethod(addinObject, "DoExtensionEvent",
													new object[]{Globals.extID, "Synchronize", 
																	new object[]{key, new object[]{}}});												
											}
										}
										else
										{
											// DoExtensionEvent is looked up on the base type,
											// public or not, so it is found when the module's base
											// class declares it.
											System.Type type = addinObject.GetType().BaseType;
											if(null != type)
											{
												MethodInfo mi = type.GetMethod("DoExtensionEvent", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
												if(null != mi)
												{
													mi.Invoke(addinObject, new object[]{Globals.extID,"Synchronize", 
														new object[]{key, new object[]{}}});												
												}
											}
										}
									}					       
								}							
							}
							finally
							{
								// Each add-in entry is released in every iteration, even when
								// Connect is false or the call throws. The add-in object is only
								// dropped.
								if(COMAddIn != null)
									Globals.ReleaseComObject(COMAddIn);							

								if(addinObject != null)
									addinObject = null;
							}
						}
					}
					finally
					{
						if(COMAddIns != null)
						{
							Globals.ReleaseComObject(COMAddIns);
						}
					}
				}			
				catch(System.Exception e)
				{
					// Failures during the walk are shown to the user in a message box and are not
					// rethrown.
					MessageBox.Show(e.Message);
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
		/// Inspectors with a null object or a zero window handle are skipped before
		/// ProcessNewInspector is called.
		/// </summary>
		private void RefreshAllInspectors()
		{
			for(int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				IntPtr InspectorWindowHandle = (this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle;
				object InspectorObj = (this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).inspectorObj;

				if(InspectorObj != null && InspectorWindowHandle != IntPtr.Zero)
					ProcessNewInspector(InspectorObj, InspectorWindowHandle);
			}
		}
        
		/// <summary>
		/// Every open explorer is refreshed through RefreshCurrentFolder with context FolderEvent.
		/// Each explorer and the collection are released in finally blocks, and an error stops the
		/// loop and is reported.
		/// </summary>
		private void RefreshCurrentFolderForAllExplorers()
		{
			if(null == OutlookApplication) 
				return;
			try
			{
				object Explorers = null;
				try
				{
					Explorers = OutlookApplication.GetType().InvokeMember("Explorers", BindingFlags.GetProperty, null, OutlookApplication, new object[]{});
					if(null!=Explorers)
					{
						int ExplorersCount = 0;
						ExplorersCount = System.Convert.ToInt32(Explorers.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, Explorers, new object[]{}));
						for (int i = 1; i <= ExplorersCount; i++)
						{
							object Explorer = null;
							try
							{
								Explorer = Explorers.GetType().InvokeMember("Item", BindingFlags.GetProperty, null, Explorers, new object[1] {i});
								ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, Explorer, ADXOlCodeContext.FolderEvent);
								try
								{
									RefreshCurrentFolder(ExplorerArgs);
								}
								finally
								{
									if(ExplorerArgs != null)
										ExplorerArgs.Dispose();
								}

							}
							finally
							{
								if(Explorer != null)
								{
									Globals.ReleaseComObject(Explorer);
									Explorer = null;
								}
							}
						}
					}
				}
				finally
				{
					if(Explorers != null)
					{
						Globals.ReleaseComObject(Explorers);
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Refreshes only the active explorer, releasing it with Marshal.ReleaseComObject after the
		/// arguments are disposed.
		/// </summary>
		private void RefreshCurrentFolderForActiveExplorer()
		{
			object Explorer = null;
			try
			{
				try
				{
					Explorer = OutlookUtils.GetActiveExplorer(OutlookApplication);					
					using(ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, Explorer, ADXOlCodeContext.FolderEvent))
					{
						RefreshCurrentFolder(ExplorerArgs);
					}
				}
				finally
				{
					if(Explorer != null)
					{
						Marshal.ReleaseComObject(Explorer);
						Explorer = null;
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Makes the explorer reload its folder by switching it to the Outbox and back with
		/// painting locked on that explorer window. DoEvents lets the host finish the first switch
		/// before the second. isRefreshingFolder keeps the folder events caused by this from
		/// touching forms, and nothing happens when the current folder or the Outbox is unknown.
		/// </summary>
		private void RefreshCurrentFolder(ADXOlExplorerArguments ExplorerArgs)
		{
			if(null == ExplorerArgs) 
				return;

			try
			{
				State.isRefreshingFolder = true;
				try
				{
					if( ExplorerArgs.FolderObj != null && OutboxFolderObj != null)        
					{
						try
						{   
							WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
							OutlookUtils.SetExplorerFolder(ExplorerArgs.ExplorerObj, OutboxFolderObj, OutlookVersion);
							Application.DoEvents();
							OutlookUtils.SetExplorerFolder(ExplorerArgs.ExplorerObj, ExplorerArgs.FolderObj, OutlookVersion);
						}
						finally
						{
							// LockWindowUpdate allows one locked window at a time, so passing zero
							// unlocks it for every path, including an exception during the switch.
							WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
						}
						
					}
				}
				finally
				{
					State.isRefreshingFolder = false;
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		#region Outlook events
		/// <summary>
		/// Each later substring test overrides an earlier one, so a version string containing
		/// "11.0" ends as v2003. It throws when the owner gives no host or when no known number is
		/// found, and the caller reports the exception.
		/// </summary>
		private void SetOutlookVersion()
		{
			if(OutlookApplication != null)
			{				
				hostVersion = Convert.ToString(OutlookApplication.GetType().InvokeMember("Version", BindingFlags.GetProperty, 
					null, OutlookApplication, new object[] {}));
				if(Globals.IndexOfADXString(hostVersion, "9.0") >= 0)  outlookVersion = ADXOutlookVersion.v2000;
				if(Globals.IndexOfADXString(hostVersion, "10.0") >= 0) outlookVersion = ADXOutlookVersion.v2002;
				if(Globals.IndexOfADXString(hostVersion, "11.0") >= 0) outlookVersion = ADXOutlookVersion.v2003;
				if(Globals.IndexOfADXString(hostVersion, "12.0") >= 0) outlookVersion = ADXOutlookVersion.v2007;
				
				if(outlookVersion == ADXOutlookVersion.vUnknown)
				{
					throw new Exception("Outlook version has not defined. SetOutlookVersion.");
				}
				
			}
			else
			{
				throw new Exception("Unable get OutlookHost");
			}
		}

		/// <summary>
		/// The version is set first because the explorer sink takes hostVersion. Failures are
		/// reported through ADXExceptionManager and not rethrown, so DoAddinInitialize carries on.
		/// </summary>
		private void ConnectOutlookEvents()
		{
			try
			{
				
				if(OutlookApplication == null)
				{
					throw new Exception("Unable get OutlookHost");
				}
				if(OutlookApplication != null)                
				{                    
					SetOutlookVersion();
					this.explorersEvents = new OlExplorersEvents_SinkHelper(this, hostVersion);
					if (!this.explorersEvents.ConnectTo(OutlookApplication))
					{
						throw new Exception("ConnectOutlookEvents: explorersEvents.ConnectTo");
					}
					this.inspectorsEvents = new OlInspectorsEvents_SinkHelper(this);
					if (!this.inspectorsEvents.ConnectTo(OutlookApplication))
					{
						throw new Exception("ConnectOutlookEvents: inspectorsEvents.ConnectTo");
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Each sink removes its connection and is disposed and set to null. A second call finds
		/// both null and does nothing.
		/// </summary>
		private void DisconnectOutlookEvents()
		{
			try
			{
				if (this.explorersEvents != null)
				{
					this.explorersEvents.RemoveConnection();
					this.explorersEvents.Dispose();
					this.explorersEvents = null;
				}
				if (this.inspectorsEvents != null)
				{
					this.inspectorsEvents.RemoveConnection();
					this.inspectorsEvents.Dispose();
					this.inspectorsEvents = null;
				}
			}
			catch (Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}
		#endregion
		#region add-in module events
		/// <summary>
		/// The owner must implement IConnectionPointContainer. If it does not, the cast throws into
		/// SetOwner's catch. When the add-in events connection point is found, this component is
		/// advised as its sink and the cookie is kept for Unadvise.
		/// </summary>
		private void ConnectAddinModuleEvents()
		{            
			if(!this.DesignMode)
			{                                
                
				Guid IID_AddinEvents  = new Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");
				IConnectionPointContainer oConnectionPointContainer = (IConnectionPointContainer)owner;

				oConnectionPointContainer.FindConnectionPoint(ref IID_AddinEvents, out m_oConnectionPoint);

				if(null != m_oConnectionPoint)
				{
					m_oConnectionPoint.Advise(this , out m_Cookie);
				}
			}
		}

		/// <summary>
		/// Unadvises only when a cookie is held, and clears it so FinalizeClass and
		/// DoAddinBeginShutdown can both call this.
		/// </summary>
		private void DisconnectAddinModuleEvents()
		{
			if (m_Cookie != 0)
			{
				this.m_oConnectionPoint.Unadvise(m_Cookie);
				m_Cookie = 0;
			}                  
		}

		private void DoAddinStartupComplete(object sender, EventArgs ea)
		{
			
			Form myTmpForm = new Form();
			myTmpForm.Dispose();
		}

		/// <summary>
		/// Does nothing without a host. The Inbox name is read only when the Inbox object is
		/// returned, and the other folder references may still be null.
		/// </summary>
		private void InitDefaultFolders()
		{
			if(OutlookApplication != null)
			{
				InboxFolderObj = OutlookUtils.GetInboxFolder(OutlookApplication);
				if(InboxFolderObj != null)
				{
					InboxFullFolderName = OutlookUtils.GetFullFolderName(InboxFolderObj);
				}

				OutboxFolderObj = OutlookUtils.GetOutboxFolder(OutlookApplication);
				PublicFoldersObj = OutlookUtils.GetPublicFolders(OutlookApplication);
				PublicFoldersAllPublicFoldersObj = OutlookUtils.GetPublicFoldersAllPublicFolders(OutlookApplication);
			}			
		}

		/// <summary>
		/// Each reference is released and set to null, so the method can run in FinalizeClass,
		/// shutdown and explorer close one after another.
		/// </summary>
		private void ReleaseDefaultFolders()
		{
			if(InboxFolderObj != null)
			{
				Marshal.ReleaseComObject(InboxFolderObj);
				InboxFolderObj = null;
			}
			if(OutboxFolderObj != null)
			{
				Marshal.ReleaseComObject(OutboxFolderObj);
				OutboxFolderObj = null;
			}
			if(PublicFoldersObj != null)
			{
				Marshal.ReleaseComObject(PublicFoldersObj);
				PublicFoldersObj = null;
			}
			if(PublicFoldersAllPublicFoldersObj  != null)
			{
				Marshal.ReleaseComObject(PublicFoldersAllPublicFoldersObj);
				PublicFoldersAllPublicFoldersObj = null;
			}
		}
		
		/// <summary>
		/// Runs under WatchEngine.LockObject. DoExplorerClose calls it while already holding that
		/// lock, which works because C# lock is reentrant on the same thread. The move watcher map
		/// is cleared with the engine because its entries belonged to it.
		/// </summary>
		private void StopWatchEngine()
		{
			lock(WatchEngine.LockObject)
			{
				if(_watchEngine != null)
				{				
					_watchEngine.Stop();
					_watchEngine.Dispose();
					_watchEngine = null;
					moveReadingPaneWatchObjects.Clear();
				}
			}
		}

		/// <summary>
		/// Does nothing without a host. Otherwise it resets State, builds the receiver window, hook
		/// and messages, raises OnInitialize, then creates the watch engine. Next it saves the HTML
		/// file, loads the default folders, connects the host events and restores saved web view
		/// settings. Last, it prepares web view folders, registers and shows forms for each open
		/// explorer, and starts the engine. Failures are reported and not rethrown.
		/// </summary>
		private void DoAddinInitialize(object sender, EventArgs ea)
		{
			if(OutlookApplication == null)
				return;

			try
			{				
				State.Restore();

				try
				{
					// Show and hide go to the common dispatchers. Inspector-only hides go to
					// OnCommonReceiverInspectorWindowHide, and Word editor hides go to
					// OnAsyncWordEditorHide.
					Window_EventHandler showOutlookBarWindow = new Window_EventHandler(this.OnCommonReceiverWindowShow);
					Window_EventHandler hideOutlookBarWindow = new Window_EventHandler(this.OnCommonReceiverWindowHide);
					Window_EventHandler hideInspectorBarWindow = new Window_EventHandler(this.OnCommonReceiverInspectorWindowHide);
					Window_EventHandler asyncHideInspectorBarWindow = new Window_EventHandler(this.OnAsyncWordEditorHide);
                    _receiverWindow = new ADXOlReceiverWindow(this, Globals.ADXOlReceiverWindowCaption, 
                        showOutlookBarWindow, hideOutlookBarWindow, null, hideInspectorBarWindow, asyncHideInspectorBarWindow);
                    _outlookHook = new ADXOLHook();

					RegisterMessages();
													
					State.isAddinInitialize = true;

					bool isOutlookPatchNeeded 
						= OutlookUtils.ExplorersCount(OutlookApplication) == 0;
					if (isOutlookPatchNeeded)
					{ 
					}

					if(null != OnInitialize)
					{
						OnInitialize();
					}                    

					// The engine is created here but started only after every open explorer's
					// panes are added below.
					_watchEngine = new WatchEngine(ReceiverWindowHandle);
					
					Globals.SaveHTMLFile(Globals.HTMLFileFullName(AddinModule));
					InitDefaultFolders();
					ConnectOutlookEvents();

					// Settings a previous run stored in the registry are restored before any
					// folder is changed again, so the saved originals stay the ones written by
					// StoreFolderSettingsInRegistry.
					RestoreWebViewFolderSettings();

					object ActiveExplorer = null;
					ADXOlExplorerArguments ExplorerArgs = null;
					// Only when an item uses a web view: every store's folders are walked to set
					// their web views, and the active explorer is refreshed so the change shows,
					// unless a web view load already happened.
					if(HasWebViewPane)
					{
						ActiveExplorer = OutlookUtils.GetActiveExplorer(OutlookAppObj);
						ExplorerArgs = null;
						try
						{							
							ProcessRootFoldersWebViewPane(ActiveExplorer);
							ExplorerArgs = new ADXOlExplorerArguments(this, ActiveExplorer, ADXOlCodeContext.Initialize);
							if(!State.WasWebViewLoad)
							{
								RefreshCurrentFolder(ExplorerArgs);
							}
						}
						finally
						{
							if(ExplorerArgs != null)
							{
								ExplorerArgs.Dispose();                                 
							}
							if(ActiveExplorer != null)
							{
								Marshal.ReleaseComObject(ActiveExplorer);
								ActiveExplorer = null;
							}
						}

					}

					object _Explorers = OutlookUtils.GetExplorers(OutlookApplication);					
					int _ExplorerCount = OutlookUtils.ExplorersCount(OutlookApplication);
                    
					try
					{
						for (int ExplorerIndex = 1; ExplorerIndex <= _ExplorerCount; ExplorerIndex++)
						{                        
							
							ActiveExplorer = _Explorers.GetType().InvokeMember("Item", BindingFlags.GetProperty, 
								null, _Explorers, new object[1] {ExplorerIndex});

							ExplorerArgs = new ADXOlExplorerArguments(this, ActiveExplorer, ADXOlCodeContext.Initialize);
							// Registration puts the explorer into ExplorerList so later lookups by
							// window handle find it, even when form showing below is skipped.
							explorersEvents.RegisterExplorer(ActiveExplorer);                        
							if(!State.WasWebViewLoad)
							{
								try
								{
									try
									{
										// Painting is locked while every form is placed and
										// unlocked in finally, before watching begins.
										WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
										for (int i = 0; i < this.Items.Count; i++)
										{
											if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
											{
												// All five explorer layouts are shown at once for
												// explorers that exist at startup.
												if(this.Items[i].IsSuperGridLayout || this.Items[i].IsReadingPaneLayout
													 || this.Items[i].IsNavigationPaneLayout || this.Items[i].IsOutlookBarLayout
													 || this.Items[i].IsTodoBarLayout)
												{
													DoShowExplorerForm(this.Items[i], ExplorerArgs);
												}
											}
										}
									}
									finally
									{
										WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
									}
									// Watch objects for this explorer's panes are added after its
									// forms are shown.
									AddExplorerWindowsForSearching(ExplorerArgs);
								}
								finally
								{
									ExplorerArgs.Dispose();
									ActiveExplorer = null;
								}
							}
						}
					}
					finally
					{
						if(_Explorers != null)
						{
							Marshal.ReleaseComObject(_Explorers);								
						}
					}
					// Reached only when no earlier step threw, so a failure leaves the engine
					// unstarted.
					_watchEngine.Start();                    
				}
				catch(Exception e)
				{
					ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				}
            
			}
			finally
			{
				// The finally block marks initialization done even after a failure, so the
				// pane-show handlers stop waiting for it.
				State.isAddinInitialize = false;
				State.WasAddinInitialize = true;			
			}
		}
        

		/// <summary>
		/// The item fills AppWindowProp with the window its form should attach to for this
		/// explorer. Nothing happens when that handle is zero or negative. A form already made for
		/// this explorer is reused, otherwise the item supplies one, and it is initialized and
		/// shown only while hidden, so repeated show events leave a visible form alone.
		/// </summary>
		private void DoShowExplorerForm(ADXOlFormsCollectionItem Item, ADXOlExplorerArguments ExplorerArgs)
		{
			AppWindowProperty AppWindowProp = new AppWindowProperty();
			Item.SetExplorerAppWindowProperty(ExplorerArgs, ref AppWindowProp);
			AppWindowProp.ReceiverHandle = ReceiverWindowHandle;

			if(((long)AppWindowProp.WindowHandle) > 0)
			{
                // SendMessage waits for the target window's reply, which gives the subclass type
                // of that window. A reply of 202 shows a message box and no form.
                int typeSublass = (int)WindowsAPI.SendMessage(AppWindowProp.WindowHandle, Globals.msgGetTypeSublass, IntPtr.Zero, IntPtr.Zero);
                if (typeSublass == 202)
                {
		            MessageBox.Show("ADX Extensions for Outlook: The current version does not support work with Delphi(VCL) add-ins.", "ADX Extensions");
                }
                else
                {
					if(((long)AppWindowProp.WindowHandle) > 0)
				{
					ADXOlForm form = Item.FindExplorerForm(ExplorerArgs);
					if (form == null) 
					{
						form = Item.GetForm();
					}
					if ((form != null) && (form.Visible == false))
					{
						form.InitializeForm(ExplorerArgs);
						form.AdxOlShow( AppWindowProp);
					}
				}
				else
				{
					
				}
			}
		}
		}

		/// <summary>
		/// The receiver handle is set before the item fills in the window, unlike the explorer
		/// path. For Word mail inspectors an emulate window is made once per inspector, and resize
		/// tracking is added when DoEmulateWindowHandle asks for it. The form is then reused or
		/// obtained and shown only while hidden.
		/// </summary>
		private void DoShowInspectorForm(ADXOlFormsCollectionItem Item, ADXOlInspectorArguments InspectorArgs)
		{
			AppWindowProperty AppWindowProp = new AppWindowProperty();
			
			AppWindowProp.ReceiverHandle = ReceiverWindowHandle;
			Item.SetInspectorAppWindowProperty(InspectorArgs, ref AppWindowProp);

			if(((long)AppWindowProp.WindowHandle) > 0)
			{
                int typeSublass = (int)WindowsAPI.SendMessage(AppWindowProp.WindowHandle, Globals.msgGetTypeSublass, IntPtr.Zero, IntPtr.Zero);
                if (typeSublass == 202)
                {
                    MessageBox.Show("ADX Extensions for Outlook: The current version does not support work with Delphi(VCL) add-ins.", "ADX Extensions .NET");                
                }
                else
                {
				    if(InspectorArgs.IsWordMail)
				    {
					    OlInspectorEvents_BaseLogic InspectorEvents = null;
					    // The inspector is expected to be registered, since the events object is
					    // used below without a null check.
					    GetRegisterInspectorEvents(InspectorArgs.InspectorWindowHandle, ref InspectorEvents);
					    IntPtr emulateHostHandle = IntPtr.Zero;
					    bool needAddWindowForResizeControl = false;
					    // A zero emulate handle means none exists for this inspector yet. Later
					    // shows reuse the existing one.
					    if(InspectorEvents.emulateWindowHandle == IntPtr.Zero)
					    {
						    InspectorEvents.windowHandle = AppWindowProp.WindowHandle;
                            InspectorEvents.DoEmulateWindowHandle(ref emulateHostHandle, ref needAddWindowForResizeControl);
					    }
					    if(needAddWindowForResizeControl)
					    {
						    WindowControl cm = new WindowControl();
						    cm.HostHandle = InspectorArgs.InspectorWindowHandle;
						    cm.ReceiverHandle = emulateHostHandle;
						    cm.WindowHandle = AppWindowProp.WindowHandle;
						    _watchEngine.AddWindowForResizeControl(cm);
					    }
                    
					    // The form receives the emulate window handle along with the real window
					    // it attaches to.
					    AppWindowProp.EmulateWindowHandle = InspectorEvents.emulateWindowHandle;				
				    }

				    if(((long)AppWindowProp.WindowHandle) > 0)
				    {
					    ADXOlForm form = Item.FindInspectorForm(InspectorArgs);
					    if (form == null) 
					    {
						    form = Item.GetForm();
					    }
					    if ((form != null) && (form.Visible == false))
					    {
						    form.InitializeForm(InspectorArgs);
						    form.AdxOlShow( AppWindowProp);
					    }
				    }
				    else
				    {
					    MessageBox.Show("DoShowInspectorForm:  Window not found. ");
				    }
                }
			}
		}

		/// <summary>
		/// Shows a hidden inspector form in the given inspector through its own item. Visible forms
		/// and explorer forms are left alone.
		/// </summary>
		internal void TryShowInInspector(ADXOlForm Form, object InspectorObj, IntPtr InspectorWindowHandle)
		{
			if(Form.Visible == false)
			{
				 if(Form.IsInspectorForm)
				 {
					 using(ADXOlInspectorArguments InspectorArgs = new ADXOlInspectorArguments(this, 
							InspectorObj, InspectorWindowHandle, ADXOlCodeContext.NewInspector))
					{
						DoShowInspectorForm(Form.Item, InspectorArgs);
					}
				 }
			}
		}

		/// <summary>
		/// Shows a hidden explorer form in the given explorer through its own item, with context
		/// NewExplorer.
		/// </summary>
		internal void TryShowInExplorer(ADXOlForm Form, object ExplorerObj, IntPtr ExplorerWindowHandle)
		{
			if(Form.Visible == false)
			{
				if(Form.IsExplorerForm)
				{
					using(ADXOlExplorerArguments ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, ADXOlCodeContext.NewExplorer))
					{
						this.DoShowExplorerForm(Form.Item, ExplorerArgs);
					}
				}
			}
		}
        		
		private void DoAddinFinalize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Saved web view settings are restored first, then every explorer is refreshed so it
		/// redraws its folder with the restored settings.
		/// </summary>
		private void DoPreparationDisableAddinInCOMAddinsDialog()
		{
			RestoreWebViewFolderSettings();
			RefreshCurrentFolderForAllExplorers();
		}

		/// <summary>
		/// isShutdown stays set for the whole teardown so folder events raised by the refresh below
		/// are ignored. The steps mirror FinalizeClass with forms removed as well, and Dispose at
		/// the end runs FinalizeClass again. There each step finds its field already null or
		/// released and skips it.
		/// </summary>
		private void DoAddinBeginShutdown(object sender, EventArgs e)
		{
			State.isShutdown = true;

			try
			{
				// Folders are refreshed only while at least one explorer exists to redraw them.
				bool isRestoreFolder = OutlookUtils.ExplorersCount(OutlookApplication) > 0;
				if (isRestoreFolder)
				{
					DoPreparationDisableAddinInCOMAddinsDialog();
				}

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
				if (this.items != null)
				{
					this.items.Dispose();
					this.items = null;
				}
				ReleaseCallingAssembly();
			}
			finally
			{
				State.isShutdown = false;
				Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Raw version string read in SetOutlookVersion. It is empty before ConnectOutlookEvents
		/// runs.
		/// </summary>
		internal string HostVersion
		{
			get
			{
				return hostVersion;
			}
		}

		/// <summary>
		/// Parsed host version. It stays vUnknown until ConnectOutlookEvents runs
		/// SetOutlookVersion.
		/// </summary>
		internal ADXOutlookVersion OutlookVersion
		{
			get
			{
				return outlookVersion;		
			}
		}

		/// <summary>
		/// After this, AddinModule and OutlookApplication return null, so every host lookup that
		/// follows gives nothing.
		/// </summary>
		internal void ReleaseOwner()
		{
			owner = null;
		}

		/// <summary>
		/// Stored and returned with no other logic in this class.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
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

		
		/// <summary>
		/// Zero until SetWordThreadID stores a value.
		/// </summary>
		internal IntPtr WordThreadID
		{
			get
			{
				return wordThreadID;
			}
		}
		internal void SetWordThreadID(IntPtr ThreadID)
		{
			this.wordThreadID = ThreadID;
		}
        
		/// <summary>
		/// False for a zero handle or before the explorer sink exists. Otherwise it is a linear
		/// search of ExplorerList by window handle.
		/// </summary>
		internal bool IsRegisterExplorer(IntPtr ExplorerWindowHandle)
		{
			if(ExplorerWindowHandle == IntPtr.Zero)
			{
				return false;
			}
			if(this.explorersEvents == null)
			{
				return false;
			}
			for(int i = 0; i < this.explorersEvents.ExplorerList.Count; i++)
			{
				if((this.explorersEvents.ExplorerList[i] as OlExplorerEvents_BaseLogic).ExplorerWindowHandle 
					== ExplorerWindowHandle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// False for a null object or before the explorer sink exists. Otherwise the sink decides
		/// whether the object is already in its list.
		/// </summary>
		internal bool IsRegisterExplorer(object ExplorerObj)
		{
			if (ExplorerObj == null)
			{
				return false;
			}
			if(this.explorersEvents == null)
			{
				return false;
			}

			return this.explorersEvents.ExistsInListAtObj(ExplorerObj);
		}

		/// <summary>
		/// Watching starts for the new explorer's panes. On v2007 its forms are shown at once. On
		/// other versions OutlookNewExplorerJustNowOccured is set, the first folder switch skips
		/// its hiding pass, and the forms appear through the folder switch and pane-show callbacks.
		/// Failures are reported.
		/// </summary>
		internal void DoExplorerNew(ADXOlExplorerArguments ExplorerArgs)
		{
			State.isNewExplorerRunning = true;
			try
			{
				AddExplorerWindowsForSearching(ExplorerArgs);
                
				State.OutlookNewExplorerJustNowOccured = !(OutlookVersion == ADXOutlookVersion.v2007);                

				if(OutlookVersion == ADXOutlookVersion.v2007)
				{
					for (int i = 0; i < this.Items.Count; i++)
					{
						if(this.Items[i].CorrespondExplorerContext(ExplorerArgs))
						{
							if(this.Items[i].IsSuperGridLayout || this.Items[i].IsReadingPaneLayout
								|| this.Items[i].IsNavigationPaneLayout || this.Items[i].IsOutlookBarLayout
								|| this.Items[i].IsTodoBarLayout)
							{
								DoShowExplorerForm(this.Items[i], ExplorerArgs);
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			finally
			{
				State.isNewExplorerRunning = false;
			}

		}

		/// <summary>
		/// Ignored during a folder refresh. Every item's form instances are scanned, with the count
		/// taken once per item, and each non-null form raises its selection event only when it
		/// shows in this explorer.
		/// </summary>
		internal void DoExplorerSelectionChange(ADXOlExplorerArguments ExplorerArgs)
		{
			if(State.isRefreshingFolder)
				return;
			for (int i = 0; i < this.Items.Count; i++)
			{
				for(int k=0, count = this.Items[i].formInstances.Count; k<count; k++)
				{
					if(this.Items[i].formInstances[k] != null)
					{
						ADXOlForm form = (ADXOlForm)this.Items[i].formInstances[k];
						// Only the visible forms of this explorer get the event.
						bool RaiseADXSelectionChange = 
							form.outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle &&
							form.Visible;
						if(RaiseADXSelectionChange)
						{
							form.RaiseADXSelectionChange(this);
						}
					}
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
				return this._isExplorerForm;
			}
		}

		internal bool IsInspectorForm
		{
			get 
			{
				return this._isInspectorForm;
			}
		}

		/// <summary>
		/// The explorer and inspector checks are independent, so a form is looked up under its
		/// outlookWindowHandle in each list it claims. A window that is no longer registered gets
		/// nothing.
		/// </summary>
		internal void TryShow(ADXOlForm form)
		{
			if (form.IsExplorerForm)
			{
				object ExplorerObj = null;
				GetRegisterExplorer(form.outlookWindowHandle, ref ExplorerObj);
				try
				{
					if(ExplorerObj != null)
					{
						TryShowInExplorer(form, ExplorerObj, form.outlookWindowHandle);
					}                    
				}
				finally
				{
					if(ExplorerObj != null)
					{
						ExplorerObj = null;
					}
				}
			}

			if (form.IsInspectorForm)
			{
				object InspectorObj = null;
				GetRegisterOutlookInspector(form.outlookWindowHandle, ref InspectorObj);
				try
				{
					if(InspectorObj != null)
					{
						TryShowInInspector(form, InspectorObj, form.outlookWindowHandle);
					}
				}
				finally
				{
					if(InspectorObj != null)
					{
						InspectorObj = null;
					}
				}
			}
		}
        
		/// <summary>
		/// Inspectors with a zero window handle are skipped.
		/// </summary>
		internal void ProcessAllInspectorClose()
		{
			for (int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				IntPtr InspectorWindowHandle = (this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle;
				if(InspectorWindowHandle != IntPtr.Zero)
					ProcessInspectorClose(InspectorWindowHandle);
			}
		}

		internal void ProcessInspectorClose(IntPtr InspectorWindowHandle)
		{ 
		}

		/// <summary>
		/// Each item removes the forms whose inspector no longer exists.
		/// </summary>
		internal void DeleteFormsForAbsentInspectors()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].DeleteFormsForAbsentInspectors();
			}
		}

		internal void RestoreDataForExistentInspectors()
		{
		}

		
		internal void DoInspectorClose(ADXOlInspectorArguments InspectorArgs)
		{
		}        

		internal bool isClosingOutlookOnExplorerClose
		{
			get
			{
				// The host counts explorers differently by version. On v2000 the closing explorer
				// is still counted, so at most 1 means the last one. On v2002, v2003 and v2007 it
				// is already gone, so 0 means the last one. On an unknown version every close is
				// treated as closing the host.
				switch(OutlookVersion)
				{
					case ADXOutlookVersion.v2000:
					{
						return OutlookUtils.ExplorersCount(OutlookApplication) <= 1;                        
					}
					case ADXOutlookVersion.v2002:
					{
						return OutlookUtils.ExplorersCount(OutlookApplication) == 0;                        
					}
					case ADXOutlookVersion.v2003:
					case ADXOutlookVersion.v2007:
					{
						return OutlookUtils.ExplorersCount(OutlookApplication) == 0;                        
					}
					default:
					{
						return true;                        
					}
				}
			}
		}

		/// <summary>
		/// Raised only when a handler is attached. The sender argument is not passed on.
		/// </summary>
		internal void DoExplorerActivate(object sender)
		{
			if(null != OnExplorerActivate)
			{
				OnExplorerActivate(this);
			}
		}

		internal void FreeExistentInspectors()
		{
		}

		internal void FreeExistentExplorers()
		{
		}

		/// <summary>
		/// Ignores pane-hide callbacks while running and holds WatchEngine.LockObject throughout.
		/// When this is the last explorer, everything is torn down as in shutdown. Otherwise only
		/// this explorer's forms are deleted. Failures are reported.
		/// </summary>
		internal void DoExplorerClose(ADXOlExplorerArguments ExplorerArgs)
		{
			State.isExplorerCloseRunning = true;
			try
			{
				lock(WatchEngine.LockObject)
				{
					if(isClosingOutlookOnExplorerClose)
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
					{
						DeleteExplorerForms(ExplorerArgs);
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			finally
			{
				State.isExplorerCloseRunning = false;
			}
		}
		
		/// <summary>
		/// Skipped during shutdown or a folder refresh, returning before the try so the flag stays
		/// unset. Otherwise every super-grid item hides its forms in this explorer, and the finally
		/// block sets BeforeViewSwitchJustNowOccured even if hiding throws.
		/// </summary>
		internal void DoExplorerBeforeViewSwitch(ADXOlExplorerArguments ExplorerArgs)
		{            
			bool NeedSkip = State.isShutdown || State.isRefreshingFolder;
			if (NeedSkip) 
				return;
			try
			{
				for (int i = 0; i < Items.Count; i++)
				{
					if(Items[i].IsSuperGridLayout)
					{
						Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
			}
			finally
			{				
				State.BeforeViewSwitchJustNowOccured =true;
			}
		} 

		/// <summary>
		/// ExplorerArgs holds the folder being left and NewFolderExplorerArgs the folder being
		/// entered. Grid, web view and reading pane forms are hidden for the old folder. Pane items
		/// that do not match the new folder hide their forms there. Both before-switch events fire,
		/// and the new folder gets its web view if an item needs one.
		/// </summary>
		internal void DoExplorerBeforeFolderSwitch(ADXOlExplorerArguments ExplorerArgs, 
			ADXOlExplorerArguments NewFolderExplorerArgs)
		{            
			bool NeedSkip = State.isShutdown || State.isRefreshingFolder;
			if (NeedSkip) 
				return;
			try
			{
				// After a new explorer on versions other than v2007, this hiding and the events
				// are skipped. The skip flag below is still set.
				if(!State.OutlookNewExplorerJustNowOccured)
				{                
					try
					{
						WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);

						for (int i = 0; i < Items.Count; i++)
						{
							if(Items[i].IsSuperGridLayout || Items[i].IsWebViewPaneLayout || Items[i].IsReadingPaneLayout)
							{
								Items[i].HideExplorerForms(ExplorerArgs);
							}
							if(Items[i].IsNavigationPaneLayout || Items[i].IsReadingPaneLayout
								|| Items[i].IsOutlookBarLayout || Items[i].IsTodoBarLayout)
							{                            
								if(!Items[i].CorrespondExplorerContext(NewFolderExplorerArgs))
								{
									Items[i].HideExplorerForms(NewFolderExplorerArgs);
								}
							}
						}
					}
					finally
					{
						WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
					}
					if (ADXBeforeFolderSwitch != null)
					{
						// srcItem is looked up by the new folder and passed as DstItem. dstItem is
						// looked up by the current folder and passed as SrcItem, so each item
						// travels next to its own folder.
						ADXOlFormsCollectionItem srcItem 
							= ADXOlCompatibilityVersion1.FindItemByFolder(this, NewFolderExplorerArgs.FolderObj);
						ADXOlFormsCollectionItem dstItem 
							= ADXOlCompatibilityVersion1.FindItemByFolder(this, ExplorerArgs.FolderObj);

						ADXBeforeFolderSwitch(ExplorerArgs.ExplorerObj, 
							dstItem, ExplorerArgs.FolderObj, 
							srcItem, NewFolderExplorerArgs.FolderObj);
					}
					if(ADXBeforeFolderSwitchEx != null)
					{
						using (BeforeFolderSwitchExEventArgs args = new BeforeFolderSwitchExEventArgs(ExplorerArgs.FolderObj, NewFolderExplorerArgs.FolderObj))
						{
							ADXBeforeFolderSwitchEx(this, args);
						}
					}

					ProcessFolderWebViewPane(NewFolderExplorerArgs.ExplorerObj, NewFolderExplorerArgs.FolderObj);
				}
				else
				{					
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			finally
			{
				// Set in the finally block on every path past the early return, so the view switch
				// that follows this folder switch is skipped.
				State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = true;
			}
		}

		/// <summary>
		/// Acts only after a BeforeViewSwitch. If a folder switch came first, it clears that flag
		/// and returns, for example BeforeFolderSwitch sets the skip flag, BeforeViewSwitch sets
		/// its own, and ViewSwitch then consumes the skip and shows nothing. Otherwise all
		/// super-grid forms in this explorer are deleted or hidden and shown again for the matching
		/// items.
		/// </summary>
		internal void DoExplorerViewSwitch(ADXOlExplorerArguments ExplorerArgs)
		{
			bool NeedSkip = !State.BeforeViewSwitchJustNowOccured;
			if (NeedSkip) 
				return;
			try
			{
				if(State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch)
				{
					State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
					return;
				}
				for (int i = 0; i < Items.Count; i++)
				{
					if(Items[i].IsSuperGridLayout)
					{
						Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
						Items[i].HideExplorerForms(ExplorerArgs);
					}
				}
				for (int i = 0; i < Items.Count; i++)
				{
					if(Items[i].CorrespondExplorerContext(ExplorerArgs))
					{
						if(Items[i].IsSuperGridLayout)
						{
							DoShowExplorerForm(Items[i], ExplorerArgs);
						}
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			finally
			{
				State.BeforeViewSwitchJustNowOccured =false;
			}
		} 

		/// <summary>
		/// Calls ProcessNewInspector for every inspector, with no filter on a null object or a zero
		/// handle.
		/// </summary>
		internal void ProcessRedirectForAllInspectors()
		{
			OlInspectorEvents_BaseLogic inspectorEvents = null;
			for (int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				inspectorEvents =  this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic;                
				ProcessNewInspector(inspectorEvents.inspectorObj, inspectorEvents.InspectorWindowHandle);
			}
		}

		internal void ProcessFolderSubPaneForAllExplorers()
		{
		}

		/// <summary>
		/// Skipped during shutdown or a folder refresh. Unless a new explorer just opened, each
		/// item deletes its uncached forms, grid and web view forms are hidden, and pane forms that
		/// do not match the folder are hidden. ADXFolderSwitch may then cancel showing. Matching
		/// items show their forms and ADXFolderSwitchEx fires, and the finally block clears both
		/// switch flags on every path.
		/// </summary>
		internal void DoExplorerFolderSwitch(ADXOlExplorerArguments ExplorerArgs)
		{            
			bool NeedSkip = State.isShutdown || State.isRefreshingFolder;
			if (NeedSkip) 
				return;
			try
			{
				bool isWebPaneOn = true;
				try
				{
					// A folder whose web view state cannot be read is treated as having it on,
					// which keeps super-grid forms hidden below.
					isWebPaneOn = OutlookUtils.GetWebViewOn(ExplorerArgs.FolderObj);
				}
				catch
				{
					isWebPaneOn = true;
				}
				if(isWebPaneOn)
				{
				}
			
				if(!State.OutlookNewExplorerJustNowOccured)
				{
					try
					{
						WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
						for (int i = 0; i < Items.Count; i++)
						{							
							Items[i].DeleteNotCachedExplorerForms(ExplorerArgs);
							if(Items[i].IsSuperGridLayout || Items[i].IsWebViewPaneLayout)
							{
								Items[i].HideExplorerForms(ExplorerArgs);							
							}
							if(Items[i].IsNavigationPaneLayout || Items[i].IsReadingPaneLayout
								|| Items[i].IsOutlookBarLayout || Items[i].IsTodoBarLayout || Items[i].IsReadingPaneLayout)
							{
								Items[i].HideNotCorrespondedExplorerForms(ExplorerArgs);
							}
						}
					}
					finally
					{
						WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
					}
				}
                
				if		(ADXFolderSwitch != null)
				{
					ADXOlFormsCollectionItem Item 
						= ADXOlCompatibilityVersion1.FindItemByFolder(this, ExplorerArgs.FolderObj);
                    
					FolderSwitchEventArgs args
						= new FolderSwitchEventArgs(ExplorerArgs.ExplorerObj, Item, ExplorerArgs.FolderObj); 
					ADXFolderSwitch(this, args);
					// Returning here still runs the finally block, so the flags are cleared even
					// when showing is cancelled.
					if(!args.ShowForm)
						return;
				}
                
				try
				{
					WindowsAPI.APILockWindowUpdate(ExplorerArgs.ExplorerWindowHandle);
					for (int i = 0; i < Items.Count; i++)
					{
						if(Items[i].CorrespondExplorerContext(ExplorerArgs))
						{
							// Super-grid forms are shown only when the folder's web view is off.
							// The other layouts are shown whenever the item matches the folder.
							if((Items[i].IsSuperGridLayout && !isWebPaneOn) || Items[i].IsNavigationPaneLayout
								 || Items[i].IsOutlookBarLayout || Items[i].IsTodoBarLayout || Items[i].IsReadingPaneLayout
								 || Items[i].IsWebViewPaneLayout)
							{
								DoShowExplorerForm(Items[i], ExplorerArgs);
							}
						}
					}
				}
				finally
				{
					WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
				}
				
				if (ADXFolderSwitchEx != null)
				{
					using(FolderSwitchExEventArgs args = new FolderSwitchExEventArgs(ExplorerArgs.ExplorerObj, ExplorerArgs.FolderObj))
					{
						ADXFolderSwitchEx(this, args);
					}
				}            
			}
			finally
			{
				State.OutlookNewExplorerJustNowOccured = false;
				State.BeforeFolderSwitchJustNowOccuredAndNeedSkipViewSwitch = false;
			}
		}
		#endregion

		#region  AddinModuleEvents

		/// <summary>
		/// Forwards the add-in module's initialize event to DoAddinInitialize.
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

		/// <summary>
		/// Forwards the add-in module's begin-shutdown event to DoAddinBeginShutdown.
		/// </summary>
		private void AddinBeginShutdown(object sender, EventArgs e)
		{			
			DoAddinBeginShutdown(sender, e);
		}

		/// <summary>
		/// Ignored while this manager is broadcasting. Only the web view load key is handled: value
		/// must be an object[] with an int container handle at index 0 and a Size at index 1, or
		/// the casts throw. The load is then handled for the active explorer, which is released
		/// after the arguments are disposed.
		/// </summary>
		private void Synchronize(string key, object value)
		{
			if(State.isNotifyAddin)
				return;
			if(Globals.CompareADXStrings(key, Globals.WebViewLoadFlag))
			{
				object[] arr = (object[])value;
				int containerHandle = (int)arr.GetValue(0);
				Size containerSize = (Size)arr.GetValue(1);
				
				object activeExplorer = OutlookUtils.GetActiveExplorer(OutlookAppObj);
				try
				{
					using(ADXOlExplorerArguments ExplorerArgs 
						   = new ADXOlExplorerArguments(this, activeExplorer, ADXOlCodeContext.FolderEvent))
					{					
						DoWebViewLoad(ExplorerArgs, containerHandle);
					}
				}
				finally
				{
					if(activeExplorer != null)
					{
						Marshal.ReleaseComObject(activeExplorer);
					}
				}				
			}
		}

		/// <summary>
		/// WasWebViewLoad is set before the shutdown and refresh checks, so even a skipped load
		/// stops DoAddinInitialize from refreshing or showing explorer forms itself. Matching web
		/// view items show their forms in this explorer.
		/// </summary>
		private void DoWebViewLoad(ADXOlExplorerArguments ExplorerArgs, int ContainerHandle)
		{
			State.WasWebViewLoad = true;
			if (State.isShutdown)
				return;
			if (State.isRefreshingFolder)
				return;            
			bool isRegistered = IsRegisterExplorer(ExplorerArgs.ExplorerWindowHandle);
			for (int i = 0; i < this.Items.Count; i++)
			{
				if(this.Items[i].CorrespondExplorerContext(ExplorerArgs) && this.Items[i].IsWebView)
				{
					DoShowExplorerForm(this.Items[i], ExplorerArgs);
				}
			}
		}
		/// <summary>
		/// Raised only when a handler is attached.
		/// </summary>
		internal void RaiseADXBeforeFormInstanceCreate(BeforeFormInstanceCreateEventArgs args)
		{
			if(null != ADXBeforeFormInstanceCreate)
			{
				ADXBeforeFormInstanceCreate(this, args);
			}
		}

		private void ProcessForm(ADXOlForm FolderForm, IntPtr ContainerHandle, Size SizeContainer)
		{
			try
			{
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Replaces the assembly CreateForm uses. SetOwner calls it with the assembly that called
		/// SetOwner.
		/// </summary>
		internal void SetCallingAssembly(Assembly assembly)
		{
			callingAssembly = assembly;
		}

		/// <summary>
		/// After this, CreateForm returns null because it finds no assembly.
		/// </summary>
		internal void ReleaseCallingAssembly()
		{
			this.callingAssembly = null;
		}

		internal Assembly CallingAssembly
		{
			get 
			{
				return this.callingAssembly;
			}
			set 
			{
				this.callingAssembly = value;
			}
		}

		
		/// <summary>
		/// Reads the owner's RegistryKey property and opens that key under HKCU. Each value under
		/// ADXXOL\WebView is named by a folder EntryID and holds {URL or Globals.EMPTY, on flag},
		/// and the folder gets those settings back. For example {EMPTY, "False"} becomes an empty
		/// URL with the web view off. Each value is deleted once read, then the whole ADXXOL tree,
		/// so settings are restored at most once.
		/// </summary>
		internal void RestoreWebViewFolderSettings()
		{
			if(AddinModule == null)
				return;
			RegistryKey hkeyCompany = null;
			RegistryKey hkeyWebView = null;
			RegistryKey hkeyADXXOL = null;
			try
			{
				string RegistryKey = Convert.ToString(owner.GetType().InvokeMember("RegistryKey", BindingFlags.GetProperty, 
					null, owner, new object[] {}));

				hkeyCompany = Registry.CurrentUser.OpenSubKey(RegistryKey, true);	
				if (hkeyCompany != null)
				{
					hkeyADXXOL = hkeyCompany.OpenSubKey(Globals.ADXXOL, true);
					if(hkeyADXXOL != null)
					{
						hkeyWebView = hkeyADXXOL.OpenSubKey(Globals.WebView, true);
						if(hkeyWebView != null)
						{
							string[] webViewKeys = hkeyWebView.GetValueNames();
							for(int i=0; i<webViewKeys.Length; i++)
							{
								object folderObj = null;
								try
								{
									string[] webViewSettings = (string[])hkeyWebView.GetValue(webViewKeys[i]);
									if(webViewSettings != null)
									{
										folderObj = OutlookUtils.FolderFromEntryID(OutlookApplication, webViewKeys[i]);                                        
										if(folderObj != null)
										{
											// Globals.EMPTY stands for an empty URL, since
											// StoreFolderSettingsInRegistry writes it in place of
											// an empty string.
											if(Globals.CompareADXStrings(webViewSettings[0], Globals.EMPTY))
												webViewSettings[0] = string.Empty;
											OutlookUtils.SetWebView(folderObj, webViewSettings[0], System.Convert.ToBoolean(webViewSettings[1]));
										}
									}
								}
								catch
								{
								}
								finally
								{
									if(folderObj != null)
									{
										Marshal.ReleaseComObject(folderObj);
										folderObj = null;
									}
								}
								// The value is deleted even when its folder could not be found or
								// set, since failures in the loop body are swallowed.
								hkeyWebView.DeleteValue(webViewKeys[i]);
							}
						}
					}

					if (hkeyCompany.OpenSubKey(Globals.ADXXOL) != null)
					{
						hkeyCompany.DeleteSubKeyTree(Globals.ADXXOL);
					}
				}
			}
			finally
			{
				if(hkeyCompany != null)
					hkeyCompany.Close();
				if(hkeyWebView != null)
					hkeyWebView.Close();
				if(hkeyADXXOL != null)
					hkeyADXXOL.Close();
			}           
		}

		/// <summary>
		/// Reads the inspector's current item and its Class, then scans inspector-enabled items in
		/// three passes: item type, message class list, single message class. A later pass
		/// overrides an earlier one, so a message class match beats a type match. The current item
		/// is released in finally, including on the early null returns.
		/// </summary>
		internal ADXOlFormsCollectionItem FindItemByInspector(object InspectorObj)
		{
			if(InspectorObj == null)
				return null;

			object InspectedObject = null;
			int ExplorerItemType = -1;
			ADXOlFormsCollectionItem Item = null;
			try
			{
				InspectedObject = OutlookUtils.GetInspectorCurrentItem(InspectorObj);
				if (InspectedObject == null)
					return null;

			    ExplorerItemType = Convert.ToInt32(InspectedObject.GetType().InvokeMember("Class", 
					BindingFlags.GetProperty, null, InspectedObject, null));
                if(ExplorerItemType == -1)
                    return null;

				for (int i = 0; i < this.Items.Count; i++)
				{
					if( this.Items[i].IsEnableForInspector )
					{
						if (Globals.CheckOlInspectorItemTypes( this.Items[i].InspectorItemTypes, ExplorerItemType))
						{
							Item = this.Items[i];
							break;
						}
					}
				}

				string MessageClass = OutlookUtils.GetInspectorMessageClass(InspectorObj);
				
				if(MessageClass != string.Empty )
				{
					for (int i = 0; i < this.Items.Count; i++)
					{
						if(this.Items[i].IsEnableForInspector )
						{
							if(this.Items[i].InspectorMessageClasses != null)
							{
								for(int j = 0; j < this.Items[i].InspectorMessageClasses.Count; j++)
									if(Globals.CompareADXStrings(this.Items[i].InspectorMessageClasses[j], MessageClass))
									{
										Item = this.Items[i];
										break;
									}
							}
						}
					}
				}
				if(MessageClass != string.Empty )
				{
					for (int i = 0; i <= this.Items.Count - 1; i++)
					{
						if(this.Items[i].IsEnableForInspector )
						{
							if(Globals.CompareADXStrings(this.Items[i].InspectorMessageClass, MessageClass))
							{
								Item = this.Items[i];
								break;
							}
						}
					}
				}
			}
			finally
			{
				if(InspectedObject != null)
				{
					Marshal.ReleaseComObject(InspectedObject);
				}
			}
			return Item;
		}

		/// <summary>
		/// Returns null for a null folder or an empty folder name. Otherwise it scans
		/// explorer-enabled items in four passes: "*" wildcard, default item type, FolderNames
		/// list, single FolderName. Each later pass overrides the earlier ones, so an exact
		/// FolderName match beats a list match, which beats a type match, which beats the wildcard.
		/// </summary>
		internal ADXOlFormsCollectionItem FindItemByFolder(object FolderObj)
		{
			if(FolderObj == null)
				return null;

			ADXOlFormsCollectionItem Item = null;			
			int FolderItemType = 0;
			FolderItemType = OutlookUtils.GetDefaultItemType(FolderObj);
			string FolderName = string.Empty;
			
			FolderName = OutlookUtils.GetFullFolderName(FolderObj);
			if(FolderName != string.Empty)
			{				
				for (int i = 0; i < this.Items.Count; i++)
				{					
					if( this.Items[i].IsEnableForExplorer )
					{
						if (Globals.CompareADXStrings( this.Items[i].FolderName, "*") )
						{
							Item = this.Items[i];
							break;
						}
					}
				}
				for (int i = 0; i < this.Items.Count; i++)
				{					
					if( this.Items[i].IsEnableForExplorer )
					{						
						if (Globals.CheckOlExplorerItemTypes( this.Items[i].ExplorerItemTypes, FolderItemType ) )
						{
							Item = this.Items[i];
							break;
						}
					}
				}
                
				for (int i = 0; i < this.Items.Count; i++)
				{
					if( this.Items[i].IsEnableForExplorer )
					{
						if(this.Items[i].FolderNames != null)
						{
							for(int j = 0; j < this.Items[i].FolderNames.Count; j++)
							{
								// Each configured name passes through Globals.WithoutLastChar with
								// a backslash before comparison. This break leaves only the inner
								// loop, so a later item with a matching name replaces this one.
								if (Globals.CompareADXStrings(Globals.WithoutLastChar(this.Items[i].FolderNames[j], Convert.ToChar("\\")), FolderName))
								{
									Item = this.Items[i];
									break;
								}
							}
						}
					}
				}
				for (int i = 0; i <= this.Items.Count - 1; i++)
				{
					if( this.Items[i].IsEnableForExplorer )
					{
						if (Globals.CompareADXStrings(Globals.WithoutLastChar(this.Items[i].FolderName, Convert.ToChar("\\")), FolderName))
						{
							Item = this.Items[i];
							break;
						}
					}
				}
				return Item;
			}
			else
			{
				return null;
			}            
		}

		/// <summary>
		/// Returns null before the inspector sink exists. Entries of other types are skipped, and
		/// the first entry bound to the handle is returned.
		/// </summary>
		internal OlInspectorEvents_BaseLogic FindInspectorEventsByInspectorWindowHandle(IntPtr InspectorWindowHandle)
		{
			if(inspectorsEvents == null)
				return null;
			for(int i = 0; i < this.inspectorsEvents.InspectorList.Count; i++)
			{
				if(inspectorsEvents.InspectorList[i] is OlInspectorEvents_BaseLogic)
				{
					if((this.inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic).InspectorWindowHandle == InspectorWindowHandle)
					{
						return inspectorsEvents.InspectorList[i] as OlInspectorEvents_BaseLogic;
					}
				}
			}
			return null;
		}

		private void ProcessNewInspector(object InspectorObj, IntPtr InspectorWindowHandle)
		{
		}

		/// <summary>
		/// Saves the folder's current web view URL and on flag under HKCU, in the owner's
		/// RegistryKey path at ADXXOL\WebView, keyed by EntryID. An existing value is never
		/// overwritten, so repeated calls keep the first setting saved. An empty URL is stored as
		/// Globals.EMPTY. A folder with no EntryID stores nothing.
		/// </summary>
		internal void StoreFolderSettingsInRegistry(object FolderObj)
		{
			string WebViewURL = string.Empty;
			bool WebViewOn = false;
			string EntryID = string.Empty;

			EntryID = OutlookUtils.GetEntryID(FolderObj);
			WebViewURL = OutlookUtils.GetWebViewURL(FolderObj);
			WebViewOn = OutlookUtils.GetWebViewOn(FolderObj);
			if(EntryID != string.Empty)
			{
				RegistryKey hkeyCompany = null;
				RegistryKey hkeyWebView = null;
				try
				{					
					string RegistryKey = Convert.ToString(owner.GetType().InvokeMember("RegistryKey", 
						BindingFlags.GetProperty, 
						null, owner, new object[] {}));

					hkeyCompany = Registry.CurrentUser.OpenSubKey(RegistryKey, true);					
					if (hkeyCompany == null)
					{
						// The owner's key is created when missing, so the first save works on a
						// fresh profile.
						hkeyCompany = Registry.CurrentUser.CreateSubKey(RegistryKey);
					}
					
					if (hkeyCompany != null)
					{
						hkeyWebView = hkeyCompany.CreateSubKey(Globals.ADXXOL).CreateSubKey(Globals.WebView);
						if(hkeyWebView != null)
						{
							if(hkeyWebView.GetValue(EntryID) == null)
							{
								if(WebViewURL == string.Empty)
									WebViewURL = Globals.EMPTY;
								string[] webViewSettings = new string[]{WebViewURL, WebViewOn.ToString()};
								hkeyWebView.SetValue(EntryID, webViewSettings);
							}							
						}
					}					
				}
				finally
				{
					if(hkeyCompany != null)
						hkeyCompany.Close();
					if(hkeyWebView != null)
						hkeyWebView.Close();
				}
			}			
		}

		/// <summary>
		/// Depth-first walk of the folder's subfolders, 1-based. Each child is processed and then
		/// its own children. Children equal to the Outbox, the public folders root or the
		/// all-public-folders folder are skipped with their whole subtrees. A null child ends the
		/// walk at that level. Any exception is swallowed, and the references are released in
		/// finally blocks.
		/// </summary>
		private void ProcessFoldersWebViewPane(object ExplorerObj, object FolderObj)
		{
			if(FolderObj == null)
				return;
			
			try
			{
				object Folders	= null;
				try
				{
					Folders = FolderObj.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, FolderObj, new object[]{});
					if(Folders == null)
						return;
					int FolderCount = 0;
					FolderCount = System.Convert.ToInt32(Folders.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, Folders, new object[]{}));

					for (int i = 1; i <= FolderCount; i++)
					{
						object FolderChild = null;
						try
						{
							FolderChild = Folders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, Folders, new object[1] {i});
							if(FolderChild == null)
								return;
							if( !OutlookUtils.CompareFolders(FolderChild, OutboxFolderObj)
								&& !OutlookUtils.CompareFolders(FolderChild, PublicFoldersAllPublicFoldersObj)
								&& !OutlookUtils.CompareFolders(FolderChild, PublicFoldersObj))
							{
								ProcessFolderWebViewPane(ExplorerObj, FolderChild);                        
								ProcessFoldersWebViewPane(ExplorerObj, FolderChild);
							}
						}
						finally
						{
							if(FolderChild != null)
							{
								Marshal.ReleaseComObject(FolderChild);
								FolderChild = null;
							}
						}
					}
				}
				finally
				{
					if(Folders != null)
					{
						Marshal.ReleaseComObject(Folders);
						Folders = null;
					}
				}                
			}
			catch
			{
			}
		}
        
		/// <summary>
		/// Skipped during a folder refresh. Outside the all-folders walk, folders under the Outbox
		/// or public folders are skipped too. For each item with a web view pane layout that
		/// matches the folder, the original setting is saved and the folder's web view is pointed
		/// at the add-in's HTML file and turned on. Repeated saves keep the first value.
		/// </summary>
		internal void ProcessFolderWebViewPane(object ExplorerObj, object FolderObj)
		{            
			if( FolderObj == null)
				return;

			string FolderName = OutlookUtils.GetFolderName(FolderObj);
            
			if( State.isRefreshingFolder 
				|| (!State.isProcessAllFolders && (OutlookUtils.IsUnderOutbox(this.OutlookApplication, FolderObj, OutboxFolderObj)
				|| OutlookUtils.IsUnderPublicFolders(this.OutlookApplication, FolderObj, PublicFoldersObj))))
			{
				return;
			}
			
			ADXOlExplorerArguments ExplorerArgs = null;
			try
			{
				ExplorerArgs = new ADXOlExplorerArguments(this, ExplorerObj, FolderObj, ADXOlCodeContext.WebViewProcess);
				
				for (int i = 0; i < Items.Count; i++)
				{
					if(Items[i].CorrespondExplorerContext(ExplorerArgs))
					{
						if(Items[i].IsWebViewPaneLayout)
						{
							this.StoreFolderSettingsInRegistry(FolderObj);
							
							OutlookUtils.SetWebView(FolderObj, Globals.HTMLFileFullName(this.AddinModule), true);
						}
					}
				}
			}
			finally
			{
				if(ExplorerArgs != null)
				{
					ExplorerArgs.Dispose();
				}
			}
		}
		
		/// <summary>
		/// True as soon as one item is enabled for explorers and uses a web view. DoAddinInitialize
		/// uses it to decide whether to walk every folder.
		/// </summary>
		internal bool HasWebViewPane
		{
			get
			{
				for (int i = 0; i < Items.Count; i++)
				{
					if(Items[i].IsEnableForExplorer && Items[i].IsWebView)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Walks the top-level folders of the MAPI namespace, one per store, skipping the public
		/// folders root, and processes each tree. isProcessAllFolders is set for the walk and
		/// cleared in finally, even on the early return when there is no host. Errors are reported.
		/// </summary>
		internal void ProcessRootFoldersWebViewPane(object ExplorerObj)
		{
			try
			{
				object ns = null;
				object Folders = null;
				try
				{
					State.isProcessAllFolders = true;
					if(OutlookApplication == null)
						return;
					ns = OutlookApplication.GetType().InvokeMember("GetNamespace", BindingFlags.GetProperty, null, OutlookApplication, new object[]{"MAPI"});
					if(null!=ns)
					{
						Folders = ns.GetType().InvokeMember("Folders", BindingFlags.GetProperty, null, ns, new object[]{});
						if(null!=Folders)
						{
							int FolderCount = Convert.ToInt32(Folders.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, Folders, new object[] {}));

							for(int i = 1; i <= FolderCount; i++)
							{
								object Folder = null;
								try
								{
									Folder = Folders.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, Folders, new object[1] {i});
									if(null!=Folder)
									{
										if(!OutlookUtils.CompareFolders(Folder, PublicFoldersObj))
										{
											this.ProcessFoldersWebViewPane(ExplorerObj, Folder);
										}
									}
								}
								finally
								{
									if(Folder != null)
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
					State.isProcessAllFolders = false;
					if(ns != null)
					{
						Marshal.ReleaseComObject(ns);
						ns = null;
					}
					if(Folders != null)
					{
						Marshal.ReleaseComObject(Folders);
						Folders = null;
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Creates the item's form class by name from the calling assembly through its
		/// parameterless constructor. It returns null when the item or assembly is missing, when
		/// CreateInstance finds no such type, or when the object is not an ADXOlForm.
		/// </summary>
		private ADXOlForm CreateForm(ADXOlFormsCollectionItem Item)
		{
			if(Item == null)
				return null;
			if(CallingAssembly == null)
				return null;

			object TempObj = null;
			TempObj = CallingAssembly.CreateInstance(Item.AssemblyFormClassName);
			if (TempObj == null)
				return null;
			else
				if (TempObj is ADXOlForm)
			{
				return (ADXOlForm)TempObj;
			}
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
		/// Only subpane layouts map to a type. The flag tests do not stop at the first match, so
		/// the last flag present in test order decides. For example, mail and task flags together
		/// give OlTaskInspector. Mail-like flags give OlWordMailInspector when the inspector uses
		/// the Word editor. Other layouts give OlUnknown.
		/// </summary>
		internal AdxItemType GetInspectorAdxItemType(ADXOlInspectorLayout InspectorLayout, ADXOlInspectorArguments InspectorArgs)
		{
			AdxItemType Result = AdxItemType.OlUnknown;
			switch(InspectorLayout)
			{
				case ADXOlInspectorLayout.TopSubpane:
				case ADXOlInspectorLayout.BottomSubpane:
				case ADXOlInspectorLayout.RightSubpane:
				case ADXOlInspectorLayout.LeftSubpane:
				{
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olRecipient))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olAppointment))
					{
						Result = AdxItemType.OlAppointmentInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingRequest))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingCancellation))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponseNegative))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponsePositive))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMeetingResponseTentative))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olContact))
					{
						Result = AdxItemType.OlContactInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olJournal))
					{
						Result = AdxItemType.OlJournalInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olMail))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olPost))
					{
						if(InspectorArgs.IsWordMail)
						{
							Result = AdxItemType.OlWordMailInspector;
						}
						else
						{
							Result = AdxItemType.OlMailInspector;
						}
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTask))
					{
						Result = AdxItemType.OlTaskInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequest))
					{
						Result = AdxItemType.OlTaskInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestUpdate))
					{
						Result = AdxItemType.OlTaskInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestAccept))
					{
						Result = AdxItemType.OlTaskInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olTaskRequestDecline))
					{
						Result = AdxItemType.OlTaskInspector;
					}
					if(Globals.CheckOlInspectorItemTypes(InspectorArgs.InspectorItemTypes, ADXOlInspectorItemTypes.olDistributionList))
					{
						Result = AdxItemType.OlContactInspector;
					}
					break;
				}
				default:
				{
					break;
				}
			}			
			return Result;
		}

		/// <summary>
		/// Subpane layouts map the folder's default item type, with distribution list and post
		/// folders treated as mail and other types left OlUnknown. The bottom outlook bar maps only
		/// on v2000 and v2002. The bottom navigation pane gives OlFolderList there and
		/// OlNavigationPane on v2003 and v2007. Any reading pane side gives OlReadingPane.
		/// </summary>
		internal AdxItemType GetExplorerAdxItemType(ADXOlExplorerLayout ExplorerLayout,  ADXOlExplorerArguments ExplorerArgs)
		{
			AdxItemType Result = AdxItemType.OlUnknown;
			switch(ExplorerLayout)
			{
				case ADXOlExplorerLayout.TopSubpane:
				case ADXOlExplorerLayout.BottomSubpane:
				case ADXOlExplorerLayout.RightSubpane:
				case ADXOlExplorerLayout.LeftSubpane:
				{
					switch(ExplorerArgs.ExplorerItemType)
					{
						case ADXOlExplorerItemTypes.olMailItem:
						{
							Result = AdxItemType.OlMail;
							break;
						}
						case ADXOlExplorerItemTypes.olAppointmentItem:
						{
							Result = AdxItemType.OlAppointment;
							break;
						}
						case ADXOlExplorerItemTypes.olContactItem:
						{
							Result = AdxItemType.OlContact;
							break;
						}
						case ADXOlExplorerItemTypes.olTaskItem:
						{
							Result = AdxItemType.OlTask;
							break;
						}
						case ADXOlExplorerItemTypes.olJournalItem:
						{
							Result = AdxItemType.OlJournal;
							break;
						}
						case ADXOlExplorerItemTypes.olNoteItem:
						{
							Result = AdxItemType.OlNote;
							break;
						}
						case ADXOlExplorerItemTypes.olDistributionListItem:
						{
							Result = AdxItemType.OlMail;
							break;
						}
						case ADXOlExplorerItemTypes.olPostItem:
						{
							Result = AdxItemType.OlMail;
							break;
						}
					}
					break;
				}
				case ADXOlExplorerLayout.WebViewPane:
				{
					Result = AdxItemType.OlWebViewPane;
					break;
				}
				case ADXOlExplorerLayout.BottomOutlookBar:
				{					
					if(OutlookVersion == ADXOutlookVersion.v2000 || this.OutlookVersion == ADXOutlookVersion.v2002)
					{
						Result = AdxItemType.OlOutlookBar;
					}
					break;
				}
				case ADXOlExplorerLayout.BottomNavigationPane:
				{					
					if(OutlookVersion == ADXOutlookVersion.v2000 || this.OutlookVersion == ADXOutlookVersion.v2002)
					{
						Result = AdxItemType.OlFolderList;
						break;
					}
					if(OutlookVersion == ADXOutlookVersion.v2003 || this.OutlookVersion == ADXOutlookVersion.v2007)
					{
						Result = AdxItemType.OlNavigationPane;
					}
					else
					{
					}
					break;
				}
				case ADXOlExplorerLayout.BottomTodoBar:
				{
					Result = AdxItemType.OlTodoBar;
					break;
				}
				case ADXOlExplorerLayout.TopReadingPane:
				case ADXOlExplorerLayout.BottomReadingPane:
				case ADXOlExplorerLayout.LeftReadingPane:
				case ADXOlExplorerLayout.RightReadingPane:
				{
					Result = AdxItemType.OlReadingPane;
					break;
				}
				default:
				{
					break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Each item hides every form it owns, across all windows.
		/// </summary>
		private void HideAllForms()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].HideAllForms();
			}
		}

		/// <summary>
		/// Each item deletes every form it owns. Shutdown and the last explorer close call this
		/// after HideAllForms.
		/// </summary>
		private void DeleteAllForms()
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].DeleteAllForms();
			}
		}

		/// <summary>
		/// Each item deletes its forms for this explorer only.
		/// </summary>
		private void DeleteExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].DeleteExplorerForms(ExplorerArgs);
			}
		}

		/// <summary>
		/// Used for Word mail inspectors, so each item keeps its forms for this inspector and only
		/// hides them.
		/// </summary>
		private void HideInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].HideInspectorForms(InspectorArgs);
			}
		}

		/// <summary>
		/// Used for other inspectors, so each item deletes its forms for this inspector.
		/// </summary>
		private void DeleteInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			for (int i = 0; i < this.Items.Count; i++)
			{
				this.Items[i].DeleteInspectorForms(InspectorArgs);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Returns the add-in module
		/// </summary>
		[Browsable(false), Description("Returns the add-in module")]
		public object AddinModule
		{
			// Null until SetOwner binds a module and again after ReleaseOwner. Other host lookups
			// return null whenever this does.
			get
			{
				return owner;
			}
		}

		/// <summary>
		/// Initializes the add-in 
		/// </summary>
		/// <param name="AddinModule">The add-in module that owns this manager (an ADXAddinModule, ADXOutlookModule or ADXOutlookAddin descendant)</param>
		public void SetOwner(object AddinModule)
		{			
			// In design mode nothing happens. The module's direct base type must be named
			// ADXAddinModule, ADXOutlookModule or ADXOutlookAddin, otherwise the call returns
			// quietly, and a null module gets the same result. The calling assembly is stored
			// before the owner check. A second call on a bound manager throws and is reported.
			try
			{
				if (!DesignMode)
				{
					string addinModuleBaseType = String.Empty;
					try
					{
						addinModuleBaseType = AddinModule.GetType().BaseType.Name;
					}
					catch
					{
						addinModuleBaseType = String.Empty;
					}
					if(!Globals.CompareADXStrings(addinModuleBaseType, "ADXAddinModule")
						&& !Globals.CompareADXStrings(addinModuleBaseType, "ADXOutlookModule")
						&& !Globals.CompareADXStrings(addinModuleBaseType, "ADXOutlookAddin"))
					{                        
					    return;
					}
					// GetCallingAssembly returns the assembly of the method that called SetOwner,
					// which CreateForm later searches for form classes.
					SetCallingAssembly(Assembly.GetCallingAssembly());
					if (owner == null)
					{
						owner = AddinModule;
						addinModuleName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName", BindingFlags.GetProperty, 
							null, AddinModule, new object[] {}));
						if (owner == null)
						{
							throw new Exception("Can not initialize owner to null");
						}
                        
						ConnectAddinModuleEvents();
					}
					else
					{
						throw new Exception("Effort set initialized owner");
					}
				}
			}
			catch(Exception e)
			{
				ADXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}
        
		/// <summary>
		/// Returns reference to Outlook.Application object
		/// </summary>
		internal object OutlookApplication
		{
			// Read late-bound on every access: null without an owner or when the owner's HostType
			// is not 4, else its HostApplication. Each access makes two reflective calls.
			get
			{
				if(AddinModule == null)
				{
					return null;
				}
				int hostType = Convert.ToInt32(owner.GetType().InvokeMember("HostType", BindingFlags.GetProperty, 
					null, owner, new object[] {}));
				if(hostType != 4)
				{
					return null;
				}
				return owner.GetType().InvokeMember("HostApplication", BindingFlags.GetProperty, 
					null, owner, new object[] {});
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
		/// Locks all UI updates
		/// </summary>
		[Browsable(false), Description("")]
		public void LockUpdates()
		{
			// Only sets the flag that IsLockUpdates returns.
			isLockUpdates = true;
		}
		/// <summary>
		/// Unlocks all UI updates
		/// </summary>
		[Browsable(false), Description("")]
		public void UnlockUpdates()
		{
			isLockUpdates = false;
		}
		/// <summary>
		/// Returns a reference to the Outlook.Application
		/// </summary>
		[Browsable(false), Description("Returns a reference to the Outlook.Application")]
		public object OutlookAppObj
		{
			// Public form of OutlookApplication, with the same null rules.
			get
			{
				return OutlookApplication;
			}
		}        
		/// <summary>
		/// Returns a reference to the form created for the active Explorer and the active folder. Returns null if the form was not created.
		/// </summary>
		[Browsable(false), Description("Returns a reference to the form created for the active Explorer and the active folder. Returns null if the form was not created.")]
		public ADXOlForm CurrentForm
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Collection of Outlook folder forms
		/// </summary>
		[Description("Collection of Outlook folder forms"),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXOlFormsCollection Items
		{
			// The designer serializes the contents of the collection. The setter replaces the
			// collection the Do* methods iterate.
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
		/// Internal event raised by DoExplorerActivate with the manager as sender.
		/// </summary>
		internal event ExplorerActivate_EventHandler OnExplorerActivate;
        
		/// <summary>
		/// Is fired before folder switch.
		/// </summary>
		[Description("Is fired before folder switch."),
		Category("Outlook Forms")
		]
		public event BeforeFolderSwitch_EventHandler ADXBeforeFolderSwitch;

		/// <summary>
		/// Is fired before folder switch.
		/// </summary>
		[Description("Is fired before folder switch."),
		Category("Outlook Forms")
		]
		public event BeforeFolderSwitchEx_EventHandler ADXBeforeFolderSwitchEx;

		/// <summary>
		/// Is fired when folder switch occurs. Set ShowForm to False to prevent any ADXOlForm showing and prevent ADXFolderSwitch to fire.
		/// </summary>
		[Description("Is fired when folder switch occurs. Set ShowForm to False to prevent any ADXOlForm showing and prevent ADXFolderSwitch to fire."),
		Category("Outlook Forms"),
		]
		public event FolderSwitch_EventHandler ADXFolderSwitch;

		/// <summary>
		/// Is fired when folder switch occurs. 
		/// </summary>
		[Description("Is fired when folder switch occurs. "),
		Category("Outlook Forms")
		]
		public event FolderSwitchEx_EventHandler ADXFolderSwitchEx;

		/// <summary>
		/// Is fired before Forms Manager is initialized.
		/// </summary>
		[Description("Is fired before Forms Manager is initialized."),
		Category("Outlook Forms")
		]
		public event OnComponentInitialize_EventHandler OnInitialize;
		
		/// <summary>
		/// Is fired on Outlook.NewInspector Event.
		/// </summary>
		[Description("Is fired on Outlook.NewInspector Event."),
		Category("Outlook Forms")
		]
		public event NewInspector_EventHandler ADXNewInspector;

		/// <summary>
		/// Is fired before a form instance creating.
		/// </summary>
		[Description("Is fired before a form instance creating."),
		Category("Outlook Forms")
		]
		public event BeforeFormInstanceCreate_EventHandler ADXBeforeFormInstanceCreate;

		/// <summary>
		/// Is fired after the Navigation Pane becomes hidden.
		/// </summary>
		[Description("Is fired after the Navigation Pane becomes hidden."),
		Category("Outlook Forms")
		]
		public event NavigationPaneHide_EventHandler ADXNavigationPaneHide;

		/// <summary>
		/// Is fired after the Navigation Pane shows up but before showing any ADXOlForm.
		/// </summary>
		[Description("Is fired after the Navigation Pane shows up but before showing any ADXOlForm."),
		Category("Outlook Forms")
		]
		public event NavigationPaneShow_EventHandler ADXNavigationPaneShow;
        
		/// <summary>
		/// Is fired after the Reading Pane becomes hidden.
		/// </summary>
		[Description("Is fired after the Reading Pane becomes hidden."),
		Category("Outlook Forms")
		]
		public event ReadingPaneHide_EventHandler ADXReadingPaneHide;

		/// <summary>
		/// Is fired after the Reading Pane shows up but before showing any ADXOlForm.
		/// </summary>
		[Description("Is fired after the Reading Pane shows up but before showing any ADXOlForm."),
		Category("Outlook Forms")
		]
		public event ReadingPaneShow_EventHandler ADXReadingPaneShow;

		/// <summary>
		/// Is fired after the Reading Pane position changes.
		/// </summary>
		[Description("Is fired after the Reading Pane position changes."),
		Category("Outlook Forms")
		]
		public event ReadingPaneMove_EventHandler ADXReadingPaneMove;
		#endregion
	}
}
