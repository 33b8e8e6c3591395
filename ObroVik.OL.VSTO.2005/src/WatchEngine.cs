/*
 * Polls window state on a thread-pool timer and reports changes to a receiver window by Windows
 * messages. Each tick of Execute runs under the static LockObject: it runs every WatchObject,
 * drops those whose StopWatch is set, then walks three lists. The visibility list sends show and
 * hide messages for SearchWindow entries, the resize list posts each visible window's rectangle,
 * and the hide list reports windows that have gone or become invisible. Entries are added from
 * other threads, so every collection is also locked on its own while it is changed. The expected
 * order is construct, add entries, Start, then Stop or Dispose, after which the collections are
 * null.
 */
using System;
using System.Collections;
using System.Threading;

namespace ObroVik.OL
{
	internal class WatchEngine : IDisposable
	{
		/// <summary>
		/// Created by Start and disposed by Stop; null while the engine is not running.
		/// </summary>
		private Timer timer = null;
		IntPtr receiverHandle = IntPtr.Zero;
		/// <summary>
		/// Holds SearchWindow copies made by AddWindowForVisibilityControl.
		/// </summary>
		internal ArrayList windowForVisibilityControlList;
		/// <summary>
		/// Holds WindowControl copies made by AddWindowForResizeControl.
		/// </summary>
		internal ArrayList windowForResizeControlList;
		/// <summary>
		/// Holds the WindowControl objects passed to AddWindowForHideControl, not copies.
		/// </summary>
		internal ArrayList windowForHideControlList;
		private ArrayList watchObjects = null;
		
		/// <summary>
		/// Set by Stop and checked first in Execute, so a timer callback already queued when the
		/// engine stops returns without work.
		/// </summary>
		private bool stop = false;
		/// <summary>
		/// Static, so Execute of every WatchEngine instance, and Dispose, share one lock and never
		/// run at the same time.
		/// </summary>
		public static Object LockObject = new Object();

		public WatchEngine(IntPtr receiverHandle)
		{
			this.receiverHandle = receiverHandle;
			windowForVisibilityControlList = new ArrayList();
			windowForResizeControlList = new ArrayList();
			windowForHideControlList = new ArrayList();
			watchObjects = new ArrayList();
		}

		public void ClearWatchObjects()
		{
			if (watchObjects != null)
			{
				lock (watchObjects)
				{
					// Each watch object is disposed before the list is emptied; null slots are
					// skipped.
					for (int i = 0; i < watchObjects.Count; i++)
						if (watchObjects[i] != null)
						{
							((WatchObject) watchObjects[i]).Dispose();
							watchObjects[i] = null;
						}
					watchObjects.Clear();
				}
			}
		}
		
		public void Start()
		{
			TimerCallback timerDelegate = new TimerCallback(Execute);
			// A due time of 0 and a period of 10 ms make the first tick run at once and then about
			// every 10 ms; overlapping callbacks queue on LockObject.
			timer = new Timer(timerDelegate, null, 0, 10);
		}

		public void Stop()
		{
			// The flag is set before the timer is disposed, so any callback still in flight sees
			// it and leaves the lists alone.
			stop = true;
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
			
			if (windowForVisibilityControlList != null)
			{
				lock (windowForVisibilityControlList)
				{
					windowForVisibilityControlList.Clear();
				}
			}

			if (windowForResizeControlList != null)
			{
				lock (windowForResizeControlList)
				{
					windowForResizeControlList.Clear();
				}
			}

			if (windowForHideControlList != null)
			{
				lock (windowForHideControlList)
				{
					windowForHideControlList.Clear();
				}
			}

			ClearWatchObjects();
		}

		public void Dispose()
		{
			Stop();
			// The lists are nulled under LockObject, so a running Execute finishes first, and any
			// later tick returns at the stop check before touching them.
			lock (LockObject)
			{
				windowForVisibilityControlList = null;
				windowForResizeControlList = null;
				windowForHideControlList = null;
				watchObjects = null;
			}
			GC.SuppressFinalize(this);
		}

		public void Execute(Object stateInfo)
		{
			lock (LockObject)
			{
				if (stop)
					return;
				lock (watchObjects)
				{
					// First every watch object runs once; removal is a separate pass so it cannot
					// shift the list during the run.
					for (int i = 0; (0 <= i) && (i < watchObjects.Count); i++)
						((WatchObject) watchObjects[i]).Execute();
				
					// i only advances when nothing is removed, because RemoveAt moves the next
					// item into slot i and it must be checked too.
					for (int i = 0; (0 <= i) && (i < watchObjects.Count); )
						if (((WatchObject) watchObjects[i]).StopWatch)
						{
							if (i < watchObjects.Count)
							{
								((WatchObject) watchObjects[i]).Dispose();
								watchObjects.RemoveAt(i);
							}
						}
						else
							i++;
				}
				// The three lists are processed in this fixed order on each tick, after the watch
				// objects.
				ProcessWindowForVisibilityControl();
				ProcessWindowForResizeControl();
				ProcessWindowHideControl();
			}
		}

