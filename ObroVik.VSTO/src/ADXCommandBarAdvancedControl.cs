using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#pragma warning disable 1591
namespace ObroVik.VSTO
{
	/// <summary>
	/// A command bar control that shows a .NET control (msoControlCustom). The control is put on
	/// the bar by a control adapter: an instance of the adapter class the module holds for its
	/// host (ADXAddinModule.ControlAdapterClass).
	/// </summary>
	[ComVisible(false)]
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class ADXCommandBarAdvancedControl : ADXCommandBarControl
	{
		private Control control = null;
		private object controlAdapter = null;

		public ADXCommandBarAdvancedControl(IContainer container)
			: base(container)
		{
		}

		public ADXCommandBarAdvancedControl()
		{
		}

		/// <summary>
		/// The .NET control shown on the command bar.
		/// </summary>
		[DefaultValue(null), Browsable(true)]
		[Description("The .NET control shown on the command bar.")]
		public Control Control
		{
			get
			{
				return control;
			}
			set
			{
				control = value;
			}
		}

		/// <summary>
		/// The control adapter of this control; null until the control is put on a bar of a host
		/// that has an adapter.
		/// </summary>
		[Browsable(false)]
		public object ControlAdapter
		{
			get
			{
				return controlAdapter;
			}
		}

		public override void UpdateControlObj(ADXAddinModule addinModule)
		{
			base.UpdateControlObj(addinModule);
			if (controlAdapter == null && AddinModule != null && AddinModule.ControlAdapterClass != null)
				controlAdapter = Activator.CreateInstance(AddinModule.ControlAdapterClass);
		}

		protected override object GetSupportedTypeControl()
		{
			return MsoControlType.msoControlCustom;
		}
	}
}
#pragma warning restore 1591
