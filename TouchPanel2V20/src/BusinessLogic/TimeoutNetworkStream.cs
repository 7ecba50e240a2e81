namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Time after which the network stream closes, in steps of 30 seconds.
	/// </summary>
	[LocalizedText("Enum_TimeoutNetworkStream")]
	public enum TimeoutNetworkStream : byte
	{
		None = 0,
		After30Seconds = 1,
		After1Minute = 2,
		After2Minutes = 4,
		After5Minutes = 10
	}
}
