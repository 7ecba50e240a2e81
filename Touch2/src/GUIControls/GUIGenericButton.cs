/*
 * Draws a button from one of three bitmaps and times its pushes. OnPaint picks the locked bitmap
 * when the control is disabled, else the pushed one while m_boPushed is set, else the released
 * one, and centres the symbol and caption over it. A mouse down starts a one-second timer. A tick
 * before release sets m_boPushedLong and raises PushedLong, and the release raises PushedShort
 * only while that flag is still clear.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
    /// <summary>
    /// A button drawn from bitmaps, with an optional symbol and a caption. A push of a second
    /// or more raises PushedLong when the second is over, a shorter one PushedShort when it is
    /// released. It takes no focus unless boCanFocus is set, so a text box keeps the focus
    /// while keys are pushed.
    /// </summary>
    public class GUIGenericButton : Control
    {
        public DialogResult enDialogResult;

        public event EventHandler PushedLong;
        public event EventHandler PushedShort;

        private Bitmap m_clBitmapReleased;
        private Bitmap m_clBitmapPushed;
        private Bitmap m_clBitmapLocked;
        private Bitmap m_clSymbol;
        private int m_sdwSymbolOffsetY;
        private string m_strCaption = "";
        /// <summary>
        /// Set from mouse down to mouse up. It selects the pushed bitmap, the push offset and the
        /// pushed caption colour in OnPaint.
        /// </summary>
        private bool m_boPushed;
        /// <summary>
        /// Set by the timer tick and cleared on each mouse down. On release it keeps PushedShort
        /// from following a PushedLong.
        /// </summary>
        private bool m_boPushedLong;
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the GUI thread between the mouse handlers,
        /// and they share the two flags without locking.
        /// </summary>
        private Timer m_clLongPushTimer;

        /// <summary>
        /// The released bitmap also serves as the locked one, so a locked button looks released.
        /// </summary>
        public GUIGenericButton(Bitmap clBitmapReleased, Bitmap clBitmapPushed, Point clLocation, bool boLocked)
            : this(clBitmapReleased, clBitmapPushed, clBitmapReleased, clLocation, boLocked)
        {
        }

        public GUIGenericButton(Bitmap clBitmapReleased, Bitmap clBitmapPushed, Bitmap clBitmapLocked, Point clLocation, bool boLocked)
        {
            m_clBitmapReleased = clBitmapReleased;
            m_clBitmapPushed = clBitmapPushed;
            m_clBitmapLocked = clBitmapLocked;
            Location = clLocation;
            // The control takes the size of the released bitmap, and OnPaint stretches whichever
            // bitmap it draws to that size.
            Size = clBitmapReleased.Size;
            // A locked button is disabled, so it draws the locked bitmap and, as a disabled
            // control, gets no mouse pushes.
            Enabled = !boLocked;
            boCanFocus = false;
            m_clLongPushTimer = new Timer();
            m_clLongPushTimer.Interval = 1000;
            m_clLongPushTimer.Tick += new EventHandler(m_clLongPushTimer_Tick);
        }

        /// <summary>
        /// With the symbol wSymbol of the image in the middle, moved by sdwSymbolOffsetY.
        /// </summary>
        public GUIGenericButton(Bitmap clBitmapReleased, Bitmap clBitmapPushed, Bitmap clBitmapLocked, Point clLocation, ushort wSymbol, int sdwSymbolOffsetY, bool boLocked)
            : this(clBitmapReleased, clBitmapPushed, clBitmapLocked, clLocation, boLocked)
        {
            m_clSymbol = GUI.GUI.clGetSymbol(wSymbol);
            m_sdwSymbolOffsetY = sdwSymbolOffsetY;
        }

        public string strCaption
        {
            get { return m_strCaption; }
            set
            {
                m_strCaption = value;
                Invalidate();
            }
        }

        public bool boCanFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        /// <summary>
        /// Left empty so the background is not erased first; OnPaint covers the whole client area
        /// with the bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap clBitmap = m_clBitmapReleased;
            int sdwOffsetY = 0;
            if (!Enabled)
            {
                clBitmap = m_clBitmapLocked;
            }
            else if (m_boPushed)
            {
                clBitmap = m_clBitmapPushed;
                sdwOffsetY = GUI.GUI.csdwFontOffsetPushedY;
            }
            e.Graphics.DrawImage(clBitmap, ClientRectangle);
            if (m_clSymbol != null)
            {
                // The symbol is centred: for a 100-pixel-wide button and a 40-pixel-wide symbol, x
                // = (100 - 40) / 2 = 30.
                e.Graphics.DrawImage(m_clSymbol, (Width - m_clSymbol.Width) / 2, (Height - m_clSymbol.Height) / 2 + m_sdwSymbolOffsetY + sdwOffsetY);
            }
            // Without a caption nothing is drawn. Otherwise the caption is centred both ways in a
            // rectangle moved down by the push offset.
            if (m_strCaption != "")
            {
                StringFormat clFormat = new StringFormat();
                clFormat.Alignment = StringAlignment.Center;
                clFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(m_strCaption, GUI.GUI.CreateFont(GUI.FontSizeAndStyle.Large),
                    new SolidBrush(m_boPushed ? GUI.GUI.clTextColorOffPushed : GUI.GUI.clTextColorOffReleased),
                    new Rectangle(0, sdwOffsetY, Width, Height), clFormat);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            GUI.GUI.Beep();
            GUI.Program.ResetStandByTimer();
            m_boPushed = true;
            // Cleared so that the long flag of the previous push does not hide the short push of
            // this one.
            m_boPushedLong = false;
            m_clLongPushTimer.Start();
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Stopped first so that no tick can mark the push long after it was released.
            m_clLongPushTimer.Stop();
            m_boPushed = false;
            Invalidate();
            // base.OnMouseUp raises the MouseUp event before PushedShort, and it does so for long
            // pushes too. NumericalKeyboard types on MouseUp.
            base.OnMouseUp(e);
            if (!m_boPushedLong && (PushedShort != null))
            {
                PushedShort(this, EventArgs.Empty);
            }
        }

        private void m_clLongPushTimer_Tick(object sender, EventArgs e)
        {
            // Stopped on the first tick, so each push raises PushedLong at most once.
            m_clLongPushTimer.Stop();
            m_boPushedLong = true;
            if (PushedLong != null)
            {
                PushedLong(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_clLongPushTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
