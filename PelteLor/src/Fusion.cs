using System;
using System.Runtime.InteropServices;

namespace PelteLor
{
	#region  Extract.exe
	/// <summary>
	/// Flag values combine bitwise, so they must stay distinct powers of two.
	/// </summary>
	internal enum CREATE_ASM_NAME_OBJ_FLAGS
	{
		CANOF_PARSE_DISPLAY_NAME = 0x1,
		CANOF_SET_DEFAULT_VALUES = 0x2
	}
	
	internal enum ASM_NAME
	{
		/// <summary>
		/// Members take consecutive values from 0, so their order is the property ID passed to
		/// IAssemblyName.GetProperty and SetProperty; inserting or reordering a member shifts every
		/// ID after it.
		/// </summary>
		ASM_NAME_PUBLIC_KEY = 0,
		ASM_NAME_PUBLIC_KEY_TOKEN,
		ASM_NAME_HASH_VALUE,
		ASM_NAME_NAME,
		ASM_NAME_MAJOR_VERSION,
		ASM_NAME_MINOR_VERSION,
		ASM_NAME_BUILD_NUMBER,
		ASM_NAME_REVISION_NUMBER,
		ASM_NAME_CULTURE,
		ASM_NAME_PROCESSOR_ID_ARRAY,
		ASM_NAME_OSINFO_ARRAY,
		ASM_NAME_HASH_ALGID,
		ASM_NAME_ALIAS,
		ASM_NAME_CODEBASE_URL,
		ASM_NAME_CODEBASE_LASTMOD,
		ASM_NAME_NULL_PUBLIC_KEY,
		ASM_NAME_NULL_PUBLIC_KEY_TOKEN,
		ASM_NAME_CUSTOM,
		ASM_NAME_NULL_CUSTOM,
		ASM_NAME_MVID,
		ASM_NAME_MAX_PARAMS
	}
	
	internal enum ASM_CMP_FLAGS
	{
		ASM_CMPF_NAME = 0x1,
		ASM_CMPF_MAJOR_VERSION = 0x2,
		ASM_CMPF_MINOR_VERSION = 0x4,
		ASM_CMPF_BUILD_NUMBER = 0x8,
		ASM_CMPF_REVISION_NUMBER = 0x10,
		ASM_CMPF_PUBLIC_KEY_TOKEN = 0x20,
		ASM_CMPF_CULTURE = 0x40,
		ASM_CMPF_CUSTOM = 0x80,
		/// <summary>
		/// Combines the eight single-field flags, 0x01 through 0x80, giving 0xFF; ASM_CMPF_DEFAULT
		/// (0x100) is outside it.
		/// </summary>
		ASM_CMPF_ALL = (ASM_CMPF_NAME | ASM_CMPF_MAJOR_VERSION | ASM_CMPF_MINOR_VERSION | ASM_CMPF_BUILD_NUMBER | ASM_CMPF_REVISION_NUMBER | ASM_CMPF_PUBLIC_KEY_TOKEN | ASM_CMPF_CULTURE | ASM_CMPF_CUSTOM),
		ASM_CMPF_DEFAULT = 0x100
	}
	
	internal enum ASM_DISPLAY_FLAGS
	{
		ASM_DISPLAYF_VERSION = 0x01,
		ASM_DISPLAYF_CULTURE = 0x02,
		ASM_DISPLAYF_PUBLIC_KEY_TOKEN = 0x04,
		ASM_DISPLAYF_PUBLIC_KEY = 0x08,
		ASM_DISPLAYF_CUSTOM = 0x10,
		ASM_DISPLAYF_PROCESSORARCHITECTURE = 0x20,
		ASM_DISPLAYF_LANGUAGEID = 0x40
	}
	
