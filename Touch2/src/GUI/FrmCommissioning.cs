/*
 * Lets the user pick a directory on a storage card in a tree view, download commissioning data
 * from it through a Commissioner, and, when the Commissioner requires it, copy XScale application
 * firmware with a FileManagerProxy before forcing the watchdog. It also shows the bus interface's
 * physical address and learn mode, and toggles learn mode with a program button. Events from the
 * Commissioner, the FileManagerProxy and Program.clBcuInterface are moved to the form's thread
 * with Invoke or BeginInvoke before they touch controls. The fields m_clProgress and
 * m_boDownloadCommissioningDataError are shared by the read button handler and the completion and
 * exception handlers: the dialog is shown modally on a click and closed by a handler that sets its
 * DialogResult, and the flag decides which branch completion takes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GUIControls;
using Configuration;
using Commissioning;
using BcuInterfacing;
using System.Threading;

namespace GUI
{
  #region public class FrmCommissioning : BasePage
  /// <summary>
  /// Summary description for FrmCommissioning.
  /// </summary>
  public class FrmCommissioning : BasePage
  {
    #region constructor FrmCommissioning
    /// <summary>
    /// create new instance of FrmCommissioning
    /// </summary>
    /// <param name="boPasswordProtection">true if password has to be checked</param>
    /// <param name="wUserId">id of the user that tries to open this page</param>
    public FrmCommissioning(bool boPasswordProtection, ushort wUserId)
      :
        base(boPasswordProtection, wUserId)
    {
      // Any failure while building the page is rethrown as a GUIException with the original as
      // inner exception, so callers deal with one exception type.
      try
      {
        InitializeComponent();

        this.Width = GUI.cwScreenWidth;
        this.Height = GUI.cwScreenHeight;

        // The Commissioner is created and initialised before any of its events are subscribed, so
        // events raised during Init reach no handler on this page.
        m_clCommissioner = new Commissioner(GUI.cstrCommissioningDirectory,
                                            GUI.cstrStorageCardBaseDirectory,
                                            GUI.cstrCommissioningBaseDirectory,
                                            LogLevelSettings.enCommissioner);
        m_clCommissioner.Init();

        // The learn mode and reset delegates are kept in fields so that Dispose can remove exactly
        // these instances from Program.clBcuInterface, which outlives this page.
        m_clLearnModeChangedDelegate = new BcuInterface.LearnModeChangedEventHandler(clMSPInterface_OnLearnModeChanged);

        m_clResetIndicationDelegate = new BcuInterface.ResetIndicationEventHandler(clMSPInterface_OnResetIndication);

        m_clCommissioningDataCompletedDelegate = new Commissioner.CommissioningDataCompletedEventHandler(clCommissioner_OnCommissioningDataCompleted);

        m_clCommissioningDataProgressIndicationDelegate = new Commissioner.CommissioningDataProgressIndicationEventHandler(clCommissioner_OnCommissioningDataProgressIndication);
  
        m_clExceptionOccuredEventHandler = new Commissioner.ExceptionOccuredEventHandler(clCommissioner_OnExceptionOccured);

        m_clSystemInformationProgressIndicationDelegate = new Commissioner.SystemInformationProgressIndicationEventHandler(clCommissioner_OnSystemInformationProgressIndication);
        m_clSystemInformationCompletedDelegate = new Commissioner.SystemInformationCompletedEventHandler(clCommissioner_OnSystemInformationCompleted);

        m_clFileManager = new FileManagerProxy();

        // Until Dispose removes these handlers, the program-wide interface holds a reference to
        // this page and calls into it from its own context.
        Program.clBcuInterface.OnLearnModeChanged += m_clLearnModeChangedDelegate;
        Program.clBcuInterface.OnResetIndication += m_clResetIndicationDelegate;        

        // Completion, progress and exception events drive the progress dialog and the choice
        // between the end of the download and the firmware copy.
        m_clCommissioner.OnCommissioningDataCompleted += m_clCommissioningDataCompletedDelegate;
        m_clCommissioner.OnCommissioningDataProgressIndication += m_clCommissioningDataProgressIndicationDelegate;
        m_clCommissioner.OnExceptionOccured += m_clExceptionOccuredEventHandler;

        m_clCommissioner.OnSystemInformationProgressIndication += m_clSystemInformationProgressIndicationDelegate;
        m_clCommissioner.OnSystemInformationCompleted += m_clSystemInformationCompletedDelegate;

        // These three handlers report progress, completion and failure of the firmware copy
        // started in CommissioningCompleteInvoke.
        m_clFileManager.ProgressIndication += new FileManagerProxy.ProgressIndicationDelegate(this.m_clFileManager_ProgressIndication);
        m_clFileManager.OperationCompleted += new FileManagerProxy.OperationCompletedDelegate(this.m_clFileManager_OperationCompleted);
        m_clFileManager.ExceptionOccured += new FileManagerProxy.ExceptionOccuredDelegate(this.m_clFileManager_ExceptionOccured);

        m_awFunctionPosY = GUI.TwelveElements.cawFunctionPosY;

        clFirstSubPage = this;

        Configuration.Page clPageBase = new Configuration.Page();
        clPageBase.enParamDesc = Configuration.ParamDesc.TCommissioning;
        Tag = clPageBase;

        this.Text = GUI.clGeneralSettings.strCaptionCommissioningButton;

        // generate and create interactionunit controls
        GenerateInteractionUnits();
        GenerateMainBarControls();

        // add events for system button
        foreach (Control clControl in this.Controls)
        {
          // The exact type is compared, so only controls whose runtime type is GUISystemButton
          // itself get the handler, not subclasses of it.
          if (clControl.GetType() == typeof(GUISystemButton))
          {
            GUISystemButton clSystemButton = (GUISystemButton)clControl;
            // Leaving the page through a system button clears the in-progress flag that
            // OnActivated sets.
            clSystemButton.ChangePage += new GUISystemButton.ChangePageDelegate(
              clSystemButton_ChangePage);
          }
        }

        // event for treeview button
        m_clTreeView.AfterSelect += new TreeViewEventHandler(this.m_clTreeView_AfterSelect);

        // Initialise directory browser
        m_clDirectoryBrowser = new DirectoryBrowser(m_clTreeView, GUI.clGeneralSettings.strCaptionUSBStick);

        // set directories
        ReadUSBStickDirectories();
      }
      catch (Exception clException)
      {
        throw new GUIException("Could not instance the page Commissioning!", clException);
      }
    }
    #endregion

    /// <summary>
    /// Undoes what OnActivated sets, so the rest of the program no longer treats commissioning as
    /// running once another page is chosen.
    /// </summary>
    private void clSystemButton_ChangePage(object clSender)
    {
      Program.boCommissioningInProgress = false;
    }

    /// <summary>
    /// The page has been activated, e.g. becomes visible
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
      // The flag is set before the base handling runs, so it is already true for anything the base
      // class triggers on activation.
      Program.boCommissioningInProgress = true;
      base.OnActivated(e);
    }
 
    #region Private methods for the events that take place after the commissioning of the application fw and display fw
    /// <summary>
    /// Runs on the form's thread. Setting DialogResult ends the modal ShowDialog in
    /// clButtonReadConfiguration_Click; nulling the field makes later progress updates do nothing.
    /// </summary>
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
    /// BeginInvoke queues the handling on the thread that owns the form and returns without waiting
    /// for it.
    /// </summary>
    private void m_clFileManager_ExceptionOccured(Exception clException)
    {
      FileManagerProxy.ExceptionOccuredDelegate clExceptionOccuredDelegate = new FileManagerProxy.ExceptionOccuredDelegate(FileManagerExceptionOccured);
      this.BeginInvoke(clExceptionOccuredDelegate, new object[] { clException });
    }

    /// <summary>
    /// Runs after the firmware copy finishes: the Commissioner is told the update is done, the
    /// reboot notice is shown, then the watchdog is forced with true, whereas the error branch of
    /// CommissioningCompleteInvoke and ForceWatchdog pass false.
    /// </summary>
    private void FileManagerOperationCompleted()
    { 
      m_clCommissioner.UpdateFirmwareXscaleDone();

      Touch2MessageBox.Show(GUI.clGeneralSettings.strTextConfigurationReadReboot,
                            MessageBoxButtons.OK,
                            10,
                            DialogResult.OK);

      Program.WatchdogForce(true);
    }


    private void m_clFileManager_OperationCompleted()
    {
      this.BeginInvoke(new FileManagerProxy.OperationCompletedDelegate(FileManagerOperationCompleted));
    }


    /// <summary>
    /// The caption is replaced because the same progress dialog was showing commissioning data
    /// progress before the copy started.
    /// </summary>
    private void FileManagerProgressIndication(byte bProgress)
    {
      if (m_clProgress != null)
      {
        m_clProgress.strCaption = GUI.clGeneralSettings.strTextCopyApplicationFirmware;
        m_clProgress.bValue = bProgress;
      }
    }

    /// <summary>
    /// Marshals each copy progress value to the form's thread without blocking the file manager.
    /// </summary>
    private void m_clFileManager_ProgressIndication(byte bProgress)
    {
      FileManagerProxy.ProgressIndicationDelegate clProgressIndicationDelegate = new FileManagerProxy.ProgressIndicationDelegate(this.FileManagerProgressIndication);
      this.BeginInvoke(clProgressIndicationDelegate, new object[] { bProgress });
    }

    #endregion

    /// <summary>
    /// Nodes are scanned only when selected, so subdirectories are loaded as the user navigates
    /// rather than all at once.
    /// </summary>
    private void m_clTreeView_AfterSelect(object sender,System.Windows.Forms.TreeViewEventArgs e)
    {
      m_clDirectoryBrowser.ScanAndExpandNode(e.Node);
    }

    #region Events

    private delegate void SetLearnModeDelegate(bool boSetLearnModeOn);
    /// <summary>
    /// Invoke, unlike BeginInvoke, blocks the raising thread until the learn mode symbol has been
    /// updated.
    /// </summary>
    private void clMSPInterface_OnLearnModeChanged
      (bool boLearnModeOn)
    {
      SetLearnModeDelegate clSetLearnModeDelegate = new SetLearnModeDelegate(SetLearnMode);
      this.Invoke(clSetLearnModeDelegate, new object[] { boLearnModeOn });
    }

    /// <summary>
    /// After a reset the learn mode is shown as off, and the physical address view is invalidated
    /// so its Paint handler reads the address again.
    /// </summary>
    private void clMSPInterface_OnResetIndication()
    {
      SetLearnModeDelegate clSetLearnModeDelegate = new SetLearnModeDelegate(SetLearnMode);
      this.Invoke(clSetLearnModeDelegate, new object[] { false });

      this.Invoke(new UpdatePhysicalAddressDelegate(UpdatePhysicalAddress));
    }


    /// <summary>
    /// Each repaint reads the current address from the bus interface, so invalidating the control
    /// is all it takes to refresh the displayed value.
    /// </summary>
    private void clPhysicalAddress_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      m_clPhysicalAddress.SetValue(Program.clBcuInterface.clGetPhysicalAddress());
    }

    private void clProgramButton_Click(object sender, System.EventArgs e)
    {
      // Only toggles; the displayed state changes later, when the interface raises
      // OnLearnModeChanged and SetLearnMode runs.
      Program.clBcuInterface.ToggleLearnMode();
    }

	  /// <summary>
	  /// generate and create all necessary InteractionUnits from the xml file
	  /// and from the uservalues configuration
	  /// </summary>
    private void GenerateInteractionUnits()
    {
        // The interaction unit configurations are built here in code, each with a ParamDesc and
        // caption from the general settings, and then placed with CreateInteractionUnit.
        ValueView clValueView = new ValueView();
        clValueView.enParamDesc     = ParamDesc.TPhysicalAddressView;
        clValueView.enDatapointType = DataPointTypeValueView.UInt16;
        clValueView.boVisible = true;
        clValueView.strCaption = GUI.clGeneralSettings.strCaptionPhysicalAddress;

        // Grid positions depend on orientation. In landscape the items sit in column 0, rows 0 to
        // 3. In portrait they sit in row 4 or 5.
        if (GUI.enDisplayOrientation == DisplayOrientation.Landscape)
          m_clPhysicalAddress = (GUIValueView)CreateInteractionUnit(0, 0, clValueView, false);
        else
          m_clPhysicalAddress = (GUIValueView)CreateInteractionUnit(0, 4, clValueView, false); // 1st Horizontal Label Position
        
        // The Tag keeps the configuration object with the created control.
        m_clPhysicalAddress.Text = clValueView.strCaption;
        m_clPhysicalAddress.Tag  = clValueView;
        m_clPhysicalAddress.Paint += new System.Windows.Forms.PaintEventHandler(this.clPhysicalAddress_Paint);

        // get parameters
        BoolState clBoolState = new BoolState();
        clBoolState.enParamDesc = ParamDesc.TProgramButtonView;
        clBoolState.boVisible = true;
        clBoolState.enViewMode = ViewMode.Image;
        clBoolState.wOffSymbolFileRef = 2;
        clBoolState.wOnSymbolFileRef  = 1;
        clBoolState.strCaption = GUI.clGeneralSettings.strCaptionProgramButton;

        // Landscape places the learn mode view at column 0, row 1; portrait at column 1, row 4,
        // beside the physical address.
        if (GUI.enDisplayOrientation == DisplayOrientation.Landscape)
          m_clLearnMode = (GUIBoolState)CreateInteractionUnit(0, 1, clBoolState, true);
        else
          m_clLearnMode = (GUIBoolState)CreateInteractionUnit(1, 4, clBoolState, true); // 2nd Horizontal Label Position
        
        TButton clProgramButton = new TButton();
        clProgramButton.enParamDesc = ParamDesc.TProgramButton;
        clProgramButton.boVisible = true;
        clProgramButton.enFunction = ButtonFunction.SwitchInteractionPage;
        clProgramButton.enControlPhilosophy = ButtonControlPhilosophy.MomentaryPushButton;
        clProgramButton.enViewMode = ViewMode.Image;
        clProgramButton.wSymbolButtonOnFileRef = 0;

        GUIButton clGUIProgramButton;
        if (GUI.enDisplayOrientation == DisplayOrientation.Landscape)
          clGUIProgramButton = (GUIButton)CreateInteractionUnit(0, 2, clProgramButton, false);
        else
          clGUIProgramButton = (GUIButton)CreateInteractionUnit(1, 5, clProgramButton, false);   
        // A click on this button toggles learn mode through clProgramButton_Click.
        clGUIProgramButton.Click += new System.EventHandler(this.clProgramButton_Click);

        TButton clButtonReadConfigurationButton = new TButton();
        // This button shares ParamDesc.TProgramButton with the program button; what it does is set
        // by the Click handler attached below.
        clButtonReadConfigurationButton.enParamDesc = ParamDesc.TProgramButton;
        clButtonReadConfigurationButton.boVisible = true;
        clButtonReadConfigurationButton.enFunction = ButtonFunction.SwitchInteractionPage;
        clButtonReadConfigurationButton.enControlPhilosophy = ButtonControlPhilosophy.MomentaryPushButton;
        clButtonReadConfigurationButton.enViewMode = ViewMode.Image;
        clButtonReadConfigurationButton.wSymbolButtonOnFileRef = 1;
        clButtonReadConfigurationButton.strCaption = GUI.clGeneralSettings.strCaptionReadCommissioningButton;

        if (GUI.enDisplayOrientation == DisplayOrientation.Landscape)
          m_clButtonReadConfiguration = (GUIButton)CreateInteractionUnit(0, 3, clButtonReadConfigurationButton, false);
        else
          m_clButtonReadConfiguration = (GUIButton)CreateInteractionUnit(0, 5, clButtonReadConfigurationButton, false);
        // A click starts the whole read-configuration flow.
        m_clButtonReadConfiguration.Click += new System.EventHandler(this.clButtonReadConfiguration_Click);

      // The two tree view layouts differ only in the second numeric argument, 1 in landscape and 0
      // in portrait.
      if (GUI.enDisplayOrientation == DisplayOrientation.Landscape)
      {
        m_clTreeView = new GUIControls.GUITreeView
            (this,
            GUI.clGeneralSettings.strCaptionSourcePath,
            0, 1, 2, 4, false);
      }
      else
      {
        m_clTreeView = new GUIControls.GUITreeView
            (this,
            GUI.clGeneralSettings.strCaptionSourcePath,
            0, 0, 2, 4, false);
      }
        // Every node uses image index 0, the single icon loaded into m_clIconList in
        // InitializeComponent.
        m_clTreeView.ImageList = m_clIconList;
        m_clTreeView.ImageIndex = 0;

        // add to the controls
        this.Controls.Add(m_clTreeView);
    }

    /// <summary>
    /// UpdateTreeView fills the tree under the root captioned strCaptionUSBStick;
    /// clButtonReadConfiguration_Click relies on that caption to turn a node path into a disk path.
    /// </summary>
    private void ReadUSBStickDirectories()
    {
      TreeNode clUSBRoot = new TreeNode(GUI.clGeneralSettings.strCaptionUSBStick);

      m_clDirectoryBrowser.UpdateTreeView();
    }

    /// <summary>
    /// Timer callbacks run on a thread pool thread, so WatchdogForce(false) is queued to the form's
    /// thread with BeginInvoke.
    /// </summary>
    private void ForceWatchdog(object state)
    {
      Program.ForceWatchDogDelegate clForceWatchDogDelegate = Program.WatchdogForce;
      this.BeginInvoke(clForceWatchDogDelegate, new object[] { false });
    }
    #endregion

    /// <summary>
    /// Starts the download and then waits in a modal progress dialog. ShowDialog returns once a
    /// completion or exception handler sets the dialog's DialogResult; handlers queued with
    /// BeginInvoke run in the dialog's message loop meanwhile.
    /// </summary>
    private void clButtonReadConfiguration_Click(object sender, System.EventArgs e)
    {
      try
      {
        // The flag is cleared on every click so an error from an earlier attempt does not affect
        // this one.
        m_boDownloadCommissioningDataError = false;

        // A dialog still referenced from an earlier attempt is aborted and disposed before the
        // field is replaced.
        if (m_clProgress != null)
        {
          m_clProgress.DialogResult = DialogResult.Abort;
          m_clProgress.Dispose();
        }

        m_clProgress = new DialogProgress(GUI.clGeneralSettings.strCaptionReadCommissioningButton);

        // With no node selected, SelectedNode is null, the access throws, and the catch below
        // shows the not-read message.
        String strPath = m_clTreeView.SelectedNode.FullPath;
        // The tree shows the USB caption as its root label. Replacing it gives the path on disk.
        // For example, "USB Stick\cfg" becomes "\Hard Disk\cfg".
        strPath = strPath.Replace(GUI.clGeneralSettings.strCaptionUSBStick, GUI.cstrStorageCardBaseDirectory);

        // Only a directory that the browser recognises as holding a parameterization is
        // downloaded; otherwise the user just gets the no-valid-configuration message.
        if (m_clDirectoryBrowser.boContainsParameterization(strPath))
        {
          // With the extended character set enabled, the configured font file under the additional
          // font directory is removed from the font handler before the download begins.
          if (GUI.clGeneralSettings.boCharacterSetExtended == true)
          {
            String strFilePath = System.IO.Path.Combine(GUI.cstrAdditionalFontDirectory, GUI.clGeneralSettings.strFontName);
            DeviceSettings.FontHandler.RemoveFont(strFilePath);
          }

          m_clCommissioner.CommissioningDataDownload(strPath);

          // The stand-by timer is stopped before the modal wait begins.
          Program.StopStandByTimer();

          m_clProgress.ShowDialog();

          // The flag is set by OnExceptionInvoke while the dialog was open, so the success message
          // appears only when no exception was reported.
          if (!m_boDownloadCommissioningDataError)
          {
            Touch2MessageBox.Show(GUI.clGeneralSettings.strTextConfigurationRead,
                                  MessageBoxButtons.OK,
                                  10,
                                  DialogResult.OK);
          }

          // Whatever the outcome, a one-shot timer calls ForceWatchdog after 100 ms (the period is
          // Timeout.Infinite). The field keeps the timer referenced; an unreferenced
          // System.Threading.Timer may be collected before it fires.
          m_clForceWatchDogInvoke = new System.Threading.Timer(new TimerCallback(ForceWatchdog), null, 100, Timeout.Infinite);
        }
        else
        {
          Touch2MessageBox.Show(GUI.clGeneralSettings.strTextNoValidConfiguration,
                          MessageBoxButtons.OK);
        }
      }
      catch (Exception ex)
      {
        // Mirrors OnExceptionInvoke: mark the error, log it, close the dialog and tell the user.
        m_boDownloadCommissioningDataError = true;

        // Log exception without informing user
        Program.LogException(ex);

        if (m_clProgress != null)
        {
          m_clProgress.DialogResult = DialogResult.OK;
          m_clProgress = null;
        }

        Touch2MessageBox.Show(GUI.clGeneralSettings.strTextConfigurationNotRead,
                              MessageBoxButtons.OK);
      }
    }

    /// <summary>
    /// Must run on the form's thread; both callers reach it through Invoke.
    /// </summary>
    private void SetLearnMode(bool boLearnModeOn)
    {
      m_clLearnMode.SetState(boLearnModeOn);
    }

    private delegate void UpdatePhysicalAddressDelegate();
    private void UpdatePhysicalAddress()
    {
      m_clPhysicalAddress.Invalidate();
    }

    private delegate void UpdateProgressBarInvokation(byte bProgress);
    /// <summary>
    /// Values above 90 are lowered by one before display, e.g. 100 is shown as 99 and 91 as 90;
    /// values up to 90 pass unchanged.
    /// </summary>
    private void CommissioningDataProgressIndication(byte bProgressValue)
    {
      if (m_clProgress != null)
      {
        m_clProgress.strCaption = GUI.clGeneralSettings.strCaptionReadCommissioningButton;

        if (bProgressValue > 90)
          bProgressValue -= 1;

        m_clProgress.bValue = bProgressValue;
      }
    }

    private delegate void SystemInformationCompletedDelegate(Commissioning.SystemInformation clSystemInformation);
    private void SystemInformationCompleted(Commissioning.SystemInformation clSystemInformation)
    {
    }

    /// <summary>
    /// Queues the system information result to the form's thread.
    /// </summary>
    private void clCommissioner_OnSystemInformationCompleted(Commissioning.SystemInformation clSystemInformation)
    {
      SystemInformationCompletedDelegate clSystemInformationCompletedDelegate = new SystemInformationCompletedDelegate(SystemInformationCompleted);
      this.BeginInvoke(clSystemInformationCompletedDelegate, new object[] { clSystemInformation });
    }

    private delegate void SystemInformationProgressIndicationDelegate(byte bProgressValue);
    /// <summary>
    /// The caption is switched so the shared dialog shows that system information is being read.
    /// </summary>
    private void SystemInformationProgressIndication(byte bProgressValue)
    {
      if (m_clProgress != null)
      {
        m_clProgress.strCaption = GUI.clGeneralSettings.strCaptionReadingSystemInformation;
        m_clProgress.bValue = bProgressValue;
      }
    }

    /// <summary>
    /// Marshals system information progress to the form's thread without blocking the Commissioner.
    /// </summary>
    private void clCommissioner_OnSystemInformationProgressIndication(byte bProgressValue)
    {
      SystemInformationProgressIndicationDelegate clSystemInformationProgressIndicationDelegate = new SystemInformationProgressIndicationDelegate(SystemInformationProgressIndication);
      this.BeginInvoke(clSystemInformationProgressIndicationDelegate, new object[] { bProgressValue });
    }

    /// <summary>
    /// Marshals commissioning data progress to CommissioningDataProgressIndication on the form's
    /// thread.
    /// </summary>
    private void clCommissioner_OnCommissioningDataProgressIndication(byte bProgressValue)
    {
      UpdateProgressBarInvokation clUpdateProgressBarInvokation = new UpdateProgressBarInvokation(CommissioningDataProgressIndication);
      this.BeginInvoke(clUpdateProgressBarInvokation, new object[] { bProgressValue });
    }

    private delegate void OnExceptionInvokation(Exception clException);
    /// <summary>
    /// The error flag is set first, so a CommissioningCompleteInvoke that runs afterwards takes its
    /// failure branch.
    /// </summary>
    private void OnExceptionInvoke(Exception clException)
    {
      m_boDownloadCommissioningDataError = true;

      // Log exception without informing user
      Program.LogException(clException);

      if (m_clProgress != null)
      {
        m_clProgress.DialogResult = DialogResult.OK;
        m_clProgress = null;
      }

      Touch2MessageBox.Show(GUI.clGeneralSettings.strTextConfigurationNotRead,
                            MessageBoxButtons.OK);
    }

    /// <summary>
    /// The form's own OnExceptionInvoke is wrapped in ViewAndLogExceptionDelegate, whose signature
    /// it matches, and queued to the form's thread.
    /// </summary>
    private void clCommissioner_OnExceptionOccured(Exception clException)
    {
      ViewAndLogExceptionDelegate clViewAndLogExceptionDelegate = new ViewAndLogExceptionDelegate(this.OnExceptionInvoke);
      this.BeginInvoke(clViewAndLogExceptionDelegate, new object[] { clException });
    }

    private delegate void OperationCompletedInvokation();
    /// <summary>
    /// Three outcomes: without error and with a firmware update required, the XScale directory is
    /// copied and the dialog stays open until the file manager reports back; without error and no
    /// update, the dialog is closed; after an error, the dialog is closed and the watchdog is
    /// forced with false.
    /// </summary>
    private void CommissioningCompleteInvoke()
    {
      try
      {
        if (!m_boDownloadCommissioningDataError)
        {
          // Only start XScale Firmware Download when parameters are downloaded without error
          if (m_clCommissioner.boCheckUpdateFirmwareXscaleIsRequired())
          {
            if (!Directory.Exists(GUI.cstrPathXScaleSwSource))
            {
              Touch2MessageBox.Show(String.Concat("Unexpected Exception while copying the XScale Software: The Source Path ",
                                                  GUI.cstrPathXScaleSwSource, 
                                                  " does not exist!"),
                                    MessageBoxButtons.OK);
            }
            if (!Directory.Exists(GUI.cstrPathXScaleSwDestination))
            {
              Touch2MessageBox.Show(String.Concat("Unexpected Exception while copying the XScale Software: The Destination Path ", 
                                                  GUI.cstrPathXScaleSwDestination, 
                                                  " does not exist!"),
                                    MessageBoxButtons.OK);
            }

            // Copy application software
            DirectoryInfo clSourceDirectoryInfo = new DirectoryInfo(GUI.cstrPathXScaleSwSource);
            DirectoryInfo clDestinationDirectoryInfo = new DirectoryInfo(GUI.cstrPathXScaleSwDestination);

            // Progress, completion and failure of this copy arrive through the three
            // FileManagerProxy handlers attached in the constructor.
            m_clFileManager.Copy(clSourceDirectoryInfo, clDestinationDirectoryInfo, true, true);
          }
          // Only application parameters are downloaded
          else if (m_clProgress != null)
          {
            m_clProgress.DialogResult = DialogResult.OK;
            m_clProgress = null;
          }
        }
        else
        {
          if (m_clProgress != null)
          {
            m_clProgress.DialogResult = DialogResult.OK;
            m_clProgress = null;
          }

          Program.WatchdogForce(false);
        }
      }
      catch (Exception clException)
      {
        Program.ViewAndLogException(clException);
      }
    }

    /// <summary>
    /// Queues the completion to the form's thread, where CommissioningCompleteInvoke reads the
    /// error flag.
    /// </summary>
    private void clCommissioner_OnCommissioningDataCompleted()
    {
      this.BeginInvoke(new OperationCompletedInvokation(CommissioningCompleteInvoke));
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      // Detaching from the shared interface stops it from calling into a disposed page and lets
      // the page be collected.
      Program.clBcuInterface.OnLearnModeChanged -= m_clLearnModeChangedDelegate;
      Program.clBcuInterface.OnResetIndication  -= m_clResetIndicationDelegate;
      
      base.Dispose( disposing );
    }

    #region Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager clResources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCommissioning));
      this.m_clIconList = new System.Windows.Forms.ImageList();
      this.SuspendLayout();
      // 
      // m_clIconList
      // 
      this.m_clIconList.ImageSize = new System.Drawing.Size(24, 24);
      this.m_clIconList.Images.Clear();
      this.m_clIconList.Images.Add(((System.Drawing.Icon)(clResources.GetObject("resource"))));
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(800, 480);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "FrmCommissioning";
      this.Text = "Page Commissioning";
      this.ResumeLayout(false);
    }
    #endregion

    #region private fields
    /// <summary>
    /// Stored delegate instances, so the same objects that were subscribed can be unsubscribed
    /// later.
    /// </summary>
    private BcuInterface.LearnModeChangedEventHandler m_clLearnModeChangedDelegate;
    private BcuInterface.ResetIndicationEventHandler m_clResetIndicationDelegate;
    private Commissioner.CommissioningDataCompletedEventHandler m_clCommissioningDataCompletedDelegate;
    private Commissioner.CommissioningDataProgressIndicationEventHandler m_clCommissioningDataProgressIndicationDelegate;
    private Commissioner.ExceptionOccuredEventHandler m_clExceptionOccuredEventHandler;
    private Commissioner.SystemInformationProgressIndicationEventHandler m_clSystemInformationProgressIndicationDelegate;
    private Commissioner.SystemInformationCompletedEventHandler m_clSystemInformationCompletedDelegate;

    private GUIValueView m_clPhysicalAddress;
    private GUIBoolState m_clLearnMode;
    private GUIControls.GUITreeView m_clTreeView;
    private System.Windows.Forms.ImageList m_clIconList;
    private GUIButton m_clButtonReadConfiguration;
    /// <summary>
    /// The progress dialog of the current read attempt; null when none is open or after a handler
    /// has closed it.
    /// </summary>
    private DialogProgress m_clProgress;
    private DirectoryBrowser m_clDirectoryBrowser;
    /// <summary>
    /// Holds the one-shot watchdog timer so it stays referenced until it fires.
    /// </summary>
    private System.Threading.Timer m_clForceWatchDogInvoke;
    private FileManagerProxy m_clFileManager;
    /// <summary>
    /// the main data collection
    /// </summary>
    private Commissioning.Commissioner m_clCommissioner;
    /// <summary>
    /// True once the current read attempt has failed; read by the read button handler and by
    /// CommissioningCompleteInvoke.
    /// </summary>
    private bool m_boDownloadCommissioningDataError;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion
  }
  #endregion
}
