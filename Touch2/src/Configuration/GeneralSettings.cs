/*
 * Holds the panel's general settings as plain public fields on top of InteractionUnit, grouped by
 * region: start pages, language, FTP, font, display and stand-by, feedback tone, clock, buttons,
 * passwords, network, network streams and door opener, service information, and the captions and
 * texts of the system pages. The class has no methods or checks of its own, so each field keeps
 * its type's default (false, 0, null, or the enum member with value 0) until other code sets it.
 * Any range, format or link between fields has to be kept by the code that fills and reads them.
 */
namespace Configuration
{
    /// <summary>
    /// The general settings of the panel: display, clock, network, door opener and network
    /// streams, passwords, service information and the texts of the system pages. The names are
    /// the configurator's property names with a type prefix.
    /// </summary>
    public class GeneralSettings : InteractionUnit
    {
        #region Pages
        /// <summary>
        /// The page of the main bar's navigation home button.
        /// </summary>
        public ushort wNavigationHomePageID;
        /// <summary>
        /// The start page.
        /// </summary>
        public ushort wStandardPageID;
        #endregion

        #region Language
        /// <summary>
        /// The language is held only as a number; how that number maps to a language is not decided
        /// here.
        /// </summary>
        public ushort wLanguageID;
        public bool boLanguageRuntimeChangeable;
        #endregion

        #region FTP
        /// <summary>
        /// boEnableFTPDownload and boFTPDownload are separate flags, and nothing here keeps them in
        /// step, so any of the four combinations can be stored.
        /// </summary>
        public bool boEnableFTPDownload;
        /// <summary>
        /// Set if the image was made for an FTP transfer.
        /// </summary>
        public bool boFTPDownload;
        /// <summary>
        /// The FTP user and password are plain strings with no format rule here; both stay null
        /// until set.
        /// </summary>
        public string strFTPUser;
        public string strFTPPassword;
        #endregion

        #region Font
        public bool boCharacterSetExtended;
        public string strFontName;
        #endregion

        #region Display
        public Orientation enOrientation;
        /// <summary>
        /// The three brightness fields are bytes, so each can hold 0 to 255; no narrower range is
        /// enforced in this class.
        /// </summary>
        public byte bBrightnessActive;
        public StandByMode enStandByMode;
        public StandByTimeout enStandByTimeout;
        public byte bBrightnessStandBy;
        public byte bStandByPictureChangeDelay;
        public bool boWakeUp;
        public bool boWakeUpLockable;
        public Presence enPresence;
        public bool boPresenceLockable;
        /// <summary>
        /// With the default value 0 this field is DisplayStandByOff.None, so an unset field means
        /// no display-off object; 1 and 2 select the 1 -&gt; 0 and 0 -&gt; 1 edge.
        /// </summary>
        public DisplayStandByOff enDisplayStandByOff;
        /// <summary>
        /// Night reduction has its own brightness byte, stored whether or not a reduction mode is
        /// chosen.
        /// </summary>
        public NightReduction enNightReduction;
        public byte bBrightnessNightReduction;
        #endregion

        #region Signalling
        public bool boButtonFeedback;
        public Volume enButtonFeedbackVolume;
        #endregion

        #region Clock
        public ClockViewMode enClockViewMode;
        /// <summary>
        /// The clock flags are independent booleans, so for example boKNXTimeMaster can be set
        /// while boTimeSynchronisation is false.
        /// </summary>
        public bool boAutomaticSummerWinterAdjust;
        public bool boTimeSynchronisation;
        public bool boKNXTimeMaster;
        public TimeDateAutoSend enTimeDateAutoSend;
        #endregion

        #region Buttons
        public ShutterPhilosophy enShutterPhilosophy;
        public ButtonFunctionLeft enButtonFunctionLeft;
        #endregion

        #region Passwords
        /// <summary>
        /// Each protection flag is paired with a ushort password, so a password is a number from 0
        /// to 65535. The flag and its number are separate fields, so a number stays stored even
        /// when protection is off, and an unset password is 0.
        /// </summary>
        public bool boPasswordProtectionSystemAll;
        public ushort wPasswordUserSystemAll;
        public bool boPasswordProtectionCalibration;
        public ushort wPasswordUserCalibration;
        public bool boPasswordProtectionScriptFile;
        public ushort wPasswordUserScriptFile;
        public bool boPasswordProtectionEditBrowserLink;
        public ushort wPasswordEditBrowserLink;
        #endregion

        #region Network
        /// <summary>
        /// All addresses are strings with no parsing or format check here. Because boDhcpEnable is
        /// a separate flag, the static address fields can still hold text while DHCP is on.
        /// </summary>
        public bool boDhcpEnable;
        public string strIpAddress;
        public string strSubNetMask;
        public string strDefaultGateway;
        public string strDNS1;
        public string strDNS2;
        public string strWins1;
        public string strWins2;
        public bool boProxyEnable;
        public string strProxyAddress;
        /// <summary>
        /// The proxy port is a string rather than a number, so any text can be stored in it.
        /// </summary>
        public string strProxyPort;
        public bool boProxyBypassLocal;
        #endregion

