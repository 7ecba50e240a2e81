using System;
using System.Drawing;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Page background images (PageImgRef), written to the image folder's page/ as X{ref}.jpg
	/// (format in ImageResourceManager.cs).
	/// </summary>
	[Serializable]
	public class PageImgResourceManager : ImageResourceManager
	{
		public PageImgResourceManager(Device clDevice) : base(clDevice)
		{
		}

		protected override ResourceRef CreateRef(ushort wRef)
		{
			return new PageImgRef(wRef);
		}

		public override string FileExtension
		{
			get { return "jpg"; }
		}

		/// <summary>
		/// The largest page image: 3 cells wide, 4 cells high in landscape.
		/// </summary>
		public override Size Size
		{
			get { return new Size(755, 328); }
		}
	}
}
