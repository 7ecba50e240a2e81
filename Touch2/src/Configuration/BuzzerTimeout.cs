namespace Configuration
{
    /// <summary>
    /// How long an alarm sounds, as the configurator numbers it.
    /// </summary>
    public enum BuzzerTimeout : byte
    {
        Max1Minute = 0,
        Max5Minutes = 1,
        Max10Minutes = 2,
        Unlimited = 3
    }
}
