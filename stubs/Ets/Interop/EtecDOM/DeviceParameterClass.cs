// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): a parameter of a device.
namespace EIBA.Interop.EtecDOM
{
	public class DeviceParameterClass : IDeviceParameter
	{
		internal DeviceParameterClass(string strName)
		{
			Name = strName;
			Value = 0;
		}

		public string Name { get; }
		public object Value { get; set; }
	}
}
