namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Operating mode of a thermostat, numbered as the KNX HVAC mode (DPT 20.102).
	/// </summary>
	[LocalizedText("Enum_StartUpMode")]
	public enum StartUpMode : byte
	{
		Present = 1,
		Absent = 2,
		Night = 3,
		FrostHeatProtection = 4
	}
}
