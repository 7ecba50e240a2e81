using System;
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// The two keys of a value setter, in the left and the right third; its value view may sit
    /// in the middle third. A key changes the value of the view by the step size within the
    /// limits and raises ValueChanged; the function ValueUp_ValueDown puts the up key left.
    /// While its lock object is set the keys do nothing. BaseForm.GenerateButtonBitmaps makes
    /// the faces of the keys.
    /// </summary>
    public class GUIValueSetButton : GUIInteractionUnit
    {
        public delegate void CreateDelegate(GUIValueSetButton clGUIValueSetButton);
        public delegate void ValueChangedDelegate(double dValue);

        private static CreateDelegate m_CreateEvent;
        public static event CreateDelegate CreateEvent
        {add {m_CreateEvent += value;} remove {m_CreateEvent -= value;}}

        private static AddInternalObjectDelegate m_AddInternalObjectEvent;
        public static event AddInternalObjectDelegate AddInternalObjectEvent
        {add {m_AddInternalObjectEvent += value;} remove {m_AddInternalObjectEvent -= value;}}

        public event ValueChangedDelegate ValueChanged;

        public ValueSet clValueSet;
        public GUIValueView clGUIValueView;
        /// <summary>
        /// Faces of the left and the right key.
        /// </summary>
        public Bitmap[] aclBitmapsReleased = new Bitmap[2];
        public Bitmap[] aclBitmapsPushed = new Bitmap[2];

        private int m_sdwPushedKey = -1;
        private bool m_boLocked;

        public GUIValueSetButton(ValueSet clValueSet, GUIValueView clGUIValueView, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clValueSet, boLargeControl, wTopLeftX, wTopLeftY)
        {
            this.clValueSet = clValueSet;
            this.clGUIValueView = clGUIValueView;
            Width = GUI.csdwInteractionUnitWidth;
            clGUIValueView.SetValue((double)clValueSet.flInitialValue);
            if ((clValueSet.wObjectReferenceInternal != 0xFFFF) && (m_AddInternalObjectEvent != null))
            {
                m_AddInternalObjectEvent(clValueSet.wObjectReferenceInternal, this);
            }
            if (m_CreateEvent != null)
            {
                m_CreateEvent(this);
            }
        }

        public void SetLock(bool boLocked)
        {
            m_boLocked = boLocked;
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            clPaintArgs.Graphics.Clear(GUI.clColorBackground);
            for (int sdwKey = 0; sdwKey < 2; sdwKey++)
            {
                Bitmap clFace = ((sdwKey == m_sdwPushedKey) && !m_boLocked) ? aclBitmapsPushed[sdwKey] : aclBitmapsReleased[sdwKey];
                if (clFace != null)
                {
                    clPaintArgs.Graphics.DrawImage(clFace, sdwKey * (Width - Width / 3), 0);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_sdwPushedKey = (e.X < Width / 3) ? 0 : ((e.X >= Width - Width / 3) ? 1 : -1);
            if ((m_sdwPushedKey >= 0) && !m_boLocked)
            {
                GUI.Beep();
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if ((m_sdwPushedKey >= 0) && !m_boLocked)
            {
                bool boUp = (m_sdwPushedKey == 0) == (clValueSet.clButton.enFunction == ButtonFunction.ValueUp_ValueDown);
                double dValue = clGUIValueView.dGetInternalValue() + (boUp ? clValueSet.flStepSize : -clValueSet.flStepSize);
                dValue = Math.Max(clValueSet.flLowerLimit, Math.Min(clValueSet.flUpperLimit, dValue));
                clGUIValueView.SetValue(dValue);
                if (ValueChanged != null)
                {
                    ValueChanged(dValue);
                }
            }
            m_sdwPushedKey = -1;
            Invalidate();
        }
    }
}
