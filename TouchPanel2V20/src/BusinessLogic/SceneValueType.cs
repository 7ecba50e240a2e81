namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Size of a scene channel.
	/// </summary>
	[LocalizedText("Enum_SceneValueType")]
	public enum SceneValueType : byte
	{
		Size1Bit,
		Size1Byte
	}
}
