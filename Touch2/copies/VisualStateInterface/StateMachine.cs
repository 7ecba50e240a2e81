/*
 * Turns object updates from the BCU interface and the table manager into queued state machine
 * events, and runs them through an interaction unit state machine on a self-rearming timer. Update
 * handlers look up the object number in dictionaries that Init builds from the configuration. A
 * one-shot timer callback then enqueues the event, plus a mirrored event for a paired two-button
 * instance. Process drains the queue under a lock and stores the current instance in instance
 * memory. The Vs_ methods read that instance to map object numbers, handle scene buffers and raise
 * indications. Init must run after construction, before the auto trigger starts.
 */
using System;
using System.IO;
using System.Collections.Generic;

using BcuInterfacing;
using FileHandling.Logging;
using TableManagement;

using VisualStateInterface.Exceptions;

namespace VisualStateInterface
{
	/// <summary>State machine class.</summary>
	public partial class StateMachine
    {
		/// <summary>Minimum value for process auto trigger time span in milliseconds.</summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanMin = 20;

		/// <summary>Maximum value for process auto trigger time span in milliseconds.</summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanMax = 1000;

        /// <summary>Default value for process auto trigger time span in milliseconds.</summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanDefault = 50;

		/// <summary>Name of log file.</summary>
		private const string m_cstrFileNameLogFile = @"LogFile.txt";

		/// <summary>Constant time span for timer tick.</summary>
		private const uint m_cdwTickTimeSpan = 5;

		/// <summary>Event definition for heart beat.</summary>
		public event HeartBeatDelegate HeartBeat;

		/// <summary>Last heart beat tick count.</summary>
		private int m_sdwLastHeartBeat;

		/// <summary>BCU interface.</summary>
		private BcuInterface m_clBcuInterface;

		/// <summary>Table manager.</summary>
		private TableManager m_clTableManager;

		/// <summary>Configuration.</summary>
		private Configuration.Config m_clConfiguration;

		/// <summary>General settings configuration.</summary>
		private Configuration.GeneralSettings m_clGeneralSettings;

		/// <summary>Scene configuration object.</summary>
		private Configuration.SceneConfiguration m_clSceneConfiguration;

		/// <summary>Queue containing pending events.</summary>
		private GenericCollection.QueueThreadSafe<StateMachineEvent> m_clEventQueue;

		/// <summary>Preprocess timer trigger callback.</summary>
		private System.Threading.TimerCallback m_clPreProcessGeneralTriggerCallback;

		/// <summary>Preprocess general trigger thread lock.</summary>
		private object m_clPreProcessGeneralLock;

		/// <summary>Preprocess locking trigger callback.</summary>
		private System.Threading.TimerCallback m_clPreProcessLockTriggerCallback;

		/// <summary>Preprocess locking trigger thread lock.</summary>
		private object m_clPreProcessLockLock;

		/// <summary>reference to created timer triggers.</summary>
		private List<System.Threading.Timer> m_clTimerReferences;

		/// <summary>Process auto trigger.</summary>
		private System.Threading.Timer m_clProcessAutoTrigger;

		/// <summary>Process auto trigger callback.</summary>
		private System.Threading.TimerCallback m_clCallbackProcessAutoTrigger;

		/// <summary>State machine process lock variable.</summary>
		private object m_clProcessLock;

		/// <summary>Process auto trigger time span in milliseconds.</summary>
		private uint m_dwProcessAutoTriggerTimeSpan;

		/// <summary>running action timer triggers.</summary>
		private Dictionary<byte, ActionTimerTrigger> m_clRunningActionTimerTriggers;

		/// <summary>Base directory to work in.</summary>
		private string m_strDirectoryBase;

		/// <summary>Logging.</summary>
		private FileLoggerTxt m_clLogFile;

		/// <summary>Delegate type for exceptions.</summary>
		/// <param name="clException">Exception object.</param>
		public delegate void ExceptionOccuredEventHandler(Exception clException);

		/// <summary>Event definition for exception handling.</summary>
		public event ExceptionOccuredEventHandler OnExceptionOccured;

		/// <summary>Instance memory for visual state environment.</summary>
		private InstanceMemory m_clInstanceMemoryThermostat;

		/// <summary>State machine interaction unit object.</summary>
		private CWrapperSMInteractionUnitLib.StateMachineInteractionUnitClass m_clStateMachineInteractionUnit;

		/// <summary>Dictionary of [interaction units * instances].</summary>
		private Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByInstances;

		/// <summary>Dictionary of [interaction units * objects external].</summary>
		private Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByExternalObjects;

		/// <summary>Dictionary of [interaction units * objects internal].</summary>
		private Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByInternalObjects;

		/// <summary>Instance memory for visual state environment.</summary>
		private InstanceMemory m_clInstanceMemoryInteractionUnit;

		/// <summary>Timer callback for button action timer.</summary>
		private System.Threading.TimerCallback m_clCallbackButtonActionTimer;

		/// <summary>Temporary buffer for scene values.</summary>
		private byte[] m_abTempBuffer;

		/// <summary>Scene buffer for scene values.</summary>
		private byte[] m_abSceneBuffer;

		/// <summary>Index number for selective read and write scene objects.</summary>
		private byte m_bCurrentSceneValue;

		/// <summary>Scene object update flags, supporting bit 0...15.</summary>
		private ushort m_wSceneObjectUpdateFlags;

		/// <summary>[Instance][locking state] buffer for lock object values.</summary>
		private byte[] m_abLockObjectValues;

		/// <summary>Delegate type for indication of storing scene.</summary>
		/// <param name="bInstance">Scene number.</param>
		/// <param name="enSceneInformation">Scene information, in case of start/stop storing.</param>
		public delegate void StoringSceneIndicationEventHandler(byte bInstance, SceneInformation enSceneInformation);

		/// <summary>Event definition for indication of storing scene.</summary>
		public event StoringSceneIndicationEventHandler OnStoringSceneIndication;

		/// <summary>Delegate type for indication of locking state.</summary>
		/// <param name="bInstance">State machine instance.</param>
		/// <param name="enLockingState">Locking state</param>
		public delegate void LockingIndicationEventHandler(byte bInstance, Locking.LockingState enLockingState);

		/// <summary>Event definition for indication of locking state.</summary>
		public event LockingIndicationEventHandler OnLockingIndication;

		/// <summary>Default constructor.</summary>
		/// <param name="clConfiguration">Configuration object with initial configuration.</param>
		/// <param name="clBcuInterface">BCU interface object.</param>
        /// <param name="clTableManager">Table manager object.</param>
        /// <param name="strDirectoryBase">Base directory to work in.</param>
		/// <param name="enLogLevel">Log level of log file.</param>
        public StateMachine(Configuration.Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, string strDirectoryBase, LogLevel enLogLevel)
		{
			// Passes the default span of 50 ms, so this overload behaves exactly like the explicit
			// overload called with the default value.
			uint dwProcessAutoTriggerTimeSpan = m_cdwProcessAutoTriggerTimeSpanDefault;
			clStateMachineConstructorCommon(clConfiguration, clBcuInterface, clTableManager, dwProcessAutoTriggerTimeSpan, strDirectoryBase, enLogLevel);
		}

		/// <summary>Constructor for explicit definition of auto trigger time span.</summary>
		/// <param name="clConfiguration">Configuration object with initial configuration.</param>
		/// <param name="clBcuInterface">BCU interface object.</param>
		/// <param name="clTableManager">Table manager object.</param>
		/// <param name="dwProcessAutoTriggerTimeSpan">Process auto trigger time span in milliseconds.</param>
		/// <param name="strDirectoryBase">Base directory to work in.</param>
		/// <param name="enLogLevel">Log level of log file.</param>
        public StateMachine(Configuration.Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, uint dwProcessAutoTriggerTimeSpan, string strDirectoryBase, LogLevel enLogLevel)
		{
			// A span outside the accepted range is not rejected here; the common part below
			// silently replaces it with the default.
			clStateMachineConstructorCommon(clConfiguration, clBcuInterface, clTableManager, dwProcessAutoTriggerTimeSpan, strDirectoryBase, enLogLevel);
		}

