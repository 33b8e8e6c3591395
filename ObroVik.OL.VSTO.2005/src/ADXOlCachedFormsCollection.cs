using System;
using System.Collections;

namespace ObroVik.OL
{
	#region ADXOlCachedFormsCollection

	/// <summary>
	/// The form instances an item has created. A form removed from the list is hidden and
	/// disposed; Dispose does the same for every form left.
	/// </summary>
	internal class ADXOlCachedFormsCollection : CollectionBase, IDisposable
	{
		public ADXOlForm this[int index] {
			get {
				return (ADXOlForm)List[index];
			}
		}

		public int Add(ADXOlForm form) {
			form.SetCollection(this);
			return List.Add(form);
		}

		protected override void OnRemoveComplete(int index, object value) {
			ADXOlForm form = (ADXOlForm)value;
			form.SetCollection(null);
			form.Hide();
			form.Dispose();
		}

		#region IDisposable member

		public void Dispose() {
			while (Count > 0)
				RemoveAt(Count - 1);
		}

		#endregion
	}

	#endregion
}
