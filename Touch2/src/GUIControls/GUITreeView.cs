using System.Windows.Forms;

namespace GUIControls
{
    /// <summary>
    /// A tree of folders and files. It covers sdwColumns x sdwRows cells of the page's grid from the cell in
    /// sdwRow, sdwColumn, under a title strip with strCaption unless boSuppressTitle is set.
    /// </summary>
    public class GUITreeView : TreeView
    {
        public GUITreeView(Form clForm, string strCaption, int sdwRow, int sdwColumn, int sdwColumns, int sdwRows, bool boSuppressTitle)
        {
            Bounds = GUI.GUI.clGetCellRectangle(sdwColumn, sdwRow, sdwColumns, sdwRows);
            Font = GUI.GUI.CreateFont(GUI.FontSizeAndStyle.Small);
            ForeColor = GUI.GUI.clTextColorTitle;
            BackColor = GUI.GUI.clColorBackground;
            if (!boSuppressTitle)
            {
                GUIGroupLabel clTitle = new GUIGroupLabel(Left, Top, Width);
                clTitle.strCaption = strCaption;
                clForm.Controls.Add(clTitle);
            }
        }
    }
}
