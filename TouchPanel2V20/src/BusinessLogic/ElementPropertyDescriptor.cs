/*
 * Wraps a reflected PropertyDescriptor, or stands in for a named property that has no reflected
 * member, so that a property grid shows localized names and categories and can take per-instance
 * overrides of converter, editor, types and read-only state. Wrapping descriptors forward reads,
 * writes and resets to the original. Named ones parse an index out of names such as
 * "GroupAddress[n]" or "SceneValue[n]". When the grid commits a changed text reference that other
 * elements share, SetValue asks the user and may write it to every usage inside one undo unit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// A class for overriding the properties manually
    /// </summary>
    public class ElementPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Upper bound for LocalizedTextAttribute.CategoryIndex. Category prefixes 27 minus the
        /// index in zero-width spaces, so an index above 27 gives a negative count and the string
        /// constructor throws.
        /// </summary>
        private const int MaxCategories = 27;

        /// <summary>
        /// Null for descriptors built from a name only. Most members branch on this to choose
        /// between forwarding and the name-based handling.
        /// </summary>
        private PropertyDescriptor m_clOriginal;
        private bool m_boReadOnly;
        private LocalizedTextAttribute m_clLocalizedTextAttribute;

        private string m_strDisplayName;
        private TypeConverter m_clConverter;
        private UITypeEditor m_clEditor;
        /// <summary>
        /// Kept apart from m_clEditor so that OverrideEditor(null) is honoured: GetEditor then
        /// returns null instead of falling back to the original's editor.
        /// </summary>
        private bool m_boOverrideEditor;
        /// <summary>
        /// Explicit type overrides. When set, they win over the original's types in ComponentType
        /// and PropertyType.
        /// </summary>
        private Type m_clComponentType;
        private Type m_clPropertyType;

        /// <summary>
        /// Wraps an existing descriptor and takes its read-only state and LocalizedTextAttribute
        /// from it.
        /// </summary>
        public ElementPropertyDescriptor(PropertyDescriptor clOriginal)
            : base((MemberDescriptor)clOriginal)
        {
            this.m_clOriginal = clOriginal;
            this.m_boReadOnly = clOriginal.IsReadOnly;
            this.m_clLocalizedTextAttribute = (LocalizedTextAttribute)this.m_clOriginal.Attributes[typeof(LocalizedTextAttribute)];
            this.m_clConverter = null;
            this.m_clEditor = null;
            this.m_boOverrideEditor = false;
        }

        /// <summary>
        /// The original's LocalizedTextAttribute is preferred. Only when it has none is the array
        /// searched, and the last LocalizedTextAttribute found there is kept.
        /// </summary>
        public ElementPropertyDescriptor(PropertyDescriptor clOriginal, Attribute[] aclAttributes)
            : base((MemberDescriptor)clOriginal, aclAttributes)
        {
            this.m_clOriginal = clOriginal;
            this.m_boReadOnly = clOriginal.IsReadOnly;
            this.m_clLocalizedTextAttribute = (LocalizedTextAttribute)this.m_clOriginal.Attributes[typeof(LocalizedTextAttribute)];
            if (this.m_clLocalizedTextAttribute == null && aclAttributes != null)
            {
                foreach (Attribute clAttribute in aclAttributes)
                {
                    if (clAttribute is LocalizedTextAttribute) this.m_clLocalizedTextAttribute = (LocalizedTextAttribute)clAttribute;
                }
            }
            this.m_clConverter = null;
            this.m_clEditor = null;
            this.m_boOverrideEditor = false;
        }

        /// <summary>
        /// Descriptor with no reflected member behind it. It is read-only only if a
        /// ReadOnlyAttribute says so, with the last one in the array winning. Callers normally also
        /// need SetPropertyType, because GetValue checks the property type for index-named
        /// properties.
        /// </summary>
        public ElementPropertyDescriptor(string strName, Attribute[] aclAttributes)
            : base(strName, aclAttributes)
        {
            this.m_clOriginal = null;
            this.m_boReadOnly = false;
            this.m_clLocalizedTextAttribute = null;
            if (aclAttributes != null)
            {
                foreach (Attribute clAttribute in aclAttributes)
                {
                    if (clAttribute is ReadOnlyAttribute)
                    {
                        this.m_boReadOnly = ((ReadOnlyAttribute)clAttribute).IsReadOnly;
                    }
                    else if (clAttribute is LocalizedTextAttribute)
                    {
                        this.m_clLocalizedTextAttribute = (LocalizedTextAttribute)clAttribute;
                    }
                }
            }
            this.m_clConverter = null;
            this.m_clEditor = null;
            this.m_boOverrideEditor = false;
        }

        public PropertyDescriptor Original
        {
            get { return m_clOriginal; }
        }

        /// <summary>
        /// One-way switch: nothing in this class clears the read-only state again.
        /// </summary>
        public void SetReadOnly()
        {
            m_boReadOnly = true;
        }

        public void SetComponentType(Type clComponentType)
        {
            m_clComponentType = clComponentType;
        }

        public void SetPropertyType(Type clPropertyType)
        {
            m_clPropertyType = clPropertyType;
        }

        public LocalizedTextAttribute LocalizedTextAttribute
        {
            get { return m_clLocalizedTextAttribute; }
        }

        /// <summary>
        /// Without an original, a value counts as resettable only if a DefaultValueAttribute is
        /// present. ResetValue then writes that value.
        /// </summary>
        public override bool CanResetValue(object clComponent)
        {
            if (m_clOriginal != null)
            {
                return m_clOriginal.CanResetValue(clComponent);
            }
            else
            {
                return (Attributes[typeof(DefaultValueAttribute)] != null);
            }
        }

        public override Type ComponentType
        {
            get
            {
                if (m_clComponentType != null) return m_clComponentType;
                if (m_clOriginal != null) return m_clOriginal.ComponentType;
                return null;
            }
        }

        public override string Category
        {
            get
            {
                // Falls back to base.Category when there is no category key, the resource string
                // is missing, or resources are unavailable.
                if (m_clLocalizedTextAttribute != null && m_clLocalizedTextAttribute.CategoryKey != null)
                {
                    ResourceManager clResMan = ResFactory.ResourceManager;
                    try
                    {
                        string strCategory = clResMan.GetString(m_clLocalizedTextAttribute.CategoryKey);
                        if (strCategory != null)
                        {
                            // A negative index adds no prefix. Index 1 adds 26 zero-width spaces,
                            // and index 27 adds none, so categories differ only in invisible
                            // leading characters.
                            if (m_clLocalizedTextAttribute.CategoryIndex >= 0)
                            {
                                // Insert ZERO SPACE to sort the categories.
                                strCategory = new string('\u200B', MaxCategories - m_clLocalizedTextAttribute.CategoryIndex) + strCategory;
                            }
                            return strCategory;
                        }
                    }
                    catch (MissingManifestResourceException)
                    {
                        // Happens if trying to get a resource string and we're in the SharpDevelop designer (resources not available)
                    }
                }
                return base.Category;
            }
        }

        public override string DisplayName
        {
            get
            {
                // A name set through OverrideDisplayName beats the localized one.
                if (m_strDisplayName != null) return m_strDisplayName;
                if (m_clLocalizedTextAttribute != null && m_clLocalizedTextAttribute.NameKey != null)
                {
                    ResourceManager clResMan = ResFactory.ResourceManager;
                    try
                    {
                        string strDisplayName = clResMan.GetString(m_clLocalizedTextAttribute.NameKey);
                        if (strDisplayName != null)
                        {
                            // Each indentation level adds three no-break spaces: NameIndentation 2
                            // prefixes 6.
                            if (m_clLocalizedTextAttribute.NameIndentation > 0)
                            {
                                // Insert NO-BREAK SPACE to indent the property name.
                                strDisplayName = new string('\u00A0', 3 * m_clLocalizedTextAttribute.NameIndentation) + strDisplayName;
                            }
                            return strDisplayName;
                        }
                    }
                    catch (MissingManifestResourceException)
                    {
                        // Happens if trying to get a resource string and we're in the SharpDevelop designer (resources not available)
                    }
                }
                return base.DisplayName;
            }
        }

        public void OverrideDisplayName(string strName)
        {
            this.m_strDisplayName = strName;
        }

        public void OverrideConverter(TypeConverter clConverter)
        {
            this.m_clConverter = clConverter;
        }

        public void OverrideEditor(UITypeEditor clEditor)
        {
            this.m_clEditor = clEditor;
            this.m_boOverrideEditor = true;
        }

        public override string Description
        {
            get { return base.Description; }
        }

        public override bool IsReadOnly
        {
            get { return this.m_boReadOnly; }
        }

        /// <summary>
        /// Precedence: an explicit override, then a converter chosen from the original's property
        /// type, then base.Converter. The type checks use the original's PropertyType, not a type
        /// set by SetPropertyType, and descriptors built from a name only always get
        /// base.Converter.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (m_clConverter != null) return m_clConverter;

                TypeConverter clConverter = base.Converter;
                if (m_clOriginal != null)
                {
                    if (m_clOriginal.PropertyType == typeof(bool))
                    {
                        clConverter = new LocalizedBooleanConverter(ResFactory.ResourceManager);
                    }
                    else if (m_clOriginal.PropertyType.IsEnum)
                    {
                        // Only the first LocalizedTextAttribute on the enum type is used, and only
                        // if it has a NameKey. Otherwise base.Converter stays.
                        var clAttrs = (LocalizedTextAttribute[])m_clOriginal.PropertyType.GetCustomAttributes(typeof(LocalizedTextAttribute), false);
                        if (clAttrs != null && clAttrs.Length > 0)
                        {
                            LocalizedTextAttribute clAttribute = clAttrs[0];
                            if (clAttribute.NameKey != null)
                            {
                                clConverter = new LocalizedEnumConverter(m_clOriginal.PropertyType, ResFactory.ResourceManager, clAttribute.NameKey);
                            }
                        }
                    }
                    else
                    {
                        // A TypeConverterAttribute declared directly on the property type yields a
                        // fresh converter instance on every read of this property.
                        var clAttrs = (TypeConverterAttribute[])m_clOriginal.PropertyType.GetCustomAttributes(typeof(TypeConverterAttribute), false);
                        if (clAttrs != null && clAttrs.Length > 0)
                        {
                            TypeConverterAttribute clAttribute = clAttrs[0];
                            Type clConverterType = Type.GetType(clAttribute.ConverterTypeName);
                            clConverter = (TypeConverter)Activator.CreateInstance(clConverterType);
                        }
                    }
                }
                return clConverter;
            }
        }

        /// <summary>
        /// The editor override applies only to UITypeEditor requests. For those, when the original
        /// has no editor, the first EditorAttribute on the property type is instantiated as a
        /// fallback.
        /// </summary>
        public override object GetEditor(Type clEditorBaseType)
        {
            if (clEditorBaseType == typeof(UITypeEditor) && m_boOverrideEditor)
            {
                return m_clEditor;
            }
            if (m_clOriginal != null)
            {
                object clEditor = m_clOriginal.GetEditor(clEditorBaseType);
                if (clEditorBaseType == typeof(UITypeEditor) && clEditor == null)
                {
                    EditorAttribute[] aclAttributes = (EditorAttribute[])m_clOriginal.PropertyType.GetCustomAttributes(typeof(EditorAttribute), false);
                    if (aclAttributes != null && aclAttributes.Length > 0)
                    {
                        Type clEditorType = Type.GetType(aclAttributes[0].EditorTypeName);
                        clEditor = Activator.CreateInstance(clEditorType);
                    }
                }
                return clEditor;
            }
            return base.GetEditor(clEditorBaseType);
        }

        public override string Name
        {
            get { return (string)base.Name; }
        }

        public override Type PropertyType
        {
            get 
            {
                if (m_clPropertyType != null) return m_clPropertyType;
                if (m_clOriginal != null) return m_clOriginal.PropertyType; 
                return null;
            }
        }

        public override void ResetValue(object clComponent)
        {
            if (m_clOriginal != null)
            {
                m_clOriginal.ResetValue(clComponent);
            }
            else
            {
                DefaultValueAttribute clAttribute = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
                if (clAttribute != null) SetValue(clComponent, clAttribute.Value);
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            if (m_clOriginal != null) return m_clOriginal.ShouldSerializeValue(component);
            return false;
        }

        /// <summary>
        /// Named descriptors decode an index from the name. "GroupAddress[3]" gives Substring(13) =
        /// "3]", then TrimEnd gives "3", so index 3. The same scheme uses offsets 20 and 11 for the
        /// other prefixes. A name matching no prefix returns the component itself.
        /// </summary>
        public override object GetValue(object clComponent)
        {
            if (m_clOriginal != null)
            {
                return m_clOriginal.GetValue(clComponent);
            }
            else
            {
                if (clComponent is CommunicationObject && m_clPropertyType == typeof(GroupAddress) && Name.StartsWith("GroupAddress["))
                {
                    string strIndex = Name.Substring(13).TrimEnd(']');
                    int sdwIndex = Convert.ToInt32(strIndex);
                    return ((CommunicationObject)clComponent).GroupAddresses[sdwIndex];
                }
                if (clComponent is GroupAddress && m_clPropertyType == typeof(CommunicationObject) && Name.StartsWith("CommunicationObject["))
                {
                    string strIndex = Name.Substring(20).TrimEnd(']');
                    int sdwIndex = Convert.ToInt32(strIndex);
                    return ((GroupAddress)clComponent).CommunicationObjects[sdwIndex];
                }
                if (clComponent is Scene && Name.StartsWith("SceneValue["))
                {
                    string strIndex = Name.Substring(11).TrimEnd(']');
                    byte bdwIndex = Convert.ToByte(strIndex);
                    // The raw byte is cast to SceneValue1Bit when that property type was set,
                    // otherwise to SceneValue8Bit. An index above 255 makes Convert.ToByte throw
                    // OverflowException.
                    byte bdwValue = ((Scene)clComponent).GetSceneValue(bdwIndex);
                    if (m_clPropertyType == typeof (SceneValue1Bit)) return (SceneValue1Bit)bdwValue;
                    return (SceneValue8Bit)bdwValue;
                }
                return clComponent;
            }
        }

        /// <summary>
        /// Returns wether this method is being called from within the .NET property grid as a result of committing the currently edited text into the edited value.
        /// </summary>
        private bool IsCalledFromPropertyGridCommitText()
        {
            // Frames are walked from the current method outward. The search stops at the end of
            // the stack or at the first frame whose method or reflected type is unknown.
            StackTrace clStackTrace = new StackTrace();

            int sdwCurrentFrameIndex = 0;
            while (true)
            {
                StackFrame clCurrentStackFrame = clStackTrace.GetFrame(sdwCurrentFrameIndex);
                if (clCurrentStackFrame == null)
                {
                    break;
                }

                System.Reflection.MethodBase clMethod = clCurrentStackFrame.GetMethod();
                if (clMethod == null || clMethod.ReflectedType == null)
                {
                    break;
                }
                
                // Matched by full name string, since PropertyGridView is not a public type.
                if (clMethod.ReflectedType.FullName == "System.Windows.Forms.PropertyGridInternal.PropertyGridView")
                {
                    if (clMethod.Name == "CommitText" || clMethod.Name == "CommitValue")
                    {
                        return true;
                    }
                }
                
                ++sdwCurrentFrameIndex;
            }

            return false;
        }

        public override void SetValue(object clComponent, object value)
        {
            if (m_clOriginal != null)
            {
                bool boValueChanged = false;

                // The shared-text prompt runs only for TextRef values on Elements committed
                // through the property grid. Programmatic assignments skip straight to the plain
                // write below.
                if (value is TextRef && clComponent is Element && IsCalledFromPropertyGridCommitText())
                {
                    Root clRootElement = ((Element)clComponent).Root;
                    if (clRootElement != null && clRootElement.Device != null)
                    {
                        object oldValue = GetValue(clComponent);
                        TextResourceManager clResMgr = clRootElement.Device.TextResourceManager;
                        TextRef clOldTextRef = (TextRef)oldValue;
                        
                        TextRef clNewTextRef = (TextRef)value;
                        // Prompting needs a changed value and a non-empty old reference. If the
                        // old reference is used only once, the plain write below handles it.
                        if (object.Equals(clOldTextRef, clNewTextRef) == false && (ResourceRef)clOldTextRef != null && !((ResourceRef)clOldTextRef).IsEmpty)
                        {
                            // One of the usages is the one the user modified, so it is subtracted in the message below.
                            var clUsages = clRootElement.GetResourceUsage(clOldTextRef);
                            if (clUsages.Length > 1)
                            {
                                // The count shown excludes the usage being edited: 3 usages report
                                // 2 others. Exactly 2 usages select the singular message. The
                                // default button is No.
                                var dlgResult = MessageBox.Show(
                                    string.Format(
                                        ResFactory.ResourceManager.GetString(clUsages.Length == 2
                                            ? "Message_ReplaceMultipleTexts2"
                                            : "Message_ReplaceMultipleTexts"),
                                        clResMgr.GetText(clOldTextRef, C.LANG_DEFAULT), clUsages.Length - 1),
                                    ResFactory.ResourceManager.GetString("Message_ChangeText"),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2);

                                // Yes writes the new value to every usage, including this one,
                                // through reflection on each usage's property name. No falls
                                // through to changing only this component.
                                if (dlgResult == DialogResult.Yes)
                                {
                                    ParentUndoUnit undoui = null;
                                    if (clRootElement.Device.UndoManager.Enabled)
                                    {
                                        undoui = new ParentUndoUnit(false);
                                        clRootElement.Device.UndoManager.Open(undoui);
                                    }

                                    try
                                    {
                                        foreach (ResourceUsage element in clUsages)
                                        {
                                            element.Element.GetType().InvokeMember(element.Property, BindingFlags.Default | BindingFlags.SetProperty, null, element.Element, new[] { value });
                                        }
                                        // Closing with true commits all the writes as one undo
                                        // step. boValueChanged is set only after that, so the
                                        // finally block closes the unit with false whenever a
                                        // write or the commit throws.
                                        if (undoui != null) clRootElement.Device.UndoManager.Close(undoui, true);
                                        boValueChanged = true;
                                    }
                                    finally
                                    {
                                        if (undoui != null && !boValueChanged) clRootElement.Device.UndoManager.Close(undoui, false);
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when no prompt happened, the user answered No, or there was nothing
                // shared to replace.
                if (!boValueChanged)
                {
                    try
                    {
                        m_clOriginal.SetValue(clComponent, value);
                    }
                    catch (ArgumentException)
                    {
                        // Only uint given a long and ushort given an int are retried after
                        // conversion. For example, a long 5 becomes uint 5, while an int 70000
                        // makes Convert.ChangeType throw OverflowException. Every other
                        // ArgumentException is rethrown.
                        if ((m_clOriginal.PropertyType == typeof(uint) && value is long) ||
                            (m_clOriginal.PropertyType == typeof(ushort) && value is int))
                        {
                            // Workaround for .NET type conversion problem
                            object newValue = Convert.ChangeType(value, m_clOriginal.PropertyType);
                            m_clOriginal.SetValue(clComponent, newValue);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            else
            {

                // Without an original, only "SceneValue[n]" names are written. Writes to any other
                // named descriptor are ignored, and so is a ResetValue that reaches SetValue.
                if (clComponent is Scene && Name.StartsWith("SceneValue["))
                {
                    string strIndex = Name.Substring(11).TrimEnd(']');
                    byte bdwIndex = Convert.ToByte(strIndex);
                    byte bdwValue = Convert.ToByte(value);
                    ((Scene)clComponent).SetSceneValue(bdwIndex, bdwValue);
                }
            }
        }
    }
}
