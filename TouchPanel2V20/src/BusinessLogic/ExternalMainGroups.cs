using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <contract>
	 * This collection is returned by Device property ExternalMainGroups.
	 * After accessing the Item property, main groups are always already in status "loaded".
	 * </contract>
	 *****************************************************************/
	[Serializable]
	public class ExternalMainGroups : GroupAddressCollection
	{
		/// <summary>
		/// Not serialized; it is restored through UpdateAfterDeserialize.
		/// </summary>
		[NonSerialized] Device m_clParent;


		/*****************************************************************
		 * <summary>constructor</summary>
		 *****************************************************************/
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="clParent">parent object</param>
		public ExternalMainGroups(Device clParent)
		{
			this.m_clParent = clParent;
		}


		/*****************************************************************
		 * <summary>Internal (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal value : is this an internal collection? (always false)
		/// </summary>
		[Browsable(false)] public override bool Internal
		{
			get
			{
				return false;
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
				return this.m_clParent;
			}
		}



		/*****************************************************************
		 * <summary>UpdateAfterDeserialize</summary>
		 *****************************************************************/
		/// <summary>
		/// After a serialize/deserialize procesure the child objects do not know their parent and cannot get the parent device.
		/// This function must be called after the serialize/deserialize procedure to update parents back.
		/// </summary>
		/// <param name="clDevice">parent (= new) device</param>
		internal void UpdateAfterDeserialize(Device clDevice)
		{
			this.m_clParent = clDevice;
			// Enumerating calls Load, but a deserialized collection is already marked as loaded.
			foreach (ExternalMainGroup clMainGroup in this)
			{
				clMainGroup.UpdateAfterDeserialize(clDevice);
			}
		}



		/*****************************************************************
		 * <summary>this[] (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Indexer: return i-th object of list.
		/// </summary>
		public ExternalMainGroup this[int index]
		{
			get
			{
				this.Load();
				return (ExternalMainGroup)this.m_aclChildren[index];
			}
		}


		/*****************************************************************
		 * <summary>Add()</summary>
		 *****************************************************************/
		/// <summary>
		/// Add a main group to the main group collection.
		/// </summary>
		/// <param name="clMainGroup"></param>
		public void Add(ExternalMainGroup clMainGroup)
		{
			this.Load();
			// The check runs before the add, so an invalid or duplicate address throws and leaves
			// the list unchanged.
			clMainGroup.CheckNewAddressOK(this, clMainGroup.Address);
			this.m_aclChildren.Add(clMainGroup);

			// The parent is set after the add, so the uniqueness check above ran against this
			// collection explicitly, not through the parent.
			clMainGroup.Parent = this.m_clParent;

			// Raises no notification while a load is running; see m_boInLoad.
			this.ChildAdded(clMainGroup);
		}


		public UInt16 GetNextFreeAddress()
		{
			// One flag per possible address 0..MaxMainGroupAddress; the lowest free one is
			// returned. For example, with 0 and 1 in use it returns 2.
			Boolean
				[]a_boAddresses = new Boolean[Device.MaxMainGroupAddress + 1];

			for (UInt16 i = 0; i <= Device.MaxMainGroupAddress; i++)
			{
				a_boAddresses[i] = false;
			}

			// Loads first, so stored main groups are counted as used.
			this.Load();
			foreach (ExternalMainGroup
				 clKnownMainGroup in this.m_aclChildren)
			{
				a_boAddresses[clKnownMainGroup.Address] = true;
			}

			for (UInt16 i = 0; i <= Device.MaxMainGroupAddress; i++)
			{
				if (!a_boAddresses[i])
				{
					return i;
				}
			}

			// Thrown when every address up to the device maximum is taken.
			throw new ArgumentOutOfRangeException();
		}



		/*****************************************************************
		 * <summary>FindByAddress()</summary>
		 *****************************************************************/
		/// <summary>
		/// Find a main group by address.
		/// </summary>
		/// <param name="wAddress">address to look for</param>
		/// <returns>found main group (null = not found)</returns>
		public ExternalMainGroup FindByAddress(UInt16 wAddress)
		{
			this.Load();
			foreach (ExternalMainGroup
				clMainGroup in this.m_aclChildren)
			{
				if (clMainGroup.Address == wAddress)
				{
					return clMainGroup;
				}
			}
			return null;
		}



		/*****************************************************************
		 * <summary>Remove()</summary>
		 *****************************************************************/
		/// <summary>
		/// Remove a main group.
		/// </summary>
		/// <param name="clMainGroup">main group to remove</param>
		public void Remove(ExternalMainGroup clMainGroup)
		{
			// Read-only groups throw ArgumentException, and nothing is changed.
			if (!clMainGroup.ReadOnly)
			{
				ParentUndoUnit
					clUnit = StartUndoTransaction(false, null);
				// Child removals and this removal share one undo unit, so undo restores them
				// together, and a failure rolls back the whole unit.
				try
				{
					// Remove middle groups to ensure that children are removed before parent
					clMainGroup.MiddleGroups.RemoveAll();

					// remove
					this.m_aclChildren.Remove(clMainGroup);

					// event handling
					this.ChildDeleted(clMainGroup);
					// The parent is cleared after ChildDeleted, so handlers can still reach the
					// device through it.
					clMainGroup.Parent = null;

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
		/// Remove all external main groups from parent device.
		/// </summary>
		public void RemoveAll()
		{
			// Always removes index 0 because Remove shrinks the list; a read-only child would
			// throw on the first try and stop the loop.
			while (this.m_aclChildren.Count > 0)
			{
				Remove((ExternalMainGroup)this.m_aclChildren[0]);
			}
		}


		/*****************************************************************
		 * <summary>AddGroupAddressBase()</summary>
		 *****************************************************************/
		/// <summary>
		/// Add a general group address object (helper for UndoUnit).
		/// </summary>
		/// <param name="clGroupAddress">group address object to add</param>
		public override void AddGroupAddressBase(GroupAddressBase clGroupAddress)
		{
			// Used by undo; it goes through the full Add, including address validation.
			Add((ExternalMainGroup)clGroupAddress);
		}


		/*****************************************************************
		 * <summary>RemoveGroupAddressBase()</summary>
		 *****************************************************************/
		/// <summary>
		/// Remove a general group address object (helper for UndoUnit).
		/// </summary>
		/// <param name="clGroupAddress">group address to remove</param>
		public override void RemoveGroupAddressBase(GroupAddressBase clGroupAddress)
		{
			Remove((ExternalMainGroup)clGroupAddress);
		}



		/*****************************************************************
		 * <summary>Load()</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal helper: Load all objects (if not already done).
		/// </summary>
		protected override void Load()
		{
			// The flag is set before loading so that calls from persistence back into this
			// collection do not start a second load. Without a parent device, nothing is marked
			// and a later call tries again.
			if (!m_boLoaded && m_clParent != null)
			{
				this.m_boLoaded = true;

				if (this.m_clParent.Persistence != null)
				{
					this.m_boInLoad = true;
					try
					{
						this.m_clParent.Persistence.LoadExternalMainGroups(this.m_clParent);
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
		public ExternalMainGroup[] GetWithoutLoad()
		{
			// Returns a copy of the current contents without triggering the lazy load.
			return (ExternalMainGroup[])this.m_aclChildren.ToArray(typeof(ExternalMainGroup));
		}



		/*****************************************************************
		 * Serialization constrcutor
		 *****************************************************************/
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected ExternalMainGroups(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}
	}

}
