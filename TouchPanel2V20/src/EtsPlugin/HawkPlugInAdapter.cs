/*
 * Makes every device image request fail with a localized message. It empties both out parameters
 * and applies the UI culture from Util.GetUICulture to the current thread. It then reads the
 * message from ResFactory's resources, falling back to English, and throws it as
 * NotImplementedException.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;

using EIBA.Interop.EtecHawk;

using Ixlavik.TouchPanel2V20.ResourceFactory;


namespace Ixlavik.TouchPanel2V20.EtsPlugin
{
	/// <summary>
	/// Summary description for HawkPlugInAdapter.
	/// </summary>
	[Guid("6012F6F8-E680-4F93-9EC1-FC2948EEAD93"),
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)]    
	public class HawkPlugInAdapter : IDeviceCreateImageCorrected
	{
		public HawkPlugInAdapter()
		{
		}

		#region IDeviceCreateImage Members

		public void CreateImage( IDeviceData pDeviceData, IDeviceDescriptor pTarget, DEVICE_ACCESS_TYPE eDeviceAccess, IHawkUICallback pCallback, uint dwOptions, out IMAGE_SEGMENTS pImage, out System.Runtime.InteropServices.UCOMIStream ppProcedureStream)
		{
			// The caller is left with an empty image (zero segments, null pointer) and no
			// procedure stream when the exception below reaches it.
			ppProcedureStream = null;
			pImage.cSegments = 0;
			pImage.pSegments = IntPtr.Zero;

			CultureInfo clUICulture = Util.GetUICulture();
			if (clUICulture != null)
			{
				try
				{
					// The culture is set before the resource lookup so that the message comes from
					// the matching satellite resources; a failure here is ignored and the default
					// resources are used.
					Thread.CurrentThread.CurrentUICulture = clUICulture;
				}
				catch (Exception)
				{
					
				}			
			} //if

			string strMsg;
			try
			{
				strMsg = ResFactory.ResourceManager.GetString("Message_NoEtsDownload");
			}
			catch (Exception)
			{
				//Fall back to English if neither current nor default language are found
				strMsg = "This device cannot be programmed via bus.\nTo program this device, please enter the parameter dialog and write the configuration to to a memory medium.";
			}

			// Every call ends here; no image is ever produced.
			throw new NotImplementedException(strMsg);
		}

		#endregion
	}
}
