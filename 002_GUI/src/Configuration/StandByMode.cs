namespace Configuration
{
    /// <summary>
    /// What the panel shows in stand-by (configurator: DisplayOff = 0, StaticPicture = 1,
    /// SlideShow = 2, NoStandBy = 3).
    /// </summary>
    public enum StandByMode : byte
    {
        DisplayOff = 0,
        DiaShowGuiOff = 2,
        Off = 3
    }
}
