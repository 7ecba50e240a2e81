// Stand-in for the panel's native state machine of the interaction units (CWrapperSMInteractionUnitLib,
// a wrapper around generated C code). It does the button logic through the callbacks that
// VisualStateInterface.StateMachine answers, and through nothing else.
using VisualStateInterface.Definitions;
using ButtonFunction = Configuration.ButtonFunction;

namespace CWrapperSMInteractionUnitLib
{
    /// <summary>
    /// The state machine of all interaction unit instances. SE_RESET reads the configuration of an
    /// instance; Pushed, Released and its action timer drive the button function; the lock object
    /// locks it. Relative objects: 0 = switch, move or value; 1 = dim or step/stop; 24 = lock.
    /// </summary>
    public class StateMachineInteractionUnitClass
    {
        public delegate void CallbackEventHandler();
        public delegate void ByteCallbackEventHandler(ref byte b1);
        public delegate void WordCallbackEventHandler(ref ushort w1);
        public delegate void ByteByteCallbackEventHandler(ref byte b1, ref byte b2);
        public delegate void ByteDwordCallbackEventHandler(ref byte b1, ref uint dw2);
        public delegate void ByteWordCallbackEventHandler(ref byte b1, ref ushort w2);
        public delegate void ReturnByteEventHandler(out byte bReturnValue);
        public delegate void ByteReturnByteEventHandler(ref byte b1, out byte bReturnValue);
        public delegate void ByteByteReturnByteEventHandler(ref byte b1, ref byte b2, out byte bReturnValue);
        public delegate void ReturnWordEventHandler(out ushort wReturnValue);
        public delegate void StaticConfigurationEventHandler(out byte bLedBrightnessReduction, out byte bSceneFunc, out ushort wSceneDelay);
        public delegate void DynamicConfigurationEventHandler(ref byte bInstance, out byte bButtonFunc, out byte bButtonFuncExt, out byte bLedMode, out byte bButtonLockMode, out uint dwButtonLockEnable);

        public event CallbackEventHandler Vs_DeleteSceneValues;
        public event ByteCallbackEventHandler Vs_IrAdaptButtonFunction;
        public event ByteCallbackEventHandler Vs_IrAdaptSceneFunction;
        public event WordCallbackEventHandler Vs_IrSetLockTimer;
        public event CallbackEventHandler Vs_LoadSceneValues;
        public event CallbackEventHandler Vs_ReadAllSceneObjectValues;
        public event ByteCallbackEventHandler Vs_ReadSelectiveSceneObjectValues;
        public event CallbackEventHandler Vs_ReloadSceneValues;
        public event CallbackEventHandler Vs_ResetSceneUpdateFlags;
        public event ByteCallbackEventHandler Vs_SetActuatorState;
        public event ByteCallbackEventHandler Vs_SetLedBrightness;
        public event CallbackEventHandler Vs_SetLedOff;
        public event ByteByteCallbackEventHandler Vs_SetLedOn;
        public event CallbackEventHandler Vs_StoreSceneValues;
        public event ByteByteCallbackEventHandler Vs_WriteObjectValue;
        public event ByteDwordCallbackEventHandler Vs_ActuatorActionTimer;
        public event ByteWordCallbackEventHandler Vs_ButtonActionTimer;
        public event ByteWordCallbackEventHandler Vs_IrActionTimer;
        public event ReturnByteEventHandler Vs_bCheck2ndButton;
        public event ByteByteReturnByteEventHandler Vs_bCheckLogicFunction;
        public event ReturnByteEventHandler Vs_bCheckRemoteActivity;
        public event ReturnByteEventHandler Vs_bGetActuatorState;
        public event ReturnByteEventHandler Vs_bGetButtonValue;
        public event ReturnByteEventHandler Vs_bGetSceneNumber;
        public event ReturnByteEventHandler Vs_bIrGetButtonFunction;
        public event ByteReturnByteEventHandler Vs_bReadObjectValue;
        public event ReturnByteEventHandler Vs_bRequestNextSceneObjectValue;
        public event ReturnByteEventHandler Vs_bWriteNextSceneObjectValue;
        public event ReturnWordEventHandler Vs_wIrGetLockTimer;
        public event StaticConfigurationEventHandler GetStaticConfiguration;
        public event DynamicConfigurationEventHandler GetDynamicConfiguration;

