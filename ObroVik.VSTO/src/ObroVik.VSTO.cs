using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Remoting;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.CompilerServices;
using ObroVik.OL;

#region ObroVik.VSTO

namespace ObroVik.VSTO
{
	[ToolboxItem(false)]
	[Designer(typeof(AddinModuleDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
	public abstract class ADXAddinModule : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize, System.Runtime.InteropServices.ComTypes.IConnectionPointContainer, System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints, ObroVik.VSTO.IRibbonExtensibility
	{
		internal static object ADXModule = null;
		public static ADXAddinModule CurrentInstance = null;
		
		protected object applicationObject;
		private bool disposed = false;
		private string applicationName = "";
		private ADXOfficeHostApp applicationType = ADXOfficeHostApp.ohaUnknown;
		private IContainer adxComponents;
		private _ICommandBars icmdBars;
		
		private ImageList imageList = null;

		private SortedList cmdByIndex		= null;
		private SortedList crlByTag			= null;
		private SortedList builtInByTag		= null;
		private SortedList crlByShortcut	= null;

		private ArrayList  explorerList;
		private ArrayList  inspectorList;

		protected string   addinProgID = string.Empty;
		
		private ADXDisconnectMode disconnectMode = ADXDisconnectMode.adxUserClosed;
		private bool displayAlerts = false;
		private int   hostWndHook = 0;
		private string nativeCaption = string.Empty;
		private InternalMessaging nativeWindow = null;
		private Win32.KeyboardHookProc keyboardProc = null;
		private Win32.SendAsyncProc sendAsyncProc = null;
		private bool handleShortcuts = false;
		private string hostVersion = string.Empty;
		
		private bool initState = false;

		private ConnectionFactory connFactory = null;
		private TaggedObjectList connPoints = null;
		private int currentConnection = -1;
		protected object vstoApplication = null;
		private System.Type[] adxControlAdapterClasses = null;
		private SortedList shortcutByIndex = null;
		protected ADXTaskPaneCollection taskPanesCollection = null;
		protected bool automationMode = false;
		private bool showWindowsInTaskbar = true;
		private object ctpFactory = null;

		protected ADXRemoteObject remoteModule;

		#region add-in event handling

		private EventHandler onInitialize;

		[
			 Category("General"),
			 Description("")
		]
		public event System.EventHandler OnInitialize
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                onInitialize = (System.EventHandler)System.Delegate.Combine(onInitialize, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                onInitialize = (System.EventHandler)System.Delegate.Remove(onInitialize, value);
			}
		}

		private EventHandler onStartupComplete;

		[
			 Category("General"),
			 Description("")
		]
		public event System.EventHandler OnStartupComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                onStartupComplete = (System.EventHandler)System.Delegate.Combine(onStartupComplete, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                onStartupComplete = (System.EventHandler)System.Delegate.Remove(onStartupComplete, value);
			}
		}

		private EventHandler onBeginShutdown;

		[
			 Description(""),
			 Category("General")
		]
		public event System.EventHandler OnBeginShutdown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                onBeginShutdown = (System.EventHandler)System.Delegate.Combine(onBeginShutdown, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                onBeginShutdown = (System.EventHandler)System.Delegate.Remove(onBeginShutdown, value);
			}
		}

		private ADXError_EventHandler onError;

		[
			 Category("Office Add-in"),
			 Description("Fires when the add-in code generates an exception.")
		]
		public event ObroVik.VSTO.ADXError_EventHandler OnError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                onError = (ObroVik.VSTO.ADXError_EventHandler)System.Delegate.Combine(onError, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                onError = (ObroVik.VSTO.ADXError_EventHandler)System.Delegate.Remove(onError, value);
			}
		}

		private ADXUninstallControls_EventHandler beforeUninstallControls;

