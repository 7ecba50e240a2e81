namespace Configuration
{
    /// <summary>
    /// Scene mode, as the configurator numbers it (All = 0, Selective = 1).
    /// </summary>
    public enum SceneMode : byte
    {
    }
}
