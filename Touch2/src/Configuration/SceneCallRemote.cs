namespace Configuration
{
    /// <summary>
    /// Reaction to a scene call from the bus, as the configurator numbers it (PlayIdle = 0).
    /// </summary>
    public enum SceneCallRemote : byte
    {
    }
}
