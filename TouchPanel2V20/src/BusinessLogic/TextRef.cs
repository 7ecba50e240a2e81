#region Using Directives


#endregion Using Directives

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region Namespace Aliases
	using Ixlavik.TouchPanel2V20.BusinessLogic;
	using Ixlavik.TouchPanel2V20.ResourceFactory;
	using Ixlavik.TouchPanel2V20.UIControls;
	#endregion

	/// <summary>
	/// Ref Class for Text
	/// </summary>
	[System.Serializable( )]
	[ System.ComponentModel.Editor( typeof( TextRefEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
	[System.ComponentModel.TypeConverter(typeof(TextRefTypeConverter))]
	public class TextRef : ResourceRef, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextRef"/> class.
		/// </summary>
		public TextRef( )
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="TextRef"/> class.
		/// </summary>
		/// <param name="wRef">The ref.</param>
		public TextRef( ushort wRef )
			: base( wRef )
		{ }

		#region ISerializable Members ------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="TextRef"/> class.
		/// </summary>
		/// <param name="clInfo">The info.</param>
		/// <param name="clContext">The context.</param>
		protected TextRef( System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext )
		{
			// This is the same scheme as SymbolRef, but translation goes through TranslateTextRef,
			// because text ids and symbol ids are numbered separately.
			ushort wRef = clInfo.GetUInt16( "Ref" );

			// Translate the serialized id to the true identifier if we are deserializing without a real Root object
			// e.g. clip board or project compare. (in this case we should have saved a translator object)
			if ( clContext.Context is DeserializationContext )
			{
				wRef = ( (DeserializationContext)clContext.Context ).TranslateTextRef( wRef );
			}

			this.m_wRef = wRef;
		}

		/// <summary>
		/// Fills the serialization info.
		/// </summary>
		/// <param name="clInfo">The info.</param>
		/// <param name="clContext">The context.</param>
		[System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter )]
		void System.Runtime.Serialization.ISerializable.GetObjectData( System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext )
		{
			// Only the raw text id is serialized, never the text itself.
			clInfo.AddValue( "Ref", this.m_wRef );
		}
		#endregion
	}

	/// <summary>
	/// Class hides the implementation of TypeConversion from .Net.
	/// </summary>
	public class TextRefTypeConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Determine whether we can convert to target type.
		/// </summary>
		public override bool CanConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType )
		{
			// Allow conversion in case of primary UI language only. Since in an external language
			// overwriting an unknown text may result in misleading effects for the connected element.
			// (e.g. imagine you have an acknowledge button with the label 'Q' for 'question' instead of 'ACK'
			// for 'acknowledge. So the risk to do it wrong overweights the convenience to edit external languages
			// interactively.
			if ( sourceType == typeof( string ) )
			{
				// The instance is checked to be an Element before the cast. The check on the Root and
				// its Device follows.
				if ( ( context == null ) || !( context.Instance is Element ) )
				{
					return ( false );
				}
				Element clElem = (Element)context.Instance;
				Root clRoot = clElem.Root;
				if ( ( clRoot == null ) || ( clRoot.Device == null ) )
				{
					// Without a Root or Device there is no text manager to edit through, so string
					// input is refused.
					return ( false );
				}
				TextResourceManager clTextResourceManager = clRoot.Device.TextResourceManager;
				// Language 0 is the primary language, and in-place editing is allowed only there.
				if ( clTextResourceManager.CurrentUILanguage != 0 )
				{
					return ( false );
				}
				return ( true );
			}
			else
			{
				return ( base.CanConvertFrom( context, sourceType ) );
			}
		}

		/// <summary>
		/// Convert from string (in-place editing of a linked text).
		/// </summary>
		public override object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
		{
			if ( ( value is string ) && ( context != null ) && ( context.Instance is Element ) )
			{
				// Get the Element via its interface and let it save its undo state.
				Element clElem = (Element)context.Instance;
				Root clRoot = clElem.Root;
				if ( ( clRoot != null ) && ( clRoot.Device != null ) )
				{
					TextResourceManager clTextResourceManager = clRoot.Device.TextResourceManager;

					// Dont allow changes while UILanguage is set to other than primary language.
					if ( clTextResourceManager.CurrentUILanguage != 0 )
					{
						// ConvertFrom checks the language again, so a conversion requested without
						// CanConvertFrom is still refused, with a localized message.
						string strMessageFormat = ResFactory.ResourceManager.GetString( "Message_ChangeTextUILanguageIsNotPrimary" );
						throw new System.NotSupportedException( strMessageFormat );
					}

					// Texts entered here are never created as markings.
					bool boIsMarking = false;
					bool boNewTextCreated = false;
					// SmartGetNewTextRef may reuse an existing text or create a new one, and
					// boNewTextCreated reports which happened.
					TextRef clTextRef = clTextResourceManager.SmartGetNewTextRef( clElem, context.PropertyDescriptor, (string)value, boIsMarking, out boNewTextCreated );

					if ( boNewTextCreated )
					{
						// SmartGetNewTextRef has created a new text resource, which has for all languages except
						// primary an empty reference. But since this prop is 'isLinked' all other languages
						// would contain the same string as the primary one - obviously wrong. So set for UI
						// languages different from primary explicitly the texts to m_wRef = 0x0000;
						for ( ushort wUILanguage = 1; wUILanguage < clTextResourceManager.LanguageCount; wUILanguage++ )
						{
							clTextResourceManager.SetText( clTextRef, wUILanguage, null );
						}
					}
					return ( clTextRef );
				}
			}
			// A non-string value, or an element without a Root or Device, falls through to the
			// base converter.
			return ( base.ConvertFrom( context, culture, value ) );
		}

		/// <summary>
		/// Convert to string for in place editing.
		/// </summary>
		public override object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType )
		{
			if ( ( value is TextRef ) && ( destinationType == typeof( string ) ) && ( context != null ) && ( context.Instance is Element ) )
			{
				TextRef clTextRef = (TextRef)value;

				// If the text is null, return an empty string
				if ( clTextRef.IsEmpty )
				{
					// An empty reference shows as an empty string, without asking the text
					// manager.
					return ( "" );
				}

				Element clElem = (Element)context.Instance;
				// Get the Element via its interface and let it save its undo state.
				Root clRoot = clElem.Root;
				if ( ( clRoot != null ) && ( clRoot.Device != null ) )
				{
					string str = clRoot.Device.TextResourceManager.GetText( clTextRef );

					// A reference that does not resolve also shows as an empty string, not as
					// null.
					if ( str == null )
					{
						// Reference could not be found at all.
						return ( "" );
					}

					// Texts marked invisible for the current language are shown with the marker
					// prefix removed, so the user edits only the visible part.
					if ( str.StartsWith( "$Invisible$" ) )
					{
						// Is invisible for current UI language.
						return ( str.Substring( "$Invisible$".Length ) );
					}
					return ( str );
				}
			}
			return ( base.ConvertTo( context, culture, value, destinationType ) );
		}
	}
}
