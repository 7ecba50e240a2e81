using System;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.BusinessLogic.EtsUtil;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Repräsentiert ein Nummern-Darstellungs-Format in Ergänzung zu den Formatbestimmern
	/// <see cref="NumberObject.NumberType"/> und <see cref="NumberObject.NumberSign"/>.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(NumberFormatTypeConverter))]
	[Editor(typeof(NumberFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public struct NumberFormat
	{
		private bool m_boViewLeadingZeros;
		private byte m_bDecimalPlaces;
		private byte m_bFieldWidth;

		#region construction

		/// <summary>
		/// Konstruktion, der alle Eigenschaften der Structure initialisiert.
		/// </summary>
		/// <param name="boViewLeadingZeros">ob führende Nullen angezeigt werden</param>
		/// <param name="bDecimalPlaces">Anzahl der Dezimalstellen</param>
		/// <param name="bFieldWidth">Formatbreite</param>
		public NumberFormat(
			bool boViewLeadingZeros,
			byte bDecimalPlaces,
			byte bFieldWidth
		)
		{
			this.m_boViewLeadingZeros = boViewLeadingZeros;
			this.m_bDecimalPlaces     = bDecimalPlaces;
			this.m_bFieldWidth        = bFieldWidth;
		}

		#endregion

		#region properties

		/// <summary>
		/// Gibt an ob für die integer Werte die ggf. linksbündigen Nullen angezeigt werden sollen.
		/// </summary>
		public bool ViewLeadingZeros
		{
			get { return m_boViewLeadingZeros; }
			set { m_boViewLeadingZeros = value; }
		}

		/// <summary>
		/// Anzahl der anzuzeigenden Dezimalstellen.
		/// </summary>
		public byte DecimalPlaces
		{
			get { return this.m_bDecimalPlaces; }
			set { this.m_bDecimalPlaces = value; }
		}

		/// <summary>
		/// Formatbreite.
		/// </summary>
		public byte FieldWidth
		{
			get { return this.m_bFieldWidth; }
			set { this.m_bFieldWidth = value; }
		}

		#endregion

		#region operators

		/// <summary>
		/// Vergleicht ein beliebiges Objekt auf Gleichheit.
		/// </summary>
		/// <param name="obj">das zu prüfende Objekt</param>
		/// <returns>true, falls obj dasselbe NumberFormat wie diese Instanz ist, sonst false</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is NumberFormat))
			{
				return false;
			}
			NumberFormat b = (NumberFormat) obj;
			return m_boViewLeadingZeros == b.m_boViewLeadingZeros &&
				m_bDecimalPlaces == b.m_bDecimalPlaces &&
				m_bFieldWidth == b.m_bFieldWidth;
		}

		/// <summary>
		/// Liefert den Nummern-Darstellungs-Format-Hash-Code für das Object.
		/// </summary>
		/// <returns>der Nummern-Darstellungs-Format-Hash-Code</returns>
		public override int GetHashCode()
		{
			// Example: leading zeros on, 2 decimal places and width 5 give 0x010205; the three
			// fields never overlap.
			return (m_boViewLeadingZeros ? 0x010000 : 0x000000) |
				(m_bDecimalPlaces << 8) |
				m_bFieldWidth;
		}

		/// <summary>
		/// Gibt für das Feld eine Zeichenkette zurück, die die aktuelle Instanz repräsentiert.
		/// </summary>
		/// <returns>String-Objekt</returns>
		public override string ToString()
		{
			StringBuilder s=new StringBuilder();
			// Example: leading zeros, width 3 and 2 decimals give "000.00"; without leading zeros
			// the integer part is filled with "#" to the width and ends in a single "0".
			if (((bool)m_boViewLeadingZeros))
			{
				s.Append('0', (int)this.m_bFieldWidth);
			}
			else
			{
				s.Append('#', Math.Max(0, (int)this.m_bFieldWidth - 1));
				s.Append('0');
			}

			if (this.m_bDecimalPlaces>0)
			{
				s.Append('.');
				s.Append('0', (int)this.m_bDecimalPlaces);
			}
			return s.ToString();
		}

		/// <summary>
		/// Vergleicht auf Gleichheit mit einem anderen Nummern-Darstellungs-Format.
		/// </summary>
		/// <param name="a">erstes Nummern-Darstellungs-Format</param>
		/// <param name="b">das zweite Nummern-Darstellungs-Format</param>
		/// <returns>true, falls a und b gleich sind, sonst false</returns>
		public static bool operator ==(NumberFormat a, NumberFormat b)
		{
			// For a struct, ReferenceEquals compares two separate boxes and is never true, and the
			// boxed null check is never true either; the field comparison decides.
			if (Object.ReferenceEquals(a, b))
			{
				return true;
			}
			if ((object) a == null || (object) b == null)
			{
				return false;
			}

			return a.m_boViewLeadingZeros == b.m_boViewLeadingZeros &&
				a.m_bDecimalPlaces == b.m_bDecimalPlaces &&
				a.m_bFieldWidth == b.m_bFieldWidth;
		}

		/// <summary>
		/// Ungleichheitsprüfung.
		/// </summary>
		/// <param name="a">erstes Nummern-Darstellungs-Format</param>
		/// <param name="b">das zweite Nummern-Darstellungs-Format</param>
		/// <returns>true, falls a und b nicht gleich sind, sonst false</returns>
		public static bool operator !=(NumberFormat a, NumberFormat b)
		{
			return !(a == b);
		}

		#endregion

		#region static methods

		/// <summary>
		/// Wandelt einen Darstellungsstring in ein Nummern-Darstellungs-Format um.
		/// </summary>
		/// <param name="strText">der zu konvertierende Text</param>
		/// <returns>das daraus entstandene Nummern-Darstellungs-Format</returns>
		public static NumberFormat Parse(string strText)
		{
			// A null text throws here.
			strText = strText.Trim();

			// Felder vorbelegen ...
			// !!!! erster Wert steht für ganze Zahl !!!!!!!!!
			byte bFieldWidth = 1;

			bool  boViewLeadingZeros = false;
			byte  bDecimalPlaces     = 0;

			//führende Nullen?
			if (strText.StartsWith("0"))
			{
				boViewLeadingZeros=true;
			}

			int sdwIndexDecimal=strText.IndexOf('.');

			// Example: "000.00" gives width 3 and 2 decimals; "5" gives width 1 and no decimals.
			if (sdwIndexDecimal<0) //kein Dezimal Wert, alles ist Integer Wert
			{
				// The length is cast to byte, so text longer than 255 characters wraps around.
				bFieldWidth=(byte)strText.Length;
			}
			else
			{
				bFieldWidth=(byte)sdwIndexDecimal;
				bDecimalPlaces=(byte)(strText.Length-sdwIndexDecimal-1);
			}
			return new NumberFormat(boViewLeadingZeros, bDecimalPlaces, bFieldWidth);
		}

		#endregion
	}

	/// <summary>
	/// TypeConverter für <see cref="NumberFormat"/>-Objekte.
	/// </summary>
	internal class NumberFormatTypeConverter : TypeConverter
	{
		/// <summary>
		/// Prüft, ob ein String in ein <see cref="NumberFormat"/> konvertiert werden kann.
		/// </summary>
		/// <param name="context">Kontext-Informationen</param>
		/// <param name="sourceType">der Ausgangs-Typ</param>
		/// <returns>true, falls eine Konvertierung möglich ist, sonst false</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Konvertiert einen Text in ein <see cref="NumberFormat"/>.
		/// </summary>
		/// <param name="context">Kontextinformationen</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">zu konvertierender Wert</param>
		/// <returns>das <see cref="NumberFormat"/>-Ergebnis</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return NumberFormat.Parse((string) value);
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Konvertiert von einem <see cref="NumberFormat"/> in einen String.
		/// </summary>
		/// <param name="context">Kontextinformationen</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">zu konvertierender Wert</param>
		/// <param name="destinationType">der erwünschte Ziel-Typ</param>
		/// <returns>das <see cref="NumberFormat"/>-Ergebnis</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// Uses NumberFormat.ToString, which Parse can read back.
				return value.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
