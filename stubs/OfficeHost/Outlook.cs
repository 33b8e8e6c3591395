// Stands in for Outlook (Outlook Application, NameSpace, MAPIFolder, Explorers/Explorer,
// Inspectors/Inspector, items, Reminders, PropertyPages) as the add-in modules reach it: members
// by name, the interfaces the code tests with QueryInterface, and the event connection points.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ObroVik.OL;
using ObroVik.VSTO;

namespace OfficeHost
{
	/// <summary>
	/// The Outlook Explorer interface (_Explorer); the modules test a window for it.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00063003-0000-0000-C000-000000000046")]
	public interface _Explorer
	{
	}

	/// <summary>
	/// The Outlook folder interface (MAPIFolder); the modules walk a folder's parents while it holds.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00063006-0000-0000-C000-000000000046")]
	public interface _MAPIFolder
	{
	}

	/// <summary>
	/// Outlook answers GetNamespace both as a method and, through IDispatch, as a property taking the
	/// namespace type, which the forms manager asks for.
	/// </summary>
	public abstract class OutlookDispatch : EventSource
	{
		protected OutlookDispatch(Type eventsInterface) : base(eventsInterface)
		{
		}

		[System.Runtime.CompilerServices.IndexerName("GetNamespace")]
		public NameSpace this[string type]
		{
			get { return ((OutlookApplication)this).GetNamespace(type); }
		}
	}

	public class OutlookApplication : OutlookDispatch
	{
		private Explorers explorers;
		private Inspectors inspectors;
		private NameSpace session;
		private Reminders reminders = new Reminders();
		private COMAddIns comAddIns = new COMAddIns();
		private string version;
		internal object activeWindow;
		internal Explorer activeExplorer;
		internal Inspector activeInspector;

		public OutlookApplication(string version) : base(typeof(IOutlookApplicationEvents_11))
		{
			this.version = version;
			explorers = new Explorers(this);
			inspectors = new Inspectors(this);
			session = new NameSpace(this);
		}

		public string Name { get { return "Outlook"; } }
		public string Version { get { return version; } }
		public Explorers Explorers { get { return explorers; } }
		public Inspectors Inspectors { get { return inspectors; } }
		public Reminders Reminders { get { return reminders; } }
		public COMAddIns COMAddIns { get { return comAddIns; } }
		public NameSpace Session { get { return session; } }

		public NameSpace GetNamespace(string type)
		{
			return session;
		}

		/// <summary>
		/// The topmost explorer, whether or not an inspector is in front of it.
		/// </summary>
		public object ActiveExplorer()
		{
			return activeExplorer;
		}

		public object ActiveInspector()
		{
			return activeInspector;
		}

		/// <summary>
		/// A window closed: the topmost of the others comes to the front.
		/// </summary>
		internal void WindowClosed(object window)
		{
			if (activeExplorer == window)
				activeExplorer = explorers.Count > 0 ? explorers[explorers.Count] : null;
			if (activeInspector == window)
				activeInspector = inspectors.Count > 0 ? inspectors.Item(inspectors.Count) : null;
			if (activeWindow == window)
				activeWindow = activeInspector != null ? (object)activeInspector : activeExplorer;
		}

		public object ActiveWindow()
		{
			return activeWindow;
		}

		/// <summary>
		/// The user sends an item; a handler may cancel the send.
		/// </summary>
		public bool Send(OutlookItem item)
		{
			bool cancel = false;
			foreach (IOutlookApplicationEvents_11 sink in Sinks(typeof(IOutlookApplicationEvents_11)))
				sink.ItemSend(item, ref cancel);
			return !cancel;
		}

		public void ReceiveMail(string entryId)
		{
			foreach (IOutlookApplicationEvents_11 sink in Sinks(typeof(IOutlookApplicationEvents_11)))
			{
				sink.NewMail();
				sink.NewMailEx(entryId);
			}
		}

