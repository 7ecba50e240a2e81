namespace Configuration
{
    /// <summary>
    /// Scene value of a 1-bit channel, as the configurator numbers it (0 off, 1 on,
    /// 2 don't care).
    /// </summary>
    public enum SceneValue1Bit : byte
    {
    }
}
