using System;

namespace Configuration
{
    /// <summary>
    /// Error type for reading and writing the configuration, built on the shared user exception
    /// base.
    /// </summary>
    public class ConfigurationException : UserExceptions.UserException
    {
        public ConfigurationException(string strMessage) : base(strMessage) {}

        public ConfigurationException(string strMessage, Exception clInnerException) :
            base(strMessage, clInnerException)
        {}
    }
}
