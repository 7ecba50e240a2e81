namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Value of a 1-bit telegram.
	/// </summary>
	[LocalizedText("Enum_OnOffTelegram")]
	public enum OnOffTelegram : byte
	{
		Off = 0,
		On = 1
	}
}
