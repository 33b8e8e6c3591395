/*
 * Captures an inspector window and the item it shows. At construction it holds references to the
 * inspector, its current item and the item's parent folder, and reads the item's class, message
 * class and item type flags, plus the folder's entry ID and full name. Dispose releases the three
 * COM references, while the strings and numbers stay readable afterwards. ItemType turns the item
 * type flags into a single number.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.OL
{
    #region ADXOlInspectorArguments

    internal class ADXOlInspectorArguments : IDisposable
	{
		private object inspectorObj = null;
		private IntPtr inspectorWindowHandle = IntPtr.Zero;
		private object parentFolderObj = null;
		private string parentFolderEntryID = String.Empty;
		private string parentFullFolderName = String.Empty;
        private object itemObj = null;
		private int itemClass = 0;
		private string messageClass = string.Empty;
		private ADXOlInspectorItemTypes inspectorItemTypes = ADXOlInspectorItemTypes.olUnknown;
		private bool isWordMail = false;
		
		/// <summary>
		/// Reads the inspector's current item, its class, message class and item types, and the
		/// item's parent folder. The inspector reference is taken anew, since Dispose releases it.
		/// </summary>
		public ADXOlInspectorArguments(ADXOlFormsManager FormsManager, object InspectorObj, IntPtr InspectorWindowHandle, ADXOlCodeContext CodeContext){
			inspectorObj = OutlookUtils.NewRefObj(InspectorObj);
			inspectorWindowHandle = InspectorWindowHandle;
			isWordMail = OutlookUtils.IsWordMailInspector(InspectorObj);
			itemObj = OutlookUtils.GetInspectorCurrentItem(InspectorObj);
			// With no current item, the class stays 0, the message class stays empty, the item
			// types stay olUnknown and the parent folder stays null, so both folder strings stay
			// empty too.
			if(itemObj != null){
				// Class is read by late-bound property access through reflection, which works on a
				// COM object without a typed interface.
				itemClass = Convert.ToInt32(itemObj.GetType().InvokeMember("Class",
					System.Reflection.BindingFlags.GetProperty, null, itemObj, null));
				messageClass = OutlookUtils.GetItemMessageClass(itemObj);
				inspectorItemTypes = Globals.ConvertItemClassToOlInspectorItemTypes(itemClass);
				parentFolderObj = OutlookUtils.GetParentFolder(itemObj);
			}
			if(parentFolderObj != null){
				parentFolderEntryID = OutlookUtils.GetEntryID(parentFolderObj);
				parentFullFolderName = OutlookUtils.GetFullFolderName(parentFolderObj);
			}
		}

		#region IDisposable member

		/// <summary>
		/// After this the three object properties return null. A second call does nothing, since
		/// each field is checked for null before it is released.
		/// </summary>
		public void Dispose()
		{
			if(inspectorObj != null){
				Marshal.ReleaseComObject(inspectorObj);
				inspectorObj = null;
			}
			if(itemObj != null){
				Marshal.ReleaseComObject(itemObj);
				itemObj = null;
			}
			if(parentFolderObj != null){
				Marshal.ReleaseComObject(parentFolderObj);
				parentFolderObj = null;
			}
		}

		#endregion

		#region Properties

		public object InspectorObj {
			get {
				return inspectorObj;
			}
		}

		public IntPtr InspectorWindowHandle {
			get {
				return this.inspectorWindowHandle;
			}
		}

		public object ParentFolderObj {
			get {
				return parentFolderObj;
			}
		}

		public string ParentFolderEntryID {
			get {
				return parentFolderEntryID;
			}
		}
	
		public string ParentFullFolderName {
			get {
				return parentFullFolderName;
			}
		}

		public object ItemObj {
			get {
				return itemObj;
			}
		}
		
		public int ItemClass {
			get {
				return itemClass;
			}
		}
		
		public string MessageClass {
			get {
				return messageClass;
			}
		}

		public ADXOlInspectorItemTypes InspectorItemTypes {
			get {
				return inspectorItemTypes;
			}
		}

		public bool IsWordMail {
			get {
				return isWordMail;
			}
		}

        

		#endregion

		/// <summary>
		/// The flags are tested in a fixed order and the first match wins. For example, flags
		/// holding both 512 and 2 give 12 or 13, not 14. The 512 case is split by IsWordMail into
		/// 13 or 12, and when no tested flag is set the result is 0.
		/// </summary>
		public int ItemType () {
			int iItemType = 0;
			if(((int)InspectorItemTypes & 512) == 512) {
				if(IsWordMail) iItemType = 13; //wdTypeInspectorMailForWord
				else iItemType = 12; //wdTypeInspectorMail
			}else
			if(((int)InspectorItemTypes & 2) == 2)
				iItemType = 14; //wdTypeInspectorAppointment
			else if(((int)InspectorItemTypes & 2048) == 2048)
				iItemType = 15; //wdTypeInspectorContact
			else if(((int)InspectorItemTypes & 128) == 128)
				iItemType = 16; //wdTypeInspectorTask
			else if(((int)InspectorItemTypes & 256) == 256)
				iItemType = 17; //wdTypeInspectorTaskRequest
			
			return iItemType;
		}
	}

	#endregion	

} // namespace ObroVik.OL
