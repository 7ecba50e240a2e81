/*
 * An exception type derived from UserExceptions.UserException whose three constructors forward an
 * optional message and inner exception unchanged to the base class.
 */
using System;

namespace AlarmHandling.Exceptions
{
    public class AlarmHandlerException : UserExceptions.UserException
    {
        #region Constructors / Destructors

        public AlarmHandlerException() {}

        public AlarmHandlerException(string strMessage) : base(strMessage) {}

        public AlarmHandlerException(string strMessage,
                                     Exception clInnerException) :
                            base(strMessage, clInnerException)
        {}
        #endregion
    }
}
