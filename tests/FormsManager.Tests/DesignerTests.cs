using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.OL;
using ObroVik.VSTO;
using Xunit;

namespace FormsManager.Tests
{
	public class DesignerTests
	{
		// The property grid's drop-down, with the user's clicks in the list it shows.
		private class DropDown : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
		{
			public Action<CheckedListBox> User;
			public object Instance { get; set; }
			public void DropDownControl(Control control) { User((CheckedListBox)control); }
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
			public object GetService(Type serviceType) { return this; }
			public IContainer Container { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
		}

		[Fact]
		public void SerializerWritesSetOwnerAfterTheManager()
		{
			IDesignerHost host = DesignHost.Program.Load(typeof(ADXOutlookModule));
			CodeStatementCollection statements = DesignHost.Program.Serialize(host, DesignHost.Program.DropFormsManager(host));

			CodeMethodInvokeExpression last = (CodeMethodInvokeExpression)((CodeExpressionStatement)statements[statements.Count - 1]).Expression;
			Assert.Equal("SetOwner", last.Method.MethodName);
			Assert.Equal("adxOlFormsManager1", ((CodeFieldReferenceExpression)last.Method.TargetObject).FieldName);
			Assert.IsType<CodeThisReferenceExpression>(Assert.Single(last.Parameters));
		}

		[Fact]
		public void ItemTypeEditorsTakeTheBoxesTheUserChecks()
		{
			ADXOlFormsCollectionItem item = new ADXOlFormsCollectionItem();
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
			DropDown dropDown = new DropDown();
			dropDown.Instance = item;
			dropDown.User = delegate(CheckedListBox list)
			{
				list.SetItemChecked(list.Items.IndexOf("Mail"), !list.GetItemChecked(list.Items.IndexOf("Mail")));
				list.SetItemChecked(list.Items.IndexOf("Contact"), true);
			};
			UITypeEditor explorer = (UITypeEditor)properties["ExplorerItemTypes"].GetEditor(typeof(UITypeEditor));
			UITypeEditor inspector = (UITypeEditor)properties["InspectorItemTypes"].GetEditor(typeof(UITypeEditor));

			Assert.Equal(ADXOlExplorerItemTypes.olContactItem | ADXOlExplorerItemTypes.olTaskItem,
				explorer.EditValue(dropDown, dropDown, ADXOlExplorerItemTypes.olMailItem | ADXOlExplorerItemTypes.olTaskItem));
			Assert.Equal(ADXOlInspectorItemTypes.olContact | ADXOlInspectorItemTypes.olMail,
				inspector.EditValue(dropDown, dropDown, ADXOlInspectorItemTypes.olUnknown));
		}
	}
}
