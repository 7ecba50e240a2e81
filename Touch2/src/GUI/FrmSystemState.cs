/*
 * Shows a read-only, scrollable text with the managed memory in use, followed by one line per file
 * under the commissioning directory and its subdirectories.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// The state of the system: the memory in use and the files of the image with their size
    /// and date.
    /// </summary>
    public class FrmSystemState : BasePage
    {
        public FrmSystemState(Page clPage)
        {
            Width = cwScreenWidth;
            Height = cwScreenHeight;
            clFirstSubPage = this;
            Tag = clPage;
            Text = clGeneralSettings.strCaptionSystemInfoButton;

            TextBox clStateTextBox = new TextBox();
            clStateTextBox.Multiline = true;
            clStateTextBox.ReadOnly = true;
            clStateTextBox.ScrollBars = ScrollBars.Vertical;
            clStateTextBox.Font = CreateFont(FontSizeAndStyle.Small);
            // The text box spans the whole grid: 3 columns by 4 rows in landscape (672 / 224) and
            // 2 by 6 in portrait (448 / 224).
            clStateTextBox.Bounds = clGetCellRectangle(0, 0, cwFunctionWindowWidth / cwFunctionAndBorderWidth, m_awFunctionPosY.Length);
            clStateTextBox.Text = "Memory: " + GC.GetTotalMemory(false).ToString() + " bytes\r\n";
            foreach (FileInfo clFile in new DirectoryInfo(cstrCommissioningDirectory).GetFiles("*", SearchOption.AllDirectories))
            {
                // The directory prefix is cut off, so the path keeps its leading separator; the
                // size in bytes and the write time follow, separated by tabs.
                clStateTextBox.Text += clFile.FullName.Substring(cstrCommissioningDirectory.Length) + "\t" + clFile.Length.ToString() + "\t" + clFile.LastWriteTime.ToString() + "\r\n";
            }
            Controls.Add(clStateTextBox);
            GenerateMainBarControls();
        }
    }
}
