/*
 * Alarm telegrams and confirmations arrive through the BCU's object updates, and each one is
 * matched against the external objects of every alarm message. Init must run first: it picks the
 * alarm module out of the configuration and loads the history file, and until then updates match
 * nothing. Appear, DisAppear and Confirm each change an alarm's state and then go through Event,
 * which writes the history file and raises the indication. A one-second timer drives the buzzer.
 * Object updates, manual confirmation, Init, Update and the timer callback all share one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

using BcuInterfacing;
using Configuration;
using FileHandling.Logging;

namespace AlarmHandling
{
    /// <summary>
    /// Runs the alarm messages of the alarm page. An alert telegram (a switch of the configured
    /// value, or a text) makes its alarm appear; the other switch value or an empty text makes it
    /// disappear. An alarm is confirmed on the page or by its external confirmation object, and
    /// then sends its confirmation if configured. Each event is indicated through
    /// OnAlarmMessageIndication and, if configured, entered in the history, which is kept in the
    /// base directory. An alarm with buzzer sounds until it is confirmed or its buzzer time is
    /// over.
    /// </summary>
    public class AlarmHandler
    {
        public delegate void AlarmMessageIndicationEventHandler(AlarmMessage clAlarmMessage);
        public delegate void ExceptionOccuredEventHandler(Exception clException);

        public event AlarmMessageIndicationEventHandler OnAlarmMessageIndication;
        public event ExceptionOccuredEventHandler OnExceptionOccured;

        private const string m_cstrFileNameLogFile = "AlarmHandler.log";
        /// <summary>
        /// One line per history entry, the newest first: time (ticks), status, caption, text,
        /// separated by tabs.
        /// </summary>
        private const string m_cstrFileNameHistory = "AlarmHistory.txt";
        /// <summary>
        /// Length of a text telegram (DPT 16).
        /// </summary>
        private const int m_csdwTextLength = 14;

        private Config m_clConfiguration;
        private BcuInterface m_clBcuInterface;
        private FileLoggerTxt m_clLogFile;
        private string m_strFileHistory;
        /// <summary>
        /// Guards the alarm list, the history, the volume and the sound state, because object
        /// updates, user calls and the timer callback can arrive on different threads.
        /// </summary>
        private object m_clLock = new object();
        /// <summary>
        /// The first alarm module found in the configuration; it stays null if there is none.
        /// </summary>
        private AlarmModule m_clAlarmModule;
        /// <summary>
        /// Holds one live state per message of the alarm module, in configuration order.
        /// </summary>
        private List<AlarmMessage> m_clAlarmMessages = new List<AlarmMessage>();
        private AlarmHistory m_clAlarmHistoryMain = new AlarmHistory();
        private Volume m_enVolume;
        /// <summary>
        /// Created stopped. Appear starts it and OnBuzzerTimer stops it once nothing should sound.
        /// </summary>
        private Timer m_clBuzzerTimer;
        /// <summary>
        /// Records that the looping sound file was started, so it is started once and stopped once.
        /// </summary>
        private bool m_boSoundFilePlaying;

        public AlarmHandler(Config clConfiguration, BcuInterface clBcuInterface, string strDirectoryBase, LogLevel enLogLevel)
        {
            m_clConfiguration = clConfiguration;
            m_clBcuInterface = clBcuInterface;
            // The directory must exist before the logger and the history file are placed in it.
            Directory.CreateDirectory(strDirectoryBase);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strDirectoryBase, m_cstrFileNameLogFile), enLogLevel);
            m_strFileHistory = Path.Combine(strDirectoryBase, m_cstrFileNameHistory);
            m_clBuzzerTimer = new Timer(new TimerCallback(OnBuzzerTimer), null, Timeout.Infinite, Timeout.Infinite);
            // Subscribes at once. Before Init the alarm list is empty, so updates are ignored.
            m_clBcuInterface.OnObjectUpdated += m_clBcuInterface_OnObjectUpdated;
        }

        /// <summary>
        /// Reads the alarm page from the configuration and the kept history.
        /// </summary>
        public void Init()
        {
            try
            {
                lock (m_clLock)
                {
                    // Reset first, so that Init can be called again after the configuration
                    // changed.
                    m_clAlarmModule = null;
                    m_clAlarmMessages.Clear();
                    foreach (Page clPage in m_clConfiguration.clPages)
                    {
                        foreach (InteractionUnit clUnit in clPage.clInteractionUnits)
                        {
                            // Only the first alarm module over all pages is used; any later one is
                            // ignored.
                            if (clUnit is AlarmModule && m_clAlarmModule == null)
                            {
                                m_clAlarmModule = (AlarmModule)clUnit;
                                foreach (InteractionUnit clMessage in clUnit.clInteractionUnits)
                                {
                                    // Each child must be a TAlarmMessage; any other type throws,
                                    // and the catch below reports it.
                                    m_clAlarmMessages.Add(new AlarmMessage((TAlarmMessage)clMessage));
                                }
                            }
                        }
                    }
                    if (m_clAlarmModule == null)
                    {
                        // Without an alarm module the history is not loaded and the volume is left
                        // as it was.
                        return;
                    }
                    m_enVolume = m_clAlarmModule.enVolume;
                    m_clAlarmHistoryMain = new AlarmHistory();
                    if (File.Exists(m_strFileHistory))
                    {
                        foreach (string strLine in File.ReadAllLines(m_strFileHistory))
                        {
                            // Each line needs four tab-separated parts with numeric time and
                            // status. A malformed line throws, which stops the reading, and the
                            // entries read before it stay.
                            string[] astrParts = strLine.Split('\t');
                            // History entries have no configuration; the caption comes from the
                            // file.
                            AlarmMessage clEntry = new AlarmMessage(null);
                            clEntry.stTime = new DateTime(long.Parse(astrParts[0]));
                            clEntry.enStatus = (AlarmMessage.Status)int.Parse(astrParts[1]);
                            clEntry.strCaption = astrParts[2];
                            clEntry.strText = astrParts[3];
                            m_clAlarmHistoryMain.clEntries.Add(clEntry);
                        }
                    }
                    m_clLogFile.WriteLine("Alarm messages: " + m_clAlarmMessages.Count + ", history entries: " + m_clAlarmHistoryMain.clEntries.Count, LogCategory.Info);
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new Exceptions.AlarmHandlerException("Initializing alarm handler failed.", clException));
            }
        }

        /// <summary>
        /// Takes over the changed alarm settings (the volume).
        /// </summary>
        public void Update()
        {
            lock (m_clLock)
            {
                if (m_clAlarmModule != null)
                {
                    // Returns the module's current volume; this does nothing until Init has found
                    // a module.
                    m_enVolume = m_clAlarmModule.enVolume;
                }
            }
        }

        /// <summary>
        /// A copy of the history of all alarms.
        /// </summary>
        public AlarmHistory clGetAlarmHistoryMain()
        {
            lock (m_clLock)
            {
                AlarmHistory clAlarmHistory = new AlarmHistory();
                // Copies only the list. The entries are the same objects, but they are never
                // changed after Event enters them.
                clAlarmHistory.clEntries.AddRange(m_clAlarmHistoryMain.clEntries);
                return clAlarmHistory;
            }
        }

        /// <summary>
        /// The user confirmed an alarm on the alarm page.
        /// </summary>
        public void AlarmConfirmedManually(AlarmMessage clAlarmMessage)
        {
            try
            {
                lock (m_clLock)
                {
                    // An alarm that is already confirmed, or that never appeared, is skipped by
                    // Confirm.
                    Confirm(clAlarmMessage);
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new Exceptions.AlarmHandlerException("Confirming alarm " + clAlarmMessage.strCaption + " failed.", clException));
            }
        }

        private void m_clBcuInterface_OnObjectUpdated(byte bObjectNumber, byte[] abObjectValue)
        {
            try
            {
                lock (m_clLock)
                {
                    foreach (AlarmMessage clAlarmMessage in m_clAlarmMessages)
                    {
                        TAlarmMessage clConfiguration = clAlarmMessage.clConfiguration;
                        // Gives the offset from the alarm's object. Offset 0 is the alert. Offset
                        // 1 is the confirmation that Confirm sends when boSendOnConfirmation is
                        // set, which pushes the external confirmation to offset 2. For example,
                        // with reference 10 and sending on: alert 10, sent confirmation 11,
                        // external confirmation 12.
                        int sdwObject = bObjectNumber - clConfiguration.wObjectReferenceExternal;
                        if (sdwObject == 0)
                        {
                            if (clConfiguration.boTextAlert)
                            {
                                // Trailing NULs and spaces of the 14-byte text are dropped, so an
                                // all-blank text makes the alarm disappear.
                                string strText = Encoding.ASCII.GetString(abObjectValue).TrimEnd('\0', ' ');
                                if (strText.Length > 0)
                                {
                                    Appear(clAlarmMessage, strText);
                                }
                                else
                                {
                                    DisAppear(clAlarmMessage);
                                }
                            }
                            else if (((abObjectValue[0] & 0x01) != 0) == clConfiguration.boAlertTrigger)
                            {
                                Appear(clAlarmMessage, "");
                            }
                            else
                            {
                                DisAppear(clAlarmMessage);
                            }
                        }
                        else if (clConfiguration.boExternalConfirmation && sdwObject == (clConfiguration.boSendOnConfirmation ? 2 : 1)
                            && ((abObjectValue[0] & 0x01) != 0) == clConfiguration.boExternalConfirmationTrigger)
                        {
                            Confirm(clAlarmMessage);
                        }
                    }
                }
            }
            catch (Exception clException)
            {
                ExceptionOccured(new Exceptions.AlarmHandlerException("Processing object " + bObjectNumber + " in the alarm handler failed.", clException));
            }
        }

        private void Appear(AlarmMessage clAlarmMessage, string strText)
        {
            // A repeated alert neither creates an event nor replaces the text.
            if (clAlarmMessage.boActive)
            {
                return;
            }
            clAlarmMessage.boActive = true;
            // A new appearance must be confirmed again, which also re-enables the buzzer.
            clAlarmMessage.boConfirmed = false;
            clAlarmMessage.strText = strText;
            Event(clAlarmMessage, AlarmMessage.Status.Appear, clAlarmMessage.clConfiguration.boAppearEntry);
            if (clAlarmMessage.clConfiguration.boBuzzer)
            {
                // Fires at once and then every 1000 ms; calling it while already running only
                // resets the schedule.
                m_clBuzzerTimer.Change(0, 1000);
            }
        }

        private void DisAppear(AlarmMessage clAlarmMessage)
        {
            // DisAppear leaves boConfirmed alone, so an alarm that vanished unconfirmed can still
            // be confirmed.
            if (!clAlarmMessage.boActive)
            {
                return;
            }
            clAlarmMessage.boActive = false;
            Event(clAlarmMessage, AlarmMessage.Status.DisAppear, clAlarmMessage.clConfiguration.boDisAppearEntry);
        }

        private void Confirm(AlarmMessage clAlarmMessage)
        {
            // boConfirmed starts true, so an alarm that never appeared cannot be confirmed.
            if (clAlarmMessage.boConfirmed)
            {
                return;
            }
            clAlarmMessage.boConfirmed = true;
            TAlarmMessage clConfiguration = clAlarmMessage.clConfiguration;
            if (clConfiguration.boSendOnConfirmation)
            {
                byte[] abValue;
                if (clConfiguration.boTextAlert)
                {
                    abValue = new byte[m_csdwTextLength];
                    // The confirmation text is cut to 14 characters and padded with zero bytes.
                    // For example, "OK" gives 'O', 'K' and 12 zeros.
                    Encoding.ASCII.GetBytes(clConfiguration.strConfirmationText, 0, Math.Min(m_csdwTextLength, clConfiguration.strConfirmationText.Length), abValue, 0);
                }
                else
                {
                    abValue = new byte[] { (byte)(clConfiguration.boConfirmationValue ? 1 : 0) };
                }
                // Sent on the object right after the alert object, matching the offset 1 used in
                // the update handler.
                m_clBcuInterface.WriteObjectValue((byte)(clConfiguration.wObjectReferenceExternal + 1), abValue);
            }
            Event(clAlarmMessage, AlarmMessage.Status.Confirmation, clConfiguration.boConfirmationEntry);
        }

        /// <summary>
        /// Records an event of an alarm: the history entry if configured, then the indication.
        /// </summary>
        private void Event(AlarmMessage clAlarmMessage, AlarmMessage.Status enStatus, bool boEntry)
        {
            clAlarmMessage.enStatus = enStatus;
            // This stamp is also where OnBuzzerTimer starts counting the buzzer time after Appear.
            clAlarmMessage.stTime = DateTime.Now;
            m_clLogFile.WriteLine("Alarm " + clAlarmMessage.strCaption + ": " + enStatus + " " + clAlarmMessage.strText, LogCategory.Interactive);
            // An entry needs both the alarm's history switch and the switch for this kind of
            // event.
            if (clAlarmMessage.clConfiguration.boHistoryEntry && boEntry)
            {
                List<AlarmMessage> clEntries = m_clAlarmHistoryMain.clEntries;
                // Stores a copy, so later changes to the live alarm leave the entry as it was.
                clEntries.Insert(0, clAlarmMessage.clCopy());
                // The oldest entries of this alarm beyond its count, then of all beyond the
                // page's count, are dropped.
                int sdwCount = 0;
                for (int i = 0; i < clEntries.Count; i++)
                {
                    // Entries are matched by caption and walked newest first; i-- keeps the index
                    // on the entry that moved up. For example, with a count of 2 and entries A, B,
                    // A, A, the third A is removed.
                    if (clEntries[i].strCaption == clAlarmMessage.strCaption && ++sdwCount > clAlarmMessage.clConfiguration.wMaxEntryCount)
                    {
                        clEntries.RemoveAt(i--);
                    }
                }
                if (clEntries.Count > m_clAlarmModule.wMaxEntryCount)
                {
                    // Keeps the newest entries at the front. For example, a limit of 50 with 52
                    // entries drops the last 2.
                    clEntries.RemoveRange(m_clAlarmModule.wMaxEntryCount, clEntries.Count - m_clAlarmModule.wMaxEntryCount);
                }
                List<string> clLines = new List<string>();
                foreach (AlarmMessage clEntry in clEntries)
                {
                    // Tabs in caption and text become spaces so that Init splits each line into
                    // exactly four parts.
                    clLines.Add(clEntry.stTime.Ticks + "\t" + (int)clEntry.enStatus + "\t" + clEntry.strCaption.Replace('\t', ' ') + "\t" + clEntry.strText.Replace('\t', ' '));
                }
                // Rewrites the whole file on every entry, newest first, matching the order Init
                // reads it in.
                File.WriteAllLines(m_strFileHistory, clLines.ToArray());
            }
            if (OnAlarmMessageIndication != null)
            {
                // Raised while the lock is held, so handlers run on the calling thread inside the
                // lock.
                OnAlarmMessageIndication(clAlarmMessage);
            }
        }

        /// <summary>
        /// Sounds every second while an alarm with buzzer is present, unconfirmed and within its
        /// buzzer time: the page's sound file if it has one, else the beep.
        /// </summary>
        private void OnBuzzerTimer(object clState)
        {
            try
            {
                lock (m_clLock)
                {
                    bool boSound = false;
                    // Indexed by the value of enBuzzerTimeout: 60 s, 300 s, 600 s, or unlimited.
                    // For example, index 1 and an alarm that appeared 240 s ago gives 240 < 300,
                    // so it sounds.
                    int[] asdwTimeouts = new int[] { 60, 300, 600, int.MaxValue };
                    foreach (AlarmMessage clAlarmMessage in m_clAlarmMessages)
                    {
                        TAlarmMessage clConfiguration = clAlarmMessage.clConfiguration;
                        // A single qualifying alarm is enough to sound.
                        boSound |= clConfiguration.boBuzzer && clAlarmMessage.boActive && !clAlarmMessage.boConfirmed
                            && (DateTime.Now - clAlarmMessage.stTime).TotalSeconds < asdwTimeouts[(int)clConfiguration.enBuzzerTimeout];
                    }
                    // The timer is started only by Appear, which needs alarms from a module, so
                    // m_clAlarmModule is set here.
                    bool boSoundFile = !string.IsNullOrEmpty(m_clAlarmModule.strSoundFile);
                    if (!boSound)
                    {
                        // Stops ticking until the next Appear, and stops a sound file that is
                        // still looping.
                        m_clBuzzerTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        if (m_boSoundFilePlaying)
                        {
                            SoundPlaying.SoundPlayer.Stop();
                            m_boSoundFilePlaying = false;
                        }
                    }
                    else if (!boSoundFile)
                    {
                        // Without a sound file, each tick beeps once at the current volume.
                        GUI.GUI.Beep(m_enVolume);
                    }
                    else if (!m_boSoundFilePlaying)
                    {
                        // The file is started looping only once; later ticks leave it playing.
                        SoundPlaying.SoundPlayer.Play(m_clAlarmModule.strSoundFile, true);
                        m_boSoundFilePlaying = true;
                    }
                }
            }
            catch (Exception clException)
            {
                // Stopping the timer keeps a failure from repeating every second; the next Appear
                // restarts it.
                m_clBuzzerTimer.Change(Timeout.Infinite, Timeout.Infinite);
                ExceptionOccured(new Exceptions.AlarmHandlerException("Sounding the alarm failed.", clException));
            }
        }

        private void ExceptionOccured(Exception clException)
        {
            // The full exception text is logged before subscribers are told.
            m_clLogFile.WriteLine(clException.ToString(), LogCategory.Error);
            if (OnExceptionOccured != null)
            {
                OnExceptionOccured(clException);
            }
        }
    }
}
