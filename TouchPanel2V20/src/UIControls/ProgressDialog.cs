using System;
using System.Runtime.InteropServices;

using Ixlavik.TouchPanel2V20.UIControls.ComInterfaces;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// This class displays an animated Windows Explorer-like waiting dialog with
	/// optional information text line.
	/// </summary>
	public class ProgressDialog : IProgressNotify, IDisposable
	{
		#region	Constructor and Destructor
		
		/// <summary>
		/// The class constructor.
		/// </summary>
		public ProgressDialog()
		{
			// create the shell progress dialog object...
			m_clShellProgressDialog = new ShellProgressDialog();

			// other initializations
			m_boDisposed = false;
			// Zero means shell32 is not loaded yet; it is loaded on the first animation other than
			// None and freed in Dispose.
			m_hInstShell32 = (IntPtr)0;
			m_enAnimation = ProgressAnimation.None;
		}
		
		/// <summary>
		/// The class destructor.
		/// </summary>
		~ProgressDialog()
		{
			// emergency clean-up...
			if (!m_boDisposed)
				Dispose();
		}

		#endregion
		
		#region Interface IProgressNotify
		
		/// <summary>
		/// Start displaying a progress dialog window.
		/// </summary>
		/// <param name="clOwner">The owner Windows Forms control whose handle
		/// will be used for the progress dialog.</param> 
		public void Start(System.Windows.Forms.Control clOwner)
		{
			// After Dispose the field is null, so every call becomes a no-op.
			if (m_clShellProgressDialog != null)
			{
				((IShellProgressDialog)m_clShellProgressDialog).StartProgressDialog(clOwner.Handle, null,
					ShellPropDialogFlags.PROGDLG_NOTIME | ShellPropDialogFlags.PROGDLG_NOMINIMIZE, (IntPtr)0);
				m_clOwner = clOwner;
				if (m_clOwner != null)
				{
					// The owner stays disabled until Stop re-enables it.
					m_clOwner.Enabled = false;
				}
				// Covers ShowImmediately being set before Start.
				if (m_boShowImmediately)
				{
					ShowDialog();
				}
			}
		}

		/// <summary>
		/// Stop displaying the progress dialog.
		/// </summary>
		public void Stop()
		{
			if (m_clShellProgressDialog != null)
			{
				if (m_clOwner != null)
				{
					m_clOwner.Enabled = true;
				}
				((IShellProgressDialog)m_clShellProgressDialog).StopProgressDialog();
			}
		}
		
		/// <summary>
		/// Sets or gets the progress animation style.
		/// </summary>
		public ProgressAnimation Animation
		{
			set 
			{
				m_enAnimation = value;
				if (m_clShellProgressDialog != null)
				{
					if (m_enAnimation == ProgressAnimation.None)
					{
						((IShellProgressDialog)m_clShellProgressDialog).SetAnimation((IntPtr)0, 0);
					}
					else
					{
						if (m_hInstShell32 == (IntPtr)0)
						{
							// Loaded as a data file without resolving references, since only its
							// resources are needed for the animation.
							m_hInstShell32 = LoadLibraryEx("shell32.dll", (IntPtr)0,
								LoadLibraryExFlags.LoadLibraryAsDatafile | 
								LoadLibraryExFlags.DontResolveDllReferences);
						}
						((IShellProgressDialog)m_clShellProgressDialog).SetAnimation(m_hInstShell32, (uint)m_enAnimation);
					}
				}
			}
			get { return m_enAnimation; }
		}

		/// <summary>
		/// Sets or gets the dialog window title.
		/// </summary>
		public string Title
		{
			set
			{ 
				m_strTitle = value;
				if (m_clShellProgressDialog != null)
				{
					((IShellProgressDialog)m_clShellProgressDialog).SetTitle(m_strTitle);
				}
			}
			get { return m_strTitle; }
		}
		
		
		/// <summary>
		/// Sets or gets the flag whether the dialog should be shown immediately on the screen.
		/// </summary>
		public bool ShowImmediately
		{
			set 
			{
				m_boShowImmediately = value;
				// Setting true shows the window right away; failures are swallowed in ShowDialog.
				if (value && m_clShellProgressDialog != null)
				{
					ShowDialog();
				}
			}
			get { return m_boShowImmediately; }
		}

		/// <summary>
		/// Set the progress completion percentage.
		/// </summary>
		/// <param name="sdwCurrent">The current progress value.</param>
		/// <param name="sdwTotal">Value that represents 100% completion.</param>
		public void SetProgress(Int32 sdwCurrent, Int32 sdwTotal)
		{
			if (m_clShellProgressDialog != null)
			{
				((IShellProgressDialog)m_clShellProgressDialog).SetProgress((uint)sdwCurrent, (uint)sdwTotal);
			}
			// Pumps pending messages so the dialog repaints and a Cancel click registers; other UI
			// events of the application can run inside this call.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Sets or gets the progress dialog text line.
		/// </summary>
		/// <param name="strText">The new line of text to display.</param>
		public void SetText(string strText)
		{
			if (m_clShellProgressDialog != null)
			{
				((IShellProgressDialog)m_clShellProgressDialog).SetLine(2, strText, true, (IntPtr)0);
			}
		}
		
		/// <summary>
		/// Gets the flag whether the user has clicked the Cancel button.
		/// </summary>
		/// <returns>True is the user has clicked Cancel, false otherwise.</returns>
		public bool HasUserCancelled
		{
			// Reports false once the dialog has been disposed.
			get { return m_clShellProgressDialog == null ? false : ((IShellProgressDialog)m_clShellProgressDialog).HasUserCancelled(); }
		}

		#endregion
		
		/// <summary>
		/// Clean-up resources.
		/// </summary>
		public void Dispose()
		{
			if (!m_boDisposed)
			{
				// Stop runs first so the owner is enabled again before the COM object is released.
				Stop();
				if (m_clShellProgressDialog != null)
				{
					if (Marshal.IsComObject(m_clShellProgressDialog))
						Marshal.ReleaseComObject(m_clShellProgressDialog);
					m_clShellProgressDialog = null;
				}
				if (m_hInstShell32 != (IntPtr)0)
				{
					FreeLibrary(m_hInstShell32);
					m_hInstShell32 = (IntPtr)0;
				}
				m_boDisposed = true;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Makes the dialog window visible on the screen.
		/// </summary>
		private void ShowDialog()
		{
			// issue: do not call AnimatePropDlg after calling StartProgressDialog!

			// another issue: after calling StartProgressDialog, ShowWindow shows the window
			// with a random left position. Just calling AnimatePropDlg is not enough, so
			// we need to find the window handle and manually call ShowWindow.

			// there might be another issue with this approach. At least on Windows 98, the
			// COM object returns a pointer to window that already has WS_VISIBLE style, so
			// the following statements do not cause it to be shown.

			try
			{
				// Showing is best effort; a failed cast or GetWindow call is swallowed by the
				// catch below.
				IOleWindow oleWindow = (IOleWindow)m_clShellProgressDialog;
				IntPtr hwnd = (System.IntPtr)0;
				oleWindow.GetWindow(ref hwnd);
				if (hwnd != System.IntPtr.Zero)
				{
					ShowWindow(hwnd, SW_SHOW);
				}
			}
			catch (Exception ) {}
		}
		
		#region Win32 APIs and Structures, etc
		
		/// <summary>
		/// Win32 show command for ShowWindow.
		/// </summary>
		const int SW_SHOW = 5;
		
		[Flags]
		enum LoadLibraryExFlags : uint
		{
			DontResolveDllReferences = 1,
			LoadLibraryAsDatafile = 2,
			LoadWithAlteredSearchPath = 8,
			LoadIgnoreCodeAuthzLevel = 16
		};
		
		#endregion
		
		[DllImport("kernel32.dll", SetLastError=true, CharSet=CharSet.Auto)] 
		private static extern IntPtr LoadLibraryEx([MarshalAs(UnmanagedType.LPTStr)] string lpFileName, IntPtr hFile, LoadLibraryExFlags dwFlags);
		
		[DllImport("kernel32.dll", SetLastError=true)]
		private static extern void FreeLibrary(IntPtr hInst);
		
		[DllImport("user32.dll")]
		private static extern void ShowWindow(IntPtr hwnd, int nCmdShow);
		
		private ShellProgressDialog	m_clShellProgressDialog;
		private System.Windows.Forms.Control m_clOwner;
		private bool m_boDisposed;
		private IntPtr	m_hInstShell32;
		private ProgressAnimation	m_enAnimation;
		private string m_strTitle;
		private bool m_boShowImmediately;
	}
}
