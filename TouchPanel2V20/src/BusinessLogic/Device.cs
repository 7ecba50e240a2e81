/*
 * Holds one touch panel project model (the element tree under Root, external and internal group
 * addresses, text, symbol, page and slideshow resource managers, and an undo manager) and is the
 * hub through which tree objects report changes. Most change notifications take the same path:
 * invalidate the cached memory usage, set Modified, bump the image version counter, record an undo
 * unit when undo is enabled, then raise the matching event. Whole projects go through Save and
 * Load; subtrees or whole roots go through Export, then Analyze, then Import. Each of these uses
 * BinaryFormatter after a leading version byte. LoadImage reads a generated image back into a
 * scratch Device and returns it through the same export-then-analyze round trip. CreateImage
 * writes Intel hex table files, resource directories and unpacked system cab contents, then a
 * closing hashtable.xml of MD5 hashes over the written top-level entries.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using CabLib;
using System.Diagnostics;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// This is the document/model root object. It is the container for
	/// all other business layer objects and it administrates them:
	/// <list type="-">
	/// <item>Undo management</item>
	/// <item>Change events</item>
	/// <item>Serializing/Deserializing tree objects</item>
	/// <item>...</item>
	/// </list>
	/// </summary>
	[Serializable]
	public class Device : ISerializable
	{
		//---Public constants/definitions-------------------------------------
		[NonSerialized]
		public const byte m_bCurrentSerializeVersion = 6;

		/// <summary>
		/// Static, so it is shared by every Device in the process rather than held per instance;
		/// when true, SetExternalGroupAddresses builds default address names from the low 11 bits
		/// instead of the low 8 bits.
		/// </summary>
		private static bool m_boTwoLevelGroupAddresses = false;
		/// <summary>
		/// Static and shared across all Device instances; this class only stores it and exposes it
		/// through MaxMainGroupAddress.
		/// </summary>
		private static ushort m_wMaxMainGroupAddress = 15;

		/// <summary>
		/// Attribute name and format version values for generated XML; of these, only the hash
		/// table version is written by code in this class.
		/// </summary>
		private const string m_cstrXmlFormatVersionAttributeName = "version";
		private const string m_cstrXmlFormatVersionPersistence = "1.0";
		private const string m_cstrXmlFormatVersionHashTable = "1.0";
		private const string m_cstrXmlFormatVersionInfo = "1.0";

		/// <summary>
		/// Element names for hashtable.xml and info.xml; CreateHashTable writes the hashtable root
		/// element, and IsEqualFirmwareVersion looks up the hashcode child by name.
		/// </summary>
		private const string m_cstrXmlElementNameHashTable = "hashtable";
		private const string m_cstrXmlElementNameInfo = "info";
		private const string m_cstrXmlElementNameModule = "module";
		private const string m_cstrXmlElementNameVersion = "version";
		private const string m_cstrXmlElementNameDate = "date";
		private const string m_cstrXmlElementNameHashCode = "hashcode";
		private const string m_cstrXmlElementNameHw = "hw";
		private const string m_cstrXmlElementNameSw = "sw";

		//---Public classes----------------------------------------------------
		public class ElementPropertyChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private Element m_clElement = null;
			/// <summary>
			/// Sent through OnElementPropertyChanged with the values exactly as passed to
			/// ElementPropertyChanged; they are typed object, so the property name is the only clue
			/// to their type.
			/// </summary>
			private string m_strProperty = null;
			private object m_clOldValue = null;
			private object m_clNewValue = null;

			//===Public constructors/destructors==================================
			public ElementPropertyChangedEventArgs(Element clElement, string strProperty,
				object clOldValue, object clNewValue)
			{
				m_clElement = clElement;
				m_strProperty = strProperty;
				m_clOldValue = clOldValue;
				m_clNewValue = clNewValue;
			}

			//===Public properties================================================
			public Element Element
			{
				get { return m_clElement; }
			}

			public string Property
			{
				get { return m_strProperty; }
			}

			public object OldValue
			{
				get { return m_clOldValue; }
			}

			public object NewValue
			{
				get { return m_clNewValue; }
			}
		}

		/// <summary>
		/// Carries only the element whose property visibility changed; no property name or values
		/// are sent.
		/// </summary>
		public class ElementPropertyVisibilityChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private Element m_clElement;

			//===Public constructors/destructors==================================
			public ElementPropertyVisibilityChangedEventArgs(Element clElement)
			{
				m_clElement = clElement;
			}

			//===Public properties================================================
			public Element Element
			{
				get { return m_clElement; }
			}
		}

		/// <summary>
		/// Same shape as ElementPropertyChangedEventArgs, but built by
		/// CommunicationObjectPropertyChanged around a communication object.
		/// </summary>
		public class CommunicationObjectPropertyChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private CommunicationObject m_clCommunicationObject = null;
			private string m_strProperty = null;
			private object m_clOldValue = null;
			private object m_clNewValue = null;

			//===Public constructors/destructors==================================
			public CommunicationObjectPropertyChangedEventArgs(CommunicationObject clCommunicationObject,
				string strProperty, object clOldValue, object clNewValue)
			{
				m_clCommunicationObject = clCommunicationObject;
				m_strProperty = strProperty;
				m_clOldValue = clOldValue;
				m_clNewValue = clNewValue;
			}

			//===Public properties================================================
			public CommunicationObject CommunicationObject
			{
				get { return m_clCommunicationObject; }
			}

			public string Property
			{
				get { return m_strProperty; }
			}

			public object OldValue
			{
				get { return m_clOldValue; }
			}

			public object NewValue
			{
				get { return m_clNewValue; }
			}
		}

		/// <summary>
		/// Carries an Element, as passed to CommunicationObjectVisibilityChanged, not a
		/// communication object.
		/// </summary>
		public class CommunicationObjectVisibilityChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private Element m_clElement;

			//===Public constructors/destructors==================================
			public CommunicationObjectVisibilityChangedEventArgs(Element clElement)
			{
				m_clElement = clElement;
			}

			//===Public properties================================================
			public Element Element
			{
				get { return m_clElement; }
			}
		}

		/// <summary>
		/// Used for both OnChildElementAdded and OnChildElementDeleted; the index of a deleted
		/// child is kept only in its undo unit, not here.
		/// </summary>
		public class ChildElementEventArgs : EventArgs
		{
			//===Private members==================================================
			private Element m_clParent = null;
			private Element m_clChild = null;

			//===Public constructors/destructors==================================
			public ChildElementEventArgs(Element clParent, Element clChild)
			{
				m_clParent = clParent;
				m_clChild = clChild;
			}

			//===Public properties================================================
			public Element Parent
			{
				get { return m_clParent; }
			}
			public Element Child
			{
				get { return m_clChild; }
			}
		}

		/// <summary>
		/// Reports which text reference changed and in which language index, as passed to
		/// TextResourceChanged.
		/// </summary>
		public class TextResourceChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private TextRef m_clTextRef = null;
			private ushort m_wLanguage;

			//===Public constructors/destructors==================================
			public TextResourceChangedEventArgs(TextRef clTextRef, ushort wLanguage)
			{
				m_clTextRef = clTextRef;
				m_wLanguage = wLanguage;
			}

			//===Public properties================================================
			public TextRef TextRef
			{
				get { return m_clTextRef; }
			}
			public ushort Language
			{
				get { return m_wLanguage; }
			}
		}

		/// <summary>
		/// Built by GroupAddressPropertyChanged with the untyped old and new values of the named
		/// property.
		/// </summary>
		public class GroupAddressPropertyChangedEventArgs : EventArgs
		{
			//===Private members==================================================
			private GroupAddressBase m_clGroupAddress = null;
			private string m_strProperty = null;
			private object m_clOldValue = null;
			private object m_clNewValue = null;

			//===Public constructors/destructors==================================
			public GroupAddressPropertyChangedEventArgs(GroupAddressBase clGroupAddress,
				string strProperty, object clOldValue, object clNewValue)
			{
				m_clGroupAddress = clGroupAddress;
				m_strProperty = strProperty;
				m_clOldValue = clOldValue;
				m_clNewValue = clNewValue;
			}

			//===Public properties================================================
			public GroupAddressBase GroupAddress
			{
				get { return m_clGroupAddress; }
			}

			public string Property
			{
				get { return m_strProperty; }
			}

			public object OldValue
			{
				get { return m_clOldValue; }
			}

			public object NewValue
			{
				get { return m_clNewValue; }
			}
		}

		/// <summary>
		/// Names the collection a group address was added to or removed from, for
		/// OnChildGroupAddressAdded and OnChildGroupAddressDeleted.
		/// </summary>
		public class ChildGroupAddressEventArgs : EventArgs
		{
			//===Private members==================================================
			private GroupAddressCollection m_clCollection = null;
			private GroupAddressBase m_clChild = null;

			//===Public constructors/destructors==================================
			public ChildGroupAddressEventArgs(GroupAddressCollection clCollection,
				GroupAddressBase clChild)
			{
				m_clCollection = clCollection;
				m_clChild = clChild;
			}

			//===Public properties================================================
			public GroupAddressCollection Collection
			{
				get { return m_clCollection; }
			}
			public GroupAddressBase Child
			{
				get { return m_clChild; }
			}
		}

		/// <summary>
		/// One instance is shared by every PreDeleteAssociations handler; a handler sets Cancel to
		/// veto, and OkToDeleteAssociations returns the negation of whatever value is left after
		/// all handlers have run.
		/// </summary>
		public class PreDeleteAssociationsEventArgs : EventArgs
		{
			//===Private members==================================================
			private Element m_clElement = null;
			private string m_strProperty = null;
			private CommunicationObject[] m_aclCommunicationObjectsToBeHidden =
				null;
			private bool m_boCancel = false;

			//===Public constructors/destructors==================================
			public PreDeleteAssociationsEventArgs(Element clElement, string strProperty,
				CommunicationObject[] aclCommunicationObjectsToBeHidden)
			{
				m_clElement = clElement;
				m_strProperty = strProperty;
				m_aclCommunicationObjectsToBeHidden = aclCommunicationObjectsToBeHidden;
				m_boCancel = false;
			}

			//===Public properties================================================
			public Element Element
			{
				get { return m_clElement; }
			}
			public string Property
			{
				get { return m_strProperty; }
			}
			public CommunicationObject[] CommunicationObjectsToBeHidden
			{
				get { return m_aclCommunicationObjectsToBeHidden; }
			}
			/// <summary>
			/// Writable so handlers can veto; every new instance starts with false.
			/// </summary>
			public bool Cancel
			{
				get { return m_boCancel; }
				set { m_boCancel = value; }
			}
		}

		/// <summary>
		/// Wraps the zip library's entry factory so that a file entry made from a name relative to
		/// the base directory gets the file's last write time as its entry date; directory entries
		/// and the three-argument overload go straight to the wrapped factory unchanged.
		/// </summary>
		private class MyEntryFactory : IEntryFactory
		{
			private string m_strBaseDirectory;
			private IEntryFactory m_clBaseImpl;

			public MyEntryFactory(string strBaseDirectory, IEntryFactory clBaseImpl)
			{
				m_clBaseImpl = clBaseImpl;
				m_strBaseDirectory = strBaseDirectory;
			}

			public ZipEntry MakeDirectoryEntry(string directoryName)
			{
				return m_clBaseImpl.MakeDirectoryEntry(directoryName);
			}

			public ZipEntry MakeDirectoryEntry(string directoryName, bool useFileSystem)
			{
				return m_clBaseImpl.MakeDirectoryEntry(directoryName, useFileSystem);
			}

			public ZipEntry MakeFileEntry(string fileName)
			{
				ZipEntry clEntry = m_clBaseImpl.MakeFileEntry(fileName);
				// The name arrives in zip form with forward slashes, so these are turned back into
				// backslashes before it is combined with the base directory; e.g. base out and
				// name txt/a.bin read the write time of out\txt\a.bin.
				string strFileName = Path.Combine(m_strBaseDirectory, fileName.Replace("/", "\\"));
				clEntry.DateTime = File.GetLastWriteTime(strFileName);
				return clEntry;
			}

			public ZipEntry MakeFileEntry(string fileName, bool useFileSystem)
			{
				ZipEntry clEntry = m_clBaseImpl.MakeFileEntry(fileName, useFileSystem);
				// This overload reads the time of fileName as given, without prefixing the base
				// directory.
				clEntry.DateTime = File.GetLastWriteTime(fileName);
				return clEntry;
			}

			/// <summary>
			/// Name transform and time settings are read from and written to the wrapped factory,
			/// so the wrapper keeps no settings of its own.
			/// </summary>
			public ICSharpCode.SharpZipLib.Core.INameTransform NameTransform
			{
				get { return m_clBaseImpl.NameTransform; }
				set { m_clBaseImpl.NameTransform = value; }
			}

			public ZipEntry MakeFileEntry(string fileName, string entryName, bool useFileSystem)
			{
				return m_clBaseImpl.MakeFileEntry(fileName, entryName, useFileSystem);
			}

			public ZipEntryFactory.TimeSetting Setting
			{
				get { return m_clBaseImpl.Setting; }
			}

			public DateTime FixedDateTime
			{
				get { return m_clBaseImpl.FixedDateTime; }
			}
		}

		/// <summary>
		/// Compares two directory entries in ascending order.
		/// First, subdirectories are compared by their name, then all files
		/// are compared by their name.
		/// </summary>
		private class ComparerDirectoryEntryAscending : IComparer
		{
			//===Public methods===================================================
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				// The same reference, or two nulls, gives 0 before the casts; any argument that is
				// not a FileSystemInfo throws InvalidCastException at the cast.
				if (object.Equals(x, y))
					return 0;
				FileSystemInfo clFsiX = (FileSystemInfo)x;
				FileSystemInfo clFsiY = (FileSystemInfo)y;
				// When only one side is a directory, that alone decides the order, so directories
				// sort before files; e.g. folder txt comes before file config.hex.
				if ((clFsiX.Attributes & FileAttributes.Directory) != 0
					&& (clFsiY.Attributes & FileAttributes.Directory) == 0)
					return -1;
				if ((clFsiX.Attributes & FileAttributes.Directory) == 0
					&& (clFsiY.Attributes & FileAttributes.Directory) != 0)
					return 1;
				// When both sides are the same kind, the order falls back to string.CompareTo on
				// the names, which compares by culture rather than ordinally.
				return clFsiX.Name.CompareTo(clFsiY.Name);
			}

			#endregion
		}

		/// <summary>
		/// An ICheckResult that keeps only tallies: each Error report adds one to Errors and each
		/// Warning report adds one to Warnings. The location and text of a report are dropped, and
		/// any other severity is ignored.
		/// </summary>
		public class CheckResultsCountOnly : ICheckResult
		{
			private uint m_dwErrors;
			private uint m_dwWarnings;
			#region ICheckResult Members

			public CheckResultsCountOnly()
			{
				m_dwErrors = 0;
				m_dwWarnings = 0;
			}

			public uint Errors
			{
				get
				{
					return m_dwErrors;
				}
			}

			public uint Warnings
			{
				get
				{
					return m_dwWarnings;
				}
			}

			public void ReportError(CheckSeverity enSeverity, object clWhere, string strError)
			{
				if (enSeverity == CheckSeverity.Error)
					m_dwErrors++;
				else if (enSeverity == CheckSeverity.Warning)
					m_dwWarnings++;
			}

			#endregion
		}

		/// <summary>
		/// Passed through Check to the root and to each resource manager; this class itself does
		/// not branch on it.
		/// </summary>
		public enum CheckOptions
		{
			Default = 0,
			Preview,
		}

		/// <summary>
		/// Result of comparing a device's firmware or configuration against what this program
		/// knows; Unavailable means the comparison could not be made.
		/// </summary>
		public enum RelativeVersion
		{
			Unavailable,
			Older,
			Current,
			Newer,
		}

		/// <summary>
		/// Passed as the StreamingContext.Context of the Export formatter, where GetObjectData
		/// reads it to decide whether external or internal group addresses are stored.
		/// </summary>
		public struct ExportOptions
		{
			private bool m_boWithExternalGroupAddresses;
			private bool m_boWithInternalGroupAddresses;
			private bool m_boWithAllSlideshowImages;
			private ushort[] m_awExportLanguages;

			public bool WithExternalGroupAddresses
			{
				get { return m_boWithExternalGroupAddresses; }
				set { m_boWithExternalGroupAddresses = value; }
			}
			public bool WithInternalGroupAddresses
			{
				get { return m_boWithInternalGroupAddresses; }
				set { m_boWithInternalGroupAddresses = value; }
			}
			public bool WithAllSlideshowImages
			{
				get { return m_boWithAllSlideshowImages; }
				set { m_boWithAllSlideshowImages = value; }
			}
			public ushort[] ExportLanguages
			{
				get { return m_awExportLanguages; }
				set { m_awExportLanguages = value; }
			}
		}

		/// <summary>
		/// Handed to Analyze inside a DeserializationContext and then to Import. ImportRoot uses
		/// the group address and slideshow flags to strip parts of the imported data, and
		/// ImportLanguages to drop languages.
		/// </summary>
		public struct ImportOptions
		{
			private bool m_boWithExternalGroupAddresses;
			private bool m_boWithInternalGroupAddresses;
			private bool m_boWithSlideshowImages;
			private ushort[] m_awImportLanguages;

			public bool WithExternalGroupAddresses
			{
				get { return m_boWithExternalGroupAddresses; }
				set { m_boWithExternalGroupAddresses = value; }
			}
			public bool WithInternalGroupAddresses
			{
				get { return m_boWithInternalGroupAddresses; }
				set { m_boWithInternalGroupAddresses = value; }
			}
			public bool WithSlideshowImages
			{
				get { return m_boWithSlideshowImages; }
				set { m_boWithSlideshowImages = value; }
			}
			public ushort[] ImportLanguages
			{
				get { return m_awImportLanguages; }
				set { m_awImportLanguages = value; }
			}
		}

		/// <summary>
		/// Because this is a struct, a copy made before the first error has no list, and additions
		/// to that copy do not reach the original; MergeExternalGroupAddresses therefore receives
		/// it by ref.
		/// </summary>
		public struct ImportResult
		{
			private System.Collections.ArrayList m_aclErrors;
			/// <summary>
			/// The new imported root element that will be inserted into the model view tree.
			/// </summary>
			private Element m_clImportedElement;

			/// <summary>
			/// Get or set the new imported root element that will be inserted into the model view tree. 
			/// </summary>
			public Element ImportedElement
			{
				get { return m_clImportedElement; }
				set { m_clImportedElement = value; }
			}

			/// <summary>
			/// returns a non empty array if there were any exceptions during the clone process (such as non matching length of group addresses)
			/// </summary>
			public Exception[] Errors
			{
				// Never returns null: the result is an empty array when nothing was added, and the
				// lazy list creation lands on whichever copy the getter runs on.
				get
				{
					if (m_aclErrors == null)
						m_aclErrors = new System.Collections.ArrayList();
					return (Exception[])m_aclErrors.ToArray(typeof(Exception));
				}
			}

			/// <summary>
			/// Adds an import exception
			/// </summary>
			/// <param name="clException"></param>
			internal void AddException(Exception clException)
			{
				// Created on first use because a default struct value holds a null list.
				if (m_aclErrors == null)
					m_aclErrors = new System.Collections.ArrayList();
				m_aclErrors.Add(clException);
			}

			/// <summary>
			/// Adds an array of import exceptions
			/// </summary>
			/// <param name="aclExceptions"></param>
			internal void AddExceptions(Exception[] aclExceptions)
			{
				if (m_aclErrors == null)
					m_aclErrors = new System.Collections.ArrayList();
				// Passing a null array makes ArrayList.AddRange throw ArgumentNullException.
				m_aclErrors.AddRange(aclExceptions);
			}
		}

		/// <summary>
		/// Result of Analyze or LoadImage: it wraps the deserialized ImportExportData and the two
		/// relative versions. It is then passed to Import, which reads the wrapped data directly
		/// through m_clData.
		/// </summary>
		public struct ImportInfo
		{
			internal ImportExportData m_clData;
			internal RelativeVersion m_enRelativeFirmwareVersion;
			internal RelativeVersion m_enRelativeConfigVersion;

			/// <summary>
			/// The second argument becomes the configuration version and the firmware version
			/// starts as Unavailable; LoadImage overwrites both fields afterward.
			/// </summary>
			internal ImportInfo(ImportExportData clData, RelativeVersion enRelativeConfigVersion)
			{
				m_clData = clData;
				m_enRelativeFirmwareVersion = Device.RelativeVersion.Unavailable;
				m_enRelativeConfigVersion = enRelativeConfigVersion;
			}

			/// <summary>
			/// Get imported root element.
			/// </summary>
			public Element ImportedRoot
			{
				get { return m_clData.Root; }
			}

			/// <summary>
			/// Get array of language codes of imported language resources.
			/// </summary>
			public string[] ImportLanguageCodes
			{
				get { return m_clData.TextResourceManager.GetLanguageCodes(); }
			}

			/// <summary>
			/// Get array of language names of imported language resources.
			/// </summary>
			public string[] ImportLanguageNames
			{
				// Builds the names in the same order as ImportLanguageCodes by looking up each
				// code's index in the imported text manager and asking that manager for the name.
				get
				{
					ArrayList aclLanguageNames = new ArrayList();
					int sdwIndex;

					foreach (string strCode in this.ImportLanguageCodes)
					{
						sdwIndex = m_clData.TextResourceManager.FindLanguage(strCode);
						aclLanguageNames.Add(m_clData.TextResourceManager.GetLanguageName((ushort)sdwIndex));
					}
					return (string[])aclLanguageNames.ToArray(typeof(string));
				}
			}

			/// <summary>
			/// Get import text resource manager.
			/// </summary>
			public TextResourceManager TextResourceManager
			{
				get { return m_clData.TextResourceManager; }
			}

			/// <summary>
			/// Get import slideshow image resource manager.
			/// </summary>
			public SlideshowImgResourceManager SlideshowImgResourceManager
			{
				get { return m_clData.SlideshowImgResourceManager; }
			}

			/// <summary>
			/// Get import external group addresses.
			/// </summary>
			public ExternalMainGroups ExternalMainGroups
			{
				// Never returns null: when the imported data had no external groups, an empty
				// collection with no owning device is created and stored back into the wrapped
				// data, so later calls see the same object.
				get
				{
					if (m_clData.ExternalMainGroups == null)
						m_clData.ExternalMainGroups = new ExternalMainGroups((Device)null);
					return m_clData.ExternalMainGroups;
				}
			}

			/// <summary>
			/// Get import internal group addresses.
			/// </summary>
			public GroupAddresses InternalGroupAddresses
			{
				// Same lazy creation as ExternalMainGroups, here for the internal address list.
				get
				{
					if (m_clData.InternalGroupAddresses == null)
						m_clData.InternalGroupAddresses = new GroupAddresses((Device)null);
					return m_clData.InternalGroupAddresses;
				}
			}

			/// <summary>
			/// Relative version of firmware image.
			/// </summary>
			public RelativeVersion RelativeFirmwareVersion
			{
				get { return m_enRelativeFirmwareVersion; }
			}

			/// <summary>
			/// Relative version of configuration image.
			/// </summary>
			public RelativeVersion RelativeConfigVersion
			{
				get { return m_enRelativeConfigVersion; }
			}
		}

		/// <summary>
		/// Free space and cluster size for the hard disk and the flash card. ReadSystemStatus fills
		/// these from info.xml and ClearSystemStatus sets defaults; GetMemoryUsage reads them to
		/// round file sizes to clusters and to set the limits.
		/// </summary>
		public struct DeviceSystemStatus
		{
			public uint FreeHardDisk;
			public uint ClusterSizeHardDisk;
			public uint FreeFlashCard;
			public uint ClusterSizeFlashCard;
		}

		//---Public events-----------------------------------------------------
		public delegate void ElementPropertyChangedEventHandler(object sender,
			ElementPropertyChangedEventArgs args);
		public delegate void ElementPropertyVisibilityChangedEventHandler(object sender,
			ElementPropertyVisibilityChangedEventArgs args);
		public delegate void CommunicationObjectPropertyChangedEventHandler(object sender,
			CommunicationObjectPropertyChangedEventArgs args);
		public delegate void CommunicationObjectVisibilityChangedEventHandler(object sender,
			CommunicationObjectVisibilityChangedEventArgs args);
		public delegate void ChildElementEventHandler(object sender,
			ChildElementEventArgs args);
		public delegate void TextResourceChangedEventHandler(object sender,
			TextResourceChangedEventArgs args);
		public delegate void GroupAddressPropertyChangedEventHandler(object sender,
			GroupAddressPropertyChangedEventArgs args);
		public delegate void ChildGroupAddressEventHandler(object sender,
			ChildGroupAddressEventArgs args);
		public delegate void PreDeleteAssociationsEventHandler(object sender,
			PreDeleteAssociationsEventArgs args);

		//---Private members---------------------------------------------------
		[NonSerialized]
		private IDevicePersistence m_clPersistence = null;
		/// <summary>
		/// Only the values added in GetObjectData are stored, and none of these fields are among
		/// them, so a loaded Device starts with address and identification values at zero until
		/// they are set through their properties.
		/// </summary>
		[NonSerialized]
		private ushort m_wIndividualAddress = 0;
		[NonSerialized]
		private byte m_bManufacturerID = 0;
		[NonSerialized]
		private ushort m_wApplicationProgramNumber = 0;
		[NonSerialized]
		private byte m_bApplicationProgramVersion = 0;
		[NonSerialized]
		private string m_strStdText;
		/// <summary>
		/// True only for a Device made by the persistence constructor, which includes
		/// CreateUnloadedDevice; it is exposed read-only as InitFirstTime.
		/// </summary>
		[NonSerialized]
		private bool m_boInitFirstTime = false;

		//-------------------------------------
		// Business model
		//-------------------------------------
		private Root m_clRoot;

		//-------------------------------------
		// Group addresses
		//-------------------------------------
		[NonSerialized]
		private ExternalMainGroups m_clExternalMainGroups = null;
		/// <summary>
		/// Created lazily by InternalGroupAddresses when null. Unlike the external groups,
		/// GetObjectData always adds this entry, though it stores null when an export excludes
		/// internal addresses.
		/// </summary>
		private GroupAddresses m_clInternalGroupAddresses = null;

		//-------------------------------------
		// Text resources
		//-------------------------------------
		private TextResourceManager m_clTextResourceManager;

		//-------------------------------------
		// Symbol resources
		//-------------------------------------
		[NonSerialized]
		private SymbolResourceManager m_clSymbolResourceManager;

		//-------------------------------------
		// Page image resources
		//-------------------------------------
		private PageImgResourceManager m_clPageImgResourceManager;

		//-------------------------------------
		// Slideshow image resources
		//-------------------------------------
		private SlideshowImgResourceManager m_clSlideshowImgResourceManager;

		//-------------------------------------
		// Undo management
		//-------------------------------------
		[NonSerialized]
		private UndoManager m_clUndoManager;

		//-------------------------------------
		// other stuff
		//-------------------------------------
		[NonSerialized]
		private uint m_dwImageVersion = 0;
		/// <summary>
		/// Set by the caller and read by CreateImage, which resets it once the firmware files are
		/// added, so the next image has none unless it is set again.
		/// </summary>
		[NonSerialized]
		private bool m_boIncludeFirmwareUpdate = false;
		/// <summary>
		/// Cache flag for m_stMemoryUsage. Most change notifications, imports and system status
		/// updates clear it, and GetMemoryUsage sets it again after recomputing.
		/// </summary>
		[NonSerialized]
		private bool m_boMemoryUsageValid = false;
		[NonSerialized]
		private MemoryUsage m_stMemoryUsage;
		/// <summary>
		/// Indicates wether the corresponding device
		/// contains unsaved modifications.
		/// </summary>
		[NonSerialized]
		private bool m_boModified = false;

		/// <summary>
		/// Meaningful only together with m_boSystemStatusValid; the constructors leave it zeroed
		/// until ReadSystemStatus or ClearSystemStatus fills it.
		/// </summary>
		[NonSerialized]
		private DeviceSystemStatus m_stSystemStatus;

		/// <summary>
		/// Once ReadSystemStatus or ClearSystemStatus has run, this stays true. While it is false,
		/// GetMemoryUsage assumes fixed cluster sizes and keeps the limits that come from
		/// CreateImageContext.
		/// </summary>
		[NonSerialized]
		private bool m_boSystemStatusValid = false;


		//---Public methods----------------------------------------------------

		//===Constructors/Destructors=============================================
		public Device()
		{
			// Plain constructor: it builds empty managers without loading standard resources,
			// keeps undo off and leaves InitFirstTime false; LoadImage uses it for a scratch
			// device.
			m_clPersistence = null;
			m_clUndoManager = new UndoManager();
			m_clUndoManager.Enabled = false;
			m_clTextResourceManager = new TextResourceManager(this);
			m_clSymbolResourceManager = new SymbolResourceManager(this);
			m_clPageImgResourceManager = new PageImgResourceManager(this);
			m_clSlideshowImgResourceManager = new SlideshowImgResourceManager(this);
			m_clRoot = new Root(this);
			m_wIndividualAddress = 0;
			m_bManufacturerID = 0;
			m_wApplicationProgramNumber = 0;
			m_bApplicationProgramVersion = 0;
			m_boMemoryUsageValid = false;
			m_boModified = false;
			m_boSystemStatusValid = false;
			m_dwImageVersion = 0;
			m_boIncludeFirmwareUpdate = false;
			m_boInitFirstTime = false;
		}

		//Constructor for the persistence layer
		public Device(IDevicePersistence clPersistence)
		{
			m_clPersistence = clPersistence;
			m_clUndoManager = new UndoManager();
			m_clUndoManager.Enabled = false;

			m_clTextResourceManager = new TextResourceManager(this);
			// Unlike the plain constructor, each resource manager loads its standard resources
			// before the root is built, and InitFirstTime becomes true.
			m_clTextResourceManager.LoadStandardResources();

			m_clSymbolResourceManager = new SymbolResourceManager(this);
			m_clSymbolResourceManager.LoadStandardResources();

			m_clPageImgResourceManager = new PageImgResourceManager(this);
			m_clPageImgResourceManager.LoadStandardResources();

			m_clSlideshowImgResourceManager = new SlideshowImgResourceManager(this);
			m_clSlideshowImgResourceManager.LoadStandardResources();

			m_clRoot = new Root(this);
			m_wIndividualAddress = 0;
			m_bManufacturerID = 0;
			m_wApplicationProgramNumber = 0;
			m_bApplicationProgramVersion = 0;
			m_boMemoryUsageValid = false;
			m_boModified = false;
			m_boSystemStatusValid = false;
			m_dwImageVersion = 0;
			m_boIncludeFirmwareUpdate = false;
			m_boInitFirstTime = true;
		}

		/// <summary>
		/// Goes through the persistence constructor with a null persistence, so standard resources
		/// are loaded and InitFirstTime is true, then replaces the freshly built root with one from
		/// Root.CreateUnloadedRoot.
		/// </summary>
		public static Device CreateUnloadedDevice()
		{
			//this is a dirty trick!  create a device with no connection to the data model tree
			Device clDevice = new Device((IDevicePersistence)null);
			clDevice.m_clRoot = Root.CreateUnloadedRoot(clDevice);
			return clDevice;
		}

		public bool InitFirstTime
		{
			get { return m_boInitFirstTime; }
		}

		//===Public properties========================================
		
		//-------------------------------------
		// General Device Settings
		//-------------------------------------
		public ushort IndividualAddress
		{
			get { return m_wIndividualAddress; }
			set { m_wIndividualAddress = value; }
		}
		public string StdText
		{
			get { return m_strStdText; }
			set { m_strStdText = value; }
		}
		public byte ManufacturerID
		{
			get { return m_bManufacturerID; }
			set { m_bManufacturerID = value; }
		}
		public ushort ApplicationProgramNumber
		{
			get { return m_wApplicationProgramNumber; }
			set { m_wApplicationProgramNumber = value; }
		}
		public byte ApplicationProgramVersion
		{
			get { return m_bApplicationProgramVersion; }
			set { m_bApplicationProgramVersion = value; }
		}

		//------------------------------------------------
		// Business model root
		//------------------------------------------------
		public static bool TwoLevelGroupAddresses
		{
			// Static, so a change here affects group address naming for every Device in the
			// process.
			get { return m_boTwoLevelGroupAddresses; }
			set { m_boTwoLevelGroupAddresses = value; }
		}
		public static ushort MaxMainGroupAddress
		{
			get { return m_wMaxMainGroupAddress; }
			set { m_wMaxMainGroupAddress = value; }
		}
		/// <summary>
		/// The returned object can change: ImportRoot swaps it through SetRoot and raises
		/// OnRootReplaced, so a Root fetched before an import is no longer this device's tree
		/// afterward.
		/// </summary>
		public Root Root
		{
			get { return m_clRoot; }
		}

		//-------------------------------------------------
		// Persistence layer
		//-------------------------------------------------
		public IDevicePersistence Persistence
		{
			// Null for devices made by the plain constructor, by CreateUnloadedDevice and by Load;
			// ConvertFrom calls through it.
			get { return m_clPersistence; }
			set { m_clPersistence = value; }
		}

		//-------------------------------------
		// Undo management
		//-------------------------------------
		public UndoManager UndoManager
		{
			get { return m_clUndoManager; }
		}

		//-------------------------------------
		// Group addresses
		//-------------------------------------
		public ExternalMainGroups ExternalMainGroups
		{
			// Built on first access, which also covers loaded devices whose deserialization did
			// not read the external groups.
			get
			{
				if (m_clExternalMainGroups == null)
					m_clExternalMainGroups = new ExternalMainGroups(this);
				return m_clExternalMainGroups;
			}
		}
		public GroupAddresses InternalGroupAddresses
		{
			get
			{
				if (m_clInternalGroupAddresses == null)
					m_clInternalGroupAddresses = new GroupAddresses(this);
				return m_clInternalGroupAddresses;
			}
		}

		//-------------------------------------
		// Text resources
		//-------------------------------------
		public TextResourceManager TextResourceManager
		{
			get { return m_clTextResourceManager; }
		}

		//-------------------------------------
		// Symbol resources
		//-------------------------------------
		public SymbolResourceManager SymbolResourceManager
		{
			get { return m_clSymbolResourceManager; }
		}

		//-------------------------------------
		// Page image resources
		//-------------------------------------
		public PageImgResourceManager PageImgResourceManager
		{
			get { return m_clPageImgResourceManager; }
		}

		//-------------------------------------
		// Slideshow image resources
		//-------------------------------------
		public SlideshowImgResourceManager SlideshowImgResourceManager
		{
			get { return m_clSlideshowImgResourceManager; }
		}

		//-------------------------------------
		// other stuff
		//-------------------------------------
		public bool Modified
		{
			get { return m_boModified; }
			set { m_boModified = value; }
		}
		/// <summary>
		/// Counter bumped by every change notification except the visibility ones, and by Import.
		/// It is not stored, so it starts at 0 after Load; CreateImage returns its current value
		/// without changing it.
		/// </summary>
		public uint ImageVersion
		{
			get { return m_dwImageVersion; }
		}
		public void BumpImageVersion()
		{
			m_dwImageVersion++;
		}
		public bool IncludeFirmwareUpdate
		{
			get { return m_boIncludeFirmwareUpdate; }
			set { m_boIncludeFirmwareUpdate = value; }
		}

		//===Private methods==========================================
		private void SetRoot(Root clRoot)
		{
			// After the assignment, InternalSetDevice points the new tree at this device.
			m_clRoot = null;
			m_clRoot = clRoot;
			m_clRoot.InternalSetDevice(this);
		}

		//-------------------------------------
		// Methods in connection with events
		//-------------------------------------
		//---------------------------
		// OnElementPropertyChanged
		//---------------------------
		public event ElementPropertyChangedEventHandler OnElementPropertyChanged = null;

		/// <summary>
		/// Records a PropertyChangedUndoUnit holding only the old value, and only when the caller
		/// asks for one and undo is enabled. Passing false for boCreateUndoUnit still invalidates
		/// the cache, marks the model modified, bumps the image version and raises the event.
		/// </summary>
		public void ElementPropertyChanged(Element clElement, string strProperty,
			object clOldValue, object clNewValue, bool boCreateUndoUnit)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (boCreateUndoUnit && m_clUndoManager.Enabled)
			{
				PropertyChangedUndoUnit clUndoUnit = new PropertyChangedUndoUnit(
					clElement, strProperty, clOldValue);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnElementPropertyChanged != null)
				OnElementPropertyChanged(this, new Device.ElementPropertyChangedEventArgs(
					clElement, strProperty, clOldValue, clNewValue));
		}

		//---------------------------
		// OnElementPropertyVisibilityChanged
		//---------------------------
		public event ElementPropertyVisibilityChangedEventHandler
			OnElementPropertyVisibilityChanged = null;

		/// <summary>
		/// Only raises the event: a visibility change does not mark the model modified and does not
		/// touch undo or the image version.
		/// </summary>
		public void ElementPropertyVisibilityChanged(Element clElement)
		{
			if (OnElementPropertyVisibilityChanged != null)
				OnElementPropertyVisibilityChanged(this,
					new ElementPropertyVisibilityChangedEventArgs(clElement));
		}

		//---------------------------
		// OnCommunicationObjectPropertyChanged
		//---------------------------
		public event CommunicationObjectPropertyChangedEventHandler OnCommunicationObjectPropertyChanged = null;

		/// <summary>
		/// Same sequence as ElementPropertyChanged, with the undo unit built around the
		/// communication object.
		/// </summary>
		public void CommunicationObjectPropertyChanged(CommunicationObject clCommunicationObject, string strProperty,
			object clOldValue, object clNewValue, bool boCreateUndoUnit)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (boCreateUndoUnit && m_clUndoManager.Enabled)
			{
				PropertyChangedUndoUnit clUndoUnit = new PropertyChangedUndoUnit(
					clCommunicationObject, strProperty, clOldValue);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnCommunicationObjectPropertyChanged != null)
				OnCommunicationObjectPropertyChanged(this, new Device.CommunicationObjectPropertyChangedEventArgs(
					clCommunicationObject, strProperty, clOldValue, clNewValue));
		}

		//---------------------------
		// OnCommunicationObjectVisibilityChanged
		//---------------------------
		public event CommunicationObjectVisibilityChangedEventHandler OnCommunicationObjectVisibilityChanged = null;

		/// <summary>
		/// Like ElementPropertyVisibilityChanged, this only raises the event.
		/// </summary>
		public void CommunicationObjectVisibilityChanged(Element clElement)
		{
			if (OnCommunicationObjectVisibilityChanged != null)
				OnCommunicationObjectVisibilityChanged(this,
					new CommunicationObjectVisibilityChangedEventArgs(clElement));
		}

		//---------------------------
		// OnChildElementAdded
		//---------------------------
		public event ChildElementEventHandler OnChildElementAdded = null;
		//---------------------------
		// OnChildElementDeleted
		//---------------------------
		public event ChildElementEventHandler OnChildElementDeleted = null;

		/// <summary>
		/// Records an AddElementUndoUnit whenever undo is enabled; unlike property changes, there
		/// is no flag to skip the undo unit.
		/// </summary>
		public void ChildElementAdded(Element clParent, Element clChild)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (m_clUndoManager.Enabled)
			{
				AddElementUndoUnit clUndoUnit = new AddElementUndoUnit(clParent, clChild);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnChildElementAdded != null)
				OnChildElementAdded(this, new ChildElementEventArgs(clParent, clChild));
		}

		/// <summary>
		/// The index is the child's former position and is kept only in the DeleteElementUndoUnit;
		/// the event arguments carry just the parent and the child.
		/// </summary>
		public void ChildElementDeleted(Element clParent, Element clChild, int sdwIndex)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (m_clUndoManager.Enabled)
			{
				DeleteElementUndoUnit clUndoUnit = new DeleteElementUndoUnit(clParent,
					clChild, sdwIndex);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnChildElementDeleted != null)
				OnChildElementDeleted(this, new ChildElementEventArgs(clParent, clChild));
		}

		//---------------------------
		// OnTextResourceChanged
		//---------------------------
		public event TextResourceChangedEventHandler OnTextResourceChanged = null;

		/// <summary>
		/// Marks the model modified and bumps the image version, but neither invalidates the memory
		/// usage cache nor records undo.
		/// </summary>
		public void TextResourceChanged(TextRef clTextRef, ushort wLanguage)
		{
			Modified = true;
			BumpImageVersion();

			if (OnTextResourceChanged != null)
				OnTextResourceChanged(this, new Device.TextResourceChangedEventArgs(
					clTextRef, wLanguage));
		}

		//---------------------------
		// OnGroupAddressPropertyChanged
		//---------------------------
		public event GroupAddressPropertyChangedEventHandler OnGroupAddressPropertyChanged = null;

		/// <summary>
		/// Same sequence as ElementPropertyChanged, applied to group address properties.
		/// </summary>
		public void GroupAddressPropertyChanged(GroupAddressBase clGroupAddress, string strProperty,
			object clOldValue, object clNewValue, bool boCreateUndoUnit)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (boCreateUndoUnit && m_clUndoManager.Enabled)
			{
				PropertyChangedUndoUnit clUndoUnit = new PropertyChangedUndoUnit(
					clGroupAddress, strProperty, clOldValue);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnGroupAddressPropertyChanged != null)
				OnGroupAddressPropertyChanged(this, new Device.GroupAddressPropertyChangedEventArgs(
					clGroupAddress, strProperty, clOldValue, clNewValue));
		}

		//---------------------------
		// OnChildGroupAddressAdded
		//---------------------------
		public event ChildGroupAddressEventHandler OnChildGroupAddressAdded = null;
		//---------------------------
		// OnChildGroupAddressDeleted
		//---------------------------
		public event ChildGroupAddressEventHandler OnChildGroupAddressDeleted = null;

		public void ChildGroupAddressAdded(GroupAddressCollection clCollection,
			GroupAddressBase clChild)
		{
			m_boMemoryUsageValid = false;
			// Only this step depends on PersistenceData; invalidating the cache, bumping the
			// version, recording undo and raising the event all run either way.
			if (clChild.PersistenceData == null)
			{
				// do not set modified if this is an addition due to an import
				Modified = true;
			}
			BumpImageVersion();

			if (m_clUndoManager.Enabled)
			{
				AddGroupAddressUndoUnit clUndoUnit = new AddGroupAddressUndoUnit(clCollection,
					clChild);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnChildGroupAddressAdded != null)
				OnChildGroupAddressAdded(this, new ChildGroupAddressEventArgs(clCollection,
					clChild));
		}

		/// <summary>
		/// Unlike additions, a deletion always marks the model modified.
		/// </summary>
		public void ChildGroupAddressDeleted(GroupAddressCollection clCollection,
			GroupAddressBase clChild)
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (m_clUndoManager.Enabled)
			{
				DeleteGroupAddressUndoUnit clUndoUnit =
					new DeleteGroupAddressUndoUnit(
					clCollection, clChild);
				m_clUndoManager.Add(clUndoUnit);
			}

			if (OnChildGroupAddressDeleted != null)
				OnChildGroupAddressDeleted(this, new ChildGroupAddressEventArgs(
					clCollection, clChild));
		}

		//---------------------------
		// PreDeleteAssociations
		//---------------------------
		public event PreDeleteAssociationsEventHandler PreDeleteAssociations = null;
		/// <summary>
		/// Returns true when no handler is subscribed. Otherwise every handler sees the same
		/// arguments and the final Cancel value decides, so a later handler can overrule an earlier
		/// veto.
		/// </summary>
		public bool OkToDeleteAssociations(Element clElement, string strProperty,
			CommunicationObject[] aclCommunicationObjectsToBeHidden)
		{
			if (PreDeleteAssociations != null)
			{
				Device.PreDeleteAssociationsEventArgs clArgs =
					new Device.PreDeleteAssociationsEventArgs(clElement, strProperty,
					aclCommunicationObjectsToBeHidden);
				PreDeleteAssociations(this, clArgs);
				return !clArgs.Cancel;
			}
			return true;
		}

		//---------------------------
		// OnRootReplaced
		//---------------------------
		public event EventHandler OnRootReplaced = null;

		/// <summary>
		/// Called at the end of ImportRoot after the undo history is cleared, so the replacement
		/// itself leaves nothing to undo.
		/// </summary>
		public void RootReplaced()
		{
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();

			if (OnRootReplaced != null)
				OnRootReplaced(this, System.EventArgs.Empty);
		}

		//-------------------------------------
		// Save/Load
		//-------------------------------------
		public void Save(Stream clStream)
		{
			//---Initialize serialization---
			StreamingContext clContext = new StreamingContext(StreamingContextStates.Persistence);
			// The Persistence state marks this as a file save, and the simple assembly format
			// writes assembly names without version details.
			BinaryFormatter clFormatter = new BinaryFormatter(null, clContext);
			clFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters
				.FormatterAssemblyStyle.Simple;

			//---Write serialized data---
			clStream.WriteByte(m_bCurrentSerializeVersion);
			// The version byte is written before the formatter data, and Load and Analyze read
			// this byte first. After a successful save the undo history is cleared, so edits
			// before the save point cannot be undone.
			clFormatter.Serialize(clStream, this);

			//---Cleanup---
			this.UndoManager.Clear();
		}

		public static Device Load(Stream clStream)
		{
			//---Check serialization version---
			int sdwVersion = clStream.ReadByte();
			string strMsg;
			// ReadByte gives -1 on an empty stream. Both that and a version newer than this build
			// (e.g. 7 when the current version is 6) abort with the localized message; older
			// versions pass and are handed on to the DeserializationContext.
			if (sdwVersion < 0 || sdwVersion > m_bCurrentSerializeVersion)
			{
				Trace.WriteLine(string.Format(
					"E#Cannot load serialized data with version {0} (expected {1})",
					sdwVersion, m_bCurrentSerializeVersion));
				strMsg = ResFactory.ResourceManager.GetString("Message_SerializeVersionTooHigh");
				throw new SerializationException(strMsg);
			}

			//---Initialize deserialization---
			DeserializationContext clDeserializationContext =
				new DeserializationContext((byte)sdwVersion);
			StreamingContext clContext = new StreamingContext(StreamingContextStates.Persistence,
				clDeserializationContext);
			BinaryFormatter clFormatter = new BinaryFormatter(null, clContext);
			clFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters
				.FormatterAssemblyStyle.Simple;
			// The binder maps the stored type names to types while reading.
			clFormatter.Binder = new DeviceSerializationBinder();

			//---Perform deserialization---
			Device clDevice = (Device)clFormatter.Deserialize(clStream);
			// Relinks the tree and collections to the new device; this must happen before the
			// device is used.
			clDevice.UpdateAfterDeserialize();

			//---Cleanup---
			clDevice.UndoManager.Clear();
			// Reset last, so the freshly loaded device starts unmodified even if rebuilding it
			// raised change notifications.
			clDevice.Modified = false;
			return clDevice;
		}

		//-------------------------------------
		// ISerializable functionality
		//-------------------------------------
		//===Constructors/Destructors=========================================
		protected Device(SerializationInfo clInfo, StreamingContext clContext)
		{
			// Deserialization constructor: the formatter calls it with the values stored by
			// GetObjectData.
			if (clInfo == null)
				throw new ArgumentNullException();

			m_clPersistence = null;
			m_clUndoManager = new UndoManager();
			m_clUndoManager.Enabled = false;

			//---Load explicitly serialized data---
			DeserializationContext clDeserializationContext =
				clContext.Context as DeserializationContext;
			// When the context carries a DeserializationContext, this device is stored in it
			// before any nested value is read.
			if (clDeserializationContext != null)
				clDeserializationContext.Device = this;

			//-------------------------------------
			// Symbol resources
			//-------------------------------------
			m_clSymbolResourceManager = new SymbolResourceManager(this);
			// Symbols are never stored, so each loaded device rebuilds them from standard
			// resources; the text, page and slideshow managers are read from the stream.
			m_clSymbolResourceManager.LoadStandardResources();

			m_clTextResourceManager = (TextResourceManager)clInfo.
				GetValue("TextResourceManager", typeof(TextResourceManager));
			m_clPageImgResourceManager = (PageImgResourceManager)clInfo.
				GetValue("PageImgResourceManager", typeof(PageImgResourceManager));
			m_clSlideshowImgResourceManager = (SlideshowImgResourceManager)clInfo.
				GetValue("SlideshowImgResourceManager", typeof(SlideshowImgResourceManager));
			m_clRoot = (Root)clInfo.GetValue("Root", typeof(Root));
			// External groups are read only for an import that asked for them. Save writes no such
			// entry and an export may have stored null; a missing entry's SerializationException
			// is swallowed, which leaves the field null for lazy creation.
			if (clDeserializationContext != null
				&& clDeserializationContext.Type == DeserializationType.Import
				&& clDeserializationContext.ImportOptions.WithExternalGroupAddresses)
			{
				try
				{
					m_clExternalMainGroups = (ExternalMainGroups)clInfo.
						GetValue("ExternalMainGroups", typeof(ExternalMainGroups));
				}
				catch (SerializationException)
				{
				}
			}
			// Read unconditionally, because GetObjectData always adds this entry.
			m_clInternalGroupAddresses = (GroupAddresses)clInfo.
				GetValue("InternalGroupAddresses", typeof(GroupAddresses));
		}
		//===Public methods====================================================
		[System.Security.Permissions.SecurityPermission(
			 System.Security.Permissions.SecurityAction.LinkDemand,
			 Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo clInfo,
			StreamingContext clContext)
		{
			// The symbol manager, the persistence and all [NonSerialized] fields are not added,
			// which is why the deserialization constructor rebuilds or defaults them.
			clInfo.AddValue("TextResourceManager", m_clTextResourceManager);
			clInfo.AddValue("PageImgResourceManager", m_clPageImgResourceManager);
			clInfo.AddValue("SlideshowImgResourceManager", m_clSlideshowImgResourceManager);
			clInfo.AddValue("Root", m_clRoot);
			// The external group entry exists only when the context is ExportOptions, and then
			// holds null unless the options include external addresses; a plain Save omits it
			// entirely.
			if (clContext.Context is ExportOptions)
			{
				ExportOptions stOptions = (ExportOptions)clContext.Context;
				clInfo.AddValue("ExternalMainGroups", stOptions.WithExternalGroupAddresses
					? m_clExternalMainGroups : null);
			}
			// Always added, but stores null when an export explicitly excludes internal addresses;
			// a Save stores the list itself.
			clInfo.AddValue("InternalGroupAddresses",
				(clContext.Context is ExportOptions && !((ExportOptions)clContext.Context).WithInternalGroupAddresses)
				? null : m_clInternalGroupAddresses);
		}

		/// <summary>
		/// Relinks after deserialization or import: the root always, then each collection and
		/// manager only if it is present. The symbol manager is left alone because the constructor
		/// already built it for this device.
		/// </summary>
		internal void UpdateAfterDeserialize()
		{
			m_clRoot.InternalSetDevice(this);
			if (m_clExternalMainGroups != null)
				m_clExternalMainGroups.UpdateAfterDeserialize(this);
			if (m_clInternalGroupAddresses != null)
				m_clInternalGroupAddresses.UpdateAfterDeserialize(this);
			if (m_clTextResourceManager != null)
				m_clTextResourceManager.UpdateAfterDeserialize(this);
			if (m_clPageImgResourceManager != null)
				m_clPageImgResourceManager.UpdateAfterDeserialize(this);
			if (m_clSlideshowImgResourceManager != null)
				m_clSlideshowImgResourceManager.UpdateAfterDeserialize(this);
		}

		//-------------------------------------
		// Image creation
		//-------------------------------------
		/// <summary>
		/// Creates an image using the given directory name to store all image files.
		/// </summary>
		/// <param name="strDirectory">the directory to store all image files in</param>
		/// <param name="boPrepareFTPTransfer">if true, prepare the image files for FTP transfer
		/// with Touchreader</param>
		/// <param name="boMayIncludeFirmwareUpdate">indicates wether a firmware update might be
		/// included; this is used for the final target - ignored for test download; depends on
		/// the fact if the IncludeFirmwareUpdate flag has been set to true</param>
		/// <returns>the new ImageVersion created with the new image</returns>
		public uint CreateImage(string strDirectory, bool boPrepareFTPTransfer,
			bool boMayIncludeFirmwareUpdate)
		{
			// Forwards to the overload below with no progress monitor.
			return CreateImage(strDirectory, boPrepareFTPTransfer, boMayIncludeFirmwareUpdate,
				null);
		}

		/// <summary>
		/// Creates an image using the given directory name to store all image files.
		/// </summary>
		/// <param name="strDirectory">the directory to store all image files in</param>
		/// <param name="boPrepareFTPTransfer">if true, prepare the image files for FTP transfer
		/// with Touchreader</param>
		/// <param name="boMayIncludeFirmwareUpdate">indicates wether a firmware update might be
		/// included; this is used for the final target - ignored for test download; depends on
		/// the fact if the IncludeFirmwareUpdate flag has been set to true</param>
		/// <param name="clProgress">a progress monitor</param>
		/// <returns>the new ImageVersion created with the new image</returns>
		public uint CreateImage(string strDirectory, bool boPrepareFTPTransfer,
			bool boMayIncludeFirmwareUpdate, IProgressNotify clProgress)
		{
			// Created with true here, while LightweightImageUpdate and GetMemoryUsage create it
			// with false and write no files.
			CreateImageContext clCreateImageContext = new CreateImageContext(true);
			clCreateImageContext.FTPTransfer = boPrepareFTPTransfer;
			if (clProgress != null)
			{
				clProgress.SetProgress(0, 100);
				clProgress.SetText(ResFactory.ResourceManager.GetString("Progress_Preparing"));
			}
			// Root.CreateImage fills the context, and every hex file below reads from it, so this
			// call must come first. After it, progress advances from 0 to 100 in fixed stages.
			this.Root.CreateImage(clCreateImageContext);
			// Collects the top-level names of everything written. It later serves as the filter
			// for hashtable.xml, so only the entries listed here are hashed.
			ArrayList aclDownloadFiles = new ArrayList();

			//Write config.hex
			string strConfigDownloadFile = Path.Combine(strDirectory, "config.hex");
			if (clProgress != null)
			{
				clProgress.SetProgress(5, 100);
				clProgress.SetText(strConfigDownloadFile);
			}
			using (StreamWriter clHexOutput = new StreamWriter(strConfigDownloadFile))
			{
				// Parameter data goes at its fixed base. An 8-byte control block from MakeMCB,
				// describing that base and the data length, then goes at a second fixed address.
				byte[] abParameterData = clCreateImageContext.ParameterData;
				ushort wParameterBaseAddress = 0x4800;
				IntelHex.Write(clHexOutput, abParameterData, wParameterBaseAddress);
				IntelHex.Write(clHexOutput, MakeMCB(wParameterBaseAddress,
					(ushort)abParameterData.Length, // without checksum
					0xf3, // shared R, W, E
					0x3c  // TYPE_CODE | OWNER_APPLICATION
					), 0xb6ac);
				IntelHex.WriteEnd(clHexOutput);
				aclDownloadFiles.Add("config.hex");
			}

			//Write tables.hex
			{
				// Running end of a free region, advanced by reference in both comm object table
				// calls. The MCB for the region starting at 0x0700 is built from its value after
				// the external call only.
				ushort wFreeExtBase = 0x0700;
				string strTablesDownloadFile = Path.Combine(strDirectory, "tables_e.hex");
				// The base address for the external tables must be an address that is aligned on a 2k boundary.
				// There is no documentation corresponding to this requirement, but it is known that the table
				// data will not be recognized if this condition is not met.

				if (clProgress != null)
				{
					clProgress.SetProgress(10, 100);
					clProgress.SetText(strTablesDownloadFile);
				}
				using (StreamWriter clHexOutput = new StreamWriter(strTablesDownloadFile))
				{
					// External address table sits at a fixed base and its association table
					// follows directly; e.g. a 7-byte address table puts the associations at
					// 0x4007.
					ushort wExternalAddressTableBaseAddress = 0x4000;
					byte[] addrs = clCreateImageContext.ExternalAddressTableData;
					// Bytes 1 and 2 of the address table data are overwritten with the individual
					// address, high byte first; e.g. 0x1105 gives 0x11 and then 0x05.
					addrs[1] = (byte)(IndividualAddress >> 8);
					addrs[2] = (byte)(IndividualAddress & 0xff);
					IntelHex.Write(clHexOutput, addrs,
						wExternalAddressTableBaseAddress);
					ushort wExternalAssocTableBaseAddress = (ushort)(wExternalAddressTableBaseAddress +
						clCreateImageContext.ExternalAddressTableData.Length);
					IntelHex.Write(clHexOutput, clCreateImageContext.ExternalAssocTableData,
						wExternalAssocTableBaseAddress);
					ushort wExternalCommObjectTableBaseAddress = 0x4400;
					// The comm object table has its own fixed base and does not follow the
					// association table.
					byte[] comsTableData = clCreateImageContext.GetExternalCommObjectTableData(ref wFreeExtBase);
					IntelHex.Write(clHexOutput, comsTableData,
						wExternalCommObjectTableBaseAddress);

					// write pointers
					IntelHex.Write(clHexOutput, MakePointer(wExternalAddressTableBaseAddress),
						0xb636);
					// MakePointer stores pointers big-endian, while the MCBs below store their
					// fields little-endian.
					IntelHex.Write(clHexOutput, MakePointer(wExternalAssocTableBaseAddress),
						0xb638);

					// write MCBs
					IntelHex.Write(clHexOutput, MakeMCB(
						// point to actual beginning of addresses table (minus count field!)
						wExternalAddressTableBaseAddress,
						(ushort)clCreateImageContext.ExternalAddressTableData.Length,
						0xf2, 29), 0xb68c);
					IntelHex.Write(clHexOutput, MakeMCB(
						wExternalAssocTableBaseAddress,
						(ushort)clCreateImageContext.ExternalAssocTableData.Length,
						0xf2, 45), 0xb694);
					// The length of this block is how far wFreeExtBase moved from 0x0700; e.g. an
					// end of 0x0740 gives 0x40 bytes.
					IntelHex.Write(clHexOutput, MakeMCB(0x0700,
						(ushort)(wFreeExtBase - 0x0700),
						0xf1, 56), 0xb69c);
					IntelHex.Write(clHexOutput, MakeMCB(
						wExternalCommObjectTableBaseAddress,
						(ushort)comsTableData.Length,
						0xf1, 61), 0xb6a4);
					IntelHex.WriteEnd(clHexOutput);
					aclDownloadFiles.Add("tables_e.hex");
				}

				string strInternalTablesDownloadFile = Path.Combine(strDirectory, "tables_i.hex");
				if (clProgress != null)
				{
					clProgress.SetProgress(20, 100);
					clProgress.SetText(strInternalTablesDownloadFile);
				}
				using (StreamWriter clHexOutput = new StreamWriter(strInternalTablesDownloadFile))
				{
					// Internal tables are chained from a fixed base: address table, then
					// associations, then comm objects, each starting where the previous one ends.
					// E.g. tables of 0x10 and 0x20 bytes put them at 0x1000, 0x1010 and 0x1030.
					ushort wInternalAddressTableBaseAddress = 0x1000;
					IntelHex.Write(clHexOutput, clCreateImageContext.InternalAddressTableData,
						wInternalAddressTableBaseAddress);
					ushort wInternalAssocTableBaseAddress =
						(ushort)(wInternalAddressTableBaseAddress +
						(ushort)clCreateImageContext.InternalAddressTableData.Length);
					IntelHex.Write(clHexOutput, clCreateImageContext.InternalAssocTableData,
						wInternalAssocTableBaseAddress);
					ushort wInternalCommObjectTableBaseAddress =
						(ushort)(wInternalAssocTableBaseAddress +
						(ushort)clCreateImageContext.InternalAssocTableData.Length);
					// Receives wFreeExtBase after the external MCB has already been written from
					// it.
					IntelHex.Write(clHexOutput,
						clCreateImageContext.GetInternalCommObjectTableData(ref wFreeExtBase),
						wInternalCommObjectTableBaseAddress);

					// write pointers
					IntelHex.Write(clHexOutput, MakePointer(wInternalAddressTableBaseAddress),
						0x0800);
					// Pointers to the internal tables fill consecutive 2-byte slots, each stored
					// big-endian.
					IntelHex.Write(clHexOutput, MakePointer(wInternalAssocTableBaseAddress),
						0x0802);
					IntelHex.Write(clHexOutput, MakePointer(wInternalCommObjectTableBaseAddress),
						0x0804);
					IntelHex.WriteEnd(clHexOutput);
					aclDownloadFiles.Add("tables_i.hex");
				}
			}

			//Create txt directory with resource folders
			string strResourceDestDir;
			// Each resource directory is deleted and recreated so no files from an earlier image
			// remain; progress for each part is scaled through a ProgressGear over that part's
			// band.
			strResourceDestDir = Path.Combine(strDirectory, "txt");
			if (Directory.Exists(strResourceDestDir))
				RecursiveDeleteDirectory(strResourceDestDir);
			Directory.CreateDirectory(strResourceDestDir);
			if (clProgress != null)
			{
				clProgress.SetProgress(25, 100);
				clProgress.SetText(strResourceDestDir);
			}
			// Stays null without a progress monitor, so the managers receive null in that case.
			IProgressNotify clNotify = null;
			if (clProgress != null)
				clNotify = new ProgressGear(clProgress, 25, 45, 100);
			m_clTextResourceManager.CreateImageFiles(strResourceDestDir, clNotify);
			aclDownloadFiles.Add("txt");

			//Create page directory with resource folders
			strResourceDestDir = Path.Combine(strDirectory, "page");
			if (Directory.Exists(strResourceDestDir))
				RecursiveDeleteDirectory(strResourceDestDir);
			Directory.CreateDirectory(strResourceDestDir);
			if (clProgress != null)
			{
				clProgress.SetProgress(45, 100);
				clProgress.SetText(strResourceDestDir);
			}
			if (clProgress != null)
				clNotify = new ProgressGear(clProgress, 45, 60, 100);
			m_clPageImgResourceManager.CreateImageFiles(strResourceDestDir, true, clNotify);
			aclDownloadFiles.Add("page");

			//Create dia directory with resource folders
			strResourceDestDir = Path.Combine(strDirectory, "dia");
			if (Directory.Exists(strResourceDestDir))
				RecursiveDeleteDirectory(strResourceDestDir);
			Directory.CreateDirectory(strResourceDestDir);
			if (clProgress != null)
			{
				clProgress.SetProgress(60, 100);
				clProgress.SetText(strResourceDestDir);
			}
			if (clProgress != null)
				clNotify = new ProgressGear(clProgress, 60, 75, 100);
			m_clSlideshowImgResourceManager.CreateImageFiles(strResourceDestDir, false, clNotify);
			aclDownloadFiles.Add("dia");

			//Create system directory with resource folders
			{
				// Cab files are looked up in the folder of the executing assembly; a file URI
				// CodeBase is turned into a local path first.
				string strCurrentDir = Assembly.GetExecutingAssembly().CodeBase;
				if (strCurrentDir.StartsWith("file:///"))
					strCurrentDir = new Uri(strCurrentDir).LocalPath;
				strCurrentDir = Path.GetDirectoryName(strCurrentDir);

				//Extract the firmware files to the system directory
				{
					Extract clExtract = new CabLib.Extract();
					strResourceDestDir = Path.Combine(strDirectory, "system");
					if (Directory.Exists(strResourceDestDir))
						RecursiveDeleteDirectory(strResourceDestDir);
					Directory.CreateDirectory(strResourceDestDir);
					if (clProgress != null)
					{
						clProgress.SetProgress(75, 100);
						clProgress.SetText(strResourceDestDir);
					}
					if (clProgress != null)
						clNotify = new ProgressGear(clProgress, 75, 90, 100);
					{
						GeneralSettings clSettings = this.Root.GeneralSettings;
						{
							// The cab name is built from the orientation and the color scheme,
							// e.g. landscape with scheme 2 gives LandscapeColor2-system.cab, and
							// its contents go into system.
							string strOrientation = clSettings.OrientationIsLandscape ? "Landscape" : "Portrait";
							{
								string strFile = Path.Combine(strCurrentDir,
									string.Format("{0}Color{1}-system.cab", strOrientation,
									clSettings.ColorScheme));
								clExtract.ExtractFile(strFile, strResourceDestDir);
								aclDownloadFiles.Add("system");

								//delete font and alarm directory
								if (Directory.Exists(Path.Combine(strDirectory, "font")))
									RecursiveDeleteDirectory(Path.Combine(strDirectory, "font"));
								if (Directory.Exists(Path.Combine(strDirectory, "alarm")))
									RecursiveDeleteDirectory(Path.Combine(strDirectory, "alarm"));
								// The font and alarm directories are removed before the external
								// files are saved; SaveExternalFiles receives the output directory
								// and the running download list.
								clCreateImageContext.SaveExternalFiles(strDirectory, aclDownloadFiles);

								//special treatment of firmware updates - they
								// will only be included if it is a final download
								// and if the special flag is set
								if (boMayIncludeFirmwareUpdate && IncludeFirmwareUpdate)
								{
									{
										//Create MSP directory with files
										strResourceDestDir = Path.Combine(strDirectory, "msp");
										if (Directory.Exists(strResourceDestDir))
											RecursiveDeleteDirectory(strResourceDestDir);
										Directory.CreateDirectory(strResourceDestDir);
										if (clProgress != null)
										{
											clProgress.SetProgress(85, 100);
											clProgress.SetText(strResourceDestDir);
										}
										if (clProgress != null)
											clNotify = new ProgressGear(clProgress, 85, 90, 100);
										{
											// The msp and xs folders are added only when the
											// caller allows it and IncludeFirmwareUpdate is set;
											// both are unpacked from cab files next to the
											// assembly.
											string strMspFile = Path.Combine(strCurrentDir, "msp.cab");
											clExtract.ExtractFile(strMspFile, strResourceDestDir);
											aclDownloadFiles.Add("msp");
										}
									}

									//Create XS directory with files
									strResourceDestDir = Path.Combine(strDirectory, "xs");
									if (Directory.Exists(strResourceDestDir))
										RecursiveDeleteDirectory(strResourceDestDir);
									Directory.CreateDirectory(strResourceDestDir);
									if (clProgress != null)
									{
										clProgress.SetProgress(90, 100);
										clProgress.SetText(strResourceDestDir);
									}
									if (clProgress != null)
										clNotify = new ProgressGear(clProgress, 90, 95, 100);
									{
										string strXsFile = Path.Combine(strCurrentDir, "xs.cab");
										clExtract.ExtractFile(strXsFile, strResourceDestDir);
										aclDownloadFiles.Add("xs");
										// Reset "include firmware update" indicator so that
										// subsequent downloads do not upload firmware.
										m_boIncludeFirmwareUpdate = false;
									}
								}
							}
						}
					}
				}
			}
			if (clProgress != null)
			{
				clProgress.SetProgress(95, 100);
				clProgress.SetText(ResFactory.ResourceManager.GetString("Progress_Finalizing"));
			}
			// The hash table is written last so it covers every listed entry in its final state;
			// hashtable.xml is not in the list itself and so is not hashed.
			CreateHashTable(strDirectory, (string[])aclDownloadFiles.ToArray(typeof(string)));

			if (clProgress != null)
			{
				clProgress.SetProgress(100, 100);
				clProgress.SetText(ResFactory.ResourceManager.GetString("Progress_Finished"));
			}
			// Returns the current image version; creating the image does not bump it.
			return ImageVersion;
		}

		public static void ZipDirectory(string strDirectory, string strZipFile)
		{
			// The wrapped entry factory supplies the file dates, and all additions are batched
			// between BeginUpdate and CommitUpdate.
			using (ZipFile clZipFile = ZipFile.Create(strZipFile))
			{
				clZipFile.EntryFactory = new MyEntryFactory(strDirectory, clZipFile.EntryFactory);
				clZipFile.BeginUpdate();
				RecursiveAddDirectoryToZip(strZipFile, clZipFile, strDirectory, "");
				clZipFile.CommitUpdate();
			}
		}

		private static void RecursiveAddDirectoryToZip(string strZipFile, ZipFile clZipFile,
			string strBaseDirectory, string strRelativeDirectory)
		{
			string strCurrentDirectory;
			// An empty relative path means the base directory itself, so entry names at that level
			// have no folder prefix.
			if (strRelativeDirectory == "")
				strCurrentDirectory = strBaseDirectory;
			else
				strCurrentDirectory = Path.Combine(strBaseDirectory, strRelativeDirectory);

			//add all files
			string strEntryName;
			foreach (string strPath in Directory.GetFiles(strCurrentDirectory))
			{
				// Skips the archive itself when it is written inside the directory being zipped;
				// the comparison ignores case.
				if (strPath.ToLower() == strZipFile.ToLower())
					continue;

				if (strRelativeDirectory == "")
					strEntryName = Path.GetFileName(strPath);
				else
					strEntryName = Path.Combine(strRelativeDirectory, Path.GetFileName(strPath));
				// CleanName turns the Windows-style relative path into a zip entry name.
				strEntryName = ZipEntry.CleanName(strEntryName);
				clZipFile.Add(strPath, strEntryName);
			}

			//recurse into subdirectories
			string strSubDirectory;
			// The recursion carries the relative path, so entries keep their folder structure;
			// e.g. a file two levels down gets a name like txt/de/a.bin.
			foreach (string strPath in Directory.GetDirectories(strCurrentDirectory))
			{
				if (strRelativeDirectory == "")
					strSubDirectory = Path.GetFileName(strPath);
				else
					strSubDirectory = Path.Combine(strRelativeDirectory,
						Path.GetFileName(strPath));
				RecursiveAddDirectoryToZip(strZipFile, clZipFile, strBaseDirectory, strSubDirectory);
			}
		}

		public static void UnzipToDirectory(string strZipFile, string strDirectory)
		{
			if (!Directory.Exists(strDirectory))
				Directory.CreateDirectory(strDirectory);

			// One buffer is reused for every entry.
			byte[] abBuffer = new byte[4096]; // 4K is optimum
			using (ZipFile clZipFile = new ZipFile(strZipFile))
			{
				string strFileName;
				string strFullFileName;
				// A normalized target root with exactly one trailing separator, so a sibling
				// folder such as out2 cannot pass the prefix test meant for out.
				string strRootPrefix = Path.GetFullPath(strDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				foreach (ZipEntry clEntry in clZipFile)
				{
					strFileName = clEntry.Name.Replace("/", "\\");
					strFullFileName = Path.GetFullPath(Path.Combine(strDirectory, strFileName));
					// Entries that resolve outside the target directory, such as a name starting
					// with ..\, are skipped.
					if (!strFullFileName.StartsWith(strRootPrefix, StringComparison.OrdinalIgnoreCase))
						continue;
					if (clEntry.IsDirectory)
					{
						if (!Directory.Exists(strFullFileName))
							Directory.CreateDirectory(strFullFileName);
					}
					else if (clEntry.IsFile)
					{
						// Parent folders are created even when the archive has no directory entry
						// for them.
						if (!Directory.Exists(Path.GetDirectoryName(strFullFileName)))
							Directory.CreateDirectory(Path.GetDirectoryName(strFullFileName));
						using (FileStream clOut = new FileStream(strFullFileName,
								   FileMode.Create, FileAccess.Write))
						{
							using (Stream clIn = clZipFile.GetInputStream(clEntry))
							{
								int sdwSize;
								while ((sdwSize = clIn.Read(abBuffer, 0, abBuffer.Length)) > 0)
								{
									clOut.Write(abBuffer, 0, sdwSize);
								}
							}//using
						}//using
						// All three timestamps are set to the entry date after the streams are
						// closed, so the copy does not carry the time it was written.
						File.SetCreationTime(strFullFileName, clEntry.DateTime);
						File.SetLastAccessTime(strFullFileName, clEntry.DateTime);
						File.SetLastWriteTime(strFullFileName, clEntry.DateTime);
					}//else if
				}//foreach
			}//using
		}

		public static void RecursiveDeleteDirectory(string strDirectory)
		{
			// A missing directory is a no-op.
			if (!Directory.Exists(strDirectory))
				return;
			foreach (string strFile in Directory.GetFiles(strDirectory))
			{
				// The read-only attribute is cleared first, because File.Delete refuses read-only
				// files.
				File.SetAttributes(strFile, File.GetAttributes(strFile) & ~FileAttributes.ReadOnly);
				File.Delete(strFile);
			}
			foreach (string strSubDir in Directory.GetDirectories(strDirectory))
				RecursiveDeleteDirectory(strSubDir);
			// This non-recursive delete succeeds only because the files and subdirectories are
			// already gone.
			Directory.Delete(strDirectory, false);
		}

		private byte[] MakeMCB(ushort wStartAddr, ushort wLength, byte bAccess, byte bTypeOwner)
		{
			// Builds an 8-byte control block: start address and length little-endian, then the
			// access byte and the type/owner byte, then two zero bytes. E.g. start 0x4800 and
			// length 0x0123 give 00 48 23 01.
			byte[] abResult = new byte[8];
			abResult[0] = (byte)(wStartAddr & 0xff);
			abResult[1] = (byte)(wStartAddr >> 8);
			abResult[2] = (byte)(wLength & 0xff);
			abResult[3] = (byte)(wLength >> 8);
			abResult[4] = bAccess;
			abResult[5] = bTypeOwner;
			abResult[6] = 0; // "Used" byte count
			abResult[7] = 0; //     "    " high-bytes
			return abResult;
		}
		private byte[] MakePointer(ushort wAddr)
		{
			// Big-endian, high byte first: 0x4000 gives 40 00.
			byte[] abResult = new byte[2];
			abResult[0] = (byte)(wAddr >> 8);
			abResult[1] = (byte)(wAddr & 0xff);
			return abResult;
		}

		public static RelativeVersion DetermineRelativeFirmwareVersion(
			string strDirectory)
		{
			// Any failure reading the device's info.xml gives Unavailable instead of an exception.
			try
			{
				//load device info file for analyzed device firmware
				string strFileName = Path.Combine(strDirectory, "info.xml");
				XmlDocument clDoc = new XmlDocument();
				clDoc.Load(strFileName);
				// Without an /info/sw element no comparison is possible.
				XmlElement clSwElement = clDoc.SelectSingleNode("/info/sw") as XmlElement;
				if (clSwElement == null)
					return RelativeVersion.Unavailable;

				string strCurrentDir = Assembly.GetExecutingAssembly().CodeBase;
				if (strCurrentDir.StartsWith("file:///"))
					strCurrentDir = new Uri(strCurrentDir).LocalPath;
				strCurrentDir = Path.GetDirectoryName(strCurrentDir);

				//check against older firmware versions
				foreach (string strResourceName in new string[]
					 {
						"info_V1_0_157_0.xml",
						"info_V1_1_189_0.xml",
						"info_V1_2_197_0.xml",
						"info_V1_3_203_0.xml",
						"info_V1_4_204_0.xml",
						"info_V2_0_210_0.xml",
						"info_V2_2_215_0.xml",
						"info_V1_0_197_0.xml",
					 })
				{
					// Each listed older info file next to the assembly is compared in order. A
					// missing file is skipped, the first match gives Older, and a failure loading
					// any one of them ends with Unavailable.
					try
					{
						string strOlderFile = Path.Combine(strCurrentDir, strResourceName);
						if (File.Exists(strOlderFile))
						{
							XmlDocument clDocCompare = new XmlDocument();
							clDocCompare.Load(strOlderFile);
							XmlElement clSwElementCompare =
								clDocCompare.SelectSingleNode("/info/sw") as XmlElement;
							if (clSwElementCompare != null)
							{
								if (IsEqualFirmwareVersion(clSwElement, clSwElementCompare))
								{
									return RelativeVersion.Older;
								}
							}
						}
					}
					catch (Exception)
					{
						return RelativeVersion.Unavailable;
					}
				}

				//Check if the device has the latest firmware version
				string strCurrentVersionFileName = "info_V2_3_230_0.xml";  //our latest firmware version
				// The current info file is compared last: a match gives Current, while no match or
				// a missing file falls through to Newer.
				try
				{
					string strCurrentVersionFile = Path.Combine(strCurrentDir, strCurrentVersionFileName);
					if (File.Exists(strCurrentVersionFile))
					{
						XmlDocument clDocCompare = new XmlDocument();
						clDocCompare.Load(strCurrentVersionFile);
						XmlElement clSwElementCompare =
							clDocCompare.SelectSingleNode("/info/sw") as XmlElement;
						if (clSwElementCompare != null)
						{
							if (IsEqualFirmwareVersion(clSwElement, clSwElementCompare))
							{
								return RelativeVersion.Current;
							}
						}
					}
				}
				catch (Exception)	//loading info file failed
				{
					return RelativeVersion.Unavailable;
				}
				//must be a newer version
				return RelativeVersion.Newer;
			}
			catch (Exception)
			{
				return RelativeVersion.Unavailable;
			}
		}

		private static bool IsEqualFirmwareVersion(XmlElement clSw1, XmlElement clSw2)
		{
			// Two sw elements match by the text of their hashcode children when both have one.
			// When neither has one, they match if every child name exists on both sides and
			// matching children compare equal by the same rule. One element with a hashcode and
			// one without never match.
			XmlNode clHashNode1 = clSw1.SelectSingleNode(m_cstrXmlElementNameHashCode);
			XmlNode clHashNode2 = clSw2.SelectSingleNode(m_cstrXmlElementNameHashCode);
			if (clHashNode1 != null && clHashNode2 != null)
			{
				if (clHashNode1.InnerText != clHashNode2.InnerText)
					return false;
				return true;
			}
			else if (clHashNode1 == null && clHashNode2 == null)
			{
				// Children of the first element are looked up by name and compared recursively;
				// the second loop only checks that the second element has no extra child names.
				XmlElement clEntry;
				foreach (XmlElement clChild in clSw1)
				{
					clEntry = clSw2.SelectSingleNode(clChild.Name) as XmlElement;
					if (clEntry == null)
						return false;
					if (!IsEqualFirmwareVersion(clChild, clEntry))
						return false;
				}
				foreach (XmlElement clChild in clSw2)
				{
					clEntry = clSw1.SelectSingleNode(clChild.Name) as XmlElement;
					if (clEntry == null)
						return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Load an image into a new device.
		/// </summary>
		/// <param name="strDirectory">the directory containing all image files</param>
		/// <param name="clSource">the source device this image file has been generated from
		/// - MayBeNull.</param>
		/// <returns>a pre-loaded device object. the top level object contains some protected
		/// constructor to further customize all objects that may depend on this image - this
		/// is solely pupose for import checking.</returns>
		public static ImportInfo LoadImage(string strDirectory, Device clSource)
		{
			//regular.hex
			byte[] abData = null;
			// All three hex files must exist, unlike the resource directories; StreamReader throws
			// when one is missing.
			string strConfigImportFile = Path.Combine(strDirectory, "config.hex");
			using (StreamReader clHexInput = new StreamReader(strConfigImportFile))
			{
				abData = IntelHex.Read(clHexInput, 0x4800, 0xb800);
			}

			//check for file version, etc.
			Device clDevice = new Device();
			// The manufacturer and program number are copied from the source device when one is
			// given; the source also supplies names for matching group addresses.
			if (clSource != null)
			{
				clDevice.ManufacturerID = clSource.ManufacturerID;
				clDevice.ApplicationProgramNumber = clSource.ApplicationProgramNumber;
			}
			// The context holds the parameter data and later the table data; ReadElementHeader
			// walks it below.
			LoadImageContext clLoadImageContext = new LoadImageContext(
				clDevice.Root, abData, strDirectory);

			//tables.hex
			strConfigImportFile = Path.Combine(strDirectory, "tables_e.hex");
			using (StreamReader clHexInput = new StreamReader(strConfigImportFile))
			{
				// Empty table data leaves the context's tables unset.
				byte[] abExtTables = IntelHex.Read(clHexInput, 0x4000, 0x800);
				if (abExtTables.Length >= 1)
					clLoadImageContext.SetExternalTables(abExtTables);
			}
			// Group addresses are set only after each table is read, because the context exposes
			// the addresses found in those tables.
			clDevice.SetExternalGroupAddresses(clLoadImageContext.ExternalGroupAddresses,
				clSource);
			strConfigImportFile = Path.Combine(strDirectory, "tables_i.hex");
			using (StreamReader clHexInput = new StreamReader(strConfigImportFile))
			{
				byte[] abIntTables = IntelHex.Read(clHexInput, 0x1000, 0x800);
				if (abIntTables.Length >= 1)
					clLoadImageContext.SetInternalTables(abIntTables);
			}
			clDevice.SetInternalGroupAddresses(clLoadImageContext.InternalGroupAddresses,
				clSource);

			//Text resources
			{
				// Each resource directory is optional and is skipped when absent.
				string strImportDir = Path.Combine(strDirectory, "txt");
				if (Directory.Exists(strImportDir))
					clDevice.m_clTextResourceManager.LoadImageFiles(strImportDir);
			}

			//Symbol resources
			{
				string strImportDir = Path.Combine(strDirectory, "symb");
				if (Directory.Exists(strImportDir))
					clDevice.m_clSymbolResourceManager.LoadImageFiles(strImportDir, false);
			}

			//Page image resources
			{
				string strImportDir = Path.Combine(strDirectory, "page");
				if (Directory.Exists(strImportDir))
					clDevice.m_clPageImgResourceManager.LoadImageFiles(strImportDir, false);
			}

			//Slideshow image resources
			{
				string strImportDir = Path.Combine(strDirectory, "dia");
				if (Directory.Exists(strImportDir))
					clDevice.m_clSlideshowImgResourceManager.LoadImageFiles(strImportDir, true);
			}

			//Determine firmware version
			RelativeVersion enFirmwareVersion = DetermineRelativeFirmwareVersion(strDirectory);

			//primary startup - entry point for whole node reproduction!
			LoadImageContext clContext = clLoadImageContext.ReadElementHeader();
			//check for StartIndicator
			if (clContext == null)
			{
				Trace.WriteLine("W#Root.LoadFromImage: Missing StartIndicator");
				throw new LoadImageException(ParamDesc.StartIndicator,
					LoadImageException.Reason.MissingStartIndicator, null);
			}
			// The first header read must be StartIndicator; a null context and any other
			// descriptor each throw a LoadImageException with its own reason.
			if (clContext.CurrentParamDesc != ParamDesc.StartIndicator)
			{
				Trace.WriteLine(string.Format(
					"W#Root.LoadFromImage: unexpected ParamDesc {0} (expected StartIndicator)",
					clContext.CurrentParamDesc));
				throw new LoadImageException(clContext.CurrentParamDesc,
					LoadImageException.Reason.UnexpectedParamDesc, ParamDesc.StartIndicator);
			}
			// Root.LoadFromImage rebuilds the element tree from the rest of the image.
			clDevice.Root.LoadFromImage(clContext);

			//get Config version
			RelativeVersion enConfigVersion;
			// The version read from the image is compared with Root.ImageVersion; e.g. an image
			// version below it counts as Older.
			if (clContext.Version < Root.ImageVersion)
				enConfigVersion = RelativeVersion.Older;
			else if (clContext.Version > Root.ImageVersion)
				enConfigVersion = RelativeVersion.Newer;
			else
				enConfigVersion = RelativeVersion.Current;

			// The scratch device is exported with everything included and analyzed back from
			// memory, so the caller gets the same ImportInfo as for a file import; the two
			// relative versions found here then overwrite the ones Analyze set.
			using (MemoryStream clMemStream = new MemoryStream())
			{
				ExportOptions stExportOptions = new ExportOptions();
				stExportOptions.WithExternalGroupAddresses = true;
				stExportOptions.WithInternalGroupAddresses = true;
				stExportOptions.WithAllSlideshowImages = true;
				clDevice.Export(clDevice.Root, clMemStream, stExportOptions);
				clMemStream.Seek(0, SeekOrigin.Begin);

				Device.ImportOptions stImportOptions = new Device.ImportOptions();
				stImportOptions.WithExternalGroupAddresses = true;
				stImportOptions.WithInternalGroupAddresses = true;
				stImportOptions.WithSlideshowImages = true;
				ImportInfo stImportInfo = Analyze(clMemStream, stImportOptions);
				stImportInfo.m_enRelativeFirmwareVersion = enFirmwareVersion;
				stImportInfo.m_enRelativeConfigVersion = enConfigVersion;
				return stImportInfo;
			}
		}

		//--------------------------------------
		// System status
		//--------------------------------------
		public DeviceSystemStatus SystemStatus
		{
			get { return m_stSystemStatus; }
		}

		public void ReadSystemStatus(string strDirectory)
		{
			// Defaults are set first, so values missing from info.xml keep their defaults and the
			// status counts as valid even without a diskspace node.
			ClearSystemStatus();

			string strFileName = Path.Combine(strDirectory, "info.xml");
			XmlDocument clDoc = new XmlDocument();
			clDoc.Load(strFileName);
			// Reads only the free space and cluster size under harddisk and flashcard, each parsed
			// as an unsigned integer.
			XmlNode clDiskSpaceNode = clDoc.SelectSingleNode("/info/hw/diskspace");
			if (clDiskSpaceNode != null)
			{
				XmlNode clHardDisk = clDiskSpaceNode.SelectSingleNode("harddisk");
				if (clHardDisk != null)
				{
					m_stSystemStatus.FreeHardDisk = Convert.ToUInt32(clHardDisk.SelectSingleNode("freeforets").InnerText);
					m_stSystemStatus.ClusterSizeHardDisk = Convert.ToUInt32(clHardDisk.SelectSingleNode("clustersize").InnerText);
				}
				XmlNode clFlashCard = clDiskSpaceNode.SelectSingleNode("flashcard");
				if (clFlashCard != null)
				{
					m_stSystemStatus.FreeFlashCard = Convert.ToUInt32(clFlashCard.SelectSingleNode("freeforets").InnerText);
					m_stSystemStatus.ClusterSizeFlashCard = Convert.ToUInt32(clFlashCard.SelectSingleNode("clustersize").InnerText);
				}

				m_boSystemStatusValid = true;
				m_boMemoryUsageValid = false;
			}
		}

		public void ClearSystemStatus()
		{
			// Marks the status valid with fixed defaults and invalidates memory usage, so the next
			// GetMemoryUsage recomputes against these values.
			m_stSystemStatus.FreeHardDisk = 10485760;        // 10 MB
			m_stSystemStatus.ClusterSizeHardDisk = 512;
			m_stSystemStatus.FreeFlashCard = 53477376;       // 51 MB
			m_stSystemStatus.ClusterSizeFlashCard = 8192;
			m_boSystemStatusValid = true;
			m_boMemoryUsageValid = false;
		}


		private void SetExternalGroupAddresses(ushort[] awGroupAddresses, Device clGroupNameSource)
		{
			// A null address list is ignored.
			if (awGroupAddresses != null)
			{
				ResourceManager clResMgr = ResFactory.ResourceManager;
				GroupAddress clSourceGroupAddress;
				GroupAddress clGroupAddress;
				foreach (ushort wGroupAddress in awGroupAddresses)
				{
					clSourceGroupAddress = null;
					if (clGroupNameSource != null)
						clSourceGroupAddress = clGroupNameSource.FindExternalGroupAddress(
							wGroupAddress, false);
					// Each address is created in this device's tree if it is missing, so every
					// listed address exists afterward.
					clGroupAddress = FindExternalGroupAddress(wGroupAddress, true);

					// Names and descriptions from the source fill only the fields that are still
					// null, at the group address, middle group and main group levels.
					if (clSourceGroupAddress != null)
					{
						//Address does already exist
						if (clGroupAddress.Name == null)
							clGroupAddress.Name = clSourceGroupAddress.Name;
						if (clGroupAddress.Description == null)
							clGroupAddress.Description = clSourceGroupAddress.Description;
						if (clGroupAddress.ParentMiddleGroup.Name == null)
							clGroupAddress.ParentMiddleGroup.Name
								= clSourceGroupAddress.ParentMiddleGroup.Name;
						if (clGroupAddress.ParentMiddleGroup.Description == null)
							clGroupAddress.ParentMiddleGroup.Description
								= clSourceGroupAddress.ParentMiddleGroup.Description;
						if (clGroupAddress.ParentMiddleGroup.Parent.Name == null)
							clGroupAddress.ParentMiddleGroup.Parent.Name
								= clSourceGroupAddress.ParentMiddleGroup.Parent.Name;
						if (clGroupAddress.ParentMiddleGroup.Parent.Description == null)
							clGroupAddress.ParentMiddleGroup.Parent.Description
								= clSourceGroupAddress.ParentMiddleGroup.Parent.Description;
					}
					else
					{ // default name
						// Default names use the address parts; e.g. 0x0A05 gives main group 1 and
						// middle group 2, and the address number is 5, or 517 when
						// TwoLevelGroupAddresses masks the low 11 bits.
						if (clGroupAddress.Name == null)
							clGroupAddress.Name = string.Format("{0} {1}",
								clResMgr.GetString("GroupAddress_GroupAddress"),
								TwoLevelGroupAddresses
								? wGroupAddress & 0x0007ff
								: wGroupAddress & 0x0000ff);
						if (clGroupAddress.ParentMiddleGroup.Name == null)
							clGroupAddress.ParentMiddleGroup.Name = string.Format("{0} {1}",
							  clResMgr.GetString("GroupAddress_MiddleGroup"),
							  (wGroupAddress & 0x000700) >> 8);
						if (clGroupAddress.ParentMiddleGroup.Parent.Name == null)
							clGroupAddress.ParentMiddleGroup.Parent.Name = string.Format("{0} {1}",
							clResMgr.GetString("GroupAddress_MainGroup"),
							   (wGroupAddress & 0x00f800) >> 11);
					}
				}
			}
		}

		private void SetInternalGroupAddresses(ushort[] awGroupAddresses, Device clGroupNameSource)
		{
			if (awGroupAddresses != null)
			{
				ResourceManager clResMgr = ResFactory.ResourceManager;
				GroupAddress clSourceGroupAddress;
				GroupAddress clGroupAddress;
				foreach (ushort wGroupAddress in awGroupAddresses)
				{
					clSourceGroupAddress = null;
					if (clGroupNameSource != null)
						clSourceGroupAddress = clGroupNameSource.FindInternalGroupAddress(
							wGroupAddress, false);
					// Always creates and adds a new internal address rather than looking one up in
					// this device.
					clGroupAddress = new GroupAddress(wGroupAddress, true);

					// A matching source address has its name and description copied outright;
					// otherwise the default name uses the full address number.
					if (clSourceGroupAddress != null)
					{
						//Address did already exist
						clGroupAddress.Name = clSourceGroupAddress.Name;
						clGroupAddress.Description = clSourceGroupAddress.Description;
					}
					else clGroupAddress.Name = string.Format("{0} {1}",
							 clResMgr.GetString("GroupAddress_GroupAddress"), wGroupAddress);
					InternalGroupAddresses.Add(clGroupAddress);
				}
			}
		}

		//------------------------------------------------------------------------
		// Memory control functions
		//------------------------------------------------------------------------
		public void LightweightImageUpdate()
		{
			// Runs image generation into a context that is then discarded, writing no files.
			CreateImageContext clCreateImageContext = new CreateImageContext(false);
			this.Root.CreateImage(clCreateImageContext);
		}

		public static UInt32 GetFileSizeOnDisk(UInt32 dwFileSize, UInt32 dwClusterSize)
		{
			// Rounds up to whole clusters: 1000 bytes with 512-byte clusters is 1 full cluster
			// plus a remainder, so 2 clusters or 1024 bytes. A size of zero gives 0, and a cluster
			// size of zero throws DivideByZeroException.
			UInt32 dwNumClusters = dwFileSize / dwClusterSize;
			if ((dwFileSize % dwClusterSize) != 0)
				dwNumClusters++;
			return dwNumClusters * dwClusterSize;
		}

		public MemoryUsage GetMemoryUsage(bool boForceRefresh)
		{
			// Recomputed only when the cache flag is clear or a refresh is forced, as Check does.
			if (!m_boMemoryUsageValid || boForceRefresh)
			{
				CreateImageContext clCreateImageContext = new CreateImageContext(false);
				this.Root.CreateImage(clCreateImageContext);
				m_stMemoryUsage = clCreateImageContext.GetMemoryUsage();

				//static files:
				uint dwCluster = m_boSystemStatusValid ? m_stSystemStatus.ClusterSizeHardDisk : 512;
				// Data space is the page and text resource sizes rounded to hard disk clusters,
				// plus a fixed constant for static files; without a valid status, 512-byte
				// clusters are assumed.
				m_stMemoryUsage.UsedDataSpace =
					PageImgResourceManager.GetTotalDataSize(dwCluster) +
					TextResourceManager.GetTotalDataSize(dwCluster)
					+ 481971;

				// Limits from the system status replace the ones from the context only when a
				// status is valid.
				if (m_boSystemStatusValid)
					m_stMemoryUsage.MaxDataSpace = m_stSystemStatus.FreeHardDisk;

				//NAND files:
				uint dwNandCluster = m_boSystemStatusValid ? m_stSystemStatus.ClusterSizeFlashCard : 8192;
				m_stMemoryUsage.UsedSlideshowSpace = 0;
				// In slideshow stand-by mode every slideshow image counts. Otherwise only the
				// single stand-by picture counts, rounded to flash card clusters, which are taken
				// as 8192 bytes without a valid status.
				if (this.Root.GeneralSettings.StandByMode == StandByMode.SlideShow)
				{
					m_stMemoryUsage.UsedSlideshowSpace =
						SlideshowImgResourceManager.GetTotalDataSize(dwNandCluster);

				}
				else
				{
					if (this.Root.GeneralSettings.StandByPicture != null &&
						!this.Root.GeneralSettings.StandByPicture.IsEmpty)
					{
						ImageResource clImgResource = m_clSlideshowImgResourceManager.GetImage(this.Root.GeneralSettings.StandByPicture);
						if (clImgResource != null && clImgResource.Data != null)
							m_stMemoryUsage.UsedSlideshowSpace = GetFileSizeOnDisk((UInt32)clImgResource.Data.Length, dwNandCluster);
					}
				}

				if (m_boSystemStatusValid)
					m_stMemoryUsage.MaxSlideshowSpace = m_stSystemStatus.FreeFlashCard;

				m_boMemoryUsageValid = true;
			}
			return m_stMemoryUsage;
		}

		//-------------------------------------
		// Import/Export
		//-------------------------------------
		/// <summary>
		/// Create a HashTable in one directory.
		/// </summary>
		/// <param name="strDirectory">the directory to create the HashTable in</param>
		/// <param name="aclFilter">if null, any file and directory in strDirectory
		/// is taken; otherwise only files/subdirectories are taken that share the same
		/// name as one element in aclFilter. Currently this is a one level filter, subfilters
		/// are not yet implemented.</param>
		/// <remarks>If an error occurs an exception occurs.</remarks>
		private void CreateHashTable(string strDirectory, string[] aclFilter)
		{
			//hm, should this be specified somewhere else, for example, should
			//every download file register MyselfForDownload if was generated?
			try
			{
				// Writes hashtable.xml into the same directory it hashes, with header comments, a
				// generation timestamp and a version attribute on the root element.
				string strFileName = Path.Combine(strDirectory, "hashtable.xml");
				XmlTextWriter clXmlWriter = new XmlTextWriter(strFileName, System.Text.Encoding.UTF8);
				try
				{
					clXmlWriter.Formatting = Formatting.Indented;
					clXmlWriter.WriteStartDocument();
					clXmlWriter.WriteComment("Hash table of directory entries.");
					clXmlWriter.WriteComment("For each file in directory, there is stored a hash code generated with MD5 algorithm.");
					clXmlWriter.WriteComment("File generated: " + DateTime.Now.ToString());
					clXmlWriter.WriteStartElement(m_cstrXmlElementNameHashTable);
					clXmlWriter.WriteAttributeString(m_cstrXmlFormatVersionAttributeName, m_cstrXmlFormatVersionHashTable);

					// One MD5 instance is shared by every file, and ComputeHash hashes each stream
					// independently.
					using (HashAlgorithm clHashAlgorithm = new MD5CryptoServiceProvider())
					{
						DirectoryInfo clDirectory = new DirectoryInfo(strDirectory);
						DirectoryToXml(clDirectory, aclFilter, clHashAlgorithm, clXmlWriter);
					}

					clXmlWriter.WriteEndElement();
					clXmlWriter.WriteEndDocument();
				}
				finally
				{
					clXmlWriter.Close();
				}
			}
			catch (Exception clEx)
			{
				// Any failure, including one in the helpers, is rethrown as a general Exception
				// with a localized message and the original as its inner exception.
				string strMsg = ResFactory.ResourceManager.GetString("Message_CreatingHashTableFailed");
				throw new Exception(strMsg, clEx);
			}
		}

		// Helper function for CreateHashTable
		private void DirectoryToXml(DirectoryInfo clDirectory, string[] aclFilter,
			HashAlgorithm clHashAlgorithm, XmlTextWriter clXmlWriter)
		{
			try
			{
				FileSystemInfo[] aclDirectoryEntries =
					clDirectory.GetFileSystemInfos();
				// Sorted with directories first, then files, each by name, so the element order is
				// stable.
				Array.Sort(aclDirectoryEntries,
					new ComparerDirectoryEntryAscending());
				foreach (FileSystemInfo clDirectoryEntry in aclDirectoryEntries)
				{
					// filter for one level?
					if (aclFilter != null
						&& Array.IndexOf(aclFilter, clDirectoryEntry.Name) < 0)
						continue;

					// The filter applies only at the top level; subdirectories are recursed with a
					// null filter, so everything inside a listed directory is hashed.
					if (clDirectoryEntry.GetType() == typeof(DirectoryInfo))
					{
						DirectoryInfo clSubDirectory =
							new DirectoryInfo(clDirectoryEntry.FullName);
						clXmlWriter.WriteStartElement(
							clSubDirectory.Name.ToLower());
						DirectoryToXml(clSubDirectory, null, clHashAlgorithm, clXmlWriter);
						clXmlWriter.WriteEndElement();
					}
					else if (clDirectoryEntry.GetType() == typeof(FileInfo))
					{
						FileInfo clFile = (FileInfo)clDirectoryEntry;
						clXmlWriter.WriteStartElement(
							clFile.Name.ToLower());
						// Element names are the lowercased file or directory names, and each file
						// element holds its MD5 as BinHex text, so 16 bytes become 32 hex digits.
						byte[] abHashCode = GetHashCode(clFile, clHashAlgorithm);
						clXmlWriter.WriteBinHex(abHashCode, 0, abHashCode.Length);
						clXmlWriter.WriteEndElement();
					}
				}
			}
			catch (Exception clEx)
			{
				string strMsg = ResFactory.ResourceManager.GetString("Message_WritingDirectoryToXMLFailed");
				throw new Exception(strMsg, clEx);
			}
		}

		// Helper function for CreateHashTable and DirectoryToXml
		private byte[] GetHashCode(FileInfo clFile, HashAlgorithm clHashAlgorithm)
		{
			try
			{
				byte[] abHashCode;
				// The file is opened read-only and closed before the hash is returned.
				using (FileStream clStream = new FileStream(clFile.FullName, FileMode.Open, FileAccess.Read))
				{
					abHashCode = clHashAlgorithm.ComputeHash(clStream);
				}
				return abHashCode;
			}
			catch (Exception clEx)
			{
				string strMsg = ResFactory.ResourceManager.GetString("Message_GettingFileHashCodeFailed");
				throw new Exception(strMsg, clEx);
			}
		}

		//-------------------------------------
		// ActiveX helper
		//-------------------------------------
		/// <summary>
		/// Create an XML version of the data model. Maybe this is preferred for
		/// import/export. It is now in a test phase.
		/// </summary>
		/// <returns></returns>
		public XmlDocument GetAsXml()
		{
			// Wraps the model under a tp2 root element filled by Root.CreateXml.
			XmlDocument clDoc = new XmlDocument();
			XmlElement clRoot = clDoc.CreateElement("tp2");
			clDoc.AppendChild(clRoot);
			this.Root.CreateXml(clRoot);
			return clDoc;
		}

		public void Check(ICheckResult clResult, CheckOptions enOptions)
		{
			// Every part reports into the same result, and memory usage is always recomputed
			// afterward.
			this.Root.Check(clResult, enOptions);

			this.TextResourceManager.Check(clResult, enOptions);

			this.SymbolResourceManager.Check(clResult, enOptions);

			this.PageImgResourceManager.Check(clResult, enOptions);

			this.SlideshowImgResourceManager.Check(clResult, enOptions);

			MemoryUsage clUsage = GetMemoryUsage(true);
			double dblPercentClu = clUsage.GetSummaryPercent(/*oInternal=*/true);
			double dblPercentUser = clUsage.GetSummaryPercent(/*oInternal=*/false);
			// At most one overflow is reported: an internal percentage above 100 is an error, and
			// otherwise a user percentage above 100 is a warning.
			if (dblPercentClu > 100)
			{
				clResult.ReportError(CheckSeverity.Error, this,
					ResFactory.ResourceManager.GetString("Check_RessourceOverflow"));
			}
			else if (dblPercentUser > 100)
			{
				clResult.ReportError(CheckSeverity.Warning, this,
					ResFactory.ResourceManager.GetString("Check_RessourceOverflow"));
			}
		}

		//-------------------------------------
		// Group Address helper functions
		//-------------------------------------
		/// <summary>
		/// Searches for a GroupAddress by address.
		/// </summary>
		/// <param name="wGroupAddress">the address to search for</param>
		/// <returns>the found group address or null</returns>
		public GroupAddress FindGroupAddress(GroupAddress clGroupAddress)
		{
			// Dispatches on the Internal flag and searches by CompleteAddress without creating
			// anything.
			if (clGroupAddress.Internal)
				return FindInternalGroupAddress(clGroupAddress.CompleteAddress);
			else
				return FindExternalGroupAddress(clGroupAddress.CompleteAddress);
		}
		/// <summary>
		/// Searches for an external GroupAddress by address.
		/// </summary>
		/// <param name="wGroupAddress">the address to search for</param>
		/// <returns>the found group address or null</returns>
		public GroupAddress FindExternalGroupAddress(ushort wGroupAddress)
		{
			return FindExternalGroupAddress(wGroupAddress, false);
		}
		/// <summary>
		/// Searches for an external GroupAddress by address.
		/// </summary>
		/// <param name="wGroupAddress">the address to search for</param>
		/// <param name="boAddIfMissing">if true, creates a new group address if the desired
		/// address does not exist yet.</param>
		/// <returns>the found group address or null</returns>
		public GroupAddress FindExternalGroupAddress(ushort wGroupAddress, bool boAddIfMissing)
		{
			// Splits the 16-bit address into 5 bits main group, 3 bits middle group and 8 bits
			// address; e.g. 0x0A05 gives main 1, middle 2, address 5. With boAddIfMissing each
			// missing level is created and added; otherwise the first missing level returns null.
			ushort wMainGroupAddress = (ushort)((wGroupAddress & 0xf800) >> 11);
			ExternalMainGroup clMainGroup = this.ExternalMainGroups.
				FindByAddress(wMainGroupAddress);
			if (clMainGroup == null)
			{
				if (!boAddIfMissing)
					return null;
				clMainGroup = new ExternalMainGroup(wMainGroupAddress);
				this.ExternalMainGroups.Add(clMainGroup);
			}

			ushort wMiddleGroupAddress = (ushort)((wGroupAddress & 0x0700) >> 8);
			ExternalMiddleGroup clMiddleGroup = clMainGroup.MiddleGroups.
				FindByAddress(wMiddleGroupAddress);
			if (clMiddleGroup == null)
			{
				if (!boAddIfMissing)
					return null;
				clMiddleGroup = new ExternalMiddleGroup(wMiddleGroupAddress);
				clMainGroup.MiddleGroups.Add(clMiddleGroup);
			}

			// Only the low byte is stored in a new GroupAddress, because the two levels above
			// carry the rest of the address.
			ushort wGrpAddr = (ushort)(wGroupAddress & 0x00ff);
			GroupAddress clGroupAddress = clMiddleGroup.GroupAddresses.FindByAddress(wGrpAddr);
			if (clGroupAddress == null)
			{
				if (!boAddIfMissing)
					return null;
				clGroupAddress = new GroupAddress(wGrpAddr, /*oInternal=*/false);
				clMiddleGroup.GroupAddresses.Add(clGroupAddress);
			}
			return clGroupAddress;
		}
		/// <summary>
		/// Searches for an internal GroupAddress by address.
		/// </summary>
		/// <param name="wGroupAddress">the address to search for</param>
		/// <returns>the found group address or null</returns>
		public GroupAddress FindInternalGroupAddress(ushort wGroupAddress)
		{
			return FindInternalGroupAddress(wGroupAddress, false);
		}

		/// <summary>
		/// Searches for an internal GroupAddress by address.
		/// </summary>
		/// <param name="wGroupAddress">the address to search for</param>
		/// <param name="boAddIfMissing">if true, creates a new group address if the desired
		/// address does not exist yet.</param>
		/// <returns>the found group address or null</returns>
		public GroupAddress FindInternalGroupAddress(ushort wGroupAddress, bool boAddIfMissing)
		{
			// A linear scan comparing Address; InternalGroupAddresses creates the list when
			// needed, so the loop never sees null.
			foreach (GroupAddress clGroupAddress in this.InternalGroupAddresses)
			{
				if (clGroupAddress.Address == wGroupAddress)
					return clGroupAddress;
			}
			if (boAddIfMissing)
			{
				GroupAddress clGroupAddress = new GroupAddress(wGroupAddress, /*oInternal=*/ true);
				InternalGroupAddresses.Add(clGroupAddress);
				return clGroupAddress;
			}
			return null;
		}

		private void MergeExternalGroupAddresses(ExternalMainGroups clImportExternalMainGroups,
			ref ImportResult stImportResult)
		{
			// Merges the imported tree level by level. A main or middle group missing here is
			// detached from its imported parent and moved in whole; otherwise the merge descends
			// to individual addresses.
			foreach (ExternalMainGroup clMainGroup in clImportExternalMainGroups)
			{
				ExternalMainGroup clExistingMainGroup = this.ExternalMainGroups.FindByAddress(
					clMainGroup.Address);
				if (clExistingMainGroup == null)
				{
					Trace.WriteLine(string.Format(
						"1#MergeExternalGroupAddresses: New main group {0}",
						clMainGroup.AddressAsText));
					clMainGroup.Parent = null;
					this.ExternalMainGroups.Add(clMainGroup);
				}
				else
				{
					foreach (ExternalMiddleGroup clMiddleGroup in clMainGroup.MiddleGroups)
					{
						ExternalMiddleGroup clExistingMiddleGroup =
							clExistingMainGroup.MiddleGroups.
							FindByAddress(clMiddleGroup.Address);
						if (clExistingMiddleGroup == null)
						{
							Trace.WriteLine(string.Format(
								"1#MergeExternalGroupAddresses: New middle group {0}",
								clMiddleGroup.AddressAsText));
							clMiddleGroup.Parent = null;
							clExistingMainGroup.MiddleGroups.Add(clMiddleGroup);
						}
						else
						{
							foreach (GroupAddress clGroupAddress in clMiddleGroup.GroupAddresses)
							{
								GroupAddress clExistingGrpAddr = clExistingMiddleGroup.
									GroupAddresses.FindByAddress(clGroupAddress.Address);
								if (clExistingGrpAddr == null)
								{
									Trace.WriteLine(string.Format(
										"1#MergeExternalGroupAddresses: New group address",
										clGroupAddress.AddressAsText));
									clGroupAddress.ParentMiddleGroup = null;
									clExistingMiddleGroup.
										GroupAddresses.Add(clGroupAddress);
								}
								else
								{
									// An existing address keeps its data. If the lengths match or
									// the existing length is SizeUnknown, the clash is only
									// traced; differing lengths add an ArgumentException naming
									// both localized lengths to the result.
									if (clExistingGrpAddr.Length ==
										CommunicationObjectLength.SizeUnknown
										|| clExistingGrpAddr.Length
										== clGroupAddress.Length)
									{
										Trace.WriteLine(string.Format(
											"1#MergeExternalGroupAddresses: group address {0} exists",
											clExistingGrpAddr.AddressAsText));
									}
									else
									{
										Trace.WriteLine(string.Format(
											"1#MergeExternalGroupAddresses: group address {0} exists with different length: {1} instead of {2}",
											clExistingGrpAddr.AddressAsText, clExistingGrpAddr.Length,
												clGroupAddress.Length));
										string strExisting = ResFactory.ResourceManager.
											GetString("Enum_CommunicationObjectLength_" + clExistingGrpAddr.Length.ToString());
										string strNew = ResFactory.ResourceManager.
											GetString("Enum_CommunicationObjectLength_" + clGroupAddress.Length.ToString());
										string strErr =
											string.Format(
											ResFactory.ResourceManager.
											GetString("Message_ImportGroupAddressConflict"),
											clExistingGrpAddr.AddressAsText, strExisting, strNew);
										stImportResult.AddException(
											new ArgumentException(strErr));
									}
								}
							}
						}
					}
				}
			}
		}

		//---------------------------------------
		// Export
		//---------------------------------------
		public void Export(Element clElement, Stream clStream,
			ExportOptions stOptions)
		{
			// A null element is rejected before anything is written.
			if (clElement == null)
				throw new ArgumentException();

			// ImportExportData gathers what the options ask for around the element, and the
			// options also travel as the streaming context for GetObjectData.
			ImportExportData clData = new ImportExportData(this, clElement, stOptions);
			BinaryFormatter clFormatter = new BinaryFormatter();
			StreamingContextStates enStates = 0;
			// Unlike Save, the context states are empty instead of Persistence; the version byte
			// is still written first so Analyze can check it.
			clFormatter.Context = new StreamingContext(enStates, stOptions);
			clFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			//version byte is still written to facilitate further load-checking
			clStream.WriteByte(m_bCurrentSerializeVersion);
			clFormatter.Serialize(clStream, clData);
		}

		public void Export(Element clElement, string strFileName,
			ExportOptions stOptions)
		{
			using (FileStream clOutStream = new FileStream(strFileName, FileMode.Create))
			{
				Export(clElement, clOutStream, stOptions);
			}
		}

		//---------------------------------------
		// Import
		//---------------------------------------
		public static ImportInfo Analyze(Stream clStream,
			ImportOptions stImportOptions)
		{
			//---Check serialization version---
			int sdwVersion = clStream.ReadByte();
			string strMsg;
			// Same version gate as Load: an empty stream or a version above the current one
			// throws.
			if (sdwVersion < 0 || sdwVersion > m_bCurrentSerializeVersion)
			{
				Trace.WriteLine(string.Format(
					"E#Cannot load serialized data with version {0} (expected {1})",
					sdwVersion, m_bCurrentSerializeVersion));
				strMsg = ResFactory.ResourceManager.GetString("Message_SerializeVersionTooHigh");
				throw new SerializationException(strMsg);
			}

			BinaryFormatter clFormatter = new BinaryFormatter();
			StreamingContextStates enStates = 0;
			// The import options travel in the DeserializationContext, so the deserialization
			// constructor can decide whether to read external groups.
			DeserializationContext clDeserializationContext =
				new DeserializationContext(stImportOptions, (byte)sdwVersion);
			clFormatter.Context =
				new StreamingContext(enStates, clDeserializationContext);
			clFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			clFormatter.Binder = new DeviceSerializationBinder();
			try
			{
				// A stream holding any other root type fails the cast, which is traced and
				// rethrown unchanged. Version 6 counts as Current and any older accepted version
				// as Older; the result is stored as the configuration version.
				ImportExportData clData = (ImportExportData)clFormatter.Deserialize(clStream);
				//compare version of savefile against current version
				RelativeVersion enRelativeFirmwareVersion = (sdwVersion == 6)
					? RelativeVersion.Current : RelativeVersion.Older;
				ImportInfo stImportInfo = new ImportInfo(clData, enRelativeFirmwareVersion);
				return stImportInfo;
			}
			catch (InvalidCastException clEx)
			{
				Trace.WriteLine(string.Format(
					"E#Cannot load serialized data: {0}", clEx.Message));
				throw;
			}
		}

		public static ImportInfo Analyze(string strFileName,
			ImportOptions stImportOptions)
		{
			using (FileStream clInStream = new FileStream(strFileName,
					   FileMode.Open, FileAccess.Read))
			{
				// The file stays open only for the duration of Analyze.
				return Analyze(clInStream, stImportOptions);
			}
		}

		public ImportResult Import(Element clParent, ImportInfo stImportInfo,
			ImportOptions stImportOptions)
		{
			ImportResult stResult;
			// A whole Root can only replace the model, so a non-null parent throws; any other
			// element is merged under the given parent.
			if (stImportInfo.ImportedRoot is Root)
			{
				if (clParent != null)
				{
					Trace.WriteLine(string.Format(
						"W#Root element cannot be imported into {0}", clParent));
					throw new ArgumentException();
				}

				stResult = ImportRoot(stImportInfo, stImportOptions);
			}
			else
			{
				stResult = Merge(clParent, stImportInfo.m_clData, stImportOptions);
			}
			// Both paths end by invalidating memory usage, marking the model modified and bumping
			// the image version.
			m_boMemoryUsageValid = false;
			Modified = true;
			BumpImageVersion();
			return stResult;
		}

		private ImportResult Merge(Element clParent, ImportExportData clData,
			ImportOptions stImportOptions)
		{
			// The parent must accept the imported element, and the import must contain this
			// device's language at index 0; otherwise ArgumentException is thrown.
			if (!clParent.CanAddChild(clData.Root))
			{
				Trace.WriteLine(string.Format(
					"W#Element {0} cannot be imported into {1}",
					clData.Root, clParent));
				throw new ArgumentException();
			}

			//find corresponding language
			string strCode = m_clTextResourceManager.GetLanguageCode(0);
			int sdwIndex = clData.TextResourceManager.FindLanguage(strCode);
			if (sdwIndex < 0)
			{
				Trace.WriteLine(string.Format(
					"W#Primary language {0} is not in import data", strCode));
				throw new ArgumentException();
			}

			Device.ImportResult stResult = clParent.Merge(clData, stImportOptions);
			return stResult;
		}

		private ImportResult ImportRoot(ImportInfo stImportInfo,
			ImportOptions stImportOptions)
		{
			//check if root changes and if m_clData.Root must be replaced as a whole
			ImportResult stResult = new ImportResult();

			// Undo is disabled for the whole replacement; its previous state is restored at the
			// end, after the history is cleared.
			bool boUndoEnabled = this.UndoManager.Enabled;
			this.UndoManager.Enabled = false;

			//Delete GroupAddresses
			RemoveAllNewExternalGroupAddresses();
			// Before the import, external entries without PersistenceData are removed, every
			// remaining external address loses its associations, and the internal list is emptied.
			RemoveAllExternalAssociations();
			InternalGroupAddresses.RemoveAll();

			//---Import option specific actions---
			//external group list - perform a new generation
			// instead of importing a serialized or existing list.
			// Import group addresses - usually all of them
			if (stImportOptions.WithExternalGroupAddresses)
			{
				// Imported external groups are merged into the existing tree; when they are not
				// wanted, they are emptied from the import data instead.
				if (stImportInfo.ExternalMainGroups != null
					&& stImportInfo.ExternalMainGroups.Count != 0)
				{
					MergeExternalGroupAddresses(stImportInfo.ExternalMainGroups, ref stResult);
				}
			}
			else
			{
				if (stImportInfo.ExternalMainGroups != null)
					stImportInfo.ExternalMainGroups.RemoveAll();
			}

			// Unwanted internal addresses and slideshow images are cleared from the import data
			// before it is adopted below.
			if (!stImportOptions.WithInternalGroupAddresses)
			{
				if (stImportInfo.InternalGroupAddresses != null)
					stImportInfo.InternalGroupAddresses.RemoveAll();
			}

			if (!stImportOptions.WithSlideshowImages)
			{
				if (stImportInfo.SlideshowImgResourceManager != null)
					stImportInfo.SlideshowImgResourceManager.DeleteAllResources();
			}

			//set new root and device if everything went well so far
			SetRoot((Root)stImportInfo.m_clData.Root);
			// The text manager is adopted along with the root, and relinked to this device.
			m_clTextResourceManager = stImportInfo.m_clData.TextResourceManager;
			m_clTextResourceManager.UpdateAfterDeserialize(this);
			//keep external and internal group addresses
			if (stImportOptions.ImportLanguages != null)
			{
				// Language 0 is always kept. For each later import index not listed, the language
				// at the current destination slot is deleted so later ones shift down. E.g. with
				// three languages and ImportLanguages {2}, index 1 is deleted at slot 1; index 2
				// then sits in that slot and is kept.
				ushort wNewCount =
					(ushort)(stImportInfo.ImportLanguageCodes.Length);
				ushort wDstLang = 1;
				for (ushort i = 1; i < wNewCount; i++)
				{
					if (Array.IndexOf(stImportOptions.ImportLanguages, i) < 0)
						m_clTextResourceManager.DeleteLanguage(wDstLang);
					else
						wDstLang++;
				}
			}

			// The symbol, slideshow and page managers and the internal addresses are likewise
			// taken from the import and pointed at this device.
			m_clSymbolResourceManager = stImportInfo.m_clData.SymbolResourceManager;
			m_clSymbolResourceManager.UpdateAfterDeserialize(this);

			m_clSlideshowImgResourceManager = stImportInfo.m_clData.SlideshowImgResourceManager;
			m_clSlideshowImgResourceManager.UpdateAfterDeserialize(this);

			m_clPageImgResourceManager = stImportInfo.m_clData.PageImgResourceManager;
			m_clPageImgResourceManager.UpdateAfterDeserialize(this);

			m_clInternalGroupAddresses = stImportInfo.m_clData.InternalGroupAddresses;
			m_clInternalGroupAddresses.SetDeviceParent(this);

			//check new root for existsing new group addresses that must be added
			// to the document-global address collection
			stImportInfo.m_clData.Root.UpdateAfterMerge(stImportInfo.m_clData);
			// Captured as the imported element before the import data lets go of the root.
			stResult.ImportedElement = stImportInfo.m_clData.Root;
			//detach unnecessary structures
			stImportInfo.m_clData.Root = null;
			// The import data drops its references, so the ImportInfo no longer shares objects
			// with this device.
			stImportInfo.m_clData.TextResourceManager = null;
			stImportInfo.m_clData.SymbolResourceManager = null;
			stImportInfo.m_clData.SlideshowImgResourceManager = null;
			stImportInfo.m_clData.PageImgResourceManager = null;
			stImportInfo.m_clData.InternalGroupAddresses = null;
			stImportInfo.m_clData.ExternalMainGroups = null;

			//make undo enabled again and finish up one's undo unit,
			// including changes due to possible import errors
			m_clTextResourceManager.Compact();
			// The resource managers are compacted before the undo history is cleared, so the
			// replaced model starts without undo entries.
			m_clPageImgResourceManager.Compact();
			m_clSlideshowImgResourceManager.Compact();
			this.UndoManager.Clear();
			this.UndoManager.Enabled = boUndoEnabled;
			// RootReplaced also marks the model modified, which covers ConvertFrom, since that
			// path does not go through Import.
			RootReplaced();
			return stResult;
		}

		public ImportResult ConvertFrom(OtherDevice otherDevice)
		{
			// Requires a persistence layer: GetOtherDeviceData supplies the other device's model,
			// and CopyGeneralDeviceData copies its general settings before the round trip.
			Device clDevice = m_clPersistence.GetOtherDeviceData(otherDevice);
			m_clPersistence.CopyGeneralDeviceData(otherDevice);

			//export from other device
			using (MemoryStream clMemStream = new MemoryStream())
			{
				ExportOptions stExportOptions = new ExportOptions();
				stExportOptions.WithExternalGroupAddresses = true;
				stExportOptions.WithInternalGroupAddresses = true;
				stExportOptions.WithAllSlideshowImages = true;
				stExportOptions.ExportLanguages = null;
				// The model is exported in full, analyzed back from memory and forced through
				// ImportRoot, so the conversion replaces this device's model without the parent
				// checks of Import.
				clDevice.Export(clDevice.Root, clMemStream, stExportOptions);
				clMemStream.Seek(0, SeekOrigin.Begin);

				Device.ImportOptions stImportOptions = new Device.ImportOptions();
				stImportOptions.WithExternalGroupAddresses = true;
				stImportOptions.WithInternalGroupAddresses = true;
				stImportOptions.WithSlideshowImages = true;
				stImportOptions.ImportLanguages = null;

				//analyze and force import
				ImportInfo stImportInfo = Analyze(clMemStream, stImportOptions);
				return ImportRoot(stImportInfo, stImportOptions);
			}
		}

		private void RemoveAllNewExternalGroupAddresses()
		{
			// Index-driven walk: after a removal the index stays where it is, because the next
			// entry slides into that position, and only kept entries advance it. Removing a main
			// or middle group takes all of its children with it.
			int sdwMainGroup = 0;
			while (sdwMainGroup < this.ExternalMainGroups.Count)
			{
				ExternalMainGroup clMainGroup = this.ExternalMainGroups[sdwMainGroup];
				// Entries without PersistenceData are treated as new and removed.
				if (clMainGroup.PersistenceData == null)
				{
					this.ExternalMainGroups.Remove(clMainGroup);
					continue;
				}
				ExternalMiddleGroups clMiddleGroups = clMainGroup.MiddleGroups;
				int sdwMiddleGroup = 0;
				while (sdwMiddleGroup < clMiddleGroups.Count)
				{
					ExternalMiddleGroup clMiddleGroup = clMiddleGroups[sdwMiddleGroup];
					if (clMiddleGroup.PersistenceData == null)
					{
						clMiddleGroups.Remove(clMiddleGroup);
						continue;
					}
					GroupAddresses clGrpAddr = clMiddleGroup.GroupAddresses;
					int sdwGroupAddress = 0;
					while (sdwGroupAddress < clGrpAddr.Count)
					{
						GroupAddress clGroupAddress = clGrpAddr[sdwGroupAddress];
						if (clGroupAddress.PersistenceData == null)
						{
							clGrpAddr.Remove(clGroupAddress);
							continue;
						}
						sdwGroupAddress++;
					}
					sdwMiddleGroup++;
				}
				sdwMainGroup++;
			}
		}

		private void RemoveAllExternalAssociations()
		{
			// remove all associations
			foreach (ExternalMainGroup clMainGroup in this.ExternalMainGroups)
			{
				// Associations are removed from every external address that is left, across all
				// three levels.
				foreach (ExternalMiddleGroup clMiddleGroup in clMainGroup.MiddleGroups)
				{
					foreach (GroupAddress clGroupAddress in clMiddleGroup.GroupAddresses)
					{
						clGroupAddress.RemoveAllAssociations();
					}
				}
			}
		}
	}
}
