namespace Configuration
{
    /// <summary>
    /// How a unit shows itself: by symbol or by text (configurator: Symbol = 0, Text = 1); the
    /// panel's own units use 2 and above.
    /// </summary>
    public enum ViewMode : byte
    {
        ViewModeIcon = 0,
        Image = 2,
        SINGLE_ICON = 3,
        IconOnly = 4,
        WATextOnly = 5,
        ButtonText = 6
    }
}
