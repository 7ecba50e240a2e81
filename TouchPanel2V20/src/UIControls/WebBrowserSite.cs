/*
 * Managed host site for the embedded browser, implementing IOleClientSite and IDocHostUIHandler.
 * Most members do nothing and return S_OK. The behaviour comes from a few of them: ShowContextMenu
 * suppresses the browser's menu, GetHostInfo marks the host as a dialog, TranslateAccelerator
 * swallows chosen keys, and TranslateUrl replaces the DNS error page with about:blank.
 * TranslateUrl is virtual so that derived sites can choose their own redirect target.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.UIControls.ComInterfaces;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	internal class WebBrowserSite : IDocHostUIHandler, IOleClientSite
	{
		#region Private members
		/// <summary>
		/// Win32 message and virtual-key codes, compared with MSG.message and MSG.wParam in
		/// TranslateAccelerator.
		/// </summary>
		private const int WM_KEYDOWN = 256;
		private const int VK_TAB = 9;
		private const int VK_BACKSPACE = 8;
		#endregion

		public WebBrowserSite()
		{
		}

		#region IOleClientSite
		public int SaveObject()
		{
			return COM_constants.S_OK;
		}

		public int GetMoniker(uint dwAssign, uint dwWhichMoniker, out UCOMIMoniker ppmk)
		{
			ppmk = null;
			return COM_constants.S_OK;
		}

		public int GetContainer(out IOleContainer ppContainer)
		{
			ppContainer = null;
			return COM_constants.S_OK;
		}

		public int ShowObject()
		{
			return COM_constants.S_OK;
		}

		public int OnShowWindow(bool fShow)
		{
			return COM_constants.S_OK;
		}

		public int RequestNewObjectLayout()
		{
			return COM_constants.S_OK;
		}
		#endregion

		#region IDocHostUIHandler
		/// <summary>
		/// Returning S_OK tells the browser the host showed the menu, so no context menu appears.
		/// </summary>
		public int ShowContextMenu(uint dwID, ref POINT ppt, object pcmdtReserved, object pdispReserved)
		{
			return COM_constants.S_OK;
		}

		public void GetHostInfo(ref DOCHOSTUIINFO pInfo)
		{
			// Only dwFlags is written; the other fields keep what the caller passed.
			pInfo.dwFlags = DOCHOSTUIFLAG.DIALOG;
		}

		public void ShowUI(uint dwID, object pActiveObject, object pCommandTarget, object pFrame, object pDoc)
		{
		}

		public void HideUI()
		{
		}

		public void UpdateUI()
		{
		}

		public void EnableModeless(bool fEnable)
		{
		}

		public void OnDocWindowActivate(bool fActivate)
		{
		}

		public void OnFrameWindowActivate(bool fActivate)
		{
		}

		public void ResizeBorder(ref RECT prcBorder, object pUIWindow, bool fRameWindow)
		{
		}

		/// <summary>
		/// Consumes Tab, Backspace and Ctrl+F, N, O and P on key-down. For example, Ctrl+P has
		/// wParam equal to Keys.P and returns S_OK, so the browser does not act on it; every other
		/// message returns S_FALSE.
		/// </summary>
		public int TranslateAccelerator(ref MSG lpMsg, ref Guid pguidCmdGroup, uint nCmdID)
		{
			if (lpMsg.message == WM_KEYDOWN)
			{
				if ((int) lpMsg.wParam == VK_TAB)
				{
					return COM_constants.S_OK;
				}
				if ((int) lpMsg.wParam == VK_BACKSPACE)
				{
					return COM_constants.S_OK;
				}
				// Ctrl state is read from Control.ModifierKeys when the call is made, not from the
				// message.
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					if ((int) lpMsg.wParam == (int) Keys.F)
					{
						return COM_constants.S_OK;
					}
					if ((int) lpMsg.wParam == (int) Keys.N)
					{
						return COM_constants.S_OK;
					}
					if ((int) lpMsg.wParam == (int) Keys.O)
					{
						return COM_constants.S_OK;
					}
					if ((int) lpMsg.wParam == (int) Keys.P)
					{
						return COM_constants.S_OK;
					}
				}
			}
			return COM_constants.S_FALSE;
		}

		public void GetOptionKeyPath(ref string pchKey, uint dw)
		{
		}

		public int GetDropTarget(ComInterfaces.IDropTarget pDropTarget, out ComInterfaces.IDropTarget ppDropTarget)
		{
			ppDropTarget = null;
			// Offers no replacement drop target.
			return COM_constants.S_FALSE;
		}

		public int GetExternal(out object ppDispatch)
		{
			ppDispatch = null;
			return COM_constants.S_OK;
		}

		public virtual int TranslateUrl(uint dwTranslate, string pchURLIn, out string ppchURLOut)
		{
			if (pchURLIn == "res://ieframe.dll/dnserrordiagoff_webOC.htm")
			{
				ppchURLOut = "about:blank";
			}
			else
			{
				// Any other URL is passed through unchanged.
				ppchURLOut = pchURLIn;
			}
			return COM_constants.S_OK;
		}

		public int FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
		{
			// Offers no replacement data object.
			ppDORet = null;
			return COM_constants.S_FALSE;
		}
		#endregion
	}
}
