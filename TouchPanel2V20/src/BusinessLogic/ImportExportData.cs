/*
 * Packages an element subtree with the group addresses, language table and resources it uses, so
 * the subtree can be serialized on its own and rebuilt later. The constructor copies from a Device
 * only the texts, symbols and page images reachable from the root, plus slideshow images chosen by
 * export options and standby mode. On load, the deserializing constructor first registers itself
 * in a DeserializationContext. It then reads the resource managers and, for a merge into a device,
 * has the context prepare reference maps. Only after that does it read the root, so references
 * inside it can be translated. EnsureGroupAddressInTree adds group addresses, together with their
 * parent groups, to the trees held here.
 */
using System;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Ixlavik.TouchPanel2V20.UIControls;
using ICSharpCode.SharpZipLib.Zip;
using Ixlavik.TouchPanel2V20.BusinessLogic.ExternalInterfaces;
using Ixlavik.TouchPanel2V20.BusinessLogic.ConfigTypes;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Summary description for ImportExportData.
	/// </summary>
	[Serializable]
	public class ImportExportData : ISerializable, IDeserializationCallback
	{
		public ImportExportData(Device clDevice, Element clRoot)
			: this(clDevice, clRoot, new Device.ExportOptions())
		{
		}

		public ImportExportData(Device clDevice, Element clRoot, Device.ExportOptions stOptions)
		{
			m_clRoot = clRoot;
			// Both group trees are kept as the device returns them. Only the address list below is
			// gathered from the subtree.
			m_clExternalMainGroups = clDevice.ExternalMainGroups;
			m_clInternalGroupAddresses = clDevice.InternalGroupAddresses;
			// The list of group addresses used by the subtree is kept in a field marked
			// NonSerialized, so it is not part of the stream.
			m_aclGroupAddressesToSerialize = clRoot.GetUsedGroupAddresses(true);

			if(clDevice.TextResourceManager != null)
			{
				// A manager with no device is filled only with what the subtree needs. Language 0
				// is set in place and the loop from index 1 adds the rest, so language indices
				// match the device's.
				m_clTextResourceManager = new TextResourceManager((Device) null);
				m_clTextResourceManager.SetLanguageCode(0, clDevice.TextResourceManager.GetLanguageCode(0));
				m_clTextResourceManager.SetLanguageName(0, clDevice.TextResourceManager.GetLanguageName(0));

				for(ushort wIndex = 1; wIndex < clDevice.TextResourceManager.LanguageCount; wIndex ++)
				{
					m_clTextResourceManager.AddLanguage(clDevice.TextResourceManager.GetLanguageCode(wIndex),
						clDevice.TextResourceManager.GetLanguageName(wIndex));
				}
				// Only text references reachable from the root are copied. A null result means
				// there are none and nothing is copied.
				ResourceRef[] aclTexts = clRoot.GetUsedResources(typeof(TextRef), true);
				if(aclTexts != null)
				{
					foreach(ResourceRef clRef in aclTexts)
					{
						m_clTextResourceManager.SetResource(clRef, clDevice.TextResourceManager.GetResource(clRef));
					}
				}
			}
			if(clDevice.SymbolResourceManager != null)
			{
				// This symbol manager is filled here, but GetObjectData does not write it. The
				// deserializing constructor builds a fresh one from the standard resources
				// instead.
				m_clSymbolResourceManager = new SymbolResourceManager(null);
				ResourceRef[] aclSymbols = clRoot.GetUsedResources(typeof(SymbolRef), true);
				if(aclSymbols != null)
				{
					foreach(ResourceRef clRef in aclSymbols)
					{
						m_clSymbolResourceManager.SetResource(clRef, clDevice.SymbolResourceManager.GetResource(clRef));
					}

				}
			}
			if(clDevice.PageImgResourceManager != null)
			{
				m_clPageImgResourceManager = new PageImgResourceManager((Device) null);
				ResourceRef[] aclPageImgs = clRoot.GetUsedResources(typeof(PageImgRef), true);
				if(aclPageImgs != null)
				{
					foreach(ResourceRef clRef in aclPageImgs)
					{
						m_clPageImgResourceManager.SetResource(clRef, clDevice.PageImgResourceManager.GetResource(clRef));
					}
				}
			}
			if(clDevice.SlideshowImgResourceManager != null)
			{
				m_clSlideshowImgResourceManager = new SlideshowImgResourceManager((Device) null);
				// Slideshow images are collected only when the exported element is a Root;
				// otherwise this manager stays empty. WithAllSlideshowImages wins over the standby
				// mode. In SlideShow mode every image is copied, in StaticPicture mode only a
				// non-empty standby picture is copied, and in any other mode none are.
				if(clRoot is Root)
				{
					ResourceRef[] aclGenSlideshowImgs = null;

					if(stOptions.WithAllSlideshowImages)
					{
						aclGenSlideshowImgs = clDevice.SlideshowImgResourceManager.GetResources();
					}
					else if(((Root) clRoot).GeneralSettings.StandByMode == StandByMode.SlideShow)
					{
						aclGenSlideshowImgs = clDevice.SlideshowImgResourceManager.GetResources();
					}
					else if(((Root) clRoot).GeneralSettings.StandByMode == StandByMode.StaticPicture)
					{
						SlideshowImgRef clStaticRef = ((Root) clRoot).GeneralSettings.StandByPicture;
						if(clStaticRef != null && (!clStaticRef.IsEmpty))
							aclGenSlideshowImgs = new SlideshowImgRef[] { clStaticRef };
					}

					if(aclGenSlideshowImgs != null)
					{
						foreach(ResourceRef clRef in aclGenSlideshowImgs)
						{
							m_clSlideshowImgResourceManager.SetResource(clRef, clDevice.SlideshowImgResourceManager.GetResource(clRef));
						}
					}
				}
			}
		}

		#region Business Logic

		public Element Root
		{
			get
			{
				return m_clRoot;
			}
			set
			{
				m_clRoot = value;
			}
		}
		
		/// <summary>
		/// The tree is created empty on first read when none was set, so callers never get null
		/// from this property.
		/// </summary>
		public ExternalMainGroups ExternalMainGroups
		{
			get
			{
				if(m_clExternalMainGroups == null)
				{
					m_clExternalMainGroups = new ExternalMainGroups((Device) null);
				}
				return m_clExternalMainGroups;
			}
			set
			{
				m_clExternalMainGroups = value;
			}
		}

		public GroupAddresses InternalGroupAddresses
		{
			get
			{
				if(m_clInternalGroupAddresses == null)
				{
					m_clInternalGroupAddresses = new GroupAddresses((Device) null);
				}
				return m_clInternalGroupAddresses;
			}
			set
			{
				m_clInternalGroupAddresses = value;
			}
		}
		
		public TextResourceManager TextResourceManager
		{
			get
			{
				return m_clTextResourceManager;
			}
			set
			{
				m_clTextResourceManager = value;
			}
		}

		public SymbolResourceManager SymbolResourceManager
		{
			get
			{
				return m_clSymbolResourceManager;
			}
			set
			{
				m_clSymbolResourceManager = value;
			}
		}

		public PageImgResourceManager PageImgResourceManager
		{
			get
			{
				return m_clPageImgResourceManager;
			}
			set
			{
				m_clPageImgResourceManager = value;
			}
		}

		public SlideshowImgResourceManager SlideshowImgResourceManager
		{
			get
			{
				return m_clSlideshowImgResourceManager;
			}
			set
			{
				m_clSlideshowImgResourceManager = value;
			}
		} 
		
		#endregion // Business Logic

		#region Serialization
		/// <summary>
		/// Each part is updated with no device, as a detached copy, and only if it exists. The
		/// group lists are not read from the stream, so they are non-null here only if something
		/// set them while the root was being read.
		/// </summary>
		private void UpdateAfterDeserialize()
		{
			if(m_clExternalMainGroups != null)
			{
				m_clExternalMainGroups.UpdateAfterDeserialize(null);
			}
			if(m_clInternalGroupAddresses != null)
			{
				m_clInternalGroupAddresses.UpdateAfterDeserialize((Device) null);
			}
			if(m_clTextResourceManager != null)
			{
				m_clTextResourceManager.UpdateAfterDeserialize(null);
			}
			if(m_clSymbolResourceManager != null)
			{
				m_clSymbolResourceManager.UpdateAfterDeserialize(null);
			}
			if(m_clPageImgResourceManager != null)
			{
				m_clPageImgResourceManager.UpdateAfterDeserialize(null);
			}
			if(m_clSlideshowImgResourceManager != null)
			{
				m_clSlideshowImgResourceManager.UpdateAfterDeserialize(null);
			}
		}

		/// <summary>
		/// The order matters. The instance is registered as ImportData before anything is read. The
		/// resource managers are read before PrepareRefMaps, and the root is read last, after the
		/// maps exist.
		/// </summary>
		protected ImportExportData(SerializationInfo clInfo, StreamingContext clContext)
		{ 
			DeserializationContext clDeserializationContext = clContext.Context as DeserializationContext;
			if(clDeserializationContext != null)
			{
				((DeserializationContext) clContext.Context).ImportData = this;
			}

			// Symbols are not taken from the stream. They always start from the standard set.
			m_clSymbolResourceManager = new SymbolResourceManager(null);
			m_clSymbolResourceManager.LoadStandardResources();

			m_clTextResourceManager = (TextResourceManager) clInfo.GetValue("TextResourceManager", typeof(TextResourceManager));
			m_clPageImgResourceManager = (PageImgResourceManager) clInfo.GetValue("PageImgResourceManager", typeof(PageImgResourceManager));
			m_clSlideshowImgResourceManager = (SlideshowImgResourceManager) clInfo.GetValue("SlideshowImgResourceManager", typeof(SlideshowImgResourceManager));

			// Reference maps are prepared only for a Merge that targets an existing device. Plain
			// loads keep the stored reference values.
			if(clDeserializationContext != null && clDeserializationContext.Type == DeserializationType.Merge && clDeserializationContext.Device != null)
			{
				clDeserializationContext.PrepareRefMaps(this);
			}

			m_clRoot = (Element) clInfo.GetValue("Root", typeof (Element));

			UpdateAfterDeserialize();
		}

		#region ISerializable Members

		/// <summary>
		/// Writes exactly four values, whose names must match the keys read by the deserializing
		/// constructor. Group addresses and symbols are not written.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
		{
			clInfo.AddValue("TextResourceManager", m_clTextResourceManager);
			clInfo.AddValue("PageImgResourceManager", m_clPageImgResourceManager);
			clInfo.AddValue("SlideshowImgResourceManager", m_clSlideshowImgResourceManager);

			clInfo.AddValue("Root", (Element) m_clRoot);
		}

		#endregion

		#region IDeserializationCallback Members

		/// <summary>
		/// Left empty, because all rebuilding happens in the deserializing constructor.
		/// </summary>
		public void OnDeserialization(Object sender)
		{
		}

		#endregion

		#endregion // Serialization

		#region MergeExport

		/// <summary>
		/// Internal addresses go into the root-level list unless one with the same CompleteAddress
		/// is already there. For an external address, its main group is added if no main group has
		/// that address. The middle group is then added under that main group, and the address
		/// under the middle group, each only if missing. AddAfterDeserialization is used when the
		/// child's parent link already points to the target; Add is used otherwise.
		/// </summary>
		public void EnsureGroupAddressInTree(GroupAddress clGroupAddress)
		{
			bool bInternal = clGroupAddress.Internal;

			if(m_clExternalMainGroups == null)
				m_clExternalMainGroups = new ExternalMainGroups((Device) null);
			if(m_clInternalGroupAddresses == null)
				m_clInternalGroupAddresses = new GroupAddresses((Device) null);

			if(bInternal) // Internal group address -> save at the root level
			{
				if(m_clInternalGroupAddresses.FindByAddress(clGroupAddress.CompleteAddress) == null)
				{
					m_clInternalGroupAddresses.Add(clGroupAddress);
				}
			}
			else // External group address
			{
				// Get all parents of the group address
				ExternalMiddleGroup clMiddleGroup = clGroupAddress.ParentMiddleGroup as ExternalMiddleGroup;
				ExternalMainGroup clMainGroup = clMiddleGroup.Parent;

				// If the parents are not exist, create them
				if(m_clExternalMainGroups.FindByAddress(clMainGroup.Address) == null)
				{
					m_clExternalMainGroups.Add(clMainGroup);
				}

				if(clMainGroup.MiddleGroups.FindByAddress(clMiddleGroup.Address) == null)
				{
					if(clMiddleGroup.Parent == clMainGroup)
						clMainGroup.MiddleGroups.AddAfterDeserialization(clMiddleGroup);
					else
						clMainGroup.MiddleGroups.Add(clMiddleGroup);
				}

				if(clMiddleGroup.GroupAddresses.FindByAddress(clGroupAddress.Address) == null)
				{
					if(clGroupAddress.ParentMiddleGroup == clMiddleGroup)
						clMiddleGroup.GroupAddresses.AddAfterDeserialization(clGroupAddress);
					else
						clMiddleGroup.GroupAddresses.Add(clGroupAddress); 
				}
			}
		}

		#endregion
		
		#region Members

		[NonSerialized]
		private GroupAddress[] m_aclGroupAddressesToSerialize;

		#endregion

		#region Properties

		private Element m_clRoot;
		/// <summary>
		/// Null until a property getter or EnsureGroupAddressInTree creates it, unless the
		/// constructor took it from the device.
		/// </summary>
		private ExternalMainGroups m_clExternalMainGroups;
		private GroupAddresses m_clInternalGroupAddresses;
		private TextResourceManager m_clTextResourceManager;
		private SymbolResourceManager m_clSymbolResourceManager;
		private PageImgResourceManager m_clPageImgResourceManager;
		private SlideshowImgResourceManager m_clSlideshowImgResourceManager;

		#endregion 
	}
}
