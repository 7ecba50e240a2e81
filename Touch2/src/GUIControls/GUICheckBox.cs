using System.Windows.Forms;

namespace GUIControls
{
    /// <summary>
    /// A check box. It covers sdwColumns x sdwRows cells of the page's grid from the cell in
    /// sdwRow, sdwColumn, under a title strip with strCaption unless boSuppressTitle is set.
    /// </summary>
    public class GUICheckBox : CheckBox
    {
        public GUICheckBox()
        {
            Font = GUI.GUI.CreateFont(GUI.FontSizeAndStyle.Small);
            ForeColor = GUI.GUI.clTextColorTitle;
            BackColor = GUI.GUI.clColorBackground;
        }

        public GUICheckBox(Form clForm, string strCaption, int sdwRow, int sdwColumn, int sdwColumns, int sdwRows, bool boSuppressTitle)
            : this()
        {
            Bounds = GUI.GUI.clGetCellRectangle(sdwColumn, sdwRow, sdwColumns, sdwRows);
            if (!boSuppressTitle)
            {
                GUIGroupLabel clTitle = new GUIGroupLabel(Left, Top, Width);
                clTitle.strCaption = strCaption;
                clForm.Controls.Add(clTitle);
            }
        }
    }
}
