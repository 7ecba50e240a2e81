#region Using Directives


#endregion Using Directives

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region Namespace Aliases
	using Ixlavik.TouchPanel2V20.BusinessLogic;
	#endregion

	#region Class 'SwitchControl'
	/// <summary>
	/// The class represents a switch control area.
	/// </summary>
	[System.Serializable()]
	[UIImage( UIElementImageIndex.SwitchControl )]
	[LocalizedText( "ElementClass_SwitchControl" )]
	public class SwitchControl : VisualElement
	{
		#region Public Constructors ------------------------------------------

		/// <summary>
		/// Constructor
		/// </summary>
		public SwitchControl()
		{
			// Every view mode starts as Symbol, matching the DefaultValue attributes on the
			// properties, so a new element shows symbols and none of the text defaults are created
			// yet.
			m_enViewModeButtons = ViewMode.Symbol;
			m_enViewModeStatusOn = ViewMode.Symbol;
			m_enViewModeStatusOff = ViewMode.Symbol;
			m_enViewModeStatusAuto = ViewMode.Symbol;
			// Lockable starts false, so the Lock object stays hidden and SendOnUnlock is not shown
			// in the grid until the user turns locking on.
			m_boLockable = false;
			m_boSendOnUnlock = false;

			// The Lock object is created here for every instance, but IsCommunicationObjectVisible
			// hides it while Lockable is false, so it reaches the image only when locking is on.
			m_aclInternalCommunicationObjects = new CommunicationObject[]
			    {
				    new CommunicationObject( this, "Lock", true, 1, 2, "W" ),
			    };

		}
		#endregion Public Constructors ---------------------------------------

		#region Public Properties --------------------------------------------

		/// <summary>
		/// View mode of the text or symbol when the state of the device is ON.
		/// </summary>
		/// <example>
		///		<para>
		///		1. Text
		///		</para>
		///		<para>
		///		2. Symbol
		///		</para>
		/// </example>
		[LocalizedText( "ElementSwitchControl_ViewModeStatusOn", "2|PropCategory_Function" )]
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue( ViewMode.Symbol )]
		[DisplayOrder( 400 )]
		public ViewMode ViewModeStatusOn
		{
			get
			{
				return m_enViewModeStatusOn;
			}
			set
			{
				// Setting the same mode again returns early, so no empty undo transaction is
				// opened and no visibility refresh runs.
				if ( value != this.m_enViewModeStatusOn )
				{
					// The change, its notification and the visibility refresh share one undo
					// transaction, so a single undo step restores the mode.
					ParentUndoUnit parentUndoUnit = this.StartUndoTransaction( false, null );
					try
					{
						ViewMode enOld = this.m_enViewModeStatusOn;
						this.m_enViewModeStatusOn = value;
						// PropertyChanged gets the old and new values here, before the property
						// grid is asked to re-evaluate visibility.
						this.PropertyChanged( "ViewModeStatusOn", enOld, this.m_enViewModeStatusOn );
						// The symbol/marking pair for this state switches visibility with the
						// mode, so the grid has to query IsPropertyVisible again.
						this.PropertyVisibilityChanged( );
						this.EndUndoTransaction( parentUndoUnit, true );
					}
					catch ( System.Exception )
					{
						// On any failure the transaction is closed as not committed and the
						// exception is rethrown, so the caller still sees the error.
						this.EndUndoTransaction( parentUndoUnit, false );
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Reference to the symbol that shall be displayed when the state of the device is ON.
		/// </summary>
		[DisplayOrder( 410 )]
		[LocalizedText( ">ElementSwitchControl_SymbolStatusOn", "2|PropCategory_Function" )]
		public SymbolRef SymbolStatusOn
		{
			get
			{
				// A null or empty reference is replaced with a fixed built-in symbol and stored.
				// The getter never returns null, so CreateImage always writes a valid symbol.
				if ( ( this.m_clSymbolStatusOn == null ) || ( this.m_clSymbolStatusOn.IsEmpty ) )
				{
					this.m_clSymbolStatusOn = new SymbolRef( 0x01 );
				}
				return this.m_clSymbolStatusOn;
			}
			set
			{
				if ( value != this.m_clSymbolStatusOn )
				{
					SymbolRef oldValue = this.m_clSymbolStatusOn;
					this.m_clSymbolStatusOn = value;
					this.PropertyChanged( "SymbolStatusOn", oldValue, this.m_clSymbolStatusOn );
				}
			}
		}

		/// <summary>
		/// Reference a text to be displayed when the state of the device is ON.
		/// </summary>
		[LocalizedText( ">ElementSwitchControl_MarkingStatusOn", "2|PropCategory_Function" )]
		[DisplayOrder( 420 )]
		public TextRef MarkingStatusOn
		{
			get
			{
				// A text default is filled in only while this state is in Text mode. In Symbol
				// mode the getter can return null or an empty reference and stores nothing.
				if ( ( this.m_clMarkingStatusOn == null ) || ( this.m_clMarkingStatusOn.IsEmpty ) )
				{
					if ( this.ViewModeStatusOn == ViewMode.Text )
					{
						// The default text is stored on first read, so later reads return the same
						// reference and do not fetch it again.
						this.m_clMarkingStatusOn = this.GetLocalizedDefaultText( "Default_MarkingStatusOn" );
					}
				}
				return this.m_clMarkingStatusOn;
			}
			set
			{
				if ( value != this.m_clMarkingStatusOn )
				{
					TextRef oldValue = this.m_clMarkingStatusOn;
					this.m_clMarkingStatusOn = value;
					this.PropertyChanged( "MarkingStatusOn", oldValue, this.m_clMarkingStatusOn );
				}
			}
		}

		/// <summary>
		/// View mode of the text or symbol when the state of the device is OFF.
		/// </summary>
		/// <example>
		///		<para>
		///		1. Text
		///		</para>
		///		<para>
		///		2. Symbol
		///		</para>
		/// </example>
		[LocalizedText( "ElementSwitchControl_ViewModeStatusOff", "2|PropCategory_Function" )]
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue( ViewMode.Symbol )]
		[DisplayOrder( 500 )]
		public ViewMode ViewModeStatusOff
		{
			get
			{
				return m_enViewModeStatusOff;
			}
			set
			{
				if ( value != this.m_enViewModeStatusOff )
				{
					ParentUndoUnit parentUndoUnit = this.StartUndoTransaction( false, null );
					try
					{
						ViewMode enOld = this.m_enViewModeStatusOff;
						this.m_enViewModeStatusOff = value;
						this.PropertyChanged( "ViewModeStatusOff", enOld, this.m_enViewModeStatusOff );
						this.PropertyVisibilityChanged( );
						this.EndUndoTransaction( parentUndoUnit, true );
					}
					catch ( System.Exception )
					{
						this.EndUndoTransaction( parentUndoUnit, false );
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Reference to the symbol that shall be displayed when the state of the device is OFF.
		/// </summary>
		[DisplayOrder( 510 )]
		[LocalizedText( ">ElementSwitchControl_SymbolStatusOff", "2|PropCategory_Function" )]
		public SymbolRef SymbolStatusOff
		{
			get
			{
				// The OFF state falls back to its own built-in symbol when the reference is null
				// or empty, in the same way as the ON state.
				if ( ( this.m_clSymbolStatusOff == null ) || ( this.m_clSymbolStatusOff.IsEmpty ) )
				{
					this.m_clSymbolStatusOff = new SymbolRef( 0x02 );
				}
				return this.m_clSymbolStatusOff;
			}
			set
			{
				if ( value != this.m_clSymbolStatusOff )
				{
					SymbolRef oldValue = this.m_clSymbolStatusOff;
					this.m_clSymbolStatusOff = value;
					this.PropertyChanged( "SymbolStatusOff", oldValue, this.m_clSymbolStatusOff );
				}
			}
		}

		/// <summary>
		/// Reference a text to be displayed when the state of the device is OFF.
		/// </summary>
		[DisplayOrder( 520 )]
		[LocalizedText( ">ElementSwitchControl_MarkingStatusOff", "2|PropCategory_Function" )]
		public TextRef MarkingStatusOff
		{
			get
			{
				if ( ( this.m_clMarkingStatusOff == null ) || ( this.m_clMarkingStatusOff.IsEmpty ) )
				{
					if ( this.ViewModeStatusOff == ViewMode.Text )
					{
						this.m_clMarkingStatusOff = this.GetLocalizedDefaultText( "Default_MarkingStatusOff" );
					}
				}
				return this.m_clMarkingStatusOff;
			}
			set
			{
				if ( value != this.m_clMarkingStatusOff )
				{
					TextRef oldValue = this.m_clMarkingStatusOff;
					this.m_clMarkingStatusOff = value;
					this.PropertyChanged( "MarkingStatusOff", oldValue, this.m_clMarkingStatusOff );
				}
			}
		}

		/// <summary>
		/// View mode of the text or symbol when the state of the device is AUTO.
		/// </summary>
		/// <example>
		///		<para>
		///		1. Text
		///		</para>
		///		<para>
		///		2. Symbol
		///		</para>
		/// </example>
		[LocalizedText( "ElementSwitchControl_ViewModeStatusAuto", "2|PropCategory_Function" )]
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue( ViewMode.Symbol )]
		[DisplayOrder( 600 )]
		public ViewMode ViewModeStatusAuto
		{
			get
			{
				return m_enViewModeStatusAuto;
			}
			set
			{
				if ( value != this.m_enViewModeStatusAuto )
				{
					ParentUndoUnit parentUndoUnit = this.StartUndoTransaction( false, null );
					try
					{
						ViewMode enOld = this.m_enViewModeStatusAuto;
						this.m_enViewModeStatusAuto = value;
						this.PropertyChanged( "ViewModeStatusAuto", enOld, this.m_enViewModeStatusAuto );
						this.PropertyVisibilityChanged( );
						this.EndUndoTransaction( parentUndoUnit, true );
					}
					catch ( System.Exception )
					{
						this.EndUndoTransaction( parentUndoUnit, false );
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Reference to the symbol that shall be displayed when the state of the device is AUTO.
		/// </summary>
		[LocalizedText( ">ElementSwitchControl_SymbolStatusAuto", "2|PropCategory_Function" )]
		[DisplayOrder( 610 )]
		public SymbolRef SymbolStatusAuto
		{
			get
			{
				// The AUTO state falls back to its own built-in symbol when the reference is null
				// or empty.
				if ( ( this.m_clSymbolStatusAuto == null ) || ( this.m_clSymbolStatusAuto.IsEmpty ) )
				{
					this.m_clSymbolStatusAuto = new SymbolRef( 0x13 );
				}
				return this.m_clSymbolStatusAuto;
			}
			set
			{
				if ( value != this.m_clSymbolStatusAuto )
				{
					SymbolRef oldValue = this.m_clSymbolStatusAuto;
					this.m_clSymbolStatusAuto = value;
					this.PropertyChanged( "SymbolStatusAuto", oldValue, this.m_clSymbolStatusAuto );
				}
			}
		}

		/// <summary>
		/// Reference a text to be displayed when the state of the device is AUTO.
		/// </summary>
		[DisplayOrder( 620 )]
		[LocalizedText( ">ElementSwitchControl_MarkingStatusAuto", "2|PropCategory_Function" )]
		public TextRef MarkingStatusAuto
		{
			get
			{
				if ( ( this.m_clMarkingStatusAuto == null ) || ( this.m_clMarkingStatusAuto.IsEmpty ) )
				{
					if ( this.ViewModeStatusAuto == ViewMode.Text )
					{
						this.m_clMarkingStatusAuto = this.GetLocalizedDefaultText( "Default_MarkingStatusAuto" );
					}
				}
				return this.m_clMarkingStatusAuto;
			}
			set
			{
				if ( value != this.m_clMarkingStatusAuto )
				{
					TextRef oldValue = this.m_clMarkingStatusAuto;
					this.m_clMarkingStatusAuto = value;
					this.PropertyChanged( "MarkingStatusAuto", oldValue, this.m_clMarkingStatusAuto );
				}
			}
		}

		/// <summary>
		/// View mode to display the text or symbol either for the button.
		/// </summary>
		/// <example>
		///		<para>
		///		1. Text
		///		</para>
		///		<para>
		///		2. Symbol
		///		</para>
		/// </example>
		[LocalizedText( "ElementSwitchControl_ViewModeButtons", "2|PropCategory_Function" )]
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue( ViewMode.Symbol )]
		[DisplayOrder( 700 )]
		public ViewMode ViewModeButtons
		{
			get
			{
				return m_enViewModeButtons;
			}
			set
			{
				if ( value != this.m_enViewModeButtons )
				{
					ParentUndoUnit parentUndoUnit = this.StartUndoTransaction( false, null );
					try
					{
						ViewMode enOld = this.m_enViewModeButtons;
						this.m_enViewModeButtons = value;
						this.PropertyChanged( "ViewModeButtons", enOld, this.m_enViewModeButtons );
						this.PropertyVisibilityChanged( );
						this.EndUndoTransaction( parentUndoUnit, true );
					}
					catch ( System.Exception )
					{
						this.EndUndoTransaction( parentUndoUnit, false );
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Reference to the symbol value of the ON state.
		/// </summary>
		[DisplayOrder( 710 )]
		[LocalizedText( ">ElementSwitchControl_SymbolButtonOn", "2|PropCategory_Function" )]
		public SymbolRef SymbolButtonOn
		{
			get
			{
				// The ON button symbol falls back to a built-in symbol. This happens whatever
				// ViewModeButtons is set to, so both button symbols always have a value for the
				// image.
				if ( ( this.m_clSymbolButtonOn == null ) || ( this.m_clSymbolButtonOn.IsEmpty ) )
				{
					this.m_clSymbolButtonOn = new SymbolRef( 0x03 );
				}
				return this.m_clSymbolButtonOn;
			}
			set
			{
				if ( value != this.m_clSymbolButtonOn )
				{
					SymbolRef oldValue = this.m_clSymbolButtonOn;
					this.m_clSymbolButtonOn = value;
					this.PropertyChanged( "SymbolButtonOn", oldValue, this.m_clSymbolButtonOn );
				}
			}
		}

		/// <summary>
		/// Reference to the symbol value of the OFF state.
		/// </summary>
		[LocalizedText( ">ElementSwitchControl_SymbolButtonOff", "2|PropCategory_Function" )]
		[DisplayOrder( 711 )]
		public SymbolRef SymbolButtonOff
		{
			get
			{
				if ( ( this.m_clSymbolButtonOff == null ) || ( this.m_clSymbolButtonOff.IsEmpty ) )
				{
					this.m_clSymbolButtonOff = new SymbolRef( 0x04 );
				}
				return this.m_clSymbolButtonOff;
			}
			set
			{
				if ( value != this.m_clSymbolButtonOff )
				{
					SymbolRef oldValue = this.m_clSymbolButtonOff;
					this.m_clSymbolButtonOff = value;
					this.PropertyChanged( "SymbolButtonOff", oldValue, this.m_clSymbolButtonOff );
				}
			}
		}

		/// <summary>
		/// Reference a text to use as symbol to display the state of the first activation.
		/// </summary>
		[DisplayOrder( 720 )]
		[LocalizedText( ">ElementSwitchControl_MarkingButtonOn", "2|PropCategory_Function" )]
		public TextRef MarkingButtonOn
		{
			get
			{
				// Both button texts depend on the single ViewModeButtons setting. There are no
				// separate modes for the ON and OFF buttons.
				if ( ( this.m_clMarkingButtonOn == null ) || ( this.m_clMarkingButtonOn.IsEmpty ) )
				{
					if ( this.ViewModeButtons == ViewMode.Text )
					{
						this.m_clMarkingButtonOn = this.GetLocalizedDefaultText( "Default_MarkingButtonOn" );
					}
				}
				return this.m_clMarkingButtonOn;
			}
			set
			{
				if ( value != this.m_clMarkingButtonOn )
				{
					TextRef oldValue = this.m_clMarkingButtonOn;
					this.m_clMarkingButtonOn = value;
					this.PropertyChanged( "MarkingButtonOn", oldValue, this.m_clMarkingButtonOn );
				}
			}
		}

		/// <summary>
		/// Reference a text to use as symbol to display the state of the second activation.
		/// </summary>
		[LocalizedText( ">ElementSwitchControl_MarkingButtonOff", "2|PropCategory_Function" )]
		[DisplayOrder( 721 )]
		public TextRef MarkingButtonOff
		{
			get
			{
				if ( ( this.m_clMarkingButtonOff == null ) || ( this.m_clMarkingButtonOff.IsEmpty ) )
				{
					if ( this.ViewModeButtons == ViewMode.Text )
					{
						this.m_clMarkingButtonOff = this.GetLocalizedDefaultText( "Default_MarkingButtonOff" );
					}
				}
				return this.m_clMarkingButtonOff;
			}
			set
			{
				if ( value != this.m_clMarkingButtonOff )
				{
					TextRef oldValue = this.m_clMarkingButtonOff;
					this.m_clMarkingButtonOff = value;
					this.PropertyChanged( "MarkingButtonOff", oldValue, this.m_clMarkingButtonOff );
				}
			}
		}

		/// <summary>
		/// Lockable
		/// </summary>
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue( false )]
		[AffectsCommunicationObjectVisibility]
		[DisplayOrder( 900 )]
		[LocalizedText( "ElementSwitchControl_Lockable", "2|PropCategory_Function" )]
		public bool Lockable
		{
			get { return m_boLockable; }
			set
			{
				// Object.Equals on the boxed bools compares their values, so assigning the current
				// value again does nothing.
				if ( !System.Object.Equals( value, this.m_boLockable ) )
				{
					ParentUndoUnit parentUndoUnit = this.StartUndoTransaction( false, null );
					try
					{
						// This runs before the field changes. If the user refuses to drop the
						// group address links on Lock, it throws OperationAbortedException, the
						// catch below ends the undo transaction as not committed, and Lockable
						// keeps its old value.
						this.CheckOkToDeleteAssociations( "Lockable", value );
						bool boOld = this.m_boLockable;
						this.m_boLockable = value;
						this.PropertyChanged( "Lockable", boOld, this.m_boLockable );
						// Both refreshes are needed, because Lockable controls whether
						// SendOnUnlock appears in the grid and whether the Lock object is visible.
						this.PropertyVisibilityChanged( );
						this.CommunicationObjectVisibilityChanged( );
						this.EndUndoTransaction( parentUndoUnit, true );
					}
					catch ( System.Exception )
					{
						this.EndUndoTransaction( parentUndoUnit, false );
						throw;
					}
				}
			}
		}


		/// <summary>
		/// SendOnUnlock
		/// </summary>
		[DisplayOrder( 930 )]
		[LocalizedText( ">ElementSwitchControl_SendOnUnlock", "2|PropCategory_Function" )]
		[System.ComponentModel.DefaultValue( false )]
		public bool SendOnUnlock
		{
			get { return m_boSendOnUnlock; }
			set
			{
				// SendOnUnlock has no undo transaction of its own. It only raises PropertyChanged.
				if ( !System.Object.Equals( value, this.m_boSendOnUnlock ) )
				{
					bool boOld = this.m_boSendOnUnlock;
					this.m_boSendOnUnlock = value;
					this.PropertyChanged( "SendOnUnlock", boOld, this.m_boSendOnUnlock );
				}
			}
		}
		#endregion Public Properties -----------------------------------------

		#region Private Serialize Methods ------------------------------------

		/// <summary>
		/// ShouldSerializeMarkingButtonOn
		/// </summary>
		private bool ShouldSerializeMarkingButtonOn( )
		{
			// This decides whether the designer persists the value and marks it bold, by comparing
			// the stored text against the named default resource.
			return ( this.ImplementShouldSerializeText( this.m_clMarkingButtonOn, "Default_MarkingButtonOn" ) );
		}

		/// <summary>
		/// ShouldSerializeMarkingButtonOff
		/// </summary>
		private bool ShouldSerializeMarkingButtonOff( )
		{
			return ( this.ImplementShouldSerializeText( this.m_clMarkingButtonOff, "Default_MarkingButtonOff" ) );
		}

		/// <summary>
		/// ResetMarkingButtonOn
		/// </summary>
		private void ResetMarkingButtonOn( )
		{
			// Reset goes through the public setter, so the change notification is raised.
			this.MarkingButtonOn = this.GetLocalizedDefaultText( "Default_MarkingButtonOn" );
		}

		/// <summary>
		/// ResetMarkingButtonOff
		/// </summary>
		private void ResetMarkingButtonOff( )
		{
			this.MarkingButtonOff = this.GetLocalizedDefaultText( "Default_MarkingButtonOff" );
		}

		/// <summary>
		/// ShouldSerializeMarkingStatusOn
		/// </summary>
		private bool ShouldSerializeMarkingStatusOn( )
		{
			return ( this.ImplementShouldSerializeText( this.m_clMarkingStatusOn, "Default_StatusButtonOn" ) );
		}

		/// <summary>
		/// ShouldSerializeMarkingStatusOff
		/// </summary>
		private bool ShouldSerializeMarkingStatusOff( )
		{
			return ( this.ImplementShouldSerializeText( this.m_clMarkingStatusOff, "Default_StatusButtonOff" ) );
		}

		/// <summary>
		/// ShouldSerializeMarkingStatusAuto
		/// </summary>
		private bool ShouldSerializeMarkingStatusAuto( )
		{
			return ( this.ImplementShouldSerializeText( this.m_clMarkingStatusAuto, "Default_StatusButtonAuto" ) );
		}

		/// <summary>
		/// ResetMarkingStatusOn
		/// </summary>
		private void ResetMarkingStatusOn( )
		{
			this.MarkingStatusOn = this.GetLocalizedDefaultText( "Default_StatusButtonOn" );
		}

		/// <summary>
		/// ResetMarkingStatusOff
		/// </summary>
		private void ResetMarkingStatusOff( )
		{
			this.MarkingStatusOff = this.GetLocalizedDefaultText( "Default_StatusButtonOff" );
		}

		/// <summary>
		/// ResetMarkingStatusAuto
		/// </summary>
		private void ResetMarkingStatusAuto( )
		{
			this.MarkingStatusAuto = this.GetLocalizedDefaultText( "Default_StatusButtonAuto" );
		}


		#endregion Private Serialize Methods ---------------------------------

		#region IsVisible ----------------------------------------------------

		/// <summary>
		/// Query the properties visibility status.
		/// </summary>
		/// <param name="prop">The property.</param>
		/// <returns>true, if visible.</returns>
		protected override bool IsPropertyVisible( System.ComponentModel.PropertyDescriptor prop )
		{
			// A property the base class hides stays hidden whatever the view modes here are set
			// to.
			if ( !base.IsPropertyVisible( prop ) )
			{
				return ( false );
			}

			switch ( prop.Name )
			{
				case "SendOnUnlock":
					// SendOnUnlock only makes sense while the element is lockable.
					return ( this.Lockable );

				default:
					// The prefix match covers both SymbolButtonOn and SymbolButtonOff. A new
					// property whose name starts with SymbolButton or MarkingButton would also
					// follow ViewModeButtons.
					if ( prop.Name.StartsWith( "SymbolButton" ) )
					{
						return ( this.ViewModeButtons == ViewMode.Symbol );
					}

					if ( prop.Name.StartsWith( "MarkingButton" ) )
					{
						return ( this.ViewModeButtons == ViewMode.Text );
					}

					// For the status pairs, exactly one of Symbol and Marking is visible per
					// state, chosen by that state's own view mode.
					if ( prop.Name == "SymbolStatusOn" )
					{
						return ( this.ViewModeStatusOn == ViewMode.Symbol );
					}

					if ( prop.Name == "MarkingStatusOn" )
					{
						return ( this.ViewModeStatusOn == ViewMode.Text );
					}

					if ( prop.Name == "SymbolStatusOff" )
					{
						return ( this.ViewModeStatusOff == ViewMode.Symbol );
					}

					if ( prop.Name == "MarkingStatusOff" )
					{
						return ( this.ViewModeStatusOff == ViewMode.Text );
					}

					if ( prop.Name == "SymbolStatusAuto" )
					{
						return ( this.ViewModeStatusAuto == ViewMode.Symbol );
					}

					if ( prop.Name == "MarkingStatusAuto" )
					{
						return ( this.ViewModeStatusAuto == ViewMode.Text );
					}

					break;
			}

			// Any property not matched above stays visible.
			return ( true );
		}


		/// <summary>
		/// Query the com objects visibility status.
		/// </summary>
		/// <param name="co">The com object.</param>
		/// <returns>true, if visible.</returns>
		protected override bool IsCommunicationObjectVisible( CommunicationObject co )
		{
			// Lock is counted as visible only while Lockable is true. CreateImage and
			// LoadFromImage pass only visible objects, so the object index range changes with this
			// flag.
			if ( co.Name == "Lock" )
			{
				return ( this.Lockable );
			}
			return ( base.IsCommunicationObjectVisible( co ) );
		}

		#endregion IsVisible -------------------------------------------------

		#region Auto-Create Communication Objects ----------------------------

		/// <summary>
		/// Creates the external communication objects.
		/// </summary>
		protected override void CreateExternalCommunicationObjects( )
		{
			// The external Control object is always present, unlike Lock, which this class hides
			// while Lockable is false.
			m_aclExternalCommunicationObjects = new CommunicationObject[]
			    {
				    new CommunicationObject( this, "Control", false, 2, 1, "T" ),
			    };
		}
		#endregion Auto-Create Communication Objects -------------------------

		#region Check OK To Delete Associations ------------------------------

		/// <summary>
		/// Checks from the passed infromation if associations could become deleted.
		/// </summary>
		/// <param name="strProperty">The property to check.</param>
		/// <param name="value">The new value.</param>
		private void CheckOkToDeleteAssociations( string strProperty, object value )
		{
			System.Collections.ArrayList ALDeletedAssociationCos = new System.Collections.ArrayList( );
			foreach ( CommunicationObject co in this.CommunicationObjects )
			{
				// Only objects that already have group addresses are listed, because only those
				// links would be lost.
				if ( co.GroupAddresses.Length > 0 )
				{
					switch ( strProperty )
					{
						case "Lockable":
							if ( co.Name == "Lock" )
							{
								ALDeletedAssociationCos.Add( co );
							}
							break;
					}
				}
			}
			// The user is asked only when something would actually be unlinked. With no linked
			// Lock object the property change goes ahead silently.
			if ( ( ALDeletedAssociationCos.Count > 0 ) && ( !this.OkToDeleteAssociations( this, strProperty, (CommunicationObject[])ALDeletedAssociationCos.ToArray( typeof( CommunicationObject ) ) ) ) )
			{
				throw new OperationAbortedException( );
			}
		}
		#endregion Check OK To Delete Associations ---------------------------

		#region CreateImage --------------------------------------------------

		/// <summary>
		/// Creates the device image for this element.
		/// </summary>
		/// <param name="ctxt">The context, containing among other the buffer for the device image.</param>
		public override void CreateImage( CreateImageContext ctxt )
		{
			// Cached object indexes are cleared first, so CreateCommunicationObjects below assigns
			// fresh ones for this image.
			this.InvalidateCommunicationObjectIndexes( );

			// The header is written with a provisional size. The returned value is passed to
			// PatchElementSize at the end to fill in the real length.
			ushort wOldElemSize = ctxt.WriteElementHeader( 0x0000, ParamDesc.SwitchControl );
			ctxt.WriteElementData( this.Caption );
			ctxt.WriteElementData( this.Visible );
			// Each view mode is written as one byte, so ViewMode values must fit into 0 to 255.
			ctxt.WriteElementData( (byte)this.ViewModeStatusOn );
			ctxt.WriteElementData( (byte)this.ViewModeStatusOff );
			ctxt.WriteElementData( (byte)this.ViewModeStatusAuto );
			// The field order here must match LoadFromImage exactly, because the image has no
			// field tags. Moving, adding or removing a write shifts every later field.
			ctxt.WriteElementData( this.SymbolStatusOn );
			ctxt.WriteElementData( this.SymbolStatusOff );
			ctxt.WriteElementData( this.SymbolStatusAuto );
			// Marking getters may return null in Symbol mode, so the writer receives whatever
			// reference is stored.
			ctxt.WriteElementData( this.MarkingStatusOn );
			ctxt.WriteElementData( this.MarkingStatusOff );
			ctxt.WriteElementData( this.MarkingStatusAuto );
			ctxt.WriteElementData( this.SymbolButtonOn );
			ctxt.WriteElementData( this.SymbolButtonOff );
			ctxt.WriteElementData( this.MarkingButtonOn );
			ctxt.WriteElementData( this.MarkingButtonOff );
			ctxt.WriteElementData( (byte)this.ViewModeButtons );
			ctxt.WriteElementData( this.Lockable );
			// A fixed word 0xFFFF is written in this slot. LoadFromImage reads and discards it, so
			// both sides must keep it to stay aligned.
			ctxt.WriteElementData( (ushort)0xFFFF );
			ctxt.WriteElementData( this.SendOnUnlock );
			ushort wLowCommObjIdx, wHighCommObjIdx;
			// Only visible objects are written. With Lockable false, the range covers Control
			// alone.
			ctxt.CreateCommunicationObjects( this.VisibleCommunicationObjects, out wLowCommObjIdx, out wHighCommObjIdx );
			// The low and high index words follow the element data and are read back in the same
			// order.
			ctxt.WriteElementData( wLowCommObjIdx );
			ctxt.WriteElementData( wHighCommObjIdx );
			// The real element size is written into the header only after all data and objects are
			// in place.
			ctxt.PatchElementSize( wOldElemSize );
		}

		#endregion CreateImage -----------------------------------------------

		#region LoadFromImage ------------------------------------------------

		/// <summary>
		/// Converts an image stream array to an object instance.
		/// </summary>
		/// <param name="ctxt">The context.</param>
		public override void LoadFromImage( LoadImageContext ctxt )
		{
			this.Caption = ctxt.ReadElementDataTextRef( );
			this.Visible = ctxt.ReadElementDataBool( );
			// Reads run through the public setters, so each one can open undo transactions and
			// raise change notifications during loading.
			this.ViewModeStatusOn = (ViewMode)ctxt.ReadElementDataByte( );
			this.ViewModeStatusOff = (ViewMode)ctxt.ReadElementDataByte( );
			this.ViewModeStatusAuto = (ViewMode)ctxt.ReadElementDataByte( );
			this.SymbolStatusOn = ctxt.ReadElementDataSymbolRef( );
			this.SymbolStatusOff = ctxt.ReadElementDataSymbolRef( );
			this.SymbolStatusAuto = ctxt.ReadElementDataSymbolRef( );
			this.MarkingStatusOn = ctxt.ReadElementDataTextRef( );
			this.MarkingStatusOff = ctxt.ReadElementDataTextRef( );
			this.MarkingStatusAuto = ctxt.ReadElementDataTextRef( );
			this.SymbolButtonOn = ctxt.ReadElementDataSymbolRef( );
			this.SymbolButtonOff = ctxt.ReadElementDataSymbolRef( );
			this.MarkingButtonOn = ctxt.ReadElementDataTextRef( );
			this.MarkingButtonOff = ctxt.ReadElementDataTextRef( );
			// ViewModeButtons is read here, after the button symbols and texts, because that is
			// where CreateImage wrote it.
			this.ViewModeButtons = (ViewMode)ctxt.ReadElementDataByte( );
			// Lockable must be set before ReadCommunicationObjects, because it decides whether
			// Lock is in the visible set being matched to the index range. If the user refuses to
			// unlink the Lock object, the setter throws OperationAbortedException and loading
			// stops here.
			this.Lockable = ctxt.ReadElementDataBool( );
			// The fixed word is read only to keep the read position in step with CreateImage.
			ctxt.ReadElementDataWord( );
			this.SendOnUnlock = ctxt.ReadElementDataBool( );
			ushort wLowCommObjIdx = ctxt.ReadElementDataWord( );
			ushort wHighCommObjIdx = ctxt.ReadElementDataWord( );
			// The range read here must cover exactly the objects that were visible when the image
			// was written.
			ctxt.ReadCommunicationObjects( this.VisibleCommunicationObjects, wLowCommObjIdx, wHighCommObjIdx );
		}
		#endregion LoadFromImage ---------------------------------------------

		#region ISerializable Members ----------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="SwitchControl"/> class.
		/// </summary>
		/// <param name="clInfo">The cl info.</param>
		/// <param name="clContext">The cl context.</param>
		protected SwitchControl( System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext )
			: base( clInfo, clContext )
		{ }
		#endregion ISerializable Members -------------------------------------

		#region Private Member Variables -------------------------------------

		/// <summary>
		/// View Mode of the button
		/// </summary>
		private ViewMode m_enViewModeButtons;

		/// <summary>
		/// Symbol of the button when the state in ON
		/// </summary>
		private SymbolRef m_clSymbolButtonOn;

		/// <summary>
		/// Symbol of the button when the state in OFF
		/// </summary>
		private SymbolRef m_clSymbolButtonOff;

		/// <summary>
		/// Text of the button when the state in ON
		/// </summary>
		private TextRef m_clMarkingButtonOn;

		/// <summary>
		/// Text of the button when the state in OFF
		/// </summary>
		private TextRef m_clMarkingButtonOff;

		/// <summary>
		/// View Mode when the state of the device is ON.
		/// </summary>
		private ViewMode m_enViewModeStatusOn;

		/// <summary>
		/// Status Symbol when the state of the device is ON.
		/// </summary>
		private SymbolRef m_clSymbolStatusOn;

		/// <summary>
		/// Status Text when the state of the device is ON.
		/// </summary>
		private TextRef m_clMarkingStatusOn;

		/// <summary>
		/// View Mode when the state of the device is OFF.
		/// </summary>
		private ViewMode m_enViewModeStatusOff;

		/// <summary>
		/// Status Symbol when the state of the device is OFF.
		/// </summary>
		private SymbolRef m_clSymbolStatusOff;

		/// <summary>
		/// Status Text when the state of the device is OFF.
		/// </summary>
		private TextRef m_clMarkingStatusOff;

		/// <summary>
		/// View Mode when the state of the device is AUTO.
		/// </summary>
		private ViewMode m_enViewModeStatusAuto;

		/// <summary>
		/// Status Symbol when the state of the device is AUTO.
		/// </summary>
		private SymbolRef m_clSymbolStatusAuto;

		/// <summary>
		/// Status Text when the state of the device is Auto.
		/// </summary>
		private TextRef m_clMarkingStatusAuto;

		/// <summary>
		/// Lockable
		/// </summary>
		private bool m_boLockable;

		/// <summary>
		/// SendOnUnlock
		/// </summary>
		private bool m_boSendOnUnlock;

		#endregion Private Member Variables ----------------------------------
	}
	#endregion Class 'SwitchControl'
}
