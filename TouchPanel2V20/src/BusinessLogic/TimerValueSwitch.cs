namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Value a switching timer channel sends.
	/// </summary>
	[LocalizedText("Enum_TimerValueSwitch")]
	public enum TimerValueSwitch : byte
	{
		OffUp,
		OnDown
	}
}
