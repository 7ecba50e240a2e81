using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using FileHandling.Logging;

namespace Configuration
{
    /// <summary>
    /// The panel's configuration, read from the image folder the ETS plug-in writes: config.hex
    /// (Intel HEX from address 0x4800, a stream of elements [u16 size][u8 ParamDesc][data], all
    /// values big-endian, texts as u16 references) and txt\ (one file per language). Changes made
    /// at run time (language, volumes, time settings, scene values, texts) are kept in the
    /// current-configuration folder and laid over the image by the next Read, as long as the
    /// image is the same.
    /// </summary>
    public class Config
    {
        #region Constants
        /// <summary>
        /// Image format version this runtime reads (major in the high byte, minor in the low).
        /// Not a const: callers cast it to byte to show the minor version.
        /// </summary>
        public static readonly ushort cwExpectedConfigurationVersion = 0x0203;

        private const string m_cstrFileNameImage = "config.hex";
        private const string m_cstrDirectoryTexts = "txt";
        private const string m_cstrFileNameChanges = "Changes.txt";
        private const string m_cstrFileNameLogFile = "LogFile.txt";
        private const int m_csdwImageAddress = 0x4800;
        /// <summary>
        /// The configurator's mark for texts it does not show (e.g. file names); it is not part
        /// of the text.
        /// </summary>
        private const string m_cstrInvisibleMarker = "$Invisible$";

        /// <summary>
        /// General settings fields that are changed at run time.
        /// </summary>
        private static readonly string[] m_castrChangeableSettings = { "wLanguageID", "boButtonFeedback", "enButtonFeedbackVolume", "boAutomaticSummerWinterAdjust", "boTimeSynchronisation" };
        #endregion

        #region Attributes
        public List<Page> clPages;
        public ushort wManufacturerCode;
        public ushort wApplicationId;

        private string m_strEtsPlugInDirectory;
        private string m_strCurrentConfigurationDirectory;
        private FileLoggerTxt m_clLogFile;

        /// <summary>
        /// Image data from address 0x4800 on and the read position in it.
        /// </summary>
        private byte[] m_abImage;
        private int m_sdwPosition;

        /// <summary>
        /// Texts per language (index = language ID), by text reference, and the language names.
        /// </summary>
        private List<Dictionary<ushort, string>> m_aclTexts;
        private List<string> m_astrLanguageNames;
        private ushort m_wLanguageID;

        private ushort m_wNextStateMachineInstance;

        /// <summary>
        /// Run-time changes by key: a field name, "Scene" and the scene index, or language and
        /// text reference ("1.25"); the key "config.hex" holds the time stamp of the image they
        /// belong to.
        /// </summary>
        private Dictionary<string, string> m_clChanges;
        private GeneralSettings m_clGeneralSettings;
        private AlarmModule m_clAlarmModule;
        private SceneConfiguration m_clSceneConfiguration;
        /// <summary>
        /// Scene philosophy of the general settings: scenes are scene numbers sent on the bus
        /// (new concept) instead of the panel's scenes.
        /// </summary>
        private bool m_boSceneNumbers;
        #endregion

