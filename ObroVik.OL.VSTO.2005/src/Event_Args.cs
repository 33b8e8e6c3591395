using System;

namespace ObroVik.OL
{
	/// <summary>
	/// Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.BeforeFolderSwitchEx and OBDELIXOlAddinModule.BeforeFolderSwitchEx event.
	/// </summary>
	public class BeforeFolderSwitchExEventArgs:EventArgs, IDisposable
	{
		private Object srcFolder;
		private Object dstFolder;

		public object SrcFolder
		{
			get
			{
				return srcFolder;
			}
		}
		
		public Object DstFolder
		{
			get
			{
				return dstFolder;
			}
		}
		
		/// <summary>
		/// Stores the references as given; Dispose only nulls them and does not release any COM
		/// object.
		/// </summary>
		internal BeforeFolderSwitchExEventArgs(object SrcFolder, object DstFolder)
		{
			this.srcFolder = SrcFolder;
			this.dstFolder = DstFolder;
		}

		#region IDisposable member

		public void Dispose()
		{
			this.srcFolder = null;
			this.dstFolder = null;
		}

		#endregion		
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.FolderSwitchEx
	///   and AddinModule.FolderSwitchEx events.
	/// </summary>
	public class FolderSwitchExEventArgs: System.EventArgs, System.IDisposable {
		private object explorerObj = null;
		private object folderObj = null;

		internal FolderSwitchExEventArgs(object explorerObj, object folderObj) {
			this.explorerObj = explorerObj;
			this.folderObj = folderObj;
		}

		/// <summary>
		///   Returns the Explorer object corresponding to the switching folder.
		/// </summary>
		public object ExplorerObj {
			get {
				return this.explorerObj;
			}
		}

		/// <summary>
		///   Returns the folder object corresponding to the switching folder.
		/// </summary>
		public object FolderObj {
			get {
				return this.folderObj;
			}
		}
		#region IDisposable member
		/// <summary>
		/// Only drops the references; the explorer and folder objects are not released here.
		/// </summary>
		public void Dispose() {
			this.folderObj = null;
			this.explorerObj = null;
		}
		#endregion
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.FolderSwitchEx
	///   and AddinModule.FolderSwitchEx event.
	/// </summary>
	public class FolderSwitchEventArgs: System.EventArgs, System.IDisposable {
		/// <summary>
		/// Defaults to true, so the form is shown unless a handler sets ShowForm to false.
		/// </summary>
		private bool showForm = true;
		private object explorerObj = null;
		private object dstItem = null;
		private object dstFolder = null;

		/// <summary>
		/// The destination item is a forms collection item, stored only as an object reference.
		/// </summary>
		internal FolderSwitchEventArgs(object explorerObj, ADXOlFormsCollectionItem dstItem, object dstFolder){
			this.explorerObj = explorerObj;
			this.dstItem = dstItem;
			this.dstFolder = dstFolder;
		}

		/// <summary>
		///   If true then the form will shown else the form will be hided.
		/// </summary>
		public bool ShowForm {
			get {
				return this.showForm;
			}
			set {
				this.showForm = value;
			}
		}
		/// <summary>
		///   Returns the Explorer object corresponding to the switching folder.
		/// </summary>
		public object ExplorerObj {
			get {
				return this.explorerObj;
			}
		}
		/// <summary>
		///   Returns the object corresponding to the destiny Explorer object.
		/// </summary>
		public object DstItem {
			get {
				return this.dstItem;
			}
		}
		/// <summary>
		///   Returns the destination folder object corresponding to the switching folder.
		/// </summary>
		public object DstFolder {
			get {
				return this.dstFolder;
			}
		}
		#region IDisposable member
		public void Dispose(){
			this.explorerObj = null;
			this.dstFolder = null;
			this.dstItem = null;
		}
		#endregion
	}

	/// <summary>
	///   Provides data for the OBDELIXOlAddinModule.BeforeFormInstanceCreate event.
	/// </summary>
	public class BeforeFormInstanceCreateEventArgs:EventArgs,IDisposable
	{
		/// <summary>
		/// Defaults to false; a handler sets it to true to stop the form instance from being
		/// created.
		/// </summary>
		private bool cancel = false;
		private ADXOlFormsCollectionItem item = null;

