namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// How long the buzzer of an alarm sounds at most.
	/// </summary>
	[LocalizedText("Enum_BuzzerTimeout")]
	public enum BuzzerTimeout : byte
	{
		Max1Minute,
		Max5Minutes,
		Max10Minutes,
		Unlimited
	}
}
