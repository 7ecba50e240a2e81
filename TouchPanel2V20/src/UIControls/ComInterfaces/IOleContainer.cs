using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// The container of an embedded object. No method is called, so none is declared.
	/// </summary>
	[ComImport, Guid("0000011B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOleContainer
	{
	}
}
