/*
 * Implements a predefined function page for a timer, whose only allowed child type is
 * TimerChannel. The EnableUserEdit and Lockable settings are stored in fields, and Lockable
 * decides whether the Lock communication object is visible, asking the user before it hides a
 * bound one. CreateImage writes an outer page header with the page fields, then an inner timer
 * header nested in it that holds the timer settings, communication objects and every child.
 * LoadFromImage reads the same nested layout back and rebuilds the TimerChannel children from
 * their sub-headers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{

    [Serializable]
    [UIImage(UIElementImageIndex.Timer)]
    [LocalizedText("ElementClass_Timer")]
    public class Timer : PredefinedFunctionPage
    {
        #region Construction / Destruction

        /// <summary>
        /// Create a Timer instance.
        /// </summary>
        /// 
        public Timer()
        {
            // These starting values match the DefaultValue attributes on EnableUserEdit and
            // Lockable.
            m_boEnableUserEdit = true;
            m_boLockable = false;

            // this is more general - allows new elements adding new ones
            m_aclInternalCommunicationObjects = new CommunicationObject[] {
									  new CommunicationObject(this, "Lock", true, 1, 1, "W")
              };
        }

        /// <summary>
        /// Serialization constructor for Timer.
        /// </summary>
        /// 
        protected Timer(SerializationInfo clInfo, StreamingContext clContext) :
            base(clInfo, clContext)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the end user should be able to edit the timer.
        /// </summary>
        /// <value><b>True</b>, if user editing allowed. Otherwise, <b>false</b>.</value>
        [DefaultValue(true)]
        [LocalizedText("ElementTimer_EnableUserEdit", "2|PropCategory_Function")]
        [DisplayOrder(110)]
        public bool EnableUserEdit
        {
            get { return m_boEnableUserEdit; }
            set
            {
                // Only a real change raises PropertyChanged; this setter opens no undo unit and
                // changes no visibility.
                if (!Object.Equals(value, m_boEnableUserEdit))
                {
                    bool boOld = m_boEnableUserEdit;

                    m_boEnableUserEdit = value;

                    PropertyChanged("EnableUserEdit", boOld, m_boEnableUserEdit);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the user should be able to lock this timer.
        /// </summary>
        /// <value><b>True</b>, if locking allowed. Otherwise, <b>false</b>.</value>
        [AffectsCommunicationObjectVisibility]
        [AffectsPropertyVisibility]
        [LocalizedText("ElementTimer_Lockable", "2|PropCategory_Function")]
        [DefaultValue(false)]
        [DisplayOrder(111)]
        public bool Lockable
        {
            get { return m_boLockable; }
            set
            {
                if (!Object.Equals(value, m_boLockable))
                {
                    // The undo unit wraps the association check and the change; on an exception,
                    // including OperationAbortedException when the user refuses, it is rolled back
                    // and the exception is rethrown.
                    ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);
                    try
                    {
                        // make sure ok to delete associations
                        CheckOkToDeleteAssociations("Lockable", value);

                        bool boOld = m_boLockable;

                        m_boLockable = value;

                        PropertyChanged("Lockable", boOld, m_boLockable);

                        // Both refreshes follow the new value, because
                        // IsCommunicationObjectVisible ties the Lock object to Lockable.
                        PropertyVisibilityChanged();
                        CommunicationObjectVisibilityChanged();

                        EndUndoTransaction(clUndoUnit, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(clUndoUnit, false);
                        throw;
                    }
                }
            }
        }
        #endregion


        #region Child Creation Support

        /// <summary>
        /// <see cref="Element.PossibleChildTypes"/> in class Element.
        /// </summary>
        public override Type[] PossibleChildTypes
        {
            get
            {
                // A new array is built on every read, holding TimerChannel as the only allowed
                // child type.
                return new Type[] { typeof(TimerChannel) };
            }
        }

        #endregion

        #region Globals

        /// <summary>
        /// <see cref="Element.InitializeCaption"/> in class Element.
        /// </summary>
        /// <remarks>
        /// Create the default caption for the timer.
        /// </remarks>
        public override void InitializeCaption()
        {
            // need access to TextManager
            Root objRoot = Root;
            // If the element is not yet attached to a root, device or text resource manager, the
            // method returns and leaves the caption unchanged.
            if (objRoot == null)
                return;
            if (objRoot.Device == null)
                return;

            TextResourceManager objTRM = objRoot.Device.TextResourceManager;
            if (objTRM == null)
                return;

            // The standard caption string is looked up first; FindOrAddTextResource then reuses a
            // matching text resource or adds a new one.
            String strCaption = GetStdCaption(objTRM, UniquenessRule.None);

            this.Caption = objTRM.FindOrAddTextResource(strCaption);
        }
        #endregion

        #region Protected

        /// <summary>
        /// <see cref="VisualElement.IsPropertyVisible"/> in class VisualElement.
        /// </summary>
        /// <remarks>Determines the visibility of this element and all it's related properties.</remarks>
        protected override bool IsPropertyVisible(PropertyDescriptor prop)
        {
            // Adds no rule of its own, so the base class alone decides whether a property is
            // visible.
            if (!base.IsPropertyVisible(prop))
                return false;

            return true;
        }

        /// <summary>
        /// <see cref="VisualElement.IsCommunicationObjectVisible"/> in class VisualElement.
        /// </summary>
        protected override bool IsCommunicationObjectVisible(CommunicationObject co)
        {
            // Every object other than Lock is reported as visible without asking the base class.
            if (co.Name == "Lock")
                return Lockable;
            else
                return true;
        }

        private void CheckOkToDeleteAssociations(string strProperty, object value)
        {
            ArrayList clAffectedCommunicationObjects = new ArrayList();

            foreach (CommunicationObject curCO in this.CommunicationObjects)
                if (curCO.GroupAddresses.Length > 0)
                {
                    if (strProperty == "Lockable")
                    {
                        // Lock is listed only when Lockable is being switched off and the Lock
                        // object has group addresses; switching it on never asks the user.
                        if (!((bool)value) && curCO.Name == "Lock")
                            clAffectedCommunicationObjects.Add(curCO);
                    }
                }

            if (clAffectedCommunicationObjects.Count > 0)
                if (!OkToDeleteAssociations(this, strProperty,
                    (CommunicationObject[])clAffectedCommunicationObjects.ToArray(typeof(CommunicationObject))))
                {
                    throw new OperationAbortedException();
                }
        }

        /// <summary>
        /// <see cref="Element.CreateImage"/> in class Element.
        /// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            // initialize indexes of rendered communication objects
            this.InvalidateCommunicationObjectIndexes();

            ushort iStaticArea;

            // The outer page header; its size is patched last, after the inner timer area and all
            // children have been written.
            iStaticArea =
                ctxt.WriteElementHeader(0, ParamDesc.PageFunctionPredefined);

            ctxt.WriteElementData(this.Caption);
            ctxt.WriteElementData(this.Visible);
            // The MaxValue word after PageID is read by LoadFromImage as a page reference and then
            // discarded.
            ctxt.WriteElementData(this.PageID);
            ctxt.WriteElementData(UInt16.MaxValue);
            // LoadFromImage reads and discards this reserved boolean at the same position.
            ctxt.WriteElementData(false);   //reserved
            ctxt.WriteElementData(this.PasswordProtection);
            ctxt.WriteElementData(this.PasswordUser);

            // The timer header is nested inside the page area, so its size must be patched before
            // the outer size.
            ushort iStaticRootArea =
                ctxt.WriteElementHeader(0, ParamDesc.TimerGeneral);

            // Caption is written into both areas; on loading it is assigned twice, and the value
            // from the timer area is the one that stays.
            ctxt.WriteElementData(this.Caption);
            ctxt.WriteElementData(this.EnableUserEdit);
            ctxt.WriteElementData(this.Lockable);
            // A placeholder word; LoadFromImage skips a word at the same position.
            ctxt.WriteElementData(UInt16.MaxValue); // old "repetition" data element

            ushort iMinCommObj, nCommObjs;
            ctxt.CreateCommunicationObjects(
                this.VisibleCommunicationObjects, out iMinCommObj, out nCommObjs);
            ctxt.WriteElementData(iMinCommObj);
            ctxt.WriteElementData(nCommObjs);

            // write children recursively
            foreach (Element clChild in Children)
                clChild.CreateImage(ctxt);

            // The inner size is patched before the outer one, because the outer area contains the
            // inner area and every child written into it.
            ctxt.PatchElementSize(iStaticRootArea);
            ctxt.PatchElementSize(iStaticArea);
        }

        /// <summary>
        /// <see cref="Element.LoadFromImage"/> in class Element.
        /// </summary>
        public override void LoadFromImage(LoadImageContext ctxt)
        {
            Caption = ctxt.ReadElementDataTextRef();
            Visible = ctxt.ReadElementDataBool();
            // The page reference is written straight to the field instead of going through a
            // property.
            m_clPageID = ctxt.ReadElementDataPageRef();
            ctxt.ReadElementDataPageRef(); // reserved
            ctxt.ReadElementDataBool(); // reserved
            PasswordProtection = ctxt.ReadElementDataBool();
            PasswordUser = ctxt.ReadElementDataUserRef();

            // Opens a context for the nested timer area; the settings, the communication objects
            // and the children below are all read from this context.
            LoadImageContext ctxtTimer = ctxt.ReadElementHeader();
            Caption = ctxtTimer.ReadElementDataTextRef();
            EnableUserEdit = ctxtTimer.ReadElementDataBool();
            Lockable = ctxtTimer.ReadElementDataBool();
            ctxtTimer.ReadElementDataWord(); // skip obsolete data for repetition
            UInt16 iMinCommObj = ctxtTimer.ReadElementDataWord();
            UInt16 nCommObjs = ctxtTimer.ReadElementDataWord();
            ctxtTimer.ReadCommunicationObjects(
                this.VisibleCommunicationObjects, iMinCommObj, nCommObjs);

            LoadImageContext ctxtChild;
            // Reads child headers until ReadElementHeader returns null, which ends the timer area.
            while ((ctxtChild = ctxtTimer.ReadElementHeader()) != null)
            {
                Element child = null;
                ParamDesc desc = ctxtChild.CurrentParamDesc;

                // Only TimerChannel headers become children; any other kind is written to the
                // trace as a warning and skipped.
                if (desc == ParamDesc.TimerChannel)
                    child = new TimerChannel();
                else
                    Trace.WriteLine(string.Format("W#Timer.LoadFromImage: ignoring unexpected child {0}", ctxtChild.CurrentParamDesc));

                if (child != null)
                {
                    // Each child is loaded from its own sub-context before AddChild attaches it to
                    // this timer.
                    child.LoadFromImage(ctxtChild);
                    AddChild(child);
                }
            }
        }
        #endregion

        /// <summary>
        /// Both fields are backing stores for the properties above, starting at true and false in
        /// the constructor.
        /// </summary>
        private bool m_boEnableUserEdit;
        private bool m_boLockable;
    }
}
