using System;
using System.Collections;
using System.ComponentModel;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// This function element allows you to insert logical outputs which can output a value
	/// to the KNX/EIB bus.
	/// At the same time, the logical output can be linked with a gate.
	/// </summary>
	[Serializable, LocalizedText("ElementClass_LogicOutput"), UIImage(UIElementImageIndex.LogicOutput)]
	public class LogicOutput : FunctionElement
	{
		#region Public Fields

		/// <summary>
		/// Specifies how the gate input evaluates the 1 and 0 telegrams that occur
		/// when it outputs 1 and 0.
		/// </summary>
		private InputOutputLogic m_enOutputLogic;

		/// <summary>
		/// States whether the logic output is connected via an external address, which applies
		/// across the panel (external), or via an internal address which only applies within
		/// the gate (internal).
		/// </summary>
		private ObjectType m_enObjectType;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LogicOutput()
		{
			m_enOutputLogic = InputOutputLogic.Normal;
			m_enObjectType = ObjectType.External;

			m_aclInternalCommunicationObjects = new CommunicationObject[] {
				new CommunicationObject(this, "OutputInt", true, 0x01, 0x02, "T")
			};
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies how the gate input evaluates the 1 and 0 telegrams that occur
		/// when it outputs 1 and 0.
		/// </summary>
		[LocalizedText("ElementLogicOutput_OutputLogic", "2|PropCategory_Function"),
		DisplayOrder(200), DefaultValue(InputOutputLogic.Normal)]
		public InputOutputLogic OutputLogic
		{
			set
			{
				if (!value.Equals(m_enOutputLogic))
				{
					// update backing store
					InputOutputLogic enOldValue = m_enOutputLogic;
					m_enOutputLogic = value;

					// report property change
					PropertyChanged("OutputLogic", enOldValue, m_enOutputLogic);
				}
			}
			get
			{
				return m_enOutputLogic;
			}
		}

		/// <summary>
		/// States whether the logic output is connected via an external address, which applies
		/// across the panel (external), or via an internal address which only applies within
		/// the gate (internal).
		/// </summary>
		[LocalizedText("ElementLogicOutput_ObjectType", "2|PropCategory_Function"),
		DisplayOrder(210), DefaultValue(ObjectType.External), AffectsCommunicationObjectVisibility]
		public ObjectType ObjectType
		{
			set
			{
				if (!value.Equals(m_enObjectType))
				{
					// Confirmation runs before the change, as for inputs; a refusal throws
					// OperationAbortedException and leaves ObjectType unchanged.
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

		// initialize the element's caption
		public override void InitializeCaption()
		{
			Root root = Root;
			if (root == null) return;
			if (root.Device == null) return;
			TextResourceManager textResourceManager = root.Device.TextResourceManager;
			if (textResourceManager == null) return;
			// UniquenessRule.None: output captions may repeat, unlike gate and input captions.
			string strCaption = GetStdCaption(textResourceManager, UniquenessRule.None);
			Caption = textResourceManager.FindOrAddTextResource(strCaption);
		}

		protected override void CreateExternalCommunicationObjects()
		{
			m_aclExternalCommunicationObjects = new CommunicationObject[] {
				new CommunicationObject(this, "OutputExt", false, 0x01, 0x02, "T")
			};
		}

		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			if (co.Name ==  "OutputExt")
			{
				return (ObjectType == ObjectType.External);
			}
			else if (co.Name == "OutputInt")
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
						// Objects about to become hidden and still holding group addresses are
						// collected for the deletion prompt.
						if (((ObjectType) value != ObjectType.External) && (co.Name == "OutputExt"))
						{
							asCoWithAddrToBeDeleted.Add(co);
						}
						if (((ObjectType) value != ObjectType.Internal) && (co.Name == "OutputInt"))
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
			ushort wOffsObjTableSize = ctxt.WriteElementHeader(0, ParamDesc.LogicOutput);

			// element data
			ctxt.WriteElementData(Caption);
			// The field order must match LoadFromImage.
			ctxt.WriteElementData((byte) OutputLogic);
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
			OutputLogic = (InputOutputLogic) ctxt.ReadElementDataByte();
			ObjectType = (ObjectType) ctxt.ReadElementDataByte();

			// read communication objects
			ushort wObjTableOffset = ctxt.ReadElementDataWord();
			ushort wObjTableSize = ctxt.ReadElementDataWord();
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects,
				wObjTableOffset, wObjTableSize);
		}

		#endregion

		#region Auto-Generated Serialization Support

		protected LogicOutput(System.Runtime.Serialization.SerializationInfo clInfo,
			System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}

		#endregion
	}
}
