using System;
using System.Runtime.InteropServices;
    
namespace ObroVik.VSTO
{
  #region Office interfaces
  /// <summary>
  /// Each interface here is a COM event source declared for .NET. ComImport with this Guid makes it
  /// the interface ID used when looking up the connection point, so a wrong Guid means no events
  /// arrive. InterfaceIsIDispatch means calls come through IDispatch::Invoke and are matched only
  /// by DispId. Member names and order carry no weight, but every DispId must match the source
  /// exactly.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006308C-0000-0000-C000-000000000046")]
  public interface INameSpaceEvents
  {
    /// <summary>
    /// The same DispId is used for OptionsPagesAdd in the application interfaces below. Ids only
    /// need to be unique within one interface, so this does not clash.
    /// </summary>
    [DispId(0xF005)]
    void OptionsPagesAdd(object pages, object folder);
    [DispId(0xFC2D)]
    void AutoDiscoverComplete();

  }
  /// <summary>
  /// The numbered interfaces that follow repeat these members under the same DispIds and add new
  /// ones. Whichever interface is advised decides which events can be received.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006304E-0000-0000-C000-000000000046")]
  public interface IOutlookApplicationEvents
  {
    /// <summary>
    /// Being a ref parameter, cancel is passed back to the caller. Setting it to true in the
    /// handler is how the handler asks the caller to cancel the send.
    /// </summary>
    [DispId(0xF002)]
    void ItemSend(object item, ref bool cancel);
    [DispId(0xF003)]
    void NewMail();
    [DispId(0xF004)]
    void Reminder(object item);
    [DispId(0xF005)]
    void OptionsPagesAdd(object pages);
    [DispId(0xF006)]
    void Startup();
    [DispId(0xF007)]
    void Quit();
  }
  /// <summary>
  /// The inherited members here are declared with an int return, unlike the same members in
  /// IOutlookApplicationEvents. Keep the signatures aligned with the interface a sink actually
  /// implements.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006300E-0000-0000-C000-000000000046")]
  public interface IOutlookApplicationEvents_10
  {
    [DispId(0xF002)]
    int ItemSend(object item, ref bool cancel);
    [DispId(0xF003)]
    int NewMail();
    [DispId(0xF004)]
    int Reminder(object item);
    [DispId(0xF005)]
    int OptionsPagesAdd(object pages);
    [DispId(0xF006)]
    int Startup();
    [DispId(0xF007)]
    int Quit();
    /// <summary>
    /// This and the next two members exist only from this interface onward. A sink advised on
    /// IOutlookApplicationEvents never receives them.
    /// </summary>
    [DispId(0xFA6A)]
    void AdvancedSearchComplete(object searchObject);
    [DispId(0xFA6B)]
    void AdvancedSearchStopped(object searchObject);
    [DispId(0xFA90)]
    void MAPILogonComplete();
  }
  /// <summary>
  /// This interface is a superset of IOutlookApplicationEvents_10 with NewMailEx added. Keep the
  /// shared DispIds identical across all three interfaces.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006302C-0000-0000-C000-000000000046")]
  public interface IOutlookApplicationEvents_11
  {
    [DispId(0xF002)]
    int ItemSend(object item, ref bool cancel);
    [DispId(0xF003)]
    int NewMail();
    [DispId(0xF004)]
    int Reminder(object item);
    [DispId(0xF005)]
    int OptionsPagesAdd(object pages);
    [DispId(0xF006)]
    int Startup();
    [DispId(0xF007)]
    int Quit();
    [DispId(0xFA6A)]
    int AdvancedSearchComplete(object searchObject);
    [DispId(0xFA6B)]
    int AdvancedSearchStopped(object searchObject);
    [DispId(0xFA90)]
    int MAPILogonComplete();
    /// <summary>
    /// The argument is marshalled as a UTF-16 string pointer, as the MarshalAs attribute states.
    /// Changing the MarshalAs changes how the incoming text is read.
    /// </summary>
    [DispId(0xFAB5)]
    void NewMailEx([MarshalAs (UnmanagedType.LPWStr)]string entryIDCollection);
  }
  
  #endregion

  /// <summary>
  /// The forms control interfaces share most members with the same DispIds. Click is the exception:
  /// it is -600 here and on images and labels, but -610 on check boxes, combo boxes, list boxes,
  /// option buttons and toggle buttons. Copy members between interfaces with their own ids, not
  /// this one's.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("7B020EC1-AF6C-11CE-9F46-00AA00574A4F")]
  public interface IMSFormsButtonEvents
  {
    /// <summary>
    /// Cancel and effect are typed as object, not bool or int. The handler receives whatever
    /// wrapper the source passes and must not assume a primitive.
    /// </summary>
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(-600)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    /// <summary>
    /// Error takes strings marshalled as LPWStr, like NewMailEx. Its parameter types must stay as
    /// declared for Invoke to bind the arguments.
    /// </summary>
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  /// <summary>
  /// Click here uses DispId -610, not the -600 used by the button interface.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D42-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsCheckBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    /// <summary>
    /// The id -610 differs from IMSFormsButtonEvents.Click (-600), and the dispatcher matches by id
    /// alone.
    /// </summary>
    [DispId(-610)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D32-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsComboBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-610)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    /// <summary>
    /// DropButtonClick is 0x7D2 here and in IMSFormsTextBoxEvents. The text box interface declares
    /// no Click.
    /// </summary>
    [DispId(0x7D2)]
    void DropButtonClick();
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  /// <summary>
  /// Images and labels raise no keyboard events in these declarations, so no Key members are
  /// listed.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("4C5992A5-6926-101B-9992-00000B65C6F9")]
  public interface IMSFormsImageEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(-600)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }
  
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("978C9E22-D4B0-11CE-BF2D-00AA003F40D0")]
  public interface IMSFormsLabelControlEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(-600)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D22-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsListBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-610)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D52-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsOptionButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-610)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  /// <summary>
  /// The scroll bar and spin button declarations have no mouse or click members. Scroll and
  /// SpinUp/SpinDown use small positive ids, 5 to 7.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("7B020EC2-AF6C-11CE-9F46-00AA00574A4F")]
  public interface IMSFormsScrollBarEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(7)]
    void Scroll();
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("79176FB2-B7F2-11CE-97EF-00AA006D2776")]
  public interface IMSFormsSpinButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(5)]
    void SpinUp();
    [DispId(6)]
    void SpinDown();
  }

  /// <summary>
  /// Unlike the other editable controls, no Click member is declared here.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D12-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsTextBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(0x7D2)]
    void DropButtonClick();
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D62-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsToggleButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, OBDELIXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, OBDELIXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-610)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }
  
  #region MapPoint interfaces
  /// <summary>
  /// These DispIds are large fixed values taken from the source's type library. Enter them exactly
  /// rather than as small ordinals.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("91848759-5033-4956-8E9C-B840F11C6045")]
  public interface IMapPointApplicationEvents
  {
    [DispId(100930817)]
    void New();
    [DispId(100930818)]
    void Open();
    [DispId(100930819)]
    void Quit();
    /// <summary>
    /// Cancel is ref, so setting it to true is passed back to the caller. saveAsUI is input only.
    /// </summary>
    [DispId(100930820)]
    void BeforeSave(bool saveAsUI, ref bool cancel);
    /// <summary>
    /// Setting cancel to true is passed back to the caller to ask it not to close.
    /// </summary>
    [DispId(100930821)]
    void BeforeClose(ref bool cancel);
  }
  
  #endregion
  
}
