namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Severity of a problem reported by a configuration check.
	/// </summary>
	public enum CheckSeverity
	{
		Error,
		Warning,
		InconsistentData
	}
}
