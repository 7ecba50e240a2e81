namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether an object switches the display off in standby, and with which telegram.
	/// </summary>
	[LocalizedText("Enum_DisplayStandByOff")]
	public enum DisplayStandByOff : byte
	{
		None,
		OneZero,
		ZeroOne
	}
}
