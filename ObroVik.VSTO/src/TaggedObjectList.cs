using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// A list of objects, each kept with a tag it can be found by.
	/// </summary>
	internal class TaggedObjectList
	{
		private ArrayList items = new ArrayList();
		private ArrayList tags = new ArrayList();

		internal void Add(object item, object tag)
		{
			items.Add(item);
			tags.Add(tag);
		}

		/// <summary>
		/// The first object added with an equal tag, or null.
		/// </summary>
		internal object FindItem(object tag)
		{
			int i = tags.IndexOf(tag);
			return i >= 0 ? items[i] : null;
		}

		internal int Count
		{
			get { return items.Count; }
		}

		internal object this[int index]
		{
			get { return items[index]; }
		}
	}
}
