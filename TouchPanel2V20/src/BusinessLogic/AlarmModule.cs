/*
 * Models the alarm page as a predefined function page. Its settings are a limit on listed
 * messages, a sound choice, an optional custom wave file and a volume, and its only child type is
 * AlarmMessage. CreateImage writes a page-level element that contains a nested AlarmGeneral
 * element holding these settings and the child messages. LoadFromImage reads the same fields back
 * in the same order, so the two methods must change together. A custom sound is stored as a text
 * reference that names the file, plus the bytes in WaveFileData, which are written to and read
 * from an external file under the "alarm\" folder. Setting AlarmSound refreshes property
 * visibility, because IsPropertyVisible shows SoundFile only for a custom sound.
 */
using System;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.Serialization;

using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Alarm module as predefined function page.
    /// </summary>
    [Serializable, UIImage(UIElementImageIndex.AlarmMessage), LocalizedText("ElementClass_AlarmModule")]
    public class AlarmModule : PredefinedFunctionPage
    {
        #region Alarm settings
        
        /// <summary>
        /// Maximum number of alarm messages.
        /// </summary>
        private Byte m_bMaxEntryCount;
        /// <summary>
        /// Enumeration field for AlarmSound
        /// </summary>
        private AlarmSoundType m_enAlarmSound;
        /// <summary>
        /// Reference to sound text resource referencing selected wave file.
        /// </summary>
        private TextRef m_clSoundFile;
        /// <summary>
        /// contains the bytecode of the wave file.
        /// </summary>
        private ExternalFileData m_clWaveFileData = null;
        /// <summary>
        /// Enumeration field for volume
        /// </summary>
        private Volume m_enVolume;
        #endregion

        /// <summary>
        /// The start values match the DefaultValue attributes on MaxEntryCount, Volume and
        /// AlarmSound, so a new module shows those properties as unchanged defaults.
        /// PredefinedFunctionPage passes a null page ID up to Page, and Page.PostElementAdded
        /// assigns a free one when the module is added.
        /// </summary>
        public AlarmModule()
        {
            this.m_bMaxEntryCount = 20;
            this.m_enVolume = Volume.Volume80;
            this.m_enAlarmSound = AlarmSoundType.Standard;
        }
        #region Alarm settings
        /// <summary>
        /// Max entry count of the Alarm messages.
        /// </summary>
        [DisplayOrder(510),
        Range((byte)1, (byte)100),
        DefaultValue((byte)20),
        LocalizedText("ElementAlarmModule_MaxEntryCount", "2|PropCategory_Function")]
        public Byte MaxEntryCount
        {
            get
            {
                return this.m_bMaxEntryCount;
            }
            set
            {
                // Values outside the 1 to 100 span declared in the Range attribute are passed to
                // ReportPropertyOutOfRange before the change check, so 0 and 101 both take this
                // path.
                if (value < 1 || value > 100)
                {
                    this.ReportPropertyOutOfRange("MaxEntryCount", value);
                }
                // An equal value raises no PropertyChanged; otherwise the old and new values are
                // both passed on.
                if (!Object.Equals(value, this.m_bMaxEntryCount))
                {
                    Byte old = this.m_bMaxEntryCount;
                    this.m_bMaxEntryCount = value;
                    this.PropertyChanged("MaxEntryCount", old, this.m_bMaxEntryCount);
                }
            }
        }
        /// <summary>
        /// Gets or sets the AlarmSound.
        /// </summary>
        [DisplayOrder(520), 
        DefaultValue(AlarmSoundType.Standard), 
        LocalizedText("ElementAlarmModule_AlarmSound", "2|PropCategory_Function"), AffectsPropertyVisibility]
        public AlarmSoundType AlarmSound
        {
            get
            {
                return m_enAlarmSound;
            }
            set
            {
                if (!Object.Equals(value, m_enAlarmSound))
                {
                    // The change, its notification and the visibility refresh share one undo
                    // transaction. If any of them throws, the transaction is ended unsuccessfully
                    // and the exception is rethrown.
                    ParentUndoUnit trans = this.StartUndoTransaction(false, null);
                    try
                    {
                        AlarmSoundType old = this.m_enAlarmSound;
                        this.m_enAlarmSound = value;
                        this.PropertyChanged("AlarmSound", old, this.m_enAlarmSound);
                        // AlarmSound carries AffectsPropertyVisibility and SoundFile's visibility
                        // depends on it through IsPropertyVisible, so the property list is
                        // refreshed after each change.
                        PropertyVisibilityChanged();
                        EndUndoTransaction(trans, true);
                    }
                    catch(Exception)
                    {
                        EndUndoTransaction(trans, false);
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the SoundFile.
        /// </summary>
        [DisplayOrder(530),
        Editor(typeof(SelectFileEditor), typeof(UITypeEditor)), 
        ReadOnly(true), SelectFileEditorFilter("Filter_WaveFiles"), 
        LocalizedText(">ElementAlarmModule_SoundFile", "2|PropCategory_Function"),
        SelectFileEditorData("WaveFileData")]
        public TextRef SoundFile
        {
            get
            {
                return m_clSoundFile;
            }
            set
            {
                // Only the text reference is stored here; the wave bytes travel separately through
                // WaveFileData, whose setter raises no PropertyChanged and makes no equality
                // check.
                if (!Object.Equals(value, m_clSoundFile))
                {
                    TextRef old = this.m_clSoundFile;
                    this.m_clSoundFile = value;
                    this.PropertyChanged("SoundFile", old, this.m_clSoundFile);
                }
            }
        }



        /// <summary>
        /// Content of wave file chosen for alarm sound.
        /// </summary>
        [Browsable(false)]
        public ExternalFileData WaveFileData
        {
            get
            {
                return m_clWaveFileData;
            }
            set
            {
                m_clWaveFileData = value;
            }
        }


        /// <summary>
        /// Volume of the alarm sound.
        /// </summary>
        [DisplayOrder(540),
        DefaultValue(Volume.Volume80),
        LocalizedText("ElementAlarmModule_Volume", "2|PropCategory_Function")]
        public Volume Volume
        {
            get
            {
                return m_enVolume;
            }
            set
            {
                if (!Object.Equals(value, m_enVolume))
                {
                    Volume old = this.m_enVolume;
                    this.m_enVolume = value;
                    this.PropertyChanged("Volume", old, this.m_enVolume);
                }
            }
        }

        /// <summary>
        /// Gets types of possible child elements of Page.
        /// </summary>
        public override Type[] PossibleChildTypes
        {
            // Only AlarmMessage children are allowed, in place of the empty list from
            // PredefinedFunctionPage; LoadFromImage likewise creates only AlarmMessage children.
            get { return new Type[] { typeof(AlarmMessage) }; }
        }

        #endregion

        /// <summary>
        /// Sets caption for the page.
        /// </summary>
        public override void InitializeCaption()
        {
            // Unlike the empty override in PredefinedFunctionPage, this gives the alarm page a
            // standard caption. It returns without change when there is no root, no device or no
            // text resource manager.
            Root clRoot = Root;
            if (clRoot == null)
            {
                return;
            }
            if (clRoot.Device == null)
            {
                return;
            }
            TextResourceManager clTextMan = clRoot.Device.TextResourceManager;
            if (clTextMan == null)
            {
                return;
            }

            // UniquenessRule.None is passed, whereas Page asks for a globally unique caption for
            // function pages; the reference returned by FindOrAddTextResource becomes the caption.
            String strCaption = GetStdCaption(clTextMan, UniquenessRule.None);
            this.Caption = clTextMan.FindOrAddTextResource(strCaption);
        }

        /// <summary>
        /// Override for Visible property of elements.
        /// </summary>
        protected override bool IsPropertyVisible(PropertyDescriptor prop)
        {
            // The base checks run first, so Visible stays hidden by PredefinedFunctionPage and
            // PasswordUser by Page; this level only adds hiding SoundFile unless AlarmSound is
            // Custom.
            if (!base.IsPropertyVisible(prop))
            {
                return false;
            }
            if (prop.Name == "SoundFile" && AlarmSound != AlarmSoundType.Custom)
            {
                return false;
            }
            return true;
        }
        public override void CreateImage(CreateImageContext ctxt)
        {
            // The outer element follows the Page layout: caption, visibility, page ID, 0xFFFF in
            // the back page slot, a false shortcut-bar flag and then the password fields. Both
            // Page.LoadFromImage and this LoadFromImage read these fields in that order.
            ushort wChildPos = ctxt.WriteElementHeader(0, ParamDesc.PageFunctionPredefined);
            ctxt.WriteElementData(Caption);
            ctxt.WriteElementData(Visible);
            ctxt.WriteElementData(PageID);
            ctxt.WriteElementData((ushort)0xFFFF);
            ctxt.WriteElementData(false);
            ctxt.WriteElementData(PasswordProtection);
            ctxt.WriteElementData(PasswordUser);
            // The module settings go in a nested AlarmGeneral element inside the page element;
            // PredefinedFunctionPage.CreateFromImageContext reads this header's descriptor to pick
            // AlarmModule when loading.
            ushort wModulePos = ctxt.WriteElementHeader(0, ParamDesc.AlarmGeneral);
            ctxt.WriteElementData(Caption);
            ctxt.WriteElementData((ushort)MaxEntryCount);
            ctxt.WriteElementData((byte)AlarmSound);
            // Only a Custom sound writes the text reference; other sounds write 0xFFFF in its
            // place, because LoadFromImage reads this slot whatever the sound type is.
            if (AlarmSound == AlarmSoundType.Custom)
            {
                if (SoundFile != null && !SoundFile.IsEmpty)
                {
                    Root root = Root;
                    // The file name is SoundFile's text in the default language with a leading
                    // C.strInvisibleMarker removed. For example, a text of the marker followed by
                    // bell.wav gives the external file alarm\bell.wav, the same path LoadFromImage
                    // rebuilds to read the bytes back.
                    String strFilename = root.Device.TextResourceManager.GetText(SoundFile, C.LANG_DEFAULT);
                    if(strFilename.StartsWith(C.strInvisibleMarker)) {
                        strFilename = strFilename.Substring(C.strInvisibleMarker.Length);
                    }
                    ctxt.CreateExternalFile("alarm\\" + strFilename, this.m_clWaveFileData);
                }
                ctxt.WriteElementData(SoundFile);
            }
            else
            {
                ctxt.WriteElementData((ushort)0xFFFF);
            }
            ctxt.WriteElementData((byte)Volume);
            // The messages are written inside the module element, and both sizes are patched only
            // after them, so each element's size covers its children.
            foreach (Element clChild in Children)
            {
                clChild.CreateImage(ctxt);
            }
            ctxt.PatchElementSize(wModulePos);
            ctxt.PatchElementSize(wChildPos);
        }

        public override void LoadFromImage(LoadImageContext ctxt)
        {
            // Reads the fields in the order CreateImage writes them; the back page ID and
            // shortcut-bar flag are read only to move past them.
            Caption = ctxt.ReadElementDataTextRef();
            Visible = ctxt.ReadElementDataBool();
            m_clPageID = ctxt.ReadElementDataPageRef();
            ctxt.ReadElementDataPageRef(); // skip back page id
            ctxt.ReadElementDataBool(); // skip has shortcut bar
            PasswordProtection = ctxt.ReadElementDataBool();
            PasswordUser = ctxt.ReadElementDataUserRef();
            LoadImageContext ctxtMod = ctxt.ReadElementHeader(); // AlarmModule
            Caption = ctxtMod.ReadElementDataTextRef();
            // The stored word is narrowed to a byte, so a stored 300 becomes 44; the setter then
            // reports any value outside 1 to 100.
            MaxEntryCount = (byte)ctxtMod.ReadElementDataWord();//										WORD	max. listed alarm messages
            // Module data below version 512 has no sound fields, so AlarmSound and SoundFile keep
            // their constructor values and the next byte read is the volume.
            if (ctxtMod.Version >= 512)
            {
                this.AlarmSound = (AlarmSoundType)ctxtMod.ReadElementDataByte();
                this.SoundFile = ctxtMod.ReadElementDataTextRef();
                // AlarmSound and SoundFile must be set before this test, and the file name text
                // must already be available in the device's TextResourceManager, because the
                // external file path is rebuilt from it as in CreateImage.
                if (AlarmSound == AlarmSoundType.Custom && this.SoundFile != null && !this.SoundFile.IsEmpty)
                {
                    // load wave file
                    string strFilename = ctxt.Root.Device.TextResourceManager.GetText(this.SoundFile, C.LANG_DEFAULT);
                    if(strFilename.StartsWith(C.strInvisibleMarker)) {
                        strFilename = strFilename.Substring(C.strInvisibleMarker.Length);
                    }
                    this.WaveFileData = ctxt.ReadExternalFile("alarm\\" + strFilename);
                }
            }
            
            this.Volume = (Volume)ctxtMod.ReadElementDataByte();
            LoadImageContext ctxtChild;
            // Child headers are read until ReadElementHeader returns null. A descriptor other than
            // AlarmMessage is traced and skipped, and each message loads its own data before it is
            // added.
            while ((ctxtChild = ctxtMod.ReadElementHeader()) != null)
            {
                Element clNew = null;
                switch (ctxtChild.CurrentParamDesc)
                {
                    case ParamDesc.AlarmMessage:
                        clNew = new AlarmMessage();
                        break;
                    default:
                        System.Diagnostics.Trace.WriteLine(String.Format("W#Timer.LoadFromImage: ignoring unexpected child {0}", ctxtChild.CurrentParamDesc));
                        break;
                }

                if (clNew != null)
                {
                    clNew.LoadFromImage(ctxtChild);
                    AddChild(clNew);
                }
            }
        }


        #region Serialization

        protected AlarmModule(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
        }

        /// <summary>
        /// Data serialized with a version below 5 lacks the three sound fields, so they receive
        /// Standard, null and null instead of being read. Every other field, and every later
        /// version, falls through to the base class.
        /// </summary>
        protected override object LoadFieldValueFromOldData(SerializationInfo clInfo, byte bSerializeVersion, FieldInfo clField)
        {
            if (bSerializeVersion < 5)
            {
                if (clField.Name == "m_enAlarmSound")
                {
                    return AlarmSoundType.Standard;
                }
                else if (clField.Name == "m_clSoundFile")
                {
                    return null;
                }
                else if (clField.Name == "m_clWaveFileData")
                {
                    return null;

                }
            }
            return base.LoadFieldValueFromOldData(clInfo, bSerializeVersion, clField);
        }

        #endregion // Serialization
    }
}
