/*
 * Holds one presence simulation channel, whose DataType chooses which of seven fixed-size
 * communication objects is in use. Changing DataType first checks whether any object that would
 * become hidden still has group addresses. If so, it asks the user and throws
 * OperationAbortedException when the user declines, leaving the old value. CreateImage and
 * LoadFromImage write and read the caption, the data type byte, and the visible objects' index and
 * count in the same order. The data type must be known before the objects are read.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.Serialization;
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;
using ICSharpCode.SharpZipLib.Zip;
using CabLib;


using Ixlavik.TouchPanel2V20.BusinessLogic.Interfaces;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// One recorded channel. Only the communication object that matches the selected data size is
    /// visible.
    /// </summary>
    [Serializable]
    [UIImage(UIElementImageIndex.PresenceSimulationChannel)]
    [LocalizedText("ElementClass_PresenceSimulationChannel")]
    public class PresenceSimulationChannel : FunctionElement
    {
        #region Constructor
        /// <summary>
        /// Starts at the same value as the DefaultValue attribute, so a new element shows the data
        /// type as unchanged in the property grid.
        /// </summary>
        public PresenceSimulationChannel() 
        {
            m_enDataType = DataTypePresSimu.Size1Bit;
        }
        #endregion

        #region Properties
        [LocalizedText("ElementPresenceSimulationChannel_DataType", "2|PropCategory_Function")]
        [DefaultValue(DataTypePresSimu.Size1Bit)]
        [AffectsCommunicationObjectVisibility]
        [DisplayOrder(200)]
        public DataTypePresSimu DataType
        {
            get { return m_enDataType; }
            set
            {
                // Object.Equals compares the boxed enum values. Assigning the current value
                // therefore skips the prompt, the change notification and the visibility refresh.
                if (!Object.Equals(value, m_enDataType))
                {
                    // Must run before the field changes. If the user refuses to lose group
                    // addresses, the exception leaves the value unchanged.
                    CheckOkToDeleteAssociations("DataType", value);    // throws OperationAbortedException
                    // The previous value is kept only to hand both old and new values to
                    // PropertyChanged.
                    DataTypePresSimu enOldValue = m_enDataType;
                    m_enDataType = value;
                    PropertyChanged("DataType", enOldValue, m_enDataType);
                    // Raised after the new value is stored, so visibility is evaluated against the
                    // new data type.
                    CommunicationObjectVisibilityChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns without setting a caption when the element has no root, the root has no device,
        /// or the device has no text table.
        /// </summary>
        public override void InitializeCaption()
        {
            Root clRoot = this.Root;
            if (clRoot == null) { return; }
            if (clRoot.Device == null) { return; }
            TextResourceManager clTextResourceManager = clRoot.Device.TextResourceManager;
            if (clTextResourceManager == null) { return; }
            // FindOrAddTextResource reuses any text whose language 0 text equals the standard
            // caption, system texts included. It adds a new user text only when none exists, so
            // equal captions share one TextRef.
            string strCaption = GetStdCaption(clTextResourceManager, Element.UniquenessRule.Global);
            this.Caption = clTextResourceManager.FindOrAddTextResource(strCaption);
        }


        #region IFunctionalElement Implementation
        protected override void CreateExternalCommunicationObjects()
        {
            // Seven objects, one per DataTypePresSimu size. Their names are the keys that
            // IsCommunicationObjectVisible and CheckOkToDeleteAssociations compare against, so a
            // renamed object must be renamed in all three places.
            m_aclExternalCommunicationObjects = new CommunicationObject[]
            {
                new CommunicationObject(this, "Data1Bit",  false, CommunicationObjectLength.Size1Bit, "WTU"), 
                new CommunicationObject(this, "Data2Bit",  false, CommunicationObjectLength.Size2Bit, "WTU"), 
                new CommunicationObject(this, "Data4Bit",  false, CommunicationObjectLength.Size4Bit, "WTU"), 
                new CommunicationObject(this, "Data1Byte", false, CommunicationObjectLength.Size1Byte, "WTU"), 
                new CommunicationObject(this, "Data2Byte", false, CommunicationObjectLength.Size2Byte, "WTU"), 
                new CommunicationObject(this, "Data4Byte", false, CommunicationObjectLength.Size4Byte, "WTU"), 
                new CommunicationObject(this, "Data14Byte", false, CommunicationObjectLength.Size14Byte, "WTU")
            };
        }

        /// <summary>
        /// Each of the seven objects is visible only when its size matches DataType. For example,
        /// with Size2Byte only Data2Byte is visible among them. An object with any other name falls
        /// through to the final branch and is always visible.
        /// </summary>
        protected override bool IsCommunicationObjectVisible(CommunicationObject co)
        {
            if (co.Name == "Data1Bit")
            {
                return this.DataType == DataTypePresSimu.Size1Bit;
            }
            else if (co.Name == "Data2Bit")
            {
                return this.DataType == DataTypePresSimu.Size2Bit;
            }
            else if (co.Name == "Data4Bit")
            {
                return this.DataType == DataTypePresSimu.Size4Bit;
            }
            else if (co.Name == "Data1Byte")
            {
                return this.DataType == DataTypePresSimu.Size1Byte;
            }
            else if (co.Name == "Data2Byte")
            {
                return this.DataType == DataTypePresSimu.Size2Byte;
            }
            else if (co.Name == "Data4Byte")
            {
                return this.DataType == DataTypePresSimu.Size4Byte;
            }
            else if (co.Name == "Data14Byte")
            {
                return this.DataType == DataTypePresSimu.Size14Byte;
            }
            else
            { return true; }
        }
        #endregion

        #region Implementation of delete association support
        /// <summary>
        /// Collects objects that have group addresses and would become hidden under the new data
        /// type, then asks the user to confirm before their associations are dropped.
        /// </summary>
        private void CheckOkToDeleteAssociations(string strProperty,
                                                 object value)
        {
            // Holds the objects whose group addresses would be lost. An object without group
            // addresses is never listed, so it can be hidden without asking.
            ArrayList deletedComObjects = new ArrayList();

            foreach (CommunicationObject co in this.CommunicationObjects)
            {
                if (co.GroupAddresses.Length > 0)
                {
                    // Only the "DataType" property is examined. Any other property name leaves the
                    // list empty and returns without a prompt.
                    if (strProperty == "DataType")
                    {
                        // Example: a Data1Bit object with a group address and a new value of
                        // Size4Byte is listed. If the new value is Size1Bit, it is not listed.
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size1Bit && co.Name == "Data1Bit")
                        {
                            deletedComObjects.Add(co);
                        }
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size2Bit && co.Name == "Data2Bit")
                        {
                            deletedComObjects.Add(co);
                        }
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size4Bit && co.Name == "Data4Bit")
                        {
                            deletedComObjects.Add(co);
                        }

                        if ((DataTypePresSimu)value != DataTypePresSimu.Size1Byte && co.Name == "Data1Byte")
                        {
                            deletedComObjects.Add(co);
                        }
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size2Byte && co.Name == "Data2Byte")
                        {
                            deletedComObjects.Add(co);
                        }
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size4Byte && co.Name == "Data4Byte")
                        {
                            deletedComObjects.Add(co);
                        }
                        if ((DataTypePresSimu)value != DataTypePresSimu.Size14Byte && co.Name == "Data14Byte")
                        {
                            deletedComObjects.Add(co);
                        }
                    }
                }
            }

            // With an empty list the user is not asked and the change proceeds.
            if (deletedComObjects.Count > 0)
            {  
                // there are disappearing group adrs => request ok from user
                if (!OkToDeleteAssociations(this, strProperty, (CommunicationObject[])deletedComObjects.ToArray(typeof(CommunicationObject))))
                {
                    // nok => make no change and abort
                    throw new OperationAbortedException();
                }
            }
        }

        #endregion

        public override void CreateImage(CreateImageContext ctxt)
        {
            InvalidateCommunicationObjectIndexes();

            // The header is written with a size of 0. The returned value is passed to
            // PatchElementSize after all data is written, so the real element size can be filled
            // in once it is known.
            ushort nBytesWritten = ctxt.WriteElementHeader(0, ParamDesc.PresenceSimulationChannel);

            ctxt.WriteElementData(this.Caption);
            
            // The data type is stored as its underlying byte. LoadFromImage reads it back at the
            // same position, right after the caption.
            ctxt.WriteElementData((byte)this.DataType);

            UInt16 nCommObjIndex;
            UInt16 nCommObjCount;
            // Only the visible objects are written, which normally means the one matching
            // DataType. Their starting index and count follow the data type in the element.
            ctxt.CreateCommunicationObjects(this.VisibleCommunicationObjects, out nCommObjIndex, out nCommObjCount);
            ctxt.WriteElementData(nCommObjIndex);
            ctxt.WriteElementData(nCommObjCount);
                        
            ctxt.PatchElementSize(nBytesWritten);
        }

        public override void LoadFromImage(LoadImageContext ctxt)
        {
            // Fields are read in exactly the order CreateImage wrote them: caption, data type
            // byte, object index, object count.
            this.Caption = ctxt.ReadElementDataTextRef();

            // Goes through the setter. This can prompt the user about deleting associations if
            // objects already have group addresses.
            this.DataType = (DataTypePresSimu)ctxt.ReadElementDataByte();

            // Both words must be read before ReadCommunicationObjects, which maps that stretch of
            // objects onto the currently visible objects.
            ushort nCommObjIndex = ctxt.ReadElementDataWord();
            ushort nCommObjCount = ctxt.ReadElementDataWord();
            // Objects are read for the visibility set by the data type just loaded, so the data
            // type must be read first.
            ctxt.ReadCommunicationObjects(this.VisibleCommunicationObjects, nCommObjIndex, nCommObjCount);
        }

        #region Member variables
        /// <summary>
        /// Backing field for DataType. The public constructor sets it to Size1Bit, and it changes
        /// only through the DataType setter.
        /// </summary>
        private DataTypePresSimu m_enDataType;
        #endregion

        #region Serialization
        protected PresenceSimulationChannel(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
            // nothing to do
        }
        #endregion
    }
}
