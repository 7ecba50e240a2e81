// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): a collection of the ETS object model.
using System.Collections;
using System.Collections.Generic;

namespace EIBA.Interop.EtecDOM
{
	/// <summary>
	/// A collection whose indexer counts from 1, as ETS's collections do.
	/// </summary>
	public class DomList<T> : IDomBaseCollection, IDevices, IDeviceParameters, IDeviceCommunicationObjects
	{
		internal List<T> m_clItems = new List<T>();

		public DomList()
		{
		}

		public DomList(IEnumerable<T> clItems)
		{
			m_clItems.AddRange(clItems);
		}

		public int Count
		{
			get { return m_clItems.Count; }
		}

		public T this[int dwIndex]
		{
			get { return m_clItems[dwIndex - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_clItems.GetEnumerator();
		}
	}
}
