/*
 * Customizes the standard collection editor dialog. A nested edit request that arrives while this
 * editor's dialog is showing gets a fresh editor instance. Each new dialog is restyled by matching
 * its child controls' names against a name-to-index table that is built once and kept in Helper.
 * The restyling hides the help and cancel buttons, relabels and moves the OK button, renames the
 * members label and fixes the window border.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ObroVik.OL
{
	internal class ADXOlFormsCollectionEditor : CollectionEditor
	{
		private CollectionForm collectionForm = null;
		/// <summary>
		/// Kept so that a nested EditValue call can build a second editor for the same collection
		/// type.
		/// </summary>
		private Type collectionType = null;

        public ADXOlFormsCollectionEditor(Type type) : base(type)
		{
			this.collectionType = type;
		}
        
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // If this instance's dialog is already visible, the call goes to a new editor so the
            // open dialog is not reused for the nested edit.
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
            // The table lives in a shared Helper member and is filled only on the first call, and
            // later dialogs reuse it. Keys are control names expected on the base dialog, and
            // values are the switch cases below.
            if (Helper.ADXOlFormsCollectionEditorMap == null)
            {
                Helper.ADXOlFormsCollectionEditorMap = new Hashtable(26, 0.5f);

                Helper.ADXOlFormsCollectionEditorMap.Add("helpButton", 0);
                Helper.ADXOlFormsCollectionEditorMap.Add("cancelButton", 1);
                Helper.ADXOlFormsCollectionEditorMap.Add("okButton", 2);
                Helper.ADXOlFormsCollectionEditorMap.Add("groupBox1", 3);
                Helper.ADXOlFormsCollectionEditorMap.Add("addDownButton", 4);
                Helper.ADXOlFormsCollectionEditorMap.Add("removeButton", 5);
                Helper.ADXOlFormsCollectionEditorMap.Add("addButton", 6);
                Helper.ADXOlFormsCollectionEditorMap.Add("propertyBrowser", 7);
                Helper.ADXOlFormsCollectionEditorMap.Add("propertiesLabel", 8);
                Helper.ADXOlFormsCollectionEditorMap.Add("downButton", 9);
                Helper.ADXOlFormsCollectionEditorMap.Add("upButton", 10);
                Helper.ADXOlFormsCollectionEditorMap.Add("listbox", 11);
                Helper.ADXOlFormsCollectionEditorMap.Add("membersLabel", 12);
            }

			CollectionForm form = base.CreateCollectionForm();
			Form frmCollectionForm = form as Form;
			// The title is always taken from ADXOlFormsCollection, whatever collection type
			// this editor was created for.
			frmCollectionForm.Text = typeof(ObroVik.OL.ADXOlFormsCollection).Name + " Editor";
		
			foreach (Control ctrl in frmCollectionForm.Controls)
			{
				// A Hashtable lookup with a null key throws, so unnamed controls are skipped.
				// Names missing from the table come back null and are skipped too.
				object index = (ctrl.Name != null) ? Helper.ADXOlFormsCollectionEditorMap[ctrl.Name] : null;
				if (index == null)
					continue;

				switch ((int)index)
				{
					case 0:	// helpButton
						ctrl.Visible = false;
						break;
					case 1:	// cancelButton
						ctrl.Visible = false;
						break;
					case 2:	// okButton
						// With help and cancel hidden, OK is the only closing button; it is moved
						// 130 pixels to the right.
						ctrl.Text = "Close";
						ctrl.Left = ctrl.Left + 130;
						break;
					case 3:	// groupBox1
						break;
					case 4:	// addDownButton
						break;
					case 5:	// removeButton
						break;
					case 6:	// addButton
						break;
					case 7:	// propertyBrowser
						break;
					case 8:	// propertiesLabel
						break;
					case 9:	// downButton
						break;
					case 10:	// upButton
						break;
					case 11:	// listbox
						break;
					case 12:	// membersLabel
						ctrl.Text = "Pages";
						break;					
					default:
						break;
				}
			} 

			// FixedToolWindow stops the dialog from being resized and gives it a small caption.
			frmCollectionForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;

			return form;
		}
	}
}
