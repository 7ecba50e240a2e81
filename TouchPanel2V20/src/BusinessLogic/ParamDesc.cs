namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Kind of an element in the image; written after the element size.
	/// </summary>
	public enum ParamDesc : byte
	{
		StartIndicator,
		PageGeneric,
		PageNavigation,
		PageFunction,
		PageFunctionPredefined,
		Container,
		Button,
		BoolState,
		ValueState,
		ValueView,
		ValueSet,
		ThermostatControl,
		SwitchControl,
		PictureBox,
		GeneralSettings,
		Thermostat,
		TimerGeneral,
		TimerChannel,
		TimerSwitchTime,
		AlarmGeneral,
		AlarmMessage,
		PresenceSimulationGeneral,
		PresenceSimulationChannel,
		LogicGate,
		LogicInput,
		LogicOutput,
		SceneConfiguration,
		SceneDatatypeValue,
		SceneValue,
		Locking,
		PasswordUser
	}
}
