namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
    /// <summary>
    /// The first two values must equal the Guid attributes on UiPlugInAdapter and
    /// HawkPlugInAdapter; change each pair together.
    /// </summary>
    public class Guids
    {
        /// <summary>
        /// Class ID of Ui PlugIn.
        /// </summary>
        public const string UiPlugInGuid = "330C2207-EDB8-4D17-9CF0-C7CE358368C7";
        /// <summary>
        /// Class ID of Hawk PlugIn.
        /// </summary>
        public const string HawkPlugInGuid = "6012F6F8-E680-4F93-9EC1-FC2948EEAD93";
        /// <summary>
        /// Class ID of organizer PlugIn (no data transformation necessary).
        /// </summary>
        public const string DataPlugInGuid = "216DB12A-9882-476F-8D92-47FE446CED86";
    }
}
