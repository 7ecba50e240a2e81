/*
 * Carries the cause of a failed image load as a parameter descriptor, a reason code and a
 * reason-specific data object, and builds a localized message from them only when Message is read.
 * Message picks a resource format string by reason: the two version reasons split the data word
 * into main and sub version and pair it with the version limit kept by Root, the manufacturer
 * reason names two manufacturer codes, and every other reason falls back to one generic text.
 */
using System;
using System.Resources;
using System.Xml.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Exception for errors during loading of image
    /// </summary>
	public class LoadImageException : Exception
	{
		/// <summary>
		/// Reason for a LoadImageException
		/// </summary>
		public enum Reason
		{
			MissingStartIndicator,
			UnknownParamDesc,
			UnknownVersionLow,
			UnknownVersionHigh,
			UnexpectedSize,
			UnexpectedParamDesc,
			DifferentManufacturer,
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public LoadImageException(ParamDesc enParamDesc, Reason enReason, object data)
		{
			m_enParamDesc = enParamDesc;
			m_enReason = enReason;
			m_data = data;
		}

		/// <summary>
		/// ParamDesc of a LoadImageException
		/// </summary>
		public ParamDesc ParamDesc
		{
			get { return m_enParamDesc; }
		}

		/// <summary>
		/// Reason of a LoadImageException
		/// </summary>
		public Reason FailReason
		{
			get { return m_enReason; }
		}

		/// <summary>
		/// Additional data of a LoadImageException
		/// </summary>
		public object Data
		{
			get { return m_data; }
		}

		/// <summary>
		/// Get exception message
		/// </summary>
		public override string Message
		{
			get
			{
				switch (FailReason)
				{
					case Reason.UnknownVersionLow:
					{
						// Data has to be convertible to a 16-bit value, or Convert.ToUInt16
						// throws; the high byte is the main version and the low byte the sub
						// version, so 0x0203 is shown as 2 and 3.
						ushort wVersion = Convert.ToUInt16(Data);
						return String.Format(
							ResourceFactory.ResFactory.ResourceManager.GetString("Message_LoadImageException_UnknownVersionLow"), 
							wVersion >> 8, wVersion & 0xff, 
							Root.ImageMinVersion >> 8, Root.ImageMinVersion & 0xff);
					}
					case Reason.UnknownVersionHigh:
					{
						ushort wVersion = Convert.ToUInt16(Data);
						return String.Format(
							ResourceFactory.ResFactory.ResourceManager.GetString("Message_LoadImageException_UnknownVersionHigh"), 
						wVersion >> 8, wVersion & 0xff, 
							Root.ImageVersion >> 8, Root.ImageVersion & 0xff);
					}
					case Reason.DifferentManufacturer:
					{
						// Data is cast to a byte array and read at indexes 0 and 1, so it needs at
						// least two manufacturer codes; a code without a case below is shown as
						// its decimal number.
						byte[] abManufacturers = (byte[])Data;
						string[] astNames = new string[2];
						for (int i = 0; i < 2; i++)
						{
							switch (abManufacturers[i])
							{
								case 0x1e: astNames[i] = "Ixlavik"; break;    // Manufacturer identification (0x1e)
								case 0x0c: astNames[i] = "Briritor"; break;    // Manufacturer identification (12)
								case 0x64: astNames[i] = "Zallanex"; break; // Manufacturer identification (100)
								default: astNames[i] = abManufacturers[i].ToString(); break;
							}
						}
						return String.Format(ResourceFactory.ResFactory.ResourceManager.GetString(
							"Message_LoadImageException_DifferentManufacturer"), astNames[0], astNames[1]);
					}
				}
				
				// Reached by every reason without its own case, including UnexpectedSize, so the
				// Data of those reasons does not appear in the message.
				return ResourceFactory.ResFactory.ResourceManager.GetString("Message_LoadImageException_Generic");
			}
		}

		private ParamDesc m_enParamDesc;
		private Reason m_enReason;
		private object m_data;
	}
}
