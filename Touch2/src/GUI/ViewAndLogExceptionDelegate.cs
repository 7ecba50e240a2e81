using System;

namespace GUI
{
    /// <summary>
    /// Shows and logs an exception on the thread of a form.
    /// </summary>
    public delegate void ViewAndLogExceptionDelegate(Exception clException);
}
