using System;

namespace UserExceptions
{
    /// <summary>
    /// Base of every exception of this application.
    /// </summary>
    public class UserException : Exception
    {
        public UserException() {}

        public UserException(string strMessage) : base(strMessage) {}

        public UserException(string strMessage, Exception clInnerException) :
            base(strMessage, clInnerException)
        {}

        /// <summary>
        /// Looks for an exception of exactly the given type in the exception itself and its chain
        /// of inner exceptions.
        /// </summary>
        /// <param name="clException">The exception to search.</param>
        /// <param name="clType">The type looked for; derived types do not match.</param>
        /// <param name="clFoundException">The exception found, or null.</param>
        /// <returns>True if an exception of the type was found.</returns>
        public static bool boTryGetInnerException(Exception clException, Type clType, out Exception clFoundException)
        {
            clFoundException = clException;
            while (clFoundException != null)
            {
                if (clFoundException.GetType() == clType)
                {
                    return true;
                }
                clFoundException = clFoundException.InnerException;
            }
            return false;
        }
    }
}
