using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ObroVik.OL
{
	/// <summary>
	/// Collection editor that relabels and trims the standard collection form, and opens a fresh
	/// editor when a nested collection is edited while its own form is already showing.
	/// </summary>
	internal class ADXOlFormsCollectionEditor : CollectionEditor
	{
		private CollectionForm collectionForm = null;
		private Type collectionType = null;

        public ADXOlFormsCollectionEditor(Type type) : base(type)
		{
			this.collectionType = type;
		}
        
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // The base editor owns one form; reusing it while it is visible would clash, so a
            // nested edit gets its own editor for the same collection type.
            if ((this.collectionForm != null) && this.collectionForm.Visible)
            {
                ADXOlFormsCollectionEditor itemEditor = new ADXOlFormsCollectionEditor(this.collectionType);

                return itemEditor.EditValue(context, provider, value);
            }
            else
                return base.EditValue(context, provider, value);
		}
        
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			Form frmCollectionForm = form as Form;
			// The title is always taken from ADXOlFormsCollection, whatever collection type
			// this editor was created for.
			frmCollectionForm.Text = typeof(ObroVik.OL.ADXOlFormsCollection).Name + " Editor";
		
			foreach (Control ctrl in frmCollectionForm.Controls)
			{
				// Controls whose name is not listed are left untouched.
				switch (ctrl.Name)
				{
					case "helpButton":
						ctrl.Visible = false;
						break;
					// With Cancel hidden there is no way to back out from the form, so OK is
					// relabelled Close and shifted 130 pixels right into the freed space.
					case "cancelButton":
						ctrl.Visible = false;
						break;
					case "okButton":
						ctrl.Text = "Close";
						ctrl.Left = ctrl.Left + 130;
						break;
					case "groupBox1":
						break;
					case "addDownButton":
						break;
					case "removeButton":
						break;
					case "addButton":
						break;
					case "propertyBrowser":
						break;
					case "propertiesLabel":
						break;
					case "downButton":
						break;
					case "upButton":
						break;
					case "listbox":
						break;
					case "membersLabel":
						ctrl.Text = "Pages";
						break;					
					default:
						break;
				}
			} 

			// A fixed tool-window border keeps the form from being resized, so the shifted buttons
			// stay where they were placed.
			frmCollectionForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;

			return form;
		}
	}
}
