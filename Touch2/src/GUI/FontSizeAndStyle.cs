namespace GUI
{
    /// <summary>
    /// The fonts of GUI.CreateFont: small for titles and values, large for captions.
    /// </summary>
    public enum FontSizeAndStyle
    {
        Small,
        Large
    }
}
