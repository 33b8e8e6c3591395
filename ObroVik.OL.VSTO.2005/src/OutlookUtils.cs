/*
 * Wraps late-bound calls on Outlook COM objects (explorers, inspectors, items, folders and the
 * application), made through reflection's InvokeMember, so callers pass plain objects and get back
 * values, COM objects or fallbacks. Most getters catch failures and return null, an empty string,
 * zero or false. The explorer helpers report the failure through ADXExceptionManager.DoError
 * first, while the reading-pane and pane-visibility helpers rethrow. Intermediate COM objects such
 * as command bars, namespaces and parent folders are released in finally blocks; objects handed
 * back to the caller are not released here. Folder paths, ancestry and identity are worked out by
 * walking Parent links and comparing EntryID strings.
 */
using System;

namespace ObroVik.OL  {

#region internal
/// <summary>
/// Stateless holder of static helpers: every member is static and the only fields are constants, so
/// the methods can be called in any order and share no state.
/// </summary>
internal class OutlookUtils
{
    /// <summary>
    /// Control type passed to FindControl when looking up the three layout buttons inside the
    /// pop-up's command bar.
    /// </summary>
    private const int msoControlButton = 1;
    /// <summary>
    /// Control type passed to FindControl on the CommandBars collection to find the pop-up whose
    /// CommandBar holds the layout buttons.
    /// </summary>
    private const int msoControlPopup = 10;
    /// <summary>
    /// Value of a button's State property that counts as pressed; any other value means the button
    /// is not selected.
    /// </summary>
    private const int msoButtonDown = -1;

    #region ReadingPaneLayout
    /// <summary>
    /// Locates the pop-up control 31134 in the explorer's CommandBars, takes its CommandBar, then
    /// checks the State of buttons 7221, 7222 and 7223 in that order. The first button whose State
    /// equals msoButtonDown decides the result: 7221 gives Right, 7222 gives Bottom and 7223 gives
    /// Off. If no button is pressed, or a lookup returns null, the result falls back to Off.
    /// </summary>
    public static ADXOlReadingPaneLayout ReadingPaneLayout_(object ExplorerObj)
    {
        try 
        {
            // All intermediate objects start as null so the finally block can release just the
            // ones that were actually obtained, whichever step fails or returns.
            object objCommandBars = null;
            object objStdCBCommandBar = null;
            object objWndControl = null;
            object objLeft = null;
            object objBottom = null;	
            object objRight = null;
            int intState;
	
            try
            {
                objCommandBars = ExplorerObj.GetType().InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, ExplorerObj, new object[] {});
                // A null CommandBars leaves every later object null, so the chain ends without
                // error and the method reaches the Off fallback.
                if (objCommandBars != null)
                {
                    objStdCBCommandBar = objCommandBars.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objCommandBars, new object[] {msoControlPopup, 31134});
                }
                if (objStdCBCommandBar != null) 
                {
                    objWndControl = objStdCBCommandBar.GetType().InvokeMember("CommandBar",System.Reflection.BindingFlags.GetProperty, null, objStdCBCommandBar, new object[] {});
                }
                if (objWndControl != null)
                {	
                    intState = 0;
		
                    objLeft = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton, 7221});
                    if (objLeft != null)
                    {
                        // Convert.ToInt32 turns the late-bound State value into an int before the
                        // comparison with msoButtonDown.
                        intState = Convert.ToInt32(objLeft.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objLeft, new object[] {}));
                        // Returning inside the try still runs the finally block, which releases
                        // whatever has been fetched so far; the remaining buttons are never
                        // queried.
                        if (intState == msoButtonDown)
                            return ADXOlReadingPaneLayout.Right;
                    }

