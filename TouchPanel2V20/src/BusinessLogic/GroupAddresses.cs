using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <contract>
	 * This collection is returned by Device property InternalGroupAddresses (internal addresses)
	 * and by external middle group property GroupAddresses (external addresses).
	 * External addresses are loaded from persistence on first access.
	 * </contract>
	 *****************************************************************/
	[Serializable]
	public class GroupAddresses : GroupAddressCollection
	{
		// members
		[NonSerialized] Device m_clParentDevice;
		[NonSerialized] ExternalMiddleGroup m_clParentMiddleGroup;


		/*****************************************************************
		 * <summary>constructors</summary>
		 *****************************************************************/
		/// <summary>
		/// Constructor of the internal group addresses of a device.
		/// </summary>
		/// <param name="clParent">parent device (may be null)</param>
		public GroupAddresses(Device clParent)
		{
			this.m_clParentDevice = clParent;
		}

		/// <summary>
		/// Constructor of the external group addresses of a middle group.
		/// </summary>
		/// <param name="clParent">parent middle group</param>
		public GroupAddresses(ExternalMiddleGroup clParent)
		{
			this.m_clParentMiddleGroup = clParent;
		}


		/*****************************************************************
		 * <summary>Internal (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal value : is this an internal collection? (true unless owned by a middle group)
		/// </summary>
		[Browsable(false)] public override bool Internal
		{
			get
			{
				return this.m_clParentMiddleGroup == null;
			}
		}


		/*****************************************************************
		 * <summary>Device (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Return parent device (destination for addressed objects).
		/// </summary>
		public override Device Device
		{
			get
			{
				if (this.Internal)
				{
					return this.m_clParentDevice;
				}
				return this.m_clParentMiddleGroup.Device;
			}
		}


		/*****************************************************************
		 * <summary>UpdateAfterDeserialize()</summary>
		 *****************************************************************/
		/// <summary>
		/// After a serialize/deserialize procedure the group addresses do not know their parent.
		/// These functions must be called afterwards to update parents back.
		/// </summary>
		/// <param name="clDevice">parent (= new) device of internal addresses</param>
		internal void UpdateAfterDeserialize(Device clDevice)
		{
			this.SetDeviceParent(clDevice);
		}

		/// <param name="clMiddleGroup">parent (= new) middle group of external addresses</param>
		internal void UpdateAfterDeserialize(ExternalMiddleGroup clMiddleGroup)
		{
			this.m_clParentMiddleGroup = clMiddleGroup;
			foreach (GroupAddress clGroupAddress in this)
			{
				clGroupAddress.UpdateAfterDeserialize(clMiddleGroup);
			}
		}


		/*****************************************************************
		 * <summary>SetDeviceParent()</summary>
		 *****************************************************************/
		/// <summary>
		/// Make clDevice the parent of these internal addresses (after an import).
		/// </summary>
		/// <param name="clDevice">new parent device</param>
		public void SetDeviceParent(Device clDevice)
		{
			this.m_clParentDevice = clDevice;
			foreach (GroupAddress clGroupAddress in this)
			{
				clGroupAddress.UpdateAfterDeserialize(clDevice);
			}
		}


		/*****************************************************************
		 * <summary>this[] (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Indexer: return i-th object of list.
		/// </summary>
		public GroupAddress this[int index]
		{
			get
			{
				this.Load();
				return (GroupAddress)this.m_aclChildren[index];
			}
		}


		/*****************************************************************
		 * <summary>Add()</summary>
		 *****************************************************************/
		/// <summary>
		/// Add a group address.
		/// </summary>
		public void Add(GroupAddress clGroupAddress)
		{
			this.Load();
			// Validation runs before the add, so a rejected address is never inserted.
			if (this.Internal)
			{
				clGroupAddress.CheckNewAddressOK(this.m_clParentDevice, clGroupAddress.Address);
				this.m_aclChildren.Add(clGroupAddress);
				clGroupAddress.ParentDevice = this.m_clParentDevice;
			}
			else
			{
				clGroupAddress.CheckNewAddressOK(this.m_clParentMiddleGroup, clGroupAddress.Address);
				this.m_aclChildren.Add(clGroupAddress);
				clGroupAddress.ParentMiddleGroup = this.m_clParentMiddleGroup;
			}

			this.ChildAdded(clGroupAddress);
		}


		/*****************************************************************
		 * <summary>GetNextFreeAddress()</summary>
		 *****************************************************************/
		/// <summary>
		/// Lowest address (0..255) not used in this middle group; 0 is skipped where it would
		/// give the complete address 0.
		/// </summary>
		public UInt16 GetNextFreeAddress()
		{
			UInt16 wFirst = (UInt16)((this.m_clParentMiddleGroup.CompleteAddress == 0) ? 1 : 0);
			return GetNextFree(wFirst);
		}


		/*****************************************************************
		 * <summary>GetNextFreeNumber()</summary>
		 *****************************************************************/
		/// <summary>
		/// Lowest internal address number (1..255) not used yet.
		/// </summary>
		public UInt16 GetNextFreeNumber()
		{
			return GetNextFree(1);
		}

		private UInt16 GetNextFree(UInt16 wFirst)
		{
			// Loads first, so stored group addresses are counted as used.
			this.Load();
			Boolean[] a_boAddresses = new Boolean[256];
			foreach (GroupAddress clKnownGroupAddress in this.m_aclChildren)
			{
				a_boAddresses[clKnownGroupAddress.Address] = true;
			}

			for (UInt16 i = wFirst; i < 256; i++)
			{
				if (!a_boAddresses[i])
				{
					return i;
				}
			}

			throw new ArgumentOutOfRangeException();
		}


		/*****************************************************************
		 * <summary>FindByAddress()</summary>
		 *****************************************************************/
		/// <summary>
		/// Find a group address by address.
		/// </summary>
		/// <param name="wAddress">address to look for</param>
		/// <returns>found group address (null = not found)</returns>
		public GroupAddress FindByAddress(UInt16 wAddress)
		{
			this.Load();
			foreach (GroupAddress clGroupAddress in this.m_aclChildren)
			{
				if (clGroupAddress.Address == wAddress)
				{
					return clGroupAddress;
				}
			}
			return null;
		}


		/*****************************************************************
		 * <summary>Remove()</summary>
		 *****************************************************************/
		/// <summary>
		/// Remove a group address together with its associations.
		/// </summary>
		/// <param name="clGroupAddress">group address to remove</param>
		public void Remove(GroupAddress clGroupAddress)
		{
			if (!clGroupAddress.ReadOnly)
			{
				ParentUndoUnit
					clUnit = StartUndoTransaction(false, null);
				try
				{
					// Remove associations to ensure that no object keeps a removed address
					clGroupAddress.RemoveAllAssociations();

					// remove
					this.m_aclChildren.Remove(clGroupAddress);

					// event handling
					this.ChildDeleted(clGroupAddress);
					if (this.Internal)
					{
						clGroupAddress.ParentDevice = null;
					}
					else
					{
						clGroupAddress.ParentMiddleGroup = null;
					}

					EndUndoTransaction(clUnit, true);
				}
				catch (Exception)
				{
					EndUndoTransaction(clUnit, false);
					throw;
				}
			}
			else
			{
				throw new ArgumentException();
			}
		}


		/*****************************************************************
		 * <summary>RemoveAll()</summary>
		 *****************************************************************/
		/// <summary>
		/// Remove all group addresses.
		/// </summary>
		public void RemoveAll()
		{
			while (this.m_aclChildren.Count > 0)
			{
				Remove((GroupAddress)this.m_aclChildren[0]);
			}
		}


		/*****************************************************************
		 * <summary>AddGroupAddressBase() / RemoveGroupAddressBase()</summary>
		 *****************************************************************/
		/// <summary>
		/// Add a general group address object (helper for UndoUnit).
		/// </summary>
		public override void AddGroupAddressBase(GroupAddressBase clGroupAddress)
		{
			Add((GroupAddress)clGroupAddress);
		}

		/// <summary>
		/// Remove a general group address object (helper for UndoUnit).
		/// </summary>
		public override void RemoveGroupAddressBase(GroupAddressBase clGroupAddress)
		{
			Remove((GroupAddress)clGroupAddress);
		}


		/*****************************************************************
		 * <summary>Load()</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal helper: Load all external objects (if not already done). Internal addresses
		/// are not held by persistence; they come with the serialized device.
		/// </summary>
		protected override void Load()
		{
			if (!m_boLoaded && !this.Internal && this.m_clParentMiddleGroup.Device != null)
			{
				// Set before loading so that re-entrant calls from persistence do not load twice.
				this.m_boLoaded = true;

				if (this.m_clParentMiddleGroup.Device.Persistence != null)
				{
					this.m_boInLoad = true;
					try
					{
						this.m_clParentMiddleGroup.Device.Persistence.LoadExternalGroupAddresses(this.m_clParentMiddleGroup);
					}
					finally
					{
						this.m_boInLoad = false;
					}
				}
			}
		}


		/*****************************************************************
		 * <summary>GetWithoutLoad()</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal helper: Get all objects without load.
		/// </summary>
		public GroupAddress[] GetWithoutLoad()
		{
			return (GroupAddress[])this.m_aclChildren.ToArray(typeof(GroupAddress));
		}


		/*****************************************************************
		 * Serialization
		 *****************************************************************/
		/// <summary>
		/// Deserialization constructor. External addresses add themselves back through
		/// GroupAddress.OnDeserialization; internal ones are stored with the collection.
		/// </summary>
		protected GroupAddresses(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			this.m_clParentMiddleGroup = (ExternalMiddleGroup)clInfo.GetValue("ParentMiddleGroup", typeof(ExternalMiddleGroup));
			ArrayList aclChildren = (ArrayList)clInfo.GetValue("GroupAddresses", typeof(ArrayList));
			if (aclChildren != null)
			{
				this.m_aclChildren = aclChildren;
			}
		}

		/// <summary>
		/// Serialization callback: return object's serialize information.
		/// </summary>
		/// <param name="clInfo">serialization data structure, where serialized properties are stored</param>
		/// <param name="clContext">serialization context</param>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			base.GetObjectData(clInfo, clContext);

			clInfo.AddValue("ParentMiddleGroup", this.m_clParentMiddleGroup);
			clInfo.AddValue("GroupAddresses", this.Internal ? this.m_aclChildren : null);
		}
	}
}
