// Stands in for Word (Word Application, Documents/Document, Windows/Window, Templates/Template,
// Words) as the add-in modules reach it: members by name and the ApplicationEvents4 connection point.
using System;
using System.Collections;
using ObroVik.VSTO;

namespace OfficeHost
{
	public class WordApplication : EventSource
	{
		private string version;
		private Documents documents;
		private WordWindows windows = new WordWindows();
		private Templates templates = new Templates();
		private Template normalTemplate;
		private COMAddIns comAddIns = new COMAddIns();
		private bool showWindowsInTaskbar = true;
		internal WordWindow activeWindow;

		public WordApplication(string version) : base(typeof(IWordApplicationEvents4))
		{
			this.version = version;
			documents = new Documents(this);
			normalTemplate = templates.Add("Normal.dotm");
		}

		public string Name { get { return "Microsoft Word"; } }
		public string Version { get { return version; } }
		public Documents Documents { get { return documents; } }
		public WordWindows Windows { get { return windows; } }
		public Templates Templates { get { return templates; } }
		public Template NormalTemplate { get { return normalTemplate; } }
		public COMAddIns COMAddIns { get { return comAddIns; } }
		public bool ShowWindowsInTaskbar { get { return showWindowsInTaskbar; } set { showWindowsInTaskbar = value; } }

		/// <summary>
		/// Word's bars live in the customization context, here the Normal template.
		/// </summary>
		public CommandBars CommandBars { get { return normalTemplate.CommandBars; } }

		public WordWindow ActiveWindow
		{
			get
			{
				if (activeWindow == null)
					throw new System.Runtime.InteropServices.COMException("This command is not available because no document is open.");
				return activeWindow;
			}
		}

		public Document ActiveDocument { get { return ActiveWindow.Document; } }

		/// <summary>
		/// Copies a command bar (object 2, wdOrganizerObjectCommandBars) from one template to another.
		/// </summary>
		public void OrganizerCopy(string source, string destination, string name, object obj)
		{
			CommandBars from = templates.Find(source).CommandBars;
			ICommandBar bar = from[name];
			templates.Find(destination).CommandBars.Add(bar.Name, bar.Position, Type.Missing, false);
		}

		public void OrganizerDelete(string source, string name, object obj)
		{
			templates.Find(source).CommandBars[name].Delete();
		}

		internal void Raise(Action<IWordApplicationEvents4> call)
		{
			foreach (IWordApplicationEvents4 sink in Sinks(typeof(IWordApplicationEvents4)))
				call(sink);
		}

		public void Quit()
		{
			Raise(delegate(IWordApplicationEvents4 sink) { sink.Quit(); });
		}
	}

	public class Documents
	{
		private WordApplication application;
		private ArrayList list = new ArrayList();

		public Documents(WordApplication application)
		{
			this.application = application;
		}

		public int Count { get { return list.Count; } }

		public Document Item(object index)
		{
			return (Document)list[Convert.ToInt32(index) - 1];
		}

