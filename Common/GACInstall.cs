using System;
using System.Runtime.InteropServices;
using PelteLor;

/// <summary>
/// The global assembly cache through fusion's IAssemblyCache (interop in 005 Fusion.cs). The
/// install reference names the file the assembly was installed from, so a later uninstall with
/// the same identifier drops only that reference.
/// </summary>
internal static class GACInstall
{
	private static readonly Guid FUSION_REFCOUNT_FILEPATH_GUID = new Guid("b02f9d65-fb77-4f7a-afa5-b391309f11c9");
	private const uint IASSEMBLYCACHE_INSTALL_FLAG_REFRESH = 1;

	[DllImport("fusion.dll")]
	private static extern int CreateAssemblyCache(out IAssemblyCache ppAsmCache, uint dwReserved);

	private static IAssemblyCache GetCache()
	{
		IAssemblyCache cache;
		Marshal.ThrowExceptionForHR(CreateAssemblyCache(out cache, 0));
		return cache;
	}

	public static bool IsInstalled(string assemblyName)
	{
		ASSEMBLY_INFO info = new ASSEMBLY_INFO();
		info.cbAssemblyInfo = (uint)Marshal.SizeOf(typeof(ASSEMBLY_INFO));
		IntPtr pInfo = Marshal.AllocHGlobal((int)info.cbAssemblyInfo);
		try
		{
			Marshal.StructureToPtr(info, pInfo, false);
			return GetCache().QueryAssemblyInfo(0, assemblyName, pInfo) == 0;
		}
		finally
		{
			Marshal.FreeHGlobal(pInfo);
		}
	}

	public static void AddAssemblyToCache(string assemblyPath, string identifier)
	{
		IntPtr pRef = AllocReference(identifier);
		try
		{
			Marshal.ThrowExceptionForHR(GetCache().InstallAssembly(IASSEMBLYCACHE_INSTALL_FLAG_REFRESH, assemblyPath, pRef));
		}
		finally
		{
			Marshal.FreeHGlobal(pRef);
		}
	}

	public static void RemoveAssemblyFromCache(string assemblyName, string identifier)
	{
		IntPtr pRef = AllocReference(identifier);
		try
		{
			uint disposition;
			Marshal.ThrowExceptionForHR(GetCache().UninstallAssembly(0, assemblyName, pRef, out disposition));
		}
		finally
		{
			Marshal.FreeHGlobal(pRef);
		}
	}

	private static IntPtr AllocReference(string identifier)
	{
		FUSION_INSTALL_REFERENCE reference = new FUSION_INSTALL_REFERENCE();
		reference.cbSize = (uint)Marshal.SizeOf(typeof(FUSION_INSTALL_REFERENCE));
		reference.guidScheme = FUSION_REFCOUNT_FILEPATH_GUID;
		reference.szIdentifier = identifier;
		IntPtr pRef = Marshal.AllocHGlobal((int)reference.cbSize);
		Marshal.StructureToPtr(reference, pRef, false);
		return pRef;
	}
}
