namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Preset controller parameters of a thermostat for the kind of heating system.
	/// </summary>
	[LocalizedText("Enum_HeatParameters")]
	public enum HeatParameters : byte
	{
		WarmWater,
		Floor,
		Electric,
		FanCoil,
		SplitUnit,
		Custom
	}
}
