namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether an object reports presence (ends standby), and with which telegram.
	/// </summary>
	[LocalizedText("Enum_Presence")]
	public enum Presence : byte
	{
		Inactive,
		OneZero,
		ZeroOne
	}
}
