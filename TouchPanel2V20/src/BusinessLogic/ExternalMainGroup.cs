using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <context> class ExternalMainGroup
	 *****************************************************************/
	/// <summary>
	/// This class represents external main group addresses.
	/// Such an address is always made up of:
	/// external main group address/external middle group address/group address
	/// </summary>
	[Serializable]
	
	[UIImage(UIGroupAddressImageIndex.MainGroup), LocalizedText("GroupAddress_MainGroup")]
	public class ExternalMainGroup : GroupAddressBase
	{
		// members
		ExternalMiddleGroups m_clMiddleGroups;
		/// <summary>
		/// Not serialized, so after deserialization this stays null until UpdateAfterDeserialize
		/// sets it again; Device and ParentGroupAddressCollection depend on it.
		/// </summary>
		[NonSerialized] Device m_clParent;

		/*****************************************************************
		 * <summary>constructor</summary>
		 *****************************************************************/
		/// <summary>
		/// Constructor of class.
		/// </summary>
		/// <param name="wAddress">address to use</param>
		public ExternalMainGroup(UInt16 wAddress)
		{
			this.m_clParent = null;
			this.m_wAddress = wAddress;
			this.m_clMiddleGroups = null;
		}


		[Browsable(false)] public string AddressAsText
		{
			get
			{
				return string.Format("{0}", Address);
			}
		}

		/*****************************************************************
		 * <summary>Internal (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Is address internal address (always false for external main groups)
		/// </summary>
		[Browsable(false)] public override bool Internal
		{
			get
			{
				return false;
			}
		}

		/*****************************************************************
		 * <summary>Address</summary>
		 *****************************************************************/
		/// <summary>
		/// This Property gets or sets the (sub) address of a main group.
		/// </summary>
		[Range((UInt16)0, (UInt16)15), LocalizedText("GroupAddress_Address", "1|PropCategory_General"), DisplayOrder(100)]
		public override UInt16 Address
		{
			get
			{
				return this.m_wAddress;
			}
			set
			{
				if (Internal)
				{
					throw new ArgumentException();
				}

				if (!Object.Equals(value, this.m_wAddress))
				{
					if (ReadOnly)
					{
						throw new InvalidOperationException(ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));
					}

					// With no parent device there is no collection to check against, so only the
					// range and address-0 checks run.
					CheckNewAddressOK((this.Parent == null ? null : this.Parent.ExternalMainGroups), value);

					// The old value is captured before the assignment so PropertyChanged can
					// report both values.
					UInt16 wOldValue = this.m_wAddress;
					this.m_wAddress = value;

					PropertyChanged("Address", wOldValue, this.m_wAddress);
				}
			}
		}


		/*****************************************************************
		 * <summary>CompleteAddress (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Return the complete address (make up out of parent addresses and own address) of a main group.
		/// </summary>
		[Browsable(false)] public override UInt16 CompleteAddress
		{
			get
			{
				// The main group takes the top five bits of the 16-bit address; for example main
				// group 3 gives 3 << 11 = 6144 (0x1800). Middle groups add their bits on top of
				// this.
				return ((UInt16)(this.m_wAddress << 11));
			}
		}

		/*****************************************************************
		 * <summary>MiddleGroups (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// This property returns all middle groups belonging to this main group (implicitly loads all middle groups).
		/// </summary>
		[Browsable(false)] public ExternalMiddleGroups MiddleGroups
		{
			get
			{
				// Created on first access, so reading MiddleGroups on a new main group never
				// returns null.
				if (this.m_clMiddleGroups == null)
				{
					this.m_clMiddleGroups = new ExternalMiddleGroups(this);
				}
				return this.m_clMiddleGroups;
			}
		}

		/*****************************************************************
		 * <summary>Parent property</summary>
		 *****************************************************************/
		/// <summary>
		/// This Property returns the parent device object of a main group.
		/// </summary>
		[Browsable(false)] public Device Parent
		{
			get
			{
				return this.m_clParent;
			}
			set
			{
				this.m_clParent = value;
			}
		}

		/*****************************************************************
		 * <summary>ParentDevice (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// This property gets the parent device object of a main group.
		/// </summary>
		[Browsable(false)] public override Device Device
		{
			get
			{
				return this.m_clParent;
			}
		}



		/*****************************************************************
		 * <summary>Parent group address collection (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Return parent group address collection.
		/// </summary>
		[Browsable(false)] public override GroupAddressCollection ParentGroupAddressCollection
		{
			get
			{
				// Throws NullReferenceException when no parent device is set, for example right
				// after construction or after Remove.
				return this.m_clParent.ExternalMainGroups;
			}
		}



		/*****************************************************************
		 * <summary>UpdateAfterDeserialize</summary>
		 *****************************************************************/
		/// <summary>
		/// After a serialize/deserialize procesure the child objects do not know their parent and cannot get the parent device.
		/// This function must be called after the serialize/deserialize procedure to update parents back.
		/// </summary>
		/// <param name="clDevice"></param>
		internal void UpdateAfterDeserialize(Device clDevice)
		{
			this.m_clParent = clDevice;
			// Goes through MiddleGroups, so a main group deserialized without middle groups gets
			// an empty collection here instead of failing on null.
			this.MiddleGroups.UpdateAfterDeserialize(this);
		}


		/*****************************************************************
		 * <summary>ToString()</summary>
		 *****************************************************************/
		/// <summary>
		/// Get string representation of an external main group object.
		/// </summary>
		[Browsable(false)] public override string ToString()
		{
			return string.Format("{0} {1}", AddressAsText, Name);
		}



		/*****************************************************************
		 * <summary>InitElementPropertyDescriptor()</summary>
		 * INTERNAL
		 *****************************************************************/
		/// <summary>
		/// Initialize element property descriptor: update Range attribute of Address property.
		/// </summary>
		/// <param name="clDescr">affected element property</param>
		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			// The static Range attribute allows 0..15; the upper limit is replaced here by the
			// device's MaxMainGroupAddress so the property grid uses the device limit.
			if (clDescr.Name == "Address")
			{
				RangeAttribute
					clRange = (RangeAttribute)clDescr.Attributes[typeof(RangeAttribute)];
				
				if (clRange != null)
				{
					clRange.MaxValue = Device.MaxMainGroupAddress;
				}
			}

			base.InitElementPropertyDescriptor(clDescr);
		}


		/*****************************************************************
		 * <summary>CheckNewAddressOK</summary>
		 * INTERNAL
		 *****************************************************************/
		/// <summary>
		/// Check that a new address is OK (valid, not yet in use, ...).
		/// </summary>
		/// <param name="clCollection">collection, where the address should be used</param>
		/// <param name="wNewAddress">new address</param>
		public void CheckNewAddressOK(ExternalMainGroups clCollection, UInt16 wNewAddress)
		{
			// valid?
			if (wNewAddress > Device.MaxMainGroupAddress)
			{
				ReportAddressOutOfRange(wNewAddress, 0, Device.MaxMainGroupAddress);
			}

			// unique?
			if (clCollection != null)
			{
				ExternalMainGroup
					clExisting = clCollection.FindByAddress(wNewAddress);
				// Finding itself is not a conflict, so setting an address to the value it already
				// holds passes.
				if (clExisting != null && clExisting != this)
				{
					ReportAddressNotUnique(wNewAddress);
				}
			}
			
			// if new address is 0: make sure that no middle group and group with address 0 exist!!
			if (wNewAddress == 0)
			{
				// Reading MiddleGroups can trigger a lazy load of the middle groups from
				// persistence.
				ExternalMiddleGroup
					clMiddleGroup0 = this.MiddleGroups.FindByAddress(0);
				if (clMiddleGroup0 != null)
				{
					if (clMiddleGroup0.GroupAddresses.FindByAddress(0) != null)
					{
						ReportWouldCreateAddress0();
					}
				}
			}
		}

		/*****************************************************************
		 * <summary>Serialization constructor</summary>
		 *****************************************************************/
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected ExternalMainGroup(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			// Only the middle groups are restored; the parent device is not serialized and must be
			// set through UpdateAfterDeserialize.
			this.m_clMiddleGroups = (ExternalMiddleGroups)clInfo.GetValue("MiddleGroups", typeof(ExternalMiddleGroups));
		}


		/*****************************************************************
		 * <summary>GetObjectData()</summary>
		 *****************************************************************/
		/// <summary>
		/// Serialization callback: return object's serialize information.
		/// </summary>
		/// <param name="clInfo">serialization data structure, where serialized properties are stored</param>
		/// <param name="clContext">serialization context</param>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			base.GetObjectData(clInfo, clContext);

			clInfo.AddValue("MiddleGroups", this.m_clMiddleGroups);
		}

	}
}
