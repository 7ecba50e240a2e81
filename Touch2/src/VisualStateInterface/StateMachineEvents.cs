using Locking;
using VisualStateInterface.Definitions;

namespace VisualStateInterface
{

	/// <summary>
	/// ''' Scene information enumeration used by indication method
	/// </summary>
	public enum SceneInformation
	{
		/// <summary>
		/// Neutral scene information
		/// </summary>
		Idle = 0x0,
		/// <summary>
		/// Scene storing off scene information
		/// </summary>
		StoringEnd = 0x1,
		/// <summary>
		/// Scene storing on scene information
		/// </summary>
		StoringStart = 0x2
	}

	/// <summary>
	/// ''' Event generic class used for event queue
	/// </summary>
	public abstract class StateMachineEvent
	{
		/// <summary>
		/// ''' State machine instance
		/// </summary>
		public byte bInstance;
	}

	/// <summary>
	/// ''' Event class used for event queue
	/// </summary>
	public class StateMachineEventInteractionUnit : StateMachineEvent
	{
		/// <summary>
		/// ''' State machine event
		/// </summary>
		public Definitions.InteractionUnit.Events enEvent;

		public StateMachineEventInteractionUnit()
		{
		}

		public StateMachineEventInteractionUnit(byte bInstance, Definitions.InteractionUnit.Events enEvent)
		{
			this.bInstance = bInstance;
			this.enEvent = enEvent;
		}
	}

	/// <summary>
	/// ''' Event class used for event queue
	/// </summary>
	public class StateMachineEventThermostat : StateMachineEvent
	{
		/// <summary>
		/// ''' State machine event
		/// </summary>
		public Thermostat.Events enEvent;

		public StateMachineEventThermostat()
		{
		}

		public StateMachineEventThermostat(byte bInstance, Thermostat.Events enEvent)
		{
			this.bInstance = bInstance;
			this.enEvent = enEvent;
		}
	}
}
