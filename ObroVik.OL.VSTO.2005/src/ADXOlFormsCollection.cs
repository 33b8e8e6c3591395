namespace ObroVik.OL
{
	using System;
	using System.Collections;
   using System.ComponentModel;
   using System.Drawing.Design;
   using System.Runtime.InteropServices;

	/// <summary>
	/// Represents a collection of ADXOlFormsCollectionItem objects
	/// </summary>
	[ComVisible(false), TypeConverter(typeof(ADXOlFormsCollectionConverter)), Editor(typeof(ADXOlFormsCollectionEditor), typeof(UITypeEditor))]
	public sealed class ADXOlFormsCollection  : CollectionBase
	{
		private bool disposed = false;

		ADXOlFormsManager owner = null;

		/// <summary>
		/// Items added to a collection made this way get a null Owner.
		/// </summary>
		public ADXOlFormsCollection() : base() {
			this.owner = null;
		}

		/// <summary>
		/// The capacity is not used; the list starts at its default size.
		/// </summary>
		public ADXOlFormsCollection(int capacity) : base() {
			this.owner = null;
		}

		public ADXOlFormsCollection(ADXOlFormsManager owner) : base() {
			this.owner = owner;
		}

		/// <summary>
		/// The finalizer only takes effect when Dispose was never called, since Dispose suppresses
		/// finalization.
		/// </summary>
		~ADXOlFormsCollection() {
			this.Dispose();
		}

		/// <summary>
		/// Releases resources
		/// </summary>
		public void Dispose() {
			// The disposed flag makes Dispose idempotent; a second call does nothing.
			if(!this.disposed) {
            this.disposed = true;
            if (base.Count > 0)
               this.Clear();
				this.owner = null;
				GC.SuppressFinalize(this);
			}
		}

		public ADXOlFormsManager Owner {
			get {
				return this.owner;
			}
		}

		/// <summary>
		/// Returns an ADXOlFormsCollectionItem object.
		/// </summary>
		public ADXOlFormsCollectionItem this[int index] {
			get {
				return (ADXOlFormsCollectionItem) List[index];
			}
		}

		/// <summary>
		/// Adds an ADXOlFormsCollectionItem object to the collection.
		/// </summary>
		public ADXOlFormsCollectionItem Add(ADXOlFormsCollectionItem formsItem) {
			// Adding an item already present returns it without adding a duplicate.
			if (List.Contains(formsItem)) {
				return formsItem;
			}
			else if (List.Add(formsItem) >= 0)
				return formsItem;
			else
				return null;
		}

		/// <summary>
		/// Removes all ADXOlFormsCollectionItem objects from the collection.
		/// </summary>
		public new void Clear() {
			// Removing one by one through RemoveAt, rather than the base Clear, runs the per-item
			// removal hooks for each item.
			while (List.Count > 0)
				this.RemoveAt(0);
		}

		/// <summary>
		/// Removes an ADXOlFormsCollectionItem object from the collection by its location in the collection.
		/// </summary>
		public new void RemoveAt(int index) {
            List.RemoveAt(index);
		}

		/// <summary>
		/// Returns the index value of an ADXOlFormsCollectionItem object.
		/// </summary>
		public int IndexOf(ADXOlFormsCollectionItem formsItem) {
			return List.IndexOf(formsItem);
		}
		
		/// <summary>
		/// Verifies whether the collection contains a specific ADXOlFormsCollectionItem object.
		/// </summary>
		public bool Contains(Object formsItem) {
			return List.Contains(formsItem);
		}

		/// <summary>
		/// Each inserted item is linked back to this collection after insertion completes, so it
		/// can reach the collection and its owner.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value) {
			base.OnInsertComplete(index, value);
			if (value is ADXOlFormsCollectionItem)
				(value as ADXOlFormsCollectionItem).SetCollection(this);
		}

		/// <summary>
		/// Removes an ADXOlFormsCollectionItem object from the collection.
		/// </summary>
		public void Remove(ADXOlFormsCollectionItem formsItem) {
			// Removing an item not in the collection does nothing.
			if(List.IndexOf(formsItem) != -1)
				List.Remove(formsItem);
		}
	}
}
