namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// State of a logic input after a reset.
	/// </summary>
	[LocalizedText("Enum_LogicState")]
	public enum LogicState : byte
	{
		Off,
		On
	}
}
