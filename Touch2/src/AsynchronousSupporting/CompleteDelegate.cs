namespace AsynchronousSupporting
{
    /// <summary>
    /// Receives the result of asynchronous work.
    /// </summary>
    public delegate void CompleteDelegate(object[] aclResult);
}
