/*
 * Typed 16-bit references into resource tables, where 0xFFFF marks an empty reference. Equality
 * and hashing combine the runtime type with the value, so refs of different subclasses never
 * compare equal. LanguageRef stores its value under "Ref" and, when deserialized with a
 * DeserializationContext, translates it through TranslateTextRef. LanguageRefTypeConverter shows a
 * LanguageRef as a language name, which it looks up through the edited element's root device.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.BusinessLogic.ConfigTypes;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region ResourceRef

	/// <summary>
	/// Summary description for ResourceRef.
	/// </summary>
	[Serializable()] // not ISerializable
	public abstract class ResourceRef
	{
		protected ResourceRef()
		{
			// 0xFFFF is the empty marker that IsEmpty and ToString test for.
			m_wRef = 0xFFFF;
		}

		protected ResourceRef(ushort wRef)
		{
			m_wRef = wRef;
		}

		#region BusinessLogic

		public ushort ToUInt16()
		{
			return m_wRef;
		}


		public bool IsEmpty
		{
			get
			{
				return m_wRef == 0xFFFF;
			}
		}

		#endregion // BusinessLogic

		#region Framework
		public override bool Equals (Object obj)
		{
			if(obj == null)
				return false;
			// Exact runtime types must match, so two different subclasses with the same value are
			// unequal.
			if(this.GetType() != obj.GetType())
				return false;
			return this.ToUInt16() == ((ResourceRef) obj).ToUInt16();
		}

		public override int GetHashCode ()
		{
			// The value fills the low 16 bits on top of the shifted type hash. This agrees with
			// Equals, which also compares type and value. The addition wraps in the default
			// unchecked context.
			return (this.GetType().GetHashCode() << 16) + this.ToUInt16();
		}

		public override string ToString()
		{
			// Prints, for example, "LanguageRef(-)" for an empty reference and "LanguageRef(3)"
			// for value 3.
			if(m_wRef == 0xFFFF)
				return string.Format("{0}(-)", this.GetType().Name);
			else
				return string.Format("{0}({1})", this.GetType().Name, m_wRef);
		}

		public static bool operator == (ResourceRef a, ResourceRef b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b)) 
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((Object) a == null) || ((Object) b == null)) 
			{
				return false;
			}

			// Return true if the fields match:
            if(a.GetType() != b.GetType())
				return false;
			return a.ToUInt16() == b.ToUInt16();
		}

		public static bool operator != (ResourceRef a, ResourceRef b) 
		{
			return !(a == b);
		}

		#endregion // Framework

		#region Members
		protected ushort m_wRef;
		#endregion // Members
	}

	#endregion // ResourceRef

	#region LanguageRef

	/// <summary>
	/// Summary description for LanguageRef.
	/// </summary>
	
	
	[Serializable()]
	[Editor(typeof(Ixlavik.TouchPanel2V20.UIControls.LanguageRefEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(LanguageRefTypeConverter))]
	public class LanguageRef : ResourceRef, ISerializable
	{
		#region Construction
		public LanguageRef()
			: base()
		{
		}

		public LanguageRef(ushort wRef)
			: base(wRef)
		{
		}

		protected LanguageRef(SerializationInfo clInfo, StreamingContext clContext) : base()
		{
			// base() sets the empty marker first, and the stored value then replaces it. The value
			// is translated only when the streaming context carries a DeserializationContext,
			// which during a merge maps old indices to the target device's.
			ushort wOldRef = clInfo.GetUInt16("Ref");
			if((clContext.Context as DeserializationContext) != null)
				wOldRef = ((DeserializationContext) clContext.Context).TranslateTextRef(wOldRef);
			m_wRef = wOldRef;
		}

		#region ISerializable Members

		[SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter )]
		void ISerializable.GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			clInfo.AddValue("Ref", m_wRef);
		}


		#endregion

		#endregion // Construction
	}

	#endregion // LanguageRef

	#region type converter classes
	public class LanguageRefTypeConverter : TypeConverter
	{
		#region TypeConverter Members

		/// <summary>
		/// A language name is returned only for a LanguageRef converted to string while an Element
		/// whose Root has a Device is being edited. All other cases fall back to the base
		/// conversion.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(value is LanguageRef && destinationType == typeof(string)) 
			{
				if(context != null && context.Instance is Element)
				{
					Root clRoot = ((Element) context.Instance).Root;
					if(clRoot != null && clRoot.Device != null)
					{
						string strText = clRoot.Device.TextResourceManager.GetLanguageName(((LanguageRef) value).ToUInt16());

						return strText;
					}
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		#endregion
	} 
	#endregion
}
