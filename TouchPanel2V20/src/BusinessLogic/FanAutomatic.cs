namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Whether a thermostat sets the fan level itself.
	/// </summary>
	[LocalizedText("Enum_FanAutomatic")]
	public enum FanAutomatic : byte
	{
		Automatic,
		Manual
	}
}
