// Stands in for ETS's COM interop (EIBA.Interop.EtecDOM): the KNX datapoint types of the master data.
namespace EIBA.Interop.EtecDOM
{
	public class EibDataTypes : DomList<EibDataType>
	{
	}

	public class EibDataSubtypes : DomList<EibDataSubtype>
	{
	}

	/// <summary>A main datapoint type (e.g. 1 = boolean) with its subtypes.</summary>
	public class EibDataType
	{
		public short ID { get; internal set; }
		public EibDataSubtypes EibDataSubtypes { get; } = new EibDataSubtypes();
	}

	/// <summary>A datapoint subtype (e.g. 1.001 = switch).</summary>
	public class EibDataSubtype
	{
		public short ID { get; internal set; }
	}
}
