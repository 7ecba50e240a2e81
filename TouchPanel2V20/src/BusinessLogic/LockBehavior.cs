namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// What an element does when it is locked.
	/// </summary>
	[LocalizedText("Enum_LockBehavior")]
	public enum LockBehavior : byte
	{
		KeepStateAndLock,
		OnAndLock,
		OffAndLock
	}
}
