/*
 * Describes one ribbon button for an add-in's generated ribbon XML and runs its click handler.
 * Nearly every designer property passes through to the shared AsRibbon component, so the values
 * live there; only ToggleButton is kept in a field here. When the XML is built, GetXmlType picks
 * the element name and GetAttributes maps the settings to attribute names and callback names, with
 * choices that depend on the owner collection and the root control. When the host reports an
 * action, DoInternalAction raises OnClick, at most one at a time, and sends handler errors to the
 * module.
 */
namespace ObroVik.VSTO
{
  using System;
  using System.ComponentModel;
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.Runtime.InteropServices;

  [ToolboxItem(false), DesignTimeVisible(false), ComVisible(false)]
  public class ADXRibbonButton : ADXRibbonCustomControl
  {
    /// <summary>
    /// Raised from DoInternalAction with the sender, plus the host control object and pressed state
    /// carried by the action arguments.
    /// </summary>
    [Description("")]
    public event ADXRibbonOnAction_EventHandler OnClick;
    private bool disposed = false;
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Reentrancy guard: true while an OnClick handler runs, so an action arriving during that time
    /// is ignored instead of nesting.
    /// </summary>
    private bool inUse = false;

    /// <summary>
    /// Kept locally rather than on AsRibbon; it switches both the element name and the callbacks
    /// written by GetAttributes.
    /// </summary>
    private bool toggleButton = false;

