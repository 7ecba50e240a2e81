/*
 * Models a communication object that belongs to an element. It holds a name, display texts,
 * read/write/transmission/update flags with their per-instance defaults, a length, an index and an
 * ordered list of linked group addresses. Every property setter reports its change through
 * PropertyChanged to the root device. Linking and unlinking update both sides, record undo units
 * and notify the device about the object and the group address. On deserialization the constructor
 * only stashes the stored group address list, and OnDeserialization links it once the object graph
 * is complete. The ICustomTypeDescriptor members rebuild the property list with per-instance
 * default values and one extra entry per linked group address.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// The first entry of the group address list plays the sending role. AddGroupAddress with
	/// boSending inserts at index 0, RemoveGroupAddress records whether the removed entry was at
	/// index 0, and the property list labels index 0 with the sending-association text.
	/// </summary>
	[Serializable, UIImage(UIElementImageIndex.CommunicationObject), LocalizedText("ElementClass_CommunicationObject")]
	public class CommunicationObject : ISerializable, IDeserializationCallback, ICustomTypeDescriptor
	{
		private Element m_clParent;
		private string m_strName;
		/// <summary>
		/// May hold a placeholder such as $(Parent.Caption), which the getter resolves. Null or
		/// empty is replaced by the resource default on the first read.
		/// </summary>
		internal string m_strDisplayName;
		internal string m_strDisplayFunction;
		private bool m_boCommunicationEnabled;
		private bool m_boReadEnabled;
		private bool m_boWriteEnabled;
		private bool m_boTransmissionEnabled;
		private bool m_boUpdateEnabled;
		/// <summary>
		/// The m_boDefault* fields keep the flags given at construction or loaded from data.
		/// ShouldSerialize* compares against them, and GetAdditionalAttributes turns them into
		/// DefaultValue attributes, so the grid can tell which flags differ from the default.
		/// </summary>
		private bool m_boDefaultReadEnabled;
		internal bool m_boDefaultWriteEnabled;
		internal bool m_boDefaultTransmissionEnabled;
		private bool m_boDefaultUpdateEnabled;
		private CommunicationObjectLength m_enLength;
		/// <summary>
		/// 0 means no datapoint type. The length is then given directly and the subtype is -1.
		/// </summary>
		private short m_swDPType;
		private short m_swDPSubType;
		/// <summary>
		/// -1 until an index is assigned. A negative index hides the number in ToString and Number.
		/// </summary>
		private short m_swObjectIndex;
		/// <summary>
		/// Created lazily, so null and empty both mean no links. Index 0 is the sending
		/// association.
		/// </summary>
		private ArrayList m_aclGroupAddresses;
		private TransmissionPriority m_enTransmissionPriority;
		private bool m_boInternal;
		// Active when data is deserialized and still has to be added to element tree
		private ArrayList m_clDeserializedAssociations;
		/// <summary>
		/// Set only while m_clDeserializedAssociations is pending. It tells OnDeserialization
		/// whether this is a merge and where to report errors.
		/// </summary>
		private DeserializationContext m_clDeserializationContext;

		/// <summary>
		/// strFlags is searched case-sensitively for R, W, T and U at any position. For example,
		/// "CRT" enables read and transmission only, while communication is always on. The length
		/// comes from the datapoint type, so an unlisted type throws ArgumentException.
		/// </summary>
		public CommunicationObject(Element clParent, string strName, bool boInternal, short swDPType, short swDPSubType, string strFlags)
		{
			m_clParent = clParent;
			m_strName = strName;

			m_boCommunicationEnabled = true;
			// Each flag sets both the current value and its default, so a new object starts with
			// no flag differing from its default.
			m_boReadEnabled = m_boDefaultReadEnabled = (strFlags.IndexOf('R') >= 0);
			m_boWriteEnabled = m_boDefaultWriteEnabled = (strFlags.IndexOf('W') >= 0);
			m_boTransmissionEnabled = m_boDefaultTransmissionEnabled = (strFlags.IndexOf('T') >= 0);
			m_boUpdateEnabled = m_boDefaultUpdateEnabled = (strFlags.IndexOf('U') >= 0);
			m_enTransmissionPriority = TransmissionPriority.Low;
			m_swDPType = swDPType;
			m_swDPSubType = swDPSubType;
			m_enLength = LengthFromDatapointType(swDPType);
			m_swObjectIndex = -1;
			m_boInternal = boInternal;
		}
		
		/// <summary>
		/// For objects without a datapoint type. DPType 0 and subtype -1 mark that case, and
		/// DatapointTypeText then returns an empty string.
		/// </summary>
		public CommunicationObject(Element clParent, string strName, bool boInternal, CommunicationObjectLength enLength, string strFlags)
		{
			m_clParent = clParent;
			m_strName = strName;

			m_boCommunicationEnabled = true;
			m_boReadEnabled = m_boDefaultReadEnabled = (strFlags.IndexOf('R') >= 0);
			m_boWriteEnabled = m_boDefaultWriteEnabled = (strFlags.IndexOf('W') >= 0);
			m_boTransmissionEnabled = m_boDefaultTransmissionEnabled = (strFlags.IndexOf('T') >= 0);
			m_boUpdateEnabled = m_boDefaultUpdateEnabled = (strFlags.IndexOf('U') >= 0);
			m_enTransmissionPriority = TransmissionPriority.Low;
			m_enLength = enLength;
			m_swDPType = 0;
			m_swDPSubType = -1;
			m_swObjectIndex = -1;
			m_boInternal = boInternal;
		}

		/// <summary>
		/// For example, index 3, name Switch and function On/Off give "3: Switch; On/Off". With
		/// index -1 only "Switch; On/Off" is returned.
		/// </summary>
		public override string ToString()
		{
			if (ObjectIndex < 0)
			{
				return DisplayNameAndFunction;
			}
			else
			{
				return ObjectIndex.ToString() + ": " + DisplayNameAndFunction;
			}
		}

		[Browsable(false)]
		public Element Parent
		{
			get
			{
				return m_clParent;
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		[DisplayOrder(100), LocalizedText("ElementCommunicationObject_DisplayName", "0|PropCategory_General")]
		public string DisplayName
		{
			get
			{
				// The resource default is written back into the field, so later reads skip the
				// lookup. Storing the default is also what makes the placeholder checks below work
				// for resource texts.
				if (m_strDisplayName == null || m_strDisplayName.Length == 0)
				{
					m_strDisplayName = DefaultInternalDisplayName;
				}
				// For $(Parent.Caption), the caption of the parent's parent is used when that is a
				// Container, otherwise the parent's own caption. If the text lookup throws, the
				// raw placeholder is returned.
				if (m_strDisplayName == "$(Parent.Caption)" && Parent != null)
				{
					TextRef clCaptionRef;
					if (Parent.Parent is Container)
					{
						clCaptionRef = Parent.Parent.Caption;
					}
					else
					{
						clCaptionRef = (TextRef)Parent.Caption;
					}
					try
					{
						return Parent.Root.Device.TextResourceManager.GetText(clCaptionRef, (UInt16)0);
					}
					catch (Exception)
					{
					}
				}
				else if (m_strDisplayName == "$(Parent.Parent.Caption)" && Parent != null && Parent.Parent != null)
				{
					try
					{
						return Parent.Root.Device.TextResourceManager.GetText(Parent.Parent.Caption, (UInt16)0);
					}
					catch (Exception)
					{
					}
				}

				return m_strDisplayName;
			}
			// A value equal to the parent's caption is stored as $(Parent.Caption). For LogicInput
			// and LogicOutput parents, a value equal to the grandparent's caption is stored as
			// $(Parent.Parent.Caption). Later caption edits then show through. If a lookup fails,
			// the value is stored as given.
			set
			{
				// The comparison is against the stored text, which may be a placeholder, not
				// against the resolved text. Object.Equals accepts null on either side, and an
				// unchanged value raises no notification.
				if (!Object.Equals(value, m_strDisplayName))
				{
					string strCaption;

					if (Parent != null)
					{
						try
						{
							strCaption = Parent.Root.Device.TextResourceManager.GetText(Parent.Caption, (UInt16)0);
							if (value == strCaption)
							{
								value = "$(Parent.Caption)";
							}
							else if (Parent is LogicInput || Parent is LogicOutput)
							{
								string strParentCaption = Parent.Root.Device.TextResourceManager.GetText(Parent.Parent.Caption, (UInt16)0);
								if (value == strParentCaption)
								{
									value = "$(Parent.Parent.Caption)";
								}
							}
						}
						catch (Exception)
						{
						}
					}
					string strOldValue = m_strDisplayName;
					m_strDisplayName = value;
					// The old and new values passed on are the stored forms, placeholders
					// included.
					PropertyChanged("DisplayName", strOldValue, m_strDisplayName);
				}
			}
		}

		[Browsable(false)]
		internal string DefaultInternalDisplayName
		{
			// Reads resource CommunicationObject_<ParentType>_<Name>, with FunctionButton and
			// NavigationButton both mapped to Button. The resource holds "name;function", so
			// "Switch;On/Off" yields "Switch". A missing entry or missing resource falls back to
			// m_strName. A parent is needed because its type name is read.
			get
			{
				try
				{
					string strParentType = Parent.GetType().Name;
					if (strParentType == "FunctionButton" || strParentType == "NavigationButton")
					{
						strParentType = "Button";
					}
					string strResourceID  = "CommunicationObject_" + strParentType + "_" + m_strName;
					string strText = ResFactory.ResourceManager.GetString(strResourceID);
					if (strText == null)
					{
						return m_strName;
					}
					int iSep = strText.IndexOf(";");
					if (iSep < 0)
					{
						return strText;
					}
					else
					{
						return strText.Substring(0, iSep);
					}
				}
				catch (MissingManifestResourceException)
				{
				}
				return m_strName;
			}
		}

		[DisplayOrder(101), LocalizedText("ElementCommunicationObject_DisplayFunction", "0|PropCategory_General")]
		public string DisplayFunction
		{
			get
			{
				// Same lazy default as DisplayName, taken from the part after the semicolon in the
				// resource text.
				if (m_strDisplayFunction == null || m_strDisplayFunction.Length == 0)
				{
					m_strDisplayFunction = DefaultInternalDisplayFunction;
				}
				if (m_strDisplayFunction == "$(Parent.Caption)" && Parent != null)
				{
					try
					{
						return Parent.Root.Device.TextResourceManager.GetText(Parent.Caption, (UInt16)0);
					}
					catch (Exception)
					{
					}
				}
				else if (m_strDisplayFunction.IndexOf("$(Parent.SceneName)") >= 0 && Parent != null)
				{
					// Scene name substitution applies only to buttons whose main function is
					// SceneOld and to timer channels whose function is Scene.
					if (Parent is FunctionButton && ((FunctionButton)Parent).MainFunction == ButtonMainFunction.SceneOld)
					{
						// The byte value of the sub-function minus 48 gives the scene slot, so 50
						// gives slot 2. Only slots 0 to 7 are named. Out of range, or when no name
						// is found, the text is returned with its placeholder.
						int iSceneNumberForNaming = (Byte)((FunctionButton)Parent).SubFunction - 48;
						if (iSceneNumberForNaming >= 0 && iSceneNumberForNaming < 8)
						{
							string strSceneName = LocalizedEnumConverter.GetSceneName(Parent.Root, iSceneNumberForNaming);
							if (strSceneName != null)
							{
								return m_strDisplayFunction.Replace("$(Parent.SceneName)", strSceneName);
							}
						}
					}
					else if (Parent is TimerChannel && ((TimerChannel)Parent).Function == TimeChannelFunc.Scene)
					{
						int iSceneNumberForNaming = (Byte)((TimerChannel)Parent).SceneFunction - 48;
						if (iSceneNumberForNaming >= 0 && iSceneNumberForNaming < 8)
						{
							string strSceneName = LocalizedEnumConverter.GetSceneName(Parent.Root, iSceneNumberForNaming);
							if (strSceneName != null)
							{
								return m_strDisplayFunction.Replace("$(Parent.SceneName)", strSceneName);
							}
						}
					}
				}
				else if (m_strDisplayFunction.IndexOf("$(Parent.SceneNumber)") >= 0 && Parent != null && Parent is FunctionButton && ((FunctionButton)Parent).MainFunction == ButtonMainFunction.SceneNew)
				{
					// For SceneNew buttons the numeric scene number replaces the placeholder. For
					// example, 12 turns "Scene $(Parent.SceneNumber)" into "Scene 12".
					return m_strDisplayFunction.Replace("$(Parent.SceneNumber)", ((FunctionButton)Parent).SceneNumber.ToString());
				}

				return m_strDisplayFunction;
			}
			set
			{
				// This setter is the reverse of the getter. A caption, scene name or scene number
				// found in the value is replaced by its placeholder, so the stored text follows
				// later changes of those sources.
				if (!Object.Equals(value, m_strDisplayFunction))
				{
					// The caption placeholder is applied to the function only for LogicInput
					// parents, unlike DisplayName.
					if (Parent != null && Parent is LogicInput)
					{
						try
						{
							string strCaption = Parent.Root.Device.TextResourceManager.GetText(Parent.Caption, (UInt16)0);
							if (value == strCaption)
							{
								value = "$(Parent.Caption)";
							}
						}
						catch (Exception)
						{
						}
					}
					else if (Parent != null && Parent is FunctionButton && ((FunctionButton)Parent).MainFunction == ButtonMainFunction.SceneOld)
					{
						try
						{
							int iSceneNumberForNaming = (Byte)((FunctionButton)Parent).SubFunction - 48;
							if (iSceneNumberForNaming >= 0 && iSceneNumberForNaming < 8)
							{
								string strSceneName = LocalizedEnumConverter.GetSceneName(Parent.Root, iSceneNumberForNaming);
								// Replace swaps every occurrence of the scene name. A null value
								// throws inside the try block and is stored as null.
								if (strSceneName != null && value.IndexOf(strSceneName) >= 0)
								{
									value = value.Replace(strSceneName, "$(Parent.SceneName)");
								}
							}
						}
						catch (Exception)
						{
						}
					}
					else if (Parent != null && Parent is FunctionButton && ((FunctionButton)Parent).MainFunction == ButtonMainFunction.SceneNew)
					{
						try
						{
							// Every occurrence of the number's digits in the value is replaced by
							// the placeholder.
							string strSceneNumber = ((FunctionButton)Parent).SceneNumber.ToString();
							if (value.IndexOf(strSceneNumber) >= 0)
							{
								value = value.Replace(strSceneNumber, "$(Parent.SceneNumber)");
							}
						}
						catch (Exception)
						{
						}
					}
					else if (Parent != null && Parent is TimerChannel && ((TimerChannel)Parent).Function == TimeChannelFunc.Scene)
					{
						try
						{
							// Same slot arithmetic as for SceneOld buttons, based on the timer
							// channel's scene function.
							int iSceneNumberForNaming = (Byte)((TimerChannel)Parent).SceneFunction - 48;
							if (iSceneNumberForNaming >= 0 && iSceneNumberForNaming < 8)
							{
								string strSceneName = LocalizedEnumConverter.GetSceneName(Parent.Root, iSceneNumberForNaming);
								if (strSceneName != null && value.IndexOf(strSceneName) >= 0)
								{
									value = value.Replace(strSceneName, "$(Parent.SceneName)");
								}
							}
						}
						catch (Exception)
						{
						}
					}

					string strOldValue = m_strDisplayFunction;
					m_strDisplayFunction = value;
					PropertyChanged("DisplayFunction", strOldValue, m_strDisplayFunction);
				}
			}
		}

		/// <summary>
		/// Uses the same resource key as DefaultInternalDisplayName but returns the text after the
		/// first semicolon, with leading spaces trimmed. For example, "Switch; On/Off" gives
		/// "On/Off". No resource, or no semicolon, gives an empty string.
		/// </summary>
		[Browsable(false)]
		internal string DefaultInternalDisplayFunction
		{
			get
			{
				string strResourceID;

				try
				{
					// Date and Time under GeneralSettings use a fixed key. _Master is appended
					// when KNXTimeMaster is set, so the function text follows that setting.
					if (Parent is GeneralSettings && (m_strName == "Date" || m_strName == "Time"))
					{
						// Special handling for date and time: clock master / slave
						strResourceID = "CommunicationObject_GeneralSettings_" + m_strName;
						if (((GeneralSettings)Parent).KNXTimeMaster)
						{
							strResourceID += "_Master";
						}
					}
					else
					{
						string strParentType = Parent.GetType().Name;
						if (strParentType == "FunctionButton" || strParentType == "NavigationButton")
						{
							strParentType = "Button";
						}
						strResourceID  = "CommunicationObject_" + strParentType + "_" + m_strName;
					}
					string strText = ResFactory.ResourceManager.GetString(strResourceID);
					if (strText == null)
					{
						return "";
					}
					int iSep = strText.IndexOf(";");
					if (iSep < 0)
					{
						return "";
					}
					else
					{
						return strText.Substring(iSep + 1).TrimStart(' ');
					}
				}
				catch (MissingManifestResourceException)
				{
				}
				return "";
			}
		}

		[Browsable(false)]
		public string DisplayNameAndFunction
		{
			get
			{
				string strDisplayName = DisplayName;
				string strFunction = DisplayFunction;
				// An empty function leaves out the separator, so only the name is shown.
				if (strFunction != null && strFunction.Length > 0)
				{
					return strDisplayName + "; " + strFunction;
				}
				else
				{
					return strDisplayName;
				}
			}
			// Splits at the first semicolon, so "Switch; On/Off" sets name "Switch" and function
			// "On/Off". Without a semicolon the function is cleared. Each part goes through its
			// own setter, so placeholder substitution and notifications apply. Null clears both,
			// and later reads refill them from the resource defaults.
			set
			{
				if (value == null)
				{
					DisplayName = null;
					DisplayFunction = null;
				}
				else
				{
					int iSep = value.IndexOf(";");
					if (iSep < 0)
					{
						DisplayName = value;
						DisplayFunction = "";
					}
					else
					{
						DisplayName = value.Substring(0, iSep);
						DisplayFunction = value.Substring(iSep + 1).TrimStart(' ');
					}
				}
			}
		}

		[DisplayOrder(102), LocalizedText("ElementCommunicationObject_Number", "0|PropCategory_General")]
		public string Number
		{
			get
			{
				// An empty string when no index is assigned. Internal objects get an int/ prefix,
				// for example int/5.
				if (ObjectIndex < 0)
				{
					return "";
				}
				else if (Internal)
				{
					// Special notation for internal communication objects
					return "int/" + ObjectIndex.ToString();
				}
				else
				{
					return ObjectIndex.ToString();
				}
			}
		}

		[DefaultValue(true), DisplayOrder(200), LocalizedText("ElementCommunicationObject_CommunicationEnabled", "1|PropCategory_Function")]
		public bool CommunicationEnabled
		{
			get
			{
				return m_boCommunicationEnabled;
			}
			// Notifies only on a real change. All flag and priority setters follow this pattern.
			set
			{
				if (!value.Equals(m_boCommunicationEnabled))
				{
					bool boOldValue = m_boCommunicationEnabled;
					m_boCommunicationEnabled = value;
					PropertyChanged("CommunicationEnabled", boOldValue, m_boCommunicationEnabled);
				}
			}
		}

		[DisplayOrder(210), LocalizedText("ElementCommunicationObject_ReadEnabled", "1|PropCategory_Function")]
		public bool ReadEnabled
		{
			get
			{
				return m_boReadEnabled;
			}
			set
			{
				if (!value.Equals(m_boReadEnabled))
				{
					bool boOldValue = m_boReadEnabled;
					m_boReadEnabled = value;
					PropertyChanged("ReadEnabled", boOldValue, m_boReadEnabled);
				}
			}
		}

		[DisplayOrder(220), LocalizedText("ElementCommunicationObject_WriteEnabled", "1|PropCategory_Function")]
		public bool WriteEnabled
		{
			get
			{
				return m_boWriteEnabled;
			}
			set
			{
				if (!value.Equals(m_boWriteEnabled))
				{
					bool boOldValue = m_boWriteEnabled;
					m_boWriteEnabled = value;
					PropertyChanged("WriteEnabled", boOldValue, m_boWriteEnabled);
				}
			}
		}

		[DisplayOrder(230), LocalizedText("ElementCommunicationObject_TransmissionEnabled", "1|PropCategory_Function")]
		public bool TransmissionEnabled
		{
			get
			{
				return m_boTransmissionEnabled;
			}
			set
			{
				if (!value.Equals(m_boTransmissionEnabled))
				{
					bool boOldValue = m_boTransmissionEnabled;
					m_boTransmissionEnabled = value;
					PropertyChanged("TransmissionEnabled", boOldValue, m_boTransmissionEnabled);
				}
			}
		}

		[DisplayOrder(240), LocalizedText("ElementCommunicationObject_UpdateEnabled", "1|PropCategory_Function")]

		public bool UpdateEnabled
		{
			get
			{
				return m_boUpdateEnabled;
			}
			set
			{
				if (!value.Equals(m_boUpdateEnabled))
				{
					bool boOldValue = m_boUpdateEnabled;
					m_boUpdateEnabled = value;
					PropertyChanged("UpdateEnabled", boOldValue, m_boUpdateEnabled);
				}
			}
		}

		[DefaultValue(TransmissionPriority.Low), DisplayOrder(250), LocalizedText("ElementCommunicationObject_TransmissionPriority", "1|PropCategory_Function")]
		public TransmissionPriority TransmissionPriority
		{
			get
			{
				return m_enTransmissionPriority;
			}
			set
			{
				if (!value.Equals(m_enTransmissionPriority))
				{
					TransmissionPriority enOldValue = m_enTransmissionPriority;
					m_enTransmissionPriority = value;
					PropertyChanged("TransmissionPriority", enOldValue, m_enTransmissionPriority);
				}
			}
		}

		/// <summary>
		/// Fixed at construction or load; no setter exists.
		/// </summary>
		[DisplayOrder(300), ReadOnly(true), LocalizedText("ElementCommunicationObject_Length", "0|PropCategory_General")]
		public CommunicationObjectLength Length
		{
			get
			{
				return m_enLength;
			}
		}

		[Browsable(false)]
		public short DatapointType
		{
			get
			{
				return m_swDPType;
			}
		}

		[Browsable(false)]
		public short DatapointSubType
		{
			get
			{
				return m_swDPSubType;
			}
		}

		/// <summary>
		/// The subtype is padded to three digits: type 1 with subtype 1 gives "1.001", subtype -1
		/// gives "1.*", and type 0 gives an empty string.
		/// </summary>
		[DisplayOrder(310), LocalizedText("ElementCommunicationObject_DatapointType", "0|PropCategory_General"), ReadOnly(true)]
		public string DatapointTypeText
		{
			get
			{
				if (DatapointType > 0)
				{
					if (DatapointSubType >= 0)
					{
						return string.Format("{0}.{1:000}", DatapointType, DatapointSubType);
					}
					else
					{
						return string.Format("{0}.*", DatapointType);
					}
				}
				else
				{
					return "";
				}
			}
		}

		[Browsable(false)]
		public bool Internal
		{
			get
			{
				return m_boInternal;
			}
		}

		[Browsable(false)]
		public short ObjectIndex
		{
			get
			{
				return m_swObjectIndex;
			}
			// Assigning an index raises no PropertyChanged notification.
			set
			{
				m_swObjectIndex = value;
			}
		}

		[Browsable(false), DisplayOrder(410), LocalizedText("ElementCommunicationObject_GroupAddresses", "1|PropCategory_Function")]
		public GroupAddress[] GroupAddresses
		{
			// Returns a new array each call, so editing it does not change the links. Use
			// AddGroupAddress and RemoveGroupAddress to change them.
			get
			{
				if (m_aclGroupAddresses == null)
				{
					m_aclGroupAddresses = new ArrayList();
				}
				return (GroupAddress[])m_aclGroupAddresses.ToArray(typeof(GroupAddress));
			}
		}

		[Browsable(false)]
		internal byte TypeCode
		{
			get
			{
				// The numeric value of the length enum.
				return (byte)m_enLength;
			}
		}

		[Browsable(false)]
		internal byte Flags
		{
			// Packs the state into one byte: 0x04 communication, 0x08 read, 0x10 write, 0x40
			// transmission, 0x80 update, and the priority's value in the low bits. For example,
			// communication, read and transmission with a priority value of 0 give 0x04|0x08|0x40
			// = 0x4C.
			get
			{
				return (byte)
					((CommunicationEnabled ? 0x04 : 0) |
					(ReadEnabled ? 0x08 : 0) |
					(WriteEnabled ? 0x10 : 0) |
					(TransmissionEnabled ? 0x40 : 0) |
					(UpdateEnabled ? 0x80 : 0) |
					(byte)TransmissionPriority);
			}
			// Each part goes through its setter, so every changed flag notifies separately. The
			// priority takes only the low two bits.
			set
			{
				CommunicationEnabled = ((value & 0x04) != 0);
				ReadEnabled = ((value & 0x08) != 0);
				WriteEnabled = ((value & 0x10) != 0);
				TransmissionEnabled = ((value & 0x40) != 0);
				UpdateEnabled = ((value & 0x80) != 0);
				TransmissionPriority = (TransmissionPriority)(value & 0x03);
			}
		}

		/// <summary>
		/// Adds as a non-sending association at the end of the list.
		/// </summary>
		public void AddGroupAddress(GroupAddress clGroupAddress)
		{
			AddGroupAddress(clGroupAddress, false);
		}

		/// <summary>
		/// Checks run in this order: internal/external must match, the address must not already be
		/// linked, and its length must equal this object's or be SizeUnknown. Each failure throws
		/// ArgumentException before any state changes. With boSending the address goes to index 0
		/// and becomes the sending association.
		/// </summary>
		public void AddGroupAddress(GroupAddress clGroupAddress, bool boSending)
		{
			if (Internal != clGroupAddress.Internal)
			{
				throw new ArgumentException(clGroupAddress.Internal ? "Message_CannotLinkGroupAddressInt" : "Message_CannotLinkGroupAddressExt");
			}
			if (m_aclGroupAddresses == null)
			{
				m_aclGroupAddresses = new ArrayList();
			}
			if (m_aclGroupAddresses.Contains(clGroupAddress))
			{
				throw new ArgumentException();
			}
			if (clGroupAddress.Length != CommunicationObjectLength.SizeUnknown && clGroupAddress.Length != Length)
			{
				throw new ArgumentException(string.Format(ResFactory.ResourceManager.GetString("Message_CannotLinkGroupAddressOfLength"), clGroupAddress.Length, Length));
			}
			if (boSending)
			{
				m_aclGroupAddresses.Insert(0, clGroupAddress);
			}
			else
			{
				m_aclGroupAddresses.Add(clGroupAddress);
			}
			// Attach GA to this CO
			clGroupAddress.InternalAddCommunicationObject(this);
			// Undo and device notifications run only when a parent is set. An undo unit is
			// recorded only while the undo manager is enabled.
			if (m_clParent != null)
			{
				UndoManager clUndoManager = m_clParent.UndoManager;
				if (clUndoManager != null && clUndoManager.Enabled)
				{
					clUndoManager.Add(new AddAssociationUndoUnit(this, clGroupAddress));
				}
				Root clRoot = m_clParent.Root;
				if (clRoot != null && clRoot.Device != null)
				{
					// Both sides are reported because the link changed both lists.
					clRoot.Device.CommunicationObjectPropertyChanged(this, "GroupAddresses", null, null, false);
					clRoot.Device.GroupAddressPropertyChanged(clGroupAddress, "CommunicationObjects", null, null, false);
				}
			}
		}

		public void RemoveGroupAddress(GroupAddress clGroupAddress)
		{
			// Addresses that are not linked are ignored without error.
			if (m_aclGroupAddresses == null)
			{
				return;
			}
			if (!m_aclGroupAddresses.Contains(clGroupAddress))
			{
				return;
			}
			// Records whether the removed address was at index 0, so the undo unit can restore it
			// as sending.
			bool boWasSending = (clGroupAddress == m_aclGroupAddresses[0]);
			m_aclGroupAddresses.Remove(clGroupAddress);
			// Detach GA from this CO
			clGroupAddress.InternalRemoveCommunicationObject(this);
			if (m_clParent != null)
			{
				UndoManager clUndoManager = m_clParent.UndoManager;
				if (clUndoManager != null && clUndoManager.Enabled)
				{
					clUndoManager.Add(new DeleteAssociationUndoUnit(this, clGroupAddress, boWasSending));
				}
				Root clRoot = m_clParent.Root;
				if (clRoot != null && clRoot.Device != null)
				{
					clRoot.Device.CommunicationObjectPropertyChanged(this, "GroupAddresses", null, null, false);
					clRoot.Device.GroupAddressPropertyChanged(clGroupAddress, "CommunicationObjects", null, null, false);
				}
			}
		}

		public void RemoveAllGroupAddresses()
		{
			if (m_aclGroupAddresses == null)
			{
				return;
			}
			// Always removes index 0, so each entry takes the full path with undo unit and
			// notifications. Each call removes one entry, so the loop ends.
			while(m_aclGroupAddresses.Count > 0)
			{
				RemoveGroupAddress((GroupAddress)m_aclGroupAddresses[0]);
			}
		}

		/// <summary>
		/// Passes the old and new values with true as the last argument, unlike the association
		/// notifications, which pass nulls and false. The parent is read directly, so one must be
		/// set.
		/// </summary>
		protected void PropertyChanged(string strProperty, Object clOldValue, Object clNewValue)
		{
			Root clRoot = m_clParent.Root;
			if (clRoot != null && clRoot.Device != null)
			{
				clRoot.Device.CommunicationObjectPropertyChanged(this, strProperty, clOldValue, clNewValue, true);
			}
		}

		/// <summary>
		/// Maps a datapoint main type to a length, for example 9 to Size2Byte and 16 to Size14Byte.
		/// Any type not listed, including 0, throws ArgumentException.
		/// </summary>
		private static CommunicationObjectLength LengthFromDatapointType(short swDPType)
		{
			switch (swDPType)
			{
				case 1:
					return CommunicationObjectLength.Size1Bit;
				case 2:
					return CommunicationObjectLength.Size2Bit;
				case 3:
					return CommunicationObjectLength.Size4Bit;
				case 4:
				case 5:
				case 6:
				case 18:
				case 20:
					return CommunicationObjectLength.Size1Byte;
				case 7:
				case 8:
				case 9:
					return CommunicationObjectLength.Size2Byte;
				case 10:
				case 11:
					return CommunicationObjectLength.Size3Byte;
				case 12:
				case 13:
				case 14:
				case 15:
					return CommunicationObjectLength.Size4Byte;
				case 16:
					return CommunicationObjectLength.Size14Byte;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Reads the keys that GetObjectData writes. m_clParent stays null until InternalSetParent
		/// assigns it.
		/// </summary>
		protected CommunicationObject(SerializationInfo clInfo, StreamingContext clContext)
		{
			if (clInfo == null)
			{
				throw new ArgumentNullException();
			}

			m_strName = clInfo.GetString("Name");
			m_boInternal = clInfo.GetBoolean("Internal");
			m_strDisplayName = clInfo.GetString("DisplayName");
			m_strDisplayFunction = clInfo.GetString("DisplayFunction");
			m_swDPType = clInfo.GetInt16("DPType");
			// A DPType above 0 recomputes the length from the type and reads the subtype.
			// Otherwise the stored Length byte is used and the subtype is -1.
			if (m_swDPType > 0)
			{
				m_enLength = LengthFromDatapointType(m_swDPType);
				m_swDPSubType = clInfo.GetInt16("DPSubType");
			}
			else
			{
				m_enLength = (CommunicationObjectLength)clInfo.GetByte("Length");
				m_swDPSubType = -1;
			}
			m_boCommunicationEnabled = clInfo.GetBoolean("CommunicationEnabled");
			m_boReadEnabled = clInfo.GetBoolean("ReadEnabled");
			m_boWriteEnabled = clInfo.GetBoolean("WriteEnabled");
			m_boTransmissionEnabled = clInfo.GetBoolean("TransmissionEnabled");
			m_boUpdateEnabled = clInfo.GetBoolean("UpdateEnabled");
			// Data saved before the priority was stored has none; it then loads as Low.
			m_enTransmissionPriority = TransmissionPriority.Low;
			try
			{
				m_enTransmissionPriority = (TransmissionPriority)clInfo.GetByte("TransmissionPriority");
			}
			catch (SerializationException)
			{
			}

			DeserializationContext clDeserializationContext = clContext.Context as DeserializationContext;
			// Default flags are stored only from serialize version 2 onward. Older data leaves
			// them false.
			if (clDeserializationContext != null && clDeserializationContext.SerializeVersion >= 2)
			{
				m_boDefaultReadEnabled = clInfo.GetBoolean("DefaultReadEnabled");
				m_boDefaultWriteEnabled = clInfo.GetBoolean("DefaultWriteEnabled");
				m_boDefaultTransmissionEnabled = clInfo.GetBoolean("DefaultTransmissionEnabled");
				m_boDefaultUpdateEnabled = clInfo.GetBoolean("DefaultUpdateEnabled");
			}

			m_clDeserializedAssociations = null;
			bool boDeserializeGroupAddresses = false;
			// Group addresses are read on Load, on Import or Merge only when the import options
			// ask for internal group addresses, and never without a DeserializationContext.
			if (clDeserializationContext != null)
			{
				if (clDeserializationContext.Type == DeserializationType.Import || clDeserializationContext.Type == DeserializationType.Merge)
				{
					boDeserializeGroupAddresses = clDeserializationContext.ImportOptions.WithInternalGroupAddresses;
				}
				else if (clDeserializationContext.Type == DeserializationType.Load)
				{
					boDeserializeGroupAddresses = true;
				}
			}
			if (boDeserializeGroupAddresses)
			{
				try
				{
					// A missing key is tolerated. Linking waits for OnDeserialization, which the
					// formatter calls after the whole graph is deserialized.
					m_clDeserializedAssociations = (ArrayList)clInfo.GetValue("GroupAddresses", typeof(ArrayList));
				}
				catch (SerializationException)
				{
				}
			}

			// The context is kept only when there are associations to link.
			if (m_clDeserializedAssociations != null)
			{
				m_clDeserializationContext = clDeserializationContext;
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			clInfo.AddValue("Name", m_strName);
			clInfo.AddValue("Internal", m_boInternal);
			clInfo.AddValue("DisplayName", m_strDisplayName);
			clInfo.AddValue("DisplayFunction", m_strDisplayFunction);
			clInfo.AddValue("DPType", m_swDPType);
			// Writes DPSubType or Length depending on DPType, matching what the reader expects.
			if (m_swDPType > 0)
			{
				clInfo.AddValue("DPSubType", m_swDPSubType);
			}
			else
			{
				clInfo.AddValue("Length", (byte)m_enLength);
			}
			clInfo.AddValue("CommunicationEnabled", m_boCommunicationEnabled);
			clInfo.AddValue("ReadEnabled", m_boReadEnabled);
			clInfo.AddValue("WriteEnabled", m_boWriteEnabled);
			clInfo.AddValue("TransmissionEnabled", m_boTransmissionEnabled);
			clInfo.AddValue("UpdateEnabled", m_boUpdateEnabled);
			clInfo.AddValue("TransmissionPriority", (byte)m_enTransmissionPriority);
			clInfo.AddValue("DefaultReadEnabled", m_boDefaultReadEnabled);
			clInfo.AddValue("DefaultWriteEnabled", m_boDefaultWriteEnabled);
			clInfo.AddValue("DefaultTransmissionEnabled", m_boDefaultTransmissionEnabled);
			clInfo.AddValue("DefaultUpdateEnabled", m_boDefaultUpdateEnabled);
			// Group addresses are written as-is with a null context, as null when export options
			// exclude internal addresses, and not at all for any other context.
			if (clContext.Context is Device.ExportOptions)
			{
				Device.ExportOptions clOptions = (Device.ExportOptions)clContext.Context;
				clInfo.AddValue("GroupAddresses", clOptions.WithInternalGroupAddresses ? m_aclGroupAddresses : null);
			}
			else if (clContext.Context == null)
			{
				clInfo.AddValue("GroupAddresses", m_aclGroupAddresses);
			}
		}

		/// <summary>
		/// On Merge, each stored address is looked up by complete address among the device's
		/// internal group addresses. If none is found, a new one is created with the copied name
		/// and description. In other cases the stored object is used and, when import data is
		/// present, placed in its tree.
		/// </summary>
		public void OnDeserialization(Object sender)
		{
			if (m_clDeserializedAssociations != null)
			{
				foreach (GroupAddress clG in m_clDeserializedAssociations)
				{
					GroupAddress clGroupAddress = null;
					if (m_clDeserializationContext.Type == DeserializationType.Merge)
					{
						Device clDevice = m_clDeserializationContext.Device;
						clGroupAddress = clDevice.FindInternalGroupAddress(clG.CompleteAddress);
						if (clGroupAddress == null)
						{
							clGroupAddress = new GroupAddress(clG.CompleteAddress, true);
							clGroupAddress.Name = clG.Name;
							clGroupAddress.Description = clG.Description;
							clDevice.InternalGroupAddresses.Add(clGroupAddress);
						}
					}
					else
					{
						clGroupAddress = clG;

						ImportExportData clData = m_clDeserializationContext.ImportData;
						if (clData != null)
						{
							clData.EnsureGroupAddressInTree(clGroupAddress);
						}
					}

					try
					{
						// Addresses are added as non-sending in stored order, so on an empty list
						// the first stored address ends up at index 0 again. Failures are
						// collected as non-fatal, so the remaining links still go through.
						AddGroupAddress(clGroupAddress);
					}
					catch (Exception e)
					{
						m_clDeserializationContext.AddNonFatalException(e);
					}
				}
			}

			// Cleared so that a repeated callback does nothing.
			m_clDeserializedAssociations = null;
			m_clDeserializationContext = null;
		}

		internal void InternalSetParent(Element clElement)
		{
			// No notification or undo is recorded.
			m_clParent = clElement;
		}

		/// <summary>
		/// Swaps the address at the given index in place, keeping its position and its sending role
		/// at index 0, and updates both addresses' back-links. Unlike AddGroupAddress, this records
		/// no undo unit and sends no notification.
		/// </summary>
		internal void ReplaceExternalGroupAddress(int sdwIndex, GroupAddress clGroupAddress)
		{
			GroupAddress clOldGroupAddress = (GroupAddress)m_aclGroupAddresses[sdwIndex];
			m_aclGroupAddresses[sdwIndex] = clGroupAddress;
			clOldGroupAddress.InternalRemoveCommunicationObject(this);
			clGroupAddress.InternalAddCommunicationObject(this);
		}

		/// <summary>
		/// Found by the component model through its ShouldSerialize naming convention. A flag
		/// counts as changed only when it differs from its per-instance default.
		/// </summary>
		private bool ShouldSerializeReadEnabled()
		{
			return m_boReadEnabled != m_boDefaultReadEnabled;
		}

		private bool ShouldSerializeWriteEnabled()
		{
			return m_boWriteEnabled != m_boDefaultWriteEnabled;
		}

		private bool ShouldSerializeTransmissionEnabled()
		{
			return m_boTransmissionEnabled != m_boDefaultTransmissionEnabled;
		}

		private bool ShouldSerializeUpdateEnabled()
		{
			return m_boUpdateEnabled != m_boDefaultUpdateEnabled;
		}

		/// <summary>
		/// Supplies a DefaultValue attribute for the four R/W/T/U flags built from the per-instance
		/// defaults, which vary per object and so can't be fixed attributes. Returns null for every
		/// other property.
		/// </summary>
		protected Attribute[] GetAdditionalAttributes(PropertyDescriptor clDescr)
		{
			Attribute additionalAttribute = null;
			if (clDescr.Name == "ReadEnabled")
			{
				additionalAttribute = new DefaultValueAttribute(m_boDefaultReadEnabled);
			}
			else if (clDescr.Name == "WriteEnabled")
			{
				additionalAttribute = new DefaultValueAttribute(m_boDefaultWriteEnabled);
			}
			else if (clDescr.Name == "TransmissionEnabled")
			{
				additionalAttribute = new DefaultValueAttribute(m_boDefaultTransmissionEnabled);
			}
			else if (clDescr.Name == "UpdateEnabled")
			{
				additionalAttribute = new DefaultValueAttribute(m_boDefaultUpdateEnabled);
			}

			if (additionalAttribute == null)
			{
				return null;
			}
			else
			{
				return new Attribute[] { additionalAttribute };
			}
		}

		/// <summary>
		/// Adds one descriptor per linked address, named GroupAddress[i] and ordered from 1000
		/// upward so they sort after the regular properties. Only index 0 gets a display name, the
		/// sending-association text.
		/// </summary>
		private void AddAssociationPropertyDescriptors(PropertyDescriptorCollection props, Attribute[] attributes)
		{
			if (m_aclGroupAddresses != null)
			{
				for (int i = 0; i < m_aclGroupAddresses.Count; ++i)
				{
					string strPropName = string.Format("GroupAddress[{0}]", i);
					Attribute[] clAttribs = new Attribute[]
					{
						new LocalizedTextAttribute(null, "3|PropCategory_GroupAdresses"),
						new DisplayOrderAttribute(1000 + i)
					};
					ElementPropertyDescriptor clProp = new ElementPropertyDescriptor(strPropName, clAttribs);
					clProp.OverrideDisplayName((i == 0 ? ResFactory.ResourceManager.GetString("ElementCommunicationObject_SendingAssociation") : ""));
					clProp.SetComponentType(typeof(CommunicationObject));
					clProp.SetPropertyType(typeof(GroupAddress));
					props.Add(clProp);
				}
			}
		}
		#region ICustomTypeDescriptor Members

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			// The true argument bypasses custom type descriptors, so these calls don't recurse
			// back into this implementation.
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor acts on this object.
			return this;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// Wraps each reflected descriptor in an ElementPropertyDescriptor, adding the
			// per-instance default where one applies. It then appends the association descriptors
			// and sorts with ElementPropertyComparer.
			PropertyDescriptorCollection origProperties = TypeDescriptor.GetProperties(this, attributes, true);
			PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor prop in origProperties)
			{
				Attribute[] attrs = GetAdditionalAttributes(prop);
				ElementPropertyDescriptor newProp = attrs == null
					? new ElementPropertyDescriptor(prop)
					: new ElementPropertyDescriptor(prop, attrs);
				propertyDescriptors.Add(newProp);
			}

			AddAssociationPropertyDescriptors(propertyDescriptors, attributes);

      return propertyDescriptors.Sort(new ElementPropertyComparer());
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Same as the filtered overload, without an attribute filter.
			PropertyDescriptorCollection origProperties = TypeDescriptor.GetProperties(this, true);
			PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor prop in origProperties)
			{
				Attribute[] attrs = GetAdditionalAttributes(prop);
				ElementPropertyDescriptor newProp = attrs == null
					? new ElementPropertyDescriptor(prop)
					: new ElementPropertyDescriptor(prop, attrs);
				propertyDescriptors.Add(newProp);
			}

			AddAssociationPropertyDescriptors(propertyDescriptors, null);
			
			return propertyDescriptors.Sort(new ElementPropertyComparer());
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType )
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		#endregion
	}
}
