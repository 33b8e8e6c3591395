using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.VSTO
{
	/// <summary>
	/// The child controls (or items) of a ribbon component. It takes only the types its owner allows
	/// and no more than the given number, and makes itself the Collection of each control it holds,
	/// so a control finds its parent through Collection.Owner.
	/// </summary>
	[ComVisible(false)]
	public class ADXRibbonControlCollection : CollectionBase, IDisposable
	{
		private ADXRibbonCustomControl owner;
		private int maxCount;

		public ADXRibbonControlCollection(ADXRibbonCustomControl owner, int maxCount)
		{
			this.owner = owner;
			this.maxCount = maxCount;
		}

		public ADXRibbonCustomControl Owner
		{
			get { return this.owner; }
		}

		public ADXRibbonCustomControl this[int index]
		{
			get { return (ADXRibbonCustomControl)List[index]; }
		}

		public int Add(ADXRibbonCustomControl control)
		{
			return List.Add(control);
		}

		/// <summary>
		/// A control of a type the owner does not allow, or one more than the owner takes, is refused.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (Count >= this.maxCount)
				throw new ArgumentException("The " + this.owner.GetType().Name + " component can't hold more than " + this.maxCount.ToString() + " controls.");
			Type[] allowedTypes = this.owner.AllowedTypes;
			if (Array.IndexOf(allowedTypes, value.GetType()) < 0)
				throw new ArgumentException("The " + value.GetType().Name + " component can't be placed on the " + this.owner.GetType().Name + " component.");
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((IADXRibbonComponent)value).Collection = this;
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (((IADXRibbonComponent)value).Collection == this)
				((IADXRibbonComponent)value).Collection = null;
			base.OnRemoveComplete(index, value);
		}

		protected override void OnClear()
		{
			foreach (IADXRibbonComponent control in List)
			{
				if (control.Collection == this)
					control.Collection = null;
			}
			base.OnClear();
		}

		/// <summary>
		/// The controls themselves belong to the module's container, which disposes them; the
		/// collection only lets them go.
		/// </summary>
		public void Dispose()
		{
			Clear();
		}
	}
}
