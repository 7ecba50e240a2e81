/*
 * Starts the touch panel application and controls its lifetime. Main checks the command line,
 * which holds either one watchdog window handle or "-preview <folder>", then keeps the startup
 * window on the main thread and runs StartApplication on a thread named "GUI". StartApplication
 * may reprogram the bus coupler's firmware and tables, reads the configuration, applies device
 * settings, builds the modules and pages, waits for the bus coupler's reset indication and then
 * initializes the modules in a fixed order. All state sits in static fields shared by the threads,
 * and module events reach the UI through BeginInvoke on clStartPage or clStartUpWindow. Timers
 * retrigger the external watchdog, poll for remote commissioning requests, start standby and tick
 * once a minute.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using AlarmHandling;
using BcuInterfacing;
using Commissioning;
using Configuration;
using FileHandling.Coding;
using FileHandling.Logging;
using Locking;
using Logic;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using DiskManagement;
using DeviceSettings;
using SystemEvents;

namespace GUI
{
    /// <summary>
    /// Everything here is static. The GUI thread sets most fields once during startup, and timer
    /// callbacks and module event threads later read them, so a field used by a callback must be
    /// assigned before the timer that uses it is armed.
    /// </summary>
    static class Program
    {
        #region definitions

        //Message Code Watchdog application
        private const int m_csdwWindowsMessageFirstUser	        = 1024;
        /// <summary>
        /// Window message base 1024 (WM_USER) plus 0. WatchdogRetrigger posts it to the watchdog
        /// handle about every five seconds.
        /// </summary>
        private const int m_csdwWindowsMessageWatchDogRetrigger = (m_csdwWindowsMessageFirstUser + 0);
        /// <summary>
        /// Message 1025, posted by WatchdogForce(false) so that the watchdog restarts the
        /// application without rebooting the device.
        /// </summary>
        private const int m_csdwWindowsMessageWatchDogForce     = (m_csdwWindowsMessageFirstUser + 1);
        /// <summary>
        /// Message 1026, posted by WatchdogForce(true) to ask for a reboot of the device.
        /// </summary>
        private const int m_csdwWindowsMessageRebootDevice      = (m_csdwWindowsMessageFirstUser + 2);
        #endregion



        #region Configuration
        // contains all project specific stuff
        // must be referenced by all user interaction objects to get their owns part
        // shall make the configuration read only
        public static Config clConfiguration;
        #endregion

        #region Programmer
        /// <summary>
        /// Programmer on COM1. Its completion, progress and exception events drive
        /// m_boProgrammerBusy and m_clProgrammerException, which UpdateBcuFirmware and
        /// WriteBcuTables wait on.
        /// </summary>
        public static BslProg.Programmer clProgrammer;
        #endregion

        #region BusinessLogic
        /// <summary>
        /// Built without arguments after all bus modules exist. Init runs after the GUI is built,
        /// and WakeUp runs when standby ends.
        /// </summary>
        public static BusinessLogic.BusinessLogic clBusinessLogic;
        #endregion

        /// <summary>
        /// Declared here and not assigned in this file.
        /// </summary>
        public static FrmSystemSettingsFirst clFrmSystemSettings;
        #region BcuInterface
        /// <summary>
        /// Opened on COM3 at 115200 baud. Until the startup wait ends, its reset indication only
        /// sets m_boBcuReady; after that, any reset is treated as a runtime fault.
        /// </summary>
        public static BcuInterface clBcuInterface;
        #endregion

        #region TableManager
        /// <summary>
        /// Created before the state machine, logic, timer and locking modules, which all take it in
        /// their constructors. Its Init must run after the state machine's Init.
        /// </summary>
        public static TableManagement.TableManager clTableManager;
        #endregion

        #region Thermostat
        /// <summary>
        /// Created last among the modules and initialized after the locking manager.
        /// </summary>
        public static TemperatureControl.Thermostat clThermostat;
        #endregion

        #region StateMachine
        /// <summary>
        /// Receives the configuration, bus interface and table manager. It must be initialized
        /// first so that states exist before the table manager assigns defaults.
        /// </summary>
        public static VisualStateInterface.StateMachine clStateMachine;
        #endregion

        #region AlarmHandler
        /// <summary>
        /// Constructed and initialized in StartApplication. Its exceptions reach
        /// ViewAndLogException on the UI thread.
        /// </summary>
        public static AlarmHandler clAlarmHandler;
        /// <summary>
        /// Declared here and not assigned in this file.
        /// </summary>
        public static AlarmHandlerProxy clAlarmHandlerProxy;
        #endregion

        #region LogicGateManager
        /// <summary>
        /// Initialized right after the alarm handler. SetBrightness of the business logic relies on
        /// its state, so it runs later.
        /// </summary>
        public static LogicGateManager clLogicGateManager;
        #endregion

        #region TimerHandler
        /// <summary>
        /// Rescheduled on a worker thread under clTimerHandlerLock whenever the system time
        /// changes.
        /// </summary>
        public static Timing.TimerHandler clTimerHandler;
        /// <summary>
        /// Re-initialized on a worker thread under clPresenceSimulatorLock whenever the system time
        /// changes.
        /// </summary>
        public static Timing.PresenceSimulator clPresenceSimulator;
        #endregion

        #region Locking
        /// <summary>
        /// Created with the configuration, bus interface and table manager, and initialized after
        /// the presence simulator.
        /// </summary>
        public static LockModuleManager clLockModuleManager;
        #endregion

        /// <summary>
        /// Closed by Exit and WatchdogForce if it is open.
        /// </summary>
        public static BrowserNavigation clBrowserNavigation;
        /// <summary>
        /// Closed when standby starts, and by Exit and WatchdogForce.
        /// </summary>
        public static StreamNavigation clStreamNavigation;

        /// <summary>
        /// Set by the configurator's preview start: the system button, the shortcut buttons and
        /// Touch2MessageBox then give the preview's answers.
        /// </summary>
        public static bool boPreview;

        #region StandBy
        /// <summary>
        /// Not null exactly while the standby form is shown. InvokeStandByTimeout creates it only
        /// when it is null, and the form's Closing handler sets it back to null, so it also serves
        /// as the standby-active flag.
        /// </summary>
        public static FrmStandBy clFrmStandBy;
        #endregion
        private static bool m_boSwitchDisplayOffInStandBy;
        /// <summary>
        /// The setter switches the backlight at once only while standby is shown. Otherwise the
        /// value is only stored, and it takes effect the next time standby starts, through the
        /// FrmStandBy constructor and the brightness choice in InvokeStandByTimeout.
        /// </summary>
        public static bool boSwitchDisplayOffInStandBy
        {
            get
            {
                return m_boSwitchDisplayOffInStandBy;
            }
            set
            {
                if (clFrmStandBy != null)
                {
                    SwitchBacklightOnOff(value);
                }
                m_boSwitchDisplayOffInStandBy = value;
            }
        }

        /// <summary>
        /// Needs clFrmStandBy to be non-null, because it calls the form afterwards. Off sets the
        /// brightness to 0, and on restores the configured standby brightness, not the active one.
        /// </summary>
        static private void SwitchBacklightOnOff(bool boOff)
        {
            if (boOff)
            {
                DeviceSettings.DisplayBrightness.SetBrightness(0);
            }
            else
            {
                DeviceSettings.DisplayBrightness.SetBrightness(GUI.clGeneralSettings.bBrightnessStandBy);
            }
            clFrmStandBy.DisplayStateChanged(boOff);
        }

        /// <summary>
        /// Created first in Main. Its path is inside the image folder in preview, and otherwise the
        /// fixed application data path. LogException and every handler write through it.
        /// </summary>
        public static FileLoggerTxt clLogFile; 

        // watchdog object
        private static Watchdog m_clWatchdog;

        #region AutoReboot
        // timer object
        private static System.Threading.Timer m_clAutoRebootTimer;
        #endregion 

        #region Settings
        /// <summary>
        /// Unnamed auto-reset event. Exit and WatchdogForce set it to end the loop in EventThread.
        /// </summary>
        private static NamedEvents hQuit;
        #endregion

        #region ReleaseStartWindow
        /// <summary>
        /// Created on the main thread, so BeginInvoke on it runs on the main thread's message loop
        /// while StartApplication is still blocked.
        /// </summary>
        public static ReleaseStartWindow clStartUpWindow;
        /// <summary>
        /// Starts as the startup window. It is replaced by the built start page, or by
        /// PageCommissioningStartup when startup fails, and it is the target of almost every
        /// marshalled call, so callbacks follow whichever form it holds at that moment.
        /// </summary>
        public static Form clStartPage; 
        #endregion

        /// <summary>
        /// Initialized before any firmware or table check, because those checks and the "done"
        /// marks go through it.
        /// </summary>
        public static Commissioner m_clCommissioner;

        /// <summary>
        /// Prefix of the current progress line, reused by UpdateProgressBar. For example, "Writing
        /// BCU tables " at 42 percent is shown as "Writing BCU tables 42%".
        /// </summary>
        static string m_strCurrentLogLine;
        #region AppStartup

        /// <summary>
        /// True from Main until just before the start page's message loop. It picks the form that
        /// runs the watchdog retrigger and keeps RemoteCommissioning from acting.
        /// </summary>
        private static bool m_boStartup;

        //WatchDog handle
        private static IntPtr m_hWatchDogMessageReceiver;

        #region Timer
        /// <summary>
        /// Declared here and not used in this file.
        /// </summary>
        private delegate void CloseStartupWindowDelegate();
        #endregion
        #region WatchdogRetrigger
        private delegate void WatchDogRetriggerDelegate();
        /// <summary>
        /// Runs StartApplication, so the main thread stays free to pump the startup window's
        /// messages.
        /// </summary>
        private static Thread m_clStartApplicationThread;
        #endregion

        #region Remote Commissioning
        /// <summary>
        /// A one-shot timer of 5000 ms. WatchdogRetrigger re-arms it only after it has run on the
        /// UI thread, so a blocked UI thread stops the retriggers.
        /// </summary>
        private static System.Threading.Timer m_clFiveSecondInterval;
        public static int sdwMsgBoxCnt = 0;
        /// <summary>
        /// While true, RemoteCommissioning starts nothing and keeps resetting its counter. This
        /// file only ever sets it to true.
        /// </summary>
        public static bool boCommissioningInProgress = false;
        /// <summary>
        /// Counts the five-second polls that saw a request file. A request is acted on at the
        /// second poll that sees it, which is about five seconds after its file appeared.
        /// </summary>
        private static uint dwCnt = 0;
        private delegate void RemoteCommissioningDelegate();
        #endregion
        #endregion

        #region Watchdog Retrigger

        public delegate void ForceWatchDogDelegate(bool boReboot);
        #endregion
        static private Object m_clLockWatchDogRetrigger;

        /// <summary>
        /// Kept so that the GUI instance built with the image path stays referenced for the
        /// lifetime of the application.
        /// </summary>
        private static GUI m_clGUI;

        // Files needed by the programmer dll
        static string m_strMspHexFile = "\\TOUCH2.HEX";
        /// <summary>
        /// Both file names start with a backslash, so appending them to a directory constant gives
        /// a full path.
        /// </summary>
        static string m_strMspMapFile = "\\TOUCH2.MAP";
        #region Delegates

        private delegate void BcuResetIndicationDelegate();
        private delegate void BcuExceptionDelegate(Exception clException);
        private delegate void OperationCompletedDelegate();
        private delegate void UpdateProgressBarDelegate(byte bProgress);

        private delegate void SetLearnModeDelegate(bool boLearnModeOn);
        #endregion

        /// <summary>
        /// The waiting thread sets it to true before it starts a programming operation and then
        /// spins until it is false. OperationCompleted clears it on the main thread, and
        /// clProgrammer_OnExceptionOccured clears it on the programmer's thread.
        /// </summary>
        private static bool m_boProgrammerBusy;
        /// <summary>
        /// Hands an exception from the programmer's event thread to the thread waiting on
        /// m_boProgrammerBusy. ThrowProgrammerException then rethrows it there.
        /// </summary>
        private static Exception m_clProgrammerException;
        /// <summary>
        /// Set only by the startup reset handler, on whichever thread raises the event, and read
        /// once after a wait of 2.5 s.
        /// </summary>
        private static bool m_boBcuReady;

        /// <summary>
        /// Makes sure that two quick time changes never run PresenceSimulator.Init at the same time
        /// on their separate threads.
        /// </summary>
        private static object clPresenceSimulatorLock = new object();
        /// <summary>
        /// Makes sure that TimerHandler.Reschedule never runs twice at once when time changes
        /// overlap.
        /// </summary>
        private static object clTimerHandlerLock = new object();

        //Timer
        public static event TimerTick WatchTimerTickEvent;
        /// <summary>
        /// Blink timer of 500 ms for the startup window, re-armed by each tick. It is stopped and
        /// disposed when the modules are ready.
        /// </summary>
        private static System.Threading.Timer m_clTimeTick;
        /// <summary>
        /// First fires 10 s after startup and then re-arms itself to one second past each full
        /// minute.
        /// </summary>
        static private System.Threading.Timer m_clWatchIntervall;

        /// <summary>
        /// Created lazily by ChangeStandByTimeout and stays null while standby is off, so the Stop
        /// and Reset helpers check it for null.
        /// </summary>
        static private System.Threading.Timer m_clStandByTimer;

        private delegate void ThrowExceptionDelegate(Exception clException);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main(string[] astrCommandLineArguments)
        {
            try
            {
                // Registered before anything else, so that exceptions on any thread, including the
                // GUI thread, are at least logged.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                LogLevelSettings temp = new LogLevelSettings();
                // Naming the thread lets log lines tell it apart from the "GUI" worker thread.
                Thread.CurrentThread.Name = "Main";

                //Initialize variable
                m_hWatchDogMessageReceiver = IntPtr.Zero;

                // The configurator's preview (PreviewProxy) starts "-preview <image folder>".
                if ((astrCommandLineArguments != null) && (astrCommandLineArguments.Length == 2) && (astrCommandLineArguments[0] == "-preview"))
                {
                    // Preview mode writes its log into the image folder and runs its own message
                    // loop. The return skips the watchdog, the timers and the bus completely.
                    clLogFile = new FileLoggerTxt(Path.Combine(astrCommandLineArguments[1], "LogFile.txt"), LogLevelSettings.enGUI, 0, true);
                    Preview(astrCommandLineArguments[1]);
                    return;
                }
                // Without preview there must be exactly one argument, and it must be the
                // watchdog's window handle.
                clLogFile = new FileLoggerTxt("\\Application Data\\Eib\\Gui\\LogFile.txt", LogLevelSettings.enGUI, 0, true);

                if (astrCommandLineArguments != null)
                {
                    // The argument is read as a decimal integer. For example, "1234" becomes
                    // handle 1234, and text that is not a number makes Convert throw, which lands
                    // in the catch below.
                    if (astrCommandLineArguments.Length == 1)
                    {
                        //Watchdog windows handle
                        m_hWatchDogMessageReceiver = new IntPtr(Convert.ToInt32(astrCommandLineArguments[0]));

                        //Check for valid Watchdog handle
                        if (m_hWatchDogMessageReceiver == IntPtr.Zero)
                        {
                            throw new GUIException("Invalid Watchdog handle 0 !");
                        }
                    }
                    else
                    {
                        // With a wrong argument count, nothing is started and only a message box
                        // is shown.
                        throw new GUIException("Incompatible argument count: " + astrCommandLineArguments.Length);
                    }
                }
                else
                {
                    // A null array ends startup the same way as a wrong argument count.
                    throw new GUIException("No argument is provided.");
                }

                // Created on the main thread, so its message loop (Application.Run below) also
                // runs everything later marshalled to it.
                clStartUpWindow = new ReleaseStartWindow(clLogFile);

                // Set before the threads start, so that the first five-second tick already
                // retriggers the watchdog through the startup window.
                m_boStartup = true;
                m_clLockWatchDogRetrigger = new Object();
                // Init timer for startup blinking 
                m_clTimeTick = new System.Threading.Timer(new TimerCallback(TimerTick), null, 500, Timeout.Infinite);
                //  Start TouchApplication in another Thread, while the startupwindow has to remain in the main thread
                m_clStartApplicationThread = new Thread(new ThreadStart(StartApplication));
                m_clStartApplicationThread.Name = "GUI";
                // StartApplication now runs in parallel and writes to the startup window, which
                // the main thread shows further down.
                m_clStartApplicationThread.Start();

                // The quit event must exist before EventThread waits on it. Registering
                // "TimeChange" makes the system signal a named event of that name when the clock
                // changes.
                hQuit = new NamedEvents(false, SystemEvents.EventResetMode.AutoReset, null);
                Notify.RegisterNamedEvent(NotificationEvent.TimeChange, "TimeChange");
 
                Thread EventWaitThread = new Thread(new ThreadStart(EventThread));
                EventWaitThread.IsBackground = true;
                // A background thread, so it does not keep the process alive after the message
                // loops end.
                EventWaitThread.Start();

                // The main thread's message loop. OperationCompleted, the progress updates and the
                // startup retriggers all run here.
                Application.Run(clStartUpWindow);
            }
            catch (Exception clException)
            {
                // Only errors raised directly in Main reach this point. Errors from the GUI thread
                // are handled in StartApplication.
                string strMessage =LogException(clException);
                MessageBox.Show(strMessage);
            }
        }

        [MTAThread]
        public static void StartApplication()
        {
            try
            {
                // Until GUI.Build returns, everything is marshalled to the startup window.
                clStartPage = clStartUpWindow;

                string strPathEtsPlugIn = "\\Application Data\\Eib\\EtsPlugIn";
                string strPathCurrentConfiguration = "\\Application Data\\Eib\\Configuration";

                m_clFiveSecondInterval = new System.Threading.Timer(new TimerCallback(FiveSecondInterval), null, Timeout.Infinite, Timeout.Infinite);
                // The timer is created disabled and then armed, so the first watchdog retrigger
                // comes 5 s after this line.
                m_clFiveSecondInterval.Change(5000, Timeout.Infinite);
                SoundPlaying.SoundPlayer.Stop();

                clStartUpWindow.LogText("", true);
                clStartUpWindow.LogText("----------------------------------------------------------",true);
                clStartUpWindow.LogText("Application Start: ",false);
                clStartUpWindow.LogText(DateTime.Now.ToString(), true);
                // The Commissioner's Init runs first because the firmware and table checks below
                // read its state.
                m_clCommissioner = new Commissioner(GUI.cstrCommissioningDirectory, GUI.cstrStorageCardBaseDirectory, GUI.cstrCommissioningBaseDirectory, LogLevelSettings.enCommissioner);
                // Do any pending FileCopy actions from a previous ETS Download

                m_clCommissioner.Init();

                clProgrammer = new BslProg.Programmer("COM1", GUI.cstrPathGeneralDirectory, LogLevelSettings.enMspProgrammer);

                // All programmer events are subscribed before the first programming call, so that
                // no completion or exception can be lost.
                clProgrammer.OnBcuFirmwareCompleted += new BslProg.Programmer.BcuFirmwareCompletedEventHandler(clProgrammer_OnBcuFirmwareCompleted);
                clProgrammer.OnBcuFirmwareProgressIndication += new BslProg.Programmer.BcuFirmwareProgressIndicationEventHandler(clProgrammer_OnBcuFirmwareProgressIndication);
                clProgrammer.OnBcuTablesCompleted += new BslProg.Programmer.BcuTablesCompletedEventHandler(clProgrammer_OnBcuTablesCompleted);
                clProgrammer.OnBcuTablesProgressIndication += new BslProg.Programmer.BcuTablesProgressIndicationEventHandler(clProgrammer_OnBcuTablesProgressIndication);
                clProgrammer.OnExceptionOccured += new BslProg.Programmer.ExceptionOccuredEventHandler(clProgrammer_OnExceptionOccured);

                // A firmware update is always followed by a table write, while a table write alone
                // needs no firmware update. Both calls block until the programmer finishes, and a
                // programmer error skips the inner try, so the outer catch shows it and restarts
                // through the watchdog without a reboot.
                if (m_clCommissioner.boCheckUpdateFirmwareMspIsRequired())
                {
                    UpdateBcuFirmware();
                    WriteBcuTables();
                }
                else
                {
                    if (m_clCommissioner.boCheckUpdateTablesIsRequired())
                    {
                        WriteBcuTables();
                    }
                }
                try
                {
                    // Failures from here on are caught below and replace the start page with the
                    // commissioning page, except for BcuNotRespondingException.
                    clConfiguration = new Config(strPathEtsPlugIn, strPathCurrentConfiguration, LogLevelSettings.enConfiguration);
                    clBcuInterface = new BcuInterface("COM3", 115200, GUI.cstrBcuInterfaceDirectory, LogLevelSettings.enBcuInterface);
                    clBcuInterface.OnExceptionOccured += new BcuInterfacing.BcuInterface.ExceptionOccuredEventHandler(clBcuInterface_OnExceptionOccured);
                    // The startup handler is kept in a local so that exactly this delegate can be
                    // removed once the wait is over.
                    BcuInterface.ResetIndicationEventHandler clResetIndicationStartupHandler = clBcuInterface_OnResetIndicationStartup;
                    clBcuInterface.OnResetIndication += clResetIndicationStartupHandler;
                    clBcuInterface.Open();

                    // After the port is open, the coupler is reset so that it sends the reset
                    // indication that marks it as ready.
                    clProgrammer.ResetDevice();

                    // Wait for a startup event from the bcu
                    m_boBcuReady = false;

                    clStartUpWindow.LogText("Read Configuration... ",false);
                    int dwStartTickCount;
                    int dwStopTickCount;
                    float flTimeElapsed;
                    dwStartTickCount = System.Environment.TickCount;
                    clConfiguration.Read();
                    dwStopTickCount = System.Environment.TickCount;
                    // TickCount counts milliseconds, so a difference of 1830 gives 1.83 s.
                    flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);

                    // The orientation is read before any change, to decide below whether a new
                    // orientation needs a reboot.
                    Configuration.Orientation enOrientationCurrent = DeviceSettings.DisplayRotation.GetOrientation();
                    bool boRebootNecessary = false;

                    GeneralSettings clGeneralSettings = null;
                    // Searches every interaction unit on every page. If more than one
                    // GeneralSettings exists, the last one found is used, and none at all ends in
                    // the exception below.
                    foreach (Page clPage in clConfiguration.clPages)
                    {
                        foreach (InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                        {
                            if (clInteractionUnit.GetType() == typeof(GeneralSettings))
                            {
                                clGeneralSettings = (GeneralSettings)clInteractionUnit;
                            }
                        }
                    }
                    if (clGeneralSettings == null)
                    {
                        throw new GUIException("Unexpected Exception in Program.StartApplication: GeneralSettings not found!");
                    }

                    // Both landscape variants map to Landscape, and every other orientation maps
                    // to Portrait.
                    if ((clGeneralSettings.enOrientation == Configuration.Orientation.Landscape) || (clGeneralSettings.enOrientation == Configuration.Orientation.LandscapeMirror))
                    {
                        GUI.enDisplayOrientation = DisplayOrientation.Landscape;
                    }
                    else
                    {
                        GUI.enDisplayOrientation = DisplayOrientation.Portrait;
                    }

                    // The GUI is built only after the display orientation is set, so pages lay out
                    // for the right orientation.
                    m_clGUI = new GUI(strPathEtsPlugIn);


                    // A foreign manufacturer or application id, or home button pictures that fail
                    // the check, ends startup on the commissioning page.
                    if (!GUI.boManufacturerCodeAndApplicationIdValid(clConfiguration.wManufacturerCode, clConfiguration.wApplicationId))
                    {
                        throw new GUIException("Invalid Manufacturer or Application! Please use the correct ETS PlugIn.");
                    }

                    if (!GUI.boVerifyHomeButtons())
                    {
                        throw new GUIException("Invalid pictures for the current manufacturer! Please use the correct ETS PlugIn.");
                    }

                    // The active brightness is set here. The business logic adjusts it later
                    // through SetBrightness.
                    DeviceSettings.DisplayBrightness.SetBrightness(clGeneralSettings.bBrightnessActive);

                    // A changed rotation is stored but needs a reboot to take effect.
                    if (enOrientationCurrent != clGeneralSettings.enOrientation)
                    {
                        DeviceSettings.DisplayRotation.SetOrientation(clGeneralSettings.enOrientation);
                        boRebootNecessary = true;
                    }

                    //Set DNS and Wins Server
                    string[] astrDnsServers = new string[2];
                    // Exactly two DNS and two WINS entries are passed, in the order in which they
                    // are configured.
                    astrDnsServers[0] = clGeneralSettings.strDNS1;
                    astrDnsServers[1] = clGeneralSettings.strDNS2;

                    string[] astrWinsServers = new string[2];
                    astrWinsServers[0] = clGeneralSettings.strWins1;
                    astrWinsServers[1] = clGeneralSettings.strWins2;

                    if (clGeneralSettings.boDhcpEnable)
                    {
                        // The non-short-circuit | makes sure the settings are stored even when a
                        // reboot is already pending, and a true result adds to the reboot need.
                        boRebootNecessary = boRebootNecessary | DeviceSettings.Internet.StoreNetworkAdapterSettingsEnableDhcp(astrDnsServers, astrWinsServers);
                    }
                    else
                    {
                        string strIp = clGeneralSettings.strIpAddress;
                        string strSubnet = clGeneralSettings.strSubNetMask;
                        string strDefaultGateway = clGeneralSettings.strDefaultGateway;

                        // Without DHCP, the static address, mask and gateway are stored together
                        // with the same DNS and WINS lists.
                        boRebootNecessary = boRebootNecessary | DeviceSettings.Internet.StoreNetworkAdapterSettingsDisableDhcp(strIp, strSubnet, strDefaultGateway, astrDnsServers, astrWinsServers);
                    }

                    //set auto  change  between summer and winter time
                    boRebootNecessary = boRebootNecessary | TimeService.boSetAutoChangeSummerWinter(clGeneralSettings.boAutomaticSummerWinterAdjust);
                    //set SNTP Client
                    boRebootNecessary = boRebootNecessary | TimeService.boSetTimeSynchronization(clGeneralSettings.boTimeSynchronisation);

                    // The FTP server state is only managed while boFTPDownload is false. Then
                    // boEnableFTPDownload turns the server on or off, and a reboot is needed only
                    // when its state actually changes.
                    if (!clGeneralSettings.boFTPDownload)
                    {
                        if (clGeneralSettings.boEnableFTPDownload)
                        {
                            CreateFTPExchangeDirectories();
                            //enable ftp server                       
                            if (!UserAccounts.boFtpEnabled())
                            {
                                UserAccounts.SetFtpServerState(true);
                                boRebootNecessary = true;
                            }
                            //set FTP user is allowed to get access to the documents\ftp diretctory
                            UserAccounts.DeleteAllUsers();
                            UserAccounts.AddUser(clGeneralSettings.strFTPUser, clGeneralSettings.strFTPPassword);//the created user has no rights to manage the device
                            UserAccounts.SetFtpUser(clGeneralSettings.strFTPUser);//without this rights managment no download is possible
                        }
                        else
                        {
                            if (UserAccounts.boFtpEnabled())
                            {
                                UserAccounts.SetFtpServerState(false);
                                boRebootNecessary = true;
                            }
                        }                        
                    }

                    if (clGeneralSettings.boCharacterSetExtended)
                    {
                        // The font is expected in the additional font directory, and the name
                        // returned by the font handler is the one the GUI uses.
                        string strFontNameAndPath = Path.Combine(GUI.cstrAdditionalFontDirectory, clGeneralSettings.strFontName);
                        GUI.strFontName = DeviceSettings.FontHandler.strAddFont(strFontNameAndPath);
                    }

                    //delete fonts that are no longer inside the GUIConfig.xml
                    boRebootNecessary |= RemoveUnusedFonts(clGeneralSettings);

                    if (boRebootNecessary)
                    {
                        // The 5 s timer calls Reboot even if nobody answers the modal message box.
                        // Whichever comes first, the timer or the dismissal, posts the reboot
                        // message.
                        m_clAutoRebootTimer = new System.Threading.Timer(new TimerCallback(Reboot), null, 5000, Timeout.Infinite);
                        MessageBox.Show(clGeneralSettings.strTextTouchPanelRestart);
                        WatchdogForce(true);
                    }

                    //Set proxy configuration
                    DeviceSettings.Internet.StoreProxySettings(clGeneralSettings.boProxyEnable, clGeneralSettings.strProxyAddress, clGeneralSettings.strProxyPort, clGeneralSettings.boProxyBypassLocal);

                    clTableManager = new TableManagement.TableManager(GUI.cstrInternalObjectsTable, GUI.cstrTableManagerBaseDirectory, LogLevelSettings.enTableManager);
                    clTableManager.OnExceptionOccured += new TableManagement.TableManager.ExceptionOccuredEventHandler(clTableManager_OnExceptionOccured);

                    clStartUpWindow.LogText("Init State Machine... ",false);
                    dwStartTickCount = System.Environment.TickCount;
                    // Construction order follows the dependencies: the state machine needs the
                    // table manager, and the timer handler needs the state machine.
                    clStateMachine = new VisualStateInterface.StateMachine(clConfiguration, clBcuInterface, clTableManager, GUI.cstrVisualStateInterfaceDirectory, LogLevelSettings.enStateMachine);
                    clStateMachine.OnExceptionOccured += new VisualStateInterface.StateMachine.ExceptionOccuredEventHandler(clStateMachine_OnExceptionOccured);

                    clAlarmHandler = new AlarmHandling.AlarmHandler(clConfiguration, clBcuInterface, GUI.cstrAlarmHandlingDirectory, LogLevelSettings.enAlarmHandler);
                    clAlarmHandler.OnExceptionOccured += new AlarmHandling.AlarmHandler.ExceptionOccuredEventHandler(clAlarmHandler_OnExceptionOccured);

                    clLogicGateManager = new LogicGateManager(clConfiguration, clBcuInterface, clTableManager, GUI.cstrLogicDirectory, LogLevelSettings.enLogicManager);
                    clLogicGateManager.OnExceptionOccured += new LogicGateManager.ExceptionOccuredEventHandler(clLogicGateManager_OnExceptionOccured);

                    clTimerHandler = new Timing.TimerHandler(clConfiguration, clBcuInterface, clTableManager, clStateMachine, GUI.cstrTimerHandlerDirectory, LogLevelSettings.enTimerHandler);
                    clTimerHandler.OnExceptionOccured += new Timing.TimerHandler.ExceptionOccuredEventHandler(clTimerHandler_OnExceptionOccured);

                    clPresenceSimulator = new Timing.PresenceSimulator(clConfiguration, clBcuInterface, GUI.cstrPresenceSimulatorDirectory, LogLevelSettings.enPresenceSimulator);
                    clPresenceSimulator.OnExceptionOccured += new Timing.PresenceSimulator.ExceptionOccuredEventHandler(clPresenceSimulator_OnExceptionOccured);

                    clLockModuleManager = new LockModuleManager(clConfiguration, clBcuInterface, clTableManager, GUI.cstrLockingDirectory, LogLevelSettings.enLockModuleManager);
                    clLockModuleManager.OnExceptionOccured += new LockModuleManager.ExceptionOccuredEventHandler(clLockModuleManager_OnExceptionOccured);
                    clThermostat = new TemperatureControl.Thermostat(clConfiguration, clBcuInterface, GUI.cstrThermostatDirectory, LogLevelSettings.enThermostat);
                    clThermostat.ExceptionOccured += new TemperatureControl.Thermostat.ExceptionDelegate(clThermostat_ExceptionOccured);

                    clBusinessLogic = new BusinessLogic.BusinessLogic();

                    clBusinessLogic.OnBusinessLogicException += new BusinessLogic.BusinessLogic.ExceptionEventHandler(clBusinessLogic_OnBusinessLogicException);

                    dwStopTickCount = System.Environment.TickCount;
                    flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);
                    // Shows the time spent constructing all the modules, for example "done in
                    // 0.42s".
                    clStartUpWindow.LogText("done in " + flTimeElapsed.ToString()+ "s", true);

                    clStartUpWindow.LogText("Building GUI... ", false);
                    dwStartTickCount = System.Environment.TickCount;

                    // From here on, every BeginInvoke targets the built start page instead of the
                    // startup window.
                    clStartPage = GUI.Build(clConfiguration);
                    
                    dwStopTickCount = System.Environment.TickCount;
                    flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);
                    clStartUpWindow.LogText("done in " + flTimeElapsed.ToString() + "s", true);
                    // The business logic is initialized after the GUI is built and before the wait
                    // for the bus coupler.
                    clBusinessLogic.Init();

                    //Make sure there is a startup Telegram from the BCU not too early
                    clStartUpWindow.LogText("Waiting for BCU Reset Indication... ", false);
                    dwStartTickCount = System.Environment.TickCount;
                    // A single fixed wait, not a poll. If the indication arrived at 1 s, the
                    // thread still sleeps the full 2.5 s, and if it already arrived, there is no
                    // wait at all.
                    if (!m_boBcuReady)
                    {
                        Thread.Sleep(2500);
                    }
                    clStartUpWindow.LogText("Initialize all modules", true);
                    // Without a reset indication, the error is shown, the Commissioner is marked
                    // so that the next start asks for a firmware update, and the exception is
                    // rethrown through both catches to WatchdogForce(false).
                    if (!m_boBcuReady) //throw exception
                    {
                        ViewAndLogException(new GUIException("The Bcu is not responding and must be reprogrammed!"));
                        // force GUI to show commissioning page and ask for update with ets
                        m_clCommissioner.UpdateFirmwareMspIsRequired();
                        throw new BcuNotRespondingException();
                    }
                    // From now on, any reset of the coupler is a runtime fault that shows a
                    // message and restarts the application.
                    clBcuInterface.OnResetIndication -= clResetIndicationStartupHandler;
                    clBcuInterface.OnResetIndication += new BcuInterfacing.BcuInterface.ResetIndicationEventHandler(clBcuInterface_OnResetIndicationRuntime);
                    dwStopTickCount = System.Environment.TickCount;
                    flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);
                    // make sure the states are properly initialized before the table manager starts any default table update assignments
                    clStateMachine.Init();
                    clTableManager.Init();
                    clAlarmHandler.Init();
                    clLogicGateManager.Init();
                    clTimerHandler.Init();
                    clPresenceSimulator.Init();
                    clLockModuleManager.Init();                    

                    clThermostat.Init();

                    // Trigger Watchdog so timeout can be handled in productive app
                    m_clWatchdog = new Watchdog();

                    clStartPage.SuspendLayout();

                    // The blink timer is stopped before it is disposed. A tick already in flight
                    // is covered by the ObjectDisposedException catch in TimerTick.
                    m_clTimeTick.Change(-1, -1);
                    m_clTimeTick.Dispose();

                    clBusinessLogic.SetBrightness();//after the logic gates are initialized
                    // Installing the media player is a side task. Its errors are logged and shown,
                    // but startup continues.
                    if (!TCPMPInstall.boTCPMPInstalled())
                    {
                        try
                        {
                            TCPMPInstall.Install();
                            FileInfo clFileSource = new FileInfo("\\Program Files\\MNTCPMP.EXE");
                            DirectoryInfo clDirectoryDestination = new DirectoryInfo("\\Program Files\\TCPMP");
                            if (clFileSource.Exists)
                            {
                                // The executable is copied into its program folder and then
                                // removed from the source location, so the copy runs only once.
                                FileManager.Copy(clFileSource, clDirectoryDestination, true, true);
                                FileManager.Delete(clFileSource);
                            }
                            else
                            {
                                throw new GUIException("The File " + clFileSource.ToString() + " does not exist! Please update the Firmware with the ETS");
                            }
                        }
                        catch (Exception clException)
                        {
                            string strMessage = LogException(clException);
                            MessageBox.Show(strMessage);
                        }
                    }                        
                    // First minute tick after 10 s. OnWatchTimerTick aligns the following ticks to
                    // the minute.
                    m_clWatchIntervall = new System.Threading.Timer(new TimerCallback(OnWatchTimerTick), null, 10000, Timeout.Infinite);
                    ChangeStandByTimeout();
                    // From now on, ViewAndLogException uses Touch2MessageBox, and upload requests
                    // may be served.
                    GUI.boInitialized = true;
                }
                catch (Exception clException)
                {
                    // Any failure except an unresponsive coupler replaces the start page with
                    // PageCommissioningStartup, and the message loop below is still entered.
                    if (clException.GetType() != typeof(BcuNotRespondingException))
                    {
                       string strMessage = LogException(clException);
                       MessageBox.Show(strMessage);
                       clStartPage = new PageCommissioningStartup();
                    }
                    else
                    {
                        throw clException;
                    }
                }
                try
                {

                    clStartUpWindow.Hide();
                    // The password check runs only when the runtime type of the start page is
                    // exactly BasePage. A derived page type skips it.
                    if (clStartPage.GetType() == typeof(BasePage))
                    {
                        bool boIsAuthorized = GUI.boCheckPassword((BasePage)clStartPage);
                    }

                    // Cleared just before the message loop, so that retriggers now go through
                    // clStartPage and remote commissioning polling starts.
                    m_boStartup = false;
                    // Blocks the GUI thread for the whole run of the application, until the start
                    // page closes.
                    Application.Run(clStartPage);
                }
                catch (Exception clException)
                {
                    string strMessage = LogException(clException);
                    MessageBox.Show(strMessage);
                    // Give a chance to read this out
                    for (int dwCnt = 0; dwCnt < 80; dwCnt++)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception clException)
            {
                // An unresponsive coupler has already been shown and logged, so it only leads to
                // the restart.
                if (clException.GetType() != typeof(BcuNotRespondingException))
                {
                    string strMessage = LogException(clException);
                    MessageBox.Show(strMessage);
                }
                // Restarts through the watchdog without a reboot, after any failure in
                // StartApplication.
                WatchdogForce(false);
            }
        }

        private static void CreateFTPExchangeDirectories()
        {
            // The subdirectories are created only when the exchange root is missing. If the root
            // exists and a subdirectory is missing, that subdirectory is not created.
            if (!Directory.Exists(GUI.cstrFTPExchangeDirectory))
            {
                Directory.CreateDirectory(GUI.cstrFTPExchangeDirectory);
                Directory.CreateDirectory(GUI.cstrFTPDownloadDirectory);
                Directory.CreateDirectory(GUI.cstrFTPUploadDirectory);
                Directory.CreateDirectory(GUI.cstrFTPDownloadDiaShowDirectory);
                Directory.CreateDirectory(GUI.cstrFTPUploadDiaShowDirectory);
            }
        }

        private static bool RemoveUnusedFonts(GeneralSettings clGeneralSettings)
        {
            bool boFailure = false;
            // CreateDirectory returns the existing directory or makes it, so the listing below
            // never fails because the directory is missing.
            DirectoryInfo clDirectoryInfo = Directory.CreateDirectory(GUI.cstrAdditionalFontDirectory);
            FileInfo[] aclFileInfo = clDirectoryInfo.GetFiles();
            if (aclFileInfo != null)
            {
                string strCurrentConfigFontName;
                // With the extended character set off, the name compared against is empty, so
                // every file in the directory is deleted.
                if (clGeneralSettings.boCharacterSetExtended)
                {
                    strCurrentConfigFontName = clGeneralSettings.strFontName;
                }
                else
                {
                    strCurrentConfigFontName = "";
                }
                foreach (FileInfo clFileInfo in aclFileInfo)
                {
                    // The match ignores case. For example, with "Arial.TTF" configured,
                    // "arial.ttf" is kept and "Other.ttf" is deleted.
                    if (clFileInfo.Name.ToLower() != strCurrentConfigFontName.ToLower())
                    {
                        try
                        {
                            clFileInfo.Delete();
                        }
                        catch (IOException clIOException)
                        {
                            // Only IOException is caught. The failure is logged and marks the
                            // result, and StartApplication turns a true result into a reboot.
                            GUIException clGUIException = new GUIException("Font File "+ clFileInfo.Name+" can't be deleted!",clIOException );
                            string strExceptionMessage = LogException(clIOException);
                            boFailure = true;
                        }
                    }
                }
            }
            return boFailure;
        }

        /// <summary>
        /// Runs on a thread pool thread when the auto-reboot timer expires, and posts the reboot
        /// message.
        /// </summary>
        private static void Reboot(object clDummy)
        {
            WatchdogForce(true);

        } // method

        #region UnhandledException

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Objects that are not Exception instances are ignored. Everything else is wrapped and
            // logged, but not shown.
            Exception clExceptionObject = e.ExceptionObject as Exception;
            if (clExceptionObject != null)
            {

                UserExceptions.UserException clException = new UserExceptions.UserException("Unhandled Application Exception", clExceptionObject);
                string strExceptionMessage = LogException(clException);

            }
        }
        #endregion
        
        #region StandBy
        public static void ChangeStandByTimeout()
        {
            // Mode Off leaves the timer untouched. A value of 5 gives 5 × 60000 = 300000 ms, and
            // the timer fires once, not periodically.
            if (GUI.clGeneralSettings.enStandByMode != StandByMode.Off)
            {
                if (m_clStandByTimer == null)
                {
                    m_clStandByTimer = new System.Threading.Timer(new TimerCallback(StandByTimeout), null, ((int)GUI.clGeneralSettings.enStandByTimeout)*60000, Timeout.Infinite);
                }
                else
                {
                    m_clStandByTimer.Change(((int)GUI.clGeneralSettings.enStandByTimeout) * 60000, Timeout.Infinite);

                }
            }
        }
        #endregion

        #region BcuFirmware
        private static void UpdateBcuFirmware()
        {
            // Both firmware directories are created on demand, so the listing below never fails.
            if (!Directory.Exists(GUI.cstrPathFirmware))
            {
                Directory.CreateDirectory(GUI.cstrPathFirmware);
            }
            if (!Directory.Exists(GUI.cstrPathFirmwareOld))
            {
                Directory.CreateDirectory(GUI.cstrPathFirmwareOld);
            }
            int dwStartTickCount;
            int dwStopTickCount;
            float flTimeElapsed;

            // An empty folder of old firmware means there is no earlier image, so the coupler is
            // programmed from scratch with the serial number. Otherwise it is updated against the
            // previous hex and map files.
            string[] astrFiles = Directory.GetFiles(GUI.cstrPathFirmwareOld);
            if (astrFiles.Length == 0)
            {
                byte[] abSerialNumber = GetSerialNumberFromFile();
                
                m_strCurrentLogLine = "Programming BCU Firmware ";
                clStartUpWindow.LogText(m_strCurrentLogLine, false);
                dwStartTickCount = System.Environment.TickCount;
                m_boProgrammerBusy = true;
                clProgrammer.BcuFirmwareProgram(BslProg.TargetMsp.MspType.Touch21, GUI.cstrPathFirmware + m_strMspHexFile, GUI.cstrPathFirmware + m_strMspMapFile, abSerialNumber);
                // Runs right after the program call is issued and before the wait loop below
                // finishes.
                m_clCommissioner.UpdateFirmwareXscaleDone();
            }
            else
            {
                m_strCurrentLogLine = "Updating BCU Firmware ";
                clStartUpWindow.LogText(m_strCurrentLogLine, false);
                dwStartTickCount = System.Environment.TickCount;
                m_boProgrammerBusy = true;
                clProgrammer.BcuFirmwareUpdate(BslProg.TargetMsp.MspType.Touch21, GUI.cstrPathFirmware + m_strMspHexFile, GUI.cstrPathFirmware + m_strMspMapFile, GUI.cstrPathFirmwareOld + m_strMspHexFile, GUI.cstrPathFirmwareOld + m_strMspMapFile);
            }
            // Spins until OperationCompleted or the exception handler clears the flag. A
            // programmer error is then rethrown by ThrowProgrammerException.
            while (m_boProgrammerBusy)
            {
                Thread.Sleep(0);
            }
            ThrowProgrammerException();
            // The new files become the reference for the next update, overwriting the old copies.
            string[] astrNewFiles = Directory.GetFiles(GUI.cstrPathFirmware);
            foreach (string strFileName in astrNewFiles)
            {
                string _strFile = Path.GetFileName(strFileName);
                File.Copy(strFileName, GUI.cstrPathFirmwareOld + "\\" + _strFile, true);
            }
            // make sure all paths saved
            m_clCommissioner.UpdateFirmwareMspDone();

            dwStopTickCount = System.Environment.TickCount;
            flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);
            // Shows the duration of the whole programming operation, including the copy step.
            clStartUpWindow.LogText("done in " + flTimeElapsed.ToString() + "s", true);
        }

        private static byte[] GetSerialNumberFromFile()
        {
            SerialNumber clSerialNumber = null;

            using (StreamReader clStreamReader = File.OpenText("\\Application Data\\Eib\\Gui\\SerialNumber\\SerialNumber.txt"))
            {
                // The parser is called until the stream ends and builds the object through ref. An
                // empty file leaves it null, so the call at the return throws.
                while (!clStreamReader.EndOfStream)
                {
                    FileCoder.ParseSerialNumberData(clStreamReader, ref clSerialNumber);
                }
            }
            return clSerialNumber.abGetRawSerialNumber();
        }

        #endregion

       #region StandBy
        private static void InvokeStandByTimeout()
        {
            // Runs on the UI thread through Invoke. When standby is already shown, nothing
            // happens.
            if(GUI.clGeneralSettings.enStandByMode != StandByMode.Off)
            {
                if (clFrmStandBy == null)
                {
                    // The current user id is reset to 0xFFFF whenever standby starts.
                    GUI.wCurrentUserId = 0xFFFF;
                    clLogFile.WriteLine("Activating StandBy", LogCategory.Interactive);
                    clFrmStandBy = new FrmStandBy(GUI.cstrPathDiaShow, GUI.clGeneralSettings.bStandByPictureChangeDelay, m_boSwitchDisplayOffInStandBy);
                    clFrmStandBy.Closing += new System.ComponentModel.CancelEventHandler(clFrmStandBy_Closing);

                    clFrmStandBy.LongTouch += new FrmStandBy.LongTouchDelegate(clFrmStandBy_LongTouch);
                    if (clStreamNavigation != null)
                    {
                        // An open stream window is closed before the standby form is shown.
                        clStreamNavigation.Close();
                    }
                    clFrmStandBy.Show();
                    uint bBrightness;
                    // The display goes dark in mode DiaShowGuiOff or when display-off is set.
                    // Otherwise the standby brightness is used.
                    if ((GUI.clGeneralSettings.enStandByMode == StandByMode.DiaShowGuiOff) || m_boSwitchDisplayOffInStandBy)
                    {
                        bBrightness = 0;
                    }
                    else
                    {
                        bBrightness = GUI.clGeneralSettings.bBrightnessStandBy;
                    }
                    DeviceSettings.DisplayBrightness.SetBrightness(bBrightness);
                }
            }
        }

        /// <summary>
        /// A long touch on the standby form starts touch calibration.
        /// </summary>
        static void clFrmStandBy_LongTouch()
        {
            TouchCalibration();
        }

        static void clFrmStandBy_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The configured GUI brightness is restored and the standby countdown restarts.
            // Clearing clFrmStandBy lets the next timeout show standby again.
            clLogFile.WriteLine("Leaving StandBy", LogCategory.Interactive);
            DeviceSettings.DisplayBrightness.SetBrightness(GUI.bDisplayBrightness);
            ResetStandByTimer();
            clStartPage.BringToFront();
            clFrmStandBy = null;
            clBusinessLogic.WakeUp();
        }

        private static void StandByTimeout(System.Object state)
        {
            // Invoke is synchronous, so this thread pool thread waits until the standby form is
            // shown on the UI thread.
            clStartPage.Invoke(new TimerTick(InvokeStandByTimeout));
        }
        #endregion

        #region TouchCalibration
        public static void TouchCalibration()
        {
            bool boPassword = false;
            // A password is required if either system-wide or calibration protection is on. The
            // system-wide password takes precedence over the calibration password.
            if (GUI.clGeneralSettings.boPasswordProtectionSystemAll || GUI.clGeneralSettings.boPasswordProtectionCalibration)
            {
                boPassword = true;
            }

            // The current calibration is backed up first, so that answering No can restore it.
            DeviceSettings.TouchCalibration.Backup();

            ushort wPassword;

            if (GUI.clGeneralSettings.boPasswordProtectionSystemAll)
            {
                wPassword = GUI.clGeneralSettings.wPasswordUserSystemAll;
            }
            else
            {
                wPassword = GUI.clGeneralSettings.wPasswordUserCalibration;
            }
            BasePage clBasePage = new BasePage(boPassword, wPassword);
            bool boIsAuthorized = GUI.boCheckPassword(clBasePage);
            if (boIsAuthorized)
            {
                // Process.Start returns at once, so the question below appears while calibration
                // is still running. Standby is stopped so that it cannot start during calibration.
                System.Diagnostics.Process.Start("\"\\Windows\\TouchCalibration.exe\"", "");
                StopStandByTimer();
                DialogResult dlgResult = Touch2MessageBox.Show(GUI.clGeneralSettings.strTextCalibrationDone, MessageBoxButtons.YesNo);
                // Yes saves the registry with the new calibration, and No restores the backup. In
                // both cases a 10 s restart message follows, and then a reboot.
                if (dlgResult == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start("\"\\Windows\\SaveRegistry.exe\"", "");
                }
                else
                {
                    DeviceSettings.TouchCalibration.Restore();
                }
                Touch2MessageBox.Show(GUI.clGeneralSettings.strTextTouchPanelRestart, MessageBoxButtons.OK, 10, DialogResult.OK);
                WatchdogForce(true);
            }
        }
        #endregion
        #region ExceptionHandling

        public static void ViewAndLogException(Exception clException)
        {
            string strMessage = LogException(clException);
            // Before initialization completes, the plain MessageBox is used instead of
            // Touch2MessageBox.
            if (GUI.boInitialized)
            {
                Touch2MessageBox.Show(strMessage, MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show(strMessage,"",MessageBoxButtons.OK,MessageBoxIcon.None,MessageBoxDefaultButton.Button1);
            }
        }
        public static string LogException(Exception clException)
        {

            // One "Type: message" line is written for the exception and for each inner exception,
            // then the outer stack trace. For example, an outer exception with message "x" around
            // IOException("y") gives "<outer type>: x", then "System.IO.IOException: y", then the
            // stack.
            Exception clInnerException = clException.InnerException;
            string strMessage = clException.GetType().ToString()+": "+ clException.Message + "\r\n";
            while (clInnerException != null)
            {
                strMessage += clInnerException.GetType().ToString() + ": ";
                strMessage += clInnerException.Message;
                strMessage += "\r\n";
                clInnerException = clInnerException.InnerException;
            }
            strMessage += clException.StackTrace;
            clLogFile.WriteLine(strMessage, LogCategory.Error);
            return strMessage;

        }

        #endregion
        #region Watchdog Retrigger

        public static void StopStandByTimer()
        {
            if (m_clStandByTimer != null)
            {
                // Only stops the timer. ResetStandByTimer or ChangeStandByTimeout arms it again.
                m_clStandByTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
        public static void ResetStandByTimer()
        {
            if (m_clStandByTimer != null)
            {
                // Does nothing until ChangeStandByTimeout has created the timer, which happens
                // only when standby is not Off.
                m_clStandByTimer.Change(((int)GUI.clGeneralSettings.enStandByTimeout) * 60000, Timeout.Infinite);
            }
        }
        public static void ActivateStandBy()
        {
            // A due time of 0 makes standby start at once. This needs the timer to exist, which
            // means standby must not be Off.
            m_clStandByTimer.Change(0, Timeout.Infinite);
        }
        #endregion

        #region BCU events
        private static void BcuResetIndication()
        {
            // Runs on the UI thread. The message closes after 5 s, and then the application
            // restarts without a reboot.
            clLogFile.WriteLine(GUI.clGeneralSettings.strTextBcuReset, LogCategory.Error);
            Touch2MessageBox.Show(GUI.clGeneralSettings.strTextBcuReset, MessageBoxButtons.OK, 5, DialogResult.OK);
            WatchdogForce(false); 
        }

        private static void clBcuInterface_OnResetIndicationRuntime()
        {
            // Runs on the bus interface's thread and only posts to the UI thread.
            clStartPage.BeginInvoke(new BcuResetIndicationDelegate(BcuResetIndication));
        }
        private static void clBcuInterface_OnResetIndicationStartup()
        {
            // Only records readiness. The startup wait reads it after 2.5 s.
            m_boBcuReady = true;
        }
        private static void BcuExceptionOccured(Exception clException)
        {
            Exception clReturnException = null;
            // The inner exception chain is searched for each type in turn, and the first branch
            // that matches decides. An invalid application id and an application that is not
            // running mark the firmware as required and restart. A bus power failure is only
            // logged and shown.
            if (UserExceptions.UserException.boTryGetInnerException(clException, typeof(BcuInterfacing.Exceptions.BcuInterfaceErrorReportException), out clReturnException))
            {
                clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
            }
             else if (UserExceptions.UserException.boTryGetInnerException(clException, typeof(BcuInterfacing.Exceptions.BcuInterfaceErrorReportApplicationIdInvalidException), out clReturnException))
             {
                clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
                m_clCommissioner.UpdateFirmwareMspIsRequired();
                WatchdogForce(false);
             }
            else if (UserExceptions.UserException.boTryGetInnerException(clException, typeof(BcuInterfacing.Exceptions.BcuInterfaceErrorReportBusPowerFailureException), out clReturnException))
            {
                clLogFile.WriteLine(GUI.clGeneralSettings.strTextBusPowerFail, LogCategory.Error);
                Touch2MessageBox.Show(GUI.clGeneralSettings.strTextBusPowerFail, MessageBoxButtons.OK);
            }
            else if (UserExceptions.UserException.boTryGetInnerException(clException, typeof(BcuInterfacing.Exceptions.BcuInterfaceErrorReportApplicationNotRunningException), out clReturnException))
            {
                clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
                m_clCommissioner.UpdateFirmwareMspIsRequired();
                WatchdogForce(false);
            }
            else
            {
                clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
            }
        }

        private static void clBcuInterface_OnExceptionOccured(Exception clException)
        {
            // Runs on the bus interface's thread. Classification and display both happen on the UI
            // thread.
            clStartPage.BeginInvoke(new BcuExceptionDelegate(BcuExceptionOccured), clException);
        }
        #endregion

        

        private static void clThermostat_ExceptionOccured(Exception clException)
        {
            // Module exceptions are only logged and shown on the UI thread. They cause no restart.
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        #region PresenceSimulator

        static void clPresenceSimulator_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        #endregion PresenceSimulator

        #region Programming

        private static void WriteBcuTables()
        {
            m_strCurrentLogLine = "Writing BCU tables ";
            clStartUpWindow.LogText(m_strCurrentLogLine, false);
            int dwStartTickCount;
            int dwStopTickCount;
            float flTimeElapsed;
            dwStartTickCount = System.Environment.TickCount;
            m_boProgrammerBusy = true;
            // The table image is written together with the firmware's hex and map files, and the
            // thread then blocks like the firmware path until completion or an error.
            clProgrammer.BcuTablesWrite(GUI.cstrPathTables+"\\tables_e.hex", BslProg.TargetMsp.MspType.Touch21, GUI.cstrPathFirmware + m_strMspHexFile, GUI.cstrPathFirmware + m_strMspMapFile);
            while (m_boProgrammerBusy)
            {
                Thread.Sleep(0);
            }
            ThrowProgrammerException();
            // The tables are marked done only after a write without errors, so a failed write is
            // tried again on the next start.
            m_clCommissioner.UpdateTablesDone();
            dwStopTickCount = System.Environment.TickCount;
            flTimeElapsed = ((float)(dwStopTickCount - dwStartTickCount)) / ((float)1000);
            clStartUpWindow.LogText("done in " + flTimeElapsed.ToString() + "s", true);
        
        }

        #endregion 


        static void clLockModuleManager_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        static void clTimerHandler_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        static void clLogicGateManager_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        static void clAlarmHandler_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        static void clTableManager_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        //State Machine
        static void clStateMachine_OnExceptionOccured(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        static void clBusinessLogic_OnBusinessLogicException(Exception clException)
        {
            clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate(ViewAndLogException), clException);
        }

        #region Events



        private static void OperationCompleted()
        {
            
            // Runs on the main thread through the startup window's loop, and releases the GUI
            // thread's wait loop.
            m_boProgrammerBusy = false;
        }



        private static void ThrowException(Exception clException)
        {
            // Invoked on the UI thread, so the exception comes out of the start page's message
            // loop.
            throw clException;
        }

        private static void clProgrammer_OnExceptionOccured(Exception clException)
        {
            // While a programming operation is awaited, the exception is handed to the waiting
            // thread, which rethrows it once the busy flag is cleared.
            if (m_boProgrammerBusy)
            {
                m_clProgrammerException = clException;
                m_boProgrammerBusy = false;
                return;
            }
            // Outside a waited operation, the error is thrown on the UI thread of the current
            // start page.
            clStartPage.BeginInvoke(new ThrowExceptionDelegate(ThrowException), clException);
        }

        private static void ThrowProgrammerException()
        {
            // The field is cleared before the throw, so that a stale error is never rethrown by a
            // later wait.
            Exception clException = m_clProgrammerException;
            m_clProgrammerException = null;
            if (clException != null)
            {
                throw clException;
            }
        }

        #endregion 

        #region Tables
        private static void clProgrammer_OnBcuTablesProgressIndication(byte bProgressValue)
        {
            // Runs on the programmer's thread. The progress text is updated on the main thread.
            clStartUpWindow.BeginInvoke(new UpdateProgressBarDelegate(UpdateProgressBar), bProgressValue);

        }

        private static void UpdateProgressBar(Byte bProgress)
        {
            // The number is shown in plain decimal, for example "Updating BCU Firmware 7%".
            string strProgress = m_strCurrentLogLine + bProgress.ToString() + "%";
            clStartUpWindow.LogText(strProgress, false);
        }

        private static void clProgrammer_OnBcuTablesCompleted()
        {
            // Completion is also marshalled, so the busy flag is cleared only when the main thread
            // pumps this message.
            clStartUpWindow.BeginInvoke(new OperationCompletedDelegate(OperationCompleted));

        }
        #endregion 

        #region BcuFirmWare
        private static void clProgrammer_OnBcuFirmwareProgressIndication(byte bProgressValue)
        {

                // Firmware progress uses the same text update as table progress.
                clStartUpWindow.BeginInvoke(new UpdateProgressBarDelegate(UpdateProgressBar), bProgressValue);
        }



        private static void clProgrammer_OnBcuFirmwareCompleted()
        {
            
                // Firmware completion ends the same busy wait as the table write.
                clStartUpWindow.BeginInvoke(new OperationCompletedDelegate(OperationCompleted));
        }
        #endregion
        #region Strings

        #endregion


        #region Events

        #region Watchdog
        private static void OnWatchTimerTick(System.Object clSender)
        {
            // Runs on a thread pool thread. A full garbage collection runs before the subscribers
            // are called.
            System.GC.Collect();
            if (WatchTimerTickEvent != null)
            {
                WatchTimerTickEvent();
            }
            DateTime clNow = DateTime.Now;
            // Re-arms to one second past the next minute. At 12:00:45 the delay is 1000 × 16 ms
            // and the next tick comes at 12:01:01, and any delay is between 2 and 61 s.
            int dwInterval = 1000 * (61 - clNow.Second);
            m_clWatchIntervall.Change(dwInterval, Timeout.Infinite);
        }
        #endregion
        #endregion 


        #region TimeChangeEvent
        static void PresenceSimulatorInit()
        {
            lock (clPresenceSimulatorLock)
            {
                // Init runs again because the configured times now fall differently.
                clPresenceSimulator.Init();
            }

        }

        static void TimerHandlerUpdate()
        {
            
                lock (clTimerHandlerLock)
                {
                    // Existing timers are rescheduled for the new clock.
                    clTimerHandler.Reschedule();
                }
            
        }
        static void TimeHasChanged(object sender, EventArgs e)
        {   
            // Runs on the UI thread. Both updates run on their own threads so that the UI is not
            // blocked, and each is serialized by its lock.
            Thread clTimerHandlerThread = new Thread(new ThreadStart(TimerHandlerUpdate));
            clTimerHandlerThread.Start();
            Thread clPresenceSimulatorThread = new Thread(new ThreadStart(PresenceSimulatorInit));
            clPresenceSimulatorThread.Start();
       }
        #endregion
        static void EventThread()
        {
            NamedEvents eventTimeChanged = new NamedEvents(false, SystemEvents.EventResetMode.AutoReset, "TimeChange");
            int result;
            while (true) 
            {
                // WaitAny returns the index of the signalled handle. Index 0 is quit and index 1
                // is a time change, and any other result simply waits again.
                result = NamedEvents.WaitAny(new WaitHandle[]{hQuit, eventTimeChanged});                 
                switch(result)
                {
                    case (0):
                        // hQuit signaled                        
                        eventTimeChanged.Close();
                        hQuit.Close();
                        return; 
                    case (1):
                        // Invoke blocks this thread until TimeHasChanged has started its worker
                        // threads.
                        clStartPage.Invoke(new EventHandler(TimeHasChanged));
                        break;  
                }
            }
        }

        //Timeout
        private static void WatchdogRetrigger()
        {
            // Runs on a UI thread, so a stalled message loop stops the retriggers. The period is
            // therefore 5 s plus however long the UI thread takes to reach this call.
            clLogFile.WriteLine("Watchdog Retrigger", LogCategory.Interactive);

            // Post Message
            Microsoft.WindowsCE.Forms.Message message = Microsoft.WindowsCE.Forms.Message.Create(m_hWatchDogMessageReceiver, m_csdwWindowsMessageWatchDogRetrigger, IntPtr.Zero, IntPtr.Zero);
            MessageWindow.PostMessage(ref message);

            if (m_clWatchdog != null)
            {
                // The Watchdog object is triggered only once StartApplication has created it,
                // after all modules are initialized.
                m_clWatchdog.Trigger();
            }
            // Re-armed only here, so each retrigger schedules the next one.
            m_clFiveSecondInterval.Change(5000, Timeout.Infinite);
        }

        #region Exit
        public static void Exit()
        {
            // The time event is unregistered and EventThread is stopped before the windows close
            // and the loop exits.
            Notify.UnregisterNamedEvent("TimeChange");
            hQuit.Set();
            if (clBrowserNavigation != null)
            {
                clBrowserNavigation.Close();
            }
            if (clStreamNavigation != null)
            {
                clStreamNavigation.Close();
            }

            // Detaches the shared user timer before the message loop exits.
            UserThreading.UserTimer.Detach();
            Application.Exit();
        }

        public static void WatchdogForce(bool boRebootDevice)
        {
            // The same shutdown steps as in Exit run before the message is posted, so modules stop
            // before the watchdog acts.
            Notify.UnregisterNamedEvent("TimeChange");
            hQuit.Set();
            if (clBrowserNavigation != null)
            {
                clBrowserNavigation.Close();
            }
            if (clStreamNavigation != null)
            {
                clStreamNavigation.Close();
            }

            UserThreading.UserTimer.Detach();
            Thread.Sleep(500);//at least two retriggeres shall be made.(see watchdog.exe)

            // Post Message
            Microsoft.WindowsCE.Forms.Message message;
            // true asks the watchdog for a reboot of the device, and false only for a restart of
            // the application.
            if (boRebootDevice)
            {
                message = Microsoft.WindowsCE.Forms.Message.Create(m_hWatchDogMessageReceiver, m_csdwWindowsMessageRebootDevice, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                message = Microsoft.WindowsCE.Forms.Message.Create(m_hWatchDogMessageReceiver, m_csdwWindowsMessageWatchDogForce, IntPtr.Zero, IntPtr.Zero);
            }
            
            MessageWindow.PostMessage(ref message);

            // Exit is called after the message is posted and repeats the shutdown steps.
            Exit();
        }
        #endregion
        #region Preview
        /// <summary>
        /// Shows the pages of the image in strPath without bus and modules, as the configurator's
        /// preview: a line "&lt;page id&gt; &lt;element&gt;" on the standard input shows that page, and the
        /// page the user moves to is written to the standard output the same way (element -1).
        /// </summary>
        private static void Preview(string strPath)
        {
            // Set before the pages are built, so the system button, the shortcut buttons and
            // Touch2MessageBox behave as in preview.
            boPreview = true;
            // Both configuration paths point to the image folder.
            clConfiguration = new Config(strPath, strPath, LogLevelSettings.enConfiguration);
            clConfiguration.Read();
            foreach (Page clPage in clConfiguration.clPages)
            {
                foreach (InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                {
                    if (clInteractionUnit is GeneralSettings)
                    {
                        // The orientation is mapped as in StartApplication, and the last
                        // GeneralSettings found wins.
                        Configuration.Orientation enOrientation = ((GeneralSettings)clInteractionUnit).enOrientation;
                        GUI.enDisplayOrientation = ((enOrientation == Configuration.Orientation.Landscape) || (enOrientation == Configuration.Orientation.LandscapeMirror)) ? DisplayOrientation.Landscape : DisplayOrientation.Portrait;
                    }
                }
            }
            m_clGUI = new GUI(strPath);
            // No modules and no bus exist here, so pages are only displayed.
            clStartPage = GUI.Build(clConfiguration);
            // Both button kinds report the page the user moves to through PreviewPageChanged.
            GUISystemButton.PushedEvent += new GUISystemButton.PushedDelegate(PreviewPageChanged);
            GUIShortcutButton.PushedEvent += new GUIShortcutButton.ShortcutButtonPushedDelegate(PreviewPageChanged);
            Thread clInputThread = new Thread(new ThreadStart(PreviewInput));
            // A background thread, so a blocked console read does not keep the process alive after
            // the window closes.
            clInputThread.IsBackground = true;
            clInputThread.Start();
            Application.Run(clStartPage);
        }

        private static void PreviewPageChanged(BaseForm clPage)
        {
            if (clPage != null)
            {
                // The page's Tag holds its configuration Page. For page id 12 the output line is
                // "12 -1".
                Console.WriteLine(((Page)clPage.Tag).wPageID + " -1");
            }
        }

        /// <summary>
        /// The element is not marked on the panel's pages.
        /// </summary>
        private static void PreviewInput()
        {
            string strLine;
            // Reads until standard input closes. Only the first token counts: "12 3" shows page 12
            // and ignores the element, and a first token that is not a number makes
            // Convert.ToUInt16 throw.
            while ((strLine = Console.ReadLine()) != null)
            {
                BaseForm clPage;
                // An unknown page id is ignored without any output.
                if (GUI.clGUIPages.TryGetValue(Convert.ToUInt16(strLine.Split(' ')[0]), out clPage))
                {
                    clStartPage.BeginInvoke(new MethodInvoker(delegate
                    {
                        clPage.Show();
                        clPage.BringToFront();
                        foreach (BaseForm clOtherPage in GUI.clGUIPages.Values)
                        {
                            // After the page is shown, every page, the shown page included, goes
                            // to FreePageMemory together with the shown page.
                            GUI.FreePageMemory(clPage, clOtherPage);
                        }
                    }));
                }
            }
        }
        #endregion
        #region Remote Commissioning
        static void FiveSecondInterval(System.Object clSender)
        {
            // Runs on a thread pool thread. Polling starts only after the start page has replaced
            // the startup window.
            if (clStartPage != clStartUpWindow)
            {
                clStartPage.BeginInvoke(new RemoteCommissioningDelegate(RemoteCommissioning));
            }
            clLogFile.WriteLine("Invoke Watchdog Retrigger", LogCategory.Interactive);
            // During startup the startup window's loop runs the retrigger, and afterwards the
            // start page's loop runs it.
            if (m_boStartup)
            {
                clStartUpWindow.BeginInvoke(new WatchDogRetriggerDelegate(WatchdogRetrigger));
            }
            else
            {
                clStartPage.BeginInvoke(new WatchDogRetriggerDelegate(WatchdogRetrigger));
            }
        }

        static void RemoteCommissioning()
        {
            if (!m_boStartup && !boCommissioningInProgress)
            {
                // A download request counts even before initialization. Upload and slide show
                // requests count only after GUI.boInitialized is set.
                if ((File.Exists(GUI.cstrDownloadRequestFile)) || ((File.Exists(GUI.cstrUploadRequestFile)) && (GUI.boInitialized)) || ((File.Exists(GUI.cstrDiaShowDownloadRequestFile)) && (GUI.boInitialized)) || ((File.Exists(GUI.cstrDiaShowUploadRequestFile)) && (GUI.boInitialized)))
                {
                    // The first poll that sees a request only counts it. The next poll, about 5 s
                    // later, acts on it.
                    if (dwCnt > 0)
                    {
                        boCommissioningInProgress = true;
                        dwCnt = 0;
                        RemoteCommissioning clRemoteCommissioning = new RemoteCommissioning();
                        // Progress is hooked to the page only when the start page is the
                        // commissioning page. Otherwise the work runs without a progress display.
                        if (clStartPage.GetType() == typeof(PageCommissioningStartup))
                        {
                            PageCommissioningStartup clPageCommissioningStartup = (PageCommissioningStartup)clStartPage;
                            clRemoteCommissioning.CommissioningInProgress += new RemoteCommissioning.CommissioningInProgressDelegate(clPageCommissioningStartup.CommissioningInProgress);
                            clRemoteCommissioning.ProgressIndication += new RemoteCommissioning.ProgressDelegate(clPageCommissioningStartup.SetProgress);
                        }


                        clRemoteCommissioning.DeleteErrorLogFile();
                        clRemoteCommissioning.DeleteProgressFiles();

                        // Only one request is handled per run, in this order: download, upload,
                        // slide show download, slide show upload. Each request file is deleted
                        // before its work, so it is not picked up again.
                        if (File.Exists(GUI.cstrDownloadRequestFile))
                        {
                            File.Delete(GUI.cstrDownloadRequestFile);
                            clRemoteCommissioning.CommissioningDataUnzip(GUI.cstrDownloadCommissioningDirectory);                               
                        }
                        else if ((File.Exists(GUI.cstrUploadRequestFile)) && (GUI.boInitialized))
                        {
                            File.Delete(GUI.cstrUploadRequestFile);
                            clRemoteCommissioning.CommissioningDataZip(GUI.cstrUploadCommissioningDirectory);
                        }
                        
                        else if ((File.Exists(GUI.cstrDiaShowDownloadRequestFile)) && (GUI.boInitialized))
                        {
                            File.Delete(GUI.cstrDiaShowDownloadRequestFile);
                            clRemoteCommissioning.DiaShowDownload(GUI.cstrDownloadDiaShowDirectory);
                        }
                        else if ((File.Exists(GUI.cstrDiaShowUploadRequestFile)) && (GUI.boInitialized))
                        {
                            File.Delete(GUI.cstrDiaShowUploadRequestFile);
                            clRemoteCommissioning.DiaShowUpload(GUI.cstrUploadDiaShowDirectory);
                        }
                    }
                    else
                    {
                        if (!boCommissioningInProgress)
                        {
                            dwCnt += 1;
                            return;
                        }
                    }
                }
            }
            else 
            {
                // During startup or while commissioning is in progress, the counter goes back to
                // 0, so a request is counted afresh later.
                dwCnt = 0;
            }
        }
        #endregion
        #region TimeTick
        private static void TimerTick(System.Object clObject)
        {
            // Runs on a thread pool thread every 500 ms until StartApplication disposes the timer.
            clStartUpWindow.Blink();
            try
            {
                // Disposal by the GUI thread can race this re-arm. The resulting exception is
                // ignored, which ends the blinking.
                m_clTimeTick.Change(500, Timeout.Infinite);
            }
            catch (ObjectDisposedException) { }

        } 
        #endregion
    }
}
