/*
 * Defines two ribbon components, a menu and a menu separator, that describe themselves to the base
 * ADXRibbonCustomControl as a ribbon XML element name plus a SortedList of attribute names and
 * values. Most public properties only forward to the AsRibbon object, so the real state lives
 * there; the menu keeps just its item size and its child collection in its own fields.
 * GetAttributes picks which attributes to emit from that state. For the menu it also reads the
 * owning collection's owner and the root reported through it, so a menu must sit in a collection
 * before its attributes are requested.
 */
namespace ObroVik.VSTO
{
  #region ADXRibbonMenu
  [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.DesignTimeVisible(false), System.ComponentModel.ToolboxItem(false)]
  public class ADXRibbonMenu : ADXRibbonCustomControl
  {
    private bool disposed = false;
    /// <summary>
    /// Child limit for this menu. The same value is handed to the child collection in
    /// InitializeComponent and returned by GetControlsRestricted, so the collection and the base
    /// class see one number.
    /// </summary>
    private int collectionRestricted = 1000;
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Created in InitializeComponent, which both constructors call, so it is set from construction
    /// on; the Controls setter can replace it.
    /// </summary>
    private ADXRibbonControlCollection controls = null;
    /// <summary>
    /// Kept in this class rather than on AsRibbon, unlike most other properties, and read directly
    /// by GetAttributes.
    /// </summary>
    private ADXRibbonXItemSize itemSize = ADXRibbonXItemSize.Normal;

    #region Designer Support
    /// <summary>
    /// Registers with the designer container first, then builds the child collection, so a
    /// container-created menu is tracked before it has children.
    /// </summary>
    public ADXRibbonMenu(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);
      InitializeComponent();
    }
    
