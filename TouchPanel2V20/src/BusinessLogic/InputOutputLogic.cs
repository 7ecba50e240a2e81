namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether a logic input or output passes its value on or inverts it.
	/// </summary>
	[LocalizedText("Enum_InputOutputLogic")]
	public enum InputOutputLogic : byte
	{
		Normal,
		Inverted
	}
}
