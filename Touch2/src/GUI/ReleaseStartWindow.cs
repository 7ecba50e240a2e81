using System.Drawing;
using System.Windows.Forms;

using FileHandling.Logging;

namespace GUI
{
    /// <summary>
    /// The window shown while the application starts: the start-up log, with a blinking mark
    /// while it works. It is made on the main thread and written from the start-up thread, so
    /// its methods pass themselves to the window's thread.
    /// </summary>
    public class ReleaseStartWindow : Form
    {
        private delegate void LogTextDelegate(string strText, bool boNewLine);

        private FileLoggerTxt m_clLogFile;
        private Label m_clLogLabel;
        private Label m_clBlinkLabel;
        private string m_strLines = "";
        private string m_strCurrentLine = "";

        public ReleaseStartWindow(FileLoggerTxt clLogFile)
        {
            m_clLogFile = clLogFile;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.Bounds;
            BackColor = Color.Black;
            m_clBlinkLabel = new Label();
            m_clBlinkLabel.Bounds = new Rectangle(Width - 32, 8, 24, 24);
            m_clBlinkLabel.BackColor = Color.White;
            m_clLogLabel = new Label();
            m_clLogLabel.Bounds = new Rectangle(8, 8, Width - 48, Height - 16);
            m_clLogLabel.ForeColor = Color.White;
            m_clLogLabel.TextAlign = ContentAlignment.BottomLeft;
            Controls.Add(m_clBlinkLabel);
            Controls.Add(m_clLogLabel);
            // The handle must exist before the other threads pass calls to the window.
            CreateHandle();
        }

        /// <summary>
        /// strText replaces the unfinished line; with boNewLine it is added to it and the line is
        /// finished and written to the log file.
        /// </summary>
        public void LogText(string strText, bool boNewLine)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new LogTextDelegate(LogText), strText, boNewLine);
                return;
            }
            if (boNewLine)
            {
                m_strLines += m_strCurrentLine + strText + "\r\n";
                m_clLogFile.WriteLine(m_strCurrentLine + strText, LogCategory.Info);
                m_strCurrentLine = "";
            }
            else
            {
                m_strCurrentLine = strText;
            }
            m_clLogLabel.Text = m_strLines + m_strCurrentLine;
        }

        public void Blink()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Blink));
                return;
            }
            m_clBlinkLabel.Visible = !m_clBlinkLabel.Visible;
        }

        public new void Hide()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Hide));
                return;
            }
            base.Hide();
        }
    }
}
