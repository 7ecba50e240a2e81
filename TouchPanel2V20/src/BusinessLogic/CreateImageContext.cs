using System;
using System.Collections;
using System.IO;
using System.Drawing;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Object to track the <see cref="Element.CreateImage"/>-process.
	/// </summary>
	public class CreateImageContext
	{
		/// <summary>
		/// Maximum value for external group addresses.
		/// </summary>
		public const uint MaxExternalGroupAddresses = 254;
		/// <summary>
		/// Maximum value for ext. associations.
		/// </summary>
		public const uint MaxExternalAssociations = 255;
		/// <summary>
		/// Maximum value for ext. communication objects.
		/// </summary>
		public const uint MaxExternalCommunicationObjects = 255;
		/// <summary>
		/// Maximum memory for ext. communication objects.
		/// </summary>
		public const uint MaxExternalCommunicationObjectMemory = 768;
		/// <summary>
		/// Maximum value for internal group addresses.
		/// </summary>
		public const uint MaxInternalGroupAddresses = 254;
		/// <summary>
		/// Maximum value for associations.
		/// </summary>
		public const uint MaxInternalAssociations = 255;
		/// <summary>
		/// Maximum value for communication objects.
		/// </summary>
		public const uint MaxInternalCommunicationObjects = 255;
		/// <summary>
		/// Max parameter space.
		/// </summary>
		public const uint MaxParameterSpace = 47104;

		/// <summary>
		/// Builds a new context object.
		/// </summary>
		/// <param name="boRealImageRequired">
		/// bool that determines if an object is created that keeps the actual parameter image or whether the size is only counted.
		/// </param>
		public CreateImageContext (bool boRealImageRequired)
		{
			m_boRealImageRequired = boRealImageRequired;
			m_boFTPTransfer = false;
			// Overflow checks are enforced only when a real image is built; a size-only pass keeps
			// counting past the limits so GetMemoryUsage can report usage above 100 percent.
			m_boThrowOverflowOnCreate = boRealImageRequired;
			// Only a real image keeps a stream; in counting mode the size is tracked in
			// m_wCurrentParameterOffset instead, so GetCurrentSize and the patch methods branch on
			// this null.
			m_clParameters = boRealImageRequired ? new MemoryStream () : null;
			m_awGroupAddressesExt = new ArrayList ();
			m_awGroupAddressesInt = new ArrayList ();
			m_astAssociationsExt = new ArrayList ();
			m_astAssociationsInt = new ArrayList ();
			m_astCommObjectsExt = new ArrayList ();
			m_astCommObjectsInt = new ArrayList ();

			// Empty lists count as sorted; the flags drop to false only when a new address is
			// appended.
			m_boGroupAddressesExtSorted = true;
			m_boGroupAddressesIntSorted = true;

			m_wCurrentParameterOffset = 0;
			// Stays null until something assigns a list, so RegisterFixUpCommunicationObjects
			// needs the list to be set first.
			m_astRegisterFixUpCommunicationObjectsData = null;
		}

		/// <summary>
		/// Set if the parameter image is loaded for an FTP transfer to the device.
		/// </summary>
		public bool FTPTransfer
		{
			get
			{
				return m_boFTPTransfer;
			}
			set
			{
				m_boFTPTransfer = value;
			}
		}

		/// <summary>
		/// Create the internal and external communication objects.
		/// </summary>
		/// <param name="aclObjects">
		/// The communication objects in the project
		/// </param>
		/// <param name="wFirstExternal">
		/// the object index of the first external object is returned here
		/// </param>
		/// <param name="wFirstInternal">
		/// the object index of the first internal object is returned here
		/// </param>
		public void CreateCommunicationObjects (CommunicationObject[] aclObjects, out ushort wFirstExternal, out ushort wFirstInternal)
		{
			// 0xffff means no object of that kind was added; callers get it back unchanged when
			// the project has no internal or no external objects.
			wFirstExternal = 0xffff;
			wFirstInternal = 0xffff;
			foreach (CommunicationObject clObj in aclObjects)
			{
				CommObject stCommObject;
				stCommObject.Type = clObj.TypeCode;
				stCommObject.Flags = clObj.Flags;

				GroupAddress[] asGAs = clObj.GroupAddresses;

				if (clObj.Internal)
				{
					ushort wInternalObjectIndex = AddInternalObject (stCommObject);
					if (wFirstInternal == 0xffff)
					{
						// Internal object numbers are offset by 256 so they never collide with
						// external indexes 0..254; internal index 3 is reported as 259.
						wFirstInternal = (ushort)(256+wInternalObjectIndex);
					}
					clObj.ObjectIndex = (short)wInternalObjectIndex;
					if (asGAs != null)
					{
						foreach (GroupAddress gaddr in asGAs)
						{
							// Only group addresses on the same side as the object get
							// associations; a mismatched address is dropped silently.
							if (gaddr.Internal)
							{
								ushort wInternalGroupAddressIndex = AddInternalGroupAddress (gaddr.CompleteAddress);
								Association stAssoc;
								stAssoc.GroupAddressIndex = wInternalGroupAddressIndex;
								// The association keeps the same 256-based number as
								// wFirstInternal, while clObj.ObjectIndex keeps the plain internal
								// index.
								stAssoc.ObjectIndex = (ushort)(256+wInternalObjectIndex);
								m_astAssociationsInt.Add (stAssoc);
							}
						}
					}
				}
				else
				{
					ushort wExternalObjectIndex = AddExternalObject (stCommObject);
					if (wFirstExternal == 0xffff)
					{
						wFirstExternal = wExternalObjectIndex;
					}
					clObj.ObjectIndex = (short)wExternalObjectIndex;
					if (asGAs != null)
					{
						foreach (GroupAddress gaddr in asGAs)
						{
							if (!gaddr.Internal)
							{
								ushort wExternalGroupAddressIndex = AddExternalGroupAddress (gaddr.CompleteAddress);
								Association stAssoc;
								stAssoc.GroupAddressIndex = wExternalGroupAddressIndex;
								stAssoc.ObjectIndex = wExternalObjectIndex;
								m_astAssociationsExt.Add (stAssoc);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// writes the first part of an Element structure, size and type.
		/// The matching <see cref="PatchElementSize"/>-call is mandatory.
		/// </summary>
		/// <param name="wSize">
		/// expected size. May be null when no images are created and a subsequent <see cref="PatchElementSize"/>-call follows.
		/// </param>
		/// <param name="enDesc">
		/// The element type.
		/// </param>
		/// <returns>
		/// The offset where the call to PatchElementSize is required.
		/// </returns>
		public ushort WriteElementHeader (ushort wSize, ParamDesc enDesc)
		{
			// The offset is taken before writing, so it points at the two-byte size field that
			// PatchElementSize later overwrites.
			ushort wOffsSize = GetCurrentSize ();
			WriteElementData (wSize);
			WriteElementData ((byte)enDesc);
			return wOffsSize;
		}

		/// <summary>
		/// Raw data writing.
		/// </summary>
		/// <param name="abData"></param>
		public void WriteElementData (byte[] abData)
		{
			// The check runs before the write, so an overflowing block is rejected whole and
			// nothing of it reaches the stream.
			if (m_boThrowOverflowOnCreate && GetCurrentSize () + abData.Length > MaxParameterSpace)
			{
				throw new CreateImageException (CreateImageException.Reason.ParameterSpaceOverflow);
			}
			if (m_clParameters != null)
			{
				m_clParameters.Write (abData, 0, abData.Length);
			}
			else
			{
				// The ushort counter wraps past 65535 in counting mode; the 47104 limit is not
				// enforced there.
				m_wCurrentParameterOffset += (ushort)abData.Length;
			}
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (byte data)
		{
			WriteElementData (new byte[]{data});
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (ushort data)
		{
			// All multi-byte values go out big-endian: 0x1234 is written as 0x12, 0x34.
			WriteElementData (new byte[]{(byte)((data>>8)&0xff), (byte)(data&0xff)});
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (uint data)
		{
			WriteElementData (new byte[]{(byte)((data>>24)&0xff), (byte)((data>>16)&0xff), (byte)((data>>8)&0xff), (byte)(data&0xff)});
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (short data)
		{
			WriteElementData ((ushort)data);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (int data)
		{
			WriteElementData ((uint)data);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (bool data)
		{
			WriteElementData (data ? (byte)1 : (byte)0);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (System.Drawing.Color data)
		{
			WriteElementData (new byte[]{data.R, data.G, data.B});
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (float data)
		{
			// The float goes through unmanaged memory to get its raw IEEE-754 bytes in machine
			// order.
			byte[] abBytes = new byte[4];
			IntPtr clPtr;
			clPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal (4);
			System.Runtime.InteropServices.Marshal.Copy (new float[]{data}, 0, clPtr, 1);
			System.Runtime.InteropServices.Marshal.Copy (clPtr, abBytes, 0, 4);
			System.Runtime.InteropServices.Marshal.FreeHGlobal (clPtr);

			// The swap reverses the four bytes into big-endian order, matching the integer
			// writers; this assumes a little-endian host.
			bool fConvertEndianness = true;
			if (fConvertEndianness)
			{
				byte bTemp = abBytes[3];
				abBytes[3] = abBytes[0];
				abBytes[0] = bTemp;
				bTemp = abBytes[2];
				abBytes[2] = abBytes[1];
				abBytes[1] = bTemp;
			}
			WriteElementData (abBytes);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementDataAsDpt9 (float data)
		{
			// Clamped to the range the two-byte float format can hold: mantissa -2048..2047 in
			// units of 0.01, scaled by up to 2^15.
			if (data < -671088.64f)
			{
				data = -671088.64f;
			}
			else if (data > 670760.96f)
			{
				data = 670760.96f;
			}
			int scalingFactor;

			if (data == 0)
			{
				scalingFactor = 0;
			}
			else if (data > 0)
			{
				// Picks the smallest exponent whose scaled mantissa fits in 11 bits; 100.0 gives
				// 100/20.47 ≈ 4.9, log2 ≈ 2.29, so the exponent is 3.
				scalingFactor = (int)Math.Ceiling (Math.Log (data/2047/0.01f) / Math.Log (2));
			}
			else
			{
				scalingFactor = (int)Math.Ceiling (Math.Log (data/-2048/0.01f) / Math.Log(2));
			}

			// Values below 20.47 give a negative logarithm; the exponent has no negative range, so
			// it is held at 0.
			if (scalingFactor < 0)
			{
				scalingFactor = 0;
			}

			float	fTemp = (float)(data / 0.01f / Math.Pow (2, scalingFactor));
			// Rounds half away from zero; rounding can still exceed 2047, hence the clamp below.
			int     intValue = fTemp >= 0 ? (int)(fTemp + 0.5f) : (int)(fTemp - 0.5f);

			if (intValue > 2047)
			{
				intValue = 2047;
			}
			else if (intValue < -2048)
			{
				intValue = -2048;
			}

			// Mask 0x87FF keeps the sign bit 15 and the low 11 mantissa bits of the
			// two's-complement value; the exponent goes into bits 11-14. 100.0 with exponent 3
			// gives mantissa 1250 and 0x1CE2.
			ushort value0 = (ushort)((intValue & 0x87FF) | (scalingFactor << 11));
			WriteElementData (value0);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (Size data)
		{
			// Width and height are cast to ushort, so negative values wrap and values above 65535
			// are truncated.
			WriteElementData ((ushort)data.Width);
			WriteElementData ((ushort)data.Height);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (Point data)
		{
			WriteElementData ((ushort)data.X);
			WriteElementData ((ushort)data.Y);
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (ResourceRef data)
		{
			if (data == null)
			{
				// 0xffff marks a missing resource reference.
				WriteElementData ((ushort)0xffff);
			}
			else
			{
				WriteElementData (data.ToUInt16 ());
			}
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="bWithDecimalPlaces">if false, the decimal places object is omitted!</param>
		public void WriteElementData (NumberFormat data, bool bWithDecimalPlaces)
		{
			// Bit 7 carries the leading-zeros flag, so FieldWidth is assumed to fit in the low
			// seven bits.
			byte	bFlags = data.FieldWidth;
			if (data.ViewLeadingZeros)
			{
				bFlags |= 0x80;
			}
			WriteElementData (bFlags);
			if (bWithDecimalPlaces)
			{
				WriteElementData (data.DecimalPlaces);
			}
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (WeekDay data)
		{
			WriteElementData (data.ToByte ());
		}

		/// <summary>
		/// data writing.
		/// </summary>
		/// <param name="data"></param>
		public void WriteElementData (TimeSpan data)
		{
			WriteElementData ((byte)data.Hours);
			WriteElementData ((byte)data.Minutes);
			WriteElementData ((byte)data.Seconds);
		}

		/// <summary>
		/// Returns the current size of the parameter area.
		/// </summary>
		/// <returns></returns>
		public ushort GetCurrentSize ()
		{
			// Cast to ushort: a stream longer than 65535 bytes would report a wrapped size, so the
			// 47104 limit has to stop growth first.
			return m_clParameters != null ? (ushort)m_clParameters.Position : m_wCurrentParameterOffset;
		}

		/// <summary>
		/// To be called after <see cref="CreateCommunicationObjects"/>.
		/// </summary>
		/// <param name="wOffset">
		/// The offset where the external and internal communication object indexes must be patched in.
		/// </param>
		/// <param name="wExtObject"></param>
		/// <param name="wIntObject"></param>
		public void PatchObjectIndexes (ushort wOffset, ushort wExtObject, ushort wIntObject)
		{
			if (m_clParameters != null)
			{
				long lOldPos = m_clParameters.Position;
				// The write below goes through WriteElementData, which checks overflow against the
				// seeked position, so the patch offset must lie inside the image already written.
				m_clParameters.Seek (wOffset, SeekOrigin.Begin);
				WriteElementData (wExtObject);
				WriteElementData (wIntObject);
				// Restores the append position so later writes continue at the end of the image.
				m_clParameters.Position = lOldPos;
			}
		}

		/// <summary>
		/// Patches element size at a given offset.
		/// </summary>
		/// <param name="wOffset"></param>
		/// <param name="wSize"></param>
		public void PatchElementSize (ushort wOffset, ushort wSize)
		{
			if (m_clParameters != null)
			{
				long lOldPos = m_clParameters.Position;
				m_clParameters.Seek (wOffset, SeekOrigin.Begin);
				WriteElementData (wSize);
				m_clParameters.Position = lOldPos;
			}
		}

		/// <summary>
		/// Patches the element size, calculated from the offset of the size field.
		/// </summary>
		/// <param name="wOffset"></param>
		public void PatchElementSize (ushort wOffset)
		{
			// The size excludes its own two-byte field: a header at 10 with the stream now at 30
			// stores 18.
			PatchElementSize (wOffset, (ushort)(GetCurrentSize () - wOffset - 2));
		}

		/// <summary>
		/// Adds an external file to the project. This call isn't permitted if FTP-transfer is checked!
		/// </summary>
		/// <param name="strFileName">
		/// given as relative path without backslashes.
		/// </param>
		/// <param name="clData"></param>
		public void CreateExternalFile (string strFileName, ExternalFileData clData)
		{
			if (m_clExternalFiles == null)
			{
				m_clExternalFiles = new Hashtable ();
			}
			// Hashtable.Add throws on a duplicate file name, so each relative path may be
			// registered only once.
			m_clExternalFiles.Add (strFileName, clData);
		}

		/// <summary>
		/// Gets the parameter data image. The space for the image is newly allocated.
		/// The parameter is still available after this call!
		/// </summary>
		public byte[] ParameterData
		{
			get
			{
				return m_clParameters != null ? m_clParameters.ToArray () : null;
			}
		}

		/// <summary>
		/// Gets the address table for external group addresses.
		/// </summary>
		public byte[] ExternalAddressTableData
		{
			get
			{
				// Sorting renumbers association group-address indexes, so the address and
				// association tables must both be read after a sort to match.
				SortExtGroupAddressList ();
				byte[] abData = new byte[3+2*m_awGroupAddressesExt.Count];
				// The first byte holds the count plus one; with 254 addresses that is 255, the
				// most a byte holds, which is why external addresses stop at 254.
				abData[0] = (byte)(1+m_awGroupAddressesExt.Count);
				abData[1] = 0;
				abData[2] = 0;
				for (int i = 0;i < m_awGroupAddressesExt.Count;i++)
				{
					ushort wAddress = (ushort)m_awGroupAddressesExt[i];
					abData[3+2*i]   = (byte)(wAddress>>8);
					abData[3+2*i+1] = (byte)(wAddress&0xff);
				}
				return abData;
			}
		}

		/// <summary>
		/// Gets the address table for external associations.
		/// </summary>
		public byte[] ExternalAssocTableData
		{
			get
			{
				SortExtGroupAddressList ();
				byte[] abData = new byte[1+2*m_astAssociationsExt.Count];
				abData[0] = (byte)m_astAssociationsExt.Count;
				for (int i = 0;i < m_astAssociationsExt.Count;i++)
				{
					Association stAssoc = (Association)m_astAssociationsExt[i];
					// Group-address indexes are written 1-based, matching the count-plus-one entry
					// in the address table.
					abData[1+2*i]   = (byte)(stAssoc.GroupAddressIndex+1);
					abData[1+2*i+1] = (byte)(stAssoc.ObjectIndex);
				}
				return abData;
			}
		}

		/// <summary>
		/// Gets the address table for external communication objects.
		/// </summary>
		/// <param name="wRamBase">
		/// Input: the address in RAM where the first external communication object resides.
		/// Output: the address at the end of the last external communication object.
		/// </param>
		public byte[] GetExternalCommObjectTableData (ref ushort wRamBase)
		{
			ushort	wAddr = wRamBase;
			byte[] abData = new byte[3+4*m_astCommObjectsExt.Count];
			abData[0] = (byte)m_astCommObjectsExt.Count;
			abData[1] = 0;
			abData[2] = 0;
			for (int i = 0;i < m_astCommObjectsExt.Count;i++)
			{
				CommObject stCommObj = (CommObject)m_astCommObjectsExt[i];
				abData[3+4*i]   = (byte)(wAddr>>8);
				abData[3+4*i+1] = (byte)(wAddr&0xff);
				abData[3+4*i+2] = stCommObj.Flags;
				abData[3+4*i+3] = stCommObj.Type;
				// Each object takes ValueSize bytes of RAM, allocated one after another from
				// wRamBase.
				wAddr += stCommObj.ValueSize;
			}
			// Header bytes 1-2 hold the address just past the last object value, before the extra
			// reserved bytes are added.
			abData[1] = (byte)(wAddr>>8);
			abData[2] = (byte)(wAddr&0xff);
			// Reserves half a byte per object, rounded up: 5 objects add 3 bytes. GetMemoryUsage
			// counts the same amount.
			wAddr += (ushort)((m_astCommObjectsExt.Count+1)/2);
			wRamBase = wAddr;
			return abData;
		}

		/// <summary>
		/// Gets the address table for internal group addresses.
		/// </summary>
		public byte[] InternalAddressTableData
		{
			get
			{
				SortIntGroupAddressList ();
				byte[] abData = new byte[4+2*m_awGroupAddressesInt.Count];
				// The internal tables use two-byte counts and indexes, unlike the one-byte
				// external ones.
				abData[0] = (byte)((1+m_awGroupAddressesInt.Count)>>8);
				abData[1] = (byte)((1+m_awGroupAddressesInt.Count)&0xff);
				abData[2] = 0;
				abData[3] = 0;

				for (int i = 0;i < m_awGroupAddressesInt.Count;i++)
				{
					ushort wAddress = (ushort)m_awGroupAddressesInt[i];
					abData[4+2*i]   = (byte)(wAddress>>8);
					abData[4+2*i+1] = (byte)(wAddress&0xff);
				}
				return abData;
			}
		}

		/// <summary>
		/// Gets the address table for internal associations.
		/// </summary>
		public byte[] InternalAssocTableData
		{
			get
			{
				SortIntGroupAddressList ();
				byte[] abData = new byte[2+4*m_astAssociationsInt.Count];
				abData[0] = (byte)(m_astAssociationsInt.Count>>8);
				abData[1] = (byte)(m_astAssociationsInt.Count&0xff);
				for (int i = 0;i < m_astAssociationsInt.Count;i++)
				{
					Association stAssoc = (Association)m_astAssociationsInt[i];
					abData[2+4*i]   = (byte)((stAssoc.GroupAddressIndex+1)>>8);
					abData[2+4*i+1] = (byte)((stAssoc.GroupAddressIndex+1)&0xff);
					// ObjectIndex here already includes the 256 offset set in
					// CreateCommunicationObjects.
					abData[2+4*i+2]   = (byte)((stAssoc.ObjectIndex)>>8);
					abData[2+4*i+3] = (byte)((stAssoc.ObjectIndex)&0xff);
				}
				return abData;
			}
		}

		/// <summary>
		/// Gets the address table for internal communication objects.
		/// </summary>
		/// <param name="wRamBase">
		/// Input: the address in RAM where the first internal communication object resides.
		/// Output: the address at the end of the last internal communication object.
		/// </param>
		public byte[] GetInternalCommObjectTableData (ref ushort wRamBase)
		{
			ushort	wAddr = wRamBase;
			byte[] abData = new byte[4+4*m_astCommObjectsInt.Count];
			abData[0] = (byte)(m_astCommObjectsInt.Count>>8);
			abData[1] = (byte)(m_astCommObjectsInt.Count&0xff);
			abData[2] = 0;
			abData[3] = 0;
			for (int i = 0;i < m_astCommObjectsInt.Count;i++)
			{
				CommObject stCommObj = (CommObject)m_astCommObjectsInt[i];
				abData[4+4*i]   = (byte)(wAddr>>8);
				abData[4+4*i+1] = (byte)(wAddr&0xff);
				abData[4+4*i+2] = stCommObj.Flags;
				abData[4+4*i+3] = stCommObj.Type;
				wAddr += stCommObj.ValueSize;
			}
			abData[2] = (byte)(wAddr>>8);
			abData[3] = (byte)(wAddr&0xff);
			// The reserved bytes are computed from the internal object count, half a byte per
			// object, rounded up.
			wAddr += (ushort)((m_astCommObjectsInt.Count+1)/2);
			wRamBase = wAddr;
			return abData;
		}

		/// <summary>
		/// Gets the memory usage of the touch panel.
		/// </summary>
		/// <returns>never null.</returns>
		public MemoryUsage GetMemoryUsage ()
		{
			MemoryUsage clMU = new MemoryUsage ();
			clMU.UsedExternalGroupAddresses = (uint)m_awGroupAddressesExt.Count;
			clMU.MaxExternalGroupAddresses = MaxExternalGroupAddresses;
			clMU.UsedExternalAssociations = (uint)m_astAssociationsExt.Count;
			clMU.MaxExternalAssociations = MaxExternalAssociations;
			clMU.UsedExternalCommunicationObjects = (uint)m_astCommObjectsExt.Count;
			clMU.MaxExternalCommunicationObjects = MaxExternalCommunicationObjects;
			// Half a byte per object, rounded up, plus the value bytes, matching the layout in
			// GetExternalCommObjectTableData.
			clMU.UsedExternalCommunicationObjectMemory = (uint)(m_astCommObjectsExt.Count+1)/2;
			foreach (CommObject stCommObj in m_astCommObjectsExt)
			{
				clMU.UsedExternalCommunicationObjectMemory += stCommObj.ValueSize;
			}
			clMU.MaxExternalCommunicationObjectMemory = MaxExternalCommunicationObjectMemory;
			clMU.UsedInternalGroupAddresses = (uint)m_awGroupAddressesInt.Count;
			clMU.MaxInternalGroupAddresses = MaxInternalGroupAddresses;
			clMU.UsedInternalAssociations = (uint)m_astAssociationsInt.Count;
			clMU.MaxInternalAssociations = MaxInternalAssociations;
			clMU.UsedInternalCommunicationObjects = (uint)m_astCommObjectsInt.Count;
			clMU.MaxInternalCommunicationObjects = MaxInternalCommunicationObjects;
			clMU.UsedParameterSpace = GetCurrentSize ();
			clMU.MaxParameterSpace = MaxParameterSpace;
			// Data and slideshow limits are fixed here; the used values are left at zero by this
			// method.
			clMU.MaxDataSpace = 10*1024*1024; // estimation.
			clMU.MaxSlideshowSpace = 512*1024*1024; // estimation
			return clMU;
		}

		/// <summary>
		/// Data object for <see cref="CreateImageContext.RegisterFixUpCommunicationObjects"/>.
		/// </summary>
		public struct RegisterFixUpCommunicationObjectsData
		{
			/// <summary>
			/// The element to be patched.
			/// </summary>
			public Element m_clElement;

			/// <summary>
			/// The offset of the communication object structure in the parameter image.
			/// </summary>
			public ushort m_wOffsObjIndex;

			/// <summary>
			/// Initialization of struct.
			/// </summary>
			/// <param name="clElement"></param>
			/// <param name="wOffsObjIndex"></param>
			public RegisterFixUpCommunicationObjectsData (Element clElement, ushort wOffsObjIndex)
			{
				m_clElement = clElement;
				m_wOffsObjIndex = wOffsObjIndex;
			}
		}

		/// <summary>
		/// To be called by <see cref="CommunicationObject"/> while creating its image.
		/// </summary>
		/// <param name="clElement"></param>
		/// <param name="wOffsObjIndex"></param>
		public void RegisterFixUpCommunicationObjects (Element clElement, ushort wOffsObjIndex)
		{
			// Throws if the list was never assigned, since the constructor leaves it null.
			m_astRegisterFixUpCommunicationObjectsData.Add (new RegisterFixUpCommunicationObjectsData(clElement, wOffsObjIndex));
		}

		private struct CommObject
		{
			public byte Type;
			public byte Flags;
			public ushort ValueSize
			{
				get
				{
					// types up to one byte
					if (Type <= 7)
					{
						return 1;
					}
					else
					{
						switch ((CommunicationObjectLength)Type)
						{
							case CommunicationObjectLength.Size2Byte:
								return 2;
							case CommunicationObjectLength.Size3Byte:
								return 3;
							case CommunicationObjectLength.Size4Byte:
								return 4;
							case CommunicationObjectLength.Size6Byte:
								return 6;
							case CommunicationObjectLength.Size8Byte:
								return 8;
							case CommunicationObjectLength.Size10Byte:
								return 10;
							case CommunicationObjectLength.Size14Byte:
								return 14;
							// Unknown codes reserve the largest size, 14 bytes, so RAM allocation
							// never underestimates.
							default:
								return 14;
						}
					}
				}
			}
		}

		private ushort AddExternalObject (CommObject stCommObj)
		{
			ushort	wObjectIndex = (ushort)m_astCommObjectsExt.Count;
			// Index 255 is refused, so external object indexes stay in 0..254 and fit the one-byte
			// association field.
			if (m_boThrowOverflowOnCreate && wObjectIndex >= 0xff)
			{
				throw new CreateImageException (CreateImageException.Reason.ExternalCommunicationObjectOverflow);
			}
			else
			{
				m_astCommObjectsExt.Add (stCommObj);
				return wObjectIndex;
			}
		}

		private ushort AddInternalObject (CommObject stCommObj)
		{
			ushort	wObjectIndex = (ushort)m_astCommObjectsInt.Count;
			if (m_boThrowOverflowOnCreate && wObjectIndex >= 0xff)
			{
				throw new CreateImageException (CreateImageException.Reason.InternalCommunicationObjectOverflow);
			}
			else
			{
				m_astCommObjectsInt.Add (stCommObj);
				return wObjectIndex;
			}
		}

		private ushort AddExternalGroupAddress (ushort wAddress)
		{
			// Duplicate addresses reuse the existing index, so every address appears only once in
			// the table.
			int	iIndex = m_awGroupAddressesExt.IndexOf (wAddress);
			if (iIndex < 0)
			{
				iIndex = m_awGroupAddressesExt.Count;
				// 254 entries at most, so the stored count plus one still fits a byte.
				if (m_boThrowOverflowOnCreate && iIndex >= 254)
				{
					throw new CreateImageException (CreateImageException.Reason.ExternalGroupAddressOverflow);
				}
				m_awGroupAddressesExt.Add (wAddress);
				m_boGroupAddressesExtSorted = false;
			}
			return (ushort)iIndex;
		}

		private ushort AddInternalGroupAddress (ushort wAddress)
		{
			int	iIndex = m_awGroupAddressesInt.IndexOf (wAddress);
			if (iIndex < 0)
			{
				iIndex = m_awGroupAddressesInt.Count;
				if (m_boThrowOverflowOnCreate && iIndex >= 254)
				{
					throw new CreateImageException (CreateImageException.Reason.InternalGroupAddressOverflow);
				}
				m_awGroupAddressesInt.Add (wAddress);
				m_boGroupAddressesIntSorted = false;
			}
			return (ushort)iIndex;
		}

		private void SortExtGroupAddressList ()
		{
			if (!m_boGroupAddressesExtSorted)
			{
				if (m_awGroupAddressesExt.Count >= 2)
				{
					ArrayList clSortedList = (ArrayList)m_awGroupAddressesExt.Clone ();
					clSortedList.Sort ();
					// ArrayList.Equals compares references, so this is always true for the clone;
					// the remap runs whenever the list is unsorted.
					if (!clSortedList.Equals (m_awGroupAddressesExt))
					{
						// Updates go into a copy so that matches are always tested against the
						// original indexes; editing in place could remap an association twice.
						ArrayList clSortedAssocs = (ArrayList)m_astAssociationsExt.Clone ();
						// now it should be possible to fix up indexes.
						for (ushort i = 0;i < m_awGroupAddressesExt.Count;i++)
						{
							ushort wSortedIndex = (ushort)clSortedList.IndexOf (m_awGroupAddressesExt[i]);
							if (wSortedIndex != i)
							{
								// fix up association that point to address i
								for (int j = 0;j < m_astAssociationsExt.Count;j++)
								{
									if (((Association)m_astAssociationsExt[j]).GroupAddressIndex == i)
									{
										Association stAssoc;
										stAssoc.GroupAddressIndex = wSortedIndex;
										stAssoc.ObjectIndex = ((Association)m_astAssociationsExt[j]).ObjectIndex;
										clSortedAssocs[j] = stAssoc;
									}
								}
							}
						}
						// Both lists are swapped together so every association points at its
						// address's sorted position.
						m_awGroupAddressesExt = clSortedList;
						m_astAssociationsExt = clSortedAssocs;
					}
				}
				m_boGroupAddressesExtSorted = true;
			}
		}

		private void SortIntGroupAddressList ()
		{
			if (!m_boGroupAddressesIntSorted)
			{
				if (m_awGroupAddressesInt.Count >= 2)
				{
					ArrayList clSortedList = (ArrayList)m_awGroupAddressesInt.Clone ();
					clSortedList.Sort ();
					if (!clSortedList.Equals (m_awGroupAddressesInt))
					{
						ArrayList clSortedAssocs = (ArrayList)m_astAssociationsInt.Clone ();
						// now it should be possible to fix up indexes.
						for (ushort i = 0;i < m_awGroupAddressesInt.Count;i++)
						{
							ushort wSortedIndex = (ushort)clSortedList.IndexOf (m_awGroupAddressesInt[i]);
							if (wSortedIndex != i)
							{
								// fix up association that point to address i
								for (int j = 0;j < m_astAssociationsInt.Count;j++)
								{
									if (((Association)m_astAssociationsInt[j]).GroupAddressIndex == i)
									{
										Association stAssoc;
										stAssoc.GroupAddressIndex = wSortedIndex;
										stAssoc.ObjectIndex = ((Association)m_astAssociationsInt[j]).ObjectIndex;
										clSortedAssocs[j] = stAssoc;
									}
								}
							}
						}
						m_awGroupAddressesInt = clSortedList;
						m_astAssociationsInt = clSortedAssocs;
					}
				}
				m_boGroupAddressesIntSorted = true;
			}
		}

		private struct Association
		{
			public ushort GroupAddressIndex;
			public ushort ObjectIndex;
		}

		/// <summary>
		/// Call after <see cref="Element.CreateImage"/> to save the external files.
		/// </summary>
		/// <param name="strBaseDir"></param>
		/// <param name="clCreatedDirectories">may be null, else list of relative path that have been created.</param>
		public void SaveExternalFiles (string strBaseDir, ArrayList clCreatedDirectories)
		{
			if (m_clExternalFiles != null)
			{
				foreach (DictionaryEntry clEntry in m_clExternalFiles)
				{
					string	strFullName = Path.Combine (strBaseDir, (string)clEntry.Key);
					ExternalFileData clData = (ExternalFileData)clEntry.Value;

					// Only newly created directories are reported, so a caller can remove exactly
					// what this call added.
					if (!Directory.Exists (Path.GetDirectoryName (strFullName)))
					{
						Directory.CreateDirectory (Path.GetDirectoryName (strFullName));
						if (clCreatedDirectories != null)
						{
							clCreatedDirectories.Add (Path.GetDirectoryName ((string)clEntry.Key));
						}
					}
					clData.SaveToFile (strFullName);
				}
			}
		}

		/// <summary>
		/// Object collecting image elements whose children needs overall offsets patched, after <see cref="Page.SetupModuleAddressRanges"/>.
		/// </summary>
		public System.Collections.ArrayList m_astRegisterFixUpCommunicationObjectsData;

		/// <summary>
		/// Gets/sets whether an image is requested.
		/// </summary>
		private bool m_boRealImageRequired;

		/// <summary>
		/// Gets/sets whether the FTP transfer is requested.
		/// </summary>
		private bool m_boFTPTransfer;

		/// <summary>
		/// Fixed at construction to the same value as m_boRealImageRequired.
		/// </summary>
		private bool m_boThrowOverflowOnCreate;

		/// <summary>
		/// contains the parameter data if a real image is going to be created.
		/// </summary>
		private MemoryStream m_clParameters;

		/// <summary>
		/// contains the current length if no real parameter data is created.
		/// </summary>
		private ushort m_wCurrentParameterOffset;


		private ArrayList m_awGroupAddressesExt;
		private bool m_boGroupAddressesExtSorted;

		private ArrayList m_awGroupAddressesInt;
		private bool m_boGroupAddressesIntSorted;

		private ArrayList m_astAssociationsExt;

		private ArrayList m_astAssociationsInt;

		private ArrayList m_astCommObjectsExt;

		private ArrayList m_astCommObjectsInt;

		private Hashtable m_clExternalFiles;

	}

}
