// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the application program of a device.
namespace EIBA.Interop.EtecDOM
{
	public class ApplicationProgramClass : IApplicationProgram
	{
		internal ApplicationProgramClass(int dwManufacturer, int dwDeviceType, int dwVersion)
		{
			Manufacturer = new Manufacturer { ID = dwManufacturer };
			DeviceType = dwDeviceType;
			Version = dwVersion;
		}

		public Manufacturer Manufacturer { get; }
		/// <summary>The application program number.</summary>
		public int DeviceType { get; }
		public int Version { get; }
	}

	public class Manufacturer
	{
		public int ID { get; internal set; }
	}
}
