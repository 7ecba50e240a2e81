/*
 * Rebuilds the general settings of the touch panel from a binary image and decides which of its
 * properties and communication objects are shown. LoadFromImage pulls values one by one from the
 * LoadImageContext with no offsets, so the order of reads must match the image layout exactly.
 * ctxt.Version decides which fields are present and, in some cases, in what order they appear.
 * Some values are read only to skip them and are never stored. IsPropertyVisible and
 * IsCommunicationObjectVisible take no part in loading; they hide dependent settings based on the
 * values currently held, such as StandByMode, WakeUp, DhcpEnable or the password flags.
 */
using System;
using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// A class used to store the general settings of the touch panel application.
	/// </summary>
	public partial class GeneralSettings : Element
	{
		/// <summary>
		/// Reads the general settings from an image.
		/// </summary>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Every read takes the next value from the context. Adding, removing or reordering any
			// read, even one whose result is thrown away, shifts every later field and garbles the
			// rest of the element.
			this.Caption = ctxt.ReadElementDataTextRef();
			this.NavigationHomePageID = ctxt.ReadElementDataPageRef();
			this.StandardPageID = ctxt.ReadElementDataPageRef();
			// The stored value is a word and is narrowed to short. A word above 32767 becomes
			// negative after the cast.
			this.ColorScheme = (short) ctxt.ReadElementDataWord();
			this.Language = ctxt.ReadElementDataLanguageRef();
			this.LanguageRuntimeChangeable = ctxt.ReadElementDataBool();

            // The FTP block exists only from version 512. For example, a version 261 image skips
            // all six reads and leaves these properties at their previous values, while a version
            // 512 image reads them before the font block.
            if (ctxt.Version >= 512)
            {
                this.EnableFTPTransfer = ctxt.ReadElementDataBool();
                // The second flag goes straight into the field m_boFTPTransfer, while its
                // neighbours are set through properties.
                this.m_boFTPTransfer = ctxt.ReadElementDataBool();
                this.FTPUser = ctxt.ReadElementDataTextRef();
                this.FTPPassword = ctxt.ReadElementDataTextRef();
                this.FTPHost = ctxt.ReadElementDataTextRef();
                this.FTPPort = ctxt.ReadElementDataTextRef();
            }

            // The character set and font block exists from version 262. Images from 260 and 261 go
            // straight from the language flag to Orientation.
            if (ctxt.Version >= 262)
            {
                this.CharacterSetExtended = (CharacterSet)ctxt.ReadElementDataByte();
                // The font file reference is present in every image from 262 onward, but it is
                // kept only from 512.
                if (ctxt.Version >= 512)
                {
                    this.FontFile = ctxt.ReadElementDataTextRef();
                }
                else
                {
                    // For versions 262 to 511 the reference is read to stay in step with the
                    // stream and then discarded. FontFile keeps whatever value it had before the
                    // load.
                    ctxt.ReadElementDataTextRef(); // Read fontfile
                }

                // The external font data is loaded only when the extended character set is chosen
                // and a non-empty FontFile reference exists. Before version 512, this test
                // therefore relies on a FontFile value that was not read from this image.
                if ((this.CharacterSetExtended == CharacterSet.Extended) && (this.FontFile != null) && !this.FontFile.IsEmpty)
                {
                    // The reference resolves to a file name through the device's text resources in
                    // the default language. The font file name does not depend on the selected UI
                    // language.
                    string fileName = ctxt.Root.Device.TextResourceManager.GetText(this.FontFile, C.LANG_DEFAULT);
                    // A leading "$Invisible$" marker is stripped before the file is looked up. For
                    // example, a text "$Invisible$abc.ttf" becomes "abc.ttf", and the file is read
                    // from "font\abc.ttf".
                    if (fileName.StartsWith("$Invisible$"))
                    {
                        fileName = fileName.Substring("$Invisible$".Length);
                    }
                    this.FontFileData = ctxt.ReadExternalFile("font\\" + fileName);
                }

                // Six bytes follow, a size and a style byte for each of the small, middle and
                // large fonts, cast to FontStyle where needed.
                this.SmallFontSize = ctxt.ReadElementDataByte();
                this.SmallFontStyle = (FontStyle) ctxt.ReadElementDataByte();
                this.MiddleFontSize = ctxt.ReadElementDataByte();
                this.MiddleFontStyle = (FontStyle) ctxt.ReadElementDataByte();
                this.LargeFontSize = ctxt.ReadElementDataByte();
                this.LargeFontStyle = (FontStyle) ctxt.ReadElementDataByte();
            }

			// Orientation and active brightness are present in every version, right after the
			// optional font block.
			this.Orientation = (Orientation) ctxt.ReadElementDataByte();
			this.BrightnessActive = ctxt.ReadElementDataByte();

            // The three standby bytes hold the same fields in every version, but in reverse order.
            // From 260 the order is mode, timeout, brightness; before 260 it is brightness,
            // timeout, mode.
            if (ctxt.Version >= 260)
            {
                this.StandByMode = (StandByMode)ctxt.ReadElementDataByte();
                this.StandByTimeout = (StandByTimeout)ctxt.ReadElementDataByte();
                this.BrightnessStandBy = ctxt.ReadElementDataByte();
            }
            else
            {
                this.BrightnessStandBy = ctxt.ReadElementDataByte();
                this.StandByTimeout = (StandByTimeout)ctxt.ReadElementDataByte();
                this.StandByMode = (StandByMode)ctxt.ReadElementDataByte();
                // Older images marked "no standby" by a timeout of StandByOff. That marker is
                // turned into StandByMode.NoStandBy, and the timeout is set to After5Minutes, so
                // StandByOff is not kept as a timeout after loading.
                if (this.StandByTimeout == StandByTimeout.StandByOff)
                {
                    this.StandByMode = StandByMode.NoStandBy;
                    this.StandByTimeout = StandByTimeout.After5Minutes;
                }
            }

			// The standby picture reference and its change delay are read for every version.
			// Whether they are shown depends on StandByMode, as handled in IsPropertyVisible.
			this.StandByPicture			= ctxt.ReadElementDataSlideshowImgRef() ;
			this.StandByPictureChangeDelay	= ctxt.ReadElementDataByte() ;
			this.WakeUp = ctxt.ReadElementDataBool();
			this.WakeUpLockable = ctxt.ReadElementDataBool(); 
			// This word is read only to skip it. The same holds for the second word after
			// PresenceLockable.
			ctxt.ReadElementDataWord(); // used to be panic address
			this.Presence = (Presence) ctxt.ReadElementDataByte();
			this.PresenceLockable = ctxt.ReadElementDataBool();
			ctxt.ReadElementDataWord(); // used to be panic address

            // DisplayStandByMode and NightReduction appear from 512. BrightnessNightReduction
            // appears only from 513, so a version 512 image leaves it unchanged.
            if (ctxt.Version >= 512)
            {
                this.DisplayStandByMode = (DisplayStandByOff)ctxt.ReadElementDataByte();
                this.NightReduction = (NightReduction)ctxt.ReadElementDataByte();
                if (ctxt.Version >= 513)
                {
                    this.BrightnessNightReduction = ctxt.ReadElementDataByte();
                }
            }

			this.ButtonFeedback = ctxt.ReadElementDataBool();
			this.ButtonFeedbackVolume = (Volume) ctxt.ReadElementDataByte();

            // Before 260, CaptionSystemButton is stored here. From 260 it is read later, together
            // with the other system dialog captions.
            if (ctxt.Version < 260)
            {
                this.CaptionSystemButton = ctxt.ReadElementDataTextRef();
            }

            // Before 512 the clock setting is a single boolean: true maps to
            // ClockViewMode.TimeOnly and false to None. From 512 the full enum value is stored as
            // a byte.
            if (ctxt.Version < 512)
            {
                if (ctxt.ReadElementDataBool())
                {
                    this.ClockViewMode = ClockViewMode.TimeOnly;
                }
                else
                {
                    this.ClockViewMode = ClockViewMode.None;
                }
            }
            else
            {
                this.ClockViewMode = (ClockViewMode)ctxt.ReadElementDataByte();
            }

            // The summer/winter, time synchronisation, time master and auto-send settings exist
            // only from 260. Older images leave them unchanged.
            if (ctxt.Version >= 260)
            {
                this.AutomaticSummerWinterAdjust = ctxt.ReadElementDataBool();
                this.TimeSynchronisation = ctxt.ReadElementDataBool();
                this.KNXTimeMaster = ctxt.ReadElementDataBool();
                this.TimeDateAutoSend = (TimeDateAutoSend)ctxt.ReadElementDataByte();
            }

			this.ScenePhilosophy = (ScenePhilosophy) ctxt.ReadElementDataByte();
			this.ShutterPhilosophy = (ShutterPhilosophy) ctxt.ReadElementDataByte();
			this.ButtonFunctionLeft = (ButtonFunctionLeft)ctxt.ReadElementDataByte();
			this.ButtonOrder = (ButtonOrder)ctxt.ReadElementDataByte();
			// Eight flag and user pairs are read in a fixed order: system-wide, commissioning,
			// display, calibration, signalling, time/date, data exchange and script file.
			this.PasswordProtectionSystemAll = ctxt.ReadElementDataBool();
			this.PasswordUserSystemAll = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionCommissioning = ctxt.ReadElementDataBool();
			this.PasswordUserCommissioning = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionDisplay = ctxt.ReadElementDataBool();
			this.PasswordUserDisplay = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionCalibration = ctxt.ReadElementDataBool();
			this.PasswordUserCalibration = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionSignalling = ctxt.ReadElementDataBool();
			this.PasswordUserSignalling = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionTimeDate = ctxt.ReadElementDataBool();
			this.PasswordUserTimeDate = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionDataExchange = ctxt.ReadElementDataBool();
			this.PasswordUserDataExchange = ctxt.ReadElementDataUserRef();
			this.PasswordProtectionScriptFile = ctxt.ReadElementDataBool();
			this.PasswordUserScriptFile = ctxt.ReadElementDataUserRef();
			// Three more flag and user pairs follow. They are read and discarded only to keep
			// later fields aligned.
			ctxt.ReadElementDataBool(); // used to be sensor protection
			ctxt.ReadElementDataUserRef(); // used to be sensor
			ctxt.ReadElementDataBool(); // used to be installation config protection
			ctxt.ReadElementDataUserRef(); // used to be installation config
			ctxt.ReadElementDataBool(); // used to be backup protection
			ctxt.ReadElementDataUserRef(); // used to be backup

            // The edit-browser-link protection pair is present only from 512. It comes after the
            // skipped pairs and before the network settings.
            if (ctxt.Version >= 512)
            {
                this.PasswordProtectionEditBrowserLink = ctxt.ReadElementDataBool();
                this.PasswordUserEditBrowserLink = ctxt.ReadElementDataUserRef();
            }
			
			// The network and proxy settings, the start page and the search page are present in
			// every version. Most of them are stored as text references, including the port.
			this.DhcpEnable = ctxt.ReadElementDataBool();
			this.IpAddress = ctxt.ReadElementDataTextRef();
			this.SubNetMask = ctxt.ReadElementDataTextRef();
			this.DefaultGateway = ctxt.ReadElementDataTextRef();
			this.DNS1 = ctxt.ReadElementDataTextRef();
			this.DNS2 = ctxt.ReadElementDataTextRef();
			this.Wins1 = ctxt.ReadElementDataTextRef();
			this.Wins2 = ctxt.ReadElementDataTextRef();
			this.ProxyEnable = ctxt.ReadElementDataBool();
			this.ProxyAddress = ctxt.ReadElementDataTextRef();
			this.ProxyPort = ctxt.ReadElementDataTextRef();
			this.ProxyBypassLocal = ctxt.ReadElementDataBool();
			this.StartPage = ctxt.ReadElementDataTextRef();
			this.SearchPage = ctxt.ReadElementDataTextRef();

            // Network stream, door opener and the three stream button settings are stored only
            // from 515.
            if (ctxt.Version >= 515)
            {
                this.NetworkStream = (NetworkStream)ctxt.ReadElementDataByte();
                this.NetworkStreamURL = ctxt.ReadElementDataTextRef();
                this.NetworkStreamLockable = ctxt.ReadElementDataBool();
                this.NetworkStreamTimeout = (TimeoutNetworkStream)ctxt.ReadElementDataByte();
                this.DoorOpenerActive = ctxt.ReadElementDataBool();
                this.DoorOpenerFunction = (ButtonFunction)ctxt.ReadElementDataByte();
                this.DoorOpenerViewMode = (ViewMode)ctxt.ReadElementDataByte();
                this.DoorOpenerSymbol = ctxt.ReadElementDataSymbolRef();
                this.DoorOpenerText = ctxt.ReadElementDataTextRef();
                this.NetworkStreamButton1 = ctxt.ReadElementDataBool();
                this.CaptionNetworkStreamButton1 = ctxt.ReadElementDataTextRef();
                this.URLNetworkStreamButton1 = ctxt.ReadElementDataTextRef();
                this.NetworkStreamButton2 = ctxt.ReadElementDataBool();
                this.CaptionNetworkStreamButton2 = ctxt.ReadElementDataTextRef();
                this.URLNetworkStreamButton2 = ctxt.ReadElementDataTextRef();
                this.NetworkStreamButton3 = ctxt.ReadElementDataBool();
                this.CaptionNetworkStreamButton3 = ctxt.ReadElementDataTextRef();
                this.URLNetworkStreamButton3 = ctxt.ReadElementDataTextRef();
            }
            else
            {
                // Images older than 515 carry no door opener data. The symbol alone gets a default
                // SymbolRef(31), and the other door opener properties keep their previous values.
                this.DoorOpenerSymbol = new SymbolRef(31);
            }

			// The company contact texts and the commissioning and data exchange captions come
			// next. The version-gated text blocks after them each appear only if ctxt.Version
			// reaches their threshold, in the order checked here.
			this.Company = ctxt.ReadElementDataTextRef();
			this.Address1 = ctxt.ReadElementDataTextRef();
			this.Address2 = ctxt.ReadElementDataTextRef();
			this.Address3 = ctxt.ReadElementDataTextRef();
			this.Phone = ctxt.ReadElementDataTextRef();
			this.HomePage = ctxt.ReadElementDataTextRef();
			this.CaptionCommissioningButton = ctxt.ReadElementDataTextRef();
			this.CaptionProgramButton = ctxt.ReadElementDataTextRef();
			this.CaptionReadCommissioningButton = ctxt.ReadElementDataTextRef();
			this.CaptionPhysicalAddress = ctxt.ReadElementDataTextRef();
			this.CaptionSourcePath = ctxt.ReadElementDataTextRef();
            this.CaptionUSBStick = ctxt.ReadElementDataTextRef();
            this.CaptionNoUSBStickAvailable = ctxt.ReadElementDataTextRef();

            // Caption text blocks gated on 260 are scattered between blocks that every version
            // has. Each one must stay in its exact place, or older and newer images would both be
            // misread.
            if (ctxt.Version >= 260)
            {
                this.TextConfigurationReadReboot = ctxt.ReadElementDataTextRef();
                this.TextNoValidConfiguration = ctxt.ReadElementDataTextRef();
            }

			this.CaptionDataExchangeButton = ctxt.ReadElementDataTextRef();
			this.CaptionWriteConfigurationButton = ctxt.ReadElementDataTextRef();
			this.CaptionReadSlideshowButton = ctxt.ReadElementDataTextRef();
			this.CaptionWriteSlideshowButton = ctxt.ReadElementDataTextRef();
			this.CaptionDestinationSourcePath = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.TextDiaShowPicturesStored = ctxt.ReadElementDataTextRef();
                this.TextInvalidDestinationPath = ctxt.ReadElementDataTextRef();
                this.TextDestinationPathNotEmpty = ctxt.ReadElementDataTextRef();
                this.TextDiaShowResolutionWarning = ctxt.ReadElementDataTextRef();
                this.TextDiaShowReadSuccesfully = ctxt.ReadElementDataTextRef();
                this.TextConfigurationWrittenToUsb = ctxt.ReadElementDataTextRef();
            }

            this.CaptionPageScriptFile = ctxt.ReadElementDataTextRef();
			this.CaptionButtonExecuteScriptFile = ctxt.ReadElementDataTextRef();
			this.CaptionScriptFile = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.TextInvalidBatchFile = ctxt.ReadElementDataTextRef();
                this.TextDirectoryInsteadOfFile = ctxt.ReadElementDataTextRef();
            }

			this.CaptionDisplayButton = ctxt.ReadElementDataTextRef();
			this.CaptionBrightnessActive = ctxt.ReadElementDataTextRef();
			this.CaptionBrightnessNight = ctxt.ReadElementDataTextRef();
			this.CaptionBrightnessStandBy = ctxt.ReadElementDataTextRef();
			this.CaptionCalibrationButton = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.CaptionViewModeStandBy = ctxt.ReadElementDataTextRef();
                this.TextDisplayOff = ctxt.ReadElementDataTextRef();
                this.TextFixedImage = ctxt.ReadElementDataTextRef();
                this.TextDiaShow = ctxt.ReadElementDataTextRef();
                this.TextStandByOff = ctxt.ReadElementDataTextRef();
                this.CaptionStandByTimeout = ctxt.ReadElementDataTextRef();
                this.TextMinute = ctxt.ReadElementDataTextRef();
                this.TextMinutes = ctxt.ReadElementDataTextRef();
            }

			this.CaptionSignalizationButton = ctxt.ReadElementDataTextRef();
			this.CaptionFeedbackToneButton = ctxt.ReadElementDataTextRef();
			this.CaptionVolumeField = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.CaptionVolumeAlarmField = ctxt.ReadElementDataTextRef();
            }

            this.CaptionDateTimeButton = ctxt.ReadElementDataTextRef();
			this.CaptionTimeField = ctxt.ReadElementDataTextRef();
			this.CaptionDateField = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.CaptionTimeZone = ctxt.ReadElementDataTextRef();
                this.CaptionSummerWinterTime = ctxt.ReadElementDataTextRef();
                this.CaptionTimeSynchronisation = ctxt.ReadElementDataTextRef();
                this.CaptionApplyButton = ctxt.ReadElementDataTextRef();
                this.TextTimeZoneSelected = ctxt.ReadElementDataTextRef();
                this.TextRebootRequired = ctxt.ReadElementDataTextRef();
                this.TextInvalidDate = ctxt.ReadElementDataTextRef();
            }

            // The network button captions appear only from 261, one step later than the other 260
            // text blocks.
            if (ctxt.Version >= 261)
            {
                this.CaptionNetworkButton = ctxt.ReadElementDataTextRef();
                this.CaptionIpAddress = ctxt.ReadElementDataTextRef();
                this.CaptionSubnetMask = ctxt.ReadElementDataTextRef();
                this.CaptionStandardGateway = ctxt.ReadElementDataTextRef();
                this.CaptionMacAddress = ctxt.ReadElementDataTextRef();
            }

			// Before 260 these eight captions are stored here. From 260 the same eight are read
			// further down, with more captions after them. Either way, each property is assigned
			// exactly once.
			if (ctxt.Version < 260)
			{
				this.CaptionStandByButton = ctxt.ReadElementDataTextRef();
				this.CaptionCleaningButton = ctxt.ReadElementDataTextRef();
				this.CaptionServiceButton = ctxt.ReadElementDataTextRef();
				this.CaptionPasswordButton = ctxt.ReadElementDataTextRef();
				this.CaptionSystemInfoButton = ctxt.ReadElementDataTextRef();
				this.CaptionCloseButton = ctxt.ReadElementDataTextRef();
				this.CaptionOKButton = ctxt.ReadElementDataTextRef();
				this.CaptionCancelButton = ctxt.ReadElementDataTextRef();
			}

			// The alarm, memory and system info column titles are present in every version.
			this.ColumnTitleAlarm = ctxt.ReadElementDataTextRef();
			this.ColumnTitleStatus = ctxt.ReadElementDataTextRef();
			this.ColumnTitleTime = ctxt.ReadElementDataTextRef();
			this.CaptionStatusConfirmation = ctxt.ReadElementDataTextRef();
			this.CaptionStatusAppear = ctxt.ReadElementDataTextRef();
			this.CaptionStatusDisAppear = ctxt.ReadElementDataTextRef();
			this.CaptionConfirmationButton = ctxt.ReadElementDataTextRef();
			this.CaptionDeleteButton = ctxt.ReadElementDataTextRef();
			this.CaptionDeleteAllButton = ctxt.ReadElementDataTextRef();
			this.ColumnTitleMemoryType = ctxt.ReadElementDataTextRef();
			this.ColumnTitleSize = ctxt.ReadElementDataTextRef();
			this.ColumnTitleFree = ctxt.ReadElementDataTextRef();
			this.ColumnTitleFile = ctxt.ReadElementDataTextRef();
			this.ColumnTitleModule = ctxt.ReadElementDataTextRef();
			this.ColumnTitleVersion = ctxt.ReadElementDataTextRef();
			this.ColumnTitleDate = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
            {
                this.TextHarddisk = ctxt.ReadElementDataTextRef();
                this.TextFlashcard = ctxt.ReadElementDataTextRef();
            }

			// The weekday button captions and the time switch and thermostat captions are present
			// in every version.
			this.CaptionMondayButton = ctxt.ReadElementDataTextRef();
			this.CaptionTuesdayButton = ctxt.ReadElementDataTextRef();
			this.CaptionWednesdayButton = ctxt.ReadElementDataTextRef();
			this.CaptionThursdayButton = ctxt.ReadElementDataTextRef();
			this.CaptionFridayButton = ctxt.ReadElementDataTextRef();
			this.CaptionSaturdayButton = ctxt.ReadElementDataTextRef();
			this.CaptionSundayButton = ctxt.ReadElementDataTextRef();
			this.CaptionTitleChannel = ctxt.ReadElementDataTextRef();
			this.CaptionTitleSwitchTimeNumber = ctxt.ReadElementDataTextRef();
			this.CaptionTitleSwitchTime = ctxt.ReadElementDataTextRef();
			this.CaptionTitleSwitchValue = ctxt.ReadElementDataTextRef();
			this.CaptionTitleValue = ctxt.ReadElementDataTextRef();
			this.CaptionTitleSceneNumber = ctxt.ReadElementDataTextRef();
			this.CaptionTitleThermostatMode = ctxt.ReadElementDataTextRef();
			this.CaptionValueOffUp = ctxt.ReadElementDataTextRef();
			this.CaptionValueOnDown = ctxt.ReadElementDataTextRef();
			this.CaptionValueAbsent = ctxt.ReadElementDataTextRef();
			this.CaptionValuePresent = ctxt.ReadElementDataTextRef();
			this.CaptionValueNight = ctxt.ReadElementDataTextRef();
			this.CaptionValueFreezeHeatProtection = ctxt.ReadElementDataTextRef();
			this.CaptionValueOff = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
			{
				this.CaptionSwitchingChannel = ctxt.ReadElementDataTextRef();
				this.CaptionSwitchingTime = ctxt.ReadElementDataTextRef();
				this.CaptionWeekdays = ctxt.ReadElementDataTextRef();
				this.CaptionSwitchingValue = ctxt.ReadElementDataTextRef();
				this.CaptionSceneNr = ctxt.ReadElementDataTextRef();
				this.CaptionTimeSwitchLocked = ctxt.ReadElementDataTextRef();
				this.TextSaveChangedValues = ctxt.ReadElementDataTextRef();
			}

			this.CaptionIntervalEndBehavior = ctxt.ReadElementDataTextRef();
			this.CaptionStopRecording = ctxt.ReadElementDataTextRef();
			this.CaptionContinuousMode = ctxt.ReadElementDataTextRef();
			this.CaptionOperatingMode = ctxt.ReadElementDataTextRef();
			this.CaptionPlayButton = ctxt.ReadElementDataTextRef();
			this.CaptionRecordButton = ctxt.ReadElementDataTextRef();
			this.CaptionStopButton = ctxt.ReadElementDataTextRef();
			this.CaptionDeleteRecords = ctxt.ReadElementDataTextRef();
			this.CaptionRecordHistory = ctxt.ReadElementDataTextRef();
			this.CaptionHistoryStart = ctxt.ReadElementDataTextRef();
			this.CaptionHistoryStop = ctxt.ReadElementDataTextRef();
			this.CaptionNumberOfRecords = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
			{
				this.TextDataNotUpToDate = ctxt.ReadElementDataTextRef();
			}

            // The thermostat mode captions exist from 513 and sit between two blocks gated on 260.
            if (ctxt.Version >= 513)
            {
                this.CaptionModeComfort = ctxt.ReadElementDataTextRef();
                this.CaptionModeStandBy = ctxt.ReadElementDataTextRef();
                this.CaptionModeNight = ctxt.ReadElementDataTextRef();
                this.CaptionModeComfortExtension = ctxt.ReadElementDataTextRef();
                this.CaptionRoomTemperature = ctxt.ReadElementDataTextRef();
                this.CaptionState = ctxt.ReadElementDataTextRef();
                this.CaptionFrostHeatProtection = ctxt.ReadElementDataTextRef();
            }

            if (ctxt.Version >= 260)
			{
				this.TextSceneStored = ctxt.ReadElementDataTextRef();
				this.TextSceneStoring = ctxt.ReadElementDataTextRef();
				this.TextSceneDeleted = ctxt.ReadElementDataTextRef();
				this.TextSceneCanceled = ctxt.ReadElementDataTextRef();
				this.TextReadValues = ctxt.ReadElementDataTextRef();
				this.TextProgrammingModeActivated = ctxt.ReadElementDataTextRef();
				this.TextProgrammingModeLeft = ctxt.ReadElementDataTextRef();
			}

            // The version info captions appear only from 513.
            if (ctxt.Version >= 513)
            {
                this.CaptionButtonVersions = ctxt.ReadElementDataTextRef();
                this.CaptionConfigurationVersion = ctxt.ReadElementDataTextRef();
                this.CaptionApplicationVersion = ctxt.ReadElementDataTextRef();
                this.CaptionFirmwareBauVersion = ctxt.ReadElementDataTextRef();
            }

            // From 260 the system dialog captions are stored here, including the ones older images
            // kept earlier. Yes, No, Save and the message texts exist only in this layout.
            if (ctxt.Version >= 260)
			{
				this.CaptionSystemButton = ctxt.ReadElementDataTextRef();
				this.CaptionStandByButton = ctxt.ReadElementDataTextRef();
				this.CaptionCleaningButton = ctxt.ReadElementDataTextRef();
				this.CaptionServiceButton = ctxt.ReadElementDataTextRef();
				this.CaptionPasswordButton = ctxt.ReadElementDataTextRef();
				this.CaptionSystemInfoButton = ctxt.ReadElementDataTextRef();
				this.CaptionCloseButton = ctxt.ReadElementDataTextRef();
				this.CaptionOKButton = ctxt.ReadElementDataTextRef();
				this.CaptionCancelButton = ctxt.ReadElementDataTextRef();
				this.CaptionYesButton = ctxt.ReadElementDataTextRef();
				this.CaptionNoButton = ctxt.ReadElementDataTextRef();
				this.CaptionSaveButton = ctxt.ReadElementDataTextRef();
				this.CaptionEnterPassword = ctxt.ReadElementDataTextRef();
				this.CaptionReadingSystemInformation = ctxt.ReadElementDataTextRef();
				this.CaptionWritingSystemInformation = ctxt.ReadElementDataTextRef();
				this.TextLanguageChanged = ctxt.ReadElementDataTextRef();
				this.TextLanguageNotChanged = ctxt.ReadElementDataTextRef();
				this.TextInvalidPassword = ctxt.ReadElementDataTextRef();
				this.TextBcuReset = ctxt.ReadElementDataTextRef();
				this.TextBusPowerFail = ctxt.ReadElementDataTextRef();
				this.TextCleanDisplay = ctxt.ReadElementDataTextRef();
				this.TextCalibrationDone = ctxt.ReadElementDataTextRef();
				this.TextWarningScriptExecute = ctxt.ReadElementDataTextRef();
			}

			this.DialogTextConfiguationNotRead = ctxt.ReadElementDataTextRef();
			this.DialogTextConfigurationRead = ctxt.ReadElementDataTextRef();
			this.DialogTextInvalidTime = ctxt.ReadElementDataTextRef();
			this.DialogTextInvalidValue = ctxt.ReadElementDataTextRef();
			this.DialogTextInvalidSceneNumber = ctxt.ReadElementDataTextRef();
			this.DialogTextTouchPanelRestart = ctxt.ReadElementDataTextRef();

            // Images before 260 hold one extra text reference here. It is read only to skip it.
            if (ctxt.Version < 260)
            {
                ctxt.ReadElementDataTextRef();
            }

			this.DialogTextApplicationRestart = ctxt.ReadElementDataTextRef();
			this.DialogTextConfigurationNotWritten = ctxt.ReadElementDataTextRef();
			this.DialogTextSlideshowNotRead = ctxt.ReadElementDataTextRef();
			this.DialogTextSlideshowNotWritten = ctxt.ReadElementDataTextRef();
			this.DialogTextScriptFileNotExecuted = ctxt.ReadElementDataTextRef();

            if (ctxt.Version >= 260)
			{
				this.TextInvalidUrl = ctxt.ReadElementDataTextRef();
			}

            // The browser link texts appear from 512. The firmware copy text and the restart and
            // reboot captions appear from 513.
            if (ctxt.Version >= 512)
            {
                this.TextEditBrowserLink = ctxt.ReadElementDataTextRef();
                this.TextChangeBrowserLinkForAllLanguages = ctxt.ReadElementDataTextRef();
            }

            if (ctxt.Version >= 513)
            {
                this.TextCopyApplicationFirmware = ctxt.ReadElementDataTextRef();
                this.CaptionButtonRestartApplication = ctxt.ReadElementDataTextRef();
                this.CaptionButtonRebootDevice = ctxt.ReadElementDataTextRef();
            }

			// Two words follow the element data and give the start and end of the communication
			// object range. These bounds are passed on so the objects are read into
			// VisibleCommunicationObjects. This is the last step, after all element data.
			ushort commStart = ctxt.ReadElementDataWord();
			ushort commEnd = ctxt.ReadElementDataWord();
			ctxt.ReadCommunicationObjects(this.VisibleCommunicationObjects, commStart, commEnd);
		}

		/// <summary>
		/// Determines whether the specified property is visible.
		/// </summary>
		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			// The base class is asked first. A property it hides stays hidden, whatever the checks
			// below would say.
			if (!base.IsPropertyVisible(prop))
				return false ;

			// The inherited Caption property is always hidden for these settings.
			if (prop.Name == "Caption")
				return false ;

			// The timeout and standby brightness matter only when a standby mode is set. The
			// picture and slideshow delay depend on whether the mode is StaticPicture or
			// SlideShow.
			if ((prop.Name == "StandByTimeout") || (prop.Name == "BrightnessStandBy"))
				return (this.StandByMode != StandByMode.NoStandBy) ;

			if (prop.Name == "StandByPicture")
				return (this.StandByMode == StandByMode.StaticPicture) ;

			if (prop.Name == "StandByPictureChangeDelay")
				return (this.StandByMode == StandByMode.SlideShow) ;

			// Lock options and the feedback volume appear only when the feature they belong to is
			// switched on. TimeDateAutoSend, for example, is shown only when KNXTimeMaster is
			// true.
			if (prop.Name == "WakeUpLockable")
				return this.WakeUp ;
			
			if (prop.Name == "PresenceLockable")
				return (this.Presence != global::Ixlavik.TouchPanel2V20.BusinessLogic.Presence.Inactive);
			
			if (prop.Name == "BrightnessNightReduction")
				return (this.NightReduction != global::Ixlavik.TouchPanel2V20.BusinessLogic.NightReduction.None);
			
			if (prop.Name == "ButtonFeedbackVolume")
				return this.ButtonFeedback;

            if (prop.Name == "TimeDateAutoSend")
                return this.KNXTimeMaster;

            // Static IP fields are shown only while DHCP is off. Proxy fields need ProxyEnable,
            // and FTP fields need EnableFTPTransfer.
            if (prop.Name == "IpAddress" || prop.Name == "SubNetMask" || prop.Name == "DefaultGateway")
                return this.DhcpEnable == false;

            if (prop.Name == "ProxyAddress" || prop.Name == "ProxyPort" || prop.Name == "ProxyBypassLocal")
                return this.ProxyEnable;

            if (prop.Name == "FTPUser" || prop.Name == "FTPPassword" || prop.Name == "FTPHost" || prop.Name == "FTPPort")
                return this.EnableFTPTransfer;

            // All font settings, including FontFile, are shown only for CharacterSet.Extended.
            // This is the same condition LoadFromImage uses before it reads the external font.
            if (prop.Name == "FontFile" || prop.Name == "SmallFontSize" || prop.Name == "SmallFontStyle" ||
                prop.Name == "MiddleFontSize" || prop.Name == "MiddleFontStyle" || prop.Name == "LargeFontSize" ||
                prop.Name == "LargeFontStyle")
				return (this.CharacterSetExtended == CharacterSet.Extended) ;

            // The stream URL, lock flag and timeout are shown only when a network stream type
            // other than None is chosen.
            if (prop.Name == "NetworkStreamURL" || prop.Name == "NetworkStreamLockable" || prop.Name == "NetworkStreamTimeout")
                return this.NetworkStream != NetworkStream.None;
            
			if (prop.Name == "DoorOpenerFunction" || prop.Name == "DoorOpenerViewMode") 
				return this.DoorOpenerActive; 

			// The door opener symbol and text are mutually exclusive. Both need DoorOpenerActive,
			// and ViewMode.Symbol or ViewMode.Text picks which one is shown.
			if (prop.Name == "DoorOpenerSymbol") 
				return (this.DoorOpenerActive && (this.DoorOpenerViewMode == ViewMode.Symbol)); 

			if (prop.Name == "DoorOpenerText") 
				return (this.DoorOpenerActive && (this.DoorOpenerViewMode == ViewMode.Text)); 

            // Each network stream button shows its caption and URL only while its own enable flag
            // is set.
            if (prop.Name == "CaptionNetworkStreamButton1" || prop.Name == "URLNetworkStreamButton1")
                return this.NetworkStreamButton1;

            if (prop.Name == "CaptionNetworkStreamButton2" || prop.Name == "URLNetworkStreamButton2")
                return this.NetworkStreamButton2;

            if (prop.Name == "CaptionNetworkStreamButton3" || prop.Name == "URLNetworkStreamButton3")
                return this.NetworkStreamButton3;

			// Names are matched by prefix. Every PasswordProtection flag except the system-wide
			// one is hidden while system-wide protection is on. The system-wide flag itself is
			// always visible.
			if (prop.Name.StartsWith ("PasswordProtection"))
			{
				if (prop.Name == "PasswordProtectionSystemAll")
					return true;
				
				return (this.PasswordProtectionSystemAll == false);
			}
			else if (prop.Name.StartsWith ("PasswordUser"))
			{
				// The system-wide user is shown only when system-wide protection is on. Every
				// other user is hidden in that case. For example, with system-wide protection off
				// and PasswordProtectionDisplay true, PasswordUserDisplay is visible, and
				// PasswordUserCommissioning follows its own flag.
				if (prop.Name == "PasswordUserSystemAll")
					return this.PasswordProtectionSystemAll;

				if (this.PasswordProtectionSystemAll)
					return false;

                if (prop.Name == "PasswordUserCommissioning") return this.PasswordProtectionCommissioning;
                if (prop.Name == "PasswordUserDisplay") return this.PasswordProtectionDisplay;
                if (prop.Name == "PasswordUserCalibration") return this.PasswordProtectionCalibration;
                if (prop.Name == "PasswordUserSignalling") return this.PasswordProtectionSignalling;
                if (prop.Name == "PasswordUserTimeDate") return this.PasswordProtectionTimeDate;
                if (prop.Name == "PasswordUserDataExchange") return this.PasswordProtectionDataExchange;
                if (prop.Name == "PasswordUserScriptFile") return this.PasswordProtectionScriptFile;
                if (prop.Name == "PasswordUserEditBrowserLink") return this.PasswordProtectionEditBrowserLink;

                // A PasswordUser name not listed above stays visible as long as system-wide
                // protection is off.
                return true;
			}

			// Any property no rule above matches is visible.
			return true;
		}

		/// <summary>
		/// Determines whether the specified communication object is visible.
		/// </summary>
		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			// Communication objects follow the same idea as the properties. Each object is shown
			// only while the setting that drives it is active.
			if (co.Name == "DisplayStandByMode") 
			{
				return (this.DisplayStandByMode != DisplayStandByOff.None) ;
			}

			if (co.Name == "NightReduction") 
			{
				return (this.NightReduction != NightReduction.None) ;
			}

            if (co.Name == "SendActivation")
            {
                return this.WakeUp;
            }

            // The lock object for wake-up needs both WakeUp and WakeUpLockable. Likewise,
            // LockPresence needs an active Presence plus PresenceLockable, and LockNetworkStream
            // needs a stream plus NetworkStreamLockable.
            if (co.Name == "LockActivation")
			{
				return this.WakeUp && this.WakeUpLockable ;
			}

            if (co.Name == "Presence")
				return this.Presence != global::Ixlavik.TouchPanel2V20.BusinessLogic.Presence.Inactive;

			if (co.Name == "LockPresence")
				return (this.Presence != Presence.Inactive) && (this.PresenceLockable);

            if (co.Name == "LockNetworkStream")
                return this.NetworkStream != NetworkStream.None && this.NetworkStreamLockable;

            // The Language object appears only when the language may be changed at runtime.
            if (co.Name == "Language")
                return this.LanguageRuntimeChangeable;

            if (co.Name == "NetworkStream")
                return this.NetworkStream != NetworkStream.None;

            if (co.Name == "DoorOpener") 
				return (this.DoorOpenerActive); 

			// Objects not named above are always visible.
			return true ;
		}
	}
}
