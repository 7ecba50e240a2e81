/*
 * Builds the interaction-unit side of StateMachine: three empty lookup maps, the shared instance
 * memory, a lock value table, one reusable timer callback and the native state machine wrapper.
 * Every callback the wrapper declares is then bound to a handler of this class, which is how the
 * native machine reaches back into managed code while it processes an event. The wrapper must be
 * created before any subscription, because each += dereferences it.
 */
namespace VisualStateInterface
{
	public partial class StateMachine
	{
		#region Interaction unit
		/// <summary>
		/// Creates the lookup maps, the buffers and the native state machine of the interaction
		/// units, and subscribes its callbacks. The maps are filled by Init().
		/// </summary>
		private void clStateMachineConstructorInteractionUnit()
		{
			// Each map gives the same Configuration.InteractionUnit under a different ushort key:
			// its instance number here, its external object and its internal object in the next
			// two maps.
			m_clInteractionUnitsByInstances = new System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit>();
			m_clInteractionUnitsByExternalObjects = new System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit>();
			m_clInteractionUnitsByInternalObjects = new System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit>();
			// A single InstanceMemory serves all interaction-unit instances, so it can hold only
			// the instance that is being processed at the moment.
			m_clInstanceMemoryInteractionUnit = new InstanceMemory();
			// One lock value per instance; instances are bytes.
			m_abLockObjectValues = new byte[256];
			// The delegate is created once and kept in a field, so every button action timer
			// started later can share this callback to OnButtonActionTimerExpired instead of
			// building its own.
			m_clCallbackButtonActionTimer = new System.Threading.TimerCallback(OnButtonActionTimerExpired);

			// Creating the wrapper here means it exists before the subscriptions below dereference
			// it.
			m_clStateMachineInteractionUnit = new CWrapperSMInteractionUnitLib.StateMachineInteractionUnitClass();
			// These handlers cover the scene, IR, LED, actuator and object-write requests the
			// native machine makes.
			m_clStateMachineInteractionUnit.Vs_DeleteSceneValues += m_clStateMachineInteractionUnit_Vs_DeleteSceneValues;
			m_clStateMachineInteractionUnit.Vs_IrAdaptButtonFunction += m_clStateMachineInteractionUnit_Vs_IrAdaptButtonFunction;
			m_clStateMachineInteractionUnit.Vs_IrAdaptSceneFunction += m_clStateMachineInteractionUnit_Vs_IrAdaptSceneFunction;
			m_clStateMachineInteractionUnit.Vs_IrSetLockTimer += m_clStateMachineInteractionUnit_Vs_IrSetLockTimer;
			m_clStateMachineInteractionUnit.Vs_LoadSceneValues += m_clStateMachineInteractionUnit_Vs_LoadSceneValues;
			m_clStateMachineInteractionUnit.Vs_ReadAllSceneObjectValues += m_clStateMachineInteractionUnit_Vs_ReadAllSceneObjectValues;
			m_clStateMachineInteractionUnit.Vs_ReadSelectiveSceneObjectValues += m_clStateMachineInteractionUnit_Vs_ReadSelectiveSceneObjectValues;
			m_clStateMachineInteractionUnit.Vs_ReloadSceneValues += m_clStateMachineInteractionUnit_Vs_ReloadSceneValues;
			m_clStateMachineInteractionUnit.Vs_ResetSceneUpdateFlags += m_clStateMachineInteractionUnit_Vs_ResetSceneUpdateFlags;
			m_clStateMachineInteractionUnit.Vs_SetActuatorState += m_clStateMachineInteractionUnit_Vs_SetActuatorState;
			m_clStateMachineInteractionUnit.Vs_SetLedBrightness += m_clStateMachineInteractionUnit_Vs_SetLedBrightness;
			m_clStateMachineInteractionUnit.Vs_SetLedOff += m_clStateMachineInteractionUnit_Vs_SetLedOff;
			m_clStateMachineInteractionUnit.Vs_SetLedOn += m_clStateMachineInteractionUnit_Vs_SetLedOn;
			m_clStateMachineInteractionUnit.Vs_StoreSceneValues += m_clStateMachineInteractionUnit_Vs_StoreSceneValues;
			m_clStateMachineInteractionUnit.Vs_WriteObjectValue += m_clStateMachineInteractionUnit_Vs_WriteObjectValue;
			// These three handlers let the native machine start the actuator, button and IR action
			// timers.
			m_clStateMachineInteractionUnit.Vs_ActuatorActionTimer += m_clStateMachineInteractionUnit_Vs_ActuatorActionTimer;
			m_clStateMachineInteractionUnit.Vs_ButtonActionTimer += m_clStateMachineInteractionUnit_Vs_ButtonActionTimer;
			m_clStateMachineInteractionUnit.Vs_IrActionTimer += m_clStateMachineInteractionUnit_Vs_IrActionTimer;
			// These handlers answer the native machine's queries about button, actuator, scene and
			// object values.
			m_clStateMachineInteractionUnit.Vs_bCheck2ndButton += m_clStateMachineInteractionUnit_Vs_bCheck2ndButton;
			m_clStateMachineInteractionUnit.Vs_bCheckLogicFunction += m_clStateMachineInteractionUnit_Vs_bCheckLogicFunction;
			m_clStateMachineInteractionUnit.Vs_bCheckRemoteActivity += m_clStateMachineInteractionUnit_Vs_bCheckRemoteActivity;
			m_clStateMachineInteractionUnit.Vs_bGetActuatorState += m_clStateMachineInteractionUnit_Vs_bGetActuatorState;
			m_clStateMachineInteractionUnit.Vs_bGetButtonValue += m_clStateMachineInteractionUnit_Vs_bGetButtonValue;
			m_clStateMachineInteractionUnit.Vs_bGetSceneNumber += m_clStateMachineInteractionUnit_Vs_bGetSceneNumber;
			m_clStateMachineInteractionUnit.Vs_bIrGetButtonFunction += m_clStateMachineInteractionUnit_Vs_bIrGetButtonFunction;
			m_clStateMachineInteractionUnit.Vs_bReadObjectValue += m_clStateMachineInteractionUnit_Vs_bReadObjectValue;
			m_clStateMachineInteractionUnit.Vs_bRequestNextSceneObjectValue += m_clStateMachineInteractionUnit_Vs_bRequestNextSceneObjectValue;
			m_clStateMachineInteractionUnit.Vs_bWriteNextSceneObjectValue += m_clStateMachineInteractionUnit_Vs_bWriteNextSceneObjectValue;
			m_clStateMachineInteractionUnit.Vs_wIrGetLockTimer += m_clStateMachineInteractionUnit_Vs_wIrGetLockTimer;
			// These two handlers supply the configuration, which an instance reads when it
			// receives SE_RESET.
			m_clStateMachineInteractionUnit.GetStaticConfiguration += m_clStateMachineInteractionUnit_GetStaticConfiguration;
			m_clStateMachineInteractionUnit.GetDynamicConfiguration += m_clStateMachineInteractionUnit_GetDynamicConfiguration;
		}
		#endregion
	}
}
