/*
 * Lists batch files from the USB stick in a tree view and runs the selected one through the
 * command interpreter, but only if it passes an encoding check. The constructor builds the icon
 * list, the execute button and the tree view. It then hands the tree to a FileBrowser, which fills
 * it and expands nodes as the user selects them. On a click, the selected node's display path
 * becomes a device path by swapping the root caption, is checked, and is started with "cmd /C".
 * Every failure ends in a message box rather than an exception.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Global;
using System.Diagnostics;
using Microsoft.WindowsCE.Forms;
using Configuration;
using DeviceSettings;
using GUIControls;
using Configuration.EventLogging;
using Configuration.Database;
using Timing;

namespace GUI
{
    /// <summary>
    /// Shows the script files of the USB stick and executes the selected one.
    /// </summary>
    public class FrmScriptExecute : BasePage
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds two 24x24 icons loaded from the form's resources. The tree view uses this list,
        /// with index 0 as the default node icon.
        /// </summary>
        private ImageList m_clIconList;
        private GUIButton m_clButtonScriptExecute;
        private GUITreeView m_clTreeView;
        /// <summary>
        /// Created only after the tree view exists; it fills the tree and expands nodes on
        /// selection.
        /// </summary>
        private FileBrowser m_clFileBrowser;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmScriptExecute));
            this.m_clIconList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // m_clIconList
            // 
            this.m_clIconList.ImageSize = new System.Drawing.Size(24, 24);
            this.m_clIconList.Images.Clear();
            this.m_clIconList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.m_clIconList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            // 
            // PageScriptExecute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PageScriptExecute";
            this.Text = "Script Execute";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FrmScriptExecute()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for Touch2 software
        /// </summary>
        /// <param name="boPasswordProtection">Whether the page is password protected.</param>
        /// <param name="wUserId">User id required to open the page.</param>
        public FrmScriptExecute(bool boPasswordProtection, ushort wUserId)
            : base(boPasswordProtection, wUserId)
        {
            // Order matters here. InitializeComponent builds m_clIconList before
            // GenerateInteractionUnits assigns it to the tree view, and the tree view must exist
            // before AfterSelect is hooked and before the FileBrowser receives it.
            try
            {
                InitializeComponent();
                this.Width = GUI.cwScreenWidth;
                this.Height = GUI.cwScreenHeight;
                m_awFunctionPosY = GUI.TwelveElements.cawFunctionPosY;
                clFirstSubPage = this;

                // Specific for the menu application handling
                Page clPageParametrization = new Page();
                clPageParametrization.enParamDesc = ParamDesc.SCRIPT_EXECUTE;
                this.Tag = clPageParametrization;
                this.Text = GUI.clGeneralSettings.strCaptionScriptFilePage;

                GenerateInteractionUnits();
                GenerateMainBarControls();

                m_clTreeView.AfterSelect += new TreeViewEventHandler(m_clTreeView_AfterSelect);
                // The root caption passed here is the same text the click handler replaces in
                // FullPath, so both must use strCaptionUSBStick for the path swap to work.
                m_clFileBrowser = new FileBrowser(m_clTreeView, GUI.clGeneralSettings.strCaptionUSBStick, "BAT");
                ReadUSBStickDirectories();

            }
            catch (Exception clException)
            {
                // Any failure while building the page is rethrown as a GUIException, with the
                // original as the inner exception.
                throw new GUIException("Could not instance the page ScriptExecute!", clException);
            }
        }

        private void m_clTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection, directory or file, is handed to the FileBrowser to scan and expand
            // that node.
            m_clFileBrowser.ScanAndExpandNode(e.Node);
        }

        /// <summary>
        /// Creates the interaction units on this page.
        /// </summary>
        private void GenerateInteractionUnits()
        {
            TButton clButtonParameter = new Configuration.TButton();
            clButtonParameter.enParamDesc = ParamDesc.TEMPLATE_BUTTON;
            clButtonParameter.boVisible = true;
            clButtonParameter.enFunction = ButtonFunction.EXECUTE_SCRIPT;
            clButtonParameter.enControlPhilosophy = ButtonControlPhilosophy.SIMPLE_BUTTON;
            clButtonParameter.enViewMode = ViewMode.SINGLE_ICON;
            clButtonParameter.wSymbolButtonOnFileRef = 1;

            clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionExecuteScriptFileButton;
            // The button and the tree view are placed by two separate orientation tests with
            // different grid arguments, so a layout change in one orientation has to be made in
            // both places.
            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {
                m_clButtonScriptExecute = (GUIButton)CreateInteractionUnit(0, 0, clButtonParameter, false);
            }
            else //PORTRAIT
            {
                m_clButtonScriptExecute = (GUIButton)CreateInteractionUnit(0, 5, clButtonParameter, false);
            }
            m_clButtonScriptExecute.Click += new System.EventHandler(m_clButtonScriptExecute_Click);

            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {
                m_clTreeView = new GUITreeView(this, GUI.clGeneralSettings.strCaptionScriptFile, 0, 1, 2, 4, false);
            }
            else //PORTRAIT
            {
                m_clTreeView = new GUITreeView(this, GUI.clGeneralSettings.strCaptionScriptFile, 0, 0, 2, 5, false);
            }
            m_clTreeView.ImageList = m_clIconList;
            m_clTreeView.ImageIndex = 0;
            this.Controls.Add(m_clTreeView);
        }

        /// <summary>
        /// Executes the script file
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void m_clButtonScriptExecute_Click(object sender, EventArgs e)
        {
            // Any exception in here is caught and shown as the generic "not executed" message.
            // This includes a null SelectedNode when nothing is selected and a Tag that is not a
            // bool.
            try
            {
                // Nodes without a Tag are ignored with no message. A Tag of true means the node is
                // run; false leads to the directory message.
                if (m_clTreeView.SelectedNode.Tag != null)
                {
                    bool boFile = (bool)m_clTreeView.SelectedNode.Tag;
                    if (boFile)
                    {
                        string strFile = m_clTreeView.SelectedNode.FullPath;
                        // The tree root's caption is swapped for the device path "\Hard Disk" so
                        // that FullPath becomes a real file path.
                        strFile = strFile.Replace(GUI.clGeneralSettings.strCaptionUSBStick, GUI.cstrStorageCardBaseDirectory);
                        FileInfo clFileInfo = new FileInfo(strFile);
                        // Only files accepted by boBatchFileIsEncoded are started; any other file
                        // produces the invalid-file message with the path appended.
                        if (FileHandling.Coding.MD5HashCodeHandler.boBatchFileIsEncoded(clFileInfo))
                        {
                            Process clProcess = new Process();
                            clProcess.StartInfo.FileName = "cmd";
                            // "/C" makes cmd run the batch file and then exit. The quotes keep a
                            // path containing spaces as one argument, so for a path P the
                            // arguments are  /C "P".
                            clProcess.StartInfo.Arguments = " /C \"" + strFile + "\"";
                            // The standby timer is stopped before the process starts and is not
                            // restarted in this method.
                            Program.StopStandByTimer();
                            clProcess.Start();
                        }
                        else
                        {
                            Touch2MessageBox.Show(GUI.clGeneralSettings.strTextInvalidBatchFile + strFile, MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        Touch2MessageBox.Show(GUI.clGeneralSettings.strTextDirectoryInsteadOfFile, MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception)
            {
                Touch2MessageBox.Show(GUI.clGeneralSettings.strTextScriptFileNotExecuted, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads the directories of the USB stick into the tree view.
        /// </summary>
        private void ReadUSBStickDirectories()
        {
            TreeNode clUSBTreeNode = new TreeNode(GUI.clGeneralSettings.strCaptionUSBStick);

            // Fills the tree through the FileBrowser, so this must run after m_clFileBrowser is
            // created in the constructor.
            m_clFileBrowser.UpdateTreeView();
        }
    }
}
