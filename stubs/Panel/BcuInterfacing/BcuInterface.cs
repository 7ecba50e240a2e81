// Stand-in for the panel's bus coupler (BCU) and the KNX bus behind it. It holds the object values,
// answers a read with OnObjectUpdated, logs every telegram the panel sends to the bus log, delivers
// telegrams appended to the bus input file as OnObjectUpdated, and indicates the coupler's reset half
// a second after it is opened. Bus log: TOUCH2_BUS_LOG, bus input: TOUCH2_BUS_INPUT; without them
// BusLog.txt and BusInput.txt in the interface's directory. A line of either is "<object number> <value bytes in hex>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace BcuInterfacing
{
    public class BcuInterface
    {
        public delegate void ObjectUpdatedEventHandler(byte bObjectNumber, byte[] abObjectValue);
        public delegate void ResetIndicationEventHandler();
        public delegate void LearnModeChangedEventHandler(bool boLearnModeOn);
        public delegate void ExceptionOccuredEventHandler(Exception clException);

        public event ObjectUpdatedEventHandler OnObjectUpdated;
        public event ResetIndicationEventHandler OnResetIndication;
        public event LearnModeChangedEventHandler OnLearnModeChanged;
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        /// <summary>
        /// Version of the coupler's firmware: main version in the high nibble, sub version in the low one
        /// </summary>
        private const byte m_cbBcuVersion = 0x21;

        private Dictionary<byte, byte[]> m_clObjectValues = new Dictionary<byte, byte[]>();
        private string m_strBusLog;
        private string m_strBusInput;
        private long m_lBusInputPosition;
        private bool m_boLearnMode;

        public BcuInterface(string strPort, int sdwBaudRate, string strDirectory, FileHandling.Logging.LogLevel enLogLevel)
        {
            Directory.CreateDirectory(strDirectory);
            m_strBusLog = Environment.GetEnvironmentVariable("TOUCH2_BUS_LOG") ?? Path.Combine(strDirectory, "BusLog.txt");
            m_strBusInput = Environment.GetEnvironmentVariable("TOUCH2_BUS_INPUT") ?? Path.Combine(strDirectory, "BusInput.txt");
        }

        /// <summary>
        /// Opens the link; the bus input is read from its current end on.
        /// </summary>
        public void Open()
        {
            m_lBusInputPosition = File.Exists(m_strBusInput) ? new FileInfo(m_strBusInput).Length : 0;
            Thread clThread = new Thread(new ThreadStart(BusInput));
            clThread.IsBackground = true;
            clThread.Start();
        }

        public void ReadObjectValue(byte bObjectNumber)
        {
            Log("read " + bObjectNumber);
            if (OnObjectUpdated != null)
            {
                OnObjectUpdated(bObjectNumber, abGetObjectValue(bObjectNumber));
            }
        }

        public void WriteObjectValue(byte bObjectNumber, byte[] abObjectValue)
        {
            lock (m_clObjectValues)
            {
                m_clObjectValues[bObjectNumber] = (byte[])abObjectValue.Clone();
            }
            Log("write " + bObjectNumber + " " + BitConverter.ToString(abObjectValue).Replace('-', ' '));
        }

        /// <summary>
        /// Returns the object value; an object never written or received holds one zero byte.
        /// </summary>
        public byte[] abGetObjectValue(byte bObjectNumber)
        {
            lock (m_clObjectValues)
            {
                byte[] abObjectValue;
                return m_clObjectValues.TryGetValue(bObjectNumber, out abObjectValue) ? (byte[])abObjectValue.Clone() : new byte[1];
            }
        }

        public void ToggleLearnMode()
        {
            m_boLearnMode = !m_boLearnMode;
            if (OnLearnModeChanged != null)
            {
                OnLearnModeChanged(m_boLearnMode);
            }
        }

        /// <summary>
        /// Returns the physical address of an unprogrammed device, 15.15.255.
        /// </summary>
        public PhysicalAddress clGetPhysicalAddress()
        {
            return new PhysicalAddress(0xFFFF);
        }

        public byte bGetBcuVersion()
        {
            return m_cbBcuVersion;
        }

        private void Log(string strTelegram)
        {
            lock (m_clObjectValues)
            {
                File.AppendAllText(m_strBusLog, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff ") + strTelegram + "\n");
            }
        }

        /// <summary>
        /// The coupler indicates its reset once it has restarted, then every complete line appended
        /// to the bus input is taken as a telegram received: the object takes the value and
        /// OnObjectUpdated is raised.
        /// </summary>
        private void BusInput()
        {
            Thread.Sleep(500);
            if (OnResetIndication != null)
            {
                OnResetIndication();
            }
            while (true)
            {
                Thread.Sleep(100);
                try
                {
                    if (!File.Exists(m_strBusInput) || new FileInfo(m_strBusInput).Length <= m_lBusInputPosition)
                    {
                        continue;
                    }
                    byte[] abData;
                    using (FileStream clStream = new FileStream(m_strBusInput, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        clStream.Position = m_lBusInputPosition;
                        abData = new byte[clStream.Length - m_lBusInputPosition];
                        clStream.Read(abData, 0, abData.Length);
                    }
                    int sdwLength = Array.LastIndexOf(abData, (byte)'\n') + 1;
                    m_lBusInputPosition += sdwLength;
                    foreach (string strLine in Encoding.ASCII.GetString(abData, 0, sdwLength).Split('\n'))
                    {
                        string[] astrFields = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (astrFields.Length < 2)
                        {
                            continue;
                        }
                        byte bObjectNumber = byte.Parse(astrFields[0]);
                        byte[] abObjectValue = new byte[astrFields.Length - 1];
                        for (int sdwIndex = 1; sdwIndex < astrFields.Length; sdwIndex++)
                        {
                            abObjectValue[sdwIndex - 1] = Convert.ToByte(astrFields[sdwIndex], 16);
                        }
                        lock (m_clObjectValues)
                        {
                            m_clObjectValues[bObjectNumber] = abObjectValue;
                        }
                        if (OnObjectUpdated != null)
                        {
                            OnObjectUpdated(bObjectNumber, abObjectValue);
                        }
                    }
                }
                catch (Exception clException)
                {
                    if (OnExceptionOccured != null)
                    {
                        OnExceptionOccured(clException);
                    }
                }
            }
        }
    }
}
