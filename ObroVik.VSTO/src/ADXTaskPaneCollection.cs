using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The custom task panes of a module (its TaskPanes property). An item added here knows the collection, and
	/// forgets it when it is removed.
	/// </summary>
	public class ADXTaskPaneCollection : CollectionBase, IDisposable
	{
		private ADXAddinModule owner;

		public ADXTaskPaneCollection(ADXAddinModule owner)
		{
			this.owner = owner;
		}

		public ADXAddinModule Owner
		{
			get { return owner; }
		}

		public ADXTaskPane this[int index]
		{
			get { return (ADXTaskPane)List[index]; }
		}

		public int Add(ADXTaskPane item)
		{
			return List.Add(item);
		}

		public void Remove(ADXTaskPane item)
		{
			List.Remove(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ADXTaskPane)value).SetCollection(this);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ADXTaskPane)value).SetCollection(null);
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
