namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// KNX transmission priority of a communication object (low two bits of its flags).
	/// </summary>
	[LocalizedText("Enum_TransmissionPriority")]
	public enum TransmissionPriority : byte
	{
		System,
		Alarm,
		High,
		Low
	}
}
