/*
 * Connects the plugin's device model to the ETS object model, which it reaches through COM.
 * LoadDeviceData rebuilds a Device from a serialized segment kept in the ETS device's extended
 * data. It then overlays facts taken from ETS, such as communication object flags and group
 * address associations. The external group address tree is filled one level at a time, and each
 * model node keeps its COM counterpart in PersistenceData so the next level and later saves can
 * find it. SaveDeviceData reverses this in a fixed order: it writes the serialized model, creates
 * missing ETS group addresses, and then walks the element tree to sync objects, control parameters
 * and associations. Errors from adding associations are collected during the walk and thrown only
 * after the save has finished.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Permissions;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using EIBA.Interop.EtecDOM;

namespace Ixlavik.TouchPanel2V20.EtsPlugin {
/// <summary>
/// Implements IDevicePersistence for the single ETS device given to the constructor. Every load and
/// save here reads from or writes to that device and its project.
/// </summary>
[ComVisible(false)]
public class EtsPersistence: BusinessLogic.IDevicePersistence {

/****************************************************************
 * Interface IDevicePersistence
 ***************************************************************/

public BusinessLogic.Device LoadDeviceData() {
    // Stays null until either the extended data segment is deserialized or a fresh Device is
    // created, so a null here means neither path has run yet.
    BusinessLogic.Device clDevice = null;

    // The previous cursor is saved so the finally block can put it back even when a COM call
    // throws halfway through loading.
    Cursor clSaveCursor = Cursor.Current;
    Cursor.Current = Cursors.WaitCursor;
    try {
        // Load impression data
        object oExtDataSegment = ((IDeviceExtData)m_clEtsDevice).ReadExtData(m_cstrDeviceExtDataCreator);
        // A missing segment arrives as null or DBNull, for example on a device the plugin has
        // never saved. In that case a new Device is built instead of deserializing.
        if (oExtDataSegment != null && oExtDataSegment != DBNull.Value) {
            // Deserialize from segment data
            using (MemoryStream segment = new MemoryStream((byte[])oExtDataSegment)) {
                clDevice = BusinessLogic.Device.Load(segment);
            }
            // Load creates the Device without this persistence object, so the back reference is
            // attached here. Later lazy loads and saves on the device can then call back into this
            // instance.
            clDevice.Persistence = this;
        } else {
            // Create dummy
            clDevice = new BusinessLogic.Device(this);
        }

        // Update device data
        IApplicationProgram clApplicationProgram = m_clEtsDevice.ApplicationProgram;
        // The manufacturer, program number and version are refreshed from ETS on every load, so
        // values stored in the segment are overwritten whenever an application program is present.
        if (clApplicationProgram != null) {
            Manufacturer clManufacturer = clApplicationProgram.Manufacturer;
            if (clManufacturer != null)
                clDevice.ManufacturerID = (byte)clManufacturer.ID;
            clDevice.ApplicationProgramNumber = (ushort)clApplicationProgram.DeviceType;
            clDevice.ApplicationProgramVersion = (byte)clApplicationProgram.Version;
        }
        // A device without an individual address reports DBNull. The model then keeps whatever
        // address it already had.
        if (m_clEtsDevice.IndividualAddress != DBNull.Value)
            clDevice.IndividualAddress = Convert.ToUInt16(m_clEtsDevice.IndividualAddress);
        clDevice.StdText = m_clEtsDevice.StdText;

        // A bug was found in ETS 5.5 (fixed in 5.6):
        // When defining external group addresses, the framework could not use a legal address for the pseudo
        // object (/0/0/233 seems to be legal, /0/0/234 or higher NOT) 
        // In order to avoid this framework problem, set the new maximum value in the registry. But this error
        // was only found in ETS 5.5.0 for x64 OSs. In ETS 5.5.1 and for 32bit OSs, address 234 was accepted.

        // Just in case that this fix is neccessary, first ask the system!
        try {
            // Formats group address 1 with the framework's own formatter and counts the
            // '/'-separated parts of the result. If ETS shows two-level addresses, "0/1" splits
            // into 2 parts and sets TwoLevelGroupAddresses; a three-level "0/0/1" gives 3 parts
            // and clears it.
            EIBA.Interop.EtecFwk.FormatterParserClass clFormatter = new EIBA.Interop.EtecFwk.FormatterParserClass();
            string strEcho = clFormatter.Format(1, "eteC.GroupAddress", 0);
            BusinessLogic.Device.TwoLevelGroupAddresses = strEcho.Split(new char[]{'/'}).Length == 2;
        }
        catch (COMException) {
            // When the formatter cannot be created or called, three-level addresses are assumed.
            BusinessLogic.Device.TwoLevelGroupAddresses = false;
        }

        // Buggy operating systems
        {
            object oValue = null;
            // The current user's key is checked first, and the local machine key is read only when
            // the user key is missing or has no MaxMainGroupAddress value. When neither has the
            // value, the static limit keeps its current value.
            RegistryKey clRegSW = Registry.CurrentUser.OpenSubKey(
                    String.Format(@"Software\EIBA s.c.\EtecDOM"));
            if (clRegSW != null)
                oValue = clRegSW.GetValue("MaxMainGroupAddress");
            if (oValue == null) {
                clRegSW = Registry.LocalMachine.OpenSubKey(
                        String.Format(@"Software\EIBA s.c.\EtecDOM"));
                if (clRegSW != null)
                    oValue = clRegSW.GetValue("MaxMainGroupAddress");
            }
            if (oValue != null)
                BusinessLogic.Device.MaxMainGroupAddress = Convert.ToUInt16(oValue);

            // Runs before the communication objects are read, because the loop below resolves
            // associations through the device's external group tree.
            clDevice.LightweightImageUpdate();

            // Load communication objects
            IDeviceCommunicationObjects clCommObjects;
            clCommObjects = m_clEtsDevice.VisibleDeviceCommunicationObjects;
            // Only the visible ETS objects are read. Each one is matched to a model object by its
            // communication object number, and ETS objects with no model counterpart are skipped.
            foreach(DeviceCommunicationObject clComObj in clCommObjects) {
                // Search for referenced communication object
                Int16 swObjectIndex = clComObj.CommunicationObjectNumber;
                BusinessLogic.CommunicationObject clDevComObj = 
                        clDevice.Root.CommunicationObjectFromObjectIndex(
                        false, swObjectIndex);
                if (clDevComObj != null) {
                    // Check communication length
                    if ((byte)clDevComObj.Length != clComObj.CommunicationObjectLength) {
                        // When the ETS and plugin lengths disagree, nothing is copied for that
                        // object, neither its flags nor its associations, and only a trace entry
                        // records the mismatch.
                        Trace.WriteLine(String.Format(
                                "E#Inconsistent communication object data: Index={0}, Length(Plugin)={1}, Length(ETS)={2}",
                                swObjectIndex, 
                                (byte)clDevComObj.Length,
                                clComObj.CommunicationObjectLength));
                    }
                    else {
                        // Copy data
                        clDevComObj.CommunicationEnabled = clComObj.CommunicationEnabled;
                        clDevComObj.ReadEnabled = clComObj.ReadEnabled;
                        clDevComObj.WriteEnabled = clComObj.WriteEnabled;
                        clDevComObj.TransmissionEnabled = clComObj.TransmissionEnabled;
                        clDevComObj.UpdateEnabled = clComObj.UpdateEnabled;
                        clDevComObj.TransmissionPriority = (BusinessLogic.TransmissionPriority)clComObj.TransmissionPriority;
                        // Copy associations
                        IAssociations clAssociations = clComObj.Associations;
                        foreach(Association clAssoc in clAssociations) {
                            IGroupAddress clEtsGroupAddress = clAssoc.GroupAddress;
                            // Splits the 16-bit group address into 5 main bits, 3 middle bits and
                            // 8 low bits. For example, 2565 (0x0A05) gives main 1, middle 2 and
                            // low 5, so it is 1/2/5.
                            int dwGroupAddress = Convert.ToInt32(clEtsGroupAddress.GroupAddress);
                            UInt16 iTopLevel
                                = (UInt16)((dwGroupAddress >> 11) & 0x1F);
                            UInt16 iMiddleLevel
                                = (UInt16)((dwGroupAddress >> 8) & 0x7);
                            UInt16 iBottomLevel
                                = (UInt16)(dwGroupAddress & 0xFF);
                            BusinessLogic.ExternalMainGroup clExtMainGroup
                                = clDevice.ExternalMainGroups.FindByAddress(iTopLevel);
                            BusinessLogic.ExternalMiddleGroup clExtMiddleGroup
                                = (clExtMainGroup != null) ? clExtMainGroup.MiddleGroups.FindByAddress(iMiddleLevel): null;
                            BusinessLogic.GroupAddress clExtGroupAddress
                                = (clExtMiddleGroup != null) ? clExtMiddleGroup.GroupAddresses.FindByAddress(iBottomLevel): null;
                            // Associations whose address is not found in the model's external
                            // group tree are dropped without a trace entry.
                            if(clExtGroupAddress != null)
                                clDevComObj.AddGroupAddress(clExtGroupAddress, clAssoc.Send);

                            // Each association and its group address is released inside the loop,
                            // so COM references do not pile up while every association of every
                            // object is visited.
                            if (clEtsGroupAddress != null
                                    && Marshal.IsComObject(clEtsGroupAddress))
                                Marshal.ReleaseComObject(clEtsGroupAddress);
                            if (clAssoc != null
                                    && Marshal.IsComObject(clAssoc))
                                Marshal.ReleaseComObject(clAssoc);
                        }
                        if (clAssociations != null
                                && Marshal.IsComObject(clAssociations))
                            Marshal.ReleaseComObject(clAssociations);
                    }
                }

                // Release COM objects
                if (Marshal.IsComObject(clComObj))
                    Marshal.ReleaseComObject(clComObj);
            }
            if (Marshal.IsComObject(clCommObjects))
                Marshal.ReleaseComObject(clCommObjects);

            // Make sure that "Modified" properties are cleared. ("Saving" the device actually
            // clears the modified bits in all objects in the tree
            clDevice.Modified = false;
        }
    }
    finally {
        // A null saved cursor is not restored, so the wait cursor stays until something else
        // changes it.
        if (clSaveCursor != null)
            Cursor.Current = clSaveCursor;
    }

    // The Device returned here has Modified cleared, so changes made while loading do not count as
    // user edits.
    return clDevice;
}