		[
			 Category("Office Add-in"),
			 Browsable(true),
			 Description("Occurs when uninstalls controls from the host applications.")
		]
		public event ObroVik.VSTO.ADXUninstallControls_EventHandler BeforeUninstallControls
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                beforeUninstallControls = (ObroVik.VSTO.ADXUninstallControls_EventHandler)System.Delegate.Combine(beforeUninstallControls, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                beforeUninstallControls = (ObroVik.VSTO.ADXUninstallControls_EventHandler)System.Delegate.Remove(beforeUninstallControls, value);
			}
		}
		
		private ADXUninstallControls_EventHandler afterUninstallControls;

		[
			 Description("Occurs after ADX has uninstalled controls from the host applications."),
			 Browsable(true),
			 Category("Office Add-in")
		]
		public event ObroVik.VSTO.ADXUninstallControls_EventHandler AfterUninstallControls
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                afterUninstallControls = (ObroVik.VSTO.ADXUninstallControls_EventHandler)System.Delegate.Combine(afterUninstallControls, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                afterUninstallControls = (ObroVik.VSTO.ADXUninstallControls_EventHandler)System.Delegate.Remove(afterUninstallControls, value);
			}
		}

		private ADXSendMessage_EventHandler onSendMessage;

		[
			 Category("Office Add-in"),
			 Description("Occurs after the SendMessage method is called."),
			 Browsable(true)
		]
		public event ObroVik.VSTO.ADXSendMessage_EventHandler OnSendMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
                onSendMessage = (ObroVik.VSTO.ADXSendMessage_EventHandler)System.Delegate.Combine(onSendMessage, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
                onSendMessage = (ObroVik.VSTO.ADXSendMessage_EventHandler)System.Delegate.Remove(onSendMessage, value);
			}
		}

		#endregion

		abstract protected void DoBeginInit();
		abstract protected void DoEndInit();

		abstract internal bool IsTaskPanesSupported();

		abstract internal bool IsActionAllowed(object _object);		
		
		abstract internal bool CanAddCommandBar();
		abstract internal bool CanAddExplorerBar();
		abstract internal bool CanAddInspectorBar();
		abstract internal bool CanAddBuiltInControl();

		abstract internal bool CanAddRibbons();

		#region Component Designer generated code
		
		public ADXAddinModule()
		{
			InitializeComponent();
		}

		~ADXAddinModule()
		{
			// From the finalizer thread no teardown runs: FinalizeComponent needs disposing true.
			Dispose(false);
		}
		
		protected override void Dispose(bool disposing)
		{
			// Teardown runs only once. Later calls, and calls with disposing false, go straight to
			// the base class.
			if (disposing == true && disposed == false)
			{
				FinalizeComponent();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			cmdByIndex		= new SortedList();
			crlByTag		= new SortedList();
			builtInByTag	= new SortedList();
			crlByShortcut	= new SortedList();
			
			explorerList	= new ArrayList();
			inspectorList	= new ArrayList();
			
			remoteModule = new ADXRemoteObject(this);
			
			connPoints		= new TaggedObjectList();
			connFactory		= new ADXSinkFactory();
			adxControlAdapterClasses = new System.Type[typeof(ADXOfficeHostApp).GetFields(BindingFlags.Static |
				BindingFlags.Public | BindingFlags.GetField).Length];
			CreateConnectionPoint(Consts.ADXExtensionsID, this.connFactory);
			
			shortcutByIndex = new SortedList();
			
			taskPanesCollection = new ADXTaskPaneCollection(this);
			allRibbonControls = new SortedList();
			msoRibbonIds = new SortedList();
		}
		#endregion

		#region VSTO methods

		/// <summary>
		/// Only the first call creates the module. Later calls are ignored until Finalize clears
		/// ADXModule. Creation failures are shown in a dialog and are not rethrown.
		/// </summary>
		public static void Initialize(Object vstoApp, Type moduleType)
		{
			if(ADXAddinModule.ADXModule == null)
			{
				try
				{
					// The module type must have a public constructor that takes the host
					// application object.
					ADXAddinModule.ADXModule  = Activator.CreateInstance(moduleType, new object[] {vstoApp});

					if( ADXAddinModule.ADXModule == null )
						throw new System.ApplicationException("Can't create an instance of the "+moduleType.FullName+" class.");
					
					ADXAddinModule.CurrentInstance = (ADXAddinModule.ADXModule as ADXAddinModule);
				}
				catch(Exception e)
				{
					ADXAddinModule.ShowException(typeof(ADXAddinModule),"ObroVik.VSTO.ADXAddinModule.Startup", e);
				}
			}
		}

		/// <summary>
		/// Dispose is called by reflection on whatever object Initialize stored. ADXModule is
		/// cleared only if Dispose does not throw.
		/// </summary>
		public static void Finalize(object vstoApp)
		{
			if(ADXAddinModule.ADXModule != null)
			{
				try
				{
					ADXAddinModule.ADXModule.GetType().InvokeMember("Dispose",
						BindingFlags.InvokeMethod, null, ADXAddinModule.ADXModule, null);

					ADXAddinModule.ADXModule = null;
				}
				catch(Exception e)
				{
					ADXAddinModule.ShowException(typeof(ADXAddinModule),"ObroVik.VSTO.ADXAddinModule.Finalize", e);
                }
			}
		}

		private void FinalizeComponent()
		{
			//re-entrance birthmark
			disposed = true;
			// A module whose host was never identified skips all teardown, including raising
			// OnBeginShutdown.
			if (applicationType == ADXOfficeHostApp.ohaUnknown)
				return;

			#region 10. OnBeginShutdown Event
			if (onBeginShutdown != null)
			{
				try
				{
					onBeginShutdown(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					DoError(this, ADXExternalException.Wrap(e));
				}
			}
			#endregion
			#region 10-2. Extensions.AddinBeginShutdown Event
			try
			{
				ConnectionPoint cp = FindSink(Consts.ADXExtensionsID);
				if (null != cp)
				{
					foreach (ADXExtensionsSinkClass sink in cp)
					{
						sink.DoEvent("AddinBeginShutdown", new object[] { this, EventArgs.Empty });
					}
				}
			}
			catch (Exception e)
			{
				DoError(this, ADXExtensionsException.Wrap(e, Consts.ADXExtensionsID.ToString("D")));
			}
			#endregion
			#region 15. Finalize
			// Only a user-initiated disconnect removes bars and controls and deletes this add-in's
			// registry data. On host shutdown the UI and registry entries stay in place for the
			// next session.
			if (disconnectMode == ADXDisconnectMode.adxUserClosed)
			{
				#region Extensions.AddinFinalize
				try
				{
					ConnectionPoint cp = FindSink(Consts.ADXExtensionsID);
					if (null != cp)
					{
						foreach (ADXExtensionsSinkClass sink in cp)
						{
							sink.DoEvent("AddinFinalize", new object[] { this, EventArgs.Empty });
						}
					}
				}
				catch (Exception e)
				{
					DoError(this, ADXExtensionsException.Wrap(e, Consts.ADXExtensionsID.ToString("D")));
				}
				#endregion
				if (adxComponents != null)
				{
					object o = null;
					string normalTemplateFullName = string.Empty;
					try
					{
						#region delegate
						// Built-in control hooks are removed before any command bar is
						// uninstalled.
						foreach (object obj2 in adxComponents.Components)
						{
							System.ComponentModel.IComponent com2 = (IComponent)obj2;
							if (com2 is ADXBuiltInControl)
								(com2 as ADXBuiltInControl).Uninstall();
						}
						#endregion
						// The Word Normal template is needed only so each removed bar can also be
						// deleted from it with OrganizerDelete. The 2 passed there is the
						// organizer object-type argument.
						if (applicationType == ADXOfficeHostApp.ohaWord && CanSaveNormalTemplate())
						{
							o = applicationObject.GetType().InvokeMember("NormalTemplate",
								BindingFlags.GetProperty, null, applicationObject, null);
							normalTemplateFullName = Convert.ToString(o.GetType().InvokeMember("FullName",
								BindingFlags.GetProperty, null, o, null));
						}
						string barName = string.Empty;
						ADXCommandBar cb = null;
						foreach (object obj in adxComponents.Components)
						{
							System.ComponentModel.IComponent com = (IComponent)obj;

							if (com is ADXOlBarShortcutManager)
							{
								if (applicationType == ADXOfficeHostApp.ohaOutlook)
									(com as ADXOlBarShortcutManager).Uninstall();
							}

							if (com is ADXCommandBar)
							{
								// Inspector bars are skipped in this loop.
								if (com is ADXOlInspectorCommandBar)
									continue;

								cb = com as ADXCommandBar;
								barName = cb.CommandBarName;

								cb.Uninstall(false);
								if (o != null)
								{
									try
									{
										applicationObject.GetType().InvokeMember("OrganizerDelete",
											BindingFlags.InvokeMethod, null, applicationObject,
											new object[] { normalTemplateFullName, barName, 2 });
									}
									catch
									{
									}
								}
							}
						}
					}
					catch (Exception e)
					{
						DoError(this, e);
					}
					finally
					{
						if (o != null)
							Globals.ReleaseComObject(o);
					}
				}
				// Each subtree is deleted only if it exists. The key is first opened read-only to
				// test for it, then its parent is opened writable to delete it.
				ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
					GetRegKey(applicationType, addinProgID) + "\\CommandBars", false);
				try
				{
					if (key1.CurrentKey != null)
					{
						ADXRegistry key2 = ADXRegistry.CurrentUser.OpenKey(GetRegKey(
							applicationType, addinProgID), true);
						try
						{
							if (key2.CurrentKey != null)
								key2.CurrentKey.DeleteSubKeyTree("CommandBars");
						}
						finally
						{
							if (key2 != null)
								((IDisposable)key2).Dispose();
						}
					}
				}
				finally
				{
					if (key1 != null)
						((IDisposable)key1).Dispose();
				}
				key1 = ADXRegistry.CurrentUser.OpenKey(
					GetRegKey(applicationType, addinProgID) + "\\Controls", false);
				try
				{
					if (key1.CurrentKey != null)
					{
						ADXRegistry key2 = ADXRegistry.CurrentUser.OpenKey(GetRegKey(
							applicationType, addinProgID), true);
						try
						{
							if (key2.CurrentKey != null)
								key2.CurrentKey.DeleteSubKeyTree("Controls");
						}
						finally
						{
							if (key2 != null)
								((IDisposable)key2).Dispose();
						}
					}
				}
				finally
				{
					if (key1 != null)
						((IDisposable)key1).Dispose();
				}
				key1 = ADXRegistry.CurrentUser.OpenKey(GetRegKey(applicationType, addinProgID),
					false);
				try
				{
					if (key1.CurrentKey != null)
					{
						// GetRegKey with an empty ProgID gives the parent VSTOUserData key, where
						// the add-in's own subkey is deleted.
						ADXRegistry key2 = ADXRegistry.CurrentUser.OpenKey(GetRegKey(
							applicationType, ""), true);
						try
						{
							if (key2.CurrentKey != null)
								key2.CurrentKey.DeleteSubKey(addinProgID, false);
						}
						finally
						{
							if (key2 != null)
								((IDisposable)key2).Dispose();
						}
					}
				}
				finally
				{
					if (key1 != null)
						((IDisposable)key1).Dispose();
				}
			}
			#endregion

			#region 20. Destroying WindowProc
			// The keyboard hook must be removed before the message window it posts to is disposed.
			if (hostWndHook != 0)
			{
				Win32.UnhookWindowsHookEx(this.hostWndHook);
				this.hostWndHook = 0;
			}
			if (nativeWindow != null)
				nativeWindow.Dispose();
			#endregion
			
			#region 25. Call Marshal.ReleaseComObject
			if (icmdBars != null)
				Globals.ReleaseComObject(icmdBars);
			#endregion
			#region 30. Clear commandBars
			cmdByIndex.Clear();
			#endregion
			#region 30-2. Clear commandBarControlTag
			crlByTag.Clear();
			#endregion
			#region 30-3 clear shortcutByIndex
			shortcutByIndex.Clear();
			builtInByTag.Clear();
			#endregion
			#region 30-4. Clear Control inCmdBar list
			crlByShortcut.Clear();
			#endregion
			
			#region Ribbons
			allRibbonControls.Clear();
			msoRibbonIds.Clear();
			#endregion
			
			#region Close task panes
			// Deleting one pane may throw; that is ignored so the other panes still close.
			foreach (ADXTaskPane pane in this.taskPanesCollection)
			{
				try
				{
					if (pane.IsConnected)
						pane.Delete();
				}
				catch { }
			}
			this.taskPanesCollection.Dispose();
			#endregion
			#region 40.2 Release components
			//call dispose on all our components...
			if (GetContainer() != null)
			{
				// Components are removed from the container before they are disposed, and always
				// from index 0, so the loop ends however each Dispose changes the list.
				while (GetContainer().Components.Count > 0)
				{
					IComponent cmp = GetContainer().Components[0];
					GetContainer().Remove(cmp);
					cmp.Dispose();
				}
			}
			#endregion
			#region 45. Clear Host Application Object
			applicationObject = null;
			#endregion

		}
		#endregion 

		#region IConnectionPointContainer Members

		internal ConnectionPoint FindSink(System.Guid id)
		{
			return this.connPoints.FindItem(id) as ConnectionPoint;
		}

		internal void CreateConnectionPoint(System.Guid id, ConnectionFactory fct)
		{
			// Each connection-point GUID is registered only once; a second call with the same ID
			// does nothing.
			if (this.FindSink(id) == null)
				this.connPoints.Add(new ConnectionPoint(this, id, fct),id);
		}
		void System.Runtime.InteropServices.ComTypes.IConnectionPointContainer.FindConnectionPoint(ref System.Guid sinkID, out System.Runtime.InteropServices.ComTypes.IConnectionPoint cp)
		{
			cp = this.FindSink(sinkID);
		}

		void System.Runtime.InteropServices.ComTypes.IConnectionPointContainer.EnumConnectionPoints(out System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints cps)
		{
			// The container returns itself as the enumerator, so all enumerations share one
			// cursor, currentConnection.
			cps = this;
		}

		#endregion

		#region IEnumConnectionPoints Members

		void System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints.Clone(out System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints cps)
		{
			cps = this;
		}

		/// <summary>
		/// Returns S_FALSE when fewer than celt connection points were left. The enumeration cursor
		/// is shared with the container, because Clone returns this same object.
		/// </summary>
		int System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints.Next(int celt, System.Runtime.InteropServices.ComTypes.IConnectionPoint[] rgelt, System.IntPtr pceltFetched)
		{
			Marshal.WriteInt32(pceltFetched, 0);
			for(int i = 0; i < celt && this.currentConnection + 1 < this.connPoints.Count; i++)
			{
				this.currentConnection++;
				rgelt.SetValue(this.connPoints[this.currentConnection], Marshal.ReadInt32(pceltFetched));
				Marshal.WriteInt32(pceltFetched, Marshal.ReadInt32(pceltFetched) + 1);
			}
			return Marshal.ReadInt32(pceltFetched) == celt ? 0 : 1; // S_OK : S_FALSE
		}

		void System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints.Reset()
		{
			this.currentConnection = -1;
		}

		/// <summary>
		/// Skip succeeds while the cursor stays on a connection point, and returns 1 (S_FALSE)
		/// otherwise.
		/// </summary>
		int System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints.Skip(int i)
		{
			if(this.currentConnection + i < this.connPoints.Count)
			{
				this.currentConnection += i;
				return 0; //S_OK
			}
			else
				return 1;
		}
		#endregion

		#region ISupportInitialize Members
		internal virtual bool CanSaveNormalTemplate()
		{
			return false;
		}
		

		internal bool IsInitState
		{
			get
			{
				return initState;
			}
		}
		public void BeginInit()
		{
			object name = null;
			try
			{
				// initState is set before any early return. In design or automation mode, EndInit
				// also returns early but still clears it in finally.
				initState = true;
				if (automationMode)
					return;
				if (DesignMode)
					return;
				#region 3. Check the HostApplication object
				// Without a host object, detection stops here. applicationType stays ohaUnknown,
				// so FinalizeComponent later does nothing.
				if (applicationObject == null)
					return;
				#endregion
				#region 4. Get Host Application
				adxComponents = GetContainer();
				try
				{
					name = applicationObject.GetType().InvokeMember("Name",
						BindingFlags.GetProperty, null, applicationObject, null);
				}
				catch
				{
				}
				// Some hosts do not expose Name, so ProductName is tried as a fallback. Any
				// failure in either call is swallowed.
				if (name == null)
				{
					try
					{
						name = applicationObject.GetType().InvokeMember("ProductName",
							BindingFlags.GetProperty, null, applicationObject, null);
					}
					catch
					{
					}
				}
				if (name != null)
				{
					applicationName = (string)name;
					for (int i = 0; i < Consts.adxOfficeAppNames.Length; i++)
					{
						// A host matches when its Name or ProductName contains either the display
						// name or the registry key from the same Consts row. The row index is then
						// used as the ordinal of an ADXOfficeHostApp field, so
						// Consts.adxOfficeAppNames must stay in the same order as the enum
						// declaration.
						int j = Globals.IndexOfADXString(applicationName, Consts.adxOfficeAppNames[i]);
						if (j == -1)
							j = Globals.IndexOfADXString(applicationName, Consts.adxOfficeAppKeys[i]);
						if (j >= 0)
						{
							applicationName = Consts.adxOfficeAppNames[i];
							FieldInfo[] fields = typeof(ADXOfficeHostApp).GetFields(BindingFlags.Static |
								BindingFlags.Public | BindingFlags.GetField);
							// GetValue ignores its argument for a static field. It just reads enum
							// member number i.
							applicationType = (ADXOfficeHostApp)fields[i].GetValue(applicationType);
							break;
						}
					}

					if (applicationType == ADXOfficeHostApp.ohaUnknown)
						MessageBox.Show("Unknown application (" + name + ").", "ObroVik .NET",
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					else if (applicationType != ADXOfficeHostApp.ohaAccess)
					{
						try
						{
							hostVersion = Convert.ToString(applicationObject.GetType().InvokeMember("Version",
								BindingFlags.GetProperty, null, applicationObject, null));
						}
						catch
						{
						}
					}
				}
				else
					MessageBox.Show("Unknown application (" + name + ").", "ObroVik .NET",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				#endregion

				#region 5. FindCommandBarsObject
				CommandBarsObj = GetAppCommandBars();
				#endregion

				#region 7. Set Add-in ProgID
				addinProgID = GetProgID();
				#endregion

				#region 8. ADXModule.DoBeginInit
				DoBeginInit();
				#endregion

				#region 9. Create the internal message window
				// A fresh GUID in "B" format becomes the caption of the hidden window that
				// receives messages posted by the keyboard hook.
				nativeCaption = Guid.NewGuid().ToString("B");
				nativeWindow = new InternalMessaging(nativeCaption, this);
				#endregion

			}
			catch (Exception e)
			{
				DoError(this, e);
			}
		}

		public void EndInit()
		{
			try
			{
				if (automationMode)
				{
					return;
				}

				if (DesignMode)
				{
					return;
				}
				
				// This dialog is shown on every non-design, non-automation startup, before
				// OnInitialize is raised.
				MessageBox.Show("The '" + this.AddinName + "' add-in is developed on the trial version of ObroVik 2007 for VSTO!", "ObroVik for VSTO", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);


				#region 11. Raise add-in OnInitialize event
                // Startup order: OnInitialize, the AddinInitialize extension event, Install, the
                // keyboard hook, task panes, DoEndInit, OnStartupComplete, and then the
                // AddinStartupComplete extension event. Exceptions from user handlers are wrapped
                // as external errors so DoError shows the add-in message.
                if (onInitialize != null)
                {
                    try
                    {
                        onInitialize(this, EventArgs.Empty);
                    }
					catch (Exception e)
					{
						DoError(this, ADXExternalException.Wrap(e));
					}
				}
				#endregion
				#region 11-2. Raise Extensions.AddinInitialize event
				try
				{
					ConnectionPoint cp = FindSink(Consts.ADXExtensionsID);
					if (null != cp)
					{
						foreach (ADXExtensionsSinkClass sink in cp)
						{
							sink.DoEvent("AddinInitialize", new object[] { this, EventArgs.Empty });
						}
					}
				}
				catch (Exception e)
				{
					DoError(this, ADXExtensionsException.Wrap(e, Consts.ADXExtensionsID.ToString("D")));
				}
				#endregion
				#region 12. Install controls
				Install();
				#endregion
				#region 12-2. Create KeyboardProc
				if (this.handleShortcuts)
				{
					// The delegates are kept in fields so the garbage collector does not collect
					// them while native code still holds the hook procedure.
					this.keyboardProc = new Win32.KeyboardHookProc(this.GetMsgProc);
					this.sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);
					this.hostWndHook = Win32.SetWindowsHookEx(2, this.keyboardProc,
						IntPtr.Zero, Win32.GetCurrentThreadId());
				}
				#endregion
				#region 12-3. Register TaskPanes

				// Task panes are set up only when the version string starts with "12.". For
				// Outlook, Word and InfoPath no pane is loaded here; LoadTaskPanes is called with
				// a parent window elsewhere.
				if(IsTaskPanesSupported() && Globals.IndexOfADXString(HostVersion, "12.") == 0)
				{
					try
					{
						// CustomTaskPanes is read by reflection with both public and non-public
						// flags. A failure leaves ctpFactory null, and then no panes are loaded.
						ctpFactory = vstoApplication.GetType().InvokeMember("CustomTaskPanes", 
							BindingFlags.Instance | BindingFlags.GetProperty | 
							BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField, 
							null, vstoApplication, null);
					}
					catch { }

					switch(applicationType)
					{
						case ADXOfficeHostApp.ohaOutlook:
						case ADXOfficeHostApp.ohaWord:
						case ADXOfficeHostApp.ohaInfoPath:	
							break;
						case ADXOfficeHostApp.ohaExcel:
						case ADXOfficeHostApp.ohaPowerPoint:
						case ADXOfficeHostApp.ohaAccess:
							if(CTPFactory != null) 
								LoadTaskPanes(null, string.Empty);
							break;
					}
				}
				#endregion
				#region 12-4. ADXModule.DoEndInit
				DoEndInit();
				#endregion
				#region 13. Raise add-in OnStartupComplete event
                if (onStartupComplete != null)
                {
                    try
                    {
                        onStartupComplete(this, EventArgs.Empty);
                    }
					catch (Exception e)
					{
						DoError(this, ADXExternalException.Wrap(e));
					}
				}
				#endregion
				#region 13-2. Raise Extensions.AddinStartupComplete event
				try
				{
					ConnectionPoint cp = FindSink(Consts.ADXExtensionsID);
					if (null != cp)
					{
						foreach (ADXExtensionsSinkClass sink in cp)
						{
							sink.DoEvent("AddinStartupComplete", new object[] { this, EventArgs.Empty });
						}
					}
				}
				catch (Exception e)
				{
					DoError(this, ADXExtensionsException.Wrap(e, Consts.ADXExtensionsID.ToString("D")));
				}
				#endregion
			}
			catch (Exception e)
			{
				DoError(this, e);
			}
			finally
			{
				// initState is cleared even when a step throws, so IsInitState is true only
				// between BeginInit and the end of EndInit.
				initState = false;
			}
		}

		internal object CTPFactory
		{
			get
			{
				return ctpFactory;
			}
		}
		
		#endregion

		#region TaskPanes handling
		internal void DoDisposeContentControl(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance)
		{
			DoTaskPaneBeforeDestroy(sender as ADXTaskPane, instance);
		}

		internal virtual void DoTaskPaneBeforeCreate(ADXTaskPane pane, ADXTaskPaneCreateEventArgs e)
		{
		}

		internal virtual void DoTaskPaneAfterCreate(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control)
		{
		}

		internal virtual void DoTaskPaneBeforeShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
		{
		}

		internal virtual void DoTaskPaneAfterShow(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
		{
		}

		internal virtual void DoTaskPaneBeforeDestroy(ADXTaskPane pane, ADXTaskPane.ADXCustomTaskPaneInstance instance)
		{
		}

		protected void LoadTaskPanes(object parent, string outlookFolderName)
		{
			#region IsExplorer/IsInspector

			string UserControlName;
			bool clsid00063003 = false;
			bool clsid00063005 = false;
			if(HostType == ADXOfficeHostApp.ohaOutlook)
			{
				Guid CLSID						= Guid.Empty;
				IntPtr pUnknown					= IntPtr.Zero;
				// The parent is probed with QueryInterface for the Outlook Explorer interface,
				// then for Inspector. The result decides whether a pane is allowed in that window
				// type, through OutlookWindows.
				IntPtr pDispOfActiveWindow		= Marshal.GetIUnknownForObject(parent);
			
				try
				{
					//Explorer CLSID: 00063003-0000-0000-C000-000000000046
					CLSID = new Guid("00063003-0000-0000-C000-000000000046");
					Marshal.QueryInterface(pDispOfActiveWindow, ref CLSID, out pUnknown);
					if (pUnknown != IntPtr.Zero)
					{
						clsid00063003 = true;
					}
				}
				catch
				{
				}
				finally
				{
					if (pUnknown != IntPtr.Zero)
						Marshal.Release(pUnknown);
				}

				// Inspector is tested only when the window is not an Explorer, so at most one of
				// the two flags is set.
				if(!clsid00063003)
				{
					pUnknown = IntPtr.Zero;
					try
					{
						//Inspector CLSID: 00063005-0000-0000-C000-000000000046
						CLSID = new Guid("00063005-0000-0000-C000-000000000046");
						Marshal.QueryInterface(pDispOfActiveWindow, ref CLSID, out pUnknown);
						if (pUnknown != IntPtr.Zero)
						{
							clsid00063005 = true; 
						}
					}
					catch
					{
					}
					finally
					{
						 if (pUnknown != IntPtr.Zero)
							 Marshal.Release(pUnknown);
					}
				}
			}
			
			#endregion
			
			for(int i = 0; i < this.taskPanesCollection.Count; i++)
			{
				ADXTaskPane pane = this.taskPanesCollection[i];
				
				UserControlName = pane.Title;
				// A pane with an empty title is given a default caption.
				if(UserControlName == string.Empty) 
					UserControlName = "My Custom Pane";

				if(pane.ControlType != string.Empty)
				{
					pane.AddinModule = this;
					try
					{
						switch(HostType)
						{
							case ADXOfficeHostApp.ohaExcel:
							case ADXOfficeHostApp.ohaWord:
							case ADXOfficeHostApp.ohaOutlook:
							case ADXOfficeHostApp.ohaPowerPoint:
							case ADXOfficeHostApp.ohaAccess:
							case ADXOfficeHostApp.ohaInfoPath:
								if(HostType == ADXOfficeHostApp.ohaWord)
									FixUnusedPaneWord(pane);
								else if(HostType == ADXOfficeHostApp.ohaInfoPath)
									FixUnusedPaneInfoPath(pane);
								else if(HostType == ADXOfficeHostApp.ohaOutlook)
									if(!IsTaskPaneAllowed(pane, clsid00063003, clsid00063005)) continue;

								if(!pane.IsTaskPaneAdded(parent))
								{
									ADXTaskPaneCreateEventArgs e = new ADXTaskPaneCreateEventArgs(false, parent);
									this.DoTaskPaneBeforeCreate(pane, e);
									if (!e.Cancel)
									{
										ADXTaskPane.ADXCustomTaskPaneInstance instance = null;
										// ControlType is looked up only in the add-in's own
										// assembly. A missing type throws and is reported through
										// DoError.
										Type controlType = this.GetType().Assembly.GetType(pane.ControlType, false);

										if(controlType != null)
										{
											object userControl;
											// With no parent the pane is added with two arguments;
											// otherwise the parent window is passed as a third
											// argument to Add.
											if(parent == null)
												userControl = CTPFactory.GetType().InvokeMember("Add",
													BindingFlags.InvokeMethod,
													null, CTPFactory, new object[2] {Activator.CreateInstance(controlType), UserControlName});
											else
												userControl = CTPFactory.GetType().InvokeMember("Add",
													BindingFlags.InvokeMethod,
													null, CTPFactory, new object[3] {Activator.CreateInstance(controlType), UserControlName, parent});
											instance = pane.Connect(userControl);
												
											if(instance != null)
											{
												this.DoTaskPaneAfterCreate(pane, instance, instance.Control);
												this.DoTaskPaneBeforeShow(pane, instance);

												pane.Update(parent);
													
												// The instance is looked up again after Update, and
												// AfterShow fires only if that instance is visible.
												instance = pane[parent];
												if(instance != null)
												{
													if(instance.Visible)
													{
														this.DoTaskPaneAfterShow(pane, instance);
													}
												}
											}
										}
										else
											throw new System.Runtime.InteropServices.COMException(
												"The '" + pane.ControlType + "' type doesn't exist in the add-in assembly.");
									}
								}
								else
								{
									pane.Update(parent);
								}
								break;
							default:
								break;
						}
					}
					catch (Exception e)
					{
						DoError(this, e);
					}
				}
			}
		}

		/// <summary>
		/// This returns true only if the window kind matches a flag set in OutlookWindows. A window
		/// that is neither an Explorer nor an Inspector is never allowed.
		/// </summary>
		private bool IsTaskPaneAllowed(ADXTaskPane p, bool isExplorer, bool isInspector)
		{
			if(isExplorer)
			{
				if((p.OutlookWindows & ADXCTPOutlookWindow.olExplorers) == ADXCTPOutlookWindow.olExplorers)
					return true;
			}
			else if(isInspector)
			{
				if((p.OutlookWindows & ADXCTPOutlookWindow.olInspectors) == ADXCTPOutlookWindow.olInspectors)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A pane instance stays only while its key matches the IUnknown pointer of an open Word
		/// window. Instances for closed windows are deleted. Word's Windows collection is indexed
		/// from 1.
		/// </summary>
		private void FixUnusedPaneWord(ADXTaskPane pane)
		{
			int windowCount;
			bool exist;
			IntPtr ptr;
			
			object docs = null;
			object[] args = new object[1];
			object wnd;

			try
			{
				if(pane.IsConnected)
				{
					docs = HostApplication.GetType().InvokeMember("Windows", 
						BindingFlags.GetProperty, null, HostApplication, null);
					windowCount = Convert.ToInt32(docs.GetType().InvokeMember("Count", 
						BindingFlags.GetProperty, null, docs, null));

					foreach(long h in pane.Instances)
					{
						exist = false;
						ptr = IntPtr.Zero;
					
						for(int index = 1; index <= windowCount; index++)
						{
							wnd = null;
							try
							{
								args[0] = index;
								wnd = docs.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, docs, args);
								ptr = Marshal.GetIUnknownForObject(wnd);
								// Instance keys are IUnknown pointers as Int64. The
								// temporary reference from GetIUnknownForObject is released in
								// finally.
								if(ptr.ToInt64() == h)
								{		
									exist = true;
									break;
								}
							}
							finally
							{
								if(ptr != IntPtr.Zero) 
									Marshal.Release(ptr);
								if(wnd != null) 
									Globals.ReleaseComObject(wnd);
							}
						}
						if(!exist)
						{
							pane.DeleteByKey(h);
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if(docs != null) 
					Globals.ReleaseComObject(docs);
			}
		}

		private void FixUnusedPaneInfoPath(ADXTaskPane pane)
		{
			int windowCount;
			bool exist;
			IntPtr ptr;

			object docs		= null;
			object[] args	= new object[1];
			object wnd;
			
			try
			{
				if(pane.IsConnected)
				{
					docs = HostApplication.GetType().InvokeMember("Windows", 
						BindingFlags.GetProperty, null, HostApplication, null);
					windowCount = Convert.ToInt32(docs.GetType().InvokeMember("Count", 
						BindingFlags.GetProperty, null, docs, null));

					foreach(long h in pane.Instances)
					{
						exist = false;
						ptr = IntPtr.Zero;
					
						// This is the same cleanup as the Word version, but InfoPath's Windows
						// collection is indexed from 0.
						for(int index = 0; index < windowCount; index++)
						{
							wnd = null;
							try
							{
								args[0] = index;
								wnd = docs.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, docs, args);
								ptr = Marshal.GetIUnknownForObject(wnd);
								if(ptr.ToInt64() == h)
								{		
									exist = true;
									break;
								}
							}
							finally
							{
								if(ptr != IntPtr.Zero) 
									Marshal.Release(ptr);
								if(wnd != null) 
									Globals.ReleaseComObject(wnd);
							}
						}
						if(!exist)
						{
							pane.DeleteByKey(h);
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				if(docs != null) 
					Globals.ReleaseComObject(docs);
			}
		}

		internal void SynchronizePanes(object outlookWindow)
		{
			long key = 0;
			if(HostType == ADXOfficeHostApp.ohaOutlook)
			{
				try
				{
					// The key is the window's IUnknown pointer as Int64. The same conversion
					// creates the pane instance keys, so DeleteByKey can find the instance for the
					// window being closed.
					key	= Marshal.GetIUnknownForObject(outlookWindow).ToInt64();
				}
				finally
				{
					if(key != 0)
						Marshal.Release(new IntPtr(key));
				}
			}

			for(int i = 0; i < this.taskPanesCollection.Count; i++)
			{
				ADXTaskPane pane = this.taskPanesCollection[i];
				switch(HostType)
				{
					case ADXOfficeHostApp.ohaWord:
						FixUnusedPaneWord(pane);
						break;
					case ADXOfficeHostApp.ohaOutlook:
						pane.DeleteByKey(key);
						break;
					case ADXOfficeHostApp.ohaExcel:
						break;
					case ADXOfficeHostApp.ohaPowerPoint:
						break;
					case ADXOfficeHostApp.ohaAccess:
						break;
					case ADXOfficeHostApp.ohaExcel | ADXOfficeHostApp.ohaWord:
						break;
					default:
						break;
				}
			}
		}
		
		internal bool ShowWindowsInTaskbar
		{
			get
			{
				return this.showWindowsInTaskbar;
			}
			set
			{
				this.showWindowsInTaskbar = value;
			}
		}

		/// <summary>
		/// Every existing registry entry for a child that is neither connected nor temporary is
		/// marked with InPublisherPresent 0. Nested popups are walked first.
		/// </summary>
		private void SetPublisherPresentKeyInPopup(ADXCommandBarPopup popup)
		{
			for (int i = 0; i < popup.Controls.Count; i++)
			{
				try
				{
					using (ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
							GetRegKey(applicationType, addinProgID) + "\\Controls\\" + popup.Controls[i]._ControlTag, true))
					{
						if (key.CurrentKey != null)
						{
							if (popup.Controls[i] is ADXCommandBarPopup)
								SetPublisherPresentKeyInPopup(popup.Controls[i] as ADXCommandBarPopup);
							if (!(popup.Controls[i].IsConnected) && !(popup.Controls[i].Temporary))
							{
								key.CurrentKey.SetValue("InPublisherPresent", 0);
							}
						}
					}
				}
				catch (Exception e)
				{
					DoError(this, e);
				}
			}
		}
		#endregion

		#region Ribbon handling
		private ADXRibbons startFromScratch = ADXRibbons.msrNone;

		[Browsable(false)]
		public virtual ADXRibbons StartFromScratch
		{
			get 
			{ 
				return this.startFromScratch; 
			}
			set 
			{
				this.startFromScratch = value; 
			}
		}

		private string ribbonNamespace = string.Empty;

		[Browsable(false)]
		public virtual string Namespace
		{
			get { return this.ribbonNamespace; }
			set 
			{
				// Spaces become underscores because the value is used as an XML namespace prefix.
				// A null value becomes empty.
				if(value != string.Empty && value != null)
					this.ribbonNamespace = value.Replace(" ", "_");
				else
					this.ribbonNamespace = string.Empty;
			}
		}
		
		private SortedList allRibbonControls = null;
		private SortedList msoRibbonIds      = null;

		public object FindRibbonControl(string id)
		{
			return this.allRibbonControls[id];
		}

		public object FindRibbonControl(int tag)
		{
			foreach(IADXRibbonComponent crl in this.allRibbonControls.GetValueList())
			{
				if(crl.Tag == tag)
					return crl;
			}
			return null;
		}

        private IRibbonUI ribbonUI = null;

		[Browsable(false)]
		public IRibbonUI RibbonUI
		{
			get 
			{ 
				return this.ribbonUI; 
			}
        }

        string IRibbonExtensibility.GetCustomUI(string ribbonID)
        {
            XmlTextWriter writer		= null;
            string customUI		= string.Empty;

            try
            {
                // ASCII encoding is used to write the XML and to read it back, so the two must
                // stay matched.
                writer = new XmlTextWriter(new MemoryStream(), Encoding.ASCII);
                writer.Formatting = Formatting.Indented;

            writer.WriteStartElement("customUI");
            writer.WriteAttributeString("xmlns", @"http://schemas.microsoft.com/office/2006/01/customui");
            if (Namespace != string.Empty)
                writer.WriteAttributeString("xmlns:" + Namespace, GetProgID());
            // These callback names must match the public ribbonLoaded_Callback and
            // getImages_Callback methods, which the host calls by name.
            writer.WriteAttributeString("onLoad", "ribbonLoaded_Callback");
            writer.WriteAttributeString("loadImage", "getImages_Callback");

                
            IADXRibbonComponent menu			= null;
            IADXRibbonComponent ribbonTab	    = null;
            IADXRibbonComponent qatRoot	        = null;
            ArrayList		tabList             = new ArrayList();
            ArrayList		contextTabList		= new ArrayList();
            ArrayList		sharedCommands	    = new ArrayList();

            // The lookup tables are cleared and refilled on every request, so the per-control
            // callbacks see only components chosen for this ribbon ID.
            this.DoRibbonBeforeCreate(ribbonID);
            this.allRibbonControls.Clear();
            this.msoRibbonIds.Clear();

            System.ComponentModel.IComponent com;
            if(adxComponents != null)
                for (int i = 0; i < adxComponents.Components.Count; i++)
                {
                    com = adxComponents.Components[i];
                    if (com is IADXRibbonComponent)
                    {
                        ribbonTab = com as IADXRibbonComponent;
                        ribbonTab.ADXModule = this;
                        if (this.IsRibbonSupported(ribbonID, ribbonTab.Ribbons))
                        {
                            if (ribbonTab is ADXRibbonQuickAccessToolbar)
                            {
                                qatRoot = ribbonTab;
                            }
                            else if (ribbonTab is ADXRibbonOfficeMenu)
                            {
                                menu = ribbonTab;
                            }
                            else
                            {
                                if (ribbonTab.Id != string.Empty)
                                    this.allRibbonControls[ribbonTab.Id] = ribbonTab;

                                if (ribbonTab.IdMso != string.Empty)
                                {
                                    // The first component claims an IdMso; later components with
                                    // the same IdMso are not recorded.
                                    if (!this.msoRibbonIds.Contains(ribbonTab.IdMso))
                                        this.msoRibbonIds[ribbonTab.IdMso] = ribbonTab;
                                }

                                if (ribbonTab is ADXRibbonTab)
                                {
                                    if (ribbonTab.Context != string.Empty)
                                    {
                                        // At most 50 contextual tabs and 100 regular tabs are
                                        // taken. Components beyond these limits are silently left
                                        // out of the XML.
                                        if (contextTabList.Count < 50)
                                            contextTabList.Add(ribbonTab);
                                    }
                                    else if (tabList.Count < 100)
                                        tabList.Add(ribbonTab);
                                }
                            }
                        }
                    }
                }

            // Nothing ever adds to sharedCommands in this method, so no commands element is
            // written.
            if (sharedCommands.Count > 0)
            {
                writer.WriteStartElement("commands");
                for (int i = 0; i < sharedCommands.Count; i++)
                {
                    ribbonTab = sharedCommands[i] as IADXRibbonComponent;
                    writer.WriteStartElement(ribbonTab.XmlType);
                    for (int j = 0; j < ribbonTab.Attributes.Count; j++)
                    {
                        customUI = (string)ribbonTab.Attributes.GetKey(j);
                        writer.WriteAttributeString(customUI, (string)ribbonTab.Attributes[customUI]);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }


            if (menu != null || tabList.Count > 0 || qatRoot != null || contextTabList.Count > 0)
            {
                writer.WriteStartElement("ribbon");
                bool fromScratch = this.IsRibbonSupported(ribbonID, StartFromScratch);
                writer.WriteAttributeString("startFromScratch", fromScratch ? "true" : "false");
                if (menu != null)
                {
                    this.ProcessChildren(writer, menu, ribbonID);
                }


                // The quick access toolbar is written only when startFromScratch applies to this
                // ribbon ID.
                if (qatRoot != null && fromScratch)
                {
                    this.ProcessChildren(writer, qatRoot, ribbonID);
                }
                if (tabList.Count > 0)
                {
                    writer.WriteStartElement("tabs");
                    for (int i = 0; i < tabList.Count; i++)
                    {
                        ribbonTab = tabList[i] as IADXRibbonComponent;
                        this.ProcessChildren(writer, ribbonTab, ribbonID);
                    }
                    writer.WriteEndElement();
                }

                if (contextTabList.Count > 0)
                {
                    // Contextual tabs are grouped by Context, and the groups come out in sorted
                    // key order.
                    SortedList contextSets = new SortedList();
                    for (int i = 0; i < contextTabList.Count; i++)
                    {
                        ribbonTab = contextTabList[i] as IADXRibbonComponent;
                        if (!contextSets.Contains(ribbonTab.Context))
                            contextSets[ribbonTab.Context] = new ArrayList();

                        (contextSets[ribbonTab.Context] as ArrayList).Add(i);
                    }

                    writer.WriteStartElement("contextualTabs");
                    foreach (string s in contextSets.GetKeyList())
                    {
                        writer.WriteStartElement("tabSet");

                        // Only the text after the first '.' in Context is used as the tab set's
                        // idMso. For example, "x.TabSetY" gives "TabSetY".
                        int pos = s.IndexOf('.');
                        if (pos > -1)
                            writer.WriteAttributeString("idMso", s.Substring(pos + 1, s.Length - pos - 1));
                        else
                            writer.WriteAttributeString("idMso", s);

                        ArrayList ctxList = contextSets[s] as ArrayList;
                        for (int i = 0; i < ctxList.Count; i++)
                        {
                            ribbonTab = contextTabList[(int)ctxList[i]] as IADXRibbonComponent;
                            this.ProcessChildren(writer, ribbonTab, ribbonID);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.Flush();
            byte[] Buffer = ((MemoryStream)writer.BaseStream).ToArray();
            // Any failure while building the XML is reported, and the markup built so far is
            // discarded. The result is then an empty string, or whatever text was last assigned.
            customUI = Encoding.ASCII.GetString(Buffer);
            }
            catch (Exception e)
            {
                DoError(this, e);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
            return customUI;
        }

		private void ProcessChildren(XmlTextWriter xmlData, IADXRibbonComponent ribbonElement, string ribbonID)
		{
			string		nodeProperty;

			int dialogCount = 0;

			// An element is skipped, with its whole subtree, when it does not apply to this ribbon
			// ID or is not valid.
			if(!this.IsRibbonSupported(ribbonID, ribbonElement.Ribbons)) return;
			if(!ribbonElement.IsValid) return;

			xmlData.WriteStartElement(ribbonElement.XmlType);
			// A dialog box launcher and the quick access toolbar each open an extra wrapping
			// element. The matching extra end element is written before the final one.
			if(ribbonElement is ADXRibbonDialogBoxLauncher)
				xmlData.WriteStartElement(ribbonElement.WrappedXmlType);
            else if (ribbonElement is ADXRibbonQuickAccessToolbar)
                xmlData.WriteStartElement("sharedControls");

			SortedList attributes = ribbonElement.Attributes;
			for (int i = 0; i < attributes.Count; i++)
			{
				nodeProperty = (string)attributes.GetKey(i);
				xmlData.WriteAttributeString(nodeProperty, (string)attributes[nodeProperty]);
			}

			if(ribbonElement is ADXRibbonSplitButton)
			{
				attributes = ribbonElement.WrappedAttributes;
				if(attributes != null && attributes.Count > 0)
				{
					xmlData.WriteStartElement(ribbonElement.WrappedXmlType);
					for (int i = 0; i < attributes.Count; i++)
					{
						nodeProperty = (string)attributes.GetKey(i);
						xmlData.WriteAttributeString(nodeProperty,
							(string)attributes[nodeProperty]);
					}
					xmlData.WriteEndElement();
				}
			}

			if(ribbonElement.Controls != null)
			{
				for (int i = 0; i < ribbonElement.Controls.Count; i++)
				{
					// Only the first dialog box launcher of an element is written.
					IADXRibbonComponent com = ribbonElement.Controls[i];
					
					if(com is ADXRibbonDialogBoxLauncher)
					{
						if(dialogCount < 1)
							this.ProcessChildren(xmlData, com, ribbonID);
						dialogCount++;
					}
					else
					{
						this.ProcessChildren(xmlData, com, ribbonID);
					}
				}
			}

			if(ribbonElement is ADXRibbonDialogBoxLauncher || ribbonElement is ADXRibbonQuickAccessToolbar)
				xmlData.WriteEndElement();

			xmlData.WriteEndElement();
		}

		/// <summary>
		/// The ribbon ID is matched by substring, in the order shown, and the first hit decides.
		/// "Mail.Read" is tested before "Response.Read", so an ID containing both matches the mail
		/// flag. A match at position 0 does not count.
		/// </summary>
		private bool IsRibbonSupported(string ribbonID, ADXRibbons ribbons)
		{
			// "Microsoft.Outlook.Mail.Read"
			if(Globals.IndexOfADXString(ribbonID, "Mail.Read") > 0)
			{
				return (((int)ADXRibbons.msrOutlookMailRead & (int)ribbons) == (int)ADXRibbons.msrOutlookMailRead);
			}
				// "Microsoft.Outlook.Mail.Compose"
			else if(Globals.IndexOfADXString(ribbonID, "Mail.Compose") > 0)
			{
				return (((int)ADXRibbons.msrOutlookMailCompose & (int)ribbons) == (int)ADXRibbons.msrOutlookMailCompose);
			}
				// "Microsoft.Outlook.MeetingRequest.Read"
			else if(Globals.IndexOfADXString(ribbonID, "MeetingRequest.Read") > 0)
			{
				return (((int)ADXRibbons.msrOutlookMeetingRequestRead & (int)ribbons) == (int)ADXRibbons.msrOutlookMeetingRequestRead);
			}
				// "Microsoft.Outlook.MeetingRequest.Send"
			else if(Globals.IndexOfADXString(ribbonID, "MeetingRequest.Send") > 0)
			{
				return (((int)ADXRibbons.msrOutlookMeetingRequestSend & (int)ribbons) == (int)ADXRibbons.msrOutlookMeetingRequestSend);
			}
				// "Microsoft.Outlook.Appointment"
			else if(Globals.IndexOfADXString(ribbonID, "Appointment") > 0)
			{
				return (((int)ADXRibbons.msrOutlookAppointment & (int)ribbons) == (int)ADXRibbons.msrOutlookAppointment);
			}
				// "Microsoft.Outlook.Contact"
			else if(Globals.IndexOfADXString(ribbonID, "Contact") > 0)
			{
				return (((int)ADXRibbons.msrOutlookContact & (int)ribbons) == (int)ADXRibbons.msrOutlookContact);
			}
				// "Microsoft.Outlook.Journal"
			else if(Globals.IndexOfADXString(ribbonID, "Journal") > 0)
			{
				return (((int)ADXRibbons.msrOutlookJournal & (int)ribbons) == (int)ADXRibbons.msrOutlookJournal);
			}
				// "Microsoft.Outlook.Task"
			else if(Globals.IndexOfADXString(ribbonID, "Task") > 0)
			{
				return (((int)ADXRibbons.msrOutlookTask & (int)ribbons) == (int)ADXRibbons.msrOutlookTask);
			}
				// "Microsoft.Outlook.DistributionList"
			else if(Globals.IndexOfADXString(ribbonID, "DistributionList") > 0)
			{
				return (((int)ADXRibbons.msrOutlookDistributionList & (int)ribbons) == (int)ADXRibbons.msrOutlookDistributionList);
			}
				// "Microsoft.Outlook.Report"
			else if(Globals.IndexOfADXString(ribbonID, "Report") > 0)
			{
				return (((int)ADXRibbons.msrOutlookReport & (int)ribbons) == (int)ADXRibbons.msrOutlookReport);
			}
				// "Microsoft.Outlook.Resend"
			else if(Globals.IndexOfADXString(ribbonID, "Resend") > 0)
			{
				return (((int)ADXRibbons.msrOutlookResend & (int)ribbons) == (int)ADXRibbons.msrOutlookResend);
			}
				// "Microsoft.Outlook.Response.Read"
			else if(Globals.IndexOfADXString(ribbonID, "Response.Read") > 0)
			{
				return (((int)ADXRibbons.msrOutlookResponseRead & (int)ribbons) == (int)ADXRibbons.msrOutlookResponseRead);
			}
				// "Microsoft.Outlook.Response.Compose"
			else if(Globals.IndexOfADXString(ribbonID, "Response.Compose") > 0)
			{
				return (((int)ADXRibbons.msrOutlookResponseCompose & (int)ribbons) == (int)ADXRibbons.msrOutlookResponseCompose);
			}
				// "Microsoft.Outlook.Response.CounterPropose"
			else if(Globals.IndexOfADXString(ribbonID, "Response.CounterPropose") > 0)
			{
				return (((int)ADXRibbons.msrOutlookResponseCounterPropose & (int)ribbons) == (int)ADXRibbons.msrOutlookResponseCounterPropose);
			}
				// "Microsoft.Outlook.RSS"
			else if(Globals.IndexOfADXString(ribbonID, "RSS") > 0)
			{
				return (((int)ADXRibbons.msrOutlookRSS & (int)ribbons) == (int)ADXRibbons.msrOutlookRSS);
			}
				// "Microsoft.Outlook.Post.Read"
			else if(Globals.IndexOfADXString(ribbonID, "Post.Read") > 0)
			{
				return (((int)ADXRibbons.msrOutlookPostRead & (int)ribbons) == (int)ADXRibbons.msrOutlookPostRead);
			}
				// "Microsoft.Outlook.Post.Compose"
			else if(Globals.IndexOfADXString(ribbonID, "Post.Compose") > 0)
			{
				return (((int)ADXRibbons.msrOutlookPostCompose & (int)ribbons) == (int)ADXRibbons.msrOutlookPostCompose);
			}
				// "Microsoft.Outlook.Sharing.Read"
			else if(Globals.IndexOfADXString(ribbonID, "Sharing.Read") > 0)
			{
				return (((int)ADXRibbons.msrOutlookSharingRead & (int)ribbons) == (int)ADXRibbons.msrOutlookSharingRead);
			}
				// "Microsoft.Outlook.Sharing.Compose"
			else if(Globals.IndexOfADXString(ribbonID, "Sharing.Compose") > 0)
			{
				return (((int)ADXRibbons.msrOutlookSharingCompose & (int)ribbons) == (int)ADXRibbons.msrOutlookSharingCompose);
			}
				// "Microsoft.Access.Database"
			else if(Globals.IndexOfADXString(ribbonID, "Access.Database") > 0)
			{
				return (((int)ADXRibbons.msrAccessDatabase & (int)ribbons) == (int)ADXRibbons.msrAccessDatabase);
			}
				// "Microsoft.Excel.Workbook"
			else if(Globals.IndexOfADXString(ribbonID, "Excel.Workbook") > 0)
			{
				return (((int)ADXRibbons.msrExcelWorkbook & (int)ribbons) == (int)ADXRibbons.msrExcelWorkbook);
			}
				// "Microsoft.PowerPoint.Presentation"
			else if(Globals.IndexOfADXString(ribbonID, "PowerPoint.Presentation") > 0)
			{
				return (((int)ADXRibbons.msrPowerPointPresentation & (int)ribbons) == (int)ADXRibbons.msrPowerPointPresentation);
			}
				// "Microsoft.Word.Document"
			else if(Globals.IndexOfADXString(ribbonID, "Word.Document") > 0)
			{
				return (((int)ADXRibbons.msrWordDocument & (int)ribbons) == (int)ADXRibbons.msrWordDocument);
			}
			else
				return false;
		}

		internal virtual void DoRibbonLoaded(IRibbonUI ribbon)
		{
		}

		internal virtual void DoRibbonBeforeCreate(string ribbonId)
		{
		}

		internal virtual void DoRibbonBeforeLoad(string ribbonId, ref string xmlText)
		{
		}

		public void ribbonLoaded_Callback(IRibbonUI ribbon)
		{
			this.ribbonUI = ribbon;
			this.DoRibbonLoaded(ribbon);
		}

		public IPictureDisp getImages_Callback(string imageName)
		{
			return null;
		}

		public string getKeytip_Callback(IRibbonControl control)
		{
			// Wrapped elements have ids ending in "_wrapped". The suffix is removed so they share
			// state with their owner. Custom ids are tried first, then IdMso entries.
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				return grp.KeyTip;
			}
			return string.Empty;
		}

		public string getLabel_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				return grp.Caption;
			}
			return string.Empty;
		}

		public bool getVisible_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				return grp.Visible;
			}
			return true;
		}

		public bool getEnabled_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				return grp.Enabled;
			}
			return true;
		}

		public bool getPressed_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = this.allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Pressed;
			}
			return false;
		}

		public IPictureDisp getImage_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				// A negative image index means no image. The control's own ImageList wins over the
				// module's list, and an out-of-range index returns null.
				if(grp.Image > -1)
				{
                    System.Windows.Forms.ImageList newImages = null;
					if(grp.ImageList == null)
						newImages = this.imageList;
					else
						newImages = grp.ImageList;

					if (newImages == null) return null;

					if(newImages.Images.Count > 0)
					{
						if(grp.Image < newImages.Images.Count)
						{
							return PictureConverter.ImageToPictureDisp(newImages.Images[grp.Image]);
						}
					}
				}
			}
			return null;
		}

		public string getScreenTip_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{ 
				return grp.ScreenTip;
			}
			return string.Empty;
		}

		public string getSuperTip_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				return grp.SuperTip;
			}
			return string.Empty;
		}

		public void onActionCommon_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				grp.DoAction(new ADXRibbonOnActionEventArgs(control));
			}
		}

		public void onActionCommonRepurposed_Callback(IRibbonControl control, ref bool cancelDefault)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				ADXRibbonOnActionEventArgs e = new ADXRibbonOnActionEventArgs(control, cancelDefault);
				grp.DoAction(e);
				cancelDefault = e.CancelDefault;
			}
		}

		public void onActionState_Callback(IRibbonControl control, bool pressed)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				grp.DoAction(new ADXRibbonOnActionEventArgs(control, pressed, false));
			}
		}

		public void onActionStateRepurposed_Callback(IRibbonControl control, bool pressed, ref bool cancelDefault)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				ADXRibbonOnActionEventArgs e = new ADXRibbonOnActionEventArgs(control, pressed, cancelDefault);
				grp.DoAction(e);
				cancelDefault = e.CancelDefault;
			}
		}

		public void onActionSelected_Callback(IRibbonControl control, string selectedId, int selectedIndex)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				grp.DoAction(new ADXRibbonOnActionEventArgs(control, selectedId, selectedIndex));
			}
		}

		public void OnChange_Callback(IRibbonControl control, string text)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent grp = this.allRibbonControls[id] as IADXRibbonComponent;
			if(grp == null)
				grp = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(grp != null)
			{
				grp.DoAction(new ADXRibbonOnActionEventArgs(control, text));
			}
		}

		public bool getShowLabel_Callback(IRibbonControl control)
		{	
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = this.allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.ShowCaption;
			}
			return true;
		}

		public ADXRibbonXControlSize getSize_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = this.allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Size;
			}
			return ADXRibbonXControlSize.Regular;
		}

		public string getDescription_Callback(IRibbonControl control)
		{	
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = this.allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Description;
			}
			return string.Empty;
		}

		public string getText_Callback(IRibbonControl control)
		{	
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Text;
			}
			return string.Empty;
		}

		public int getItemCount_Callback(IRibbonControl control)
		{	
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Items.Count;
			}
			return 0;
		}

		public string getItemID_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Items[index].AsRibbon.Id;
			}
			return string.Empty;
		}

		public IPictureDisp getItemImage_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				// The index is checked against the module imageList, and the bitmap is read from
				// Images, which is the same field.
				if(crl.Items[index].AsRibbon.Image > -1 && imageList != null)
				{
					if(imageList.Images.Count > 0 )
					{
						if(crl.Items[index].AsRibbon.Image < imageList.Images.Count)
						{						
							IPictureDisp disp = null;
							Win32.PICTDESC createStruct;
							createStruct = new Win32.PICTDESC();
							System.IntPtr hBmp = ((this.Images.Images[crl.Items[index].AsRibbon.Image] as System.Drawing.Bitmap).GetHbitmap());
							// This fills a picture description of 20 bytes, sets picture type 1
							// and passes the GDI bitmap handle. The bitmap is handed to
							// OleCreatePictureIndirect without taking ownership, because the third
							// argument is false.
							createStruct.cbSizeOfStruct = 20;
							createStruct.picType = 1;
							createStruct.handle1 = hBmp.ToInt32();
							Guid guid;
							System.IntPtr ptr = IntPtr.Zero;
							createStruct.handle2 = ptr.ToInt32();
							ptr = IntPtr.Zero;
							createStruct.handle3 = ptr.ToInt32();
							guid = typeof(IPictureDisp).GUID;
							Win32.OleCreatePictureIndirect(ref createStruct, ref guid, false, ref disp);
							return disp;
						}
					}
				}
			}
			return null;
		}
		
		public string getItemImageMso_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Items[index].AsRibbon.ImageMso;
			}
			return string.Empty;
		}

		public string getItemLabel_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Items[index].AsRibbon.Caption;
			}
			return string.Empty;
		}

		public string getItemScreenTip_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;

			if(crl != null)
			{
				return crl.Items[index].AsRibbon.ScreenTip;
			}
			return string.Empty;
		}

		public string getItemSuperTip_Callback(IRibbonControl control, int index)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.Items[index].AsRibbon.SuperTip;
			}
			return string.Empty;
		}

		public int getSelectedItemIndex_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.SelectedItemIndex;
			}
			return -1;
		}

		public string getSelectedItemId_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.SelectedItemId;
			}
			return string.Empty;
		}
		 
		public int getItemHeight_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.ItemHeight;
			}
			return -1;
		}

		public int getItemWidth_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.ItemWidth;
			}
			return -1;
		}

		public string getContent_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				ADXRibbonOnCreateMenuEventArgs e = new ADXRibbonOnCreateMenuEventArgs(control);
				crl.DoCreateMenu(e);
				return e.XmlContent;
			}
			return string.Empty;
		}

		public string getTitle_Callback(IRibbonControl control)
		{
			string id = control.Id.Replace("_wrapped", string.Empty);
			IADXRibbonComponent crl = allRibbonControls[id] as IADXRibbonComponent;
			if(crl == null)
				crl = this.msoRibbonIds[id] as IADXRibbonComponent;


			if(crl != null)
			{
				return crl.Title;
			}
			return string.Empty;
		}

		public void ShowErrorDialog(object sender, System.Exception e)
		{
			DoError(sender, ADXExternalException.Wrap(e));
		}
		#endregion

		/// <summary>
		/// These helpers act only on transparent remoting proxies. They forward the call through
		/// the proxy's CallMethod, GetProperty and SetProperty members. Any other object returns
		/// null or does nothing.
		/// </summary>
		public static object CallProxyMethod(object proxy, string name, object[] args)
		{
			if (proxy != null && RemotingServices.IsTransparentProxy(proxy))
			{
				return proxy.GetType().InvokeMember("CallMethod",
					BindingFlags.InvokeMethod, null, proxy,
					new object[] { name, args });
			}
			return null;
		}

		public static object GetProxyProperty(object proxy, string name, object[] index)
		{
			if (proxy != null && RemotingServices.IsTransparentProxy(proxy))
			{
				return proxy.GetType().InvokeMember("GetProperty",
					BindingFlags.InvokeMethod, null, proxy,
					new object[] { name, index });
			}
			return null;
		}

		public static object GetProxyProperty(object proxy, string name)
		{
			if (proxy != null && RemotingServices.IsTransparentProxy(proxy))
			{
				return proxy.GetType().InvokeMember("GetProperty",
					BindingFlags.InvokeMethod, null, proxy,
					new object[] { name });
			}
			return null;
		}

		public static void SetProxyProperty(object proxy, string name, object value)
		{
			if (proxy != null && RemotingServices.IsTransparentProxy(proxy))
			{
				proxy.GetType().InvokeMember("SetProperty",
					BindingFlags.InvokeMethod, null, proxy,
					new object[] { name, value });
			}
		}

		public static void SetProxyProperty(object proxy, string name, object value, object[] index)
		{
			if (proxy != null && RemotingServices.IsTransparentProxy(proxy))
			{
				proxy.GetType().InvokeMember("SetProperty",
					BindingFlags.InvokeMethod, null, proxy,
					new object[] { name, value, index });
			}
		}

		#region public properties
		[Browsable(false),
		 Description("")]
		public object ThisApplication
		{
			get
			{
				return this.vstoApplication;
			}
		}

		[
			 Description("Specifies if the shortcuts is processed by the add-in."),
			 Browsable(true),
			 DefaultValue(false)
		]
		public bool HandleShortcuts
		{
			get
			{
				return this.handleShortcuts; 
			}
			set
			{
				// Changing this after startup removes any hook and message window and builds them
				// again, but only at run time and once the host type is known.
				if(handleShortcuts != value)
				{
					handleShortcuts = value;
					if(!DesignMode)
					{
						if(applicationType != ADXOfficeHostApp.ohaUnknown)
						{
							if(hostWndHook != 0)
							{
								Win32.UnhookWindowsHookEx(hostWndHook);
								hostWndHook = 0;
							}
							if(nativeWindow != null)
							{
								nativeWindow.Dispose();
								nativeWindow = null;
							}

							if(handleShortcuts)
							{
								// A new GUID caption gives each hidden message window a unique
								// title.
								nativeCaption = Guid.NewGuid().ToString("B");
								nativeWindow = new InternalMessaging(nativeCaption, this);
								// The delegates are stored in fields for the same reason as in
								// EndInit: the native hook keeps only a function pointer to them.
								this.keyboardProc = new Win32.KeyboardHookProc(this.GetMsgProc);
								this.sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);
								this.hostWndHook = Win32.SetWindowsHookEx(2, this.keyboardProc,
									IntPtr.Zero, Win32.GetCurrentThreadId());
							}
						}
					}
				}
			}
		}
		#endregion

		#region public properties

		[Browsable(false)]
		public AppDomain ADXAppDomain
		{
			get
			{
				return AppDomain.CurrentDomain;
			}
		}

		[
			 DefaultValue((string)null),
			 Description("Gets or sets an image list that will be used to add icons to command bar buttons."),
			 Browsable(true)
		]
		public System.Windows.Forms.ImageList Images
		{
			get
			{
				return this.imageList;
			}
			set
			{
				this.imageList = value;
			}
		}
		
		[Browsable(false)]
		public object HostApplication
		{
			get
			{
				return applicationObject;
			}
		}

		[Browsable(false)]
		public string HostName
		{
			get
			{
				return applicationName;
			}
		}

		[Browsable(false)]
		public ADXOfficeHostApp HostType
		{
			get
			{
				return applicationType;
			}
		}

		[Browsable(false)]
		public string HostVersion
		{
			get
			{
				return hostVersion;
			}
		}

		[
			 DefaultValue(false),
			 Browsable(true),
			 Description("Specifies to show alerts when an add-in has being installed and the host is not closed.")
		]
		public bool DisplayAlerts
		{
			get
			{return displayAlerts;}
			set{displayAlerts = value;}
		}

		[Browsable(false)]
		public string AddinName
		{
			get
			{
				return this.GetProgID();
			}
		}
		
		/// <summary>
		/// Outlook, Excel and Word add-ins find their ProgID by scanning the host's AddIns keys
		/// under HKCU for a manifest in this assembly's folder. Other hosts use the module type's
		/// namespace. Any error gives an empty string.
		/// </summary>
		public string GetProgID()
		{
			string baseKey	= string.Empty;
			string result	= string.Empty;
			try
			{
				if(this.HostType == ADXOfficeHostApp.ohaOutlook || ( this is ADXExcelAddin ) 
					|| (this is ADXWordAddin) )
				{
					string path = this.GetType().Assembly.CodeBase;
					path = new Uri(path).LocalPath;
					path = Path.GetDirectoryName(path);
					
					int index = Globals.IndexOfApp(this.HostType);
					baseKey = string.Format(@"Software\Microsoft\Office\{0}\AddIns\{1}", 
						Consts.adxOfficeAppKeys[index], string.Empty);
					using(ADXRegistry Key = ADXRegistry.CurrentUser.OpenKey(baseKey, false))
					{
						if(Key.CurrentKey != null)
						{
							string[] subKeys = Key.CurrentKey.GetSubKeyNames();
							for(int i = 0; i < subKeys.Length; i++)
							{
								using(ADXRegistry subKey = ADXRegistry.OpenSubKey(Key, subKeys[i], false))
								{
									if(subKey.CurrentKey != null)
									{
										try
										{
											// ManifestLocation is read first; Manifest is the
											// fallback value name.
											string manifest = Convert.ToString(subKey.CurrentKey.GetValue(@"ManifestLocation", string.Empty));
											if(manifest == string.Empty)
												manifest = Convert.ToString(subKey.CurrentKey.GetValue(@"Manifest", string.Empty));
											if(manifest != string.Empty)
											{
												if(Globals.CompareADXStrings(path, Path.GetDirectoryName(Path.GetFullPath(manifest))))
												{
													result = subKeys[i];
													break;
												}
											}
										}
										catch
										{}
									}
								}
							}
						}
					}
				}
				else
				{
					result = this.GetType().FullName;
					// Removing the class name from the full name leaves the namespace with a
					// trailing '.' or ':', which is cut off. For example, "A.B.Module" gives
					// "A.B".
					result = result.Replace(this.GetType().Name, string.Empty);
					char ch = result[result.Length - 1];
					if(ch == '.' || ch == ':') 
						result = result.Remove(result.Length - 1);
				}
			}
			catch{}
	
			return result;
	
		}

		[Browsable(false)]
		public object CommandBarsObj
		{	
			get
			{
				return icmdBars;
			}
			set
			{
				// The wrapper already held is released before it is replaced, so each set drops
				// one reference.
				if(icmdBars != null)
					Globals.ReleaseComObject(icmdBars);
				icmdBars = value as ObroVik.VSTO._ICommandBars;
			}
		}

		[Browsable(false)]
		public int CommandBarsCount
		{
			get
			{
				return cmdByIndex.Count;
			}
		}

		[Browsable(false)]
		public string RegistryKey
		{			
			get
			{
				if(applicationType != ADXOfficeHostApp.ohaUnknown)
					return this.GetRegKey(applicationType, this.GetProgID());
				else 
					return string.Empty;
			}
		}
		#endregion

		#region public methods
		public ADXCommandBar CommandBars(int index)
		{
			if(adxComponents != null)
				if(index >= 0 && index < cmdByIndex.Count)
					return (cmdByIndex[index] as ADXCommandBar);
			return null;
		}
				
		public int CommandBarIndexByName(string commandBarName)
		{	
			if(adxComponents != null && commandBarName != string.Empty)
			{
				ADXCommandBar cb;
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					cb = (cmdByIndex[i] as ADXCommandBar);
					if(cb != null)
					{
						if(Globals.CompareADXStrings(cb.CommandBarName, commandBarName)) 
						{
							return i;
						}
					}
				}
			}
			return -1;
		}
				
		public ADXCommandBar CommandBarByName(string commandBarName)
		{	
			if(adxComponents != null && commandBarName != string.Empty)
			{
				ADXCommandBar cb;
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					cb = (cmdByIndex[i] as ADXCommandBar);
					if(cb != null)
					{
						if(Globals.CompareADXStrings(cb.CommandBarName, commandBarName)) 
						{
							return cb;
						}
					}
				}
			}
			return null;
		}
	
		public ADXCommandBar CommandBarByTag(string commandBarTag)
		{	
			if(adxComponents != null && commandBarTag != string.Empty)
			{
				ADXCommandBar cb;
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					cb = (cmdByIndex[i] as ADXCommandBar);
					if(cb != null)
					{
						if(Globals.CompareADXStrings(cb.CommandBarTag, commandBarTag)) 
						{
							return cb;
						}
					}
				}
			}
			return null;
		}
				
		public int CommandBarIndexOf(ADXCommandBar commandBar)
		{
			if(adxComponents != null && commandBar != null)
			{
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					if(cmdByIndex[i].Equals(commandBar)) return i;
				}
			}
			return -1;
		}

		public ADXCommandBar CommandBarAdd( Type commandBarType, string commandBarName ) 
		{
			return null;
		}
		
		public ADXCommandBar CommandBarAdd( Type commandBarType, string commandBarName,
			ADXMsoBarPosition position, bool temporary )
		{ 
			return null;
		}

		public ADXCommandBar AddToContainer(ADXCommandBar cmdBar)
		{
			if(this.GetContainer() != null)
			{
				if(this.CommandBarByName(cmdBar.CommandBarName) == null)
				{
					// The next index is the current count, so indexes run 0..n-1.
					cmdByIndex[cmdByIndex.GetKeyList().Count] = cmdBar;
					this.GetContainer().Add(cmdBar);
					return cmdBar;
				}
			}
			return null;
		}

		public ADXCommandBarControl AddToContainer(ADXCommandBarControl control)
		{
			if(this.GetContainer() != null)
			{
				if(crlByTag[control._ControlTag] == null)
				{
					crlByTag[control._ControlTag] = control;
					if(control is ADXCommandBarButton)
					{
						ADXCommandBarButton btn = control as ADXCommandBarButton;
					}
					this.GetContainer().Add(control);
					return control;
				}
			}
			return null;
		}

		public void DeleteFromContainer(ADXCommandBar cmdBar)
		{
			if(this.GetContainer() != null)
			{
				int pos = cmdByIndex.IndexOfValue(cmdBar);
				// Keys equal positions: the bars after the removed one move down a key, so
				// AddToContainer's next key (the count) stays free.
				if(pos >= 0) 
				{
					for(int i = pos; i < cmdByIndex.Count - 1; i++)
						cmdByIndex[i] = cmdByIndex[i + 1];
					cmdByIndex.RemoveAt(cmdByIndex.Count - 1);
				}
				this.GetContainer().Remove(cmdBar);
			}
		}

		public void DeleteFromContainer(ADXCommandBarControl control)
		{
			if(this.GetContainer() != null)
			{
				crlByTag.Remove(control.ControlTag);
				this.GetContainer().Remove(control);
			}
		}

		public object FindCommandBarObj(string cmdBarName)
		{
			if(this.CommandBarsObj == null)
				CommandBarsObj = this.GetAppCommandBars();
			if(this.CommandBarsObj != null)
			{
				_ICommandBars cmdBars = this.CommandBarsObj as ObroVik.VSTO._ICommandBars;
				try
				{
					// Hosts whose version starts with "9." are searched by walking the bars and
					// comparing names. Other versions index CommandBars by name directly. A
					// missing bar gives null.
					if(Globals.IndexOfADXString(hostVersion, "9.") == 0)
					{
						for(int k = 1; k <= cmdBars.Count; k++)
						{
							if(Globals.CompareADXStrings(cmdBars[k].Name, cmdBarName)) 
								return cmdBars[k];
						}
					}
					else
					{
						return cmdBars[cmdBarName];
					}
				}
				catch
				{
				}
			}
			return null;
		}

		public object FindControlObj(object cmdBar, object type, int id)
		{
			if(cmdBar != null)
			{
				try
				{
					// A missing or custom control type is searched as any type.
					if(type != null && type != Type.Missing &&
						!type.Equals(MsoControlType.msoControlCustom))
						return (cmdBar as ICommandBar).FindControl(
							(MsoControlType)type, id, Type.Missing, Type.Missing, true);
					else
						return (cmdBar as ICommandBar).FindControl(
							Type.Missing, id, Type.Missing, Type.Missing, true);
				}
				catch
				{}
			}
			return null;
		}

		public object FindControlObj(object cmdBar, object type, string tag)
		{
			if(cmdBar != null)
			{
				try
				{
					if(type != null && type != Type.Missing &&
						!type.Equals(MsoControlType.msoControlCustom))
						return (cmdBar as ICommandBar).FindControl(
							(MsoControlType)type, Type.Missing, tag, Type.Missing, true);
					else
						return (cmdBar as ICommandBar).FindControl(
							Type.Missing, Type.Missing, tag, Type.Missing, true);
				}
				catch
				{}
			}
			return null;
		}

		public object FindControlObj(object type, int id)
		{
			if(this.CommandBarsObj == null)
				this.CommandBarsObj = this.GetAppCommandBars();
			if(this.CommandBarsObj != null)
			{
				try
				{
					if(type != null && type != Type.Missing &&
						!type.Equals(MsoControlType.msoControlCustom))
						return icmdBars.FindControl((MsoControlType)type, id, Type.Missing, Type.Missing);
					else
						return icmdBars.FindControl(Type.Missing, id, Type.Missing, Type.Missing);
				}
				catch{}
			}
			return null;
		}

		public object FindControlObj(object type, string tag)
		{
			if(this.CommandBarsObj == null)
				this.CommandBarsObj = this.GetAppCommandBars();
			if(this.CommandBarsObj != null)
			{
				try
				{
					if(type != null && type != Type.Missing &&
						!type.Equals(MsoControlType.msoControlCustom))
						return icmdBars.FindControl(
							(MsoControlType)type, Type.Missing, tag, Type.Missing);
					else
						return icmdBars.FindControl(Type.Missing, Type.Missing, tag, Type.Missing);
				}
				catch{}
			}
			return null;
		}

		public virtual IContainer GetContainer()
		{return null;}

		/// <summary>
		/// This runs outside a normal session. It sets LoadBehavior to 0 and deletes the add-in's
		/// registry data. It then attaches to a running host, or starts one, to remove the UI, and
		/// quits the host only if it started it.
		/// </summary>
		public void UninstallControls(int hostType)
		{
			bool tempApp = false;
			applicationType = (ADXOfficeHostApp)hostType;
			string pID = this.GetProgID();
			adxComponents = this.GetContainer();
			if(Globals.IsHostAppInstalled((ADXOfficeHostApp)hostType))
			{
				try
				{
					using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
						this.GetVSTORegKey((ADXOfficeHostApp)hostType, pID), true))
					{
						if(key.CurrentKey != null)
						{
							// LoadBehavior 0 keeps the host from loading the add-in again.
							key.CurrentKey.SetValue("LoadBehavior", 0);
						}
					}

					using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
						this.GetRegKey(this.applicationType, pID) + @"\CommandBars", false))
					{
						if(key.CurrentKey != null)
						{
							using(ADXRegistry subKey = ADXRegistry.CurrentUser.OpenKey(
								this.GetRegKey(this.applicationType, pID), true))
							{
								if(subKey.CurrentKey != null)
									subKey.CurrentKey.DeleteSubKeyTree("CommandBars");
							}
						}
					}

					using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
						this.GetRegKey(this.applicationType, pID) + @"\Controls", false))
					{
						if(key.CurrentKey != null)
						{
							using(ADXRegistry subKey = ADXRegistry.CurrentUser.OpenKey(
								this.GetRegKey(this.applicationType, pID), true))
							{
								if(subKey.CurrentKey != null)
									subKey.CurrentKey.DeleteSubKeyTree("Controls");
							}
						}
					}

					using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
						this.GetRegKey(this.applicationType, pID), false))
					{
						if(key.CurrentKey != null)
						{
							using(ADXRegistry subKey = ADXRegistry.CurrentUser.OpenKey(
								this.GetRegKey(this.applicationType, string.Empty), true))
							{
								if(subKey.CurrentKey != null)
									subKey.CurrentKey.DeleteSubKey(pID, false);
							}
						}
					}
				}
				catch
				{
				}
							
				object hostApp = null;
				string progID = Consts.adxOfficeProgIDs[Globals.IndexOfApp((ADXOfficeHostApp)hostType)];
				try
				{
					try
					{
						tempApp = false;
						// A running instance is preferred. Otherwise a new one is created and
						// tempApp records that it must be quit.
						hostApp = Marshal.GetActiveObject(progID);
					}
					catch
					{}
					try
					{
						if(hostApp == null)
						{
							Type type = Type.GetTypeFromProgID(progID, false);
							hostApp = Activator.CreateInstance(type);
							tempApp = true;
						}
					}
					catch
					{}
					if(hostApp != null)
					{
						this.applicationObject = hostApp;
						this.SetHostApplication();

						if(beforeUninstallControls != null)
						{
							try
							{
								beforeUninstallControls(this, (ADXOfficeHostApp)hostType, hostApp);
							}
							catch(Exception exc)
							{
								DoError(this, exc);
							}
						}

						try
						{
							if(hostType == (int)ADXOfficeHostApp.ohaOutlook)
							{
								object explorer = null;
								try
								{
									object Namespace = null;
									object olFolder = null;

									try
									{
										Namespace = applicationObject.GetType().InvokeMember("GetNamespace", 
											BindingFlags.InvokeMethod, null, applicationObject,
											new object[1]{"MAPI"});
										// Outlook shortcuts are removed through a temporary Inbox
										// explorer. That explorer is closed in finally.
										olFolder = Namespace.GetType().InvokeMember("GetDefaultFolder",
											BindingFlags.InvokeMethod, null, Namespace,
											new object[1] { ADXOlDefaultFolders.olFolderInbox });
										explorer = olFolder.GetType().InvokeMember("GetExplorer",
											BindingFlags.InvokeMethod, null, olFolder, null);

									}catch{}
									finally
									{
										if(Namespace != null) Globals.ReleaseComObject(Namespace);
										if(olFolder != null) Globals.ReleaseComObject(olFolder);
									}

									if(explorer != null)
									{
										foreach(object obj in this.adxComponents.Components)
										{
											System.ComponentModel.IComponent com = (IComponent)obj;
											if(com is ADXOlBarShortcutManager)
											{
												ADXOlBarShortcutManager bar = com as ADXOlBarShortcutManager;
												bar.AddinModule = this;
												bar.Connect(explorer);
												bar.Uninstall();
											}

										}
									}
								}
								finally
								{
									if(explorer != null)
									{
										explorer.GetType().InvokeMember("Close",
											BindingFlags.InvokeMethod, null, explorer, null);
										Globals.ReleaseComObject(explorer);
									}
								}
							}
							else
							{
								this.CommandBarsObj = null;
								CommandBarsObj = this.GetAppCommandBars();
								if (CommandBarsObj != null && this.adxComponents != null)
								{
									#region delegate
									foreach (object obj2 in adxComponents.Components)
									{
										System.ComponentModel.IComponent com2 = (IComponent)obj2;
										if (com2 is ADXBuiltInControl)
										{
											(com2 as ADXBuiltInControl).AddinModule = this;
											(com2 as ADXBuiltInControl).Uninstall();
										}

									}
									#endregion
									object o = null;
									string normalTemplateFullName = string.Empty;
									if (hostType == (int)ADXOfficeHostApp.ohaWord && this.CanSaveNormalTemplate())
									{
										o = applicationObject.GetType().InvokeMember("NormalTemplate",
											BindingFlags.GetProperty, null, applicationObject, null);
										normalTemplateFullName = Convert.ToString(o.GetType().InvokeMember("FullName",
											BindingFlags.GetProperty, null, o, null));
									}
									string barName = string.Empty;
									ADXCommandBar cb = null;
									foreach (object obj in adxComponents.Components)
									{
										System.ComponentModel.IComponent com = (IComponent)obj;
										if (com is ADXOlInspectorCommandBar	|| com is ADXOlExplorerCommandBar)
											continue;
										else if(com is ADXCommandBar)
										{
											cb = com as ADXCommandBar;
											cb.AddinModule = this;
											cb.Uninstall(false);
											if (o != null)
											{
												barName = (com as ADXCommandBar).CommandBarName;
												try
												{
													applicationObject.GetType().InvokeMember("OrganizerDelete",
														BindingFlags.InvokeMethod, null, applicationObject,
														new object[] { normalTemplateFullName, barName, 2 });
												}
												catch
												{
												}
											}
										}
									}
								}
							}
						}
						finally
						{
							// The mode is set to host shutdown so a later Dispose does not repeat
							// the removal work.
							this.DisconnectMode = ADXDisconnectMode.adxHostShutdown;
							if(afterUninstallControls != null)
							{
								try
								{
									afterUninstallControls(this, (ADXOfficeHostApp)hostType, hostApp);
								}
								catch(Exception exc)
								{
									DoError(this, exc);
								}
							}

							CommandBarsObj = null;

							//release App if we created it!
							if (tempApp)
								hostApp.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, 
									null, hostApp, null);

							Globals.ReleaseComObject(hostApp);
							
							applicationObject = null;
							hostApp = null;
						}
					}
				}
				catch
				{
				}
			}
		}

		internal void DoExtensionEvent(Guid extID, string eventName, object[] args)
		{
			try
			{
				ConnectionPoint cp = FindSink(extID);
				if (null != cp)
				{
					foreach (ADXExtensionsSinkClass sink in cp)
					{
						sink.DoEvent(eventName, args);
					}
				}
			}
			catch(Exception e)
			{
				DoError(this, ADXExtensionsException.Wrap(e, Consts.ADXExtensionsID.ToString("D")));
			}
		}

		internal Type ControlAdapterClass
		{
			get
			{
				if(!DesignMode)
					return adxControlAdapterClasses[Globals.IndexOfApp(HostType)];
				return null;
			}
		}

		internal ADXDisconnectMode DisconnectMode
		{
			get{return disconnectMode;}
			set{disconnectMode = value;}
		}

		/// <summary>
		/// This maps the upper-case ShortcutText of each button, and its caption accelerator as
		/// "ALT+X", to the control. Popups are walked recursively, and a later control with the
		/// same key replaces an earlier one.
		/// </summary>
		private void CollectControls( ADXBaseControlCollection controls )
		{
			string crlShortcut;
			ADXCommandBarControl control;
			for( int m = 0; m < controls.Count; m++ )
			{
				control = controls[m];
				if(control._ControlType != null)
				{
					
					if(control._ControlType.Equals(MsoControlType.msoControlButton))
					{
						crlShortcut = control.AsButton.ShortcutText;
						if(crlShortcut != null && crlShortcut != String.Empty)
							crlByShortcut[Globals.ToUpperADXString(control.AsButton.ShortcutText)] = control;

						string Str = control.AsButton.Caption;
						// The character after the first '&' in the caption is the accelerator. For
						// example, "&File" adds "ALT+F".
						int Index = Globals.IndexOfADXString(Str, "&" );
						if(Index >= 0 && Str.Length > Index + 1)
						{
							string Key = Globals.ToUpperADXString(Str.Substring(Index + 1, 1));
							crlByShortcut["ALT+" + Key] = control;	
						}
					}
					if(control._ControlType.Equals(MsoControlType.msoControlPopup))
						CollectControls( control.AsPopup.Controls );
				}
			}
		}

		internal bool CheckExplorerCommandBarVisible(string barFolderName, 
			string expFolderName, ADXFolderNamesCollection folders,
			ADXOlExplorerItemTypes barItemTypes, int expItemClass)
		{
			bool result = false;
			
			if(CheckOlExplorerItemTypes(barItemTypes, expItemClass))
			{
				if(barFolderName == string.Empty || Globals.CompareADXStrings(barFolderName, "*"))
				{
					result = true;
				}
				else if (folders.IndexOfString(expFolderName) >= 0 ||
					Globals.CompareADXStrings(barFolderName, expFolderName))
				{
					result = true;
				}
			}
			return result;
		}

		internal bool CheckInspectorCommandBarVisible(string barFolderName, string insFolderName,
			ADXFolderNamesCollection folderNames, ADXOlInspectorItemTypes barItemTypes, int itemClass)
		{
			return (barFolderName == string.Empty || Globals.CompareADXStrings(barFolderName, "*") ||
				Globals.CompareADXStrings(barFolderName, insFolderName) ||
				folderNames.IndexOfString(insFolderName) >= 0) &&
				CheckOlInspectorItemTypes(barItemTypes, itemClass);
		}

		private void FindControlsByShortcut(string shortcut)
		{
			crlByShortcut.Clear();
			
			ADXCommandBar com;
			ADXOlExplorerCommandBar comEx;
			ADXKeyboardShortcut accelerator;

			for(int i = 0; i < shortcutByIndex.Count; i++)
			{
				// A keyboard shortcut component's key is overwritten by any control with the
				// same text.
				accelerator = shortcutByIndex[i] as ADXKeyboardShortcut;
				if(accelerator.ShortcutText != string.Empty)
					crlByShortcut[Globals.ToUpperADXString(accelerator.ShortcutText)] = accelerator;
			}

			if(HostType == ADXOfficeHostApp.ohaOutlook)
			{
				object obj = null;
				IntPtr ptr = IntPtr.Zero;
				try
				{
					bool IsInspector	= false;
					object insObj		= null;
					obj = applicationObject.GetType().InvokeMember("ActiveWindow",
						System.Reflection.BindingFlags.InvokeMethod, null, applicationObject, null);
					if(obj != null)
					{
				
						Guid CLSID = Guid.Empty;
						IntPtr pUnknown = IntPtr.Zero;
						ptr	= Marshal.GetIUnknownForObject(obj);
						try
						{
							//Explorer CLSID: 00063003-0000-0000-C000-000000000046
							CLSID = new Guid("00063003-0000-0000-C000-000000000046");
							Marshal.QueryInterface(ptr, ref CLSID, out pUnknown);
							if (pUnknown != IntPtr.Zero)
							{
								//Explorer
								IsInspector = true;
								// In an Outlook Explorer window, explorer bars are included only
								// when they are enabled, connected and match the current folder's
								// default item type. Inspector bars are left out. The IsInspector
								// flag is set here, for Explorer windows, and ends the search
								// early.
								for (int i = 0; i < this.CommandBarsCount; i++)
								{
									com = cmdByIndex[i] as ADXCommandBar;
									if(com is ADXOlInspectorCommandBar)
									{
										continue;
									}else if(com is ADXOlExplorerCommandBar
										&& !com.BuiltIn)
									{
										int itemType = 0;
										comEx = com as ADXOlExplorerCommandBar;
										object s = null;
										try
										{
											s = obj.GetType().InvokeMember("CurrentFolder",
												System.Reflection.BindingFlags.GetProperty, null, obj, null);

											itemType = Convert.ToInt32(s.GetType().InvokeMember("DefaultItemType",
												System.Reflection.BindingFlags.GetProperty, null, s, null));
										}catch{}
										finally
										{
											if(s != null) Globals.ReleaseComObject(s);
										}
										if(com.Enabled && com._IsConnected &&
											this.CheckOlExplorerItemTypes((com as ADXOlExplorerCommandBar).ItemTypes, itemType))
											this.CollectControls(comEx.Controls);
									}
									else
									{
										this.CollectControls( com.Controls );
									}
								}
							}
						}
						finally
						{
							if (pUnknown != IntPtr.Zero)
								Marshal.Release(pUnknown);
						}

						pUnknown = IntPtr.Zero;

						if (IsInspector)
							return;
						try
						{
							//Inspector CLSID: 00063005-0000-0000-C000-000000000046
							CLSID = new Guid("00063005-0000-0000-C000-000000000046");
							Marshal.QueryInterface(ptr, ref CLSID, out pUnknown); 
							if (pUnknown != IntPtr.Zero)
							{
								// In an Inspector window only inspector bars are used. Custom ones
								// must match the current item's Class.
								for(int i = 0; i < CommandBarsCount; i++)
								{
									com = cmdByIndex[i] as ADXCommandBar;
									if(com is ADXOlInspectorCommandBar)
									{
										if(!com.BuiltIn)
										{
											int itemClass = 0;
											try
											{
												insObj = obj.GetType().InvokeMember("CurrentItem",
													BindingFlags.GetProperty, null, obj, null);

												itemClass = Convert.ToInt32(insObj.GetType().InvokeMember("Class",
													BindingFlags.GetProperty, null, insObj, null));
											}catch{}
											finally
											{
												if(insObj != null) Globals.ReleaseComObject(insObj);
											}
											if(com.Enabled && com._IsConnected &&
												this.CheckOlInspectorItemTypes(((ADXOlInspectorCommandBar)com).ItemTypes, itemClass))
												this.CollectControls( com.Controls );
										}
										else 
										{
											this.CollectControls( com.Controls );
										}
									}
								}
							}						
						}
						finally
						{
							if (pUnknown != IntPtr.Zero)
								Marshal.Release(pUnknown);
						}
					}
				}
				finally
				{
					if(ptr != IntPtr.Zero)
						Marshal.Release(ptr);
					if(obj != null)
						Globals.ReleaseComObject(obj);
				}
	

			}
			else
			{
				for(int i = 0; i < CommandBarsCount; i++)
				{
					com = cmdByIndex[i] as ADXCommandBar;
					// Outside Outlook, the Outlook-only bar types are ignored.
					if(com is ADXOlExplorerCommandBar || com is ADXOlInspectorCommandBar)
					{ }
					else
					{
						this.CollectControls( com.Controls );
					}
				}
			}
		}

		private void SendAsyncProcHandler(int hwnd, uint uMsg, uint dwData, int lResult)
		{
		}

		private int GetMsgProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// A negative nCode must be passed straight to the next hook without being processed.
			if(nCode < 0)
			{
				return Win32.CallNextHookEx(hostWndHook, nCode, wParam, lParam);
			}
			else
			{
				try
				{
					if( nCode == 0 && wParam != IntPtr.Zero && lParam != IntPtr.Zero )
					{
						// Bit 30 of lParam is taken as the transition flag and bit 31 as the
						// previous-state flag. A shortcut fires only when both are 0, so a key
						// that is held down and auto-repeats does not fire it again.
						uint transition		=  (uint)((lParam.ToInt32() & 0x40000000) >> 30);
						uint previous		=  (uint)((lParam.ToInt32() & 0x80000000) >> 31);
						
						if( nativeWindow != null)
						{
							int nVirtKey = wParam.ToInt32();
							
							if(!nativeWindow.Handle.Equals(IntPtr.Zero))
							{
								bool ctrl = (Win32.GetKeyState(162)&256) == 256 || 
									(Win32.GetKeyState(163)&256) == 256;
								bool shift = (Win32.GetKeyState(160)&256) == 256 || 
									(Win32.GetKeyState(161)&256) == 256;
								bool alt = (Win32.GetKeyState(164)&256) == 256 || 
									(Win32.GetKeyState(165)&256) == 256;
								// Key codes 16, 17 and 18 are skipped, so pressing a modifier key
								// on its own never builds a lookup string.
								switch(nVirtKey)
								{
									case 16:
									case 17:
									case 18:
										break;
									default:
										if(transition == 0 && previous == 0)
										{
											string shortcutText = TranslateToString(ctrl, shift, alt, nVirtKey);
											// The shortcut table is rebuilt on every key press, so
											// it matches the window that is active now. The
											// position found below is an index into that fresh
											// table.
											this.FindControlsByShortcut(Globals.ToUpperADXString(shortcutText));
											int pos = crlByShortcut.IndexOfKey(Globals.ToUpperADXString(shortcutText));

											// A name that contains "Return" is tried again as
											// "ENTER". This lets a shortcut written with either
											// spelling match the same key.
											if(pos == -1 && Globals.IndexOfADXString(shortcutText, "return") > -1)
												pos = crlByShortcut.IndexOfKey(Globals.ToUpperADXString(shortcutText).Replace("RETURN", "ENTER"));

											if(pos >= 0)
											{
												object com = crlByShortcut[crlByShortcut.GetKeyList()[pos]];
												if(com is ADXKeyboardShortcut)
												{
													if((com as ADXKeyboardShortcut).Enabled)
													{
														// The match is posted to the hidden window by its
														// sorted-list position, not run inside the hook.
														// Returning 1 then stops the key from reaching the
														// host. WndProc reads crlByShortcut at that index,
														// so the list must not be rebuilt between the post
														// and the handling.
														Win32.SendMessageCallback(nativeWindow.Handle,
															256, new IntPtr(pos), IntPtr.Zero,
															sendAsyncProc, 0);
														return 1;
													}
												}
												else
												{
													Win32.SendMessageCallback(nativeWindow.Handle,
														256, new IntPtr(pos), IntPtr.Zero,
														sendAsyncProc, 0);
													return 1;
												}
											}
										}
										break;
								}
							}
						}
					}
				}
				catch
				{
				}
				// The key is passed on to the next hook whenever no shortcut consumed it,
				// including after an exception.
				return Win32.CallNextHookEx(hostWndHook, nCode, wParam, lParam);
			}
		}

		/// <summary>
		/// Alt alone gives "Alt+Key". Otherwise the modifiers follow in the order Ctrl, Shift, Alt,
		/// so the text matches ShortcutText written in that order.
		/// </summary>
		private string TranslateToString(bool ctrl, bool shift, bool alt, int key)
		{
			string result = string.Empty;
			Keys keyResult = (System.Windows.Forms.Keys)key;

			if(!ctrl && !shift && alt)
			{
				result = "Alt+" + keyResult.ToString();
			}
			else
			{
				if(ctrl) result += "Ctrl+";
				if(shift) result += "Shift+";
				if(alt) result += "Alt+";
				result += keyResult.ToString();
			}

			return result;
		}

		internal SortedList GetControlTagList()
		{
			return this.crlByTag;
		}

		internal SortedList GetBuiltInControlTagList()
		{
			return this.builtInByTag;
		}

		internal SortedList GetCommandBarList()
		{
			return this.cmdByIndex;
		}

		internal SortedList GetControlShortcutList()
		{
			return this.crlByShortcut;
		}

		internal ArrayList GetExplorerList()
		{
			return this.explorerList;
		}

		internal ArrayList GetInspectorList()
		{
			return this.inspectorList;
		}
		#endregion

		#region private methods
		private void SetHostApplication()
		{
			object name = null;
			try
			{
				name = applicationObject.GetType().InvokeMember("Name",
					BindingFlags.GetProperty, null, applicationObject, null);
			}
			catch{}
			if(name == null)
			{
				try
				{
					name = applicationObject.GetType().InvokeMember("ProductName",
						BindingFlags.GetProperty, null, applicationObject, null);
				}
				catch{}
			}
			if(name != null)
			{
				applicationName = (string)name;
				for (int i = 0; i < Consts.adxOfficeAppNames.Length; i++)
				{
					int j = Globals.IndexOfADXString(applicationName,Consts.adxOfficeAppNames[i]);
					if(j == -1)
						j = Globals.IndexOfADXString(applicationName, Consts.adxOfficeAppKeys[i]);
					if (j >= 0)
					{
						this.applicationName = Consts.adxOfficeAppNames[i];
						FieldInfo[] fields = typeof(ADXOfficeHostApp).GetFields(BindingFlags.Static|
							BindingFlags.Public|BindingFlags.GetField);
						// The Consts tables and the declaration order of ADXOfficeHostApp must
						// stay aligned; row i of the tables maps to enum field i.
						applicationType = (ADXOfficeHostApp)fields[i].GetValue(applicationType);
						break;
					}
				}
				if(applicationType == ADXOfficeHostApp.ohaUnknown)
					MessageBox.Show("Unknown application (" + name + ").", "ObroVik .NET",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				else if(applicationType != ADXOfficeHostApp.ohaAccess)
				{
					try
					{
						hostVersion = Convert.ToString(applicationObject.GetType().InvokeMember("Version",
							BindingFlags.GetProperty, null, applicationObject, null));
					}
					catch
					{
						// If the host's Version property fails, and always for Access, the version
						// comes from the CurVer value under the host ProgID in HKCR.
						hostVersion = this.GetAppVersion(applicationType);
					}
				}
				else
					hostVersion = this.GetAppVersion(applicationType);
			}
			else
				MessageBox.Show("Unknown application (" + name + ").", "ObroVik .NET",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		/// <summary>
		/// The version is built from the text after the last '.' in CurVer. For example,
		/// "Excel.Application.12" gives "12.0". A suffix longer than two characters, or a missing
		/// suffix, gives an empty string.
		/// </summary>
		private string GetAppVersion(ADXOfficeHostApp app)
		{
			string version = string.Empty;
			using(ADXRegistry OpenKey = ADXRegistry.ClassesRoot.OpenKey(
				Consts.adxOfficeProgIDs[(int)Globals.IndexOfApp(app)], false))
			{
				if(OpenKey.CurrentKey != null)
				{
					using(ADXRegistry Key = ADXRegistry.OpenSubKey(OpenKey, "CurVer", false))
					{
						if(Key.CurrentKey != null)
						{
							version = (string)Key.CurrentKey.GetValue(string.Empty, string.Empty);
						}
					}
				}
			}
			if(version != string.Empty)
			{
				int index = version.LastIndexOf('.');
				if(index > 0 && version.Length > index + 1)
				{
					version = version.Substring(index + 1, version.Length - (index + 1));
					if(version.Length > 0 && version.Length <= 2)
					{
						version += ".0";
						return version;
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Outlook's bars come from its active window, and only when at least one explorer or
		/// inspector is open. InfoPath uses window 0. Other hosts expose CommandBars on the
		/// application. MapPoint and any failure give null.
		/// </summary>
		internal _ICommandBars GetAppCommandBars()
		{
			if (applicationType != ADXOfficeHostApp.ohaMapPoint)
			{
				try
				{
					if(applicationType == ADXOfficeHostApp.ohaOutlook)
					{
						object Inspactors = null;
						object Explorers	= null;
						object Window = null;
						try
						{
							Explorers = applicationObject.GetType().InvokeMember("Explorers", 
								BindingFlags.GetProperty, null, applicationObject, null);
							Inspactors = applicationObject.GetType().InvokeMember("Inspectors", 
								BindingFlags.GetProperty, null, applicationObject, null);
							int i = 0;
							int j = 0;
							if(Explorers != null)
							{
								j = Convert.ToInt32(Explorers.GetType().InvokeMember("Count", 
									BindingFlags.GetProperty, null, Explorers, null));
							}

							if(Inspactors != null)
							{
								i = Convert.ToInt32(Inspactors.GetType().InvokeMember("Count", 
									BindingFlags.GetProperty, null, Inspactors, null));
							}
							if(i > 0 || j > 0)
							{
								object cmb = null;
								Window = applicationObject.GetType().InvokeMember("ActiveWindow",
									BindingFlags.InvokeMethod, null, applicationObject, null);
								if(Window != null)
								{
									cmb = Window.GetType().InvokeMember("CommandBars", 
										BindingFlags.GetProperty, null, Window, null);
									if(cmb != null)
										return cmb as _ICommandBars;
								}
							}
						}
						finally
						{
							if(Window != null) Globals.ReleaseComObject(Window);
							if(Inspactors != null) Globals.ReleaseComObject(Inspactors);
							if(Explorers != null) Globals.ReleaseComObject(Explorers);
						}
					}
					else if(applicationType == ADXOfficeHostApp.ohaInfoPath)
					{
						object cmb	= null;
						object wnd	= null;
						try
						{
							wnd = applicationObject.GetType().InvokeMember("Windows", 
								BindingFlags.GetProperty, null, applicationObject, null);
							int Count = Convert.ToInt32(wnd.GetType().InvokeMember("Count", 
								BindingFlags.GetProperty, null, wnd, null));
							if(Count > 0)
							{
								cmb = wnd.GetType().InvokeMember("Item", 
									BindingFlags.GetProperty, null , 
									wnd, new object[1] {0});
								return cmb.GetType().InvokeMember("CommandBars", 
									BindingFlags.GetProperty, null, cmb, null) as _ICommandBars;
							}

						}
						finally
						{
							if(cmb != null) Globals.ReleaseComObject(cmb);
							if(wnd != null) Globals.ReleaseComObject(wnd);
						}
					}
					else
					{
						return applicationObject.GetType().InvokeMember("CommandBars", 
							BindingFlags.GetProperty, null, applicationObject,null) as _ICommandBars;
					}
				}
				catch
				{
				}
			}
			return null;
		}
		#endregion

		#region handle send message
		private void DoOnSendMessage(object sender, Message msg)
		{
			if(onSendMessage != null)
			{
				try
				{
					ADXSendMessageEventArgs e = new ADXSendMessageEventArgs(msg.Msg, msg.WParam, msg.LParam);
					onSendMessage.Invoke(sender, e);
				}
				catch(Exception exc)
				{
					DoError(this, ADXExternalException.Wrap(exc));
				}
			}
		}

		/// <summary>
		/// This is a hidden native window. The keyboard hook posts shortcut indexes to it, and
		/// messages above 1024 are forwarded to OnSendMessage.
		/// </summary>
		private class InternalMessaging : System.Windows.Forms.NativeWindow, System.IDisposable
		{
			ADXAddinModule module = null;
			
			public InternalMessaging(string caption, ADXAddinModule module)
			{
				this.module = module;
				CreateParams cInfo = new CreateParams();
				cInfo.Caption = caption;
				this.CreateHandle(cInfo);
			}

			#region IDisposable Members
			private bool disposed = false;

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Dispose only releases the handle; it does not destroy the window. The disposed flag
			/// is set even when the handle was already zero, so a second call does nothing.
			/// </summary>
			private void Dispose(bool disposing)
			{
				if(!disposed)
				{
					if(!this.Handle.Equals(IntPtr.Zero))
					{
						this.ReleaseHandle();
					}
				}
				disposed = true;
			}
			~InternalMessaging()
			{
				Dispose(false);
			}
			#endregion
			
			protected override void WndProc(ref Message m)
			{
				try
				{
					if(m.Msg == 256)
					{
						int index = m.WParam.ToInt32();
						SortedList lst = module.GetControlShortcutList();
						// The index comes from the hook's SendMessageCallback. It is valid only
						// while crlByShortcut still holds the entries it had when the message was
						// posted.
						object com = lst[lst.GetKeyList()[index]];
						if(com is ADXCommandBarButton)
						{
							ADXCommandBarButton btn = com as ADXCommandBarButton;
							if(btn != null)
							{	
								if(btn.Enabled && btn._IsConnected)
								{
									bool clicked = true;
									// The key differs from the button's own ShortcutText, so this
									// match came from the "ALT+" caption accelerator. It fires
									// only if the parent bar is not a popup, and the bar and
									// control are both enabled and visible.
									if(!Globals.CompareADXStrings(btn.ShortcutText, (string)lst.GetKeyList()[index]))
									{
										clicked = false;
										ICommandBarControl control = btn.ControlObj as ICommandBarControl;
										if(control.Parent.Type != ADXMsoBarType.adxMsoBarTypePopup)
										{
											if(control.Parent.Enabled && control.Parent.Visible &&
												control.Visible)
												clicked = true;
										}
									}
									if(clicked)btn.DoClick();
								}
							}
						}
						else if(com is ADXKeyboardShortcut)
						{
							(com as ADXKeyboardShortcut).DoAction();
							ADXCommandBarButton btn = com as ADXCommandBarButton;
						}
					}
					else if(m.Msg > 1024)
					{
						// The lock on this window serializes OnSendMessage handlers, in case
						// messages arrive re-entrantly.
						lock(this)
						{
							module.DoOnSendMessage(this, m);
						}
					}
				}
				catch{}
				finally
				{
					// base.WndProc runs in finally, so every message reaches default handling even
					// if dispatch throws.
					base.WndProc(ref m);
				}
			}
		}
		#endregion

		#region ShowException
		public static void ShowException(object sender, string method, System.Exception e)
		{
			string str = string.Format("Error occured in the code of the {0} method. " +
				"See 'Details' section to get more detailed information about the error.",
				method);
			ADXExceptionManager.ShowDialog(
				string.Format("{0} error: the add-in has fired an exception. ", 
                sender.GetType().FullName),
				str,
				e,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand,
				ADXExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// OnError handlers run first. The dialog is shown only if none of them sets Handled.
		/// Wrapped external exceptions are reported as add-in errors, and all others as library
		/// errors.
		/// </summary>
		internal void DoError(object sender, System.Exception e)
		{
			ADXErrorEventArgs ee = new ADXErrorEventArgs(e);
			if(onError != null)
				onError(ee);
			if(!ee.Handled)
			{
				string str;
				if(e is ADXExternalException)
					str = "Error occured in the code of the add-in. " +
						"See 'Details' section to get more detailed information about the error.";
				else
					str = "Error occured in the code of ObroVik .NET (MS Office) library. " +
						"See 'Details' section to get more detailed information about the error.";

				ADXExceptionManager.ShowDialog(
					string.Format("{0} error: the add-in has fired an exception. ",
                    sender.GetType().FullName),
					str,
					e,
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand,
					ADXExceptionManager.UserErrorDefaultButton.Default);
			}
		}
		#endregion

		/// <summary>
		/// Item values 0 to 7 map to the explorer item-type flags. Any other value returns false.
		/// </summary>
		internal bool CheckOlExplorerItemTypes(ADXOlExplorerItemTypes items, int item)
		{
			bool result = false;
			switch(item)
			{
				case 0:
					return (items & ADXOlExplorerItemTypes.olMailItem) == ADXOlExplorerItemTypes.olMailItem;
				case 1:
					return (items & ADXOlExplorerItemTypes.olAppointmentItem) == ADXOlExplorerItemTypes.olAppointmentItem;
				case 2:
					return (items & ADXOlExplorerItemTypes.olContactItem) == ADXOlExplorerItemTypes.olContactItem;
				case 3:
					return (items & ADXOlExplorerItemTypes.olTaskItem) == ADXOlExplorerItemTypes.olTaskItem;
				case 4:
					return (items & ADXOlExplorerItemTypes.olJournalItem) == ADXOlExplorerItemTypes.olJournalItem;
				case 5:
					return (items & ADXOlExplorerItemTypes.olNoteItem) == ADXOlExplorerItemTypes.olNoteItem;
				case 6:
					return (items & ADXOlExplorerItemTypes.olPostItem) == ADXOlExplorerItemTypes.olPostItem;
				case 7:
					return (items & ADXOlExplorerItemTypes.olDistributionListItem) == ADXOlExplorerItemTypes.olDistributionListItem;
			}
			return result;
		}

		internal bool CheckOlInspectorItemTypes(ADXOlInspectorItemTypes items, int item)
		{
			bool result = false;
			switch(item)
			{
				case (int)olObjectClass.olRecipient:
					return (items & ADXOlInspectorItemTypes.olRecipient) == ADXOlInspectorItemTypes.olRecipient;
				case (int)olObjectClass.olAppointment:
					return (items & ADXOlInspectorItemTypes.olAppointment) == ADXOlInspectorItemTypes.olAppointment;
				case (int)olObjectClass.olMeetingRequest:
					return (items & ADXOlInspectorItemTypes.olMeetingRequest) == ADXOlInspectorItemTypes.olMeetingRequest;
				case (int)olObjectClass.olMeetingCancellation:
					return (items & ADXOlInspectorItemTypes.olMeetingCancellation) == ADXOlInspectorItemTypes.olMeetingCancellation;
				case (int)olObjectClass.olMeetingResponseNegative:
					return (items & ADXOlInspectorItemTypes.olMeetingResponseNegative) == ADXOlInspectorItemTypes.olMeetingResponseNegative;
				case (int)olObjectClass.olMeetingResponsePositive:
					return (items & ADXOlInspectorItemTypes.olMeetingResponsePositive) == ADXOlInspectorItemTypes.olMeetingResponsePositive;
				case (int)olObjectClass.olMeetingResponseTentative:
					return (items & ADXOlInspectorItemTypes.olMeetingResponseTentative) == ADXOlInspectorItemTypes.olMeetingResponseTentative;
				case (int)olObjectClass.olContact:
					return (items & ADXOlInspectorItemTypes.olContact) == ADXOlInspectorItemTypes.olContact;
				case (int)olObjectClass.olJournal:
					return (items & ADXOlInspectorItemTypes.olJournal) == ADXOlInspectorItemTypes.olJournal;
				case (int)olObjectClass.olMail:
					return (items & ADXOlInspectorItemTypes.olMail) == ADXOlInspectorItemTypes.olMail;
				case (int)olObjectClass.olPost:
					return (items & ADXOlInspectorItemTypes.olPost) == ADXOlInspectorItemTypes.olPost;
				case (int)olObjectClass.olTask:
					return (items & ADXOlInspectorItemTypes.olTask) == ADXOlInspectorItemTypes.olTask;
				case (int)olObjectClass.olTaskRequest:
					return (items & ADXOlInspectorItemTypes.olTaskRequest) == ADXOlInspectorItemTypes.olTaskRequest;
				case (int)olObjectClass.olTaskRequestUpdate:
					return (items & ADXOlInspectorItemTypes.olTaskRequestUpdate) == ADXOlInspectorItemTypes.olTaskRequestUpdate;
				case (int)olObjectClass.olTaskRequestAccept:
					return (items & ADXOlInspectorItemTypes.olTaskRequestAccept) == ADXOlInspectorItemTypes.olTaskRequestAccept;
				case (int)olObjectClass.olTaskRequestDecline:
					return (items & ADXOlInspectorItemTypes.olTaskRequestDecline) == ADXOlInspectorItemTypes.olTaskRequestDecline;
				case (int)olObjectClass.olDistributionList:
					return (items & ADXOlInspectorItemTypes.olDistributionList) == ADXOlInspectorItemTypes.olDistributionList;
			}
			return result;
		}

		/// <summary>
		/// Registry entries for bars whose tag is no longer a component, or whose name changed, are
		/// removed together with the host bar and its controls. Then control entries with no
		/// matching component tag are removed. Errors are swallowed so startup goes on.
		/// </summary>
		private void FindDebris()
		{
			bool exists = false;
			ADXCommandBar com;
			ICommandBar bar;
			ICommandBarControl control;
			object o = null;
			string normalTemplateFullName = string.Empty;
			if (applicationType == ADXOfficeHostApp.ohaWord && this.CanSaveNormalTemplate())
			{
				try
				{
					o = applicationObject.GetType().InvokeMember("NormalTemplate",
						BindingFlags.GetProperty, null, applicationObject, null);
					normalTemplateFullName = Convert.ToString(o.GetType().InvokeMember("FullName",
						BindingFlags.GetProperty, null, o, null));
				}
				catch
				{
				}
			}
			try
			{
				using(ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
					this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars", true))
				{
					if(key1.CurrentKey != null)
					{
						string barName = string.Empty;
						string[] subKeys = key1.CurrentKey.GetSubKeyNames();
						for(int i = 0; i < subKeys.Length; i++)
						{
							using(ADXRegistry key2 = ADXRegistry.OpenSubKey(key1, subKeys[i], false))
							{
								if(key2.CurrentKey != null)
								{
									// The "Positions" subkey holds saved bar positions, not a bar,
									// so it is skipped.
									if(Globals.CompareADXStrings(subKeys[i], "POSITIONS")) continue;

									barName = (string)key2.CurrentKey.GetValue(string.Empty, string.Empty);
									key2.CurrentKey.Close();
									exists = false;
									com = this.CommandBarByTag(subKeys[i]);
									if(com != null)
										if(Globals.CompareADXStrings(com.CommandBarName, barName))
											exists = true;
									if(!exists)
									{
										key1.CurrentKey.DeleteSubKey(subKeys[i], false);
										bar = this.FindCommandBarObj(barName) as ICommandBar;
										if(bar != null)
										{
											try
											{
												using(ADXRegistry crlReg = ADXRegistry.CurrentUser.OpenKey(
													GetRegKey(applicationType, this.addinProgID) + @"\Controls", true))
												{
													if(crlReg.CurrentKey != null)
													{
														string[] crlSubKeys = crlReg.CurrentKey.GetSubKeyNames();
														for(int j = 0; j < crlSubKeys.Length; j++)
														{
															using(ADXRegistry crlSubReg = ADXRegistry.OpenSubKey(crlReg, crlSubKeys[j], true))
															{
																if(crlSubReg.CurrentKey != null)
																{
																	string crlBarName = (string)crlSubReg.CurrentKey.GetValue("CommandBarName", string.Empty);
																	crlSubReg.CurrentKey.Close();
																	if(crlBarName == barName)
																	{
																		crlReg.CurrentKey.DeleteSubKey(crlSubKeys[j], false);
																		control = this.FindControlObj(bar, System.Type.Missing, crlSubKeys[j]) as ICommandBarControl;
																		if(control == null)
																			control = this.FindControlObj(System.Type.Missing, crlSubKeys[j]) as ICommandBarControl;
																		if(control != null)
																		{
																			if(control.Type == MsoControlType.msoControlPopup)
																				DeletePopup(control as ICommandBarPopup);
																			else
																				control.Delete(false);
																		}
																	}
																}
															}
														}
													}
												}
											}
											catch{}
											// Built-in bars lose only the registered controls; the
											// bar itself is deleted only when it is custom.
											if(!bar.BuiltIn)
											{
												try
												{
													for(int j = 1; j <= bar.Controls.Count; j++)
													{
														if(bar.Controls[j].Type == MsoControlType.msoControlPopup)
															DeletePopup(bar.Controls[j] as ICommandBarPopup);
														else
															bar.Controls[j].Delete(false);
													}
												}
												catch{}
												bar.Delete();
												
												if(o != null)
												{
													try
													{
														applicationObject.GetType().InvokeMember("OrganizerDelete",
															BindingFlags.InvokeMethod, null, applicationObject,
															new object[]{normalTemplateFullName, barName, 2});
													}
													catch{}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch{}
			try
			{
				using(ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
					this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls", true))
				{
					if(key1.CurrentKey != null)
					{
						string crlName = string.Empty;
						string[] crlSubKeys = key1.CurrentKey.GetSubKeyNames();
						for(int i = 0; i < crlSubKeys.Length; i++)
						{
							if(crlByTag[crlSubKeys[i]] == null)
							{
								using(ADXRegistry key2 = ADXRegistry.OpenSubKey(key1, crlSubKeys[i], true))
								{
									if(key2.CurrentKey != null)
									{
										crlName = (string)key2.CurrentKey.GetValue("CommandBarName", string.Empty);
										key2.CurrentKey.Close();
										key1.CurrentKey.DeleteSubKey(crlSubKeys[i], false);
									}
									control = null;
									// If the entry has no CommandBarName, crlName keeps the value
									// from the previous entry.
									bar = this.FindCommandBarObj(crlName) as ICommandBar;
									if(bar != null) control = this.FindControlObj(bar, System.Type.Missing, crlSubKeys[i]) as ICommandBarControl;
									if(control == null) control = this.FindControlObj(System.Type.Missing, crlSubKeys[i]) as ICommandBarControl;
									if(control != null)
									{
										if(control.Type == MsoControlType.msoControlPopup)
											DeletePopup(control as ICommandBarPopup);
										else
											control.Delete(false);
									}
								}
							}
						}
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// First the lookup tables are rebuilt from the container. Stale UI is cleaned, then
		/// Outlook explorer bars are placed using the active folder, other bars are added, and
		/// finally built-in control hooks are attached.
		/// </summary>
		private void Install()
		{
			cmdByIndex.Clear();
			crlByTag.Clear();
			builtInByTag.Clear();
			shortcutByIndex.Clear();
			
			if(adxComponents != null)
			{
				IComponent com;
				int Position = -1;
				string tag;
				ADXCommandBar bar;
			
				for(int n = 0; n < adxComponents.Components.Count; n++ )
				{
					com = (IComponent)adxComponents.Components[n];
					if(com is ADXCommandBarControl)
					{
						tag = (com as ADXCommandBarControl).ControlTag;
						crlByTag[tag] = com;
					}
					else if(com is ADXCommandBar)
					{
						bar = com as ADXCommandBar;
						if(bar.CommandBarName != string.Empty)
						{
							// Only bars with a name get an index, so cmdByIndex keys run 0..n-1
							// without gaps.
							Position++;
							cmdByIndex[Position] = com;
						}
					}
					else if(com is ADXBuiltInControl)
					{
						tag = (com as ADXBuiltInControl).ControlTag;
						builtInByTag[tag] = com;
					}
					else if(com is ADXKeyboardShortcut)
					{
						(com as ADXKeyboardShortcut).AddinModule = this;
						shortcutByIndex[shortcutByIndex.Keys.Count] = com;
					}
					else if(Globals.IndexOfADXString(com.ToString(), "ADXControlAdapter") >= 0)
					{
						// The adapter's ToString is split on '.', and the second part must be the
						// name of an ADXOfficeHostApp field. That field's declared position
						// chooses the slot in adxControlAdapterClasses.
						string[] strArr = com.ToString().Split('.');
						int index = Array.IndexOf(typeof(ADXOfficeHostApp).GetFields(
							BindingFlags.GetField|BindingFlags.Static|BindingFlags.Public),
							typeof(ADXOfficeHostApp).GetField(strArr[1],
							BindingFlags.Static|BindingFlags.Public|BindingFlags.GetField));
						adxControlAdapterClasses[index] = com.GetType();
					}
				}

				FindDebris();

				string activeExplorerFolderName = "";
				int activeExplorerItemType = 0;
				object obj		= null;
				object folder	= null;
				try
				{
					if(applicationType == ADXOfficeHostApp.ohaOutlook)
					{
						try
						{
							obj = applicationObject.GetType().InvokeMember("ActiveExplorer",
								BindingFlags.InvokeMethod, null, applicationObject, null);
							if(obj != null)
							{
								folder = obj.GetType().InvokeMember("CurrentFolder",
									BindingFlags.GetProperty, null, obj, null);
								if(folder != null)
								{
									activeExplorerItemType = Convert.ToInt32(folder.GetType().InvokeMember("DefaultItemType",
										BindingFlags.GetProperty, null, folder, null));

									activeExplorerFolderName = GetFullFolderName(folder, false);
								}
							}
						}
						catch{}

					}
					for(int n = 0; n < adxComponents.Components.Count; n++ )
					{
						com = (IComponent)adxComponents.Components[n];

						if(com is ADXOlBarShortcutManager)
						{
							if(applicationType == ADXOfficeHostApp.ohaOutlook)
							{
								ADXOlBarShortcutManager bar1 = com as ADXOlBarShortcutManager;
								bar1.AddinModule = this;
								if(bar1.Connect(obj))
								{
									bar1.Install();
								}
							}
						}
						if(com is ADXOlInspectorCommandBar)
						{
						}
						else if(com is ADXOlExplorerCommandBar)
						{
							if(applicationType == ADXOfficeHostApp.ohaOutlook && obj != null)
							{
								ADXOlExplorerCommandBar cmb = com as ADXOlExplorerCommandBar;
								if(cmb.CommandBarName != string.Empty)
								{
									if(!cmb.BuiltIn)
									{
										if(cmb.Temporary)
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + 
												@"\CommandBars\Positions\" + cmb.CommandBarName, false))
											{
												if(key.CurrentKey != null)
												{
													// Saved positions are applied only to temporary
													// custom explorer bars. A missing value falls back
													// to floating, or -1 for coordinates.
													int value = (int)key.CurrentKey.GetValue(@"Position", (int)ADXMsoBarPosition.adxMsoBarFloating);
													if(cmb.Position != (ADXMsoBarPosition)value)
														cmb.Position = (ADXMsoBarPosition)value;
	
													value = (int)key.CurrentKey.GetValue(@"Left", -1);
													if(cmb.Left != value)
														cmb.Left = value;

													value = (int)key.CurrentKey.GetValue(@"Top", -1);
													if(cmb.Top != value)
														cmb.Top = value;

													value = (int)key.CurrentKey.GetValue(@"RowIndex", -1);
													if(cmb.RowIndex != value)
														cmb.RowIndex = value;
												}
											}
										}
										cmb.Enabled = CheckExplorerCommandBarVisible(
											cmb.FolderName, 
											activeExplorerFolderName,
											cmb.FolderNames,
											cmb.ItemTypes,
											activeExplorerItemType);
										// Explorer bars are shown only where the active folder and
										// item type match.
										cmb.Visible = cmb.Enabled;
									}
									ScanOlExplorerControls(activeExplorerItemType, cmb, cmb.Controls);
									InternalAddCmdBar(cmb, true);
								}
							}
							else
								(com as ADXOlExplorerCommandBar).Enabled = false;
						}
						else if (com is ADXCommandBar)
						{
							bar = com as ADXCommandBar;
							if(bar.CommandBarName != string.Empty)
							{
								switch(applicationType)
								{
									case ADXOfficeHostApp.ohaOutlook:
										// Outlook bars are added only when an active explorer
										// exists.
										if(this.applicationType == ADXOfficeHostApp.ohaOutlook && obj == null)
											break;
										InternalAddCmdBar(bar, true);
										break;
									case ADXOfficeHostApp.ohaWord:
										InternalAddCmdBar(bar, true);
										break;
									default:
										// Access bars are added without checking the registry.
										InternalAddCmdBar(bar, applicationType != ADXOfficeHostApp.ohaAccess);
										break;
								}
							}
						}
					}
					if(HostType != ADXOfficeHostApp.ohaInfoPath)
					{
						for(int i = 0; i < this.builtInByTag.GetValueList().Count; i++)
						{
							InternalAddBuiltInControl(this.builtInByTag.GetValueList()[i] as ADXBuiltInControl);
						}
					}
				}
				finally
				{
					if(folder != null) Globals.ReleaseComObject(folder);
					if(obj != null) Globals.ReleaseComObject(obj);
				}
			}
		}

		private void DeletePopup(ICommandBarPopup popup)
		{
			try
			{
				// Children are deleted by rising index, and a popup's own children are removed
				// before it.
				for(int m = 1; m <= popup.Controls.Count; m++ )
				{
					if(popup.Controls[m].Type == MsoControlType.msoControlPopup)
						DeletePopup(popup.Controls[m] as ICommandBarPopup);
					else
						popup.Controls[m].Delete(false);
				}
			}
			catch{}
			popup.Delete(false);
		}

		private object FindWordTemplate(string fullName)
		{
			object result = null;
			object templates = null;
			object template = null;
			try
			{
				string s = string.Empty;
				templates = applicationObject.GetType().InvokeMember("Templates",
					BindingFlags.GetProperty, null, applicationObject, null);
				int count = Convert.ToInt32(templates.GetType().InvokeMember("Count",
					BindingFlags.GetProperty, null, templates, null));
				for(int n = 1; n <= count; n++)
				{
					template = templates.GetType().InvokeMember("Item",
						BindingFlags.InvokeMethod, null, 
						templates, new object[]{n});
					s = Convert.ToString(template.GetType().InvokeMember("FullName",
						BindingFlags.GetProperty, null, template, null));
					// The matching template is returned still referenced, and the caller must
					// release it. Non-matching ones are released at once.
					if(s == fullName)
					{
						result = template;
						break;
					}
					Globals.ReleaseComObject(template);
				}
				Globals.ReleaseComObject(templates);
			}
			catch
			{
				if(template != null)
					Globals.ReleaseComObject(template);
				if(templates != null)
					Globals.ReleaseComObject(templates);
			}
			return result;
		}

		/// <summary>
		/// This first looks for an existing bar by name, then by the name saved in the registry
		/// under its tag, which handles a rename. A bar is created only when the registry does not
		/// show it was made before. It then fills the bar, starting from its first control.
		/// </summary>
		internal void InternalAddCmdBar(ADXCommandBar commandBar, bool checkRegistry)
		{
			if (commandBar.CommandBarName == string.Empty)
				throw new System.Exception("Can't add a Command Bar. You should set CommandBarName property.");
			if (this.applicationType == ADXOfficeHostApp.ohaMapPoint)
				throw new System.Exception("Can't add a control to MS MapPoint.");
			bool temp = false;
			try
			{
				bool isRegIgnore = false;
				commandBar.AddinModule = this;
				string oldName = commandBar.CommandBarName;
     
				commandBar.CommandBarObj = FindCommandBarObj(commandBar.CommandBarName);
				
				if (commandBar.CommandBarObj == null)
				{
										
					try
					{
						using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(
							this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\" + 
							commandBar.CommandBarTag, false))
						{
							if(key.CurrentKey != null)
							{
								// If the bar was renamed since the last run, the old host bar is
								// reused and the controls' registry entries are updated to the new
								// name.
								oldName = (string)key.CurrentKey.GetValue(string.Empty, commandBar.CommandBarName);
								if(oldName != commandBar.CommandBarName)
								{
									string newName = commandBar.CommandBarName;
									commandBar.CommandBarObj = this.FindCommandBarObj(oldName);
									if(commandBar.CommandBarObj != null)
									{
										commandBar.CommandBarName = newName;
										commandBar.CommandBarNameLocal = commandBar.CommandBarName;
										isRegIgnore = true;
									}
								}
								else if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
								{
									// Publisher recreates the bar only when the registry entry has
									// been marked with InPublisherPresent 0. Other hosts, except
									// Access, take an existing entry to mean the user deleted the
									// bar, and leave it deleted.
									if((int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
										return;
								}
								else if(this.applicationType != ADXOfficeHostApp.ohaAccess)
									return;
							}
						}
						
					}
					catch
					{}
					if(!isRegIgnore)
					{
						try
						{
							commandBar.CommandBarObj = icmdBars.Add(commandBar.CommandBarName, 
								commandBar.Position, Type.Missing, commandBar.Temporary);
						}
						catch
						{
							return;
						}
						commandBar.CommandBarNameLocal = commandBar.CommandBarName;

						if(applicationType == ADXOfficeHostApp.ohaWord && this.CanSaveNormalTemplate())
						{
							object nt = applicationObject.GetType().InvokeMember("NormalTemplate",
								BindingFlags.GetProperty, null, applicationObject, null);
							if(nt != null)
							{
								string fullName = Convert.ToString(nt.GetType().InvokeMember("FullName",
									BindingFlags.GetProperty, null, nt, null));
								// In Word, a bar created in another template is copied into Normal
								// and deleted from its source. That source template is then marked
								// saved, so the user is not asked to save it.
								if(commandBar.Context != fullName)
								{
									string context = commandBar.Context;
									try
									{
										applicationObject.GetType().InvokeMember("OrganizerCopy",
											BindingFlags.InvokeMethod, null, applicationObject,
											new object[]{context, fullName, commandBar.CommandBarName, 2});

										applicationObject.GetType().InvokeMember("OrganizerDelete", 
											BindingFlags.InvokeMethod, null, applicationObject,
											new object[]{context, commandBar.CommandBarName, 2});

										object t = FindWordTemplate(context);
										if(t != null)
										{
											t.GetType().InvokeMember("Saved", 
												BindingFlags.SetProperty	, null, t, new object[]{true});
											Globals.ReleaseComObject(t);
										}
									}
									catch{}
								}
							}
						}else if(applicationType == ADXOfficeHostApp.ohaAccess)
							temp = true; 
					}
				}
				if(commandBar.CommandBarObj != null)
				{
					if (!commandBar.BuiltIn)
						commandBar.SetProperties(GetRegKey(applicationType, this.addinProgID), temp);
					else
					{
						try
						{
							using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
								this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\" +
								commandBar.CommandBarTag))
							{
								if(key.CurrentKey != null)
								{
									oldName = (string)key.CurrentKey.GetValue(string.Empty, commandBar.CommandBarName);
									if(oldName != commandBar.CommandBarName)
									{
										ICommandBar newBar = commandBar.CommandBarObj as ICommandBar;
										ICommandBar oldBar = this.FindCommandBarObj(oldName) as ICommandBar;
										if(oldBar != null)
										{
											// ctrlPos counts the visible controls already on the
											// new built-in bar. Moved controls are placed at their
											// requested position, but never past ctrlPos + 1.
											int ctrlPos = 0;
											try
											{
												for(int i = 1; i <= newBar.Controls.Count; i++)
													if(newBar.Controls[i].Visible)
														ctrlPos++;
											}catch{}
											int pos = 0;
											ICommandBarControl ctrl = null;
											for(int j = 0; j < commandBar.Controls.Count; j++)
											{
												ctrl = this.FindControlObj(oldBar, commandBar.Controls[j]._ControlType,
													commandBar.Controls[j]._ControlTag) as ICommandBarControl; 
												if(ctrl != null)
												{
													if(commandBar.Controls[j]._Id == 1)
													{
														pos = this.GetControlPosition(oldBar, commandBar.Controls[j]);
														ctrl.Move(newBar, (pos == 0) ? Type.Missing : (object)((pos > ctrlPos + 1)? ctrlPos + 1 : pos));
														if(commandBar.Controls[j].Visible)
															ctrlPos ++;
													}
												}
											}
										}
										isRegIgnore = true;
									}
									key.CurrentKey.SetValue(string.Empty, commandBar.CommandBarName);
								}
							}
						}
						catch{}
					}
					if(isRegIgnore)
					{
						try
						{
							using(ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
								this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls", true))
							{
								if(key1.CurrentKey != null)
								{
									string[] subKeys = key1.CurrentKey.GetSubKeyNames();
									for(int i = 0; i < subKeys.Length; i++)
									{
										using(ADXRegistry key2 = ADXRegistry.OpenSubKey(key1, subKeys[i], true))
										{
											if(key2.CurrentKey != null)
											{
												string cmbName = (string)key2.CurrentKey.GetValue("CommandBarName", string.Empty);
												if(cmbName == oldName)
													key2.CurrentKey.SetValue("CommandBarName", commandBar.CommandBarName);
											}
										}
									}
								}
							}
						}
						catch{}
					}

				}
			}
			catch(Exception e)
			{
				DoError(this, e);
			}
			if(commandBar.CommandBarObj != null)
				for(int i = 0; i < commandBar.Controls.Count; i++)
				{
					InternalAddControl(commandBar.Controls[i], commandBar, null, checkRegistry, temp);
				}
		}
		/// <summary>
		/// A control with no type is a built-in control given by Id. Id 1 means a custom control of
		/// the given type. Each kind is found by tag, rebuilt if its Id changed, and added only
		/// when the registry does not show it was created before (Publisher excepted).
		/// </summary>
		internal void InternalAddControl(ADXCommandBarControl control, ADXCommandBar commandBar,
			ADXCommandBarPopup commandBarPopup, bool checkRegistry, bool forceUpdate)
		{
			if (applicationType == ADXOfficeHostApp.ohaMapPoint)
				throw new System.Exception("Can't add a control to MS MapPoint.");
			if(commandBar == null || commandBar.CommandBarObj == null) return;
			ICommandBar icommandBar = commandBar.CommandBarObj as ICommandBar;
			ICommandBarControl tempControl;
			int pos;
			ICommandBar bar;
			try
			{
				if(control._ControlType == null)
				{
					tempControl = null;
					try
					{
						if(control._Id > 1)
						{
							pos = 0;
							bar = null;
							tempControl = this.FindControlObj(icommandBar, Type.Missing, control._ControlTag) as ICommandBarControl;
							if(tempControl == null)
								tempControl = this.FindControlObj(Type.Missing, control._ControlTag) as ICommandBarControl;
							if(tempControl != null)
							{
								// A host control whose Id differs from the configured one is
								// deleted, together with its registry entry. Its parent and index
								// are kept so the new control takes the same place.
								if(control._Id != tempControl.Id)
								{
									try
									{
										using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
											this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
										{
											if(key.CurrentKey != null)
											{
												key.CurrentKey.DeleteSubKey(control._ControlTag, false);
											}
										}
									}
									catch{}
									bar = tempControl.Parent;
									pos = tempControl.Index;
									tempControl.Delete(false);
									tempControl = null;
								}
								else if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
								{
									try
									{
										using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
											this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls\" +
											control._ControlTag))
										{
											if(key.CurrentKey != null)
											{
												if((int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
												{
													tempControl.Delete(false);
													tempControl = null;
												}
											}
										}

									}
									catch{}
								}
							}
							if(tempControl == null)
							{
								bool isRegIgnore = false;
								if(checkRegistry)
								{
									try
									{
										using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
											this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
										{
											if(key.CurrentKey != null)
											{
												using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, control._ControlTag, false))
												{
													if(subKey.CurrentKey != null)
													{
														isRegIgnore = true;
														if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
														{
															// In Publisher, a registry entry with
															// InPublisherPresent 1 does not block adding the
															// control again.
															if((int)subKey.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
																isRegIgnore = false;
														}
													}
												}
											}
										}
									}
									catch{}
								}
								if(!isRegIgnore)
								{
									if(bar != null && pos != 0)
									{
										try
										{
											if(bar.Controls != null)
												try
												{
													tempControl = bar.Controls.Add(System.Type.Missing, control._Id,
														control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
												}
												catch(Exception e)
												{
													throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
														" can not be added to command bar: " + e.Message);
												}
										}
										catch{}
									}else
									{
										pos = 0;
										if(commandBarPopup != null)
										{
											try
											{
												ICommandBarPopup popup = commandBarPopup.ControlObj as ICommandBarPopup;
												if(popup.Controls != null)
													try
													{
														pos = this.GetControlPosition(popup.CommandBar, control);
														tempControl = popup.Controls.Add(System.Type.Missing, control._Id,
															control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
													}
													catch(Exception e)
													{
														throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
															" can not be added to a popup: " + e.Message);
													}
											}
											catch{}
										}
										else
										{
											try
											{
												if(icommandBar.Controls != null)
													try
													{
														pos = this.GetControlPosition(icommandBar, control);
														tempControl = icommandBar.Controls.Add(System.Type.Missing, control._Id,
															control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
													}
													catch(Exception e)
													{
														throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
															" can not be added to a command bar: " + e.Message);
													}
											}
											catch{}
										}
									}

								}
							}
							if(tempControl != null)
							{
								control.AddinModule = this;
								control.ControlObj = tempControl;
								control.SetProperties(this.GetRegKey(this.applicationType, this.addinProgID), forceUpdate);
							}
						}
						else
						{
							tempControl = this.FindControlObj(System.Type.Missing, control._ControlTag) as ICommandBarControl;
							if(tempControl != null)
							{
								try
								{
									using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
										this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
									{
										if(key.CurrentKey != null)
										{
											key.CurrentKey.DeleteSubKey(control._ControlTag, false);
										}
									}
								}
								catch{}
								tempControl.Delete(false);
								tempControl = null;
							}
						}
					}
					finally
					{
						tempControl = null;
					}
				}
				else
				{
					switch ((MsoControlType)control._ControlType)
					{
						case MsoControlType.msoControlCustom:
							if(this.ControlAdapterClass != null && (control as ADXCommandBarAdvancedControl).Control != null)
							{
								if(commandBar.BuiltIn)
									throw new System.ApplicationException("The ADXCommandBarAdvancedControl cannot be placed into the built-in commandbar.");

								try
								{
									control.UpdateControlObj(this);
								}
								catch
								{}
							}
							break;
						case MsoControlType.msoControlButton:
							tempControl = null;
							try
							{
								pos = 0;
								bar = null;
								tempControl = this.FindControlObj(icommandBar, control._ControlType, control._ControlTag) as ICommandBarControl;
								if(tempControl == null)
									tempControl = this.FindControlObj(control._ControlType, control._ControlTag) as ICommandBarControl;
								if(tempControl != null)
								{
									if(control._Id != tempControl.Id)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
											{
												if(key.CurrentKey != null)
												{
													key.CurrentKey.DeleteSubKey(control._ControlTag, false);
												}
											}
										}
										catch{}
										bar = tempControl.Parent;
										pos = tempControl.Index;
										tempControl.Delete(false);
										tempControl = null;
									}
									else if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls\" +
												control._ControlTag))
											{
												if(key.CurrentKey != null)
												{
													if((int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
													{
														tempControl.Delete(false);
														tempControl = null;
													}
												}
											}

										}
										catch{}
									}
								}
								
								if(tempControl == null)
								{
									bool isRegIgnore = false;
									if(checkRegistry)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
											{
												if(key.CurrentKey != null)
												{
													using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, control._ControlTag, false))
													{
														if(subKey.CurrentKey != null)
														{
															isRegIgnore = true;
															if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
															{
																if((int)subKey.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
																	isRegIgnore = false;
															}
														}
													}
												}
											}
										}
										catch{}
									}
									if(!isRegIgnore)
									{
										if(bar != null && pos != 0)
										{
											try
											{
												if(bar.Controls != null)
													try
													{
														// An Id above 1 adds a built-in control by Id;
														// otherwise a new control of the given type is
														// added.
														tempControl = bar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
															control._Id > 1 ? (object)control._Id : System.Type.Missing , 
															control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
													}
													catch(Exception e)
													{
														if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a command bar: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a command bar: " + e.Message);
													}
											}
											catch{}
										}else
										{
											pos = 0;
											if(commandBarPopup != null)
											{
												try
												{
													ICommandBarPopup popup = commandBarPopup.ControlObj as ICommandBarPopup;
													if(popup.Controls != null)
														try
														{
															pos = this.GetControlPosition(popup.CommandBar, control);
															tempControl = popup.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
																control._Id > 1 ? (object)control._Id : System.Type.Missing , 
																control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
														}
														catch(Exception e)
														{
															if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a popup: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a popup: " + e.Message);
														}
												}
												catch{}
											}
											else
											{
												try
												{
													if(icommandBar.Controls != null)
														try
														{
															pos = this.GetControlPosition(icommandBar, control);
															tempControl = icommandBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
																control._Id > 1 ? (object)control._Id : System.Type.Missing , 
																control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
														}
														catch(Exception e)
														{
															if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a command bar: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a command bar: " + e.Message);
														}
												}
												catch{}
											}
										}

									}
								}
								if(tempControl != null)
								{
									// A found or created control of the wrong COM type is deleted
									// and reported as an error.
									if(!(tempControl is ICommandBarButton))
									{
										tempControl.Delete(false);
										throw new System.Exception("The control with Id=" + control._Id.ToString() + 
											" is not a CommandBarButton object. Use the ADXCommandBarControl " +
											"component to add this control to a command bar.");
									}
									control.AddinModule = this;
									control.ControlObj = tempControl;
									control.SetProperties(this.GetRegKey(this.applicationType, this.addinProgID), forceUpdate);
								}
							}
							finally
							{
								tempControl = null;
							}
							break;
						case MsoControlType.msoControlEdit:
						case MsoControlType.msoControlDropdown:
						case MsoControlType.msoControlComboBox:
							ICommandBarControl c = null;
							try
							{
								pos = 0;
								bar = null;
								c = this.FindControlObj(icommandBar, control._ControlType, control._ControlTag) as ICommandBarControl;
								if(c == null)
									c = this.FindControlObj(control._ControlType, control._ControlTag) as ICommandBarControl;
								if(c != null)
								{
									if(control._Id != c.Id)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
											{
												if(key.CurrentKey != null)
												{
													key.CurrentKey.DeleteSubKey(control._ControlTag, false);
												}
											}
										}
										catch{}
										bar = c.Parent;
										pos = c.Index;
										c.Delete(false);
										c = null;
									}
									else if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls\" +
												control._ControlTag))
											{
												if(key.CurrentKey != null)
												{
													if((int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
													{
														c.Delete(false);
														c = null;
													}
												}
											}

										}
										catch{}
									}
								}
								if(c == null)
								{
									bool isRegIgnore = false;
									if(checkRegistry)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
											{
												if(key.CurrentKey != null)
												{
													using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, control._ControlTag, false))
													{
														if(subKey.CurrentKey != null)
														{
															isRegIgnore = true;
															if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
															{
																if((int)subKey.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
																	isRegIgnore = false;
															}
														}
													}
												}
											}
										}
										catch{}
									}
									if(!isRegIgnore)
									{
										if(bar != null && pos != 0)
										{
											try
											{
												if(bar.Controls != null)
													try
													{
														c = bar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
															control._Id > 1 ? (object)control._Id : System.Type.Missing , 
															control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
													}
													catch(Exception e)
													{
														if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a command bar: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a command bar: " + e.Message);
													}
											}
											catch{}
										}else
										{
											pos = 0;
											if(commandBarPopup != null)
											{
												try
												{
													ICommandBarPopup popup = commandBarPopup.ControlObj as ICommandBarPopup;
													if(popup.Controls != null)
														try
														{
															pos = this.GetControlPosition(popup.CommandBar, control);
															c = popup.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
																control._Id > 1 ? (object)control._Id : System.Type.Missing , 
																control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
														}
														catch(Exception e)
														{
															if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a popup: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a popup: " + e.Message);
														}
												}
												catch{}
											}
											else
											{
												try
												{
													if(icommandBar.Controls != null)
														try
														{
															pos = this.GetControlPosition(icommandBar, control);
															c = icommandBar.Controls.Add(control._Id > 1 ? System.Type.Missing : control._ControlType,
																control._Id > 1 ? (object)control._Id : System.Type.Missing , 
																control._Parameter, (pos == 0)? System.Type.Missing : (object)pos, control.Temporary);
														}
														catch(Exception e)
														{
															if(control._Id > 1)
															throw new System.Exception("The built-in control with Id=" + control._Id.ToString() + 
																" can not be added to a command bar: " + e.Message);
														else
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a command bar: " + e.Message);
														}
												}
												catch{}
											}
										}

									}
								}
								if(c != null)
								{
									if(!(c is ICommandBarComboBox))
									{
										c.Delete(false);
										throw new System.Exception("The control with Id=" + control._Id.ToString() + 
											" is not a CommandBarComboBox object. Use the ADXCommandBarControl " +
											"component to add this control to a command bar.");
									}
									control.AddinModule = this;
									control.ControlObj = c;
									control.SetProperties(this.GetRegKey(this.applicationType, this.addinProgID), forceUpdate);
								}
							}
							finally
							{
								c = null;
							}
							break;
						case MsoControlType.msoControlPopup:
							ICommandBarPopup cmdPopup = null;
							try
							{
								ADXCommandBarPopup Popup = control as ADXCommandBarPopup;
								// A popup whose Id is not 1 is a built-in popup and is found by
								// Id. If its saved Id differs, the old popup's registered children
								// are cleared first.
								if(Popup._Id != 1)
								{
									cmdPopup = this.FindControlObj(icommandBar, MsoControlType.msoControlPopup, Popup._Id) as ICommandBarPopup;
									if(cmdPopup == null)
										cmdPopup = this.FindControlObj(MsoControlType.msoControlPopup, Popup._Id) as ICommandBarPopup;
									
									try
									{
										ICommandBarPopup tempCmd = null;
										ICommandBarControl ctrl = null;
										using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(this.GetRegKey(
											this.applicationType, this.addinProgID) + @"\Controls", true))
										{
											if(key.CurrentKey != null)
											{
												using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, Popup._ControlTag, false))
												{
													if(subKey.CurrentKey != null)
													{
														// The Id saved in the registry is compared with the
														// configured Id. A change removes the old popup's
														// saved children and its host controls.
														int _id = (int)subKey.CurrentKey.GetValue("Id", Popup._Id);
														subKey.CurrentKey.Close();
														if(_id != Popup._Id)
														{
															key.CurrentKey.DeleteSubKey(Popup._ControlTag, false);
															if(commandBarPopup != null)
															{
																if(_id == 1)
																	tempCmd = this.FindControlObj(
																		(commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, 
																		Popup._ControlType, Popup._ControlTag) as ICommandBarPopup;
																else
																	tempCmd = this.FindControlObj((commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, 
																		Popup._ControlType, _id) as ICommandBarPopup;
															}
															else
															{
																if(_id == 1)
																	tempCmd = this.FindControlObj(icommandBar, 
																		Popup._ControlType, 
																		Popup._ControlTag) as ICommandBarPopup;
																else
																	tempCmd = this.FindControlObj(icommandBar, 
																		Popup._ControlType, _id) as ICommandBarPopup;
															}
															if(tempCmd == null)
															{
																if(_id == 1)
																	tempCmd = this.FindControlObj(
																		Popup._ControlType, Popup._ControlTag) as ICommandBarPopup;
																else
																	tempCmd = this.FindControlObj(
																		Popup._ControlType, _id) as ICommandBarPopup;
															}
															foreach(ADXCommandBarControl crl in Popup.Controls)
															{
																ctrl = null;
																if(crl is ADXCommandBarPopup && crl._Id > 1)
																{
																	if(tempCmd != null)
																		ctrl = this.FindControlObj(tempCmd.CommandBar, 
																			crl._ControlType, crl._Id) as ICommandBarControl;
																	if(ctrl == null)
																		ctrl = this.FindControlObj(
																			crl._ControlType, crl._Id) as ICommandBarControl;
																}else{
																	if(tempCmd != null)
																		ctrl = this.FindControlObj(tempCmd.CommandBar, 
																		crl._ControlType, crl._ControlTag) as ICommandBarControl;
																	if(ctrl == null)
																		ctrl = this.FindControlObj(
																			crl._ControlType, crl._ControlTag) as ICommandBarControl;
																}
																if(crl is ADXCommandBarPopup)
																{																	
																	this.ClearPopup(key.CurrentKey, crl as ADXCommandBarPopup, ctrl as ICommandBarPopup);
																}else
																{
																	key.CurrentKey.DeleteSubKey(crl._ControlTag, false);
																	if(ctrl != null)
																		ctrl.Delete(false);
																}
															}
															if(tempCmd != null)
																if(tempCmd.Id == 1)
																	this.DeletePopup(tempCmd);
														}
													}
												}
											}
										}
									}
									catch{}
								}
								else
								{
									cmdPopup = this.FindControlObj(MsoControlType.msoControlPopup, Popup._ControlTag) as ICommandBarPopup;
									if(cmdPopup != null && this.applicationType == ADXOfficeHostApp.ohaPublisher)
									{
										try
										{
											using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls\" +
												control._ControlTag))
											{
												if(key.CurrentKey != null)
												{
													if((int)key.CurrentKey.GetValue("InPublisherPresent", 1) == 0)
													{
														this.DeletePopupInPublisher(Popup, cmdPopup);
														cmdPopup.Delete(false);
														cmdPopup = null;
													}
												}
											}
										}
										catch{}
									}
									if(cmdPopup == null)
									{
										bool isRegIgnore = false;
										if(checkRegistry)
										{
											try
											{
												using(ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
													this.GetRegKey(this.applicationType, this.addinProgID) + @"\Controls"))
												{
													if(key.CurrentKey != null)
													{
														using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, control._ControlTag, false))
														{
															if(subKey.CurrentKey != null)
															{
																int _id = (int)subKey.CurrentKey.GetValue("Id", -1);
																if(_id == Popup._Id)
																{
																	isRegIgnore = true;
																	if(this.applicationType == ADXOfficeHostApp.ohaPublisher)
																	{
																		if((int)subKey.CurrentKey.GetValue("InPublisherPresent", 1) == 1)
																			isRegIgnore = false;
																	}
																}
															}
														}
													}
												}
											}
											catch{}
										}
										if(!isRegIgnore)
										{
											pos = 0;
											if(commandBarPopup != null)
											{
												try
												{
													ICommandBarPopup popup = commandBarPopup.ControlObj as ICommandBarPopup;
													if(popup.Controls != null)
														try
														{
															pos = this.GetControlPosition(popup.CommandBar, Popup);
															cmdPopup = popup.Controls.Add(
																MsoControlType.msoControlPopup,
																Type.Missing, Popup._Parameter, 
																(pos == 0)? System.Type.Missing : (object)pos,
																Popup.Temporary) as ICommandBarPopup;
														}
														catch(Exception e)
														{
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a popup: " + e.Message);
														}
												}
												catch{}
											}else
											{
												try
												{
													if(icommandBar.Controls != null)
														try
														{
															pos = this.GetControlPosition(icommandBar, Popup);
															cmdPopup = icommandBar.Controls.Add(
																MsoControlType.msoControlPopup,
																Type.Missing, Popup._Parameter, 
																(pos == 0)? System.Type.Missing : (object)pos,
																Popup.Temporary) as ICommandBarPopup;
														}
														catch(Exception e)
														{
															throw new System.Exception("The control with ControlTag=" + control._ControlTag + 
																" can not be added to a command bar: " + e.Message);
														}
												}
												catch{}
											}
										}
									}
								}
								if(cmdPopup != null)
								{
									((ADXCommandBarPopup)control).AddinModule		= this;
									((ADXCommandBarPopup)control).ControlObj		= cmdPopup;
									try
									{
										ICommandBarPopup tempCmdPopup = null;
										ICommandBarControl tempCrl = null;
										using(ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(this.GetRegKey(
											this.applicationType, this.addinProgID) + @"\Controls", true))
										{
											if(key.CurrentKey != null)
											{
												using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key, Popup._ControlTag, false))
												{
													if(subKey.CurrentKey != null)
													{
														int _id = (int)subKey.CurrentKey.GetValue("Id", Popup._Id);
														subKey.CurrentKey.Close();
														if(_id != Popup._Id)
														{
															key.CurrentKey.DeleteSubKey(Popup._ControlTag, false);
															if(commandBarPopup != null)
																tempCmdPopup = this.FindControlObj(
																	(commandBarPopup.ControlObj as ICommandBarPopup).CommandBar, 
																	Popup._ControlType, _id) as ICommandBarPopup;
															else
																tempCmdPopup = this.FindControlObj(icommandBar, 
																	Popup._ControlType, _id) as ICommandBarPopup;
															if(tempCmdPopup == null)
																tempCmdPopup = this.FindControlObj(
																	Popup._ControlType, _id) as ICommandBarPopup;
															foreach(ADXCommandBarControl crl in Popup.Controls)
															{
																tempCrl = null;
																if(crl is ADXCommandBarPopup && crl._Id > 1)
																{
																	if(tempCmdPopup != null)
																		tempCrl = this.FindControlObj(tempCmdPopup.CommandBar, 
																			crl._ControlType, crl._Id) as ICommandBarControl;
																	if(tempCrl == null)
																		tempCrl = this.FindControlObj(
																			crl._ControlType, crl._Id) as ICommandBarControl;
																}else{
																	if(tempCmdPopup != null)
																		tempCrl = this.FindControlObj(tempCmdPopup.CommandBar, 
																		crl._ControlType, crl._ControlTag) as ICommandBarControl;
																	if(tempCrl == null)
																		tempCrl = this.FindControlObj(
																			crl._ControlType, crl._ControlTag) as ICommandBarControl;
																}
																if(crl is ADXCommandBarPopup)
                                                                        this.ClearPopup(key.CurrentKey, crl as ADXCommandBarPopup, tempCrl as ICommandBarPopup);
																else
																{
																	key.CurrentKey.DeleteSubKey(crl._ControlTag, false);
																	if(tempCrl != null)
																		tempCrl.Delete(false);
																}
															}
														}
													}
												}
											}
										}
									}
									catch{}
									// The popup's children are added recursively with this popup
									// as their parent.
									Popup.SetProperties(this.GetRegKey(this.applicationType, this.addinProgID), forceUpdate);
									for(int i = 0; i < Popup.Controls.Count; i++)
									{
										InternalAddControl(Popup.Controls[i], commandBar, Popup, checkRegistry, forceUpdate);
									}
								}
							}
							finally
							{
								cmdPopup = null;
							}
							break;
						default:
							throw new System.Exception("Can't create a control. The " + control._ControlType.ToString() + 
								" type control does not supported.");
					}

				}

				icommandBar= null;
			}
			catch(Exception e)
			{
				this.DoError(this, e);
			}
		}

		/// <summary>
		/// This gives the 1-based insert position: Before if set, then the index of BeforeID, then
		/// the index after AfterID. 0 means append at the end.
		/// </summary>
		private int GetControlPosition(ICommandBar cmdBar, ADXCommandBarControl control)
		{
			if(control.Before > 0)
			{
				return control.Before;
			}else
			{
				ICommandBarControl tempCtl;
				if(control.BeforeID > 0)
				{
					tempCtl = cmdBar.FindControl(Type.Missing, control.BeforeID,
						Type.Missing, Type.Missing, false);
					if(tempCtl != null)
						return tempCtl.Index;
				}
				else if(control.AfterID > 0)
				{
					tempCtl = cmdBar.FindControl(Type.Missing, control.AfterID,
						Type.Missing, Type.Missing, false);
					if(tempCtl != null)
						return tempCtl.Index + 1;
				}
			}
			return 0;
		}
		/// <summary>
		/// Registry entries and host controls are removed depth-first. The popup itself is deleted
		/// only when it is custom, with Id 1.
		/// </summary>
		private void ClearPopup(Microsoft.Win32.RegistryKey key, ADXCommandBarPopup popup, ICommandBarPopup popupObj)
		{
			ICommandBarControl tempCrl = null;
			foreach(ADXCommandBarControl crl in popup.Controls)
			{
				tempCrl = null;
				if(crl is ADXCommandBarPopup && crl._Id > 1)
				{
					if(popupObj != null)
						tempCrl = this.FindControlObj(popupObj.CommandBar, 
							crl._ControlType, crl._Id) as ICommandBarControl;
					if(tempCrl == null)
						tempCrl = this.FindControlObj(
							crl._ControlType, crl._Id) as ICommandBarControl;
				}else{
					if(popupObj != null)
						tempCrl = this.FindControlObj(popupObj.CommandBar, 
							crl._ControlType, crl._ControlTag) as ICommandBarControl;
					if(tempCrl == null)
						tempCrl = this.FindControlObj(
							crl._ControlType, crl._ControlTag) as ICommandBarControl;
				}
				if(crl is ADXCommandBarPopup)
				{
					this.ClearPopup(key, crl as ADXCommandBarPopup, tempCrl as ICommandBarPopup);
				}else
				{
					key.DeleteSubKey(crl._ControlTag, false);
					if(tempCrl != null)
						tempCrl.Delete(false);
				}
			}
			key.DeleteSubKey(popup._ControlTag, false);
            if (popupObj != null && popupObj.Id == 1)
			    popupObj.Delete(false);
		}

		/// <summary>
		/// Only host controls are deleted here; registry entries are kept.
		/// </summary>
		private void DeletePopupInPublisher(ADXCommandBarPopup popup, ICommandBarPopup popupObj)
		{
			ICommandBarControl tempCrl = null;
			foreach(ADXCommandBarControl crl in popup.Controls)
			{
				tempCrl = null;
				if(crl is ADXCommandBarPopup && crl._Id > 1)
				{
					if(popupObj != null)
						tempCrl = this.FindControlObj(popupObj.CommandBar, 
							crl._ControlType, crl._Id) as ICommandBarControl;
					if(tempCrl == null)
						tempCrl = this.FindControlObj(
							crl._ControlType, crl._Id) as ICommandBarControl;
				}else{
					if(popupObj != null)
						tempCrl = this.FindControlObj(popupObj.CommandBar, 
							crl._ControlType, crl._ControlTag) as ICommandBarControl;
					if(tempCrl == null)
						tempCrl = this.FindControlObj(
							crl._ControlType, crl._ControlTag) as ICommandBarControl;
				}
				if(crl is ADXCommandBarPopup)
				{
					this.DeletePopupInPublisher(crl as ADXCommandBarPopup, tempCrl as ICommandBarPopup);
				}else
				{
					if(tempCrl != null)
						tempCrl.Delete(false);
				}
			}
		}

		internal void InternalAddBuiltInControl(ADXBuiltInControl control)
		{
			try
			{
				if(this.CommandBarsObj == null)
					CommandBarsObj = this.GetAppCommandBars();
				if(this.CommandBarsObj != null)
				{
					if (control.Id != 1)
					{
						control.AddinModule = this;

						if(control.CommandBar != null)
						{
							if(control.CommandBar.IsConnected)
							{
								control.ControlObj = (control.CommandBar.CommandBarObj as ICommandBar).FindControl(Type.Missing, 
									control.Id, Type.Missing, Type.Missing, true);
							}
						}else
						{
							control.ControlObj = icmdBars.FindControl(System.Type.Missing, 
								control.Id, System.Type.Missing, System.Type.Missing);
						}
						if(control.IsConnected)
						{
							control.UpdateOfficeTag();
							ICommandBarControl obj = control.ControlObj as ICommandBarControl;
							if(control.DisableStandardAction)
							{
								// The "!<ProgID>" OnAction routes the built-in control's action to
								// this add-in instead of the standard command. Clearing OnAction
								// restores the default.
								obj.OnAction = "!<" + addinProgID + ">";
							}
							else if(obj.OnAction != null && obj.OnAction != string.Empty)
							{
								obj.OnAction = string.Empty;
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				this.DoError(this, e);
			}
		}

		/// <summary>
		/// This reads the number after the last '.' of Excel's CurVer, for example
		/// "Excel.Application.12" gives 12. It falls back to 9 when the key is missing or the value
		/// cannot be parsed.
		/// </summary>
		private int GetExcelVersion()
		{
			try
			{
				using(ADXRegistry key = ADXRegistry.ClassesRoot.OpenKey(@"Excel.Application\CurVer", false))
				{
					if(key.CurrentKey != null)
					{
						string val = key.CurrentKey.GetValue(string.Empty, "Excel.Application.9").ToString();
						int i = val.LastIndexOf(".");
						if(i >= 0)
						{
							val = val.Remove(0, i + 1);
							return Convert.ToInt32(val);
						}
					}
				}
			}
			catch{}
			return 9;
		}

		internal int IndexOfStartUp(ADXStartMode mode)
		{
			return Array.IndexOf(mode.GetType().GetFields(BindingFlags.GetField|
				BindingFlags.Static|BindingFlags.Public), mode.GetType().GetField(
				mode.ToString(), BindingFlags.Static|BindingFlags.Public|BindingFlags.GetField));
		}
		/// <summary>
		/// All hosts share one VSTOUserData key for each ProgID; the host argument is not used.
		/// </summary>
		private string GetRegKey(ADXOfficeHostApp host, string pID)
		{
			return string.Format(@"Software\Microsoft\Office\Common\VSTOUserData\{0}", pID);
		}
		private string GetVSTORegKey(ADXOfficeHostApp host, string pID)
		{
			int i = Globals.IndexOfApp(host);
			// MapPoint and Visio are registered outside the Office key.
			if(host == ADXOfficeHostApp.ohaMapPoint || host == ADXOfficeHostApp.ohaVisio)
				return string.Format(@"Software\Microsoft\{0}\AddIns\{1}", Consts.adxOfficeAppKeys[i], pID);
			else
				return string.Format(@"Software\Microsoft\Office\{0}\AddIns\{1}", Consts.adxOfficeAppKeys[i], pID);
		}
		/// <summary>
		/// This builds a folder path by walking Parent while the object answers the Outlook folder
		/// interface query. For example, Inbox under "Mailbox" gives "Mailbox\Inbox". The leading
		/// backslash is removed.
		/// </summary>
		internal string GetFullFolderName(object folder, bool clearFolderInterface)
		{
			object obj2		= null;
			object comObj	= null;
			IntPtr pUnknown;

			string result = string.Empty;
			string temp;
			Guid CLSID = new Guid("00063006-0000-0000-C000-000000000046");
			IntPtr pDisp	= Marshal.GetIUnknownForObject(folder);
			if(pDisp == IntPtr.Zero)
				return string.Empty;
			try
			{
				if(clearFolderInterface)
					comObj	= folder;
				else
					comObj = Marshal.GetObjectForIUnknown(pDisp);
				obj2 = comObj;
				// Each reference taken from QueryInterface and GetIUnknownForObject is released
				// right after the check.
				Marshal.QueryInterface(pDisp, ref CLSID, out pUnknown);
				Marshal.Release(pDisp);
				while(pUnknown != IntPtr.Zero)
				{
					Marshal.Release(pUnknown);
					pUnknown = IntPtr.Zero;
					temp = Convert.ToString(comObj.GetType().InvokeMember("Name", 
						BindingFlags.GetProperty, null, comObj, null));
					result = @"\" + temp + result;
					try
					{
						try
						{
							obj2 = comObj.GetType().InvokeMember("Parent",
								BindingFlags.GetProperty, null, comObj, null);
						}
						catch
						{
							obj2 = null;
						}
					}finally
					{
						Globals.ReleaseComObject(comObj);
						comObj = null;
					}
					if(obj2 != null)
					{
						pDisp	= Marshal.GetIUnknownForObject(obj2);
						Marshal.QueryInterface (pDisp, ref CLSID, out pUnknown);
						Marshal.Release(pDisp);
						comObj = obj2;
					}
				}
				if(result != string.Empty && result[0] == 0x5c) 
					result = result.Remove(0, 1);
			}
			finally
			{
				if(comObj != null)
					Globals.ReleaseComObject(comObj);
			}

			return result;
		}

		internal void SaveExplCommandBars()
		{
			ADXOlExplorerCommandBar bar = null;
			using(ADXRegistry key1 = ADXRegistry.CurrentUser.CreateKey(
				this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\Positions"))
			{
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					if(cmdByIndex[i] is ADXOlExplorerCommandBar)
					{
						bar = cmdByIndex[i] as ADXOlExplorerCommandBar;
						// Positions are saved only for temporary custom bars, the same ones
						// LoadExplCommandBars restores.
						if(bar.BuiltIn || !bar.Temporary) continue;
						using(ADXRegistry key2 = ADXRegistry.CreateSubKey(key1, bar.CommandBarName))
						{
							key2.CurrentKey.SetValue("Position", (int)bar.Position);
							key2.CurrentKey.SetValue("Left", bar.Left);
							key2.CurrentKey.SetValue("Top", bar.Top);
							key2.CurrentKey.SetValue("RowIndex", bar.RowIndex);
						}
					}
				}
			}
		}

		internal void SaveInspCommandBars(ICommandBars cmdBars, int itemClass)
		{
			ICommandBar cmb;
			ADXOlInspectorCommandBar com = null;
			ADXRegistry key1		= ADXRegistry.CurrentUser.CreateKey(
				this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\Positions");
			try
			{
				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					if(cmdByIndex[i] is ADXOlInspectorCommandBar)
					{
						cmb = null;
						try
						{
							com = cmdByIndex[i] as ADXOlInspectorCommandBar;
							if(com.BuiltIn || !com.Temporary) continue;
							try
							{
								if(Globals.IndexOfADXString(hostVersion, "9.") == 0)
								{
									for(int j = 1; j <= cmdBars.Count; j++)
									{
										if(Globals.CompareADXStrings(cmdBars[j].Name, com.CommandBarName))
										{
											cmb = cmdBars[j];
											break;
										}
									}
								}
								else
								{
									cmb = cmdBars[com.CommandBarName];
								}
							}catch{}
							if(cmb != null)
							{
								using(ADXRegistry key2 = 
									ADXRegistry.CreateSubKey(key1, com.CommandBarName + @"\" + ((OutlookNativeObjectClasses)itemClass).ToString()))
								{
									key2.CurrentKey.SetValue("Position", (int)cmb.Position);
									key2.CurrentKey.SetValue("Left", cmb.Left);
									key2.CurrentKey.SetValue("Top", cmb.Top);
									key2.CurrentKey.SetValue("RowIndex", cmb.RowIndex);
								}
							}
						}
						finally
						{
							if(cmb != null) Globals.ReleaseComObject(cmb);
						}
					}
				}
			}
			finally
			{
				if(key1 != null) ((IDisposable)key1).Dispose();
			}
		}

		internal void LoadExplCommandBars()
		{
			int val;
			ADXOlExplorerCommandBar com = null;

			using(ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
				this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\Positions", false))
			{
				if(key1.CurrentKey == null) return;

				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					if(cmdByIndex[i] is ADXOlExplorerCommandBar)
					{
						com = cmdByIndex[i] as ADXOlExplorerCommandBar;
						if(com.BuiltIn || !com.Temporary) continue;
						using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key1, com.CommandBarName, false))
						{
							if(subKey.CurrentKey == null) continue;
							try
							{
								val = (int)subKey.CurrentKey.GetValue("Position", (int)ADXMsoBarPosition.adxMsoBarFloating);
								if(com.Position != (ADXMsoBarPosition)val)
									com.Position = (ADXMsoBarPosition)val;
								val = (int)subKey.CurrentKey.GetValue("Left", -1);
								if(com.Left != val)
									com.Left = val;
								val = (int)subKey.CurrentKey.GetValue("Top", -1);
								if(com.Top != val)
									com.Top = val;
								val = (int)subKey.CurrentKey.GetValue("RowIndex", -1);
								if(com.RowIndex != val)
									com.RowIndex = val;
							}
							catch{}
						}
					}
				}
			}
	
		}

		internal void LoadInspCommandBars(int itemClass)
		{
			int val;
			ADXOlInspectorCommandBar com = null;

			using(ADXRegistry key1 = ADXRegistry.CurrentUser.OpenKey(
				this.GetRegKey(this.applicationType, this.addinProgID) + @"\CommandBars\Positions", false))
			{
				if(key1.CurrentKey == null) return;

				for(int i = 0; i < cmdByIndex.Count; i++)
				{
					if(cmdByIndex[i] is ADXOlInspectorCommandBar)
					{
						com = cmdByIndex[i] as ADXOlInspectorCommandBar;
						if(com.BuiltIn || !com.Temporary) continue;
						using(ADXRegistry subKey = ADXRegistry.OpenSubKey(key1, com.CommandBarName + @"\" + 
							((OutlookNativeObjectClasses)itemClass).ToString(), false))
						{
							if(subKey.CurrentKey == null) continue;
							try
							{
								val = (int)subKey.CurrentKey.GetValue("Position", (int)ADXMsoBarPosition.adxMsoBarFloating);
								if(com.Position != (ADXMsoBarPosition)val)
									com.Position = (ADXMsoBarPosition)val;
								val = (int)subKey.CurrentKey.GetValue("Left", -1);
								if(com.Left != val)
									com.Left = val;
								val = (int)subKey.CurrentKey.GetValue("Top", -1);
								if(com.Top != val)
									com.Top = val;
								val = (int)subKey.CurrentKey.GetValue("RowIndex", -1);
								if(com.RowIndex != val)
									com.RowIndex = val;
							}
							catch{}
						}
					}
				}
			}
	
		}

		internal void ScanOlExplorerControls(int itemType, ADXOlExplorerCommandBar cmb,
			ADXBaseControlCollection collection)
		{
			for(int i = 0; i < collection.Count; i++)
			{
				// Controls whose item types equal the bar's are left as they are. Others are shown
				// or enabled according to the current item type, and popups are scanned
				// recursively.
				if(collection[i].OlExplorerItemTypes != cmb.ItemTypes)
				{
					if(!collection[i].BuiltIn)
					{
						switch(collection[i].OlItemTypeAction)
						{
							case ADXOLItemTypeAction.adxOlActionShow:
								collection[i].Visible = CheckOlExplorerItemTypes(
									collection[i].OlExplorerItemTypes, itemType);
								break;
							case ADXOLItemTypeAction.adxOlActionEnable:
								collection[i].Enabled = CheckOlExplorerItemTypes(
									collection[i].OlExplorerItemTypes, itemType);
								break;
						}
					}
					if(collection[i] is ADXCommandBarPopup)
						this.ScanOlExplorerControls(itemType, cmb, collection[i].AsPopup.Controls);
				}
			}
		}

		internal void ScanOlInspectorControls(int itemType, ADXOlInspectorCommandBar cmb,
			ADXBaseControlCollection collection)
		{
			for(int i = 0; i < collection.Count; i++)
			{
				if(collection[i].OlInspectorItemTypes != cmb.ItemTypes)
				{
					if(!collection[i].BuiltIn)
					{
						switch(collection[i].OlItemTypeAction)
						{
							case ADXOLItemTypeAction.adxOlActionShow:
								collection[i].Visible = CheckOlInspectorItemTypes(
									collection[i].OlInspectorItemTypes, itemType);
								break;
							case ADXOLItemTypeAction.adxOlActionEnable:
								collection[i].Enabled = CheckOlInspectorItemTypes(
									collection[i].OlInspectorItemTypes, itemType);
								break;
						}
					}
					if(collection[i] is ADXCommandBarPopup)
						this.ScanOlInspectorControls(itemType, cmb, collection[i].AsPopup.Controls);
				}
			}
		}

	}
}
#endregion
