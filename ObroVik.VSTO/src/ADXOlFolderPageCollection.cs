using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The Outlook folder pages of a module (its FolderPages property). An item added here knows the collection, and
	/// forgets it when it is removed.
	/// </summary>
	public class ADXOlFolderPageCollection : CollectionBase, IDisposable
	{
		private ADXAddinModule owner;

		public ADXOlFolderPageCollection(ADXAddinModule owner)
		{
			this.owner = owner;
		}

		public ADXAddinModule Owner
		{
			get { return owner; }
		}

		public ADXOlFolderPage this[int index]
		{
			get { return (ADXOlFolderPage)List[index]; }
		}

		public int Add(ADXOlFolderPage item)
		{
			return List.Add(item);
		}

		public void Remove(ADXOlFolderPage item)
		{
			List.Remove(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ADXOlFolderPage)value).SetCollection(this);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ADXOlFolderPage)value).SetCollection(null);
		}

		/// <summary>
		/// Empties the collection; the items themselves belong to the module's container.
		/// </summary>
		public void Dispose()
		{
			while (Count > 0)
				RemoveAt(Count - 1);
		}
	}
}
