/*
 * Exposes the general settings element's configurable captions and dialog texts as TextRef
 * properties. Each getter falls back to a localized default when its backing field is null or
 * empty, and writes that default back into the field. Each setter raises PropertyChanged with the
 * old and new value, but only when the value really changes. The element also reports false for
 * copy, cut and export, and builds its own caption from the device's text resource manager when
 * the root, device and manager are all present. Private ShouldSerialize methods report, per
 * property, whether the current value differs from its default, comparing either with a fixed
 * literal or through ImplementShouldSerializeText with a Default_ resource key.
 */
using System;

using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    public partial class GeneralSettings : Element
    {
        #region public Properties
        /// <summary>
        /// The DisplayOrder values in this region run without gaps from 2673 to 2700, one per
        /// property, and every LocalizedText attribute here passes the same category argument; the
        /// next free DisplayOrder after this group is 2701.
        /// </summary>
        [DisplayOrder(2673)]
        [LocalizedText("ElementGeneralSettings_CaptionNoButton","27|PropCategory_CaptionGeneral")]
        public TextRef CaptionNoButton
        {
            // A null field and a TextRef whose IsEmpty is true are handled alike: both are
            // replaced by what GetLocalizedDefaultText returns for the Default_ key, and that
            // result is stored in the field. The getter therefore has a side effect, and later
            // reads return the stored reference without another lookup.
            get{
                if(this.m_clCaptionNoButton == null || this.m_clCaptionNoButton.IsEmpty)
                {
                    // No PropertyChanged is raised for this fill-in, so listeners are not told
                    // when a default first appears in the field.
                    this.m_clCaptionNoButton = this.GetLocalizedDefaultText("Default_CaptionNoButton");
                }
                return m_clCaptionNoButton;
            }
            set{

                // The static Object.Equals returns true for the same reference or two nulls, false
                // when only one side is null, and otherwise defers to value.Equals. Assigning null
                // over null is therefore silent, while assigning null over a set text goes
                // through.
                if (!Object.Equals(value, m_clCaptionNoButton))
                {
                    // The old reference is captured before the overwrite so the notification can
                    // carry both values; swapping these two steps would report the new value as
                    // the old one as well.
                    TextRef oldValue = m_clCaptionNoButton;

                    m_clCaptionNoButton = value;

                    // Reports the field as just stored, not the getter's result. Example:
                    // assigning null over a custom text raises the event with (custom, null), and
                    // only the next read of CaptionNoButton swaps in the localized default.
                    this.PropertyChanged("CaptionNoButton", oldValue, m_clCaptionNoButton);
                }

            }
        }

        [DisplayOrder(2674)]
        [LocalizedText("ElementGeneralSettings_CaptionSaveButton","27|PropCategory_CaptionGeneral")]
        public TextRef CaptionSaveButton
        {
            // Same lazy default and write-back as CaptionNoButton, with Default_CaptionSaveButton
            // as the fallback key; every getter in this region builds its key as Default_ followed
            // by its own property name.
            get
            {
                if (this.m_clCaptionSaveButton == null || this.m_clCaptionSaveButton.IsEmpty)
                {
                    this.m_clCaptionSaveButton = this.GetLocalizedDefaultText("Default_CaptionSaveButton");
                }
                return m_clCaptionSaveButton;
            }
            set
            {

                // Because the getter may already have written the default into the field, handing
                // the text just read straight back to this setter compares equal and raises
                // nothing.
                if (!Object.Equals(value, m_clCaptionSaveButton))
                {
                    TextRef oldValue = m_clCaptionSaveButton;

                    m_clCaptionSaveButton = value;

                    // The string is the property's own name, as in every setter in this region, so
                    // a setter copied for a new property needs this string changed along with the
                    // field.
                    this.PropertyChanged("CaptionSaveButton", oldValue, m_clCaptionSaveButton);
                }

            }
        }

        [DisplayOrder(2675)]
        [LocalizedText("ElementGeneralSettings_CaptionEnterPassword","27|PropCategory_CaptionGeneral")]
        public TextRef CaptionEnterPassword
        {
            get
            {
                // A TextRef whose IsEmpty is true is kept only until the next read: assigning one
                // is stored and announced, then replaced by the Default_CaptionEnterPassword text
                // the moment anything reads the property.
                if (this.m_clCaptionEnterPassword == null || this.m_clCaptionEnterPassword.IsEmpty)
                {
                    this.m_clCaptionEnterPassword = this.GetLocalizedDefaultText("Default_CaptionEnterPassword");
                }
                return m_clCaptionEnterPassword;
            }
            set
            {

                // When the values are equal there is neither a store nor an event.
                if (!Object.Equals(value, m_clCaptionEnterPassword))
                {
                    TextRef oldValue = m_clCaptionEnterPassword;

                    m_clCaptionEnterPassword = value;

                    this.PropertyChanged("CaptionEnterPassword", oldValue, m_clCaptionEnterPassword);
                }

            }
        }

        [DisplayOrder(2676)]
        [LocalizedText("ElementGeneralSettings_CaptionReadingSystemInformation","27|PropCategory_CaptionGeneral")]
        public TextRef CaptionReadingSystemInformation
        {
            get
            {
                // The || short-circuits, so IsEmpty is read only on a non-null field; that
                // ordering is what keeps the null case from throwing.
                if (this.m_clCaptionReadingSystemInformation == null || this.m_clCaptionReadingSystemInformation.IsEmpty)
                {
                    this.m_clCaptionReadingSystemInformation = this.GetLocalizedDefaultText("Default_CaptionReadingSystemInformation");
                }
                return m_clCaptionReadingSystemInformation;
            }
            set
            {

                if (!Object.Equals(value, m_clCaptionReadingSystemInformation))
                {
                    TextRef oldValue = m_clCaptionReadingSystemInformation;

                    m_clCaptionReadingSystemInformation = value;

                    // Listeners receive the previous field value, which may be a default the
                    // getter filled in earlier rather than a text anyone assigned.
                    this.PropertyChanged("CaptionReadingSystemInformation", oldValue, m_clCaptionReadingSystemInformation);
                }

            }
        }

        [DisplayOrder(2677)]
        [LocalizedText("ElementGeneralSettings_CaptionWritingSystemInformation","27|PropCategory_CaptionGeneral")]
        public TextRef CaptionWritingSystemInformation
        {
            get
            {
                // If GetLocalizedDefaultText itself returns null or an empty reference, the
                // condition stays true and the lookup is repeated on every read, because nothing
                // records that the fallback was already tried.
                if (this.m_clCaptionWritingSystemInformation == null || this.m_clCaptionWritingSystemInformation.IsEmpty)
                {
                    this.m_clCaptionWritingSystemInformation = this.GetLocalizedDefaultText("Default_CaptionWritingSystemInformation");
                }
                return m_clCaptionWritingSystemInformation;
            }
            set
            {

                if (!Object.Equals(value, m_clCaptionWritingSystemInformation))
                {
                    TextRef oldValue = m_clCaptionWritingSystemInformation;

                    m_clCaptionWritingSystemInformation = value;

                    // Raised only after the field holds the new value, so a handler that reads
                    // CaptionWritingSystemInformation sees the new text, or the default if the new
                    // value was null or empty.
                    this.PropertyChanged("CaptionWritingSystemInformation", oldValue, m_clCaptionWritingSystemInformation);
                }

            }
        }

        [DisplayOrder(2678)]
        [LocalizedText("ElementGeneralSettings_TextLanguageChanged","27|PropCategory_CaptionGeneral")]
        public TextRef TextLanguageChanged
        {
            get
            {
                // The check runs on every read rather than once, so a field found empty at any
                // later read is refilled at that read.
                if (this.m_clTextLanguageChanged == null || this.m_clTextLanguageChanged.IsEmpty)
                {
                    this.m_clTextLanguageChanged = this.GetLocalizedDefaultText("Default_TextLanguageChanged");
                }
                return m_clTextLanguageChanged;
            }
            set
            {

                if (!Object.Equals(value, m_clTextLanguageChanged))
                {
                    TextRef oldValue = m_clTextLanguageChanged;

                    m_clTextLanguageChanged = value;

                    // Old value first, new value second, matching the argument order of every
                    // other notification in this region.
                    this.PropertyChanged("TextLanguageChanged", oldValue, m_clTextLanguageChanged);
                }

            }
        }

        [DisplayOrder(2679)]
        [LocalizedText("ElementGeneralSettings_TextLanguageNotChanged","27|PropCategory_CaptionGeneral")]
        public TextRef TextLanguageNotChanged
        {
            get
            {
                // TextLanguageNotChanged has its own field and key, separate from
                // TextLanguageChanged; setting one never touches the other.
                if (this.m_clTextLanguageNotChanged == null || this.m_clTextLanguageNotChanged.IsEmpty)
                {
                    this.m_clTextLanguageNotChanged = this.GetLocalizedDefaultText("Default_TextLanguageNotChanged");
                }
                return m_clTextLanguageNotChanged;
            }
            set
            {

                if (!Object.Equals(value, m_clTextLanguageNotChanged))
                {
                    TextRef oldValue = m_clTextLanguageNotChanged;

                    m_clTextLanguageNotChanged = value;

                    this.PropertyChanged("TextLanguageNotChanged", oldValue, m_clTextLanguageNotChanged);
                }

            }
        }

        [DisplayOrder(2680)]
        [LocalizedText("ElementGeneralSettings_TextInvalidPassword","27|PropCategory_CaptionGeneral")]
        public TextRef TextInvalidPassword
        {
            get
            {
                // After one read of an unset property, the field and the returned default are the
                // same stored reference until a setter replaces it.
                if (this.m_clTextInvalidPassword == null || this.m_clTextInvalidPassword.IsEmpty)
                {
                    this.m_clTextInvalidPassword = this.GetLocalizedDefaultText("Default_TextInvalidPassword");
                }
                return m_clTextInvalidPassword;
            }
            set
            {

                if (!Object.Equals(value, m_clTextInvalidPassword))
                {
                    TextRef oldValue = m_clTextInvalidPassword;

                    m_clTextInvalidPassword = value;

                    this.PropertyChanged("TextInvalidPassword", oldValue, m_clTextInvalidPassword);
                }

            }
        }

        [DisplayOrder(2681)]
        [LocalizedText("ElementGeneralSettings_TextBcuReset","27|PropCategory_CaptionGeneral")]
        public TextRef TextBcuReset
        {
            get
            {
                // Keyed by Default_TextBcuReset, the property name used exactly as it stands after
                // the Default_ prefix.
                if (this.m_clTextBcuReset == null || this.m_clTextBcuReset.IsEmpty)
                {
                    this.m_clTextBcuReset = this.GetLocalizedDefaultText("Default_TextBcuReset");
                }
                return m_clTextBcuReset;
            }
            set
            {

                // A caller assigning a value equal to a default already written by the getter
                // changes nothing and raises nothing.
                if (!Object.Equals(value, m_clTextBcuReset))
                {
                    TextRef oldValue = m_clTextBcuReset;

                    m_clTextBcuReset = value;

                    this.PropertyChanged("TextBcuReset", oldValue, m_clTextBcuReset);
                }

            }
        }

        [DisplayOrder(2682)]
        [LocalizedText("ElementGeneralSettings_TextBusPowerFail","27|PropCategory_CaptionGeneral")]
        public TextRef TextBusPowerFail
        {
            get
            {
                // Worked case: with the field null, the first read stores the
                // Default_TextBusPowerFail text and returns it; a second read finds a non-empty
                // field and returns the same reference with no lookup.
                if (this.m_clTextBusPowerFail == null || this.m_clTextBusPowerFail.IsEmpty)
                {
                    this.m_clTextBusPowerFail = this.GetLocalizedDefaultText("Default_TextBusPowerFail");
                }
                return m_clTextBusPowerFail;
            }
            set
            {

                if (!Object.Equals(value, m_clTextBusPowerFail))
                {
                    TextRef oldValue = m_clTextBusPowerFail;

                    // The new value is stored as given, including null or an empty reference; the
                    // setter performs no validation and never supplies a default itself.
                    m_clTextBusPowerFail = value;

                    this.PropertyChanged("TextBusPowerFail", oldValue, m_clTextBusPowerFail);
                }

            }
        }

        [DisplayOrder(2683)]
        [LocalizedText("ElementGeneralSettings_TextCleanDisplay","27|PropCategory_CaptionGeneral")]
        public TextRef TextCleanDisplay
        {
            get
            {
                // When the field starts null, each of these texts costs one localized lookup, made
                // at first access to the property rather than ahead of time.
                if (this.m_clTextCleanDisplay == null || this.m_clTextCleanDisplay.IsEmpty)
                {
                    this.m_clTextCleanDisplay = this.GetLocalizedDefaultText("Default_TextCleanDisplay");
                }
                return m_clTextCleanDisplay;
            }
            set
            {

                if (!Object.Equals(value, m_clTextCleanDisplay))
                {
                    TextRef oldValue = m_clTextCleanDisplay;

                    m_clTextCleanDisplay = value;

                    // Announced under the name TextCleanDisplay with the field's previous and new
                    // contents.
                    this.PropertyChanged("TextCleanDisplay", oldValue, m_clTextCleanDisplay);
                }

            }
        }

        [DisplayOrder(2684)]
        [LocalizedText("ElementGeneralSettings_TextCalibrationDone","27|PropCategory_CaptionGeneral")]
        public TextRef TextCalibrationDone
        {
            get
            {
                // Same fallback rule, keyed by Default_TextCalibrationDone.
                if (this.m_clTextCalibrationDone == null || this.m_clTextCalibrationDone.IsEmpty)
                {
                    this.m_clTextCalibrationDone = this.GetLocalizedDefaultText("Default_TextCalibrationDone");
                }
                return m_clTextCalibrationDone;
            }
            set
            {

                if (!Object.Equals(value, m_clTextCalibrationDone))
                {
                    TextRef oldValue = m_clTextCalibrationDone;

                    m_clTextCalibrationDone = value;

                    this.PropertyChanged("TextCalibrationDone", oldValue, m_clTextCalibrationDone);
                }

            }
        }

        [DisplayOrder(2685)]
        [LocalizedText("ElementGeneralSettings_TextWarningScriptExecute","27|PropCategory_CaptionGeneral")]
        public TextRef TextWarningScriptExecute
        {
            get
            {
                // As with the other texts, the getter is the only place a default enters the
                // field.
                if (this.m_clTextWarningScriptExecute == null || this.m_clTextWarningScriptExecute.IsEmpty)
                {
                    this.m_clTextWarningScriptExecute = this.GetLocalizedDefaultText("Default_TextWarningScriptExecute");
                }
                return m_clTextWarningScriptExecute;
            }
            set
            {

                if (!Object.Equals(value, m_clTextWarningScriptExecute))
                {
                    TextRef oldValue = m_clTextWarningScriptExecute;

                    m_clTextWarningScriptExecute = value;

                    // Notifies only on a real change, so repeated identical assignments from an
                    // editor produce a single event at most.
                    this.PropertyChanged("TextWarningScriptExecute", oldValue, m_clTextWarningScriptExecute);
                }

            }
        }

        [DisplayOrder(2686)]
        [LocalizedText("ElementGeneralSettings_TextCopyApplicationFirmware","27|PropCategory_CaptionGeneral")]
        public TextRef TextCopyApplicationFirmware
        {
            get
            {
                // Falls back to Default_TextCopyApplicationFirmware on a null or empty field.
                if (this.m_clTextCopyApplicationFirmware == null || this.m_clTextCopyApplicationFirmware.IsEmpty)
                {
                    this.m_clTextCopyApplicationFirmware = this.GetLocalizedDefaultText("Default_TextCopyApplicationFirmware");
                }
                return m_clTextCopyApplicationFirmware;
            }
            set
            {

                if (!Object.Equals(value, m_clTextCopyApplicationFirmware))
                {
                    TextRef oldValue = m_clTextCopyApplicationFirmware;

                    m_clTextCopyApplicationFirmware = value;

                    this.PropertyChanged("TextCopyApplicationFirmware", oldValue, m_clTextCopyApplicationFirmware);
                }

            }
        }

        /// <summary>
        /// The name DialogTextConfiguationNotRead is used as it stands in the field, the Default_
        /// key, the LocalizedText key and the PropertyChanged string; all four must change together
        /// if any of them does.
        /// </summary>
        [DisplayOrder(2687)]
        [LocalizedText("ElementGeneralSettings_DialogTextConfiguationNotRead","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextConfiguationNotRead
        {
            get
            {
                if (this.m_clDialogTextConfiguationNotRead == null || this.m_clDialogTextConfiguationNotRead.IsEmpty)
                {
                    this.m_clDialogTextConfiguationNotRead = this.GetLocalizedDefaultText("Default_DialogTextConfiguationNotRead");
                }
                return m_clDialogTextConfiguationNotRead;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextConfiguationNotRead))
                {
                    TextRef oldValue = m_clDialogTextConfiguationNotRead;

                    m_clDialogTextConfiguationNotRead = value;

                    // Uses the property name exactly as declared, including the spelling
                    // Configuation.
                    this.PropertyChanged("DialogTextConfiguationNotRead", oldValue, m_clDialogTextConfiguationNotRead);
                }

            }
        }

        [DisplayOrder(2688)]
        [LocalizedText("ElementGeneralSettings_DialogTextConfigurationRead","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextConfigurationRead
        {
            get
            {
                // A separate property from DialogTextConfiguationNotRead, with its own field and a
                // key spelled Configuration.
                if (this.m_clDialogTextConfigurationRead == null || this.m_clDialogTextConfigurationRead.IsEmpty)
                {
                    this.m_clDialogTextConfigurationRead = this.GetLocalizedDefaultText("Default_DialogTextConfigurationRead");
                }
                return m_clDialogTextConfigurationRead;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextConfigurationRead))
                {
                    TextRef oldValue = m_clDialogTextConfigurationRead;

                    m_clDialogTextConfigurationRead = value;

                    this.PropertyChanged("DialogTextConfigurationRead", oldValue, m_clDialogTextConfigurationRead);
                }

            }
        }

        [DisplayOrder(2689)]
        [LocalizedText("ElementGeneralSettings_DialogTextInvalidTime","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextInvalidTime
        {
            get
            {
                if (this.m_clDialogTextInvalidTime == null || this.m_clDialogTextInvalidTime.IsEmpty)
                {
                    // Null or empty leads to the Default_DialogTextInvalidTime text, which is then
                    // stored.
                    this.m_clDialogTextInvalidTime = this.GetLocalizedDefaultText("Default_DialogTextInvalidTime");
                }
                return m_clDialogTextInvalidTime;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextInvalidTime))
                {
                    TextRef oldValue = m_clDialogTextInvalidTime;

                    m_clDialogTextInvalidTime = value;

                    this.PropertyChanged("DialogTextInvalidTime", oldValue, m_clDialogTextInvalidTime);
                }

            }
        }

        [DisplayOrder(2690)]
        [LocalizedText("ElementGeneralSettings_DialogTextInvalidValue","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextInvalidValue
        {
            get
            {
                if (this.m_clDialogTextInvalidValue == null || this.m_clDialogTextInvalidValue.IsEmpty)
                {
                    // Same rule for DialogTextInvalidValue; the default is stored only when the
                    // field was null or empty at the time of the read.
                    this.m_clDialogTextInvalidValue = this.GetLocalizedDefaultText("Default_DialogTextInvalidValue");
                }
                return m_clDialogTextInvalidValue;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextInvalidValue))
                {
                    TextRef oldValue = m_clDialogTextInvalidValue;

                    m_clDialogTextInvalidValue = value;

                    this.PropertyChanged("DialogTextInvalidValue", oldValue, m_clDialogTextInvalidValue);
                }

            }
        }

        [DisplayOrder(2691)]
        [LocalizedText("ElementGeneralSettings_DialogTextInvalidSceneNumber","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextInvalidSceneNumber
        {
            get
            {
                if (this.m_clDialogTextInvalidSceneNumber == null || this.m_clDialogTextInvalidSceneNumber.IsEmpty)
                {
                    // Fallback keyed by Default_DialogTextInvalidSceneNumber.
                    this.m_clDialogTextInvalidSceneNumber = this.GetLocalizedDefaultText("Default_DialogTextInvalidSceneNumber");
                }
                return m_clDialogTextInvalidSceneNumber;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextInvalidSceneNumber))
                {
                    TextRef oldValue = m_clDialogTextInvalidSceneNumber;

                    m_clDialogTextInvalidSceneNumber = value;

                    this.PropertyChanged("DialogTextInvalidSceneNumber", oldValue, m_clDialogTextInvalidSceneNumber);
                }

            }
        }

        [DisplayOrder(2692)]
        [LocalizedText("ElementGeneralSettings_DialogTextTouchPanelRestart","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextTouchPanelRestart
        {
            get
            {
                if (this.m_clDialogTextTouchPanelRestart == null || this.m_clDialogTextTouchPanelRestart.IsEmpty)
                {
                    // DialogTextTouchPanelRestart and DialogTextApplicationRestart use separate
                    // fields and keys, so each keeps its own default and its own assigned text.
                    this.m_clDialogTextTouchPanelRestart = this.GetLocalizedDefaultText("Default_DialogTextTouchPanelRestart");
                }
                return m_clDialogTextTouchPanelRestart;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextTouchPanelRestart))
                {
                    TextRef oldValue = m_clDialogTextTouchPanelRestart;

                    m_clDialogTextTouchPanelRestart = value;

                    this.PropertyChanged("DialogTextTouchPanelRestart", oldValue, m_clDialogTextTouchPanelRestart);
                }

            }
        }

        [DisplayOrder(2693)]
        [LocalizedText("ElementGeneralSettings_DialogTextApplicationRestart","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextApplicationRestart
        {
            get
            {
                if (this.m_clDialogTextApplicationRestart == null || this.m_clDialogTextApplicationRestart.IsEmpty)
                {
                    // Fallback keyed by Default_DialogTextApplicationRestart.
                    this.m_clDialogTextApplicationRestart = this.GetLocalizedDefaultText("Default_DialogTextApplicationRestart");
                }
                return m_clDialogTextApplicationRestart;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextApplicationRestart))
                {
                    TextRef oldValue = m_clDialogTextApplicationRestart;

                    m_clDialogTextApplicationRestart = value;

                    this.PropertyChanged("DialogTextApplicationRestart", oldValue, m_clDialogTextApplicationRestart);
                }

            }
        }

        [DisplayOrder(2694)]
        [LocalizedText("ElementGeneralSettings_DialogTextConfigurationNotWritten","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextConfigurationNotWritten
        {
            get
            {
                if (this.m_clDialogTextConfigurationNotWritten == null || this.m_clDialogTextConfigurationNotWritten.IsEmpty)
                {
                    // Null or empty yields the Default_DialogTextConfigurationNotWritten text.
                    this.m_clDialogTextConfigurationNotWritten = this.GetLocalizedDefaultText("Default_DialogTextConfigurationNotWritten");
                }
                return m_clDialogTextConfigurationNotWritten;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextConfigurationNotWritten))
                {
                    TextRef oldValue = m_clDialogTextConfigurationNotWritten;

                    m_clDialogTextConfigurationNotWritten = value;

                    this.PropertyChanged("DialogTextConfigurationNotWritten", oldValue, m_clDialogTextConfigurationNotWritten);
                }

            }
        }

        [DisplayOrder(2695)]
        [LocalizedText("ElementGeneralSettings_DialogTextSlideshowNotRead","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextSlideshowNotRead
        {
            get
            {
                if (this.m_clDialogTextSlideshowNotRead == null || this.m_clDialogTextSlideshowNotRead.IsEmpty)
                {
                    // The slideshow read and write texts are independent properties at display
                    // orders 2695 and 2696.
                    this.m_clDialogTextSlideshowNotRead = this.GetLocalizedDefaultText("Default_DialogTextSlideshowNotRead");
                }
                return m_clDialogTextSlideshowNotRead;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextSlideshowNotRead))
                {
                    TextRef oldValue = m_clDialogTextSlideshowNotRead;

                    m_clDialogTextSlideshowNotRead = value;

                    this.PropertyChanged("DialogTextSlideshowNotRead", oldValue, m_clDialogTextSlideshowNotRead);
                }

            }
        }

        [DisplayOrder(2696)]
        [LocalizedText("ElementGeneralSettings_DialogTextSlideshowNotWritten","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextSlideshowNotWritten
        {
            get
            {
                if (this.m_clDialogTextSlideshowNotWritten == null || this.m_clDialogTextSlideshowNotWritten.IsEmpty)
                {
                    // Fallback keyed by Default_DialogTextSlideshowNotWritten.
                    this.m_clDialogTextSlideshowNotWritten = this.GetLocalizedDefaultText("Default_DialogTextSlideshowNotWritten");
                }
                return m_clDialogTextSlideshowNotWritten;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextSlideshowNotWritten))
                {
                    TextRef oldValue = m_clDialogTextSlideshowNotWritten;

                    m_clDialogTextSlideshowNotWritten = value;

                    this.PropertyChanged("DialogTextSlideshowNotWritten", oldValue, m_clDialogTextSlideshowNotWritten);
                }

            }
        }

        [DisplayOrder(2697)]
        [LocalizedText("ElementGeneralSettings_DialogTextScriptFileNotExecuted","27|PropCategory_CaptionGeneral")]
        public TextRef DialogTextScriptFileNotExecuted
        {
            get
            {
                if (this.m_clDialogTextScriptFileNotExecuted == null || this.m_clDialogTextScriptFileNotExecuted.IsEmpty)
                {
                    // Null or empty yields the Default_DialogTextScriptFileNotExecuted text,
                    // stored for later reads.
                    this.m_clDialogTextScriptFileNotExecuted = this.GetLocalizedDefaultText("Default_DialogTextScriptFileNotExecuted");
                }
                return m_clDialogTextScriptFileNotExecuted;
            }
            set
            {

                if (!Object.Equals(value, m_clDialogTextScriptFileNotExecuted))
                {
                    TextRef oldValue = m_clDialogTextScriptFileNotExecuted;

                    m_clDialogTextScriptFileNotExecuted = value;

                    this.PropertyChanged("DialogTextScriptFileNotExecuted", oldValue, m_clDialogTextScriptFileNotExecuted);
                }

            }
        }

        [DisplayOrder(2698)]
        [LocalizedText("ElementGeneralSettings_TextInvalidUrl","27|PropCategory_CaptionGeneral")]
        public TextRef TextInvalidUrl
        {
            get
            {
                if (this.m_clTextInvalidUrl == null || this.m_clTextInvalidUrl.IsEmpty)
                {
                    // Fallback keyed by Default_TextInvalidUrl; the property only holds the
                    // message text and does not check any address.
                    this.m_clTextInvalidUrl = this.GetLocalizedDefaultText("Default_TextInvalidUrl");
                }
                return m_clTextInvalidUrl;
            }
            set
            {

                if (!Object.Equals(value, m_clTextInvalidUrl))
                {
                    TextRef oldValue = m_clTextInvalidUrl;

                    m_clTextInvalidUrl = value;

                    this.PropertyChanged("TextInvalidUrl", oldValue, m_clTextInvalidUrl);
                }

            }
        }

        [DisplayOrder(2699)]
        [LocalizedText("ElementGeneralSettings_TextEditBrowserLink","27|PropCategory_CaptionGeneral")]
        public TextRef TextEditBrowserLink
        {
            get
            {
                if (this.m_clTextEditBrowserLink == null || this.m_clTextEditBrowserLink.IsEmpty)
                {
                    // Fallback keyed by Default_TextEditBrowserLink.
                    this.m_clTextEditBrowserLink = this.GetLocalizedDefaultText("Default_TextEditBrowserLink");
                }
                return m_clTextEditBrowserLink;
            }
            set
            {

                if (!Object.Equals(value, m_clTextEditBrowserLink))
                {
                    TextRef oldValue = m_clTextEditBrowserLink;

                    m_clTextEditBrowserLink = value;

                    this.PropertyChanged("TextEditBrowserLink", oldValue, m_clTextEditBrowserLink);
                }

            }
        }

        [DisplayOrder(2700)]
        [LocalizedText("ElementGeneralSettings_TextChangeBrowserLinkForAllLanguages","27|PropCategory_CaptionGeneral")]
        public TextRef TextChangeBrowserLinkForAllLanguages
        {
            get
            {
                if (this.m_clTextChangeBrowserLinkForAllLanguages == null || this.m_clTextChangeBrowserLinkForAllLanguages.IsEmpty)
                {
                    // Last property of this group, at display order 2700, with the same lazy
                    // default as the others.
                    this.m_clTextChangeBrowserLinkForAllLanguages = this.GetLocalizedDefaultText("Default_TextChangeBrowserLinkForAllLanguages");
                }
                return m_clTextChangeBrowserLinkForAllLanguages;
            }
            set
            {

                if (!Object.Equals(value, m_clTextChangeBrowserLinkForAllLanguages))
                {
                    TextRef oldValue = m_clTextChangeBrowserLinkForAllLanguages;

                    m_clTextChangeBrowserLinkForAllLanguages = value;

                    // Like every setter above, it raises the event only after the store, with the
                    // old and new reference.
                    this.PropertyChanged("TextChangeBrowserLinkForAllLanguages", oldValue, m_clTextChangeBrowserLinkForAllLanguages);
                }

            }
        }
        #endregion //public Properties

        #region public BrowsableFalseProperties
        /// <summary>
        /// Browsable(false) is the System.ComponentModel attribute that keeps a property out of
        /// property grids; the getter returns false for every instance, whatever the base class
        /// would return.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool CanCopy
        {
            get { return false; }
        }

        /// <summary>
        /// Same hidden flag and fixed false as CanCopy, for cutting.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool CanCut
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false for every instance, overriding whatever the base class decides.
        /// </summary>
        public override bool CanExport
        {
            get { return false; }
        }
        #endregion //public BrowsableFalseProperties

        #region public Functions
        /// <summary>
        /// Leaves Caption untouched when the root, its device or the device's text resource manager
        /// is null. The checks are nested in that order because each reads a member of the one
        /// before it.
        /// </summary>
        public override void InitializeCaption()
        {
            Root root = this.Root;

            if(root != null)
            {
                if(root.Device != null)
                {
                    TextResourceManager textResourceManager = root.Device.TextResourceManager;

                    if (textResourceManager != null)
                    {
                        // Caption becomes whatever resource the manager returns for this fixed
                        // key; a second call uses the same key again.
                        this.Caption = textResourceManager.FindOrAddTextResource("$Invisible$GeneralSettings");
                    }
                }
            }
        }
        #endregion //public Functions

        #region private Functions
        /// <summary>
        /// Returns false while the field still equals PageRef.MainNavigationPage. Under the
        /// ShouldSerialize&lt;Name&gt; convention of System.ComponentModel, a serializer or
        /// designer that honours it can then leave the property out; any other page is written.
        /// </summary>
        private bool ShouldSerializeStandardPageID()
        {
            return m_clStandardPageID != PageRef.MainNavigationPage;
        }

        /// <summary>
        /// Compares the string read from the FTP user reference, with 0 as the second argument,
        /// against a fixed literal; only a different string makes the property serialize.
        /// </summary>
        private bool ShouldSerializeFTPUser()
        {
            return GetStringFromTextRef(this.m_clFTPUser,0) != "Touchpanel7";
        }

        /// <summary>
        /// String != is ordinal and case-sensitive, so a value differing from the literal only in
        /// letter case still counts as changed; a null string, if one is returned, differs as well.
        /// </summary>
        private bool ShouldSerializeFTPPassword()
        {
            return GetStringFromTextRef(this.m_clFTPPassword, 0) != "Password";
        }

        /// <summary>
        /// Same literal comparison, applied to the FTP host field.
        /// </summary>
        private bool ShouldSerializeFTPHost()
        {
            return GetStringFromTextRef(this.m_clFTPHost, 0) != "TP1E4790";
        }

        /// <summary>
        /// The port is held as text and compared as a string, so "021" differs from "21" and is
        /// serialized even though both name the same number.
        /// </summary>
        private bool ShouldSerializeFTPPort()
        {
            return GetStringFromTextRef(this.m_clFTPPort, 0) != "21";
        }

        /// <summary>
        /// Passes the field and its Default_ resource key to ImplementShouldSerializeText and
        /// returns that decision unchanged. Unlike the FTP checks above, these methods compare
        /// against a resource key rather than a literal.
        /// </summary>
        private bool ShouldSerializeCaptionSystemButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionSystemButton,
                                                "Default_CaptionSystemButton");
        }

        /// <summary>
        /// Same delegation, with the commissioning button field and key.
        /// </summary>
        private bool ShouldSerializeCaptionCommissioningButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionCommissioningButton,
                                                "Default_CaptionCommissioningButton");
        }

        /// <summary>
        /// Same delegation, for the program button caption.
        /// </summary>
        private bool ShouldSerializeCaptionProgramButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionProgramButton,
                                                "Default_CaptionProgramButton");
        }

        /// <summary>
        /// Same delegation, for the read commissioning button caption.
        /// </summary>
        private bool ShouldSerializeCaptionReadCommissioningButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionReadCommissioningButton,
                                                "Default_CaptionReadCommissioningButton");
        }

        /// <summary>
        /// The physical address caption, checked against Default_CaptionPhysicalAddress.
        /// </summary>
        private bool ShouldSerializeCaptionPhysicalAddress()
        {
            return ImplementShouldSerializeText(this.m_clCaptionPhysicalAddress,
                                                "Default_CaptionPhysicalAddress");
        }

        /// <summary>
        /// Same delegation, for the source path caption.
        /// </summary>
        private bool ShouldSerializeCaptionSourcePath()
        {
            return ImplementShouldSerializeText(this.m_clCaptionSourcePath,
                                                "Default_CaptionSourcePath");
        }

        /// <summary>
        /// CaptionUSBStick and CaptionNoUSBStickAvailable are checked separately, each against its
        /// own key.
        /// </summary>
        private bool ShouldSerializeCaptionUSBStick()
        {
            return ImplementShouldSerializeText(this.m_clCaptionUSBStick,
                                                "Default_CaptionUSBStick");
        }

        private bool ShouldSerializeCaptionNoUSBStickAvailable()
        {
            return ImplementShouldSerializeText(this.m_clCaptionNoUSBStickAvailable,
                                                "Default_CaptionNoUSBStickAvailable");
        }	

        /// <summary>
        /// Same delegation, for the reboot-after-read text.
        /// </summary>
        private bool ShouldSerializeTextConfigurationReadReboot()
        {
            return ImplementShouldSerializeText(this.m_clTextConfigurationReadReboot,
                                                "Default_TextConfigurationReadReboot");
        }

        /// <summary>
        /// Same delegation, for the invalid configuration text.
        /// </summary>
        private bool ShouldSerializeTextNoValidConfiguration()
        {
            return ImplementShouldSerializeText(this.m_clTextNoValidConfiguration,
                                                "Default_TextNoValidConfiguration");
        }

        /// <summary>
        /// Same delegation, for the data exchange button caption.
        /// </summary>
        private bool ShouldSerializeCaptionDataExchangeButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionDataExchangeButton,
                                                "Default_CaptionDataExchangeButton");
        }

        /// <summary>
        /// Same delegation, for the write configuration button caption.
        /// </summary>
        private bool ShouldSerializeCaptionWriteConfigurationButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionWriteConfigurationButton,
                                                "Default_CaptionWriteConfigurationButton");
        }

        /// <summary>
        /// The slideshow button captions are checked one method each, read and write apart.
        /// </summary>
        private bool ShouldSerializeCaptionReadSlideshowButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionReadSlideshowButton,
                                                "Default_CaptionReadSlideshowButton");
        }

        private bool ShouldSerializeCaptionWriteSlideshowButton()
        {
            return ImplementShouldSerializeText(this.m_clCaptionWriteSlideshowButton,
                                                "Default_CaptionWriteSlideshowButton");
        }

        /// <summary>
        /// Same delegation, for the destination path caption.
        /// </summary>
        private bool ShouldSerializeCaptionDestinationSourcePath()
        {
            return ImplementShouldSerializeText(this.m_clCaptionDestinationSourcePath,
                                                "Default_CaptionDestinationSourcePath");
        }

        /// <summary>
        /// Same delegation, with the key spelled DiaShow as in the field name.
        /// </summary>
        private bool ShouldSerializeTextDiaShowPicturesStored()
        {
            return ImplementShouldSerializeText(this.m_clTextDiaShowPicturesStored,
                                                "Default_TextDiaShowPicturesStored");
        }

        /// <summary>
        /// The two destination path messages are checked by separate methods with their own keys.
        /// </summary>
        private bool ShouldSerializeTextInvalidDestinationPath()
        {
            return ImplementShouldSerializeText(this.m_clTextInvalidDestinationPath,
                                                "Default_TextInvalidDestinationPath");
        }

        private bool ShouldSerializeTextDestinationPathNotEmpty()
        {
            return ImplementShouldSerializeText(this.m_clTextDestinationPathNotEmpty,
                                                "Default_TextDestinationPathNotEmpty");
        }

        /// <summary>
        /// Same delegation, for the DiaShow resolution warning.
        /// </summary>
        private bool ShouldSerializeTextDiaShowResolutionWarning()
        {
            return ImplementShouldSerializeText(this.m_clTextDiaShowResolutionWarning,
                                                "Default_TextDiaShowResolutionWarning");
        }

        /// <summary>
        /// Key and field both use the spelling Succesfully as it stands; they must change together
        /// if either does.
        /// </summary>
        private bool ShouldSerializeTextDiaShowReadSuccesfully()
        {
            return ImplementShouldSerializeText(this.m_clTextDiaShowReadSuccesfully,
                                                "Default_TextDiaShowReadSuccesfully");
        }

        /// <summary>
        /// Same delegation, for the configuration-written-to-USB text.
        /// </summary>
        private bool ShouldSerializeTextConfigurationWrittenToUsb()
        {
            return ImplementShouldSerializeText(this.m_clTextConfigurationWrittenToUsb,
                                                "Default_TextConfigurationWrittenToUsb");
        }

        /// <summary>
        /// From here the fields are passed without this.; the call and its result are the same as
        /// in the methods above.
        /// </summary>
        private bool ShouldSerializeCaptionPageScriptFile()
        {
            return ImplementShouldSerializeText(m_clCaptionPageScriptFile,
                                                "Default_CaptionPageScriptFile");
        }

        /// <summary>
        /// Same delegation, for the execute-script button caption.
        /// </summary>
        private bool ShouldSerializeCaptionButtonExecuteScriptFile()
        {
            return ImplementShouldSerializeText(m_clCaptionButtonExecuteScriptFile,
                                                "Default_CaptionButtonExecuteScriptFile");
        }

        /// <summary>
        /// Same delegation, for the script file caption.
        /// </summary>
        private bool ShouldSerializeCaptionScriptFile()
        {
            return ImplementShouldSerializeText(m_clCaptionScriptFile,
                                                "Default_CaptionScriptFile");
        }

        /// <summary>
        /// The two batch and script file messages are checked against their own Default_ keys.
        /// </summary>
        private bool ShouldSerializeTextInvalidBatchFile()
        {
            return ImplementShouldSerializeText(m_clTextInvalidBatchFile,
                                                "Default_TextInvalidBatchFile");
        }

        private bool ShouldSerializeTextDirectoryInsteadOfFile()
        {
            return ImplementShouldSerializeText(m_clTextDirectoryInsteadOfFile,
                                                "Default_TextDirectoryInsteadOfFile");
        }

        /// <summary>
        /// The display page captions follow, one method per field, each written on a single line.
        /// </summary>
        private bool ShouldSerializeCaptionDisplayButton()
        {
            return ImplementShouldSerializeText(m_clCaptionDisplayButton, "Default_CaptionDisplayButton");
        }

        /// <summary>
        /// The three brightness captions, for active, night and standby, are checked independently.
        /// </summary>
        private bool ShouldSerializeCaptionBrightnessActive()
        {
            return ImplementShouldSerializeText(m_clCaptionBrightnessActive, "Default_CaptionBrightnessActive");
        }

        private bool ShouldSerializeCaptionBrightnessNight()
        {
            return ImplementShouldSerializeText(m_clCaptionBrightnessNight, "Default_CaptionBrightnessNight");
        }

        private bool ShouldSerializeCaptionBrightnessStandBy()
        {
            return ImplementShouldSerializeText(m_clCaptionBrightnessStandBy, "Default_CaptionBrightnessStandBy");
        }

        /// <summary>
        /// Same delegation, for the calibration button caption.
        /// </summary>
        private bool ShouldSerializeCaptionCalibrationButton()
        {
            return ImplementShouldSerializeText(m_clCaptionCalibrationButton, "Default_CaptionCalibrationButton");
        }

        /// <summary>
        /// Last check in the class part shown here, for the standby view mode caption; like the
        /// others, it returns the helper's answer unchanged.
        /// </summary>
        private bool ShouldSerializeCaptionViewModeStandBy()
        {
            return ImplementShouldSerializeText(m_clCaptionViewModeStandBy, "Default_CaptionViewModeStandBy");
        }

        #endregion //private Functions


    }
}
