using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using FileHandling.Logging;

namespace TableManagement
{
    /// <summary>
    /// Holds the panel's internal objects (numbered from 256), which the internal tables
    /// (tables_i.hex) define, and links them as the bus links external objects: a value written
    /// to an object that may transmit reaches every object that may be written and shares its
    /// first internal group address. Each such object raises OnObjectUpdated. The values are kept
    /// in the base directory, so they survive a restart with the same tables.
    /// </summary>
    public class TableManager
    {
        public delegate void ObjectUpdateEventHandler(ushort wObjectNumber, byte[] abObjectValue);
        public delegate void ExceptionOccuredEventHandler(Exception clException);

        public event ObjectUpdateEventHandler OnObjectUpdated;
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "TableManager.log";
        private const string m_cstrFileNameObjectValues = "ObjectValues.txt";
        private const ushort m_cwFirstObjectNumber = 256;
        private const byte m_cbFlagWrite = 0x10;
        private const byte m_cbFlagTransmit = 0x40;

        private string m_strInternalObjectsTable;
        private string m_strFileObjectValues;
        private FileLoggerTxt m_clLogFile;
        private object m_clLock = new object();
        /// <summary>
        /// Flags of each object, indexed by object number - 256.
        /// </summary>
        private byte[] m_abFlags = new byte[0];
        /// <summary>
        /// Associations in table order: group address index and object number.
        /// </summary>
        private ushort[] m_awAssociationGroups = new ushort[0];
        private ushort[] m_awAssociationObjects = new ushort[0];
        private Dictionary<ushort, byte[]> m_clObjectValues = new Dictionary<ushort, byte[]>();

        /// <param name="strInternalObjectsTable">Path of tables_i.hex.</param>
        /// <param name="strDirectoryBase">Directory of the log file and the object values.</param>
        public TableManager(string strInternalObjectsTable, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_strInternalObjectsTable = strInternalObjectsTable;
            Directory.CreateDirectory(strDirectoryBase);
            m_strFileObjectValues = Path.Combine(strDirectoryBase, m_cstrFileNameObjectValues);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
        }

