/*
 * Describes one ribbon check box for the generated ribbon XML and raises OnClick when the host
 * reports an action. Its designer properties pass through to the shared AsRibbon component, so it
 * keeps no settings of its own. GetXmlType and GetAttributes supply the element name and attribute
 * map when the XML is built, and DoInternalAction runs the handler behind a reentrancy guard.
 * Unlike the button it has no image, size or show-label settings, and a custom check box always
 * gets the pressed-state callbacks.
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
  public class ADXRibbonCheckBox : ADXRibbonCustomControl
  {
    [Description("")]
    public event ADXRibbonOnAction_EventHandler OnClick;
    private bool disposed = false;
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// True while OnClick runs; an action arriving during that time is dropped rather than nested.
    /// </summary>
    private bool inUse = false;

    /// <summary>
    /// Adds the check box to the container so it is disposed with the container's other components.
    /// </summary>
    public ADXRibbonCheckBox(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public ADXRibbonCheckBox()
    {
      InitializeComponent();
    }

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
    /// Redeclared with new to carry designer attributes; like the other properties, the value is
    /// stored on AsRibbon.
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
    public new string Caption
    {
      set { this.AsRibbon.Caption = value; }
      get { return this.AsRibbon.Caption; }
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

    /// <summary>
    /// Checked state held on AsRibbon; for a custom check box the host reads it through the
    /// getPressed callback rather than as a written value.
    /// </summary>
    [
    Browsable(true),
    DefaultValue(false),
    Description("")
    ]
    public new bool Pressed
    {
      set { this.AsRibbon.Pressed = value; }
      get { return this.AsRibbon.Pressed; }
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

    protected override string GetXmlType()
    {
      return "checkBox";
    }

    /// <summary>
    /// Follows the same flow as the button. It raises OnClick only when a handler exists and none
    /// is running, passing the control and pressed state from the action arguments. Handler
    /// exceptions are wrapped and routed to the module's DoError, and the guard is cleared in
    /// finally.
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
    /// Builds the attribute map for the checkBox element. A custom check box gets its id, text
    /// callbacks, getDescription, getPressed and the state action callback. A built-in one gets
    /// idMso, and nothing more when its owner is built-in too.
    /// </summary>
    protected override SortedList GetAttributes()
    {
      SortedList Result = new SortedList();
      IADXRibbonComponent AsRibbon = this.AsRibbon;
      if (this.IdMso != string.Empty)
      {
        Result["idMso"] = AsRibbon.IdMso;
        if (this.AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty)
          return Result;
      }
      else
      {
        // Namespace "ns" with Id "chk1" yields idQ = "ns:chk1"; an empty namespace writes id =
        // "chk1" instead.
        if (AsRibbon.ADXModule.Namespace != string.Empty)
          Result["idQ"] = AsRibbon.ADXModule.Namespace + ":" + AsRibbon.Id;
        else
          Result["id"] = AsRibbon.Id;
        Result["getKeytip"] = "getKeytip_Callback";
        Result["getLabel"] = "getLabel_Callback";
        Result["getSupertip"] = "getSuperTip_Callback";
        Result["getScreentip"] = "getScreenTip_Callback";
        Result["getEnabled"] = "getEnabled_Callback";
        Result["getDescription"] = "getDescription_Callback";
        Result["getPressed"] = "getPressed_Callback";
        Result["onAction"] = "onActionState_Callback";
      }

      // The first non-empty placement setting wins, in the order after-Mso, after-Id, before-Mso,
      // before-Id. The Id forms are written only when the module has a namespace.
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

      // Written for every check box that reaches this point, whatever its owner.
      Result["getVisible"] = "getVisible_Callback";

      return Result;
    }

    /// <summary>
    /// Requires the control to sit in a collection whose owner can report a root.
    /// </summary>
    protected override ADXRibbonCustomControl GetRoot()
    {
      return this.AsRibbon.Collection.Owner.AsRibbon.Root;
    }

    /// <summary>
    /// Leaf control with no child controls or items.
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
