namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Step of a manual setpoint change on a thermostat.
	/// </summary>
	[LocalizedText("Enum_StepSize")]
	public enum StepSize : byte
	{
		Step01,
		Step02,
		Step05,
		Step10
	}
}
