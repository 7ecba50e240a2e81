/*
 * Models one timer switching point whose value, time of day and weekdays are edited as properties
 * and packed into a binary element image. Every value property, visibility rule, range check and
 * image read or write depends on the parent TimerChannel, whose Function picks the value kind and
 * whose ValueType and ValueSubType pick the encoding. InitValueRange is the shared source of
 * min/max limits for setters, Check and the displayed property names. CreateImage and
 * LoadFromImage must stay in step: caption, one value dword, switch time, then weekday.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for TimerSwitchTime.
	/// </summary>
	[ Serializable, LocalizedText( "ElementClass_TimerSwitchTime" ), UIImage( UIElementImageIndex.TimerSwitchTime ) ]
	public class TimerSwitchTime: FunctionElement
    {
        /// <summary>
        /// Only one of the value fields is used at a time, chosen by the parent channel's Function
        /// and ValueType; CreateImage writes just that one and leaves the others out of the image.
        /// </summary>
        private TimerValueSwitch	m_enValueSwitch;
        private uint				m_dwValueUnsigned;
		private int					m_sdwValueSigned;
		private float				m_flValueFloat;
		private byte				m_bValueNewScene;
		private StartUpMode			m_enValueThermostatMode;
		/// <summary>
		/// Time of day of the switching point; the SwitchTime setter reports anything outside 0 up
		/// to but not including one day.
		/// </summary>
		private TimeSpan			m_clSwitchTime;
		private WeekDay				m_stWeekDay;

		/// <summary>
		/// Scene defaults to 1 because the scene range is 1..64 and 0 would already be out of
		/// range.
		/// </summary>
		public TimerSwitchTime() : base()
		{ 
			m_enValueSwitch			= TimerValueSwitch.OffUp;
			m_bValueNewScene		= 1;
			m_dwValueUnsigned		= 0;
			m_sdwValueSigned		= 0;
			m_flValueFloat			= 0;
			m_enValueThermostatMode	= StartUpMode.Present;
			m_clSwitchTime			= new TimeSpan( 0, 0, 0 );
		}
		
		#region Properties

		[ DefaultValue( TimerValueSwitch.OffUp ) ]
		[ LocalizedText( "ElementTimerSwitchTime_ValueSwitch", "2|PropCategory_Function" ), 
		  DisplayOrder( 110 ) ]
		public TimerValueSwitch ValueSwitch
		{
			get { return m_enValueSwitch; }
			set
			{ 
				// PropertyChanged receives the old and new value and is raised only on a real
				// change, so assigning the current value is a no-op.
				if ( !value.Equals( m_enValueSwitch ) )
				{
					TimerValueSwitch enOldValueSwitch = m_enValueSwitch;
					m_enValueSwitch = value;
					PropertyChanged( "ValueSwitch", enOldValueSwitch, m_enValueSwitch );
				}
			}
		}
		[ LocalizedText( "ElementTimerSwitchTime_ValueUnsigned", "2|PropCategory_Function" ), 
		  Range( 0u, 0xFFFFFFFFu ),
		  DisplayOrder( 200 ) ]
		public uint ValueUnsigned
		{
			get { return m_dwValueUnsigned; }
			set
			{
				// The range starts as the full uint span and InitValueRange narrows it by the
				// parent's ValueType, e.g. DPT_5_00x with Percent gives 0..100, so 150 is
				// reported; for a ValueType with no case the full span remains.
				RangeAttribute clRange = new RangeAttribute( 0u, 0xFFFFFFFFu );
				InitValueRange( clRange );
				if ( value < (uint) clRange.MinValue  ||  value > (uint) clRange.MaxValue )
				{
					ReportPropertyOutOfRange( "ValueUnsigned", value );
				}
				// If ReportPropertyOutOfRange returns instead of throwing, the out-of-range value
				// is still stored.
				if ( !value.Equals( m_dwValueUnsigned ) )
				{
					uint dwOldValueUnsigned = m_dwValueUnsigned;
					m_dwValueUnsigned = value;
					PropertyChanged( "ValueUnsigned", dwOldValueUnsigned, m_dwValueUnsigned );
				}
			} 
		}
		[ LocalizedText( "ElementTimerSwitchTime_ValueSigned", "2|PropCategory_Function" ), 
		  DefaultValue( 0 ),
		  Range( unchecked(Int32.MinValue), Int32.MaxValue ),
		  DisplayOrder( 200 ) ]
		public int ValueSigned
		{
			get { return m_sdwValueSigned; }
			set
			{
				RangeAttribute clRange = new RangeAttribute( unchecked(Int32.MinValue), Int32.MaxValue );
				InitValueRange( clRange );
				if ( value < (int) clRange.MinValue  ||  value > (int) clRange.MaxValue )
				{
					ReportPropertyOutOfRange( "ValueSigned", value );
				}
				if ( !value.Equals( m_sdwValueSigned ) )
				{
					int sdwOldValueSigned = m_sdwValueSigned;
					m_sdwValueSigned = value;
					PropertyChanged( "ValueSigned", sdwOldValueSigned, m_sdwValueSigned );
				}
			} 
		}
		[ LocalizedText( "ElementTimerSwitchTime_ValueFloat", "2|PropCategory_Function" ), 
		  DefaultValue( 0f ), 
		  DisplayOrder( 200 ) ]
		public float ValueFloat
		{
			get { return m_flValueFloat; }
			set
			{
				// Same pattern as ValueUnsigned with a float range; for DPT_9_xxx InitValueRange
				// narrows it to the limits set there.
				RangeAttribute clRange = new RangeAttribute( unchecked(Single.MinValue), Single.MaxValue );
				InitValueRange( clRange );
				if ( value < (float) clRange.MinValue  ||  value > (float) clRange.MaxValue )
				{
					ReportPropertyOutOfRange( "ValueFloat", value );
				}
				if ( !value.Equals( m_flValueFloat ) )
				{
					float flOldValueFloat = m_flValueFloat;
					m_flValueFloat = value;
					PropertyChanged( "ValueFloat", flOldValueFloat, m_flValueFloat );
				}
			} 
		}
		[ LocalizedText( "ElementTimerSwitchTime_ValueScene", "2|PropCategory_Function" ), 
		  DefaultValue((byte) 1 ), 
		  Range( (byte) 1, (byte) 64 ),
		  DisplayOrder( 200 ) ]
		public byte ValueNewScene
		{
			get { return m_bValueNewScene; }
			set
			{ 
				// The 1..64 bounds are fixed here and match the Range attribute; they do not
				// depend on the parent channel.
				if ( value < 1  ||  value > 64 )
				{
					ReportPropertyOutOfRange( "ValueNewScene", value );
				}
				if ( !value.Equals( m_bValueNewScene ) )
				{
					byte bOldValueScene = m_bValueNewScene;
					m_bValueNewScene = value;
					PropertyChanged( "ValueNewScene", bOldValueScene, m_bValueNewScene );
				}
			}
		}
		[ LocalizedText( "ElementTimerSwitchTime_ValueThermostatMode", "2|PropCategory_Function" ), 
		  DefaultValue( StartUpMode.Present ),
		  DisplayOrder( 200 ) ]
		  public StartUpMode ValueThermostatMode
		{
			get { return m_enValueThermostatMode; }
			set
			{ 
				if ( !value.Equals( m_enValueThermostatMode ) )
				{
					StartUpMode enOldValueStartUp = m_enValueThermostatMode;
					m_enValueThermostatMode = value;
					PropertyChanged( "ValueThermostatMode", enOldValueStartUp, m_enValueThermostatMode );
				}
			}
		}

		[ DisplayOrder( 300 ) ]
		[ LocalizedText( "ElementTimerSwitchTime_SwitchTime", "2|PropCategory_Function" ) ]
		public TimeSpan SwitchTime
		{
			get { return m_clSwitchTime; }
			set
			{
				// Example: 23:59:59 passes, while exactly 24:00:00 (TotalDays 1) or any negative
				// span is reported.
				if ( value.TotalDays < 0  ||  value.TotalDays >= 1 )
				{
					ReportPropertyOutOfRange( "SwitchTime", value );
				}
				if ( !value.Equals( m_clSwitchTime ) )
				{
					TimeSpan clOldTimeSpan = m_clSwitchTime;
					m_clSwitchTime = value;
					PropertyChanged( "SwitchTime", clOldTimeSpan, m_clSwitchTime );
				}
			}
		}

		[ DisplayOrder( 400 ) ]
		[ LocalizedText( "ElementTimerSwitchTime_WeekDay", "2|PropCategory_Function" ) ]
		public WeekDay WeekDay
		{
			get { return m_stWeekDay; }
			set
			{ 
				// Object.Equals compares by value through WeekDay's Equals, so a new instance with
				// the same days does not raise PropertyChanged.
				if ( !Object.Equals( value, m_stWeekDay ) )
				{
					WeekDay stOldWeekDay = m_stWeekDay;
					m_stWeekDay = value;
					PropertyChanged( "WeekDay", stOldWeekDay, m_stWeekDay );
				}
			}
		}

		#endregion // Properties

		#region FunctionElement implementation
	
		/// <summary>
		/// Is called after the element has been added to the project.
		/// The element parent is valid while this function is called.
		/// </summary>
		public override void InitializeCaption()
		{
			// Each missing link (Root, Device, TextResourceManager) ends the method silently and
			// leaves Caption unchanged.
			Root clRoot = Root;
			if ( clRoot == null )
			{
				return;
			}
			if ( clRoot.Device == null )
			{
				return;
			}
			TextResourceManager clTextResMgr = clRoot.Device.TextResourceManager;
			if ( clTextResMgr == null)
			{
				return;
			}
			// The standard caption is made unique across the whole project
			// (UniquenessRule.Global), then looked up or added as a text resource so Caption holds
			// a resource reference.
			string sCaption = GetStdCaption( clTextResMgr, UniquenessRule.Global );;
			Caption = clTextResMgr.FindOrAddTextResource( sCaption );
		}
		
		#endregion // FunctionElement implementation

		#region Element overrides

		/// <summary>
		/// The base result is checked first, so these rules can only hide properties and never show
		/// one the base already hid.
		/// </summary>
		protected override bool IsPropertyVisible( System.ComponentModel.PropertyDescriptor prop ) 
		{						 
			// Basis prüfen	
			if ( !base.IsPropertyVisible( prop ) )
			{
				return false;
			}

			// "ValueSwitch"
			if ( prop.Name == "ValueSwitch" )
			{
				// Parent is cast to TimerChannel without a check, so the element must sit under a
				// timer channel when this runs.
				TimerChannel clTimer = (TimerChannel)Parent;
				return ( clTimer.Function == TimeChannelFunc.Switch );
			} 
			else if ( prop.Name == "ValueUnsigned" ||
					  prop.Name == "ValueSigned" ||
					  prop.Name == "ValueFloat" )
			{
				TimerChannel clTimer = (TimerChannel)Parent;
				// in Wert-Funktion sind nur einige DPTs zulässig
				if ( clTimer.Function != TimeChannelFunc.Value )
				{
					return false;
				}
				// die ValuePropertys sind nur relevant, wenn der DPT-Typ passt:
				// DPT_5_xxx entspricht "ValueUnsigned"
				// DPT_6_010 entspricht "ValueSigned"
				// DPT_7_001 entspricht "ValueUnSigned"
				// DPT_12_001 entspricht "ValueUnSigned"
				// DPT_8_001 entspricht "ValueSigned"
				// DPT_9_002 (DPT_14_002) entspricht "ValueFloat"
				// DPT_13_001 entspricht "ValueSigned"
				if ( prop.Name == "ValueUnsigned" )
				{
					// Each value property is shown only for the DPTs whose image encoding uses it,
					// matching the groups in CreateImage, LoadFromImage and Check.
					return ( clTimer.ValueType == DataPointTypeValueView.DPT_5_00x ||
						     clTimer.ValueType == DataPointTypeValueView.DPT_5_010 ||
							 clTimer.ValueType == DataPointTypeValueView.DPT_7_001 ||
							 clTimer.ValueType == DataPointTypeValueView.DPT_12_001 );
				}
				else if ( prop.Name == "ValueSigned" )
				{
					return ( clTimer.ValueType == DataPointTypeValueView.DPT_6_010 ||
							 clTimer.ValueType == DataPointTypeValueView.DPT_8_001 ||
							 clTimer.ValueType == DataPointTypeValueView.DPT_13_001 );
				}
				else if ( prop.Name == "ValueFloat" )
				{
					return ( clTimer.ValueType == DataPointTypeValueView.DPT_9_xxx ||
						     clTimer.ValueType == DataPointTypeValueView.DPT_14_xxx );
				}
			} 
            else if (prop.Name == "ValueNewScene")
			{
				TimerChannel clTimer = (TimerChannel)Parent;
				if ( clTimer.Function != TimeChannelFunc.Scene )
				{
					return false;
				}
                // Bei neuer Szenen-Philosophie kommt hier der "neue" Szenen-Wert:
                ScenePhilosophy enScenePhil = ScenePhilosophy.NewConcept;
                // The scene value is treated as NewConcept when Root or its GeneralSettings is
                // missing; CreateImage and LoadFromImage use the same fallback.
                Root rt = Root;
                if (rt != null && rt.GeneralSettings != null)
                {
                    enScenePhil = rt.GeneralSettings.ScenePhilosophy;
                }
                return (enScenePhil == ScenePhilosophy.NewConcept);
			}
			else if (prop.Name == "ValueThermostatMode")
			{
				TimerChannel clTimer = (TimerChannel)Parent;
				return ( clTimer.Function == TimeChannelFunc.ThermostatMode );
			}

			// SwitchTime, WeekDay and any other property not named above are always visible if the
			// base allows them.
			return true;
		}

		#endregion // Element overrides
 
		#region Serialization and Persistence

		// No extra serialized fields.

		public override void CreateImage( CreateImageContext ctxt )
        {
			// The element header is written with a size slot that PatchElementSize fills in at the
			// end, after all data has been written.
			InvalidateCommunicationObjectIndexes();

			// Element-Header
			ushort sdwSizeOffset = ctxt.WriteElementHeader( 0, ParamDesc.TimerSwitchTime );
			// Name
			ctxt.WriteElementData( Caption );

			// Exactly one value dword is written per Function, except for DPT_9_xxx where a zero
			// ushort is written before the DPT 9 encoded value; LoadFromImage reads it back with
			// one ReadElementDataDWord.
			TimerChannel clTimer = (TimerChannel)Parent;
			switch ( clTimer.Function )
			{
				case TimeChannelFunc.Switch:
					// Zu sendender "Switch-Wert" ist ein einfach ein Long
					ctxt.WriteElementData( (uint) ValueSwitch );
					break;

				case TimeChannelFunc.Value:									
					switch ( clTimer.ValueType )
					{
						case DataPointTypeValueView.DPT_5_00x:
							// einfach ein Long, bei % nach DPT-5.001 konvertieren
							uint dwValueConverted;
							if ( clTimer.ValueSubType == ViewFormat.Percent )
							{
								// Scales the edited value onto 0..255 with Math.Round, which
								// rounds halves to even: 50 % gives 127.5, rounded to 128; 180
								// degrees also gives 127.5, rounded to 128.
								dwValueConverted = (uint) Math.Round( ValueUnsigned * 255D / 100D );
							}
							else
							{
								dwValueConverted = (uint) Math.Round( ValueUnsigned * 255D / 360D );
							}
							// auf max. 255 begrenzen
							if ( dwValueConverted > 255 )
							{
								dwValueConverted = 255;
							}
							// The clamp above keeps a value over the range at 255, e.g. 101 %
							// gives 257.55, then 258, then 255, instead of letting the mask wrap
							// it to 2.
							ctxt.WriteElementData( dwValueConverted & 255 );
							break;

						// Raw byte and word types are only masked, so an out-of-range 300 for
						// DPT_5_010 would be written as 44.
						case DataPointTypeValueView.DPT_5_010:
							// einfach ein Long
							ctxt.WriteElementData( ValueUnsigned & 255 );
							break;

						case DataPointTypeValueView.DPT_7_001:
							// einfach ein Long
							ctxt.WriteElementData( ValueUnsigned & 65535 );
							break;

						case DataPointTypeValueView.DPT_12_001:
							// einfach ein Long
							ctxt.WriteElementData( ValueUnsigned );
							break;

						// Signed values are written in two's complement, masked to their width: -1
						// becomes 255 here and 65535 for DPT_8_001.
						case DataPointTypeValueView.DPT_6_010:
							// einfach ein Long
							ctxt.WriteElementData( (uint)( ValueSigned & 255 ) );
							break;

						case DataPointTypeValueView.DPT_8_001:
							// einfach ein Long
							ctxt.WriteElementData( (uint)( ValueSigned & 65535 ) );
							break;

						case DataPointTypeValueView.DPT_13_001:
							// einfach ein Long
							ctxt.WriteElementData( ValueSigned );
							break;

						case DataPointTypeValueView.DPT_9_xxx:
							// The zero ushort comes before the value written by
							// WriteElementDataAsDpt9; LoadFromImage decodes the value from the
							// dword it reads.
							ctxt.WriteElementData( (ushort)0 );
							ctxt.WriteElementDataAsDpt9( ValueFloat );
							break;

						case DataPointTypeValueView.DPT_14_xxx:
							// The float is written as is; LoadFromImage reinterprets the 32 bits
							// of the dword it reads back as a float.
							ctxt.WriteElementData( ValueFloat );
							break;
					}
					break;

                case TimeChannelFunc.Scene:
                    // Bei neuer Szenen-Philosophie wird 0...63 passend abgebildet auf der Linie.
                    ScenePhilosophy enScenePhil = ScenePhilosophy.NewConcept;
                    Root rt = Root;
                    if (rt != null && rt.GeneralSettings != null)
                    {
                        enScenePhil = rt.GeneralSettings.ScenePhilosophy;
                    }
                    if (enScenePhil == ScenePhilosophy.NewConcept)
                    {
                        // The image stores scenes as 0..63, so the edited scene 1 is written as 0
                        // and 64 as 63; under the other philosophy a fixed 0 is written.
                        ctxt.WriteElementData(ValueNewScene - 1u);
                    }
                    else
                    {
                        ctxt.WriteElementData((uint)0);
                    }
                    break;

				case TimeChannelFunc.ThermostatMode:
					// Any Function without a case writes no value dword at all, which
					// LoadFromImage does not mirror since it always reads one.
					ctxt.WriteElementData( (uint) ValueThermostatMode );
					break;
			}

			// Schaltzeit mit Wochentag der Timer-Funktion schreiben
			ctxt.WriteElementData( SwitchTime );
			// The switch time and weekday follow the value in this order, and LoadFromImage reads
			// them in the same order.
			ctxt.WriteElementData( WeekDay );

			// Die Elementgröße im Element-Header muss noch gepatcht werden.
			ctxt.PatchElementSize( sdwSizeOffset );
		}

        /// <summary>
        /// Must read fields in exactly the order CreateImage writes them; properties are set
        /// through their setters, so range reports and PropertyChanged fire during loading.
        /// </summary>
        public override void LoadFromImage(LoadImageContext ctxt)
        {
			// Name
			Caption = ctxt.ReadElementDataTextRef();

			// Wert
			uint dwValue = ctxt.ReadElementDataDWord();
			// The parent's Function and ValueType must already match the state used when the image
			// was written, or the dword is decoded with the wrong rule.
			TimerChannel clTimer = (TimerChannel)Parent;
			switch ( clTimer.Function )
			{
				case TimeChannelFunc.Switch:
					// Any nonzero dword maps to OnDown; only 0 gives OffUp.
					ValueSwitch = (dwValue == 0) ? TimerValueSwitch.OffUp : TimerValueSwitch.OnDown;
					break;

				case TimeChannelFunc.Value:
					switch ( clTimer.ValueType )
					{
						case DataPointTypeValueView.DPT_5_00x:
							// DPT_5.001
							uint dwValueMasked = dwValue & 255;
							if ( clTimer.ValueSubType == ViewFormat.Percent )
							{
								// Inverse of the CreateImage scaling, e.g. 128 gives 128*100/255 =
								// 50.2, rounded to 50; 255 gives 100 % or 360 degrees.
								ValueUnsigned = (uint) Math.Round( dwValueMasked * 100D / 255D );
							}
							else
							{
								ValueUnsigned = (uint) Math.Round( dwValueMasked * 360D / 255D );
							}
							break;

						case DataPointTypeValueView.DPT_5_010:
							ValueUnsigned = dwValue & 255;
							break;

						case DataPointTypeValueView.DPT_7_001:
							ValueUnsigned = dwValue & 65535;
							break;

						case DataPointTypeValueView.DPT_12_001:
							ValueUnsigned = dwValue;
							break;

						case DataPointTypeValueView.DPT_6_010:
							// Sign-extends through sbyte/short, e.g. 255 becomes -1 and 65535
							// becomes -1.
							ValueSigned = (int)(sbyte)( dwValue & 255 );
							break;

						case DataPointTypeValueView.DPT_8_001:
							ValueSigned = (int)(short)( dwValue & 65535 );
							break;

						case DataPointTypeValueView.DPT_13_001:
							ValueSigned = (int) dwValue;
							break;

						// Decodes a DPT 9 half-float: bits 0..10 are the mantissa, bit 15 the sign
						// (subtract 2048), bits 11..14 the exponent, and value = 0.01 * mantissa *
						// 2^exponent. Example: 0x0864 gives mantissa 100, exponent 1, so 2.0.
						case DataPointTypeValueView.DPT_9_xxx:
							// DPT_9
							int sdwValue = (ushort) dwValue & 2047;
							if ( (dwValue & 32768 ) != 0)
							{
								sdwValue -= 2048;
							}
							int sdwExponent = ((ushort)(dwValue & 30720)) >> 11;
							ValueFloat = (float) ( 0.01f * sdwValue * Math.Pow(2, sdwExponent ));
							break;

						case DataPointTypeValueView.DPT_14_xxx:
							// Copies the dword's 32 bits through a 4-byte unmanaged buffer into a
							// float, giving a bit-for-bit reinterpretation rather than a numeric
							// conversion.
							float[] fl = new float[1];
							IntPtr ip = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
							int[] ia = new int[1];
							ia[0] = (int) dwValue;
							System.Runtime.InteropServices.Marshal.Copy(ia, 0, ip, 1);
							System.Runtime.InteropServices.Marshal.Copy(ip, fl, 0, 1);
							System.Runtime.InteropServices.Marshal.FreeHGlobal(ip);
							ValueFloat = fl[0];
							break;

						default:
							break;
					}					
					break;

                case TimeChannelFunc.Scene:
                    // Bei neuer Szenen-Philosophie wird 0...63 passend abgebildet auf der Linie.
                    ScenePhilosophy enScenePhil = ScenePhilosophy.NewConcept;
                    Root rt = Root;
                    if (rt != null && rt.GeneralSettings != null)
                    {
                        enScenePhil = rt.GeneralSettings.ScenePhilosophy;
                    }
                    if (enScenePhil == ScenePhilosophy.NewConcept)
                    {
                        // Maps the stored 0..63 back to 1..64; under the other philosophy
                        // ValueNewScene keeps its current value.
                        ValueNewScene = (byte)(dwValue + 1);
                    }
					break;

				case TimeChannelFunc.ThermostatMode:
					// Sets the field directly, so no PropertyChanged is raised for the thermostat
					// mode; only the low byte of the dword is used.
					m_enValueThermostatMode = (StartUpMode) (byte)dwValue;
					break;
			}
			
			// Schaltzeit mit Wochentag der Timer-Funktion lesen
			SwitchTime = ctxt.ReadElementDataTimeSpan();
			// SwitchTime and WeekDay are always read last, after the value, whatever the Function.
			WeekDay = ctxt.ReadElementDataWeekDay();
		}


		#endregion

		// Special serialization methods:

		// Test whether the SwitchTime should be serialized
		// If you don't want the SwitchTime to be serialized
		// then change this method to return false.
		private bool ShouldSerializeSwitchTime()
		{
			// Together with ResetSwitchTime this follows the ComponentModel ShouldSerialize/Reset
			// naming convention, treating midnight as the default.
			return ( SwitchTime.TotalSeconds != 0 );
		}
		private void ResetSwitchTime()
		{
			SwitchTime = new TimeSpan( 0, 0, 0 );
		}

		// Test whether the WeekDay should be serialized
		// If you don't want the WeekDay to be serialized
		// then change this method to return false.
		private bool ShouldSerializeWeekDay()
		{
			// The weekday counts as default when no day is set, matching the empty WeekDay built
			// by ResetWeekDay.
			return WeekDay.AnyDaySet;
		}
		private void ResetWeekDay()
		{
			// SetNoDays makes the empty state explicit before the new WeekDay is assigned through
			// the setter, so PropertyChanged fires if days were set.
			WeekDay stWeekDay = new WeekDay();
			stWeekDay.SetNoDays();
			WeekDay = stWeekDay;
		}

		// Test whether the ValueUnsigned should be serialized
		// If you don't want the ValueUnsigned to be serialized
		// then change this method to return false.
		private bool ShouldSerializeValueUnsigned()
		{
			// ValueUnsigned has no DefaultValue attribute, so this pair defines 0 as its default
			// instead.
			return (ValueUnsigned != 0);
		}
		private void ResetValueUnsigned()
		{
			ValueUnsigned = 0;
		}
       
		#region Serialization constructor

        /// <summary>
        /// The body assigns no fields, so the values set in the parameterless constructor, such as
        /// scene 1, are not applied here.
        /// </summary>
        protected TimerSwitchTime( SerializationInfo clInfo, StreamingContext clContext ) : base( clInfo, clContext )
		{
		}
		
		#endregion

		#region Private helpers

		/// <summary>
		/// Fills in a caller-created range according to the parent's ValueType. Unsigned DPTs get
		/// uint bounds, signed DPTs int bounds and float DPTs float bounds, so callers must cast
		/// with the type that matches the group; an unlisted ValueType leaves the range unchanged.
		/// </summary>
		private void InitValueRange( RangeAttribute clRange )
		{
			TimerChannel clTimer = (TimerChannel)Parent;
			switch ( clTimer.ValueType )
			{
				case DataPointTypeValueView.DPT_5_00x:
					// entweder Prozent 0..100 oder Winkel 0..360
					clRange.MinValue			= 0U;
					if ( clTimer.ValueSubType == ViewFormat.Percent )
					{
						clRange.MaxValue		= 100U;
					}
					else
					{
						clRange.MaxValue		= 360U;
					}
					break;

				case DataPointTypeValueView.DPT_5_010:				
					clRange.MinValue			= 0U;
					clRange.MaxValue			= 255U;
					break;

				case DataPointTypeValueView.DPT_7_001:
					clRange.MinValue			= 0U;
					clRange.MaxValue			= 65535U;
					break;

				case DataPointTypeValueView.DPT_12_001:
					clRange.MinValue			= 0U;
					clRange.MaxValue			= 0xFFFFFFFF;
					break;

				case DataPointTypeValueView.DPT_6_010:
					clRange.MinValue			= -128;
					clRange.MaxValue			= 127;
					break;

				case DataPointTypeValueView.DPT_8_001:
					clRange.MinValue			= -32768;
					clRange.MaxValue			= 32767;
					break;

				case DataPointTypeValueView.DPT_13_001:
					clRange.MinValue			= int.MinValue;
					clRange.MaxValue			= int.MaxValue;
					break;

				// DPT 9 gets the fixed float limits set here, so the setter, Check and the display
				// name all use this span.
				case DataPointTypeValueView.DPT_9_xxx:
					clRange.MinValue			= (float)-671088.6;
					clRange.MaxValue			= (float)670760.94;
					break;

				case DataPointTypeValueView.DPT_14_xxx:
					clRange.MinValue			= float.MinValue;
					clRange.MaxValue			= float.MaxValue;
					break;
			}
		}
		
		#endregion Private helpers

		#region Check
        /// <summary>
        /// Range errors are checked only when the channel is in Value mode; other Functions get
        /// only the base checks.
        /// </summary>
        public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
        {
			base.Check( clResult, enOptions );
			
			TimerChannel clTimer = ( TimerChannel ) Parent;
			if ( clTimer.Function == TimeChannelFunc.Value )
			{
				// The value property to check is picked by the same DPT groups that
				// IsPropertyVisible uses.
				try
				{
					// An ArgumentOutOfRangeException from ReportPropertyOutOfRange is caught below
					// and turned into a check error naming the channel and this element in the
					// default language.
					if ( clTimer.ValueType == DataPointTypeValueView.DPT_5_010 ||
						 clTimer.ValueType == DataPointTypeValueView.DPT_7_001 ||
						 clTimer.ValueType == DataPointTypeValueView.DPT_12_001 ||
						 clTimer.ValueType == DataPointTypeValueView.DPT_5_00x )
					{
						RangeAttribute clRange = new RangeAttribute( 0u, 0xFFFFFFFFu );
						InitValueRange( clRange );
						if ( ValueUnsigned < (uint) clRange.MinValue ||
							 ValueUnsigned > (uint) clRange.MaxValue )
						{
							ReportPropertyOutOfRange( "ValueUnsigned", ValueUnsigned );
						}
					}
					else if ( clTimer.ValueType == DataPointTypeValueView.DPT_6_010 ||
							  clTimer.ValueType == DataPointTypeValueView.DPT_8_001 ||
							  clTimer.ValueType == DataPointTypeValueView.DPT_13_001 )
					{
						RangeAttribute clRange = new RangeAttribute( unchecked(Int32.MinValue), Int32.MaxValue );
						InitValueRange( clRange );
						if ( ValueSigned < (int) clRange.MinValue ||
							 ValueSigned > (int) clRange.MaxValue )
						{
							ReportPropertyOutOfRange( "ValueSigned", ValueSigned );
						}
					}
					else if ( clTimer.ValueType == DataPointTypeValueView.DPT_9_xxx ||
							  clTimer.ValueType == DataPointTypeValueView.DPT_14_xxx )
					{
						RangeAttribute clRange = new RangeAttribute( unchecked(Single.MinValue), Single.MaxValue );
						InitValueRange( clRange );
						if ( ValueFloat < (float) clRange.MinValue ||
							 ValueFloat > (float) clRange.MaxValue )
						{
							ReportPropertyOutOfRange( "ValueFloat", ValueFloat );
						}
					}
				}
				catch ( ArgumentOutOfRangeException e )
				{
					// Bereichsfehler als Check-Fehler melden
					clResult.ReportError( CheckSeverity.Error, this,
						String.Format( ResFactory.ResourceManager.GetString( "Check_TimerValueOutOfRange" ),
							clTimer.Root.Device.TextResourceManager.GetText( clTimer.Caption, C.LANG_DEFAULT ),
							clTimer.Root.Device.TextResourceManager.GetText( Caption, C.LANG_DEFAULT ),
							e.Message ) );
				}
			}
        }

		/// <summary>
		/// Adds the current DPT range to the displayed names of the value properties, e.g.
		/// "(0...100)" for DPT_5_00x in Percent or "(-128...127)" for DPT_6_010.
		/// </summary>
		protected override void InitElementPropertyDescriptor( ElementPropertyDescriptor clDescr )
		{
			// anzuzeigenden Bereichswert anpassen
			if ( clDescr.Name == "ValueUnsigned" )
			{
				// hat ein Attribut-Typ "RangeAttribut"?									
				RangeAttribute clRange = (RangeAttribute)clDescr.Attributes[ typeof(RangeAttribute) ];
				if ( clRange != null )
				{
					// Min/Max je nach DPT initialisieren
					InitValueRange( clRange );
					// nach ... String anzeigen, hinter dem Namen
					string sValueName = String.Format( "{0} ({1}...{2})", clDescr.DisplayName, clRange.MinValue, clRange.MaxValue );
					// ... und setzen.
					clDescr.OverrideDisplayName( sValueName );
				}
			}
			else if ( clDescr.Name == "ValueSigned" )
			{
				// hat ein Attribut-Typ "RangeAttribut"?									
				RangeAttribute clRange = (RangeAttribute)clDescr.Attributes[ typeof(RangeAttribute) ];
				if ( clRange != null )
				{
					// Min/Max je nach DPT initialisieren
					InitValueRange( clRange );
					// nach ... String anzeigen, hinter dem Namen
					string sValueName = String.Format( "{0} ({1}...{2})", clDescr.DisplayName, clRange.MinValue, clRange.MaxValue );
					// ... und setzen.
					clDescr.OverrideDisplayName( sValueName );
				}
			}
			else if ( clDescr.Name == "ValueFloat" )
			{
				// Bereich für den Fliesskomma-Wert anlegen
				RangeAttribute clRange = new RangeAttribute( unchecked(Single.MinValue), Single.MaxValue );
				// ValueFloat has no Range attribute, so a range is created here instead of read
				// from the descriptor, and the null test always passes.
				if ( clRange != null )
				{
					// Min/Max je nach DPT initialisieren
					InitValueRange( clRange );
					// nach ... String anzeigen, hinter dem Namen
					string sValueName = String.Format( "{0} ({1}...{2})", clDescr.DisplayName, clRange.MinValue, clRange.MaxValue );
					// ... und setzen.
					clDescr.OverrideDisplayName( sValueName );
				}
			}

			// The base is called after the display names are overridden.
			base.InitElementPropertyDescriptor( clDescr );
		}

		#endregion // Check
	}
}
