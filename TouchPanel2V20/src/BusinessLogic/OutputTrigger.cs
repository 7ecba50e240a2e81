namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// When a logic gate sends its output.
	/// </summary>
	[LocalizedText("Enum_OutputTrigger")]
	public enum OutputTrigger : byte
	{
		OnChange,
		Always
	}
}
