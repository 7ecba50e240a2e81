namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether an object starts the network stream, and with which telegram.
	/// </summary>
	[LocalizedText("Enum_NetworkStream")]
	public enum NetworkStream : byte
	{
		None,
		OneZero,
		ZeroOne
	}
}
