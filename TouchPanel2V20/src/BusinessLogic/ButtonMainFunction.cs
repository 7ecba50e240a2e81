namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Main function of a button: the high nibble of its ButtonFunction.
	/// </summary>
	[LocalizedText("Enum_ButtonMainFunction")]
	public enum ButtonMainFunction : byte
	{
		Switch = 0x00,
		Dim = 0x10,
		Blinds = 0x20,
		SceneOld = 0x30,
		SceneNew = 0x40,
		Value = 0x50,
		Navigation = 0x60,
		Browser = 0x70,
		NetworkStream = 0xF0
	}
}
