/*
 * Holds the captions, labels and column titles of the general settings element as TextRef
 * properties, arranged by ascending DisplayOrder values. Each getter falls back lazily: when its
 * backing field is null or reports IsEmpty, it fetches a localized default under "Default_" plus
 * the property name, stores it in the field and returns it. Each setter compares with
 * Object.Equals and keeps the previous field value. Only on a real change does it assign and
 * report through PropertyChanged, passing the property name, the old value and the new value.
 * Reading a property can therefore write its field, but no getter raises PropertyChanged, so a
 * default written on read reaches no listeners.
 */
using System;

using EIBA.UI.MediaSupport.Interfaces ;
using EIBA.UI.MediaSupport.BusinessLogic ;
using EIBA.UI.MediaSupport.VisualizationLogic ;
using EIBA.UI.MediaSupport.BusinessLogic.Conversion ;
using EIBA.UI.MediaSupport.VisualizationLogic.Conversion ;
using EIBA.UI.MediaSupport ;

using MediaMethods = EIBA.UI.MediaSupport.Methods;


namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	//======================================================================
	public partial class GeneralSettings : Element
	{
		//---------------------------------------------
		[DisplayOrder(1512)]
		[LocalizedText("ElementGeneralSettings_TextDisplayOff", "16|PropCategory_CaptionDisplay")]
		public TextRef TextDisplayOff
		{
			// The first read of an unset field calls GetLocalizedDefaultText once and caches the
			// result. Later reads return the stored TextRef with no further lookup, as long as it
			// stays non-empty.
			get
			{
				// The null test must come first: the || short-circuits, so IsEmpty is only
				// evaluated on a non-null field. A stored empty TextRef is treated like null and
				// overwritten with the default.
				if ((m_clTextDisplayOff == null) || m_clTextDisplayOff.IsEmpty)
				{	m_clTextDisplayOff = GetLocalizedDefaultText("Default_TextDisplayOff");	}
				// The result is either the non-empty text already stored or whatever the default
				// lookup returned on this call.
				return m_clTextDisplayOff;
			}
			// Assigning null or an empty TextRef is accepted and stored, but the next read
			// replaces it with the localized default, so null works as a reset to the default
			// text.
			set
			{
				// Object.Equals returns true when both sides are null and false when only one is.
				// Otherwise it calls value.Equals, so TextRef's own equality decides whether a
				// change is reported.
				if (!Object.Equals(value, m_clTextDisplayOff))
				{	TextRef oldValue = m_clTextDisplayOff;
					m_clTextDisplayOff = value;
					// The field is updated before notifying, so a listener that reads
					// TextDisplayOff during the callback sees the new value. If that value was
					// empty, the read swaps in the default without a second notification.
					PropertyChanged("TextDisplayOff", oldValue, m_clTextDisplayOff);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1513)]
		[LocalizedText("ElementGeneralSettings_TextFixedImage", "16|PropCategory_CaptionDisplay")]
		public TextRef TextFixedImage
		{
			// Same lazy fallback as the other texts, here under the key "Default_TextFixedImage".
			// Filling the field in this getter raises no change notification.
			get
			{
				if ((m_clTextFixedImage == null) || m_clTextFixedImage.IsEmpty)
				{	m_clTextFixedImage = GetLocalizedDefaultText("Default_TextFixedImage");	}
				return m_clTextFixedImage;
			}
			set
			{
				// Example: the field holds A and B is assigned. They differ, so oldValue becomes
				// A, the field becomes B and one notification carries (A, B). Assigning B again
				// compares equal and returns silently.
				if (!Object.Equals(value, m_clTextFixedImage))
				{	TextRef oldValue = m_clTextFixedImage;
					m_clTextFixedImage = value;
					// The name string is not checked by the compiler, so renaming the property
					// requires updating this literal by hand.
					PropertyChanged("TextFixedImage", oldValue, m_clTextFixedImage);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1514)]
		[LocalizedText("ElementGeneralSettings_TextDiaShow", "16|PropCategory_CaptionDisplay")]
		public TextRef TextDiaShow
		{
			get
			{
				// The default key is "Default_" plus the property name, while the attribute uses
				// "ElementGeneralSettings_" plus the name, so each text has two separate resource
				// entries.
				if ((m_clTextDiaShow == null) || m_clTextDiaShow.IsEmpty)
				{	m_clTextDiaShow = GetLocalizedDefaultText("Default_TextDiaShow");	}
				return m_clTextDiaShow;
			}
			set
			{
				// The comparison reads the raw field, not the getter. If the property was never
				// read, the field is still null, so assigning a text equal to the localized
				// default still raises a change with a null old value.
				if (!Object.Equals(value, m_clTextDiaShow))
				{	TextRef oldValue = m_clTextDiaShow;
					m_clTextDiaShow = value;
					// oldValue may be null or an empty TextRef when the property was never read or
					// was reset, and listeners receive it as it was.
					PropertyChanged("TextDiaShow", oldValue, m_clTextDiaShow);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1515)]
		[LocalizedText("ElementGeneralSettings_TextStandByOff", "16|PropCategory_CaptionDisplay")]
		public TextRef TextStandByOff
		{
			get
			{
				// Once filled, this field keeps the default resolved at that moment. A later
				// change in the localized default is not picked up unless the field becomes null
				// or empty again.
				if ((m_clTextStandByOff == null) || m_clTextStandByOff.IsEmpty)
				{	m_clTextStandByOff = GetLocalizedDefaultText("Default_TextStandByOff");	}
				return m_clTextStandByOff;
			}
			set
			{
				// Passing the same TextRef instance back in compares equal through the reference
				// check inside Object.Equals, so no notification fires.
				if (!Object.Equals(value, m_clTextStandByOff))
				{	TextRef oldValue = m_clTextStandByOff;
					m_clTextStandByOff = value;
					// The notification reports the value just assigned, not the result of the
					// getter, so an empty assignment is reported as empty.
					PropertyChanged("TextStandByOff", oldValue, m_clTextStandByOff);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1516)]
		[LocalizedText("ElementGeneralSettings_CaptionStandByTimeout", "16|PropCategory_CaptionDisplay")]
		public TextRef CaptionStandByTimeout
		{
			get
			{
				// Unlike the neighbouring Text properties, this one uses a Caption prefix, and its
				// default key follows that name exactly: "Default_CaptionStandByTimeout".
				if ((m_clCaptionStandByTimeout == null) || m_clCaptionStandByTimeout.IsEmpty)
				{	m_clCaptionStandByTimeout = GetLocalizedDefaultText("Default_CaptionStandByTimeout");	}
				return m_clCaptionStandByTimeout;
			}
			set
			{
				// Setting this property never touches the other text fields; each property owns
				// exactly one backing field.
				if (!Object.Equals(value, m_clCaptionStandByTimeout))
				{	TextRef oldValue = m_clCaptionStandByTimeout;
					m_clCaptionStandByTimeout = value;
					PropertyChanged("CaptionStandByTimeout", oldValue, m_clCaptionStandByTimeout);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1517)]
		[LocalizedText("ElementGeneralSettings_TextMinute", "16|PropCategory_CaptionDisplay")]
		public TextRef TextMinute
		{
			get
			{
				// Singular minute label. It has its own field and default key, separate from
				// TextMinutes, so each form is configured and falls back independently.
				if ((m_clTextMinute == null) || m_clTextMinute.IsEmpty)
				{	m_clTextMinute = GetLocalizedDefaultText("Default_TextMinute");	}
				return m_clTextMinute;
			}
			set
			{
				if (!Object.Equals(value, m_clTextMinute))
				{	TextRef oldValue = m_clTextMinute;
					m_clTextMinute = value;
					PropertyChanged("TextMinute", oldValue, m_clTextMinute);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1518)]
		[LocalizedText("ElementGeneralSettings_TextMinutes", "16|PropCategory_CaptionDisplay")]
		public TextRef TextMinutes
		{
			get
			{
				// Plural counterpart of TextMinute. Its empty check and default lookup are
				// independent, so one can hold a custom text while the other shows the default.
				if ((m_clTextMinutes == null) || m_clTextMinutes.IsEmpty)
				{	m_clTextMinutes = GetLocalizedDefaultText("Default_TextMinutes");	}
				return m_clTextMinutes;
			}
			set
			{
				if (!Object.Equals(value, m_clTextMinutes))
				{	TextRef oldValue = m_clTextMinutes;
					m_clTextMinutes = value;
					PropertyChanged("TextMinutes", oldValue, m_clTextMinutes);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1600)]
		[LocalizedText("ElementGeneralSettings_CaptionSignalizationButton", "17|PropCategory_CaptionSignal")]
		public TextRef CaptionSignalizationButton
		{
			get
			{
				// First entry with DisplayOrder 1600 and a different category string in its
				// attribute. The getter logic is identical to the display texts above.
				if ((m_clCaptionSignalizationButton == null) || m_clCaptionSignalizationButton.IsEmpty)
				{	m_clCaptionSignalizationButton = GetLocalizedDefaultText("Default_CaptionSignalizationButton");	}
				return m_clCaptionSignalizationButton;
			}
			set
			{
				// A change is reported only when the new TextRef differs by Equals. An equal but
				// distinct instance still replaces nothing and fires nothing.
				if (!Object.Equals(value, m_clCaptionSignalizationButton))
				{	TextRef oldValue = m_clCaptionSignalizationButton;
					m_clCaptionSignalizationButton = value;
					PropertyChanged("CaptionSignalizationButton", oldValue, m_clCaptionSignalizationButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1610)]
		[LocalizedText("ElementGeneralSettings_CaptionFeedbackToneButton", "17|PropCategory_CaptionSignal")]
		public TextRef CaptionFeedbackToneButton
		{
			get
			{
				// The lazily cached default lives in the same field a setter writes, so reading
				// first and then assigning an equal text produces no notification.
				if ((m_clCaptionFeedbackToneButton == null) || m_clCaptionFeedbackToneButton.IsEmpty)
				{	m_clCaptionFeedbackToneButton = GetLocalizedDefaultText("Default_CaptionFeedbackToneButton");	}
				return m_clCaptionFeedbackToneButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionFeedbackToneButton))
				{	TextRef oldValue = m_clCaptionFeedbackToneButton;
					m_clCaptionFeedbackToneButton = value;
					PropertyChanged("CaptionFeedbackToneButton", oldValue, m_clCaptionFeedbackToneButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1620)]
		[LocalizedText("ElementGeneralSettings_CaptionVolumeField", "17|PropCategory_CaptionSignal")]
		public TextRef CaptionVolumeField
		{
			get
			{
				// Falls back to "Default_CaptionVolumeField" whenever the field is null or empty,
				// on every read where that holds, not only the first.
				if ((m_clCaptionVolumeField == null) || m_clCaptionVolumeField.IsEmpty)
				{	m_clCaptionVolumeField = GetLocalizedDefaultText("Default_CaptionVolumeField");	}
				return m_clCaptionVolumeField;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionVolumeField))
				{	TextRef oldValue = m_clCaptionVolumeField;
					m_clCaptionVolumeField = value;
					PropertyChanged("CaptionVolumeField", oldValue, m_clCaptionVolumeField);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1621)]
		[LocalizedText("ElementGeneralSettings_CaptionVolumeAlarmField", "17|PropCategory_CaptionSignal")]
		public TextRef CaptionVolumeAlarmField
		{
			get
			{
				// Separate from CaptionVolumeField: both have their own field and default key even
				// though they share a category.
				if ((m_clCaptionVolumeAlarmField == null) || m_clCaptionVolumeAlarmField.IsEmpty)
				{	m_clCaptionVolumeAlarmField = GetLocalizedDefaultText("Default_CaptionVolumeAlarmField");	}
				return m_clCaptionVolumeAlarmField;
			}
			set
			{
				// Equality uses the stored field, so an earlier getter call that cached the
				// default affects whether this assignment counts as a change.
				if (!Object.Equals(value, m_clCaptionVolumeAlarmField))
				{	TextRef oldValue = m_clCaptionVolumeAlarmField;
					m_clCaptionVolumeAlarmField = value;
					PropertyChanged("CaptionVolumeAlarmField", oldValue, m_clCaptionVolumeAlarmField);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1700)]
		[LocalizedText("ElementGeneralSettings_CaptionDateTimeButton", "18|PropCategory_TimeDate")]
		public TextRef CaptionDateTimeButton
		{
			get
			{
				// Start of the time and date group at DisplayOrder 1700. The fallback key is
				// "Default_CaptionDateTimeButton".
				if ((m_clCaptionDateTimeButton == null) || m_clCaptionDateTimeButton.IsEmpty)
				{	m_clCaptionDateTimeButton = GetLocalizedDefaultText("Default_CaptionDateTimeButton");	}
				return m_clCaptionDateTimeButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionDateTimeButton))
				{	TextRef oldValue = m_clCaptionDateTimeButton;
					m_clCaptionDateTimeButton = value;
					PropertyChanged("CaptionDateTimeButton", oldValue, m_clCaptionDateTimeButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1705)]
		[LocalizedText("ElementGeneralSettings_CaptionTimeField", "18|PropCategory_TimeDate")]
		public TextRef CaptionTimeField
		{
			get
			{
				// Reading this property during setup fills the field with the default, after which
				// it compares as a normal stored value in the setter.
				if ((m_clCaptionTimeField == null) || m_clCaptionTimeField.IsEmpty)
				{	m_clCaptionTimeField = GetLocalizedDefaultText("Default_CaptionTimeField");	}
				return m_clCaptionTimeField;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionTimeField))
				{	TextRef oldValue = m_clCaptionTimeField;
					m_clCaptionTimeField = value;
					PropertyChanged("CaptionTimeField", oldValue, m_clCaptionTimeField);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1710)]
		[LocalizedText("ElementGeneralSettings_CaptionDateField", "18|PropCategory_TimeDate")]
		public TextRef CaptionDateField
		{
			get
			{
				// The default is cached on first empty read; assigning an empty TextRef later
				// clears it back to the fallback path on the next read.
				if ((m_clCaptionDateField == null) || m_clCaptionDateField.IsEmpty)
				{	m_clCaptionDateField = GetLocalizedDefaultText("Default_CaptionDateField");	}
				return m_clCaptionDateField;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionDateField))
				{	TextRef oldValue = m_clCaptionDateField;
					m_clCaptionDateField = value;
					PropertyChanged("CaptionDateField", oldValue, m_clCaptionDateField);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1711)]
		[LocalizedText("ElementGeneralSettings_CaptionTimeZone", "18|PropCategory_TimeDate")]
		public TextRef CaptionTimeZone
		{
			get
			{
				// Same null-then-IsEmpty check. Reversing the order would call IsEmpty on a null
				// reference.
				if ((m_clCaptionTimeZone == null) || m_clCaptionTimeZone.IsEmpty)
				{	m_clCaptionTimeZone = GetLocalizedDefaultText("Default_CaptionTimeZone");	}
				return m_clCaptionTimeZone;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionTimeZone))
				{	TextRef oldValue = m_clCaptionTimeZone;
					m_clCaptionTimeZone = value;
					PropertyChanged("CaptionTimeZone", oldValue, m_clCaptionTimeZone);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1712)]
		[LocalizedText("ElementGeneralSettings_CaptionSummerWinterTime", "18|PropCategory_TimeDate")]
		public TextRef CaptionSummerWinterTime
		{
			get
			{
				// Lazy fallback keyed "Default_CaptionSummerWinterTime"; the stored default is
				// returned unchanged on later reads.
				if ((m_clCaptionSummerWinterTime == null) || m_clCaptionSummerWinterTime.IsEmpty)
				{	m_clCaptionSummerWinterTime = GetLocalizedDefaultText("Default_CaptionSummerWinterTime");	}
				return m_clCaptionSummerWinterTime;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionSummerWinterTime))
				{	TextRef oldValue = m_clCaptionSummerWinterTime;
					m_clCaptionSummerWinterTime = value;
					PropertyChanged("CaptionSummerWinterTime", oldValue, m_clCaptionSummerWinterTime);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1713)]
		[LocalizedText("ElementGeneralSettings_CaptionTimeSynchronisation", "18|PropCategory_TimeDate")]
		public TextRef CaptionTimeSynchronisation
		{
			get
			{
				// The key spelling matches the property name exactly, including "Synchronisation";
				// a changed spelling would look up a different resource key.
				if ((m_clCaptionTimeSynchronisation == null) || m_clCaptionTimeSynchronisation.IsEmpty)
				{	m_clCaptionTimeSynchronisation = GetLocalizedDefaultText("Default_CaptionTimeSynchronisation");	}
				return m_clCaptionTimeSynchronisation;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionTimeSynchronisation))
				{	TextRef oldValue = m_clCaptionTimeSynchronisation;
					m_clCaptionTimeSynchronisation = value;
					PropertyChanged("CaptionTimeSynchronisation", oldValue, m_clCaptionTimeSynchronisation);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1714)]
		[LocalizedText("ElementGeneralSettings_CaptionApplyButton", "18|PropCategory_TimeDate")]
		public TextRef CaptionApplyButton
		{
			get
			{
				// Returns the stored caption or, when it is null or empty, the cached localized
				// default.
				if ((m_clCaptionApplyButton == null) || m_clCaptionApplyButton.IsEmpty)
				{	m_clCaptionApplyButton = GetLocalizedDefaultText("Default_CaptionApplyButton");	}
				return m_clCaptionApplyButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionApplyButton))
				{	TextRef oldValue = m_clCaptionApplyButton;
					m_clCaptionApplyButton = value;
					PropertyChanged("CaptionApplyButton", oldValue, m_clCaptionApplyButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1715)]
		[LocalizedText("ElementGeneralSettings_TextTimeZoneSelected", "18|PropCategory_TimeDate")]
		public TextRef TextTimeZoneSelected
		{
			get
			{
				// The default key mirrors the property name, so renaming the property without
				// renaming the key leaves the key string as it stands.
				if ((m_clTextTimeZoneSelected == null) || m_clTextTimeZoneSelected.IsEmpty)
				{	m_clTextTimeZoneSelected = GetLocalizedDefaultText("Default_TextTimeZoneSelected");	}
				return m_clTextTimeZoneSelected;
			}
			set
			{
				if (!Object.Equals(value, m_clTextTimeZoneSelected))
				{	TextRef oldValue = m_clTextTimeZoneSelected;
					m_clTextTimeZoneSelected = value;
					PropertyChanged("TextTimeZoneSelected", oldValue, m_clTextTimeZoneSelected);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1716)]
		[LocalizedText("ElementGeneralSettings_TextRebootRequired", "18|PropCategory_TimeDate")]
		public TextRef TextRebootRequired
		{
			get
			{
				// Read access may write the field; callers that only read still change what the
				// next setter compares against.
				if ((m_clTextRebootRequired == null) || m_clTextRebootRequired.IsEmpty)
				{	m_clTextRebootRequired = GetLocalizedDefaultText("Default_TextRebootRequired");	}
				return m_clTextRebootRequired;
			}
			set
			{
				if (!Object.Equals(value, m_clTextRebootRequired))
				{	TextRef oldValue = m_clTextRebootRequired;
					m_clTextRebootRequired = value;
					PropertyChanged("TextRebootRequired", oldValue, m_clTextRebootRequired);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1717)]
		[LocalizedText("ElementGeneralSettings_TextInvalidDate", "18|PropCategory_TimeDate")]
		public TextRef TextInvalidDate
		{
			get
			{
				// Same fallback pattern. The default is fetched only when the field is null or
				// reports IsEmpty, never merely because it differs from the default.
				if ((m_clTextInvalidDate == null) || m_clTextInvalidDate.IsEmpty)
				{	m_clTextInvalidDate = GetLocalizedDefaultText("Default_TextInvalidDate");	}
				return m_clTextInvalidDate;
			}
			set
			{
				if (!Object.Equals(value, m_clTextInvalidDate))
				{	TextRef oldValue = m_clTextInvalidDate;
					m_clTextInvalidDate = value;
					PropertyChanged("TextInvalidDate", oldValue, m_clTextInvalidDate);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1800)]
		[LocalizedText("ElementGeneralSettings_CaptionNetworkButton", "19|PropCategory_CaptionNetwork")]
		public TextRef CaptionNetworkButton
		{
			get
			{
				// Start of the network group at DisplayOrder 1800; the getter behaves like all
				// others in this class part.
				if ((m_clCaptionNetworkButton == null) || m_clCaptionNetworkButton.IsEmpty)
				{	m_clCaptionNetworkButton = GetLocalizedDefaultText("Default_CaptionNetworkButton");	}
				return m_clCaptionNetworkButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionNetworkButton))
				{	TextRef oldValue = m_clCaptionNetworkButton;
					m_clCaptionNetworkButton = value;
					PropertyChanged("CaptionNetworkButton", oldValue, m_clCaptionNetworkButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1801)]
		[LocalizedText("ElementGeneralSettings_CaptionIpAddress", "19|PropCategory_CaptionNetwork")]
		public TextRef CaptionIpAddress
		{
			get
			{
				// Caches "Default_CaptionIpAddress" on an empty read so repeated reads cost one
				// lookup in total.
				if ((m_clCaptionIpAddress == null) || m_clCaptionIpAddress.IsEmpty)
				{	m_clCaptionIpAddress = GetLocalizedDefaultText("Default_CaptionIpAddress");	}
				return m_clCaptionIpAddress;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionIpAddress))
				{	TextRef oldValue = m_clCaptionIpAddress;
					m_clCaptionIpAddress = value;
					PropertyChanged("CaptionIpAddress", oldValue, m_clCaptionIpAddress);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1802)]
		[LocalizedText("ElementGeneralSettings_CaptionSubnetMask", "19|PropCategory_CaptionNetwork")]
		public TextRef CaptionSubnetMask
		{
			get
			{
				// Null and empty fields are handled alike: both end with the default stored and
				// returned.
				if ((m_clCaptionSubnetMask == null) || m_clCaptionSubnetMask.IsEmpty)
				{	m_clCaptionSubnetMask = GetLocalizedDefaultText("Default_CaptionSubnetMask");	}
				return m_clCaptionSubnetMask;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionSubnetMask))
				{	TextRef oldValue = m_clCaptionSubnetMask;
					m_clCaptionSubnetMask = value;
					PropertyChanged("CaptionSubnetMask", oldValue, m_clCaptionSubnetMask);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1803)]
		[LocalizedText("ElementGeneralSettings_CaptionStandardGateway", "19|PropCategory_CaptionNetwork")]
		public TextRef CaptionStandardGateway
		{
			get
			{
				// Lazy default keyed "Default_CaptionStandardGateway"; no notification accompanies
				// the cached write.
				if ((m_clCaptionStandardGateway == null) || m_clCaptionStandardGateway.IsEmpty)
				{	m_clCaptionStandardGateway = GetLocalizedDefaultText("Default_CaptionStandardGateway");	}
				return m_clCaptionStandardGateway;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionStandardGateway))
				{	TextRef oldValue = m_clCaptionStandardGateway;
					m_clCaptionStandardGateway = value;
					PropertyChanged("CaptionStandardGateway", oldValue, m_clCaptionStandardGateway);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1804)]
		[LocalizedText("ElementGeneralSettings_CaptionMacAddress", "19|PropCategory_CaptionNetwork")]
		public TextRef CaptionMacAddress
		{
			get
			{
				// Last network caption at DisplayOrder 1804. Same fallback and caching as the
				// others in its group.
				if ((m_clCaptionMacAddress == null) || m_clCaptionMacAddress.IsEmpty)
				{	m_clCaptionMacAddress = GetLocalizedDefaultText("Default_CaptionMacAddress");	}
				return m_clCaptionMacAddress;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionMacAddress))
				{	TextRef oldValue = m_clCaptionMacAddress;
					m_clCaptionMacAddress = value;
					PropertyChanged("CaptionMacAddress", oldValue, m_clCaptionMacAddress);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1900)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleAlarm", "20|PropCategory_CaptionAlarm")]
		public TextRef ColumnTitleAlarm
		{
			get
			{
				// Start of the alarm captions at DisplayOrder 1900, looked up under
				// "Default_ColumnTitleAlarm" when unset.
				if ((m_clColumnTitleAlarm == null) || m_clColumnTitleAlarm.IsEmpty)
				{	m_clColumnTitleAlarm = GetLocalizedDefaultText("Default_ColumnTitleAlarm");	}
				return m_clColumnTitleAlarm;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleAlarm))
				{	TextRef oldValue = m_clColumnTitleAlarm;
					m_clColumnTitleAlarm = value;
					PropertyChanged("ColumnTitleAlarm", oldValue, m_clColumnTitleAlarm);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1910)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleStatus", "20|PropCategory_CaptionAlarm")]
		public TextRef ColumnTitleStatus
		{
			get
			{
				// A TextRef assigned here and then emptied reverts to the default on the next read
				// rather than staying empty.
				if ((m_clColumnTitleStatus == null) || m_clColumnTitleStatus.IsEmpty)
				{	m_clColumnTitleStatus = GetLocalizedDefaultText("Default_ColumnTitleStatus");	}
				return m_clColumnTitleStatus;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleStatus))
				{	TextRef oldValue = m_clColumnTitleStatus;
					m_clColumnTitleStatus = value;
					PropertyChanged("ColumnTitleStatus", oldValue, m_clColumnTitleStatus);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1911)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleTime", "20|PropCategory_CaptionAlarm")]
		public TextRef ColumnTitleTime
		{
			get
			{
				// Returns the cached column title, filling it from the localized default first if
				// it is null or empty.
				if ((m_clColumnTitleTime == null) || m_clColumnTitleTime.IsEmpty)
				{	m_clColumnTitleTime = GetLocalizedDefaultText("Default_ColumnTitleTime");	}
				return m_clColumnTitleTime;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleTime))
				{	TextRef oldValue = m_clColumnTitleTime;
					m_clColumnTitleTime = value;
					PropertyChanged("ColumnTitleTime", oldValue, m_clColumnTitleTime);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1912)]
		[LocalizedText("ElementGeneralSettings_CaptionStatusConfirmation", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionStatusConfirmation
		{
			get
			{
				// The fallback runs inside the getter, so the first read after construction or
				// after a reset performs the lookup.
				if ((m_clCaptionStatusConfirmation == null) || m_clCaptionStatusConfirmation.IsEmpty)
				{	m_clCaptionStatusConfirmation = GetLocalizedDefaultText("Default_CaptionStatusConfirmation");	}
				return m_clCaptionStatusConfirmation;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionStatusConfirmation))
				{	TextRef oldValue = m_clCaptionStatusConfirmation;
					m_clCaptionStatusConfirmation = value;
					PropertyChanged("CaptionStatusConfirmation", oldValue, m_clCaptionStatusConfirmation);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1913)]
		[LocalizedText("ElementGeneralSettings_CaptionStatusAppear", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionStatusAppear
		{
			get
			{
				// Paired with CaptionStatusDisAppear, but each keeps its own field and default
				// key.
				if ((m_clCaptionStatusAppear == null) || m_clCaptionStatusAppear.IsEmpty)
				{	m_clCaptionStatusAppear = GetLocalizedDefaultText("Default_CaptionStatusAppear");	}
				return m_clCaptionStatusAppear;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionStatusAppear))
				{	TextRef oldValue = m_clCaptionStatusAppear;
					m_clCaptionStatusAppear = value;
					PropertyChanged("CaptionStatusAppear", oldValue, m_clCaptionStatusAppear);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1914)]
		[LocalizedText("ElementGeneralSettings_CaptionStatusDisAppear", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionStatusDisAppear
		{
			get
			{
				// The key keeps the capital A in "DisAppear" exactly as in the property name.
				if ((m_clCaptionStatusDisAppear == null) || m_clCaptionStatusDisAppear.IsEmpty)
				{	m_clCaptionStatusDisAppear = GetLocalizedDefaultText("Default_CaptionStatusDisAppear");	}
				return m_clCaptionStatusDisAppear;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionStatusDisAppear))
				{	TextRef oldValue = m_clCaptionStatusDisAppear;
					m_clCaptionStatusDisAppear = value;
					PropertyChanged("CaptionStatusDisAppear", oldValue, m_clCaptionStatusDisAppear);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1920)]
		[LocalizedText("ElementGeneralSettings_CaptionConfirmationButton", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionConfirmationButton
		{
			get
			{
				// Same lazy fallback; the cached default stays until the field is assigned null or
				// an empty TextRef.
				if ((m_clCaptionConfirmationButton == null) || m_clCaptionConfirmationButton.IsEmpty)
				{	m_clCaptionConfirmationButton = GetLocalizedDefaultText("Default_CaptionConfirmationButton");	}
				return m_clCaptionConfirmationButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionConfirmationButton))
				{	TextRef oldValue = m_clCaptionConfirmationButton;
					m_clCaptionConfirmationButton = value;
					PropertyChanged("CaptionConfirmationButton", oldValue, m_clCaptionConfirmationButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1930)]
		[LocalizedText("ElementGeneralSettings_CaptionDeleteButton", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionDeleteButton
		{
			get
			{
				// Fallback key "Default_CaptionDeleteButton", separate from
				// CaptionDeleteAllButton's key.
				if ((m_clCaptionDeleteButton == null) || m_clCaptionDeleteButton.IsEmpty)
				{	m_clCaptionDeleteButton = GetLocalizedDefaultText("Default_CaptionDeleteButton");	}
				return m_clCaptionDeleteButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionDeleteButton))
				{	TextRef oldValue = m_clCaptionDeleteButton;
					m_clCaptionDeleteButton = value;
					PropertyChanged("CaptionDeleteButton", oldValue, m_clCaptionDeleteButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(1940)]
		[LocalizedText("ElementGeneralSettings_CaptionDeleteAllButton", "20|PropCategory_CaptionAlarm")]
		public TextRef CaptionDeleteAllButton
		{
			get
			{
				// Last alarm caption at DisplayOrder 1940; behaves like CaptionDeleteButton with
				// its own key.
				if ((m_clCaptionDeleteAllButton == null) || m_clCaptionDeleteAllButton.IsEmpty)
				{	m_clCaptionDeleteAllButton = GetLocalizedDefaultText("Default_CaptionDeleteAllButton");	}
				return m_clCaptionDeleteAllButton;
			}
			set
			{
				if (!Object.Equals(value, m_clCaptionDeleteAllButton))
				{	TextRef oldValue = m_clCaptionDeleteAllButton;
					m_clCaptionDeleteAllButton = value;
					PropertyChanged("CaptionDeleteAllButton", oldValue, m_clCaptionDeleteAllButton);}
			}
		}
		//---------------------------------------
		[DisplayOrder(2000)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleMemoryType", "21|PropCategory_CaptionSystem")]
		public TextRef ColumnTitleMemoryType
		{
			get
			{
				// Start of the system column titles at DisplayOrder 2000, falling back to
				// "Default_ColumnTitleMemoryType".
				if ((m_clColumnTitleMemoryType == null) || m_clColumnTitleMemoryType.IsEmpty)
				{	m_clColumnTitleMemoryType = GetLocalizedDefaultText("Default_ColumnTitleMemoryType");	}
				return m_clColumnTitleMemoryType;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleMemoryType))
				{	TextRef oldValue = m_clColumnTitleMemoryType;
					m_clColumnTitleMemoryType = value;
					PropertyChanged("ColumnTitleMemoryType", oldValue, m_clColumnTitleMemoryType);}
			}
		}
		//---------------------------------------
		[DisplayOrder(2001)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleSize", "21|PropCategory_CaptionSystem")]
		public TextRef ColumnTitleSize
		{
			get
			{
				// Returns the stored title or the freshly cached default when the field is null or
				// empty.
				if ((m_clColumnTitleSize == null) || m_clColumnTitleSize.IsEmpty)
				{	m_clColumnTitleSize = GetLocalizedDefaultText("Default_ColumnTitleSize");	}
				return m_clColumnTitleSize;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleSize))
				{	TextRef oldValue = m_clColumnTitleSize;
					m_clColumnTitleSize = value;
					PropertyChanged("ColumnTitleSize", oldValue, m_clColumnTitleSize);}
			}
		}
		//---------------------------------------
		[DisplayOrder(2002)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleFree", "21|PropCategory_CaptionSystem")]
		public TextRef ColumnTitleFree
		{
			get
			{
				// Lazy default keyed "Default_ColumnTitleFree"; reading writes the field without
				// notifying.
				if ((m_clColumnTitleFree == null) || m_clColumnTitleFree.IsEmpty)
				{	m_clColumnTitleFree = GetLocalizedDefaultText("Default_ColumnTitleFree");	}
				return m_clColumnTitleFree;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleFree))
				{	TextRef oldValue = m_clColumnTitleFree;
					m_clColumnTitleFree = value;
					PropertyChanged("ColumnTitleFree", oldValue, m_clColumnTitleFree);}
			}
		}
		//---------------------------------------
		[DisplayOrder(2003)]
		[LocalizedText("ElementGeneralSettings_ColumnTitleFile", "21|PropCategory_CaptionSystem")]
		public TextRef ColumnTitleFile
		{
			get
			{
				// Last property in this part at DisplayOrder 2003. The same null-or-empty fallback
				// applies.
				if ((m_clColumnTitleFile == null) || m_clColumnTitleFile.IsEmpty)
				{	m_clColumnTitleFile = GetLocalizedDefaultText("Default_ColumnTitleFile");	}
				return m_clColumnTitleFile;
			}
			set
			{
				if (!Object.Equals(value, m_clColumnTitleFile))
				{	TextRef oldValue = m_clColumnTitleFile;
					m_clColumnTitleFile = value;
					// As in every setter here, the notification fires once per actual change,
					// carrying the previous field value and the newly assigned one.
					PropertyChanged("ColumnTitleFile", oldValue, m_clColumnTitleFile);}
			}
		}
		//---------------------------------------
	};
}
