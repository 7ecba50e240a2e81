namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Value of a 1-byte scene channel, stored as raw scene byte (percent scaled to 0..255). Locked (2)
	/// leaves the channel unchanged; 3 and 4 are reserved for the panel.
	/// </summary>
	public enum SceneValue8Bit : byte
	{
		Val0Percent = 0,
		Locked = 2,
		Reserved3 = 3,
		Reserved4 = 4,
		Val10Percent = 26,
		Val20Percent = 51,
		Val30Percent = 77,
		Val40Percent = 102,
		Val50Percent = 128,
		Val60Percent = 153,
		Val70Percent = 179,
		Val80Percent = 204,
		Val90Percent = 230,
		Val100Percent = 255
	}
}
