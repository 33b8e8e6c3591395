/*
 * Holds process-wide constants and message-name strings, each paired with an integer field meant
 * to hold its registered id, plus helpers the add-in code shares. Every msg* field starts at zero,
 * and nothing in this class assigns it. The helpers fall into four groups. WindowClassName reads a
 * class name once from a throwaway native window and caches it. Another group writes and deletes
 * an HTML host page under the user profile. The rest map item class and type numbers to flag
 * enums, test flag sets, and call into an add-in module object through reflection.
 */
using System;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace ObroVik.OL {

	#region _Globals

	internal class Globals
	{
		#region WinProc

		#region const

		internal const int IsADXWinProc = 146;
		internal const int SkipMessage = -10;

		#endregion
		#region register messages

		/// <summary>
		/// These ids stay zero until some caller assigns them, so any message comparison against
		/// them needs that assignment to run first.
		/// </summary>
		internal static int msgDeletedProcInHooksChain = 0;
		internal static int msgWinProcIsADXWinProc = 0;

		#endregion
		#region registered names

		public static System.Guid extID = new System.Guid("441D6D15-71C6-43f7-89AF-B56EA1516DAE");

		/// <summary>
		/// These names are public static fields rather than constants, so any code in the process
		/// can reassign them.
		/// </summary>
		public static string ADXXOL = "ADXXOL";
		public static string WebView = "WebView";
		public static string EMPTY = "EMPTY";

		public static string DisconnectFlag = "disconnect";
		public static string WebViewLoadFlag = "load";
		public static string RedirectFlag = "redirect";

		public static string WM_ADD_ALIEN_FORM = "WM_ADD_ALIEN_FORM";
		public static string WM_RESIZE_TAB = "WM_RESIZE_TAB";

		public static string WM_DELETE_PROC_IN_HOOKS_CHAIN = "WM_DELETE_PROC_IN_HOOKS_CHAIN";
		public static string WM_WIN_PROC_IS_ADX_WIN_PROC = "WM_WIN_PROC_IS_ADX_WIN_PROC";

		public static int WR_ADXResponseTo_DeletedProcInHooksChainMessage = 1;

		#endregion

		#endregion
		#region Add-in subclassing

		#region const

		internal const int MIN_FORM_ON_CONTAINER = 2;

		internal const int SplitterSize = 4;
		internal const int AdvancedSplitterSize = 5;
		internal const int ContainerHeight = 20;

		/// <summary>
		/// Splitter modes for the Splitter field; NewAppWindowProperty resets that field to 0,
		/// which is spltOff.
		/// </summary>
		internal const int spltOff = 0;
		internal const int spltStandart = 1;
		internal const int spltAdvanced = 2;

		internal const int MinAppWindowWidth = 10;
		internal const int MinAppWindowHeight = 10;

		internal const int adxECode = 31100;
		internal const int adxECodeFormNotSupport = 31120;

		#endregion
		#region message results

		internal const int adxMessageResult = 77;
		internal const int adxMessage_IsContainer = 55;
		internal const int adxMessage_IsOneForm = 99;
		internal const int adxMessage_IsNET_Subclass = 101;
		internal const int adxMessage_IsVCL_Subclass = 202;

		#endregion
		#region global sting

		public static string AdxWMIEmulateWindowCaption = "AdxWMIEmulateWindow";
		internal const string ADXOlReceiverWindowCaption = "ADXOlReceiverWindowCaption";

		#endregion
		#region register messages

		public static int msgTest = 0;

		public static string WM_ADX_TEST = "WM_ADX_TEST";

		public static string WM_ADXDELPROC = "WM_ADXDELPROC";
		public static string WM_ADXSETOLDPROC = "WM_ADXSETOLDPROC";
		public static string WM_ADXSETNEWPROC = "WM_ADXSETNEWPROC";
		public static string WM_ADXGETCONTAINERFORM = "WM_ADXGETCONTAINERFORM";
		public static string WM_ADXADDFORM = "WM_ADXADDFORM";
		public static string WM_ADXDELETEFORM = "WM_ADXDELETEFORM";
		public static string WM_ADXSETCONTAINER = "WM_ADXSETCONTAINER";
		public static string WM_ADXGETAPPWINDOWPOS = "WM_ADXGETAPPWINDOWPOS";
		public static string WM_ADXGETREGIONSIZE = "WM_ADXGETREGIONSIZE";
		public static string WM_ADXUPDATEFORMPARAM = "WM_ADXUPDATEFORMPARAM";
		public static string WM_ADXSETMAINPOS = "WM_ADXSETMAINPOS";
		public static string WM_ADXSETFORMSIZE = "WM_ADXSETFORMSIZE";
		public static string WM_ADXCLOSEAPPWINDOW = "WM_ADXCLOSEAPPWINDOW";
		public static string WM_ADXSETLATESTPROC = "WM_ADXSETLATESTPROC";
		public static string WM_ADXEXIST = "WM_ADXEXIST";
		
		public static string WM_ADXWMIGETCONTROL = "WM_ADXWMIGETCONTROL";
		public static string WM_ADXWMIPOSCHANGE = "WM_ADXWMIPOSCHANGE";
		public static string WM_ADXWMISETPOS = "WM_ADXWMISETPOS";

		public static string WM_ADXSETACTIVATE = "WM_ADXSETACTIVATE";

		public static string WM_ADXGETTYPESUBCLASS = "WM_ADXGETTYPESUBCLASS";

		public static string WM_ADXCOMMAND = "WM_ADXCOMMAND";

		/// <summary>
		/// Each id is meant to correspond to a WM_ADX* name string above. All start at zero here.
		/// </summary>
		public static int msgDelProc = 0;
		public static int msgSetOldProc = 0;
		public static int msgSetNewProc = 0;
		public static int msgGetContainerForm = 0;
		public static int msgAddForm = 0;
		public static int msgDeleteForm = 0;
		public static int msgSetContainer = 0;
		public static int msgGetAppWindowPos = 0;
		public static int msgGetRegionSize = 0;
		public static int msgUpdateFormParam = 0;
		public static int msgSetMainPos = 0;
		public static int msgSetFormSize = 0;
		public static int msgCloseAppWindow = 0;
		public static int msgSetLatestProc = 0;
		public static int msgExists = 0;

		public static int msgWMIGetControl = 0;
		public static int msgWMIPosChange = 0;
		public static int msgWMISetPos = 0;

		public static int msgSetActivate = 0;

		public static int msgGetTypeSublass = 0;

		public static int msgAdxCommand = 0;

		public static string WM_ADX_SEARCH_WINDOW_ENGINE_HIDE = "WM_ADX_SEARCH_WINDOW_ENGINE_HIDE";
		public static string WM_ADX_SEARCH_WINDOW_ENGINE_SHOW = "WM_ADX_SEARCH_WINDOW_ENGINE_SHOW";
		public static string WM_ADX_WINDOW_ENGINE_HIDE = "WM_ADX_WINDOW_ENGINE_HIDE";
		/// <summary>
		/// The string value has no underscores, unlike the field name. Anything matching this
		/// message by name must use the value as written.
		/// </summary>
		public static string WM_ADX_DELETE_EMULATE_WINDOW = "WM_ADXDELETEEMULATEWINDOW";
		public static string WM_MSO_BROADCASTCHANGE = "WM_MSO_BROADCASTCHANGE";
		public static string WM_ADX_WORDEDITOR_HIDE = "WM_ADX_WORDEDITOR_HIDE";
		public static string WM_ADX_READING_PANE_HIDE_FROM_SBCLS = "WM_ADX_READING_PANE_HIDE_FROM_SBCLS";

		/// <summary>
		/// These have no initializer, so as static ints they start at 0, like the explicit zeros
		/// above.
		/// </summary>
		public static int msgSearchWindowEngineHide;
		public static int msgSearchWindowEngineShow;
		public static int msgWindowEngineHide;
		public static int msgDeleteEmulateWindow;
		public static int msgMSOBroadcastChange;
		public static int msgWordEditorHide;
		public static int msgReadingPaneHideFromSbcls;

		#endregion
		#region globals

		/// <summary>
		/// Fixed caption strings that tell the inspector window and three sub-pane container kinds
		/// apart by text alone.
		/// </summary>
		internal static string InspectorCaptionGuid = "ADE6F0D5-0005-406d-B0BF-F9879F100001";
		internal static string SubPaneContainerExplorerCaption = "ADE6F0D5-0005-406d-B0BF-F9879F200001";
		internal static string SubPaneContainerInspectorCaption = "ADE6F0D5-0005-406d-B0BF-F9879F300001";
		internal static string SubPaneContainerReadingPaneCaption = "ADE6F0D5-0005-406d-B0BF-F9879F400001";

		/// <summary>
		/// Resets every field to an "unset" value: handles to IntPtr.Zero, the selector ints to -1,
		/// Offset and Splitter to 0, and Caption to empty. Because the parameter is passed by ref,
		/// the reset lands in the caller's own variable even if AppWindowProperty is a value type.
		/// </summary>
		internal static void NewAppWindowProperty(ref AppWindowProperty appWindowProperty)
		{
			appWindowProperty.Offset = 0;
			appWindowProperty.EmulateWindowHandle = IntPtr.Zero;
			appWindowProperty.WindowHandle = IntPtr.Zero;
			appWindowProperty.Layout = -1;
			appWindowProperty.ItemType = -1;
			appWindowProperty.HostHandle = IntPtr.Zero;
			appWindowProperty.ContainerType = -1;
			appWindowProperty.HostVersion = -1;
			appWindowProperty.Splitter = 0;
			appWindowProperty.Caption = String.Empty;
			appWindowProperty.ReceiverHandle = IntPtr.Zero;
		}

		/// <summary>
		/// An empty string means the class name has not been read yet; WindowClassName fills this
		/// on first successful use.
		/// </summary>
		private static string windowClassName = String.Empty;

		internal static string WindowClassName
		{
			get 
			{
				// If GetClassName returns 0, the cache stays empty, so the next get creates
				// another window and tries again.
				if (windowClassName == String.Empty)
				{
					// The buffer and the count passed to GetClassName are both 255, so a longer
					// class name would come back cut short.
					StringBuilder Name = new StringBuilder(255);
					NativeWindow aEmpty = new NativeWindow();
					CreateParams Pars = new CreateParams();

					Pars.Parent = WindowsAPI.GetDesktopWindow();
					// 0x10000000 is the Win32 WS_VISIBLE style; clearing it keeps the probe window
					// from ever being shown.
					Pars.Style = Pars.Style & ~0x10000000;
					
					// The window exists only so its class name can be read. It is destroyed right
					// after the read, whether or not the read succeeded.
					aEmpty.CreateHandle(Pars);
					if (WindowsAPI.GetClassName(aEmpty.Handle, Name, 255) > 0)
					{
						windowClassName = Name.ToString();
					}
					aEmpty.DestroyHandle(); 
					aEmpty = null; 
				}
				return windowClassName; 
			}
		}

		internal static string TemplateHTML
		{
			get
			{
				// The page is rebuilt on each get. It has zero margins and holds a single object
				// element, selected by classid, sized to 100% of the body.
				string HTMLbCont = "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\"> <html><head></head><body marginwidth=0 marginheight=0 style=\"margin: 0px;\"><object classid=\"clsid:ADE6F0D5-1005-406d-B0BF-F9879F000003\" id=\"Container\" width=\"100%\" height=\"100%\" VIEWASTEXT></object></body></html>";
				return HTMLbCont;
			}
		}

		/// <summary>
		/// Creates the folder if needed, then writes each string as its own line, but only when the
		/// file does not exist yet; an existing file is left as it is. Errors from the inner block
		/// are rethrown to the outer catch, which passes them to ADXExceptionManager.DoError, so
		/// callers never see an exception from here.
		/// </summary>
		internal static void WriteStringsToFile(string fileName, string[] strings)
		{
			FileStream aFileStream;
			StreamWriter aSW;
			string aPath;
			int i;
				
			Exception aE;
			try
			{
				aFileStream = null;
				aSW = null;

				aPath = Path.GetDirectoryName(fileName);
				if (!Directory.Exists(aPath))
				{
					// CreateDirectory also creates any missing parent folders along the path.
					Directory.CreateDirectory(aPath);	
				}
				if (!File.Exists(fileName))
				{
					try
					{
						aFileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
						aSW = new StreamWriter(aFileStream);
						for (i=0; i<strings.Length; i++)
						{
							aSW.WriteLine(strings[i]);
						}
						aSW.Close();
						aFileStream.Close();
					}
					catch (Exception aEr)
					{
						// The writer and stream are closed before rethrowing so the file handle is
						// not left open when the outer handler reports the error.
						aE = aEr;
						if (aSW != null) aSW.Close();
						if (aFileStream != null) aFileStream.Close();
						throw aE;
					}
				}
			}
			catch (Exception E)
			{
				aE = E;
				ADXExceptionManager.DoError(aE, null, "WriteStringsToFile");
			}
		}

		/// <summary>
		/// Writes TemplateHTML as a single line. Since WriteStringsToFile skips existing files, a
		/// page that is already on disk is kept rather than refreshed.
		/// </summary>
		internal static void SaveHTMLFile(string HTMLFileFullName)
		{
			string aFileName = HTMLFileFullName;
			WriteStringsToFile(aFileName, new string[] {TemplateHTML});
		}

		internal static void DeleteHTMLFile(string HTMLFileFullName)
		{
			// Empty means no path, which HTMLFileFullName returns for a null module. A null name
			// also passes through, since File.Exists(null) is false.
			if(HTMLFileFullName == String.Empty) return;

			if(File.Exists(HTMLFileFullName))
			{
				try
				{
					// Any failure to delete is swallowed, so the file may remain without the
					// caller knowing.
					File.Delete(HTMLFileFullName);
				}	
				catch (Exception)
				{
				}
			}
		}

		internal static void DeleteHTMLRootDir(string dir)
		{
			if(Directory.Exists(dir)) 
			{
				try
				{
					// The delete is recursive, removing the HTML page along with everything else
					// under the folder; failures are ignored.
					Directory.Delete(dir, true);
				}	
				catch(Exception)
				{
				}
			}

		}

		#endregion

		#endregion

		#region InspectorItemType

		/// <summary>
		/// Item numbers 0 to 7 each select one explorer flag, the same pairs
		/// ConvertItemTypeToOlExplorerItemType uses. The result is true only if that flag is set in
		/// items, and any other number gives false. Example: for items = olMailItem | olTaskItem,
		/// item 3 gives true and item 1 gives false.
		/// </summary>
		internal static bool CheckOlExplorerItemTypes(ADXOlExplorerItemTypes items, int item)
		{
			bool ret = false;

			switch(item)
			{
				case 0: 
					return ((items & ADXOlExplorerItemTypes.olMailItem) == ADXOlExplorerItemTypes.olMailItem);
				case 1: 
					return ((items & ADXOlExplorerItemTypes.olAppointmentItem) == ADXOlExplorerItemTypes.olAppointmentItem);
				case 2: 
					return ((items & ADXOlExplorerItemTypes.olContactItem) == ADXOlExplorerItemTypes.olContactItem);
				case 3: 
					return ((items & ADXOlExplorerItemTypes.olTaskItem) == ADXOlExplorerItemTypes.olTaskItem);
				case 4: 
					return ((items & ADXOlExplorerItemTypes.olJournalItem) == ADXOlExplorerItemTypes.olJournalItem);
				case 5: 
					return ((items & ADXOlExplorerItemTypes.olNoteItem) == ADXOlExplorerItemTypes.olNoteItem);
				case 6: 
					return ((items & ADXOlExplorerItemTypes.olPostItem) == ADXOlExplorerItemTypes.olPostItem);
				case 7: 
					return ((items & ADXOlExplorerItemTypes.olDistributionListItem) == ADXOlExplorerItemTypes.olDistributionListItem);
			}
			return ret;
		}

		/// <summary>
		/// Maps an OlObjectClass number to its one item-type flag. With no match the result is
		/// olUnknown.
		/// </summary>
		internal static ADXOlInspectorItemTypes ConvertItemClassToOlInspectorItemTypes(int ItemClass)
		{
			ADXOlInspectorItemTypes types = ADXOlInspectorItemTypes.olUnknown;
			// These are separate ifs rather than else-ifs, but ItemClass is one number, so only
			// branches whose OlObjectClass values equal it can add a flag.
			if (ItemClass == (int)OlObjectClass.olRecipient)
			{
				types = types | ADXOlInspectorItemTypes.olRecipient;
			}
			if(ItemClass == (int)OlObjectClass.olAppointment)
			{
				types = types | ADXOlInspectorItemTypes.olAppointment;
			}
			if(ItemClass == (int)OlObjectClass.olMeetingRequest)
			{
				types = types | ADXOlInspectorItemTypes.olMeetingRequest;
			}
			// olMeetingCancel maps to the flag named olMeetingCancellation;
			// CheckOlInspectorItemTypes uses the same pairing.
			if(ItemClass == (int)OlObjectClass.olMeetingCancel)
			{
				types = types | ADXOlInspectorItemTypes.olMeetingCancellation;
			}
			if(ItemClass == (int)OlObjectClass.olMeetingResponseNegative)
			{
				types = types | ADXOlInspectorItemTypes.olMeetingResponseNegative;
			}
			if(ItemClass == (int)OlObjectClass.olMeetingResponsePositive)
			{
				types = types | ADXOlInspectorItemTypes.olMeetingResponsePositive;
			}
			if(ItemClass == (int)OlObjectClass.olMeetingResponseTentative)
			{
				types = types | ADXOlInspectorItemTypes.olMeetingResponseTentative;
			}
			if(ItemClass == (int)OlObjectClass.olContact)
			{
				types = types | ADXOlInspectorItemTypes.olContact;
			}
			if(ItemClass == (int)OlObjectClass.olJournal)
			{
				types = types | ADXOlInspectorItemTypes.olJournal;
			}
			if(ItemClass == (int)OlObjectClass.olMail)
			{
				types = types | ADXOlInspectorItemTypes.olMail;
			}
			if(ItemClass == (int)OlObjectClass.olPost)
			{
				types = types | ADXOlInspectorItemTypes.olPost;
			}
			if(ItemClass == (int)OlObjectClass.olTask)
			{
				types = types | ADXOlInspectorItemTypes.olTask;
			}
			if(ItemClass == (int)OlObjectClass.olTaskRequest)
			{
				types = types | ADXOlInspectorItemTypes.olTaskRequest;
			}
			if(ItemClass == (int)OlObjectClass.olTaskRequestUpdate)
			{
				types = types | ADXOlInspectorItemTypes.olTaskRequestUpdate;
			}
			if(ItemClass == (int)OlObjectClass.olTaskRequestAccept)
			{
				types = types | ADXOlInspectorItemTypes.olTaskRequestAccept;
			}
			if(ItemClass == (int)OlObjectClass.olTaskRequestDecline)
			{
				types = types | ADXOlInspectorItemTypes.olTaskRequestDecline;
			}
			if(ItemClass == (int)OlObjectClass.olDistributionList)
			{
				types = types | ADXOlInspectorItemTypes.olDistributionList;
			}
			return types;
		}

		/// <summary>
		/// Unlike CheckOlExplorerItemTypes, which returns false, a number outside 0 to 7 throws
		/// here.
		/// </summary>
		internal static ADXOlExplorerItemTypes ConvertItemTypeToOlExplorerItemType(int ItemType)
		{
			switch(ItemType)
			{
				case 0: return ADXOlExplorerItemTypes.olMailItem;
				case 1: return ADXOlExplorerItemTypes.olAppointmentItem;
				case 2: return ADXOlExplorerItemTypes.olContactItem;
				case 3: return ADXOlExplorerItemTypes.olTaskItem;
				case 4: return ADXOlExplorerItemTypes.olJournalItem;
				case 5: return ADXOlExplorerItemTypes.olNoteItem;
				case 6: return ADXOlExplorerItemTypes.olPostItem;
				case 7: return ADXOlExplorerItemTypes.olDistributionListItem;
				default:
					throw new Exception("ConvertItemTypeToOlExplorerItemType: Unknown Item");
			}
		}

		/// <summary>
		/// Keyed on OlObjectClass numbers with the same class-to-flag pairs as
		/// ConvertItemClassToOlInspectorItemTypes. A class not listed returns false.
		/// </summary>
		internal static bool CheckOlInspectorItemTypes(ADXOlInspectorItemTypes items, int item)
		{
			bool ret = false;

			switch(item)
			{
				case (int)OlObjectClass.olRecipient: 
					return ((items & ADXOlInspectorItemTypes.olRecipient) == ADXOlInspectorItemTypes.olRecipient);
				case (int)OlObjectClass.olAppointment: 
					return ((items & ADXOlInspectorItemTypes.olAppointment) == ADXOlInspectorItemTypes.olAppointment);
				case (int)OlObjectClass.olMeetingRequest: 
					return ((items & ADXOlInspectorItemTypes.olMeetingRequest) == ADXOlInspectorItemTypes.olMeetingRequest);
				case (int)OlObjectClass.olMeetingCancel: 
					return ((items & ADXOlInspectorItemTypes.olMeetingCancellation) == ADXOlInspectorItemTypes.olMeetingCancellation);
				case (int)OlObjectClass.olMeetingResponseNegative: 
					return ((items & ADXOlInspectorItemTypes.olMeetingResponseNegative) == ADXOlInspectorItemTypes.olMeetingResponseNegative);
				case (int)OlObjectClass.olMeetingResponsePositive: 
					return ((items & ADXOlInspectorItemTypes.olMeetingResponsePositive) == ADXOlInspectorItemTypes.olMeetingResponsePositive);
				case (int)OlObjectClass.olMeetingResponseTentative: 
					return ((items & ADXOlInspectorItemTypes.olMeetingResponseTentative) == ADXOlInspectorItemTypes.olMeetingResponseTentative);
				case (int)OlObjectClass.olContact: 
					return ((items & ADXOlInspectorItemTypes.olContact) == ADXOlInspectorItemTypes.olContact);
				case (int)OlObjectClass.olJournal: 
					return ((items & ADXOlInspectorItemTypes.olJournal) == ADXOlInspectorItemTypes.olJournal);
				case (int)OlObjectClass.olMail: 
					return ((items & ADXOlInspectorItemTypes.olMail) == ADXOlInspectorItemTypes.olMail);
				case (int)OlObjectClass.olPost: 
					return ((items & ADXOlInspectorItemTypes.olPost) == ADXOlInspectorItemTypes.olPost);
				case (int)OlObjectClass.olTask: 
					return ((items & ADXOlInspectorItemTypes.olTask) == ADXOlInspectorItemTypes.olTask);
				case (int)OlObjectClass.olTaskRequest: 
					return ((items & ADXOlInspectorItemTypes.olTaskRequest) == ADXOlInspectorItemTypes.olTaskRequest);
				case (int)OlObjectClass.olTaskRequestUpdate: 
					return ((items & ADXOlInspectorItemTypes.olTaskRequestUpdate) == ADXOlInspectorItemTypes.olTaskRequestUpdate);
				case (int)OlObjectClass.olTaskRequestAccept: 
					return ((items & ADXOlInspectorItemTypes.olTaskRequestAccept) == ADXOlInspectorItemTypes.olTaskRequestAccept);
				case (int)OlObjectClass.olTaskRequestDecline: 
					return ((items & ADXOlInspectorItemTypes.olTaskRequestDecline) == ADXOlInspectorItemTypes.olTaskRequestDecline);
				case (int)OlObjectClass.olDistributionList: 
					return ((items & ADXOlInspectorItemTypes.olDistributionList) == ADXOlInspectorItemTypes.olDistributionList);
			}
			return ret;
		}

		/// <summary>
		/// When item combines several flags, all of them must be set in items for the result to be
		/// true.
		/// </summary>
		internal static bool CheckOlInspectorItemTypes(ADXOlInspectorItemTypes items, ADXOlInspectorItemTypes item)
		{
			return ((items & item) == item);
		}

		#endregion

		#region Clone from ADX

		internal static ADXOrdersLayout OrderLayout = ADXOrdersLayout.olHTotal;

		public Globals()
		{ }
		
		/// <summary>
		/// Removes at most one trailing ch. Example: "C:\dir\\" with '\\' becomes "C:\dir\".
		/// IndexOf with start Length-1 and count 1 looks only at the last character. An empty
		/// string is returned unchanged.
		/// </summary>
		public static string WithoutLastChar(string str, char ch)
		{
			if (str.Length == 0) return str;
			if (str.IndexOf(ch, str.Length - 1, 1) == str.Length - 1)
			{
				return str.Substring(0, str.Length - 1);
			}
			else
			{
				return str;
			}
		}

		/// <summary>
		/// The comparison and search helpers below use this invariant culture, so their results do
		/// not depend on the user's locale.
		/// </summary>
		public static CultureInfo ADXCultureInfo = CultureInfo.InvariantCulture;

		public static bool CompareADXStrings(string str1 , string str2)
		{
			// Both strings are trimmed and compared ignoring case, so " Inbox " matches "inbox".
			// Either argument being null throws on Trim.
			if (String.Compare(str1.Trim(), str2.Trim(), true, ADXCultureInfo) == 0) return true;
			return false;
		}

		/// <summary>
		/// Calls addinModule.CallMethod(name, args)
		/// </summary>
		/// <param name="addinModule">The object containing method</param>
		/// <param name="name">The name of method</param>
		/// <param name="args">The arguments of method</param>
		public static void CallRemoteMethod(object addinModule, string name, object[] args)
		{
			Type typeAddinModule;
			typeAddinModule = addinModule.GetType();

			// Late binding means the module's type need not be known at compile time. The target
			// method receives the name and the argument array as its two parameters. If there is
			// no CallMethod, InvokeMember throws MissingMethodException.
			typeAddinModule.InvokeMember("CallMethod", System.Reflection.BindingFlags.InvokeMethod, 
				null, addinModule, new object[] { name, args });
		}

		public static int IndexOfADXString(string source, string str)
		{
			// Case-insensitive search under the invariant culture; it returns -1 when str does not
			// occur.
			return ADXCultureInfo.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
		}

		/// <summary>
		/// Null is skipped, and so is an object that is not a COM object (a managed object standing
		/// for Outlook holds no COM reference); a failed release is reported with a message box
		/// instead of an exception.
		/// </summary>
		public static void ReleaseComObject(object obj)
		{
			try
			{
				if (obj != null && Marshal.IsComObject(obj))
				{
					// Marshal.ReleaseComObject drops one reference count on the runtime wrapper;
					// other references taken on the same object stay live.
					Marshal.ReleaseComObject(obj);
				}
			}
			catch
			{
				MessageBox.Show(@"Error ReleaseComObject", @"ADXOlFormsManager");
			}
		}

		/// <summary>
		/// Returns the full name of the HTML host file
		/// </summary>
		/// <param name="AddinModule">Add-in Module</param>
		/// <returns>The full file name</returns>
		internal static string HTMLFileFullName(object AddinModule)
		{
			// A null module yields an empty path, which DeleteHTMLFile treats as nothing to
			// delete.
			if (AddinModule == null) return string.Empty;

			string fileName = Environment.GetEnvironmentVariable("USERPROFILE");

			// AddinName is read through reflection, and Convert.ToString turns a null result into
			// an empty string.
			string addinName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName",  
				BindingFlags.GetProperty, null, AddinModule, new object[] { }));
			// Example: with AddinName "MyAddin" the result is %USERPROFILE%\Local
			// Settings\Application Data\MyAddin\MyAddin2005.html.
			fileName += @"\Local Settings\Application Data\" + @addinName + @"\" + @addinName + @"2005.html";

			return fileName;
		}

		internal static string HTMLFileRootDir(object AddinModule)
		{

			if (AddinModule == null) return string.Empty;

			string fileName = Environment.GetEnvironmentVariable("USERPROFILE");
			string addinName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName", 
				BindingFlags.GetProperty, null, AddinModule, new object[] {}));
			// This is the folder that holds the file from HTMLFileFullName, so DeleteHTMLRootDir
			// on it removes the page along with the folder.
			fileName += @"\Local Settings\Application Data\" + @addinName;

			return fileName;
		}


		#endregion
	}

	#endregion
}
