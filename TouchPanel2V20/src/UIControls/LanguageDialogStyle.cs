namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// What the AddLanguageDialog is used for.
	/// </summary>
	public enum LanguageDialogStyle
	{
		AddLanguage = 0,
		PrimaryLanguageSelection,
		DeleteLanguage
	}
}
