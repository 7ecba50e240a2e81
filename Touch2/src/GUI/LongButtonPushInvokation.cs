namespace GUI
{
    /// <summary>
    /// Handles a long push of a button on the GUI thread.
    /// </summary>
    public delegate void LongButtonPushInvokation();
}
