namespace AsynchronousSupporting
{
    /// <summary>
    /// Receives the progress of asynchronous work in percent.
    /// </summary>
    public delegate void ProgressDelegate(byte bProgress);
}