/// <summary>
/// Fills only the top level of the external group tree. Middle groups are loaded later by
/// LoadExternalMiddleGroups, starting from the COM object stored in each main group's
/// PersistenceData.
/// </summary>
public void LoadExternalMainGroups(BusinessLogic.Device clDevice) {
    Cursor clSaveCursor = Cursor.Current;
    Cursor.Current = Cursors.WaitCursor;
    try {
        // Sorted list of main external group addresses
        IProject clProject = m_clEtsDevice.Project;
        // The groups are collected first so they can be sorted with the items' own comparison
        // before being added. ETS enumeration order therefore does not decide the model order.
        ArrayList clSortedGroupAddresses = new ArrayList();
        MainGroups clMainGroups = clProject.MainGroups;
        foreach (IMainGroup clMainGroup in clMainGroups) {
            BusinessLogic.ExternalMainGroup clExternalMainGroup
                    = new BusinessLogic.ExternalMainGroup(
                    Convert.ToUInt16(clMainGroup.Address));
            clExternalMainGroup.Name = clMainGroup.Name;
            clExternalMainGroup.Description = clMainGroup.Description;
            // The COM main group is kept here and not released. LoadExternalMiddleGroups and
            // SaveExternalMainGroup use it later to reach the ETS object.
            clExternalMainGroup.PersistenceData = clMainGroup;
            clSortedGroupAddresses.Add(clExternalMainGroup);
        }
        clSortedGroupAddresses.Sort();

        // Add them to the device object in the sorted order
        foreach(BusinessLogic.ExternalMainGroup clExternalMainGroup in clSortedGroupAddresses) {
            clDevice.ExternalMainGroups.Add(clExternalMainGroup);
        }

        // Release COM objects
        if (Marshal.IsComObject(clMainGroups))
            Marshal.ReleaseComObject(clMainGroups);
        // Only the collection and the project are released. Each IMainGroup stays referenced
        // through PersistenceData.
        if (Marshal.IsComObject(clProject))
            Marshal.ReleaseComObject(clProject);
    }
    finally {
        if (clSaveCursor != null)
            Cursor.Current = clSaveCursor;
    }
}

/// <summary>
/// Loads the middle groups below one main group. A main group with no PersistenceData has no ETS
/// counterpart yet, for example one created in the plugin but not saved, so it gets no children.
/// </summary>
public void LoadExternalMiddleGroups(BusinessLogic.ExternalMainGroup clMainGroup) {
    Cursor clSaveCursor = Cursor.Current;
    Cursor.Current = Cursors.WaitCursor;
    try {
        if (clMainGroup.PersistenceData != null) {
            // Sorted list of main external group addresses
            IMainGroup clDomMainGroup = (IMainGroup)clMainGroup.PersistenceData;
            ArrayList clSortedGroupAddresses = new ArrayList();
            MiddleGroups clMiddleGroups = clDomMainGroup.MiddleGroups;
            foreach (IMiddleGroup clMiddleGroup in clMiddleGroups) {
                BusinessLogic.ExternalMiddleGroup clExternalMiddleGroup
                        = new BusinessLogic.ExternalMiddleGroup(
                        Convert.ToUInt16(clMiddleGroup.Address));
                clExternalMiddleGroup.Name = clMiddleGroup.Name;
                clExternalMiddleGroup.Description = clMiddleGroup.Description;
                // Kept for LoadExternalGroupAddresses and for saving, in the same way the main
                // level keeps its COM object.
                clExternalMiddleGroup.PersistenceData = clMiddleGroup;
                clSortedGroupAddresses.Add(clExternalMiddleGroup);
            }
            clSortedGroupAddresses.Sort();

            // Add them to the device object in the sorted order
            foreach(BusinessLogic.ExternalMiddleGroup clExternalMiddleGroup in clSortedGroupAddresses) {
                clMainGroup.MiddleGroups.Add(clExternalMiddleGroup);
            }

            // Release COM objects
            if (Marshal.IsComObject(clMiddleGroups))
                Marshal.ReleaseComObject(clMiddleGroups);
        }
    }
    finally {
        if (clSaveCursor != null)
            Cursor.Current = clSaveCursor;
    }
}

