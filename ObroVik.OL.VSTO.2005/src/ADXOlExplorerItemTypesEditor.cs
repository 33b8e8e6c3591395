using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.OL
{
	/// <summary>
	/// Drop-down editor that shows each explorer item-type flag as a check box and rebuilds the
	/// flag value from the boxes that are checked when the drop-down closes.
	/// </summary>
	public class ADXOlExplorerItemTypesEditor : System.Drawing.Design.UITypeEditor
	{
		// Box i stands for flags[i].
		private static readonly ADXOlExplorerItemTypes[] flags = new ADXOlExplorerItemTypes[] {
			ADXOlExplorerItemTypes.olMailItem, ADXOlExplorerItemTypes.olAppointmentItem,
			ADXOlExplorerItemTypes.olContactItem, ADXOlExplorerItemTypes.olTaskItem,
			ADXOlExplorerItemTypes.olJournalItem, ADXOlExplorerItemTypes.olNoteItem,
			ADXOlExplorerItemTypes.olPostItem, ADXOlExplorerItemTypes.olDistributionListItem};

		private IWindowsFormsEditorService edSvc = null;
		private CheckedListBox listBox = null;

		public ADXOlExplorerItemTypesEditor() : base()
		{
			this.listBox = new CheckedListBox();
			this.listBox.BorderStyle = BorderStyle.None;
			this.listBox.Items.AddRange(new object[] {"Mail", "Appointment", "Contact", "Task",
				"Journal", "Note", "Post", "DistributionList"});
			this.listBox.Height = 140;
			this.listBox.Width = 170;
		}

		/// <summary>
		/// Returns the value unchanged when there is no context, no instance, no provider or no
		/// editor service.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				try
				{
					edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (edSvc != null)
					{
						ADXOlExplorerItemTypes currentItem = (ADXOlExplorerItemTypes)value;
						for (int i = 0; i < flags.Length; i++)
							this.listBox.SetItemCheckState(i, ((currentItem & flags[i]) == flags[i]) ? CheckState.Checked : CheckState.Unchecked);

						edSvc.DropDownControl(this.listBox);

						currentItem = ADXOlExplorerItemTypes.olUnknownItem;
						for (int i = 0; i < flags.Length; i++)
							if (this.listBox.GetItemCheckState(i) == CheckState.Checked)
								currentItem = currentItem | flags[i];
						value = currentItem;
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.DropDown;
			else
				return base.GetEditStyle(context);
		}
	}
}
