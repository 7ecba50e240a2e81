namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Length of a communication object as KNX type code (1 bit = 0 ... 7 bit = 6, 1 byte = 7,
	/// 2 = 8, 3 = 9, 4 = 10, 6 = 11, 8 = 12, 10 = 13, 14 bytes = 14), as written to the object table.
	/// </summary>
	[LocalizedText("Enum_CommunicationObjectLength")]
	public enum CommunicationObjectLength : byte
	{
		Size1Bit,
		Size2Bit,
		Size3Bit,
		Size4Bit,
		Size5Bit,
		Size6Bit,
		Size7Bit,
		Size1Byte,
		Size2Byte,
		Size3Byte,
		Size4Byte,
		Size6Byte,
		Size8Byte,
		Size10Byte,
		Size14Byte,
		SizeUnknown = 0xFF
	}
}
