/*
 * Scene holds one byte per scene channel, 15 in all, which starts as DontCare and can be edited
 * through SceneValues or SetSceneValue. A second array, filled from the binary image, mirrors
 * every later edit. For the property grid it builds one descriptor per SceneChannel sibling under
 * the parent SceneModule. The descriptor's channel decides whether the value is shown as a 1-bit
 * or an 8-bit enum, and FilterEnumValues trims that enum's list.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Ixlavik.TouchPanel2V20.ResourceFactory;

    /// <summary>
    /// A function element that sends a scene value.
    /// </summary>
    [Serializable]
    [LocalizedText("ElementClass_Scene")]
    [UIImage(UIElementImageIndex.Scene)]
    public class Scene : FunctionElement
    {
        /// <summary>
        /// Live scene values indexed by channel position; the array instance is kept for the
        /// element's lifetime and only its contents change.
        /// </summary>
        private byte[] m_abSceneValues;
        /// <summary>
        /// Null unless set through SceneValuesFromImage; once present, every edit to a channel
        /// value is written here too.
        /// </summary>
        private byte[] m_abSceneValuesFromImage;
        /// <summary>
        /// Initializes a new instance of the <see cref="Scene"/> class.
        /// </summary>
        public Scene()
        {
            // Fixed at 15 channels; GetSceneValue and SetSceneValue index straight into it, so
            // channels 0..14 are the valid range.
            m_abSceneValues = new byte[15];
            for (int i = 0; i < 15; ++i)
            {
                m_abSceneValues[i] = (byte)SceneValue1Bit.DontCare;
            }
        }


        [Browsable(false)]
        [LocalizedText("ElementScene_SceneValues", "2|PropCategory_Function")]
        [DisplayOrder(200)]
        public byte[] SceneValues
        {
            get{ return m_abSceneValues; }
            set
            {
                // Object.Equals on arrays compares references, so any distinct array passes and is
                // then compared element by element.
                if (!Object.Equals(value, m_abSceneValues))
                {
                    // The old contents are cloned before the in-place copy, because
                    // PropertyChanged receives the live array as the new value and would otherwise
                    // see the same data twice.
                    byte[] abOld = (byte[])m_abSceneValues.Clone();
                    // Iterates over the incoming array's length and copies only differing bytes,
                    // keeping the existing array reference.
                    for (int i = 0; i < value.Length; ++i)
                    {
                        if (value[i] != m_abSceneValues[i])
                        {
                            m_abSceneValues[i] = value[i];

                            if (m_abSceneValuesFromImage != null)
                            {
                                m_abSceneValuesFromImage[i] = value[i];
                            }
                        }
                    }

                    PropertyChanged("SceneValues", abOld, m_abSceneValues);
                }
            }
        }

        [Browsable(false)]
        public byte[] SceneValuesFromImage
        {
            get
            {
                return m_abSceneValuesFromImage;
            }
            set
            {
                if (value == null)
                {
                    m_abSceneValuesFromImage = null;
                }
                else
                {
                    // Always allocates 15 bytes, so a shorter input leaves the trailing image
                    // entries at zero.
                    m_abSceneValuesFromImage = new byte[15];
                    for (int i = 0; i < value.Length; ++i)
                    {
                        m_abSceneValuesFromImage[i] = value[i];
                    }
                    for (int i = value.Length; i < 15; ++i)
                    {
                        this.m_abSceneValues[i] = (byte)SceneValue1Bit.DontCare;
                    }
                }
            }
        }


        public byte GetSceneValue(byte bChannel)
        {
            return m_abSceneValues[bChannel];
        }

        public void SetSceneValue(byte bChannel, byte bValue)
        {
            // Object.Equals boxes both bytes and compares their values, so writing an unchanged
            // value raises no PropertyChanged.
            if (!Object.Equals(bValue, m_abSceneValues[bChannel]))
            {
                byte[] abOld = (byte[])m_abSceneValues.Clone();
                m_abSceneValues[bChannel] = bValue;

                if (m_abSceneValuesFromImage != null)
                {
                    this.m_abSceneValuesFromImage[bChannel] = bValue;
                }

                PropertyChanged("SceneValues", abOld, m_abSceneValues);
            }
        }

      public override void InitializeCaption()
      {
         Root clRoot = Root;
         // Each lookup returns quietly when the scene is not yet attached to a root, device or
         // text resource manager, leaving the caption unchanged.
         if(clRoot == null) {
            return;
         }

         Device clDevice = clRoot.Device;
         if(clDevice == null) {
            return;
         }

         TextResourceManager clTRM = clDevice.TextResourceManager;
         if(clTRM == null) {
            return;
         }

         string strCaption = GetStdCaption(clTRM, UniquenessRule.Global);
         Caption = clTRM.FindOrAddTextResource(strCaption);
      }

        /// <summary>
        /// Allows for the addition of properties at runtime and changing the PropertyDescriptors of existing properties.
        /// </summary>
        /// <param name="props"></param>
        /// <param name="attributes"></param>
        /// <remarks>The collection returned here is passed onto the property grid.</remarks>
        protected override void AddAdditionalPropertyDescriptors(PropertyDescriptorCollection props, Attribute[] attributes)
        {
            // The parent is cast directly to SceneModule, so a scene is expected to live under
            // one; an unparented scene adds no descriptors.
            SceneModule clSP = (SceneModule)Parent;
            if (clSP == null)
            {
                return;
            }

            // look up text of language 0.
            TextResourceManager clTrm = null;
            Root clRoot = Root;
            if (clRoot != null && clRoot.Device != null)
            {
                clTrm = clRoot.Device.TextResourceManager;
            }

            int iIndex = 0;

            // iIndex counts only SceneChannel children, so the n-th channel maps to SceneValue[n]
            // regardless of other siblings in between.
            foreach (Element clElement in clSP.Children)
            {
                if (!(clElement is SceneChannel))
                {
                    continue;
                }

                SceneChannel clChannel = (SceneChannel)clElement;

                string strChannelDisplayName = null;
                if (clTrm != null)
                {
                    strChannelDisplayName = clTrm.GetText(clChannel.Caption, C.LANG_DEFAULT);
                }
                // A channel whose default-language caption is missing or empty gets a positional
                // name. For example, the third channel gets "#2", is registered as "SceneValue[2]"
                // and has display order 1002.
                if (strChannelDisplayName == null || strChannelDisplayName.Length == 0)
                {
                    strChannelDisplayName = String.Format("#{0}", iIndex);
                }

                Attribute[] attr =
                    new Attribute[] {
                       new LocalizedTextAttribute(null, "3|PropCategory_Values"),
                       new DisplayOrderAttribute(1000 + iIndex),
                   };

                string strName = String.Format("SceneValue[{0}]", iIndex);
                ElementPropertyDescriptor pd = new ElementPropertyDescriptor(strName, attr);
                pd.OverrideDisplayName(strChannelDisplayName);
                pd.SetComponentType(typeof(Scene));

                // The channel's size selects the enum: 1-bit channels use SceneValue1Bit, and
                // every other size falls back to SceneValue8Bit.
                if (clChannel.SceneValueType == SceneValueType.Size1Bit)
                {
                    pd.SetPropertyType(typeof(SceneValue1Bit));
                    pd.OverrideConverter(
                        new LocalizedEnumConverter(
                            typeof(SceneValue1Bit),
                            ResFactory.ResourceManager,
                            "Enum_SceneValue1Bit"));
                }
                else
                {
                    pd.SetPropertyType(typeof(SceneValue8Bit));
                    pd.OverrideConverter(
                        new LocalizedEnumConverter(
                            typeof(SceneValue8Bit),
                            ResFactory.ResourceManager,
                            "Enum_SceneValue8Bit"));
                }

                props.Add(pd);

                ++iIndex;
            }
        }

        /// <summary>
        /// Filters valid values of an enum for a set properties that are declared by 
        /// <see cref="P:Ixlavik.TouchPanel2V20.BusinessLogic.Element.AdditionalPropertyDescriptors"/>.
        /// </summary>
        /// <param name="clEnumType">The enum type</param>
        /// <param name="clValues">The possible values according to the enum's declaration.</param>
        /// <returns>The filtered values.</returns>
        public override TypeConverter.StandardValuesCollection FilterEnumValues(Type clEnumType, TypeConverter.StandardValuesCollection clValues)
        {
            TypeConverter.StandardValuesCollection filteredValues = clValues;

            // Filtering is purely positional, so it depends on the declared order of the enum
            // members.
            if (clEnumType == typeof(SceneValue1Bit))
            {
                // only return DontCare, 0, 1
                ArrayList list = new ArrayList(3);
                list.Add(filteredValues[0]);
                list.Add(filteredValues[1]);
                list.Add(filteredValues[2]);

                filteredValues = new TypeConverter.StandardValuesCollection(list);
            }
            else if (clEnumType == typeof(SceneValue8Bit))
            {
                // only return DontCare, and 0..99
                ArrayList list = new ArrayList(filteredValues);
                // The second RemoveAt(2) removes what was originally the fourth entry. For
                // example, [a,b,c,d,e] becomes [a,b,e].
                list.RemoveAt(2);
                list.RemoveAt(2);

                filteredValues = new TypeConverter.StandardValuesCollection(list);
            }

            return filteredValues;
        }

        #region SERIALIZATION IMPLEMENTATION
        /// <summary>
        /// Initializes a new instance of the <see cref="Scene"/> class for deserialization.
        /// </summary>
        protected Scene(SerializationInfo clInfo, StreamingContext clContext) : base(clInfo, clContext) { }
        #endregion SERIALIZATION IMPLEMENTATION
    }
}
