// Stands in for the shell's progress dialog (the COM class CLSID_ProgressDialog of shell32.dll),
// which cannot be created under Mono: a small form with the title, three text lines, a progress
// bar and a Cancel button, shown from StartProgressDialog to StopProgressDialog.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls.ComInterfaces
{
	/// <summary>
	/// Progress window behind IShellProgressDialog; HasUserCancelled tells whether Cancel was
	/// clicked since the start.
	/// </summary>
	public class ShellProgressDialog : Form, IShellProgressDialog, IOleWindow
	{
		private Label[] m_aclLines = new Label[3];
		private ProgressBar m_clProgressBar = new ProgressBar();
		private Button m_clCancel = new Button();
		private bool m_boCancelled;

		public ShellProgressDialog()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			for (int i = 0; i < m_aclLines.Length; i++)
			{
				m_aclLines[i] = new Label();
				m_aclLines[i].SetBounds(10, 10 + i * 20, 340, 18);
				Controls.Add(m_aclLines[i]);
			}
			m_clProgressBar.SetBounds(10, 72, 340, 18);
			m_clCancel.SetBounds(275, 98, 75, 23);
			m_clCancel.Text = "Cancel";
			m_clCancel.Click += new EventHandler(OnCancel);
			Controls.Add(m_clProgressBar);
			Controls.Add(m_clCancel);
		}

		/// <summary>
		/// Shows the window above the owner window hwndParent. It is sized here, as the caption bar
		/// comes with the first title. The flags ask for what the form never has (time estimate,
		/// minimize box).
		/// </summary>
		public void StartProgressDialog(IntPtr hwndParent, object punkEnableModless, ShellPropDialogFlags dwFlags, IntPtr pvReserved)
		{
			m_boCancelled = false;
			ClientSize = new Size(360, 130);
			Show(Control.FromHandle(hwndParent));
		}

		public void StopProgressDialog()
		{
			Close();
		}

		public void SetTitle(string pwzTitle)
		{
			Text = pwzTitle;
		}

		/// <summary>
		/// The animation (an AVI resource of hInstAnimation) is not shown.
		/// </summary>
		public void SetAnimation(IntPtr hInstAnimation, uint idAnimation)
		{
		}

		public bool HasUserCancelled()
		{
			return m_boCancelled;
		}

		public void SetProgress(uint dwCompleted, uint dwTotal)
		{
			m_clProgressBar.Maximum = (int)dwTotal;
			m_clProgressBar.Value = (int)Math.Min(dwCompleted, dwTotal);
		}

		public void SetProgress64(ulong ullCompleted, ulong ullTotal)
		{
			SetProgress((uint)ullCompleted, (uint)ullTotal);
		}

		/// <summary>
		/// Sets text line dwLineNum (1 to 3); a compacted line ends in an ellipsis where it is cut.
		/// </summary>
		public void SetLine(uint dwLineNum, string pwzString, bool fCompactPath, IntPtr pvReserved)
		{
			m_aclLines[dwLineNum - 1].AutoEllipsis = fCompactPath;
			m_aclLines[dwLineNum - 1].Text = pwzString;
		}

		public void GetWindow(ref IntPtr phwnd)
		{
			phwnd = Handle;
		}

		private void OnCancel(object sender, EventArgs e)
		{
			m_boCancelled = true;
		}
	}
}
