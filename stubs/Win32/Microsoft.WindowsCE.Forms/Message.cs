// Stand-in for Microsoft.WindowsCE.Forms.Message of the .NET Compact Framework: a window message.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd { get; set; }
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
        public IntPtr LParam { get; set; }

        public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            Message stMessage = new Message();
            stMessage.HWnd = hWnd;
            stMessage.Msg = msg;
            stMessage.WParam = wparam;
            stMessage.LParam = lparam;
            return stMessage;
        }
    }
}
