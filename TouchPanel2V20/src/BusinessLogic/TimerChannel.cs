/*
 * Models a device timer channel whose function mode (switch, scene, value or thermostat mode) and
 * lock settings decide which of its properties and communication objects are visible. The setters
 * for Function, ValueType, ThermostatInputObjects and Lockable first call
 * CheckOkToDeleteAssociations. It collects the linked communication objects that the new value
 * would hide and aborts the change by exception unless OkToDeleteAssociations agrees. The Function
 * and Lockable setters also run inside an undo transaction. CreateImage writes the settings, the
 * visible communication objects and the TimerSwitchTime children in a fixed order, and
 * LoadFromImage reads them back in that same order.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Diagnostics;
	using Ixlavik.TouchPanel2V20.ResourceFactory;


	/// <summary>
	/// Implements the class for a device timer channel.
	/// </summary>
	[Serializable]
	[LocalizedText("ElementClass_TimerChannel")]
	[UIImage(UIElementImageIndex.TimerChannel)]
	public class TimerChannel : FunctionElement
	{
		#region fields

		/// <summary>
		/// Selected function mode; most visibility rules and association checks in this class
		/// branch on it.
		/// </summary>
		private TimeChannelFunc m_enFunction;
		/// <summary>
		/// Scene chosen when Function is Scene; its offered values depend on how many scenes exist.
		/// </summary>
		private ButtonFunction m_enSceneFunction;
		/// <summary>
		/// Value type used when Function is Value; it selects which of the Value* communication
		/// objects is visible.
		/// </summary>
		private DataPointTypeValueView m_enValueType;
		private ViewFormat m_enValueSubType;
		/// <summary>
		/// Selects whether the thermostat mode uses the single ThermostatMode object or the four
		/// single thermostat objects.
		/// </summary>
		private ThermostatInputObjects m_enThermostatInputObjects;
		/// <summary>
		/// When true, the Lock communication object and the LockBehavior and SendOnUnlock
		/// properties become visible.
		/// </summary>
		private bool m_boLockable;
		private LockBehavior m_enLockBehavior;
		private bool m_boSendOnUnlock;
		#endregion

		#region construction

		/// <summary>
		/// Initializes a new instance of the Ixlavik.TouchPanel2V20.BusinessLogic.TimerChannel class..
		/// </summary>
		public TimerChannel()
		{
			// These starting values match the DefaultValue attributes on the corresponding
			// properties.
			m_enFunction = TimeChannelFunc.Switch;
			m_enSceneFunction = ButtonFunction.Scene1;
			m_enValueType = DataPointTypeValueView.DPT_5_00x;
			m_enValueSubType = ViewFormat.Percent;
			m_enThermostatInputObjects = ThermostatInputObjects.SingleObjects;
			m_boLockable = false;
			m_enLockBehavior = LockBehavior.KeepStateAndLock;
			m_boSendOnUnlock = false;

			// The internal Lock object is created here, while the external objects are created in
			// CreateExternalCommunicationObjects; IsCommunicationObjectVisible shows it only when
			// Lockable is true.
			m_aclInternalCommunicationObjects = new CommunicationObject[]
				{
					new CommunicationObject(this, "Lock", true, 1, 1, "W")
				};
		}
		#endregion

		#region exposed properties

		/// <summary>
		/// Gets or sets the function of the channel.
		/// </summary>
		[LocalizedText("ElementTimerChannel_Function", "2|PropCategory_Function")]
		[AffectsPropertyVisibility]
		[AffectsCommunicationObjectVisibility]
		[DefaultValue(TimeChannelFunc.Switch)]
		[DisplayOrder(110)]
		public TimeChannelFunc Function
		{
			get
			{
				return m_enFunction;
			}
			set
			{
				if (!object.Equals(value, m_enFunction))
				{
					// One undo transaction covers the Function change and the possible
					// LockBehavior reset below; on any exception it is ended with false and the
					// exception is rethrown.
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try
					{
						// Runs before the field changes, so an OperationAbortedException from here
						// leaves Function unchanged.
						CheckOkToDeleteAssociations("Function", value);

						TimeChannelFunc enOldValue = m_enFunction;
						m_enFunction = value;
						PropertyChanged("Function", enOldValue, m_enFunction);
						// The getter already returns the new value; resetting through the
						// LockBehavior setter raises its own PropertyChanged inside the same undo
						// transaction, e.g. Switch to Scene with a changed LockBehavior resets it
						// to KeepStateAndLock.
						if (Function != TimeChannelFunc.Switch)
						{
							// Scene, Value, or ThermostatMode: reset LockBehavior
							LockBehavior = LockBehavior.KeepStateAndLock;
						}

						// Raised after the field and LockBehavior are updated, so visibility
						// queries see the new Function.
						this.PropertyVisibilityChanged();
						this.CommunicationObjectVisibilityChanged();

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

		/// <summary>
		/// Gets or sets the function of the channel in Scene mode.
		/// </summary>
		[LocalizedText(">ElementTimerChannel_SceneFunction", "2|PropCategory_Function")]
		[DefaultValue(ButtonFunction.Scene1)]
		[DisplayOrder(111)]
		public ButtonFunction SceneFunction
		{
			get
			{
				return m_enSceneFunction;
			}
			set
			{
				// Unlike Function, this setter has no undo transaction or association check, since
				// SceneFunction decides no communication object visibility.
				if (!object.Equals(value, m_enSceneFunction))
				{
					ButtonFunction enOldValue = m_enSceneFunction;
					m_enSceneFunction = value;

					PropertyChanged("SceneFunction", enOldValue, m_enSceneFunction);
				}
			}
		}


		/// <summary>
		/// Gets or sets the type of the value sent to the bus.
		/// </summary>
		[LocalizedText(">ElementTimerChannel_ValueType", "2|PropCategory_Function")]
		[AffectsPropertyVisibility]
		[AffectsCommunicationObjectVisibility]
		[DefaultValue(DataPointTypeValueView.DPT_5_00x)]
		[DisplayOrder(112)]
		public DataPointTypeValueView ValueType
		{
			get
			{
				return m_enValueType;
			}
			set
			{
				if (!object.Equals(value, m_enValueType))
				{
					// The check runs before the field changes, so an abort leaves ValueType as it
					// was; there is no undo transaction wrapper here.
					CheckOkToDeleteAssociations("ValueType", value);

					DataPointTypeValueView enOldValue = m_enValueType;
					m_enValueType = value;

					// Here the visibility notifications are raised before PropertyChanged, the
					// reverse of the Function setter's order.
					this.PropertyVisibilityChanged();
					this.CommunicationObjectVisibilityChanged();

					PropertyChanged("ValueType", enOldValue, m_enValueType);
				}
			}
		}

		/// <summary>
		/// Gets or sets the view format.
		/// </summary>
		[LocalizedText(">ElementTimerChannel_ValueSubType", "2|PropCategory_Function")]
		[DefaultValue(ViewFormat.Percent)]
		[DisplayOrder(120)]
		public ViewFormat ValueSubType
		{
			get
			{
				return m_enValueSubType;
			}
			set
			{
				if (!object.Equals(value, m_enValueSubType))
				{
					ViewFormat enOldValue = m_enValueSubType;
					m_enValueSubType = value;

					PropertyChanged("ValueSubType", enOldValue, m_enValueSubType);
				}
			}
		}

		/// <summary>
		/// Gets or sets the thermostat input objects mode.
		/// </summary>
		[AffectsCommunicationObjectVisibility]
		[LocalizedText(">ElementTimerChannel_ThermostatInputObjects", "2|PropCategory_Function")]
		[DefaultValue(ThermostatInputObjects.SingleObjects)]
		[DisplayOrder(120)]
		public ThermostatInputObjects ThermostatInputObjects
		{
			get
			{
				return m_enThermostatInputObjects;
			}
			set
			{
				if (!object.Equals(value, m_enThermostatInputObjects))
				{
					// Linked thermostat objects that the new input mode hides are collected.
					CheckOkToDeleteAssociations("ThermostatInputObjects", value);

					// The field changes only after the association check has passed.
					ThermostatInputObjects enOldValue = m_enThermostatInputObjects;
					m_enThermostatInputObjects = value;
					this.CommunicationObjectVisibilityChanged();

					PropertyChanged("ThermostatInputObjects", enOldValue, m_enThermostatInputObjects);
				}
			}
		}

		/// <summary>
		/// Gets or sets the lockable.
		/// </summary>
		[LocalizedText("ElementTimerChannel_Lockable", "2|PropCategory_Function")]
		[AffectsPropertyVisibility]
		[AffectsCommunicationObjectVisibility]
		[DefaultValue(false)]
		[DisplayOrder(200)]
		public bool Lockable
		{
			get
			{
				return m_boLockable;
			}
			set
			{
				if (!object.Equals(value, m_boLockable))
				{
					// The undo transaction is ended with false on failure, so an aborted
					// association check rolls back the group and rethrows.
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
					try
					{
						// For Lockable the Lock object is collected regardless of the direction of
						// the change, as long as it has group addresses.
						CheckOkToDeleteAssociations("Lockable", value);

						bool boOldValue = m_boLockable;
						m_boLockable = value;

						PropertyChanged("Lockable", boOldValue, m_boLockable);

						this.PropertyVisibilityChanged();
						this.CommunicationObjectVisibilityChanged();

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

		/// <summary>
		/// Gets or sets the lock behavior.
		/// </summary>
		[LocalizedText(">ElementTimerChannel_LockBehavior", "2|PropCategory_Function")]
		[DefaultValue(LockBehavior.KeepStateAndLock)]
		[DisplayOrder(220)]
		public LockBehavior LockBehavior
		{
			get
			{
				return m_enLockBehavior;
			}
			set
			{
				// Also assigned by the Function setter whenever Function leaves Switch.
				if (!object.Equals(value, m_enLockBehavior))
				{
					LockBehavior enOldValue = m_enLockBehavior;
					m_enLockBehavior = value;

					PropertyChanged("LockBehavior", enOldValue, m_enLockBehavior);
				}
			}
		}

		/// <summary>
		/// Gets or sets the SendOnUnlock.
		/// </summary>
		[LocalizedText(">ElementTimerChannel_SendOnUnlock", "2|PropCategory_Function")]
		[DefaultValue(false)]
		public bool SendOnUnlock
		{
			get
			{
				return m_boSendOnUnlock;
			}
			set
			{
				if (!object.Equals(value, m_boSendOnUnlock))
				{
					bool boOldValue = m_boSendOnUnlock;
					m_boSendOnUnlock = value;

					PropertyChanged("SendOnUnlock", boOldValue, m_boSendOnUnlock);
				}
			}
		}
		#endregion

		#region overrides

		/// <summary>
		/// Sets the caption to a globally unique standard caption.
		/// </summary>
		public override void InitializeCaption()
		{
			// Returns without changing Caption when there is no root, device or text resource
			// manager.
			Root clRoot = Root;
			if (clRoot == null)
				return;

			if (clRoot.Device == null)
				return;


			TextResourceManager clMgr = clRoot.Device.TextResourceManager;
			if (clMgr == null)
				return;

			// The standard caption is made unique across the whole project, and the resulting text
			// is then looked up or added as a text resource.
			string strCaption = GetStdCaption(clMgr, UniquenessRule.Global);
			this.Caption = clMgr.FindOrAddTextResource(strCaption);
		}
		/// <summary>
		/// Creates all the communication objects of the element.
		/// </summary>
		protected override void CreateExternalCommunicationObjects()
		{
			// These names are matched literally or by the "Value" and "Thermostat" prefixes in
			// IsCommunicationObjectVisible and CheckOkToDeleteAssociations, so a rename must be
			// made in all three places.
			this.m_aclExternalCommunicationObjects = new CommunicationObject[]
			{
				new CommunicationObject(this, "OnOffSwitch", false, 1, 1, "T"),
				new CommunicationObject(this, "Value6", false, 6, 1, "T"),
				new CommunicationObject(this, "Value7", false, 7, 1, "T"),
				new CommunicationObject(this, "Value8", false, 8, 1, "T"),
				new CommunicationObject(this, "Value12", false, 12, 1, "T"),
				new CommunicationObject(this, "Value13", false, 13, 1, "T"),
				new CommunicationObject(this, "Value9", false, 9, -1, "T"),
				new CommunicationObject(this, "Value14", false, 14, -1, "T"),
				new CommunicationObject(this, "Value5", false, 5, -1, "T"),
				new CommunicationObject(this, "RecallOld", false, 1, 1, "WT"),
				new CommunicationObject(this, "RecallNew", false, 18, 1, "T"),
				new CommunicationObject(this, "ThermostatMode", false, 20, 102, "T"),
				new CommunicationObject(this, "ThermostatComfort", false, 1, 1, "T"),
				new CommunicationObject(this, "ThermostatNight", false, 1, 1, "T"),
				new CommunicationObject(this, "ThermostatProtection", false, 1, 1, "T"),
				new CommunicationObject(this, "ThermostatTaupunkt", false, 1, 1, "T")
			};
		}
		
		/// <summary>
		/// Gets the ChildTypes.
		/// </summary>
		public override Type[] PossibleChildTypes
		{
			get
			{
				// Only TimerSwitchTime children are allowed, matching the single child type
				// LoadFromImage creates.
				return new Type[]{typeof(TimerSwitchTime)};
			}
		}

		/// <summary>
		/// Implements property visibility logic.
		/// </summary>
		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			// The base rule is checked first, so a property hidden by the base class stays hidden.
			if (!base.IsPropertyVisible(prop))
				return false;

			// E.g. ValueSubType is shown only for Function Value with ValueType DPT_5_00x;
			// switching ValueType to DPT_9_xxx hides it.
			if (prop.Name == "ValueType")
				return (this.Function == TimeChannelFunc.Value);
			else if (prop.Name == "ValueSubType")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_5_00x));
			else if (prop.Name == "ThermostatInputObjects")
				return this.Function == TimeChannelFunc.ThermostatMode;
			else if (prop.Name == "SceneFunction")
			{
				if (Function != TimeChannelFunc.Scene)
					return false;

				// Without a root or general settings the new concept is assumed, so SceneFunction
				// stays hidden.
				ScenePhilosophy enScenePhilosophy = ScenePhilosophy.NewConcept;

				Root clRoot = Root;
				if (clRoot != null && clRoot.GeneralSettings != null)
				{
					enScenePhilosophy =  clRoot.GeneralSettings.ScenePhilosophy;
				}

				// SceneFunction is shown only for the old scene concept; the new concept uses the
				// RecallNew object instead.
				return (enScenePhilosophy == ScenePhilosophy.OldConcept);
			}
			else if (prop.Name == "LockBehavior" || prop.Name == "SendOnUnlock")
				return Lockable;

			return true;
		}

		/// <summary>
		/// Implements communication object visibility logic.
		/// </summary>
		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			// Each Value* object matches exactly one value type, except Value5, which serves both
			// DPT_5_00x and DPT_5_010.
			if (co.Name == "OnOffSwitch")
				return this.Function == TimeChannelFunc.Switch;

			else if (co.Name == "Value6")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_6_010));

			else if (co.Name == "Value7")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_7_001));

			else if (co.Name == "Value8")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_8_001));

			else if (co.Name == "Value12")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_12_001));

			else if (co.Name == "Value13")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_13_001));

			else if (co.Name == "Value9")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_9_xxx));

			else if (co.Name == "Value14")
				return ((this.Function == TimeChannelFunc.Value) && (this.ValueType == DataPointTypeValueView.DPT_14_xxx));

			else if (co.Name == "Value5")
				return ((this.Function == TimeChannelFunc.Value) && ((this.ValueType == DataPointTypeValueView.DPT_5_00x) || (this.ValueType == DataPointTypeValueView.DPT_5_010)));

			else if (co.Name == "RecallOld" || co.Name == "RecallNew")
			{
				if (this.Function != TimeChannelFunc.Scene)
				{
					return false;
				}
				else
				{
					Root root = this.Root;
					if (root != null)
					{
						GeneralSettings gs = root.GeneralSettings;
						if (co.Name == "RecallOld")
						{
							// Exactly one of RecallOld and RecallNew is visible, chosen by the
							// project's scene philosophy.
							return (gs.ScenePhilosophy == ScenePhilosophy.OldConcept);
						}
						else
						{
							return (gs.ScenePhilosophy == ScenePhilosophy.NewConcept);
						}
					}
				}
			}
			else if (co.Name.StartsWith("Thermostat"))
			{
				// Every object whose name starts with "Thermostat" is hidden unless Function is
				// ThermostatMode.
				if (this.Function != TimeChannelFunc.ThermostatMode)
				{
					return false;
				}
				else
				{
					// In Konnex mode only ThermostatMode is shown; in SingleObjects mode the four
					// other thermostat objects are shown instead.
					if (co.Name == "ThermostatMode")
						return (this.ThermostatInputObjects == ThermostatInputObjects.Konnex);
					else
						return (this.ThermostatInputObjects == ThermostatInputObjects.SingleObjects);
				}
			}
			else if (co.Name == "Lock")
				return Lockable;

			// Any name not matched above is visible by default.
			return true;
		}

		/// <summary>
		/// Checks if it is okay to delete the associations of all communication objects of the property that has been changed. 
		/// If not, then the operation is aborted by throwing an appropriate exception.
		/// </summary>
		/// <param name="strProperty">The property name.</param>
		/// <param name="value">The new value that is being set.</param>
		private void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			// Only objects with at least one group address are collected, because hiding an
			// unlinked object loses nothing. The rules mirror IsCommunicationObjectVisible for the
			// new value; e.g. setting Function to Scene collects a linked OnOffSwitch, any linked
			// Value* objects and any linked Thermostat* objects.
			ArrayList arAffected = new ArrayList();
			foreach (CommunicationObject co in this.CommunicationObjects)
			{
				if (co.GroupAddresses.Length > 0)
				{
					if (strProperty == "Function")
					{
						if ((TimeChannelFunc)value != TimeChannelFunc.Switch && co.Name == "OnOffSwitch")
							arAffected.Add(co);

						if ((TimeChannelFunc)value != TimeChannelFunc.Value && co.Name.StartsWith("Value"))
							arAffected.Add(co);

						if ((TimeChannelFunc)value != TimeChannelFunc.Scene)
						{
							if (co.Name == "RecallOld" || co.Name == "RecallNew")
								arAffected.Add(co);
						}
						// ThermostatMode
						if ((TimeChannelFunc)value != TimeChannelFunc.ThermostatMode && co.Name.StartsWith("Thermostat"))
							arAffected.Add(co);

					}
					else if (strProperty == "ThermostatInputObjects")
					{
						// ThermostatMode is handled by the first branch, so the else-if only has
						// to consider the four single thermostat objects.
						if ((ThermostatInputObjects)value != ThermostatInputObjects.Konnex && co.Name == "ThermostatMode")
							arAffected.Add(co);
						else if ((ThermostatInputObjects)value != ThermostatInputObjects.SingleObjects && co.Name.StartsWith("Thermostat") && co.Name != "ThermostatMode")
							arAffected.Add(co);
					}
					else if (strProperty == "ValueType")
					{
						// Value5 is kept for either 5.x type; e.g. changing from DPT_5_00x to
						// DPT_5_010 collects nothing.
						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_5_00x && (DataPointTypeValueView)value != DataPointTypeValueView.DPT_5_010 && co.Name == "Value5")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_6_010 && co.Name == "Value6")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_7_001 && co.Name == "Value7")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_8_001 && co.Name == "Value8")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_12_001 && co.Name == "Value12")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_13_001 && co.Name == "Value13")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_9_xxx && co.Name == "Value9")
							arAffected.Add(co);

						if ((DataPointTypeValueView)value != DataPointTypeValueView.DPT_14_xxx && co.Name == "Value14")
							arAffected.Add(co);
					}
					else if (strProperty == "Lockable")
					{
						if (co.Name == "Lock")
							arAffected.Add(co);
					}

				}
			}

			// The callback is consulted only when something would lose its associations; a refusal
			// throws OperationAbortedException, which the undo-wrapped setters catch, roll back
			// and rethrow.
			if (arAffected.Count > 0 && !OkToDeleteAssociations(this, strProperty, (CommunicationObject[])arAffected.ToArray(typeof(CommunicationObject))))
				throw new OperationAbortedException();
		}
		
		/// <summary>
		/// Filters the values for the SceneFunction and ValueType properties.
		/// </summary>
		/// <param name="clEnumType">The enum type of the property.</param>
		/// <param name="clValues">The unfiltered values.</param>
		/// <returns>The filtered values.</returns>
		public override TypeConverter.StandardValuesCollection FilterEnumValues(Type clEnumType, TypeConverter.StandardValuesCollection clValues)
		{
			// Enum types other than the two handled below are returned unchanged.
			TypeConverter.StandardValuesCollection clValuesOut = clValues;
			if (clEnumType == typeof(ButtonFunction))
			{
				// The ButtonFunction list is rebuilt from the scene count instead of filtering
				// clValues; e.g. 3 scenes yield (ButtonFunction)48, 49 and 50.
				ArrayList arFiltered = new ArrayList();
				int iNrOfScenes = 0;
				Root clRoot = Root;
				if (clRoot != null && clRoot.NonVisualFunctionsPage != null)
				{
					SceneModule clSceneModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
					if (clSceneModule != null)
						iNrOfScenes = clSceneModule.Children.GetCountOfType(typeof(Scene));
				}

				// With no scene module or no scenes the list stays empty;
				// InitElementPropertyDescriptor makes SceneFunction read-only in that case.
				for (int i = 0; i < iNrOfScenes; i++)
					arFiltered.Add((ButtonFunction)(48 + i));

				clValuesOut = new TypeConverter.StandardValuesCollection(arFiltered);
			}
			else if (clEnumType == typeof(DataPointTypeValueView))
			{
				// DPT_5_00x is moved to the front; if it was missing, Remove does nothing and it
				// is still inserted first.
				ArrayList arFiltered = new ArrayList(clValues);
				arFiltered.Remove(DataPointTypeValueView.DPT_5_00x);
				arFiltered.Insert(0, DataPointTypeValueView.DPT_5_00x);
				clValuesOut = new TypeConverter.StandardValuesCollection(arFiltered);
			}

			return clValuesOut;
		}

		/// <summary>
		/// Inits the custom property descriptor.
		/// </summary>
		/// <param name="clDescr">The custom property descriptor.</param>
		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			if (clDescr.Name == "SceneFunction")
			{
				int iNrOfScenes = 0;
				Root clRoot = Root;
				if (clRoot != null && clRoot.NonVisualFunctionsPage != null)
				{
					SceneModule clSceneModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
					if (clSceneModule != null)
						iNrOfScenes = clSceneModule.Children.GetCountOfType(typeof(Scene));
				}

				// With zero scenes the property cannot be edited and shows a fixed "not defined"
				// text instead of an empty choice list.
				if (iNrOfScenes == 0)
				{
					clDescr.SetReadOnly();
					clDescr.OverrideConverter(new ConstantTextTypeConverter(ResFactory.ResourceManager.GetString("SceneNotDefined")));
				}
			}
			else if (clDescr.Name == "LockBehavior")
			{
				// LockBehavior is editable only in Switch mode; in every other mode the Function
				// setter holds it at KeepStateAndLock.
				if (this.Function != TimeChannelFunc.Switch)
					clDescr.SetReadOnly();
			}

			// The base initialization runs after the element-specific adjustments.
			base.InitElementPropertyDescriptor(clDescr);
		}
		
		/// <summary>
		/// Creates the image for this element.
		/// </summary>
		/// <param name="ctxt">The context.</param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// Indexes are invalidated first so that CreateCommunicationObjects assigns fresh ones
			// for this image.
			InvalidateCommunicationObjectIndexes();

			// The header position is kept so PatchElementSize can fill in the final size after the
			// data and the children are written.
			ushort wElementStart = ctxt.WriteElementHeader(0, ParamDesc.TimerChannel);
			ctxt.WriteElementData(this.Caption);
			ctxt.WriteElementData((byte)this.Function);
			ctxt.WriteElementData((byte)this.SceneFunction);
			ctxt.WriteElementData((byte)this.ValueType);
			ctxt.WriteElementData((byte)this.ValueSubType);
			ctxt.WriteElementData((byte)this.ThermostatInputObjects);
			ctxt.WriteElementData(this.Lockable);
			// Writing this fixed word keeps the layout aligned with LoadFromImage, which reads and
			// discards one word at the same position.
			ctxt.WriteElementData((ushort)0xFFFF); // reserved/obsolete: was number of thermostat communication objects
			ctxt.WriteElementData((byte)this.LockBehavior);
			ctxt.WriteElementData(this.SendOnUnlock);

			ushort wStartIndexInternalCommunicationObject, wStartIndexExternalCommunicationObject;
			// Only visible objects are written, so the visibility-deciding fields above must
			// already be correct; LoadFromImage relies on the same visible set.
			ctxt.CreateCommunicationObjects(this.VisibleCommunicationObjects, out wStartIndexInternalCommunicationObject, out wStartIndexExternalCommunicationObject);
			ctxt.WriteElementData(wStartIndexInternalCommunicationObject);
			ctxt.WriteElementData(wStartIndexExternalCommunicationObject);

			// create child nodes
			foreach (Element clChild in Children)
				clChild.CreateImage(ctxt);

			// Patched after the children, so the recorded element size includes them.
			ctxt.PatchElementSize(wElementStart);
		}

		/// <summary>
		/// Loads the specified image.
		/// </summary>
		/// <param name="ctxt">The context.</param>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Reads must follow the exact order of CreateImage; the values go through the property
			// setters, so association checks and notifications also run during loading.
			Caption = ctxt.ReadElementDataTextRef();
			this.Function = (TimeChannelFunc)ctxt.ReadElementDataByte();
			this.SceneFunction = (ButtonFunction)ctxt.ReadElementDataByte();
			this.ValueType = (DataPointTypeValueView)ctxt.ReadElementDataByte();
			this.ValueSubType = (ViewFormat)ctxt.ReadElementDataByte();
			this.ThermostatInputObjects = (ThermostatInputObjects)ctxt.ReadElementDataByte();
			this.Lockable = ctxt.ReadElementDataBool();
			ctxt.ReadElementDataWord(); // reserved/obsolete: was number of thermostat communication objects
			// Read after Function, so the reset applied by the Function setter is overwritten by
			// the stored value.
			this.LockBehavior = (LockBehavior)ctxt.ReadElementDataByte();
			this.SendOnUnlock = ctxt.ReadElementDataBool();

			// read communication objects
			ushort wStartIndexInternalCommunicationObject = ctxt.ReadElementDataWord();
			ushort wStartIndexExternalCommunicationObject = ctxt.ReadElementDataWord();

			// Runs after every setting is restored, because VisibleCommunicationObjects depends on
			// Function, ValueType, ThermostatInputObjects and Lockable.
			ctxt.ReadCommunicationObjects(this.VisibleCommunicationObjects, wStartIndexInternalCommunicationObject, wStartIndexExternalCommunicationObject);


			// read children
			LoadImageContext imgChild;
			// Child headers are read until ReadElementHeader returns null.
			while ((imgChild = ctxt.ReadElementHeader()) != null)
			{
				Element clChild = null;

				ParamDesc enParamDesc = imgChild.CurrentParamDesc;
				if (enParamDesc == ParamDesc.TimerSwitchTime)
				{
					clChild = new TimerSwitchTime();
				}
				else
				{
					// Any child type other than TimerSwitchTime is only traced as a warning and is
					// not added.
					Trace.WriteLine(string.Format("W#TimerChannel.LoadFromImage: ignoring unexpected child {0}", imgChild.CurrentParamDesc));
				}

				if (clChild != null)
				{
					// The child is attached before its own load runs.
					AddChild(clChild);
					clChild.LoadFromImage(imgChild);
				}
			}
		}
		#endregion

		#region serialization

		/// <summary>
		/// Initializes a new instance of the Ixlavik.TouchPanel2V20.BusinessLogic.TimerChannel class during deserialization from a file.
		/// </summary>
		/// <param name="clInfo">The SerializationInfo.</param>
		/// <param name="clContext">The StreamingContext.</param>
		protected TimerChannel(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}
		#endregion

	}
}
