/*
 * Stores a set of weekdays as one bit per day in a single byte, Monday 0x01 up to Sunday 0x40.
 * Per-day bool properties switch single bits, preset methods assign whole patterns, and the
 * matching properties test for those exact patterns. ToString turns the set into abbreviated day
 * names from the current culture and shortens four exact patterns to a range. The type converter
 * uses that text when the value is shown as a string. ToByte and SetFromByte pass the raw byte in
 * and out, and Equals and GetHashCode compare that same byte.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	// define a type converter as basis for the string conversion
	class WeekDayTypeConverter : TypeConverter 
	{
		/// <summary>
		/// Only conversion to string is handled here; every other destination type is passed to the
		/// base class. A value that is not a boxed WeekDay makes the cast throw.
		/// </summary>
		public override object ConvertTo(
			ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
			object value, Type destinationType)
		{ 
			if(destinationType == typeof(string))
			{
				WeekDay day = (WeekDay)value;
				return day.ToString();
			}

			// Always call the base class method.
			return base.ConvertTo(context, culture, value, destinationType); 
		}
	} // class WeekDayTypeConverter


	/// <summary>
	/// These attributes link the struct to the string converter above and to a UI editor, and mark
	/// it serializable.
	/// </summary>
	[TypeConverter(typeof(WeekDayTypeConverter))]
	[Editor(typeof(Ixlavik.TouchPanel2V20.UIControls.WeekDayEditor), typeof(UITypeEditor))]
	[Serializable]
	public struct WeekDay
	{
		/// <summary>
		/// Each named day owns one bit, so the named days cover 0x01 to 0x7F and bit 0x80 has no
		/// name.
		/// </summary>
		[FlagsAttribute()]
		private enum DayFlag : byte
		{
			Monday = 0x01,
			Tuesday = 0x02,
			Wednesday = 0x04,
			Thursday = 0x08,
			Friday = 0x10,
			Saturday = 0x20,
			Sunday = 0x40
		};

		/// <summary>
		/// A default-constructed WeekDay has this field at zero, so it starts with no days set.
		/// </summary>
		DayFlag m_enDayFlags;

		/// <summary>
		/// The getter tests one bit. The setter uses |= or &amp;= ~ so that only this day's bit
		/// changes and the other days stay as they are.
		/// </summary>
		public bool Monday
		{
			get { return ((m_enDayFlags & DayFlag.Monday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Monday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Monday;
				}
			}
		}

		public bool Tuesday
		{
			get { return ((m_enDayFlags & DayFlag.Tuesday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Tuesday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Tuesday;
				}
			}
		}
		
		public bool Wednesday
		{
			get { return ((m_enDayFlags & DayFlag.Wednesday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Wednesday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Wednesday;
				}
			}
		}
	
		public bool Thursday
		{
			get { return ((m_enDayFlags & DayFlag.Thursday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Thursday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Thursday;
				}
			}
		}
	
		public bool Friday
		{
			get { return ((m_enDayFlags & DayFlag.Friday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Friday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Friday;
				}
			}
		}
	
		public bool Saturday
		{
			get { return ((m_enDayFlags & DayFlag.Saturday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Saturday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Saturday;
				}
			}
		}
	
		public bool Sunday
		{
			get { return ((m_enDayFlags & DayFlag.Sunday) != (DayFlag)0x00); }
			set
			{
				if (value == true)
				{
					m_enDayFlags |= DayFlag.Sunday;
				}
				else
				{
					m_enDayFlags &= ~DayFlag.Sunday;
				}
			}
		}

		public void Clear()
		{
			m_enDayFlags = (DayFlag)0x00;
		}

		public byte ToByte()
		{
			return (byte)m_enDayFlags;
		}

		/// <summary>
		/// The byte is stored without a check. For example, 0xFF keeps bit 0x80, so AnyDaySet is
		/// true while AllDaysSet is false.
		/// </summary>
		public void SetFromByte(byte value)
		{
			m_enDayFlags = (DayFlag)value;
		}

		public void SetAllDays()
		{
			m_enDayFlags = DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday | DayFlag.Saturday | DayFlag.Sunday;
		}

		public void SetNoDays()
		{
			m_enDayFlags = (DayFlag)0x00;
		}

		/// <summary>
		/// This is an exact match against 0x7F, not a test of whether each day bit is set.
		/// </summary>
		public bool AllDaysSet
		{
			get { return (m_enDayFlags == (DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday | DayFlag.Saturday | DayFlag.Sunday)); }
		}
		
		public bool AnyDaySet
		{
			get { return (m_enDayFlags != (DayFlag)0x00); }
		}

		public void SetMondayToFriday()
		{
			m_enDayFlags = DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday;
		}

		public bool MondayToFridaySet
		{
			// This is an exact match against 0x1F; adding Saturday gives 0x3F, which makes this
			// false.
			get { return (m_enDayFlags == (DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday)); }
		}

		public void SetMondayToSaturday()
		{
			m_enDayFlags = DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday | DayFlag.Saturday;
		}

		public bool MondayToSaturdaySet
		{
			get { return (m_enDayFlags == (DayFlag.Monday | DayFlag.Tuesday | DayFlag.Wednesday | DayFlag.Thursday | DayFlag.Friday | DayFlag.Saturday)); }
		}

		public void SetSaturdayAndSunday()
		{
			m_enDayFlags = DayFlag.Saturday | DayFlag.Sunday;
		}

		public bool SaturdayAndSundaySet
		{
			// This is an exact match against 0x60, only Saturday and Sunday.
			get { return (m_enDayFlags == (DayFlag.Saturday | DayFlag.Sunday)); }
		}


		public override string ToString()
		{
			// get the day names (the array starts with sunday at index 0)
			string[] dayNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;

			// Only one of the four patterns can match at a time, so the order of these checks does
			// not change the result. For example, 0x1F in an English culture gives "Mon-Fri".
			if (AllDaysSet)
			{
				return String.Format("{0}-{1}", dayNames[(int)System.DayOfWeek.Monday], dayNames[(int)System.DayOfWeek.Sunday]);
			}
			if (MondayToFridaySet)
			{
				return String.Format("{0}-{1}", dayNames[(int)System.DayOfWeek.Monday], dayNames[(int)System.DayOfWeek.Friday]);
			}
			if (MondayToSaturdaySet)
			{
				return String.Format("{0}-{1}", dayNames[(int)System.DayOfWeek.Monday], dayNames[(int)System.DayOfWeek.Saturday]);
			}
			if (SaturdayAndSundaySet)
			{
				return String.Format("{0}-{1}", dayNames[(int)System.DayOfWeek.Saturday], dayNames[(int)System.DayOfWeek.Sunday]);
			}

			// Any other set lists each day in Monday-to-Sunday order, with a space after each
			// name. Trim removes the last space, so 0x05 gives "Mon Wed" and an empty set gives
			// "".
			StringBuilder strBuilder = new StringBuilder();

			if (Monday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Monday] + " ");
			}
			if (Tuesday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Tuesday] + " ");
			}
			if (Wednesday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Wednesday] + " ");
			}
			if (Thursday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Thursday] + " ");
			}
			if (Friday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Friday] + " ");
			}
			if (Saturday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Saturday] + " ");
			}
			if (Sunday)
			{
				strBuilder.Append(dayNames[(int)System.DayOfWeek.Sunday] + " ");
			}

			return strBuilder.ToString().Trim();
		}

		/// <summary>
		/// Two values are equal only when their raw bytes are equal, including any bit 0x80 set
		/// through SetFromByte.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is WeekDay))
				return false;

			WeekDay week2 = (WeekDay)obj;

			if( m_enDayFlags == week2.m_enDayFlags)
				return true;
			
			return false;
		}

		public override int GetHashCode()
		{
			// The hash is the raw byte, a number from 0 to 255, so equal values always have equal
			// hashes.
			return (int)m_enDayFlags;
		}
	} // struct WeekDay
} // namespace Ixlavik.TouchPanel2V20.BusinessLogic
