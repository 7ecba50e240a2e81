namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// What the clock of the panel shows.
	/// </summary>
	[LocalizedText("Enum_ClockViewMode")]
	public enum ClockViewMode : byte
	{
		None,
		TimeOnly,
		DateOnly,
		TimeAndDate
	}
}
