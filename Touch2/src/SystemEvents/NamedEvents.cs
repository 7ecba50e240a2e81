using System.Threading;

namespace SystemEvents
{
    /// <summary>
    /// An event of Windows CE, which sets a named event registered for a notification
    /// (<see cref="Notify"/>) by its name. Here it is a managed wait handle that only this process
    /// sets, so the name is not used; it can be waited for with WaitAny.
    /// </summary>
    public class NamedEvents : WaitHandle
    {
        private EventWaitHandle m_clEvent;

        public NamedEvents(bool boInitialState, EventResetMode enResetMode, string strName)
        {
            m_clEvent = new EventWaitHandle(boInitialState, (System.Threading.EventResetMode)enResetMode);
            SafeWaitHandle = m_clEvent.SafeWaitHandle;
        }

        /// <summary>
        /// Like SetEvent, fails without an exception once the event is closed.
        /// </summary>
        public bool Set()
        {
            return !SafeWaitHandle.IsClosed && m_clEvent.Set();
        }
    }
}
