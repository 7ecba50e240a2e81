using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Referenz auf eine <see cref="Page"/>.
	/// </summary>
	[Serializable]
	[Editor(typeof(PageRefEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(PageRefTypeConverter))]
	public class PageRef : ResourceRef, ISerializable
	{
		/// <summary>
		/// Die erste ID, die für benutzerdefinierte/-erstellte Seiten verwendet werden darf.
		/// </summary>
		public const ushort FirstUserPageID = 3;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public PageRef()
			: base()
		{
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="wRef">der Wert</param>
		public PageRef(ushort wRef)
			: base(wRef)
		{
		}

		/// <summary>
		/// die Page, die immer die Nicht-Visuellen Funktionen hält.
		/// </summary>
		public static PageRef NonVisualFunctionsPage
		{
			get
			{
				// ID 1 is reserved for the non-visual functions page, below FirstUserPageID 3.
				return new PageRef(1);
			}
		}

		/// <summary>
		/// die Root-Page, der alle Seiten zugeordnet sind
		/// </summary>
		public static PageRef MainNavigationPage
		{
			get
			{
				// ID 2 is reserved for the main navigation page; each call returns a new instance.
				return new PageRef(2);
			}
		}

		#region serialization

		/// <summary>
		/// De-Serialisierungs-Ctor.
		/// </summary>
		/// <param name="clInfo">Das zu verwendenden <see cref="SerializationInfo"/>-Objekt.</param>
		/// <param name="clContext">Der zu verwendende <see cref="StreamingContext"/>.</param>
		protected PageRef(SerializationInfo clInfo, StreamingContext clContext)
		{
			ushort wRef = clInfo.GetUInt16("Ref");

			// AS-INTERFACE!!!
			if (clContext.Context is DeserializationContext)
			{
				// Page IDs are mapped through DeserializationContext when there is one, so loaded
				// links follow any renumbering.
				wRef = ((DeserializationContext) clContext.Context).TranslatePageRef(wRef);
			}

			this.m_wRef = wRef;
		}

		/// <summary>
		/// Serialisiert das Objekt.
		/// </summary>
		/// <param name="clInfo">Das zu verwendenden <see cref="SerializationInfo"/>-Objekt.</param>
		/// <param name="clContext">Der zu verwendende <see cref="StreamingContext"/>.</param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)] 
		void ISerializable.GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			// Only the number is stored; the key "Ref" must match the one the deserialization
			// constructor reads.
			clInfo.AddValue("Ref", m_wRef);
		}
		#endregion
	}
}
