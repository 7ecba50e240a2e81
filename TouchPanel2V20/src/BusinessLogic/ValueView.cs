/*
 * Defines ValueView, a visual element that shows one bus value with prefix and postfix texts, a
 * datapoint type, a number format, a factor, an offset, a view format and a touch-update flag.
 * Every setter reports its old and new value through PropertyChanged. The DatapointType, Format
 * and ViewFormat setters also run between StartUndoTransaction and EndUndoTransaction: they commit
 * on success, or pass false and rethrow on an exception. DatapointType decides which of the nine
 * Status communication objects is visible, and which of Format, Factor, Offset and ViewFormat is
 * shown. CreateImage and LoadFromImage write and read the parameters in the same fixed order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	[Serializable]
	[UIImage(UIElementImageIndex.ValueView)]
	[LocalizedText("ElementClass_ValueView")]
	public class ValueView : VisualElement
	{

		/// <summary> Create new instance </summary>
		
		public ValueView()
		{
			// These start values match the DefaultValue attributes and the checks in
			// ShouldSerializeFormat, so a change here must also be made there. m_clPrefix and
			// m_clPostfix are not set and stay null until assigned.
			m_enDatapointType		= DataPointTypeValueView.DPT_9_xxx;
			m_stFormat.ViewLeadingZeros = false;
			m_stFormat.DecimalPlaces = 1;
			m_stFormat.FieldWidth = 5;
			m_flFactor				= 1.0f;
			m_flOffset				= 0.0f;
			m_enViewFormat			= ViewFormat.Percent;
			m_boTouchUpdate			= true;
		}


		#region Value

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>The prefix text</value>

		[DisplayOrder(200)]
		[LocalizedText("ElementValueView_Prefix", "1|PropCategory_Appearance")]
		public TextRef Prefix
		{
			get
			{
				return m_clPrefix;
			}
			set
			{
				// Only a real change raises PropertyChanged, so assigning the current value again
				// records nothing.
				if (value != m_clPrefix)
				{
					TextRef clOldPrefix		= m_clPrefix;
					m_clPrefix				= value;
					PropertyChanged("Prefix", clOldPrefix, m_clPrefix);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>The postfix text</value>

		[DisplayOrder(210)]
		[LocalizedText("ElementValueView_Postfix", "1|PropCategory_Appearance")]
 		public TextRef Postfix
		{
			get
			{
				return m_clPostfix;
			}
			set
			{
				if (value != m_clPostfix)
				{
					TextRef clOldPostfix	= m_clPostfix;
					m_clPostfix				= value;
					PropertyChanged("Postfix", clOldPostfix, m_clPostfix);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Determines the datapoint type, which is used for data exchange with the bus</value>

		[DisplayOrder(300)]
		[LocalizedText("ElementValueView_DatapointType", "2|PropCategory_Function")]
		[AffectsCommunicationObjectVisibility]
		[AffectsPropertyVisibility]
		[System.ComponentModel.DefaultValue(DataPointTypeValueView.DPT_9_xxx)]
		public DataPointTypeValueView DatapointType
		{
			get
			{
				return m_enDatapointType;
			}
			set
			{
				if (value != m_enDatapointType)
				{
					// The transaction is opened first so that any removed associations, the field
					// change and the follow-up notifications form one unit that can be committed
					// or rolled back together.
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try
					{
						// This check runs before the field is assigned. If the user declines, the
						// OperationAbortedException leaves m_enDatapointType unchanged and reaches
						// the catch below.
						CheckOkToDeleteAssociations("DatapointType", value);
						DataPointTypeValueView enOldDatapointType = m_enDatapointType;
						m_enDatapointType = value;
						PropertyChanged("DatapointType", enOldDatapointType, 
							m_enDatapointType);

						// These calls must come after the assignment, because IsPropertyVisible
						// and IsCommunicationObjectVisible read the new DatapointType.
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						DatapointTypeChanged();
						EndUndoTransaction(clUndoUnit, true);
					}
					catch (Exception)
					{
						// Ending with false rolls the transaction back, and the rethrow still
						// passes the exception, such as OperationAbortedException, on to the
						// caller.
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Determines number of digits</value>
		/// <remarks>If FieldWidth is zero and DecimalPlace is set to a non zero value, the 
		/// 	preceding zeros are shown; Chapter 2.7 of ETS Intefaces and Typedefinitions 
		/// 	Version 2.0 describes which values are allowed to means "without decimal
		/// 	point"
		/// </remarks>

		[DisplayOrder(310)]
		[LocalizedText(">ElementValueView_Format", "2|PropCategory_Function")]
		public NumberFormat Format
		{
			get
			{
				return m_stFormat;
			}
			set
			{
				// Equals is used rather than an operator, so the setter is skipped when all parts
				// of the format equal the current one.
				if (!value.Equals(m_stFormat))
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try
					{
						NumberFormat stOldNumberFormat = m_stFormat;
						m_stFormat = value;
						PropertyChanged("Format", stOldNumberFormat, m_stFormat);
						
						FormatChanged();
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

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Factor to convert the value of the underlying object, before showing it</value>
		
		[LocalizedText(">ElementValueView_Factor", "2|PropCategory_Function")]
		[System.ComponentModel.DefaultValue(1.0f)]
		[DisplayOrder(320)]
		public float Factor
		{
			get
			{
				return m_flFactor;
			}
			set
			{
				// With float !=, a NaN never equals the stored value, so assigning NaN always
				// raises PropertyChanged.
				if (value != m_flFactor)
				{
					float flOldFactor	= m_flFactor;
					m_flFactor			= value;
					PropertyChanged("Factor", flOldFactor, m_flFactor);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Offset, which is added to the value of the underlying object,
		///		before showing it</value>
		
		[System.ComponentModel.DefaultValue(0.0f)]
		[DisplayOrder(330)]
		[LocalizedText(">ElementValueView_Offset", "2|PropCategory_Function")]
		public float Offset
		{
			get
			{
				return m_flOffset;
			}
			set
			{
				if (value != m_flOffset)
				{
					float flOldOffset	= m_flOffset;
					m_flOffset			= value;
					PropertyChanged("Offset", flOldOffset, m_flOffset);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>Determines the viewformat</value>

		[System.ComponentModel.DefaultValue(ViewFormat.Percent)]
		[DisplayOrder(310)]
		[LocalizedText("ElementValueView_ViewFormat", "2|PropCategory_Function")]
		public ViewFormat ViewFormat
		{
			get
			{
				return m_enViewFormat;
			}
			set
			{
				if (value != m_enViewFormat)
				{
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try
					{
						ViewFormat enOldViewFormat	= m_enViewFormat;
						m_enViewFormat				= value;
						PropertyChanged("ViewFormat", enOldViewFormat, 
						m_enViewFormat);
					
						// DatapointTypeChanged is an empty virtual hook in this class, so only an
						// overriding class does work here.
						DatapointTypeChanged();	// it has to be called, since the values are 
												// calculated accordingly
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

		///////////////////////////////////////////////////////////////////////////////////
		/// <value>TouchUpdate</value>
		/// <remarks>
		/// If TouchUpdate is set the value Object is written upon touch operations. 
		/// The TouchUpdate switch can also be used independently with datatype 5.000 
		/// </remarks>
		[DisplayOrder(400)]
		[LocalizedText("ElementValueView_TouchUpdate", "2|PropCategory_Function")]
		[System.ComponentModel.DefaultValue(true)]
		public bool TouchUpdate 
		{
			get
			{
				return m_boTouchUpdate;
			}
			set
			{
				if (value != m_boTouchUpdate)
				{
					bool boOldTouchUpdate	= m_boTouchUpdate;
					m_boTouchUpdate			= value; 
					PropertyChanged("TouchUpdate", boOldTouchUpdate, 
						m_boTouchUpdate);
				}
			}
		}

		#endregion Value

		
		#region Overridables

		protected override void CreateExternalCommunicationObjects()
		{
			// One object per selectable datapoint type; IsCommunicationObjectVisible matches these
			// names to the current DatapointType.
			m_aclExternalCommunicationObjects = new CommunicationObject[]
				{
					new CommunicationObject(this, "Status510", false, 5, 10, "WTU"),
					new CommunicationObject(this, "Status6", false, 6, 1, "WTU"),
					new CommunicationObject(this, "Status7", false, 7, 1, "WTU"),
					new CommunicationObject(this, "Status8", false, 8, 1, "WTU"),
					new CommunicationObject(this, "Status12", false, 12, 1, "WTU"),
					new CommunicationObject(this, "Status13", false, 13, 1, "WTU"),
					new CommunicationObject(this, "Status9", false, 9, -1, "WTU"),
					new CommunicationObject(this, "Status14", false, 14, -1, "WTU"),
					new CommunicationObject(this, "Status5", false, 5, -1, "WTU")

				};
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Determines if a property should be shown in the properties window</summary>
		/// <param name="prop">The property descriptor of the property</param>
		/// <returns>true, if the property should be shown</returns>

		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			if (!base.IsPropertyVisible(prop))
			{
				return false;
			}		

			// For DPT_5_00x only ViewFormat is shown; for every other type Format, Factor and
			// Offset are shown instead, so the two sets never appear together.
			if (prop.Name == "Format")
			{
				return DatapointType != DataPointTypeValueView.DPT_5_00x;
			}
			if (prop.Name == "ViewFormat")
			{
				return DatapointType == DataPointTypeValueView.DPT_5_00x;
			}
			if ((prop.Name == "Factor") || (prop.Name == "Offset"))
			{
				return DatapointType != DataPointTypeValueView.DPT_5_00x;
			}
			return true;
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Determines if a communication object should be currently used
		///		and therefore should be shown in the properties window</summary>
		/// <param name="co">The communication object</param>
		/// <returns>true, if the communication object should be shown</returns>

		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			// Each Status object is visible only for its own datapoint type. For example, with
			// DPT_9_xxx only Status9 passes, and the other eight return false.
			if (co.Name == "Status510")
			{
				return DatapointType == DataPointTypeValueView.DPT_5_010;
			}
			if (co.Name == "Status6")
			{
				return DatapointType == DataPointTypeValueView.DPT_6_010;
			}
			if (co.Name == "Status7")
			{
				return DatapointType == DataPointTypeValueView.DPT_7_001;
			}
			if (co.Name == "Status8")
			{
				return DatapointType == DataPointTypeValueView.DPT_8_001;
			}
			if (co.Name == "Status12")
			{
				return DatapointType == DataPointTypeValueView.DPT_12_001;
			}
			if (co.Name == "Status13")
			{
				return DatapointType == DataPointTypeValueView.DPT_13_001;
			}
			if (co.Name == "Status9")
			{
				return DatapointType == DataPointTypeValueView.DPT_9_xxx;
			}
			if (co.Name == "Status14")
			{
				return DatapointType == DataPointTypeValueView.DPT_14_xxx;
			}
			if (co.Name == "Status5")
			{
				return DatapointType == DataPointTypeValueView.DPT_5_00x;
			}
			// Any object whose name is not checked above stays visible.
			return true;
		}

		#endregion Overridables
		
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Checks if it is ok to remove all associations from this element</summary>
		/// <param name="strProperty">Name if property which gets changed</param>
		/// <param name="value">New property value</param>

		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			// Collects only objects whose name starts with Status and that have at least one group
			// address. Only a DatapointType change gathers any, so other property names never
			// prompt.
			ArrayList clAssociatedCommunicationObjects = new ArrayList();

			foreach (CommunicationObject clCo in CommunicationObjects)
			{
				if (clCo.GroupAddresses.Length > 0)
				{
					if (strProperty == "DatapointType" && clCo.Name.StartsWith("Status"))
					{
						//	datatype change
						clAssociatedCommunicationObjects.Add(clCo);
					}
				}
			}
			
			// OkToDeleteAssociations is asked only when something would be lost. A false answer
			// aborts the change by throwing.
			if (clAssociatedCommunicationObjects.Count > 0 &&
				OkToDeleteAssociations(this, strProperty, (CommunicationObject[])
				clAssociatedCommunicationObjects.ToArray(typeof (CommunicationObject))) == false)
			{
				throw new OperationAbortedException();
			}
		}

		public override TypeConverter.StandardValuesCollection FilterEnumValues(
			Type clEnumType,	TypeConverter.StandardValuesCollection clValues)
		{
			TypeConverter.StandardValuesCollection aclOutputCollection = clValues;
			// Only the datapoint-type enum is reordered; every other enum's values pass through
			// unchanged.
			if (clEnumType == typeof(DataPointTypeValueView))
			{
				//	reorder the datatypes
				ArrayList clValuesInOrder =
					new ArrayList(aclOutputCollection);
				// Remove followed by Insert(0) moves DPT_5_00x to the front of the list. If it was
				// absent, Remove does nothing and it is still inserted first.
				clValuesInOrder.Remove(DataPointTypeValueView.DPT_5_00x);
				clValuesInOrder.Insert(0, DataPointTypeValueView.DPT_5_00x);
				
				aclOutputCollection = new TypeConverter.StandardValuesCollection(
					clValuesInOrder);
			}
			return aclOutputCollection;
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Is called when DatapointType was changed</summary>
		
		protected virtual void DatapointTypeChanged()
		{
		}

		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Is called when Format was changed</summary>
		
		protected virtual void FormatChanged()
		{
		}
		#region Implementation of Element

		/// <summary>
		/// The write order here is the binary layout, so LoadFromImage must read the same fields in
		/// the same order.
		/// </summary>
		public override void CreateImage(CreateImageContext ctxt)
		{
			InvalidateCommunicationObjectIndexes();
			ushort paramOffset = ctxt.WriteElementHeader(0, ParamDesc.ValueView);

			// Write parameters
			ctxt.WriteElementData(Caption);					// LI_TR
			ctxt.WriteElementData(Visible);					// LI_BV
			// These four words fill a slot that LoadFromImage reads with ReadElementDataSize and
			// ReadElementDataPoint and then discards.
			ctxt.WriteElementData((ushort)0xFFFF);   // LI_V3          
			ctxt.WriteElementData((ushort)0xFFFF);   // LI_V2          
			ctxt.WriteElementData((ushort)0xFFFF);   // LI_V1          
			ctxt.WriteElementData((ushort)0xFFFF);   // LI_V0
			ctxt.WriteElementData(Prefix);					// LI_PRFX
			ctxt.WriteElementData(Postfix);					// LI_PSTFX
			ctxt.WriteElementData((byte)DatapointType);		// LI_VDPT
			ctxt.WriteElementData(Format, true);			// LI_FMT, LI_FMTEX, LI_VZERO
			ctxt.WriteElementData(Factor);					// LI_KON1
			ctxt.WriteElementData(Offset);					// LI_KON2
			ctxt.WriteElementData((byte)ViewFormat);		// LI_PERCENT, LI_UNITS, LI_HOUR, LI_MIN, LI_SEC
			ctxt.WriteElementData(TouchUpdate);				// LI_TOUCHUPDATE
			ushort wCOStartIndex, wCoCount; 
			// Only the currently visible communication objects are written. Their start index and
			// count follow, so that loading can map them back.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, 
				out wCOStartIndex, out wCoCount);
			ctxt.WriteElementData(wCOStartIndex);
			ctxt.WriteElementData(wCoCount);

			// Patch the parameter length
			ctxt.PatchElementSize(paramOffset);
		}

		public override void LoadFromImage(LoadImageContext ctxt)
		{
			Caption							= ctxt.ReadElementDataTextRef();	
			Visible							= ctxt.ReadElementDataBool();
			// Size and point are read only to move past their slot; their values are not used.
			ctxt.ReadElementDataSize();	
			ctxt.ReadElementDataPoint();
			Prefix							= ctxt.ReadElementDataTextRef();	
			Postfix							= ctxt.ReadElementDataTextRef();	
			// Loading assigns through the property setters, so this runs the datapoint-type
			// transaction and association check, and each assignment raises PropertyChanged when
			// the value differs.
			DatapointType					= 
				(DataPointTypeValueView) ctxt.ReadElementDataByte();
			Format							= ctxt.ReadElementDataNumberFormat(true);
			Factor							= ctxt.ReadElementDataFloat(); 
			Offset							= ctxt.ReadElementDataFloat(); 
			ViewFormat						= (ViewFormat)
				ctxt.ReadElementDataByte();
			TouchUpdate						= ctxt.ReadElementDataBool();
			ushort wCOStartIndex			= ctxt.ReadElementDataWord();
			ushort wCoCount					= ctxt.ReadElementDataWord();
			// This must come after DatapointType is loaded, because VisibleCommunicationObjects
			// depends on it. For example, DPT_9_xxx yields only Status9.
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, wCOStartIndex,
				wCoCount);
		}

		/// <summary>
		/// Follows the designer's ShouldSerialize and Reset naming pattern. It reports a
		/// non-default value when any part differs from the constructor's defaults: no leading
		/// zeros, 1 decimal place, field width 5.
		/// </summary>
		private bool ShouldSerializeFormat()
		{
			return Format.ViewLeadingZeros || Format.DecimalPlaces != 1 ||
				Format.FieldWidth != 5;
		}
		
		private void ResetFormat()
		{
			// The reset goes through the Format setter, so it is recorded in an undo transaction
			// like any user edit.
			Format = new NumberFormat(false, 1, 5);
		}
		#endregion Implementation of Element

		
		///////////////////////////////////////////////////////////////////////////////////
		/// <summary>Deserializes a valueview.</summary>
		/// <param name="clInfo">Serialized data</param>
		/// <param name="clContext">Streaming context</param>
		
		protected ValueView(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}

		#region Private Fields
		
		TextRef						m_clPrefix;
		TextRef						m_clPostfix;
		DataPointTypeValueView		m_enDatapointType;
		NumberFormat				m_stFormat;
		float						m_flFactor;
		float						m_flOffset;	
		ViewFormat					m_enViewFormat;
		bool						m_boTouchUpdate;

		#endregion Private Fields

	}
}
