using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Ixlavik.TouchPanel2V20.UIControls;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Referenz auf ein Seiten-Hintergrund-Bild.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ResourceRefTypeConverter))]
	[Editor(typeof(PageImgRefEditor), typeof(UITypeEditor))]
	public class PageImgRef : ResourceRef, ISerializable
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public PageImgRef()
			: base()
		{
		}

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="wRef">der Wert</param>
		public PageImgRef(ushort wRef)
			: base(wRef)
		{
		}

		#region serialization

		/// <summary>
		/// De-Serialisierungs-Ctor für .NETCF.
		/// </summary>
		/// <param name="clInfo">Das zu verwendenden <see cref="SerializationInfo"/>-Objekt.</param>
		/// <param name="clContext">Der zu verwendende <see cref="StreamingContext"/>.</param>
		protected PageImgRef(SerializationInfo clInfo, StreamingContext clContext)
		{
			// The stored number is mapped through DeserializationContext when there is one, so
			// loaded references point to the IDs used in the current design.
			ushort wRef = clInfo.GetUInt16("Ref");

			// AS-INTERFACE!!!
			if (clContext.Context is DeserializationContext)
			{
				wRef = ((DeserializationContext) clContext.Context).TranslatePageImgRef(wRef);
			}

			// m_wRef is set directly because this constructor does not call a base constructor
			// that takes the value.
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
			// The key "Ref" must match the one read by the deserialization constructor.
			clInfo.AddValue("Ref", m_wRef);
		}
		#endregion
	}
}
