using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace DeviceSettings
{
    /// <summary>
    /// Fonts added to the system from font files.
    /// </summary>
    public static class FontHandler
    {
        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern int AddFontResource(string strFileName);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        private static extern bool RemoveFontResource(string strFileName);

        /// <summary>
        /// Adds the font of the file to the system and returns its name.
        /// </summary>
        public static string strAddFont(string strFileName)
        {
            if (AddFontResource(strFileName) == 0)
            {
                throw new DeviceSettingsException("The font " + strFileName + " could not be added!");
            }
            using (PrivateFontCollection clFonts = new PrivateFontCollection())
            {
                clFonts.AddFontFile(strFileName);
                return clFonts.Families[0].Name;
            }
        }

        /// <summary>
        /// Removes the font of the file from the system, so the file can be deleted.
        /// </summary>
        public static void RemoveFont(string strFileName)
        {
            RemoveFontResource(strFileName);
        }
    }
}
