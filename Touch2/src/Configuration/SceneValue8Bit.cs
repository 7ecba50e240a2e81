namespace Configuration
{
    /// <summary>
    /// Scene value of a 1-byte channel, as the configurator numbers it (0..255, 2 = don't care,
    /// 3 and 4 reserved).
    /// </summary>
    public enum SceneValue8Bit : byte
    {
    }
}
