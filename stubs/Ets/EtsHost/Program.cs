// Stands in for ETS as the host of the configurator plug-in: it does ETS's part and no more. It
// loads TouchPanel2V20.dll, creates its adapters by their COM class IDs and calls them on a device
// of a project file (stubs/Ets/Interop).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;
using EIBA.Interop.EtecHawk;

namespace EtsHost
{
	/// <summary>
	/// EtsHost &lt;project file&gt; edit &lt;device&gt; | copy &lt;from&gt; &lt;to&gt; | download &lt;device&gt;,
	/// each device given by its individual address (e.g. 1.1.1).
	/// </summary>
	internal class Program
	{
		private const string UiPlugInGuid = "330C2207-EDB8-4D17-9CF0-C7CE358368C7";
		private const string DataPlugInGuid = "216DB12A-9882-476F-8D92-47FE446CED86";
		private const string HawkPlugInGuid = "6012F6F8-E680-4F93-9EC1-FC2948EEAD93";

		private static Assembly s_clPlugIn;

		[STAThread]
		private static int Main(string[] astrArgs)
		{
			if (astrArgs.Length < 3 || (astrArgs[1] == "copy" && astrArgs.Length < 4))
			{
				Console.Error.WriteLine("usage: EtsHost <project file> edit <device> | copy <from> <to> | download <device>");
				return 2;
			}

			ProjectClass clProject = ProjectClass.Load(astrArgs[0]);
			DeviceClass clDevice = clProject.FindDevice(astrArgs[2]);
			if (clDevice == null)
			{
				Console.Error.WriteLine("No device {0} in {1}", astrArgs[2], astrArgs[0]);
				return 2;
			}
			s_clPlugIn = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TouchPanel2V20.dll"));

			switch (astrArgs[1])
			{
				case "edit":
					IDeviceParameterDialogCorrected clDialog = (IDeviceParameterDialogCorrected)Create(UiPlugInGuid);
					clDialog.SetObjects(1, new object[] { clDevice });
					clDialog.ShowModal(IntPtr.Zero);
					clProject.Save();
					break;

				case "copy":
					// A new address gets a copy of the device (ETS's copy and paste), an existing one the
					// parameters (ETS's transfer of parameters).
					object clDataPlugIn = Create(DataPlugInGuid);
					DeviceClass clTarget = clProject.FindDevice(astrArgs[3]);
					if (clTarget == null)
					{
						clTarget = clProject.CopyDevice(clDevice, astrArgs[3]);
						((IDataPluginDeviceEvent)clDataPlugIn).OnAddDevice(clTarget, clDevice);
					}
					else
					{
						IDataPluginDeviceTransferParameters clTransfer = (IDataPluginDeviceTransferParameters)clDataPlugIn;
						clTransfer.CanTransferParameters();
						clTransfer.TransferParameters(clDevice, new DomList<DeviceClass>(new DeviceClass[] { clTarget }), null);
					}
					clProject.Save();
					break;

				case "download":
					IMAGE_SEGMENTS stImage;
					UCOMIStream clProcedureStream;
					try
					{
						((IDeviceCreateImageCorrected)Create(HawkPlugInGuid)).CreateImage(null, null, 0, null, 0,
							out stImage, out clProcedureStream);
						Console.WriteLine("Image with {0} segments", stImage.cSegments);
					}
					catch (Exception clE)
					{
						Console.WriteLine("{0}: {1}", clE.GetType().Name, clE.Message);
						return 1;
					}
					break;

				default:
					Console.Error.WriteLine("Unknown command {0}", astrArgs[1]);
					return 2;
			}
			return 0;
		}

		/// <summary>
		/// Creates the plug-in class with the COM class ID, as the [Guid] attribute gives it.
		/// </summary>
		private static object Create(string strClsid)
		{
			foreach (Type clType in s_clPlugIn.GetExportedTypes())
			{
				if (clType.GUID == new Guid(strClsid))
				{
					return Activator.CreateInstance(clType);
				}
			}
			throw new COMException("Class not registered: " + strClsid, unchecked((int)0x80040154));
		}
	}
}
