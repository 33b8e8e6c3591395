using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.VSTO;

namespace ObroVik.Design
{
	/// <summary>
	/// A modal editor of a ribbon control collection: its dialog shows the collection's controls,
	/// and the children of each, as a tree. The collection itself is handed back.
	/// </summary>
	[ComVisible(false)]
	public class ADXCustomTreeViewCollectionEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null)
				return value;
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;
			using (ADXCustomCollectionForm form = new ADXCustomCollectionForm(value as ADXRibbonControlCollection))
			{
				edSvc.ShowDialog(form);
			}
			return value;
		}

		/// <summary>
		/// The editor's dialog: a tree of the controls, each node named after the control's site.
		/// </summary>
		public class ADXCustomCollectionForm : Form
		{
			private TreeView treeControls;
			private Button buttonOK;

			public ADXCustomCollectionForm(ADXRibbonControlCollection controls)
			{
				this.Text = "Controls";
				this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				this.StartPosition = FormStartPosition.CenterParent;
				this.ShowInTaskbar = false;
				this.ClientSize = new Size(300, 360);

				treeControls = new TreeView();
				treeControls.Location = new Point(8, 8);
				treeControls.Size = new Size(284, 308);
				treeControls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				AddNodes(treeControls.Nodes, controls);
				treeControls.ExpandAll();
				this.Controls.Add(treeControls);

				buttonOK = new Button();
				buttonOK.Text = "OK";
				buttonOK.DialogResult = DialogResult.OK;
				buttonOK.Location = new Point(212, 324);
				buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				this.Controls.Add(buttonOK);
				this.AcceptButton = buttonOK;
				this.CancelButton = buttonOK;
			}

			private static void AddNodes(TreeNodeCollection nodes, ADXRibbonControlCollection controls)
			{
				if (controls == null)
					return;
				for (int i = 0; i < controls.Count; i++)
				{
					ADXRibbonCustomControl control = controls[i];
					TreeNode node = nodes.Add(control.Site != null ? control.Site.Name : control.AsRibbon.Caption);
					node.Tag = control;
					AddNodes(node.Nodes, control.AsRibbon.Controls);
				}
			}
		}
	}
}
