namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Direction in which a thermostat corrects the measured temperature.
	/// </summary>
	[LocalizedText("Enum_OffsetSign")]
	public enum OffsetSign : byte
	{
		Increase,
		Decrease
	}
}
