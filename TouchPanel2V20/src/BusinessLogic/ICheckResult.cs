namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Receives the findings of a configuration check (Device.Check).
	/// </summary>
	public interface ICheckResult
	{
		/// <summary>
		/// Reports one finding.
		/// </summary>
		/// <param name="enSeverity">error or warning</param>
		/// <param name="clWhere">object the finding belongs to</param>
		/// <param name="strError">text shown to the user</param>
		void ReportError(CheckSeverity enSeverity, object clWhere, string strError);
	}
}
