using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.Design;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Implements a bool state element
    /// </summary>
    /// <remarks>
    /// The element can have different value icons for the states on and off.
    /// </remarks>
    [Serializable]
	[LocalizedText("ElementClass_BoolState")]
	[UIImage(UIElementImageIndex.BoolState)]
	public class BoolState
		: VisualElement
    {
        #region Internal members

        SymbolRef m_clOnSymbol;
        SymbolRef m_clOffSymbol;
        TextRef m_clOnCaption;
        TextRef m_clOffCaption;
        ViewMode m_enViewMode;
        bool m_boTouchUpdate;
        bool m_boEnableSetSymbolTextDefaultValues;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new BoolState instance
        /// </summary>
        public BoolState()
        {
            m_enViewMode = ViewMode.Symbol;
            m_boTouchUpdate = true;
            m_boEnableSetSymbolTextDefaultValues = true;
            // Runs with the flag enabled, so a new element starts with symbols 1 and 2.
            SetSymbolTextDefaultValues();
        }

        #endregion

        #region BoolState properties

        /// <summary>
        /// Gets or sets the view mode (symbol or text)
        /// </summary>
        [LocalizedText("ElementBoolState_ViewMode", "1|PropCategory_Appearance")]
        [DisplayOrder(200)]
        [AffectsPropertyVisibility]
        [DefaultValue(ViewMode.Symbol)]
        public ViewMode ViewMode
        {
            get { return m_enViewMode; }
            set
            {
                if (value != m_enViewMode)
                {
                    // All property changes made here, including the default symbol or text values
                    // set below, are grouped into one undo step.
                    ParentUndoUnit clParentUndoUnit = StartUndoTransaction(false, null);
                    try
                    {
                        ViewMode enViewModeOld = m_enViewMode;
                        m_enViewMode = value;
                        PropertyChanged("ViewMode", enViewModeOld, m_enViewMode);

                        // Changing the mode replaces the new mode's symbols or captions with
                        // defaults, discarding earlier user choices for that mode.
                        SetSymbolTextDefaultValues();

                        // Called after the defaults are set, so the grid shows the newly visible
                        // properties with their default values.
                        PropertyVisibilityChanged();

                        // End parent undo transaction with success
                        EndUndoTransaction(clParentUndoUnit, true);
                    }
                    catch (Exception)
                    {
                        // End parent undo transaction with error
                        EndUndoTransaction(clParentUndoUnit, false);
                        // The undo transaction is closed as failed before rethrowing, so the
                        // parent unit is not left open.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets reference to the symbol in the local symbol container that
        /// represents the on state
        /// </summary>
        [LocalizedText(">ElementBoolState_OnSymbol", "1|PropCategory_Appearance")]
        [DisplayOrder(210)]
        public SymbolRef OnSymbol
        {
            get { return m_clOnSymbol; }
            set
            {
                // Do not equalize objects (value == m_clOnSymbol), the object cache will
                // not get a new reference.
                if ((ResourceRef)value != (ResourceRef)m_clOnSymbol)
                {
                    SymbolRef clOldValue = m_clOnSymbol;
                    m_clOnSymbol = value;
                    PropertyChanged("OnSymbol", clOldValue, m_clOnSymbol);
                }
            }
        }

        /// <summary>
        /// Gets or sets reference to the symbol in the local symbol container that
        /// represents the off state
        /// </summary>
        [LocalizedText(">ElementBoolState_OffSymbol", "1|PropCategory_Appearance")]
        [DisplayOrder(220)]
        public SymbolRef OffSymbol
        {
            get { return m_clOffSymbol; }
            set
            {
                // Do not equalize objects (value == m_clOffSymbol), the object cache will
                // not get a new reference.
                if ((ResourceRef)value != (ResourceRef)m_clOffSymbol)
                {
                    SymbolRef clOldValue = m_clOffSymbol;
                    m_clOffSymbol = value;
                    PropertyChanged("OffSymbol", clOldValue, m_clOffSymbol);
                }
            }
        }

        /// <summary>
        /// Gets or sets the descriptional text for the on state
        /// </summary>
        /// <remarks>
        /// This property presents a localized string when the property is accessed in
        /// view mode text and no data was set.
        /// </remarks>
        [DisplayOrder(230)]
        [LocalizedText(">ElementBoolState_OnCaption", "1|PropCategory_Appearance")]
        public TextRef OnCaption
        {
            get
            {
                // The getter stores a default on first read in text mode, so a plain read can
                // change the field without a PropertyChanged call or undo entry.
                if ((ResourceRef)m_clOnCaption == (ResourceRef)null && ViewMode == ViewMode.Text)
                    m_clOnCaption = GetLocalizedDefaultText("Default_OnCaption");
                return m_clOnCaption;
            }
            set
            {
                // Do not equalize objects (value == m_clOnCaption), the object cache will
                // not get a new reference.
                if ((ResourceRef)value != (ResourceRef)m_clOnCaption)
                {
                    TextRef clOldValue = m_clOnCaption;
                    m_clOnCaption = value;
                    PropertyChanged("OnCaption", clOldValue, m_clOnCaption);
                }
            }
        }

        /// <summary>
        /// Gets or sets the descriptional text for the off state
        /// </summary>
        /// <remarks>
        /// This property presents a localized string when the property is accessed in
        /// view mode text and no data was set.
        /// </remarks>
        [LocalizedText(">ElementBoolState_OffCaption", "1|PropCategory_Appearance")]
        [DisplayOrder(240)]
        public TextRef OffCaption
        {
            get
            {
                if ((ResourceRef)m_clOffCaption == (ResourceRef)null && ViewMode == ViewMode.Text)
                    m_clOffCaption = GetLocalizedDefaultText("Default_OffCaption");
                return m_clOffCaption;
            }
            set
            {
                // Do not equalize objects (value == m_clOffCaption), the object cache will
                // not get a new reference.
                if ((ResourceRef)value != (ResourceRef)m_clOffCaption)
                {
                    TextRef clOldValue = m_clOffCaption;
                    m_clOffCaption = value;
                    PropertyChanged("OffCaption", clOldValue, m_clOffCaption);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the image shall be touch updated
        /// </summary>
        [DefaultValue(true)]
        [DisplayOrder(300)]
        [LocalizedText(">ElementBoolState_TouchUpdate", "1|PropCategory_Appearance")]
        public bool TouchUpdate
        {
            get { return m_boTouchUpdate; }
            set
            {
                if (value != m_boTouchUpdate)
                {
                    bool boOldValue = m_boTouchUpdate;
                    m_boTouchUpdate = value;
                    PropertyChanged("TouchUpdate", boOldValue, m_boTouchUpdate);
                }
            }
        }
        #endregion

        #region VisualElement implementation
        /// <summary>
        /// Create communication objects
        /// </summary>
        /// <remarks>
        /// These communication objects are optional in this element and they are not created
        /// by default. The device configuration will decide if they will really appear on
        /// the bus.
        /// </remarks>
        protected override void CreateExternalCommunicationObjects()
        {
            // The third argument, false, marks Status as not created by default, as the remarks
            // above say.
            m_aclExternalCommunicationObjects = new CommunicationObject[] 
            {
                // Optional
                new CommunicationObject(this, "Status", false, 1, 1, "WTU"),
            };
        }

        /// <summary>
        /// Checks if a property must be visible depending on other element properties
        /// </summary>
        protected override bool IsPropertyVisible(PropertyDescriptor prop)
        {
            if (!base.IsPropertyVisible(prop)) return false;
            // Symbol properties are shown only in symbol mode and caption properties only in text
            // mode; this matches the AffectsPropertyVisibility attribute on ViewMode.
            if ((prop.Name == "OnSymbol") || (prop.Name == "OffSymbol"))
                return ViewMode == ViewMode.Symbol;
            if ((prop.Name == "OnCaption") || (prop.Name == "OffCaption"))
                return ViewMode == ViewMode.Text;
            return true;
        }

        /// <summary>
        /// Create image of the element
        /// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            // Indexes are reset before CreateCommunicationObjects assigns new ones for this image.
            InvalidateCommunicationObjectIndexes();

            // The header is written with size 0; PatchElementSize fills in the real size at the
            // returned offset once all data is written, so nothing may be written after that
            // patch.
            ushort wSizeOffset = ctxt.WriteElementHeader((ushort)0, ParamDesc.BoolState);
            ctxt.WriteElementData(Caption);
            ctxt.WriteElementData(Visible);
            ctxt.WriteElementData((ushort)0xFFFF);  /* size, not used */
            ctxt.WriteElementData((ushort)0xFFFF);  /* point, not used */
            ctxt.WriteElementData((ushort)0xFFFF);  /* communication group, not used; main group in Bounds */
            ctxt.WriteElementData((ushort)0xFFFF);  /* filter, not used */
            // The field order here must match the read order in LoadFromImage exactly.
            ctxt.WriteElementData(OnSymbol);
            ctxt.WriteElementData(OffSymbol);
            // Reading OnCaption and OffCaption here can fill in a localized default in text mode,
            // so the image never gets a null caption in that mode.
            ctxt.WriteElementData(OnCaption);
            ctxt.WriteElementData(OffCaption);
            ctxt.WriteElementData((byte)ViewMode);
            ctxt.WriteElementData(TouchUpdate);
            ushort wCurrentCommObjIndex;
            ushort wCurrentStatus;
            // Only visible communication objects are written; the optional Status object appears
            // only if the device configuration makes it visible.
            ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wCurrentCommObjIndex,
                out wCurrentStatus);
            ctxt.WriteElementData(wCurrentCommObjIndex);
            ctxt.WriteElementData(wCurrentStatus);
            ctxt.PatchElementSize(wSizeOffset);
        }

        /// <summary>
        /// Load image of the element
        /// </summary>
        public override void LoadFromImage(LoadImageContext ctxt)
        {
            //Load caption from image shall not change symbol or text defaults
            m_boEnableSetSymbolTextDefaultValues = false;

            Caption = ctxt.ReadElementDataTextRef();
            Visible = ctxt.ReadElementDataBool();
            // Size and point are read and discarded; they stand for the 0xFFFF words written in
            // CreateImage and keep the read position aligned with the written layout.
            ctxt.ReadElementDataSize();
            ctxt.ReadElementDataPoint();
            OnSymbol = ctxt.ReadElementDataSymbolRef();
            OffSymbol = ctxt.ReadElementDataSymbolRef();
            OnCaption = ctxt.ReadElementDataTextRef();
            OffCaption = ctxt.ReadElementDataTextRef();
            // ViewMode is read after the symbols and captions, so with defaults disabled its
            // setter keeps the loaded references instead of replacing them.
            ViewMode = (ViewMode)ctxt.ReadElementDataByte();
            TouchUpdate = ctxt.ReadElementDataBool();
            ushort wCurrentCommObjIndex = ctxt.ReadElementDataWord();
            ushort wCurrentStatus = ctxt.ReadElementDataWord();
            ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, wCurrentCommObjIndex,
                wCurrentStatus);
            // Re-enabled only on normal return; if any read throws, the flag stays false and later
            // ViewMode changes will not reset symbol or text defaults.
            m_boEnableSetSymbolTextDefaultValues = true;
        }

        #endregion
		
        #region Public Type Serialization Control

        private bool ShouldSerializeOnSymbol()
        {
            // A null symbol, or any index other than 1, counts as non-default and is serialized;
            // ResetOnSymbol restores 1.
            return (((ResourceRef)m_clOnSymbol == (ResourceRef)null) || (m_clOnSymbol.ToUInt16() != 1));
        }
        
        private bool ShouldSerializeOffSymbol()
        {
            // Same rule as OnSymbol, with 2 as the default index for the off state.
            return (((ResourceRef)m_clOffSymbol == (ResourceRef)null) || (m_clOffSymbol.ToUInt16() != 2));
        }
        
        private bool ShouldSerializeOnCaption()
        {
			// The reset and serialize default is "Default_MarkingOn", while the getter falls back
			// to "Default_OnCaption"; the two keys differ.
			return ImplementShouldSerializeText(m_clOnCaption, "Default_MarkingOn");
		}
        
        private bool ShouldSerializeOffCaption()
        {
			// Default key "Default_MarkingOff", unlike "Default_OffCaption" used by the getter.
			return ImplementShouldSerializeText(m_clOffCaption, "Default_MarkingOff");
		}
        
        private void ResetOnSymbol()
        {
            OnSymbol = new SymbolRef(1);
        }
        
        private void ResetOffSymbol()
        {
            OffSymbol = new SymbolRef(2);
        }
        
        private void ResetOnCaption()
        {
			this.OnCaption = this.GetLocalizedDefaultText( "Default_MarkingOn" );
		}
        
        private void ResetOffCaption()
        {
			this.OffCaption = this.GetLocalizedDefaultText( "Default_MarkingOff" );
		}
        #endregion

        #region Private methods

        /// <summary>
        /// Sets symbol, text default values for text and symbol properties unless this
        /// is disabled (e.g. while loading from an image).
        /// </summary>
        private void SetSymbolTextDefaultValues()
        {
            // Cleared only by LoadFromImage, so loaded values are not overwritten.
            if (m_boEnableSetSymbolTextDefaultValues == false) return;

            // Only the pair for the current mode is reset; the other pair keeps its value, so
            // switching back does not restore earlier choices unless this method runs again for
            // that mode.
            if (ViewMode == ViewMode.Symbol)
            {
                OnSymbol = new SymbolRef(1);
                OffSymbol = new SymbolRef(2);
            }
            else
            {
                OnCaption = GetLocalizedDefaultText("Default_MarkingOn");
                OffCaption = GetLocalizedDefaultText("Default_MarkingOff");
            }
            
        }

        #endregion
        #region Serialization Support

        /// <summary>
        /// The base class restores the state; no fields of this class are read here.
        /// </summary>
        protected BoolState(SerializationInfo clInfo, StreamingContext clContext)
        : base(clInfo, clContext)
        {
        }

        #endregion
    }
}
