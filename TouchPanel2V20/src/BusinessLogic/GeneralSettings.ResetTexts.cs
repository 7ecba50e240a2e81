/*
 * Restores the general-settings texts, captions, column titles and dialog messages to their
 * defaults. Most do this by passing GetLocalizedDefaultText a key made of "Default_" plus the
 * member's own name. A few members (the proxy port and the network stream URLs) instead pass
 * GetDefaultText a literal value. The language and password-user members get a new LanguageRef(0)
 * or UserRef(0). Each Reset method assigns exactly one member and none calls another. The override
 * at the end builds the nine external communication objects in a fixed order, with Time and Date
 * choosing "T" or "W" from KNXTimeMaster at the moment the array is built.
 */
using System.Xml.Serialization;
using Ixlavik.TouchPanel2V20.HardwareSupport;
using Ixlavik.TouchPanel2V20.TechnicalSupport;
using EtsPluginUtility;
using CabLib;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    public partial class GeneralSettings : Element
    {
        //----- Helper Methods for Reset-Methods

        private void ResetTextDirectoryInsteadOfFile()
        {
            // The key is "Default_" followed by the exact member name, and every localized reset
            // in this file keeps that pattern. If a member is renamed, its key string must be
            // changed too, or the lookup goes on using the old key.
            TextDirectoryInsteadOfFile = GetLocalizedDefaultText("Default_TextDirectoryInsteadOfFile");
        }
		
        /// <summary>
        /// Display-page captions start here: the display button and the three brightness captions
        /// (active, night and stand-by). Each has its own key, so resetting one leaves the other
        /// three as they were.
        /// </summary>
        private void ResetCaptionDisplayButton()
        {
            CaptionDisplayButton = GetLocalizedDefaultText("Default_CaptionDisplayButton");
        }

        /// <summary>
        /// Brightness while active; the night and stand-by captions that follow use separate keys
        /// of the same shape.
        /// </summary>
        private void ResetCaptionBrightnessActive()
        {
            CaptionBrightnessActive = GetLocalizedDefaultText("Default_CaptionBrightnessActive");
        }

        private void ResetCaptionBrightnessNight()
        {
            CaptionBrightnessNight = GetLocalizedDefaultText("Default_CaptionBrightnessNight");
        }

        private void ResetCaptionBrightnessStandBy()
        {
            CaptionBrightnessStandBy = GetLocalizedDefaultText("Default_CaptionBrightnessStandBy");
        }

        private void ResetCaptionCalibrationButton()
        {
            CaptionCalibrationButton = GetLocalizedDefaultText("Default_CaptionCalibrationButton");
        }

        /// <summary>
        /// Stand-by view-mode caption. It is a different member from CaptionModeStandBy further
        /// down, with a different key, so resetting this one does not restore the thermostat-mode
        /// caption.
        /// </summary>
        private void ResetCaptionViewModeStandBy()
        {
            CaptionViewModeStandBy = GetLocalizedDefaultText("Default_CaptionViewModeStandBy");
        }

        /// <summary>
        /// Texts for the stand-by choices (display off, fixed image, slide show, stand-by off)
        /// follow one after another. Each is restored on its own, so a caller resetting the whole
        /// choice list has to call all four.
        /// </summary>
        private void ResetTextDisplayOff()
        {
            TextDisplayOff = GetLocalizedDefaultText("Default_TextDisplayOff");
        }

        private void ResetTextFixedImage()
        {
            TextFixedImage = GetLocalizedDefaultText("Default_TextFixedImage");
        }

        private void ResetTextDiaShow()
        {
            TextDiaShow = GetLocalizedDefaultText("Default_TextDiaShow");
        }

        private void ResetTextStandByOff()
        {
            TextStandByOff = GetLocalizedDefaultText("Default_TextStandByOff");
        }

        /// <summary>
        /// Caption for the stand-by timeout field; the unit words that belong with it are reset by
        /// the next two methods.
        /// </summary>
        private void ResetCaptionStandByTimeout()
        {
            CaptionStandByTimeout = GetLocalizedDefaultText("Default_CaptionStandByTimeout");
        }

        /// <summary>
        /// TextMinute and TextMinutes are separate members with separate keys. Resetting the
        /// singular leaves the plural as it was, so both must be called to restore the pair; for
        /// example, ResetTextMinute alone changes only TextMinute.
        /// </summary>
        private void ResetTextMinute()
        {
            TextMinute = GetLocalizedDefaultText("Default_TextMinute");
        }

        private void ResetTextMinutes()
        {
            TextMinutes = GetLocalizedDefaultText("Default_TextMinutes");
        }

        /// <summary>
        /// Signalization-page captions start here: the page button, the feedback-tone button, and
        /// the normal and alarm volume fields.
        /// </summary>
        private void ResetCaptionSignalizationButton()
        {
            CaptionSignalizationButton = GetLocalizedDefaultText("Default_CaptionSignalizationButton");
        }

        private void ResetCaptionFeedbackToneButton()
        {
            CaptionFeedbackToneButton = GetLocalizedDefaultText("Default_CaptionFeedbackToneButton");
        }

        private void ResetCaptionVolumeField()
        {
            CaptionVolumeField = GetLocalizedDefaultText("Default_CaptionVolumeField");
        }

        /// <summary>
        /// The alarm volume caption has its own key, separate from the normal volume field above,
        /// so the two labels can differ after a reset.
        /// </summary>
        private void ResetCaptionVolumeAlarmField()
        {
            CaptionVolumeAlarmField = GetLocalizedDefaultText("Default_CaptionVolumeAlarmField");
        }

        /// <summary>
        /// Date-and-time page captions run from here to the Apply button. They cover the page
        /// button, time and date fields, time zone, summer/winter time, time synchronisation and
        /// the Apply caption.
        /// </summary>
        private void ResetCaptionDateTimeButton()
        {
            CaptionDateTimeButton = GetLocalizedDefaultText("Default_CaptionDateTimeButton");
        }

        private void ResetCaptionTimeField()
        {
            CaptionTimeField = GetLocalizedDefaultText("Default_CaptionTimeField");
        }

        private void ResetCaptionDateField()
        {
            CaptionDateField = GetLocalizedDefaultText("Default_CaptionDateField");
        }

        private void ResetCaptionTimeZone()
        {
            CaptionTimeZone = GetLocalizedDefaultText("Default_CaptionTimeZone");
        }

        private void ResetCaptionSummerWinterTime()
        {
            CaptionSummerWinterTime = GetLocalizedDefaultText("Default_CaptionSummerWinterTime");
        }

        private void ResetCaptionTimeSynchronisation()
        {
            CaptionTimeSynchronisation = GetLocalizedDefaultText("Default_CaptionTimeSynchronisation");
        }

        /// <summary>
        /// Apply-button caption for the date/time page. It is a different member from the general
        /// Save and OK captions reset further down.
        /// </summary>
        private void ResetCaptionApplyButton()
        {
            CaptionApplyButton = GetLocalizedDefaultText("Default_CaptionApplyButton");
        }

        /// <summary>
        /// Message texts tied to the date/time page follow: time zone selected, reboot required and
        /// invalid date. Each restores only its own text.
        /// </summary>
        private void ResetTextTimeZoneSelected()
        {
            TextTimeZoneSelected = GetLocalizedDefaultText("Default_TextTimeZoneSelected");
        }

        private void ResetTextRebootRequired()
        {
            TextRebootRequired = GetLocalizedDefaultText("Default_TextRebootRequired");
        }

        private void ResetTextInvalidDate()
        {
            TextInvalidDate = GetLocalizedDefaultText("Default_TextInvalidDate");
        }

        /// <summary>
        /// Network-page captions follow: the page button and the labels for IP address, subnet
        /// mask, standard gateway and MAC address. Only the caption texts are reset here; no
        /// address value is touched.
        /// </summary>
        private void ResetCaptionNetworkButton()
        {
            CaptionNetworkButton = GetLocalizedDefaultText("Default_CaptionNetworkButton");
        }

        private void ResetCaptionIpAddress()
        {
            CaptionIpAddress = GetLocalizedDefaultText("Default_CaptionIpAddress");
        }

        private void ResetCaptionSubnetMask()
        {
            CaptionSubnetMask = GetLocalizedDefaultText("Default_CaptionSubnetMask");
        }

        private void ResetCaptionStandardGateway()
        {
            CaptionStandardGateway = GetLocalizedDefaultText("Default_CaptionStandardGateway");
        }

        private void ResetCaptionMacAddress()
        {
            CaptionMacAddress = GetLocalizedDefaultText("Default_CaptionMacAddress");
        }
		
        /// <summary>
        /// Service-menu button captions follow: stand-by, cleaning, service, password and system
        /// info. Each lives in its own member with its own key.
        /// </summary>
        private void ResetCaptionStandByButton()
        {
            CaptionStandByButton = GetLocalizedDefaultText("Default_CaptionStandByButton");
        }

        private void ResetCaptionCleaningButton()
        {
            CaptionCleaningButton = GetLocalizedDefaultText("Default_CaptionCleaningButton");
        }

        private void ResetCaptionServiceButton()
        {
            CaptionServiceButton = GetLocalizedDefaultText("Default_CaptionServiceButton");
        }

        private void ResetCaptionPasswordButton()
        {
            CaptionPasswordButton = GetLocalizedDefaultText("Default_CaptionPasswordButton");
        }

        private void ResetCaptionSystemInfoButton()
        {
            CaptionSystemInfoButton = GetLocalizedDefaultText("Default_CaptionSystemInfoButton");
        }

        /// <summary>
        /// Shared dialog button captions follow: Close, OK, Cancel, Yes, No and Save. Each has its
        /// own Default_ key, so one can be reset while the others keep user edits.
        /// </summary>
        private void ResetCaptionCloseButton()
        {
            CaptionCloseButton = GetLocalizedDefaultText("Default_CaptionCloseButton");
        }

        private void ResetCaptionOKButton()
        {
            CaptionOKButton = GetLocalizedDefaultText("Default_CaptionOKButton");
        }

        private void ResetCaptionCancelButton()
        {
            CaptionCancelButton = GetLocalizedDefaultText("Default_CaptionCancelButton");
        }

        private void ResetCaptionYesButton()
        {
            CaptionYesButton = GetLocalizedDefaultText("Default_CaptionYesButton");
        }

        private void ResetCaptionNoButton()
        {
            CaptionNoButton = GetLocalizedDefaultText("Default_CaptionNoButton");
        }

        private void ResetCaptionSaveButton()
        {
            CaptionSaveButton = GetLocalizedDefaultText("Default_CaptionSaveButton");
        }

        /// <summary>
        /// Prompt caption shown when a password is asked for; the invalid-password message further
        /// down is a separate member.
        /// </summary>
        private void ResetCaptionEnterPassword()
        {
            CaptionEnterPassword = GetLocalizedDefaultText("Default_CaptionEnterPassword");
        }

        /// <summary>
        /// Reading and writing of system information have two captions with two keys. Resetting one
        /// leaves the other unchanged.
        /// </summary>
        private void ResetCaptionReadingSystemInformation()
        {
            CaptionReadingSystemInformation = GetLocalizedDefaultText("Default_CaptionReadingSystemInformation");
        }

        private void ResetCaptionWritingSystemInformation()
        {
            CaptionWritingSystemInformation = GetLocalizedDefaultText("Default_CaptionWritingSystemInformation");
        }

        /// <summary>
        /// Status and warning messages follow: language changed or not changed, invalid password,
        /// bus-coupler reset, bus power failure, clean display, calibration done and the
        /// script-execution warning.
        /// </summary>
        private void ResetTextLanguageChanged()
        {
            TextLanguageChanged = GetLocalizedDefaultText("Default_TextLanguageChanged");
        }

        private void ResetTextLanguageNotChanged()
        {
            TextLanguageNotChanged = GetLocalizedDefaultText("Default_TextLanguageNotChanged");
        }

        private void ResetTextInvalidPassword()
        {
            TextInvalidPassword = GetLocalizedDefaultText("Default_TextInvalidPassword");
        }

        /// <summary>
        /// TextBcuReset follows the same key rule as the rest: the key is "Default_TextBcuReset",
        /// written exactly as the member name.
        /// </summary>
        private void ResetTextBcuReset()
        {
            TextBcuReset = GetLocalizedDefaultText("Default_TextBcuReset");
        }

        private void ResetTextBusPowerFail()
        {
            TextBusPowerFail = GetLocalizedDefaultText("Default_TextBusPowerFail");
        }

        private void ResetTextCleanDisplay()
        {
            TextCleanDisplay = GetLocalizedDefaultText("Default_TextCleanDisplay");
        }

        private void ResetTextCalibrationDone()
        {
            TextCalibrationDone = GetLocalizedDefaultText("Default_TextCalibrationDone");
        }

        private void ResetTextWarningScriptExecute()
        {
            TextWarningScriptExecute = GetLocalizedDefaultText("Default_TextWarningScriptExecute");
        }

        /// <summary>
        /// Column titles for the alarm list start here (alarm, status, time). They are reset one by
        /// one like the captions; no method resets the whole column set at once.
        /// </summary>
        private void ResetColumnTitleAlarm()
        {
            ColumnTitleAlarm = GetLocalizedDefaultText("Default_ColumnTitleAlarm");
        }

        private void ResetColumnTitleStatus()
        {
            ColumnTitleStatus = GetLocalizedDefaultText("Default_ColumnTitleStatus");
        }

        private void ResetColumnTitleTime()
        {
            ColumnTitleTime = GetLocalizedDefaultText("Default_ColumnTitleTime");
        }

        /// <summary>
        /// Captions for alarm status states follow: confirmation, appear and disappear.
        /// CaptionStatusDisAppear keeps its mixed-case name in the key too, so any rename must
        /// match letter for letter.
        /// </summary>
        private void ResetCaptionStatusConfirmation()
        {
            CaptionStatusConfirmation = GetLocalizedDefaultText("Default_CaptionStatusConfirmation");
        }

        private void ResetCaptionStatusAppear()
        {
            CaptionStatusAppear = GetLocalizedDefaultText("Default_CaptionStatusAppear");
        }

        private void ResetCaptionStatusDisAppear()
        {
            CaptionStatusDisAppear = GetLocalizedDefaultText("Default_CaptionStatusDisAppear");
        }

        /// <summary>
        /// Alarm-list action buttons follow: confirm, delete and delete all. Each restores only its
        /// own caption.
        /// </summary>
        private void ResetCaptionConfirmationButton()
        {
            CaptionConfirmationButton = GetLocalizedDefaultText("Default_CaptionConfirmationButton");
        }

        private void ResetCaptionDeleteButton()
        {
            CaptionDeleteButton = GetLocalizedDefaultText("Default_CaptionDeleteButton");
        }

        private void ResetCaptionDeleteAllButton()
        {
            CaptionDeleteAllButton = GetLocalizedDefaultText("Default_CaptionDeleteAllButton");
        }

        /// <summary>
        /// Column titles for the memory and module tables follow: memory type, size, free, file,
        /// module, version and date. They are followed by the two storage-type texts, hard disk and
        /// flash card.
        /// </summary>
        private void ResetColumnTitleMemoryType()
        {
            ColumnTitleMemoryType = GetLocalizedDefaultText("Default_ColumnTitleMemoryType");
        }

        private void ResetColumnTitleSize()
        {
            ColumnTitleSize = GetLocalizedDefaultText("Default_ColumnTitleSize");
        }

        private void ResetColumnTitleFree()
        {
            ColumnTitleFree = GetLocalizedDefaultText("Default_ColumnTitleFree");
        }

        private void ResetColumnTitleFile()
        {
            ColumnTitleFile = GetLocalizedDefaultText("Default_ColumnTitleFile");
        }

        private void ResetColumnTitleModule()
        {
            ColumnTitleModule = GetLocalizedDefaultText("Default_ColumnTitleModule");
        }

        private void ResetColumnTitleVersion()
        {
            ColumnTitleVersion = GetLocalizedDefaultText("Default_ColumnTitleVersion");
        }

        private void ResetColumnTitleDate()
        {
            ColumnTitleDate = GetLocalizedDefaultText("Default_ColumnTitleDate");
        }

        /// <summary>
        /// Storage-type names used as texts, not column titles. They have their own keys, separate
        /// from the column titles above.
        /// </summary>
        private void ResetTextHarddisk()
        {
            TextHarddisk = GetLocalizedDefaultText("Default_TextHarddisk");
        }

        private void ResetTextFlashcard()
        {
            TextFlashcard = GetLocalizedDefaultText("Default_TextFlashcard");
        }

        /// <summary>
        /// Seven separate weekday button captions start here, Monday through Sunday. The collective
        /// CaptionWeekdays further down is another member with its own key, so resetting all seven
        /// days does not touch it.
        /// </summary>
        private void ResetCaptionMondayButton()
        {
            CaptionMondayButton = GetLocalizedDefaultText("Default_CaptionMondayButton");
        }

        private void ResetCaptionTuesdayButton()
        {
            CaptionTuesdayButton = GetLocalizedDefaultText("Default_CaptionTuesdayButton");
        }

        private void ResetCaptionWednesdayButton()
        {
            CaptionWednesdayButton = GetLocalizedDefaultText("Default_CaptionWednesdayButton");
        }

        private void ResetCaptionThursdayButton()
        {
            CaptionThursdayButton = GetLocalizedDefaultText("Default_CaptionThursdayButton");
        }

        private void ResetCaptionFridayButton()
        {
            CaptionFridayButton = GetLocalizedDefaultText("Default_CaptionFridayButton");
        }

        private void ResetCaptionSaturdayButton()
        {
            CaptionSaturdayButton = GetLocalizedDefaultText("Default_CaptionSaturdayButton");
        }
		
        private void ResetCaptionSundayButton()
        {
            CaptionSundayButton = GetLocalizedDefaultText("Default_CaptionSundayButton");
        }

        /// <summary>
        /// Column captions for the time-switch table follow: channel, switch time number, switch
        /// time, switch value, value, scene number and thermostat mode.
        /// </summary>
        private void ResetCaptionTitleChannel()
        {
            CaptionTitleChannel = GetLocalizedDefaultText("Default_CaptionTitleChannel");
        }

        private void ResetCaptionTitleSwitchTimeNumber()
        {
            CaptionTitleSwitchTimeNumber = GetLocalizedDefaultText("Default_CaptionTitleSwitchTimeNumber");
        }

        private void ResetCaptionTitleSwitchTime()
        {
            CaptionTitleSwitchTime = GetLocalizedDefaultText("Default_CaptionTitleSwitchTime");
        }

        private void ResetCaptionTitleSwitchValue()
        {
            CaptionTitleSwitchValue = GetLocalizedDefaultText("Default_CaptionTitleSwitchValue");
        }

        private void ResetCaptionTitleValue()
        {
            CaptionTitleValue = GetLocalizedDefaultText("Default_CaptionTitleValue");
        }

        private void ResetCaptionTitleSceneNumber()
        {
            CaptionTitleSceneNumber = GetLocalizedDefaultText("Default_CaptionTitleSceneNumber");
        }

        private void ResetCaptionTitleThermostatMode()
        {
            CaptionTitleThermostatMode = GetLocalizedDefaultText("Default_CaptionTitleThermostatMode");
        }

        /// <summary>
        /// Captions for the possible switch values follow. Each pair, such as off/up and on/down or
        /// absent/present, is two members with two keys, so both must be reset to restore a pair.
        /// </summary>
        private void ResetCaptionValueOffUp()
        {
            CaptionValueOffUp = GetLocalizedDefaultText("Default_CaptionValueOffUp");
        }

        private void ResetCaptionValueOnDown()
        {
            CaptionValueOnDown = GetLocalizedDefaultText("Default_CaptionValueOnDown");
        }

        private void ResetCaptionValueAbsent()
        {
            CaptionValueAbsent = GetLocalizedDefaultText("Default_CaptionValueAbsent");
        }

        private void ResetCaptionValuePresent()
        {
            CaptionValuePresent = GetLocalizedDefaultText("Default_CaptionValuePresent");
        }

        private void ResetCaptionValueNight()
        {
            CaptionValueNight = GetLocalizedDefaultText("Default_CaptionValueNight");
        }

        /// <summary>
        /// The freeze/heat protection value caption is a separate member from
        /// CaptionFrostHeatProtection further down. Each has its own key, so resetting one does not
        /// reset the other.
        /// </summary>
        private void ResetCaptionValueFreezeHeatProtection()
        {
            CaptionValueFreezeHeatProtection = GetLocalizedDefaultText("Default_CaptionValueFreezeHeatProtection");
        }

        private void ResetCaptionValueOff()
        {
            CaptionValueOff = GetLocalizedDefaultText("Default_CaptionValueOff");
        }

        /// <summary>
        /// Field captions for editing a time-switch entry follow: channel, time, weekdays, value
        /// and scene number.
        /// </summary>
        private void ResetCaptionSwitchingChannel()
        {
            CaptionSwitchingChannel = GetLocalizedDefaultText("Default_CaptionSwitchingChannel");
        }

        private void ResetCaptionSwitchingTime()
        {
            CaptionSwitchingTime = GetLocalizedDefaultText("Default_CaptionSwitchingTime");
        }
		
        private void ResetCaptionWeekdays()
        {
            CaptionWeekdays = GetLocalizedDefaultText("Default_CaptionWeekdays");
        }
		
        private void ResetCaptionSwitchingValue()
        {
            CaptionSwitchingValue = GetLocalizedDefaultText("Default_CaptionSwitchingValue");
        }

        private void ResetCaptionSceneNr()
        {
            CaptionSceneNr = GetLocalizedDefaultText("Default_CaptionSceneNr");
        }

        /// <summary>
        /// Caption shown for a locked time switch. The next method restores the prompt about saving
        /// changed values, which is a separate text with its own key.
        /// </summary>
        private void ResetCaptionTimeSwitchLocked()
        {
            CaptionTimeSwitchLocked = GetLocalizedDefaultText("Default_CaptionTimeSwitchLocked");
        }

        private void ResetTextSaveChangedValues()
        {
            TextSaveChangedValues = GetLocalizedDefaultText("Default_TextSaveChangedValues");
        }

        /// <summary>
        /// Recording-page captions follow: interval-end behaviour, stop recording, continuous mode
        /// and operating mode.
        /// </summary>
        private void ResetCaptionIntervalEndBehavior()
        {
            CaptionIntervalEndBehavior = GetLocalizedDefaultText("Default_CaptionIntervalEndBehavior");
        }

        private void ResetCaptionStopRecording()
        {
            CaptionStopRecording = GetLocalizedDefaultText("Default_CaptionStopRecording");
        }

        private void ResetCaptionContinuousMode()
        {
            CaptionContinuousMode = GetLocalizedDefaultText("Default_CaptionContinuousMode");
        }

        private void ResetCaptionOperatingMode()
        {
            CaptionOperatingMode = GetLocalizedDefaultText("Default_CaptionOperatingMode");
        }

        /// <summary>
        /// Player-style buttons follow (play, record, stop), then delete records. They are restored
        /// one caption at a time.
        /// </summary>
        private void ResetCaptionPlayButton()
        {
            CaptionPlayButton = GetLocalizedDefaultText("Default_CaptionPlayButton");
        }

        private void ResetCaptionRecordButton()
        {
            CaptionRecordButton = GetLocalizedDefaultText("Default_CaptionRecordButton");
        }

        private void ResetCaptionStopButton()
        {
            CaptionStopButton = GetLocalizedDefaultText("Default_CaptionStopButton");
        }

        private void ResetCaptionDeleteRecords()
        {
            CaptionDeleteRecords = GetLocalizedDefaultText("Default_CaptionDeleteRecords");
        }
		
        /// <summary>
        /// History captions follow: record history, history start, history stop and number of
        /// records. The next text restores the data-not-up-to-date notice.
        /// </summary>
        private void ResetCaptionRecordHistory()
        {
            CaptionRecordHistory = GetLocalizedDefaultText("Default_CaptionRecordHistory");
        }

        private void ResetCaptionHistoryStart()
        {
            CaptionHistoryStart = GetLocalizedDefaultText("Default_CaptionHistoryStart");
        }
		
        private void ResetCaptionHistoryStop()
        {
            CaptionHistoryStop = GetLocalizedDefaultText("Default_CaptionHistoryStop");
        }
		
        private void ResetCaptionNumberOfRecords()
        {
            CaptionNumberOfRecords = GetLocalizedDefaultText("Default_CaptionNumberOfRecords");
        }

        private void ResetTextDataNotUpToDate()
        {
            TextDataNotUpToDate = GetLocalizedDefaultText("Default_TextDataNotUpToDate");
        }

        /// <summary>
        /// Thermostat mode captions follow: comfort, stand-by, night and comfort extension. Then
        /// come room temperature, state and frost/heat protection.
        /// </summary>
        private void ResetCaptionModeComfort()
        {
            CaptionModeComfort = GetLocalizedDefaultText("Default_CaptionModeComfort");
        }

        private void ResetCaptionModeStandBy()
        {
            CaptionModeStandBy = GetLocalizedDefaultText("Default_CaptionModeStandBy");
        }

        private void ResetCaptionModeNight()
        {
            CaptionModeNight = GetLocalizedDefaultText("Default_CaptionModeNight");
        }

        private void ResetCaptionModeComfortExtension()
        {
            CaptionModeComfortExtension = GetLocalizedDefaultText("Default_CaptionModeComfortExtension");
        }

        private void ResetCaptionRoomTemperature()
        {
            CaptionRoomTemperature = GetLocalizedDefaultText("Default_CaptionRoomTemperature");
        }

        private void ResetCaptionState()
        {
            CaptionState = GetLocalizedDefaultText("Default_CaptionState");
        }

        private void ResetCaptionFrostHeatProtection()
        {
            CaptionFrostHeatProtection = GetLocalizedDefaultText("Default_CaptionFrostHeatProtection");
        }

        /// <summary>
        /// Scene feedback texts follow: stored, storing, deleted and canceled. Storing and stored
        /// are two members, so both must be reset to restore the pair.
        /// </summary>
        private void ResetTextSceneStored()
        {
            TextSceneStored = GetLocalizedDefaultText("Default_TextSceneStored");
        }

        private void ResetTextSceneStoring()
        {
            TextSceneStoring = GetLocalizedDefaultText("Default_TextSceneStoring");
        }

        private void ResetTextSceneDeleted()
        {
            TextSceneDeleted = GetLocalizedDefaultText("Default_TextSceneDeleted");
        }

        private void ResetTextSceneCanceled()
        {
            TextSceneCanceled = GetLocalizedDefaultText("Default_TextSceneCanceled");
        }

        private void ResetTextReadValues()
        {
            TextReadValues = GetLocalizedDefaultText("Default_TextReadValues");
        }

        /// <summary>
        /// Programming-mode messages follow, one for entering and one for leaving. Each has its own
        /// key.
        /// </summary>
        private void ResetTextProgrammingModeActivated()
        {
            TextProgrammingModeActivated = GetLocalizedDefaultText("Default_TextProgrammingModeActivated");
        }

        private void ResetTextProgrammingModeLeft()
        {
            TextProgrammingModeLeft = GetLocalizedDefaultText("Default_TextProgrammingModeLeft");
        }

        /// <summary>
        /// Captions for the version display follow: button versions, configuration, application and
        /// firmware.
        /// </summary>
        private void ResetCaptionButtonVersions()
        {
            CaptionButtonVersions = GetLocalizedDefaultText("Default_CaptionButtonVersions");
        }

        private void ResetCaptionConfigurationVersion()
        {
            CaptionConfigurationVersion = GetLocalizedDefaultText("Default_CaptionConfigurationVersion");
        }

        private void ResetCaptionApplicationVersion()
        {
            CaptionApplicationVersion = GetLocalizedDefaultText("Default_CaptionApplicationVersion");
        }

        private void ResetCaptionFirmwareBauVersion()
        {
            CaptionFirmwareBauVersion = GetLocalizedDefaultText("Default_CaptionFirmwareBauVersion");
        }

        /// <summary>
        /// Dialog texts for configuration, slide show, script and restart failures start here. The
        /// key repeats the member name letter for letter, including "Configuation", so the member
        /// and the key string must change together.
        /// </summary>
        private void ResetDialogTextConfiguationNotRead()
        {
            DialogTextConfiguationNotRead = GetLocalizedDefaultText("Default_DialogTextConfiguationNotRead");
        }

        private void ResetDialogTextConfigurationRead()
        {
            DialogTextConfigurationRead = GetLocalizedDefaultText("Default_DialogTextConfigurationRead");
        }

        private void ResetDialogTextInvalidTime()
        {
            DialogTextInvalidTime = GetLocalizedDefaultText("Default_DialogTextInvalidTime");
        }

        private void ResetDialogTextInvalidValue()
        {
            DialogTextInvalidValue = GetLocalizedDefaultText("Default_DialogTextInvalidValue");
        }

        private void ResetDialogTextInvalidSceneNumber()
        {
            DialogTextInvalidSceneNumber = GetLocalizedDefaultText("Default_DialogTextInvalidSceneNumber");
        }

        /// <summary>
        /// Two restart prompts with separate keys follow, one for the touch panel and one for the
        /// application. Resetting one leaves the other as it was.
        /// </summary>
        private void ResetDialogTextTouchPanelRestart()
        {
            DialogTextTouchPanelRestart = GetLocalizedDefaultText("Default_DialogTextTouchPanelRestart");
        }

        private void ResetDialogTextApplicationRestart()
        {
            DialogTextApplicationRestart = GetLocalizedDefaultText("Default_DialogTextApplicationRestart");
        }

        private void ResetDialogTextConfigurationNotWritten()
        {
            DialogTextConfigurationNotWritten = GetLocalizedDefaultText("Default_DialogTextConfigurationNotWritten");
        }

        private void ResetDialogTextSlideshowNotRead()
        {
            DialogTextSlideshowNotRead = GetLocalizedDefaultText("Default_DialogTextSlideshowNotRead");
        }

        private void ResetDialogTextSlideshowNotWritten()
        {
            DialogTextSlideshowNotWritten = GetLocalizedDefaultText("Default_DialogTextSlideshowNotWritten");
        }

        private void ResetDialogTextScriptFileNotExecuted()
        {
            DialogTextScriptFileNotExecuted = GetLocalizedDefaultText("Default_DialogTextScriptFileNotExecuted");
        }

        /// <summary>
        /// Browser-link texts follow: invalid URL, edit link and change link for all languages.
        /// They are localized like the captions, not set from a literal.
        /// </summary>
        private void ResetTextInvalidUrl()
        {
            TextInvalidUrl = GetLocalizedDefaultText("Default_TextInvalidUrl");
        }

        private void ResetTextEditBrowserLink()
        {
            TextEditBrowserLink = GetLocalizedDefaultText("Default_TextEditBrowserLink");
        }

        private void ResetTextChangeBrowserLinkForAllLanguages()
        {
            TextChangeBrowserLinkForAllLanguages = GetLocalizedDefaultText("Default_TextChangeBrowserLinkForAllLanguages");
        }

        /// <summary>
        /// Message about copying application firmware. The two captions after it, for the
        /// restart-application and reboot-device buttons, have their own keys.
        /// </summary>
        private void ResetTextCopyApplicationFirmware()
        {
            TextCopyApplicationFirmware = GetLocalizedDefaultText("Default_TextCopyApplicationFirmware");
        }

        private void ResetCaptionButtonRestartApplication()
        {
            CaptionButtonRestartApplication = GetLocalizedDefaultText("Default_CaptionButtonRestartApplication");
        }

        private void ResetCaptionButtonRebootDevice()
        {
            CaptionButtonRebootDevice = GetLocalizedDefaultText("Default_CaptionButtonRebootDevice");
        }
		
        /// <summary>
        /// Unlike the text resets, this does no lookup: it replaces Language with a new LanguageRef
        /// built from 0. Each call creates a new object, so no other member ends up holding the
        /// same instance.
        /// </summary>
        private void ResetLanguage()
        {
            Language = new LanguageRef(0);
        }

        /// <summary>
        /// The eight password-user members are each reset to their own new UserRef(0). Because a
        /// fresh instance is made per member and per call, changing one reference object cannot
        /// change another through a shared instance.
        /// </summary>
        private void ResetPasswordUserSystemAll()
        {
            PasswordUserSystemAll = new UserRef(0);
        }

        private void ResetPasswordUserCommissioning()
        {
            PasswordUserCommissioning = new UserRef(0);
        }

        private void ResetPasswordUserDisplay()
        {
            PasswordUserDisplay = new UserRef(0);
        }

        private void ResetPasswordUserCalibration()
        {
            PasswordUserCalibration = new UserRef(0);
        }

        private void ResetPasswordUserSignalling()
        {
            PasswordUserSignalling = new UserRef(0);
        }

        private void ResetPasswordUserTimeDate()
        {
            PasswordUserTimeDate = new UserRef(0);
        }

        private void ResetPasswordUserDataExchange()
        {
            PasswordUserDataExchange = new UserRef(0);
        }

        private void ResetPasswordUserScriptFile()
        {
            PasswordUserScriptFile = new UserRef(0);
        }

        /// <summary>
        /// GetDefaultText gets the default value itself, "8080", rather than a Default_ key.
        /// Changing this default therefore means editing this literal, not a key.
        /// </summary>
        private void ResetProxyPort()
        {
            ProxyPort = GetDefaultText("8080");
        }

        private void ResetNetworkStreamURL()
        {
            NetworkStreamURL = GetDefaultText("http://");
        }
		
        private void ResetCaptionNetworkStreamButton1()
        {
            CaptionNetworkStreamButton1 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton1");
        }

        /// <summary>
        /// URL for stream button 1; it takes the same literal as NetworkStreamURL above, but is a
        /// separate member.
        /// </summary>
        private void ResetURLNetworkStreamButton1()
        {
            URLNetworkStreamButton1 = GetDefaultText("http://");
        }
		
        /// <summary>
        /// Button 2 pair; its caption key ends in 2, which keeps the three button captions
        /// distinct.
        /// </summary>
        private void ResetCaptionNetworkStreamButton2()
        {
            CaptionNetworkStreamButton2 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton2");
        }

        private void ResetURLNetworkStreamButton2()
        {
            URLNetworkStreamButton2 = GetDefaultText("http://");
        }
		
        /// <summary>
        /// Button 3 pair, last of the three. The communication-object override after it does not
        /// use any of these texts.
        /// </summary>
        private void ResetCaptionNetworkStreamButton3()
        {
            CaptionNetworkStreamButton3 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton3");
        }

        private void ResetURLNetworkStreamButton3()
        {
            URLNetworkStreamButton3 = GetDefaultText("http://");
        }

        //----- Overrides -----

        protected override void CreateExternalCommunicationObjects( )
        {
            //
            // This method's only purpose is to assign m_aclExternalCommunicationObjects
            //

            m_aclExternalCommunicationObjects = new CommunicationObject[9] {
                new CommunicationObject(this, "Time", false, (short) 10, (short) 1, KNXTimeMaster ? "T" : "W" ),
                new CommunicationObject(this, "Date", false, (short) 11, (short) 1, KNXTimeMaster ? "T" : "W" ),
                new CommunicationObject(this, "DisplayStandByMode", false, (short) 1, (short) 2, "W" ),
                new CommunicationObject(this, "NightReduction", false, (short) 1, (short) 2, "W" ),
            	   new CommunicationObject(this, "SendActivation", false, (short) 1, (short) 1, "T" ),
            	   new CommunicationObject(this, "Presence", false, (short) 1, (short) 2, "W" ),
				new CommunicationObject(this, "Language", false, (short) 5, (short) 10, "W" ),
				new CommunicationObject(this, "NetworkStream", false, (short) 1, (short) 2, "W" ),
                new CommunicationObject(this, "DoorOpener", false, (short) 1, (short) 2, "T" ) }; 
        }
    }
}
