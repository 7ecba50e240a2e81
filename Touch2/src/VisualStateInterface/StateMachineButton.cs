namespace VisualStateInterface
{
	/// <summary>
	/// A button as one state machine instance: the configured button, or one half of a pair,
	/// with the event its external or internal object raises.
	/// </summary>
	public class StateMachineButton : Configuration.TButton
	{
		/// <summary>
		/// Event raised when the object the button is registered on is updated
		/// </summary>
		public Definitions.InteractionUnit.Events enEventObject;

		/// <summary>
		/// Copies the configured button; its object raises E_OBJECT_00_UNIVERSAL.
		/// </summary>
		public StateMachineButton(Configuration.TButton clButton)
		{
			enFunction = clButton.enFunction;
			enControlPhilosophy = clButton.enControlPhilosophy;
			enLockBehavior = clButton.enLockBehavior;
			boLockable = clButton.boLockable;
			boSendOnUnlock = clButton.boSendOnUnlock;
			bValue = clButton.bValue;
			bSceneNumber = clButton.bSceneNumber;
			wObjectReferenceExternal = clButton.wObjectReferenceExternal;
			wObjectReferenceInternal = clButton.wObjectReferenceInternal;
			wStateMachineInstance = clButton.wStateMachineInstance;
			enEventObject = Definitions.InteractionUnit.Events.E_OBJECT_00_UNIVERSAL;
		}

		/// <summary>
		/// Copies a state machine button together with its event.
		/// </summary>
		public StateMachineButton(StateMachineButton clButton) : this((Configuration.TButton)clButton)
		{
			enEventObject = clButton.enEventObject;
		}
	}
}
