// Stands in for InfoPath (InfoPath Application, its Events object, Windows/Window, XDocuments/
// XDocument) as the add-in modules reach it: members by name and the events connection point.
using System;
using System.Collections;
using ObroVik.VSTO;

namespace OfficeHost
{
	public class InfoPathApplication
	{
		private string version;
		private InfoPathEvents events = new InfoPathEvents();
		private InfoPathWindows windows = new InfoPathWindows();
		private COMAddIns comAddIns = new COMAddIns();
		internal InfoPathWindow activeWindow;
		internal CommandBars commandBars = new CommandBars();

		public InfoPathApplication(string version)
		{
			this.version = version;
		}

		public string Name { get { return "Microsoft Office InfoPath"; } }
		public string Version { get { return version; } }
		public InfoPathEvents Events { get { return events; } }
		public InfoPathWindows Windows { get { return windows; } }
		public COMAddIns COMAddIns { get { return comAddIns; } }
		public InfoPathWindow ActiveWindow { get { return activeWindow; } }

		internal void Raise(Action<IInfoPathApplicationEvents> call)
		{
			foreach (IInfoPathApplicationEvents sink in events.Sinks(typeof(IInfoPathApplicationEvents)))
				call(sink);
		}

		/// <summary>
		/// A form opens (a new one, or an existing one) in a new window, which is then activated.
		/// </summary>
		public XDocument OpenForm(string uri, bool isNew)
		{
			XDocument doc = new XDocument(uri);
			InfoPathWindow window = new InfoPathWindow(this, doc);
			windows.Append(window);
			InfoPathWindow old = activeWindow;
			if (old != null)
				Raise(delegate(IInfoPathApplicationEvents sink) { sink.WindowDeactivate(old.XDocument, old); });
			activeWindow = window;
			if (isNew)
				Raise(delegate(IInfoPathApplicationEvents sink) { sink.NewXDocument(doc); });
			else
				Raise(delegate(IInfoPathApplicationEvents sink) { sink.XDocumentOpen(doc); });
			Raise(delegate(IInfoPathApplicationEvents sink) { sink.WindowActivate(doc, window); });
			return doc;
		}

		public void Quit()
		{
			Raise(delegate(IInfoPathApplicationEvents sink) { sink.Quit(); });
		}
	}

	public class InfoPathEvents : EventSource
	{
		public InfoPathEvents() : base(typeof(IInfoPathApplicationEvents))
		{
		}
	}

	/// <summary>
	/// Item as a method (the base) and as an indexed property (the derived class), since the
	/// modules ask for it both ways.
	/// </summary>
	public class InfoPathWindowList
	{
		protected ArrayList list = new ArrayList();

		public int Count { get { return list.Count; } }

		public InfoPathWindow Item(object index)
		{
			return (InfoPathWindow)list[Convert.ToInt32(index)];
		}
	}

	/// <summary>
	/// InfoPath's Windows collection counts from 0.
	/// </summary>
	public class InfoPathWindows : InfoPathWindowList
	{
		public InfoPathWindow this[object index]
		{
			get { return (InfoPathWindow)list[Convert.ToInt32(index)]; }
		}

		internal void Append(InfoPathWindow window)
		{
			list.Add(window);
		}

		internal void Remove(InfoPathWindow window)
		{
			list.Remove(window);
		}
	}

	public class InfoPathWindow
	{
		private InfoPathApplication application;
		private XDocument document;

		public InfoPathWindow(InfoPathApplication application, XDocument document)
		{
			this.application = application;
			this.document = document;
		}

		public XDocument XDocument { get { return document; } }
		/// <summary>
		/// The user's toolbars are the same in every form window.
		/// </summary>
		public CommandBars CommandBars { get { return application.commandBars; } }

		/// <summary>
		/// WindowDeactivate for the window left, WindowActivate for this one.
		/// </summary>
		public void Activate()
		{
			InfoPathWindow old = application.activeWindow;
			if (old != null && old != this)
				application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.WindowDeactivate(old.XDocument, old); });
			application.activeWindow = this;
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.WindowActivate(document, this); });
		}

		public void Resize()
		{
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.WindowSize(document, this); });
		}

		public bool Print()
		{
			bool cancel = false;
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.XDocumentBeforePrint(document, ref cancel); });
			return !cancel;
		}

		public bool Save()
		{
			bool cancel = false;
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.XDocumentBeforeSave(document, ref cancel); });
			return !cancel;
		}

		/// <summary>
		/// XDocumentBeforeClose, then (unless cancelled) the window goes and XDocumentChange follows.
		/// </summary>
		public bool Close()
		{
			bool cancel = false;
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.XDocumentBeforeClose(document, ref cancel); });
			if (cancel)
				return false;
			application.Windows.Remove(this);
			if (application.activeWindow == this)
				application.activeWindow = application.Windows.Count > 0 ? application.Windows[0] : null;
			application.Raise(delegate(IInfoPathApplicationEvents sink) { sink.XDocumentChange(); });
			return true;
		}
	}

	public class XDocument
	{
		private string uri;

		public XDocument(string uri)
		{
			this.uri = uri;
		}

		public string URI { get { return uri; } }
	}
}
