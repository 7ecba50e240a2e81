// Image folder format (page/, dia/, symb/; read by the panel runtime):
//   one file per image, named "X" + the ResourceRef as 4 upper-case hex digits + "." + FileExtension,
//   e.g. page/X001A.jpg for PageImgRef 26. The file holds the image bytes unchanged (ImageResource.Data):
//   JPEG for page and slideshow images ("jpg"), icon files for symbols ("ico").
//   LoadImageFiles reads the same names back; with boAllFiles (slideshow) it also takes files of the
//   extension with any other name and gives them new references.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Table of images addressed by ResourceRef (the ushort is the index into the table).
	/// </summary>
	[Serializable]
	public abstract class ImageResourceManager : IResourceManager
	{
		protected ImageResourceManager(Device clDevice)
		{
			m_clDevice = clDevice;
			m_aclImages = new ArrayList();
		}

		/// <summary>
		/// Makes the reference type of this manager.
		/// </summary>
		protected abstract ResourceRef CreateRef(ushort wRef);

		/// <summary>
		/// Extension of the image files, without the dot.
		/// </summary>
		public abstract string FileExtension
		{
			get;
		}

		/// <summary>
		/// Largest image size the device shows.
		/// </summary>
		public abstract Size Size
		{
			get;
		}

		/// <summary>
		/// Standard images shipped with the plug-in. Page and slideshow images have none.
		/// </summary>
		public virtual void LoadStandardResources()
		{
		}

		public void UpdateAfterDeserialize(Device clDevice)
		{
			m_clDevice = clDevice;
		}

		#region Resources

		public ResourceRef[] GetResources()
		{
			ArrayList aclRefs = new ArrayList();
			for (int sdwIndex = 0; sdwIndex < m_aclImages.Count; sdwIndex++)
			{
				if (m_aclImages[sdwIndex] != null)
				{
					aclRefs.Add(CreateRef((ushort)sdwIndex));
				}
			}
			return (ResourceRef[])aclRefs.ToArray(typeof(ResourceRef));
		}

		public object GetResource(ResourceRef clRef)
		{
			return GetImage(clRef);
		}

		/// <summary>
		/// Sets or (with null) deletes an image and records the old one for undo.
		/// </summary>
		public void SetResource(ResourceRef clRef, object clValue)
		{
			int sdwIndex = clRef.ToUInt16();
			if (m_clDevice != null)
			{
				if (m_clDevice.UndoManager.Enabled)
				{
					m_clDevice.UndoManager.Add(new ChangeResourceUndoUnit(this, clRef, GetResource(clRef)));
				}
				m_clDevice.Modified = true;
				m_clDevice.BumpImageVersion();
			}
			while (m_aclImages.Count <= sdwIndex)
			{
				m_aclImages.Add(null);
			}
			m_aclImages[sdwIndex] = clValue;
		}

		public ImageResource GetImage(ResourceRef clRef)
		{
			if (clRef == null || clRef.IsEmpty || clRef.ToUInt16() >= m_aclImages.Count)
			{
				return null;
			}
			return (ImageResource)m_aclImages[clRef.ToUInt16()];
		}

		public Bitmap GetImageAsBitmap(ResourceRef clRef)
		{
			ImageResource clImage = GetImage(clRef);
			return clImage == null ? null : clImage.GetAsBitmap();
		}

		public void SetImage(ResourceRef clRef, ImageResource clImage)
		{
			SetResource(clRef, clImage);
		}

		/// <summary>
		/// Puts the image into the first free place of the table.
		/// </summary>
		public ResourceRef AddResource(ImageResource clImage)
		{
			int sdwIndex = m_aclImages.IndexOf(null);
			ResourceRef clRef = CreateRef((ushort)(sdwIndex < 0 ? m_aclImages.Count : sdwIndex));
			SetResource(clRef, clImage);
			return clRef;
		}

		public void DeleteResource(ResourceRef clRef)
		{
			SetResource(clRef, null);
		}

		public void DeleteAllResources()
		{
			m_aclImages.Clear();
		}

		/// <summary>
		/// Returns the reference of an image with the same bytes, or null.
		/// </summary>
		public ResourceRef FindImageResource(ImageResource clImage)
		{
			for (int sdwIndex = 0; sdwIndex < m_aclImages.Count; sdwIndex++)
			{
				ImageResource clOther = (ImageResource)m_aclImages[sdwIndex];
				if (clOther != null && clOther.Data.Length == clImage.Data.Length)
				{
					int sdwByte = 0;
					while (sdwByte < clImage.Data.Length && clOther.Data[sdwByte] == clImage.Data[sdwByte])
					{
						sdwByte++;
					}
					if (sdwByte == clImage.Data.Length)
					{
						return CreateRef((ushort)sdwIndex);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Drops the free places at the end of the table (references stay as they are).
		/// </summary>
		public void Compact()
		{
			while (m_aclImages.Count > 0 && m_aclImages[m_aclImages.Count - 1] == null)
			{
				m_aclImages.RemoveAt(m_aclImages.Count - 1);
			}
			m_aclImages.TrimToSize();
		}

		/// <summary>
		/// The images hold nothing to check; the elements check their references.
		/// </summary>
		public void Check(ICheckResult clResult, Device.CheckOptions enOptions)
		{
		}

		/// <summary>
		/// Space the image files take on a disk with the given cluster size.
		/// </summary>
		public uint GetTotalDataSize(uint dwClusterSize)
		{
			uint dwSize = 0;
			foreach (ImageResource clImage in m_aclImages)
			{
				if (clImage != null)
				{
					dwSize += Device.GetFileSizeOnDisk((uint)clImage.Data.Length, dwClusterSize);
				}
			}
			return dwSize;
		}

		#endregion // Resources

		#region Conversion

		public byte[] ConvertImageToBuffer(Image clImage)
		{
			using (MemoryStream clStream = new MemoryStream())
			{
				clImage.Save(clStream, ImageFormat.Jpeg);
				return clStream.ToArray();
			}
		}

		public ImageResource ConvertImageBitsToResource(byte[] abBits)
		{
			return new ImageResource(abBits);
		}

		#endregion // Conversion

		#region Files

		private string GetFileName(int sdwIndex)
		{
			return string.Format("X{0:X4}.{1}", sdwIndex, FileExtension);
		}

		/// <summary>
		/// Writes the image files into strDirectory (format at the top of this file).
		/// </summary>
		/// <param name="boUsedOnly">if true, only images an element refers to are written</param>
		public void CreateImageFiles(string strDirectory, bool boUsedOnly, IProgressNotify clNotify)
		{
			for (int sdwIndex = 0; sdwIndex < m_aclImages.Count; sdwIndex++)
			{
				if (clNotify != null)
				{
					if (clNotify.HasUserCancelled)
					{
						throw new OperationAbortedException();
					}
					clNotify.SetProgress(sdwIndex, m_aclImages.Count);
				}
				ImageResource clImage = (ImageResource)m_aclImages[sdwIndex];
				if (clImage != null && !(boUsedOnly && m_clDevice != null
					&& m_clDevice.Root.GetResourceUsage(CreateRef((ushort)sdwIndex)) == null))
				{
					File.WriteAllBytes(Path.Combine(strDirectory, GetFileName(sdwIndex)), clImage.Data);
				}
			}
		}

		/// <summary>
		/// Reads the image files of strDirectory (format at the top of this file).
		/// </summary>
		/// <param name="boAllFiles">if true, files of the extension with another name are added as
		/// new images, keeping their file name</param>
		public void LoadImageFiles(string strDirectory, bool boAllFiles)
		{
			string[] astrFiles = Directory.GetFiles(strDirectory, "*." + FileExtension);
			Array.Sort(astrFiles);
			ArrayList aclOthers = new ArrayList();
			foreach (string strFile in astrFiles)
			{
				string strName = Path.GetFileNameWithoutExtension(strFile);
				ushort wRef;
				if (strName.Length == 5 && char.ToUpper(strName[0]) == 'X'
					&& ushort.TryParse(strName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out wRef))
				{
					SetResource(CreateRef(wRef), new ImageResource(File.ReadAllBytes(strFile)));
				}
				else if (boAllFiles)
				{
					aclOthers.Add(strFile);
				}
			}
			foreach (string strFile in aclOthers)
			{
				AddResource(new ImageResource(File.ReadAllBytes(strFile), Path.GetFileName(strFile)));
			}
		}

		/// <summary>
		/// Writes all images into a cabinet file, named as in the image folder.
		/// </summary>
		public void ExportAsCab(string strCabFile)
		{
			string strTempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(strTempDir);
			try
			{
				CreateImageFiles(strTempDir, false, null);
				new CabLib.Compress().CompressFolder(strTempDir, strCabFile);
			}
			finally
			{
				Device.RecursiveDeleteDirectory(strTempDir);
			}
		}

		/// <summary>
		/// Adds the images of a cabinet file that are not in the table yet.
		/// </summary>
		public void ImportFromCab(string strCabFile)
		{
			string strTempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(strTempDir);
			try
			{
				new CabLib.Extract().ExtractFile(strCabFile, strTempDir);
				string[] astrFiles = Directory.GetFiles(strTempDir, "*." + FileExtension);
				Array.Sort(astrFiles);
				foreach (string strFile in astrFiles)
				{
					ImageResource clImage = new ImageResource(File.ReadAllBytes(strFile));
					if (FindImageResource(clImage) == null)
					{
						AddResource(clImage);
					}
				}
			}
			finally
			{
				Device.RecursiveDeleteDirectory(strTempDir);
			}
		}

		#endregion // Files

		#region Members

		[NonSerialized]
		protected Device m_clDevice;
		/// <summary>
		/// ImageResource per reference; null marks a free place.
		/// </summary>
		private ArrayList m_aclImages;

		#endregion // Members
	}
}
