/*
 * Orders PropertyDescriptors for a property list. Descriptors carrying a DisplayOrderAttribute
 * come first, ranked by their order values. Two descriptors without one fall back to the
 * descriptors' own IComparable comparison, or else count as equal.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    public class ElementPropertyComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            if (Object.Equals(x, y)) 
            {
                return 0;
            }

            // Arguments that are not equal must be PropertyDescriptors, or these casts throw
            // InvalidCastException.
            PropertyDescriptor clDescriptorX = (PropertyDescriptor)x;
            PropertyDescriptor clDescriptorY = (PropertyDescriptor)y;

            DisplayOrderAttribute clAttrX = (DisplayOrderAttribute)clDescriptorX.Attributes[typeof(DisplayOrderAttribute)];
            DisplayOrderAttribute clAttrY = (DisplayOrderAttribute)clDescriptorY.Attributes[typeof(DisplayOrderAttribute)];

            if (clAttrX != null && clAttrY != null) 
            {
                return clAttrX.CompareTo(clAttrY);
            }
            // Exactly one side is ranked here: a ranked X (say order 200) against an unranked Y
            // gives -1, so X sorts first.
            if (clAttrX != null) 
            {
                return -1;
            }
            if (clAttrY != null) 
            {
                return 1;
            }

            // If the objects are editable regular properties, then compare their PropertyDescriptors to place them in the right order.
            if (x is IComparable) 
            {
                return ((IComparable)x).CompareTo(y);
            }

            return 0;
        }
    }
}
