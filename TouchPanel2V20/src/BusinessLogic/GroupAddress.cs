/*
 * Models a group address that belongs either to a device's internal address list or to an external
 * middle group, and tracks the communication objects linked to it. The m_boInternal flag decides
 * which parent field is meaningful: internal addresses use the device, external ones the middle
 * group, and several accessors throw when the wrong one is used. Address changes are checked
 * against the parent before they are stored and are reported through PropertyChanged, while
 * AddressForUser can move an address into another middle group inside an undo unit. After
 * deserialization the parents are restored through UpdateAfterDeserialize or OnDeserialization.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.Renlanor.EtsAddIn.Framework;

#endregion

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region GroupAddress element

	[Serializable]
	[LocalizedText("GroupAddress_GroupAddress")]
	[UIImage(UIGroupAddressImageIndex.GroupAddress)]
	public class GroupAddress : GroupAddressBase, IDeserializationCallback
	{
		/// <summary>
		/// Created lazily, so it stays null until something is added or CommunicationObjects is
		/// read. CommunicationObject keeps it in step through the Internal* methods.
		/// </summary>
		private ArrayList m_aclCommunicationObjects;

		/// <summary>
		/// SizeUnknown here makes Length fall back to the first linked object's length.
		/// </summary>
		private CommunicationObjectLength m_enLength;

		/// <summary>
		/// Set only by the constructors; it decides whether m_clParentDevice or
		/// m_clParentMiddleGroup applies.
		/// </summary>
		private bool m_boInternal;

		[NonSerialized]
		private ExternalMiddleGroup m_clParentMiddleGroup;

		[NonSerialized]
		private Device m_clParentDevice;

		#region construction

		/// <summary>
		/// New addresses start without a parent. The parent is set afterwards through ParentDevice,
		/// ParentMiddleGroup or UpdateAfterDeserialize.
		/// </summary>
		public GroupAddress(ushort wAddress, bool boInternal)
		{
			m_boInternal = boInternal;
			m_clParentMiddleGroup = null;
			m_clParentDevice = null;
			m_enLength = CommunicationObjectLength.SizeUnknown;

			m_wAddress = wAddress;
		}
		#endregion

		#region ToString

		public override string ToString()
		{
			return String.Format("{0} {1}", AddressAsText, Name);
		}
		#endregion

		#region special properties

		[Browsable(false)]
		public override bool Internal
		{
			get
			{
				return m_boInternal;
			}
		}
		#endregion


		#region UpdateAfterDeserialize

		[Browsable(false)]
		public ExternalMiddleGroup ParentMiddleGroup
		{
			get
			{
				return m_clParentMiddleGroup;
			}
			// Only external addresses have a middle group, so setting one on an internal address
			// throws.
			set
			{
				if (m_boInternal)
				{
					throw new InvalidOperationException();
				}
				m_clParentMiddleGroup = value;
			}
		}

		[Browsable(false)]
		public Device ParentDevice
		{
			// Both the getter and the setter throw for external addresses, so callers have to
			// check Internal first.
			get
			{
				if (!m_boInternal)
				{
					throw new InvalidOperationException();
				}
				return m_clParentDevice;
			}
			set
			{
				if (!m_boInternal)
				{
					throw new InvalidOperationException();
				}
				m_clParentDevice = value;
			}
		}

		[Browsable(false)]
		public override Device Device
		{
			// For an external address this goes through the middle group and returns null while
			// the address is not attached to one.
			get
			{
				if (m_boInternal)
				{
					return ParentDevice;
				}
				else
				{
					if (ParentMiddleGroup == null)
					{
						return null;
					}
					return ParentMiddleGroup.Device;
				}
			}
		}

		/// <summary>
		/// These overloads set the parent without the Internal check that the property setters
		/// make.
		/// </summary>
		internal void UpdateAfterDeserialize(ExternalMiddleGroup clMiddleGroup)
		{
			m_clParentMiddleGroup = clMiddleGroup;
		}

		internal void UpdateAfterDeserialize(Device clDevice)
		{
			m_clParentDevice = clDevice;
		}
		#endregion


		#region addresses

		[Browsable(false)]
		public override ushort Address
		{
			get
			{
				return m_wAddress;
			}
			set
			{
				// An equal value does nothing, so neither validation nor notification runs.
				// Otherwise the new value is checked against the parent of the matching kind
				// before the field is written.
				if (!Object.Equals(value, m_wAddress))
				{
					if (ReadOnly)
					{
						throw new InvalidOperationException(
							ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));
					}

					if (Internal)
					{
						CheckNewAddressOK(ParentDevice, value);
					}
					else
					{
						CheckNewAddressOK(ParentMiddleGroup, value);
					}

					ushort wOldValue = m_wAddress;
					m_wAddress = value;
					PropertyChanged("Address", wOldValue, m_wAddress);
				}
			}
		}

		[DisplayOrderAttribute(100)]
		[LocalizedText("GroupAddress_Address", PropCategory.General)]
		[Range(0, 255)]
		public ushort AddressForUser
		{
			get
			{
				if (Internal)
				{
					return m_wAddress;
				}
				else
				{
					// In two-level mode the middle and sub addresses are shown as one number:
					// middle 3 and sub 20 give (3 << 8) + 20 = 788.
					if (Device.TwoLevelGroupAddresses)
					{
						return (ushort)(m_wAddress + (ParentMiddleGroup.Address << 8));
					}
					else
					{
						return m_wAddress;
					}
				}
			}
			set
			{
				if (!Object.Equals(value, AddressForUser))
				{
					if (ReadOnly)
					{
						throw new InvalidOperationException(
							ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));
					}

					ushort wOldValue = AddressForUser;
					// Internal addresses and three-level mode pass straight to Address, which does
					// the validation.
					if (Internal || !Device.TwoLevelGroupAddresses)
					{
						Address = value;
					}
					else
					{
						ExternalMainGroup clMainGroup = ParentMiddleGroup.Parent;

						// Under main group 0 the value 0 is excluded. The upper bound is 65535 >>
						// 5 = 2047, the 11 bits that middle (3 bits) and sub (8 bits) share.
						ushort wLowest = 0;
						if (clMainGroup.Address == 0)
						{
							wLowest = 1;
						}
						ushort wHighest = UInt16.MaxValue >> 5; // 11 bit for the middle and sub group addresses

						if ((value < wLowest) || (value > wHighest))
						{
							ReportAddressOutOfRange((ushort)value, wLowest, wHighest);
						}

						// Example: value 788 splits into middle 788 >> 8 = 3 and sub 788 & 0xFF =
						// 20.
						ushort wNewMiddle = (ushort)(value >> 8);
						ushort wNewSub = (ushort)(value & 0xFF);

						// Moving to another middle group creates the target group if it is
						// missing. This path writes m_wAddress directly, so Address's checks and
						// its notification do not run. When the undo manager is enabled, the
						// removal, the address write and the add share one undo unit, which is
						// closed with false before the exception is rethrown.
						if (wNewMiddle != ParentMiddleGroup.Address)
						{
							ParentUndoUnit clUndoUnit = null;
							if (Device.UndoManager != null && Device.UndoManager.Enabled)
							{
								clUndoUnit = new ParentUndoUnit(false, null);
								this.Device.UndoManager.Open(clUndoUnit);
							}

							try
							{
								ExternalMiddleGroup clNewMiddle =
									clMainGroup.MiddleGroups.FindByAddress(wNewMiddle);
								if (clNewMiddle == null)
								{
									clNewMiddle = new ExternalMiddleGroup(wNewMiddle);
									clMainGroup.MiddleGroups.Add(clNewMiddle);
								}
								// The address leaves its old group before the new sub address is
								// written, and it joins the new group only afterwards.
								ParentMiddleGroup.GroupAddresses.Remove(this);
								m_wAddress = wNewSub;
								clNewMiddle.GroupAddresses.Add(this);

								if (clUndoUnit != null)
								{
									this.Device.UndoManager.Close(clUndoUnit, true);
								}
							}
							catch (Exception)
							{
								if (clUndoUnit != null)
								{
									this.Device.UndoManager.Close(clUndoUnit, false);
								}
								throw;
							}
						}
						else if (wNewSub != Address)
						{
							Address = wNewSub;
						}
					}
					// Reported once for the whole change, comparing the value before with the
					// value after.
					PropertyChanged("AddressForUser", wOldValue, AddressForUser);
				}
			}
		}

		[Browsable(false)]
		public override ushort CompleteAddress
		{
			get
			{
				if (Internal)
				{
					return m_wAddress;
				}
				// The sub address is added to the middle group's complete address, so an external
				// address needs ParentMiddleGroup set here.
				return (ushort)(m_wAddress + ParentMiddleGroup.CompleteAddress);
			}
		}

		[Browsable(false)]
		public string AddressAsText
		{
			get
			{
				// Internal addresses show as int/N. In two-level mode the result is main/combined,
				// with - for a missing main group, so main 1, middle 3 and sub 20 give 1/788. In
				// three-level mode it is the middle group's text plus the sub address, or -/-/N
				// when unattached.
				if (Internal)
				{
					return String.Format("int/{0}", Address);
				}
				else
				{
					if (Device.TwoLevelGroupAddresses)
					{
						if (ParentMiddleGroup != null && ParentMiddleGroup.Parent != null)
						{
							return String.Format("{0}/{1}",
								ParentMiddleGroup.Parent.Address,
								(ParentMiddleGroup.Address << 8) | Address);
						}
						else if (ParentMiddleGroup != null)
						{
							return String.Format("-/{0}",
								(ParentMiddleGroup.Address << 8) | Address);
						}
						else
						{
							return String.Format("-/{0}", Address);
						}
					}
					else
					{
						if (ParentMiddleGroup != null)
						{
							return String.Format("{0}/{1}", ParentMiddleGroup.AddressAsText, Address);
						}
						else
						{
							return String.Format("-/-/{0}", Address);
						}
					}
				}
			}
		}
		#endregion

		#region communication objects

		[LocalizedText("GroupAddress_CommunicationObject", PropCategory.General)]
		[Browsable(false)]
		[DisplayOrderAttribute(350)]
		public CommunicationObject[] CommunicationObjects
		{
			get
			{
				// Creates the list on first read. The result is a new array, so changing it does
				// not change the links.
				if (m_aclCommunicationObjects == null)
				{
					m_aclCommunicationObjects = new ArrayList();
				}

				return (CommunicationObject[])m_aclCommunicationObjects.ToArray
					(typeof(CommunicationObject));
			}
		}
		#endregion

		#region length

		[DisplayOrderAttribute(300)]
		[LocalizedText("GroupAddress_Length", PropCategory.General)]
		[ReadOnly(true)]
		public CommunicationObjectLength Length
		{
			get
			{
				// A stored length wins; otherwise the first linked object decides, and an unlinked
				// address reports SizeUnknown.
				if (m_enLength != CommunicationObjectLength.SizeUnknown)
				{
					return m_enLength;
				}

				if (m_aclCommunicationObjects != null && m_aclCommunicationObjects.Count > 0)
				{
					return ((CommunicationObject)m_aclCommunicationObjects[0]).Length;
				}

				return CommunicationObjectLength.SizeUnknown;
			}
		}
		#endregion


		#region initializing

		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			base.InitElementPropertyDescriptor(clDescr);

			// Adjusts the declared Range(0, 255) for each instance: under main group 0 and middle
			// group 0 the minimum becomes 1, and in two-level mode the maximum becomes 2047.
			if (clDescr.Name == "AddressForUser")
			{
				if (!Internal)
				{
					if (ParentMiddleGroup != null)
					{
						RangeAttribute clRangeAttr = (RangeAttribute)clDescr.Attributes[typeof(RangeAttribute)];
						if (clRangeAttr != null)
						{
							if ((ParentMiddleGroup.Address == 0)
								&& (ParentMiddleGroup.Parent != null)
								&& (ParentMiddleGroup.Parent.Address == 0))
							{
								clRangeAttr.MinValue = 1;
							}
							if (Device.TwoLevelGroupAddresses)
							{
								clRangeAttr.MaxValue = 2047;
							}
						}
					}
				}
			}
		}
		#endregion


		#region CheckNewAddressOK

		/// <summary>
		/// Checks run only when the middle group hangs under a main group. Three cases are
		/// rejected: sub address 0 under 0/0, a sub address already used by another address in the
		/// same group, and 0 when the middle group's complete address is also 0.
		/// </summary>
		public void CheckNewAddressOK(ExternalMiddleGroup clMiddleGroup, ushort wNewAddress)
		{
			if ((clMiddleGroup != null) && (clMiddleGroup.Parent != null))
			{
				if ((clMiddleGroup.Address == 0)
					&& (clMiddleGroup.Parent != null)
					&& (clMiddleGroup.Parent.Address == 0)
					&& (wNewAddress == 0))
				{
					ReportAddressOutOfRange(wNewAddress, (ushort)1, (ushort)255);
				}

				GroupAddress clExisting = clMiddleGroup.GroupAddresses.FindByAddress(wNewAddress);
				if ((clExisting != null) && (clExisting != this))
				{
					ReportAddressNotUnique(wNewAddress);
				}

				if ((wNewAddress == 0) && (clMiddleGroup.CompleteAddress == 0))
				{
					ReportWouldCreateAddress0();
				}
			}
		}

		/// <summary>
		/// Internal addresses must be at least 1 and unique in the device's internal list; without
		/// a device nothing is checked.
		/// </summary>
		public void CheckNewAddressOK(Device clDevice, ushort wNewAddress)
		{
			if (clDevice != null)
			{
				if (wNewAddress == 0)
				{
					ReportAddressOutOfRange(wNewAddress, (ushort)1, (ushort)255);
				}
				GroupAddress clExisting = clDevice.InternalGroupAddresses.FindByAddress(wNewAddress);
				if ((clExisting != null) && (clExisting != this))
				{
					ReportAddressNotUnique(wNewAddress);
				}
			}
		}
		#endregion

		#region RemoveAllAssociations

		public void RemoveAllAssociations()
		{
			if (m_aclCommunicationObjects != null)
			{
				// Always handles the first entry. If the object still lists this address,
				// RemoveGroupAddress unlinks it; otherwise the one-sided entry is dropped here
				// directly.
				while (m_aclCommunicationObjects.Count > 0)
				{
					CommunicationObject clCommObject =
						(CommunicationObject)m_aclCommunicationObjects[0];
					if (Array.IndexOf(clCommObject.GroupAddresses, this) >= 0)
					{
						clCommObject.RemoveGroupAddress(this);
					}
					else
					{
						// whoops, somebody forgot to update this group address...
						m_aclCommunicationObjects.RemoveAt(0);
					}
				}
			}
		}
		#endregion

		#region internal methods for the use by the CommunicationObject class

		/// <summary>
		/// Called from CommunicationObject. Only this side's list changes, and duplicates are not
		/// filtered.
		/// </summary>
		internal void InternalAddCommunicationObject(CommunicationObject clCommunicationObject)
		{
			if (m_aclCommunicationObjects == null)
			{
				m_aclCommunicationObjects = new ArrayList();
			}
			m_aclCommunicationObjects.Add(clCommunicationObject);
		}

		internal void InternalRemoveCommunicationObject(CommunicationObject clCommunicationObject)
		{
			if (m_aclCommunicationObjects != null)
			{
				m_aclCommunicationObjects.Remove(clCommunicationObject);
			}
		}

		/// <summary>
		/// Setting SizeUnknown lets Length derive the value from the first linked object again.
		/// </summary>
		public void InternalSetLength(CommunicationObjectLength enLength)
		{
			m_enLength = enLength;
		}
		#endregion


		#region special properties

		/// <summary>
		/// Adds one unnamed descriptor for each linked object, in link order. For example, the
		/// third link becomes CommunicationObject[2] with display order 1002.
		/// </summary>
		protected override void AddAssociationPropertyDescriptors(
			PropertyDescriptorCollection props, Attribute[] attributes)
		{
			if (m_aclCommunicationObjects != null)
			{
				for (int iIndex = 0; iIndex < m_aclCommunicationObjects.Count; ++iIndex)
				{
					CommunicationObject clCommObject = (CommunicationObject)m_aclCommunicationObjects[iIndex];
					String pName = String.Format("CommunicationObject[{0}]", iIndex);
					Attribute[] pAttrs =
					{
						new LocalizedTextAttribute(
							null, // for name: use property name
							PropCategory.CommunicationObjects),
						new DisplayOrderAttribute(1000 + iIndex)
					};

					ElementPropertyDescriptor pd = new ElementPropertyDescriptor(pName, pAttrs);
					pd.OverrideDisplayName(""); // don't display name
					pd.SetComponentType(typeof(GroupAddress));
					pd.SetPropertyType(typeof(CommunicationObject));
					props.Add(pd);
				}
			}
		}
		#endregion


		#region GroupAddressBase

		[Browsable(false)]
		public override GroupAddressCollection ParentGroupAddressCollection
		{
			get
			{
				// Reads the fields directly, so the parent of the matching kind must already be
				// set.
				if (Internal)
				{
					return m_clParentDevice.InternalGroupAddresses;
				}
				return m_clParentMiddleGroup.GroupAddresses;
			}
		}
		#endregion


		#region serialization

		/// <summary>
		/// Reads the keys that GetObjectData writes. The length byte is cast back to the enum, and
		/// only external addresses read a middle group; the device is not restored here.
		/// </summary>
		protected GroupAddress(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			m_boInternal = clInfo.GetBoolean("Internal");
			m_enLength = (CommunicationObjectLength)clInfo.GetByte("Length");
			if (!m_boInternal)
			{
				m_clParentMiddleGroup =
					(ExternalMiddleGroup)clInfo.GetValue("ParentMiddleGroup", typeof(ExternalMiddleGroup));
			}
		}

		/// <summary>
		/// The length is stored as a byte, so its enum values must fit in 0 to 255.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			base.GetObjectData(clInfo, clContext);

			clInfo.AddValue("Internal", m_boInternal);
			clInfo.AddValue("Length", (byte)m_enLength);
			if (!m_boInternal)
			{
				clInfo.AddValue("ParentMiddleGroup", m_clParentMiddleGroup);
			}
		}

		/// <summary>
		/// Once the object graph is complete, the address registers itself in its middle group's
		/// collection. Internal addresses have no middle group here and are skipped.
		/// </summary>
		public void OnDeserialization(Object sender)
		{
			if (m_clParentMiddleGroup != null)
			{
				m_clParentMiddleGroup.GroupAddresses.AddAfterDeserialization(this);
			}
		}
		#endregion
	}
	#endregion
}
