namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Change of the room temperature after which a thermostat sends it.
	/// </summary>
	[LocalizedText("Enum_DeltaTempAutoSend")]
	public enum DeltaTempAutoSend : byte
	{
		Inactive,
		Delta2TenthKelvin,
		Delta5TenthKelvin,
		Delta10TenthKelvin
	}
}
