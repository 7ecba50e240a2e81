/*
 * Second system-settings page, showing a grid of six shortcut buttons. They show service contacts,
 * software versions, device state and network settings, open the script-execute page, or force a
 * device restart through the watchdog. The constructor links this page to the first sub-page. Most
 * handlers cast that link to FrmSystemSettingsFirst and ask it to close its open forms before
 * doing their own work. The pages this one opens are kept in two fields so DisposeAllOpenForms can
 * close them later. Opening the script page needs a confirmation and, depending on the general
 * settings, a password check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FileHandling;
using System.IO;
using System.Windows;
using Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.WindowsCE.Forms;
using DeviceSettings;
using MU002_StateMachine;
using Global;

namespace GUI
{
    /// <summary>
    /// Sub-page 2 of the system menu. The page itself is never password protected, since the base
    /// constructor gets false.
    /// </summary>
    public class FrmSystemSettingsSecond : BasePage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="clPreviousPage">Reference to the previous page instance.</param>
        public FrmSystemSettingsSecond(BaseForm clPreviousPage)
            : base(false, 65535)
        {
            try
            {
                // Ordinary constructor code
                InitializeComponent();
                this.Width = GUI.cwScreenWidth;
                this.Height = GUI.cwScreenHeight;
                m_awFunctionPosY = GUI.TwelveElements.cawFunctionPosY;
                // Both the first-page and previous-page links point to the page passed in. The
                // handlers cast clFirstSubPage to FrmSystemSettingsFirst, so passing any other
                // page type makes them throw InvalidCastException.
                clFirstSubPage = clPreviousPage;
                wSubPageNr = 2;
                clPreviousSubPage = clPreviousPage;

                // Specific for the menu application handling
                Page clPageParametrization = new Page();
                clPageParametrization.enParamDesc = ParamDesc.SYSTEM_MENU;
                this.Tag = clPageParametrization;
                this.Text = GUI.clGeneralSettings.strCaptionSystemButton;

                GenerateNavigationButtons();
                GenerateMainBarControls();
            }
            catch (Exception clException)
            {
                // Failures during construction are wrapped in a GUIException, with the original as
                // the inner exception.
                throw new GUIException("Could not instance the page SystemSettingsSecond!", clException);
            }
        }

        /// <summary>
        /// Generations the navigation buttons.
        /// </summary>
        private void GenerateNavigationButtons()
        {
            // One parameter object serves all six buttons; only strCaption changes before each
            // CreateInteractionUnit call. Every result is cast to GUIShortcutButton, so any other
            // returned type throws InvalidCastException.
            TButton clButtonParameter = new TButton();
            clButtonParameter.enParamDesc = ParamDesc.TEMPLATE_BUTTON;
            clButtonParameter.boVisible = true;
            clButtonParameter.enFunction = ButtonFunction.PAGE_EXIT;

            // Both branches create the same buttons at the same grid positions, except the reboot
            // button: it sits at (2, 0) in landscape and (0, 4) in portrait.
            if (GUI.enDisplayOrientation == DisplayOrientation.LANDSCAPE)
            {
                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionServiceButton;
                GUIShortcutButton clSystemSettingsButton = (GUIShortcutButton)CreateInteractionUnit(0, 0, clButtonParameter, false);
                clSystemSettingsButton.Click += new EventHandler(clServiceBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionExecuteScriptFileButton;
                GUIShortcutButton clScriptButton = (GUIShortcutButton)CreateInteractionUnit(0, 2, clButtonParameter, false);
                clScriptButton.Click += new EventHandler(clScriptBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionButtonVersions;
                GUIShortcutButton clDisplaySoftwareVersionsButton = (GUIShortcutButton)CreateInteractionUnit(1, 0, clButtonParameter, false);
                clDisplaySoftwareVersionsButton.Click += new EventHandler(clVersionsBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionSystemInfoButton;
                GUIShortcutButton clDeviceStateButton = (GUIShortcutButton)CreateInteractionUnit(1, 1, clButtonParameter, false);
                clDeviceStateButton.Click += new EventHandler(clSystemStateBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionNetworkButton;
                GUIShortcutButton clStatusNetworkButton = (GUIShortcutButton)CreateInteractionUnit(1, 2, clButtonParameter, false);
                clStatusNetworkButton.Click += new EventHandler(clNetworkBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionButtonRebootDevice;
                GUIShortcutButton clDeviceRestart = (GUIShortcutButton)CreateInteractionUnit(2, 0, clButtonParameter, false);
                clDeviceRestart.Click += new EventHandler(clDeviceRestart_Click);
            }
            else //PORTRAIT
            {
                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionServiceButton;
                GUIShortcutButton clSystemSettingsButton = (GUIShortcutButton)CreateInteractionUnit(0, 0, clButtonParameter, false);
                clSystemSettingsButton.Click += new EventHandler(clServiceBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionExecuteScriptFileButton;
                GUIShortcutButton clScriptButton = (GUIShortcutButton)CreateInteractionUnit(0, 2, clButtonParameter, false);
                clScriptButton.Click += new EventHandler(clScriptBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionButtonVersions;
                GUIShortcutButton clDisplaySoftwareVersionsButton = (GUIShortcutButton)CreateInteractionUnit(1, 0, clButtonParameter, false);
                clDisplaySoftwareVersionsButton.Click += new EventHandler(clVersionsBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionSystemInfoButton;
                GUIShortcutButton clDeviceStateButton = (GUIShortcutButton)CreateInteractionUnit(1, 1, clButtonParameter, false);
                clDeviceStateButton.Click += new EventHandler(clSystemStateBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionNetworkButton;
                GUIShortcutButton clStatusNetworkButton = (GUIShortcutButton)CreateInteractionUnit(1, 2, clButtonParameter, false);
                clStatusNetworkButton.Click += new EventHandler(clNetworkBtn_Click);

                clButtonParameter.strCaption = GUI.clGeneralSettings.strCaptionButtonRebootDevice;
                GUIShortcutButton clDeviceRestart = (GUIShortcutButton)CreateInteractionUnit(0, 4, clButtonParameter, false);
                clDeviceRestart.Click += new System.EventHandler(clDeviceRestart_Click);
            }
        }

        /// <summary>
        /// Shows a message box with the software versions which are used in the Touch
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clVersionsBtn_Click(object sender, System.EventArgs e)
        {
            FrmSystemSettingsFirst clSelectedPage = (FrmSystemSettingsFirst)clFirstSubPage;
            // Closes the forms held by the first page before showing the message. The same step
            // opens every handler here except the two restart handlers.
            clSelectedPage.DisposeAllOpenForms();

            String strConfigurationVersion, strTouch2Version, strBcuFirmwareVersion, strDate, strOsDate, strRequiredBcuVersion;
            Version clTouch2Version;
            Byte bBcuVersion, bBcuMainVersion, bBcuSubVersion;

            // The high byte and low byte of cwExpectedConfigurationVersion become "major.minor",
            // so 0x0203 gives "2.3". The result is shown under the configuration-version caption.
            strRequiredBcuVersion = ((Byte)(Config.cwExpectedConfigurationVersion >> 8)).ToString() + "." + ((Byte)(Config.cwExpectedConfigurationVersion)).ToString();

            Assembly clAssemblyFrmSystemSettingsFirst = Assembly.GetExecutingAssembly();
            clTouch2Version = clAssemblyFrmSystemSettingsFirst.GetName().Version;
            strTouch2Version = clTouch2Version.ToString();
            bBcuVersion = Program.clBcuInterface.bGetBcuVersion();
            // The BCU version byte packs the main version in the high nibble and the sub version
            // in the low nibble. Each nibble is printed in decimal, so 0x25 gives "2.5" and 0x1A
            // gives "1.10".
            bBcuMainVersion = (Byte)(bBcuVersion >> 4);
            bBcuSubVersion = (Byte)(bBcuVersion & 0x0F);
            strBcuFirmwareVersion = bBcuMainVersion.ToString() + "." + bBcuSubVersion.ToString();

            //Get the file info of the framework library
            string strPath = "\\Windows\\GAC_mscorlib_v2_0_0_0_cneutral_1.dll";
            // The date shown for .NET CF is the last write time of this framework library file,
            // formatted as a short date in the current culture.
            System.IO.FileInfo clFileInfo = new System.IO.FileInfo(strPath);

            //Display the time it was last written to
            strDate = clFileInfo.LastWriteTime.ToShortDateString();

            strOsDate = DeviceSettings.OSVersion.strGetBuildDate();

            // Shows one value per line, joined with "\r\n", in this order: configuration,
            // application, BCU firmware, .NET CF date, OS build date.
            String strMessage =
                GUI.clGeneralSettings.strCaptionConfigurationVersion + ": " + strRequiredBcuVersion + "\r\n" +
                GUI.clGeneralSettings.strCaptionApplicationVersion + ": " + strTouch2Version + "\r\n" +
                GUI.clGeneralSettings.strCaptionFirmwareBauVersion + ": " + strBcuFirmwareVersion + "\r\n" +
                ".NET CF: " + strDate +
                "\r\nOS: " +
                strOsDate;

            Touch2MessageBox.Show(strMessage, MessageBoxButtons.OK, false);
        }

        /// <summary>
        /// App Restart
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clAppRestart_Click(object sender, EventArgs e)
        {
            // Passes false to Program.WatchdogForce, where the device-restart handler passes true.
            Program.WatchdogForce(false);
        }

        /// <summary>
        /// The Touch will be restarted by means of the watchdog.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clDeviceRestart_Click(object sender, System.EventArgs e)
        {
            // Unlike the other handlers, this one does not ask the first page to close its open
            // forms first.
            Program.WatchdogForce(true);
        }

        /// <summary>
        /// Shows a message box with the network parameters which are used in the Touch.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clNetworkBtn_Click(object sender, System.EventArgs e)
        {
            FrmSystemSettingsFirst clSelectedPage = (FrmSystemSettingsFirst)clFirstSubPage;
            clSelectedPage.DisposeAllOpenForms();

            String strIpAddress, strSubnetMask, strStandardGateway, strMacAddressField;
            // The four values come back through out parameters and are shown one per line in the
            // same order.
            Internet.ReadNetworkSettings(out strIpAddress, out strSubnetMask, out strStandardGateway, out strMacAddressField);
            String strMessage =
                GUI.clGeneralSettings.strCaptionIpAddressField + ": " + strIpAddress + "\r\n" +
                GUI.clGeneralSettings.strCaptionSubnetMaskField + ": " + strSubnetMask + "\r\n" +
                GUI.clGeneralSettings.strCaptionStandardGatewayField + ": " + strStandardGateway + "\r\n" +
                GUI.clGeneralSettings.strCaptionMacAddressField + ": " + strMacAddressField;

            Touch2MessageBox.Show(strMessage, MessageBoxButtons.OK, false);
        }

        /// <summary>
        /// Shows a message box with the service contact details.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clServiceBtn_Click(object sender, System.EventArgs e)
        {
            FrmSystemSettingsFirst clSelectedPage = (FrmSystemSettingsFirst)clFirstSubPage;
            clSelectedPage.DisposeAllOpenForms();

            // Shows the company, three address lines, phone and homepage from the general
            // settings, one per line.
            String strMessage =
                GUI.clGeneralSettings.strCompany + "\r\n" +
                GUI.clGeneralSettings.strAddress1 + "\r\n" +
                GUI.clGeneralSettings.strAddress2 + "\r\n" +
                GUI.clGeneralSettings.strAddress3 + "\r\n" +
                GUI.clGeneralSettings.strPhone + "\r\n" +
                GUI.clGeneralSettings.strHomepage;

            Touch2MessageBox.Show(strMessage, MessageBoxButtons.OK, false);
        }

        private delegate void SetLearnModeInvokation(bool boLearnModeOn);
        private delegate void UpdateProgressBarInvokation(byte bProgress);
        private delegate void OperationCompletedInvokation();

        /// <summary>
        /// Shows the script execute page
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clScriptBtn_Click(object sender, System.EventArgs e)
        {
            // Either protection flag makes the new page password protected.
            bool boAllProtected = (GUI.clGeneralSettings.boPasswordProtectionSystemAll || GUI.clGeneralSettings.boPasswordProtectionScriptFile);
            ushort wSecurityLevel;

            DialogResult clResult = Touch2MessageBox.Show(GUI.clGeneralSettings.strTextWarningScriptExecute, MessageBoxButtons.YesNo);

            // Answering No leaves every open form as it is and creates nothing.
            if (clResult == DialogResult.Yes)
            {
                // The system-wide user id takes precedence over the script-file one. With
                // SystemAll off and ScriptFile on, the page is protected with
                // wPasswordUserScriptFile. With both off, the same id is passed but protection is
                // false.
                if (GUI.clGeneralSettings.boPasswordProtectionSystemAll)
                {
                    wSecurityLevel = GUI.clGeneralSettings.wPasswordUserSystemAll;
                }
                else
                {
                    wSecurityLevel = GUI.clGeneralSettings.wPasswordUserScriptFile;
                }

                FrmSystemSettingsFirst clSelectedPage = (FrmSystemSettingsFirst)clFirstSubPage;
                clSelectedPage.DisposeAllOpenForms();

                // The new page is stored before the password check. Even if the check fails, it
                // stays in m_clFrmScriptExecute and is closed by the next call to this page's
                // DisposeAllOpenForms.
                m_clFrmScriptExecute = new FrmScriptExecute(boAllProtected, wSecurityLevel);

                // The page is shown only when GUI.boCheckPassword returns true for it.
                if (GUI.boCheckPassword(m_clFrmScriptExecute))
                {
                    m_clFrmScriptExecute.Show();
                }
            }
        }

        /// <summary>
        /// Handles the event when opening the system status page.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event data.</param>
        private void clSystemStateBtn_Click(object sender, EventArgs e)
        {
            // A fresh Page description with SYSTEM_MENU is handed to the system-state page; it is
            // a separate object from this page's own Tag.
            Page clPageParametrization = new Page();
            clPageParametrization.enParamDesc = ParamDesc.SYSTEM_MENU;

            FrmSystemSettingsFirst clSelectedPage = (FrmSystemSettingsFirst)clFirstSubPage;
            clSelectedPage.DisposeAllOpenForms();

            m_clFrmSystemState = new FrmSystemState(clPageParametrization);
            m_clFrmSystemState.Show();
        }

        /// <summary>
        /// Disposes all the open dialogs in this page.
        /// </summary>
        public void DisposeAllOpenForms()
        {
            // Each field is nulled after Close. A repeated call therefore closes nothing twice,
            // and a call with nothing open has no effect.
            if (m_clFrmSystemState != null)
            {
                m_clFrmSystemState.Close();
                m_clFrmSystemState = null;
            }

            if (m_clFrmScriptExecute != null)
            {
                m_clFrmScriptExecute.Close();
                m_clFrmScriptExecute = null;
            }
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PageSystemSettingsSecond
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSystemSettingsSecond";
            this.Text = "System Settings";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The system state page.
        /// </summary>
        private FrmSystemState m_clFrmSystemState = null;

        /// <summary>
        /// The script execute page.
        /// </summary>
        private FrmScriptExecute m_clFrmScriptExecute = null;
    }
}
