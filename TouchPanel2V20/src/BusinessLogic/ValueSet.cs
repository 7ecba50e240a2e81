/*
 * Models an input element for a numeric value whose limits, step size and initial value are tied
 * to the range of the selected datapoint type. InitValueRange maps DatapointType, and for one type
 * also ViewFormat, to a minimum and maximum. The property setters, the property-grid descriptor
 * setup, the serialization helpers and DatapointTypeChanged each build a fresh range and narrow it
 * through that method. Changing either limit or the format resets InitialValue to the rounded
 * midpoint of the limits. Lockable and ViewMode decide which properties are shown and whether the
 * Lock communication object is shown, and CreateImage and LoadFromImage must write and read the
 * same fields in the same order.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Represents all "Eingangsobjekt für Wert" parameters (incl. the "scheduled value objects" and the "timeouting value objects")
	/// </summary>
	[Serializable]
	[LocalizedText("ElementClass_ValueSet")]
	[UIImage(UIElementImageIndex.ValueSet)]
	public class ValueSet : ValueView
	{
		#region Member variables
		/// <summary>
		/// Limits, step size and initial value are held as double but written to the image as
		/// float, so any precision beyond single precision is lost there.
		/// </summary>
		private double m_flLowerLimit;
		private double m_flUpperLimit;
		private double m_flStepSize;
		private double m_flInitialValue;
		private SymbolRef m_clSymbolButtonOn;
		private SymbolRef m_clSymbolButtonOff;
		private TextRef m_clMarkingButtonOn;
		private TextRef m_clMarkingButtonOff;
		/// <summary>
		/// Symbol shows the SymbolButton properties and Text shows the MarkingButton properties;
		/// see IsPropertyVisible.
		/// </summary>
		private ViewMode m_enViewMode;
		/// <summary>
		/// Controls whether LockBehavior, SendOnUnlock and the Lock communication object are
		/// visible.
		/// </summary>
		private bool m_boLockable;
		private LockBehavior m_enLockBehavior;
		private bool m_boSendOnUnlock;
		#endregion

		#region Constructor(s) and destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ValueSet()
		{
			// These defaults match the DefaultValue attributes on the properties; the zero initial
			// value may be replaced when DatapointTypeChanged resets it to the midpoint of the
			// limits.
			m_flStepSize = 1;
			m_flInitialValue = 0;
			m_enViewMode = ViewMode.Symbol;
			m_boLockable = false;
			m_enLockBehavior = LockBehavior.KeepStateAndLock;
			m_boSendOnUnlock = false;

			// The Lock object is always created; whether it is shown depends on Lockable through
			// IsCommunicationObjectVisible.
			m_aclInternalCommunicationObjects = new BusinessLogic.CommunicationObject[]
				{									
					new CommunicationObject(this,"Lock",true,(short)1,(short)2,"W"),
				};

			// Sets the limits to the range of the current datapoint type and, through
			// LimitsChanged, sets the initial value to their midpoint; the fields above already
			// hold their defaults by this point.
			DatapointTypeChanged();			
		}
		#endregion
		#region Public properties (ValueSet)
		/// <summary>
		/// This attribute gives only the widest bounds; InitElementPropertyDescriptor narrows them
		/// to the current datapoint type for the property grid.
		/// </summary>
		[RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue)]
		[DisplayOrder(340)]
		[LocalizedText(">ElementValueSet_LowerLimit","2|PropCategory_Function")]
		public double LowerLimit
		{
			get 
			{
				return m_flLowerLimit;
			}
			set 
			{
				// Assigning the current value does nothing, so no undo entry and no change
				// notification are produced.
				if(!object.Equals(value,m_flLowerLimit))
				{
					// The range is rebuilt on every assignment because it depends on DatapointType
					// and ViewFormat, which can change in between.
					RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
					InitValueRange(clRange);

					// Out-of-range values are reported before the assignment; the check uses only
					// the datapoint range and does not compare against UpperLimit.
					if(value < Convert.ToDouble(clRange.MinValue) || value > Convert.ToDouble(clRange.MaxValue))
						ReportPropertyOutOfRange("LowerLimit",value);
					
					// The undo transaction groups the limit change with the InitialValue reset
					// done by LimitsChanged, so one undo step reverts both.
					ParentUndoUnit clUndo = StartUndoTransaction();
					try
					{
						double _OLDVALUE = m_flLowerLimit;
						m_flLowerLimit = value;
						PropertyChanged("LowerLimit",_OLDVALUE,m_flLowerLimit);
						// Resets InitialValue to the rounded midpoint; with limits 0 and 100 and
						// zero decimal places it becomes 50.
						LimitsChanged();

						EndUndoTransaction(clUndo,true);
					} 
					catch(Exception) 
					{
						// On any failure the transaction is closed as not committed and the
						// original exception is rethrown to the caller.
						EndUndoTransaction(clUndo,false);
						throw; 
					}
				}
			}
		}
		[RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue)]
		[DisplayOrder(350)]
		[LocalizedText(">ElementValueSet_UpperLimit","2|PropCategory_Function")]
		public double UpperLimit
		{
			get 
			{
				return m_flUpperLimit;
			}
			set 
			{
				// Follows the same flow as LowerLimit: compare, check against the datapoint range,
				// then assign, notify and reset InitialValue inside one undo transaction.
				if(!object.Equals(value,m_flUpperLimit))
				{
					RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
					InitValueRange(clRange);

					if(value < Convert.ToDouble(clRange.MinValue) || value > Convert.ToDouble(clRange.MaxValue))
						ReportPropertyOutOfRange("UpperLimit",value);
			
					ParentUndoUnit clUndo = StartUndoTransaction();
					try
					{
						double _OLDVALUE = m_flUpperLimit;
						m_flUpperLimit = value;
						PropertyChanged("UpperLimit",_OLDVALUE,m_flUpperLimit);
						LimitsChanged();

						EndUndoTransaction(clUndo,true);
					} 
					catch(Exception) 
					{
						EndUndoTransaction(clUndo,false);
						throw; 
					}
				}
			}
		}
		/// <summary>
		/// The declared range starts at zero; InitElementPropertyDescriptor caps its maximum at the
		/// width of the datapoint range.
		/// </summary>
		[LocalizedText("ElementValueSet_StepSize","2|PropCategory_Function")]
		[RangeAttribute(0D, (double)float.MaxValue)]
		[DisplayOrder(390)]
		[DefaultValue(1D)]
		public double StepSize
		{
			get 
			{ 
				return m_flStepSize;
			}
			set 
			{
				// Unlike the limit setters, this setter opens no undo transaction.
				if(!object.Equals(value,m_flStepSize))
				{
					RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
					InitValueRange(clRange);

					// A negative step is reported whatever the datapoint type.
					if(value < 0)
						ReportPropertyOutOfRange("StepSize",value);
					// The width cap applies only when the datapoint type narrowed the maximum. For
					// DPT_8_001 the range is -32768 to 32767, so steps above 65535 are reported,
					// while types that keep float.MaxValue have no cap.
					if(Convert.ToDouble(clRange.MaxValue) != float.MaxValue && value > Convert.ToDouble(clRange.MaxValue) - Convert.ToDouble(clRange.MinValue))
						ReportPropertyOutOfRange("StepSize",value);

					double _OLDVALUE = m_flStepSize;
					m_flStepSize = value;
					PropertyChanged("StepSize",_OLDVALUE,m_flStepSize);
				}
			}
		}
		[DisplayOrder(395)]
		[LocalizedText("ElementValueSet_InitialValue","2|PropCategory_Function")]
		[RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue)]
		public double InitialValue
		{
			get 
			{ 
				return m_flInitialValue;
			}
			set 
			{
				if(!object.Equals(value,m_flInitialValue))
				{
					RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
					InitValueRange(clRange);

					// InitialValue is checked against the datapoint range, not against LowerLimit
					// and UpperLimit.
					if(value < Convert.ToDouble(clRange.MinValue) || value > Convert.ToDouble(clRange.MaxValue))
						ReportPropertyOutOfRange("InitialValue",value);
			
					double _OLDVALUE = m_flInitialValue;
					m_flInitialValue = value;
					PropertyChanged("InitialValue",_OLDVALUE,m_flInitialValue);
				}
			}
		}
		[AffectsPropertyVisibility]
		[LocalizedText("ElementValueSet_ViewMode","2|PropCategory_Function")]
		[DefaultValue(ViewMode.Symbol)]
		[DisplayOrder(400)]
		public ViewMode ViewMode
		{
			get { return m_enViewMode; }
			set
			{
				if(value != m_enViewMode)
				{
					ParentUndoUnit clUndo = StartUndoTransaction();
					try
					{
						ViewMode _OLDVALUE = m_enViewMode;
						m_enViewMode = value;
						PropertyChanged("ViewMode",_OLDVALUE,m_enViewMode);
						// ViewMode switches between the SymbolButton and MarkingButton properties,
						// so visibility has to be queried again.
						PropertyVisibilityChanged();
						EndUndoTransaction(clUndo,true);
					} 
					catch(Exception) 
					{
						EndUndoTransaction(clUndo,false);
						throw; 
					}
				}
			}
		}
		[DisplayOrder(410)]
		[LocalizedText(">ElementValueSet_SymbolButtonOn","2|PropCategory_Function")]
		public SymbolRef SymbolButtonOn
		{
			get 
			{ 
				// A null or empty reference is replaced by a default symbol and stored, so this
				// getter does not return null.
				if(m_clSymbolButtonOn == null || m_clSymbolButtonOn.IsEmpty)
					m_clSymbolButtonOn = new SymbolRef((ushort)3);
				return m_clSymbolButtonOn; 
			}
			set 
			{
				if(value != m_clSymbolButtonOn)
				{
					SymbolRef _OLDVALUE = m_clSymbolButtonOn;
					m_clSymbolButtonOn = value;
					PropertyChanged("SymbolButtonOn",_OLDVALUE,m_clSymbolButtonOn);
				}
			}
		}
		[LocalizedText(">ElementValueSet_SymbolButtonOff","2|PropCategory_Function")]
		[DisplayOrder(411)]
		public SymbolRef SymbolButtonOff
		{
			get 
			{
				// Same lazy default as SymbolButtonOn, with a different default symbol.
				if(m_clSymbolButtonOff == null || m_clSymbolButtonOff.IsEmpty)
					m_clSymbolButtonOff = new SymbolRef((ushort)4); 
				return m_clSymbolButtonOff;
			}
			set 
			{
				if(value != m_clSymbolButtonOff)
				{
					SymbolRef _OLDVALUE = m_clSymbolButtonOff;
					m_clSymbolButtonOff = value;
					PropertyChanged("SymbolButtonOff",_OLDVALUE,m_clSymbolButtonOff);
				}
			}
		}
		[DisplayOrder(420)]
		[LocalizedText(">ElementValueSet_MarkingButtonOn","2|PropCategory_Function")]
		public TextRef MarkingButtonOn
		{
			get 
			{
				if(m_clMarkingButtonOn == null || m_clMarkingButtonOn.IsEmpty)
				{
					// A default text is filled in only in Text mode; in Symbol mode this getter
					// can return null or an empty reference.
					if(ViewMode == ViewMode.Text)
						m_clMarkingButtonOn = GetLocalizedDefaultText("Default_MarkingButtonOn");
				}
				return m_clMarkingButtonOn; 
			}
			set 
			{
				if(value != m_clMarkingButtonOn)
				{
					TextRef _OLDVALUE = m_clMarkingButtonOn;
					m_clMarkingButtonOn = value;
					PropertyChanged("MarkingButtonOn",_OLDVALUE,m_clMarkingButtonOn);
				}
			}
		}
		[LocalizedText(">ElementValueSet_MarkingButtonOff","2|PropCategory_Function")]
		[DisplayOrder(421)]
		public TextRef MarkingButtonOff
		{
			get 
			{
				if(m_clMarkingButtonOff == null || m_clMarkingButtonOff.IsEmpty)
				{
					// As for MarkingButtonOn, the localized default is used only while ViewMode is
					// Text.
					if(ViewMode == ViewMode.Text)
						m_clMarkingButtonOff = GetLocalizedDefaultText("Default_MarkingButtonOff");
				}
				return m_clMarkingButtonOff;
			}
			set 
			{
				if(value != m_clMarkingButtonOff)
				{
					TextRef _OLDVALUE = m_clMarkingButtonOff;
					m_clMarkingButtonOff = value;
					PropertyChanged("MarkingButtonOff",_OLDVALUE,m_clMarkingButtonOff);
				}
			}
		}
		[LocalizedText("ElementValueSet_Lockable","2|PropCategory_Function")]
		[DefaultValue(false)]
		[DisplayOrder(500)]
		[AffectsPropertyVisibility]
		[AffectsCommunicationObjectVisibility]
		public bool Lockable
		{
			get { return m_boLockable; }
			set
			{
				if(!object.Equals(value,m_boLockable))
				{
					ParentUndoUnit clUndo = StartUndoTransaction();
					try
					{
						// Runs before the field changes. If the user declines to drop the Lock
						// object's group addresses, it throws OperationAbortedException, the catch
						// below rolls the transaction back, and Lockable keeps its old value.
						CheckOkToDeleteAssociations("Lockable",value);
						bool _OLDVALUE = m_boLockable;
						m_boLockable = value;
						PropertyChanged("Lockable",_OLDVALUE,m_boLockable);
						// LockBehavior, SendOnUnlock and the Lock object depend on Lockable, so
						// both property visibility and communication-object visibility are
						// refreshed.
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(clUndo,true);
					} 
					catch(Exception) 
					{
						EndUndoTransaction(clUndo,false);
						throw; 
					}
				}
			}
		}

		/// <summary>
		/// Read-only in the property grid, but the setter still works and LoadFromImage uses it.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		[LocalizedText(">ElementValueSet_LockBehavior","2|PropCategory_Function")]
		[DefaultValue(LockBehavior.KeepStateAndLock)]
		[DisplayOrder(520)]
		public LockBehavior LockBehavior
		{
			get { return m_enLockBehavior; }
			set
			{
				if(!object.Equals(value,m_enLockBehavior))
				{
					LockBehavior _OLDVALUE = m_enLockBehavior;
					m_enLockBehavior = value;
					PropertyChanged("LockBehavior",_OLDVALUE,m_enLockBehavior);
				}
			}
		}
		[DisplayOrder(530)]
		[LocalizedText(">ElementValueSet_SendOnUnlock","2|PropCategory_Function")]
		[DefaultValue(false)]
		public bool SendOnUnlock
		{
			get { return m_boSendOnUnlock; }
			set
			{
				if(!object.Equals(value,m_boSendOnUnlock))
				{
					bool _OLDVALUE = m_boSendOnUnlock;
					m_boSendOnUnlock = value;
					PropertyChanged("SendOnUnlock",_OLDVALUE,m_boSendOnUnlock);
				}
			}
		}
		#endregion
		#region Visibility checks (ValueSet)
		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			// The base class can hide a property first; the rules below can only hide more.
			if (!base.IsPropertyVisible(prop))
				return false;
			// TouchUpdate is always hidden for this element.
			if(prop.Name == "TouchUpdate")
				return false;

			if(prop.Name == "LockBehavior" || prop.Name == "SendOnUnlock")
				return Lockable;
			// The prefix match covers both SymbolButtonOn and SymbolButtonOff; the MarkingButton
			// check below works the same way.
			if(prop.Name.StartsWith("SymbolButton"))
				return(ViewMode == ViewMode.Symbol);
			if(prop.Name.StartsWith("MarkingButton"))
				return(ViewMode == ViewMode.Text);
			
			return true;
		}
		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			// Only the Lock object depends on Lockable; all other objects follow the base rule.
			if(co.Name == "Lock")
			{
				return Lockable;
			}
			return base.IsCommunicationObjectVisible (co);
		}
		#endregion
		#region Private helper methods (ValueSet)
		/// <summary>
		/// Collects communication objects that have group addresses and are affected by the change
		/// of strProperty; only the pairing of Lockable with Lock is handled. The value argument is
		/// not used, so the check runs both when enabling and when disabling.
		/// </summary>
		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			ArrayList aclAffectedObjects = new ArrayList();
			foreach(CommunicationObject co in CommunicationObjects)
			{
				if (co.GroupAddresses.Length > 0)
				{
					if	(
							(strProperty == "Lockable" && co.Name == "Lock")
						)
					{
							aclAffectedObjects.Add(co);
						
					}				
				}
			}
			// When no bound object is affected, the change goes ahead without asking.
			if(aclAffectedObjects.Count > 0)
			{
				// A refusal from OkToDeleteAssociations aborts the whole property change through
				// OperationAbortedException.
				if(!OkToDeleteAssociations(this, strProperty, (CommunicationObject[])aclAffectedObjects.ToArray(typeof(CommunicationObject))))
					throw new OperationAbortedException();
			}
		}
		/// <summary>
		/// Set the "RangeAttribute" for the "LowerLimit", "UpperLimit", "InitialValue" and "StepSize" properties of the 
		/// element property descriptor. Prevent the step size from exceeding the maximum differential range.
		/// </summary>
		/// <param name="clDescr"></param>
		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr) 
		{
			// The limit and initial value properties take the datapoint range unchanged.
			if(clDescr.Name == "LowerLimit" || clDescr.Name == "UpperLimit" || clDescr.Name == "InitialValue")
			{
				RangeAttribute clRange = (RangeAttribute)clDescr.Attributes[typeof(RangeAttribute)];
				if (clRange != null)
					InitValueRange(clRange);
			}
			else if(clDescr.Name == "StepSize")
			{
				RangeAttribute clRange = (RangeAttribute)clDescr.Attributes[typeof(RangeAttribute)];
				if (clRange != null)
				{
					InitValueRange(clRange);
					// For example, DPT_5_010 gives 0 to 255, so StepSize allows 0 to 255, and
					// DPT_6_010 gives -128 to 127, so the cap is 255. When the maximum is still
					// float.MaxValue it is left as it is.
					if(Convert.ToDouble(clRange.MaxValue) != float.MaxValue)
						clRange.MaxValue = Convert.ToDouble(clRange.MaxValue) - Convert.ToDouble(clRange.MinValue);
					// The minimum is set to zero only after the cap is computed, because the cap
					// needs the datapoint minimum.
					clRange.MinValue = 0D;
				}
			}
						
			// The base implementation runs after the range has been adjusted.
			base.InitElementPropertyDescriptor (clDescr);
		}
		#region internal Serialization / ResetValues for LowerLimit
		/// <summary>
		/// Serialize the LowerLimit property
		/// </summary>
		/// <returns>
		/// If true LowerLimit contains anything but the default value.
		/// </returns>
		private bool ShouldSerializeLowerLimit()
		{
			// Serialized only when the lower limit differs from the datapoint minimum, which is
			// also the value ResetLowerLimit restores.
			RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
			InitValueRange(clRange);

			return LowerLimit != Convert.ToDouble(clRange.MinValue);
		}
		/// <summary>
		/// Reset Value method. Called by the default "Reset Value" command.
		/// </summary>
		private void ResetLowerLimit()
		{
			RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
			InitValueRange(clRange);

			// Assigns through the property setter, so the range check, the undo transaction and
			// the InitialValue reset all apply.
			LowerLimit = Convert.ToDouble(clRange.MinValue);
		}
		#endregion
		#region internal Serialization / ResetValues for UpperLimit
		/// <summary>
		/// Serialize the UpperLimit property
		/// </summary>
		/// <returns>
		/// If true UpperLimit contains anything but the default value.
		/// </returns>
		private bool ShouldSerializeUpperLimit()
		{
			RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
			InitValueRange(clRange);

			// Serialized only when the upper limit differs from the datapoint maximum.
			return UpperLimit != Convert.ToDouble(clRange.MaxValue);
		}
		/// <summary>
		/// Reset Value method. Called by the default "Reset Value" command.
		/// </summary>
		private void ResetUpperLimit()
		{
			RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
			InitValueRange(clRange);

			// As in ResetLowerLimit, the setter also resets InitialValue.
			UpperLimit = Convert.ToDouble(clRange.MaxValue);
		}
		#endregion
		/// <summary>
		/// Init the RangeAttribute 
		/// </summary>
		/// <param name="clRange"></param>
		private void InitValueRange(RangeAttribute clRange) 
		{
			// For datapoint types not listed here, the caller's range is returned unchanged.
			switch(DatapointType)
			{
				default: return;
				case DataPointTypeValueView.DPT_5_00x:
				{
					clRange.MinValue = 0D;

					// This is the only type whose range depends on ViewFormat: Percent gives 0 to
					// 100 and any other format gives 0 to 360.
					if(ViewFormat == ViewFormat.Percent)
						clRange.MaxValue = 100D;
					else
						clRange.MaxValue = 360D;

					break;
				}	
				case DataPointTypeValueView.DPT_5_010:			// unsigned int8
				{
					clRange.MinValue = 0D;
					clRange.MaxValue = 255D;
					break;
				}
				case DataPointTypeValueView.DPT_6_010:			// int8
				{
					// The sbyte minimum is widened before conversion, so the result is -128 to
					// 127.
					clRange.MinValue = (double)(Int16)sbyte.MinValue;
					clRange.MaxValue = (double)sbyte.MaxValue;
					break;
				}
				case DataPointTypeValueView.DPT_7_001:			// unsigned int16
				{
					clRange.MinValue = 0D;
					clRange.MaxValue = 65535D;
					break;
				}
				case DataPointTypeValueView.DPT_8_001:			// int16
				{
					clRange.MinValue = (double)Int16.MinValue;
					clRange.MaxValue = (double)Int16.MaxValue;
					break;
				}
				case DataPointTypeValueView.DPT_12_001:			// unsigned int32
				{
					clRange.MinValue = 0D;
					clRange.MaxValue = (double)UInt32.MaxValue;
					break;
				}
				case DataPointTypeValueView.DPT_13_001:			// int32
				{
					clRange.MinValue = (double)Int32.MinValue;
					clRange.MaxValue = (double)Int32.MaxValue;
					break;
				}
				case DataPointTypeValueView.DPT_9_xxx:			// 2 octet float (KNX type)
				{
					clRange.MinValue = -671088.64;
					clRange.MaxValue = 670760.96;
					break;
				}
				case DataPointTypeValueView.DPT_14_xxx:			// 4 octet float (IEEE 754)
				{
					// These are the same bounds the callers start from, so this type ends up with
					// the same range as an unlisted one.
					clRange.MinValue = (double)float.MinValue;
					clRange.MaxValue = (double)float.MaxValue;
					break;
				}
			}
		}
		/// <summary>
		/// Called when the DatapointType changed
		/// </summary>
		protected override void DatapointTypeChanged()
		{
			// The limits are written straight to the fields, which skips the setters' range checks
			// and undo transactions; each change is then reported separately.
			RangeAttribute clRange = new RangeAttribute(-(double)float.MaxValue, (double)float.MaxValue);
			InitValueRange(clRange);

			double flOldLower = m_flLowerLimit;
			double flOldUpper = m_flUpperLimit;
			m_flLowerLimit = Convert.ToDouble(clRange.MinValue);
			m_flUpperLimit = Convert.ToDouble(clRange.MaxValue);

			PropertyChanged("LowerLimit", flOldLower, m_flLowerLimit); 
			PropertyChanged("UpperLimit", flOldUpper, m_flUpperLimit); 
			// Called once after both limits are set, so InitialValue is reset to the midpoint of
			// the new pair. For DPT_9_xxx, (-671088.64 + 670760.96) / 2 = -163.84, which rounds to
			// -164 with zero decimal places.
			LimitsChanged();
		}
		/// <summary>
		/// Called when the ViewFormat changed
		/// </summary>
		protected override void FormatChanged()
		{
			// The midpoint is rounded to Format.DecimalPlaces, so a format change recomputes it.
			ResetInitialValue();
		}
		/// <summary>
		/// Called when the LowerLimit or UpperLimit property changed
		/// </summary>
		protected void LimitsChanged()
		{
			ResetInitialValue();
		}
		#endregion

		#region Methods overridden from Element
		/// <summary>Creates an image of the ValueSet instance inside <paramref name="ctxt"/></summary>
		/// <param name="ctxt"></param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// Indexes are invalidated before CreateCommunicationObjects below assigns new ones.
			InvalidateCommunicationObjectIndexes();

			// The returned offset marks the header so that PatchElementSize can fill in the
			// element size once all data is written.
			ushort wStartOffs = ctxt.WriteElementHeader(0,ParamDesc.ValueSet);
			ctxt.WriteElementData(Caption);								// LTEXT_REF 
			ctxt.WriteElementData(Visible);								// BOOL8 
			// Four fixed 0xFFFF words fill the slots that LoadFromImage reads with
			// ReadElementDataSize and ReadElementDataPoint.
			ctxt.WriteElementData((ushort)0xFFFF);					// short 
			ctxt.WriteElementData((ushort)0xFFFF);					// short 
			ctxt.WriteElementData((ushort)0xFFFF);					// short 
			ctxt.WriteElementData((ushort)0xFFFF);					// short         
			ctxt.WriteElementData(Prefix); 
			ctxt.WriteElementData(Postfix); 
			ctxt.WriteElementData((byte)DatapointType); 
			ctxt.WriteElementData(Format, true); 
			ctxt.WriteElementData(Factor);
			ctxt.WriteElementData(Offset);
			ctxt.WriteElementData((byte)ViewFormat);
			ctxt.WriteElementData(TouchUpdate);
			// Limits, step and initial value are narrowed to float here and read back with
			// ReadElementDataFloat.
			ctxt.WriteElementData((float)LowerLimit);
			ctxt.WriteElementData((float)UpperLimit);
			ctxt.WriteElementData((float)StepSize);
			ctxt.WriteElementData((float)InitialValue);
			// A fixed byte is written here; LoadFromImage reads it and discards it.
			ctxt.WriteElementData((byte)255);									// VSET_REGULARITY_FILTER (UINT8) 
			ctxt.WriteElementData(SymbolButtonOn);				// LSYMBOLREF_REF 
			ctxt.WriteElementData(SymbolButtonOff);				// LSYMBOLREF_REF 
			ctxt.WriteElementData(MarkingButtonOn);
			ctxt.WriteElementData(MarkingButtonOff);
			ctxt.WriteElementData((byte)ViewMode); 
			ctxt.WriteElementData(Lockable); 
			// Another fixed word, which LoadFromImage reads and ignores.
			ctxt.WriteElementData((ushort)0xFFFF); 
			ctxt.WriteElementData((byte)LockBehavior); 
			ctxt.WriteElementData(SendOnUnlock); 

			ushort wComObj, wComContext;
			// Writes the visible communication objects and returns two words that locate them;
			// LoadFromImage passes the same pair to ReadCommunicationObjects.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wComObj, out wComContext);
			
			ctxt.WriteElementData(wComObj);
			ctxt.WriteElementData(wComContext);		
					
			// Must be the last write so that the recorded size covers every field above.
			ctxt.PatchElementSize(wStartOffs);
		}

		/// <summary>Restores the properties of the ValueSet instance from <paramref name="ctxt"/></summary>
		/// <param name="ctxt"></param>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Reads follow the write order of CreateImage exactly; adding or removing a field on
			// one side shifts every value that follows.
			this.Caption = ctxt.ReadElementDataTextRef();							// LTEXT_REF 
			this.Visible = ctxt.ReadElementDataBool();								// BOOL8 
			ctxt.ReadElementDataSize();											// short 
			ctxt.ReadElementDataPoint();							// short 
			Prefix = ctxt.ReadElementDataTextRef(); 
			Postfix = ctxt.ReadElementDataTextRef(); 
			// DatapointType and ViewFormat are restored before the limits, so the limit setters
			// check against the range of the restored type.
			DatapointType = (DataPointTypeValueView)ctxt.ReadElementDataByte(); 
			Format = ctxt.ReadElementDataNumberFormat(true); 
			Factor = ctxt.ReadElementDataFloat(); 
			Offset = ctxt.ReadElementDataFloat();
			ViewFormat = (ViewFormat)ctxt.ReadElementDataByte();
			TouchUpdate = ctxt.ReadElementDataBool();
			// Each limit assignment resets InitialValue to the midpoint, so InitialValue must be
			// read after both limits or its stored value would be overwritten.
			LowerLimit = ctxt.ReadElementDataFloat();
			UpperLimit = ctxt.ReadElementDataFloat();
			StepSize = ctxt.ReadElementDataFloat();
			InitialValue = ctxt.ReadElementDataFloat();
			ctxt.ReadElementDataByte();									// VSET_REGULARITY_FILTER (UINT8) 
			SymbolButtonOn = ctxt.ReadElementDataSymbolRef();				// LSYMBOLREF_REF 
			SymbolButtonOff = ctxt.ReadElementDataSymbolRef();				// LSYMBOLREF_REF 
			MarkingButtonOn = ctxt.ReadElementDataTextRef();
			MarkingButtonOff = ctxt.ReadElementDataTextRef();
			ViewMode = (ViewMode)ctxt.ReadElementDataByte(); 
			// Lockable is restored before the communication objects are read below, because it
			// decides whether the Lock object is visible.
			Lockable = ctxt.ReadElementDataBool(); 
			ctxt.ReadElementDataWord(); 
			LockBehavior = (LockBehavior)ctxt.ReadElementDataByte(); 
			SendOnUnlock = ctxt.ReadElementDataBool(); 
			
			ushort wComObj = ctxt.ReadElementDataWord();
			ushort wComContext = ctxt.ReadElementDataWord();

			// Retrieve Communication objects
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, wComObj, wComContext);
		}		
		#endregion
		#region Serialization / ResetValues for MarkingButtonOn property
		/// <summary>
		/// Serialize the MarkingButtonOn property
		/// </summary>
		/// <returns></returns>
		private bool ShouldSerializeMarkingButtonOn()
		{
			// Reads the field rather than the property so that the getter's lazy default is not
			// triggered.
			return ImplementShouldSerializeText(m_clMarkingButtonOn, "Default_MarkingButtonOn");
		}
		/// <summary>
		/// Reset the MarkingButtonOn property to its default value
		/// </summary>
		private void ResetMarkingButtonOn()
		{
			// Resets through the setter to the localized default, whatever the current ViewMode.
			MarkingButtonOn = GetLocalizedDefaultText("Default_MarkingButtonOn");
		}
		#endregion
		#region Serialization / ResetValues for MarkingButtonOff property
		/// <summary>
		/// Serialize the MarkingButtonOff property
		/// </summary>
		/// <returns></returns>
		private bool ShouldSerializeMarkingButtonOff()
		{
			return ImplementShouldSerializeText(m_clMarkingButtonOff, "Default_MarkingButtonOff");
		}
		/// <summary>
		/// Reset the MarkingButtonOff property to its default value
		/// </summary>
		private void ResetMarkingButtonOff()
		{
			MarkingButtonOff = GetLocalizedDefaultText("Default_MarkingButtonOff");
		}
		#endregion
		#region Serialization / ResetValues for InitialValue property
		/// <summary>
		/// Serialize the InitialValue property
		/// </summary>
		/// <returns></returns>
		private bool ShouldSerializeInitialValue()
		{
			// Uses the same expression as ResetInitialValue. For example, limits 0 and 255 with
			// zero decimal places give 127.5, which Math.Round turns into the even 128, so only
			// values other than 128 are serialized.
			return InitialValue != Math.Round((LowerLimit + UpperLimit) / 2D, Format.DecimalPlaces);
		}
		/// <summary>
		/// Reset the InitialValue property to its default value
		/// </summary>
		private void ResetInitialValue()
		{
			// Assigns through the property, so the value goes through the range check and raises
			// PropertyChanged when it differs.
			InitialValue = Math.Round((LowerLimit + UpperLimit) / 2D, Format.DecimalPlaces);
		}
		#endregion
		#region Deserialization
		/// <summary>
		/// Delegates entirely to the base constructor; no ValueSet fields are read here.
		/// </summary>
		protected ValueSet(SerializationInfo clInfo, StreamingContext clContext) : base (clInfo, clContext) {}
		#endregion
	}
}
