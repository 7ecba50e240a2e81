namespace Configuration
{
    /// <summary>
    /// Function of a timer channel, as the configurator numbers it.
    /// </summary>
    public enum TimeChannelFunc : byte
    {
        Switch = 0,
        Value = 1,
        Scene = 2,
        ThermostatMode = 3
    }
}
