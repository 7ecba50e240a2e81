// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the interfaces of the ETS object model,
// with only the members the plug-in calls. Collections are 1-based, as in ETS.
using System;
using System.Collections;

namespace EIBA.Interop.EtecDOM
{
	/// <summary>The parameter dialog of a device plug-in (implemented by the plug-in).</summary>
	public interface IDeviceParameterDialogCorrected
	{
		void SetObjects(uint cObjects, object[] ppUnk);
		void ShowModal(IntPtr hWndOwner);
	}

	/// <summary>Told when a device is added or deleted (implemented by the plug-in).</summary>
	public interface IDataPluginDeviceEvent
	{
		void OnAddDevice(IDomBaseObject pDevice, IDomBaseObject pCreatedFrom);
		void OnDeleteDevice(IDomBaseObject pDevice);
	}

	/// <summary>Copies parameters between devices (implemented by the plug-in); returning from
	/// CanTransferParameters means allowed.</summary>
	public interface IDataPluginDeviceTransferParameters
	{
		void TransferParameters(IDomBaseObject pSource, IDomBaseCollection pTargets, IDomOperationProgress pProgress);
		void CanTransferParameters();
	}

	public interface IDomBase {}

	public interface IDomBaseObject {}

	public interface IDomBaseCollection : IEnumerable
	{
		int Count { get; }
	}

	public interface IDomOperationProgress {}

	public interface IDomOperation
	{
		void Execute(object oParameter, IDomBase pTarget, IDomOperationEnvironment pEnvironment, object oResult);
	}

	public interface IDomOperationEnvironment
	{
		void set_Option(string strName, object oValue);
	}

	public interface IDomBulkOperationUIHint
	{
		void StartBulkOperation();
		void EndBulkOperation();
	}

	public interface UCOMIServiceProvider
	{
		void QueryService(ref Guid guidService, ref Guid riid, out object ppv);
	}

	public interface IEtecFwkEventManager
	{
		void GetEventInterface(ref Guid riid, out object ppv);
	}

	public interface IDomRoot
	{
		IEiba Eiba { get; }
	}

	/// <summary>The KNX master data.</summary>
	public interface IEiba
	{
		EibDataTypes EibDataTypes { get; }
	}

	public interface IProject
	{
		MainGroups MainGroups { get; }
		IDevices Devices { get; }
	}

	public interface IDevices : IEnumerable {}

	public interface IDevice : IDomBaseObject
	{
		IApplicationProgram ApplicationProgram { get; }
		/// <summary>ushort, or DBNull when none is assigned.</summary>
		object IndividualAddress { get; }
		string StdText { get; }
		string ManufacturerName { get; }
		string Description { get; set; }
		string Comment { get; set; }
		string InstallationHints { get; set; }
		IDeviceCommunicationObjects VisibleDeviceCommunicationObjects { get; }
		IDeviceCommunicationObjects DeviceCommunicationObjects { get; }
		IDeviceParameters DeviceParameters { get; }
		object DomRoot { get; }
		IProject Project { get; }
		IProject Parent { get; }
	}

	/// <summary>Data blocks that plug-ins keep with a device, by creator.</summary>
	public interface IDeviceExtData
	{
		/// <summary>The block (byte[]), or null when there is none.</summary>
		object ReadExtData(string strCreator);
		void WriteExtData(string strCreator, object oData);
	}

	public interface IApplicationProgram
	{
		Manufacturer Manufacturer { get; }
		int DeviceType { get; }
		int Version { get; }
	}

	public interface IDeviceParameters : IEnumerable {}

	public interface IDeviceParameter
	{
		string Name { get; }
		object Value { get; set; }
	}

	public interface IDeviceCommunicationObjects : IEnumerable {}

	public interface IDeviceCommunicationObject
	{
		short CommunicationObjectNumber { get; }
		/// <summary>KNX type code: 0 = 1 bit ... 6 = 7 bit, 7 = 1 byte, 8 = 2, 9 = 3, 10 = 4,
		/// 11 = 6, 12 = 8, 13 = 10, 14 = 14 bytes; -1 = not known.</summary>
		short CommunicationObjectLength { get; }
		bool CommunicationEnabled { get; set; }
		bool ReadEnabled { get; set; }
		bool WriteEnabled { get; set; }
		bool TransmissionEnabled { get; set; }
		bool UpdateEnabled { get; set; }
		/// <summary>The two priority bits of the object's flags.</summary>
		int TransmissionPriority { get; set; }
		string Name { set; }
		EibDataType EibDataType { get; set; }
		EibDataSubtype EibDataSubtype { set; }
		IAssociations Associations { get; }
	}

	/// <summary>The group addresses of a communication object.</summary>
	public interface IAssociations : IEnumerable
	{
		int Count { get; }
		Association this[int dwIndex] { get; }
		IAssociation Add(IGroupAddress pGroupAddress);
	}

	/// <summary>The communication objects a group address is associated with.</summary>
	public interface IRefAssociations : IEnumerable
	{
		int Count { get; }
		Association this[int dwIndex] { get; }
	}

	public interface IAssociation
	{
		IGroupAddress GroupAddress { get; }
		bool Send { get; set; }
		string StdText { get; }
		void Delete();
		IDeviceCommunicationObject Parent { get; }
	}

	public interface IMainGroup
	{
		object Address { get; }
		string Name { get; }
		string Description { get; set; }
		MiddleGroups MiddleGroups { get; }
	}

	public interface IMiddleGroup
	{
		object Address { get; }
		string Name { get; }
		string Description { get; set; }
		GroupAddresses GroupAddresses { get; }
	}

	public interface IGroupAddress
	{
		/// <summary>The full address: main (5 bits), middle (3 bits), sub (8 bits).</summary>
		object GroupAddress { get; }
		/// <summary>The sub address within the middle group.</summary>
		object Address { get; set; }
		string Name { get; set; }
		string Description { get; set; }
		IRefAssociations Associations { get; }
	}

	public interface IGroupAddress2 : IGroupAddress
	{
		short CommunicationObjectLength { get; }
	}
}
