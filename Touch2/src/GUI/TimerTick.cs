namespace GUI
{
    /// <summary>
    /// A tick of a timer, e.g. the minute tick of the clock.
    /// </summary>
    public delegate void TimerTick();
}
