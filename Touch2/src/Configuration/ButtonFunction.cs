namespace Configuration
{
    /// <summary>
    /// Function of a button (also the door opener function). The values below 0x80 are the
    /// configurator's: the high nibble is the main function, and for Scene1..8 the low three
    /// bits are the scene index. Functions of the panel's own buttons use 0x80 and above.
    /// </summary>
    public enum ButtonFunction : byte
    {
        SwitchOnOff = 0x00,
        SwitchToggle = 0x01,
        ToggleOnOff = SwitchToggle,
        SwitchOn = 0x02,
        WriteZeroOne = SwitchOn,
        SwitchOff = 0x03,
        WriteOneZero = SwitchOff,
        SwitchPushButton = 0x04,
        TurnOnOff = SwitchPushButton,
        SwitchValue = 0x05,
        TurnOffOn = SwitchValue,
        DimBrighterDarker = 0x10,
        DimBrighter = 0x11,
        DimDarker = 0x12,
        ShutterUpDown = 0x20,
        ShutterUp = 0x21,
        ShutterDown = 0x22,
        ShutterFairUp = 0x23,
        ShutterFairDown = 0x24,
        Scene1 = 0x30,
        Scene2 = 0x31,
        Scene3 = 0x32,
        Scene4 = 0x33,
        Scene5 = 0x34,
        Scene6 = 0x35,
        Scene7 = 0x36,
        Scene8 = 0x37,
        SceneSpecial1 = 0x40,
        SceneSpecial2 = 0x41,
        ValueTransmitter = 0x50,
        Navigation = 0x60,
        Browser = 0x70,
        NetworkStream = 0xF0,
        None = 0x80,
        NoFunction = None,
        LanguageSwitch = 0x81,
        CallDoorOpener = 0x82,
        CancelDoorOpener = 0x83,
        SwitchInteractionPage = 0x84,
        ReadWriteV2 = 0x85,
        EXECUTE_SCRIPT = 0x86,
        PAGE_EXIT = 0x87,
        ValueUp_ValueDown = 0x90,
        ValueDown_ValueUp = 0x91,
        ThermostatSetpoint = 0xA0,
        ThermostatMode = 0xA1
    }
}
