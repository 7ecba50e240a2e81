/*
 * Provides a settings page with a checkbox for acoustic button feedback and two percent setters, 0
 * to 100 in steps of 10, for the feedback volume and the alarm volume. The constructor builds
 * these controls and then hooks value-change handlers and the validating and mouse-down events of
 * the page's system buttons. Moving either setter plays a beep at the chosen level. The feedback
 * volume is held in m_enVolume until a system button copies it into the general settings.
 * Validation also writes the configuration and, when an alarm handler proxy exists, passes the
 * alarm volume to the alarm module. While the page is built, button feedback in the general
 * settings is switched off.
 */
using System;
using System.Windows.Forms;
using System.Media;

using Logic;
using Timing;
using Configuration;
using BcuInterfacing;
using ConversionCollection;

using GUIControls;
using GUISystemButtonsCollection;

namespace GUI
{     
    /// <summary>
    /// Page for the acoustic button feedback and the alarm volume
    /// </summary>
    public class FrmSignaling: BasePage
    {        
        #region private Member variables

        private System.ComponentModel.IContainer components=null;
        private System.Windows.Forms.ImageList m_clIconList;
		/// <summary>
		/// Setter for the feedback volume; its changes go to m_enVolume, not straight to the
		/// settings.
		/// </summary>
		private GUIValueSetButton m_clFeedbackVolume;
		/// <summary>
		/// Setter for the alarm volume; its value is read back from its view only when a system
		/// button validates.
		/// </summary>
		private GUIValueSetButton m_clAlarmVolume;
        private GUIControls.GUICheckBox m_clChkBxAcousticFeedback;
        /// <summary>
        /// Pending feedback volume: taken from the settings in the constructor, changed by the
        /// feedback setter and copied back to the settings by the system button handlers.
        /// </summary>
        private Volume m_enVolume; 

        #endregion	Member Variablen


        #region private methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code created by the Windows Form Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSignaling));
            this.m_clIconList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // m_clIconList
            // 
            this.m_clIconList.ImageSize = new System.Drawing.Size(24, 24);
            this.m_clIconList.Images.Clear();
            this.m_clIconList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            // 
            // FrmSignaling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSignaling";
            this.Text = "Page Signaling";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion private methods



        #region Constructors

        /// <summary>
        /// Constructor of the page, where the feedback and alarm volume can be set
        /// </summary>
        /// <param name="boPasswordProtection">Page Password protected or not</param>
        /// <param name="wUserId">User ID</param>
        public FrmSignaling(bool boPasswordProtection, UInt16 wUserId)
            : base(boPasswordProtection, wUserId)
        {                       
            // Any failure while building the page is rethrown as a GUIException that keeps the
            // original exception as its inner exception.
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                //
                // Set the Dimension     
                //
                Width = GUI.cwScreenWidth;
                Height = GUI.cwScreenHeight;
                m_awFunctionPosY = GUI.TwelveElements.cawFunctionPosY;
                clFirstSubPage = this;


                // The page's Tag holds a Page descriptor carrying its parameter description.
                Page clPage = new Page();
                clPage.enParamDesc = ParamDesc.strSignalizationPage;

                Tag = clPage;
                Text = GUI.clGeneralSettings.strCaptionSignalizationButton;

                // generate the Interactionunits
                GenerateInteractionUnits();

                // generate Menu Bar
                GenerateMainBarControls();

				// The initial values set in GenerateInteractionUnits are applied before these
				// subscriptions, so they cannot reach the handlers and do not beep.
				this.m_clFeedbackVolume.ValueChanged += new GUIValueSetButton.ValueChangedDelegate(m_clFeedbackVolume_ValueChanged);
				this.m_clAlarmVolume.ValueChanged += new GUIValueSetButton.ValueChangedDelegate(m_clAlarmVolume_ValueChanged);

                foreach (Control clControl in this.Controls)
                {
                    // Only controls whose runtime type is exactly GUISystemButton are hooked;
                    // derived types and controls nested inside other controls are skipped.
                    if (clControl.GetType() == typeof(GUISystemButton))
                    {
                        GUISystemButton clGUISystemButton = (GUISystemButton)clControl;
                        clGUISystemButton.boValidating += new GUISystemButton.boValidatingDelegate(clSystemButton_boValidating);
                        clGUISystemButton.MouseDown += new MouseEventHandler(clSystemButton_MouseDown);

                    }
                }
                
                // This runs after GenerateInteractionUnits has read the stored flag into the
                // checkbox, so the checkbox still shows the saved state.
                GUI.clGeneralSettings.boButtonFeedback = false;
                this.m_enVolume = GUI.clGeneralSettings.enButtonFeedbackVolume;
            }
            catch (Exception clException)
            {
                throw new GUIException("Could not instance the page DateTime!", clException);
            }
        }

