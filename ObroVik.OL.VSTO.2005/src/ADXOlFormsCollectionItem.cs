/*
 * Holds the settings for one kind of Outlook form: form class name, folder names, message classes,
 * item types, Explorer and Inspector layouts, caching strategy and Enabled flag. It also owns a
 * cache, formInstances, of the forms built from those settings. The owning manager
 * (Collection.Owner, reached through FormsManager) uses the Find*Form methods to pick a cached
 * form by window handle, and by folder entry ID under per-folder caching. It calls GetForm to
 * create new forms and the Set*AppWindowProperty methods to fill in placement data. The Hide,
 * Delete and HideShow methods evict or re-place forms as Outlook windows change. Property setters
 * clear or re-show cached forms, so changing a setting affects live forms. SetCollection must run
 * before any member that goes through Collection or FormsManager, since those dereference the
 * owning collection.
 */
#pragma warning disable 1587

namespace ObroVik.OL
{
	/// <summary>
	/// Represents the form class of Outlook forms of Explorer(folder view) or Inspector(item view).
	/// </summary>
	[ System.Runtime.InteropServices.ComVisible(false),
	System.ComponentModel.ToolboxItem(false),
	System.ComponentModel.DesignTimeVisible(false),
	System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(ADXOlFormsCollectionItemCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer)),
	System.ComponentModel.Designer(typeof(ADXOlFormsItemDesigner))]
	public sealed class ADXOlFormsCollectionItem : System.ComponentModel.Component
	{
		/// <summary>
		/// Cache of forms created by CreateForm, owned by this item and disposed with it; every
		/// loop below skips null slots rather than assuming they are absent.
		/// </summary>
		internal ADXOlCachedFormsCollection formInstances = null;
		/// <summary>
		/// Set on the first Dispose call so that later calls do nothing.
		/// </summary>
		internal bool disposed = false;

		/// <summary>
		/// Each constructor replaces this with a fresh Guid through GenerateNewItemID; the ItemID
		/// setter can overwrite it.
		/// </summary>
		private System.Guid itemID = System.Guid.Empty;
		private ADXOlFormsCollection collection = null;
		private string folderName ="";
		private ADXOlFolderNamesCollection folderNames = null;

		private string inspectorMessageClass = string.Empty;
		private ADXOlMessageClassesCollection inspectorMessageClasses = null;

		private string explorerMessageClass = string.Empty;
		private ADXOlMessageClassesCollection explorerMessageClasses = null;

		private ADXOlExplorerItemTypes explorerItemTypes = ADXOlExplorerItemTypes.olUnknownItem;
		/// <summary>
		/// Has no initializer, so it starts at the zero value of its enum.
		/// </summary>
		private ADXOlInspectorItemTypes inspectorItemTypes;

		private ADXOlInspectorLayout inspectorLayout = ADXOlInspectorLayout.Unknown;
		// explorerLayout property.
		private string formClassName = "";
		private bool enabled = true;
		/// <summary>
		/// Selects which matching rule FindExplorerForm applies and whether
		/// DeleteNotCachedExplorerForms discards anything.
		/// </summary>
		private ADXOlCachingStrategy cached = ADXOlCachingStrategy.NewInstanceForEachFolder;		

		internal int OutlookVersion()
		{
			return (int)this.Collection.Owner.OutlookVersion;
		}

		internal bool CorrespondExplorerContext(ADXOlExplorerArguments ExplorerArgs)
		{
			// True only when the Explorer settings are complete and the Explorer shows the Inbox:
			// the manager's Inbox full name, passed through WithoutLastChar with a backslash, is
			// compared with the argument's FullFolderName by CompareADXStrings.
			return ((this.DefiniteExplorerProperties())&&(Globals.CompareADXStrings((Globals.WithoutLastChar(this.FormsManager.InboxFullFolderName, System.Convert.ToChar("\\"))), ExplorerArgs.FullFolderName)));
		}

		internal bool CorrespondExplorerSubPane(ADXOlExplorerArguments ExplorerArgs)
		{
			// Adds the requirement that ExplorerLayout is not Unknown.
			return ((this.CorrespondExplorerContext(ExplorerArgs))&&(this.IsExplorerSubPaneLayout));
		}

		internal bool CorrespondInspectorContext(ADXOlInspectorArguments InspectorArgs)
		{
			return false;
		}

		/// <summary>
		/// Returns the first non-null cached form whose CheckOutlookWindowHandle accepts the
		/// Inspector window handle, or null if none does or the cache is empty.
		/// </summary>
		internal ADXOlForm FindInspectorForm(ADXOlInspectorArguments InspectorArgs)
		{
			ADXOlForm formInstance;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if (formInstances[i] != null)
				{
					formInstance = formInstances[i];
					if (formInstance.CheckOutlookWindowHandle(InspectorArgs.InspectorWindowHandle))
					{
						return formInstance;
					}			
				}
			}
			return null;
		}

		internal ADXOlForm FindExplorerForm(ADXOlExplorerArguments ExplorerArgs)
		{
			ADXOlForm formInstance;	

			for (int i = 0; i < formInstances.Count; i++)
			{
				if (formInstances[i] != null)
				{
					formInstance = formInstances[i];

					// Under None and OneInstanceForAllFolders a form matches on window handle
					// alone; under NewInstanceForEachFolder it must also carry the same
					// FolderEntryID. For example, a form cached for folder A in an Explorer is not
					// returned when the same Explorer shows folder B, so the call yields null.
					switch (this.Cached)
					{
						case ADXOlCachingStrategy.None:
							if (formInstance.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle))
							{
								return formInstance;
							}
							break;
						case ADXOlCachingStrategy.NewInstanceForEachFolder:
							if ((Globals.CompareADXStrings(formInstance.FolderEntryID, ExplorerArgs.FolderEntryID))&&(formInstance.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle)))
							{
								return formInstance;
							}		
							break;
						case ADXOlCachingStrategy.OneInstanceForAllFolders:
							if (formInstance.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle))
							{
								return formInstance;
							}						
							break;
						default:
							// Reached only while a non-null form is being examined, so with an
							// empty cache an unknown strategy still returns null instead of
							// throwing.
							throw new System.Exception("Unknown the Cached property (" + this.Cached.ToString() + ")");
					}						
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on the stored outlookWindowHandle field directly, not through
		/// CheckOutlookWindowHandle, and hides only the forms that are visible.
		/// </summary>
		internal void HideExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			int iCount = 0;
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle))
				{
					if (formInstances[i].Visible)
					{
						formInstances[i].Hide();
						iCount++;
					}
				}
			}
		}

		internal void HideNotCorrespondedExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			try
			{
				int iCount = 0;
				// The form that FindExplorerForm would reuse for these arguments stays visible;
				// every other visible form on the same Explorer window is hidden.
				ADXOlForm formInstanceForShow = this.FindExplorerForm(ExplorerArgs);

				for (int i = 0; i < formInstances.Count; i++)
				{
					if ((formInstances[i] != null)&&(formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle))
					{
						if ((formInstances[i].Visible)&&(formInstances[i] != formInstanceForShow))
						{
							formInstances[i].Hide();
							iCount++;
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				// Any exception is passed to ADXExceptionManager with the class and method name
				// instead of propagating to the caller.
				ADXExceptionManager.DoError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		internal void HideAllForms()
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].Visible))
				{
					formInstances[i].Hide();
				}
			}
		}

		/// <summary>
		/// Keeps the first visible form on the Explorer window; later visible forms on that window
		/// are ignored.
		/// </summary>
		internal ADXOlForm GetVisibleExplorerForm(ADXOlExplorerArguments ExplorerArgs)
		{
			ADXOlForm result = null;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle))
				{
					if ((result == null)&&(formInstances[i].Visible))
					{
						result = formInstances[i];
					}
				}
			}
			return result;
		}

		internal void DeleteNotCachedExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			// Explorer forms are discarded here only when caching is None; under the other
			// strategies they stay cached.
			if (this.Cached == ADXOlCachingStrategy.None)
			{
				this.DeleteExplorerForms(ExplorerArgs);
			}
		}

		internal void DeleteExplorerForms(ADXOlExplorerArguments ExplorerArgs)
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				// Matches on fHostHandle, unlike the Hide methods, which use outlookWindowHandle.
				if ((formInstances[i] != null)&&(formInstances[i].fHostHandle == ExplorerArgs.ExplorerWindowHandle))
				{
					formInstances.RemoveAt(i);
					// Steps back after RemoveAt so the element shifted into slot i is examined;
					// without it, the second of two adjacent matches would be skipped.
					i--;
				}
			}
		}

		/// <summary>
		/// Walks with a while loop that advances only when nothing was removed. A form whose
		/// Outlook window no longer reports visible through IsWindowVisible gets its before-close
		/// event raised, then leaves the cache.
		/// </summary>
		internal void DeleteFormsForAbsentInspectors()
		{
			int i = 0;
			bool absent = false;

			while (i < formInstances.Count)
			{
				if (formInstances[i] != null)
				{
                    absent = !ObroVik.OL.WindowsAPI.IsWindowVisible(formInstances[i].outlookWindowHandle);
					if (absent)
					{
						formInstances[i].RaiseADXBeforeInspectorSubpaneClose();
						formInstances.RemoveAt(i);
					}
					else
					{
						i++;
					}
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Passes the given window handle to AdxSwapWndProc, but only on forms hosted by this
		/// Inspector window that are both visible and focused.
		/// </summary>
		internal void SwapWndProcInActiveInspectorForms(System.IntPtr InspectorWindowHandle, System.IntPtr WindowHandle)
		{
			ADXOlForm formInstance = null;
			for (int i = 0; i < formInstances.Count; i++)
			{
				if (formInstances[i] != null)
				{
					formInstance = formInstances[i];
					if ((formInstance.fHostHandle == InspectorWindowHandle)&&
						(formInstance.Visible)&&(formInstance.Focused))
					{
						formInstance.AdxSwapWndProc(WindowHandle);
					}
				}
			}
		}

		/// <summary>
		/// Drops every hidden cached form and keeps visible ones; the matching-criteria setters
		/// below call it.
		/// </summary>
		internal void DeleteNotVisibleForms()
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(!formInstances[i].Visible))
				{
					formInstances.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Re-places each visible Inspector form. The form is hidden, then handed back to the
		/// manager's TryShowInInspector with the Inspector object and window handle it stored.
		/// Forms with LockVisible set are left untouched.
		/// </summary>
		internal void InspectorFormsHideShow()
		{
			object inspectorObj = null;
			System.IntPtr outlookHandle = System.IntPtr.Zero;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].IsInspectorForm)&&(formInstances[i].Visible))
				{
					try
					{
						inspectorObj = formInstances[i].InspectorObj;
						outlookHandle = formInstances[i].outlookWindowHandle;

						if (!formInstances[i].LockVisible)
						{
							formInstances[i].Hide();
							this.FormsManager.TryShowInInspector(formInstances[i], inspectorObj, outlookHandle);
						}
					}
					finally
					{
						// Only the local reference is released; the form itself keeps its
						// InspectorObj.
						inspectorObj = null;
					}
				}
			}
		}

		/// <summary>
		/// Same as the overload above, restricted to forms that CheckOutlookWindowHandle matches to
		/// the given Inspector window.
		/// </summary>
		internal void InspectorFormsHideShow(ADXOlInspectorArguments InspectorArgs)
		{
			object inspectorObj = null;
			System.IntPtr outlookHandle = System.IntPtr.Zero;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].IsInspectorForm)&&
					(formInstances[i].Visible)&&(formInstances[i].CheckOutlookWindowHandle(InspectorArgs.InspectorWindowHandle)))
				{
					try
					{
						inspectorObj = formInstances[i].InspectorObj;
						outlookHandle = formInstances[i].outlookWindowHandle;

						if (!formInstances[i].LockVisible)
						{
							formInstances[i].Hide();
							this.FormsManager.TryShowInInspector(formInstances[i], inspectorObj, outlookHandle);
						}
					}
					finally
					{
						inspectorObj = null;
					}
				}
			}
		}

		/// <summary>
		/// Removes every non-null entry with the same step-back as DeleteExplorerForms; null slots
		/// remain in the cache.
		/// </summary>
		internal void DeleteAllForms()
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if (formInstances[i] != null)
				{
					formInstances.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Explorer counterpart of InspectorFormsHideShow, going through TryShowInExplorer; the
		/// ExplorerLayout setter calls it.
		/// </summary>
		internal void ExplorerFormsHideShow()
		{
			object explorerObj;
			System.IntPtr outlookHandle;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null) && (formInstances[i].IsExplorerForm) && (formInstances[i].Visible))
				{
					try
					{
						explorerObj = formInstances[i].ExplorerObj;
						outlookHandle = formInstances[i].outlookWindowHandle;

						if (!formInstances[i].LockVisible)
						{
							formInstances[i].Hide();
							this.FormsManager.TryShowInExplorer(formInstances[i], explorerObj, outlookHandle);
						}
					}
					finally
					{
						explorerObj = null;
					}
				}
			}
		}

		/// <summary>
		/// For each visible form, the form is hidden, fills a fresh AppWindowProperty from its own
		/// state, has only Layout replaced with the current Explorer layout, and is shown again
		/// through AdxOlShow.
		/// </summary>
		internal void ChangeLayoutVisibleForms()
		{
			ADXOlForm formInstance;

			for (int i = 0; i < formInstances.Count; i++)
			{
				if (formInstances[i] != null)
				{
					formInstance = formInstances[i];
					if (formInstance.Visible)
					{
						formInstance.Hide();
						AppWindowProperty appWindowProperty = new AppWindowProperty();
						formInstance.SetAppWindowProperty(ref appWindowProperty);
						appWindowProperty.Layout = (int)this.GetExplorerAdxLayout();
						formInstance.AdxOlShow(appWindowProperty);
					}
				}
			}
		}

		/// <summary>
		/// Maps each placement to a window side. The four subpanes and four reading panes go to
		/// their own side, WebViewPane to Client, and the Outlook bar, navigation pane and to-do
		/// bar variants to Bottom. For example, BottomTodoBar gives Bottom. Unknown or any other
		/// value throws.
		/// </summary>
		internal ADXWindowLayout GetExplorerAdxLayout()
		{
			switch (this.ExplorerLayout)
			{
				case ADXOlExplorerLayout.TopSubpane:
					return ADXWindowLayout.Top;
				case ADXOlExplorerLayout.BottomSubpane:
					return ADXWindowLayout.Bottom;
				case ADXOlExplorerLayout.RightSubpane:
					return ADXWindowLayout.Right;
				case ADXOlExplorerLayout.LeftSubpane:
					return ADXWindowLayout.Left;
				case ADXOlExplorerLayout.WebViewPane:
					return ADXWindowLayout.Client;
				case ADXOlExplorerLayout.BottomOutlookBar:
					return ADXWindowLayout.Bottom;
				case ADXOlExplorerLayout.BottomNavigationPane:
					return ADXWindowLayout.Bottom;
				case ADXOlExplorerLayout.BottomTodoBar:
					return ADXWindowLayout.Bottom;
				case ADXOlExplorerLayout.BottomReadingPane:
					return ADXWindowLayout.Bottom;
				case ADXOlExplorerLayout.TopReadingPane:
					return ADXWindowLayout.Top;
				case ADXOlExplorerLayout.RightReadingPane:
					return ADXWindowLayout.Right;
				case ADXOlExplorerLayout.LeftReadingPane:
					return ADXWindowLayout.Left;
			}
			throw new System.Exception("GetExplorerAdxLayout: The accordance not found.");
		}

		internal ADXWindowLayout GetInspectorAdxLayout()
		{
			switch (this.InspectorLayout)
			{
				case ADXOlInspectorLayout.LeftSubpane:
					return ADXWindowLayout.Left;
				case ADXOlInspectorLayout.RightSubpane:
					return ADXWindowLayout.Right;
				case ADXOlInspectorLayout.TopSubpane:
					return ADXWindowLayout.Top;
				case ADXOlInspectorLayout.BottomSubpane:
					return ADXWindowLayout.Bottom;
			}
			// Unlike the Explorer mapping, an unmatched layout is reported through DoError and 0
			// is returned instead of throwing.
			ADXExceptionManager.DoError(new System.Exception("GetInspectorAdxLayout: The accordance not found."), this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			return 0;
		}

		internal void HideInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			int iCount = 0;
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].outlookWindowHandle == InspectorArgs.InspectorWindowHandle))
				{
					if (formInstances[i].Visible)
					{
						formInstances[i].Hide();
						iCount++;
					}
				}
			}
		}

		/// <summary>
		/// Moves every form bound to OldHandle over to NewHandle; fHostHandle is left as it was.
		/// </summary>
		internal void ChangeOutlookWindowHandle(System.IntPtr OldHandle, System.IntPtr NewHandle)
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].outlookWindowHandle == OldHandle))
				{					
					formInstances[i].outlookWindowHandle = NewHandle;
				}
			}
		}

		internal void DoRemoveCachedForms()
		{
			System.Windows.Forms.MessageBox.Show("Stub DoRemoveCachedForms");
		}

		/// <summary>
		/// Requires Enabled, a non-empty class name, a known Inspector layout, and at least one
		/// criterion: item types, message class(es) or folder name(s). For example, Enabled with
		/// RightSubpane and InspectorMessageClass "IPM.Note" gives true, and the same settings with
		/// no criteria give false. FolderNames and InspectorMessageClasses must not be null,
		/// because their Count is read.
		/// </summary>
		internal bool DefiniteInspectorProperties()
		{
			bool bFormClassName = !(this.FormClassName == string.Empty);
			bool bInspectorLayout = !(this.InspectorLayout == ADXOlInspectorLayout.Unknown);
			
			bool bInspectorItemTypes = !(this.InspectorItemTypes == ADXOlInspectorItemTypes.olUnknown);
			bool bFolderName = (this.FolderName != string.Empty)||(this.FolderNames.Count > 0);
			bool bInspectorMessageClass = (this.InspectorMessageClass != string.Empty)||(this.InspectorMessageClasses.Count > 0);

			return ((this.Enabled)&&
				(bFormClassName)&&(bInspectorLayout)&&
				((bInspectorItemTypes)||(bInspectorMessageClass)||(bFolderName)));
		}


		/// <summary>
		/// Explorer counterpart; here message classes count as a criterion and the class name is
		/// not trimmed, unlike IsEnableForExplorer.
		/// </summary>
		internal bool DefiniteExplorerProperties()
		{
			bool bFormClassName = !(this.FormClassName == string.Empty);
			bool bFolderName = (this.FolderName != string.Empty)||(this.FolderNames.Count > 0);

			bool bExplorerLayout = !(this.ExplorerLayout == ADXOlExplorerLayout.Unknown);
			bool bExplorerItemTypes = !(this.ExplorerItemTypes == ADXOlExplorerItemTypes.olUnknownItem);

			bool bExplorerMessageClass = (this.ExplorerMessageClass != string.Empty)||(this.ExplorerMessageClasses.Count > 0);
			
			return ((this.Enabled)&&(bFormClassName)&&(bExplorerLayout)&&
				((bFolderName)||(bExplorerItemTypes)||(bExplorerMessageClass)));
		}

		/// <summary>
		/// Each matching form raises its before-close event before it leaves the cache, in the same
		/// way as DeleteFormsForAbsentInspectors.
		/// </summary>
		internal void DeleteInspectorForms(ADXOlInspectorArguments InspectorArgs)
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null)&&(formInstances[i].fHostHandle == InspectorArgs.InspectorWindowHandle))
				{
					formInstances[i].RaiseADXBeforeInspectorSubpaneClose();
					formInstances.RemoveAt(i);
					i--;
				}
			}
		}

		internal ADXOlFormsManager FormsManager
		{
			get
			{
				// Throws if SetCollection has not attached this item to a collection.
				return this.Collection.Owner;
			}
		}

		internal void SetExplorerAppWindowProperty(ADXOlExplorerArguments ExplorerArgs, ref AppWindowProperty appWindowProperty)
		{	
			AdxItemType itemType = this.FormsManager.GetExplorerAdxItemType(this.ExplorerLayout, ExplorerArgs);

			// The structure is filled only when the manager reports an item type above zero;
			// otherwise it is returned as the caller passed it.
			if (itemType > 0)
			{
				appWindowProperty.HostHandle		= ExplorerArgs.ExplorerWindowHandle;
				appWindowProperty.ItemType			= (int)itemType;
				appWindowProperty.WindowHandle		= Utils.GetAppWindowHandle((int)this.FormsManager.OutlookVersion, itemType, ExplorerArgs.ExplorerWindowHandle);
				// A found Outlook window that OutlookWindowEmptySize reports as empty is replaced
				// by a zero handle.
				if ((System.IntPtr.Zero != appWindowProperty.WindowHandle)&&(VisibleChangeWindowWatchObject.OutlookWindowEmptySize(appWindowProperty.WindowHandle, (int)this.FormsManager.OutlookVersion, (int)itemType)))
				{
					appWindowProperty.WindowHandle	= System.IntPtr.Zero;
				}
				appWindowProperty.Offset			= (int)Utils.GetOffset((int)this.FormsManager.OutlookVersion, itemType);
				appWindowProperty.Layout			= (int)this.GetExplorerAdxLayout();
				appWindowProperty.ContainerType		= 0;
				appWindowProperty.HostVersion		= (int)this.FormsManager.OutlookVersion;
				appWindowProperty.Splitter			= (int)this.Splitter;
			}
		}

		internal void SetInspectorAppWindowProperty(ADXOlInspectorArguments InspectorArgs, ref AppWindowProperty appWindowProperty)
		{
			// Inspector counterpart; it clears Caption and has no empty-size check on the found
			// window.
			AdxItemType itemType = this.FormsManager.GetInspectorAdxItemType(this.InspectorLayout, InspectorArgs);

			if (itemType > 0)
			{
				appWindowProperty.HostHandle		= InspectorArgs.InspectorWindowHandle;
				appWindowProperty.ItemType			= (int)itemType;
				appWindowProperty.Caption			= string.Empty;
				appWindowProperty.HostVersion		= (int)this.FormsManager.OutlookVersion;
				appWindowProperty.Splitter			= (int)this.Splitter;

				appWindowProperty.WindowHandle		= Utils.GetAppWindowHandle((int)this.FormsManager.OutlookVersion, itemType, InspectorArgs.InspectorWindowHandle);
				appWindowProperty.Offset			= (int)Utils.GetOffset((int)this.FormsManager.OutlookVersion, itemType);
				appWindowProperty.ContainerType		= 0;
				appWindowProperty.Layout			= (int)this.GetInspectorAdxLayout();
			}
		}

		internal bool IsExplorerSubPaneLayout
		{
			get
			{
				// True for any known layout, including reading panes and bars, not only the four
				// subpanes.
				return !(this.ExplorerLayout == ADXOlExplorerLayout.Unknown);
			}
		}

		internal bool IsSuperGridLayout
		{
			get
			{
				return (this.ExplorerLayout == ADXOlExplorerLayout.TopSubpane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.BottomSubpane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.RightSubpane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.LeftSubpane);
			}
		}

		internal bool IsWebViewPaneLayout
		{
			get
			{
				return this.ExplorerLayout == ADXOlExplorerLayout.WebViewPane;
			}
		}

		internal bool IsNavigationPaneLayout
		{
			get
			{
				return this.ExplorerLayout == ADXOlExplorerLayout.BottomNavigationPane;
			}
		}

		internal bool IsReadingPaneLayout
		{
			get
			{
				return (this.ExplorerLayout == ADXOlExplorerLayout.BottomReadingPane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.TopReadingPane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.RightReadingPane)||
					(this.ExplorerLayout == ADXOlExplorerLayout.LeftReadingPane);
			}
		}

		internal bool IsOutlookBarLayout
		{
			get
			{
				return this.ExplorerLayout == ADXOlExplorerLayout.BottomOutlookBar;
			}
		}

		internal bool IsTodoBarLayout
		{
			get
			{
				return this.ExplorerLayout == ADXOlExplorerLayout.BottomTodoBar;
			}
		}

		internal bool IsWebView
		{
			get
			{
				return this.ExplorerLayout == ADXOlExplorerLayout.WebViewPane;
			}
		}

		internal bool IsInspectorSubPane
		{
			get
			{
				return (this.InspectorLayout == ADXOlInspectorLayout.BottomSubpane)||
					(this.InspectorLayout == ADXOlInspectorLayout.TopSubpane)||
					(this.InspectorLayout == ADXOlInspectorLayout.LeftSubpane)||
					(this.InspectorLayout == ADXOlInspectorLayout.RightSubpane);
			}
		}

		/// <summary>
		/// Trims the class name, so a whitespace-only name counts as empty; message classes are not
		/// counted as a criterion here.
		/// </summary>
		internal bool IsEnableForExplorer
		{
			get
			{
				return ((this.Enabled) && (this.FormClassName.Trim() != string.Empty)
					&& (this.ExplorerLayout != ADXOlExplorerLayout.Unknown) && ((this.FolderName != string.Empty)
					|| (this.FolderNames.Count > 0) || (this.ExplorerItemTypes != ADXOlExplorerItemTypes.olUnknownItem)));
			}
		}

		internal bool IsEnableForInspector
		{
			get
			{
				// Folder names are not counted here, unlike DefiniteInspectorProperties.
				return ((this.Enabled) && (this.FormClassName.Trim() != string.Empty)
					&& (this.InspectorLayout != ADXOlInspectorLayout.Unknown)
					&& ((this.InspectorItemTypes != ADXOlInspectorItemTypes.olUnknown)
					|| (this.InspectorMessageClass != string.Empty) || (this.InspectorMessageClasses.Count > 0)));
			}
		}

		/// <summary>
		/// Both constructors call this before anything reads these collections, so the Count checks
		/// above see empty collections rather than null. Each collection receives this item as its
		/// owner.
		/// </summary>
		private void InitializeComponent()
		{
			this.folderNames = new ADXOlFolderNamesCollection(this);
			this.inspectorMessageClasses = new ADXOlMessageClassesCollection(this);
			this.explorerMessageClasses = new ADXOlMessageClassesCollection(this);
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches from the owning collection and disposes the cached forms; the flag makes
			// any repeat call a no-op.
			if (!this.disposed)
			{
				this.disposed = true;
				if (this.folderNames != null)
				{
					this.folderNames = null;
				}

				if (this.inspectorMessageClasses != null)
				{
					this.inspectorMessageClasses = null;
				}

				if (this.collection != null)
				{
					this.collection.Remove(this);
				}

				this.collection = null;

				if (this.formInstances != null)
				{
					this.formInstances.Dispose();
				}

				base.Dispose( disposing );
			}
		}

		internal void SetCollection(ADXOlFormsCollection collection)
		{
			this.collection = collection;
		}

		#region CodeDom
		/// <summary>
		/// Gives "unknown" when the item is not attached to a manager with a calling assembly. A
		/// class name with a dot after its first character is used as given; otherwise the calling
		/// assembly's simple name is prefixed. For example, "MyForm" in assembly AddinA gives
		/// "AddinA.MyForm", and "Ns.MyForm" stays unchanged.
		/// </summary>
		internal string AssemblyFormClassName
		{
			get
			{
				if (this.Collection == null)
				{
					return "unknown";
				}
				if (this.Collection.Owner == null)
				{
					return "unknown";
				}
				if (this.Collection.Owner.CallingAssembly == null)
				{
					return "unknown";
				}
				if (this.FormClassName.IndexOf(".") > 0)
				{
					return this.FormClassName;
				}
				return this.Collection.Owner.CallingAssembly.GetName().Name + "."
					+ this.FormClassName;
			}
		}

		internal ADXOlForm CreateForm()
		{
			if (this.FormsManager.CallingAssembly == null)
			{
				return null;
			}

			object newInstance = null;

			// Assembly.CreateInstance returns null when no type of that name is found, which gives
			// the null return below.
			newInstance = this.FormsManager.CallingAssembly.CreateInstance(this.AssemblyFormClassName);

			if (newInstance == null)
			{
				return null;
			}
			
			if  (newInstance is ADXOlForm)
			{
				// The form enters the cache before Initialize runs, so it is already in
				// formInstances while it initializes.
				this.formInstances.Add((ADXOlForm)newInstance);
				(newInstance as ADXOlForm).Initialize(this.FormsManager, this);
			
				return (newInstance as ADXOlForm);
			}
			throw new System.Exception("Form is not ADXOlForm");
		}

		/// <summary>
		/// Raises the manager's before-create event first. A cancel returns null without creating
		/// anything; otherwise a null from CreateForm is turned into an exception.
		/// </summary>
		internal ADXOlForm GetForm()
		{
			ADXOlForm result = null;
			BeforeFormInstanceCreateEventArgs ea = new BeforeFormInstanceCreateEventArgs(this);
			this.FormsManager.RaiseADXBeforeFormInstanceCreate(ea);
			if (!ea.Cancel)
			{
				result = this.CreateForm();
				if (result == null)
				{
					throw new System.Exception("A form has not been created.");
				}
			}
			
			return result;
		}
		#endregion

		internal void GenerateNewItemID()
		{
			this.itemID = System.Guid.NewGuid();
		}

		#region Properties
		[
		System.ComponentModel.Description(""),
		System.ComponentModel.Browsable(true)
		]
		internal System.Guid ItemID
		{
			get
			{
				return this.itemID;
			}
			set
			{
				this.itemID = value;
			}
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public ADXOlForm FormInstances(int index)
		{
			// The index goes straight to the cache with no check here, and the slot may hold null.
			return (ADXOlForm)formInstances[index];
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public int FormInstanceCount
		{
			get
			{
				return formInstances.Count;
			}
		}
		#endregion

		#region Constructors
		public ADXOlFormsCollectionItem() : base()
		{
			this.InitializeComponent();
			this.GenerateNewItemID();
			this.formInstances = new ADXOlCachedFormsCollection();
		}

		public ADXOlFormsCollectionItem(System.ComponentModel.IContainer container)
		{
			// Registers with the designer container before the collections are built; otherwise it
			// matches the parameterless constructor.
			container.Add(this);
			this.InitializeComponent();
			this.GenerateNewItemID();
			this.formInstances = new ADXOlCachedFormsCollection();
		}
		#endregion

		#region Common properties
		[
		System.ComponentModel.Browsable(false)
		]
		public ADXOlFormsCollection Collection
		{
			get
			{
				return collection;
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(""),
		System.ComponentModel.Description("A folder for which a Outlook folder form is shown.")
		]
		public string FolderName
		{
			get
			{
				return this.folderName;
			}
			set
			{
				this.folderName = value;
				// Changing a matching criterion drops the hidden cached forms; visible forms stay.
				// The same pattern applies to the criteria setters below.
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Description("Folder names for which a Outlook folder form is shown."),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
		]
		public ADXOlFolderNamesCollection FolderNames
		{
			get
			{
				return this.folderNames;
			}
			set
			{
				this.folderNames = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(""),
		System.ComponentModel.Category("Inspector"),
		System.ComponentModel.Description("Specifies the Outlook message class wich the sub-pane is created for.")
		]
		public string InspectorMessageClass
		{
			get
			{
				return this.inspectorMessageClass;
			}
			set
			{
				this.inspectorMessageClass = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Inspector"),
		System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Description("Specifies Outlook message classes wich the sub-pane is created for."),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
		]
		public ADXOlMessageClassesCollection InspectorMessageClasses
		{
			get
			{
				return this.inspectorMessageClasses;
			}
			set
			{
				this.inspectorMessageClasses = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Explorer"),
		System.ComponentModel.DefaultValue(""),
		System.ComponentModel.Description("Specifies the Outlook message class wich the sub-pane is created for.")
		]
		public string ExplorerMessageClass
		{
			get
			{
				return this.explorerMessageClass;
			}
			set
			{
				this.explorerMessageClass = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Explorer"),
		System.ComponentModel.DefaultValue((string)null),
		System.ComponentModel.Description("Specifies Outlook message classes wich the sub-pane is created for."),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
		]
		public ADXOlMessageClassesCollection ExplorerMessageClasses
		{
			get
			{
				return this.explorerMessageClasses;
			}
			set
			{
				this.explorerMessageClasses = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Explorer"),
		System.ComponentModel.DefaultValue(ADXOlExplorerItemTypes.olUnknownItem),
		System.ComponentModel.Description("Item types for which a Outlook folder form is shown."),
		System.ComponentModel.Editor(typeof(ObroVik.OL.ADXOlExplorerItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor)),
		System.ComponentModel.TypeConverter(typeof(ObroVik.OL.ADXOlExplorerItemTypesConvertor))
		]
		public ADXOlExplorerItemTypes ExplorerItemTypes 
		{
			get
			{
				return this.explorerItemTypes;
			}
			set
			{
				this.explorerItemTypes = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Inspector"),
		System.ComponentModel.DefaultValue(ADXOlInspectorItemTypes.olUnknown),
		System.ComponentModel.Description(""),
		System.ComponentModel.Editor(typeof(ObroVik.OL.ADXOlInspectorItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor)),
		System.ComponentModel.TypeConverter(typeof(ObroVik.OL.ADXOlInspectorItemTypesConvertor))
		]
		public ADXOlInspectorItemTypes InspectorItemTypes 
		{
			get
			{
				return this.inspectorItemTypes;
			}
			set
			{
				this.inspectorItemTypes = value;
				this.DeleteNotVisibleForms();
			}
		}

		[
		System.ComponentModel.DefaultValue(ADXOlInspectorLayout.Unknown),
		System.ComponentModel.Category("Inspector"),
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Description("Specifies the pane wich the form is placed on")
		]
		public ADXOlInspectorLayout InspectorLayout 
		{
			get
			{
				return this.inspectorLayout;
			}
			set
			{
				this.inspectorLayout = value;
				// Re-places visible Inspector forms so that the new layout applies to them.
				this.InspectorFormsHideShow();
			}
		}
		#endregion
		#region Common Properties
		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(""),
		System.ComponentModel.Description("Sets or returns the class name of the form that will be created for the folders described by FolderName, FolderNames, ItemTypes"),
		System.ComponentModel.Editor(typeof(ObroVik.OL.ADXProgIdEditor), typeof(System.Drawing.Design.UITypeEditor)),
		System.ComponentModel.TypeConverter(typeof(ObroVik.OL.ADXForCheckingPurposesConverter))
		]
		public string FormClassName
		{
			get
			{
				return this.formClassName;
			}
			set
			{
				this.formClassName = value;
				// Every cached form is discarded, because CreateForm built them from the old class
				// name.
				this.DeleteAllForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(true),
		System.ComponentModel.Description("Disables or enables creating the form for the folders described by FolderName, FolderNames, ItemTypes")
		]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
				// Disabling or re-enabling clears the whole cache in the same way.
				this.DeleteAllForms();
			}
		}

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(ADXOlCachingStrategy.NewInstanceForEachFolder),
		System.ComponentModel.Description("Specifies the caching strategy for the form.")
		]
		public ADXOlCachingStrategy Cached
		{
			get
			{
				return this.cached;
			}
			set
			{
				this.cached = value;
				// Cached forms were matched under the old strategy, so all of them are discarded.
				this.DeleteAllForms();
			}
		}
		#endregion

		#region Explorer Properties
		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.Category("Explorer"),
		System.ComponentModel.DefaultValue(ADXOlExplorerLayout.Unknown),
		System.ComponentModel.Description("Specifies the pane wich the form is placed on")
		]
		public ADXOlExplorerLayout ExplorerLayout 
		{
			get
			{
				return this.explorerLayout;
			}
			set
			{
				this.explorerLayout = value;
				// Re-places visible Explorer forms through ExplorerFormsHideShow.
				this.ExplorerFormsHideShow();
			}
		}
		/// <summary>
		/// Stays Unknown until set, which makes every Explorer readiness check above fail.
		/// </summary>
		private ADXOlExplorerLayout explorerLayout = ADXOlExplorerLayout.Unknown;
		private ADXOlSplitterBehavior splitter = ADXOlSplitterBehavior.Standard;

		[
		System.ComponentModel.Browsable(true),
		System.ComponentModel.DefaultValue(ADXOlSplitterBehavior.Standard),
		System.ComponentModel.Description("Enables/disables the sub-pane splitter.")
		]
		public ADXOlSplitterBehavior Splitter
		{
			get { return this.splitter; } 
			// Existing forms are not touched; the value is read only the next time a
			// Set*AppWindowProperty method runs.
			set { this.splitter = value;}
		}
		#endregion
	}
}