        /// <summary>
        /// Reads the internal tables and restores the object values kept since the tables were
        /// written; each restored object that may be written raises OnObjectUpdated.
        /// </summary>
        public void Init()
        {
            List<ushort> clRestored = new List<ushort>();
            try
            {
                lock (m_clLock)
                {
                    byte[] abMemory = abReadIntelHex(m_strInternalObjectsTable);
                    int sdwAssociationTable = wGetWord(abMemory, 0x0802);
                    int sdwObjectTable = wGetWord(abMemory, 0x0804);

                    int sdwCount = wGetWord(abMemory, sdwAssociationTable);
                    m_awAssociationGroups = new ushort[sdwCount];
                    m_awAssociationObjects = new ushort[sdwCount];
                    for (int i = 0; i < sdwCount; i++)
                    {
                        m_awAssociationGroups[i] = wGetWord(abMemory, sdwAssociationTable + 2 + 4 * i);
                        m_awAssociationObjects[i] = wGetWord(abMemory, sdwAssociationTable + 4 + 4 * i);
                    }

                    // Each object entry: RAM address (2 bytes), flags, type.
                    m_abFlags = new byte[wGetWord(abMemory, sdwObjectTable)];
                    for (int i = 0; i < m_abFlags.Length; i++)
                    {
                        m_abFlags[i] = abMemory[sdwObjectTable + 6 + 4 * i];
                    }
                    m_clLogFile.WriteLine("Internal objects: " + m_abFlags.Length + ", associations: " + sdwCount, LogCategory.Info);

                    m_clObjectValues.Clear();
                    if (File.Exists(m_strFileObjectValues) && File.GetLastWriteTime(m_strFileObjectValues) >= File.GetLastWriteTime(m_strInternalObjectsTable))
                    {
                        // One line per object: number, then the value in hexadecimal.
                        foreach (string strLine in File.ReadAllLines(m_strFileObjectValues))
                        {
                            string[] astrParts = strLine.Split(' ');
                            ushort wObjectNumber = ushort.Parse(astrParts[0]);
                            byte[] abValue = new byte[astrParts[1].Length / 2];
                            for (int i = 0; i < abValue.Length; i++)
                            {
                                abValue[i] = byte.Parse(astrParts[1].Substring(2 * i, 2), NumberStyles.HexNumber);
                            }
                            if (boIsValidObject(wObjectNumber))
                            {
                                m_clObjectValues[wObjectNumber] = abValue;
                                clRestored.Add(wObjectNumber);
                            }
                        }
                    }
                }
                foreach (ushort wObjectNumber in clRestored)
                {
                    if ((m_abFlags[wObjectNumber - m_cwFirstObjectNumber] & m_cbFlagWrite) != 0)
                    {
                        ObjectUpdated(wObjectNumber, m_clObjectValues[wObjectNumber]);
                    }
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Initializing table manager failed.", clException));
            }
        }

        /// <summary>
        /// Writes an internal object. If it may transmit, the value goes to the objects linked by
        /// its first group address.
        /// </summary>
        public void WriteObjectValue(ushort wObjectNumber, byte[] abObjectValue)
        {
            List<ushort> clUpdated = new List<ushort>();
            lock (m_clLock)
            {
                if (!boIsValidObject(wObjectNumber))
                {
                    throw new UserExceptions.UserException("Invalid internal object number: " + wObjectNumber);
                }
                m_clObjectValues[wObjectNumber] = abObjectValue;
                m_clLogFile.WriteLine("Write object " + wObjectNumber + ": " + BitConverter.ToString(abObjectValue), LogCategory.Interactive);

                int sdwSending = Array.IndexOf(m_awAssociationObjects, wObjectNumber);
                if ((m_abFlags[wObjectNumber - m_cwFirstObjectNumber] & m_cbFlagTransmit) != 0 && sdwSending >= 0)
                {
                    for (int i = 0; i < m_awAssociationGroups.Length; i++)
                    {
                        ushort wObject = m_awAssociationObjects[i];
                        if (m_awAssociationGroups[i] == m_awAssociationGroups[sdwSending] && wObject != wObjectNumber && boIsValidObject(wObject)
                            && (m_abFlags[wObject - m_cwFirstObjectNumber] & m_cbFlagWrite) != 0 && !clUpdated.Contains(wObject))
                        {
                            m_clObjectValues[wObject] = abObjectValue;
                            clUpdated.Add(wObject);
                        }
                    }
                }
                SaveObjectValues();
            }
            foreach (ushort wObject in clUpdated)
            {
                ObjectUpdated(wObject, abObjectValue);
            }
        }

        /// <summary>
        /// Value of an internal object; null while it has none.
        /// </summary>
        public byte[] abGetObjectValue(ushort wObjectNumber)
        {
            lock (m_clLock)
            {
                byte[] abValue;
                m_clObjectValues.TryGetValue(wObjectNumber, out abValue);
                return abValue;
            }
        }

        private bool boIsValidObject(ushort wObjectNumber)
        {
            return wObjectNumber >= m_cwFirstObjectNumber && wObjectNumber - m_cwFirstObjectNumber < m_abFlags.Length;
        }

        private void SaveObjectValues()
        {
            List<string> clLines = new List<string>();
            foreach (KeyValuePair<ushort, byte[]> clEntry in m_clObjectValues)
            {
                clLines.Add(clEntry.Key + " " + BitConverter.ToString(clEntry.Value).Replace("-", ""));
            }
            File.WriteAllLines(m_strFileObjectValues, clLines.ToArray());
        }

        private void ObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
        {
            if (OnObjectUpdated != null)
            {
                OnObjectUpdated(wObjectNumber, abObjectValue);
            }
        }

        private void ExceptionOccured(Exception clException)
        {
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }

        private static ushort wGetWord(byte[] abMemory, int sdwAddress)
        {
            return (ushort)((abMemory[sdwAddress] << 8) | abMemory[sdwAddress + 1]);
        }

        /// <summary>
        /// Reads the data records of an Intel-HEX file into a 64 KiB memory image.
        /// </summary>
        private static byte[] abReadIntelHex(string strFile)
        {
            byte[] abMemory = new byte[0x10000];
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                if (strLine.StartsWith(":") && strLine.Substring(7, 2) == "00")
                {
                    int sdwLength = int.Parse(strLine.Substring(1, 2), NumberStyles.HexNumber);
                    int sdwAddress = int.Parse(strLine.Substring(3, 4), NumberStyles.HexNumber);
                    for (int i = 0; i < sdwLength; i++)
                    {
                        abMemory[sdwAddress + i] = byte.Parse(strLine.Substring(9 + 2 * i, 2), NumberStyles.HexNumber);
                    }
                }
            }
            return abMemory;
        }
    }
}
