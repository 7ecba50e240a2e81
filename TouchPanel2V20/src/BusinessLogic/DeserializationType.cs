namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Why data is deserialized; one per DeserializationContext constructor.
	/// </summary>
	public enum DeserializationType
	{
		Load,
		Import,
		Merge
	}
}
