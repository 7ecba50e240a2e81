namespace Configuration
{
    /// <summary>
    /// General part of the alarm page; it is the first unit of that page.
    /// </summary>
    public class AlarmModule : InteractionUnit
    {
        public Volume enVolume;
        public ushort wMaxEntryCount;
        /// <summary>
        /// Full path of the custom alarm sound (alarm\ in the image folder); "" for the standard sound.
        /// </summary>
        public string strSoundFile;
    }
}
