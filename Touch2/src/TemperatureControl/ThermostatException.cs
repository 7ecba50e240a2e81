using System;
using FileHandling;
using UserExceptions;

namespace TemperatureControl
{
    /// <summary>
    /// Provides details about an exception that was thrown.
    /// </summary>
    /// <remarks>
    /// <para>
    /// An exception represents an error that occurs during the execution of an application. 
    /// </para>
    /// </remarks>
    public class ThermostatException : UserException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ThermostatException class.
        /// </summary>
        public ThermostatException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ThermostatException class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// A message that describes the error.
        /// </param>
        public ThermostatException(string message):base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ThermostatException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        /// A message that describes the error.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. 
        /// </param>
        public ThermostatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }


    /// <summary>
    /// Provides details about an exception that was thrown.
    /// </summary>
    /// <remarks>
    /// <para>
    /// An exception represents an error that occurs during the execution of an application. 
    /// </para>
    /// </remarks>
    public class ThermostatSettingsException : UserException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ThermostatSettingsException class.
        /// </summary>
        public ThermostatSettingsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ThermostatSettingsException class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// A message that describes the error.
        /// </param>
        public ThermostatSettingsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ThermostatSettingsException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        /// A message that describes the error.
        /// </param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. 
        /// </param>
        public ThermostatSettingsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
