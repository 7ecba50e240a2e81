using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Configuration;
using Commissioning;
using GUIControls;

namespace GUI
{
    /// <summary>
    /// This form is part of the visu application. The commissioning data and the
    /// diashow can be read from / stored to a directory of the USB stick.
    /// </summary>
    public class FrmDataExchange : BasePage
    {
        /// <summary>
        /// represents the actual state of the commissioner
        /// </summary>
        private enum State
        {
            Idle,                 // commissioner is idle

            // write actions to the commissioner component
            ReadCommissioningData,  // commissioner reads the commissioning data
            WriteCommissioningData, // commissioner writes the commissioning data
            ReadDiaShow,            // commissioner reads the diashow from a directory
            WriteDiaShow,           // commissioner writes the diashow to a directory
        }

        /// <summary>
        /// container for all the components of the dialog
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Nessecary to use the Treeview
        /// </summary>
        private ImageList m_clIconList;
        /// <summary>
        /// Button to download the configuration
        /// </summary>
        private GUIButton m_clButtonReadConfiguration;
        /// <summary>
        /// Button to upload the configuration
        /// </summary>
        private GUIButton m_clButtonWriteConfiguration;

        /// <summary>
        /// Button to download the Diaporama
        /// </summary>
        private GUIButton m_clButtonReadDiaShow;
        /// <summary>
        /// Button to Upload the Diaporama
        /// </summary>
        private GUIButton m_clButtonWriteDiaShow;
        /// <summary>
        /// Dialog to display the progrss
        /// </summary>
        private DialogProgress m_clProgress;
         /// <summary>
        /// Treeview to display the Hard Disk and USB Drive structure
        /// </summary>
        GUIControls.GUITreeView m_clTreeView;
        /// <summary>
        /// browses the directories shown in the treeview
        /// </summary>
        DirectoryBrowser m_clDirectoryBrowser;
       
        /// <summary>
        /// status of the commissioner
        /// </summary>
        State m_enState;
        /// <summary>
        /// caption of dialog
        /// </summary>
        string m_strCaptionCommissioningDataProgress;
        /// <summary>
        /// caption of diashow progress dialog
        /// </summary>
        string m_strCaptionDiaShowProgress;
        /// <summary>
        /// caption of system information progress dialog
        /// </summary>
        string m_strCaptionSystemInformationProgress;

        /// <summary>
        /// commissioner component OnCommissioningDataComplete Delegate
        /// </summary>
        Commissioner.CommissioningDataCompletedEventHandler m_clCommissioningDataCompleteDelegate;
        /// <summary>
        /// commissioner component OnCommissioningDataProgressIndication delegate
        /// </summary>
        Commissioner.CommissioningDataProgressIndicationEventHandler m_clCommissioningDataProgressIndicationDelegate;
        /// <summary>
        /// commissioner component OnExceptionOccured delegate
        /// </summary>
        Commissioner.ExceptionOccuredEventHandler m_clExceptionOccuredDelegate;
        /// <summary>
        /// commissioner component OnDiaShowProgressIndication delegate
        /// </summary>
        Commissioner.DiaShowProgressIndicationEventHandler m_clDiaShowProgressIndicationDelegate;
        /// <summary>
        /// commissioner component OnDiaShowCompleted delegate
        /// </summary>
        Commissioner.DiaShowCompletedEventHandler m_clDiaShowCompletedDelegate;
        /// <summary>
        /// commissioner component OnSystemInformationProgressIndication delegate
        /// </summary>
        Commissioner.SystemInformationProgressIndicationEventHandler m_clSystemInformationProgressIndicationDelegate;
        /// <summary>
        /// commissioner component OnSystemInformationCompleted delegate
        /// </summary>
        Commissioner.SystemInformationCompletedEventHandler m_clSystemInformationCompletedDelegate;

        /// <summary>
        /// delegate definition for the invoked methods
        /// </summary>
        /// <param name="bProgress">progress</param>
        private delegate void UpdateProgressBarInvokation(byte bProgress);
        /// <summary>
        /// Used to Invoke the OnOperationCompleted event handler
        /// </summary>
        private delegate void OperationCompletedInvokation();
        /// <summary>
        /// used to Invoke the onExceptionOccured event handler
        /// </summary>
        /// <param name="clException">the exception</param>
        private delegate void OnExceptionInvokation(Exception clException);
        
        /// <summary>
        /// Used to Invoke the OnSystemInformation progress indication
        /// </summary>
        /// <param name="bProgressValue">progress</param>
        private delegate void SystemInformationProgressIndicationDelegate(byte bProgressValue); 
        /// <summary>
        /// used to invoke the OnSystemInformationComplete
        /// </summary>
        /// <param name="clSystemInformation">the system information</param>
        private delegate void SystemInformationCompletedDelegate(Commissioning.SystemInformation clSystemInformation);
       
        /// <summary>
        /// timer to forec the watchdog to do the reboot
        /// </summary>
        private System.Threading.Timer m_clForceWatchDogInvoke;

        FileManagerProxy m_clFileManager;

