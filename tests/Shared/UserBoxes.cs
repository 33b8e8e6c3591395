using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Plays the user in front of a modal box: while an action runs on this thread, a timer closes
/// every form that opens (message boxes included) and keeps their captions.
/// </summary>
internal static class UserBoxes
{
	public static List<string> CloseWhile(Action action)
	{
		List<string> captions = new List<string>();
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			foreach (Form form in new List<Form>(EnumerateOpenForms()))
			{
				captions.Add(form.Text);
				form.Close();
			}
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Stop();
			timer.Dispose();
		}
		return captions;
	}

	private static IEnumerable<Form> EnumerateOpenForms()
	{
		foreach (Form form in Application.OpenForms)
			if (form.Visible)
				yield return form;
	}
}
