/*
 * Holds the editable caption and label texts of the general settings element as TextRef
 * properties, grouped into a system, a timer and a presence simulation category by the category
 * string in each LocalizedText attribute and ordered within each category by DisplayOrder. Every
 * getter falls back lazily: when its backing field is null or IsEmpty, it fetches a localized
 * default under the key "Default_" plus the property name and stores it in the field. Every setter
 * compares with Object.Equals and, only on a real change, swaps the field and then calls
 * PropertyChanged with the name, the old value and the new value. The defaulting read itself calls
 * nothing, so a plain read can alter the stored field without any change being reported.
 */
using System;

using Resources = EIBA.TPE.BusinessLogic.TPEResources;
using EIBA.TPE.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
  /// <summary>
  /// Represents general settings for the Ixlavik TouchPanel 2
  /// </summary>
  public partial class GeneralSettings : Element
  {
    #region System information column titles
    /// <summary>
    /// First of three column titles in the system category; its getter and setter show the pattern
    /// every property here repeats. For example, on a fresh instance a read stores a default D and
    /// returns it. Setting a TextRef equal to D afterwards does nothing. Setting null calls
    /// PropertyChanged with D as old value and null as new value, and the next read then fetches a
    /// default again.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_ColumnTitleModule", "21|PropCategory_CaptionSystem")]
    [DisplayOrder(2004)]
    public TextRef ColumnTitleModule
    {
      get {
        // Null and an empty TextRef both count as unset; the || short-circuits, so IsEmpty is
        // never read on a null field.
        if (m_clColumnTitleModule == null || m_clColumnTitleModule.IsEmpty)
          m_clColumnTitleModule = GetLocalizedDefaultText( "Default_ColumnTitleModule" );
        // Because the default is written into the field, GetLocalizedDefaultText runs once per
        // unset state rather than on every read, and repeated reads return the same object.
        return m_clColumnTitleModule;
      }
      set {
        // Object.Equals is true when both are null or the same reference and false when only one
        // is null; otherwise it defers to TextRef's own Equals. An equal value leaves the field
        // untouched and reports nothing.
        if (!Object.Equals(value, m_clColumnTitleModule))
        {
          // Captured before the overwrite so the notification can carry both values. It may be the
          // default a previous read stored rather than anything a caller assigned.
          TextRef oldValue = m_clColumnTitleModule;
          m_clColumnTitleModule = value; 
          // Called after the assignment, so code reacting to it reads the new value. Storing null
          // or an empty text still reports that raw value, although the getter will hand out a
          // default instead.
          PropertyChanged("ColumnTitleModule", oldValue, m_clColumnTitleModule);
        }
      }
    }

    /// <summary>
    /// Same category string as the other system captions; DisplayOrder 2005 places it between the
    /// module column at 2004 and the date column at 2006.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_ColumnTitleVersion", "21|PropCategory_CaptionSystem")]
    [DisplayOrder(2005)]
    public TextRef ColumnTitleVersion
    {
      get {
        if (m_clColumnTitleVersion == null || m_clColumnTitleVersion.IsEmpty)
          m_clColumnTitleVersion = GetLocalizedDefaultText( "Default_ColumnTitleVersion" );
        return m_clColumnTitleVersion;
      }
      set {
        if (!Object.Equals(value, m_clColumnTitleVersion))
        {
          TextRef oldValue = m_clColumnTitleVersion;
          m_clColumnTitleVersion = value; 
          PropertyChanged("ColumnTitleVersion", oldValue, m_clColumnTitleVersion);
        }
      }
    }

    /// <summary>
    /// Last of the three column titles at 2006. A caller-set text is returned only while it stays
    /// non-null and not IsEmpty; otherwise Default_ColumnTitleDate supplies the value.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_ColumnTitleDate", "21|PropCategory_CaptionSystem")]
    [DisplayOrder(2006)]
    public TextRef ColumnTitleDate
    {
      get {
        if (m_clColumnTitleDate == null || m_clColumnTitleDate.IsEmpty)
          m_clColumnTitleDate = GetLocalizedDefaultText( "Default_ColumnTitleDate" );
        return m_clColumnTitleDate;
      }
      set {
        if (!Object.Equals(value, m_clColumnTitleDate))
        {
          TextRef oldValue = m_clColumnTitleDate;
          m_clColumnTitleDate = value; 
          PropertyChanged("ColumnTitleDate", oldValue, m_clColumnTitleDate);
        }
      }
    }
    #endregion

    #region Texte
    /// <summary>
    /// Continues the system category at 2007 although it sits in another region. Region markers
    /// have no effect on the compiled code; the grouping comes only from the attribute arguments.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_TextHarddisk", "21|PropCategory_CaptionSystem")]
    [DisplayOrder(2007)]
    public TextRef TextHarddisk
    {
      get {
        // Once a read of an unset instance has run, the field is non-null, so this check passes
        // until a caller stores null or an empty text again.
        if( m_clTextHarddisk == null || m_clTextHarddisk.IsEmpty )
          m_clTextHarddisk = GetLocalizedDefaultText( "Default_TextHarddisk" );
        return m_clTextHarddisk;
      }
      set {
        if (!Object.Equals(value, m_clTextHarddisk))
        {
          TextRef oldValue = m_clTextHarddisk;
          m_clTextHarddisk = value; 
          PropertyChanged("TextHarddisk", oldValue, m_clTextHarddisk);
        }
      }
    }

    /// <summary>
    /// Highest DisplayOrder in the system category, 2008, directly after TextHarddisk at 2007.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_TextFlashcard", "21|PropCategory_CaptionSystem")]
    [DisplayOrder(2008)]
    public TextRef TextFlashcard
    {
      get {
        if (m_clTextFlashcard == null || m_clTextFlashcard.IsEmpty)
          m_clTextFlashcard = GetLocalizedDefaultText( "Default_TextFlashcard" );
        return m_clTextFlashcard;
      }
      set {
        if (!Object.Equals(value, m_clTextFlashcard))
        {
          TextRef oldValue = m_clTextFlashcard;
          m_clTextFlashcard = value; 
          PropertyChanged("TextFlashcard", oldValue, m_clTextFlashcard);
        }
      }
    }
    #endregion Texte

    #region Uhr
    #region Wochentage
    /// <summary>
    /// Opens the timer category. The seven weekday captions take consecutive DisplayOrder values
    /// from 2100 for Monday to 2106 for Sunday.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionMondayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2100)]
    public TextRef CaptionMondayButton
    {
      get {
        if (m_clCaptionMondayButton == null || m_clCaptionMondayButton.IsEmpty)
          m_clCaptionMondayButton = GetLocalizedDefaultText( "Default_CaptionMondayButton" );
        return m_clCaptionMondayButton;
      }
      set {
        // Writing the current object back, or any TextRef that compares equal, is a no-op and
        // raises no notification.
        if (!Object.Equals(value, m_clCaptionMondayButton))
        {
          TextRef oldValue = m_clCaptionMondayButton;
          m_clCaptionMondayButton = value; 
          PropertyChanged("CaptionMondayButton", oldValue, m_clCaptionMondayButton);
        }
      }
    }

    /// <summary>
    /// Second weekday caption at 2101; its default comes from Default_CaptionTuesdayButton under
    /// the same null-or-empty rule.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTuesdayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2101)]
    public TextRef CaptionTuesdayButton
    {
      get {
        if (m_clCaptionTuesdayButton == null || m_clCaptionTuesdayButton.IsEmpty)
          m_clCaptionTuesdayButton = GetLocalizedDefaultText( "Default_CaptionTuesdayButton" );
        return m_clCaptionTuesdayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTuesdayButton))
        {
          TextRef oldValue = m_clCaptionTuesdayButton;
          m_clCaptionTuesdayButton = value; 
          PropertyChanged("CaptionTuesdayButton", oldValue, m_clCaptionTuesdayButton);
        }
      }
    }

    /// <summary>
    /// Its LocalizedText key is ElementGeneralSettings_ plus the property name, and its default key
    /// is Default_ plus the property name. None of these strings is derived from the property, so
    /// renaming it means editing both keys and the PropertyChanged name by hand.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionWednesdayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2102)]
    public TextRef CaptionWednesdayButton
    {
      get {
        if (m_clCaptionWednesdayButton == null || m_clCaptionWednesdayButton.IsEmpty)
          m_clCaptionWednesdayButton = GetLocalizedDefaultText( "Default_CaptionWednesdayButton" );
        return m_clCaptionWednesdayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionWednesdayButton))
        {
          TextRef oldValue = m_clCaptionWednesdayButton;
          m_clCaptionWednesdayButton = value; 
          PropertyChanged("CaptionWednesdayButton", oldValue, m_clCaptionWednesdayButton);
        }
      }
    }

    /// <summary>
    /// Fourth weekday caption at 2103, with the same lazy default and change guard as the other
    /// weekday captions.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionThursdayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2103)]
    public TextRef CaptionThursdayButton
    {
      get {
        if (m_clCaptionThursdayButton == null || m_clCaptionThursdayButton.IsEmpty)
          m_clCaptionThursdayButton = GetLocalizedDefaultText( "Default_CaptionThursdayButton" );
        return m_clCaptionThursdayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionThursdayButton))
        {
          TextRef oldValue = m_clCaptionThursdayButton;
          m_clCaptionThursdayButton = value; 
          // The literal name passed here is what identifies the property in the notification; a
          // mismatched string would report this change under another name.
          PropertyChanged("CaptionThursdayButton", oldValue, m_clCaptionThursdayButton);
        }
      }
    }

    /// <summary>
    /// Fifth weekday caption at 2104, same timer category as the other weekday captions.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionFridayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2104)]
    public TextRef CaptionFridayButton
    {
      get {
        if (m_clCaptionFridayButton == null || m_clCaptionFridayButton.IsEmpty)
          m_clCaptionFridayButton = GetLocalizedDefaultText( "Default_CaptionFridayButton" );
        return m_clCaptionFridayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionFridayButton))
        {
          // If the field still holds null because the caption was neither read nor set, the
          // notification reports null as the old value rather than a default.
          TextRef oldValue = m_clCaptionFridayButton;
          m_clCaptionFridayButton = value; 
          PropertyChanged("CaptionFridayButton", oldValue, m_clCaptionFridayButton);
        }
      }
    }

    /// <summary>
    /// Sixth weekday caption at 2105; Default_CaptionSaturdayButton supplies the text while none is
    /// set.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSaturdayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2105)]
    public TextRef CaptionSaturdayButton
    {
      get {
        if (m_clCaptionSaturdayButton == null || m_clCaptionSaturdayButton.IsEmpty)
          m_clCaptionSaturdayButton = GetLocalizedDefaultText( "Default_CaptionSaturdayButton" );

        return m_clCaptionSaturdayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSaturdayButton))
        {
          TextRef oldValue = m_clCaptionSaturdayButton;
          m_clCaptionSaturdayButton = value; 
          PropertyChanged("CaptionSaturdayButton", oldValue, m_clCaptionSaturdayButton);
        }
      }
    }

    /// <summary>
    /// Closes the weekday block at 2106. The next timer caption starts at 2110, so 2107 to 2109 are
    /// not used by any property here.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSundayButton", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2106)]
    public TextRef CaptionSundayButton
    {
      get {
        if (m_clCaptionSundayButton == null || m_clCaptionSundayButton.IsEmpty)
          m_clCaptionSundayButton = GetLocalizedDefaultText( "Default_CaptionSundayButton" );
        return m_clCaptionSundayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSundayButton))
        {
          TextRef oldValue = m_clCaptionSundayButton;
          m_clCaptionSundayButton = value; 
          PropertyChanged("CaptionSundayButton", oldValue, m_clCaptionSundayButton);
        }
      }
    }
    #endregion Wochentage

    #region Timer list captions
    /// <summary>
    /// First of the timer list column titles, in the same timer category as the weekday captions
    /// but starting at 2110.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleChannel", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2110)]
    public TextRef CaptionTitleChannel
    {
      get {
        if (m_clCaptionTitleChannel == null || m_clCaptionTitleChannel.IsEmpty)
          m_clCaptionTitleChannel = GetLocalizedDefaultText( "Default_CaptionTitleChannel" );

        return m_clCaptionTitleChannel;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleChannel))
        {
          TextRef oldValue = m_clCaptionTitleChannel;
          m_clCaptionTitleChannel = value; 
          PropertyChanged("CaptionTitleChannel", oldValue, m_clCaptionTitleChannel);
        }
      }
    }

    /// <summary>
    /// Column title at 2111, right after the channel title at 2110.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleSwitchTimeNumber", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2111)]
    public TextRef CaptionTitleSwitchTimeNumber
    {
      get {
        if (m_clCaptionTitleSwitchTimeNumber == null || m_clCaptionTitleSwitchTimeNumber.IsEmpty)
          m_clCaptionTitleSwitchTimeNumber = GetLocalizedDefaultText( "Default_CaptionTitleSwitchTimeNumber" );

        return m_clCaptionTitleSwitchTimeNumber;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleSwitchTimeNumber))
        {
          TextRef oldValue = m_clCaptionTitleSwitchTimeNumber;
          m_clCaptionTitleSwitchTimeNumber = value; 
          PropertyChanged("CaptionTitleSwitchTimeNumber", oldValue, m_clCaptionTitleSwitchTimeNumber);
        }
      }
    }

    /// <summary>
    /// Column title at 2112; its fallback key is Default_CaptionTitleSwitchTime.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleSwitchTime", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2112)]
    public TextRef CaptionTitleSwitchTime
    {
      get {
        if (m_clCaptionTitleSwitchTime == null || m_clCaptionTitleSwitchTime.IsEmpty)
          m_clCaptionTitleSwitchTime = GetLocalizedDefaultText( "Default_CaptionTitleSwitchTime" );

        return m_clCaptionTitleSwitchTime;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleSwitchTime))
        {
          TextRef oldValue = m_clCaptionTitleSwitchTime;
          m_clCaptionTitleSwitchTime = value; 
          PropertyChanged("CaptionTitleSwitchTime", oldValue, m_clCaptionTitleSwitchTime);
        }
      }
    }

    /// <summary>
    /// Column title at 2113, same category and change behaviour as the neighbouring titles.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleSwitchValue", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2113)]
    public TextRef CaptionTitleSwitchValue
    {
      get {
        if (m_clCaptionTitleSwitchValue == null || m_clCaptionTitleSwitchValue.IsEmpty)
          m_clCaptionTitleSwitchValue = GetLocalizedDefaultText( "Default_CaptionTitleSwitchValue" );

        return m_clCaptionTitleSwitchValue;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleSwitchValue))
        {
          TextRef oldValue = m_clCaptionTitleSwitchValue;
          m_clCaptionTitleSwitchValue = value; 
          PropertyChanged("CaptionTitleSwitchValue", oldValue, m_clCaptionTitleSwitchValue);
        }
      }
    }

    /// <summary>
    /// Column title at 2114, which ends the first run of consecutive titles before the jump to
    /// 2120.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleValue", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2114)]
    public TextRef CaptionTitleValue
    {
      get {
        if (m_clCaptionTitleValue == null || m_clCaptionTitleValue.IsEmpty)
          m_clCaptionTitleValue = GetLocalizedDefaultText( "Default_CaptionTitleValue" );

        return m_clCaptionTitleValue;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleValue))
        {
          TextRef oldValue = m_clCaptionTitleValue;
          m_clCaptionTitleValue = value; 
          PropertyChanged("CaptionTitleValue", oldValue, m_clCaptionTitleValue);
        }
      }
    }

    /// <summary>
    /// DisplayOrder 2120 leaves a gap after 2114. It is a separate property from CaptionSceneNr,
    /// with its own field, keys and default, so changing one never changes the other.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleSceneNumber", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2120)]
    public TextRef CaptionTitleSceneNumber
    {
      get {
        if (m_clCaptionTitleSceneNumber == null || m_clCaptionTitleSceneNumber.IsEmpty)
          m_clCaptionTitleSceneNumber = GetLocalizedDefaultText( "Default_CaptionTitleSceneNumber" );

        return m_clCaptionTitleSceneNumber;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleSceneNumber))
        {
          TextRef oldValue = m_clCaptionTitleSceneNumber;
          m_clCaptionTitleSceneNumber = value; 
          PropertyChanged("CaptionTitleSceneNumber", oldValue, m_clCaptionTitleSceneNumber);
        }
      }
    }

    /// <summary>
    /// Stands alone at 2125, between the scene number title at 2120 and the value captions from
    /// 2130.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTitleThermostatMode", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2125)]
    public TextRef CaptionTitleThermostatMode
    {
      get {
        if (m_clCaptionTitleThermostatMode == null || m_clCaptionTitleThermostatMode.IsEmpty)
          m_clCaptionTitleThermostatMode = GetLocalizedDefaultText( "Default_CaptionTitleThermostatMode" );

        return m_clCaptionTitleThermostatMode;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTitleThermostatMode))
        {
          TextRef oldValue = m_clCaptionTitleThermostatMode;
          m_clCaptionTitleThermostatMode = value; 
          PropertyChanged("CaptionTitleThermostatMode", oldValue, m_clCaptionTitleThermostatMode);
        }
      }
    }

    /// <summary>
    /// Paired with CaptionValueOnDown at 2130 and 2131; each pair member has its own field and its
    /// own default key.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueOffUp", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2130)]
    public TextRef CaptionValueOffUp
    {
      get {
      if (m_clCaptionValueOffUp == null || m_clCaptionValueOffUp.IsEmpty)
          m_clCaptionValueOffUp = GetLocalizedDefaultText( "Default_CaptionValueOffUp" );
        return m_clCaptionValueOffUp;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueOffUp))
        {
          TextRef oldValue = m_clCaptionValueOffUp;
          m_clCaptionValueOffUp = value; 
          PropertyChanged("CaptionValueOffUp", oldValue, m_clCaptionValueOffUp);
        }
      }
    }

    /// <summary>
    /// Second of the pair at 2131; the next caption starts at 2140.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueOnDown", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2131)]
    public TextRef CaptionValueOnDown
    {
      get {
      if (m_clCaptionValueOnDown == null || m_clCaptionValueOnDown.IsEmpty)
          m_clCaptionValueOnDown = GetLocalizedDefaultText( "Default_CaptionValueOnDown" );
        return m_clCaptionValueOnDown;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueOnDown))
        {
          TextRef oldValue = m_clCaptionValueOnDown;
          m_clCaptionValueOnDown = value; 
          PropertyChanged("CaptionValueOnDown", oldValue, m_clCaptionValueOnDown);
        }
      }
    }

    /// <summary>
    /// Opens a run of five value captions at 2140 to 2144, each falling back to its own Default_
    /// key.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueAbsent", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2140)]
    public TextRef CaptionValueAbsent
    {
      get {
      if (m_clCaptionValueAbsent == null || m_clCaptionValueAbsent.IsEmpty)
          m_clCaptionValueAbsent = GetLocalizedDefaultText( "Default_CaptionValueAbsent" );
        return m_clCaptionValueAbsent;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueAbsent))
        {
          TextRef oldValue = m_clCaptionValueAbsent;
          m_clCaptionValueAbsent = value; 
          PropertyChanged("CaptionValueAbsent", oldValue, m_clCaptionValueAbsent);
        }
      }
    }

    /// <summary>
    /// Value caption at 2141, directly after CaptionValueAbsent.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValuePresent", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2141)]
    public TextRef CaptionValuePresent
    {
      get {
      if (m_clCaptionValuePresent == null || m_clCaptionValuePresent.IsEmpty)
          m_clCaptionValuePresent = GetLocalizedDefaultText( "Default_CaptionValuePresent" );
        return m_clCaptionValuePresent;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValuePresent))
        {
          TextRef oldValue = m_clCaptionValuePresent;
          m_clCaptionValuePresent = value; 
          PropertyChanged("CaptionValuePresent", oldValue, m_clCaptionValuePresent);
        }
      }
    }

    /// <summary>
    /// Value caption at 2142 with the same null-or-empty fallback.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueNight", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2142)]
    public TextRef CaptionValueNight
    {
      get {
      if (m_clCaptionValueNight == null || m_clCaptionValueNight.IsEmpty)
          m_clCaptionValueNight = GetLocalizedDefaultText( "Default_CaptionValueNight" );
        return m_clCaptionValueNight;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueNight))
        {
          TextRef oldValue = m_clCaptionValueNight;
          m_clCaptionValueNight = value; 
          PropertyChanged("CaptionValueNight", oldValue, m_clCaptionValueNight);
        }
      }
    }

    /// <summary>
    /// Value caption at 2143; its fallback key is Default_CaptionValueFreezeHeatProtection.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueFreezeHeatProtection", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2143)]
    public TextRef CaptionValueFreezeHeatProtection
    {
      get {
        if (m_clCaptionValueFreezeHeatProtection == null || m_clCaptionValueFreezeHeatProtection.IsEmpty)
        m_clCaptionValueFreezeHeatProtection = GetLocalizedDefaultText( "Default_CaptionValueFreezeHeatProtection" );
        return m_clCaptionValueFreezeHeatProtection;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueFreezeHeatProtection))
        {
          TextRef oldValue = m_clCaptionValueFreezeHeatProtection;
          m_clCaptionValueFreezeHeatProtection = value; 
          PropertyChanged("CaptionValueFreezeHeatProtection", oldValue, m_clCaptionValueFreezeHeatProtection);
        }
      }
    }

    /// <summary>
    /// Ends the run of value captions at 2144.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionValueOff", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2144)]
    public TextRef CaptionValueOff
    {
      get {
      if (m_clCaptionValueOff == null || m_clCaptionValueOff.IsEmpty)
          m_clCaptionValueOff = GetLocalizedDefaultText( "Default_CaptionValueOff" );
        return m_clCaptionValueOff;
      }
      set {
        if (!Object.Equals(value, m_clCaptionValueOff))
        {
          TextRef oldValue = m_clCaptionValueOff;
          m_clCaptionValueOff = value; 
          PropertyChanged("CaptionValueOff", oldValue, m_clCaptionValueOff);
        }
      }
    }

    /// <summary>
    /// Starts consecutive captions from 2145 to 2151 that run up to TextSaveChangedValues.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSwitchingChannel", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2145)]
    public TextRef CaptionSwitchingChannel
    {
      get {
        if (m_clCaptionSwitchingChannel == null || m_clCaptionSwitchingChannel.IsEmpty)
        m_clCaptionSwitchingChannel = GetLocalizedDefaultText( "Default_CaptionSwitchingChannel" );
        return m_clCaptionSwitchingChannel;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSwitchingChannel))
        {
          TextRef oldValue = m_clCaptionSwitchingChannel;
          m_clCaptionSwitchingChannel = value; 
          PropertyChanged("CaptionSwitchingChannel", oldValue, m_clCaptionSwitchingChannel);
        }
      }
    }

    /// <summary>
    /// Caption at 2146; any value not equal under Object.Equals replaces the stored one and is
    /// reported.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSwitchingTime", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2146)]
    public TextRef CaptionSwitchingTime
    {
      get {
      if (m_clCaptionSwitchingTime == null || m_clCaptionSwitchingTime.IsEmpty)
          m_clCaptionSwitchingTime = GetLocalizedDefaultText( "Default_CaptionSwitchingTime" );
        return m_clCaptionSwitchingTime;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSwitchingTime))
        {
          TextRef oldValue = m_clCaptionSwitchingTime;
          m_clCaptionSwitchingTime = value; 
          PropertyChanged("CaptionSwitchingTime", oldValue, m_clCaptionSwitchingTime);
        }
      }
    }

    /// <summary>
    /// Caption at 2147, distinct from the seven per-day button captions at 2100 to 2106.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionWeekdays", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2147)]
    public TextRef CaptionWeekdays
    {
      get {
      if (m_clCaptionWeekdays == null || m_clCaptionWeekdays.IsEmpty)
          m_clCaptionWeekdays = GetLocalizedDefaultText( "Default_CaptionWeekdays" );
        return m_clCaptionWeekdays;
      }
      set {
        if (!Object.Equals(value, m_clCaptionWeekdays))
        {
          TextRef oldValue = m_clCaptionWeekdays;
          m_clCaptionWeekdays = value; 
          PropertyChanged("CaptionWeekdays", oldValue, m_clCaptionWeekdays);
        }
      }
    }

    /// <summary>
    /// Caption at 2148; like the rest, a value stored as empty is replaced by the default on the
    /// next read.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSwitchingValue", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2148)]
    public TextRef CaptionSwitchingValue
    {
      get {
      if (m_clCaptionSwitchingValue == null || m_clCaptionSwitchingValue.IsEmpty)
          m_clCaptionSwitchingValue = GetLocalizedDefaultText( "Default_CaptionSwitchingValue" );
        return m_clCaptionSwitchingValue;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSwitchingValue))
        {
          TextRef oldValue = m_clCaptionSwitchingValue;
          m_clCaptionSwitchingValue = value; 
          PropertyChanged("CaptionSwitchingValue", oldValue, m_clCaptionSwitchingValue);
        }
      }
    }

    /// <summary>
    /// Caption at 2149, independent of CaptionTitleSceneNumber at 2120 despite the similar name.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionSceneNr", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2149)]
    public TextRef CaptionSceneNr
    {
      get {
      if (m_clCaptionSceneNr == null || m_clCaptionSceneNr.IsEmpty)
          m_clCaptionSceneNr = GetLocalizedDefaultText( "Default_CaptionSceneNr" );
        return m_clCaptionSceneNr;
      }
      set {
        if (!Object.Equals(value, m_clCaptionSceneNr))
        {
          TextRef oldValue = m_clCaptionSceneNr;
          m_clCaptionSceneNr = value; 
          PropertyChanged("CaptionSceneNr", oldValue, m_clCaptionSceneNr);
        }
      }
    }

    /// <summary>
    /// Caption at 2150, next to last in the timer category.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionTimeSwitchLocked", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2150)]
    public TextRef CaptionTimeSwitchLocked
    {
      get {
      if (m_clCaptionTimeSwitchLocked == null || m_clCaptionTimeSwitchLocked.IsEmpty)
          m_clCaptionTimeSwitchLocked = GetLocalizedDefaultText( "Default_CaptionTimeSwitchLocked" );
        return m_clCaptionTimeSwitchLocked;
      }
      set {
        if (!Object.Equals(value, m_clCaptionTimeSwitchLocked))
        {
          TextRef oldValue = m_clCaptionTimeSwitchLocked;
          m_clCaptionTimeSwitchLocked = value; 
          PropertyChanged("CaptionTimeSwitchLocked", oldValue, m_clCaptionTimeSwitchLocked);
        }
      }
    }

    /// <summary>
    /// Last timer category entry at 2151; it keeps the timer category even though its name starts
    /// with Text rather than Caption.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_TextSaveChangedValues", "22|PropCategory_CaptionTimer")]
    [DisplayOrder(2151)]
    public TextRef TextSaveChangedValues
    {
      get {
        if (m_clTextSaveChangedValues == null || m_clTextSaveChangedValues.IsEmpty)
          m_clTextSaveChangedValues = GetLocalizedDefaultText( "Default_TextSaveChangedValues" );
        return m_clTextSaveChangedValues;
      }
      set {
        if (!Object.Equals(value, m_clTextSaveChangedValues))
        {
          TextRef oldValue = m_clTextSaveChangedValues;
          m_clTextSaveChangedValues = value; 
          PropertyChanged("TextSaveChangedValues", oldValue, m_clTextSaveChangedValues);
        }
      }
    }
    #endregion Timer list captions
    #endregion Uhr

    #region Präsenzsimulation
    /// <summary>
    /// Opens the presence simulation category at 2200, the third category string used in this
    /// class.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionIntervalEndBehavior", "23|PropCategory_CaptionPresenceSimulation")]
    [DisplayOrder(2200)]
    public TextRef CaptionIntervalEndBehavior
    {
      get {
      if (m_clCaptionIntervalEndBehavior == null || m_clCaptionIntervalEndBehavior.IsEmpty)
          m_clCaptionIntervalEndBehavior = GetLocalizedDefaultText( "Default_CaptionIntervalEndBehavior" );
        return m_clCaptionIntervalEndBehavior;
      }
      set {
        if (!Object.Equals(value, m_clCaptionIntervalEndBehavior))
        {
          TextRef oldValue = m_clCaptionIntervalEndBehavior;
          m_clCaptionIntervalEndBehavior = value; 
          PropertyChanged("CaptionIntervalEndBehavior", oldValue, m_clCaptionIntervalEndBehavior);
        }
      }
    }

    /// <summary>
    /// Presence simulation caption at 2201; its default comes from Default_CaptionStopRecording.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionStopRecording", "23|PropCategory_CaptionPresenceSimulation")]
    [DisplayOrder(2201)]
    public TextRef CaptionStopRecording
    {
      get {
        if (m_clCaptionStopRecording == null || m_clCaptionStopRecording.IsEmpty)
          m_clCaptionStopRecording = GetLocalizedDefaultText( "Default_CaptionStopRecording" );
        return m_clCaptionStopRecording;
      }
      set {
        if (!Object.Equals(value, m_clCaptionStopRecording))
        {
          TextRef oldValue = m_clCaptionStopRecording;
          m_clCaptionStopRecording = value; 
          PropertyChanged("CaptionStopRecording", oldValue, m_clCaptionStopRecording);
        }
      }
    }

    /// <summary>
    /// Caption at 2202; the next one starts at 2210.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionContinuousMode", "23|PropCategory_CaptionPresenceSimulation")]
    [DisplayOrder(2202)]
    public TextRef CaptionContinuousMode
    {
      get {
      if (m_clCaptionContinuousMode == null || m_clCaptionContinuousMode.IsEmpty)
          m_clCaptionContinuousMode = GetLocalizedDefaultText( "Default_CaptionContinuousMode" );
        return m_clCaptionContinuousMode;
      }
      set {
        if (!Object.Equals(value, m_clCaptionContinuousMode))
        {
          TextRef oldValue = m_clCaptionContinuousMode;
          m_clCaptionContinuousMode = value; 
          PropertyChanged("CaptionContinuousMode", oldValue, m_clCaptionContinuousMode);
        }
      }
    }

    /// <summary>
    /// Caption at 2210 after the gap from 2202, still in the presence simulation category.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionOperatingMode", "23|PropCategory_CaptionPresenceSimulation")]
    [DisplayOrder(2210)]
    public TextRef CaptionOperatingMode
    {
      get {
        if (m_clCaptionOperatingMode == null || m_clCaptionOperatingMode.IsEmpty)
          m_clCaptionOperatingMode = GetLocalizedDefaultText( "Default_CaptionOperatingMode" );
        return m_clCaptionOperatingMode;
      }
      set {
        if (!Object.Equals(value, m_clCaptionOperatingMode))
        {
          TextRef oldValue = m_clCaptionOperatingMode;
          m_clCaptionOperatingMode = value; 
          PropertyChanged("CaptionOperatingMode", oldValue, m_clCaptionOperatingMode);
        }
      }
    }

    /// <summary>
    /// Highest DisplayOrder of all properties here, 2211, in the presence simulation category, with
    /// the same lazy default and change guard as the rest.
    /// </summary>
    [LocalizedText("ElementGeneralSettings_CaptionPlayButton", "23|PropCategory_CaptionPresenceSimulation")]
    [DisplayOrder(2211)]
    public TextRef CaptionPlayButton
    {
      get {
      if (m_clCaptionPlayButton == null || m_clCaptionPlayButton.IsEmpty)
          m_clCaptionPlayButton = GetLocalizedDefaultText( "Default_CaptionPlayButton" );
        return m_clCaptionPlayButton;
      }
      set {
        if (!Object.Equals(value, m_clCaptionPlayButton))
        {
          TextRef oldValue = m_clCaptionPlayButton;
          m_clCaptionPlayButton = value; 
          PropertyChanged("CaptionPlayButton", oldValue, m_clCaptionPlayButton);
        }
      }
    }
    #endregion Präsenzsimulation
  }
}
