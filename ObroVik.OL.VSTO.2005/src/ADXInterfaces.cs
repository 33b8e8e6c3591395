/*
 * Declares COM event sink interfaces for the Outlook explorer and inspector collections and
 * windows, plus two internal interfaces. One internal interface receives explorer and inspector
 * events as argument objects, and the other looks up a window handle. The sinks are dispatch
 * interfaces, so calls arrive by DispId. The 2002 variants keep the same ids for the shared events
 * and add window and clipboard events.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{

	#region IADXOlEvents
	/// <summary>
	/// Each method takes an arguments object for the window involved. ExplorerBeforeFolderSwitch is
	/// the only one with two: the current explorer's arguments and the arguments for the folder
	/// being switched to.
	/// </summary>
	internal interface IADXOlEvents
	{
		void InspectorNew(ADXOlInspectorArguments InspectorArgs);

		void InspectorActivate(ADXOlInspectorArguments InspectorArgs);

		void InspectorDeactivate(ADXOlInspectorArguments InspectorArgs);

		void InspectorClose(ADXOlInspectorArguments InspectorArgs);

		void ExplorerNew(ADXOlExplorerArguments ExplorerArgs);

		void ExplorerActivate(ADXOlExplorerArguments ExplorerArgs);

		void ExplorerFolderSwitch(ADXOlExplorerArguments ExplorerArgs);

		void ExplorerBeforeFolderSwitch(ADXOlExplorerArguments ExplorerArgs, ADXOlExplorerArguments NewFolderExplorerArgs);
		
		void ExplorerViewSwitch(ADXOlExplorerArguments ExplorerArgs);
		
		void ExplorerBeforeViewSwitch(ADXOlExplorerArguments ExplorerArgs);
		
		void ExplorerDeactivate(ADXOlExplorerArguments ExplorerArgs);

		void ExplorerSelectionChange(ADXOlExplorerArguments ExplorerArgs);

		void ExplorerClose(ADXOlExplorerArguments ExplorerArgs);
	}
	#endregion

	#region IHandleFinder
	/// <summary>
	/// The returned handle depends on all three inputs, and itemType is a plain int, the same form
	/// AppWindowProperty uses for ItemType.
	/// </summary>
	internal interface IHandleFinder
	{
		IntPtr GetAppWindowHandle(int hostVersion, int itemType, IntPtr hostHandle);
	}
	#endregion

	#region IExplorersEvents
	/// <summary>
	/// Because the sink is dispatch-based, events are matched by DispId and not by method name.
	/// Renaming a method has no effect, but changing a DispId or the GUID stops that event from
	/// arriving.
	/// </summary>
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00063078-0000-0000-C000-000000000046")]
	public interface IExplorersEvents
	{
		[DispId(0xF001)]
		void NewExplorer(object explorer);
	}
	#endregion

	#region IInspectorsEvents
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00063079-0000-0000-C000-000000000046")]
	public interface IInspectorsEvents
	{
		[DispId(0xF001)]
		void NewInspector(object inspector);
	}
	#endregion

	#region IInspectorEvents: Outlook 97 - 2000
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("0006307D-0000-0000-C000-000000000046")]
	public interface IInspectorEvents
	{
		[DispId(0xF001)]
		void Activate();
		
		[DispId(0xF006)]
		void Deactivate();
		
		[DispId(0xF008)]
		void Close();
	}
	#endregion

	#region IExplorerEvents: Outlook 97 - 2000
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("0006304F-0000-0000-C000-000000000046")]
	public interface IExplorerEvents
	{
		[DispId(0xF001)]
		void Activate();

		[DispId(0xF002)]
		void FolderSwitch();

		/// <summary>
		/// A handler stops the pending folder switch by setting cancel to true. newFolder arrives
		/// as an untyped COM object.
		/// </summary>
		[DispId(0xF003)]
		void BeforeFolderSwitch(object newFolder, ref bool cancel);
		
		[DispId(0xF004)]
		void ViewSwitch();
		
		[DispId(0xF005)]
		void BeforeViewSwitch(object newView, ref bool cancel);
		
		[DispId(0xF006)]
		void Deactivate();

		[DispId(0xF007)]
		void SelectionChange();

		[DispId(0xF008)]
		void Close();
	}
	#endregion

	#region IInspectorEvents_10: Outlook 2002
	/// <summary>
	/// Uses the same ids as IInspectorEvents for Activate, Deactivate and Close (0xF001, 0xF006,
	/// 0xF008). It adds the four Before window events at 0xFA11 to 0xFA14.
	/// </summary>
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("0006302A-0000-0000-C000-000000000046")]
	public interface IInspectorEvents_10
	{
		[DispId(0xF001)]
		int Activate();
		
		[DispId(0xF006)]
		int Deactivate();
		
		[DispId(0xF008)]
		int Close();
		
		[DispId(0xFA11)]
		int BeforeMaximize(ref bool cancel);
		
		[DispId(0xFA12)]
		int BeforeMinimize(ref bool cancel);
		
		[DispId(0xFA13)]
		int BeforeMove(ref bool cancel);
		
		[DispId(0xFA14)]
		int BeforeSize(ref bool cancel);		
	}
	#endregion

	#region IExplorerEvents_10: Outlook 2002
	[ComImport]
	[ComVisible(false)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("0006300F-0000-0000-C000-000000000046")]
	public interface IExplorerEvents_10
	{
		[DispId(0xF001)]
		int Activate();

		[DispId(0xF002)]
		int FolderSwitch();

		[DispId(0xF003)]
		int BeforeFolderSwitch(object newFolder, ref bool cancel);
		
		[DispId(0xF004)]
		int ViewSwitch();
		
		[DispId(0xF005)]
		int BeforeViewSwitch(object newView, ref bool cancel);
		
		[DispId(0xF006)]
		int Deactivate();

		[DispId(0xF007)]
		int SelectionChange();

		[DispId(0xF008)]
		int Close();

		[DispId(0xFA11)]
		int BeforeMaximize(ref bool cancel);
		
		[DispId(0xFA12)]
		int BeforeMinimize(ref bool cancel);
		
		[DispId(0xFA13)]
		int BeforeMove(ref bool cancel);
		
		[DispId(0xFA14)]
		int BeforeSize(ref bool cancel);
		
		/// <summary>
		/// Unlike the int-returning members above, the three clipboard events return void. Each
		/// lets the handler cancel the copy, cut or paste.
		/// </summary>
		[DispId(0xFA0E)]
		void BeforeItemCopy(ref bool cancel);

		[DispId(0xFA0F)]
		void BeforeItemCut(ref bool cancel);

		[DispId(0xFA10)]
		void BeforeItemPaste(object clipboardContent, object folder, ref bool cancel);
	}
	#endregion

}
