using System.Windows.Forms;
using System.ComponentModel;
namespace ObroVik.VSTO 
{
	/// <summary>
	/// The ADXRibbonEditBox control.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), System.Runtime.InteropServices.ComVisible(false)]
	public class ADXRibbonEditBox : ADXRibbonCustomComboBox
	{
		#region Designer generated code

		private bool disposed = false;	
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		///  A constructor needed for the Windows Form Designer support.
		/// </summary>
		/// <param name="container">The container of this control</param>
		public ADXRibbonEditBox(System.ComponentModel.IContainer container)
		{
			// As in the base class, the container takes the component before initialization.
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		///  A default constructor.
		/// </summary>
		public ADXRibbonEditBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the resources used by the ADXRibbonEditBox.
		/// </summary>
		/// <param name="disposing"> To release unmanaged and managed resources, set to true, otherwise it should be to false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && !this.disposed)
			{
				this.disposed = true;		
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This is required for the Windows.Forms Designer support.
		/// </summary>		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
		
		/// <summary>
		/// Control XML type.
		/// </summary>
		/// <returns>"editBox"</returns>
		protected override string GetXmlType()
		{
			// The edit box reuses every combo box attribute and callback, including onChange and
			// getText, and changes only the element name.
			return "editBox";
		}
	}
}
