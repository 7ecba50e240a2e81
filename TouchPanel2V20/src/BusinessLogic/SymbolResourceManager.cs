using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// The standard symbols (SymbolRef). They are not saved with the device: LoadStandardResources
	/// reads them from the folder symb/ beside the plug-in, in the image folder format of
	/// ImageResourceManager.cs (X{ref}.ico).
	/// </summary>
	[Serializable]
	public class SymbolResourceManager : ImageResourceManager
	{
		public SymbolResourceManager(Device clDevice) : base(clDevice)
		{
		}

		protected override ResourceRef CreateRef(ushort wRef)
		{
			return new SymbolRef(wRef);
		}

		public override string FileExtension
		{
			get { return "ico"; }
		}

		/// <summary>
		/// Symbols are never edited, so there is no size to edit them to.
		/// </summary>
		public override Size Size
		{
			get { return Size.Empty; }
		}

		public override void LoadStandardResources()
		{
			string strDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "symb");
			if (Directory.Exists(strDir))
			{
				LoadImageFiles(strDir, false);
			}
		}
	}
}
