namespace Configuration
{
    /// <summary>
    /// What the panel shows in stand-by (configurator: DisplayOff = 0, StaticPicture = 1,
    /// SlideShow = 2, NoStandBy = 3). DiaShowGuiOff, which switches the display off, is the
    /// display-off mode.
    /// </summary>
    public enum StandByMode : byte
    {
        DisplayOff = 0,
        DiaShowGuiOff = DisplayOff,
        SlideShow = 2,
        Off = 3
    }
}
