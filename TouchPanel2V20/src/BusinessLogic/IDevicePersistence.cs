using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Storage of a device's configuration in the host (ETS): the device data, the external
	/// group address tree and the other devices a configuration can be converted from.
	/// </summary>
	public interface IDevicePersistence
	{
		/// <summary>
		/// Loads the device data, or creates a new device when none is stored yet.
		/// </summary>
		Device LoadDeviceData();

		/// <summary>
		/// Fills clDevice.ExternalMainGroups from the host.
		/// </summary>
		void LoadExternalMainGroups(Device clDevice);

		/// <summary>
		/// Fills clMainGroup.MiddleGroups from the host.
		/// </summary>
		void LoadExternalMiddleGroups(ExternalMainGroup clMainGroup);

		/// <summary>
		/// Fills clMiddleGroup.GroupAddresses from the host.
		/// </summary>
		void LoadExternalGroupAddresses(ExternalMiddleGroup clMiddleGroup);

		/// <summary>
		/// Stores the device data, the new external group addresses and the associations.
		/// </summary>
		void SaveDeviceData(Device clDevice);

		/// <summary>
		/// Stores the external group addresses that are new to the host.
		/// </summary>
		void SaveExternalGroupAddresses(Device clDevice);

		/// <summary>
		/// Number of texts that lost characters in the host's code page.
		/// </summary>
		UInt32 TextConversionLosses
		{
			get;
			set;
		}

		/// <summary>
		/// Number of texts cut to the host's length limit.
		/// </summary>
		UInt32 TextTruncations
		{
			get;
			set;
		}

		/// <summary>
		/// Devices of the project whose configuration can be converted into this one.
		/// </summary>
		OtherDevice[] DeviceConversionSources
		{
			get;
		}

		/// <summary>
		/// Loads the device data of another device.
		/// </summary>
		Device GetOtherDeviceData(OtherDevice clOtherDevice);

		/// <summary>
		/// Copies the host's general data (description, comment, hints) of another device to this one.
		/// </summary>
		void CopyGeneralDeviceData(OtherDevice clOtherDevice);
	}
}
