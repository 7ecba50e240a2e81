namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Cycle time of a thermostat output or of sending the room temperature.
	/// </summary>
	[LocalizedText("Enum_OutputCycleTime")]
	public enum OutputCycleTime : byte
	{
		Inactive,
		Cycle1Minute,
		Cycle2Minutes,
		Cycle5Minutes,
		Cycle10Minutes,
		Cycle15Minutes,
		Cycle30Minutes,
		Cycle60Minutes
	}
}
