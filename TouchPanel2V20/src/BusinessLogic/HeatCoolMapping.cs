namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether heating and cooling use separate or common outputs.
	/// </summary>
	[LocalizedText("Enum_HeatCoolMapping")]
	public enum HeatCoolMapping : byte
	{
		Separate,
		Common
	}
}
