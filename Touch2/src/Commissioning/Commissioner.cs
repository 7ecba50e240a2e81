using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

using FileHandling.Logging;
using ICSharpCode.SharpZipLib.Zip;

namespace Commissioning
{
    /// <summary>
    /// Brings a configuration image and the slideshow onto the panel and takes them off it:
    /// from and to a folder (USB stick or FTP exchange folder), or as Config.zip. The transfers
    /// run on their own thread and report their progress, their exceptions and their end through
    /// the events; the end is reported after an exception too. After an image came in, the hash
    /// tables of the old and the new image tell whether the BCU tables, the BCU firmware (msp)
    /// or the application (xs) must be updated; these requests are kept as files in the base
    /// directory until the update is done.
    /// </summary>
    public class Commissioner
    {
        public delegate void CommissioningDataCompletedEventHandler();
        public delegate void CommissioningDataProgressIndicationEventHandler(byte bProgressValue);
        public delegate void DiaShowCompletedEventHandler();
        public delegate void DiaShowProgressIndicationEventHandler(byte bProgressValue);
        public delegate void SystemInformationCompletedEventHandler(SystemInformation clSystemInformation);
        public delegate void SystemInformationProgressIndicationEventHandler(byte bProgressValue);
        public delegate void ExceptionOccuredEventHandler(Exception clException);

        public event CommissioningDataCompletedEventHandler OnCommissioningDataCompleted;
        public event CommissioningDataProgressIndicationEventHandler OnCommissioningDataProgressIndication;
        public event DiaShowCompletedEventHandler OnDiaShowCompleted;
        public event DiaShowProgressIndicationEventHandler OnDiaShowProgressIndication;
        public event SystemInformationCompletedEventHandler OnSystemInformationCompleted;
        public event SystemInformationProgressIndicationEventHandler OnSystemInformationProgressIndication;
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "Commissioner.log";
        private const string m_cstrFileNameZip = "Config.zip";
        private const string m_cstrFileNameHashTable = "hashtable.xml";
        private const string m_cstrFileNameTables = "tables_e.hex";
        private const string m_cstrDirectoryNameFirmwareMsp = "msp";
        private const string m_cstrDirectoryNameFirmwareXscale = "xs";
        private const string m_cstrDirectoryNameDiaShow = "dia";
        private const string m_cstrFileNameUpdateFirmwareMsp = "FirmwareMsp.update";
        private const string m_cstrFileNameUpdateFirmwareXscale = "FirmwareXscale.update";
        private const string m_cstrFileNameUpdateTables = "Tables.update";
        /// <summary>
        /// Holds the source of an image copy that has not finished yet.
        /// </summary>
        private const string m_cstrFileNamePendingCopy = "Copy.pending";

        private string m_strCommissioningDirectory;
        private string m_strCommissioningBaseDirectory;
        private FileLoggerTxt m_clLogFile;

