/*
 * Turns resource references into display text when the owning object is an Element. ResourceUsage
 * pairs an element with the name of one of its properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;




namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    public class ResourceRefTypeConverter : TypeConverter
    {
        #region Conversion implementation
        /// <summary>
        /// This custom path applies only when converting a null or ResourceRef value to a string
        /// for an Element. A null or empty reference becomes the localized "empty" text. Page
        /// images, slideshow images and symbols become "X" plus four hex digits of the 16-bit
        /// value, then an extension; for example, 0x002A as a PageImgRef gives "X002A.jpg" and
        /// 0x0100 as a SymbolRef gives "X0100.ico". Any other ResourceRef kind returns "".
        /// Everything else goes to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (value == null || value is ResourceRef)
            {
                if (destinationType == typeof(string) && context != null && context.Instance is Element)
                {
                    string strRefName = "";

                    if (value == null || ((ResourceRef)value).IsEmpty)
                    {
                        strRefName = ResFactory.ResourceManager.GetString("ResourceRef_Empty");
                    }
                    else if (value is PageImgRef || value is SlideshowImgRef || value is SymbolRef)
                    {
                        string strExt;
                        if (value is SymbolRef)
                            strExt = "ico";
                        else
                            strExt = "jpg";
                        strRefName = String.Format("X{0:X4}.{1}", ((ResourceRef)value).ToUInt16(), strExt);
                    }
                    return strRefName;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

    public struct ResourceUsage
    {
        #region Constructor
        public ResourceUsage(Element clElement, string strProperty)
        {
            m_clElement = clElement;
            m_strProperty = strProperty;
        }
        #endregion

        #region Members
        private Element m_clElement;
        private string m_strProperty;


        /// <summary>
        /// The element is exposed typed as object, not as Element.
        /// </summary>
        public object Element
        {
            get
            {
                return m_clElement;
            }
        }

        public string Property
        {
            get
            {
                return m_strProperty;
            }
        }
        #endregion
    }

}
