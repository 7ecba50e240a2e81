namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Preset controller parameters of a thermostat for the kind of cooling system.
	/// </summary>
	[LocalizedText("Enum_CoolParameters")]
	public enum CoolParameters : byte
	{
		Ceiling,
		FanCoil,
		SplitUnit,
		Custom
	}
}
