namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// What the panel does when a scene is called from the bus.
	/// </summary>
	[LocalizedText("Enum_SceneCallRemote")]
	public enum SceneCallRemote : byte
	{
		PlayIdle
	}
}
