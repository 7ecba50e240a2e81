namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether an element shows a symbol or a text.
	/// </summary>
	[LocalizedText("Enum_ViewMode")]
	public enum ViewMode : byte
	{
		Symbol,
		Text
	}
}
