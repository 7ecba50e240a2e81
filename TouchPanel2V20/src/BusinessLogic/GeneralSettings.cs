/*
 * Holds the device-wide settings of a touch panel configuration as one serializable Element whose
 * public properties feed a property grid, ordered and grouped by DisplayOrder and LocalizedText
 * attributes. The constructor fills value fields with defaults and registers three internal lock
 * communication objects, while most text references stay null. Setters share one pattern: ignore
 * an equal value, store the new one, then report old and new through PropertyChanged. FTP text
 * getters fill empty references with defaults only while FTP transfer is enabled, FtpServer reads
 * those texts back, and InitializeAllTexts forces such getters to run.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Ixlavik.TouchPanel2V20.Common;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
    {
    /// <summary>
    /// Represents the general device settings.
    /// </summary>
    [Serializable]
    [LocalizedText("ElementClass_GeneralSettings")]
    public partial class GeneralSettings : Element
        {
        #region private members
        /// <summary>
        /// The constructor starts both page references at PageRef.MainNavigationPage.
        /// NavigationHomePageID is hidden from the grid, while StandardPageID is shown under the
        /// general category.
        /// </summary>
        PageRef m_clNavigationHomePageID;
        PageRef m_clStandardPageID;
        /// <summary>
        /// The default of 0 is repeated in the DefaultValue attribute of ColorScheme, so a change
        /// to one must be made to the other as well.
        /// </summary>
        short m_swColorScheme;

        /// <summary>
        /// The constructor creates this from 0. The Language setter replaces it and notifies, but
        /// refreshes no visibility.
        /// </summary>
        LanguageRef m_clLanguageRef;
        /// <summary>
        /// Starts false. Changing it affects communication object visibility, which is why its
        /// setter runs an association check first.
        /// </summary>
        bool m_boLanguageRuntimeChangeable;


        /// <summary>
        /// EnableFTPTransfer decides whether the four FTP texts below get default values and
        /// whether FtpServer returns an object at all.
        /// </summary>
        bool m_boEnableFTPTransfer;
        bool m_boFTPTransfer;
        /// <summary>
        /// None of the FTP text references is set in the constructor. Each getter replaces a null
        /// or empty reference with a default text, but only while EnableFTPTransfer is true.
        /// </summary>
        TextRef m_clFTPUser;
        TextRef m_clFTPPassword;
        TextRef m_clFTPHost;
        TextRef m_clFTPPort;

        /// <summary>
        /// The font sizes default to 11, 13 and 14 with Standard style. These values also appear in
        /// the DefaultValue attributes of the matching properties and must agree with them.
        /// </summary>
        CharacterSet m_enCharacterSetExtended;
        TextRef m_clFontFile;
        /// <summary>
        /// This is paired with FontFile through the SelectFileEditorData attribute, which names the
        /// FontFileData property.
        /// </summary>
        ExternalFileData m_clFontFileData;
        byte m_bSmallFontSize;
        FontStyle m_enSmallFontStyle;
        byte m_bMiddleFontSize;
        FontStyle m_enMiddleFontStyle;
        byte m_bLargeFontSize;
        FontStyle m_enLargeFontStyle;

        /// <summary>
        /// Defaults are Orientation.Twelve and an active brightness of 80, held in a byte like the
        /// other brightness values.
        /// </summary>
        Orientation m_enOrientation;
        byte m_bBrightnessActive;

        /// <summary>
        /// Standby defaults are DisplayOff after 5 minutes, a brightness of 50, a picture change
        /// delay of 3, and wake-up off and not lockable.
        /// </summary>
        StandByMode m_enStandByMode;
        StandByTimeout m_enStandByTimeout;
        byte m_bBrightnessStandBy;
        SlideshowImgRef m_clStandByPicture;
        byte m_bStandByPictureChangeDelay;
        bool m_boWakeUp;
        bool m_boWakeUpLockable;

        /// <summary>
        /// Presence starts Inactive and not lockable. The LockPresence communication object created
        /// in the constructor belongs to this group by name.
        /// </summary>
        Presence m_enPresence;
        bool m_boPresenceLockable;
        DisplayStandByOff m_enDisplayStandByMode;

        /// <summary>
        /// Night reduction starts at None, with a stored brightness of 50 ready for when it is
        /// switched on.
        /// </summary>
        NightReduction m_enNightReduction;
        byte m_bBrightnessNightReduction;

        /// <summary>
        /// Button feedback starts off, with Volume40 kept as the volume for when it is enabled.
        /// </summary>
        bool m_boButtonFeedback;
        Volume m_enButtonFeedbackVolume;

        /// <summary>
        /// The clock shows time only, with automatic summer/winter adjustment on and
        /// synchronisation, time master role and auto send at their constructor defaults.
        /// </summary>
        ClockViewMode m_enClockViewMode;
        bool m_boAutomaticSummerWinterAdjust;
        bool m_boTimeSynchronisation;
        bool m_boKNXTimeMaster;
        TimeDateAutoSend m_enTimeDateAutoSend;
        
        /// <summary>
        /// The constructor sets the scene and shutter philosophy, the left button function and the
        /// button order to fixed enum values.
        /// </summary>
        ScenePhilosophy m_enScenePhilosophy;
        ShutterPhilosophy m_enShutterPhilosophy;
        ButtonFunctionLeft m_enButtonFunctionLeft;
        ButtonOrder m_enButtonOrder;
        /// <summary>
        /// Each protected area has a flag and a UserRef, and the constructor creates every UserRef
        /// from 0. The script-file flag is the only one that starts true.
        /// </summary>
        bool m_boPasswordProtectionSystemAll;
        UserRef m_clPasswordUserSystemAll;
        bool m_boPasswordProtectionCommissioning;
        UserRef m_clPasswordUserCommissioning;
        bool m_boPasswordProtectionDisplay;
        UserRef m_clPasswordUserDisplay;
        bool m_boPasswordProtectionCalibration;
        UserRef m_clPasswordUserCalibration;
        bool m_boPasswordProtectionSignalling;
        UserRef m_clPasswordUserSignalling;
        bool m_boPasswordProtectionTimeDate;
        UserRef m_clPasswordUserTimeDate;
        bool m_boPasswordProtectionDataExchange;
        UserRef m_clPasswordUserDataExchange;
        bool m_boPasswordProtectionScriptFile;
        UserRef m_clPasswordUserScriptFile;
        bool m_boPasswordProtectionEditBrowserLink;
        UserRef m_clPasswordUserEditBrowserLink;

        /// <summary>
        /// DHCP starts on, the proxy starts off and local bypass starts on. The address and port
        /// texts have no constructor value and stay null until assigned.
        /// </summary>
        bool m_boDhcpEnable;
        TextRef m_clIpAddress;
        TextRef m_clSubNetMask;
        TextRef m_clDefaultGateway;
        TextRef m_clDNS1;
        TextRef m_clDNS2;
        TextRef m_clWins1;
        TextRef m_clWins2;
        bool m_boProxyEnable;
        TextRef m_clProxyAddress;
        TextRef m_clProxyPort;
        bool m_boProxyBypassLocal;
        TextRef m_clStartPage;
        TextRef m_clSearchPage;
        /// <summary>
        /// The network stream starts at None with no timeout and not lockable. The
        /// LockNetworkStream communication object matches this group by name.
        /// </summary>
        NetworkStream m_enNetworkStream;
        TextRef m_clNetworkStreamURL;
        bool m_boNetworkStreamLockable;
        TimeoutNetworkStream m_enNetworkStreamTimeout;
        /// <summary>
        /// The door opener starts inactive, using SwitchToggle, Symbol view mode and a SymbolRef
        /// built from 31.
        /// </summary>
        bool m_boDoorOpenerActive;
        ButtonFunction m_enDoorOpenerFunction;
        ViewMode m_enDoorOpenerViewMode;
        SymbolRef m_clDoorOpenerSymbol;
        TextRef m_clDoorOpenerText;
        /// <summary>
        /// Each of the three stream buttons has an enable flag, starting false, plus caption and
        /// URL texts that the constructor leaves null.
        /// </summary>
        bool m_boNetworkStreamButton1;
        TextRef m_clCaptionNetworkStreamButton1;
        TextRef m_clURLNetworkStreamButton1;
        bool m_boNetworkStreamButton2;
        TextRef m_clCaptionNetworkStreamButton2;
        TextRef m_clURLNetworkStreamButton2;
        bool m_boNetworkStreamButton3;
        TextRef m_clCaptionNetworkStreamButton3;
        TextRef m_clURLNetworkStreamButton3;

        /// <summary>
        /// These contact text references are not initialized in the constructor.
        /// </summary>
        TextRef m_clCompany;
        TextRef m_clAddress1;
        TextRef m_clAddress2;
        TextRef m_clAddress3;
        TextRef m_clPhone;
        TextRef m_clHomePage;

        /// <summary>
        /// The remaining fields are caption and message text references. The constructor assigns
        /// none of them, so each stays null until it is set or a getter supplies a default.
        /// </summary>
        TextRef m_clCaptionCommissioningButton;
        TextRef m_clCaptionProgramButton;
        TextRef m_clCaptionReadCommissioningButton;
        TextRef m_clCaptionPhysicalAddress;
        TextRef m_clCaptionSourcePath;
        TextRef m_clCaptionUSBStick;
        TextRef m_clCaptionNoUSBStickAvailable;
        TextRef m_clTextConfigurationReadReboot;
        TextRef m_clTextNoValidConfiguration;

        /// <summary>
        /// Captions and messages for data exchange. These are also left to their properties.
        /// </summary>
        TextRef m_clCaptionDataExchangeButton;
        TextRef m_clCaptionWriteConfigurationButton;
        TextRef m_clCaptionReadSlideshowButton;
        TextRef m_clCaptionWriteSlideshowButton;
        TextRef m_clCaptionDestinationSourcePath;
        TextRef m_clTextDiaShowPicturesStored;
        TextRef m_clTextInvalidDestinationPath;
        TextRef m_clTextDestinationPathNotEmpty;
        TextRef m_clTextDiaShowResolutionWarning;
        TextRef m_clTextDiaShowReadSuccesfully;
        TextRef m_clTextConfigurationWrittenToUsb;

        /// <summary>
        /// Captions and messages for the script file feature.
        /// </summary>
        TextRef m_clCaptionPageScriptFile;
        TextRef m_clCaptionButtonExecuteScriptFile;
        TextRef m_clCaptionScriptFile;
        TextRef m_clTextInvalidBatchFile;
        TextRef m_clTextDirectoryInsteadOfFile;

        TextRef m_clCaptionDisplayButton;
        TextRef m_clCaptionBrightnessActive;
        TextRef m_clCaptionBrightnessNight;
        TextRef m_clCaptionBrightnessStandBy;
        TextRef m_clCaptionCalibrationButton;

        /// <summary>
        /// Captions and texts for the standby view mode and timeout. These include separate
        /// singular and plural minute texts.
        /// </summary>
        TextRef m_clCaptionViewModeStandBy;
        TextRef m_clTextDisplayOff;
        TextRef m_clTextFixedImage;
        TextRef m_clTextDiaShow;
        TextRef m_clTextStandByOff;
        TextRef m_clCaptionStandByTimeout;
        TextRef m_clTextMinute;
        TextRef m_clTextMinutes;

        TextRef m_clCaptionSignalizationButton;
        TextRef m_clCaptionFeedbackToneButton;
        TextRef m_clCaptionVolumeField;
        TextRef m_clCaptionVolumeAlarmField;

        /// <summary>
        /// Captions and messages for the date and time page.
        /// </summary>
        TextRef m_clCaptionDateTimeButton;
        TextRef m_clCaptionTimeField;
        TextRef m_clCaptionDateField;
        TextRef m_clCaptionTimeZone;
        TextRef m_clCaptionSummerWinterTime;
        TextRef m_clCaptionTimeSynchronisation;
        TextRef m_clCaptionApplyButton;
        TextRef m_clTextTimeZoneSelected;
        TextRef m_clTextRebootRequired;
        TextRef m_clTextInvalidDate;

        TextRef m_clCaptionNetworkButton;
        TextRef m_clCaptionIpAddress;
        TextRef m_clCaptionSubnetMask;
        TextRef m_clCaptionStandardGateway;
        TextRef m_clCaptionMacAddress;

        /// <summary>
        /// Column titles and captions for the alarm list.
        /// </summary>
        TextRef m_clColumnTitleAlarm;
        TextRef m_clColumnTitleStatus;
        TextRef m_clColumnTitleTime;
        TextRef m_clCaptionStatusConfirmation;
        TextRef m_clCaptionStatusAppear;
        TextRef m_clCaptionStatusDisAppear;
        TextRef m_clCaptionConfirmationButton;
        TextRef m_clCaptionDeleteButton;
        TextRef m_clCaptionDeleteAllButton;

        /// <summary>
        /// Column titles and texts for the memory and version listing.
        /// </summary>
        TextRef m_clColumnTitleMemoryType;
        TextRef m_clColumnTitleSize;
        TextRef m_clColumnTitleFree;
        TextRef m_clColumnTitleFile;
        TextRef m_clColumnTitleModule;
        TextRef m_clColumnTitleVersion;
        TextRef m_clColumnTitleDate;
        TextRef m_clTextHarddisk;
        TextRef m_clTextFlashcard;

        /// <summary>
        /// Captions for the weekday buttons and the switching time and scene columns.
        /// </summary>
        TextRef m_clCaptionMondayButton;
        TextRef m_clCaptionTuesdayButton;
        TextRef m_clCaptionWednesdayButton;
        TextRef m_clCaptionThursdayButton;
        TextRef m_clCaptionFridayButton;
        TextRef m_clCaptionSaturdayButton;
        TextRef m_clCaptionSundayButton;
        TextRef m_clCaptionTitleChannel;
        TextRef m_clCaptionTitleSwitchTimeNumber;
        TextRef m_clCaptionTitleSwitchTime;
        TextRef m_clCaptionTitleSwitchValue;
        TextRef m_clCaptionTitleValue;
        TextRef m_clCaptionTitleSceneNumber;
        TextRef m_clCaptionTitleThermostatMode;
        TextRef m_clCaptionValueOffUp;
        TextRef m_clCaptionValueOnDown;
        TextRef m_clCaptionValueAbsent;
        TextRef m_clCaptionValuePresent;
        TextRef m_clCaptionValueNight;
        TextRef m_clCaptionValueFreezeHeatProtection;
        TextRef m_clCaptionValueOff;
        TextRef m_clCaptionSwitchingChannel;
        TextRef m_clCaptionSwitchingTime;
        TextRef m_clCaptionWeekdays;
        TextRef m_clCaptionSwitchingValue;
        TextRef m_clCaptionSceneNr;
        TextRef m_clCaptionTimeSwitchLocked;
        TextRef m_clTextSaveChangedValues;

        /// <summary>
        /// Captions and messages for recording and history.
        /// </summary>
        TextRef m_clCaptionIntervalEndBehavior;
        TextRef m_clCaptionStopRecording;
        TextRef m_clCaptionContinuousMode;
        TextRef m_clCaptionOperatingMode;
        TextRef m_clCaptionPlayButton;
        TextRef m_clCaptionRecordButton;
        TextRef m_clCaptionStopButton;
        TextRef m_clCaptionDeleteRecords;
        TextRef m_clCaptionRecordHistory;
        TextRef m_clCaptionHistoryStart;
        TextRef m_clCaptionHistoryStop;
        TextRef m_clCaptionNumberOfRecords;
        TextRef m_clTextDataNotUpToDate;

        /// <summary>
        /// Captions for the thermostat modes and state.
        /// </summary>
        TextRef m_clCaptionModeComfort;
        TextRef m_clCaptionModeStandBy;
        TextRef m_clCaptionModeNight;
        TextRef m_clCaptionModeComfortExtension;
        TextRef m_clCaptionRoomTemperature;
        TextRef m_clCaptionState;
        TextRef m_clCaptionFrostHeatProtection;

        /// <summary>
        /// Status texts for storing scenes, reading values and programming mode.
        /// </summary>
        TextRef m_clTextSceneStored;
        TextRef m_clTextSceneStoring;
        TextRef m_clTextSceneDeleted;
        TextRef m_clTextSceneCanceled;
        TextRef m_clTextReadValues;
        TextRef m_clTextProgrammingModeActivated;
        TextRef m_clTextProgrammingModeLeft;

        /// <summary>
        /// Captions for the system, version and common dialog buttons.
        /// </summary>
        TextRef m_clCaptionButtonVersions;
        TextRef m_clCaptionConfigurationVersion;
        TextRef m_clCaptionApplicationVersion;
        TextRef m_clCaptionFirmwareBauVersion;
        TextRef m_clCaptionSystemButton;
        TextRef m_clCaptionStandByButton;
        TextRef m_clCaptionCleaningButton;
        TextRef m_clCaptionServiceButton;
        TextRef m_clCaptionPasswordButton;
        TextRef m_clCaptionSystemInfoButton;
        TextRef m_clCaptionCloseButton;
        TextRef m_clCaptionOKButton;
        TextRef m_clCaptionCancelButton;
        TextRef m_clCaptionYesButton;
        TextRef m_clCaptionNoButton;
        TextRef m_clCaptionSaveButton;
        TextRef m_clCaptionEnterPassword;
        TextRef m_clCaptionReadingSystemInformation;
        TextRef m_clCaptionWritingSystemInformation;

        /// <summary>
        /// Messages for language change, password, bus and calibration events.
        /// </summary>
        TextRef m_clTextLanguageChanged;
        TextRef m_clTextLanguageNotChanged;
        TextRef m_clTextInvalidPassword;
        TextRef m_clTextBcuReset;
        TextRef m_clTextBusPowerFail;
        TextRef m_clTextCleanDisplay;
        TextRef m_clTextCalibrationDone;
        TextRef m_clTextWarningScriptExecute;

        /// <summary>
        /// Dialog texts for failed reads, writes, invalid input and restarts.
        /// </summary>
        TextRef m_clDialogTextConfiguationNotRead;
        TextRef m_clDialogTextConfigurationRead;
        TextRef m_clDialogTextInvalidTime;
        TextRef m_clDialogTextInvalidValue;
        TextRef m_clDialogTextInvalidSceneNumber;
        TextRef m_clDialogTextTouchPanelRestart;
        TextRef m_clDialogTextApplicationRestart;
        TextRef m_clDialogTextConfigurationNotWritten;
        TextRef m_clDialogTextSlideshowNotRead;
        TextRef m_clDialogTextSlideshowNotWritten;
        TextRef m_clDialogTextScriptFileNotExecuted;

        /// <summary>
        /// Texts for browser link editing, firmware copy and the restart and reboot buttons.
        /// </summary>
        TextRef m_clTextInvalidUrl;
        TextRef m_clTextEditBrowserLink;
        TextRef m_clTextChangeBrowserLinkForAllLanguages;
        TextRef m_clTextCopyApplicationFirmware;
        TextRef m_clCaptionButtonRestartApplication;
        TextRef m_clCaptionButtonRebootDevice;
        

        #endregion

        #region constructor
        /// <summary>
        /// Default ctor for GeneralSettings
        /// </summary>
        public GeneralSettings()
            {
            m_clNavigationHomePageID = PageRef.MainNavigationPage;
            m_clStandardPageID = PageRef.MainNavigationPage;
            m_swColorScheme = 0;

            // The language starts as a LanguageRef built from 0 and cannot be changed at runtime
            // until LanguageRuntimeChangeable is set.
            m_clLanguageRef = new LanguageRef((ushort)0);
            m_boLanguageRuntimeChangeable = false;

            m_boEnableFTPTransfer = false;
            m_boFTPTransfer = false;

            // These values must match the DefaultValue attributes on the matching properties. A
            // property grid compares against DefaultValue to decide whether a value is shown as
            // changed and whether Reset is offered.
            m_enCharacterSetExtended = CharacterSet.Standard;
            m_bSmallFontSize = 11;
            m_enSmallFontStyle = FontStyle.Standard;
            m_bMiddleFontSize = 13;
            m_enMiddleFontStyle = FontStyle.Standard;
            m_bLargeFontSize = 14;
            m_enLargeFontStyle = FontStyle.Standard;

            // Twelve is the enum member the property defaults to. Its meaning comes from the
            // Orientation type.
            m_enOrientation = Orientation.Twelve;
            m_bBrightnessActive = 80;

            // StandByTimeout.After5Minutes pairs with the TextMinute and TextMinutes captions used
            // on the standby page.
            m_enStandByMode = StandByMode.DisplayOff;
            m_enStandByTimeout = StandByTimeout.After5Minutes;
            m_bBrightnessStandBy = 50;
            m_bStandByPictureChangeDelay = 3;
            m_boWakeUp = false;
            m_boWakeUpLockable = false;

            m_enPresence = Presence.Inactive;
            m_boPresenceLockable = false;
            m_enDisplayStandByMode = DisplayStandByOff.None;

            m_enNightReduction = NightReduction.None;
            m_bBrightnessNightReduction = 50;

            m_boButtonFeedback = false;
            m_enButtonFeedbackVolume = Volume.Volume40;

            m_enClockViewMode = ClockViewMode.TimeOnly;
            // Of the time settings, only automatic summer/winter adjustment starts enabled.
            m_boAutomaticSummerWinterAdjust = true;
            m_boTimeSynchronisation = false;
            m_boKNXTimeMaster = false;
            m_enTimeDateAutoSend = TimeDateAutoSend.OncePerDay;

            m_enScenePhilosophy = ScenePhilosophy.NewConcept;
            m_enShutterPhilosophy = ShutterPhilosophy.EIB;
            m_enButtonFunctionLeft = ButtonFunctionLeft.On;
            m_enButtonOrder = ButtonOrder.DownThenRight;
            // Every UserRef is a separate instance built from 0, so changing one area's user does
            // not affect another.
            m_boPasswordProtectionSystemAll = false;
            m_clPasswordUserSystemAll = new UserRef((ushort)0);
            m_boPasswordProtectionCommissioning = false;
            m_clPasswordUserCommissioning = new UserRef((ushort)0);
            m_boPasswordProtectionDisplay = false;
            m_clPasswordUserDisplay = new UserRef((ushort)0);
            m_boPasswordProtectionCalibration = false;
            m_clPasswordUserCalibration = new UserRef((ushort)0);
            m_boPasswordProtectionSignalling = false;
            m_clPasswordUserSignalling = new UserRef((ushort)0);
            m_boPasswordProtectionTimeDate = false;
            m_clPasswordUserTimeDate = new UserRef((ushort)0);
            m_boPasswordProtectionDataExchange = false;
            m_clPasswordUserDataExchange = new UserRef((ushort)0);
            // This is the only password flag that starts true.
            m_boPasswordProtectionScriptFile = true;
            m_clPasswordUserScriptFile = new UserRef((ushort)0);
            m_boPasswordProtectionEditBrowserLink = false;
            m_clPasswordUserEditBrowserLink = new UserRef((ushort)0);

            // With DHCP enabled, the static address texts below stay null until a user needs them.
            m_boDhcpEnable = true;
            m_boProxyEnable = false;
            m_boProxyBypassLocal = true;

            m_enNetworkStream = NetworkStream.None;
            m_boNetworkStreamLockable = false;
            m_enNetworkStreamTimeout = TimeoutNetworkStream.None;
            m_boDoorOpenerActive = false;
            // The door opener starts with a toggle function shown as a symbol.
            m_enDoorOpenerFunction = ButtonFunction.SwitchToggle;
            m_enDoorOpenerViewMode = ViewMode.Symbol;
            m_clDoorOpenerSymbol = new SymbolRef((ushort)31);
            m_boNetworkStreamButton1 = false;
            m_boNetworkStreamButton2 = false;
            m_boNetworkStreamButton3 = false;

            // Registers three internal lock communication objects owned by this element. All three
            // are built with the same flag, the same numbers and the same trailing "W" argument,
            // and differ only in name.
            this.m_aclInternalCommunicationObjects = new CommunicationObject[]
				{
				new CommunicationObject(this, "LockActivation", true, 1, 2, "W"),
				new CommunicationObject(this, "LockPresence", true, 1, 2, "W"),
				new CommunicationObject(this, "LockNetworkStream", true, 1, 2, "W")
				};
            }
        #endregion

        #region private Members
        /// <summary>
        /// Returns true when any password protection is configured. It first checks each direct
        /// child of Root that is a Page with a non-null, non-empty PasswordUser, then the nine area
        /// flags. Only Root's immediate children are examined, so a page nested under another
        /// element is not seen by the loop. Root must be set, because Root.Children is read without
        /// a null check. Example: if no page has a user and only PasswordProtectionScriptFile is
        /// true, the loop finishes and the flag test returns true.
        /// </summary>
        private bool CheckPasswordProtection()
            {
            foreach (Element clElement in Root.Children)
                {
                if (clElement is Page)
                    {
                    // The null test must come before IsEmpty so that a page without a user is
                    // skipped instead of dereferenced.
                    if (((Page)clElement).PasswordUser != null && !((Page)clElement).PasswordUser.IsEmpty)
                        {
                        // Returns on the first protected page, without visiting the rest or
                        // checking the area flags.
                        return true;
                        }
                    }
                }

            // These area flags are read through their properties. Any single true value is enough.
            if (PasswordProtectionSystemAll ||
                PasswordProtectionCommissioning ||
                PasswordProtectionDisplay ||
                PasswordProtectionCalibration ||
                PasswordProtectionSignalling ||
                PasswordProtectionTimeDate ||
                PasswordProtectionDataExchange ||
                PasswordProtectionScriptFile ||
                PasswordProtectionEditBrowserLink)
                {
                return true;
                }

            return false;
            }
        #endregion

        #region public Members

        #region public Methods
        /// <summary>
        /// Makes sure that all texts of the General Settings are initialized.
        /// </summary>
        public void InitializeAllTexts()
            {
            // Note: We only need to  get properties, because ther getters are 
            // setting the default texts. 
            foreach (System.Reflection.PropertyInfo clProperty in this.GetType().GetProperties())
                {
                // Reflection visits the public properties, and only those whose type is exactly
                // TextRef are read, because the comparison is ==. Reading a property runs its
                // getter, which, as the FTP getters show, can store a default text in an empty
                // field. With EnableFTPTransfer false, the four FTP references therefore stay as
                // they are.
                if (clProperty.PropertyType == typeof(TextRef))
                    {
                    TextRef textDummy = (TextRef)clProperty.GetValue(this, null);
                    }
                }


            }
        #endregion


        /// <summary>
        /// Hidden from the property grid. Otherwise it uses the same compare, store and notify
        /// setter as the visible properties.
        /// </summary>
        [Browsable(false)]
        public PageRef NavigationHomePageID
            {
            get { return m_clNavigationHomePageID; }
            set
                {
                // Assigning the current value returns early, so no PropertyChanged is raised for a
                // no-op assignment.
                if (value != m_clNavigationHomePageID)
                    {
                    PageRef oldValue =m_clNavigationHomePageID;
                    m_clNavigationHomePageID = value;
                    PropertyChanged("NavigationHomePageID", oldValue, m_clNavigationHomePageID);
                    }
                }
            }

        #region Startseite
        /// <summary>
        /// DisplayOrder 101 and the "1|" prefix of the category key place this in the general
        /// group. The number before "|" matches the hundreds of DisplayOrder throughout: 1xx
        /// general, 2xx FTP, 3xx font.
        /// </summary>
        [DisplayOrder(101)]
        [LocalizedText("ElementGeneralSettings_StandardPageID", "1|PropCategory_General")]
        public PageRef StandardPageID
            {
            get { return m_clStandardPageID; }
            set
                {
                if (value != m_clStandardPageID)
                    {
                    PageRef oldValue = m_clStandardPageID;
                    m_clStandardPageID = value;
                    PropertyChanged("StandardPageID", oldValue, m_clStandardPageID);
                    }
                }
            }
        #endregion

        #region Anzeige
        /// <summary>
        /// The DefaultValue is cast to short because a boxed int 0 would not compare equal to the
        /// boxed short property value, so the grid would always show the value as changed.
        /// </summary>
        [DisplayOrder(102)]
        [DefaultValue((short)0)]
        [LocalizedText("ElementGeneralSettings_ColorScheme", "1|PropCategory_General")]
        public short ColorScheme
            {
            get { return m_swColorScheme; }
            set
                {
                if (value != m_swColorScheme)
                    {
                    short oldValue=m_swColorScheme;
                    m_swColorScheme = value;
                    PropertyChanged("ColorScheme", oldValue, m_swColorScheme);
                    }
                }
            }
        #endregion

        #region Sprachauswahl
        /// <summary>
        /// This has no DefaultValue and no visibility refresh, unlike LanguageRuntimeChangeable,
        /// which appears next in the same category.
        /// </summary>
        [LocalizedText("ElementGeneralSettings_Language", "1|PropCategory_General")]
        [DisplayOrder(103)]
        public LanguageRef Language
            {
            get { return m_clLanguageRef; }
            set
                {
                if (value != m_clLanguageRef)
                    {
                    LanguageRef oldValue = m_clLanguageRef;
                    m_clLanguageRef = value;
                    PropertyChanged("Language", oldValue, m_clLanguageRef);
                    }
                }
            }

        /// <summary>
        /// This is marked as affecting communication object visibility, so the setter checks
        /// associations before the change and refreshes visibility after it.
        /// </summary>
        [AffectsCommunicationObjectVisibility]
        [LocalizedText("ElementGeneralSettings_LanguageRuntimeChangeable", "1|PropCategory_General")]
        [DisplayOrder(105)]
        [DefaultValue(false)]
        public bool LanguageRuntimeChangeable
            {
            get { return m_boLanguageRuntimeChangeable; }
            set
                {
                if (value != m_boLanguageRuntimeChangeable)
                    {
                    // This runs before the field changes, so the check sees the old value still
                    // stored and receives the proposed value as an argument. If it throws, the
                    // field and notifications are left untouched.
                    CheckOkToDeleteAssociations("LanguageRuntimeChangeable", value);
                    bool oldValue = m_boLanguageRuntimeChangeable;
                    m_boLanguageRuntimeChangeable = value;
                    PropertyChanged("LanguageRuntimeChangeable", oldValue, m_boLanguageRuntimeChangeable);
                    // Called after PropertyChanged, so the visibility refresh sees the new value.
                    CommunicationObjectVisibilityChanged();
                    }
                }
            }
        #endregion
    
        #region FTPTransfer
        /// <summary>
        /// Hidden from the grid because it is derived from other settings rather than stored.
        /// </summary>
        [Browsable(false)]
        public FtpServer FtpServer
            {
            get
                {
                // Returns null when FTP transfer is disabled or the element has no Root, so
                // callers must handle a null result.
                if (!EnableFTPTransfer)
                    return null;

                Root root = Root;

                if (root == null)
                    return null;

                FtpServer ret = null;
                // The texts are read through the properties, not the fields, so with FTP enabled
                // any empty reference first receives its default text. All four are looked up in
                // C.LANG_DEFAULT regardless of the Language setting.
                string ftpServer = root.Device.TextResourceManager.GetText(FTPHost, C.LANG_DEFAULT);
                string ftpPort = root.Device.TextResourceManager.GetText(FTPPort, C.LANG_DEFAULT);
                string ftpUser = root.Device.TextResourceManager.GetText(FTPUser, C.LANG_DEFAULT);
                string ftpPassword = root.Device.TextResourceManager.GetText(FTPPassword, C.LANG_DEFAULT);

                // The port text is parsed with Convert.ToUInt16, which throws FormatException for
                // non-numeric text and OverflowException above 65535. For example, the default
                // port text "21" becomes port 21.
                ret = new FtpServer(ftpServer, System.Convert.ToUInt16(ftpPort), ftpUser, ftpPassword);
                return ret;
                }
            }
        #endregion
        #endregion

        #region FTPTransfer
        /// <summary>
        /// This is marked as affecting property visibility, because the FTP fields depend on it.
        /// The setter refreshes visibility inside the same undo transaction as the change.
        /// </summary>
        [AffectsPropertyVisibility]
        [DefaultValue(false)]
        [LocalizedText("ElementGeneralSettings_EnableFTPTransfer", "2|PropCategory_FTP")]
        [DisplayOrder(201)]
        public bool EnableFTPTransfer
            {
            get { return m_boEnableFTPTransfer; }
            set
                {
                if (value != m_boEnableFTPTransfer)
                    {
                    // Groups the field change, PropertyChanged and the visibility refresh into one
                    // undo transaction. The transaction is ended with true on success. On any
                    // exception it is ended with false before rethrowing, so no transaction is
                    // left open.
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                        {
                        bool oldValue = m_boEnableFTPTransfer;
                        m_boEnableFTPTransfer = value;
                        PropertyChanged("EnableFTPTransfer", oldValue, m_boEnableFTPTransfer);
                        PropertyVisibilityChanged();
                        EndUndoTransaction(clUndoUnit, true);
                        }
                    catch (Exception)
                        {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                        }
                    }
                }
            }


        [LocalizedText("ElementGeneralSettings_FTPUser", "2|PropCategory_FTP")]
        [DisplayOrder(202)]
        public TextRef FTPUser
            {
            get
                {
                // A null or empty reference gets its default only while FTP transfer is enabled.
                // When FTP is disabled, the field is returned as it is and may be null.
                if (m_clFTPUser == null || m_clFTPUser.IsEmpty)
                    {
                    // The default is stored directly in the field without PropertyChanged, so
                    // later reads return it and it becomes part of the element's state without a
                    // change notification.
                    if(EnableFTPTransfer == true)
                        m_clFTPUser = GetDefaultText("Touchpanel7");
                    }
                return m_clFTPUser;
                }
            set
                {
                if (value != m_clFTPUser)
                    {
                    TextRef oldValue = m_clFTPUser;
                    m_clFTPUser = value;
                    PropertyChanged("FTPUser", oldValue, m_clFTPUser);
                    }
                }
            }

        [LocalizedText("ElementGeneralSettings_FTPPassword", "2|PropCategory_FTP")]
        [DisplayOrder(203)]
        public TextRef FTPPassword
            {
            get
                {
                // Uses the same lazy default as FTPUser, and likewise only while FTP transfer is
                // enabled.
                if (m_clFTPPassword == null || m_clFTPPassword.IsEmpty)
                    {
                    if(EnableFTPTransfer == true)
                        m_clFTPPassword = GetDefaultText("Password");
                    }
                return m_clFTPPassword;
                }
            set
                {
                if (value != m_clFTPPassword)
                    {
                    TextRef oldValue = m_clFTPPassword;
                    m_clFTPPassword = value;
                    PropertyChanged("FTPPassword", oldValue, m_clFTPPassword);
                    }
                }
            }

        [DisplayOrder(204)]
        [LocalizedText("ElementGeneralSettings_FTPHost", "2|PropCategory_FTP")]
        public TextRef FTPHost
            {
            get
                {
                // Uses the same lazy default as FTPUser. The host text is passed to FtpServer
                // unchanged.
                if (m_clFTPHost == null || m_clFTPHost.IsEmpty)
                    {
                    if(EnableFTPTransfer == true)
                        m_clFTPHost = GetDefaultText("TP1E4790");
                    }
                return m_clFTPHost;
                }
            set
                {
                if (value != m_clFTPHost)
                    {
                    TextRef oldValue = m_clFTPHost;
                    m_clFTPHost = value;
                    PropertyChanged("FTPHost", oldValue, m_clFTPHost);
                    }
                }
            }

        [LocalizedText("ElementGeneralSettings_FTPPort", "2|PropCategory_FTP")]
        [DisplayOrder(205)]
        public TextRef FTPPort
            {
            get
                {
                // Uses the same lazy default. The default must stay numeric text within 0 to
                // 65535, because FtpServer parses it with Convert.ToUInt16.
                if (m_clFTPPort == null || m_clFTPPort.IsEmpty)
                    {
                    if(EnableFTPTransfer == true)
                        m_clFTPPort = GetDefaultText("21");
                    }
                return m_clFTPPort;
                }
            set
                {
                if (value != m_clFTPPort)
                    {
                    TextRef oldValue = m_clFTPPort;
                    m_clFTPPort = value;
                    PropertyChanged("FTPPort", oldValue, m_clFTPPort);
                    }
                }
            }
        #endregion

        #region Font

        /// <summary>
        /// This affects which properties are visible, so, like EnableFTPTransfer, its setter wraps
        /// the change and the visibility refresh in one undo transaction.
        /// </summary>
        [DisplayOrder(301)]
        [LocalizedText("ElementGeneralSettings_CharacterSetExtended", "3|PropCategory_Font")]
        [AffectsPropertyVisibility]
        [DefaultValue(CharacterSet.Standard)]
        public CharacterSet CharacterSetExtended
            {
            get { return m_enCharacterSetExtended; }
            set
                {
                if (value != m_enCharacterSetExtended)
                    {
                    // If PropertyChanged or the visibility refresh throws, the transaction is
                    // ended with false and the exception is rethrown. The field has already been
                    // set by that point.
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                        {
                        CharacterSet oldValue = m_enCharacterSetExtended;
                        m_enCharacterSetExtended = value;
                        PropertyChanged("CharacterSetExtended", oldValue, m_enCharacterSetExtended);
                        PropertyVisibilityChanged();
                        EndUndoTransaction(clUndoUnit, true);
                        }
                    catch (Exception)
                        {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                        }
                    }
                }
            }

        /// <summary>
        /// Marked read-only for the grid. SelectFileEditor is attached with the font file filter
        /// key and linked by name to FontFileData through SelectFileEditorData.
        /// </summary>
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        [SelectFileEditorFilter("Filter_FontFiles")]
        [SelectFileEditorData("FontFileData")]
        [DisplayOrder(302)]
        [LocalizedText("ElementGeneralSettings_FontFile", "3|PropCategory_Font")]
        [ReadOnly(true)]
        public TextRef FontFile
            {
            get { return m_clFontFile; }
            set
                {
                if (value != m_clFontFile)
                    {
                    TextRef oldValue = m_clFontFile;
                    m_clFontFile = value;
                    PropertyChanged("FontFile", oldValue, m_clFontFile);
                    }
                }
            }
        /// <summary>
        /// Hidden from the grid. It holds the file contents paired with FontFile.
        /// </summary>
        [Browsable(false)]
        public ExternalFileData FontFileData
            {
            get
                {
                return m_clFontFileData;
                }
            set
                {
                // Unlike the other setters, this does not compare values or raise PropertyChanged,
                // so replacing only the file data produces no change notification.
                m_clFontFileData = value;
                }
            }
        /// <summary>
        /// A byte caps the size at 255. The DefaultValue is cast to byte so that it equals the
        /// boxed property value, for the same reason as ColorScheme.
        /// </summary>
        [DisplayOrder(303)]
        [DefaultValue((byte)11)]
        [LocalizedText("ElementGeneralSettings_SmallFontSize", "3|PropCategory_Font")]
        public byte SmallFontSize
            {
            get { return m_bSmallFontSize; }
            set
                {
                if (value != m_bSmallFontSize)
                    {
                    byte oldValue = m_bSmallFontSize;
                    m_bSmallFontSize = value;
                    PropertyChanged("SmallFontSize", oldValue, m_bSmallFontSize);
                    }
                }
            }

        /// <summary>
        /// Its DefaultValue matches the Standard style set in the constructor.
        /// </summary>
        [DisplayOrder(304)]
        [LocalizedText("ElementGeneralSettings_SmallFontStyle", "3|PropCategory_Font")]
        [DefaultValue(FontStyle.Standard)]
        public FontStyle SmallFontStyle
            {
            get { return m_enSmallFontStyle; }
            set
                {
                if (value != m_enSmallFontStyle)
                    {
                    FontStyle oldValue = m_enSmallFontStyle;
                    m_enSmallFontStyle = value;
                    PropertyChanged("SmallFontStyle", oldValue, m_enSmallFontStyle);
                    }
                }
            }

        /// <summary>
        /// Same byte cast and range as SmallFontSize, with a default of 13.
        /// </summary>
        [DefaultValue((byte)13)]
        [DisplayOrder(305)]
        [LocalizedText("ElementGeneralSettings_MiddleFontSize", "3|PropCategory_Font")]
        public byte MiddleFontSize
            {
            get { return m_bMiddleFontSize; }
            set
                {
                if (value != m_bMiddleFontSize)
                    {
                    byte oldValue = m_bMiddleFontSize;
                    m_bMiddleFontSize = value;
                    PropertyChanged("MiddleFontSize", oldValue, m_bMiddleFontSize);
                    }
                }
            }

        /// <summary>
        /// Its DefaultValue matches the Standard style set in the constructor.
        /// </summary>
        [LocalizedText("ElementGeneralSettings_MiddleFontStyle", "3|PropCategory_Font")]
        [DisplayOrder(306)]
        [DefaultValue(FontStyle.Standard)]
        public FontStyle MiddleFontStyle
            {
            get { return m_enMiddleFontStyle; }
            set
                {
                if (value != m_enMiddleFontStyle)
                    {
                    FontStyle oldValue = m_enMiddleFontStyle;
                    m_enMiddleFontStyle = value;
                    PropertyChanged("MiddleFontStyle", oldValue, m_enMiddleFontStyle);
                    }
                }
            }

        /// <summary>
        /// Same byte cast and range as SmallFontSize, with a default of 14.
        /// </summary>
        [LocalizedText("ElementGeneralSettings_LargeFontSize", "3|PropCategory_Font")]
        [DefaultValue((byte)14)]
        [DisplayOrder(307)]
        public byte LargeFontSize
            {
            get { return m_bLargeFontSize; }
            set
                {
                // Assigning the current size returns early, so no PropertyChanged is raised.
                if (value != m_bLargeFontSize)
                    {
                    byte oldValue = m_bLargeFontSize;
                    m_bLargeFontSize = value;
                    PropertyChanged("LargeFontSize", oldValue, m_bLargeFontSize);
                    }
                }
            }



        #endregion
        }
    }
