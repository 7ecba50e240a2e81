/*
 * Serializes the general settings element into the device image through the CreateImageContext it
 * receives. The method writes an element header, then a long fixed sequence of values: display,
 * clock, password, network, streaming and door opener settings, followed by the caption and
 * message texts. When the extended character set and a font resource are both selected, it also
 * emits the font as an external file. Last, it allocates the communication objects and patches the
 * element size. No field identifier is passed with any value, so the order of the WriteElementData
 * calls alone lays out the record, and changing it moves every later field.
 */
using System;
using EnumValues;
using Ixlavik.Util;
using Ixlavik.TouchPanel2V20.Utilities;


namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	public partial class GeneralSettings : Element
	{
		/// <summary>
		/// Builds this element's record in the image. The header call comes first and the size
		/// patch comes last. Every write between them adds to the record, in the order given.
		/// </summary>
		public override void	CreateImage(CreateImageContext ctxt)
		{
			// Clears the communication object indexes before anything is written. The objects get
			// their indexes again from CreateCommunicationObjects near the end of this method, so
			// this call and that allocation belong together.
			InvalidateCommunicationObjectIndexes();

            // Writes the element header and keeps its offset. The size of the record is only known
            // once every field and text below has been written, so PatchElementSize uses this
            // offset at the very end to fill it in.
            ushort elementOffset = ctxt.WriteElementHeader( 0, ParamDesc.GeneralSettings );

            // Allgemeine Einstellungen
            ctxt.WriteElementData( Caption);
            // The home page and standard page are written as the ID properties themselves, not as
            // resolved page objects.
            ctxt.WriteElementData( NavigationHomePageID);
            ctxt.WriteElementData( StandardPageID);

            // The colour scheme sits between the page IDs and the language settings. It is a
            // single write with no cast.
            ctxt.WriteElementData( ColorScheme );

            // Sprachauswahl
            ctxt.WriteElementData( Language);
			// Whether the language may be changed at runtime follows directly after the language
			// value.
			ctxt.WriteElementData( LanguageRuntimeChangeable);

            // FTP-Transfer
            ctxt.WriteElementData( EnableFTPTransfer );
            // This value comes from the context, not from a property of this element. It sits
            // between the enable flag and the user, password, host and port fields.
            ctxt.WriteElementData( ctxt.FTPTransfer );
            ctxt.WriteElementData( FTPUser);
            ctxt.WriteElementData( FTPPassword);
            ctxt.WriteElementData( FTPHost);
            // The FTP port closes the transfer block. The font settings follow.
            ctxt.WriteElementData( FTPPort);

            // Schriftart
            ctxt.WriteElementData( (byte) CharacterSetExtended );
            // The font resource reference is always written, whatever the character set. This
            // keeps the layout of the following fields independent of the font choice.
            ctxt.WriteElementData( FontFile);

            // An external font file is only produced when the extended set is chosen and the font
            // reference is neither null nor empty. In any other case nothing extra is created, and
            // the record continues with the font sizes.
            if (CharacterSetExtended == CharacterSet.Extended && (ResourceRef) FontFile != null && !FontFile.IsEmpty)
            {
                // Dateiname der Schriftart
                Root root = Root;
                // The file name is the text stored under the font resource in the default
                // language. The name does not depend on the project language that is currently
                // selected.
                string strFontFile = root.Device.TextResourceManager.GetText(FontFile, C.LANG_DEFAULT);
                // A stored name may carry the marker prefix. Only a leading occurrence is removed,
                // so the marker appearing later in the name is left untouched.
                if (strFontFile.StartsWith("$Invisible$"))
                {
                    // Drops exactly the marker's length from the front. For example,
                    // "$Invisible$arial.ttf" becomes "arial.ttf".
                    strFontFile = strFontFile.Substring("$Invisible$".Length);
                }
                // The verbatim string keeps the backslash literal. For the example above, the
                // external file is named font\arial.ttf, and its content is m_clFontFileData.
                ctxt.CreateExternalFile( @"font\" + strFontFile, m_clFontFileData );
            }

            // Schriftgrößen und -stile der einzelnen Text-Ressourcen
            ctxt.WriteElementData( SmallFontSize );
            // Each font size is followed by its style, narrowed to a byte. The pairs come in the
            // order small, middle, large.
            ctxt.WriteElementData( (byte) SmallFontStyle );
            ctxt.WriteElementData( MiddleFontSize );
            // The middle style is written right after the middle size, the same size-then-style
            // pattern as the small pair.
            ctxt.WriteElementData( (byte) MiddleFontStyle );
            ctxt.WriteElementData( LargeFontSize );
            // The large pair ends the font block. The device orientation follows.
            ctxt.WriteElementData( (byte) LargeFontStyle );

            // Gerätorientierung
            ctxt.WriteElementData((byte) Orientation);

			// Display
            ctxt.WriteElementData(BrightnessActive);
            // The stand-by mode and timeout are both narrowed to one byte each. They sit between
            // the active and stand-by brightness values.
            ctxt.WriteElementData((byte) StandByMode);
            // The stand-by timeout is cast to byte, so the record holds one byte for it.
            ctxt.WriteElementData((byte) StandByTimeout);
            // The stand-by brightness comes after the timeout, not next to the active brightness.
            ctxt.WriteElementData(BrightnessStandBy);

			// StandByPicture
            ctxt.WriteElementData( StandByPicture );
            // The change delay of the stand-by picture follows the picture reference.
            ctxt.WriteElementData( StandByPictureChangeDelay );

			// WakeUp / Presence
			ctxt.WriteElementData(WakeUp);
			// After the lockable flag, a fixed ushort 65535 is written. This field does not depend
			// on any property of this element.
			ctxt.WriteElementData(WakeUpLockable);
			// This is a constant 16-bit value, written for every element.
			ctxt.WriteElementData((ushort) 65535);
			// Presence is written with the same shape as WakeUp: the value, a lockable flag, then
			// a fixed 65535.
			ctxt.WriteElementData((byte) Presence);
			ctxt.WriteElementData(PresenceLockable);
			// This is the second fixed 65535, closing the presence group.
			ctxt.WriteElementData((ushort) 65535);
			// The display stand-by mode and night reduction are each narrowed to a byte. The night
			// brightness value follows them.
			ctxt.WriteElementData((byte) DisplayStandByMode);
			ctxt.WriteElementData((byte) NightReduction);
			// The night reduction brightness ends the wake-up and presence block.
			ctxt.WriteElementData(BrightnessNightReduction);

			// Button Feedback
			ctxt.WriteElementData(ButtonFeedback);
			// The feedback volume is narrowed to one byte after the on/off value.
			ctxt.WriteElementData((byte) ButtonFeedbackVolume);

			// Uhr
			ctxt.WriteElementData((byte) ClockViewMode);
			// The automatic summer/winter adjustment follows the clock view mode, which is written
			// as a byte.
			ctxt.WriteElementData(AutomaticSummerWinterAdjust);

			// Zeitsynchronisation
            ctxt.WriteElementData(TimeSynchronisation);
            // The KNX time master sits between the synchronisation flag and the automatic send
            // mode. The send mode is written as a byte.
            ctxt.WriteElementData(KNXTimeMaster);
            // The time and date auto-send mode is one byte.
            ctxt.WriteElementData((byte) TimeDateAutoSend);

			// Generelle Einstellung Szene und Motorfahren
			ctxt.WriteElementData((byte) ScenePhilosophy);
			// Scene and shutter handling are written as two single bytes, one after the other.
			ctxt.WriteElementData((byte) ShutterPhilosophy);

			// Funktion des linken Funktionstasters des Uhren-Modus
			ctxt.WriteElementData((byte) ButtonFunctionLeft);

			// The button order is written as one byte. It follows the function of the left button
			// without any field between them.
			ctxt.WriteElementData((byte) ButtonOrder);

			// Allgemeine Passwörter

			// Passwortabfrage Gesamtsystem
			ctxt.WriteElementData(PasswordProtectionSystemAll);
			// Each protection flag is directly followed by its user value. The same flag-then-user
			// pairing repeats for every password section below.
			ctxt.WriteElementData( PasswordUserSystemAll);

			// Passwortabfrage Inbetriebnahme
			ctxt.WriteElementData(PasswordProtectionCommissioning);
			// This is the commissioning pair, the same flag-then-user shape as the system pair.
			ctxt.WriteElementData( PasswordUserCommissioning);

			// Passwortabfrage Display
			ctxt.WriteElementData(PasswordProtectionDisplay);
			// This is the display password pair.
			ctxt.WriteElementData( PasswordUserDisplay);

			// Passwortabfrage Kalibrierung
			ctxt.WriteElementData(PasswordProtectionCalibration);
			// This is the calibration password pair.
			ctxt.WriteElementData( PasswordUserCalibration);

			// Passwortabfrage Signalisierung
			ctxt.WriteElementData(PasswordProtectionSignalling);
			// This is the signalling password pair.
			ctxt.WriteElementData( PasswordUserSignalling);

			// Passwortabfrage Uhrzeit/Datum
			ctxt.WriteElementData(PasswordProtectionTimeDate);
			// This is the time/date password pair.
			ctxt.WriteElementData( PasswordUserTimeDate);

			// Passwortabfrage Datenaustausch
			ctxt.WriteElementData(PasswordProtectionDataExchange);
			// This is the data exchange password pair.
			ctxt.WriteElementData( PasswordUserDataExchange);

			// Passwortabfrage Scriptfile
			ctxt.WriteElementData(PasswordProtectionScriptFile);
			// This is the script file pair. It is the last pair taken from properties before the
			// fixed entries.
			ctxt.WriteElementData( PasswordUserScriptFile);

			// Passwortabfrage Einstellungsseiten (alle Seiten und Kommunikationsobjekte)
            ctxt.WriteElementData(false);
            // These three entries are written as a fixed false flag and 65535 whatever the
            // settings are. They keep the same flag-then-16-bit shape as the fixed fields in the
            // wake-up block.
            ctxt.WriteElementData((ushort) 65535);

			// This is the second fixed false/65535 entry.
			ctxt.WriteElementData(false);
			ctxt.WriteElementData((ushort) 65535);

			// This is the third fixed false/65535 entry. The edit browser link pair follows it.
			ctxt.WriteElementData(false);
			ctxt.WriteElementData((ushort) 65535);

			// Passwortabfrage Server-Seiten bearbeiten
			ctxt.WriteElementData(PasswordProtectionEditBrowserLink);
			// This is the last password pair, for editing server pages.
			ctxt.WriteElementData( PasswordUserEditBrowserLink);

            // vernetzte Einstellungen

            // Netzwerk
            ctxt.WriteElementData(DhcpEnable);
            // The address fields are written whatever DhcpEnable holds. The layout is the same
            // with DHCP on or off.
            ctxt.WriteElementData( IpAddress);
            // The subnet mask follows the IP address.
            ctxt.WriteElementData( SubNetMask);
            // The default gateway comes before the two DNS entries.
            ctxt.WriteElementData( DefaultGateway);
            // This is the first DNS server.
            ctxt.WriteElementData( DNS1);
            // This is the second DNS server.
            ctxt.WriteElementData( DNS2);
            // Two WINS entries follow the DNS entries.
            ctxt.WriteElementData( Wins1);
            // The second WINS entry ends the address block.
            ctxt.WriteElementData( Wins2);

            // Proxy settings follow as enable flag, address, port and bypass-local flag. All four
            // are written even when the proxy is off.
            ctxt.WriteElementData(ProxyEnable);
            // The proxy address is written as stored.
            ctxt.WriteElementData( ProxyAddress);
            // The proxy port follows the address.
            ctxt.WriteElementData( ProxyPort);
            // The bypass-local flag ends the proxy block.
            ctxt.WriteElementData(ProxyBypassLocal);

            // The browser start page and search page follow the proxy block.
            ctxt.WriteElementData( StartPage);
            // The search page comes right after the start page.
            ctxt.WriteElementData( SearchPage);

            // The stream mode is narrowed to a byte. Then follow the URL, the lockable flag and a
            // one-byte timeout.
            ctxt.WriteElementData((byte) this.NetworkStream);
            // The stream URL is written after the mode.
            ctxt.WriteElementData(NetworkStreamURL);
			// The lockable flag sits between the URL and the timeout.
			ctxt.WriteElementData(NetworkStreamLockable);
            // The timeout is cast to byte, so the record holds one byte for it.
            ctxt.WriteElementData((byte)NetworkStreamTimeout);

			// Türoeffner
			ctxt.WriteElementData(DoorOpenerActive);
            // The door opener function and view mode are written as single bytes, followed by the
            // symbol and the text.
            ctxt.WriteElementData((byte) DoorOpenerFunction);
            // The view mode is one byte.
            ctxt.WriteElementData((byte) DoorOpenerViewMode);
            // The symbol reference follows the two byte fields.
            ctxt.WriteElementData( DoorOpenerSymbol);
			// The door opener text ends that block.
			ctxt.WriteElementData( DoorOpenerText);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton1);
			// Each of the three stream buttons is written as the enable value, caption and URL, in
			// that order.
			ctxt.WriteElementData( CaptionNetworkStreamButton1);
			// The URL follows the caption.
			ctxt.WriteElementData( URLNetworkStreamButton1);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton2);
			// The second button repeats the layout of the first.
			ctxt.WriteElementData( CaptionNetworkStreamButton2);
			// This URL closes the second button.
			ctxt.WriteElementData( URLNetworkStreamButton2);

			// Aufruf Netzwerkstreaming mit default URL (Schalter)
			ctxt.WriteElementData(NetworkStreamButton3);
			// The third button repeats the same layout.
			ctxt.WriteElementData( CaptionNetworkStreamButton3);
			// This URL is the last field of the stream buttons.
			ctxt.WriteElementData( URLNetworkStreamButton3);

            // Produkt- und Lieferanteninformation (Herstellerinformationen)
            ctxt.WriteElementData( Company);
            // The address lines follow the company name, in order one to three.
            ctxt.WriteElementData( Address1);
            // This is the second address line.
            ctxt.WriteElementData( Address2);
            // This is the third address line.
            ctxt.WriteElementData( Address3);
            // The phone number comes before the home page.
            ctxt.WriteElementData( Phone);
            // The home page ends the manufacturer information.
            ctxt.WriteElementData( HomePage);

            // Projektierungstool
            ctxt.WriteElementData( CaptionCommissioningButton );
            // From here on, almost every write is a caption or message text property. Each text's
            // position in this list is its slot in the record, so inserting a text in the middle
            // moves every text after it.
            ctxt.WriteElementData( CaptionProgramButton );
            // This caption follows the program button caption.
            ctxt.WriteElementData( CaptionReadCommissioningButton );
            // The physical address caption comes before the source path caption.
            ctxt.WriteElementData( CaptionPhysicalAddress );
            // This is the source path caption.
            ctxt.WriteElementData( CaptionSourcePath );
            // This is the USB stick caption.
            ctxt.WriteElementData( CaptionUSBStick );
            // This caption is for when no USB stick is available.
            ctxt.WriteElementData( CaptionNoUSBStickAvailable );
            // The two commissioning messages follow the captions.
            ctxt.WriteElementData( TextConfigurationReadReboot );
            // This message is for when no valid configuration exists.
            ctxt.WriteElementData( TextNoValidConfiguration );

            // Datenaustausch
            ctxt.WriteElementData( CaptionDataExchangeButton );
            // The data exchange captions come first, then the slideshow and path messages.
            ctxt.WriteElementData( CaptionWriteConfigurationButton );
            // This caption is for reading a slideshow.
            ctxt.WriteElementData( CaptionReadSlideshowButton );
            // This caption is for writing a slideshow.
            ctxt.WriteElementData( CaptionWriteSlideshowButton );
            // This caption is for the destination and source path.
            ctxt.WriteElementData( CaptionDestinationSourcePath );
            // This message confirms that slideshow pictures were stored.
            ctxt.WriteElementData( TextDiaShowPicturesStored );
			// This message is for an invalid destination path.
			ctxt.WriteElementData( TextInvalidDestinationPath );
			// This message is for a destination path that is not empty.
			ctxt.WriteElementData( TextDestinationPathNotEmpty );
			// This message is the slideshow resolution warning.
			ctxt.WriteElementData( TextDiaShowResolutionWarning );
			// This message confirms that a slideshow was read.
			ctxt.WriteElementData( TextDiaShowReadSuccesfully );
			// This message confirms that the configuration was written to USB.
			ctxt.WriteElementData( TextConfigurationWrittenToUsb );

			// Sciptfile
            ctxt.WriteElementData( CaptionPageScriptFile );
            // The script file captions are followed by the two script messages.
            ctxt.WriteElementData( CaptionButtonExecuteScriptFile );
            // This is the script file caption.
            ctxt.WriteElementData( CaptionScriptFile );
			// This message is for an invalid batch file.
			ctxt.WriteElementData( TextInvalidBatchFile );
			// This message is for a directory chosen instead of a file.
			ctxt.WriteElementData( TextDirectoryInsteadOfFile );

            // Display
            ctxt.WriteElementData( CaptionDisplayButton );
            // The display captions come first.
            ctxt.WriteElementData( CaptionBrightnessActive );
            // This caption is for night brightness.
            ctxt.WriteElementData( CaptionBrightnessNight );
            // This caption is for stand-by brightness.
            ctxt.WriteElementData( CaptionBrightnessStandBy );
            // This is the calibration button caption.
            ctxt.WriteElementData( CaptionCalibrationButton );
            // This caption is for the stand-by view mode.
            ctxt.WriteElementData( CaptionViewModeStandBy );
            // The texts for the stand-by view modes follow the captions.
            ctxt.WriteElementData( TextDisplayOff );
            // This text is for a fixed image.
            ctxt.WriteElementData( TextFixedImage );
            // This text is for the slideshow.
            ctxt.WriteElementData( TextDiaShow );
            // This text is for stand-by switched off.
            ctxt.WriteElementData( TextStandByOff );
            // The stand-by timeout caption comes after the mode texts.
            ctxt.WriteElementData( CaptionStandByTimeout );
            // The singular and plural minute texts are separate entries.
            ctxt.WriteElementData( TextMinute );
            // This is the plural minute text.
            ctxt.WriteElementData( TextMinutes );

            // Signalisierung
            ctxt.WriteElementData( CaptionSignalizationButton );
            // This is the feedback tone caption.
            ctxt.WriteElementData( CaptionFeedbackToneButton );
            // This is the volume caption.
            ctxt.WriteElementData( CaptionVolumeField );
            // This is the alarm volume caption.
            ctxt.WriteElementData( CaptionVolumeAlarmField );

            // Uhrzeit/Datum
            ctxt.WriteElementData( CaptionDateTimeButton );
            // This is the time caption.
            ctxt.WriteElementData( CaptionTimeField );
            // This is the date caption.
            ctxt.WriteElementData( CaptionDateField );
            // This is the time zone caption.
            ctxt.WriteElementData( CaptionTimeZone );
            // This is the summer/winter time caption.
            ctxt.WriteElementData( CaptionSummerWinterTime );
            // This is the time synchronisation caption.
            ctxt.WriteElementData( CaptionTimeSynchronisation );
            // This is the apply button caption.
            ctxt.WriteElementData( CaptionApplyButton );
            // The three time/date messages follow the captions.
            ctxt.WriteElementData( TextTimeZoneSelected );
            // This message says a reboot is required.
            ctxt.WriteElementData( TextRebootRequired );
            // This message is for an invalid date.
            ctxt.WriteElementData( TextInvalidDate );

            // Netzwerkeinstellungen
            ctxt.WriteElementData( CaptionNetworkButton );
            // This is the IP address caption.
            ctxt.WriteElementData( CaptionIpAddress );
            // This is the subnet mask caption.
            ctxt.WriteElementData( CaptionSubnetMask );
            // This is the standard gateway caption.
            ctxt.WriteElementData( CaptionStandardGateway );
            // The MAC address caption ends the network captions.
            ctxt.WriteElementData( CaptionMacAddress );

            // Überwachung
            ctxt.WriteElementData( ColumnTitleAlarm );
            // These are the alarm list column titles, followed by the status and button captions.
            ctxt.WriteElementData( ColumnTitleStatus );
            // This is the time column title.
            ctxt.WriteElementData( ColumnTitleTime );
            // This caption is for status confirmation.
            ctxt.WriteElementData( CaptionStatusConfirmation );
            // This caption is for a status that appears.
            ctxt.WriteElementData( CaptionStatusAppear );
            // This caption is for a status that disappears.
            ctxt.WriteElementData( CaptionStatusDisAppear );
            // This is the confirmation button caption.
            ctxt.WriteElementData( CaptionConfirmationButton );
            // This is the delete button caption.
            ctxt.WriteElementData( CaptionDeleteButton );
            // This is the delete-all button caption.
            ctxt.WriteElementData( CaptionDeleteAllButton );

			// Speichermanager
			ctxt.WriteElementData( ColumnTitleMemoryType );
			// These are the memory manager column titles.
			ctxt.WriteElementData( ColumnTitleSize );
			// This is the free space column title.
			ctxt.WriteElementData( ColumnTitleFree );
			// This is the file column title.
			ctxt.WriteElementData( ColumnTitleFile );
			// This is the module column title.
			ctxt.WriteElementData( ColumnTitleModule );
			// This is the version column title.
			ctxt.WriteElementData( ColumnTitleVersion );
			// This is the date column title.
			ctxt.WriteElementData( ColumnTitleDate );
			// The two memory type texts follow the column titles.
			ctxt.WriteElementData( TextHarddisk );
			// This is the flashcard text.
			ctxt.WriteElementData( TextFlashcard );

            // Wochenday-Labels
            ctxt.WriteElementData( CaptionMondayButton );
            // The weekday captions run from Monday to Sunday.
            ctxt.WriteElementData( CaptionTuesdayButton );
            // This is the Wednesday caption.
            ctxt.WriteElementData( CaptionWednesdayButton );
            // This is the Thursday caption.
            ctxt.WriteElementData( CaptionThursdayButton );
            // This is the Friday caption.
            ctxt.WriteElementData( CaptionFridayButton );
            // This is the Saturday caption.
            ctxt.WriteElementData( CaptionSaturdayButton );
            // This is the Sunday caption.
            ctxt.WriteElementData( CaptionSundayButton );

            // Titles Bedienoberfläche

            // ZeitSchaltUhr
            ctxt.WriteElementData( CaptionTitleChannel );
            // This is the switch time number title.
            ctxt.WriteElementData( CaptionTitleSwitchTimeNumber );
            // This is the switch time title.
            ctxt.WriteElementData( CaptionTitleSwitchTime );
            // This is the switch value title.
            ctxt.WriteElementData( CaptionTitleSwitchValue );

            // RTC
            ctxt.WriteElementData( CaptionTitleValue );

            // Szenen
            ctxt.WriteElementData( CaptionTitleSceneNumber );

            // Thermostat
            ctxt.WriteElementData( CaptionTitleThermostatMode );

            // Fixtexte Bedienoberflächenelemente

            // Zweiflächenwippe
            ctxt.WriteElementData( CaptionValueOffUp );
            // The two rocker texts are written off/up first, then on/down.
            ctxt.WriteElementData( CaptionValueOnDown );

            // Thermostat
            ctxt.WriteElementData( CaptionValueAbsent );
            // This is the present caption.
            ctxt.WriteElementData( CaptionValuePresent );
            // This is the night caption.
            ctxt.WriteElementData( CaptionValueNight );
            // This is the freeze/heat protection caption.
            ctxt.WriteElementData( CaptionValueFreezeHeatProtection );
            // This is the off caption.
            ctxt.WriteElementData( CaptionValueOff );

            // Zeitschaltuhr
            ctxt.WriteElementData( CaptionSwitchingChannel );
            // This is the switching time caption.
            ctxt.WriteElementData( CaptionSwitchingTime );
            // This is the weekdays caption.
            ctxt.WriteElementData( CaptionWeekdays );
            // This is the switching value caption.
            ctxt.WriteElementData( CaptionSwitchingValue );
            // This is the scene number caption.
            ctxt.WriteElementData( CaptionSceneNr );
            // This caption is for a locked time switch.
            ctxt.WriteElementData( CaptionTimeSwitchLocked );
            // This message asks whether changed values should be saved.
            ctxt.WriteElementData( TextSaveChangedValues );

            // Recorder
            ctxt.WriteElementData( CaptionIntervalEndBehavior );
            // This caption is for stopping the recording.
            ctxt.WriteElementData( CaptionStopRecording );
            // This caption is for continuous mode.
            ctxt.WriteElementData( CaptionContinuousMode );
            // This caption is for the operating mode.
            ctxt.WriteElementData( CaptionOperatingMode );
            // This is the play button caption.
            ctxt.WriteElementData( CaptionPlayButton );
            // This is the record button caption.
            ctxt.WriteElementData( CaptionRecordButton );
            // This is the stop button caption.
            ctxt.WriteElementData( CaptionStopButton );
            // This caption is for deleting records.
            ctxt.WriteElementData( CaptionDeleteRecords );
            // This caption is for the record history.
            ctxt.WriteElementData( CaptionRecordHistory );
            // This caption is for the history start.
            ctxt.WriteElementData( CaptionHistoryStart );
            // This caption is for the history stop.
            ctxt.WriteElementData( CaptionHistoryStop );
            // This caption is for the number of records.
            ctxt.WriteElementData( CaptionNumberOfRecords );
            // This message says the data is not up to date.
            ctxt.WriteElementData( TextDataNotUpToDate );

            // Thermostat
            ctxt.WriteElementData( CaptionModeComfort );
            // This is the stand-by mode caption.
            ctxt.WriteElementData( CaptionModeStandBy );
            // This is the night mode caption.
            ctxt.WriteElementData( CaptionModeNight );
            // This is the comfort extension caption.
            ctxt.WriteElementData( CaptionModeComfortExtension );
            // This is the room temperature caption.
            ctxt.WriteElementData( CaptionRoomTemperature );
            // This is the state caption.
            ctxt.WriteElementData( CaptionState );
            // This is the frost/heat protection caption.
            ctxt.WriteElementData( CaptionFrostHeatProtection );

            // Szenen
            ctxt.WriteElementData( TextSceneStored );
            // This message says a scene is being stored.
            ctxt.WriteElementData( TextSceneStoring );
            // This message says a scene was deleted.
            ctxt.WriteElementData( TextSceneDeleted );
            // This message says a scene was canceled.
            ctxt.WriteElementData( TextSceneCanceled );

            // Dialog

            ctxt.WriteElementData( TextReadValues);
            // This message says programming mode was activated.
            ctxt.WriteElementData( TextProgrammingModeActivated);
            // This message says programming mode was left.
            ctxt.WriteElementData( TextProgrammingModeLeft);

            // Systemeinstellungen
            ctxt.WriteElementData( CaptionButtonVersions);
            // This is the configuration version caption.
            ctxt.WriteElementData( CaptionConfigurationVersion);
            // This is the application version caption.
            ctxt.WriteElementData( CaptionApplicationVersion);
            // This is the firmware version caption.
            ctxt.WriteElementData( CaptionFirmwareBauVersion);

            // Beschriftung Systemeinstellungen
            ctxt.WriteElementData( CaptionSystemButton);
            // This is the stand-by button caption.
            ctxt.WriteElementData( CaptionStandByButton);
            // This is the cleaning button caption.
            ctxt.WriteElementData( CaptionCleaningButton);
            // This is the service button caption.
            ctxt.WriteElementData( CaptionServiceButton);
            // This is the password button caption.
            ctxt.WriteElementData( CaptionPasswordButton);
            // This is the system info button caption.
            ctxt.WriteElementData( CaptionSystemInfoButton);
            // This is the close button caption.
            ctxt.WriteElementData( CaptionCloseButton);
            // This is the OK button caption.
            ctxt.WriteElementData( CaptionOKButton);
            // This is the cancel button caption.
            ctxt.WriteElementData( CaptionCancelButton);
            // This is the yes button caption.
            ctxt.WriteElementData( CaptionYesButton);
            // This is the no button caption.
            ctxt.WriteElementData( CaptionNoButton);
            // This is the save button caption.
            ctxt.WriteElementData( CaptionSaveButton);
            // This caption asks for the password.
            ctxt.WriteElementData( CaptionEnterPassword);
            // This caption is shown while system information is read.
            ctxt.WriteElementData( CaptionReadingSystemInformation);
            // This caption is shown while system information is written.
            ctxt.WriteElementData( CaptionWritingSystemInformation);

            // The system messages follow the system captions.
            ctxt.WriteElementData( TextLanguageChanged);
            // This message says the language was not changed.
            ctxt.WriteElementData( TextLanguageNotChanged);
            // This message is for an invalid password.
            ctxt.WriteElementData( TextInvalidPassword);
            // This message reports a BCU reset.
            ctxt.WriteElementData( TextBcuReset);
            // This message reports a bus power failure.
            ctxt.WriteElementData( TextBusPowerFail);
            // This message asks to clean the display.
            ctxt.WriteElementData( TextCleanDisplay);
            // This message confirms that calibration is done.
            ctxt.WriteElementData( TextCalibrationDone);
			// This warning is shown before a script runs.
			ctxt.WriteElementData( TextWarningScriptExecute);

            // Erfolgsmeldungen

            ctxt.WriteElementData( DialogTextConfiguationNotRead);

            // This dialog text confirms that the configuration was read.
            ctxt.WriteElementData( DialogTextConfigurationRead);
            // This dialog text is for an invalid time.
            ctxt.WriteElementData( DialogTextInvalidTime);
            // This dialog text is for an invalid value.
            ctxt.WriteElementData( DialogTextInvalidValue);
            // This dialog text is for an invalid scene number.
            ctxt.WriteElementData( DialogTextInvalidSceneNumber);
            // This dialog text is for a touch panel restart.
            ctxt.WriteElementData( DialogTextTouchPanelRestart);
            // This dialog text is for an application restart.
            ctxt.WriteElementData( DialogTextApplicationRestart);
            // This dialog text says the configuration was not written.
            ctxt.WriteElementData( DialogTextConfigurationNotWritten);

            // The slideshow and script failure texts follow the configuration texts.
            ctxt.WriteElementData( DialogTextSlideshowNotRead);
            // This dialog text says the slideshow was not written.
            ctxt.WriteElementData( DialogTextSlideshowNotWritten);
            // This dialog text says the script file was not executed.
            ctxt.WriteElementData( DialogTextScriptFileNotExecuted);

            // The invalid URL text comes right before the server page texts.
            ctxt.WriteElementData( TextInvalidUrl);

            // Fixtext Serverseite editieren
            ctxt.WriteElementData( TextEditBrowserLink );
            // This text offers to change the server page for all languages.
            ctxt.WriteElementData( TextChangeBrowserLinkForAllLanguages );

			// Copy-Mode
			ctxt.WriteElementData( TextCopyApplicationFirmware );

			// Button Neustart Applikation
			ctxt.WriteElementData( CaptionButtonRestartApplication );

			// Button Bus-Reset
			ctxt.WriteElementData( CaptionButtonRebootDevice );

			// Allokiere Kommunikationsobjekte für Steuerung der Sichtbarkeit von Inbetriebnahme-Seiten
            ushort dataSize, associationTableSize;
            // Allocates the communication objects for VisibleCommunicationObjects. Their data size
            // and association table size come back as out values. These are the objects whose
            // indexes were invalidated at the start.
            ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out dataSize, out associationTableSize);
			// Both sizes are written as two 16-bit values after the last text, data size first.
			ctxt.WriteElementData(dataSize);
			// The association table size is the last data field of the record.
			ctxt.WriteElementData(associationTableSize);

            // Fills in the header's size field at the offset kept from the header call. This must
            // stay the final call so that the size covers every field written above, including the
            // two communication object sizes.
            ctxt.PatchElementSize( elementOffset );
        }
	}
}
