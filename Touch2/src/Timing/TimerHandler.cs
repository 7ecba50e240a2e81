/*
 * Runs the panel's time switch from the timer units in the configuration pages, using one one-shot
 * System.Threading.Timer. Init collects the TimerGeneral units, and Reschedule and Schedule arm
 * the timer for the earliest occurrence among every switch time. OnTimer then sends each switch
 * time due at that instant whose timer and channel are not locked, and arms the timer again from
 * the following second. Lock state comes from TableManager.OnObjectUpdated and is kept in
 * m_clLockedObjects; the timer list, the lock list and the next switch time are shared between the
 * timer thread and the event thread under m_clLock. Values go out through BcuInterface, and panel
 * scenes are recalled as button events queued on the StateMachine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using BcuInterfacing;
using Configuration;
using FileHandling.Logging;
using TableManagement;
using VisualStateInterface;

namespace Timing
{
    /// <summary>
    /// The time switch: each switch time of a timer channel sends its value on the channel's
    /// objects at its time of day on its weekdays. A timer or a channel is skipped while its lock
    /// object is 1. The next switch time is computed anew by Reschedule after the clock changed.
    /// </summary>
    public class TimerHandler
    {
        public delegate void ExceptionOccuredEventHandler(Exception clException);
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "TimerHandler.log";

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private TableManager m_clTableManager;
        private StateMachine m_clStateMachine;
        private FileLoggerTxt m_clLogFile;
        private object m_clLock = new object();
        /// <summary>
        /// The code expects each TimerGeneral to hold TimerChannel units and each channel to hold
        /// TimerSwitchTime units; the casts below throw InvalidCastException for anything else.
        /// </summary>
        private List<TimerGeneral> m_clTimers = new List<TimerGeneral>();
        /// <summary>
        /// Internal lock objects whose value is 1.
        /// </summary>
        private List<ushort> m_clLockedObjects = new List<ushort>();
        /// <summary>
        /// Armed with period Infinite, so each arming fires once and every callback must arm it
        /// again through Schedule.
        /// </summary>
        private Timer m_clTimer;
        /// <summary>
        /// Instant the timer is armed for; DateTime.MaxValue while no switch time has a weekday.
        /// </summary>
        private DateTime m_stNextSwitchTime;

        public TimerHandler(Config clConfiguration, BcuInterface clBcuInterface, TableManager clTableManager, StateMachine clStateMachine, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            m_clTableManager = clTableManager;
            m_clStateMachine = clStateMachine;
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            // Created disarmed, so nothing fires before Init calls Reschedule.
            m_clTimer = new Timer(new TimerCallback(OnTimer), null, Timeout.Infinite, Timeout.Infinite);
            // Subscribed here, so lock objects that TableManager.Init restores reach this handler
            // only if it exists before that Init runs; before this Init the timer list is empty,
            // so such updates only record the lock state.
            m_clTableManager.OnObjectUpdated += m_clTableManager_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the timers from the configuration and schedules the next switch time.
        /// </summary>
        public void Init()
        {
            try
            {
                // Built outside the lock and then swapped in whole, so OnTimer never walks a
                // half-filled list; only the units directly on a page are searched.
                List<TimerGeneral> clTimers = new List<TimerGeneral>();
                foreach (Page clPage in m_clConfiguration.clPages)
                {
                    foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                    {
                        if (clUnit is TimerGeneral)
                        {
                            clTimers.Add((TimerGeneral)clUnit);
                        }
                    }
                }
                lock (m_clLock)
                {
                    m_clTimers = clTimers;
                }
                m_clLogFile.WriteLine("Timers: " + clTimers.Count, LogCategory.Info);
                // Reschedule takes m_clLock itself, which is why it runs after the lock above is
                // released.
                Reschedule();
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Initializing timer handler failed.", clException));
            }
        }

        /// <summary>
        /// Schedules the next switch time from now on; a switch time of the current second is due
        /// at once.
        /// </summary>
        public void Reschedule()
        {
            lock (m_clLock)
            {
                DateTime stNow = DateTime.Now;
                // Truncated to whole seconds: at 07:00:00.400, stFrom becomes 07:00:00, so a
                // switch time at 07:00:00 is still found and is due at once; with the fraction
                // kept it would fail the at-or-after test and move to next week.
                Schedule(new DateTime(stNow.Year, stNow.Month, stNow.Day, stNow.Hour, stNow.Minute, stNow.Second));
            }
        }

        /// <summary>
        /// Arms the timer for the first switch time at or after stFrom.
        /// </summary>
        private void Schedule(DateTime stFrom)
        {
            m_stNextSwitchTime = DateTime.MaxValue;
            foreach (TimerGeneral clTimer in m_clTimers)
            {
                foreach (InteractionUnit clChannel in clTimer.clInteractionUnits)
                {
                    foreach (InteractionUnit clSwitchTime in clChannel.clInteractionUnits)
                    {
                        // Takes the minimum over every switch time of every channel of every
                        // timer; locks are not considered here, only when the time is executed.
                        DateTime stSwitchTime = stGetOccurrence((TimerSwitchTime)clSwitchTime, stFrom, 1);
                        if (stSwitchTime < m_stNextSwitchTime)
                        {
                            m_stNextSwitchTime = stSwitchTime;
                        }
                    }
                }
            }
            if (m_stNextSwitchTime == DateTime.MaxValue)
            {
                // No switch time has any weekday bit, so the timer is disarmed until the next
                // Reschedule or Init.
                m_clTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else
            {
                // A long wait is cut into days; the timer then checks again.
                TimeSpan stWait = m_stNextSwitchTime - DateTime.Now;
                // A negative wait (the time has already passed) becomes 0 and fires at once; the
                // cap is 86,400,000 ms, one day. A switch time three days ahead fires OnTimer
                // after a day, which sees it is early and arms for the same target with a two-day
                // wait, capped again.
                long sqwDueTime = Math.Min(Math.Max(0, (long)stWait.TotalMilliseconds), 86400000);
                m_clTimer.Change(sqwDueTime, Timeout.Infinite);
                m_clLogFile.WriteLine("Next switch time: " + m_stNextSwitchTime, LogCategory.Info);
            }
        }

        /// <summary>
        /// The next (iDirection 1) or the last (iDirection -1) time of a switch time counted from
        /// stFrom on, stFrom included; DateTime.MaxValue or MinValue if it has no weekday.
        /// </summary>
        private static DateTime stGetOccurrence(TimerSwitchTime clSwitchTime, DateTime stFrom, int iDirection)
        {
            // Eight days, 0 to 7: a switch time set only for today's weekday whose time today has
            // already passed is found on the same weekday next week at i = 7.
            for (int i = 0; i <= 7; i++)
            {
                DateTime stDay = stFrom.Date.AddDays(i * iDirection);
                // DayOfWeek counts from Sunday 0, so (d + 6) % 7 maps Sunday to bit 6 and Monday
                // to bit 0; the sign test keeps only times at or after stFrom going forward, or at
                // or before it going back.
                DateTime stTime = stDay + clSwitchTime.stSwitchTime;
                // Weekday bits: bit 0 Monday .. bit 6 Sunday.
                if ((clSwitchTime.bWeekDays & (1 << (((int)stDay.DayOfWeek + 6) % 7))) != 0 && (stTime - stFrom).Ticks * iDirection >= 0)
                {
                    return stTime;
                }
            }
            // Reached only when bWeekDays has none of the seven bits set.
            return (iDirection > 0) ? DateTime.MaxValue : DateTime.MinValue;
        }

        private void OnTimer(object clState)
        {
            try
            {
                lock (m_clLock)
                {
                    // Keeps the same target; Schedule recomputes it from m_stNextSwitchTime and
                    // arms for the remaining wait, again at most one day.
                    if (DateTime.Now < m_stNextSwitchTime)
                    {
                        // Woken early, or after a day of a long wait.
                        Schedule(m_stNextSwitchTime);
                        return;
                    }
                    foreach (TimerGeneral clTimer in m_clTimers)
                    {
                        foreach (InteractionUnit clChannel in clTimer.clInteractionUnits)
                        {
                            foreach (InteractionUnit clSwitchTime in clChannel.clInteractionUnits)
                            {
                                // A switch time is due when its next occurrence counted from the
                                // target is the target itself, so every switch time sharing that
                                // instant sends in this one callback; a locked one is skipped, not
                                // deferred.
                                if (stGetOccurrence((TimerSwitchTime)clSwitchTime, m_stNextSwitchTime, 1) == m_stNextSwitchTime && !boIsLocked(clTimer, (TimerChannel)clChannel))
                                {
                                    Send((TimerChannel)clChannel, (TimerSwitchTime)clSwitchTime);
                                }
                            }
                        }
                    }
                    // Counting from one second later keeps an occurrence equal to the instant just
                    // executed from being picked again.
                    Schedule(m_stNextSwitchTime.AddSeconds(1));
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Executing a switch time failed.", clException));
            }
        }

        private bool boIsLocked(TimerGeneral clTimer, TimerChannel clChannel)
        {
            // A lock counts only where the unit is lockable; both references are internal object
            // numbers as TableManager reports them.
            return (clTimer.boLockable && m_clLockedObjects.Contains(clTimer.wObjectReferenceInternal))
                || (clChannel.boLockable && m_clLockedObjects.Contains(clChannel.wObjectReferenceInternal));
        }

        /// <summary>
        /// A lock object changed. Locking a channel sends the value of its lock behaviour;
        /// unlocking it sends, if configured, the value of its last switch time.
        /// </summary>
        private void m_clTableManager_OnObjectUpdated(ushort wObjectNumber, byte[] abObjectValue)
        {
            try
            {
                lock (m_clLock)
                {
                    // Only bit 0 of the first byte is read; an empty value throws and ends in the
                    // catch below. Every updated object is tracked, whether or not some timer uses
                    // it as lock object.
                    bool boLock = (abObjectValue[0] & 0x01) != 0;
                    // Writing the same state again changes nothing and sends nothing.
                    if (boLock == m_clLockedObjects.Contains(wObjectNumber))
                    {
                        return;
                    }
                    if (boLock)
                    {
                        m_clLockedObjects.Add(wObjectNumber);
                    }
                    else
                    {
                        m_clLockedObjects.Remove(wObjectNumber);
                    }
                    // Only channel lock objects trigger a send here; a timer's own lock object
                    // only affects boIsLocked when a switch time is due.
                    foreach (TimerGeneral clTimer in m_clTimers)
                    {
                        foreach (InteractionUnit clUnit in clTimer.clInteractionUnits)
                        {
                            TimerChannel clChannel = (TimerChannel)clUnit;
                            if (!clChannel.boLockable || clChannel.wObjectReferenceInternal != wObjectNumber)
                            {
                                continue;
                            }
                            m_clLogFile.WriteLine("Timer channel " + clChannel.strCaption + (boLock ? " locked" : " unlocked"), LogCategory.Interactive);
                            if (boLock && clChannel.enLockBehavior != LockBehavior.NoReaction)
                            {
                                // OnAndLock sends 1, and every other behaviour except NoReaction
                                // sends 0, as one byte on the channel's external object.
                                m_clBcuInterface.WriteObjectValue((byte)clChannel.wObjectReferenceExternal, new byte[] { (byte)((clChannel.enLockBehavior == LockBehavior.OnAndLock) ? 1 : 0) });
                            }
                            else if (!boLock && clChannel.boSendOnUnlock)
                            {
                                // Picks the switch time whose most recent occurrence up to now is
                                // latest: with 07:00 and 22:00 daily, unlocking at 23:30 resends
                                // 22:00 today and at 06:00 resends 22:00 yesterday; on a tie the
                                // first one stays because of the strict comparison, and one
                                // without weekdays yields MinValue and is never picked.
                                TimerSwitchTime clLast = null;
                                DateTime stLast = DateTime.MinValue;
                                foreach (InteractionUnit clSwitchTime in clChannel.clInteractionUnits)
                                {
                                    DateTime stTime = stGetOccurrence((TimerSwitchTime)clSwitchTime, DateTime.Now, -1);
                                    if (stTime > stLast)
                                    {
                                        stLast = stTime;
                                        clLast = (TimerSwitchTime)clSwitchTime;
                                    }
                                }
                                if (clLast != null)
                                {
                                    Send(clChannel, clLast);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Processing lock object " + wObjectNumber + " in the timer handler failed.", clException));
            }
        }

        /// <summary>
        /// Sends the value of a switch time on the objects of its channel.
        /// </summary>
        private void Send(TimerChannel clChannel, TimerSwitchTime clSwitchTime)
        {
            uint dwValue = clSwitchTime.dwValue;
            // The object reference is cut to a byte; every write of this channel uses it.
            byte bObject = (byte)clChannel.wObjectReferenceExternal;
            m_clLogFile.WriteLine("Switch time " + clSwitchTime.strCaption + " of channel " + clChannel.strCaption + ": " + dwValue, LogCategory.Interactive);
            switch (clChannel.enFunction)
            {
                case TimeChannelFunc.Switch:
                    // Any nonzero value is sent as 1.
                    m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)((dwValue != 0) ? 1 : 0) });
                    break;

                case TimeChannelFunc.Value:
                    switch ((byte)clChannel.enValueType)
                    {
                        // DPT 7.001, 8.001, 9.xxx: two bytes
                        case 2:
                        case 3:
                        case 6:
                            // High byte first, with the upper 16 bits dropped: 0x00001234 goes out
                            // as 12 34.
                            m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)(dwValue >> 8), (byte)dwValue });
                            break;
                        // DPT 12.001, 13.001: four bytes
                        case 4:
                        case 5:
                            // High byte first: 0x0000C350 goes out as 00 00 C3 50.
                            m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)(dwValue >> 24), (byte)(dwValue >> 16), (byte)(dwValue >> 8), (byte)dwValue });
                            break;
                        // DPT 14.xxx: the image holds the float with its lowest byte first
                        case 7:
                            // Lowest byte first: 0x41200000 goes out as 00 00 20 41.
                            m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)dwValue, (byte)(dwValue >> 8), (byte)(dwValue >> 16), (byte)(dwValue >> 24) });
                            break;
                        // DPT 5.xxx, 6.010: one byte
                        default:
                            // Only the lowest byte is kept: 0x1FF goes out as FF.
                            m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)dwValue });
                            break;
                    }
                    break;

                case TimeChannelFunc.Scene:
                    // The mask keeps six bits, scene 0 to 63, and leaves bit 7 clear; a value of
                    // 65 recalls scene 1.
                    if (clChannel.boSceneNumbers)
                    {
                        // DPT 18.001: recall of scene number dwValue (counted from 0)
                        m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)(dwValue & 0x3F) });
                    }
                    else
                    {
                        RecallPanelScene(clChannel.enSceneFunction);
                    }
                    break;

                case TimeChannelFunc.ThermostatMode:
                    if (clChannel.boThermostatModeObject)
                    {
                        // DPT 20.102: 1 comfort, 2 stand-by, 3 night, 4 protection
                        m_clBcuInterface.WriteObjectValue(bObject, new byte[] { (byte)dwValue });
                    }
                    else
                    {
                        // The objects comfort, night and protection follow each other.
                        for (int i = 0; i < 3; i++)
                        {
                            // Sends 1 on exactly one object: value 1 sets bObject, 3 sets bObject
                            // + 1 and 4 sets bObject + 2, while 2 (stand-by) sends 0 on all three;
                            // the sum wraps at 256 when cast to byte.
                            m_clBcuInterface.WriteObjectValue((byte)(bObject + i), new byte[] { (byte)((dwValue == (uint)((i == 0) ? 1 : i + 2)) ? 1 : 0) });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Recalls a panel scene as a short press on a button of that scene function does.
        /// </summary>
        private void RecallPanelScene(ButtonFunction enSceneFunction)
        {
            foreach (Page clPage in m_clConfiguration.clPages)
            {
                // The list grows while it is walked, each unit's children being appended at its
                // end, so buttons nested at any depth are reached; the first match in page order
                // wins.
                List<InteractionUnit> clUnits = new List<InteractionUnit>(clPage.clInteractionUnits);
                for (int i = 0; i < clUnits.Count; i++)
                {
                    clUnits.AddRange(clUnits[i].clInteractionUnits);
                    TButton clButton = clUnits[i] as TButton;
                    // Buttons whose state machine instance is 0xFFFF are skipped.
                    if (clButton != null && clButton.enFunction == enSceneFunction && clButton.wStateMachineInstance != 0xFFFF)
                    {
                        // A Pushed followed at once by Released is queued, the short press; the
                        // instance number is cut to a byte.
                        m_clStateMachine.AddEvent(new StateMachineEventInteractionUnit((byte)clButton.wStateMachineInstance, VisualStateInterface.Definitions.InteractionUnit.Events.Pushed));
                        m_clStateMachine.AddEvent(new StateMachineEventInteractionUnit((byte)clButton.wStateMachineInstance, VisualStateInterface.Definitions.InteractionUnit.Events.Released));
                        return;
                    }
                }
            }
            // Nothing is recalled when no button matches; the case is only logged.
            m_clLogFile.WriteLine("No button recalls the panel scene " + enSceneFunction, LogCategory.Warning);
        }

        private void ExceptionOccured(Exception clException)
        {
            // Logged first, so the error is kept even when no one handles OnExceptionOccured.
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }
    }
}
