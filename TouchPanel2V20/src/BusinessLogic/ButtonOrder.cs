namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Order in which the elements of a page fill its cells.
	/// </summary>
	[LocalizedText("Enum_ButtonOrder")]
	public enum ButtonOrder : byte
	{
		DownThenRight,
		RightThenDown
	}
}
