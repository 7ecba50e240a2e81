// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the project, kept in an XML file between
// runs (datapoint types, group address tree, devices). It is also the DOM root with the master data.
using System;
using System.Linq;
using System.Xml.Linq;

namespace EIBA.Interop.EtecDOM
{
	public class ProjectClass : IProject, IDomRoot, IEiba
	{
		private string m_strFile;
		private DomList<DeviceClass> m_clDevices = new DomList<DeviceClass>();

		public MainGroups MainGroups { get; } = new MainGroups();

		public IDevices Devices
		{
			get { return m_clDevices; }
		}

		public IEiba Eiba
		{
			get { return this; }
		}

		public EibDataTypes EibDataTypes { get; } = new EibDataTypes();

		/// <summary>
		/// Reads the project file.
		/// </summary>
		public static ProjectClass Load(string strFile)
		{
			ProjectClass clProject = new ProjectClass();
			clProject.m_strFile = strFile;
			XElement xProject = XElement.Load(strFile);
			foreach (XElement xType in xProject.Elements("EibDataType"))
			{
				EibDataType clType = new EibDataType { ID = (short)(int)xType.Attribute("ID") };
				foreach (string strID in ((string)xType.Attribute("Subtypes")).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					clType.EibDataSubtypes.m_clItems.Add(new EibDataSubtype { ID = short.Parse(strID) });
				}
				clProject.EibDataTypes.m_clItems.Add(clType);
			}
			foreach (XElement xMain in xProject.Elements("MainGroup"))
			{
				MainGroupClass clMain = clProject.MainGroups.Read(xMain);
				foreach (XElement xMiddle in xMain.Elements("MiddleGroup"))
				{
					MiddleGroupClass clMiddle = clMain.MiddleGroups.Read(xMiddle);
					foreach (XElement xGroupAddress in xMiddle.Elements("GroupAddress"))
					{
						clMiddle.GroupAddresses.Read(xGroupAddress);
					}
				}
			}
			foreach (XElement xDevice in xProject.Elements("Device"))
			{
				clProject.m_clDevices.m_clItems.Add(new DeviceClass(clProject, xDevice));
			}
			return clProject;
		}

		/// <summary>
		/// Writes the project back to its file.
		/// </summary>
		public void Save()
		{
			new XElement("Project",
				from clType in EibDataTypes.m_clItems
				select new XElement("EibDataType", new XAttribute("ID", clType.ID),
					new XAttribute("Subtypes", string.Join(" ", clType.EibDataSubtypes.m_clItems.Select(clSubtype => clSubtype.ID)))),
				from clMain in MainGroups.m_clItems
				select clMain.Write("MainGroup",
					from clMiddle in clMain.MiddleGroups.m_clItems
					select clMiddle.Write("MiddleGroup",
						from clGroupAddress in clMiddle.GroupAddresses.m_clItems
						select clGroupAddress.Write("GroupAddress", null))),
				from clDevice in m_clDevices.m_clItems
				select clDevice.Write()).Save(m_strFile);
		}

		/// <summary>
		/// The device with the individual address (e.g. "1.1.1"), or null.
		/// </summary>
		public DeviceClass FindDevice(string strAddress)
		{
			object oAddress = ParseIndividualAddress(strAddress);
			return m_clDevices.m_clItems.Find(clDevice => clDevice.IndividualAddress.Equals(oAddress));
		}

		/// <summary>
		/// Adds a copy of a device under a new individual address, as ETS does on copy and paste: the
		/// plug-ins' data blocks are not copied.
		/// </summary>
		public DeviceClass CopyDevice(DeviceClass clSource, string strAddress)
		{
			XElement xDevice = clSource.Write();
			xDevice.Elements("ExtData").Remove();
			DeviceClass clDevice = new DeviceClass(this, xDevice);
			clDevice.IndividualAddress = ParseIndividualAddress(strAddress);
			m_clDevices.m_clItems.Add(clDevice);
			return clDevice;
		}

		/// <summary>
		/// The group address written main/middle/sub (e.g. "1/2/5").
		/// </summary>
		internal GroupAddressClass FindGroupAddress(string strAddress)
		{
			string[] astrLevel = strAddress.Split('/');
			return MainGroups["$(Address)=" + astrLevel[0]].MiddleGroups["$(Address)=" + astrLevel[1]]
				.GroupAddresses["$(Address)=" + astrLevel[2]];
		}

		/// <summary>
		/// "area.line.device" to the 16-bit address (4/4/8 bits).
		/// </summary>
		internal static ushort ParseIndividualAddress(string strAddress)
		{
			string[] astrLevel = strAddress.Split('.');
			return (ushort)((int.Parse(astrLevel[0]) << 12) | (int.Parse(astrLevel[1]) << 8) | int.Parse(astrLevel[2]));
		}

		internal static string FormatIndividualAddress(ushort wAddress)
		{
			return string.Format("{0}.{1}.{2}", wAddress >> 12, (wAddress >> 8) & 0x0F, wAddress & 0xFF);
		}
	}
}