/// <summary>
/// Loads the lowest level of the tree for one middle group and records each address's communication
/// object length as ETS reports it.
/// </summary>
public void LoadExternalGroupAddresses(BusinessLogic.ExternalMiddleGroup clMiddleGroup) {
    Cursor clSaveCursor = Cursor.Current;
    Cursor.Current = Cursors.WaitCursor;
    try {
        // Requires PersistenceData set by LoadExternalMiddleGroups or by a save. Without it the
        // middle group stays empty.
        if (clMiddleGroup.PersistenceData != null) {
            // Sorted list of main external group addresses
            IMiddleGroup clDomMiddleGroup = (IMiddleGroup)clMiddleGroup.PersistenceData;
            ArrayList clSortedGroupAddresses = new ArrayList();
            GroupAddresses clGroupAddresses = clDomMiddleGroup.GroupAddresses;
            foreach (IGroupAddress clGroupAddress in clGroupAddresses) {
                BusinessLogic.GroupAddress clExternalGroupAddress
                        = new BusinessLogic.GroupAddress(
                        Convert.ToUInt16(clGroupAddress.Address),
                        false);
                clExternalGroupAddress.Name = clGroupAddress.Name;
                clExternalGroupAddress.Description = clGroupAddress.Description;
                clExternalGroupAddress.PersistenceData = clGroupAddress;

                // Set communications object length from ETS. This information is only
                // valid in externally visible group addresses. So it must also only be
                // queried in case of external group addresses.
                short swLength = -1;

                // Try IGroupAddress2Ptr first
                IGroupAddress2 clGA2 = clGroupAddress as IGroupAddress2;
                // A group address object that also supports IGroupAddress2 supplies the length
                // directly. Otherwise the length is read from the communication object that owns
                // the first association.
                if (clGA2 != null)
                    swLength = clGA2.CommunicationObjectLength;
                else {
                    // Fallback to IDeviceCommunicationObjectPtr via associations
                    IRefAssociations clAssociations = clGroupAddress.Associations;
                    // Group addresses with no associations keep a length of -1 and are added
                    // without a length.
                    if (clAssociations.Count > 0) {
                        // The association collection is 1-based, so index 1 is the first
                        // association.
                        Association clAssociation = clAssociations[1];
                        IDeviceCommunicationObject clDevComObj
                                = clAssociation.Parent;
                        swLength = clDevComObj.CommunicationObjectLength;
                        if (Marshal.IsComObject(clDevComObj))
                            Marshal.ReleaseComObject(clDevComObj);
                        if (Marshal.IsComObject(clAssociation))
                            Marshal.ReleaseComObject(clAssociation);
                        if (Marshal.IsComObject(clAssociations))
                            Marshal.ReleaseComObject(clAssociations);
                    }
                }

                // A negative value means no length was found. A value of 0 or more is narrowed to
                // a byte and cast to the model's length enum.
                if (swLength >= 0)
                    clExternalGroupAddress.InternalSetLength(
                            (BusinessLogic.CommunicationObjectLength)(byte)swLength);

                clSortedGroupAddresses.Add(clExternalGroupAddress);
            }
            clSortedGroupAddresses.Sort();

            // Add them to the device object in the sorted order
            foreach(BusinessLogic.GroupAddress clExternalGroupAddress in clSortedGroupAddresses) {
                clMiddleGroup.GroupAddresses.Add(clExternalGroupAddress);
            }

            // Release COM objects
            if (Marshal.IsComObject(clGroupAddresses))
                Marshal.ReleaseComObject(clGroupAddresses);
        }
    }
    finally {
        if (clSaveCursor != null)
            Cursor.Current = clSaveCursor;
    }
}

/// <summary>
/// The order of steps matters. The serialized model is written first, then the ETS group addresses
/// are created, and only after that are the communication objects synced, because associations look
/// up ETS group addresses that must already exist.
/// </summary>
public void SaveDeviceData(BusinessLogic.Device clDevice) {
    Cursor clSaveCursor = Cursor.Current;
    Cursor.Current = Cursors.WaitCursor;
    // Cleared at the start so an error left from an earlier save cannot be thrown again by this
    // one.
    m_clAddAssocError = null;

    // Start a bulk DOM operation in order to speed up the following operations.
    IDomBulkOperationUIHint clBulkOpUIHint = null;
    try {
        // The bulk operation hint is reached through two steps: the framework's service provider
        // returns the event manager, and the event manager returns the hint interface. A null at
        // either step simply skips bulk mode.
        UCOMIServiceProvider pUnkOuter = (UCOMIServiceProvider)new EIBA.Interop.EtecFwk.FwkManagerClass();
        Object oDomBulkOperationUIHint;
        Guid iidEtecFwkEventManager = typeof(IEtecFwkEventManager).GUID;
        Guid iidIUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        pUnkOuter.QueryService(ref iidEtecFwkEventManager, ref iidIUnknown, out oDomBulkOperationUIHint); 
        if (oDomBulkOperationUIHint != null) {
            IEtecFwkEventManager pEvtMgr = (IEtecFwkEventManager)oDomBulkOperationUIHint;
            Guid iidIDomBulkOperationUIHint = typeof(IDomBulkOperationUIHint).GUID;
            Object oUIHint;
            pEvtMgr.GetEventInterface(
                    ref iidIDomBulkOperationUIHint,
                    out oUIHint); 
            if (oUIHint != null) {
                clBulkOpUIHint = (IDomBulkOperationUIHint)oUIHint;
                clBulkOpUIHint.StartBulkOperation();
            }
        }
    }
    catch (Exception e) {
        // Failing to start bulk mode is only a warning. Any half-acquired hint is released and set
        // to null so the finally block below does not try to end a bulk operation that never
        // started.
        Trace.WriteLine(String.Format("W#Could not use DOM bulk operations: {0}", e));
        if (clBulkOpUIHint != null) {
            if (Marshal.IsComObject(clBulkOpUIHint))
                Marshal.ReleaseComObject(clBulkOpUIHint);
            clBulkOpUIHint = null;
        }
    }

    // All ETS writes happen inside this try, so the bulk operation is ended and the cursor
    // restored even when serialization or a COM call throws.
    try {
        using (MemoryStream clStream = new MemoryStream()) {
            // Save device as DeviceExtData segment
            clDevice.Save(clStream);
            ((IDeviceExtData)m_clEtsDevice).WriteExtData(
                    m_cstrDeviceExtDataCreator, clStream.GetBuffer());

            // Save external group addresses
            SaveExternalGroupAddresses(clDevice);

            // Update lightweigt group address images
            clDevice.LightweightImageUpdate();

            // Save communication objects
            using (SaveCommunicationObjectContext clContext = new SaveCommunicationObjectContext(m_clEtsDevice)) {
                // The context must be disposed through using, after Finish has reset control
                // parameters for objects that the tree walk did not visit.
                SaveCommunicationObjectData(clDevice.Root, clContext);
                clContext.Finish();
            }

            // Make sure that "Modified" properties are cleared. ("Saving" the device actually
            // clears the modified bits in all objects in the tree
            clDevice.Modified = false;
        }
    }
    finally {
        if (clBulkOpUIHint != null) {
            // EndBulkOperation is called only when StartBulkOperation succeeded, which is exactly
            // when the hint is non-null.
            clBulkOpUIHint.EndBulkOperation();
            if (Marshal.IsComObject(clBulkOpUIHint))
                Marshal.ReleaseComObject(clBulkOpUIHint);
        }

        if (clSaveCursor != null)
            Cursor.Current = clSaveCursor;
    }

    // Association errors do not stop the save. The first one is kept and rethrown here after
    // everything else has been written and the UI state restored.
    if (m_clAddAssocError != null) {
        Exception clError = m_clAddAssocError;
        m_clAddAssocError = null;
        throw new BusinessLogic.DevicePersistenceException(
                BusinessLogic.DevicePersistenceException.Reason.CreatingAssociationsFailed,
                clError);
    }
}

/// <summary>
/// Walks the main groups returned by GetWithoutLoad and saves each one together with its subtree. A
/// null result means there is nothing to save.
/// </summary>
public void SaveExternalGroupAddresses(BusinessLogic.Device clDevice) {
    BusinessLogic.ExternalMainGroup[] aclMainGroups =
            clDevice.ExternalMainGroups.GetWithoutLoad();

    if(aclMainGroups != null)
        foreach(BusinessLogic.ExternalMainGroup clMainGroup in aclMainGroups)
            SaveExternalMainGroup(clMainGroup);
}

/// <summary>
/// Incremented by GetTextForEts each time a text cannot round-trip through the ETS encoding. The
/// setter lets a caller reset the count before a save.
/// </summary>
public UInt32 TextConversionLosses {
    get { return m_dwTextConversionLosses; }
    set { m_dwTextConversionLosses = value; }
}

