/*
 * Shows a page on which the user edits time, date, time zone, automatic summer/winter switching
 * and internet time synchronisation, and writes the changed values to the device when Apply is
 * released. A one-shot threading timer re-arms itself each second and marshals to the UI thread
 * with BeginInvoke to refresh the time field while it is not marked as edited. Five edited flags
 * sit behind properties whose setters recompute whether Apply is enabled. Validating handlers
 * parse the text fields into m_stTime and m_stDate, which Apply merges, and a system-button hook
 * marks the page as closing so parse errors stop raising message boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GUI
{
    public class FrmDateTime : BasePage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList m_clIconList;

        // Timer object for watch update intervalls
        private System.Threading.Timer m_clWatchIntervallTimer;

        // Flags which decide if fields have been edited since opening the page
        private bool m_boTimeEditedFlag;
        private bool m_boDateEditedFlag;
        private bool m_boTimeZoneEditedFlag;
        private bool m_boSummerWinterTimeEditedFlag;
        private bool m_boTimeSynchronizationEditedFlag;

        // date and time values entered in the dialog
        private System.DateTime m_stTime;
        private System.DateTime m_stDate;

        private bool m_boPageClosing;    // is true if the page is in the closing process


        // UI related objects
        private System.Drawing.Bitmap   m_clBmpBtnDlgReleased;
        private System.Drawing.Bitmap   m_clBmpBtnDlgPushed;
        private System.Drawing.Bitmap   m_clBmpBtnDlgLocked;

        // field "Time"
        private GUIControls.GUITextBox          m_clTxtBxTime;

        // field "Date"
        private GUIControls.GUITextBox          m_clTxtBxDate;

        // field "Time Zone"
        private GUIControls.GUIComboBox         m_clCmbBxTimeZone;

        // Check box "Automatic Summer-/Wintertime switch"
        private System.Windows.Forms.CheckBox   m_clChkBxAutoSwitchSummerWinterTime;

        // Check box "Internet Time Synchronisation"
        private System.Windows.Forms.CheckBox   m_clChkBxInternetTimeSynchronisation;

        // field "Apply"
        private GUIControls.GUIGenericButton    m_clBtnApply;

        // keyboard
        private GUIControls.NumericalKeyboard   m_clKeyboard;

        // standard name of the currently selected time zone
        private string[]                        m_astrTimeZoneStandardNames;

        // delegate for invoke
        private delegate void UpdateWatchInvokation();




        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The timer is disposed whether or not disposing is true, so no later tick re-arms it;
            // a callback already running catches the ObjectDisposedException from Change.
            if (m_clWatchIntervallTimer != null) m_clWatchIntervallTimer.Dispose();
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FrmDateTime));
            this.m_clIconList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            //
            // m_clIconList
            //
            this.m_clIconList.ImageSize = new global::System.Drawing.Size(24, 24);
            this.m_clIconList.Images.Clear();
            this.m_clIconList.Images.Add(((global::System.Drawing.Icon)(resources.GetObject("resource"))));

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new global::System.Drawing.Size(800, 480);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDateTime";
            this.Text = "Page Date Time";
            this.ResumeLayout(false);
        }
        #endregion

        //////////////////////////////////////////////////////////////////
        //Accessor Methods

        private bool m_boTimeEdited
        {
            // Every write goes through this setter so that Apply's enabled state follows the flag;
            // assigning the backing field directly would leave the button stale. The other four
            // flag properties follow the same pattern.
            set
            {
                m_boTimeEditedFlag = value;
                UpdateApplyButtonState();
            }
            get { return m_boTimeEditedFlag; }
        }

        private bool m_boDateEdited
        {
            set
            {
                m_boDateEditedFlag = value;
                UpdateApplyButtonState();
            }
            get { return m_boDateEditedFlag; }
        }

        private bool m_boTimeZoneEdited
        {
            set
            {
                m_boTimeZoneEditedFlag = value;
                UpdateApplyButtonState();
            }
            get { return m_boTimeZoneEditedFlag; }
        }

        private bool m_boSummerWinterTimeEdited
        {
            set
            {
                m_boSummerWinterTimeEditedFlag = value;
                UpdateApplyButtonState();
            }
            get { return m_boSummerWinterTimeEditedFlag; }
        }

        private bool m_boTimeSynchronizationEdited
        {
            set
            {
                m_boTimeSynchronizationEditedFlag = value;
                UpdateApplyButtonState();
            }
            get { return m_boTimeSynchronizationEditedFlag; }
        }


        //############################################################
        //Methods
        public FrmDateTime(bool boPasswordProtection, ushort wUserId)
            : base(boPasswordProtection, wUserId)
        {
            // The steps depend on their order: GenerateInteractionUnits must run before the watch,
            // date text, combo box and check boxes are filled in below, since it creates those
            // controls.
            try
            {
                InitializeComponent();
                Width = GUI.cwScreenWidth;
                Height = GUI.cwScreenHeight;
                m_awFunctionPosY = GUI.TwelveElements.cawFunctionPosY;
                this.clFirstSubPage = this;

                Configuration.Page clConfigPage = new Configuration.Page();
                clConfigPage.enParamDesc = Configuration.ParamDesc.Clock;
                Tag = clConfigPage;

                Text = GUI.clGeneralSettings.strCaptionDateTimeButton;

                //instance button bitmaps
                InstanceButtonBitmaps();

                //generate the interaction units
                GenerateInteractionUnits();

                //generate the controls in the main bar
                GenerateMainBarControls();

                //create and start the watch update intervall timer
                m_clWatchIntervallTimer = new System.Threading.Timer(new TimerCallback(UpdateWatch), null, 1000, -1);

                //register for the validating events of the system buttons. important for instance for the switch to 
                //the idle page
                foreach (System.Windows.Forms.Control clControl in Controls)
                {
                    // Only direct children whose runtime type is exactly GUISystemButton are
                    // hooked; a subclass would not match because GetType is compared for equality.
                    if (clControl.GetType() == typeof(GUISystemButton))
                    {
                        GUISystemButton clBtn = (GUISystemButton)clControl;
                        clBtn.boValidating += new GUISystemButton.boValidatingDelegate(clSystemButton_boValidating);
                    }
                }

                //store the current system time in member attributes
                m_stTime = new DateTime(1, 1, 1, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                // m_stTime holds only a time of day with year, month and day set to 1, and
                // m_stDate only a day at midnight; Apply takes the date parts of one and the time
                // parts of the other.
                m_stDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                //update the watch
                UpdateWatchInvoke();

                //update the date textbox
                m_clTxtBxDate.Text = DateTime.Today.Date.ToShortDateString();

                //fill the combobox with the time zone entries and set the current zone as selected
                DeviceSettings.TimeZones.TimeZoneNames[] clTimeZones = DeviceSettings.TimeZones.clGetTimeZones();
                m_astrTimeZoneStandardNames = new string[clTimeZones.Length];

                // Combo box item i and m_astrTimeZoneStandardNames[i] describe the same zone, so
                // Apply can map the selected index back to the standard name it passes to
                // SetTimeZone.
                for (int wIndex = 0; wIndex < clTimeZones.Length; wIndex++)
                {
                    m_clCmbBxTimeZone.Items.Add(clTimeZones[wIndex].strDisplayName);
                    m_astrTimeZoneStandardNames[wIndex] = clTimeZones[wIndex].strStandardName;
                }

                string strCurrentTimeZone = DeviceSettings.TimeZones.strGetTimeZoneStandardName();
                // If the current standard name is not in the list, IndexOf returns -1.
                m_clCmbBxTimeZone.SelectedIndex = Array.IndexOf(m_astrTimeZoneStandardNames, strCurrentTimeZone);
                // Assigning SelectedIndex above can raise SelectedIndexChanged, whose handler
                // marks the zone as edited; clearing the flag here keeps the initial selection
                // from counting as a user change and refreshes Apply's state.
                m_boTimeZoneEdited = false;

                // Setting Checked from code does not raise Click, and only Click marks these
                // options as edited, so loading the current device values leaves both flags false.
                m_clChkBxAutoSwitchSummerWinterTime.Checked = DeviceSettings.TimeService.boGetAutoChangeWinterSummer();
                m_clChkBxInternetTimeSynchronisation.Checked = DeviceSettings.TimeService.boGetTimeSynchronization();
            }
            catch (Exception clException)
            {
                // Any failure during construction reaches the caller as a GUIException carrying
                // the original exception as its inner exception.
                throw new GUIException("Could not instance the page DateTime!", clException);
            }
        }

        // method which updates the watch
        private void UpdateWatchInvoke()
        {
            // call the base class's method
            base.UpdateWatch();

            // update time fields
            if (!m_boTimeEdited && m_clTxtBxTime != null)
            {
                // D2 pads each part to two digits, so 9 h 5 min 3 s is shown as 09:05:03.
                m_clTxtBxTime.Text = System.DateTime.Now.Hour.ToString("D2") + ":" + System.DateTime.Now.Minute.ToString("D2") + ":" + System.DateTime.Now.Second.ToString("D2");
                // Keeping m_stTime in step with the clock means that if only the date is edited,
                // Apply combines the new date with the time of the most recent tick.
                m_stTime = new DateTime(1, 1, 1, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                m_clTxtBxTime.Invalidate();
            }
        }

        protected void UpdateWatch(Object clSender)
        {
            try
            {
                // The timer callback runs on a thread-pool thread, so the update is posted to the
                // UI thread instead of touching controls directly; BeginInvoke returns without
                // waiting for it.
                BeginInvoke(new UpdateWatchInvokation(UpdateWatchInvoke));
            }
            catch (System.ObjectDisposedException clException)
            {
                // ignore object disposed exceptions, since they are not deterministic because of the timer
                Program.clLogFile.WriteLine(clException.ObjectName + ": " + clException.Message, FileHandling.Logging.LogCategory.Exception);
            }
            catch (System.InvalidOperationException clException)
            {
                // the window handle may already be destroyed while the page is closing
                Program.clLogFile.WriteLine(clException.Message, FileHandling.Logging.LogCategory.Exception);
            }

            // restart timer
            try
            {
                // The timer was created with a period of -1, so it fires once per Change;
                // re-arming only after the tick has been posted gives about one second between
                // ticks and no overlapping callbacks.
                m_clWatchIntervallTimer.Change(1000, -1);
            }
            catch (System.ObjectDisposedException)
            {
                // the timer has been disposed together with the page
            }
        }

        /// <summary>
        /// Apply is enabled while at least one of the five edited flags is set, for example after
        /// only the time zone changed, and disabled once all are false.
        /// </summary>
        private void UpdateApplyButtonState()
        {
            m_clBtnApply.Enabled = m_boTimeEdited || m_boDateEdited || m_boTimeZoneEdited || m_boSummerWinterTimeEdited || m_boTimeSynchronizationEdited;
        }

        /// <summary>
        /// The three button state bitmaps come from the active colour path's TimeSwitch folder and
        /// must be loaded before GenerateInteractionUnits builds the Apply button from them.
        /// </summary>
        private void InstanceButtonBitmaps()
        {
            // determine the path where the bitmaps are situated and load the bitmaps with that path
            string strPath = GUI.strSystemPath + GUI.strActiveColorPath + @"\PredefinedFunctions\TimeSwitch\";

            m_clBmpBtnDlgPushed = GUI.clGetBitmap(strPath + "BtnDlgPushed" + GUI.strSystemBitmapsFileExtension);
            m_clBmpBtnDlgReleased = GUI.clGetBitmap(strPath + "BtnDlgReleased" + GUI.strSystemBitmapsFileExtension);
            m_clBmpBtnDlgLocked = GUI.clGetBitmap(strPath + "BtnDlgLocked" + GUI.strSystemBitmapsFileExtension);
        }

        private void GenerateInteractionUnits()
        {
            // create and add text box for time
            m_clTxtBxTime = new GUIControls.GUITextBox(this, GUI.clGeneralSettings.strCaptionTimeField, 0, 0, 1, 1, false);
            // Text typed into the field reaches m_stTime only when Validating parses it as focus
            // leaves.
            m_clTxtBxTime.Validating += new System.ComponentModel.CancelEventHandler(m_clTxtBxTime_Validating);
            m_clTxtBxTime.GotFocus += new System.EventHandler(m_clTxtBxTime_GotFocus);
            this.Controls.Add(m_clTxtBxTime);

            // create and add text box for date
            m_clTxtBxDate = new GUIControls.GUITextBox(this, GUI.clGeneralSettings.strCaptionDateField, 0, 1, 1, 1, false);
            m_clTxtBxDate.Validating += new System.ComponentModel.CancelEventHandler(m_clTxtBxDate_Validating);
            m_clTxtBxDate.GotFocus += new System.EventHandler(m_clTxtBxDate_GotFocus);
            this.Controls.Add(m_clTxtBxDate);

            // create and add combo box for time zone
            m_clCmbBxTimeZone = new GUIControls.GUIComboBox(this, GUI.clGeneralSettings.strCaptionTimeZone, 1, 0, 2, 1, false);
            m_clCmbBxTimeZone.SelectedIndexChanged += new System.EventHandler(m_clCmbBxTimeZone_SelectedIndexChanged);
            this.Controls.Add(m_clCmbBxTimeZone);

            // create and add checkbox for "Automatic Summer-/Wintertime switch"
            m_clChkBxAutoSwitchSummerWinterTime = new GUIControls.GUICheckBox();
            m_clChkBxAutoSwitchSummerWinterTime.Text = GUI.clGeneralSettings.strCaptionSummerWinterTime;

            // Landscape places the check box higher and at two thirds of the function window
            // width; portrait places it lower at full width. The sync check box, keyboard and
            // Apply button below follow the same orientation split.
            if (GUI.enDisplayOrientation == GUI.enDisplayOrientationEnum.LandscapeOrientation)
            {
                m_clChkBxAutoSwitchSummerWinterTime.Location = new Point(GUI.cwFunctionBorderLeft + 16, 300);
                m_clChkBxAutoSwitchSummerWinterTime.Size = new Size(GUI.cwFunctionWindowWidth * 2 / 3, GUI.csdwTitleHeight);
            }
            else
            {
                m_clChkBxAutoSwitchSummerWinterTime.Location = new Point(GUI.cwFunctionBorderLeft + 16, 419);
                m_clChkBxAutoSwitchSummerWinterTime.Size = new Size(GUI.cwFunctionWindowWidth, GUI.csdwTitleHeight);
            }

            m_clChkBxAutoSwitchSummerWinterTime.Click += new System.EventHandler(m_clChkBxAutoSwitchSummerWinterTime_Click);
            this.Controls.Add(m_clChkBxAutoSwitchSummerWinterTime);

            // create and add checkbox for "Internet Time Synchronisation"
            m_clChkBxInternetTimeSynchronisation = new GUIControls.GUICheckBox();
            m_clChkBxInternetTimeSynchronisation.Text = GUI.clGeneralSettings.strCaptionTimeSynchronisation;

            if (GUI.enDisplayOrientation == GUI.enDisplayOrientationEnum.LandscapeOrientation)
            {
                m_clChkBxInternetTimeSynchronisation.Location = new Point(GUI.cwFunctionBorderLeft + 16, 360);
                m_clChkBxInternetTimeSynchronisation.Size = new Size(GUI.cwFunctionWindowWidth * 2 / 3, GUI.csdwTitleHeight);
            }
            else
            {
                m_clChkBxInternetTimeSynchronisation.Location = new Point(GUI.cwFunctionBorderLeft + 16, 467);
                m_clChkBxInternetTimeSynchronisation.Size = new Size(GUI.cwFunctionWindowWidth, GUI.csdwTitleHeight);
            }
            
            m_clChkBxInternetTimeSynchronisation.Click += new System.EventHandler(m_clChkBxInternetTimeSynchronisation_Click);
            this.Controls.Add(m_clChkBxInternetTimeSynchronisation);            

            // create and add keyboard
            if (GUI.enDisplayOrientation == GUI.enDisplayOrientationEnum.LandscapeOrientation)
            {
                this.m_clKeyboard = new GUIControls.NumericalKeyboard(this, new Point(561, 129));
            }
            else
            {
                this.m_clKeyboard = new GUIControls.NumericalKeyboard(this, new Point(16, 528));
            }

            // create and add "Apply" button
            if (GUI.enDisplayOrientation == GUI.enDisplayOrientationEnum.LandscapeOrientation)
            {
                this.m_clBtnApply = new GUIControls.GUIGenericButton(m_clBmpBtnDlgReleased, m_clBmpBtnDlgPushed, m_clBmpBtnDlgLocked, new Point(561, 411), false);
            }
            else
            {
                this.m_clBtnApply = new GUIControls.GUIGenericButton(m_clBmpBtnDlgReleased, m_clBmpBtnDlgPushed, m_clBmpBtnDlgLocked, new Point(246, 720), false);
            }
            m_clBtnApply.boCanFocus = true;
            
            m_clBtnApply.strCaption = GUI.clGeneralSettings.strCaptionApplyButton;
            m_clBtnApply.MouseUp += new System.Windows.Forms.MouseEventHandler(m_clBtnApply_MouseUp);

            this.Controls.Add(m_clBtnApply);
        }

        private void m_clChkBxInternetTimeSynchronisation_Click(object sender, EventArgs e)
        {
            // Any click counts as an edit, even one that toggles the box back to its loaded state,
            // so Apply stays enabled and the value is written again.
            this.m_boTimeSynchronizationEdited = true;
        }

        private void m_clChkBxAutoSwitchSummerWinterTime_Click(object sender, EventArgs e)
        {
            this.m_boSummerWinterTimeEdited = true;
        }

        private void m_clCmbBxTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.m_boTimeZoneEdited = true;
        }

        private void m_clTxtBxTime_GotFocus(object sender, EventArgs e)
        {
            // The colon delimiter matches the ':' separator given to StringToTime in the
            // Validating handler.
            m_clKeyboard.enDelimiterSign = GUIControls.NumericalKeyboard.DelimiterSign.Colon;
            // Merely focusing the field marks the time as edited, which stops the live refresh in
            // UpdateWatchInvoke so the user's input is not overwritten.
            m_boTimeEdited = true;
        }

        /// <summary>
        /// Apply handles three groups in order: date and time are set directly, summer/winter and
        /// synchronisation changes report whether a reboot is needed, and a time zone change either
        /// forces a watchdog reset with false or is left to the reboot path.
        /// </summary>
        private void m_clBtnApply_MouseUp(object sender, MouseEventArgs e)
        {
            // save attributes to system if time or date were edited
            if (m_boTimeEdited || m_boDateEdited)
            {
                // compose time from date and time in attributes
                System.DateTime clNewTime = new DateTime(m_stDate.Year, m_stDate.Month, m_stDate.Day, m_stTime.Hour, m_stTime.Minute, m_stTime.Second);

                // set time
                try
                {
                    // If the device rejects the value, the DeviceSettingsException is caught and
                    // the invalid-date message is shown; the flags below are cleared either way.
                    DeviceSettings.SystemTime.sdwSetSystemDateTime(clNewTime, 0);
                }
                catch (DeviceSettings.DeviceSettingsException)
                {
                    Touch2MessageBox.Show(GUI.clGeneralSettings.strTextInvalidDate, MessageBoxButtons.OK);
                }
                // Clearing the time flag lets the watch refresh the time field again and, unless
                // other flags are set, disables Apply.
                m_boTimeEdited = false;
                m_boDateEdited = false;
            }

            bool boInformAboutReboot = false;
            if (m_boSummerWinterTimeEdited)
            {
                bool boAuto = m_clChkBxAutoSwitchSummerWinterTime.Checked;
                // The new value is also kept in the general settings.
                GUI.clGeneralSettings.boAutomaticSummerWinterAdjust = boAuto;

                // The return value says whether this change needs a reboot and starts the reboot
                // decision, which the synchronisation step then combines with its own result.
                boInformAboutReboot = DeviceSettings.TimeService.boSetAutoChangeSummerWinter(boAuto);
            }

            if(m_boTimeSynchronizationEdited)
            {
                bool boAuto = m_clChkBxInternetTimeSynchronisation.Checked;
                GUI.clGeneralSettings.boTimeSynchronisation = boAuto;
                
                // |= keeps a reboot request from the summer/winter step: false there and true here
                // still gives true.
                boInformAboutReboot |= DeviceSettings.TimeService.boSetTimeSynchronization(boAuto);
            }

            // save time zone if it was edited. force watchdog reset if the GUI does not have to be rebooted (because the time zone is fetched from the 
            // clients at runtime)
            if (m_boTimeZoneEdited)
            {
                // SelectedIndex indexes the parallel standard-name array filled in the
                // constructor.
                string strStandardName = m_astrTimeZoneStandardNames[m_clCmbBxTimeZone.SelectedIndex];
                DeviceSettings.TimeZones.SetTimeZone(strStandardName);

                // When a reboot is already due, the time zone message and the false watchdog call
                // are skipped; a zone change alone shows the time zone message, while a zone
                // change plus a synchronisation change that returns true shows only the reboot
                // message.
                if (!boInformAboutReboot)
                {
                    Touch2MessageBox.Show(GUI.clGeneralSettings.strTextTimeZoneSelected, MessageBoxButtons.OK, 10, System.Windows.Forms.DialogResult.OK);
                    Program.WatchdogForce(false);
                }
            }

            if (boInformAboutReboot)
            {
                // Only this path writes the configuration; a time zone change alone does not call
                // Write.
                Program.clConfiguration.Write();

                Touch2MessageBox.Show(GUI.clGeneralSettings.strTextRebootRequired, MessageBoxButtons.OK, 10, System.Windows.Forms.DialogResult.OK);
                Program.WatchdogForce(true);
            }
        }


        private void m_clTxtBxDate_GotFocus(object sender, EventArgs e)
        {
            // The decimal point delimiter matches the '.' separator passed to StringToDate in the
            // Validating handler.
            m_clKeyboard.enDelimiterSign = GUIControls.NumericalKeyboard.DelimiterSign.DecimalPoint;
            m_boDateEdited = true;
        }

        private void m_clTxtBxDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // On success m_stDate takes the parsed date; on failure it keeps its previous
                // value.
                m_stDate = StringParsing.StringToDate(this.m_clTxtBxDate.Text, '.');
            }
            catch (InvalidStringException)
            {
                // Focus is returned to the field and Cancel is set, so the user cannot leave it
                // until the text parses; while the page is closing the message box is suppressed
                // but the cancel still applies.
                m_clTxtBxDate.Focus();
                if (!m_boPageClosing)
                {
                    Touch2MessageBox.Show(GUI.clGeneralSettings.strTextInvalidDate, MessageBoxButtons.OK);
                }
                e.Cancel = true;
            }
        }

        private void m_clTxtBxTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                m_stTime = StringParsing.StringToTime(this.m_clTxtBxTime.Text, ':');
            }
            catch (InvalidStringException)
            {
                // Same handling as the date field: m_stTime keeps its old value, focus returns and
                // Cancel keeps the user in the field.
                m_clTxtBxTime.Focus();
                if (!m_boPageClosing)
                {
                    Touch2MessageBox.Show(GUI.clGeneralSettings.strTextInvalidTime, MessageBoxButtons.OK);
                }
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true on each call; its only effect here is setting m_boPageClosing, which
        /// silences the parse-error message boxes in both Validating handlers.
        /// </summary>
        private bool clSystemButton_boValidating(object clSender)
        {
            m_boPageClosing = true;
            return true;
        }
    }
}
