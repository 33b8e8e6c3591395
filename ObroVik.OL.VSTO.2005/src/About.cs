using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.OL
{
	/// <summary>
	/// The About box of the forms manager's designer: product name, version and the activation
	/// status the designer sets through Status.
	/// </summary>
	internal class About : Form
	{
		private Label labelProduct;
		private Label labelVersion;
		private Label labelStatus;
		private Button buttonOK;

		public About()
		{
			this.Text = "About " + Consts.ProductName;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 130);

			labelProduct = new Label();
			labelProduct.Location = new Point(12, 12);
			labelProduct.Size = new Size(336, 20);
			labelProduct.Text = Consts.CompanyName + " " + Consts.ProductName;
			this.Controls.Add(labelProduct);

			labelVersion = new Label();
			labelVersion.Location = new Point(12, 36);
			labelVersion.Size = new Size(336, 20);
			labelVersion.Text = "Version " + Consts.ProductVersionAndPackage;
			this.Controls.Add(labelVersion);

			labelStatus = new Label();
			labelStatus.Location = new Point(12, 60);
			labelStatus.Size = new Size(336, 20);
			this.Controls.Add(labelStatus);

			buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(273, 95);
			buttonOK.Size = new Size(75, 25);
			this.Controls.Add(buttonOK);
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonOK;
		}

		/// <summary>
		/// The activation status shown under the version: "Registered", "Trial" or empty.
		/// </summary>
		public string Status
		{
			get { return labelStatus.Text; }
			set { labelStatus.Text = value; }
		}
	}
}
