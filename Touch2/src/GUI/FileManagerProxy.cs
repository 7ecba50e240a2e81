using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using DiskManagement;

namespace GUI
{
    /// <summary>
    /// Copies a directory tree on a thread of its own. The progress in percent of the files, the
    /// end and any exception are reported through the events, from that thread.
    /// </summary>
    public class FileManagerProxy
    {
        public delegate void ProgressIndicationDelegate(byte bProgress);
        public delegate void OperationCompletedDelegate();
        public delegate void ExceptionOccuredDelegate(Exception clException);

        public event ProgressIndicationDelegate ProgressIndication;
        public event OperationCompletedDelegate OperationCompleted;
        public event ExceptionOccuredDelegate ExceptionOccured;

        private DirectoryInfo m_clSource;
        private DirectoryInfo m_clDestination;
        private bool m_boOverwrite;
        private bool m_boCreateDirectory;

        /// <summary>
        /// Starts the copy of the files of clSource and its subdirectories into clDestination,
        /// as DiskManagement.FileManager.Copy does for one file.
        /// </summary>
        public void Copy(DirectoryInfo clSource, DirectoryInfo clDestination, bool boOverwrite, bool boCreateDirectory)
        {
            m_clSource = clSource;
            m_clDestination = clDestination;
            m_boOverwrite = boOverwrite;
            m_boCreateDirectory = boCreateDirectory;
            new Thread(new ThreadStart(CopyThread)).Start();
        }

        private void CopyThread()
        {
            try
            {
                FileInfo[] aclFiles = m_clSource.GetFiles("*", SearchOption.AllDirectories);
                for (int sdwFile = 0; sdwFile < aclFiles.Length; sdwFile++)
                {
                    string strSubDirectory = aclFiles[sdwFile].DirectoryName.Substring(m_clSource.FullName.Length).TrimStart(Path.DirectorySeparatorChar);
                    FileManager.Copy(aclFiles[sdwFile], new DirectoryInfo(Path.Combine(m_clDestination.FullName, strSubDirectory)), m_boOverwrite, m_boCreateDirectory);
                    if (ProgressIndication != null)
                    {
                        ProgressIndication((byte)(100 * (sdwFile + 1) / aclFiles.Length));
                    }
                }
                if (OperationCompleted != null)
                {
                    OperationCompleted();
                }
            }
            catch (Exception clException)
            {
                if (ExceptionOccured != null)
                {
                    ExceptionOccured(clException);
                }
            }
        }
    }
}