		public void Add(WatchObject watchObject)
		{
			// A null watch object is ignored.
			if (watchObject != null)
				lock (watchObjects)
				{
					watchObjects.Add(watchObject);
				}
		}

		public void AddWindowForHideControl(WindowControl windowControl)
		{
			// After Dispose the list is null and the call does nothing.
			if (windowForHideControlList != null)
			{
				WindowControl window = windowControl;
				lock (windowForHideControlList)
				{
					windowForHideControlList.Add(window);
				}
			}
		}

		/// <summary>
		/// Each flag makes its Process method return at once if it is entered again before it has
		/// finished.
		/// </summary>
		bool isProcessWindowForVisibilityControl = false;
		bool isProcessWindowForResizeControl = false;
		bool isProcessWindowHideControl = false;

		// Hide
		private void ProcessWindowHideControl()
		{
			if (isProcessWindowHideControl)
				return;
			isProcessWindowHideControl = true;
			try
			{
				if (windowForHideControlList != null)
					lock (windowForHideControlList)
				{
					int i = 0;
					WindowControl window = new WindowControl();

					while ((0 <= i) && (i < windowForHideControlList.Count))
					{
						bool isRemove = false;
						if (windowForHideControlList[i] != null)
						{
							window = (windowForHideControlList[i] as WindowControl);
							// An entry is reported when its handle is zero, is no longer a window,
							// or is hidden.
							if (window.WindowHandle == IntPtr.Zero || 
								!WindowsAPI.IsWindow(window.WindowHandle)  || 
								!WindowsAPI.IsWindowVisible(window.WindowHandle))
							{
								IntPtr retVal = WindowsAPI.SendMessage(receiverHandle, Globals.msgWindowEngineHide,
									window.WindowHandle, (IntPtr) window.ItemType);
								// The entry is removed only when the receiver replies 0; any other
								// reply keeps it, and the hide message is sent again on the next
								// tick.
								if ((int)retVal == 0)
									isRemove = true;
							}
						}
						else
							isRemove = true;

						if (isRemove)
						{
							if (i < windowForHideControlList.Count)
							{
								windowForHideControlList.RemoveAt(i);
								// After a Word document entry is removed, msgWordEditorHide is
								// also posted to the receiver without waiting for it to be
								// handled.
								if (window.ItemType == (int)AdxItemType.OlWordDocument)
									WindowsAPI.PostMessage(receiverHandle, Globals.msgWordEditorHide,
										window.WindowHandle, (IntPtr) window.ItemType);
							}
						}
						else
							i++;
					}
				}
			}
			finally
			{
				isProcessWindowHideControl = false;
			}
		}

		// Visibility
		private void ProcessWindowForVisibilityControl()
		{
			if (isProcessWindowForVisibilityControl)
				return;
			isProcessWindowForVisibilityControl = true;
			try
			{
				int i = 0;
				if (windowForVisibilityControlList != null)
				{
					lock (windowForVisibilityControlList)
					{
						while (i < windowForVisibilityControlList.Count)
						{
							bool isRemove = false;
							bool isHostHandleWindowVisible = false;
							bool isShow = false;
							bool isHide = false;
							if (windowForVisibilityControlList[i] != null)
							{
								SearchWindow sw = windowForVisibilityControlList[i] as SearchWindow;
								isHostHandleWindowVisible = WindowsAPI.IsWindow(sw.HostHandle) &&
									WindowsAPI.IsWindowVisible(sw.HostHandle);
								ProcessWindowEvent(windowForVisibilityControlList[i] as SearchWindow, ref isHide, ref isShow);
								// An entry leaves the list after a hide or show was reported, if
								// its flags ask for that, or when the host window is gone or
								// hidden after at least one lookup.
								if (!isRemove)
									isRemove = sw.ClearWindowListIfSendHide && isHide || 
										sw.ClearWindowListIfSendShow && isShow ||
										!isHostHandleWindowVisible && sw.ClearWindowListIfNoOrUnvisibleHostWindow && sw.FindCount > 0;
								// FindCount only grows while a lookup is made, so for these item
								// types a window never seen as visible is dropped on the tick
								// FindCount reaches 11, about 110 ms at the 10 ms period.
								if (sw.FindCount > 10)
									if (sw.ItemType == (int)AdxItemType.OlAppointmentItem ||
										sw.ItemType == (int)AdxItemType.OlContactItem ||
										sw.ItemType == (int)AdxItemType.OlJournalItem ||
										sw.ItemType == (int)AdxItemType.OlMailItem ||
										sw.ItemType == (int)AdxItemType.OlNoteItem ||
										sw.ItemType == (int)AdxItemType.OlPostItem ||
										sw.ItemType == (int)AdxItemType.OlJournalItem)
									isRemove = true;
							}
							else
								isRemove = true;

							if (isRemove)
							{
								if (i < windowForVisibilityControlList.Count)
									windowForVisibilityControlList.RemoveAt(i);
							}
							else 
								i++;
						}
					}
				}
			}
			finally
			{
				isProcessWindowForVisibilityControl = false;
			}
		}

