using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using System.Threading;
using System.IO;

using Configuration;
using Logic;
using BcuInterfacing;
using Timing;
using DiaShow;

namespace GUI
{
    public class FrmStandBy : System.Windows.Forms.Form
    {
        private DiaShow.DiaShowControl m_DiaShow;

        /// <summary>
        /// Guards against re-entry into Quit, for instance when a long touch and a mouse-up both
        /// call it.
        /// </summary>
        private bool m_boQuitting;
        private string m_strDiaShowPath;
        private int m_sdwPictureChangeDelay;
        private DiaShow.DiaShowControl.TerminateRequestEventHandler m_clTerminateRequestEventHandler;
        private DiaShow.DiaShowControl.ExceptionOccuredEventHandler m_clExceptionOccuredEventHandler;

        /// <summary>
        /// Display Events
        /// </summary>
        public event LongTouchDelegate LongTouch;
        /// <summary>
        /// Set by the long-touch timer path; a mouse-up resets it.
        /// </summary>
        private bool m_boLongTouch;

        /// <summary>
        /// Timer, der intern nach der Bildschirmbestätigung startet und die Routine zur langen Berühung des Bildschirms startet.
        /// </summary>
        private System.Threading.Timer m_clMeasureScreenTouchDuration;

        private System.ComponentModel.IContainer components = null;

        #region Delegates
        public delegate void IntervalElapsedDelegate();
        public delegate void LongTouchDelegate();
        public delegate void QuitDelegate();
        private delegate void ExceptionOccuredDelegate(Exception clException);
        #endregion


        #region constructor / destructor / wndproc


        public FrmStandBy(string strDiaShowPath, Int32 sdwPictureChangeDelay, bool boDisplayOff)
        {
            this.m_strDiaShowPath = strDiaShowPath;
            this.m_sdwPictureChangeDelay = sdwPictureChangeDelay;

            InitializeComponent();

            this.Width = GUI.cwScreenWidth;
            this.Height = GUI.cwScreenHeight;
            // Under Mono a form is placed at 0,0 only when asked to.
            this.StartPosition = FormStartPosition.Manual;

            this.BackColor = Color.FromArgb(0, 0, 0);

            // Touch handlers are attached to the form as well, because when there is no slideshow
            // the form itself receives the touches.
            this.MouseDown += new MouseEventHandler(m_DiaShow_MouseDown);
            this.MouseUp += new MouseEventHandler(m_DiaShow_MouseUp);

            // The slideshow may be left out altogether, depending on the stand-by mode, the folder
            // contents and the display state.
            StartSlideShow(strDiaShowPath, sdwPictureChangeDelay, boDisplayOff);
        }

        #endregion

        #region public Method

        public void DisplayStateChanged(bool boOff)
        {
            if (boOff)
            {
                // Display wird ausgeschaltet, DiaShow beenden
                StopSlideShow();
            }
            else
            {
                // Display wird wieder eingeschalten, DiaShow wieder starten
                StartSlideShow(this.m_strDiaShowPath, this.m_sdwPictureChangeDelay, false);
            }
        }
        #endregion

        #region private Method

        private void StartSlideShow(string strDiaShowPath, int sdwPictureChangeDelay, bool boDisplayOff)
        {
            /// prüfen, ob evtl. kein Bild vorhanden ist
            bool boNoPicturesInFolder = true;
            // A folder that is missing counts as having no pictures, so no slideshow is built and
            // no exception is thrown here.
            if (Directory.Exists(strDiaShowPath))
            {
                string[] panFiles = Directory.GetFiles(strDiaShowPath);
                boNoPicturesInFolder = (panFiles.Length == 0);
            }

            // nur anlegen wenn Stand-By-Modus nicht dem Display-Off-Modus entspricht
            // und nicht auch das Display off ist.
            if (GUI.clGeneralSettings.enStandByMode != StandByMode.DisplayOff
                && !boNoPicturesInFolder
                && !boDisplayOff)
            {
                if (Directory.Exists(strDiaShowPath))
                {

                    // DiaShow Modul anlegen
                    this.m_DiaShow = new DiaShowControl(strDiaShowPath, GUI.clGeneralSettings.enStandByMode, sdwPictureChangeDelay * 1000, GUI.cstrDiaShowLogPath, LogLevelSettings.enDiaShow);
                    m_DiaShow.Dock = DockStyle.Fill;

                    m_clExceptionOccuredEventHandler = new DiaShow.DiaShowControl.ExceptionOccuredEventHandler(m_DiaShow_OnExceptionOccured);
                    m_DiaShow.MouseDown += new MouseEventHandler(m_DiaShow_MouseDown);
                    m_DiaShow.MouseUp += new MouseEventHandler(m_DiaShow_MouseUp);

                    // Hooking up events
                    m_DiaShow.OnExceptionOccured += m_clExceptionOccuredEventHandler;
                    this.Controls.Add(m_DiaShow);
                    // Init is called only after the control has been docked and added to the form.
                    m_DiaShow.Init();
                }
                else
                {
                    throw new GUIException("The Path " + strDiaShowPath + " was not found!");
                }
            }
        }

