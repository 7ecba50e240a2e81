using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <contract>
	 * This collection is returned by external main group property MiddleGroups.
	 * After accessing the Item property, middle groups are always already in status "loaded".
	 * </contract>
	 *****************************************************************/
	[Serializable]
	public class ExternalMiddleGroups : GroupAddressCollection
	{
		// members
		[NonSerialized] ExternalMainGroup m_clParent;


		/*****************************************************************
		 * <summary>constructor</summary>
		 *****************************************************************/
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="clParent">parent main group</param>
		public ExternalMiddleGroups(ExternalMainGroup clParent)
		{
			this.m_clParent = clParent;
		}



		/*****************************************************************
		 * <summary>Internal (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal value : is this an internal collection? (always false for external middle groups)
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
				// Throws NullReferenceException when the collection has no parent main group.
				return this.m_clParent.Device;
			}
		}


		/*****************************************************************
		 * <summary>UpdateAfterDeserialize()</summary>
		 *****************************************************************/
		/// <summary>
		/// After a serialize/deserialize procesure the child objects do not know their parent and cannot get the parent group/device.
		/// This function must be called after the serialize/deserialize procedure to update parents back.
		/// </summary>
		/// <param name="clMainGroup">parent (= new) main group</param>
		internal void UpdateAfterDeserialize(ExternalMainGroup clMainGroup)
		{
			this.m_clParent = clMainGroup;
			foreach (ExternalMiddleGroup clMiddleGroup in this)
			{
				clMiddleGroup.UpdateAfterDeserialize(clMainGroup);
			}
		}



		/*****************************************************************
		 * <summary>this[] (read-only)</summary>
		 *****************************************************************/
		/// <summary>
		/// Indexer: return i-th object of list.
		/// </summary>
		public ExternalMiddleGroup this[int index]
		{
			get
			{
				this.Load();
				return (ExternalMiddleGroup)this.m_aclChildren[index];
			}
		}


		/*****************************************************************
		 * <summary>Add()</summary>
		 *****************************************************************/
		/// <summary>
		/// Add a middle group.
		/// </summary>
		public void Add(ExternalMiddleGroup clMiddleGroup)
		{
			this.Load();
			// Validation runs before the add, so a rejected group is never inserted.
			clMiddleGroup.CheckNewAddressOK(this.m_clParent, clMiddleGroup.Address);
			this.m_aclChildren.Add(clMiddleGroup);

			clMiddleGroup.Parent = this.m_clParent;

			this.ChildAdded(clMiddleGroup);
		}


		public UInt16 GetNextFreeAddress()
		{
			// Eight flags for addresses 0..7; the lowest unused one is returned, and the method
			// throws when all eight are in use.
			Boolean[] a_boAddresses = new Boolean[8];

			for (UInt16 i = 0; i < 8; i++)
			{
				a_boAddresses[i] = false;
			}

			// Loads first, so stored middle groups are counted as used.
			this.Load();
			foreach (ExternalMiddleGroup
				 clKnownMiddleGroup in this.m_aclChildren)
			{
				a_boAddresses[clKnownMiddleGroup.Address] = true;
			}

			for (UInt16 i = 0; i < 8; i++)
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
		/// Find a middle group by address.
		/// </summary>
		/// <param name="wAddress">address to look for</param>
		/// <returns>found middle group (null = not found)</returns>
		public ExternalMiddleGroup FindByAddress(UInt16 wAddress)
		{
			this.Load();
			foreach (ExternalMiddleGroup clMiddleGroup in this.m_aclChildren)
			{
				if (clMiddleGroup.Address == wAddress)
				{
					return clMiddleGroup;
				}
			}
			return null;
		}


		/*****************************************************************
		 * <summary>Remove()</summary>
		 *****************************************************************/
		/// <summary>
		/// Remove a middle group.
		/// </summary>
		/// <param name="clMiddleGroup">middle group to remove</param>
		public void Remove(ExternalMiddleGroup clMiddleGroup)
		{
			if (!clMiddleGroup.ReadOnly)
			{
				ParentUndoUnit
					clUnit = StartUndoTransaction(false, null);
				// Group addresses are removed first, inside the same undo unit as this removal; a
				// failure closes the unit without committing and rethrows.
				try
				{
					// Remove group addresses to ensure that children are removed before parent
					clMiddleGroup.GroupAddresses.RemoveAll();

					// remove
					this.m_aclChildren.Remove(clMiddleGroup);

					// event handlings
					this.ChildDeleted(clMiddleGroup);
					// The parent is cleared after the delete notification so handlers can still
					// reach the device.
					clMiddleGroup.Parent = null;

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
		/// Remove all external middle groups from parent group.
		/// </summary>
		public void RemoveAll()
		{
			// Always removes the first element, since each Remove shrinks the list.
			while (this.m_aclChildren.Count > 0)
			{
				Remove((ExternalMiddleGroup)this.m_aclChildren[0]);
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
			Add((ExternalMiddleGroup)clGroupAddress);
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
			Remove((ExternalMiddleGroup)clGroupAddress);
		}



		/*****************************************************************
		 * <summary>Load()</summary>
		 *****************************************************************/
		/// <summary>
		/// Internal helper: Load all objects (if not already done).
		/// </summary>
		protected override void Load()
		{
			// Loading needs both a parent main group and a device; until then the collection stays
			// unloaded and later calls try again.
			if (!m_boLoaded && m_clParent != null && this.m_clParent.Device != null)
			{
				// Set before loading so that re-entrant calls from persistence do not load twice.
				this.m_boLoaded = true;

				if (this.m_clParent.Device.Persistence != null)
				{
					this.m_boInLoad = true;
					try
					{
						this.m_clParent.Device.Persistence.LoadExternalMiddleGroups(this.m_clParent);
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
		public ExternalMiddleGroup[] GetWithoutLoad()
		{
			return (ExternalMiddleGroup[])this.m_aclChildren.ToArray(typeof(ExternalMiddleGroup));
		}

		/*****************************************************************
		 * Serialization constrcutor
		 *****************************************************************/
		#region Serialization constrcutor
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected ExternalMiddleGroups(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			// Reads back the parent written by GetObjectData, so the collection keeps its main
			// group link.
			this.m_clParent = (ExternalMainGroup)clInfo.GetValue("ParentMainGroup", typeof(ExternalMainGroup));
		}
		#endregion Serialization constrcutor



		/*****************************************************************
		 * <summary>GetObjectData()</summary>
		 *****************************************************************/
		/// <summary>
		/// Serialization callback: return object's serialize information.
		/// </summary>
		/// <param name="clInfo">serialization data structure, where serialized properties are stored</param>
		/// <param name="clContext">serialization context</param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			base.GetObjectData(clInfo, clContext);

			clInfo.AddValue("ParentMainGroup", this.m_clParent);
		}
	}
}
