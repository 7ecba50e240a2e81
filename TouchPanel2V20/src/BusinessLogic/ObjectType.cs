namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether a logic input or output uses an internal or an external object.
	/// </summary>
	[LocalizedText("Enum_ObjectType")]
	public enum ObjectType : byte
	{
		Internal,
		External
	}
}
