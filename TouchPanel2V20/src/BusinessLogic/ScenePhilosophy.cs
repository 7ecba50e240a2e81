namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Scene concept: scenes stored in the panel (old) or scene numbers (new).
	/// </summary>
	[LocalizedText("Enum_ScenePhilosophy")]
	public enum ScenePhilosophy : byte
	{
		OldConcept,
		NewConcept
	}
}
