/*
 * Keeps an ordered list of AdxFormParam records for the forms shown under one ADXForm owner, plus
 * a pane that shows them as menu items. Entries are matched by FormHandle alone, so lookup,
 * removal and update act on the first entry with that handle. MoveList replaces the whole list
 * from an unmanaged array and asks the pane to rebuild its items. The IntPtr overload of
 * UpdateParam edits records in unmanaged memory and leaves ListForm untouched.
 */
using System;
using System.Collections;
using System.Windows.Forms; 

namespace ObroVik.OL 
{ 
	internal class AdxContainer 
	{
		/// <summary>
		/// SetItemCaption uses one index for both this list and the pane's menu items, so the two
		/// must stay in the same order.
		/// </summary>
		internal ArrayList ListForm = null; 
		internal ADXForm Owner = null; 
		internal AdxContainerPane Pane = null;

		public AdxContainer(ADXForm Owner)
		{
			this.ListForm = new ArrayList();
			this.Owner = Owner;
			Pane = new AdxContainerPane(this);
		}

		public void Dispose()
		{
			this.ListForm.Clear();
			this.Owner = null;
			Pane.Dispose();
		}

		internal void AddForm(AdxFormParam param) 
		{
			ListForm.Add(param);
		} 

		internal void SetItemCaption(AdxFormParam param, string NewCaption) 
		{
			int ind = GetIndex(param); 
			if (ind >= 0) 
			{ 
				AdxFormParam fparam = (AdxFormParam)ListForm[ind]; 
				fparam.Caption = NewCaption; 
				this.Pane.ListControl.MenuItems[ind].Text = NewCaption; 
				this.ListForm[ind] = fparam; 
			} 
			// The task caption changes even when param is not in the list and no menu item was
			// renamed.
			this.Pane.TaskCaption = " " + NewCaption; 
		}

		internal void DeleteForm(AdxFormParam param) 
		{ 
			AdxFormParam temp; 
			for (int i = 0; i < this.ListForm.Count; i++) 
			{ 
				temp = (AdxFormParam)ListForm[i]; 
				if (temp.FormHandle == param.FormHandle) 
				{ 
					this.ListForm.RemoveAt(i); 
					break; 
				} 
			} 
		}
  
		internal void UpdateParam(AdxFormParam param) 
		{ 
			AdxFormParam temp; 
			for (int i = 0; i < this.ListForm.Count; i++) 
			{ 
				temp = (AdxFormParam)ListForm[i]; 
				if (temp.FormHandle == param.FormHandle) 
				{ 
					temp.ItemType = param.ItemType; 
					temp.Layout = param.Layout;
					this.ListForm[i] = temp; 
					break; 
				} 
			} 
		}
  
		internal int GetIndex(AdxFormParam param) 
		{ 
			AdxFormParam temp; 
			for (int i = 0; i < this.ListForm.Count; i++) 
			{ 
				temp = (AdxFormParam)ListForm[i]; 
				if (temp.FormHandle == param.FormHandle) 
					return i; 
			} 
			// -1 means no entry has this FormHandle; SetItemCaption then skips the rename.
			return -1;
		}

		internal void MoveList(IntPtr arrayPtr, int count)
		{
			// Old entries are dropped first, so the list ends up holding exactly the count records
			// read from arrayPtr.
			this.ListForm.Clear();		
			AdxFormParam[] list = AdxMarshal.PtrToAdxFormParamArray(arrayPtr, count);
			// Copies every element in order: i runs from 1 to Length and reads list[i-1].
			for (int i = 1; i <= list.Length; i++) this.ListForm.Add(list[i-1]);
			this.Pane.SetItemsList();
		}

		internal void UpdateParam(IntPtr ptr)
		{
			AdxFormParam Tmpparam = AdxMarshal.PtrToAdxFormParam(ptr);
			// The record at ptr carries the address and length of its own list, and that array is
			// read from unmanaged memory.
			AdxFormParam[] list = AdxMarshal.PtrToAdxFormParamArray(Tmpparam.List, Tmpparam.Count);
			for (int i = 0; i < list.Length; i++)
			{
				if (list[(i)].FormHandle == Tmpparam.FormHandle)
				{
					list[(i)].ItemType = Tmpparam.ItemType;
					list[(i)].Layout = Tmpparam.Layout;
					// The whole array is written back into the memory it was read from, so the
					// matching entry's new ItemType and Layout become visible to other readers of
					// that block.
					AdxMarshal.SaveToExistsPtr(list, Tmpparam.List);
					break;
				}
			}
			// The record itself is also written back to ptr, whether or not a match was found.
			AdxMarshal.SaveToExistsPtr(Tmpparam, ptr);
		}
  
	} 
}
