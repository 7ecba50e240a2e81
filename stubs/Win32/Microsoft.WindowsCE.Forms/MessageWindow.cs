// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow of the .NET Compact Framework. There is no
// window to post to (the panel's watchdog process): each message posted is recorded, in the file
// named by TOUCH2_MESSAGE_LOG or else on the standard error. The watchdog restarts this program on
// the force message (WM_USER + 1) and reboots the panel on the reboot message (WM_USER + 2), both
// of which end it: the stand-in ends it there.
using System;
using System.IO;

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
        private const int m_csdwWatchDogForce = 0x0401;
        private const int m_csdwRebootDevice = 0x0402;

        /// <summary>
        /// What the watchdog does on the force and reboot messages: it ends this program. A test
        /// that runs the program inside its own process sets its own.
        /// </summary>
        public static Action dlgRestart = delegate { Environment.Exit(0); };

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
            if ((m.Msg == m_csdwWatchDogForce) || (m.Msg == m_csdwRebootDevice))
            {
                dlgRestart();
            }
        }
    }
}
