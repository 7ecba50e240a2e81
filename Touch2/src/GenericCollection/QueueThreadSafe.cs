/*
 * Wraps a Queue<T>, and each member locks the inner queue, so single calls from several threads do
 * not interleave. Count followed by Dequeue takes two separate locks, so another thread may empty
 * the queue in between, and Dequeue on an empty queue throws.
 */
using System.Collections.Generic;

namespace GenericCollection
{
    /// <summary>
    /// A queue that several threads may use at the same time.
    /// </summary>
    public class QueueThreadSafe<T>
    {
        private Queue<T> m_clQueue = new Queue<T>();

        public int Count
        {
            get
            {
                lock (m_clQueue)
                {
                    return m_clQueue.Count;
                }
            }
        }

        public void Enqueue(T clItem)
        {
            lock (m_clQueue)
            {
                m_clQueue.Enqueue(clItem);
            }
        }

        public T Dequeue()
        {
            lock (m_clQueue)
            {
                return m_clQueue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (m_clQueue)
            {
                m_clQueue.Clear();
            }
        }
    }
}
