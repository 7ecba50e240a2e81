using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// The embedded object's side of OLE embedding. Only SetClientSite, the first method of the
	/// native vtable, is declared.
	/// </summary>
	[ComImport, Guid("00000112-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOleObject
	{
		void SetClientSite(IOleClientSite pClientSite);
	}
}
