namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Which function the left half of a two-button element has.
	/// </summary>
	[LocalizedText("Enum_ButtonFunctionLeft")]
	public enum ButtonFunctionLeft : byte
	{
		On,
		Off
	}
}
