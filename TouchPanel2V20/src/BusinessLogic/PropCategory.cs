namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Property grid categories ("order|resource key", see LocalizedTextAttribute).
	/// </summary>
	public static class PropCategory
	{
		public const string General = "1|PropCategory_General";
		public const string CommunicationObjects = "2|PropCategory_CommunicationObjects";
	}
}
