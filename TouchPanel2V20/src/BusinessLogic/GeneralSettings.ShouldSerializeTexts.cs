/*
 * Decides, property by property, whether a GeneralSettings value is written out and what value it
 * goes back to on reset. Almost every text property hands its m_cl backing field and a key formed
 * as Default_ plus the property name to ImplementShouldSerializeText, so the actual comparison
 * lives in that one shared helper. Language and the eight password properties are written only
 * when their ToUInt16 value is nonzero, and ProxyPort only when its text differs from "8080". The
 * Reset methods assign defaults: a fixed page reference, literal FTP values through
 * GetDefaultText, and captions through GetLocalizedDefaultText. None of these private methods is
 * called within this file; each is tied to its property only by its name suffix, as the
 * ShouldSerialize/Reset naming convention of System.ComponentModel expects.
 */
using Ixlavik.Eib;
using Ixlavik.Eib.Serialization;
using Ixlavik.TouchPanel2V20;
using EIBA.EIBDOM;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	partial class GeneralSettings
	{
		/// <summary>
		/// The pattern for every text wrapper is that the field is m_cl plus the property name and
		/// the key is Default_ plus the property name. When adding a text, keep the method name,
		/// field and key in step. The key is a plain string, so a mismatch still compiles and only
		/// shows up at run time.
		/// </summary>
		private bool ShouldSerializeTextDisplayOff()
		{
			// The result comes entirely from ImplementShouldSerializeText, which gets the current
			// field and the key of its default. A change to when texts are written belongs in that
			// helper, not in each wrapper.
			return ImplementShouldSerializeText(m_clTextDisplayOff, "Default_TextDisplayOff");
		}

		/// <summary>
		/// Same delegation as above with a different field and key, so each wrapper can be checked
		/// just by comparing its three names.
		/// </summary>
		private bool ShouldSerializeTextFixedImage()
		{
			return ImplementShouldSerializeText(m_clTextFixedImage, "Default_TextFixedImage");
		}

		/// <summary>
		/// The DiaShow text is judged on its own field, independent of the FixedImage text just
		/// above, even though both share the helper.
		/// </summary>
		private bool ShouldSerializeTextDiaShow()
		{
			return ImplementShouldSerializeText(m_clTextDiaShow, "Default_TextDiaShow");
		}

		/// <summary>
		/// The StandByOff text has its own field and key, separate from the standby button caption
		/// further down.
		/// </summary>
		private bool ShouldSerializeTextStandByOff()
		{
			return ImplementShouldSerializeText(m_clTextStandByOff, "Default_TextStandByOff");
		}

		/// <summary>
		/// This one uses the Caption prefix instead of Text, yet its field and key still follow the
		/// property name exactly, which is what keeps it consistent with the rest.
		/// </summary>
		private bool ShouldSerializeCaptionStandByTimeout()
		{
			return ImplementShouldSerializeText(m_clCaptionStandByTimeout, "Default_CaptionStandByTimeout");
		}

		/// <summary>
		/// TextMinute and TextMinutes below are separate properties with separate keys, so the
		/// singular and plural forms each keep their own default and are judged on their own.
		/// </summary>
		private bool ShouldSerializeTextMinute()
		{
			return ImplementShouldSerializeText(m_clTextMinute, "Default_TextMinute");
		}

		/// <summary>
		/// Plural counterpart of TextMinute; changing one of the two never affects whether the
		/// other is written.
		/// </summary>
		private bool ShouldSerializeTextMinutes()
		{
			return ImplementShouldSerializeText(m_clTextMinutes, "Default_TextMinutes");
		}

		/// <summary>
		/// Signalization and feedback-tone captions are two distinct properties; each wrapper
		/// passes only its own field and key.
		/// </summary>
		private bool ShouldSerializeCaptionSignalizationButton()
		{
			return ImplementShouldSerializeText(m_clCaptionSignalizationButton, "Default_CaptionSignalizationButton");
		}

		private bool ShouldSerializeCaptionFeedbackToneButton()
		{
			return ImplementShouldSerializeText(m_clCaptionFeedbackToneButton, "Default_CaptionFeedbackToneButton");
		}

		/// <summary>
		/// CaptionVolumeField and CaptionVolumeAlarmField below are judged separately, so an edited
		/// alarm caption is written even when the plain volume caption is left alone.
		/// </summary>
		private bool ShouldSerializeCaptionVolumeField()
		{
			return ImplementShouldSerializeText(m_clCaptionVolumeField, "Default_CaptionVolumeField");
		}

		private bool ShouldSerializeCaptionVolumeAlarmField()
		{
			return ImplementShouldSerializeText(m_clCaptionVolumeAlarmField, "Default_CaptionVolumeAlarmField");
		}

		/// <summary>
		/// The date/time group starts here; each caption in it is judged only against its own
		/// Default_ key.
		/// </summary>
		private bool ShouldSerializeCaptionDateTimeButton()
		{
			return ImplementShouldSerializeText(m_clCaptionDateTimeButton, "Default_CaptionDateTimeButton");
		}

		private bool ShouldSerializeCaptionTimeField()
		{
			return ImplementShouldSerializeText(m_clCaptionTimeField, "Default_CaptionTimeField");
		}

		private bool ShouldSerializeCaptionDateField()
		{
			return ImplementShouldSerializeText(m_clCaptionDateField, "Default_CaptionDateField");
		}

		/// <summary>
		/// Time zone and summer/winter time captions follow the same field and key rule with no
		/// extra conditions.
		/// </summary>
		private bool ShouldSerializeCaptionTimeZone()
		{
			return ImplementShouldSerializeText(m_clCaptionTimeZone, "Default_CaptionTimeZone");
		}

		private bool ShouldSerializeCaptionSummerWinterTime()
		{
			return ImplementShouldSerializeText(m_clCaptionSummerWinterTime, "Default_CaptionSummerWinterTime");
		}

		private bool ShouldSerializeCaptionTimeSynchronisation()
		{
			return ImplementShouldSerializeText(m_clCaptionTimeSynchronisation, "Default_CaptionTimeSynchronisation");
		}

		/// <summary>
		/// The apply button caption has a single property and a single key, independent of the
		/// similarly named OK and Save captions further down.
		/// </summary>
		private bool ShouldSerializeCaptionApplyButton()
		{
			return ImplementShouldSerializeText(m_clCaptionApplyButton, "Default_CaptionApplyButton");
		}

		private bool ShouldSerializeTextTimeZoneSelected()
		{
			return ImplementShouldSerializeText(m_clTextTimeZoneSelected, "Default_TextTimeZoneSelected");
		}

		/// <summary>
		/// Status texts such as the reboot and invalid-date messages are handled exactly like
		/// captions; the Text prefix changes nothing in the logic.
		/// </summary>
		private bool ShouldSerializeTextRebootRequired()
		{
			return ImplementShouldSerializeText(m_clTextRebootRequired, "Default_TextRebootRequired");
		}

		private bool ShouldSerializeTextInvalidDate()
		{
			return ImplementShouldSerializeText(m_clTextInvalidDate, "Default_TextInvalidDate");
		}

		/// <summary>
		/// The network captions (button, IP address, subnet mask, gateway, MAC address) each
		/// delegate with their own field and key.
		/// </summary>
		private bool ShouldSerializeCaptionNetworkButton()
		{
			return ImplementShouldSerializeText(m_clCaptionNetworkButton, "Default_CaptionNetworkButton");
		}

		private bool ShouldSerializeCaptionIpAddress()
		{
			return ImplementShouldSerializeText(m_clCaptionIpAddress, "Default_CaptionIpAddress");
		}

		private bool ShouldSerializeCaptionSubnetMask()
		{
			return ImplementShouldSerializeText(m_clCaptionSubnetMask, "Default_CaptionSubnetMask");
		}

		private bool ShouldSerializeCaptionStandardGateway()
		{
			return ImplementShouldSerializeText(m_clCaptionStandardGateway, "Default_CaptionStandardGateway");
		}

		/// <summary>
		/// The MAC address caption is the last of the network group.
		/// </summary>
		private bool ShouldSerializeCaptionMacAddress()
		{
			return ImplementShouldSerializeText(m_clCaptionMacAddress, "Default_CaptionMacAddress");
		}

		/// <summary>
		/// The standby, cleaning, service, password and system info button captions repeat the same
		/// one-line delegation.
		/// </summary>
		private bool ShouldSerializeCaptionStandByButton()
		{
			return ImplementShouldSerializeText(m_clCaptionStandByButton, "Default_CaptionStandByButton");
		}

		private bool ShouldSerializeCaptionCleaningButton()
		{
			return ImplementShouldSerializeText(m_clCaptionCleaningButton, "Default_CaptionCleaningButton");
		}

		private bool ShouldSerializeCaptionServiceButton()
		{
			return ImplementShouldSerializeText(m_clCaptionServiceButton, "Default_CaptionServiceButton");
		}

		private bool ShouldSerializeCaptionPasswordButton()
		{
			return ImplementShouldSerializeText(m_clCaptionPasswordButton, "Default_CaptionPasswordButton");
		}

		private bool ShouldSerializeCaptionSystemInfoButton()
		{
			return ImplementShouldSerializeText(m_clCaptionSystemInfoButton, "Default_CaptionSystemInfoButton");
		}

		/// <summary>
		/// The dialog button captions (Close, OK, Cancel, Yes, No, Save) are six independent
		/// properties, so editing one marks only that one for writing.
		/// </summary>
		private bool ShouldSerializeCaptionCloseButton()
		{
			return ImplementShouldSerializeText(m_clCaptionCloseButton, "Default_CaptionCloseButton");
		}

		private bool ShouldSerializeCaptionOKButton()
		{
			return ImplementShouldSerializeText(m_clCaptionOKButton, "Default_CaptionOKButton");
		}

		private bool ShouldSerializeCaptionCancelButton()
		{
			return ImplementShouldSerializeText(m_clCaptionCancelButton, "Default_CaptionCancelButton");
		}

		private bool ShouldSerializeCaptionYesButton()
		{
			return ImplementShouldSerializeText(m_clCaptionYesButton, "Default_CaptionYesButton");
		}

		/// <summary>
		/// The No caption is the counterpart of Yes above, with its own field and key.
		/// </summary>
		private bool ShouldSerializeCaptionNoButton()
		{
			return ImplementShouldSerializeText(m_clCaptionNoButton, "Default_CaptionNoButton");
		}

		private bool ShouldSerializeCaptionSaveButton()
		{
			return ImplementShouldSerializeText(m_clCaptionSaveButton, "Default_CaptionSaveButton");
		}

		/// <summary>
		/// The password prompt caption is a text property and has nothing to do with the numeric
		/// password properties checked by ToUInt16 below.
		/// </summary>
		private bool ShouldSerializeCaptionEnterPassword()
		{
			return ImplementShouldSerializeText(m_clCaptionEnterPassword, "Default_CaptionEnterPassword");
		}

		private bool ShouldSerializeCaptionReadingSystemInformation()
		{
			return ImplementShouldSerializeText(m_clCaptionReadingSystemInformation, "Default_CaptionReadingSystemInformation");
		}

		private bool ShouldSerializeCaptionWritingSystemInformation()
		{
			return ImplementShouldSerializeText(m_clCaptionWritingSystemInformation, "Default_CaptionWritingSystemInformation");
		}

		/// <summary>
		/// TextLanguageChanged and TextLanguageNotChanged are separate messages with separate keys.
		/// </summary>
		private bool ShouldSerializeTextLanguageChanged()
		{
			return ImplementShouldSerializeText(m_clTextLanguageChanged, "Default_TextLanguageChanged");
		}

		private bool ShouldSerializeTextLanguageNotChanged()
		{
			return ImplementShouldSerializeText(m_clTextLanguageNotChanged, "Default_TextLanguageNotChanged");
		}

		private bool ShouldSerializeTextInvalidPassword()
		{
			return ImplementShouldSerializeText(m_clTextInvalidPassword, "Default_TextInvalidPassword");
		}

		/// <summary>
		/// The BCU reset and bus power fail texts use the same helper as every other message here.
		/// </summary>
		private bool ShouldSerializeTextBcuReset()
		{
			return ImplementShouldSerializeText(m_clTextBcuReset, "Default_TextBcuReset");
		}

		private bool ShouldSerializeTextBusPowerFail()
		{
			return ImplementShouldSerializeText(m_clTextBusPowerFail, "Default_TextBusPowerFail");
		}

		private bool ShouldSerializeTextCleanDisplay()
		{
			return ImplementShouldSerializeText(m_clTextCleanDisplay, "Default_TextCleanDisplay");
		}

		private bool ShouldSerializeTextCalibrationDone()
		{
			return ImplementShouldSerializeText(m_clTextCalibrationDone, "Default_TextCalibrationDone");
		}

		private bool ShouldSerializeTextWarningScriptExecute()
		{
			return ImplementShouldSerializeText(m_clTextWarningScriptExecute, "Default_TextWarningScriptExecute");
		}

		/// <summary>
		/// The ColumnTitle prefix marks another naming family; its fields and keys still mirror the
		/// property name, so the helper call has the same shape.
		/// </summary>
		private bool ShouldSerializeColumnTitleAlarm()
		{
			return ImplementShouldSerializeText(m_clColumnTitleAlarm, "Default_ColumnTitleAlarm");
		}

		private bool ShouldSerializeColumnTitleStatus()
		{
			return ImplementShouldSerializeText(m_clColumnTitleStatus, "Default_ColumnTitleStatus");
		}

		private bool ShouldSerializeColumnTitleTime()
		{
			return ImplementShouldSerializeText(m_clColumnTitleTime, "Default_ColumnTitleTime");
		}

		/// <summary>
		/// The three status captions (confirmation, appear, disappear) are judged one by one
		/// against their own keys.
		/// </summary>
		private bool ShouldSerializeCaptionStatusConfirmation()
		{
			return ImplementShouldSerializeText(m_clCaptionStatusConfirmation, "Default_CaptionStatusConfirmation");
		}

		private bool ShouldSerializeCaptionStatusAppear()
		{
			return ImplementShouldSerializeText(m_clCaptionStatusAppear, "Default_CaptionStatusAppear");
		}

		private bool ShouldSerializeCaptionStatusDisAppear()
		{
			return ImplementShouldSerializeText(m_clCaptionStatusDisAppear, "Default_CaptionStatusDisAppear");
		}

		private bool ShouldSerializeCaptionConfirmationButton()
		{
			return ImplementShouldSerializeText(m_clCaptionConfirmationButton, "Default_CaptionConfirmationButton");
		}

		private bool ShouldSerializeCaptionDeleteButton()
		{
			return ImplementShouldSerializeText(m_clCaptionDeleteButton, "Default_CaptionDeleteButton");
		}

		private bool ShouldSerializeCaptionDeleteAllButton()
		{
			return ImplementShouldSerializeText(m_clCaptionDeleteAllButton, "Default_CaptionDeleteAllButton");
		}

		/// <summary>
		/// The memory table column titles (memory type, size, free) and the file, module, version
		/// and date titles are each separate properties with separate defaults.
		/// </summary>
		private bool ShouldSerializeColumnTitleMemoryType()
		{
			return ImplementShouldSerializeText(m_clColumnTitleMemoryType, "Default_ColumnTitleMemoryType");
		}

		private bool ShouldSerializeColumnTitleSize()
		{
			return ImplementShouldSerializeText(m_clColumnTitleSize, "Default_ColumnTitleSize");
		}

		private bool ShouldSerializeColumnTitleFree()
		{
			return ImplementShouldSerializeText(m_clColumnTitleFree, "Default_ColumnTitleFree");
		}

		private bool ShouldSerializeColumnTitleFile()
		{
			return ImplementShouldSerializeText(m_clColumnTitleFile, "Default_ColumnTitleFile");
		}

		private bool ShouldSerializeColumnTitleModule()
		{
			return ImplementShouldSerializeText(m_clColumnTitleModule, "Default_ColumnTitleModule");
		}

		private bool ShouldSerializeColumnTitleVersion()
		{
			return ImplementShouldSerializeText(m_clColumnTitleVersion, "Default_ColumnTitleVersion");
		}

		private bool ShouldSerializeColumnTitleDate()
		{
			return ImplementShouldSerializeText(m_clColumnTitleDate, "Default_ColumnTitleDate");
		}

		/// <summary>
		/// The hard disk and flash card texts have one field and one key each.
		/// </summary>
		private bool ShouldSerializeTextHarddisk()
		{
			return ImplementShouldSerializeText(m_clTextHarddisk, "Default_TextHarddisk");
		}

		private bool ShouldSerializeTextFlashcard()
		{
			return ImplementShouldSerializeText(m_clTextFlashcard, "Default_TextFlashcard");
		}

		/// <summary>
		/// There are seven weekday button captions, Monday through Sunday, each with its own field
		/// and key. A single day's caption can therefore be written while the other six are left
		/// out.
		/// </summary>
		private bool ShouldSerializeCaptionMondayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionMondayButton, "Default_CaptionMondayButton");
		}

		private bool ShouldSerializeCaptionTuesdayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionTuesdayButton, "Default_CaptionTuesdayButton");
		}

		private bool ShouldSerializeCaptionWednesdayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionWednesdayButton, "Default_CaptionWednesdayButton");
		}

		private bool ShouldSerializeCaptionThursdayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionThursdayButton, "Default_CaptionThursdayButton");
		}

		private bool ShouldSerializeCaptionFridayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionFridayButton, "Default_CaptionFridayButton");
		}

		private bool ShouldSerializeCaptionSaturdayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionSaturdayButton, "Default_CaptionSaturdayButton");
		}

		private bool ShouldSerializeCaptionSundayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionSundayButton, "Default_CaptionSundayButton");
		}

		/// <summary>
		/// Each title caption (channel, switch time number, switch time, switch value, value, scene
		/// number, thermostat mode) is a distinct property with a matching key.
		/// </summary>
		private bool ShouldSerializeCaptionTitleChannel()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleChannel, "Default_CaptionTitleChannel");
		}

		private bool ShouldSerializeCaptionTitleSwitchTimeNumber()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleSwitchTimeNumber, "Default_CaptionTitleSwitchTimeNumber");
		}

		private bool ShouldSerializeCaptionTitleSwitchTime()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleSwitchTime, "Default_CaptionTitleSwitchTime");
		}

		private bool ShouldSerializeCaptionTitleSwitchValue()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleSwitchValue, "Default_CaptionTitleSwitchValue");
		}

		private bool ShouldSerializeCaptionTitleValue()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleValue, "Default_CaptionTitleValue");
		}

		private bool ShouldSerializeCaptionTitleSceneNumber()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleSceneNumber, "Default_CaptionTitleSceneNumber");
		}

		private bool ShouldSerializeCaptionTitleThermostatMode()
		{
			return ImplementShouldSerializeText(m_clCaptionTitleThermostatMode, "Default_CaptionTitleThermostatMode");
		}

		/// <summary>
		/// CaptionValueOffUp and CaptionValueOnDown are stored as two properties, so each half of
		/// the pair is compared to its own default.
		/// </summary>
		private bool ShouldSerializeCaptionValueOffUp()
		{
			return ImplementShouldSerializeText(m_clCaptionValueOffUp, "Default_CaptionValueOffUp");
		}

		private bool ShouldSerializeCaptionValueOnDown()
		{
			return ImplementShouldSerializeText(m_clCaptionValueOnDown, "Default_CaptionValueOnDown");
		}

		private bool ShouldSerializeCaptionValueAbsent()
		{
			return ImplementShouldSerializeText(m_clCaptionValueAbsent, "Default_CaptionValueAbsent");
		}

		private bool ShouldSerializeCaptionValuePresent()
		{
			return ImplementShouldSerializeText(m_clCaptionValuePresent, "Default_CaptionValuePresent");
		}

		private bool ShouldSerializeCaptionValueNight()
		{
			return ImplementShouldSerializeText(m_clCaptionValueNight, "Default_CaptionValueNight");
		}

		/// <summary>
		/// CaptionValueFreezeHeatProtection here and CaptionFrostHeatProtection further down are
		/// different properties with different keys. Changing one does not change the other or
		/// whether the other is written.
		/// </summary>
		private bool ShouldSerializeCaptionValueFreezeHeatProtection()
		{
			return ImplementShouldSerializeText(m_clCaptionValueFreezeHeatProtection, "Default_CaptionValueFreezeHeatProtection");
		}

		private bool ShouldSerializeCaptionValueOff()
		{
			return ImplementShouldSerializeText(m_clCaptionValueOff, "Default_CaptionValueOff");
		}

		/// <summary>
		/// The switching captions (channel, time, weekdays, value) form their own set, separate
		/// from the CaptionTitle set above.
		/// </summary>
		private bool ShouldSerializeCaptionSwitchingChannel()
		{
			return ImplementShouldSerializeText(m_clCaptionSwitchingChannel, "Default_CaptionSwitchingChannel");
		}

		private bool ShouldSerializeCaptionSwitchingTime()
		{
			return ImplementShouldSerializeText(m_clCaptionSwitchingTime, "Default_CaptionSwitchingTime");
		}

		private bool ShouldSerializeCaptionWeekdays()
		{
			return ImplementShouldSerializeText(m_clCaptionWeekdays, "Default_CaptionWeekdays");
		}

		private bool ShouldSerializeCaptionSwitchingValue()
		{
			return ImplementShouldSerializeText(m_clCaptionSwitchingValue, "Default_CaptionSwitchingValue");
		}

		/// <summary>
		/// CaptionSceneNr is a distinct property from CaptionTitleSceneNumber, with its own field
		/// and key.
		/// </summary>
		private bool ShouldSerializeCaptionSceneNr()
		{
			return ImplementShouldSerializeText(m_clCaptionSceneNr, "Default_CaptionSceneNr");
		}

		private bool ShouldSerializeCaptionTimeSwitchLocked()
		{
			return ImplementShouldSerializeText(m_clCaptionTimeSwitchLocked, "Default_CaptionTimeSwitchLocked");
		}

		/// <summary>
		/// The save-changed-values text follows the same helper rule.
		/// </summary>
		private bool ShouldSerializeTextSaveChangedValues()
		{
			return ImplementShouldSerializeText(m_clTextSaveChangedValues, "Default_TextSaveChangedValues");
		}

		private bool ShouldSerializeCaptionIntervalEndBehavior()
		{
			return ImplementShouldSerializeText(m_clCaptionIntervalEndBehavior, "Default_CaptionIntervalEndBehavior");
		}

		/// <summary>
		/// The recording mode captions (stop recording, continuous mode, operating mode) each
		/// delegate with their own key.
		/// </summary>
		private bool ShouldSerializeCaptionStopRecording()
		{
			return ImplementShouldSerializeText(m_clCaptionStopRecording, "Default_CaptionStopRecording");
		}

		private bool ShouldSerializeCaptionContinuousMode()
		{
			return ImplementShouldSerializeText(m_clCaptionContinuousMode, "Default_CaptionContinuousMode");
		}

		private bool ShouldSerializeCaptionOperatingMode()
		{
			return ImplementShouldSerializeText(m_clCaptionOperatingMode, "Default_CaptionOperatingMode");
		}

		/// <summary>
		/// The play, record and stop button captions are three independent properties, judged with
		/// no extra logic.
		/// </summary>
		private bool ShouldSerializeCaptionPlayButton()
		{
			return ImplementShouldSerializeText(m_clCaptionPlayButton, "Default_CaptionPlayButton");
		}

		private bool ShouldSerializeCaptionRecordButton()
		{
			return ImplementShouldSerializeText(m_clCaptionRecordButton, "Default_CaptionRecordButton");
		}

		private bool ShouldSerializeCaptionStopButton()
		{
			return ImplementShouldSerializeText(m_clCaptionStopButton, "Default_CaptionStopButton");
		}

		private bool ShouldSerializeCaptionDeleteRecords()
		{
			return ImplementShouldSerializeText(m_clCaptionDeleteRecords, "Default_CaptionDeleteRecords");
		}

		/// <summary>
		/// The record history captions and the number-of-records caption are checked one by one.
		/// </summary>
		private bool ShouldSerializeCaptionRecordHistory()
		{
			return ImplementShouldSerializeText(m_clCaptionRecordHistory, "Default_CaptionRecordHistory");
		}

		private bool ShouldSerializeCaptionHistoryStart()
		{
			return ImplementShouldSerializeText(m_clCaptionHistoryStart, "Default_CaptionHistoryStart");
		}

		private bool ShouldSerializeCaptionHistoryStop()
		{
			return ImplementShouldSerializeText(m_clCaptionHistoryStop, "Default_CaptionHistoryStop");
		}

		private bool ShouldSerializeCaptionNumberOfRecords()
		{
			return ImplementShouldSerializeText(m_clCaptionNumberOfRecords, "Default_CaptionNumberOfRecords");
		}

		private bool ShouldSerializeTextDataNotUpToDate()
		{
			return ImplementShouldSerializeText(m_clTextDataNotUpToDate, "Default_TextDataNotUpToDate");
		}

		/// <summary>
		/// The four mode captions (comfort, standby, night, comfort extension) each keep their own
		/// default key.
		/// </summary>
		private bool ShouldSerializeCaptionModeComfort()
		{
			return ImplementShouldSerializeText(m_clCaptionModeComfort, "Default_CaptionModeComfort");
		}

		private bool ShouldSerializeCaptionModeStandBy()
		{
			return ImplementShouldSerializeText(m_clCaptionModeStandBy, "Default_CaptionModeStandBy");
		}

		private bool ShouldSerializeCaptionModeNight()
		{
			return ImplementShouldSerializeText(m_clCaptionModeNight, "Default_CaptionModeNight");
		}

		private bool ShouldSerializeCaptionModeComfortExtension()
		{
			return ImplementShouldSerializeText(m_clCaptionModeComfortExtension, "Default_CaptionModeComfortExtension");
		}

		/// <summary>
		/// The room temperature and state captions use the same one-line delegation.
		/// </summary>
		private bool ShouldSerializeCaptionRoomTemperature()
		{
			return ImplementShouldSerializeText(m_clCaptionRoomTemperature, "Default_CaptionRoomTemperature");
		}

		private bool ShouldSerializeCaptionState()
		{
			return ImplementShouldSerializeText(m_clCaptionState, "Default_CaptionState");
		}

		private bool ShouldSerializeCaptionFrostHeatProtection()
		{
			return ImplementShouldSerializeText(m_clCaptionFrostHeatProtection, "Default_CaptionFrostHeatProtection");
		}

		/// <summary>
		/// The four scene messages (stored, storing, deleted, canceled) are separate texts, so each
		/// can be written or omitted on its own.
		/// </summary>
		private bool ShouldSerializeTextSceneStored()
		{
			return ImplementShouldSerializeText(m_clTextSceneStored, "Default_TextSceneStored");
		}

		private bool ShouldSerializeTextSceneStoring()
		{
			return ImplementShouldSerializeText(m_clTextSceneStoring, "Default_TextSceneStoring");
		}

		private bool ShouldSerializeTextSceneDeleted()
		{
			return ImplementShouldSerializeText(m_clTextSceneDeleted, "Default_TextSceneDeleted");
		}

		private bool ShouldSerializeTextSceneCanceled()
		{
			return ImplementShouldSerializeText(m_clTextSceneCanceled, "Default_TextSceneCanceled");
		}

		private bool ShouldSerializeTextReadValues()
		{
			return ImplementShouldSerializeText(m_clTextReadValues, "Default_TextReadValues");
		}

		/// <summary>
		/// The programming mode texts for activation and leaving are judged separately.
		/// </summary>
		private bool ShouldSerializeTextProgrammingModeActivated()
		{
			return ImplementShouldSerializeText(m_clTextProgrammingModeActivated, "Default_TextProgrammingModeActivated");
		}

		private bool ShouldSerializeTextProgrammingModeLeft()
		{
			return ImplementShouldSerializeText(m_clTextProgrammingModeLeft, "Default_TextProgrammingModeLeft");
		}

		/// <summary>
		/// The version captions (buttons, configuration, application, firmware) each pass their own
		/// field and key.
		/// </summary>
		private bool ShouldSerializeCaptionButtonVersions()
		{
			return ImplementShouldSerializeText(m_clCaptionButtonVersions, "Default_CaptionButtonVersions");
		}

		private bool ShouldSerializeCaptionConfigurationVersion()
		{
			return ImplementShouldSerializeText(m_clCaptionConfigurationVersion, "Default_CaptionConfigurationVersion");
		}

		private bool ShouldSerializeCaptionApplicationVersion()
		{
			return ImplementShouldSerializeText(m_clCaptionApplicationVersion, "Default_CaptionApplicationVersion");
		}

		private bool ShouldSerializeCaptionFirmwareBauVersion()
		{
			return ImplementShouldSerializeText(m_clCaptionFirmwareBauVersion, "Default_CaptionFirmwareBauVersion");
		}

		/// <summary>
		/// The DialogText family starts here; field and key copy the property name letter for
		/// letter, which the helper call relies on to pick the matching default.
		/// </summary>
		private bool ShouldSerializeDialogTextConfiguationNotRead()
		{
			return ImplementShouldSerializeText(m_clDialogTextConfiguationNotRead, "Default_DialogTextConfiguationNotRead");
		}

		private bool ShouldSerializeDialogTextConfigurationRead()
		{
			return ImplementShouldSerializeText(m_clDialogTextConfigurationRead, "Default_DialogTextConfigurationRead");
		}

		private bool ShouldSerializeDialogTextInvalidTime()
		{
			return ImplementShouldSerializeText(m_clDialogTextInvalidTime, "Default_DialogTextInvalidTime");
		}

		private bool ShouldSerializeDialogTextInvalidValue()
		{
			return ImplementShouldSerializeText(m_clDialogTextInvalidValue, "Default_DialogTextInvalidValue");
		}

		private bool ShouldSerializeDialogTextInvalidSceneNumber()
		{
			return ImplementShouldSerializeText(m_clDialogTextInvalidSceneNumber, "Default_DialogTextInvalidSceneNumber");
		}

		/// <summary>
		/// The restart dialogs for the touch panel and the application are distinct texts with
		/// distinct keys.
		/// </summary>
		private bool ShouldSerializeDialogTextTouchPanelRestart()
		{
			return ImplementShouldSerializeText(m_clDialogTextTouchPanelRestart, "Default_DialogTextTouchPanelRestart");
		}

		private bool ShouldSerializeDialogTextApplicationRestart()
		{
			return ImplementShouldSerializeText(m_clDialogTextApplicationRestart, "Default_DialogTextApplicationRestart");
		}

		private bool ShouldSerializeDialogTextConfigurationNotWritten()
		{
			return ImplementShouldSerializeText(m_clDialogTextConfigurationNotWritten, "Default_DialogTextConfigurationNotWritten");
		}

		private bool ShouldSerializeDialogTextSlideshowNotRead()
		{
			return ImplementShouldSerializeText(m_clDialogTextSlideshowNotRead, "Default_DialogTextSlideshowNotRead");
		}

		private bool ShouldSerializeDialogTextSlideshowNotWritten()
		{
			return ImplementShouldSerializeText(m_clDialogTextSlideshowNotWritten, "Default_DialogTextSlideshowNotWritten");
		}

		private bool ShouldSerializeDialogTextScriptFileNotExecuted()
		{
			return ImplementShouldSerializeText(m_clDialogTextScriptFileNotExecuted, "Default_DialogTextScriptFileNotExecuted");
		}

        /// <summary>
        /// The browser link texts below still delegate to the same helper even though the
        /// indentation changes.
        /// </summary>
        private bool ShouldSerializeTextInvalidUrl()
		{
			return ImplementShouldSerializeText(m_clTextInvalidUrl, "Default_TextInvalidUrl");
		}

        private bool ShouldSerializeTextEditBrowserLink()
		{
			return ImplementShouldSerializeText(m_clTextEditBrowserLink, "Default_TextEditBrowserLink");
		}

        /// <summary>
        /// This is the last text in this group before the non-text rules for Language, the
        /// passwords and ProxyPort.
        /// </summary>
        private bool ShouldSerializeTextChangeBrowserLinkForAllLanguages()
		{
			return ImplementShouldSerializeText(m_clTextChangeBrowserLinkForAllLanguages, "Default_TextChangeBrowserLinkForAllLanguages");
        }

        /// <summary>
        /// No default key is looked up here: Language is written only when its ToUInt16 value is
        /// nonzero. A value that converts to 0 is left out and one that converts to 3 is written,
        /// so zero alone counts as the value not worth storing.
        /// </summary>
        private bool ShouldSerializeLanguage()
        {
            return (Language.ToUInt16() != 0);
        }

        /// <summary>
        /// The password properties follow the same rule as Language and are written only when
        /// ToUInt16 gives a nonzero value. For example, 0 is omitted and 1234 is written.
        /// </summary>
        private bool ShouldSerializePasswordUserSystemAll()
        {
            return (PasswordUserSystemAll.ToUInt16() != 0);
        }

        /// <summary>
        /// This is the same nonzero check applied to the commissioning password.
        /// </summary>
        private bool ShouldSerializePasswordUserCommissioning()
        {
            return (PasswordUserCommissioning.ToUInt16() != 0);
        }

        private bool ShouldSerializePasswordUserDisplay()
        {
            return (PasswordUserDisplay.ToUInt16() != 0);
        }

        /// <summary>
        /// The calibration password is judged by the same ToUInt16 comparison against 0.
        /// </summary>
        private bool ShouldSerializePasswordUserCalibration()
        {
            return (PasswordUserCalibration.ToUInt16() != 0);
        }

        private bool ShouldSerializePasswordUserSignalling()
        {
            return (PasswordUserSignalling.ToUInt16() != 0);
        }

        private bool ShouldSerializePasswordUserTimeDate()
        {
            return (PasswordUserTimeDate.ToUInt16() != 0);
        }

        private bool ShouldSerializePasswordUserDataExchange()
        {
            return (PasswordUserDataExchange.ToUInt16() != 0);
        }

        /// <summary>
        /// This is the eighth and last password property checked this way; the rule is identical
        /// for all eight.
        /// </summary>
        private bool ShouldSerializePasswordUserScriptFile()
        {
            return (PasswordUserScriptFile.ToUInt16() != 0);
        }

        /// <summary>
        /// The port text comes from GetStringFromTextRef with argument 0 and is compared as a
        /// string with "8080". "8080" gives false and the value is left out, while "3128" gives
        /// true and it is written. String inequality in C# is exact and ordinal, so " 8080" or
        /// "08080" count as different and are written, and so does a null result.
        /// </summary>
        private bool ShouldSerializeProxyPort()
        {
            return (GetStringFromTextRef(m_clProxyPort, 0) != "8080");
        }

        /// <summary>
        /// From here the text properties go back to the ImplementShouldSerializeText pattern, with
        /// field and key again derived from the property name.
        /// </summary>
        private bool ShouldSerializeTextCopyApplicationFirmware()
        {
            return ImplementShouldSerializeText(m_clTextCopyApplicationFirmware, "Default_TextCopyApplicationFirmware");
        }

        private bool ShouldSerializeCaptionButtonRestartApplication()
        {
            return ImplementShouldSerializeText(m_clCaptionButtonRestartApplication, "Default_CaptionButtonRestartApplication");
        }

        private bool ShouldSerializeCaptionButtonRebootDevice()
        {
            return ImplementShouldSerializeText(m_clCaptionButtonRebootDevice, "Default_CaptionButtonRebootDevice");
        }

        /// <summary>
        /// The three network stream button captions are numbered 1 to 3 in method, field and key
        /// alike. Adding a fourth needs all three names to carry the new number.
        /// </summary>
        private bool ShouldSerializeCaptionNetworkStreamButton1()
        {
            return ImplementShouldSerializeText(m_clCaptionNetworkStreamButton1, "Default_CaptionNetworkStreamButton1");
        }

        private bool ShouldSerializeCaptionNetworkStreamButton2()
        {
            return ImplementShouldSerializeText(m_clCaptionNetworkStreamButton2, "Default_CaptionNetworkStreamButton2");
        }

        private bool ShouldSerializeCaptionNetworkStreamButton3()
        {
            return ImplementShouldSerializeText(m_clCaptionNetworkStreamButton3, "Default_CaptionNetworkStreamButton3");
        }

		/// <summary>
		/// The page default is the fixed reference PageRef.MainNavigationPage, not a text lookup
		/// like the other resets.
		/// </summary>
		private void ResetStandardPageID()
		{ 
			StandardPageID = PageRef.MainNavigationPage;
		}

        /// <summary>
        /// The FTP resets pass the value itself to GetDefaultText rather than a Default_ key to
        /// GetLocalizedDefaultText as the caption resets do. Changing one of these defaults
        /// therefore means editing the literal here.
        /// </summary>
        private void ResetFTPUser()
        {
            FTPUser = GetDefaultText("Touchpanel7");
        }

        private void ResetFTPPassword()
        {
            FTPPassword = GetDefaultText("Password");
        }

        /// <summary>
        /// The host reset also passes a literal value through GetDefaultText.
        /// </summary>
        private void ResetFTPHost()
        {
            FTPHost = GetDefaultText("TP1E4790");
        }

        /// <summary>
        /// The FTP port default is the string "21", so the port is handled as text here, just as
        /// ProxyPort is compared as text above.
        /// </summary>
        private void ResetFTPPort()
        {
            FTPPort = GetDefaultText("21");
        }

        /// <summary>
        /// From here on, each reset assigns GetLocalizedDefaultText with a key of Default_ plus the
        /// property name. This is the same key shape that the ShouldSerialize wrappers hand to
        /// ImplementShouldSerializeText.
        /// </summary>
        private void ResetCaptionSystemButton()
        {
            CaptionSystemButton = GetLocalizedDefaultText("Default_CaptionSystemButton");
        }

        private void ResetCaptionCommissioningButton()
        {
            CaptionCommissioningButton = GetLocalizedDefaultText("Default_CaptionCommissioningButton");
        }

        private void ResetCaptionProgramButton()
        {
            CaptionProgramButton = GetLocalizedDefaultText("Default_CaptionProgramButton");
        }

        /// <summary>
        /// The read commissioning caption resets through its matching Default_ key.
        /// </summary>
        private void ResetCaptionReadCommissioningButton()
        {
            CaptionReadCommissioningButton = GetLocalizedDefaultText("Default_CaptionReadCommissioningButton");
        }

        private void ResetCaptionPhysicalAddress()
        {
            CaptionPhysicalAddress = GetLocalizedDefaultText("Default_CaptionPhysicalAddress");
        }

        private void ResetCaptionSourcePath()
        {
            CaptionSourcePath = GetLocalizedDefaultText("Default_CaptionSourcePath");
        }

        /// <summary>
        /// The USB stick caption and the no-USB-stick caption are reset separately, each from its
        /// own key.
        /// </summary>
        private void ResetCaptionUSBStick()
        {
            CaptionUSBStick = GetLocalizedDefaultText("Default_CaptionUSBStick");
        }

        private void ResetCaptionNoUSBStickAvailable()
        {
            CaptionNoUSBStickAvailable = GetLocalizedDefaultText("Default_CaptionNoUSBStickAvailable");
        }

        /// <summary>
        /// The configuration messages reset the same way as the captions.
        /// </summary>
        private void ResetTextConfigurationReadReboot()
        {
            TextConfigurationReadReboot = GetLocalizedDefaultText("Default_TextConfigurationReadReboot");
        }

        private void ResetTextNoValidConfiguration()
        {
            TextNoValidConfiguration = GetLocalizedDefaultText("Default_TextNoValidConfiguration");
        }

        private void ResetCaptionDataExchangeButton()
        {
            CaptionDataExchangeButton = GetLocalizedDefaultText("Default_CaptionDataExchangeButton");
        }

        /// <summary>
        /// The write configuration and read/write slideshow button captions each reset from their
        /// own key.
        /// </summary>
        private void ResetCaptionWriteConfigurationButton()
        {
            CaptionWriteConfigurationButton = GetLocalizedDefaultText("Default_CaptionWriteConfigurationButton");
        }

        private void ResetCaptionReadSlideshowButton()
        {
            CaptionReadSlideshowButton = GetLocalizedDefaultText("Default_CaptionReadSlideshowButton");
        }

        private void ResetCaptionWriteSlideshowButton()
        {
            CaptionWriteSlideshowButton = GetLocalizedDefaultText("Default_CaptionWriteSlideshowButton");
        }

        /// <summary>
        /// The destination path caption is a separate property from CaptionSourcePath above and
        /// resets from its own key.
        /// </summary>
        private void ResetCaptionDestinationSourcePath()
        {
            CaptionDestinationSourcePath = GetLocalizedDefaultText("Default_CaptionDestinationSourcePath");
        }

        private void ResetTextDiaShowPicturesStored()
        {
            TextDiaShowPicturesStored = GetLocalizedDefaultText("Default_TextDiaShowPicturesStored");
        }

        private void ResetTextInvalidDestinationPath()
        {
            TextInvalidDestinationPath = GetLocalizedDefaultText("Default_TextInvalidDestinationPath");
        }

        /// <summary>
        /// The invalid and non-empty destination path messages reset independently.
        /// </summary>
        private void ResetTextDestinationPathNotEmpty()
        {
            TextDestinationPathNotEmpty = GetLocalizedDefaultText("Default_TextDestinationPathNotEmpty");
        }

        private void ResetTextDiaShowResolutionWarning()
        {
            TextDiaShowResolutionWarning = GetLocalizedDefaultText("Default_TextDiaShowResolutionWarning");
        }

        /// <summary>
        /// The key and property name share their exact spelling, which is what keeps the reset
        /// pointed at the right default.
        /// </summary>
        private void ResetTextDiaShowReadSuccesfully()
        {
            TextDiaShowReadSuccesfully = GetLocalizedDefaultText("Default_TextDiaShowReadSuccesfully");
        }

        private void ResetTextConfigurationWrittenToUsb()
        {
            TextConfigurationWrittenToUsb = GetLocalizedDefaultText("Default_TextConfigurationWrittenToUsb");
        }

        /// <summary>
        /// The script file captions (page, execute button, file) reset from three separate keys.
        /// </summary>
        private void ResetCaptionPageScriptFile()
        {
            CaptionPageScriptFile = GetLocalizedDefaultText("Default_CaptionPageScriptFile");
        }

        private void ResetCaptionButtonExecuteScriptFile()
        {
            CaptionButtonExecuteScriptFile = GetLocalizedDefaultText("Default_CaptionButtonExecuteScriptFile");
        }

        private void ResetCaptionScriptFile()
        {
            CaptionScriptFile = GetLocalizedDefaultText("Default_CaptionScriptFile");
        }

        /// <summary>
        /// This is the last reset. It follows the same localized Default_ key rule as every caption
        /// and text reset after the FTP group.
        /// </summary>
        private void ResetTextInvalidBatchFile()
        {
            TextInvalidBatchFile = GetLocalizedDefaultText("Default_TextInvalidBatchFile");
        }
    }
}