        private void m_DiaShow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Disposing the timer on release means a touch shorter than five seconds never fires
            // the long-touch handler.
            if (m_clMeasureScreenTouchDuration != null)
            {
                m_clMeasureScreenTouchDuration.Dispose();
                m_clMeasureScreenTouchDuration = null;
            }

            // After a long touch, which has quit through its own route, the release does not quit.
            if (!m_boLongTouch)
            {
                Quit();
            }
            m_boLongTouch = false;
        }

        private void IntervalElapsedInvoke()
        {
            // Quit runs before the LongTouch subscribers are notified.
            m_boLongTouch = true;
            Quit();
            if (LongTouch != null)
            {
                LongTouch();
            }
        }

        // Handler of the touch duration timer. Is called when the screen has been touched for a defined time period.
        private void IntervalElapsed(object clState)
        {
            // We invoke the quit function of the main thread.
            // As normal calling of the quit function would run immediately within the context
            // of the timer.
            this.BeginInvoke(new IntervalElapsedDelegate(IntervalElapsedInvoke));
        }
        private void m_DiaShow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_boLongTouch = false;
            // This is a one-shot timer that fires after 5000 ms, with -1 meaning no repeat.
            m_clMeasureScreenTouchDuration = new System.Threading.Timer(new TimerCallback(IntervalElapsed), null, 5000, -1);
        }
        private void StopSlideShow()
        {
            if (m_DiaShow != null)
            {
                // freigeben und set to 0!
                this.Controls.Remove(m_DiaShow);
                m_DiaShow.Dispose();
                m_DiaShow = null;
            }
        }

        public void Quit()
        {
            if (!m_boQuitting)
            {
                m_boQuitting = true;
                // Normal brightness is restored before the password check, so the prompt is
                // readable.
                DeviceSettings.DisplayBrightness.SetBrightness(GUI.bDisplayBrightness);

                // The form closes only if the password check passes; otherwise brightness returns
                // to the stand-by level and the screen stays.
                if (GUI.boCheckPassword(Program.clStartPage))
                {
                    this.Close();
                }
                else
                {
                    DeviceSettings.DisplayBrightness.SetBrightness(GUI.clGeneralSettings.bBrightnessStandBy);
                }
                // The guard is released afterwards so a later touch can try again.
                m_boQuitting = false;
            }
        }

        private void ExceptionOccured(Exception clException)
        {
            // beenden der Dias-Einblendung
            throw new GUIException("Unexpected Exception in the module Dia Show!", clException);
        }

        private void m_DiaShow_OnExceptionOccured(Exception clException)
        {
            // benachrichtigung an den Hauptthread
            // ich rufe aus einem UI Control eine Funktion eines UI Controls auf
            // der Dia-Show Thread läuft aber nicht im Ccontext des Hauptthread der 
            // die Controls geladen hat. --> ist hier in der Form
            // es wird deswegen das BeginInvoke der MSDN verwendet. Damit wird im Context der Form der aufruf
            // abgewicklet.
            FrmStandBy.ExceptionOccuredDelegate clD = new ExceptionOccuredDelegate(ExceptionOccured);
            // The exception is re-thrown on the form's thread by BeginInvoke, so it surfaces in
            // the UI message loop and not in the slideshow thread.
            this.BeginInvoke(clD, new object[] { clException });

        }

        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (this.m_DiaShow != null)
            {
                // Events are unhooked only if a slideshow still exists; StopSlideShow has already
                // disposed and cleared it otherwise.
                this.m_DiaShow.OnTerminateRequest -= m_clTerminateRequestEventHandler;
                this.m_DiaShow.OnExceptionOccured -= m_clExceptionOccuredEventHandler;
            }
            // Dispose Timer
            if (m_clMeasureScreenTouchDuration != null)
            {
                m_clMeasureScreenTouchDuration.Dispose();
            }


            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StandByForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStandBy";
            this.Text = "StandBy";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