        /// <param name="strCommissioningDirectory">Directory of the panel's configuration image;
        /// its subdirectory dia holds the slideshow.</param>
        /// <param name="strStorageCardBaseDirectory">Root of the USB stick; the directories given
        /// to the transfers are used as they are.</param>
        /// <param name="strCommissioningBaseDirectory">Directory of the update requests and of
        /// the log file.</param>
        public Commissioner(string strCommissioningDirectory, string strStorageCardBaseDirectory, string strCommissioningBaseDirectory, LogLevel enLogLevel)
        {
            m_strCommissioningDirectory = strCommissioningDirectory;
            m_strCommissioningBaseDirectory = strCommissioningBaseDirectory;
            Directory.CreateDirectory(strCommissioningBaseDirectory);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strCommissioningBaseDirectory, m_cstrFileNameLogFile), enLogLevel);
        }

        /// <summary>
        /// Finishes an image copy that was interrupted, if its source is still there; the BCU
        /// tables are then written anew.
        /// </summary>
        public void Init()
        {
            string strPendingCopy = Path.Combine(m_strCommissioningBaseDirectory, m_cstrFileNamePendingCopy);
            if (File.Exists(strPendingCopy))
            {
                string strSourceDirectory = File.ReadAllText(strPendingCopy);
                if (Directory.Exists(strSourceDirectory))
                {
                    m_clLogFile.WriteLine("Finishing the copy from " + strSourceDirectory, LogCategory.Info);
                    CopyImage(strSourceDirectory, null);
                    SetRequest(m_cstrFileNameUpdateTables, true);
                }
                File.Delete(strPendingCopy);
            }
        }

        #region Update requests
        public bool boCheckUpdateFirmwareMspIsRequired()
        {
            return File.Exists(Path.Combine(m_strCommissioningBaseDirectory, m_cstrFileNameUpdateFirmwareMsp));
        }

        public bool boCheckUpdateFirmwareXscaleIsRequired()
        {
            return File.Exists(Path.Combine(m_strCommissioningBaseDirectory, m_cstrFileNameUpdateFirmwareXscale));
        }

        public bool boCheckUpdateTablesIsRequired()
        {
            return File.Exists(Path.Combine(m_strCommissioningBaseDirectory, m_cstrFileNameUpdateTables));
        }

        public void UpdateFirmwareMspIsRequired()
        {
            SetRequest(m_cstrFileNameUpdateFirmwareMsp, true);
        }

        public void UpdateFirmwareMspDone()
        {
            SetRequest(m_cstrFileNameUpdateFirmwareMsp, false);
        }

        public void UpdateFirmwareXscaleDone()
        {
            SetRequest(m_cstrFileNameUpdateFirmwareXscale, false);
        }

        public void UpdateTablesDone()
        {
            SetRequest(m_cstrFileNameUpdateTables, false);
        }

        private void SetRequest(string strFileName, bool boRequired)
        {
            string strFile = Path.Combine(m_strCommissioningBaseDirectory, strFileName);
            if (boRequired)
            {
                File.WriteAllText(strFile, DateTime.Now.ToString());
            }
            else
            {
                File.Delete(strFile);
            }
            m_clLogFile.WriteLine(strFileName + (boRequired ? " requested" : " done"), LogCategory.Info);
        }
        #endregion

        #region Configuration image
        /// <summary>
        /// Copies the image in strSourceDirectory onto the panel.
        /// </summary>
        public void CommissioningDataDownload(string strSourceDirectory)
        {
            Run(delegate
            {
                SystemInformation clOld = clReadSystemInformation(m_strCommissioningDirectory);
                string strPendingCopy = Path.Combine(m_strCommissioningBaseDirectory, m_cstrFileNamePendingCopy);
                File.WriteAllText(strPendingCopy, strSourceDirectory);
                CopyImage(strSourceDirectory, CommissioningDataProgressIndication);
                File.Delete(strPendingCopy);
                CheckUpdates(clOld);
            }, CommissioningDataCompleted);
        }

        /// <summary>
        /// Unpacks strSourceDirectory\Config.zip onto the panel.
        /// </summary>
        public void CommissioningDataUnzip(string strSourceDirectory)
        {
            Run(delegate
            {
                SystemInformation clOld = clReadSystemInformation(m_strCommissioningDirectory);
                string strZipFile = Path.Combine(strSourceDirectory, m_cstrFileNameZip);
                int sdwCount;
                using (ZipFile clZipFile = new ZipFile(strZipFile))
                {
                    sdwCount = (int)clZipFile.Count;
                    foreach (ZipEntry clEntry in clZipFile)
                    {
                        // A directory of the new image replaces the old one.
                        string[] astrParts = clEntry.Name.Split('/');
                        string strDirectory = Path.Combine(m_strCommissioningDirectory, astrParts[0]);
                        if (astrParts.Length > 1 && astrParts[0].Trim('.') != "" && Directory.Exists(strDirectory))
                        {
                            Directory.Delete(strDirectory, true);
                        }
                    }
                }
                FastZipEvents clEvents = new FastZipEvents();
                int sdwDone = 0;
                clEvents.ProcessFile = delegate(object clSender, ICSharpCode.SharpZipLib.Core.ScanEventArgs clArgs)
                {
                    CommissioningDataProgressIndication((byte)(100 * ++sdwDone / Math.Max(1, sdwCount)));
                };
                new FastZip(clEvents).ExtractZip(strZipFile, m_strCommissioningDirectory, null);
                CheckUpdates(clOld);
            }, CommissioningDataCompleted);
        }

        /// <summary>
        /// Copies the panel's image into strDestinationDirectory.
        /// </summary>
        public void CommissioningDataUpload(string strDestinationDirectory)
        {
            Run(delegate
            {
                string[] astrFiles = Directory.GetFiles(m_strCommissioningDirectory, "*", SearchOption.AllDirectories);
                for (int i = 0; i < astrFiles.Length; i++)
                {
                    string strDestination = Path.Combine(strDestinationDirectory, astrFiles[i].Substring(m_strCommissioningDirectory.Length).TrimStart('/', '\\'));
                    Directory.CreateDirectory(Path.GetDirectoryName(strDestination));
                    File.Copy(astrFiles[i], strDestination, true);
                    CommissioningDataProgressIndication((byte)(100 * (i + 1) / astrFiles.Length));
                }
                SystemInformationCompleted(clReadSystemInformation(strDestinationDirectory));
            }, CommissioningDataCompleted);
        }

        /// <summary>
        /// Packs the panel's image into strDestinationDirectory\Config.zip.
        /// </summary>
        public void CommissioningDataZip(string strDestinationDirectory)
        {
            Run(delegate
            {
                int sdwCount = Directory.GetFiles(m_strCommissioningDirectory, "*", SearchOption.AllDirectories).Length;
                FastZipEvents clEvents = new FastZipEvents();
                int sdwDone = 0;
                // A file is reported before it is packed: 100 % only once Config.zip is complete.
                clEvents.ProcessFile = delegate(object clSender, ICSharpCode.SharpZipLib.Core.ScanEventArgs clArgs)
                {
                    CommissioningDataProgressIndication((byte)(100 * sdwDone++ / Math.Max(1, sdwCount)));
                };
                new FastZip(clEvents).CreateZip(Path.Combine(strDestinationDirectory, m_cstrFileNameZip), m_strCommissioningDirectory, true, null);
                CommissioningDataProgressIndication(100);
                SystemInformationCompleted(clReadSystemInformation(m_strCommissioningDirectory));
            }, CommissioningDataCompleted);
        }

        /// <summary>
        /// Copies an image into the panel's image directory; a directory of the new image
        /// replaces the old one, other directories (such as firmware not in the new image) stay.
        /// </summary>
        private void CopyImage(string strSourceDirectory, ProgressIndication dlgProgressIndication)
        {
            foreach (string strDirectory in Directory.GetDirectories(strSourceDirectory))
            {
                string strDestination = Path.Combine(m_strCommissioningDirectory, Path.GetFileName(strDirectory));
                if (Directory.Exists(strDestination))
                {
                    Directory.Delete(strDestination, true);
                }
            }
            string[] astrFiles = Directory.GetFiles(strSourceDirectory, "*", SearchOption.AllDirectories);
            for (int i = 0; i < astrFiles.Length; i++)
            {
                string strDestination = Path.Combine(m_strCommissioningDirectory, astrFiles[i].Substring(strSourceDirectory.Length).TrimStart('/', '\\'));
                Directory.CreateDirectory(Path.GetDirectoryName(strDestination));
                File.Copy(astrFiles[i], strDestination, true);
                if (dlgProgressIndication != null)
                {
                    dlgProgressIndication((byte)(100 * (i + 1) / astrFiles.Length));
                }
            }
            m_clLogFile.WriteLine(astrFiles.Length + " files copied from " + strSourceDirectory, LogCategory.Info);
        }

        /// <summary>
        /// Requests the updates whose files differ between the old and the new image: the BCU
        /// tables, the BCU firmware, the application. Without hash tables the tables are written
        /// and firmware that came with the image is installed.
        /// </summary>
        private void CheckUpdates(SystemInformation clOld)
        {
            SystemInformation clNew = clReadSystemInformation(m_strCommissioningDirectory);
            SystemInformationCompleted(clNew);
            bool boTables = clNew.clHashCodes.Count == 0;
            bool boFirmwareMsp = false;
            bool boFirmwareXscale = false;
            foreach (KeyValuePair<string, string> clEntry in clNew.clHashCodes)
            {
                string strOld;
                if (!clOld.clHashCodes.TryGetValue(clEntry.Key, out strOld) || strOld != clEntry.Value)
                {
                    boTables |= clEntry.Key == m_cstrFileNameTables;
                    boFirmwareMsp |= clEntry.Key.StartsWith(m_cstrDirectoryNameFirmwareMsp + "/");
                    boFirmwareXscale |= clEntry.Key.StartsWith(m_cstrDirectoryNameFirmwareXscale + "/");
                }
            }
            if (clNew.clHashCodes.Count == 0)
            {
                boFirmwareMsp = Directory.Exists(Path.Combine(m_strCommissioningDirectory, m_cstrDirectoryNameFirmwareMsp));
                boFirmwareXscale = Directory.Exists(Path.Combine(m_strCommissioningDirectory, m_cstrDirectoryNameFirmwareXscale));
            }
            if (boTables)
            {
                SetRequest(m_cstrFileNameUpdateTables, true);
            }
            if (boFirmwareMsp)
            {
                SetRequest(m_cstrFileNameUpdateFirmwareMsp, true);
            }
            if (boFirmwareXscale)
            {
                SetRequest(m_cstrFileNameUpdateFirmwareXscale, true);
            }
        }

        /// <summary>
        /// Reads the hash table of the image in a directory; without one the result has no hash
        /// codes.
        /// </summary>
        private SystemInformation clReadSystemInformation(string strDirectory)
        {
            SystemInformationProgressIndication(0);
            SystemInformation clSystemInformation = new SystemInformation();
            string strFile = Path.Combine(strDirectory, m_cstrFileNameHashTable);
            if (File.Exists(strFile))
            {
                XmlDocument clXmlDocument = new XmlDocument();
                clXmlDocument.XmlResolver = null;
                clXmlDocument.Load(strFile);
                clSystemInformation.strVersion = clXmlDocument.DocumentElement.GetAttribute("version");
                AddHashCodes(clSystemInformation, clXmlDocument.DocumentElement, "");
            }
            SystemInformationProgressIndication(100);
            return clSystemInformation;
        }

        /// <summary>
        /// An element with elements below it is a directory, one with text a file's hash code.
        /// </summary>
        private static void AddHashCodes(SystemInformation clSystemInformation, XmlElement clElement, string strPath)
        {
            foreach (XmlNode clNode in clElement.ChildNodes)
            {
                XmlElement clChild = clNode as XmlElement;
                if (clChild == null)
                {
                    continue;
                }
                if (clChild.SelectSingleNode("*") != null)
                {
                    AddHashCodes(clSystemInformation, clChild, strPath + clChild.Name + "/");
                }
                else
                {
                    clSystemInformation.clHashCodes[strPath + clChild.Name] = clChild.InnerText.Trim();
                }
            }
        }
        #endregion

        #region Slideshow
        /// <summary>
        /// Replaces the slideshow by the files in strSourceDirectory.
        /// </summary>
        public void DiaShowDownload(string strSourceDirectory)
        {
            Run(delegate
            {
                string strDiaShowDirectory = Path.Combine(m_strCommissioningDirectory, m_cstrDirectoryNameDiaShow);
                if (Directory.Exists(strDiaShowDirectory))
                {
                    Directory.Delete(strDiaShowDirectory, true);
                }
                CopyFiles(strSourceDirectory, strDiaShowDirectory);
            }, DiaShowCompleted);
        }

        /// <summary>
        /// Copies the slideshow into strDestinationDirectory.
        /// </summary>
        public void DiaShowUpload(string strDestinationDirectory)
        {
            Run(delegate
            {
                CopyFiles(Path.Combine(m_strCommissioningDirectory, m_cstrDirectoryNameDiaShow), strDestinationDirectory);
            }, DiaShowCompleted);
        }

        private void CopyFiles(string strSourceDirectory, string strDestinationDirectory)
        {
            Directory.CreateDirectory(strDestinationDirectory);
            string[] astrFiles = Directory.GetFiles(strSourceDirectory);
            for (int i = 0; i < astrFiles.Length; i++)
            {
                File.Copy(astrFiles[i], Path.Combine(strDestinationDirectory, Path.GetFileName(astrFiles[i])), true);
                DiaShowProgressIndication((byte)(100 * (i + 1) / astrFiles.Length));
            }
            m_clLogFile.WriteLine(astrFiles.Length + " slideshow files copied from " + strSourceDirectory + " to " + strDestinationDirectory, LogCategory.Info);
        }
        #endregion

        #region Events
        private delegate void ProgressIndication(byte bProgressValue);
        private delegate void Work();
        private delegate void Completed();

        /// <summary>
        /// Runs a transfer on its own thread; an exception is reported before the end.
        /// </summary>
        private void Run(Work dlgWork, Completed dlgCompleted)
        {
            Thread clThread = new Thread(delegate()
            {
                try
                {
                    dlgWork();
                }
                catch (Exception clException)
                {
                    m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
                    if (OnExceptionOccured != null)
                    {
                        OnExceptionOccured(clException);
                    }
                }
                finally
                {
                    dlgCompleted();
                }
            });
            clThread.IsBackground = true;
            clThread.Start();
        }

        private void CommissioningDataProgressIndication(byte bProgressValue)
        {
            if (OnCommissioningDataProgressIndication != null)
            {
                OnCommissioningDataProgressIndication(bProgressValue);
            }
        }

        private void CommissioningDataCompleted()
        {
            if (OnCommissioningDataCompleted != null)
            {
                OnCommissioningDataCompleted();
            }
        }

        private void DiaShowProgressIndication(byte bProgressValue)
        {
            if (OnDiaShowProgressIndication != null)
            {
                OnDiaShowProgressIndication(bProgressValue);
            }
        }

        private void DiaShowCompleted()
        {
            if (OnDiaShowCompleted != null)
            {
                OnDiaShowCompleted();
            }
        }

        private void SystemInformationProgressIndication(byte bProgressValue)
        {
            if (OnSystemInformationProgressIndication != null)
            {
                OnSystemInformationProgressIndication(bProgressValue);
            }
        }

        private void SystemInformationCompleted(SystemInformation clSystemInformation)
        {
            if (OnSystemInformationCompleted != null)
            {
                OnSystemInformationCompleted(clSystemInformation);
            }
        }
        #endregion
    }
}
