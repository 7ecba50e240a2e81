// Stand-in for the programmer of the bus coupler's MSP430 over its bootstrap loader. It records the
// firmware and tables it is given in ProgrammerLog.txt in its directory and raises the progress and
// completed events, on a thread of its own like the real one.
using System;
using System.IO;
using System.Threading;

namespace BslProg
{
    /// <summary>
    /// The port and log level are ignored, so nothing is sent to a device. Each programming call
    /// queues pool work that raises the progress and completed events. A missing file raises
    /// OnExceptionOccured before any progress event or log line.
    /// </summary>
    public class Programmer
    {
        public delegate void BcuFirmwareCompletedEventHandler();
        public delegate void BcuFirmwareProgressIndicationEventHandler(byte bProgress);
        public delegate void BcuTablesCompletedEventHandler();
        public delegate void BcuTablesProgressIndicationEventHandler(byte bProgress);
        public delegate void ExceptionOccuredEventHandler(Exception clException);

        public event BcuFirmwareCompletedEventHandler OnBcuFirmwareCompleted;
        public event BcuFirmwareProgressIndicationEventHandler OnBcuFirmwareProgressIndication;
        public event BcuTablesCompletedEventHandler OnBcuTablesCompleted;
        public event BcuTablesProgressIndicationEventHandler OnBcuTablesProgressIndication;
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private string m_strLogFile;

        public Programmer(string strPort, string strDirectory, FileHandling.Logging.LogLevel enLogLevel)
        {
            Directory.CreateDirectory(strDirectory);
            m_strLogFile = Path.Combine(strDirectory, "ProgrammerLog.txt");
        }

        public void ResetDevice()
        {
            Record("ResetDevice");
        }

        public void BcuFirmwareProgram(TargetMsp.MspType enMspType, string strHexFile, string strMapFile, byte[] abSerialNumber)
        {
            Program(false, "BcuFirmwareProgram " + enMspType + " serial number " + BitConverter.ToString(abSerialNumber), strHexFile, strMapFile);
        }

        public void BcuFirmwareUpdate(TargetMsp.MspType enMspType, string strHexFile, string strMapFile, string strHexFileOld, string strMapFileOld)
        {
            Program(false, "BcuFirmwareUpdate " + enMspType, strHexFile, strMapFile, strHexFileOld, strMapFileOld);
        }

        public void BcuTablesWrite(string strTablesFile, TargetMsp.MspType enMspType, string strHexFile, string strMapFile)
        {
            Program(true, "BcuTablesWrite " + enMspType, strTablesFile, strHexFile, strMapFile);
        }

        /// <summary>
        /// Records the operation with each file and its size, in steps of 25 %.
        /// </summary>
        private void Program(bool boTables, string strOperation, params string[] astrFiles)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    foreach (string strFile in astrFiles)
                    {
                        strOperation += " " + strFile + " (" + new FileInfo(strFile).Length + " bytes)";
                    }
                    for (byte bProgress = 0; bProgress <= 100; bProgress += 25)
                    {
                        if (boTables && OnBcuTablesProgressIndication != null)
                        {
                            OnBcuTablesProgressIndication(bProgress);
                        }
                        else if (!boTables && OnBcuFirmwareProgressIndication != null)
                        {
                            OnBcuFirmwareProgressIndication(bProgress);
                        }
                    }
                    Record(strOperation);
                    if (boTables && OnBcuTablesCompleted != null)
                    {
                        OnBcuTablesCompleted();
                    }
                    else if (!boTables && OnBcuFirmwareCompleted != null)
                    {
                        OnBcuFirmwareCompleted();
                    }
                }
                catch (Exception clException)
                {
                    if (OnExceptionOccured != null)
                    {
                        OnExceptionOccured(clException);
                    }
                }
            });
        }

        private void Record(string strLine)
        {
            lock (this)
            {
                File.AppendAllText(m_strLogFile, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss ") + strLine + "\n");
            }
        }
    }
}