                    objBottom = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton,7222});
                    if (objBottom != null)
                    {
                        intState = Convert.ToInt32(objBottom.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objBottom, new object[] {}));
                        if (intState == msoButtonDown)
                            return ADXOlReadingPaneLayout.Bottom; 
                    }

                    objRight = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton, 7223});
                    if (objRight != null)
                    {
                        intState = Convert.ToInt32(objRight.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objRight, new object[] {}));
                        if (intState == msoButtonDown)
                            return ADXOlReadingPaneLayout.Off; 
                    }
                }
            }
            finally
            {
                // Each COM object obtained here is released once, on both the normal path and the
                // returning path. The explorer passed in is left to the caller.
                if (objCommandBars != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objCommandBars);
                if (objStdCBCommandBar != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objStdCBCommandBar);
                if (objWndControl != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objWndControl);
                if (objLeft != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objLeft);
                if (objBottom != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objBottom);
                if (objRight != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRight);
            }
            // Reached when the pop-up, its command bar or all three buttons are missing, or when
            // none of them is pressed.
            return ADXOlReadingPaneLayout.Off;
        } 
        catch (Exception e) 
        {
            // Exceptions from InvokeMember, such as a missing member or a failed COM call, go back
            // to the caller instead of being turned into a default.
            throw e;
        }
    }
	
    /// <summary>
    /// Walks the same CommandBars, pop-up and button chain as ReadingPaneLayout_. It reports true
    /// only when the State of button 7223 equals msoButtonDown; the answer depends on that button
    /// alone.
    /// </summary>
    public static bool ReadingPaneOff(object ExplorerObj)
    {
        try 
        {
            object objCommandBars = null;
            object objStdCBCommandBar = null;
            object objWndControl = null;
            object objLeft = null;
            object objBottom = null;	
            object objRight = null;
            int intState;
            // The nested try lets the finally block release every fetched COM object before the
            // outer catch rethrows.
            try
            {
                objCommandBars = ExplorerObj.GetType().InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, ExplorerObj, new object[] {});	
                if (objCommandBars != null)
                {		
                    objStdCBCommandBar = objCommandBars.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objCommandBars, new object[] {msoControlPopup, 31134});
                }
                if (objStdCBCommandBar != null) 
                {
                    objWndControl = objStdCBCommandBar.GetType().InvokeMember("CommandBar",System.Reflection.BindingFlags.GetProperty, null, objStdCBCommandBar, new object[] {});
                }
                if (objWndControl != null)
                {
                    intState = 0;
		
                    objLeft = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton, 7221});
                    if (objLeft != null)
                    {
                        intState = Convert.ToInt32(objLeft.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objLeft, new object[] {}));
                    }

                    objBottom = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton,7222});
                    if (objBottom != null)
                    {
                        intState = Convert.ToInt32(objBottom.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objBottom, new object[] {}));
                    }

                    objRight = objWndControl.GetType().InvokeMember("FindControl",System.Reflection.BindingFlags.InvokeMethod, null, objWndControl, new object[] {msoControlButton, 7223});
                    if (objRight != null)
                    {
                        intState = Convert.ToInt32(objRight.GetType().InvokeMember("State",System.Reflection.BindingFlags.GetProperty, null, objRight, new object[] {}));	
                        // Returning from here still passes through the finally block, so all of
                        // the references are released before the caller sees true.
                        if (intState == msoButtonDown) return true;
                    }
                }
            }
            finally
            {
                if (objCommandBars != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objCommandBars);
                if (objStdCBCommandBar != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objStdCBCommandBar);
                if (objWndControl != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objWndControl);
                if (objLeft != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objLeft);
                if (objBottom != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objBottom);
                if (objRight != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRight);
            }
            // Reached when button 7223 is missing or not pressed, or when the chain broke before
            // the buttons were found.
            return false;
        } 
        catch (Exception e) 
        {
            throw e;
        }
    }
    #endregion

    #region IsExplorerPaneVisible
    /// <summary>
    /// Calls the explorer's IsPaneVisible with the pane enum passed as its int value and converts
    /// the answer to bool. Failures are rethrown, not mapped to false.
    /// </summary>
    public static bool IsExplorerPaneVisible(object ExplorerObj, ADXOlPane OLPane)
    {
        try 
        {
            return Convert.ToBoolean(ExplorerObj.GetType().InvokeMember("IsPaneVisible",
                System.Reflection.BindingFlags.InvokeMethod, null, ExplorerObj, new object[] {(int)OLPane}));
        } 
        catch (Exception e) 
        {
            throw e;
        }

    }
    #endregion

    #region GetInspectorCurrentItem
    /// <summary>
    /// Returns the inspector's CurrentItem as a COM object that is not released here. Gives null
    /// for a null inspector or when the property read throws.
    /// </summary>
    public static object GetInspectorCurrentItem(object InspectorObj)
    {
        if (InspectorObj==null) return null;
        try 
        {
            return InspectorObj.GetType().InvokeMember("CurrentItem",
                System.Reflection.BindingFlags.GetProperty, null, InspectorObj, new object[] {});		
        } 
        catch (Exception) 
        {
            return null;
        }
    }
	
    #endregion

    #region GetInspectorCaption
    /// <summary>
    /// Reads the inspector's Caption through Convert.ToString. A null inspector or any failure
    /// gives null rather than an empty string, unlike the folder getters below.
    /// </summary>
    public static string GetInspectorCaption(object InspectorObj)
    {
        if (InspectorObj==null) return null;
        try 
        {	
            return Convert.ToString(InspectorObj.GetType().InvokeMember("Caption",
                System.Reflection.BindingFlags.GetProperty, null, InspectorObj, new object[] {}));		
        } 
        catch (Exception) 
        {
            return null;
        }
    }
	
    #endregion

    #region GetInspectorWordEditor
    /// <summary>
    /// Returns the inspector's WordEditor object, or null for a null inspector or a failed read.
    /// The returned COM reference is not released here.
    /// </summary>
    public static object GetInspectorWordEditor(object InspectorObj)
    {
        if (InspectorObj==null) return null;
        try 
        {	
            return InspectorObj.GetType().InvokeMember("WordEditor",
                System.Reflection.BindingFlags.GetProperty, null, InspectorObj, new object[] {});		
        } 
        catch (Exception) 
        {
            return null;
        }
    }
	
    #endregion

    #region GetMessageClass
    /// <summary>
    /// Reads MessageClass from any item that exposes it. A null item makes GetType throw, and the
    /// catch turns that into an empty string, the same result as for an item without the property.
    /// </summary>
    public static string GetItemMessageClass(object ItemObj)
    {
        string strMessageClass = string.Empty;
        try 
        {	
            strMessageClass =  Convert.ToString(ItemObj.GetType().InvokeMember("MessageClass",
                System.Reflection.BindingFlags.GetProperty, null, ItemObj, null));		
        } 
        catch 
        {
            strMessageClass = string.Empty;
        }		
        return strMessageClass;
    }
	
    /// <summary>
    /// Combines GetInspectorCurrentItem and GetItemMessageClass. It fetches the current item, reads
    /// its class and then releases the item, which was obtained here and is not returned. Gives an
    /// empty string when the inspector is null, has no current item, or any step fails.
    /// </summary>
    public static string GetInspectorMessageClass(object InspectorObj)
    {
        string strResult = string.Empty;
        object objItem = null;
        try 
        {
            objItem = GetInspectorCurrentItem(InspectorObj);
            if (objItem!=null) strResult = GetItemMessageClass(objItem);
        } 
        catch 
        {
            strResult = string.Empty;
        }		
        finally
        {
            // Runs on the success path and the failure path alike, so the item reference never
            // outlives this call.
            if (objItem!=null) System.Runtime.InteropServices.Marshal.ReleaseComObject(objItem);
        }
        return strResult;
    }
    #endregion

    #region IsWordMailInspector
    /// <summary>
    /// Reads the inspector's IsWordMail flag. A null inspector, a missing property or any COM
    /// failure all give false, so false does not tell an error apart from a real false.
    /// </summary>
    public static bool IsWordMailInspector(object InspectorObj)
    {
        bool blnResult = false;
        try 
        {	
            blnResult =  Convert.ToBoolean(InspectorObj.GetType().InvokeMember("IsWordMail",
                System.Reflection.BindingFlags.GetProperty, null, InspectorObj, null));		
        } 
        catch 
        {
            blnResult = false;
        }		
        return blnResult;
    }
    #endregion
	
    #region Folders
    #region GetEntryID
    /// <summary>
    /// Returns the folder's EntryID, the string that CompareFolders and IsUnderFolder compare.
    /// Gives an empty string for a null folder or a failed read.
    /// </summary>
    internal static string GetEntryID(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToString(FolderObj.GetType().InvokeMember("EntryID",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion

    #region GetDefaultItemType
    /// <summary>
    /// Reads DefaultItemType as an int. Both a null folder and a failure give 0, which callers
    /// cannot tell apart from a real 0 value.
    /// </summary>
    internal static int GetDefaultItemType(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToInt32(FolderObj.GetType().InvokeMember("DefaultItemType",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return 0;
        }
        catch
        {
            return 0;
        }
    }
    #endregion

    #region GetFolderMessageClass
    /// <summary>
    /// Reads the folder's DefaultMessageClass. Gives an empty string for a null folder or any
    /// failure.
    /// </summary>
    internal static string GetFolderMessageClass(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToString(FolderObj.GetType().InvokeMember("DefaultMessageClass",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion

    #region GetExplorerItemType
    /// <summary>
    /// Maps the folder's DefaultItemType through Globals.ConvertItemTypeToOlExplorerItemType. A
    /// null or unreadable folder reaches the converter as 0, because GetDefaultItemType catches all
    /// of its own errors.
    /// </summary>
    internal static ADXOlExplorerItemTypes GetExplorerItemType(object FolderObj)
    {
        int intDefaultFolderType = 0;
        intDefaultFolderType = GetDefaultItemType(FolderObj);
        return Globals.ConvertItemTypeToOlExplorerItemType(intDefaultFolderType);			
    }
    #endregion
	
    #region GetWebViewURL
    /// <summary>
    /// Reads the folder's WebViewURL. Gives an empty string for a null folder or any failure.
    /// </summary>
    internal static string GetWebViewURL(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToString(FolderObj.GetType().InvokeMember("WebViewURL",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion

    #region GetWebViewOn
    /// <summary>
    /// Reads the folder's WebViewOn flag. Gives false for a null folder or any failure.
    /// </summary>
    internal static bool GetWebViewOn(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToBoolean(FolderObj.GetType().InvokeMember("WebViewOn",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return false;
        }
        catch
        {
            return false;
        }
    }
    #endregion

    #region GetFolderInfo
    /// <summary>
    /// Fills five ref values from one folder by calling the single-property getters in turn. A null
    /// folder leaves every ref argument untouched, so callers keep whatever they passed in.
    /// FolderObj is passed by ref but is never reassigned here.
    /// </summary>
    internal static void GetFolderInfo(ref object FolderObj, ref string FullFolderName, ref int DefaultItemType,
        ref string WebViewURL, ref bool WebViewOn, ref string EntryID)
    {
        if (FolderObj!=null) 
        {
            try
            {	
                // GetFullFolderName has no catch of its own, unlike the four getters after it.
                // Because it runs first, a failure while walking the path skips the rest and lands
                // in the catch, which resets all five values.
                FullFolderName =  GetFullFolderName(FolderObj);
                DefaultItemType = GetDefaultItemType(FolderObj);
                WebViewURL = GetWebViewURL(FolderObj);
                WebViewOn = GetWebViewOn(FolderObj);
                EntryID = GetEntryID(FolderObj);
            }
            catch
            {
                FullFolderName = string.Empty;
                DefaultItemType = 0;
                WebViewURL = string.Empty;
                WebViewOn = false;
                EntryID = string.Empty;
            }
        }
    }
    #endregion

    #region GetParentFolder
    /// <summary>
    /// Returns whatever object the folder reports as its Parent; nothing here checks that object's
    /// type. Gives null for a null folder or a failed read, and the result is not released here.
    /// </summary>
    internal static object GetParentFolder(object FolderObj)
    {
        if (FolderObj==null) 
            return null;
		
        try
        {
            return FolderObj.GetType().InvokeMember("Parent",
                System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {});
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region GetFolderName
    /// <summary>
    /// Reads the folder's own Name, without any parent path. Gives an empty string for a null
    /// folder or any failure.
    /// </summary>
    internal static string GetFolderName(object FolderObj)
    {
        try
        {
            if (FolderObj!=null) 
                return Convert.ToString(FolderObj.GetType().InvokeMember("Name",
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {}));
            else
                return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }
    #endregion

    #region GetFullFolderName
    /// <summary>
    /// Builds a backslash-separated path by starting at the folder, climbing Parent links and
    /// prepending each Name. The climb continues only while the current object answers
    /// QueryInterface for IDENT, so it stops at the first ancestor that fails that test. Example:
    /// folder C under B under A becomes "\A\B\C" in the loop, and stripping the leading separator
    /// gives "A\B\C". If the starting object itself fails the test, the result is empty.
    /// </summary>
    public static string GetFullFolderName(object FolderObj)
    {
        // Interface identifier used as the stop test: an object that does not support it ends the
        // walk.
        System.Guid IDENT = new System.Guid("00063006-0000-0000-C000-000000000046");

        object objTmpObj = null;
        object objParent = null;		
	
        IntPtr pTmp = IntPtr.Zero;		
        // Raw IUnknown pointer for the starting object. GetIUnknownForObject adds a reference,
        // which is released after the QueryInterface below.
        IntPtr unkPointer = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(FolderObj);
						
        string strFullName = string.Empty, strTmpName;
		
        if (unkPointer==IntPtr.Zero) 
            return string.Empty;

        try
        {
            // Wraps the pointer as the managed object that the loop uses for its late-bound Name
            // and Parent calls.
            objTmpObj =  System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(unkPointer);
            objParent = objTmpObj;
			
            // pTmp becomes non-zero only when the object supports IDENT. That pointer acts as the
            // loop's continue flag and carries a reference of its own.
            System.Runtime.InteropServices.Marshal.QueryInterface(unkPointer, ref IDENT, out pTmp);
            // Balances the reference added by GetIUnknownForObject; from here on the wrapper
            // obtained above is what the loop uses.
            System.Runtime.InteropServices.Marshal.Release(unkPointer);
	
            while (pTmp!=IntPtr.Zero) 
            {
                // The queried pointer only serves as a yes/no answer, so its reference is dropped
                // at once and pTmp is reset. This ends the loop unless the parent passes the same
                // test.
                System.Runtime.InteropServices.Marshal.Release(pTmp);
                pTmp = IntPtr.Zero;			

                strTmpName = Convert.ToString(objTmpObj.GetType().InvokeMember("Name",
                    System.Reflection.BindingFlags.GetProperty, null, objTmpObj, new object[] { }));
                // Prepending builds the path from leaf to root: after visiting C and then B,
                // strFullName is "\B\C".
                strFullName = @"\" + strTmpName + strFullName;
	
                // A failed Parent read is treated as the top of the chain: objParent becomes null,
                // pTmp stays zero and the loop ends.
                try
                {					
                    objParent = objTmpObj.GetType().InvokeMember("Parent", 
                        System.Reflection.BindingFlags.GetProperty, null, objTmpObj, new object[] {});
                }
                catch
                {
                    objParent = null;
                }
                finally
                {
                    // Each level is released once its name and parent have been read, so at most
                    // one level is held between iterations.
                    Globals.ReleaseComObject(objTmpObj);
                    objTmpObj=null;
                }	
			
                // Repeats the QueryInterface test on the parent. The parent becomes the next
                // current object even when it fails the test; in that case the loop ends and the
                // outer finally releases it.
                if (objParent!=null) 
                {
                    unkPointer = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(objParent);
                    System.Runtime.InteropServices.Marshal.QueryInterface(unkPointer, ref IDENT, out pTmp);
                    System.Runtime.InteropServices.Marshal.Release(unkPointer);
                    objTmpObj = objParent;
                }
            }
	
            // Strips only the single leading separator. An empty result is returned as it is.
            if (strFullName != string.Empty)
                if (strFullName[0] == '\\') 
                    strFullName = strFullName.Remove(0, 1);
        
        }
        finally
        {
            // Releases the last parent held, which is still set when the walk stopped because that
            // parent failed the IDENT test. If an exception escapes, it reaches the caller after
            // this runs.
            if (objTmpObj!=null) Globals.ReleaseComObject(objTmpObj);
        }
        return strFullName;
    }

    #endregion

    #region CompareFolders
    /// <summary>
    /// Folders are compared by EntryID using Globals.CompareADXStrings. Null input, a failed
    /// read, or an empty ID on either side gives false, so two folders with no ID never match.
    /// </summary>
    internal static bool CompareFolders(object FolderObj1, object FolderObj2)
    {
        string strFolderEntryID1 = string.Empty;			
        string strFolderEntryID2 = string.Empty;			

        if ((FolderObj1==null) || (FolderObj2==null)) 
            return false;

        try
        {
            strFolderEntryID1 = Convert.ToString(FolderObj1.GetType().InvokeMember("EntryID",
                System.Reflection.BindingFlags.GetProperty, null, FolderObj1, new object[] {}));
            // Checking the first ID before reading the second skips the second COM call when no
            // match is possible.
            if (strFolderEntryID1==string.Empty) return false;	

            strFolderEntryID2 = Convert.ToString(FolderObj2.GetType().InvokeMember("EntryID",
                System.Reflection.BindingFlags.GetProperty, null, FolderObj2, new object[] {}));
            if (strFolderEntryID2==string.Empty) return false;					
        }
        catch
        {
            return false;
        }
        // Reached only with two non-empty IDs. How equality is decided, for example how case is
        // handled, is up to Globals.CompareADXStrings.
        return Globals.CompareADXStrings(strFolderEntryID1, strFolderEntryID2);
    }
    #endregion

    #region SetWebView
    /// <summary>
    /// Assigns WebViewURL and then WebViewOn on the folder. A failed assignment is not reported to
    /// the caller, and a null folder makes the method do nothing.
    /// </summary>
    internal static void SetWebView(object FolderObj, string WebViewURL, bool WebViewOn)
    {
        string strTmp;
	
        try
        {
            if (FolderObj!=null) 
            {	
                FolderObj.GetType().InvokeMember("WebViewURL", System.Reflection.BindingFlags.SetProperty, 
                    null, FolderObj, new object[] {WebViewURL});
                FolderObj.GetType().InvokeMember("WebViewOn", System.Reflection.BindingFlags.SetProperty, 
                    null, FolderObj, new object[] {WebViewOn});
            }
        }
        catch
        {
            strTmp = GetFullFolderName(FolderObj);
        }
        return;
    }
    #endregion
    #endregion

    #region Explorer Methods
    #region GetActiveExplorer
    /// <summary>
    /// Calls the application's ActiveExplorer as a method and returns the explorer unreleased.
    /// Gives null for a null application, and null after reporting the error to DoError under
    /// "GetActiveExplorer".
    /// </summary>
    internal static object GetActiveExplorer(object OutlookAppObj)
    {
        try
        {
            if (OutlookAppObj != null)
                return OutlookAppObj.GetType().InvokeMember("ActiveExplorer",
                    System.Reflection.BindingFlags.InvokeMethod,
                    null, OutlookAppObj, new object[] { });
            else
                return null;
        }
        catch (Exception e)
        {
            ADXExceptionManager.DoError(e, null, "GetActiveExplorer");
            return null;
        }
    }
    #endregion

    #region GetActiveInspector
    /// <summary>
    /// Same pattern as GetActiveExplorer for ActiveInspector: gives null for a null application or
    /// after DoError reports a failure.
    /// </summary>
    internal static object GetActiveInspector(object OutlookAppObj)
    {
        try
        {
            if (OutlookAppObj != null)
                return OutlookAppObj.GetType().InvokeMember("ActiveInspector",
                    System.Reflection.BindingFlags.InvokeMethod,
                    null, OutlookAppObj, new object[] { });
            else 
                return null;
        }
        catch (Exception e)
        {
            ADXExceptionManager.DoError(e, null, "GetActiveInspector");
            return null;
        }
    }
    #endregion

    #region GetExplorerByHandle
    /// <summary>
    /// Searches the Explorers collection for the explorer whose handle, read through
    /// WindowsAPI.GetExplorerWindowHandle, equals the requested one. Items are read with indexes 1
    /// to Count, so three explorers are checked with i = 1, 2 and 3. The matching explorer is
    /// returned unreleased, and each non-matching one is released before the loop moves on. A
    /// failure on any single explorer ends the search with null instead of trying the rest.
    /// </summary>
    internal static object GetExplorerByHandle(object OutlookAppObj, int ExploereWindowHandle)
    {
        object objExplorers = null;
        try
        {			
            try
            {
                // OutlookAppObj is not null-checked here, so a null application throws; the outer
                // catch reports it and the method returns null.
                objExplorers = OutlookAppObj.GetType().InvokeMember("Explorers",
                    System.Reflection.BindingFlags.GetProperty, null, OutlookAppObj, new object[] { });
                if (objExplorers != null)
                {
                    int counter = 0;
                    counter = Convert.ToInt32(objExplorers.GetType().InvokeMember("Count",
                        System.Reflection.BindingFlags.GetProperty, null, objExplorers, new object[] { }));
                    for (int i = 1; i <= counter; i++)
                    {
                        object objAExplorer = null;
                        try
                        {
                            // Item is read as an indexed property with i as its argument, in line
                            // with the loop's 1-based bounds.
                            objAExplorer = objExplorers.GetType().InvokeMember("Item", 
                                System.Reflection.BindingFlags.GetProperty, null, objExplorers, new object[] {i});
                            if (objAExplorer != null)
                            {
                                int tmp = 
                                    (int)WindowsAPI.GetExplorerWindowHandle(objAExplorer);
                                // Returning from inside the loop still runs the finally, which
                                // releases the Explorers collection but not the explorer being
                                // returned.
                                if (tmp == ExploereWindowHandle)
                                    return objAExplorer;
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objAExplorer);
                                    objAExplorer = null;
                                }
                            }
                        }
                        catch
                        {
                            if (objAExplorer != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objAExplorer);
                                objAExplorer = null;
                            }
                            // Ends the whole search at the first explorer that fails. The
                            // enclosing finally still releases the collection.
                            return null;
                        }
                    }
                }
            }
            finally
            {
                if (objExplorers != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objExplorers);
            }
        }
        catch (Exception e)
        {
            // Reports the failure under "ExplorersByHandle" and then falls through to the null
            // return.
            ADXExceptionManager.DoError(e, null, "ExplorersByHandle");
        }
        return null;
    }
    #endregion

    #region GetExplorers
    /// <summary>
    /// Returns the Explorers collection without releasing it. Gives null for a null application,
    /// and null after DoError when the read fails.
    /// </summary>
    internal static object GetExplorers(object OutlookAppObj)
    {
        try
        {
            if (OutlookAppObj!=null) 
                return OutlookAppObj.GetType().InvokeMember("Explorers",
                    System.Reflection.BindingFlags.GetProperty, null, OutlookAppObj, new object[] {});
        }
        catch (Exception e) 
        {
            ADXExceptionManager.DoError(e, null, "GetExplorersObj");
        }
        return null;
    }
    #endregion

    #region ExplorersCount
    /// <summary>
    /// Counts open explorers by reading Explorers.Count and releases the collection through
    /// Globals.ReleaseComObject in the finally block. Gives 0 for a null application or a null
    /// collection, and -1 when any call throws, so an error can be told apart from an empty
    /// collection.
    /// </summary>
    internal static int ExplorersCount(object OutlookAppObj)
    {
        int intResult = 0;		
        try
        {
            object objExplorers = null;
            try
            {
                if (OutlookAppObj!=null) 
                {
                    objExplorers = OutlookAppObj.GetType().InvokeMember("Explorers", 
                        System.Reflection.BindingFlags.GetProperty, null, OutlookAppObj, new object[] {});
                    if (objExplorers!=null) 
                        intResult = Convert.ToInt32(objExplorers.GetType().InvokeMember("Count",
                            System.Reflection.BindingFlags.GetProperty,
                            null, objExplorers, new object[] {}));
                }				
            }
            finally
            {
                if (objExplorers!=null) 
                {
                    Globals.ReleaseComObject(objExplorers);
                    objExplorers = null;
                }
            }
        }
        catch (Exception e) 
        {
            // -1 marks a failure; 0 is kept for a real count of zero or for missing input.
            intResult = -1;
            ADXExceptionManager.DoError(e, null, "ExplorersCount");
        }
        return intResult;
    }
    #endregion
    #endregion

    #region GetDefaultFolder
    /// <summary>
    /// Gets the MAPI namespace from the application and calls its GetDefaultFolder with the
    /// requested folder enum. The namespace is released in the finally block on every path; the
    /// folder returned is not. A null application, a null namespace or any failure gives null, and
    /// the outer catch also covers an exception from the release in the finally.
    /// </summary>
    internal static object GetDefaultFolder(object OutlookAppObj, ADXOlDefaultFolders DefaultFolder)
    {
        object objResult = null;
        try
        {
            object objOutlookNamespace = null;
            try
            {
                objOutlookNamespace =  OutlookAppObj.GetType().InvokeMember("GetNamespace",
                    System.Reflection.BindingFlags.GetProperty, 
                    null, OutlookAppObj, new object[] {"MAPI"});				
                // Returning here still passes through the finally, which finds nothing to release.
                if (objOutlookNamespace==null) return null;

                objResult = objOutlookNamespace.GetType().InvokeMember("GetDefaultFolder", 
                    System.Reflection.BindingFlags.InvokeMethod, 
                    null, objOutlookNamespace, new object[] {DefaultFolder});

                return objResult;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (objOutlookNamespace!=null) 
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objOutlookNamespace);
                    objOutlookNamespace = null;
                }
            }	
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region IsUnderFolder
    /// <summary>
    /// Decides whether FolderObj is RootFolderObj or one of its descendants. It compares EntryIDs
    /// and, if they differ, recurses on FolderObj's Parent. Example with root A and folder C under
    /// B under A: the calls compare C, then B, then A, and the third call returns true. The
    /// recursion ends with false when an argument is null or an EntryID or Parent read throws. Each
    /// level's parent is released only after the deeper call returns, so the whole chain is held
    /// until the innermost call finishes.
    /// </summary>
    internal static bool IsUnderFolder(object RootFolderObj, object FolderObj)
    {
        if (RootFolderObj == null || FolderObj == null) return false;
		
        string strRootFolderEntryID = string.Empty;
        string strFolderEntryID = string.Empty;
		
        try
        {
            strFolderEntryID = Convert.ToString(FolderObj.GetType().InvokeMember("EntryID",
                System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] { }));
            strRootFolderEntryID = Convert.ToString(RootFolderObj.GetType().InvokeMember("EntryID",
                System.Reflection.BindingFlags.GetProperty, null, RootFolderObj, new object[] { }));
        }
        catch 
        {
            return false;
        }		
		
        // An empty EntryID never counts as a match, so an object without an ID moves on to its
        // parent instead of matching an empty root ID.
        if (strFolderEntryID!=string.Empty&&Globals.CompareADXStrings(strFolderEntryID, strRootFolderEntryID)) 
            return true;

        object objTmpFolder = null;

        try
        {
            try
            {
                objTmpFolder = FolderObj.GetType().InvokeMember("Parent", 
                    System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] { });
            }
            catch
            {
                return false;
            }
            // The recursive result is returned unchanged; the finally block then releases this
            // level's parent.
            return IsUnderFolder(RootFolderObj, objTmpFolder);
        }
        finally
        {
            if (objTmpFolder!=null) 
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objTmpFolder);
                objTmpFolder = null;
            }
        }
    }
    #endregion

    #region IsUnderOutbox
    /// <summary>
    /// Returns false unless all three arguments are non-null. Otherwise it asks IsUnderFolder
    /// whether FolderObj lies in the outbox's subtree.
    /// </summary>
    internal static bool IsUnderOutbox(object OutlookAppObj, object FolderObj, object OutboxFolderObj)
    {
        if (FolderObj!=null && OutlookAppObj!=null && OutboxFolderObj!=null) 
            return IsUnderFolder(OutboxFolderObj, FolderObj);
        else
            return false;	
    }
    #endregion

    #region IsUnderPublicFolders
    /// <summary>
    /// Same guard as IsUnderOutbox, with the public folder object as the root passed to
    /// IsUnderFolder.
    /// </summary>
    internal static bool IsUnderPublicFolders(object OutlookAppObj, object FolderObj, object PublicFolderObj)
    {
        if (FolderObj!=null && OutlookAppObj!=null && PublicFolderObj!=null) 
            return IsUnderFolder(PublicFolderObj, FolderObj);
        else
            return false;	
    }
    #endregion	

    #region GetInboxFolder
    /// <summary>
    /// Shortcut for GetDefaultFolder with olFolderInbox. The folder returned is not released here.
    /// </summary>
    internal static object GetInboxFolder(object OutlookAppObj)
    {
        if (OutlookAppObj==null) 
            return null;
	
        try
        {
            return GetDefaultFolder(OutlookAppObj, ADXOlDefaultFolders.olFolderInbox);
        }
        catch
        {
            return null;
        }
    }

    #endregion

    #region GetOutboxFolder
    /// <summary>
    /// Shortcut for GetDefaultFolder with olFolderOutbox. The folder returned is not released here.
    /// </summary>
    internal static object GetOutboxFolder(object OutlookAppObj)
    {
        if (OutlookAppObj==null) 
            return null;
		
        try
        {
            return GetDefaultFolder(OutlookAppObj, ADXOlDefaultFolders.olFolderOutbox);
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region GetPublicFoldersAllPublicFolders
    /// <summary>
    /// Shortcut for GetDefaultFolder with olPublicFoldersAllPublicFolders. The folder returned is
    /// not released here.
    /// </summary>
    internal static object GetPublicFoldersAllPublicFolders(object OutlookAppObj)
    {
        if (OutlookAppObj==null) 
            return null;
	
        try
        {
            return GetDefaultFolder(OutlookAppObj, ADXOlDefaultFolders.olPublicFoldersAllPublicFolders);
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region GetPublicFolders
    /// <summary>
    /// Takes the All Public Folders default folder and returns its Parent. The intermediate folder
    /// is released in the finally block once its parent has been read; only the parent goes back to
    /// the caller. Any failure gives null.
    /// </summary>
    internal static object GetPublicFolders(object OutlookAppObj)
    {
        if (OutlookAppObj==null) 
            return null;

        try
        {
            object objAllPublicFolders = null;
            try
            {
                objAllPublicFolders = GetDefaultFolder
                    (OutlookAppObj, ADXOlDefaultFolders.olPublicFoldersAllPublicFolders);
                // Returning here still runs the finally block, which has nothing to release
                // because the folder is null.
                if (objAllPublicFolders==null) return null;
				
                return GetParentFolder(objAllPublicFolders);
            }
            finally
            {
                if (objAllPublicFolders!=null) 
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objAllPublicFolders);
            }
        }
        catch
        {
            return null;
        }
    }
    #endregion	
	
    #region GetFolderItems
    /// <summary>
    /// Returns the folder's Items collection unreleased. Gives null for a null folder or a failed
    /// read.
    /// </summary>
    internal static object GetFolderItems(object FolderObj)
    {
        try
        {
            if (FolderObj==null) 
                return null;

            return FolderObj.GetType().InvokeMember("Items",
                System.Reflection.BindingFlags.GetProperty, null, FolderObj, new object[] {});
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region NewRefObj
    /// <summary>
    /// Gets the object's IUnknown pointer, releases the reference that GetIUnknownForObject added,
    /// then wraps the pointer again with GetObjectForIUnknown. The result is a managed reference to
    /// the same COM identity. Null input gives null.
    /// </summary>
    internal static object NewRefObj(object Obj)
    {
        if (Obj!=null) 
        {
            IntPtr pIUnknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(Obj);
            System.Runtime.InteropServices.Marshal.Release(pIUnknown);
            return System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pIUnknown);
        }
        else 
            return null;		
    }

    #endregion

    #region FolderFromEntryID
    /// <summary>
    /// Resolves an EntryID through the MAPI namespace's GetFolderFromID and returns the folder
    /// unreleased. The inner finally releases the namespace on both the return path and the
    /// exception path. A null application, a null namespace or any failure gives null.
    /// </summary>
    internal static object FolderFromEntryID(object OutlookAppObj, string EntryID)
    {
		
        try
        {
            if (OutlookAppObj!=null) 
            {
                object objMapiNameSpace = OutlookAppObj.GetType().InvokeMember("GetNamespace", 
                    System.Reflection.BindingFlags.GetProperty, null, OutlookAppObj, new object[] {"MAPI"});

                try
                {
                    if (objMapiNameSpace!=null) 
                    {
                        return objMapiNameSpace.GetType().InvokeMember("GetFolderFromID",
                            System.Reflection.BindingFlags.InvokeMethod,
                            null, objMapiNameSpace, new object[] {EntryID});
                    }
                    else
                        return null;
                }
                finally
                {
                    if (objMapiNameSpace!=null) 
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objMapiNameSpace);
                        objMapiNameSpace = null;
                    }
                }			
            }
            else
                return null;
        }
        catch
        {
            return null;
        }		
    }
    #endregion

    #region SetExplorerFolder
    /// <summary>
    /// Shows the folder in the explorer according to the Outlook version. v2000 and v2002 assign
    /// the CurrentFolder property; v2003 and v2007 call SelectFolder. Any other version value does
    /// nothing. Failures are reported through DoError rather than thrown.
    /// </summary>
    internal static void SetExplorerFolder(object ExplorerObj, object FolderObj, 
        ADXOutlookVersion OutlookVersion)
    {
        try
        {
            if (OutlookVersion == ADXOutlookVersion.v2000)
                ExplorerObj.GetType().InvokeMember("CurrentFolder",
                    System.Reflection.BindingFlags.SetProperty, null, ExplorerObj, new object[] { FolderObj });
            if (OutlookVersion == ADXOutlookVersion.v2002)
                ExplorerObj.GetType().InvokeMember("CurrentFolder",
                    System.Reflection.BindingFlags.SetProperty, null, ExplorerObj, new object[] { FolderObj });
            if (OutlookVersion == ADXOutlookVersion.v2003)
                ExplorerObj.GetType().InvokeMember("SelectFolder", 
                    System.Reflection.BindingFlags.InvokeMethod, null, ExplorerObj, new object[] { FolderObj });
            if (OutlookVersion == ADXOutlookVersion.v2007)
                ExplorerObj.GetType().InvokeMember("SelectFolder", 
                    System.Reflection.BindingFlags.InvokeMethod, null, ExplorerObj, new object[] { FolderObj });

        }
		
        catch (Exception e)
        {
            ADXExceptionManager.DoError(e, null, "OutlookUtils.SetExplorerFolder");
        }
    }
    #endregion

    #region GetCurrentFolder
    /// <summary>
    /// Returns the explorer's CurrentFolder unreleased. Gives null for a null explorer, and null
    /// after DoError reports a failed read.
    /// </summary>
    internal static object GetCurrentFolder(object ExplorerObj)
    {
        try
        {
            if (ExplorerObj != null)
                return ExplorerObj.GetType().InvokeMember("CurrentFolder",
                    System.Reflection.BindingFlags.GetProperty, null, ExplorerObj, new object[] { });
            else
                return null;
        }		
        catch (Exception e) 
        {
            ADXExceptionManager.DoError(e, null, "OutlookUtils.GetCurrentFolder");
            return null;
        }
    }
    #endregion

    #region GetExplorerCaption
    /// <summary>
    /// Returns the explorer's Caption as a string. Gives null for a null explorer, and null after
    /// DoError reports a failure.
    /// </summary>
    internal static string GetExplorerCaption(object ExplorerObj)
    {
        try
        {
            if (ExplorerObj != null)
                return Convert.ToString(ExplorerObj.GetType().InvokeMember("Caption",
                    System.Reflection.BindingFlags.GetProperty, null, ExplorerObj, new object[] { }));
            else
                return null;
        }		
        catch (Exception e) 
        {
            ADXExceptionManager.DoError(e, null, "OutlookUtils.GetExplorerCaption");
            return null;
        }
    }
    #endregion

    #region GetEntryIDCurrentFolder
    /// <summary>
    /// Returns the EntryID of the explorer's current folder and releases that folder in the finally
    /// block. Gives an empty string when there is no explorer or no current folder.
    /// </summary>
    internal static string GetEntryIDCurrentFolder(object ExplorerObj)
    {
        object objFolder = null;
        try
        {			
            objFolder = GetCurrentFolder(ExplorerObj);
            if (objFolder!=null) 
                return GetEntryID(objFolder);
            else
                return string.Empty;

        }
        catch (Exception e) 
        {
            ADXExceptionManager.DoError(e, null, "OutlookUtils.GetEntryIDCurrentFolder");
            // Unlike the empty string returned when there is no folder, an unexpected error
            // returns null after being reported, so callers can receive both empty and null.
            return null;
        }
        finally 
        {
            if (objFolder!=null) 
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objFolder);
        }
    }
    #endregion	
}
#endregion
}
