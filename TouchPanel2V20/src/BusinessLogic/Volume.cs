/*
 * Volume choices from 0 to 100 percent in steps of ten, where each member's numeric value equals
 * its percent.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Volume in percent.
	/// </summary>
	[LocalizedText("Enum_Volume")]
	public enum Volume : byte
	{
		Volume0 = 0,
		Volume10 = 10,
		Volume20 = 20,
		Volume30 = 30,
		Volume40 = 40,
		Volume50 = 50,
		Volume60 = 60,
		Volume70 = 70,
		Volume80 = 80,
		Volume90 = 90,
		Volume100 = 100
	}
}
