namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Control mode of the second level of a thermostat.
	/// </summary>
	[LocalizedText("Enum_HeatCoolModeLevel2")]
	public enum HeatCoolModeLevel2 : byte
	{
		Switching,
		Continuous
	}
}
