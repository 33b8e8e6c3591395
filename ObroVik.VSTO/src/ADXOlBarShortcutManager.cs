using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// Manages the add-in's shortcuts on the Outlook Bar of an explorer. Connect finds the Outlook
	/// Bar of the explorer; Install and Uninstall put the shortcuts on it and take them away.
	/// No shortcut is defined anywhere in this library, so Install and Uninstall have nothing to
	/// add or remove.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXOlBarShortcutManager : Component
	{
		private ADXAddinModule addinModule = null;
		private object outlookBar = null;

		public ADXOlBarShortcutManager(IContainer container)
		{
			container.Add(this);
		}

		public ADXOlBarShortcutManager()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Release();
			base.Dispose(disposing);
		}

		internal ADXAddinModule AddinModule
		{
			get
			{
				return addinModule;
			}
			set
			{
				addinModule = value;
			}
		}

		private void Release()
		{
			Globals.ReleaseComObject(outlookBar);
			outlookBar = null;
		}

		/// <summary>
		/// Takes the Outlook Bar pane (Panes("OutlookBar")) of the explorer; false when the
		/// explorer has none.
		/// </summary>
		internal bool Connect(object explorer)
		{
			object panes = null;
			Release();
			try
			{
				panes = explorer.GetType().InvokeMember("Panes", BindingFlags.GetProperty, null, explorer, null);
				outlookBar = panes.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, panes,
					new object[] { "OutlookBar" });
			}
			catch
			{
			}
			finally
			{
				Globals.ReleaseComObject(panes);
			}
			return outlookBar != null;
		}

		internal void Install()
		{
		}

		/// <summary>
		/// Leaves the Outlook Bar of the explorer connected last.
		/// </summary>
		internal void Uninstall()
		{
			Release();
		}
	}
}
#pragma warning restore 1591
