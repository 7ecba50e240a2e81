using System;
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// Shows a value: the bus value of its datapoint type (the internal value) times the factor
    /// plus the offset, with bFieldWidth digits and bDecimalPlaces of them after the point,
    /// followed by the suffix. A time of day is held in minutes and shown as hh:mm; any other
    /// value given as an object (e.g. a physical address) is shown as its text.
    /// </summary>
    public class GUIValueView : GUIInteractionUnit
    {
        public delegate void PushedDelegate(GUIValueView clGUIValueView, MouseEventArgs clMouseEventArgs);

        private static PushedDelegate m_PushedEvent;
        public static event PushedDelegate PushedEvent
        {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}

        public DataPointTypeValueView enDatapointType;

        private ValueView m_clValueView;
        private double m_dValue;
        private string m_strValue;

        public GUIValueView(ValueView clValueView, bool boLargeControl, int wTopLeftX, int wTopLeftY)
            : base(clValueView, boLargeControl, wTopLeftX, wTopLeftY)
        {
            m_clValueView = clValueView;
            Width = GUI.csdwInteractionUnitWidth;
            enDatapointType = clValueView.enDatapointType;
        }

        public void SetValue(byte[] abValue)
        {
            SetValueInternal(abValue);
        }

        /// <summary>
        /// The bus value, decoded as GUI.abDoubleToKnxDpt encodes it.
        /// </summary>
        public void SetValueInternal(byte[] abValue)
        {
            switch ((byte)enDatapointType)
            {
                case 1: // DPT 6.010
                    m_dValue = (sbyte)abValue[0];
                    break;
                case 2: // DPT 7.001
                    m_dValue = (abValue[0] << 8) | abValue[1];
                    break;
                case 3: // DPT 8.001
                    m_dValue = (short)((abValue[0] << 8) | abValue[1]);
                    break;
                case 4: // DPT 12.001
                    m_dValue = (uint)((abValue[0] << 24) | (abValue[1] << 16) | (abValue[2] << 8) | abValue[3]);
                    break;
                case 5: // DPT 13.001
                    m_dValue = (abValue[0] << 24) | (abValue[1] << 16) | (abValue[2] << 8) | abValue[3];
                    break;
                case 6: // DPT 9: 0.01 * mantissa * 2^exponent
                    int sdwMantissa = ((abValue[0] & 0x07) << 8) | abValue[1];
                    if ((abValue[0] & 0x80) != 0)
                    {
                        sdwMantissa -= 2048;
                    }
                    m_dValue = 0.01 * sdwMantissa * (1 << ((abValue[0] >> 3) & 0x0F));
                    break;
                case 7: // DPT 14
                    m_dValue = BitConverter.ToSingle(new byte[] { abValue[3], abValue[2], abValue[1], abValue[0] }, 0);
                    break;
                case 8: // DPT 5.00x in percent (view format 0), degrees (1) or as it is
                    m_dValue = abValue[0];
                    if ((byte)m_clValueView.enViewFormat == 0)
                    {
                        m_dValue = Math.Round(m_dValue * 100 / 255);
                    }
                    else if ((byte)m_clValueView.enViewFormat == 1)
                    {
                        m_dValue = Math.Round(m_dValue * 360 / 255);
                    }
                    break;
                default: // DPT 5.010
                    m_dValue = abValue[0];
                    break;
            }
            m_strValue = null;
            Invalidate();
        }

        public void SetValue(double dValue)
        {
            m_dValue = dValue;
            m_strValue = null;
            Invalidate();
        }

        public void SetValue(DateTime stValue)
        {
            SetValue(stValue.TimeOfDay.TotalMinutes);
        }

        /// <summary>
        /// Drawn again only when the text changes, so a view set in its own Paint handler (the
        /// physical address) is not painted over and over.
        /// </summary>
        public void SetValue(object clValue)
        {
            if (clValue.ToString() != m_strValue)
            {
                m_strValue = clValue.ToString();
                Invalidate();
            }
        }

        public void SetInitialValue(float flValue, byte[] abValue)
        {
            SetValue((double)flValue);
        }

        public double dGetInternalValue()
        {
            return m_dValue;
        }

        public double dGetValue()
        {
            return m_dValue * m_clValueView.flFactor + m_clValueView.flOffset;
        }

        public DateTime stGetInternalValue()
        {
            return new DateTime(1, 1, 1).AddMinutes(m_dValue);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            string strValue = m_strValue;
            if (strValue == null)
            {
                if (enDatapointType == DataPointTypeValueView.DPT_TimeOfDay)
                {
                    strValue = stGetInternalValue().ToString("HH:mm");
                }
                else
                {
                    strValue = dGetValue().ToString("F" + m_clValueView.bDecimalPlaces.ToString()).PadLeft(m_clValueView.bFieldWidth) + " " + m_clValueView.strSuffix;
                }
            }
            StringFormat clFormat = new StringFormat();
            clFormat.Alignment = StringAlignment.Center;
            clFormat.LineAlignment = StringAlignment.Center;
            clPaintArgs.Graphics.DrawImage(GUI.clGetSystemBitmap("Functions\\View"), ClientRectangle);
            clPaintArgs.Graphics.DrawString(strValue, GUI.CreateFont(FontSizeAndStyle.Large), new SolidBrush(GUI.clTextColorTitle), ClientRectangle, clFormat);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (m_PushedEvent != null)
            {
                m_PushedEvent(this, e);
            }
        }
    }
}
