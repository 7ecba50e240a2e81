namespace GUI
{
    /// <summary>
    /// Place of a shortcut button in the shortcut bar.
    /// </summary>
    public enum ShortcutPosition
    {
        First,
        Second,
        Third
    }
}
