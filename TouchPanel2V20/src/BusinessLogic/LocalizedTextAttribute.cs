/*
 * Holds the resource keys for the display name, category and description of a property, class or
 * enum, and parses two small notations out of the keys when it is built. Leading '>' characters on
 * the name key are stripped and counted as an indentation level. A category key written as
 * "index|key" is split into a numeric category index and the remaining key; without a separator,
 * or when no category key is given, the index is -1 for the standard category. The constructors
 * differ only in which keys they take, and any key not passed stays null.
 */
using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Display texts of a class/member managed by the resource manager
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Enum)]
    public class LocalizedTextAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LocalizedTextAttribute(string strNameKey, string strCategoryKey, string strDescriptionKey)
        {
            ParseNameKey(strNameKey);
            // ParseCategoryKey calls IndexOf on the key, so the category key must not be null in
            // these constructors.
            ParseCategoryKey(strCategoryKey);
            m_strDescriptionKey = strDescriptionKey;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LocalizedTextAttribute(string strNameKey, string strCategoryKey)
        {
            ParseNameKey(strNameKey);
            // The description key is left null by this constructor.
            ParseCategoryKey(strCategoryKey);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LocalizedTextAttribute(string strNameKey)
        {
            ParseNameKey(strNameKey);
            m_sdwCategoryIndex = -1; // standard category
        }

        /// <summary>
        /// Get name resource key
        /// </summary>
        public string NameKey
        {
            get { return m_strNameKey; }
        }

        /// <summary>
        /// Get name indentation
        /// </summary>
        public int NameIndentation
        {
            get { return m_sdwNameIndentation; }
        }

        /// <summary>
        /// Get category resource key
        /// </summary>
        public string CategoryKey
        {
            get { return m_strCategoryKey; }
        }

        /// <summary>
        /// Get category index
        /// </summary>
        public int CategoryIndex
        {
            get { return m_sdwCategoryIndex; }
        }

        /// <summary>
        /// Get description resource key
        /// </summary>
        public string DescriptionKey
        {
            get { return m_strDescriptionKey; }
        }

        private void ParseNameKey(string strNameKey)
        {
            m_strNameKey = strNameKey;
            m_sdwNameIndentation = 0;
            if (m_strNameKey != null)
            {
                // For example ">>Name" leaves the key "Name" with indentation 2; a key made only
                // of '>' characters ends up empty.
                while (m_strNameKey.Length > 0 && m_strNameKey[0] == '>')
                {
                    m_strNameKey = m_strNameKey.Substring(1);
                    m_sdwNameIndentation++;
                }
            }
        }

        private void ParseCategoryKey(string strCategoryKey)
        {
            int sdwSeparator = strCategoryKey.IndexOf('|');
            if (sdwSeparator >= 0)
            {
                // Splits at the first '|', so "2|PropCategory_Function" gives index 2 and key
                // "PropCategory_Function"; a prefix that is not an integer makes Convert.ToInt32
                // throw FormatException.
                m_sdwCategoryIndex = Convert.ToInt32(strCategoryKey.Substring(0, sdwSeparator));
                m_strCategoryKey = strCategoryKey.Substring(sdwSeparator + 1);
            }
            else
            {
                m_strCategoryKey = strCategoryKey;
                m_sdwCategoryIndex = -1; // standard category
            }
        }

        private string m_strNameKey;
        private int m_sdwNameIndentation;
        private string m_strCategoryKey;
        private int m_sdwCategoryIndex;
        private string m_strDescriptionKey;
    }
}
