namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// What the panel shows in standby.
	/// </summary>
	[LocalizedText("Enum_StandByMode")]
	public enum StandByMode : byte
	{
		DisplayOff,
		StaticPicture,
		SlideShow,
		NoStandBy
	}
}
