/*
 * Describes one rule for placing an add-in form inside Outlook explorer or inspector windows, and
 * owns the cache of form instances created under that rule. Settings such as folder names, message
 * classes, item types, layouts and caching strategy decide whether the rule applies and where its
 * forms go. The owning forms manager, reached through the collection set by SetCollection,
 * supplies the calling assembly, the Outlook version and the item-type lookups. Forms are made by
 * GetForm and CreateForm and added to formInstances. The find, hide, show and delete helpers then
 * look them up by Outlook window handle, host handle or folder entry ID. Changing a setting
 * discards or re-shows cached forms so they match the new values.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	[ComVisibleAttribute(false)]
	[ToolboxItem(false)]
	[Designer(typeof(OBDELIXOlFormsItemDesigner))]
	[System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(OBDELIXOlFormsCollectionItemCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	[DesignTimeVisible(false)]
	public sealed class OBDELIXOlFormsCollectionItem : System.ComponentModel.Component
	{		
		/// <summary>
		/// Cache of forms built by CreateForm; it may hold null slots, and every loop below skips
		/// them rather than removing them.
		/// </summary>
		internal OBDELIXOlCachedFormsCollection formInstances = null;		
		/// <summary>
		/// Set on the first Dispose call so the cleanup runs only once.
		/// </summary>
		internal bool disposed = false;

		/// <summary>
		/// Replaced with a fresh value by both constructors through GenerateNewItemID, so the empty
		/// GUID is seen only before construction finishes.
		/// </summary>
		private Guid itemID = Guid.Empty;

		#region fields

		private OBDELIXOlFormsCollection collection = null;		
		private string folderName = "";
		private OBDELIXOlFolderNamesCollection folderNames = null;
		private string inspectorMessageClass = string.Empty;
		private OBDELIXOlMessageClassesCollection inspectorMessageClasses = null;		
		private string explorerMessageClass = string.Empty;
		private OBDELIXOlMessageClassesCollection explorerMessageClasses = null;	
		private OBDELIXOlExplorerItemTypes explorerItemTypes = OBDELIXOlExplorerItemTypes.olUnknownItem;
		/// <summary>
		/// No initializer, so it starts at the enum's zero value, unlike the explorer field above.
		/// </summary>
		private OBDELIXOlInspectorItemTypes inspectorItemTypes;
		private OBDELIXOlInspectorLayout inspectorLayout = OBDELIXOlInspectorLayout.Unknown;
		private string formClassName = "";
		private bool enabled = true;
		private OBDELIXOlCachingStrategy cached = OBDELIXOlCachingStrategy.NewInstanceForEachFolder;
		private OBDELIXOlExplorerLayout explorerLayout = OBDELIXOlExplorerLayout.Unknown;
		private OBDELIXOlSplitterBehavior splitter = OBDELIXOlSplitterBehavior.Standard;
		#endregion		
		
		
		/// <summary>
		/// Reads the version through Collection.Owner, so it throws if SetCollection has not been
		/// called yet.
		/// </summary>
		internal int OutlookVersion()
		{
			return (int)(this.Collection.Owner.OutlookVersion);
		}

		/// <summary>
		/// Applies only when the explorer settings are complete. The inbox full folder name is
		/// passed through Globals.WithoutLastChar with a backslash, and the result is compared with
		/// the folder the explorer shows.
		/// </summary>
		internal bool CorrespondExplorerContext(OBDELIXOlExplorerArguments ExplorerArgs)
		{			
			if(this.DefiniteExplorerProperties())
				return Globals.CompareOBDELIXStrings(Globals.WithoutLastChar(this.FormsManager.InboxFullFolderName, Convert.ToChar("\\")), ExplorerArgs.FullFolderName);
			return false;
		}

		/// <summary>
		/// Needs both a context match and a known explorer layout; failing either gives false.
		/// </summary>
		internal bool CorrespondExplorerSubPane(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			if (CorrespondExplorerContext(ExplorerArgs) && IsExplorerSubPaneLayout)
				return true;
			return false;
		}		

		internal bool CorrespondInspectorContext(OBDELIXOlInspectorArguments InspectorArgs)
		{
			return false;
		}

		/// <summary>
		/// Returns the first cached form whose Outlook window handle check passes for the
		/// inspector, or null if none do.
		/// </summary>
		internal OBDELIXOlForm FindInspectorForm(OBDELIXOlInspectorArguments InspectorArgs)
		{
			OBDELIXOlForm form;
			for(int i = 0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					form = this.formInstances[i];
					if (form.CheckOutlookWindowHandle(InspectorArgs.InspectorWindowHandle))
					{
						return form;
					}					
				}
			}
			return null;
		}

		/// <summary>
		/// How a cached form is matched depends on the caching strategy. None and
		/// OneInstanceForAllFolders test only the explorer window handle. NewInstanceForEachFolder
		/// also needs the form's folder entry ID to equal the explorer's, so one window can hold
		/// one form per folder.
		/// </summary>
		internal OBDELIXOlForm FindExplorerForm(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			OBDELIXOlForm form;
			for(int i = 0; i < this.formInstances.Count; i++)
			{											
				if (this.formInstances[i] != null)
				{
					form = this.formInstances[i];
					switch(this.Cached)
					{
						case OBDELIXOlCachingStrategy.None:
							if (form.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle))
							{
								return form;
							}
							break;
						case OBDELIXOlCachingStrategy.NewInstanceForEachFolder:
							if (Globals.CompareOBDELIXStrings(form.FolderEntryID, ExplorerArgs.FolderEntryID)
								&& (form.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle))
								)
							{
								return form;
							}
							break;
						case OBDELIXOlCachingStrategy.OneInstanceForAllFolders:
							if (form.CheckOutlookWindowHandle(ExplorerArgs.ExplorerWindowHandle))
							{
								return form;
							}
							break;
						default:
							// Any strategy value outside the three handled cases stops the search
							// with an exception instead of returning null.
							throw new Exception("Unknown the Cached property (" + this.Cached.ToString() + ")");							
					}					
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on outlookWindowHandle and only hides, so the forms stay cached for reuse.
		/// </summary>
		internal void HideExplorerForms(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle)
					{
						if (this.formInstances[i].Visible)
						{
							this.formInstances[i].Hide();
						}
					}
				}
			}				
		}

		/// <summary>
		/// Keeps visible only the form that FindExplorerForm picks for the current folder. Other
		/// visible forms in the same explorer window are hidden.
		/// </summary>
		internal void HideNotCorrespondedExplorerForms(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			try
			{
				OBDELIXOlForm form = this.FindExplorerForm(ExplorerArgs);
				for (int i = 0; i < this.formInstances.Count; i++)
				{
					if (this.formInstances[i] != null)
					{
						if (this.formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle)
						{
							if (this.formInstances[i].Visible && (this.formInstances[i] != form))
							{
								this.formInstances[i].Hide();
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				// Errors are reported through the exception manager, tagged with type and method
				// name, and not rethrown to the caller.
				OBDELIXExceptionManager.DoError(e, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		internal void HideAllForms()
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].Visible)
					{
						this.formInstances[i].Hide();						
					}
				}
			}		
		}
		
		/// <summary>
		/// Returns the first visible form in the given explorer window. Later visible matches are
		/// ignored because of the null check on visibleForm.
		/// </summary>
		internal OBDELIXOlForm GetVisibleExplorerForm(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			OBDELIXOlForm visibleForm = null;
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].outlookWindowHandle == ExplorerArgs.ExplorerWindowHandle)
					{
						if (visibleForm == null)
						{
							if (this.formInstances[i].Visible)
							{
								visibleForm = this.formInstances[i];								
							}
						}
					}
				}
			}
			return visibleForm;
		}

		/// <summary>
		/// Only the None strategy throws explorer forms away; the cached strategies keep them for
		/// the next visit.
		/// </summary>
		internal void DeleteNotCachedExplorerForms(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			if(this.Cached == OBDELIXOlCachingStrategy.None)
				this.DeleteExplorerForms(ExplorerArgs);			
		}

		/// <summary>
		/// Unlike the hide helpers, this matches on fHostHandle and not on outlookWindowHandle.
		/// </summary>
		internal void DeleteExplorerForms(OBDELIXOlExplorerArguments ExplorerArgs)
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].fHostHandle == ExplorerArgs.ExplorerWindowHandle)
					{
						this.formInstances.RemoveAt(i);
						// Steps back after RemoveAt because the next entry has shifted into slot i
						// and must still be checked.
						i--;
					}
				}
			}				
		}


		/// <summary>
		/// Advances the index only when nothing was removed, so an entry that shifts into slot i is
		/// tested next.
		/// </summary>
		internal void DeleteFormsForAbsentInspectors()
		{
			for(int i=0; i < this.formInstances.Count; )
			{
				if (this.formInstances[i] != null)
				{
					// A form counts as absent once Win32 IsWindowVisible reports its Outlook
					// window as not visible.
					bool isAbsent = !WindowsAPI.IsWindowVisible(this.formInstances[i].outlookWindowHandle);
					if (isAbsent)
					{
						// Subscribers get the before-close notification while the form is still in
						// the cache.
						this.formInstances[i].RaiseOBDELIXBeforeInspectorSubpaneClose();
						this.formInstances.RemoveAt(i);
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
		/// Only a form hosted by the given inspector that is both visible and focused gets its
		/// window procedure swapped to WindowHandle.
		/// </summary>
		internal void SwapWndProcInActiveInspectorForms(IntPtr InspectorWindowHandle, IntPtr WindowHandle)
		{
			OBDELIXOlForm form = null;
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					form = this.formInstances[i];
					if (form.fHostHandle == InspectorWindowHandle)
						if (form.Visible)
							if (form.Focused)
								form.ObdelixSwapWndProc(WindowHandle);
				}
			}
		}
		
		/// <summary>
		/// Used by the matching-criteria setters below. Hidden forms are dropped so they are built
		/// again under the new criteria, while visible forms stay.
		/// </summary>
		internal void DeleteNotVisibleForms()
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (!this.formInstances[i].Visible)
					{
						this.formInstances.RemoveAt(i);
						i--;
					}
				}
			}		
		}
		
		/// <summary>
		/// Re-places every visible inspector form, for example after InspectorLayout changes. Forms
		/// with LockVisible set are left where they are.
		/// </summary>
		internal void InspectorFormsHideShow()
		{
			//hide
			//show
			object inspectorObj = null;
			IntPtr outlookWindowHandle = IntPtr.Zero;
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].IsInspectorForm && this.formInstances[i].Visible)
					{
						try
						{
							// The inspector object and window handle are read before Hide so
							// TryShowInInspector gets the form's host even after hiding.
							inspectorObj = this.formInstances[i].InspectorObj;
							outlookWindowHandle = this.formInstances[i].outlookWindowHandle;
							if (!this.formInstances[i].LockVisible)
							{
								this.formInstances[i].Hide();
								FormsManager.TryShowInInspector(this.formInstances[i], inspectorObj, outlookWindowHandle);
							}
						}
						finally
						{
							// Clears the local reference on every path, including when showing
							// throws.
							inspectorObj = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same re-placement as the overload above, limited to forms whose Outlook window handle
		/// check passes for the given inspector.
		/// </summary>
		internal void InspectorFormsHideShow(OBDELIXOlInspectorArguments InspectorArgs)
		{
			//hide
			//show
			object inspectorObj = null;
			IntPtr outlookWindowHandle = IntPtr.Zero;
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].IsInspectorForm && this.formInstances[i].Visible && this.formInstances[i].CheckOutlookWindowHandle(InspectorArgs.InspectorWindowHandle))
					{
						try
						{
							inspectorObj = this.formInstances[i].InspectorObj;
							outlookWindowHandle = this.formInstances[i].outlookWindowHandle;
							if (!this.formInstances[i].LockVisible)
							{
								this.formInstances[i].Hide();
								FormsManager.TryShowInInspector(this.formInstances[i], inspectorObj, outlookWindowHandle);
							}
						}
						finally
						{
							inspectorObj = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Null slots are skipped and so remain in the cache; every other form is removed.
		/// </summary>
		internal void DeleteAllForms()
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					this.formInstances.RemoveAt(i);
					i--;
				}
			}
		}		

		/// <summary>
		/// Called from the ExplorerLayout setter. Each visible, unlocked explorer form is hidden
		/// and passed back to TryShowInExplorer with its captured explorer object and window
		/// handle.
		/// </summary>
		internal void ExplorerFormsHideShow()
		{
			//hide
			//show
			object explorerObj;
			IntPtr outlookWindowHandle;
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].IsExplorerForm && this.formInstances[i].Visible)
					{
						try
						{
							explorerObj = this.formInstances[i].ExplorerObj;
							outlookWindowHandle = this.formInstances[i].outlookWindowHandle;
							if (!this.formInstances[i].LockVisible)
							{
								this.formInstances[i].Hide();
								FormsManager.TryShowInExplorer(this.formInstances[i], explorerObj, outlookWindowHandle);
							}
						}
						finally
						{
							explorerObj = null;
						}
					}
				}
			}		
		}

		/// <summary>
		/// Re-shows each visible form in place. Its current window properties are kept and only
		/// Layout is replaced with the explorer mapping. This throws if ExplorerLayout has no
		/// mapping, such as Unknown.
		/// </summary>
		internal void ChangeLayoutVisibleForms()
		{
			OBDELIXOlForm form;
			for(int i = 0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					form = this.formInstances[i];
					if (form.Visible)
					{						
						form.Hide();
						AppWindowProperty appWindowProperty = new AppWindowProperty();
						form.SetAppWindowProperty(ref appWindowProperty);
						appWindowProperty.Layout = (int)this.GetExplorerObdelixLayout();
						form.ObdelixOlShow(appWindowProperty);						
					}
				}
			}						
		}
		
		/// <summary>
		/// Folds the explorer layouts onto the five window positions. For example, BottomTodoBar,
		/// BottomOutlookBar, BottomNavigationPane and BottomReadingPane all give Bottom, and
		/// WebViewPane gives Client.
		/// </summary>
		internal OBDELIXWindowLayout GetExplorerObdelixLayout()
		{
			switch(this.ExplorerLayout)
			{
				case OBDELIXOlExplorerLayout.TopSubpane: return OBDELIXWindowLayout.Top;
				case OBDELIXOlExplorerLayout.BottomSubpane: return OBDELIXWindowLayout.Bottom;
				case OBDELIXOlExplorerLayout.RightSubpane: return OBDELIXWindowLayout.Right;
				case OBDELIXOlExplorerLayout.LeftSubpane: return OBDELIXWindowLayout.Left;				
				case OBDELIXOlExplorerLayout.WebViewPane: return OBDELIXWindowLayout.Client;
				case OBDELIXOlExplorerLayout.BottomOutlookBar: return OBDELIXWindowLayout.Bottom;
				case OBDELIXOlExplorerLayout.BottomNavigationPane: return OBDELIXWindowLayout.Bottom;
				case OBDELIXOlExplorerLayout.BottomTodoBar: return OBDELIXWindowLayout.Bottom;
				case OBDELIXOlExplorerLayout.BottomReadingPane: return OBDELIXWindowLayout.Bottom;
				case OBDELIXOlExplorerLayout.TopReadingPane: return OBDELIXWindowLayout.Top;
				case OBDELIXOlExplorerLayout.RightReadingPane: return OBDELIXWindowLayout.Right;
				case OBDELIXOlExplorerLayout.LeftReadingPane: return OBDELIXWindowLayout.Left;				
				default: 
					throw new Exception("GetExplorerObdelixLayout: The accordance not found.");
			}
		}

		/// <summary>
		/// Maps only the four inspector sub-pane layouts. Any other value is reported through the
		/// exception manager, and the method then returns the enum value 0.
		/// </summary>
		internal OBDELIXWindowLayout GetInspectorObdelixLayout()
		{
			switch(this.InspectorLayout)
			{
				case OBDELIXOlInspectorLayout.LeftSubpane: return OBDELIXWindowLayout.Left;				
				case OBDELIXOlInspectorLayout.RightSubpane: return OBDELIXWindowLayout.Right;				
				case OBDELIXOlInspectorLayout.TopSubpane: return OBDELIXWindowLayout.Top;				
				case OBDELIXOlInspectorLayout.BottomSubpane: return OBDELIXWindowLayout.Bottom;				
				default: 
					OBDELIXExceptionManager.DoError(new Exception("GetInspectorObdelixLayout: The accordance not found."), this, this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					break;
			}
			return 0;
		}


		/// <summary>
		/// Matches on outlookWindowHandle and only hides; the forms stay cached.
		/// </summary>
		internal void HideInspectorForms(OBDELIXOlInspectorArguments InspectorArgs)
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].outlookWindowHandle == InspectorArgs.InspectorWindowHandle)
					{
						if (this.formInstances[i].Visible)
						{
							this.formInstances[i].Hide();
						}
					}
				}
			}				
		}		

		/// <summary>
		/// Retargets forms from the old Outlook window handle to the new one, so later handle-based
		/// lookups keep finding them.
		/// </summary>
		internal void ChangeOutlookWindowHandle(IntPtr OldHandle, IntPtr NewHandle)
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].outlookWindowHandle == OldHandle)
					{
						this.formInstances[i].outlookWindowHandle = NewHandle;
					}
				}
			}				
		}

		internal void DoRemoveCachedForms()
		{
			System.Windows.Forms.MessageBox.Show("Stub DoRemoveCachedForms");
		}

		/// <summary>
		/// The rule is complete when it is enabled, names a form class, has a known inspector
		/// layout, and has at least one of item types, message class or folder name. Example:
		/// Enabled, FormClassName "Form1", InspectorLayout BottomSubpane and one FolderNames entry
		/// give true.
		/// </summary>
		internal bool DefiniteInspectorProperties()
		{
			bool hasFormClassName = (this.FormClassName != string.Empty);
			bool hasInspectorLayout = (this.InspectorLayout != OBDELIXOlInspectorLayout.Unknown);
			bool hasItemTypes = (this.InspectorItemTypes != OBDELIXOlInspectorItemTypes.olUnknown);
			bool hasFolderName = ( this.FolderName != string.Empty || this.FolderNames.Count > 0);
			// Dereferences the collections created in InitializeComponent, so it throws if a
			// setter has set one of them to null.
			bool hasMessageClass = ( this.InspectorMessageClass != string.Empty || this.InspectorMessageClasses.Count > 0);
			return (
				this.Enabled
				&& hasFormClassName
				&& hasInspectorLayout
				&& (hasItemTypes || hasMessageClass || hasFolderName)
				);
		}

		/// <summary>
		/// Same test for explorers, with the explorer layout, item types and message classes in
		/// place of the inspector ones.
		/// </summary>
		internal bool DefiniteExplorerProperties()
		{
			bool hasFormClassName = (this.FormClassName != string.Empty);
			bool hasFolderName = ( this.FolderName != string.Empty || this.FolderNames.Count > 0 );
			bool hasExplorerLayout = (this.ExplorerLayout != OBDELIXOlExplorerLayout.Unknown);
			bool hasItemTypes = (this.ExplorerItemTypes != OBDELIXOlExplorerItemTypes.olUnknownItem);
			bool hasMessageClass = ( this.ExplorerMessageClass != string.Empty || this.ExplorerMessageClasses.Count > 0);
			return (
				this.Enabled
				&& hasFormClassName
				&& hasExplorerLayout
				&& (hasFolderName || hasItemTypes || hasMessageClass)
				);
		}

		/// <summary>
		/// Matches on fHostHandle and raises the before-close notification for each form before
		/// removing it.
		/// </summary>
		internal void DeleteInspectorForms(OBDELIXOlInspectorArguments InspectorArgs)
		{
			for(int i=0; i < this.formInstances.Count; i++)
			{
				if (this.formInstances[i] != null)
				{
					if (this.formInstances[i].fHostHandle == InspectorArgs.InspectorWindowHandle)
					{
						this.formInstances[i].RaiseOBDELIXBeforeInspectorSubpaneClose();
						this.formInstances.RemoveAt(i);
						i--;
					}
				}
			}				
		}

		/// <summary>
		/// Throws a NullReferenceException until SetCollection has linked this item to a
		/// collection.
		/// </summary>
		internal OBDELIXOlFormsManager FormsManager
		{
			get
			{
				return this.collection.Owner;
			}
		}

		/// <summary>
		/// Fills the struct only when the manager reports an item type above zero; otherwise the
		/// caller's values are left untouched.
		/// </summary>
		internal void SetExplorerAppWindowProperty(OBDELIXOlExplorerArguments ExplorerArgs, ref AppWindowProperty appWindowProperty)
		{
			ObdelixItemType itemType = this.FormsManager.GetExplorerObdelixItemType(this.ExplorerLayout, ExplorerArgs);
			if((int)itemType > 0)					
			{
				appWindowProperty.HostHandle = ExplorerArgs.ExplorerWindowHandle;
				appWindowProperty.ItemType = (int)itemType;
				appWindowProperty.WindowHandle = Utils.GetAppWindowHandle((int)this.FormsManager.OutlookVersion, itemType, ExplorerArgs.ExplorerWindowHandle);
				if (appWindowProperty.WindowHandle != IntPtr.Zero)
				{
					// If the Outlook window found has an empty size, the handle is cleared so no
					// target window is passed on.
					if (VisibleChangeWindowWatchObject.OutlookWindowEmptySize(appWindowProperty.WindowHandle, (int)this.FormsManager.OutlookVersion, (int)itemType))
					{
						appWindowProperty.WindowHandle = IntPtr.Zero;
					}
				}
				appWindowProperty.Offset = Utils.GetOffset((int)this.FormsManager.OutlookVersion, itemType);
				appWindowProperty.Layout = (int)this.GetExplorerObdelixLayout();
				appWindowProperty.ContainerType = 0;
				appWindowProperty.HostVersion = (int)this.FormsManager.OutlookVersion;				
				appWindowProperty.Splitter = (int)Splitter;
			}
		}		

		/// <summary>
		/// Inspector version of the explorer method above. It also clears Caption and does not run
		/// the empty-size check on the found window.
		/// </summary>
		internal void SetInspectorAppWindowProperty(OBDELIXOlInspectorArguments InspectorArgs, ref AppWindowProperty appWindowProperty)
		{
			ObdelixItemType itemType = this.FormsManager.GetInspectorObdelixItemType(this.InspectorLayout, InspectorArgs);
			if ((int)itemType > 0)
			{
				appWindowProperty.HostHandle = InspectorArgs.InspectorWindowHandle;
				appWindowProperty.ItemType = (int)itemType;
				appWindowProperty.Caption = string.Empty;
				appWindowProperty.HostVersion = (int)this.FormsManager.OutlookVersion;
				appWindowProperty.Splitter = (int)Splitter;
				appWindowProperty.WindowHandle = Utils.GetAppWindowHandle((int)this.FormsManager.OutlookVersion, itemType, InspectorArgs.InspectorWindowHandle);
				appWindowProperty.Offset = Utils.GetOffset((int)this.FormsManager.OutlookVersion, itemType);
				appWindowProperty.ContainerType = 0;
				appWindowProperty.Layout = (int)this.GetInspectorObdelixLayout();				
			}	
		}		

		/// <summary>
		/// True for every known explorer layout, not only the four sub-pane values.
		/// </summary>
		internal bool IsExplorerSubPaneLayout
		{
			get
			{
				if (this.ExplorerLayout != OBDELIXOlExplorerLayout.Unknown)
					return true;				
				return false;
			}
		}		

		/// <summary>
		/// True only for the four explorer sub-pane layouts; the reading pane and bar variants do
		/// not count.
		/// </summary>
		internal bool IsSuperGridLayout
		{
			get
			{
				if(this.ExplorerLayout == OBDELIXOlExplorerLayout.TopSubpane
					|| this.ExplorerLayout == OBDELIXOlExplorerLayout.BottomSubpane
					|| this.ExplorerLayout == OBDELIXOlExplorerLayout.RightSubpane
					|| this.ExplorerLayout == OBDELIXOlExplorerLayout.LeftSubpane
					)
					return true;
				else
					return false;
			}
		}

		internal bool IsWebViewPaneLayout
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.WebViewPane);
			}
		}

		internal bool IsNavigationPaneLayout
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.BottomNavigationPane);
			}
		}

		internal bool IsReadingPaneLayout
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.BottomReadingPane
						|| this.ExplorerLayout == OBDELIXOlExplorerLayout.TopReadingPane
						|| this.ExplorerLayout == OBDELIXOlExplorerLayout.RightReadingPane
						|| this.ExplorerLayout == OBDELIXOlExplorerLayout.LeftReadingPane);
			}
		}

		internal bool IsOutlookBarLayout
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.BottomOutlookBar);
			}
		}

		internal bool IsTodoBarLayout
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.BottomTodoBar);
			}
		}
		
		internal bool IsWebView
		{
			get
			{
				return (this.ExplorerLayout == OBDELIXOlExplorerLayout.WebViewPane);
			}
		}

		/// <summary>
		/// Together with IsInspectorSubPane, these mirror the cases that GetExplorerObdelixLayout
		/// and GetInspectorObdelixLayout map.
		/// </summary>
		internal bool IsInspectorSubPane
		{
			get
			{
				if(this.InspectorLayout == OBDELIXOlInspectorLayout.BottomSubpane
					|| this.InspectorLayout == OBDELIXOlInspectorLayout.TopSubpane
					|| this.InspectorLayout == OBDELIXOlInspectorLayout.LeftSubpane
					|| this.InspectorLayout == OBDELIXOlInspectorLayout.RightSubpane)
					return true;
				else
					return false;
			}
		}
		
		/// <summary>
		/// Looser than DefiniteExplorerProperties. It trims the class name, and a message class
		/// alone does not satisfy the last condition.
		/// </summary>
		internal bool IsEnableForExplorer
		{
			get
			{
				if (this.Enabled && this.FormClassName.Trim() != string.Empty
					&& this.ExplorerLayout != OBDELIXOlExplorerLayout.Unknown
					&& (this.FolderName != string.Empty || this.FolderNames.Count > 0 || this.ExplorerItemTypes != OBDELIXOlExplorerItemTypes.olUnknownItem)
					)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Here folder names play no part; item types or a message class are needed.
		/// </summary>
		internal bool IsEnableForInspector
		{
			get
			{
				if (this.Enabled && this.FormClassName.Trim() != string.Empty
					&& this.InspectorLayout != OBDELIXOlInspectorLayout.Unknown
					&& ((this.InspectorItemTypes != OBDELIXOlInspectorItemTypes.olUnknown) || (this.InspectorMessageClass != string.Empty) || (this.InspectorMessageClasses.Count > 0))
					)
					return true;
				else
					return false;
			}
		}

		#region component members

		/// <summary>
		/// Creates the three child collections, each pointing back to this item. Both constructors
		/// call it before anything else reads them.
		/// </summary>
		private void InitializeComponent()
		{
			this.folderNames = new OBDELIXOlFolderNamesCollection(this); 
			this.inspectorMessageClasses = new OBDELIXOlMessageClassesCollection(this); 
			this.explorerMessageClasses = new OBDELIXOlMessageClassesCollection(this); 
		}

		/// <summary>
		/// Unlinks the item from its owning collection and disposes the form cache. The base class
		/// dispose runs only on the first call.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if(!this.disposed) 
			{
				this.disposed = true;
                
				if(null != this.folderNames)
				{
					this.folderNames = null;
				}

				if(null != this.inspectorMessageClasses)
				{
					this.inspectorMessageClasses = null;
				}

				if(null != this.collection)
				{
					this.collection.Remove(this);
				}
				this.collection = null;
				if (this.formInstances != null)
				{
					this.formInstances.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		#endregion end of component special members

		/// <summary>
		/// Must run before FormsManager, OutlookVersion, CreateForm or GetForm are used.
		/// </summary>
		internal void SetCollection(OBDELIXOlFormsCollection collection)
		{
			this.collection = collection;
		}

		/// <summary>
		/// Returns "unknown" if the collection, owner or calling assembly is missing. A class name
		/// with a dot after its first character is used as is. Otherwise the assembly's simple name
		/// is put in front; for example, assembly "AddIn" with class "Pane" gives "AddIn.Pane".
		/// </summary>
		internal string AssemblyFormClassName
		{
			get
			{
				if (this.Collection == null) return "unknown";
				if (this.Collection.Owner == null) return "unknown";
				if (this.Collection.Owner.CallingAssembly == null) return "unknown";
				if (this.FormClassName.IndexOf(".") > 0) return this.FormClassName;
				return this.Collection.Owner.CallingAssembly.GetName().Name + "." + this.FormClassName;
			}
		}		
		
		/// <summary>
		/// Creates the form by reflection from the calling assembly. It returns null when there is
		/// no calling assembly or no such type. The new form joins the cache before Initialize
		/// runs, so it is already listed when it is initialized.
		/// </summary>
		internal OBDELIXOlForm CreateForm()
		{
			if (this.FormsManager.CallingAssembly == null)
				return null;
			object retObj = null;
			retObj = this.FormsManager.CallingAssembly.CreateInstance(this.AssemblyFormClassName);
			if (retObj == null)
				return null;
			else
				if (retObj is OBDELIXOlForm)
			{
				this.formInstances.Add((OBDELIXOlForm)retObj);
				(retObj as OBDELIXOlForm).Initialize(this.FormsManager, this);
				return (retObj as OBDELIXOlForm);
			}
			else
			{
				// A type that exists but does not derive from OBDELIXOlForm is an error, not a
				// null result.
				throw new Exception("Form is not OBDELIXOlForm");
			}
		}

		/// <summary>
		/// Subscribers can cancel creation through the event args. A cancel returns null, while a
		/// failed creation that was not cancelled throws.
		/// </summary>
		internal OBDELIXOlForm GetForm()
		{
			OBDELIXOlForm form = null;
			BeforeFormInstanceCreateEventArgs ea = new BeforeFormInstanceCreateEventArgs(this);
			this.FormsManager.RaiseOBDELIXBeforeFormInstanceCreate(ea);
			if (!ea.Cancel)
			{
				form = this.CreateForm();
				if (form == null)
				{
					throw new Exception("A form has not been created.");
				}
			}
			return form;
		}

		/// <summary>
		/// Replaces the identifier with a fresh GUID each time it is called.
		/// </summary>
		internal void GenerateNewItemID()
		{
			this.itemID = Guid.NewGuid();																	
		}

		[Browsable(true), Description("")]
		internal Guid ItemID
		{
			get { return this.itemID; }
			set { this.itemID = value; }
		}

		/// <summary>
		/// Passes the index straight to the cache, so any range checking is the cache's own.
		/// </summary>
		[Browsable(false)]
		public OBDELIXOlForm FormInstances(int index)
		{
			return (OBDELIXOlForm)(this.formInstances[index]);			
		}

		[Browsable(false)]
		public int FormInstanceCount
		{
			get
			{
				return this.formInstances.Count;
			}
		}

		#region constructors

		public OBDELIXOlFormsCollectionItem()
		{
			this.InitializeComponent();
			this.GenerateNewItemID();
			this.formInstances = new OBDELIXOlCachedFormsCollection();
		}
		
		/// <summary>
		/// The item is added to the container before its collections and cache exist.
		/// </summary>
		public OBDELIXOlFormsCollectionItem(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			this.InitializeComponent();
			this.GenerateNewItemID();
			this.formInstances = new OBDELIXOlCachedFormsCollection();
		}

		#endregion end of constructors

		#region properties

		[Browsable(false)]
		public OBDELIXOlFormsCollection Collection
		{
			get
			{
				return this.collection;
			}
		}

		/// <summary>
		/// Setters for the matching criteria drop hidden cached forms, so forms shown later are
		/// built for the new criteria.
		/// </summary>
		[Browsable(true), Description("A folder for which a Outlook folder form is shown."), DefaultValue("")]
		public string FolderName
		{
			get
			{
				return this.folderName;
			}
			set
			{
				this.folderName = value;
				this.DeleteNotVisibleForms();
			}
		}

		[Browsable(true), Description("Folder names for which a Outlook folder form is shown."), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXOlFolderNamesCollection FolderNames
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
		
		[Browsable(true), Description("Specifies the Outlook message class wich the sub-pane is created for."), Category("Inspector")]
		[DefaultValue("")]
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

		[Browsable(true), Description("Specifies Outlook message classes wich the sub-pane is created for."), Category("Inspector")]
		[DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXOlMessageClassesCollection InspectorMessageClasses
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
		
		[Browsable(true), Description("Specifies the Outlook message class wich the sub-pane is created for."), Category("Explorer")]
		[DefaultValue("")]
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

		[Browsable(true), Description("Specifies Outlook message classes wich the sub-pane is created for."), Category("Explorer")]
		[DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public OBDELIXOlMessageClassesCollection ExplorerMessageClasses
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

		[Browsable(true), Description("Item types for which a Outlook folder form is shown."), 
		Category("Explorer"), DefaultValue(global::ObroVik.OL.OBDELIXOlExplorerItemTypes.olUnknownItem), TypeConverter(typeof(ObroVik.OL.OBDELIXOlExplorerItemTypesConvertor)), Editor(typeof(OBDELIXOlExplorerItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public OBDELIXOlExplorerItemTypes ExplorerItemTypes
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
		
		
		[Browsable(true), Description(""), Category("Inspector"), DefaultValue(global::ObroVik.OL.OBDELIXOlInspectorItemTypes.olUnknown), TypeConverter(typeof(ObroVik.OL.OBDELIXOlInspectorItemTypesConvertor)), Editor(typeof(OBDELIXOlInspectorItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public OBDELIXOlInspectorItemTypes InspectorItemTypes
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

		/// <summary>
		/// Changing either layout re-shows visible forms so they move to the new pane.
		/// </summary>
		[Browsable(true), Description("Specifies the pane wich the form is placed on"), 
		Category("Inspector"), DefaultValue(global::ObroVik.OL.OBDELIXOlInspectorLayout.Unknown)]
		public OBDELIXOlInspectorLayout InspectorLayout
		{
			get
			{
				return this.inspectorLayout;
			}
			set
			{
				this.inspectorLayout = value;
				this.InspectorFormsHideShow();
			}
		}
		
        /// <summary>
        /// Changing the class name, Enabled or Cached empties the whole cache, since existing forms
        /// may belong to the wrong class or strategy.
        /// </summary>
        [Editor(typeof(OBDELIXProgIdEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Browsable(true), Description("Sets or returns the class name of the form that will be created for the folders described by FolderName, FolderNames, ItemTypes"),
		TypeConverter(typeof(OBDELIXForCheckingPurposesConverter)),DefaultValue("")]
		public string FormClassName
		{
			get
			{
				return this.formClassName;
			}
			set
			{
				this.formClassName = value;
				this.DeleteAllForms();
			}
		}

		[Browsable(true), Description("Disables or enables creating the form for the folders described by FolderName, FolderNames, ItemTypes"), DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
				this.DeleteAllForms();
			}
		}

		[Browsable(true), Description("Specifies the caching strategy for the form."), DefaultValue(global::ObroVik.OL.OBDELIXOlCachingStrategy.NewInstanceForEachFolder)]
		public OBDELIXOlCachingStrategy Cached
		{
			get
			{
				return this.cached;
			}
			set
			{
				this.cached = value;
				this.DeleteAllForms();
			}
		}
		
		
		[Browsable(true), Description("Specifies the pane wich the form is placed on"), 
		Category("Explorer"), DefaultValue(global::ObroVik.OL.OBDELIXOlExplorerLayout.Unknown)]
		public OBDELIXOlExplorerLayout ExplorerLayout
		{
			get
			{
				return this.explorerLayout;
			}
			set
			{
				this.explorerLayout = value;
				this.ExplorerFormsHideShow();
			}
		}

		/// <summary>
		/// No side effect on change; the value is read the next time an AppWindowProperty is
		/// filled.
		/// </summary>
		[Browsable(true), Description("Enables/disables the sub-pane splitter."), DefaultValue(global::ObroVik.OL.OBDELIXOlSplitterBehavior.Standard)]
		public OBDELIXOlSplitterBehavior Splitter
		{
			get
			{
				return this.splitter;
			}
			set
			{
				this.splitter = value;
			}
		}
		#endregion end of properties		
	}
}
