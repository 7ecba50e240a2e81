/*
 * Supplies the display texts of the general settings element as TextRef properties: presence
 * simulation recording, thermostat modes, scene messages, version labels and general buttons, each
 * backed by an m_cl field declared in another part of this partial class. Each getter fills in a
 * default lazily: if the field is null or IsEmpty, it asks GetLocalizedDefaultText for the text
 * under the key Default_ plus the property name, stores the result in the field and returns it.
 * Each setter compares the new value with the stored field through object.Equals. Only when they
 * differ does it swap the value in and report the property name with the old and new values
 * through PropertyChanged. The LocalizedText and DisplayOrder attributes give each property a
 * resource key, a category string and an ordering value, and properties that share a category
 * string form one group.
 */
using System;
using Ixlavik.TouchPanel2V20.CommonObjects;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// The language specific informations of the general settings element.
    /// </summary>
    public partial class GeneralSettings : Element
    {
        #region sorted by name

        /// <summary>
        /// Gets or sets the text of the button which sets the test device into recording mode.
        /// </summary>
        [LocalizedText("ElementGeneralSettings_CaptionRecordButton", "23|PropCategory_CaptionPresenceSimulation")]
        [DisplayOrder(2212)]
        public TextRef CaptionRecordButton
        {
            // The raw field is not returned unchecked: a field that is null, as before any
            // assignment, or whose IsEmpty is true is first filled from the localized defaults.
            get
            {
                // The null test comes first, so the short-circuit || never reads IsEmpty on a null
                // reference.
                if ((m_clCaptionRecordButton == null) || (m_clCaptionRecordButton.IsEmpty))
                {
                    // The default is written back into the field, so later reads return the cached
                    // TextRef without another lookup. This write bypasses the setter, so the
                    // getter itself does not call PropertyChanged.
                    m_clCaptionRecordButton = GetLocalizedDefaultText("Default_CaptionRecordButton");
                }
                return m_clCaptionRecordButton;
            }
            // The setter stores whatever it is given, including null or an empty TextRef. Such a
            // value lasts only until the next read, which replaces it with the default.
            set
            {
                // The static object.Equals treats two nulls as equal and a null against a non-null
                // as different, and otherwise calls Equals on value. Assigning null to an unset
                // field is therefore a no-op, and assigning an equal TextRef raises nothing.
                if (!object.Equals(value, m_clCaptionRecordButton))
                {
                    // The previous value is captured before the assignment, because
                    // PropertyChanged takes both the old and the new reference.
                    TextRef clOldValue = m_clCaptionRecordButton;
                    m_clCaptionRecordButton = value;
                    // The field is passed after assignment, so the new-value argument is the same
                    // reference as value.
                    PropertyChanged("CaptionRecordButton", clOldValue, m_clCaptionRecordButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the button which sets the test device out of the recording mode.
        /// </summary>
        [DisplayOrder(2213)]
        [LocalizedText("ElementGeneralSettings_CaptionStopButton", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionStopButton
        {
            // Example: when m_clCaptionStopButton is null, the first read looks up
            // Default_CaptionStopButton, stores the result and returns it. A second read finds the
            // field filled and returns it directly.
            get
            {
                if ((m_clCaptionStopButton == null) || (m_clCaptionStopButton.IsEmpty))
                {
                    m_clCaptionStopButton = GetLocalizedDefaultText("Default_CaptionStopButton");
                }
                return m_clCaptionStopButton;
            }
            // The comparison runs against the stored field, not against what the getter would
            // return. Setting the default text while the field is still null therefore counts as a
            // change and reports null as the old value.
            set
            {
                if (!object.Equals(value, m_clCaptionStopButton))
                {
                    TextRef clOldValue = m_clCaptionStopButton;
                    m_clCaptionStopButton = value;
                    PropertyChanged("CaptionStopButton", clOldValue, m_clCaptionStopButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the button which deletes all records.
        /// </summary>
        [DisplayOrder(2220)]
        [LocalizedText("ElementGeneralSettings_CaptionDeleteRecords", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionDeleteRecords
        {
            // Reading this property can change the object's state: an empty stored text is
            // overwritten by the Default_CaptionDeleteRecords text.
            get
            {
                if ((m_clCaptionDeleteRecords == null) || (m_clCaptionDeleteRecords.IsEmpty))
                {
                    m_clCaptionDeleteRecords = GetLocalizedDefaultText("Default_CaptionDeleteRecords");
                }
                return m_clCaptionDeleteRecords;
            }
            set
            {
                // The name passed to PropertyChanged is a literal that matches the property name,
                // so renaming the property means updating this string too.
                if (!object.Equals(value, m_clCaptionDeleteRecords))
                {
                    TextRef clOldValue = m_clCaptionDeleteRecords;
                    m_clCaptionDeleteRecords = value;
                    PropertyChanged("CaptionDeleteRecords", clOldValue, m_clCaptionDeleteRecords);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the record history.
        /// </summary>
        [DisplayOrder(2230)]
        [LocalizedText("ElementGeneralSettings_CaptionRecordHistory", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionRecordHistory
        {
            // Shares the presence simulation category string with the recording and history texts
            // around it. When nothing usable is stored, the getter resolves
            // Default_CaptionRecordHistory.
            get
            {
                if ((m_clCaptionRecordHistory == null) || (m_clCaptionRecordHistory.IsEmpty))
                {
                    m_clCaptionRecordHistory = GetLocalizedDefaultText("Default_CaptionRecordHistory");
                }
                return m_clCaptionRecordHistory;
            }
            // An empty TextRef assigned here is stored and reported as a change. The next read
            // then replaces it with the default without raising a second notification.
            set
            {
                if (!object.Equals(value, m_clCaptionRecordHistory))
                {
                    TextRef clOldValue = m_clCaptionRecordHistory;
                    m_clCaptionRecordHistory = value;
                    PropertyChanged("CaptionRecordHistory", clOldValue, m_clCaptionRecordHistory);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the button by which the history is enabled.
        /// </summary>
        [DisplayOrder(2231)]
        [LocalizedText("ElementGeneralSettings_CaptionHistoryStart", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionHistoryStart
        {
            // The default is looked up again only when the stored value has become null or empty;
            // otherwise the cached field is returned.
            get
            {
                if ((m_clCaptionHistoryStart == null) || (m_clCaptionHistoryStart.IsEmpty))
                {
                    m_clCaptionHistoryStart = GetLocalizedDefaultText("Default_CaptionHistoryStart");
                }
                return m_clCaptionHistoryStart;
            }
            // Because the old value is captured first, a handler can still see which text was
            // replaced.
            set
            {
                if (!object.Equals(value, m_clCaptionHistoryStart))
                {
                    TextRef clOldValue = m_clCaptionHistoryStart;
                    m_clCaptionHistoryStart = value;
                    PropertyChanged("CaptionHistoryStart", clOldValue, m_clCaptionHistoryStart);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the button by which the history is disabled.
        /// </summary>
        [DisplayOrder(2232)]
        [LocalizedText("ElementGeneralSettings_CaptionHistoryStop", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionHistoryStop
        {
            // Paired with CaptionHistoryStart, but the two fall back independently, each to its
            // own Default_ key and its own field.
            get
            {
                if ((m_clCaptionHistoryStop == null) || (m_clCaptionHistoryStop.IsEmpty))
                {
                    m_clCaptionHistoryStop = GetLocalizedDefaultText("Default_CaptionHistoryStop");
                }
                return m_clCaptionHistoryStop;
            }
            // Nothing happens when the new value equals the stored one, so assigning an equal
            // TextRef repeatedly produces no notification.
            set
            {
                if (!object.Equals(value, m_clCaptionHistoryStop))
                {
                    TextRef clOldValue = m_clCaptionHistoryStop;
                    m_clCaptionHistoryStop = value;
                    PropertyChanged("CaptionHistoryStop", clOldValue, m_clCaptionHistoryStop);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the number of records.
        /// </summary>
        [DisplayOrder(2240)]
        [LocalizedText("ElementGeneralSettings_CaptionNumberOfRecords", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef CaptionNumberOfRecords
        {
            // Only the caption is handled here. The getter resolves Default_CaptionNumberOfRecords
            // when the field is null or empty.
            get
            {
                if ((m_clCaptionNumberOfRecords == null) || (m_clCaptionNumberOfRecords.IsEmpty))
                {
                    m_clCaptionNumberOfRecords = GetLocalizedDefaultText("Default_CaptionNumberOfRecords");
                }
                return m_clCaptionNumberOfRecords;
            }
            // Example: with the field holding text A, setting text B stores B and calls
            // PropertyChanged with CaptionNumberOfRecords, A and B. Setting B again then does
            // nothing.
            set
            {
                if (!object.Equals(value, m_clCaptionNumberOfRecords))
                {
                    TextRef clOldValue = m_clCaptionNumberOfRecords;
                    m_clCaptionNumberOfRecords = value;
                    PropertyChanged("CaptionNumberOfRecords", clOldValue, m_clCaptionNumberOfRecords);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the data can not be uploaded.
        /// </summary>
        [DisplayOrder(2250)]
        [LocalizedText("ElementGeneralSettings_TextDataNotUpToDate", "23|PropCategory_CaptionPresenceSimulation")]
        public TextRef TextDataNotUpToDate
        {
            // Despite the Text prefix, this uses the same fallback as the captions, keyed
            // Default_TextDataNotUpToDate, and belongs to the presence simulation category string.
            get
            {
                if ((m_clTextDataNotUpToDate == null) || (m_clTextDataNotUpToDate.IsEmpty))
                {
                    m_clTextDataNotUpToDate = GetLocalizedDefaultText("Default_TextDataNotUpToDate");
                }
                return m_clTextDataNotUpToDate;
            }
            // Only the backing field changes here and emptiness is not re-checked, so the fallback
            // for an empty text happens on read, not on write.
            set
            {
                if (!object.Equals(value, m_clTextDataNotUpToDate))
                {
                    TextRef clOldValue = m_clTextDataNotUpToDate;
                    m_clTextDataNotUpToDate = value;
                    PropertyChanged("TextDataNotUpToDate", clOldValue, m_clTextDataNotUpToDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode name for the comfort mode.
        /// </summary>
        [DisplayOrder(2310)]
        [LocalizedText("ElementGeneralSettings_CaptionModeComfort", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionModeComfort
        {
            // First of the texts sharing the thermostat category string. Each mode name falls back
            // to its own default key, here Default_CaptionModeComfort.
            get
            {
                if ((m_clCaptionModeComfort == null) || (m_clCaptionModeComfort.IsEmpty))
                {
                    m_clCaptionModeComfort = GetLocalizedDefaultText("Default_CaptionModeComfort");
                }
                return m_clCaptionModeComfort;
            }
            // Reports CaptionModeComfort with the old and new TextRef, following the same compare,
            // save, assign and notify order as the other setters.
            set
            {
                if (!object.Equals(value, m_clCaptionModeComfort))
                {
                    TextRef clOldValue = m_clCaptionModeComfort;
                    m_clCaptionModeComfort = value;
                    PropertyChanged("CaptionModeComfort", clOldValue, m_clCaptionModeComfort);
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode name for the stand by mode.
        /// </summary>
        [DisplayOrder(2320)]
        [LocalizedText("ElementGeneralSettings_CaptionModeStandBy", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionModeStandBy
        {
            // Separate from CaptionStandByButton further down: this field and its key
            // Default_CaptionModeStandBy are distinct, so changing one leaves the other untouched.
            get
            {
                if ((m_clCaptionModeStandBy == null) || (m_clCaptionModeStandBy.IsEmpty))
                {
                    m_clCaptionModeStandBy = GetLocalizedDefaultText("Default_CaptionModeStandBy");
                }
                return m_clCaptionModeStandBy;
            }
            // The old value is saved in a local first, because once the field is reassigned it can
            // no longer be read back.
            set
            {
                if (!object.Equals(value, m_clCaptionModeStandBy))
                {
                    TextRef clOldValue = m_clCaptionModeStandBy;
                    m_clCaptionModeStandBy = value;
                    PropertyChanged("CaptionModeStandBy", clOldValue, m_clCaptionModeStandBy);
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode name for the night mode.
        /// </summary>
        [DisplayOrder(2330)]
        [LocalizedText("ElementGeneralSettings_CaptionModeNight", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionModeNight
        {
            // When the field is null, IsEmpty is not evaluated and the default is loaded straight
            // away.
            get
            {
                if ((m_clCaptionModeNight == null) || (m_clCaptionModeNight.IsEmpty))
                {
                    m_clCaptionModeNight = GetLocalizedDefaultText("Default_CaptionModeNight");
                }
                return m_clCaptionModeNight;
            }
            // Assigning null to a filled field counts as a change: object.Equals returns false,
            // the field becomes null, and the next read reloads Default_CaptionModeNight.
            set
            {
                if (!object.Equals(value, m_clCaptionModeNight))
                {
                    TextRef clOldValue = m_clCaptionModeNight;
                    m_clCaptionModeNight = value;
                    PropertyChanged("CaptionModeNight", clOldValue, m_clCaptionModeNight);
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode name for the comfort extension mode.
        /// </summary>
        [DisplayOrder(2340)]
        [LocalizedText("ElementGeneralSettings_CaptionModeComfortExtension", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionModeComfortExtension
        {
            // The default fetched under Default_CaptionModeComfortExtension stays in the field
            // until a setter call replaces it.
            get
            {
                if ((m_clCaptionModeComfortExtension == null) || (m_clCaptionModeComfortExtension.IsEmpty))
                {
                    m_clCaptionModeComfortExtension = GetLocalizedDefaultText("Default_CaptionModeComfortExtension");
                }
                return m_clCaptionModeComfortExtension;
            }
            // The assignment comes before the notification, so a PropertyChanged handler reading
            // this property sees the new value.
            set
            {
                if (!object.Equals(value, m_clCaptionModeComfortExtension))
                {
                    TextRef clOldValue = m_clCaptionModeComfortExtension;
                    m_clCaptionModeComfortExtension = value;
                    PropertyChanged("CaptionModeComfortExtension", clOldValue, m_clCaptionModeComfortExtension);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the room temperature.
        /// </summary>
        [DisplayOrder(2350)]
        [LocalizedText("ElementGeneralSettings_CaptionRoomTemperature", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionRoomTemperature
        {
            // Caption text only, resolved from Default_CaptionRoomTemperature when the field is
            // null or empty. The temperature value itself is not handled here.
            get
            {
                if ((m_clCaptionRoomTemperature == null) || (m_clCaptionRoomTemperature.IsEmpty))
                {
                    m_clCaptionRoomTemperature = GetLocalizedDefaultText("Default_CaptionRoomTemperature");
                }
                return m_clCaptionRoomTemperature;
            }
            // Moving the assignment after the PropertyChanged call would give listeners a field
            // still holding the old text.
            set
            {
                if (!object.Equals(value, m_clCaptionRoomTemperature))
                {
                    TextRef clOldValue = m_clCaptionRoomTemperature;
                    m_clCaptionRoomTemperature = value;
                    PropertyChanged("CaptionRoomTemperature", clOldValue, m_clCaptionRoomTemperature);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the state.
        /// </summary>
        [DisplayOrder(2660)]
        [LocalizedText("ElementGeneralSettings_CaptionState", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionState
        {
            // Carries the thermostat category string, and its default comes from
            // Default_CaptionState.
            get
            {
                if ((m_clCaptionState == null) || (m_clCaptionState.IsEmpty))
                {
                    m_clCaptionState = GetLocalizedDefaultText("Default_CaptionState");
                }
                return m_clCaptionState;
            }
            // Reports CaptionState as the changed property name, together with the previous and
            // new texts.
            set
            {
                if (!object.Equals(value, m_clCaptionState))
                {
                    TextRef clOldValue = m_clCaptionState;
                    m_clCaptionState = value;
                    PropertyChanged("CaptionState", clOldValue, m_clCaptionState);
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode name for the frost and heat protection mode.
        /// </summary>
        [DisplayOrder(2370)]
        [LocalizedText("ElementGeneralSettings_CaptionFrostHeatProtection", "24|PropCategory_CaptionThermostat")]
        public TextRef CaptionFrostHeatProtection
        {
            // Falls back to Default_CaptionFrostHeatProtection and caches the result in
            // m_clCaptionFrostHeatProtection.
            get
            {
                if ((m_clCaptionFrostHeatProtection == null) || (m_clCaptionFrostHeatProtection.IsEmpty))
                {
                    m_clCaptionFrostHeatProtection = GetLocalizedDefaultText("Default_CaptionFrostHeatProtection");
                }
                return m_clCaptionFrostHeatProtection;
            }
            // Assigning the TextRef already stored leaves the field untouched and calls nothing.
            set
            {
                if (!object.Equals(value, m_clCaptionFrostHeatProtection))
                {
                    TextRef clOldValue = m_clCaptionFrostHeatProtection;
                    m_clCaptionFrostHeatProtection = value;
                    PropertyChanged("CaptionFrostHeatProtection", clOldValue, m_clCaptionFrostHeatProtection);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the scene stored info.
        /// </summary>
        [DisplayOrder(2400)]
        [LocalizedText("ElementGeneralSettings_TextSceneStored", "25|PropCategory_CaptionScenes")]
        public TextRef TextSceneStored
        {
            // First of the properties sharing the scenes category string; its default key is
            // Default_TextSceneStored.
            get
            {
                if ((m_clTextSceneStored == null) || (m_clTextSceneStored.IsEmpty))
                {
                    m_clTextSceneStored = GetLocalizedDefaultText("Default_TextSceneStored");
                }
                return m_clTextSceneStored;
            }
            // object.Equals defers to the TextRef's own Equals when both sides are non-null, so
            // what counts as a change depends on that comparison.
            set
            {
                if (!object.Equals(value, m_clTextSceneStored))
                {
                    TextRef clOldValue = m_clTextSceneStored;
                    m_clTextSceneStored = value;
                    PropertyChanged("TextSceneStored", clOldValue, m_clTextSceneStored);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the processing window while storing a scene.
        /// </summary>
        [DisplayOrder(2410)]
        [LocalizedText("ElementGeneralSettings_TextSceneStoring", "25|PropCategory_CaptionScenes")]
        public TextRef TextSceneStoring
        {
            // On the first read of an unset field, the default lookup runs once and its result is
            // kept for later reads.
            get
            {
                if ((m_clTextSceneStoring == null) || (m_clTextSceneStoring.IsEmpty))
                {
                    m_clTextSceneStoring = GetLocalizedDefaultText("Default_TextSceneStoring");
                }
                return m_clTextSceneStoring;
            }
            set
            {
                if (!object.Equals(value, m_clTextSceneStoring))
                {
                    // Kept so PropertyChanged can report which text was in place before this
                    // assignment.
                    TextRef clOldValue = m_clTextSceneStoring;
                    m_clTextSceneStoring = value;
                    PropertyChanged("TextSceneStoring", clOldValue, m_clTextSceneStoring);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the scene deleted info.
        /// </summary>
        [DisplayOrder(2420)]
        [LocalizedText("ElementGeneralSettings_TextSceneDeleted", "25|PropCategory_CaptionScenes")]
        public TextRef TextSceneDeleted
        {
            // The field stays as assigned until a read finds it null or IsEmpty; only then is
            // Default_TextSceneDeleted fetched.
            get
            {
                if ((m_clTextSceneDeleted == null) || (m_clTextSceneDeleted.IsEmpty))
                {
                    m_clTextSceneDeleted = GetLocalizedDefaultText("Default_TextSceneDeleted");
                }
                return m_clTextSceneDeleted;
            }
            // A null passed here replaces a stored text and raises a change; the getter then
            // restores the default on the next read.
            set
            {
                if (!object.Equals(value, m_clTextSceneDeleted))
                {
                    TextRef clOldValue = m_clTextSceneDeleted;
                    m_clTextSceneDeleted = value;
                    PropertyChanged("TextSceneDeleted", clOldValue, m_clTextSceneDeleted);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the scene is canceled.
        /// </summary>
        [DisplayOrder(2430)]
        [LocalizedText("ElementGeneralSettings_TextSceneCanceled", "25|PropCategory_CaptionScenes")]
        public TextRef TextSceneCanceled
        {
            // Same lazy pattern, keyed Default_TextSceneCanceled; the stored field is what later
            // reads return.
            get
            {
                if ((m_clTextSceneCanceled == null) || (m_clTextSceneCanceled.IsEmpty))
                {
                    m_clTextSceneCanceled = GetLocalizedDefaultText("Default_TextSceneCanceled");
                }
                return m_clTextSceneCanceled;
            }
            // No notification is raised when the assigned TextRef equals the stored one.
            set
            {
                if (!object.Equals(value, m_clTextSceneCanceled))
                {
                    TextRef clOldValue = m_clTextSceneCanceled;
                    m_clTextSceneCanceled = value;
                    PropertyChanged("TextSceneCanceled", clOldValue, m_clTextSceneCanceled);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the read values window while reading a scene.
        /// </summary>
        [DisplayOrder(2440)]
        [LocalizedText("ElementGeneralSettings_TextReadValues", "25|PropCategory_CaptionScenes")]
        public TextRef TextReadValues
        {
            // Falls back to Default_TextReadValues; reading this property may therefore write to
            // m_clTextReadValues.
            get
            {
                if ((m_clTextReadValues == null) || (m_clTextReadValues.IsEmpty))
                {
                    m_clTextReadValues = GetLocalizedDefaultText("Default_TextReadValues");
                }
                return m_clTextReadValues;
            }
            set
            {
                if (!object.Equals(value, m_clTextReadValues))
                {
                    TextRef clOldValue = m_clTextReadValues;
                    m_clTextReadValues = value;
                    // Handlers get TextReadValues with the replaced text and the newly stored one.
                    PropertyChanged("TextReadValues", clOldValue, m_clTextReadValues);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the programming mode activated info.
        /// </summary>
        [DisplayOrder(2450)]
        [LocalizedText("ElementGeneralSettings_TextProgrammingModeActivated", "25|PropCategory_CaptionScenes")]
        public TextRef TextProgrammingModeActivated
        {
            // Returns the stored text unless it is null or empty, in which case
            // Default_TextProgrammingModeActivated is loaded and cached.
            get
            {
                if ((m_clTextProgrammingModeActivated == null) || (m_clTextProgrammingModeActivated.IsEmpty))
                {
                    m_clTextProgrammingModeActivated = GetLocalizedDefaultText("Default_TextProgrammingModeActivated");
                }
                return m_clTextProgrammingModeActivated;
            }
            // Uses the same compare, save, assign and notify order as the other scene texts.
            set
            {
                if (!object.Equals(value, m_clTextProgrammingModeActivated))
                {
                    TextRef clOldValue = m_clTextProgrammingModeActivated;
                    m_clTextProgrammingModeActivated = value;
                    PropertyChanged("TextProgrammingModeActivated", clOldValue, m_clTextProgrammingModeActivated);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the programming mode left info.
        /// </summary>
        [DisplayOrder(2460)]
        [LocalizedText("ElementGeneralSettings_TextProgrammingModeLeft", "25|PropCategory_CaptionScenes")]
        public TextRef TextProgrammingModeLeft
        {
            // Counterpart of TextProgrammingModeActivated, with its own field and its own
            // Default_TextProgrammingModeLeft key.
            get
            {
                if ((m_clTextProgrammingModeLeft == null) || (m_clTextProgrammingModeLeft.IsEmpty))
                {
                    m_clTextProgrammingModeLeft = GetLocalizedDefaultText("Default_TextProgrammingModeLeft");
                }
                return m_clTextProgrammingModeLeft;
            }
            set
            {
                if (!object.Equals(value, m_clTextProgrammingModeLeft))
                {
                    TextRef clOldValue = m_clTextProgrammingModeLeft;
                    m_clTextProgrammingModeLeft = value;
                    // The new-value argument is read from the field just assigned, so it is the
                    // same reference the caller passed in.
                    PropertyChanged("TextProgrammingModeLeft", clOldValue, m_clTextProgrammingModeLeft);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the button which shows the versions of the test device.
        /// </summary>
        [DisplayOrder(2500)]
        [LocalizedText("ElementGeneralSettings_CaptionButtonVersions", "26|PropCategory_CaptionVersions")]
        public TextRef CaptionButtonVersions
        {
            // First of the properties sharing the versions category string; its default comes from
            // Default_CaptionButtonVersions.
            get
            {
                if ((m_clCaptionButtonVersions == null) || (m_clCaptionButtonVersions.IsEmpty))
                {
                    m_clCaptionButtonVersions = GetLocalizedDefaultText("Default_CaptionButtonVersions");
                }
                return m_clCaptionButtonVersions;
            }
            // Setting a value that differs from the stored field, including the default itself
            // while the field is null, raises one PropertyChanged call.
            set
            {
                if (!object.Equals(value, m_clCaptionButtonVersions))
                {
                    TextRef clOldValue = m_clCaptionButtonVersions;
                    m_clCaptionButtonVersions = value;
                    PropertyChanged("CaptionButtonVersions", clOldValue, m_clCaptionButtonVersions);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the configuration version (sample installation file).
        /// </summary>
        [DisplayOrder(2510)]
        [LocalizedText("ElementGeneralSettings_CaptionConfigurationVersion", "26|PropCategory_CaptionVersions")]
        public TextRef CaptionConfigurationVersion
        {
            // This is only the label text; its default is looked up under
            // Default_CaptionConfigurationVersion.
            get
            {
                if ((m_clCaptionConfigurationVersion == null) || (m_clCaptionConfigurationVersion.IsEmpty))
                {
                    m_clCaptionConfigurationVersion = GetLocalizedDefaultText("Default_CaptionConfigurationVersion");
                }
                return m_clCaptionConfigurationVersion;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionConfigurationVersion))
                {
                    TextRef clOldValue = m_clCaptionConfigurationVersion;
                    m_clCaptionConfigurationVersion = value;
                    // Reports CaptionConfigurationVersion, so listeners can tell this label apart
                    // from the other version labels.
                    PropertyChanged("CaptionConfigurationVersion", clOldValue, m_clCaptionConfigurationVersion);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the application version (sample installation file).
        /// </summary>
        [DisplayOrder(2520)]
        [LocalizedText("ElementGeneralSettings_CaptionApplicationVersion", "26|PropCategory_CaptionVersions")]
        public TextRef CaptionApplicationVersion
        {
            // Lazily filled from Default_CaptionApplicationVersion when the field holds no usable
            // text.
            get
            {
                if ((m_clCaptionApplicationVersion == null) || (m_clCaptionApplicationVersion.IsEmpty))
                {
                    m_clCaptionApplicationVersion = GetLocalizedDefaultText("Default_CaptionApplicationVersion");
                }
                return m_clCaptionApplicationVersion;
            }
            // The field is written only when object.Equals reports a difference.
            set
            {
                if (!object.Equals(value, m_clCaptionApplicationVersion))
                {
                    TextRef clOldValue = m_clCaptionApplicationVersion;
                    m_clCaptionApplicationVersion = value;
                    PropertyChanged("CaptionApplicationVersion", clOldValue, m_clCaptionApplicationVersion);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the firmware bau version (sample installation file).
        /// </summary>
        [DisplayOrder(2530)]
        [LocalizedText("ElementGeneralSettings_CaptionFirmwareBauVersion", "26|PropCategory_CaptionVersions")]
        public TextRef CaptionFirmwareBauVersion
        {
            // The default key Default_CaptionFirmwareBauVersion repeats the property name
            // unchanged, as every key in this group does.
            get
            {
                if ((m_clCaptionFirmwareBauVersion == null) || (m_clCaptionFirmwareBauVersion.IsEmpty))
                {
                    m_clCaptionFirmwareBauVersion = GetLocalizedDefaultText("Default_CaptionFirmwareBauVersion");
                }
                return m_clCaptionFirmwareBauVersion;
            }
            // Saves, assigns and then notifies, so the handler sees the previous value as an
            // argument and the new one in the field.
            set
            {
                if (!object.Equals(value, m_clCaptionFirmwareBauVersion))
                {
                    TextRef clOldValue = m_clCaptionFirmwareBauVersion;
                    m_clCaptionFirmwareBauVersion = value;
                    PropertyChanged("CaptionFirmwareBauVersion", clOldValue, m_clCaptionFirmwareBauVersion);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the system button.
        /// </summary>
        [DisplayOrder(2600)]
        [LocalizedText("ElementGeneralSettings_CaptionSystemButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionSystemButton
        {
            // First of the properties sharing the general category string; its default comes from
            // Default_CaptionSystemButton.
            get
            {
                if ((m_clCaptionSystemButton == null) || (m_clCaptionSystemButton.IsEmpty))
                {
                    m_clCaptionSystemButton = GetLocalizedDefaultText("Default_CaptionSystemButton");
                }
                return m_clCaptionSystemButton;
            }
            // Equal values are ignored, and any other value, null included, is stored and
            // reported.
            set
            {
                if (!object.Equals(value, m_clCaptionSystemButton))
                {
                    TextRef clOldValue = m_clCaptionSystemButton;
                    m_clCaptionSystemButton = value;
                    PropertyChanged("CaptionSystemButton", clOldValue, m_clCaptionSystemButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the stand by button.
        /// </summary>
        [DisplayOrder(2601)]
        [LocalizedText("ElementGeneralSettings_CaptionStandByButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionStandByButton
        {
            // Distinct from the thermostat mode name CaptionModeStandBy; it falls back to
            // Default_CaptionStandByButton.
            get
            {
                if ((m_clCaptionStandByButton == null) || (m_clCaptionStandByButton.IsEmpty))
                {
                    m_clCaptionStandByButton = GetLocalizedDefaultText("Default_CaptionStandByButton");
                }
                return m_clCaptionStandByButton;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionStandByButton))
                {
                    TextRef clOldValue = m_clCaptionStandByButton;
                    m_clCaptionStandByButton = value;
                    // Reports CaptionStandByButton, a different name from CaptionModeStandBy, so
                    // handlers can tell the two apart.
                    PropertyChanged("CaptionStandByButton", clOldValue, m_clCaptionStandByButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the cleaning button.
        /// </summary>
        [DisplayOrder(2610)]
        [LocalizedText("ElementGeneralSettings_CaptionCleaningButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionCleaningButton
        {
            // Text only: this property does not start any cleaning action. Its fallback is
            // Default_CaptionCleaningButton.
            get
            {
                if ((m_clCaptionCleaningButton == null) || (m_clCaptionCleaningButton.IsEmpty))
                {
                    m_clCaptionCleaningButton = GetLocalizedDefaultText("Default_CaptionCleaningButton");
                }
                return m_clCaptionCleaningButton;
            }
            // An empty TextRef assigned here is kept and reported, then replaced by the default on
            // the next read.
            set
            {
                if (!object.Equals(value, m_clCaptionCleaningButton))
                {
                    TextRef clOldValue = m_clCaptionCleaningButton;
                    m_clCaptionCleaningButton = value;
                    PropertyChanged("CaptionCleaningButton", clOldValue, m_clCaptionCleaningButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the service button.
        /// </summary>
        [DisplayOrder(2620)]
        [LocalizedText("ElementGeneralSettings_CaptionServiceButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionServiceButton
        {
            // Resolves Default_CaptionServiceButton when the field is null or IsEmpty, and stores
            // the result for later reads.
            get
            {
                if ((m_clCaptionServiceButton == null) || (m_clCaptionServiceButton.IsEmpty))
                {
                    m_clCaptionServiceButton = GetLocalizedDefaultText("Default_CaptionServiceButton");
                }
                return m_clCaptionServiceButton;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionServiceButton))
                {
                    TextRef clOldValue = m_clCaptionServiceButton;
                    m_clCaptionServiceButton = value;
                    // The literal CaptionServiceButton must stay in step with the property name
                    // for name-based listeners.
                    PropertyChanged("CaptionServiceButton", clOldValue, m_clCaptionServiceButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the password button.
        /// </summary>
        [DisplayOrder(2630)]
        [LocalizedText("ElementGeneralSettings_CaptionPasswordButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionPasswordButton
        {
            // Holds only the caption of the password button and no password data; the fallback key
            // is Default_CaptionPasswordButton.
            get
            {
                if ((m_clCaptionPasswordButton == null) || (m_clCaptionPasswordButton.IsEmpty))
                {
                    m_clCaptionPasswordButton = GetLocalizedDefaultText("Default_CaptionPasswordButton");
                }
                return m_clCaptionPasswordButton;
            }
            // Null and equal inputs follow the object.Equals rules: null over null does nothing,
            // and null over a stored text counts as a change.
            set
            {
                if (!object.Equals(value, m_clCaptionPasswordButton))
                {
                    TextRef clOldValue = m_clCaptionPasswordButton;
                    m_clCaptionPasswordButton = value;
                    PropertyChanged("CaptionPasswordButton", clOldValue, m_clCaptionPasswordButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the system info button.
        /// </summary>
        [DisplayOrder(2650)]
        [LocalizedText("ElementGeneralSettings_CaptionSystemInfoButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionSystemInfoButton
        {
            // Falls back to Default_CaptionSystemInfoButton and caches the result in
            // m_clCaptionSystemInfoButton.
            get
            {
                if ((m_clCaptionSystemInfoButton == null) || (m_clCaptionSystemInfoButton.IsEmpty))
                {
                    m_clCaptionSystemInfoButton = GetLocalizedDefaultText("Default_CaptionSystemInfoButton");
                }
                return m_clCaptionSystemInfoButton;
            }
            // The change check runs before any state is touched, so an equal value leaves both the
            // field and the listeners untouched.
            set
            {
                if (!object.Equals(value, m_clCaptionSystemInfoButton))
                {
                    TextRef clOldValue = m_clCaptionSystemInfoButton;
                    m_clCaptionSystemInfoButton = value;
                    PropertyChanged("CaptionSystemInfoButton", clOldValue, m_clCaptionSystemInfoButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the reboot device button.
        /// </summary>
        [DisplayOrder(2652)]
        [LocalizedText("ElementGeneralSettings_CaptionButtonRebootDevice", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionButtonRebootDevice
        {
            // Label for the reboot button only, resolved from Default_CaptionButtonRebootDevice
            // when unset.
            get
            {
                if ((m_clCaptionButtonRebootDevice == null) || (m_clCaptionButtonRebootDevice.IsEmpty))
                {
                    m_clCaptionButtonRebootDevice = GetLocalizedDefaultText("Default_CaptionButtonRebootDevice");
                }
                return m_clCaptionButtonRebootDevice;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionButtonRebootDevice))
                {
                    TextRef clOldValue = m_clCaptionButtonRebootDevice;
                    m_clCaptionButtonRebootDevice = value;
                    // Passes the previous text and the newly stored one under the name
                    // CaptionButtonRebootDevice.
                    PropertyChanged("CaptionButtonRebootDevice", clOldValue, m_clCaptionButtonRebootDevice);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the restart application button.
        /// </summary>
        [DisplayOrder(2653)]
        [LocalizedText("ElementGeneralSettings_CaptionButtonRestartApplication", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionButtonRestartApplication
        {
            // Same lazy fallback, keyed Default_CaptionButtonRestartApplication.
            get
            {
                if ((m_clCaptionButtonRestartApplication == null) || (m_clCaptionButtonRestartApplication.IsEmpty))
                {
                    m_clCaptionButtonRestartApplication = GetLocalizedDefaultText("Default_CaptionButtonRestartApplication");
                }
                return m_clCaptionButtonRestartApplication;
            }
            // No check beyond equality is made, so any TextRef, empty or not, can be stored here.
            set
            {
                if (!object.Equals(value, m_clCaptionButtonRestartApplication))
                {
                    TextRef clOldValue = m_clCaptionButtonRestartApplication;
                    m_clCaptionButtonRestartApplication = value;
                    PropertyChanged("CaptionButtonRestartApplication", clOldValue, m_clCaptionButtonRestartApplication);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the close button.
        /// </summary>
        [DisplayOrder(2660)]
        [LocalizedText("ElementGeneralSettings_CaptionCloseButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionCloseButton
        {
            // Returns the cached text when present, otherwise loads and keeps
            // Default_CaptionCloseButton.
            get
            {
                if ((m_clCaptionCloseButton == null) || (m_clCaptionCloseButton.IsEmpty))
                {
                    m_clCaptionCloseButton = GetLocalizedDefaultText("Default_CaptionCloseButton");
                }
                return m_clCaptionCloseButton;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionCloseButton))
                {
                    TextRef clOldValue = m_clCaptionCloseButton;
                    m_clCaptionCloseButton = value;
                    // Called only after m_clCaptionCloseButton holds the new value.
                    PropertyChanged("CaptionCloseButton", clOldValue, m_clCaptionCloseButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the basic general ok/cancel popup ok button.
        /// </summary>
        [DisplayOrder(2670)]
        [LocalizedText("ElementGeneralSettings_CaptionOKButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionOKButton
        {
            // Default text comes from Default_CaptionOKButton, the first key of the popup button
            // captions.
            get
            {
                if ((m_clCaptionOKButton == null) || (m_clCaptionOKButton.IsEmpty))
                {
                    m_clCaptionOKButton = GetLocalizedDefaultText("Default_CaptionOKButton");
                }
                return m_clCaptionOKButton;
            }
            set
            {
                if (!object.Equals(value, m_clCaptionOKButton))
                {
                    TextRef clOldValue = m_clCaptionOKButton;
                    m_clCaptionOKButton = value;
                    // One notification per actual change, carrying CaptionOKButton and the old and
                    // new references.
                    PropertyChanged("CaptionOKButton", clOldValue, m_clCaptionOKButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the basic general ok/cancel popup cancel button.
        /// </summary>
        [LocalizedText("ElementGeneralSettings_CaptionCancelButton", "27|PropCategory_CaptionGeneral")]
        [DisplayOrder(2671)]
        public TextRef CaptionCancelButton
        {
            // Falls back to Default_CaptionCancelButton; the field keeps the fetched default for
            // later reads.
            get
            {
                if ((m_clCaptionCancelButton == null) || (m_clCaptionCancelButton.IsEmpty))
                {
                    m_clCaptionCancelButton = GetLocalizedDefaultText("Default_CaptionCancelButton");
                }
                return m_clCaptionCancelButton;
            }
            // The old reference is saved before the overwrite, so PropertyChanged can report it.
            set
            {
                if (!object.Equals(value, m_clCaptionCancelButton))
                {
                    TextRef clOldValue = m_clCaptionCancelButton;
                    m_clCaptionCancelButton = value;
                    PropertyChanged("CaptionCancelButton", clOldValue, m_clCaptionCancelButton);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for the basic general ok/cancel popup yes button.
        /// </summary>
        [DisplayOrder(2672)]
        [LocalizedText("ElementGeneralSettings_CaptionYesButton", "27|PropCategory_CaptionGeneral")]
        public TextRef CaptionYesButton
        {
            // Last property of the group; it falls back to Default_CaptionYesButton when the field
            // is null or empty.
            get
            {
                if ((m_clCaptionYesButton == null) || (m_clCaptionYesButton.IsEmpty))
                {
                    m_clCaptionYesButton = GetLocalizedDefaultText("Default_CaptionYesButton");
                }
                return m_clCaptionYesButton;
            }
            // Same guard as all the setters above: an equal value returns without assigning or
            // notifying.
            set
            {
                if (!object.Equals(value, m_clCaptionYesButton))
                {
                    TextRef clOldValue = m_clCaptionYesButton;
                    m_clCaptionYesButton = value;
                    PropertyChanged("CaptionYesButton", clOldValue, m_clCaptionYesButton);
                }
            }
        }
        #endregion
    }
}