        #endregion Constructors

        #region eventhandling

        /// <summary>
        /// Copies the pending feedback state into the settings without writing the configuration;
        /// writing happens only in the validating handler.
        /// </summary>
        private void clSystemButton_MouseDown(object sender, MouseEventArgs e)
        {
    
            GUI.clGeneralSettings.boButtonFeedback = this.m_clChkBxAcousticFeedback.Checked;
            GUI.clGeneralSettings.enButtonFeedbackVolume = this.m_enVolume;

            
        }

        /// <summary>
        /// Saves the feedback state, writes the configuration and updates the alarm module, then
        /// always returns true, so validation never blocks the system button.
        /// </summary>
        private bool clSystemButton_boValidating(object clSender)
        {
            
            GUI.clGeneralSettings.boButtonFeedback = this.m_clChkBxAcousticFeedback.Checked;
            GUI.clGeneralSettings.enButtonFeedbackVolume = this.m_enVolume;

			Program.clConfiguration.Write();

			// Update AlarmModule
			if (Program.clAlarmHandlerProxy != null)				
			{			
				// The view's internal value is cast through byte into Volume; for example 40.0
				// becomes byte 40 and then (Volume)40.
				Program.clAlarmHandlerProxy.clAlarmModule.enVolume = (Volume)(byte)this.m_clAlarmVolume.clGUIValueView.dGetInternalValue();
				Program.clAlarmHandler.Update();			
			}
            return true;
        }


		/// <summary>
		/// Plays the alarm volume as a preview only; nothing is stored until validation reads the
		/// setter's view.
		/// </summary>
		private void m_clAlarmVolume_ValueChanged(double dValue)
		{
			Volume enVolume = (Volume)(byte)dValue;
			GUI.Beep(enVolume);
		}

        /// <summary>
        /// Changing the feedback volume turns the feedback checkbox on, so the user hears the new
        /// level and keeps it enabled.
        /// </summary>
        private void m_clFeedbackVolume_ValueChanged(double dValue)
        {           
            if (!m_clChkBxAcousticFeedback.Checked)
            {
                m_clChkBxAcousticFeedback.Checked = true;
            }
            this.m_enVolume = (Volume)(byte)dValue;
            GUI.Beep(m_enVolume);
		}
        #endregion


