using System;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
	#region add-in module
	/// <summary>
	/// An exception of the add-in. A handler that sets Handled keeps the module's error dialog away.
	/// </summary>
	[ComVisible(false)]
	public class ADXErrorEventArgs : EventArgs
	{
		private Exception exception;
		private bool handled = false;

		public ADXErrorEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception ADXError
		{
			get { return this.exception; }
		}

		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}

	/// <summary>
	/// A window message sent to the module's hidden window.
	/// </summary>
	[ComVisible(false)]
	public class ADXSendMessageEventArgs : EventArgs
	{
		private int message;
		private IntPtr wParam;
		private IntPtr lParam;

		public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
		{
			this.message = message;
			this.wParam = wParam;
			this.lParam = lParam;
		}

		public int Message
		{
			get { return this.message; }
		}

		public IntPtr WParam
		{
			get { return this.wParam; }
		}

		public IntPtr LParam
		{
			get { return this.lParam; }
		}
	}

	/// <summary>
	/// The base of the events a handler may cancel.
	/// </summary>
	[ComVisible(false)]
	public class ADXCancelEventArgs : EventArgs
	{
		private bool cancel;

		public ADXCancelEventArgs()
		{
		}

		public ADXCancelEventArgs(bool cancel)
		{
			this.cancel = cancel;
		}

		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
	#endregion

	#region host applications
	[ComVisible(false)]
	public class ADXHostActionEventArgs : ADXCancelEventArgs
	{
		public ADXHostActionEventArgs(bool cancel) : base(cancel)
		{
		}
	}

	/// <summary>
	/// An action on a host object (document, selection) that a handler may cancel.
	/// </summary>
	[ComVisible(false)]
	public class ADXHostBeforeActionEventArgs : ADXCancelEventArgs
	{
		private object hostObj;

		public ADXHostBeforeActionEventArgs(object hostObj, bool cancel) : base(cancel)
		{
			this.hostObj = hostObj;
		}

		public object HostObj
		{
			get { return this.hostObj; }
		}
	}

	[ComVisible(false)]
	public class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
	{
		private bool saveAsUI;

		public ADXHostBeforeSaveEventArgs(object hostObj, bool saveAsUI, bool cancel) : base(hostObj, cancel)
		{
			this.saveAsUI = saveAsUI;
		}

		public bool SaveAsUI
		{
			get { return this.saveAsUI; }
			set { this.saveAsUI = value; }
		}
	}

	/// <summary>
	/// An action on a host object whose handler reports whether it took care of it (Success).
	/// </summary>
	[ComVisible(false)]
	public class ADXHostAfterActionEventArgs : EventArgs
	{
		private object hostObj;
		private bool success;

		public ADXHostAfterActionEventArgs(object hostObj, bool success)
		{
			this.hostObj = hostObj;
			this.success = success;
		}

		public object HostObj
		{
			get { return this.hostObj; }
		}

		public bool Success
		{
			get { return this.success; }
			set { this.success = value; }
		}
	}
	#endregion

	#region Word
	[ComVisible(false)]
	public class ADXWordMailBeforeMergeEventArgs : ADXHostBeforeActionEventArgs
	{
		private long startRecord;
		private long endRecord;

		public ADXWordMailBeforeMergeEventArgs(object doc, long startRecord, long endRecord, bool cancel) : base(doc, cancel)
		{
			this.startRecord = startRecord;
			this.endRecord = endRecord;
		}

		public long StartRecord
		{
			get { return this.startRecord; }
		}

		public long EndRecord
		{
			get { return this.endRecord; }
		}
	}

	[ComVisible(false)]
	public class ADXWordMailMergeStateChangeEventArgs : EventArgs
	{
		private object doc;
		private int fromState;
		private int toState;
		private bool handled;

		public ADXWordMailMergeStateChangeEventArgs(object doc, int fromState, int toState, bool handled)
		{
			this.doc = doc;
			this.fromState = fromState;
			this.toState = toState;
			this.handled = handled;
		}

		public object Document
		{
			get { return this.doc; }
		}

		public int FromState
		{
			get { return this.fromState; }
			set { this.fromState = value; }
		}

		public int ToState
		{
			get { return this.toState; }
			set { this.toState = value; }
		}

		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}

	[ComVisible(false)]
	public class ADXWordXMLSelectionChangeEventArgs : EventArgs
	{
		private object selection;
		private object oldXMLNode;
		private object newXMLNode;
		private long reason;

		public ADXWordXMLSelectionChangeEventArgs(object selection, object oldXMLNode, object newXMLNode, long reason)
		{
			this.selection = selection;
			this.oldXMLNode = oldXMLNode;
			this.newXMLNode = newXMLNode;
			this.reason = reason;
		}

		public object Selection
		{
			get { return this.selection; }
		}

		public object OldXMLNode
		{
			get { return this.oldXMLNode; }
		}

		public object NewXMLNode
		{
			get { return this.newXMLNode; }
		}

		public long Reason
		{
			get { return this.reason; }
			set { this.reason = value; }
		}
	}

	[ComVisible(false)]
	public class ADXWordEPostageInsertExEventArgs : ADXHostBeforeActionEventArgs
	{
		private int cpDeliveryAddrStart;
		private int cpDeliveryAddrEnd;
		private int cpReturnAddrStart;
		private int cpReturnAddrEnd;
		private int xaWidth;
		private int yaHeight;
		private string printerName;
		private string paperFeed;
		private bool print;

		public ADXWordEPostageInsertExEventArgs(object doc, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string printerName, string paperFeed, bool print, bool cancel) : base(doc, cancel)
		{
			this.cpDeliveryAddrStart = cpDeliveryAddrStart;
			this.cpDeliveryAddrEnd = cpDeliveryAddrEnd;
			this.cpReturnAddrStart = cpReturnAddrStart;
			this.cpReturnAddrEnd = cpReturnAddrEnd;
			this.xaWidth = xaWidth;
			this.yaHeight = yaHeight;
			this.printerName = printerName;
			this.paperFeed = paperFeed;
			this.print = print;
		}

		public int DeliveryAddrStart
		{
			get { return this.cpDeliveryAddrStart; }
		}

		public int DeliveryAddrEnd
		{
			get { return this.cpDeliveryAddrEnd; }
		}

		public int ReturnAddrStart
		{
			get { return this.cpReturnAddrStart; }
		}

		public int ReturnAddrEnd
		{
			get { return this.cpReturnAddrEnd; }
		}

		public int Width
		{
			get { return this.xaWidth; }
		}

		public int Height
		{
			get { return this.yaHeight; }
		}

		public string PrinterName
		{
			get { return this.printerName; }
		}

		public string PaperFeed
		{
			get { return this.paperFeed; }
		}

		public bool Print
		{
			get { return this.print; }
		}
	}
	#endregion

	#region InfoPath
	[ComVisible(false)]
	public class ADXInfoPathXDocumentEventArgs : ADXCancelEventArgs
	{
		private object document;

		public ADXInfoPathXDocumentEventArgs(object document, bool cancel) : base(cancel)
		{
			this.document = document;
		}

		public object Document
		{
			get { return this.document; }
		}
	}
	#endregion

	#region Outlook
	[ComVisible(false)]
	public class ADXOlItemSendEventArgs : ADXCancelEventArgs
	{
		private object item;

		public ADXOlItemSendEventArgs(object item, bool cancel) : base(cancel)
		{
			this.item = item;
		}

		public object Item
		{
			get { return this.item; }
		}
	}

	[ComVisible(false)]
	public class ADXOlExplorerBeforeViewSwitchEventArgs : ADXCancelEventArgs
	{
		private object explorer;
		private object newView;

		public ADXOlExplorerBeforeViewSwitchEventArgs(object explorer, object newView, bool cancel) : base(cancel)
		{
			this.explorer = explorer;
			this.newView = newView;
		}

		public object Explorer
		{
			get { return this.explorer; }
		}

		public object NewView
		{
			get { return this.newView; }
		}
	}

	[ComVisible(false)]
	public class ADXOlExplorerBeforeItemPasteEventArgs : ADXCancelEventArgs
	{
		private object clipboardContent;
		private object folder;

		public ADXOlExplorerBeforeItemPasteEventArgs(object clipboardContent, object folder, bool cancel) : base(cancel)
		{
			this.clipboardContent = clipboardContent;
			this.folder = folder;
		}

		public object ClipboardContent
		{
			get { return this.clipboardContent; }
		}

		public object Folder
		{
			get { return this.folder; }
		}
	}

	/// <summary>
	/// An options page (or a folder's property page) about to be added.
	/// </summary>
	[ComVisible(false)]
	public class ADXOptionPageAddEventArgs : ADXCancelEventArgs
	{
		private ADXOlFolderPage page;

		public ADXOptionPageAddEventArgs(ADXOlFolderPage page, bool cancel) : base(cancel)
		{
			this.page = page;
		}

		public ADXOlFolderPage Page
		{
			get { return this.page; }
		}
	}
	#endregion

	#region Ribbon
	/// <summary>
	/// A ribbon callback that reports a user action. The constructor used tells the callback kind:
	/// a click, a click that may cancel the built-in action, a toggle, a selection or a text change.
	/// </summary>
	[ComVisible(false)]
	public class ADXRibbonOnActionEventArgs : EventArgs
	{
		private IRibbonControl control;
		private bool pressed = false;
		private bool cancelDefault = false;
		private string selectedId = string.Empty;
		private int selectedIndex = -1;
		private string text = string.Empty;

		public ADXRibbonOnActionEventArgs(IRibbonControl control)
		{
			this.control = control;
		}

		public ADXRibbonOnActionEventArgs(IRibbonControl control, bool cancelDefault)
		{
			this.control = control;
			this.cancelDefault = cancelDefault;
		}

		public ADXRibbonOnActionEventArgs(IRibbonControl control, bool pressed, bool cancelDefault)
		{
			this.control = control;
			this.pressed = pressed;
			this.cancelDefault = cancelDefault;
		}

		public ADXRibbonOnActionEventArgs(IRibbonControl control, string selectedId, int selectedIndex)
		{
			this.control = control;
			this.selectedId = selectedId;
			this.selectedIndex = selectedIndex;
		}

		public ADXRibbonOnActionEventArgs(IRibbonControl control, string text)
		{
			this.control = control;
			this.text = text;
		}

		public IRibbonControl Control
		{
			get { return this.control; }
		}

		public bool Pressed
		{
			get { return this.pressed; }
		}

		public bool CancelDefault
		{
			get { return this.cancelDefault; }
			set { this.cancelDefault = value; }
		}

		public string SelectedId
		{
			get { return this.selectedId; }
		}

		public int SelectedIndex
		{
			get { return this.selectedIndex; }
		}

		public string Text
		{
			get { return this.text; }
		}
	}

	/// <summary>
	/// A dynamic menu asks for its content: the handler puts the menu markup into XmlContent.
	/// </summary>
	[ComVisible(false)]
	public class ADXRibbonOnCreateMenuEventArgs : EventArgs
	{
		private IRibbonControl control;
		private string xmlContent = string.Empty;

		public ADXRibbonOnCreateMenuEventArgs(IRibbonControl control)
		{
			this.control = control;
		}

		public IRibbonControl Control
		{
			get { return this.control; }
		}

		public string XmlContent
		{
			get { return this.xmlContent; }
			set { this.xmlContent = value; }
		}
	}

	/// <summary>
	/// The customUI markup of a ribbon ID before the ribbon loads it; a handler may change Xml.
	/// </summary>
	[ComVisible(false)]
	public class ADXRibbonBeforeLoadEventArgs : EventArgs
	{
		private string ribbonId;
		private string xml;

		public ADXRibbonBeforeLoadEventArgs(string ribbonId, string xml)
		{
			this.ribbonId = ribbonId;
			this.xml = xml;
		}

		public string RibbonId
		{
			get { return this.ribbonId; }
		}

		public string Xml
		{
			get { return this.xml; }
			set { this.xml = value; }
		}
	}
	#endregion

	#region Task panes
	/// <summary>
	/// A task pane instance about to be created for a host window (Parent); Cancel keeps it away.
	/// </summary>
	[ComVisible(false)]
	public class ADXTaskPaneCreateEventArgs : ADXCancelEventArgs
	{
		private object parent;

		public ADXTaskPaneCreateEventArgs(bool cancel, object parent) : base(cancel)
		{
			this.parent = parent;
		}

		public object Parent
		{
			get { return this.parent; }
		}
	}

	/// <summary>
	/// A task pane instance about to be shown; Cancel keeps it hidden.
	/// </summary>
	[ComVisible(false)]
	public class ADXTaskPaneShowEventArgs : ADXCancelEventArgs
	{
		private ADXTaskPane.ADXCustomTaskPaneInstance instance;

		public ADXTaskPaneShowEventArgs(bool cancel, ADXTaskPane.ADXCustomTaskPaneInstance instance) : base(cancel)
		{
			this.instance = instance;
		}

		public ADXTaskPane.ADXCustomTaskPaneInstance Instance
		{
			get { return this.instance; }
		}
	}
	#endregion
}
