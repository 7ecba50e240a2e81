using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Object describing the number of GAs, CIs etc. on a touch panel.
	/// </summary>
	public struct MemoryUsage
	{
		/// <summary>
		/// The count of external group addresses to be used.
		/// </summary>
		public uint UsedExternalGroupAddresses;

		/// <summary>
		/// The maximum supported by the device.
		/// </summary>
		public uint MaxExternalGroupAddresses;

		/// <summary>
		/// Number of external associations.
		/// </summary>
		public uint UsedExternalAssociations;

		/// <summary>
		/// Maximum supported number of external associations.
		/// </summary>
		public uint MaxExternalAssociations;

		/// <summary>
		/// Number of external communication objects.
		/// </summary>
		public uint UsedExternalCommunicationObjects;

		/// <summary>
		/// Maximum number of external communication objects.
		/// </summary>
		public uint MaxExternalCommunicationObjects;

		/// <summary>
		/// Number of bytes of external communication objects, estimated.
		/// </summary>
		public uint UsedExternalCommunicationObjectMemory;

		/// <summary>
		/// Maximum space for external communication objects.
		/// </summary>
		public uint MaxExternalCommunicationObjectMemory;

		/// <summary>
		/// Number of internel group addresses.
		/// </summary>
		public uint UsedInternalGroupAddresses;

		/// <summary>
		/// Maximum number of internal group addresses.
		/// </summary>
		public uint MaxInternalGroupAddresses;

		/// <summary>
		/// Number of internal associations.
		/// </summary>
		public uint UsedInternalAssociations;

		/// <summary>
		/// Maximum number of internal associations.
		/// </summary>
		public uint MaxInternalAssociations;

		/// <summary>
		/// Used internal communication objects.
		/// </summary>
		public uint UsedInternalCommunicationObjects;

		/// <summary>
		/// Maximum of internal communication objects.
		/// </summary>
		public uint MaxInternalCommunicationObjects;

		/// <summary>
		/// Bytes of parameter space used.
		/// </summary>
		public uint UsedParameterSpace;

		/// <summary>
		/// Maximum parameter space.
		/// </summary>
		public uint MaxParameterSpace;

		/// <summary>
		/// Used data space.
		/// </summary>
		public uint UsedDataSpace;

		/// <summary>
		/// Max data space.
		/// </summary>
		public uint MaxDataSpace;

		/// <summary>
		/// Used slideshow directory space.
		/// </summary>
		public uint UsedSlideshowSpace;

		/// <summary>
		/// Max slideshow directory space.
		/// </summary>
		public uint MaxSlideshowSpace;

		/// <summary>
		/// Select the percentage of the highest usage ratio.
		/// </summary>
		/// <param name="boHardQuotaOnly">
		/// if false, data space and slideshow are included, else these values are ignored.
		/// </param>
		/// <returns>
		/// highest usage percentage
		/// </returns>
		public double GetSummaryPercent (bool boHardQuotaOnly)
		{
			double dblPercentage = 0;

			double dblCurrent;
			// A zero maximum skips its ratio, avoiding division by zero.
			if (MaxExternalGroupAddresses != 0)
			{
				dblCurrent = 100.0 * UsedExternalGroupAddresses / MaxExternalGroupAddresses;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxExternalAssociations != 0)
			{
				dblCurrent = 100.0 * UsedExternalAssociations / MaxExternalAssociations;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxExternalCommunicationObjects != 0)
			{
				dblCurrent = 100.0 * UsedExternalCommunicationObjects / MaxExternalCommunicationObjects;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxExternalCommunicationObjectMemory != 0)
			{
				dblCurrent = 100.0 * UsedExternalCommunicationObjectMemory / MaxExternalCommunicationObjectMemory;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxInternalGroupAddresses != 0)
			{
				dblCurrent = 100.0 * UsedInternalGroupAddresses / MaxInternalGroupAddresses;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxInternalAssociations != 0)
			{
				dblCurrent = 100.0 * UsedInternalAssociations / MaxInternalAssociations;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxInternalCommunicationObjects != 0)
			{
				// Integer division here truncates before the conversion to double: 1 of 255
				// objects gives 0, not 0.39.
				dblCurrent = 100 * UsedInternalCommunicationObjects / MaxInternalCommunicationObjects;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			if (MaxParameterSpace != 0)
			{
				dblCurrent = 100.0 * UsedParameterSpace / MaxParameterSpace;
				if (dblCurrent > dblPercentage)
				{
					dblPercentage = dblCurrent;
				}
			}
			// With boHardQuotaOnly set, data and slideshow space are left out, so only device
			// table and parameter limits count.
			if (!boHardQuotaOnly)
			{
				if (MaxDataSpace != 0)
				{
					dblCurrent = 100.0 * UsedDataSpace / MaxDataSpace;
					if (dblCurrent > dblPercentage)
					{
						dblPercentage = dblCurrent;
					}
				}
				if (MaxSlideshowSpace != 0)
				{
					dblCurrent = 100.0 * UsedSlideshowSpace / MaxSlideshowSpace;
					if (dblCurrent > dblPercentage)
					{
						dblPercentage = dblCurrent;
					}
				}
			}
			// The result is the single highest ratio, and can exceed 100 when usage was counted
			// past a limit.
			return dblPercentage;
		}
	}
}
