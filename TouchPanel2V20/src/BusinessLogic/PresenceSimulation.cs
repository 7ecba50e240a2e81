/*
 * Defines a predefined function page that holds PresenceSimulationChannel children and stores
 * three settings: recording span, recording mode and start delay. It exposes two external
 * communication objects, "Function" and "Stop", and blocks copy and cut. CreateImage writes a page
 * header and then a nested General block that contains the settings, the communication-object
 * index and count, and each child's own image. LoadFromImage reads back the same nesting and
 * rebuilds the children from the tags it finds. Any tag other than a channel is traced and not
 * loaded.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;
using ICSharpCode.SharpZipLib.Zip;
using CabLib;

using Ixlavik.TouchPanel2V20.BusinessLogic.Interfaces;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    [Serializable]
    [UIImage(UIElementImageIndex.PresenceSimulation)]
    [LocalizedText("ElementClass_PresenceSimulation")]
    public class PresenceSimulation : PredefinedFunctionPage
    {
        #region Constructor
        /// <summary>
        /// These defaults match the DefaultValue attributes, so a new page shows unmodified
        /// settings.
        /// </summary>
        public PresenceSimulation() 
        {
            m_enRecordingSpan = RecordingSpan.Week;
            m_enRecordingMode = RecordingMode.Stop;

            m_enStartDelay = StartDelay.Delay30Seconds;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Recording span (ON-time) in days
        /// </summary>
        [DefaultValue(RecordingSpan.Week)]
        [LocalizedText("ElementPresenceSimulation_RecordingSpan", "2|PropCategory_Function")]
        [DisplayOrder(200)]
        public RecordingSpan RecordingSpan
        {
            get { return m_enRecordingSpan; }
            set
            {
                // Object.Equals compares the boxed enum values; an unchanged value raises no
                // PropertyChanged.
                if (!Object.Equals(value, m_enRecordingSpan))
                {
                    RecordingSpan enOldValue = m_enRecordingSpan;
                    m_enRecordingSpan = value;
                    PropertyChanged("RecordingSpan", enOldValue, m_enRecordingSpan);
                }
            }
        }

        /// <summary>
        /// Recording mode
        /// </summary>
        [DefaultValue(RecordingMode.Stop)]
        [LocalizedText("ElementPresenceSimulation_RecordingMode", "2|PropCategory_Function")]
        [DisplayOrder(205)]
        public RecordingMode RecordingMode
        {
            get { return m_enRecordingMode; }
            set
            {
                if (!Object.Equals(value, m_enRecordingMode))
                {
                    RecordingMode enOldValue = m_enRecordingMode;
                    m_enRecordingMode = value;
                    PropertyChanged("RecordingMode", enOldValue, m_enRecordingMode);
                }
            }
        }

        /// <summary>
        /// Start delay when starting episode
        /// </summary>
        [DefaultValue(StartDelay.Delay30Seconds)]
        [LocalizedText("ElementPresenceSimulation_StartDelay", "2|PropCategory_Function")]
        [DisplayOrder(210)]
        public StartDelay StartDelay
        {
            get { return m_enStartDelay; }
            set
            {
                if (!Object.Equals(value, m_enStartDelay))
                {
                    StartDelay enOldValue = m_enStartDelay;
                    m_enStartDelay = value;
                    PropertyChanged("StartDelay", enOldValue, m_enStartDelay);
                }
            }
        }
        #endregion

        #region PredefinedFunctionPage Implementation
        /// <summary>
        /// Builds the two objects in a fixed order, Function then Stop, and stores them in the
        /// inherited array.
        /// </summary>
        protected override void CreateExternalCommunicationObjects()
        {
            m_aclExternalCommunicationObjects = new CommunicationObject[]
            {
                new CommunicationObject(this, "Function", false, 1, 1, "WTU"), 
                new CommunicationObject(this, "Stop", false, 1, 1, "WTU"),
            };
        }

        /// <summary>
        /// Returns without change when the page is not yet attached to a root, device or text
        /// manager. Otherwise it stores the text reference that FindOrAddTextResource returns for
        /// the standard caption, built with no uniqueness rule.
        /// </summary>
        public override void InitializeCaption()
        {
            Root clRoot = this.Root;
            if (clRoot == null) { return; }
            if (clRoot.Device == null) { return; }
            TextResourceManager clTextResourceManager = clRoot.Device.TextResourceManager;
            if (clTextResourceManager == null) { return; }
            string strCaption = GetStdCaption(clTextResourceManager, Element.UniquenessRule.None);
            this.Caption = clTextResourceManager.FindOrAddTextResource(strCaption); 
        }

        /// <summary>
        /// Only channels may be added as children; a new array is built on each read.
        /// </summary>
        public override Type[] PossibleChildTypes
        {
            get
            {
                return new Type[] { typeof(PresenceSimulationChannel) };
            }
        }

        /// <summary>
        /// Copy is disabled and hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override bool CanCopy
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Cut is disabled in the same way.
        /// </summary>
        [Browsable(false)]
        public override bool CanCut
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds no filtering of its own; visibility is decided by the base class alone.
        /// </summary>
        protected override bool IsPropertyVisible(System.ComponentModel.PropertyDescriptor prop)
        {
            if (!base.IsPropertyVisible(prop))
            { return false; }

            return true;
        }

        /// <summary>
        /// The outer block holds the page fields, and the General block nested inside it holds the
        /// settings and the children. The field order must match LoadFromImage.
        /// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            InvalidateCommunicationObjectIndexes();

            ushort nBytesWritten = ctxt.WriteElementHeader(0, ParamDesc.PageFunctionPredefined);

            ctxt.WriteElementData(this.Caption);
            ctxt.WriteElementData(this.Visible);
            ctxt.WriteElementData(this.PageID);

            // This placeholder is read back and discarded by ReadElementDataPageRef in
            // LoadFromImage.
            ctxt.WriteElementData((ushort)0xFFFF);       // unused parent page ID

            // A fixed false value; the loader reads and ignores it.
            ctxt.WriteElementData(false);                // unused password inheritance
            ctxt.WriteElementData(this.PasswordProtection);
            ctxt.WriteElementData(this.PasswordUser);
     
     
            // Header for General
            ushort nBytesWrittenGeneral = ctxt.WriteElementHeader(0, ParamDesc.PresenceSimulationGeneral);
            // The caption is written a second time inside the General block. On load, this copy is
            // read last and overwrites the first.
            ctxt.WriteElementData(this.Caption);

            // Each enum is narrowed to one byte, matching ReadElementDataByte on load.
            ctxt.WriteElementData((byte)this.RecordingSpan);
            ctxt.WriteElementData((byte)this.RecordingMode);
            ctxt.WriteElementData((byte)this.StartDelay);

            UInt16 nCommObjIndex;
            UInt16 nCommObjCount;
            // Writes the visible communication objects and returns their start index and count.
            // Both numbers are stored so the loader can locate them.
            ctxt.CreateCommunicationObjects(this.VisibleCommunicationObjects, out nCommObjIndex, out nCommObjCount);
            ctxt.WriteElementData(nCommObjIndex);
            ctxt.WriteElementData(nCommObjCount);

            // Child elements
            foreach(Element clElement in this.Children)
            {
                // Children are written before the General block's size is patched, so that size
                // includes them.
                clElement.CreateImage(ctxt);
            }
            // The inner block is patched before the outer one, because the outer block encloses
            // it.
            ctxt.PatchElementSize(nBytesWrittenGeneral);

            ctxt.PatchElementSize(nBytesWritten);
        }

        public override void LoadFromImage(LoadImageContext ctxt)
        {
            this.Caption = ctxt.ReadElementDataTextRef();
            this.Visible = ctxt.ReadElementDataBool();
            // The page ID goes straight into the inherited field, bypassing any setter.
            m_clPageID = ctxt.ReadElementDataPageRef();

            ctxt.ReadElementDataPageRef();              // unused parent page ID

            ctxt.ReadElementDataBool();                 // unused password inheritance
            this.PasswordProtection = ctxt.ReadElementDataBool();
            this.PasswordUser = ctxt.ReadElementDataUserRef();


            // Read header for General
            LoadImageContext generalCtxt = ctxt.ReadElementHeader();

            // Reading this second caption replaces the one read from the outer block.
            this.Caption = generalCtxt.ReadElementDataTextRef();

            // These go through the setters, so PropertyChanged fires for each value that differs
            // from the default.
            this.RecordingSpan = (RecordingSpan)generalCtxt.ReadElementDataByte();
            this.RecordingMode = (RecordingMode)generalCtxt.ReadElementDataByte();
            this.StartDelay = (StartDelay)generalCtxt.ReadElementDataByte();
            
            ushort nCommObjIndex = generalCtxt.ReadElementDataWord();
            ushort nCommObjCount = generalCtxt.ReadElementDataWord();
            // The stored index and count select which objects in the image belong to this page's
            // visible communication objects.
            generalCtxt.ReadCommunicationObjects(this.VisibleCommunicationObjects, nCommObjIndex, nCommObjCount);


            // Load child elements
            LoadImageContext childCtxt;
            // ReadElementHeader returns null when the General block has no more child headers,
            // which ends the loop.
            while ((childCtxt = generalCtxt.ReadElementHeader()) != null)           
            {
                // the element type we need to create
                Element newElement = null;    

                ParamDesc enTag = childCtxt.CurrentParamDesc;

                // Only the PresenceSimulationChannel tag creates an element. Other tags are traced
                // with a "W#" prefix, get no element and are not loaded.
                if (enTag == ParamDesc.PresenceSimulationChannel) newElement = new PresenceSimulationChannel();
                else
                {
                    // unknown child
                    Trace.WriteLine(String.Format("W#PresenceSimulation.LoadFromImage: ignoring unexpected child {0}", 
                                    childCtxt.CurrentParamDesc));
                }

                if (newElement != null)
                {
                    // Each child is loaded before it is added, so AddChild receives a fully read
                    // element.
                    newElement.LoadFromImage(childCtxt);
                    this.AddChild(newElement);
                }
            }
        }



        #endregion

        #region Member variables
        private RecordingSpan m_enRecordingSpan;
        private RecordingMode m_enRecordingMode;
        private StartDelay m_enStartDelay;
        #endregion

        #region Serialization

        /// <summary>
        /// All state is restored by the base deserialization constructor.
        /// </summary>
        protected PresenceSimulation(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
            // nothing to do
        }

        #endregion
    }
}
