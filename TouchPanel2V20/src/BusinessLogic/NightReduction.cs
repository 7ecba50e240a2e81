namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether an object switches to night brightness, and with which telegram.
	/// </summary>
	[LocalizedText("Enum_NightReduction")]
	public enum NightReduction : byte
	{
		None,
		OneZero,
		ZeroOne
	}
}
