using System;
using System.ComponentModel;
using System.Drawing.Design;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// A reference to a slideshow image.
	/// </summary>
	[TypeConverter(typeof(ResourceRefTypeConverter))]
	[Editor(typeof(SlideshowImgRefEditor), typeof(UITypeEditor))]
	[Serializable()]
	public class SlideshowImgRef : ResourceRef, System.Runtime.Serialization.ISerializable
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SlideshowImgRef"/> class.
		/// </summary>
		public SlideshowImgRef()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="SlideshowImgRef"/> class.
		/// </summary>
		/// <param name="wRef">The runtime value.</param>
		public SlideshowImgRef(ushort wRef) : base(wRef)
		{}

		#endregion
		
		#region ISerializable

		/// <summary>
		/// Initializes a new instance of the <see cref="SlideshowImgRef"/> class.
		/// </summary>
		/// <param name="clInfo">The SerializationInformation to deserialize the data from.</param>
		/// <param name="clContext">The StreamingContext.</param>
		protected SlideshowImgRef(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext)
		{
			// Serialized resource ID has to be translated into new runtime value
			// when being paste from cutting.
			ushort value = clInfo.GetUInt16("Ref");
			// Only a DeserializationContext translates the ID. Other contexts restore the raw
			// stored value, which may then refer to a different slideshow image in the target
			// project.
			if (clContext.Context is DeserializationContext)
			{
				value = ((DeserializationContext)clContext.Context).TranslateSlideshowImgRef(value);
			}
			m_wRef = value;
		}

		/// <summary>
		/// Populates the specified <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
		/// </summary>
		/// <param name="clInfo">The Information.</param>
		/// <param name="clContext">The Context.</param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext)
		{
			// The key "Ref" must match the key read in the deserialization constructor.
			clInfo.AddValue("Ref", m_wRef);
		}

		#endregion
		
	}
}
