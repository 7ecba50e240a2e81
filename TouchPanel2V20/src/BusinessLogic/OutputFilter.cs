namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Smoothing of the control value of a thermostat.
	/// </summary>
	[LocalizedText("Enum_OutputFilter")]
	public enum OutputFilter : byte
	{
		NoFilter,
		Low,
		Medium,
		High
	}
}
