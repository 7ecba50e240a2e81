namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Delay before the presence simulation starts.
	/// </summary>
	[LocalizedText("Enum_StartDelay")]
	public enum StartDelay : byte
	{
		NoDelay,
		Delay30Seconds,
		Delay1Minute,
		Delay5Minutes
	}
}
