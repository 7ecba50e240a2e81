using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Converter of GeneralSettings.ColorScheme. The color schemes are the files
	/// "{Landscape|Portrait}Color{n}-system.cab" beside the plug-in (see Device.CreateImage);
	/// scheme n is shown by the name "Color{n}" taken from its file name.
	/// </summary>
	public class ColorSchemeTypeConverter : TypeConverter
	{
		private const string m_cstrCabSuffix = "-system.cab";
		private static string[] m_astrColorNames = null;

		/// <summary>
		/// Names of the color schemes; index = scheme number, null = no such scheme.
		/// </summary>
		public static string[] GetColorNames()
		{
			if (m_astrColorNames == null)
			{
				ArrayList astrNames = new ArrayList();
				string strDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
				foreach (string strFile in Directory.GetFiles(strDir, "*Color*" + m_cstrCabSuffix))
				{
					// "LandscapeColor3-system.cab" gives the name "Color3" for scheme 3.
					string strName = Path.GetFileName(strFile);
					strName = strName.Substring(0, strName.Length - m_cstrCabSuffix.Length);
					strName = strName.Substring(strName.IndexOf("Color"));
					short swScheme;
					if (short.TryParse(strName.Substring(5), out swScheme) && swScheme >= 0)
					{
						while (astrNames.Count <= swScheme)
						{
							astrNames.Add(null);
						}
						astrNames[swScheme] = strName;
					}
				}
				m_astrColorNames = (string[])astrNames.ToArray(typeof(string));
			}
			return m_astrColorNames;
		}

		/// <summary>
		/// Forgets the names, so that the next GetColorNames looks at the files again.
		/// </summary>
		public static void ResetColorNames()
		{
			m_astrColorNames = null;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// A scheme name or number gives the scheme number.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				int sdwScheme = Array.IndexOf(GetColorNames(), value);
				return (sdwScheme >= 0) ? (short)sdwScheme : short.Parse((string)value, culture);
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// A scheme number is shown by its name, or by the number if it has none.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is short && destinationType == typeof(string))
			{
				short swScheme = (short)value;
				string[] astrNames = GetColorNames();
				if (swScheme >= 0 && swScheme < astrNames.Length && astrNames[swScheme] != null)
				{
					return astrNames[swScheme];
				}
				return swScheme.ToString(culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