		/// <summary>
		/// The user opens Tools | Options: add-ins add their pages.
		/// </summary>
		public PropertyPages ShowOptions()
		{
			PropertyPages pages = new PropertyPages();
			foreach (IOutlookApplicationEvents_11 sink in Sinks(typeof(IOutlookApplicationEvents_11)))
				sink.OptionsPagesAdd(pages);
			return pages;
		}

		public void Quit()
		{
			foreach (IOutlookApplicationEvents_11 sink in Sinks(typeof(IOutlookApplicationEvents_11)))
				sink.Quit();
		}
	}

	public partial class NameSpace : EventSource
	{
		private OutlookApplication application;
		private MAPIFolder root;
		private Folders rootFolders;
		private Hashtable defaultFolders = new Hashtable();

		/// <summary>
		/// One store with the default folders (olFolder… number, name, default item type).
		/// </summary>
		public NameSpace(OutlookApplication application) : base(typeof(INameSpaceEvents))
		{
			this.application = application;
			root = new MAPIFolder(application, this, "Personal Folders", 0);
			rootFolders = new Folders(application, this);
			rootFolders.Append(root);
			AddDefault(3, "Deleted Items", 0);
			AddDefault(4, "Outbox", 0);
			AddDefault(5, "Sent Items", 0);
			AddDefault(6, "Inbox", 0);
			AddDefault(9, "Calendar", 1);
			AddDefault(10, "Contacts", 2);
			AddDefault(11, "Journal", 4);
			AddDefault(12, "Notes", 5);
			AddDefault(13, "Tasks", 3);
			AddDefault(16, "Drafts", 0);
		}

		private void AddDefault(int id, string name, int itemType)
		{
			defaultFolders[id] = root.Folders.Add(name, itemType);
		}

		public OutlookApplication Application { get { return application; } }
		public Folders Folders { get { return rootFolders; } }

		public MAPIFolder GetDefaultFolder(int folderType)
		{
			return (MAPIFolder)defaultFolders[folderType];
		}

		/// <summary>
		/// The user opens the properties of a folder: add-ins add their pages.
		/// </summary>
		public PropertyPages ShowFolderProperties(MAPIFolder folder)
		{
			PropertyPages pages = new PropertyPages();
			foreach (INameSpaceEvents sink in Sinks(typeof(INameSpaceEvents)))
				sink.OptionsPagesAdd(pages, folder);
			return pages;
		}
	}

	public partial class MAPIFolder : _MAPIFolder
	{
		private OutlookApplication application;
		private object parent;
		private string name;
		private int defaultItemType;
		private Folders folders;
		private ArrayList items = new ArrayList();

		public MAPIFolder(OutlookApplication application, object parent, string name, int defaultItemType)
		{
			this.application = application;
			this.parent = parent;
			this.name = name;
			this.defaultItemType = defaultItemType;
			folders = new Folders(application, this);
		}

		public OutlookApplication Application { get { return application; } }
		public string Name { get { return name; } }
		public object Parent { get { return parent; } }
		public int DefaultItemType { get { return defaultItemType; } }
		public Folders Folders { get { return folders; } }
		public ArrayList Items { get { return items; } }

		/// <summary>
		/// A new explorer showing this folder.
		/// </summary>
		public Explorer GetExplorer(object displayMode)
		{
			return application.Explorers.Add(this, displayMode);
		}
	}

	public class Folders
	{
		private OutlookApplication application;
		private object parent;
		private ArrayList list = new ArrayList();

		public Folders(OutlookApplication application, object parent)
		{
			this.application = application;
			this.parent = parent;
		}

		public int Count { get { return list.Count; } }
		public object Parent { get { return parent; } }

		public MAPIFolder Item(object index)
		{
			if (index is string)
			{
				foreach (MAPIFolder folder in list)
					if (folder.Name == (string)index)
						return folder;
				return null;
			}
			return (MAPIFolder)list[Convert.ToInt32(index) - 1];
		}

		public MAPIFolder Add(string name, object type)
		{
			MAPIFolder folder = new MAPIFolder(application, parent, name, Convert.ToInt32(type));
			list.Add(folder);
			return folder;
		}

