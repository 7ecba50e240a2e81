namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region Namespace Aliases
	using Ixlavik.TouchPanel2V20.BusinessLogic;
	using Ixlavik.TouchPanel2V20.UIControls;
	#endregion

	/// <summary>
	/// Ref Class for Symbole
	/// </summary>
	[System.Serializable( )]
	[ System.ComponentModel.Editor( typeof( SymbolRefEditor ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
	[System.ComponentModel.TypeConverter(typeof(ResourceRefTypeConverter))]
	public class SymbolRef : ResourceRef, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolRef"/> class.
		/// </summary>
		public SymbolRef( )
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolRef"/> class.
		/// </summary>
		/// <param name="wRef">The ref.</param>
		public SymbolRef( ushort wRef )
			: base( wRef )
		{ }

		#region ISerializable Members ------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolRef"/> class.
		/// </summary>
		/// <param name="clInfo">The info.</param>
		/// <param name="clContext">The context.</param>
		protected SymbolRef( System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext )
		{
			// Only the numeric reference is stored under the key "Ref". Everything else about the
			// symbol is resolved from it later.
			ushort wRef = clInfo.GetUInt16( "Ref" );

			// Translate the serialized id to the true identifier if we are deserializing without a real Root object
			// e.g. clip board or project compare. (in this case we should have saved a translator object)
			if ( clContext.Context is DeserializationContext )
			{
				// If a DeserializationContext is supplied, a stored id is mapped to the id valid
				// in the target project before use. Otherwise the stored value is used unchanged.
				wRef = ( (DeserializationContext)clContext.Context ).TranslateSymbolRef( wRef );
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
			// Only the raw id is written. Readers in another project depend on the translation in
			// the constructor above.
			clInfo.AddValue( "Ref", this.m_wRef );
		}
		#endregion
	}
}
