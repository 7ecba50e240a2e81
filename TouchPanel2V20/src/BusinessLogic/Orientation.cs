namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Mounting position of the panel, named by the clock position of its top edge. Twelve and Six
	/// are landscape, Three and Nine portrait.
	/// </summary>
	[LocalizedText("Enum_Orientation")]
	public enum Orientation : byte
	{
		Twelve,
		Three,
		Six,
		Nine
	}
}
