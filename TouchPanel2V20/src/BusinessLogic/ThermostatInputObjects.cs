namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether the operating mode of a thermostat is set by single 1-bit objects or one KNX mode object.
	/// </summary>
	[LocalizedText("Enum_ThermostatInputObjects")]
	public enum ThermostatInputObjects : byte
	{
		SingleObjects,
		Konnex
	}
}
