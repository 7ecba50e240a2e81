namespace Configuration
{
    /// <summary>
    /// What a thermostat controls, as the configurator numbers it.
    /// </summary>
    public enum HeatCool : byte
    {
        Heat = 0,
        Cool = 1,
        Heat2Level = 2,
        Cool2Level = 3,
        HeatAndCool = 4
    }
}
