/*
 * Draws a configured push button, whole or split into two halves, and reports presses and
 * releases. The constructor registers one state machine instance per half through the static
 * AddStateMachineInstance hook, so that hook must be added before buttons are built. SetLock,
 * SetSceneState and OnButtonObjectUpdate only store state and call Invalidate. Draw reads that
 * state to pick each half's face bitmap and symbol. Mouse down records which half was hit, beeps
 * and raises the static PushedEvent, and mouse up clears the pushed state and raises
 * ReleasedEvent; both events fire only when the state machine instance is not 0xFFFF.
 */
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// A configured button: one button, or a pair of buttons side by side for the two-button
    /// philosophy. Its face shows the on or off symbol by the state of its object, or its
    /// caption in the text view modes. Pushes and releases of buttons with a state machine
    /// instance are passed on through PushedEvent and ReleasedEvent.
    /// </summary>
    public class GUIButton : GUIInteractionUnit
    {
        public delegate void PushedDelegate(GUIButton clGUIButton, MouseEventArgs clMouseEventArgs);
        public new delegate void ReleasedDelegate(GUIButton clGUIButton, MouseEventArgs clMouseEventArgs);

        private static PushedDelegate m_PushedEvent;
        public static event PushedDelegate PushedEvent
        {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}

        private static ReleasedDelegate m_ReleasedEvent;
        public static new event ReleasedDelegate ReleasedEvent
        {add {m_ReleasedEvent += value;} remove {m_ReleasedEvent -= value;}}

        private static AddStateMachineInstanceDelegate m_AddStateMachineInstance;
        public static event AddStateMachineInstanceDelegate AddStateMachineInstance
        {add {m_AddStateMachineInstance += value;} remove {m_AddStateMachineInstance -= value;}}

        private TButton m_clButton;
        /// <summary>
        /// Either 1 or 2; Draw and OnMouseDown both divide the width by it.
        /// </summary>
        private int m_sdwButtons;
        private bool m_boPushed;
        /// <summary>
        /// Half under the last mouse down: 0 is the left half or the only button, 1 is the right
        /// half.
        /// </summary>
        private int m_sdwPushedButton;
        private bool m_boOn;
        private bool m_boLocked;
        private VisualStateInterface.SceneInformation m_enSceneInformation;

        public GUIButton(TButton clButton, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clButton, boLargeControl, wTopLeftX, wTopLeftY)
        {
            m_clButton = clButton;
            Width = GUI.csdwInteractionUnitWidth;
            m_sdwButtons = (clButton.enControlPhilosophy == ButtonControlPhilosophy.TwoButtons) ? 2 : 1;
            // In text view modes Draw writes the caption on the face itself, so the base title is
            // suppressed.
            boSuppressTitle = !boIconMode(clButton.enViewMode);
            if ((clButton.wStateMachineInstance != 0xFFFF) && (m_AddStateMachineInstance != null))
            {
                for (int sdwButton = 0; sdwButton < m_sdwButtons; sdwButton++)
                {
                    // Instances are numbered in a row: a pair configured with instance 10
                    // registers 10 for the left half and 11 for the right.
                    m_AddStateMachineInstance(clButton.wStateMachineInstance + sdwButton, this);
                }
            }
        }

        /// <summary>
        /// View modes that show a symbol; the others show the caption on the face.
        /// </summary>
        public static bool boIconMode(ViewMode enViewMode)
        {
            return (enViewMode == ViewMode.ViewModeIcon) || (enViewMode == ViewMode.Image) ||
                (enViewMode == ViewMode.SINGLE_ICON) || (enViewMode == ViewMode.IconOnly);
        }

        public void SetLock(bool boLocked)
        {
            m_boLocked = boLocked;
            Invalidate();
        }

        /// <summary>
        /// A scene button looks pushed while its scene is being stored.
        /// </summary>
        public void SetSceneState(VisualStateInterface.SceneInformation enSceneInformation)
        {
            m_enSceneInformation = enSceneInformation;
            Invalidate();
        }

        /// <summary>
        /// The state object of the button: a value other than 0 shows it on.
        /// </summary>
        public void OnButtonObjectUpdate(byte bObjectNr, byte[] abObjectValue)
        {
            // Only the first byte counts, and bObjectNr is not used.
            m_boOn = (abObjectValue[0] != 0);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            for (int sdwButton = 0; sdwButton < m_sdwButtons; sdwButton++)
            {
                string strState = "Released";
                // With width 100 and two buttons the halves start at x 0 and x 50, each 50 wide.
                Rectangle clRectangle = new Rectangle(sdwButton * Width / m_sdwButtons, 0, Width / m_sdwButtons, Height);
                // Locked wins over pushed, and a scene being stored shows every half pushed at
                // once.
                if (m_boLocked)
                {
                    strState = "Locked";
                }
                else if ((m_boPushed && (m_sdwPushedButton == sdwButton)) || (m_enSceneInformation == VisualStateInterface.SceneInformation.StoringStart))
                {
                    strState = "Pushed";
                }
                clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\OneButton\\Btn" + (m_boOn ? "On" : "Off") + strState), clRectangle);
                // The right half of a pair always shows the off symbol and the left half always
                // shows the on symbol; a single button follows its state.
                ushort wSymbol = ((sdwButton == 1) || ((m_sdwButtons == 1) && !m_boOn)) ? m_clButton.wSymbolButtonOffFileRef : m_clButton.wSymbolButtonOnFileRef;
                Bitmap clSymbol = GUI.clGetSymbol(wSymbol);
                if (boIconMode(m_clButton.enViewMode) && (clSymbol != null))
                {
                    clPaintArgs.Graphics.DrawImage(clSymbol, clRectangle.X + (clRectangle.Width - clSymbol.Width) / 2, (Height - clSymbol.Height) / 2);
                }
            }
            // The caption is centred over the whole control, across both halves, and its colour
            // follows the pushed flag only.
            if (boSuppressTitle)
            {
                StringFormat clFormat = new StringFormat();
                clFormat.Alignment = StringAlignment.Center;
                clFormat.LineAlignment = StringAlignment.Center;
                clPaintArgs.Graphics.DrawString(Text, GUI.CreateFont(FontSizeAndStyle.Large),
                    new SolidBrush(m_boPushed ? GUI.clTextColorOffPushed : GUI.clTextColorOffReleased), ClientRectangle, clFormat);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            GUI.Beep();
            m_boPushed = true;
            // Maps the click to a half: with width 100 and two buttons, x 70 gives 70 * 2 / 100 =
            // 1; with one button any x inside gives 0.
            m_sdwPushedButton = e.X * m_sdwButtons / Width;
            Invalidate();
            if ((m_clButton.wStateMachineInstance != 0xFFFF) && (m_PushedEvent != null))
            {
                m_PushedEvent(this, e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Cleared wherever the mouse is released, so the face always returns to released.
            m_boPushed = false;
            Invalidate();
            if ((m_clButton.wStateMachineInstance != 0xFFFF) && (m_ReleasedEvent != null))
            {
                m_ReleasedEvent(this, e);
            }
        }
    }
}
