using System;
using System.ComponentModel;
using System.Globalization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
/// <summary>
/// TypeConverter für RefPageRef, der aus der PageRef den Namen im TextResourceManager ermitteln kann
/// </summary>
public class PageRefTypeConverter : TypeConverter
{
	/// <summary>
	/// Konvertiert von einer RefPageRef in einen String
	/// </summary>
	/// <param name="context">Kontextinformationen</param>
	/// <param name="culture">Culture</param>
	/// <param name="value">zu konvertierender Wert</param>
	/// <param name="destinationType">der erwünschte Ziel-Typ</param>
	/// <returns>das ResourceRef-Ergebnis</returns>
	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if ((value is PageRef) && destinationType == typeof(string))
		{
			// The caption can only be looked up through the element being edited; without it, the
			// base converter is used.
			Element clElement = context != null ? context.Instance as Element : null;
			if (clElement != null)
			{
				// Sonderfall ist eine leere RefPageRef
				if (((PageRef) value).IsEmpty)
				{
					// An empty reference is shown as an empty string rather than a number.
					return "";
				}
				Root clRoot = clElement.Root;
				if (clRoot != null)
				{
					Device clDevice = clRoot.Device;
					if (clDevice != null)
					{
						Page clPage = clRoot.GetPage((PageRef) value);
						if (clPage != null)
						{
							string resource = clDevice.TextResourceManager.GetText(clPage.Caption);
							// A page with no text for its caption falls back to the base
							// conversion.
							if (resource != null)
							{
								return resource;
							}
						}
					}
				}
			}
		}

		// defaultmässig wird wieder die ursprüngliche Methode aufgerufen
		return base.ConvertTo (context, culture, value, destinationType);
	}
}
}
