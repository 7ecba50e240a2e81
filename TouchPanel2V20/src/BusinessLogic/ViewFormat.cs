namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Meaning of a DPT 5.00x value: percent (0..100) or angle (0..360).
	/// </summary>
	[LocalizedText("Enum_ViewFormat")]
	public enum ViewFormat : byte
	{
		Percent,
		Angle
	}
}