        /// <summary>
        /// The commissioner instance.
        /// </summary>
        Commissioner m_clCommissioner;
        /// <summary>
        /// used to differentiate which readWrite action is completed
        /// </summary>
        string m_strActionComplete;
        /// <summary>
        /// Used to differentiate which readWrite action was aborted.
        /// </summary>
        string m_strActionAborted;
        /// <summary>
        /// used to check if a downloadUploadError happened
        /// </summary>
        bool m_boDownloadUploadError;


        /// <summary>
        /// Releases the resources used by the form. 
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources. 
        /// </param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This Method is called by the designer
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDataExchange));
            this.m_clIconList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // m_clIconList
            // 
            this.m_clIconList.ImageSize = new System.Drawing.Size(24, 24);
            this.m_clIconList.Images.Clear();
            this.m_clIconList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            // 
            // FrmDataExchange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDataExchange";
            this.Text = "PageDataExchange";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Constructor to creat an instance of the form DataExchange.
        /// </summary>
        /// 
        /// <param name="boPasswordProtection">Password Protection Stateus of the page.</param>
        /// <param name="wUserId">User Identifier used for password protection.</param>
        public FrmDataExchange(bool boPasswordProtection, ushort wUserId) : base(boPasswordProtection, wUserId)
        {
            try
            {
                // 
                // Required to support the Designer.
                // 
                InitializeComponent();
                this.Width = GUI.cwScreenWidth;
                this.Height = GUI.cwScreenHeight;

                // 
                // Creates an instance of Commissioner with the set 
                // commissioning directories.
                // 
                m_clCommissioner = new Commissioner(
                    GUI.cstrCommissioningDirectory,
                    GUI.cstrStorageCardBaseDirectory,
                    GUI.cstrCommissioningBaseDirectory,
                    LogLevelSettings.enCommissioner);


                // 
                // Initialise the commissioner
                // 
                m_clCommissioner.Init();

                m_clFileManager = new FileManagerProxy();

                // 
                // register delegates
                // 
                m_clCommissioningDataCompleteDelegate =
                    new Commissioner.CommissioningDataCompletedEventHandler(clCommissioner_OnCommissioningDataCompleted);
                m_clCommissioningDataProgressIndicationDelegate =
                    new Commissioner.CommissioningDataProgressIndicationEventHandler(clCommissioner_OnCommissioningDataProgressIndication);
                m_clExceptionOccuredDelegate =
                    new Commissioner.ExceptionOccuredEventHandler(clCommissioner_OnExceptionOccured);
                m_clDiaShowProgressIndicationDelegate =
                    new Commissioner.DiaShowProgressIndicationEventHandler(clCommissioner_OnDiaShowProgressIndication);
                m_clDiaShowCompletedDelegate =
                    new Commissioner.DiaShowCompletedEventHandler(clCommissioner_OnDiaShowCompleted);
                m_clSystemInformationProgressIndicationDelegate =
                    new Commissioner.SystemInformationProgressIndicationEventHandler(clCommissioner_OnSystemInformationProgressIndication);
                m_clSystemInformationCompletedDelegate =
                    new Commissioner.SystemInformationCompletedEventHandler(clCommissioner_OnSystemInformationCompleted);

                // Handlers are added and never removed in the shown code, so the commissioner
                // holds references to this form for as long as it lives.
                m_clCommissioner.OnCommissioningDataCompleted += m_clCommissioningDataCompleteDelegate;
                m_clCommissioner.OnCommissioningDataProgressIndication += m_clCommissioningDataProgressIndicationDelegate;
                m_clCommissioner.OnExceptionOccured += m_clExceptionOccuredDelegate;
                m_clCommissioner.OnDiaShowProgressIndication += m_clDiaShowProgressIndicationDelegate;
                m_clCommissioner.OnDiaShowCompleted += m_clDiaShowCompletedDelegate;
                m_clCommissioner.OnSystemInformationProgressIndication += m_clSystemInformationProgressIndicationDelegate;
                m_clCommissioner.OnSystemInformationCompleted += m_clSystemInformationCompletedDelegate;

                m_clFileManager.ProgressIndication += new FileManagerProxy.ProgressIndicationDelegate(m_clFileManager_ProgressIndication);
                m_clFileManager.OperationCompleted += new FileManagerProxy.OperationCompletedDelegate(m_clFileManager_OperationCompleted);
                m_clFileManager.ExceptionOccured += new FileManagerProxy.ExceptionOccuredDelegate(m_clFileManager_ExceptionOccured);


                m_awFunctionPosY = TwelveElements.cawFunctionPosY;

                ///
                /// clFirstSubPage is set to this item
                /// 
                clFirstSubPage = this;

                //
                // Set tag for page text
                // 
                Page clPage = new Page();
                clPage.enParamDesc = ParamDesc.DataExchange;
                base.Tag = clPage;

                this.Text = clGeneralSettings.strCaptionDataExchangeButton;
                /// Generate the datapoints for upload and download
                GenerateInteractionUnits();
                /// generate the controls for the main bar
                GenerateMainBarControls();

                /// register at the events of the systembuttons
                foreach (Control clActControl in this.Controls)
                {
                    // The exact type is compared, so subclasses of GUISystemButton do not get the
                    // page-change handler.
                    if (clActControl.GetType() == typeof(GUISystemButton))
                    {
                        GUISystemButton actbutton;
                        actbutton = (GUISystemButton)(clActControl);
                        actbutton.ChangePage += new GUISystemButton.ChangePageDelegate(
                            clSystemButton_ChangePage);
                    }
                }

                // 
                // register event if anode is selected
                // 
                m_clTreeView.AfterSelect += new TreeViewEventHandler(m_clTreeView_AfterSelect);

                // The browser needs the tree view, so it is created after GenerateInteractionUnits
                // has built m_clTreeView.
                m_clDirectoryBrowser = new DirectoryBrowser(m_clTreeView, clGeneralSettings.strCaptionUSBStick);
                ReadUSBStickDirectories();
            }
            catch (Exception exc)
            {
                // Any failure during construction is wrapped in a GUIException, so callers only
                // have to catch that one type.
                throw new GUIException("Could not instance the page DataExchange!", exc);
            }
        }

        /// <summary>
        /// overridden method to set the flag for the diashow
        /// </summary>
        /// <param name="e">eventargs</param>
        protected override void OnActivated(EventArgs e)
        {
            // While this page is active the flag is set, and it is cleared only when a system
            // button changes the page.
            Program.boCommissioningInProgress = true;
            base.OnActivated(e);
        }

        /// <summary>
        /// reset the flag of the diashow to inactive
        /// </summary>
        /// <param name="clSender">sender (action if button pressed)</param>
        private void clSystemButton_ChangePage(object clSender)
        {
            Program.boCommissioningInProgress = false;
        }

        private void FileManagerExceptionOccured(Exception clException)
        {
            if (m_clProgress != null)
            {
                m_clProgress.DialogResult = DialogResult.OK;
                m_clProgress = null;
            }
            Program.ViewAndLogException(clException);
        }

        /// <summary>
        /// OnExceptionOccured event handler. Only used for FileManagerProxy.ExceptionOccured.
        /// </summary>
        /// <param name="clException">OnExceptionOccured throws generates an Exception.</param>
        private void m_clFileManager_ExceptionOccured(Exception clException)
        {
            FileManagerProxy.ExceptionOccuredDelegate clActDele = new FileManagerProxy.ExceptionOccuredDelegate(FileManagerExceptionOccured);
            // FileManagerProxy raises its events off the UI thread, so every handler posts to the
            // form with BeginInvoke before touching controls or showing messages.
            this.BeginInvoke(clActDele, new object[] { clException });
        }

        private void FileManagerOperationCompleted()
        {
            // Called before the reboot message so the commissioner records that the firmware
            // update is done before the watchdog restarts the device.
            m_clCommissioner.UpdateFirmwareXscaleDone();

            // The message box is given 10 and a default result, so it can close by itself with OK
            // and the restart then goes ahead without operator input.
            Touch2MessageBox.Show(GUI.clGeneralSettings.strTextConfigurationReadReboot, 
                MessageBoxButtons.OK, 10,
                DialogResult.OK);

            // Forces the reboot through the watchdog. This is the last step of the configuration
            // import whenever new firmware had to be copied.
            Program.WatchdogForce(true);
        }

        private void m_clFileManager_OperationCompleted()
        {
            this.BeginInvoke(new FileManagerProxy.OperationCompletedDelegate(FileManagerOperationCompleted));
        }

        private void FileManagerProgressIndication(byte bProgress)
        {
            if (m_clProgress != null)
            {
                m_clProgress.strCaption = clGeneralSettings.strTextCopyApplicationFirmware;
                m_clProgress.bValue = bProgress;
            }
        }

        private void m_clFileManager_ProgressIndication(byte bProgress)
        {
            this.BeginInvoke(new FileManagerProxy.ProgressIndicationDelegate(FileManagerProgressIndication), new object[] { bProgress });
        }

        /// <summary>
        /// called if the system information has been completed
        /// </summary>
        /// <param name="clSystemInformation">system information</param>
        private void SystemInformationCompleted(Commissioning.SystemInformation clSystemInformation)
        {
        }

        /// <summary>
        /// OnSystemInformationCompleted event handler method. Only used after System Information Data are read.
        /// </summary>
        /// <param name="clSystemInformation">An instance of the class SystemInformation.</param>
        private void clCommissioner_OnSystemInformationCompleted(Commissioning.SystemInformation clSystemInformation)
        {
            ///
            /// invoke method because of a .net compact framework bug
            /// 
            SystemInformationCompletedDelegate clActDele = new SystemInformationCompletedDelegate(SystemInformationCompleted);
            object[] clParams = { clSystemInformation };
            this.BeginInvoke(clActDele, clParams);
        }

        /// <summary>
        /// is called when the system information progress should be updated
        /// </summary>
        /// <param name="bProgressValue">progress value</param>
        private void SystemInformationProgressIndication(byte bProgressValue)
        {
            ///
            /// only set the progress information if the dialog is already 
            /// open etc.
            /// 
            if (m_clProgress != null)
            {
                ///
                /// set captions of the dialog, then set the progress value
                /// 
                m_clProgress.strCaption = m_strCaptionSystemInformationProgress;
                m_clProgress.bValue = bProgressValue;
            }
        }

        /// <summary>
        /// OnSystemInformationProgressIndication event handler method. Only used after System Information Data ar read.
        /// </summary>
        /// <param name="bProgressValue">
        /// Percentage of processing.
        /// </param>
        private void clCommissioner_OnSystemInformationProgressIndication(byte bProgressValue)
        {
            //
            // Invoke method because of a .net compact framework bug
            // 
            SystemInformationProgressIndicationDelegate clActDele =
                new SystemInformationProgressIndicationDelegate(SystemInformationProgressIndication);
            object[] clParams = { bProgressValue };
            this.BeginInvoke(clActDele, clParams);
        }

        private void clCommissioner_OnDiaShowCompleted()
        {
            // 
            // Invoke method because of a .net compact framework bug
            // 
            OperationCompletedInvokation clActDele = new OperationCompletedInvokation(DiaShowCompleted);
            this.BeginInvoke(clActDele);  
        }

        private void clCommissioner_OnDiaShowProgressIndication(byte bProgressValue)
        {
            UpdateProgressBarInvokation clActDele = new UpdateProgressBarInvokation(DiaShowProgressIndication);
            object[] clParams = {bProgressValue};
            this.BeginInvoke(clActDele,clParams);
        }

        void m_clTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            m_clDirectoryBrowser.ScanAndExpandNode(e.Node);
        }
		#region Button-Methods

        #region Interaction Units
        
       /// <summary>
        /// This method creates all User Interface Controls for DataExchange
        /// </summary>
        private void GenerateInteractionUnits()
        {
            #region Buttons for handle Data exchange

            TButton clTButtonConfiguration = new TButton();
            clTButtonConfiguration.enParamDesc = ParamDesc.ButtonRead; 
            clTButtonConfiguration.boVisible = true;
            clTButtonConfiguration.enFunction = ButtonFunction.ReadWriteV2;
            clTButtonConfiguration.enControlPhilosophy = ButtonControlPhilosophy.Value;
            clTButtonConfiguration.enViewMode = ViewMode.ButtonText;
            clTButtonConfiguration.wSymbolButtonOnFileRef = 1;
            clTButtonConfiguration.strCaption = clGeneralSettings.strCaptionReadCommissioningButton;

            if (enDisplayOrientation == ORIENTATION.LANDSCAPE)
            {
                m_clButtonReadConfiguration = (GUIButton)CreateInteractionUnit(
                    0, 0, clTButtonConfiguration, false);
            }
            else
            {
                m_clButtonReadConfiguration = (GUIButton)CreateInteractionUnit(
                    0, 4, clTButtonConfiguration, false);
            }

            m_clButtonReadConfiguration.Click += new EventHandler(clButtonReadConfiguration_Click);
            
            clTButtonConfiguration.strCaption = clGeneralSettings.strCaptionWriteConfigurationButton;
            if (enDisplayOrientation == ORIENTATION.LANDSCAPE)
            {
                m_clButtonWriteConfiguration = (GUIButton)CreateInteractionUnit(
                    0, 1, clTButtonConfiguration, false);
            }
            else
            {
                m_clButtonWriteConfiguration = (GUIButton)CreateInteractionUnit(
                    0, 5, clTButtonConfiguration, false);
            }
            m_clButtonWriteConfiguration.Click += new EventHandler(m_clButtonWriteConfiguration_Click);

            TButton clTButtonReadDiaShow = new TButton();
            clTButtonReadDiaShow.enParamDesc = ParamDesc.ButtonRead;
            clTButtonReadDiaShow.boVisible = true;
            clTButtonReadDiaShow.enFunction = ButtonFunction.ReadWriteV2;
            clTButtonReadDiaShow.enControlPhilosophy = ButtonControlPhilosophy.Value;
            clTButtonReadDiaShow.enViewMode = ViewMode.ButtonText;
            clTButtonReadDiaShow.wSymbolButtonOnFileRef = 1;
            clTButtonReadDiaShow.strCaption = clGeneralSettings.strCaptionReadDiashowButton;

            if (enDisplayOrientation == ORIENTATION.LANDSCAPE)
            {
                m_clButtonReadDiaShow = (GUIButton)CreateInteractionUnit(
                    0, 2, clTButtonReadDiaShow, false);
            }
            else
            {
                m_clButtonReadDiaShow = (GUIButton)CreateInteractionUnit(
                    1, 4, clTButtonReadDiaShow, false);
            }
            m_clButtonReadDiaShow.Click += new EventHandler(m_clButtonReadDiaShow_Click);

            TButton clTButtonWriteDiaShow = new TButton();
            clTButtonWriteDiaShow.enParamDesc = ParamDesc.ButtonRead;
            clTButtonWriteDiaShow.boVisible = true;
            clTButtonWriteDiaShow.enFunction = ButtonFunction.ReadWriteV2;
            clTButtonWriteDiaShow.enControlPhilosophy = ButtonControlPhilosophy.Value;
            clTButtonWriteDiaShow.enViewMode = ViewMode.ButtonText;
            clTButtonWriteDiaShow.wSymbolButtonOnFileRef = 1;
            clTButtonWriteDiaShow.strCaption = clGeneralSettings.strCaptionWriteDiashowButton;
            if (enDisplayOrientation == ORIENTATION.LANDSCAPE)
            {
                m_clButtonWriteDiaShow = (GUIButton)CreateInteractionUnit(
                    0, 3, clTButtonWriteDiaShow, false);
            }
            else
            {
                m_clButtonWriteDiaShow = (GUIButton)CreateInteractionUnit(
                    1, 5, clTButtonWriteDiaShow, false);
            }
            m_clButtonWriteDiaShow.Click += new EventHandler(m_clButtonWriteDiaShow_Click);
            #endregion

        
            
            if (enDisplayOrientation == ORIENTATION.LANDSCAPE)
            {
                m_clTreeView = new GUIControls.GUITreeView(this, clGeneralSettings.strCaptionDestinationSourcePath, 0, 1, 2, 4, false);
            }
            else
            {
                m_clTreeView = new GUIControls.GUITreeView(this, clGeneralSettings.strCaptionDestinationSourcePath, 0, 0, 2, 4, false);
            }

            m_clTreeView.ImageList = m_clIconList;
            m_clTreeView.ImageIndex = 0;
            this.Controls.Add(m_clTreeView);
        }
        
        #endregion Interaction Units

        #region Event Handler Methods
        

        /// <summary>
        /// clicking the diashow directory write button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void m_clButtonWriteDiaShow_Click(object sender,EventArgs e)
        {
            try
            {
                m_strActionComplete = clGeneralSettings.strTextDiaShowPicturesStored;
                m_strActionAborted = clGeneralSettings.strTextDiashowNotWritten;
                m_strCaptionDiaShowProgress = clGeneralSettings.strCaptionWriteDiashowButton;
                m_boDownloadUploadError = false;

                // Done if the function is called repeatedly
                if (m_clProgress != null)
                {
                    // Setting a result on the old dialog closes it if it is still shown, before it
                    // is disposed and replaced.
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }
                // Create the instance
                m_clProgress = new DialogProgress(clGeneralSettings.strCaptionWriteDiashowButton);

                string strDirectoryPath = m_clTreeView.SelectedNode.FullPath;
                // The tree shows the USB root under the stick caption, while the file system path
                // begins with "\Hard Disk". Swapping the caption gives a usable path, e.g.
                // "<caption>\Config" becomes "\Hard Disk\Config".
                strDirectoryPath = strDirectoryPath.Replace(clGeneralSettings.strCaptionUSBStick, 
                    cstrStorageCardBaseDirectory);
                // A bare "\Hard Disk" is the stick root itself, which is refused as a target for
                // writing.
                if (strDirectoryPath == cstrStorageCardBaseDirectory)
                {
                    Touch2MessageBox.Show(clGeneralSettings.strTextInvalidDestinationPath,
                        MessageBoxButtons.OK);
                    return;
                }
                ///
                /// check if directory is empty
                /// 
                if (Directory.GetFiles(strDirectoryPath).Length != 0)
                {
                    DialogResult enResult = Touch2MessageBox.Show(clGeneralSettings.strTextDestinationPathNotEmpty, MessageBoxButtons.OKCancel);
                    if (enResult == DialogResult.OK)
                    {
                        m_enState = State.WriteDiaShow;
                        m_clCommissioner.DiaShowUpload(strDirectoryPath);

                        
                        Program.StopStandByTimer();
                    }
                }
                else
                {
                    // Start the action for writing all files of the diashow
                    m_enState = State.WriteDiaShow;
                    m_clCommissioner.DiaShowUpload(strDirectoryPath);

                    #region comment "hide standby"
                    Program.StopStandByTimer();
                    #endregion comment "hide standby"

                    //// Show the modal dialog
                    m_clProgress.ShowDialog();
                }
            }
            catch (Exception)
            {
                // With the error flag set, a completion event that still arrives skips the success
                // message.
                m_boDownloadUploadError = true;
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show(clGeneralSettings.strTextDiashowNotWritten,
                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// clicking the diashow read button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void m_clButtonReadDiaShow_Click(object sender, EventArgs e)
        {
            try
            {
                // Import only goes ahead after the operator accepts the resolution warning;
                // answering No leaves everything unchanged.
                DialogResult enResult = Touch2MessageBox.Show(clGeneralSettings.strTextDiaShowResolutionWarning, MessageBoxButtons.YesNo);
                if (enResult == DialogResult.Yes)
                {
                    m_strActionComplete = clGeneralSettings.strTextDiaShowReadSuccessfully;
                    m_strActionAborted = clGeneralSettings.strTextDiashowNotRead;
                    m_boDownloadUploadError = false;

                    m_strCaptionDiaShowProgress = clGeneralSettings.strCaptionReadDiashowButton;
                    // Done if the function is called repeatedly
                    if (m_clProgress != null)
                    {
                        m_clProgress.DialogResult = DialogResult.Abort;
                        m_clProgress.Dispose();
                    }
                    // Create the instance
                    m_clProgress = new DialogProgress(clGeneralSettings.strCaptionReadDiashowButton);

                    string strDirectoryPath = m_clTreeView.SelectedNode.FullPath;
                    strDirectoryPath = strDirectoryPath.Replace(clGeneralSettings.strCaptionUSBStick, cstrStorageCardBaseDirectory);

                    // Start the action for reading the diashow
                    m_enState = State.ReadDiaShow;
                    // No ShowDialog call here: the dialog is opened by the first progress update,
                    // which is posted to the UI thread.
                    m_clCommissioner.DiaShowDownload(strDirectoryPath);

                    #region comment "hide standby"
                    Program.StopStandByTimer();
                    #endregion comment "hide standby"
                }
            }
            catch (Exception)
            {
                m_boDownloadUploadError = true;
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show(clGeneralSettings.strTextDiashowNotRead,
                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// clicking the configuration write button.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void m_clButtonWriteConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                m_strActionComplete = clGeneralSettings.strTextConfigurationWrittenToUsb;
                m_strActionAborted = clGeneralSettings.strTextConfigurationNotWritten;
                m_boDownloadUploadError = false;

                m_strCaptionCommissioningDataProgress = clGeneralSettings.strCaptionWriteConfigurationButton;
                m_strCaptionDiaShowProgress = clGeneralSettings.strCaptionWriteDiashowButton;
                m_strCaptionSystemInformationProgress = clGeneralSettings.strCaptionWritingSystemInformation;

                // Done if the function is called repeatedly
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }
                // Create the instance
                m_clProgress = new DialogProgress(clGeneralSettings.strCaptionWriteConfigurationButton);

                string strDirectoryPath = m_clTreeView.SelectedNode.FullPath;
                strDirectoryPath = strDirectoryPath.Replace(clGeneralSettings.strCaptionUSBStick, cstrStorageCardBaseDirectory);
                // The same root check as for the diashow write: the whole stick is refused as a
                // target.
                if (strDirectoryPath == cstrStorageCardBaseDirectory)
                {
                    Touch2MessageBox.Show(clGeneralSettings.strTextInvalidDestinationPath,
                        MessageBoxButtons.OK);
                    return;
                }

                ///
                /// check if directory is empty
                /// 
                if (Directory.GetFiles(strDirectoryPath).Length != 0)
                {
                    DialogResult enResult = Touch2MessageBox.Show(clGeneralSettings.strTextDestinationPathNotEmpty, MessageBoxButtons.OKCancel);
                    if (enResult == DialogResult.OK)
                    {
                        m_enState = State.WriteCommissioningData;
                        m_clCommissioner.CommissioningDataUpload(strDirectoryPath);

                        #region comment "hide standby"
                        Program.StopStandByTimer();
                        #endregion comment "hide standby"
                    }
                }
                else
                {
                    m_enState = State.WriteCommissioningData;
                    m_clCommissioner.CommissioningDataUpload(strDirectoryPath);

                    #region comment "hide standby"
                    Program.StopStandByTimer();
                    #endregion comment "hide standby"

                    //// Show the modal dialog
                    m_clProgress.ShowDialog();
                }
            }
            catch (Exception)
            {
                // A started write keeps its state on failure. This keeps
                // CommissioningDataCompleted from treating a failed write as a read.
                if (m_enState != State.WriteCommissioningData)
                {
                    m_enState = State.Idle;
                }
                m_boDownloadUploadError = true;
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show(clGeneralSettings.strTextConfigurationNotWritten,
                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// reads the directory structure of the usb stick 
        /// </summary>
        private void ReadUSBStickDirectories()
        {
            TreeNode node = new TreeNode(clGeneralSettings.strCaptionUSBStick);
            m_clDirectoryBrowser.UpdateTreeView();
            
        }


        /// <summary>
        /// is called when the commissioning data should be aktualized
        /// </summary>
        /// <param name="bProgressValue">progress value</param>
        private void CommissioningDataProgressIndication(byte bProgressValue)
        {
            ///
            /// only set the progress information if the dialog is already 
            /// open etc.
            /// 
            if (m_clProgress != null)
            {
                ///
                /// set captions of the dialog, then set the progress value
                /// 
                m_clProgress.strCaption = m_strCaptionCommissioningDataProgress;
                m_clProgress.bValue = bProgressValue;
                // ShowDialog is modal and blocks inside this posted call, while further progress
                // posts keep being handled by the dialog's message loop. It returns once a
                // completion or exception handler sets DialogResult.
                if (!m_clProgress.Visible)
                {
                    ///
                    /// show only on commissioning
                    /// 
                    m_clProgress.ShowDialog();
                }
            }
        }

        /// <summary>
        /// is called when the diashow progress should be updated
        /// </summary>
        /// <param name="bProgressValue">progress value</param>
        private void DiaShowProgressIndication(byte bProgressValue)
        {
            ///
            /// only set the progress information if the dialog is already 
            /// open etc.
            /// 
            if (m_clProgress != null)
            {
                ///
                /// set captions of the dialog, then set the progress value
                /// 
                m_clProgress.strCaption = m_strCaptionDiaShowProgress;
                m_clProgress.bValue = bProgressValue;
                if (!m_clProgress.Visible)
                {
                    m_clProgress.ShowDialog();
                }
            }
        }

        /// <summary>
        /// OnCommissioningDataProgressIndication event handler method. 
        /// Only used after commissioning data are read.
        /// </summary>
        /// <param name="bProgressValue">Percentage of processing.</param>
        private void clCommissioner_OnCommissioningDataProgressIndication(byte bProgressValue)
        {
            //
            // Invoke method because of a .net compact framework bug
            // 
            UpdateProgressBarInvokation clActDele =
                new UpdateProgressBarInvokation(CommissioningDataProgressIndication);
            object[] clParams = { bProgressValue };
            this.BeginInvoke(clActDele, clParams);
        }

        /// <summary>
        /// will notifiy the user that reading/writing to the usb device has failed....
        /// </summary>
        /// <param name="clException">the exception which occured</param>
        void OnExceptionInvoke(Exception clException)
        {
            m_boDownloadUploadError = true;
            if (m_clProgress != null)
            {
                // Setting DialogResult closes the modal dialog. Nulling the field makes later
                // progress posts for the dropped operation do nothing.
                m_clProgress.DialogResult = DialogResult.OK;
                m_clProgress = null;
            }

            Program.LogException(clException);
            // The message comes from the strings the button handler that started the operation
            // chose, so the text matches that action.
            Touch2MessageBox.Show(m_strActionAborted, MessageBoxButtons.OK);
        }

        /// <summary>
        /// OnExceptionOccured event handler
        /// </summary>
        /// <param name="clException">the occured Exception</param>
        private void clCommissioner_OnExceptionOccured(Exception clException)
        {
            //
			// Invoke method because of a .net compact framework bug
            // 
            OnExceptionInvokation clActDele = new OnExceptionInvokation(OnExceptionInvoke);
            object[] clParams = { clException };
            this.BeginInvoke(clActDele, clParams);
        }

        /// <summary>
        /// gets called when the diashow io is completed
        /// </summary>
        private void DiaShowCompleted()
        {
			///
            /// reset states if not already reset
            /// 
            if ((m_enState == State.ReadDiaShow) || (m_enState == State.WriteDiaShow))
            {
                m_enState = State.Idle;
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
            }
            ///
            /// only show on success and if we are not currently 
            /// uploading/downloading diashow and commissioning data
            /// 
            if (!m_boDownloadUploadError && (m_enState != State.WriteCommissioningData))
            {
                Touch2MessageBox.Show(m_strActionComplete, MessageBoxButtons.OK);
            }
           
            // The flag is cleared after every diashow completion so the next action starts without
            // an error.
            m_boDownloadUploadError = false;
        }

        /// <summary>
        /// called when the commissioning data read/write are complete
        /// </summary>
        private void CommissioningDataCompleted()
        {
            ///
            /// remove progressbar
            /// 
            if ((m_enState == State.WriteCommissioningData))
            {
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                if (!m_boDownloadUploadError)
                {
                    ///
		            /// only show on success
                    /// 
                    Touch2MessageBox.Show(m_strActionComplete, MessageBoxButtons.OK);
                }
                else
                {
                    // The flag is cleared only on the error path; after a success it is already
                    // false.
                    m_boDownloadUploadError = false;
                }
            }
            else
            {
                // Every state other than WriteCommissioningData ends up here, including Idle and
                // the diashow states, so a late completion event still runs the post-read firmware
                // check and the reboot logic.
                CommissioningDataRead();
            }
            // we are finished now
            m_enState = State.Idle;
        }
        /// <summary>
        /// OnCommissioningDataCompleted event handler
        /// </summary>
        private void clCommissioner_OnCommissioningDataCompleted()
        {
            ///
            /// use invoked method to prevent bug in .net framework!
            /// 
            this.BeginInvoke(new OperationCompletedInvokation(CommissioningDataCompleted));
        }

        /// <summary>
        /// clicking the read button for commissioning data
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void clButtonReadConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                m_strActionComplete = clGeneralSettings.strTextConfigurationRead;
                m_strActionAborted = clGeneralSettings.strTextConfigurationNotRead;
                m_boDownloadUploadError = false;

                m_strCaptionCommissioningDataProgress = clGeneralSettings.strCaptionReadCommissioningButton;
                m_strCaptionSystemInformationProgress = clGeneralSettings.strCaptionReadingSystemInformation;
                // Done if the function is called repeatedly
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }
                // Create the instance
                m_clProgress = new DialogProgress(clGeneralSettings.strCaptionReadCommissioningButton);



                string strDirectoryPath = m_clTreeView.SelectedNode.FullPath;
                strDirectoryPath = strDirectoryPath.Replace(clGeneralSettings.strCaptionUSBStick, cstrStorageCardBaseDirectory);

                // Start the action.
                m_enState = State.ReadCommissioningData;

                // Only a folder that the browser recognises as a parameterization starts the
                // import. Any other folder gets the invalid configuration message and nothing is
                // changed on the device.
                if (m_clDirectoryBrowser.boContainsParameterization(strDirectoryPath))
                {
                    //
                    // Remove of the extended font may be necessary
                    //
                    if (clGeneralSettings.boCharacterSetExtended)
                    {
                        // The extended font is removed before the configuration files are read, so
                        // the font file is not in use while the import may replace it.
                        string strFontPath = Path.Combine(cstrAdditionalFontDirectory, clGeneralSettings.strFontName);
                        DeviceSettings.FontHandler.RemoveFont(strFontPath);
                    }

                    //
                    // Read the configuration files
                    //
                    m_clCommissioner.CommissioningDataDownload(strDirectoryPath);
                    #region comment "hide standby"
                    // Stopping the standby timer keeps standby from cutting into the transfer.
                    // This happens in every action that starts a transfer.
                    Program.StopStandByTimer();
                    #endregion comment "hide standby"

                    //
                    // Show the modal dialog
                    //
                    m_clProgress.ShowDialog();

                    // 
                    // Execute the watchdog force after the configuration has been
                    // downloaded
                    // 
                    if (!m_boDownloadUploadError)
                    {
                        Touch2MessageBox.Show(clGeneralSettings.strTextConfigurationRead,
                            MessageBoxButtons.OK, 10,
                            DialogResult.OK);
                    }

                    // One-shot timer: fires once after 100 ms and never repeats (period Infinite).
                    // The callback runs on a thread-pool thread, so ForceWatchdog marshals back to
                    // the UI thread before touching Program. The reference is kept in a field so
                    // the timer is not collected before it fires.
                    m_clForceWatchDogInvoke = new System.Threading.Timer(new
                        System.Threading.TimerCallback(ForceWatchdog), null, 100, System.Threading.Timeout.Infinite);
                }
                else
                {
                    // 
                    // Show error text...
                    // 
                    Touch2MessageBox.Show(clGeneralSettings.strTextNoValidConfiguration,
                        MessageBoxButtons.OK);                                                           
                }
            }
            catch (Exception exc)
            {
                // If the failure happened after the transfer had already started, the later
                // completion event sees this flag and skips its success message.
                m_boDownloadUploadError = true;
                Program.LogException(exc);
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show(clGeneralSettings.strTextConfigurationNotRead,
                    MessageBoxButtons.OK);
            }
        }

        private void ForceWatchdog(object state)
        {
            // Runs on a timer thread, so the watchdog call is posted to the UI thread through
            // BeginInvoke rather than made directly. The argument false matches the reboot path
            // taken after a failed read.
            Program.ForceWatchDogDelegate dele = new Program.ForceWatchDogDelegate(Program.WatchdogForce);
            this.BeginInvoke(dele, new object[] { false });
        }

        /// <summary>
        /// is called when the commissioning data is read
        /// 
        /// </summary>
        private void CommissioningDataRead()
        {
            ///
            /// check if an error occurred
            /// 
            if (!m_boDownloadUploadError)
            {
                // On success the progress dialog stays open while firmware is copied.
                // FileManagerProgressIndication then reuses it with the firmware caption, and
                // FileManagerOperationCompleted finishes with the reboot.
                if (m_clCommissioner.boCheckUpdateFirmwareXscaleIsRequired())
                {
                    if (Directory.Exists(cstrPathXScaleSwSource) == false)
                    {
                        Touch2MessageBox.Show(
                            "Unexpected Exception while copying the XScale Software: The Source Path " 
                            + cstrPathXScaleSwSource + " does not exist!", MessageBoxButtons.OK);
                    }
                    if (Directory.Exists(cstrPathXScaleSwDestination) == false)
                    {
                        Touch2MessageBox.Show(
                            "Unexpected Exception while copying the XScale Software: The Destination Path " 
                            + cstrPathXScaleSwDestination + " does not exist!", MessageBoxButtons.OK);
                    }
                    DirectoryInfo clSource = new DirectoryInfo(cstrPathXScaleSwSource);
                    DirectoryInfo clDestination = new DirectoryInfo(cstrPathXScaleSwDestination);
                    
                    // Asynchronous copy: completion and errors arrive through the FileManagerProxy
                    // events wired in the constructor, not through a return value. The copy runs
                    // even when one of the two checks above has just shown its message.
                    m_clFileManager.Copy(clSource, clDestination, true, true);
                }
                else
                {
                    if (m_clProgress != null)
                    {
                        m_clProgress.DialogResult = DialogResult.OK;
                        m_clProgress = null;
                    }
                }
            }
            else
            {
                // After a read error the progress dialog is released and a reboot is forced at
                // once, with no firmware copy.
                if (m_clProgress != null)
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                ///
                /// force watchdog to do reboot
                /// 
                Program.WatchdogForce(false);
            }
        }
		
        #endregion Event Handler Methods
		#endregion Button-Methods
    }
}
