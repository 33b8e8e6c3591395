using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows the library's error dialog: a caption, a message, the answer buttons and a 'Details'
/// section that holds the full text of the exception. Shared by the Outlook forms library, the
/// Outlook form wizard and ObroVik.VSTO.
/// </summary>
internal class ADXExceptionManager
{
	/// <summary>
	/// The button that has the focus when the dialog opens. Button1 to Button3 count the answer
	/// buttons from the left and then the 'Details' button; Default (or a button that is not
	/// there) is the first answer button.
	/// </summary>
	internal enum UserErrorDefaultButton
	{
		Default,
		Button1,
		Button2,
		Button3
	}

	private ADXExceptionManager()
	{
	}

	/// <summary>
	/// Shows the error dialog and returns the answer the user chose.
	/// </summary>
	internal static DialogResult ShowDialog(string caption, string message, Exception e,
		MessageBoxButtons buttons, MessageBoxIcon icon, UserErrorDefaultButton defaultButton)
	{
		using (ADXErrorForm form = new ADXErrorForm(caption, message, e, buttons, icon, defaultButton))
		{
			return form.ShowDialog();
		}
	}

	/// <summary>
	/// Reports an exception caught in whereHappened. The error is shown and not passed on to the
	/// caller; sender may be null.
	/// </summary>
	internal static void DoError(Exception e, object sender, string whereHappened)
	{
		string message = "Error occured in " + whereHappened
			+ " . See 'Details' section to get more detailed information about the error.";
		string caption = String.Format("{0} error: ",
			sender != null ? sender.GetType().FullName : whereHappened);

		System.Diagnostics.Trace.WriteLine(e.Message, message);
		ShowDialog(caption, message, e, MessageBoxButtons.OK, MessageBoxIcon.Hand,
			UserErrorDefaultButton.Default);
	}
}

/// <summary>
/// The error dialog of ADXExceptionManager.
/// </summary>
internal class ADXErrorForm : Form
{
	private const int collapsedHeight = 150;
	private const int expandedHeight = 350;

	private PictureBox pictureIcon;
	private Label labelMessage;
	private TextBox textDetails;
	private Button buttonDetails;

	internal ADXErrorForm(string caption, string message, Exception e,
		MessageBoxButtons buttons, MessageBoxIcon icon, ADXExceptionManager.UserErrorDefaultButton defaultButton)
	{
		this.Text = caption;
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.MinimizeBox = false;
		this.MaximizeBox = false;
		this.ShowInTaskbar = false;
		this.ClientSize = new Size(460, collapsedHeight);

		pictureIcon = new PictureBox();
		pictureIcon.Location = new Point(12, 12);
		pictureIcon.Size = new Size(32, 32);
		Icon image = GetIcon(icon);
		if (image != null)
			pictureIcon.Image = image.ToBitmap();
		this.Controls.Add(pictureIcon);

		labelMessage = new Label();
		labelMessage.Location = new Point(56, 12);
		labelMessage.Size = new Size(392, 90);
		labelMessage.Text = message;
		this.Controls.Add(labelMessage);

		textDetails = new TextBox();
		textDetails.Location = new Point(12, collapsedHeight);
		textDetails.Size = new Size(436, expandedHeight - collapsedHeight - 12);
		textDetails.Multiline = true;
		textDetails.ReadOnly = true;
		textDetails.ScrollBars = ScrollBars.Both;
		textDetails.WordWrap = false;
		textDetails.Text = e != null ? e.ToString() : String.Empty;
		textDetails.Visible = false;
		this.Controls.Add(textDetails);

		DialogResult[] answers = GetAnswers(buttons);
		Button[] row = new Button[answers.Length + 1];
		for (int i = 0; i < answers.Length; i++)
		{
			row[i] = new Button();
			row[i].Text = answers[i].ToString();
			row[i].DialogResult = answers[i];
		}
		buttonDetails = new Button();
		buttonDetails.Text = "Details >>";
		buttonDetails.Click += new EventHandler(buttonDetails_Click);
		row[answers.Length] = buttonDetails;

		int left = this.ClientSize.Width - 12 - row.Length * 87;
		for (int i = 0; i < row.Length; i++)
		{
			row[i].Size = new Size(80, 25);
			row[i].Location = new Point(left + i * 87, collapsedHeight - 37);
			row[i].TabIndex = i;
			this.Controls.Add(row[i]);
		}

		this.AcceptButton = row[0];
		if (answers.Length == 1)
			this.CancelButton = row[0];
		else
			for (int i = 0; i < answers.Length; i++)
				if (answers[i] == DialogResult.Cancel)
					this.CancelButton = row[i];

		int index = (int)defaultButton - 1;
		if (index < 0 || index >= row.Length)
			index = 0;
		this.ActiveControl = row[index];
	}

	private void buttonDetails_Click(object sender, EventArgs e)
	{
		textDetails.Visible = !textDetails.Visible;
		buttonDetails.Text = textDetails.Visible ? "Details <<" : "Details >>";
		this.ClientSize = new Size(this.ClientSize.Width,
			textDetails.Visible ? expandedHeight : collapsedHeight);
	}

	private static DialogResult[] GetAnswers(MessageBoxButtons buttons)
	{
		switch (buttons)
		{
			case MessageBoxButtons.OKCancel:
				return new DialogResult[] {DialogResult.OK, DialogResult.Cancel};
			case MessageBoxButtons.AbortRetryIgnore:
				return new DialogResult[] {DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore};
			case MessageBoxButtons.YesNoCancel:
				return new DialogResult[] {DialogResult.Yes, DialogResult.No, DialogResult.Cancel};
			case MessageBoxButtons.YesNo:
				return new DialogResult[] {DialogResult.Yes, DialogResult.No};
			case MessageBoxButtons.RetryCancel:
				return new DialogResult[] {DialogResult.Retry, DialogResult.Cancel};
			default:
				return new DialogResult[] {DialogResult.OK};
		}
	}

	private static Icon GetIcon(MessageBoxIcon icon)
	{
		switch (icon)
		{
			case MessageBoxIcon.Hand:
				return SystemIcons.Hand;
			case MessageBoxIcon.Question:
				return SystemIcons.Question;
			case MessageBoxIcon.Exclamation:
				return SystemIcons.Exclamation;
			case MessageBoxIcon.Asterisk:
				return SystemIcons.Asterisk;
			default:
				return null;
		}
	}
}
