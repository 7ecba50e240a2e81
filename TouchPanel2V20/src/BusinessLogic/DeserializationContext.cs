using System;
using System.Collections;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Context object handed to the BinaryFormatter (StreamingContext.Context) while elements are
	/// deserialized. It tells what the data is read for and, when data is merged into an existing
	/// device, translates the resource references of the data into those of the device.
	/// </summary>
	public class DeserializationContext
	{
		/// <summary>
		/// Loading a saved device.
		/// </summary>
		/// <param name="bSerializeVersion">serialize version of the data</param>
		public DeserializationContext(byte bSerializeVersion)
		{
			m_enType = DeserializationType.Load;
			m_bSerializeVersion = bSerializeVersion;
		}

		/// <summary>
		/// Importing an export file (Device.Analyze).
		/// </summary>
		/// <param name="stImportOptions">what to import</param>
		/// <param name="bSerializeVersion">serialize version of the data</param>
		public DeserializationContext(Device.ImportOptions stImportOptions, byte bSerializeVersion)
		{
			m_enType = DeserializationType.Import;
			m_stImportOptions = stImportOptions;
			m_bSerializeVersion = bSerializeVersion;
		}

		/// <summary>
		/// Merging data into clDevice (import into an element, copy and paste). Group addresses
		/// come along unless ImportOptions says otherwise.
		/// </summary>
		/// <param name="clDevice">target device</param>
		public DeserializationContext(Device clDevice)
		{
			m_enType = DeserializationType.Merge;
			m_clDevice = clDevice;
			m_bSerializeVersion = Device.m_bCurrentSerializeVersion;
			m_stImportOptions.WithExternalGroupAddresses = true;
			m_stImportOptions.WithInternalGroupAddresses = true;
		}

		public DeserializationType Type
		{
			get { return m_enType; }
		}

		public byte SerializeVersion
		{
			get { return m_bSerializeVersion; }
		}

		/// <summary>
		/// Target device of a merge; the device being loaded otherwise.
		/// </summary>
		public Device Device
		{
			get { return m_clDevice; }
			set { m_clDevice = value; }
		}

		/// <summary>
		/// Import data being deserialized (set by ImportExportData).
		/// </summary>
		public ImportExportData ImportData
		{
			get { return m_clImportData; }
			set { m_clImportData = value; }
		}

		public Device.ImportOptions ImportOptions
		{
			get { return m_stImportOptions; }
			set { m_stImportOptions = value; }
		}

		/// <summary>
		/// Errors that did not stop the deserialization (e.g. an association that does not fit).
		/// </summary>
		public Exception[] NonFatalExceptions
		{
			get { return (Exception[])m_aclNonFatalExceptions.ToArray(typeof(Exception)); }
		}

		public void AddNonFatalException(Exception clException)
		{
			m_aclNonFatalExceptions.Add(clException);
		}

		/// <summary>
		/// Builds the translation of the text, page image and slideshow image references of
		/// clData into the target device: each resource is looked up in the device and added
		/// there if missing. Symbols are the standard set on both sides; pages and users keep
		/// their IDs (elements make clashing IDs unique when added).
		/// </summary>
		/// <param name="clData">data to be merged</param>
		public void PrepareRefMaps(ImportExportData clData)
		{
			// Element.Merge prepares the maps from the source data before deserializing its copy;
			// the copy (ImportExportData) asks again and then keeps those maps.
			if (m_clTextRefMap != null)
			{
				return;
			}
			m_clTextRefMap = new Hashtable();
			TextResourceManager clSrcTexts = clData.TextResourceManager;
			TextResourceManager clDstTexts = m_clDevice.TextResourceManager;
			if (clSrcTexts != null)
			{
				// the primary language of the device decides which texts are the same
				int sdwSrcLang = Math.Max(0, clSrcTexts.FindLanguage(clDstTexts.GetLanguageCode(0)));
				foreach (TextRef clRef in clSrcTexts.GetResources())
				{
					string strText = clSrcTexts.GetText(clRef, sdwSrcLang);
					TextRef clNewRef = clDstTexts.FindOrAddTextResource(strText);
					// translations are taken over where the device has none (a new text has the
					// primary text in every language)
					for (ushort wLang = 1; wLang < clDstTexts.LanguageCount; wLang++)
					{
						int sdwLang = clSrcTexts.FindLanguage(clDstTexts.GetLanguageCode(wLang));
						string strDstText = clDstTexts.GetText(clNewRef, wLang);
						if (sdwLang >= 0 && (strDstText == null || strDstText == strText))
						{
							clDstTexts.SetText(clNewRef, wLang, clSrcTexts.GetText(clRef, sdwLang));
						}
					}
					m_clTextRefMap[clRef.ToUInt16()] = clNewRef.ToUInt16();
				}
			}
			m_clPageImgRefMap = MapImages(clData.PageImgResourceManager, m_clDevice.PageImgResourceManager);
			m_clSlideshowImgRefMap = MapImages(clData.SlideshowImgResourceManager, m_clDevice.SlideshowImgResourceManager);
		}

		private static Hashtable MapImages(ImageResourceManager clSrc, ImageResourceManager clDst)
		{
			Hashtable clMap = new Hashtable();
			if (clSrc != null)
			{
				foreach (ResourceRef clRef in clSrc.GetResources())
				{
					ImageResource clImage = clSrc.GetImage(clRef);
					ResourceRef clNewRef = clDst.FindImageResource(clImage);
					if (clNewRef == null)
					{
						clNewRef = clDst.AddResource(clImage);
					}
					clMap[clRef.ToUInt16()] = clNewRef.ToUInt16();
				}
			}
			return clMap;
		}

		public ushort TranslateTextRef(ushort wRef)
		{
			return Translate(m_clTextRefMap, wRef);
		}

		public ushort TranslateSymbolRef(ushort wRef)
		{
			return wRef;
		}

		public ushort TranslatePageRef(ushort wRef)
		{
			return wRef;
		}

		public ushort TranslatePageImgRef(ushort wRef)
		{
			return Translate(m_clPageImgRefMap, wRef);
		}

		public ushort TranslateSlideshowImgRef(ushort wRef)
		{
			return Translate(m_clSlideshowImgRefMap, wRef);
		}

		public ushort TranslateUserRef(ushort wRef)
		{
			return wRef;
		}

		/// <summary>
		/// References without an entry (no merge, empty reference) stay as they are.
		/// </summary>
		private static ushort Translate(Hashtable clMap, ushort wRef)
		{
			if (clMap != null && clMap.Contains(wRef))
			{
				return (ushort)clMap[wRef];
			}
			return wRef;
		}

		private DeserializationType m_enType;
		private byte m_bSerializeVersion;
		private Device m_clDevice;
		private ImportExportData m_clImportData;
		private Device.ImportOptions m_stImportOptions;
		private ArrayList m_aclNonFatalExceptions = new ArrayList();
		private Hashtable m_clTextRefMap;
		private Hashtable m_clPageImgRefMap;
		private Hashtable m_clSlideshowImgRefMap;
	}
}
