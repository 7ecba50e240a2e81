namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Height of a picture in cells.
	/// </summary>
	[LocalizedText("Enum_PictureHeight")]
	public enum PictureHeight : ushort
	{
		Size1 = 1,
		Size2,
		Size3,
		Size4,
		Size5,
		Size6
	}
}
