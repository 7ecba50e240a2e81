namespace VisualStateInterface
{
	/// <summary>
	/// A running action timer of one instance and the event it queues when it expires
	/// </summary>
	public class ActionTimerTrigger
	{
		/// <summary>
		/// Event queued on expiry
		/// </summary>
		public StateMachineEvent clEvent;

		/// <summary>
		/// The timer; null once expired or replaced
		/// </summary>
		public System.Threading.Timer clTimer;
	}
}
