namespace VisualStateInterface
{
	/// <summary>
	/// State handed to the one-shot timer that pre-processes an object update
	/// </summary>
	public class TimerTrigger
	{
		/// <summary>
		/// Button whose object was updated
		/// </summary>
		public StateMachineButton clButton;

		/// <summary>
		/// Value of the lock object; null for a general trigger
		/// </summary>
		public byte[] abObjectValue;

		/// <summary>
		/// Slot of the timer in the list of timer references
		/// </summary>
		public int sdwTimerReferencePosition;
	}
}
