/*
 * Extends the custom drop-down into the standard dropDown element by adding a child control
 * collection limited to ADXRibbonItem and ADXRibbonButton, plus a SizeString setting. The base
 * builds the attribute list and this class only appends sizeString. On disposal the child controls
 * are released before the base releases the items.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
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
    public class ADXRibbonDropDown : ADXRibbonCustomDropDown {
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
        private int sizeString = 0;
        private ADXRibbonControlCollection controls = null;
        /// <summary>
        /// The child types GetAllowedTypes reports for this drop-down.
        /// </summary>
        private Type[] allowedTypes = new Type[] { typeof(ADXRibbonItem), typeof(ADXRibbonButton) };

        public ADXRibbonDropDown(IContainer container) {
			container.Add(this);
			InitializeComponent();
		}

        public ADXRibbonDropDown() {
			InitializeComponent();
		}

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            controls = new ADXRibbonControlCollection(this, collectionRestricted);
        }

        [
        Browsable(true), Description(""), DefaultValue(0)
        ]
        public int SizeString {
            get {
                return sizeString;
            }
            set {
                sizeString = value;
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
			return "dropDown";
		}

        /// <summary>
        /// sizeString is added only for a custom control (Id set, IdMso empty) with a positive
        /// value: SizeString 0 adds nothing, while 12 adds sizeString = "12".
        /// </summary>
        protected override System.Collections.SortedList GetAttributes() {
            SortedList result = base.GetAttributes();
            IADXRibbonComponent asComponent = AsRibbon;
            if ((Id != string.Empty) && (IdMso == string.Empty)) {
                if(sizeString > 0) {
                    result["sizeString"] = sizeString.ToString();
                }
            }
            return result;
        }

        protected override ADXRibbonControlCollection GetControls() {
            return controls;
        }

        protected override int GetControlsRestricted() {
            return collectionRestricted;
        }

        protected override Type[] GetAllowedTypes() {
            return allowedTypes;
        }
    }
}
