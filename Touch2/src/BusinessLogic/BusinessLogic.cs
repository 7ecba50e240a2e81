/*
 * Connects the bus interface, the table manager, the state machine and the GUI controls of the
 * touch panel. The constructor subscribes to static GUI events and to program-wide singletons.
 * Controls and device functions register in three dictionaries, keyed by external object number,
 * internal object number and state machine instance. `Init` must run to add the device-level
 * objects and to start the optional clock sending. Object updates from the bus or the table
 * manager are posted to the start page's UI thread with `BeginInvoke` and dispatched by exact
 * runtime type. Button pushes and releases are turned into state machine events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Configuration;
using TableManagement;
using BcuInterfacing;
using ConversionCollection;

namespace BusinessLogic
{
    public class BusinessLogic
    {
        #region Private Classes & Events
        /// <summary>
        /// Marker stored in the dictionaries in place of a GUI control for device-level functions.
        /// Its `enObjectType` picks the branch in `OnObjectUpdateInvoke` and
        /// `OnInternalObjectUpdateInvoke`, and `GetKnxObjectNr` searches by it.
        /// </summary>
        private class EIBObject
        {
            #region Constructors & Destructors

            public EIBObject(ObjectType enObjectType)
            {
                this.enObjectType = enObjectType;
            }

            #endregion
            #region Enumerations
            /// <summary>
            /// `Init` registers the external objects in this same order and skips functions that
            /// are switched off. The numbers they get follow this sequence but are not these enum
            /// values.
            /// </summary>
            public enum ObjectType : int
            {
                Time = 0,
                Date,
                DisplayOff,
                Night,
                WakeUp,
                Presence,
                Language,
                NetworkStream,
                DoorOpener,
            }
            #endregion
            #region Fields
            /// <summary>
            /// Read by the switch statements in both update dispatchers and by `GetKnxObjectNr`; it
            /// is set only by the constructor.
            /// </summary>
            public ObjectType enObjectType;
            #endregion
        }

        /// <summary>
        /// Raised by the handlers that run on event threads (bus update, locking and scene
        /// indications) instead of rethrowing there. Each raise is null-checked, so with no
        /// subscriber those exceptions are dropped.
        /// </summary>
        public event ExceptionEventHandler OnBusinessLogicException;
        public delegate void ExceptionEventHandler(Exception clException);

        /// <summary>
        /// The `object[]` argument lists built for these delegates must match their parameter order
        /// and types exactly, or the invoke fails when it runs on the UI thread.
        /// </summary>
        private delegate void OnObjectUpdateInvokation(object clObject, byte bKNXObjectNr, byte[] abObjectValue);
        private delegate void OnInternalObjectUpdateInvokation(UInt16 wKNXObjectNr, byte[] abObjectValue);
        #endregion
        #region Constructors & Destructors
        /// <summary>
        /// Requires `GUI.Program.clBcuInterface`, `clStateMachine` and `clTableManager` to exist
        /// already. Most GUI events here are static, so each further `BusinessLogic` instance adds
        /// another set of handlers to them.
        /// </summary>
        public BusinessLogic()
        {
            GUI.Program.clBcuInterface.OnObjectUpdated += new BcuInterface.ObjectUpdatedEventHandler(clMSPInterface_OnObjectUpdate);
            GUI.Program.clStateMachine.OnLockingIndication +=new VisualStateInterface.StateMachine.LockingIndicationEventHandler(clStateMachine_OnLockingIndication);
            GUI.Program.clStateMachine.OnStoringSceneIndication += new VisualStateInterface.StateMachine.StoringSceneIndicationEventHandler(clStateMachine_OnStoringSceneIndication);

            GUI.GUIButton.PushedEvent += new GUI.GUIButton.PushedDelegate(GUIButton_PushedEvent);
            GUI.GUIButton.ReleasedEvent += new GUI.GUIButton.ReleasedDelegate(GUIButton_ReleasedEvent);
            GUI.GUIButton.AddStateMachineInstance += new GUI.GUIInteractionUnit.AddStateMachineInstanceDelegate(GUIInteractionUnit_AddStateMachineInstance);
            GUI.GUIButton.AddExternalObjectEvent += new GUI.GUIInteractionUnit.AddExternalObjectDelegate(GUIInteractionUnit_AddExternalObjectEvent);

            GUI.GUIInteractionUnit.AddExternalObjectEvent += new GUI.GUIInteractionUnit.AddExternalObjectDelegate(GUIInteractionUnit_AddExternalObjectEvent);

            GUI.GUIValueSetButton.CreateEvent += new GUI.GUIValueSetButton.CreateDelegate(GUIValueSetButton_CreateEvent);
            GUI.GUISwitchControlButton.CreateEvent += new GUI.GUISwitchControlButton.CreateDelegate(GUISwitchControlButton_CreateEvent);
            GUI.GUIThermostatControlButton.CreateEvent += new GUI.GUIThermostatControlButton.CreateDelegate(GUIThermostatControlButton_CreateEvent);

            GUI.GUIValueView.PushedEvent += new GUI.GUIValueView.PushedDelegate(GUIValueView_PushedEvent);
            GUI.GUIValueState.PushedEvent += new GUI.GUIValueState.PushedDelegate(GUIValueState_PushedEvent);
            GUI.GUIBoolState.PushedEvent += new GUI.GUIBoolState.PushedDelegate(GUIBoolState_PushedEvent);

            // Thermostat buttons register their external objects through their own handler, which
            // ends in the same `AddExternalObject` call.
            GUI.GUIThermostatControlButton.AddExternalObjectEvent += new GUI.GUIInteractionUnit.AddExternalObjectDelegate(GUIThermostatControlButton_AddExternalObjectEvent);

            // All three lockable control types share one handler. That handler puts them into the
            // internal dictionary so `OnInternalObjectUpdateInvoke` can later call their
            // `SetLock`.
            GUI.GUIValueSetButton.AddInternalObjectEvent += new GUI.GUIInteractionUnit.AddInternalObjectDelegate(GUIButton_AddInternalObjectEvent);
            GUI.GUISwitchControlButton.AddInternalObjectEvent += new GUI.GUIInteractionUnit.AddInternalObjectDelegate(GUIButton_AddInternalObjectEvent);
            GUI.GUIThermostatControlButton.AddInternalObjectEvent += new GUI.GUIInteractionUnit.AddInternalObjectDelegate(GUIButton_AddInternalObjectEvent);

            // The table manager is the only source of internal object updates handled here.
            GUI.Program.clTableManager.OnObjectUpdated += new TableManager.ObjectUpdateEventHandler(clTableManager_OnObjectUpdated);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Forwards to `AddExternalObject`, where the first object registered for a number wins and
        /// later ones are ignored.
        /// </summary>
        private void GUIThermostatControlButton_AddExternalObjectEvent(int wObjectNr, object clObject)
        {
            AddExternalObject(wObjectNr, clObject);
        }

        /// <summary>
        /// The created `ThermostatControl` is not stored in this class; only its construction with
        /// the button happens here.
        /// </summary>
        private void GUIThermostatControlButton_CreateEvent(GUI.GUIThermostatControlButton clGUIThermostatControlButton)
        {
            ThermostatControl clThermostatControl = new ThermostatControl(clGUIThermostatControlButton);
        }

        private void GUISwitchControlButton_CreateEvent(GUI.GUISwitchControlButton clGUISwitchControlButton)
        {
            SwitchControl clSwitchControl = new SwitchControl(clGUISwitchControlButton);
        }


        /// <summary>
        /// Timer callback, run on a thread-pool thread, that sends the current local time and date
        /// when the panel is the clock master. The time goes to `wObjectReferenceExternal` and the
        /// date to the next number. The `(byte)` casts keep only the low eight bits, so a reference
        /// of 255 would send the date to object 0. The re-arm comes last, after both writes.
        /// </summary>
        private void SendDateTime(object clState)
        {
            DateTime stNow = DateTime.Now;

            byte[] abKNXTime = ConversionCollection.TypeConversion.abDateTimeToDPT10(stNow);
            byte[] abKNXDate = ConversionCollection.TypeConversion.abDateTimeToDPT11(stNow);

            // Reverses the three DPT10 bytes: output[0] = input[2], output[1] = input[1],
            // output[2] = input[0]. `SetTime` applies the same reversal to received values, so the
            // two stay inverse to each other.
            byte[] aStructKNXTime = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                aStructKNXTime[i] = abKNXTime[2 - i];
            }

            GUI.Program.clBcuInterface.WriteObjectValue((byte)GUI.GUI.clGeneralSettings.wObjectReferenceExternal, aStructKNXTime);
            GUI.Program.clBcuInterface.WriteObjectValue((byte)(GUI.GUI.clGeneralSettings.wObjectReferenceExternal + 1), abKNXDate);

            // The timer was created with an infinite period, so it fires once per arm. Each run
            // schedules the next one after the interval chosen in `Init`, for example 60000 ms for
            // `PerMinute`.
            m_clMasterClockSendTimer.Change(m_dwMasterClockSendIntervall, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Registers a lockable control under an internal object number. The first registration for
        /// a number wins, and later ones for the same number are silently ignored. Any failure is
        /// wrapped in `BusinessLogicException` and thrown back to the code that raised the static
        /// GUI event.
        /// </summary>
        private void GUIButton_AddInternalObjectEvent(int wObjectNr, object clObject)
        {
            try
            {
                object clExistingObject;
                bool boNewKey = !m_clObjectByInternalEIBObject.TryGetValue(wObjectNr, out clExistingObject);
                if (boNewKey)
                {
                    m_clObjectByInternalEIBObject.Add(wObjectNr, clObject);
                }
            }
            catch (ArgumentException e)
            {
                throw new BusinessLogicException("The key 0x" + wObjectNr.ToString("X4") + " does already exist in them internal object list", e);
            }
            catch (Exception e)
            {
                throw new BusinessLogicException("Exception in BusinessLogic.AddInternalObject !", e);
            }
        }

        /// <summary>
        /// The button's `Tag` must be a `BoolState`; any other type makes the cast throw. When
        /// touch update is enabled, it beeps and asks the bus interface to read the object. The
        /// control itself is not changed here.
        /// </summary>
        private void GUIBoolState_PushedEvent(GUI.GUIBoolState clGUIBoolState, MouseEventArgs clMouseEventArgs)
        {
            BoolState clBoolState = (BoolState) clGUIBoolState.Tag;

            if(clBoolState.boTouchUpdate)
            {
                GUI.GUI.Beep();

                // The cast keeps the low eight bits of the configured reference, since bus object
                // numbers are bytes here.
                Byte bKNXObjectNr = (Byte) clBoolState.wObjectReferenceExternal;
                GUI.Program.clBcuInterface.ReadObjectValue(bKNXObjectNr);
            }
        }
        
        /// <summary>
        /// Same as the bool-state handler, but the `Tag` must be a `ValueState`.
        /// </summary>
        private void GUIValueState_PushedEvent(GUI.GUIValueState clGUIValueState, MouseEventArgs clMouseEventArgs)
        {
            ValueState clValueState = (ValueState) clGUIValueState.Tag;

            if(clValueState.boTouchUpdate)
            {
                GUI.GUI.Beep();
                
                byte bKNXObjectNr = (byte)clValueState.wObjectReferenceExternal;
                
                GUI.Program.clBcuInterface.ReadObjectValue(bKNXObjectNr);
            }
        }


        /// <summary>
        /// Runs on the start page's UI thread, posted by `clTableManager_OnObjectUpdated`. Numbers
        /// not in the internal dictionary are ignored. Types are matched with `==` on `GetType`, so
        /// subclasses of the listed controls fall through without being handled. An empty value
        /// array throws `IndexOutOfRangeException`, which is wrapped like every other error.
        /// </summary>
        private void OnInternalObjectUpdateInvoke(UInt16 wObjectNumber, byte[] abObjectValue)
        {
            try
            {
                object clObject;
                bool boIsValidKey = m_clObjectByInternalEIBObject.TryGetValue(wObjectNumber, out clObject);
                if (boIsValidKey)
                {
                    Type clType = clObject.GetType();

                    if (clType == typeof(GUI.GUIValueSetButton))
                    {
                        GUI.GUIValueSetButton _GUIValueSetButton = (GUI.GUIValueSetButton)clObject;
                        // Controls lock on any non-zero first byte. A value of 2 therefore locks a
                        // button, while the `EIBObject` branches below treat only exactly 1 as
                        // locked.
                        _GUIValueSetButton.SetLock(abObjectValue[0] > 0);

                    }
                    else if (clType == typeof(GUI.GUISwitchControlButton))
                    {
                        GUI.GUISwitchControlButton _GUISwitchControlButton = (GUI.GUISwitchControlButton)clObject;
                        _GUISwitchControlButton.SetLock(abObjectValue[0] > 0);
                    }
                    else if (clType == typeof(GUI.GUIThermostatControlButton))
                    {
                        GUI.GUIThermostatControlButton _GUIThermostatControlButton = (GUI.GUIThermostatControlButton)clObject;
                        _GUIThermostatControlButton.SetLock(abObjectValue[0] > 0);
                    }
                    else if (clType == typeof(BusinessLogic.EIBObject))
                    {
                        // These three lock flags are read later by `WakeUp`, `SetPresence` and
                        // `ActivateNetworkStream` to suppress their actions.
                        EIBObject clEIBObject = (EIBObject)clObject;

                        switch (clEIBObject.enObjectType)
                        {
                            case EIBObject.ObjectType.WakeUp:
                                m_boWakeUpLock = (abObjectValue[0] == 1) ? true : false;
                                break;

                            case EIBObject.ObjectType.Presence:
                                m_boPresenceLock = (abObjectValue[0] == 1) ? true : false;
                                break;

                            case EIBObject.ObjectType.NetworkStream:
                                m_boNetworkStreamLock = (abObjectValue[0] == 1) ? true : false;
                                break;

                            default:
                                // `Init` registers only `WakeUp`, `Presence` and `NetworkStream`
                                // as internal `EIBObject`s, so other types reach this branch only
                                // if registered elsewhere.
                                throw new BusinessLogicException("EIBObject type " + clEIBObject.enObjectType.ToString() + " is unknown as internal object in the business logic");

                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BusinessLogicException("Unexcpected Exception in OnInternalObjectUpdateInvoke!", e);
            }

        }

        /// <summary>
        /// Drops every update while the start page is still the startup window. Otherwise it posts
        /// the work with `BeginInvoke`, so this handler returns without waiting for the UI thread.
        /// </summary>
        void clTableManager_OnObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
        {
            if (GUI.Program.clStartPage != GUI.Program.clStartUpWindow)
            {
                OnInternalObjectUpdateInvokation _OnInternalObjectUpdateInvokation = new OnInternalObjectUpdateInvokation(OnInternalObjectUpdateInvoke);
                object[] args = new object[2];
                args[0] = wObjectNumber;
                args[1] = abObjectValue;
                GUI.Program.clStartPage.BeginInvoke(_OnInternalObjectUpdateInvokation, args);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the device-level object map. External numbers 0 and 1 are always `Time` and
        /// `Date`; each enabled optional function takes the next number. For example, with
        /// display-off disabled and night reduction and wake-up enabled, `Night` gets 2 and
        /// `WakeUp` gets 3. `Add` throws `ArgumentException` on a duplicate key, so a second call,
        /// or a control already registered at one of these numbers, makes `Init` throw.
        /// </summary>
        public void Init()
        {
            m_clObjectByExternalEIBObject.Add(0, new EIBObject(EIBObject.ObjectType.Time));
            m_clObjectByExternalEIBObject.Add(1, new EIBObject(EIBObject.ObjectType.Date));
            byte bActualKNXObjectIndex = 2;
            if (GUI.GUI.clGeneralSettings.enDisplayStandByOff != DisplayStandByOff.None)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.DisplayOff));
                bActualKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.enNightReduction != NightReduction.None)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.Night));
                bActualKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.boWakeUp)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.WakeUp));
                bActualKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.enPresence != Presence.None)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.Presence));
                bActualKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.boLanguageRuntimeChangeable)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.Language));
                bActualKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.enNetworkStream != NetworkStream.None)
            {
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.NetworkStream));
                bActualKNXObjectIndex++;
            }
            if(GUI.GUI.clGeneralSettings.boDoorOpenerActive==true)
            {
                // `DoorOpener` is the last optional entry, so the counter is not advanced after
                // it.
                m_clObjectByExternalEIBObject.Add(bActualKNXObjectIndex, new EIBObject(EIBObject.ObjectType.DoorOpener));
            }

            // Internal numbers start at the configured `wObjectReferenceInternal`. Only functions
            // that are both enabled and lockable get one. For example, with a reference of 100, a
            // lockable wake-up, no presence and a lockable network stream, `WakeUp` gets 100 and
            // `NetworkStream` gets 101.
            UInt16 wActualInternalKNXObjectIndex = GUI.GUI.clGeneralSettings.wObjectReferenceInternal;
            if (GUI.GUI.clGeneralSettings.boWakeUp == true && GUI.GUI.clGeneralSettings.boWakeUpLockable==true)
            {
                m_clObjectByInternalEIBObject.Add(wActualInternalKNXObjectIndex, new EIBObject(EIBObject.ObjectType.WakeUp));
                wActualInternalKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.enPresence != Presence.None && GUI.GUI.clGeneralSettings.boPresenceLockable==true)
            {
                m_clObjectByInternalEIBObject.Add(wActualInternalKNXObjectIndex, new EIBObject(EIBObject.ObjectType.Presence));
                wActualInternalKNXObjectIndex++;
            }
            if (GUI.GUI.clGeneralSettings.enNetworkStream != NetworkStream.None && GUI.GUI.clGeneralSettings.boNetworkStreamLockable==true)
            {
                m_clObjectByInternalEIBObject.Add(wActualInternalKNXObjectIndex, new EIBObject(EIBObject.ObjectType.NetworkStream));
            }
            
            
            
            // Intervals are in milliseconds: 60000 is one minute, 3600000 one hour and 86400000
            // one day. Any other setting throws before a timer is created.
            if(GUI.GUI.clGeneralSettings.boKNXTimeMaster==true)
            {
                switch(GUI.GUI.clGeneralSettings.enTimeDateAutoSend)
                {
                    case TimeDateAutoSend.PerMinute:
                        m_dwMasterClockSendIntervall = 60000;
                        break;

                    case TimeDateAutoSend.PerHour:
                        m_dwMasterClockSendIntervall = 3600000;
                        break;

                    case TimeDateAutoSend.PerDay: 
                        m_dwMasterClockSendIntervall = 86400000;
                        break;
                    
                    default:
                        throw new BusinessLogicException("Invalid KNX Master timer auto send intervall: " + GUI.GUI.clGeneralSettings.enTimeDateAutoSend.ToString() );
                }

                

                // First send after 5000 ms, then one-shot, because `SendDateTime` re-arms the
                // timer itself. Holding the timer in a field keeps it reachable while the object
                // lives.
                m_clMasterClockSendTimer = new System.Threading.Timer(SendDateTime, null, 5000, System.Threading.Timeout.Infinite);
            }

        }

        /// <summary>
        /// Writes 1 to the wake-up object. It does nothing when wake-up is not configured
        /// (`GetKnxObjectNr` returns -1) or when the internal lock object last set the lock.
        /// </summary>
        public void WakeUp()
        {        
            byte[] aValue = new byte[1];
            aValue[0] = 1;
            int iKnxObjectNr = GetKnxObjectNr(EIBObject.ObjectType.WakeUp);
            if(iKnxObjectNr > -1)
            {
                if(m_boWakeUpLock == false)
                {
                    GUI.Program.clBcuInterface.WriteObjectValue((Byte)iKnxObjectNr, aValue);
                }
            }
        }

        /// <summary>
        /// Handles a scene-store indication from the state machine and posts `SetSceneState` to the
        /// button's UI thread. An instance with no registered object is logged as an error. A
        /// non-`GUIButton` object throws, but the catch below turns that into
        /// `OnBusinessLogicException` rather than rethrowing.
        /// </summary>
        private void clStateMachine_OnStoringSceneIndication(byte bInstance, VisualStateInterface.SceneInformation enSceneInformation)
        {
            try
            {
                object clObject;
                bool boInstanceExists = m_clObjectByStateMachineInstance.TryGetValue(bInstance, out clObject);
                if (boInstanceExists)
                {
                    Type clType = clObject.GetType();
                    if (clType == typeof(GUI.GUIButton))
                    {
                        GUI.GUIButton clGUIButton = (GUI.GUIButton)clObject;
                        GUI.SetSceneStateInvokation SetSceneState = new GUI.SetSceneStateInvokation(clGUIButton.SetSceneState);
                        clGUIButton.BeginInvoke(SetSceneState, enSceneInformation);
                    }
                    else
                    {
                        throw new BusinessLogicException("Unexpected Exception in clStateMachine_OnStoringSceneIndication: The object type " +
                            clObject.GetType().ToString() + " is unknown in the business logic !");
                    }
                }
                else
                {
                    GUI.Program.clLogFile.WriteLine("BusinessLogic.clStateMachine_OnStoringSceneIndication: No Button found for the state machine instance nr. " + bInstance.ToString() , FileHandling.Logging.LogCategory.Error);
                }

            }
            catch (Exception e)
            {
                if (OnBusinessLogicException != null)
                {
                    OnBusinessLogicException(e);
                }
            }
        }

    
        /// <summary>
        /// Unlike the other touch handlers, this one checks the `Tag` type first. A view whose
        /// `Tag` is not exactly `ValueView` is ignored instead of throwing.
        /// </summary>
        private void GUIValueView_PushedEvent(GUI.GUIValueView clGUIValueView, MouseEventArgs clMouseEventArgs)
        {
            if(clGUIValueView.Tag.GetType() == typeof(ValueView))
            {
                ValueView clValueView = (ValueView)clGUIValueView.Tag;
                
                if(clValueView.boTouchUpdate)
                {
                    GUI.GUI.Beep();
                    
                    Byte bKNXObjectNr = (Byte)clValueView.wObjectReferenceExternal;
                    
                    GUI.Program.clBcuInterface.ReadObjectValue(bKNXObjectNr);
                }
            }
        }

        /// <summary>
        /// `LockingState.Lock` is passed as true and every other state as false. Unlike the scene
        /// handler, an unknown instance is ignored without logging.
        /// </summary>
        private void clStateMachine_OnLockingIndication(byte bInstance, Locking.LockingState enLockingState)
        {
            try
            {
                object clObject;
                bool boInstanceExists = m_clObjectByStateMachineInstance.TryGetValue(bInstance, out clObject);
                if (boInstanceExists)
                {
                    Type clType = clObject.GetType();

                    if (clType == typeof(GUI.GUIButton))
                    {
                        GUI.GUIButton clGUIButton = (GUI.GUIButton)clObject;
                        GUI.SetLockInvokation SetLock = new GUI.SetLockInvokation(clGUIButton.SetLock);
                        clGUIButton.BeginInvoke(SetLock, enLockingState == Locking.LockingState.Lock);
                    }
                    else
                    {
                        throw new BusinessLogicException("The object type " + clObject.GetType().ToString() + " is unknown in the business logic !");
                    }
                }


            }
            catch (Exception e)
            {
                if (OnBusinessLogicException != null)
                {
                    OnBusinessLogicException(e);
                }
            }
        }

        /// <summary>
        /// The created `ValueSet` is not stored in this class.
        /// </summary>
        private void GUIValueSetButton_CreateEvent(GUI.GUIValueSetButton clGUIValueSetButton)
        {
            ValueSet clValueSet = new ValueSet(clGUIValueSetButton);
        }

        private void GUIInteractionUnit_AddExternalObjectEvent(int wObjectNr, object clObject)
        {
            AddExternalObject(wObjectNr, clObject);
        }

        /// <summary>
        /// Buttons whose function is `None`, `LanguageSwitch`, `CallDoorOpener` or
        /// `CancelDoorOpener` never reach the state machine. All others send a `Released` event to
        /// the instance chosen by `wGetStateMachineInstance`. The `Tag` must be a `TButton`.
        /// </summary>
        private void GUIButton_ReleasedEvent(GUI.GUIButton clGUIButton, MouseEventArgs clMouseEventArgs)
        {
            TButton clTButton = (TButton)clGUIButton.Tag;
            
            if (clTButton.enFunction != ButtonFunction.None &&
                clTButton.enFunction != ButtonFunction.LanguageSwitch &&
                clTButton.enFunction != ButtonFunction.CallDoorOpener &&
                clTButton.enFunction != ButtonFunction.CancelDoorOpener)
            {
                // The instance number is cast to byte for the state machine event, keeping its low
                // eight bits.
                VisualStateInterface.StateMachineEventInteractionUnit clEvent = new VisualStateInterface.StateMachineEventInteractionUnit((byte) wGetStateMachineInstance(clGUIButton, clMouseEventArgs),
                    VisualStateInterface.Definitions.InteractionUnit.Events.Released);

                AddEvent(clEvent);
            }
        }

        /// <summary>
        /// Forwards to `AddStateMachineInstance`, where the first object registered for an instance
        /// wins.
        /// </summary>
        private void GUIInteractionUnit_AddStateMachineInstance(int sdwStateMachineInstance, object clObject)
        {
            AddStateMachineInstance(sdwStateMachineInstance, clObject);
        }


        /// <summary>
        /// Mirror of the release handler that sends a `Pushed` event under the same function
        /// filter. A press and its release normally resolve to the same instance, because both use
        /// the touch position.
        /// </summary>
        private void GUIButton_PushedEvent(GUI.GUIButton clGUIButton, MouseEventArgs clMouseEventArgs)
        {
            TButton clTButton = (TButton)clGUIButton.Tag;
            
            if( clTButton.enFunction != ButtonFunction.None && 
                clTButton.enFunction != ButtonFunction.LanguageSwitch &&
                clTButton.enFunction != ButtonFunction.CallDoorOpener &&
                clTButton.enFunction != ButtonFunction.CancelDoorOpener)
            {
                VisualStateInterface.StateMachineEventInteractionUnit clEvent = new VisualStateInterface.StateMachineEventInteractionUnit((byte) wGetStateMachineInstance(clGUIButton, clMouseEventArgs),
                VisualStateInterface.Definitions.InteractionUnit.Events.Pushed);
                
                AddEvent(clEvent);
            }
        
        }
        
        /// <summary>
        /// Picks the state machine instance for a touch. An `UpDown` button owns two instances: the
        /// left half of its width uses the base instance, the right half uses base + 1. With a
        /// width of 101, `Width/2` is 50 by integer division, so X = 49 uses the base and X = 50
        /// uses base + 1. Any other interaction unit uses its own `wStateMachineInstance`. The
        /// `Tag` must be an `InteractionUnit`.
        /// </summary>
        private int wGetStateMachineInstance(GUI.GUIInteractionUnit clGUIInteractionUnit, MouseEventArgs e)
        {
            int wStateMachineInstance;
            InteractionUnit clInteractionUnit = (InteractionUnit)clGUIInteractionUnit.Tag;
            
            if (clInteractionUnit.GetType() == typeof(TButton))
            {
                TButton clTButton = (TButton)(Object)clInteractionUnit;

                GUI.GUIButton clGUIButton = (GUI.GUIButton)(Object)clGUIInteractionUnit;
                
                if (clTButton.enControlPhilosophy == ButtonControlPhilosophy.UpDown)
                {    
                    if (e.X < (clGUIButton.Width/ 2))
                    {
                        wStateMachineInstance = clTButton.wStateMachineInstance;
                    }
                    else
                    {
                        wStateMachineInstance = clTButton.wStateMachineInstance + 1;
                    }
                } 
                else
                {
                    wStateMachineInstance = clTButton.wStateMachineInstance;
                }
            }
            else
            {
                wStateMachineInstance =clInteractionUnit.wStateMachineInstance;
            }
            
            return wStateMachineInstance;
        }

        /// <summary>
        /// Single point where state machine events leave this class.
        /// </summary>
        private void AddEvent(VisualStateInterface.StateMachineEventInteractionUnit clEvent)
        {
            GUI.Program.clStateMachine.AddEvent(clEvent);
        }

        /// <summary>
        /// Runs on the start page's UI thread, posted by `clMSPInterface_OnObjectUpdate`. It
        /// dispatches by exact runtime type. A bool state is true only for a first byte of exactly
        /// 1. A value state gets only the first byte, while value views and multi-state controls
        /// get the whole array. Every error is rethrown wrapped as `BusinessLogicException`.
        /// </summary>
        private void OnObjectUpdateInvoke(object clObject, byte bKNXObjectNr, byte[] abObjectValue)
        {
            try
            {
                Type clType = clObject.GetType();
                if (clType == typeof(GUI.GUIButton))
                {
                    GUI.GUIButton clToggleButton = (GUI.GUIButton)clObject;
                    clToggleButton.OnButtonObjectUpdate(bKNXObjectNr, abObjectValue);
                }
                else if (clType == typeof(GUI.GUIBoolState))
                {
                    GUI.GUIBoolState clStateView = (GUI.GUIBoolState)clObject;
                    clStateView.SetState(abObjectValue[0] == 1);
                }
                else if (clType == typeof(GUI.GUIValueState))
                {
                    GUI.GUIValueState clValueState = (GUI.GUIValueState)clObject;
                    clValueState.SetValueKNX(abObjectValue[0]);
                }
                else if (clType == typeof(GUI.GUIValueView))
                {
                    GUI.GUIValueView clValueView = (GUI.GUIValueView)clObject;
                    clValueView.SetValue(abObjectValue);
                }
                else if (clType == typeof(GUI.GUIValueSetButton))
                {
                    GUI.GUIValueSetButton clValueSetButton = (GUI.GUIValueSetButton)clObject;
                    clValueSetButton.clGUIValueView.SetValue(abObjectValue);
                }
                else if (clType == typeof(GUI.GUIMultiState))
                {
                    GUI.GUIMultiState clMultiState = (GUI.GUIMultiState)clObject;
                    clMultiState.SetState(bKNXObjectNr, abObjectValue);
                }
                else if (clObject.GetType() == typeof(EIBObject))
                {
                    EIBObject clEIBObject = (EIBObject)clObject;
                    switch (clEIBObject.enObjectType)
                    {
                        case EIBObject.ObjectType.Time:
                            SetTime(abObjectValue);
                            break;

                        case EIBObject.ObjectType.Date:
                            SetDate(abObjectValue);
                            break;

                        case EIBObject.ObjectType.DisplayOff:
                            SetDisplayOff(abObjectValue);
                            break;

                        case EIBObject.ObjectType.Night:
                            SetDisplayBrightness(abObjectValue);
                            break;

                        case EIBObject.ObjectType.Presence:
                            SetPresence(abObjectValue);
                            break;

                        case EIBObject.ObjectType.Language:
                            SetLanguage(abObjectValue);
                            break;

                        case EIBObject.ObjectType.NetworkStream:
                            ActivateNetworkStream(abObjectValue);
                            break;

                        // Wake-up and door opener objects are only written by this panel, so
                        // incoming values for them are ignored.
                        case EIBObject.ObjectType.WakeUp:
                        case EIBObject.ObjectType.DoorOpener:
                            break;

                        default:
                            throw new BusinessLogicException("EIBObject type " + clEIBObject.enObjectType.ToString() + " is unknown in the business logic");
                    }
                }
                else
                {
                    throw new BusinessLogicException("The object type " + clObject.GetType().ToString() + " is unknown in the business logic !");
                }
            }
            catch (Exception e)
            {
                throw new BusinessLogicException("Unexcpected Exception in OnObjectUpdateInvoke!", e);
            }
        }

        #region Methods for the EIB Object Update Call-backs

        /// <summary>
        /// Creates the stream navigation window on first use, on the UI thread this runs on. It
        /// opens the stream only when the network stream lock is off and the value matches the
        /// configured edge: `OneZero` reacts to 0 and `ZeroOne` to 1. An open standby form is told
        /// to quit before the stream `Show` is queued with the configured URL and timeout.
        /// </summary>
        private void ActivateNetworkStream(byte[] abObjectValue)
        {
            if (GUI.Program.clStreamNavigation == null)
            {
                GUI.Program.clStreamNavigation = new GUI.StreamNavigation();
            }

            NetworkStream enNetworkStreamFunction = GUI.GUI.clGeneralSettings.enNetworkStream;
            switch (enNetworkStreamFunction)
            {
                case NetworkStream.OneZero:
                    if ((m_boNetworkStreamLock == false) && (abObjectValue[0] == 0))
                    {
                        if (GUI.Program.clFrmStandBy != null)
                        {
                            GUI.Program.clFrmStandBy.BeginInvoke(new GUI.FrmStandBy.QuitDelegate(GUI.Program.clFrmStandBy.Quit));
                        }

                        GUI.Program.clStreamNavigation.BeginInvoke(new GUI.StreamNavigation.ShowDelegate(GUI.Program.clStreamNavigation.Show), GUI.GUI.clGeneralSettings.strNetworkStreamURL, GUI.GUI.clGeneralSettings.enTimeoutNetworkStream);
                    }
                    break;

                case NetworkStream.ZeroOne:
                    if ((m_boNetworkStreamLock == false) && (abObjectValue[0] == 1))
                    {
                        if (GUI.Program.clFrmStandBy != null)
                        {
                            GUI.Program.clFrmStandBy.BeginInvoke(new GUI.FrmStandBy.QuitDelegate(GUI.Program.clFrmStandBy.Quit));
                        }

                        GUI.Program.clStreamNavigation.BeginInvoke(new GUI.StreamNavigation.ShowDelegate(GUI.Program.clStreamNavigation.Show), GUI.GUI.clGeneralSettings.strNetworkStreamURL, GUI.GUI.clGeneralSettings.enTimeoutNetworkStream);
                    }
                    break;

                case NetworkStream.None:
                    break;

                default:
                    throw new BusinessLogicException("Unknown value " + GUI.GUI.clGeneralSettings.enNetworkStream.ToString() + " in ActivateNetworkStream!");

            }
        }

        /// <summary>
        /// Chooses the night brightness when the value matches the configured polarity, and the
        /// active brightness otherwise. For example, with `OneZero`, a value of 1 gives night
        /// brightness and 0 gives active brightness. The result is always stored in
        /// `GUI.GUI.bDisplayBrightness`, but it is applied to the hardware only while no standby
        /// form exists.
        /// </summary>
        private void SetDisplayBrightness(byte[] abObjectValue)
        {
            byte bDisplayBrightness;
            if ((GUI.GUI.clGeneralSettings.enNightReduction == NightReduction.OneZero && abObjectValue[0] == 1) ||
                (GUI.GUI.clGeneralSettings.enNightReduction == NightReduction.ZeroOne && abObjectValue[0] == 0))
            {
                bDisplayBrightness = GUI.GUI.clGeneralSettings.bBrightnessNightReduction;
            }
            else
            {
                bDisplayBrightness = GUI.GUI.clGeneralSettings.bBrightnessActive;
            }

            GUI.GUI.bDisplayBrightness = bDisplayBrightness;

            if (GUI.Program.clFrmStandBy == null)
            {
                DeviceSettings.DisplayBrightness.SetBrightness(GUI.GUI.bDisplayBrightness);
            }
        }

        /// <summary>
        /// Only records whether the display should turn off in standby; the display is not switched
        /// here. Any non-zero value counts as on. For example, with `ZeroOne`, a value of 0 sets
        /// the flag to true and a value of 1 sets it to false.
        /// </summary>
        private void SetDisplayOff(byte[] abObjectValue)
        {
            bool boDisplayOff = (abObjectValue[0] > 0) ? true : false;
            bool boSwitchDisplayOffInStandBy = ((boDisplayOff == true) && (GUI.GUI.clGeneralSettings.enDisplayStandByOff == DisplayStandByOff.OneZero)) ||
                                                ((boDisplayOff == false) && (GUI.GUI.clGeneralSettings.enDisplayStandByOff == DisplayStandByOff.ZeroOne)) ? true : false;
            GUI.Program.boSwitchDisplayOffInStandBy = boSwitchDisplayOffInStandBy;
        }

   
        /// <summary>
        /// Bus update handler. Numbers not in the external dictionary are ignored, and so are all
        /// updates while the startup window is still the start page. Matching updates are posted to
        /// the UI thread. Exceptions from the lookup or the post go to `OnBusinessLogicException`
        /// rather than to the bus interface.
        /// </summary>
        private void clMSPInterface_OnObjectUpdate(byte bObjectNumber, byte[] abObjectValue)
        {
            try
            {
                object clObject;
                bool boIsValidKey = m_clObjectByExternalEIBObject.TryGetValue(bObjectNumber, out clObject);
                
                bool boStartPageIsValid = GUI.Program.clStartPage != GUI.Program.clStartUpWindow;

                if(boIsValidKey == true && boStartPageIsValid == true)
                {
                    OnObjectUpdateInvokation clOnObjectUpdateInvokation = new OnObjectUpdateInvokation(this.OnObjectUpdateInvoke);
                    object[] args = new object[3];
                    args[0] = clObject;
                    args[1] = bObjectNumber;
                    args[2] = abObjectValue;
                    GUI.Program.clStartPage.BeginInvoke(clOnObjectUpdateInvokation, args);
                }
            }
            catch (Exception e)
            {
                if (OnBusinessLogicException != null)
                {
                    OnBusinessLogicException(e);
                }
            }
        }

        /// <summary>
        /// Only the first byte is used as the language ID, and an unchanged ID does nothing. A
        /// known language is stored, written to the configuration and announced. The extra
        /// arguments 10 and `DialogResult.OK` are passed to the message box, and then
        /// `WatchdogForce(false)` is called. An ID with no language name only shows the not-changed
        /// text.
        /// </summary>
        private void SetLanguage(byte[] abObjectValue)
        {
            byte bLanguageID = abObjectValue[0];

            if (bLanguageID != GUI.GUI.clGeneralSettings.wLanguageID)
            {
                string strLanguage = GUI.Program.clConfiguration.strGetLanguageName((UInt16)bLanguageID);

                if (strLanguage != null)
                {
                    GUI.GUI.clGeneralSettings.wLanguageID = bLanguageID;
                    
                    GUI.Program.clConfiguration.Write();

                    GUI.Touch2MessageBox.Show(GUI.GUI.clGeneralSettings.strTextLanguageChanged + " " + strLanguage + ":", MessageBoxButtons.OK, 10, DialogResult.OK);

                    GUI.Program.WatchdogForce(false);
                }
                else                
                {
                    GUI.Touch2MessageBox.Show(GUI.GUI.clGeneralSettings.strTextLanguageNotChanged, MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Acts only while the standby form exists. It closes the form when the presence lock is
        /// off and the value matches the configured edge: `OneZero` reacts to 0 and `ZeroOne` to 1.
        /// </summary>
        private void SetPresence(byte[] abObjectValue)
        {
            if (GUI.Program.clFrmStandBy != null)
            {
                switch (GUI.GUI.clGeneralSettings.enPresence)
                {
                    case Presence.OneZero:
                        if ((m_boPresenceLock == false) && (abObjectValue[0] == 0))
                        {
                            GUI.Program.clFrmStandBy.BeginInvoke(new GUI.FrmStandBy.QuitDelegate(GUI.Program.clFrmStandBy.Quit));
                        }
                        break;

                    case Presence.ZeroOne:
                        if ((m_boPresenceLock == false) && (abObjectValue[0] == 1))
                        {
                            GUI.Program.clFrmStandBy.BeginInvoke(new GUI.FrmStandBy.QuitDelegate(GUI.Program.clFrmStandBy.Quit));
                        }
                        break;

                    case Presence.None:
                        break;

                    default:
                        throw new BusinessLogicException("Unknown value " + GUI.GUI.clGeneralSettings.enPresence.ToString() + " in SetPresence!");
                }
            }
        }


        /// <summary>
        /// Takes year, month and day from the DPT11 value and keeps the current hour, minute and
        /// second, dropping milliseconds. The second argument of 5 is passed unchanged. Conversion
        /// errors are shown, logged and swallowed. Other exceptions reach the catch in
        /// `OnObjectUpdateInvoke`.
        /// </summary>
        private void SetDate(byte[] abObjectValue)
        {
            try
            {
                DateTime stDateTemp = ConversionCollection.TypeConversion.stDPT11ToDateTime(abObjectValue);
                DateTime stDateTime = DateTime.Now;
                stDateTime = new DateTime(stDateTemp.Year, stDateTemp.Month, stDateTemp.Day, stDateTime.Hour, stDateTime.Minute, stDateTime.Second);

                DeviceSettings.SystemTime.sdwSetSystemDateTime(stDateTime, 5);
            }
            catch (ConversionCollection.Exceptions.ConversionCollectionException e)
            {
                BusinessLogicException clException = new BusinessLogicException("Failed to set the date! Desired value: 0x" + abObjectValue[0].ToString("X2") + " 0x" + abObjectValue[1].ToString("X2") + " 0x" + abObjectValue[2].ToString("X2") + ".", e);
                GUI.Touch2MessageBox.Show(clException.Message, MessageBoxButtons.OK);
                GUI.Program.LogException(clException);
            }
        }

        /// <summary>
        /// Reverses the received bytes the same way `SendDateTime` does before converting as DPT10.
        /// It keeps today's date and sets only hour, minute and second. Error handling matches
        /// `SetDate`.
        /// </summary>
        private void SetTime(byte[] abObjectValue)
        {
            try
            {
                byte[] abStructTime = new byte[3];
                for (int i = 0; i < 3; i++)
                {
                    abStructTime[i] = abObjectValue[2 - i];
                }

                DateTime stDateTemp = ConversionCollection.TypeConversion.stDPT10ToDateTime(abStructTime);
                DateTime stDateTime = DateTime.Now;
                stDateTime = new DateTime(stDateTime.Year, stDateTime.Month, stDateTime.Day, stDateTemp.Hour, stDateTemp.Minute, stDateTemp.Second);

                DeviceSettings.SystemTime.sdwSetSystemDateTime(stDateTime, 5);
            }
            catch (ConversionCollection.Exceptions.ConversionCollectionException e)
            {
                BusinessLogicException clException = new BusinessLogicException("Failed to set the time! Desired value: 0x" + abObjectValue[0].ToString("X2") + " 0x" + abObjectValue[1].ToString("X2") + " 0x" + abObjectValue[2].ToString("X2") + ".", e);
                GUI.Touch2MessageBox.Show(clException.Message, MessageBoxButtons.OK);
                GUI.Program.LogException(clException);
            }
        }
        #endregion

        #region Methods External called

        /// <summary>
        /// Public registration of a control or marker under an external object number. The first
        /// registration for a number wins, and later ones are silently ignored.
        /// </summary>
        public void AddExternalObject(int wObjectNr, object clObject)
        {
            try
            {
                object clExistingObject;
                bool boNewKey = !m_clObjectByExternalEIBObject.TryGetValue(wObjectNr, out clExistingObject);
                if (boNewKey)
                {
                    m_clObjectByExternalEIBObject.Add(wObjectNr, clObject);
                }
            }
            catch (ArgumentException e)
            {
                throw new BusinessLogicException("The key 0x" + wObjectNr.ToString("X4") + " does already exist in the external object list", e);
            }
            catch (Exception e)
            {
                throw new BusinessLogicException("Exception in BusinessLogic.AddExternalObject !", e);
            }
        }

        /// <summary>
        /// Public registration of the object that receives locking and scene indications for a
        /// state machine instance. The first registration wins.
        /// </summary>
        public void AddStateMachineInstance(int sdwStateMachineInstance, object clObject)
        {
            try
            {
                object clExistingObject;
                bool boNewKey = !m_clObjectByStateMachineInstance.TryGetValue(sdwStateMachineInstance, out clExistingObject);
                if (boNewKey)
                {
                    m_clObjectByStateMachineInstance.Add(sdwStateMachineInstance, clObject);
                }
            }
            catch (ArgumentException e)
            {
                throw new BusinessLogicException("The state machine instance 0x" + sdwStateMachineInstance.ToString("X4") + " does already exist in the state machine instances list", e);
            }
            catch (Exception e)
            {
                throw new BusinessLogicException("Exception in BusinessLogic.AddStateMachineInstance !", e);
            }
        }

        /// <summary>
        /// Re-applies the display brightness. With a night object configured, its current value is
        /// read from the bus interface and passed through `SetDisplayBrightness`, which skips the
        /// hardware while standby is open. Without one, the active brightness is applied directly,
        /// whether or not standby is open.
        /// </summary>
        public void SetBrightness()
        {
            int iKNXObjectNr = GetKnxObjectNr(EIBObject.ObjectType.Night);
            if (iKNXObjectNr > -1)
            {
                byte[] abObjectValue = GUI.Program.clBcuInterface.abGetObjectValue((Byte)iKNXObjectNr);
                SetDisplayBrightness(abObjectValue);
            }
            else
            {
                GUI.GUI.bDisplayBrightness = GUI.GUI.clGeneralSettings.bBrightnessActive;
                DeviceSettings.DisplayBrightness.SetBrightness(GUI.GUI.bDisplayBrightness);
            }
        }

        /// <summary>
        /// Does nothing unless the door opener is active. `Init` registers the door opener object
        /// under the same setting, so after `Init` the lookup finds its number.
        /// </summary>
        public void DoorOpenerStart()
        {
            if (GUI.GUI.clGeneralSettings.boDoorOpenerActive)
            {
                int iKNXObjectNr = GetKnxObjectNr(EIBObject.ObjectType.DoorOpener);
                byte[] aValue = new byte[1];

                switch (GUI.GUI.clGeneralSettings.enDoorOpenerFunction)
                {
                    // The start value per function is 0 for `WriteOneZero` and `TurnOffOn`, and 1
                    // for `WriteZeroOne` and `TurnOnOff`.
                    case ButtonFunction.WriteOneZero:
                        aValue[0] = 0;
                        break;

                    case ButtonFunction.WriteZeroOne:
                        aValue[0] = 1;
                        break;

                    case ButtonFunction.TurnOffOn:
                        aValue[0] = 0;
                        break;

                    case ButtonFunction.TurnOnOff:
                        aValue[0] = 1;
                        break;

                    case ButtonFunction.ToggleOnOff:
                        // Toggle flips bit 0 of the current object value, so 0x01 becomes 0x00 and
                        // 0x00 becomes 0x01, leaving the other bits unchanged.
                        aValue = GUI.Program.clBcuInterface.abGetObjectValue((Byte)iKNXObjectNr);
                        aValue[0] ^= 0x01;
                        break;

                    default:
                        throw new GUI.GUIException("Invalid function for the door opener button: " + GUI.GUI.clGeneralSettings.enDoorOpenerFunction.ToString());
                }

                GUI.Program.clBcuInterface.WriteObjectValue((Byte)iKNXObjectNr, aValue);
            }


       
        }

        /// <summary>
        /// Only the `TurnOffOn` and `TurnOnOff` functions send a second value on release. Together
        /// with `DoorOpenerStart`, they give a pulse of 0 then 1, or 1 then 0. The other functions
        /// send nothing here.
        /// </summary>
        public void DoorOpenerEnd()
        {
            if (GUI.GUI.clGeneralSettings.boDoorOpenerActive)
            {
                int iKNXObjectNr = GetKnxObjectNr(EIBObject.ObjectType.DoorOpener);
                byte[] aValue = new byte[1];

                switch (GUI.GUI.clGeneralSettings.enDoorOpenerFunction)
                {
                    case ButtonFunction.TurnOffOn:
                        aValue[0] = 1;
                        GUI.Program.clBcuInterface.WriteObjectValue((Byte)iKNXObjectNr, aValue);
                        break;

                    case ButtonFunction.TurnOnOff:
                        aValue[0] = 0;
                        GUI.Program.clBcuInterface.WriteObjectValue((Byte)iKNXObjectNr, aValue);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Linear scan of the external dictionary for an `EIBObject` of the given type; GUI
        /// controls are skipped. It returns -1 when none is found. If several entries had the same
        /// type, the last one enumerated would win, but `Init` registers each type at most once.
        /// </summary>
        private int GetKnxObjectNr(EIBObject.ObjectType KnxObjectType)
        {
            int iKnxObjectNr = -1;

            foreach (KeyValuePair<int, object> kvp in m_clObjectByExternalEIBObject)
            {
                if (kvp.Value.GetType() == typeof(EIBObject))
                {
                    EIBObject clEIBObject = (EIBObject)kvp.Value;
                    if (clEIBObject.enObjectType == KnxObjectType)
                    {
                        iKnxObjectNr = kvp.Key;
                    }
                }
            }
            
            return iKnxObjectNr;
        }
        #endregion
        #region Fields
        //Liste mit den Dispatcher Objekten !
        private Dictionary<int, Object> m_clObjectByExternalEIBObject = new Dictionary<int, Object>();
        /// <summary>
        /// Keys come from `Init` (starting at `wObjectReferenceInternal`) and from lockable
        /// controls. Values are either those controls or `EIBObject` markers.
        /// </summary>
        private Dictionary<int, Object> m_clObjectByInternalEIBObject = new Dictionary<int, Object>();
        /// <summary>
        /// Maps a state machine instance to the `GUIButton` that shows its locking and scene state.
        /// </summary>
        private Dictionary<int, Object> m_clObjectByStateMachineInstance = new Dictionary<int, Object>();

        /// <summary>
        /// Milliseconds between clock sends. It stays 0 unless `Init` runs with the time-master
        /// setting.
        /// </summary>
        private UInt32 m_dwMasterClockSendIntervall;
        /// <summary>
        /// Remains null unless `Init` started the time-master sending.
        /// </summary>
        private System.Threading.Timer m_clMasterClockSendTimer;
        /// <summary>
        /// Set only by internal wake-up updates of exactly 1 or any other value; it starts false,
        /// so wake-up is allowed until a lock arrives.
        /// </summary>
        private bool m_boWakeUpLock;
        /// <summary>
        /// Set by internal presence updates; read by `SetPresence`.
        /// </summary>
        private bool m_boPresenceLock;
        /// <summary>
        /// Set by internal network stream updates; read by `ActivateNetworkStream`.
        /// </summary>
        private bool m_boNetworkStreamLock;
        #endregion

    }
}
