namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Which channels are stored when a scene is saved.
	/// </summary>
	[LocalizedText("Enum_SceneMode")]
	public enum SceneMode : byte
	{
		All,
		Selective
	}
}
