/*
 * Lays out twelve GUIGenericButton keys on a form in a grid three columns wide, and routes the
 * MouseUp of each key to one handler. The handler takes the key's caption as the text to type into
 * the form's active text box, so changing the delimiter key's caption through enDelimiterSign
 * changes what that key types; "<" deletes instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
    /// <summary>
    /// Keys 0 to 9, a delimiter and a backspace on a form, 3 keys wide and 4 high from
    /// clLocation. A key types into the text box that has the focus each time it is released
    /// (a quick second push gives no Click); the keys take no focus.
    /// </summary>
    public class NumericalKeyboard
    {
        public enum DelimiterSign
        {
            Colon,
            DecimalPoint
        }

        /// <summary>
        /// Keys in row order, three per row: "789", "456", "123", ".0&lt;". The '.' key becomes the
        /// delimiter key and '&lt;' the backspace.
        /// </summary>
        private const string m_cstrKeys = "789456123.0<";
        private Form m_clForm;
        private GUIGenericButton m_clDelimiterKey;
        private DelimiterSign m_enDelimiterSign;

        public NumericalKeyboard(Form clForm, Point clLocation)
        {
            m_clForm = clForm;
            Bitmap clKeyReleased = GUI.GUI.clGetSystemBitmap("Keyboard\\KeyReleased");
            Bitmap clKeyPushed = GUI.GUI.clGetSystemBitmap("Keyboard\\KeyPushed");
            for (int sdwKey = 0; sdwKey < m_cstrKeys.Length; sdwKey++)
            {
                // The key goes in column sdwKey % 3 and row sdwKey / 3, with 2 pixels between
                // keys. For example, key 10 ('0') lies in column 1, row 3.
                GUIGenericButton clKey = new GUIGenericButton(clKeyReleased, clKeyPushed,
                    new Point(clLocation.X + (sdwKey % 3) * (clKeyReleased.Width + 2), clLocation.Y + (sdwKey / 3) * (clKeyReleased.Height + 2)), false);
                clKey.strCaption = m_cstrKeys[sdwKey].ToString();
                clKey.MouseUp += new MouseEventHandler(clKey_MouseUp);
                clForm.Controls.Add(clKey);
                if (m_cstrKeys[sdwKey] == '.')
                {
                    m_clDelimiterKey = clKey;
                }
            }
            // Must come after the loop, which sets m_clDelimiterKey.
            enDelimiterSign = DelimiterSign.DecimalPoint;
        }

        public DelimiterSign enDelimiterSign
        {
            get { return m_enDelimiterSign; }
            set
            {
                m_enDelimiterSign = value;
                m_clDelimiterKey.strCaption = (value == DelimiterSign.Colon) ? ":" : ".";
            }
        }

        private void clKey_MouseUp(object sender, MouseEventArgs e)
        {
            // Nothing is typed unless a text box holds the form's focus.
            TextBox clTextBox = m_clForm.ActiveControl as TextBox;
            if (clTextBox == null)
            {
                return;
            }
            string strKey = ((GUIGenericButton)sender).strCaption;
            if (strKey != "<")
            {
                // Replaces the selection, or inserts at the caret when nothing is selected.
                clTextBox.SelectedText = strKey;
            }
            else if (clTextBox.SelectionLength > 0)
            {
                clTextBox.SelectedText = "";
            }
            else if (clTextBox.SelectionStart > 0)
            {
                // Backspace without a selection deletes the character before the caret: "12:3"
                // with the caret at 3 becomes "123" with the caret at 2. Setting Text moves the
                // caret, so it is set back here.
                int sdwPosition = clTextBox.SelectionStart - 1;
                clTextBox.Text = clTextBox.Text.Remove(sdwPosition, 1);
                clTextBox.SelectionStart = sdwPosition;
            }
        }
    }
}
