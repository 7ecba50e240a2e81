/*
 * Defines an abstract intermediate element class and a configurable alarm element built on it. The
 * alarm element holds settings for the alert, buzzer, confirmation, pop-up page and history, each
 * exposed as an editor property. Setters that change the visibility of other properties or
 * communication objects run inside an undo transaction and send visibility notifications. Three of
 * those setters first look for group-address bindings on objects that the new value would hide,
 * and cancel the change if deleting those bindings is not approved. CreateImage and LoadFromImage
 * write and read the settings in one fixed order, followed by the index range of the visible
 * communication objects, and Check validates the confirmation text in every language.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ixlavik.TouchPanel2V20.ComponentModel;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Represents a TP function element.
	/// </summary>
	[Serializable]
	public abstract class FunctionElement : Element
	{
		/// <summary>
		/// Parameterless constructor for derived elements that are created in code rather than
		/// deserialized.
		/// </summary>
		protected FunctionElement() 
		{
		}
		/// <summary>
		/// Serialization constructor that passes the stored state through to Element, so that
		/// serializable subclasses can chain to it.
		/// </summary>
		protected FunctionElement(System.Runtime.Serialization.SerializationInfo clInfo, 
			System.Runtime.Serialization.StreamingContext clContext) 
			: base(clInfo, clContext) 
		{
		}
	}

	/// <summary>
	/// Represents an alarm message.
	/// </summary>
	[Serializable]
	[UIImage(UIElementImageIndex.AlarmMessage)]
	[LocalizedText("ElementClass_AlarmMessage")]
	public class AlarmMessage : FunctionElement
	{
		/// <summary>
		/// Every value assigned here matches the DefaultValue attribute on its property, so a
		/// change to either one must be made to both; ConfirmationString has no default and starts
		/// as null.
		/// </summary>
		public AlarmMessage() 
		{
			m_boGeneratePopUp = true;
			m_enAlertDataPointType = DataPointTypeAlert.DPT_1;
			m_enAlertTrigger = OnOffTelegram.On;
			m_boBuzzer = true;
			m_enBuzzerTimeout = BuzzerTimeout.Max5Minutes;
			m_boSendOnConfirmation = true;
			m_enConfirmationValue = OnOffTelegram.Off;
			m_boExternalConfirmation = false;
			m_enExternalConfirmationTrigger = OnOffTelegram.Off;
			// Starts as an empty reference, the same value ResetPageID assigns, so
			// ShouldSerializePageID returns false for a new element.
			m_clPageID = new PageRef();
			m_boHistoryEntry = true;
			m_bMaxEntryCount = 20;
			m_boAppearEntry = true;
			m_boDisAppearEntry = true;
			m_boConfirmationEntry = true;
		}

		[AffectsPropertyVisibility()]
		[DisplayOrder(110)]
		[DefaultValue(true)]
		[LocalizedText("ElementAlarmMessage_GeneratePopUp", "1|PropCategory_Appearance")]
		public bool GeneratePopUp
		{
			get 
			{ 
				return m_boGeneratePopUp; 
			}
			set 
			{
				// Assigning the current value does nothing: no undo unit is opened and no change
				// notification is sent.
				if (object.Equals(value, m_boGeneratePopUp) == false)
				{
					// Groups the field change and the visibility notification into one undo
					// transaction; if either step throws, the transaction is ended as failed and
					// the exception is rethrown.
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						bool boOldValue = m_boGeneratePopUp;
						m_boGeneratePopUp = value;
						PropertyChanged("GeneratePopUp", boOldValue, m_boGeneratePopUp);
						// Needed because the visibility of PageID depends on this flag.
						PropertyVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[LocalizedText("ElementAlarmMessage_AlertDataPointType", "2|PropCategory_Function")]
		[DisplayOrder(200)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[DefaultValue(DataPointTypeAlert.DPT_1)]
		public DataPointTypeAlert AlertDataPointType
		{
			get 
			{ 
				return m_enAlertDataPointType; 
			}
			set 
			{
				if (object.Equals(value, m_enAlertDataPointType) == false)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						// Runs before the field is assigned, so a refusal, which throws
						// OperationAbortedException, leaves the old value in place and the catch
						// block closes the transaction as failed.
						CheckOkToDeleteAssociations("AlertDataPointType", value);
						DataPointTypeAlert enOldValue = m_enAlertDataPointType;
						m_enAlertDataPointType = value;
						PropertyChanged("AlertDataPointType", enOldValue, m_enAlertDataPointType);
						// The data point type controls the visibility of AlertTrigger,
						// ConfirmationValue, ConfirmationString and DisAppearEntry, and of all
						// four alert and acknowledge objects.
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[DisplayOrder(210)]
		[LocalizedText(">ElementAlarmMessage_AlertTrigger", "2|PropCategory_Function")]
		[DefaultValue(OnOffTelegram.On)]
		public OnOffTelegram AlertTrigger
		{
			get 
			{ 
				return m_enAlertTrigger; 
			}
			set 
			{
				// No property or communication object depends on this value, so it is set without
				// an undo transaction or a visibility notification; the same holds for the other
				// setters written in this shorter form.
				if (object.Equals(value, m_enAlertTrigger) == false)
				{
					OnOffTelegram enOldValue = m_enAlertTrigger;
					m_enAlertTrigger = value;
					PropertyChanged("AlertTrigger", enOldValue, m_enAlertTrigger);
				}
			}
		}

		[DisplayOrder(300)]
		[AffectsPropertyVisibility()]
		[DefaultValue(true)]
		[LocalizedText("ElementAlarmMessage_Buzzer", "2|PropCategory_Function")]
		public bool Buzzer
		{
			get 
			{ 
				return m_boBuzzer; 
			}
			set 
			{
				if (object.Equals(value, m_boBuzzer) == false)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						bool boOldValue = m_boBuzzer;
						m_boBuzzer = value;
						PropertyChanged("Buzzer", boOldValue, m_boBuzzer);
						// Refreshes the visibility of BuzzerTimeout, which is shown only while
						// Buzzer is true.
						PropertyVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[DisplayOrder(310)]
		[LocalizedText(">ElementAlarmMessage_BuzzerTimeout", "2|PropCategory_Function")]
		[DefaultValue(BuzzerTimeout.Max5Minutes)]
		public BuzzerTimeout BuzzerTimeout
		{
			get 
			{ 
				return m_enBuzzerTimeout; 
			}
			set 
			{ 
				if (object.Equals(value, m_enBuzzerTimeout) == false)
				{
					BuzzerTimeout enOldValue = m_enBuzzerTimeout;
					m_enBuzzerTimeout = value;
					PropertyChanged("BuzzerTimeout", enOldValue, m_enBuzzerTimeout);
				}
			}
		}

		[DefaultValue(true)]
		[AffectsCommunicationObjectVisibility]
		[DisplayOrder(400)]
		[AffectsPropertyVisibility()]
		[LocalizedText("ElementAlarmMessage_SendOnConfirmation", "2|PropCategory_Function")]
		public bool SendOnConfirmation
		{
			get 
			{ 
				return m_boSendOnConfirmation; 
			}
			set 
			{
				if (object.Equals(value, m_boSendOnConfirmation) == false)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						// Turning this off would hide AckSwitch and AckText, so any group-address
						// bindings on them must be approved for deletion first.
						CheckOkToDeleteAssociations("SendOnConfirmation", value);
						bool boOldValue = m_boSendOnConfirmation;
						m_boSendOnConfirmation = value;
						PropertyChanged("SendOnConfirmation", boOldValue, m_boSendOnConfirmation);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[DisplayOrder(410)]
		[LocalizedText(">ElementAlarmMessage_ConfirmationValue", "2|PropCategory_Function")]
		[DefaultValue(OnOffTelegram.Off)]
		public OnOffTelegram ConfirmationValue
		{
			get 
			{ 
				return m_enConfirmationValue; 
			}
			set 
			{
				if (object.Equals(value, m_enConfirmationValue) == false)
				{
					OnOffTelegram enOldValue = m_enConfirmationValue;
					m_enConfirmationValue = value;
					PropertyChanged("ConfirmationValue", enOldValue, m_enConfirmationValue);
				}
			}
		}

		[DisplayOrder(420)]
		[LocalizedText(">ElementAlarmMessage_ConfirmationString", "2|PropCategory_Function")]
		public TextRef ConfirmationString
		{
			get 
			{ 
				return m_clConfirmationString; 
			}
			set 
			{
				// The static object.Equals also handles null on either side, so this reference may
				// be set to or from null.
				if (object.Equals(value, m_clConfirmationString) == false)
				{
					TextRef clOldValue = m_clConfirmationString;
					m_clConfirmationString = value;
					PropertyChanged("ConfirmationString", clOldValue, m_clConfirmationString);
				}
			}
		}

		[DefaultValue(false)]
		[DisplayOrder(450)]
		[LocalizedText("ElementAlarmMessage_ExternalConfirmation", "2|PropCategory_Function")]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility]
		public bool ExternalConfirmation
		{
			get 
			{ 
				return m_boExternalConfirmation; 
			}
			set 
			{
				if (object.Equals(value, m_boExternalConfirmation) == false)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						// Turning this off would hide AckExt, so any bindings on it are checked
						// first.
						CheckOkToDeleteAssociations("ExternalConfirmation", value);
						bool boOldValue = m_boExternalConfirmation;
						m_boExternalConfirmation = value;
						PropertyChanged("ExternalConfirmation", boOldValue, m_boExternalConfirmation);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[LocalizedText(">ElementAlarmMessage_ExternalConfirmationTrigger", "2|PropCategory_Function")]
		[DefaultValue(OnOffTelegram.Off)]
		[DisplayOrder(460)]
		public OnOffTelegram ExternalConfirmationTrigger
		{
			get 
			{ 
				return m_enExternalConfirmationTrigger; 
			}
			set 
			{
				if (object.Equals(value, m_enExternalConfirmationTrigger) == false)
				{
					OnOffTelegram enOldValue = m_enExternalConfirmationTrigger;
					m_enExternalConfirmationTrigger = value;
					PropertyChanged("ExternalConfirmationTrigger", enOldValue, m_enExternalConfirmationTrigger);
				}
			}
		}

		[DisplayOrder(470)]
		[LocalizedText("ElementAlarmMessage_PageID", "2|PropCategory_Function")]
		[EditorIncludeNullRef()]
		public PageRef PageID
		{
			get 
			{
				return m_clPageID; 
			}
			set 
			{
				if (object.Equals(value, m_clPageID) == false)
				{
					PageRef clOldValue = m_clPageID;
					m_clPageID = value;
					PropertyChanged("PageID", clOldValue, m_clPageID);
				}
			}
		}

		[DisplayOrder(500)]
		[AffectsPropertyVisibility()]
		[LocalizedText("ElementAlarmMessage_HistoryEntry", "3|PropCategory_History")]
		[DefaultValue(true)]
		public bool HistoryEntry
		{
			get 
			{ 
				return m_boHistoryEntry; 
			}
			set 
			{
				if (object.Equals(value, m_boHistoryEntry) == false)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try 
					{
						bool boOldValue = m_boHistoryEntry;
						m_boHistoryEntry = value;
						PropertyChanged("HistoryEntry", boOldValue, m_boHistoryEntry);
						// HistoryEntry controls whether MaxEntryCount, AppearEntry,
						// ConfirmationEntry and DisAppearEntry are shown.
						PropertyVisibilityChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		[DisplayOrder(510)]
		[DefaultValue((byte)20)]
		[LocalizedText(">ElementAlarmMessage_MaxEntryCount", "3|PropCategory_History")]
		[Range((byte)1, (byte)100)]
		public byte MaxEntryCount
		{
			get 
			{ 
				return m_bMaxEntryCount; 
			}
			set 
			{ 
				// The allowed range of 1 to 100 matches the Range attribute; the check comes
				// before the equality test, so an out-of-range value is reported even when it
				// equals the current value.
				if ((value < 1) || (value > 100))
				{
					ReportPropertyOutOfRange("MaxEntryCount", value);
				}
				if (object.Equals(value, m_bMaxEntryCount) == false)
				{
					byte bOldValue = m_bMaxEntryCount;
					m_bMaxEntryCount = value;
					PropertyChanged("MaxEntryCount", bOldValue, m_bMaxEntryCount);
				}
			}
		}

		[DefaultValue(true)]
		[DisplayOrder(520)]
		[LocalizedText(">ElementAlarmMessage_AppearEntry", "3|PropCategory_History")]
		public bool AppearEntry
		{
			get 
			{ 
				return m_boAppearEntry; 
			}
			set 
			{
				if (object.Equals(value, m_boAppearEntry) == false)
				{
					bool boOldValue = m_boAppearEntry;
					m_boAppearEntry = value;
					PropertyChanged("AppearEntry", boOldValue, m_boAppearEntry);
				}
			}
		}

		[DefaultValue(true)]
		[DisplayOrder(530)]
		[LocalizedText(">ElementAlarmMessage_DisAppearEntry", "3|PropCategory_History")]
		public bool DisAppearEntry
		{
			get 
			{ 
				return m_boDisAppearEntry; 
			}
			set 
			{
				if (object.Equals(value, m_boDisAppearEntry) == false)
				{
					bool boOldValue = m_boDisAppearEntry;
					m_boDisAppearEntry = value;
					PropertyChanged("DisAppearEntry", boOldValue, m_boDisAppearEntry);
				}
			}
		}

		[DefaultValue(true)]
		[DisplayOrder(540)]
		[LocalizedText(">ElementAlarmMessage_ConfirmationEntry", "3|PropCategory_History")]
		public bool ConfirmationEntry
		{
			get 
			{ 
				return m_boConfirmationEntry; 
			}
			set 
			{
				if (object.Equals(value, m_boConfirmationEntry) == false)
				{
					bool boOldValue = m_boConfirmationEntry;
					m_boConfirmationEntry = value;
					PropertyChanged("ConfirmationEntry", boOldValue, m_boConfirmationEntry);
				}
			}
		}

		/// <summary>
		/// Found by System.ComponentModel through the Reset and ShouldSerialize naming convention,
		/// so these methods can stay private; the reset goes through the setter and therefore
		/// raises a change notification.
		/// </summary>
		private void ResetPageID()
		{
			PageID = new PageRef();
		}

		private bool ShouldSerializePageID()
		{
			// A null or empty page reference is treated as the default and is not serialized.
			return ((PageID != null) && (PageID.IsEmpty == false));
		}

		/// <remarks>
		/// Automatically adds a standard caption to the list of text references
		/// for this element. 
		/// </remarks>
		public override void InitializeCaption()
		{
			// If the root, its device or the text resource manager is missing, the method returns
			// and leaves Caption unchanged.
			Root clRootElement = Root;
			if (clRootElement == null)
			{
				return;
			}
			if (clRootElement.Device == null)
			{
				return;
			}
			TextResourceManager clTextResourceManager = clRootElement.Device.TextResourceManager;
			if (clTextResourceManager == null)
			{
				return;
			}
			// The standard caption is built under the global uniqueness rule, and the text
			// resource returned for it becomes the new Caption.
			string strCaption = GetStdCaption(clTextResourceManager, UniquenessRule.Global);
			Caption = clTextResourceManager.FindOrAddTextResource(strCaption);
		}

		protected override void CreateExternalCommunicationObjects()
		{
			// These names are matched as literal strings in IsCommunicationObjectVisible and
			// CheckOkToDeleteAssociations, so renaming one here means updating both of those
			// methods.
			m_aclExternalCommunicationObjects = new CommunicationObject[]
				{
					new CommunicationObject(this, "AlertSwitch", false, 1, 1, "WU"), 
					new CommunicationObject(this, "AlertText", false, 16, 1, "WU"),
					new CommunicationObject(this, "AckSwitch", false, 1, 1, "T"), 
					new CommunicationObject(this, "AckText", false, 16, 1, "T"),
					new CommunicationObject(this, "AckExt", false, 1, 1, "WU")
				};
		}

		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			// If the base class hides a property, that decision always wins. Example: with
			// AlertDataPointType set to DPT_16 and SendOnConfirmation true, ConfirmationString is
			// shown while ConfirmationValue, AlertTrigger and DisAppearEntry are hidden.
			if (base.IsPropertyVisible(prop) == false)
			{
				return false;
			}
			else if (prop.Name == "AlertTrigger")
			{
				// AlertTrigger only visible if AlertDataPointType == DPT_1
				return AlertDataPointType == DataPointTypeAlert.DPT_1;
			}
			else if (prop.Name == "BuzzerTimeout")
			{
				// BuzzerTimeout only visible if Buzzer == true
				return Buzzer;
			}
			else if (prop.Name == "ConfirmationValue")
			{
				// ConfirmationValue only visible if SendOnConfirmation == true and AlertDataPointType == DPT_1
				return (SendOnConfirmation && (AlertDataPointType == DataPointTypeAlert.DPT_1));
			}
			else if (prop.Name == "ConfirmationString")
			{
				// ConfirmationString only visible if SendOnConfirmation == true and AlertDataPointType == DPT_16
				return (SendOnConfirmation && (AlertDataPointType == DataPointTypeAlert.DPT_16));
			}
			else if (prop.Name == "ExternalConfirmationTrigger")
			{
				// ExternalConfirmationTrigger only visible if ExternalConfirmation == true
				return ExternalConfirmation;
			}
			else if ((prop.Name == "MaxEntryCount") || (prop.Name == "AppearEntry") ||
				(prop.Name == "ConfirmationEntry"))
			{
				// MaxEntryCount, AppearEntry, ConfirmationEntry only visible if HistoryEntry == true
				return HistoryEntry;
			}
			else if (prop.Name == "DisAppearEntry")
			{
				// DisappearEntry only visible if HistoryEntry == true and AlertDataPointType == DPT_1
				return (HistoryEntry && (AlertDataPointType == DataPointTypeAlert.DPT_1));
			}
			else if (prop.Name == "PageID")
			{
				// PageID only visible if GeneratePopUp == true
				return GeneratePopUp;
			}
			// Properties not named above keep the visibility returned by the base class.
			return true;
		}

		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			// Example: with DPT_1, SendOnConfirmation true and ExternalConfirmation false, only
			// AlertSwitch and AckSwitch are visible. The base class is not consulted here.
			if (co.Name == "AlertSwitch")
			{
				// AlertSwitch only visible if AlertDataPointType == DPT_1
				return (AlertDataPointType == DataPointTypeAlert.DPT_1);
			}
			else if (co.Name == "AlertText")
			{
				// AlertText only visible if AlertDataPointType == DPT_16
				return (AlertDataPointType == DataPointTypeAlert.DPT_16);
			}
			else if (co.Name == "AckSwitch")
			{
				// AckSwitch only visible if SendOnConfirmation == true and AlertDataPointType == DPT_1
				return (SendOnConfirmation && (AlertDataPointType == DataPointTypeAlert.DPT_1));
			}
			else if (co.Name == "AckText")
			{
				// AckText only visible if SendOnConfirmation == true and AlertDataPointType == DPT_16
				return (SendOnConfirmation && (AlertDataPointType == DataPointTypeAlert.DPT_16));
			}
			else if (co.Name == "AckExt")
			{
				// AckExt only visible if ExternalConfirmation == true
				return ExternalConfirmation;
			}
			// Any other name is treated as visible.
			return true;
		}

		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			// Collects the bound communication objects that the proposed value would hide, before
			// that value is stored.
			ArrayList clList = new ArrayList();

			foreach (CommunicationObject co in CommunicationObjects)
			{
				// Objects without group addresses are skipped, so a change that hides only unbound
				// objects goes ahead without a prompt.
				if (co.GroupAddresses.Length > 0)
				{
					// Example: switching to DPT_16 while AlertSwitch and AckSwitch both have
					// bindings collects both, even when SendOnConfirmation is false and AckSwitch
					// is already hidden.
					if (strProperty == "AlertDataPointType")
					{
						if ((DataPointTypeAlert)value != DataPointTypeAlert.DPT_1)
						{
							if (co.Name == "AlertSwitch" || co.Name == "AckSwitch")
							{
								clList.Add(co);
							}
						}
						if ((DataPointTypeAlert)value != DataPointTypeAlert.DPT_16)
						{
							if (co.Name == "AlertText" || co.Name == "AckText")
							{
								clList.Add(co);
							}
						}
					}
					else if (strProperty == "SendOnConfirmation")
					{
						if ((bool)value == false)
						{
							if (co.Name == "AckSwitch" || co.Name == "AckText")
							{
								clList.Add(co);
							}
						}
					}
					else if (strProperty == "ExternalConfirmation")
					{
						if ((bool)value == false)
						{
							if (co.Name == "AckExt")
							{
								clList.Add(co);
							}
						}
					}
				}
			}
			// If nothing was collected, no approval is requested.
			if (clList.Count > 0)
			{
				if (OkToDeleteAssociations(this, strProperty, 
					(CommunicationObject[])clList.ToArray(typeof(CommunicationObject))) == false)
				{
					// The calling setter catches this exception, ends its undo transaction as
					// failed and rethrows it.
					throw new OperationAbortedException();
				}
			}
		}

		public override void CreateImage(CreateImageContext ctxt)
		{
			// Clears old object indexes before CreateCommunicationObjects assigns new ones for
			// this image.
			InvalidateCommunicationObjectIndexes();
			// The header is written first; the returned start offset is needed at the end so the
			// size can be patched.
			ushort uElementImageStart = ctxt.WriteElementHeader(0, ParamDesc.AlarmMessage);
			ctxt.WriteElementData(Caption);
			ctxt.WriteElementData(GeneratePopUp);
			// Global ObjectIndex is not data; it is part of the element header
			ctxt.WriteElementData((ushort)0xffff);
			ctxt.WriteElementData((byte)AlertDataPointType);
			ctxt.WriteElementData((byte)AlertTrigger);
			ctxt.WriteElementData(Buzzer);
			ctxt.WriteElementData((byte)BuzzerTimeout);
			ctxt.WriteElementData(SendOnConfirmation);
			ctxt.WriteElementData((byte)ConfirmationValue);
			ctxt.WriteElementData(ConfirmationString);
			ctxt.WriteElementData(ExternalConfirmation);
			ctxt.WriteElementData((byte)ExternalConfirmationTrigger);
			ctxt.WriteElementData(PageID);
			ctxt.WriteElementData(HistoryEntry);
			// Widened to a word in the image; LoadFromImage reads a word and narrows it back to a
			// byte.
			ctxt.WriteElementData((ushort)MaxEntryCount);
			ctxt.WriteElementData(AppearEntry);
			ctxt.WriteElementData(DisAppearEntry);
			ctxt.WriteElementData(ConfirmationEntry);
			// Generate list of comm objects
			ushort uGoFrom;
			ushort uGoTo;
			// Only visible objects go into the image, and their index range is written after all
			// the setting data.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out uGoFrom, out uGoTo);
			ctxt.WriteElementData(uGoFrom);
			ctxt.WriteElementData(uGoTo);
			// Patched last because the element's size is known only once every field and the
			// object range have been written.
			ctxt.PatchElementSize(uElementImageStart);
		}

		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// The reads must follow CreateImage's write order exactly; a field added, removed or
			// moved in one method must change in the other too.
			Caption = ctxt.ReadElementDataTextRef();
			// Values are assigned through the property setters, so each one sends a change
			// notification, and the visibility-affecting setters open undo transactions and run
			// their association checks.
			GeneratePopUp = ctxt.ReadElementDataBool();
			// Global ObjectIndex is not data; it is part of the element header
			ctxt.ReadElementDataWord();
			AlertDataPointType = (DataPointTypeAlert)ctxt.ReadElementDataByte();
			AlertTrigger = (OnOffTelegram)ctxt.ReadElementDataByte();
			Buzzer = ctxt.ReadElementDataBool();
			BuzzerTimeout = (BuzzerTimeout)ctxt.ReadElementDataByte();
			SendOnConfirmation = ctxt.ReadElementDataBool();
			ConfirmationValue = (OnOffTelegram)ctxt.ReadElementDataByte();
			ConfirmationString = ctxt.ReadElementDataTextRef();
			ExternalConfirmation = ctxt.ReadElementDataBool();
			ExternalConfirmationTrigger = (OnOffTelegram)ctxt.ReadElementDataByte();
			PageID = ctxt.ReadElementDataPageRef();
			HistoryEntry = ctxt.ReadElementDataBool();
			// The word is narrowed to a byte before the range check in the setter; for example, a
			// stored 300 becomes 44.
			MaxEntryCount = (byte)ctxt.ReadElementDataWord();
			AppearEntry = ctxt.ReadElementDataBool();
			DisAppearEntry = ctxt.ReadElementDataBool();
			ConfirmationEntry = ctxt.ReadElementDataBool();
			ushort uGoFrom = ctxt.ReadElementDataWord();
			ushort uGoTo = ctxt.ReadElementDataWord();
			// Read last so that VisibleCommunicationObjects reflects the data point type and
			// confirmation flags loaded above.
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, uGoFrom, uGoTo);
		}

		public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
		{
			base.Check (clResult, enOptions);
			// A null or empty confirmation string skips all checks beyond those in the base class.
			if (ConfirmationString != null && !ConfirmationString.IsEmpty) 
			{
				Root clRootElement = Root;
				if (clRootElement != null && clRootElement.Device != null)
				{
					TextResourceManager clTextResourceManager = clRootElement.Device.TextResourceManager;
					if (clTextResourceManager != null)
					{
						// Checks the translation at each language index from 0 to LanguageCount -
						// 1; a language with no text is skipped.
						for (ushort u = 0; u < clTextResourceManager.LanguageCount; u++)
						{
							string strText = clTextResourceManager.GetText(ConfirmationString, u);
							if (strText != null)
							{
								// Texts longer than 14 characters are errors: "Alarm confirmed"
								// has 15 characters and is reported. The error message names the
								// caption in the default language.
								if (strText.Length > 14)
								{
									clResult.ReportError(CheckSeverity.Error, this, 
										String.Format(ResFactory.ResourceManager.GetString("Check_AlarmMessageConfirmationStringLength"), 
											clTextResourceManager.GetText(Caption, C.LANG_DEFAULT), strText));
								}
								int iCharsUsedNotInFont = 0;
								for (int i = 0; i < strText.Length; i++)
								{
									char ch = strText[i];
									// Counts characters with code 128 or higher, which lie outside
									// 7-bit ASCII. "Bestätigt" counts 1, so a single text can
									// produce both the length error and this one.
									if (ch >= 128)
									{
										iCharsUsedNotInFont++;
									}
								}
								if (iCharsUsedNotInFont > 0)
								{
									clResult.ReportError(CheckSeverity.Error, this, 
										String.Format(ResFactory.ResourceManager.GetString("Check_AlarmMessageConfirmationStringInvalidChars"), 
											clTextResourceManager.GetText(Caption, C.LANG_DEFAULT), strText, iCharsUsedNotInFont));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deserialization constructor that chains to FunctionElement.
		/// </summary>
		protected AlarmMessage(System.Runtime.Serialization.SerializationInfo clInfo, 
			System.Runtime.Serialization.StreamingContext clContext) 
			: base(clInfo, clContext) 
		{
		}

		/// <summary>
		/// Each field stores exactly one of the properties above; the setters are the only code
		/// that writes the fields after construction.
		/// </summary>
		private bool m_boGeneratePopUp;
		private DataPointTypeAlert m_enAlertDataPointType;
		private OnOffTelegram m_enAlertTrigger;
		private bool m_boBuzzer;
		private BuzzerTimeout m_enBuzzerTimeout;
		private bool m_boSendOnConfirmation;
		private OnOffTelegram m_enConfirmationValue;
		private TextRef m_clConfirmationString;
		private bool m_boExternalConfirmation;
		private OnOffTelegram m_enExternalConfirmationTrigger;
		private PageRef m_clPageID;
		private bool m_boHistoryEntry;
		private byte m_bMaxEntryCount;
		private bool m_boAppearEntry;
		private bool m_boDisAppearEntry;
		private bool m_boConfirmationEntry;
	}
}
