using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// The OLE drop target (not the one of Windows Forms). No method is called, so none is declared.
	/// </summary>
	[ComImport, Guid("00000122-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDropTarget
	{
	}
}
