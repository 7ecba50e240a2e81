using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Configuration;
using FileHandling.Logging;

namespace DiaShow
{
    /// <summary>
    /// The stand-by slideshow: shows the pictures of a directory one after the other, each
    /// scaled to fit on black, changing after the given delay. In any stand-by mode other than
    /// the slideshow only the first picture is shown. Without a picture to show it requests to be
    /// terminated.
    /// </summary>
    public class DiaShowControl : Control
    {
        public delegate void ExceptionOccuredEventHandler(Exception clException);
        public delegate void TerminateRequestEventHandler();

        public event ExceptionOccuredEventHandler OnExceptionOccured;
        public event TerminateRequestEventHandler OnTerminateRequest;

        private static readonly string[] m_castrExtensions = new string[] { ".bmp", ".jpg", ".jpeg", ".png", ".gif" };

        private string m_strDirectory;
        private bool m_boSlideShow;
        private FileLoggerTxt m_clLogFile;
        private List<string> m_clPictures = new List<string>();
        private int m_sdwPicture = -1;
        private Image m_clPicture;
        private Timer m_clTimer;

        /// <param name="strDirectory">Directory of the pictures.</param>
        /// <param name="enStandByMode">Stand-by mode; the pictures change in the slideshow mode only.</param>
        /// <param name="sdwPictureChangeDelay">Time of each picture in ms.</param>
        /// <param name="strLogFile">Path of the log file.</param>
        public DiaShowControl(string strDirectory, StandByMode enStandByMode, int sdwPictureChangeDelay, string strLogFile, LogLevel enLogLevel)
        {
            m_strDirectory = strDirectory;
            m_boSlideShow = enStandByMode == StandByMode.SlideShow;
            m_clLogFile = new FileLoggerTxt(strLogFile, enLogLevel);
            BackColor = Color.Black;
            m_clTimer = new Timer();
            m_clTimer.Interval = Math.Max(1, sdwPictureChangeDelay);
            m_clTimer.Tick += new EventHandler(m_clTimer_Tick);
        }

        /// <summary>
        /// Shows the first picture and starts the slideshow.
        /// </summary>
        public void Init()
        {
            string[] astrFiles = Directory.GetFiles(m_strDirectory);
            Array.Sort(astrFiles, StringComparer.OrdinalIgnoreCase);
            foreach (string strFile in astrFiles)
            {
                if (Array.IndexOf(m_castrExtensions, Path.GetExtension(strFile).ToLower()) >= 0)
                {
                    m_clPictures.Add(strFile);
                }
            }
            m_clLogFile.WriteLine("Slideshow of " + m_clPictures.Count + " pictures in " + m_strDirectory, LogCategory.Info);
            ShowNextPicture();
            if (m_boSlideShow && m_clPictures.Count > 1)
            {
                m_clTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the next picture that can be read; a picture that cannot is left out.
        /// </summary>
        private void ShowNextPicture()
        {
            while (m_clPictures.Count > 0)
            {
                m_sdwPicture = (m_sdwPicture + 1) % m_clPictures.Count;
                try
                {
                    Image clPicture = GUI.GUI.clGetBitmap(m_clPictures[m_sdwPicture]);
                    if (m_clPicture != null)
                    {
                        m_clPicture.Dispose();
                    }
                    m_clPicture = clPicture;
                    Invalidate();
                    return;
                }
                catch (Exception clException)
                {
                    m_clLogFile.WriteLine("Picture " + m_clPictures[m_sdwPicture] + " left out: " + clException.Message, LogCategory.Warning);
                    m_clPictures.RemoveAt(m_sdwPicture--);
                }
            }
            m_clTimer.Enabled = false;
            if (OnTerminateRequest != null)
            {
                OnTerminateRequest();
            }
        }

        private void m_clTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                ShowNextPicture();
            }
            catch (Exception clException)
            {
                m_clTimer.Enabled = false;
                if (OnExceptionOccured != null)
                {
                    OnExceptionOccured(clException);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_clPicture != null)
            {
                float flScale = Math.Min((float)Width / m_clPicture.Width, (float)Height / m_clPicture.Height);
                int sdwWidth = (int)(m_clPicture.Width * flScale);
                int sdwHeight = (int)(m_clPicture.Height * flScale);
                e.Graphics.DrawImage(m_clPicture, new Rectangle((Width - sdwWidth) / 2, (Height - sdwHeight) / 2, sdwWidth, sdwHeight));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_clTimer.Dispose();
                if (m_clPicture != null)
                {
                    m_clPicture.Dispose();
                    m_clPicture = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
