/*
 * Implements a thermostat element for the touch panel. It keeps the thermostat settings in fields,
 * and each property setter raises PropertyChanged only when the value really changes. The setters
 * that can hide bound communication objects (ThermostatOutputObjects, Lockable) first ask the user
 * through CheckOkToDeleteAssociations, all inside an undo transaction. IsPropertyVisible and
 * IsCommunicationObjectVisible work out what is shown from ViewMode, Lockable and
 * ThermostatOutputObjects. CreateImage writes the settings to the panel image in a fixed order,
 * and LoadFromImage reads them back in that same order, so the two methods must always be changed
 * together.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// The Lock communication object is created as an internal object in the constructor, while the
    /// Mode objects are external ones built in CreateExternalCommunicationObjects; their visibility
    /// is decided in IsCommunicationObjectVisible.
    /// </summary>
    [Serializable]
    [LocalizedText("ElementClass_ThermostatControl")]
    [UIImage(UIElementImageIndex.ThermostatControl)]
    public class ThermostatControl : VisualElement
    {
        #region Construction / Destruction

        /// <summary>
        /// Create an ThermostatControl instance.
        /// </summary>
        /// 
        public ThermostatControl()
        {
            // These starting values match the DefaultValue attributes on the properties, so a new
            // element begins in the state the property grid treats as default.
            m_enThermostatOutputObjects = ThermostatInputObjects.SingleObjects;
            m_enActiveThermostatModes = ActiveThermostatModes.StandByComfortProtection;
            m_enViewMode = ViewMode.Symbol;
            m_boLockable = false;
            m_boSendOnUnlock = false;

            // this is more general - allows new elements adding new ones
            m_aclInternalCommunicationObjects = new CommunicationObject[] {
									  new CommunicationObject(this, "Lock", true, 1, 2, "W"),
              };
        }

        /// <summary>
        /// Serialization constructor for ThermostatControl.
        /// </summary>
        /// 
        protected ThermostatControl(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext) :
            base(clInfo, clContext)
        {
        }


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets state of thermostat control object(s).
        /// </summary>
        /// <value>The <see cref="ThermostatInputObjects"/>.</value>
        [AffectsCommunicationObjectVisibility]
        [LocalizedText("ElementThermostatControl_ThermostatOutputObjects", "2|PropCategory_Function")]
        [DefaultValue(ThermostatInputObjects.SingleObjects)]
        [DisplayOrder(200)]
        public ThermostatInputObjects ThermostatOutputObjects
        {
            get { return m_enThermostatOutputObjects; }
            set
            {
                // Assigning the current value does nothing: no undo unit is opened, no association
                // check runs and no event is raised.
                if (value != m_enThermostatOutputObjects)
                {
                    // The undo unit groups the association check, the change and the visibility
                    // update into one step; on any exception it is ended with false and the
                    // exception is rethrown.
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                    {
                        // make sure ok to delete associations
                        CheckOkToDeleteAssociations("ThermostatOutputObjects", value);

                        // CheckOkToDeleteAssociations runs before the field is written, so if the
                        // user refuses, the OperationAbortedException it throws leaves the old
                        // value in place.
                        ThermostatInputObjects enOld = m_enThermostatOutputObjects;

                        m_enThermostatOutputObjects = value;

                        PropertyChanged("ThermostatOutputObjects", enOld, m_enThermostatOutputObjects);

                        // This must come after the field is written, because
                        // IsCommunicationObjectVisible reads ThermostatOutputObjects to decide
                        // which Mode objects to show.
                        CommunicationObjectVisibilityChanged();

                        EndUndoTransaction(clUndoUnit, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the active thermostat modes.
        /// </summary>
        /// <value>The <see cref="ActiveThermostatModes"/>.</value>
        [AffectsPropertyVisibility]
        [LocalizedText("ElementThermostatControl_ActiveThermostatModes", "2|PropCategory_Function")]
        [DefaultValue(ActiveThermostatModes.StandByComfortProtection)]
        [DisplayOrder(210)]
        public ActiveThermostatModes ActiveThermostatModes
        {
            get { return m_enActiveThermostatModes; }
            set
            {
                // Unlike the other enum setters, this one opens no undo transaction and triggers
                // no visibility update; it only raises PropertyChanged.
                if (value != m_enActiveThermostatModes)
                {
                    ActiveThermostatModes enOld = m_enActiveThermostatModes;

                    m_enActiveThermostatModes = value;

                    PropertyChanged("ActiveThermostatModes", enOld, m_enActiveThermostatModes);
                }
            }
        }

        /// <summary>
        /// Gets or sets the display mode of the thermostat control.
        /// </summary>
        /// <value>The <see cref="ViewMode"/> to use. Default is <see cref="ViewMode.Symbol"/>.</value>
        [AffectsPropertyVisibility]
        [LocalizedText("ElementThermostatControl_ViewMode", "2|PropCategory_Function")]
        [DefaultValue(ViewMode.Symbol)]
        [DisplayOrder(400)]
        public ViewMode ViewMode
        {
            get { return m_enViewMode; }
            set
            {
                if (value != m_enViewMode)
                {
                    // The same undo pattern as ThermostatOutputObjects, but with no association
                    // check, because ViewMode only changes which properties are visible.
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                    {
                        ViewMode enOld = m_enViewMode;

                        m_enViewMode = value;

                        PropertyChanged("ViewMode", enOld, m_enViewMode);

                        // IsPropertyVisible shows the SymbolButton properties only in Symbol mode
                        // and the MarkingButton properties only in Text mode, so the grid has to
                        // be refreshed after every switch.
                        PropertyVisibilityChanged();

                        EndUndoTransaction(clUndoUnit, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the symbol displayed when the thermostat control is put into the on state.
        /// </summary>
        /// <value>The symbol for the on state.</value>
        [LocalizedText(">ElementThermostatControl_SymbolButtonOn", "2|PropCategory_Function")]
        [DisplayOrder(410)]
        public SymbolRef SymbolButtonOn
        {
            get
            {
                // Reading the property replaces a null or empty reference with a fresh
                // SymbolRef(3) and stores it in the field, so the getter never returns null or
                // empty, and a read can change the element's state.
                if (m_clSymbolButtonOn == null || m_clSymbolButtonOn.IsEmpty)
                    m_clSymbolButtonOn = new SymbolRef(3);
                return m_clSymbolButtonOn;
            }
            set
            {
                // Assigning null or an empty reference is accepted and stored, but the next read
                // replaces it with the default.
                if (value != m_clSymbolButtonOn)
                {
                    SymbolRef clOld = m_clSymbolButtonOn;
                    m_clSymbolButtonOn = value;
                    PropertyChanged("SymbolButtonOn", clOld, m_clSymbolButtonOn);
                }
            }
        }

        /// <summary>
        /// Gets or sets the symbol displayed when the thermostat control is not on.
        /// </summary>
        /// <value>The symbol for the off state.</value>
        [LocalizedText(">ElementThermostatControl_SymbolButtonOff", "2|PropCategory_Function")]
        [DisplayOrder(411)]
        public SymbolRef SymbolButtonOff
        {
            get
            {
                // Works the same way as SymbolButtonOn, with SymbolRef(4) as the fallback.
                if (m_clSymbolButtonOff == null || m_clSymbolButtonOff.IsEmpty)
                    m_clSymbolButtonOff = new SymbolRef(4);
                return m_clSymbolButtonOff;
            }
            set
            {
                if (value != m_clSymbolButtonOff)
                {
                    SymbolRef clOld = m_clSymbolButtonOff;
                    m_clSymbolButtonOff = value;
                    PropertyChanged("SymbolButtonOff", clOld, m_clSymbolButtonOff);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for marking button "On" in "Text" display mode.
        /// </summary>
        /// <value>The "On" text marking.</value>
        [DisplayOrder(420)]
        [LocalizedText(">ElementThermostatControl_MarkingButtonOn", "2|PropCategory_Function")]
        public TextRef MarkingButtonOn
        {
            get
            {
                // The localized default is filled in only when ViewMode is Text; in Symbol mode a
                // null or empty field is returned unchanged. For example, a new element in Symbol
                // mode returns null here, and CreateImage writes that value.
                if (m_clMarkingButtonOn == null || m_clMarkingButtonOn.IsEmpty)
                    if (ViewMode == ViewMode.Text)
                        m_clMarkingButtonOn = GetLocalizedDefaultText("Default_MarkingButtonOn");

                return m_clMarkingButtonOn;
            }
            set
            {
                if (value != m_clMarkingButtonOn)
                {
                    TextRef clOld = m_clMarkingButtonOn;
                    m_clMarkingButtonOn = value;
                    PropertyChanged("MarkingButtonOn", clOld, m_clMarkingButtonOn);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for marking button "Off" in "Text" display mode.
        /// </summary>
        /// <value>The "Off" text marking.</value>
        [DisplayOrder(421)]
        [LocalizedText(">ElementThermostatControl_MarkingButtonOff", "2|PropCategory_Function")]
        public TextRef MarkingButtonOff
        {
            get
            {
                // Works the same way as MarkingButtonOn, using the "Default_MarkingButtonOff" text
                // key.
                if (m_clMarkingButtonOff == null || m_clMarkingButtonOff.IsEmpty)
                    if (ViewMode == ViewMode.Text)
                        m_clMarkingButtonOff = GetLocalizedDefaultText("Default_MarkingButtonOff");

                return m_clMarkingButtonOff;
            }
            set
            {
                if (value != m_clMarkingButtonOff)
                {
                    TextRef clOld = m_clMarkingButtonOff;
                    m_clMarkingButtonOff = value;
                    PropertyChanged("MarkingButtonOff", clOld, m_clMarkingButtonOff);
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag determining if the thermostat control should be able to be locked.
        /// </summary>
        /// <value><B>True</B> if the element should be lockable, <B>false</B> otherwise.</value>
        [DisplayOrder(500)]
        [LocalizedText("ElementThermostatControl_Lockable", "2|PropCategory_Function")]
        [AffectsPropertyVisibility]
        [AffectsCommunicationObjectVisibility]
        [DefaultValue(false)]
        public bool Lockable
        {
            get { return m_boLockable; }
            set
            {
                // Object.Equals on two booleans gives the same result as comparing them with !=;
                // an unchanged value does nothing.
                if (!Object.Equals(value, m_boLockable))
                {
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                    {
                        // make sure ok to delete associations
                        CheckOkToDeleteAssociations("Lockable", value);

                        // Reaching this line means the user has accepted losing any group
                        // addresses on the Lock object.
                        bool boOld = m_boLockable;

                        m_boLockable = value;

                        PropertyChanged("Lockable", boOld, m_boLockable);

                        // Both refreshes are needed: SendOnUnlock is shown only when Lockable is
                        // true, and the Lock communication object is visible only when Lockable is
                        // true.
                        PropertyVisibilityChanged();
                        CommunicationObjectVisibilityChanged();

                        EndUndoTransaction(clUndoUnit, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets flag determining if the thermostat control should send a status on unlock.
        /// </summary>
        /// <value><B>True</B> if the element should send on unlock, <B>false</B> otherwise.</value>
        [DefaultValue(false)]
        [LocalizedText(">ElementThermostatControl_SendOnUnlock", "2|PropCategory_Function")]
        [DisplayOrder(530)]
        public bool SendOnUnlock
        {
            get { return m_boSendOnUnlock; }
            set
            {
                // A plain setter with no undo unit, since SendOnUnlock affects neither visibility
                // nor any associations.
                if (!Object.Equals(value, m_boSendOnUnlock))
                {
                    bool boOld = m_boSendOnUnlock;

                    m_boSendOnUnlock = value;

                    PropertyChanged("SendOnUnlock", boOld, m_boSendOnUnlock);
                }
            }
        }

        #endregion

        #region Serialization Help

        /// <summary>
        /// Found through the ShouldSerialize naming convention of System.ComponentModel; it decides
        /// against the "Default_MarkingButtonOn" text key whether the value counts as changed from
        /// its default.
        /// </summary>
        private bool ShouldSerializeMarkingButtonOn()
        {
            return ImplementShouldSerializeText(m_clMarkingButtonOn,
                "Default_MarkingButtonOn");
        }

        private bool ShouldSerializeMarkingButtonOff()
        {
            return ImplementShouldSerializeText(m_clMarkingButtonOff,
                "Default_MarkingButtonOff");
        }

        /// <summary>
        /// Found through the Reset naming convention; it assigns through the property, so the
        /// change raises PropertyChanged like an edit made by the user.
        /// </summary>
        private void ResetMarkingButtonOn()
        {
            MarkingButtonOn = GetLocalizedDefaultText("Default_MarkingButtonOn");
        }

        private void ResetMarkingButtonOff()
        {
            MarkingButtonOff = GetLocalizedDefaultText("Default_MarkingButtonOff");
        }

        #endregion

        /// <summary>
        /// Holds the ThermostatInputObjects choice; it selects whether the single "Mode" object or
        /// the separate Mode* objects are visible.
        /// </summary>
        private ThermostatInputObjects m_enThermostatOutputObjects;
        private ActiveThermostatModes m_enActiveThermostatModes;
        /// <summary>
        /// The symbol fields may stay null until their getters run for the first time.
        /// </summary>
        private SymbolRef m_clSymbolButtonOn;
        private SymbolRef m_clSymbolButtonOff;
        /// <summary>
        /// In Symbol mode the marking fields can stay null, because their getters fill in a default
        /// only in Text mode.
        /// </summary>
        private TextRef m_clMarkingButtonOn;
        private TextRef m_clMarkingButtonOff;

        private ViewMode m_enViewMode;

        private bool m_boLockable;
        private bool m_boSendOnUnlock;

        #region Protected

        /// <summary>
        /// <see cref="VisualElement.IsPropertyVisible"/> in class VisualElement.
        /// </summary>
        /// <remarks>Determines the visibility of this element and all it's related properties.</remarks>
        protected override bool IsPropertyVisible(System.ComponentModel.PropertyDescriptor prop)
        {
            // The base class is asked first and can hide any property before the rules below
            // apply.
            if (!base.IsPropertyVisible(prop))
                return false;

            if (prop.Name == "SendOnUnlock")
                return Lockable;

            // The prefix test covers both SymbolButtonOn and SymbolButtonOff; the MarkingButton
            // test below works the same way.
            if (prop.Name.StartsWith("SymbolButton"))
                return (ViewMode == Ixlavik.TouchPanel2V20.BusinessLogic.ViewMode.Symbol);

            if (prop.Name.StartsWith("MarkingButton"))
                return (ViewMode == Ixlavik.TouchPanel2V20.BusinessLogic.ViewMode.Text);

            return true;
        }

        /// <summary>
        /// <see cref="VisualElement.IsCommunicationObjectVisible"/> in class VisualElement.
        /// </summary>
        protected override bool IsCommunicationObjectVisible(CommunicationObject co)
        {
            // Every name starting with "Mode" is handled here. For example, with Konnex only
            // "Mode" is visible and ModeComfort, ModeNight, ModeProtection and ModeTaupunkt are
            // hidden; with SingleObjects it is the other way round; any other value hides all
            // five.
            if (co.Name.StartsWith("Mode"))
            {
                if (co.Name == "Mode")
                    return ThermostatOutputObjects == ThermostatInputObjects.Konnex;
                else
                    return ThermostatOutputObjects == ThermostatInputObjects.SingleObjects;
            }
            else if (co.Name == "Lock")
                return Lockable;
            else
                return base.IsCommunicationObjectVisible(co);
        }

        /// <summary>
        /// <see cref="Element.CreateExternalCommunicationObjects"/> in class Element.
        /// </summary>
        protected override void CreateExternalCommunicationObjects()
        {
            // Five external objects are created; the first has different size arguments from the
            // other four, which share the same values.
            m_aclExternalCommunicationObjects = new CommunicationObject[] {
									  new CommunicationObject(this, "Mode", false, 20, 102, "T"),
									  new CommunicationObject(this, "ModeComfort", false, 1, 1, "T"),
									  new CommunicationObject(this, "ModeNight", false, 1, 1, "T"),
									  new CommunicationObject(this, "ModeProtection", false, 1, 1, "T"),
									  new CommunicationObject(this, "ModeTaupunkt", false, 1, 1, "T"),
              };
        }

        /// <summary>
        /// Collects the communication objects that have at least one group address and would be
        /// affected by the change. If there are any, it asks OkToDeleteAssociations, and on refusal
        /// it throws OperationAbortedException, which the calling setter turns into a rolled-back
        /// undo unit.
        /// </summary>
        private void CheckOkToDeleteAssociations(string strProperty, object value)
        {
            ArrayList clAffectedCommunicationObjects = new ArrayList();

            foreach (CommunicationObject curCO in this.CommunicationObjects)
                if (curCO.GroupAddresses.Length > 0)
                {
                    // For Lockable, the Lock object is listed whenever it has group addresses,
                    // whatever the new value.
                    if (strProperty == "Lockable")
                    {
                        if (curCO.Name == "Lock")
                            clAffectedCommunicationObjects.Add(curCO);
                    }
                    else if (strProperty == "ThermostatOutputObjects")
                    {
                        // Flags every bound Mode* object that the target value would hide:
                        // the combined "Mode" object unless Konnex, the single objects unless SingleObjects.
                        if (curCO.Name.StartsWith("Mode") &&
                            (curCO.Name == "Mode"
                                ? ((ThermostatInputObjects)value) != ThermostatInputObjects.Konnex
                                : ((ThermostatInputObjects)value) != ThermostatInputObjects.SingleObjects))
                            clAffectedCommunicationObjects.Add(curCO);
                    }
                }

            // When no bound object is affected, the user is not asked and the change goes ahead.
            if (clAffectedCommunicationObjects.Count > 0)
                if (!OkToDeleteAssociations(this, strProperty,
                    (CommunicationObject[])clAffectedCommunicationObjects.ToArray(typeof(CommunicationObject))))
                {
                    throw new OperationAbortedException();
                }
        }

        /// <summary>
        /// <see cref="Element.CreateImage"/> in class Element.
        /// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            // initialize indexes of rendered communication objects
            this.InvalidateCommunicationObjectIndexes();

            // The returned position is kept so that PatchElementSize can fill in the element's
            // size once all of its data has been written.
            ushort iStaticArea =
                ctxt.WriteElementHeader(0, ParamDesc.ThermostatControl);

            // The write order here is the read order in LoadFromImage; adding, removing or
            // reordering a field breaks loading unless both methods change together.
            ctxt.WriteElementData(this.Caption);
            ctxt.WriteElementData(this.Visible);
            // The enum values are written as single bytes, so they must fit in a byte for
            // LoadFromImage to cast them back correctly.
            ctxt.WriteElementData((byte)this.ThermostatOutputObjects);
            ctxt.WriteElementData((byte)this.ActiveThermostatModes);
            // These values are read through the getters, so the default symbols are filled in and
            // saved in the fields as a side effect of writing the image.
            ctxt.WriteElementData(this.SymbolButtonOn);
            ctxt.WriteElementData(this.SymbolButtonOff);
            ctxt.WriteElementData(this.MarkingButtonOn);
            ctxt.WriteElementData(this.MarkingButtonOff);
            ctxt.WriteElementData((byte)this.ViewMode);
            ctxt.WriteElementData(this.Lockable);
            // This is a placeholder word; LoadFromImage reads and discards a word at the same
            // position so that SendOnUnlock stays at its offset.
            ctxt.WriteElementData(UInt16.MaxValue);
            ctxt.WriteElementData(this.SendOnUnlock);
            ushort iMinCommObj, nCommObjs;
            // Only the visible communication objects are written; the first index and the count
            // this call returns are stored right after it.
            ctxt.CreateCommunicationObjects(
                this.VisibleCommunicationObjects, out iMinCommObj, out nCommObjs);
            ctxt.WriteElementData(iMinCommObj);
            ctxt.WriteElementData(nCommObjs);

            // Must be called last, once every field and communication object of this element has
            // been written.
            ctxt.PatchElementSize(iStaticArea);
        }


        /// <summary>
        /// <see cref="Element.LoadFromImage"/> in class Element.
        /// </summary>
        public override void LoadFromImage(LoadImageContext ctxt)
        {
            // Every value is assigned through its property, so PropertyChanged is raised, and the
            // ThermostatOutputObjects, ViewMode and Lockable setters open undo transactions and
            // may ask about deleting associations.
            this.Caption = ctxt.ReadElementDataTextRef();
            this.Visible = ctxt.ReadElementDataBool();
            // ThermostatOutputObjects and Lockable are set before the communication objects are
            // read, so VisibleCommunicationObjects gives the same set that CreateImage wrote.
            this.ThermostatOutputObjects = (ThermostatInputObjects)ctxt.ReadElementDataByte();
            this.ActiveThermostatModes = (ActiveThermostatModes)ctxt.ReadElementDataByte();
            this.SymbolButtonOn = ctxt.ReadElementDataSymbolRef();
            this.SymbolButtonOff = ctxt.ReadElementDataSymbolRef();
            this.MarkingButtonOn = ctxt.ReadElementDataTextRef();
            this.MarkingButtonOff = ctxt.ReadElementDataTextRef();
            this.ViewMode = (ViewMode)ctxt.ReadElementDataByte();
            this.Lockable = ctxt.ReadElementDataBool();
            ctxt.ReadElementDataWord(); // skip rest of deleted data associated with "Repeat function"
            this.SendOnUnlock = ctxt.ReadElementDataBool();
            // These two words are the index and count written by CreateImage; together they locate
            // this element's communication objects for ReadCommunicationObjects.
            ushort iMinCommObj = ctxt.ReadElementDataWord();
            ushort nCommObjs = ctxt.ReadElementDataWord();
            ctxt.ReadCommunicationObjects(
                this.VisibleCommunicationObjects, iMinCommObj, nCommObjs);
        }
        #endregion
    }
}
