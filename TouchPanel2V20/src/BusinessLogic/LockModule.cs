using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Element for lock module
    /// </summary>
    [Serializable(), LocalizedText("ElementClass_LockModule")]
	[UIImage(UIElementImageIndex.LockModule)]
    public class LockModule : FunctionElement
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LockModule()
        {
            // The internal object is defined here, while external objects are built by the
            // CreateExternalCommunicationObjects override.
            m_enLockTrigger = LockTrigger.LockOperation;

            // Internal communication objects
            m_aclInternalCommunicationObjects = new CommunicationObject[]{
				new CommunicationObject(this, "Forward", true,
                    1, 1, "T")
		    };
        }

        /// <summary>
        /// When to lock the device
        /// </summary>
        [DisplayOrder(200), LocalizedText(
            "ElementLockModule_LockTrigger", "2|PropCategory_Function")]
        [DefaultValue(LockTrigger.LockOperation)]
        public LockTrigger LockTrigger
        {
            get { return m_enLockTrigger; }
            set
            {
                if (!Object.Equals(value, m_enLockTrigger))
                {
                    LockTrigger old = m_enLockTrigger;
                    m_enLockTrigger = value;
                    PropertyChanged("LockTrigger", old, m_enLockTrigger);
                }
            }
        }

        /// <summary>
        /// Create collection of external communication objects
        /// </summary>
        protected override void CreateExternalCommunicationObjects()
        {
            // External communication objects
            m_aclExternalCommunicationObjects = new CommunicationObject[]{
				new CommunicationObject(this, "Lock", false,
                    1, 1, "W")
		    };
        }

		/// <summary>
		/// Initialize caption
		/// </summary>
		public override void InitializeCaption()
		{
			Root root = Root;
			if (root == null)
				return;
			Device device = root.Device;
			if (device == null)
				return;
			TextResourceManager textman = device.TextResourceManager;
			if (textman == null)
				return;

            string strText = GetStdCaption(textman, UniquenessRule.Global);
			Caption = textman.FindOrAddTextResource(strText);
		}

		/// <summary>
		/// Create the image
		/// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            // Indexes from an earlier image build must not leak into this one.
            InvalidateCommunicationObjectIndexes();

            // Create the element header
            ushort wSeek = ctxt.WriteElementHeader(0, ParamDesc.Locking);

            // Caption
            ctxt.WriteElementData(Caption);

            // Page (don't use -1=>FFFF because it is unsigned)
            ctxt.WriteElementData((ushort)0xffff);

            // Lock trigger
            ctxt.WriteElementData((byte)LockTrigger);

            // Display objects
            ushort wIndexExt = 0xffff;
            ushort wIndexInt = 0xffff;
            // In fix-up mode only the position of the index words is recorded, and they stay
            // 0xFFFF until FixUpCommunicationObjects patches them. Otherwise the objects are
            // created now and their start indexes are written directly.
            if (ctxt.m_astRegisterFixUpCommunicationObjectsData != null) { ctxt.RegisterFixUpCommunicationObjects(this, ctxt.GetCurrentSize()); }
            else { ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wIndexExt, out wIndexInt); }
            ctxt.WriteElementData(wIndexExt);
            ctxt.WriteElementData(wIndexInt);

            // Fill in the size of this element
            ctxt.PatchElementSize(wSeek);
        }

        /// <summary>
        /// Fix-up communication objects
        /// </summary>
        /// <remarks>
        /// This method is called for elements registered for fix-up by CreateImage.
        /// It creates the communication object lists and writes these into the
        /// image according to the offset calculated earlier.
        /// </remarks>
        public override void FixUpCommunicationObjects(CreateImageContext ctxt, ushort wOffsObjIndex)
        {
            // Create and write the communication objects
            ushort wIndexExt;
            ushort wIndexInt;
            ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wIndexExt, out wIndexInt);
            ctxt.PatchObjectIndexes(wOffsObjIndex, wIndexExt, wIndexInt);
        }

		/// <summary>
		/// Load from image
		/// </summary>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Read caption
			Caption = ctxt.ReadElementDataTextRef();

			// Page selection
            ctxt.ReadElementDataWord();

			// Lock trigger
			LockTrigger = (LockTrigger)ctxt.ReadElementDataByte();

            // Communication Objects
            ushort wIndexExt = ctxt.ReadElementDataWord();
            ushort wIndexInt = ctxt.ReadElementDataWord();
            // Passes the same VisibleCommunicationObjects list that CreateImage wrote, so the
            // indexes line up with the write order.
            ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, wIndexExt, wIndexInt);
		}

        // ------------------------------------------------------------

        /// <private>
        /// Serialization constructor
        /// </private>
        protected LockModule(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
        }

        // ------------------------------------------------------------

        private LockTrigger m_enLockTrigger;
    }
}
