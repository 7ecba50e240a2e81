using System;
using System.IO;

namespace FileHandling.Logging
{
    /// <summary>
    /// Appends lines to a text log file. The file is opened for each line only, so it can be
    /// deleted or read between two lines.
    /// </summary>
    public class FileLoggerTxt
    {
        private string m_strPath;
        private LogLevel m_enLogLevel;
        private int m_sdwMaxSize;
        private bool m_boTimeStamp;
        private object m_clLock = new object();

        /// <summary>
        /// Log file without size limit whose lines begin with date, time and category.
        /// </summary>
        public FileLoggerTxt(string strPath, LogLevel enLogLevel) : this(strPath, enLogLevel, 0, true)
        {
        }

        /// <param name="strPath">Path of the log file.</param>
        /// <param name="enLogLevel">Lines of a category above this level are not written.</param>
        /// <param name="sdwMaxSize">Size in bytes at which the file is started anew; 0 = no limit.</param>
        /// <param name="boTimeStamp">True: each line begins with date, time and category.</param>
        public FileLoggerTxt(string strPath, LogLevel enLogLevel, int sdwMaxSize, bool boTimeStamp)
        {
            m_strPath = strPath;
            m_enLogLevel = enLogLevel;
            m_sdwMaxSize = sdwMaxSize;
            m_boTimeStamp = boTimeStamp;
        }

        /// <summary>
        /// Appends a line if the category is within the log level.
        /// </summary>
        public void WriteLine(string strText, LogCategory enCategory)
        {
            if ((int)enCategory > (int)m_enLogLevel)
            {
                return;
            }
            lock (m_clLock)
            {
                if (m_sdwMaxSize > 0 && File.Exists(m_strPath) && new FileInfo(m_strPath).Length >= m_sdwMaxSize)
                {
                    File.Delete(m_strPath);
                }
                using (StreamWriter clWriter = new StreamWriter(m_strPath, true))
                {
                    if (m_boTimeStamp)
                    {
                        clWriter.Write(DateTime.Now.ToString() + " " + (LogLevel)enCategory + ": ");
                    }
                    clWriter.WriteLine(strText);
                }
            }
        }
    }
}
