// Stands in for the VSTO custom task pane factory (Microsoft.Office.Tools.CustomTaskPaneCollection)
// and its panes (CustomTaskPane): one pane per Add, docked in a host window.
using System;
using System.Collections;
using System.Windows.Forms;

namespace OfficeHost
{
	public class CustomTaskPaneCollection
	{
		private ArrayList panes = new ArrayList();
		private Func<object> activeWindow;

		public CustomTaskPaneCollection(Func<object> activeWindow)
		{
			this.activeWindow = activeWindow;
		}

		public int Count { get { return panes.Count; } }

		public CustomTaskPane this[int index] { get { return (CustomTaskPane)panes[index]; } }

		/// <summary>
		/// A pane in the active window.
		/// </summary>
		public CustomTaskPane Add(UserControl control, string title)
		{
			return Add(control, title, activeWindow());
		}

		public CustomTaskPane Add(UserControl control, string title, object window)
		{
			CustomTaskPane pane = new CustomTaskPane(control, title, window);
			panes.Add(pane);
			return pane;
		}

		public bool Remove(CustomTaskPane pane)
		{
			if (!panes.Contains(pane))
				return false;
			panes.Remove(pane);
			pane.Control.Dispose();
			return true;
		}
	}

	public class CustomTaskPane
	{
		private UserControl control;
		private string title;
		private object window;
		private bool visible;
		private int dockPosition;
		private int dockPositionRestrict;

		public CustomTaskPane(UserControl control, string title, object window)
		{
			this.control = control;
			this.title = title;
			this.window = window;
		}

		public event EventHandler DockPositionChanged;
		public event EventHandler VisibleChanged;

		public UserControl Control { get { return control; } }
		public string Title { get { return title; } }
		public object Window { get { return window; } }
		public int Height { get { return control.Height; } set { control.Height = value; } }
		public int Width { get { return control.Width; } set { control.Width = value; } }
		public int DockPositionRestrict { get { return dockPositionRestrict; } set { dockPositionRestrict = value; } }

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value)
					return;
				visible = value;
				if (VisibleChanged != null)
					VisibleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// msoCTPDockPosition: 0 left, 1 top, 2 right, 3 bottom, 4 floating.
		/// </summary>
		public int DockPosition
		{
			get { return dockPosition; }
			set
			{
				if (dockPosition == value)
					return;
				dockPosition = value;
				if (DockPositionChanged != null)
					DockPositionChanged(this, EventArgs.Empty);
			}
		}
	}
}
