namespace VisualStateInterface
{
	/// <summary>
	/// The instance the native state machine is processing, read by its callbacks
	/// </summary>
	public class InstanceMemory
	{
		/// <summary>
		/// Instance being processed
		/// </summary>
		public byte bInstance;

		/// <summary>
		/// True while the native state machine processes an event
		/// </summary>
		public bool boIsProcessing;
	}
}
