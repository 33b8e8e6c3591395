using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The action panes of a module (its ActionPanes property). An item added here knows the collection, and
	/// forgets it when it is removed.
	/// </summary>
	public class ADXActionPaneCollection : CollectionBase, IDisposable
	{
		private ADXAddinModule owner;

		public ADXActionPaneCollection(ADXAddinModule owner)
		{
			this.owner = owner;
		}

		public ADXAddinModule Owner
		{
			get { return owner; }
		}

		public ADXActionPane this[int index]
		{
			get { return (ADXActionPane)List[index]; }
		}

		public int Add(ADXActionPane item)
		{
			return List.Add(item);
		}

		public void Remove(ADXActionPane item)
		{
			List.Remove(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ADXActionPane)value).SetCollection(this);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ADXActionPane)value).SetCollection(null);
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
