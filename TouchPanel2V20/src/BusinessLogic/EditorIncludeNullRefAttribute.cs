using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Attributa attached to an Element, that is used for PageRef-Property
    /// and defines, if the Editor of the PageRef-Property shall include a
    /// PageRef.Empty to the dropdown list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EditorIncludeNullRefAttribute : Attribute
    {
        #region Private members

        /// <summary>
        /// If true, PageRef.Empty is included to the dropdown list
        /// </summary>
        private bool m_boIncludeNullRef;

        #endregion


        #region Construction

        /// <summary>
        /// Create the Attribute and set IncludeNullRef
        /// </summary>
        public EditorIncludeNullRefAttribute(bool boIncludeNullRef)
        {
            // Stores the flag that decides whether the page dropdown offers an empty PageRef
            // entry.
            m_boIncludeNullRef = boIncludeNullRef;
        }

        /// <summary>
        /// Constructor which sets IncludeNullRef = true
        /// </summary>
        public EditorIncludeNullRefAttribute()
        {
            // A bare attribute, with no argument, switches the empty entry on.
            m_boIncludeNullRef = true;
        }

        #endregion


        #region Properties

        /// <summary>
        /// If true, PageRef.Empty is included to the dropdown list
        /// </summary>
        public bool IncludeNullRef
        {
            get
            {
                return m_boIncludeNullRef;
            }
        }

        #endregion
    }
}
