/*
 * Names each element type of the configuration image by its byte code; Page and every
 * InteractionUnit record theirs in enParamDesc.
 */
namespace Configuration
{
    /// <summary>
    /// Type of an element of the configuration image (the configurator's numbers); the system
    /// pages and their units use 31 and above.
    /// </summary>
    public enum ParamDesc : byte
    {
        StartIndicator = 0,
        PageGeneric = 1,
        PageNavigation = 2,
        PageFunction = 3,
        PageFunctionPredefined = 4,
        Container = 5,
        Button = 6,
        BoolState = 7,
        ValueState = 8,
        ValueView = 9,
        ValueSet = 10,
        ThermostatControl = 11,
        SwitchControl = 12,
        /// <summary>
        /// No member has the value 13, so a code of 13 has no name in this enum; the numbering
        /// skips from SwitchControl to GeneralSettings.
        /// </summary>
        GeneralSettings = 14,
        Thermostat = 15,
        TimerGeneral = 16,
        TimerChannel = 17,
        TimerSwitchTime = 18,
        AlarmGeneral = 19,
        AlarmMessage = 20,
        PresenceSimulationGeneral = 21,
        PresenceSimulationChannel = 22,
        /// <summary>
        /// Codes 23 to 25 match the LogicGate, LogicInput and LogicOutput classes: a gate carries
        /// 23, and the units in its clInteractionUnits carry 24 or 25.
        /// </summary>
        LogicGate = 23,
        LogicInput = 24,
        LogicOutput = 25,
        SceneConfiguration = 26,
        SceneDatatypeValue = 27,
        SceneValue = 28,
        Locking = 29,
        PasswordUser = 30,
        TCommissioning = 31,
        TPhysicalAddressView = 32,
        TProgramButton = 33,
        TProgramButtonView = 34,
        DataExchange = 35,
        ButtonRead = 36,
        Clock = 37,
        SCRIPT_EXECUTE = 38,
        SYSTEM_MENU = 39,
        TEMPLATE_BUTTON = 40,
        strSignalizationPage = 41,
        strButton = 42,
        strButtonFeedbackIA = 43,
        strValueDisplayIA = 44
    }
}
