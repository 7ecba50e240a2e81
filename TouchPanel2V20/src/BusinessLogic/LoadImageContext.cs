using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Resources;
using System.Xml.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Class for memorizing the context when loading a TouchPanel image
	/// </summary>
	public class LoadImageContext
	{
		/// <summary>
		/// Root context over the whole parameter array. It owns the shared communication tables
		/// that every child context later reads.
		/// </summary>
		public LoadImageContext(Root clRoot, byte[] abParameters, string strBaseDirectory)
		{
			m_clParent = null;
			m_clRoot = clRoot;
			m_bMainVersion = 0;
			m_bSubVersion = 0;
			m_abParameters = abParameters;
			m_wOffset = 0;
			m_strBaseDirectory = strBaseDirectory;
			m_clParameters = new MemoryStream(abParameters, false);
			m_enParamDesc = ParamDesc.StartIndicator;
			m_comm = new CommunicationPart();
		}

		/// <summary>
		/// Child context for one element. It is a window of wSize bytes starting at wOffset
		/// relative to the parent's window, and it shares the parent's byte array, version and
		/// communication tables. A child's m_wOffset is ushort, so absolute offsets above 65535
		/// wrap.
		/// </summary>
		private LoadImageContext(LoadImageContext clParent, ushort wOffset, ushort wSize)
		{
			m_clParent = clParent;
			m_clRoot = clParent.Root;
			m_bMainVersion = clParent.m_bMainVersion;
			m_bSubVersion = clParent.m_bSubVersion;
			m_abParameters = clParent.m_abParameters;
			// Offsets accumulate from the parent. For example, a parent at 100 with an element at
			// position 20 gives a child at absolute offset 120.
			m_wOffset = (ushort)(clParent.m_wOffset + wOffset);
			m_strBaseDirectory = clParent.m_strBaseDirectory;
			m_clParameters = new MemoryStream(m_abParameters, m_wOffset, wSize, false);
			m_enParamDesc = ParamDesc.StartIndicator;
			// The same CommunicationPart instance is used, so tables set on the root are visible
			// to every nested element, and group addresses resolved once are cached for all.
			m_comm = m_clParent.m_comm;
		}

		/// <summary>
		/// Set the image version
		/// </summary>
		public void SetVersion(byte bMainVersion, byte bSubVersion)
		{
			m_bMainVersion = bMainVersion;
			m_bSubVersion = bSubVersion;
		}

		/// <summary>
		/// Set the image version
		/// </summary>
		public void SetVersion(ushort wVersion)
		{
			// The high byte is the main version and the low byte is the sub version. For example,
			// 0x0203 gives main 2, sub 3.
			SetVersion((byte)(wVersion >> 8), (byte)(wVersion & 0xff));
		}

		/// <summary>
		/// TouchPanel Image main version
		/// </summary>
		public byte MainVersion
		{
			get { return m_bMainVersion; }
		}

		/// <summary>
		/// TouchPanel Image sub version
		/// </summary>
		public byte SubVersion
		{
			get { return m_bSubVersion; }
		}

		/// <summary>
		/// TouchPanel Image version
		/// </summary>
		public ushort Version
		{
			// This is the inverse of SetVersion(ushort). For example, main 2, sub 3 gives 515
			// (0x0203).
			get { return (ushort)(256 * m_bMainVersion + m_bSubVersion); }
		}

		/// <summary>
		/// Set external tables
		/// </summary>
		/// <remarks>
		/// The length of the external table data has already been checked 
		/// by FLoadFromImage.
		/// </remarks>
		public void SetExternalTables(byte[] abTables)
		{
			// Get sizes of external tables
			CheckTableSize(abTables, 1);
			// The external count byte includes one extra entry. A count of N means N-1 group
			// addresses, stored big-endian from offset 3. Bytes 1..2 are not read here.
			ushort wExtGroupAddressTableSize = abTables[0];
			ushort wExtAssociationTableSize;
			ushort wExtCommObjectTableSize;

			// Get external group address table
			if (wExtGroupAddressTableSize >= 1)
			{
				// The last address word ends at 3 + 2*(N-1). For example, N=4 needs 9 bytes.
				CheckTableSize(abTables, 3 + 2 * (wExtGroupAddressTableSize - 1));
				m_comm.m_awGroupAddressesExt = new ushort[wExtGroupAddressTableSize - 1];
				for (ushort i = 0; i < wExtGroupAddressTableSize - 1; i++)
				{
					m_comm.m_awGroupAddressesExt[i] = (ushort)
						((ushort)abTables[3 + 2 * i] << 8 | (ushort)abTables[3 + 2 * i + 1]);
				}
			}
			else
			{
				// No external group addresses...
				m_comm.m_awGroupAddressesExt = new ushort[0];
			}
			
			// Get external association table
			ushort wExtAssocTablePos = (ushort)(1 + 2 * wExtGroupAddressTableSize);
			CheckTableSize(abTables, wExtAssocTablePos + 1);
			wExtAssociationTableSize = abTables[wExtAssocTablePos];
			CheckTableSize(abTables, wExtAssocTablePos + 1 + 2 * wExtAssociationTableSize);
			m_comm.m_astAssociationsExt = new Association[wExtAssociationTableSize];
			for (ushort i = 0; i < wExtAssociationTableSize; i++)
			{
				Association stAssociation = new Association();
				// Stored group address indexes are 1-based. An entry of 0 wraps to 0xFFFF, which
				// later fails the bounds check in ReadCommunicationObject and is only traced.
				stAssociation.GroupAddressIndex = (ushort)(abTables[wExtAssocTablePos + 1 + 2 * i] - 1);
				stAssociation.ObjectIndex = abTables[wExtAssocTablePos + 1 + 2 * i + 1];
				m_comm.m_astAssociationsExt[i] = stAssociation;
			}

			// Get external communication objects
			ushort wExtCommObjDataPos = 1024;
			CheckTableSize(abTables, wExtCommObjDataPos + 1);
			wExtCommObjectTableSize = abTables[wExtCommObjDataPos];
			// Each object entry is 4 bytes starting after a 3-byte header. Only bytes 2 and 3
			// (flags, type) are kept.
			CheckTableSize(abTables, wExtCommObjDataPos + 3 + 4 * wExtCommObjectTableSize);
			m_comm.m_astCommObjectsExt = new CommObject[wExtCommObjectTableSize];
			for (ushort i = 0; i < wExtCommObjectTableSize; i++)
			{
				CommObject stCommObject = new CommObject();
				stCommObject.Flags = abTables[wExtCommObjDataPos + 3 + 4 * i + 2];
				stCommObject.Type = abTables[wExtCommObjDataPos + 3 + 4 * i + 3];
				m_comm.m_astCommObjectsExt[i] = stCommObject;
			}
		}

		/// <summary>
		/// Set internal tables
		/// </summary>
		/// <remarks>
		/// The length of the internal table data has already been checked 
		/// by FLoadFromImage.
		/// </remarks>
		public void SetInternalTables(byte[] abTables)
		{
			// Get sizes of internal tables
			CheckTableSize(abTables, 2);
			// Unlike the external tables, all internal counts are 16-bit big-endian. The group
			// address count again includes one extra entry, so N means N-1 addresses, stored from
			// offset 4.
			ushort wIntGroupAddressTableSize = (ushort)((ushort)abTables[0] << 8 | (ushort)abTables[1]);
			ushort wIntAssociationTableSize;
			ushort wIntCommObjectTableSize;

			// Get internal group address table
			if (wIntGroupAddressTableSize >= 1)
			{
				CheckTableSize(abTables, 4 + 2 * (wIntGroupAddressTableSize - 1));
				m_comm.m_awGroupAddressesInt = new ushort[wIntGroupAddressTableSize - 1];
				for (ushort i = 0; i < wIntGroupAddressTableSize - 1; i++)
				{
					m_comm.m_awGroupAddressesInt[i] = (ushort)
						((ushort)abTables[4 + 2 * i] << 8 | (ushort)abTables[4 + 2 * i + 1]);
				}
			}
			else
			{
				// No internal group addresses...
				m_comm.m_awGroupAddressesInt = new ushort[0];
			}

			// Get internal association table
			int wIntAssocTablePos = 2 + 2 * wIntGroupAddressTableSize;
			CheckTableSize(abTables, wIntAssocTablePos + 2);
			wIntAssociationTableSize = (ushort)((ushort)abTables[wIntAssocTablePos] << 8
				| (ushort)abTables[wIntAssocTablePos + 1]);
			// Internal associations are 4 bytes each: a 16-bit group address index and a 16-bit
			// object number.
			CheckTableSize(abTables, wIntAssocTablePos + 2 + 4 * wIntAssociationTableSize);
			m_comm.m_astAssociationsInt = new Association[wIntAssociationTableSize];
			for (ushort i = 0; i < wIntAssociationTableSize; i++)
			{
				Association stAssociation = new Association();
				stAssociation.GroupAddressIndex = (ushort)(
					((ushort)abTables[wIntAssocTablePos + 2 + 4 * i] << 8
					| (ushort)abTables[wIntAssocTablePos + 2 + 4 * i + 1]) - 1);
				// Internal object indexes are offset by 256
				stAssociation.ObjectIndex = (ushort)(
					((ushort)abTables[wIntAssocTablePos + 2 + 4 * i + 2] << 8
					| (ushort)abTables[wIntAssocTablePos + 2 + 4 * i + 3]) - 256);
				m_comm.m_astAssociationsInt[i] = stAssociation;
			}

			// Get internal communication objects
			int wIntCommObjDataPos = wIntAssocTablePos + 2 + 4 * wIntAssociationTableSize;
			CheckTableSize(abTables, wIntCommObjDataPos + 2);
			wIntCommObjectTableSize = (ushort)((ushort)abTables[wIntCommObjDataPos] << 8 
				| (ushort)abTables[wIntCommObjDataPos + 1]);
			// Each object entry is 4 bytes after a 4-byte header (the 2-byte count plus 2 bytes
			// not read).
			CheckTableSize(abTables, wIntCommObjDataPos + 4 + 4 * wIntCommObjectTableSize);
			m_comm.m_astCommObjectsInt = new CommObject[wIntCommObjectTableSize];
			for (ushort i = 0; i < wIntCommObjectTableSize; i++)
			{
				CommObject stCommObject = new CommObject();
				stCommObject.Flags = abTables[wIntCommObjDataPos + 4 + 4 * i + 2];
				stCommObject.Type = abTables[wIntCommObjDataPos + 4 + 4 * i + 3];
				m_comm.m_astCommObjectsInt[i] = stCommObject;
			}
		}

		/// <summary>
		/// Make sure the table data holds at least the given number of bytes
		/// </summary>
		private void CheckTableSize(byte[] abTables, int sdwRequired)
		{
			if (sdwRequired > abTables.Length)
			{
				throw new LoadImageException(CurrentParamDesc,
					LoadImageException.Reason.UnexpectedSize, abTables.Length);
			}
		}

		/// <summary>
		/// Group addresses for internal objects
		/// </summary>
		public ushort[] InternalGroupAddresses
		{
			get { return m_comm.m_awGroupAddressesInt; }
		}

		/// <summary>
		/// Group addresses for external objects
		/// </summary>
		public ushort[] ExternalGroupAddresses
		{
			get { return m_comm.m_awGroupAddressesExt; }
		}

		/// <summary>
		/// Root element of the object being read
		/// </summary>
		public Root Root
		{
			get { return m_clRoot; }
		}

		/// <summary>
		/// Parameter descriptor of the current parameter set
		/// </summary>
		public ParamDesc CurrentParamDesc
		{
			get { return m_enParamDesc; }
		}

		/// <summary>
		/// Read the following element's parameter header
		/// </summary>
		/// <returns>Context for the following element or null if there is no more element</returns>
		public LoadImageContext ReadElementHeader()
		{
			if (IsElementDataConsumed)
			{
				return null;
			}
			ushort wSize = ReadElementDataWord();
			if (wSize == 0)
			{
				return null;
			}
			// The element must fit inside this context's window. A nested element can never read
			// past its parent.
			if (m_clParameters.Position + wSize > m_clParameters.Length)
			{
				throw new LoadImageException(ParamDesc.StartIndicator,
					LoadImageException.Reason.UnexpectedSize, wSize);
			}
			LoadImageContext clElementCtxt = new LoadImageContext(this, (ushort)m_clParameters.Position, wSize);
			// The parent skips the whole element at once, so the next header is found even if the
			// child does not consume all of its bytes.
			m_clParameters.Position += wSize;
			// Read parameter descriptor
			clElementCtxt.m_enParamDesc = (ParamDesc)clElementCtxt.ReadElementDataByte();
			return clElementCtxt;
		}

		/// <summary>
		/// Check if all parameter data was consumed by reading
		/// </summary>
		public bool IsElementDataConsumed
		{
			get
			{
				return m_clParameters.Position >= m_clParameters.Length;
			}
		}

		/// <summary>
		/// Get number of parameter bytes left for reading
		/// </summary>
		public ushort ElementDataBytesLeft
		{
			get
			{
				// This is truncated to ushort. Windows are created from ushort sizes, so the value
				// fits, except for a root array longer than 65535 bytes.
				return (ushort)(m_clParameters.Length - m_clParameters.Position);
			}
		}

		/// <summary>
		/// Skip some bytes
		/// </summary>
		public void Skip(int sdwBytes)
		{
			// No bounds check is done here. Skipping past the end only makes IsElementDataConsumed
			// true and later reads fail with UnexpectedSize.
			m_clParameters.Position += sdwBytes;
		}

		/// <summary>
		/// Read parameter data
		/// </summary>
		public byte[] ReadElementData(ushort wLength)
		{
			byte[] abData = new byte[wLength];
			int sdwRead = m_clParameters.Read(abData, 0, wLength);
			// A short read means the window ended. The exception carries the number of bytes
			// actually read, not the number requested.
			if (sdwRead != wLength)
			{
				throw new LoadImageException(CurrentParamDesc,
					LoadImageException.Reason.UnexpectedSize, sdwRead);
			}
			return abData;
		}

		/// <summary>
		/// Read byte from parameter data
		/// </summary>
		public byte ReadElementDataByte()
		{
			byte[] abData = ReadElementData(1);
			return abData[0];
		}

		/// <summary>
		/// Read word from parameter data
		/// </summary>
		public ushort ReadElementDataWord()
		{
			byte[] abData = ReadElementData(2);
			return (ushort)((ushort)abData[0] << 8 | (ushort)abData[1]);
		}

		/// <summary>
		/// Read dword from parameter data
		/// </summary>
		public uint ReadElementDataDWord()
		{
			byte[] abData = ReadElementData(4);
			// All multi-byte values in the image are big-endian, independent of host byte order.
			return (uint)abData[0] << 24 
				| (uint)abData[1] << 16 | (uint)abData[2] <<8 | (uint)abData[3];
		}

		/// <summary>
		/// Read boolean from parameter data
		/// </summary>
		public bool ReadElementDataBool()
		{
			return ReadElementDataByte() != 0;
		}

		/// <summary>
		/// Read color from parameter data
		/// </summary>
		public Color ReadElementDataColor()
		{
			byte[] abData = ReadElementData(3);
			return Color.FromArgb((int)abData[0], (int)abData[1], (int)abData[2]);
		}

		/// <summary>
		/// Read float from parameter data
		/// </summary>
		public float ReadElementDataFloat()
		{
			byte[] abData = ReadElementData(4);

			// The image stores floats big-endian, so the bytes are reversed on little-endian hosts
			// before reinterpreting them as an IEEE 754 single.
			if (BitConverter.IsLittleEndian)
			{
				byte bTemp = abData[3];
				abData[3] = abData[0];
				abData[0] = bTemp;
				bTemp = abData[2];
				abData[2] = abData[1];
				abData[1] = bTemp;
			}

			float[] afData = new float[1];
			// The unmanaged buffer reinterprets the 4 bytes as a float. It is freed right after;
			// an exception between alloc and free would leak it.
			IntPtr ptrData = Marshal.AllocHGlobal(4);
			Marshal.Copy(abData, 0, ptrData, 4);
			Marshal.Copy(ptrData, afData, 0, 1);
			Marshal.FreeHGlobal(ptrData);

			return afData[0];
		}

		/// <summary>
		/// Read display size from parameter data
		/// </summary>
		public Size ReadElementDataSize()
		{
			Size clSize = new Size();
			clSize.Width = ReadElementDataWord();
			clSize.Height = ReadElementDataWord();
			return clSize;
		}

		/// <summary>
		/// Read display coordinates (point) from parameter data
		/// </summary>
		public Point ReadElementDataPoint()
		{
			Point clPoint = new Point();
			clPoint.X = ReadElementDataWord();
			clPoint.Y = ReadElementDataWord();
			return clPoint;
		}

		/// <summary>
		/// Read text reference from parameter data
		/// </summary>
		public TextRef ReadElementDataTextRef()
		{
			return new TextRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read symbol reference from parameter data
		/// </summary>
		public SymbolRef ReadElementDataSymbolRef()
		{
			return new SymbolRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read page image reference from parameter data
		/// </summary>
		public PageImgRef ReadElementDataPageImgRef()
		{
			return new PageImgRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read slideshow image reference from parameter data
		/// </summary>
		public SlideshowImgRef ReadElementDataSlideshowImgRef()
		{
			return new SlideshowImgRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read page reference from parameter data
		/// </summary>
		public PageRef ReadElementDataPageRef()
		{
			return new PageRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read user reference from parameter data
		/// </summary>
		public UserRef ReadElementDataUserRef()
		{
			return new UserRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read language reference from parameter data
		/// </summary>
		public LanguageRef ReadElementDataLanguageRef()
		{
			return new LanguageRef(ReadElementDataWord());
		}

		/// <summary>
		/// Read number format from parameter data
		/// </summary>
		/// <param name="bWithDecimalPlaces">
		/// Number format is with decimal places or not
		/// </param>
		public NumberFormat ReadElementDataNumberFormat(bool bWithDecimalPlaces)
		{
			NumberFormat clNumberFormat = new NumberFormat(false, 0, 0);
			byte bFirstByte = ReadElementDataByte();
			// Bit 7 means leading zeros and the low nibble is the field width (0..15). Bits 4..6
			// are ignored. For example, 0x85 gives leading zeros and width 5.
			clNumberFormat.ViewLeadingZeros = ((bFirstByte & 0x80) != 0);
			clNumberFormat.FieldWidth = (byte)(bFirstByte & 0x0f);
			if (bWithDecimalPlaces)
			{
				clNumberFormat.DecimalPlaces = ReadElementDataByte();
			}
			return clNumberFormat;
		}

		/// <summary>
		/// Read weekday from parameter data
		/// </summary>
		public WeekDay ReadElementDataWeekDay()
		{
			WeekDay wkd = new WeekDay();
			wkd.SetFromByte(ReadElementDataByte());
			return wkd;
		}

		/// <summary>
		/// Read time span from parameter data
		/// </summary>
		/// <remarks>
		/// The data consists of 3 bytes: Hours, minutes, seconds
		/// </remarks>
		public TimeSpan ReadElementDataTimeSpan()
		{
			byte[] abData = ReadElementData(3);
			// TimeSpan accepts out-of-range parts. For example, 0/90/0 becomes 1:30:00 rather than
			// throwing.
			return new TimeSpan(abData[0], abData[1], abData[2]);
		}

		/// <summary>
		/// Read communication objects from parameter data
		/// </summary>
		/// <param name="aclObjects">Communication objects</param>
		/// <param name="wFirstExternal">Start index for external objects</param>
		/// <param name="wFirstInternal">Start index for internal objects</param>
		public void ReadCommunicationObjects(CommunicationObject[] aclObjects,
			ushort wFirstExternal, ushort wFirstInternal)
		{
			// Copy input parameters
			ushort wIndexExt = wFirstExternal;
			ushort wIndexInt = wFirstInternal;
			// 0xFFFF means "no objects" and must be preserved. Values of 256 and above are reduced
			// by 256, matching the offset already removed from internal association object
			// indexes. For example, 258 becomes 2.
			if (wIndexInt != 0xffff && wIndexInt >= 256)
			{
				// Compatibility with v1.x
				wIndexInt -= 256;
			}

			// Retrieve project references to the group address tables
			if (m_comm.m_aclGroupAddressesExt == null && m_comm.m_awGroupAddressesExt != null)
			{
				m_comm.m_aclGroupAddressesExt = new GroupAddress[m_comm.m_awGroupAddressesExt.Length];
				for (int i = 0; i < m_comm.m_awGroupAddressesExt.Length; i++)
				{
					ushort wGaIndex = m_comm.m_awGroupAddressesExt[i];
					GroupAddress clGroupAddress =
						m_clRoot.Device.FindExternalGroupAddress(wGaIndex, true);
					m_comm.m_aclGroupAddressesExt[i] = clGroupAddress;
				}
			}
			if (m_comm.m_aclGroupAddressesInt == null && m_comm.m_awGroupAddressesInt != null)
			{
				m_comm.m_aclGroupAddressesInt = new GroupAddress[m_comm.m_awGroupAddressesInt.Length];
				for (int i = 0; i < m_comm.m_awGroupAddressesInt.Length; i++)
				{
					ushort wGaIndex = m_comm.m_awGroupAddressesInt[i];
					GroupAddress clGroupAddress =
						m_clRoot.Device.FindInternalGroupAddress(wGaIndex, true);
					m_comm.m_aclGroupAddressesInt[i] = clGroupAddress;
				}
			}

			// Read descriptions of communication objects
			foreach (CommunicationObject clObject in aclObjects)
			{
				if (clObject.Internal)
				{
					if (wIndexInt != 0xffff && m_comm.m_astCommObjectsInt != null
						&& wIndexInt < m_comm.m_astCommObjectsInt.Length)
					{
						ReadCommunicationObject(clObject, m_comm.m_astCommObjectsInt, wIndexInt,
							m_comm.m_astAssociationsInt, m_comm.m_aclGroupAddressesInt);
						wIndexInt++;
					}
				}
				else
				{
					if (wIndexExt != 0xffff && m_comm.m_astCommObjectsExt != null
						&& wIndexExt < m_comm.m_astCommObjectsExt.Length)
					{
						ReadCommunicationObject(clObject, m_comm.m_astCommObjectsExt, wIndexExt,
							m_comm.m_astAssociationsExt, m_comm.m_aclGroupAddressesExt);
						wIndexExt++;
					}
				}
			}
		}

		/// <summary>
		/// Read the description of one communication object
		/// </summary>
		private void ReadCommunicationObject(CommunicationObject clObject, 
			CommObject[] stCommObjects, ushort wIndex,
			Association[] astAssociations, GroupAddress[] aclGroupAddresses)
		{
			// Load configuration parameters of the communication object
			if (clObject.TypeCode != stCommObjects[wIndex].Type)
			{
				Trace.WriteLine(String.Format(
					"W#ReadCommunicationObject: Invalid object table entry, TypeCode={0}, but CO '{1}' has type {2}",
					stCommObjects[wIndex].Type, clObject.Name, clObject.TypeCode));
				return;
			}
			clObject.Flags = stCommObjects[wIndex].Flags;

			// Load associations between group addresses and communciation objects
			if (astAssociations != null)
			{
				// Every association for this object index is applied, so one object can get
				// several group addresses. This is a linear scan per object.
				foreach (Association stAssoc in astAssociations)
				{
					if (stAssoc.ObjectIndex == wIndex)
					{
						if (stAssoc.GroupAddressIndex < aclGroupAddresses.Length)
						{
							clObject.AddGroupAddress(aclGroupAddresses[stAssoc.GroupAddressIndex]);
						}
						else
						{
							Trace.WriteLine(String.Format(
								"W#ReadCommunicationObject: Invalid association table entry, GroupAddressIndex={0}, but only {1} group addresses",
								stAssoc.GroupAddressIndex, aclGroupAddresses.Length));
						}
					}
				}
			}
		}

		/// <summary>
		/// Read an external file
		/// </summary>
		public ExternalFileData ReadExternalFile(string strFileName)
		{
			// Without a base directory, no external files are loaded, and callers get null just as
			// for a missing file.
			if (m_strBaseDirectory == null)
			{
				return null;
			}

			string strFilePath = Path.Combine(m_strBaseDirectory, strFileName);
			if (!File.Exists(strFilePath))
			{
				return null;
			}

			ExternalFileData clData = ExternalFileData.LoadFromFile(strFilePath);
			return clData;
		}

		//----------------------------------------

		/// <summary>
		/// Portion of LoadImageContext that has to be shared between parent and child
		/// </summary>
		private class CommunicationPart
		{
			/// <summary>
			/// External communication objects
			/// </summary>
			public CommObject[] m_astCommObjectsExt;

			/// <summary>
			/// Internal communication objects
			/// </summary>
			public CommObject[] m_astCommObjectsInt;

			/// <summary>
			/// External associations
			/// </summary>
			public Association[] m_astAssociationsExt;

			/// <summary>
			/// Internal associations
			/// </summary>
			public Association[] m_astAssociationsInt;

			/// <summary>
			/// External group addresses
			/// </summary>
			public ushort[] m_awGroupAddressesExt;

			/// <summary>
			/// Internal group addresses
			/// </summary>
			public ushort[] m_awGroupAddressesInt;

			/// <summary>
			/// External group addresses
			/// </summary>
			public GroupAddress[] m_aclGroupAddressesExt;

			/// <summary>
			/// Internal group addresses
			/// </summary>
			public GroupAddress[] m_aclGroupAddressesInt;

			/// <summary>
			/// All members are nulled
			/// </summary>
			public CommunicationPart()
			{
				m_astCommObjectsExt = null;
				m_astCommObjectsInt = null;
				m_astAssociationsExt = null;
				m_astAssociationsInt = null;
				m_awGroupAddressesExt = null;
				m_awGroupAddressesInt = null;
				m_aclGroupAddressesExt = null;
				m_aclGroupAddressesInt = null;
			}
		}

		/// <summary>
		/// Structure to store the type of a communication object
		/// </summary>
		private struct CommObject
		{
			public byte Type;
			public byte Flags;
		}

		/// <summary>
		/// Association between a communication object and a group address
		/// </summary>
		private struct Association
		{
			public ushort GroupAddressIndex;
			public ushort ObjectIndex;
		}

		//----------------------------------------

		/// <summary>
		/// Reference to parent context, root if none
		/// </summary>
		private LoadImageContext m_clParent;

		/// <summary>
		/// Root element
		/// </summary>
		private Root m_clRoot;

		/// <summary>
		/// TouchPanel image main version
		/// </summary>
		private byte m_bMainVersion;

		/// <summary>
		/// TouchPanel image sub version
		/// </summary>
		private byte m_bSubVersion;

		/// <private>
		/// All parameter data
		/// </private>
		private byte[] m_abParameters;

		/// <private>
		/// Offset of this element's portion in all parameter data
		/// </private>
		private ushort m_wOffset;

		/// <summary>
		/// Memory stream for reading parameter data of this element
		/// </summary>
		private MemoryStream m_clParameters;

		/// <private>
		/// Parameter descriptor of the current parameter
		/// </private>
		private ParamDesc m_enParamDesc;

		/// <private>
		/// Communication-related stuff (this portion is shared between parent and child)
		/// </private>
		private CommunicationPart m_comm;

		/// <private>
		/// The image is loaded from this directory, unless it is null
		/// </private>
		private string m_strBaseDirectory;
	}
}
