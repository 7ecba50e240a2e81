/*
 * Each test builds a device in the configurator's business logic, writes and reads its image,
 * creates one runtime module with the dependencies it needs and calls their Init methods, then
 * feeds telegrams as lines of BusInput.txt and checks the lines of BusLog.txt or the module's
 * events. The helpers share state through fixed subfolders of one temporary folder per test: Read
 * must run before NewTableManager, Receive, BusLog and boSent, because it writes the image and
 * opens the bus interface on the bcu folder. Every wait is bounded, mostly at about 5 s, so a
 * module that does nothing fails its test instead of hanging it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using BcuInterfacing;
using Configuration;
using FileHandling.Logging;
using Locking;
using TableManagement;
using VisualStateInterface;
using Xunit;
using BL = Ixlavik.TouchPanel2V20.BusinessLogic;
using Ev = VisualStateInterface.Definitions.InteractionUnit.Events;

namespace Touch2.Tests
{
    /// <summary>
    /// The runtime's function modules, each created as Program.StartApplication creates it, on a
    /// Config read from a configurator-made image, and driven through the BcuInterface stand-in.
    /// </summary>
    public class ModuleTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own random temporary
        /// folder, which Dispose deletes with all its contents.
        /// </summary>
        private readonly string m_strBase = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Set only by Read; it stays null in a test that never calls Read.
        /// </summary>
        private BcuInterface m_clBcu;

        public void Dispose()
        {
            Directory.Delete(m_strBase, true);
        }

        private string Dir(string strName)
        {
            // CreateDirectory returns the existing folder on a repeated call, so Dir("image")
            // names the same folder in Read and in NewTableManager.
            return Directory.CreateDirectory(Path.Combine(m_strBase, strName)).FullName;
        }

        /// <summary>
        /// Writes the image of a device to which dlgAdd added its elements, reads it with Config
        /// and opens the bus stand-in.
        /// </summary>
        private Config Read(Action<BL.Device> dlgAdd)
        {
            // The device's elements are added before CreateImage, so the image and the Config read
            // from it contain them.
            BL.Device clDevice = ConfigTests.NewDevice(0x1E);
            dlgAdd(clDevice);
            clDevice.CreateImage(Dir("image"), false, false);
            Config clConfig = new Config(Dir("image"), Dir("current"), LogLevel.Error);
            clConfig.Read();
            // The bcu folder is the one that Receive writes to and BusLog reads from.
            m_clBcu = new BcuInterface("COM3", 115200, Dir("bcu"), LogLevel.Error);
            m_clBcu.Open();
            return clConfig;
        }

        private TableManager NewTableManager()
        {
            // Reads tables_i.hex from the image that Read wrote, so it must be called after Read.
            return new TableManager(Path.Combine(Dir("image"), "tables_i.hex"), Dir("tm"), LogLevel.Error);
        }

        private static T Unit<T>(Config clConfig)
        {
            // Single throws on zero units of type T as well as on two or more, across all pages,
            // so a test fails at once if the image does not hold exactly one.
            return clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<T>().Single();
        }

        /// <summary>
        /// A telegram from the bus: a line of the bus input.
        /// </summary>
        private void Receive(ushort wObject, string strValue)
        {
            // The object number is written in decimal, the same form that boSent looks for in the
            // log.
            File.AppendAllText(Path.Combine(Dir("bcu"), "BusInput.txt"), wObject + " " + strValue + "\n");
        }

        private string BusLog()
        {
            string strLog = Path.Combine(Dir("bcu"), "BusLog.txt");
            // Before the panel has sent anything the log may not exist yet; the empty text then
            // matches nothing.
            if (!File.Exists(strLog))
                return "";
            // FileShare.ReadWrite lets this read open the log even while it is still held open for
            // writing.
            using (StreamReader clReader = new StreamReader(new FileStream(strLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return clReader.ReadToEnd();
        }

        /// <summary>
        /// Waits up to 5 s for the panel to send strValue on an object.
        /// </summary>
        private bool boSent(ushort wObject, string strValue)
        {
            // 100 tries with 50 ms between them give the 5 s.
            for (int i = 0; i < 100; i++)
            {
                // The space before the object and the newline after the value make the match
                // exact: object 12 does not match 112, and value 01 does not match 010.
                if (BusLog().Contains(" write " + wObject + " " + strValue + "\n"))
                    return true;
                Thread.Sleep(50);
            }
            return false;
        }

        [Fact]
        public void ATimerSwitchTimeDueNowSendsItsTelegram()
        {
            Config clConfig = Read(d =>
            {
                BL.Timer clTimer = new BL.Timer();
                d.Root.AddChild(clTimer);
                BL.TimerChannel clChannel = new BL.TimerChannel();
                clTimer.AddChild(clChannel);
                BL.TimerSwitchTime clSwitchTime = new BL.TimerSwitchTime();
                clChannel.AddChild(clSwitchTime);
                // Two seconds ahead is still in the future when the timer handler starts, and well
                // within the 5 s that boSent waits.
                DateTime stDue = DateTime.Now.AddSeconds(2);
                clSwitchTime.ValueSwitch = BL.TimerValueSwitch.OnDown;
                clSwitchTime.SwitchTime = new TimeSpan(stDue.Hour, stDue.Minute, stDue.Second);
                BL.WeekDay stWeekDay = new BL.WeekDay();
                // Shift binds looser than %, so the bit is (DayOfWeek + 6) % 7: Sunday (0) gives
                // bit 6, Monday (1) gives 7 % 7 = 0, so Monday is bit 0.
                stWeekDay.SetFromByte((byte)(1 << ((int)stDue.DayOfWeek + 6) % 7));
                clSwitchTime.WeekDay = stWeekDay;
            });
            TableManager clTables = NewTableManager();
            // The modules are initialized in the same order in every test here that uses them: the
            // state machine first where there is one, then the tables, then the module itself.
            StateMachine clStateMachine = new StateMachine(clConfig, m_clBcu, clTables, Dir("sm"), LogLevel.Error);
            Timing.TimerHandler clTimerHandler = new Timing.TimerHandler(clConfig, m_clBcu, clTables, clStateMachine, Dir("timer"), LogLevel.Error);
            clStateMachine.Init();
            clTables.Init();
            clTimerHandler.Init();

            // The channel's switch time is expected to write 01 on the timer's first interaction
            // unit's external object.
            Assert.True(boSent(Unit<TimerGeneral>(clConfig).clInteractionUnits[0].wObjectReferenceExternal, "01"));
        }

        [Fact]
        public void PresenceSimulationRecordsATelegramAndPlaysItBackASpanLater()
        {
            Config clConfig = Read(d =>
            {
                BL.PresenceSimulation clSimulation = new BL.PresenceSimulation();
                d.Root.AddChild(clSimulation);
                clSimulation.AddChild(new BL.PresenceSimulationChannel());
                clSimulation.RecordingSpan = BL.RecordingSpan.Day;
                clSimulation.RecordingMode = BL.RecordingMode.Record;
                clSimulation.StartDelay = BL.StartDelay.NoDelay;
            });
            // The channel's external object is both the object the telegram arrives on and the one
            // the playback is expected to send on.
            ushort wChannel = Unit<PresenceSimulationGeneral>(clConfig).clInteractionUnits[0].wObjectReferenceExternal;
            string strDirectory = Dir("presence");
            string strRecording = Path.Combine(strDirectory, "Recording.txt");
            Timing.PresenceSimulator clSimulator = new Timing.PresenceSimulator(clConfig, m_clBcu, strDirectory, LogLevel.Error);
            clSimulator.Init();
            // The simulation is switched on before any telegram is fed in, since recording depends
            // on it.
            clSimulator.RuntimeModeChange(Timing.PresenceSimulator.Mode.On);

            // Recording starts on a timer; the telegram is sent again until it is recorded.
            for (int i = 0; i < 20 && !File.Exists(strRecording); i++)
            {
                Receive(wChannel, "01");
                Thread.Sleep(250);
            }
            // Switched to Play before the file is read; the test then rewrites that file.
            clSimulator.SetRecordingMode(Timing.RecordingMode.Play);
            // Each record begins with a tick count followed by a space; the rewrite below keeps
            // everything from the first space on and replaces only the ticks.
            string strRecord = File.ReadAllLines(strRecording)[0];
            Assert.EndsWith(" 0 01", strRecord);

            // The record, moved back by a day less 2 s, is played 2 s from now.
            File.WriteAllText(strRecording, DateTime.Now.AddDays(-1).AddSeconds(2).Ticks + strRecord.Substring(strRecord.IndexOf(' ')) + "\n");
            // Init runs again on the rewritten file, and the played telegram is then expected
            // within boSent's 5 s.
            clSimulator.Init();
            Assert.True(boSent(wChannel, "01"));
        }

        [Fact]
        public void ALockObjectBlocksALockedButton()
        {
            Config clConfig = Read(d =>
            {
                BL.LockModule clLockModule = new BL.LockModule();
                // The lock module sits on the non-visual functions page and the button on a
                // function page of its own; the two are joined only by internal group address 1,
                // which links the lock module's Forward object to the button's Lock object.
                d.Root.NonVisualFunctionsPage.AddChild(clLockModule);
                BL.FunctionPage clPage = new BL.FunctionPage();
                d.Root.AddChild(clPage);
                BL.FunctionButton clButton = new BL.FunctionButton();
                clPage.AddChild(clButton);
                clButton.ControlPhilosophy = BL.ButtonControlPhilosophy.OneButton;
                clButton.SubFunction = BL.ButtonFunction.SwitchToggle;
                clButton.Lockable = true;
                BL.GroupAddress clAddress = d.FindInternalGroupAddress(1, true);
                clLockModule.CommunicationObjects.Single(o => o.Name == "Forward").AddGroupAddress(clAddress, true);
                clButton.CommunicationObjects.Single(o => o.Name == "Lock").AddGroupAddress(clAddress);
            });
            // The page's navigation button comes as a TButton too.
            TButton clButtonUnit = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<TButton>().Single(b => b.boLockable);
            // The lock module's own external object, on which the lock and unlock telegrams
            // arrive.
            ushort wLock = Unit<LockModule>(clConfig).wObjectReferenceExternal;
            TableManager clTables = NewTableManager();
            StateMachine clStateMachine = new StateMachine(clConfig, m_clBcu, clTables, Dir("sm"), LogLevel.Error);
            LockModuleManager clLockModuleManager = new LockModuleManager(clConfig, m_clBcu, clTables, Dir("locking"), LogLevel.Error);
            BlockingCollection<LockingState> clIndications = new BlockingCollection<LockingState>();
            // A BlockingCollection holds the indications in arrival order and can be filled from
            // any thread; the instance argument is ignored.
            clStateMachine.OnLockingIndication += (bInstance, enState) => clIndications.Add(enState);
            // Takes indications one by one, dropping those in other states, until the wanted state
            // arrives or 5 s pass without any new one; a steady flow of other states can stretch
            // the total wait past 5 s.
            Func<LockingState, bool> boIndicated = enState =>
            {
                LockingState enIndicated;
                while (clIndications.TryTake(out enIndicated, 5000))
                    if (enIndicated == enState)
                        return true;
                return false;
            };
            Action Press = () =>
            {
                // A press is a Pushed event followed by a Released event for the button's state
                // machine instance.
                clStateMachine.AddEvent(new StateMachineEventInteractionUnit((byte)clButtonUnit.wStateMachineInstance, Ev.Pushed));
                clStateMachine.AddEvent(new StateMachineEventInteractionUnit((byte)clButtonUnit.wStateMachineInstance, Ev.Released));
            };
            clStateMachine.Init();
            clTables.Init();
            clLockModuleManager.Init();

            // 01 locks and 00 unlocks.
            Receive(wLock, "01");
            Assert.True(boIndicated(LockingState.Locked));
            Press();
            // The unlock is processed after the press.
            Receive(wLock, "00");
            Assert.True(boIndicated(LockingState.Unlocked));
            // Once Unlocked has been indicated the earlier press has been handled, so a missing
            // write of any value on the button's object shows that the press was blocked.
            Assert.DoesNotContain(" write " + clButtonUnit.wObjectReferenceExternal + " ", BusLog());

            Press();
            // The same press after the unlock goes through and writes 01 on the button's object.
            Assert.True(boSent(clButtonUnit.wObjectReferenceExternal, "01"));
        }

        [Fact]
        public void AnAndGateSetsItsOutputWhenBothInputsAreOn()
        {
            Config clConfig = Read(d =>
            {
                BL.LogicGate clGate = new BL.LogicGate();
                d.Root.NonVisualFunctionsPage.AddChild(clGate);
                clGate.AddChild(new BL.LogicInput());
                clGate.AddChild(new BL.LogicInput());
                clGate.AddChild(new BL.LogicOutput());
            });
            LogicGate clGateUnit = Unit<LogicGate>(clConfig);
            // The inputs come in the order the gate's interaction units list them.
            ushort[] awInputs = clGateUnit.clInteractionUnits.OfType<LogicInput>().Select(u => u.wObjectReferenceExternal).ToArray();
            TableManager clTables = NewTableManager();
            Logic.LogicGateManager clLogicGateManager = new Logic.LogicGateManager(clConfig, m_clBcu, clTables, Dir("logic"), LogLevel.Error);
            // No state machine is created here; the gate manager works with the configuration, the
            // bus and the tables alone.
            clTables.Init();
            clLogicGateManager.Init();

            Receive(awInputs[0], "01");
            Receive(awInputs[1], "01");
            // Only after both inputs have received 01 is 01 expected on the single output's
            // object.
            Assert.True(boSent(clGateUnit.clInteractionUnits.OfType<LogicOutput>().Single().wObjectReferenceExternal, "01"));
        }

        [Fact]
        public void TheThermostatHeatsARoomBelowItsSetPoint()
        {
            // The element is kept so that its communication objects' ObjectIndex values can serve
            // directly as object numbers.
            BL.Thermostat clElement = new BL.Thermostat();
            Config clConfig = Read(d => d.Root.AddChild(clElement));
            Func<string, ushort> wObject = strName => (ushort)clElement.CommunicationObjects.Single(o => o.Name == strName).ObjectIndex;
            // The thermostat needs neither the tables nor the state machine.
            TemperatureControl.Thermostat clThermostat = new TemperatureControl.Thermostat(clConfig, m_clBcu, Dir("thermostat"), LogLevel.Error);
            clThermostat.Init();

            // 10 °C (DPT 9) against 19 °C, the stand-by set point of the start-up mode.
            Receive(wObject("TempIntSensor"), "03 E8");
            Assert.True(boSent(wObject("OutputHeatSwitching"), "01"));
        }

        [Fact]
        public void CommissioningDownloadCopiesAnImageIntoPlaceAndMarksTheTablesForWriting()
        {
            string strImage = Dir("usb");
            // No device is built here and Read is not called; the image goes to a separate source
            // folder that is then downloaded into the panel folder.
            ConfigTests.WriteImage(strImage, 0x1E);
            string strPanel = Dir("panel");
            Commissioning.Commissioner clCommissioner = new Commissioning.Commissioner(strPanel, Dir("storage"), Dir("commissioning"), LogLevel.Error);
            ManualResetEventSlim clCompleted = new ManualResetEventSlim();
            // The event sets the ManualResetEventSlim, so the wait below ends as soon as the
            // download completes.
            clCommissioner.OnCommissioningDataCompleted += clCompleted.Set;
            clCommissioner.Init();
            clCommissioner.CommissioningDataDownload(strImage);

            Assert.True(clCompleted.Wait(5000));
            // The downloaded config.hex must be byte for byte the same as the source.
            Assert.Equal(File.ReadAllBytes(Path.Combine(strImage, "config.hex")), File.ReadAllBytes(Path.Combine(strPanel, "config.hex")));
            // After the download the tables must still be marked as needing to be written.
            Assert.True(clCommissioner.boCheckUpdateTablesIsRequired());
        }

        [Fact]
        public void AnAlarmTelegramRaisesAnIndicationAndEntersTheHistory()
        {
            Config clConfig = Read(d =>
            {
                BL.AlarmModule clAlarms = new BL.AlarmModule();
                d.Root.AddChild(clAlarms);
                // With HistoryEntry and AppearEntry set, the message's appearance must produce
                // both an indication and a history entry.
                clAlarms.MaxEntryCount = 10;
                BL.AlarmMessage clMessage = new BL.AlarmMessage();
                clAlarms.AddChild(clMessage);
                clMessage.HistoryEntry = true;
                clMessage.AppearEntry = true;
            });
            AlarmHandling.AlarmHandler clHandler = new AlarmHandling.AlarmHandler(clConfig, m_clBcu, Dir("alarm"), LogLevel.Error);
            BlockingCollection<AlarmHandling.AlarmMessage> clIndications = new BlockingCollection<AlarmHandling.AlarmMessage>();
            // The handler may raise its event on another thread; the BlockingCollection hands the
            // indication over to the test thread.
            clHandler.OnAlarmMessageIndication += clIndications.Add;
            clHandler.Init();

            // 01 on the alarm module's first interaction unit's external object makes the message
            // appear.
            Receive(Unit<AlarmModule>(clConfig).clInteractionUnits[0].wObjectReferenceExternal, "01");
            AlarmHandling.AlarmMessage clIndication;
            Assert.True(clIndications.TryTake(out clIndication, 5000));
            Assert.Equal(AlarmHandling.AlarmMessage.Status.Appear, clIndication.enStatus);
            // Checks the main history for any entry with status Appear, not only the first one.
            Assert.Contains(clHandler.clGetAlarmHistoryMain().clEntries, e => e.enStatus == AlarmHandling.AlarmMessage.Status.Appear);
        }
    }
}
