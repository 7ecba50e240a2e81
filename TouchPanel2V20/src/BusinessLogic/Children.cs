using System;
using System.Collections;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Ordered list of the child elements of an Element, with lookup by element type.
	/// </summary>
	[Serializable]
	public class Children : IEnumerable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public Children()
		{
			m_aclChildren = new ArrayList();
		}

		/// <summary>
		/// Number of children.
		/// </summary>
		public int Count
		{
			get { return m_aclChildren.Count; }
		}

		/// <summary>
		/// Child at position sdwIndex.
		/// </summary>
		public Element this[int sdwIndex]
		{
			get { return (Element)m_aclChildren[sdwIndex]; }
		}

		/// <summary>
		/// First child of type clType, or null if there is none.
		/// </summary>
		public Element this[Type clType]
		{
			get
			{
				int sdwIndex = IndexOf(clType);
				return (sdwIndex < 0) ? null : this[sdwIndex];
			}
		}

		/// <summary>
		/// Position of clChild, or -1.
		/// </summary>
		public int IndexOf(Element clChild)
		{
			return m_aclChildren.IndexOf(clChild);
		}

		/// <summary>
		/// Position of the first child of type clType, or -1.
		/// </summary>
		public int IndexOf(Type clType)
		{
			return IndexOf(new Type[] { clType });
		}

		/// <summary>
		/// Position of the first child whose type is one of aclTypes, or -1.
		/// </summary>
		public int IndexOf(Type[] aclTypes)
		{
			for (int i = 0; i < m_aclChildren.Count; i++)
			{
				if (Array.IndexOf(aclTypes, m_aclChildren[i].GetType()) >= 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Number of children of type clType.
		/// </summary>
		public int GetCountOfType(Type clType)
		{
			int sdwCount = 0;
			foreach (Element clChild in m_aclChildren)
			{
				if (clChild.GetType() == clType)
				{
					sdwCount++;
				}
			}
			return sdwCount;
		}

		/// <summary>
		/// Appends clChild.
		/// </summary>
		public void Add(Element clChild)
		{
			m_aclChildren.Add(clChild);
		}

		/// <summary>
		/// Inserts clChild at position sdwIndex.
		/// </summary>
		public void InsertAt(int sdwIndex, Element clChild)
		{
			m_aclChildren.Insert(sdwIndex, clChild);
		}

		/// <summary>
		/// Removes clChild.
		/// </summary>
		public void Remove(Element clChild)
		{
			m_aclChildren.Remove(clChild);
		}

		public IEnumerator GetEnumerator()
		{
			return m_aclChildren.GetEnumerator();
		}

		private ArrayList m_aclChildren;
	}
}
