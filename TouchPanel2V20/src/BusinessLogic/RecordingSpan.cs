namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Time span the presence simulation records and plays back.
	/// </summary>
	[LocalizedText("Enum_RecordingSpan")]
	public enum RecordingSpan : byte
	{
		Day,
		Week
	}
}
