/*
 * An exception type for GUI errors that adds nothing to UserException beyond passing the message
 * and the inner exception through.
 */
using System;

namespace GUI
{
    /// <summary>
    /// Exception of the GUI.
    /// </summary>
    public class GUIException : UserExceptions.UserException
    {
        public GUIException(string strMessage)
            : base(strMessage)
        {
        }

        public GUIException(string strMessage, Exception clInnerException)
            : base(strMessage, clInnerException)
        {
        }
    }
}
