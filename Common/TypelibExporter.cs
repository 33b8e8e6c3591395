using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using PelteLor;

/// <summary>
/// Exports an assembly's type library next to it (TLBName, the .tlb path) and saves it, as regasm
/// /tlb does. Referenced assemblies are exported the same way when the converter asks for them.
/// </summary>
internal class TypelibExporter : ITypeLibExporterNotifySink
{
	private string tlbName;

	public string TLBName
	{
		get { return tlbName; }
	}

	public ITypeLib ExportAssembly(Assembly assembly)
	{
		tlbName = Path.ChangeExtension(assembly.Location, ".tlb");
		object typeLib = new TypeLibConverter().ConvertAssemblyToTypeLib(assembly, tlbName, TypeLibExporterFlags.None, this);
		((UCOMICreateITypeLib)typeLib).SaveAllChanges();
		return (ITypeLib)typeLib;
	}

	void ITypeLibExporterNotifySink.ReportEvent(ExporterEventKind eventKind, int eventCode, string eventMsg)
	{
	}

	object ITypeLibExporterNotifySink.ResolveRef(Assembly assembly)
	{
		return new TypelibExporter().ExportAssembly(assembly);
	}
}