/// <summary>
/// Incremented by GetTextForEts each time a text is shortened to fit an ETS length limit.
/// </summary>
public UInt32 TextTruncations {
    get { return m_dwTextTruncations; }
    set { m_dwTextTruncations = value; }
}

/// <summary>
/// Builds a new list on every read by enumerating all devices in the project, so each access makes
/// fresh COM calls.
/// </summary>
public BusinessLogic.OtherDevice[] DeviceConversionSources {
    get {
        List<BusinessLogic.OtherDevice> result = new List<BusinessLogic.OtherDevice>();

        // First comparision token
        String strManufacturerName = m_clEtsDevice.ManufacturerName;

        // Second token
        IApplicationProgram clApplicationProgram = m_clEtsDevice.ApplicationProgram;

        // Walk all devices in the project
        IProject clProject = m_clEtsDevice.Parent;
        // A candidate must be a different device, have the same manufacturer name and device type,
        // and have an application program version equal to or lower than this device's.
        IDevices clDevices = clProject.Devices;
        foreach (IDevice clOtherDevice in clDevices) {
            // This is only of interest
            // - if this is not our object
            // - the manufacturer names match 
            // - the other application program has the same device type and the same or lower version
            if (   clOtherDevice != m_clEtsDevice
                    && clOtherDevice.ManufacturerName == strManufacturerName) {
                IApplicationProgram clOtherApplicationProgram
                        = clOtherDevice.ApplicationProgram;
                // Devices without an application program are skipped.
                if (   clOtherApplicationProgram != null
                        && clOtherApplicationProgram.DeviceType == clApplicationProgram.DeviceType
                        && clOtherApplicationProgram.Version <= clApplicationProgram.Version){
                    // A missing individual address, shown as null or DBNull, becomes a null UInt16
                    // so the OtherDevice can still be listed.
                    object oIndividualAddress = clOtherDevice.IndividualAddress;
                    UInt16? uiIndividualAddress
                            = (oIndividualAddress != null && oIndividualAddress != DBNull.Value)
                                ? (UInt16?)Convert.ToUInt16(oIndividualAddress): null;
                    result.Add(new BusinessLogic.OtherDevice(uiIndividualAddress, 
                            clOtherDevice.StdText, clOtherDevice));
                }
            }
        }

        return result.ToArray();
    }
}

/// <summary>
/// Builds a separate persistence object for the other device and runs a full LoadDeviceData on it.
/// The returned Device is bound to that other persistence object and not to this one.
/// </summary>
public BusinessLogic.Device GetOtherDeviceData(BusinessLogic.OtherDevice otherDevice) {
    BusinessLogic.IDevicePersistence clOtherPersistence
            = new EtsPersistence((IDevice)otherDevice.EtsDevice);
    return clOtherPersistence.LoadDeviceData();
}

/// <summary>
/// Copies only the three descriptive text fields from the other device. Names, addresses and
/// parameters are not touched.
/// </summary>
public void CopyGeneralDeviceData(BusinessLogic.OtherDevice otherDevice) {
    IDevice clOtherDevice = (IDevice)otherDevice.EtsDevice;
    m_clEtsDevice.Description = clOtherDevice.Description;
    m_clEtsDevice.Comment = clOtherDevice.Comment;
    m_clEtsDevice.InstallationHints = clOtherDevice.InstallationHints;
}

/// <summary>
/// Returns text that fits ETS. Null becomes an empty string, characters the encoding cannot hold
/// are replaced by their round-trip result, and the text is cut to sdwMaxLength encoded bytes.
/// </summary>
private string GetTextForEts(string strText, int sdwMaxLength) {
    // Replace a null by an empty string
    if (strText == null)
        return "";

    // Encode string using our ETS encoding.
    if (m_clEtsTextEncoding != null) {
        // Get byte count
        byte[] aEncodedString = m_clEtsTextEncoding.GetBytes(strText);
        // Encoding and decoding again shows what ETS would actually store. With ASCII, for
        // example, "Küche" comes back as "K?che", which counts as one conversion loss and replaces
        // the input.
        string strRoundTrip = new String(m_clEtsTextEncoding.GetChars(aEncodedString));
        if (strRoundTrip != strText) {
            Trace.WriteLine(String.Format("W#Conversion loss for string '{0}' in encoding {1}",
                    strText, m_clEtsTextEncoding.EncodingName));
            m_dwTextConversionLosses++;
            strText = strRoundTrip;
        }
        // Truncate
        if (m_clEtsTextEncoding.GetByteCount(strText) > sdwMaxLength) {
            Trace.WriteLine(String.Format(
                    "W#Truncating '{0}' to {1} byte", strText, sdwMaxLength));
            while (m_clEtsTextEncoding.GetByteCount(strText) > sdwMaxLength)
                strText = strText.Substring(0, strText.Length - 1);
            // A text that needs several characters removed still counts as only one truncation.
            m_dwTextTruncations++;
        }
    }
    else if (strText.Length > sdwMaxLength) {
        Trace.WriteLine(String.Format(
                "W#Truncating '{0}' to {1} characters", strText, sdwMaxLength));
        // With no encoding set, the limit counts characters instead of bytes.
        strText = strText.Substring(0, sdwMaxLength);
        m_dwTextTruncations++;
    }

    return strText;
}

/***********************************************************************
 * Helper methods
 **********************************************************************/

private void SaveExternalMainGroup(BusinessLogic.ExternalMainGroup clMainGroup) {
    // Saves one main group and then its middle groups. A group without PersistenceData is created
    // in ETS first, and the new COM object is stored so later saves reuse it and do not add it
    // again.
    IMainGroup clEtsMainGroup = null;
    if (clMainGroup.PersistenceData != null) {
        // Already known group, simply reference in order to save sub elements
        clEtsMainGroup = (IMainGroup)clMainGroup.PersistenceData;
    }
    else {
        // Group with NEW address
        Trace.WriteLine(String.Format("1#Adding new MainGroup {0}", clMainGroup.ToString()));
        IProject clProject = m_clEtsDevice.Project;
        // Names are limited to 50 and descriptions to 80 when creating group objects, and an empty
        // description is not written at all.
        clEtsMainGroup = clProject.MainGroups.Add(clMainGroup.Address,
                GetTextForEts(clMainGroup.Name, 50));
        if (clMainGroup.Description != null && clMainGroup.Description.Length > 0)
            clEtsMainGroup.Description = GetTextForEts(clMainGroup.Description, 80);
        clMainGroup.PersistenceData = clEtsMainGroup;
    }

    // Save sub elements (mid level group addresses)
    BusinessLogic.ExternalMiddleGroup[] aclMidGroups =
            clMainGroup.MiddleGroups.GetWithoutLoad();
    if(aclMidGroups != null)
        foreach(BusinessLogic.ExternalMiddleGroup clMiddleGroup in aclMidGroups)
            SaveExternalMiddleGroup(clMiddleGroup, clEtsMainGroup);
}