		// Resize
		private void ProcessWindowForResizeControl()
		{
			if (isProcessWindowForResizeControl)
				return;
			isProcessWindowForResizeControl = true;
			try
			{
				int i = 0;
				if (windowForResizeControlList != null)
				{
					lock (windowForResizeControlList)
					{
						while (i < windowForResizeControlList.Count)
						{
							bool isRemove = false;
							if (windowForResizeControlList[i] != null)
							{
								WindowControl sw = windowForResizeControlList[i] as WindowControl;
								bool visible = WindowsAPI.IsWindow(sw.WindowHandle) && 
									WindowsAPI.IsWindowVisible(sw.WindowHandle);
								// A window that is gone or hidden is removed at once; a visible
								// one stays and has its rectangle posted on every tick, changed or
								// not.
								isRemove = !visible;
								if (visible)
								{
									WindowsAPI.RECT r;
									WindowsAPI.GetWindowRect(sw.WindowHandle, out r);
									// Each coordinate pair is packed as first << 16 plus second;
									// for example Left 100 and Top 50 give 100 * 65536 + 50 =
									// 6553650.
									int wParam = (r.Left << 16) + r.Top;
									int lParam = (r.Right << 16) + r.Bottom;
									WindowsAPI.PostMessage(sw.ReceiverHandle, Globals.msgWMIPosChange, 
										(IntPtr) wParam, (IntPtr) lParam);
								}
							}
							else
								isRemove = true;

							if (isRemove)
							{
								if (i < windowForResizeControlList.Count)
									windowForResizeControlList.RemoveAt(i);
							}
							else 
								i++;
						}
					}
				}
			}
			finally
			{
				isProcessWindowForResizeControl = false;
			}
		}

		private void ProcessWindowEvent(SearchWindow searchWindow, ref bool SendHide, ref bool SendShow)
		{
			SendShow = false;
			SendHide = false;
			VisibleState oldState = (VisibleState) searchWindow.VisibleState;
			VisibleState visibleState = VisibleState.Unknown;
			// A lookup runs while the state is still -1, meaning never reported, or, for host
			// version 9, whenever the window was last reported hidden.
			if (searchWindow.VisibleState == -1 ||
				(searchWindow.HostVersion == 9 &&
				searchWindow.VisibleState == (int) VisibleState.Unvisible) )
			{
				searchWindow.WindowHandle =	Utils.GetAppWindowHandle(searchWindow.HostVersion, 
					(AdxItemType) searchWindow.ItemType, searchWindow.HostHandle);
				searchWindow.FindCount += 1;
			}
			// If no window has been found yet, nothing is reported this tick and the lookup is
			// tried again on the next one.
			if ((int)searchWindow.WindowHandle > 0)
			{
				bool IsZeroRect = false;
				if (WindowsAPI.IsWindow(searchWindow.WindowHandle))
				{
					WindowsAPI.RECT r = new WindowsAPI.RECT(); 
					WindowsAPI.GetWindowRect(searchWindow.WindowHandle, out r);
					// A rectangle whose width plus height is zero or less counts as not shown.
					IsZeroRect = ((r.Right - r.Left) + (r.Bottom - r.Top)) <= 0;
					if (searchWindow.HostVersion == 12)
					{
						switch ((AdxItemType) searchWindow.ItemType)
						{
							case AdxItemType.OlNavigationPane:
							case AdxItemType.OlTodoBar:
								// For host version 12, a navigation pane or to-do bar 50 pixels
								// wide or less counts as hidden, so a minimized bar reports as
								// Unvisible.
								bool IsMinimizedNavigationBar = (r.Right - r.Left) <= 50;
								IsZeroRect = IsZeroRect || IsMinimizedNavigationBar;
								break;
						}
					}
				}
				else
					IsZeroRect = true;
				// Visible requires a non-empty rectangle and both the window and its host to be
				// visible.
				if (!IsZeroRect && WindowsAPI.IsWindowVisible(searchWindow.WindowHandle) && 
					WindowsAPI.IsWindowVisible(searchWindow.HostHandle))
					visibleState = VisibleState.Visible;
				else
					visibleState = VisibleState.Unvisible;

				// A message is sent only when the state changes, and the stored state changes only
				// when the receiver replies 0; any other reply makes the same message go out again
				// next tick.
				if (searchWindow.VisibleState != (int) visibleState)
				{
					switch (visibleState)
					{
						case VisibleState.Visible:
							IntPtr retVal = WindowsAPI.SendMessage(receiverHandle, Globals.msgSearchWindowEngineShow,
								searchWindow.HostHandle, (IntPtr) searchWindow.ItemType);
							if ((int)retVal == 0)
							{
								SendShow = true;
								searchWindow.VisibleState =	(int) visibleState;
							}
							break;
						case VisibleState.Unvisible:
							// A hide is reported only after a show; a window still at -1 that is
							// not visible stays at -1, so lookups and FindCount continue.
							if (oldState == VisibleState.Visible)
							{
								retVal = WindowsAPI.SendMessage(receiverHandle, Globals.msgSearchWindowEngineHide,
									searchWindow.HostHandle, (IntPtr) searchWindow.ItemType);
								if ((int)retVal == 0)
								{
									SendHide = true;
									searchWindow.VisibleState =	(int) visibleState;
								}
							}
							break;
						default:
							break;
					}
				}
			}
		}

