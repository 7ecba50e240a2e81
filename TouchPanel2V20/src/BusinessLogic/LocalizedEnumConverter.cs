using System;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel.Design;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Localized conversion for enum types to/from strings
    /// </summary>
    public class LocalizedEnumConverter : EnumConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clType">Type of value converted from/to</param>
        /// <param name="clResourceManager">Resource manager</param>
        /// <param name="strResourceBaseName">Resource name base for this enum type</param>
        public LocalizedEnumConverter(Type clType, ResourceManager clResourceManager, string strResourceBaseName)
            : base(clType)
        {
            m_clResourceManager = clResourceManager;
            m_strResourceBaseName = strResourceBaseName;
        }

        /// <summary>
        /// Converts the given object to an enumeration.
        /// </summary>
        /// <returns>
        /// Returns the concrete enumeration type representation of the object. 
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext clContext, CultureInfo clCulture, object value)
        {
            if (value is string)
            {
                object clConverted = StringToValue(clContext, clCulture, (string)value);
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
                return ValueToString(clContext, clCulture, value);
            }
            return base.ConvertTo(clContext, clCulture, value, clDestinationType);
        }

        /// <summary>
        /// Gets a collection of standard values for the data type that this validator is designed for.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <returns>
        ///     <see cref="T:System.Collections.ICollection"></see> that holds a standard set of valid values, or null if the data type does not support a standard set of values.
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            StandardValuesCollection vals = base.GetStandardValues(context);
            if (context != null && context.Instance is Element)
            {
                // The owning element can narrow the offered enum values, for example to hide
                // options that do not apply to it.
                vals = ((Element)context.Instance).FilterEnumValues(EnumType, vals);
            }
            return vals;
        }

        private string ValueToString(ITypeDescriptorContext clContext, CultureInfo clCulture, object value)
        {
            Type clValueType = value.GetType();

            string strText = null;
            // ButtonFunction values 48..55 are scene buttons. They show the caption of scene 0..7
            // from the project instead of a fixed resource text. For example, 50 gives scene 2.
            if (clContext != null && clContext.Instance is Element
                && clValueType == typeof(ButtonFunction) && (byte)(ButtonFunction)value >= 48 && (byte)(ButtonFunction)value <= 55)
            {
                int sdwScene = (byte)(ButtonFunction)value - 48;
                strText = GetSceneName(((Element)clContext.Instance).Root, sdwScene);
            }

            if (strText == null)
            {
                // The resource key is "<base>_<enum name>". A missing key or failed lookup falls
                // back to the enum's own name.
                string strKey = String.Format("{0}_{1}",
                    m_strResourceBaseName, value.ToString());
                try
                {
                    strText = m_clResourceManager.GetString(strKey);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(String.Format("W#LocalizedEnumConverter.ValueToString({0}) failed: {1}",
                        strKey, ex.Message));
                }
            }

            if (strText == null)
            {
                strText = value.ToString();
            }

            return strText;
        }

        /// <summary>
        /// Get the name of scene #nScene of a Root element mapped on a button
        /// </summary>
        public static string GetSceneName(Root clRoot, int nScene)
        {
            if (clRoot != null && clRoot.NonVisualFunctionsPage != null)
            {
                SceneModule clSceneModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
                if (clSceneModule != null)
                {
                    foreach (Element clScene in clSceneModule.Children)
                    {
                        if (clScene is Scene)
                        {
                            // Counts only Scene children, so other children of the module do not
                            // shift the numbering. Returns null when there are fewer scenes than
                            // nScene+1.
                            if (nScene-- == 0)
                            {
                                return clRoot.Device.TextResourceManager.GetText(((Scene)clScene).Caption);
                            }
                        }
                    }
                }
            }
            return null;
        }

        private object StringToValue(ITypeDescriptorContext clContext, CultureInfo clCulture, string strText)
        {
            // The reverse map is built on first use and rebuilt when a text is not found, so later
            // changes of language or scene names are picked up. When two values have the same text,
            // the first one is kept.
            if (m_clStringToValue == null || !m_clStringToValue.ContainsKey(strText))
            {
                m_clStringToValue = new Hashtable();

                foreach (object clValue in GetStandardValues())
                {
                    string strText2 = ValueToString(clContext, clCulture, clValue);
                    if (!m_clStringToValue.ContainsKey(strText2))
                    {
                        m_clStringToValue.Add(strText2, clValue);
                    }
                }
            }

            if (m_clStringToValue.ContainsKey(strText))
            {
                return m_clStringToValue[strText];
            }
            return null;
        }

        private ResourceManager m_clResourceManager;
        private string m_strResourceBaseName;
        private Hashtable m_clStringToValue;
    }
}
