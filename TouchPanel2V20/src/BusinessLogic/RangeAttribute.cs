/*
 * Marks a property with a minimum and a maximum value, both held as untyped objects that can also
 * be replaced through their setters after construction.
 */
using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RangeAttribute : Attribute
    {
        private object m_minValue;
        private object m_maxValue;

        public RangeAttribute(object minValue, object maxValue)
        {
            m_minValue = minValue;
            m_maxValue = maxValue;
        }


        public object MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }

        public object MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
    }
}
