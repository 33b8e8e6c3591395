using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// Wraps the MSO command bar popup (msoControlPopup): a control that holds controls of its
	/// own.
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXCommandBarPopup : ADXCommandBarControl
	{
		private ADXBaseControlCollection controls = null;

		public ADXCommandBarPopup(IContainer container)
			: base(container)
		{
			InitializeComponent();
		}

		public ADXCommandBarPopup()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			controls = new ADXBaseControlCollection(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				controls.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The controls of the popup.
		/// </summary>
		[Description("The controls of the popup.")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXBaseControlCollection Controls
		{
			get
			{
				return controls;
			}
		}

		/// <summary>
		/// The module is pushed down to every control of the popup.
		/// </summary>
		internal override ADXAddinModule AddinModule
		{
			get
			{
				return base.AddinModule;
			}
			set
			{
				base.AddinModule = value;
				for (int i = 0; i < controls.Count; i++)
					controls[i].AddinModule = value;
			}
		}

		/// <summary>
		/// The controls of the popup take its temporary flag each time it is set.
		/// </summary>
		public override bool Temporary
		{
			get
			{
				return base.Temporary;
			}
			set
			{
				base.Temporary = value;
				if (controls != null)
				{
					for (int i = 0; i < controls.Count; i++)
						controls[i].Temporary = base.Temporary;
				}
			}
		}

		protected override ADXBaseControlCollection GetSubCollection()
		{
			return controls;
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlPopup;
		}

		private ICommandBar GetPopupBar()
		{
			ICommandBarPopup popup = ControlObj as ICommandBarPopup;
			return popup != null ? popup.CommandBar : null;
		}

		/// <summary>
		/// Finds the host control of a control of this popup: a popup with an Id other than 1 by
		/// its Id, any other control by its tag; first inside this popup, then anywhere in the
		/// host.
		/// </summary>
		private object FindControlObj(ICommandBar popupBar, ADXCommandBarControl control)
		{
			object controlObj;
			if ((control is ADXCommandBarPopup) && (control._Id != 1))
			{
				controlObj = AddinModule.FindControlObj(popupBar, MsoControlType.msoControlPopup, control._Id);
				if (controlObj == null)
					controlObj = AddinModule.FindControlObj(MsoControlType.msoControlPopup, control._Id);
			}
			else
			{
				controlObj = AddinModule.FindControlObj(popupBar, control._ControlType, control._ControlTag);
				if (controlObj == null)
					controlObj = AddinModule.FindControlObj(control._ControlType, control._ControlTag);
			}
			return controlObj;
		}

		/// <summary>
		/// Removes the controls of the popup (from the last) and then the popup itself; only on a
		/// user close, as for the controls of a bar.
		/// </summary>
		internal void Uninstall()
		{
			if ((AddinModule != null) && (AddinModule.DisconnectMode == ADXDisconnectMode.adxUserClosed))
			{
				ICommandBar popupBar = GetPopupBar();
				for (int i = controls.Count - 1; i >= 0; i--)
				{
					ADXCommandBarControl control = controls[i];
					control.ControlObj = FindControlObj(popupBar, control);
					if (control is ADXCommandBarPopup)
						(control as ADXCommandBarPopup).Uninstall();
					else if (control.ControlObj != null)
						control.Delete(false);
				}
				if (ControlObj != null)
					Delete(false);
			}
		}

		/// <summary>
		/// Connects each control of the popup to its host control again; a control that exists
		/// nowhere in the host is created anew on the popup.
		/// </summary>
		internal void ReconnectControls(ADXCommandBar bar)
		{
			if (AddinModule == null)
				return;
			ICommandBar popupBar = GetPopupBar();
			for (int i = 0; i < controls.Count; i++)
			{
				ADXCommandBarControl control = controls[i];
				bool newControlCreated = false;
				object controlObj = FindControlObj(popupBar, control);
				if (controlObj == null && !((control is ADXCommandBarPopup) && (control._Id != 1)))
				{
					AddinModule.InternalAddControl(control, bar, this, true, false);
					controlObj = AddinModule.FindControlObj(popupBar, control._ControlType, control._ControlTag);
					newControlCreated = true;
				}
				if (control is ADXCommandBarPopup)
				{
					control.AddinModule = AddinModule;
					control.ControlObj = controlObj;
					(control as ADXCommandBarPopup).ReconnectControls(bar);
				}
				else if (control is ADXCommandBarAdvancedControl)
				{
					if (!newControlCreated && (control as ADXCommandBarAdvancedControl).Control != null)
						control.UpdateControlObj(AddinModule);
				}
				else
				{
					control.AddinModule = AddinModule;
					control.ControlObj = controlObj;
					if ((control is ADXCustomCommandBarComboBox) && (control._IsConnected))
						(control as ADXCustomCommandBarComboBox).InitComboBox();
				}
			}
		}

		/// <summary>
		/// In Word, reads IsConnected of each combo box of the popup (and of its popups) for its
		/// reconnecting side effect.
		/// </summary>
		internal void CheckControls()
		{
			if (AddinModule != null && AddinModule.HostType == ObroVik.OL.ADXOfficeHostApp.ohaWord)
			{
				for (int i = 0; i < controls.Count; i++)
				{
					ADXCommandBarControl control = controls[i];
					if (control is ADXCustomCommandBarComboBox)
					{
						control.AddinModule = AddinModule;
						bool connected = control.IsConnected;
					}
					else if (control is ADXCommandBarPopup)
						(control as ADXCommandBarPopup).CheckControls();
				}
			}
		}
	}
}
#pragma warning restore 1591
