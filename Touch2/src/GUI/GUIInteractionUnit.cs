/*
 * Base control for touch-panel interaction units. The configuration constructor takes the caption,
 * size and position from a Configuration.InteractionUnit kept in Tag, then hands the new control
 * to the external-object subscribers. Painting is split into the virtual Draw and DrawBackground,
 * which subclasses override; the base draws only a title strip with the caption. Presses reset the
 * program's stand-by timer, releases raise the static ReleasedEvent, and Ctrl+Alt+Delete calls
 * Program.Exit. The static events are shared by every instance, so one subscription sees all
 * units.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    public class GUIInteractionUnit : Control
    {
        /// <summary>
        /// Chooses the large or normal height in the configuration constructor; the width is the
        /// same either way.
        /// </summary>
        public bool boLargeControl;
 
        /// <summary>
        /// When true, DrawBackground skips the title strip and the caption.
        /// </summary>
        public bool  boSuppressTitle;
        public ushort wElementID; // unique over all GUI pages (forms)


        // delegation types
        public delegate void AddExternalObjectDelegate(int wObjectNr, object clObject);
        public delegate void AddInternalObjectDelegate(int wObjectNr, object clObject);
        public delegate void AddStateMachineInstanceDelegate(int sdwStateMachineInstance, object clObject);
  

        /// <summary>
        /// Static, so its subscriber list is shared by all instances; the constructor invokes it
        /// only when wObjectReferenceExternal is not 0xFFFF.
        /// </summary>
        private static AddExternalObjectDelegate m_AddExternalObjectEvent;
        public static event AddExternalObjectDelegate AddExternalObjectEvent
        {add {m_AddExternalObjectEvent += value;} remove {m_AddExternalObjectEvent -= value;}}

        public delegate void ReleasedDelegate(GUIInteractionUnit clGUIInteractionUnit, MouseEventArgs clMouseEventArgs);


        private static ReleasedDelegate m_ReleasedEvent;
        public static event ReleasedDelegate ReleasedEvent
        {add {m_ReleasedEvent += value;} remove {m_ReleasedEvent -= value;}}

        // default constructor
        public GUIInteractionUnit()
        {
        }

        /// <summary>
        /// The subscriber call comes last, after Size and Location are set, so handlers see the
        /// final geometry; with no subscriber nothing is called.
        /// </summary>
        public GUIInteractionUnit(
            Configuration.InteractionUnit  clConfigInteractionUnit,
            bool boLargeControl,
            int  wTopLeftX,
            int  wTopLeftY)
        {
            Tag = clConfigInteractionUnit;
            Text = clConfigInteractionUnit.strCaption;
            this.boLargeControl = boLargeControl;
            int wHeight;

            if (this.boLargeControl)
            {
                wHeight = GUI.cwFunctionAndBorderLargeHeight;
            } else
            {
                wHeight = GUI.cwFunctionAndBorderHeight;
            }
            
            Size = new Size(GUI.cwFunctionAndBorderWidth, wHeight);

            Location = new System.Drawing.Point(wTopLeftX, wTopLeftY);
            // call GUI constructors
            if (clConfigInteractionUnit.wObjectReferenceExternal != 0XFFFF)
            {
                // call application provided GUI constructor
                if (m_AddExternalObjectEvent != null)
                {
                    m_AddExternalObjectEvent(clConfigInteractionUnit.wObjectReferenceExternal, this);
                }
                
            }
        }
        /// <summary>
        /// base.OnPaint runs first, so Paint event handlers draw before Draw; passing true makes
        /// the subclass Draw methods copy only the clip rectangle from their images.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Draw(e, true);
        }

        /// <summary>
        /// Replaces the default background erase, so nothing is cleared unless DrawBackground
        /// paints it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            DrawBackground(pevent);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Control, Alt and Delete must all be down, and the check runs only while this control
            // has keyboard focus.
            if (e.Control && e.Alt && (e.KeyCode == Keys.Delete))
            {
                Program.Exit();
            }
        }

        public virtual void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
        }

        public virtual void DrawBackground(PaintEventArgs clPaintArgs)
        {
            if (!boSuppressTitle) // dlg shows no title
            {
                System.Drawing.Color clTitleColor = GUI.clTextColorTitle;
                System.Drawing.Font clLabelFont = GUI.CreateFont(FontSizeAndStyle.Small);
                System.Drawing.StringFormat clLabelFormat = new System.Drawing.StringFormat();
                System.Drawing.Rectangle clTitleRect = new System.Drawing.Rectangle(
                    0,
                    0,
                    GUI.clInteractionUnitTitle.Width,
                    GUI.clInteractionUnitTitle.Height);
                // The title image is placed at the control's Location, shifted down by
                // csdwBgndOffsetY, and copied unscaled from its full area.
                System.Drawing.Rectangle clDestinationRect = new System.Drawing.Rectangle(
                    Location.X,
                    Location.Y + GUI.csdwBgndOffsetY,
                    GUI.clInteractionUnitTitle.Width,
                    GUI.clInteractionUnitTitle.Height);
                clPaintArgs.Graphics.DrawImage(
                    GUI.clInteractionUnitTitle,
                    clDestinationRect,
                    clTitleRect,
                    GraphicsUnit.Pixel);
                clLabelFormat.LineAlignment = System.Drawing.StringAlignment.Far;
                // The text box ends at Location.Y + csdwTextPosY and is 1.8 small-font sizes tall,
                // and far line alignment pins the caption to its bottom edge. For example,
                // csdwFontSizeSmall 11 gives height (int)19.8 = 19 and top Location.Y - 19 +
                // csdwTextPosY. The box is indented by csdwTextPosX on both sides.
                System.Drawing.Rectangle clRect = new System.Drawing.Rectangle(
                    Location.X + GUI.csdwTextPosX,
                    Location.Y - (int)(1.8 * GUI.csdwFontSizeSmall) + GUI.csdwTextPosY,
                    GUI.clInteractionUnitTitle.Width - (2 * GUI.csdwTextPosX),
                    (int)(1.8 * GUI.csdwFontSizeSmall));

                clPaintArgs.Graphics.DrawString(
                    this.Text,
                    clLabelFont,
                    new System.Drawing.SolidBrush(clTitleColor),
                    clRect,
                    clLabelFormat);
            }
        }

        /// <summary>
        /// Runs for every subclass that calls base.OnMouseDown, so any touch on a unit resets the
        /// stand-by timer.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            Program.ResetStandByTimer();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Raised after base.OnMouseUp, so MouseUp handlers run first; the mouse args may be
            // null when a subclass calls OnMouseUp(null).
            if (m_ReleasedEvent != null)
            {
                m_ReleasedEvent(this, e);
            }
        }
    }
}
