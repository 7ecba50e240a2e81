namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Datapoint type of a value element.
	/// </summary>
	[LocalizedText("Enum_DataPointTypeValueView")]
	public enum DataPointTypeValueView : byte
	{
		DPT_5_010,
		DPT_6_010,
		DPT_7_001,
		DPT_8_001,
		DPT_12_001,
		DPT_13_001,
		DPT_9_xxx,
		DPT_14_xxx,
		DPT_5_00x
	}
}
