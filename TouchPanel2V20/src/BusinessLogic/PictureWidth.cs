namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Width of a picture in cells.
	/// </summary>
	[LocalizedText("Enum_PictureWidth")]
	public enum PictureWidth : ushort
	{
		Size1 = 1,
		Size2,
		Size3
	}
}
