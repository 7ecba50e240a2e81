using System;
using System.Collections;
using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// This function element allows you to insert logical inputs which can output a value
	/// to the KNX/EIB bus.
	/// At the same time, the logical input can be linked with a gate.
	/// Each gate can contain several logic inputs.
	/// </summary>
	[Serializable, LocalizedText("ElementClass_LogicInput"), UIImage(UIElementImageIndex.LogicInput)]
	public class LogicInput : FunctionElement
	{
		#region Public Fields

		/// <summary>
		/// Specifies how the gate input evaluates the 1 and 0 telegrams that occur at
		/// the input.
		/// </summary>
		private InputOutputLogic m_enInputLogic;

		/// <summary>
		/// Specifies in which state the gate input is, when the gate is reset. This setting has
		/// no effect when the gate is in timer or sequence operating mode.
		/// </summary>
		private LogicState m_enStateAfterReset;

		/// <summary>
		/// States whether the logic input is connected via an external address, which applies
		/// across the panel (external), or via an internal address which only applies within
		/// the gate (internal).
		/// </summary>
		private ObjectType m_enObjectType;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LogicInput()
		{
			m_enInputLogic = InputOutputLogic.Normal;
			m_enStateAfterReset = LogicState.Off;
			m_enObjectType = ObjectType.External;

			m_aclInternalCommunicationObjects = new CommunicationObject[] {
				new CommunicationObject(this, "InputInt", true, 0x01, 0x02, "WU")
			};
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies how the gate input evaluates the 1 and 0 telegrams that occur at
		/// the input.
		/// </summary>
		[LocalizedText("ElementLogicInput_InputLogic", "2|PropCategory_Function"),
		DisplayOrder(200), DefaultValue(InputOutputLogic.Normal)]
		public InputOutputLogic InputLogic
		{
			set
			{
				if (!value.Equals(m_enInputLogic))
				{
					// update backing store
					InputOutputLogic enOldValue = m_enInputLogic;
					m_enInputLogic = value;

					// report property change
					PropertyChanged("InputLogic", enOldValue, m_enInputLogic);
				}
			}
			get
			{
				return m_enInputLogic;
			}
		}

		/// <summary>
		/// Specifies in which state the gate input is, when the gate is reset. This setting has
		/// no effect when the gate is in timer or sequence operating mode.
		/// </summary>
		[LocalizedText("ElementLogicInput_StateAfterReset", "2|PropCategory_Function"),
		DisplayOrder(210), DefaultValue(LogicState.Off)]
		public LogicState StateAfterReset
		{
			set
			{
				if (!value.Equals(m_enStateAfterReset))
				{
					// update backing store
					LogicState enOldValue = m_enStateAfterReset;
					m_enStateAfterReset = value;

					// report property change
					PropertyChanged("StateAfterReset", enOldValue, m_enStateAfterReset);
				}
			}
			get
			{
				return m_enStateAfterReset;
			}
		}

		/// <summary>
		/// States whether the logic input is connected via an external address, which applies
		/// across the panel (external), or via an internal address which only applies within
		/// the gate (internal).
		/// </summary>
		[LocalizedText("ElementLogicInput_ObjectType", "2|PropCategory_Function"),
		DisplayOrder(220), DefaultValue(ObjectType.External), AffectsCommunicationObjectVisibility]
		public ObjectType ObjectType
		{
			set
			{
				if (!value.Equals(m_enObjectType))
				{
					// Runs before the change: objects that the new ObjectType would hide, and that
					// have group addresses, need the user's consent; refusing throws and leaves
					// ObjectType unchanged. This setter opens no undo transaction of its own.
					CheckOkToDeleteAssociations("ObjectType", value);

					// update backing store
					ObjectType enOldValue = m_enObjectType;
					m_enObjectType = value;

					// report property change
					PropertyChanged("ObjectType", enOldValue, m_enObjectType);
					CommunicationObjectVisibilityChanged();
				}
			}
			get
			{
				return m_enObjectType;
			}
		}

		#endregion

		#region Protected Methods

		// initialize the element's caption (with a value that is guaranteed to be unique)
		public override void InitializeCaption()
		{
			Root root = Root;
			if (root == null) return;
			if (root.Device == null) return;
			TextResourceManager textResourceManager = root.Device.TextResourceManager;
			if (textResourceManager == null) return;
			// Captions must be unique across the whole panel (Global rule), unlike outputs.
			string strCaption = GetStdCaption(textResourceManager, UniquenessRule.Global);
			Caption = textResourceManager.FindOrAddTextResource(strCaption);
		}

		protected override void CreateExternalCommunicationObjects()
		{
			m_aclExternalCommunicationObjects = new CommunicationObject[] {
				new CommunicationObject(this, "InputExt", false, 0x01, 0x02, "WU")
			};
		}

		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			if (co.Name == "InputExt")
			{
				return (ObjectType == ObjectType.External);
			}
			else if (co.Name ==  "InputInt")
			{
				return (ObjectType == ObjectType.Internal);
			}
			return true;
		}

		#endregion

		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			ArrayList asCoWithAddrToBeDeleted = new ArrayList();

			foreach (CommunicationObject co in CommunicationObjects)
			{
				if (co.GroupAddresses.Length > 0)
				{
					if (strProperty == "ObjectType")
					{
						// Switching to Internal hides "InputExt" and switching to External hides
						// "InputInt"; either hidden object loses its addresses.
						if (((ObjectType) value != ObjectType.External) && (co.Name == "InputExt"))
						{
							asCoWithAddrToBeDeleted.Add(co);
						}
						if (((ObjectType) value != ObjectType.Internal) && (co.Name == "InputInt"))
						{
							asCoWithAddrToBeDeleted.Add(co);
						}
					}
				}
			}
			if (asCoWithAddrToBeDeleted.Count > 0)
			{
				if (!OkToDeleteAssociations(this, strProperty,
					(CommunicationObject[]) asCoWithAddrToBeDeleted.ToArray(
					typeof(CommunicationObject))))
				{
					throw new OperationAbortedException();
				}
			}
		}

		#region Internal Methods

		public override void CreateImage(CreateImageContext ctxt)
		{
			InvalidateCommunicationObjectIndexes();

			// element header
			ushort wOffsObjTableSize = ctxt.WriteElementHeader(0, ParamDesc.LogicInput);

			// element data
			ctxt.WriteElementData(Caption);
			// The field order must match LoadFromImage.
			ctxt.WriteElementData((byte) InputLogic);
			ctxt.WriteElementData((byte) StateAfterReset);
			ctxt.WriteElementData((byte) ObjectType);

			// communication object table
			ushort wObjTableOffset = 0xFFFF;
			ushort wObjTableSize = 0xFFFF;

			// register communication objects or create immediately?
			if (ctxt.m_astRegisterFixUpCommunicationObjectsData != null)
			{
				// are fixed up during final image pass
				ctxt.RegisterFixUpCommunicationObjects(this, ctxt.GetCurrentSize());
			}
			else
			{
				// create immediately
				ctxt.CreateCommunicationObjects(VisibleCommunicationObjects,
					out wObjTableOffset, out wObjTableSize);
			}
			ctxt.WriteElementData(wObjTableOffset);
			ctxt.WriteElementData(wObjTableSize);

			// patch up header
			ctxt.PatchElementSize(wOffsObjTableSize);
		}

		public override void FixUpCommunicationObjects(CreateImageContext ctxt, ushort wOffsObjIndex)
		{
			// fix up communication object table
			ushort wObjTableOffset;
			ushort wObjTableSize;
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects,
				out  wObjTableOffset, out  wObjTableSize);

			// patch table offsets (note that the header is already patched here)
			ctxt.PatchObjectIndexes(wOffsObjIndex, wObjTableOffset, wObjTableSize);
		}

		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// get remaining parameters
			Caption = ctxt.ReadElementDataTextRef();
			InputLogic = (InputOutputLogic) ctxt.ReadElementDataByte();
			StateAfterReset = (LogicState) ctxt.ReadElementDataByte();
			// Set through the setter, so a loaded value that differs from the default may ask for
			// confirmation before addresses are removed.
			ObjectType = (ObjectType) ctxt.ReadElementDataByte();

			// read communication objects
			ushort wObjTableOffset = ctxt.ReadElementDataWord();
			ushort wObjTableSize = ctxt.ReadElementDataWord();
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects,
				wObjTableOffset, wObjTableSize);

		}

		#endregion

		#region Auto-Generated Serialization Support

		protected LogicInput(System.Runtime.Serialization.SerializationInfo clInfo,
			System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}

		#endregion
	}
}
