namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Language indexes passed to TextResourceManager.GetText.
	/// </summary>
	public static class LanguageCode
	{
		/// <summary>
		/// No particular language asked for: the primary language.
		/// </summary>
		public const ushort NoLanguage = C.LANG_DEFAULT;
	}
}
