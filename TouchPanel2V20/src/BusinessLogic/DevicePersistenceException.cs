using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Error while storing the device in the host.
	/// </summary>
	public class DevicePersistenceException : Exception
	{
		/// <summary>
		/// Reason for a DevicePersistenceException
		/// </summary>
		public enum Reason
		{
			CreatingAssociationsFailed,
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="enReason">what failed</param>
		/// <param name="clInnerException">error reported by the host</param>
		public DevicePersistenceException(Reason enReason, Exception clInnerException)
			: base(clInnerException.Message, clInnerException)
		{
			m_enReason = enReason;
		}

		/// <summary>
		/// Reason of the exception
		/// </summary>
		public Reason ExceptionReason
		{
			get { return m_enReason; }
		}

		private Reason m_enReason;
	}
}
