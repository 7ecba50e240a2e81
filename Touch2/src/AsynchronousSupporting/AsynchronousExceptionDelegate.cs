using System;

namespace AsynchronousSupporting
{
    /// <summary>
    /// Receives an exception thrown by asynchronous work.
    /// </summary>
    public delegate void AsynchronousExceptionDelegate(Exception clException);
}
