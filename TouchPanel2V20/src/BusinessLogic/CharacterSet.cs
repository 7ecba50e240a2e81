namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Character set of the panel: the built-in fonts or an own font file.
	/// </summary>
	[LocalizedText("Enum_CharacterSet")]
	public enum CharacterSet : byte
	{
		Standard,
		Extended
	}
}
