/*
 * Picks the culture for the plugin's user interface. It tries, in order, the saved UILanguage
 * setting, the host's default LCID, that LCID without its sublanguage bits, English and German.
 * Each candidate is checked with GetSatelliteAssembly. Each failure is traced as a warning, and
 * the chosen culture, or null, is returned and traced.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
	/// <summary>
	/// Summary description for Util.
	/// </summary>
	internal class Util
	{
		public Util()
		{
		}

		static public CultureInfo GetUICulture()
		{
			CultureInfo clUICulture = null;

			string strUILanguage = (string)GlobalUserSettings.Get("UILanguage", "");
			// A missing setting yields the "" default and skips directly to the host language.
			if (strUILanguage.Length > 0)
			{
				try
				{
					clUICulture = new CultureInfo(strUILanguage);
					// GetSatelliteAssembly throws when no resources exist for the culture, so the
					// catch discards the saved setting.
					Assembly.GetExecutingAssembly().GetSatelliteAssembly(clUICulture);
				}
				catch (Exception clE)
				{
					Trace.WriteLine( string.Format("W#Problem loading UILanguage {0}: {1}", strUILanguage, clE));
					clUICulture = null;
				}			
			} //if

			if (clUICulture == null)
			{
				uint lcid = GetEtsLanguage();

				try
				{
					clUICulture = new CultureInfo((int)lcid);
					Assembly.GetExecutingAssembly().GetSatelliteAssembly(clUICulture);
				}
				catch (Exception clE)
				{
					Trace.WriteLine( string.Format("W#Problem loading ETS language {0}: {1}", lcid, clE));

					//Fall back to the primary language without sublanguage
					if ((lcid&0xfc00) != 0)
					{
						lcid &= 0x000003ff;

						try
						{
							clUICulture = new CultureInfo((int)lcid);
							Assembly.GetExecutingAssembly().GetSatelliteAssembly(clUICulture);
						}
						catch (Exception clE2)
						{
							Trace.WriteLine( string.Format("W#Problem loading ETS language {0}: {1}", lcid, clE2));
							clUICulture = null;
						}
					}
				}
			} //if

			if (clUICulture == null)
			{
				//Fall back to English if neither current nor default language are found
				try
				{
					clUICulture = new CultureInfo("en");
					Assembly.GetExecutingAssembly().GetSatelliteAssembly(clUICulture);
				}
				catch (Exception clE)
				{
					Trace.WriteLine( string.Format("W#Problem loading english language: {0}", clE));
				}
			} //if

			if (clUICulture == null)
			{
				//Fall back to German if English is not found either
				try
				{
					clUICulture = new CultureInfo("de");
					Assembly.GetExecutingAssembly().GetSatelliteAssembly(clUICulture);
				}
				catch (Exception clE)
				{
					Trace.WriteLine( string.Format("W#Problem loading german language: {0}", clE));
				}
			} //if

			if (clUICulture == null)
			{
				//Should not happen unless the plugin is broken
				Trace.WriteLine( "W#Could not load any UICulture");
			}
			else
			{
				Trace.WriteLine( string.Format("I#Using UI Culture {0}", clUICulture.Name));
			}

			return clUICulture;
		} //GetUICulture();


		public static uint GetEtsLanguage()
		{
			// This value is returned if the localisation object cannot be created or
			// GetDefaultLCID throws a COMException.
			uint lcid = 0x0409;
			try
			{
				EIBA.Interop.EtecFwk.ILocalise clLocalise = new EIBA.Interop.EtecFwk.LocaliseClass();
				try
				{
					clLocalise.GetDefaultLCID(out lcid);
				}
				finally
				{
					// Released in finally so the COM object is freed even when GetDefaultLCID
					// throws.
					Marshal.ReleaseComObject (clLocalise);
				}
			}
			catch (COMException)
			{

			}
			return lcid;
		}
	}
} //namespace
