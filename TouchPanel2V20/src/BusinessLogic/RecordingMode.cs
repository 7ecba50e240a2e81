namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Mode of the presence simulation.
	/// </summary>
	[LocalizedText("Enum_RecordingMode")]
	public enum RecordingMode : byte
	{
		Stop,
		Record,
		Play
	}
}
