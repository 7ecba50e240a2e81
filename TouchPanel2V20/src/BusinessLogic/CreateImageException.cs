using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Exception thrown in <see cref="Element.CreateImage"/> -calls.
	/// </summary>
	public class CreateImageException : Exception
	{
		/// <summary>
		/// Builds a new CreateImageException.
		/// </summary>
		/// <param name="enReason"></param>
		public CreateImageException (Reason enReason)
		{
			// The base Exception message is left at its default; callers should read FailReason.
			m_enReason = enReason;
		}

		/// <summary>
		/// Possible reasons of image creation failure. A possible cause might be lack of memory
		/// inside the touch panel, even after compression.
		/// </summary>
		public enum Reason
		{
			/// <summary>
			/// Overflow of group addresse table with external addresses.
			/// </summary>
			ExternalGroupAddressOverflow,
			/// <summary>
			/// Overflow of association table with external addresses.
			/// </summary>
			ExternalAssociationOverflow,
			/// <summary>
			/// Overflow of external communication objects. Check in MWP should have triggered earlier.
			/// </summary>
			ExternalCommunicationObjectOverflow,
			/// <summary>
			/// overflow of internal group address table.
			/// </summary>
			InternalGroupAddressOverflow,
			/// <summary>
			/// Overflow of association table with internal addresses.
			/// </summary>
			InternalAssociationOverflow,
			/// <summary>
			/// Overflow of internal communication objects. Check in MWP should have triggered earlier.
			/// </summary>
			InternalCommunicationObjectOverflow,
			/// <summary>
			/// Overflow of parameter space.
			/// </summary>
			ParameterSpaceOverflow
		}

		/// <summary>
		/// Gets the reason for the failed <see cref="Element.CreateImage"/> -call.
		/// </summary>
		public Reason FailReason
		{
			get
			{
				return m_enReason;
			}
		}

		private Reason m_enReason;
	}
}
