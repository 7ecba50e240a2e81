namespace Configuration
{
    /// <summary>
    /// Function of the left button of a pair (configurator: On = 0, Off = 1).
    /// </summary>
    public enum ButtonFunctionLeft : byte
    {
        OnBrighterUp = 0
    }
}
