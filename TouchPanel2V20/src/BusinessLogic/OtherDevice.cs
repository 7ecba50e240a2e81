using System;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Another device of the project, offered as a source to convert a configuration from.
	/// </summary>
	public class OtherDevice
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="wIndividualAddress">individual address (null = none assigned)</param>
		/// <param name="strStdText">device name in the host</param>
		/// <param name="clEtsDevice">host object of the device</param>
		public OtherDevice(UInt16? wIndividualAddress, string strStdText, object clEtsDevice)
		{
			m_wIndividualAddress = wIndividualAddress;
			m_strStdText = strStdText;
			m_clEtsDevice = clEtsDevice;
		}

		/// <summary>
		/// Host object of the device.
		/// </summary>
		public object EtsDevice
		{
			get { return m_clEtsDevice; }
		}

		/// <summary>
		/// List text: individual address as area.line.device, then the device name.
		/// </summary>
		public override string ToString()
		{
			if (!m_wIndividualAddress.HasValue)
			{
				return m_strStdText;
			}
			UInt16 wAddress = m_wIndividualAddress.Value;
			return string.Format("{0}.{1}.{2} {3}", wAddress >> 12, (wAddress >> 8) & 0x0f,
				wAddress & 0xff, m_strStdText);
		}

		private UInt16? m_wIndividualAddress;
		private string m_strStdText;
		private object m_clEtsDevice;
	}
}
