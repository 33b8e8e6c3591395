/*
 * Defines a ribbon dialog box launcher, a leaf component with no items or child controls whose id,
 * state and tip properties forward to AsRibbon. GetXmlType names the element dialogBoxLauncher,
 * GetWrappedXmlType reports button, and GetAttributes lists the id and callback names for the
 * markup. When the ribbon fires an action, DoInternalAction raises OnAction one call at a time and
 * hands any handler exception to the module's DoError.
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
    public class ADXRibbonDialogBoxLauncher : ADXRibbonCustomControl {
        #region events
        /// <summary>
        /// Backing delegate for OnAction; it is null until a handler is added, and Delegate.Remove
        /// returns it to null when the last handler leaves, which the check in DoInternalAction
        /// depends on.
        /// </summary>
        private ADXRibbonOnAction_EventHandler onAction = null;
        [Description("")]
        public event ADXRibbonOnAction_EventHandler OnAction {
            add {
                onAction = (ADXRibbonOnAction_EventHandler)Delegate.Combine(onAction, value);
            }
            remove {
                onAction = (ADXRibbonOnAction_EventHandler)Delegate.Remove(onAction, value);
            }
        }
        #endregion events

        /// <summary>
        /// There is nothing of its own to release; the flag only records the first managed dispose
        /// before the base call runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
			if(disposing && !disposed) {
                disposed = true;
			}
            base.Dispose (disposing);
		}

		private bool disposed = false;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Adding itself to the container means disposing that container also disposes this
        /// launcher.
        /// </summary>
        public ADXRibbonDialogBoxLauncher(IContainer container) {
			container.Add(this);
			InitializeComponent();
		}

        public ADXRibbonDialogBoxLauncher() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// Set while a handler runs, so an action arriving during that call is ignored rather than
        /// raising OnAction again.
        /// </summary>
        private bool inUse = false;

        [
        Browsable(true),
        Editor(typeof(ADXRibbonsEditor), typeof(UITypeEditor)),
        Description("Item types for which the Ribbon Tab is shown."),
        DefaultValue(
            ADXRibbons.msrOutlookMailRead | ADXRibbons.msrOutlookMailCompose |
            ADXRibbons.msrExcelWorkbook | ADXRibbons.msrWordDocument |
            ADXRibbons.msrAccessDatabase | ADXRibbons.msrPowerPointPresentation),
        TypeConverter(typeof(ADXRibbonsConvertor))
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

        [Browsable(true), DefaultValue(true), Description("")]
        public bool Enabled {
            get {
                return AsRibbon.Enabled;
            }
            set {
                AsRibbon.Enabled = value;
            }
        }

        [Browsable(true), Description(""), DefaultValue("")]
        public string KeyTip {
            get {
                return AsRibbon.KeyTip;
            }
            set {
                AsRibbon.KeyTip = value;
            }
        }

        [Browsable(true), DefaultValue(true), Description("")]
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

        protected override string GetXmlType() {
            return "dialogBoxLauncher";
        }

        /// <summary>
        /// Unlike the drop-down, no selection is recorded; the handler receives this control, the
        /// event's Control and a fixed false.
        /// </summary>
        protected override void DoInternalAction(ADXRibbonOnActionEventArgs e) {
            if(onAction != null && !inUse) {
                inUse = true;
                try {
                    try {
                        onAction(this, e.Control, false);
                    }
                    catch(Exception exception) {
                        // A handler exception is wrapped and reported through the owning module
                        // instead of reaching the caller.
                        AsRibbon.ADXModule.DoError(this, ADXExternalException.Wrap(exception));
                    }
                }
                finally {
                    // Cleared in finally, so a throwing handler does not block later actions.
                    inUse = false;
                }                
            }
        }

        /// <summary>
        /// A built-in launcher (IdMso set) inside a built-in owner gets idMso alone; inside a
        /// custom owner it also gets getVisible. A custom launcher gets its id, the enabled, keytip
        /// and tip callbacks, the shared action callback and getVisible.
        /// </summary>
        protected override System.Collections.SortedList GetAttributes() {
            SortedList result = new SortedList();
            IADXRibbonComponent asComponent = AsRibbon;
            if (IdMso != string.Empty) {
                result["idMso"] = asComponent.IdMso;
                if (AsRibbon.Collection.Owner.AsRibbon.IdMso != string.Empty) {
                    return result;
                }
            }
            else {
                // With a namespace the id is qualified, for example Namespace "ns" and Id "dl1"
                // give idQ = "ns:dl1"; otherwise the plain id is written.
                if (asComponent.ADXModule.Namespace != string.Empty) {
                    result["idQ"] = asComponent.ADXModule.Namespace + ":" + asComponent.Id;
                }
                else {
                    result["id"] = asComponent.Id;
                }
                result["getEnabled"] = "getEnabled_Callback";
                result["getKeytip"] = "getKeytip_Callback";
                result["getSupertip"] = "getSuperTip_Callback";
                result["getScreentip"] = "getScreenTip_Callback";
                // Actions go to the common action callback name, not to the selection callback
                // that the drop-down registers.
                result["onAction"] = "onActionCommon_Callback";
            }
            // Added in every case except the early return above.
            result["getVisible"] = "getVisible_Callback";
            return result;
        }

        protected override ADXRibbonCustomControl GetRoot() {
            return AsRibbon.Collection.Owner.AsRibbon.Root;
        }

        /// <summary>
        /// With both GetControls and GetItems returning null, the launcher has no children of
        /// either kind.
        /// </summary>
        protected override ADXRibbonControlCollection GetControls() {
            return null;
        }

        protected override ADXRibbonControlCollection GetItems() {
            return null;
        }

        /// <summary>
        /// Reports button as the wrapped element type, separately from the dialogBoxLauncher
        /// element name that GetXmlType returns.
        /// </summary>
        protected override string GetWrappedXmlType() {
            return "button";            
        }
	}
}
