namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Animation of the progress dialog: the id of an AVI resource in shell32.dll.
	/// </summary>
	public enum ProgressAnimation
	{
		None = 0,
		FileCopy = 161
	}
}
