/*
 * Evaluates logic gates on telegrams from the bus and from internal objects. The constructor
 * subscribes to both sources, and both feed ObjectUpdated with a flag that tells external object
 * numbers from internal ones. Init builds a GateState for each gate and swaps in the new list.
 * ObjectUpdated applies lock telegrams through Lock, and applies input telegrams by re-evaluating
 * the gate and calling Output. Output filters the telegram, cancels an older delayed output, and
 * sends now or through a one-shot thread-pool timer; Send writes the byte to the output's external
 * or internal object. m_clLock guards the list and every GateState, for the event handlers and the
 * timer callbacks alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using BcuInterfacing;
using Configuration;
using FileHandling.Logging;
using TableManagement;

namespace Logic
{
    /// <summary>
    /// Runs the logic gates of the configuration. A telegram on an input, external or internal,
    /// sets its state (inverted if so configured); the gate's function of all input states,
    /// inverted if the output is, goes to the output object when it changes or, if configured,
    /// on every input telegram. A filter passes only 1 or only 0 telegrams, a delay postpones the
    /// output, and a lock object holds the output back.
    /// </summary>
    public class LogicGateManager
    {
        public delegate void ExceptionOccuredEventHandler(Exception clException);
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "LogicGateManager.log";

        /// <summary>
        /// Run-time state of a gate.
        /// </summary>
        private class GateState
        {
            public LogicGate clGate;
            /// <summary>
            /// Parallel to clInputStates: entry i of one list belongs to entry i of the other.
            /// </summary>
            public List<LogicInput> clInputs = new List<LogicInput>();
            public List<bool> clInputStates = new List<bool>();
            public LogicOutput clOutput;
            /// <summary>
            /// The gate function as last evaluated, before the output's inversion is applied.
            /// </summary>
            public bool boOutput;
            public bool boLocked;
            /// <summary>
            /// The pending delayed send, or null. Output and Lock dispose or replace it.
            /// </summary>
            public Timer clDelayTimer;
        }

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private TableManager m_clTableManager;
        private FileLoggerTxt m_clLogFile;
        private object m_clLock = new object();
        private List<GateState> m_clGates = new List<GateState>();

        public LogicGateManager(Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            m_clTableManager = clTableManager;
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
            m_clTableManager.OnObjectUpdated += m_clTableManager_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the gates from the configuration and sets their inputs to their states after
        /// reset; nothing is sent.
        /// </summary>
        public void Init()
        {
            try
            {
                List<GateState> clGates = new List<GateState>();
                foreach (Page clPage in m_clConfiguration.clPages)
                {
                    foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                    {
                        if (clUnit is LogicGate)
                        {
                            GateState clGateState = new GateState();
                            clGateState.clGate = (LogicGate)clUnit;
                            // Inputs keep the order of the children. A gate with several
                            // LogicOutput children keeps the last one, and a gate with none has a
                            // null output, which Send skips.
                            foreach (InteractionUnit clChild in clUnit.clInteractionUnits)
                            {
                                if (clChild is LogicInput)
                                {
                                    clGateState.clInputs.Add((LogicInput)clChild);
                                    // The after-reset state is stored as configured, without the
                                    // input's inversion.
                                    clGateState.clInputStates.Add(((LogicInput)clChild).boStateAfterReset);
                                }
                                else if (clChild is LogicOutput)
                                {
                                    clGateState.clOutput = (LogicOutput)clChild;
                                }
                            }
                            // Evaluated but not sent, so the first telegram sends only if it
                            // changes this value. boLocked starts false.
                            clGateState.boOutput = boEvaluate(clGateState);
                            clGates.Add(clGateState);
                        }
                    }
                }
                lock (m_clLock)
                {
                    // Swapped under the lock, so ObjectUpdated sees either the old list or the new
                    // one, never a half-built one.
                    m_clGates = clGates;
                }
                m_clLogFile.WriteLine("Logic gates: " + clGates.Count, LogCategory.Info);
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Initializing logic gate manager failed.", clException));
            }
        }

        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
        {
            // The bus object number is widened to ushort. The false flag keeps it apart from an
            // internal object with the same number.
            ObjectUpdated(bObjectNumber, false, abObjectValue);
        }

        private void m_clTableManager_OnObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
        {
            ObjectUpdated(wObjectNumber, true, abObjectValue);
        }

        private void ObjectUpdated(ushort wObjectNumber, bool boInternal, byte[] abObjectValue)
        {
            try
            {
                // Only bit 0 of the first byte counts. An empty value throws and is reported in
                // the catch below.
                bool boValue = (abObjectValue[0] & 0x01) != 0;
                lock (m_clLock)
                {
                    foreach (GateState clGateState in m_clGates)
                    {
                        // The lock object is internal only and works only on lockable gates: 1
                        // locks and 0 unlocks. It is handled before the inputs, so a telegram that
                        // also feeds an input finds the gate already locked.
                        if (boInternal && clGateState.clGate.boLockable && clGateState.clGate.wObjectReferenceInternal == wObjectNumber)
                        {
                            Lock(clGateState, boValue);
                        }
                        // Several inputs may listen on the same object; each one is updated and
                        // evaluated in turn.
                        for (int i = 0; i < clGateState.clInputs.Count; i++)
                        {
                            LogicInput clInput = clGateState.clInputs[i];
                            if ((boInternal ? clInput.wObjectReferenceInternal : clInput.wObjectReferenceExternal) == wObjectNumber)
                            {
                                // The stored state is the value XOR the inversion, so an inverted
                                // input that receives 1 stores false.
                                clGateState.clInputStates[i] = boValue != clInput.boInverted;
                                bool boOutput = boEvaluate(clGateState);
                                // boOutput is updated even when Output then holds the telegram
                                // back. A locked gate thus keeps tracking its function, and an
                                // unlock can send the current value.
                                if (boOutput != clGateState.boOutput || clGateState.clGate.boOutputAlways)
                                {
                                    clGateState.boOutput = boOutput;
                                    Output(clGateState);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Processing object " + wObjectNumber + " in the logic gates failed.", clException));
            }
        }

        /// <summary>
        /// Locks or unlocks a gate. On locking the output is sent as the lock behaviour says; on
        /// unlocking the current output is sent if configured.
        /// </summary>
        private void Lock(GateState clGateState, bool boLock)
        {
            // A repeated lock or unlock telegram does nothing, so the lock reaction is not sent
            // twice.
            if (boLock == clGateState.boLocked)
            {
                return;
            }
            if (boLock)
            {
                // Locking cancels a pending delayed output. The callback also checks boLocked in
                // case it has already started.
                if (clGateState.clDelayTimer != null)
                {
                    clGateState.clDelayTimer.Dispose();
                    clGateState.clDelayTimer = null;
                }
                if (clGateState.clGate.enLockBehavior != LockBehavior.NoReaction)
                {
                    // OnAndLock sends 1, and any other reaction except NoReaction sends 0. The
                    // value goes directly to Send, bypassing the filter, the delay and the output
                    // inversion.
                    Send(clGateState, (byte)((clGateState.clGate.enLockBehavior == LockBehavior.OnAndLock) ? 1 : 0));
                }
                clGateState.boLocked = true;
            }
            else
            {
                clGateState.boLocked = false;
                if (clGateState.clGate.boSendOnUnlock)
                {
                    // The current telegram goes straight to Send, bypassing the filter and the
                    // delay.
                    Send(clGateState, bGetTelegram(clGateState));
                }
            }
            m_clLogFile.WriteLine("Logic gate " + clGateState.clGate.strCaption + (boLock ? " locked" : " unlocked"), LogCategory.Interactive);
        }

        private static bool boEvaluate(GateState clGateState)
        {
            bool boResult;
            switch (clGateState.clGate.enGateType)
            {
                case GateType.AND:
                case GateType.NAND:
                    // True when all inputs are true. A gate with no inputs gives true.
                    boResult = !clGateState.clInputStates.Contains(false);
                    break;
                default:
                    // Any other type gives true when any input is true. With no inputs it gives
                    // false.
                    boResult = clGateState.clInputStates.Contains(true);
                    break;
            }
            if (clGateState.clGate.enGateType == GateType.NAND || clGateState.clGate.enGateType == GateType.NOR)
            {
                // NAND and NOR invert the result: NOR with inputs false and false gives OR false,
                // which inverts to true.
                boResult = !boResult;
            }
            return boResult;
        }

        /// <summary>
        /// Value of the output telegram: the gate function, inverted if the output is.
        /// </summary>
        private static byte bGetTelegram(GateState clGateState)
        {
            // boOutput XOR the output's inversion. For example, boOutput true with an inverted
            // output gives 0. A gate without an output is not inverted.
            return (byte)((clGateState.boOutput != (clGateState.clOutput != null && clGateState.clOutput.boInverted)) ? 1 : 0);
        }

        /// <summary>
        /// Sends the gate output now or after the output delay; a newer output replaces a delayed
        /// one. Nothing is sent while the gate is locked or the filter holds the telegram back.
        /// </summary>
        private void Output(GateState clGateState)
        {
            byte bValue = bGetTelegram(clGateState);
            // With the filter on, a 0 passes only when boFilterOnlyOff is set, and a 1 only when
            // it is clear. A telegram held back here leaves any earlier delayed telegram still
            // pending.
            if (clGateState.boLocked || (clGateState.clGate.boFilterEnable && (bValue == 0) != clGateState.clGate.boFilterOnlyOff))
            {
                return;
            }
            // The older delayed output is cancelled, so only the newest value is sent after the
            // delay.
            if (clGateState.clDelayTimer != null)
            {
                clGateState.clDelayTimer.Dispose();
                clGateState.clDelayTimer = null;
            }
            if (clGateState.clGate.boDelayEnable)
            {
                // A one-shot timer, due after wOutputDelay x 100 ms with no period; for example,
                // 15 gives 1500 ms. The callback runs on a thread-pool thread, takes the lock,
                // checks the lock state again and sends the value captured at this point.
                clGateState.clDelayTimer = new Timer(delegate(object clState)
                {
                    try
                    {
                        lock (m_clLock)
                        {
                            if (!clGateState.boLocked)
                            {
                                Send(clGateState, bValue);
                            }
                        }
                    }
                    catch (Exception clException)
                    {
                        ExceptionOccured(new UserExceptions.UserException("Sending a delayed logic gate output failed.", clException));
                    }
                }, null, clGateState.clGate.wOutputDelay * 100, Timeout.Infinite);
            }
            else
            {
                Send(clGateState, bValue);
            }
        }

        private void Send(GateState clGateState, byte bValue)
        {
            LogicOutput clOutput = clGateState.clOutput;
            if (clOutput == null)
            {
                return;
            }
            m_clLogFile.WriteLine("Logic gate " + clGateState.clGate.strCaption + " output: " + bValue, LogCategory.Interactive);
            // The external object wins when both objects are set, and its number is cast to a byte
            // for the bus interface. With neither object set, the value is only logged.
            if (clOutput.wObjectReferenceExternal != 0xFFFF)
            {
                m_clBcuInterface.WriteObjectValue((byte)clOutput.wObjectReferenceExternal, new byte[] { bValue });
            }
            else if (clOutput.wObjectReferenceInternal != 0xFFFF)
            {
                m_clTableManager.WriteObjectValue(clOutput.wObjectReferenceInternal, new byte[] { bValue });
            }
        }

        private void ExceptionOccured(Exception clException)
        {
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }
    }
}
