namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// When a fan coil thermostat starts the fan while heating.
	/// </summary>
	[LocalizedText("Enum_WarmStartMode")]
	public enum WarmStartMode : byte
	{
		ByDelay,
		ByWaterTemperature
	}
}
