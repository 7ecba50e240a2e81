namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Value of a 1-bit scene channel, stored as raw scene byte. DontCare (2) leaves the channel
	/// unchanged.
	/// </summary>
	public enum SceneValue1Bit : byte
	{
		Off = 0,
		On = 1,
		DontCare = 2
	}
}