    public ADXRibbonMenu()
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      InitializeComponent();
    }
    #endregion

    ///
    /// Clean up any resources being used.
    ///
    protected override void Dispose(bool disposing)
    {
      // The disposed flag makes the child collection be disposed at most once, even if Dispose
      // runs repeatedly; the base Dispose is still called every time.
      if(disposing && !disposed)
      {
        disposed = true;
        controls.Dispose();
      }
      base.Dispose(disposing);
    }
		
    #region Windows.Forms Class Composition Designer generated code

    /// 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    ///
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.controls = new ADXRibbonControlCollection(this, this.collectionRestricted);
    }
    #endregion

    #region Properties

    [System.ComponentModel.Description("Item types for which the Ribbon Tab is shown.")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(ObroVik.VSTO.ADXRibbons.msrWordDocument |
      ObroVik.VSTO.ADXRibbons.msrExcelWorkbook |
      ObroVik.VSTO.ADXRibbons.msrOutlookMailRead |
      ObroVik.VSTO.ADXRibbons.msrOutlookMailCompose |
      ObroVik.VSTO.ADXRibbons.msrPowerPointPresentation |
      ObroVik.VSTO.ADXRibbons.msrAccessDatabase)]
    [System.ComponentModel.Editor(typeof(ObroVik.VSTO.ADXRibbonsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(ObroVik.VSTO.ADXRibbonsConvertor))]
    public ObroVik.VSTO.ADXRibbons Ribbons
    {
      // Forwards to AsRibbon, so reading and writing here changes the shared ribbon state that
      // GetAttributes reads through r.
      get  { return this.AsRibbon.Ribbons; }
      set  { this.AsRibbon.Ribbons = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Id
    {
      get  { return this.AsRibbon.Id; }
      set  { this.AsRibbon.Id = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string IdMso
    {
      get  { return this.AsRibbon.IdMso; }
      set  { this.AsRibbon.IdMso = value; }
    }
    [System.ComponentModel.Description("Specifies the bitmap that appears on the ribbon control.")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(-1)]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    [System.ComponentModel.Editor(typeof(ObroVik.VSTO.ADXImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(ObroVik.VSTO.AdvancedImageIndexConverter))]
    public int Image
    {
      get { return this.AsRibbon.Image; }
      set { this.AsRibbon.Image = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(null)]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public System.Windows.Forms.ImageList ImageList
    {
      get { return this.AsRibbon.ImageList; }
      set { this.AsRibbon.ImageList = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string ImageMso
    {
      get { return this.AsRibbon.ImageMso; }
      set { this.AsRibbon.ImageMso = value; }
    }
    /// <summary>
    /// Content serialization makes the designer write out the child controls themselves instead of
    /// a reference to the collection; Browsable(false) keeps it out of the property grid.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    [System.ComponentModel.Browsable(false)]
    public ObroVik.VSTO.ADXRibbonControlCollection Controls
    {
      get { return this.controls; }
      set { this.controls = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertAfterIdMso
    {
      get { return this.AsRibbon.InsertAfterIdMso; }
      set { this.AsRibbon.InsertAfterIdMso = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertAfterId
    {
      get { return this.AsRibbon.InsertAfterId; }
      set { this.AsRibbon.InsertAfterId = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertBeforeIdMso
    {
      get { return this.AsRibbon.InsertBeforeIdMso; }
      set { this.AsRibbon.InsertBeforeIdMso = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertBeforeId
    {
      get { return this.AsRibbon.InsertBeforeId; }
      set { this.AsRibbon.InsertBeforeId = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Caption
    {
      get { return this.AsRibbon.Caption; }
      set { this.AsRibbon.Caption = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public bool ShowCaption
    {
      get { return this.AsRibbon.ShowCaption; }
      set { this.AsRibbon.ShowCaption = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Description
    {
      get { return this.AsRibbon.Description; }
      set { this.AsRibbon.Description = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(ObroVik.VSTO.ADXRibbonXControlSize.Regular)]
    public ObroVik.VSTO.ADXRibbonXControlSize Size
    {
      get { return this.AsRibbon.Size; }
      set { this.AsRibbon.Size = value; }
    }

    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(ObroVik.VSTO.ADXRibbonXItemSize.Normal)]
    public ObroVik.VSTO.ADXRibbonXItemSize ItemSize
    {
      // Plain field access, unlike its neighbours; GetAttributes maps Normal and Large to
      // attribute text and emits nothing for any other value.
      get { return this.itemSize; }
      set { this.itemSize = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Title
    {
      get { return this.AsRibbon.Title; }
      set { this.AsRibbon.Title = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public bool Enabled
    {
      get { return this.AsRibbon.Enabled; }
      set { this.AsRibbon.Enabled = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public bool Visible
    {
      get { return this.AsRibbon.Visible; }
      set { this.AsRibbon.Visible = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public string SuperTip
    {
      get { return this.AsRibbon.SuperTip; }
      set { this.AsRibbon.SuperTip = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public string ScreenTip
    {
      get { return this.AsRibbon.ScreenTip; }
      set { this.AsRibbon.ScreenTip = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(true)]
    public string KeyTip
    {
      get { return this.AsRibbon.KeyTip; }
      set { this.AsRibbon.KeyTip = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Hands the base class the menu's children, the same collection disposed in Dispose; GetItems
    /// returns null because a menu holds controls, not items.
    /// </summary>
    protected override ADXRibbonControlCollection GetControls()
    {
      return this.controls;
    }
    protected override ADXRibbonControlCollection GetItems()
    {
      return null;
    }
    protected override string GetXmlType()
    {
      // Element name written for this control in the ribbon XML.
      return "menu";
    }
    /// <summary>
    /// Builds the attribute map for the menu element. Example: IdMso empty, namespace "ns", Id
    /// "m1", ItemSize Normal, Image 2, ImageMso empty gives idQ "ns:m1", itemSize "normal",
    /// getImage and showImage "true", the label, enabled, keytip and tip callbacks, plus
    /// getVisible.
    /// </summary>
    protected override System.Collections.SortedList GetAttributes()
    {
      System.Collections.SortedList list = new System.Collections.SortedList();
      IADXRibbonComponent r = this.AsRibbon;
      // A non-empty IdMso means a built-in menu is referenced: only idMso is set and none of the
      // callbacks or the id below are added.
      if (this.IdMso != string.Empty)
      {
        list["idMso"] = r.IdMso;
        // When the parent is also a built-in control (its IdMso is non-empty), the list returns
        // with idMso alone, skipping insert position, imageMso, getSize and getVisible.
        if (AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty)
          return list;
      }
      else
      {
        // With a module namespace the id is qualified as namespace:id under idQ; without one the
        // plain id is used.
        if (r.ADXModule.Namespace != string.Empty)
          list["idQ"] = r.ADXModule.Namespace + ":" + r.Id;
        else
          list["id"] = r.Id;
        if (this.itemSize == ObroVik.VSTO.ADXRibbonXItemSize.Normal)
          list["itemSize"] = "normal";
        else if (this.itemSize == ObroVik.VSTO.ADXRibbonXItemSize.Large)
          list["itemSize"] = "large";
        // An image index below zero, such as the -1 default, adds no getImage callback.
        if (r.Image >= 0)
          list["getImage"] = "getImage_Callback";
        // showImage is "true" if either a built-in image name or an image index is set, and
        // "false" otherwise, so the attribute is always present in this branch.
        if (r.ImageMso != string.Empty || r.Image >= 0)
          list["showImage"] = "true";
        else
          list["showImage"] = "false";
        list["getShowLabel"] = "getShowLabel_Callback";
        list["getEnabled"] = "getEnabled_Callback";
        // Inside a ADXRibbonOfficeMenu root the description callback is omitted, and getTitle
        // may be added below instead.
        if (this.GetRoot() is ADXRibbonOfficeMenu == false)
          list["getDescription"] = "getDescription_Callback";
        list["getKeytip"] = "getKeytip_Callback";
        list["getLabel"] = "getLabel_Callback";
        list["getSupertip"] = "getSuperTip_Callback";
        list["getScreentip"] = "getScreenTip_Callback";
        // Under an ADXRibbonOfficeMenu root, getTitle is added only when Title is non-empty.
        if (this.GetRoot() is ADXRibbonOfficeMenu)
        {
          if (r.Title != string.Empty)
            list["getTitle"] = "getTitle_Callback";
        }
      }
      // At most one insert position is emitted, in this order: InsertAfterIdMso, InsertAfterId,
      // InsertBeforeIdMso, InsertBeforeId. A non-empty InsertAfterId without a namespace emits
      // nothing and also stops the later options from being checked.
      if (r.InsertAfterIdMso != string.Empty)
      {
        list["insertAfterMso"] = r.InsertAfterIdMso;
      }
      else if (r.InsertAfterId != string.Empty)
      {
        if (r.ADXModule.Namespace != string.Empty)
          list["insertAfterQ"] = r.ADXModule.Namespace + ":" + r.InsertAfterId;
      }
      else if (r.InsertBeforeIdMso != string.Empty)
      {
        list["insertBeforeMso"] = r.InsertBeforeIdMso;
      }
      else if (r.InsertBeforeId != string.Empty)
      {
        if (r.ADXModule.Namespace != string.Empty)
          list["insertBeforeQ"] = r.ADXModule.Namespace + ":" + r.InsertBeforeId;
      }
      // Applies in both branches, so a referenced built-in menu can still carry an imageMso.
      if (r.ImageMso != string.Empty)
        list["imageMso"] = r.ImageMso;
      // getSize is added only when the parent is none of menu, split button or button group and
      // the root is not an ADXRibbonOfficeMenu; for example, a menu nested in another menu gets no
      // getSize.
      if (!((r.Collection.Owner is ADXRibbonMenu) || (r.Collection.Owner is ADXRibbonSplitButton) || (r.Collection.Owner is ADXRibbonButtonGroup) || (this.GetRoot() is ADXRibbonOfficeMenu)))
        list["getSize"] = "getSize_Callback";
      // Added on every path except the early return for a built-in menu inside a built-in parent.
      list["getVisible"] = "getVisible_Callback";
      return list;
    }
    /// <summary>
    /// A menu has no root of its own. It reports whatever root its parent's AsRibbon holds, so the
    /// result depends on the parent being attached.
    /// </summary>
    protected override ADXRibbonCustomControl GetRoot()
    {
      return AsRibbon.Collection.Owner.AsRibbon.Root;
    }
    protected override int GetControlsRestricted()
    {
      return collectionRestricted;
    }
    protected override System.Type[] GetAllowedTypes()
    {
      return allowedTypes;
    }
    #endregion

    /// <summary>
    /// Child types the base class accepts for this menu. Nested menus, split buttons and galleries
    /// are allowed, so menus can be built several levels deep.
    /// </summary>
    private System.Type[] allowedTypes = new System.Type[] { typeof(ADXRibbonButton), 
      typeof(ADXRibbonCheckBox), typeof(ADXRibbonMenu), typeof(ADXRibbonMenuSeparator),
      typeof(ADXRibbonGallery), typeof(ADXRibbonSplitButton) };
  }
  #endregion

  #region ADXRibbonMenuSeparator
  /// <summary>
  /// Separator inside a menu. It has no children and its attributes cover only id, insert position
  /// and an optional title callback.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.DesignTimeVisible(false), System.ComponentModel.ToolboxItem(false)]
  public class ADXRibbonMenuSeparator : ADXRibbonCustomControl
  {
    private bool disposed = false;
    private System.ComponentModel.Container components = null;

    #region Designer Support
    public ADXRibbonMenuSeparator(System.ComponentModel.IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);
      InitializeComponent();
    }
    
    public ADXRibbonMenuSeparator()
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      InitializeComponent();
    }
    #endregion
    ///
    /// Clean up any resources being used.
    ///
    protected override void Dispose(bool disposing)
    {
      // Owns nothing besides the designer container, so disposing only sets the flag before
      // calling the base.
      if(disposing && !disposed)
      {
        disposed = true;
      }
      base.Dispose(disposing);
    }
		
    #region Windows.Forms Class Composition Designer generated code

    /// 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    ///
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion

    #region Properties	
    [System.ComponentModel.Description("Item types for which the Ribbon Tab is shown.")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue(ObroVik.VSTO.ADXRibbons.msrWordDocument |
       ObroVik.VSTO.ADXRibbons.msrExcelWorkbook |
       ObroVik.VSTO.ADXRibbons.msrOutlookMailRead |
       ObroVik.VSTO.ADXRibbons.msrOutlookMailCompose |
       ObroVik.VSTO.ADXRibbons.msrPowerPointPresentation |
       ObroVik.VSTO.ADXRibbons.msrAccessDatabase)]
    [System.ComponentModel.Editor(typeof(ObroVik.VSTO.ADXRibbonsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(ObroVik.VSTO.ADXRibbonsConvertor))]
    public ObroVik.VSTO.ADXRibbons Ribbons
    {
      get  { return this.AsRibbon.Ribbons; }
      set  { this.AsRibbon.Ribbons = value; }
    }	
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Id
    {
      get {	return this.AsRibbon.Id; }
      set { this.AsRibbon.Id = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertAfterIdMso
    {
      get  { return this.AsRibbon.InsertAfterIdMso; }
      set  { this.AsRibbon.InsertAfterIdMso = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertAfterId
    {
      get { return this.AsRibbon.InsertAfterId; }
      set { this.AsRibbon.InsertAfterId = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertBeforeIdMso
    {
      get { return this.AsRibbon.InsertBeforeIdMso; }
      set { this.AsRibbon.InsertBeforeIdMso = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
    public string InsertBeforeId
    {
      get { return this.AsRibbon.InsertBeforeId; }
      set { this.AsRibbon.InsertBeforeId = value; }
    }
    [System.ComponentModel.Description("")]
    [System.ComponentModel.Browsable(true)]
    [System.ComponentModel.DefaultValue("")]
    public string Caption
    {
      get { return this.AsRibbon.Caption; }
      set { this.AsRibbon.Caption = value; }
    }
    
    #endregion

    #region Methods
    protected override string GetXmlType()
    {
      // Element name written for the separator in the ribbon XML.
      return "menuSeparator";
    }
    /// <summary>
    /// Builds the separator's attributes. Unlike the menu, it never reads the parent or root, and
    /// an InsertAfterId or InsertBeforeId without a namespace is still emitted unqualified.
    /// Example: namespace empty, Id "s1", InsertAfterId "b1" gives id "s1" and insertAfterQ "b1".
    /// </summary>
    protected override System.Collections.SortedList GetAttributes()
    {
      System.Collections.SortedList list = new System.Collections.SortedList();
      IADXRibbonComponent r = this.AsRibbon;
      if (r.ADXModule.Namespace != string.Empty)
        list["idQ"] = r.ADXModule.Namespace + ":" + r.Id;
      else
        list["id"] = r.Id;
      if (r.InsertAfterIdMso != string.Empty)
        list["insertAfterMso"] = r.InsertAfterIdMso;
      else if (r.InsertAfterId != string.Empty)
        list["insertAfterQ"] = (r.ADXModule.Namespace != string.Empty ? r.ADXModule.Namespace + ":" : "") + r.InsertAfterId;
      else if (r.InsertBeforeIdMso != string.Empty)
        list["insertBeforeMso"] = r.InsertBeforeIdMso;
      else if (r.InsertBeforeId != string.Empty)
        list["insertBeforeQ"] = (r.ADXModule.Namespace != string.Empty ? r.ADXModule.Namespace + ":" : "") + r.InsertBeforeId;
       // A non-empty Caption is exposed through a getTitle attribute whose value names
       // getLabel_Callback; an empty Caption adds nothing.
       if (r.Caption != string.Empty)
          list["getTitle"] = "getLabel_Callback";
      return list;
    }
    protected override ADXRibbonCustomControl GetRoot()
    {
      // Same lookup as the menu's, taking the root from the parent.
      return AsRibbon.Collection.Owner.AsRibbon.Root;
    }
    /// <summary>
    /// A separator has neither controls nor items, so both collection hooks return null.
    /// </summary>
    protected override ADXRibbonControlCollection GetControls()
    {
      return null;
    }
    protected override ADXRibbonControlCollection GetItems()
    {
      return null;
    }
    #endregion

  }
  #endregion
}
