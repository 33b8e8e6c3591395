using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// A keyboard shortcut of the add-in: the module's keyboard hook raises Action when the keys
	/// of ShortcutText are pressed in the host.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXKeyboardShortcut : Component
	{
		[Description("Occurs when the user presses the shortcut.")]
		public event ADXClick_EventHandler Action;

		private string shortcutText = "";
		private bool enabled = true;
		private ADXAddinModule addinModule = null;

		public ADXKeyboardShortcut(IContainer container)
		{
			container.Add(this);
		}

		public ADXKeyboardShortcut()
		{
		}

		/// <summary>
		/// The keys of the shortcut, written as "Ctrl+Shift+Alt+Key".
		/// </summary>
		[DefaultValue(""), Browsable(true)]
		[Description("The keys of the shortcut, e.g. Ctrl+Shift+K.")]
		public string ShortcutText
		{
			get
			{
				return shortcutText;
			}
			set
			{
				shortcutText = value;
			}
		}

		[DefaultValue(true), Browsable(true)]
		[Description("Determines if the shortcut is handled.")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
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

		/// <summary>
		/// Raises Action; exceptions thrown by subscribers are reported through the add-in module.
		/// </summary>
		internal void DoAction()
		{
			if (this.Action != null)
			{
				try
				{
					this.Action(this);
				}
				catch (Exception e)
				{
					addinModule.DoError(this, ADXExternalException.Wrap(e));
				}
			}
		}
	}
}
#pragma warning restore 1591
