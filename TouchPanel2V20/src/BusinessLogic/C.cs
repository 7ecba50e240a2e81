namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Constants shared by the business logic.
	/// </summary>
	public static class C
	{
		/// <summary>
		/// Index of the primary language in the TextResourceManager.
		/// </summary>
		public const ushort LANG_DEFAULT = 0;

		/// <summary>
		/// Prefix of texts that are not shown to the user (system texts, file names).
		/// </summary>
		public const string strInvisibleMarker = "$Invisible$";
	}
}
