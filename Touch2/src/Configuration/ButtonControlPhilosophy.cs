namespace Configuration
{
    /// <summary>
    /// One button or a pair of buttons (configurator: OneButton = 0, TwoButton = 1); the
    /// panel's own buttons use 2 and above.
    /// </summary>
    public enum ButtonControlPhilosophy : byte
    {
        TwoButtons = 1,
        UpDown = TwoButtons,
        MomentaryPushButton = 2,
        SIMPLE_BUTTON = 3,
        Value = 4,
        Undefined = 5
    }
}
