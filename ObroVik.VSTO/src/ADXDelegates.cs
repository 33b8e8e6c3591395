using System;
using System.Runtime.InteropServices;
using ObroVik.OL;

namespace ObroVik.VSTO
{
	#region add-in module
	[ComVisible(false)]
	public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
	[ComVisible(false)]
	public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
	[ComVisible(false)]
	public delegate void ADXUninstallControls_EventHandler(object sender, ADXOfficeHostApp hostType, object hostApp);
	[ComVisible(false)]
	public delegate void ADXChange_EventHandler(object sender);
	#endregion

	#region host applications
	[ComVisible(false)]
	public delegate void ADXHostAction_EventHandler(object sender, ADXHostActionEventArgs e);
	[ComVisible(false)]
	public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
	[ComVisible(false)]
	public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
	[ComVisible(false)]
	public delegate void ADXHostAfterAction_EventHandler(object sender, ADXHostAfterActionEventArgs e);
	[ComVisible(false)]
	public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);
	[ComVisible(false)]
	public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);
	#endregion

	#region Word
	[ComVisible(false)]
	public delegate void ADXWordMailMerge_EventHandler(object sender, object doc);
	[ComVisible(false)]
	public delegate void ADXWordMailAfterMerge_EventHandler(object sender, object doc, object docResult);
	[ComVisible(false)]
	public delegate void ADXWordMailBeforeMerge_EventHandler(object sender, ADXWordMailBeforeMergeEventArgs e);
	[ComVisible(false)]
	public delegate void ADXWordMailMergeStateChange_EventHandler(object sender, ADXWordMailMergeStateChangeEventArgs e);
	[ComVisible(false)]
	public delegate void ADXWordXMLSelectionChange_EventHandler(object sender, ADXWordXMLSelectionChangeEventArgs e);
	[ComVisible(false)]
	public delegate void ADXWordXMLValidationError_EventHandler(object sender, object xmlNode);
	[ComVisible(false)]
	public delegate void ADXWordDocumentSync_EventHandler(object sender, object doc, ADXSyncEventType syncEventType);
	[ComVisible(false)]
	public delegate void ADXWordEPostageInsertEx_EventHandler(object sender, ADXWordEPostageInsertExEventArgs e);
	#endregion

	#region Excel
	[ComVisible(false)]
	public delegate void ADXExcelWorkbookRowsetComplete_EventHandler(object sender, object workbook, string description, string sheet, bool success);
	#endregion

	#region InfoPath
	[ComVisible(false)]
	public delegate void ADXInfoPathWindow_EventHandler(object sender, object document, object window);
	[ComVisible(false)]
	public delegate void ADXInfoPathXDocument_EventHandler(object sender, object document);
	[ComVisible(false)]
	public delegate void ADXInfoPathXDocumentBeforeAction_EventHandler(object sender, ADXInfoPathXDocumentEventArgs e);
	#endregion

	#region Outlook
	[ComVisible(false)]
	public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
	[ComVisible(false)]
	public delegate void ADXOlExplorerBeforeViewSwitch_EventHandler(object sender, ADXOlExplorerBeforeViewSwitchEventArgs e);
	[ComVisible(false)]
	public delegate void ADXOlExplorerBeforeItemPaste_EventHandler(object sender, ADXOlExplorerBeforeItemPasteEventArgs e);
	[ComVisible(false)]
	public delegate void ADXOlItem_EventHandler(object sender, object item);
	[ComVisible(false)]
	public delegate void ADXOlItemSend_EventHandler(object sender, ADXOlItemSendEventArgs e);
	[ComVisible(false)]
	public delegate void ADXOlNewMailEx_EventHandler(object sender, string entryIDCollection);
	[ComVisible(false)]
	public delegate void ADXOlReminder_EventHandler(object sender, object reminder);
	[ComVisible(false)]
	public delegate void ADXOlBeforeReminderShow_EventHandler(object sender, ADXCancelEventArgs e);
	[ComVisible(false)]
	public delegate void ADXOlOptionPages_EventHandler(object sender, object pages);
	[ComVisible(false)]
	public delegate void ADXOlNamespaceOptionPages_EventHandler(object sender, object pages, object folder);
	[ComVisible(false)]
	public delegate void ADXOlBeforeOptionPageAdd_EventHandler(object sender, ADXOptionPageAddEventArgs e);
	[ComVisible(false)]
	public delegate void ADXOlNamespaceBeforeOptionPageAdd_EventHandler(object sender, object folder, ADXOptionPageAddEventArgs e);
	#endregion

	#region Ribbon
	[ComVisible(false)]
	public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
	[ComVisible(false)]
	public delegate void ADXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);
	[ComVisible(false)]
	public delegate void ADXRibbonOnActionChange_EventHandler(object sender, IRibbonControl control, string text);
	[ComVisible(false)]
	public delegate void ADXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);
	[ComVisible(false)]
	public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);
	[ComVisible(false)]
	public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);
	#endregion

	#region Task panes
	[ComVisible(false)]
	public delegate void ADXTaskPaneBeforeCreate_EventHandler(object sender, ADXTaskPaneCreateEventArgs e);
	[ComVisible(false)]
	public delegate void ADXTaskPaneAfterCreate_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance, object control);
	[ComVisible(false)]
	public delegate void ADXTaskPaneBeforeShow_EventHandler(object sender, ADXTaskPaneShowEventArgs e);
	[ComVisible(false)]
	public delegate void ADXTaskPaneAfterShow_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance);
	[ComVisible(false)]
	public delegate void ADXTaskPaneBeforeDestroy_EventHandler(object sender, ADXTaskPane.ADXCustomTaskPaneInstance instance);
	#endregion
}
