using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.OL
{
	/// <summary>
	/// Drop-down editor that shows each inspector item-type flag as a check box and rebuilds the
	/// flag value from the boxes that are checked when the drop-down closes.
	/// </summary>
	internal class OBDELIXOlInspectorItemTypesEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private CheckedListBox listBox = null;

		public OBDELIXOlInspectorItemTypesEditor() : base()
		{
			// One list box is built per editor instance and reused for every edit, so each edit
			// must reset every check state from the incoming value rather than rely on what was
			// left from the last edit.
			this.listBox = new CheckedListBox();
			this.listBox.BorderStyle = BorderStyle.None;
			this.listBox.BeginUpdate();
			// Item order is the contract: EditValue reads and writes flags by position, so index 0
			// must stay Recipient and index 16 DistributionList; inserting or reordering an entry
			// here silently maps boxes to the wrong flags.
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
			// Sized to show all seventeen entries without scrolling in the drop-down.
			this.listBox.Height = 290;
			this.listBox.Width = 170;
		}

		/// <summary>
		/// Returns the value unchanged when there is no context, no instance, no provider or no
		/// editor service, so the property grid sees no edit in those cases.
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
						OBDELIXOlInspectorItemTypes currentItem = (OBDELIXOlInspectorItemTypes)value;

						// Each box is checked only when every bit of its flag is set in the value;
						// a flag sharing bits with another would check on a partial match.
						this.listBox.SetItemCheckState(0, ((currentItem & OBDELIXOlInspectorItemTypes.olRecipient) == OBDELIXOlInspectorItemTypes.olRecipient) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(1, ((currentItem & OBDELIXOlInspectorItemTypes.olAppointment) == OBDELIXOlInspectorItemTypes.olAppointment) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(2, ((currentItem & OBDELIXOlInspectorItemTypes.olMeetingRequest) == OBDELIXOlInspectorItemTypes.olMeetingRequest) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(3, ((currentItem & OBDELIXOlInspectorItemTypes.olMeetingCancellation) == OBDELIXOlInspectorItemTypes.olMeetingCancellation) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(4, ((currentItem & OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) == OBDELIXOlInspectorItemTypes.olMeetingResponseNegative) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(5, ((currentItem & OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) == OBDELIXOlInspectorItemTypes.olMeetingResponsePositive) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(6, ((currentItem & OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) == OBDELIXOlInspectorItemTypes.olMeetingResponseTentative) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(7, ((currentItem & OBDELIXOlInspectorItemTypes.olContact) == OBDELIXOlInspectorItemTypes.olContact) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(8, ((currentItem & OBDELIXOlInspectorItemTypes.olJournal) == OBDELIXOlInspectorItemTypes.olJournal) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(9, ((currentItem & OBDELIXOlInspectorItemTypes.olMail) == OBDELIXOlInspectorItemTypes.olMail) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(10, ((currentItem & OBDELIXOlInspectorItemTypes.olPost) == OBDELIXOlInspectorItemTypes.olPost) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(11, ((currentItem & OBDELIXOlInspectorItemTypes.olTask) == OBDELIXOlInspectorItemTypes.olTask) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(12, ((currentItem & OBDELIXOlInspectorItemTypes.olTaskRequest) == OBDELIXOlInspectorItemTypes.olTaskRequest) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(13, ((currentItem & OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) == OBDELIXOlInspectorItemTypes.olTaskRequestUpdate) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(14, ((currentItem & OBDELIXOlInspectorItemTypes.olTaskRequestAccept) == OBDELIXOlInspectorItemTypes.olTaskRequestAccept) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(15, ((currentItem & OBDELIXOlInspectorItemTypes.olTaskRequestDecline) == OBDELIXOlInspectorItemTypes.olTaskRequestDecline) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);
						this.listBox.SetItemCheckState(16, ((currentItem & OBDELIXOlInspectorItemTypes.olDistributionList) == OBDELIXOlInspectorItemTypes.olDistributionList) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked);

						// Blocks until the user dismisses the drop-down; the check states are read
						// only after it returns.
						edSvc.DropDownControl(this.listBox);

						// The result is rebuilt from scratch starting at olUnknown, so any bits in
						// the old value that have no box here are dropped on every edit.
						currentItem = OBDELIXOlInspectorItemTypes.olUnknown;

						if (this.listBox.GetItemCheckState(0) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olRecipient;

						if (this.listBox.GetItemCheckState(1) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olAppointment;

						if (this.listBox.GetItemCheckState(2) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMeetingRequest;

						if (this.listBox.GetItemCheckState(3) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMeetingCancellation;

						if (this.listBox.GetItemCheckState(4) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMeetingResponseNegative;

						if (this.listBox.GetItemCheckState(5) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMeetingResponsePositive;

						if (this.listBox.GetItemCheckState(6) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMeetingResponseTentative;

						if (this.listBox.GetItemCheckState(7) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olContact;

						if (this.listBox.GetItemCheckState(8) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olJournal;

						if (this.listBox.GetItemCheckState(9) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olMail;

						if (this.listBox.GetItemCheckState(10) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olPost;

						if (this.listBox.GetItemCheckState(11) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olTask;

						if (this.listBox.GetItemCheckState(12) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olTaskRequest;

						if (this.listBox.GetItemCheckState(13) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olTaskRequestUpdate;

						if (this.listBox.GetItemCheckState(14) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olTaskRequestAccept;

						if (this.listBox.GetItemCheckState(15) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olTaskRequestDecline;

						if (this.listBox.GetItemCheckState(16) == System.Windows.Forms.CheckState.Checked)
							currentItem = currentItem | OBDELIXOlInspectorItemTypes.olDistributionList;

						// Example: checking only Appointment and Mail gives olUnknown |
						// olAppointment | olMail.
						value = currentItem;
					}
				}
				catch (Exception exc)
				{
                    // A failed cast or list access is shown to the user and the original value is
                    // returned, so the property keeps its old setting.
                    MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			return value;
		}
					
		/// <summary>
		/// Drop-down style is offered only when there is a component instance to edit; otherwise
		/// the base editor decides.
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