		/// <summary>
		/// A new empty document in a new window: NewDocument, then WindowActivate.
		/// </summary>
		public Document Add()
		{
			Document doc = Create("Document" + (list.Count + 1), string.Empty);
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.NewDocument(doc); });
			doc.ActiveWindow.Activate();
			return doc;
		}

		/// <summary>
		/// An existing document opens in a new window: DocumentOpen, then WindowActivate.
		/// </summary>
		public Document Open(string fullName, string text)
		{
			Document doc = Create(fullName, text);
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.DocumentOpen(doc); });
			doc.ActiveWindow.Activate();
			return doc;
		}

		internal Document Create(string fullName, string text)
		{
			Document doc = new Document(application, fullName, text);
			list.Add(doc);
			application.Windows.Append(doc.ActiveWindow);
			return doc;
		}

		internal void Remove(Document doc)
		{
			list.Remove(doc);
		}
	}

	public class Document
	{
		private WordApplication application;
		private string fullName;
		private string text;
		private DocumentProperties customDocumentProperties = new DocumentProperties();
		private CommandBars commandBars;
		private WordWindow window;
		private bool saved = true;

		public Document(WordApplication application, string fullName, string text)
		{
			this.application = application;
			this.fullName = fullName;
			this.text = text;
			this.commandBars = application.CommandBars;
			this.window = new WordWindow(application, this);
		}

		public WordApplication Application { get { return application; } }
		public string FullName { get { return fullName; } }
		public string Name { get { return System.IO.Path.GetFileName(fullName); } }
		public DocumentProperties CustomDocumentProperties { get { return customDocumentProperties; } }
		public Words Words { get { return new Words(text); } }
		public CommandBars CommandBars { get { return commandBars; } }
		public WordWindow ActiveWindow { get { return window; } }
		public bool Saved { get { return saved; } set { saved = value; } }

		/// <summary>
		/// DocumentBeforeClose, then (unless cancelled) the window goes and DocumentChange follows.
		/// </summary>
		public bool Close()
		{
			bool cancel = false;
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.DocumentBeforeClose(this, ref cancel); });
			if (cancel)
				return false;
			application.Documents.Remove(this);
			application.Windows.Remove(window);
			if (application.activeWindow == window)
				application.activeWindow = application.Windows.Count > 0 ? application.Windows.Item(1) : null;
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.DocumentChange(); });
			return true;
		}

		public bool Save()
		{
			bool saveAsUI = false;
			bool cancel = false;
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.DocumentBeforeSave(this, ref saveAsUI, ref cancel); });
			if (!cancel)
				saved = true;
			return !cancel;
		}
	}

	public class Words
	{
		private int count;

		/// <summary>
		/// An empty document still counts one word (its final paragraph mark).
		/// </summary>
		public Words(string text)
		{
			count = text.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
			if (count == 0)
				count = 1;
		}

		public int Count { get { return count; } }
	}

	public class WordWindow
	{
		private WordApplication application;
		private Document document;

		public WordWindow(WordApplication application, Document document)
		{
			this.application = application;
			this.document = document;
		}

		public Document Document { get { return document; } }
		public string Caption { get { return document.Name; } }

		/// <summary>
		/// WindowDeactivate for the window left, WindowActivate for this one.
		/// </summary>
		public void Activate()
		{
			WordWindow old = application.activeWindow;
			if (old != null && old != this)
				application.Raise(delegate(IWordApplicationEvents4 sink) { sink.WindowDeactivate(old.Document, old); });
			application.activeWindow = this;
			application.Raise(delegate(IWordApplicationEvents4 sink) { sink.WindowActivate(document, this); });
		}
	}

	public class WordWindows
	{
		private ArrayList list = new ArrayList();

		public int Count { get { return list.Count; } }

		public WordWindow Item(object index)
		{
			return (WordWindow)list[Convert.ToInt32(index) - 1];
		}

		internal void Append(WordWindow window)
		{
			list.Add(window);
		}

		internal void Remove(WordWindow window)
		{
			list.Remove(window);
		}
	}

	public class Templates
	{
		private ArrayList list = new ArrayList();

		public int Count { get { return list.Count; } }

		public Template Item(object index)
		{
			return (Template)list[Convert.ToInt32(index) - 1];
		}

		internal Template Add(string fullName)
		{
			Template t = new Template(fullName);
			list.Add(t);
			return t;
		}

		internal Template Find(string fullName)
		{
			foreach (Template t in list)
				if (t.FullName == fullName)
					return t;
			throw new System.Runtime.InteropServices.COMException("The template '" + fullName + "' isn't loaded.");
		}
	}

	public class Template
	{
		private string fullName;
		private bool saved = true;
		private CommandBars commandBars = new CommandBars();

		public Template(string fullName)
		{
			this.fullName = fullName;
		}

		public string FullName { get { return fullName; } }
		public bool Saved { get { return saved; } set { saved = value; } }
		public CommandBars CommandBars { get { return commandBars; } }
	}
}
