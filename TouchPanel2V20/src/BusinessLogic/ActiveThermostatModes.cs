namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Operating modes a thermostat control element offers on the panel.
	/// </summary>
	[LocalizedText("Enum_ActiveThermostatModes")]
	public enum ActiveThermostatModes : byte
	{
		StandByComfort,
		StandByComfortNight,
		StandByComfortProtection,
		StandByComfortNightProtection
	}
}