        #region Network stream and door opener
        /// <summary>
        /// The single stream URL and the door opener settings sit beside the three numbered streams
        /// below; none of these fields refers to another.
        /// </summary>
        public NetworkStream enNetworkStream;
        public string strNetworkStreamURL;
        public bool boNetworkStreamLockable;
        public TimeoutNetworkStream enTimeoutNetworkStream;
        public bool boDoorOpenerActive;
        public ButtonFunction enDoorOpenerFunction;
        public ViewMode enDoorOpenerViewMode;
        public ushort wDoorOpenerSymbolReference;
        public string strDoorOpenerCaption;
        /// <summary>
        /// Each of the three streams has an active flag and, for both its caption and its URL, a
        /// ushort and a string side by side. The stream number is part of the field name, not an
        /// index, so a loop cannot walk the streams, and adding a fourth stream means adding five
        /// fields.
        /// </summary>
        public bool boNetworkStream1Active;
        public ushort wCaptionNetworkStream1;
        public string strCaptionNetworkStream1;
        public ushort wNetworkStreamURL1;
        public string strNetworkStreamURL1;
        public bool boNetworkStream2Active;
        public ushort wCaptionNetworkStream2;
        public string strCaptionNetworkStream2;
        public ushort wNetworkStreamURL2;
        public string strNetworkStreamURL2;
        public bool boNetworkStream3Active;
        public ushort wCaptionNetworkStream3;
        public string strCaptionNetworkStream3;
        public ushort wNetworkStreamURL3;
        public string strNetworkStreamURL3;
        #endregion

        #region Service information
        /// <summary>
        /// The service information fields are free text and stay null until set.
        /// </summary>
        public string strCompany;
        public string strAddress1;
        public string strAddress2;
        public string strAddress3;
        public string strPhone;
        public string strHomepage;
        #endregion

        #region Commissioning
        /// <summary>
        /// From here to the end, every field is a caption or message string shown on a system page,
        /// grouped by the page it belongs to; each one defaults to null.
        /// </summary>
        public string strCaptionCommissioningButton;
        public string strCaptionProgramButton;
        public string strCaptionReadCommissioningButton;
        public string strCaptionPhysicalAddress;
        public string strCaptionSourcePath;
        public string strCaptionUSBStick;
        public string strTextConfigurationReadReboot;
        public string strTextNoValidConfiguration;
        #endregion

        #region Data exchange
        public string strCaptionDataExchangeButton;
        public string strCaptionWriteConfigurationButton;
        public string strCaptionReadDiashowButton;
        public string strCaptionWriteDiashowButton;
        public string strCaptionDestinationSourcePath;
        public string strTextDiaShowPicturesStored;
        public string strTextInvalidDestinationPath;
        public string strTextDestinationPathNotEmpty;
        public string strTextDiaShowResolutionWarning;
        public string strTextDiaShowReadSuccessfully;
        public string strTextConfigurationWrittenToUsb;
        #endregion

        #region Script file
        public string strCaptionScriptFilePage;
        public string strCaptionExecuteScriptFileButton;
        public string strCaptionScriptFile;
        public string strTextInvalidBatchFile;
        public string strTextDirectoryInsteadOfFile;
        #endregion

        #region Signalling, time and date, network captions
        public string strCaptionSignalizationButton;
        public string strCaptionFeedbackToneButton;
        public string strCaptionVolumeField;
        public string strCaptionVolumeAlarmField;
        public string strCaptionDateTimeButton;
        public string strCaptionTimeField;
        public string strCaptionDateField;
        public string strCaptionTimeZone;
        public string strCaptionSummerWinterTime;
        public string strCaptionTimeSynchronisation;
        public string strCaptionApplyButton;
        public string strTextTimeZoneSelected;
        public string strTextRebootRequired;
        public string strTextInvalidDate;
        public string strCaptionNetworkButton;
        public string strCaptionIpAddressField;
        public string strCaptionSubnetMaskField;
        public string strCaptionStandardGatewayField;
        public string strCaptionMacAddressField;
        #endregion

        #region System settings
        /// <summary>
        /// The version captions label the configuration, application and firmware versions; the
        /// version values themselves are not fields of this class.
        /// </summary>
        public string strCaptionButtonVersions;
        public string strCaptionConfigurationVersion;
        public string strCaptionApplicationVersion;
        public string strCaptionFirmwareBauVersion;
        public string strCaptionSystemButton;
        public string strCaptionServiceButton;
        public string strCaptionSystemInfoButton;
        public string strCaptionOKButton;
        public string strCaptionCancelButton;
        public string strCaptionYesButton;
        public string strCaptionNoButton;
        public string strCaptionReadingSystemInformation;
        public string strCaptionWritingSystemInformation;
        public string strTextLanguageChanged;
        public string strTextLanguageNotChanged;
        public string strTextBcuReset;
        public string strTextBusPowerFail;
        public string strTextCalibrationDone;
        public string strTextWarningScriptExecute;
        #endregion

        #region Dialog texts
        /// <summary>
        /// The dialog texts also default to null.
        /// </summary>
        public string strTextConfigurationNotRead;
        public string strTextConfigurationRead;
        public string strTextInvalidTime;
        public string strTextTouchPanelRestart;
        public string strTextApplicationRestart;
        public string strTextConfigurationNotWritten;
        public string strTextDiashowNotRead;
        public string strTextDiashowNotWritten;
        public string strTextScriptFileNotExecuted;
        public string strTextEditBrowserLink;
        public string strTextChangeBrowserLinkForAllLanguages;
        public string strTextCopyApplicationFirmware;
        public string strCaptionButtonRebootDevice;
        #endregion
    }
}
