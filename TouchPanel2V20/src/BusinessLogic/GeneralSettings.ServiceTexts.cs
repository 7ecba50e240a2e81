/*
 * Holds the service-contact texts and the caption and message texts of the general settings
 * element as TextRef properties that fill themselves from localized default resources when read.
 * The Company getter seeds the whole contact block whenever Company is still null. It picks a
 * resource prefix from the owning device's ManufacturerID and fills Company plus any of
 * Address1-3, Phone and HomePage that are still null, so those five getters return only what a
 * Company read or a setter has stored. Each caption or message getter instead replaces a null or
 * empty value with its own fixed Default_ resource and keeps it in the backing field. Every setter
 * stores the value and reports the old and new values through PropertyChanged only when the value
 * differs.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    using EIBA.DOM;
    using EIBA.Microsoft.Xml;



    /// <summary>
    /// Class implementing element 'ElementClass_GeneralSettings'
    /// </summary>
    public partial class GeneralSettings
        : Element
    {
        /// <summary>
        /// Company of 'ElementGeneralSettings_Company'
        /// </summary>
        [DisplayOrder( 1100 )]
        [LocalizedText( "ElementGeneralSettings_Company", "12|PropCategory_Service" )]
        public TextRef Company
        {
            // Lazily derives the contact block. Company itself is re-derived only when null, so an
            // empty but non-null TextRef is returned as it is, unlike the caption getters below,
            // which also treat IsEmpty as missing.
            get
            {
                // Setting Company to null makes the next read run this block again. That pass
                // recomputes the prefix from the current device but always overwrites Company,
                // while the other contact fields are filled only if they are null at that moment.
                if ( m_clCompany == null )
                {
                    // Baseline resource prefix, kept when the device is unknown or its
                    // ManufacturerID matches neither branch below. Every contact key is this
                    // prefix plus a suffix, e.g. "Default_Support_Ixlavik" + "_Phone".
                    string strResourceIdPrefix = "Default_Support_Ixlavik";

                    // Root is read once into a local, so the null check and the ManufacturerID
                    // reads all use the same reference. A detached element, or a root with no
                    // Device, keeps the baseline prefix.
                    Root clRoot = Root;
                    if ( clRoot != null && clRoot.Device != null )
                    {
                        // Only the two exact IDs tested here change the prefix. Any other ID, for
                        // example 7, falls through with the baseline prefix still set.
                        if ( clRoot.Device.ManufacturerID == 100 )
                        {
                            // With ID 100 the lookups become "Default_Support_Dorratra_Company",
                            // "Default_Support_Dorratra_Address1" and so on for each suffix below.
                            strResourceIdPrefix = "Default_Support_Dorratra";
                        }
                        else if ( clRoot.Device.ManufacturerID == 12 )
                        {
                            // ID 12 yields keys such as "Default_Support_Briritor_Phone". The
                            // tests are an if/else chain, so at most one branch replaces the
                            // prefix.
                            strResourceIdPrefix = "Default_Support_Briritor";
                        }
                    }

                    // Assigned to the field directly rather than through the setter, so no
                    // PropertyChanged is raised for this default. The same holds for the five
                    // contact defaults that follow.
                    m_clCompany = GetLocalizedDefaultText( strResourceIdPrefix + "_Company" );

                    // Each contact field is seeded only if still null, so a value loaded or set
                    // before this pass survives, including an empty but non-null TextRef.
                    if ( m_clAddress1 == null )
                    {
                        // Address1 has no lazy logic of its own, and this line is the only place
                        // in this file that supplies its default.
                        m_clAddress1 = GetLocalizedDefaultText( strResourceIdPrefix + "_Address1" );
                    }

                    if ( m_clAddress2 == null )
                    {
                        // Uses the same prefix as Company; for an unknown device the key is
                        // "Default_Support_Ixlavik_Address2".
                        m_clAddress2 = GetLocalizedDefaultText( strResourceIdPrefix + "_Address2" );
                    }

                    if ( m_clAddress3 == null )
                    {
                        // Whatever GetLocalizedDefaultText returns is kept. While Company stays
                        // non-null this block is not entered again, so Address3 is not re-seeded
                        // even if it is later set to null.
                        m_clAddress3 = GetLocalizedDefaultText( strResourceIdPrefix + "_Address3" );
                    }

                    if ( m_clPhone == null )
                    {
                        // Phone is built from the prefix chosen above, so all contact fields
                        // seeded in one pass come from the same prefix family.
                        m_clPhone = GetLocalizedDefaultText( strResourceIdPrefix + "_Phone" );
                    }

                    if ( m_clHomePage == null )
                    {
                        // HomePage is the last field seeded. If it is set to null after this pass,
                        // it is refilled only when a later read also finds Company null.
                        m_clHomePage = GetLocalizedDefaultText( strResourceIdPrefix + "_HomePage" );
                    }
                }

                // Returns the stored or freshly derived Company. Any contact fields that were null
                // have been filled as a side effect of this read.
                return m_clCompany;
            }
            // The setter leaves the other contact fields alone, so replacing Company with a
            // non-null value does not change Address1 through HomePage.
            set
            {
                // Compared with the != operator, unlike the two-argument Equals used by the
                // caption setters. Assigning the value the field already holds raises no event.
                if ( value != m_clCompany )
                {
                    // The old value is captured before the field is overwritten so that
                    // PropertyChanged receives both values. Swapping these two lines would report
                    // the new value as the old one.
                    TextRef clOldValue = m_clCompany;
                    m_clCompany = value;
                    // Raised after the field is updated, so a handler that reads Company sees the
                    // new value. If the new value is null, that read runs the defaulting block
                    // again.
                    PropertyChanged( "Company", clOldValue, m_clCompany );
                }
            }
        }

        /// <summary>
        /// Address1 of 'ElementGeneralSettings_Address1'
        /// </summary>
        [DisplayOrder( 1110 )]
        [LocalizedText( "ElementGeneralSettings_Address1", "12|PropCategory_Service" )]
        public TextRef Address1
        {
            // Plain field read with no default. It returns null until either a Company read has
            // seeded the field or a value has been set, so Company must be read first when
            // defaults are wanted.
            get
            {
                return m_clAddress1;
            }
            // Notifies under the name "Address1" only when != reports a difference. Setting null
            // here is not undone by the Company getter unless Company is also null at the next
            // read.
            set
            {
                if ( value != m_clAddress1 )
                {
                    TextRef clOldValue = m_clAddress1;
                    m_clAddress1 = value;
                    PropertyChanged( "Address1", clOldValue, m_clAddress1 );
                }
            }
        }

        /// <summary>
        /// Address2 of 'ElementGeneralSettings_Address2'
        /// </summary>
        [DisplayOrder( 1111 )]
        [LocalizedText( "ElementGeneralSettings_Address2", "12|PropCategory_Service" )]
        public TextRef Address2
        {
            // Like Address1, this has no fallback of its own; its default comes only from the
            // Company getter's seeding pass.
            get
            {
                return m_clAddress2;
            }
            // Passes the previous and the newly stored value to PropertyChanged under "Address2".
            // Reassigning the current value raises nothing.
            set
            {
                if ( value != m_clAddress2 )
                {
                    TextRef clOldValue = m_clAddress2;
                    m_clAddress2 = value;
                    PropertyChanged( "Address2", clOldValue, m_clAddress2 );
                }
            }
        }

        /// <summary>
        /// Address3 of 'ElementGeneralSettings_Address3'
        /// </summary>
        [DisplayOrder( 1112 )]
        [LocalizedText( "ElementGeneralSettings_Address3", "12|PropCategory_Service" )]
        public TextRef Address3
        {
            // Returns the field as stored. An empty TextRef stays empty rather than being
            // replaced, unlike the caption properties further down.
            get
            {
                return m_clAddress3;
            }
            // Uses the same != guard and old/new notification as the other contact setters, under
            // the name "Address3".
            set
            {
                if ( value != m_clAddress3 )
                {
                    TextRef clOldValue = m_clAddress3;
                    m_clAddress3 = value;
                    PropertyChanged( "Address3", clOldValue, m_clAddress3 );
                }
            }
        }

        /// <summary>
        /// Phone of 'ElementGeneralSettings_Phone'
        /// </summary>
        [DisplayOrder( 1120 )]
        [LocalizedText( "ElementGeneralSettings_Phone", "12|PropCategory_Service" )]
        public TextRef Phone
        {
            // Returns null if neither a setter nor a Company read that found Company null has
            // assigned the field.
            get
            {
                return m_clPhone;
            }
            // A new Phone value is announced under "Phone". The Company getter never overwrites it
            // once the field is non-null.
            set
            {
                if ( value != m_clPhone )
                {
                    TextRef clOldValue = m_clPhone;
                    m_clPhone = value;
                    PropertyChanged( "Phone", clOldValue, m_clPhone );
                }
            }
        }

        /// <summary>
        /// HomePage of 'ElementGeneralSettings_HomePage'
        /// </summary>
        [DisplayOrder( 1130 )]
        [LocalizedText( "ElementGeneralSettings_HomePage", "12|PropCategory_Service" )]
        public TextRef HomePage
        {
            // Plain field read; its default, built with the "_HomePage" suffix, is supplied only
            // during the Company getter's seeding pass.
            get
            {
                return m_clHomePage;
            }
            // Same change-detect-then-notify sequence as the other contact setters, reported under
            // "HomePage".
            set
            {
                if ( value != m_clHomePage )
                {
                    TextRef clOldValue = m_clHomePage;
                    m_clHomePage = value;
                    PropertyChanged( "HomePage", clOldValue, m_clHomePage );
                }
            }
        }

        /// <summary>
        /// CaptionCommissioningButton of 'ElementGeneralSettings_CaptionCommissioningButton'
        /// </summary>
        [DisplayOrder( 1200 )]
        [LocalizedText( "ElementGeneralSettings_CaptionCommissioningButton", "13|PropCategory_Commissioning" )]
        public TextRef CaptionCommissioningButton
        {
            // Each caption getter treats both null and IsEmpty as missing and loads a fixed key
            // with no manufacturer prefix. Here an empty caption becomes the text of
            // "Default_CaptionCommissioningButton".
            get
            {
                if ( m_clCaptionCommissioningButton == null || m_clCaptionCommissioningButton.IsEmpty )
                {
                    // The default is written into the field without PropertyChanged, so listeners
                    // are not told that the stored value went from empty to the default.
                    m_clCaptionCommissioningButton = GetLocalizedDefaultText( "Default_CaptionCommissioningButton" );
                }

                return m_clCaptionCommissioningButton;
            }
            // Assigning an empty TextRef is stored and announced, but the next read swaps it for
            // the default, so this caption cannot stay blank.
            set
            {
                // Compared with Equals(value, field) instead of the != operator used by the
                // contact setters. An equal value leaves the field and the listeners untouched.
                if ( !Equals( value, m_clCaptionCommissioningButton ) )
                {
                    TextRef clOldValue = m_clCaptionCommissioningButton;
                    m_clCaptionCommissioningButton = value;
                    PropertyChanged( "CaptionCommissioningButton", clOldValue, m_clCaptionCommissioningButton );
                }
            }
        }

        /// <summary>
        /// CaptionProgramButton of 'ElementGeneralSettings_CaptionProgramButton'
        /// </summary>
        [DisplayOrder( 1201 )]
        [LocalizedText( "ElementGeneralSettings_CaptionProgramButton", "13|PropCategory_Commissioning" )]
        public TextRef CaptionProgramButton
        {
            // Same read-time fallback, keyed "Default_CaptionProgramButton". The first read after
            // construction, or after an empty value was set, performs the lookup, and later reads
            // return the cached field.
            get
            {
                if ( m_clCaptionProgramButton == null || m_clCaptionProgramButton.IsEmpty )
                {
                    m_clCaptionProgramButton = GetLocalizedDefaultText( "Default_CaptionProgramButton" );
                }

                return m_clCaptionProgramButton;
            }
            // The event carries the previous caption, which may be null or empty if the getter has
            // not yet filled it.
            set
            {
                if ( !Equals( value, m_clCaptionProgramButton ) )
                {
                    TextRef clOldValue = m_clCaptionProgramButton;
                    m_clCaptionProgramButton = value;
                    PropertyChanged( "CaptionProgramButton", clOldValue, m_clCaptionProgramButton );
                }
            }
        }

        /// <summary>
        /// CaptionReadCommissioningButton of 'ElementGeneralSettings_CaptionReadCommissioningButton'
        /// </summary>
        [DisplayOrder( 1202 )]
        [LocalizedText( "ElementGeneralSettings_CaptionReadCommissioningButton", "13|PropCategory_Commissioning" )]
        public TextRef CaptionReadCommissioningButton
        {
            // Falls back to "Default_CaptionReadCommissioningButton". If that lookup itself
            // returns null or an empty TextRef, every read repeats the lookup, because the
            // condition stays true.
            get
            {
                if ( m_clCaptionReadCommissioningButton == null || m_clCaptionReadCommissioningButton.IsEmpty )
                {
                    m_clCaptionReadCommissioningButton = GetLocalizedDefaultText( "Default_CaptionReadCommissioningButton" );
                }

                return m_clCaptionReadCommissioningButton;
            }
            set
            {
                // Setting null is accepted and notified; the following read then reloads the
                // default silently.
                if ( !Equals( value, m_clCaptionReadCommissioningButton ) )
                {
                    TextRef clOldValue = m_clCaptionReadCommissioningButton;
                    m_clCaptionReadCommissioningButton = value;
                    PropertyChanged( "CaptionReadCommissioningButton", clOldValue, m_clCaptionReadCommissioningButton );
                }
            }
        }

        /// <summary>
        /// CaptionPhysicalAddress of 'ElementGeneralSettings_CaptionPhysicalAddress'
        /// </summary>
        [DisplayOrder( 1210 )]
        [LocalizedText( "ElementGeneralSettings_CaptionPhysicalAddress", "13|PropCategory_Commissioning" )]
        public TextRef CaptionPhysicalAddress
        {
            // Trace: the field is empty, so "Default_CaptionPhysicalAddress" is looked up, stored
            // and returned. A second read finds the field non-empty and skips the lookup.
            get
            {
                if ( m_clCaptionPhysicalAddress == null || m_clCaptionPhysicalAddress.IsEmpty )
                {
                    // The stored default becomes the field's value, so the old value reported by a
                    // later setter call is this default, not null.
                    m_clCaptionPhysicalAddress = GetLocalizedDefaultText( "Default_CaptionPhysicalAddress" );
                }

                return m_clCaptionPhysicalAddress;
            }
            set
            {
                if ( !Equals( value, m_clCaptionPhysicalAddress ) )
                {
                    TextRef clOldValue = m_clCaptionPhysicalAddress;
                    m_clCaptionPhysicalAddress = value;
                    PropertyChanged( "CaptionPhysicalAddress", clOldValue, m_clCaptionPhysicalAddress );
                }
            }
        }

        /// <summary>
        /// CaptionSourcePath of 'ElementGeneralSettings_CaptionSourcePath'
        /// </summary>
        [DisplayOrder( 1220 )]
        [LocalizedText( "ElementGeneralSettings_CaptionSourcePath", "13|PropCategory_Commissioning" )]
        public TextRef CaptionSourcePath
        {
            // Fallback key "Default_CaptionSourcePath". Reading the property therefore mutates the
            // element even though it looks like a pure getter.
            get
            {
                if ( m_clCaptionSourcePath == null || m_clCaptionSourcePath.IsEmpty )
                {
                    m_clCaptionSourcePath = GetLocalizedDefaultText( "Default_CaptionSourcePath" );
                }

                return m_clCaptionSourcePath;
            }
            set
            {
                // Only a differing value reaches the assignment and the "CaptionSourcePath"
                // notification.
                if ( !Equals( value, m_clCaptionSourcePath ) )
                {
                    TextRef clOldValue = m_clCaptionSourcePath;
                    m_clCaptionSourcePath = value;
                    PropertyChanged( "CaptionSourcePath", clOldValue, m_clCaptionSourcePath );
                }
            }
        }

        /// <summary>
        /// CaptionUSBStick of 'ElementGeneralSettings_CaptionUSBStick'
        /// </summary>
        [DisplayOrder( 1221 )]
        [LocalizedText( "ElementGeneralSettings_CaptionUSBStick", "13|PropCategory_Commissioning" )]
        public TextRef CaptionUSBStick
        {
            // Replaces a null or empty caption with "Default_CaptionUSBStick" and keeps it for
            // subsequent reads.
            get
            {
                if ( m_clCaptionUSBStick == null || m_clCaptionUSBStick.IsEmpty )
                {
                    m_clCaptionUSBStick = GetLocalizedDefaultText( "Default_CaptionUSBStick" );
                }

                return m_clCaptionUSBStick;
            }
            // Same guard, capture and notify order as the other caption setters, under the name
            // "CaptionUSBStick".
            set
            {
                if ( !Equals( value, m_clCaptionUSBStick ) )
                {
                    TextRef clOldValue = m_clCaptionUSBStick;
                    m_clCaptionUSBStick = value;
                    PropertyChanged( "CaptionUSBStick", clOldValue, m_clCaptionUSBStick );
                }
            }
        }

        /// <summary>
        /// CaptionNoUSBStickAvailable of 'ElementGeneralSettings_CaptionNoUSBStickAvailable'
        /// </summary>
        [DisplayOrder( 1222 )]
        [LocalizedText( "ElementGeneralSettings_CaptionNoUSBStickAvailable", "13|PropCategory_Commissioning" )]
        public TextRef CaptionNoUSBStickAvailable
        {
            // Fallback key "Default_CaptionNoUSBStickAvailable". This is a message text, but it
            // uses the same null-or-empty rule as the button captions.
            get
            {
                if ( m_clCaptionNoUSBStickAvailable == null || m_clCaptionNoUSBStickAvailable.IsEmpty )
                {
                    m_clCaptionNoUSBStickAvailable = GetLocalizedDefaultText( "Default_CaptionNoUSBStickAvailable" );
                }

                return m_clCaptionNoUSBStickAvailable;
            }
            set
            {
                // Old value first, then the assignment, then the event, so handlers see the stored
                // new text.
                if ( !Equals( value, m_clCaptionNoUSBStickAvailable ) )
                {
                    TextRef clOldValue = m_clCaptionNoUSBStickAvailable;
                    m_clCaptionNoUSBStickAvailable = value;
                    PropertyChanged( "CaptionNoUSBStickAvailable", clOldValue, m_clCaptionNoUSBStickAvailable );
                }
            }
        }

        /// <summary>
        /// TextConfigurationReadReboot of 'ElementGeneralSettings_TextConfigurationReadReboot'
        /// </summary>
        [DisplayOrder( 1223 )]
        [LocalizedText( "ElementGeneralSettings_TextConfigurationReadReboot", "13|PropCategory_Commissioning" )]
        public TextRef TextConfigurationReadReboot
        {
            // An empty or missing reboot message is restored from
            // "Default_TextConfigurationReadReboot" on read.
            get
            {
                if ( m_clTextConfigurationReadReboot == null || m_clTextConfigurationReadReboot.IsEmpty )
                {
                    m_clTextConfigurationReadReboot = GetLocalizedDefaultText( "Default_TextConfigurationReadReboot" );
                }

                return m_clTextConfigurationReadReboot;
            }
            set
            {
                // No event fires when Equals treats the new and current TextRef as equal.
                if ( !Equals( value, m_clTextConfigurationReadReboot ) )
                {
                    TextRef clOldValue = m_clTextConfigurationReadReboot;
                    m_clTextConfigurationReadReboot = value;
                    PropertyChanged( "TextConfigurationReadReboot", clOldValue, m_clTextConfigurationReadReboot );
                }
            }
        }

        /// <summary>
        /// TextNoValidConfiguration of 'ElementGeneralSettings_TextNoValidConfiguration'
        /// </summary>
        [DisplayOrder( 1224 )]
        [LocalizedText( "ElementGeneralSettings_TextNoValidConfiguration", "13|PropCategory_Commissioning" )]
        public TextRef TextNoValidConfiguration
        {
            // Fallback key "Default_TextNoValidConfiguration". This is the last text in this file
            // whose LocalizedText category argument matches the commissioning captions above.
            get
            {
                if ( m_clTextNoValidConfiguration == null || m_clTextNoValidConfiguration.IsEmpty )
                {
                    m_clTextNoValidConfiguration = GetLocalizedDefaultText( "Default_TextNoValidConfiguration" );
                }

                return m_clTextNoValidConfiguration;
            }
            // Announces the change under "TextNoValidConfiguration" with the replaced and the
            // stored value.
            set
            {
                if ( !Equals( value, m_clTextNoValidConfiguration ) )
                {
                    TextRef clOldValue = m_clTextNoValidConfiguration;
                    m_clTextNoValidConfiguration = value;
                    PropertyChanged( "TextNoValidConfiguration", clOldValue, m_clTextNoValidConfiguration );
                }
            }
        }

        /// <summary>
        /// CaptionDataExchangeButton of 'ElementGeneralSettings_CaptionDataExchangeButton'
        /// </summary>
        [DisplayOrder( 1300 )]
        [LocalizedText( "ElementGeneralSettings_CaptionDataExchangeButton", "14|PropCategory_CaptionDataExchange" )]
        public TextRef CaptionDataExchangeButton
        {
            // Starts the group that shares the data-exchange category argument. An empty value is
            // replaced with "Default_CaptionDataExchangeButton".
            get
            {
                if ( m_clCaptionDataExchangeButton == null || m_clCaptionDataExchangeButton.IsEmpty )
                {
                    m_clCaptionDataExchangeButton = GetLocalizedDefaultText( "Default_CaptionDataExchangeButton" );
                }

                return m_clCaptionDataExchangeButton;
            }
            set
            {
                // An empty assignment is notified but then overridden by the getter on the next
                // read.
                if ( !Equals( value, m_clCaptionDataExchangeButton ) )
                {
                    TextRef clOldValue = m_clCaptionDataExchangeButton;
                    m_clCaptionDataExchangeButton = value;
                    PropertyChanged( "CaptionDataExchangeButton", clOldValue, m_clCaptionDataExchangeButton );
                }
            }
        }

        /// <summary>
        /// CaptionWriteConfigurationButton of 'ElementGeneralSettings_CaptionWriteConfigurationButton'
        /// </summary>
        [DisplayOrder( 1301 )]
        [LocalizedText( "ElementGeneralSettings_CaptionWriteConfigurationButton", "14|PropCategory_CaptionDataExchange" )]
        public TextRef CaptionWriteConfigurationButton
        {
            // Fallback key "Default_CaptionWriteConfigurationButton", stored so that later reads
            // skip the lookup.
            get
            {
                if ( m_clCaptionWriteConfigurationButton == null || m_clCaptionWriteConfigurationButton.IsEmpty )
                {
                    m_clCaptionWriteConfigurationButton = GetLocalizedDefaultText( "Default_CaptionWriteConfigurationButton" );
                }

                return m_clCaptionWriteConfigurationButton;
            }
            // Follows the shared setter pattern; the notified name is
            // "CaptionWriteConfigurationButton".
            set
            {
                if ( !Equals( value, m_clCaptionWriteConfigurationButton ) )
                {
                    TextRef clOldValue = m_clCaptionWriteConfigurationButton;
                    m_clCaptionWriteConfigurationButton = value;
                    PropertyChanged( "CaptionWriteConfigurationButton", clOldValue, m_clCaptionWriteConfigurationButton );
                }
            }
        }

        /// <summary>
        /// CaptionReadSlideshowButton of 'ElementGeneralSettings_CaptionReadSlideshowButton'
        /// </summary>
        [DisplayOrder( 1310 )]
        [LocalizedText( "ElementGeneralSettings_CaptionReadSlideshowButton", "14|PropCategory_CaptionDataExchange" )]
        public TextRef CaptionReadSlideshowButton
        {
            // Null or empty yields the text of "Default_CaptionReadSlideshowButton"; a non-empty
            // stored value is returned unchanged.
            get
            {
                if ( m_clCaptionReadSlideshowButton == null || m_clCaptionReadSlideshowButton.IsEmpty )
                {
                    m_clCaptionReadSlideshowButton = GetLocalizedDefaultText( "Default_CaptionReadSlideshowButton" );
                }

                return m_clCaptionReadSlideshowButton;
            }
            // The comparison uses Equals(value, field); an unchanged value produces neither an
            // assignment nor an event.
            set
            {
                if ( !Equals( value, m_clCaptionReadSlideshowButton ) )
                {
                    TextRef clOldValue = m_clCaptionReadSlideshowButton;
                    m_clCaptionReadSlideshowButton = value;
                    PropertyChanged( "CaptionReadSlideshowButton", clOldValue, m_clCaptionReadSlideshowButton );
                }
            }
        }

        /// <summary>
        /// CaptionWriteSlideshowButton of 'ElementGeneralSettings_CaptionWriteSlideshowButton'
        /// </summary>
        [DisplayOrder( 1311 )]
        [LocalizedText( "ElementGeneralSettings_CaptionWriteSlideshowButton", "14|PropCategory_CaptionDataExchange" )]
        public TextRef CaptionWriteSlideshowButton
        {
            // Fallback key "Default_CaptionWriteSlideshowButton". The read-side write means that
            // two reads of a fresh element return the same stored object.
            get
            {
                if ( m_clCaptionWriteSlideshowButton == null || m_clCaptionWriteSlideshowButton.IsEmpty )
                {
                    m_clCaptionWriteSlideshowButton = GetLocalizedDefaultText( "Default_CaptionWriteSlideshowButton" );
                }

                return m_clCaptionWriteSlideshowButton;
            }
            set
            {
                // Reports the replaced value, which may already be the read-time default, together
                // with the new one.
                if ( !Equals( value, m_clCaptionWriteSlideshowButton ) )
                {
                    TextRef clOldValue = m_clCaptionWriteSlideshowButton;
                    m_clCaptionWriteSlideshowButton = value;
                    PropertyChanged( "CaptionWriteSlideshowButton", clOldValue, m_clCaptionWriteSlideshowButton );
                }
            }
        }

        /// <summary>
        /// CaptionDestinationSourcePath of 'ElementGeneralSettings_CaptionDestinationSourcePath'
        /// </summary>
        [DisplayOrder( 1320 )]
        [LocalizedText( "ElementGeneralSettings_CaptionDestinationSourcePath", "14|PropCategory_CaptionDataExchange" )]
        public TextRef CaptionDestinationSourcePath
        {
            // Missing or empty text is refilled from "Default_CaptionDestinationSourcePath".
            get
            {
                if ( m_clCaptionDestinationSourcePath == null || m_clCaptionDestinationSourcePath.IsEmpty )
                {
                    m_clCaptionDestinationSourcePath = GetLocalizedDefaultText( "Default_CaptionDestinationSourcePath" );
                }

                return m_clCaptionDestinationSourcePath;
            }
            set
            {
                // Notifies under "CaptionDestinationSourcePath" after the field holds the new
                // value.
                if ( !Equals( value, m_clCaptionDestinationSourcePath ) )
                {
                    TextRef clOldValue = m_clCaptionDestinationSourcePath;
                    m_clCaptionDestinationSourcePath = value;
                    PropertyChanged( "CaptionDestinationSourcePath", clOldValue, m_clCaptionDestinationSourcePath );
                }
            }
        }

        /// <summary>
        /// TextDiaShowPicturesStored of 'ElementGeneralSettings_TextDiaShowPicturesStored'
        /// </summary>
        [DisplayOrder( 1321 )]
        [LocalizedText( "ElementGeneralSettings_TextDiaShowPicturesStored", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextDiaShowPicturesStored
        {
            // Fallback key "Default_TextDiaShowPicturesStored", applied on read whenever the
            // stored text is null or empty.
            get
            {
                if ( m_clTextDiaShowPicturesStored == null || m_clTextDiaShowPicturesStored.IsEmpty )
                {
                    m_clTextDiaShowPicturesStored = GetLocalizedDefaultText( "Default_TextDiaShowPicturesStored" );
                }

                return m_clTextDiaShowPicturesStored;
            }
            // The same capture-assign-notify order keeps the event's old value accurate.
            set
            {
                if ( !Equals( value, m_clTextDiaShowPicturesStored ) )
                {
                    TextRef clOldValue = m_clTextDiaShowPicturesStored;
                    m_clTextDiaShowPicturesStored = value;
                    PropertyChanged( "TextDiaShowPicturesStored", clOldValue, m_clTextDiaShowPicturesStored );
                }
            }
        }

        /// <summary>
        /// TextInvalidDestinationPath of 'ElementGeneralSettings_TextInvalidDestinationPath'
        /// </summary>
        [DisplayOrder( 1322 )]
        [LocalizedText( "ElementGeneralSettings_TextInvalidDestinationPath", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextInvalidDestinationPath
        {
            // An empty message is replaced by "Default_TextInvalidDestinationPath" and cached in
            // the field.
            get
            {
                if ( m_clTextInvalidDestinationPath == null || m_clTextInvalidDestinationPath.IsEmpty )
                {
                    m_clTextInvalidDestinationPath = GetLocalizedDefaultText( "Default_TextInvalidDestinationPath" );
                }

                return m_clTextInvalidDestinationPath;
            }
            set
            {
                // Unchanged values are filtered out by Equals before any event is raised.
                if ( !Equals( value, m_clTextInvalidDestinationPath ) )
                {
                    TextRef clOldValue = m_clTextInvalidDestinationPath;
                    m_clTextInvalidDestinationPath = value;
                    PropertyChanged( "TextInvalidDestinationPath", clOldValue, m_clTextInvalidDestinationPath );
                }
            }
        }

        /// <summary>
        /// TextDestinationPathNotEmpty of 'ElementGeneralSettings_TextDestinationPathNotEmpty'
        /// </summary>
        [DisplayOrder( 1323 )]
        [LocalizedText( "ElementGeneralSettings_TextDestinationPathNotEmpty", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextDestinationPathNotEmpty
        {
            // Fallback key "Default_TextDestinationPathNotEmpty". Like every caption getter here,
            // it raises no event for the substitution.
            get
            {
                if ( m_clTextDestinationPathNotEmpty == null || m_clTextDestinationPathNotEmpty.IsEmpty )
                {
                    m_clTextDestinationPathNotEmpty = GetLocalizedDefaultText( "Default_TextDestinationPathNotEmpty" );
                }

                return m_clTextDestinationPathNotEmpty;
            }
            // A new message text is announced under "TextDestinationPathNotEmpty".
            set
            {
                if ( !Equals( value, m_clTextDestinationPathNotEmpty ) )
                {
                    TextRef clOldValue = m_clTextDestinationPathNotEmpty;
                    m_clTextDestinationPathNotEmpty = value;
                    PropertyChanged( "TextDestinationPathNotEmpty", clOldValue, m_clTextDestinationPathNotEmpty );
                }
            }
        }

        /// <summary>
        /// TextDiaShowResolutionWarning of 'ElementGeneralSettings_TextDiaShowResolutionWarning'
        /// </summary>
        [DisplayOrder( 1324 )]
        [LocalizedText( "ElementGeneralSettings_TextDiaShowResolutionWarning", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextDiaShowResolutionWarning
        {
            // A null or empty warning text is restored from
            // "Default_TextDiaShowResolutionWarning".
            get
            {
                if ( m_clTextDiaShowResolutionWarning == null || m_clTextDiaShowResolutionWarning.IsEmpty )
                {
                    m_clTextDiaShowResolutionWarning = GetLocalizedDefaultText( "Default_TextDiaShowResolutionWarning" );
                }

                return m_clTextDiaShowResolutionWarning;
            }
            set
            {
                // An empty assignment is stored and notified, and the next read restores the
                // default without an event.
                if ( !Equals( value, m_clTextDiaShowResolutionWarning ) )
                {
                    TextRef clOldValue = m_clTextDiaShowResolutionWarning;
                    m_clTextDiaShowResolutionWarning = value;
                    PropertyChanged( "TextDiaShowResolutionWarning", clOldValue, m_clTextDiaShowResolutionWarning );
                }
            }
        }

        /// <summary>
        /// TextDiaShowReadSuccesfully of 'ElementGeneralSettings_TextDiaShowReadSuccesfully'
        /// </summary>
        [DisplayOrder( 1325 )]
        [LocalizedText( "ElementGeneralSettings_TextDiaShowReadSuccesfully", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextDiaShowReadSuccesfully
        {
            // Fallback key "Default_TextDiaShowReadSuccesfully", with the name spelled as in the
            // resource key.
            get
            {
                if ( m_clTextDiaShowReadSuccesfully == null || m_clTextDiaShowReadSuccesfully.IsEmpty )
                {
                    m_clTextDiaShowReadSuccesfully = GetLocalizedDefaultText( "Default_TextDiaShowReadSuccesfully" );
                }

                return m_clTextDiaShowReadSuccesfully;
            }
            // The event name matches the property name exactly, "TextDiaShowReadSuccesfully".
            set
            {
                if ( !Equals( value, m_clTextDiaShowReadSuccesfully ) )
                {
                    TextRef clOldValue = m_clTextDiaShowReadSuccesfully;
                    m_clTextDiaShowReadSuccesfully = value;
                    PropertyChanged( "TextDiaShowReadSuccesfully", clOldValue, m_clTextDiaShowReadSuccesfully );
                }
            }
        }

        /// <summary>
        /// TextConfigurationWrittenToUsb of 'ElementGeneralSettings_TextConfigurationWrittenToUsb'
        /// </summary>
        [DisplayOrder( 1326 )]
        [LocalizedText( "ElementGeneralSettings_TextConfigurationWrittenToUsb", "14|PropCategory_CaptionDataExchange" )]
        public TextRef TextConfigurationWrittenToUsb
        {
            // This is the last data-exchange text; an empty value becomes
            // "Default_TextConfigurationWrittenToUsb".
            get
            {
                if ( m_clTextConfigurationWrittenToUsb == null || m_clTextConfigurationWrittenToUsb.IsEmpty )
                {
                    m_clTextConfigurationWrittenToUsb = GetLocalizedDefaultText( "Default_TextConfigurationWrittenToUsb" );
                }

                return m_clTextConfigurationWrittenToUsb;
            }
            // Same guard and notification as the other caption setters in this file.
            set
            {
                if ( !Equals( value, m_clTextConfigurationWrittenToUsb ) )
                {
                    TextRef clOldValue = m_clTextConfigurationWrittenToUsb;
                    m_clTextConfigurationWrittenToUsb = value;
                    PropertyChanged( "TextConfigurationWrittenToUsb", clOldValue, m_clTextConfigurationWrittenToUsb );
                }
            }
        }

        /// <summary>
        /// CaptionPageScriptFile of 'ElementGeneralSettings_CaptionPageScriptFile'
        /// </summary>
        [DisplayOrder( 1400 )]
        [LocalizedText( "ElementGeneralSettings_CaptionPageScriptFile", "15|PropCategory_CaptionScriptFile" )]
        public TextRef CaptionPageScriptFile
        {
            // Opens the script-file group; a null or empty value falls back to
            // "Default_CaptionPageScriptFile".
            get
            {
                if ( m_clCaptionPageScriptFile == null || m_clCaptionPageScriptFile.IsEmpty )
                {
                    m_clCaptionPageScriptFile = GetLocalizedDefaultText( "Default_CaptionPageScriptFile" );
                }

                return m_clCaptionPageScriptFile;
            }
            // Compares with Equals, then captures the old value, assigns and notifies under
            // "CaptionPageScriptFile".
            set
            {
                if ( !Equals( value, m_clCaptionPageScriptFile ) )
                {
                    TextRef clOldValue = m_clCaptionPageScriptFile;
                    m_clCaptionPageScriptFile = value;
                    PropertyChanged( "CaptionPageScriptFile", clOldValue, m_clCaptionPageScriptFile );
                }
            }
        }

        /// <summary>
        /// CaptionButtonExecuteScriptFile of 'ElementGeneralSettings_CaptionButtonExecuteScriptFile'
        /// </summary>
        [DisplayOrder( 1410 )]
        [LocalizedText( "ElementGeneralSettings_CaptionButtonExecuteScriptFile", "15|PropCategory_CaptionScriptFile" )]
        public TextRef CaptionButtonExecuteScriptFile
        {
            // Fallback key "Default_CaptionButtonExecuteScriptFile", cached after the first lookup
            // that returns a non-empty text.
            get
            {
                if ( m_clCaptionButtonExecuteScriptFile == null || m_clCaptionButtonExecuteScriptFile.IsEmpty )
                {
                    m_clCaptionButtonExecuteScriptFile = GetLocalizedDefaultText( "Default_CaptionButtonExecuteScriptFile" );
                }

                return m_clCaptionButtonExecuteScriptFile;
            }
            set
            {
                // Notifies only on a real change; the getter's own default substitution never goes
                // through here.
                if ( !Equals( value, m_clCaptionButtonExecuteScriptFile ) )
                {
                    TextRef clOldValue = m_clCaptionButtonExecuteScriptFile;
                    m_clCaptionButtonExecuteScriptFile = value;
                    PropertyChanged( "CaptionButtonExecuteScriptFile", clOldValue, m_clCaptionButtonExecuteScriptFile );
                }
            }
        }

        /// <summary>
        /// CaptionScriptFile of 'ElementGeneralSettings_CaptionScriptFile'
        /// </summary>
        [DisplayOrder( 1420 )]
        [LocalizedText( "ElementGeneralSettings_CaptionScriptFile", "15|PropCategory_CaptionScriptFile" )]
        public TextRef CaptionScriptFile
        {
            // An empty caption is replaced by "Default_CaptionScriptFile" on read.
            get
            {
                if ( m_clCaptionScriptFile == null || m_clCaptionScriptFile.IsEmpty )
                {
                    m_clCaptionScriptFile = GetLocalizedDefaultText( "Default_CaptionScriptFile" );
                }

                return m_clCaptionScriptFile;
            }
            // Setting null here is reported, and the next read reloads the default.
            set
            {
                if ( !Equals( value, m_clCaptionScriptFile ) )
                {
                    TextRef clOldValue = m_clCaptionScriptFile;
                    m_clCaptionScriptFile = value;
                    PropertyChanged( "CaptionScriptFile", clOldValue, m_clCaptionScriptFile );
                }
            }
        }

        /// <summary>
        /// TextInvalidBatchFile of 'ElementGeneralSettings_TextInvalidBatchFile'
        /// </summary>
        [DisplayOrder( 1421 )]
        [LocalizedText( "ElementGeneralSettings_TextInvalidBatchFile", "15|PropCategory_CaptionScriptFile" )]
        public TextRef TextInvalidBatchFile
        {
            // Fallback key "Default_TextInvalidBatchFile", applied under the same null-or-IsEmpty
            // test.
            get
            {
                if ( m_clTextInvalidBatchFile == null || m_clTextInvalidBatchFile.IsEmpty )
                {
                    m_clTextInvalidBatchFile = GetLocalizedDefaultText( "Default_TextInvalidBatchFile" );
                }

                return m_clTextInvalidBatchFile;
            }
            set
            {
                // The event reports "TextInvalidBatchFile" with the prior and the stored text.
                if ( !Equals( value, m_clTextInvalidBatchFile ) )
                {
                    TextRef clOldValue = m_clTextInvalidBatchFile;
                    m_clTextInvalidBatchFile = value;
                    PropertyChanged( "TextInvalidBatchFile", clOldValue, m_clTextInvalidBatchFile );
                }
            }
        }

        /// <summary>
        /// TextDirectoryInsteadOfFile of 'ElementGeneralSettings_TextDirectoryInsteadOfFile'
        /// </summary>
        [DisplayOrder( 1422 )]
        [LocalizedText( "ElementGeneralSettings_TextDirectoryInsteadOfFile", "15|PropCategory_CaptionScriptFile" )]
        public TextRef TextDirectoryInsteadOfFile
        {
            // A missing message is restored from "Default_TextDirectoryInsteadOfFile" and kept in
            // the field.
            get
            {
                if ( m_clTextDirectoryInsteadOfFile == null || m_clTextDirectoryInsteadOfFile.IsEmpty )
                {
                    m_clTextDirectoryInsteadOfFile = GetLocalizedDefaultText( "Default_TextDirectoryInsteadOfFile" );
                }

                return m_clTextDirectoryInsteadOfFile;
            }
            // Equal values produce no assignment and no notification.
            set
            {
                if ( !Equals( value, m_clTextDirectoryInsteadOfFile ) )
                {
                    TextRef clOldValue = m_clTextDirectoryInsteadOfFile;
                    m_clTextDirectoryInsteadOfFile = value;
                    PropertyChanged( "TextDirectoryInsteadOfFile", clOldValue, m_clTextDirectoryInsteadOfFile );
                }
            }
        }

        /// <summary>
        /// CaptionDisplayButton of 'ElementGeneralSettings_CaptionDisplayButton'
        /// </summary>
        [DisplayOrder( 1500 )]
        [LocalizedText( "ElementGeneralSettings_CaptionDisplayButton", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionDisplayButton
        {
            // Opens the display group; a null or empty value becomes
            // "Default_CaptionDisplayButton".
            get
            {
                if ( m_clCaptionDisplayButton == null || m_clCaptionDisplayButton.IsEmpty )
                {
                    m_clCaptionDisplayButton = GetLocalizedDefaultText( "Default_CaptionDisplayButton" );
                }

                return m_clCaptionDisplayButton;
            }
            // Shared setter pattern, with the event named "CaptionDisplayButton".
            set
            {
                if ( !Equals( value, m_clCaptionDisplayButton ) )
                {
                    TextRef clOldValue = m_clCaptionDisplayButton;
                    m_clCaptionDisplayButton = value;
                    PropertyChanged( "CaptionDisplayButton", clOldValue, m_clCaptionDisplayButton );
                }
            }
        }

        /// <summary>
        /// CaptionBrightnessActive of 'ElementGeneralSettings_CaptionBrightnessActive'
        /// </summary>
        [DisplayOrder( 1505 )]
        [LocalizedText( "ElementGeneralSettings_CaptionBrightnessActive", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionBrightnessActive
        {
            // Fallback key "Default_CaptionBrightnessActive", looked up again only while the field
            // stays null or empty.
            get
            {
                if ( m_clCaptionBrightnessActive == null || m_clCaptionBrightnessActive.IsEmpty )
                {
                    m_clCaptionBrightnessActive = GetLocalizedDefaultText( "Default_CaptionBrightnessActive" );
                }

                return m_clCaptionBrightnessActive;
            }
            // The old value is captured before assignment so listeners receive both versions.
            set
            {
                if ( !Equals( value, m_clCaptionBrightnessActive ) )
                {
                    TextRef clOldValue = m_clCaptionBrightnessActive;
                    m_clCaptionBrightnessActive = value;
                    PropertyChanged( "CaptionBrightnessActive", clOldValue, m_clCaptionBrightnessActive );
                }
            }
        }

        /// <summary>
        /// CaptionBrightnessNight of 'ElementGeneralSettings_CaptionBrightnessNight'
        /// </summary>
        [DisplayOrder( 1506 )]
        [LocalizedText( "ElementGeneralSettings_CaptionBrightnessNight", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionBrightnessNight
        {
            // An empty caption is replaced by "Default_CaptionBrightnessNight" and cached.
            get
            {
                if ( m_clCaptionBrightnessNight == null || m_clCaptionBrightnessNight.IsEmpty )
                {
                    m_clCaptionBrightnessNight = GetLocalizedDefaultText( "Default_CaptionBrightnessNight" );
                }

                return m_clCaptionBrightnessNight;
            }
            set
            {
                // Notifies under "CaptionBrightnessNight" only when Equals reports a difference.
                if ( !Equals( value, m_clCaptionBrightnessNight ) )
                {
                    TextRef clOldValue = m_clCaptionBrightnessNight;
                    m_clCaptionBrightnessNight = value;
                    PropertyChanged( "CaptionBrightnessNight", clOldValue, m_clCaptionBrightnessNight );
                }
            }
        }

        /// <summary>
        /// CaptionBrightnessStandBy of 'ElementGeneralSettings_CaptionBrightnessStandBy'
        /// </summary>
        [DisplayOrder( 1507 )]
        [LocalizedText( "ElementGeneralSettings_CaptionBrightnessStandBy", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionBrightnessStandBy
        {
            // Fallback key "Default_CaptionBrightnessStandBy", applied without raising
            // PropertyChanged.
            get
            {
                if ( m_clCaptionBrightnessStandBy == null || m_clCaptionBrightnessStandBy.IsEmpty )
                {
                    m_clCaptionBrightnessStandBy = GetLocalizedDefaultText( "Default_CaptionBrightnessStandBy" );
                }

                return m_clCaptionBrightnessStandBy;
            }
            // An empty assignment is accepted here, then overridden on the following read.
            set
            {
                if ( !Equals( value, m_clCaptionBrightnessStandBy ) )
                {
                    TextRef clOldValue = m_clCaptionBrightnessStandBy;
                    m_clCaptionBrightnessStandBy = value;
                    PropertyChanged( "CaptionBrightnessStandBy", clOldValue, m_clCaptionBrightnessStandBy );
                }
            }
        }

        /// <summary>
        /// CaptionCalibrationButton of 'ElementGeneralSettings_CaptionCalibrationButton'
        /// </summary>
        [DisplayOrder( 1510 )]
        [LocalizedText( "ElementGeneralSettings_CaptionCalibrationButton", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionCalibrationButton
        {
            // A null or empty value yields "Default_CaptionCalibrationButton", stored for later
            // reads.
            get
            {
                if ( m_clCaptionCalibrationButton == null || m_clCaptionCalibrationButton.IsEmpty )
                {
                    m_clCaptionCalibrationButton = GetLocalizedDefaultText( "Default_CaptionCalibrationButton" );
                }

                return m_clCaptionCalibrationButton;
            }
            // Same compare, capture, assign and notify sequence, under "CaptionCalibrationButton".
            set
            {
                if ( !Equals( value, m_clCaptionCalibrationButton ) )
                {
                    TextRef clOldValue = m_clCaptionCalibrationButton;
                    m_clCaptionCalibrationButton = value;
                    PropertyChanged( "CaptionCalibrationButton", clOldValue, m_clCaptionCalibrationButton );
                }
            }
        }

        /// <summary>
        /// CaptionViewModeStandBy of 'ElementGeneralSettings_CaptionViewModeStandBy'
        /// </summary>
        [DisplayOrder( 1511 )]
        [LocalizedText( "ElementGeneralSettings_CaptionViewModeStandBy", "16|PropCategory_CaptionDisplay" )]
        public TextRef CaptionViewModeStandBy
        {
            // This is the last caption in the file; an empty value falls back to
            // "Default_CaptionViewModeStandBy".
            get
            {
                if ( m_clCaptionViewModeStandBy == null || m_clCaptionViewModeStandBy.IsEmpty )
                {
                    m_clCaptionViewModeStandBy = GetLocalizedDefaultText( "Default_CaptionViewModeStandBy" );
                }

                return m_clCaptionViewModeStandBy;
            }
            // Assigning the current value is ignored; any other value is stored and reported under
            // "CaptionViewModeStandBy".
            set
            {
                if ( !Equals( value, m_clCaptionViewModeStandBy ) )
                {
                    TextRef clOldValue = m_clCaptionViewModeStandBy;
                    m_clCaptionViewModeStandBy = value;
                    PropertyChanged( "CaptionViewModeStandBy", clOldValue, m_clCaptionViewModeStandBy );
                }
            }
        }
    }
}
