// Stands in for ETS's COM interop (EIBA.Interop.EtecHawk): the download of a device over the bus.
using System;
using System.Runtime.InteropServices;

namespace EIBA.Interop.EtecHawk
{
	/// <summary>Creates the image ETS downloads (implemented by the plug-in).</summary>
	public interface IDeviceCreateImageCorrected
	{
		void CreateImage(IDeviceData pDeviceData, IDeviceDescriptor pTarget, DEVICE_ACCESS_TYPE eDeviceAccess,
			IHawkUICallback pCallback, uint dwOptions, out IMAGE_SEGMENTS pImage, out UCOMIStream ppProcedureStream);
	}

	public interface IDeviceData {}

	public interface IDeviceDescriptor {}

	public interface IHawkUICallback {}

	public enum DEVICE_ACCESS_TYPE {}

	/// <summary>The memory segments of an image.</summary>
	public struct IMAGE_SEGMENTS
	{
		public uint cSegments;
		public IntPtr pSegments;
	}
}
