using System;
using System.Collections.Generic;
using EIBA.Interop.EtecDOM;
using EIBA.Interop.EtecFwk;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("216DB12A-9882-476F-8D92-47FE446CED86")]
	public class DataPlugInAdapter : IDataPluginDeviceEvent, IDataPluginDeviceTransferParameters
	{
		public DataPlugInAdapter()
		{
		} // ctor

		#region IDataPluginDeviceEvent
		/// <summary>
		/// Called when a device is added; clCreatedFrom is null for a new device and set when it
		/// was copied from another, and only then is the stored panel data copied.
		/// </summary>
		public void OnAddDevice(IDomBaseObject clDevice, IDomBaseObject clCreatedFrom)
		{
			EtsLogTraceListener logListener = new EtsLogTraceListener();

			// The listener is registered only for the length of this call so trace output from the
			// copy reaches the host log, and is removed and disposed in finally on every path.
			Trace.Listeners.Add(logListener);

			// work around the garbage collection bug
			// which does not free the Listener object.
			// Therefore the dispose method is called explicitly
			// because if we create another listener (on another thread) an exception will happen.

			try
			{
				if (clCreatedFrom != null)
				{
					if (clCreatedFrom is IDevice && clDevice is IDevice)
					{
						CopyParameters((IDevice)clCreatedFrom, (IDevice)clDevice);
					}
				}
			}
			catch (Exception Ex)
			{
				Trace.WriteLine("E#Exception in DataPlugInAdapter.OnAddDevice\n" + Ex.ToString());
				// The error is logged with the E# prefix so the listener records it at error
				// severity, then rethrown to the host.
				throw;
			}
			finally
			{
				Trace.Listeners.Remove(logListener);
				logListener.Dispose();
				// Forces collection and finalization so released COM wrappers and the disposed
				// listener do not linger past this call.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		} // OnAddDevice

		public void OnDeleteDevice(IDomBaseObject clDevice)
		{
			// nothing to do
		} // OnDeleteDevice
		#endregion // IDataPluginDeviceEvent


		#region IDataPluginDeviceTransferParameters
		public void TransferParameters(
			IDomBaseObject clSource,
			IDomBaseCollection clTargetDevices,
			IDomOperationProgress clProgress)
		{
			EtsLogTraceListener logListener = new EtsLogTraceListener();

			Trace.Listeners.Add(logListener);

			// work around the garbage collection bug
			// which does not free the Listener object.
			// Therefore the dispose method is called explicitly
			// because if we create another listener (on another thread) an exception will happen.

			try
			{
				// Nothing is copied unless the source is a device and at least one target exists.
				if (clSource is IDevice && clTargetDevices.Count > 0)
				{
					foreach (object obj in clTargetDevices)
					{
						if (obj is IDevice)
						{
							CopyParameters((IDevice)clSource, (IDevice)obj);
						}
						// Each enumerated target's COM reference is released right away, whether
						// or not it was a device.
						if (Marshal.IsComObject(obj))
						{
							Marshal.ReleaseComObject(obj);
						}
					}
				}
			}
			catch (Exception Ex)
			{
				Trace.WriteLine("E#Exception in DataPlugInAdapter.TransferParameters\n" + Ex.ToString());
				throw;
			}
			finally
			{
				Trace.Listeners.Remove(logListener);
				logListener.Dispose();
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
			}
		} // TransferParameters

		public void CanTransferParameters()
		{
		} // CanTransferParameters
		#endregion // IDataPluginDeviceTransferParameters


		/// <summary>
		/// Copies the raw stored configuration block under the key "IxlavikTouchPanel2" as one
		/// object; the target's existing block under that key is overwritten.
		/// </summary>
		void CopyParameters(IDevice clSource, IDevice clTarget)
		{
			IDeviceExtData extDataSource = (IDeviceExtData)clSource;
			IDeviceExtData extDataTarget = (IDeviceExtData)clTarget;

			object objByteArray = extDataSource.ReadExtData("IxlavikTouchPanel2");
			extDataTarget.WriteExtData("IxlavikTouchPanel2", objByteArray);
		} // CopyParameters
	} // class DataPlugInAdapter
} // namespace Ixlavik.TouchPanel2V20.EtsPlugin
