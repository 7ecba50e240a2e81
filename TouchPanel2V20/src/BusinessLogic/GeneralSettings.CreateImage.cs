using System;
using EnumValues;
using Ixlavik.Util;
using Ixlavik.TouchPanel2V20.Utilities;


namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	public partial class GeneralSettings : Element
	{
		/// <summary>
		/// Writes the general settings as one element of the device image. Fields are written one
		/// after another with no tags, so this sequence is the layout. Inserting, removing or
		/// reordering a write moves every later field.
		/// </summary>
		public override void	CreateImage(CreateImageContext ctxt)
		{
			// Runs before anything is written. CreateCommunicationObjects near the end allocates
			// this element's communication objects while the same image is being built.
			InvalidateCommunicationObjectIndexes();

            // The header comes first, and its offset is kept for PatchElementSize at the end. That
            // call fills in the element size once all data has been written.
            ushort elementOffset = ctxt.WriteElementHeader( 0, ParamDesc.GeneralSettings );

            // Allgemeine Einstellungen
            ctxt.WriteElementData((ResourceRef) Caption);
            // Page IDs are written as ResourceRef values, like the texts, not as plain numbers.
            ctxt.WriteElementData((ResourceRef) NavigationHomePageID);
            ctxt.WriteElementData((ResourceRef) StandardPageID);

            // ColorScheme is written without a cast, so its size in the image follows the
            // WriteElementData overload its type selects.
            ctxt.WriteElementData( ColorScheme );

            // Sprachauswahl
            ctxt.WriteElementData((ResourceRef) Language);
			ctxt.WriteElementData( LanguageRuntimeChangeable);

            // FTP-Transfer
            ctxt.WriteElementData( EnableFTPTransfer );
            // This value comes from the image context, not from this element. The element's own
            // EnableFTPTransfer flag is written just before it.
            ctxt.WriteElementData( ctxt.FTPTransfer );
            ctxt.WriteElementData((ResourceRef) FTPUser);
            ctxt.WriteElementData((ResourceRef) FTPPassword);
            ctxt.WriteElementData((ResourceRef) FTPHost);
            ctxt.WriteElementData((ResourceRef) FTPPort);

            // Schriftart
            ctxt.WriteElementData( (byte) CharacterSetExtended );
            ctxt.WriteElementData((ResourceRef) FontFile);

            // A font file is exported only when the extended character set is chosen and FontFile
            // is a non-null, non-empty reference. The null check comes first so IsEmpty is never
            // called on a null reference. The FontFile reference itself is written above in every
            // case.
            if (CharacterSetExtended == CharacterSet.Extended && (ResourceRef) FontFile != null && !FontFile.IsEmpty)
            {
                // Dateiname der Schriftart
                Root root = Root;
                // The file name is read from the text resource at index 0.
                string strFontFile = root.Device.TextResourceManager.GetText(FontFile, C.LANG_DEFAULT);
                // A leading "$Invisible$" marker is cut from the name before it is used as a path.
                // For example "$Invisible$Panel.ttf" becomes "Panel.ttf", giving the external file
                // font\Panel.ttf. A name without the marker is used unchanged.
                if (strFontFile.StartsWith("$Invisible$"))
                {
                    strFontFile = strFontFile.Substring("$Invisible$".Length);
                }
                // The font bytes in m_clFontFileData go to a separate file under the font\ folder.
                // The element itself holds only the FontFile reference.
                ctxt.CreateExternalFile( @"font\" + strFontFile, m_clFontFileData );
            }

            // Schriftgrößen und -stile der einzelnen Text-Ressourcen
            ctxt.WriteElementData( SmallFontSize );
            ctxt.WriteElementData( (byte) SmallFontStyle );
            ctxt.WriteElementData( MiddleFontSize );
            ctxt.WriteElementData( (byte) MiddleFontStyle );
            ctxt.WriteElementData( LargeFontSize );
            ctxt.WriteElementData( (byte) LargeFontStyle );

            // Gerätorientierung
            ctxt.WriteElementData((byte) Orientation);

			// Display
            ctxt.WriteElementData(BrightnessActive);
            // StandByMode is written as a byte ahead of StandByTimeout and BrightnessStandBy. The
            // three display values keep this order.
            ctxt.WriteElementData((byte) StandByMode);
            // StandByTimeout takes one byte here. With an unchecked cast, a timeout above 255
            // would keep only its low eight bits.
            ctxt.WriteElementData((byte) StandByTimeout);
            ctxt.WriteElementData(BrightnessStandBy);

			// StandByPicture
            ctxt.WriteElementData( (ResourceRef) StandByPicture );
            ctxt.WriteElementData( StandByPictureChangeDelay );

			// WakeUp / Presence
			ctxt.WriteElementData(WakeUp);
			ctxt.WriteElementData(WakeUpLockable);
			// The fixed ushort 65535 fills a slot between WakeUpLockable and Presence whatever the
			// settings are. Dropping it would shift every later field by two bytes.
			ctxt.WriteElementData((ushort) 65535);
			ctxt.WriteElementData((byte) Presence);
			ctxt.WriteElementData(PresenceLockable);
			// Same fixed ushort 65535 slot, here after PresenceLockable. It is written the same
			// way and must stay.
			ctxt.WriteElementData((ushort) 65535);
			ctxt.WriteElementData((byte) DisplayStandByMode);
			ctxt.WriteElementData((byte) NightReduction);
			ctxt.WriteElementData(BrightnessNightReduction);

			// Button Feedback
			ctxt.WriteElementData(ButtonFeedback);
			ctxt.WriteElementData((byte) ButtonFeedbackVolume);

			// Uhr
			ctxt.WriteElementData((byte) ClockViewMode);
			ctxt.WriteElementData(AutomaticSummerWinterAdjust);

			// Zeitsynchronisation
            ctxt.WriteElementData(TimeSynchronisation);
            ctxt.WriteElementData(KNXTimeMaster);
            ctxt.WriteElementData((byte) TimeDateAutoSend);

			// Generelle Einstellung Szene und Motorfahren
			ctxt.WriteElementData((byte) ScenePhilosophy);
			ctxt.WriteElementData((byte) ShutterPhilosophy);

			// Funktion des linken Funktionstasters des Uhren-Modus
			ctxt.WriteElementData((byte) ButtonFunctionLeft);

			ctxt.WriteElementData((byte) ButtonOrder);

			// Allgemeine Passwörter

			// Passwortabfrage Gesamtsystem
			ctxt.WriteElementData(PasswordProtectionSystemAll);
			ctxt.WriteElementData((ResourceRef) PasswordUserSystemAll);

			// Passwortabfrage Inbetriebnahme
			ctxt.WriteElementData(PasswordProtectionCommissioning);
			ctxt.WriteElementData((ResourceRef) PasswordUserCommissioning);

			// Passwortabfrage Display
			ctxt.WriteElementData(PasswordProtectionDisplay);
			ctxt.WriteElementData((ResourceRef) PasswordUserDisplay);

			// Passwortabfrage Kalibrierung
			ctxt.WriteElementData(PasswordProtectionCalibration);
			ctxt.WriteElementData((ResourceRef) PasswordUserCalibration);

			// Passwortabfrage Signalisierung
			ctxt.WriteElementData(PasswordProtectionSignalling);
			ctxt.WriteElementData((ResourceRef) PasswordUserSignalling);

			// Passwortabfrage Uhrzeit/Datum
			ctxt.WriteElementData(PasswordProtectionTimeDate);
			ctxt.WriteElementData((ResourceRef) PasswordUserTimeDate);

			// Passwortabfrage Datenaustausch
			ctxt.WriteElementData(PasswordProtectionDataExchange);
			ctxt.WriteElementData((ResourceRef) PasswordUserDataExchange);

			// Passwortabfrage Scriptfile
			ctxt.WriteElementData(PasswordProtectionScriptFile);
			ctxt.WriteElementData((ResourceRef) PasswordUserScriptFile);

			// Passwortabfrage Einstellungsseiten (alle Seiten und Kommunikationsobjekte)
            ctxt.WriteElementData(false);
            ctxt.WriteElementData((ushort) 65535);

			ctxt.WriteElementData(false);
			ctxt.WriteElementData((ushort) 65535);

			ctxt.WriteElementData(false);
			ctxt.WriteElementData((ushort) 65535);

			// Passwortabfrage Server-Seiten bearbeiten
			ctxt.WriteElementData(PasswordProtectionEditBrowserLink);
			ctxt.WriteElementData((ResourceRef) PasswordUserEditBrowserLink);

            // vernetzte Einstellungen

            // Netzwerk
            ctxt.WriteElementData(DhcpEnable);
            ctxt.WriteElementData((ResourceRef) IpAddress);
            ctxt.WriteElementData((ResourceRef) SubNetMask);
            ctxt.WriteElementData((ResourceRef) DefaultGateway);
            ctxt.WriteElementData((ResourceRef) DNS1);
            ctxt.WriteElementData((ResourceRef) DNS2);
            ctxt.WriteElementData((ResourceRef) Wins1);
            ctxt.WriteElementData((ResourceRef) Wins2);

            ctxt.WriteElementData(ProxyEnable);
            ctxt.WriteElementData((ResourceRef) ProxyAddress);
            ctxt.WriteElementData((ResourceRef) ProxyPort);
            ctxt.WriteElementData(ProxyBypassLocal);

            ctxt.WriteElementData((ResourceRef) StartPage);
            ctxt.WriteElementData((ResourceRef) SearchPage);

            // NetworkStream is stored as one byte, followed by its URL reference, the lockable
            // flag and the timeout byte.
            ctxt.WriteElementData((byte) this.NetworkStream);
            ctxt.WriteElementData((ResourceRef)NetworkStreamURL);
			ctxt.WriteElementData(NetworkStreamLockable);
            // NetworkStreamTimeout is likewise reduced to one byte.
            ctxt.WriteElementData((byte)NetworkStreamTimeout);

			// Türoeffner
			ctxt.WriteElementData(DoorOpenerActive);
            ctxt.WriteElementData((byte) DoorOpenerFunction);
            ctxt.WriteElementData((byte) DoorOpenerViewMode);
            ctxt.WriteElementData((ResourceRef) DoorOpenerSymbol);
			ctxt.WriteElementData((ResourceRef) DoorOpenerText);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton1);
			ctxt.WriteElementData((ResourceRef) CaptionNetworkStreamButton1);
			ctxt.WriteElementData((ResourceRef) URLNetworkStreamButton1);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton2);
			ctxt.WriteElementData((ResourceRef) CaptionNetworkStreamButton2);
			ctxt.WriteElementData((ResourceRef) URLNetworkStreamButton2);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton3);
			ctxt.WriteElementData((ResourceRef) CaptionNetworkStreamButton3);
			ctxt.WriteElementData((ResourceRef) URLNetworkStreamButton3);

            // Produkt- und Lieferanteninformation (Herstellerinformationen)
            ctxt.WriteElementData((ResourceRef) Company);
            ctxt.WriteElementData((ResourceRef) Address1);
            ctxt.WriteElementData((ResourceRef) Address2);
            ctxt.WriteElementData((ResourceRef) Address3);
            ctxt.WriteElementData((ResourceRef) Phone);
            ctxt.WriteElementData((ResourceRef) HomePage);

            // Projektierungstool
            ctxt.WriteElementData( (ResourceRef) CaptionCommissioningButton );
            ctxt.WriteElementData( (ResourceRef) CaptionProgramButton );
            ctxt.WriteElementData( (ResourceRef) CaptionReadCommissioningButton );
            ctxt.WriteElementData( (ResourceRef) CaptionPhysicalAddress );
            ctxt.WriteElementData( (ResourceRef) CaptionSourcePath );
            ctxt.WriteElementData( (ResourceRef) CaptionUSBStick );
            ctxt.WriteElementData( (ResourceRef) CaptionNoUSBStickAvailable );
            ctxt.WriteElementData( (ResourceRef) TextConfigurationReadReboot );
            ctxt.WriteElementData( (ResourceRef) TextNoValidConfiguration );

            // Datenaustausch
            ctxt.WriteElementData( (ResourceRef) CaptionDataExchangeButton );
            ctxt.WriteElementData( (ResourceRef) CaptionWriteConfigurationButton );
            ctxt.WriteElementData( (ResourceRef) CaptionReadSlideshowButton );
            ctxt.WriteElementData( (ResourceRef) CaptionWriteSlideshowButton );
            ctxt.WriteElementData( (ResourceRef) CaptionDestinationSourcePath );
            ctxt.WriteElementData( (ResourceRef) TextDiaShowPicturesStored );
			ctxt.WriteElementData( (ResourceRef) TextInvalidDestinationPath );
			ctxt.WriteElementData( (ResourceRef) TextDestinationPathNotEmpty );
			ctxt.WriteElementData( (ResourceRef) TextDiaShowResolutionWarning );
			ctxt.WriteElementData( (ResourceRef) TextDiaShowReadSuccesfully );
			ctxt.WriteElementData( (ResourceRef) TextConfigurationWrittenToUsb );

			// Sciptfile
            ctxt.WriteElementData( (ResourceRef) CaptionPageScriptFile );
            ctxt.WriteElementData( (ResourceRef) CaptionButtonExecuteScriptFile );
            ctxt.WriteElementData( (ResourceRef) CaptionScriptFile );
			ctxt.WriteElementData( (ResourceRef) TextInvalidBatchFile );
			ctxt.WriteElementData( (ResourceRef) TextDirectoryInsteadOfFile );

            // Display
            ctxt.WriteElementData( (ResourceRef) CaptionDisplayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionBrightnessActive );
            ctxt.WriteElementData( (ResourceRef) CaptionBrightnessNight );
            ctxt.WriteElementData( (ResourceRef) CaptionBrightnessStandBy );
            ctxt.WriteElementData( (ResourceRef) CaptionCalibrationButton );
            ctxt.WriteElementData( (ResourceRef) CaptionViewModeStandBy );
            ctxt.WriteElementData( (ResourceRef) TextDisplayOff );
            ctxt.WriteElementData( (ResourceRef) TextFixedImage );
            ctxt.WriteElementData( (ResourceRef) TextDiaShow );
            ctxt.WriteElementData( (ResourceRef) TextStandByOff );
            ctxt.WriteElementData( (ResourceRef) CaptionStandByTimeout );
            ctxt.WriteElementData( (ResourceRef) TextMinute );
            ctxt.WriteElementData( (ResourceRef) TextMinutes );

            // Signalisierung
            ctxt.WriteElementData( (ResourceRef) CaptionSignalizationButton );
            ctxt.WriteElementData( (ResourceRef) CaptionFeedbackToneButton );
            ctxt.WriteElementData( (ResourceRef) CaptionVolumeField );
            ctxt.WriteElementData( (ResourceRef) CaptionVolumeAlarmField );

            // Uhrzeit/Datum
            ctxt.WriteElementData( (ResourceRef) CaptionDateTimeButton );
            ctxt.WriteElementData( (ResourceRef) CaptionTimeField );
            ctxt.WriteElementData( (ResourceRef) CaptionDateField );
            ctxt.WriteElementData( (ResourceRef) CaptionTimeZone );
            ctxt.WriteElementData( (ResourceRef) CaptionSummerWinterTime );
            ctxt.WriteElementData( (ResourceRef) CaptionTimeSynchronisation );
            ctxt.WriteElementData( (ResourceRef) CaptionApplyButton );
            ctxt.WriteElementData( (ResourceRef) TextTimeZoneSelected );
            ctxt.WriteElementData( (ResourceRef) TextRebootRequired );
            ctxt.WriteElementData( (ResourceRef) TextInvalidDate );

            // Netzwerkeinstellungen
            ctxt.WriteElementData( (ResourceRef) CaptionNetworkButton );
            ctxt.WriteElementData( (ResourceRef) CaptionIpAddress );
            ctxt.WriteElementData( (ResourceRef) CaptionSubnetMask );
            ctxt.WriteElementData( (ResourceRef) CaptionStandardGateway );
            ctxt.WriteElementData( (ResourceRef) CaptionMacAddress );

            // Überwachung
            ctxt.WriteElementData( (ResourceRef) ColumnTitleAlarm );
            ctxt.WriteElementData( (ResourceRef) ColumnTitleStatus );
            ctxt.WriteElementData( (ResourceRef) ColumnTitleTime );
            ctxt.WriteElementData( (ResourceRef) CaptionStatusConfirmation );
            ctxt.WriteElementData( (ResourceRef) CaptionStatusAppear );
            ctxt.WriteElementData( (ResourceRef) CaptionStatusDisAppear );
            ctxt.WriteElementData( (ResourceRef) CaptionConfirmationButton );
            ctxt.WriteElementData( (ResourceRef) CaptionDeleteButton );
            ctxt.WriteElementData( (ResourceRef) CaptionDeleteAllButton );

			// Speichermanager
			ctxt.WriteElementData( (ResourceRef) ColumnTitleMemoryType );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleSize );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleFree );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleFile );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleModule );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleVersion );
			ctxt.WriteElementData( (ResourceRef) ColumnTitleDate );
			ctxt.WriteElementData( (ResourceRef) TextHarddisk );
			ctxt.WriteElementData( (ResourceRef) TextFlashcard );

            // Wochenday-Labels
            ctxt.WriteElementData( (ResourceRef) CaptionMondayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionTuesdayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionWednesdayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionThursdayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionFridayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionSaturdayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionSundayButton );

            // Titles Bedienoberfläche

            // ZeitSchaltUhr
            ctxt.WriteElementData( (ResourceRef) CaptionTitleChannel );
            ctxt.WriteElementData( (ResourceRef) CaptionTitleSwitchTimeNumber );
            ctxt.WriteElementData( (ResourceRef) CaptionTitleSwitchTime );
            ctxt.WriteElementData( (ResourceRef) CaptionTitleSwitchValue );

            // RTC
            ctxt.WriteElementData( (ResourceRef) CaptionTitleValue );

            // Szenen
            ctxt.WriteElementData( (ResourceRef) CaptionTitleSceneNumber );

            // Thermostat
            ctxt.WriteElementData( (ResourceRef) CaptionTitleThermostatMode );

            // Fixtexte Bedienoberflächenelemente

            // Zweiflächenwippe
            ctxt.WriteElementData( (ResourceRef) CaptionValueOffUp );
            ctxt.WriteElementData( (ResourceRef) CaptionValueOnDown );

            // Thermostat
            ctxt.WriteElementData( (ResourceRef) CaptionValueAbsent );
            ctxt.WriteElementData( (ResourceRef) CaptionValuePresent );
            ctxt.WriteElementData( (ResourceRef) CaptionValueNight );
            ctxt.WriteElementData( (ResourceRef) CaptionValueFreezeHeatProtection );
            ctxt.WriteElementData( (ResourceRef) CaptionValueOff );

            // Zeitschaltuhr
            ctxt.WriteElementData( (ResourceRef) CaptionSwitchingChannel );
            ctxt.WriteElementData( (ResourceRef) CaptionSwitchingTime );
            ctxt.WriteElementData( (ResourceRef) CaptionWeekdays );
            ctxt.WriteElementData( (ResourceRef) CaptionSwitchingValue );
            ctxt.WriteElementData( (ResourceRef) CaptionSceneNr );
            ctxt.WriteElementData( (ResourceRef) CaptionTimeSwitchLocked );
            ctxt.WriteElementData( (ResourceRef) TextSaveChangedValues );

            // Recorder
            ctxt.WriteElementData( (ResourceRef) CaptionIntervalEndBehavior );
            ctxt.WriteElementData( (ResourceRef) CaptionStopRecording );
            ctxt.WriteElementData( (ResourceRef) CaptionContinuousMode );
            ctxt.WriteElementData( (ResourceRef) CaptionOperatingMode );
            ctxt.WriteElementData( (ResourceRef) CaptionPlayButton );
            ctxt.WriteElementData( (ResourceRef) CaptionRecordButton );
            ctxt.WriteElementData( (ResourceRef) CaptionStopButton );
            ctxt.WriteElementData( (ResourceRef) CaptionDeleteRecords );
            ctxt.WriteElementData( (ResourceRef) CaptionRecordHistory );
            ctxt.WriteElementData( (ResourceRef) CaptionHistoryStart );
            ctxt.WriteElementData( (ResourceRef) CaptionHistoryStop );
            ctxt.WriteElementData( (ResourceRef) CaptionNumberOfRecords );
            ctxt.WriteElementData( (ResourceRef) TextDataNotUpToDate );

            // Thermostat
            ctxt.WriteElementData( (ResourceRef) CaptionModeComfort );
            ctxt.WriteElementData( (ResourceRef) CaptionModeStandBy );
            ctxt.WriteElementData( (ResourceRef) CaptionModeNight );
            ctxt.WriteElementData( (ResourceRef) CaptionModeComfortExtension );
            ctxt.WriteElementData( (ResourceRef) CaptionRoomTemperature );
            ctxt.WriteElementData( (ResourceRef) CaptionState );
            ctxt.WriteElementData( (ResourceRef) CaptionFrostHeatProtection );

            // Szenen
            ctxt.WriteElementData( (ResourceRef) TextSceneStored );
            ctxt.WriteElementData( (ResourceRef) TextSceneStoring );
            ctxt.WriteElementData( (ResourceRef) TextSceneDeleted );
            ctxt.WriteElementData( (ResourceRef) TextSceneCanceled );

            // Dialog

            ctxt.WriteElementData((ResourceRef) TextReadValues);
            ctxt.WriteElementData((ResourceRef) TextProgrammingModeActivated);
            ctxt.WriteElementData((ResourceRef) TextProgrammingModeLeft);

            // Systemeinstellungen
            ctxt.WriteElementData((ResourceRef) CaptionButtonVersions);
            ctxt.WriteElementData((ResourceRef) CaptionConfigurationVersion);
            ctxt.WriteElementData((ResourceRef) CaptionApplicationVersion);
            ctxt.WriteElementData((ResourceRef) CaptionFirmwareBauVersion);

            // Beschriftung Systemeinstellungen
            ctxt.WriteElementData((ResourceRef) CaptionSystemButton);
            ctxt.WriteElementData((ResourceRef) CaptionStandByButton);
            ctxt.WriteElementData((ResourceRef) CaptionCleaningButton);
            ctxt.WriteElementData((ResourceRef) CaptionServiceButton);
            ctxt.WriteElementData((ResourceRef) CaptionPasswordButton);
            ctxt.WriteElementData((ResourceRef) CaptionSystemInfoButton);
            ctxt.WriteElementData((ResourceRef) CaptionCloseButton);
            ctxt.WriteElementData((ResourceRef) CaptionOKButton);
            ctxt.WriteElementData((ResourceRef) CaptionCancelButton);
            ctxt.WriteElementData((ResourceRef) CaptionYesButton);
            ctxt.WriteElementData((ResourceRef) CaptionNoButton);
            ctxt.WriteElementData((ResourceRef) CaptionSaveButton);
            ctxt.WriteElementData((ResourceRef) CaptionEnterPassword);
            ctxt.WriteElementData((ResourceRef) CaptionReadingSystemInformation);
            ctxt.WriteElementData((ResourceRef) CaptionWritingSystemInformation);

            ctxt.WriteElementData((ResourceRef) TextLanguageChanged);
            ctxt.WriteElementData((ResourceRef) TextLanguageNotChanged);
            ctxt.WriteElementData((ResourceRef) TextInvalidPassword);
            ctxt.WriteElementData((ResourceRef) TextBcuReset);
            ctxt.WriteElementData((ResourceRef) TextBusPowerFail);
            ctxt.WriteElementData((ResourceRef) TextCleanDisplay);
            ctxt.WriteElementData((ResourceRef) TextCalibrationDone);
			ctxt.WriteElementData((ResourceRef) TextWarningScriptExecute);

            // Erfolgsmeldungen

            ctxt.WriteElementData((ResourceRef) DialogTextConfiguationNotRead);

            ctxt.WriteElementData((ResourceRef) DialogTextConfigurationRead);
            ctxt.WriteElementData((ResourceRef) DialogTextInvalidTime);
            ctxt.WriteElementData((ResourceRef) DialogTextInvalidValue);
            ctxt.WriteElementData((ResourceRef) DialogTextInvalidSceneNumber);
            ctxt.WriteElementData((ResourceRef) DialogTextTouchPanelRestart);
            ctxt.WriteElementData((ResourceRef) DialogTextApplicationRestart);
            ctxt.WriteElementData((ResourceRef) DialogTextConfigurationNotWritten);

            ctxt.WriteElementData((ResourceRef) DialogTextSlideshowNotRead);
            ctxt.WriteElementData((ResourceRef) DialogTextSlideshowNotWritten);
            ctxt.WriteElementData((ResourceRef) DialogTextScriptFileNotExecuted);

            ctxt.WriteElementData((ResourceRef) TextInvalidUrl);

            // Fixtext Serverseite editieren
            ctxt.WriteElementData( (ResourceRef) TextEditBrowserLink );
            ctxt.WriteElementData( (ResourceRef) TextChangeBrowserLinkForAllLanguages );

			// Copy-Mode
			ctxt.WriteElementData( (ResourceRef) TextCopyApplicationFirmware );

			// Button Neustart Applikation
			ctxt.WriteElementData( (ResourceRef) CaptionButtonRestartApplication );

			// Button Bus-Reset
			ctxt.WriteElementData( (ResourceRef) CaptionButtonRebootDevice );

			// Allokiere Kommunikationsobjekte für Steuerung der Sichtbarkeit von Inbetriebnahme-Seiten
            ushort dataSize, associationTableSize;
            // Allocation of the visibility communication objects happens here, after every fixed
            // field. Its two output sizes become the last data fields of the element.
            ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out dataSize, out associationTableSize);
			// dataSize and associationTableSize are written in this order, right after the
			// allocation that produces them. Keep this step after all other writes so the sizes
			// close the element.
			ctxt.WriteElementData(dataSize);
			ctxt.WriteElementData(associationTableSize);

            // Must stay the last call. The size it patches covers only what was written before it,
            // so a write placed after it falls outside the recorded size.
            ctxt.PatchElementSize( elementOffset );
        }
	}
}