		/// <summary>Common constructor part.</summary>
		/// <param name="clConfiguration">Configuration object with initial configuration.</param>
		/// <param name="clBcuInterface">BCU interface object.</param>
		/// <param name="clTableManager">Table manager object.</param>
		/// <param name="dwProcessAutoTriggerTimeSpan">Process auto trigger time span in milliseconds.</param>
		/// <param name="strDirectoryBase">Base directory to work in.</param>
		/// <param name="enLogLevel">Log level of log file.</param>
		void clStateMachineConstructorCommon(Configuration.Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, uint dwProcessAutoTriggerTimeSpan, string strDirectoryBase, LogLevel enLogLevel)
        {
            // Every failure during setup, including the argument checks below, leaves this try and
            // is rethrown wrapped as one construction failure. Callers therefore see a single
            // exception type, with the specific cause kept as the inner exception.
            try
            {
				#region Checking input parameters

				// The three collaborators are checked in the order configuration, BCU interface,
				// table manager. The first null stops construction, so a second null argument is
				// not reported in the same attempt.
				if (clConfiguration != null)
                {
					m_clConfiguration = clConfiguration;
				}
				else
				{
					throw new VisualStateInterfaceException("There is not provided a valid configuration.");
				}

				if (clBcuInterface != null)
				{
					m_clBcuInterface = clBcuInterface;
				}
				else
				{
                 	throw new VisualStateInterfaceException("There is not provided a valid MSP interface.");
				}

                if (clTableManager != null)
                {
                    m_clTableManager = clTableManager;
                }
                else
                {
					throw new VisualStateInterfaceException("There is not provided a valid table manager.");
				}

                // Create base directory if not exisiting
                if (!Directory.Exists(strDirectoryBase))
                {
                    // The directory has to exist before the log file further down is opened inside
                    // it. CreateDirectory also creates any missing parent directories along the
                    // path.
                    Directory.CreateDirectory(strDirectoryBase);
				}

				// An out-of-range span falls back to the default, not to the nearest bound. For
				// example, 10 ms and 1500 ms both become 50 ms, while the bounds 20 ms and 1000 ms
				// are accepted as given.
				if ((dwProcessAutoTriggerTimeSpan >= m_cdwProcessAutoTriggerTimeSpanMin) && 
					(dwProcessAutoTriggerTimeSpan <= m_cdwProcessAutoTriggerTimeSpanMax))
				{
					m_dwProcessAutoTriggerTimeSpan = dwProcessAutoTriggerTimeSpan;
				}
				else
				{
					m_dwProcessAutoTriggerTimeSpan = m_cdwProcessAutoTriggerTimeSpanDefault;
				}

				#endregion

				#region Initializing member variables

				m_strDirectoryBase = strDirectoryBase;

                m_clGeneralSettings = null;
				
				m_clSceneConfiguration = null;

				// The queue is shared between the timer callbacks that enqueue events and Process,
				// which dequeues them. Both run on thread pool threads, so the queue type is a
				// thread-safe one.
				m_clEventQueue = new GenericCollection.QueueThreadSafe<StateMachineEvent>();

				// The general and the lock preprocessing paths get separate lock objects. A button
				// event and a lock event can therefore be preprocessed at the same time, while
				// each path is serialized on its own.
				m_clPreProcessGeneralTriggerCallback = new System.Threading.TimerCallback(OnPreProcessGeneralTrigger);
				m_clPreProcessGeneralLock = new object();

				m_clPreProcessLockTriggerCallback = new System.Threading.TimerCallback(OnPreProcessLockTrigger);
				m_clPreProcessLockLock = new object();

				// Holds the one-shot timers created for incoming updates, indexed by slot. A slot
				// is set back to null once its timer has fired, and freed slots are reused by
				// later updates before the list is extended.
				m_clTimerReferences = new List<System.Threading.Timer>();

				m_clCallbackProcessAutoTrigger = new System.Threading.TimerCallback(OnProcessAutoTrigger);
				// Created with infinite due time and period, so the timer exists but does not fire
				// until Init calls Change. Each callback rearms it once for a single shot, which
				// keeps auto trigger callbacks from overlapping.
				m_clProcessAutoTrigger = new System.Threading.Timer(m_clCallbackProcessAutoTrigger, null,
				                                                    System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

				m_clProcessLock = new object();

				m_clRunningActionTimerTriggers = new Dictionary<byte, ActionTimerTrigger>();

				// The log file is placed in the base directory under a fixed name. The separator
				// line written right after opening marks where the entries of this state machine
				// begin.
				m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
				m_clLogFile.WriteLine("-------------------------------------------------", LogCategory.COMM);

				#endregion

				#region Registering events

				// Assigning BCU interface events
				m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
				// Assigning table manager events
				m_clTableManager.OnObjectUpdated += m_clTableManager_OnObjectUpdated;

				#endregion

				#region (Up)Grading to constructor StateMachine

				// Initializing interaction unit variables
				clStateMachineConstructorInteractionUnit();
				// Initializing thermostat variables
				clStateMachineConstructorThermostat();

				#endregion
            }
            catch (Exception e)
            {
				string strMsg = "Creating state machine failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Event called in case of exceptions.</summary>
		/// <param name="clException">Occured exception.</param>
        private void ExceptionOccured(Exception clException)
		{
            // Exceptions raised on timer and event threads have no caller that could catch them,
            // so they are reported through this event instead. When nothing is subscribed, the
            // exception is dropped without any further effect.
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
		}

		/// <summary>Event handler for BCU interface - object updated.</summary>
		/// <param name="bObjectNumber">Object number corresponding to BCU interface.</param>
		/// <param name="abObjectValue">Serialized value of object corresponding to BCU interface.</param>
        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
		{
			// Object numbers missing from the external map are ignored without error. Updates for
			// communication objects that the configuration does not use pass through without
			// queuing anything.
			try
			{
				#region External object mapping

				if (m_clInteractionUnitsByExternalObjects.ContainsKey(bObjectNumber))
				{
					// Only single-byte values are accepted for mapped objects. A value of any
					// other width, for example two bytes, is reported as an exception and nothing
					// is queued.
					if (abObjectValue.Length != 1)
					{
						string strMsg = "Invalid object value width [byte]: " + abObjectValue.Length + "; object number: " + bObjectNumber;
						throw new VisualStateInterfaceException(strMsg);
					}

					Configuration.InteractionUnit clInteractionUnit = m_clInteractionUnitsByExternalObjects[bObjectNumber];
					// The external map holds two kinds of entries. Buttons go on to timer-deferred
					// preprocessing, while scene value objects only set an update flag,
					// synchronously in this handler. GetType equality matches the exact type only,
					// so a derived type would fall into the unsupported branch.
					if (clInteractionUnit.GetType() == typeof(StateMachineButton))
					{
						StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

						PreProcessGeneralTrigger(clButton);
					}
					else if (clInteractionUnit.GetType() == typeof(Configuration.SceneConfiguration.SceneValueObject))
					{
						Configuration.SceneConfiguration.SceneValueObject clSceneValueObject = (Configuration.SceneConfiguration.SceneValueObject) clInteractionUnit;

						PreProcessScene(clSceneValueObject);
					}
					else
					{
						throw new VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType());
					}
				}

				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "Processing of updated external object failed.";
				// Failures are raised through OnExceptionOccured instead of being thrown back into
				// the code that raised the BCU interface event.
				ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
			}
        }

		/// <summary>Event handler for table manager - internal object updated.</summary>
		/// <param name="wObjectNumber">Object number corresponding to table manager.</param>
		/// <param name="abObjectValue">Serialized value of object corresponding to table manager.</param>
		private void m_clTableManager_OnObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
		{
			try
			{
				// Numbers below 256 are rejected before any lookup. For example, 255 raises an
				// exception, while 256 goes on to the internal map.
				if (wObjectNumber < 256)
				{
					throw new VisualStateInterfaceException("Invalid internal object number: " + wObjectNumber);
				}

                #region Internal object mapping

                if (m_clInteractionUnitsByInternalObjects.ContainsKey(wObjectNumber))
                {
                	if (abObjectValue.Length != 1)
					{
						string strMsg = "Invalid object value width [byte]: " + abObjectValue.Length + "; object number: " + wObjectNumber;
						throw new VisualStateInterfaceException(strMsg);
					}
						
				    Configuration.InteractionUnit clInteractionUnit = m_clInteractionUnitsByInternalObjects[wObjectNumber];
					// Only buttons are valid internal entries. These are the lock copies that
					// ReadConfigurationInteractionUnits registers, and the raw value is passed on
					// because PreProcessLock reads the locking state from it.
					if (clInteractionUnit.GetType() == typeof(StateMachineButton))
					{
						StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

						PreProcessLockTrigger(clButton, abObjectValue);
					}
					else
					{
						throw new VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType());
					}
				}

				#endregion
            }
			catch (Exception e)
			{
				string strMsg = "Processing of updated internal object failed.";
				ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
			}
        }

		/// <summary>Preprocessing of button general trigger.</summary>
		/// <param name="clButton">Button object.</param>
		private void PreProcessGeneralTrigger(StateMachineButton clButton)
		{
			try
			{
				#region Getting timer reference position

				// Searches for the first slot freed by an earlier timer. With slots [timer, null,
				// timer] the new timer goes to position 1. With [timer, timer] no slot is free, so
				// a null placeholder is appended at position 2.
				bool boFlagFreeTimerPosition = false;

				int sdwTimerReferencePosition = 0;

                for (int i = 0; i < m_clTimerReferences.Count; i++)
                {
                    if (m_clTimerReferences[i] == null)
                    {
                    	boFlagFreeTimerPosition = true;
						sdwTimerReferencePosition = i;
						break;
                    }
                }

                if (!boFlagFreeTimerPosition)
                {
                    sdwTimerReferencePosition = m_clTimerReferences.Count;
                    // The placeholder reserves the index before the timer exists. The real timer
                    // is stored in that slot right after it is constructed.
                    m_clTimerReferences.Insert(sdwTimerReferencePosition, null);
                }

				#endregion

                #region Registering new timer

				// The trigger carries the slot index, so the callback can dispose of its own timer
				// and free the slot.
				TimerTrigger clTimerTrigger = new TimerTrigger();
				clTimerTrigger.sdwTimerReferencePosition = sdwTimerReferencePosition;
				clTimerTrigger.clButton = clButton;

				// A due time of 0 with an infinite period runs the callback once on a thread pool
				// thread, moving the preprocessing off the thread that raised the object update.
				System.Threading.Timer clTimer = new System.Threading.Timer(m_clPreProcessGeneralTriggerCallback, clTimerTrigger, 0, System.Threading.Timeout.Infinite);

				m_clTimerReferences[sdwTimerReferencePosition] = clTimer;

				#endregion
			}
			catch (Exception e)
			{
				// Rethrown instead of reported, so that the BCU update handler that called this
				// method reports the failure exactly once through OnExceptionOccured.
				string strMsg = "PreProcessGeneralTrigger() failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Event handler for processing of button general trigger in thread context.</summary>
		/// <param name="clTimerTriggerAsObject">Object of type: TimerTrigger.</param>
		private void OnPreProcessGeneralTrigger(object clTimerTriggerAsObject)
		{
			try
			{
				if (clTimerTriggerAsObject.GetType() == typeof(TimerTrigger))
				{
					TimerTrigger clTimerTrigger = (TimerTrigger) clTimerTriggerAsObject;

					// Disposes of the one-shot timer and frees its slot before preprocessing
					// starts. The slot can therefore be reused even if PreProcessGeneral throws
					// afterwards.
					if (m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] != null)
					{
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition].Dispose();
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] = null;
					}

					PreProcessGeneral(clTimerTrigger.clButton);
				}
				else
				{
                    throw new VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.GetType());
                }
			}
            catch (Exception e)
            {
            	string strMsg = "OnPreProcessGeneralTrigger() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
            }
		}

