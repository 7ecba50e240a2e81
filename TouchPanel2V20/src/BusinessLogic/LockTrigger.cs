namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Which telegram of the lock object locks the panel.
	/// </summary>
	[LocalizedText("Enum_LockTrigger")]
	public enum LockTrigger : byte
	{
		LockOperation,
		InvertedOperation
	}
}
