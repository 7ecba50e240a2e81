using System;
using System.ComponentModel;
using System.Resources;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel.Design;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Localized conversion for booleans to/from strings
    /// </summary>
    public class LocalizedBooleanConverter : BooleanConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clResourceManager">Resource manager</param>
        public LocalizedBooleanConverter(ResourceManager clResourceManager)
        {
            m_clResourceManager = clResourceManager;
        }

        /// <summary>
        /// Converts the given object to the boolean.
        /// </summary>
        /// <returns>
        /// Returns the Boolean representation of the object. 
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext clContext, CultureInfo clCulture, object value)
        {
            // Only exact matches of the localized texts are handled here. Anything else, including
            // the invariant "True"/"False", falls through to BooleanConverter.
            if (value is string)
            {
                object clConverted = StringToValue(clCulture, (string)value);
                if (clConverted != null)
                {
                    return clConverted;
                }
            }
            return base.ConvertFrom(clContext, clCulture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext clContext, CultureInfo clCulture,
            object value, Type clDestinationType)
        {
            if (value != null && clDestinationType == typeof(string))
            {
                // The cast assumes value is a bool. Any other non-null type throws
                // InvalidCastException.
                return ValueToString(clCulture, (bool)value);
            }
            return base.ConvertTo(clContext, clCulture, value, clDestinationType);
        }

        private string ValueToString(CultureInfo clCulture, bool value)
        {
            // The resource key is fixed per value. A missing resource or lookup failure falls back
            // to bool.ToString().
            string strKey = value ? "Boolean_True" : "Boolean_False";
            string strText = null;
            try
            {
                strText = m_clResourceManager.GetString(strKey);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("W#LocalizedBooleanConverter.ValueToString({0}) failed: {1}",
                    strKey, ex.Message));
            }

            if (strText == null)
            {
                strText = value.ToString();
            }

            return strText;
        }

        private object StringToValue(CultureInfo clCulture, string strText)
        {
            string strFalse = ValueToString(clCulture, false);
            if (strText == strFalse)
            {
                return false;
            }

            string strTrue = ValueToString(clCulture, true);
            if (strText == strTrue)
            {
                return true;
            }

            return null;
        }

        private ResourceManager m_clResourceManager;
    }
}
