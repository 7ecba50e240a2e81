using System;
using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// Gives the window handle of an object. Only GetWindow, the first method of the native vtable,
	/// is declared.
	/// </summary>
	[ComImport, Guid("00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOleWindow
	{
		void GetWindow(ref IntPtr phwnd);
	}
}
