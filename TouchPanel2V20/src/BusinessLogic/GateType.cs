namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Logic operation of a logic gate.
	/// </summary>
	[LocalizedText("Enum_GateType")]
	public enum GateType : byte
	{
		AND,
		NAND,
		OR,
		NOR
	}
}
