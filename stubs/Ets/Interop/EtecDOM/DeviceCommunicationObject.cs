// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): a communication object of a device.
using System;
using System.Linq;
using System.Xml.Linq;

namespace EIBA.Interop.EtecDOM
{
	/// <summary>
	/// Object N of the application program. Its control parameter "ControlParameter Obj#N" shows it
	/// (value != 0) and sets its length: 1 = 1 bit, 2 = 2 bit, 3 = 4 bit, 4..7 = 1..4 bytes, 8 = 14 bytes.
	/// </summary>
	public class DeviceCommunicationObject : IDeviceCommunicationObject
	{
		private static readonly short[] s_aswLength = { -1, 0, 1, 3, 7, 8, 9, 10, 14 };

		private DeviceParameterClass m_clControlParameter;
		internal AssociationsClass m_clAssociations;

		internal DeviceCommunicationObject(short swNumber, DeviceParameterClass clControlParameter)
		{
			CommunicationObjectNumber = swNumber;
			m_clControlParameter = clControlParameter;
			m_clAssociations = new AssociationsClass(this);
			TransmissionPriority = 3;
		}

		internal bool Visible
		{
			get { return Convert.ToInt32(m_clControlParameter.Value) != 0; }
		}

		public short CommunicationObjectNumber { get; }

		public short CommunicationObjectLength
		{
			get { return s_aswLength[Convert.ToInt32(m_clControlParameter.Value)]; }
		}

		public bool CommunicationEnabled { get; set; }
		public bool ReadEnabled { get; set; }
		public bool WriteEnabled { get; set; }
		public bool TransmissionEnabled { get; set; }
		public bool UpdateEnabled { get; set; }
		public int TransmissionPriority { get; set; }
		public string Name { get; set; }
		public EibDataType EibDataType { get; set; }
		public EibDataSubtype EibDataSubtype { get; set; }

		public IAssociations Associations
		{
			get { return m_clAssociations; }
		}

		/// <summary>
		/// Reads flags (letters C, R, W, T, U), priority, name, datapoint type and associations.
		/// </summary>
		internal void Read(XElement xObject, ProjectClass clProject)
		{
			string strFlags = (string)xObject.Attribute("Flags");
			CommunicationEnabled = strFlags.IndexOf('C') >= 0;
			ReadEnabled = strFlags.IndexOf('R') >= 0;
			WriteEnabled = strFlags.IndexOf('W') >= 0;
			TransmissionEnabled = strFlags.IndexOf('T') >= 0;
			UpdateEnabled = strFlags.IndexOf('U') >= 0;
			TransmissionPriority = (int)xObject.Attribute("Priority");
			Name = (string)xObject.Attribute("Name");
			int? dwType = (int?)xObject.Attribute("EibDataType");
			int? dwSubtype = (int?)xObject.Attribute("EibDataSubtype");
			EibDataType = clProject.EibDataTypes.m_clItems.Find(clType => clType.ID == dwType);
			if (EibDataType != null)
			{
				EibDataSubtype = EibDataType.EibDataSubtypes.m_clItems.Find(clSubtype => clSubtype.ID == dwSubtype);
			}
			foreach (XElement xAssociation in xObject.Elements("Association"))
			{
				new Association(this, clProject.FindGroupAddress((string)xAssociation.Attribute("GroupAddress")),
					(bool)xAssociation.Attribute("Send"));
			}
		}

		internal XElement Write()
		{
			return new XElement("CommunicationObject",
				new XAttribute("Number", CommunicationObjectNumber),
				new XAttribute("Flags", (CommunicationEnabled ? "C" : "") + (ReadEnabled ? "R" : "") + (WriteEnabled ? "W" : "")
					+ (TransmissionEnabled ? "T" : "") + (UpdateEnabled ? "U" : "")),
				new XAttribute("Priority", TransmissionPriority),
				Name == null ? null : new XAttribute("Name", Name),
				EibDataType == null ? null : new XAttribute("EibDataType", EibDataType.ID),
				EibDataSubtype == null ? null : new XAttribute("EibDataSubtype", EibDataSubtype.ID),
				from clAssociation in m_clAssociations.m_clItems
				select new XElement("Association", new XAttribute("GroupAddress", clAssociation.m_clGroupAddress.ToString()),
					new XAttribute("Send", clAssociation.Send)));
		}
	}
}
