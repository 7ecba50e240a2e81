namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// What a timer channel sends.
	/// </summary>
	[LocalizedText("Enum_TimeChannelFunc")]
	public enum TimeChannelFunc : byte
	{
		Switch,
		Value,
		Scene,
		ThermostatMode
	}
}
