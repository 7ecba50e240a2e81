using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// GroupAddressBase is the base class for the group address domain classes.
    /// </summary>
    [Serializable]
    public abstract class GroupAddressBase : ISerializable, ICustomTypeDescriptor, IComparable
    {
        /// <summary>
        /// The name of this group address.
        /// </summary>
        protected string m_strName;

        /// <summary>
        /// The description of this group address.
        /// </summary>
        protected string m_strDescription;

        /// <summary>
        /// The address. This may be in the range of 0x0000..0xFFFF.
        /// </summary>
        protected ushort m_wAddress;
    
        /// <summary>
        /// Stores persistence data for this object.
        /// </summary>
        private object m_clPersistenceData;
        
        /// <summary>
        /// Whether this is an internal GA
        /// </summary>
        public abstract bool Internal { get;}

        /// <summary>
        /// Subclasses implement the range and uniqueness rules through the Report... helpers below,
        /// which always throw.
        /// </summary>
        public abstract ushort Address { get; set; }

        public abstract ushort CompleteAddress { get; }

        [Browsable(false)]
        public abstract GroupAddressCollection ParentGroupAddressCollection { get; }

        [Browsable(false)]
        public abstract Device Device { get; }

        /// <summary>
        /// Base class constructor.
        /// </summary>
        protected GroupAddressBase()
        {
            m_clPersistenceData = null;
        }
        
        /// <summary>
        /// Returns true when the object is readonly (and cannot be edited).
        /// </summary>
        [Browsable(false)]
		public bool ReadOnly
		{
			// An object counts as read-only whenever persistence data is attached. Name and
			// Description then refuse changes.
			get {return PersistenceData != null;}
		}
		
        [DisplayOrder(200)]
        [LocalizedText("GroupAddress_Name", "1|PropCategory_General")]
        public string Name
        {
            get { return this.m_strName; }
            set 
            {
            	// Setting the current value, null to null included, returns early. This succeeds
            	// even when read-only and raises no change notification.
            	if (!object.Equals(value, m_strName)) 
	            {
	                if (this.ReadOnly)
	                {
	                    throw new InvalidOperationException(ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));
	                }

	                // Internal addresses skip the length limit: 50 characters for the name, 80 for
	                // the description. Null is always accepted.
	                if (!this.Internal && value != null && value.Length > 50)
	                {
	                    throw new ArgumentException(ResFactory.ResourceManager.GetString("Message_NameTooLong"));
	                }
	                String strOldValue = m_strName;
	                m_strName = value;
	                // Notifies only after the field holds the new value.
	                PropertyChanged("Name", strOldValue, m_strName);
	            }
            }
        }

        [DisplayOrder(210)]
        [LocalizedText("GroupAddress_Description", "1|PropCategory_General")]
        public string Description
        {
            get { return m_strDescription; }
            set
            {
                if (!object.Equals(value, m_strDescription))
                {
                    if (this.ReadOnly)
                    {
                        throw new InvalidOperationException(ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));
                    }

                    if (!this.Internal && value != null && value.Length > 80)
                    {
                        throw new ArgumentException(ResFactory.ResourceManager.GetString("Message_DescriptionTooLong"));
                    }
                    String strOldValue = m_strDescription;
                    m_strDescription = value;
                    PropertyChanged("Description", strOldValue, m_strDescription);
                }
            }
        }

        [Browsable(false)]
        public object PersistenceData
        {
            get { return m_clPersistenceData; }
            set { m_clPersistenceData = value; }
        }

        [Browsable(false)]
        public GroupAddressCollection GroupAddressCollection  
        {
            get
            {
                // A GroupAddress has no children. An external main group yields its middle groups,
                // and an external middle group yields its addresses. Any other subclass gives
                // null.
                if (this is GroupAddress) return null;
                if (this is ExternalMainGroup) return ((ExternalMainGroup)this).MiddleGroups;
                if (this is ExternalMiddleGroup) return ((ExternalMiddleGroup)this).GroupAddresses;
                return null;
            }
        }
        
        /// <summary>
        /// Called to add new PropertyDescriptors to the collection returned by GetProperties()
        /// </summary>
        /// <param name="props">A PropertyDescriptorCollection presenting the properties gathered so far.</param>
        /// <param name="attributes">The requested attributes: If the parameter is null the caller is interested in all properties.</param>
        protected virtual void AddAssociationPropertyDescriptors(PropertyDescriptorCollection props, Attribute[] attributes)
        {
        }

        #region ICustomTypeDescriptor

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        String ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor, synthetic ones included, is evaluated against this object.
            return this;
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Every reflected property is wrapped so that localized names, categories and converters
        /// apply. Subclasses may adjust each wrapper before the synthetic descriptors are added and
        /// the whole set is sorted.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // Enumerate all properties using reflection
            PropertyDescriptorCollection clAllProps = TypeDescriptor.GetProperties(this, attributes, true);

            // Convert into ElementPropertyDescriptor
            PropertyDescriptorCollection clProps = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor clOrgProp in clAllProps)
            {
                ElementPropertyDescriptor clProp = new ElementPropertyDescriptor(clOrgProp);
                InitElementPropertyDescriptor(clProp);
                clProps.Add(clProp);
            }

            // Add non-reflection properties
            AddAssociationPropertyDescriptors(clProps, attributes);

            // Sort array according to DisplayOrderAttribute
            return clProps.Sort(new ElementPropertyComparer());
        }

        /// <summary>
        /// Same as the filtered overload. A null filter passed to AddAssociationPropertyDescriptors
        /// means all properties.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Enumerate all properties using reflection
            PropertyDescriptorCollection clAllProps = TypeDescriptor.GetProperties(this, true);

            // Convert into ElementPropertyDescriptor
            PropertyDescriptorCollection clProps = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor clOrgProp in clAllProps)
            {
                ElementPropertyDescriptor clProp = new ElementPropertyDescriptor(clOrgProp);
                InitElementPropertyDescriptor(clProp);
                clProps.Add(clProp);
            }
            // Add non-reflection properties
            AddAssociationPropertyDescriptors(clProps, null);

            // Sort array according to DisplayOrderAttribute
            return clProps.Sort(new ElementPropertyComparer());
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        #endregion

        #region	Sort

        /// <summary>
        /// Compares this object to another one.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>
        /// Less than zero		This instance is less than value. 
        /// Zero					This instance is equal to value. 
        /// Greater than zero	This instance is greater than value. 
        /// </returns>
        public int CompareTo(object obj)
        {
            // Only the same concrete type with the same Internal flag can be compared, so sorting
            // a mixed collection throws ArgumentException. A null obj throws
            // NullReferenceException.
            if (obj.GetType() != this.GetType())
            {
                throw new ArgumentException();
            }
            if (((GroupAddressBase)obj).Internal != this.Internal)
            {
                throw new ArgumentException();
            }
            // Compares the virtual Address, not m_wAddress, so the subclass decides which value
            // orders the items.
            return this.Address.CompareTo(((GroupAddressBase)obj).Address);
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Deserializes this element from the deserializer.
        /// </summary>
        /// <param name="clInfo">The info about the stream.</param>
        /// <param name="clContext">The deserializer streaming context.</param>
        protected GroupAddressBase(SerializationInfo clInfo, StreamingContext clContext)
        {
            // The keys must match those written in GetObjectData. PersistenceData is not restored,
            // so a deserialized object is not read-only until it is set again.
            this.m_strName = clInfo.GetString("Name");
            this.m_strDescription = clInfo.GetString("Description");
            this.m_wAddress = clInfo.GetUInt16("Address");
        }

        /// <summary>
        /// Serializes this element using the serializer.
        /// </summary>
        /// <param name="clInfo">The info about the stream.</param>
        /// <param name="clContext">The serializer streaming context.</param>
        [SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
        {
            // These three keys form the stream format. Renaming one breaks loading of existing
            // streams. PersistenceData is not written.
            clInfo.AddValue("Name", this.m_strName);
            clInfo.AddValue("Description", this.m_strDescription);
            clInfo.AddValue("Address", this.m_wAddress);
        }


        /// <summary>
        /// Allows the GA to modify the ElementPropertyDescriptors.
        /// </summary>
        /// <param name="clDescr">The descriptor to modify</param>
        protected virtual void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
        {
        }

        #endregion Serialization
        
        #region Misc methods

        /// <summary>
        /// Used to notify that a property has changed.
        /// </summary>
        /// <param name="strProperty">The name of the changed property.</param>
        /// <param name="clOldValue">The old value.</param>
        /// <param name="clNewValue">The new value.</param>
        protected void PropertyChanged(string strProperty, Object clOldValue, Object clNewValue)
        {
            // Without a device, the change is not reported anywhere.
            Device dev = this.Device;
            if (dev != null)
            {
                dev.GroupAddressPropertyChanged(this, strProperty, clOldValue, clNewValue, true);
            }
        }
        
        /// <summary>
        /// Used to report that an address was out of range to the caller.
        /// 
        /// Whenever this method is called, an ArgumentOutOfRangeException is thrown.
        /// </summary>
        /// <param name="wValue">The value introduced.</param>
        /// <param name="wMinValue">The minimum value.</param>
        /// <param name="wMaxValue">The maximum value.</param>
        protected void ReportAddressOutOfRange(ushort wValue, ushort wMinValue, ushort wMaxValue)
        {
            // The message gets the value, minimum and maximum as arguments {0}, {1} and {2}.
            string strMessage = string.Format(ResFactory.ResourceManager.GetString("Message_AddressValueOutOfRange"), wValue, wMinValue, wMaxValue);
            throw new ArgumentOutOfRangeException("Address", wValue, strMessage);
        }

        /// <summary>
        /// Used to report that an address was introduced twice.
        /// 
        /// Whenever this method is called, an ArgumentException is thrown.
        /// </summary>
        /// <param name="wValue">The value introduced.</param>
        protected void ReportAddressNotUnique(ushort wValue)
        {
            string strMessage = string.Format(ResFactory.ResourceManager.GetString("Message_AddressAlreadyExists"), wValue);
            throw new ArgumentException(strMessage, "Address");
        }

        /// <summary>
        /// Used to report that the operation would have created the group address "0/0/0".
        /// 
        /// Whenever this method is called, an ArgumentException is thrown.
        /// </summary>
        protected void ReportWouldCreateAddress0()
        {
            // The address shown depends on whether the device uses two-level group addresses.
            string strMessage = string.Format(ResFactory.ResourceManager.GetString("Message_InvalidGroupAddress"), (Device.TwoLevelGroupAddresses ? "0/0" : "0/0/0"));
            throw new ArgumentException(strMessage, "Address");
        }
        #endregion Misc methods
    }
}
