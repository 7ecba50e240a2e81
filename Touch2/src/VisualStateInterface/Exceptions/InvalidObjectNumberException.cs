namespace VisualStateInterface.Exceptions
{
	/// <summary>
	/// Gets thrown when a relative object number of an instance can not be mapped to an object
	/// </summary>
	public class InvalidObjectNumberException : VisualStateInterfaceException
	{
		public InvalidObjectNumberException(string strMessage) : base(strMessage) { }
	}
}
