/*
 * Declares the COM shapes through which the add-in reaches Office hosts, MapPoint and Forms
 * controls: dispatch interfaces that host objects are cast to, event-sink interfaces that a host's
 * connection point calls into, the ribbon interfaces, and enums of host codes. A cast to any of
 * these interfaces tests its Guid. On the dispatch interfaces a call finds its member by name, and
 * an event finds its sink method by DispId, so member order does not matter but every DispId must
 * equal the one the host fires. IOLEWindow and the ribbon interfaces are vtable-based, and there
 * member order is binding. The enums pass the host's numbers through unchanged, so each value must
 * stay equal to the host's code.
 */
using System;
using System.Runtime.InteropServices;
    
namespace ObroVik.VSTO
{
  #region Office interfaces
  /// <summary>
  /// Sink for NameSpace events. Its OptionsPagesAdd also takes a folder besides the pages, so it
  /// cannot share a handler signature with the application-level OptionsPagesAdd, even though both
  /// use DispId 0xF005.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006308C-0000-0000-C000-000000000046")]
  public interface INameSpaceEvents
  {
    [DispId(0xF005)]
    void OptionsPagesAdd(object pages, object folder);
    /// <summary>
    /// Takes no arguments, so a handler learns nothing from the call itself beyond the fact that it
    /// happened.
    /// </summary>
    [DispId(0xFC2D)]
    void AutoDiscoverComplete();

  }
  /// <summary>
  /// The first of three Outlook application sink shapes. IOutlookApplicationEvents_10 and
  /// IOutlookApplicationEvents_11 repeat these six events under the same DispIds and add more, so a
  /// sink built on a later shape still receives these six.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("0006304E-0000-0000-C000-000000000046")]
  public interface IOutlookApplicationEvents
  {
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
  /// Adds the two search events (0xFA6A, 0xFA6B) and MAPILogonComplete (0xFA90) to the six earlier
  /// ones. Dispatch to a sink goes by DispId, so changing an existing id here would silently stop
  /// that event from arriving.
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
    [DispId(0xFA6A)]
    void AdvancedSearchComplete(object searchObject);
    [DispId(0xFA6B)]
    void AdvancedSearchStopped(object searchObject);
    [DispId(0xFA90)]
    void MAPILogonComplete();
  }
  /// <summary>
  /// Repeats every member of IOutlookApplicationEvents_10 with the same ids and adds NewMailEx as
  /// the only new event.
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
    [DispId(0xFAB5)]
    void NewMailEx([MarshalAs (UnmanagedType.LPWStr)]string entryIDCollection);
  }
  
  #endregion

  /// <summary>
  /// Sink for a Forms command button. Its Click uses DispId -600, while the check box, combo box,
  /// list box, option button and toggle button sinks use -610. A handler wired with the other id
  /// would never see the click.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("7B020EC1-AF6C-11CE-9F46-00AA00574A4F")]
  public interface IMSFormsButtonEvents
  {
    /// <summary>
    /// The drag and drop pair keeps ids 3 and 4 and the same parameters in every Forms sink here,
    /// so one handler signature serves all of the controls.
    /// </summary>
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
    [DispId(-600)]
    void Click();
    [DispId(-601)]
    void DblClick(object cancel);
    /// <summary>
    /// Error has DispId -608 and the same parameter list in every Forms sink; source and helpFile
    /// are marshalled as wide-character strings.
    /// </summary>
    [DispId(-608)]
    void Error(short number, object description, long sCode, [MarshalAs(UnmanagedType.LPWStr)] string source, [MarshalAs(UnmanagedType.LPWStr)] string helpFile, long helpContext, object cancelDisplay);
    [DispId(-602)]
    void KeyDown(object keyCode, short shift);
    [DispId(-603)]
    void KeyPress(object keyAscii);
    [DispId(-604)]
    void KeyUp(object keyCode, short shift);
    /// <summary>
    /// The three mouse events share one shape: button and shift as shorts, and the pointer position
    /// as floats.
    /// </summary>
    [DispId(-605)]
    void MouseDown(short button, short shift, float x, float y);
    [DispId(-606)]
    void MouseMove(short button, short shift, float x, float y);
    [DispId(-607)]
    void MouseUp(short button, short shift, float x, float y);
  }

  /// <summary>
  /// Adds Change at DispId 2 to the button's events, and raises Click at -610 rather than -600.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D42-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsCheckBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  /// Adds DropButtonClick at 0x7D2; the text box sink uses the same id for its event of that name.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D32-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsComboBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
    [DispId(2)]
    void Change();
    [DispId(-610)]
    void Click();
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

  /// <summary>
  /// Has no key or Change events, so a sink on this control only receives drag, drop, click,
  /// double-click, error and mouse calls.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("4C5992A5-6926-101B-9992-00000B65C6F9")]
  public interface IMSFormsImageEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  
  /// <summary>
  /// Has the same eight members and ids as the image sink, with Click at -600 like the command
  /// button.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("978C9E22-D4B0-11CE-BF2D-00AA003F40D0")]
  public interface IMSFormsLabelControlEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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

  /// <summary>
  /// Matches the check box sink member for member and id for id, including Click at -610.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D22-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsListBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  /// Matches the list box sink member for member, so one handler class shape could serve both.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D52-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsOptionButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  /// Has no click or mouse events. Besides drag, drop, error and the key events, it reports only
  /// Change (2) and Scroll (7).
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("7B020EC2-AF6C-11CE-9F46-00AA00574A4F")]
  public interface IMSFormsScrollBarEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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

  /// <summary>
  /// SpinUp and SpinDown use ids 5 and 6. Like the scroll bar, this sink has no click or mouse
  /// events.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("79176FB2-B7F2-11CE-97EF-00AA006D2776")]
  public interface IMSFormsSpinButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  /// Has no Click event, but it has DblClick and a DropButtonClick that uses the combo box's id
  /// 0x7D2.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D12-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsTextBoxEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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

  /// <summary>
  /// Has the same member list and ids as the check box sink, with Click at -610.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("8BD21D62-EC42-11CE-9E0D-00AA006002F3")]
  public interface IMSFormsToggleButtonEvents
  {
    [DispId(3)]
    void BeforeDragOver(object cancel, object data, float x, float y, ADXDragState dragState, object effect, short shift);
    [DispId(4)]
    void BeforeDropOrPaste(object cancel, ADXAction action, object data, float x, float y, object effect, short shift);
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
  /// Sink for MapPoint application events. Its five DispIds are consecutive numbers and must be
  /// kept exactly as the host defines them.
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
    [DispId(100930820)]
    void BeforeSave(bool saveAsUI, ref bool cancel);
    [DispId(100930821)]
    void BeforeClose(ref bool cancel);
  }
  
  #endregion
  
  #region Office host declarations
  /// <summary>
  /// The Office objects the modules call. They are declared as dispatch interfaces with only the
  /// members the code uses: a call goes through IDispatch and the member is found by its name, so
  /// the order and the missing members do not matter. The Guid is the interface ID of the Office
  /// object, which is what a cast (QueryInterface) tests.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0302-0000-0000-C000-000000000046")]
  public interface _ICommandBars
  {
    int Count { get; }
    /// <summary>
    /// The index is object so that either a position or a bar name can go through the dispatch
    /// call.
    /// </summary>
    ICommandBar this[object index] { get; }
    /// <summary>
    /// Every argument is object, which lets a caller pass Type.Missing to leave any of them to the
    /// host's default.
    /// </summary>
    ICommandBar Add(object name, object position, object menuBar, object temporary);
    /// <summary>
    /// Searches across all bars. The FindControl of a single ICommandBar takes an extra recursive
    /// argument.
    /// </summary>
    ICommandBarControl FindControl(object type, object id, object tag, object visible);
  }
  /// <summary>
  /// Adds no members and has the same Guid as _ICommandBars, so a cast to either one tests the same
  /// interface ID and both expose the same calls.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0302-0000-0000-C000-000000000046")]
  public interface ICommandBars : _ICommandBars
  {
  }
  /// <summary>
  /// BuiltIn, Index, InstanceId, Parent and Type are declared get-only, so code that assigns them
  /// will not compile; the other properties can be read and written.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0304-0000-0000-C000-000000000046")]
  public interface ICommandBar
  {
    bool AdaptiveMenu { get; set; }
    bool BuiltIn { get; }
    string Context { get; set; }
    /// <summary>
    /// New controls on this bar are created through the Add of this collection.
    /// </summary>
    ICommandBarControls Controls { get; }
    /// <summary>
    /// Takes no arguments, unlike ICommandBarControl.Delete, which takes a temporary flag.
    /// </summary>
    void Delete();
    bool Enabled { get; set; }
    /// <summary>
    /// recursive is the extra argument compared with the collection-wide FindControl; like the
    /// others it can be passed as Type.Missing.
    /// </summary>
    ICommandBarControl FindControl(object type, object id, object tag, object visible, object recursive);
    int Height { get; set; }
    int Index { get; }
    int InstanceId { get; }
    int Left { get; set; }
    string Name { get; set; }
    string NameLocal { get; set; }
    object Parent { get; }
    ADXMsoBarPosition Position { get; set; }
    ADXMsoBarProtection Protection { get; set; }
    int RowIndex { get; set; }
    int Top { get; set; }
    ADXMsoBarType Type { get; }
    bool Visible { get; set; }
    int Width { get; set; }
  }
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0306-0000-0000-C000-000000000046")]
  public interface ICommandBarControls
  {
    int Count { get; }
    ICommandBarControl this[object index] { get; }
    /// <summary>
    /// type takes the numbers of MsoControlType; for example, passing msoControlPopup sends 10.
    /// Arguments left as Type.Missing fall to the host's default.
    /// </summary>
    ICommandBarControl Add(object type, object id, object parameter, object before, object temporary);
  }
  /// <summary>
  /// The common base of the button, popup and combo box interfaces. A control fetched as this type
  /// is cast to the richer interface, and that cast succeeds only if the object answers that
  /// interface's ID.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0308-0000-0000-C000-000000000046")]
  public interface ICommandBarControl
  {
    bool BeginGroup { get; set; }
    bool BuiltIn { get; }
    string Caption { get; set; }
    /// <summary>
    /// temporary is object so it too can be left out with Type.Missing.
    /// </summary>
    void Delete(object temporary);
    string DescriptionText { get; set; }
    bool Enabled { get; set; }
    int Height { get; set; }
    int HelpContextId { get; set; }
    string HelpFile { get; set; }
    int Id { get; }
    int Index { get; }
    bool IsPriorityDropped { get; }
    int Left { get; }
    ICommandBarControl Move(object bar, object before);
    MsoControlOLEUsage OLEUsage { get; set; }
    string OnAction { get; set; }
    string Parameter { get; set; }
    ICommandBar Parent { get; }
    int Priority { get; set; }
    /// <summary>
    /// A free string that a caller can set and later pass as the tag argument of FindControl to
    /// find the control again.
    /// </summary>
    string Tag { get; set; }
    string TooltipText { get; set; }
    int Top { get; }
    /// <summary>
    /// Read-only. It returns one of the MsoControlType numbers, such as 1 for a button or 10 for a
    /// popup, which tells a caller which richer interface to cast to.
    /// </summary>
    MsoControlType Type { get; }
    bool Visible { get; set; }
    int Width { get; set; }
  }
  /// <summary>
  /// The event member gives a button a Click that a handler subscribes to with the delegate
  /// declared with it; cancelDefault comes by reference.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C030E-0000-0000-C000-000000000046")]
  public interface ICommandBarButton : ICommandBarControl
  {
    event _CommandBarButtonEvents_ClickEventHandler Click;
  }
  /// <summary>
  /// The Click event of a button (the event source is _CommandBarButtonEvents, 000C0351,
  /// DispId 1).
  /// </summary>
  [ComVisible(false)]
  public delegate void _CommandBarButtonEvents_ClickEventHandler(ICommandBarButton ctrl, ref bool cancelDefault);
  /// <summary>
  /// A popup holds its own bar and controls, and entries inside the popup are added through its
  /// Controls rather than through the parent bar.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C030A-0000-0000-C000-000000000046")]
  public interface ICommandBarPopup : ICommandBarControl
  {
    ICommandBar CommandBar { get; }
    ICommandBarControls Controls { get; }
  }
  /// <summary>
  /// Shares its Guid with ICommandBarComboBox, which adds the Change event on top of these members.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C030C-0000-0000-C000-000000000046")]
  public interface _ICommandBarComboBox : ICommandBarControl
  {
    /// <summary>
    /// index is object so it can be left out with Type.Missing.
    /// </summary>
    void AddItem(string text, object index);
    void Clear();
    int DropDownLines { get; set; }
    int DropDownWidth { get; set; }
    /// <summary>
    /// List takes an index, so it is declared as a get and set method pair instead of a C#
    /// property.
    /// </summary>
    string get_List(int index);
    void set_List(int index, string value);
    int ListCount { get; }
    int ListHeaderCount { get; set; }
    int ListIndex { get; set; }
    void RemoveItem(int index);
    ADXMsoComboStyle Style { get; set; }
    string Text { get; set; }
  }
  /// <summary>
  /// The combo box with its Change event (the event source is _CommandBarComboBoxEvents,
  /// 000C0354, DispId 1).
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C030C-0000-0000-C000-000000000046")]
  public interface ICommandBarComboBox : _ICommandBarComboBox
  {
    event _CommandBarComboBoxEvents_ChangeEventHandler Change;
  }
  /// <summary>
  /// A Change handler receives only the combo box, so it reads Text or ListIndex from it to learn
  /// the new value.
  /// </summary>
  [ComVisible(false)]
  public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(ICommandBarComboBox ctrl);
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0339-0000-0000-C000-000000000046")]
  public interface ICOMAddIns
  {
    int Count { get; }
    /// <summary>
    /// The index is passed by reference as object, so the caller must hold it in a variable; it may
    /// be a position or a ProgId.
    /// </summary>
    ICOMAddIn Item(ref object index);
  }
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C033A-0000-0000-C000-000000000046")]
  public interface ICOMAddIn
  {
    string ProgId { get; }
    /// <summary>
    /// Settable, so an add-in can hand an object to any code that later reads this property from
    /// the host's add-in list.
    /// </summary>
    object Object { get; set; }
  }
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52")]
  public interface IDocumentProperties
  {
    int Count { get; }
    /// <summary>
    /// The index may be a position or a property name.
    /// </summary>
    IDocumentProperty this[object index] { get; }
  }
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
  public interface IDocumentProperty
  {
    string Name { get; }
    /// <summary>
    /// Typed object because its type follows the property, so callers must test or convert the
    /// value before use.
    /// </summary>
    object Value { get; }
  }
  /// <summary>
  /// The Outlook inspector (_Inspector).
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("00063005-0000-0000-C000-000000000046")]
  public interface IOlInspector
  {
    /// <summary>
    /// Gives each inspector window its own command bars, reached the same way as the application's
    /// bars.
    /// </summary>
    ICommandBars CommandBars { get; }
  }
  /// <summary>
  /// Derives from IUnknown, unlike the dispatch interfaces, so calls go through the vtable and
  /// GetWindow must stay in the first slot after the IUnknown methods.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [ComVisible(false)]
  [Guid("00000114-0000-0000-C000-000000000046")]
  public interface IOLEWindow
  {
    /// <summary>
    /// The window handle comes back through the out parameter. A failing HRESULT is turned into an
    /// exception by the runtime instead of being returned.
    /// </summary>
    void GetWindow(out IntPtr phwnd);
  }
  /// <summary>
  /// Has no members. It only names a type for picture objects, and a cast to it succeeds when the
  /// object answers this interface ID.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
  public interface IPictureDisp
  {
  }
  #endregion

  #region Ribbon interfaces
  /// <summary>
  /// Office asks the add-in for this interface and calls GetCustomUI through the vtable.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  [Guid("000C0396-0000-0000-C000-000000000046")]
  public interface IRibbonExtensibility
  {
    /// <summary>
    /// Returns the ribbon markup for the ribbon named by ribbonID. The add-in class implements this
    /// interface for Office to call, and ComVisible(true) lets COM see that implementation.
    /// </summary>
    [DispId(1)]
    string GetCustomUI(string ribbonID);
  }
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  [Guid("000C0395-0000-0000-C000-000000000046")]
  public interface IRibbonControl
  {
    /// <summary>
    /// Id is the id that the markup gave the control, so a single callback can serve several
    /// controls by switching on it.
    /// </summary>
    [DispId(1)]
    string Id { get; }
  }
  /// <summary>
  /// No members are declared, so a reference of this type can be stored and passed along but not
  /// called through.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  [Guid("000C03A7-0000-0000-C000-000000000046")]
  public interface IRibbonUI
  {
  }
  #endregion

  #region Office event interfaces
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000C0352-0000-0000-C000-000000000046")]
  public interface ICommandBarsEvents
  {
    /// <summary>
    /// Takes no arguments, so a handler must query the bars itself to find what changed.
    /// </summary>
    [DispId(1)]
    void OnUpdate();
  }
  /// <summary>
  /// Sink for reminder events. BeforeReminderShow takes cancel by reference so a handler can write
  /// it back, and ReminderRemove carries no argument at all.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("000630B2-0000-0000-C000-000000000046")]
  public interface IRemindersEvents
  {
    [DispId(0xFAA2)]
    void BeforeReminderShow(ref bool cancel);
    [DispId(0xFAA3)]
    void ReminderAdd(object reminderObj);
    [DispId(0xFAA4)]
    void ReminderChange(object reminderObj);
    [DispId(0xFAA5)]
    void ReminderFire(object reminderObj);
    [DispId(0xFAA6)]
    void ReminderRemove();
    [DispId(0xFAA7)]
    void Snooze(object reminderObj);
  }
  /// <summary>
  /// Word application events (ApplicationEvents4).
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("00020A01-0000-0000-C000-000000000046")]
  public interface IWordApplicationEvents4
  {
    [DispId(1)]
    void Startup();
    [DispId(2)]
    void Quit();
    [DispId(3)]
    void DocumentChange();
    [DispId(4)]
    void DocumentOpen(object doc);
    /// <summary>
    /// The ids skip 5, so they cannot be worked out from member position, and each one must match
    /// the host's id.
    /// </summary>
    [DispId(6)]
    void DocumentBeforeClose(object doc, ref bool cancel);
    [DispId(7)]
    void DocumentBeforePrint(object doc, ref bool cancel);
    /// <summary>
    /// Both flags are by reference, so a handler can change saveAsUI as well as cancel.
    /// </summary>
    [DispId(8)]
    void DocumentBeforeSave(object doc, ref bool saveAsUI, ref bool cancel);
    [DispId(9)]
    void NewDocument(object doc);
    [DispId(10)]
    void WindowActivate(object doc, object wn);
    [DispId(11)]
    void WindowDeactivate(object doc, object wn);
    [DispId(12)]
    void WindowSelectionChange(object sel);
    [DispId(13)]
    void WindowBeforeRightClick(object sel, ref bool cancel);
    [DispId(14)]
    void WindowBeforeDoubleClick(object sel, ref bool cancel);
    [DispId(15)]
    void EPostagePropertyDialog(object document);
    [DispId(16)]
    void EPostageInsert(object document);
    [DispId(17)]
    void MailMergeAfterMerge(object document, object documentResult);
    [DispId(18)]
    void MailMergeAfterRecordMerge(object document);
    [DispId(19)]
    void MailMergeBeforeMerge(object document, long startRecord, long endRecord, ref bool cancel);
    [DispId(20)]
    void MailMergeBeforeRecordMerge(object document, ref bool cancel);
    [DispId(21)]
    void MailMergeDataSourceLoad(object document);
    [DispId(22)]
    void MailMergeDataSourceValidate(object document, ref bool handled);
    [DispId(23)]
    void MailMergeWizardSendToCustom(object document);
    /// <summary>
    /// fromState, toState and handled are all by reference, so a handler can write each of them
    /// back to the host.
    /// </summary>
    [DispId(24)]
    void MailMergeWizardStateChange(object document, ref int fromState, ref int toState, ref bool handled);
    [DispId(25)]
    void WindowSize(object document, object window);
    [DispId(26)]
    void XMLSelectionChange(object selection, object oldXMLNode, object newXMLNode, ref long reason);
    [DispId(27)]
    void XMLValidationError(object xmlNode);
    [DispId(28)]
    void DocumentSync(object document, ADXSyncEventType syncEventType);
    /// <summary>
    /// The address positions and the size come in as ints, next to the printer and paper-feed
    /// strings. Only fCancel is by reference.
    /// </summary>
    [DispId(29)]
    void EPostageInsertEx(object document, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, string bstrPrinterName, string bstrPaperFeed, bool fPrint, ref bool fCancel);
  }
  /// <summary>
  /// InfoPath application events, found on Application.Events.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("096CD72D-0786-11D1-95FA-0080C78EE3BB")]
  public interface IInfoPathApplicationEvents
  {
    /// <summary>
    /// The ids run from 1 through 10 without gaps, and the XDocumentBeforeClose, Print and Save
    /// events take fCancel by reference.
    /// </summary>
    [DispId(1)]
    void WindowActivate(object document, object window);
    [DispId(2)]
    void WindowDeactivate(object document, object window);
    [DispId(3)]
    void WindowSize(object document, object window);
    [DispId(4)]
    void XDocumentBeforeClose(object document, ref bool fCancel);
    [DispId(5)]
    void XDocumentBeforePrint(object document, ref bool fCancel);
    [DispId(6)]
    void XDocumentBeforeSave(object document, ref bool fCancel);
    [DispId(7)]
    void NewXDocument(object document);
    [DispId(8)]
    void XDocumentOpen(object document);
    [DispId(9)]
    void Quit();
    [DispId(10)]
    void XDocumentChange();
  }
  /// <summary>
  /// Excel application events (AppEvents), the two the Excel modules raise.
  /// </summary>
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComVisible(false)]
  [Guid("00024413-0000-0000-C000-000000000046")]
  public interface IExcelApplicationEvents
  {
    /// <summary>
    /// Passes the description and sheet as strings along with a success flag; AfterCalculate, by
    /// contrast, takes no arguments.
    /// </summary>
    [DispId(0xA33)]
    void WorkbookRowsetComplete(object workbook, string description, string sheet, bool success);
    [DispId(0xA34)]
    void AfterCalculate();
  }
  #endregion

  #region Office enums
  /// <summary>
  /// These values cross COM as plain integers, so each must equal the host's code. For example, a
  /// control created with msoControlPopup sends 10, and its Type reads back 10.
  /// </summary>
  public enum MsoControlType
  {
    msoControlCustom = 0,
    msoControlButton = 1,
    msoControlEdit = 2,
    msoControlDropdown = 3,
    msoControlComboBox = 4,
    msoControlPopup = 10
  }
  public enum MsoControlOLEUsage
  {
    msoControlOLEUsageNeither = 0,
    msoControlOLEUsageServer = 1,
    msoControlOLEUsageClient = 2,
    /// <summary>
    /// Both is 3, which is Server (1) and Client (2) combined bit by bit.
    /// </summary>
    msoControlOLEUsageBoth = 3
  }
  /// <summary>
  /// The Outlook item classes (the Class property of an item).
  /// </summary>
  public enum olObjectClass
  {
    olRecipient = 4,
    olAppointment = 26,
    olContact = 40,
    olJournal = 42,
    olMail = 43,
    olPost = 45,
    olTask = 48,
    olTaskRequest = 49,
    olTaskRequestUpdate = 50,
    olTaskRequestAccept = 51,
    olTaskRequestDecline = 52,
    olMeetingRequest = 53,
    olMeetingCancellation = 54,
    olMeetingResponseNegative = 55,
    olMeetingResponsePositive = 56,
    olMeetingResponseTentative = 57,
    olDistributionList = 69
  }
  /// <summary>
  /// The names of the Outlook item classes; the name of an item's Class is a registry key name.
  /// </summary>
  public enum OutlookNativeObjectClasses
  {
    olRecipient = 4,
    olAppointment = 26,
    olContact = 40,
    olDocument = 41,
    olJournal = 42,
    olMail = 43,
    olNote = 44,
    olPost = 45,
    olReport = 46,
    olRemote = 47,
    olTask = 48,
    olTaskRequest = 49,
    olTaskRequestUpdate = 50,
    olTaskRequestAccept = 51,
    olTaskRequestDecline = 52,
    olMeetingRequest = 53,
    olMeetingCancellation = 54,
    olMeetingResponseNegative = 55,
    olMeetingResponsePositive = 56,
    olMeetingResponseTentative = 57,
    olDistributionList = 69
  }
  #endregion
  
}