		internal void AddWindowForVisibilityControl(SearchWindow searchWindow)
		{
			// A new SearchWindow is built from the caller's settings with no handle, FindCount 0
			// and state -1, so its first tick does a lookup and the caller's object is never
			// changed by the engine.
			SearchWindow window = new SearchWindow();
			window.HostHandle = searchWindow.HostHandle;
			window.WindowHandle = IntPtr.Zero;
			window.FindCount = 0;
			window.ItemType = searchWindow.ItemType;
			window.HostVersion = searchWindow.HostVersion;
			window.VisibleState = -1;
			window.ClearWindowListIfNoOrUnvisibleHostWindow = searchWindow.ClearWindowListIfNoOrUnvisibleHostWindow;
			window.ClearWindowListIfSendHide = searchWindow.ClearWindowListIfSendHide;
			window.ClearWindowListIfSendShow = searchWindow.ClearWindowListIfSendShow;
			lock (windowForVisibilityControlList)
			{
				windowForVisibilityControlList.Add(window);
			}
		}

		internal void AddWindowForResizeControl(WindowControl resizeWindowControl)
		{
			// Only WindowHandle and ReceiverHandle are copied into the new entry.
			WindowControl window = new WindowControl();
			window.WindowHandle = resizeWindowControl.WindowHandle;
			window.ReceiverHandle = resizeWindowControl.ReceiverHandle;
			lock (windowForResizeControlList)
			{
				windowForResizeControlList.Add(window);
			}
		}

		internal void DeleteByHostHandle(IntPtr HostHandle)
		{

			lock (watchObjects)
			{
				// After RemoveAt, i is stepped back so the item moved into that slot is checked;
				// every matching entry is removed, not just the first.
				for (int i = 0; (0 <= i) && (i < watchObjects.Count); i++)
					if ((watchObjects[i] is HostHandleWatchObject) &&
						(((HostHandleWatchObject) watchObjects[i]).HostHandle == HostHandle))
					{
						((WatchObject) watchObjects[i]).Dispose();
						watchObjects.RemoveAt(i);
						i--;
					}
			}

			// The same removal by host handle is repeated on each of the three window lists, each
			// under its own lock.
			lock (windowForVisibilityControlList)
			{
				for (int i = 0; (0 <= i) && (i < windowForVisibilityControlList.Count); i++)
					if (((SearchWindow) windowForVisibilityControlList[i]).HostHandle == HostHandle)
					{
						windowForVisibilityControlList.RemoveAt(i);
						i--;
					}
			}

			lock (windowForResizeControlList)
			{
				for (int i = 0; (0 <= i) && (i < windowForResizeControlList.Count); i++)
					if (((WindowControl) windowForResizeControlList[i]).HostHandle == HostHandle)
					{
						windowForResizeControlList.RemoveAt(i);
						i--;
					}
			}

			lock (windowForHideControlList)
			{
				for (int i = 0; (0 <= i) && (i < windowForHideControlList.Count); i++)
					if (((WindowControl) windowForHideControlList[i]).HostHandle == HostHandle)
					{
						windowForHideControlList.RemoveAt(i);
						i--;
					}
			}
		}
	}
}
