namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether a button is one touch area or a pair of areas (left/right).
	/// </summary>
	[LocalizedText("Enum_ButtonControlPhilosophy")]
	public enum ButtonControlPhilosophy : byte
	{
		OneButton,
		TwoButton
	}
}
