using System;
using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// The shell's progress dialog interface (IProgressDialog). Method order must match the native
	/// vtable: SetProgress64 keeps SetLine in its place, and the unused SetCancelMsg and Timer that
	/// follow are left out. Its coclass ShellProgressDialog cannot be created under Mono; a managed
	/// stand-in of that name is declared in stubs/Win32/Shell/ShellProgressDialog.cs.
	/// </summary>
	[ComImport, Guid("EBBC7C04-315E-11D2-B62F-006097DF5BD4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IShellProgressDialog
	{
		void StartProgressDialog(IntPtr hwndParent,
			[MarshalAs(UnmanagedType.IUnknown)]
			object punkEnableModless,
			ShellPropDialogFlags dwFlags,
			IntPtr pvReserved);

		void StopProgressDialog();

		void SetTitle([MarshalAs(UnmanagedType.LPWStr)] string pwzTitle);

		void SetAnimation(IntPtr hInstAnimation, uint idAnimation);

		[PreserveSig]
		[return: MarshalAs(UnmanagedType.Bool)]
		bool HasUserCancelled();

		void SetProgress(uint dwCompleted, uint dwTotal);

		void SetProgress64(ulong ullCompleted, ulong ullTotal);

		void SetLine(uint dwLineNum,
			[MarshalAs(UnmanagedType.LPWStr)]
			string pwzString,
			[MarshalAs(UnmanagedType.Bool)]
			bool fCompactPath,
			IntPtr pvReserved);
	}
}
