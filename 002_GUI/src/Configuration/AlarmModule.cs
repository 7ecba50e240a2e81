namespace Configuration
{
    /// <summary>
    /// General part of the alarm page; it is the first unit of that page.
    /// </summary>
    public class AlarmModule : InteractionUnit
    {
        public Volume enVolume;
    }
}
