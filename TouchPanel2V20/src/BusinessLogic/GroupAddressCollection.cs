using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/*****************************************************************
	 * <context> class GroupAddressCollection
	 *****************************************************************/
	/// <summary>
	/// This is the base class for managing group address collections.
	/// </summary>
	[Serializable]
	public abstract class GroupAddressCollection : ISerializable, ICollection
	{
		/*****************************************************************
		 * constructor
		 *****************************************************************/
		#region constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public GroupAddressCollection()
		{
			// The list starts empty and unloaded; the first access through a derived Load fills it
			// from persistence.
			this.m_aclChildren = new ArrayList();

			this.m_boLoaded = false;
			this.m_boInLoad = false;
		}
		#endregion constructor


		/*****************************************************************
		 * <summary>GetEnumerator()</summary>
		 *****************************************************************/
		#region GetEnumerator()
		/// <summary>
		/// This member function returns an enumerator for the group address collection.
		/// </summary>
		/// <returns>enumerator for object list</returns>
		public IEnumerator GetEnumerator()
		{
			// Every public read goes through Load first, so enumeration and Count trigger the lazy
			// load.
			this.Load();
			return this.m_aclChildren.GetEnumerator();
		}
		#endregion GetEnumerator()


		/*****************************************************************
		 * <summary>Count (read-only)</summary>
		 *****************************************************************/
		#region Count (read-only)
		/// <summary>
		/// This property returns the number of group address objects in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				this.Load();
				return m_aclChildren.Count;
			}
		}
		#endregion Count (read-only)


		/*****************************************************************
		 * <summary>UndoManager</summary>
		 *****************************************************************/
		#region UndoManager
		/// <summary>
		/// This property returns the undo manager of this object.
		/// </summary>
		public UndoManager UndoManager
		{
			get
			{
				Device
					clParent = this.Device;
				if (clParent == null)
				{
					return null;
				}
				return clParent.UndoManager;
			}
		}
		#endregion UndoManager


		/*****************************************************************
		 * Inherited
		 *****************************************************************/
		#region Inherited
		// content
		protected ArrayList m_aclChildren;
		/// <summary>
		/// Internal, Device, the add/remove hooks and Load are what each concrete collection must
		/// supply.
		/// </summary>
		public abstract bool Internal
		{
			get;
		}
		public abstract Device Device
		{
			get;
		}
		public abstract void AddGroupAddressBase(GroupAddressBase clGroupAddress);
		public abstract void RemoveGroupAddressBase(GroupAddressBase clGroupAddress);

		// load
		protected bool m_boLoaded;
		/// <summary>
		/// Set while Load runs so that children added by persistence raise no ChildAdded
		/// notification to the device.
		/// </summary>
		protected bool m_boInLoad;
		protected abstract void Load();

		// event helpers
		protected void ChildAdded(GroupAddressBase clChild)
		{
			// Items loaded from persistence are not reported as new additions.
			if (!this.m_boInLoad)
			{
				Device
					clParent = this.Device;
				if (clParent != null)
				{
					clParent.ChildGroupAddressAdded(this, clChild);
				}
			}
		}
		protected void ChildDeleted(GroupAddressBase clChild)
		{
			Device
				clParent = this.Device;
			if (clParent != null)
			{
				clParent.ChildGroupAddressDeleted(this, clChild);
			}
		}

		// helper
		protected ParentUndoUnit StartUndoTransaction(bool boUndoInReverseOrder, string strDescription)
		{
			ParentUndoUnit
				clUndoUnit = null;
			UndoManager
				clUndoManager = this.UndoManager;
			// Returns null when there is no device or undo is disabled; EndUndoTransaction accepts
			// that null as a no-op.
			if (clUndoManager != null && clUndoManager.Enabled)
			{
				clUndoUnit = new ParentUndoUnit(boUndoInReverseOrder, strDescription);
				clUndoManager.Open(clUndoUnit);
			}
			return clUndoUnit;
		}
		protected void EndUndoTransaction(ParentUndoUnit clUnit, bool boCommit)
		{
			if (clUnit == null)
			{
				return;
			}
			UndoManager
				clUndoManager = this.UndoManager;
			if (clUndoManager != null && clUndoManager.Enabled)
			{
				clUndoManager.Close(clUnit, boCommit);
			}
		}
		#endregion Inherited




		#region Serialization
		/*****************************************************************
		 * <summary>Serialization constructor</summary>
		 *****************************************************************/
		#region Serialization constructor
		/// <summary>
		/// This constructor is used for deserializing the object.
		/// </summary>
		/// <param name="clInfo">serialization data structure, from which serialized properties are restored</param>
		/// <param name="clContext">serialization context</param>
		protected GroupAddressCollection(SerializationInfo clInfo, StreamingContext clContext)
		{
			this.m_aclChildren = new ArrayList();

			// Marked as loaded because the contents come from the serialized data, so no
			// persistence load may run over them.
			this.m_boLoaded = true;
		}
		#endregion Serialization constructor

		/*****************************************************************
		 * <summary>GetObjectData()</summary>
		 *****************************************************************/
		#region GetObjectData()
		/// <summary>
		/// Serialization callback: must be overriden by descendant.
		/// </summary>
		/// <param name="clInfo">serialization data structure, where serialized properties are stored</param>
		/// <param name="clContext">serialization context</param>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
		}
		#endregion GetObjectData()


		/*****************************************************************
		 * <summary>AddAfterDeserialization()</summary>
		 *****************************************************************/
		#region AddAfterDeserialization()
		/// <summary>
		/// Internal helper: add a group address stored in a serialization file.
		/// (serialization restores all objects independently, so they have to be added to the collection afterwards)
		/// </summary>
		/// <param name="clGroupAddress">group address to add</param>
		internal void AddAfterDeserialization(GroupAddressBase clGroupAddress)
		{
			this.Load();
			// The Contains check prevents duplicates when the same child is restored more than
			// once.
			if (!m_aclChildren.Contains(clGroupAddress))
			{
				m_aclChildren.Add(clGroupAddress);
			}
		}
		#endregion AddAfterDeserialization()
		#endregion Serialization



		#region ICollection members
		public bool IsSynchronized
		{
			get
			{
				// These ICollection members act on the raw list without calling Load, unlike Count
				// and GetEnumerator.
				return this.m_aclChildren.IsSynchronized;
			}
		}
	
		public void CopyTo(Array array, int index)
		{
			this.m_aclChildren.CopyTo(array, index);
		}
	
		public object SyncRoot
		{
			get
			{
				return this.m_aclChildren.SyncRoot;
			}
		}
		#endregion ICollection members
	}
}
