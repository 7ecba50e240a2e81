namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// How two-button blinds elements drive the blinds.
	/// </summary>
	[LocalizedText("Enum_ShutterPhilosophy")]
	public enum ShutterPhilosophy : byte
	{
		EIB,
		Alternative
	}
}
