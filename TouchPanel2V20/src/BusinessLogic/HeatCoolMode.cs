namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Control mode of a thermostat channel: switching or continuous, 2-point or PI.
	/// </summary>
	[LocalizedText("Enum_HeatCoolMode")]
	public enum HeatCoolMode : byte
	{
		Switching2Point,
		SwitchingPI,
		Continuous2Point,
		ContinuousPI
	}
}