		internal void Append(MAPIFolder folder)
		{
			list.Add(folder);
		}
	}

	/// <summary>
	/// An Outlook item; Class is its olObjectClass number (olMail 43, olContact 40, …).
	/// </summary>
	public class OutlookItem
	{
		private OutlookApplication application;
		private MAPIFolder parent;
		private int itemClass;
		private string subject;
		private Inspector inspector;

		public OutlookItem(MAPIFolder parent, int itemClass, string subject)
		{
			this.application = parent.Application;
			this.parent = parent;
			this.itemClass = itemClass;
			this.subject = subject;
			parent.Items.Add(this);
		}

		public OutlookApplication Application { get { return application; } }
		public object Parent { get { return parent; } }
		public int Class { get { return itemClass; } }
		public string Subject { get { return subject; } set { subject = value; } }

		public Inspector GetInspector
		{
			get
			{
				if (inspector == null)
					inspector = new Inspector(application, this);
				return inspector;
			}
		}

		/// <summary>
		/// The item opens in its inspector window.
		/// </summary>
		public void Display()
		{
			application.Inspectors.Open(GetInspector);
		}
	}

	public class Explorers : EventSource
	{
		private OutlookApplication application;
		private ArrayList list = new ArrayList();

		public Explorers(OutlookApplication application) : base(typeof(IExplorersEvents))
		{
			this.application = application;
		}

		public int Count { get { return list.Count; } }

		// Outlook's Explorers.Item, which the forms manager reads as a property.
		public Explorer this[object index]
		{
			get { return (Explorer)list[Convert.ToInt32(index) - 1]; }
		}

		/// <summary>
		/// A new explorer window on a folder: NewExplorer is raised.
		/// </summary>
		public Explorer Add(object folder, object displayMode)
		{
			Explorer explorer = new Explorer(application, (MAPIFolder)folder);
			list.Add(explorer);
			foreach (IExplorersEvents sink in Sinks(typeof(IExplorersEvents)))
				sink.NewExplorer(explorer);
			return explorer;
		}

		internal void Remove(Explorer explorer)
		{
			list.Remove(explorer);
		}
	}

	public class Explorer : EventSource, _Explorer
	{
		private OutlookApplication application;
		private MAPIFolder currentFolder;
		private CommandBars commandBars = new CommandBars();

		public Explorer(OutlookApplication application, MAPIFolder folder) : base(typeof(IExplorerEvents), typeof(IExplorerEvents_10))
		{
			this.application = application;
			this.currentFolder = folder;
		}

		public OutlookApplication Application { get { return application; } }
		public CommandBars CommandBars { get { return commandBars; } }
		public MAPIFolder CurrentFolder { get { return currentFolder; } }
		public string Caption { get { return currentFolder.Name + " - Microsoft Outlook"; } }

		public void Activate()
		{
			application.activeWindow = this;
			application.activeExplorer = this;
			foreach (IExplorerEvents_10 sink in Sinks(typeof(IExplorerEvents_10)))
				sink.Activate();
			foreach (IExplorerEvents sink in Sinks(typeof(IExplorerEvents)))
				sink.Activate();
		}

		/// <summary>
		/// The user picks another folder; a handler may cancel the switch.
		/// </summary>
		public bool SelectFolder(MAPIFolder folder)
		{
			bool cancel = false;
			foreach (IExplorerEvents_10 sink in Sinks(typeof(IExplorerEvents_10)))
				sink.BeforeFolderSwitch(folder, ref cancel);
			foreach (IExplorerEvents sink in Sinks(typeof(IExplorerEvents)))
				sink.BeforeFolderSwitch(folder, ref cancel);
			if (cancel)
				return false;
			currentFolder = folder;
			foreach (IExplorerEvents_10 sink in Sinks(typeof(IExplorerEvents_10)))
				sink.FolderSwitch();
			foreach (IExplorerEvents sink in Sinks(typeof(IExplorerEvents)))
				sink.FolderSwitch();
			return true;
		}

