namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Index of an element's image in the element tree image list. Image 31 is the internal
	/// communication object.
	/// </summary>
	public enum UIElementImageIndex
	{
		FunctionPages,
		FunctionPage,
		FunctionButton,
		CommunicationObject = 3,
		NavigationPage,
		NavigationButton,
		Container,
		ValueView,
		ValueSet,
		ValueState,
		BoolState,
		PictureBox,
		ShortcutBar,
		SwitchControl,
		ThermostatControl,
		Root = 15,
		MainNavigationPage,
		NonVisualFunctionsPage,
		Timer,
		TimerChannel,
		TimerSwitchTime,
		SceneModule,
		Scene,
		SceneChannel,
		AlarmMessage,
		LogicGate,
		LogicInput,
		LogicOutput,
		LockModule,
		PresenceSimulation,
		PresenceSimulationChannel,
		Thermostat = 32,
		User,
		User_Admin
	}
}
