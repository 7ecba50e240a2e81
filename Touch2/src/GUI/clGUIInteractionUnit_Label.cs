/*
 * Renders labels off-screen. GUILabel draws its Text with its own Font, ForeColor, BackColor and
 * alignments into a bitmap of its size, then copies that bitmap to the screen and paints no
 * separate background. GUICountingLabel appends a seconds counter to a text and lowers it once a
 * second. A one-shot thread timer is re-armed after each tick, and each tick is marshalled with
 * BeginInvoke to the UI thread, where the count, the text and the repaint are updated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    public class GUILabel : GUIInteractionUnit
    {
        private StringAlignment m_HorizontalAlignment;

        private StringAlignment m_VerticalAlignment;


        public GUILabel(
            StringAlignment HorizontalAlignment,
            StringAlignment VerticalAlignment)
        {
            m_HorizontalAlignment = HorizontalAlignment;
            m_VerticalAlignment = VerticalAlignment;
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            System.Drawing.StringFormat clLabelFormat = new System.Drawing.StringFormat();
            // The bitmap matches the control size, so ClientRectangle and the text box below cover
            // it completely; the BackColor fill stands in for the skipped background erase.
            Bitmap clBitmap = new Bitmap(this.Size.Width, this.Size.Height);
            System.Drawing.Graphics clGraphicsObj = System.Drawing.Graphics.FromImage(clBitmap);
            System.Drawing.Rectangle clDestRect;
            if (boRefresh)
            {
                clDestRect = clPaintArgs.ClipRectangle;
            } else {
                clDestRect = new Rectangle(0, 0, clBitmap.Size.Width, clBitmap.Size.Height);
            }

            // The horizontal value is assigned to Alignment and the vertical value to
            // LineAlignment, which is the vertical axis.
            clLabelFormat.LineAlignment = m_VerticalAlignment;
            clLabelFormat.Alignment = m_HorizontalAlignment;

            using (SolidBrush clBackBrush = new SolidBrush(BackColor))
            {
                clGraphicsObj.FillRectangle(clBackBrush, ClientRectangle);
            }
            using (SolidBrush clForeBrush = new SolidBrush(ForeColor))
            clGraphicsObj.DrawString(
                Text,
                Font,
                clForeBrush,
                new Rectangle(
                    0,
                    0,
                    Size.Width,
                    Size.Height),
                clLabelFormat);
            // When refreshing, copies the bitmap area under the clip rectangle to the same place
            // on screen; otherwise the whole bitmap is fitted into the clip rectangle.
            clPaintArgs.Graphics.DrawImage(
                clBitmap,
                clPaintArgs.ClipRectangle,
                clDestRect,
                GraphicsUnit.Pixel);
            clGraphicsObj.Dispose();
            clBitmap.Dispose();
            clLabelFormat.Dispose();
            clLabelFormat = null;
            clBitmap = null;
            clGraphicsObj = null;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // no background to draw
        }

        public override void DrawBackground(PaintEventArgs pevent)
        {
            // no background to draw
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e, true);
        }
    }

    /// <summary>
    /// A label that counts down seconds behind its text.
    /// </summary>
    public class GUICountingLabel : GUILabel
    {
        private string m_strText;

        /// <summary>
        /// Current count shown in Text, decremented only on the UI thread.
        /// </summary>
        private int m_sdwCount;

        private System.Threading.Timer m_clOneSecondIntervalTimer;

        private delegate void TimerIntervalDelegate();

        private TimerIntervalDelegate m_clTimerIntervalDelegate;

        public GUICountingLabel(
            StringAlignment enHorizontalAlignment,
            StringAlignment enVerticalAlignment)
            : base(enHorizontalAlignment, enVerticalAlignment)
        {
            m_clTimerIntervalDelegate = new TimerIntervalDelegate(OneSecondElapsedInvoke);
        }

        /// <summary>
        /// Restarting disposes any running timer first, so only one countdown runs. The start value
        /// shows at once: StartCount("Restart in", 3) gives "Restart in 3s", then 2s, 1s and 0s a
        /// second apart, after which the timer is disposed. A start of 0 or less never meets the
        /// zero check, so the count keeps falling until StopCount.
        /// </summary>
        public void StartCount(string strText, int sdwStart)
        {
            m_strText = strText;
            m_sdwCount = sdwStart;
            this.Text = m_strText + " " +
                m_sdwCount.ToString() + "s";
            if (m_clOneSecondIntervalTimer != null)
            {
                m_clOneSecondIntervalTimer.Dispose();
                m_clOneSecondIntervalTimer = null;
            }
            m_clOneSecondIntervalTimer =
                new System.Threading.Timer(
                    new System.Threading.TimerCallback(OneSecondElapsed),
                    null,
                    1000,
                    System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Ticks already queued then find the null field in OneSecondElapsedInvoke and do nothing;
        /// the text keeps its last value.
        /// </summary>
        public void StopCount()
        {
            if (m_clOneSecondIntervalTimer != null)
            {
                m_clOneSecondIntervalTimer.Dispose();
                m_clOneSecondIntervalTimer = null;
            }
        }

        private void OneSecondElapsed(Object state)
        {
            // The catch also covers BeginInvoke throwing InvalidOperationException when the label
            // has no window handle, for example after it is destroyed.
            try
            {
                // The field is read once into a local because the UI thread may set it to null or
                // dispose it between this read and Change.
                System.Threading.Timer clTimer = m_clOneSecondIntervalTimer;
                this.BeginInvoke(m_clTimerIntervalDelegate);
                // If the timer was stopped in the meantime, ObjectDisposedException is caught and
                // the countdown ends quietly. A null timer field is skipped.
                if (clTimer != null)
                {
                    clTimer.Change(1000, System.Threading.Timeout.Infinite);
                }
            } catch (System.InvalidOperationException)
            {
                // do nothing
            }
        }

        private void OneSecondElapsedInvoke()
        {
            // A tick queued before the countdown was stopped is dropped.
            if (m_clOneSecondIntervalTimer == null)
            {
                return;
            }
            m_sdwCount--;
            this.Text = m_strText + " " + m_sdwCount.ToString() + "s";
            Invalidate();
            // Reaching 0 ends the countdown here, with the 0s text left on screen.
            if (m_sdwCount == 0)
            {
                m_clOneSecondIntervalTimer.Dispose();
                m_clOneSecondIntervalTimer = null;
            }
        }
    }
}
