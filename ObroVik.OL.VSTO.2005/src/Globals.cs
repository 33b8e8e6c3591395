/*
 * Gathers the constants, message-name strings, static state and helper routines that the rest of
 * the namespace reads through one static class. Each WM_* string is paired with an int msg* field
 * that starts at 0 and holds nothing until code assigns it. WindowClassName and OBDELIXCultureInfo
 * are computed values kept for reuse. The HTML helpers work as a set: HTMLFileFullName and
 * HTMLFileRootDir build a per-add-in path from the add-in's AddinName property read by reflection,
 * SaveHTMLFile writes TemplateHTML there only when no file exists yet, and DeleteHTMLFile or
 * DeleteHTMLRootDir remove it. The item helpers turn numeric item types and item classes into flag
 * enums and test those flags.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Globalization;
using ObroVik.OL;

namespace ObroVik.OL
{
    #region Globals
    /// <summary>
    /// Every member is static, so the class is only ever used by name and never needs an instance.
    /// </summary>
    internal class Globals
    {
        internal const int IsOBDELIXWinProc = 0x00000092;
        internal const int SkipMessage = -10;
        internal const int MIN_FORM_ON_CONTAINER = 2;
        internal const int SplitterSize = 0x04;
        internal const int AdvancedSplitterSize = 0x05;
        internal const int ContainerHeight = 0x14;
        /// <summary>
        /// spltOff, spltStandart and spltAdvanced are the values 0, 1 and 2. NewAppWindowProperty
        /// sets Splitter to 0, which is the spltOff value.
        /// </summary>
        internal const int spltOff = 0;
        internal const int spltStandart = 1;
        internal const int spltAdvanced = 2;
        internal const int MinAppWindowWidth = 10;
        internal const int MinAppWindowHeight = 10;

        internal const int obdelixECode = 31100;

        internal const int obdelixECodeFormNotSupport = 31120;
        internal const int obdelixMessageResult = 0x4D;

        internal const int obdelixMessage_IsContainer = 0x37;

        internal const int obdelixMessage_IsOneForm = 0x63;

        internal const int obdelixMessage_IsNET_Subclass = 0x65;//101

        internal const int obdelixMessage_IsVCL_Subclass = 0xCA;//202

        internal const string OBDELIXOlReceiverWindowCaption = "OBDELIXOlReceiverWindowCaption";

        public static string ADXXOL = "ADXXOL";
        public static string WebView = "WebView";
        public static string EMPTY = "EMPTY";

        /// <summary>
        /// This is the same GUID as the classid in TemplateHTML. There it is written without braces
        /// and with a lower-case d, and GUID text matching ignores case.
        /// </summary>
        public static Guid extID = new Guid("{ADE6F0D5-0005-406D-B0BF-F9879F000003}");

        public static string DisconnectFlag = "DFlag";
        public static string WebViewLoadFlag = "WVLoadFlag";

        public static string RedirectFlag = "RedirectFlag";

        /// <summary>
        /// These four names differ only in their trailing number. A one-character change gives a
        /// different, unrelated name rather than an error.
        /// </summary>
        public static string WM_ADD_ALIEN_FORM = "OBDELIX_$632643$_12";
        public static string WM_RESIZE_TAB = "OBDELIX_$632643$_13";
        public static string WM_DELETE_PROC_IN_HOOKS_CHAIN = "OBDELIX_$632643$_14";
        public static string WM_WIN_PROC_IS_OBDELIX_WIN_PROC = "OBDELIX_$632643$_15";
        public static int WR_OBDELIXResponseTo_DeletedProcInHooksChainMessage = 4;

        public static string ObdelixWMIEmulateWindowCaption = "ObdelixWMIEmulateWindowCaption";

        internal static string InspectorCaptionGuid = "{1D319DC3-1FB0-11D5-AC4C-00608CC9D428}";

        internal static string SubPaneContainerExplorerCaption = "SUBPANE:adxoutlookwr-container:$632643$_8";

        internal static string SubPaneContainerInspectorCaption = "SUBPANE:adxoutlookwr-container:ObdelixSubFormOnReadingPaneInspector";

        internal static string SubPaneContainerReadingPaneCaption = "SUBPANE:ADXRP_SubPane:$632643$_8";

        /// <summary>
        /// The explicit 0 is the same as the default for a static int. Both fields stay 0 until
        /// they are assigned.
        /// </summary>
        internal static int msgDeletedProcInHooksChain = 0;
        internal static int msgWinProcIsOBDELIXWinProc = 0;

        public static string WM_OBDELIX_TEST = "OBDELIX_TEST";
        public static int msgTest;

        //Объявляем переменные сообщений для
        //API функций, которыми обмениваются хуки
        public static string WM_ADXDELPROC = "ADXDELPROC";
        public static string WM_ADXSETOLDPROC = "ADXSETOLDPROC";
        public static string WM_ADXSETNEWPROC = "ADXSETNEWPROC";
        public static string WM_ADXGETCONTAINERFORM = "ADXGETCONTAINERFORM";
        public static string WM_ADXADDFORM = "ADXADDFORM";
        public static string WM_ADXDELETEFORM = "ADXDELETEFORM";
        public static string WM_ADXSETCONTAINER = "ADXSETCONTAINER";
        public static string WM_ADXGETAPPWINDOWPOS = "ADXGETAPPWINDOWPOS";
        public static string WM_ADXGETREGIONSIZE = "ADXGETREGIONSIZE";
        public static string WM_ADXUPDATEFORMPARAM = "ADXUPDATEFORMPARAM";
        public static string WM_ADXSETMAINPOS = "ADXSETMAINPOS";
        public static string WM_ADXSETFORMSIZE = "ADXSETFORMSIZE";
        public static string WM_ADXCLOSEAPPWINDOW = "ADXCLOSEAPPWINDOW";
        public static string WM_ADXSETLATESTPROC = "ADXSETLATESTPROC";
        /// <summary>
        /// The field is named WM_ADXEXIST, but its string value is "ADXEXISTS", with a final S.
        /// Search by the string, not by the field name.
        /// </summary>
        public static string WM_ADXEXIST = "ADXEXISTS";
        public static string WM_ADXWMIGETCONTROL = "ADXWMIGETCONTROL";
        public static string WM_ADXWMIPOSCHANGE = "ADXWMIPOSCHANGE";
        public static string WM_ADXWMISETPOS = "ADXWMISETPOS";
        public static string WM_ADXSETACTIVATE = "ADXSETACTIVATE";
        public static string WM_ADXGETTYPESUBCLASS = "ADXGETTYPESUBCLASS";
        public static string WM_ADXCOMMAND = "ADXCOMMAND";

        /// <summary>
        /// These ints start at 0 and stay 0 until assigned. They follow the WM_ADX* strings above
        /// one for one and in the same order, from WM_ADXDELPROC to WM_ADXCOMMAND.
        /// </summary>
        public static int msgDelProc;
        public static int msgSetOldProc;
        public static int msgSetNewProc;
        public static int msgGetContainerForm;
        public static int msgAddForm;
        public static int msgDeleteForm;
        public static int msgSetContainer;
        public static int msgGetAppWindowPos;
        public static int msgGetRegionSize;
        public static int msgUpdateFormParam;
        public static int msgSetMainPos;
        public static int msgSetFormSize;
        public static int msgCloseAppWindow;
        public static int msgSetLatestProc;
        public static int msgExists;
        public static int msgWMIGetControl;
        public static int msgWMIPosChange;
        public static int msgWMISetPos;
        public static int msgSetActivate;
        public static int msgGetTypeSublass;
        public static int msgObdelixCommand;

        #region Exchange Engine and SearchWindow, WindowVisibleHook
        public static string WM_OBDELIX_SEARCH_WINDOW_ENGINE_HIDE = "OBDELIX_$$32$99$SEARCHWINDOWENGINEHIDE$$";
        public static int msgSearchWindowEngineHide;

        public static string WM_OBDELIX_SEARCH_WINDOW_ENGINE_SHOW = "OBDELIX_$$32$99$SEARCHWINDOWENGINESHOW$$";
        public static int msgSearchWindowEngineShow;

        public static string WM_OBDELIX_WINDOW_ENGINE_HIDE = "OBDELIX_$$32$99$WINDOWENGINEHIDE$$";
        public static int msgWindowEngineHide;

        public static string WM_OBDELIX_DELETE_EMULATE_WINDOW = "OBDELIX_$$32$99$DELETEEMULATEWINDOW$$";
        public static int msgDeleteEmulateWindow = 0;
        #endregion
        #region MSO_BroadcastCnahge & Using Windows Control
        /// <summary>
        /// This initializer runs when the type is initialized. If GetAPIMsgString throws, the first
        /// use of any Globals member fails with a TypeInitializationException.
        /// </summary>
        public static string WM_MSO_BROADCASTCHANGE = WindowsAPI.GetAPIMsgString(WindowsAPI.MSO_BroadcastCnahge);
        public static int msgMSOBroadcastChange;
        #endregion
        #region for c++ lib
        public static string WM_OBDELIX_WORDEDITOR_HIDE = "OBDELIX_$$32$99$WORDEDITORHIDE$$";
        public static int msgWordEditorHide;
        #endregion

        #region for busy flag
        public static string WM_OBDELIX_READING_PANE_HIDE_FROM_SBCLS = "OBDELIX_$$32$99$READINGPANEHIDEFROMSBCLS$$";
        public static int msgReadingPaneHideFromSbcls;
        #endregion

        /// <summary>
        /// This is shared static state. It is null until some code assigns it.
        /// </summary>
        internal static OBDELIXOrdersLayout OrderLayout;

        #region windowClassName
        /// <summary>
        /// String.Empty doubles as the marker for "not computed yet".
        /// </summary>
        static private string windowClassName = String.Empty;
        internal static string WindowClassName
        {
            get
            {
                // If GetClassName returns 0, the field stays empty. The next read then tries again
                // and creates another temporary window.
                if (windowClassName == String.Empty)
                {
                    StringBuilder winClassName = new StringBuilder(255);
                    // This throwaway window exists only so its class name can be read. It is
                    // parented to the desktop and destroyed before the getter returns, so no
                    // handle outlives the call.
                    NativeWindow nativeWindow = new NativeWindow();	// «Silent» windows
                    CreateParams cp = new CreateParams();
                    cp.Parent = WindowsAPI.GetDesktopWindow();
                    cp.Style &= ~0x10000000;
                    nativeWindow.CreateHandle(cp);
                    if (WindowsAPI.GetClassName(nativeWindow.Handle, winClassName, 255) > 0)
                        windowClassName = winClassName.ToString();
                    nativeWindow.DestroyHandle();
                    nativeWindow = null;
                }
                return windowClassName;
            }
        }
        #endregion

        #region TemplateHTML
        /// <summary>
        /// A new string is built on each call. It is a one-page document whose only content is a
        /// full-size object element with id Container and the classid that matches extID.
        /// </summary>
        internal static string TemplateHTML
        {
            get
            {
                string strTemplate  = "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">" +
                                        " <html><head></head><body marginwidth=0 marginheight=0 style=\"margin: 0px;\">" +
                                        "<object classid=\"clsid:ADE6F0D5-0005-406d-B0BF-F9879F000003\" id=\"Container\" width=\"100%\" height=\"100%\" VIEWASTEXT></object>" +
                                        "</body></html>";
                return strTemplate;
            }
        }
        #endregion

        /// <summary>
        /// Writes each string as its own line into a new file, creating the folder first if needed.
        /// For example, {"a","b"} produces two lines, a and b.
        /// </summary>
        internal static void WriteStringsToFile(string fileName, string[] strings)
        {
            try
            {
                FileStream fsToWrite = null;
                StreamWriter swToWrite = null;
                string fileDir = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(fileDir))
                    Directory.CreateDirectory(fileDir);
                // A file that already exists is never opened, so its contents are never replaced.
                // Delete the file first to rewrite it.
                if (!File.Exists(fileName))
                {
                    try
                    {
                        fsToWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                        swToWrite = new StreamWriter(fsToWrite);
                        for (int i = 0; i < strings.Length; i++)
                            swToWrite.WriteLine(strings[i]);
                        swToWrite.Close();
                        fsToWrite.Close();
                    }
                    catch (Exception cwTmpException)
                    {
                        // Whichever streams were opened are closed before the exception is
                        // rethrown, so the file handle is not left held.
                        if (swToWrite != null) swToWrite.Close();
                        if (fsToWrite != null) fsToWrite.Close();
                        throw cwTmpException;
                    }
                }
            }
            catch (Exception E)
            {
                // Any failure ends here, including a failure to create the directory. It is handed
                // to DoError with the method name as context instead of going straight to the
                // caller.
                OBDELIXExceptionManager.DoError(E, null, "WriteStringsToFile");
            }
        }

        internal static void SaveHTMLFile(string HTMLFileFullName)
        {
            // The whole template is written as one line. Because WriteStringsToFile skips existing
            // files, an older file at the same path keeps its old content.
            string[] strings = new string[] { TemplateHTML };
            WriteStringsToFile(HTMLFileFullName, strings);
        }

        internal static void DeleteHTMLFile(string HTMLFileFullName)
        {
            // An empty path returns at once. A null path also does nothing, because
            // File.Exists(null) returns false. Delete failures are ignored.
            if (HTMLFileFullName == String.Empty) return;
            if (File.Exists(HTMLFileFullName))
            {
                try
                {
                    File.Delete(HTMLFileFullName);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Removes the folder and everything under it. Given HTMLFileRootDir for an add-in, this
        /// also removes the file that HTMLFileFullName names. A missing folder or a failed delete
        /// is ignored.
        /// </summary>
        internal static void DeleteHTMLRootDir(string dir)
        {
            if (Directory.Exists(dir))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Matches item against the OBDELIXInspectorItemType values and tests whether the matching
        /// explorer flag is set in items. Any other value returns false. It covers the same eight
        /// cases as ConvertItemTypeToOlExplorerItemType, so keep the two in step.
        /// </summary>
        internal static bool CheckOlExplorerItemTypes(OBDELIXOlExplorerItemTypes items, int item)
        {
            bool res = false;
            switch (item)
            {
                case ((int)OBDELIXInspectorItemType.olMailItem):
                    return (items & OBDELIXOlExplorerItemTypes.olMailItem) == OBDELIXOlExplorerItemTypes.olMailItem;
                case ((int)OBDELIXInspectorItemType.olAppointmentItem):
                    return (items & OBDELIXOlExplorerItemTypes.olAppointmentItem) == OBDELIXOlExplorerItemTypes.olAppointmentItem;
                case ((int)OBDELIXInspectorItemType.olContactItem):
                    return (items & OBDELIXOlExplorerItemTypes.olContactItem) == OBDELIXOlExplorerItemTypes.olContactItem;
                case ((int)OBDELIXInspectorItemType.olTaskItem):
                    return (items & OBDELIXOlExplorerItemTypes.olTaskItem) == OBDELIXOlExplorerItemTypes.olTaskItem;
                case ((int)OBDELIXInspectorItemType.olJournalItem):
                    return (items & OBDELIXOlExplorerItemTypes.olJournalItem) == OBDELIXOlExplorerItemTypes.olJournalItem;
                case ((int)OBDELIXInspectorItemType.olNoteItem):
                    return (items & OBDELIXOlExplorerItemTypes.olNoteItem) == OBDELIXOlExplorerItemTypes.olNoteItem;
                case ((int)OBDELIXInspectorItemType.olPostItem):
                    return (items & OBDELIXOlExplorerItemTypes.olPostItem) == OBDELIXOlExplorerItemTypes.olPostItem;
                case ((int)OBDELIXInspectorItemType.olDistributionListItem):
                    return (items & OBDELIXOlExplorerItemTypes.olDistributionListItem) == OBDELIXOlExplorerItemTypes.olDistributionListItem;
            }
            return res;
        }
        /// <summary>
        /// Each test is an equality test, not a mask match, so one value sets at most one flag:
        /// 0x2B gives olMail only.
        /// </summary>
        internal static OBDELIXOlInspectorItemTypes ConvertItemClassToOlInspectorItemTypes(int ItemClass)
        {
            // An ItemClass that is not in the list leaves the result at olUnknown.
            OBDELIXOlInspectorItemTypes res = OBDELIXOlInspectorItemTypes.olUnknown;
            if (ItemClass == 0x4)
                res = res | OBDELIXOlInspectorItemTypes.olRecipient;
            if (ItemClass == 0x1A)
                res = res | OBDELIXOlInspectorItemTypes.olAppointment;
            if (ItemClass == 0x35)
                res = res | OBDELIXOlInspectorItemTypes.olMeetingRequest;
            if (ItemClass == 0x36)
                res = res | OBDELIXOlInspectorItemTypes.olMeetingCancellation;
            if (ItemClass == 0x37)
                res = res | OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
            if (ItemClass == 0x38)
                res = res | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
            if (ItemClass == 0x39)
                res = res | OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
            if (ItemClass == 0x28)
                res = res | OBDELIXOlInspectorItemTypes.olContact;
            if (ItemClass == 0x2A)
                res = res | OBDELIXOlInspectorItemTypes.olJournal;
            if (ItemClass == 0x2B)
                res = res | OBDELIXOlInspectorItemTypes.olMail;
            if (ItemClass == 0x2D)
                res = res | OBDELIXOlInspectorItemTypes.olPost;
            if (ItemClass == 0x30)
                res = res | OBDELIXOlInspectorItemTypes.olTask;
            if (ItemClass == 0x31)
                res = res | OBDELIXOlInspectorItemTypes.olTaskRequest;
            if (ItemClass == 0x32)
                res = res | OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
            if (ItemClass == 0x33)
                res = res | OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
            if (ItemClass == 0x34)
                res = res | OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
            if (ItemClass == 0x45)
                res = res | OBDELIXOlInspectorItemTypes.olDistributionList;
            return res;
        }

        /// <summary>
        /// Uses the same eight-case mapping as CheckOlExplorerItemTypes. The difference is that an
        /// unknown value throws an Exception instead of returning a result.
        /// </summary>
        internal static OBDELIXOlExplorerItemTypes ConvertItemTypeToOlExplorerItemType(int ItemType)
        {
            switch (ItemType)
            {
                case ((int)OBDELIXInspectorItemType.olMailItem):
                    return OBDELIXOlExplorerItemTypes.olMailItem;
                case ((int)OBDELIXInspectorItemType.olAppointmentItem):
                    return OBDELIXOlExplorerItemTypes.olAppointmentItem;
                case ((int)OBDELIXInspectorItemType.olContactItem):
                    return OBDELIXOlExplorerItemTypes.olContactItem;
                case ((int)OBDELIXInspectorItemType.olTaskItem):
                    return OBDELIXOlExplorerItemTypes.olTaskItem;
                case ((int)OBDELIXInspectorItemType.olJournalItem):
                    return OBDELIXOlExplorerItemTypes.olJournalItem;
                case ((int)OBDELIXInspectorItemType.olNoteItem):
                    return OBDELIXOlExplorerItemTypes.olNoteItem;
                case ((int)OBDELIXInspectorItemType.olPostItem):
                    return OBDELIXOlExplorerItemTypes.olPostItem;
                case ((int)OBDELIXInspectorItemType.olDistributionListItem):
                    return OBDELIXOlExplorerItemTypes.olDistributionListItem;
            }
            throw new Exception("ConvertItemTypeToOlExplorerItemType: Unknown Item");
        }

        /// <summary>
        /// Uses the same 17 class codes as ConvertItemClassToOlInspectorItemTypes. For example,
        /// item 0x2B returns true only when olMail is set in items. A code outside the list returns
        /// false.
        /// </summary>
        internal static bool CheckOlInspectorItemTypes(OBDELIXOlInspectorItemTypes items, int item)
        {
            bool res = false;
            switch (item)
            {
                case (0x4):
                    return (items & OBDELIXOlInspectorItemTypes.olRecipient) == OBDELIXOlInspectorItemTypes.olRecipient;
                case (0x1A):
                    return (items & OBDELIXOlInspectorItemTypes.olAppointment) == OBDELIXOlInspectorItemTypes.olAppointment;
                case (0x35):
                    return (items & OBDELIXOlInspectorItemTypes.olMeetingRequest) == OBDELIXOlInspectorItemTypes.olMeetingRequest;
                case (0x36):
                    return (items & OBDELIXOlInspectorItemTypes.olMeetingCancellation) == OBDELIXOlInspectorItemTypes.olMeetingCancellation;
                case (0x37):
                    return (items & OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) == OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;
                case (0x38):
                    return (items & OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) == OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;
                case (0x39):
                    return (items & OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) == OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;
                case (0x28):
                    return (items & OBDELIXOlInspectorItemTypes.olContact) == OBDELIXOlInspectorItemTypes.olContact;
                case (0x2A):
                    return (items & OBDELIXOlInspectorItemTypes.olJournal) == OBDELIXOlInspectorItemTypes.olJournal;
                case (0x2B):
                    return (items & OBDELIXOlInspectorItemTypes.olMail) == OBDELIXOlInspectorItemTypes.olMail;
                case (0x2D):
                    return (items & OBDELIXOlInspectorItemTypes.olPost) == OBDELIXOlInspectorItemTypes.olPost;
                case (0x30):
                    return (items & OBDELIXOlInspectorItemTypes.olTask) == OBDELIXOlInspectorItemTypes.olTask;
                case (0x31):
                    return (items & OBDELIXOlInspectorItemTypes.olTaskRequest) == OBDELIXOlInspectorItemTypes.olTaskRequest;
                case (0x32):
                    return (items & OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) == OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;
                case (0x33):
                    return (items & OBDELIXOlInspectorItemTypes.olTaskRequestAccept) == OBDELIXOlInspectorItemTypes.olTaskRequestAccept;
                case (0x34):
                    return (items & OBDELIXOlInspectorItemTypes.olTaskRequestDecline) == OBDELIXOlInspectorItemTypes.olTaskRequestDecline;
                case (0x45):
                    return (items & OBDELIXOlInspectorItemTypes.olDistributionList) == OBDELIXOlInspectorItemTypes.olDistributionList;
            }
            return res;
        }

        internal static bool CheckOlInspectorItemTypes(OBDELIXOlInspectorItemTypes items, OBDELIXOlInspectorItemTypes item)
        {
            // Returns true only when every bit of item is also set in items, so a combined item
            // needs all of its flags. An item with no bits set always gives true.
            return (items & item) == item;
        }

        /// <summary>
        /// Puts the caller's AppWindowProperty into a known blank state. Layout, ItemType,
        /// ContainerType and HostVersion are set to -1, unlike the 0 used for Offset and Splitter,
        /// and Splitter's 0 equals spltOff.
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
        /// Removes at most one trailing ch: ("a;;", ';') gives "a;" and ("abc", ';') gives "abc".
        /// IndexOf starts at Length-1 with a count of 1, so it looks only at the last character. A
        /// null str throws.
        /// </summary>
        public static string WithoutLastChar(string str, char ch)
        {
            if (str.Length == 0) return str;
            else
                if (str.IndexOf(ch, str.Length - 1, 1) == str.Length - 1) return str.Substring(0, str.Length - 1);
                else return str;
        }

        public static bool CompareOBDELIXStrings(string str1, string str2)
        {
            // Both strings are trimmed and then compared ignoring case under the fixed en-US
            // culture, so " Inbox " and "INBOX" are equal. A null argument throws at Trim.
            if (String.Compare(str1.Trim(), str2.Trim(), true, OBDELIXCultureInfo) == 0)	return true;
            else return false;
        }
        /// <summary>
        /// A late-bound call: it looks up a member named CallMethod on the add-in's runtime type
        /// and passes name and args as its two arguments. A missing member raises
        /// MissingMethodException, and an exception inside CallMethod comes back wrapped in
        /// TargetInvocationException.
        /// </summary>
        public static void CallRemoteMethod(Object addinModule, string name, Object[] args)
        {
            addinModule.GetType().InvokeMember("CallMethod", System.Reflection.BindingFlags.InvokeMethod, null, addinModule, new Object[] { name, args });
        }
        public static int IndexOfOBDELIXString(string source, string str)
        {
            // Returns the first match ignoring case under en-US, or -1 when there is none. For
            // example, ("Inbox Folder", "folder") gives 6.
            return OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, CompareOptions.IgnoreCase);
        }

        public static void ReleaseComObject(Object obj)
        {
            try
            {
                // A null obj is skipped. Any exception, such as ArgumentException for a non-COM
                // object, shows a message box instead of propagating, so the caller carries on.
                if (obj != null) Marshal.ReleaseComObject(obj);
            }
            catch { MessageBox.Show("Error ReleaseComObject", "OBDELIXOlFormsManager"); }
        }
        /// <summary>
        /// A fixed en-US culture keeps the comparisons above independent of the machine's current
        /// culture. The true argument lets the user's own settings apply when en-US is the current
        /// culture.
        /// </summary>
        public static System.Globalization.CultureInfo OBDELIXCultureInfo =
            new System.Globalization.CultureInfo("en-US", true);

        internal static string HTMLFileFullName(Object AddinModule)
        {
            // A null add-in gives String.Empty, which DeleteHTMLFile treats as nothing to delete.
            if (AddinModule == null)
                return String.Empty;

            // If USERPROFILE is not set, this returns null and the concatenation treats it as
            // empty, so the path then starts with "\Local Settings".
            string res = Environment.GetEnvironmentVariable("USERPROFILE");
            string addinName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName", System.Reflection.BindingFlags.GetProperty, null, AddinModule, new Object[] { }));
            // For an AddinName of "MyAddin", the result is <profile>\Local Settings\Application
            // Data\MyAddin\MyAddin2003.html.
            res = res + "\\Local Settings\\Application Data\\" + addinName + "\\" + addinName + "2003.html";
            return res;
        }

        /// <summary>
        /// Builds the same base path as HTMLFileFullName without the file name, so the result is
        /// the folder that holds that file.
        /// </summary>
        internal static string HTMLFileRootDir(Object AddinModule)
        {
            if (AddinModule == null)
                return String.Empty;

            string res = Environment.GetEnvironmentVariable("USERPROFILE");
            string addinName = Convert.ToString(AddinModule.GetType().InvokeMember("AddinName", System.Reflection.BindingFlags.GetProperty, null, AddinModule, new Object[] { }));
            res = res + "\\Local Settings\\Application Data\\" + addinName;
            return res;
        }

    }
    #endregion
}
