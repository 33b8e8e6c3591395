using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroVik.OL;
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
			Container module = new Container();
			ADXOlFormsManager manager = new ADXOlFormsManager();
			ADXOlFormsCollectionItem item = new ADXOlFormsCollectionItem();
			module.Add(manager, "adxOlFormsManager1");
			module.Add(item, "adxOlFormsCollectionItem1");
			manager.Items.Add(item);
			DesignerSerializationManager serialization = new DesignerSerializationManager();
			IDesignerSerializationManager session = serialization;
			// What the designer loader gives the serializers: CodeDOM serializers and the module as 'this'.
			session.AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
				typeof(CodeDomSerializer).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
			using (serialization.CreateSession())
			{
				session.Context.Push(new RootContext(new CodeThisReferenceExpression(), module));
				CodeDomSerializer serializer = (CodeDomSerializer)session.GetSerializer(typeof(ADXOlFormsManager), typeof(CodeDomSerializer));
				CodeStatementCollection statements = (CodeStatementCollection)serializer.Serialize(session, manager);

				CodeMethodInvokeExpression last = (CodeMethodInvokeExpression)((CodeExpressionStatement)statements[statements.Count - 1]).Expression;
				Assert.Equal("SetOwner", last.Method.MethodName);
				Assert.Equal("adxOlFormsManager1", ((CodeFieldReferenceExpression)last.Method.TargetObject).FieldName);
				Assert.IsType<CodeThisReferenceExpression>(Assert.Single(last.Parameters));
			}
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
