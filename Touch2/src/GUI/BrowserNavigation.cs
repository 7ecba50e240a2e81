using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// A web page in the grid area of a page, under the caption of the browser button.
    /// </summary>
    public class BrowserNavigation : BasePage
    {
        public BrowserNavigation(string strCaption, string strUrl)
        {
            Width = cwScreenWidth;
            Height = cwScreenHeight;
            clFirstSubPage = this;
            Text = strCaption;
            Tag = new Configuration.Page();
            WebBrowser clWebBrowser = new WebBrowser();
            clWebBrowser.Bounds = clGetCellRectangle(0, 0, cwFunctionWindowWidth / cwFunctionAndBorderWidth, m_awFunctionPosY.Length);
            Controls.Add(clWebBrowser);
            clWebBrowser.Navigate(strUrl);
            GenerateMainBarControls();
        }
    }
}
