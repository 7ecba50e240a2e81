/*
 * Runs commissioning on the panel: it unzips or zips the configuration data, downloads or uploads
 * the dia show, and copies software files when an unzip requires it. Each public call sets
 * m_enState, prepares the shared progress dialog, starts the matching Commissioner or
 * FileManagerProxy operation, then shows the dialog modally. Commissioner and file-manager events
 * arrive through handlers that post work to Program.clStartPage with BeginInvoke. On that thread,
 * progress values update the dialog and a marker file, and completion handlers close the dialog
 * and branch on m_enState. The error paths set m_boCommissioningError, write the exception chain
 * to Error.log, and show a message. Successful configuration unzips end in a watchdog reset.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using FileHandling.Logging;
using Commissioning;

using Timer = System.Threading.Timer;
using SystemInformation = Commissioning.SystemInformation;

namespace GUI
{
    /// <summary>
    /// Handles events from the commisioning component
    /// </summary>
    class RemoteCommissioning
    {
        /// <summary>
        /// Signature of the caption-and-percent notification raised while configuration data is
        /// read or software files are copied.
        /// </summary>
        public delegate void ProgressDelegate( string strCaption, byte bProgress );
        private ProgressDelegate m_dlgProgressIndication;
        /// <summary>
        /// The event is backed by m_dlgProgressIndication, which stays null until someone
        /// subscribes, so every raise checks for null first.
        /// </summary>
        public event ProgressDelegate ProgressIndication
        {
            add { m_dlgProgressIndication = (ProgressDelegate)Delegate.Combine( m_dlgProgressIndication, value ); }
            remove { m_dlgProgressIndication = (ProgressDelegate)Delegate.Remove( m_dlgProgressIndication, value ); }
        }

        /// <summary>
        /// Raised with true when an unzip starts, and with false when it fails or when it finishes
        /// without a software copy.
        /// </summary>
        public delegate void CommissioningInProgressDelegate( bool boYesNo );
        private CommissioningInProgressDelegate m_dlgCommissioningInProgress;
        public event CommissioningInProgressDelegate CommissioningInProgress
        {
            add { m_dlgCommissioningInProgress = (CommissioningInProgressDelegate)Delegate.Combine( m_dlgCommissioningInProgress, value ); }
            remove { m_dlgCommissioningInProgress = (CommissioningInProgressDelegate)Delegate.Remove( m_dlgCommissioningInProgress, value ); }
        }

        /// <summary>
        /// Set when an operation starts and read by the completion handlers to choose their path.
        /// CommissioningComplete and DiaShowCompleted return it to Idle afterwards.
        /// </summary>
        enum State
        {
            Idle,
            ReadCommissioningData,
            WriteCommissioningData,
            ReadDiaShow,
            WriteDiaShow
        }

        /// <summary>
        /// These delegate types are used only to marshal handler calls through Control.BeginInvoke
        /// onto the start page's thread.
        /// </summary>
        delegate void UpdateProgressBarInvokation( byte bProgress );
        delegate void SystemInformationCompletedDelegate( SystemInformation clSystemInformation );
        delegate void SystemInformationProgressIndicationDelegate( byte bProgressValue );
        delegate void OnExceptionInvokation( Exception clException );
        delegate void OperationCompletedInvokation();
        delegate void DiaShowDownloadInvokation( string strSourceDirectory );
        delegate void DiaShowUploadInvokation( string strDestinationDirectory );
        delegate void UnzipDataInvokation( string strSourceDirectory );
        delegate void ZipDataInvokation( string strDestinationDirectory );

        /// <summary>
        /// Handler instances created in the constructor and registered on the Commissioner's
        /// events.
        /// </summary>
        Commissioner.CommissioningDataCompletedEventHandler m_clCommissioningDataCompletedDelegate;
        Commissioner.CommissioningDataProgressIndicationEventHandler m_clCommissioningDataProgressIndicationDelegate;
        Commissioner.ExceptionOccuredEventHandler m_clExceptionOccuredEventHandler;
        Commissioner.SystemInformationProgressIndicationEventHandler m_clSystemInformationProgressIndicationDelegate;
        Commissioner.SystemInformationCompletedEventHandler m_clSystemInformationCompletedDelegate;
        Commissioner.DiaShowProgressIndicationEventHandler m_clDiaShowProgressIndicationDelegate;
        Commissioner.DiaShowCompletedEventHandler m_clDiaShowCompletedDelegate;

        /// <summary>
        /// Holding the timer in a field keeps the System.Threading.Timer referenced so it is not
        /// garbage-collected before it fires.
        /// </summary>
        Timer m_clAutoRebootTimer;

        /// <summary>
        /// m_enState holds the current operation and selects the completion path.
        /// </summary>
        State m_enState;
        /// <summary>
        /// The captions and messages below are chosen when an operation starts and are read later
        /// by the progress, completion and exception callbacks, so they always reflect the most
        /// recently started operation.
        /// </summary>
        private string m_strCaptionDiaShowProgress;
        private string m_strActionComplete;
        private string m_strActionAborted;

        /// <summary>
        /// Null when no dialog is open. The closing paths set DialogResult to OK, which ends the
        /// modal ShowDialog, and then null the field so later callbacks leave it alone.
        /// </summary>
        private DialogProgress m_clProgress = null;
        /// <summary>
        /// Cleared when an operation starts and set by any failure. Completion handlers read it to
        /// suppress success messages or to take the failure branch.
        /// </summary>
        private bool m_boCommissioningError = false;
        private FileManagerProxy m_clFileManager;
        private Commissioning.Commissioner m_clCommissioner;
        private FileLoggerTxt m_clLogFile;

        public RemoteCommissioning()
        {
            // The same Error.log path that DeleteErrorLogFile removes and that
            // RemoteExceptionReport writes to.
            string strErrorLogFilePath = Path.Combine(GUI.cstrProgressErrorDirectory, "Error.log");
            m_clLogFile = new FileLoggerTxt(strErrorLogFilePath, LogLevelSettings.enGUI, 0/*max filesize*/, false);

            m_clCommissioner = new Commissioning.Commissioner( GUI.cstrCommissioningDirectory,
                                                               GUI.cstrStorageCardBaseDirectory,
                                                               GUI.cstrCommissioningBaseDirectory,
                                                               LogLevelSettings.enCommissioner );
            // Init is called before any handler is attached, so events raised during
            // initialisation reach no handler.
            m_clCommissioner.Init();

            // Instanciate delegates
            m_clCommissioningDataCompletedDelegate               = new Commissioner.CommissioningDataCompletedEventHandler(clCommissioner_OnCommissioningDataCompleted);                                                    
            m_clCommissioningDataProgressIndicationDelegate      = new Commissioner.CommissioningDataProgressIndicationEventHandler(clCommissioner_OnCommissioningDataProgressIndication);
            m_clExceptionOccuredEventHandler                     = new Commissioner.ExceptionOccuredEventHandler( clCommissioner_OnExceptionOccured );
            m_clSystemInformationProgressIndicationDelegate      = new Commissioner.SystemInformationProgressIndicationEventHandler( clCommissioner_OnSystemInformationProgressIndication );
            m_clSystemInformationCompletedDelegate               = new Commissioner.SystemInformationCompletedEventHandler( clCommissioner_OnSystemInformationCompleted );
            m_clDiaShowProgressIndicationDelegate                = new Commissioner.DiaShowProgressIndicationEventHandler( clCommissioner_OnDiaShowProgressIndication );
            m_clDiaShowCompletedDelegate                         = new Commissioner.DiaShowCompletedEventHandler( clCommissioner_OnDiaShowCompleted ); 
            m_clFileManager                                      = new FileManagerProxy();
            // File-manager events are marshalled in the same way as the Commissioner's and drive
            // the software-copy phase that follows an unzip.
            m_clFileManager.ProgressIndication                  += new FileManagerProxy.ProgressIndicationDelegate( m_clFileManager_ProgressIndication );
            m_clFileManager.OperationCompleted                  += new FileManagerProxy.OperationCompletedDelegate( m_clFileManager_OperationCompleted );
            m_clFileManager.ExceptionOccured                    += new FileManagerProxy.ExceptionOccuredDelegate( m_clFileManager_ExceptionOccured );
            
            // Register to delegates
            m_clCommissioner.OnCommissioningDataCompleted           += m_clCommissioningDataCompletedDelegate;
            m_clCommissioner.OnCommissioningDataProgressIndication  += m_clCommissioningDataProgressIndicationDelegate;
            m_clCommissioner.OnExceptionOccured                     += m_clExceptionOccuredEventHandler;
            m_clCommissioner.OnSystemInformationProgressIndication  += m_clSystemInformationProgressIndicationDelegate;
            m_clCommissioner.OnSystemInformationCompleted           += m_clSystemInformationCompletedDelegate;
            m_clCommissioner.OnDiaShowProgressIndication            += m_clDiaShowProgressIndicationDelegate;
            m_clCommissioner.OnDiaShowCompleted                     += m_clDiaShowCompletedDelegate;
        }

        /// <summary>
        /// Starts unpacking the configuration archive from the given directory onto the panel. The
        /// state is set to WriteCommissioningData, so completion ends in CommissioningDataWritten.
        /// A missing archive throws and goes to the catch block, which reports it, closes any
        /// dialog, clears the in-progress signal and shows a failure message.
        /// </summary>
        private void CommissioningDataUnzipInvoke( string strZippedDataSourceDirectory )
        {
            try
            {
                if( m_dlgCommissioningInProgress != null )
                {
                    m_dlgCommissioningInProgress( true );
                }

                m_enState = State.WriteCommissioningData;
                m_boCommissioningError = false;

                // On the commissioning startup page no progress dialog is created. The method then
                // returns right after starting the unzip, and progress updates skip the dialog.
                if( Program.clStartPage.GetType() != typeof( PageCommissioningStartup ) )
                {
                    m_clProgress = new DialogProgress( GUI.clGeneralSettings.strCaptionReadCommissioningButton );
                    m_strActionAborted = GUI.clGeneralSettings.strTextConfigurationRead;
                }
                else
                {
                    m_clProgress = null;
                    m_strActionAborted = "The configuration could not been read!";
                }

                // Precondition: the directory must contain Config.zip. This is only an existence
                // check; the archive's contents are not inspected.
                string strConfigZipPath = Path.Combine( strZippedDataSourceDirectory, "Config.zip" );
                if( File.Exists( strConfigZipPath ) )
                {

                    // With the extended character set enabled, the configured font is removed from
                    // the additional-font directory before the Commissioner unzips.
                    if( (GUI.clGeneralSettings != null) && GUI.clGeneralSettings.boCharacterSetExtended )
                    {
                        string strFontPath = Path.Combine( GUI.cstrAdditionalFontDirectory, GUI.clGeneralSettings.strFontName );
                        DeviceSettings.FontHandler.RemoveFont( strFontPath );
                    }
                    // The operation is started before ShowDialog because ShowDialog blocks until a
                    // completion or exception callback sets DialogResult. The dialog is created
                    // before this call, so early progress callbacks already find it.
                    m_clCommissioner.CommissioningDataUnzip( strZippedDataSourceDirectory );


                    Program.StopStandByTimer();
                
                    if( m_clProgress != null  )
                    {
                        m_clProgress.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception( "File does not Exist: Config.zip. Unable to unzip the commissioning data" );
                }
            }
            catch( Exception clException )
            {
                m_boCommissioningError = true;
                RemoteExceptionReport( clException );
                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                // Back to normal state
                if( m_dlgCommissioningInProgress != null )
                {
                    m_dlgCommissioningInProgress( false );
                }
                // clGeneralSettings may be null here, as the try block allows, so a fixed English
                // text is used in that case.
                Touch2MessageBox.Show( ( GUI.clGeneralSettings != null ) ? GUI.clGeneralSettings.strTextConfigurationNotRead : "The configuration could not been read!", MessageBoxButtons.OK );
            }
        }
        /// <summary>
        /// Public entry point; runs the unzip on the caller's thread.
        /// </summary>
        public void CommissioningDataUnzip( string strZippedDataSourceDirectory )
        {
            CommissioningDataUnzipInvoke( strZippedDataSourceDirectory );
        }

        /// <summary>
        /// Packs the configuration into the given directory. The state is set to
        /// ReadCommissioningData, so completion ends in CommissioningDataRead.
        /// </summary>
        private void CommissioningDataZipInvoke( string strZippedDataDestinationDirectory )
        {
            try
            {
                m_enState = State.ReadCommissioningData;
                m_strActionAborted = GUI.clGeneralSettings.strTextConfigurationNotWritten;
                m_boCommissioningError = false;

                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    // A dialog left from an earlier operation is aborted and disposed before the
                    // field is replaced, so no two dialogs share m_clProgress.
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }

                m_clProgress = new DialogProgress( GUI.clGeneralSettings.strCaptionWriteConfigurationButton );
                // The Commissioner is started after the dialog exists and before the blocking
                // ShowDialog, as in the unzip path.
                m_clCommissioner.CommissioningDataZip( strZippedDataDestinationDirectory );

                Program.StopStandByTimer();
                m_clProgress.ShowDialog();
            }
            catch( Exception clException )
            {
                m_boCommissioningError = true;
                RemoteExceptionReport( clException );
                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                // A failure here is reported, the dialog is closed and the configuration-not-read
                // text is shown.
                Touch2MessageBox.Show( GUI.clGeneralSettings.strTextConfigurationNotRead, MessageBoxButtons.OK );
            }
        }
        /// <summary>
        /// Public entry point; runs the zip on the caller's thread.
        /// </summary>
        public void CommissioningDataZip( string strZippedDataDestinationDirectory )
        {
            CommissioningDataZipInvoke( strZippedDataDestinationDirectory );
        }
    
        /// <summary>
        /// Downloads the dia show from the given directory. The success caption and the abort texts
        /// are stored first, so DiaShowProgressIndication, DiaShowCompleted and
        /// CommissioningException can use them later.
        /// </summary>
        private void DiaShowDownloadInvoke( string strSourceDirectory )
        {
            try
            {
                m_strCaptionDiaShowProgress = GUI.clGeneralSettings.strCaptionReadDiashowButton;
                m_strActionComplete         = GUI.clGeneralSettings.strTextDiaShowReadSuccessfully;
                m_strActionAborted          = GUI.clGeneralSettings.strTextDiashowNotRead;
                m_boCommissioningError = false;

                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }

                m_clProgress = new DialogProgress( GUI.clGeneralSettings.strCaptionReadDiashowButton );

                m_enState = State.ReadDiaShow;        
                m_clCommissioner.DiaShowDownload( strSourceDirectory );

                Program.StopStandByTimer();
                m_clProgress.ShowDialog();


            }
            catch( Exception )
            {
                // This catch shows only the fixed not-read text and does not call
                // RemoteExceptionReport, so the exception is not written to Error.log.
                m_boCommissioningError = true;
                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show( GUI.clGeneralSettings.strTextDiashowNotRead, MessageBoxButtons.OK );
            }
        }
        /// <summary>
        /// Public entry point; runs the download on the caller's thread.
        /// </summary>
        public void DiaShowDownload( string strSourceDirectory )
        {
            DiaShowDownloadInvoke( strSourceDirectory );
        }
        
        /// <summary>
        /// Uploads the dia show to the given directory, following the same sequence as the download
        /// but with WriteDiaShow and the write texts.
        /// </summary>
        private void DiaShowUploadInvoke( string strDestinationDirectory )
        {
            try
            {
                
                m_strCaptionDiaShowProgress = GUI.clGeneralSettings.strCaptionWriteDiashowButton;
                m_strActionComplete         = GUI.clGeneralSettings.strTextDiaShowPicturesStored;
                m_strActionAborted          = GUI.clGeneralSettings.strTextDiashowNotWritten;
                m_boCommissioningError = false;

                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.Abort;
                    m_clProgress.Dispose();
                }

                m_clProgress = new DialogProgress( GUI.clGeneralSettings.strCaptionWriteDiashowButton );

                m_enState = State.WriteDiaShow;        
                m_clCommissioner.DiaShowUpload( strDestinationDirectory );


                Program.StopStandByTimer();
                
                m_clProgress.ShowDialog();
            }
            catch( Exception )
            {
                // As in the download, only a fixed message is shown, and the exception is not
                // logged.
                m_boCommissioningError = true;
                // If the ProgressIndicatorDialog is being used
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }
                Touch2MessageBox.Show( GUI.clGeneralSettings.strTextDiashowNotWritten, MessageBoxButtons.OK );
            }
        }
        /// <summary>
        /// Public entry point; runs the upload on the caller's thread.
        /// </summary>
        public void DiaShowUpload( string strDestinationDirectory )
        {
            DiaShowUploadInvoke( strDestinationDirectory );
        }

        /// <summary>
        /// Target of the marshalled system-information completion; it does nothing with the result.
        /// </summary>
        private void SystemInformationCompleted( SystemInformation clSystemInformation )
        {
        }

        /// <summary>
        /// Runs on the start page's thread. It forwards the copy percentage to ProgressIndication
        /// subscribers and mirrors it in the dialog under the copy caption.
        /// </summary>
        private void FileManagerProgressIndication( byte bProgress )
        {
            if( m_dlgProgressIndication != null )
            {
                m_dlgProgressIndication( "Copying XScale SW", bProgress );
            }
            if( m_clProgress != null )
            {
                m_clProgress.strCaption = GUI.clGeneralSettings.strTextCopyApplicationFirmware;
                m_clProgress.bValue = bProgress;
            }
        }
        /// <summary>
        /// Raised by FileManagerProxy; posts the update so the dialog is touched only from the
        /// start page's thread.
        /// </summary>
        private void m_clFileManager_ProgressIndication( byte bProgress )
        {
            Program.clStartPage.BeginInvoke( new FileManagerProxy.ProgressIndicationDelegate( FileManagerProgressIndication ), new object[] { bProgress } );
        }

        /// <summary>
        /// Posts Program.WatchdogForce instead of calling it, so a call from the timer's
        /// thread-pool thread still runs on the start page's thread.
        /// </summary>
        private void ForceWatchdog( bool boReboot )
        {
            Program.clStartPage.BeginInvoke( new Program.ForceWatchDogDelegate( Program.WatchdogForce ), new object[] { boReboot } );
        }

        /// <summary>
        /// Timer callback. The state object is the boxed bool given when the timer was made: true
        /// from FileManagerOperationCompleted, false from CommissioningDataWritten.
        /// </summary>
        private void AutoRebootInvoke( object clRebootDevice )
        {
            bool boReboot = (bool)clRebootDevice;
            ForceWatchdog( boReboot );
        }

        /// <summary>
        /// Runs after the software copy ends, the second phase of a successful unzip. It tells the
        /// Commissioner the copy is done, shows a message and calls Program.WatchdogForce(true).
        /// </summary>
        private void FileManagerOperationCompleted()
        {
            m_clCommissioner.UpdateFirmwareXscaleDone();

            string strMessage;
            // Is the application initialized?
            if( GUI.boInitialized )
            {
                // When the application is initialised, the localised text is used and no timer is
                // started.
                strMessage = GUI.clGeneralSettings.strTextConfigurationReadReboot;
            }
            else
            {
                strMessage = "The Configuration has been read. The Panel will reboot.";
                // Before initialisation there are no settings texts, so a fixed message is shown,
                // and a one-shot 10 000 ms timer is started that posts WatchdogForce(true).
                m_clAutoRebootTimer = new Timer( new TimerCallback(AutoRebootInvoke), true, 10000, Timeout.Infinite );
            }

            // The message box is shown before the WatchdogForce(true) call that follows it.
            Touch2MessageBox.Show(strMessage, MessageBoxButtons.OK, 10, DialogResult.OK);
            // Reboot the application
            Program.WatchdogForce(true);
        }
        private void m_clFileManager_OperationCompleted()
        {
            // Posts the completion handler to the start page's thread without arguments.
            Program.clStartPage.BeginInvoke( new FileManagerProxy.OperationCompletedDelegate( FileManagerOperationCompleted ) );
        }

        /// <summary>
        /// A failed copy is logged, the dialog is closed and WatchdogForce(false) is called.
        /// </summary>
        private void FileManagerExceptionOccured(Exception clException)
        {
            RemoteExceptionReport(clException);
            // If the ProgressIndicatorDialog is being used
            if( m_clProgress != null  )
            {
                m_clProgress.DialogResult = DialogResult.OK;
                m_clProgress = null;
            }
            // For Startpage
            Program.WatchdogForce( false );
        }
        private void m_clFileManager_ExceptionOccured(Exception clException)
        {
            // The exception is routed to FileManagerExceptionOccured on the UI thread.
            Program.clStartPage.BeginInvoke(new FileManagerProxy.ExceptionOccuredDelegate(FileManagerExceptionOccured), new object[] { clException });
        }

        // Cross thread invokation. Activated when the n Done has been issued
        private void clCommissioner_OnSystemInformationCompleted( SystemInformation clSystemInformation )
        {
            // Only marshals the result; SystemInformationCompleted ignores it.
            Program.clStartPage.BeginInvoke( new SystemInformationCompletedDelegate( SystemInformationCompleted ), new object[] { clSystemInformation } );
        }

        /// <summary>
        /// Shows the system-information percentage in the dialog when one is open.
        /// </summary>
        private void SystemInformationProgressIndication( byte bProgressValue )
        {
            if( m_clProgress != null )
            {
                m_clProgress.strCaption = GUI.clGeneralSettings.strCaptionReadingSystemInformation;
                m_clProgress.bValue = bProgressValue;
            }
        }
        private void clCommissioner_OnSystemInformationProgressIndication( byte bProgressValue )
        {
            // Posts the percentage to the start page's thread for the dialog update.
            Program.clStartPage.BeginInvoke( new SystemInformationProgressIndicationDelegate( SystemInformationProgressIndication ), new object[] { bProgressValue } );
        }

        /// <summary>
        /// Runs on the start page's thread for each configuration progress step. It notifies
        /// subscribers, updates the dialog, and replaces the progress marker file in the
        /// progress/error directory.
        /// </summary>
        private void CommissioningDataProgressIndication( byte bProgressValue )
        {
            if( m_dlgProgressIndication != null )
            {
                m_dlgProgressIndication( "Reading Configuration", bProgressValue );
            }
            if( m_clProgress != null )
            {
                m_clProgress.strCaption = GUI.clGeneralSettings.strCaptionReadCommissioningButton;
                // Values above 90 are shown one lower: 95 becomes 94 and 100 becomes 99, so this
                // path never shows 100 in the dialog. Values up to 90 are shown unchanged, and the
                // subtraction cannot underflow.
                if( bProgressValue > 90 )
                {
                    m_clProgress.bValue = (byte)( bProgressValue - 1 );
                }
                else
                {
                    m_clProgress.bValue = bProgressValue;
                }
            }
            // Old markers are deleted first, so only one marker exists at a time. Its name encodes
            // the raw value: 42 gives "42%.prg".
            DeleteProgressFiles();
            FileStream fileProgress = File.Create( System.IO.Path.Combine( GUI.cstrProgressErrorDirectory, bProgressValue.ToString() + "%.prg" ) );
            fileProgress.Close();
        }

        /// <summary>
        /// Removes the Error.log that the constructor's logger writes to, if it exists.
        /// </summary>
        public void DeleteErrorLogFile()
        {
            string strFilePath = Path.Combine( GUI.cstrProgressErrorDirectory, "Error.log" );
            // Delete prior error file
            if( File.Exists( strFilePath ) )
            {
                File.Delete( strFilePath );
            }
        }

        /// <summary>
        /// Deletes only the files whose names end in exactly ".prg" (case-sensitive) in the
        /// progress/error directory; other files, such as Error.log, are kept.
        /// </summary>
        public void DeleteProgressFiles()
        {
            string[] astrFiles = Directory.GetFiles( GUI.cstrProgressErrorDirectory );
            foreach( string strFile in astrFiles )
            {
                if( strFile.EndsWith( ".prg" ) )
                {
                    File.Delete( strFile );
                }
            }
        }

        /// <summary>
        /// Posts the percentage to the start page's thread.
        /// </summary>
        private void clCommissioner_OnCommissioningDataProgressIndication( byte bProgressValue  )
        {
            Program.clStartPage.BeginInvoke( new UpdateProgressBarInvokation( CommissioningDataProgressIndication ), new object[] { bProgressValue } );
        }

        /// <summary>
        /// Handles any Commissioner failure. It sets the error flag, logs the exception, closes the
        /// dialog and shows m_strActionAborted, which is the abort text of whichever operation set
        /// it last.
        /// </summary>
        private void CommissioningException( Exception clException )
        {
            m_boCommissioningError = true;
            RemoteExceptionReport( clException );
            // If the ProgressIndicatorDialog is being used
            if( m_clProgress != null  )
            {
                m_clProgress.DialogResult = DialogResult.OK;
                m_clProgress = null;
            }
            Touch2MessageBox.Show( m_strActionAborted, MessageBoxButtons.OK );
        }

        private void clCommissioner_OnExceptionOccured( Exception clException )
        {
            // Posts the exception to CommissioningException on the start page's thread.
            Program.clStartPage.BeginInvoke(new ViewAndLogExceptionDelegate( CommissioningException ), new object[] { clException } );
        }

        /// <summary>
        /// Completion for both configuration operations, selected by m_enState. Any other state is
        /// reported as a GUIException. Either way, the state returns to Idle and the start page is
        /// released.
        /// </summary>
        private void CommissioningComplete( )
        {
            if( m_enState == State.WriteCommissioningData )  
            {
                CommissioningDataWritten();
            }
            else if( m_enState == State.ReadCommissioningData  )  
            {
                CommissioningDataRead();
            }
            else 
            {
                RemoteExceptionReport( new GUIException( "Unexpected State: " + m_enState.ToString() + "in CommissioningComplete") );
            }
            // Set to the default state
            m_enState = State.Idle;
            // In order to reactivate the startpage
            Program.boCommissioningInProgress = false;
        }

        /// <summary>
        /// Builds one line per exception in the InnerException chain, outermost first, each as
        /// "Type: Message" followed by CRLF. An IOException wrapping a FileNotFoundException gives
        /// two lines. The text goes to Error.log, and the outer exception is then passed to
        /// Program.ViewAndLogException.
        /// </summary>
        private void RemoteExceptionReport( Exception clException )
        {
            Exception clInnerException = clException.InnerException;
            string strErrorMessage = clException.GetType().ToString() + ": " + clException.Message + "\r\n";
            while( clInnerException != null )
            {
                strErrorMessage += ( clInnerException.GetType().ToString() + ": " );
                strErrorMessage += clInnerException.Message;
                strErrorMessage += "\r\n";
                clInnerException = clInnerException.InnerException;
            }
            m_clLogFile.WriteLine( strErrorMessage, LogCategory.enError );

            Program.ViewAndLogException( clException );
        }

        //
        // Called when the configuration hase been read
        //
        private void CommissioningDataRead()
        {
            // If the ProgressIndicatorDialog is being used
            if( m_clProgress != null  )
            {
                // Closes the dialog, which ends the ShowDialog in CommissioningDataZipInvoke.
                m_clProgress.DialogResult = DialogResult.OK;
                m_clProgress = null;
            }

            // The success message appears only when no failure was recorded; otherwise the flag is
            // cleared for the next operation.
            if( !m_boCommissioningError )
            {
                Touch2MessageBox.Show( GUI.clGeneralSettings.strTextConfigurationWrittenToUsb, 
                                       MessageBoxButtons.OK, 5, DialogResult.OK );
            }
            else
            {
                // reset the error state
                m_boCommissioningError = false;
            }
        }

        //
        // Called when the configuration has been written to the panel
        //
        private void CommissioningDataWritten()
        {            
            // Finishes a configuration unzip. If the Commissioner reports that a software update
            // is needed, the copy starts and FileManagerOperationCompleted ends the process.
            // Otherwise the dialog closes, a message is shown and a watchdog reset is scheduled.
            // If a failure was recorded, the dialog closes and WatchdogForce(false) is called.
            try
            {
                if( !m_boCommissioningError )
                {
                    if( m_clCommissioner.boCheckUpdateFirmwareXscaleIsRequired() )
                    {
                        // The missing-directory messages do not stop the method; the copy below is
                        // still started.
                        if( Directory.Exists( GUI.cstrPathXScaleSwSource ) == false )
                        {
                            Touch2MessageBox.Show( "Unexpected Exception while copying the XScale Software: The Source Path " + GUI.cstrPathXScaleSwSource + " does not exist!", MessageBoxButtons.OK );                           
                        }
                        if( Directory.Exists( GUI.cstrPathXScaleSwDestination ) == false )
                        {
                            Touch2MessageBox.Show( "Unexpected Exception while copying the XScale Software: The Destination Path " + GUI.cstrPathXScaleSwDestination + " does not exist!", MessageBoxButtons.OK );
                        }

                        DirectoryInfo directorySource       = new DirectoryInfo( GUI.cstrPathXScaleSwSource );
                        DirectoryInfo directoryDestination  = new DirectoryInfo( GUI.cstrPathXScaleSwDestination );
                        // The copy runs asynchronously through FileManagerProxy. Its progress,
                        // completion and errors come back through the m_clFileManager_ handlers,
                        // and the dialog stays open in the meantime.
                        m_clFileManager.Copy( directorySource, directoryDestination, true, true );

                        // Now there are two operations triggered:
                        // 1 its time to copy the xScale software
                        // 2 its time to unzip the configuration data
                        // The FileManagerOperationCompleted function holds for the second operation
                    }
                    else    // No need to copy the XScale software
                    {
                        // Without a software copy the unzip is finished here, so the in-progress
                        // signal is cleared.
                        if( m_dlgCommissioningInProgress != null )
                        {
                            m_dlgCommissioningInProgress( false );
                        }

                        string strReadConfigDoneMessage;
                        if( GUI.clGeneralSettings != null) 
                        {
                            strReadConfigDoneMessage = GUI.clGeneralSettings.strTextConfigurationRead;
                        }
                        else    // To be used when reading a configuration the very first time.
                        {
                            // Without settings, a fixed message is used and a 10 750 ms one-shot
                            // timer is started that posts WatchdogForce(false).
                            strReadConfigDoneMessage = "The Configuration has been read. The Application will be restarted.";
                            // autoreset
                            m_clAutoRebootTimer = new Timer( new TimerCallback(AutoRebootInvoke), false, 10750, Timeout.Infinite );
                        }

                        if( m_clProgress != null  )
                        {
                            m_clProgress.DialogResult = DialogResult.OK;
                            m_clProgress = null;
                        }
                       
                        // After this message, the field is replaced by a 100 ms one-shot timer,
                        // which also leads to WatchdogForce(false) through AutoRebootInvoke.
                        Touch2MessageBox.Show( strReadConfigDoneMessage, MessageBoxButtons.OK, 10, DialogResult.OK );

                        // Do a watchdog reset
                        m_clAutoRebootTimer = new Timer( new TimerCallback( AutoRebootInvoke ), false, 100, Timeout.Infinite );
                    }
                }
                else
                {
                    // If the ProgressIndicatorDialog is being used
                    if( m_clProgress != null  )
                    {
                        // On a recorded failure the dialog is closed, and WatchdogForce(false)
                        // follows.
                        m_clProgress.DialogResult = DialogResult.OK;
                        m_clProgress = null;
                    }
                    // For Startpage 
                    Program.WatchdogForce( false );
                }
            }
            catch( Exception clException )
            {
                // Exceptions here are only logged and shown through RemoteExceptionReport; the
                // dialog and the in-progress signal are left as they are.
                RemoteExceptionReport( clException );
            }


        }


        /// <summary>
        /// Posts CommissioningComplete to the start page's thread; that method chooses the path
        /// from m_enState.
        /// </summary>
        private void clCommissioner_OnCommissioningDataCompleted(  )
        {
            Program.clStartPage.BeginInvoke( new OperationCompletedInvokation( CommissioningComplete ) );
        }

        /// <summary>
        /// Updates the dialog with the dia show caption and writes the same kind of single marker
        /// file as the configuration progress, for example "37%.prg".
        /// </summary>
        private void DiaShowProgressIndication( byte bProgressValue )
        {
            if( m_clProgress != null )
            {
                m_clProgress.strCaption = m_strCaptionDiaShowProgress;
                m_clProgress.bValue = bProgressValue;
                if( !m_clProgress.Visible )
                {
                    // If the dialog is not visible, it is shown modally here. The rest of this
                    // callback, including the marker-file update, then waits until the dialog is
                    // closed.
                    m_clProgress.ShowDialog();
                }
            }

            DeleteProgressFiles();
            FileStream fileProgress = File.Create( System.IO.Path.Combine( GUI.cstrProgressErrorDirectory, bProgressValue.ToString() + "%.prg" ) );
            fileProgress.Close();
        }
        /// <summary>
        /// Completion for both dia show directions. It closes the dialog, then either creates
        /// Update.txt in the upload directory after an upload or empties the download directory
        /// after a download, and finally releases the start page.
        /// </summary>
        private void DiaShowCompleted()
        {
            // DiaShow downloading and uploading
            if( m_enState == State.ReadDiaShow  || m_enState == State.WriteDiaShow )
            {
                if( m_clProgress != null  )
                {
                    m_clProgress.DialogResult = DialogResult.OK;
                    m_clProgress = null;
                }

                // Create the file for the upload to the bmp dir
                if( m_enState == State.WriteDiaShow )
                {
                    // For an upload, an empty Update.txt is created in the upload directory; the
                    // file is closed immediately.
                    FileStream fsUpdate = File.Create( Path.Combine( GUI.cstrUploadDiaShowDirectory, "Update.txt" ) );
                    fsUpdate.Close();
                }
                else
                {
                    // Clear the download directory
                    string[] astrDownloadedFiles = Directory.GetFiles( GUI.cstrDownloadDiaShowDirectory );
                    // Every file in the download directory is deleted, whatever its name.
                    foreach( string strFile in astrDownloadedFiles )
                    {
                        File.Delete( strFile );
                    }
                }
                // Back to runmode
                m_enState = State.Idle;
            }
            // The success message appears only when no failure was recorded and the state is not
            // WriteCommissioningData. A dia show that just finished is already Idle at this point.
            if( !m_boCommissioningError && m_enState != State.WriteCommissioningData)
            {
                Touch2MessageBox.Show( m_strActionComplete, MessageBoxButtons.OK, 5, DialogResult.OK );
            }
            // Reactivate the startpage, should be the same for configuration download
            Program.boCommissioningInProgress = false;
            // The flag is cleared unconditionally, so the next operation starts without a stale
            // failure.
            m_boCommissioningError = false;
        }

        /// <summary>
        /// Posts DiaShowCompleted to the start page's thread.
        /// </summary>
        private void clCommissioner_OnDiaShowCompleted(  )
        {
            Program.clStartPage.BeginInvoke( new OperationCompletedInvokation( DiaShowCompleted ) );
        }

        /// <summary>
        /// Posts each dia show percentage to the start page's thread.
        /// </summary>
        private void clCommissioner_OnDiaShowProgressIndication( byte bProgressValue )
        {
            Program.clStartPage.BeginInvoke( new UpdateProgressBarInvokation( DiaShowProgressIndication ), new object[] { bProgressValue } );
        }
    }
}
