using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// Hooks a built-in control of the host, found by its Id (on CommandBar, or anywhere when
	/// CommandBar is not set): its clicks raise Click, and with DisableStandardAction the host's
	/// own action does not run.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXBuiltInControl : Component
	{
		[Description("Occurs when the user clicks the built-in control.")]
		public event ADXClick_EventHandler Click;

		private bool disposed = false;
		private int id = 1;
		private ADXCommandBar commandBar = null;
		private bool disableStandardAction = false;
		private string officeTag = "";
		private ICommandBarControl control = null;
		private ICommandBarButton button = null;
		private ADXAddinModule addinModule = null;

		public ADXBuiltInControl(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public ADXBuiltInControl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			officeTag = Guid.NewGuid().ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				ControlObj = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The Id of the built-in control; 1 (the default) hooks nothing.
		/// </summary>
		[DefaultValue(1), Browsable(true)]
		[Description("The Id of the built-in control.")]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				if (value >= 1)
					id = value;
			}
		}

		[DefaultValue(null), Browsable(true)]
		[Description("The command bar the built-in control is looked for on.")]
		public ADXCommandBar CommandBar
		{
			get
			{
				return commandBar;
			}
			set
			{
				commandBar = value;
			}
		}

		[DefaultValue(false), Browsable(true)]
		[Description("Determines if the standard action of the built-in control is replaced by the Click event.")]
		public bool DisableStandardAction
		{
			get
			{
				return disableStandardAction;
			}
			set
			{
				disableStandardAction = value;
			}
		}

		[DefaultValue(""), Browsable(true)]
		[Description("A unique value that identifies the hook in the command bars system of the host application.")]
		public string ControlTag
		{
			get
			{
				return officeTag;
			}
			set
			{
				if (value != string.Empty && value != null)
					officeTag = value;
			}
		}

		[Browsable(false)]
		public object ControlObj
		{
			get
			{
				return control;
			}
			set
			{
				Connect(value);
			}
		}

		[Browsable(false)]
		public bool IsConnected
		{
			get
			{
				return control != null;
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
		/// A previous control is unhooked and released first; a control that is a button has its
		/// Click event hooked.
		/// </summary>
		private void Connect(object value)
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
				button = null;
			}
			if (control != null)
				Globals.ReleaseComObject(control);
			control = value as ICommandBarControl;
			button = value as ICommandBarButton;
			if (button != null)
			{
				try
				{
					button.Click += new _CommandBarButtonEvents_ClickEventHandler(OnControlClick);
				}
				catch
				{
				}
			}
		}

		internal void UpdateOfficeTag()
		{
			if (IsConnected)
				control.Tag = officeTag;
		}

		/// <summary>
		/// The live Click event can fire for any hooked control, so the tag filters it to this
		/// one. With DisableStandardAction the host's own action is cancelled.
		/// </summary>
		private void OnControlClick(ICommandBarButton ctrl, ref bool cancelDefault)
		{
			if (ctrl.Tag == officeTag && addinModule != null && addinModule.IsActionAllowed(null))
			{
				if (disableStandardAction)
					cancelDefault = true;
				if (this.Click != null)
				{
					try
					{
						this.Click(this);
					}
					catch (Exception e)
					{
						addinModule.DoError(this, ADXExternalException.Wrap(e));
					}
				}
			}
			Globals.ReleaseComObject(ctrl);
		}

		/// <summary>
		/// Gives the built-in control back to the host: its OnAction and tag are cleared and the
		/// hook is dropped.
		/// </summary>
		internal void Uninstall()
		{
			if (addinModule == null || id == 1)
				return;
			try
			{
				if (!IsConnected)
				{
					if (commandBar != null && commandBar.IsConnected)
						ControlObj = addinModule.FindControlObj(commandBar.CommandBarObj, Type.Missing, id);
					else
						ControlObj = addinModule.FindControlObj(Type.Missing, id);
				}
				if (IsConnected)
				{
					if (disableStandardAction)
						control.OnAction = string.Empty;
					control.Tag = string.Empty;
				}
			}
			catch (Exception e)
			{
				addinModule.DoError(this, e);
			}
			finally
			{
				ControlObj = null;
			}
		}
	}
}
#pragma warning restore 1591
