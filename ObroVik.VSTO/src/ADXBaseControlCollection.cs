using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The controls of a command bar or popup (the owner). A control added here knows the
	/// collection, and forgets it when it is removed.
	/// </summary>
	public class ADXBaseControlCollection : CollectionBase, IDisposable
	{
		private object owner;

		public ADXBaseControlCollection(object owner)
		{
			this.owner = owner;
		}

		public object Owner
		{
			get { return owner; }
		}

		public ADXCommandBarControl this[int index]
		{
			get { return (ADXCommandBarControl)List[index]; }
		}

		public int Add(ADXCommandBarControl control)
		{
			return List.Add(control);
		}

		public void Remove(ADXCommandBarControl control)
		{
			List.Remove(control);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ADXCommandBarControl)value).SetCollection(this);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ADXCommandBarControl)value).SetCollection(null);
		}

		/// <summary>
		/// Empties the collection; the controls themselves belong to the module's container.
		/// </summary>
		public void Dispose()
		{
			while (Count > 0)
				RemoveAt(Count - 1);
		}
	}

	/// <summary>
	/// The controls of a command bar.
	/// </summary>
	public class ADXCommandBarControlCollection : ADXBaseControlCollection
	{
		public ADXCommandBarControlCollection(ADXCommandBar owner)
			: base(owner)
		{
		}
	}
}
