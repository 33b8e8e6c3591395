using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// Handles a click of a command bar button, a built-in control or a keyboard shortcut.
	/// </summary>
	public delegate void ADXClick_EventHandler(object sender);

	/// <summary>
	/// Wraps the MSO command bar button (msoControlButton).
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXCommandBarButton : ADXCommandBarControl
	{
		[Description("Occurs when the user clicks the button.")]
		public event ADXClick_EventHandler Click;

		private ICommandBarButton button = null;
		private string shortcutText = "";

		public ADXCommandBarButton(IContainer container)
			: base(container)
		{
		}

		public ADXCommandBarButton()
		{
		}

		/// <summary>
		/// The keyboard shortcut that clicks the button, written as "Ctrl+Shift+Alt+Key".
		/// </summary>
		[Description("The keyboard shortcut that clicks the button, e.g. Ctrl+Shift+B.")]
		[DefaultValue(""), Browsable(true)]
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

		/// <summary>
		/// Raises Click; exceptions thrown by subscribers are reported through the add-in module.
		/// </summary>
		internal void DoClick()
		{
			if (this.Click != null)
			{
				try
				{
					this.Click(this);
				}
				catch (Exception e)
				{
					AddinModule.DoError(this, ADXExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The live Click event can fire for any button with this handler, so the tag filters it
		/// to this control.
		/// </summary>
		private void OnControlClick(ICommandBarButton ctrl, ref bool cancelDefault)
		{
			if (ctrl.Tag == _ControlTag && AddinModule.IsActionAllowed(null))
				DoClick();
			Globals.ReleaseComObject(ctrl);
		}

		protected override void Connect(object control)
		{
			if (this.button != null)
				Disconnect();

			base.Connect(control);

			this.button = control as ICommandBarButton;
			if (this.button != null)
			{
				try
				{
					this.button.Click += new _CommandBarButtonEvents_ClickEventHandler(OnControlClick);
				}
				catch
				{
				}
			}
		}

		protected override void Disconnect()
		{
			if (isConnectedControl)
			{
				if (button != null)
				{
					try
					{
						button.Click -= new _CommandBarButtonEvents_ClickEventHandler(OnControlClick);
					}
					catch
					{
					}
				}
				base.Disconnect();
			}
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlButton;
		}
	}
}
#pragma warning restore 1591
