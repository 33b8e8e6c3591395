using System;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The ribbons (Office 2007 ribbon IDs) a ribbon component is shown on.
	/// </summary>
	[Flags]
	[ComVisible(false)]
	public enum ADXRibbons
	{
		msrNone = 0,
		msrOutlookMailRead = 1 << 0,
		msrOutlookMailCompose = 1 << 1,
		msrOutlookMeetingRequestRead = 1 << 2,
		msrOutlookMeetingRequestSend = 1 << 3,
		msrOutlookAppointment = 1 << 4,
		msrOutlookContact = 1 << 5,
		msrOutlookJournal = 1 << 6,
		msrOutlookTask = 1 << 7,
		msrOutlookDistributionList = 1 << 8,
		msrOutlookReport = 1 << 9,
		msrOutlookResend = 1 << 10,
		msrOutlookResponseRead = 1 << 11,
		msrOutlookResponseCompose = 1 << 12,
		msrOutlookResponseCounterPropose = 1 << 13,
		msrOutlookRSS = 1 << 14,
		msrOutlookPostRead = 1 << 15,
		msrOutlookPostCompose = 1 << 16,
		msrOutlookSharingRead = 1 << 17,
		msrOutlookSharingCompose = 1 << 18,
		msrAccessDatabase = 1 << 19,
		msrExcelWorkbook = 1 << 20,
		msrPowerPointPresentation = 1 << 21,
		msrWordDocument = 1 << 22
	}

	/// <summary>
	/// The size of a ribbon control (RibbonControlSize).
	/// </summary>
	[ComVisible(false)]
	public enum ADXRibbonXControlSize
	{
		Regular = 0,
		Large = 1
	}

	/// <summary>
	/// The size of the items of a ribbon menu (itemSize).
	/// </summary>
	[ComVisible(false)]
	public enum ADXRibbonXItemSize
	{
		Normal = 0,
		Large = 1
	}

	/// <summary>
	/// The orientation of the controls in a ribbon box (boxStyle).
	/// </summary>
	[ComVisible(false)]
	public enum ADXRibbonXBoxStyle
	{
		Horizontal = 0,
		Vertical = 1
	}

	/// <summary>
	/// Why the add-in is disconnected (ext_DisconnectMode).
	/// </summary>
	[ComVisible(false)]
	public enum ADXDisconnectMode
	{
		adxHostShutdown = 0,
		adxUserClosed = 1
	}

	/// <summary>
	/// How the add-in is started (ext_ConnectMode); the field order is the index IndexOfStartUp gives.
	/// </summary>
	[ComVisible(false)]
	public enum ADXStartMode
	{
		adxAfterStartup = 0,
		adxStartup = 1,
		adxExternalCommandLine = 2,
		adxCommandLine = 3
	}

	/// <summary>
	/// The position of a command bar (MsoBarPosition).
	/// </summary>
	[ComVisible(false)]
	public enum ADXMsoBarPosition
	{
		adxMsoBarLeft = 0,
		adxMsoBarTop = 1,
		adxMsoBarRight = 2,
		adxMsoBarBottom = 3,
		adxMsoBarFloating = 4,
		adxMsoBarPopup = 5,
		adxMsoBarMenuBar = 6
	}

	/// <summary>
	/// The type of a command bar (MsoBarType).
	/// </summary>
	[ComVisible(false)]
	public enum ADXMsoBarType
	{
		adxMsoBarTypeNormal = 0,
		adxMsoBarTypeMenuBar = 1,
		adxMsoBarTypePopup = 2
	}

	/// <summary>
	/// How a command bar is protected from user customization (MsoBarProtection).
	/// </summary>
	[Flags]
	[ComVisible(false)]
	public enum ADXMsoBarProtection
	{
		adxMsoBarNoProtection = 0,
		adxMsoBarNoCustomize = 1,
		adxMsoBarNoResize = 2,
		adxMsoBarNoMove = 4,
		adxMsoBarNoChangeVisible = 8,
		adxMsoBarNoChangeDock = 16,
		adxMsoBarNoVerticalDock = 32,
		adxMsoBarNoHorizontalDock = 64
	}

	/// <summary>
	/// The style of a command bar combo box (MsoComboStyle).
	/// </summary>
	[ComVisible(false)]
	public enum ADXMsoComboStyle
	{
		adxMsoComboNormal = 0,
		adxMsoComboLabel = 1
	}

	/// <summary>
	/// Where a custom task pane is docked (MsoCTPDockPosition).
	/// </summary>
	[ComVisible(false)]
	public enum ADXCTPDockPosition
	{
		ctpDockPositionLeft = 0,
		ctpDockPositionTop = 1,
		ctpDockPositionRight = 2,
		ctpDockPositionBottom = 3,
		ctpDockPositionFloating = 4
	}

	/// <summary>
	/// Where the user may dock a custom task pane (MsoCTPDockPositionRestrict).
	/// </summary>
	[ComVisible(false)]
	public enum ADXCTPDockPositionRestrict
	{
		ctpDockPositionRestrictNone = 0,
		ctpDockPositionRestrictNoChange = 1,
		ctpDockPositionRestrictNoHorizontal = 2,
		ctpDockPositionRestrictNoVertical = 3
	}

	/// <summary>
	/// The Outlook windows a custom task pane is shown in.
	/// </summary>
	[Flags]
	[ComVisible(false)]
	public enum ADXCTPOutlookWindow
	{
		olExplorers = 1,
		olInspectors = 2
	}

	/// <summary>
	/// What a command bar control does for the Outlook item types it is not meant for: nothing,
	/// hide (Show) or disable (Enable).
	/// </summary>
	[ComVisible(false)]
	public enum ADXOLItemTypeAction
	{
		adxOlActionNone = 0,
		adxOlActionShow = 1,
		adxOlActionEnable = 2
	}

	/// <summary>
	/// The Word DocumentSync event types (WdSyncEventType).
	/// </summary>
	[ComVisible(false)]
	public enum ADXSyncEventType
	{
		adxSyncEventDownloadInitiated = 0,
		adxSyncEventDownloadSucceeded = 1,
		adxSyncEventDownloadFailed = 2,
		adxSyncEventUploadInitiated = 3,
		adxSyncEventUploadSucceeded = 4,
		adxSyncEventUploadFailed = 5,
		adxSyncEventDownloadNoChange = 6,
		adxSyncEventOffline = 7
	}

	/// <summary>
	/// The drag state of an MSForms control (fmDragState).
	/// </summary>
	[ComVisible(false)]
	public enum ADXDragState
	{
		adxDragStateEnter = 0,
		adxDragStateLeave = 1,
		adxDragStateOver = 2
	}

	/// <summary>
	/// The action of an MSForms BeforeDropOrPaste event (fmAction).
	/// </summary>
	[ComVisible(false)]
	public enum ADXAction
	{
		adxActionCut = 0,
		adxActionCopy = 1,
		adxActionPaste = 2,
		adxActionDragDrop = 3
	}
}
