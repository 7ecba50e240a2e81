using System;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// Flags of IShellProgressDialog.StartProgressDialog (PROGDLG_*); combine with |.
	/// </summary>
	[Flags]
	public enum ShellPropDialogFlags : uint
	{
		PROGDLG_NOTIME		= 4,
		PROGDLG_NOMINIMIZE	= 8
	}
}
