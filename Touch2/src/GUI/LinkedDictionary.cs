using System;
using System.Collections.Generic;

namespace GUI
{
    /**
    * A custom collection implementing a dictionary and a linked list
    */
    public class LinkedDictionary<TKey, TValue>
    {
        #region Constructors / Destructors

        public LinkedDictionary()
        {
            m_clLinkedKeyList = new LinkedList<TKey>();
            m_clDictionary = new Dictionary<TKey, TValue>();
        }

        #endregion

        #region Interface


        /**
        * Adds the new collection to the beginning of the list.
        */
        public LinkedListNode<TKey> AddFirst(TKey clKey, TValue clValue)
        {
            // only add value to dictionary if key doesn't already exist...
            if (!m_clDictionary.ContainsKey(clKey))
            {
                m_clDictionary.Add(clKey, clValue);
            }

            return m_clLinkedKeyList.AddFirst(clKey);
        }

        /**
        * Checks if the collection contains a key
        */
        public bool Contains(TKey clKey)
        {
            // Walks the linked list, so the cost grows with the number of entries.
            return m_clLinkedKeyList.Contains(clKey);
        }

        /**
        * Removes all collections from the list.
        */
        public void Clear()
        {
            m_clLinkedKeyList.Clear();
            m_clDictionary.Clear();
        }

        /**
        * Removes the element from the collection
        */
        public bool Remove(TKey clKey)
        {
            // The dictionary entry is dropped even when another list node still holds the same
            // key.
            m_clDictionary.Remove(clKey);
            return m_clLinkedKeyList.Remove(clKey);
        }

        /**
        * Removes the first element from the linked list
        */
        public void RemoveFirst()
        {
            // Throws when the collection is empty, because First is then null.
            LinkedListNode<TKey> clFirstLinkedListNode = m_clLinkedKeyList.First;

            TKey clKey = clFirstLinkedListNode.Value;
            m_clDictionary.Remove(clKey);
            m_clLinkedKeyList.RemoveFirst();
        }

        /**
        * Contains the number of elements in the list
        */
        public int sdwCount
        {
            get
            {
                // Counts list nodes, so duplicate keys are counted once per AddFirst.
                return m_clLinkedKeyList.Count;
            }
        }

        /// <summary>
        /// Value for the most recently added key, or default(TValue) when the collection is empty
        /// or that key has no dictionary entry.
        /// </summary>
        public TValue clFirst
        {
            get
            {
                LinkedListNode<TKey> clFirstLinkedListNode = m_clLinkedKeyList.First;

                if (clFirstLinkedListNode != null)
                {
                    TKey clKey = clFirstLinkedListNode.Value;

                    TValue clValue;
                    m_clDictionary.TryGetValue(clKey, out clValue);

                    return clValue;
                }
                return default(TValue);
            }
        }

        #endregion

        #region Internal

        private LinkedList<TKey> m_clLinkedKeyList;

        private Dictionary<TKey, TValue> m_clDictionary;

        #endregion
    }
}
