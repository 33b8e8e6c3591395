using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VSHost
{
	/// <summary>
	/// Answers the message boxes and error dialogs the wizards open, as a user would: it reads
	/// what the dialog says, then presses its default button (Enter) or, if it has none, closes it.
	/// </summary>
	public class DialogCloser : IDisposable
	{
		private Timer timer = new Timer();
		private List<string> seen = new List<string>();

		public DialogCloser()
		{
			timer.Interval = 300;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		/// <summary>
		/// One line per dialog: its caption and the first line of each text it shows.
		/// </summary>
		public List<string> Seen
		{
			get { return seen; }
		}

		public void Dispose()
		{
			timer.Dispose();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			List<Form> forms = new List<Form>();
			foreach (Form form in Application.OpenForms)
				forms.Add(form);
			foreach (Form form in forms)
			{
				string text = form.Text;
				foreach (Control control in form.Controls)
					if (control is Label || control is TextBox)
						text += " | " + control.Text.Split('\r', '\n')[0];
				seen.Add(text);
				Console.WriteLine("    dialog: " + text);
				if (form.AcceptButton != null)
					form.AcceptButton.PerformClick();
				else
					form.Close();
			}
		}
	}
}
