namespace AsynchronousSupporting
{
    /// <summary>
    /// Work run asynchronously; its result goes to the <see cref="CompleteDelegate"/>.
    /// </summary>
    public delegate object[] BeginInvokeDelegate();
}
