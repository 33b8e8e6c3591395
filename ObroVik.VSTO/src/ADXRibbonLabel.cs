/*
 * Describes one ribbon label for the generated ribbon XML. It declares no event and does not
 * override the action handler, so it only displays text. All designer properties pass through to
 * the shared AsRibbon component. GetXmlType gives the labelControl element name, and GetAttributes
 * builds the attribute map, choosing between a built-in idMso reference and a custom id with
 * callbacks for label, tips, show-label and enabled state.
 */
namespace ObroVik.VSTO
{
  using System.ComponentModel;
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.Runtime.InteropServices;

  [ToolboxItem(false), DesignTimeVisible(false), ComVisible(false)]
  public class ADXRibbonLabel : ADXRibbonCustomControl
  {
    private bool disposed = false;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Adds the label to the container so it is disposed with the container's other components.
    /// </summary>
    public ADXRibbonLabel(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public ADXRibbonLabel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Records managed disposal once; base disposal runs on every call.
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
    /// Redeclared with new so these designer attributes apply to the label, while the value stays
    /// on AsRibbon.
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

    /// <summary>
    /// For a custom label, the host reads this through the getShowLabel callback.
    /// </summary>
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

    protected override string GetXmlType()
    {
      return "labelControl";
    }

    /// <summary>
    /// Uses the same id and placement rules as the other ribbon controls here, but writes no
    /// keytip, description, image or size attributes. A built-in label whose owner is also built-in
    /// gets only idMso.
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
        // Namespace "ns" and Id "lbl1" give idQ = "ns:lbl1"; without a namespace the bare Id is
        // written.
        if (AsRibbon.ADXModule.Namespace != string.Empty)
          Result["idQ"] = AsRibbon.ADXModule.Namespace + ":" + AsRibbon.Id;
        else
          Result["id"] = AsRibbon.Id;
        Result["getLabel"] = "getLabel_Callback";
        Result["getSupertip"] = "getSuperTip_Callback";
        Result["getScreentip"] = "getScreenTip_Callback";
        Result["getShowLabel"] = "getShowLabel_Callback";
        Result["getEnabled"] = "getEnabled_Callback";
      }

      // Only the first non-empty placement setting is used; the Id-based ones are written only as
      // namespace-qualified Q attributes.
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

      // Every label that reaches this point gets a visibility callback.
      Result["getVisible"] = "getVisible_Callback";

      return Result;
    }

    /// <summary>
    /// The control must already belong to a collection, since the root is found through that
    /// collection's owner.
    /// </summary>
    protected override ADXRibbonCustomControl GetRoot()
    {
      return this.AsRibbon.Collection.Owner.AsRibbon.Root;
    }

    /// <summary>
    /// A label holds no child controls or items.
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