/// <summary>
/// Works like SaveExternalMainGroup one level down, and also creates all missing group addresses
/// below the middle group, in bulk when possible.
/// </summary>
private void SaveExternalMiddleGroup(
        BusinessLogic.ExternalMiddleGroup clMiddleGroup,
        IMainGroup clEtsMainGroup) {

    IMiddleGroup clEtsMiddleGroup = null;
    if (clMiddleGroup.PersistenceData != null) {
        // Already known group, simply reference in order to save sub elements
        clEtsMiddleGroup = (IMiddleGroup)clMiddleGroup.PersistenceData;
    }
    else {
        // Group with NEW address
        Trace.WriteLine(String.Format("1#Adding new MiddleGroup {0}", clMiddleGroup.ToString()));
        clEtsMiddleGroup = clEtsMainGroup.MiddleGroups.Add(clMiddleGroup.Address,
                GetTextForEts(clMiddleGroup.Name, 50));
        if (clMiddleGroup.Description != null && clMiddleGroup.Description.Length > 0)
            clEtsMiddleGroup.Description = GetTextForEts(clMiddleGroup.Description, 80);
        clMiddleGroup.PersistenceData = clEtsMiddleGroup;
    }

    // Save sub elements (mid level group addresses)
    BusinessLogic.GroupAddress[] aclGroups =
            clMiddleGroup.GroupAddresses.GetWithoutLoad();

    if(aclGroups != null) {
        // Aggregate all adressses that must be created
        ArrayList clGroupsToCreate = new ArrayList();
        // Only addresses without PersistenceData are treated as new. Those that already exist in
        // ETS are left untouched by this save.
        foreach(BusinessLogic.GroupAddress clGroup in aclGroups)
            if (clGroup.PersistenceData == null)
                clGroupsToCreate.Add(clGroup);

        if (clGroupsToCreate.Count > 0) {
            // Use OpAddNew
            IDomOperation clOpAddNew = null;
            ArrayList clAdded = new ArrayList();
            try {
                // When the bulk add operation class cannot be created, the COMException is
                // swallowed and the null value sends the code to the one-by-one path below.
                clOpAddNew = (IDomOperation)new OpAddNewClass();
            }
            catch (COMException) {
            }

            if (clOpAddNew != null) {
                // This only works if the group address parent is new.
                IDomOperationEnvironment clOpAddNewEnv
                        = (IDomOperationEnvironment)new StdDomOperationEnvironmentClass();
                // Asks the operation to add as many group addresses as need creating, with no
                // address values given.
                clOpAddNewEnv.set_Option("Count", clGroupsToCreate.Count);
                clOpAddNew.Execute(null, (IDomBase)clEtsMiddleGroup.GroupAddresses,
                        clOpAddNewEnv, null);

                // Loop over all middle group addresses in order to find the
                // added items. These are items not mentioned in our collection.
                foreach (IGroupAddress clGroupAddress in clEtsMiddleGroup.GroupAddresses) {
                    bool boNotKnown = true;
                    foreach (BusinessLogic.GroupAddress clKnownGroupAddress in aclGroups) {
                        if (clKnownGroupAddress.PersistenceData == clGroupAddress) {
                            boNotKnown = false;
                            break;
                        }
                    }
                    if (boNotKnown)
                        clAdded.Add(clGroupAddress);
                }

                ArrayList clRemaining = new ArrayList();
                foreach (IGroupAddress clGroupAddress in clAdded) {
                    bool boUsed = false;
                    // Added items that already have an address are bound to the model address with
                    // the same value first, and only their name and description are adjusted.
                    if (!(clGroupAddress.Address is DBNull)) {
                        UInt16 wAddress 
                                = Convert.ToUInt16(clGroupAddress.Address);
                        foreach (BusinessLogic.GroupAddress clGroup in clGroupsToCreate) {
                            if (clGroup.Address == wAddress) {
                                Trace.WriteLine(String.Format("1#Adding new external GroupAddress {0}", clGroup.ToString()));
                                string strName = GetTextForEts(clGroup.Name, 50);
                                if (strName != clGroupAddress.Name)
                                    clGroupAddress.Name = strName;
                                if (clGroup.Description != null
                                        && clGroup.Description.Length > 0)
                                    clGroupAddress.Description = GetTextForEts(clGroup.Description, 80);
                                clGroup.PersistenceData = clGroupAddress;
                                boUsed = true;
                                break;
                            }
                        }
                    }
                    if (!boUsed)
                        clRemaining.Add(clGroupAddress);
                }

                // Model addresses still unbound take leftover added items in list order, and each
                // one's address, name and description are overwritten. Once the leftovers run out,
                // each further address is created individually.
                foreach (BusinessLogic.GroupAddress clGroup in clGroupsToCreate) {
                    if (clGroup.PersistenceData == null) {
                        Trace.WriteLine(String.Format("1#Adding new external GroupAddress {0}", clGroup.ToString()));
                        IGroupAddress clGroupAddress = null;
                        if (clRemaining.Count == 0)
                            clGroupAddress = clEtsMiddleGroup.GroupAddresses.Add(clGroup.Address,
                                    GetTextForEts(clGroup.Name, 50));
                        else {
                            clGroupAddress = (IGroupAddress)clRemaining[0];
                            clRemaining.RemoveAt(0);
                            clGroupAddress.Address = clGroup.Address;
                            clGroupAddress.Name = GetTextForEts(clGroup.Name, 50);
                        }
                        if (!String.IsNullOrEmpty(clGroup.Description))
                            clGroupAddress.Description = GetTextForEts(clGroup.Description, 80);
                        clGroup.PersistenceData = clGroupAddress;
                    }
                }
            }
            else {
                // Use single items
                foreach(BusinessLogic.GroupAddress clGroup in clGroupsToCreate) {
                    IGroupAddress clGroupAddress
                            = clEtsMiddleGroup.GroupAddresses.Add(clGroup.Address,
                                    GetTextForEts(clGroup.Name, 50));
                    if (!String.IsNullOrEmpty(clGroup.Description))
                        clGroupAddress.Description = GetTextForEts(clGroup.Description, 80);
                    clGroup.PersistenceData = clGroupAddress;
                    clAdded.Add(clGroupAddress);
                }
            }
        }
    }
}

/// <summary>
/// Converts a length code to its size in bits; for example, Size2Byte gives 16 and Size14Byte gives
/// 112. Any code not listed returns -1.
/// </summary>
private static short LengthCodeToBit(BusinessLogic.CommunicationObjectLength enLength) {
    switch (enLength) {
        case BusinessLogic.CommunicationObjectLength.Size1Bit: return 1;
        case BusinessLogic.CommunicationObjectLength.Size2Bit: return 2;
        case BusinessLogic.CommunicationObjectLength.Size3Bit: return 3;
        case BusinessLogic.CommunicationObjectLength.Size4Bit: return 4;
        case BusinessLogic.CommunicationObjectLength.Size5Bit: return 5;
        case BusinessLogic.CommunicationObjectLength.Size6Bit: return 6;
        case BusinessLogic.CommunicationObjectLength.Size7Bit: return 7;
        case BusinessLogic.CommunicationObjectLength.Size1Byte: return 8;
        case BusinessLogic.CommunicationObjectLength.Size2Byte: return 16;
        case BusinessLogic.CommunicationObjectLength.Size3Byte: return 24;
        case BusinessLogic.CommunicationObjectLength.Size4Byte: return 32;
        case BusinessLogic.CommunicationObjectLength.Size6Byte: return 48;
        case BusinessLogic.CommunicationObjectLength.Size8Byte: return 64;
        case BusinessLogic.CommunicationObjectLength.Size10Byte: return 80;
        case BusinessLogic.CommunicationObjectLength.Size14Byte: return 112;
    }
    return -1;
}

