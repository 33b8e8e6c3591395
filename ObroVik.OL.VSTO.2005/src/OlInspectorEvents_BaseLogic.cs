/*
 * Connects one Outlook inspector to an event sink through a COM connection point and passes its
 * Activate and Close events to the forms manager reached through the owning inspectors sink.
 * ConnectTo must run first: it stores the inspector and its window handle, advises the sink with
 * the connection point that GetGUID names, and records the full name of the active explorer's
 * current folder. DoInspectorClose undoes this in order: it notifies the forms manager, removes
 * this object from the owner's InspectorList, unadvises and releases the COM objects, then
 * disposes. The emulate window is either reused from under the inspector window or created and
 * owned here, and only an owned one is destroyed on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
    /// <summary>
    /// Represents the base logic which provides an interface for handling inspector events.
    /// </summary>
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public abstract class OlInspectorEvents_BaseLogic: IDisposable
    {
        // Every connection point has one and only one CLSID.
        // The CLSID is the IID of the read event interface.
        // The CLSID and IID are passed as an identifier in order 
        // to identify the connectable object.
		protected abstract string GetGUID();

		/// <summary>
		/// Guards Dispose so the emulate window and COM objects are released at most once, even
		/// though a finalizer in each subclass also calls Dispose.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Set by ConnectTo; released and set to null by RemoveConnection, so a later Dispose does
		/// not release it a second time.
		/// </summary>
		internal IOlInspector inspectorObj = null;
        protected int itemClass = 0;
        private IntPtr inspectorWindowHandle = IntPtr.Zero;
        internal IntPtr emulateWindowHandle = IntPtr.Zero;
        internal IntPtr windowHandle = IntPtr.Zero;

		/// <summary>
		/// Non-null only when DoEmulateWindowHandle created the window; a reused window leaves this
		/// null, so Dispose and DeleteEmulateWindow never destroy a window they did not create.
		/// </summary>
		private ObdelixWMIEmulateWindow emulateWindow = null;

		internal OlInspectorsEvents_SinkHelper Owner
		{
			get
			{
				return owner;
			}
		}

		internal ADXOlFormsManager FormsManager
		{
			get
			{
				// Returns null when there is no owning inspectors sink; otherwise returns that
				// sink's own Owner.
				if (Owner == null)
					return null;
				else
					return owner.Owner;

			}
		}

		internal IntPtr InspectorWindowHandle
		{
			get
			{
				return inspectorWindowHandle;
			}
		}

		internal void SetInspectorWindowHandle(IntPtr inspectorWindowHandle)
		{
            this.inspectorWindowHandle = inspectorWindowHandle;
		}

		internal void DeleteEmulateWindow()
		{
			// Clears the stored handle even for a reused window, but only disposes a window this
			// object created.
			emulateWindowHandle = IntPtr.Zero;
			if (emulateWindow != null)
			{
				emulateWindow.Dispose();
				emulateWindow = null;
			}
		}

		/// <summary>
		/// Reuses an emulate window found under the inspector window; otherwise creates one and
		/// sets WasCreatObdelixWMIEmulateWindow, so the caller knows this object now owns it.
		/// </summary>
		internal void DoEmulateWindowHandle(ref IntPtr EmulateWindowHandle, ref bool WasCreatObdelixWMIEmulateWindow)
		{
			WasCreatObdelixWMIEmulateWindow = false;
			IntPtr emulateWindowHandle = Utils.FindEmulateWindow(inspectorWindowHandle, Globals.AdxWMIEmulateWindowCaption, String.Empty, windowHandle);
			// Any positive handle counts as found; zero or a negative value falls through to
			// creating a new window under windowHandle.
			if ((int)emulateWindowHandle > 0)
				this.emulateWindowHandle = emulateWindowHandle;
			else
			{
				emulateWindow = new ObdelixWMIEmulateWindow(windowHandle);
				this.emulateWindowHandle = emulateWindow.Handle;
				WasCreatObdelixWMIEmulateWindow = true;
			}
			EmulateWindowHandle = this.emulateWindowHandle;
		}

		protected OlInspectorsEvents_SinkHelper owner;

		/// <summary>
		/// Both the connection point and the cookie are set by Advise in ConnectTo; a zero cookie
		/// means not connected.
		/// </summary>
		UCOMIConnectionPoint m_oConnectionPoint;
		int m_Cookie;

	    private string folderName;

		internal string FolderName
		{
			get
			{
				return folderName;
			}
		}

		public OlInspectorEvents_BaseLogic(OlInspectorsEvents_SinkHelper owner, int itemClass) :
			base()
		{
			m_oConnectionPoint = null;
			m_Cookie = 0;
			this.owner = owner;
			this.itemClass = itemClass;
		}
		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				m_Cookie = 0;
                if (emulateWindow != null)
				{
					// For an owned emulate window, first sends msgDeleteEmulateWindow with its
					// handle to the receiver windows found under the desktop by caption and class,
					// then disposes the window.
					Utils.SendMessageFindWindows(WindowsAPI.GetDesktopWindow(), 
						Globals.ADXOlReceiverWindowCaption, Globals.WindowClassName, Globals.msgDeleteEmulateWindow,
					emulateWindowHandle, IntPtr.Zero);
					emulateWindow.Dispose();
					emulateWindow = null;
				}
				if (inspectorObj != null)
					Marshal.ReleaseComObject(inspectorObj);
				if (m_oConnectionPoint != null)
					Marshal.ReleaseComObject(m_oConnectionPoint);
			}
			GC.SuppressFinalize(this);
		}

		internal bool ConnectTo(object inspector, IntPtr InspectorWindowHandle)
		{
			// A non-zero cookie means this sink is already advised, so a second connect is refused
			// and returns false.
			if (m_Cookie != 0)
				return false;
			try
			{
				// If the object does not implement IOlInspector, inspectorObj is null and nothing
				// is advised, so the method returns false.
				inspectorObj = inspector as IOlInspector;
				inspectorWindowHandle = InspectorWindowHandle;
				if (OutlookUtils.IsWordMailInspector(inspector))
				{
				}
				if (inspectorObj != null)
				{
					Guid IID_Event = new Guid(GetGUID());
					System.Runtime.InteropServices.UCOMIConnectionPointContainer container =
						(System.Runtime.InteropServices.UCOMIConnectionPointContainer) inspector;
					container.FindConnectionPoint(ref IID_Event, out m_oConnectionPoint);
					if (m_oConnectionPoint != null)
					{
						m_oConnectionPoint.Advise(this, out m_Cookie);
						object olExplorer = null;
						object CurrentFolder = null;
						try
						{
							// The folder name is captured once, at connect time, from whichever
							// explorer is active then; FolderName does not follow later folder
							// changes.
							olExplorer = Owner.Owner.OutlookApplication.GetType().InvokeMember("ActiveExplorer", 
								System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetProperty,
								null, Owner.Owner.OutlookApplication, null);
							if (olExplorer != null)
							{
								CurrentFolder = OutlookUtils.GetCurrentFolder(olExplorer);
								folderName = OutlookUtils.GetFullFolderName(CurrentFolder);
							}
						}
						finally
						{
							// The explorer and folder are released here whether or not reading the
							// name threw; only the cookie decides the result.
							if (olExplorer != null)
								Marshal.ReleaseComObject(olExplorer);
							if (CurrentFolder != null)
								Marshal.ReleaseComObject(CurrentFolder);
						}
					}
					container = null;
				}
			}
			catch
			{
				return false;
			}
			// Advise returns a positive cookie on success, so success is judged by the cookie and
			// not by reaching this line.
			return m_Cookie > 0;
		}

		internal void RemoveConnection()
		{
			try
			{
				// Unadvise is only tried for a live connection; any COM failure is swallowed and
				// the fields are still reset in finally, so this method can be called more than
				// once.
				if (m_Cookie != 0 && m_oConnectionPoint != null)
				{
					m_oConnectionPoint.Unadvise(m_Cookie);
					Marshal.ReleaseComObject(m_oConnectionPoint);
					Marshal.ReleaseComObject(inspectorObj);
				}
			}
			catch
			{
			}
			finally
			{
				m_Cookie = 0;
				inspectorObj = null;
				m_oConnectionPoint = null;
			}
		}

		internal void DoInspectorActivate()
		{
			// The arguments object is disposed as soon as the forms manager has handled the
			// activation.
			using (ADXOlInspectorArguments OBDELIXOlArguments = new ADXOlInspectorArguments(Owner.Owner, inspectorObj,
					   InspectorWindowHandle, ADXOlCodeContext.InspectorActivate))
			{
				FormsManager.DoInspectorActivate(OBDELIXOlArguments);
			}
		}

		internal void DoInspectorClose()
		{
			// A Close event is ignored while the inspector window is still visible; the teardown
			// below only runs once it is hidden.
			if (WindowsAPI.IsWindowVisible(InspectorWindowHandle))
				return;
			// An index of -1 means this sink was already removed, so a second Close does nothing.
			int index = Owner.InspectorList.IndexOf(this);
			if (index >= 0)
			{
				// The forms manager is notified before RemoveConnection, because the arguments
				// need inspectorObj, which RemoveConnection releases and clears.
				using (ADXOlInspectorArguments OBDELIXOlArguments = new ADXOlInspectorArguments(Owner.Owner, inspectorObj,
						   InspectorWindowHandle, ADXOlCodeContext.InspectorClose))
				{
					FormsManager.DoInspectorClose(OBDELIXOlArguments);
				}
				Owner.InspectorList.RemoveAt(index);
				RemoveConnection();
				// Dispose runs after RemoveConnection has nulled inspectorObj and the connection
				// point, so it only has the emulate window left to clean up.
				Dispose();
			}
		}
	}
}
