using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Base class for elements which are visualized on appearances.
    /// </summary>
    [Serializable, LocalizedText("ElementClass_VisualElement")]
    public abstract class VisualElement : Element
    {
        /// <summary>
        /// Visible of the element.
        /// </summary>
        private bool m_boVisible;

        /// <summary>
        /// Elements start visible; unlike Page, changing this does not touch any navigation button.
        /// </summary>
        protected VisualElement()
        {
            this.m_boVisible = true;
        }

        /// <summary>
        /// Visible of the element.
        /// </summary>
        [DefaultValue(true), LocalizedText("Element_Visible", "1|PropCategory_Appearance"), DisplayOrder(120)]
        public bool Visible
        {
            get
            {
                return m_boVisible;
            }
            set
            {
                if (value != m_boVisible)
                {
                    // The first argument is false here, while Page passes true, because this
                    // setter changes nothing besides the element itself.
                    ParentUndoUnit trans = StartUndoTransaction(false, null);
                    try
                    {
                        bool boOld = m_boVisible;
                        m_boVisible = value;

                        PropertyChanged("Visible", boOld, m_boVisible);


                        EndUndoTransaction(trans, true);
                    }
                    catch (Exception)
                    {
                        EndUndoTransaction(trans, false);
                        throw;
                    }
                }
            }
        }
#region settings
        /// <summary>
        /// returns the parent page of this element
        /// </summary>
         [Browsable(false)]
        public Page Page
        {
            get
            {
                Element clPage = Parent;
                // This walks up through containers to the nearest Page and returns null if there
                // is none above the element.
                while (clPage != null && !(clPage is Page))
                {
                    clPage = clPage.Parent;
                }
                return (Page)clPage;
            }
        }
#endregion

        /// <summary>
        /// Sets caption for the element if different caption is needed than default one.
        /// </summary>
        public override void InitializeCaption()
        {
            Root clRoot = Root;
            if (clRoot == null)
            {
                return;
            }
            if (clRoot.Device == null)
            {
                return;
            }

            // shortcut bar doesn't have any caption
            if (this is ShortcutBar)
            {
                return;
            }
            // no caption for buttons of control groups
            if (Parent is Container)
            {
                return;
            }

            TextResourceManager clTextMan = clRoot.Device.TextResourceManager;
            if (clTextMan == null)
            {
                return;
            }

            String strCaption = GetStdCaption(clTextMan, UniquenessRule.Global);
            this.Caption = clTextMan.FindOrAddTextResource(strCaption);
        }

        #region Serialization

        protected VisualElement(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
        }

        #endregion // Serialization
    }
}
