using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Text;

using EIBA.Interop.EtecDOM;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Abstract base class for all Elements of a touch panel 2 device.
    /// </summary>
    [Serializable]
    public abstract class Element : ICustomTypeDescriptor, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Clipboard format that is used to store copy/paste data.
        /// </summary>
        public const string ClipboardFormat = "TouchPanel2.Element";

        #region Construction & Initialization

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Element()
        {
            m_aclChildren = null;
            m_clParent = null;
            m_clCaption = new TextRef();
            m_boCaptionInitialized = false;
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Returns the element type and caption (as display name)
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            string strCaption;
            // An element without its own caption whose parent is a Container with a caption shows
            // the parent's text. The container's caption stands for it.
            if ((m_clCaption == null) || (m_clCaption.IsEmpty))
            {
                if ((Parent is Container) && (Parent.Caption != null) && (!Parent.Caption.IsEmpty))
                {
                    return Parent.ToString();
                }
                strCaption = "";
            }
            else
            {
                Root clRoot = Root;
                if ((clRoot != null) && (clRoot.Device != null))
                {
                    strCaption = clRoot.Device.TextResourceManager.GetText(m_clCaption, 0/*Use default language*/);
                }
                else
                {
                    // Without a device to resolve the text, the raw text index is shown, for
                    // example "#5".
                    strCaption = String.Format("#{0}", m_clCaption.ToUInt16());
                }
            }
            return String.Format("{0}({1})", this.GetType().Name, strCaption);
        }

        #endregion
        #region Attributes

        public static string GetLocalizedElementTypeName(Type clType)
        {
            LocalizedTextAttribute[] stLocalizedTextAttributes = (LocalizedTextAttribute[])(clType.GetCustomAttributes(typeof(LocalizedTextAttribute), false));
            if ((stLocalizedTextAttributes.Length > 0) && (stLocalizedTextAttributes[0].NameKey != null))
            {
                try
                {
                    string result = ResFactory.ResourceManager.GetString(stLocalizedTextAttributes[0].NameKey);
                    if (result != null)
                    {
                        // In the localized type name, the product name "Touch Panel 2" is
                        // rebranded to "Touch Panel 7" for the listed companies. If the resource
                        // is missing or the type has no attribute, the plain type name is used.
                        if (result.IndexOf("Touch Panel 2") >= 0)
                        {
                            //replace brand specific strings
                            object[] clAttr = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                            if ((clAttr != null) && (clAttr.Length > 0))
                            {
                                string strCompany = ((System.Reflection.AssemblyCompanyAttribute)clAttr[0]).Company;

                                if ((strCompany.IndexOf("Briritor") >= 0) || (strCompany.IndexOf("Zallanex") >= 0))
                                {
                                    result = result.Replace("Touch Panel 2", "Touch Panel 7");
                                }
                            }
                        }
                        return result;
                    }
                }
                catch (MissingManifestResourceException) {}
            }

            return clType.Name;
        }

        /// <summary>
        /// Gets the user interface image index of this Element. Can be -1 for no image.
        /// </summary>
        [Browsable(false)]
        public virtual int ImageIndex
        {
            get
            {
                UIImageAttribute[] stAttribs = (UIImageAttribute[])(GetType().GetCustomAttributes(typeof(UIImageAttribute), false));
                if (stAttribs.Length > 0)
                {
                    return (int)(stAttribs[0].UIElementImageIndex);
                }
                return -1;
            }
        }

        #endregion
        #region Children & Parent

        /// <summary>
        /// Gets the children of this Element as a Children collection.
        /// </summary>
        [Browsable(false)]
        public Children Children
        {
            get
            {
                if (m_aclChildren == null)
                {
                    m_aclChildren = new Children();
                }
                return m_aclChildren;
            }
        }
        private Children m_aclChildren;

        /// <summary>
        /// Gets the parent Element that owns this Element or <c>null</c> if this Element is not
        /// owned by anyone.
        /// </summary>
        [Browsable(false)]
        public Element Parent
        {
            get { return m_clParent; }
        }
        [NonSerialized]
        private Element m_clParent;


        /// <summary>
        /// Returns the root of the tree to which this Element belongs, or <c>null</c> if it has
        /// no root.
        /// </summary>
        [Browsable(false)]
        public Root Root
        {
            get
            {
                Element clElement = this;
                while ((clElement != null) && (!(clElement is Root)))
                {
                    clElement = clElement.Parent;
                }
                return (Root)clElement;
            }
        }
        #endregion
        #region Undo

        /// <summary>
        /// Returns the UndoManager of the Device or <c>null</c> if it has
        /// no root or device.
        /// </summary>
        [Browsable(false)]
        public UndoManager UndoManager
        {
            get
            {
                Root clRoot = Root;
                if (clRoot == null)
                {
                    return null;
                }
                Device clDevice = clRoot.Device;
                if (clDevice == null)
                {
                    return null;
                }
                return clDevice.UndoManager;
            }
        }

        /// <summary>
        /// Opens an undo transaction if an enabled UndoManager is available.
        /// </summary>
        /// <param name="boUndoInReverseOrder">Undo the contained units in reverse order.</param>
        /// <param name="strDescription">Description of the transaction.</param>
        /// <returns>The opened undo unit or <c>null</c> if no transaction was opened.</returns>
        protected ParentUndoUnit StartUndoTransaction(bool boUndoInReverseOrder, string strDescription)
        {
            ParentUndoUnit clUnit = null;
            UndoManager clUndoManager = UndoManager;
            if ((clUndoManager != null) && (clUndoManager.Enabled))
            {
                clUnit = new ParentUndoUnit(boUndoInReverseOrder, strDescription);
                clUndoManager.Open(clUnit);
            }
            return clUnit;
        }

        /// <summary>
        /// Opens an undo transaction without description whose units are undone in recorded order.
        /// </summary>
        protected ParentUndoUnit StartUndoTransaction()
        {
            return StartUndoTransaction(false, null);
        }

        /// <summary>
        /// Opens an undo transaction without description.
        /// </summary>
        /// <param name="boUndoInReverseOrder">Undo the contained units in reverse order.</param>
        protected ParentUndoUnit StartUndoTransaction(bool boUndoInReverseOrder)
        {
            return StartUndoTransaction(boUndoInReverseOrder, null);
        }

        /// <summary>
        /// Closes an undo transaction that was opened with StartUndoTransaction.
        /// </summary>
        /// <param name="clUnit">Undo unit returned by StartUndoTransaction.</param>
        /// <param name="boCommit">Commit (<c>true</c>) or discard (<c>false</c>) the transaction.</param>
        protected void EndUndoTransaction(ParentUndoUnit clUnit, bool boCommit)
        {
            if (clUnit == null)
            {
                return;
            }
            UndoManager clUndoManager = UndoManager;
            if ((clUndoManager != null) && (clUndoManager.Enabled))
            {
                clUndoManager.Close(clUnit, boCommit);
            }
        }

        #endregion
        #region Communication objects

        /// <summary>
        /// Returns an array of all CommunicationObjects of this knx element.
        /// </summary>
        /// <returns>Communication objects</returns>
        [Browsable(false)]
        public CommunicationObject[] CommunicationObjects
        {
            get
            {
                // External objects come first, followed by internal ones.
                // CommunicationObjectFromObjectIndex and the report depend on this order only
                // through the Internal flag. An empty array is returned, never null.
                if ((ExternalCommunicationObjects == null) && (m_aclInternalCommunicationObjects == null))
                {
                    return new CommunicationObject[0];
                }
                else
                {
                    int nExtLength = 0;
                    int nIntLength = 0;

                    if (ExternalCommunicationObjects != null)
                        nExtLength = ExternalCommunicationObjects.Length;

                    if (m_aclInternalCommunicationObjects != null)
                        nIntLength = m_aclInternalCommunicationObjects.Length;
                        
                    CommunicationObject[] clAll = new CommunicationObject[nExtLength + nIntLength];

                    if (nExtLength != 0)
                    {
                        Array.Copy(ExternalCommunicationObjects, 0, clAll, 0, nExtLength);
                    }
                    if (nIntLength != 0)
                    {
                        Array.Copy(m_aclInternalCommunicationObjects, 0, clAll, nExtLength, nIntLength);
                    }

                    return clAll;
                }
            }
        }


        /// <summary>
        /// Returns an array of all visible CommunicationObjects of this element.
        /// </summary>
        [Browsable(false)]
        public CommunicationObject[] VisibleCommunicationObjects
        {
            get { return GetVisibleCommunicationObjects(CommunicationObjects); }
        }

        /// <summary>
        /// Determines all visible CommunicationObjects of this element from an array of
        /// all communication objects.
        /// </summary>
        /// <param name="aclCommObjs">array of all CommunicationObjects</param>
        /// <returns>array of all visible CommunicationObjects or aclCommObjs if all objects
        /// are visible</returns>
        private CommunicationObject[] GetVisibleCommunicationObjects(CommunicationObject[] aclCommObjs)
        {
            if (aclCommObjs == null)
            {
                return aclCommObjs;
            }
            int nObjs = 0;
            for (int i = 0; i < aclCommObjs.Length; ++i)
            {
                CommunicationObject clCommunicationObject = aclCommObjs[i];
                if (IsCommunicationObjectVisible(clCommunicationObject))
                {
                    ++nObjs;
                }
            }
            // When every object is visible, the input array itself is returned and no copy is
            // made.
            if (nObjs == aclCommObjs.Length)
            {
                return aclCommObjs;
            }

            CommunicationObject[] clAll = new CommunicationObject[nObjs];
            int idx = 0;
            for (int i = 0; i < aclCommObjs.Length; ++i)
            {
                CommunicationObject clCommunicationObject = aclCommObjs[i];
                if (IsCommunicationObjectVisible(clCommunicationObject))
                {
                    clAll[idx++] = aclCommObjs[i];
                }
            }

            return clAll;
        }


        /// <summary>
        /// Searches this Element's CommunicationObjects for the CommunicationObject with the specified name and returns its reference.
        /// </summary>
        /// <param name="strName">Name of the CommunicationObject. The comparison is case sensitive.</param>
        /// <returns>CommunicationObject or <c>null</c> if no CommunicationObject was found with the specified name.</returns>
        public CommunicationObject CommunicationObjectFromName(string strName)
        {
            if (CommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObject in CommunicationObjects)
                {
                    if (clCommObject.Name == strName)
                    {
                        return clCommObject;
                    }
                }
            }
            return null;
        }

        #endregion
        #region Caption
        /// <summary>
        /// Gets or sets the caption of this Element.
        /// </summary>
        [DisplayOrder(100)]
        [LocalizedText("Element_Caption", "1|PropCategory_Appearance")]
        public TextRef Caption
        {
            get
            {
                //Implement here instead of PostElementAdded() due to undo problems.
                if (((Parent is Container)) && (m_clCaption != null) && (!m_clCaption.IsEmpty))
                {
                    //hide the captions of the subelements in non-advanced slides (the caption
                    //of the whole slide is the visible one)
                    m_clCaption = new TextRef();
                    m_boCaptionInitialized = true;
                }
                return m_clCaption;
            }
            set
            {
                // PropertyChanged, and with it undo recording, fires only when the value actually
                // differs. The caption counts as initialized even if the same value is set again.
                if (!Equals(value, m_clCaption))
                {
                    TextRef clOldValue = m_clCaption;
                    m_clCaption = value;
                    PropertyChanged("Caption", clOldValue, m_clCaption);
                }
                m_boCaptionInitialized = true;
            }
        }
        private TextRef m_clCaption;
        private bool m_boCaptionInitialized;

        #endregion
        #region Allowed Children Types

        /// <summary>
        /// Returns <c>true</c>, if the given Element is one of the Element's children.
        /// </summary>
        /// <param name="clChild">Element to check</param>
        /// <returns><c>true</c> or <c>false</c></returns>
        [Browsable(false)]
        public bool IsAncestorOf(Element clChild)
        {
            for (Element clElement = clChild.Parent; clElement != null; clElement = clElement.Parent)
            {
                if (clElement == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the type of Elements that may be added as child of this element.
        /// </summary>
        [Browsable(false)]
        public virtual Type[] PossibleChildTypes
        {
            get { return System.Type.EmptyTypes; }
        }

        /// <summary>
        /// Returns <c>true</c>, if this element may be exported, otherwise <c>false</c>.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanExport
        {
            get { return true; }
        }

        /// <summary>
        /// Returns <c>true</c>, if a Element can be imported into this Element. Override this, if you want children that
        /// cannot be imported even if one of these children is the export root, for example because it is constructed
        /// in such a way that the new element's data must be given in the constructor.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanImportChildren
        {
            get { return (PossibleChildTypes.Length > 0); }
        }

        #endregion
        #region Add, Delete, Copy, Move

        /// <summary>
        /// Queries whether this Element can accept children of the type specified by clType.
        /// </summary>
        /// <param name="clType">Type of the Element to query.</param>
        /// <returns>-1 (meaning true) if one child can be accepted, otherwise the number of children that can be accepted at the same time</returns>
        public virtual int CanAddChildren(Type clType)
        {
            // A null or empty type list accepts nothing. A listed type returns -1, meaning a
            // single child can be added.
            Type[] aclTypes = PossibleChildTypes;
            if (aclTypes == null)
            {
                return 0;
            }
            if (Array.IndexOf(aclTypes, clType) < 0)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Queries whether this Element can accept the specified Element as child.
        /// </summary>
        /// <param name="clChild">Element to query their existence inside this Element.</param>
        /// <returns>Returns "true" if the specified Element can be added to this Element.</returns>
        public virtual bool CanAddChild(Element clChild)
        {
            if (clChild == null)
            {
                return false;
            }
            if (CanAddChildren(clChild.GetType()) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Queries this Element's instance to determine whether a child object referenced
        /// by clChild can be removed from this Element's instance.
        /// </summary>
        /// <param name="clChild">Reference to the child object to be removed.</param>
        /// <returns>True if clChild references a child element that can be removed. False
        /// otherwise.</returns>
        public virtual bool CanDeleteChild(Element clChild)
        {
            if (clChild == null)
            {
                return false;
            }
            if (clChild.Parent != this)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a child Element to this Element. This child is appended as last child.
        /// </summary>
        /// <param name="clChild">Element to be added.</param>
        /// <exception cref="ArgumentException">Cannot add child Element</exception>
        public void AddChild(Element clChild)
        {
            AddChild(clChild, -1);
        }

        /// <summary>
        /// Adds a child Element to this Element.
        /// </summary>
        /// <param name="clChild">Element to be added.</param>
        /// <param name="sdwIndex">Index of position where to insert child element.</param>
        /// <exception cref="ArgumentException">Cannot add child Element</exception>
        public virtual void AddChild(Element clChild, int sdwIndex)
        {
            if (!CanAddChild(clChild))
            {
                throw new ArgumentException();
            }
            // A child must be detached first. Elements that already have a parent go through
            // MoveElement instead.
            if (clChild.Parent != null)
            {
                throw new ArgumentException();
            }
            // The undo transaction wraps both the structural change and its notification. On any
            // exception it is discarded, and the exception is rethrown unchanged.
            ParentUndoUnit clUndo = StartUndoTransaction(true, "");
            try
            {
                InternalAddChild(clChild, sdwIndex);
                ChildAdded(clChild);
                EndUndoTransaction(clUndo, true);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("E#Error adding {0} to {1}: {2}", clChild.GetType().Name, GetType().Name, e.Message));
                EndUndoTransaction(clUndo, false);
                throw;
            }
        }



        /// <summary>
        /// Deletes a child Element from this Element's instance.
        /// </summary>
        /// <param name="clChild">Element to be deleted. The specified child must be an element whose Parent property equals this Element's instance.</param>
        /// <exception cref="ArgumentException">Cannot delete child Element</exception>
        public virtual void DeleteChild(Element clChild)
        {
            if (!CanDeleteChild(clChild))
            {
                throw new ArgumentException();
            }
            ParentUndoUnit clUndo = StartUndoTransaction(true, "");
            try
            {
                // Group addresses are removed from the whole subtree before it is detached, so no
                // association outlives the deleted elements.
                clChild.RemoveAllGroupAddresses();
                // The index is read before removal because ChildDeleted reports the former
                // position.
                int nIdx = Children.IndexOf(clChild);
                InternalDeleteChild(clChild);
                ChildDeleted(clChild, nIdx);
                EndUndoTransaction(clUndo, true);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("E#Error deleting {0} from {1}: {2}", clChild.GetType().Name, GetType().Name, e.Message));
                EndUndoTransaction(clUndo, false);
                throw;
            }
        }

        /// <summary>
        /// Queries this Element's instance to determine whether a copy of an Element referenced by clOriginal can be added
        /// to the list of children of this Element's instance.
        /// </summary>
        /// <param name="clOriginal">Reference to the original Element.</param>
        /// <param name="sdwIndex">Index of position where to insert copy.</param>
        public virtual bool CanAddCopyOf(Element clOriginal, int sdwIndex)
        {
            // Inside one tree, an element cannot be copied into itself or into one of its own
            // descendants. Across trees there is no such restriction.
            if (clOriginal.Root == Root)
            {
                for (Element clElem = this; clElem != null; clElem = clElem.Parent)
                {
                    if (clOriginal == clElem)
                    {
                        return false;
                    }
                }
            }
            return CanAddChild(clOriginal);
        }

        /// <summary>
        /// Makes a copy of an Element referenced by clOriginal and appends this copy to this Element's list of children.
        /// </summary>
        /// <param name="clOriginal">Reference to the original Element.</param>
        /// <param name="sdwIndex">Index of position where to insert copy.</param>
        /// <returns>Reference to the new copy.</returns>
        /// <exception cref="ArgumentException">Cannot add copy</exception>
        public virtual Element AddCopyOf(Element clOriginal, int sdwIndex)
        {
            if (!CanAddCopyOf(clOriginal, sdwIndex))
            {
                throw new ArgumentException();
            }
            ParentUndoUnit clUndo = StartUndoTransaction(true, "");
            try
            {
                Element clCopy = null;
                // The copy is a deep clone made by serializing to memory with BinaryFormatter and
                // reading it back. The reading context carries this tree's Device, so references
                // resolve against the target device.
                using (MemoryStream clStream = new MemoryStream())
                {
                    // Serialize
                    BinaryFormatter clSerializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Persistence));
                    clSerializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                    clSerializer.Serialize(clStream, clOriginal);
                    // Reset position
                    clStream.Seek(0, SeekOrigin.Begin);
                    // Deserialize
                    DeserializationContext clContext = new DeserializationContext(this.Root.Device);
                    BinaryFormatter clDeserializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Persistence, clContext));
                    clDeserializer.AssemblyFormat = clSerializer.AssemblyFormat;
                    clDeserializer.TypeFormat = clSerializer.TypeFormat;
                    clDeserializer.Binder = new DeviceSerializationBinder();
                    clCopy = (Element)clDeserializer.Deserialize(clStream);
                    // A root's parent link is not serialized and is not restored by
                    // OnDeserialization, so it is cleared explicitly. AddChild rejects any element
                    // whose Parent is not null.
                    clCopy.m_clParent = null;
                }

                // PreAddAsCopy runs before AddChild, so the cleared captions are still
                // uninitialized when PostElementAdded runs, and InitializeCaption can then assign
                // fresh ones.
                clCopy.PreAddAsCopy(clCopy, clOriginal, this);
                AddChild(clCopy, sdwIndex);

                EndUndoTransaction(clUndo, true);

                return clCopy;
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("E#Error adding copy of {0} to {1}: {2}", clOriginal.GetType().Name, GetType().Name, e.Message));
                EndUndoTransaction(clUndo, false);
                throw;
            }
        }

        /// <summary>
        /// Recursively clears captions on the copy and all its descendants, so they are regenerated
        /// on add. NavigationButton keeps its caption. clBase, clOriginal and clParent are passed
        /// unchanged to every child.
        /// </summary>
        public virtual void PreAddAsCopy(Element clBase, Element clOriginal, Element clParent)
        {
            // Die Caption wird hier zunächst gelöscht, die andere Caption (bei Data-Elements) wird später wieder gelöscht
            if ((m_clCaption != null) && (!(this is NavigationButton)))
            {
                m_clCaption = null;
                m_boCaptionInitialized = false;
            }

            foreach (Element clChild in Children)
            {
                clChild.PreAddAsCopy(clBase, clOriginal, clParent);
            }
        }

        /// <summary>
        /// Merges an ImportExportData object into this element's device tree.
        /// </summary>
        /// <param name="clSrcData">Source data to be merged</param>
        /// <param name="stImportOptions">Import options to apply when merging</param>
        /// <returns>The result structure</returns>
        /// <exception cref="ArgumentException">Cannot merge</exception>
        public virtual Device.ImportResult Merge(ImportExportData clSrcData, Device.ImportOptions stImportOptions)
        {
            Device.ImportResult result = new Device.ImportResult();

            ParentUndoUnit clUndo = StartUndoTransaction(true, "");

            try
            {
                Element clElement = null;
                using (MemoryStream clStream = new MemoryStream())
                {
                    // Serialize
                    Device.ExportOptions stOpts = new Device.ExportOptions();
                    stOpts.WithExternalGroupAddresses = true;
                    stOpts.WithInternalGroupAddresses = true;
                    stOpts.WithAllSlideshowImages = false;
                    BinaryFormatter clSerializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Persistence, stOpts));
                    clSerializer.AssemblyFormat = FormatterAssemblyStyle.Simple;
                    clSerializer.Serialize(clStream, clSrcData);
                    // Reset position
                    clStream.Seek(0, SeekOrigin.Begin);
                    // Deserialize
                    DeserializationContext clContext = new DeserializationContext(this.Root.Device);
                    clContext.ImportOptions = stImportOptions;
                    // The reference maps are prepared from the source data before deserialization
                    // starts, so the elements' deserialization code can use them.
                    clContext.PrepareRefMaps(clSrcData);
                    
                    BinaryFormatter clDeserializer = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Persistence, clContext));
                    clDeserializer.AssemblyFormat = clSerializer.AssemblyFormat;
                    clDeserializer.TypeFormat = clSerializer.TypeFormat;
                    clDeserializer.Binder = new DeviceSerializationBinder();
                    ImportExportData clTempSrc =  (ImportExportData)clDeserializer.Deserialize(clStream);
                    clElement = clTempSrc.Root;
                    // The imported root is detached from the temporary ImportExportData so that
                    // AddChild will accept it.
                    clElement.m_clParent = null;
                    // Non-fatal problems from deserialization are reported in the result. They do
                    // not cause the merge to fail.
                    result.AddExceptions(clContext.NonFatalExceptions);
                }

                AddChild(clElement, -1);
                result.ImportedElement = clElement;

                EndUndoTransaction(clUndo, true);

                return result;
            }
            catch (Exception e)
            {
                // The name in the message falls back from the imported element to the source data
                // type, and finally to an empty string.
                Trace.WriteLine(String.Format("E#Error merging {0} to {1}: {2}", (result.ImportedElement != null) ? result.ImportedElement.GetType().Name : ((clSrcData != null) ? clSrcData.GetType().Name : ""), GetType().Name, e.Message));
                EndUndoTransaction(clUndo, false);
                throw;
            }
        }

        /// <summary>
        /// Queries this Element's instance to determine whether an Element's instance referenced by
        /// clElement can be moved to the list of children of this Element's instance.
        /// </summary>
        /// <param name="clElement">Reference to an instance of the Element class. This instance is a subject to query of being moved to list of children of this instance.</param>
        /// <param name="sdwIndex">Index of position where to move clElement.</param>
        public virtual bool CanMoveElement(Element clElement, int sdwIndex)
        {
            if (clElement.Root != Root)
            {
                return false;
            }
            for (Element clElem = this; clElem != null; clElem = clElem.Parent)
            {
                if (clElement == clElem)
                {
                    return false;
                }
            }

            //special case: dropped to same parent -> always return true
            if (clElement.Parent == this)
            {
                // An index that is negative or past the end means "last position". If the element
                // is already at that position, the move is refused as a no-op. Any other position
                // under the same parent is allowed without calling CanAddChild.
                if ((sdwIndex < 0) || (sdwIndex >= clElement.Parent.Children.Count))
                    sdwIndex = clElement.Parent.Children.Count - 1;

                if (clElement.Parent.Children[sdwIndex] == clElement)
                    return false;

                return true;
            }
            
            return CanAddChild(clElement);
        }

        /// <summary>
        /// Moves an Element's instance referenced by clElement to the list of children of this Element instance.
        /// If clChild is already a child of this instance, it is moved such that pclSibling either references
        /// another child of this instance or is null (in that case it is moved to the end of the list).
        /// </summary>
        /// <param name="clElement">Element's instance to move.</param>
        /// <param name="sdwIndex">Index of position where to insert Element.</param>
        /// <exception cref="InvalidOperationException">Cannot move element</exception>
        public virtual void MoveElement(Element clElement, int sdwIndex)
        {
            if (!CanMoveElement(clElement, sdwIndex))
            {
                //special case: dropped to same parent -> always allow
                if (clElement.Parent == this)
                {
                    // A refused move within the same parent that targets the element's current
                    // position returns silently. Every other refused move throws
                    // ArgumentException.
                    if ((sdwIndex < 0) || (sdwIndex >= clElement.Parent.Children.Count))
                        sdwIndex = clElement.Parent.Children.Count - 1;

                    if (clElement.Parent.Children[sdwIndex] == clElement)
                        return;
                }
                throw new ArgumentException();
            }
            
            

            ParentUndoUnit clUndo = StartUndoTransaction(true, "");
            try
            {
                Element clOldParent = clElement.Parent;
                int nOldIndex = clOldParent.Children.IndexOf(clElement);

                //move only when not dropped to same position
                if ((this != clOldParent) || (nOldIndex != sdwIndex))
                {
                    clOldParent.Children.Remove(clElement);
                    clElement.m_clParent = null;

                    clOldParent.ChildDeleted(clElement, nOldIndex);

                    InternalAddChild(clElement, sdwIndex);
                    ChildAdded(clElement);
                }
                EndUndoTransaction(clUndo, true);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("E#Error moving {0} to {1}: {2}", clElement.GetType().Name, GetType().Name, e.Message));
                EndUndoTransaction(clUndo, false);
                throw;
            }
        }
        #region copy, cut, paste
        /// <summary>
        /// Gets a value indicating whether the Element may be put in the clipboard.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanCopy
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the Element may be cut (and paste) from the clipboard.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanCut
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the Element can be pasted from the clipboard into this Element.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanPaste
        {
            get
            {
                try
                {
                    IDataObject clDataObject = Clipboard.GetDataObject();
                    // A foreign format on the clipboard also resets the cached clipboard element,
                    // so a stale cut or copy cannot be pasted later.
                    if (!clDataObject.GetDataPresent(ClipboardFormat))
                    {
                        ClipboardData.Clear();
                        return false;
                    }
                    ClipboardData stClipData = clDataObject.GetData(ClipboardFormat) as ClipboardData;
                    if (stClipData == null)
                    {
                        return false;
                    }
                    if (stClipData.m_enDropEffect == DragDropEffects.Move)
                    {
                        return CanMoveElement(stClipData.m_clElement, -1);
                    }
                    return CanAddCopyOf(stClipData.m_clElement, -1);
                }
                catch (ExternalException)
                {
                    //Clipboard.GetDataObject occasionally throws exception
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the Element in the Clipboard that was put there using the <see cref="CopyToClipboard"/>
        /// method with the <c>DragDropEffect.Move</c> argument, or <c>null</c> if the clipboard
        /// contains no such data.
        /// </summary>
        public static Element ClipboardContainsCutData
        {
            get
            {
                try
                {
                    IDataObject clDataObject = Clipboard.GetDataObject();
                    if (!clDataObject.GetDataPresent(ClipboardFormat))
                    {
                        ClipboardData.Clear();
                        return null;
                    }
                    ClipboardData stClipData = clDataObject.GetData(ClipboardFormat) as ClipboardData;
                    if (stClipData == null)
                    {
                        return null;
                    }
                    if (stClipData.m_enDropEffect != DragDropEffects.Move)
                    {
                        return null;
                    }
                    return stClipData.m_clElement;
                }
                catch (ExternalException)
                {
                    //Clipboard.GetDataObject occasionally throws exception
                    return null;
                }
            }
        }

        /// <summary>
        /// Copies this Element to the Clipboard.
        /// </summary>
        /// <param name="enDropEffect">The behaviour when pasting this copy. Specify <c>DragDropEffect.Move</c> to be able to paste the original Element inside the clipboard.</param>
        public virtual void CopyToClipboard(DragDropEffects enDropEffect)
        {
            // Registers the clipboard format name with Windows before it is used.
            DataFormats.GetFormat(ClipboardFormat);
            if (enDropEffect == DragDropEffects.Move)
            {
                if (!CanCut)
                {
                    throw new InvalidOperationException();
                }
            }
            else
            {
                if (!CanCopy)
                {
                    throw new InvalidOperationException();
                }
            }
            DataObject clDataObject = new DataObject();
            //pack element into a ClipboardData wrapper
            ClipboardData stClipData = new ClipboardData(this, enDropEffect);
            clDataObject.SetData(ClipboardFormat, stClipData);
            // false: the data is not kept on the clipboard after the application exits, because
            // the element reference could not be restored anyway.
            Clipboard.SetDataObject(clDataObject, false);
        }

        [DllImport("ole32.dll")]
        private static extern int OleSetClipboard(IntPtr pDataObject);

        /// <summary>
        /// Merges the Element in the Clipboard into this Element or returns the Clipboard element back
        /// to the parent if it has been previously cut.
        /// </summary>
        public virtual void PasteFromClipboard()
        {
            //try to get data object from clipboard
            IDataObject clDataObject = Clipboard.GetDataObject();
            if (!clDataObject.GetDataPresent(ClipboardFormat))
            {
                ClipboardData.Clear();
                throw new InvalidOperationException();
            }
            //unpack and cast data object to clipboard datatype
            ClipboardData stClipData = clDataObject.GetData(ClipboardFormat) as ClipboardData;
            if (stClipData == null)
            {
                throw new InvalidOperationException();
            }
            //check paste operation to be done
            if (stClipData.m_enDropEffect == DragDropEffects.Move)
            {
                //if move set
                MoveElement(stClipData.m_clElement, -1);
                //clean up ole clipboard, retrying due to imprecise timing
                //with some ole receiving threads
                for (int i = 0; i < 10; i++)
                {
                    if (OleSetClipboard(IntPtr.Zero) >= 0)
                    {
                        ClipboardData.Clear();
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }
            }
            else
            {
                //if no move set
                AddCopyOf(stClipData.m_clElement, -1);
            }
        }
        #endregion
        #endregion
        #region Resource Usage
        /// <summary>
        /// Gets all parameters where a ResourceRef instance refers to another instance. If one parameter refers
        /// to an instance, this information aggregates .
        /// </summary>
        /// <param name="clResourceRef">Refers to an instance that another instance wants to know whether it is referenced by the first instance.</param>
        /// <param name="boRecursive">Controls whether the parameters returned are of this instance, or whether they
        /// are from all children as well. (false means "do only return the parameters if this instance", true is "aggregate all parameters of this instance and its children")</param>
        /// <returns>Array of ResourceUsage or <c>null</c> if none. Do not cast the result array into another data type than its original.</returns>
        public virtual ResourceUsage[] GetResourceUsage(ResourceRef clResourceRef, bool boRecursive)
        {
            if (clResourceRef == null)
            {
                return null;
            }
            ArrayList clAll = null;
            // Only properties whose type exactly equals the runtime type of the reference are
            // compared, so a TextRef is never matched against a SymbolRef property.
            PropertyInfo[] aclProperties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            foreach (PropertyInfo clProperty in aclProperties)
            {
                if (clProperty.PropertyType == clResourceRef.GetType())
                {
                    ResourceRef clThisResourceRef = (ResourceRef)clProperty.GetValue(this, null);
                    if ((clThisResourceRef != null) && (clThisResourceRef.Equals(clResourceRef)))
                    {
                        if (clAll == null)
                        {
                            clAll = new ArrayList();
                        }
                        ResourceUsage clResourceUsage = new ResourceUsage(this, clProperty.Name);
                        clAll.Add(clResourceUsage);
                    }
                }
            }
            if (boRecursive)
            {
                foreach (Element clChild in this.Children)
                {
                    ResourceUsage[] aclChildUsage = clChild.GetResourceUsage(clResourceRef, boRecursive);
                    if (aclChildUsage != null)
                    {
                        if (clAll == null)
                        {
                            clAll = new ArrayList();
                        }
                        clAll.AddRange(aclChildUsage);
                    }
                }
            }
            if (clAll == null)
            {
                return null;
            }
            return (ResourceUsage[])clAll.ToArray(typeof(ResourceUsage));
        }


        /// <summary>
        /// Gets all parameters where a ResourceRef instance refers to another instance. If one parameter refers
        /// to an instance, this information aggregates .
        /// </summary>
        /// <param name="clResourceRef">Refers to an instance that another instance wants to know whether it is referenced by the first instance.</param>
        /// <returns>Array of ResourceUsage or null if none. Do not cast the result array into another type than its original.</returns>
        public ResourceUsage[] GetResourceUsage(ResourceRef clResourceRef)
        {
            return GetResourceUsage(clResourceRef, true);
        }


        /// <summary>
        /// Gets an array of ResourceRef of a specific type that are used by this element.
        /// </summary>
        /// <param name="clType">Resource type</param>
        /// <param name="boRecursive">Get resources from all child elements, too.</param>
        /// <returns>Array of resource references or <c>null</c> if none.</returns>
        public ResourceRef[] GetUsedResources(Type clType, bool boRecursive)
        {
            ArrayList clAll = null;
            PropertyInfo[] aclProperties = this.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            foreach (PropertyInfo clProperty in aclProperties)
            {
                if (clProperty.PropertyType == clType)
                {
                    ResourceRef clThisResourceRef = (ResourceRef)clProperty.GetValue(this, null);
                    if ((clThisResourceRef != null) && (!clThisResourceRef.IsEmpty))
                    {
                        if (clAll == null)
                        {
                            clAll = new ArrayList();
                        }
                        // Each reference appears once, even when several properties or children
                        // use it. The array is typed as clType, so callers may cast it to that
                        // type.
                        if (!clAll.Contains(clThisResourceRef))
                        {
                            clAll.Add(clThisResourceRef);
                        }
                    }
                }
            }
            if (boRecursive)
            {
                foreach (Element clChild in this.Children)
                {
                    ResourceRef[] aclChildService = clChild.GetUsedResources(clType, boRecursive);
                    if (aclChildService != null)
                    {
                        if (clAll == null)
                        {
                            clAll = new ArrayList();
                        }
                        foreach (ResourceRef clChildResourceRef in aclChildService)
                        {
                            if (!clAll.Contains(clChildResourceRef))
                            {
                                clAll.Add(clChildResourceRef);
                            }
                        }
                    }
                }
            }
            if (clAll == null)
            {
                return null;
            }
            return (ResourceRef[])clAll.ToArray(clType);
        }

        #endregion
        #region Group address & object index handling

        /// <summary>
        /// Returns a CommunicationObject based on its index.
        /// </summary>
        /// <param name="boInternal"> True for internal objects, false for external objects </param>
        /// <param name="swObjectIndex">Index of the CommunicationObject</param>
        /// <returns>Reference to the CommunicationObject or <c>null</c> if none found</returns>
        public virtual CommunicationObject CommunicationObjectFromObjectIndex(bool boInternal,
                short swObjectIndex)
        {
            // Depth-first search. Objects on this element are checked before those of its
            // children, and the first match wins.
            if (CommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObject in CommunicationObjects)
                {
                    if ((clCommObject.Internal == boInternal) &&
                            (clCommObject.ObjectIndex == swObjectIndex))
                    {
                        return clCommObject;
                    }
                }
            }
            foreach (Element clChild in this.Children)
            {
                CommunicationObject clCommObj
                        = clChild.CommunicationObjectFromObjectIndex(boInternal, swObjectIndex);
                if (clCommObj != null)
                {
                    return clCommObj;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an array of all GroupAddresses that are used by this element's communication objects
        /// </summary>
        /// <param name="boRecursive">Build array recursively</param>
        /// <returns>Array built</returns>
        public virtual GroupAddress[] GetUsedGroupAddresses(bool boRecursive)
        {
            ArrayList clAll = null;

            // CommunicationObjects is never null here. The result is de-duplicated across the
            // whole subtree and is null when no addresses are in use.
            foreach (CommunicationObject clCommObject in CommunicationObjects)
            {
                foreach (GroupAddress clGroupAddr in clCommObject.GroupAddresses)
                {
                    if (clAll == null)
                    {
                        clAll = new ArrayList();
                    }
                    if (!clAll.Contains(clGroupAddr))
                    {
                        clAll.Add(clGroupAddr);
                    }
                }
            }

            if (boRecursive)
            {
                foreach (Element clChild in this.Children)
                {
                    GroupAddress[] aclChildService = clChild.GetUsedGroupAddresses(boRecursive);
                    if (aclChildService != null)
                    {
                        foreach (GroupAddress clChildAddr in aclChildService)
                        {
                            if (clAll == null)
                            {
                                clAll = new ArrayList();
                            }
                            if (!clAll.Contains(clChildAddr))
                            {
                                clAll.Add(clChildAddr);
                            }
                        }
                    }
                }
            }
            if (clAll == null)
            {
                return null;
            }
            return (GroupAddress[])clAll.ToArray(typeof(GroupAddress));
        }

        #endregion
        #region Image Stuff
        /// <summary>
        /// Indexes are reset to -1 before an image is built, so any object that is not assigned
        /// again is written with number blank.
        /// </summary>
        public virtual void CreateImage(CreateImageContext ctxt)
        {
            InvalidateCommunicationObjectIndexes();
        }

        public virtual void LoadFromImage(LoadImageContext ctxt)
        {
        }

        public virtual void FixUpCommunicationObjects(
            CreateImageContext ctxt, ushort wOffsObjIndex)
        {
        }
        #endregion
        #region Check

        /// <summary>
        /// Checks this element and all its subelements and appends all errors to
        /// a ICheckResult instance.
        /// </summary>
        /// <param name="clResult">Check result</param>
        /// <param name="enOptions">Check options</param>
        public virtual void Check(ICheckResult clResult, Device.CheckOptions enOptions)
        {
            foreach (Element clChild in Children)
            {
                clChild.Check(clResult, enOptions);
            }
        }

        #endregion
        #region ICustomTypeDescriptor helper methods

        /// <summary>
        /// Gets additional attributes of a specific property that are to be exposed
        /// to the PropertyInspector.
        /// </summary>
        /// <param name="clDescr">Descriptor of property.</param>
        /// <returns>Array of attributes. Specify <c>null</c> if you just want to override
        /// the default attributes.</returns>
        /// <remarks>This method is virtual and has a default implementation.</remarks>
        protected virtual Attribute[] GetAdditionalAttributes(
                PropertyDescriptor clDescr)
        {
            return null;
        }

        /// <summary>
        /// Adjust property decriptors (attributes, etc.).
        /// </summary>
        /// <param name="clDescr">Property decriptor.</param>
        /// <remarks>This method is virtual and has a default implementation.</remarks>
        protected virtual void InitElementPropertyDescriptor(
                ElementPropertyDescriptor clDescr)
        {
            // Inside a Container, the element's caption is read-only and displays the container's
            // caption text.
            if ((clDescr.Name == "Caption") && (Parent is Container))
            {
                clDescr.SetReadOnly();
                string strCaption = "";
                if ((Parent.Caption != null) && (!Parent.Caption.IsEmpty))
                {
                    Root clRoot = Root;
                    if ((clRoot != null) && (clRoot.Device != null))
                    {
                        strCaption = clRoot.Device.TextResourceManager.GetText(Parent.Caption);
                    }
                }
                clDescr.OverrideConverter(new ConstantTextTypeConverter(strCaption));
            }
        }

        /// <summary>
        /// Returns the PropertyDescriptors collection. This method is virtual and can be overridden
        /// in order to implement virtual properties. See "Class Objects" for virtual properties.
        /// </summary>
        /// <param name="props">Properties collection to additionally add properties to.</param>
        protected virtual void AddAdditionalPropertyDescriptors(
                PropertyDescriptorCollection props,
                Attribute[] attributes)
        {
            // Stub
        }

        /// <summary>
        /// This method can be used to additonally filter enum values to be displayed.
        /// </summary>
        /// <param name="clEnumType">Type of enum.</param>
        /// <param name="clValues">StandardValues collection to filter.</param>
        /// <returns>"Filtered" StandardValuesCollection.</returns>
        public virtual TypeConverter.StandardValuesCollection FilterEnumValues(
                    Type clEnumType,
                    TypeConverter.StandardValuesCollection clValues)
        {
            return clValues;
        }

        /// <summary>
        /// Returns all categories for the ICustomTypeDescriptor.GetProperties
        /// method.
        /// </summary>
        /// <returns>Array of all categories</returns>
        private string[] GetCategories()
        {
            ArrayList al = new ArrayList();

            // Category order follows the sorted property order, with the first appearance of each
            // category counting.
            PropertyDescriptorCollection pdc = ((ICustomTypeDescriptor)this).GetProperties();
            if (pdc.Count > 0)
            {
                foreach (PropertyDescriptor clPropDescr in pdc)
                {
                    if (clPropDescr.Category != null)
                    {
                        string strCategory = clPropDescr.Category;
                        if (!al.Contains(strCategory))
                        {   // Add category if currently missing
                            al.Add(strCategory);
                        }
                    }
                }
            }

            return (string[])al.ToArray(typeof(string));
        }

        /// <summary>
        /// Subclasses whose non-element type are a part of the data to be exported
        /// should override this method in order to append the XML representation
        /// of a their contents to this element node. These subclasses
        /// are responsible for appending attributes (e.g. name) to
        /// their nodes such that the attributes describe their specific data as
        /// far as meaningful to the export host application.
        /// </summary>
        /// <param name="clParent">An element of XmlElement which serves as
        /// parent node</param>
        public virtual void CreateXml(XmlElement clParent)
        {
            XmlDocument clDocument = clParent.OwnerDocument;
            XmlElement clElementNode = clDocument.CreateElement("node");
            clElementNode.SetAttribute("type", this.GetType().Name);

            int nIconID = this.ImageIndex;
            if (nIconID >= 0)
            {
                clElementNode.SetAttribute("icon", "E" + nIconID);
            }
            string strElementCaption = "";
            if ((this.Caption != null) && (!this.Caption.IsEmpty))
            {
                Root clRoot = this.Root;
                if ((clRoot != null) && (clRoot.Device != null))
                {
                    strElementCaption = clRoot.Device.TextResourceManager.GetText(m_clCaption, 0/*Use default language*/);

                    // A caption marked "$Invisible$" is replaced by the localized type name in the
                    // report.
                    if (strElementCaption.StartsWith("$Invisible$"))
                    {
                        strElementCaption = Element.GetLocalizedElementTypeName(this.GetType());
                    }
                }
            }
            else
            {
                strElementCaption = GetLocalizedElementTypeName(this.GetType());
            }

            clElementNode.SetAttribute("caption", strElementCaption);
            clParent.AppendChild(clElementNode);

            XmlElement clParametersNode = clDocument.CreateElement("parameters");
            clParametersNode.SetAttribute("name", ResFactory.ResourceManager.GetString("Table_Parameters"));
            string[] aclCategoryTags = this.GetCategories();
            foreach (string strCategory in aclCategoryTags)
            {
                XmlElement clGroupNode = null;

                // The browsable property collection is fetched again for each category, and only
                // the properties in that category are emitted into its group.
                PropertyDescriptorCollection acl = ((ICustomTypeDescriptor)this).GetProperties(new Attribute[] { new BrowsableAttribute(true) });
                if (acl.Count > 0)
                {
                    foreach (PropertyDescriptor clProp in acl)
                    {
                        if (clProp.Category.Equals(strCategory))
                        {
                            if (clGroupNode == null)
                            {
                                clGroupNode = clDocument.CreateElement("group");
                                // Leading zero-width spaces are stripped from the category name
                                // for display.
                                clGroupNode.SetAttribute("name", strCategory.TrimStart('\x200B'));
                                clParametersNode.AppendChild(clGroupNode);
                            }

                            XmlElement clParameterNode = clDocument.CreateElement("parameter");
                            clParameterNode.SetAttribute("item", clProp.DisplayName);

                            string strValue;
                            object clValue = clProp.GetValue(this);

                            TypeConverter clConverter = clProp.Converter;
                            if ((clConverter != null) && (clConverter.CanConvertTo(typeof(string))))
                            {
                                strValue = (string)clConverter.ConvertTo(new TypeDescriptorContext(this, clProp),
                                    null, clValue, typeof(string));
                            }
                            else
                            {
                                // A value without a string converter falls back to ToString, which
                                // throws when the value is null.
                                strValue = clValue.ToString();
                            }

                            clParameterNode.SetAttribute("value", strValue);
                            clGroupNode.AppendChild(clParameterNode);
                        }
                    }
                }
            }
            // The parameters node is attached only if at least one parameter was emitted.
            if ( clParametersNode.ChildNodes.Count > 0 )    // Bug 2043
            {
                clElementNode.AppendChild(clParametersNode);
            }

            CreateXMLObjectNodes(clDocument, clElementNode,
                GetVisibleCommunicationObjects(ExternalCommunicationObjects), false);
            CreateXMLObjectNodes(clDocument, clElementNode,
                GetVisibleCommunicationObjects(InternalCommunicationObjects), true);

            foreach (Element clChild in this.Children)
            {
                clChild.CreateXml(clElementNode);
            }
        }

        /// <summary>
        /// Creates an XmlElement node that contains the objects information of a TPUart Element
        /// </summary>
        /// <param name="clDocument"></param>
        /// <param name="clElementNode"></param>
        /// <param name="aclObjects"></param>
        /// <param name="boInternal"></param>
        /// <returns></returns>
        private bool CreateXMLObjectNodes(XmlDocument clDocument, XmlElement clElementNode,
                                          CommunicationObject[] aclObjects, bool boInternal)
        {
            if (aclObjects != null && aclObjects.Length > 0)
            {
                XmlElement clCommObjectsNode = clDocument.CreateElement("objects");
                if (boInternal)
                {
                    clCommObjectsNode.SetAttribute("scope", "internal");
                    clCommObjectsNode.SetAttribute("name", ResFactory.ResourceManager.GetString("Table_InternalObjects"));
                }
                else
                {
                    clCommObjectsNode.SetAttribute("scope", "external");
                    clCommObjectsNode.SetAttribute("name", ResFactory.ResourceManager.GetString("Table_ExternalObjects"));
                }
                clElementNode.AppendChild(clCommObjectsNode);

                clCommObjectsNode.SetAttribute("h_number", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Number"));
                clCommObjectsNode.SetAttribute("h_name", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Name"));
                clCommObjectsNode.SetAttribute("h_function", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Function"));
                clCommObjectsNode.SetAttribute("h_type", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Type"));
                clCommObjectsNode.SetAttribute("h_size", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Size"));
                clCommObjectsNode.SetAttribute("h_flags", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Flags"));
                clCommObjectsNode.SetAttribute("h_priority", ResFactory.ResourceManager.GetString("Header_CommunicationObject_Priority"));
                clCommObjectsNode.SetAttribute("h_ga", ResFactory.ResourceManager.GetString("Header_CommunicationObject_GroupAddresses"));

                foreach (CommunicationObject clCommObject in aclObjects)
                {
                    XmlElement clObjectNode = clDocument.CreateElement("object");
                    // Empty cells are written as a non-breaking space so the report still has a
                    // visible cell.
                    clObjectNode.SetAttribute("number", clCommObject.ObjectIndex < 0 ? "\u00A0" : clCommObject.ObjectIndex.ToString());
                    clObjectNode.SetAttribute("name", clCommObject.DisplayName != null && clCommObject.DisplayName.Length > 0 ? clCommObject.DisplayName : "\u00A0");
                    clObjectNode.SetAttribute("function", clCommObject.DisplayFunction != null && clCommObject.DisplayFunction.Length > 0 ? clCommObject.DisplayFunction : "\u00A0");
                    clObjectNode.SetAttribute("size", ResFactory.ResourceManager.GetString("Enum_CommunicationObjectLength_" + clCommObject.Length));
                    clObjectNode.SetAttribute("type", clCommObject.DatapointTypeText);

                    StringBuilder sbFlags = new StringBuilder();
                    if (clCommObject.CommunicationEnabled)
                    {
                        sbFlags.Append(ResFactory.ResourceManager.GetString("Flag_C"));
                    }
                    if (clCommObject.ReadEnabled)
                    {
                        sbFlags.Append(ResFactory.ResourceManager.GetString("Flag_R"));
                    }
                    if (clCommObject.WriteEnabled)
                    {
                        sbFlags.Append(ResFactory.ResourceManager.GetString("Flag_W"));
                    }
                    if (clCommObject.TransmissionEnabled)
                    {
                        sbFlags.Append(ResFactory.ResourceManager.GetString("Flag_T"));
                    }
                    if (clCommObject.UpdateEnabled)
                    {
                        sbFlags.Append(ResFactory.ResourceManager.GetString("Flag_U"));
                    }
                    if( sbFlags.Length == 0 )
                        sbFlags.Append( "\u00A0" );     // Bug 2033                    

                    clObjectNode.SetAttribute("flags", sbFlags.ToString());
                    clObjectNode.SetAttribute("priority", ResFactory.ResourceManager.GetString("Enum_TransmissionPriority_" + clCommObject.TransmissionPriority));

                    foreach (GroupAddress clGroupAddress in clCommObject.GroupAddresses)
                    {
                        XmlElement clGroupAddressNode = clDocument.CreateElement("groupaddress");
                        clGroupAddressNode.SetAttribute("address", clGroupAddress.AddressAsText);
                        clGroupAddressNode.SetAttribute("caption", clGroupAddress.Name);

                        clObjectNode.AppendChild(clGroupAddressNode);
                    }
                    clCommObjectsNode.AppendChild(clObjectNode);
                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Issues a PropertyChanged event.
        /// </summary>
        /// <param name="strProperty">Name of the property that has changed. Specifying "*" means that multiple
        /// properties have changed.</param>
        /// <param name="clOldValue">The old value of the properity.</param>
        /// <param name="clNewValue">The new value of the properity.</param>
        protected void PropertyChanged(string strProperty, object clOldValue, object clNewValue)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.ElementPropertyChanged(this, strProperty, clOldValue, clNewValue, true);
            }
        }


        /// <summary>
        /// Issues a PropertyChanged event without recording undo.
        /// </summary>
        /// <param name="strProperty">Name of the property that has changed. Specifying "*" means that multiple
        /// properties have changed.</param>
        /// <param name="clOldValue">The old value of the properity.</param>
        /// <param name="clNewValue">The new value of the properity.</param>
        protected void PropertyChangedNoUndo(string strProperty, object clOldValue, object clNewValue)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.ElementPropertyChanged(this, strProperty, clOldValue, clNewValue, false);
            }
        }


        /// <summary>
        /// Throws an ArgumentOutOfRangeException with a localized message describing
        /// the invalid value of a property.
        /// </summary>
        /// <param name="strProperty">Name of the property.</param>
        /// <param name="clValue">The value that is out of range.</param>
        protected void ReportPropertyOutOfRange(string strProperty, object clValue)
        {
            string strMessage;
            PropertyDescriptor clProp = ((ICustomTypeDescriptor)this).GetProperties()[strProperty];
            if (clProp == null)
            {
                clProp = TypeDescriptor.GetProperties(this, true)[strProperty];
            }
            if (clProp != null)
            {
                ElementPropertyDescriptor clDescr = new ElementPropertyDescriptor(clProp);
                RangeAttribute clRange = (RangeAttribute)(clDescr.Attributes[typeof(RangeAttribute)]);
                if (clRange != null)
                {
                    strMessage = String.Format(ResFactory.ResourceManager.GetString("Message_ValueOutOfRangeSettingPropertyRange"),
                        clValue, clRange.MinValue, clRange.MaxValue);
                }
                else
                {
                    strMessage = String.Format(ResFactory.ResourceManager.GetString("Message_ValueOutOfRangeSettingProperty"), clValue);
                }
            }
            else
            {
                strMessage = String.Format(ResFactory.ResourceManager.GetString("Message_ValueOutOfRangeSettingProperty"), strProperty, clValue);
            }
            // The message format depends on whether the property and its RangeAttribute are found.
            // Without a descriptor, the property name is also passed into the format.
            throw new ArgumentOutOfRangeException("", null, strMessage);
        }


        /// <summary>
        /// Issues a PropertyVisibilityChanged event.
        /// </summary>
        protected void PropertyVisibilityChanged()
        {
            PropertyDescriptorCollection clProperties = TypeDescriptor.GetProperties(this, true);
            foreach (PropertyDescriptor clPropDescr in clProperties)
            {
                // Hidden ResourceRef properties are reset. User references on non-User elements go
                // back to user 0. Caption, ChannelsCaption and NavigationHomePageID keep their
                // values. Every other hidden reference becomes an empty instance. Failures in the
                // setters are ignored.
                if (!IsPropertyVisible(clPropDescr))
                {
                    if (clPropDescr.PropertyType.IsSubclassOf(typeof(ResourceRef)))
                    {
                        bool boSetDefaultValue = true;
                        if (clPropDescr.PropertyType == typeof(UserRef))
                        {
                            if (!(this is User))
                            {
                                //reset to default user
                                try
                                {
                                    UserRef clUserRef = (UserRef)clPropDescr.GetValue(this);
                                    if ((clUserRef != null) && (!clUserRef.IsEmpty) && (clUserRef.ToUInt16() != 0))
                                    {
                                        clPropDescr.SetValue(this, new UserRef(0));
                                    }
                                }
                                catch (Exception) {}
                                boSetDefaultValue = false;
                            }
                        }
                        else if (clPropDescr.PropertyType == typeof(TextRef))
                        {
                            //e.g. caption of elements in not-advanced slides
                            if ((clPropDescr.Name == "Caption") || (clPropDescr.Name == "ChannelsCaption"))
                            {
                                boSetDefaultValue = false;
                            }
                        }
                        else if (clPropDescr.PropertyType == typeof(PageRef))
                        {
                            if (clPropDescr.Name == "NavigationHomePageID")
                            {
                                boSetDefaultValue = false;
                            }
                        }
                        if (boSetDefaultValue)
                        {
                            try
                            {
                                ResourceRef clEmptyInstance = (ResourceRef)Activator.CreateInstance(clPropDescr.PropertyType);
                                clPropDescr.SetValue(this, clEmptyInstance);
                            }
                            catch (Exception) {}
                        }
                    }
                }
            }
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.ElementPropertyVisibilityChanged(this);
            }
        }


        /// <summary>
        /// This method is to be called whenever the visibility state of one or several
        /// CommunicationObjects will possibly change. This method should <B>not</B> be called
        /// if there are only objects becoming invisible, only if there are objects becoming
        /// visible. Visibility of CommunicationObjects must never change for other reasons than
        /// specific configurations (never by user input!).
        /// </summary>
        internal void CommunicationObjectVisibilityChanged()
        {
            // need to remove all associations to ga of all objects that are not
            // visible (i.e all objects that have become hidden)
            foreach (CommunicationObject clObj in this.CommunicationObjects)
            {
                // Group addresses are removed from every object that is now hidden, before
                // listeners are told about the change.
                if (!IsCommunicationObjectVisible(clObj))
                {
                    clObj.RemoveAllGroupAddresses();
                }
            }

            // issue event
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.CommunicationObjectVisibilityChanged(this);
            }
        }

        /// <summary>
        /// Issues a ChildElementAdded event.
        /// </summary>
        /// <param name="clChild">The new child.</param>
        protected void ChildAdded(Element clChild)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.ChildElementAdded(this, clChild);
            }
        }


        /// <summary>
        /// Issues a ChildElementDeleted event.
        /// </summary>
        /// <param name="clChild">The deleted child.</param>
        /// <param name="sdwIndex">The former position of the deleted child.</param>
        protected void ChildDeleted(Element clChild, int sdwIndex)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                clRoot.Device.ChildElementDeleted(this, clChild, sdwIndex);
            }
        }


        /// <summary>
        /// Determines whether associations with CommunicationObjects may be deleted.
        /// </summary>
        /// <param name="clElement">Element</param>
        /// <param name="strProperty">Name of the property that affects the CommunicationObjects of the element</param>
        /// <param name="aclCommunicationObjectsToBeHidden">Communication objects of the element that are currently associated
        /// with group addresses and will be hidden (or deactivated) when the property has changed</param>
        /// <returns>True if the changes may be done</returns>
        protected bool OkToDeleteAssociations(Element clElement,
                string strProperty, CommunicationObject[] aclCommunicationObjectsToBeHidden)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                return clRoot.Device.OkToDeleteAssociations(clElement, strProperty, aclCommunicationObjectsToBeHidden);
            }
            return true;
        }

        #endregion
        #region Add, Delete, Copy, Move

        /// <summary>
        /// This method is called when an element has been added. It can be overridden in
        /// order to perform additonial operations. The method is called bottom-up, so
        /// that the child's method is called before the parent's method.
        /// </summary>
        /// <param name="clParent">Parent Element or <c>null</c> if no parent is to be established.</param>
        public virtual void PreElementAdded(Element clParent)
        {
        }


        /// <summary>
        /// This method is called when an element has been added. It can be overridden in
        /// order to perform additonial operations. The method is called top-down, so
        /// that the parent's method is called before the child's method.
        /// </summary>
        public virtual void PostElementAdded()
        {
            // The caption is initialized at most once. It stays uninitialized only until the
            // Caption setter runs or this call happens.
            if (!m_boCaptionInitialized)
            {
                InitializeCaption();
                m_boCaptionInitialized = true;
            }

            // The children are copied into a snapshot first, because a PostElementAdded override
            // may add or remove children while the loop is running.
            ArrayList aclChildren = new ArrayList(Children.Count);
            foreach (Element clChild in Children)
            {
                aclChildren.Add(clChild);
            }
            foreach (Element clChild in aclChildren)
            {
                clChild.PostElementAdded();
            }
        }

        /// <summary>
        /// Internally adds the Element into the list of children of this Element. Does not check
        /// whether the child is allowed. This method does not throw exceptions. It also do not issue
        /// change notifications.
        /// </summary>
        /// <param name="clChild">Child Element to be added.</param>
        protected void InternalAddChild(Element clChild)
        {
            InternalAddChild(clChild, -1);
        }

        /// <summary>
        /// Initializes the caption (usually this can be done with
        /// GetStdCaption(). Call PostElementAdded() at first.
        /// </summary>
        public virtual void InitializeCaption()
        {
            // Stub
        }

        /// <summary>
        /// This enumeration defines the possible rules for uniqueness of the
        /// GetStdCaption function.
        /// </summary>
        protected enum UniquenessRule
        {
            /// <summary>
            /// No uniquification
            /// </summary>
            None,
            /// <summary>
            /// Uniquify against siblings of the element (children of the parent)
            /// </summary>
            WithinParent,
            /// <summary>
            /// Uniquify against all elements of the document (global).
            /// </summary>
            Global,
        }

        /// <summary>
        /// Returns a standard caption string.
        /// </summary>
        /// <param name="clTextResourceManager">Reference to txt document's text resource manager instance.</param>
        /// <param name="enUniquenessRule">Rule for uniquification.</param>
        protected string GetStdCaption(TextResourceManager clTextResourceManager,
                UniquenessRule enUniquenessRule)
        {
            string strCaption = null;
            LocalizedTextAttribute[] stLocalizedTextAttributes = (LocalizedTextAttribute[])(GetType().GetCustomAttributes(typeof(LocalizedTextAttribute), false));
            if ((stLocalizedTextAttributes.Length > 0) && (stLocalizedTextAttributes[0].NameKey != null))
            {
                try
                {
                    strCaption = ResFactory.ResourceManager.GetString(stLocalizedTextAttributes[0].NameKey);
                }
                catch (MissingManifestResourceException) {}
            }
            if (strCaption == null)
            {
                strCaption = GetType().Name; // This is the fallback 
            }

            string strStdCaption = strCaption;
            // Without a parent or a uniqueness rule, the bare type name is returned. Otherwise a
            // number is appended. For example, siblings "Button 1" and "Button 3" yield "Button
            // 4", one above the highest number found.
            if ((enUniquenessRule != UniquenessRule.None) && (this.Parent != null))
            {
                strStdCaption = strCaption + " ";
                int nUniquifier = 1;

                if (enUniquenessRule == UniquenessRule.WithinParent)
                {
                    DetermineNextUniquifier(clTextResourceManager, strStdCaption, ref nUniquifier, this.Parent, false);
                }
                else if (enUniquenessRule == UniquenessRule.Global)
                {
                    DetermineNextUniquifier(clTextResourceManager, strStdCaption, ref nUniquifier, this.Root, true);
                }

                strStdCaption += nUniquifier.ToString();
            }
            return strStdCaption;
        }

        /// <summary>
        /// Determines the number in a std text (caption) that can be used for uniquification.
        /// </summary>
        /// <param name="clTextResourceManager">TextResourceManager.</param>
        /// <param name="strCaption">Caption to check for.</param>
        /// <param name="sdwUniquifier">Returns new uniquifier (used&amp;returned value)</param>
        /// <param name="clParent">Parent.</param>
        /// <param name="boRecursive">Recursive.</param>
        protected void DetermineNextUniquifier(TextResourceManager clTextResourceManager,
                string strCaption, ref int sdwUniquifier, Element clParent, bool boRecursive)
        {
            foreach (Element clChild in clParent.Children)
            {
                // Caption anpassen...
                if ((!object.ReferenceEquals(clChild, this)) && (clChild.GetType() == GetType()))
                {
                    TextRef clTextRef = clChild.Caption;
                    if ((clTextRef != null) && (!clTextRef.IsEmpty))
                    {
                        string strText = clTextResourceManager.GetText(clTextRef,
                                0/*Use default language*/);
                        if (strText.StartsWith(strCaption))
                        {
                            string strSuffix = strText.Substring(strCaption.Length);
                            try
                            {
                                int nUniquifier = Convert.ToInt32(strSuffix, 10);
                                if (nUniquifier >= sdwUniquifier)
                                {
                                    sdwUniquifier = nUniquifier + 1;
                                }
                            }
                            catch (FormatException)
                            {
                                // OK, no caption for me
                            }
                        }
                    }
                }
                if (boRecursive)
                {
                    DetermineNextUniquifier(clTextResourceManager, strCaption,
                            ref sdwUniquifier, clChild, boRecursive);
                }
            }
        }


        protected TextRef GetLocalizedDefaultText(string strKey)
        {
            string strResult = null;

            try
            {
                Root clRoot = Root;
                if ((clRoot == null) || (clRoot.Device == null) || (clRoot.Device.TextResourceManager == null))
                {
                    return null;
                }

                string strLanguageCode = clRoot.Device.TextResourceManager.GetLanguageCode(0);
                // With no language code available, no text is created and null is returned. If the
                // culture-specific lookup fails, the neutral resource is used.
                if (strLanguageCode == "")
                {
                    return null;
                }
                System.Globalization.CultureInfo clCulture = new System.Globalization.CultureInfo(strLanguageCode);
                strResult = ResFactory.ResourceManager.GetString(strKey, clCulture);
            }
            catch (Exception)
            {
                // Nothing to do
            }

            if (strResult == null)
            {
                strResult = ResFactory.ResourceManager.GetString(strKey);
            }

            return GetDefaultText(strResult);
        }


        protected TextRef GetDefaultText(string strText)
        {
            Root clRoot = Root;
            if ((clRoot != null) && (clRoot.Device != null))
            {
                TextResourceManager clTextResourceManager = clRoot.Device.TextResourceManager;
                if (clTextResourceManager != null)
                {
                    return clTextResourceManager.FindOrAddTextResource(strText);
                }
            }
            return new TextRef();
        }

        /// <summary>
        /// Returns the position (index) of a child, if inserted as last child.
        /// </summary>
        /// <param name="clChild">Child.</param>
        /// <returns>Position.</returns>
        protected virtual int GetChildDefaultPosition(Element clChild)
        {
            return -1;
        }


        /// <summary>
        /// Internally adds the Element into the list of children of this Element. Does not check
        /// whether the child is allowed. This method does not throw exceptions. It also do not issue
        /// change notifications.
        /// </summary>
        /// <param name="clChild">Child Element to be added.</param>
        /// <param name="sdwIndex">Index of position where to insert child element.</param>
        protected void InternalAddChild(Element clChild, int sdwIndex)
        {
            // Order matters. PreElementAdded runs while the child is still detached. The parent
            // link is then set, so Root and Device are reachable. PostElementAdded runs only after
            // the child is in the list, so InitializeCaption can see its siblings.
            clChild.PreElementAdded(this);
            clChild.m_clParent = this;

            // A negative index asks the subclass for a default position. If that is also negative
            // or past the end, the child is appended.
            if (sdwIndex < 0)
            {
                sdwIndex = GetChildDefaultPosition(clChild);
            }
            if ((sdwIndex < 0) || (sdwIndex >= Children.Count))
            {
                Children.Add(clChild);
            }
            else
            {
                Children.InsertAt(sdwIndex, clChild);
            }
            
            clChild.PostElementAdded();
        }


        /// <summary>
        /// Internally moves an Element within the tree.
        /// </summary>
        /// <param name="clChild">Child Element to be moved.</param>
        /// <param name="sdwIndex">Index of position where to insert child element.</param>
        internal void InternalMoveElement(Element clChild, int sdwIndex)
        {
            // Detaches from the old parent and inserts here without any add/delete hooks or
            // notifications. An index that is negative or equals Count appends.
            clChild.Parent.Children.Remove(clChild);
            clChild.m_clParent = this;

            if ((sdwIndex < 0) || (sdwIndex == Children.Count))
            {
                Children.Add(clChild);
            }
            else
            {
                Children.InsertAt(sdwIndex, clChild);
            }
        }


        /// <summary>
        /// This method is called when an element is about to be deleted. It can be overridden in
        /// order to perform additonial operations. The method is called bottom-up, so
        /// that the child's method is called before the parent's method.
        /// </summary>
        public virtual void PreElementDeleted()
        {
            // do nothing
        }


        /// <summary>
        /// This method is called when an element has been deleted. It can be overridden in
        /// order to perform additonial operations. The method is called top-down, so
        /// that the parent's method is called before the child's method.
        /// </summary>
        /// <param name="clParent">Parent Element from which the child has been deleted.</param>
        public virtual void PostElementDeleted(Element clParent)
        {
            // do nothing
        }

        /// <summary>
        /// Internally deletes an Element from the list of children. Does not check
        /// whether the removal is allowed. This method does not throw exceptions. It also do not issue
        /// change notifications.
        /// </summary>
        /// <param name="clChild">Child Element to be deleted.</param>
        internal void InternalDeleteChild(Element clChild)
        {
            // The hooks run around the removal: PreElementDeleted while the element is still
            // attached, and PostElementDeleted after its parent link has been cleared.
            clChild.PreElementDeleted();

            Children.Remove(clChild);
            clChild.m_clParent = null;

            clChild.PostElementDeleted(this);
        }

        #endregion
        #region Caption & String Length Constraints

        /// <summary>
        /// Returns the captions text for the specified language code.
        /// </summary>
        /// <param name="clTextRef">Text reference</param>
        /// <param name="wLang">Language code</param>
        /// <returns>Text or <c>null</c> if not available.</returns>
        protected string GetStringFromTextRef(TextRef clTextRef, ushort wLang)
        {
            if ((clTextRef == null) || (clTextRef.IsEmpty))
            {
                return null;
            }
            Root clRoot = Root;
            if (clRoot == null)
            {
                return null;
            }
            Device clDevice = clRoot.Device;
            if (clDevice == null)
            {
                return null;
            }

            return clDevice.TextResourceManager.GetText(clTextRef, wLang);
        }

        /// <summary>
        /// Determines whether the given TextRef hides a default text or a significant value, assuming
        /// that the strDefaultKey is the resource name of a variable text. Depending on the result,
        /// other serialization is used to save the text resource.
        /// </summary>
        /// <param name="clTextRef">TextRef to check.</param>
        /// <param name="strDefaultKey">Default resource name.</param>
        /// <returns>True, if the TextRef is significant and should be saved.</returns>
        protected bool ImplementShouldSerializeText(TextRef clTextRef, string strDefaultKey)
        {
            if ((clTextRef == null) || (clTextRef.IsEmpty))
            {
                // An empty reference is always serialized. When there is no device or text manager
                // it is not serialized, because it cannot be compared with the default. Otherwise
                // it is serialized only if its text differs from the default resource text in
                // language 0.
                return true;
            }
            Root clRoot = Root;
            if ((clRoot == null) || (clRoot.Device == null))
            {
                return false;
            }

            TextResourceManager clManager = clRoot.Device.TextResourceManager;
            if (clManager == null)
            {
                return false;
            }
            string strText = clManager.GetText(clTextRef);
            string strLanguageCode = clRoot.Device.TextResourceManager.GetLanguageCode(0);
            string strDefaultText = null;

            try
            {
                System.Globalization.CultureInfo clCulture = new System.Globalization.CultureInfo(strLanguageCode);
                strDefaultText = ResFactory.ResourceManager.GetString(strDefaultKey, clCulture);
            }
            catch (Exception)
            {
                // Nothing to do
            }

            if (strDefaultText == null)
            {
                strDefaultText = ResFactory.ResourceManager.GetString(strDefaultKey);
            }

            return strText != strDefaultText;
        }

        #endregion
        #region Property serializing

        /// <summary>
        /// Indicates whether the specified property should be visible in a Property Browser.
        /// </summary>
        /// <param name="clProp">The property to query for visibility.</param>
        /// <returns></returns>
        protected virtual bool IsPropertyVisible(System.ComponentModel.PropertyDescriptor clProp)
        {
            return clProp.IsBrowsable;
        }

        /// <summary>
        /// Retrieves the default value for the specified element property. This default value
        /// is either retrieved from the DefaultValueAttribute or it is calculated within this method.
        /// </summary>
        /// <param name="clProp">PropertyDescriptor of the concerning property.</param>
        /// <returns>The default value of the specified property. The returned value is of the same type
        /// as the property itself. Returns <c>null</c> if no default value is available.</returns>
        public virtual object GetPropertyDefaultValue(PropertyDescriptor clProp)
        {
            DefaultValueAttribute clDefaultValueAttribute =
                (DefaultValueAttribute)(clProp.Attributes[typeof(DefaultValueAttribute)]);
            if (clDefaultValueAttribute != null)
            {
                return clDefaultValueAttribute.Value;
            }

            return null;
        }

        #endregion
        #region Protected communication objects methods

        internal CommunicationObject[] ExternalCommunicationObjects
        {
            get
            {
                // External objects are created lazily on first access and only once, even if
                // creation leaves the array null.
                if (!m_boExternalCommunicationObjectsCreated)
                {
                    CreateExternalCommunicationObjects();
                    m_boExternalCommunicationObjectsCreated = true;
                }

                return m_aclExternalCommunicationObjects;
            }
        }


        [NonSerialized]
        protected CommunicationObject[] m_aclExternalCommunicationObjects = null;

        [NonSerialized]
        private bool m_boExternalCommunicationObjectsCreated = false;

        /// <summary>
        /// Overridden by derived class in order to create the external communication objects.
        /// This method is only called when it is really necessary, so the external
        /// communication objects should be created here, not in the constructor.
        /// </summary>
        protected virtual void CreateExternalCommunicationObjects()
        {
            if (m_aclExternalCommunicationObjects == null)
            {
                m_aclExternalCommunicationObjects = new CommunicationObject[0];
            }
        }

        internal CommunicationObject[] InternalCommunicationObjects
        {
            get { return m_aclInternalCommunicationObjects; }
        }

        protected CommunicationObject[] m_aclInternalCommunicationObjects = null;

        /// <summary>
        /// Called to determine whether a communication object is visible to the user.
        /// Override with clever implementation if you create push buttons, etc.
        /// </summary>
        /// <param name="clCommunicationObject">Communication object in question.</param>
        /// <returns><c>true</c> or <c>false</c></returns>
        protected virtual bool IsCommunicationObjectVisible(CommunicationObject clCommunicationObject)
        {
            return true;
        }


        /// <summary>
        /// Invalidates the communication object indexes.
        /// </summary>
        protected void InvalidateCommunicationObjectIndexes()
        {
            if (ExternalCommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObj in ExternalCommunicationObjects)
                {
                    clCommObj.ObjectIndex = -1;
                }
            }
            if (m_aclInternalCommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObj in m_aclInternalCommunicationObjects)
                {
                    clCommObj.ObjectIndex = -1;
                }
            }
        }

        #endregion
        #region Group address handling

        /// <summary>
        /// Removes all group addresses from this element's communication objects and from communication
        /// objects of all children recursively. Called when an element is deleted.
        /// </summary>
        private void RemoveAllGroupAddresses()
        {
            foreach (CommunicationObject clCommObject in CommunicationObjects)
            {
                clCommObject.RemoveAllGroupAddresses();
            }
            foreach (Element clChild in this.Children)
            {
                clChild.RemoveAllGroupAddresses();
            }
        }
        #endregion
        #region Update After Merge

        /// <summary>
        /// Updates an element after a merge operation. This includes primarily all resource references
        /// (symbols, images, texts) whose indices must be translated into indices that match the current
        /// device. Resource references that refer to symbols, images, or texts that have been imported
        /// get appropriate new references that refere to newly added symbols, images, or texts. Resource
        /// references that refer to image resource or symbols that have been added from the xap library
        /// are updated as well in order to match the new indices inside the managers.
        /// Additionally will the element's reference to its device be updated into the new device. This
        /// operation is done bottom-up.
        /// </summary>
        /// <param name="clData">Import Export Data</param>
        internal virtual void UpdateAfterMerge(ImportExportData clData)
        {
            // Group addresses are checked first. An association is kept, and switched to the
            // device's own instance, only if the device has a matching address whose length is the
            // same or SizeUnknown. Otherwise the association is removed.
            Device clDevice = this.Root.Device;

            foreach (CommunicationObject clCommObj in this.CommunicationObjects)
            {
                if (clCommObj.GroupAddresses != null)
                {
                    for (int i = 0; i < clCommObj.GroupAddresses.Length; ++i)
                    {
                        GroupAddress clAssociatedGa = clCommObj.GroupAddresses[i];
                        GroupAddress clSameGa = clDevice.FindGroupAddress(clAssociatedGa);
                        if (clSameGa != null)
                        {
                            if ((clSameGa.Length == clAssociatedGa.Length) ||
                                (clSameGa.Length == CommunicationObjectLength.SizeUnknown))
                            {
                                if (!ReferenceEquals(clSameGa, clAssociatedGa))
                                {
                                    clCommObj.ReplaceExternalGroupAddress(i, clSameGa);
                                }
                            }
                            else
                            {
                                clCommObj.RemoveGroupAddress(clAssociatedGa);
                                // RemoveGroupAddress shortens the GroupAddresses array, so the
                                // index steps back to revisit the slot that has just been filled
                                // by the next entry.
                                i--; // because the association was removed from the array
                            }
                        }
                        else
                        {
                            clCommObj.RemoveGroupAddress(clAssociatedGa);
                            i--; // because the association was removed from the array
                        }
                    }
                }
            }



            
            //TEXT RESOURCES:

            TextRef[] aclAllResourceRef = clData.TextResourceManager.GetResources();
            {
                if (aclAllResourceRef.Length > 0)
                {
                    // Two passes are used. The first finds every usage and computes the
                    // device-side replacement for every imported text. Only then does the second
                    // pass write the properties. If properties were written during the first pass,
                    // a reference already remapped could match a later imported reference and be
                    // remapped a second time.
                    TextRef[] aclCurRef = new TextRef[aclAllResourceRef.Length];
                    ResourceUsage[][] aclUsage = new ResourceUsage[aclAllResourceRef.Length][];
                    for (int i = 0; i < aclAllResourceRef.Length; i++)
                    {
                        // Usage is looked up non-recursively, because each child handles its own
                        // properties in the recursion at the end.
                        aclUsage[i] = this.GetResourceUsage(aclAllResourceRef[i], false);
                        if (aclUsage[i] != null)
                        {
                            if (aclAllResourceRef[i].IsEmpty)
                            {
                                aclCurRef[i] = new TextRef();
                            }
                            else
                            {
                                string strText = clData.TextResourceManager.GetText(aclAllResourceRef[i], C.LANG_DEFAULT);
                                // Texts are matched by their default-language string.
                                // FindOrAddTextResource reuses an existing equal text or adds a
                                // new one.
                                aclCurRef[i] = clDevice.TextResourceManager.FindOrAddTextResource(strText);
                            }
                        }
                    }
                    for (int i = 0; i < aclAllResourceRef.Length; i++)
                    {
                        if (aclUsage[i] != null)
                        {
                            foreach (ResourceUsage clResUsg in aclUsage[i])
                            {
                                clResUsg.Element.GetType().GetProperty(clResUsg.Property).SetValue(clResUsg.Element, aclCurRef[i], null);
                            }
                        }
                    }
                }

                // IMAGE RESOURCES:

                ResourceRef[] aclAllSymbols = clData.SymbolResourceManager.GetResources();
                {
                    if (aclAllSymbols.Length > 0)
                    {
                        ResourceRef[] aclCurSymbols = new SymbolRef[aclAllSymbols.Length];
                        ResourceUsage[][] aclUsage = new ResourceUsage[aclAllSymbols.Length][];
                        for (int i = 0; i < aclAllSymbols.Length; i++)
                        {
                            aclUsage[i] = this.GetResourceUsage(aclAllSymbols[i], false);
                            if (aclUsage[i] != null)
                            {
                                if (aclAllSymbols[i].IsEmpty)
                                {
                                    aclCurSymbols[i] = new SymbolRef();
                                }
                                else
                                {
                                    // The same two-pass remap as for texts. An image already
                                    // present in the device is reused, and only unknown images are
                                    // added.
                                    ImageResource clSymbol = clData.SymbolResourceManager.GetImage(aclAllSymbols[i]);
                                    aclCurSymbols[i] = clDevice.SymbolResourceManager.FindImageResource(clSymbol);
                                    if (aclCurSymbols[i] == null)
                                    {
                                        aclCurSymbols[i] = clDevice.SymbolResourceManager.AddResource(clSymbol);
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < aclAllSymbols.Length; i++)
                        {
                            if (aclUsage[i] != null)
                            {
                                foreach (ResourceUsage clResUsg in aclUsage[i])
                                {
                                    clResUsg.Element.GetType().GetProperty(clResUsg.Property).SetValue(clResUsg.Element, aclCurSymbols[i], null);
                                }
                            }
                        }
                    }

                    ResourceRef[] aclAllPageImgs = clData.PageImgResourceManager.GetResources();
                    {
                        if (aclAllPageImgs.Length > 0)
                        {
                            ResourceRef[] aclCurPageImgs = new PageImgRef[aclAllPageImgs.Length];
                            ResourceUsage[][] aclUsage = new ResourceUsage[aclAllPageImgs.Length][];
                            for (int i = 0; i < aclAllPageImgs.Length; i++)
                            {
                                aclUsage[i] = this.GetResourceUsage(aclAllPageImgs[i], false);
                                if (aclUsage[i] != null)
                                {
                                    if (aclAllPageImgs[i].IsEmpty)
                                    {
                                        aclCurPageImgs[i] = new PageImgRef();
                                    }
                                    else
                                    {
                                        ImageResource clPageImg = clData.PageImgResourceManager.GetImage(aclAllPageImgs[i]);
                                        aclCurPageImgs[i] = clDevice.PageImgResourceManager.FindImageResource(clPageImg);
                                        if (aclCurPageImgs[i] == null)
                                        {
                                            aclCurPageImgs[i] = clDevice.PageImgResourceManager.AddResource(clPageImg);
                                        }
                                    }
                                }
                            }
                            for (int i = 0; i < aclAllPageImgs.Length; i++)
                            {
                                if (aclUsage[i] != null)
                                {
                                    foreach (ResourceUsage clResUsg in aclUsage[i])
                                    {
                                        clResUsg.Element.GetType().GetProperty(clResUsg.Property).SetValue(clResUsg.Element, aclCurPageImgs[i], null);
                                    }
                                }
                            }
                        }
                        ResourceRef[] aclAllSlideshowImgs = clData.SlideshowImgResourceManager.GetResources();
                        {
                            if (aclAllSlideshowImgs.Length > 0)
                            {
                                ResourceRef[] aclCurSlideshowImgs = new SlideshowImgRef[aclAllSlideshowImgs.Length];
                                ResourceUsage[][] aclUsage = new ResourceUsage[aclAllSlideshowImgs.Length][];
                                for (int i = 0; i < aclAllSlideshowImgs.Length; i++)
                                {
                                    aclUsage[i] = this.GetResourceUsage(aclAllSlideshowImgs[i], false);
                                    if (aclUsage[i] != null)
                                    {
                                        if (aclAllSlideshowImgs[i].IsEmpty)
                                        {
                                            aclCurSlideshowImgs[i] = new SlideshowImgRef();
                                        }
                                        else
                                        {
                                            ImageResource clSlideshowImg = clData.SlideshowImgResourceManager.GetImage(aclAllSlideshowImgs[i]);
                                            aclCurSlideshowImgs[i] = clDevice.SlideshowImgResourceManager.FindImageResource(clSlideshowImg);
                                            if (aclCurSlideshowImgs[i] == null)
                                            {
                                                aclCurSlideshowImgs[i] = clDevice.SlideshowImgResourceManager.AddResource(clSlideshowImg);
                                            }
                                        }
                                    }
                                }
                                for (int i = 0; i < aclAllSlideshowImgs.Length; i++)
                                {
                                    if (aclUsage[i] != null)
                                    {
                                        foreach (ResourceUsage clResUsg in aclUsage[i])
                                        {
                                            clResUsg.Element.GetType().GetProperty(clResUsg.Property).SetValue(clResUsg.Element, aclCurSlideshowImgs[i], null);
                                        }
                                    }
                                }
                            }
                            // Each child's parent is set before recursing, because
                            // UpdateAfterMerge reads this.Root.Device, which needs a parent chain
                            // up to the Root. The update runs top-down: this element first, then
                            // its children.
                            foreach (Element clElement in this.Children)
                            {
                                clElement.m_clParent = this;

                                // update whole tree
                                clElement.UpdateAfterMerge(clData);
                            }
                        }
                    }
                }
            }




        }
        #endregion
        #region ISerializable
        /// <summary>
        /// Called by Load-From-Xml method to determine the default value of a field.
        /// </summary>
        /// <param name="clInfo">Version 6 or higher.</param>
        /// <param name="bSerializeVersion">Serialize version number.</param>
        /// <param name="clField">Field</param>
        /// <returns>Value</returns>
        protected virtual object LoadFieldValueFromOldData(SerializationInfo clInfo,
                byte bSerializeVersion, FieldInfo clField)
        {
            // Old behaviour
            return clInfo.GetValue(clField.Name, clField.FieldType);
        }

        #region "Deserialization Constructor"

        [NonSerialized]
        private DeserializationContext m_clDeserializationContext;

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="clInfo">SerializationInfo object.</param>
        /// <param name="clContext">StreamingContext object.</param>
        protected Element(SerializationInfo clInfo, StreamingContext clContext)
        {
            DeserializationContext clDeserializationContext = clContext.Context as DeserializationContext;
            MemberInfo[] clSerializableMembers = FormatterServices.GetSerializableMembers(GetType(), clContext);
            for (int i = 0; i < clSerializableMembers.Length; i++)
            {
                FieldInfo clField = (FieldInfo)clSerializableMembers[i];
                if (clDeserializationContext != null)
                {
                    if (clDeserializationContext.SerializeVersion < 6)
                    {
                        object clValue = LoadFieldValueFromOldData(clInfo, clDeserializationContext.SerializeVersion, clField);
                        clField.SetValue(this, clValue);
                    }
                    else
                    {
                        clField.SetValue(this, clInfo.GetValue(clField.Name, clField.FieldType));
                    }
                }
                else
                {
                    clField.SetValue(this, clInfo.GetValue(clField.Name, clField.FieldType));
                }
            }

            // Without a DeserializationContext, internal group addresses are imported and external
            // ones are not. A context overrides both flags from its ImportOptions.
            m_boImportExtGroupAddresses = false;
            m_boImportIntGroupAddresses = true;
            if (clDeserializationContext != null)
            {
                m_boImportExtGroupAddresses = clDeserializationContext.ImportOptions.WithExternalGroupAddresses;
                m_boImportIntGroupAddresses = clDeserializationContext.ImportOptions.WithInternalGroupAddresses;
            }


            // get Associations, object names and flags; may be null if not written to stream
            m_clDeserializedAssociations = null;
            // Associations are read only when at least one scope is going to be imported.
            // OnDeserialization filters each pair again by the scope of its group address.
            if (m_boImportExtGroupAddresses || m_boImportIntGroupAddresses)
            {
                m_clDeserializedAssociations = (ArrayList)clInfo.GetValue("ExtCommObjectAssociations", typeof(ArrayList));
            }
            m_clDeserializedExtObjectNames = (ArrayList)clInfo.GetValue("ExtObjectNames", typeof(ArrayList));
            m_clDeserializedExtObjectFlags = (ArrayList)clInfo.GetValue("ExtObjectFlags", typeof(ArrayList));

            // The context is kept only while there is association, name or flag data left to apply
            // in OnDeserialization, which clears it again at the end.
            if ((m_clDeserializedAssociations != null) || (m_clDeserializedExtObjectNames != null) || (m_clDeserializedExtObjectFlags != null))
            {
                m_clDeserializationContext = clDeserializationContext;
                if ((clDeserializationContext != null) && (clDeserializationContext.SerializeVersion < 6))
                {
                    int[] aclAdditionalExtObjectsSinceVersion = GetAdditionalExtObjectsSinceVersion(clDeserializationContext.SerializeVersion);
                    if (aclAdditionalExtObjectsSinceVersion != null)
                    {
                        // For each external object index added after the stored version, a null
                        // slot is inserted so the older lists line up with today's object order.
                        // Names take two slots per object (name, then function), so index 3
                        // inserts at positions 6 and 7. Flags take one slot, so index 3 inserts at
                        // position 3. The indices must be in ascending order, because each
                        // insertion shifts the later entries.
                        foreach (int sdwIdx in aclAdditionalExtObjectsSinceVersion)
                        {
                            if (m_clDeserializedExtObjectNames != null)
                            {
                                m_clDeserializedExtObjectNames.Insert(2 * sdwIdx, null);
                                m_clDeserializedExtObjectNames.Insert(2 * sdwIdx + 1, null);
                            }
                            if (m_clDeserializedExtObjectFlags != null)
                            {
                                m_clDeserializedExtObjectFlags.Insert(sdwIdx, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For backwards compatibility:
        /// Returns a list of all indices for external communication objects that have been
        /// added since the given version. 
        /// </summary>
        /// <param name="version">Version to consider</param>
        protected virtual int[] GetAdditionalExtObjectsSinceVersion(byte version)
        {
            // default: none
            return null;
        }

        #region "Variables for deserialization of connections"
        [NonSerialized]
        private ArrayList m_clDeserializedAssociations = null;
        [NonSerialized]
        private ArrayList m_clDeserializedExtObjectNames = null;
        [NonSerialized]
        private ArrayList m_clDeserializedExtObjectFlags = null;
        [NonSerialized]
        private bool m_boImportIntGroupAddresses;
        [NonSerialized]
        private bool m_boImportExtGroupAddresses;
        #endregion

        #endregion
        #region "Serialization"

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo clInfo, StreamingContext clContext)
        {
            // Every serializable field is written by name, which is what the deserialization
            // constructor reads back.
            MemberInfo[] clSerializableMembers = FormatterServices.GetSerializableMembers(GetType(), clContext);
            for (int i = 0; i < clSerializableMembers.Length; i++)
            {
                FieldInfo clField = (FieldInfo)clSerializableMembers[i];
                clInfo.AddValue(clField.Name, clField.GetValue(this));
            }


            bool boWithExtGa = false;
            // External group addresses are written only when the context is Device.ExportOptions
            // with WithExternalGroupAddresses set. Any other context, such as copy/paste or undo,
            // writes no external associations.
            if (clContext.Context is Device.ExportOptions)
            {
                boWithExtGa = ((Device.ExportOptions)clContext.Context).WithExternalGroupAddresses;
            }

            CommunicationObject[] aclExtCommObjs = ExternalCommunicationObjects;

            // Write object-GA associations, but only for external communication objects.
            ArrayList clAssociations = null;
            if (boWithExtGa)
            {
                if (aclExtCommObjs != null)
                {
                    foreach (CommunicationObject clCommObj in aclExtCommObjs)
                    {
                        GroupAddress[] aclGroupAddr = clCommObj.GroupAddresses;
                        if (aclGroupAddr != null)
                        {
                            foreach (GroupAddress clGroupAddress in aclGroupAddr)
                            {
                                // Associations are written as a flat list of pairs: object name,
                                // then group address. For example, two addresses on object "A"
                                // give ["A", ga1, "A", ga2]. OnDeserialization walks this list in
                                // steps of 2, so the pairing must be kept. Internal addresses are
                                // skipped here.
                                if (!clGroupAddress.Internal)
                                {
                                    if (clAssociations == null)
                                    {
                                        clAssociations = new ArrayList();
                                    }
                                    clAssociations.Add(clCommObj.Name);
                                    clAssociations.Add(clGroupAddress);
                                }
                            }
                        }
                    }
                }
            }
            // The key is always added, even when the value is null, because the deserialization
            // constructor calls GetValue on it unconditionally.
            clInfo.AddValue("ExtCommObjectAssociations", clAssociations);

            // object and functional names and flags of external objects:
            ArrayList clExtObjectNames = null;
            ArrayList clExtObjectFlags = null;

            if (aclExtCommObjs != null && aclExtCommObjs.Length > 0)
            {
                // Two entries are written per object (display name, then display function). A null
                // entry means the object keeps its default text.
                clExtObjectNames = new ArrayList(2 * aclExtCommObjs.Length);
                // Flags are written only for export contexts. For other contexts the flags list
                // stays null and OnDeserialization leaves the flags untouched.
                if (clContext.Context is Device.ExportOptions)
                {
                    clExtObjectFlags = new ArrayList(aclExtCommObjs.Length);
                }

                bool boAnyWithInvalidDefault = false;
                foreach (CommunicationObject clCommObj in aclExtCommObjs)
                {
                    // names:
                    if (clCommObj.m_strDisplayName != null &&
                        clCommObj.m_strDisplayName != clCommObj.DefaultInternalDisplayName)
                    {
                        clExtObjectNames.Add(clCommObj.m_strDisplayName);
                        boAnyWithInvalidDefault = true;
                    }
                    else
                    {
                        clExtObjectNames.Add(null);
                    }
                    if (clCommObj.m_strDisplayFunction != null &&
                        clCommObj.m_strDisplayFunction != clCommObj.DefaultInternalDisplayFunction)
                    {
                        clExtObjectNames.Add(clCommObj.m_strDisplayFunction);
                        boAnyWithInvalidDefault = true;
                    }
                    else
                    {
                        clExtObjectNames.Add(null);
                    }
                    // flags
                    if (clExtObjectFlags != null)
                    {
                        clExtObjectFlags.Add(clCommObj.Flags);
                    }
                }

                // When every name and function equals its default, the whole list is dropped and
                // null is written instead of a list full of nulls.
                if (!boAnyWithInvalidDefault)
                {
                    clExtObjectNames = null;
                }
            }
            clInfo.AddValue("ExtObjectNames", clExtObjectNames);
            clInfo.AddValue("ExtObjectFlags", clExtObjectFlags);
        }

        #endregion
        #region "OnDeserialization"

        public void OnDeserialization(object sender)
        {
            // Parent links are not serialized, so they are rebuilt here from the child list and
            // the communication-object arrays.
            if (m_aclChildren != null)
            {
                foreach (Element clChild in m_aclChildren)
                {
                    clChild.m_clParent = this;
                }
            }

            if (m_aclExternalCommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObj in m_aclExternalCommunicationObjects)
                {
                    clCommObj.InternalSetParent(this);
                }
            }
            if (m_aclInternalCommunicationObjects != null)
            {
                foreach (CommunicationObject clCommObj in m_aclInternalCommunicationObjects)
                {
                    clCommObj.InternalSetParent(this);
                }
            }

            // Deferred until this point because ExternalCommunicationObjects may create the
            // objects, and that should not happen while fields are still being filled.
            if ((m_clDeserializedAssociations != null) && (m_clDeserializedAssociations.Count > 0))
            {
                CommunicationObject[] aclCommObjs = this.ExternalCommunicationObjects;
                for (int i = 0; i < m_clDeserializedAssociations.Count; i += 2)
                {
                    string strCommObj = (string)m_clDeserializedAssociations[i];
                    GroupAddress clGroupAddressTemp = (GroupAddress)m_clDeserializedAssociations[i + 1];
                    // Each pair is applied or skipped according to the scope of its group address
                    // and the import flags set in the constructor.
                    bool boAdd = clGroupAddressTemp.Internal ? m_boImportIntGroupAddresses : m_boImportExtGroupAddresses;
                    if (boAdd)
                    {
                        GroupAddress clGroupAddress = null;
                        if (m_clDeserializationContext != null)
                        {
                            // On merge, associations are resolved against the target device's
                            // group addresses. A missing internal address is created and added to
                            // the device. A missing external address goes through
                            // FindExternalGroupAddress with true, and that result is then given
                            // the imported name and description.
                            if (m_clDeserializationContext.Type == DeserializationType.Merge)
                            {
                                Device clDevice = m_clDeserializationContext.Device;
                                if (clGroupAddressTemp.Internal)
                                {
                                    // internal group addresses will be added to the tree
                                    clGroupAddress = clDevice.FindInternalGroupAddress(clGroupAddressTemp.CompleteAddress);
                                    if (clGroupAddress == null)
                                    {
                                        clGroupAddress = new GroupAddress(clGroupAddressTemp.CompleteAddress, true);
                                        clGroupAddress.Name = clGroupAddressTemp.Name;
                                        clGroupAddress.Description = clGroupAddressTemp.Description;
                                        clDevice.InternalGroupAddresses.Add(clGroupAddress);
                                    }
                                }
                                else
                                {
                                    // external group addresses will not normally be added to the tree
                                    // no addition if one with same name and description exists
                                    clGroupAddress = clDevice.FindExternalGroupAddress(clGroupAddressTemp.CompleteAddress);
                                    if (clGroupAddress == null)
                                    {
                                        clGroupAddress = clDevice.FindExternalGroupAddress(clGroupAddressTemp.CompleteAddress, true);

                                        clGroupAddress.Name = clGroupAddressTemp.Name;
                                        clGroupAddress.Description = clGroupAddressTemp.Description;
                                    }
                                }
                            }
                            else
                            {
                                // undo and copy/paste
                                // Group address is is automatically inserted into tree
                                // (and removed when not used anymore); we only have to
                                // make sure that the tree contains an object of the same
                                // type with a possibly new name.
                                clGroupAddress = clGroupAddressTemp;
                                ImportExportData clData = m_clDeserializationContext.ImportData;
                                if (clData != null)
                                {
                                    clData.EnsureGroupAddressInTree(clGroupAddress);
                                }
                            }
                        }
                        else
                        {
                            // no context at all
                            clGroupAddress = clGroupAddressTemp;
                        }
                        if (clGroupAddress != null)
                        {
                            foreach (CommunicationObject clCommObj in aclCommObjs)
                            {
                                // Objects are matched by name, case-sensitively. Only the first
                                // object with that name receives the address. A failure to add is
                                // recorded as a non-fatal exception when a context exists and is
                                // otherwise swallowed, so one bad association does not abort the
                                // load.
                                if (clCommObj.Name.Equals(strCommObj))
                                {
                                    try
                                    {
                                        clCommObj.AddGroupAddress(clGroupAddress);
                                    }
                                    catch (Exception e)
                                    {
                                        if (m_clDeserializationContext != null)
                                        {
                                            m_clDeserializationContext.AddNonFatalException(e);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // object names:
            if ((m_clDeserializedExtObjectNames != null) && (m_clDeserializedExtObjectNames.Count > 0))
            {
                CommunicationObject[] aclCommObjs = this.ExternalCommunicationObjects;
                // Names are applied only when the list has exactly two entries per current
                // external object. On a count mismatch they are all ignored rather than applied
                // out of line. Null entries keep the default.
                if (2 * aclCommObjs.Length == m_clDeserializedExtObjectNames.Count)
                {
                    for (int i = 0; i < aclCommObjs.Length; ++i)
                    {
                        // object names:
                        String strTxt = (String)m_clDeserializedExtObjectNames[2 * i];
                        if (strTxt != null)
                        {
                            aclCommObjs[i].m_strDisplayName = strTxt;
                        }
                        strTxt = (String)m_clDeserializedExtObjectNames[2 * i + 1];
                        if (strTxt != null)
                        {
                            aclCommObjs[i].m_strDisplayFunction = strTxt;
                        }
                    }
                }
            }

            // flags:
            if ((m_clDeserializedExtObjectFlags != null) && (m_clDeserializedExtObjectFlags.Count > 0))
            {
                CommunicationObject[] aclCommObjs = this.ExternalCommunicationObjects;
                // Flags are applied only when there is exactly one entry per external object. Null
                // entries leave the object's flags as they are.
                if (aclCommObjs.Length == m_clDeserializedExtObjectFlags.Count)
                {
                    for (int nIdx = 0; nIdx < aclCommObjs.Length; ++nIdx)
                    {

                        // flags
                        if (m_clDeserializedExtObjectFlags[nIdx] != null)
                        {
                            aclCommObjs[nIdx].Flags = (byte)m_clDeserializedExtObjectFlags[nIdx];
                        }
                    }
                }
            }

            if ((m_clDeserializationContext != null) && (m_clDeserializationContext.ImportData != null))
            {
                // Add all internal group addresses to the import tree
                CommunicationObject[] aclCommObjs = this.InternalCommunicationObjects;
                if (aclCommObjs != null)
                {
                    foreach (CommunicationObject clCommObj in aclCommObjs)
                    {
                        foreach (GroupAddress clGroupAddress in clCommObj.GroupAddresses)
                        {
                            m_clDeserializationContext.ImportData.EnsureGroupAddressInTree(clGroupAddress);
                        }
                    }
                }
            }

            // The temporary deserialization state is released so that the lists and the context
            // are not kept alive by the element.
            m_clDeserializedAssociations = null;
            m_clDeserializedExtObjectNames = null;
            m_clDeserializedExtObjectFlags = null;

            m_clDeserializationContext = null;
        }

        #endregion
        #endregion

        
        /// <summary>
      /// This class is used as clipboard data.
     /// </summary>
     [Serializable]
        private class ClipboardData : ISerializable
        {
            public Element m_clElement;
            public DragDropEffects m_enDropEffect;

            private Guid m_guid;
            private static Guid m_stCurrentGuid;
            private static Element m_clCurrentElement;

            public ClipboardData(Element clElement, DragDropEffects enDropEffect)
            {
                m_clElement = clElement;
                m_enDropEffect = enDropEffect;
                m_guid = Guid.NewGuid();
            }

            /// <summary>
            /// Forgets the element cached for the clipboard, so later reads of the clipboard data
            /// yield a null element.
            /// </summary>
            public static void Clear()
            {
                m_stCurrentGuid = Guid.Empty;
                m_clCurrentElement = null;
            }

            private ClipboardData(SerializationInfo info, StreamingContext context)
            {
                m_guid = (Guid)info.GetValue("Guid", typeof(Guid));
                m_enDropEffect = (DragDropEffects)(int)(info.GetUInt32("DropEffect"));
                // The element is restored only if the GUID matches the one most recently written
                // by this process. Otherwise m_clElement is null, and the callers treat that as
                // nothing to paste.
                if (m_guid == m_stCurrentGuid)
                {
                    m_clElement = m_clCurrentElement;
                }
                else
                {
                    m_clElement = null;
                }
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Guid", m_guid);
                info.AddValue("DropEffect", m_enDropEffect);
                // Serializing also records this wrapper as the current clipboard element, which is
                // what the deserialization constructor matches against.
                m_stCurrentGuid = m_guid;
                m_clCurrentElement = m_clElement;
            }
        }

        class TypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
        {
            private object m_clInstance;
            private PropertyDescriptor m_clPropertyDescriptor;
            public TypeDescriptorContext(object clInstance, PropertyDescriptor clPropertyDescriptor)
               {
                m_clInstance = clInstance;
                m_clPropertyDescriptor = clPropertyDescriptor;
               }
            public void OnComponentChanged()
               {
               }
            public IContainer Container
               {
                get { return null; }
               }
            public bool OnComponentChanging()
            {
                return false;
            }
            public object Instance
               {
                get { return m_clInstance; }
               }
            public PropertyDescriptor PropertyDescriptor
               {
                get { return m_clPropertyDescriptor; }
               }
            public object GetService(Type serviceType)
               {
                return null;
               }
        }

                #region ICustomTypeDescriptor Members

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this,  true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(
                Attribute[] attributes)
        {
            // The filtered variant drops properties that IsPropertyVisible hides. The unfiltered
            // variant below keeps all of them. Both wrap each property, apply
            // InitElementPropertyDescriptor, and sort.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(
                    this, attributes, true);
            PropertyDescriptorCollection col
                = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor clDescr in pdc)
            {
                if (IsPropertyVisible(clDescr))
                {
                    Attribute[] aclAdditionalAttributes = GetAdditionalAttributes(clDescr);
                    ElementPropertyDescriptor clWrapper
                        = aclAdditionalAttributes == null
                        ? new ElementPropertyDescriptor(clDescr)
                        : new ElementPropertyDescriptor(clDescr, aclAdditionalAttributes);
                    InitElementPropertyDescriptor(clWrapper);
                    col.Add(clWrapper);
                }
            }

            AddAdditionalPropertyDescriptors(col, attributes);

            return col.Sort(new ElementPropertyComparer());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, true);
            PropertyDescriptorCollection col = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor clDescr in pdc)
            {
                Attribute[] aclAdditionalAttributes = GetAdditionalAttributes(clDescr);
                ElementPropertyDescriptor clWrapper
                    = aclAdditionalAttributes == null
                    ? new ElementPropertyDescriptor(clDescr)
                    : new ElementPropertyDescriptor(clDescr, aclAdditionalAttributes);
                InitElementPropertyDescriptor(clWrapper);
                col.Add(clWrapper);
            }

            AddAdditionalPropertyDescriptors(col, null);

            return col.Sort(new ElementPropertyComparer());
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        #endregion

    }
}
