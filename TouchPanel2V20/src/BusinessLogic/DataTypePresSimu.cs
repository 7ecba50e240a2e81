namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Size of the object a presence simulation channel records.
	/// </summary>
	[LocalizedText("Enum_DataTypePresSimu")]
	public enum DataTypePresSimu : byte
	{
		Size1Bit,
		Size2Bit,
		Size4Bit,
		Size1Byte,
		Size2Byte,
		Size4Byte,
		Size14Byte
	}
}
