// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow of the .NET Compact Framework. There is no
// window to post to (the panel's watchdog process): each message posted is recorded, in the file
// named by TOUCH2_MESSAGE_LOG or else on the standard error. The watchdog reboots the panel on the
// reboot message (WM_USER + 2), which ends this program: the stand-in ends it there.
using System;
using System.IO;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
        private const int m_csdwRebootDevice = 0x0402;

        public static void PostMessage(ref Message m)
        {
            string strLine = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss ") + "PostMessage hwnd " + m.HWnd + " msg 0x" + m.Msg.ToString("X4") + " wparam " + m.WParam + " lparam " + m.LParam;
            string strLogFile = Environment.GetEnvironmentVariable("TOUCH2_MESSAGE_LOG");
            if (strLogFile != null)
            {
                File.AppendAllText(strLogFile, strLine + "\n");
            }
            else
            {
                Console.Error.WriteLine(strLine);
            }
            if (m.Msg == m_csdwRebootDevice)
            {
                Environment.Exit(0);
            }
        }
    }
}
