namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// How often the panel sends time and date as time master.
	/// </summary>
	[LocalizedText("Enum_TimeDateAutoSend")]
	public enum TimeDateAutoSend : byte
	{
		OncePerMinute,
		OncePerHour,
		OncePerDay
	}
}
