/*
 * Hosts a borderless panel that plays a network video stream in an embedded player window, beside
 * buttons for up to three configured streams, a door opener and a back button. A stream start
 * clears the player and probes the host with a TCP connect on port 80, resolving a DNS name first
 * when needed, and only then hands the URL to the player; a one-shot timer later reads the
 * player's last error and re-enables the stream buttons. Socket, DNS and timer callbacks arrive on
 * pool threads and are posted to the UI thread with BeginInvoke. There, results from a superseded
 * attempt are recognised by comparing against m_clNetworkConnection or m_clAsyncResult, and
 * dropped. A long press on a stream button opens a password-gated dialog that rewrites that
 * stream's caption and URL in the settings and the configuration. Close shuts down the player and
 * background and clears Program.clStreamNavigation, so the program no longer refers to this
 * instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

using AsynchronousSupport;

using GUIControls;
using BusinessLogic;

namespace GUI
{
    /// <summary>
    /// Summary description for Navigation.
    /// </summary>
    public class StreamNavigation : System.Windows.Forms.Form
    {

        #region Delegates

        /// <summary>
        /// Delegate used for the callback when the show method is async.
        /// </summary>
        /// <param name="strStreamUrl">Stream host URL.</param>
        /// <param name="enTimeoutNetworkStream"></param>
        public delegate void ShowDelegate(string strStreamUrl, Configuration.TimeoutNetworkStream enTimeoutNetworkStream);

        /// <summary>
        /// Delegate used to access the Form.Close method.
        /// </summary>
        private delegate void CloseStreamDelegate();

        /// <summary>
        /// Delegate used for the connection callback.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        private delegate void ConnectionCallbackDelegate(string strUrl);

        /// <summary>
        /// Delegate used to check the stream error.
        /// </summary>
        private delegate void CheckStreamErrorDelegate();
        #endregion

        /// <summary>
        /// The previous control.
        /// </summary>
        public Control clPrevious = null;

        #region Backgrounds
        /// <summary>
        /// background
        /// </summary>
        private StreamBackground m_clStreamBackground;
        #endregion

        #region TCPMPLib
        /// <summary>
        /// TCPMP Interface.
        /// </summary>
        private TCPMPClient.TcpmpInterface m_tcpmpInterface;
        #endregion

        #region Controls
        /// <summary>
        /// Every button except m_clBtnClose stays null when its feature is switched off in
        /// GUI.clGeneralSettings, so each later access to the other four goes through a null check.
        /// </summary>
        private GUIGenericButton m_clBtnClose;
        private GUIGenericButton m_clBtnOpenDoor;
        private GUIGenericButton m_clBtnStreamKnx1;
        private GUIGenericButton m_clBtnStreamKnx2;
        private GUIGenericButton m_clBtnStreamKnx3;
        #endregion

        #region Bitmaps
        /// <summary>
        /// Bitmap of button when it is released.
        /// </summary>
        private Bitmap m_clBmpBtnReleased;
        /// <summary>
        /// Bitmap of button when it is pushed.
        /// </summary>
        private Bitmap m_clBmpBtnPushed;
        /// <summary>
        /// Bitmap of button when it is locked.
        /// </summary>
        private Bitmap m_clBmpBtnLocked;
        #endregion

        /// <summary>
        /// Timer for timeout of the network stream.
        /// </summary>
        private System.Threading.Timer m_clTimeoutTimer;

        /// <summary>
        /// Timer for checking the stream error state.
        /// </summary>
        private System.Threading.Timer m_clStreamErrorCheckTimer;

        /// <summary>
        /// Socket for connecting the stream host.
        /// </summary>
        private Socket m_clNetworkConnection;
        /// <summary>
        /// IPEndPoint for the connection.
        /// </summary>
        private IPEndPoint m_clIPEndPoint;
        /// <summary>
        /// Result of the asynchronous call for GetHostEntry.
        /// </summary>
        private IAsyncResult m_clAsyncResult;
        /// <summary>
        /// Stream host URL.
        /// </summary>
        private string m_strUrl;

        #region DialogEditURL
        /// <summary>
        /// DialogEditURL.
        /// </summary>
        private DialogEditURL m_clDlgEditURL;

        /// <summary>
        /// Set while GUI.boCheckPassword runs for the edit dialog; during that time Show does not
        /// raise the stream over it unless the form is hidden. It is cleared before ShowDialog and
        /// again at the end of EditStreamLink.
        /// </summary>
        private bool m_boPasswordDialogActive = false;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor initializing all GUI details.
        /// </summary>
        public StreamNavigation()
        {
            // Any failure during setup is logged and shown instead of thrown, so the constructor
            // still returns a form even if only part of it was built.
            try
            {
                InitializeComponent();
                // The bus logic invokes on the form before it is shown; Mono creates the window
                // only when asked.
                CreateHandle();

                #region Depending on the displaying orientation initialize the frame.
                //The mainform will be the main Navigation, with/-out the Back-Button on the same position.
                if (GUI.enDisplayOrientation == enDisplayOrientationRef.Landscape)
				{ 
					// These values override the ClientSize and Location set by InitializeComponent
					// just before, so the designer's values never take effect on screen.
					this.Size =	new Size(265, 430);
					this.Location = new Point(539, 50); 
				}
				else
				{ 
					this.Size =	new Size(480, 387);
					this.Location = new Point(0, 413);
				}
                #endregion

                // The background colour comes from the shared GUI settings rather than the
                // designer.
                this.BackColor = GUI.clColorBackground;

                // The background form is created once here and reused by Show and StartNewStream;
                // its clConnectionState label carries all connecting and error text shown to the
                // user.
                m_clStreamBackground = new StreamBackground();

                // The bitmaps must exist before GenerateControls, which passes them to each button
                // constructor.
                InstanceButtonBitmaps();

                GenerateControls();

                // The player starts hidden; ActivateStream is the only place that makes it
                // visible, after a successful probe or for URLs whose host is neither IPv4 nor a
                // DNS name.
                m_tcpmpInterface = new TCPMPClient.TcpmpInterface();
                m_tcpmpInterface.SetVisible(false);

                #region Depending on the display orientation set the window position
                m_tcpmpInterface.AutoStart = true;
               
                if (GUI.enDisplayOrientation == enDisplayOrientationRef.Landscape)
				{ 
					// The player rectangle is set only here, so it follows the orientation read at
					// construction.
					m_tcpmpInterface.SetWindowRect(24, 52, 488, 400);
				}
				else
				{ 
					m_tcpmpInterface.SetWindowRect(24, 52, 432, 352);
				}
                #endregion
            }
            catch (Exception ex)
            {
                Program.ViewAndLogException(ex);
            }
        }

        /// <summary>
        /// Edit browser link by use of the DialogEditURL.
        /// </summary>
        /// <param name="strCaption">
        /// TextStatic caption of the navigation button.
        /// </param>
        /// <param name="wCaptionRef">
        /// Text reference of the caption of the navigation button.
        /// </param>
        /// <param name="strStreamLink">
        /// URL displayed by the navigation button.
        /// </param>
        /// <param name="wStreamLinkRef">
        /// Text reference of the URL of the navigation button.
        /// </param>
        private void EditStreamLink(
            ref string strCaption, 
            UInt16 wCaptionRef, 
            ref string strStreamLink, 
            UInt16 wStreamLinkRef)
        {
            #region Hide TCPMP browser
            // The player window is hidden before any dialog appears and is not shown again by this
            // method, so the stream stays hidden until the next start.
            m_tcpmpInterface.SetVisible(false);
            #endregion

            #region Create edit URL dialog
            // Protection applies when either the system-wide or the link-specific flag is set. The
            // system-wide user wins when choosing the password user: with both flags set,
            // wPasswordUserSystemAll is used.
            bool boPasswordProtection =
                GUI.clGeneralSettings.boPasswordProtectionSystemAll ||
                GUI.clGeneralSettings.boPasswordProtectionEditBrowserLink;
            UInt16 wPasswordUser;

            if (GUI.clGeneralSettings.boPasswordProtectionSystemAll == true)
            {
                wPasswordUser = GUI.clGeneralSettings.wPasswordUserSystemAll;
            }
            else
            {
                wPasswordUser = GUI.clGeneralSettings.wPasswordEditBrowserLink;
            }

            // The dialog receives the current caption and URL as its upper and lower texts; both
            // are read back from strTextUpper and strTextLower after OK.
            m_clDlgEditURL = new DialogEditURL(strCaption, strStreamLink, boPasswordProtection, wPasswordUser); 
            #endregion

            m_boPasswordDialogActive = true;
            // ShowDialog runs only if boCheckPassword accepts; on rejection the method just clears
            // the flag and disposes the dialog, leaving the settings untouched.
            if (GUI.boCheckPassword(m_clDlgEditURL))
            {
                m_boPasswordDialogActive = false;
                DialogResult ePressedButton = m_clDlgEditURL.ShowDialog();

                if (ePressedButton == DialogResult.OK)
                {
                    #region Calculate language version
                    byte bLanguageVersion;

                    // 0xFF is passed to ChangeText when the user answers Yes to changing every
                    // language; otherwise the current language id is cast to a byte, so
                    // wLanguageID 3 gives 3 and 0x0107 would give 0x07.
                    if (GUI.clGeneralSettings.boLanguageRuntimeChangeable)
                    {
                        DialogResult eResult = Touch2MessageBox.Show(
                            GUI.clGeneralSettings.strTextChangeBrowserLinkForAllLanguages, 
                            MessageBoxButtons.YesNo);

                        if (eResult == DialogResult.Yes)
                        {
                            bLanguageVersion = 0xFF;
                        }
                        else
                        {
                            bLanguageVersion = (byte)GUI.clGeneralSettings.wLanguageID;
                        }
                    }
                    else
                    {
                        bLanguageVersion = (byte)GUI.clGeneralSettings.wLanguageID;
                    } 
                    #endregion
                    
                    #region Change browser link and resulting of this configuration files an blank app restart.
                    // strCaption is a ref to a field of GUI.clGeneralSettings, so assigning it
                    // updates the live settings as well as the stored text. A caption change
                    // announces a restart and calls Program.WatchdogForce(false); the URL block
                    // below runs after that call returns.
                    if (strCaption != m_clDlgEditURL.strTextUpper)
                    { 
                        strCaption = m_clDlgEditURL.strTextUpper;

                        Program.clConfiguration.ChangeText(wCaptionRef, strCaption, bLanguageVersion);

                        Touch2MessageBox.Show(
                            GUI.clGeneralSettings.strTextApplicationRestart,
                            MessageBoxButtons.OK,
                            10,
                            DialogResult.OK);

                        Program.WatchdogForce(false);                        
                    } 
                    #endregion

                    #region Change URL
                    // A URL change is stored without a restart; because strStreamLink is a ref to
                    // the settings field, the next short press on the same button already uses the
                    // new URL.
                    if (strStreamLink != m_clDlgEditURL.strTextLower)
                    {
                        strStreamLink = m_clDlgEditURL.strTextLower;

                        Program.clConfiguration.ChangeText(wStreamLinkRef, strStreamLink, bLanguageVersion);
                    } 
                    #endregion
                }
            }
            // Reached on both the accepted and the rejected password path, clearing the flag and
            // disposing the dialog; an exception thrown earlier skips this step.
            m_boPasswordDialogActive = false;
            m_clDlgEditURL.Dispose(); m_clDlgEditURL = null;
        }

        /// <summary>
        /// Generate and position of all controls, depending on the displaying orientation
        /// </summary>
        private void GenerateControls()
        {
            // Layout is suspended while the buttons are built and added, so the form lays out once
            // at ResumeLayout.
            this.SuspendLayout();
            
            #region Generate buttons depending on the current configuration file.
            // Landscape stacks the buttons in one column at x 0, 88 pixels apart: back at y 0,
            // door opener at 88, streams at 176, 264 and 352. Each slot is fixed, so a disabled
            // feature leaves a gap instead of moving the others up.
            if (GUI.enDisplayOrientation == enDisplayOrientationRef.Landscape)
            {
                // The back button is built in both orientations, which is why its Click handler is
                // attached below without a null check.
                m_clBtnClose = 
                    new GUIGenericButton(m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(0, 0), 22, -5, false);

                #region Door Opener
                if (GUI.clGeneralSettings.boDoorOpenerActive == true)
                {
                    if (GUI.clGeneralSettings.enDoorOpenerViewMode == Configuration.ViewMode.ViewModeIcon)
                    {
                        UInt16 wDoorOpenerSymbol = GUI.clGeneralSettings.wDoorOpenerSymbolReference;
                        // The fallback to symbol reference 31 is applied the same way in both
                        // orientation branches.
                        if (wDoorOpenerSymbol == UInt16.MaxValue) // No special door opener bitmap.
                        {
                            wDoorOpenerSymbol = 31;
                        }
                        m_clBtnOpenDoor = new GUIGenericButton(
                            m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(0, 88), wDoorOpenerSymbol, -5, false);
                    }
                    else // Configuration.ViewMode.ViewModeText
                    { 
                        // Text mode uses the constructor without a locked bitmap and shows
                        // strDoorOpenerCaption as the caption.
                        m_clBtnOpenDoor = new GUIGenericButton(
                            m_clBmpBtnReleased, m_clBmpBtnPushed, new Point(0, 88), false);
                        m_clBtnOpenDoor.strCaption = GUI.clGeneralSettings.strDoorOpenerCaption;
                    }
                }
                #endregion

                #region Network Streams
                // A stream button is created only when its stream is active. Only its caption is
                // taken here; the URL is read from the settings on each press.
                if (GUI.clGeneralSettings.boNetworkStream1Active == true)
                {
                    m_clBtnStreamKnx1 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(0, 176), false);
                    m_clBtnStreamKnx1.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream1;
                }
                if (GUI.clGeneralSettings.boNetworkStream2Active == true)
                {
                    m_clBtnStreamKnx2 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(0, 264), false);
                    m_clBtnStreamKnx2.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream2;
                }
                if (GUI.clGeneralSettings.boNetworkStream3Active == true)
                {
                    m_clBtnStreamKnx3 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(0, 352), false);
                    m_clBtnStreamKnx3.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream3;
                }
                #endregion
            }
            else
            {
                // Portrait uses a two-column grid: back at (16, 37) and door opener at (240, 37)
                // on the first row, streams 1 and 2 at y 128, and stream 3 at (16, 220). As in
                // landscape, each slot keeps its place when others are missing.
                m_clBtnClose = 
                    new GUIGenericButton(m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(16, 37), 22, -5, false);

                #region Door Opener
                if (GUI.clGeneralSettings.boDoorOpenerActive == true)
                {
                    if (GUI.clGeneralSettings.enDoorOpenerViewMode == Configuration.ViewMode.ViewModeIcon)
                    {
                        UInt16 wDoorOpenerSymbol = GUI.clGeneralSettings.wDoorOpenerSymbolReference;
                        if (wDoorOpenerSymbol == UInt16.MaxValue) // No special door opener bitmap.
                        {
                            wDoorOpenerSymbol = 31;
                        }
                        m_clBtnOpenDoor = new GUIGenericButton(
                            m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(240, 37), wDoorOpenerSymbol, -5, false);
                    }
                    else // Configuration.ViewMode.ViewModeText
                    {
                        m_clBtnOpenDoor = new GUIGenericButton(
                            m_clBmpBtnReleased, m_clBmpBtnPushed, new Point(240, 37), false);
                        m_clBtnOpenDoor.strCaption = GUI.clGeneralSettings.strDoorOpenerCaption;
                    }
                }
                #endregion

                #region Network Streams
                if (GUI.clGeneralSettings.boNetworkStream1Active == true)
                {
                    m_clBtnStreamKnx1 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(16, 128), false);
                    m_clBtnStreamKnx1.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream1;
                }
                if (GUI.clGeneralSettings.boNetworkStream2Active == true)
                {
                    m_clBtnStreamKnx2 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(240, 128), false);
                    m_clBtnStreamKnx2.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream2;
                }
                if (GUI.clGeneralSettings.boNetworkStream3Active == true)
                {
                    m_clBtnStreamKnx3 = new GUIGenericButton(
                        m_clBmpBtnReleased, m_clBmpBtnPushed, m_clBmpBtnLocked, new Point(16, 220), false);
                    m_clBtnStreamKnx3.strCaption = GUI.clGeneralSettings.strCaptionNetworkStream3;
                }
                #endregion
            }
            #endregion

            #region Add Controls
            // ControlCollection.Add ignores a null argument, so the buttons of inactive features
            // are simply not added.
            this.Controls.Add(m_clBtnClose);
            this.Controls.Add(m_clBtnOpenDoor);
            this.Controls.Add(m_clBtnStreamKnx1);
            this.Controls.Add(m_clBtnStreamKnx2);
            this.Controls.Add(m_clBtnStreamKnx3);
            #endregion

            this.ResumeLayout();

            #region Add event handlers
            // The door opener uses raw MouseDown and MouseUp: DoorOpenerStart on press and
            // DoorOpenerEnd on release, so the action lasts while the button is held.
            if(m_clBtnOpenDoor != null)
            {
                m_clBtnOpenDoor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_clBtnOpenDoor_MouseDown);
                m_clBtnOpenDoor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_clBtnOpenDoor_MouseUp);
            }			
            m_clBtnClose.Click += new System.EventHandler(this.m_clBtnClose_Click);
            if(m_clBtnStreamKnx1 != null)
            {
                // A short press starts that stream and a long press opens the link editor; both
                // events are raised by GUIGenericButton.
                m_clBtnStreamKnx1.PushedShort += new System.EventHandler(this.m_clBtnStreamKnx1_PushedShort);
                m_clBtnStreamKnx1.PushedLong += new System.EventHandler(this.m_clBtnStreamKnx1_PushedLong);
            }
            if(m_clBtnStreamKnx2 != null)
            {
                m_clBtnStreamKnx2.PushedShort += new System.EventHandler(this.m_clBtnStreamKnx2_PushedShort);
                m_clBtnStreamKnx2.PushedLong += new System.EventHandler(this.m_clBtnStreamKnx2_PushedLong);
            }
            if(m_clBtnStreamKnx3 != null)
            {
                m_clBtnStreamKnx3.PushedShort += new System.EventHandler(this.m_clBtnStreamKnx3_PushedShort);
                m_clBtnStreamKnx3.PushedLong += new System.EventHandler(this.m_clBtnStreamKnx3_PushedLong);
            } 
            // Losing focus hides the player window; it only becomes visible again through
            // ActivateStream.
            this.LostFocus += new EventHandler(StreamNavigation_LostFocus);
            #endregion
		}

        /// <summary>
        /// Lost focus event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StreamNavigation_LostFocus(object sender, EventArgs e)
        {
            #region Hide TCPMP browser window
            // The null check matters after Close, which sets m_tcpmpInterface to null while focus
            // events can still arrive.
            if(m_tcpmpInterface != null)
            {
                m_tcpmpInterface.SetVisible(false);
            }
            #endregion
        }

        #region Events

        #region Stream 3
        /// <summary>
        /// Long button push event handler.
        /// Edit browser link.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx3_PushedLong(object sender, EventArgs e)
        {
            // The settings fields are passed by reference, so EditStreamLink writes the new
            // caption and URL straight into GUI.clGeneralSettings; the two reference numbers
            // select the texts to change in the configuration.
            EditStreamLink(
                ref GUI.clGeneralSettings.strCaptionNetworkStream3, 
                GUI.clGeneralSettings.wCaptionNetworkStream3,
                ref GUI.clGeneralSettings.strNetworkStreamURL3, 
                GUI.clGeneralSettings.wNetworkStreamURL3);
        }

        /// <summary>
        /// Short button push event handler.
        /// Start the network stream.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx3_PushedShort(object sender, EventArgs e)
        {
            // The URL is read at press time, so an edit made by a long press takes effect on the
            // next short press.
            StartNewStream(GUI.clGeneralSettings.strNetworkStreamURL3);
        }
        #endregion
        
        #region Stream 2
        /// <summary>
        /// Long button push event handler.
        /// Edit browser link.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx2_PushedLong(object sender, EventArgs e)
        {
            // Same as stream 3, for the second stream's caption and URL fields.
            EditStreamLink(
                ref GUI.clGeneralSettings.strCaptionNetworkStream2, 
                GUI.clGeneralSettings.wCaptionNetworkStream2,
                ref GUI.clGeneralSettings.strNetworkStreamURL2, 
                GUI.clGeneralSettings.wNetworkStreamURL2);
        }

        /// <summary>
        /// Short button push event handler.
        /// Start the network stream.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx2_PushedShort(object sender, EventArgs e)
        {
            // Reads the second stream's current URL at press time.
            StartNewStream(GUI.clGeneralSettings.strNetworkStreamURL2);
        }
        #endregion

        #region Stream 1
        /// <summary>
        /// Long button push event handler.
        /// Edit browser link.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx1_PushedLong(object sender, EventArgs e)
        {
            // Same as stream 3, for the first stream's caption and URL fields.
            EditStreamLink(
                ref GUI.clGeneralSettings.strCaptionNetworkStream1, 
                GUI.clGeneralSettings.wCaptionNetworkStream1,
                ref GUI.clGeneralSettings.strNetworkStreamURL1, 
                GUI.clGeneralSettings.wNetworkStreamURL1);
        }

        /// <summary>
        /// Short button push event handler.
        /// Start the network stream.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnStreamKnx1_PushedShort(object sender, EventArgs e)
        {
            // Reads the first stream's current URL at press time.
            StartNewStream(GUI.clGeneralSettings.strNetworkStreamURL1);
        }
        #endregion

        #region Open door
        /// <summary>
        /// Mouse up event handler of door opener button.
        /// Stop switch objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnOpenDoor_MouseUp(object sender, MouseEventArgs e)
        {
            #region Trigger door opener end
            // Ends the action that DoorOpenerStart began on MouseDown.
            Program.clBusinessLogic.DoorOpenerEnd();
            #endregion
        }

        /// <summary>
        /// Mouse down event handler of door opener button.
        /// Start switch objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnOpenDoor_MouseDown(object sender, MouseEventArgs e)
        {
            // Starts on press; the matching DoorOpenerEnd is sent from the MouseUp handler.
            Program.clBusinessLogic.DoorOpenerStart();
        }
        #endregion
        #endregion
        
        #region Close
        /// <summary>
        /// Close this form.
        /// </summary>
        public void Close()
        {
            // This method hides Form.Close for callers that see a StreamNavigation, such as
            // m_clBtnClose_Click and the delegate in NetworkStreamTimeout, so closing through them
            // also shuts the player down.
            try
            {
                m_tcpmpInterface.Close();
                m_tcpmpInterface = null;
            }
            catch (Exception ex)
            {
                Program.ViewAndLogException(ex);
            }
            finally
            {
                // The finally block runs even when closing the player throws, so the background,
                // the form and the program's reference are still released. The method must be
                // called at most once, because m_clStreamBackground is null afterwards.
                m_clStreamBackground.Close(); m_clStreamBackground = null;
                base.Close();
                // After this the program no longer refers to this instance.
                Program.clStreamNavigation = null;
                Program.ResetStandByTimer();
            }
        }

        /// <summary>
        /// Back button click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_clBtnClose_Click(object sender, System.EventArgs e)
        {
            // Close runs before the previous control is shown, so the player is stopped first;
            // ResetStandByTimer is then called a second time, after the call inside Close.
            Close();

            if (clPrevious != null)
            {
                Program.ResetStandByTimer();
                clPrevious.Show();
            }
        }
        #endregion

        /// <summary>
        /// Buttons bitmap initialization for the navigation bar using the active paths.
        /// </summary>
        private void InstanceButtonBitmaps()
        {           
            //Gets all from the active path.
            string strActivePath = GUI.strSystemPath + GUI.strActiveColorPath +"PredefinedFunctions\\CameraStream\\";

            //Back button and background
            m_clBmpBtnReleased = GUI.clGetBitmap(strActivePath + "BtnOffReleased" + GUI.strSystemBitmapsFileExtension);
            // All three button states come from the same CameraStream folder under the active
            // colour path; only the file base name differs, and GUI.strSystemBitmapsFileExtension
            // supplies the extension.
            m_clBmpBtnPushed = GUI.clGetBitmap(strActivePath + "BtnOffPushed" + GUI.strSystemBitmapsFileExtension);
            m_clBmpBtnLocked = GUI.clGetBitmap(strActivePath + "BtnOffLocked" + GUI.strSystemBitmapsFileExtension);
        }

        /// <summary>
        /// Hides the whole frame including the NetworkStream-Navigation.
        /// </summary>
        private void HideStream()
        {
            // Does nothing when the form is already hidden, so a repeated call does not stop the
            // player or show clPrevious twice.
            try
            {
                if (this.Visible == true)
                {
                    #region Stop and hide TCPMP browser window.
                    // The player is stopped, not only hidden, before the form itself is hidden.
                    m_tcpmpInterface.DoStop();
                    m_tcpmpInterface.SetVisible(false);
                    #endregion

                    this.Hide();

                    #region Show previous control
                    if (clPrevious != null)
                    {
                        Program.ResetStandByTimer();
                        clPrevious.Show();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Program.ViewAndLogException(ex);
            }
        }
        
        /// <summary>
        /// Shows the whole frame including the NetworkStream-Navigation with the refered Url-Stream.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        /// <param name="enTimeout"></param>
        public void Show(string strUrl, Configuration.TimeoutNetworkStream enTimeout)
        {
            try
            {
                #region Timeout
                // With NoTimeout a running timer is parked with Infinite instead of disposed, so a
                // later Show with a timeout can rearm it.
                if (enTimeout == Configuration.TimeoutNetworkStream.NoTimeout)
                {
                    if (m_clTimeoutTimer != null)
                    {
                        m_clTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                }
                else
                {
                    if (m_clTimeoutTimer == null)
                    {
                        m_clTimeoutTimer = new System.Threading.Timer(new TimerCallback(NetworkStreamTimeout), null, Timeout.Infinite, Timeout.Infinite);
                    }
                    // The timer is one-shot: the due time is the enum's integer value times 30000
                    // ms and the period is Infinite. For example, a value of 4 closes the form
                    // after 120000 ms, two minutes. Each Show restarts the countdown.
                    m_clTimeoutTimer.Change((int)enTimeout * 30000, Timeout.Infinite);
                }
                #endregion

                // The stream starts only if no message box is counted and the password dialog is
                // inactive, or whenever the form is hidden. For example, sdwMsgBoxCnt 1 with the
                // form visible skips the start, but the timeout above has already been reset.
                if (((Program.sdwMsgBoxCnt < 1) && (m_boPasswordDialogActive == false)) || (this.Visible == false)) 
                {
                    m_clStreamBackground.Show();
                    base.Show(); 
                    StartNewStream(strUrl);
                }
            }
            catch (Exception ex)
            {
                // On failure the form is closed through the back-button handler, which also shows
                // clPrevious, and only then is the exception logged.
                m_clBtnClose_Click(null, null);
                Program.ViewAndLogException(ex);
            }
        }

        /// <summary>
        /// Start the stream browser with the input URL.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        private void StartNewStream(string strUrl)
        {
            #region Hide and stop TCPMP browser
            // Clearing the URL, stopping and hiding the player first means the previous stream is
            // not left on screen while the new host is probed.
            m_tcpmpInterface.URL = "";
			m_tcpmpInterface.DoStop(); 
			m_tcpmpInterface.SetVisible(false);
            #endregion

            // A short wait time to get not bad surprises 
			System.Threading.Thread.Sleep(200); 

			// The 200 ms sleep above blocks the UI thread before the background is shown and
			// repainted.
			m_clStreamBackground.Show();
            // Must be definitely forced, rendering problems within TCPMPLib!
            m_clStreamBackground.Invalidate();
            // Brings the navigation form above the background just shown, then starts the
            // asynchronous host probe; this method returns before the probe completes.
            this.BringToFront();
            ConnectToStreamHost(strUrl);
        }

        /// <summary>
        /// Activate the stream from the input URL.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        private void ActivateStream(string strUrl)
        {
            // Setting the URL and showing the player happens only here, after a successful probe
            // or directly for a URL with neither an IPv4 nor a DNS host.
            m_tcpmpInterface.URL = strUrl;
            m_tcpmpInterface.SetVisible(true);
            
            #region Clear connection state
            // Clears any connecting or error text left by the probe before the player takes over.
            m_clStreamBackground.clConnectionState.Text = "";
            m_clStreamBackground.clConnectionState.Invalidate(); 
            #endregion

            string strLastError = m_tcpmpInterface.LastError;

            #region Set the stream error check timer.
            // The first check runs 1000 ms after the timer is created and later ones 2000 ms after
            // each activation. The period is Infinite, so each activation schedules exactly one
            // check.
            if(m_clStreamErrorCheckTimer == null)
            {
                m_clStreamErrorCheckTimer = new System.Threading.Timer(new TimerCallback(OnNetworkErrorCheck), null, 1000, Timeout.Infinite);
            }
            else
            {
                m_clStreamErrorCheckTimer.Change(2000, Timeout.Infinite);
            } 
            #endregion

            // The stream buttons stay disabled until CheckStreamError re-enables them, so no other
            // stream can be started during the 1 to 2 seconds before the check.
            DisableStreamButtons();
        }

        /// <summary>
        /// Error check callback.
        /// </summary>
        private void OnNetworkErrorCheck(object clDummy)
        {
            try
            {
                // Runs on a pool thread, so the check is posted to the UI thread; the
                // InvalidOperationException that BeginInvoke throws when the form has no handle is
                // swallowed, and no check happens.
                BeginInvoke(new CheckStreamErrorDelegate(CheckStreamError));
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Checking for the stream error.
        /// </summary>
        private void CheckStreamError()
        {
            // Skipped after Close, when the player is null, or while the form is hidden; otherwise
            // the buttons are re-enabled whether or not an error occurred.
            if((m_tcpmpInterface != null) && (this.Visible == true))
            {
                string strError = m_tcpmpInterface.LastError;

                EnableStreamButtons();
                
                if(strError != "")
                {
                    #region Display error message
                    // The player's generic open failure is expanded with the current URL; any
                    // other non-empty error text is shown unchanged, and an empty string leaves
                    // the label that ActivateStream cleared.
                    if(strError == "Could not open URL!")
                    {
                        strError = "Could not open URL: " + m_tcpmpInterface.URL + " !";
                    }

                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate(); 
                    #endregion
                }
            }
        }

        /// <summary>
        /// Network stream timeout callback.
        /// </summary>
        private void NetworkStreamTimeout(object state)
        {
            try
            {
                // The timer fires on a pool thread, so Close is posted to the UI thread; if the
                // form's handle is gone the InvalidOperationException is ignored and nothing is
                // closed.
                BeginInvoke(new CloseStreamDelegate(this.Close));
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Connect stream host.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        private void ConnectToStreamHost(string strUrl)
        {
            try
            {
                // The previous attempt's socket is closed first. Its pending BeginConnect then
                // completes into OnConnectionCallback, which finds it no longer matches
                // m_clNetworkConnection and only closes it.
                if (m_clNetworkConnection != null)
                {
                    m_clNetworkConnection.Close();
                }
                // Nulling m_clAsyncResult makes any pending DNS lookup from an earlier start fail
                // the identity check in OnGetHostEntryCallback, so it is dropped.
                m_clAsyncResult = null;
                m_clNetworkConnection = 
                    new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // A relative or malformed URL makes the Uri constructor throw UriFormatException,
                // handled below; a null URL falls to the general catch.
                Uri clURL = new Uri(strUrl);

                // There are three cases: an IPv4 host is probed directly, a DNS name is resolved
                // first, and any other host type, for example an IPv6 literal, skips the probe and
                // goes straight to ActivateStream.
                if (clURL.HostNameType == UriHostNameType.IPv4)
                {
                    IPAddress clIPAddress = IPAddress.Parse(clURL.Host);

                    if (m_clIPEndPoint == null)
                    {
                        // The probe always uses port 80, whatever port the URL names, so a URL
                        // with port 8080 is still probed on 80. The endpoint object is reused and
                        // only its address is replaced.
                        m_clIPEndPoint = new IPEndPoint(clIPAddress, 80);
                    }
                    else
                    {
                        m_clIPEndPoint.Address = clIPAddress;
                    }

                    m_strUrl = strUrl;
                    // The counter started here is stopped again in ConnectionCallback.
                    m_clStreamBackground.clConnectionState.StartCount("Connecting to streaming host", 25);
                
                    #region Connect
                    // The socket itself is the async state, which lets OnConnectionCallback tell
                    // this attempt from a newer one.
                    m_clNetworkConnection.BeginConnect(
                        m_clIPEndPoint, new AsyncCallback(OnConnectionCallback), m_clNetworkConnection); 
                    #endregion
                }
                else if (clURL.HostNameType == UriHostNameType.Dns)
                {
                    m_strUrl = strUrl;

                    #region Resolve host name
                    m_clStreamBackground.clConnectionState.StartCount("Resolving streaming host address", 25);

                    // The URL is the async state. The returned IAsyncResult is kept so the
                    // callback can confirm that it is still the current lookup.
                    m_clAsyncResult =
                        Dns.BeginGetHostEntry(clURL.Host, new AsyncCallback(OnGetHostEntryCallback), strUrl); 
                    #endregion
                }
                else
                {
                    #region Start stream
                    ActivateStream(strUrl); 
                    #endregion
                }
            }
            catch(SocketException clSocketException)
            {
                // The match is on the exact message text; a SocketException with any other wording
                // shows its raw message instead.
                if(clSocketException.Message == "No such host is known")
                {
                    string strError = "Failed to connect the host " + strUrl;
                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate();
                }
                else
                {
                    m_clStreamBackground.clConnectionState.Text = clSocketException.Message.ToString();
                    m_clStreamBackground.clConnectionState.Invalidate();
                }

                m_clNetworkConnection.Close();
            }
            catch(UriFormatException ex)
            {
                // As above, only this exact parser message gets the friendlier text; other
                // UriFormatException messages are shown as they are.
                if (ex.Message == "Invalid URI: The hostname could not be parsed.")
                {
                    string strError = "Could not resolve the address for the host: " + strUrl;
                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate();
                }
                else
                {
                    m_clStreamBackground.clConnectionState.Text = ex.Message.ToString();
                    m_clStreamBackground.clConnectionState.Invalidate();
                }
            }
            catch(Exception kk)
            {
                // Any other failure, including a null URL, shows the exception message and closes
                // the new socket.
                m_clStreamBackground.clConnectionState.Text = kk.Message.ToString();
                m_clStreamBackground.clConnectionState.Invalidate();
                m_clNetworkConnection.Close();
            }
        }

        /// <summary>
        /// Get host name.
        /// </summary>
        /// <param name="strUrl">Stream host URL.</param>
        private void GetHostEntryCallback(string strUrl)
        {
            try
            {
                // Runs on the UI thread, reached from OnGetHostEntryCallback only after the
                // identity check. EndGetHostEntry rethrows a failed lookup, which is caught below.
                IPHostEntry entry = Dns.EndGetHostEntry(m_clAsyncResult);
                // Only the first resolved address is used; an empty list makes GetValue(0) throw
                // IndexOutOfRangeException, which the general catch shows as text.
                IPAddress clIPAddress = (IPAddress)(entry.AddressList.GetValue(0));

                // A new endpoint on port 80 replaces the old one, so a later IPv4 start updates
                // this instance's address.
                m_clIPEndPoint = new IPEndPoint(clIPAddress, 80);

                m_strUrl = strUrl;
                m_clStreamBackground.clConnectionState.StartCount("Connecting to streaming host", 25);
                
                // Connects the socket created in ConnectToStreamHost; the result again flows
                // through OnConnectionCallback with the socket as state.
                m_clNetworkConnection.BeginConnect(
                    m_clIPEndPoint, new AsyncCallback(OnConnectionCallback), m_clNetworkConnection);
            }
            catch (SocketException clSocketException)
            {
                if (clSocketException.Message == "No such host is known")
                {
                    string strError = "Get address for the host " + strUrl + " failed!";
                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate();
                }
                else
                {
                    string strError = clSocketException.Message.ToString();
                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate();
                }

                // Stops the counter started with the resolving message before the socket is
                // closed.
                m_clStreamBackground.clConnectionState.StopCount();

                m_clNetworkConnection.Close();
            }
            catch (Exception ex)
            {
                // The full ToString, including the stack trace, is shown followed by the message
                // once more.
                string strError = ex.ToString() + ex.Message.ToString();
                m_clStreamBackground.clConnectionState.Text = strError;
                m_clStreamBackground.clConnectionState.Invalidate();
                
                m_clStreamBackground.clConnectionState.StopCount();

                m_clNetworkConnection.Close();
            }
        }

        /// <summary>
        /// Callback for the get host name.
        /// </summary>
        private void OnGetHostEntryCallback(object dummy)
        {
            try
            {
                // The URL travels with its own lookup. A lookup that a newer start has replaced is
                // dropped on the UI thread.
                IAsyncResult clResult = (IAsyncResult)dummy;
                // clResult.AsyncState is the URL given to BeginGetHostEntry; it arrives as strUrl
                // in the anonymous method, which runs on the UI thread.
                this.BeginInvoke(new ConnectionCallbackDelegate(delegate(string strUrl)
                {
                    if (clResult == m_clAsyncResult)
                    {
                        GetHostEntryCallback(strUrl);
                    }
                }), 
                    new object[] { clResult.AsyncState });
            }
            catch (System.InvalidOperationException)
            {
                // BeginInvoke throws InvalidOperationException when the form's handle is gone; the
                // current socket is then closed from this pool thread.
                m_clNetworkConnection.Close();
            }
        }

        /// <summary>
        /// Callback for connection.
        /// </summary>
        private void ConnectionCallback(string strUrl)
        {
            // Runs on the UI thread only for the current socket. The TCP connect serves as a
            // reachability probe: the socket is closed in finally whether it connected or not, and
            // only the URL is handed on to the player.
            try
            {
                #region Clear connection state
                m_clStreamBackground.clConnectionState.Text = "";
                m_clStreamBackground.clConnectionState.StopCount();
                #endregion

                // Connected is false when the attempt failed, which selects the error branch; it
                // shows the endpoint as address and port, so the port there is always 80.
                if (m_clNetworkConnection.Connected == true)
                {
                    ActivateStream(strUrl);
                }
                else
                {
                    #region Show connect error message
                    string strError = "Could not connect to: " + m_clIPEndPoint.ToString();
                    m_clStreamBackground.clConnectionState.Text = strError;
                    m_clStreamBackground.clConnectionState.Invalidate(); 
                    #endregion
                }
            }
            finally
            {
                m_clNetworkConnection.Close();
            }
        }

        /// <summary>
        /// Connection callback.
        /// </summary>
        private void OnConnectionCallback(object dummy)
        {
            // Runs on a pool thread; the state is the socket passed to BeginConnect, either from
            // ConnectToStreamHost or from GetHostEntryCallback.
            Socket clSocket = (Socket)((IAsyncResult)dummy).AsyncState;
            try
            {
                // Each attempt carries its own socket. One that a newer start has replaced is
                // closed on the UI thread instead of being reported.
                this.BeginInvoke(new ConnectionCallbackDelegate(delegate(string strUrl)
                {
                    // Compares this attempt's socket with the current one on the UI thread;
                    // m_strUrl is posted as the argument and arrives as strUrl.
                    if (clSocket == m_clNetworkConnection)
                    {
                        ConnectionCallback(strUrl);
                    }
                    else
                    {
                        clSocket.Close();
                    }
                }), 
                    new object[] {m_strUrl});
            }
            catch (System.InvalidOperationException)
            {
                // If the form's handle is gone the posted delegate never runs, so the socket is
                // closed here instead.
                clSocket.Close();
            }
        }

        /// <summary>
        /// Enable stream buttons.
        /// </summary>
        private void EnableStreamButtons()
        {
            // The null checks skip inactive streams; the back and door opener buttons are not
            // touched.
            if (m_clBtnStreamKnx1 != null)
            {
                m_clBtnStreamKnx1.Enabled = true;
            }

            if (m_clBtnStreamKnx2 != null)
            {
                m_clBtnStreamKnx2.Enabled = true;
            }

            if (m_clBtnStreamKnx3 != null)
            {
                m_clBtnStreamKnx3.Enabled = true;
            }
        }

        /// <summary>
        /// Disable stream buttons.
        /// </summary>
        private void DisableStreamButtons()
        {
            // Mirrors EnableStreamButtons; called from ActivateStream and undone by
            // CheckStreamError.
            if (m_clBtnStreamKnx1 != null)
            {
                m_clBtnStreamKnx1.Enabled = false;
            }

            if (m_clBtnStreamKnx2 != null)
            {
                m_clBtnStreamKnx2.Enabled = false;
            }

            if (m_clBtnStreamKnx3 != null)
            {
                m_clBtnStreamKnx3.Enabled = false;
            }
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the player and background are released
            // in Close.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer generated code happens within this method
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StreamNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(256, 480);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(544, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StreamNavigation";
            this.Text = "BrowserNavigation";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
