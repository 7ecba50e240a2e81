/*
 * Holds all settings of a thermostat page element and keeps them in step with what the property
 * grid shows and what goes into a binary image. Each setter stores a value only when it differs
 * from the current one, and then raises PropertyChanged; the range-limited byte setters also
 * report out-of-range values. HeatCool, together with the mode, parameter and flag properties,
 * decides through IsPropertyVisible, IsCommunicationObjectVisible and
 * InitElementPropertyDescriptor which properties and communication objects appear and how they are
 * labelled. Setters that can hide communication objects first call CheckOkToDeleteAssociations,
 * which throws OperationAbortedException when addressed objects would vanish without approval.
 * CreateImage writes a fixed field order that LoadFromImage reads back in the same order.
 */
namespace Ixlavik.TouchPanel2V20.BusinessLogic 
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Runtime.Serialization;
	using Ixlavik.UserInterface;

	/// <summary>Business logic class for element TouchPanel2TemplateDevice/TouchPanel[2x2]/Page/Thermostat.</summary>
	[Serializable] [UIImage( UIElementImageIndex.Thermostat )] [LocalizedText( "ElementClass_Thermostat" )]
	public class Thermostat : PredefinedFunctionPage
	{
		/// <summary>
		/// Appearance settings. LoadFromImage restores these two only from images whose child
		/// version is 514 or higher; older images leave them at their current values.
		/// </summary>
		private ShowRoomTemperature			m_enShowRoomTemperature;
		private HeatCoolModeDisplay			m_enHeatCoolModeDisplay;

		/// <summary>
		/// The heating/cooling configuration that nearly every visibility rule, every
		/// output-channel label and the packing of the controller bytes in CreateImage branch on.
		/// HeatMode describes the heat stage and CoolMode the cool stage; which of them is in use
		/// follows from this value.
		/// </summary>
		private HeatCool					m_enHeatCool;
		private HeatCoolMode				m_enHeatMode;
		private HeatCoolMode				m_enCoolMode;

		/// <summary>
		/// Controller presets. The custom proportional and integral bytes are only fed into the
		/// image when their preset is Custom or an unlisted value (see GetHeatParameters and
		/// GetCoolParameters). LoadFromImage overwrites them with whatever pair it reads, even when
		/// that pair matches a preset.
		/// </summary>
		private HeatParameters				m_enHeatParameters;
		private CoolParameters				m_enCoolParameters;
		private byte						m_bCustomProportionalHeat;
		private byte						m_bCustomIntegralHeat;
		private byte						m_bHysteresisHeat;
		private byte						m_bCustomProportionalCool;
		private byte						m_bCustomIntegralCool;
		private byte						m_bHysteresisCool;
		/// <summary>
		/// Second-stage settings, used only for Heat2Level and Cool2Level. CreateImage writes the
		/// mode as Switching2Point or Continuous2Point, and LoadFromImage turns it back into this
		/// enum.
		/// </summary>
		private HeatCoolModeLevel2			m_enHeatCoolModeLevel2;
		private byte						m_bHysteresisLevel2;

		/// <summary>
		/// Setpoint bytes. The setters check NominalBase against 16..31, the stand-by, night and
		/// dead-zone offsets against 1..8, frost protection against 4..10, heat protection against
		/// 30..42 and LevelGap against 1..3.
		/// </summary>
		private byte						m_bNominalBase;
		private byte						m_bNominalStandByHeat;
		private byte						m_bNominalStandByCool;
		private byte						m_bNominalNightHeat;
		private byte						m_bNominalNightCool;
		private byte						m_bFrostProtectionLevel;
		private byte						m_bHeatProtectionLevel;
		private byte						m_bDeadZoneHeatCool;
		private byte						m_bLevelGap;

		/// <summary>
		/// Input-object style, heat/cool mapping and switch source. While HeatCoolMapping is
		/// Common, SwitchHeatCool is held at Object by three pieces of code: the HeatCoolMapping
		/// setter, FilterEnumValues and InitElementPropertyDescriptor.
		/// </summary>
		private ThermostatInputObjects		m_enThermostatInputObjects;
		private HeatCoolMapping				m_enHeatCoolMapping;
		private SwitchHeatCool				m_enSwitchHeatCool;
		private byte						m_bComfortExtension;
		private StartUpMode					m_enStartUpMode;
		private bool						m_boValveProtection;
		private byte						m_bValveOnTime;

		/// <summary>
		/// Room-temperature settings. The four fields after the sensor flag are shown only while
		/// ExternalTempSensor is false, but CreateImage writes them either way.
		/// </summary>
		private bool						m_boExternalTempSensor;
		private DeltaTempAutoSend			m_enDeltaTempAutoSend;
		private OffsetSign					m_enOffsetSign;
		private byte						m_bTempOffset;
		private OutputCycleTime				m_enTempCycleTime;

		/// <summary>
		/// Output settings. InitElementPropertyDescriptor relabels the Ch1 and Ch2 settings as
		/// heat, cool, base or second-level outputs depending on HeatCool.
		/// </summary>
		private InputOutputLogic			m_enControlOutputCh1;
		private InputOutputLogic			m_enControlOutputCh2;
		private byte						m_bControlValueAutoSend;
		private ControlValueCycleTime		m_enControlValueCycleTime;
		private OutputCycleTime				m_enOutputCycleTime;
		private OutputFilter				m_enOutputFilter;
		private byte						m_bOutputMinCh1;
		private byte						m_bOutputMaxCh1;
		private byte						m_bOutputMinCh2;
		private byte						m_bOutputMaxCh2;

		/// <summary>
		/// Manual setpoint adjustment. NominalBaseReceive, StepSize and the four rise/sink limits
		/// are shown only while NominalAdjust is true.
		/// </summary>
		private bool						m_boNominalBaseReceive;
		private bool						m_boNominalAdjust;
		private byte						m_bNominalRiseHeatMax;
		private byte						m_bNominalSinkHeatMax;
		private byte						m_bNominalRiseCoolMax;
		private byte						m_bNominalSinkCoolMax;
		private StepSize					m_enStepSize;

		/// <summary>
		/// Fan settings. IsPropertyVisible hides every one of them whatever their values. FanActive
		/// and WarmStartMode still decide which fan communication objects exist and get written to
		/// the image.
		/// </summary>
		private bool						m_boFanActive;
		private FanAutomatic				m_enFanAutomaticHeat;
		private FanAutomatic				m_enFanAutomaticCool;
		private byte						m_bFanMinOutput;
		private byte						m_bFanMaxOutput;
		private byte						m_bFanLevelMinMed;
		private byte						m_bFanLevelMedMax;
		private byte						m_bFanHysteresis;
		private byte						m_bAfterVentilation;
		private WarmStartMode				m_enWarmStartMode;
		private byte						m_bWarmStartTemperature;
		private byte						m_bWarmStartDelay;
		private bool						m_boFanCyclicOn;
		private byte						m_bFanCyclicOffTime;
		private byte						m_bFanCyclicOnTime;

		/// <summary>
		/// Sets every field to the same value as the DefaultValue attribute on its property. It
		/// writes the fields directly, so no PropertyChanged, undo transaction or association check
		/// runs during construction.
		/// </summary>
		public Thermostat()
		{
			m_enShowRoomTemperature = ShowRoomTemperature.CurrentValue;
			m_enHeatCoolModeDisplay = HeatCoolModeDisplay.IfActive;

			m_enHeatCool = HeatCool.Heat;
			m_enHeatMode = HeatCoolMode.SwitchingPI;
			m_enCoolMode = HeatCoolMode.SwitchingPI;

			m_enHeatParameters = HeatParameters.WarmWater;
			m_enCoolParameters = CoolParameters.Ceiling;
			m_bCustomProportionalHeat = 40;
			m_bCustomIntegralHeat = 120;
			m_bHysteresisHeat = 2;
			m_bCustomProportionalCool = 40;
			m_bCustomIntegralCool = 120;
			m_bHysteresisCool = 2;
			m_enHeatCoolModeLevel2 = HeatCoolModeLevel2.Switching;
			m_bHysteresisLevel2 = 2;

			m_bNominalBase = 21;
			m_bNominalStandByHeat = 2;
			m_bNominalStandByCool = 2;
			m_bNominalNightHeat = 4;
			m_bNominalNightCool = 4;
			m_bFrostProtectionLevel = 7;
			m_bHeatProtectionLevel = 35;
			m_bDeadZoneHeatCool = 2;
			m_bLevelGap = 3;

			m_enThermostatInputObjects = ThermostatInputObjects.SingleObjects;
			m_enHeatCoolMapping = HeatCoolMapping.Separate;
			m_enSwitchHeatCool = SwitchHeatCool.Object;
			m_bComfortExtension = 60;
			m_enStartUpMode = StartUpMode.Absent;
			m_boValveProtection = true;
			m_bValveOnTime = 3;

			m_boExternalTempSensor = false;
			m_enDeltaTempAutoSend = DeltaTempAutoSend.Delta5TenthKelvin;
			m_enOffsetSign = OffsetSign.Increase;
			m_bTempOffset = 0;
			m_enTempCycleTime = OutputCycleTime.Inactive;

			m_enControlOutputCh1 = InputOutputLogic.Normal;
			m_enControlOutputCh2 = InputOutputLogic.Normal;
			m_bControlValueAutoSend = 2;
			m_enControlValueCycleTime = ControlValueCycleTime.Cycle15Minutes;
			m_enOutputCycleTime = OutputCycleTime.Cycle2Minutes;
			m_enOutputFilter = OutputFilter.NoFilter;
			m_bOutputMinCh1 = 0;
			m_bOutputMaxCh1 = 100;
			m_bOutputMinCh2 = 0;
			m_bOutputMaxCh2 = 100;

			m_boNominalBaseReceive = true;
			m_boNominalAdjust = true;
			m_bNominalRiseHeatMax = 3;
			m_bNominalSinkHeatMax = 3;
			m_bNominalRiseCoolMax = 3;
			m_bNominalSinkCoolMax = 3;
			m_enStepSize = StepSize.Step05;

			m_boFanActive = false;
			m_enFanAutomaticHeat = FanAutomatic.Automatic;
			m_enFanAutomaticCool = FanAutomatic.Automatic;
			m_bFanMinOutput = 0;
			m_bFanMaxOutput = 100;
			m_bFanLevelMinMed = 30;
			m_bFanLevelMedMax = 60;
			m_bFanHysteresis = 10;
			m_bAfterVentilation = 0;
			m_enWarmStartMode = WarmStartMode.ByDelay;
			m_bWarmStartTemperature = 20;
			m_bWarmStartDelay = 1;
			m_boFanCyclicOn = false;
			m_bFanCyclicOffTime = 20;
			m_bFanCyclicOnTime = 1;
		}

		[LocalizedText( "ThermostatAppearance_ShowRoomTemperature", "1|PropCategory_Appearance" )]
		[DefaultValue( ShowRoomTemperature.CurrentValue )]
		[DisplayOrder( 220 )]
		public ShowRoomTemperature ShowRoomTemperature
		{
			get { return m_enShowRoomTemperature; }
			set
			{
				// The equality test skips unchanged values, so assigning the current value raises
				// nothing. Otherwise the old value is kept, the field is updated, and
				// PropertyChanged receives both values. Most setters below follow this shape.
				if( !object.Equals( value, m_enShowRoomTemperature ) )
				{
					ShowRoomTemperature enOldValue = m_enShowRoomTemperature;
					m_enShowRoomTemperature = value;
					PropertyChanged( "ShowRoomTemperature", enOldValue, m_enShowRoomTemperature );
				}
			}
		}

		[LocalizedText( "ThermostatAppearance_HeatCoolModeDisplay", "1|PropCategory_Appearance" )]
		[DefaultValue( HeatCoolModeDisplay.IfActive )]
		[DisplayOrder( 230 )]
		public HeatCoolModeDisplay HeatCoolModeDisplay
		{
			get { return m_enHeatCoolModeDisplay; }
			set
			{
				if( !object.Equals( value, m_enHeatCoolModeDisplay ) )
				{
					HeatCoolModeDisplay enOldValue = m_enHeatCoolModeDisplay;
					m_enHeatCoolModeDisplay = value;
					PropertyChanged( "HeatCoolModeDisplay", enOldValue, m_enHeatCoolModeDisplay );
				}
			}
		}

		/// <summary>
		/// Changing HeatCool reshapes which properties and communication objects are visible. For
		/// that reason the association check, the store and both visibility refreshes run inside
		/// one undo transaction.
		/// </summary>
		[LocalizedText( "ThermostatHeatingCooling_HeatCool", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( HeatCool.Heat )]
		[DisplayOrder( 100 )]
		[AffectsPropertyVisibility][AffectsCommunicationObjectVisibility]
		public HeatCool HeatCool
		{
			get { return m_enHeatCool; }
			set
			{
				if( !object.Equals( value, m_enHeatCool ) )
				{
					// The transaction opens before CheckOkToDeleteAssociations. An abort from the
					// check, or any later exception, then ends the transaction with false and
					// rethrows. If the check itself fails, m_enHeatCool is never changed.
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						// For the name HeatCool the check collects no objects, so this call does
						// not abort the change by itself.
						CheckOkToDeleteAssociations( "HeatCool", value );

						HeatCool enOldValue = m_enHeatCool;
						m_enHeatCool = value;
						PropertyChanged( "HeatCool", enOldValue, m_enHeatCool );
						// Both refreshes come after the field update because IsPropertyVisible and
						// IsCommunicationObjectVisible read HeatCool through its getter, and they
						// need to see the new value.
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						// Rethrowing after the transaction is cancelled lets
						// OperationAbortedException reach whoever assigned the property.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Unlike HeatCool, this setter opens no undo transaction. The association check still runs
		/// before the store, so an abort leaves m_enHeatMode untouched.
		/// </summary>
		[LocalizedText( ">ThermostatHeatingCooling_HeatMode", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( HeatCoolMode.SwitchingPI )]
		[DisplayOrder( 200 )]
		[AffectsCommunicationObjectVisibility]
		public HeatCoolMode HeatMode
		{
			get { return m_enHeatMode; }
			set
			{
				if( !object.Equals( value, m_enHeatMode ) )
				{
					CheckOkToDeleteAssociations( "HeatMode", value );

					HeatCoolMode enOldValue = m_enHeatMode;
					m_enHeatMode = value;
					// Communication-object visibility is refreshed before PropertyChanged here,
					// which is the reverse of the order in the HeatCool setter.
					CommunicationObjectVisibilityChanged();
					PropertyChanged( "HeatMode", enOldValue, m_enHeatMode );
				}
			}
		}

		/// <summary>
		/// Mirror of HeatMode for the cool stage. The cool-parameter, hysteresis, output-object and
		/// channel-limit rules read it whenever IsCool(HeatCool) holds.
		/// </summary>
		[LocalizedText( ">ThermostatHeatingCooling_CoolMode", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( HeatCoolMode.SwitchingPI )]
		[DisplayOrder( 300 )]
		[AffectsCommunicationObjectVisibility]
		public HeatCoolMode CoolMode
		{
			get { return m_enCoolMode; }
			set
			{
				if( !object.Equals( value, m_enCoolMode ) )
				{
					CheckOkToDeleteAssociations( "CoolMode", value );

					HeatCoolMode enOldValue = m_enCoolMode;
					m_enCoolMode = value;
					CommunicationObjectVisibilityChanged();
					PropertyChanged( "CoolMode", enOldValue, m_enCoolMode );
				}
			}
		}

		[LocalizedText( ">>ThermostatHeatingCooling_HeatParameters", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( HeatParameters.WarmWater )]
		[DisplayOrder( 210 )]
		[AffectsPropertyVisibility]
		public HeatParameters HeatParameters
		{
			get { return m_enHeatParameters; }
			set
			{
				if( !object.Equals( value, m_enHeatParameters ) )
				{
					// An undo transaction groups the store with a possible visibility refresh. On
					// an exception it is ended with false and the exception is rethrown.
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						HeatParameters enOldValue = m_enHeatParameters;
						m_enHeatParameters = value;
						PropertyChanged( "HeatParameters", enOldValue, m_enHeatParameters );
						// Visibility only needs refreshing when Custom is entered or left, because
						// only then do CustomProportionalHeat and CustomIntegralHeat appear or
						// vanish. For example, WarmWater to Floor skips the refresh, while
						// WarmWater to Custom or Custom to Floor performs it.
						if( m_enHeatParameters == HeatParameters.Custom || enOldValue == HeatParameters.Custom )
							PropertyVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">>ThermostatHeatingCooling_CoolParameters", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( CoolParameters.Ceiling )]
		[DisplayOrder( 310 )]
		[AffectsPropertyVisibility]
		public CoolParameters CoolParameters
		{
			get { return m_enCoolParameters; }
			set
			{
				if( !object.Equals( value, m_enCoolParameters ) )
				{
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						CoolParameters enOldValue = m_enCoolParameters;
						m_enCoolParameters = value;
						PropertyChanged( "CoolParameters", enOldValue, m_enCoolParameters );
						// Same rule as for HeatParameters. Ceiling to FanCoil skips the refresh;
						// FanCoil to Custom triggers it.
						if( m_enCoolParameters == CoolParameters.Custom || enOldValue == CoolParameters.Custom )
							PropertyVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">>>ThermostatHeatingCooling_CustomProportionalHeat", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 40 )]		[Range( (byte) 10, (byte) 200 )]
		[DisplayOrder( 220 )]
		public byte CustomProportionalHeat
		{
			get { return m_bCustomProportionalHeat; }
			set
			{
				// The range check runs before the equality test, so even reassigning the current
				// value is checked. If ReportPropertyOutOfRange returns, the out-of-range value is
				// still stored. For example, 5 is reported and then stored.
				if( value < (byte) 10 || value > (byte) 200 )
					ReportPropertyOutOfRange( "CustomProportionalHeat", value );
				if( !object.Equals( value, m_bCustomProportionalHeat ) )
				{
					byte bOldValue = m_bCustomProportionalHeat;
					m_bCustomProportionalHeat = value;
					PropertyChanged( "CustomProportionalHeat", bOldValue, m_bCustomProportionalHeat );
				}
			}
		}

		[LocalizedText( ">>>ThermostatHeatingCooling_CustomIntegralHeat", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 120 )]		[Range( (byte) 0, (byte) 240 )]
		[DisplayOrder( 230 )]
		public byte CustomIntegralHeat
		{
			get { return m_bCustomIntegralHeat; }
			set
			{
				// The lower bound is 0, which a byte can't go below, so only the upper limit 240
				// is tested. For example, 241 is reported.
				if( value > (byte) 240 )
					ReportPropertyOutOfRange( "CustomIntegralHeat", value );
				if( !object.Equals( value, m_bCustomIntegralHeat ) )
				{
					byte bOldValue = m_bCustomIntegralHeat;
					m_bCustomIntegralHeat = value;
					PropertyChanged( "CustomIntegralHeat", bOldValue, m_bCustomIntegralHeat );
				}
			}
		}

		/// <summary>
		/// There is no Range attribute and no range check, so any byte from 0 to 255 is accepted.
		/// The same holds for HysteresisCool and HysteresisLevel2.
		/// </summary>
		[LocalizedText( ">>ThermostatHeatingCooling_HysteresisHeat", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 2 )]
		[DisplayOrder( 240 )]
		public byte HysteresisHeat
		{
			get { return m_bHysteresisHeat; }
			set
			{
				if( !object.Equals( value, m_bHysteresisHeat ) )
				{
					byte bOldValue = m_bHysteresisHeat;
					m_bHysteresisHeat = value;
					PropertyChanged( "HysteresisHeat", bOldValue, m_bHysteresisHeat );
				}
			}
		}

		[LocalizedText( ">>>ThermostatHeatingCooling_CustomProportionalCool", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 40 )]		[Range( (byte) 10, (byte) 200 )]
		[DisplayOrder( 320 )]
		public byte CustomProportionalCool
		{
			get { return m_bCustomProportionalCool; }
			set
			{
				// Same 10..200 check as the heat side. Both proportional values start at 40, which
				// is inside the range.
				if( value < (byte) 10 || value > (byte) 200 )
					ReportPropertyOutOfRange( "CustomProportionalCool", value );
				if( !object.Equals( value, m_bCustomProportionalCool ) )
				{
					byte bOldValue = m_bCustomProportionalCool;
					m_bCustomProportionalCool = value;
					PropertyChanged( "CustomProportionalCool", bOldValue, m_bCustomProportionalCool );
				}
			}
		}

		[LocalizedText( ">>>ThermostatHeatingCooling_CustomIntegralCool", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 120 )]		[Range( (byte) 0, (byte) 240 )]
		[DisplayOrder( 330 )]
		public byte CustomIntegralCool
		{
			get { return m_bCustomIntegralCool; }
			set
			{
				if( value > (byte) 240 )
					ReportPropertyOutOfRange( "CustomIntegralCool", value );
				if( !object.Equals( value, m_bCustomIntegralCool ) )
				{
					byte bOldValue = m_bCustomIntegralCool;
					m_bCustomIntegralCool = value;
					PropertyChanged( "CustomIntegralCool", bOldValue, m_bCustomIntegralCool );
				}
			}
		}

		[LocalizedText( ">>ThermostatHeatingCooling_HysteresisCool", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 2 )]
		[DisplayOrder( 340 )]
		public byte HysteresisCool
		{
			get { return m_bHysteresisCool; }
			set
			{
				if( !object.Equals( value, m_bHysteresisCool ) )
				{
					byte bOldValue = m_bHysteresisCool;
					m_bHysteresisCool = value;
					PropertyChanged( "HysteresisCool", bOldValue, m_bHysteresisCool );
				}
			}
		}

		/// <summary>
		/// Decides the second-stage output objects and channel-2 limits for Heat2Level and
		/// Cool2Level only. Changing it checks associations under its own name, which collects
		/// nothing, and then refreshes communication-object visibility.
		/// </summary>
		[LocalizedText( ">ThermostatHeatingCooling_HeatCoolModeLevel2", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( HeatCoolModeLevel2.Switching )]
		[DisplayOrder( 500 )]
		[AffectsCommunicationObjectVisibility]
		public HeatCoolModeLevel2 HeatCoolModeLevel2
		{
			get { return m_enHeatCoolModeLevel2; }
			set
			{
				if( !object.Equals( value, m_enHeatCoolModeLevel2 ) )
				{
					CheckOkToDeleteAssociations( "HeatCoolModeLevel2", value );

					HeatCoolModeLevel2 enOldValue = m_enHeatCoolModeLevel2;
					m_enHeatCoolModeLevel2 = value;
					CommunicationObjectVisibilityChanged();
					PropertyChanged( "HeatCoolModeLevel2", enOldValue, m_enHeatCoolModeLevel2 );
				}
			}
		}

		[LocalizedText( ">ThermostatHeatingCooling_HysteresisLevel2", "2|PropCategory_HeatingCooling" )]
		[DefaultValue( (byte) 2 )]
		[DisplayOrder( 510 )]
		public byte HysteresisLevel2
		{
			get { return m_bHysteresisLevel2; }
			set
			{
				if( !object.Equals( value, m_bHysteresisLevel2 ) )
				{
					byte bOldValue = m_bHysteresisLevel2;
					m_bHysteresisLevel2 = value;
					PropertyChanged( "HysteresisLevel2", bOldValue, m_bHysteresisLevel2 );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_NominalBase", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 21 )]		[Range( (byte) 16, (byte) 31 )]
		[DisplayOrder( 1100 )]
		public byte NominalBase
		{
			get { return m_bNominalBase; }
			set
			{
				// Accepted range is 16..31. For example, 15 or 32 is reported before being stored.
				if( value < (byte) 16 || value > (byte) 31 )
					ReportPropertyOutOfRange( "NominalBase", value );
				if( !object.Equals( value, m_bNominalBase ) )
				{
					byte bOldValue = m_bNominalBase;
					m_bNominalBase = value;
					PropertyChanged( "NominalBase", bOldValue, m_bNominalBase );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_NominalStandByHeat", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 2 )]		[Range( (byte) 1, (byte) 8 )]
		[DisplayOrder( 1110 )]
		public byte NominalStandByHeat
		{
			get { return m_bNominalStandByHeat; }
			set
			{
				// The stand-by and night offsets share the range 1..8, so 0 and any value above 8
				// are reported.
				if( value < (byte) 1 || value > (byte) 8 )
					ReportPropertyOutOfRange( "NominalStandByHeat", value );
				if( !object.Equals( value, m_bNominalStandByHeat ) )
				{
					byte bOldValue = m_bNominalStandByHeat;
					m_bNominalStandByHeat = value;
					PropertyChanged( "NominalStandByHeat", bOldValue, m_bNominalStandByHeat );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_NominalStandByCool", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 2 )]		[Range( (byte) 1, (byte) 8 )]
		[DisplayOrder( 1140 )]
		public byte NominalStandByCool
		{
			get { return m_bNominalStandByCool; }
			set
			{
				if( value < (byte) 1 || value > (byte) 8 )
					ReportPropertyOutOfRange( "NominalStandByCool", value );
				if( !object.Equals( value, m_bNominalStandByCool ) )
				{
					byte bOldValue = m_bNominalStandByCool;
					m_bNominalStandByCool = value;
					PropertyChanged( "NominalStandByCool", bOldValue, m_bNominalStandByCool );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_NominalNightHeat", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 4 )]		[Range( (byte) 1, (byte) 8 )]
		[DisplayOrder( 1120 )]
		public byte NominalNightHeat
		{
			get { return m_bNominalNightHeat; }
			set
			{
				if( value < (byte) 1 || value > (byte) 8 )
					ReportPropertyOutOfRange( "NominalNightHeat", value );
				if( !object.Equals( value, m_bNominalNightHeat ) )
				{
					byte bOldValue = m_bNominalNightHeat;
					m_bNominalNightHeat = value;
					PropertyChanged( "NominalNightHeat", bOldValue, m_bNominalNightHeat );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_NominalNightCool", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 4 )]		[Range( (byte) 1, (byte) 8 )]
		[DisplayOrder( 1150 )]
		public byte NominalNightCool
		{
			get { return m_bNominalNightCool; }
			set
			{
				if( value < (byte) 1 || value > (byte) 8 )
					ReportPropertyOutOfRange( "NominalNightCool", value );
				if( !object.Equals( value, m_bNominalNightCool ) )
				{
					byte bOldValue = m_bNominalNightCool;
					m_bNominalNightCool = value;
					PropertyChanged( "NominalNightCool", bOldValue, m_bNominalNightCool );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_FrostProtectionLevel", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 7 )]		[Range( (byte) 4, (byte) 10 )]
		[DisplayOrder( 1130 )]
		public byte FrostProtectionLevel
		{
			get { return m_bFrostProtectionLevel; }
			set
			{
				// Accepted range is 4..10. IsPropertyVisible shows this setting only when
				// IsHeat(HeatCool) holds.
				if( value < (byte) 4 || value > (byte) 10 )
					ReportPropertyOutOfRange( "FrostProtectionLevel", value );
				if( !object.Equals( value, m_bFrostProtectionLevel ) )
				{
					byte bOldValue = m_bFrostProtectionLevel;
					m_bFrostProtectionLevel = value;
					PropertyChanged( "FrostProtectionLevel", bOldValue, m_bFrostProtectionLevel );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_HeatProtectionLevel", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 35 )]		[Range( (byte) 30, (byte) 42 )]
		[DisplayOrder( 1160 )]
		public byte HeatProtectionLevel
		{
			get { return m_bHeatProtectionLevel; }
			set
			{
				// Accepted range is 30..42. This setting is shown only when IsCool(HeatCool)
				// holds.
				if( value < (byte) 30 || value > (byte) 42 )
					ReportPropertyOutOfRange( "HeatProtectionLevel", value );
				if( !object.Equals( value, m_bHeatProtectionLevel ) )
				{
					byte bOldValue = m_bHeatProtectionLevel;
					m_bHeatProtectionLevel = value;
					PropertyChanged( "HeatProtectionLevel", bOldValue, m_bHeatProtectionLevel );
				}
			}
		}

		/// <summary>
		/// Shown only for HeatAndCool, yet always written to the image and read back.
		/// </summary>
		[LocalizedText( "ThermostatSetpoints_DeadZoneHeatCool", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 2 )]		[Range( (byte) 1, (byte) 8 )]
		[DisplayOrder( 1170 )]
		public byte DeadZoneHeatCool
		{
			get { return m_bDeadZoneHeatCool; }
			set
			{
				if( value < (byte) 1 || value > (byte) 8 )
					ReportPropertyOutOfRange( "DeadZoneHeatCool", value );
				if( !object.Equals( value, m_bDeadZoneHeatCool ) )
				{
					byte bOldValue = m_bDeadZoneHeatCool;
					m_bDeadZoneHeatCool = value;
					PropertyChanged( "DeadZoneHeatCool", bOldValue, m_bDeadZoneHeatCool );
				}
			}
		}

		[LocalizedText( "ThermostatSetpoints_LevelGap", "3|PropCategory_Setpoints" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 1, (byte) 3 )]
		[DisplayOrder( 1180 )]
		public byte LevelGap
		{
			get { return m_bLevelGap; }
			set
			{
				// Accepted range is 1..3. The setting is shown only for the two-level
				// configurations.
				if( value < (byte) 1 || value > (byte) 3 )
					ReportPropertyOutOfRange( "LevelGap", value );
				if( !object.Equals( value, m_bLevelGap ) )
				{
					byte bOldValue = m_bLevelGap;
					m_bLevelGap = value;
					PropertyChanged( "LevelGap", bOldValue, m_bLevelGap );
				}
			}
		}

		[LocalizedText( "ThermostatFunctions_ThermostatInputObjects", "4|PropCategory_Functionality" )]
		[DefaultValue( ThermostatInputObjects.SingleObjects )]
		[DisplayOrder( 2100 )]
		[AffectsPropertyVisibility][AffectsCommunicationObjectVisibility]
		public ThermostatInputObjects ThermostatInputObjects
		{
			get { return m_enThermostatInputObjects; }
			set
			{
				if( !object.Equals( value, m_enThermostatInputObjects ) )
				{
					// The association check, the store and both refreshes share one transaction,
					// so a single undo reverts the value together with its visibility effects.
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						// Moving away from SingleObjects would hide ModeComfort, ModeNight,
						// ModeProtection, ModeTaupunkt and StatusFeedback. Moving to SingleObjects
						// would hide Mode. Whichever of these carry group addresses must be
						// approved before the field changes.
						CheckOkToDeleteAssociations( "ThermostatInputObjects", value );

						ThermostatInputObjects enOldValue = m_enThermostatInputObjects;
						m_enThermostatInputObjects = value;
						PropertyChanged( "ThermostatInputObjects", enOldValue, m_enThermostatInputObjects );
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( "ThermostatFunctions_HeatCoolMapping", "4|PropCategory_Functionality" )]
		[DefaultValue( HeatCoolMapping.Separate )]
		[DisplayOrder( 2110 )]
		[AffectsCommunicationObjectVisibility]
		public HeatCoolMapping HeatCoolMapping
		{
			get { return m_enHeatCoolMapping; }
			set
			{
				if( !object.Equals( value, m_enHeatCoolMapping ) )
				{
					// The transaction is opened only when SwitchHeatCool has to be forced. The
					// forced change and the mapping change then undo together, while a plain
					// mapping change runs without a transaction.
					ParentUndoUnit clUndo = null;
					try
					{
						// Common mapping permits only SwitchHeatCool.Object, matching
						// FilterEnumValues, so any other current choice is replaced first through
						// its setter. For example, Separate to Common with another switch source
						// opens the transaction and resets the source; if the source is already
						// Object, nothing extra happens.
						if( value == HeatCoolMapping.Common && SwitchHeatCool != SwitchHeatCool.Object )
						{
							clUndo = StartUndoTransaction( false, null );
							// Passed under the name SwitchHeatCool, a name for which
							// CheckOkToDeleteAssociations collects no objects.
							CheckOkToDeleteAssociations( "SwitchHeatCool", value );
							SwitchHeatCool = SwitchHeatCool.Object;
						}

						HeatCoolMapping enOldValue = m_enHeatCoolMapping;
						m_enHeatCoolMapping = value;
						CommunicationObjectVisibilityChanged();
						PropertyChanged( "HeatCoolMapping", enOldValue, m_enHeatCoolMapping );

						// clUndo stays null when no forcing happened, so there is no transaction
						// to end.
						if( clUndo != null )
							EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						if( clUndo != null )
							EndUndoTransaction( clUndo, false );
						// The exception propagates unchanged; a transaction is cancelled only if
						// one was opened.
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Together with HeatCool being HeatAndCool, this value decides whether the HeatCoolMode
		/// object exists; only Object shows it. While the mapping is Common, the grid shows it
		/// read-only.
		/// </summary>
		[LocalizedText( ">ThermostatFunctions_SwitchHeatCool", "4|PropCategory_Functionality" )]
		[DefaultValue( SwitchHeatCool.Object )]
		[DisplayOrder( 2120 )]
		[AffectsCommunicationObjectVisibility]
		public SwitchHeatCool SwitchHeatCool
		{
			get { return m_enSwitchHeatCool; }
			set
			{
				if( !object.Equals( value, m_enSwitchHeatCool ) )
				{
					CheckOkToDeleteAssociations( "SwitchHeatCool", value );

					SwitchHeatCool enOldValue = m_enSwitchHeatCool;
					m_enSwitchHeatCool = value;
					CommunicationObjectVisibilityChanged();
					PropertyChanged( "SwitchHeatCool", enOldValue, m_enSwitchHeatCool );
				}
			}
		}

		[LocalizedText( "ThermostatFunctions_ComfortExtension", "4|PropCategory_Functionality" )]
		[DefaultValue( (byte) 60 )]		[Range( (byte) 30, (byte) 240 )]
		[DisplayOrder( 2130 )]
		public byte ComfortExtension
		{
			get { return m_bComfortExtension; }
			set
			{
				// Accepted range is 30..240. For example, 29 and 241 are both reported.
				if( value < (byte) 30 || value > (byte) 240 )
					ReportPropertyOutOfRange( "ComfortExtension", value );
				if( !object.Equals( value, m_bComfortExtension ) )
				{
					byte bOldValue = m_bComfortExtension;
					m_bComfortExtension = value;
					PropertyChanged( "ComfortExtension", bOldValue, m_bComfortExtension );
				}
			}
		}

		[LocalizedText( "ThermostatFunctions_StartUpMode", "4|PropCategory_Functionality" )]
		[DefaultValue( StartUpMode.Absent )]
		[DisplayOrder( 2140 )]
		public StartUpMode StartUpMode
		{
			get { return m_enStartUpMode; }
			set
			{
				if( !object.Equals( value, m_enStartUpMode ) )
				{
					StartUpMode enOldValue = m_enStartUpMode;
					m_enStartUpMode = value;
					PropertyChanged( "StartUpMode", enOldValue, m_enStartUpMode );
				}
			}
		}

		/// <summary>
		/// Only ValveOnTime depends on this flag, so a property-visibility refresh is enough; no
		/// communication object changes.
		/// </summary>
		[LocalizedText( "ThermostatFunctions_ValveProtection", "4|PropCategory_Functionality" )]
		[DefaultValue( true )]
		[DisplayOrder( 2200 )]
		[AffectsPropertyVisibility]
		public bool ValveProtection
		{
			get { return m_boValveProtection; }
			set
			{
				if( !object.Equals( value, m_boValveProtection ) )
				{
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						bool boOldValue = m_boValveProtection;
						m_boValveProtection = value;
						PropertyChanged( "ValveProtection", boOldValue, m_boValveProtection );
						PropertyVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">ThermostatFunctions_ValveOnTime", "4|PropCategory_Functionality" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 1, (byte) 10 )]
		[DisplayOrder( 2210 )]
		public byte ValveOnTime
		{
			get { return m_bValveOnTime; }
			set
			{
				// Accepted range is 1..10. The setting is shown only while ValveProtection is
				// true.
				if( value < (byte) 1 || value > (byte) 10 )
					ReportPropertyOutOfRange( "ValveOnTime", value );
				if( !object.Equals( value, m_bValveOnTime ) )
				{
					byte bOldValue = m_bValveOnTime;
					m_bValveOnTime = value;
					PropertyChanged( "ValveOnTime", bOldValue, m_bValveOnTime );
				}
			}
		}

		[LocalizedText( "ThermostatRoomTemperature_ExternalTempSensor", "5|PropCategory_RoomTemperature" )]
		[DefaultValue( false )]
		[DisplayOrder( 3100 )]
		[AffectsPropertyVisibility][AffectsCommunicationObjectVisibility]
		public bool ExternalTempSensor
		{
			get { return m_boExternalTempSensor; }
			set
			{
				if( !object.Equals( value, m_boExternalTempSensor ) )
				{
					// Sensor choice changes both property and object visibility, so it follows the
					// same transaction pattern as HeatCool.
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						// Turning the sensor on hides TempIntSensor, and turning it off hides
						// TempExtSensor. Whichever object is about to disappear is checked for
						// group addresses first.
						CheckOkToDeleteAssociations( "ExternalTempSensor", value );

						bool boOldValue = m_boExternalTempSensor;
						m_boExternalTempSensor = value;
						PropertyChanged( "ExternalTempSensor", boOldValue, m_boExternalTempSensor );
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">ThermostatRoomTemperature_DeltaTempAutoSend", "5|PropCategory_RoomTemperature" )]
		[DefaultValue( DeltaTempAutoSend.Delta5TenthKelvin )]
		[DisplayOrder( 3110 )]
		public DeltaTempAutoSend DeltaTempAutoSend
		{
			get { return m_enDeltaTempAutoSend; }
			set
			{
				if( !object.Equals( value, m_enDeltaTempAutoSend ) )
				{
					DeltaTempAutoSend enOldValue = m_enDeltaTempAutoSend;
					m_enDeltaTempAutoSend = value;
					PropertyChanged( "DeltaTempAutoSend", enOldValue, m_enDeltaTempAutoSend );
				}
			}
		}

		[LocalizedText( ">ThermostatRoomTemperature_OffsetSign", "5|PropCategory_RoomTemperature" )]
		[DefaultValue( OffsetSign.Increase )]
		[DisplayOrder( 3120 )]
		public OffsetSign OffsetSign
		{
			get { return m_enOffsetSign; }
			set
			{
				if( !object.Equals( value, m_enOffsetSign ) )
				{
					OffsetSign enOldValue = m_enOffsetSign;
					m_enOffsetSign = value;
					PropertyChanged( "OffsetSign", enOldValue, m_enOffsetSign );
				}
			}
		}

		[LocalizedText( ">ThermostatRoomTemperature_TempOffset", "5|PropCategory_RoomTemperature" )]
		[DefaultValue( (byte) 0 )]		[Range( (byte) 0, (byte) 50 )]
		[DisplayOrder( 3130 )]
		public byte TempOffset
		{
			get { return m_bTempOffset; }
			set
			{
				// Accepted range is 0..50, so only the upper bound is tested. OffsetSign chooses
				// the direction in which the offset applies.
				if( value > (byte) 50 )
					ReportPropertyOutOfRange( "TempOffset", value );
				if( !object.Equals( value, m_bTempOffset ) )
				{
					byte bOldValue = m_bTempOffset;
					m_bTempOffset = value;
					PropertyChanged( "TempOffset", bOldValue, m_bTempOffset );
				}
			}
		}

		[LocalizedText( ">ThermostatRoomTemperature_TempCycleTime", "5|PropCategory_RoomTemperature" )]
		[DefaultValue( OutputCycleTime.Inactive )]
		[DisplayOrder( 3140 )]
		public OutputCycleTime TempCycleTime
		{
			get { return m_enTempCycleTime; }
			set
			{
				if( !object.Equals( value, m_enTempCycleTime ) )
				{
					OutputCycleTime enOldValue = m_enTempCycleTime;
					m_enTempCycleTime = value;
					PropertyChanged( "TempCycleTime", enOldValue, m_enTempCycleTime );
				}
			}
		}

		/// <summary>
		/// The attribute gives the heat label. InitElementPropertyDescriptor swaps it for the base
		/// label in the two-level configurations and for the cool label with Cool.
		/// </summary>
		[LocalizedText( "ThermostatOutput_ControlOutputHeat", "6|PropCategory_Output" )]
		[DefaultValue( InputOutputLogic.Normal )]
		[DisplayOrder( 4100 )]
		public InputOutputLogic ControlOutputCh1
		{
			get { return m_enControlOutputCh1; }
			set
			{
				if( !object.Equals( value, m_enControlOutputCh1 ) )
				{
					InputOutputLogic enOldValue = m_enControlOutputCh1;
					m_enControlOutputCh1 = value;
					PropertyChanged( "ControlOutputCh1", enOldValue, m_enControlOutputCh1 );
				}
			}
		}

		/// <summary>
		/// The attribute gives the cool label. In the two-level configurations
		/// InitElementPropertyDescriptor replaces it with the level-2 label.
		/// </summary>
		[LocalizedText( "ThermostatOutput_ControlOutputCool", "6|PropCategory_Output" )]
		[DefaultValue( InputOutputLogic.Normal )]
		[DisplayOrder( 4110 )]
		public InputOutputLogic ControlOutputCh2
		{
			get { return m_enControlOutputCh2; }
			set
			{
				if( !object.Equals( value, m_enControlOutputCh2 ) )
				{
					InputOutputLogic enOldValue = m_enControlOutputCh2;
					m_enControlOutputCh2 = value;
					PropertyChanged( "ControlOutputCh2", enOldValue, m_enControlOutputCh2 );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_ControlValueCycleTime", "6|PropCategory_Output" )]
		[DefaultValue( ControlValueCycleTime.Cycle15Minutes )]
		[DisplayOrder( 4120 )]
		public ControlValueCycleTime ControlValueCycleTime
		{
			get { return m_enControlValueCycleTime; }
			set
			{
				if( !object.Equals( value, m_enControlValueCycleTime ) )
				{
					ControlValueCycleTime enOldValue = m_enControlValueCycleTime;
					m_enControlValueCycleTime = value;
					PropertyChanged( "ControlValueCycleTime", enOldValue, m_enControlValueCycleTime );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_ControlValueAutoSend", "6|PropCategory_Output" )]
		[DefaultValue( (byte) 2 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 4130 )]
		public byte ControlValueAutoSend
		{
			get { return m_bControlValueAutoSend; }
			set
			{
				// Accepted range is 0..100, so only the upper limit is tested.
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "ControlValueAutoSend", value );
				if( !object.Equals( value, m_bControlValueAutoSend ) )
				{
					byte bOldValue = m_bControlValueAutoSend;
					m_bControlValueAutoSend = value;
					PropertyChanged( "ControlValueAutoSend", bOldValue, m_bControlValueAutoSend );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputCycleTime", "6|PropCategory_Output" )]
		[DefaultValue( OutputCycleTime.Cycle2Minutes )]
		[DisplayOrder( 4140 )]
		public OutputCycleTime OutputCycleTime
		{
			get { return m_enOutputCycleTime; }
			set
			{
				if( !object.Equals( value, m_enOutputCycleTime ) )
				{
					OutputCycleTime enOldValue = m_enOutputCycleTime;
					m_enOutputCycleTime = value;
					PropertyChanged( "OutputCycleTime", enOldValue, m_enOutputCycleTime );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputFilter", "6|PropCategory_Output" )]
		[DefaultValue( OutputFilter.NoFilter )]
		[DisplayOrder( 4150 )]
		public OutputFilter OutputFilter
		{
			get { return m_enOutputFilter; }
			set
			{
				if( !object.Equals( value, m_enOutputFilter ) )
				{
					OutputFilter enOldValue = m_enOutputFilter;
					m_enOutputFilter = value;
					PropertyChanged( "OutputFilter", enOldValue, m_enOutputFilter );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputMinHeat", "6|PropCategory_Output" )]
		[DefaultValue( (byte) 0 )]		[Range( (byte) 0, (byte) 30 )]
		[DisplayOrder( 4200 )]
		public byte OutputMinCh1
		{
			get { return m_bOutputMinCh1; }
			set
			{
				// Minimums are limited to 0..30 and maximums to 70..100. When both are in range, a
				// channel's minimum is therefore always below its maximum; 30 and 70 are the
				// closest allowed pair.
				if( value > (byte) 30 )
					ReportPropertyOutOfRange( "OutputMinCh1", value );
				if( !object.Equals( value, m_bOutputMinCh1 ) )
				{
					byte bOldValue = m_bOutputMinCh1;
					m_bOutputMinCh1 = value;
					PropertyChanged( "OutputMinCh1", bOldValue, m_bOutputMinCh1 );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputMaxHeat", "6|PropCategory_Output" )]
		[DefaultValue( (byte) 100 )]		[Range( (byte) 70, (byte) 100 )]
		[DisplayOrder( 4210 )]
		public byte OutputMaxCh1
		{
			get { return m_bOutputMaxCh1; }
			set
			{
				if( value < (byte) 70 || value > (byte) 100 )
					ReportPropertyOutOfRange( "OutputMaxCh1", value );
				if( !object.Equals( value, m_bOutputMaxCh1 ) )
				{
					byte bOldValue = m_bOutputMaxCh1;
					m_bOutputMaxCh1 = value;
					PropertyChanged( "OutputMaxCh1", bOldValue, m_bOutputMaxCh1 );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputMinCool", "6|PropCategory_Output" )]
		[DefaultValue( (byte) 0 )]		[Range( (byte) 0, (byte) 30 )]
		[DisplayOrder( 4220 )]
		public byte OutputMinCh2
		{
			get { return m_bOutputMinCh2; }
			set
			{
				if( value > (byte) 30 )
					ReportPropertyOutOfRange( "OutputMinCh2", value );
				if( !object.Equals( value, m_bOutputMinCh2 ) )
				{
					byte bOldValue = m_bOutputMinCh2;
					m_bOutputMinCh2 = value;
					PropertyChanged( "OutputMinCh2", bOldValue, m_bOutputMinCh2 );
				}
			}
		}

		[LocalizedText( "ThermostatOutput_OutputMaxCool", "6|PropCategory_Output" )]
		[DefaultValue( (byte) 100 )]		[Range( (byte) 70, (byte) 100 )]
		[DisplayOrder( 4230 )]
		public byte OutputMaxCh2
		{
			get { return m_bOutputMaxCh2; }
			set
			{
				if( value < (byte) 70 || value > (byte) 100 )
					ReportPropertyOutOfRange( "OutputMaxCh2", value );
				if( !object.Equals( value, m_bOutputMaxCh2 ) )
				{
					byte bOldValue = m_bOutputMaxCh2;
					m_bOutputMaxCh2 = value;
					PropertyChanged( "OutputMaxCh2", bOldValue, m_bOutputMaxCh2 );
				}
			}
		}

		/// <summary>
		/// Shown only while NominalAdjust is true. It has no visibility effect of its own, so it
		/// needs no transaction.
		/// </summary>
		[LocalizedText( ">ThermostatManualSetpoint_NominalBaseReceive", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( true )]
		[DisplayOrder( 5110 )]
		public bool NominalBaseReceive
		{
			get { return m_boNominalBaseReceive; }
			set
			{
				if( !object.Equals( value, m_boNominalBaseReceive ) )
				{
					bool boOldValue = m_boNominalBaseReceive;
					m_boNominalBaseReceive = value;
					PropertyChanged( "NominalBaseReceive", boOldValue, m_boNominalBaseReceive );
				}
			}
		}

		/// <summary>
		/// This flag shows or hides NominalBaseReceive, StepSize and the four rise/sink limits, so
		/// the store and the refresh share an undo transaction.
		/// </summary>
		[LocalizedText( "ThermostatManualSetpoint_NominalAdjust", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( true )]
		[DisplayOrder( 5100 )]
		[AffectsPropertyVisibility]
		public bool NominalAdjust
		{
			get { return m_boNominalAdjust; }
			set
			{
				if( !object.Equals( value, m_boNominalAdjust ) )
				{
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						bool boOldValue = m_boNominalAdjust;
						m_boNominalAdjust = value;
						PropertyChanged( "NominalAdjust", boOldValue, m_boNominalAdjust );
						PropertyVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">ThermostatManualSetpoint_NominalRiseHeatMax", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 0, (byte) 5 )]
		[DisplayOrder( 5120 )]
		public byte NominalRiseHeatMax
		{
			get { return m_bNominalRiseHeatMax; }
			set
			{
				// The four rise/sink limits share the range 0..5, so only the upper bound is
				// tested.
				if( value > (byte) 5 )
					ReportPropertyOutOfRange( "NominalRiseHeatMax", value );
				if( !object.Equals( value, m_bNominalRiseHeatMax ) )
				{
					byte bOldValue = m_bNominalRiseHeatMax;
					m_bNominalRiseHeatMax = value;
					PropertyChanged( "NominalRiseHeatMax", bOldValue, m_bNominalRiseHeatMax );
				}
			}
		}

		[LocalizedText( ">ThermostatManualSetpoint_NominalSinkHeatMax", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 0, (byte) 5 )]
		[DisplayOrder( 5130 )]
		public byte NominalSinkHeatMax
		{
			get { return m_bNominalSinkHeatMax; }
			set
			{
				if( value > (byte) 5 )
					ReportPropertyOutOfRange( "NominalSinkHeatMax", value );
				if( !object.Equals( value, m_bNominalSinkHeatMax ) )
				{
					byte bOldValue = m_bNominalSinkHeatMax;
					m_bNominalSinkHeatMax = value;
					PropertyChanged( "NominalSinkHeatMax", bOldValue, m_bNominalSinkHeatMax );
				}
			}
		}

		[LocalizedText( ">ThermostatManualSetpoint_NominalRiseCoolMax", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 0, (byte) 5 )]
		[DisplayOrder( 5140 )]
		public byte NominalRiseCoolMax
		{
			get { return m_bNominalRiseCoolMax; }
			set
			{
				if( value > (byte) 5 )
					ReportPropertyOutOfRange( "NominalRiseCoolMax", value );
				if( !object.Equals( value, m_bNominalRiseCoolMax ) )
				{
					byte bOldValue = m_bNominalRiseCoolMax;
					m_bNominalRiseCoolMax = value;
					PropertyChanged( "NominalRiseCoolMax", bOldValue, m_bNominalRiseCoolMax );
				}
			}
		}

		[LocalizedText( ">ThermostatManualSetpoint_NominalSinkCoolMax", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( (byte) 3 )]		[Range( (byte) 0, (byte) 5 )]
		[DisplayOrder( 5150 )]
		public byte NominalSinkCoolMax
		{
			get { return m_bNominalSinkCoolMax; }
			set
			{
				if( value > (byte) 5 )
					ReportPropertyOutOfRange( "NominalSinkCoolMax", value );
				if( !object.Equals( value, m_bNominalSinkCoolMax ) )
				{
					byte bOldValue = m_bNominalSinkCoolMax;
					m_bNominalSinkCoolMax = value;
					PropertyChanged( "NominalSinkCoolMax", bOldValue, m_bNominalSinkCoolMax );
				}
			}
		}

		[LocalizedText( ">ThermostatManualSetpoint_StepSize", "7|PropCategory_ManualSetpoints" )]
		[DefaultValue( StepSize.Step05 )]
		[DisplayOrder( 5160 )]
		public StepSize StepSize
		{
			get { return m_enStepSize; }
			set
			{
				if( !object.Equals( value, m_enStepSize ) )
				{
					StepSize enOldValue = m_enStepSize;
					m_enStepSize = value;
					PropertyChanged( "StepSize", enOldValue, m_enStepSize );
				}
			}
		}

		[LocalizedText( "ThermostatFan_FanActive", "8|PropCategory_Fan" )]
		[DefaultValue( false )]
		[DisplayOrder( 6100 )]
		[AffectsPropertyVisibility][AffectsCommunicationObjectVisibility]
		public bool FanActive
		{
			get { return m_boFanActive; }
			set
			{
				if( !object.Equals( value, m_boFanActive ) )
				{
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						// Turning the fan off would hide FanOff, FanMin, FanMed, FanMax,
						// FanContinuous, FanAutomatic and WaterTemperature, and any of them
						// holding group addresses needs approval. Turning the fan on hides
						// nothing, so nothing is collected.
						CheckOkToDeleteAssociations( "FanActive", value );

						bool boOldValue = m_boFanActive;
						m_boFanActive = value;
						PropertyChanged( "FanActive", boOldValue, m_boFanActive );
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanAutomaticHeat", "8|PropCategory_Fan" )]
		[DefaultValue( FanAutomatic.Automatic )]
		[DisplayOrder( 6110 )]
		public FanAutomatic FanAutomaticHeat
		{
			get { return m_enFanAutomaticHeat; }
			set
			{
				if( !object.Equals( value, m_enFanAutomaticHeat ) )
				{
					FanAutomatic enOldValue = m_enFanAutomaticHeat;
					m_enFanAutomaticHeat = value;
					PropertyChanged( "FanAutomaticHeat", enOldValue, m_enFanAutomaticHeat );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanAutomaticCool", "8|PropCategory_Fan" )]
		[DefaultValue( FanAutomatic.Automatic )]
		[DisplayOrder( 6120 )]
		public FanAutomatic FanAutomaticCool
		{
			get { return m_enFanAutomaticCool; }
			set
			{
				if( !object.Equals( value, m_enFanAutomaticCool ) )
				{
					FanAutomatic enOldValue = m_enFanAutomaticCool;
					m_enFanAutomaticCool = value;
					PropertyChanged( "FanAutomaticCool", enOldValue, m_enFanAutomaticCool );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanMinOutput", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 0 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 6130 )]
		public byte FanMinOutput
		{
			get { return m_bFanMinOutput; }
			set
			{
				// Each fan percentage is checked only against 0..100, by its own setter.
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "FanMinOutput", value );
				if( !object.Equals( value, m_bFanMinOutput ) )
				{
					byte bOldValue = m_bFanMinOutput;
					m_bFanMinOutput = value;
					PropertyChanged( "FanMinOutput", bOldValue, m_bFanMinOutput );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanMaxOutput", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 100 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 6140 )]
		public byte FanMaxOutput
		{
			get { return m_bFanMaxOutput; }
			set
			{
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "FanMaxOutput", value );
				if( !object.Equals( value, m_bFanMaxOutput ) )
				{
					byte bOldValue = m_bFanMaxOutput;
					m_bFanMaxOutput = value;
					PropertyChanged( "FanMaxOutput", bOldValue, m_bFanMaxOutput );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanLevelMinMed", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 30 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 6150 )]
		public byte FanLevelMinMed
		{
			get { return m_bFanLevelMinMed; }
			set
			{
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "FanLevelMinMed", value );
				if( !object.Equals( value, m_bFanLevelMinMed ) )
				{
					byte bOldValue = m_bFanLevelMinMed;
					m_bFanLevelMinMed = value;
					PropertyChanged( "FanLevelMinMed", bOldValue, m_bFanLevelMinMed );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanLevelMedMax", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 60 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 6160 )]
		public byte FanLevelMedMax
		{
			get { return m_bFanLevelMedMax; }
			set
			{
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "FanLevelMedMax", value );
				if( !object.Equals( value, m_bFanLevelMedMax ) )
				{
					byte bOldValue = m_bFanLevelMedMax;
					m_bFanLevelMedMax = value;
					PropertyChanged( "FanLevelMedMax", bOldValue, m_bFanLevelMedMax );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanHysteresis", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 10 )]		[Range( (byte) 0, (byte) 100 )]
		[DisplayOrder( 6170 )]
		public byte FanHysteresis
		{
			get { return m_bFanHysteresis; }
			set
			{
				if( value > (byte) 100 )
					ReportPropertyOutOfRange( "FanHysteresis", value );
				if( !object.Equals( value, m_bFanHysteresis ) )
				{
					byte bOldValue = m_bFanHysteresis;
					m_bFanHysteresis = value;
					PropertyChanged( "FanHysteresis", bOldValue, m_bFanHysteresis );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_AfterVentilation", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 0 )]		[Range( (byte) 0, (byte) 60 )]
		[DisplayOrder( 6180 )]
		public byte AfterVentilation
		{
			get { return m_bAfterVentilation; }
			set
			{
				// Accepted range is 0..60.
				if( value > (byte) 60 )
					ReportPropertyOutOfRange( "AfterVentilation", value );
				if( !object.Equals( value, m_bAfterVentilation ) )
				{
					byte bOldValue = m_bAfterVentilation;
					m_bAfterVentilation = value;
					PropertyChanged( "AfterVentilation", bOldValue, m_bAfterVentilation );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_WarmStartMode", "8|PropCategory_Fan" )]
		[DefaultValue( WarmStartMode.ByDelay )]
		[DisplayOrder( 6190 )]
		[AffectsPropertyVisibility][AffectsCommunicationObjectVisibility]
		public WarmStartMode WarmStartMode
		{
			get { return m_enWarmStartMode; }
			set
			{
				if( !object.Equals( value, m_enWarmStartMode ) )
				{
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						// Any mode other than ByWaterTemperature hides WaterTemperature. Leaving
						// that mode therefore checks the object's associations, while entering it
						// collects nothing.
						CheckOkToDeleteAssociations( "WarmStartMode", value );

						WarmStartMode enOldValue = m_enWarmStartMode;
						m_enWarmStartMode = value;
						PropertyChanged( "WarmStartMode", enOldValue, m_enWarmStartMode );
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">>ThermostatFan_WarmStartTemperature", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 20 )]		[Range( (byte) 0, (byte) 40 )]
		[DisplayOrder( 6200 )]
		public byte WarmStartTemperature
		{
			get { return m_bWarmStartTemperature; }
			set
			{
				// Accepted range is 0..40; WarmStartDelay below is limited to 0..10.
				if( value > (byte) 40 )
					ReportPropertyOutOfRange( "WarmStartTemperature", value );
				if( !object.Equals( value, m_bWarmStartTemperature ) )
				{
					byte bOldValue = m_bWarmStartTemperature;
					m_bWarmStartTemperature = value;
					PropertyChanged( "WarmStartTemperature", bOldValue, m_bWarmStartTemperature );
				}
			}
		}

		[LocalizedText( ">>ThermostatFan_WarmStartDelay", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 1 )]		[Range( (byte) 0, (byte) 10 )]
		[DisplayOrder( 6210 )]
		public byte WarmStartDelay
		{
			get { return m_bWarmStartDelay; }
			set
			{
				if( value > (byte) 10 )
					ReportPropertyOutOfRange( "WarmStartDelay", value );
				if( !object.Equals( value, m_bWarmStartDelay ) )
				{
					byte bOldValue = m_bWarmStartDelay;
					m_bWarmStartDelay = value;
					PropertyChanged( "WarmStartDelay", bOldValue, m_bWarmStartDelay );
				}
			}
		}

		[LocalizedText( ">ThermostatFan_FanCyclicOn", "8|PropCategory_Fan" )]
		[DefaultValue( false )]
		[DisplayOrder( 6220 )]
		[AffectsPropertyVisibility]
		public bool FanCyclicOn
		{
			get { return m_boFanCyclicOn; }
			set
			{
				if( !object.Equals( value, m_boFanCyclicOn ) )
				{
					// Wrapped in an undo transaction with a property-visibility refresh.
					// IsPropertyVisible still hides FanCyclicOffTime and FanCyclicOnTime
					// regardless of this flag.
					ParentUndoUnit clUndo = StartUndoTransaction( false, null );
					try
					{
						bool boOldValue = m_boFanCyclicOn;
						m_boFanCyclicOn = value;
						PropertyChanged( "FanCyclicOn", boOldValue, m_boFanCyclicOn );
						PropertyVisibilityChanged();

						EndUndoTransaction( clUndo, true );
					}
					catch( Exception )
					{
						//	Cancel the undo-transaction in case of an error
						EndUndoTransaction( clUndo, false );
						throw;
					}
				}
			}
		}

		[LocalizedText( ">>ThermostatFan_FanCyclicOffTime", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 20 )]		[Range( (byte) 1, (byte) 255 )]
		[DisplayOrder( 6230 )]
		public byte FanCyclicOffTime
		{
			get { return m_bFanCyclicOffTime; }
			set
			{
				// The range is 1..255, and 255 is the largest byte, so only the lower bound is
				// tested; 0 is the one value that gets reported.
				if( value < (byte) 1 )
					ReportPropertyOutOfRange( "FanCyclicOffTime", value );
				if( !object.Equals( value, m_bFanCyclicOffTime ) )
				{
					byte bOldValue = m_bFanCyclicOffTime;
					m_bFanCyclicOffTime = value;
					PropertyChanged( "FanCyclicOffTime", bOldValue, m_bFanCyclicOffTime );
				}
			}
		}

		[LocalizedText( ">>ThermostatFan_FanCyclicOnTime", "8|PropCategory_Fan" )]
		[DefaultValue( (byte) 1 )]		[Range( (byte) 1, (byte) 60 )]
		[DisplayOrder( 6240 )]
		public byte FanCyclicOnTime
		{
			get { return m_bFanCyclicOnTime; }
			set
			{
				// Accepted range is 1..60, so both 0 and 61 are reported.
				if( value < (byte) 1 || value > (byte) 60 )
					ReportPropertyOutOfRange( "FanCyclicOnTime", value );
				if( !object.Equals( value, m_bFanCyclicOnTime ) )
				{
					byte bOldValue = m_bFanCyclicOnTime;
					m_bFanCyclicOnTime = value;
					PropertyChanged( "FanCyclicOnTime", bOldValue, m_bFanCyclicOnTime );
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		InitializeCaption
		//	Purpose:	Initializes the Caption of the element
		public override void InitializeCaption()
		{
			// Returns without touching Caption when there is no root, no device or no text
			// resource manager. Otherwise the standard caption is built, and the matching text
			// resource is found or added and becomes Caption.
			Root clRoot = Root;
			if( clRoot == null )
				return;
			if( clRoot.Device == null )
				return;
			TextResourceManager clResMgr = clRoot.Device.TextResourceManager;
			if( clResMgr == null )
				return;

			string strCaption = GetStdCaption( clResMgr, Element.UniquenessRule.None );

			Caption = clResMgr.FindOrAddTextResource( strCaption );
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		CreateExternalCommunicationObjects
		//	Purpose:	Creates the array of external communication objects
		protected override void CreateExternalCommunicationObjects()
		{
			// Builds the full set of 27 communication objects. IsCommunicationObjectVisible
			// decides by name which of them appear, and CreateImage writes only the visible ones.
			// The names here must match the strings tested there and in
			// CheckOkToDeleteAssociations. BaseSetPoint and SetPoint are not tested by name, so
			// they fall through to its final true.
			m_aclExternalCommunicationObjects = new CommunicationObject[]
			{
				new CommunicationObject( this, "ModeComfort", false, 1, 1, "RWT" ),
				new CommunicationObject( this, "ModeNight", false, 1, 1, "RWT" ),
				new CommunicationObject( this, "ModeProtection", false, 1, 1, "RWT" ),
				new CommunicationObject( this, "ModeTaupunkt", false, 1, 1, "W" ),
				new CommunicationObject( this, "Mode", false, 20, 102, "RWT" ),
				new CommunicationObject( this, "OutputHeatSwitching", false, 1, 1, "RT" ),
				new CommunicationObject( this, "OutputHeatContinuous", false, 5, 1, "RT" ),
				new CommunicationObject( this, "OutputCoolSwitching", false, 1, 1, "RT" ),
				new CommunicationObject( this, "OutputCoolContinuous", false, 5, 1, "RT" ),
				new CommunicationObject( this, "OutputHeat2Switching", false, 1, 1, "RT" ),
				new CommunicationObject( this, "OutputHeat2Continuous", false, 5, 1, "RT" ),
				new CommunicationObject( this, "OutputCool2Switching", false, 1, 1, "RT" ),
				new CommunicationObject( this, "OutputCool2Continuous", false, 5, 1, "RT" ),
				new CommunicationObject( this, "BaseSetPoint", false, 9, 1, "W" ),
				new CommunicationObject( this, "SetPoint", false, 9, 1, "RT" ),
				new CommunicationObject( this, "TempIntSensor", false, 9, 1, "RT" ),
				new CommunicationObject( this, "TempExtSensor", false, 9, 1, "W" ),
				new CommunicationObject( this, "HeatCoolMode", false, 1, 1, "W" ),
				new CommunicationObject( this, "Lock2", false, 1, 1, "W" ),
				new CommunicationObject( this, "StatusFeedback", false, 5, 10, "RT" ),
				new CommunicationObject( this, "FanOff", false, 1, 1, "T" ),
				new CommunicationObject( this, "FanMin", false, 1, 1, "WT" ),
				new CommunicationObject( this, "FanMed", false, 1, 1, "WT" ),
				new CommunicationObject( this, "FanMax", false, 1, 1, "WT" ),
				new CommunicationObject( this, "FanContinuous", false, 5, 1, "T" ),
				new CommunicationObject( this, "FanAutomatic", false, 1, 1, "W" ),
				new CommunicationObject( this, "WaterTemperature", false, 9, 1, "W" )
			};
		}

		///////////////
		//	Method:		PossibleChildTypes
		//	Purpose:	Types of objects that can be added to this element as children
		public override Type[] PossibleChildTypes
		{
			// No child types are offered. With CanAddChildren returning 0 and CanDeleteChild and
			// CanImportChildren refusing, the element stays childless.
			get	{ return new Type[0]; }
		}

		/////////////////
		//	Method:		CanCopy
		//	Purpose:	Specifies if the element can be copied to the Clipboard
		[Browsable(false)]
		public override bool CanCopy
		{
			// Copy and cut are both refused, and Browsable(false) keeps these two flags out of the
			// property grid.
			get	{ return false; }
		}

		/////////////////
		//	Method:		CanCut
		//	Purpose:	Specifies if the element can be cut to the Clipboard
		[Browsable(false)]
		public override bool CanCut
		{
			get	{ return false; }
		}

		/////////////////
		//	Method:		CanImportChildren
		//	Purpose:	Specifies if children can be imported into this element
		public override bool CanImportChildren
		{
			get	{ return false; }
		}

		/////////////////
		//	Method:		CanAddChildren
		//	Purpose:	Specifies if children can be added to this element
		public override int CanAddChildren( Type clType )
		{
			return 0;
		}

		public override bool CanDeleteChild( Element child )
		{
			return false;
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		IsPropertyVisible
		//	Purpose:	Determine a property visibility
		protected override bool IsPropertyVisible( PropertyDescriptor prop )
		{
			// The base decision comes first, so a property the base hides stays hidden. After
			// that, names are matched in turn and the first match decides; any unlisted name falls
			// through to true.
			if( !base.IsPropertyVisible( prop ) )
				return false;

			if( prop.Name == "HeatCool" )
				return true;

			// Heat-side settings follow IsHeat (Heat, Heat2Level, HeatAndCool) and cool-side
			// settings follow IsCool (Cool, Cool2Level, HeatAndCool), so HeatAndCool shows both
			// sides. For example, HeatCool set to Cool hides HeatMode and shows CoolMode.
			if( prop.Name == "HeatMode" )
				return IsHeat( HeatCool );
			// Parameter presets belong to PI modes and hysteresis to two-point modes, and for each
			// of the four modes tested exactly one of them applies. For example, HeatMode
			// Switching2Point shows HysteresisHeat and hides HeatParameters.
			if( prop.Name == "HeatParameters" )
				return IsHeat( HeatCool ) && IsPI( HeatMode );
			if( prop.Name == "CoolMode" )
				return IsCool( HeatCool );
			if( prop.Name == "CoolParameters" )
				return IsCool( HeatCool ) && IsPI( CoolMode );
			// The custom pair needs three conditions to hold. Heat with SwitchingPI and Custom
			// shows both values; Heat with SwitchingPI and WarmWater hides them.
			if( prop.Name == "CustomProportionalHeat" || prop.Name == "CustomIntegralHeat" )
				return IsHeat( HeatCool ) && IsPI( HeatMode ) && HeatParameters == HeatParameters.Custom;
			if( prop.Name == "HysteresisHeat" )
				return IsHeat( HeatCool ) && Is2Point( HeatMode );
			if( prop.Name == "CustomProportionalCool" || prop.Name == "CustomIntegralCool" )
				return IsCool( HeatCool ) && IsPI( CoolMode ) && CoolParameters == CoolParameters.Custom;
			if( prop.Name == "HysteresisCool" )
				return IsCool( HeatCool ) && Is2Point( CoolMode );
			// Second-stage mode, its hysteresis and LevelGap exist only for Heat2Level and
			// Cool2Level.
			if( prop.Name == "HeatCoolModeLevel2" || prop.Name == "HysteresisLevel2" )
				return HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level;

			// Heat-side stand-by, night and frost levels follow IsHeat, and the cool-side levels
			// and the heat-protection level follow IsCool.
			if( prop.Name == "NominalStandByHeat" || prop.Name == "NominalNightHeat" || prop.Name == "FrostProtectionLevel" )
				return IsHeat( HeatCool );
			if( prop.Name == "NominalStandByCool" || prop.Name == "NominalNightCool" || prop.Name == "HeatProtectionLevel" )
				return IsCool( HeatCool );
			if( prop.Name == "DeadZoneHeatCool" )
				return HeatCool == HeatCool.HeatAndCool;
			if( prop.Name == "LevelGap" )
				return HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level;

			// Mapping and switch source only matter when heating and cooling both exist, that is
			// for HeatAndCool.
			if( prop.Name == "HeatCoolMapping" || prop.Name == "SwitchHeatCool" )
				return HeatCool == HeatCool.HeatAndCool;
			if( prop.Name == "ValveOnTime" )
				return ValveProtection;

			if( prop.Name == "ExternalTempSensor" )
				return true;
			// The internal-sensor tuning values are hidden once an external sensor is selected.
			if( prop.Name == "DeltaTempAutoSend" || prop.Name == "OffsetSign" || prop.Name == "TempOffset" || prop.Name == "TempCycleTime" )
				return !ExternalTempSensor;

			// A second output channel exists for HeatAndCool and for both two-level
			// configurations, but not for plain Heat or Cool.
			if( prop.Name == "ControlOutputCh2" )
				return HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level || HeatCool == HeatCool.HeatAndCool;
			// Shown when any active stage switches. For example, HeatAndCool with HeatMode
			// ContinuousPI and CoolMode SwitchingPI fails the heat test and passes the cool test,
			// so the setting is visible.
			if( prop.Name == "ControlValueCycleTime" )
			{
				if( IsHeat( HeatCool ) && IsSwitching( HeatMode ) )
					return true;
				if( IsCool( HeatCool ) && IsSwitching( CoolMode ) )
					return true;
				if( ( HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level ) && IsSwitching( HeatCoolModeLevel2 ) )
					return true;
				return false;
			}
			// Channel-1 limits follow the first stage's mode, which is HeatMode when IsHeat holds
			// and CoolMode otherwise. For example, Cool2Level with CoolMode ContinuousPI shows
			// them.
			if( prop.Name == "OutputMinCh1" || prop.Name == "OutputMaxCh1" )
				return IsContinuous( IsHeat( HeatCool ) ? HeatMode : CoolMode );
			// HeatAndCool takes channel 2 from CoolMode, and the two-level configurations take it
			// from HeatCoolModeLevel2. Plain Heat and Cool never show these limits.
			if( prop.Name == "OutputMinCh2" || prop.Name == "OutputMaxCh2" )
			{
				if( HeatCool == HeatCool.HeatAndCool )
					return IsContinuous( CoolMode );
				return ( HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level ) && IsContinuous( HeatCoolModeLevel2 );
			}

			if( prop.Name == "NominalAdjust" )
				return true;
			if( prop.Name == "NominalBaseReceive" || prop.Name == "StepSize" )
				return NominalAdjust;
			if( prop.Name == "NominalRiseHeatMax" || prop.Name == "NominalSinkHeatMax" )
				return NominalAdjust && IsHeat( HeatCool );
			if( prop.Name == "NominalRiseCoolMax" || prop.Name == "NominalSinkCoolMax" )
				return NominalAdjust && IsCool( HeatCool );

			// Every fan property is hidden regardless of FanActive or any other setting.
			if( prop.Name == "FanActive"
				|| prop.Name == "FanAutomaticHeat"
				|| prop.Name == "FanAutomaticCool"
				|| prop.Name == "FanMinOutput"
				|| prop.Name == "FanMaxOutput"
				|| prop.Name == "FanLevelMinMed"
				|| prop.Name == "FanLevelMedMax"
				|| prop.Name == "FanHysteresis"
				|| prop.Name == "AfterVentilation"
				|| prop.Name == "WarmStartMode"
				|| prop.Name == "WarmStartTemperature"
				|| prop.Name == "WarmStartDelay"
				|| prop.Name == "FanCyclicOn"
				|| prop.Name == "FanCyclicOffTime"
				|| prop.Name == "FanCyclicOnTime" )
			{
				return false;
			}

			return true;
		}

		/////////////////////////////////////////////////////////////////////////////
		//	Method:		IsCommunicationObjectVisible
		//	Purpose:	Determine if the communication object is visible
		protected override bool IsCommunicationObjectVisible( CommunicationObject co )
		{
			// Names are tested in turn and the first match decides; unlisted names are visible.
			// The single mode objects and StatusFeedback need SingleObjects, while Mode needs
			// Konnex, so no input-object value shows both groups.
			if( co.Name == "ModeComfort"
					|| co.Name == "ModeNight"
					|| co.Name == "ModeProtection"
					|| co.Name == "ModeTaupunkt"
					|| co.Name == "StatusFeedback" )
				return ( ThermostatInputObjects == ThermostatInputObjects.SingleObjects );
			if( co.Name == "Mode" )
				return ThermostatInputObjects == ThermostatInputObjects.Konnex;

			// An output object needs its stage to be active and its mode to match switching or
			// continuous. For example, Heat with HeatMode SwitchingPI shows OutputHeatSwitching
			// and hides OutputHeatContinuous.
			if( co.Name == "OutputHeatSwitching" )
				return IsHeat( HeatCool ) && IsSwitching( HeatMode );
			if( co.Name == "OutputHeatContinuous" )
				return IsHeat( HeatCool ) && IsContinuous( HeatMode );
			// Cool outputs also require channel 1 to be cool (Cool, Cool2Level) or the mapping to
			// be Separate. With HeatAndCool and Common mapping they are hidden.
			if( co.Name == "OutputCoolSwitching" )
				return IsCool( HeatCool ) && IsSwitching( CoolMode ) && ( IsCh1Cool( HeatCool ) || HeatCoolMapping == HeatCoolMapping.Separate );
			if( co.Name == "OutputCoolContinuous" )
				return IsCool( HeatCool ) && IsContinuous( CoolMode ) && ( IsCh1Cool( HeatCool ) || HeatCoolMapping == HeatCoolMapping.Separate );
			// Second-stage outputs belong either to Heat2Level or to Cool2Level, and within each
			// the Level2 mode picks switching or continuous.
			if( co.Name == "OutputHeat2Switching" )
				return HeatCool == HeatCool.Heat2Level && IsSwitching( HeatCoolModeLevel2 );
			if( co.Name == "OutputHeat2Continuous" )
				return HeatCool == HeatCool.Heat2Level && IsContinuous( HeatCoolModeLevel2 );
			if( co.Name == "OutputCool2Switching" )
				return HeatCool == HeatCool.Cool2Level && IsSwitching( HeatCoolModeLevel2 );
			if( co.Name == "OutputCool2Continuous" )
				return HeatCool == HeatCool.Cool2Level && IsContinuous( HeatCoolModeLevel2 );

			// Exactly one temperature-sensor object is visible at any time, depending on
			// ExternalTempSensor.
			if( co.Name == "TempIntSensor" )
				return !ExternalTempSensor;
			if( co.Name == "TempExtSensor" )
				return ExternalTempSensor;

			// The HeatCoolMode object needs HeatAndCool and switching by Object. Lock2 exists only
			// for the two-level configurations.
			if( co.Name == "HeatCoolMode" )
				return HeatCool == HeatCool.HeatAndCool && SwitchHeatCool == SwitchHeatCool.Object;
			if( co.Name == "Lock2" )
				return HeatCool == HeatCool.Heat2Level || HeatCool == HeatCool.Cool2Level;

			// Fan objects follow FanActive, and WaterTemperature additionally needs WarmStartMode
			// set to ByWaterTemperature.
			if( co.Name == "FanOff"
					|| co.Name == "FanMin"
					|| co.Name == "FanMed"
					|| co.Name == "FanMax"
					|| co.Name == "FanContinuous"
					|| co.Name == "FanAutomatic" )
				return FanActive;
			if( co.Name == "WaterTemperature" )
				return FanActive && WarmStartMode == WarmStartMode.ByWaterTemperature;

			return true;
		}

		/// <summary>
		/// Collects the communication objects that have group addresses and would be hidden once
		/// strProperty takes value, then asks OkToDeleteAssociations to approve their loss. A
		/// refusal throws OperationAbortedException, so callers must call this before storing.
		/// Objects without addresses are skipped. The names HeatCool, HeatMode, CoolMode,
		/// HeatCoolModeLevel2, SwitchHeatCool and any unlisted name collect nothing.
		/// </summary>
		public void CheckOkToDeleteAssociations( string strProperty, object value )
		{
			ArrayList al = new ArrayList();

			foreach( CommunicationObject co in CommunicationObjects )
			{
				if( co.GroupAddresses.Length == 0 )
					continue;
				if( strProperty == "ThermostatInputObjects" )
				{
					// value is cast to ThermostatInputObjects, so the caller must pass that enum
					// type. For example, Konnex collects any addressed single mode objects and
					// StatusFeedback, while SingleObjects collects an addressed Mode.
					if( ( ThermostatInputObjects ) value != ThermostatInputObjects.SingleObjects )
					{
						if( co.Name == "ModeComfort"
								|| co.Name == "ModeNight"
								|| co.Name == "ModeProtection"
								|| co.Name == "ModeTaupunkt"
								|| co.Name == "StatusFeedback" )
							al.Add( co );
					}
					else
					{
						if( co.Name == "Mode" )
							al.Add( co );
					}
				}
				else if( strProperty == "HeatCool"
						|| strProperty == "HeatMode"
						|| strProperty == "CoolMode"
						|| strProperty == "HeatCoolModeLevel2"
						|| strProperty == "SwitchHeatCool" )
				{
					//	ok
				}
				else if( strProperty == "ExternalTempSensor" )
				{
					// value must be a bool. true collects TempIntSensor and false collects
					// TempExtSensor, which is the object the new value would hide.
					if( ( bool ) value )
					{
						if( co.Name == "TempIntSensor" )
							al.Add( co );
					}
					else
					{
						if( co.Name == "TempExtSensor" )
							al.Add( co );
					}
				}
				else if( strProperty == "FanActive" )
				{
					// Only switching the fan off collects objects. WaterTemperature is included
					// because its visibility also needs FanActive.
					if( !( bool ) value
							&& ( co.Name == "FanOff"
							|| co.Name == "FanMin"
							|| co.Name == "FanMed"
							|| co.Name == "FanMax"
							|| co.Name == "FanContinuous"
							|| co.Name == "FanAutomatic"
							|| co.Name == "WaterTemperature" ) )
						al.Add( co );
				}
				else if( strProperty == "WarmStartMode" )
				{
					// Any mode other than ByWaterTemperature collects an addressed
					// WaterTemperature object, matching its visibility rule.
					if( ( WarmStartMode ) value != WarmStartMode.ByWaterTemperature )
					{
						if( co.Name == "WaterTemperature" )
							al.Add( co );
					}
				}
			}

			// OkToDeleteAssociations is consulted only when something was collected, and the list
			// is converted to a typed array for it.
			if( al.Count > 0 && !OkToDeleteAssociations( this, strProperty, ( CommunicationObject[] ) al.ToArray( typeof( CommunicationObject ) ) ) )
				throw new OperationAbortedException();
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		InitElementPropertyDescriptor
		//	Purpose:	Initializes custom attributes of the property descriptor
		protected override void InitElementPropertyDescriptor( ElementPropertyDescriptor clDescr )
		{
			// Base setup runs first. The descriptor's display name or editing is then adjusted by
			// property name, and unlisted names keep the base result.
			base.InitElementPropertyDescriptor( clDescr );
			if( clDescr.Name == "HeatMode" )
			{
				// For Heat2Level, HeatMode is relabelled with the HeatMode1 resource text behind a
				// fixed three-character prefix. CoolMode gets the same treatment for Cool2Level.
				if( HeatCool == HeatCool.Heat2Level )
					clDescr.OverrideDisplayName( new string( ( char ) 160, 3 ) + Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatHeatingCooling_HeatMode1" ) );
			}
			else if( clDescr.Name == "CoolMode" )
			{
				if( HeatCool == HeatCool.Cool2Level )
					clDescr.OverrideDisplayName( new string( ( char ) 160, 3 ) + Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatHeatingCooling_CoolMode1" ) );
			}
			else if( clDescr.Name == "ControlOutputCh1" )
			{
				// Channel 1 takes the base-output label in either two-level configuration and the
				// cool label with Cool. HeatAndCool and Heat keep the attribute's heat label.
				if( m_enHeatCool == HeatCool.Heat2Level || m_enHeatCool == HeatCool.Cool2Level )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_ControlOutputBase" ) );
				else if( IsCh1Cool( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_ControlOutputCool" ) );
			}
			else if( clDescr.Name == "ControlOutputCh2" )
			{
				// Channel 2 takes the level-2 label in either two-level configuration; other
				// values keep the attribute's cool label.
				if( m_enHeatCool == HeatCool.Heat2Level || m_enHeatCool == HeatCool.Cool2Level )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_ControlOutputLevel2" ) );
				else if( IsCh2Heat( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_ControlOutputHeat" ) );
			}
			else if( clDescr.Name == "OutputMinCh1" )
			{
				// Channel-1 limits take cool labels when IsCh1Cool holds (Cool, Cool2Level), and
				// channel-2 limits take heat labels only for Heat2Level.
				if( IsCh1Cool( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_OutputMinCool" ) );
			}
			else if( clDescr.Name == "OutputMaxCh1" )
			{
				if( IsCh1Cool( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_OutputMaxCool" ) );
			}
			else if( clDescr.Name == "OutputMinCh2" )
			{
				if( IsCh2Heat( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_OutputMinHeat" ) );
			}
			else if( clDescr.Name == "OutputMaxCh2" )
			{
				if( IsCh2Heat( this.HeatCool ) )
					clDescr.OverrideDisplayName( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "ThermostatOutput_OutputMaxHeat" ) );
			}
			else if( clDescr.Name == "SwitchHeatCool" && HeatCoolMapping == HeatCoolMapping.Common )
			{
				// With Common mapping the switch source becomes read-only and is displayed as the
				// constant Object text. This matches the HeatCoolMapping setter, which forces the
				// value to Object.
				clDescr.SetReadOnly();
				clDescr.OverrideConverter( new ConstantTextTypeConverter( Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory.ResourceManager.GetString( "Enum_SwitchHeatCool_Object" ) ) );
			}
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		FilterEnumValues
		//	Purpose:	Filters the enumeration values
		public override TypeConverter.StandardValuesCollection FilterEnumValues( Type clEnumType, TypeConverter.StandardValuesCollection clValues )
		{
			// Returns the incoming list unchanged, except for SwitchHeatCool under Common mapping,
			// where only Object survives whatever the list offered.
			TypeConverter.StandardValuesCollection clEnumValues = clValues;
			if( clEnumType == typeof( SwitchHeatCool ) && HeatCoolMapping == HeatCoolMapping.Common )
			{
				ArrayList clEnumList = new ArrayList();
				foreach( SwitchHeatCool enum1 in clValues )
				{
					if( enum1 == SwitchHeatCool.Object )
						clEnumList.Add( enum1 );
				}
				clEnumValues = new TypeConverter.StandardValuesCollection( clEnumList );
			}

			return clEnumValues;
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		CreateImage
		//	Purpose:	Creates the ETS image that is stored in the EEPROM of the touch panel
		public override void CreateImage( CreateImageContext ctxt )
		{
			// Writes two nested elements: a predefined-page header with page data, then a
			// thermostat header holding every setting and the communication-object table. Each
			// header's offset is kept so that PatchElementSize can fill in the size later.
			// LoadFromImage must read the same fields in the same order and widths.
			InvalidateCommunicationObjectIndexes();
			ushort usElementStartOffset = ctxt.WriteElementHeader( 0, ParamDesc.PageFunctionPredefined );

			// The page fields are caption, visibility and page ID, a 0xffff word and a false flag,
			// then the password settings. LoadFromImage reads the word and the flag only to skip
			// them.
			ctxt.WriteElementData( Caption );
			ctxt.WriteElementData( Visible );
			ctxt.WriteElementData( PageID );
			ctxt.WriteElementData( (ushort) 0xffff ); //	no function page references
			ctxt.WriteElementData( false );
			ctxt.WriteElementData( PasswordProtection );
			ctxt.WriteElementData( PasswordUser );

			ushort usHeaderStartOffset = ctxt.WriteElementHeader( 0, ParamDesc.Thermostat );
			// The caption is written again inside the thermostat element. LoadFromImage reads both
			// copies and keeps the second.
			ctxt.WriteElementData( Caption );
			ctxt.WriteElementData( ( byte ) ShowRoomTemperature );
			ctxt.WriteElementData( ( byte ) HeatCoolModeDisplay );

			ctxt.WriteElementData( ( byte ) HeatCool );

			// Eight bytes follow: base mode, level-2 mode, a first
			// proportional/integral/hysteresis triple and a second triple. Slots a configuration
			// leaves unused keep these defaults. For example, Heat writes HeatMode, SwitchingPI,
			// the heat P/I pair, HysteresisHeat, then 40, 120 and 2.
			HeatCoolMode enBaseMode = HeatCoolMode.SwitchingPI;
			byte bProportionalHeat = 40;
			byte bIntegralHeat = 120;
			byte bHysteresis = 2;
			HeatCoolMode enLevel2Mode = HeatCoolMode.SwitchingPI;
			byte bProportionalCool = 40;
			byte bIntegralCool = 120;
			byte bHysteresisLevel2 = 2;
			if( m_enHeatCool == HeatCool.Heat )
			{
				enBaseMode = HeatMode;
				GetHeatParameters( m_enHeatParameters, m_bCustomProportionalHeat, m_bCustomIntegralHeat, out bProportionalHeat, out bIntegralHeat );
				bHysteresis = HysteresisHeat;
			}
			else if( m_enHeatCool == HeatCool.Cool )
			{
				// For plain Cool the cool controller values go into the first triple, through the
				// variables named for heat.
				enBaseMode = CoolMode;
				GetCoolParameters( m_enCoolParameters, m_bCustomProportionalCool, m_bCustomIntegralCool, out bProportionalHeat, out bIntegralHeat );
				bHysteresis = HysteresisCool;
			}
			else if( m_enHeatCool == HeatCool.HeatAndCool )
			{
				// HeatAndCool fills both triples, heat in the first and cool in the second, with
				// CoolMode written as the level-2 mode.
				enBaseMode = HeatMode;
				GetHeatParameters( m_enHeatParameters, m_bCustomProportionalHeat, m_bCustomIntegralHeat, out bProportionalHeat, out bIntegralHeat );
				bHysteresis = HysteresisHeat;

				enLevel2Mode = CoolMode;
				GetCoolParameters( m_enCoolParameters, m_bCustomProportionalCool, m_bCustomIntegralCool, out bProportionalCool, out bIntegralCool );
				bHysteresisLevel2 = HysteresisCool;
			}
			else if( m_enHeatCool == HeatCool.Heat2Level )
			{
				enBaseMode = HeatMode;
				GetHeatParameters( m_enHeatParameters, m_bCustomProportionalHeat, m_bCustomIntegralHeat, out bProportionalHeat, out bIntegralHeat );
				bHysteresis = HysteresisHeat;

				// In the two-level configurations the second stage is written as Switching2Point
				// for Switching and Continuous2Point otherwise, with HysteresisLevel2 in the last
				// slot. The second P/I pair keeps its defaults.
				if( HeatCoolModeLevel2 == HeatCoolModeLevel2.Switching )
					enLevel2Mode = HeatCoolMode.Switching2Point;
				else
					enLevel2Mode = HeatCoolMode.Continuous2Point;
				bHysteresisLevel2 = HysteresisLevel2;
			}
			else if( m_enHeatCool == HeatCool.Cool2Level )
			{
				enBaseMode = CoolMode;
				GetCoolParameters( m_enCoolParameters, m_bCustomProportionalCool, m_bCustomIntegralCool, out bProportionalHeat, out bIntegralHeat );
				bHysteresis = HysteresisCool;

				if( HeatCoolModeLevel2 == HeatCoolModeLevel2.Switching )
					enLevel2Mode = HeatCoolMode.Switching2Point;
				else
					enLevel2Mode = HeatCoolMode.Continuous2Point;
				bHysteresisLevel2 = HysteresisLevel2;
			}

			ctxt.WriteElementData( ( byte ) enBaseMode );
			ctxt.WriteElementData( ( byte ) enLevel2Mode );
			ctxt.WriteElementData( bProportionalHeat );
			ctxt.WriteElementData( bIntegralHeat );
			ctxt.WriteElementData( bHysteresis );
			ctxt.WriteElementData( bProportionalCool );
			ctxt.WriteElementData( bIntegralCool );
			ctxt.WriteElementData( bHysteresisLevel2 );

			ctxt.WriteElementData( NominalBase );
			ctxt.WriteElementData( NominalStandByHeat );
			ctxt.WriteElementData( NominalStandByCool );
			ctxt.WriteElementData( NominalNightHeat );
			ctxt.WriteElementData( NominalNightCool );
			ctxt.WriteElementData( FrostProtectionLevel );
			ctxt.WriteElementData( HeatProtectionLevel );
			ctxt.WriteElementData( DeadZoneHeatCool );
			ctxt.WriteElementData( LevelGap );

			ctxt.WriteElementData( ( byte ) ThermostatInputObjects );
			ctxt.WriteElementData( ( byte ) HeatCoolMapping );
			ctxt.WriteElementData( ( byte ) SwitchHeatCool );
			ctxt.WriteElementData( ComfortExtension );
			ctxt.WriteElementData( ( byte ) StartUpMode );
			ctxt.WriteElementData( ValveProtection );
			ctxt.WriteElementData( ValveOnTime );

			ctxt.WriteElementData( ExternalTempSensor );
			ctxt.WriteElementData( ( byte ) DeltaTempAutoSend );
			ctxt.WriteElementData( ( byte ) OffsetSign );
			ctxt.WriteElementData( TempOffset );
			ctxt.WriteElementData( ( byte ) TempCycleTime );

			ctxt.WriteElementData( ( byte ) ControlOutputCh1 );
			ctxt.WriteElementData( ( byte ) ControlOutputCh2 );
			ctxt.WriteElementData( ControlValueAutoSend );
			ctxt.WriteElementData( ( byte ) ControlValueCycleTime );
			ctxt.WriteElementData( ( byte ) OutputCycleTime );
			ctxt.WriteElementData( ( byte ) OutputFilter );
			ctxt.WriteElementData( OutputMinCh1 );
			ctxt.WriteElementData( OutputMaxCh1 );
			ctxt.WriteElementData( OutputMinCh2 );
			ctxt.WriteElementData( OutputMaxCh2 );

			ctxt.WriteElementData( NominalBaseReceive );
			ctxt.WriteElementData( NominalAdjust );
			ctxt.WriteElementData( NominalRiseHeatMax );
			ctxt.WriteElementData( NominalSinkHeatMax );
			ctxt.WriteElementData( NominalRiseCoolMax );
			ctxt.WriteElementData( NominalSinkCoolMax );
			ctxt.WriteElementData( ( byte ) StepSize );

			ctxt.WriteElementData( FanActive );
			ctxt.WriteElementData( ( byte ) FanAutomaticHeat );
			ctxt.WriteElementData( ( byte ) FanAutomaticCool );
			ctxt.WriteElementData( FanMinOutput );
			ctxt.WriteElementData( FanMaxOutput );
			ctxt.WriteElementData( FanLevelMinMed );
			ctxt.WriteElementData( FanLevelMedMax );
			ctxt.WriteElementData( FanHysteresis );
			ctxt.WriteElementData( AfterVentilation );
			ctxt.WriteElementData( ( byte ) WarmStartMode );
			ctxt.WriteElementData( WarmStartTemperature );
			ctxt.WriteElementData( WarmStartDelay );
			ctxt.WriteElementData( FanCyclicOn );
			ctxt.WriteElementData( FanCyclicOffTime );
			ctxt.WriteElementData( FanCyclicOnTime );

			ushort usCOsOfs;
			ushort usCOsCount;
			// Only currently visible objects are written, so the set depends on every
			// visibility-affecting setting written above. The offset and count of the table are
			// stored after it.
			ctxt.CreateCommunicationObjects( VisibleCommunicationObjects, out usCOsOfs, out usCOsCount );
			ctxt.WriteElementData( usCOsOfs );
			ctxt.WriteElementData( usCOsCount );

			// The inner element is patched before the outer one, because the outer size includes
			// the inner element.
			ctxt.PatchElementSize( usHeaderStartOffset );
			ctxt.PatchElementSize( usElementStartOffset );
		}

		////////////////////////////////////////////////////////////////////////////
		//	Method:		LoadFromImage
		//	Purpose:	Loads the element from an ETS image stored in the EEPROM of the touch panel
		public override void LoadFromImage( LoadImageContext ctxt )
		{
			// Reads the fields in CreateImage's order, mostly through the public setters. Each
			// restored value therefore passes the range reports, equality tests and change
			// notifications, and for some also the association checks and undo transactions.
			// Fields are consumed by position, so skipping or adding one read shifts every later
			// value.
			Caption = ctxt.ReadElementDataTextRef();
			Visible = ctxt.ReadElementDataBool();
			m_clPageID = ctxt.ReadElementDataPageRef();

			// These two reads match the 0xffff word and false flag that CreateImage writes; they
			// are read only to advance the position.
			ctxt.ReadElementDataPageRef(); //	not needed
			ctxt.ReadElementDataBool();	//	not needed
			PasswordProtection = ctxt.ReadElementDataBool();
			PasswordUser = ctxt.ReadElementDataUserRef();

			LoadImageContext clChildCtxt = ctxt.ReadElementHeader();
			Caption = clChildCtxt.ReadElementDataTextRef();
			// Images with a child version below 514 hold no appearance bytes, and the next byte is
			// already HeatCool.
			if( clChildCtxt.Version >= 514 )
			{
				ShowRoomTemperature = ( ShowRoomTemperature ) clChildCtxt.ReadElementDataByte();
				HeatCoolModeDisplay = ( HeatCoolModeDisplay ) clChildCtxt.ReadElementDataByte();
			}

			// HeatCool must be restored before the eight mode bytes are interpreted, because the
			// switch below uses it to decide which properties they belong to.
			HeatCool = ( HeatCool ) clChildCtxt.ReadElementDataByte();

			HeatCoolMode enBaseMode = ( HeatCoolMode ) clChildCtxt.ReadElementDataByte();
			HeatCoolMode enLevel2Mode = ( HeatCoolMode ) clChildCtxt.ReadElementDataByte();
			byte bProportionalHeat = clChildCtxt.ReadElementDataByte();
			byte bIntegralHeat = clChildCtxt.ReadElementDataByte();
			byte bHysteresis = clChildCtxt.ReadElementDataByte();
			byte bProportionalCool = clChildCtxt.ReadElementDataByte();
			byte bIntegralCool = clChildCtxt.ReadElementDataByte();
			byte bHysteresisLevel2 = clChildCtxt.ReadElementDataByte();
			// Each case reverses the packing done by CreateImage. Presets are stored straight into
			// the preset fields without PropertyChanged or a visibility refresh, and the custom
			// fields always receive the raw pair. For example, heat 50/150 gives WarmWater with
			// custom 50/150, while 45/150 gives Custom.
			switch( HeatCool )
			{
			case HeatCool.Heat:
				HeatMode = enBaseMode;
				m_enHeatParameters = SetHeatParameters( bProportionalHeat, bIntegralHeat, out m_bCustomProportionalHeat, out m_bCustomIntegralHeat );
				HysteresisHeat = bHysteresis;
				break;
			case HeatCool.Cool:
				CoolMode = enBaseMode;
				// Cool and Cool2Level read their controller values from the first triple, where
				// CreateImage placed them.
				m_enCoolParameters = SetCoolParameters( bProportionalHeat, bIntegralHeat, out m_bCustomProportionalCool, out m_bCustomIntegralCool );
				HysteresisCool = bHysteresis;
				break;
			case HeatCool.HeatAndCool:
				HeatMode = enBaseMode;
				m_enHeatParameters = SetHeatParameters( bProportionalHeat, bIntegralHeat, out m_bCustomProportionalHeat, out m_bCustomIntegralHeat );
				HysteresisHeat = bHysteresis;
				CoolMode = enLevel2Mode;
				// HeatAndCool takes the cool stage from the second triple and the level-2 mode
				// byte.
				m_enCoolParameters = SetCoolParameters( bProportionalCool, bIntegralCool, out m_bCustomProportionalCool, out m_bCustomIntegralCool );
				HysteresisCool = bHysteresisLevel2;
				break;
			case HeatCool.Heat2Level:
				HeatMode = enBaseMode;
				m_enHeatParameters = SetHeatParameters( bProportionalHeat, bIntegralHeat, out m_bCustomProportionalHeat, out m_bCustomIntegralHeat );
				HysteresisHeat = bHysteresis;
				// The level-2 mode comes back through IsSwitching: Switching2Point or SwitchingPI
				// gives Switching, and any other mode gives Continuous.
				HeatCoolModeLevel2 = IsSwitching( enLevel2Mode ) ? HeatCoolModeLevel2.Switching : HeatCoolModeLevel2.Continuous;
				HysteresisLevel2 = bHysteresisLevel2;
				break;
			case HeatCool.Cool2Level:
				CoolMode = enBaseMode;
				m_enCoolParameters = SetCoolParameters( bProportionalHeat, bIntegralHeat, out m_bCustomProportionalCool, out m_bCustomIntegralCool );
				HysteresisCool = bHysteresis;
				HeatCoolModeLevel2 = IsSwitching( enLevel2Mode ) ? HeatCoolModeLevel2.Switching : HeatCoolModeLevel2.Continuous;
				HysteresisLevel2 = bHysteresisLevel2;
				break;
			}

			// Setpoint bytes go through the range-checking setters, so an out-of-range byte is
			// reported before it is stored.
			NominalBase = clChildCtxt.ReadElementDataByte();
			NominalStandByHeat = clChildCtxt.ReadElementDataByte();
			NominalStandByCool = clChildCtxt.ReadElementDataByte();
			NominalNightHeat = clChildCtxt.ReadElementDataByte();
			NominalNightCool = clChildCtxt.ReadElementDataByte();
			FrostProtectionLevel = clChildCtxt.ReadElementDataByte();
			HeatProtectionLevel = clChildCtxt.ReadElementDataByte();
			DeadZoneHeatCool = clChildCtxt.ReadElementDataByte();
			LevelGap = clChildCtxt.ReadElementDataByte();

			ThermostatInputObjects = ( ThermostatInputObjects ) clChildCtxt.ReadElementDataByte();
			// HeatCoolMapping is restored before SwitchHeatCool. If the mapping is Common, its
			// setter may first force the source to Object, and the byte read next is then applied
			// on top.
			HeatCoolMapping = ( HeatCoolMapping ) clChildCtxt.ReadElementDataByte();
			SwitchHeatCool = ( SwitchHeatCool ) clChildCtxt.ReadElementDataByte();
			ComfortExtension = clChildCtxt.ReadElementDataByte();
			StartUpMode = ( StartUpMode ) clChildCtxt.ReadElementDataByte();
			ValveProtection = clChildCtxt.ReadElementDataBool();
			ValveOnTime = clChildCtxt.ReadElementDataByte();

			ExternalTempSensor = clChildCtxt.ReadElementDataBool();
			DeltaTempAutoSend = ( DeltaTempAutoSend ) clChildCtxt.ReadElementDataByte();
			OffsetSign = ( OffsetSign ) clChildCtxt.ReadElementDataByte();
			TempOffset = clChildCtxt.ReadElementDataByte();
			TempCycleTime = ( OutputCycleTime ) clChildCtxt.ReadElementDataByte();

			ControlOutputCh1 = ( InputOutputLogic ) clChildCtxt.ReadElementDataByte();
			ControlOutputCh2 = ( InputOutputLogic ) clChildCtxt.ReadElementDataByte();
			ControlValueAutoSend = clChildCtxt.ReadElementDataByte();
			ControlValueCycleTime = ( ControlValueCycleTime ) clChildCtxt.ReadElementDataByte();
			OutputCycleTime = ( OutputCycleTime ) clChildCtxt.ReadElementDataByte();
			OutputFilter = ( OutputFilter ) clChildCtxt.ReadElementDataByte();
			OutputMinCh1 = clChildCtxt.ReadElementDataByte();
			OutputMaxCh1 = clChildCtxt.ReadElementDataByte();
			OutputMinCh2 = clChildCtxt.ReadElementDataByte();
			OutputMaxCh2 = clChildCtxt.ReadElementDataByte();

			NominalBaseReceive = clChildCtxt.ReadElementDataBool();
			NominalAdjust = clChildCtxt.ReadElementDataBool();
			NominalRiseHeatMax = clChildCtxt.ReadElementDataByte();
			NominalSinkHeatMax = clChildCtxt.ReadElementDataByte();
			NominalRiseCoolMax = clChildCtxt.ReadElementDataByte();
			NominalSinkCoolMax = clChildCtxt.ReadElementDataByte();
			StepSize = ( StepSize ) clChildCtxt.ReadElementDataByte();

			FanActive = clChildCtxt.ReadElementDataBool();
			FanAutomaticHeat = ( FanAutomatic ) clChildCtxt.ReadElementDataByte();
			FanAutomaticCool = ( FanAutomatic ) clChildCtxt.ReadElementDataByte();
			FanMinOutput = clChildCtxt.ReadElementDataByte();
			FanMaxOutput = clChildCtxt.ReadElementDataByte();
			FanLevelMinMed = clChildCtxt.ReadElementDataByte();
			FanLevelMedMax = clChildCtxt.ReadElementDataByte();
			FanHysteresis = clChildCtxt.ReadElementDataByte();
			AfterVentilation = clChildCtxt.ReadElementDataByte();
			WarmStartMode = ( WarmStartMode ) clChildCtxt.ReadElementDataByte();
			WarmStartTemperature = clChildCtxt.ReadElementDataByte();
			WarmStartDelay = clChildCtxt.ReadElementDataByte();
			FanCyclicOn = clChildCtxt.ReadElementDataBool();
			FanCyclicOffTime = clChildCtxt.ReadElementDataByte();
			FanCyclicOnTime = clChildCtxt.ReadElementDataByte();

			// The table comes last, so VisibleCommunicationObjects is computed from the settings
			// just restored, just as CreateImage computed it from the same settings.
			ushort usCOsOfs = clChildCtxt.ReadElementDataWord();
			ushort usCOsCount = clChildCtxt.ReadElementDataWord();
			clChildCtxt.ReadCommunicationObjects( VisibleCommunicationObjects, usCOsOfs, usCOsCount );
		}

		// Helpers

		private static bool IsSwitching( HeatCoolMode enMode )
		{
			// IsSwitching and IsContinuous split the four HeatCoolMode values by output type, and
			// Is2Point and IsPI split them by control law; each helper accepts two of the four.
			return enMode == HeatCoolMode.Switching2Point || enMode == HeatCoolMode.SwitchingPI;
		}

		private static bool IsContinuous( HeatCoolMode enMode )
		{
			return enMode == HeatCoolMode.Continuous2Point || enMode == HeatCoolMode.ContinuousPI;
		}

		private static bool Is2Point( HeatCoolMode enMode )
		{
			return enMode == HeatCoolMode.Continuous2Point || enMode == HeatCoolMode.Switching2Point;
		}

		private static bool IsPI( HeatCoolMode enMode )
		{
			return enMode == HeatCoolMode.ContinuousPI || enMode == HeatCoolMode.SwitchingPI;
		}

		/// <summary>
		/// Overloads for the level-2 enum, used by the visibility rules and the output-limit checks
		/// for the two-level configurations.
		/// </summary>
		private static bool IsSwitching( HeatCoolModeLevel2 enMode )
		{
			return enMode == HeatCoolModeLevel2.Switching;
		}

		private static bool IsContinuous( HeatCoolModeLevel2 enMode )
		{
			return enMode == HeatCoolModeLevel2.Continuous;
		}

		private static bool IsCh1Heat( HeatCool enHeatCool )
		{
			// Channel 1 heats for Heat, Heat2Level and HeatAndCool; channel 2 heats only for
			// Heat2Level.
			return enHeatCool == HeatCool.Heat || enHeatCool == HeatCool.Heat2Level || enHeatCool == HeatCool.HeatAndCool;
		}

		private static bool IsCh2Heat( HeatCool enHeatCool )
		{
			return enHeatCool == HeatCool.Heat2Level;
		}

		private static bool IsHeat( HeatCool enHeatCool )
		{
			// True for Heat, Heat2Level and HeatAndCool.
			return IsCh1Heat( enHeatCool ) || IsCh2Heat( enHeatCool );
		}

		private static bool IsCh1Cool( HeatCool enHeatCool )
		{
			// Channel 1 cools for Cool and Cool2Level, and channel 2 cools for HeatAndCool and
			// Cool2Level, so Cool2Level cools on both channels.
			return enHeatCool == HeatCool.Cool || enHeatCool == HeatCool.Cool2Level;
		}

		private static bool IsCh2Cool( HeatCool enHeatCool )
		{
			return enHeatCool == HeatCool.HeatAndCool || enHeatCool == HeatCool.Cool2Level;
		}

		private static bool IsCool( HeatCool enHeatCool )
		{
			// True for Cool, Cool2Level and HeatAndCool.
			return IsCh1Cool( enHeatCool ) || IsCh2Cool( enHeatCool );
		}

		/// <summary>
		/// Maps a heat preset to its fixed proportional and integral pair; Custom, and any unlisted
		/// value, return the custom fields. For example, Floor gives 50/240, and FanCoil and
		/// SplitUnit both give 40/90.
		/// </summary>
		private void GetHeatParameters( HeatParameters enHeatParameters, byte bCustomProportionalHeat, byte bCustomIntegralHeat, out byte bProportional, out byte bIntegral )
		{
			switch( enHeatParameters )
			{
			case HeatParameters.WarmWater:
				bProportional = 50;
				bIntegral = 150;
				break;
			case HeatParameters.Floor:
				bProportional = 50;
				bIntegral = 240;
				break;
			case HeatParameters.Electric:
				bProportional = 40;
				bIntegral = 100;
				break;
			case HeatParameters.FanCoil:
				bProportional = 40;
				bIntegral = 90;
				break;
			case HeatParameters.SplitUnit:
				bProportional = 40;
				bIntegral = 90;
				break;
			case HeatParameters.Custom:
			default:
				bProportional = bCustomProportionalHeat;
				bIntegral = bCustomIntegralHeat;
				break;
			}
		}

		/// <summary>
		/// Reverse of GetHeatParameters. It always copies the pair into the custom outputs, then
		/// returns the first preset whose pair matches, else Custom. Because FanCoil and SplitUnit
		/// share 40/90, a pair written for SplitUnit reads back as FanCoil.
		/// </summary>
		private HeatParameters SetHeatParameters( byte bProportional, byte bIntegral, out byte bCustomProportionalHeat, out byte bCustomIntegralHeat )
		{
			bCustomProportionalHeat = bProportional;
			bCustomIntegralHeat = bIntegral;
			if( bProportional == 50 && bIntegral == 150 )
				return HeatParameters.WarmWater;
			else if( bProportional == 50 && bIntegral == 240 )
				return HeatParameters.Floor;
			else if( bProportional == 40 && bIntegral == 100 )
				return HeatParameters.Electric;
			else if( bProportional == 40 && bIntegral == 90 )
				return HeatParameters.FanCoil;
			return HeatParameters.Custom;
		}

		/// <summary>
		/// Cool presets: Ceiling gives 50/240, FanCoil and SplitUnit give 40/90, and Custom or any
		/// unlisted value uses the custom fields.
		/// </summary>
		private void GetCoolParameters( CoolParameters enCoolParameters, byte bCustomProportionalCool, byte bCustomIntegralCool, out byte bProportional, out byte bIntegral )
		{
			switch( enCoolParameters )
			{
			case CoolParameters.Ceiling:
				bProportional = 50;
				bIntegral = 240;
				break;
			case CoolParameters.FanCoil:
				bProportional = 40;
				bIntegral = 90;
				break;
			case CoolParameters.SplitUnit:
				bProportional = 40;
				bIntegral = 90;
				break;
			case CoolParameters.Custom:
			default:
				bProportional = bCustomProportionalCool;
				bIntegral = bCustomIntegralCool;
				break;
			}
		}

		/// <summary>
		/// Reverse mapping for cooling: 50/240 becomes Ceiling, 40/90 becomes FanCoil, and any
		/// other pair becomes Custom. The custom outputs always receive the pair.
		/// </summary>
		private CoolParameters SetCoolParameters( byte bProportional, byte bIntegral, out byte bCustomProportionalCool, out byte bCustomIntegralCool )
		{
			bCustomProportionalCool = bProportional;
			bCustomIntegralCool = bIntegral;
			if( bProportional == 50 && bIntegral == 240 )
				return CoolParameters.Ceiling;
			else if( bProportional == 40 && bIntegral == 90 )
				return CoolParameters.FanCoil;
			return CoolParameters.Custom;
		}

		////////////////////////////////////////
		//	Method:		[serialization ctor]
		protected Thermostat( SerializationInfo clInfo, StreamingContext clContext ) : base( clInfo, clContext )
		{
		}
	}
}
