/*
 * Declares the interop types that let managed code act as the browser control's host. Sequential
 * structs mirror the native POINT, RECT, MSG and DOCHOSTUIINFO layouts, DOCHOSTUIFLAG holds the
 * host flag bits, and COM_constants holds the HRESULT values the handlers return.
 * IDocHostUIHandler and IOleClientSite carry their interface IDs. Their member order must match
 * the native vtable order, so members must not be reordered or inserted.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// Field order and types fix the memory layout passed to and from native code, so they must
	/// stay as declared.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT 
	{
		public int x;
		public int y;
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct RECT 
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct MSG 
	{
		public int hwnd;
		public int message;
		public int wParam;
		public int lParam;
		public int time;
		public POINT pt;
	};

	/// <summary>
	/// Each value is a distinct power of two, so flags combine with bitwise OR.
	/// </summary>
	[Flags]
	public enum DOCHOSTUIFLAG 
	{
		DIALOG                      = 1,
		DISABLE_HELP_MENU           = 2,
		NO3DBORDER                  = 4,
		SCROLL_NO                   = 8,
		DISABLE_SCRIPT_INACTIVE     = 16,
		OPENNEWWIN                  = 32,
		DISABLE_OFFSCREEN           = 64,
		FLAT_SCROLLBAR              = 128,
		DIV_BLOCKDEFAULT            = 256,
		ACTIVATE_CLIENTHIT_ONLY     = 512
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct DOCHOSTUIINFO 
	{
		/// <summary>
		/// Size of the structure in bytes, filled by the caller.
		/// </summary>
		public uint cbSize;
		public DOCHOSTUIFLAG dwFlags;
		public uint dwDoubleClick;
		public uint dwReserved1;
		public uint dwReserved2;
	};

	public class COM_constants
	{
		public const int S_OK = 0;
		/// <summary>
		/// A success code distinct from S_OK, which handlers use to say they did not handle a
		/// request.
		/// </summary>
		public const int S_FALSE = 1;
		public const int E_FAIL = -2147467259;
		public const int E_NOTIMPL = -2147467263;
	}

	[
  Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IDocHostUIHandler 
	{
		/// <summary>
		/// PreserveSig passes the returned int straight back as the HRESULT, so implementations can
		/// return S_FALSE instead of throwing.
		/// </summary>
		[PreserveSig]
		int ShowContextMenu(
			uint dwID,
			ref POINT ppt,
			[MarshalAs(UnmanagedType.IUnknown)]
			object pcmdtReserved,
			[MarshalAs(UnmanagedType.IDispatch)]
			object pdispReserved);
		/// <summary>
		/// Without PreserveSig, a normal return reports S_OK and a thrown exception becomes a
		/// failure HRESULT.
		/// </summary>
		void GetHostInfo(
			ref DOCHOSTUIINFO pInfo);
		void ShowUI(
			uint dwID,
			[MarshalAs(UnmanagedType.Interface)]
			object pActiveObject,
			[MarshalAs(UnmanagedType.Interface)]
			object pCommandTarget,
			[MarshalAs(UnmanagedType.Interface)]
			object pFrame,
			[MarshalAs(UnmanagedType.Interface)]
			object pDoc);
		void HideUI();
		void UpdateUI();
		void EnableModeless(
			bool fEnable);
		void OnDocWindowActivate(
			bool fActivate);
		void OnFrameWindowActivate(
			bool fActivate);
		void ResizeBorder(
			ref RECT prcBorder,
			[MarshalAs(UnmanagedType.Interface)]
			object pUIWindow,
			bool fRameWindow);
		/// <summary>
		/// S_OK tells the browser the key was handled; S_FALSE lets the browser process it.
		/// </summary>
		[PreserveSig]
		int TranslateAccelerator(
			ref MSG lpMsg,
			ref Guid pguidCmdGroup,
			uint nCmdID);
		void GetOptionKeyPath(ref string pchKey, uint dw);
		[PreserveSig]
		int GetDropTarget(
			[MarshalAs(UnmanagedType.Interface)]
			IDropTarget pDropTarget,
			out IDropTarget ppDropTarget);
		[PreserveSig]
		int GetExternal(
			[MarshalAs(UnmanagedType.IDispatch)]
			out object ppDispatch);
		[PreserveSig]
		int TranslateUrl(
			uint dwTranslate,
			[MarshalAs(UnmanagedType.LPWStr)]
			string pchURLIn,
			[MarshalAs(UnmanagedType.LPWStr)]
			out string ppchURLOut);
		[PreserveSig]
		int FilterDataObject(
			IDataObject pDO,
			out IDataObject ppDORet);
	}

	/// <summary>
	/// ComImport with the standard IOleClientSite interface ID, so the runtime treats it as that
	/// native interface.
	/// </summary>
	[ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOleClientSite 
	{
		[PreserveSig]
		int SaveObject();
		
		[PreserveSig]
		int GetMoniker(uint dwAssign, uint dwWhichMoniker,
			out UCOMIMoniker ppmk);
		
		[PreserveSig]
		int GetContainer(out IOleContainer ppContainer);
	
		[PreserveSig]
		int ShowObject();
		
		[PreserveSig]
		int OnShowWindow(bool fShow);
		
		[PreserveSig]
		int RequestNewObjectLayout();
	}
}
