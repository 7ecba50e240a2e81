/*
 * Holds the behaviour shared by panel pages: visibility, a page ID, optional password protection,
 * and the binary image layout used by function and navigation pages. When a page is added,
 * PostElementAdded makes its ID unique among the root's pages and, outside undo, redo and image
 * loading, links the page to a navigation button. PostElementDeleted removes or clears those
 * references again, and the Visible setter keeps referencing buttons in step. CreateImage and
 * LoadFromImage write and read the same field order: general settings, shortcut bar buttons and
 * other children go inside the page element, and sub navigation pages follow after it. Check
 * reports visible pages that no navigation button or navigation path reaches.
 */
using System;
using System.Reflection;
using System.Text;
using System.ComponentModel;

using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Base of Pages of the Touchpanel.
    /// </summary>
    [Serializable]
    public abstract class Page : Element
    {

        /// <summary>
        /// Visible of the Page.
        /// </summary>
        private bool m_boVisible;
        /// <summary>
        /// Page ID reference (unique key).
        /// </summary>
        protected PageRef m_clPageID;

        /// <summary>
        /// Flag if password protection should be shown.
        /// </summary>
        private bool m_boPasswordProtection;
        /// <summary>
        /// the user to see this user.
        /// </summary>
        private UserRef m_clPasswordUser;

        /// <summary>
        /// constructor of Page
        /// </summary>
        /// <param name="clPageID">Page ID</param>
        public Page(PageRef clPageID)
        {
            // The ID may be null, as PredefinedFunctionPage passes; PostElementAdded assigns a
            // free ID in that case.
            this.m_boVisible = true;
            this.m_clPageID = clPageID;
            this.m_boPasswordProtection = false;
            this.m_clPasswordUser = null;
        }

        #region Common Design Properties

        /// <summary>
        /// Visible of the element.
        /// </summary>
        [DefaultValue(true), LocalizedText("Element_Visible", "1|PropCategory_Appearance"), DisplayOrder(120)]
        public bool Visible
        {
            get
            {
                return this.m_boVisible;
            }
            set
            {
                if (value != this.m_boVisible)
                {
                    // The visibility change and the button updates below share one undo
                    // transaction; on an exception the transaction is ended unsuccessfully and the
                    // exception rethrown.
                    ParentUndoUnit trans = StartUndoTransaction(true, null);
                    try
                    {
                        bool boOld = this.m_boVisible;
                        this.m_boVisible = value;

                        PropertyChanged("Visible", boOld, this.m_boVisible);

                        // Without a root, only this page's own flag changes.
                        Root clRoot = this.Root;
                        if (clRoot != null)
                        {
                            // Every NavigationButton among the usages of this page's ID is given
                            // the same visibility, so hiding a page also hides the buttons that
                            // lead to it. Other kinds of usage are left unchanged.
                            ResourceUsage[] aclUsages = clRoot.GetResourceUsage(this.PageID, true);
                            if (aclUsages != null)
                            {
                                foreach (ResourceUsage clResUsage in aclUsages)
                                {
                                    if (clResUsage.Element is NavigationButton)
                                    {
                                        // Change visibility of resource referencing button
                                        NavigationButton clBut = (NavigationButton)clResUsage.Element;
                                        clBut.Visible = value;
                                    }
                                }
                            }
                        }

                        EndUndoTransaction(trans, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(trans, false);
                        throw;
                    }
                }
            }
        }
        #endregion // Function Properties

#region Password protection

        /// <summary>
        /// flag if password protection should be enabled
        /// </summary>
        [DefaultValue(false)]
        [LocalizedText("ElementPage_PasswordProtection", "1|PropCategory_Appearance"), AffectsPropertyVisibility, DisplayOrder(200)]
        public bool PasswordProtection
        {
            get
            {
                return m_boPasswordProtection;
            }
            set
            {
                if (value != m_boPasswordProtection)
                {
                    ParentUndoUnit trans = StartUndoTransaction(true, null);
                    try
                    {
                        bool boOld = m_boPasswordProtection;
                        m_boPasswordProtection = value;
                        PropertyChanged("PasswordProtection", boOld, m_boPasswordProtection);
                        // Turning protection on with no user set assigns user reference 0 and
                        // raises PropertyChanged for PasswordUser within the same transaction;
                        // turning it off keeps the stored user.
                        if (value == true)
                        {
                            if (m_clPasswordUser == null || m_clPasswordUser.IsEmpty)
                            {
                                // set some valid value
                                UserRef clOld = m_clPasswordUser;
                                m_clPasswordUser = new UserRef((ushort)0);
                                PropertyChanged("PasswordUser", clOld, m_clPasswordUser);
                            }
                        }
                        // PasswordProtection carries AffectsPropertyVisibility, and
                        // IsPropertyVisible hides PasswordUser while protection is off, so the
                        // property list is refreshed.
                        PropertyVisibilityChanged();
                        EndUndoTransaction(trans, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(trans, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Wert of the value.
        /// </summary>
        [DisplayOrder(210),
        LocalizedText(">ElementPage_PasswordUser", "1|PropCategory_Appearance")]
        public UserRef PasswordUser
        {
            get
            {
                // While protection is on, reading the property fills an empty user with reference
                // 0 without raising PropertyChanged, so callers such as CreateImage never get null
                // in that state.
                if (m_boPasswordProtection)
                {
                    if (m_clPasswordUser == null || m_clPasswordUser.IsEmpty)
                    {
                        m_clPasswordUser = new UserRef((ushort)0); // return some valid value if no value set yet
                    }
                }
                return m_clPasswordUser;
            }
            set
            {
                if (value != m_clPasswordUser)
                {
                    UserRef old = m_clPasswordUser;
                    m_clPasswordUser = value;
                    PropertyChanged("PasswordUser", old, m_clPasswordUser);
                }
            }
        }
#endregion

#region Elements of page

        /// <summary>
        /// <summary>Page ID reference (unique key).<summary>
        /// </summary>
        [Browsable(false)]
        public PageRef PageID
        {
            get
            {
                return m_clPageID;
            }
        }
#endregion

        /// <summary>
        /// Initialize element, called after complete corresponding data has have been loaded into element.
        /// </summary>
        public override void PostElementAdded()
        {
            // The ID is kept only if no other direct child of the root is a Page with an equal ID,
            // and, for a NavigationPage, only if it is not already found in the chain under the
            // main navigation page. Otherwise it is cleared so that a new one is generated below.
            base.PostElementAdded();
            Root clRoot = this.Root;
            if (m_clPageID != null && !m_clPageID.IsEmpty)
            {
                // make sure ID is unique
                foreach (Element clChild in clRoot.Children)
                {
                    if (clChild is Page && clChild != this && this.m_clPageID.Equals(((Page)clChild).PageID))
                    {
                        this.m_clPageID = null;
                        break;
                    }
                }
                if (m_clPageID != null && this is NavigationPage)
                {
                    // check if id is not already used in navigation chain
                    if (Root.FindSubNavigationPage(clRoot.MainNavigationPage, m_clPageID, this) != null)
                    {
                        this.m_clPageID = null;
                    }
                }
            }
            if (m_clPageID == null || m_clPageID.IsEmpty)
            {
                // generate unique page ID
                ushort wID = 3;
                while (true)
                {
                    if (clRoot.GetPage(new PageRef(wID)) == null)
                    {
                        m_clPageID = new PageRef(wID);
                        break;
                    }
                    ++wID;
                }
            }
            // Button linking is skipped during undo or redo, while loading from an image, and for
            // the main navigation page and the non-visual functions page.
            if (clRoot != null && (clRoot.UndoManager == null || clRoot.UndoManager.InUndoRedo == false))
            {
                if (clRoot.InLoadFromImage == false && PageID != PageRef.MainNavigationPage && PageID != PageRef.NonVisualFunctionsPage)
                {
                    // automatically create navigation button to page if not already existing

                    NavigationPage clParentPage;
                    // The button goes on the parent page when that is a NavigationPage, and on the
                    // main navigation page otherwise.
                    if (this.Parent is NavigationPage)
                    {
                        clParentPage = (NavigationPage)this.Parent;
                    }
                    else
                    {
                        clParentPage = clRoot.MainNavigationPage;
                    }

                    if (clParentPage != null)
                    {
                        NavigationButton clNavBtn;
                        // The search runs in three steps. First, a button for this ID is looked
                        // for in the whole hierarchy from the main navigation page. Next, on the
                        // target page, a Navigation button with no page and the same caption is
                        // bound to this ID. Only if both fail is a new button created.
                        clNavBtn = Root.FindNavigationButton(clRoot.MainNavigationPage, m_clPageID);

                        if (clNavBtn == null)
                        {
                            // try to find existing button to this page
                            foreach (Element clEl in clParentPage.Children)
                            {
                                if (clEl is NavigationButton)
                                {
                                    if (((NavigationButton)clEl).SubFunction == ButtonFunction.Navigation)
                                    {
                                        // For example, a Navigation button captioned X that was
                                        // placed before any page existed is bound here when a page
                                        // captioned X is added.
                                        if (((NavigationButton)clEl).PageID == null || ((NavigationButton)clEl).PageID.IsEmpty)
                                        {
                                            // Navigation button exists, but no page assigned yet
                                            if (((NavigationButton)clEl).Caption == Caption)
                                            {
                                                clNavBtn = (NavigationButton)clEl;
                                                clNavBtn.PageID = PageID;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (clNavBtn == null)
                        {
                            // create new button
                            clNavBtn = new NavigationButton();
                            clNavBtn.SubFunction = ButtonFunction.Navigation;
                            clNavBtn.PageID = PageID;

                            // The new button copies the page's caption and visibility, which the
                            // Visible setter later keeps in step.
                            clNavBtn.Caption = this.Caption;
                            clNavBtn.Visible = this.Visible;

                            clParentPage.AddChild(clNavBtn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets caption for the page.
        /// </summary>
        public override void InitializeCaption()
        {
            // Returns without change when there is no root or device. The main navigation page
            // gets a localized default text, and the non-visual functions page a fixed text
            // prefixed with C.strInvisibleMarker.
            Root clRoot = Root;
            if (clRoot == null)
            {
                return;
            }
            if (clRoot.Device == null)
            {
                return;
            }

            if (this.PageID == PageRef.MainNavigationPage)
            {
                this.Caption = GetLocalizedDefaultText("MainNavigationPage");
            }
            else if (this.PageID == PageRef.NonVisualFunctionsPage)
            {
                TextResourceManager clTextMan = clRoot.Device.TextResourceManager;
                if (clTextMan != null)
                {
                    this.Caption = clTextMan.FindOrAddTextResource(C.strInvisibleMarker + "Touch Panel 2");
                }
            }
            else
            {
                TextResourceManager clTextMan = clRoot.Device.TextResourceManager;
                if (clTextMan != null)
                {
                    // Function pages and navigation pages other than the main one ask
                    // GetStdCaption for a globally unique caption; any other page uses no
                    // uniqueness rule.
                    UniquenessRule enRule = UniquenessRule.None;
                    if (this is FunctionPage)
                    {
                        enRule = UniquenessRule.Global;
                    }
                    else if (this is NavigationPage && this.PageID != PageRef.MainNavigationPage)
                    {
                        enRule = UniquenessRule.Global;
                    }

                    String strCaption = GetStdCaption(clTextMan, enRule);
                    this.Caption = clTextMan.FindOrAddTextResource(strCaption);
                }
            }
        }

        public override void PostElementDeleted(Element clParent)
        {
            // Each usage of the deleted page's ID is undone in turn.
            ResourceUsage[] aclUsages = clParent.Root.GetResourceUsage(PageID);
            // As in PostElementAdded, undo and redo restore the buttons and references themselves.
            if (aclUsages != null && (clParent.UndoManager == null || clParent.UndoManager.InUndoRedo == false))
            {
                foreach (ResourceUsage clResUsage in aclUsages)
                {
                    // Navigation buttons that point here are deleted from their parent, while
                    // other function kinds of NavigationButton fall to the next branch.
                    if (clResUsage.Element is NavigationButton && ((NavigationButton)clResUsage.Element).SubFunction == ButtonFunction.Navigation)
                    {
                        NavigationButton clButton = (NavigationButton)clResUsage.Element;
                        clButton.Parent.DeleteChild(clButton);
                    }
                    else if (!(clResUsage.Element is Page))
                    {
                        // A non-page element has the property named in the usage set to null by
                        // reflection; a failing setter is traced and the loop goes on with the
                        // next usage.
                        PropertyInfo clProperty = clResUsage.Element.GetType().GetProperty(clResUsage.Property);
                        try
                        {
                            clProperty.SetValue(clResUsage.Element, null, null);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(String.Format("W#Failed to set {0}.PageID to null: {1}", clResUsage.Element, e));
                        }
                    }
                }
            }
            // The ID is cleared in every case, including undo and redo, so if the page is added
            // again PostElementAdded finds no ID and assigns one.
            this.m_clPageID = null;
        }
        public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
        {
            base.Check(clResult, enOptions);
            // Only visible function pages and navigation pages other than the main one are
            // checked. Both messages show the caption in the default language.
            if (Visible)
            {
                // Check if page can be reached via button/element property navigation:
                if (this is FunctionPage || (this is NavigationPage && PageID != PageRef.MainNavigationPage))
                {
                    ResourceUsage[] aclUsages = Root.GetResourceUsage(PageID, true);
                    bool boNavButtonFound = false;
                    foreach (ResourceUsage clResUsage in aclUsages)
                    {
                        if (clResUsage.Element is NavigationButton
                            && ((NavigationButton)clResUsage.Element).SubFunction == ButtonFunction.Navigation
                            )
                        {
                            boNavButtonFound = true;
                            break;
                        }
                    }

                    // With no Navigation button referencing the ID, Check_PageUnreachable is
                    // reported. If such a button exists but the page cannot be reached from the
                    // main navigation page's hierarchy,
                    // Check_PageUnreachableViaNavigationHierarchy is reported instead, so at most
                    // one of the two appears.
                    if (!boNavButtonFound)
                    {
                        clResult.ReportError(
                            CheckSeverity.Error,
                            this,
                            String.Format(ResFactory.ResourceManager.GetString("Check_PageUnreachable"), Root.Device.TextResourceManager.GetText(Caption, C.LANG_DEFAULT))
                            );
                    }
                    else if (!Root.MainNavigationPage.IsPageReachableFromHere(this.PageID))
                    {
                        clResult.ReportError(
                            CheckSeverity.Error,
                            this,
                            String.Format(ResFactory.ResourceManager.GetString("Check_PageUnreachableViaNavigationHierarchy"), Root.Device.TextResourceManager.GetText(Caption, C.LANG_DEFAULT))
                            );
                    }
                }
            }
        }

        /// <summary>
        /// Override for Visible property of elements.
        /// </summary>
        protected override bool IsPropertyVisible(PropertyDescriptor prop)
        {
            if (!base.IsPropertyVisible(prop))
            {
                return false;
            }
            // PasswordUser is hidden while protection is off, after the base checks have run.
            if (prop.Name == "PasswordUser" && !PasswordProtection)
            {
                // hide
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns type of the element.
        /// </summary>
        [Browsable(false)]
        public virtual ParamDesc ParamDesc { get { return (ParamDesc)ParamDesc.PageGeneric; } }

        public override void CreateImage(CreateImageContext ctxt)
        {
            this.InvalidateCommunicationObjectIndexes();

            // The shortcut-bar flag written below is true exactly when a ShortcutBar child exists.
            // Its buttons are written right after general settings so that LoadFromImage can take
            // the first navigation buttons back into the bar.
            ShortcutBar clShortcutBar = (ShortcutBar)Children[typeof(ShortcutBar)];
            ushort wPos = ctxt.WriteElementHeader(0, this.ParamDesc);
            //	basic data
            ctxt.WriteElementData(Caption);//								Text	Name of document
            ctxt.WriteElementData(Visible);//								BYTE	Visibility			00h = Hide			01h = Display
            ctxt.WriteElementData(PageID);//									Word	Page ID	(unique document ID)
            PageRef clBackPageID = null;
            // Only a navigation page nested in another navigation page writes a back page ID,
            // namely its parent's ID; other pages write null here.
            if (this is NavigationPage && Parent is NavigationPage)
            {
                clBackPageID = ((NavigationPage)Parent).PageID;
            }
            ctxt.WriteElementData(clBackPageID);//							Text ID	Reference to navigation page from where to go back
            ctxt.WriteElementData(clShortcutBar != null);//					Byte	Radio button area			00h = not used			FFh = used
            //Extended Passwordprotection
            ctxt.WriteElementData(PasswordProtection);
            // PasswordUser is read through its getter, so a protected page without a user writes
            // reference 0.
            ctxt.WriteElementData(PasswordUser);

            // General settings are written first among the children so that they come before the
            // shortcut bar buttons in the image.
            Element clGeneralSettings = Children[typeof(GeneralSettings)];
            if (clGeneralSettings != null)
            {
                clGeneralSettings.CreateImage(ctxt);
            }
            // write shortcut bar elements
            if (clShortcutBar != null)
            {
                foreach (Element clChild in clShortcutBar.Children)
                {
                    clChild.CreateImage(ctxt);
                }
            }
            // write other elements (excluding general settings, shortcut bar container, naviagation pages)
            foreach (Element clChild in Children)
            {
                // Elements already written above, the shortcut bar container and navigation pages
                // are skipped in this pass.
                if (clChild is ShortcutBar
                    || clChild == clGeneralSettings
                    || clChild is NavigationPage
                    )
                {
                    // excluded above
                    continue;
                }

                clChild.CreateImage(ctxt);
            }
            // The size is patched before sub navigation pages are written, so each sub page
            // becomes its own element after this one rather than part of it.
            ctxt.PatchElementSize(wPos);

            // write sub pages
            foreach (Element clChild in Children)
            {
                if (clChild is NavigationPage)
                {
                    Trace.WriteLine(String.Format("I#CreateImage({0}): rendering SubNavigationPage {1}", this.PageID.ToUInt16(), ((NavigationPage)clChild).PageID.ToUInt16()));
                    clChild.CreateImage(ctxt);
                }
            }
        }


        public override void LoadFromImage(LoadImageContext ctxt)
        {
            // Fields are read in the order CreateImage writes them.
            Caption = ctxt.ReadElementDataTextRef();
            Visible = ctxt.ReadElementDataBool();
            // PageID has no setter, so the field is assigned directly and bypasses the uniqueness
            // handling of PostElementAdded.
            m_clPageID = ctxt.ReadElementDataPageRef();
            PageRef clBackPageID = ctxt.ReadElementDataPageRef();
            // The back page ID is kept only on a NavigationPage, in m_clParentPageID.
            if (this is NavigationPage)
            {
                ((NavigationPage)this).m_clParentPageID = clBackPageID;
            }
            bool boShortCutBar = ctxt.ReadElementDataBool();
            // Protection is set before the user, so turning it on first fills reference 0, and the
            // next line then replaces that with the stored user.
            PasswordProtection = ctxt.ReadElementDataBool();
            PasswordUser = ctxt.ReadElementDataUserRef();

            //set the flag to show or hide the shortcutbar
            if (this is FunctionPage)
            {
                FunctionPage clPage = (FunctionPage)this;
                clPage.ShortcutBarVisible = boShortCutBar;
            }
            else
            {
                boShortCutBar = false;
            }

            // The bar is looked up after ShortcutBarVisible has been set, so this relies on that
            // setter providing a ShortcutBar child.
            ShortcutBar clShortcutBar = boShortCutBar ? (ShortcutBar)Children[typeof(ShortcutBar)] : null;
            bool boInShortcutBar = boShortCutBar;
            uint dwChildCount = 0;
            LoadImageContext ctxtChild;
            while ((ctxtChild = ctxt.ReadElementHeader()) != null)
            {
                Element clNew = null;

                // Each known descriptor creates a matching element that is loaded below.
                // GeneralSettings and PasswordUser are loaded in place and leave clNew null, so
                // they neither go to the shortcut bar nor end the run of bar buttons. Unknown
                // descriptors are traced and skipped.
                switch (ctxtChild.CurrentParamDesc)
                {
                    case ParamDesc.Container:
                        clNew = new Container();
                        break;
                    case ParamDesc.Button:
                        clNew = Button.Create(ctxtChild);
                        break;
                    case ParamDesc.BoolState:
                        clNew = new BoolState();
                        break;
                    case ParamDesc.ValueState:
                        clNew = new ValueState();
                        break;
                    case ParamDesc.ValueView:
                        clNew = new ValueView();
                        break;
                    case ParamDesc.ValueSet:
                        clNew = new ValueSet();
                        break;
                    case ParamDesc.ThermostatControl:
                        clNew = new ThermostatControl();
                        break;

                    case ParamDesc.SwitchControl:
                        clNew = new SwitchControl();
                        break;

                    case ParamDesc.PictureBox:
                        clNew = new PictureBox();
                        break;
                    case ParamDesc.GeneralSettings:
                        // An existing GeneralSettings child is reused so that a page keeps a
                        // single one; a new one is added only when it is missing.
                        GeneralSettings clSettings = (GeneralSettings)Children[typeof(GeneralSettings)];
                        if (clSettings == null)
                        {
                            clSettings = new GeneralSettings();
                            this.AddChild(clSettings);
                        }
                        clSettings.LoadFromImage(ctxtChild);
                        break;

                    case ParamDesc.Thermostat:
                        clNew = new Thermostat();
                        break;

                    case ParamDesc.TimerGeneral:
                        clNew = new Timer();
                        break;

                    case ParamDesc.AlarmMessage:
                        clNew = new AlarmMessage();
                        break;

                    case ParamDesc.PresenceSimulationGeneral:
                        clNew = new PresenceSimulation();
                        break;

                    case ParamDesc.LogicGate:
                        clNew = new LogicGate();
                        break;

                    case ParamDesc.SceneConfiguration:
                        clNew = new SceneModule();
                        break;

                    case ParamDesc.Locking:
                        clNew = new LockModule();
                        break;

                    case ParamDesc.PasswordUser:
                        User clUser = new User();
                        clUser.LoadFromImage(ctxtChild);
                        // A user with ID 0 read from the image passes its caption and password to
                        // an existing ID-0 child instead of becoming a second one, while users
                        // with any other ID are added directly.
                        if (clUser.UserID.ToUInt16() == 0)
                        {
                            // search for first visitor user
                            User clVisitorUser = null;
                            foreach (Element clChild in Children)
                            {
                                if (clChild is User && ((User)clChild).UserID.ToUInt16() == 0)
                                {
                                    clVisitorUser = (User)clChild;
                                    break;
                                }
                            }
                            if (clVisitorUser != null)
                            {
                                // set caption and pw of existing visitor user
                                clVisitorUser.Caption = clUser.Caption;
                                clVisitorUser.UserPassword = clUser.UserPassword;
                            }
                            else
                            {
                                AddChild(clUser);
                            }
                        }
                        else
                        {
                            AddChild(clUser);
                        }
                        break;
                    default:
                        Trace.WriteLine(String.Format("W#Page.LoadFromImage: ignoring unexpected child {0}", ctxtChild.CurrentParamDesc));
                        break;
                }

                if (clNew != null)
                {
                    clNew.LoadFromImage(ctxtChild);

                    // The first NavigationButtons after the page fields go into the shortcut bar,
                    // at most three of them; the first element of another kind, or a fourth
                    // button, ends the run for good. For example, with the flag set and children
                    // button, button, ValueView, button, the first two go to the bar and the last
                    // one goes on the page.
                    if (boInShortcutBar && dwChildCount < 3 && clNew is NavigationButton)
                    {
                        // Add element to shortcut bar
                        clShortcutBar.AddChild(clNew);
                        ++dwChildCount;
                    }
                    else
                    {
                        boInShortcutBar = false;
                        this.AddChild(clNew);
                    }
                }
            }
        }

        #region Serialization

        protected Page(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
        }

        #endregion // Serialization
    }

}
