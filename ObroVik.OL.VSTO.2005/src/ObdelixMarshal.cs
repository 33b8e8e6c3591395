/*
 * Copies AdxFormParam and WINDOWPOS values to and from unmanaged memory. Arrays are laid out back
 * to back at a stride of Marshal.SizeOf of the element type, so element i starts at base plus i
 * times that size; with a 40-byte element, element 2 starts at base+80. The NewPtr overloads
 * allocate with AllocHGlobal, and the caller must release the block with FreeHGlobal, as AppWindow
 * does in its finally blocks. The SaveToExistsPtr overloads write into memory the caller already
 * owns.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	internal class AdxMarshal
	{
		public static AdxFormParam PtrToAdxFormParam(IntPtr ptr)
		{
			return (AdxFormParam)Marshal.PtrToStructure(ptr,typeof(AdxFormParam));
		}
        public static AdxFormParam[] PtrToAdxFormParamArray(IntPtr ptrArray, int count)
        {
            try
            {
                AdxFormParam[] arrayObdelixFormParam = new AdxFormParam[count];
                // The stride comes from the marshalled size, not the managed size, so it matches
                // the native layout.
                int param_Size = Marshal.SizeOf(typeof(AdxFormParam));
                int ptrArrayValue = ptrArray.ToInt32();
                int i;
                for (i = 0; i < count; i++)
                {
                    IntPtr ptr = new IntPtr(ptrArrayValue + i * param_Size);
                    arrayObdelixFormParam[i] = PtrToAdxFormParam(ptr);
                }
                return arrayObdelixFormParam;
            }
            catch (Exception ex)
            {
                // Any read failure is shown in a message box and then rethrown to the caller.
                MessageBox.Show("PtrToObdelixFormParamArray: " + ex.Message);
                throw ex;
            }
        }
        public static void PtrToAdxFormParamArray(IntPtr ptrArray, int count, ref System.Collections.ArrayList formParams)
        {
            try
            {
                // The list is emptied first, so on success it holds exactly count items.
                formParams.Clear();
                int param_Size = Marshal.SizeOf(typeof(AdxFormParam));
                int ptrArrayValue = ptrArray.ToInt32();

                for (int i = 0; i < count; i++)
                {
                    IntPtr ptr = new IntPtr(ptrArrayValue + i * param_Size);
                    formParams.Add(PtrToAdxFormParam(ptr));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("PtrToObdelixFormParamArray: " + ex.Message);
                throw ex;
            }
        }
        public static void SaveToExistsPtr(AdxFormParam[] array, IntPtr ptrArray)
        {
            AdxFormParam param;
            IntPtr ptr;
            int param_Size = Marshal.SizeOf(typeof(AdxFormParam));
            int ptrArrayValue = ptrArray.ToInt32();

            for (int i = 0; i < array.Length; i++)
            {
                ptr = new IntPtr(ptrArrayValue + i * param_Size);
                param = array[i];
                // Passing false means the destination is not treated as holding an earlier
                // structure, so nothing there is freed before writing.
                Marshal.StructureToPtr(param, ptr, false);
            }
        }
        public static void SaveAdxFormParamArrayToExistsPtr(System.Collections.ArrayList array, IntPtr ptrArray)
        {
            AdxFormParam param;
            IntPtr ptr;
            int param_Size = Marshal.SizeOf(typeof(AdxFormParam));
            int ptrArrayValue = ptrArray.ToInt32();

            for (int i = 0; i < array.Count; i++)
            {
                ptr = new IntPtr(ptrArrayValue + i * param_Size);
                param = (AdxFormParam)array[i];
                Marshal.StructureToPtr(param, ptr, false);
            }
        }
        public static IntPtr NewPtrForAdxFormParamArray(System.Collections.ArrayList array)
        {
            // The block is sized for exactly the list's count and must be freed by the caller.
            IntPtr hGlobal = Marshal.AllocHGlobal(array.Count * Marshal.SizeOf(typeof(AdxFormParam)));
            SaveAdxFormParamArrayToExistsPtr(array, hGlobal);
            return hGlobal;
        }
        public static IntPtr NewPtr(AdxFormParam[] array)
		{
			IntPtr dest = Marshal.AllocHGlobal(array.Length * Marshal.SizeOf(typeof(AdxFormParam)));
			SaveToExistsPtr(array, dest);
			return dest;
		}
		public static IntPtr NewPtr(AdxFormParam theStruct)
		{
			IntPtr dest = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AdxFormParam)));
			SaveToExistsPtr(theStruct, dest);
			return dest;
		}
		public static void SaveToExistsPtr(AdxFormParam theStruct, IntPtr ptr)
		{
			// A zero pointer is ignored without error.
			if (ptr != IntPtr.Zero)
				Marshal.StructureToPtr(theStruct, ptr, false);
		}
		public static WindowsAPI.WINDOWPOS PtrToWINDOWPOS(IntPtr ptr)
		{
			return (WindowsAPI.WINDOWPOS)Marshal.PtrToStructure(ptr,typeof(WindowsAPI.WINDOWPOS));
		}
		public static void SaveToExistsPtr(WindowsAPI.WINDOWPOS theStruct, IntPtr ptr)
		{
			if (ptr != IntPtr.Zero)
				Marshal.StructureToPtr(theStruct, ptr, false);
		}
		/// <summary>
		/// The block was just allocated, so no zero check is needed before writing.
		/// </summary>
		public static IntPtr NewPtr(WindowsAPI.WINDOWPOS theStruct)
		{
			IntPtr dest = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WindowsAPI.WINDOWPOS)));
			Marshal.StructureToPtr(theStruct, dest, false);
			return dest;
		}
	}
}