        /// <summary>
        /// State of one instance
        /// </summary>
        private class Instance
        {
            public byte bFunction;
            public bool boLockable;
            public bool boLocked;
            public bool boHeld;
            public bool boMoving;
            public byte bState;
        }

        // Instance states
        private const byte m_cbIdle = 0;
        private const byte m_cbPressed = 1;
        private const byte m_cbPressedLong = 2;
        private const byte m_cbSceneWriting = 3;
        private const byte m_cbSceneReading = 4;
        private const byte m_cbSceneStored = 5;

        // Timer spans in ticks of 5 ms
        private const ushort m_cwLongPressTicks = 100;
        private const ushort m_cwSceneStoreTicks = 400;
        private const ushort m_cwSceneReadTicks = 100;

        // Phases of a short/long press function
        private const byte m_cbShort = 0;
        private const byte m_cbLong = 1;
        private const byte m_cbLongEnd = 2;

        /// <summary>
        /// Scene value index that ends the scene object requests and writes
        /// </summary>
        private const byte m_cbNoSceneValue = 15;

        private Instance[] m_aclInstances;
        private ushort m_wSceneDelay;
        private byte m_bSceneInstance;

        /// <summary>
        /// Reads the static configuration; every instance waits for its SE_RESET.
        /// </summary>
        public void Init(ref byte bStatusCode)
        {
            byte bLedBrightnessReduction;
            byte bSceneFunc;
            GetStaticConfiguration(out bLedBrightnessReduction, out bSceneFunc, out m_wSceneDelay);
            m_aclInstances = new Instance[256];
            m_bSceneInstance = 0xFF;
            bStatusCode = (byte)Common.StatusCodes.Okay;
        }

