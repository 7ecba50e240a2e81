namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Sound played for an alarm: the built-in one or a sound file of the project.
	/// </summary>
	[LocalizedText("Enum_AlarmSoundType")]
	public enum AlarmSoundType : byte
	{
		Standard,
		Custom
	}
}
