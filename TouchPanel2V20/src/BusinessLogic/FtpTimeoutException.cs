/*
 * Exception for an FTP timeout that records the processing phase in which it happened: connecting,
 * transferring, or one of two processing stages. A wrapping constructor carries an inner timeout's
 * phase outward, so callers can read Phase at any level.
 */
using System;
using System.Data;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for FtpTimeoutException.
	/// </summary>
	public class FtpTimeoutException : Exception
	{
		private ProcessingPhase _phase;

		public enum ProcessingPhase
		{
			Connect = 0,
			Transfer = 1,
			ProcessInit = 2,
			ProcessProgress = 3
		}

		/// <summary>
		/// Takes the generic timeout text from the resource manager.
		/// </summary>
		public FtpTimeoutException(ProcessingPhase phase)
			: this(ResFactory.ResourceManager.GetString("Message_Timeout_Generic"), phase)
		{
		}

		public FtpTimeoutException(string message, ProcessingPhase phase)
			: base(message)
		{
			this._phase = phase;
		}

		/// <summary>
		/// Copies the inner exception's phase, so the wrapper reports the same phase with its own
		/// message.
		/// </summary>
		public FtpTimeoutException(string message, FtpTimeoutException clInnerException)
			: base(message, clInnerException)
		{
			this._phase = clInnerException.Phase;
		}

		public override string Message
		{
			get
			{
				return base.Message;
			}
		}
		public ProcessingPhase Phase
		{
			get
			{
				return this._phase;
			}
		}
	}
}
