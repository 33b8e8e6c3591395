using System.Runtime.InteropServices;

namespace ObroVik.OL
{
	/// <summary>
	/// The Outlook _Inspector interface, with the one member the library reads.
	/// </summary>
	[ComImport, Guid(GuidConsts.OlInspectorID), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IOlInspector
	{
		[DispId(8448)]
		object CommandBars { get; }
	}
}
