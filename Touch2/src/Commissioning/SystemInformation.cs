using System.Collections.Generic;

namespace Commissioning
{
    /// <summary>
    /// What the hash table (hashtable.xml) of a configuration image says: its format version
    /// and the MD5 hash code of each file, by the file's path in the image (lower case, '/'
    /// between directories).
    /// </summary>
    public class SystemInformation
    {
        public string strVersion;
        public Dictionary<string, string> clHashCodes;

        public SystemInformation()
        {
            strVersion = "";
            clHashCodes = new Dictionary<string, string>();
        }
    }
}
