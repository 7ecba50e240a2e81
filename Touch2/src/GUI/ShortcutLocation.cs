namespace GUI
{
    /// <summary>
    /// Where a shortcut button is: in a cell of the page or in the shortcut bar.
    /// </summary>
    public enum ShortcutLocation
    {
        Page,
        ShortcutBar
    }
}