		public void Close()
		{
			foreach (IExplorerEvents_10 sink in Sinks(typeof(IExplorerEvents_10)))
				sink.Close();
			foreach (IExplorerEvents sink in Sinks(typeof(IExplorerEvents)))
				sink.Close();
			application.Explorers.Remove(this);
			application.WindowClosed(this);
		}
	}

	public class Inspectors : EventSource
	{
		private OutlookApplication application;
		private ArrayList list = new ArrayList();

		public Inspectors(OutlookApplication application) : base(typeof(IInspectorsEvents))
		{
			this.application = application;
		}

		public int Count { get { return list.Count; } }

		public Inspector Item(object index)
		{
			return (Inspector)list[Convert.ToInt32(index) - 1];
		}

		/// <summary>
		/// An inspector window opens: NewInspector is raised, then the window is activated.
		/// </summary>
		internal void Open(Inspector inspector)
		{
			if (list.Contains(inspector))
				return;
			list.Add(inspector);
			foreach (IInspectorsEvents sink in Sinks(typeof(IInspectorsEvents)))
				sink.NewInspector(inspector);
			inspector.Activate();
		}

		internal void Remove(Inspector inspector)
		{
			list.Remove(inspector);
		}
	}

	public class Inspector : EventSource, ObroVik.VSTO.IOlInspector, ObroVik.OL.IOlInspector
	{
		private OutlookApplication application;
		private OutlookItem currentItem;
		private CommandBars commandBars = new CommandBars();

		public Inspector(OutlookApplication application, OutlookItem item) : base(typeof(IInspectorEvents), typeof(IInspectorEvents_10))
		{
			this.application = application;
			this.currentItem = item;
		}

		public OutlookApplication Application { get { return application; } }
		public ICommandBars CommandBars { get { return commandBars; } }
		object ObroVik.OL.IOlInspector.CommandBars { get { return commandBars; } }
		public OutlookItem CurrentItem { get { return currentItem; } }
		public string Caption { get { return currentItem.Subject; } }

		public void Activate()
		{
			application.activeWindow = this;
			application.activeInspector = this;
			foreach (IInspectorEvents_10 sink in Sinks(typeof(IInspectorEvents_10)))
				sink.Activate();
			foreach (IInspectorEvents sink in Sinks(typeof(IInspectorEvents)))
				sink.Activate();
		}

		public void Close(object saveMode)
		{
			foreach (IInspectorEvents_10 sink in Sinks(typeof(IInspectorEvents_10)))
				sink.Close();
			foreach (IInspectorEvents sink in Sinks(typeof(IInspectorEvents)))
				sink.Close();
			application.Inspectors.Remove(this);
			application.WindowClosed(this);
		}
	}

	public class Reminders : EventSource
	{
		private ArrayList list = new ArrayList();

		public Reminders() : base(typeof(IRemindersEvents))
		{
		}

		public int Count { get { return list.Count; } }

		/// <summary>
		/// A reminder comes due: BeforeReminderShow, then ReminderFire.
		/// </summary>
		public void Fire(object reminder)
		{
			bool cancel = false;
			foreach (IRemindersEvents sink in Sinks(typeof(IRemindersEvents)))
				sink.BeforeReminderShow(ref cancel);
			foreach (IRemindersEvents sink in Sinks(typeof(IRemindersEvents)))
				sink.ReminderFire(reminder);
		}
	}

	/// <summary>
	/// The pages of the Options or folder Properties dialog (PropertyPages).
	/// </summary>
	public class PropertyPages
	{
		private ArrayList pages = new ArrayList();
		private ArrayList titles = new ArrayList();

		public int Count { get { return pages.Count; } }

		public object Item(object index)
		{
			return pages[Convert.ToInt32(index) - 1];
		}

		public string Title(int index)
		{
			return (string)titles[index - 1];
		}

		public void Add(object page, object title)
		{
			pages.Add(page);
			titles.Add(Convert.ToString(title));
		}
	}
}
