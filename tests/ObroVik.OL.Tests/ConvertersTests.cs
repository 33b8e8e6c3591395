using System;
using System.ComponentModel;
using System.Globalization;
using ObroVik.OL;
using Xunit;

namespace ObroVik.OL.Tests
{
	public class ConvertersTests
	{
		// The property grid's context: the item and the property being shown.
		private class Context : ITypeDescriptorContext
		{
			public Context(object instance, string property)
			{
				Instance = instance;
				PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
			}
			public IContainer Container { get { return null; } }
			public object Instance { get; private set; }
			public PropertyDescriptor PropertyDescriptor { get; private set; }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) { return null; }
		}

		private static object RoundTrip(object item, string property, object value)
		{
			Context context = new Context(item, property);
			context.PropertyDescriptor.SetValue(item, value);
			TypeConverter converter = context.PropertyDescriptor.Converter;
			string text = (string)converter.ConvertTo(context, CultureInfo.InvariantCulture, value, typeof(string));
			return converter.ConvertFrom(context, CultureInfo.InvariantCulture, text);
		}

		[Fact]
		public void ItemTypeConvertersRoundTrip()
		{
			ADXOlFormsCollectionItem item = new ADXOlFormsCollectionItem();
			ADXOlExplorerItemTypes explorer = ADXOlExplorerItemTypes.olMailItem | ADXOlExplorerItemTypes.olDistributionListItem;
			ADXOlInspectorItemTypes inspector = ADXOlInspectorItemTypes.olRecipient | ADXOlInspectorItemTypes.olTaskRequestDecline;

			Assert.Equal(explorer, RoundTrip(item, "ExplorerItemTypes", explorer));
			Assert.Equal(inspector, RoundTrip(item, "InspectorItemTypes", inspector));
		}

		[Fact]
		public void ItemClassMapsToOneInspectorItemType()
		{
			foreach (OlObjectClass itemClass in Enum.GetValues(typeof(OlObjectClass)))
			{
				long types = (long)Globals.ConvertItemClassToOlInspectorItemTypes((int)itemClass);
				Assert.True(types != 0 && (types & (types - 1)) == 0, itemClass.ToString());
				Assert.True(Globals.CheckOlInspectorItemTypes((ADXOlInspectorItemTypes)types, (int)itemClass), itemClass.ToString());
			}
		}
	}
}
