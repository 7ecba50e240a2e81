using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Minutes without touch until standby. StandByOff is only found in old images and Never
	/// only in old data; both mean no standby.
	/// </summary>
	[LocalizedText("Enum_StandByTimeout")]
	public enum StandByTimeout : byte
	{
		[Browsable(false)] StandByOff = 0,
		After1Minute = 1,
		After2Minutes = 2,
		After5Minutes = 5,
		After10Minutes = 10,
		After15Minutes = 15,
		After30Minutes = 30,
		After60Minutes = 60,
		Never = 255
	}
}
