namespace Ixlavik.TouchPanel2V20.MainUI.Interop
{
	/// <summary>
	/// Who asks the preview for a page: the configurator, following the selection in its tree.
	/// </summary>
	public enum ImageOwner
	{
		izLoadPageRequest = 0
	}
}
