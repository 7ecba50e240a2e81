namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Datapoint type of the object that raises an alarm.
	/// </summary>
	[LocalizedText("Enum_DataPointTypeAlert")]
	public enum DataPointTypeAlert : byte
	{
		DPT_1,
		DPT_16
	}
}
