/*
 * Defines a ribbon drop-down component that keeps its own item collection and ShowItemCaption
 * flag, and forwards most other designer-visible properties to the AsRibbon component view. When
 * ribbon markup is produced, GetXmlType supplies the element name and GetAttributes builds a
 * sorted name-to-value list whose values are either literal settings or callback method names. At
 * run time DoInternalAction first stores the selected id and index, then raises OnAction one call
 * at a time and routes any handler exception to the module's DoError. GetRoot, GetControls and
 * GetItems tell the base where the control sits in the tree: it reaches its root through its owner
 * and exposes items but no child controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.VSTO {
    [ToolboxItem(false),
    DesignTimeVisible(false),
    ComVisible(false)]
    public class ADXRibbonCustomDropDown : ADXRibbonCustomControl {
        #region events
        /// <summary>
        /// Backing delegate for OnAction; it stays null until a handler is added, and
        /// DoInternalAction checks for that before raising.
        /// </summary>
        private ADXRibbonOnActionSelected_EventHandler onActionSelected = null;
        [Description("")]
        public event ADXRibbonOnActionSelected_EventHandler OnAction {
            // Delegate.Combine on a null field yields just the new handler, and Delegate.Remove of
            // the last handler returns null, so the null check in DoInternalAction keeps working
            // after handlers come and go.
            add {
                onActionSelected = (ADXRibbonOnActionSelected_EventHandler)Delegate.Combine(onActionSelected, value);
            }
            remove {
                onActionSelected = (ADXRibbonOnActionSelected_EventHandler)Delegate.Remove(onActionSelected, value);
            }
        }
        #endregion events

        /// <summary>
        /// The item collection is disposed only on the first managed dispose; the disposed flag
        /// makes a repeated Dispose(true) skip it, while the base call still runs every time.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if(disposing && !disposed) {
                disposed = true;
                items.Dispose();
			}
            base.Dispose (disposing);
		}

		private bool disposed = false;
		private System.ComponentModel.Container components = null;
        protected ADXRibbonControlCollection items = null;
        private bool showItemCaption = true;

        /// <summary>
        /// Adding itself to the container means disposing that container also disposes this
        /// control.
        /// </summary>
        public ADXRibbonCustomDropDown(IContainer container) {
			container.Add(this);
			InitializeComponent();
		}

        public ADXRibbonCustomDropDown() {
			InitializeComponent();
		}

		/// <summary>
		/// Both constructors rely on this to create the item collection; without it Items, GetItems
		/// and Dispose would all see null.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			items = new ADXRibbonControlCollection(this, 1000);
		}

        /// <summary>
        /// Set while an OnAction handler runs, so an action that arrives during that call does not
        /// raise the event a second time.
        /// </summary>
        private bool inUse = false;

        /// <summary>
        /// Like most properties here, the value lives on AsRibbon; DefaultValue lets the designer
        /// skip serializing it when it equals this flag combination.
        /// </summary>
        [
        Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor)),
        Description("Item types for which the Ribbon Tab is shown."),
        DefaultValue(
            ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose |
            ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument |
            ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation),
        TypeConverter(typeof(ADXRibbonsConvertor)),
        Browsable(true)
        ]
        public ADXRibbons Ribbons {
            get {
                return AsRibbon.Ribbons;
            }
            set {
                AsRibbon.Ribbons = value;
            }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string Id {
            get {
                return AsRibbon.Id;
            }
            set {
                AsRibbon.Id = value;
            }
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string IdMso {
            get {
                return AsRibbon.IdMso;
            }
            set {
                AsRibbon.IdMso = value;
            }
        }

        /// <summary>
        /// Read-only; with Content serialization the designer writes the collection's members
        /// rather than assigning a new collection.
        /// </summary>
        [
        Browsable(true),
        CLSCompliant(false),
        Description("Items of the ribbon drop down."),
        DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content),
        TypeConverter(typeof(ADXRibbonItemCollectionConverter)),
        Editor(typeof(ADXRibbonItemCollectionEditor), typeof(UITypeEditor))
        ]
        public ADXRibbonControlCollection Items {
            get {
                return items;
            }
        }

        [
        Browsable(true),
        Description("Specifies the bitmap that appears on the ribbon control."),
        TypeConverter(typeof(AdvancedImageIndexConverter)),
        Editor(typeof(ADXImageIndexEditor), typeof(UITypeEditor)),
        DefaultValue(-1),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public int Image {
            get {
                return AsRibbon.Image;
            }
            set {
                AsRibbon.Image = value;
            }
        }

        [
        Browsable(true), DefaultValue(null), Description(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public System.Windows.Forms.ImageList ImageList {
            get {
                return AsRibbon.ImageList;
            }
            set {
                AsRibbon.ImageList = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string ImageMso {
            get {
                return AsRibbon.ImageMso;
            }
            set {
                AsRibbon.ImageMso = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string InsertAfterIdMso {
            get {
                return AsRibbon.InsertAfterIdMso;
            }
            set {
                AsRibbon.InsertAfterIdMso = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string InsertAfterId {
            get {
                return AsRibbon.InsertAfterId;
            }
            set {
                AsRibbon.InsertAfterId = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string InsertBeforeIdMso {
            get {
                return AsRibbon.InsertBeforeIdMso;
            }
            set {
                AsRibbon.InsertBeforeIdMso = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string InsertBeforeId {
            get {
                return AsRibbon.InsertBeforeId;
            }
            set {
                AsRibbon.InsertBeforeId = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue("")]
        public string Caption {
            get {
                return AsRibbon.Caption;
            }
            set {
                AsRibbon.Caption = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public bool ShowCaption {
            get {
                return AsRibbon.ShowCaption;
            }
            set {
                AsRibbon.ShowCaption = value;
            }
        }

        /// <summary>
        /// Unlike the neighbouring properties, this value is held in a field, and GetAttributes
        /// writes it as a literal showItemLabel value rather than as a callback name.
        /// </summary>
        [Browsable(true), DefaultValue(true), Description("")]
        public bool ShowItemCaption {
            get { 
                return showItemCaption;
            }
            set {
                showItemCaption = value;
            }
        }

        /// <summary>
        /// In GetAttributes an index of 0 or more takes precedence over SelectedItemId, which is
        /// then ignored; the default of -1 means no index is set.
        /// </summary>
        [
        Browsable(true), Description(""), DefaultValue(-1),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public int SelectedItemIndex {
            get {
                return AsRibbon.SelectedItemIndex;
            }
            set {
                AsRibbon.SelectedItemIndex = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string SelectedItemId {
            get {
                return AsRibbon.SelectedItemId;
            }
            set {
                AsRibbon.SelectedItemId = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public bool Enabled {
            get {
                return AsRibbon.Enabled;
            }
            set {
                AsRibbon.Enabled = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public bool Visible {
            get {
                return AsRibbon.Visible;
            }
            set {
                AsRibbon.Visible = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public string SuperTip {
            get {
                return AsRibbon.SuperTip;
            }
            set {
                AsRibbon.SuperTip = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public string ScreenTip {
            get {
                return AsRibbon.ScreenTip;
            }
            set {
                AsRibbon.ScreenTip = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue(true)]
        public string KeyTip {
            get {
                return AsRibbon.KeyTip;
            }
            set {
                AsRibbon.KeyTip = value;
            }
        }

        /// <summary>
        /// Element name for this control in the generated ribbon markup; the drop-down and gallery
        /// subclasses override it with their own names.
        /// </summary>
        protected override string GetXmlType() {
            return "customDropDown";
        }

        /// <summary>
        /// The selection is recorded before any handler check, so it stays current even when no
        /// handler is attached or a handler is already running.
        /// </summary>
        protected override void DoInternalAction(ADXRibbonOnActionEventArgs e) {
            selectedId = e.SelectedId;
            selectedIndex = e.SelectedIndex;
            if(onActionSelected != null && !inUse) {
                inUse = true;
                try {
                    try {
                        onActionSelected(this, e.Control, e.SelectedId, e.SelectedIndex);
                    }
                    catch(Exception exception) {
                        // A handler exception is wrapped and reported through the owning module
                        // instead of propagating to the caller of DoInternalAction.
                        AsRibbon.ADXModule.DoError(this, ADXExternalException.Wrap(exception));
                    }
                }
                finally {
                    // Cleared in finally, so a handler that throws does not leave the event
                    // blocked for later actions.
                    inUse = false;
                }                
            }
        }

        /// <summary>
        /// Keys are XML attribute names and values are literals or callback names. A built-in
        /// control (IdMso set) gets idMso plus the position, imageMso, showItemLabel and getVisible
        /// entries. A custom control gets its id and the full set of callbacks instead.
        /// </summary>
        protected override System.Collections.SortedList GetAttributes() {
            SortedList result = new SortedList();
            IADXRibbonComponent asComponent = AsRibbon;
            if (IdMso != string.Empty) {
                result["idMso"] = asComponent.IdMso;
                // When the owner is itself a built-in control, the list stops at idMso alone, with
                // no position, imageMso, showItemLabel or getVisible entry.
                if (AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty) {
                    return result;
                }
            }
            else {
                // With a namespace the id is qualified: Namespace "ns" and Id "dd1" give idQ =
                // "ns:dd1". Without a namespace, the plain id attribute is used.
                if (asComponent.ADXModule.Namespace != string.Empty) {
                    result["idQ"] = asComponent.ADXModule.Namespace + ":" + asComponent.Id;
                }
                else {
                    result["id"] = asComponent.Id;
                }
                if (asComponent.Image >= 0) {
                    result["getImage"] = "getImage_Callback";
                }
                // showImage is true when either a built-in image name or an image-list index of 0
                // or more is set; only the index case also registers getImage.
                if ((asComponent.ImageMso != string.Empty) || (asComponent.Image >= 0)) {
                    result["showImage"] = "true";
                }
                else {
                    result["showImage"] = "false";
                }
                result["getKeytip"] = "getKeytip_Callback";
                result["getLabel"] = "getLabel_Callback";
                result["getSupertip"] = "getSuperTip_Callback";
                result["getScreentip"] = "getScreenTip_Callback";
                result["getShowLabel"] = "getShowLabel_Callback";
                result["getEnabled"] = "getEnabled_Callback";
                result["getItemCount"] = "getItemCount_Callback";
                result["getItemID"] = "getItemID_Callback";
                result["getItemImage"] = "getItemImage_Callback";
                result["getItemLabel"] = "getItemLabel_Callback";
                result["getItemScreentip"] = "getItemScreenTip_Callback";
                result["getItemSupertip"] = "getItemSuperTip_Callback";
                // With neither an index above -1 nor a non-empty SelectedItemId, no selection
                // callback is registered.
                if (SelectedItemIndex > -1) {
                    result["getSelectedItemIndex"] = "getSelectedItemIndex_Callback";
                }
                else {
                    if (asComponent.SelectedItemId != string.Empty) {
                        result["getSelectedItemID"] = "getSelectedItemId_Callback";
                    }
                }
                result["onAction"] = "onActionSelected_Callback";
            }
            // Only the first non-empty position setting is considered, in the order after
            // built-in, after custom, before built-in, before custom. The custom forms are written
            // only with a namespace, so with an empty Namespace a set InsertAfterId adds nothing
            // and also keeps the before settings from being checked.
            if (asComponent.InsertAfterIdMso != string.Empty) {
                result["insertAfterMso"] = asComponent.InsertAfterIdMso;
            }
            else if (asComponent.InsertAfterId != string.Empty) {
                if (asComponent.ADXModule.Namespace != string.Empty) {
                    result["insertAfterQ"] = asComponent.ADXModule.Namespace + ":" + asComponent.InsertAfterId;
                }
            }
            else if (asComponent.InsertBeforeIdMso != string.Empty) {
                result["insertBeforeMso"] = asComponent.InsertBeforeIdMso;
            }
            else if (asComponent.InsertBeforeId != string.Empty) {
                if (asComponent.ADXModule.Namespace != string.Empty) {
                    result["insertBeforeQ"] = asComponent.ADXModule.Namespace + ":" + asComponent.InsertBeforeId;
                }
            }
            if (asComponent.ImageMso != string.Empty) {
                result["imageMso"] = asComponent.ImageMso;
            }
            // Reached by built-in and custom controls alike unless the early return above was
            // taken.
            if (showItemCaption) {
                result["showItemLabel"] = "true";
            }
            else {
                result["showItemLabel"] = "false";
            }
            result["getVisible"] = "getVisible_Callback";
            return result;
        }

        /// <summary>
        /// The root is found through the owner of the collection holding this control, so the
        /// control must already be placed in a collection when this is called.
        /// </summary>
        protected override ADXRibbonCustomControl GetRoot() {
            return AsRibbon.Collection.Owner.AsRibbon.Root;
        }

        /// <summary>
        /// No child controls at this level; the drop-down and gallery subclasses return their own
        /// collection here.
        /// </summary>
        protected override ADXRibbonControlCollection GetControls() {
            return null;
        }

        /// <summary>
        /// The base receives the item collection through this method, separate from the child
        /// controls returned by GetControls.
        /// </summary>
        protected override ADXRibbonControlCollection GetItems() {
            return items;
        }
	}
}