        /// <summary>
        /// Processes one event of one instance. Events of an instance that was not reset are ignored.
        /// </summary>
        public void Process(ref byte bInstance, ref byte bEvent, ref byte bStatusCode)
        {
            if (m_aclInstances == null)
            {
                bStatusCode = (byte)Common.StatusCodes.NotInitialized;
                return;
            }
            bStatusCode = (byte)Common.StatusCodes.Okay;
            Instance clInstance = m_aclInstances[bInstance];
            InteractionUnit.Events enEvent = (InteractionUnit.Events)bEvent;
            if (enEvent == InteractionUnit.Events.SE_RESET)
            {
                byte bButtonFuncExt;
                byte bLedMode;
                byte bButtonLockMode;
                uint dwButtonLockEnable;
                clInstance = new Instance();
                GetDynamicConfiguration(ref bInstance, out clInstance.bFunction, out bButtonFuncExt, out bLedMode, out bButtonLockMode, out dwButtonLockEnable);
                clInstance.boLockable = (dwButtonLockEnable & (1u << (bInstance % 32))) != 0;
                m_aclInstances[bInstance] = clInstance;
            }
            else if (clInstance != null)
            {
                switch (enEvent)
                {
                    // A shutter is moving from a move telegram until a step/stop telegram.
                    case InteractionUnit.Events.E_OBJECT_00_UNIVERSAL:
                        clInstance.boMoving = true;
                        break;

                    case InteractionUnit.Events.E_OBJECT_01_SHUTTER:
                        clInstance.boMoving = false;
                        break;

                    case InteractionUnit.Events.E_OBJECT_24_LOCK:
                        Lock(clInstance);
                        break;

                    case InteractionUnit.Events.E_SCENE_TERMINATED:
                        // Another scene started: a scene still written or stored here ends.
                        if (bInstance != m_bSceneInstance && clInstance.bState >= m_cbSceneWriting)
                        {
                            if (clInstance.bState != m_cbSceneWriting)
                            {
                                Vs_SetLedOff();
                            }
                            clInstance.bState = m_cbIdle;
                        }
                        break;

                    default:
                        if (!clInstance.boLocked)
                        {
                            Button(clInstance, bInstance, enEvent);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A lockable instance is locked (LED flashing mode 3) and unlocked (LED off) by its lock
        /// object; while locked, it keeps its state and ignores the button. Every lock behaviour is
        /// taken as KeepStateAndLock, the only one the configurator names.
        /// </summary>
        private void Lock(Instance clInstance)
        {
            byte bObjectNumber = 24;
            byte bValue;
            Vs_bReadObjectValue(ref bObjectNumber, out bValue);
            bool boLocked = bValue == (byte)Locking.LockingState.Locked;
            if (clInstance.boLockable && boLocked != clInstance.boLocked)
            {
                clInstance.boLocked = boLocked;
                clInstance.bState = m_cbIdle;
                if (boLocked)
                {
                    SetLedOn(3);
                }
                else
                {
                    Vs_SetLedOff();
                }
            }
        }

        private void Button(Instance clInstance, byte bInstance, InteractionUnit.Events enEvent)
        {
            if (enEvent != InteractionUnit.Events.E_ACTION_TIMER)
            {
                clInstance.boHeld = enEvent == InteractionUnit.Events.Pushed;
            }
            byte bValue;
            ButtonFunction enFunction = (ButtonFunction)clInstance.bFunction;
            switch (enFunction)
            {
                case ButtonFunction.SwitchToggle:
                    if (enEvent == InteractionUnit.Events.Pushed)
                    {
                        byte bObjectNumber = 0;
                        Vs_bReadObjectValue(ref bObjectNumber, out bValue);
                        Write(0, (byte)(bValue == 0 ? 1 : 0));
                    }
                    break;

                case ButtonFunction.SwitchOn:
                case ButtonFunction.SwitchOff:
                    if (enEvent == InteractionUnit.Events.Pushed)
                    {
                        Write(0, (byte)(enFunction == ButtonFunction.SwitchOn ? 1 : 0));
                    }
                    break;

                // Push button: on while pushed. Value: off while pushed.
                case ButtonFunction.SwitchPushButton:
                case ButtonFunction.SwitchValue:
                    if (enEvent != InteractionUnit.Events.E_ACTION_TIMER)
                    {
                        Write(0, (byte)(clInstance.boHeld == (enFunction == ButtonFunction.SwitchPushButton) ? 1 : 0));
                    }
                    break;

                case ButtonFunction.ValueTransmitter:
                    if (enEvent == InteractionUnit.Events.Pushed)
                    {
                        Vs_bGetButtonValue(out bValue);
                        Write(0, bValue);
                    }
                    break;

                // Scene recall: the scene number on the scene object.
                case ButtonFunction.SceneSpecial1:
                    if (enEvent == InteractionUnit.Events.Pushed)
                    {
                        Vs_bGetSceneNumber(out bValue);
                        Write(0, bValue);
                    }
                    break;

                case ButtonFunction.DimBrighter:
                case ButtonFunction.DimDarker:
                case ButtonFunction.ShutterUp:
                case ButtonFunction.ShutterDown:
                case ButtonFunction.ShutterFairUp:
                case ButtonFunction.ShutterFairDown:
                    ShortLong(clInstance, bInstance, enEvent, enFunction, m_cwLongPressTicks);
                    break;

                // Scene1..8 and SceneSpecial2 (recall and store): a long press stores the scene.
                default:
                    ShortLong(clInstance, bInstance, enEvent, enFunction, m_cwSceneStoreTicks);
                    break;
            }
        }

        /// <summary>
        /// A press released before the action timer is short; a press still held when it expires is
        /// long, and its release ends it. The timer also paces the scene writes and reads.
        /// </summary>
        private void ShortLong(Instance clInstance, byte bInstance, InteractionUnit.Events enEvent, ButtonFunction enFunction, ushort wLongTicks)
        {
            byte bState = clInstance.bState;
            switch (enEvent)
            {
                case InteractionUnit.Events.Pushed:
                    clInstance.bState = m_cbPressed;
                    StartTimer(wLongTicks);
                    break;

                case InteractionUnit.Events.Released:
                    if (bState == m_cbPressed || bState == m_cbPressedLong)
                    {
                        clInstance.bState = m_cbIdle;
                        Action(clInstance, bInstance, enFunction, bState == m_cbPressed ? m_cbShort : m_cbLongEnd);
                    }
                    else if (bState == m_cbSceneStored)
                    {
                        clInstance.bState = m_cbIdle;
                        Vs_SetLedOff();
                    }
                    break;

                default:
                    if (bState == m_cbPressed)
                    {
                        clInstance.bState = m_cbPressedLong;
                        Action(clInstance, bInstance, enFunction, m_cbLong);
                    }
                    else if (bState == m_cbSceneWriting)
                    {
                        WriteNextSceneValue(clInstance);
                    }
                    else if (bState == m_cbSceneReading)
                    {
                        // The requested values have arrived: the scene is stored, and the LED
                        // shows it until the button is released.
                        Vs_ReadAllSceneObjectValues();
                        Vs_StoreSceneValues();
                        SetLedOn(0);
                        clInstance.bState = m_cbSceneStored;
                        if (!clInstance.boHeld)
                        {
                            Vs_SetLedOff();
                            clInstance.bState = m_cbIdle;
                        }
                    }
                    break;
            }
        }

        private void Action(Instance clInstance, byte bInstance, ButtonFunction enFunction, byte bPhase)
        {
            byte bValue;
            switch (enFunction)
            {
                // Short: on or off. Long: dim 100 % brighter or darker (4 bit: bit 3 = brighter,
                // step code 1); its end stops dimming (step code 0).
                case ButtonFunction.DimBrighter:
                case ButtonFunction.DimDarker:
                    bValue = (byte)(enFunction == ButtonFunction.DimBrighter ? 1 : 0);
                    if (bPhase == m_cbShort)
                    {
                        Write(0, bValue);
                    }
                    else
                    {
                        Write(1, (byte)(bValue << 3 | (bPhase == m_cbLong ? 1 : 0)));
                    }
                    break;

                // Short: step or stop. Long: move (0 = up, 1 = down).
                case ButtonFunction.ShutterUp:
                case ButtonFunction.ShutterDown:
                    bValue = (byte)(enFunction == ButtonFunction.ShutterDown ? 1 : 0);
                    if (bPhase != m_cbLongEnd)
                    {
                        Write((byte)(bPhase == m_cbShort ? 1 : 0), bValue);
                    }
                    break;

                // Short: move a shutter at rest, stop a moving one. Long: move while held.
                case ButtonFunction.ShutterFairUp:
                case ButtonFunction.ShutterFairDown:
                    bValue = (byte)(enFunction == ButtonFunction.ShutterFairDown ? 1 : 0);
                    clInstance.boMoving = bPhase == m_cbLong || (bPhase == m_cbShort && !clInstance.boMoving);
                    Write((byte)(clInstance.boMoving ? 0 : 1), bValue);
                    break;

                // Short: recall the scene number. Long: store it (bit 7), LED on until released.
                case ButtonFunction.SceneSpecial2:
                    Vs_bGetSceneNumber(out bValue);
                    if (bPhase == m_cbShort)
                    {
                        Write(0, bValue);
                    }
                    else if (bPhase == m_cbLong)
                    {
                        Write(0, (byte)(bValue | 0x80));
                        SetLedOn(0);
                    }
                    else
                    {
                        Vs_SetLedOff();
                    }
                    break;

                // Scene1..8. Short: write the stored values one by one. Long: LED flashing, request
                // the 8 bit values and store all values once they have arrived.
                default:
                    m_bSceneInstance = bInstance;
                    bValue = (byte)InteractionUnit.Events.E_SCENE_TERMINATED;
                    ushort wTicks = 0;
                    Vs_ButtonActionTimer(ref bValue, ref wTicks);
                    Vs_LoadSceneValues();
                    if (bPhase == m_cbShort)
                    {
                        clInstance.bState = m_cbSceneWriting;
                        WriteNextSceneValue(clInstance);
                    }
                    else
                    {
                        SetLedOn(2);
                        Vs_ResetSceneUpdateFlags();
                        do
                        {
                            Vs_bRequestNextSceneObjectValue(out bValue);
                        }
                        while (bValue != m_cbNoSceneValue);
                        clInstance.bState = m_cbSceneReading;
                        StartTimer(m_cwSceneReadTicks);
                    }
                    break;
            }
        }

        private void WriteNextSceneValue(Instance clInstance)
        {
            byte bIndex;
            Vs_bWriteNextSceneObjectValue(out bIndex);
            if (bIndex == m_cbNoSceneValue)
            {
                clInstance.bState = m_cbIdle;
            }
            else
            {
                StartTimer(m_wSceneDelay);
            }
        }

        private void Write(byte bObjectNumber, byte bValue)
        {
            Vs_WriteObjectValue(ref bObjectNumber, ref bValue);
        }

        private void SetLedOn(byte bFlashingMode)
        {
            byte bColor = 0;
            Vs_SetLedOn(ref bFlashingMode, ref bColor);
        }

        private void StartTimer(ushort wTicks)
        {
            byte bEvent = (byte)InteractionUnit.Events.E_ACTION_TIMER;
            Vs_ButtonActionTimer(ref bEvent, ref wTicks);
        }
    }
}