		internal BeforeFormInstanceCreateEventArgs(ADXOlFormsCollectionItem item) {
			this.item= item;
		}

		/// <summary>
		///   Set the Cancel property to true to cancel the creating an element instance form.
		/// </summary>
		public bool Cancel {
			get {
				return this.cancel;
			}
			set {
				this.cancel = value;
			}
		}

		/// <summary>
		///   Returns the type of element instance form that will be created.
		///</summary>
		public ADXOlFormsCollectionItem Item {
			get {
				return this.item;
			}
		}

		#region IDisposable member
		public void Dispose() {
			this.item = null;
		}
		#endregion
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.NavigationPaneHide
	///   and OBDELIXOlAddinModule.NavigationPaneHide event.
	/// </summary>
	public class NavigationPaneHideEventArgs:System.EventArgs,System.IDisposable
	{
		/// <summary>
		/// True when the event concerns the Outlook bar, false for the navigation pane.
		/// </summary>
		private bool _outlookBar = false;
		
		internal NavigationPaneHideEventArgs(bool outlookBar){
			this._outlookBar = outlookBar;
		}
		#region IDisposable member

		public void Dispose() {
		}
		#endregion

		/// <summary>
		/// Returns the true if the Outlook bar is hidden
		/// otherwise the Outlook navigation pane is hidden
		/// </summary>
		public bool OutlookBar {
			get {
				return _outlookBar;
			}
		}
	
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.NavigationPaneShow
	///   and OBDELIXOlAddinModule.NavigationPaneShow event.
	/// </summary>
	public class NavigationPaneShowEventArgs:System.EventArgs,System.IDisposable
	{
		/// <summary>
		/// True when the event concerns the Outlook bar, false for the navigation pane.
		/// </summary>
		private bool _outlookBar = false;
		
		internal NavigationPaneShowEventArgs(bool outlookBar){
			this._outlookBar = outlookBar;
		}

		#region IDisposable member

		public void Dispose(){
		}
		#endregion

		/// <summary>
		/// Returns the true if the Outlook bar is hidden
		/// otherwise the Outlook navigation pane is hidden
		/// </summary>
		public bool OutlookBar {
			get {
				return _outlookBar;
			}
		}
	}
	
	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.ReadingPaneHide
	///   and OBDELIXOlAddinModule.ReadingPaneHide event.
	/// </summary>
	public class ReadingPaneHideEventArgs:System.EventArgs,System.IDisposable
	{
		internal ReadingPaneHideEventArgs(){
			
		}


		#region IDisposable member

		public void Dispose()
		{
		}

		#endregion
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.ReadingPaneShow
	///   and OBDELIXOlAddinModule.ReadingPaneShow event.
	/// </summary>
	public class ReadingPaneShowEventArgs:System.EventArgs,System.IDisposable{

		private ADXOlReadingPaneLayout _readingPaneLayout;

		public ADXOlReadingPaneLayout ReadingPaneLayout
		{
			get{
				return _readingPaneLayout;
			}
		}

		/// <summary>
		/// The layout is stored as given and is not checked against the enum's defined values.
		/// </summary>
		internal ReadingPaneShowEventArgs(ADXOlReadingPaneLayout readingPaneLayout){
			this._readingPaneLayout = readingPaneLayout;
		}
		#region IDisposable member

		public void Dispose()
		{
		}

		#endregion
	}

	/// <summary>
	///   Provides data for the OBDELIXOlOutlookAppEvents_SinkHelper.ReadingPaneMove
	///   and OBDELIXOlAddinModule.ReadingPaneMove event.
	/// </summary>
	public class ReadingPaneMoveEventArgs:System.EventArgs,System.IDisposable{

		private ADXOlReadingPaneLayout _readingPaneLayout;

		public ADXOlReadingPaneLayout ReadingPaneLayout
		{
			get{
				return _readingPaneLayout;
			}
		}

		/// <summary>
		/// The layout is stored as given and is not checked against the enum's defined values.
		/// </summary>
		internal ReadingPaneMoveEventArgs(ADXOlReadingPaneLayout readingPaneLayout){
			this._readingPaneLayout = readingPaneLayout;
		}
		#region IDisposable member

		public void Dispose()
		{
		}

		#endregion
	}

}
