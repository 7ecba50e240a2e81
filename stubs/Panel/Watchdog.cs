// Stand-in for the panel's hardware watchdog; it only notes when it was last triggered.
using System;

public class Watchdog
{
    private DateTime m_stLastTrigger;

    public Watchdog()
    {
        m_stLastTrigger = DateTime.Now;
    }

    public void Trigger()
    {
        m_stLastTrigger = DateTime.Now;
    }
}