        /// <summary>
        /// Buttons and other controls, that are belonging to this IAs were added into this.Controls
        /// </summary>
        private void GenerateInteractionUnits()
        {
            // Created with an empty caption; the visible text is set on the next line from the
            // general settings.
            m_clChkBxAcousticFeedback = new GUIControls.GUICheckBox(this, "", 0, 0, 1, 1, false);
            m_clChkBxAcousticFeedback.Text = GUI.clGeneralSettings.strCaptionFeedbackToneButton;
            Controls.Add(m_clChkBxAcousticFeedback);
            m_clChkBxAcousticFeedback.Checked = GUI.clGeneralSettings.boButtonFeedback;
				    
		    // Instance the value-Setter
		    ValueSet clValueSetVolume = new ValueSet();
		
		    clValueSetVolume.enParamDesc = ParamDesc.strButtonFeedbackIA;
		    clValueSetVolume.enDatapointType = DataPointTypeValueView.DPT_Value_Percent;
		    clValueSetVolume.enViewFormat = ViewFormat.Normal;	
		    clValueSetVolume.boVisible = true;
		    clValueSetVolume.boTouchUpdate = false;
		    clValueSetVolume.flLowerLimit = 0;
		    clValueSetVolume.flUpperLimit = 100;
		    clValueSetVolume.flFactor = 1;
		    clValueSetVolume.flOffset = 0;
		    // A step of 10 over 0 to 100 gives eleven positions.
		    clValueSetVolume.flStepSize = 10;
		    clValueSetVolume.bDecimalPlaces = 0;
		    clValueSetVolume.wObjectReferenceExternal = cwUnusedObjReference;
		    clValueSetVolume.wObjectReferenceInternal = cwUnusedObjReference;
		    clValueSetVolume.strCaption = GUI.clGeneralSettings.strCaptionVolumeField;
            clValueSetVolume.strSuffix = "%";

             // Instance the corresponding button
            TButton clButtonVolume = new TButton();
				
            clButtonVolume.enParamDesc = ParamDesc.strButton;
            clButtonVolume.boVisible = true;
            clButtonVolume.enFunction = ButtonFunction.ValueDown_ValueUp;
            clButtonVolume.enControlPhilosophy = ButtonControlPhilosophy.Undefined;
            clButtonVolume.enViewMode = ViewMode.IconOnly;
            clButtonVolume.wSymbolButtonOnFileRef = GUI.wFunctionButton;
            clButtonVolume.wSymbolButtonOffFileRef = GUI.wFunctionButtonPressed;
            clValueSetVolume.clButton = clButtonVolume;


           
		    // The cast assumes CreateInteractionUnit returns a GUIValueSetButton for this
		    // ValueSet; an invalid cast is caught by the constructor's try block.
		    m_clFeedbackVolume =  (GUIValueSetButton)CreateInteractionUnit(0, 1, clValueSetVolume, true);


            // The stored volume enum is converted to int, then encoded for the setter's datapoint
            // type and view format, and loaded into the view as its internal value.
            byte[] abValueKnx = GUI.abDoubleToKnxDpt((int)GUI.clGeneralSettings.enButtonFeedbackVolume, m_clFeedbackVolume.clValueSet.enDatapointType, m_clFeedbackVolume.clValueSet.enViewFormat);
            m_clFeedbackVolume.clGUIValueView.SetValueInternal(abValueKnx);

            //Alarm
            // Instance the value-Setter
		    ValueSet clValueSetAlarmVolume = new ValueSet();
		
            clValueSetAlarmVolume.enParamDesc = ParamDesc.strButtonFeedbackIA;
		    clValueSetAlarmVolume.enDatapointType = DataPointTypeValueView.DPT_Value_Percent;
		    clValueSetAlarmVolume.enViewFormat = ViewFormat.Normal;	
		    clValueSetAlarmVolume.boVisible = true;
		    clValueSetAlarmVolume.boTouchUpdate = false;
		    clValueSetAlarmVolume.flLowerLimit = 0;
		    clValueSetAlarmVolume.flUpperLimit = 100;
		    clValueSetAlarmVolume.flFactor = 1;
		    clValueSetAlarmVolume.flOffset = 0;
		    clValueSetAlarmVolume.flStepSize = 10;
		    clValueSetAlarmVolume.bDecimalPlaces = 0;
		    clValueSetAlarmVolume.wObjectReferenceExternal = cwUnusedObjReference;
            clValueSetAlarmVolume.wObjectReferenceInternal = cwUnusedObjReference;

		    clValueSetAlarmVolume.strCaption = GUI.clGeneralSettings.strCaptionVolumeAlarmField;
            clValueSetAlarmVolume.strSuffix = "%";

            // Instance the corresponding button
            TButton clButtonAlarmVolume = new TButton();
				
            clButtonAlarmVolume.enParamDesc = ParamDesc.strButton;
            clButtonAlarmVolume.boVisible = true;
            clButtonAlarmVolume.enFunction = ButtonFunction.ValueDown_ValueUp;
            clButtonAlarmVolume.enControlPhilosophy = ButtonControlPhilosophy.Undefined;
            clButtonAlarmVolume.enViewMode = ViewMode.IconOnly;
            clButtonAlarmVolume.wSymbolButtonOnFileRef = GUI.wFunctionButton;
            clButtonAlarmVolume.wSymbolButtonOffFileRef = GUI.wFunctionButtonPressed;
            clValueSetAlarmVolume.clButton = clButtonAlarmVolume;

            this.m_clAlarmVolume = (GUIValueSetButton)CreateInteractionUnit(1, 1, clValueSetAlarmVolume, true);
			// Without an alarm handler proxy, the alarm setter gets no initial value and is
			// disabled. The validating handler skips the alarm update in that case too.
			if(Program.clAlarmHandlerProxy != null)
			{
				
				abValueKnx = GUI.abDoubleToKnxDpt((int)Program.clAlarmHandlerProxy.clAlarmModule.enVolume, m_clAlarmVolume.clValueSet.enDatapointType, m_clAlarmVolume.clValueSet.enViewFormat);
				this.m_clAlarmVolume.clGUIValueView.SetValueInternal(abValueKnx);
			}
			else
			{
				this.m_clAlarmVolume.Enabled = false;
			}
      }
    }
}
