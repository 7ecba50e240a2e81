// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): a device of the project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EIBA.Interop.EtecDOM
{
	/// <summary>
	/// A device: application program, individual address, texts, the plug-ins' data blocks, and the
	/// application program's communication objects, each with its control parameter.
	/// </summary>
	public class DeviceClass : IDevice, IDeviceExtData
	{
		private ProjectClass m_clProject;
		private ApplicationProgramClass m_clApplicationProgram;
		internal Dictionary<string, byte[]> m_clExtData = new Dictionary<string, byte[]>();
		private List<DeviceParameterClass> m_clParameters = new List<DeviceParameterClass>();
		private List<DeviceCommunicationObject> m_clObjects = new List<DeviceCommunicationObject>();

		internal DeviceClass(ProjectClass clProject, XElement xDevice)
		{
			m_clProject = clProject;
			string strAddress = (string)xDevice.Attribute("IndividualAddress");
			IndividualAddress = strAddress == null ? DBNull.Value : (object)ProjectClass.ParseIndividualAddress(strAddress);
			StdText = (string)xDevice.Attribute("StdText") ?? "";
			ManufacturerName = (string)xDevice.Attribute("ManufacturerName") ?? "";
			Description = (string)xDevice.Attribute("Description") ?? "";
			Comment = (string)xDevice.Attribute("Comment") ?? "";
			InstallationHints = (string)xDevice.Attribute("InstallationHints") ?? "";
			m_clApplicationProgram = new ApplicationProgramClass((int)xDevice.Attribute("Manufacturer"),
				(int)xDevice.Attribute("ApplicationProgram"), (int)xDevice.Attribute("Version"));
			for (short swNumber = 0; swNumber < (int)xDevice.Attribute("Objects"); swNumber++)
			{
				DeviceParameterClass clParameter = new DeviceParameterClass("ControlParameter Obj#" + swNumber);
				m_clParameters.Add(clParameter);
				m_clObjects.Add(new DeviceCommunicationObject(swNumber, clParameter));
			}
			foreach (XElement xExtData in xDevice.Elements("ExtData"))
			{
				m_clExtData[(string)xExtData.Attribute("Creator")] = Convert.FromBase64String(xExtData.Value);
			}
			foreach (XElement xParameter in xDevice.Elements("Parameter"))
			{
				m_clParameters.Find(clParameter => clParameter.Name == (string)xParameter.Attribute("Name")).Value
					= (int)xParameter.Attribute("Value");
			}
			foreach (XElement xObject in xDevice.Elements("CommunicationObject"))
			{
				m_clObjects[(int)xObject.Attribute("Number")].Read(xObject, clProject);
			}
		}

		/// <summary>
		/// Writes the device; parameters only when not 0, objects only when visible or associated.
		/// </summary>
		internal XElement Write()
		{
			return new XElement("Device",
				IndividualAddress is DBNull ? null
					: new XAttribute("IndividualAddress", ProjectClass.FormatIndividualAddress((ushort)IndividualAddress)),
				new XAttribute("StdText", StdText),
				new XAttribute("ManufacturerName", ManufacturerName),
				new XAttribute("Manufacturer", m_clApplicationProgram.Manufacturer.ID),
				new XAttribute("ApplicationProgram", m_clApplicationProgram.DeviceType),
				new XAttribute("Version", m_clApplicationProgram.Version),
				new XAttribute("Objects", m_clObjects.Count),
				new XAttribute("Description", Description),
				new XAttribute("Comment", Comment),
				new XAttribute("InstallationHints", InstallationHints),
				from clExtData in m_clExtData
				where clExtData.Value != null
				select new XElement("ExtData", new XAttribute("Creator", clExtData.Key), Convert.ToBase64String(clExtData.Value)),
				from clParameter in m_clParameters
				where Convert.ToInt32(clParameter.Value) != 0
				select new XElement("Parameter", new XAttribute("Name", clParameter.Name), new XAttribute("Value", clParameter.Value)),
				from clObject in m_clObjects
				where clObject.Visible || clObject.m_clAssociations.Count > 0
				select clObject.Write());
		}

		public IApplicationProgram ApplicationProgram
		{
			get { return m_clApplicationProgram; }
		}

		public object IndividualAddress { get; internal set; }
		public string StdText { get; }
		public string ManufacturerName { get; }
		public string Description { get; set; }
		public string Comment { get; set; }
		public string InstallationHints { get; set; }

		public IDeviceCommunicationObjects VisibleDeviceCommunicationObjects
		{
			get { return new DomList<DeviceCommunicationObject>(m_clObjects.Where(clObject => clObject.Visible)); }
		}

		public IDeviceCommunicationObjects DeviceCommunicationObjects
		{
			get { return new DomList<DeviceCommunicationObject>(m_clObjects); }
		}

		public IDeviceParameters DeviceParameters
		{
			get { return new DomList<DeviceParameterClass>(m_clParameters); }
		}

		public object DomRoot
		{
			get { return m_clProject; }
		}

		public IProject Project
		{
			get { return m_clProject; }
		}

		public IProject Parent
		{
			get { return m_clProject; }
		}

		public object ReadExtData(string strCreator)
		{
			byte[] abData;
			m_clExtData.TryGetValue(strCreator, out abData);
			return abData;
		}

		public void WriteExtData(string strCreator, object oData)
		{
			m_clExtData[strCreator] = (byte[])oData;
		}
	}
}
