namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Which temperature a thermostat page shows.
	/// </summary>
	[LocalizedText("Enum_ShowRoomTemperature")]
	public enum ShowRoomTemperature : byte
	{
		CurrentValue,
		Setpoint
	}
}
