using System;

namespace ConversionCollection.Exceptions
{
    /// <summary>
    /// Error type for a value that cannot be converted.
    /// </summary>
    public class ConversionCollectionException : UserExceptions.UserException
    {
        public ConversionCollectionException(string strMessage, Exception clInnerException) :
            base(strMessage, clInnerException)
        {}
    }
}
