/*
 * Acts as the design-time designer for ADXRibbonCustomControl components. Initialize checks that
 * the design surface's root is an add-in module, then keeps both the component and that root.
 * InitializeNewComponent seeds the ribbon caption from the site name. AssociatedComponents exposes
 * the ribbon's child controls to the designer. OnVerbControls opens the Controls collection editor
 * outside the property grid, using a private type-descriptor context and a private editor service
 * that shows the editor form modally, then writes the edited collection back through the property
 * descriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using System.Security.Policy;
using System.Runtime.InteropServices;
using ObroVik.VSTO;

namespace ObroVik.Design
{
	[ComVisible(false)]
	public class ADXRibbonComponentDesigner : ComponentDesigner
	{
		private object module;
		private ADXRibbonCustomControl instance;
		
		public ADXRibbonComponentDesigner()
		{
		}

		/// <summary>
		/// Copies each entry of AsRibbon.Controls into a new list, so designer operations on this
		/// component also take in its child controls; when Controls is null the base set is
		/// returned instead.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				if (this.instance.AsRibbon.Controls != null) 
				{
					ArrayList ist = new ArrayList(this.instance.AsRibbon.Controls.Count);
					for (int i=0; i<this.instance.AsRibbon.Controls.Count; i++) 
					{
						ist.Add(this.instance.AsRibbon.Controls[i]);
					}
					return ist;
				}
				return base.AssociatedComponents;
			}
		}
		
		/// <summary>
		/// Context handed to the collection editor: its change-notification methods do nothing and
		/// OnComponentChanging always returns true, so this context neither vetoes nor announces an
		/// edit, while service requests go to the control's site.
		/// </summary>
		private class CustomTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
		{
			private ADXRibbonCustomControl ribbonControl;
			private PropertyDescriptor propDesc;

			public CustomTypeDescriptorContext(ADXRibbonCustomControl ribbonControl, PropertyDescriptor propDesc)
			{
				this.propDesc = propDesc;
				this.ribbonControl = ribbonControl;
			}

			public IContainer Container 
			{
				get
				{
					return this.ribbonControl.Container;
				}
			}
			
			public object Instance
			{
				get
				{
					return this.ribbonControl;
				}
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get
				{
					return this.propDesc;
				}
			}
			
			public void OnComponentChanged()
			{
			}
			
			public bool OnComponentChanging()
			{
				return true;
			}

			public object GetService(Type serviceType)
			{
				return this.ribbonControl.Site.GetService(serviceType);
			}
		}

		/// <summary>
		/// It answers GetService only for IWindowsFormsEditorService, returning itself, and its
		/// drop-down methods are empty, so it supports modal dialogs only.
		/// </summary>
		private class CustomEditorService : IServiceProvider, IWindowsFormsEditorService, System.Windows.Forms.IWin32Window
		{
			private ADXRibbonCollectionEditor editor;
			
			public CustomEditorService(ADXRibbonCollectionEditor editor)
			{
				this.editor = editor;
			}

			/// <summary>
			/// Serves as the dialog owner, so the editor form opens above whichever window is in
			/// front when it is shown.
			/// </summary>
			public IntPtr Handle 
			{
				get
				{
					return GetForegroundWindow();
				}
			}

			[DllImport("user32.dll", CharSet=CharSet.Auto)]
			private static extern IntPtr GetForegroundWindow(); 

			public object GetService(Type serviceType)
			{
				if (serviceType == typeof(IWindowsFormsEditorService))
					return this;
				return null;
			}

			public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog)
			{
				// The dialog is cast to ADXCustomCollectionForm and shown with this object as
				// owner; the method returns the dialog's own DialogResult.
				dialog.Font = new System.Drawing.Font("Tahoma", 11, System.Drawing.GraphicsUnit.World);
				ADXCustomTreeViewCollectionEditor.ADXCustomCollectionForm form = dialog as ADXCustomTreeViewCollectionEditor.ADXCustomCollectionForm; 
				form.ShowDialog(this);
				return dialog.DialogResult;
			}

			public void DropDownControl(System.Windows.Forms.Control ctl)
			{
			}

			public void CloseDropDown()
			{
			}
		}

		protected void OnVerbControls (object sender, EventArgs e)
		{
			PropertyDescriptor myDesc = System.ComponentModel.TypeDescriptor.GetProperties(this.instance)["Controls"];
			if (myDesc != null)
			{
				ADXRibbonCollectionEditor editor = myDesc.GetEditor(typeof(UITypeEditor)) as ADXRibbonCollectionEditor;
				// EditValue receives the current Controls collection, and its result is assigned
				// back through the descriptor, so any setter logic on Controls runs after editing.
				myDesc.SetValue(this.instance, editor.EditValue(new CustomTypeDescriptorContext(this.instance, myDesc), 
					new CustomEditorService((ADXRibbonCollectionEditor)editor), this.instance.AsRibbon.Controls));
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing); 
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			this.instance = component as ADXRibbonCustomControl;
			IDesignerHost myDH = GetService(typeof(IDesignerHost)) as IDesignerHost;
		
			// Placement is refused unless the root is an ADXAddinModule or
			// ADXAddinAdditionalModule; the exception stops initialization before module is set.
			if (!((myDH.RootComponent is ADXAddinModule) || (myDH.RootComponent is ADXAddinAdditionalModule)))
			{
				throw(new Exception("It isn't possible to place the " + component.GetType().Name  +" component here!"));
			}
			this.module = myDH.RootComponent;
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Runs before the base call, so a new component named adxRibbonTab1 on its site starts
			// with the caption adxRibbonTab1.
			this.instance.AsRibbon.Caption = this.instance.Site.Name;
			base.InitializeNewComponent (defaultValues);
		}
	}
}
