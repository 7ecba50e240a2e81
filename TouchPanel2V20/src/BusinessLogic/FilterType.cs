namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Which telegrams a logic gate lets through when it filters.
	/// </summary>
	[LocalizedText("Enum_FilterType")]
	public enum FilterType : byte
	{
		OnlyOn,
		OnlyOff
	}
}
