/*
 * Models a picture element on a function page whose width and height are counted in grid cells,
 * and whose largest allowed size depends on where it sits in the page's button grid.
 * GetMaxWidthHeight works out that limit from the page orientation, the button order, whether the
 * shortcut bar is shown, and the element's position among its visible siblings. The Width and
 * Height setters, Check and FilterEnumValues all use that limit. The setters call
 * ReportPropertyOutOfRange and then store the value if that call returns. CreateImage writes the
 * same field sequence that LoadFromImage reads back.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.Serialization;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using ICSharpCode.SharpZipLib.Zip;
using CabLib;


using Ixlavik.TouchPanel2V20.BusinessLogic.Interfaces;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    [Serializable]
    [LocalizedText("ElementClass_PictureBox")]
    [UIImage(UIElementImageIndex.PictureBox)]
    public class PictureBox : VisualElement
    {
        /// <summary>
        /// Both dimensions start at Size1, the same value as their DefaultValue attributes.
        /// </summary>
        public PictureBox()
        {
            m_enWidth = PictureWidth.Size1;
            m_enHeight = PictureHeight.Size1;
        }

        [DisplayOrder(300)]
        [LocalizedText("ElementPictureBox_Picture", "1|PropCategory_Appearance")]
        public PageImgRef Picture
        {
            get
            {
                return m_clPicture;
            }

            set
            {
                // Assigning the value already held raises no PropertyChanged notification.
                if (value != m_clPicture)
                {
                    PageImgRef clOldValue = m_clPicture;
                    m_clPicture = value;
                    PropertyChanged("Picture", clOldValue, m_clPicture);
                }
            }
        }

        private PageImgRef m_clPicture;

        [LocalizedText("ElementPictureBox_Width", "1|PropCategory_Appearance")]
        [DisplayOrder(200)]
        [DefaultValue(PictureWidth.Size1)]
        public PictureWidth Width
        {
            get
            {
                return m_enWidth;
            }

            set
            {
                if (value != m_enWidth)
                {
                    // MaxWidth is worked out again from the current grid position on every check.
                    // For example, take a landscape page with no shortcut bar and RightThenDown
                    // order: at position 4 the limit is 3 - 4 % 3 = 2, so any width numerically
                    // above 2 is reported.
                    if ((byte)value < 1 || (byte)value > MaxWidth)
                    {
                        ReportPropertyOutOfRange("Width", value);
                    }
                    PictureWidth enOldValue = m_enWidth;
                    m_enWidth = value;
                    PropertyChanged("Width", enOldValue, m_enWidth);
                }
            }
        }

        private PictureWidth m_enWidth;

        /// <summary>
        /// Hidden from the property grid. Each read runs the full grid calculation and discards the
        /// height result.
        /// </summary>
        [Browsable(false)]
        public byte MaxWidth
        {
            get
            {
                byte dummy;
                byte width;
                GetMaxWidthHeight(out width, out dummy);
                return width;
            }
        }

        [DisplayOrder(210)]
        [LocalizedText("ElementPictureBox_Height", "1|PropCategory_Appearance")]
        [DefaultValue(PictureHeight.Size1)]
        public PictureHeight Height
        {
            get
            {
                return m_enHeight;
            }

            set
            {
                if (value != m_enHeight)
                {
                    if ((byte)value < 1 || (byte)value > MaxHeight)
                    {
                        ReportPropertyOutOfRange("Height", value);
                    }
                    PictureHeight enOldValue = m_enHeight;
                    m_enHeight = value;
                    PropertyChanged("Height", enOldValue, m_enHeight);
                }
            }
        }

        private PictureHeight m_enHeight;

        /// <summary>
        /// Mirrors MaxWidth: each read recomputes the grid limits and keeps only the height.
        /// </summary>
        [Browsable(false)]
        public byte MaxHeight
        {
            get
            {
                byte dummy;
                byte height;
                GetMaxWidthHeight(out dummy, out height);
                return height;
            }
        }


        /// <summary>
        /// Only the upper limits are checked here. An oversized picture is reported as
        /// InconsistentData, with the page caption and element caption in the default language,
        /// followed by the actual and maximum sizes.
        /// </summary>
        public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
        {
            base.Check(clResult, enOptions);

            byte maxWidth;
            byte maxHeight;
            GetMaxWidthHeight(out maxWidth, out maxHeight);

            if ((byte)this.Width > maxWidth || (byte)this.Height > maxHeight)
            {
                clResult.ReportError(
                    CheckSeverity.InconsistentData,
                    this,
                    String.Format(ResourceFactory.ResFactory.ResourceManager.GetString("Check_PictureBoxTooBig"),
                                  this.Root.Device.TextResourceManager.GetText(this.Page.Caption, C.LANG_DEFAULT),
                                  this.Root.Device.TextResourceManager.GetText(this.Caption, C.LANG_DEFAULT),
                                  (byte)this.Width, (byte)this.Height, 
                                  maxWidth, maxHeight));
            }

        }


        /// <summary>
        /// bytesWritten comes back from the header write and is passed to PatchElementSize, which
        /// fills in the size once all data is written. The field order must match LoadFromImage.
        /// </summary>
        public override void CreateImage(CreateImageContext ctxt)
        {
            InvalidateCommunicationObjectIndexes();

            ushort bytesWritten = ctxt.WriteElementHeader(0, ParamDesc.PictureBox);

            ctxt.WriteElementData(this.Caption);
            ctxt.WriteElementData(this.Visible);

            ctxt.WriteElementData((ushort)m_enWidth);
            ctxt.WriteElementData((ushort)m_enHeight);

            // These two 0xFFFF words keep the layout fixed; LoadFromImage skips them as 4 bytes.
            ctxt.WriteElementData((ushort)0xFFFF);      // unused default
            ctxt.WriteElementData((ushort)0xFFFF);      // unused visible
            ctxt.WriteElementData(this.Picture);

            ctxt.PatchElementSize(bytesWritten);
        }

        /// <summary>
        /// Width and height are assigned to the fields directly, so loading triggers neither range
        /// reports nor PropertyChanged. Caption, Visible and Picture go through their setters.
        /// </summary>
        public override void LoadFromImage(LoadImageContext ctxt)
        {
            this.Caption = ctxt.ReadElementDataTextRef();
            this.Visible = ctxt.ReadElementDataBool();

            m_enWidth = (PictureWidth)ctxt.ReadElementDataWord();
            m_enHeight = (PictureHeight)ctxt.ReadElementDataWord();

            ctxt.Skip(4);       // skip unused default/visible
            this.Picture = ctxt.ReadElementDataPageImgRef();
        }

        /// <summary>
        /// For PictureWidth and PictureHeight, only the first MaxWidth or MaxHeight entries are
        /// kept, in the order the values are given. For example, with MaxWidth 2, indexes 0 and 1
        /// remain. Any other enum type passes through unchanged.
        /// </summary>
        public override TypeConverter.StandardValuesCollection FilterEnumValues(Type clEnumType, TypeConverter.StandardValuesCollection clValues)
        {
            TypeConverter.StandardValuesCollection enumValues = clValues;

            if (clEnumType == typeof(PictureWidth))
            {
                ArrayList filteredValues = new ArrayList(MaxWidth);
                // The loop condition reads MaxWidth, so the grid position is recalculated on every
                // pass.
                for (byte i = 0; i < MaxWidth; ++i)
                {
                    filteredValues.Add(enumValues[i]);
                }
                enumValues = new TypeConverter.StandardValuesCollection(filteredValues);
            }
            else if (clEnumType == typeof(PictureHeight))
            {
                ArrayList filteredValues = new ArrayList(MaxHeight);
                for (byte i = 0; i < MaxHeight; ++i)
                {
                    filteredValues.Add(enumValues[i]);
                }
                enumValues = new TypeConverter.StandardValuesCollection(filteredValues);
            }

            return enumValues;
        }


        /// <summary>
        /// Gives the number of cells from the element's grid position to the right and bottom edges
        /// of the page grid. The defaults of 3 and 4 remain when there is no parent or root, or
        /// when the element is not found on the page.
        /// </summary>
        private void GetMaxWidthHeight(out byte bMaxWidth, out byte bMaxHeight)
        {
            bMaxWidth = 3;
            bMaxHeight = 4;

            // access stuff multiple times cause parent or root could become null anytime (see adding to queue)

            if (this.Parent == null)
            { return; }

            Root clRoot = this.Parent.Root;
            if (clRoot == null) { return; }

            ButtonOrder enButtonOrder = clRoot.GeneralSettings.ButtonOrder;
            bool boLandscape = clRoot.GeneralSettings.OrientationIsLandscape;

            Element clContainer;
            // Inside a Container, the Container's position on the page is what counts.
            if (this.Parent is Container)
                clContainer = this.Parent;
            else
                clContainer = this;

            // The direct cast requires the container's parent to be a FunctionPage.
            FunctionPage clFunctionPage = (FunctionPage)clContainer.Parent;          // ASSUMPTION: PictureBox's parent always FunctionPage

            int iOrderPos = 0;
            bool found = false;
            // iOrderPos ends as the count of visible, non-shortcut-bar siblings that come before
            // the container, so the first cell gets 0.
            foreach (VisualElement e in clFunctionPage.Children)             // work out order pos of PictureBox (1 based--from top left)
            {
                if (!(e is ShortcutBar))        // ignore the shortcutbar
                {
                    // Hidden elements take no cell and do not shift later positions.
                    if (e.Visible)
                    {
                        if (e == clContainer)
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            iOrderPos++;
                        }
                    }
                }
            }

            // This happens, for example, when the container itself is invisible; the defaults then
            // stay.
            if (!found)
            { return; }

            if (boLandscape)       // landscape
            {
                if (clFunctionPage.ShortcutBarVisible)
                {
                    // shortcutbar takes right-most cell
                    // up to 8 buttons
                    // 3x3
                    if (enButtonOrder == ButtonOrder.RightThenDown)
                    {
                        // This is a 3x3 grid filled row by row, with column pos % 3 and row pos /
                        // 3. For position 4: width 3 - 1 = 2, height 3 - 1 = 2. The % 3 on the row
                        // wraps later positions, so position 9 gets height 3 again.
                        bMaxWidth = (byte)(3 - (iOrderPos % 3));
                        bMaxHeight = (byte)(3 - ((iOrderPos / 3) % 3));
                    }
                    else // DownThenRight
                    {
                        // Filled column by column with 3 rows: column pos / 3, row pos % 3.
                        bMaxWidth = (byte)(3 - ((iOrderPos / 3) % 3));
                        bMaxHeight = (byte)(3 - (iOrderPos % 3));
                    }
                }
                else
                {
                    // 9 buttons
                    // 3x4
                    if (enButtonOrder == ButtonOrder.RightThenDown)
                    {
                        // This is 3 columns by 4 rows, row by row. For position 7: width 3 - 1 =
                        // 2, height 4 - 2 = 2.
                        bMaxWidth = (byte)(3 - (iOrderPos % 3));
                        bMaxHeight = (byte)(4 - ((iOrderPos / 3) % 4));
                    }
                    else // DownThenRight
                    {
                        // Filled column by column with 4 rows each. For position 5: column 1 gives
                        // width 2, row 1 gives height 3.
                        bMaxWidth = (byte)(3 - ((iOrderPos / 4) % 3));
                        bMaxHeight = (byte)(4 - (iOrderPos % 4));
                    }
                }
            }
            else       // portrait
            {
                if (clFunctionPage.ShortcutBarVisible)
                {
                    // shortcutbar takes lowest cell
                    // up to 10 buttons
                    // 2x5
                    if (enButtonOrder == ButtonOrder.RightThenDown)
                    {
                        // This is 2 columns by 5 rows, row by row. For position 3: width 2 - 1 =
                        // 1, height 5 - 1 = 4.
                        bMaxWidth = (byte)(2 - (iOrderPos % 2));
                        bMaxHeight = (byte)(5 - ((iOrderPos / 2) % 5));
                    }
                    else // DownThenRight
                    {
                        // For position 6: column 6 / 5 = 1 gives width 1, row 6 % 5 = 1 gives
                        // height 4.
                        bMaxWidth = (byte)(2 - ((iOrderPos / 5) % 2));
                        bMaxHeight = (byte)(5 - (iOrderPos % 5));
                    }
                }
                else
                {
                    // 12 buttons
                    // 2x6
                    if (enButtonOrder == ButtonOrder.RightThenDown)
                    {
                        // This is 2 columns by 6 rows, row by row. For position 4: width 2, height
                        // 6 - 2 = 4.
                        bMaxWidth = (byte)(2 - (iOrderPos % 2));
                        bMaxHeight = (byte)(6 - ((iOrderPos / 2) % 6));
                    }
                    else // DownThenRight
                    {
                        // For position 7: column 7 / 6 = 1 gives width 1, row 7 % 6 = 1 gives
                        // height 5.
                        bMaxWidth = (byte)(2 - ((iOrderPos / 6) % 2));
                        bMaxHeight = (byte)(6 - (iOrderPos % 6));
                    }

                }
            }
        }

        #region Serialization


        /// <summary>
        /// All state is restored by the base deserialization constructor.
        /// </summary>
        protected PictureBox(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
            // nothing to do
        }

        #endregion
    }
}
