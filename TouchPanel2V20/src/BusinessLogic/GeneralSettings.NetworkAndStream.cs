/*
 * Holds the editable device settings for password protection per function, the network interface,
 * the browser, and the network stream with its door opener and three extra buttons, each as a
 * property over its own backing field. Every setter first compares the new value with the stored
 * one and returns at once on a match, so an unchanged value raises no report. A changed value is
 * written and then passed to base.PropertyChanged together with the captured old value. Properties
 * whose changes affect visibility also wrap these steps in an undo transaction from the base
 * class, and after reporting they call PropertyVisibilityChanged,
 * CommunicationObjectVisibilityChanged or both, so dependent state is judged against the new
 * value. Several reference-typed getters fill a null or empty value with a default on read and
 * store it without reporting a change.
 */
using System;
using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    #region Using Directives

    using EIBA.Interop.EtecFwk;

    #endregion

    /// <summary>
    /// Represents the Device properties
    /// </summary>
    public partial class GeneralSettings : Element
    {
        #region Visible Properties

        /// <summary>
        /// Gets or sets the PasswordProtectionTimeDate
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText(">ElementGeneralSettings_PasswordProtectionTimeDate", "8|PropCategory_CaptionPasswordProtection")]
        [AffectsPropertyVisibility]
        [DisplayOrder(850)]
        public bool PasswordProtectionTimeDate
        {
            // Returns the stored flag as is. The DefaultValue(false) attribute from
            // System.ComponentModel tells designers and serializers what the default is, but it
            // does not set the field itself.
            get
            {
                return this.m_boPasswordProtectionTimeDate;
            }

            // The change is wrapped in an undo transaction, so the write, its report and the
            // visibility refresh are committed or abandoned as one unit.
            set
            {
                // object.Equals boxes both bools and compares their values. Setting true over true
                // therefore returns here without opening a transaction or raising any
                // notification.
                if (!object.Equals(value, this.m_boPasswordProtectionTimeDate))
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boPasswordProtectionTimeDate;
                        // The old value was captured on the previous line because this assignment
                        // overwrites the only copy, and PropertyChanged needs both values.
                        this.m_boPasswordProtectionTimeDate = value;
                        // The string is the property's own name. If the property is renamed
                        // without changing this string, the change is reported under the old name.
                        base.PropertyChanged("PasswordProtectionTimeDate", oldValue, this.m_boPasswordProtectionTimeDate);

                        // The refresh runs only after the new value is stored and reported, so any
                        // property whose visibility hinges on this flag is evaluated against the
                        // value it now has.
                        this.PropertyVisibilityChanged();
                        // The transaction is committed with true only once every step above has
                        // finished without throwing.
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // A failure while reporting or refreshing ends the transaction with false.
                        // The catch block itself does not reset the field.
                        base.EndUndoTransaction(undoTran, false);
                        // A bare throw rethrows the caught exception with its original stack
                        // trace, so the caller sees the real failure.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordUserTimeDate
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_PasswordUserTimeDate", "8|PropCategory_CaptionPasswordProtection")]
        [DisplayOrder(851)]
        public UserRef PasswordUserTimeDate
        {
            // This getter never returns null. A null or empty reference is replaced by new
            // UserRef(0), which is kept in the field so later reads return that same instance.
            get
            {
                // Example: after the setter stores null, the next read stores and returns a fresh
                // UserRef(0). That replacement raises no PropertyChanged, so it is never reported
                // as a change.
                if (this.m_clPasswordUserTimeDate == null || this.m_clPasswordUserTimeDate.IsEmpty)
                {
                    this.m_clPasswordUserTimeDate = new UserRef(0);
                }

                return this.m_clPasswordUserTimeDate;
            }

            // Unlike the protection flag above, this setter opens no undo transaction and
            // refreshes no visibility; it only writes the field and reports the change.
            set
            {
                // object.Equals counts two nulls as equal and a null against an object as unequal.
                // Otherwise it defers to the Equals of the stored UserRef.
                if (!object.Equals(value, this.m_clPasswordUserTimeDate))
                {
                    // The raw field is read here rather than the getter. The reported old value
                    // can therefore be null or empty, not the UserRef(0) the getter would have
                    // supplied.
                    UserRef oldValue = this.m_clPasswordUserTimeDate;
                    this.m_clPasswordUserTimeDate = value;
                    base.PropertyChanged("PasswordUserTimeDate", oldValue, this.m_clPasswordUserTimeDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordProtectionDataExchange
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText(">ElementGeneralSettings_PasswordProtectionDataExchange", "8|PropCategory_CaptionPasswordProtection")]
        [AffectsPropertyVisibility]
        [DisplayOrder(860)]
        public bool PasswordProtectionDataExchange
        {
            // Follows the same pattern as PasswordProtectionTimeDate, with its own backing field
            // and change name.
            get
            {
                return this.m_boPasswordProtectionDataExchange;
            }

            set
            {
                // A repeated value stops here, before any transaction is opened.
                if (!object.Equals(value, this.m_boPasswordProtectionDataExchange))
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boPasswordProtectionDataExchange;
                        // The write happens inside the try block, so a failure in the report or
                        // refresh that follows still reaches the catch that ends the transaction
                        // with false.
                        this.m_boPasswordProtectionDataExchange = value;
                        base.PropertyChanged("PasswordProtectionDataExchange", oldValue, this.m_boPasswordProtectionDataExchange);

                        // The order matters: the value is stored, then reported, then visibility
                        // is refreshed, then the transaction is committed.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // The exception is rethrown after the transaction is ended with false.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordUserDataExchange
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_PasswordUserDataExchange", "8|PropCategory_CaptionPasswordProtection")]
        [DisplayOrder(861)]
        public UserRef PasswordUserDataExchange
        {
            // The default is filled on read only. An object whose value is never read keeps a null
            // or empty field.
            get
            {
                if (this.m_clPasswordUserDataExchange == null || this.m_clPasswordUserDataExchange.IsEmpty)
                {
                    // The fill uses the same UserRef(0) as the other password user references.
                    this.m_clPasswordUserDataExchange = new UserRef(0);
                }

                return this.m_clPasswordUserDataExchange;
            }

            set
            {
                // Values that compare equal under object.Equals raise no report.
                if (!object.Equals(value, this.m_clPasswordUserDataExchange))
                {
                    // The raw field may still be null here if the getter has not run since the
                    // last set.
                    UserRef oldValue = this.m_clPasswordUserDataExchange;
                    this.m_clPasswordUserDataExchange = value;
                    base.PropertyChanged("PasswordUserDataExchange", oldValue, this.m_clPasswordUserDataExchange);
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordProtectionScriptFile
        /// </summary>
        [DefaultValue(true)]
        [LocalizedText(">ElementGeneralSettings_PasswordProtectionScriptFile", "8|PropCategory_CaptionPasswordProtection")]
        [AffectsPropertyVisibility]
        [DisplayOrder(870)]
        public bool PasswordProtectionScriptFile
        {
            // This flag declares DefaultValue(true). The other three protection flags in this
            // group declare false.
            get
            {
                return this.m_boPasswordProtectionScriptFile;
            }

            set
            {
                // The pattern is the same as the other protection flags: compare, then the
                // transaction, write, report, refresh and commit.
                if (!object.Equals(value, this.m_boPasswordProtectionScriptFile))
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boPasswordProtectionScriptFile;
                        this.m_boPasswordProtectionScriptFile = value;
                        base.PropertyChanged("PasswordProtectionScriptFile", oldValue, this.m_boPasswordProtectionScriptFile);

                        // The visibility refresh comes after the report so it sees the new value.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows on any failure after it was
                        // started.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordUserScriptFile
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_PasswordUserScriptFile", "8|PropCategory_CaptionPasswordProtection")]
        [DisplayOrder(871)]
        public UserRef PasswordUserScriptFile
        {
            // A null or empty field is replaced with UserRef(0) on read and stored without a
            // report.
            get
            {
                if (this.m_clPasswordUserScriptFile == null || this.m_clPasswordUserScriptFile.IsEmpty)
                {
                    this.m_clPasswordUserScriptFile = new UserRef(0);
                }

                return this.m_clPasswordUserScriptFile;
            }

            set
            {
                // The comparison uses object.Equals, as for the other user references.
                if (!object.Equals(value, this.m_clPasswordUserScriptFile))
                {
                    // The old value is taken from the field directly, so it may be null.
                    UserRef oldValue = this.m_clPasswordUserScriptFile;
                    this.m_clPasswordUserScriptFile = value;
                    base.PropertyChanged("PasswordUserScriptFile", oldValue, this.m_clPasswordUserScriptFile);
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordProtectionEditBrowserLink
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText(">ElementGeneralSettings_PasswordProtectionEditBrowserLink", "8|PropCategory_CaptionPasswordProtection")]
        [AffectsPropertyVisibility]
        [DisplayOrder(880)]
        public bool PasswordProtectionEditBrowserLink
        {
            // Returns the raw flag; its declared default is false.
            get
            {
                return this.m_boPasswordProtectionEditBrowserLink;
            }

            set
            {
                // An equal value leaves the flag untouched and opens no transaction.
                if (!object.Equals(value, this.m_boPasswordProtectionEditBrowserLink))
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boPasswordProtectionEditBrowserLink;
                        this.m_boPasswordProtectionEditBrowserLink = value;
                        base.PropertyChanged("PasswordProtectionEditBrowserLink", oldValue, this.m_boPasswordProtectionEditBrowserLink);

                        // The visibility refresh is inside the try, so a failure in it rolls the
                        // outcome to EndUndoTransaction with false.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // On failure the transaction is ended with false before the exception
                        // propagates.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the PasswordUserEditBrowserLink
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_PasswordUserEditBrowserLink", "8|PropCategory_CaptionPasswordProtection")]
        [DisplayOrder(881)]
        public UserRef PasswordUserEditBrowserLink
        {
            // Never returns null: null or empty is turned into a stored UserRef(0) without any
            // change notification.
            get
            {
                if (this.m_clPasswordUserEditBrowserLink == null || this.m_clPasswordUserEditBrowserLink.IsEmpty)
                {
                    this.m_clPasswordUserEditBrowserLink = new UserRef(0);
                }

                return this.m_clPasswordUserEditBrowserLink;
            }

            set
            {
                // If both values are null, object.Equals returns true and nothing happens.
                if (!object.Equals(value, this.m_clPasswordUserEditBrowserLink))
                {
                    // Captures the field before overwriting it so the report carries the previous
                    // reference.
                    UserRef oldValue = this.m_clPasswordUserEditBrowserLink;
                    this.m_clPasswordUserEditBrowserLink = value;
                    base.PropertyChanged("PasswordUserEditBrowserLink", oldValue, this.m_clPasswordUserEditBrowserLink);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Dhcp Enable
        /// </summary>
        [DefaultValue(true)]
        [LocalizedText("ElementGeneralSettings_DhcpEnable", "9|PropCategory_Network")]
        [AffectsPropertyVisibility]
        [DisplayOrder(900)]
        public bool DhcpEnable
        {
            // Declared DefaultValue(true). Toggling this flag calls PropertyVisibilityChanged,
            // which is the only link in this code between the flag and the address fields below;
            // those fields keep their values when the flag changes.
            get
            {
                return this.m_boDhcpEnable;
            }

            set
            {
                // Uses object.Equals like the password flags, so writing the same bool returns
                // immediately.
                if (!object.Equals(value, this.m_boDhcpEnable))
                {
                    // The transaction is started before the try, so if starting it throws, no end
                    // call is made.
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boDhcpEnable;
                        this.m_boDhcpEnable = value;
                        base.PropertyChanged("DhcpEnable", oldValue, this.m_boDhcpEnable);

                        // Refreshes visibility after reporting so dependent properties see the new
                        // DHCP setting.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows the original exception.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network Ip Address
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_IpAddress", "9|PropCategory_Network")]
        [DisplayOrder(901)]
        public TextRef IpAddress
        {
            // No default is supplied here, unlike StartPage. Whatever the field holds, including
            // null, is returned.
            get
            {
                return this.m_clIpAddress;
            }

            set
            {
                // The comparison uses the != operator of TextRef, so that type decides whether two
                // texts count as different. An equal value raises nothing.
                if (value != this.m_clIpAddress)
                {
                    TextRef oldValue = this.m_clIpAddress;
                    // Only the change is reported; no transaction is started and no visibility is
                    // refreshed.
                    this.m_clIpAddress = value;
                    base.PropertyChanged("IpAddress", oldValue, this.m_clIpAddress);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network SubNetMask
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_SubNetMask", "9|PropCategory_Network")]
        [DisplayOrder(902)]
        public TextRef SubNetMask
        {
            // Returns the stored mask text with no default fill.
            get
            {
                return this.m_clSubNetMask;
            }

            set
            {
                // Skips the report when the TextRef != comparison finds no difference.
                if (value != this.m_clSubNetMask)
                {
                    TextRef oldValue = this.m_clSubNetMask;
                    // Writes the field before reporting, so the report carries the new value.
                    this.m_clSubNetMask = value;
                    base.PropertyChanged("SubNetMask", oldValue, this.m_clSubNetMask);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network DefaultGateway
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_DefaultGateway", "9|PropCategory_Network")]
        [DisplayOrder(903)]
        public TextRef DefaultGateway
        {
            // Returns the stored gateway text unchanged.
            get
            {
                return this.m_clDefaultGateway;
            }

            set
            {
                // An unchanged gateway raises no PropertyChanged.
                if (value != this.m_clDefaultGateway)
                {
                    TextRef oldValue = this.m_clDefaultGateway;
                    this.m_clDefaultGateway = value;
                    // The name string has to match the property name so the report refers to this
                    // property.
                    base.PropertyChanged("DefaultGateway", oldValue, this.m_clDefaultGateway);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network DNS 1
        /// </summary>
        [LocalizedText("ElementGeneralSettings_DNS1", "9|PropCategory_Network")]
        [DisplayOrder(910)]
        public TextRef DNS1
        {
            // Returns the stored text as is; the DNS and WINS entries follow the same plain
            // get/set shape as IpAddress.
            get
            {
                return this.m_clDNS1;
            }

            set
            {
                // An unchanged value is ignored by the TextRef != check.
                if (value != this.m_clDNS1)
                {
                    TextRef oldValue = this.m_clDNS1;
                    // No transaction or visibility refresh, so changing a DNS entry affects no
                    // other property here.
                    this.m_clDNS1 = value;
                    base.PropertyChanged("DNS1", oldValue, this.m_clDNS1);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network DNS 2
        /// </summary>
        [LocalizedText("ElementGeneralSettings_DNS2", "9|PropCategory_Network")]
        [DisplayOrder(911)]
        public TextRef DNS2
        {
            // Returns the second DNS text without a default fill.
            get
            {
                return this.m_clDNS2;
            }

            set
            {
                // An equal TextRef leaves the field and the change reporting untouched.
                if (value != this.m_clDNS2)
                {
                    TextRef oldValue = this.m_clDNS2;
                    this.m_clDNS2 = value;
                    base.PropertyChanged("DNS2", oldValue, this.m_clDNS2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network Wins 1
        /// </summary>
        [LocalizedText("ElementGeneralSettings_Wins1", "9|PropCategory_Network")]
        [DisplayOrder(920)]
        public TextRef Wins1
        {
            // Returns the first WINS text as stored.
            get
            {
                return this.m_clWins1;
            }

            set
            {
                // No report is raised when the value compares equal under TextRef's != operator.
                if (value != this.m_clWins1)
                {
                    TextRef oldValue = this.m_clWins1;
                    this.m_clWins1 = value;
                    base.PropertyChanged("Wins1", oldValue, this.m_clWins1);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Network Wins 2
        /// </summary>
        [LocalizedText("ElementGeneralSettings_Wins2", "9|PropCategory_Network")]
        [DisplayOrder(921)]
        public TextRef Wins2
        {
            // Returns the second WINS text as stored.
            get
            {
                return this.m_clWins2;
            }

            set
            {
                // Ignores an assignment that TextRef's != operator does not see as a change.
                if (value != this.m_clWins2)
                {
                    TextRef oldValue = this.m_clWins2;
                    this.m_clWins2 = value;
                    base.PropertyChanged("Wins2", oldValue, this.m_clWins2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProxyEnable
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText("ElementGeneralSettings_ProxyEnable", "10|PropCategory_Browser")]
        [AffectsPropertyVisibility]
        [DisplayOrder(1000)]
        public bool ProxyEnable
        {
            // Returns the stored flag. ProxyPort's getter also reads this property to decide
            // whether to fill a default port.
            get
            {
                return this.m_boProxyEnable;
            }

            set
            {
                // Uses != directly on the bools. This gives the same result as the object.Equals
                // check of the password flags, but without boxing.
                if (value != this.m_boProxyEnable)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boProxyEnable;
                        // The new flag is stored before the report, so ProxyPort's getter sees it
                        // immediately.
                        this.m_boProxyEnable = value;
                        base.PropertyChanged("ProxyEnable", oldValue, this.m_boProxyEnable);

                        // Refreshes dependent visibility after the proxy switch has been recorded.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Rethrows after ending the transaction with false.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProxyAddress
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_ProxyAddress", "10|PropCategory_Browser")]
        [DisplayOrder(1001)]
        public TextRef ProxyAddress
        {
            // Returns the stored proxy address with no default.
            get
            {
                return this.m_clProxyAddress;
            }

            set
            {
                // An unchanged address raises no report.
                if (value != this.m_clProxyAddress)
                {
                    TextRef oldValue = this.m_clProxyAddress;
                    this.m_clProxyAddress = value;
                    base.PropertyChanged("ProxyAddress", oldValue, this.m_clProxyAddress);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProxyPort
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_ProxyPort", "10|PropCategory_Browser")]
        [DisplayOrder(1002)]
        public TextRef ProxyPort
        {
            // Fills a default only while ProxyEnable is true. Example: with ProxyEnable false and
            // an empty field, the empty value is returned; once ProxyEnable is set true, the next
            // read stores the GetDefaultText("8080") result in the field and returns it.
            get
            {
                if (this.m_clProxyPort == null || this.m_clProxyPort.IsEmpty)
                {
                    // The fill is not undone when ProxyEnable later goes back to false; the stored
                    // default stays in the field.
                    if (this.ProxyEnable)
                    {
                        // The result is kept without a PropertyChanged report. Reading the port
                        // can therefore change what a later setter reports as the old value.
                        m_clProxyPort = GetDefaultText("8080");
                    }
                }

                return this.m_clProxyPort;
            }

            set
            {
                // Compares against the raw field, which may differ from what the getter would
                // return if no read has filled it yet.
                if (value != this.m_clProxyPort)
                {
                    TextRef oldValue = this.m_clProxyPort;
                    this.m_clProxyPort = value;
                    base.PropertyChanged("ProxyPort", oldValue, this.m_clProxyPort);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProxyBypassLocal
        /// </summary>
        [DefaultValue(true)]
        [LocalizedText(">ElementGeneralSettings_ProxyBypassLocal", "10|PropCategory_Browser")]
        [DisplayOrder(1003)]
        public bool ProxyBypassLocal
        {
            // Unlike ProxyEnable, this flag affects nothing else: there is no transaction and no
            // visibility refresh. Its declared default is true.
            get
            {
                return this.m_boProxyBypassLocal;
            }

            set
            {
                // Uses != on the bools, so a repeated value does nothing.
                if (value != this.m_boProxyBypassLocal)
                {
                    // single property undo/redo ------------
                    bool oldValue = this.m_boProxyBypassLocal;
                    this.m_boProxyBypassLocal = value;
                    base.PropertyChanged("ProxyBypassLocal", oldValue, this.m_boProxyBypassLocal);
                }
            }
        }

        /// <summary>
        /// Gets or sets the StartPage
        /// </summary>
        [LocalizedText("ElementGeneralSettings_StartPage", "10|PropCategory_Browser")]
        [DisplayOrder(1010)]
        public TextRef StartPage
        {
            // Only null triggers the default. An empty TextRef is returned as is, unlike the
            // button URLs below, which also replace empty values.
            get
            {
                if (this.m_clStartPage == null)
                {
                    // Stores the GetDefaultText result so later reads return the same object; the
                    // fill happens again only if the field is set back to null.
                    m_clStartPage = GetDefaultText("http://");
                }

                return this.m_clStartPage;
            }

            set
            {
                // The setter can store null, in which case the next read fills the default again
                // without any report.
                if (value != this.m_clStartPage)
                {
                    TextRef oldValue = this.m_clStartPage;
                    this.m_clStartPage = value;
                    base.PropertyChanged("StartPage", oldValue, this.m_clStartPage);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SearchPage
        /// </summary>
        [LocalizedText("ElementGeneralSettings_SearchPage", "10|PropCategory_Browser")]
        [DisplayOrder(1020)]
        public TextRef SearchPage
        {
            // Replaces only a null field with the default text; an empty one is kept.
            get
            {
                if (this.m_clSearchPage == null)
                {
                    // The default is stored without a PropertyChanged report, so it does not count
                    // as a change.
                    m_clSearchPage = GetDefaultText("http://");
                }

                return this.m_clSearchPage;
            }

            set
            {
                // Reports only when TextRef's != operator finds a difference.
                if (value != this.m_clSearchPage)
                {
                    TextRef oldValue = this.m_clSearchPage;
                    this.m_clSearchPage = value;
                    base.PropertyChanged("SearchPage", oldValue, this.m_clSearchPage);
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStream
        /// </summary>
        [DefaultValue(NetworkStream.None)]
        [LocalizedText("ElementGeneralSettings_NetworkStream", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility, AffectsCommunicationObjectVisibility]
        [DisplayOrder(1100)]
        public NetworkStream NetworkStream
        {
            // Returns the selected stream mode. Its declared default is NetworkStream.None.
            get
            {
                return this.m_enNetworkStream;
            }

            set
            {
                // An equal enum value leaves the mode, the associations and the visibility state
                // untouched.
                if (value != this.m_enNetworkStream)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // CheckOkToDeleteAssociations runs inside the try and before the write. If
                        // it throws, the field keeps its old value, the transaction ends with
                        // false and the exception is rethrown.
                        CheckOkToDeleteAssociations("NetworkStream", value);
                        // single property undo/redo ------------
                        NetworkStream oldValue = this.m_enNetworkStream;
                        // The old mode is captured only after the association check, so a rejected
                        // change never reaches this point.
                        this.m_enNetworkStream = value;
                        base.PropertyChanged("NetworkStream", oldValue, this.m_enNetworkStream);

                        // Both refreshes run after the report, matching the two Affects attributes
                        // on this property. Dropping either would leave that kind of visibility
                        // based on the old stream mode.
                        this.PropertyVisibilityChanged();
                        this.CommunicationObjectVisibilityChanged();
                        // Commits only after the check, write, report and both refreshes have
                        // succeeded.
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Any failure, including a rejected association check, ends the
                        // transaction with false before rethrowing.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamURL
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_NetworkStreamURL", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1110)]
        public TextRef NetworkStreamURL
        {
            // Only null is replaced by the default text; an empty URL is kept, unlike the button
            // URLs.
            get
            {
                // The filled default is stored, so later reads skip this branch.
                if (this.m_clNetworkStreamURL == null)
                {
                    m_clNetworkStreamURL = GetDefaultText("http://");
                }

                return this.m_clNetworkStreamURL;
            }

            set
            {
                // An unchanged URL raises no PropertyChanged.
                if (value != this.m_clNetworkStreamURL)
                {
                    TextRef oldValue = this.m_clNetworkStreamURL;
                    this.m_clNetworkStreamURL = value;
                    base.PropertyChanged("NetworkStreamURL", oldValue, this.m_clNetworkStreamURL);
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamLockable
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText(">ElementGeneralSettings_NetworkStreamLockable", "11|PropCategory_NetworkStream")]
        [AffectsCommunicationObjectVisibility]
        [DisplayOrder(1112)]
        public bool NetworkStreamLockable
        {
            // Returns the stored flag; its declared default is false.
            get
            {
                return this.m_boNetworkStreamLockable;
            }

            set
            {
                // Uses != on the bools to skip identical writes.
                if (value != this.m_boNetworkStreamLockable)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // This runs the same check as NetworkStream, with the property name and
                        // the new bool value. If the check throws, the flag is not written.
                        CheckOkToDeleteAssociations("NetworkStreamLockable", value);
                        // single property undo/redo ------------
                        bool oldValue = this.m_boNetworkStreamLockable;
                        this.m_boNetworkStreamLockable = value;
                        base.PropertyChanged("NetworkStreamLockable", oldValue, this.m_boNetworkStreamLockable);

                        // Only communication object visibility is refreshed, matching this
                        // property's single AffectsCommunicationObjectVisibility attribute;
                        // property visibility is not touched.
                        this.CommunicationObjectVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows if the check or any later
                        // step fails.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamTimeout
        /// </summary>
        [DefaultValue(TimeoutNetworkStream.None)]
        [LocalizedText(">ElementGeneralSettings_NetworkStreamTimeout", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1114)]
        public TimeoutNetworkStream NetworkStreamTimeout
        {
            // Returns the stored timeout choice; its declared default is
            // TimeoutNetworkStream.None.
            get
            {
                return this.m_enNetworkStreamTimeout;
            }

            set
            {
                // A plain setter: it reports a changed enum value with no transaction, no
                // association check and no refresh.
                if (value != this.m_enNetworkStreamTimeout)
                {
                    TimeoutNetworkStream oldValue = this.m_enNetworkStreamTimeout;
                    this.m_enNetworkStreamTimeout = value;
                    base.PropertyChanged("NetworkStreamTimeout", oldValue, this.m_enNetworkStreamTimeout);
                }
            }
        }

        /// <summary>
        /// Gets or sets the DoorOpenerActive
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText("ElementGeneralSettings_DoorOpenerActive", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility, AffectsCommunicationObjectVisibility]
        [DisplayOrder(1120)]
        public bool DoorOpenerActive
        {
            // Returns the stored flag; its declared default is false.
            get
            {
                return this.m_boDoorOpenerActive;
            }

            set
            {
                // A repeated value skips the association check and both refreshes.
                if (value != this.m_boDoorOpenerActive)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // The association check runs before the write, so a rejected change leaves
                        // the door opener flag as it was.
                        CheckOkToDeleteAssociations("DoorOpenerActive", value);
                        // single property undo/redo ------------
                        bool oldValue = this.m_boDoorOpenerActive;
                        this.m_boDoorOpenerActive = value;
                        base.PropertyChanged("DoorOpenerActive", oldValue, this.m_boDoorOpenerActive);

                        // Both visibility refreshes run, matching the two Affects attributes, and
                        // both come after the report.
                        this.PropertyVisibilityChanged();
                        this.CommunicationObjectVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows on any failure after it was
                        // started.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DoorOpenerFunction
        /// </summary>
        [DefaultValue(ButtonFunction.SwitchToggle)]
        [LocalizedText(">ElementGeneralSettings_DoorOpenerFunction", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1122)]
        public ButtonFunction DoorOpenerFunction
        {
            // Returns the stored function; its declared default is ButtonFunction.SwitchToggle.
            get
            {
                return this.m_enDoorOpenerFunction;
            }

            set
            {
                // Only a differing enum value is written and reported, without any transaction.
                if (value != this.m_enDoorOpenerFunction)
                {
                    ButtonFunction oldValue = this.m_enDoorOpenerFunction;
                    this.m_enDoorOpenerFunction = value;
                    base.PropertyChanged("DoorOpenerFunction", oldValue, this.m_enDoorOpenerFunction);
                }
            }
        }

        /// <summary>
        /// Gets or sets the DoorOpenerViewMode
        /// </summary>
        [DefaultValue(ViewMode.Symbol)]
        [LocalizedText(">ElementGeneralSettings_DoorOpenerViewMode", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility]
        [DisplayOrder(1124)]
        public ViewMode DoorOpenerViewMode
        {
            // Returns the stored view mode; its declared default is ViewMode.Symbol.
            get
            {
                return this.m_enDoorOpenerViewMode;
            }

            set
            {
                // Changing the view mode refreshes property visibility only; it runs no
                // association check and refreshes no communication objects.
                if (value != this.m_enDoorOpenerViewMode)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        ViewMode oldValue = this.m_enDoorOpenerViewMode;
                        this.m_enDoorOpenerViewMode = value;
                        base.PropertyChanged("DoorOpenerViewMode", oldValue, this.m_enDoorOpenerViewMode);

                        // The refresh follows the report so visibility depends on the mode just
                        // stored.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Rethrows after ending the transaction with false.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DoorOpenerSymbol
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_DoorOpenerSymbol", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1126)]
        public SymbolRef DoorOpenerSymbol
        {
            // Returns the stored symbol with no default fill, so it may be null until one is set.
            get
            {
                return this.m_clDoorOpenerSymbol;
            }

            set
            {
                // Compares with SymbolRef's != operator and reports only a difference.
                if (value != this.m_clDoorOpenerSymbol)
                {
                    SymbolRef oldValue = this.m_clDoorOpenerSymbol;
                    this.m_clDoorOpenerSymbol = value;
                    base.PropertyChanged("DoorOpenerSymbol", oldValue, this.m_clDoorOpenerSymbol);
                }
            }
        }

        /// <summary>
        /// Gets or sets the DoorOpenerText
        /// </summary>
        [LocalizedText(">>ElementGeneralSettings_DoorOpenerText", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1128)]
        public TextRef DoorOpenerText
        {
            // Returns the stored door opener text as is, without a default.
            get
            {
                return this.m_clDoorOpenerText;
            }

            set
            {
                // An unchanged text raises no report.
                if (value != this.m_clDoorOpenerText)
                {
                    TextRef oldValue = this.m_clDoorOpenerText;
                    this.m_clDoorOpenerText = value;
                    base.PropertyChanged("DoorOpenerText", oldValue, this.m_clDoorOpenerText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamButton1
        /// </summary>
        [LocalizedText("ElementGeneralSettings_NetworkStreamButton1", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility]
        [DefaultValue(false)]
        [DisplayOrder(1130)]
        public bool NetworkStreamButton1
        {
            // Returns the stored flag. The three stream buttons share this shape and differ only
            // in field, name string and display order.
            get
            {
                return this.m_boNetworkStreamButton1;
            }

            set
            {
                // Uses != on the bools, so an identical write opens no transaction.
                if (value != this.m_boNetworkStreamButton1)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boNetworkStreamButton1;
                        this.m_boNetworkStreamButton1 = value;
                        base.PropertyChanged("NetworkStreamButton1", oldValue, this.m_boNetworkStreamButton1);

                        // Refreshes visibility after the report so settings that depend on this
                        // button see the new state.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CaptionNetworkStreamButton1
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_CaptionNetworkStreamButton1", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1131)]
        public TextRef CaptionNetworkStreamButton1
        {
            // Replaces a null or empty caption with the localized default looked up by its key,
            // and stores it without a report.
            get
            {
                if (this.m_clCaptionNetworkStreamButton1 == null || this.m_clCaptionNetworkStreamButton1.IsEmpty)
                {
                    // Example: clearing the caption to an empty TextRef through the setter raises
                    // PropertyChanged, but the next read replaces it with the localized default,
                    // so the empty value does not survive a read.
                    m_clCaptionNetworkStreamButton1 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton1");
                }

                return this.m_clCaptionNetworkStreamButton1;
            }

            set
            {
                // Compares against the raw field, which may still be empty if no read has filled
                // it.
                if (value != this.m_clCaptionNetworkStreamButton1)
                {
                    TextRef oldValue = this.m_clCaptionNetworkStreamButton1;
                    this.m_clCaptionNetworkStreamButton1 = value;
                    base.PropertyChanged("CaptionNetworkStreamButton1", oldValue, this.m_clCaptionNetworkStreamButton1);
                }
            }
        }

        /// <summary>
        /// Gets or sets the URLNetworkStreamButton1
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_URLNetworkStreamButton1", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1132)]
        public TextRef URLNetworkStreamButton1
        {
            get
            {
                if (this.m_clURLNetworkStreamButton1 == null || this.m_clURLNetworkStreamButton1.IsEmpty)
                {
                    m_clURLNetworkStreamButton1 = GetDefaultText("http://");
                }

                return this.m_clURLNetworkStreamButton1;
            }

            set
            {
                // An assignment equal under TextRef's != operator is ignored.
                if (value != this.m_clURLNetworkStreamButton1)
                {
                    TextRef oldValue = this.m_clURLNetworkStreamButton1;
                    this.m_clURLNetworkStreamButton1 = value;
                    base.PropertyChanged("URLNetworkStreamButton1", oldValue, this.m_clURLNetworkStreamButton1);
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamButton2
        /// </summary>
        [LocalizedText("ElementGeneralSettings_NetworkStreamButton2", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility]
        [DefaultValue(false)]
        [DisplayOrder(1140)]
        public bool NetworkStreamButton2
        {
            // Returns the stored flag for the second button, declared default false.
            get
            {
                return this.m_boNetworkStreamButton2;
            }

            set
            {
                // Skips identical writes before starting a transaction.
                if (value != this.m_boNetworkStreamButton2)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boNetworkStreamButton2;
                        this.m_boNetworkStreamButton2 = value;
                        base.PropertyChanged("NetworkStreamButton2", oldValue, this.m_boNetworkStreamButton2);

                        // Visibility is refreshed after the new flag is stored and reported.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows on failure.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CaptionNetworkStreamButton2
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_CaptionNetworkStreamButton2", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1141)]
        public TextRef CaptionNetworkStreamButton2
        {
            // A null or empty caption is replaced by the localized default stored under its key,
            // with no change report.
            get
            {
                if (this.m_clCaptionNetworkStreamButton2 == null || this.m_clCaptionNetworkStreamButton2.IsEmpty)
                {
                    // The key differs per button, so each button gets its own default caption.
                    m_clCaptionNetworkStreamButton2 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton2");
                }

                return this.m_clCaptionNetworkStreamButton2;
            }

            set
            {
                // Only a difference under TextRef's != operator is reported.
                if (value != this.m_clCaptionNetworkStreamButton2)
                {
                    TextRef oldValue = this.m_clCaptionNetworkStreamButton2;
                    this.m_clCaptionNetworkStreamButton2 = value;
                    base.PropertyChanged("CaptionNetworkStreamButton2", oldValue, this.m_clCaptionNetworkStreamButton2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the URLNetworkStreamButton2
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_URLNetworkStreamButton2", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1142)]
        public TextRef URLNetworkStreamButton2
        {
            // Fills a null or empty URL with the default text and keeps it in the field.
            get
            {
                if (this.m_clURLNetworkStreamButton2 == null || this.m_clURLNetworkStreamButton2.IsEmpty)
                {
                    m_clURLNetworkStreamButton2 = GetDefaultText("http://");
                }

                return this.m_clURLNetworkStreamButton2;
            }

            set
            {
                // Equal values leave the field and the reporting untouched.
                if (value != this.m_clURLNetworkStreamButton2)
                {
                    TextRef oldValue = this.m_clURLNetworkStreamButton2;
                    this.m_clURLNetworkStreamButton2 = value;
                    base.PropertyChanged("URLNetworkStreamButton2", oldValue, this.m_clURLNetworkStreamButton2);
                }
            }
        }

        /// <summary>
        /// Gets or sets the NetworkStreamButton3
        /// </summary>
        [LocalizedText("ElementGeneralSettings_NetworkStreamButton3", "11|PropCategory_NetworkStream")]
        [AffectsPropertyVisibility]
        [DefaultValue(false)]
        [DisplayOrder(1150)]
        public bool NetworkStreamButton3
        {
            // Returns the third button's flag, declared default false.
            get
            {
                return this.m_boNetworkStreamButton3;
            }

            set
            {
                // An identical value returns before any transaction is opened.
                if (value != this.m_boNetworkStreamButton3)
                {
                    // Start undo transcation ***************************
                    ParentUndoUnit undoTran = base.StartUndoTransaction(false, null);
                    try
                    {
                        // single property undo/redo ------------
                        bool oldValue = this.m_boNetworkStreamButton3;
                        this.m_boNetworkStreamButton3 = value;
                        base.PropertyChanged("NetworkStreamButton3", oldValue, this.m_boNetworkStreamButton3);

                        // The refresh comes after the report so dependent visibility reflects the
                        // new flag.
                        this.PropertyVisibilityChanged();
                        base.EndUndoTransaction(undoTran, true);
                    }
                    catch (Exception)
                    {
                        // Ends the transaction with false and rethrows.
                        base.EndUndoTransaction(undoTran, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CaptionNetworkStreamButton3
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_CaptionNetworkStreamButton3", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1151)]
        public TextRef CaptionNetworkStreamButton3
        {
            // A null or empty caption becomes the localized default for this button's key, stored
            // without a report.
            get
            {
                if (this.m_clCaptionNetworkStreamButton3 == null || this.m_clCaptionNetworkStreamButton3.IsEmpty)
                {
                    m_clCaptionNetworkStreamButton3 = GetLocalizedDefaultText("Default_CaptionNetworkStreamButton3");
                }

                return this.m_clCaptionNetworkStreamButton3;
            }

            set
            {
                // Compares against the raw field rather than the getter's filled value.
                if (value != this.m_clCaptionNetworkStreamButton3)
                {
                    TextRef oldValue = this.m_clCaptionNetworkStreamButton3;
                    this.m_clCaptionNetworkStreamButton3 = value;
                    base.PropertyChanged("CaptionNetworkStreamButton3", oldValue, this.m_clCaptionNetworkStreamButton3);
                }
            }
        }

        /// <summary>
        /// Gets or sets the URLNetworkStreamButton3
        /// </summary>
        [LocalizedText(">ElementGeneralSettings_URLNetworkStreamButton3", "11|PropCategory_NetworkStream")]
        [DisplayOrder(1152)]
        public TextRef URLNetworkStreamButton3
        {
            get
            {
                if (this.m_clURLNetworkStreamButton3 == null || this.m_clURLNetworkStreamButton3.IsEmpty)
                {
                    m_clURLNetworkStreamButton3 = GetDefaultText("http://");
                }

                return this.m_clURLNetworkStreamButton3;
            }

            set
            {
                // Only a changed URL, as judged by TextRef's != operator, is written and reported.
                if (value != this.m_clURLNetworkStreamButton3)
                {
                    TextRef oldValue = this.m_clURLNetworkStreamButton3;
                    this.m_clURLNetworkStreamButton3 = value;
                    base.PropertyChanged("URLNetworkStreamButton3", oldValue, this.m_clURLNetworkStreamButton3);
                }
            }
        }

        #endregion Visible Properties
    }
}
