/*
 * Turns object updates from the BCU interface and the table manager into queued events for a
 * native interaction-unit state machine, and serves that machine's callbacks. Init builds lookup
 * tables from the configuration. Each update is matched through these tables, handed to a one-shot
 * thread-pool timer, and turned into a StateMachineEventInteractionUnit in m_clEventQueue. A
 * self-re-arming timer drains the queue under m_clProcessLock and records the current instance in
 * m_clInstanceMemoryInteractionUnit, which is how the callbacks find the button being processed.
 * The callbacks read and write bus objects, run the scene buffers against the scene configuration,
 * start per-instance action timers that queue more events, and raise indication events. The
 * process timer is created stopped and only Init starts it; timer and callback paths report
 * failures through OnExceptionOccured instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace VisualStateInterface
{
	public partial class StateMachine
	{
		/// <summary>
		/// ''' Represents method to be called in case of exception in instance of <see cref="StateMachine"></see>
		/// </summary>
		public delegate void ExceptionOccuredEventHandler(Exception clException);

		#region Constants
		/// <summary>
		/// ''' Minimum time span in which the process auto trigger is executed; in [ms]
		/// </summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanMin = 20;

		/// <summary>
		/// ''' Maximum time span in which the process auto trigger is executed; in [ms]
		/// </summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanMax = 1000;

		/// <summary>
		/// ''' Default time span in which the process auto trigger is executed; in [ms]
		/// </summary>
		private const uint m_cdwProcessAutoTriggerTimeSpanDefault = 50;

		/// <summary>
		/// ''' File name of log file
		/// </summary>
		private const string m_cstrFileNameLogFile = "LogFile.txt";

		/// <summary>
		/// ''' Tick time span in [ms]
		/// </summary>
		private const uint m_cdwTickTimeSpan = 5;
		#endregion

		#region HeartBeat event handling
		/// <summary>
		/// ''' Represents method to be called in case of heart beat in instance of <see cref="StateMachine"></see>
		/// </summary>
		public event HeartBeatDelegate HeartBeat;
		#endregion

		#region Attributes
		/// <summary>
		/// ''' Heart beat in [ms]
		/// </summary>
		private int m_sdwLastHeartBeat;

		/// <summary>
		/// ''' MSP interface
		/// </summary>
		private BcuInterfacing.BcuInterface m_clBcuInterface;

		/// <summary>
		/// ''' Table manager
		/// </summary>
		private TableManagement.TableManager m_clTableManager;

		/// <summary>
		/// ''' Configuration
		/// </summary>
		private Configuration.Config m_clConfiguration;

		/// <summary>
		/// ''' General settings
		/// </summary>
		private Configuration.GeneralSettings m_clGeneralSettings;

		/// <summary>
		/// ''' Scene configuration
		/// </summary>
		private Configuration.SceneConfiguration m_clSceneConfiguration;

		/// <summary>
		/// ''' FIFO event queue
		/// </summary>
		private GenericCollection.QueueThreadSafe<StateMachineEvent> m_clEventQueue;

		/// <summary>
		/// ''' Timer callback for pre-processing of general triggers
		/// </summary>
		private System.Threading.TimerCallback m_clPreProcessGeneralTriggerCallback;

		/// <summary>
		/// ''' Lock for <see cref="PreProcessGeneral(StateMachineButton)" />
		/// </summary>
		private object m_clPreProcessGeneralLock;

		/// <summary>
		/// ''' Timer callback for pre-processing of lock triggers
		/// </summary>
		private System.Threading.TimerCallback m_clPreProcessLockTriggerCallback;

		/// <summary>
		/// ''' Lock for <see cref="PreProcessLock(StateMachineButton, byte[])" />
		/// </summary>
		private object m_clPreProcessLockLock;

		/// <summary>
		/// ''' List for all active timer event references, required to prevent .Net from Garbage Collection [true Timer references object]
		/// </summary>
		private System.Collections.Generic.List<System.Threading.Timer> m_clTimerReferences;

		/// <summary>
		/// ''' Auto trigger timer for processing of the state machine
		/// </summary>
		private System.Threading.Timer m_clProcessAutoTrigger;

		/// <summary>
		/// ''' Timer Callback for auto trigger timer
		/// </summary>
		private System.Threading.TimerCallback m_clCallbackProcessAutoTrigger;

		/// <summary>
		/// ''' Locking object for processing of state machine
		/// </summary>
		private object m_clProcessLock;

		/// <summary>
		/// ''' Time span in which the process auto trigger is executed; in [ms]
		/// </summary>
		private uint m_dwProcessAutoTriggerTimeSpan;

		/// <summary>
		/// ''' Dictionary of all active action time trigger objects (key: instance)
		/// </summary>
		private System.Collections.Generic.Dictionary<byte, ActionTimerTrigger> m_clRunningActionTimerTriggers;

		/// <summary>
		/// ''' Base directory
		/// </summary>
		private string m_strDirectoryBase;

		/// <summary>
		/// ''' Log file
		/// </summary>
		private FileHandling.Logging.FileLoggerTxt m_clLogFile;
		#endregion

		#region Constructors
		/// <summary>
		/// ''' Creates the state machine with the default process auto trigger time span
		/// </summary>
		public StateMachine(Configuration.Config clConfiguration, BcuInterfacing.BcuInterface clBcuInterface, TableManagement.TableManager clTableManager, string strDirectoryBase, FileHandling.Logging.LogLevel enLogLevel)
		{
			// Starts from the 50 ms default; clStateMachineConstructorCommon would also fall back
			// to this value for any span outside the allowed range.
			uint dwProcessAutoTriggerTimeSpan = m_cdwProcessAutoTriggerTimeSpanDefault;
			clStateMachineConstructorCommon(clConfiguration, clBcuInterface, clTableManager, dwProcessAutoTriggerTimeSpan, strDirectoryBase, enLogLevel);
		}

		/// <summary>
		/// ''' Creates the state machine with the given process auto trigger time span in [ms]
		/// </summary>
		public StateMachine(Configuration.Config clConfiguration, BcuInterfacing.BcuInterface clBcuInterface, TableManagement.TableManager clTableManager, uint dwProcessAutoTriggerTimeSpan, string strDirectoryBase, FileHandling.Logging.LogLevel enLogLevel)
		{
			clStateMachineConstructorCommon(clConfiguration, clBcuInterface, clTableManager, dwProcessAutoTriggerTimeSpan, strDirectoryBase, enLogLevel);
		}

		/// <summary>
		/// Shared body of both constructors. It validates the three collaborators, prepares the
		/// base directory and log file, creates the queue, locks, timer callbacks and dictionaries,
		/// and then subscribes to object updates. Every failure, including the explicit null
		/// checks, comes out as one VisualStateInterfaceException, "Creating state machine
		/// failed.", with the detail as its inner exception.
		/// </summary>
		private void clStateMachineConstructorCommon(Configuration.Config clConfiguration, BcuInterfacing.BcuInterface clBcuInterface, TableManagement.TableManager clTableManager, uint dwProcessAutoTriggerTimeSpan, string strDirectoryBase, FileHandling.Logging.LogLevel enLogLevel)
		{
			try
			{
				// A null configuration, interface or table manager is rejected before anything is
				// allocated, so a half-built instance is never subscribed to updates.
				if (clConfiguration != null)
				{
					m_clConfiguration = clConfiguration;
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("There is not provided a valid configuration.");
				}

				if (clBcuInterface != null)
				{
					m_clBcuInterface = clBcuInterface;
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("There is not provided a valid MSP interface.");
				}

				if (clTableManager != null)
				{
					m_clTableManager = clTableManager;
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("There is not provided a valid table manager.");
				}

				// The directory is created first so that the log file below can be opened inside
				// it; an existing directory is reused as it is.
				if (!System.IO.Directory.Exists(strDirectoryBase))
				{
					System.IO.Directory.CreateDirectory(strDirectoryBase);
				}
				m_strDirectoryBase = strDirectoryBase;

				// A span outside 20..1000 ms silently falls back to the 50 ms default instead of
				// failing: 10 gives 50, 500 stays 500, and 1000 is still accepted.
				if (dwProcessAutoTriggerTimeSpan >= m_cdwProcessAutoTriggerTimeSpanMin && dwProcessAutoTriggerTimeSpan <= m_cdwProcessAutoTriggerTimeSpanMax)
				{
					m_dwProcessAutoTriggerTimeSpan = dwProcessAutoTriggerTimeSpan;
				}
				else
				{
					m_dwProcessAutoTriggerTimeSpan = m_cdwProcessAutoTriggerTimeSpanDefault;
				}

				// General and scene settings stay null until ReadConfiguration fills them during
				// Init.
				m_clGeneralSettings = null;
				m_clSceneConfiguration = null;
				m_clEventQueue = new GenericCollection.QueueThreadSafe<StateMachineEvent>();
				// Each callback delegate is created once and reused for every one-shot
				// pre-processing timer.
				m_clPreProcessGeneralTriggerCallback = new System.Threading.TimerCallback(OnPreProcessGeneralTrigger);
				m_clPreProcessGeneralLock = new object();
				m_clPreProcessLockTriggerCallback = new System.Threading.TimerCallback(OnPreProcessLockTrigger);
				m_clPreProcessLockLock = new object();
				// Holds every pending pre-processing timer so it stays reachable until it fires.
				// Null entries are free slots that later triggers reuse.
				m_clTimerReferences = new System.Collections.Generic.List<System.Threading.Timer>();
				m_clCallbackProcessAutoTrigger = new System.Threading.TimerCallback(OnProcessAutoTrigger);
				// The process timer is created stopped, with infinite due time and period. Init
				// starts it, and OnProcessAutoTrigger re-arms it after each run.
				m_clProcessAutoTrigger = new System.Threading.Timer(m_clCallbackProcessAutoTrigger, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				m_clProcessLock = new object();
				m_clRunningActionTimerTriggers = new System.Collections.Generic.Dictionary<byte, ActionTimerTrigger>();
				// The log file lives in the base directory. The dashed line is the first entry
				// this instance writes.
				m_clLogFile = new FileHandling.Logging.FileLoggerTxt(System.IO.Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
				m_clLogFile.WriteLine("-------------------------------------------------", FileHandling.Logging.LogCategory.Info);

				// Subscribing comes after every field above is set, because the handlers use the
				// queue, the timer list and the callbacks as soon as an update arrives.
				m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
				m_clTableManager.OnObjectUpdated += m_clTableManager_OnObjectUpdated;

				// The interaction-unit and thermostat set-up runs last, once the shared fields
				// exist.
				clStateMachineConstructorInteractionUnit();
				clStateMachineConstructorThermostat();
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Creating state machine failed.", clException);
			}
		}
		#endregion

		#region ExceptionOccured event handling
		/// <summary>
		/// ''' Represents method to be called in case of exception in instance of <see cref="StateMachine"></see>
		/// </summary>
		public event StateMachine.ExceptionOccuredEventHandler OnExceptionOccured;

		/// <summary>
		/// Forwards an exception to the OnExceptionOccured subscribers. With no subscriber the
		/// exception is dropped, so every path that reports through here fails without a trace.
		/// </summary>
		private void ExceptionOccured(Exception clException)
		{
			if (OnExceptionOccured != null)
			{
				OnExceptionOccured(clException);
			}
		}
		#endregion

		#region Object update handling
		/// <summary>
		/// Handles an update from the BCU interface. Objects that are not in
		/// m_clInteractionUnitsByExternalObjects are ignored. A registered object must carry
		/// exactly one byte. A button is passed to a pre-processing timer, while a scene value
		/// object only sets its update flag. Errors are reported instead of thrown, since this runs
		/// as an event handler of the interface.
		/// </summary>
		private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
		{
			try
			{
				Configuration.InteractionUnit clInteractionUnit;
				// The byte object number widens to the ushort key, so only external references
				// 0..255 can match here.
				if (m_clInteractionUnitsByExternalObjects.TryGetValue(bObjectNumber, out clInteractionUnit))
				{
					if (abObjectValue.Length != 1)
					{
						throw new Exceptions.VisualStateInterfaceException("Invalid object value width [byte]: " + abObjectValue.Length + "; object number: " + bObjectNumber);
					}

					// GetType is compared exactly, so a subclass of either type counts as
					// unsupported and is reported.
					if (clInteractionUnit.GetType() == typeof(StateMachineButton))
					{
						StateMachineButton clButton = (StateMachineButton)clInteractionUnit;
						PreProcessGeneralTrigger(clButton);
					}
					else if (clInteractionUnit.GetType() == typeof(Configuration.SceneConfiguration.SceneValueObject))
					{
						Configuration.SceneConfiguration.SceneValueObject clSceneValueObject = (Configuration.SceneConfiguration.SceneValueObject)clInteractionUnit;
						PreProcessScene(clSceneValueObject);
					}
					else
					{
						throw new Exceptions.VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType());
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("Processing of updated external object failed.", clException));
			}
		}

		/// <summary>
		/// Handles an update from the table manager. Numbers below 256 are rejected, which keeps
		/// internal object numbers apart from the byte-wide external ones. Only lock copies of
		/// buttons are registered under internal references; their single byte is a locking state,
		/// and the raw bytes go on to PreProcessLockTrigger.
		/// </summary>
		private void m_clTableManager_OnObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
		{
			try
			{
				if (wObjectNumber < 256)
				{
					throw new Exceptions.VisualStateInterfaceException("Invalid internal object number: " + wObjectNumber);
				}

				Configuration.InteractionUnit clInteractionUnit;
				if (m_clInteractionUnitsByInternalObjects.TryGetValue(wObjectNumber, out clInteractionUnit))
				{
					if (abObjectValue.Length != 1)
					{
						throw new Exceptions.VisualStateInterfaceException("Invalid object value width [byte]: " + abObjectValue.Length + "; object number: " + wObjectNumber);
					}

					// Any other registered type throws, so this table is meant to hold only
					// buttons.
					if (clInteractionUnit.GetType() == typeof(StateMachineButton))
					{
						StateMachineButton clButton = (StateMachineButton)clInteractionUnit;
						PreProcessLockTrigger(clButton, abObjectValue);
					}
					else
					{
						throw new Exceptions.VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType());
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("Processing of updated internal object failed.", clException));
			}
		}
		#endregion

		#region Pre-processing
		/// <summary>
		/// Moves PreProcessGeneral onto a thread-pool thread. It claims the first null slot in
		/// m_clTimerReferences, or appends one, and starts a one-shot timer with zero due time
		/// whose state is a TimerTrigger carrying the slot and the button. Example: slots [T, null,
		/// T] reuse slot 1, and [T, T] append slot 2. Keeping the timer in the list keeps it alive
		/// until OnPreProcessGeneralTrigger frees the slot.
		/// </summary>
		private void PreProcessGeneralTrigger(StateMachineButton clButton)
		{
			try
			{
				bool boFreePositionFound = false;
				int sdwPosition;
				for (sdwPosition = 0; sdwPosition < m_clTimerReferences.Count; sdwPosition++)
				{
					if (m_clTimerReferences[sdwPosition] == null)
					{
						boFreePositionFound = true;
						break;
					}
				}
				if (!boFreePositionFound)
				{
					// When the loop finds no free slot it ends at Count, so inserting there
					// appends a new slot at the end.
					m_clTimerReferences.Insert(sdwPosition, null);
				}

				TimerTrigger clTimerTrigger = new TimerTrigger();
				clTimerTrigger.sdwTimerReferencePosition = sdwPosition;
				clTimerTrigger.clButton = clButton;
				// A due time of 0 and a period of Infinite fire the callback exactly once, as soon
				// as a pool thread is free.
				System.Threading.Timer clTimer = new System.Threading.Timer(m_clPreProcessGeneralTriggerCallback, clTimerTrigger, 0, System.Threading.Timeout.Infinite);
				m_clTimerReferences[sdwPosition] = clTimer;
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("PreProcessGeneralTrigger() failed.", clException);
			}
		}

		/// <summary>
		/// Timer callback. It first disposes the stored timer and nulls its slot so the slot can be
		/// reused, then runs PreProcessGeneral. Exceptions are reported because nothing above a
		/// timer callback would catch them.
		/// </summary>
		private void OnPreProcessGeneralTrigger(object clTimerTriggerAsObject)
		{
			try
			{
				if (clTimerTriggerAsObject.GetType() == typeof(TimerTrigger))
				{
					TimerTrigger clTimerTrigger = (TimerTrigger)clTimerTriggerAsObject;
					// The slot is checked for null before it is disposed, so a slot that was
					// already cleared is simply skipped.
					if (m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] != null)
					{
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition].Dispose();
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] = null;
					}
					PreProcessGeneral(clTimerTrigger.clButton);
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.GetType());
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("OnPreProcessGeneralTrigger() failed.", clException));
			}
		}

		/// <summary>
		/// Uses the same slot-and-timer scheme as PreProcessGeneralTrigger. The TimerTrigger also
		/// carries the object value, so PreProcessLock can read the locking state from it on the
		/// pool thread.
		/// </summary>
		private void PreProcessLockTrigger(StateMachineButton clButton, byte[] abObjectValue)
		{
			try
			{
				bool boFreePositionFound = false;
				int sdwPosition;
				for (sdwPosition = 0; sdwPosition < m_clTimerReferences.Count; sdwPosition++)
				{
					if (m_clTimerReferences[sdwPosition] == null)
					{
						boFreePositionFound = true;
						break;
					}
				}
				if (!boFreePositionFound)
				{
					m_clTimerReferences.Insert(sdwPosition, null);
				}

				TimerTrigger clTimerTrigger = new TimerTrigger();
				clTimerTrigger.sdwTimerReferencePosition = sdwPosition;
				clTimerTrigger.clButton = clButton;
				clTimerTrigger.abObjectValue = abObjectValue;
				System.Threading.Timer clTimer = new System.Threading.Timer(m_clPreProcessLockTriggerCallback, clTimerTrigger, 0, System.Threading.Timeout.Infinite);
				m_clTimerReferences[sdwPosition] = clTimer;
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("PreProcessLockTrigger() failed.", clException);
			}
		}

		/// <summary>
		/// Timer callback for lock updates. It frees its slot the same way, runs PreProcessLock,
		/// and reports any failure.
		/// </summary>
		private void OnPreProcessLockTrigger(object clTimerTriggerAsObject)
		{
			try
			{
				if (clTimerTriggerAsObject.GetType() == typeof(TimerTrigger))
				{
					TimerTrigger clTimerTrigger = (TimerTrigger)clTimerTriggerAsObject;
					if (m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] != null)
					{
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition].Dispose();
						m_clTimerReferences[clTimerTrigger.sdwTimerReferencePosition] = null;
					}
					PreProcessLock(clTimerTrigger.clButton, clTimerTrigger.abObjectValue);
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.GetType());
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("OnPreProcessLockTrigger() failed.", clException));
			}
		}

		/// <summary>
		/// Queues the button's event for its own instance. The lock serializes this because several
		/// timer callbacks can run at once. For a two-button pair with a FAIR shutter function, the
		/// same event also goes to the partner instance: the neighbour one above or one below whose
		/// external reference equals this one's, with the upper neighbour checked first. Example:
		/// instances 4 and 5 share external reference 30, so an update on 4 also queues the event
		/// for 5.
		/// </summary>
		private void PreProcessGeneral(StateMachineButton clButton)
		{
			try
			{
				lock (m_clPreProcessGeneralLock)
				{
					StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
					// wStateMachineInstance is narrowed to byte to fit the event's instance field.
					clEvent.bInstance = (byte)clButton.wStateMachineInstance;
					clEvent.enEvent = clButton.enEventObject;
					AddEvent(clEvent);

					// Only FAIR shutter pairs get a partner event here; the other two-button
					// functions queue for their own instance only.
					if (clButton.enControlPhilosophy == Configuration.ButtonControlPhilosophy.TwoButtons)
					{
						if (clButton.enFunction == Configuration.ButtonFunction.ShutterFairUp || clButton.enFunction == Configuration.ButtonFunction.ShutterFairDown)
						{
							StateMachineEventInteractionUnit clEventPartner = new StateMachineEventInteractionUnit();
							clEventPartner.enEvent = clEvent.enEvent;

							Configuration.InteractionUnit clNextUnit;
							Configuration.InteractionUnit clPreviousUnit;
							// Byte arithmetic wraps, so instance 0 looks at 255 as its lower
							// neighbour and instance 255 looks at 0 as its upper one. A missing
							// neighbour leaves its out value null.
							m_clInteractionUnitsByInstances.TryGetValue((byte)(clEvent.bInstance + 1), out clNextUnit);
							m_clInteractionUnitsByInstances.TryGetValue((byte)(clEvent.bInstance - 1), out clPreviousUnit);
							try
							{
								// The indexer throws KeyNotFoundException when the instance itself
								// is not registered; the catch below rewraps it with the instance
								// number.
								if (clNextUnit != null && clNextUnit.wObjectReferenceExternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceExternal)
								{
									clEventPartner.bInstance = (byte)(clEvent.bInstance + 1);
									AddEvent(clEventPartner);
								}
								else if (clPreviousUnit != null && clPreviousUnit.wObjectReferenceExternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceExternal)
								{
									clEventPartner.bInstance = (byte)(clEvent.bInstance - 1);
									AddEvent(clEventPartner);
								}
								else
								{
									throw new Exceptions.VisualStateInterfaceException("No valid shutter FAIR instance pair found.");
								}
							}
							catch (KeyNotFoundException clException)
							{
								string strMessage = "Instance: " + clEvent.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
								throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
							}
						}
					}
				}
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Preprocessing general failed.", clException);
			}
		}

		/// <summary>
		/// Sets the update-flag bit of the first scene value object whose external reference
		/// matches; index 3 sets bit 0x0008. The scene read callbacks test these bits to tell which
		/// objects have arrived since the flags were last reset.
		/// </summary>
		private void PreProcessScene(Configuration.SceneConfiguration.SceneValueObject clSceneValueObject)
		{
			try
			{
				for (byte bIndex = 0; bIndex < m_clSceneConfiguration.aclSceneValueObjects.Length; bIndex++)
				{
					if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal == clSceneValueObject.wObjectReferenceExternal)
					{
						// The cast to ushort keeps bits for indices 0..15 only.
						m_wSceneObjectUpdateFlags |= (ushort)(1 << bIndex);
						break;
					}
				}
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Preprocessing scene failed.", clException);
			}
		}

		/// <summary>
		/// Applies a lock object update. The first value byte is taken as a LockingState; only
		/// Unlocked and Locked are accepted, and anything else throws. The state is stored per
		/// instance in m_abLockObjectValues, where relative object 24 is later read from, and the
		/// button's lock event is queued. For any two-button pair the partner gets the same stored
		/// state and the same event, so both halves lock together.
		/// </summary>
		private void PreProcessLock(StateMachineButton clButton, byte[] abObjectValue)
		{
			try
			{
				lock (m_clPreProcessLockLock)
				{
					// Only the first byte is read. The table manager handler has already required
					// a width of exactly one.
					Locking.LockingState enLockingState = (Locking.LockingState)abObjectValue[0];
					switch (enLockingState)
					{
						case Locking.LockingState.Unlocked:
						case Locking.LockingState.Locked:
							// This store happens before the event is queued, so Process always
							// reads the new state when it handles the lock event.
							m_abLockObjectValues[clButton.wStateMachineInstance] = (byte)enLockingState;

							StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
							clEvent.bInstance = (byte)clButton.wStateMachineInstance;
							clEvent.enEvent = clButton.enEventObject;
							AddEvent(clEvent);

							if (clButton.enControlPhilosophy == Configuration.ButtonControlPhilosophy.TwoButtons)
							{
								StateMachineEventInteractionUnit clEventPartner = new StateMachineEventInteractionUnit();
								clEventPartner.enEvent = clEvent.enEvent;

								Configuration.InteractionUnit clNextUnit;
								Configuration.InteractionUnit clPreviousUnit;
								m_clInteractionUnitsByInstances.TryGetValue((byte)(clEvent.bInstance + 1), out clNextUnit);
								m_clInteractionUnitsByInstances.TryGetValue((byte)(clEvent.bInstance - 1), out clPreviousUnit);
								try
								{
									// This pairing compares internal references, unlike the FAIR
									// shutter pairing, which compares external ones. Both halves
									// of a pair come from the same TButton, so their internal
									// references match.
									if (clNextUnit != null && clNextUnit.wObjectReferenceInternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceInternal)
									{
										m_abLockObjectValues[clEvent.bInstance + 1] = (byte)enLockingState;
										clEventPartner.bInstance = (byte)(clEvent.bInstance + 1);
										AddEvent(clEventPartner);
									}
									else if (clPreviousUnit != null && clPreviousUnit.wObjectReferenceInternal == m_clInteractionUnitsByInstances[clEvent.bInstance].wObjectReferenceInternal)
									{
										m_abLockObjectValues[clEvent.bInstance - 1] = (byte)enLockingState;
										clEventPartner.bInstance = (byte)(clEvent.bInstance - 1);
										AddEvent(clEventPartner);
									}
									else
									{
										throw new Exceptions.VisualStateInterfaceException("No valid 2-button philosophy instance pair found.");
									}
								}
								catch (KeyNotFoundException clException)
								{
									string strMessage = "Instance: " + clEvent.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
									throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
								}
							}
							break;

						default:
							throw new Exceptions.VisualStateInterfaceException("Invalid locking state: " + enLockingState);
					}
				}
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Preprocessing locking failed.", clException);
			}
		}
		#endregion

		#region Reading configuration
		/// <summary>
		/// The order matters. Two-button functions are chosen from the general settings, so those
		/// are read first. Scene value objects are registered in the external table before any
		/// button, so a button that reuses a scene object's reference fails as a duplicate.
		/// </summary>
		private void ReadConfiguration()
		{
			try
			{
				ReadConfigurationGeneralSettings();
				ReadConfigurationSceneConfiguration();
				ReadConfigurationInteractionUnits();
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Reading configuration failed.", clException);
			}
		}

		/// <summary>
		/// Scans every interaction unit on every page. If several GeneralSettings blocks exist, the
		/// last one wins; if there is none, reading fails.
		/// </summary>
		private void ReadConfigurationGeneralSettings()
		{
			try
			{
				m_clGeneralSettings = null;
				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
					foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
					{
						// The exact type match means a subclass of GeneralSettings is not picked
						// up.
						if (clInteractionUnit.GetType() == typeof(Configuration.GeneralSettings))
						{
							m_clGeneralSettings = (Configuration.GeneralSettings)clInteractionUnit;
						}
					}
				}

				if (m_clGeneralSettings == null)
				{
					throw new Exceptions.VisualStateInterfaceException("Configuration does not contain block: GeneralSettings.");
				}
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Reading general settings failed.", clException);
			}
		}

		/// <summary>
		/// Finds the scene configuration the same way, with the last one winning. If one exists,
		/// each scene value object with a set external reference is registered so that its bus
		/// updates reach PreProcessScene, and a duplicate reference throws. Without one, a default
		/// SceneConfiguration stands in so that the buffers and scene loops still have an array to
		/// work on. Both scene buffers get one byte per scene value object.
		/// </summary>
		private void ReadConfigurationSceneConfiguration()
		{
			try
			{
				m_clSceneConfiguration = null;
				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
					foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
					{
						if (clInteractionUnit.GetType() == typeof(Configuration.SceneConfiguration))
						{
							m_clSceneConfiguration = (Configuration.SceneConfiguration)clInteractionUnit;
						}
					}
				}

				if (m_clSceneConfiguration != null)
				{
					foreach (Configuration.SceneConfiguration.SceneValueObject clSceneValueObject in m_clSceneConfiguration.aclSceneValueObjects)
					{
						try
						{
							// 65535 marks an unset reference, and such an object is never
							// registered.
							if (clSceneValueObject.wObjectReferenceExternal != 65535)
							{
								m_clInteractionUnitsByExternalObjects.Add(clSceneValueObject.wObjectReferenceExternal, clSceneValueObject);
							}
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Communication object: " + clSceneValueObject.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}
					}
				}
				else
				{
					m_clSceneConfiguration = new Configuration.SceneConfiguration();
				}

				// The buffers are reallocated on every Init, which discards their earlier
				// contents.
				m_abSceneBuffer = new byte[m_clSceneConfiguration.aclSceneValueObjects.Length];
				m_abTempBuffer = new byte[m_clSceneConfiguration.aclSceneValueObjects.Length];
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Reading scene settings failed.", clException);
			}
		}

		/// <summary>
		/// Builds the lookup tables from the TButtons found directly on a page or one level inside
		/// a TContainer; deeper nesting is not searched. A two-button TButton becomes a left and a
		/// right StateMachineButton on consecutive instances, and any other TButton becomes one
		/// button. A registered button can also appear as a copy under external reference + 1 for a
		/// FAIR shutter, and as a copy under its internal reference for locking. Each copy has its
		/// own enEventObject, so the object number alone decides which event an update produces.
		/// </summary>
		private void ReadConfigurationInteractionUnits()
		{
			try
			{
				List<Configuration.TButton> clTButtons = new List<Configuration.TButton>();
				foreach (Configuration.Page clPage in m_clConfiguration.clPages)
				{
					foreach (Configuration.InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
					{
						if (clInteractionUnit.GetType() == typeof(Configuration.TButton))
						{
							clTButtons.Add((Configuration.TButton)clInteractionUnit);
						}
						else if (clInteractionUnit.GetType() == typeof(Configuration.TContainer))
						{
							// Only TButtons directly inside the container are taken; other
							// contained unit types are skipped without an error.
							foreach (Configuration.InteractionUnit clContainedUnit in clInteractionUnit.clInteractionUnits)
							{
								if (clContainedUnit.GetType() == typeof(Configuration.TButton))
								{
									clTButtons.Add((Configuration.TButton)clContainedUnit);
								}
							}
						}
					}
				}

				foreach (Configuration.TButton clTButton in clTButtons)
				{
					if (clTButton.enControlPhilosophy == Configuration.ButtonControlPhilosophy.TwoButtons)
					{
						// Both halves start as copies of the same TButton, so they share the
						// external and internal references that the partner searches match on.
						StateMachineButton clButtonLeft = new StateMachineButton(clTButton);
						StateMachineButton clButtonRight = new StateMachineButton(clTButton);
						// The right half takes the next instance number: left 6, right 7.
						clButtonRight.wStateMachineInstance++;
						// The right button keeps its state when locked and never resends on
						// unlock, so a pair sends once.
						clButtonRight.enLockBehavior = Configuration.LockBehavior.KeepStateAndLock;
						clButtonRight.boSendOnUnlock = false;

						// The left half gets the on, brighter or up side when enButtonFunctionLeft
						// is OnBrighterUp, and the opposite side otherwise; the right half always
						// gets the other one. Shutters also choose standard or FAIR functions by
						// enShutterPhilosophy. Any other function cannot be split into two buttons
						// and throws.
						switch (clTButton.enFunction)
						{
							case Configuration.ButtonFunction.SwitchOnOff:
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.ButtonFunctionLeft.OnBrighterUp)
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.SwitchOn;
									clButtonRight.enFunction = Configuration.ButtonFunction.SwitchOff;
								}
								else
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.SwitchOff;
									clButtonRight.enFunction = Configuration.ButtonFunction.SwitchOn;
								}
								break;

							case Configuration.ButtonFunction.DimBrighterDarker:
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.ButtonFunctionLeft.OnBrighterUp)
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.DimBrighter;
									clButtonRight.enFunction = Configuration.ButtonFunction.DimDarker;
								}
								else
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.DimDarker;
									clButtonRight.enFunction = Configuration.ButtonFunction.DimBrighter;
								}
								break;

							case Configuration.ButtonFunction.ShutterUpDown:
								if (m_clGeneralSettings.enButtonFunctionLeft == Configuration.ButtonFunctionLeft.OnBrighterUp)
								{
									if (m_clGeneralSettings.enShutterPhilosophy == Configuration.ShutterPhilosophy.Standard)
									{
										clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterUp;
										clButtonRight.enFunction = Configuration.ButtonFunction.ShutterDown;
									}
									else
									{
										clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterFairUp;
										clButtonRight.enFunction = Configuration.ButtonFunction.ShutterFairDown;
									}
								}
								else if (m_clGeneralSettings.enShutterPhilosophy == Configuration.ShutterPhilosophy.Standard)
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterDown;
									clButtonRight.enFunction = Configuration.ButtonFunction.ShutterUp;
								}
								else
								{
									clButtonLeft.enFunction = Configuration.ButtonFunction.ShutterFairDown;
									clButtonRight.enFunction = Configuration.ButtonFunction.ShutterFairUp;
								}
								break;

							default:
								throw new Exceptions.VisualStateInterfaceException("Unknown function for 2-button philosophy: " + clTButton.enFunction.ToString());
						}

						try
						{
							// Only the left half is registered under the external object. The
							// right half gets bus-driven events only where PreProcessGeneral or
							// the write callback adds a partner event.
							if (clButtonLeft.wObjectReferenceExternal != 65535)
							{
								m_clInteractionUnitsByExternalObjects.Add(clButtonLeft.wObjectReferenceExternal, clButtonLeft);
							}
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Communication object: " + clButtonLeft.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}

						StateMachineButton clButtonShutter = null;
						try
						{
							// A FAIR shutter gets a second external registration one object above
							// the base reference, which queues E_OBJECT_01_SHUTTER. For example,
							// base 40 also answers on 41.
							if (clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterFairUp || clButtonLeft.enFunction == Configuration.ButtonFunction.ShutterFairDown)
							{
								clButtonShutter = new StateMachineButton(clButtonLeft);
								clButtonShutter.enEventObject = Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;
								if (clButtonShutter.wObjectReferenceExternal != 65535)
								{
									clButtonShutter.wObjectReferenceExternal++;
									m_clInteractionUnitsByExternalObjects.Add(clButtonShutter.wObjectReferenceExternal, clButtonShutter);
								}
							}
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Communication object: " + clButtonShutter.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}

						StateMachineButton clButtonLock = null;
						try
						{
							// The lock copy is registered under the internal reference with
							// E_OBJECT_24_LOCK as its event; this is the entry the table manager
							// handler looks up.
							if (clButtonLeft.wObjectReferenceInternal != 65535)
							{
								clButtonLock = new StateMachineButton(clButtonLeft);
								clButtonLock.enEventObject = Definitions.InteractionUnit.Events.E_OBJECT_24_LOCK;
								m_clInteractionUnitsByInternalObjects.Add(clButtonLock.wObjectReferenceInternal, clButtonLock);
							}
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Communication object: " + clButtonLock.wObjectReferenceInternal + " already exists in the dictionary: m_clInteractionUnitsByInternalObjects";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}

						// Both halves go into the instance table. A clash with an existing
						// instance throws, for example a button that already uses the right half's
						// number.
						try
						{
							m_clInteractionUnitsByInstances.Add(clButtonLeft.wStateMachineInstance, clButtonLeft);
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Instance: " + clButtonLeft.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}

						try
						{
							m_clInteractionUnitsByInstances.Add(clButtonRight.wStateMachineInstance, clButtonRight);
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Instance: " + clButtonRight.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}
					}
					else
					{
						StateMachineButton clButton = new StateMachineButton(clTButton);
						bool boRegister;

						// Functions the state machine drives are registered. Thermostat, mode,
						// navigation, browser, stream and no-function buttons stay out of every
						// table, so their object updates are ignored here and no reset is queued
						// for them. Unknown functions throw.
						switch (clTButton.enFunction)
						{
							case Configuration.ButtonFunction.SwitchToggle:
							case Configuration.ButtonFunction.SwitchOn:
							case Configuration.ButtonFunction.SwitchOff:
							case Configuration.ButtonFunction.SwitchPushButton:
							case Configuration.ButtonFunction.SwitchValue:
							case Configuration.ButtonFunction.DimBrighter:
							case Configuration.ButtonFunction.DimDarker:
							case Configuration.ButtonFunction.ShutterUp:
							case Configuration.ButtonFunction.ShutterDown:
							case Configuration.ButtonFunction.ShutterFairUp:
							case Configuration.ButtonFunction.ShutterFairDown:
							case Configuration.ButtonFunction.Scene1:
							case Configuration.ButtonFunction.Scene2:
							case Configuration.ButtonFunction.Scene3:
							case Configuration.ButtonFunction.Scene4:
							case Configuration.ButtonFunction.Scene5:
							case Configuration.ButtonFunction.Scene6:
							case Configuration.ButtonFunction.Scene7:
							case Configuration.ButtonFunction.Scene8:
							case Configuration.ButtonFunction.SceneSpecial1:
							case Configuration.ButtonFunction.SceneSpecial2:
							case Configuration.ButtonFunction.ValueTransmitter:
								boRegister = true;
								break;

							case Configuration.ButtonFunction.ThermostatSetpoint:
							case Configuration.ButtonFunction.ThermostatMode:
							case Configuration.ButtonFunction.NoFunction:
							case Configuration.ButtonFunction.Navigation:
							case Configuration.ButtonFunction.Browser:
							case Configuration.ButtonFunction.NetworkStream:
								boRegister = false;
								break;

							default:
								throw new Exceptions.VisualStateInterfaceException("Unknown function for 1 button philosophy: " + clTButton.enFunction.ToString());
						}

						if (boRegister)
						{
							try
							{
								if (clButton.wObjectReferenceExternal != 65535)
								{
									m_clInteractionUnitsByExternalObjects.Add(clButton.wObjectReferenceExternal, clButton);
								}
							}
							catch (ArgumentException clException)
							{
								string strMessage = "Communication object: " + clButton.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
								throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
							}

							StateMachineButton clButtonShutter = null;
							try
							{
								// Same FAIR shutter and lock registrations as for the left half of
								// a pair, keyed by this button's references.
								if (clButton.enFunction == Configuration.ButtonFunction.ShutterFairUp || clButton.enFunction == Configuration.ButtonFunction.ShutterFairDown)
								{
									clButtonShutter = new StateMachineButton(clButton);
									clButtonShutter.enEventObject = Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;
									if (clButtonShutter.wObjectReferenceExternal != 65535)
									{
										clButtonShutter.wObjectReferenceExternal++;
										m_clInteractionUnitsByExternalObjects.Add(clButtonShutter.wObjectReferenceExternal, clButtonShutter);
									}
								}
							}
							catch (ArgumentException clException)
							{
								string strMessage = "Communication object: " + clButtonShutter.wObjectReferenceExternal + " already exists in the dictionary: m_clInteractionUnitsByExternalObjects";
								throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
							}

							StateMachineButton clButtonLock = null;
							try
							{
								if (clButton.wObjectReferenceInternal != 65535)
								{
									clButtonLock = new StateMachineButton(clButton);
									clButtonLock.enEventObject = Definitions.InteractionUnit.Events.E_OBJECT_24_LOCK;
									m_clInteractionUnitsByInternalObjects.Add(clButtonLock.wObjectReferenceInternal, clButtonLock);
								}
							}
							catch (ArgumentException clException)
							{
								string strMessage = "Communication object: " + clButtonLock.wObjectReferenceInternal + " already exists in the dictionary: m_clInteractionUnitsByInternalObjects";
								throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
							}

							try
							{
								m_clInteractionUnitsByInstances.Add(clButton.wStateMachineInstance, clButton);
							}
							catch (ArgumentException clException)
							{
								string strMessage = "Instance: " + clButton.wStateMachineInstance + " already exists in the dictionary: m_clInteractionUnitsByInstances";
								throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
							}
						}
					}
				}
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Reading interaction units failed.", clException);
			}
		}
		#endregion

		#region Processing
		/// <summary>
		/// Auto-trigger callback. It reports the time since the previous run through HeartBeat,
		/// runs Process when events are waiting, and then re-arms itself once. Because the timer is
		/// one-shot and only re-armed at the end, runs never overlap, and the gap between two
		/// starts is the span plus the processing time.
		/// </summary>
		private void OnProcessAutoTrigger(object clDummyObject)
		{
			int sdwCurrentHeartBeat = Environment.TickCount;
			// TickCount is in ms. The first run after construction subtracts 0, so its span is the
			// raw TickCount. With unchecked int arithmetic the difference stays correct when
			// TickCount wraps around.
			int sdwHeartBeatTimeSpan = sdwCurrentHeartBeat - m_sdwLastHeartBeat;
			if (HeartBeat != null)
			{
				HeartBeat(sdwHeartBeatTimeSpan);
			}
			m_sdwLastHeartBeat = sdwCurrentHeartBeat;

			if (sdwGetCountOfPendingEvents() > 0)
			{
				Process();
			}

			// Scheduled again as a new one-shot due time; the period stays infinite.
			m_clProcessAutoTrigger.Change((long)m_dwProcessAutoTriggerTimeSpan, System.Threading.Timeout.Infinite);
		}

		/// <summary>
		/// Drains the queue under m_clProcessLock. The count is taken once at the start, so events
		/// queued while processing wait for the next run, such as partner events from the write
		/// callback or immediate action-timer events. For each interaction-unit event,
		/// boIsProcessing and bInstance stay set during the native Process call, which is how the
		/// callbacks find the current button. The first failing event ends the run and is reported,
		/// and the later events stay queued.
		/// </summary>
		private void Process()
		{
			byte bStatusCode = 0;
			try
			{
				lock (m_clProcessLock)
				{
					// Other threads wait at the lock, so a set flag can only come from the same
					// thread entering again, which Monitor locks allow.
					if (m_clInstanceMemoryInteractionUnit.boIsProcessing || m_clInstanceMemoryThermostat.boIsProcessing)
					{
						throw new Exceptions.VisualStateInterfaceException("State machine was processed more than one time simultaneously.");
					}

					int sdwCountOfEvents = sdwGetCountOfPendingEvents();
					while (sdwCountOfEvents > 0)
					{
						StateMachineEvent clEvent = m_clEventQueue.Dequeue();
						sdwCountOfEvents--;

						if (clEvent.GetType() == typeof(StateMachineEventInteractionUnit))
						{
							try
							{
								m_clInstanceMemoryInteractionUnit.boIsProcessing = true;
								m_clInstanceMemoryInteractionUnit.bInstance = clEvent.bInstance;
								// Instance 255 is refused; instances 0..254 are passed on.
								if (clEvent.bInstance > 254)
								{
									throw new Exceptions.VisualStateInterfaceException("Invalid instance number: " + clEvent.bInstance.ToString("D"));
								}

								m_clLogFile.WriteLine(ToString() + ".Process(); event: " + ((StateMachineEventInteractionUnit)clEvent).enEvent + "; instance: " + clEvent.bInstance, FileHandling.Logging.LogCategory.Info);

								// The native Process takes instance, event and status by ref. A
								// non-zero status is turned into an exception named through
								// StatusCodes.
								byte bEvent = (byte)((StateMachineEventInteractionUnit)clEvent).enEvent;
								m_clStateMachineInteractionUnit.Process(ref clEvent.bInstance, ref bEvent, ref bStatusCode);
								if (bStatusCode != 0)
								{
									throw new Exceptions.VisualStateInterfaceException("Visual state error code: " + ((Definitions.Common.StatusCodes)bStatusCode).ToString());
								}
							}
							catch (Exception clException)
							{
								throw new Exceptions.VisualStateInterfaceException("Processing event failed: " + clEvent.ToString(), clException);
							}
							finally
							{
								// The flag is cleared in finally, so callbacks that arrive outside
								// Process are refused even after a failure.
								m_clInstanceMemoryInteractionUnit.boIsProcessing = false;
							}
						}
						else if (clEvent.GetType() == typeof(StateMachineEventThermostat))
						{
							try
							{
								m_clInstanceMemoryThermostat.boIsProcessing = true;
								m_clInstanceMemoryThermostat.bInstance = clEvent.bInstance;
								if (clEvent.bInstance > 8)
								{
									throw new Exceptions.VisualStateInterfaceException("Invalid instance number: " + clEvent.bInstance.ToString("D"));
								}
							}
							catch (Exception clException)
							{
								throw new Exceptions.VisualStateInterfaceException("Processing event failed: " + clEvent.ToString(), clException);
							}
							finally
							{
								m_clInstanceMemoryThermostat.boIsProcessing = false;
							}
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Unknown event type: " + clEvent.ToString());
						}
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("Processing state machine failed.", clException));
			}
		}

		/// <summary>
		/// ''' Adds an event to the event queue
		/// </summary>
		public void AddEvent(StateMachineEvent clEvent)
		{
			// Every producer calls this: timer callbacks, the state machine callbacks and outside
			// callers. Nothing is processed here; the next Process run picks the event up.
			try
			{
				m_clEventQueue.Enqueue(clEvent);
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Adding event failed.", clException);
			}
		}

		/// <summary>
		/// ''' Returns the count of events in the event queue
		/// </summary>
		public int sdwGetCountOfPendingEvents()
		{
			try
			{
				// The count is only a snapshot; other threads can add events right after it is
				// read.
				return m_clEventQueue.Count;
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Getting count of pending events failed.", clException);
			}
		}

		/// <summary>
		/// ''' Reads the configuration, initializes and resets all instances and starts the process auto trigger
		/// </summary>
		public void Init()
		{
			// Rebuilds the tables from the configuration, initializes the native machine, and
			// queues SE_RESET for every registered instance. It processes these events on the
			// calling thread before it starts the auto trigger, so the first timer run sees a
			// reset machine. Clearing the tables first allows Init to run again without
			// duplicate-key errors, and emptying the queue stops old events from running against
			// the new tables.
			byte bStatusCode = 0;
			try
			{
				m_clInteractionUnitsByExternalObjects.Clear();
				m_clInteractionUnitsByInternalObjects.Clear();
				m_clInteractionUnitsByInstances.Clear();
				m_clEventQueue.Clear();

				ReadConfiguration();

				m_clStateMachineInteractionUnit.Init(ref bStatusCode);
				if (bStatusCode != 0)
				{
					throw new Exceptions.VisualStateInterfaceException("Visual state error code: " + ((Definitions.Common.StatusCodes)bStatusCode).ToString());
				}

				// The ushort keys are narrowed to byte. Each registered button gets one reset
				// event, both halves of every pair included.
				foreach (ushort wInstance in m_clInteractionUnitsByInstances.Keys)
				{
					StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
					clEvent.bInstance = (byte)wInstance;
					clEvent.enEvent = Definitions.InteractionUnit.Events.SE_RESET;
					AddEvent(clEvent);
				}

				// Errors inside Process are reported through OnExceptionOccured and do not make
				// Init throw.
				Process();

				m_clProcessAutoTrigger.Change((long)m_dwProcessAutoTriggerTimeSpan, System.Threading.Timeout.Infinite);
			}
			catch (Exception clException)
			{
				throw new Exceptions.VisualStateInterfaceException("Initialization of state machine failed.", clException);
			}
		}
		#endregion
		
		#region InstanceMemory

		/// <summary>
		/// ''' Memory for additional informations about current processed thermostat function instance
		/// </summary>
		private InstanceMemory m_clInstanceMemoryThermostat;
		#endregion

		#region Thermostat
		/// <summary>
		/// Only the thermostat instance memory is created here.
		/// </summary>
		private void clStateMachineConstructorThermostat()
		{
			m_clInstanceMemoryThermostat = new InstanceMemory();
		}
		#endregion

		#region P2P BCU

		/// <summary>
		/// ''' State machine interaction unit instance
		/// </summary>
		private CWrapperSMInteractionUnitLib.StateMachineInteractionUnitClass m_clStateMachineInteractionUnit;

		/// <summary>
		/// ''' Dictionary of interaction units which contains the instances (key: instance)
		/// </summary>
		private System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByInstances;

		/// <summary>
		/// ''' Dictionary of interaction units which contains the external communication objects (key: external communication object)
		/// </summary>
		private System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByExternalObjects;

		/// <summary>
		/// ''' Dictionary of interaction units which contains the internal communication objects (key: internal communication object)
		/// </summary>
		private System.Collections.Generic.Dictionary<ushort, Configuration.InteractionUnit> m_clInteractionUnitsByInternalObjects;

		/// <summary>
		/// ''' Memory for additional informations about current processed interaction unit instance
		/// </summary>
		private InstanceMemory m_clInstanceMemoryInteractionUnit;

		/// <summary>
		/// ''' Timer callback for processing of the button action timer
		/// </summary>
		private System.Threading.TimerCallback m_clCallbackButtonActionTimer;

		/// <summary>
		/// ''' temp buffer for state machine; values from objects have to be converted after reading from .Net layer
		/// </summary>
		private byte[] m_abTempBuffer;

		/// <summary>
		/// ''' Scene buffer for state machine; holds the scene values which are loaded, read, stored and written
		/// </summary>
		private byte[] m_abSceneBuffer;

		/// <summary>
		/// ''' Current scene index for requesting and writing scene values
		/// </summary>
		private byte m_bCurrentSceneValue;

		/// <summary>
		/// ''' 16 bit update flags (for all 16 scene objects) the flag is set when the scene object was received since read all scene object values was requested
		/// </summary>
		private ushort m_wSceneObjectUpdateFlags;

		/// <summary>
		/// Action-timer callback. Under the same lock that ButtonActionTimer uses to register
		/// timers, it queues the stored event, disposes its own timer and removes the entry. It
		/// does this only while it is still the registered trigger for that instance.
		/// </summary>
		private void OnButtonActionTimerExpired(object clTimerTriggerAsObject)
		{
			try
			{
				if (clTimerTriggerAsObject.GetType() == typeof(ActionTimerTrigger))
				{
					ActionTimerTrigger clActionTimerTrigger = (ActionTimerTrigger)clTimerTriggerAsObject;
					lock (m_clRunningActionTimerTriggers)
					{
						// A trigger that was already replaced by a newer timer for the same
						// instance is dropped.
						ActionTimerTrigger clRegisteredActionTimerTrigger;
						if (!m_clRunningActionTimerTriggers.TryGetValue(clActionTimerTrigger.clEvent.bInstance, out clRegisteredActionTimerTrigger) || !ReferenceEquals(clRegisteredActionTimerTrigger, clActionTimerTrigger))
						{
							return;
						}
						AddEvent(clActionTimerTrigger.clEvent);
						if (clActionTimerTrigger.clTimer != null)
						{
							clActionTimerTrigger.clTimer.Dispose();
							clActionTimerTrigger.clTimer = null;
						}
						// The entry was found above, so a failed removal is reported as an error.
						if (!m_clRunningActionTimerTriggers.Remove(clActionTimerTrigger.clEvent.bInstance))
						{
							throw new Exceptions.VisualStateInterfaceException("Instance: " + clActionTimerTrigger.clEvent.bInstance + " could not be removed from the dictionary: m_clRunningActionTimerTriggers");
						}
					}
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Unknown timer trigger type: " + clTimerTriggerAsObject.ToString());
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("OnButtonActionTimerExpired() failed.", clException));
			}
		}

		/// <summary>
		/// Sets every scene buffer entry that is not 2 to 3, keeping the entries that hold 2. It
		/// then stores the buffer into the current button's scene and writes the configuration.
		/// Because it relies on StoreSceneValues, it only works while an instance is being
		/// processed.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_DeleteSceneValues()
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
				m_clStateMachineInteractionUnit_Vs_StoreSceneValues();
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_DeleteSceneValues() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_IrAdaptButtonFunction(ref byte bCommand)
		{
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_IrAdaptButtonFunction() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_IrAdaptSceneFunction(ref byte bCommand)
		{
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_IrAdaptSceneFunction() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_IrSetLockTimer(ref ushort wLockTime)
		{
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_IrSetLockTimer() failed.", clException));
			}
		}

		/// <summary>
		/// Copies the current button's stored scene into the scene buffer, as a 1-bit or 8-bit
		/// value per scene value object, and resets the request/write cursor to the first object.
		/// The scene index is the low three bits of the button's function value; a value of 0x0B,
		/// for example, selects scene 3.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_LoadSceneValues()
		{
			try
			{
				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				try
				{
					byte bSceneIndex = (byte)((int)((StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 0x07);
					for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
					{
						if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value1Bit)
						{
							m_abSceneBuffer[bIndex] = (byte)m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue1Bit;
						}
						else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit)
						{
							m_abSceneBuffer[bIndex] = (byte)m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue8Bit;
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Unkown scene value datatype.");
						}
					}
					// The cursor restarts so that the next request or write walk begins at object
					// 0.
					m_bCurrentSceneValue = 0;
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_LoadSceneValues() failed.", clException));
			}
		}

		/// <summary>
		/// Makes two passes over the scene buffer. The first pass turns every 3 into 4, then sets
		/// to 3 each 8-bit entry that is not 2 and whose update flag is clear. The second pass
		/// reads the current value of every entry that is still neither 2 nor 3 from the BCU
		/// interface. Example: an 8-bit entry holding 3 with its flag set becomes 4, then takes the
		/// bus value; the same entry with its flag clear goes back to 3 and is not read.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_ReadAllSceneObjectValues()
		{
			try
			{
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (m_abSceneBuffer[bIndex] == 3)
					{
						m_abSceneBuffer[bIndex] = 4;
					}
					if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit && m_abSceneBuffer[bIndex] != 2 && (m_wSceneObjectUpdateFlags & (1 << bIndex)) == 0)
					{
						m_abSceneBuffer[bIndex] = 3;
					}
				}

				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (m_abSceneBuffer[bIndex] != 2 && m_abSceneBuffer[bIndex] != 3)
					{
						byte bObjectNumber = 0;
						if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal != 65535)
						{
							// The external reference is cut to a byte for the BCU interface.
							bObjectNumber = (byte)m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal;
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Invalid reference for scene value communication object.");
						}

						byte[] abObjectValue = m_clBcuInterface.abGetObjectValue(bObjectNumber);
						byte bValue;
						if (abObjectValue.Length <= 1)
						{
							bValue = abObjectValue[0];
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Only object width 1..8bit is supported.");
						}

						// A read value of 2 becomes 1 and 3 becomes 4, so a bus value never lands
						// in the buffer as 2 or 3, the values the scene loops skip.
						if (bValue == 2)
						{
							bValue--;
						}
						if (bValue == 3)
						{
							bValue++;
						}
						m_abSceneBuffer[bIndex] = bValue;
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ReadAllSceneObjectValues() failed.", clException));
			}
		}

		/// <summary>
		/// Updates the scene buffer from current bus values; bAccessNumber chooses the rule. With
		/// 0, every entry that is not 2 is first set to 4 if it is 8-bit and flagged, else to 3,
		/// and then every entry that is neither 2 nor 3 takes the bus value. With any other value,
		/// flagged 1-bit entries become 4 and take the bus value. Each 8-bit entry that is neither
		/// 2 nor 3 keeps the bus value only if it differs and becomes 3 otherwise. For example, an
		/// 8-bit 100 that reads 120 becomes 120, and one that reads 100 becomes 3. The cursor is
		/// reset afterwards.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_ReadSelectiveSceneObjectValues(ref byte bAccessNumber)
		{
			try
			{
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (bAccessNumber == 0)
					{
						if (m_abSceneBuffer[bIndex] != 2)
						{
							if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit && (m_wSceneObjectUpdateFlags & (1 << bIndex)) != 0)
							{
								m_abSceneBuffer[bIndex] = 4;
							}
							else
							{
								m_abSceneBuffer[bIndex] = 3;
							}
						}
					}
					else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value1Bit && m_abSceneBuffer[bIndex] != 2 && (m_wSceneObjectUpdateFlags & (1 << bIndex)) != 0)
					{
						m_abSceneBuffer[bIndex] = 4;
					}
				}

				// Every referenced object is read into the temp buffer with the same 2-to-1 and
				// 3-to-4 mapping. Unreferenced entries keep whatever the temp buffer held before.
				for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
				{
					if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal != 65535)
					{
						byte bObjectNumber = (byte)m_clSceneConfiguration.aclSceneValueObjects[bIndex].wObjectReferenceExternal;
						byte[] abObjectValue = m_clBcuInterface.abGetObjectValue(bObjectNumber);
						byte bValue;
						if (abObjectValue.Length <= 1)
						{
							bValue = abObjectValue[0];
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Only object width 1..8bit is supported.");
						}

						if (bValue == 2)
						{
							bValue--;
						}
						if (bValue == 3)
						{
							bValue++;
						}
						m_abTempBuffer[bIndex] = bValue;
					}
				}

				// The merge compares against the marks set in the first pass, so it must run after
				// both earlier loops.
				for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
				{
					if (bAccessNumber == 0)
					{
						if (m_abSceneBuffer[bIndex] != 2 && m_abSceneBuffer[bIndex] != 3)
						{
							m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
						}
					}
					else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit)
					{
						if (m_abSceneBuffer[bIndex] != 2 && m_abSceneBuffer[bIndex] != 3)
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
					else if (m_abSceneBuffer[bIndex] == 4)
					{
						m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
					}
				}

				m_bCurrentSceneValue = 0;
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ReadSelectiveSceneObjectValues() failed.", clException));
			}
		}

		/// <summary>
		/// Loads the current button's scene into the temp buffer, then copies into the scene buffer
		/// only those entries whose stored value is neither 2 nor 3. The other entries keep what
		/// the buffer held. The cursor restarts at the first object.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_ReloadSceneValues()
		{
			try
			{
				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				try
				{
					byte bSceneIndex = (byte)((int)((StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 0x07);
					for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
					{
						if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value1Bit)
						{
							m_abTempBuffer[bIndex] = (byte)m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue1Bit;
						}
						else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit)
						{
							m_abTempBuffer[bIndex] = (byte)m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue8Bit;
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Unkown scene value datatype.");
						}
					}

					for (byte bIndex = 0; bIndex < m_abTempBuffer.Length; bIndex++)
					{
						if (m_abTempBuffer[bIndex] != 2 && m_abTempBuffer[bIndex] != 3)
						{
							m_abSceneBuffer[bIndex] = m_abTempBuffer[bIndex];
						}
					}
					m_bCurrentSceneValue = 0;
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ReloadSceneValues() failed.", clException));
			}
		}

		/// <summary>
		/// Clears every flag set by PreProcessScene, so the read callbacks treat each object as not
		/// received until its next update.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_ResetSceneUpdateFlags()
		{
			try
			{
				m_wSceneObjectUpdateFlags = 0;
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ResetSceneUpdateFlags() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_SetActuatorState(ref byte bCommand)
		{
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_SetActuatorState() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_SetLedBrightness(ref byte bBrightness)
		{
		}

		/// <summary>
		/// LED-off callback for the current instance. A scene button raises an Idle storing
		/// indication. A lockable button raises an Unlocked indication and, if boSendOnUnlock is
		/// set, reads relative object 0 and writes the same value back, which sends the current
		/// value on the bus again. Instances that are not in the table are ignored, and a call
		/// outside Process is reported as an error.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_SetLedOff()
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
							StateMachineButton clButton = (StateMachineButton)clInteractionUnit;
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
								case Configuration.ButtonFunction.SceneSpecial1:
								case Configuration.ButtonFunction.SceneSpecial2:
									StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.Idle);
									break;
							}

							if (clButton.boLockable)
							{
								LockingIndication(m_clInstanceMemoryInteractionUnit.bInstance, Locking.LockingState.Unlocked);
								if (clButton.boSendOnUnlock)
								{
									byte bObjectNumber = 0;
									byte bValue = 0;
									// Object 0 is not 24, so the value comes from the BCU
									// interface through the base reference. The write also goes
									// through the FAIR partner logic of the write callback.
									m_clStateMachineInteractionUnit_Vs_bReadObjectValue(ref bObjectNumber, out bValue);
									m_clStateMachineInteractionUnit_Vs_WriteObjectValue(ref bObjectNumber, ref bValue);
								}
							}
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
						}
					}
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_SetLedOff() failed.", clException));
			}
		}

		/// <summary>
		/// LED-on callback for the current instance. For a scene button, flashing mode 2 raises
		/// StoringStart and mode 0 raises StoringEnd; any other mode raises nothing. A lockable
		/// button in flashing mode 3 raises a Locked indication. Unknown instances are ignored.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_SetLedOn(ref byte bFlashingMode, ref byte bColor)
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
							StateMachineButton clButton = (StateMachineButton)clInteractionUnit;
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
								case Configuration.ButtonFunction.SceneSpecial1:
								case Configuration.ButtonFunction.SceneSpecial2:
									if (bFlashingMode == 2)
									{
										StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.StoringStart);
									}
									else if (bFlashingMode == 0)
									{
										StoringSceneIndication(m_clInstanceMemoryInteractionUnit.bInstance, SceneInformation.StoringEnd);
									}
									break;
							}

							if (clButton.boLockable && bFlashingMode == 3)
							{
								LockingIndication(m_clInstanceMemoryInteractionUnit.bInstance, Locking.LockingState.Locked);
							}
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
						}
					}
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_SetLedOn() failed.", clException));
			}
		}

		/// <summary>
		/// Writes the scene buffer back into the current button's scene, casting each byte to the
		/// 1-bit or 8-bit scene value type, and then saves the whole configuration with Write. The
		/// scene index comes from the low three bits of the function value, as in LoadSceneValues.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_StoreSceneValues()
		{
			try
			{
				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				try
				{
					byte bSceneIndex = (byte)((int)((StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).enFunction & 0x07);
					for (byte bIndex = 0; bIndex < m_abSceneBuffer.Length; bIndex++)
					{
						if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value1Bit)
						{
							m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue1Bit = (Configuration.SceneValue1Bit)m_abSceneBuffer[bIndex];
						}
						else if (m_clSceneConfiguration.aclSceneValueObjects[bIndex].enSceneValueType == Configuration.SceneValueType.Value8Bit)
						{
							m_clSceneConfiguration.aclScenes[bSceneIndex][bIndex].enSceneValue8Bit = (Configuration.SceneValue8Bit)m_abSceneBuffer[bIndex];
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Unkown scene value datatype.");
						}
					}
					m_clConfiguration.Write();
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_StoreSceneValues() failed.", clException));
			}
		}

		/// <summary>
		/// Writes one byte to the absolute object mapped from the relative number. An unmappable
		/// number is only logged and the write is skipped, but the method goes on. For a FAIR
		/// shutter half of a two-button pair, the partner instance then gets E_OBJECT_00_UNIVERSAL
		/// for relative object 0 or E_OBJECT_01_SHUTTER for object 1, so it processes the object
		/// this half just wrote. Any other object number throws.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_WriteObjectValue(ref byte bObjectNumber, ref byte bValue)
		{
			try
			{
				try
				{
					byte bObjectNumberMapped = bMapObjectNumberInteractionUnit(bObjectNumber);
					byte[] abObjectValue = new byte[] { bValue };
					m_clBcuInterface.WriteObjectValue(bObjectNumberMapped, abObjectValue);
				}
				catch (Exceptions.InvalidObjectNumberException clException)
				{
					// Only InvalidObjectNumberException is turned into a log entry; any other
					// failure of the mapping or the write reaches the outer catch and is reported.
					m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_WriteObjectValue(); " + clException.Message, FileHandling.Logging.LogCategory.Error);
					m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_WriteObjectValue(); object value has not been written: 0x" + bValue.ToString("X2"), FileHandling.Logging.LogCategory.Error);
				}

				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				StateMachineButton clButton;
				try
				{
					clButton = (StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance];
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}

				if (clButton.enControlPhilosophy == Configuration.ButtonControlPhilosophy.TwoButtons)
				{
					if (clButton.enFunction == Configuration.ButtonFunction.ShutterFairUp || clButton.enFunction == Configuration.ButtonFunction.ShutterFairDown)
					{
						StateMachineEventInteractionUnit clEventPartner = new StateMachineEventInteractionUnit();
						// Only relative objects 0 and 1 have a partner event; any other number
						// throws.
						switch (bObjectNumber)
						{
							case 0:
								clEventPartner.enEvent = Definitions.InteractionUnit.Events.E_OBJECT_00_UNIVERSAL;
								break;
							case 1:
								clEventPartner.enEvent = Definitions.InteractionUnit.Events.E_OBJECT_01_SHUTTER;
								break;
							default:
								throw new Exceptions.VisualStateInterfaceException("Unknown visual state relative objecet number: " + bObjectNumber.ToString("D"));
						}

						Configuration.InteractionUnit clNextUnit;
						Configuration.InteractionUnit clPreviousUnit;
						m_clInteractionUnitsByInstances.TryGetValue((byte)(m_clInstanceMemoryInteractionUnit.bInstance + 1), out clNextUnit);
						m_clInteractionUnitsByInstances.TryGetValue((byte)(m_clInstanceMemoryInteractionUnit.bInstance - 1), out clPreviousUnit);
						try
						{
							if (clNextUnit != null && clNextUnit.wObjectReferenceExternal == m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal)
							{
								clEventPartner.bInstance = (byte)(m_clInstanceMemoryInteractionUnit.bInstance + 1);
								// The partner's event is only queued and is handled in a later
								// Process run, because Process fixes its event count at the start.
								AddEvent(clEventPartner);
							}
							else if (clPreviousUnit != null && clPreviousUnit.wObjectReferenceExternal == m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal)
							{
								clEventPartner.bInstance = (byte)(m_clInstanceMemoryInteractionUnit.bInstance - 1);
								AddEvent(clEventPartner);
							}
							else
							{
								throw new Exceptions.VisualStateInterfaceException("No valid shutter FAIR instance pair found.");
							}
						}
						catch (KeyNotFoundException clException)
						{
							string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_WriteObjectValue() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_ActuatorActionTimer(ref byte bEvent, ref uint dwTicks)
		{
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ActuatorActionTimer() failed.", clException));
			}
		}

		/// <summary>
		/// Schedules an event for the current instance after wTicks ticks of 5 ms. Zero or one tick
		/// queues it at once, except E_SCENE_TERMINATED, which is queued instead for every Scene1
		/// to Scene8 button instance; the special scenes are left out. Longer delays replace any
		/// timer still running for the instance, with a warning in the log, and register a new
		/// one-shot timer whose callback queues the event.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_ButtonActionTimer(ref byte bEvent, ref ushort wTicks)
		{
			try
			{
				if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					StateMachineEventInteractionUnit clEvent = new StateMachineEventInteractionUnit();
					clEvent.bInstance = m_clInstanceMemoryInteractionUnit.bInstance;
					clEvent.enEvent = (Definitions.InteractionUnit.Events)bEvent;

					if (wTicks <= 1)
					{
						// The terminated event is not queued for the calling instance itself
						// unless that instance is one of the Scene1..Scene8 buttons.
						if (clEvent.enEvent == Definitions.InteractionUnit.Events.E_SCENE_TERMINATED)
						{
							foreach (Configuration.InteractionUnit clInteractionUnit in m_clInteractionUnitsByInstances.Values)
							{
								if (clInteractionUnit.GetType() == typeof(StateMachineButton))
								{
									switch (((StateMachineButton)clInteractionUnit).enFunction)
									{
										case Configuration.ButtonFunction.Scene1:
										case Configuration.ButtonFunction.Scene2:
										case Configuration.ButtonFunction.Scene3:
										case Configuration.ButtonFunction.Scene4:
										case Configuration.ButtonFunction.Scene5:
										case Configuration.ButtonFunction.Scene6:
										case Configuration.ButtonFunction.Scene7:
										case Configuration.ButtonFunction.Scene8:
											StateMachineEventInteractionUnit clSceneEvent = new StateMachineEventInteractionUnit();
											clSceneEvent.bInstance = (byte)clInteractionUnit.wStateMachineInstance;
											clSceneEvent.enEvent = Definitions.InteractionUnit.Events.E_SCENE_TERMINATED;
											AddEvent(clSceneEvent);
											break;
									}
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
						// For example, 40 ticks give 200 ms; the maximum of 65535 ticks gives
						// 327675 ms.
						uint dwTimeSpan = wTicks * m_cdwTickTimeSpan;

						lock (m_clRunningActionTimerTriggers)
						{
						ActionTimerTrigger clRunningActionTimerTrigger;
						// Each instance has at most one timer: the old one is disposed and removed
						// first, and its event is dropped.
						if (m_clRunningActionTimerTriggers.TryGetValue(clEvent.bInstance, out clRunningActionTimerTrigger))
						{
							if (clRunningActionTimerTrigger.clTimer != null)
							{
								clRunningActionTimerTrigger.clTimer.Dispose();
								clRunningActionTimerTrigger.clTimer = null;
							}
							if (!m_clRunningActionTimerTriggers.Remove(clRunningActionTimerTrigger.clEvent.bInstance))
							{
								throw new Exceptions.VisualStateInterfaceException("Instance: " + clRunningActionTimerTrigger.clEvent.bInstance + " could not be removed from the dictionary: m_clRunningActionTimerTriggers");
							}
							m_clLogFile.WriteLine(ToString() + ".m_clStateMachineInteractionUnit_Vs_ButtonActionTimer(); still running old timer disposed; event: " + ((StateMachineEventInteractionUnit)clRunningActionTimerTrigger.clEvent).enEvent + "; instance: " + clRunningActionTimerTrigger.clEvent.bInstance, FileHandling.Logging.LogCategory.Warning);
						}

						// The trigger is added before its timer exists, and all of this happens
						// inside the lock. The callback takes the same lock and checks the entry
						// by reference, so it always finds its own trigger.
						ActionTimerTrigger clActionTimerTrigger = new ActionTimerTrigger();
						clActionTimerTrigger.clEvent = clEvent;
						clActionTimerTrigger.clTimer = null;
						try
						{
							m_clRunningActionTimerTriggers.Add(clActionTimerTrigger.clEvent.bInstance, clActionTimerTrigger);
						}
						catch (ArgumentException clException)
						{
							string strMessage = "Instance: " + clActionTimerTrigger.clEvent.bInstance + " already exists in the dictionary: m_clRunningActionTimerTriggers";
							throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
						}
						clActionTimerTrigger.clTimer = new System.Threading.Timer(m_clCallbackButtonActionTimer, clActionTimerTrigger, (long)dwTimeSpan, System.Threading.Timeout.Infinite);
						}
					}
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_ButtonActionTimer() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_IrActionTimer(ref byte bEvent, ref ushort wTicks)
		{
		}

		private void m_clStateMachineInteractionUnit_Vs_bCheck2ndButton(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				bReturnValue = 0;
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bCheck2ndButton() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_bCheckLogicFunction(ref byte bSwitchObject, ref byte bLogicObject, out byte bReturnValue)
		{
			bReturnValue = 0;
		}

		private void m_clStateMachineInteractionUnit_Vs_bCheckRemoteActivity(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bCheckRemoteActivity() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_bGetActuatorState(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bGetActuatorState() failed.", clException));
			}
		}

		/// <summary>
		/// Returns the current button's bValue. On any failure the error is reported and the preset
		/// 0 is returned.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_bGetButtonValue(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				try
				{
					bReturnValue = ((StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).bValue;
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bGetButtonValue() failed.", clException));
			}
		}

		/// <summary>
		/// Returns the current button's bSceneNumber, or the preset 0 after a reported failure.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_bGetSceneNumber(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}

				try
				{
					bReturnValue = ((StateMachineButton)m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance]).bSceneNumber;
				}
				catch (KeyNotFoundException clException)
				{
					string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
					throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bGetSceneNumber() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_bIrGetButtonFunction(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bIrGetButtonFunction() failed.", clException));
			}
		}

		/// <summary>
		/// Reads a relative object of the current instance. Object 24 comes from
		/// m_abLockObjectValues, the state last stored by PreProcessLock, and not from the bus. Any
		/// other object is mapped to its absolute number and read from the BCU interface, which
		/// must deliver at most one byte. A failure is reported and the preset 0 is returned.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_bReadObjectValue(ref byte bObjectNumber, out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				if (m_clInstanceMemoryInteractionUnit.boIsProcessing)
				{
					if (bObjectNumber == 24)
					{
						bReturnValue = m_abLockObjectValues[m_clInstanceMemoryInteractionUnit.bInstance];
					}
					else
					{
						byte bObjectNumberMapped = bMapObjectNumberInteractionUnit(bObjectNumber);
						byte[] abObjectValue = m_clBcuInterface.abGetObjectValue(bObjectNumberMapped);
						if (abObjectValue.Length <= 1)
						{
							bReturnValue = abObjectValue[0];
						}
						else
						{
							throw new Exceptions.VisualStateInterfaceException("Only object width 1..8bit is supported.");
						}
					}
				}
				else
				{
					throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bReadObjectValue() failed.", clException));
			}
		}

		/// <summary>
		/// Moves m_bCurrentSceneValue past entries holding 2 and past 1-bit objects, asks the BCU
		/// interface to read the next remaining object, returns its index and advances the cursor.
		/// Once the end is reached it returns 15. Example with types [1-bit, 8-bit, 8-bit] and
		/// buffer [x, 2, 7]: from cursor 0 the call requests object 2 and returns 2, and the next
		/// call returns 15.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_bRequestNextSceneObjectValue(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				byte bObjectNumber = 0;
				while (m_bCurrentSceneValue < m_clSceneConfiguration.aclSceneValueObjects.Length)
				{
					if (m_abSceneBuffer[m_bCurrentSceneValue] == 2 || m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].enSceneValueType == Configuration.SceneValueType.Value1Bit)
					{
						m_bCurrentSceneValue++;
					}
					else
					{
						if (m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal != 65535)
						{
							bObjectNumber = (byte)m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal;
							break;
						}
						// A candidate without a set reference stops the walk with an error; the
						// cursor stays on it.
						throw new Exceptions.VisualStateInterfaceException("Invalid reference for scene value communication object.");
					}
				}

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
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bRequestNextSceneObjectValue() failed.", clException));
			}
		}

		/// <summary>
		/// Walks the same way, but skips entries holding 2 or 3 of either type and writes the
		/// buffer value to the object instead of requesting a read. It returns the index, or 15 at
		/// the end. The load, reload and read callbacks reset the cursor, so a write walk starts at
		/// the first object.
		/// </summary>
		private void m_clStateMachineInteractionUnit_Vs_bWriteNextSceneObjectValue(out byte bReturnValue)
		{
			bReturnValue = 0;
			try
			{
				byte bObjectNumber = 0;
				while (m_bCurrentSceneValue < m_clSceneConfiguration.aclSceneValueObjects.Length)
				{
					if (m_abSceneBuffer[m_bCurrentSceneValue] == 2 || m_abSceneBuffer[m_bCurrentSceneValue] == 3)
					{
						m_bCurrentSceneValue++;
					}
					else
					{
						if (m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal != 65535)
						{
							bObjectNumber = (byte)m_clSceneConfiguration.aclSceneValueObjects[m_bCurrentSceneValue].wObjectReferenceExternal;
							break;
						}
						throw new Exceptions.VisualStateInterfaceException("Invalid reference for scene value communication object.");
					}
				}

				if (m_bCurrentSceneValue >= m_clSceneConfiguration.aclSceneValueObjects.Length)
				{
					bReturnValue = 15;
				}
				else
				{
					byte[] abObjectValue = new byte[] { m_abSceneBuffer[m_bCurrentSceneValue] };
					m_clBcuInterface.WriteObjectValue(bObjectNumber, abObjectValue);
					bReturnValue = m_bCurrentSceneValue;
					m_bCurrentSceneValue++;
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_bWriteNextSceneObjectValue() failed.", clException));
			}
		}

		private void m_clStateMachineInteractionUnit_Vs_wIrGetLockTimer(out ushort wReturnValue)
		{
			wReturnValue = 0;
			try
			{
				throw new Exception("The method or operation is not implemented.");
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_Vs_wIrGetLockTimer() failed.", clException));
			}
		}

		/// <summary>
		/// Supplies the global scene settings; the defaults 0, 0 and 20 stand if reading them
		/// fails. bSceneFunc puts enSceneMode from bit 2 and enSceneCallRemote at bit 7, so mode 1
		/// with remote 1 gives 0x84. wSceneDelay divides bSceneDelay by the 5 ms tick span with
		/// integer division: 100 gives 20 and 7 gives 1.
		/// </summary>
		private void m_clStateMachineInteractionUnit_GetStaticConfiguration(out byte bLedBrightnessReduction, out byte bSceneFunc, out ushort wSceneDelay)
		{
			bLedBrightnessReduction = 0;
			bSceneFunc = 0;
			wSceneDelay = 20;
			try
			{
				bSceneFunc = (byte)((int)m_clSceneConfiguration.enSceneMode << 2 | (int)m_clSceneConfiguration.enSceneCallRemote << 7);
				wSceneDelay = (ushort)(m_clSceneConfiguration.bSceneDelay / m_cdwTickTimeSpan);
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_GetStaticConfiguration() failed.", clException));
			}
		}

		/// <summary>
		/// Supplies the per-instance settings; an unknown instance leaves every output at 0.
		/// bButtonFunc is the numeric function value. bButtonLockMode always sets 0x10 and 0x01 and
		/// puts enLockBehavior from bit 2, so a behavior value of 2 gives 0x19. When the button is
		/// lockable, dwButtonLockEnable sets the bit for the instance modulo 32; instance 35, for
		/// example, gives 0x08.
		/// </summary>
		private void m_clStateMachineInteractionUnit_GetDynamicConfiguration(ref byte bInstance, out byte bButtonFunc, out byte bButtonFuncExt, out byte bLedMode, out byte bButtonLockMode, out uint dwButtonLockEnable)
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
						StateMachineButton clButton = (StateMachineButton)clInteractionUnit;
						bButtonFunc = (byte)clButton.enFunction;
						bButtonLockMode = (byte)(0x10 | (int)clButton.enLockBehavior << 2 | 0x01);
						if (clButton.boLockable)
						{
							dwButtonLockEnable = 1u << (bInstance % 32);
						}
						else
						{
							dwButtonLockEnable = 0;
						}
					}
					else
					{
						throw new Exceptions.VisualStateInterfaceException("Type not supported: " + clInteractionUnit.GetType().ToString());
					}
				}
			}
			catch (Exception clException)
			{
				ExceptionOccured(new Exceptions.VisualStateInterfaceException("m_clStateMachineInteractionUnit_GetDynamicConfiguration() failed.", clException));
			}
		}

		/// <summary>
		/// ''' Maps the relative object number of the current processed instance to the absolute object number
		/// </summary>
		private byte bMapObjectNumberInteractionUnit(byte bObjectNumber)
		{
			// Adds the relative number to the instance's external base reference, so base 100 and
			// relative 1 give 101. An unset base (65535) or a sum above 255, such as 250 + 10,
			// throws InvalidObjectNumberException, which the write callback logs instead of
			// reporting. An unknown instance becomes a VisualStateInterfaceException.
			if (!m_clInstanceMemoryInteractionUnit.boIsProcessing)
			{
				throw new Exceptions.VisualStateInterfaceException("Can not evaluate current state machine instance number, because state machine is not processing.");
			}

			try
			{
				ushort wObjectNumber = m_clInteractionUnitsByInstances[m_clInstanceMemoryInteractionUnit.bInstance].wObjectReferenceExternal;
				if (wObjectNumber != 65535)
				{
					wObjectNumber += bObjectNumber;
					if (wObjectNumber <= 255)
					{
						return (byte)wObjectNumber;
					}
				}
				throw new Exceptions.InvalidObjectNumberException("Object number could not be mapped successfully: " + wObjectNumber + ", instance: " + m_clInstanceMemoryInteractionUnit.bInstance);
			}
			catch (KeyNotFoundException clException)
			{
				string strMessage = "Instance: " + m_clInstanceMemoryInteractionUnit.bInstance + " not found in dictionary: m_clInteractionUnitsByInstances";
				throw new Exceptions.VisualStateInterfaceException(strMessage, clException);
			}
		}
		#endregion

		#region LockObjectValues
		/// <summary>
		/// ''' Buffer for lock object values which have been sent
		/// </summary>
		private byte[] m_abLockObjectValues;
		#endregion

		
		#region StoringSceneIndication event handling
		/// <summary>
		/// ''' Represents method to be called in case of storing scene indication in instance of <see cref="StateMachine"></see>
		/// </summary>
		public delegate void StoringSceneIndicationEventHandler(byte bInstance, SceneInformation enSceneInformation);

		/// <summary>
		/// ''' Represents method to be called in case of storing scene indication in instance of <see cref="StateMachine"></see>
		/// </summary>
		public event StateMachine.StoringSceneIndicationEventHandler OnStoringSceneIndication;

		/// <summary>
		/// Raises OnStoringSceneIndication; without a subscriber nothing happens. The LED callbacks
		/// call it during Process, on the thread that runs Process.
		/// </summary>
		private void StoringSceneIndication(byte bInstance, SceneInformation enSceneInformation)
		{
			if (OnStoringSceneIndication != null)
			{
				OnStoringSceneIndication(bInstance, enSceneInformation);
			}
		}
		#endregion

		#region LockingIndication event handling
		/// <summary>
		/// ''' Represents method to be called in case of locking indication in instance of <see cref="StateMachine"></see>
		/// </summary>
		public delegate void LockingIndicationEventHandler(byte bInstance, Locking.LockingState enLockingState);

		/// <summary>
		/// ''' Represents method to be called in case of locking indication in instance of <see cref="StateMachine"></see>
		/// </summary>
		public event StateMachine.LockingIndicationEventHandler OnLockingIndication;

		/// <summary>
		/// Raises OnLockingIndication for the LED callbacks; without a subscriber nothing happens.
		/// </summary>
		private void LockingIndication(byte bInstance, Locking.LockingState enLockingState)
		{
			if (OnLockingIndication != null)
			{
				OnLockingIndication(bInstance, enLockingState);
			}
		}
		#endregion
	}
}
