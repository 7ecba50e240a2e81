using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// The page shown when the application could not start with its configuration, so that the
    /// panel can be commissioned again through the FTP server. It needs nothing of the
    /// configuration; it shows the progress of the remote commissioning.
    /// </summary>
    public class PageCommissioningStartup : Form
    {
        private Label m_clLabel;
        private ProgressBar m_clProgressBar;

        public PageCommissioningStartup()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.Bounds;
            BackColor = Color.Black;
            Text = "Commissioning";
            m_clLabel = new Label();
            m_clLabel.Bounds = new Rectangle(16, Height / 2 - 64, Width - 32, 48);
            m_clLabel.ForeColor = Color.White;
            m_clLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_clProgressBar = new ProgressBar();
            m_clProgressBar.Bounds = new Rectangle(16, Height / 2, Width - 32, 32);
            Controls.Add(m_clLabel);
            Controls.Add(m_clProgressBar);
            CommissioningInProgress(false);
            // The handle must exist before the other threads pass calls to the page.
            CreateHandle();
        }

        public void CommissioningInProgress(bool boInProgress)
        {
            m_clProgressBar.Visible = boInProgress;
            m_clLabel.Text = boInProgress ? "Commissioning..." : "The panel has no valid configuration. Please commission it with the ETS plug-in.";
        }

        public void SetProgress(string strCaption, byte bProgress)
        {
            m_clLabel.Text = strCaption;
            m_clProgressBar.Value = bProgress;
        }
    }
}
