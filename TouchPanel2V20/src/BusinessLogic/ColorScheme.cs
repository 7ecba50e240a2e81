namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Colour scheme of data saved before the scheme became a number (GeneralSettings.ColorScheme).
	/// Only read back and cast to that number.
	/// </summary>
	public enum ColorScheme
	{
	}
}
