/*
 * Two data-free marker attributes for properties; their meaning comes only from code that checks
 * whether a property carries them.
 */
using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Only properties may carry it, at most once, since AllowMultiple keeps its default of false.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AffectsPropertyVisibilityAttribute : Attribute
    {
        public AffectsPropertyVisibilityAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AffectsCommunicationObjectVisibilityAttribute : Attribute
    {
        public AffectsCommunicationObjectVisibilityAttribute()
        {
        }
    }
}