		/// <summary>Preprocessing of button lock trigger.</summary>
		/// <param name="clButton">Button object.</param>
		/// <param name="abObjectValue">Object value.</param>
		private void PreProcessLockTrigger(StateMachineButton clButton, byte[] abObjectValue)
		{
			try
			{
				#region Getting timer reference position

				bool boFlagFreeTimerPosition = false;

				int sdwTimerReferencePosition = 0;

                for (int i = 0; i < m_clTimerReferences.Count; i++)
                {
                    if (m_clTimerReferences[i] == null)
                    {
                    	boFlagFreeTimerPosition = true;
						sdwTimerReferencePosition = i;
						break;
                    }
                }

                if (!boFlagFreeTimerPosition)
                {
                    sdwTimerReferencePosition = m_clTimerReferences.Count;
                    m_clTimerReferences.Insert(sdwTimerReferencePosition, null);
                }

				#endregion

                #region Registering new timer

				TimerTrigger clTimerTrigger = new TimerTrigger();
				clTimerTrigger.sdwTimerReferencePosition = sdwTimerReferencePosition;
				clTimerTrigger.clButton = clButton;
				// Unlike the general trigger, the lock trigger keeps the object value, because
				// PreProcessLock reads the locking state from its first byte.
				clTimerTrigger.abObjectValue = abObjectValue;

				// Lock timers use the same slot list as general timers, so both kinds of update
				// share one pool of positions.
				System.Threading.Timer clTimer = new System.Threading.Timer(m_clPreProcessLockTriggerCallback, clTimerTrigger, 0, System.Threading.Timeout.Infinite);

				m_clTimerReferences[sdwTimerReferencePosition] = clTimer;

				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "PreProcessLockTrigger() failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Event handler for processing of button lock trigger in thread context.</summary>
		/// <param name="clTimerTriggerAsObject">Object of type: TimerTrigger.</param>
		private void OnPreProcessLockTrigger(object clTimerTriggerAsObject)
		{
			try
			{
				if (clTimerTriggerAsObject.GetType() == typeof(TimerTrigger))
				{
					TimerTrigger clTimerTrigger = (TimerTrigger) clTimerTriggerAsObject;

					if (m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] != null)
					{
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition].Dispose();
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] = null;
					}

					PreProcessLock(clTimerTrigger.clButton, clTimerTrigger.abObjectValue);
				}
				else
				{
                    throw new VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.GetType());
                }
			}
            catch (Exception e)
            {
            	string strMsg = "OnPreProcessLockTrigger() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
            }
		}

		/// <summary>Preprocessing of general button event.</summary>
		/// <param name="clButton">Reference to button object.</param>
		private void PreProcessGeneral(StateMachineButton clButton)
		{
			try
			{
				// The event and its mirrored pair event are enqueued inside this lock. Another
				// general preprocessing call therefore cannot place its events between the two.
				lock (m_clPreProcessGeneralLock)
				{
					#region Get button value and check object reference

					StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
					// The instance number is narrowed to a byte, so instance numbers above 255
					// wrap around. For example, 257 becomes 1.
					clEvent.bInstance = (byte) clButton.wStateMachineInstance;
					clEvent.enEvent = clButton.enEventObject;

					AddEvent(clEvent);

					#endregion

					#region State machine processing of events for corresponding shutter FAIRs

					// Only valid if control philosophy is FAIR with 2 buttons
					if (clButton.enControlPhilosophy == Configuration.ControlPhilosophy.Fair2ButtonsDimmer)
					{
						// Only the BeamIT shutter functions of a two-button pair mirror the event
						// here. For these, the same event is also queued for the other side of the
						// pair, which shares the external object.
						if ((clButton.enFunction == Configuration.ButtonFunction.ShutterUpBeamIT) ||
						    (clButton.enFunction == Configuration.ButtonFunction.ShutterDownBeamIT))
						{
							StateMachineEventInteractionUnit clEventCorresponding = new StateMachineEventInteractionUnit();
							clEventCorresponding.enEvent = clEvent.enEvent;

							Configuration.InteractionUnit clInteractionUnitUp;
							// Neighbours are looked up at the instance plus and minus one, where
							// ReadConfigurationInteractionUnits places the two sides of a pair.
							// The byte cast wraps, so for instance 255 the upper neighbour is 0,
							// and for instance 0 the lower neighbour is 255.
							m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (clEvent.bInstance + 1), out clInteractionUnitUp);

							Configuration.InteractionUnit clInteractionUnitDown;
							m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (clEvent.bInstance - 1), out clInteractionUnitDown);

							try
							{
								// The upper neighbour wins when both neighbours match. Example:
								// instances 4 and 5 both have external reference 30, so an update
								// on 4 queues the event for 4 and then for 5. The indexer throws
								// KeyNotFoundException if the current instance is missing, and the
								// catch below rewords that.
								if ((clInteractionUnitUp != null) &&
								    (clInteractionUnitUp.wObjectReferenceExternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceExternal))
								{
									clEventCorresponding.bInstance = (byte) (clEvent.bInstance + 1);
									AddEvent(clEventCorresponding);
								}
								else if ((clInteractionUnitDown != null) &&
								         (clInteractionUnitDown.wObjectReferenceExternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceExternal))
								{
									clEventCorresponding.bInstance = (byte) (clEvent.bInstance - 1);
									AddEvent(clEventCorresponding);
								}
								else
								{
									// A BeamIT pair without a matching neighbour is reported as an
									// error. The event for the instance itself was already queued
									// before this point and stays in the queue.
									throw new VisualStateInterfaceException("No valid shutter FAIR instance pair found.");
								}
							}
							catch (System.Collections.Generic.KeyNotFoundException e)
							{
								string strMsg = "Instance: " + clEvent.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
								throw new VisualStateInterfaceException(strMsg, e);
							}
						}
					}

					#endregion
				}
			}
			catch (Exception e)
			{
				// OnPreProcessGeneralTrigger catches this wrapped exception and reports it. Events
				// queued before the failure remain in the queue.
				string strMsg = "Preprocessing general failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Preprocessing of scene value object.</summary>
		/// <param name="clSceneValueObject">Reference to scene value object.</param>
		private void PreProcessScene(Configuration.SceneConfiguration.SceneValueObject clSceneValueObject)
		{
			try
			{
                // Finds the position of the updated object in the configured scene value list and
                // sets that bit. For example, a match at index 3 sets 0x0008. Only the first match
                // is flagged, and an unmatched object leaves the flags unchanged. The scene read
                // methods consume these flags, and ResetSceneUpdateFlags clears them.
                for (byte bIndex = 0; bIndex < m_clSceneConfiguration.aclSceneValueObjects.Length; bIndex ++)
				{
					if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal == clSceneValueObject.wObjectReferenceExternal)
					{
						m_wSceneObjectUpdateFlags |= (ushort) (1 << bIndex);
						break;
					}
				}
			}
			catch (Exception e)
			{
				string strMsg = "Preprocessing scene failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Preprocessing of locking event.</summary>
		/// <param name="clButton">Reference to locking button object.</param>
		/// <param name="abObjectValue">Object value as byte array.</param>
		private void PreProcessLock(StateMachineButton clButton, byte[] abObjectValue)
		{
			try
			{
				lock (m_clPreProcessLockLock)
				{
					#region Get button value and check object reference

					// The first byte is cast to the locking state without a range check. The
					// switch below accepts only Released and Locked and rejects every other value
					// as an invalid locking state.
					Locking.LockingState enLockingState = (Locking.LockingState) abObjectValue[0];

					switch (enLockingState)
					{
						case Locking.LockingState.Released:
						case Locking.LockingState.Locked:
						    {
								// Trigger state machine
						    	m_abLockObjectValues[clButton.wStateMachineInstance] = (byte) enLockingState;

								// The state is stored per instance before the event is queued.
								// When the event is processed, bReadObjectValue can then answer
								// relative object 24 from this stored value.
								StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
								clEvent.bInstance = (byte) clButton.wStateMachineInstance;
								clEvent.enEvent = clButton.enEventObject;

								AddEvent(clEvent);

								#region State machine processing of events for corresponding 2-button philosophy instances

								// Only valid if control philosophy is FAIR with 2 buttons
								if (clButton.enControlPhilosophy == Configuration.ControlPhilosophy.Fair2ButtonsDimmer)
								{
									// Every two-button button mirrors a lock change to its paired
									// instance, not only shutter functions. The pair is found
									// through a shared internal object reference, and the stored
									// locking state is copied to the partner as well.
									StateMachineEventInteractionUnit clEventCorresponding = new StateMachineEventInteractionUnit();
									clEventCorresponding.enEvent = clEvent.enEvent;

									Configuration.InteractionUnit clInteractionUnitUp;
									m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (clEvent.bInstance + 1), out clInteractionUnitUp);

									Configuration.InteractionUnit clInteractionUnitDown;
									m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (clEvent.bInstance - 1), out clInteractionUnitDown);

									try
									{
										// Example: instances 6 and 7 share internal object 300. A
										// Locked value stored for 6 is also stored for 7, and one
										// event is queued for each of them.
										if ((clInteractionUnitUp != null) && (clInteractionUnitUp.wObjectReferenceInternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceInternal))
										{
											m_abLockObjectValues[clEvent.bInstance + 1] = (byte) enLockingState;
											clEventCorresponding.bInstance = (byte) (clEvent.bInstance + 1);
											AddEvent(clEventCorresponding);
										}
										else if ((clInteractionUnitDown != null) && (clInteractionUnitDown.wObjectReferenceInternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceInternal))
										{
											m_abLockObjectValues[clEvent.bInstance - 1] = (byte) enLockingState;
											clEventCorresponding.bInstance = (byte) (clEvent.bInstance - 1);
											AddEvent(clEventCorresponding);
										}
										else
										{
											throw new VisualStateInterfaceException("No valid 2-button philosophy instance pair found.");
										}
									}
									catch (System.Collections.Generic.KeyNotFoundException e)
									{
										string strMsg = "Instance: " + clEvent.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
										throw new VisualStateInterfaceException(strMsg, e);
									}
								}

								#endregion
						    }
						    break;
						default:
						    {
						    	throw new VisualStateInterfaceException("Invalid locking state: " + enLockingState);
						    }
					}

					#endregion
				}
			}
			catch (Exception e)
			{
				string strMsg = "Preprocessing locking failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Reading the configuration from a configuration object.</summary>
		private void ReadConfiguration()
		{
			try
			{
				#region Reading all relevant configuration values

				// The order matters. Interaction units are read last because the two-button branch
				// reads m_clGeneralSettings. Scene value objects enter the external map first, so
				// a button with the same external reference then fails as a duplicate.
				ReadConfigurationGeneralSettings();

                ReadConfigurationSceneConfiguration();

                ReadConfigurationInteractionUnits();
				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "Reading configuration failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>
		/// Scans only the top level of every page. If several GeneralSettings blocks exist, the
		/// last one found wins; if there is none at all, configuration reading fails.
		/// </summary>
		void ReadConfigurationGeneralSettings()
		{
			try
			{
				#region Get general settings

				m_clGeneralSettings = null;

				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
                    foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                    {
						if (clInteractionUnit.GetType() == typeof(Configuration.GeneralSettings))
                        {
                            m_clGeneralSettings = (Configuration.GeneralSettings) clInteractionUnit;
                        }
                    }
				}

				if (m_clGeneralSettings == null)
				{
					throw new VisualStateInterfaceException("Configuration does not contain block: GeneralSettings.");
				}

				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "Reading general settings failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>
		/// As with the general settings, the last top-level SceneConfiguration wins. Its value
		/// objects are put into the external object map, so that BCU updates reach PreProcessScene.
		/// Without such a block a default-constructed configuration is used, so the buffers below
		/// can still be sized from it.
		/// </summary>
		void ReadConfigurationSceneConfiguration()
		{
			try
			{
				#region Get scene settings

				m_clSceneConfiguration = null;

				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
                    foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                    {
                        if (clInteractionUnit.GetType() == typeof(Configuration.SceneConfiguration))
                        {
                            m_clSceneConfiguration = (Configuration.SceneConfiguration) clInteractionUnit;
                        }
                    }
				}

                if (m_clSceneConfiguration != null)
                {
					// Add all scene value communication objects to dictionary [objects*external], for possible object updates

					foreach (Configuration.SceneConfiguration.SceneValueObject clSceneValueObject in m_clSceneConfiguration.aclSceneValueObjects)
					{
						try
						{
							// Objects whose reference is 65535 stay in the scene list but are not
							// mapped, so no BCU update can flag them. Add throws on a duplicate
							// reference, and the catch rewords this with the object number.
							if (clSceneValueObject.wObjectReferenceExternal != 65535)
							{
								m_clInteractionUnitsByExternalObjects.Add(clSceneValueObject.wObjectReferenceExternal, clSceneValueObject);
							}
						}
						catch (System.ArgumentException e)
						{
							string strMsg = "Communication object: " + clSceneValueObject.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
							throw new VisualStateInterfaceException(strMsg, e);
						}
					}
                }
                else
                {
                    m_clSceneConfiguration = new Configuration.SceneConfiguration();
                }

				// Both buffers hold one byte per scene value object. Every scene method indexes
				// the configuration arrays with the buffer index, so these lengths have to match
				// aclSceneValueObjects.Length. The buffers are reallocated on every Init, which
				// discards their earlier contents.
				m_abSceneBuffer = new byte[m_clSceneConfiguration.aclSceneValueObjects.Length];
                m_abTempBuffer = new byte[m_clSceneConfiguration.aclSceneValueObjects.Length];

				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "Reading scene settings failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

        /// <summary>
        /// Collects buttons from each page and from one level of containers; buttons nested deeper
        /// are not found. Each button becomes one or two StateMachineButton copies registered by
        /// instance. Extra copies are keyed by external or internal object number, and each copy
        /// carries the event it should raise.
        /// </summary>
        private void ReadConfigurationInteractionUnits()
        {
            try
            {
				#region Get a list of all buttons

				List<Configuration.TButton> clButtons = new List<Configuration.TButton>();

				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
                    foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                    {
						if (clInteractionUnit.GetType() == typeof(Configuration.TButton))
						{
							clButtons.Add((Configuration.TButton) clInteractionUnit);
						}
						else if (clInteractionUnit.GetType() == typeof(Configuration.TContainer))
						{
							foreach (Configuration.InteractionUnit clSubInteractionUnit in clInteractionUnit.clInteractionUnits)
							{
								if (clSubInteractionUnit.GetType() == typeof(Configuration.TButton))
								{
									clButtons.Add((Configuration.TButton) clSubInteractionUnit);
								}
							}
						}
                    }
				}

				#endregion

				#region Generate our button objects

				foreach (Configuration.TButton clButtonConfiguration in clButtons)
				{
					// A two-button configuration produces two instances built from the same
					// configuration: the left side at the configured instance and the right side
					// at the next one. The right side gets a fixed lock behavior and does not send
					// on unlock.
					if (clButtonConfiguration.enControlPhilosophy == Configuration.ControlPhilosophy.Fair2ButtonsDimmer)
					{
						#region Interaction unit configuration dependent on 2-buttons

						StateMachineButton clButtonLeft = new StateMachineButton(clButtonConfiguration);

						StateMachineButton clButtonRight = new StateMachineButton(clButtonConfiguration);
						// The right side takes the next instance number, so a configured instance
						// 4 produces instances 4 and 5. The neighbour lookups at plus and minus
						// one in the preprocessing paths and in WriteObjectValue depend on this
						// layout.
						clButtonRight.wStateMachineInstance ++;
						clButtonRight.enLockBehavior = Configuration.LockBehavior.KeepStateAndLock;
						clButtonRight.boSendOnUnlock = false;

						// The generic two-button function is split into opposite functions for the
						// two sides. enButtonFunctionLeft decides which side gets which function,
						// and for shutters the shutter philosophy also chooses between the EIB and
						// the BeamIT variant.
						switch (clButtonConfiguration.enFunction)
						{
							case Configuration.ButtonFunction.SwitchTwoButton:
							{
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.TwoButtonFunctionLeft.ButtonBelow)
								{
								    clButtonLeft.enFunction = Configuration.ButtonFunction.SwitchOn;
								    clButtonRight.enFunction = Configuration.ButtonFunction.SwitchOff;
								}
								else
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.SwitchOff;
								    clButtonRight.enFunction = Configuration.ButtonFunction.SwitchOn;
								}
							}
							break;
							case Configuration.ButtonFunction.DimTwoButton:
							{
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.TwoButtonFunctionLeft.ButtonBelow)
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.DimOnBrighter;
									clButtonRight.enFunction = Configuration.ButtonFunction.DimOffDarker;
								}
								else
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.DimOffDarker;
									clButtonRight.enFunction = Configuration.ButtonFunction.DimOnBrighter;
								}
							}
							break;
							case Configuration.ButtonFunction.ShutterTwoButton:
							{
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.TwoButtonFunctionLeft.ButtonBelow)
								{
									if (m_clGeneralSettings.enShutterPhilosophy == Configuration.ShutterPhilosophy.Eib)
									{
										clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterUpEIB;
										clButtonRight.enFunction = Configuration.ButtonFunction.ShutterDownEIB;
									}
									else
									{
										clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterUpBeamIT;
										clButtonRight.enFunction = Configuration.ButtonFunction.ShutterDownBeamIT;
									}
								}
								else
								{
									if (m_clGeneralSettings.enShutterPhilosophy == Configuration.ShutterPhilosophy.Eib)
								    {
								        clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterDownEIB;
								        clButtonRight.enFunction = Configuration.ButtonFunction.ShutterUpEIB;
								    }
								    else
								    {
										clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterDownBeamIT;
								        clButtonRight.enFunction = Configuration.ButtonFunction.ShutterUpBeamIT;
								    }
								}
							}
							break;
							default:
						    {
						    	// Only the three generic two-button functions are valid under this
						    	// philosophy. Any other function stops configuration reading, and
						    	// with it Init.
						    	throw new VisualStateInterfaceException("Unknown function for 2-button philosophy: " + clButtonConfiguration.enFunction.ToString());
							} 
                        }

						// Interaction unit left side of 2-button dimmer philosophy

						try
					    {
							// Only the left copy enters the external map, so updates on the shared
							// object are queued for the left instance. Of the preprocessing steps,
							// only the BeamIT shutter branch of PreProcessGeneral forwards them to
							// the right instance.
							if (clButtonLeft.wObjectReferenceExternal != 65535)
							{
					        	m_clInteractionUnitsByExternalObjects.Add(clButtonLeft.wObjectReferenceExternal, clButtonLeft);
							}
					    }
					    catch (System.ArgumentException e)
					    {
					        string strMsg = "Communication object: " + clButtonLeft.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
					    	throw new VisualStateInterfaceException(strMsg, e);
					    }

						// Interaction unit FAB second bell if shutter mode control mechanism is 2-button + BeamIT

						StateMachineButton clButtonFab = null;
					    try
					    {
					    	// BeamIT shutters also listen on a second communication object at the
					    	// external reference plus one, and that copy raises the shutter object
					    	// event. For example, a button on object 40 also registers object 41.
					    	if ((clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterUpBeamIT) ||
					    	    (clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterDownBeamIT))
							{
								clButtonFab = new StateMachineButton(clButtonLeft);
								clButtonFab.enEventObject = VisualStateInterface.Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;

								if (clButtonFab.wObjectReferenceExternal != 65535)
								{
									clButtonFab.wObjectReferenceExternal ++;
									m_clInteractionUnitsByExternalObjects.Add(clButtonFab.wObjectReferenceExternal, clButtonFab);
								}
							}
					    }
					    catch (System.ArgumentException e)
					    {
					        string strMsg = "Communication object: " + clButtonFab.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
					    	throw new VisualStateInterfaceException(strMsg, e);
					    }

                        // Interaction unit for internal object number

						StateMachineButton clButtonInternal = null;
                        try
						{
							// Lock copies are keyed by internal object number and raise the lock
							// event. Only the left copy is registered; PreProcessLock mirrors the
							// resulting state to the right instance.
							if (clButtonLeft.wObjectReferenceInternal != 65535)
							{
								clButtonInternal = new StateMachineButton(clButtonLeft);
								clButtonInternal.enEventObject = VisualStateInterface.Definitions.InteractionUnit.Events.E_OBJECT_24_LOCK;

								m_clInteractionUnitsByInternalObjects.Add(clButtonInternal.wObjectReferenceInternal, clButtonInternal);
							}
						}
						catch (System.ArgumentException e)
						{
							string strMsg = "Communication object: " + clButtonInternal.wObjectReferenceInternal + " already exists in the dictionary: m_clInteractionUnitsByInternalObjects";
							throw new VisualStateInterfaceException(strMsg, e);
						}

						// Interaction unit left side of 2-button dimmer philosophy

				        try
				        {
				        	// Both sides are registered by instance. A collision, for example with
				        	// another button that already uses the next instance number, makes
				        	// configuration reading fail.
				        	m_clInteractionUnitsByInstances.Add(clButtonLeft.wStateMachineInstance, clButtonLeft);
						}
						catch (System.ArgumentException e)
				        {
				            string strMsg = "Instance: " + clButtonLeft.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
				        	throw new VisualStateInterfaceException(strMsg, e);
				        }

						// Interaction unit right side of 2-button dimmer philosophy

				        try
				        {
				        	m_clInteractionUnitsByInstances.Add(clButtonRight.wStateMachineInstance, clButtonRight);
						}
						catch (System.ArgumentException e)
				        {
				            string strMsg = "Instance: " + clButtonRight.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
				        	throw new VisualStateInterfaceException(strMsg, e);
				        }
						#endregion
					}
					else
					{
						#region Interaction unit configuration in case of 1-button

						StateMachineButton clButtonLeft = new StateMachineButton(clButtonConfiguration);

						// Functions fall into three groups. Supported functions are registered.
						// Navigation, browser and network stream buttons are skipped without any
						// entry in the maps, and any other function is an error.
						bool boFlagFunctionOk = false;

						switch (clButtonConfiguration.enFunction)
						{
							case Configuration.ButtonFunction.SwitchToggle:
							case Configuration.ButtonFunction.SwitchOn:
							case Configuration.ButtonFunction.SwitchOff:
							case Configuration.ButtonFunction.PushOnReleaseOff:
							case Configuration.ButtonFunction.PushOffReleaseOn:
							case Configuration.ButtonFunction.DimOnBrighter:
							case Configuration.ButtonFunction.DimOffDarker:
							case Configuration.ButtonFunction.ShutterUpEIB:
							case Configuration.ButtonFunction.ShutterDownEIB:
							case Configuration.ButtonFunction.ShutterUpBeamIT:
							case Configuration.ButtonFunction.ShutterDownBeamIT:
							case Configuration.ButtonFunction.Scene1:
							case Configuration.ButtonFunction.Scene2:
							case Configuration.ButtonFunction.Scene3:
							case Configuration.ButtonFunction.Scene4:
							case Configuration.ButtonFunction.Scene5:
							case Configuration.ButtonFunction.Scene6:
							case Configuration.ButtonFunction.Scene7:
							case Configuration.ButtonFunction.Scene8:
							case Configuration.ButtonFunction.SceneRecall:
							case Configuration.ButtonFunction.SceneRecallSave:
							case Configuration.ButtonFunction.SendValue8bit:
								// Valid function: generating
							    boFlagFunctionOk = true;
								break;
							case Configuration.ButtonFunction.Navigation:
							case Configuration.ButtonFunction.Browser:
							case Configuration.ButtonFunction.NetworkStream:
								// Function not supported
								boFlagFunctionOk = false;
								break;
							default:
						    {
						        throw new VisualStateInterfaceException("Unknown function for 1 button philosophy: " + clButtonConfiguration.enFunction.ToString());
						    }
						}

						if (boFlagFunctionOk)
						{
						    // Interaction unit of 1-button philosophy

							try
						    {
								// Registration follows the left side of the two-button case: an
								// external entry, an optional BeamIT entry at the reference plus
								// one, an optional lock entry and the instance entry.
								if (clButtonLeft.wObjectReferenceExternal != 65535)
								{
						        	m_clInteractionUnitsByExternalObjects.Add(clButtonLeft.wObjectReferenceExternal, clButtonLeft);
								}
						    }
						    catch (System.ArgumentException e)
						    {
						        string strMsg = "Communication object: " + clButtonLeft.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
						    	throw new VisualStateInterfaceException(strMsg, e);
						    }

							// Additional interaction unit for object number in case of BeamIT:

						    StateMachineButton clButtonFab = null;
						    try
						    {
						    	if ((clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterUpBeamIT) ||
						    	    (clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterDownBeamIT))
								{
									clButtonFab = new StateMachineButton(clButtonLeft);
									clButtonFab.enEventObject = VisualStateInterface.Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;

									if (clButtonFab.wObjectReferenceExternal != 65535)
									{
										clButtonFab.wObjectReferenceExternal ++;
										m_clInteractionUnitsByExternalObjects.Add(clButtonFab.wObjectReferenceExternal, clButtonFab);
									}
								}
						    }
						    catch (System.ArgumentException e)
						    {
						        string strMsg = "Communication object: " + clButtonFab.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
						    	throw new VisualStateInterfaceException(strMsg, e);
						    }

							// Interaction unit for internal object number
							
							StateMachineButton clButtonLocking = null;
						    try
						    {
								if (clButtonLeft.wObjectReferenceInternal != 65535)
								{
									clButtonLocking = new StateMachineButton(clButtonLeft);
									clButtonLocking.enEventObject = VisualStateInterface.Definitions.InteractionUnit.Events.E_OBJECT_24_LOCK;
						        	m_clInteractionUnitsByInternalObjects.Add(clButtonLocking.wObjectReferenceInternal, clButtonLocking);
								}
						    }
						    catch (System.ArgumentException e)
						    {
						        string strMsg = "Communication object: " + clButtonLocking.wObjectReferenceInternal + " already exists in the dictionary: m_clInteractionUnitsByInternalObjects";
						    	throw new VisualStateInterfaceException(strMsg, e);
						    }

						    // Interaction unit instance of 1-button philosophy

					        try
					        {
					        	m_clInteractionUnitsByInstances.Add(clButtonLeft.wStateMachineInstance, clButtonLeft);
							}
							catch (System.ArgumentException e)
					        {
					            string strMsg = "Instance: " + clButtonLeft.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
					        	throw new VisualStateInterfaceException(strMsg, e);
					        }
						}

						#endregion
					}
				}

                #endregion
			}
			catch (Exception e)
			{
				string strMsg = "Reading interaction units failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Callback for process auto trigger.</summary>
		/// <param name="clDummyObject">Object as required for timer callback.</param>
		private void OnProcessAutoTrigger(object clDummyObject)
		{
            #region Heart beat

		    // Reports the milliseconds elapsed since the previous tick. The int subtraction stays
		    // correct across a TickCount wrap. The first call measures from zero, so it reports
		    // the whole TickCount value.
		    int sdwCurrentHeartBeat = System.Environment.TickCount;
		    int sdwTickCountDiff = sdwCurrentHeartBeat - m_sdwLastHeartBeat;

			if (HeartBeat != null)
			{
				HeartBeat(sdwTickCountDiff);
			}

			m_sdwLastHeartBeat = sdwCurrentHeartBeat;

			#endregion

			#region State machine processing

			// Process is skipped while the queue is empty, so idle ticks neither take the process
			// lock nor write to the log.
			if (sdwGetCountOfPendingEvents() > 0)
			{
				Process();
			}

			#endregion

			#region Trigger timer for next shot

			// Rearms the one-shot timer only after the work is done, so the next tick starts a
			// full span after this one ended. For example, with a span of 50 ms and a pass taking
			// 30 ms, ticks start about 80 ms apart.
			m_clProcessAutoTrigger.Change((long) m_dwProcessAutoTriggerTimeSpan, System.Threading.Timeout.Infinite);

			#endregion
		}

		/// <summary>Processing of state machine.</summary>
		private void Process()
		{
			try
			{
				// The lock serializes calls coming from Init and from the auto trigger. The
				// processing flags are a second guard: they are set only while an event is inside
				// the state machine call. Since the lock lets the same thread re-enter, finding a
				// flag set here means a nested call from within that call.
				lock (m_clProcessLock)
				{
					#region Check if state machine is not processing currently

					if ((m_clInstanceMemoryInteractionUnit.boIsProcessing) || m_clInstanceMemoryThermostat.boIsProcessing)
					{
						throw new VisualStateInterfaceException("State machine was processed more than one time simultaneously.");
					}

					#endregion

					#region Processing of state machine: interaction unit; [#Events = f(old Events)] (one iteration only)
					// Only the events present at this moment are processed. Events enqueued during
					// this pass, such as mirrored pair events or zero-tick action timer events,
					// wait for the next call. Example: three queued events that each enqueue one
					// more leave three events for the next tick.
					int sdwNumberOfPendingEvents = sdwGetCountOfPendingEvents();

					while (sdwNumberOfPendingEvents > 0)
					{
						#region Get pending event

						StateMachineEvent clEvent = m_clEventQueue.Dequeue();
						sdwNumberOfPendingEvents --;
						
						#endregion

						#region Processing of state machine: interaction unit

						if (clEvent.GetType() == typeof(StateMachineEventInteractionUnit))
						{
							#region [Begin] Set instance data for this event

							try
							{
								// The instance is stored before the range check, so the error
								// message and the finally block refer to the current event.
								// Methods that check boIsProcessing and read bInstance see this
								// event's instance while the state machine call below runs.
								m_clInstanceMemoryInteractionUnit.boIsProcessing = true;
						        m_clInstanceMemoryInteractionUnit.bInstance = clEvent.bInstance;
								
								// bInstance is a byte, so only 255 fails this check, and instances
								// 0 to 254 reach the state machine.
								if (clEvent.bInstance > 254)
								{
									throw new VisualStateInterfaceException("Invalid instance number: " + clEvent.bInstance.ToString("D"));
						        }
						        
								#endregion

                                #region Log event

                                // Each event is logged in the COMM category before the state
                                // machine call, so an event that fails still appears in the log.
                                m_clLogFile.WriteLine(ToString() + ".Process(); event: " + ((StateMachineEventInteractionUnit) clEvent).enEvent + "; instance: " + clEvent.bInstance, LogCategory.COMM);

                                #endregion

								#region Process event

                                byte bEvent = (byte) ((StateMachineEventInteractionUnit) clEvent).enEvent;
								byte bCommandResult;

								// A non-zero result is converted to its status code name and
								// thrown. That ends this pass, and the events still counted stay
								// in the queue for the next call.
								m_clStateMachineInteractionUnit.Process(ref clEvent.bInstance, ref bEvent, out bCommandResult);
								
								if (bCommandResult != 0)
								{
									throw new VisualStateInterfaceException("Visual state error code: " + ((Definitions.Common.StatusCodes) bCommandResult).ToString());
								}

								#endregion
							}
							catch (Exception e)
							{
								string strMsg = "Processing event failed: " + ((StateMachineEventInteractionUnit) clEvent).ToString();
								throw new VisualStateInterfaceException(strMsg, e);
							}
							finally
							{
								#region [End] Clear instance data for this event, regardless of situation whether error or NOT

								// Cleared in finally, so a failing event does not leave the flag
								// set. A flag left set would make every later Process call fail
								// the simultaneity check.
								m_clInstanceMemoryInteractionUnit.boIsProcessing = false;

								#endregion
							}
						}

						#endregion

						#region Processing of state machine: thermostat

						else if (clEvent.GetType() == typeof(StateMachineEventThermostat))
						{
							#region [Begin] Set instance data for this event

							try
							{
								m_clInstanceMemoryThermostat.boIsProcessing = true;
								m_clInstanceMemoryThermostat.bInstance = clEvent.bInstance;
								
								if (clEvent.bInstance > 8)
								{
									throw new VisualStateInterfaceException("Invalid instance number: " + clEvent.bInstance.ToString("D"));
								}

								#endregion
							}
							catch (Exception e)
							{
								string strMsg = "Processing event failed: " + ((StateMachineEventThermostat) clEvent).ToString();
								throw new VisualStateInterfaceException(strMsg, e);
							}
							finally
							{
								#region [End] Clear instance data for this event, regardless of situation whether error or NOT

								m_clInstanceMemoryThermostat.boIsProcessing = false;

								#endregion
							}
						}
						
						#endregion

						#region Unknown event

						else
						{
							// Any other event type aborts the pass. The dequeued event is gone,
							// and the remaining counted events wait for the next call.
							throw new VisualStateInterfaceException("Unknown event type: " + clEvent.ToString());
						}

						#endregion
					}

					#endregion
				}
			}
			catch (System.Exception e)
			{
				string strMsg = "Processing state machine failed.";
				// Process reports its failures instead of throwing them. Init therefore still arms
				// the auto trigger even when the initial reset pass fails.
				ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
			}
		}

		/// <summary>Adding an event to the state machine's event queue.</summary>
		/// <param name="clEvent">Event to be added.</param>
		public void AddEvent(StateMachineEvent clEvent)
		{
			try
			{
				// Public entry point for adding events, used by the preprocessing steps, the timer
				// callbacks and outside callers alike. The thread-safe queue allows these calls
				// from any thread.
				m_clEventQueue.Enqueue(clEvent);
			}
			catch (Exception e)
			{
				string strMsg = "Adding event failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>Count of current pending events waiting for being processed.</summary>
		/// <returns>Count of current pending events.</returns>
		public int sdwGetCountOfPendingEvents()
		{
			try
			{
				// Count is read without the process lock, so the result is a snapshot that timer
				// threads may change right after it is taken.
				return m_clEventQueue.Count;
			}
			catch (Exception e)
			{
				string strMsg = "Getting count of pending events failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>State machine initialization.</summary>
		public void Init()
		{
			try
			{
				#region Clear everything

				// Clearing first makes Init repeatable. Without it, a second Init would hit
				// duplicate keys when the configuration is read again. Pending events are
				// discarded as well.
				m_clInteractionUnitsByExternalObjects.Clear();
				m_clInteractionUnitsByInternalObjects.Clear();
				m_clInteractionUnitsByInstances.Clear();
				
				m_clEventQueue.Clear();

				#endregion

				#region Configuration

				ReadConfiguration();

				#endregion

				#region Visual state environment

				// State machine initialization: interaction unit
				byte bCommandResult;
				// The state machine is initialised only after the configuration has been read. A
				// non-zero result aborts Init before any reset event is queued or the timer is
				// armed.
				m_clStateMachineInteractionUnit.Init(out bCommandResult);
				if (bCommandResult != 0)
				{
					throw new VisualStateInterfaceException("Visual state error code: " + ((Definitions.Common.StatusCodes) bCommandResult).ToString());
				}

				#endregion

				#region Queuing SE_RESET events for state machine instances in dictionary

				// Every configured instance gets a reset event, including both sides of each
				// two-button pair. For example, one single button on instance 0 and one pair on
				// instances 2 and 3 queue three resets.
				foreach (ushort wInstance in m_clInteractionUnitsByInstances.Keys)
				{
					StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
					clEvent.bInstance = (byte) wInstance;
					clEvent.enEvent = Definitions.InteractionUnit.Events.SE_RESET;

					AddEvent(clEvent);
				}

				#endregion

				#region Processing

				// The reset events are processed synchronously by this call, before the auto
				// trigger is first armed below.
				Process();

				#endregion

				#region Triggering auto process

				// Arms the first shot. From here on, each OnProcessAutoTrigger callback arms the
				// next one.
				m_clProcessAutoTrigger.Change((long) m_dwProcessAutoTriggerTimeSpan, System.Threading.Timeout.Infinite);

				#endregion
			}
			catch (Exception e)
			{
				string strMsg = "Initialization of state machine failed.";
				throw new VisualStateInterfaceException(strMsg, e);
			}
		}

		/// <summary>(Up)Grading to constructor StateMachine - StateMachineThermostat.</summary>
		void clStateMachineConstructorThermostat()
		{
			// Only the instance memory is created for the thermostat part. Process checks its
			// processing flag together with the interaction unit flag.
			m_clInstanceMemoryThermostat = new InstanceMemory();
		}

		/// <summary>Event handler for button action timer.</summary>
		/// <param name="clTimerTriggerAsObject">Object of type: ActionTimerTrigger.</param>
        void OnButtonActionTimerExpired(object clTimerTriggerAsObject)
        {
            try
            {
                // Delivers the event that ButtonActionTimer scheduled, once its delay has passed.
                // The event is only queued here; Process handles it on a later tick.
                if (clTimerTriggerAsObject.GetType() == typeof(ActionTimerTrigger))
                {
                    ActionTimerTrigger clActionTimerTrigger = (ActionTimerTrigger) clTimerTriggerAsObject;

                    #region Enqueue event due to timer expired

                    AddEvent(clActionTimerTrigger.clEvent);

                    #endregion

                    #region Disposing timer

                    // The timer disposes of itself from its own callback, and the dictionary entry
                    // is removed afterwards. The instance can then start a new action timer
                    // without taking the replacement path in ButtonActionTimer.
                    if (clActionTimerTrigger.clTimer != null)
                    {
                        clActionTimerTrigger.clTimer.Dispose();
                        clActionTimerTrigger.clTimer = null;
                    }

                    #endregion

                    #region Removing entry from dictionary

                    // A missing entry is reported as an error, but only after the event has been
                    // queued, so the event is still delivered.
                    if (!m_clRunningActionTimerTriggers.Remove(clActionTimerTrigger.clEvent.bInstance))
                    {
                        throw new VisualStateInterfaceException("Instance: " + clActionTimerTrigger.clEvent.bInstance + " could not be removed from the dictionary: m_clRunningActionTimerTriggers");
                    }

                    #endregion
                }
                else
                {
					throw new VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.ToString());
				}
			}
            catch (Exception e)
            {
            	string strMsg = "OnButtonActionTimerExpired() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, e));
            }
		}

		/// <summary>Indication handling of storing scene.</summary>
		/// <param name="bInstance">Scene number.</param>
		/// <param name="enSceneInformation">Scene information, in case of start/stop storing.</param>
		private void StoringSceneIndication(byte bInstance, SceneInformation enSceneInformation)
		{
			// The callers in this class, SetLedOff and SetLedOn, require an active Process pass.
			// Subscribers therefore run on the processing thread while the process lock is held.
			if (OnStoringSceneIndication != null)
			{
				OnStoringSceneIndication(bInstance, enSceneInformation);
			}
		}

		/// <summary>Indication handling of locking state.</summary>
		/// <param name="bInstance">State machine instance.</param>
		/// <param name="enLockingState">Locking state</param>
		private void LockingIndication(byte bInstance, Locking.LockingState enLockingState)
		{
			if (OnLockingIndication != null)
			{
				OnLockingIndication(bInstance, enLockingState);
			}
		}

        #region Visual state environment implementation

		#region Module Scene

        /// <summary>
        /// Every buffer entry other than 2 is set to 3. The buffer is then stored into the current
        /// scene row and written out through StoreSceneValues. Example: [2, 0, 200] becomes [2, 3,
        /// 3] before storing.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_DeleteSceneValues()
        {
            try
            {
                for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
                {
                    if (m_abSceneBuffer[bIndex] != 2)
                    {
                        m_abSceneBuffer[bIndex] = 3;
                    }
                }

                // Storing needs an active Process pass to know the scene. Called outside one, the
                // buffer has already been changed, but StoreSceneValues reports an error and
                // nothing is written.
                m_clStateMachineInteractionUnit_Vs_StoreSceneValues();
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_DeleteSceneValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_IrAdaptButtonFunction(ref byte bCommand)
        {
            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_IrAdaptButtonFunction() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_IrAdaptSceneFunction(ref byte bCommand)
        {
            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_IrAdaptSceneFunction() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_IrSetLockTimer(ref ushort wLockTime)
        {
            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_IrSetLockTimer() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Copies the stored row of the current button's scene into the buffer, taking the 1-bit or
        /// 8-bit field according to each value type. The row is the low three bits of the button
        /// function, so a function value of 13 selects row 13 &amp; 7 = 5.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_LoadSceneValues()
        {
            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
					try
					{
                        byte bSceneNumber = (byte) ((byte) ((StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 7);
                        for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
                        {
                            if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width1Bit)
                            {
                                m_abSceneBuffer[bIndex] = (byte) m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue1Bit;
                            }
                            else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit)
                            {
                                m_abSceneBuffer[bIndex] = (byte) m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue8Bit;
                            }
                            else
                            {
                                throw new VisualStateInterfaceException("Unkown scene value datatype.");
                            }
                        }

                        // Resets the cursor, so the following request or write walk starts again
                        // at index 0.
                        m_bCurrentSceneValue = 0;
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
                    {
                        string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
                        throw new VisualStateInterfaceException(strMsg, e);
                    }
				}
				else
                {
                    throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_LoadSceneValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// The first pass sets markers. Entries equal to 3 become 4, then 8-bit entries that are
        /// not 2 and have no update flag become 3, so they are skipped. The second pass reads each
        /// remaining entry from its BCU object. Example: an unflagged 8-bit value ends as 3, while
        /// a 1-bit entry holding 3 becomes 4 and is then refreshed.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_ReadAllSceneObjectValues()
        {
            try
            {
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (m_abSceneBuffer[bIndex] == 3)
				    {
                    	m_abSceneBuffer[bIndex] = 4;
				    }

					// Substitute 8bit scene values if no update flag is set
					if ((m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit) &&
				        (m_abSceneBuffer[bIndex] != 2) &&
						((m_wSceneObjectUpdateFlags & (ushort) (1 << bIndex)) == 0))
				    {
                    	m_abSceneBuffer[bIndex] = 3;
				    }
				}

                for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
                {
                    if ((m_abSceneBuffer[bIndex] != 2) &&
                        (m_abSceneBuffer[bIndex] != 3))
                    {
                        byte bObjectNumber = 0;

						if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal != 65535)
						{
	                        bObjectNumber = (byte) m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal;
						}
						else
						{
							throw new VisualStateInterfaceException("Invalid reference for scene value communication object.");
						}

						// A read value of 2 is stored as 1 and a read value of 3 as 4. After this
						// shift a read value can never equal the markers 2 and 3 that the buffer
						// passes skip.
						byte[] abValue = m_clBcuInterface.abGetObjectValue(bObjectNumber);
						byte bSceneValue;

						if (abValue.Length <= 1)
						{
    		                bSceneValue = abValue[0];
						}
						else
						{
                            throw new VisualStateInterfaceException("Only object width 1..8bit is supported.");
						}
						
						// only valid values are read from BCU objects
						if (bSceneValue == 2)
						{
							// keep semantic of value because axis 1bit|8bit is different
							bSceneValue --;	
						}
						if (bSceneValue == 3)
						{
							// keep semantic of value because axis 1bit|8bit is different
							bSceneValue ++;	
						}

						m_abSceneBuffer[bIndex] = bSceneValue;
                    }
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ReadAllSceneObjectValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Works in three passes with the temp buffer. With access number 0, each entry not equal
        /// to 2 becomes 4 if it is a flagged 8-bit value and 3 otherwise; with any other access
        /// number, only flagged 1-bit entries not equal to 2 become 4. The middle pass reads the
        /// objects, and the last pass merges according to the marks.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_ReadSelectiveSceneObjectValues(ref byte bAccessNumber)
        {
            try
            {
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (bAccessNumber == 0)
					{
						if (m_abSceneBuffer[bIndex] != 2)
						{
							if ((m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit) &&
								((m_wSceneObjectUpdateFlags & (ushort) (1 << bIndex)) != 0))
						    {
								// Mark all 8 bit values, which have been updated prior
		                     	m_abSceneBuffer[bIndex] = 4;
						    }
						    else
						    {
								// Reset all others first
		                        m_abSceneBuffer[bIndex] = 3;
						    }
						}
				    }
				    else
					{
						// Mark all 1 bit values, which have been updated prior
						if ((m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width1Bit) &&
							(m_abSceneBuffer[bIndex] != 2) &&
							((m_wSceneObjectUpdateFlags & (ushort) (1 << bIndex)) != 0))
						{
						 	m_abSceneBuffer[bIndex] = 4;
						}
					}
				}

				// Reads every mapped object, whatever its mark, into the temp buffer, with the
				// same shift of 2 to 1 and 3 to 4 as ReadAllSceneObjectValues. Entries with
				// reference 65535 keep their previous temp value.
				for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
				{
					if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal != 65535)
					{
						byte bObjectNumber = (byte) m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal;

                        byte[] abValue = m_clBcuInterface.abGetObjectValue(bObjectNumber);
                        byte bSceneValue;

                        if (abValue.Length <= 1)
                        {
                            bSceneValue = abValue[0];
                        }
                        else
                        {
                            throw new VisualStateInterfaceException("Only object width 1..8bit is supported.");
                        }
						
						// only valid values are read from BCU objects
						if (bSceneValue == 2)
						{
							// keep semantic of value because axis 1bit|8bit is different
							bSceneValue --;	
						}
						if (bSceneValue == 3)
						{
							// keep semantic of value because axis 1bit|8bit is different
							bSceneValue ++;	
						}

                        m_abTempBuffer[bIndex] = bSceneValue;
                    }
                }

				// With access number 0, every entry not marked 2 or 3 takes the read value.
				// Otherwise, an unmarked 8-bit entry takes the read value only if it differs and
				// becomes 3 when it is equal; for example, buffer 120 and read 120 give 3. A 1-bit
				// entry takes the read value only if the first pass marked it 4.
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (bAccessNumber == 0)
					{
						if ((m_abSceneBuffer[bIndex] != 2) &&
                            (m_abSceneBuffer[bIndex] != 3))
						{
							m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
						}
					}
					else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit)
				    {
						if ((m_abSceneBuffer[bIndex] != 2) &&
                            (m_abSceneBuffer[bIndex] != 3))
						{
							if (m_abSceneBuffer[bIndex] != m_abTempBuffer[bIndex])
							{
								m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
							}
							else
							{
                                m_abSceneBuffer[bIndex] = 3;
							}
						}
					}
					else
			        {
			            if (m_abSceneBuffer[bIndex] == 4)
			            {
			                m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
			            }
					}
				}

				// Resets the cursor, so the next request or write walk starts at the first scene
				// value.
				m_bCurrentSceneValue = 0;
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ReadSelectiveSceneObjectValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Loads the current scene's stored row into the temp buffer. Only entries other than 2 and
        /// 3 are copied into the scene buffer; the others keep the buffer's current value. Example:
        /// temp [2, 1, 150] over buffer [0, 0, 0] gives [0, 1, 150].
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_ReloadSceneValues()
        {
            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
					try
					{
                		byte bSceneNumber = (byte) ((byte) ((StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 7);

                        for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
                        {
	                        if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width1Bit)
	                        {
                                m_abTempBuffer[bIndex] = (byte) m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue1Bit;
	                        }
	                        else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit)
                        	{
                                m_abTempBuffer[bIndex] = (byte) m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue8Bit;
	                        }
	                        else
	                        {
	                            throw new VisualStateInterfaceException("Unkown scene value datatype.");
	                        }
                        }

						for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
						{
							if ((m_abTempBuffer[bIndex] != 2) &&
                                (m_abTempBuffer[bIndex] != 3))
							{
								m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
							}
						}

                        m_bCurrentSceneValue = 0;
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
					{
						string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
						throw new VisualStateInterfaceException(strMsg, e);
					}
				}
				else
                {
                    throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ReloadSceneValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Clears every bit set by PreProcessScene, so the read methods afterwards see only updates
        /// that arrive after this call.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_ResetSceneUpdateFlags()
        {
            try
            {
                m_wSceneObjectUpdateFlags = 0;
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ResetSceneUpdateFlags() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_SetActuatorState(ref byte bCommand)
        {
            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_SetActuatorState() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_SetLedBrightness(ref byte bBrightness)
		{
		}

        /// <summary>
        /// Works only during a Process pass, on the current instance's button. Scene buttons report
        /// the storing indication as idle. Lockable buttons report Released and, when
        /// boSendOnUnlock is set, resend relative object 0. An instance missing from the map is
        /// ignored without an error.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_SetLedOff()
        {
            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
                    Configuration.InteractionUnit clInteractionUnit;
					if (m_clInteractionUnitsByInstances.TryGetValue(m_clInstanceMemoryInteractionUnit.bInstance, out clInteractionUnit))
					{
						if (clInteractionUnit.GetType() == typeof(StateMachineButton))
                        {
                            StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

							if ((clButton.enFunction == Configuration.ButtonFunction.Scene1) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene2) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene3) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene4) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene5) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene6) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene7) ||
							    (clButton.enFunction == Configuration.ButtonFunction.Scene8) ||
							    (clButton.enFunction == Configuration.ButtonFunction.SceneRecall) ||
							    (clButton.enFunction == Configuration.ButtonFunction.SceneRecallSave))
                            {
								StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.Idle);
							}

							if (clButton.boLockable)
							{
								LockingIndication(m_clInstanceMemoryInteractionUnit.bInstance, Locking.LockingState.Released);

								if (clButton.boSendOnUnlock)
								{
                                    // Relative object 0 maps to the button's own external object.
                                    // Reading it and writing the same value back therefore goes
                                    // through the same mapping, including the pair forwarding in
                                    // WriteObjectValue.
                                    byte bObjectNumber = 0;
                                    byte bValue = 0;
									m_clStateMachineInteractionUnit_Vs_bReadObjectValue(ref bObjectNumber, out bValue);
									m_clStateMachineInteractionUnit_Vs_WriteObjectValue(ref bObjectNumber, ref bValue);
								}
							}
                        }
						else
						{
							throw new VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
						}
					}
				}
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_SetLedOff() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

        /// <summary>
        /// For scene buttons, flashing mode 2 reports StoringStart and mode 0 reports StoringEnd.
        /// For lockable buttons, mode 3 reports Locked. Other modes raise nothing, and the color
        /// argument is not used.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_SetLedOn(ref byte bFlashingMode, ref byte bColor)
        {
            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
                    Configuration.InteractionUnit clInteractionUnit;
					if (m_clInteractionUnitsByInstances.TryGetValue(m_clInstanceMemoryInteractionUnit.bInstance, out clInteractionUnit))
					{
                        if (clInteractionUnit.GetType() == typeof(StateMachineButton))
                        {
                            StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

                            if ((clButton.enFunction == Configuration.ButtonFunction.Scene1) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene2) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene3) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene4) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene5) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene6) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene7) ||
                                (clButton.enFunction == Configuration.ButtonFunction.Scene8) ||
								(clButton.enFunction == Configuration.ButtonFunction.SceneRecall) ||
								(clButton.enFunction == Configuration.ButtonFunction.SceneRecallSave))
                            {
							    switch (bFlashingMode)
							    {
								    case 2:
								        {
											StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.StoringStart);
								        }
								        break;
								    case 0:
								        {
											StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.StoringEnd);
								        }
								        break;
							    }
							}

							if (clButton.boLockable)
							{
								switch (bFlashingMode)
								{
									case 3:
									    {
											LockingIndication(m_clInstanceMemoryInteractionUnit.bInstance, Locking.LockingState.Locked);
									    }
									    break;
								}
							}
						}
                	}
					else
					{
						throw new VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
					}
				}
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_SetLedOn() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

        /// <summary>
        /// Writes the scene buffer back into the current scene row, converting each byte to the
        /// 1-bit or 8-bit enum according to its value type. It then persists the whole
        /// configuration with Write, on the processing thread inside the process lock.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_StoreSceneValues()
        {
            try
            {
				if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					try
					{
						byte bSceneNumber = (byte) ((byte) ((StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 7);
						
						for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
                        {
                            if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width1Bit)
                            {
                                m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue1Bit = (Configuration.SceneValue1Bit) m_abSceneBuffer[bIndex];
                            }
                            else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Width8Bit)
                            {
                                m_clSceneConfiguration.aclScenes[bSceneNumber][bIndex].enSceneValue8Bit = (Configuration.SceneValue8Bit) m_abSceneBuffer[bIndex];
                            }
                            else
                            {
                                throw new VisualStateInterfaceException("Unkown scene value datatype.");
                            }
                        }

						m_clConfiguration.Write();
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
					{
						string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
						throw new VisualStateInterfaceException(strMsg, e);
					}
				}
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_StoreSceneValues() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Maps the relative number to the button's external object and writes a one-byte value. A
        /// mapping failure is only logged at error level and the method goes on, so the pair
        /// forwarding below still runs even when nothing was written.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_WriteObjectValue(ref byte bObjectNumber, ref byte bValue)
        {
            try
            {
                byte bObjectNumberFront;
				try
				{
					// Example: a button with external reference 40 and relative object 1 writes to
					// object 41.
					bObjectNumberFront = bMapObjectNumberInteractionUnit(bObjectNumber);

					byte[] abValue = new byte[1];
					abValue[0] = bValue;

					m_clBcuInterface.WriteObjectValue(bObjectNumberFront, abValue);
				}
				catch (InvalidObjectNumberException e)
				{
                    m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_WriteObjectValue(); " + e.Message, LogCategory.ERR);
                    m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_WriteObjectValue(); object value has not been written: 0x" + bValue.ToString("X2"), LogCategory.ERR);
				}

                StateMachineButton clButton;

				if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					try
					{
						clButton = (StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance];
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
					{
						string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
						throw new VisualStateInterfaceException(strMsg, e);
					}
				}
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

                #region State machine processing of events for corresponding FAB second bell

                // Only valid if control philosophy is FAIR with 2 buttons
                if (clButton.enControlPhilosophy == Configuration.ControlPhilosophy.Fair2ButtonsDimmer)
                {
                    // For BeamIT shutter pairs, the write is mirrored as an event for the
                    // neighbouring instance with the same external reference, not as a second
                    // write. Relative object 0 becomes the universal object event and 1 the
                    // shutter object event; any other number is an error.
                    if ((clButton.enFunction == Configuration.ButtonFunction.ShutterUpBeamIT) ||
                        (clButton.enFunction == Configuration.ButtonFunction.ShutterDownBeamIT))
                    {
                        StateMachineEventInteractionUnit clEventCorresponding = new StateMachineEventInteractionUnit();

						switch (bObjectNumber)
						{
							case 0:
								clEventCorresponding.enEvent = Definitions.InteractionUnit.Events.E_OBJECT_00_UNIVERSAL;
								break;
							case 1:
								clEventCorresponding.enEvent = Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;
								break;
							default:
								throw new VisualStateInterfaceException("Unknown visual state relative objecet number: " + bObjectNumber.ToString("D"));
						}
						
                        Configuration.InteractionUnit clInteractionUnitUp;
                        m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (m_clInstanceMemoryInteractionUnit.bInstance + 1), out clInteractionUnitUp);

                        Configuration.InteractionUnit clInteractionUnitDown;
                        m_clInteractionUnitsByInstances.TryGetValue((ushort) (byte) (m_clInstanceMemoryInteractionUnit.bInstance - 1), out clInteractionUnitDown);

                        try
                        {
                            if ((clInteractionUnitUp != null) &&
                                (clInteractionUnitUp.wObjectReferenceExternal == m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal))
                            {
                                clEventCorresponding.bInstance = (byte)(m_clInstanceMemoryInteractionUnit.bInstance + 1);
                                AddEvent(clEventCorresponding);
                            }
                            else if ((clInteractionUnitDown != null) &&
                                     (clInteractionUnitDown.wObjectReferenceExternal == m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal))
                            {
                                clEventCorresponding.bInstance = (byte)(m_clInstanceMemoryInteractionUnit.bInstance - 1);
                                AddEvent(clEventCorresponding);
                            }
                            else
                            {
                                throw new VisualStateInterfaceException("No valid shutter FAIR instance pair found.");
                            }
                        }
                        catch (System.Collections.Generic.KeyNotFoundException e)
                        {
                            string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
                            throw new VisualStateInterfaceException(strMsg, e);
                        }
                    }
                }

                #endregion
			}
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_WriteObjectValue() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

		#endregion

		#region Timer callback functions

        void m_clStateMachineInteractionUnit_Vs_ActuatorActionTimer(ref byte bEvent, ref uint dwTicks)
        {
            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ActuatorActionTimer() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Schedules an event for the current instance after wTicks times 5 ms, so 40 ticks give
        /// 200 ms. Counts of 0 or 1 queue the event immediately instead. In that case a scene
        /// terminated event is fanned out to every Scene1 to Scene8 button rather than sent to the
        /// current instance.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_ButtonActionTimer(ref byte bEvent, ref ushort wTicks)
		{
            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
                    StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();

                    clEvent.bInstance = m_clInstanceMemoryInteractionUnit.bInstance;
                    clEvent.enEvent = (Definitions.InteractionUnit.Events) bEvent;

                    if (wTicks <= 1)
                    {
						// Invalid timer times must not be splitted to all button instances
						// -> respectively just needed by SCENE instances
						if (clEvent.enEvent == Definitions.InteractionUnit.Events.E_SCENE_TERMINATED)
						{
							// The fan-out skips SceneRecall and SceneRecallSave buttons and any
							// entry that is not a button. It reaches the current instance only if
							// that instance is itself a Scene1 to Scene8 button.
							foreach (Configuration.InteractionUnit clInteractionUnit in m_clInteractionUnitsByInstances.Values)
							{
								if (clInteractionUnit.GetType() == typeof(StateMachineButton))
								{
									StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

									switch (clButton.enFunction)
									{
										case Configuration.ButtonFunction.Scene1:
										case Configuration.ButtonFunction.Scene2:
										case Configuration.ButtonFunction.Scene3:
										case Configuration.ButtonFunction.Scene4:
										case Configuration.ButtonFunction.Scene5:
										case Configuration.ButtonFunction.Scene6:
										case Configuration.ButtonFunction.Scene7:
										case Configuration.ButtonFunction.Scene8:
											break;
										default:
											continue;
									}

									StateMachineEventInteractionUnit clEventCorresponding = new StateMachineEventInteractionUnit();
									clEventCorresponding.bInstance = (byte) clInteractionUnit.wStateMachineInstance;
									clEventCorresponding.enEvent = Definitions.InteractionUnit.Events.E_SCENE_TERMINATED;

									AddEvent(clEventCorresponding);
								}
							}
						}
						else
						{
	                        AddEvent(clEvent);
						}
                    }
                    else
                    {
                    	// Both operands are unsigned and small, so the largest product is 65535
                    	// ticks times 5, which is 327675 ms.
                    	uint dwTime = wTicks * m_cdwTickTimeSpan;

						#region Starting new timer

                        ActionTimerTrigger clActionTimerTrigger;
                        // At most one action timer runs per instance. A timer still running for
                        // the same instance is disposed of and removed before the new one is
                        // created, and the replacement is logged as a warning, so only the newest
                        // delay delivers its event.
                        if (m_clRunningActionTimerTriggers.TryGetValue(clEvent.bInstance, out clActionTimerTrigger))
                        {
                            if (clActionTimerTrigger.clTimer != null)
                            {
                                clActionTimerTrigger.clTimer.Dispose();
                                clActionTimerTrigger.clTimer = null;
                            }

							#region Removing entry from dictionary

							if (!m_clRunningActionTimerTriggers.Remove(clActionTimerTrigger.clEvent.bInstance))
							{
								throw new VisualStateInterfaceException("Instance: " + clActionTimerTrigger.clEvent.bInstance + " could not be removed from the dictionary: m_clRunningActionTimerTriggers");
							}
		                    
							#endregion

                        	m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_ButtonActionTimer(); still running old timer disposed; event: " + ((StateMachineEventInteractionUnit) clActionTimerTrigger.clEvent).enEvent + "; instance: " + clActionTimerTrigger.clEvent.bInstance, LogCategory.WARN);
						}

                        ActionTimerTrigger clActionTimerTriggerNew = new ActionTimerTrigger();

						#region Registering new timer

						clActionTimerTriggerNew.clEvent = clEvent;
                        clActionTimerTriggerNew.clTimer = null;

                        try
                        {
                            // The entry is added before the timer is created, so it already exists
                            // when the callback runs, however short the delay is.
                            m_clRunningActionTimerTriggers.Add(clActionTimerTriggerNew.clEvent.bInstance, clActionTimerTriggerNew);
                        }
                        catch (System.ArgumentException e)
                        {
                            string strMsg = "Instance: " + clActionTimerTriggerNew.clEvent.bInstance + " already exists in the dictionary: m_clRunningActionTimerTriggers";
                            throw new VisualStateInterfaceException(strMsg, e);
                        }

                        clActionTimerTriggerNew.clTimer = new System.Threading.Timer(m_clCallbackButtonActionTimer, clActionTimerTriggerNew, (long) dwTime, System.Threading.Timeout.Infinite);

						#endregion

						#endregion
					}
                }
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_ButtonActionTimer() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

        void m_clStateMachineInteractionUnit_Vs_IrActionTimer(ref byte bEvent, ref ushort wTicks)
        {
        }

		#endregion

        #region Functions with return value

        void m_clStateMachineInteractionUnit_Vs_bCheck2ndButton(out byte bReturnValue)
		{
			bReturnValue = 0;

			try
			{
				bReturnValue = 0;
			}
			catch (System.Exception clE)
			{
				string strMsg = "m_clStateMachineInteractionUnit_Vs_bCheck2ndButton() failed.";
				ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
			}
		}

        void m_clStateMachineInteractionUnit_Vs_bCheckLogicFunction(ref byte bSwitchObject, ref byte bLogicObject, out byte bReturnValue)
		{
			bReturnValue = 0;
		}

        void m_clStateMachineInteractionUnit_Vs_bCheckRemoteActivity(out byte bReturnValue)
		{
			bReturnValue = 0;

            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bCheckRemoteActivity() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

        void m_clStateMachineInteractionUnit_Vs_bGetActuatorState(out byte bReturnValue)
		{
			bReturnValue = 0;

            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bGetActuatorState() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Returns the current button's bValue. Outside a Process pass, or for an instance missing
        /// from the map, it reports the error and returns 0.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_bGetButtonValue(out byte bReturnValue)
        {
            bReturnValue = 0;

            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
					try
					{
                    	bReturnValue = ((StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).bValue;
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
					{
						string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
						throw new VisualStateInterfaceException(strMsg, e);
					}
				}
				else
                {
                    throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bGetButtonValue() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Returns the current button's bSceneNumber, with the same fallback to 0 and the same
        /// error reporting as bGetButtonValue.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_bGetSceneNumber(out byte bReturnValue)
        {
            bReturnValue = 0;

            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
					try
					{
                    	bReturnValue = ((StateMachineButton) m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).bSceneNumber;
					}
					catch (System.Collections.Generic.KeyNotFoundException e)
					{
						string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
						throw new VisualStateInterfaceException(strMsg, e);
					}
				}
				else
                {
                    throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bGetSceneNumber() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        void m_clStateMachineInteractionUnit_Vs_bIrGetButtonFunction(out byte bReturnValue)
        {
            bReturnValue = 0;

            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bIrGetButtonFunction() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Relative object 24 is not read from the BCU but answered from the lock state that
        /// PreProcessLock stored for this instance. Every other relative number goes through the
        /// external object mapping and has to fit in one byte.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_bReadObjectValue(ref byte bObjectNumber, out byte bReturnValue)
        {
            bReturnValue = 0;

            try
            {
                if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
                {
					// API methods recall, need to be mapped to their objects explicitly
					// Finally they return internally read object values cause they are not transfered via EIB
					if (bObjectNumber == 24)
					{
						bReturnValue = m_abLockObjectValues[m_clInstanceMemoryInteractionUnit.bInstance];
					}
					else
					{
						byte bObjectNumberFront = bMapObjectNumberInteractionUnit(bObjectNumber);

						byte[] abValue = m_clBcuInterface.abGetObjectValue(bObjectNumberFront);
						
                    	if (abValue.Length <= 1)
						{
							bReturnValue = abValue[0];
                    	}
						else
						{
                            throw new VisualStateInterfaceException("Only object width 1..8bit is supported.");
						}
                	}
				}
				else
				{
					throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
			}
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bReadObjectValue() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Advances the shared cursor past entries marked 2 and past all 1-bit values. It requests
        /// a read of the next 8-bit object, returns its index and moves past it. At the end it
        /// returns 15 until a load, reload or selective read resets the cursor. Example: types
        /// [1-bit, 8-bit, 8-bit] with buffer [0, 2, 50] return 2, then 15.
        /// </summary>
        void m_clStateMachineInteractionUnit_Vs_bRequestNextSceneObjectValue(out byte bReturnValue)
        {
            bReturnValue = 0;

            try
            {
                byte bObjectNumber = 0;

                #region Scene value index determination

                while (m_bCurrentSceneValue < m_clSceneConfiguration.aclSceneValueObjects.Length)
                {
                    if ((m_abSceneBuffer[m_bCurrentSceneValue] == 2) ||
                        (m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].enSceneValueType == Configuration.SceneValueType.Width1Bit))
                    {
                        m_bCurrentSceneValue ++;
                    }
                    else
                    {
                        if (m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal != 65535)
						{
	                        bObjectNumber = (byte) m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal;
						}
						else
						{
							throw new VisualStateInterfaceException("Invalid reference for scene value communication object.");
						}

						break;
                    }
                }

                #endregion

                if (m_bCurrentSceneValue >= m_clSceneConfiguration.aclSceneValueObjects.Length)
                {
                    bReturnValue = 15;
                }
                else
                {
                    m_clBcuInterface.ReadObjectValue(bObjectNumber);
                    bReturnValue = m_bCurrentSceneValue;
                    m_bCurrentSceneValue++;
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bRequestNextSceneObjectValue() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

		/// <summary>
		/// Uses the same cursor walk as the request, but it skips entries marked 2 or 3 of either
		/// width and writes the buffered byte to the object. Example: buffer [1, 3, 200] returns
		/// index 0, then index 2, then 15.
		/// </summary>
		void m_clStateMachineInteractionUnit_Vs_bWriteNextSceneObjectValue(out byte bReturnValue)
		{
            bReturnValue = 0;

            try
            {
                byte bObjectNumber = 0;

                #region Scene value index determination

                while (m_bCurrentSceneValue < m_clSceneConfiguration.aclSceneValueObjects.Length)
                {
                    if ((m_abSceneBuffer[m_bCurrentSceneValue] == 2) ||
                        (m_abSceneBuffer[m_bCurrentSceneValue] == 3))
                    {
                        m_bCurrentSceneValue ++;
                    }
                    else
                    {
                        if (m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal != 65535)
						{
	                        bObjectNumber = (byte) m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal;
						}
						else
						{
							throw new VisualStateInterfaceException("Invalid reference for scene value communication object.");
						}

						break;
                    }
                }

                #endregion

                if (m_bCurrentSceneValue >= m_clSceneConfiguration.aclSceneValueObjects.Length)
                {
					bReturnValue = 15;
				}
				else
				{
					byte[] abValue = new byte[1];
					abValue[0] = m_abSceneBuffer[m_bCurrentSceneValue];

					m_clBcuInterface.WriteObjectValue(bObjectNumber, abValue);

					bReturnValue = m_bCurrentSceneValue;
					m_bCurrentSceneValue++;
				}
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_bWriteNextSceneObjectValue() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
		}

		#endregion

		#region future usage

        void m_clStateMachineInteractionUnit_Vs_wIrGetLockTimer(out ushort wReturnValue)
		{
			wReturnValue = 0;

            try
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_Vs_wIrGetLockTimer() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

		#endregion

		#region Configuration

        /// <summary>
        /// Packs the scene settings: scene mode is shifted up by 2 and the remote call flag up by
        /// 7, so mode 1 with remote 1 gives 0x84. The scene delay is converted to 5 ms ticks, so
        /// 100 gives 20. On failure, the values set so far are returned, starting from 0, 0 and 20.
        /// </summary>
        void m_clStateMachineInteractionUnit_GetStaticConfiguration(out byte bLedBrightnessReduction, out byte bSceneFunc, out ushort wSceneDelay)
        {
            bLedBrightnessReduction = 0;
            bSceneFunc = 0;
            wSceneDelay = 20;

            try
            {
                bSceneFunc |= (byte) ((byte) m_clSceneConfiguration.enSceneMode << 2);

                bSceneFunc |= (byte) ((byte) m_clSceneConfiguration.enSceneCallRemote << 7);

                wSceneDelay = (ushort) (m_clSceneConfiguration.bSceneDelay / m_cdwTickTimeSpan);
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_GetStaticConfiguration() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

        /// <summary>
        /// Returns per-instance settings: the button function as its enum value, and a lock mode of
        /// 16 | behavior &lt;&lt; 2 | 1. Lockable buttons also get one enable bit at the instance
        /// modulo 32. Example: behavior value 2 on lockable instance 35 gives lock mode 25 and
        /// enable 0x00000008. An unknown instance leaves every output at 0.
        /// </summary>
        void m_clStateMachineInteractionUnit_GetDynamicConfiguration(ref byte bInstance, out byte bButtonFunc, out byte bButtonFuncExt, out byte bLedMode, out byte bButtonLockMode, out uint dwButtonLockEnable)
        {
			bButtonFunc = 0;
			bButtonFuncExt = 0;
			bLedMode = 0;
			bButtonLockMode = 0;
			dwButtonLockEnable = 0;
			
            try
            {
                Configuration.InteractionUnit clInteractionUnit;
                if (m_clInteractionUnitsByInstances.TryGetValue(bInstance, out clInteractionUnit))
                {
                	if (clInteractionUnit.GetType() == typeof(StateMachineButton))
                    {
                        StateMachineButton clButton = (StateMachineButton) clInteractionUnit;

						bButtonFunc = (byte) clButton.enFunction;

						bButtonLockMode = (byte)
                        (
							(
								16 |
								(byte) clButton.enLockBehavior << 2 |
								1
                            )
                        );
                        

                        if (clButton.boLockable)
                        {
                            dwButtonLockEnable = (uint) (1 << bInstance % 32);
                        }
                        else
                        {
                            dwButtonLockEnable = 0;
                        }
                    }
                    else
                    {
                        throw new VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
                    }
                }
            }
            catch (System.Exception clE)
            {
                string strMsg = "m_clStateMachineInteractionUnit_GetDynamicConfiguration() failed.";
                ExceptionOccured(new VisualStateInterfaceException(strMsg, clE));
            }
        }

		#endregion

        #region Internal functions

        /// <summary>
        /// Adds the relative object number to the current instance's external reference. A sum
        /// above 255, or an instance whose reference is 65535, throws InvalidObjectNumberException,
        /// which WriteObjectValue only logs. For example, reference 250 with relative 6 gives 256
        /// and fails, while 250 with relative 5 gives 255.
        /// </summary>
        private byte bMapObjectNumberInteractionUnit(byte bObjectNumber)
        {
			#region Mapping object number of state machine of InteractionUnit to front side value
			
			ushort wObjectNumberFront;
			byte bObjectNumberFront;
			
			if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
			{
				try
				{
					wObjectNumberFront = m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal;

					if (wObjectNumberFront != 65535)
					{
						wObjectNumberFront += bObjectNumber;

						if (wObjectNumberFront > 255)
						{
							throw new InvalidObjectNumberException("Object number could not be mapped successfully: " + wObjectNumberFront + ", instance: " + m_clInstanceMemoryInteractionUnit.bInstance);
						}

						bObjectNumberFront = (byte) wObjectNumberFront;
					}
					else
					{
						throw new InvalidObjectNumberException("Object number could not be mapped successfully: " + wObjectNumberFront + ", instance: " + m_clInstanceMemoryInteractionUnit.bInstance);
					}
				}
				catch (System.Collections.Generic.KeyNotFoundException e)
				{
					string strMsg = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new VisualStateInterfaceException(strMsg, e);
				}
			}
			else
			{
				throw new VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
			}
			
			#endregion

        	return bObjectNumberFront;
        }
        
       	#endregion

        #endregion
    }
}
