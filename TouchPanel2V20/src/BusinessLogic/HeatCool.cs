namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether a thermostat heats, cools or both, in one or two levels.
	/// </summary>
	[LocalizedText("Enum_HeatCool")]
	public enum HeatCool : byte
	{
		Heat,
		Cool,
		Heat2Level,
		Cool2Level,
		HeatAndCool
	}
}
