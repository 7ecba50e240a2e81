using System;
using System.Drawing;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Slideshow and stand-by pictures (SlideshowImgRef), written to the image folder's dia/ as
	/// X{ref}.jpg (format in ImageResourceManager.cs).
	/// </summary>
	[Serializable]
	public class SlideshowImgResourceManager : ImageResourceManager
	{
		public SlideshowImgResourceManager(Device clDevice) : base(clDevice)
		{
		}

		protected override ResourceRef CreateRef(ushort wRef)
		{
			return new SlideshowImgRef(wRef);
		}

		public override string FileExtension
		{
			get { return "jpg"; }
		}

		/// <summary>
		/// The whole screen in landscape (the editor turns it for portrait).
		/// </summary>
		public override Size Size
		{
			get { return new Size(800, 480); }
		}
	}
}