/// <summary>
/// Syncs every visible, non-internal communication object of the element to ETS and then recurses
/// into the children, so one call on the root covers the whole tree.
/// </summary>
private void SaveCommunicationObjectData(BusinessLogic.Element clElement,
        SaveCommunicationObjectContext clContext)
{
    Trace.WriteLine(String.Format("1#SaveCommunicationObjectData({0})", clElement));

    // Loop over all visible objects
    foreach (BusinessLogic.CommunicationObject clCommunicationObject
            in clElement.VisibleCommunicationObjects) {
        // Internal objects are skipped entirely. They are never marked visited, so Finish later
        // resets their control parameter to 0.
        if (!clCommunicationObject.Internal) {
            short swIndex = clCommunicationObject.ObjectIndex;
            Trace.WriteLine(String.Format("1#Object#{0} ({1})", swIndex, clCommunicationObject.Name));
            // Marking the object visited keeps Finish from zeroing this object's control parameter
            // after the walk.
            clContext.MarkObjectVisited(swIndex);

            // First: The control parameter
            IDeviceParameter clParameter = clContext.GetControlParameter(swIndex);
            if (clParameter != null) {
                int dwControlParamValue = Convert.ToInt32(clParameter.Value);
                int dwRequiredControlParamValue = 0;
                // Maps the object length to a control parameter code from 1 to 8; for example,
                // Size1Byte gives 4. Lengths not listed, such as Size3Bit, leave the required
                // value at 0.
                switch (clCommunicationObject.Length) {
                    case BusinessLogic.CommunicationObjectLength.Size1Bit:
                        dwRequiredControlParamValue = 1;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size2Bit:
                        dwRequiredControlParamValue = 2;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size4Bit:
                        dwRequiredControlParamValue = 3;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size1Byte:
                        dwRequiredControlParamValue = 4;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size2Byte:
                        dwRequiredControlParamValue = 5;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size3Byte:
                        dwRequiredControlParamValue = 6;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size4Byte:
                        dwRequiredControlParamValue = 7;
                        break;
                    case BusinessLogic.CommunicationObjectLength.Size14Byte:
                        dwRequiredControlParamValue = 8;
                        break;
                }
                // The parameter is written only when its value differs, which avoids needless ETS
                // changes.
                if (dwRequiredControlParamValue != dwControlParamValue) {
                    Trace.WriteLine(String.Format(
                            "1#Changing control parameter #{0} from {1} to {2}", 
                            swIndex, dwControlParamValue, dwRequiredControlParamValue));
                    clParameter.Value = dwRequiredControlParamValue;
                }
            }

            // Second: The communication object
            IDeviceCommunicationObject clEtsCommunicationObject
                    = clContext.GetCommunicationObject(swIndex);
            if (clEtsCommunicationObject == null)
                Trace.WriteLine(String.Format(
                        "E#No visible communication object found with index {0}", swIndex));
            else {
                // Simple data
                clEtsCommunicationObject.CommunicationEnabled = clCommunicationObject.CommunicationEnabled;
                clEtsCommunicationObject.ReadEnabled = clCommunicationObject.ReadEnabled;
                clEtsCommunicationObject.WriteEnabled = clCommunicationObject.WriteEnabled;
                clEtsCommunicationObject.TransmissionEnabled = clCommunicationObject.TransmissionEnabled;
                clEtsCommunicationObject.UpdateEnabled = clCommunicationObject.UpdateEnabled;
                clEtsCommunicationObject.TransmissionPriority = (int)clCommunicationObject.TransmissionPriority;
                string strName = GetTextForEts(clCommunicationObject.DisplayNameAndFunction, 50);
                clEtsCommunicationObject.Name = strName;

                // Lookup data types for new(ish) BCU's
                EibDataType clEibDataType = null;
                EibDataSubtype clEibDataSubtype = null;
                // Datapoint types 0 to 16 are always looked up. Higher numbers are looked up only
                // when the version is at least major 3, minor 1, packed as major shifted left by
                // 16 plus minor. A negative type, or a higher type on an older version, leaves
                // both values null and clears the ETS data type.
                if (clCommunicationObject.DatapointType >= 0
                        && (clCommunicationObject.DatapointType <= 16
                        || m_dwEtsVersion >= (3 << 16) + (1 << 0))) {
                    clEibDataType = clContext.GetEibDataType(
                            clCommunicationObject.DatapointType);
                    if (clEibDataType != null)
                        clEibDataSubtype = clContext.GetEibDataSubtype(clEibDataType,
                                clCommunicationObject.DatapointSubType);
                }

                // Set the data type
                try {
                    // When the main type changes, the subtype is cleared first so the old subtype
                    // is not left attached while the new type is set. The new subtype is then set
                    // in either case.
                    if (clEtsCommunicationObject.EibDataType != clEibDataType) {
                        clEtsCommunicationObject.EibDataSubtype = null;
                        clEtsCommunicationObject.EibDataType = clEibDataType;
                    }
                    clEtsCommunicationObject.EibDataSubtype = clEibDataSubtype;
                }
                catch (Exception e) {
                    // A data type that cannot be set is only traced, and the rest of the object is
                    // still saved.
                    Trace.WriteLine(String.Format(
                            "1#Failed to set DPT for object#{0}: {1}", swIndex, e.ToString()));
                }

                // Now handle group addresses. This is done in a special way.
                // First remove all associations that point to group address that are no
                // more mentioned in the plugin
                ArrayList clGroupAddressesToBeCreated
                        = new ArrayList(clCommunicationObject.GroupAddresses);
                IAssociations clAssociations = clEtsCommunicationObject.Associations;
                int dwAssociationIndex = 1;
                // The index advances only when an association is kept. Deleting one moves the next
                // into the same 1-based slot. For example, with wanted {A, B} and existing [A, C],
                // A is matched and kept, C is deleted, and B is added afterwards.
                while (dwAssociationIndex <= clAssociations.Count) {
                    IAssociation clAssociation = clAssociations[dwAssociationIndex];

                    bool boKeep = true;
                    // Once every wanted address has been matched, each remaining association is
                    // deleted without looking at its group address.
                    if (clGroupAddressesToBeCreated.Count > 0) {
                        IGroupAddress clEtsGroupAddress = clAssociation.GroupAddress;
                        UInt16 wGroupAddress = Convert.ToUInt16(clEtsGroupAddress.GroupAddress);
                        foreach (BusinessLogic.GroupAddress clGroupAddress in clGroupAddressesToBeCreated) {
                            if (clGroupAddress.CompleteAddress == wGroupAddress) {
                                clGroupAddressesToBeCreated.Remove(clGroupAddress);
                                boKeep = false;
                                break;
                            }
                        }
                    }

                    // When boKeep stays true, the association points to an address the model no
                    // longer lists, so it is deleted.
                    if (boKeep) {
                        Trace.WriteLine(String.Format("1#Deleting association {0}", clAssociation.StdText));
                        clAssociation.Delete();
                    }
                    else
                        dwAssociationIndex++;
                }

                // Add remaining group addresses
                foreach (BusinessLogic.GroupAddress clGroupAddress
                        in clGroupAddressesToBeCreated) {
                    UInt16 wGroupAddress = clGroupAddress.CompleteAddress;
                    IGroupAddress clEtsGroupAddress
                            = clContext.GetGroupAddress(wGroupAddress);
                    try {
                        IAssociation clAssociation = clAssociations.Add(clEtsGroupAddress);
                        Trace.WriteLine(String.Format("1#Added association {0}", clAssociation.StdText));
                    }
                    catch (Exception e) {
                        Trace.WriteLine(String.Format(
                                "E#Error adding association: {0}", e.Message));
                        // Only the first exception is kept for SaveDeviceData to throw, while
                        // later ones are only traced.
                        if (m_clAddAssocError == null)
                            m_clAddAssocError = e;
                    }
                }

                // Ensure that the primary address has send = true
                if (clCommunicationObject.GroupAddresses.Length > 0) {
                    BusinessLogic.GroupAddress clGroupAddress
                            = clCommunicationObject.GroupAddresses[0];
                    for (int dwAssocIndex = 1;
                            dwAssocIndex <= clAssociations.Count;
                            ++dwAssocIndex) {
                        IAssociation clAssociation = clAssociations[dwAssocIndex];
                        IGroupAddress clEtsGroupAddress
                                = clAssociation.GroupAddress;
                        UInt16 wGroupAddress
                                = (UInt16)Convert.ToUInt16(clEtsGroupAddress.GroupAddress);
                        if (wGroupAddress == clGroupAddress.CompleteAddress) {
                            if (!clAssociation.Send) {
                                Trace.WriteLine(String.Format(
                                        "1#Association {0}: Send = true", clAssociation.StdText));
                                clAssociation.Send = true;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    // Recursively process child elements
    foreach (BusinessLogic.Element clChild in clElement.Children)
        SaveCommunicationObjectData(clChild, clContext);
}

/// <summary>
/// Holds the ETS collections and lookup tables shared by one tree walk of
/// SaveCommunicationObjectData. It must be finished with Finish and then disposed, which releases
/// the cached COM objects.
/// </summary>
private class SaveCommunicationObjectContext: IDisposable {
    public SaveCommunicationObjectContext(IDevice clEtsDevice) {
        m_clEtsDevice = clEtsDevice;
        m_clEtsDeviceCommunicationObjects = clEtsDevice.DeviceCommunicationObjects;
        m_clEtsDeviceParameters = clEtsDevice.DeviceParameters;
        m_clEibDataTypes = ((IDomRoot)clEtsDevice.DomRoot).Eiba.EibDataTypes;
        m_clMainGroups = clEtsDevice.Project.MainGroups;
        // Indexed by object number, so only objects 0 to 255 can have a control parameter.
        m_aclControlParameter = new IDeviceParameter[256];
        foreach(IDeviceParameter clDeviceParameter in m_clEtsDeviceParameters) {
            string strNameOrig = clDeviceParameter.Name;
            // A parameter named "ControlParameter Obj#12" is stored at index 12, because the
            // prefix is 21 characters long. Parameters without this prefix are released at once.
            if (strNameOrig.StartsWith("ControlParameter Obj#")) {
                Int16 swObjectIndex = Convert.ToInt16(strNameOrig.Substring(21));
                m_aclControlParameter[swObjectIndex] = clDeviceParameter;
            }
            else if (Marshal.IsComObject(clDeviceParameter))
                Marshal.ReleaseComObject(clDeviceParameter);
        }

        m_aboObjectVisited = new bool[256];
    }

    /// <summary>
    /// The finalizer only releases COM objects when the using block in SaveDeviceData did not
    /// already call Dispose.
    /// </summary>
    ~SaveCommunicationObjectContext() {
        Dispose();
    }

    /// <summary>
    /// Releases the cached collections and every data type and subtype kept in the lookup tables,
    /// and sets the tables to null. It then suppresses finalization so the release runs only once.
    /// </summary>
    public void Dispose() {
        if (m_clEtsDeviceCommunicationObjects != null
                && Marshal.IsComObject(m_clEtsDeviceCommunicationObjects))
            Marshal.ReleaseComObject(m_clEtsDeviceCommunicationObjects);
        if (m_clEtsDeviceParameters != null
                && Marshal.IsComObject(m_clEtsDeviceParameters))
            Marshal.ReleaseComObject(m_clEtsDeviceParameters);
        if (m_clEibDataTypes != null
                && Marshal.IsComObject(m_clEibDataTypes))
            Marshal.ReleaseComObject(m_clEibDataTypes);

        if (m_clMapIdToEibDataType != null) {
            foreach (EibDataType clEibDataType in m_clMapIdToEibDataType.Values) {
                if (Marshal.IsComObject(clEibDataType))
                    Marshal.ReleaseComObject(clEibDataType);
            }
            m_clMapIdToEibDataType = null;
        }

        if (m_clMapIdToEibDataSubtype != null) {
            foreach (Hashtable clSubTypeTable in m_clMapIdToEibDataSubtype.Values) {
                foreach (EibDataSubtype clEibDataSubtype in clSubTypeTable.Values) {
                    if (Marshal.IsComObject(clEibDataSubtype))
                        Marshal.ReleaseComObject(clEibDataSubtype);
                }
            }
            m_clMapIdToEibDataSubtype = null;
        }
        if (m_clMainGroups != null && Marshal.IsComObject(m_clMainGroups))
            Marshal.ReleaseComObject(m_clMainGroups);

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns null for objects that have no control parameter.
    /// </summary>
    public IDeviceParameter GetControlParameter(short swObjectIndex) {
        return (IDeviceParameter)m_aclControlParameter[swObjectIndex];
    }

    /// <summary>
    /// Enumerates the visible objects again on every call and returns the first one whose number
    /// matches, or null. The collection is released in the finally block, but the object returned
    /// is not.
    /// </summary>
    public IDeviceCommunicationObject GetCommunicationObject(short swObjectIndex) {
        IDeviceCommunicationObjects clDevCommObjs
                = m_clEtsDevice.VisibleDeviceCommunicationObjects;
        try {
            // The order of device communication object is not deterministic
            // even between ETS2 and ETS3!
            foreach (IDeviceCommunicationObject clDevCommObj in clDevCommObjs) {
                if (clDevCommObj.CommunicationObjectNumber == swObjectIndex)
                    return clDevCommObj;
            }
        }
        finally {
            if (Marshal.IsComObject(clDevCommObjs))
                Marshal.ReleaseComObject(clDevCommObjs);
        }

        return null;
    }

    /// <summary>
    /// Builds the ID-to-type table on the first call from the 1-based ETS collection, so later
    /// calls use the table. An unknown ID returns null.
    /// </summary>
    public EibDataType GetEibDataType(short swDataType) {
        if (m_clMapIdToEibDataType == null) {
            m_clMapIdToEibDataType = new Hashtable();
            for (int dwIndex = 1; dwIndex <= m_clEibDataTypes.Count; ++dwIndex) {
                EibDataType clEibDataType = m_clEibDataTypes[dwIndex];
                m_clMapIdToEibDataType[clEibDataType.ID] = clEibDataType;
            }
        }

        return (EibDataType)m_clMapIdToEibDataType[swDataType];
    }

    /// <summary>
    /// Keeps one subtype table per data type ID, each built on the first request for that type. An
    /// unknown subtype ID returns null.
    /// </summary>
    public EibDataSubtype GetEibDataSubtype(EibDataType clEibDataType, short swDataSubtype) {
        if (m_clMapIdToEibDataSubtype == null) {
            m_clMapIdToEibDataSubtype = new Hashtable();
        }

        Hashtable clSubtypeTable
                = (Hashtable)m_clMapIdToEibDataSubtype[clEibDataType.ID];
        if (clSubtypeTable == null) {
            // Insert new sub data type table
            clSubtypeTable = new Hashtable();
            EibDataSubtypes clEibDataSubtypes = clEibDataType.EibDataSubtypes;
            for (int dwIndex = 1; dwIndex <= clEibDataSubtypes.Count; ++dwIndex) {
                EibDataSubtype clEibDataSubtype = clEibDataSubtypes[dwIndex];
                clSubtypeTable[clEibDataSubtype.ID] = clEibDataSubtype;
            }
            m_clMapIdToEibDataSubtype[clEibDataType.ID] = clSubtypeTable;
        }

        return (EibDataSubtype)clSubtypeTable[swDataSubtype];
    }

    /// <summary>
    /// Splits the address into 5, 3 and 8 bits and selects each level with an "$(Address)=n" key.
    /// For example, 2565 selects main 1, middle 2, address 5. It returns null as soon as a main or
    /// middle group is missing.
    /// </summary>
    public IGroupAddress GetGroupAddress(UInt16 wGroupAddress) {
        UInt16 wTopLevel = (UInt16)((wGroupAddress >> 11) & 0x1F);
        UInt16 wMidLevel = (UInt16)((wGroupAddress >> 8 ) & 7);
        UInt16 wLowLevel = (UInt16)( wGroupAddress        & 0xFF);

        IMainGroup clEtsMainGroup = m_clMainGroups[string.Format("$(Address)={0}", wTopLevel)];
        if (clEtsMainGroup == null)
            return null;

        IMiddleGroup clEtsMiddleGroup = clEtsMainGroup.MiddleGroups[string.Format("$(Address)={0}", wMidLevel)];
        if (clEtsMiddleGroup == null)
            return null;

        IGroupAddress clEtsGroupAddress = clEtsMiddleGroup.GroupAddresses[string.Format("$(Address)={0}", wLowLevel)];
        return clEtsGroupAddress;
    }

    public void MarkObjectVisited(short swObjectIndex) {
        m_aboObjectVisited[swObjectIndex] = true;
    }

    public bool IsObjectVisited(short swObjectIndex) {
        return m_aboObjectVisited[swObjectIndex];
    }

    /// <summary>
    /// Runs after the tree walk. Every control parameter whose object was not visited and whose
    /// value is non-zero is set to 0.
    /// </summary>
    public void Finish() {
        // Set all not visited control parameters to default
        for (short swObjectIndex = 0; swObjectIndex < 256; ++swObjectIndex) {
            if (m_aclControlParameter[swObjectIndex] != null
                    && !m_aboObjectVisited[swObjectIndex]) {
                int dwControlParamValue = Convert.ToInt32(
                        m_aclControlParameter[swObjectIndex].Value);
                if (dwControlParamValue != 0) {
                    Trace.WriteLine(String.Format(
                            "1#Changing control parameter #{0} from {1} to {2}", 
                            swObjectIndex, dwControlParamValue, 0));
                    m_aclControlParameter[swObjectIndex].Value = 0;
                }
            }
        }
    }

    private IDevice m_clEtsDevice;

    private IDeviceCommunicationObjects m_clEtsDeviceCommunicationObjects;

    private IDeviceParameters m_clEtsDeviceParameters;

    private IDeviceParameter[] m_aclControlParameter;

    private bool[] m_aboObjectVisited;

    private EibDataTypes m_clEibDataTypes;

    private Hashtable m_clMapIdToEibDataType;

    private Hashtable m_clMapIdToEibDataSubtype;

    private MainGroups m_clMainGroups;
}

/***********************************************************************
 * Constants and attributes
 **********************************************************************/

internal const string m_cstrDeviceExtDataCreator = "IxlavikTouchPanel2";
/// <summary>
/// The ETS device this instance loads from and saves to, set once by the constructor.
/// </summary>
private IDevice m_clEtsDevice;
/// <summary>
/// The EtecDOM.dll file version packed as major shifted left by 16 OR minor. It stays 0 when the
/// file cannot be found, which limits data type lookups to types 0 to 16.
/// </summary>
private UInt32 m_dwEtsVersion;
/// <summary>
/// The build part of the same file version, or 0 when it cannot be read.
/// </summary>
private UInt32 m_dwEtsBuild;
/// <summary>
/// The first exception from adding an association during the current SaveDeviceData, or null.
/// </summary>
private Exception m_clAddAssocError;
/// <summary>
/// The encoding GetTextForEts uses to check and limit texts, chosen in the constructor from the ETS
/// and system code pages.
/// </summary>
private Encoding m_clEtsTextEncoding;
private UInt32 m_dwTextConversionLosses;
private UInt32 m_dwTextTruncations;

/***********************************************************************
 * Constructors
 **********************************************************************/

public EtsPersistence(IDevice clEtsDevice) {
    // The version is read from the file of the EtecDOM.dll module already loaded in the process.
    // When that module is not loaded, a fixed path under Common Program Files is used instead.
    m_clEtsDevice = clEtsDevice;

    // Find out revision by query file version
    m_dwEtsVersion = 0;
    m_dwEtsBuild = 0;
    IntPtr moduleHandle = GetModuleHandle("EtecDOM.dll");
    string dllName;
    if (moduleHandle != IntPtr.Zero) {
        StringBuilder moduleName = new StringBuilder(256);
        // The 256-character buffer holds the module path. The return value is not checked, so an
        // empty buffer leads to an empty file name.
        GetModuleFileName(moduleHandle, moduleName, moduleName.Capacity);
        dllName = moduleName.ToString();
    }
    else {
        dllName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                @"EIBA sc\eteC\EtecDOM.dll");
    }
    try {
        FileVersionInfo verInfo = FileVersionInfo.GetVersionInfo(dllName);
        if (verInfo != null) {
            m_dwEtsVersion = ((UInt32)verInfo.FileMajorPart << 16) | (UInt32)verInfo.FileMinorPart;
            // Only FileNotFoundException is caught. In that case both the version and the build
            // stay at 0.
            m_dwEtsBuild = (UInt32)verInfo.FileBuildPart;
        }
    }
    catch (FileNotFoundException) {
    }

    {
        // Query code page
        UInt32 dwCodePage = Util.GetEtsLanguage();
        // The ANSI code page of the ETS language is read as text and then parsed as a number.
        const int cchCpBuffer = 256;
        StringBuilder strCodePageBuffer = new StringBuilder(cchCpBuffer, cchCpBuffer);
        GetLocaleInfo(dwCodePage,
                LCTYPE.LOCALE_IDEFAULTANSICODEPAGE,
                strCodePageBuffer,
                cchCpBuffer);
        int iEtsCodePage = Convert.ToInt32(strCodePageBuffer.ToString());
        Trace.WriteLine(String.Format(
                "ETS ANSI code page: {0}", iEtsCodePage));

        // Query system code page
        const uint LOCALE_SYSTEM_DEFAULT = 0x800;
        // LOCALE_SYSTEM_DEFAULT asks for the system's default ANSI code page so it can be compared
        // with the ETS one.
        dwCodePage = LOCALE_SYSTEM_DEFAULT;
        GetLocaleInfo(dwCodePage,
                LCTYPE.LOCALE_IDEFAULTANSICODEPAGE,
                strCodePageBuffer,
                cchCpBuffer);
        int iSysCodePage = Convert.ToInt32(strCodePageBuffer.ToString());
        Trace.WriteLine(String.Format(
                "System ANSI code page: {0}", iSysCodePage));

        // Only use encoding when CP is the same
        if (iEtsCodePage == iSysCodePage) {
            // When the two code pages match, texts are checked against that code page.
            m_clEtsTextEncoding = Encoding.GetEncoding(iEtsCodePage);
        }
        else {
            // When the code pages differ, texts are limited to ASCII, so any non-ASCII character
            // counts as a conversion loss in GetTextForEts.
            m_clEtsTextEncoding = Encoding.ASCII;
        }
    }
}

/// <summary>
/// Fills strFileName with the full path of the given module, up to nSize characters.
/// </summary>
[DllImport("kernel32.dll", SetLastError=true)]
static extern int GetModuleFileName(
        [In]IntPtr hModule, 
        [Out]StringBuilder strFileName, 
        [In]int nSize);

/// <summary>
/// Returns the handle of a module already loaded in this process, or IntPtr.Zero when it is not
/// loaded.
/// </summary>
[DllImport("kernel32.dll", SetLastError=true)] 
static extern IntPtr GetModuleHandle(
        string strModuleName);

/// <summary>
/// Writes the requested locale value as text into lcdata, up to cchData characters.
/// </summary>
[DllImport("kernel32.dll", SetLastError=true)]
static extern IntPtr GetLocaleInfo(
        UInt32 lcid, 
        LCTYPE lctype, 
        [Out]StringBuilder lcdata,
        int cchData);

/// <summary>
/// Holds only the locale query this class uses, the default ANSI code page.
/// </summary>
enum LCTYPE: uint {
    LOCALE_IDEFAULTANSICODEPAGE = 0x00001004
};

} // End class EtsPersistence
} // End namespace Ixlavik.TouchPanel2V20.EtsPlugin
