using System;
using System.Collections;

namespace ObroVik.VSTO
{
	/// <summary>
	/// A list of strings that tells its owner about added (OnInsertComplete) and removed
	/// (OnRemoveComplete) strings.
	/// </summary>
	public class ADXStringCollection : IEnumerable
	{
		public delegate void ADXOnInsertComplete_EventHandler(int index, string value);
		public delegate void ADXOnRemoveComplete_EventHandler(int index);

		public event ADXOnInsertComplete_EventHandler OnInsertComplete;
		public event ADXOnRemoveComplete_EventHandler OnRemoveComplete;

		private ArrayList list = new ArrayList();
		private object owner;

		public ADXStringCollection(object owner)
		{
			this.owner = owner;
		}

		public object Owner
		{
			get { return owner; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		public string this[int index]
		{
			get { return (string)list[index]; }
			set { list[index] = value; }
		}

		public int Add(string value)
		{
			int index = list.Add(value);
			if (OnInsertComplete != null)
				OnInsertComplete(index, value);
			return index;
		}

		public void RemoveAt(int index)
		{
			list.RemoveAt(index);
			if (OnRemoveComplete != null)
				OnRemoveComplete(index);
		}

		/// <summary>
		/// Removes the strings one by one from the last, so the owner hears of each removal.
		/// </summary>
		public void Clear()
		{
			while (list.Count > 0)
				RemoveAt(list.Count - 1);
		}

		public int IndexOf(string value)
		{
			return list.IndexOf(value);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// The folders (full folder paths) a bar or a folder page is shown for.
	/// </summary>
	public class ADXFolderNamesCollection : ADXStringCollection
	{
		public ADXFolderNamesCollection(object owner)
			: base(owner)
		{
		}

		/// <summary>
		/// The index of a folder name compared without case, or -1.
		/// </summary>
		public int IndexOfString(string value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (Globals.CompareADXStrings(this[i], value))
					return i;
			}
			return -1;
		}
	}
}
