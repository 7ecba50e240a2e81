using System;
using System.IO;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Holds the raw bytes of an external file, serialized together with the object graph.
    /// </summary>
    [Serializable]
    public class ExternalFileData
    {
        private byte[] m_abData;
    
        public ExternalFileData()
        {
        }

        public byte[] Data
        {
            get { return m_abData; }
            set { m_abData = value; }
        }

        /// <summary>
        /// Reads a file into memory
        /// </summary>
        /// <param name="strPath">File path</param>
        /// <returns>A 'ExternalFileData' instance</returns>
        public static ExternalFileData LoadFromFile(string strPath) 
        {
            ExternalFileData clExternalFile = new ExternalFileData();
            using (System.IO.FileStream clInFile = new System.IO.FileStream(strPath, FileMode.Open, FileAccess.Read))
            {
                // The whole file is buffered into one array sized from the stream length.
                byte[] abBytes = new byte[clInFile.Length];
                clInFile.Read(abBytes, 0, abBytes.Length);
                clExternalFile.Data = abBytes;
            }
            return clExternalFile;
        }

        /// <summary>
        /// Saves a file based on it's ExternalFileData class
        /// </summary>
        /// <param name="strPath">File path where to save</param>
        public void SaveToFile(string strPath) 
        {
            // FileMode.Create truncates an existing file. With Data null, an empty file is left
            // behind.
            using (FileStream clOutFile = new FileStream(strPath, FileMode.Create, FileAccess.Write)) 
            {
                if (Data != null)
                {
                    clOutFile.Write(Data, 0, Data.Length);
                }
            }
        }
    }
}
