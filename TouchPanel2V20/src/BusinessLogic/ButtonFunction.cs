namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Function of a button. The high nibble is the ButtonMainFunction, the low nibble the variant
	/// within it; Scene1..Scene8 are 0x30..0x37, and NetworkStream (0xF0) masks the main function.
	/// </summary>
	[LocalizedText("Enum_ButtonFunction")]
	public enum ButtonFunction : byte
	{
		SwitchTwoButton = 0x00,
		SwitchToggle = 0x01,
		SwitchOn = 0x02,
		SwitchOff = 0x03,
		PushOnReleaseOff = 0x04,
		PushOffReleaseOn = 0x05,
		DimTwoButton = 0x10,
		DimOnBrighter = 0x11,
		DimOffDarker = 0x12,
		BlindsTwoButton = 0x20,
		BlindsUpEIB = 0x21,
		BlindsDownEIB = 0x22,
		BlindsUpAlternative = 0x23,
		BlindsDownAlternative = 0x24,
		Scene1 = 0x30,
		Scene2 = 0x31,
		Scene3 = 0x32,
		Scene4 = 0x33,
		Scene5 = 0x34,
		Scene6 = 0x35,
		Scene7 = 0x36,
		Scene8 = 0x37,
		SceneRecall = 0x40,
		SceneRecallSave = 0x41,
		Value = 0x50,
		Navigation = 0x60,
		Browser = 0x70,
		NetworkStream = 0xF0
	}
}