	/// <summary>
	/// With InterfaceIsIUnknown, COM calls go by method position, so the declaration order here
	/// must match the native vtable; PreserveSig returns the HRESULT as an int instead of throwing.
	/// </summary>
	[ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), GuidAttribute("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
	internal interface IAssemblyName
	{
		[PreserveSig()]
		int SetProperty(uint PropertyId, /* in const void * */ IntPtr pvProperty, uint cbProperty);
		
		[PreserveSig()]
		int GetProperty(uint PropertyId, /* out void * */ out IntPtr pvProperty, ref uint pcbProperty);
		
		[PreserveSig()]
		int Finalize();
		
		[PreserveSig()]
		int GetDisplayName([MarshalAs(UnmanagedType.LPWStr)]out string szDisplayName, ref uint pccDisplayName, uint dwDisplayFlags);
		
		[PreserveSig()]
		int BindToObject(ref Guid refIID, IntPtr pUnkSink, IntPtr pUnkContext, [MarshalAs(UnmanagedType.LPWStr)]string szCodeBase, long llFlags, IntPtr pvReserved, uint cbReserved, out IntPtr ppv);
		
		[PreserveSig()]
		int GetName(ref uint lpcwBuffer, [MarshalAs(UnmanagedType.LPWStr)]out string pwzName);
		
		[PreserveSig()]
		int GetVersion(out uint pdwVersionHi, out uint pdwVersionLow);

		[PreserveSig()]
		int IsEqual([MarshalAs(UnmanagedType.Interface)]IAssemblyName pName, uint dwCmpFlags);

		[PreserveSig()]
		int Clone([MarshalAs(UnmanagedType.Interface)]out IAssemblyName pName);
	}
	
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), GuidAttribute("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
	internal interface IAssemblyCache
	{
		[PreserveSig()]
		int UninstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName, /* in const FUSION_INSTALL_REFERENCE * */ IntPtr pvReserved, out uint pulDisposition);

		[PreserveSig()]
		int QueryAssemblyInfo(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName, /* in ASSEMBLY_INFO * */ IntPtr pAsmInfo);
		
		[PreserveSig()]
		int CreateAssemblyCacheItem(uint dwFlags, IntPtr pvReserved, out /* IAssemblyCacheItem * */ IntPtr ppAsmItem, [MarshalAs(UnmanagedType.LPWStr)]string pszAssemblyName);

		[PreserveSig()]
		int CreateAssemblyScavenger(out Object ppAsmScavenger);

		[PreserveSig()]
		int InstallAssembly(uint dwFlags, [MarshalAs(UnmanagedType.LPWStr)]string pszManifestFilePath, /* in const FUSION_INSTALL_REFERENCE * */ IntPtr pvReserved);
	}
	
	[StructLayout(LayoutKind.Sequential)]
	internal struct ASSEMBLY_INFO
	{
		public uint cbAssemblyInfo;             // size of this structure for future expansion
		public uint dwAssemblyFlags;
		public ulong uliAssemblySizeInKB;
		[MarshalAs(UnmanagedType.LPWStr)]public string pszCurrentAssemblyPathBuf;
		public uint cchBuf;             // size of path buf.
	}
	
	internal struct FUSION_INSTALL_REFERENCE
	{
		public uint cbSize;
		public uint dwFlags;
		public Guid guidScheme;
		[MarshalAs(UnmanagedType.LPWStr)]public string szIdentifier;
		[MarshalAs(UnmanagedType.LPWStr)]public string szNonCannonicalData;
	}
	
	[ComImport()]
	[Guid("56B1A988-7C0C-4AA2-8639-C3EB5A90226F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInstallReferenceEnum
	{
		[PreserveSig()]
		int GetNextInstallReferenceItem([MarshalAs(UnmanagedType.Interface)]out IInstallReferenceItem ppRefItem, int dwFlags, IntPtr pvReserved);
	}

	[ComImport()]
	[Guid("582DAC66-E678-449f-ABA6-6FAAEC8A9394")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IInstallReferenceItem
	{
		[PreserveSig()]
		int GetReference(out IntPtr ppRefData, uint dwFlags, IntPtr pvReserved);
	}

	[ComImport]
	[GuidAttribute("00020406-0000-0000-C000-000000000046")] 
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(false)]
	internal interface UCOMICreateITypeLib
	{
		/// <summary>
		/// Stub slots keep SaveAllChanges at its vtable position; they declare no parameters, so
		/// only SaveAllChanges may be called.
		/// </summary>
		void CreateTypeInfo(); // stub
		void SetName(); // stub
		void SetVersion(); // stub
		void SetGuid(); // stub
		void SetDocString(); // stub
		void SetHelpFileName(); // stub
		void SetHelpContext(); // stub
		void SetLcid(); // stub
		void SetLibFlags(); // stub
		void SaveAllChanges();
	}
	#endregion
}
