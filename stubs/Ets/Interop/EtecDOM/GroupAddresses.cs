// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the project's group address tree
// (main groups 0..31, middle groups 0..7, group addresses 0..255).
using System;
using System.Collections;
using System.Xml.Linq;

namespace EIBA.Interop.EtecDOM
{
	/// <summary>
	/// A main group, middle group or group address: its address within its parent, name and description.
	/// </summary>
	public abstract class DomGroup
	{
		internal DomGroup m_clParent;
		internal ushort m_wAddress;

		public object Address
		{
			get { return m_wAddress; }
			set { m_wAddress = Convert.ToUInt16(value); }
		}

		public string Name { get; set; } = "";
		public string Description { get; set; } = "";

		internal XElement Write(string strTag, IEnumerable clChildren)
		{
			return new XElement(strTag, new XAttribute("Address", m_wAddress), new XAttribute("Name", Name),
				new XAttribute("Description", Description), clChildren);
		}
	}

	/// <summary>
	/// The children of a group.
	/// </summary>
	public class GroupCollection<T> : DomList<T> where T : DomGroup, new()
	{
		internal DomGroup m_clParent;

		public T Add(ushort wAddress, string strName)
		{
			T clGroup = new T();
			clGroup.m_clParent = m_clParent;
			clGroup.m_wAddress = wAddress;
			clGroup.Name = strName;
			m_clItems.Add(clGroup);
			return clGroup;
		}

		/// <summary>
		/// Answers a query "$(Address)=N" with the child of address N, or null.
		/// </summary>
		public T this[string strQuery]
		{
			get { return m_clItems.Find(clGroup => "$(Address)=" + clGroup.m_wAddress == strQuery); }
		}

		internal T Read(XElement xGroup)
		{
			T clGroup = Add((ushort)(int)xGroup.Attribute("Address"), (string)xGroup.Attribute("Name") ?? "");
			clGroup.Description = (string)xGroup.Attribute("Description") ?? "";
			return clGroup;
		}
	}

	public class MainGroups : GroupCollection<MainGroupClass>
	{
	}

	public class MiddleGroups : GroupCollection<MiddleGroupClass>
	{
	}

	public class GroupAddresses : GroupCollection<GroupAddressClass>
	{
	}

	public class MainGroupClass : DomGroup, IMainGroup
	{
		public MainGroupClass()
		{
			MiddleGroups = new MiddleGroups { m_clParent = this };
		}

		public MiddleGroups MiddleGroups { get; }
	}

	public class MiddleGroupClass : DomGroup, IMiddleGroup
	{
		public MiddleGroupClass()
		{
			GroupAddresses = new GroupAddresses { m_clParent = this };
		}

		public GroupAddresses GroupAddresses { get; }
	}

	public class GroupAddressClass : DomGroup, IGroupAddress
	{
		internal AssociationsClass m_clAssociations = new AssociationsClass(null);

		public object GroupAddress
		{
			get { return (m_clParent.m_clParent.m_wAddress << 11) | (m_clParent.m_wAddress << 8) | m_wAddress; }
		}

		public IRefAssociations Associations
		{
			get { return m_clAssociations; }
		}

		/// <summary>
		/// The address written as main/middle/sub, e.g. "1/2/5".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}/{1}/{2}", m_clParent.m_clParent.m_wAddress, m_clParent.m_wAddress, m_wAddress);
		}
	}
}
