namespace FileHandling.Coding
{
    /// <summary>
    /// The device's KNX serial number (6 bytes).
    /// </summary>
    public class SerialNumber
    {
        private byte[] m_abSerialNumber;

        public SerialNumber(byte[] abSerialNumber)
        {
            m_abSerialNumber = abSerialNumber;
        }

        /// <summary>
        /// Returns the serial number bytes, most significant first.
        /// </summary>
        public byte[] abGetRawSerialNumber()
        {
            return m_abSerialNumber;
        }
    }
}
