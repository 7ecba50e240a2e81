namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Index of an image in the group address tree image list (0, 1: the two roots, 2: internal
	/// group address).
	/// </summary>
	public enum UIGroupAddressImageIndex
	{
		MainGroup = 3,
		MiddleGroup,
		GroupAddress
	}
}
