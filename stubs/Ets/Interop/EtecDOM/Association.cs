// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the link between a communication object
// and a group address.
using System;

namespace EIBA.Interop.EtecDOM
{
	public class Association : IAssociation
	{
		internal DeviceCommunicationObject m_clParent;
		internal GroupAddressClass m_clGroupAddress;

		/// <summary>
		/// Links the object to the group address, on both sides.
		/// </summary>
		internal Association(DeviceCommunicationObject clParent, GroupAddressClass clGroupAddress, bool boSend)
		{
			m_clParent = clParent;
			m_clGroupAddress = clGroupAddress;
			Send = boSend;
			clParent.m_clAssociations.m_clItems.Add(this);
			clGroupAddress.m_clAssociations.m_clItems.Add(this);
		}

		public IGroupAddress GroupAddress
		{
			get { return m_clGroupAddress; }
		}

		public bool Send { get; set; }

		public string StdText
		{
			get { return m_clGroupAddress + " " + m_clGroupAddress.Name; }
		}

		public IDeviceCommunicationObject Parent
		{
			get { return m_clParent; }
		}

		/// <summary>
		/// Removes the link; the later associations of the object move down by one.
		/// </summary>
		public void Delete()
		{
			m_clParent.m_clAssociations.m_clItems.Remove(this);
			m_clGroupAddress.m_clAssociations.m_clItems.Remove(this);
		}
	}

	/// <summary>
	/// The associations of a communication object, or those of a group address (parent null).
	/// </summary>
	public class AssociationsClass : DomList<Association>, IAssociations, IRefAssociations
	{
		private DeviceCommunicationObject m_clParent;

		internal AssociationsClass(DeviceCommunicationObject clParent)
		{
			m_clParent = clParent;
		}

		public IAssociation Add(IGroupAddress pGroupAddress)
		{
			if (pGroupAddress == null)
			{
				throw new ArgumentNullException("pGroupAddress");
			}
			return new Association(m_clParent, (GroupAddressClass)pGroupAddress, false);
		}
	}
}
