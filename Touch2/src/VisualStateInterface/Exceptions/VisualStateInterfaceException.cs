using System;

namespace VisualStateInterface.Exceptions
{
	/// <summary>
	/// Gets thrown by the state machine
	/// </summary>
	public class VisualStateInterfaceException : UserExceptions.UserException
	{
		public VisualStateInterfaceException(string strMessage) : base(strMessage) { }

		public VisualStateInterfaceException(string strMessage, Exception clInnerException) : base(strMessage, clInnerException) { }
	}
}
