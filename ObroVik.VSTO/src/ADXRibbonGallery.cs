/*
 * Extends the custom drop-down into a gallery element. Like the drop-down, it owns a child
 * collection limited to ADXRibbonItem and ADXRibbonButton, and it adds a grid shape, item sizing
 * and a description. Rows and columns are kept in fields and written as literal attributes, while
 * Description, ItemHeight, ItemWidth and Size forward to AsRibbon and are paired with callback
 * names in GetAttributes. On disposal the child controls are released before the base releases the
 * items.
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
    public class ADXRibbonGallery : ADXRibbonCustomDropDown {
        /// <summary>
        /// Uses its own flag, separate from the base class's private one; controls is disposed
        /// before base.Dispose releases the item collection.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if(disposing && !disposed) {
                disposed = true;
                controls.Dispose();
            }
            base.Dispose (disposing);
		}

		private bool disposed = false;
        /// <summary>
        /// Passed to the controls collection and also returned by GetControlsRestricted, so both
        /// see the same value.
        /// </summary>
        private int collectionRestricted = 16;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Grid shape, kept locally rather than on AsRibbon and written as literal rows and columns
        /// attributes.
        /// </summary>
        private int rows = 1;
        private int columns = 1;
        private ADXRibbonControlCollection controls = null;
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonItem), typeof(ADXRibbonButton) };

        public ADXRibbonGallery(IContainer container) {
			container.Add(this);
			InitializeComponent();
		}

        public ADXRibbonGallery() {
			InitializeComponent();
		}

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            controls = new ADXRibbonControlCollection(this, collectionRestricted);
        }

        [Browsable(true), DefaultValue(""), Description("")]
        public string Description {
            get {
                return AsRibbon.Description;
            }
            set {
                AsRibbon.Description = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(1)
        ]
        public int Rows {
            get {
                return rows;
            }
            set {
                rows = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(1)
        ]
        public int Columns {
            get {
                return columns;
            }
            set {
                columns = value;
            }
        }

        [Browsable(true), DefaultValue(-1), Description("")]
        public int ItemHeight {
            get {
                return AsRibbon.ItemHeight;
            }
            set {
                AsRibbon.ItemHeight = value;
            }
        }

        [Browsable(true), DefaultValue(-1), Description("")]
        public int ItemWidth {
            get {
                return AsRibbon.ItemWidth;
            }
            set {
                AsRibbon.ItemWidth = value;
            }
        }

        [
        Browsable(true), Description(""), DefaultValue(ADXRibbonXControlSize.Regular)
        ]
        public ADXRibbonXControlSize Size {
            get {
                return AsRibbon.Size;
            }
            set {
                AsRibbon.Size = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid but serialized by content; the setter replaces the
        /// collection that GetControls and Dispose use.
        /// </summary>
        [
        Browsable(false), 
        DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
        ]
        public ADXRibbonControlCollection Controls {
            get { 
                return controls;
            }
            set {
                controls = value;
            }
        }

		protected override string GetXmlType() {
			return "gallery";
		}

        /// <summary>
        /// The base list comes first; gallery entries are added only for a custom control (Id set,
        /// IdMso empty), so a built-in gallery carries only what the base wrote.
        /// </summary>
        protected override System.Collections.SortedList GetAttributes() {
            SortedList result = base.GetAttributes();
            IADXRibbonComponent asComponent = AsRibbon;
            if((Id != string.Empty) && (IdMso == string.Empty)) {
                // Numbers are written as text, so Rows 3 and Columns 4 give rows = "3" and columns
                // = "4".
                result["rows"] = rows.ToString();
                result["columns"] = columns.ToString();
                result["invalidateContentOnDrop"] = "true";
                result["getItemHeight"] = "getItemHeight_Callback";
                result["getItemWidth"] = "getItemWidth_Callback";
                // getSize is omitted when the owner is a menu or a button group, or when the root
                // is an ADXRibbonOfficeMenu; in those places the Size property does not reach the
                // markup.
                if(!(asComponent.Collection.Owner is ADXRibbonMenu) && 
                    !(asComponent.Collection.Owner is ADXRibbonButtonGroup) && 
                        !(GetRoot() is ADXRibbonOfficeMenu)) {
                    result["getSize"] = "getSize_Callback";
                }
            }
            return result;
        }

        protected override ADXRibbonControlCollection GetControls() {
            return controls;
        }

        /// <summary>
        /// Both this and the controls collection use collectionRestricted, so changing the field's
        /// initial value changes both together.
        /// </summary>
        protected override int GetControlsRestricted() {
            return collectionRestricted;
        }

        protected override Type[] GetAllowedTypes() {
            return allowedTypes;
        }
	}
}
