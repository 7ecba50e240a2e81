using System;
using System.Drawing;
using System.IO;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// One image of an ImageResourceManager: the bytes of the image file (jpg, ico) as they are
	/// written to the device.
	/// </summary>
	[Serializable]
	public class ImageResource
	{
		public ImageResource(byte[] abData) : this(abData, null)
		{
		}

		/// <param name="abData">the image file</param>
		/// <param name="strFileName">the name of the file it was read from; null when it has the
		/// standard name X{ref}.{ext}</param>
		public ImageResource(byte[] abData, string strFileName)
		{
			m_abData = abData;
			m_strFileName = strFileName;
		}

		public byte[] Data
		{
			get { return m_abData; }
		}

		public string FileName
		{
			get { return m_strFileName; }
		}

		/// <summary>
		/// Decodes the image into a new Bitmap that does not depend on the data.
		/// </summary>
		public Bitmap GetAsBitmap()
		{
			using (MemoryStream clStream = new MemoryStream(m_abData))
			{
				using (Image clImage = Image.FromStream(clStream))
				{
					return new Bitmap(clImage);
				}
			}
		}

		private byte[] m_abData;
		private string m_strFileName;
	}
}
