/*
 * Exception type for business-logic errors, derived from UserExceptions.UserException, passing its
 * message and optional inner exception to the base.
 */
using System;

namespace BusinessLogic
{
    /// <summary>
    /// Exception of the business logic.
    /// </summary>
    public class BusinessLogicException : UserExceptions.UserException
    {
        public BusinessLogicException(string strMessage)
            : base(strMessage)
        {
        }

        public BusinessLogicException(string strMessage, Exception clInnerException)
            : base(strMessage, clInnerException)
        {
        }
    }
}
