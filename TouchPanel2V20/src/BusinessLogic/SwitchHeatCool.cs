namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// How a thermostat switches between heating and cooling.
	/// </summary>
	[LocalizedText("Enum_SwitchHeatCool")]
	public enum SwitchHeatCool : byte
	{
		Automatic,
		Object
	}
}
