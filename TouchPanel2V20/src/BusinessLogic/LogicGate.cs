using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Delay value held as a count of 0.1 s ticks; the type converter lets the property grid show
	/// and edit it as "mm:ss.s" while the device image stores the raw ushort.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(OutputDelayConverter))]
	public struct OutputDelay : IConvertible
	{
		public OutputDelay(ushort wValue)
		{
			Value = wValue;
		}

		public static explicit operator OutputDelay(ushort wValue)
		{
			return new OutputDelay(wValue);
		}

		public override string ToString()
		{
			// Splits ticks into whole minutes (600 ticks each) and the remaining tenths as
			// seconds, e.g. 755 ticks gives 1 minute and 15.5 s, shown as "01:15.5".
			ushort wMinutes = (ushort) (Value/600);
			float fSeconds = 0.1f*((float) Value - (float) (600*wMinutes));
			// Minutes are padded to two digits but not capped, so values above 59:59.9 still
			// print, e.g. 36000 ticks gives "60:00.0".
			return String.Format("{0:00}:{1:00.0}", wMinutes, fSeconds);
		}

		/// <summary>
		/// Accepts "mm:ss.s" or plain seconds; both parts go through Convert, so the current
		/// culture's decimal separator applies and malformed text throws FormatException.
		/// </summary>
		public static OutputDelay Parse(string str)
		{
			ushort wMinutes = 0;
			float fSeconds = 0;

			// Only the first colon is split on; anything after it must parse as a number, so
			// "1:2:3" fails.
			int iColonPos = str.IndexOf(":");
			if (iColonPos >= 0)
			{
				string strMins = str.Substring(0, iColonPos);
				string strSecs = str.Substring(iColonPos+1);
				wMinutes = Convert.ToUInt16(strMins);
				fSeconds = (float) Convert.ToDouble(strSecs);
			}
			else
			{
				fSeconds = (float) Convert.ToDouble(str);
			}
			// Seconds are truncated to whole ticks, not rounded, e.g. "0:1.25" gives 12 ticks. The
			// sum is cast to ushort without a range check, so more than 109 minutes wraps around;
			// the range check is left to the property setter.
			return new OutputDelay((ushort) (600*wMinutes + (ushort) (10f*fSeconds)));
		}

		/// <summary>
		/// Only the integer conversions return the tick count; the others throw or return fixed
		/// values, so Convert.ChangeType on this type is limited to the integer targets.
		/// </summary>
		string IConvertible.ToString(IFormatProvider provider)
		{
			return null;
		}

		public byte ToByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public char ToChar(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			return Value;
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			return Value;
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public double ToDouble(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public long ToInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public float ToSingle(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public bool ToBoolean(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Empty;
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			return 0M;
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			return null;
		}

		public int ToInt32(IFormatProvider provider)
		{
			return Value;
		}

		public short ToInt16(IFormatProvider provider)
		{
			return (short) Value;
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			return Value;
		}
		#region Public Fields

		public ushort Value;

		#endregion
	}

	#region Supplementary Type Converters

	/// <summary>
	/// Bridges the property grid and the device image: string gives the "mm:ss.s" text and ushort
	/// gives the raw tick count, in both directions.
	/// </summary>
	class OutputDelayConverter : TypeConverter
	{
		public override object ConvertTo(
			ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// An unboxing cast, so a value that is not an OutputDelay throws
				// InvalidCastException here.
				return ((OutputDelay) value).ToString();
			}
			if (destinationType == typeof(ushort))
			{
				return ((OutputDelay) value).Value;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			if (sourceType == typeof(ushort))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(
			ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value)
		{
			if (value is string)
			{
				return OutputDelay.Parse((string) value);
			}
			if (value is ushort)
			{
				return new OutputDelay((ushort) value);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	#endregion

	/// <summary>
	/// This function element allows you to link up to four inputs with a user-defined logical
	/// operation (AND, NAND, OR, NOR) to one or more outputs.
	/// </summary>
	[Serializable, LocalizedText("ElementClass_LogicGate"), UIImage(UIElementImageIndex.LogicGate)]
	public class LogicGate : FunctionElement
	{
		#region Public Fields

		/// <summary>
		/// Specifies the logic function that the gate applies to the inputs.
		/// </summary>
		private GateType m_enGateType;

		/// <summary>
		/// Specifies in which cases the gate sends telegrams to the KNX/EIB bus.
		/// </summary>
		private OutputTrigger m_enOutputTrigger;

		/// <summary>
		/// Specifies whether or not the gate uses an output delay.
		/// </summary>
		private bool m_boDelayEnable;

		/// <summary>
		/// Specifies the output delay property, in 0.1s intervals (minimum 0.1s,
		/// maximum 59:59.9)
		/// </summary>
		private OutputDelay m_wOutputDelay;

		/// <summary>
		/// Specifies whether or not the gate functions as a filter
		/// </summary>
		private bool m_boFilterEnable;

		/// <summary>
		/// Specifies which filter behavior is active, if filtering is enabled.
		/// </summary>
		private FilterType m_enFilterType;

		/// <summary>
		/// States whether or not the gate uses a lock object to inhibit gate input.
		/// </summary>
		private bool m_boLockable;

		/// <summary>
		/// States whether the gate locks in the current state, or in a defined state.
		/// </summary>
		private LockBehavior m_enLockBehavior;

		/// <summary>
		/// Specifies whether or not the Touch Panel 2 sends the current gate output
		/// when the gate is unlocked.
		/// </summary>
		private bool m_boSendOnUnlock;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public LogicGate()
		{
			m_enGateType = GateType.AND;
			m_enOutputTrigger = OutputTrigger.OnChange;
			m_boDelayEnable = false;
			// 10 ticks equals 1.0 s. This must match the 0x000A used by ShouldSerializeOutputDelay
			// and ResetOutputDelay, because no DefaultValue attribute covers this property.
			m_wOutputDelay.Value = 10;
			m_boFilterEnable = false;
			m_enFilterType = FilterType.OnlyOn;
			m_boLockable = false;
			m_enLockBehavior = LockBehavior.KeepStateAndLock;
			m_boSendOnUnlock = false;

			// The gate's only internal object is the lock input; IsCommunicationObjectVisible
			// shows it only while Lockable is set.
			m_aclInternalCommunicationObjects = new CommunicationObject[] {
				new CommunicationObject(this, "Lock", true, 0x01, 0x02, "W"),
			};
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies the logic function that the gate applies to the inputs.
		/// </summary>
		[LocalizedText("ElementLogicGate_GateType", "2|PropCategory_Function"),
		DisplayOrder(200), DefaultValue(GateType.AND)]
		public GateType GateType
		{
			set
			{
				if (!value.Equals(m_enGateType))
				{
					// update backing store
					GateType enOldValue = m_enGateType;
					m_enGateType = value;

					// report property change
					PropertyChanged("GateType", enOldValue, m_enGateType);
				}
			}
			get
			{
				return m_enGateType;
			}
		}

		/// <summary>
		/// Specifies in which cases the gate sends telegrams to the KNX/EIB bus.
		/// </summary>
		[LocalizedText("ElementLogicGate_OutputTrigger", "2|PropCategory_Function"),
		DisplayOrder(210), DefaultValue(OutputTrigger.OnChange)]
		public OutputTrigger OutputTrigger
		{
			set
			{
				if (!value.Equals(m_enOutputTrigger))
				{
					// update backing store
					OutputTrigger enOldValue = m_enOutputTrigger;
					m_enOutputTrigger = value;

					// report property change
					PropertyChanged("OutputTrigger", enOldValue, m_enOutputTrigger);
				}
			}
			get
			{
				return m_enOutputTrigger;
			}
		}

		/// <summary>
		/// Specifies whether or not the gate uses an output delay.
		/// </summary>
		[LocalizedText("ElementLogicGate_DelayEnable", "2|PropCategory_Function"),
		DisplayOrder(220), DefaultValue(false), AffectsPropertyVisibility]
		public bool DelayEnable
		{
			set
			{
				if (!value.Equals(m_boDelayEnable))
				{
					// Grouped in one undo unit so the value change and the visibility refresh undo
					// together; on failure the unit is closed as not committed and the exception
					// propagates.
					ParentUndoUnit undo = StartUndoTransaction(false);

					try
					{
						// update backing store
						bool boOldValue = m_boDelayEnable;
						m_boDelayEnable = value;

						// report property change
						PropertyChanged("DelayEnable", boOldValue, m_boDelayEnable);
						PropertyVisibilityChanged();
						EndUndoTransaction(undo, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(undo, false);
						throw;
					}
				}
			}
			get
			{
				return m_boDelayEnable;
			}
		}

		/// <summary>
		/// Specifies the output delay property, in 0.1s intervals (minimum 0.1s,
		/// maximum 59:59.9)
		/// </summary>
		[LocalizedText(">ElementLogicGate_OutputDelay", "2|PropCategory_Function"),
		DisplayOrder(230), Range((ushort) 1, (ushort) 35999)]
		public OutputDelay OutputDelay
		{
			set
			{
				// An out-of-range value is reported but not rejected, so the assignment below
				// still runs unless ReportPropertyOutOfRange throws. The 1..35999 bounds match the
				// Range attribute (0.1 s to 59:59.9).
				if ((value.Value < 1) || (value.Value > 35999))
				{
					ReportPropertyOutOfRange("OutputDelay", value);
				}

				if (!value.Equals(m_wOutputDelay))
				{
					// update backing store
					OutputDelay enOldValue = m_wOutputDelay;
					m_wOutputDelay = value;

					// report property change
					PropertyChanged("OutputDelay", enOldValue, m_wOutputDelay);
				}
			}
			get
			{
				return m_wOutputDelay;
			}
		}

		/// <summary>
		/// Specifies whether or not the gate functions as a filter
		/// </summary>
		[LocalizedText("ElementLogicGate_FilterEnable", "2|PropCategory_Function"),
		DisplayOrder(240), DefaultValue(false), AffectsPropertyVisibility]
		public bool FilterEnable
		{
			set
			{
				if (!value.Equals(m_boFilterEnable))
				{
					ParentUndoUnit undo = StartUndoTransaction(false);

					try
					{
						// update backing store
						bool boOldValue = m_boFilterEnable;
						m_boFilterEnable = value;

						// report property change
						PropertyChanged("FilterEnable", boOldValue, m_boFilterEnable);
						PropertyVisibilityChanged();
						EndUndoTransaction(undo, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(undo, false);
						throw;
					}
				}
			}
			get
			{
				return m_boFilterEnable;
			}
		}

		/// <summary>
		/// Specifies which filter behavior is active, if filtering is enabled.
		/// </summary>
		[LocalizedText(">ElementLogicGate_FilterType", "2|PropCategory_Function"),
		DisplayOrder(250), DefaultValue(FilterType.OnlyOn)]
		public FilterType FilterType
		{
			set
			{
				if (!value.Equals(m_enFilterType))
				{
					// update backing store
					FilterType enOldValue = m_enFilterType;
					m_enFilterType = value;

					// report property change
					PropertyChanged("FilterType", enOldValue, m_enFilterType);
				}
			}
			get
			{
				return m_enFilterType;
			}
		}

		/// <summary>
		/// States whether or not the gate uses a lock object to inhibit gate input.
		/// </summary>
		[LocalizedText("ElementLogicGate_Lockable", "2|PropCategory_Function"),
		DisplayOrder(300), DefaultValue(false), AffectsPropertyVisibility,
		AffectsCommunicationObjectVisibility]
		public bool Lockable
		{
			set
			{
				if (!value.Equals(m_boLockable))
				{
					ParentUndoUnit undo = StartUndoTransaction(false);

					try
					{
						// Runs before the backing store changes: if the user refuses to drop the
						// lock object's group addresses, OperationAbortedException leaves the gate
						// unchanged and the undo unit is closed as not committed.
						CheckOkToDeleteAssociations("Lockable", value);

						// update backing store
						bool boOldValue = m_boLockable;
						m_boLockable = value;

						// report property change
						PropertyChanged("Lockable", boOldValue, m_boLockable);
						PropertyVisibilityChanged();
						// Lockable drives both property visibility and communication object
						// visibility, so both refreshes are needed.
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(undo, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(undo, false);
						throw;
					}
				}
			}
			get
			{
				return m_boLockable;
			}
		}

		/// <summary>
		/// States whether the gate locks in the current state, or in a defined state.
		/// </summary>
		[LocalizedText(">ElementLogicGate_LockBehavior", "2|PropCategory_Function"),
		DisplayOrder(320), DefaultValue(LockBehavior.KeepStateAndLock)]
		public LockBehavior LockBehavior
		{
			set
			{
				if (!value.Equals(m_enLockBehavior))
				{
					// update backing store
					LockBehavior enOldValue = m_enLockBehavior;
					m_enLockBehavior = value;

					// report property change
					PropertyChanged("LockBehavior", enOldValue, m_enLockBehavior);
				}
			}
			get
			{
				return m_enLockBehavior;
			}
		}

		/// <summary>
		/// Specifies whether or not the Touch Panel 2 sends the current gate output
		/// when the gate is unlocked.
		/// </summary>
		[LocalizedText(">ElementLogicGate_SendOnUnlock", "2|PropCategory_Function"),
		DisplayOrder(330), DefaultValue(false)]
		public bool SendOnUnlock
		{
			set
			{
				if (!value.Equals(m_boSendOnUnlock))
				{
					// update backing store
					bool boOldValue = m_boSendOnUnlock;
					m_boSendOnUnlock = value;

					// report property change
					PropertyChanged("SendOnUnlock", boOldValue, m_boSendOnUnlock);
				}
			}
			get
			{
				return m_boSendOnUnlock;
			}
		}

		#endregion

		#region Protected Methods

		public override void InitializeCaption()
		{
			Root root = Root;
			if (root == null) return;
			if (root.Device == null) return;
			TextResourceManager textResourceManager = root.Device.TextResourceManager;
			if (textResourceManager == null) return;
			string strCaption = GetStdCaption(textResourceManager, UniquenessRule.Global);
			Caption = textResourceManager.FindOrAddTextResource(strCaption);
		}

		public override Type[] PossibleChildTypes
		{
			get
			{
				return new Type[] {
					typeof(LogicInput),
					typeof(LogicOutput),
				};
			}
		}

		protected override int GetChildDefaultPosition(Element clChild)
		{
			if (clChild is LogicInput)
			{
				// add in front of the single mandatory child
				int iPos = Children.IndexOf(typeof(LogicOutput));
				return iPos;
			}
			return base.GetChildDefaultPosition(clChild);
		}

		public override int CanAddChildren(Type clType)
		{
			int iRet = base.CanAddChildren(clType);
			if (iRet != 0)
			{
				if (clType == typeof(LogicOutput))
				{
					// only one output may be added
					if (Children[clType] != null)
					{
						iRet = 0;
					}
					else
					{
						iRet = 1;
					}
				}
			}
			return iRet;
		}

		public override bool CanDeleteChild(Element child)
		{
			if (!base.CanDeleteChild(child)) return false;

			return true;
		}

		public override void PostElementAdded()
		{
			base.PostElementAdded();
		}

		protected override bool IsPropertyVisible(System.ComponentModel.PropertyDescriptor prop)
		{
			if (!base.IsPropertyVisible(prop))
				return false;

			if (prop.Name == "OutputDelay")
				return DelayEnable;

			if (prop.Name == "FilterType")
				return FilterEnable;

			if ((prop.Name == "LockBehavior") || (prop.Name == "SendOnUnlock"))
				return Lockable;

			return true;
		}

		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			if (co.Name ==  "Lock")
				return Lockable;

			return true;
		}

		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			ArrayList asCoWithAddrToBeDeleted = new ArrayList();

			foreach (CommunicationObject co in CommunicationObjects)
			{
				if (co.GroupAddresses.Length > 0)
				{
					// Only turning Lockable off removes the "Lock" object, and only addressed
					// objects need the user's confirmation.
					if (strProperty == "Lockable")
					{
						if (!(bool) value && (co.Name == "Lock"))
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

		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			// OutputDelay: convert range min/max attributes from System.UInt16 to OutputDelay.
			// This cannot be done during static initialization because custom type converters
			// are not yet available at that point.
			if (clDescr.Name == "OutputDelay")
			{
				// The Range attribute is declared with ushort bounds but compared against
				// OutputDelay values; the attribute instance is changed in place, so the "is
				// UInt16" checks keep a second call from converting it again.
				RangeAttribute range = (RangeAttribute) clDescr.Attributes[typeof(RangeAttribute)];
				if (range != null)
				{
					if (range.MinValue is UInt16)
					{
						range.MinValue = new OutputDelay((ushort) range.MinValue);
					}
					if (range.MaxValue is UInt16)
					{
						range.MaxValue = new OutputDelay((ushort) range.MaxValue);
					}
				}
			}
			base.InitElementPropertyDescriptor(clDescr);
		}

		#endregion

		private bool ShouldSerializeOutputDelay()
		{
			// Skips persisting the delay only while it equals the 1.0 s constructor default.
			return OutputDelay.Value != 0x000A;
		}

		private void ResetOutputDelay()
		{
			OutputDelay = (OutputDelay) (ushort) 0x000A;
		}

		#region Internal Methods

		/// <summary>
		/// The order of writes here defines the image layout and must match LoadFromImage field by
		/// field.
		/// </summary>
		public override void CreateImage(CreateImageContext ctxt)
		{
			InvalidateCommunicationObjectIndexes();

			// element header
			ushort wOffsObjTableSize = ctxt.WriteElementHeader(0, ParamDesc.LogicGate);

			// element data
			ctxt.WriteElementData(Caption);
			ctxt.WriteElementData((byte) GateType);
			ctxt.WriteElementData((byte) OutputTrigger);
			ctxt.WriteElementData(DelayEnable);
			ctxt.WriteElementData(OutputDelay.Value);
			ctxt.WriteElementData(FilterEnable);
			ctxt.WriteElementData((byte) FilterType);
			ctxt.WriteElementData(Lockable);
			// Fixed 0xFFFF word in the lock slot; LoadFromImage reads it back and discards it.
			ctxt.WriteElementData((ushort) 0xFFFF);
			ctxt.WriteElementData((byte) LockBehavior);
			ctxt.WriteElementData(SendOnUnlock);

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

			// create child elements
			foreach (Element clChild in Children)
			{
				// Children are written inside this element's body, before its size is patched.
				clChild.CreateImage(ctxt);
			}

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

		// construct a Logic Gate from an image
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// get remaining parameters
			Caption = ctxt.ReadElementDataTextRef();
			GateType = (GateType) ctxt.ReadElementDataByte();
			OutputTrigger = (OutputTrigger) ctxt.ReadElementDataByte();
			DelayEnable = ctxt.ReadElementDataBool();
			// Written to the field directly, skipping the setter, so an out-of-range stored delay
			// is loaded without a range report.
			m_wOutputDelay.Value = ctxt.ReadElementDataWord();
			FilterEnable = ctxt.ReadElementDataBool();
			FilterType = (FilterType) ctxt.ReadElementDataByte();
			// Goes through the setter, so clearing Lockable on load may ask to delete the lock
			// object's associations and can abort loading with OperationAbortedException.
			Lockable = ctxt.ReadElementDataBool();
			// Skips the fixed word written as 0xFFFF by CreateImage.
			ctxt.ReadElementDataWord();
			LockBehavior = (LockBehavior) ctxt.ReadElementDataByte();
			SendOnUnlock = ctxt.ReadElementDataBool();

			// read communication objects
			ushort wObjTableOffset = ctxt.ReadElementDataWord();
			ushort wObjTableSize = ctxt.ReadElementDataWord();
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects,
				wObjTableOffset, wObjTableSize);

			// read child element headers
			LoadImageContext child;
			while ((child = ctxt.ReadElementHeader()) != null)
			{
				Element clChild = null;
				switch (child.CurrentParamDesc)
				{
					case ParamDesc.LogicInput:
						clChild = new LogicInput();
						break;

					case ParamDesc.LogicOutput:
						// the output is created during construction; update it
						if (Children[typeof(LogicOutput)] != null)
						{
							Children[typeof(LogicOutput)].LoadFromImage(child);
						}
						else
							clChild = new LogicOutput();
						break;

					default:
						// Unknown child types are traced and skipped.
						Trace.WriteLine(string.Format(
							"W#LogicGate.LoadFromImage: ignoring unexpected child {0}",
							child.CurrentParamDesc));
						break;
				}

				// read from image, unless child was updated in place
				if (clChild != null)
				{
					clChild.LoadFromImage(child);
					AddChild(clChild);
				}
			}
		}

		#endregion

		#region Auto-Generated Serialization Support

		protected LogicGate(System.Runtime.Serialization.SerializationInfo clInfo,
			System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}

		#endregion
	}
}
