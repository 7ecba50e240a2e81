/*
 * Full-screen background form showing a copy of the base image with the main bar and a framed
 * panel drawn in. A connection-state label sits inside that panel, alongside an optional date/time
 * label. The composite image is rebuilt on each activation and swapped into a picture box that
 * lies behind the labels. When a clock mode is set, the watch timer tick and the system-time
 * update both route through Program_WatchTimerTickEvent, which marshals to the UI thread; Dispose
 * removes both subscriptions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FileHandling.Coding;
using FileHandling.Logging;
using Global;
using Microsoft.WindowsCE.Forms;
using Configuration;
using AlarmHandling;
using DeviceSettings;
using Configuration.EventLogging;
using VisualStateInterface;
using Logic.Events;
using Touch2.Properties;
using Logic.Righting;
using Logic.UserNotification;
using FileHandling;
using Touch2.Procedures.Accounting;
using Timing;

namespace GUI
{
    public class StreamBackground : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Used to hold the label which shows the current date and time value.
        /// Has to be declared to be able to explicitly disconnect the event.
        /// </summary>
        GUILabel m_clLblDateTime;
        /// <summary>
        /// The tick and time-update delegates are kept so Dispose removes the same instances it
        /// added. Both stay null when no clock is shown.
        /// </summary>
        TimerTick m_clTimerTick;
        DeviceSettings.SystemTime.SystemTimeUpdatedDelegate m_clTimeUpdateDelegate;
        /// <summary>
        /// Only used inside OnActivated, where it is disposed right after drawing.
        /// </summary>
        private Graphics m_clPageGraphics;
        private System.Windows.Forms.PictureBox m_clPicBxTitle;
        
        /// <summary>
        /// Starts with empty text and sits inside the frame drawn in OnActivated.
        /// </summary>
        public GUICountingLabel clConnectionState;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            Program.WatchTimerTickEvent -= m_clTimerTick;
            SystemTime.SystemTimeUpdated -= m_clTimeUpdateDelegate;

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StreamBackground
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(798, 378);
            this.ControlBox = false;
            this.Enabled = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Name = "StreamBackground";
            this.Text = "StreamBackground";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StreamBackground_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        public StreamBackground()
        {
            InitializeComponent();
            // Under Mono the location set below is kept only when asked to.
            this.StartPosition = FormStartPosition.Manual;

            // start-code specific for Touch2 because of the .NET 2.0 base CF Framework
            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {
                // Landscape is 800x480 and portrait is 480x800, both anchored at the top-left
                // corner.
                this.Width = 800;
                this.Height = 480;

                Point clLocation = new Point(0, 0);
                this.Location = clLocation;
            }
            else
            {
                this.Width = 480;
                this.Height = 800;

                Point clLocation = new Point(0, 0);
                this.Location = clLocation;
            }
            // end-code specific for Touch2 because of the .NET 2.0 base CF Framework

            m_clLblDateTime = new GUILabel(StringAlignment.Far, StringAlignment.Far);

            m_clLblDateTime.Location = new Point(GUI.cwMainBorderWidth, 0);
            // The width spans the screen minus both main borders and the right function border;
            // the height is fixed at 29 pixels.
            m_clLblDateTime.Size = new System.Drawing.Size(GUI.cwScreenWidth - 2 * GUI.cwMainBorderWidth - GUI.cwFunctionBorderRight, 29);
            m_clLblDateTime.Font = GUI.CreateFont(FontSizeAndStyle.Small);
            m_clLblDateTime.ForeColor = GUI.clTextColorTitle;
            m_clLblDateTime.BackColor = GUI.clColorBackground;

            clConnectionState = new GUICountingLabel(StringAlignment.Near, StringAlignment.Near);

            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {
                // The label sits 10 pixels inside the frame drawn in OnActivated at (23, 51) and
                // ends on its right edge. In landscape, 33 + 479 = 512 = 23 + 489; in portrait, 33
                // + 422 = 455 = 23 + 432.
                clConnectionState.Location = new Point(33, 61); 
                clConnectionState.Size = new System.Drawing.Size(479, 120);
            }
            else
            {
                clConnectionState.Location = new Point(33, 61);
                clConnectionState.Size = new System.Drawing.Size(422, 120);
            }

            clConnectionState.Font = GUI.CreateFont(FontSizeAndStyle.Small);
            clConnectionState.ForeColor = GUI.clTextColorTitle;
            clConnectionState.BackColor = GUI.clColorBackground;
            clConnectionState.Text = "";

            this.Controls.Add(clConnectionState);

            // Without loaded general settings, the clock label is never filled, added or
            // subscribed.
            if (GUI.clGeneralSettings != null)
            {
                ShowCurrentDateAndTime();
            }
            
            if (GUI.clGeneralSettings != null && GUI.clGeneralSettings.enClockViewMode != ClockViewMode.NOTHING )
            {
                this.Controls.Add(m_clLblDateTime);
            }

            //Subscribe to the watch event
            if (GUI.clGeneralSettings != null)
            {
                if (GUI.clGeneralSettings.enClockViewMode != ClockViewMode.NOTHING)
                {
                    // Both events call the same handler, so the label refreshes on every watch
                    // tick and on every SystemTimeUpdated.
                    m_clTimerTick = new TimerTick(Program_WatchTimerTickEvent);
                    Program.WatchTimerTickEvent += m_clTimerTick;

                    m_clTimeUpdateDelegate = new SystemTime.SystemTimeUpdatedDelegate(Program_WatchTimerTickEvent);
                    SystemTime.SystemTimeUpdated += m_clTimeUpdateDelegate;
                }
            }

            this.BackColor = GUI.clColorBackground;

            GenerateControls();
        }

        private void GenerateControls()
        {
            this.SuspendLayout();
            m_clPicBxTitle = new PictureBox();
            m_clPicBxTitle.Size = new Size(GUI.cwScreenWidth, GUI.cwScreenHeight);
            m_clPicBxTitle.Top = 0 ;
            m_clPicBxTitle.Left = 0;
            // Added after the labels, so it lies behind them in z-order; adding it first would
            // cover them.
            this.Controls.Add(m_clPicBxTitle);
            this.ResumeLayout();
        }

        protected override void OnActivated(EventArgs e)
        {
            // Fresh bitmaps are built from the main bar and base images, so the GUI originals are
            // never drawn on.
            Bitmap loBitmapMainBar = new Bitmap(GUI.clMainBarImage);
            System.Drawing.Rectangle srcRec_clMainbar = new System.Drawing.Rectangle(0, 0, loBitmapMainBar.Size.Width, loBitmapMainBar.Size.Height);
            // The main bar is copied unscaled to (cwMainBarLinePosX, cwMainBarLinePosY).
            System.Drawing.Rectangle dstRec_clMainbar = new System.Drawing.Rectangle(GUI.cwMainBarLinePosX, GUI.cwMainBarLinePosY, loBitmapMainBar.Size.Width, loBitmapMainBar.Size.Height);

            Bitmap loBitmapBaseImage = new Bitmap(GUI.clBaseImage);
            m_clPageGraphics = Graphics.FromImage(loBitmapBaseImage);

            // copy mainbackground subimage to page photo image
            m_clPageGraphics.DrawImage(loBitmapMainBar, dstRec_clMainbar, srcRec_clMainbar, System.Drawing.GraphicsUnit.Pixel);

            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {                
                m_clPageGraphics.DrawRectangle(new Pen(GUI.clColorTitleBar, 2), new Rectangle(23, 51, 489, 401));
            }
            else
            {
                m_clPageGraphics.DrawRectangle(new Pen(GUI.clColorTitleBar, 2), new Rectangle(23, 51, 432, 353));
            }

            m_clPageGraphics.Dispose();
            loBitmapMainBar.Dispose();

            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image. Each activation therefore releases the previous
            // composite.
            Image loOldImage = m_clPicBxTitle.Image;
            m_clPicBxTitle.Image = loBitmapBaseImage;
            if (loOldImage != null)
            {
                loOldImage.Dispose();
            }

            base.OnActivated(e);
        }

        private void ShowCurrentDateAndTime()
        {
            ClockViewMode enClockViewModeSetting = GUI.clGeneralSettings.enClockViewMode;
            switch (enClockViewModeSetting)
            {
                // The default case covers NOTHING and any other value, and clears the label.
                default:
                    m_clLblDateTime.Text = "";
                    break;
                case (ClockViewMode.TIME):
                    // Hours and minutes are zero-padded, so 9:05 shows as "09:05". BOTH joins the
                    // short date and that time with " / ".
                    m_clLblDateTime.Text = DateTime.Now.Hour.ToString("D2") + ":" + DateTime.Now.Minute.ToString("D2");
                    break;
                case (ClockViewMode.DATE):
                    m_clLblDateTime.Text = DateTime.Now.Date.ToShortDateString();
                    break;
                case (ClockViewMode.BOTH):
                    m_clLblDateTime.Text = DateTime.Now.Date.ToShortDateString() + " / " + DateTime.Now.Hour.ToString("D2") + ":" + DateTime.Now.Minute.ToString("D2");
                    break;
            }

        }
        /// <summary>
        /// Event handler for the watch event, it refreshes the watch label in the touch
        /// </summary>
        protected virtual void UpdateWatch()
        {
            if (m_clLblDateTime != null)
            {
                // Runs on the UI thread through Invoke; Invalidate makes the label repaint with
                // the new text.
                ShowCurrentDateAndTime();
                m_clLblDateTime.Invalidate();
            }
        }

        protected void Program_WatchTimerTickEvent()
        {
            try
            {
                // Invoke blocks the calling thread until UpdateWatch has run on the form's UI
                // thread.
                this.Invoke(new TimerTick(UpdateWatch));
            }
            catch (System.ObjectDisposedException clObjectDisposedException)
            {
                // A tick that arrives after the form is disposed is logged with the disposed
                // object's name instead of being rethrown.
                Program.clLogFile.WriteLine(clObjectDisposedException.ObjectName + ": " + clObjectDisposedException.Message, LogCategory.FW_ERROR);
            }
            catch (System.InvalidOperationException clInvalidOperationException)
            {
                // the window handle may already be destroyed while the page is closing
                Program.clLogFile.WriteLine(clInvalidOperationException.Message, LogCategory.FW_ERROR);
            }
        }

        private void StreamBackground_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // On every Paint, draws a 10-pixel-wide outline in the background colour over a strip
            // at the top-left. It uses a Graphics from CreateGraphics rather than e.Graphics.
            Graphics gr = this.CreateGraphics();

            gr.DrawRectangle(new Pen(GUI.clColorBackground, 10), new Rectangle(1, 1, 240, 15));            
        }
    }
}
