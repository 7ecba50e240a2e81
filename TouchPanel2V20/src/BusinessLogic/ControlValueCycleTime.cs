namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Cycle time for sending the control value of a thermostat.
	/// </summary>
	[LocalizedText("Enum_ControlValueCycleTime")]
	public enum ControlValueCycleTime : byte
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
