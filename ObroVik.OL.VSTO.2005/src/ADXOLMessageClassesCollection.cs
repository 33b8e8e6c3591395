/*
 * Holds a list of strings that a property grid edits with the standard string collection editor
 * and shows collapsed as "(Classes)" through ADXOlMessageClassesCollectionConverter. The
 * collection keeps a reference to the object it belongs to until Dispose clears it, and
 * IndexOfFolderName looks an entry up without regard to case.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.OL {
	#region ADXOlMessageClassesCollection

	[
	Editor(
	"System.Windows.Forms.Design.StringCollectionEditor, System.Design",
	"System.Drawing.Design.UITypeEditor, System.Drawing"
	),
	TypeConverter(typeof(ADXOlMessageClassesCollectionConverter)),
	ComVisible(false)
	]
	public sealed class ADXOlMessageClassesCollection : System.Collections.Specialized.StringCollection
	{
		private bool disposed = false;
		private object owner = null;

		public ADXOlMessageClassesCollection (object owner) {
			this.owner = owner;
		}

		/// <summary>
		/// The finalizer and Dispose only drop the owner reference. Dispose marks the object
		/// disposed and suppresses finalization, so a second call does nothing.
		/// </summary>
		~ADXOlMessageClassesCollection () {
			Dispose();
		}

		#region IDisposable member

		public void Dispose() {
			if(!disposed){
				disposed = true;
				owner = null;
				GC.SuppressFinalize(this);
			}
		}

		#endregion

		#region Property

		public object Owner {
			get {
				return this.owner;
			}
		}

		#endregion

        public int IndexOfFolderName(string folderName)
        { 
            //******************************************************************//
            // Returns the zero-based index of the first occurrence of a folderName 
            // in the StringCollection, compared case-insensitively, or -1 if it 
            // is not found. 
            int i = -1;
            if (folderName == null) return i;
            // Both sides are upper-cased with the current culture before Globals.CompareADXStrings
            // compares them, so entries must be non-null. The loop stops at the first match.
            for (int j=0;j<this.Count;j++)
                if (Globals.CompareADXStrings(this[j].ToUpper(), folderName.ToUpper()))
                {
                    i = j;
                    break;
                }
            return i;
        }
	}

	#endregion

	#region ADXOlMessageClassesCollectionConverter
	internal class ADXOlMessageClassesCollectionConverter : CollectionConverter	{

		public ADXOlMessageClassesCollectionConverter() :base()	{
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Any ICollection value converted to string becomes the fixed text "(Classes)"; every
			// other conversion goes to CollectionConverter.
			if (destinationType == typeof(string) && value is ICollection)
				return "(Classes)";
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	#endregion
}
