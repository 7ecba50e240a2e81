namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Style of a panel font, numbered like System.Drawing.FontStyle.
	/// </summary>
	[LocalizedText("Enum_FontStyle")]
	public enum FontStyle : byte
	{
		Standard,
		Bold,
		Italic,
		BoldItalic
	}
}
