/*
 * Records bus telegrams on the presence-simulation channels and plays them back one or more spans
 * later. Init finds the PresenceSimulationGeneral unit, takes its interaction units as channels,
 * restores mode and recording from files and calls Start. While the mode is On, Start arms a
 * one-shot start timer. When that timer fires, recording is enabled or, in play mode, a one-second
 * play timer begins. Bus updates on the Function and Stop objects change the mode through SetMode,
 * and updates on channel objects are recorded. All state is shared under one lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

using AsynchronousSupporting;
using BcuInterfacing;
using Configuration;
using FileHandling.Logging;

namespace Timing
{
    /// <summary>
    /// The presence simulation. While it is on (Mode.On, after the start delay) it records the
    /// telegrams of its channels' objects or plays them back, as the recording mode says. The
    /// recording holds the last span (a day or a week); a telegram recorded at a time is played
    /// back at the same time of the following spans. The object Function switches the simulation
    /// on (1) and off (0) and is sent when the mode changes here; a 1 on the object Stop switches
    /// it off. The recording and the modes are kept in the base directory.
    /// </summary>
    public class PresenceSimulator
    {
        /// <summary>
        /// Whether the simulation is on.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Sent as the Function byte and stored in the state file as numbers.
            /// </summary>
            Off = 0,
            On = 1
        }

        /// <summary>
        /// The recording of a channel: its number of telegrams and the times of the first and the
        /// last one (DateTime.MinValue without telegrams).
        /// </summary>
        public class Statistic
        {
            public string strCaption;
            public int sdwNumberOfRecords;
            public DateTime stFirstRecord;
            public DateTime stLastRecord;
        }

        /// <summary>
        /// A recorded telegram.
        /// </summary>
        private class Record
        {
            public DateTime stTime;
            /// <summary>
            /// Index into m_clChannels at recording time, stored in the file; changing the channel
            /// order makes records play on other channels.
            /// </summary>
            public int sdwChannel;
            public byte[] abValue;
        }

        public delegate void ExceptionOccuredEventHandler(Exception clException);
        public delegate void RuntimeModeIndicationEventHandler(Mode enMode);

        public event ExceptionOccuredEventHandler OnExceptionOccured;
        /// <summary>
        /// Raised under the lock on every real mode change, whether it comes from the bus or from
        /// RuntimeModeChange.
        /// </summary>
        public event RuntimeModeIndicationEventHandler OnRuntimeModeIndication;

        private const string m_cstrFileNameLogFile = "PresenceSimulator.log";
        /// <summary>
        /// One line per telegram: time (ticks), channel index, value in hexadecimal.
        /// </summary>
        private const string m_cstrFileNameRecording = "Recording.txt";
        /// <summary>
        /// The recording mode and the mode, as numbers.
        /// </summary>
        private const string m_cstrFileNameState = "State.txt";

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private FileLoggerTxt m_clLogFile;
        private string m_strFileRecording;
        private string m_strFileState;
        private object m_clLock = new object();
        /// <summary>
        /// The last general unit found; while null, the bus handler ignores every update.
        /// </summary>
        private PresenceSimulationGeneral m_clGeneral;
        private List<InteractionUnit> m_clChannels = new List<InteractionUnit>();
        /// <summary>
        /// Kept in the order added, oldest first, which AddRecord relies on when cutting old
        /// records.
        /// </summary>
        private List<Record> m_clRecords = new List<Record>();
        private RecordingMode m_enRecordingMode;
        /// <summary>
        /// Off when no state file exists.
        /// </summary>
        private Mode m_enMode;
        /// <summary>
        /// Set once the start delay after switching on has passed.
        /// </summary>
        private bool m_boRunning;
        private Timer m_clStartTimer;
        private Timer m_clPlayTimer;
        /// <summary>
        /// Time of the previous play tick; a record is due when a span boundary passed between this
        /// time and now.
        /// </summary>
        private DateTime m_stLastPlayed;

        public PresenceSimulator(Config clConfiguration, BcuInterface clBcuInterface, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            m_strFileRecording = Path.Combine(strDirectoryBase, m_cstrFileNameRecording);
            m_strFileState = Path.Combine(strDirectoryBase, m_cstrFileNameState);
            // Both timers start stopped; Start and OnStartTimer arm them.
            m_clStartTimer = new Timer(new TimerCallback(OnStartTimer), null, Timeout.Infinite, Timeout.Infinite);
            m_clPlayTimer = new Timer(new TimerCallback(OnPlayTimer), null, Timeout.Infinite, Timeout.Infinite);
            m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the configuration, the kept modes and the recording; a simulation that was on
        /// starts again after the start delay. Called again after the clock changed.
        /// </summary>
        public void Init()
        {
            try
            {
                lock (m_clLock)
                {
                    m_clGeneral = null;
                    foreach (Page clPage in m_clConfiguration.clPages)
                    {
                        foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                        {
                            if (clUnit is PresenceSimulationGeneral)
                            {
                                m_clGeneral = (PresenceSimulationGeneral)clUnit;
                            }
                        }
                    }
                    // Without a general unit, nothing else is read.
                    if (m_clGeneral == null)
                    {
                        return;
                    }
                    m_clChannels = m_clGeneral.clInteractionUnits;
                    m_enRecordingMode = m_clGeneral.enRecordingMode;
                    // Defaults that the state file written by SaveState overrides.
                    m_enMode = Mode.Off;
                    if (File.Exists(m_strFileState))
                    {
                        // Two numbers separated by one space: recording mode, then mode.
                        string[] astrState = File.ReadAllText(m_strFileState).Split(' ');
                        m_enRecordingMode = (RecordingMode)byte.Parse(astrState[0]);
                        m_enMode = (Mode)int.Parse(astrState[1]);
                    }
                    m_clRecords.Clear();
                    if (File.Exists(m_strFileRecording))
                    {
                        foreach (string strLine in File.ReadAllLines(m_strFileRecording))
                        {
                            string[] astrParts = strLine.Split(' ');
                            Record clRecord = new Record();
                            // Each line holds ticks, channel and hex value as strRecordLine writes
                            // them; for example, "0C1A" becomes the bytes 0x0C and 0x1A.
                            clRecord.stTime = new DateTime(long.Parse(astrParts[0]));
                            clRecord.sdwChannel = int.Parse(astrParts[1]);
                            clRecord.abValue = new byte[astrParts[2].Length / 2];
                            for (int i = 0; i < clRecord.abValue.Length; i++)
                            {
                                clRecord.abValue[i] = byte.Parse(astrParts[2].Substring(2 * i, 2), NumberStyles.HexNumber);
                            }
                            m_clRecords.Add(clRecord);
                        }
                    }
                    m_clLogFile.WriteLine("Channels: " + m_clChannels.Count + ", records: " + m_clRecords.Count + ", " + m_enRecordingMode + ", " + m_enMode, LogCategory.Info);
                    // A simulation that was On resumes only after the start delay.
                    Start();
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Initializing presence simulator failed.", clException));
            }
        }

        /// <summary>
        /// Switches the simulation on or off and sends the object Function.
        /// </summary>
        public void RuntimeModeChange(Mode enMode)
        {
            lock (m_clLock)
            {
                // The Function object is sent only on a real change, with a general unit, and not
                // when its reference is 0xFFFF.
                if (SetMode(enMode) && m_clGeneral != null && m_clGeneral.wObjectReferenceExternal != 0xFFFF)
                {
                    // Function carries the mode number, 1 for On and 0 for Off.
                    m_clBcuInterface.WriteObjectValue((byte)m_clGeneral.wObjectReferenceExternal, new byte[] { (byte)enMode });
                }
            }
        }

        public void SetRecordingMode(RecordingMode enRecordingMode)
        {
            lock (m_clLock)
            {
                m_enRecordingMode = enRecordingMode;
                SaveState();
                m_clLogFile.WriteLine("Recording mode: " + enRecordingMode, LogCategory.Interactive);
                // Restarting stops the play timer and waits out the start delay again, so a new
                // recording mode takes effect only after the delay.
                Start();
            }
        }

        public RecordingMode enGetRecordingMode()
        {
            return m_enRecordingMode;
        }

        /// <summary>
        /// Deletes the recording.
        /// </summary>
        public void RecordingFilesClear()
        {
            lock (m_clLock)
            {
                m_clRecords.Clear();
                // File.Delete does nothing when the file is absent; the next record creates it
                // again by appending.
                File.Delete(m_strFileRecording);
                m_clLogFile.WriteLine("Recording deleted", LogCategory.Interactive);
            }
        }

        /// <summary>
        /// The recording of each channel; run through <see cref="BeginInvoke"/>.
        /// </summary>
        public Statistic[] aclGetStatistics()
        {
            lock (m_clLock)
            {
                Statistic[] aclStatistics = new Statistic[m_clChannels.Count];
                for (int i = 0; i < aclStatistics.Length; i++)
                {
                    aclStatistics[i] = new Statistic();
                    aclStatistics[i].strCaption = m_clChannels[i].strCaption;
                    aclStatistics[i].stFirstRecord = DateTime.MinValue;
                    aclStatistics[i].stLastRecord = DateTime.MinValue;
                }
                foreach (Record clRecord in m_clRecords)
                {
                    // Records are in the order added, so the first record seen for a channel is
                    // its earliest and the last is its latest.
                    Statistic clStatistic = aclStatistics[clRecord.sdwChannel];
                    // The post-increment makes this true only for the channel's first record.
                    if (clStatistic.sdwNumberOfRecords++ == 0)
                    {
                        clStatistic.stFirstRecord = clRecord.stTime;
                    }
                    clStatistic.stLastRecord = clRecord.stTime;
                }
                return aclStatistics;
            }
        }

        /// <summary>
        /// Runs clDelegate on a thread of the pool and hands its result to clCompleteDelegate, or
        /// its exception to clExceptionDelegate, on that thread.
        /// </summary>
        public void BeginInvoke(BeginInvokeDelegate clDelegate, ProgressDelegate clProgressDelegate, CompleteDelegate clCompleteDelegate, AsynchronousExceptionDelegate clExceptionDelegate, object clState)
        {
            // The callbacks run on the pool thread, not on the caller's; a failure goes to
            // clExceptionDelegate, or is dropped when none is given.
            ThreadPool.QueueUserWorkItem(delegate(object clItem)
            {
                try
                {
                    object[] aclResult = clDelegate();
                    if (clCompleteDelegate != null)
                    {
                        clCompleteDelegate(aclResult);
                    }
                }
                catch (Exception clException)
                {
                    if (clExceptionDelegate != null)
                    {
                        clExceptionDelegate(clException);
                    }
                }
            }, clState);
        }

        /// <summary>
        /// Sets the mode; true if it changed.
        /// </summary>
        private bool SetMode(Mode enMode)
        {
            if (enMode == m_enMode)
            {
                return false;
            }
            m_enMode = enMode;
            // The state is saved and the timers restarted before the event is raised, so handlers
            // see the new mode already in effect.
            SaveState();
            m_clLogFile.WriteLine("Mode: " + enMode, LogCategory.Interactive);
            Start();
            if (OnRuntimeModeIndication != null)
            {
                OnRuntimeModeIndication(enMode);
            }
            return true;
        }

        /// <summary>
        /// Stops recording and playing; if the simulation is on, they start again after the start
        /// delay.
        /// </summary>
        private void Start()
        {
            // Clearing the flag stops recording at once, and stopping the play timer stops
            // playback.
            m_boRunning = false;
            m_clPlayTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (m_enMode == Mode.On && m_clGeneral != null)
            {
                // Start delay in seconds, indexed by enStartDelay.
                int[] asdwDelays = new int[] { 0, 30, 60, 300 };
                m_clStartTimer.Change(asdwDelays[(int)m_clGeneral.enStartDelay] * 1000, Timeout.Infinite);
            }
            else
            {
                m_clStartTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void OnStartTimer(object clState)
        {
            lock (m_clLock)
            {
                m_boRunning = true;
                // Playback begins with records that fall due after this moment, so nothing missed
                // while off is caught up.
                m_stLastPlayed = DateTime.Now;
                if (m_enRecordingMode == RecordingMode.Play)
                {
                    // First tick after 1 s, then every second; in record mode only m_boRunning
                    // matters.
                    m_clPlayTimer.Change(1000, 1000);
                }
            }
        }

        /// <summary>
        /// Plays the telegrams whose time, moved on by whole spans, has come since the last tick.
        /// </summary>
        private void OnPlayTimer(object clState)
        {
            try
            {
                lock (m_clLock)
                {
                    DateTime stNow = DateTime.Now;
                    long sqwSpan = stGetSpan().Ticks;
                    foreach (Record clRecord in m_clRecords)
                    {
                        // A record is played when at least one whole span has passed since it and
                        // the count of whole spans grew since the last tick. For example, with a
                        // day span, a record from 08:00 is played on the tick that crosses 08:00
                        // the next day (the quotient goes from 0 to 1), and again each later day.
                        long sqwLast = (m_stLastPlayed - clRecord.stTime).Ticks;
                        long sqwNow = (stNow - clRecord.stTime).Ticks;
                        // Records whose channel index is beyond the current channel list are
                        // skipped.
                        if (sqwNow >= sqwSpan && (sqwLast < 0 || sqwNow / sqwSpan > sqwLast / sqwSpan) && clRecord.sdwChannel < m_clChannels.Count)
                        {
                            m_clBcuInterface.WriteObjectValue((byte)m_clChannels[clRecord.sdwChannel].wObjectReferenceExternal, clRecord.abValue);
                        }
                    }
                    m_stLastPlayed = stNow;
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Playing the presence simulation failed.", clException));
            }
        }

        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
        {
            try
            {
                lock (m_clLock)
                {
                    if (m_clGeneral == null)
                    {
                        return;
                    }
                    // Function is the general unit's external reference, and Stop is the next
                    // number.
                    if (bObjectNumber == m_clGeneral.wObjectReferenceExternal)
                    {
                        // Bit 0 gives the mode; SetMode ignores a value equal to the current mode.
                        SetMode(((abObjectValue[0] & 0x01) != 0) ? Mode.On : Mode.Off);
                    }
                    else if (bObjectNumber == m_clGeneral.wObjectReferenceExternal + 1 && (abObjectValue[0] & 0x01) != 0)
                    {
                        SetMode(Mode.Off);
                    }
                    else if (m_boRunning && m_enRecordingMode == RecordingMode.Record)
                    {
                        for (int i = 0; i < m_clChannels.Count; i++)
                        {
                            if (m_clChannels[i].wObjectReferenceExternal == bObjectNumber)
                            {
                                AddRecord(i, abObjectValue);
                            }
                        }
                    }
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new UserExceptions.UserException("Processing object " + bObjectNumber + " in the presence simulator failed.", clException));
            }
        }

        /// <summary>
        /// Records a telegram and drops the records older than a span.
        /// </summary>
        private void AddRecord(int sdwChannel, byte[] abValue)
        {
            Record clRecord = new Record();
            clRecord.stTime = DateTime.Now;
            clRecord.sdwChannel = sdwChannel;
            clRecord.abValue = abValue;
            m_clRecords.Add(clRecord);
            DateTime stOldest = clRecord.stTime - stGetSpan();
            // First record within the span. The new record always qualifies, so the index is never
            // -1, and 0 means no record is old.
            int sdwOld = m_clRecords.FindIndex(delegate(Record clEntry) { return clEntry.stTime >= stOldest; });
            // When old records were dropped, the file is rewritten from the list; otherwise only
            // the new line is appended. For example, with a day span a telegram at 09:00 drops
            // everything before 09:00 the previous day.
            if (sdwOld > 0)
            {
                m_clRecords.RemoveRange(0, sdwOld);
                List<string> clLines = new List<string>();
                foreach (Record clEntry in m_clRecords)
                {
                    clLines.Add(strRecordLine(clEntry));
                }
                File.WriteAllLines(m_strFileRecording, clLines.ToArray());
            }
            else
            {
                File.AppendAllText(m_strFileRecording, strRecordLine(clRecord) + Environment.NewLine);
            }
            m_clLogFile.WriteLine("Recorded channel " + sdwChannel + ": " + BitConverter.ToString(abValue), LogCategory.Interactive);
        }

        private static string strRecordLine(Record clRecord)
        {
            // The format Init reads back; the bytes are hex without separators, for example {0x0C,
            // 0x1A} becomes 0C1A.
            return clRecord.stTime.Ticks + " " + clRecord.sdwChannel + " " + BitConverter.ToString(clRecord.abValue).Replace("-", "");
        }

        private TimeSpan stGetSpan()
        {
            // One day, or seven days with RecordingSpan.Week.
            return TimeSpan.FromDays((m_clGeneral.enRecordingSpan == RecordingSpan.Week) ? 7 : 1);
        }

        private void SaveState()
        {
            // The format Init parses: recording mode and mode as numbers separated by one space.
            File.WriteAllText(m_strFileState, (byte)m_enRecordingMode + " " + (int)m_enMode);
        }

        private void ExceptionOccured(Exception clException)
        {
            // Logs the failure, then raises OnExceptionOccured if anyone subscribed.
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }
    }
}
