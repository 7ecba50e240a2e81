using System;

namespace DeviceSettings
{
    /// <summary>
    /// Gets thrown by DeviceSettings should be caught by caller.
    /// </summary>
    public class DeviceSettingsException : UserExceptions.UserException
    {
        #region Constructors / Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceSettingsException() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message which should be shown</param>
        public DeviceSettingsException(string message)
            : base(message) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">The message which should be shown</param>
        /// <param name="innerException">The inner exception which is presented to the user</param>
        public DeviceSettingsException(string message, Exception innerException)
            : base(message, innerException) { }

        #endregion
    }
}
