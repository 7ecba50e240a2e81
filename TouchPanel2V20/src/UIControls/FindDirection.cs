namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Search direction in a tree. Down is the same as Forward and Up the same as Backward.
	/// </summary>
	public enum FindDirection
	{
		Forward = 0,
		Down = 0,
		Backward = 1,
		Up = 1
	}
}
