using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.OL {
	#region ADXOlFolderNamesCollection

	/// <summary>
	/// The folder names an item's form is shown for, edited as a plain string list; the converter
	/// shows "(Folders)" in the property grid.
	/// </summary>
	[
	Editor(
	"System.Windows.Forms.Design.StringCollectionEditor, System.Design",
	"System.Drawing.Design.UITypeEditor, System.Drawing"
	),
	TypeConverter(typeof(ADXOlFolderNamesCollectionConverter)),
	ComVisible(false)
	]
	public sealed class ADXOlFolderNamesCollection : System.Collections.Specialized.StringCollection
	{
		private object owner = null;

		public ADXOlFolderNamesCollection (object owner) {
			this.owner = owner;
		}

		#region Property

		public object Owner {
			get {
				return this.owner;
			}
		}

		#endregion
	}

	#endregion

	#region ADXOlFolderNamesCollectionConverter
	internal class ADXOlFolderNamesCollectionConverter : CollectionConverter	{

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ICollection)
				return "(Folders)";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	#endregion
}
