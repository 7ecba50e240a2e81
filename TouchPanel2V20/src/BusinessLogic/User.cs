using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Globalization;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>Specify the user identification information like name and password.
	///	The user also have settings available dependent on the current login condition</summary>

	[Serializable]
	[UIImage(UIElementImageIndex.User)]
	[LocalizedText("ElementClass_User")]
	public class User : FunctionElement
	{
		/// <summary>Users with a fixed ID</summary>
		public enum SpecialUsers : ushort
		{
			Administrator = UserRef.AdministratorUserID,
		}

		/// <summary> Create new instance </summary>

		public User()
		{
			m_clUserID			= null;
			m_dwUserPassword	= 0;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Create new instance and set its user id</summary>
		/// <param name="clUserID">The user id</param>

		public User(UserRef clUserID)
		{
			m_clUserID			= clUserID;
			m_dwUserPassword	= 0;
		}

		#region Properties

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>The User ID</value>

		[Browsable(false)]
		public UserRef UserID
		{
			get
			{
				return m_clUserID;
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		// <value>The user password</value>

		[LocalizedText("ElementUser_UserPassword", "1|PropCategory_Appearance")]
		[Range(0u, 999999u)]
		public uint UserPassword
		{
			get
			{
				return m_dwUserPassword;
			}
			set
			{
				if (!value.Equals(m_dwUserPassword))
				{
					// The allowed range of 0 to 999999 matches the Range attribute, which is six
					// decimal digits.
					if (value > 999999) 
					{
						ReportPropertyOutOfRange("UserPassword", value);
					}
					
					uint dwOldUser	= m_dwUserPassword;
					m_dwUserPassword = value;
				
					PropertyChanged("UserPassword", dwOldUser, m_dwUserPassword);
				}
			}
		}
		#endregion Properties


		#region Methods

		/// <summary>
		/// Keeps user IDs unique among siblings. An ID already used by another user is cleared. A
		/// missing or cleared ID then gets the lowest free value from 1 upward, so 0 (the
		/// administrator ID) is never chosen here. Example: if siblings hold 1, 2 and 4, this user
		/// gets 3.
		/// </summary>
		public override void PostElementAdded()
		{
			//	Entry passwords are ignored, when no nid is specified

			if (m_clUserID != null && !m_clUserID.IsEmpty)
			{
				//	make sure the nid is not used yet
				foreach (Element clElement in Parent.Children)
				{
					if (clElement is User && clElement != this &&
						m_clUserID.Equals(((User) clElement).UserID))
					{
						Debug.Assert(m_clUserID != null);
						m_clUserID = null;
						break;
					}
				}
			}
		
			// The search always ends, because each pass either assigns an ID or moves on to the
			// next candidate.
			if (m_clUserID == null || m_clUserID.IsEmpty)
			{
				//	get an unused ID
				ushort dwNewUserId = 1;
				while (true)
				{
					//	the unique value is defined global for all
					//	User items
					bool boFound = false;
					foreach (Element clElement in Parent.Children)
					{
						if (clElement is User && clElement != this &&
							((User) clElement).UserID.ToUInt16() == dwNewUserId)
						{
							boFound = true;
							break;
						}
					}
					if (!boFound)
					{
						m_clUserID = new UserRef(dwNewUserId);
						break;
					}
					dwNewUserId++;
				}
			}
			base.PostElementAdded();
		}

		/// <summary>
		/// The caption is made unique across all users in the device's text resources. Without a
		/// root, device or text manager it is left unchanged.
		/// </summary>
		public override void InitializeCaption()
		{
			Root clRoot = Root;
			if (clRoot == null)
			{
				return;
			}
			Device clDevice = clRoot.Device;
			if (clDevice == null)
			{
				return;
			}
			TextResourceManager clTextResourceManager = clDevice.TextResourceManager;
			if (clTextResourceManager == null)
			{
				return;
			}
			
			String strBaseName = GetStdCaption(clTextResourceManager, UniquenessRule.Global);
			Caption = clTextResourceManager.FindOrAddTextResource(strBaseName);

		}
		#endregion Methods
						

		#region Implementation of Element

		/// <summary>
		/// Parameters are written as caption, ID, password. LoadFromImage must read them in this
		/// same order.
		/// </summary>
		public override void CreateImage(CreateImageContext ctxt)
		{
			InvalidateCommunicationObjectIndexes();

			// Write the element header
			ushort paramOffset = ctxt.WriteElementHeader(0, ParamDesc.PasswordUser);

			// Write parameters
			ctxt.WriteElementData(Caption);
			ctxt.WriteElementData(UserID);
			ctxt.WriteElementData(UserPassword);

			// Patch the parameter length
			ctxt.PatchElementSize(paramOffset);
		}

		public override void LoadFromImage(LoadImageContext ctxt)
		{
			Caption			= ctxt.ReadElementDataTextRef();
			// The ID is assigned to the field directly because UserID has no setter. The password
			// goes through its setter and so records a property change.
			m_clUserID		= ctxt.ReadElementDataUserRef();
			UserPassword	= ctxt.ReadElementDataDWord();
		}

		#endregion Implementation of Element


		#region Implementation of IElementUI

		[Browsable(false)]
		public override int ImageIndex
		{
			get
			{
				// ID 0 is the administrator and gets its own icon.
				if (m_clUserID.ToUInt16() == 0)
				{
					return (int) UIElementImageIndex.User_Admin;
				}
				return (int) UIElementImageIndex.User;
			}
		}

		#endregion Implementation of IElementUI
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Deserializes a user.</summary>
		/// <param name="clInfo">Serialized data</param>
		/// <param name="clContext">Streaming context</param>

		protected User(SerializationInfo clInfo, StreamingContext clContext) 
			: base(clInfo, clContext)
		{
		}

		#region Private Fields

		UserRef	m_clUserID;
		uint	m_dwUserPassword;

		#endregion Private Fields
	}


	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>Represents a reference to a user</summary>

	[Serializable]
	[Editor(typeof(UserRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(UserRefTypeConverter))]
	public class UserRef : ResourceRef, ISerializable
	{
		#region Constants
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>The user ID of the administrator user</summary>

		public const ushort AdministratorUserID = 0;
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>The first valid user ID</summary>

		public const ushort FirstUserID = 1;

		#endregion Constants

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>

		public UserRef()
			:
			base()
		{
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Constructor</summary>
		/// <param name="wRef">Reference Id of user</param>

		public UserRef(ushort wRef)
			:
			base(wRef)
		{
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Deserializes a user ref. Supports a special translation of user
		///		references during deserialization.</summary>
		/// <param name="clInfo">Serialized data</param>
		/// <param name="clContext">Streaming context</param>
		
		protected UserRef(SerializationInfo clInfo, StreamingContext clContext)
		{
			// During pasting or import the stored ID can be remapped through the context, so the
			// copy does not clash with existing users.
			ushort wUserRef = clInfo.GetUInt16("Ref");

			if (clContext.Context is DeserializationContext)
			{
				wUserRef = ((DeserializationContext) clContext.Context).TranslateUserRef(
					wUserRef);
			}

			m_wRef = wUserRef;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Serializes a user ref.</summary>
		/// <param name="clInfo">place to store serialization data</param>
		/// <param name="clContext">streaming context</param>

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, 
			 Flags=SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo clInfo, 
			StreamingContext clContext)
		{
			// The key "Ref" must match the one read in the deserializing constructor.
			clInfo.AddValue("Ref", m_wRef);
		}
	}


	///////////////////////////////////////////////////////////////////////////////////
	/// <summary>Converter for user ref objects</summary>

	public class UserRefTypeConverter : TypeConverter
	{
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Convert a user ref into a string</summary>
		/// <param name="context">Context information</param>
		/// <param name="culture">Culture information</param>
		/// <param name="value">The value to be converted</param>
		/// <param name="destinationType">The destination type</param>
		/// <returns>The converted object</returns>

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType)
		{
			if (value is UserRef && 
			    destinationType == typeof(string) &&
			    context != null && context.Instance is Element)
			{
				Root clRoot = ((Element) context.Instance).Root;

				if (clRoot != null && clRoot.Device != null)
				{
					User clUser = clRoot.GetUser((UserRef) value);

					if (clUser != null)
					{
						// The caption text is taken for language 0. If no user or text is found,
						// the base conversion is used.
						string strCaption = clRoot.Device.TextResourceManager.GetText(
							clUser.Caption, (ushort) 0);

						if (strCaption != null)
						{
							return strCaption;
						}
					}
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