        #region Constructors
        /// <param name="strEtsPlugInDirectory">Folder of the image the ETS plug-in wrote.</param>
        /// <param name="strCurrentConfigurationDirectory">Folder for the run-time changes.</param>
        /// <param name="enLogLevel">Log level of the configuration's log file.</param>
        public Config(string strEtsPlugInDirectory, string strCurrentConfigurationDirectory, LogLevel enLogLevel)
        {
            m_strEtsPlugInDirectory = strEtsPlugInDirectory;
            m_strCurrentConfigurationDirectory = strCurrentConfigurationDirectory;
            Directory.CreateDirectory(strCurrentConfigurationDirectory);
            m_clLogFile = new FileLoggerTxt(Path.Combine(strCurrentConfigurationDirectory, m_cstrFileNameLogFile), enLogLevel);
            clPages = new List<Page>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reads the image and lays the run-time changes over it. An image of another format
        /// version is refused with a <see cref="ConfigurationException"/>.
        /// </summary>
        public void Read()
        {
            try
            {
                string strImageFile = Path.Combine(m_strEtsPlugInDirectory, m_cstrFileNameImage);
                m_abImage = abReadIntelHex(strImageFile);
                ReadTexts(Path.Combine(m_strEtsPlugInDirectory, m_cstrDirectoryTexts));

                // Changes written for an earlier image are dropped.
                string strTimeStamp = File.GetLastWriteTime(strImageFile).Ticks.ToString();
                m_clChanges = new Dictionary<string, string>();
                string strChangesFile = Path.Combine(m_strCurrentConfigurationDirectory, m_cstrFileNameChanges);
                if (File.Exists(strChangesFile))
                {
                    foreach (KeyValuePair<string, string> clLine in aclReadLines(strChangesFile))
                    {
                        m_clChanges[clLine.Key] = clLine.Value;
                    }
                }
                if (!m_clChanges.ContainsKey(m_cstrFileNameImage) || m_clChanges[m_cstrFileNameImage] != strTimeStamp)
                {
                    m_clChanges.Clear();
                    m_clChanges[m_cstrFileNameImage] = strTimeStamp;
                }
                foreach (KeyValuePair<string, string> clChange in m_clChanges)
                {
                    if (char.IsDigit(clChange.Key[0]))
                    {
                        string[] astrKey = clChange.Key.Split('.');
                        m_aclTexts[int.Parse(astrKey[0])][ushort.Parse(astrKey[1])] = clChange.Value;
                    }
                }

                // Start indicator: caption (not used), version, manufacturer and application;
                // all pages follow inside it.
                m_sdwPosition = 0;
                ParamDesc enParamDesc;
                int sdwEnd = sdwReadElementHeader(m_abImage.Length, out enParamDesc);
                if (sdwEnd < 0 || enParamDesc != ParamDesc.StartIndicator)
                {
                    throw new ConfigurationException("The configuration has no start indicator.");
                }
                m_sdwPosition += 2;
                ushort wVersion = wReadWord();
                if (wVersion != cwExpectedConfigurationVersion)
                {
                    throw new ConfigurationException("Configuration version " + (wVersion >> 8) + "." + (wVersion & 0xFF) + " cannot be read, version " + (cwExpectedConfigurationVersion >> 8) + "." + (cwExpectedConfigurationVersion & 0xFF) + " is expected.");
                }
                wManufacturerCode = wReadWord();
                wApplicationId = wReadWord();

                // Texts before the general settings (the captions of the start indicator and of
                // the first page) are taken in language 0, the language is not known before.
                m_wLanguageID = 0;
                m_wNextStateMachineInstance = 0;
                m_clGeneralSettings = null;
                m_clAlarmModule = null;
                m_clSceneConfiguration = null;
                clPages = new List<Page>();
                int sdwPageEnd;
                while ((sdwPageEnd = sdwReadElementHeader(sdwEnd, out enParamDesc)) >= 0)
                {
                    // Page: caption, visible, page ID, back page ID, shortcut bar, password
                    // protection and user, then its units. Sub-pages follow their page as
                    // pages of their own.
                    Page clPage = new Page();
                    clPage.enParamDesc = enParamDesc;
                    clPage.strCaption = strReadText();
                    m_sdwPosition++;
                    clPage.wPageID = wReadWord();
                    clPage.wParentPageID = wReadWord();
                    clPage.boShortcutBar = boReadBool();
                    clPage.boPasswordProtection = boReadBool();
                    clPage.wPasswordUser = wReadWord();
                    ReadInteractionUnits(clPage.clInteractionUnits, sdwPageEnd);
                    clPages.Add(clPage);
                    m_sdwPosition = sdwPageEnd;
                }
                m_clLogFile.WriteLine("Configuration read: " + clPages.Count + " pages, language " + m_wLanguageID, LogCategory.Info);
            }
            catch (Exception clException)
            {
                throw new ConfigurationException("Reading the configuration from " + m_strEtsPlugInDirectory + " failed.", clException);
            }
        }

        /// <summary>
        /// Keeps the current language, signalling and time settings and scene values, together
        /// with the changed texts, in the current-configuration folder.
        /// </summary>
        public void Write()
        {
            try
            {
                foreach (string strField in m_castrChangeableSettings)
                {
                    m_clChanges[strField] = typeof(GeneralSettings).GetField(strField).GetValue(m_clGeneralSettings).ToString();
                }
                if (m_clAlarmModule != null)
                {
                    m_clChanges["enVolume"] = m_clAlarmModule.enVolume.ToString();
                }
                if (m_clSceneConfiguration != null)
                {
                    for (int sdwScene = 0; sdwScene < m_clSceneConfiguration.aclScenes.Length; sdwScene++)
                    {
                        StringBuilder clValues = new StringBuilder();
                        for (int sdwIndex = 0; sdwIndex < m_clSceneConfiguration.aclSceneValueObjects.Length; sdwIndex++)
                        {
                            SceneConfiguration.SceneValue clValue = m_clSceneConfiguration.aclScenes[sdwScene][sdwIndex];
                            clValues.Append(((m_clSceneConfiguration.aclSceneValueObjects[sdwIndex].enSceneValueType == SceneValueType.Value1Bit) ? (byte)clValue.enSceneValue1Bit : (byte)clValue.enSceneValue8Bit).ToString("X2"));
                        }
                        m_clChanges["Scene" + sdwScene] = clValues.ToString();
                    }
                }
                using (StreamWriter clWriter = new StreamWriter(Path.Combine(m_strCurrentConfigurationDirectory, m_cstrFileNameChanges), false, new UTF8Encoding(false)))
                {
                    foreach (KeyValuePair<string, string> clChange in m_clChanges)
                    {
                        clWriter.WriteLine(clChange.Key + "\t" + clChange.Value.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"));
                    }
                }
            }
            catch (Exception clException)
            {
                throw new ConfigurationException("Writing the configuration changes failed.", clException);
            }
        }

        /// <summary>
        /// Changes a text in one language, or in all languages for bLanguage 0xFF, and keeps the
        /// change. Units that show the text keep their old copy until the next Read.
        /// </summary>
        public void ChangeText(ushort wTextRef, string strText, byte bLanguage)
        {
            for (int sdwLanguage = 0; sdwLanguage < m_aclTexts.Count; sdwLanguage++)
            {
                if (bLanguage == 0xFF || bLanguage == sdwLanguage)
                {
                    m_aclTexts[sdwLanguage][wTextRef] = strText;
                    m_clChanges[sdwLanguage + "." + wTextRef] = strText;
                }
            }
            Write();
        }

        /// <summary>
        /// Name of a language of the configuration; null if there is no such language.
        /// </summary>
        public string strGetLanguageName(ushort wLanguageID)
        {
            return (wLanguageID < m_astrLanguageNames.Count) ? m_astrLanguageNames[wLanguageID] : null;
        }
        #endregion

        #region Reading of the elements
        /// <summary>
        /// Reads the units of a page or container up to sdwEnd; elements the panel does not
        /// show or handle through the configuration are skipped.
        /// </summary>
        private void ReadInteractionUnits(List<InteractionUnit> clInteractionUnits, int sdwEnd)
        {
            ParamDesc enParamDesc;
            int sdwElementEnd;
            while ((sdwElementEnd = sdwReadElementHeader(sdwEnd, out enParamDesc)) >= 0)
            {
                InteractionUnit clInteractionUnit = null;
                ushort wCaption = wReadWord();
                switch (enParamDesc)
                {
                    case ParamDesc.GeneralSettings:
                        clInteractionUnit = clReadGeneralSettings();
                        break;
                    case ParamDesc.AlarmGeneral:
                        // Maximum number of entries, sound, sound file (none for the standard
                        // sound), then the volume; the alarm messages follow.
                        m_clAlarmModule = new AlarmModule();
                        m_clAlarmModule.wMaxEntryCount = wReadWord();
                        m_sdwPosition++;
                        string strSoundFile = strReadText();
                        m_clAlarmModule.strSoundFile = (strSoundFile.Length > 0) ? Path.Combine(Path.Combine(m_strEtsPlugInDirectory, "alarm"), strSoundFile) : "";
                        m_clAlarmModule.enVolume = (Volume)bReadByte();
                        SetChangedField(m_clAlarmModule, "enVolume");
                        clInteractionUnit = m_clAlarmModule;
                        ReadInteractionUnits(clInteractionUnit.clInteractionUnits, sdwElementEnd);
                        break;
                    case ParamDesc.AlarmMessage:
                    case ParamDesc.TimerGeneral:
                    case ParamDesc.TimerChannel:
                    case ParamDesc.TimerSwitchTime:
                    case ParamDesc.PresenceSimulationGeneral:
                    case ParamDesc.PresenceSimulationChannel:
                    case ParamDesc.LogicGate:
                    case ParamDesc.LogicInput:
                    case ParamDesc.LogicOutput:
                    case ParamDesc.Locking:
                    case ParamDesc.Thermostat:
                        clInteractionUnit = clReadModule(enParamDesc, sdwElementEnd);
                        break;
                    case ParamDesc.SceneConfiguration:
                        clInteractionUnit = clReadSceneConfiguration(sdwElementEnd);
                        break;
                    case ParamDesc.PasswordUser:
                        PasswordUser clUser = new PasswordUser();
                        clUser.wUserID = wReadWord();
                        clUser.dwUserPassword = (uint)(wReadWord() << 16 | wReadWord());
                        clInteractionUnit = clUser;
                        break;
                    case ParamDesc.SwitchControl:
                        // Visible, view modes, symbols and markings of the states on, off and
                        // auto (not used), symbols and markings (not used) of the keys, view mode
                        // of the keys, lock settings (not used), first external and internal object.
                        SwitchControl clSwitchControl = new SwitchControl();
                        clSwitchControl.boVisible = boReadBool();
                        m_sdwPosition += 15;
                        clSwitchControl.wSymbolButtonOnFileRef = wReadWord();
                        clSwitchControl.wSymbolButtonOffFileRef = wReadWord();
                        m_sdwPosition += 4;
                        clSwitchControl.enViewMode = (ViewMode)bReadByte();
                        m_sdwPosition += 4;
                        clSwitchControl.wObjectReferenceExternal = wReadWord();
                        clSwitchControl.wObjectReferenceInternal = wReadWord();
                        clInteractionUnit = clSwitchControl;
                        break;
                    case ParamDesc.ThermostatControl:
                        // Visible, output objects (KNX mode object = 1), active modes, symbols
                        // and markings (not used) of the keys, view mode, lock settings (not
                        // used), first external and internal object.
                        ThermostatControl clThermostatControl = new ThermostatControl();
                        clThermostatControl.boVisible = boReadBool();
                        clThermostatControl.boModeObject = boReadBool();
                        clThermostatControl.bActiveThermostatModes = bReadByte();
                        clThermostatControl.wSymbolButtonOnFileRef = wReadWord();
                        clThermostatControl.wSymbolButtonOffFileRef = wReadWord();
                        m_sdwPosition += 4;
                        clThermostatControl.enViewMode = (ViewMode)bReadByte();
                        m_sdwPosition += 4;
                        clThermostatControl.wObjectReferenceExternal = wReadWord();
                        clThermostatControl.wObjectReferenceInternal = wReadWord();
                        clInteractionUnit = clThermostatControl;
                        break;
                    case ParamDesc.Container:
                    case ParamDesc.Button:
                    case ParamDesc.BoolState:
                    case ParamDesc.ValueState:
                    case ParamDesc.ValueView:
                    case ParamDesc.ValueSet:
                        // Visible, then four words that are not used.
                        bool boVisible = boReadBool();
                        m_sdwPosition += 8;
                        switch (enParamDesc)
                        {
                            case ParamDesc.Container:
                                clInteractionUnit = new TContainer();
                                ReadInteractionUnits(clInteractionUnit.clInteractionUnits, sdwElementEnd);
                                break;
                            case ParamDesc.Button:
                                clInteractionUnit = clReadButton(wCaption);
                                break;
                            case ParamDesc.BoolState:
                                // Symbols on and off, captions on and off (not used), view mode.
                                BoolState clBoolState = new BoolState();
                                clBoolState.wOnSymbolFileRef = wReadWord();
                                clBoolState.wOffSymbolFileRef = wReadWord();
                                m_sdwPosition += 4;
                                clBoolState.enViewMode = (ViewMode)bReadByte();
                                clBoolState.boTouchUpdate = boReadBool();
                                clInteractionUnit = clBoolState;
                                break;
                            case ParamDesc.ValueState:
                                clInteractionUnit = new ValueState();
                                clInteractionUnit.boTouchUpdate = boReadBool();
                                break;
                            case ParamDesc.ValueView:
                                clInteractionUnit = clReadValueView(new ValueView());
                                break;
                            case ParamDesc.ValueSet:
                                clInteractionUnit = clReadValueSet();
                                break;
                        }
                        clInteractionUnit.boVisible = boVisible;
                        if (enParamDesc != ParamDesc.Container)
                        {
                            // The last two words: first external and first internal object.
                            m_sdwPosition = sdwElementEnd - 4;
                            clInteractionUnit.wObjectReferenceExternal = wReadWord();
                            clInteractionUnit.wObjectReferenceInternal = wReadWord();
                        }
                        break;
                }
                if (clInteractionUnit != null)
                {
                    clInteractionUnit.enParamDesc = enParamDesc;
                    clInteractionUnit.strCaption = strGetText(wCaption);
                    clInteractionUnits.Add(clInteractionUnit);
                }
                m_sdwPosition = sdwElementEnd;
            }
        }

        /// <summary>
        /// Button: symbols and markings left and right, view mode, control philosophy, function,
        /// value, scene number, destination page, browser link, lock settings. A button pair
        /// takes two state machine instances.
        /// </summary>
        private TButton clReadButton(ushort wCaption)
        {
            TButton clButton = new TButton();
            clButton.wCaptionReference = wCaption;
            clButton.wSymbolButtonOnFileRef = wReadWord();
            clButton.wSymbolButtonOffFileRef = wReadWord();
            m_sdwPosition += 4;
            clButton.enViewMode = (ViewMode)bReadByte();
            clButton.enControlPhilosophy = (ButtonControlPhilosophy)bReadByte();
            clButton.enFunction = (ButtonFunction)bReadByte();
            clButton.bValue = bReadByte();
            clButton.bSceneNumber = bReadByte();
            clButton.wDestinationPageID = wReadWord();
            clButton.wBrowserLinkReference = wReadWord();
            clButton.strBrowserLink = strGetText(clButton.wBrowserLinkReference);
            m_sdwPosition++;
            clButton.boLockable = boReadBool();
            m_sdwPosition += 2;
            clButton.enLockBehavior = (LockBehavior)bReadByte();
            clButton.boSendOnUnlock = boReadBool();
            clButton.wStateMachineInstance = m_wNextStateMachineInstance;
            m_wNextStateMachineInstance += (ushort)((clButton.enControlPhilosophy == ButtonControlPhilosophy.TwoButtons) ? 2 : 1);
            return clButton;
        }

        /// <summary>
        /// Value view: prefix (not used), suffix, datapoint type, field width with the leading
        /// zeros flag, decimal places, factor, offset, view format, touch update.
        /// </summary>
        private ValueView clReadValueView(ValueView clValueView)
        {
            m_sdwPosition += 2;
            clValueView.strSuffix = strReadText();
            clValueView.enDatapointType = (DataPointTypeValueView)bReadByte();
            clValueView.bFieldWidth = (byte)(bReadByte() & 0x0F);
            clValueView.bDecimalPlaces = bReadByte();
            clValueView.flFactor = flReadFloat();
            clValueView.flOffset = flReadFloat();
            clValueView.enViewFormat = (ViewFormat)bReadByte();
            clValueView.boTouchUpdate = boReadBool();
            return clValueView;
        }

        /// <summary>
        /// Value set: the value view, limits, step, initial value, a filter byte (not used) and
        /// the button pair's symbols, markings (not used), view mode and lock settings.
        /// </summary>
        private ValueSet clReadValueSet()
        {
            ValueSet clValueSet = (ValueSet)clReadValueView(new ValueSet());
            clValueSet.flLowerLimit = flReadFloat();
            clValueSet.flUpperLimit = flReadFloat();
            clValueSet.flStepSize = flReadFloat();
            clValueSet.flInitialValue = flReadFloat();
            m_sdwPosition++;
            clValueSet.clButton = new TButton();
            clValueSet.clButton.boVisible = true;
            clValueSet.clButton.wSymbolButtonOnFileRef = wReadWord();
            clValueSet.clButton.wSymbolButtonOffFileRef = wReadWord();
            m_sdwPosition += 4;
            clValueSet.clButton.enViewMode = (ViewMode)bReadByte();
            clValueSet.clButton.boLockable = boReadBool();
            m_sdwPosition += 2;
            clValueSet.clButton.enLockBehavior = (LockBehavior)bReadByte();
            clValueSet.clButton.boSendOnUnlock = boReadBool();
            return clValueSet;
        }

        /// <summary>
        /// Function modules and their parts, in the order of the configurator's CreateImage
        /// methods: their settings, first external and first internal object, then the parts
        /// they hold (timer channels and their switch times, presence simulation channels, logic
        /// inputs and output). Settings the panel does not use are skipped.
        /// </summary>
        private InteractionUnit clReadModule(ParamDesc enParamDesc, int sdwEnd)
        {
            InteractionUnit clModule;
            switch (enParamDesc)
            {
                case ParamDesc.AlarmMessage:
                    // Pop-up, a word not used, alert type (text = 1) and trigger, buzzer,
                    // confirmation, external confirmation, page, history.
                    TAlarmMessage clMessage = new TAlarmMessage();
                    clMessage.boGeneratePopUp = boReadBool();
                    m_sdwPosition += 2;
                    clMessage.boTextAlert = boReadBool();
                    clMessage.boAlertTrigger = boReadBool();
                    clMessage.boBuzzer = boReadBool();
                    clMessage.enBuzzerTimeout = (BuzzerTimeout)bReadByte();
                    clMessage.boSendOnConfirmation = boReadBool();
                    clMessage.boConfirmationValue = boReadBool();
                    clMessage.strConfirmationText = strReadText();
                    clMessage.boExternalConfirmation = boReadBool();
                    clMessage.boExternalConfirmationTrigger = boReadBool();
                    clMessage.wPageID = wReadWord();
                    clMessage.boHistoryEntry = boReadBool();
                    clMessage.wMaxEntryCount = wReadWord();
                    clMessage.boAppearEntry = boReadBool();
                    clMessage.boDisAppearEntry = boReadBool();
                    clMessage.boConfirmationEntry = boReadBool();
                    clModule = clMessage;
                    break;
                case ParamDesc.TimerGeneral:
                    // User edit, lockable, a word not used.
                    TimerGeneral clTimer = new TimerGeneral();
                    clTimer.boEnableUserEdit = boReadBool();
                    clTimer.boLockable = boReadBool();
                    m_sdwPosition += 2;
                    clModule = clTimer;
                    break;
                case ParamDesc.TimerChannel:
                    // Function, scene function, value type and sub-type (the switch times hold
                    // the converted value), thermostat mode object (KNX = 1), lock settings with
                    // a word not used.
                    TimerChannel clChannel = new TimerChannel();
                    clChannel.enFunction = (TimeChannelFunc)bReadByte();
                    clChannel.enSceneFunction = (ButtonFunction)bReadByte();
                    clChannel.enValueType = (DataPointTypeValueView)bReadByte();
                    m_sdwPosition++;
                    clChannel.boThermostatModeObject = boReadBool();
                    clChannel.boLockable = boReadBool();
                    m_sdwPosition += 2;
                    clChannel.enLockBehavior = (LockBehavior)bReadByte();
                    clChannel.boSendOnUnlock = boReadBool();
                    clChannel.boSceneNumbers = m_boSceneNumbers;
                    clModule = clChannel;
                    break;
                case ParamDesc.TimerSwitchTime:
                    // Value, time (hours, minutes, seconds), weekdays; no objects.
                    TimerSwitchTime clSwitchTime = new TimerSwitchTime();
                    clSwitchTime.dwValue = (uint)wReadWord() << 16 | wReadWord();
                    clSwitchTime.stSwitchTime = new TimeSpan(bReadByte(), bReadByte(), bReadByte());
                    clSwitchTime.bWeekDays = bReadByte();
                    return clSwitchTime;
                case ParamDesc.PresenceSimulationGeneral:
                    PresenceSimulationGeneral clPresenceSimulation = new PresenceSimulationGeneral();
                    clPresenceSimulation.enRecordingSpan = (RecordingSpan)bReadByte();
                    clPresenceSimulation.enRecordingMode = (Timing.RecordingMode)bReadByte();
                    clPresenceSimulation.enStartDelay = (StartDelay)bReadByte();
                    clModule = clPresenceSimulation;
                    break;
                case ParamDesc.PresenceSimulationChannel:
                    // Data type.
                    m_sdwPosition++;
                    clModule = new PresenceSimulationChannel();
                    break;
                case ParamDesc.LogicGate:
                    // Gate type, output trigger (always = 1), delay, filter (only off = 1), lock
                    // settings with a word not used.
                    LogicGate clGate = new LogicGate();
                    clGate.enGateType = (GateType)bReadByte();
                    clGate.boOutputAlways = boReadBool();
                    clGate.boDelayEnable = boReadBool();
                    clGate.wOutputDelay = wReadWord();
                    clGate.boFilterEnable = boReadBool();
                    clGate.boFilterOnlyOff = boReadBool();
                    clGate.boLockable = boReadBool();
                    m_sdwPosition += 2;
                    clGate.enLockBehavior = (LockBehavior)bReadByte();
                    clGate.boSendOnUnlock = boReadBool();
                    clModule = clGate;
                    break;
                case ParamDesc.LogicInput:
                    // Inverted, state after reset, object type (the object reference that is
                    // set tells).
                    LogicInput clInput = new LogicInput();
                    clInput.boInverted = boReadBool();
                    clInput.boStateAfterReset = boReadBool();
                    m_sdwPosition++;
                    clModule = clInput;
                    break;
                case ParamDesc.LogicOutput:
                    LogicOutput clOutput = new LogicOutput();
                    clOutput.boInverted = boReadBool();
                    m_sdwPosition++;
                    clModule = clOutput;
                    break;
                case ParamDesc.Locking:
                    // A word not used, lock trigger.
                    m_sdwPosition += 2;
                    LockModule clLockModule = new LockModule();
                    clLockModule.enLockTrigger = (LockTrigger)bReadByte();
                    clModule = clLockModule;
                    break;
                default:
                    clModule = clReadThermostat();
                    break;
            }
            clModule.wObjectReferenceExternal = wReadWord();
            clModule.wObjectReferenceInternal = wReadWord();
            ReadInteractionUnits(clModule.clInteractionUnits, sdwEnd);
            return clModule;
        }

        /// <summary>
        /// Thermostat, in the order of the configurator's Thermostat.CreateImage: channel 1 is
        /// its base channel, channel 2 the second level or cooling.
        /// </summary>
        private Thermostat clReadThermostat()
        {
            Thermostat clThermostat = new Thermostat();
            // Room temperature and heat/cool mode display.
            m_sdwPosition += 2;
            clThermostat.enHeatCool = (HeatCool)bReadByte();
            clThermostat.enModeCh1 = (HeatCoolMode)bReadByte();
            clThermostat.enModeCh2 = (HeatCoolMode)bReadByte();
            clThermostat.bProportionalCh1 = bReadByte();
            clThermostat.bIntegralCh1 = bReadByte();
            clThermostat.bHysteresisCh1 = bReadByte();
            clThermostat.bProportionalCh2 = bReadByte();
            clThermostat.bIntegralCh2 = bReadByte();
            clThermostat.bHysteresisCh2 = bReadByte();
            clThermostat.bNominalBase = bReadByte();
            clThermostat.bNominalStandByHeat = bReadByte();
            clThermostat.bNominalStandByCool = bReadByte();
            clThermostat.bNominalNightHeat = bReadByte();
            clThermostat.bNominalNightCool = bReadByte();
            clThermostat.bFrostProtectionLevel = bReadByte();
            clThermostat.bHeatProtectionLevel = bReadByte();
            clThermostat.bDeadZoneHeatCool = bReadByte();
            clThermostat.bLevelGap = bReadByte();
            // KNX mode object, common mapping, switch object: 1 each.
            clThermostat.boModeObject = boReadBool();
            clThermostat.boHeatCoolMappingCommon = boReadBool();
            clThermostat.boSwitchHeatCoolObject = boReadBool();
            // Comfort extension.
            m_sdwPosition++;
            clThermostat.bStartUpMode = bReadByte();
            // Valve protection and on time.
            m_sdwPosition += 2;
            clThermostat.boExternalTempSensor = boReadBool();
            // Automatic sending of the temperature.
            m_sdwPosition++;
            clThermostat.boTempOffsetDecrease = boReadBool();
            clThermostat.bTempOffset = bReadByte();
            // Temperature cycle time.
            m_sdwPosition++;
            clThermostat.boOutputInvertedCh1 = boReadBool();
            clThermostat.boOutputInvertedCh2 = boReadBool();
            // Automatic and cyclic sending of the control values.
            m_sdwPosition += 2;
            clThermostat.bOutputCycleTime = bReadByte();
            // Output filter.
            m_sdwPosition++;
            clThermostat.bOutputMinCh1 = bReadByte();
            clThermostat.bOutputMaxCh1 = bReadByte();
            clThermostat.bOutputMinCh2 = bReadByte();
            clThermostat.bOutputMaxCh2 = bReadByte();
            clThermostat.boNominalBaseReceive = boReadBool();
            // Set point adjustment, its four limits and the step size.
            m_sdwPosition += 6;
            clThermostat.boFanActive = boReadBool();
            // Fan automatic heat and cool, outputs, levels, hysteresis, after-ventilation.
            m_sdwPosition += 8;
            clThermostat.boWarmStartByWaterTemperature = boReadBool();
            // Warm start temperature and delay, cyclic fan on, off and on time.
            m_sdwPosition += 5;
            return clThermostat;
        }

        /// <summary>
        /// Scene module: mode, delay, reaction to remote calls, then a SceneDatatypeValue element
        /// (caption, one value type per channel, first object of the channels, object count) and
        /// one SceneValue element per scene (caption, number, one value per channel). Each
        /// channel has one object; they are numbered one after the other.
        /// </summary>
        private SceneConfiguration clReadSceneConfiguration(int sdwEnd)
        {
            m_clSceneConfiguration = new SceneConfiguration();
            m_clSceneConfiguration.enSceneMode = (SceneMode)bReadByte();
            m_clSceneConfiguration.bSceneDelay = bReadByte();
            m_clSceneConfiguration.enSceneCallRemote = (SceneCallRemote)bReadByte();
            List<SceneConfiguration.SceneValue[]> clScenes = new List<SceneConfiguration.SceneValue[]>();
            ParamDesc enParamDesc;
            int sdwElementEnd;
            while ((sdwElementEnd = sdwReadElementHeader(sdwEnd, out enParamDesc)) >= 0)
            {
                m_sdwPosition += 2;
                if (enParamDesc == ParamDesc.SceneDatatypeValue)
                {
                    m_clSceneConfiguration.aclSceneValueObjects = new SceneConfiguration.SceneValueObject[sdwElementEnd - 4 - m_sdwPosition];
                    ushort wObject = (ushort)(m_abImage[sdwElementEnd - 4] << 8 | m_abImage[sdwElementEnd - 3]);
                    for (int sdwIndex = 0; sdwIndex < m_clSceneConfiguration.aclSceneValueObjects.Length; sdwIndex++)
                    {
                        SceneConfiguration.SceneValueObject clSceneValueObject = new SceneConfiguration.SceneValueObject();
                        clSceneValueObject.enSceneValueType = (SceneValueType)bReadByte();
                        clSceneValueObject.wObjectReferenceExternal = (wObject == 0xFFFF) ? wObject : (ushort)(wObject + sdwIndex);
                        m_clSceneConfiguration.aclSceneValueObjects[sdwIndex] = clSceneValueObject;
                    }
                }
                else if (enParamDesc == ParamDesc.SceneValue)
                {
                    m_sdwPosition++;
                    string strChanged;
                    m_clChanges.TryGetValue("Scene" + clScenes.Count, out strChanged);
                    SceneConfiguration.SceneValue[] aclValues = new SceneConfiguration.SceneValue[m_clSceneConfiguration.aclSceneValueObjects.Length];
                    for (int sdwIndex = 0; sdwIndex < aclValues.Length; sdwIndex++)
                    {
                        byte bValue = (strChanged != null) ? byte.Parse(strChanged.Substring(2 * sdwIndex, 2), NumberStyles.HexNumber) : bReadByte();
                        aclValues[sdwIndex] = new SceneConfiguration.SceneValue();
                        aclValues[sdwIndex].enSceneValue1Bit = (SceneValue1Bit)bValue;
                        aclValues[sdwIndex].enSceneValue8Bit = (SceneValue8Bit)bValue;
                    }
                    clScenes.Add(aclValues);
                }
                m_sdwPosition = sdwElementEnd;
            }
            m_clSceneConfiguration.aclScenes = clScenes.ToArray();
            return m_clSceneConfiguration;
        }

        /// <summary>
        /// General settings, in the order of the configurator's GeneralSettings.CreateImage;
        /// fields the panel does not use are skipped.
        /// </summary>
        private GeneralSettings clReadGeneralSettings()
        {
            GeneralSettings clSettings = new GeneralSettings();
            m_clGeneralSettings = clSettings;
            clSettings.wNavigationHomePageID = wReadWord();
            clSettings.wStandardPageID = wReadWord();
            // Colour scheme.
            m_sdwPosition += 2;
            clSettings.wLanguageID = wReadWord();
            SetChangedField(clSettings, "wLanguageID");
            m_wLanguageID = clSettings.wLanguageID;
            clSettings.boLanguageRuntimeChangeable = boReadBool();

            clSettings.boEnableFTPDownload = boReadBool();
            clSettings.boFTPDownload = boReadBool();
            clSettings.strFTPUser = strReadText();
            clSettings.strFTPPassword = strReadText();
            // FTP host and port.
            m_sdwPosition += 4;
            // Character set: 1 = extended.
            clSettings.boCharacterSetExtended = (bReadByte() == 1);
            clSettings.strFontName = strReadText();
            // Font sizes and styles.
            m_sdwPosition += 6;

            clSettings.enOrientation = (Orientation)bReadByte();
            clSettings.bBrightnessActive = bReadByte();
            clSettings.enStandByMode = (StandByMode)bReadByte();
            clSettings.enStandByTimeout = (StandByTimeout)bReadByte();
            clSettings.bBrightnessStandBy = bReadByte();
            // Stand-by picture.
            m_sdwPosition += 2;
            clSettings.bStandByPictureChangeDelay = bReadByte();
            clSettings.boWakeUp = boReadBool();
            clSettings.boWakeUpLockable = boReadBool();
            m_sdwPosition += 2;
            clSettings.enPresence = (Presence)bReadByte();
            clSettings.boPresenceLockable = boReadBool();
            m_sdwPosition += 2;
            clSettings.enDisplayStandByOff = (DisplayStandByOff)bReadByte();
            clSettings.enNightReduction = (NightReduction)bReadByte();
            clSettings.bBrightnessNightReduction = bReadByte();
            clSettings.boButtonFeedback = boReadBool();
            clSettings.enButtonFeedbackVolume = (Volume)bReadByte();
            clSettings.enClockViewMode = (ClockViewMode)bReadByte();
            clSettings.boAutomaticSummerWinterAdjust = boReadBool();
            clSettings.boTimeSynchronisation = boReadBool();
            clSettings.boKNXTimeMaster = boReadBool();
            clSettings.enTimeDateAutoSend = (TimeDateAutoSend)bReadByte();
            // Scene philosophy: new concept = 1.
            m_boSceneNumbers = boReadBool();
            clSettings.enShutterPhilosophy = (ShutterPhilosophy)bReadByte();
            clSettings.enButtonFunctionLeft = (ButtonFunctionLeft)bReadByte();
            // Button order.
            m_sdwPosition++;

            clSettings.boPasswordProtectionSystemAll = boReadBool();
            clSettings.wPasswordUserSystemAll = wReadWord();
            // Commissioning, display.
            m_sdwPosition += 6;
            clSettings.boPasswordProtectionCalibration = boReadBool();
            clSettings.wPasswordUserCalibration = wReadWord();
            // Signalling, time and date, data exchange.
            m_sdwPosition += 9;
            clSettings.boPasswordProtectionScriptFile = boReadBool();
            clSettings.wPasswordUserScriptFile = wReadWord();
            // Three unused protections.
            m_sdwPosition += 9;
            clSettings.boPasswordProtectionEditBrowserLink = boReadBool();
            clSettings.wPasswordEditBrowserLink = wReadWord();

            clSettings.boDhcpEnable = boReadBool();
            clSettings.strIpAddress = strReadText();
            clSettings.strSubNetMask = strReadText();
            clSettings.strDefaultGateway = strReadText();
            clSettings.strDNS1 = strReadText();
            clSettings.strDNS2 = strReadText();
            clSettings.strWins1 = strReadText();
            clSettings.strWins2 = strReadText();
            clSettings.boProxyEnable = boReadBool();
            clSettings.strProxyAddress = strReadText();
            clSettings.strProxyPort = strReadText();
            clSettings.boProxyBypassLocal = boReadBool();
            // Start page and search page.
            m_sdwPosition += 4;

            clSettings.enNetworkStream = (NetworkStream)bReadByte();
            clSettings.strNetworkStreamURL = strReadText();
            clSettings.boNetworkStreamLockable = boReadBool();
            clSettings.enTimeoutNetworkStream = (TimeoutNetworkStream)bReadByte();
            clSettings.boDoorOpenerActive = boReadBool();
            clSettings.enDoorOpenerFunction = (ButtonFunction)bReadByte();
            clSettings.enDoorOpenerViewMode = (ViewMode)bReadByte();
            clSettings.wDoorOpenerSymbolReference = wReadWord();
            clSettings.strDoorOpenerCaption = strReadText();
            clSettings.boNetworkStream1Active = boReadBool();
            clSettings.wCaptionNetworkStream1 = wReadWord();
            clSettings.strCaptionNetworkStream1 = strGetText(clSettings.wCaptionNetworkStream1);
            clSettings.wNetworkStreamURL1 = wReadWord();
            clSettings.strNetworkStreamURL1 = strGetText(clSettings.wNetworkStreamURL1);
            clSettings.boNetworkStream2Active = boReadBool();
            clSettings.wCaptionNetworkStream2 = wReadWord();
            clSettings.strCaptionNetworkStream2 = strGetText(clSettings.wCaptionNetworkStream2);
            clSettings.wNetworkStreamURL2 = wReadWord();
            clSettings.strNetworkStreamURL2 = strGetText(clSettings.wNetworkStreamURL2);
            clSettings.boNetworkStream3Active = boReadBool();
            clSettings.wCaptionNetworkStream3 = wReadWord();
            clSettings.strCaptionNetworkStream3 = strGetText(clSettings.wCaptionNetworkStream3);
            clSettings.wNetworkStreamURL3 = wReadWord();
            clSettings.strNetworkStreamURL3 = strGetText(clSettings.wNetworkStreamURL3);

            clSettings.strCompany = strReadText();
            clSettings.strAddress1 = strReadText();
            clSettings.strAddress2 = strReadText();
            clSettings.strAddress3 = strReadText();
            clSettings.strPhone = strReadText();
            clSettings.strHomepage = strReadText();

            clSettings.strCaptionCommissioningButton = strReadText();
            clSettings.strCaptionProgramButton = strReadText();
            clSettings.strCaptionReadCommissioningButton = strReadText();
            clSettings.strCaptionPhysicalAddress = strReadText();
            clSettings.strCaptionSourcePath = strReadText();
            clSettings.strCaptionUSBStick = strReadText();
            // No USB stick available.
            m_sdwPosition += 2;
            clSettings.strTextConfigurationReadReboot = strReadText();
            clSettings.strTextNoValidConfiguration = strReadText();

            clSettings.strCaptionDataExchangeButton = strReadText();
            clSettings.strCaptionWriteConfigurationButton = strReadText();
            clSettings.strCaptionReadDiashowButton = strReadText();
            clSettings.strCaptionWriteDiashowButton = strReadText();
            clSettings.strCaptionDestinationSourcePath = strReadText();
            clSettings.strTextDiaShowPicturesStored = strReadText();
            clSettings.strTextInvalidDestinationPath = strReadText();
            clSettings.strTextDestinationPathNotEmpty = strReadText();
            clSettings.strTextDiaShowResolutionWarning = strReadText();
            clSettings.strTextDiaShowReadSuccessfully = strReadText();
            clSettings.strTextConfigurationWrittenToUsb = strReadText();

            clSettings.strCaptionScriptFilePage = strReadText();
            clSettings.strCaptionExecuteScriptFileButton = strReadText();
            clSettings.strCaptionScriptFile = strReadText();
            clSettings.strTextInvalidBatchFile = strReadText();
            clSettings.strTextDirectoryInsteadOfFile = strReadText();

            // Display page: 13 texts.
            m_sdwPosition += 26;

            clSettings.strCaptionSignalizationButton = strReadText();
            clSettings.strCaptionFeedbackToneButton = strReadText();
            clSettings.strCaptionVolumeField = strReadText();
            clSettings.strCaptionVolumeAlarmField = strReadText();

            clSettings.strCaptionDateTimeButton = strReadText();
            clSettings.strCaptionTimeField = strReadText();
            clSettings.strCaptionDateField = strReadText();
            clSettings.strCaptionTimeZone = strReadText();
            clSettings.strCaptionSummerWinterTime = strReadText();
            clSettings.strCaptionTimeSynchronisation = strReadText();
            clSettings.strCaptionApplyButton = strReadText();
            clSettings.strTextTimeZoneSelected = strReadText();
            clSettings.strTextRebootRequired = strReadText();
            clSettings.strTextInvalidDate = strReadText();

            clSettings.strCaptionNetworkButton = strReadText();
            clSettings.strCaptionIpAddressField = strReadText();
            clSettings.strCaptionSubnetMaskField = strReadText();
            clSettings.strCaptionStandardGatewayField = strReadText();
            clSettings.strCaptionMacAddressField = strReadText();

            // Alarm page (9), memory manager (9), weekdays (7), timer, value, scene and
            // thermostat titles (7), fixed texts of the units (14), recorder (13), thermostat
            // (7), scenes (4) and dialogs (3): 73 texts.
            m_sdwPosition += 146;

            clSettings.strCaptionButtonVersions = strReadText();
            clSettings.strCaptionConfigurationVersion = strReadText();
            clSettings.strCaptionApplicationVersion = strReadText();
            clSettings.strCaptionFirmwareBauVersion = strReadText();

            clSettings.strCaptionSystemButton = strReadText();
            // Stand-by and cleaning button.
            m_sdwPosition += 4;
            clSettings.strCaptionServiceButton = strReadText();
            // Password button.
            m_sdwPosition += 2;
            clSettings.strCaptionSystemInfoButton = strReadText();
            // Close button.
            m_sdwPosition += 2;
            clSettings.strCaptionOKButton = strReadText();
            clSettings.strCaptionCancelButton = strReadText();
            clSettings.strCaptionYesButton = strReadText();
            clSettings.strCaptionNoButton = strReadText();
            // Save button, enter password.
            m_sdwPosition += 4;
            clSettings.strCaptionReadingSystemInformation = strReadText();
            clSettings.strCaptionWritingSystemInformation = strReadText();
            clSettings.strTextLanguageChanged = strReadText();
            clSettings.strTextLanguageNotChanged = strReadText();
            // Invalid password.
            m_sdwPosition += 2;
            clSettings.strTextBcuReset = strReadText();
            clSettings.strTextBusPowerFail = strReadText();
            // Clean display.
            m_sdwPosition += 2;
            clSettings.strTextCalibrationDone = strReadText();
            clSettings.strTextWarningScriptExecute = strReadText();

            clSettings.strTextConfigurationNotRead = strReadText();
            clSettings.strTextConfigurationRead = strReadText();
            clSettings.strTextInvalidTime = strReadText();
            // Invalid value, invalid scene number.
            m_sdwPosition += 4;
            clSettings.strTextTouchPanelRestart = strReadText();
            clSettings.strTextApplicationRestart = strReadText();
            clSettings.strTextConfigurationNotWritten = strReadText();
            clSettings.strTextDiashowNotRead = strReadText();
            clSettings.strTextDiashowNotWritten = strReadText();
            clSettings.strTextScriptFileNotExecuted = strReadText();
            // Invalid URL.
            m_sdwPosition += 2;
            clSettings.strTextEditBrowserLink = strReadText();
            clSettings.strTextChangeBrowserLinkForAllLanguages = strReadText();
            clSettings.strTextCopyApplicationFirmware = strReadText();
            // Restart application.
            m_sdwPosition += 2;
            clSettings.strCaptionButtonRebootDevice = strReadText();
            clSettings.wObjectReferenceExternal = wReadWord();
            clSettings.wObjectReferenceInternal = wReadWord();

            foreach (string strField in m_castrChangeableSettings)
            {
                SetChangedField(clSettings, strField);
            }
            return clSettings;
        }

        /// <summary>
        /// Sets a field of a unit to its run-time change, if there is one.
        /// </summary>
        private void SetChangedField(InteractionUnit clInteractionUnit, string strField)
        {
            string strValue;
            if (m_clChanges.TryGetValue(strField, out strValue))
            {
                FieldInfo clField = clInteractionUnit.GetType().GetField(strField);
                clField.SetValue(clInteractionUnit, clField.FieldType.IsEnum ? Enum.Parse(clField.FieldType, strValue, false) : Convert.ChangeType(strValue, clField.FieldType, CultureInfo.InvariantCulture));
            }
        }
        #endregion

        #region Image and text access
        /// <summary>
        /// Reads the header of the next element before sdwEnd; returns the end of the element,
        /// or -1 if there is none (a size of 0 also ends the list).
        /// </summary>
        private int sdwReadElementHeader(int sdwEnd, out ParamDesc enParamDesc)
        {
            enParamDesc = ParamDesc.StartIndicator;
            if (m_sdwPosition + 3 > sdwEnd)
            {
                return -1;
            }
            ushort wSize = wReadWord();
            if (wSize == 0)
            {
                return -1;
            }
            int sdwElementEnd = m_sdwPosition + wSize;
            enParamDesc = (ParamDesc)bReadByte();
            return sdwElementEnd;
        }

        private byte bReadByte()
        {
            return m_abImage[m_sdwPosition++];
        }

        private bool boReadBool()
        {
            return bReadByte() != 0;
        }

        private ushort wReadWord()
        {
            m_sdwPosition += 2;
            return (ushort)(m_abImage[m_sdwPosition - 2] << 8 | m_abImage[m_sdwPosition - 1]);
        }

        /// <summary>
        /// Reads a big-endian IEEE 754 single on a little-endian host.
        /// </summary>
        private float flReadFloat()
        {
            byte[] abValue = new byte[4];
            for (int sdwIndex = 3; sdwIndex >= 0; sdwIndex--)
            {
                abValue[sdwIndex] = bReadByte();
            }
            return BitConverter.ToSingle(abValue, 0);
        }

        private string strReadText()
        {
            return strGetText(wReadWord());
        }

        /// <summary>
        /// Text of a reference in the current language; "" for no reference (0xFFFF).
        /// </summary>
        private string strGetText(ushort wTextRef)
        {
            string strText;
            if (!m_aclTexts[m_wLanguageID].TryGetValue(wTextRef, out strText))
            {
                return "";
            }
            return strText.StartsWith(m_cstrInvisibleMarker) ? strText.Substring(m_cstrInvisibleMarker.Length) : strText;
        }

        /// <summary>
        /// Reads the data records of an Intel HEX file from address 0x4800 on.
        /// </summary>
        private static byte[] abReadIntelHex(string strFile)
        {
            byte[] abData = new byte[0x10000 - m_csdwImageAddress];
            using (StreamReader clReader = new StreamReader(strFile))
            {
                string strLine;
                while ((strLine = clReader.ReadLine()) != null && strLine.Substring(7, 2) == "00")
                {
                    int sdwAddress = Convert.ToInt32(strLine.Substring(3, 4), 16) - m_csdwImageAddress;
                    int sdwLength = Convert.ToInt32(strLine.Substring(1, 2), 16);
                    for (int sdwIndex = 0; sdwIndex < sdwLength && sdwAddress >= 0; sdwIndex++)
                    {
                        abData[sdwAddress + sdwIndex] = Convert.ToByte(strLine.Substring(9 + 2 * sdwIndex, 2), 16);
                    }
                }
            }
            return abData;
        }

        /// <summary>
        /// Reads the language files "L0.txt", "L1.txt", ...: the first line holds code and name of
        /// the language, each further line a text reference and its text.
        /// </summary>
        private void ReadTexts(string strDirectory)
        {
            m_aclTexts = new List<Dictionary<ushort, string>>();
            m_astrLanguageNames = new List<string>();
            string strFile;
            while (File.Exists(strFile = Path.Combine(strDirectory, "L" + m_aclTexts.Count + ".txt")))
            {
                List<KeyValuePair<string, string>> clLines = aclReadLines(strFile);
                Dictionary<ushort, string> clTexts = new Dictionary<ushort, string>();
                m_astrLanguageNames.Add(clLines[0].Value);
                for (int sdwLine = 1; sdwLine < clLines.Count; sdwLine++)
                {
                    clTexts[ushort.Parse(clLines[sdwLine].Key)] = clLines[sdwLine].Value;
                }
                m_aclTexts.Add(clTexts);
            }
        }

        /// <summary>
        /// Reads the lines "key\tvalue" of a UTF-8 file; in the value "\\", "\t", "\n" and "\r"
        /// stand for a backslash, tab, line feed and carriage return.
        /// </summary>
        private static List<KeyValuePair<string, string>> aclReadLines(string strFile)
        {
            List<KeyValuePair<string, string>> clLines = new List<KeyValuePair<string, string>>();
            using (StreamReader clReader = new StreamReader(strFile, Encoding.UTF8))
            {
                string strLine;
                while ((strLine = clReader.ReadLine()) != null)
                {
                    int sdwTab = strLine.IndexOf('\t');
                    StringBuilder clValue = new StringBuilder();
                    for (int sdwPos = sdwTab + 1; sdwPos < strLine.Length; sdwPos++)
                    {
                        char c = strLine[sdwPos];
                        if (c == '\\' && sdwPos + 1 < strLine.Length)
                        {
                            c = strLine[++sdwPos];
                            c = (c == 't') ? '\t' : (c == 'n') ? '\n' : (c == 'r') ? '\r' : c;
                        }
                        clValue.Append(c);
                    }
                    clLines.Add(new KeyValuePair<string, string>(strLine.Substring(0, sdwTab), clValue.ToString()));
                }
            }
            return clLines;
        }
        #endregion
    }
}
