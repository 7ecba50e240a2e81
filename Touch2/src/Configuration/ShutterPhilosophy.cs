namespace Configuration
{
    /// <summary>
    /// Shutter control (configurator: EIB = 0, Alternative = 1).
    /// </summary>
    public enum ShutterPhilosophy : byte
    {
        Standard = 0
    }
}