    /// <summary>
    /// Registers the control with the given container so the container disposes it along with its
    /// other components; a null container throws at Add.
    /// </summary>
    public ADXRibbonButton(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public ADXRibbonButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The flag only records that managed disposal ran; base disposal is called on every call,
    /// including with disposing false.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !this.disposed)
      {
        this.disposed = true;
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    /// <summary>
    /// Each redeclared property uses new to attach designer attributes at this level, while its
    /// getter and setter pass straight through to AsRibbon; code holding a base-type reference
    /// reaches the base member, not these declarations.
    /// </summary>
    [
    Browsable(true),
    DefaultValue(ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose | ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument | ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation),
    Description("Item types for which the Ribbon Tab is shown."),
    Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor)),
    TypeConverterAttribute(typeof(ADXRibbonsConvertor))
    ]
    public new ADXRibbons Ribbons
    {
      set { this.AsRibbon.Ribbons = value; }
      get { return this.AsRibbon.Ribbons; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description("")
    ]
    public new string Id
    {
      set { this.AsRibbon.Id = value; }
      get { return this.AsRibbon.Id; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description("")
    ]
    public new string IdMso
    {
      set { this.AsRibbon.IdMso = value; }
      get { return this.AsRibbon.IdMso; }
    }

    /// <summary>
    /// Index into ImageList; the default -1 means no list image, and GetAttributes writes getImage
    /// only for values of 0 or higher.
    /// </summary>
    [
    Browsable(true),
    DefaultValue(-1),
    Description("Specifies the bitmap that appears on the ribbon control."),
    RefreshProperties(RefreshProperties.Repaint),
    Editor(typeof(ADXImageIndexEditor), typeof(UITypeEditor)),
    TypeConverterAttribute(typeof(AdvancedImageIndexConverter))
    ]
    public new int Image
    {
      set { this.AsRibbon.Image = value; }
      get { return this.AsRibbon.Image; }
    }

    [
    Browsable(true),
    DefaultValue(null),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new ImageList ImageList
    {
      set { this.AsRibbon.ImageList = value; }
      get { return this.AsRibbon.ImageList; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new string ImageMso
    {
      set { this.AsRibbon.ImageMso = value; }
      get { return this.AsRibbon.ImageMso; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new string InsertAfterIdMso
    {
      set { this.AsRibbon.InsertAfterIdMso = value; }
      get { return this.AsRibbon.InsertAfterIdMso; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new string InsertAfterId
    {
      set { this.AsRibbon.InsertAfterId = value; }
      get { return this.AsRibbon.InsertAfterId; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new string InsertBeforeIdMso
    {
      set { this.AsRibbon.InsertBeforeIdMso = value; }
      get { return this.AsRibbon.InsertBeforeIdMso; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description("")
    ]
    public new string Caption
    {
      set { this.AsRibbon.Caption = value; }
      get { return this.AsRibbon.Caption; }
    }

    [
    Browsable(true),
    DefaultValue(true),
    Description("")
    ]
    public new bool ShowCaption
    {
      set { this.AsRibbon.ShowCaption = value; }
      get { return this.AsRibbon.ShowCaption; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description(""),
    RefreshProperties(RefreshProperties.Repaint)
    ]
    public new string InsertBeforeId
    {
      set { this.AsRibbon.InsertBeforeId = value; }
      get { return this.AsRibbon.InsertBeforeId; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description("")
    ]
    public new string Description
    {
      set { this.AsRibbon.Description = value; }
      get { return this.AsRibbon.Description; }
    }

    [
    Browsable(true),
    DefaultValue(ADXRibbonXControlSize.Regular),
    Description("")
    ]
    public new ADXRibbonXControlSize Size
    {
      set { this.AsRibbon.Size = value; }
      get { return this.AsRibbon.Size; }
    }

    [
    Browsable(true),
    DefaultValue(true),
    Description("")
    ]
    public new bool Enabled
    {
      set { this.AsRibbon.Enabled = value; }
      get { return this.AsRibbon.Enabled; }
    }

    [
    Browsable(true),
    DefaultValue(true),
    Description("")
    ]
    public new bool Visible
    {
      set { this.AsRibbon.Visible = value; }
      get { return this.AsRibbon.Visible; }
    }

    [
    Browsable(true),
    DefaultValue(true),
    Description("")
    ]
    public new string SuperTip
    {
      set { this.AsRibbon.SuperTip = value; }
      get { return this.AsRibbon.SuperTip; }
    }

    [
    Browsable(true),
    DefaultValue(true),
    Description("")
    ]
    public new string ScreenTip
    {
      set { this.AsRibbon.ScreenTip = value; }
      get { return this.AsRibbon.ScreenTip; }
    }

    [
    Browsable(true),
    DefaultValue(""),
    Description("")
    ]
    public new string KeyTip
    {
      set { this.AsRibbon.KeyTip = value; }
      get { return this.AsRibbon.KeyTip; }
    }

    /// <summary>
    /// Must be set before the ribbon XML is produced, because GetXmlType and GetAttributes read it
    /// at that point.
    /// </summary>
    [
    Browsable(true),
    DefaultValue(false),
    Description("")
    ]
    public bool ToggleButton
    {
      set { this.toggleButton = value; }
      get { return this.toggleButton; }
    }

    /// <summary>
    /// Element name in the ribbon XML: toggleButton when ToggleButton is true, otherwise button.
    /// </summary>
    protected override string GetXmlType()
    {
      if (this.toggleButton)
        return "toggleButton";
      return "button";
    }

    [
    Browsable(true),
    DefaultValue(false),
    Description("")
    ]
    public bool Pressed
    {
      set { this.AsRibbon.Pressed = value; }
      get { return this.AsRibbon.Pressed; }
    }

    /// <summary>
    /// OnClick runs only when a handler is attached and none is already running. An exception from
    /// the handler is wrapped and passed to the module's DoError rather than rethrown. The finally
    /// block clears inUse even if DoError throws, so later clicks still reach the handler.
    /// </summary>
    protected override void DoInternalAction(ADXRibbonOnActionEventArgs e)
    {
      if (this.OnClick != null && !this.inUse)
      {
        this.inUse = true;
        try
        {
          try
          {
            this.OnClick(this, e.Control, e.Pressed);
          }
          catch (Exception ex)
          {
            this.AsRibbon.ADXModule.DoError(this, ADXExternalException.Wrap(ex));
          }

        }
        finally
        {
          this.inUse = false;
        }
      }
    }

    /// <summary>
    /// Builds this element's attributes as a name-to-value map, which SortedList keeps ordered by
    /// key. Callback attributes hold fixed callback method names, not the values themselves.
    /// </summary>
    protected override SortedList GetAttributes()
    {
      SortedList Result = new SortedList();
      IADXRibbonComponent AsRibbon = this.AsRibbon;
      // A built-in control is referenced by idMso alone. If the owner is also built-in (its IdMso
      // is set), the map returns with that single entry. Otherwise the placement and image
      // attributes below still apply.
      if (this.IdMso != string.Empty)
      {
        Result["idMso"] = AsRibbon.IdMso;
        if (this.AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty)
          return Result;
      }
      else
      {
        // With a module namespace the id is qualified: Namespace "ns" and Id "btn1" give idQ =
        // "ns:btn1". Without one, the bare Id goes under id.
        if (AsRibbon.ADXModule.Namespace != string.Empty)
          Result["idQ"] = AsRibbon.ADXModule.Namespace + ":" + AsRibbon.Id;
        else
          Result["id"] = AsRibbon.Id;

        if (AsRibbon.Image >= 0)
          Result["getImage"] = "getImage_Callback";

        Result["getKeytip"] = "getKeytip_Callback";
        Result["getLabel"] = "getLabel_Callback";
        Result["getSupertip"] = "getSuperTip_Callback";
        Result["getScreentip"] = "getScreenTip_Callback";
        Result["getShowLabel"] = "getShowLabel_Callback";
        Result["getEnabled"] = "getEnabled_Callback";

        // Under a quick access toolbar root, or inside a drop-down or gallery owner, the plain
        // action callback is used and getPressed is not written, even when ToggleButton is set.
        if (GetRoot() is ADXRibbonQuickAccessToolbar || AsRibbon.Collection.Owner is ADXRibbonDropDown || AsRibbon.Collection.Owner is ADXRibbonGallery)
        {
          Result["onAction"] = "onActionCommon_Callback";
        }
        else
        {
          if (this.toggleButton)
          {
            Result["getPressed"] = "getPressed_Callback";
            Result["onAction"] = "onActionState_Callback";
          }
          else
            Result["onAction"] = "onActionCommon_Callback";
        }
      }

      // Only the first non-empty placement setting is used, checked in the order InsertAfterIdMso,
      // InsertAfterId, InsertBeforeIdMso, InsertBeforeId. The Id-based forms are written only as
      // namespace-qualified Q attributes, such as "ns:grp1".
      if (AsRibbon.InsertAfterIdMso != string.Empty)
      {
        Result["insertAfterMso"] = AsRibbon.InsertAfterIdMso;
      }
      else if (AsRibbon.InsertAfterId != string.Empty)
      {
        if (AsRibbon.ADXModule.Namespace != string.Empty)
          Result["insertAfterQ"] = AsRibbon.ADXModule.Namespace + ":" + AsRibbon.InsertAfterId;
      }
      else if (AsRibbon.InsertBeforeIdMso != string.Empty)
      {
        Result["insertBeforeMso"] = AsRibbon.InsertBeforeIdMso;
      }
      else if (AsRibbon.InsertBeforeId != string.Empty)
      {
        if (AsRibbon.ADXModule.Namespace != string.Empty)
          Result["insertBeforeQ"] = AsRibbon.ADXModule.Namespace + ":" + AsRibbon.InsertBeforeId;
      }

      if (AsRibbon.ImageMso != string.Empty)
        Result["imageMso"] = AsRibbon.ImageMso;

      // showImage is always written: true when either a built-in image name or a list index of 0
      // or higher is set, otherwise false.
      if (AsRibbon.ImageMso != string.Empty || AsRibbon.Image >= 0)
        Result["showImage"] = "true";
      else
        Result["showImage"] = "false";

      Result["getDescription"] = "getDescription_Callback";

      // getSize is left out when the owner is a custom drop-down, menu, split button or button
      // group, or when the root is the quick access toolbar or office menu.
      if (!(AsRibbon.Collection.Owner is ADXRibbonCustomDropDown) && !(AsRibbon.Collection.Owner is ADXRibbonMenu) && !(AsRibbon.Collection.Owner is ADXRibbonSplitButton) && !(AsRibbon.Collection.Owner is ADXRibbonButtonGroup) && !(GetRoot() is ADXRibbonQuickAccessToolbar) && !(GetRoot() is ADXRibbonOfficeMenu))
        Result["getSize"] = "getSize_Callback";

      // Inside a split button, no getVisible callback is written.
      if (!(AsRibbon.Collection.Owner is ADXRibbonSplitButton))
        Result["getVisible"] = "getVisible_Callback";

      return Result;
    }

    /// <summary>
    /// Resolves the root through the owner of the collection holding this control, so the control
    /// must already belong to a collection.
    /// </summary>
    protected override ADXRibbonCustomControl GetRoot()
    {
      return this.AsRibbon.Collection.Owner.AsRibbon.Root;
    }

    /// <summary>
    /// A button is a leaf and reports no child controls or items.
    /// </summary>
    protected override ADXRibbonControlCollection GetControls()
    {
      return null;
    }
    protected override ADXRibbonControlCollection GetItems()
    {
      return null;
    }

  }
}
