using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <context> class ExternalMiddleGroup
	 *****************************************************************/
	/// <summary>
	/// This class represents external middle group addresses.
	/// Such an address is always made up of:
	/// external main group address/external middle group address/group address
	/// </summary>
	[Serializable]
	
	[LocalizedText("GroupAddress_MiddleGroup"), UIImage(UIGroupAddressImageIndex.MiddleGroup)]
	public class ExternalMiddleGroup : GroupAddressBase, IDeserializationCallback
	{
		// members
		[NonSerialized] ExternalMainGroup m_clParent;
		/// <summary>
		/// Created lazily by the GroupAddresses getter; this is null until then unless
		/// deserialization restores it.
		/// </summary>
		GroupAddresses m_clGroupAddresses;


		/*****************************************************************
		 * <summary>constructor</summary>
		 *****************************************************************/
		/// <summary>
		/// Constructor of class.
		/// </summary>
		/// <param name="wAddress">initial address to use</param>
		public ExternalMiddleGroup(UInt16 wAddress)
		{
			this.m_clParent = null;
			this.m_wAddress = wAddress;
			this.m_clGroupAddresses = null;
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", AddressAsText, Name);
		}

		/*****************************************************************
		 * <summary>Parent collection (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Return parent group address collection.
		/// </summary>
		[Browsable(false)] public override GroupAddressCollection ParentGroupAddressCollection
		{
			get
			{
				// Throws NullReferenceException when the middle group has no parent.
				return this.m_clParent.MiddleGroups;
			}
		}

		/*****************************************************************
		 * <summary>Internal (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Is address internal address (always false for external middle groups)
		/// </summary>
		[Browsable(false)] public override bool Internal
		{
			get
			{
				return false;
			}
		}

		/*****************************************************************
		 * <summary>MainGroup Parent property</summary>
		 *****************************************************************/
		/// <summary>
		/// This Property returns the parent main group object of a middle group.
		/// </summary>
		[Browsable(false)] public ExternalMainGroup Parent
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
		 * <summary>Device (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Return parent device (destination for addressed objects).
		/// </summary>
		[Browsable(false)] public override Device Device
		{
			get
			{
				if (this.Parent == null)
				{
					return null;
				}
				return this.Parent.Device;
			}
		}


		/*****************************************************************
		 * <summary>UpdateAfterDeserialize()</summary>
		 *****************************************************************/
		/// <summary>
		/// After a serialize/deserialize procesure the child objects do not know their parent and cannot get the parent device.
		/// This function must be called after the serialize/deserialize procedure to update parents back.
		/// </summary>
		/// <param name="clMainGroup">new parent group address object</param>
		internal void UpdateAfterDeserialize(ExternalMainGroup clMainGroup)
		{
			this.m_clParent = clMainGroup;
			// Like the main group, this goes through the lazy getter, so a missing collection is
			// created empty.
			this.GroupAddresses.UpdateAfterDeserialize(this);
		}


		/*****************************************************************
		 * <summary>Address</summary>
		 *****************************************************************/
		/// <summary>
		/// This Property gets or sets the (sub) address of a middle group.
		/// </summary>
		[Range((UInt16)0, (UInt16)7), DisplayOrder(100), LocalizedText("GroupAddress_Address", "1|PropCategory_General")]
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

					// A null parent skips the uniqueness and address-0 checks; only the 0..7 range
					// is enforced.
					CheckNewAddressOK(this.m_clParent, value);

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
		/// Return the complete address (make up out of sub addresses/addresses) of a middle group.
		/// </summary>
		[Browsable(false)] public override UInt16 CompleteAddress
		{
			get
			{
				// The middle group takes bits 8..10; for example main 3 and middle 5 give (5 << 8)
				// + 6144 = 7424 (0x1D00). This throws when Parent is null.
				return ((UInt16)((this.m_wAddress << 8) + this.Parent.CompleteAddress));
			}
		}


		/*****************************************************************
		 * <summary>AddressAsText (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// This property returns complete address as string.
		/// </summary>
		[Browsable(false)] public string AddressAsText
		{
			get
			{
				if (this.Parent != null)
				{
					return string.Format("{0}/{1}", this.Parent.Address, this.Address);
				}
				else
				{
					// Without a parent, the text shows "-" in place of the main group number.
					return string.Format("-/{0}", this.Address);
				}
			}
		}


		/*****************************************************************
		 * <summary>GroupAddresses (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// This property returns all group addresses belonging to this middle group (implicitly loads all group addresses).
		/// </summary>
		[Browsable(false)] public GroupAddresses GroupAddresses
		{
			get
			{
				if (this.m_clGroupAddresses == null)
				{
					this.m_clGroupAddresses = new GroupAddresses(this);
				}
				return this.m_clGroupAddresses;
			}
		}


		/*****************************************************************
		 * <summary>CheckNewAddressOK</summary>
		 * INTERNAL
		 *****************************************************************/
		/// <summary>
		/// Check that a new address is OK (valid, not yet in use, ...).
		/// </summary>
		/// <param name="clMainGroup">main group into which should be addressed</param>
		/// <param name="wNewAddress">new address</param>
		public void CheckNewAddressOK(ExternalMainGroup clMainGroup, UInt16 wNewAddress)
		{
			// valid?
			if (wNewAddress > 7)
			{
				ReportAddressOutOfRange(wNewAddress, 0, 7);
			}

			// unique?
			if (clMainGroup != null)
			{
				ExternalMiddleGroup
					clExisting = clMainGroup.MiddleGroups.FindByAddress(wNewAddress);
				if (clExisting != null && clExisting != this)
				{
					ReportAddressNotUnique(wNewAddress);
				}

				// Only the combination 0/0 matters, because 0/0/0 would be the resulting complete
				// address.
				if (wNewAddress == 0 && clMainGroup.Address == 0)
				{
					// make sure no group with address 0 exists!!
					if (this.GroupAddresses.FindByAddress(0) != null)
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
		protected ExternalMiddleGroup(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			// Unlike the main group, the middle group serializes its parent reference so that
			// OnDeserialization can reinsert itself.
			this.m_clParent = (ExternalMainGroup)clInfo.GetValue("ParentMainGroup", typeof(ExternalMainGroup));
			this.m_clGroupAddresses = (GroupAddresses)clInfo.GetValue("GroupAddresses", typeof(GroupAddresses));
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

			clInfo.AddValue("ParentMainGroup", this.m_clParent);
			clInfo.AddValue("GroupAddresses", this.m_clGroupAddresses);
		}


		/*****************************************************************
		 * IDeserializationCallback implementation
		 *****************************************************************/
		#region IDeserializationCallback implementation
		public void OnDeserialization(Object sender)
		{
			if (this.m_clParent != null)
			{
				// restore me in parent collection!
				this.m_clParent.MiddleGroups.AddAfterDeserialization(this);
			}
		}
		#endregion IDeserializationCallback implementation
	}
}
