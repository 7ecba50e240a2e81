namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// When the panel shows whether a thermostat heats or cools.
	/// </summary>
	[LocalizedText("Enum_HeatCoolModeDisplay")]
	public enum HeatCoolModeDisplay : byte
	{
		Never,
		IfActive,
		Always
	}
}
