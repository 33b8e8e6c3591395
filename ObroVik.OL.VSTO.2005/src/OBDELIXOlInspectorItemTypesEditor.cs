/*
 * Supplies a property-grid drop-down of check boxes for an ADXOlInspectorItemTypes flag value. One
 * CheckedListBox, built once per editor with 17 fixed entries, is reused for every edit. EditValue
 * ticks the entries whose flags are set in the incoming value and shows the list through the
 * editor service. After the drop-down closes, it rebuilds the value from the ticked entries. An
 * entry's position is its only link to its flag, so the constructor's item order and both index
 * runs in EditValue must stay in step.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.OL
{
	public class ADXOlInspectorItemTypesEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Fetched again from the provider on every EditValue call.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		/// <summary>
		/// Shared across edits. Its check states are overwritten at the start of each edit, so
		/// ticks from an earlier edit do not survive.
		/// </summary>
		private CheckedListBox listBox = null;

		public ADXOlInspectorItemTypesEditor() : base()
		{
			this.listBox = new CheckedListBox();
			this.listBox.BorderStyle = BorderStyle.None;
			// BeginUpdate and EndUpdate suppress repainting while the entries are added; index 0
			// is Recipient and index 16 is DistributionList.
			this.listBox.BeginUpdate();
			this.listBox.Items.Add("Recipient");
			this.listBox.Items.Add("Appointment");
			this.listBox.Items.Add("MeetingRequest");
			this.listBox.Items.Add("MeetingCancellation");
			this.listBox.Items.Add("MeetingResponseNegative");
			this.listBox.Items.Add("MeetingResponsePositive");
			this.listBox.Items.Add("MeetingResponseTentative");
			this.listBox.Items.Add("Contact");
			this.listBox.Items.Add("Journal");
			this.listBox.Items.Add("Mail");
			this.listBox.Items.Add("Post");
			this.listBox.Items.Add("Task");
			this.listBox.Items.Add("TaskRequest");
			this.listBox.Items.Add("TaskRequestUpdate");
			this.listBox.Items.Add("TaskRequestAccept");
			this.listBox.Items.Add("TaskRequestDecline");
			this.listBox.Items.Add("DistributionList");
			this.listBox.EndUpdate();
			// Fixed drop-down size in pixels, set once for the life of the editor.
			this.listBox.Height = 290;
			this.listBox.Width = 170;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, a target instance or a provider, no list is shown and the value
			// is returned as passed in.
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				try
				{
                    edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (edSvc != null)
					{
						// The cast expects value to already be an ADXOlInspectorItemTypes. Any
						// exception here or below is shown in a message box, and the incoming
						// value is returned unchanged.
						ADXOlInspectorItemTypes currentItem = (ADXOlInspectorItemTypes)value;

						// An entry is ticked only when every bit of its flag is present in the
						// value; for example, olMail|olTask ticks indices 9 and 11 and clears all
						// the others.
						this.listBox.SetItemCheckState(0, ((currentItem & ADXOlInspectorItemTypes.olRecipient) == ADXOlInspectorItemTypes.olRecipient) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(1, ((currentItem & ADXOlInspectorItemTypes.olAppointment) == ADXOlInspectorItemTypes.olAppointment) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(2, ((currentItem & ADXOlInspectorItemTypes.olMeetingRequest) == ADXOlInspectorItemTypes.olMeetingRequest) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(3, ((currentItem & ADXOlInspectorItemTypes.olMeetingCancellation) == ADXOlInspectorItemTypes.olMeetingCancellation) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(4, ((currentItem & ADXOlInspectorItemTypes.olMeetingResponseNegative) == ADXOlInspectorItemTypes.olMeetingResponseNegative) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(5, ((currentItem & ADXOlInspectorItemTypes.olMeetingResponsePositive) == ADXOlInspectorItemTypes.olMeetingResponsePositive) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(6, ((currentItem & ADXOlInspectorItemTypes.olMeetingResponseTentative) == ADXOlInspectorItemTypes.olMeetingResponseTentative) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(7, ((currentItem & ADXOlInspectorItemTypes.olContact) == ADXOlInspectorItemTypes.olContact) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(8, ((currentItem & ADXOlInspectorItemTypes.olJournal) == ADXOlInspectorItemTypes.olJournal) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(9, ((currentItem & ADXOlInspectorItemTypes.olMail) == ADXOlInspectorItemTypes.olMail) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(10, ((currentItem & ADXOlInspectorItemTypes.olPost) == ADXOlInspectorItemTypes.olPost) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(11, ((currentItem & ADXOlInspectorItemTypes.olTask) == ADXOlInspectorItemTypes.olTask) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(12, ((currentItem & ADXOlInspectorItemTypes.olTaskRequest) == ADXOlInspectorItemTypes.olTaskRequest) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(13, ((currentItem & ADXOlInspectorItemTypes.olTaskRequestUpdate) == ADXOlInspectorItemTypes.olTaskRequestUpdate) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(14, ((currentItem & ADXOlInspectorItemTypes.olTaskRequestAccept) == ADXOlInspectorItemTypes.olTaskRequestAccept) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(15, ((currentItem & ADXOlInspectorItemTypes.olTaskRequestDecline) == ADXOlInspectorItemTypes.olTaskRequestDecline) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(16, ((currentItem & ADXOlInspectorItemTypes.olDistributionList) == ADXOlInspectorItemTypes.olDistributionList) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);

						// DropDownControl blocks until the user closes the drop-down, so the check
						// states read below are the user's final choice.
						edSvc.DropDownControl(this.listBox);

						// The result is rebuilt from olUnknown rather than patched, so it holds
						// olUnknown plus only the ticked flags; unticking Task in the example
						// above yields olUnknown|olMail.
						currentItem = ADXOlInspectorItemTypes.olUnknown;

						// Each check reads the same index that was ticked above for the same flag,
						// in the same order.
						if (this.listBox.GetItemCheckState(0) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olRecipient;

						if (this.listBox.GetItemCheckState(1) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olAppointment;

						if (this.listBox.GetItemCheckState(2) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMeetingRequest;

						if (this.listBox.GetItemCheckState(3) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMeetingCancellation;

						if (this.listBox.GetItemCheckState(4) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMeetingResponseNegative;

						if (this.listBox.GetItemCheckState(5) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMeetingResponsePositive;

						if (this.listBox.GetItemCheckState(6) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMeetingResponseTentative;

						if (this.listBox.GetItemCheckState(7) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olContact;

						if (this.listBox.GetItemCheckState(8) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olJournal;

						if (this.listBox.GetItemCheckState(9) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olMail;

						if (this.listBox.GetItemCheckState(10) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olPost;

						if (this.listBox.GetItemCheckState(11) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olTask;

						if (this.listBox.GetItemCheckState(12) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olTaskRequest;

						if (this.listBox.GetItemCheckState(13) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olTaskRequestUpdate;

						if (this.listBox.GetItemCheckState(14) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olTaskRequestAccept;

						if (this.listBox.GetItemCheckState(15) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olTaskRequestDecline;

						if (this.listBox.GetItemCheckState(16) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | ADXOlInspectorItemTypes.olDistributionList;

						// Only this assignment replaces the result; on every other path, including
						// the catch, the original value is returned.
						value = currentItem;
					}
				}
				catch (Exception exc)
				{
                    // The error is reported to the user rather than rethrown, so the grid keeps
                    // the property's previous value.
                    MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			return value;
		}
					
		/// <summary>
		/// A drop-down arrow is offered only when there is a target instance; otherwise the base
		/// UITypeEditor style applies.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            if ((context != null) && (context.Instance != null))
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
		}
	}
}
