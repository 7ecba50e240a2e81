namespace Configuration
{
    /// <summary>
    /// Control and output of a thermostat channel, as the configurator numbers it: two-point or
    /// PI control, sent as a switch or as a continuous value (DPT 5.001).
    /// </summary>
    public enum HeatCoolMode : byte
    {
        Switching2Point = 0,
        SwitchingPI = 1,
        Continuous2Point = 2,
        ContinuousPI = 3
    }
}
