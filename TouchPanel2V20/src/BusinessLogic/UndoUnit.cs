using System;
using System.Collections;
using System.Reflection;
using Ixlavik.TouchPanel2V20.BusinessLogic.ResourceManagement;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region Class ParentUndoUnit

	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>Represents an IUndoUnit which itself is a container of other IUndoUnits</summary>
	
	public class ParentUndoUnit : IUndoUnit
	{
		#region Constructors

		/// <summary>
		/// A ParentUndoUnit groups child units so they undo or redo as one step, and can hold a
		/// chain of nested open transactions through m_clOpenParentUndoUnit.
		/// </summary>
		public ParentUndoUnit(bool boUndoInReverseOrder)
		{
			m_enParentState			= UndoManager.ParentState.Normal;
			m_boUndoInReverseOrder	= boUndoInReverseOrder;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <param name="boUndoInReverseOrder">true, if the child undo units have to
		///		be executed in reverse order (like undo units)</param>
		/// <param name="strDescription">custom description of the undo unit</param>

		public ParentUndoUnit(bool boUndoInReverseOrder, string strDescription)
		{
			m_enParentState			= UndoManager.ParentState.Normal;
			m_boUndoInReverseOrder	= boUndoInReverseOrder;
			m_strDescription		= strDescription;
		}

		#endregion Constructors


		#region Methods

		/// <summary>
		/// Starts a nested transaction. A blocked unit ignores it. Otherwise the request is passed
		/// down to the innermost open unit, so only the deepest free slot takes the new parent.
		/// Example: if A has B open, A.Open(C) sets B's open slot to C.
		/// </summary>
		public void Open(ParentUndoUnit clParent)
		{
			if (m_enParentState == UndoManager.ParentState.Blocked)
			{
				return;
			}
			
			if (m_clOpenParentUndoUnit != null)
			{
				m_clOpenParentUndoUnit.Open(clParent);
				return;
			}

			m_clOpenParentUndoUnit = clParent;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Closes an undo transaction</summary>
		/// <param name="clParent">Determines the undo transaction which needs to be closed</param>
		/// <param name="boCommit">Determines if the undo transaction has to be
		///		commited or rolled back</param>
		/// <returns>True when transaction completed (closed); false when transaction
		///		still open, not everything finished (inner undo units still open!)</returns>

		public bool Close(ParentUndoUnit clParent, bool boCommit)
		{
			// Closing works from the innermost unit back out. A unit with no open child returns
			// false, which tells its caller to close the slot that holds it. Example: with chain
			// A->B->C, Close(C) runs A->B->C. C returns false, so B attaches C to its children,
			// clears its slot and returns true, and A then does nothing more.
			bool boSuccess = true;

			if (m_enParentState == UndoManager.ParentState.Blocked)
			{
				// While blocked, units recorded during a rollback replay are not tracked. Only a
				// close aimed at this unit itself reports false.
				boSuccess = clParent != this;
			}
			else if (m_clOpenParentUndoUnit == null)
			{
				boSuccess = false;
			}
			else
			{
				boSuccess = m_clOpenParentUndoUnit.Close(clParent, boCommit);
				if (boSuccess == false)
				{
					boSuccess = true;
					
					// On commit an empty transaction is dropped. A transaction with exactly one
					// child is stored as that child, so lists show no extra parent entry.
					if (boCommit)
					{
						if (clParent.IsEmpty == false)
						{
							if (m_aclChildren == null)
							{
								m_aclChildren = new ArrayList();
							}
							
							// Use the single unit, so that undo and redo messages
							// do not need to show an extra listitem for a parent unit.
							IUndoUnit clNewParent = clParent.GetSingleUnit();
							// Inserting at the front makes Do replay the newest unit first, which
							// undo requires.
							if (m_boUndoInReverseOrder) 
							{
								m_aclChildren.Insert(0, clNewParent != null ? clNewParent : clParent);
							}
							else
							{
								m_aclChildren.Add(clNewParent != null ? clNewParent : clParent);
							}
						}
					}
					else
					{
						// On rollback the transaction's units are run at once to undo its partial
						// changes. This unit stays blocked meanwhile, so inverse units produced by
						// that replay are not recorded. The old state comes back in finally even
						// if the replay throws.
						UndoManager.ParentState enOldParentState = m_enParentState;
						m_enParentState = UndoManager.ParentState.Blocked;
						try
						{
							// A null manager makes Do skip opening a new parent for the replayed
							// units.
							clParent.Do(null);
						}
						finally
						{
							m_enParentState = enOldParentState;
						}
					}
					
					// The slot is cleared after both commit and rollback, so the next Open uses
					// this level again.
					m_clOpenParentUndoUnit = null;
				}
			}

			return boSuccess;
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Adds an undo unit to this parent undo unit</summary>
		/// <param name="clUnit">An undo unit</param>

		public void Add(IUndoUnit clUnit)
		{
			// While a rollback replay runs, every unit offered here is dropped.
			if (m_enParentState == UndoManager.ParentState.Blocked)
			{
				return;
			}
			
			// New units go to the innermost open transaction, not to this unit.
			if (m_clOpenParentUndoUnit != null)
			{
				m_clOpenParentUndoUnit.Add(clUnit);
				return;
			}
			
			//	make sure the child list exists
			if (m_aclChildren == null)
			{
				m_aclChildren = new ArrayList();
			}

			// Treat special case of parent undo units.
			// They are not added to the list, but handled extra:
			// 1/ if the child units list is emtpy, the parent unit is removed completely.
			// 2/ if the child units list has only one child unit,
			//		add this one instead of the parent undo unit
			if (clUnit is ParentUndoUnit)
			{
				// An empty parent adds nothing, and a parent with one child is flattened to that
				// child.
				if (((ParentUndoUnit) clUnit).IsEmpty)
				{
					clUnit = null;
				}
				else
				{
					// Use the single unit, so that undo and redo messages
					// do not need to show an extra listitem for a parent unit.
					IUndoUnit clNewParent = ((ParentUndoUnit) clUnit).GetSingleUnit();
					if (clNewParent != null)
					{
						clUnit = clNewParent;
					}
				}
			}
			
			//	Add the undo unit
			if (clUnit != null)
			{
				if (m_boUndoInReverseOrder) 
				{
					m_aclChildren.Insert(0, clUnit);
				}
				else
				{
					m_aclChildren.Add(clUnit);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Determines if an undo unit is a child of this unit</summary>
		/// <param name="clUnit">The undo unit to look for</param>
		/// <returns>True, when the undo unit was found; false, if not</returns>

		public bool FindUnit(IUndoUnit clUnit)
		{
			// Searches direct children only. Nested parents are not searched.
			return m_aclChildren != null && m_aclChildren.IndexOf(clUnit) >= 0;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Returns the current parent state</summary>
		/// <returns>The current parent state</returns>

		public UndoManager.ParentState GetParentState()
		{
			return m_enParentState;
		}

		#endregion Methods
		

		#region Implementation of IUndoUnit
		
		public bool IsEmpty
		{
			get
			{
				return m_aclChildren == null || m_aclChildren.Count == 0;
			}
		}

		/// <summary>
		/// Returns null for zero children and for more than one child.
		/// </summary>
		public IUndoUnit GetSingleUnit()
		{
			return m_aclChildren != null && m_aclChildren.Count == 1 ? 
				(IUndoUnit) m_aclChildren[0] : null;
		}

		/// <summary>
		/// Replays all children in stored order. With a manager and more than one child, the
		/// inverse units they record are collected in one new parent, so the replay itself becomes
		/// a single undo or redo step. A single child records straight into the manager.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			if (IsEmpty)
			{
				return;
			}
			
			//	create a new parent undo unit, and add it to the parent undo manager
			ParentUndoUnit clNewParent = null;
			bool boWasSomethingDone = false;
			if (clUndoManager != null && m_aclChildren.Count > 1)
			{
				// The new parent keeps the same ordering and description, so repeated undo and
				// redo stay symmetric.
				clNewParent = new ParentUndoUnit(m_boUndoInReverseOrder, m_strDescription);
				clUndoManager.Open(clNewParent);
			}
					
			//	Add all units to the parent unit
			foreach (IUndoUnit clUnit in m_aclChildren)
			{
				clUnit.Do(clUndoManager);
				boWasSomethingDone = true;
			}

			//	Close the newly created parent undo manager
			if (clUndoManager != null && clNewParent != null)
			{
				// Count is above one here, so the flag is true unless a child threw. A throw
				// leaves the new parent open.
				clUndoManager.Close(clNewParent, boWasSomethingDone);
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets the text which describes this undo unit</value>
		
		public string Description
		{
			get
			{
				// With no description of its own, a one-child parent shows the child's text.
				if (m_strDescription == null && m_aclChildren != null &&
					m_aclChildren.Count == 1)
				{
					return ((IUndoUnit) m_aclChildren[0]).Description;
				}
				return m_strDescription;
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				// The boxing cast gives both branches of the conditional the same type.
				return string.Format("ParentUndoUnit({0} children)", m_aclChildren == null ?
					(object) 0 : m_aclChildren.Count);
			}
		}
		#endregion Implementation of IUndoUnit

		
		#region Private Fields

		private ArrayList			m_aclChildren;
		private string				m_strDescription;
		private UndoManager.ParentState	m_enParentState;
		private ParentUndoUnit		m_clOpenParentUndoUnit;
		private bool				m_boUndoInReverseOrder;

		#endregion Private Fields
	}
	
	#endregion Class ParentUndoUnit

	
	#region Class PropertyChangedUndoUnit

	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>A simple undo unit for the case that only the prior value of a property
	///		needs to be restored.</summary>

	public class PropertyChangedUndoUnit : IUndoUnit
	{
		public PropertyChangedUndoUnit(object clObject, string strProperty, 
			object clOldValue)
		{
			m_clObject		= clObject;
			m_strProperty	= strProperty;
			m_clOldValue	= clOldValue;
		}

		public void Do(UndoManager clUndoManager)
		{
			// The property is found by name at replay time. It must be a public instance property
			// with a setter. If it is renamed, GetProperty returns null and undo fails with a
			// NullReferenceException.
			PropertyInfo clPropertyInfo = m_clObject.GetType().GetProperty(m_strProperty);
			clPropertyInfo.SetValue(m_clObject, m_clOldValue, null);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("PropertyChanged({0} = {1})", m_strProperty, 
					m_clOldValue);
			}
		}
				
		private object	m_clObject;
		private string	m_strProperty;
		private object	m_clOldValue;
	}

	#endregion Class PropertyChangedUndoUnit


	
	#region Class AddElementUndoUnit

	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the insertion of an element</summary>

	public class AddElementUndoUnit : IUndoUnit
	{
		public AddElementUndoUnit(Element clParent, Element clChild)
		{
			m_clParent	= clParent;
			m_clChild	= clChild;
		}

		/// <summary>
		/// The inverse of an insertion is deleting the same child instance.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clParent.DeleteChild(m_clChild);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("AddElement({0}, {1})", m_clParent, m_clChild);
			}
		}

		private Element	m_clParent;
		private Element m_clChild;
	}

	#endregion Class AddElementUndoUnit


	#region Class DeleteElementUndoUnit

	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the deletion of an element</summary>

	public class DeleteElementUndoUnit : IUndoUnit
	{
		public DeleteElementUndoUnit(Element clParent, Element clChild, int sdwIndex)
		{
			m_clParent	= clParent;
			m_clChild	= clChild;
			m_sdwIndex	= sdwIndex;
		}

		/// <summary>
		/// The index is the child's position when it was deleted. It is only correct if later
		/// changes to the same parent were undone first, which reverse ordering ensures.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clParent.AddChild(m_clChild, m_sdwIndex);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("DeleteElement({0}, {1})", m_clParent, m_clChild);
			}
		}

		private Element	m_clParent;
		private Element m_clChild;
		private int		m_sdwIndex;
	}

	#endregion Class DeleteElementUndoUnit


	#region Class AddGroupAddressUndoUnit
	
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the insertion of a group address</summary>

	public class AddGroupAddressUndoUnit : IUndoUnit
	{
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="clCollection">The collection to which the group addresses should
		///		be added</param>
		/// <param name="clChild">The group address to add</param>

		public AddGroupAddressUndoUnit(GroupAddressCollection clCollection,
			GroupAddressBase clChild)
		{
			m_clCollection	= clCollection;
			m_clChild		= clChild;
		}

		/// <summary>
		/// The collection is cast according to the runtime type of the child. A mismatched pair
		/// throws InvalidCastException, and any other child type does nothing.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			if (m_clChild is ExternalMainGroup)
			{
				((ExternalMainGroups) m_clCollection).Remove((ExternalMainGroup) m_clChild);
			}
			else if (m_clChild is ExternalMiddleGroup)
			{
				((ExternalMiddleGroups) m_clCollection).Remove((ExternalMiddleGroup) m_clChild);
			}
			else if (m_clChild is GroupAddress)
			{
				((GroupAddresses) m_clCollection).Remove((GroupAddress) m_clChild);
			}
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("AddGroupAddress({0}, {1})", m_clCollection, m_clChild);
			}
		}

		private GroupAddressCollection	m_clCollection;
		private GroupAddressBase		m_clChild;
	}
	
	#endregion Class AddGroupAddressUndoUnit

	
	#region Class DeleteGroupAddressUndoUnit	
	
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the deletion of a group address</summary>

	public class DeleteGroupAddressUndoUnit : IUndoUnit
	{
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="clCollection">The collection to which the group addresses should
		///		be added</param>
		/// <param name="clChild">The group address to add</param>
		
		public DeleteGroupAddressUndoUnit(GroupAddressCollection clCollection,
			GroupAddressBase clChild)
		{
			m_clCollection	= clCollection;
			m_clChild		= clChild;
		}

		/// <summary>
		/// This mirrors the add unit: the same type dispatch, using Add to restore the child.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			if (m_clChild is ExternalMainGroup)
			{
				((ExternalMainGroups) m_clCollection).Add((ExternalMainGroup) m_clChild);
			}
			else if (m_clChild is ExternalMiddleGroup)
			{
				((ExternalMiddleGroups) m_clCollection).Add((ExternalMiddleGroup) m_clChild);
			}
			else if (m_clChild is GroupAddress)
			{
				((GroupAddresses) m_clCollection).Add((GroupAddress) m_clChild);
			}
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("DeleteGroupAddress({0}, {1})", m_clCollection, m_clChild);
			}
		}

		private GroupAddressCollection	m_clCollection;
		private GroupAddressBase		m_clChild;
	}

	#endregion Class DeleteGroupAddressUndoUnit

	
	#region Class AddAssociationUndoUnit
	
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the insertion of an association between
	///		a communication object and a group address</summary>

	public class AddAssociationUndoUnit : IUndoUnit
	{
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="clCommunicationObject">The communication object</param>
		/// <param name="clGroupAddress">The group address</param>
		
		public AddAssociationUndoUnit(CommunicationObject clCommunicationObject, 
			GroupAddress clGroupAddress)
		{
			m_clCommunicationObject	= clCommunicationObject;
			m_clGroupAddress		= clGroupAddress;
		}

		public void Do(UndoManager clUndoManager)
		{
			m_clCommunicationObject.RemoveGroupAddress(m_clGroupAddress);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("AddAssociation({0}, {1})",
					m_clCommunicationObject, m_clGroupAddress);
			}
		}

		private CommunicationObject	m_clCommunicationObject;
		private GroupAddress		m_clGroupAddress;
	}

	#endregion Class AddAssociationUndoUnit


	#region Class DeleteAssociationUndoUnit
	
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>An undo unit which describes the deletion of an association between
	///		a communication object and a group address</summary>

	public class DeleteAssociationUndoUnit : IUndoUnit
	{
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="clCommunicationObject">The communication object</param>
		/// <param name="clGroupAddress">The group address</param>
		/// <param name="boSending">Sending flag</param>

		public DeleteAssociationUndoUnit(CommunicationObject clCommunicationObject, 
			GroupAddress clGroupAddress, bool boSending)
		{
			m_clCommunicationObject	= clCommunicationObject;
			m_clGroupAddress		= clGroupAddress;
			m_boSending				= boSending;
		}

		/// <summary>
		/// The sending flag is saved so the association is restored exactly as it was.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clCommunicationObject.AddGroupAddress(m_clGroupAddress, m_boSending);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("DeleteAssociation({0}, {1})",
					m_clCommunicationObject, m_clGroupAddress);
			}
		}
	
		private CommunicationObject	m_clCommunicationObject;
		private GroupAddress		m_clGroupAddress;
		private bool				m_boSending;
	}
	
	#endregion Class DeleteAssociationUndoUnit


	#region Class ChangeResourceUndoUnit
	
	public class ChangeResourceUndoUnit : IUndoUnit
	{
		public ChangeResourceUndoUnit(IResourceManager clResourceManager, ResourceRef clResourceRef, 
			object clOldValue)
		{
			m_clResourceManager	= clResourceManager;
			m_clResourceRef		= clResourceRef;
			m_clOldValue		= clOldValue;
		}
		
		/// <summary>
		/// Writes back the value captured before the change.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clResourceManager.SetResource(m_clResourceRef, m_clOldValue);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("ChangeResourceUndoUnit({0}, {1}, {2})", 
					m_clResourceManager, m_clResourceRef, m_clOldValue);
			}
		}
				
		private IResourceManager	m_clResourceManager;
		private ResourceRef			m_clResourceRef;
		private object				m_clOldValue;
	}
	
	#endregion Class ChangeResourceUndoUnit

	
	#region Class AddLanguageUndoUnit
	
	public class AddLanguageUndoUnit : IUndoUnit
	{
		public AddLanguageUndoUnit(TextResourceManager clResourceManager, ushort wLang)
		{
			m_clResourceManager		= clResourceManager;
			m_wLang					= wLang;
		}
		
		/// <summary>
		/// The inverse of adding a language is deleting it by its number.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clResourceManager.DeleteLanguage(m_wLang);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("AddLanguageUndoUnit({0}, {1})", 
					m_clResourceManager, m_wLang);
			}
		}
				
		private TextResourceManager	m_clResourceManager;
		private ushort				m_wLang;
	}
	
	#endregion Class AddLanguageUndoUnit

	
	#region Class DeleteLanguageUndoUnit
	
	public class DeleteLanguageUndoUnit : IUndoUnit
	{
		public DeleteLanguageUndoUnit(TextResourceManager clResourceManager, ushort wLang,
			string strLangCodeAndName)
		{
			m_clResourceManager		= clResourceManager;
			m_wLang					= wLang;
			m_strLangCodeAndName	= strLangCodeAndName;
		}
		
		/// <summary>
		/// The code-and-name string is saved because deleting the language discards it.
		/// </summary>
		public void Do(UndoManager clUndoManager)
		{
			m_clResourceManager.AddLanguage(m_wLang, m_strLangCodeAndName);
		}

		public string Description
		{
			get
			{
				return null;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Gets some internal information about this undo unit</value>
		
		public string InternalDescription
		{
			get
			{
				return string.Format("DeleteLanguageUndoUnit({0}, {1})", 
					m_clResourceManager, m_wLang);
			}
		}
				
		private TextResourceManager	m_clResourceManager;
		private ushort				m_wLang;
		private string				m_strLangCodeAndName;
	}
	
	#endregion Class DeleteLanguageUndoUnit
	
}
