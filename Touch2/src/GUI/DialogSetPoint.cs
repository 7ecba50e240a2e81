/*
 * Shows a fixed-size dialog where the user picks one value, either a time of day or a number, with
 * up/down buttons and then confirms with OK or Cancel. The constructor loads the button bitmaps
 * and builds a title label, a value view and a setter button from one ValueSet, plus OK and Cancel
 * buttons. Callers use one of the two ShowDialog overloads. Each sets the datapoint type, limits
 * and step before showing the form. After DialogResult.OK the caller reads stCurrentSetPoint in
 * time-of-day mode or flCurrentSetPoint otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Configuration;
using GUIControls;

namespace GUI
{
    public class DialogSetPoint : BaseDialog
    {
        #region private Member variables

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The released and pushed images are shared by the OK and Cancel buttons, so they must be
        /// loaded before GenerateInteractionUnits constructs those buttons.
        /// </summary>
        private Bitmap m_clBtnBmpReleased;
        private Bitmap m_clBtnBmpPushed;
        private GUIValueView m_clViewSetPoint;
        private GUIValueSetButton m_clSetSetPoint;
        private GUIGenericButton m_clBtnOK;
        private GUIGenericButton m_clBtnCancel;
        private GUIGroupLabel m_clLblTitle;

        /// <summary>
        /// Written only by the OK handler, and only when the view is not in time-of-day mode; it
        /// keeps its previous value after Cancel.
        /// </summary>
        public float flCurrentSetPoint;
        /// <summary>
        /// Written only by the OK handler in time-of-day mode.
        /// </summary>
        public DateTime stCurrentSetPoint;
        private double m_dValue;
        #endregion	Member Variablen

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PictureBox
            // 
            this.clPictureBox.Size = new System.Drawing.Size(638, 455);
            // 
            // DialogProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Name = "DialogProgress";
            this.Text = "Progress";
            this.ResumeLayout(false);
        }
        #endregion

        #region public Properties

        /// <summary>
        /// The getter returns the last value assigned here, not a value the user has since changed
        /// in the view.
        /// </summary>
        public double dValue
        {
            get { return this.m_dValue; }
            set
            {
                m_dValue = value;
                this.m_clViewSetPoint.SetValue(dValue);
            }
        }
        /// <summary>
        /// Assigns only on a real change; the null check covers calls made before
        /// GenerateInteractionUnits has created the title label.
        /// </summary>
        public string strCaption
        {
            get
            {
                return this.Text;
            }
            set
            {
                if (this.Text != value)
                {
                    this.Text = value;
                    if (m_clLblTitle != null)
                    {
                        m_clLblTitle.strCaption = this.Text;
                    }
                }
            }
        }


        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strCaption"></param>
        public DialogSetPoint(string strCaption)
        {
            // 
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // Text must be set before GenerateInteractionUnits, because the title label and the
            // value view copy this.Text when they are created.
            this.Text = strCaption;

            InstanceButtonBitmaps();
            GenerateInteractionUnits();
        }
        #endregion

        #region Methods


        /// <summary>
        /// Creates the title, the value view, the value setter and the OK and Cancel buttons
        /// </summary>
        private void GenerateInteractionUnits()
        {
            // Size is set before CenterDialog so that centering uses the final dimensions.
            this.Height = 364;
            this.Width = 286;
            CenterDialog();

            // Title
            m_clLblTitle = new GUIGroupLabel();
            m_clLblTitle.Width = GUI.csdwInteractionUnitWidth;
            m_clLblTitle.Height = GUI.csdwTitleHeight;
            m_clLblTitle.Location = new Point(21, 15);
            m_clLblTitle.strCaption = this.Text;


            //  Button

            TButton clButton = new TButton();
            clButton.enControlPhilosophy = ButtonControlPhilosophy.Undefined;
            clButton.enViewMode = ViewMode.WATextOnly;
            clButton.wSymbolButtonOffFileRef = GUI.wFunctionButtonPressed;
            clButton.wSymbolButtonOnFileRef = GUI.wFunctionButton;
            clButton.enFunction = ButtonFunction.ValueUp_ValueDown;
            
            //  Value

            ValueSet clValueSet = new ValueSet();
            // The view and the setter are both built from this ValueSet; limits, step and
            // datapoint type are left unset here and are filled in by the ShowDialog overloads.
            clValueSet.enParamDesc = ParamDesc.strValueDisplayIA;
            clValueSet.boVisible = true;

            clValueSet.clButton = clButton;

            clValueSet.bDecimalPlaces = 1;
            clValueSet.bFieldWidth = 2;
            clValueSet.flFactor = 1;
            clValueSet.flOffset = 0;

            // Value View
            this.m_clViewSetPoint = new GUIValueView(clValueSet, true, 15, 43);
            m_clViewSetPoint.Tag = clValueSet;
            m_clViewSetPoint.Text = this.Text;
            m_clViewSetPoint.boSuppressTitle = true;
            // Value Set
            this.m_clSetSetPoint = new GUIValueSetButton(clValueSet, m_clViewSetPoint, false, 15, 135);
            m_clSetSetPoint.Tag = clButton;
            // OK Button
            m_clBtnOK = new GUIGenericButton(m_clBtnBmpReleased, m_clBtnBmpPushed, new Point(15, 214), false);
            m_clBtnOK.strCaption = GUI.clGeneralSettings.strCaptionOKButton;

            // Cancel Button
            m_clBtnCancel = new GUIGenericButton(m_clBtnBmpReleased, m_clBtnBmpPushed, new Point(15, 285), false);
            m_clBtnCancel.strCaption = GUI.clGeneralSettings.strCaptionCancelButton;
            this.Controls.Add(m_clLblTitle);
            this.Controls.Add(m_clViewSetPoint);
            this.Controls.Add(m_clSetSetPoint);
            this.Controls.Add(m_clBtnOK);
            this.Controls.Add(m_clBtnCancel);

            // Called only after the setter has been created and added to Controls.
            GenerateButtonBitmaps(m_clSetSetPoint, false);

           
            // Click handlers are attached last, once both buttons exist.
            m_clBtnOK.Click += new EventHandler(m_clBtnOK_Click);
            m_clBtnCancel.Click += new EventHandler(m_clBtnCancel_Click);
        }

        private void m_clBtnCancel_Click(object sender, System.EventArgs e)
        {
           
            // Setting DialogResult on a modal form closes it and makes ShowDialog return this
            // value.
            DialogResult = DialogResult.Cancel;
        }

        private void m_clBtnOK_Click(object sender, System.EventArgs e)
        {
            // The view's datapoint type was set by the ShowDialog overload that opened the dialog,
            // so it decides which result field is filled.
            if (this.m_clViewSetPoint.enDatapointType == DataPointTypeValueView.DPT_TimeOfDay)
            {
                stCurrentSetPoint = m_clViewSetPoint.stGetInternalValue();
            }
            else
            {
                // The double from the view is narrowed to float, which can drop precision.
                flCurrentSetPoint = (float)(m_clViewSetPoint.dGetValue());
            }
            DialogResult = DialogResult.OK;
        }

        private void InstanceButtonBitmaps()
        {
            string strPath = GUI.strSystemPath + GUI.strActiveColorPath + "\\Functions\\OneButton\\";

            // Value Up Buttons
            this.m_clBtnBmpReleased = GUI.clGetBitmap(strPath + "BtnOffReleased" + GUI.strSystemBitmapsFileExtension);
            this.m_clBtnBmpPushed = GUI.clGetBitmap(strPath + "BtnOffPushed" + GUI.strSystemBitmapsFileExtension);
        }
        /// <summary>
        /// Time-of-day overload: the lower limit equals the step size, so the smallest selectable
        /// value is one step. For example, step 0.5 and max 10 give a range of 0.5 to 10. Only the
        /// view receives the current time; no initial value is stored in the ValueSet.
        /// </summary>
        public DialogResult ShowDialog(DateTime clCurrentElapseTime, float flMaxIncreaseValue, float flStepSize)
        {
            m_clSetSetPoint.clValueSet.enDatapointType = DataPointTypeValueView.DPT_TimeOfDay;
            m_clViewSetPoint.enDatapointType = DataPointTypeValueView.DPT_TimeOfDay;

            m_clSetSetPoint.clValueSet.flLowerLimit = flStepSize;
            m_clSetSetPoint.clValueSet.flUpperLimit = flMaxIncreaseValue;
            m_clSetSetPoint.clValueSet.flStepSize = flStepSize;

            m_clViewSetPoint.SetValue(clCurrentElapseTime);
            return this.ShowDialog();
        }
        /// <summary>
        /// Numeric overload: stores the current value as the ValueSet's initial value and also
        /// gives it to the view, both as a number and as the byte array produced from it.
        /// </summary>
        public DialogResult ShowDialog(float flCurrentValue, float flMinValue, float flMaxValue, float flStepSize, string strSuffix)
        {
            m_clSetSetPoint.clValueSet.enDatapointType = DataPointTypeValueView.DPT_value_Pres;
            m_clViewSetPoint.enDatapointType = DataPointTypeValueView.DPT_value_Pres;

            m_clSetSetPoint.clValueSet.flInitialValue = flCurrentValue;
            m_clSetSetPoint.clValueSet.flLowerLimit = flMinValue;
            m_clSetSetPoint.clValueSet.flUpperLimit = flMaxValue;
            m_clSetSetPoint.clValueSet.flStepSize = flStepSize;
            m_clSetSetPoint.clValueSet.strSuffix = strSuffix;

            byte[] clValue = ConversionCollection.TypeConversion.abDoubleToByteArray(flCurrentValue);

            m_clViewSetPoint.SetInitialValue(flCurrentValue, clValue);
            return this.ShowDialog();
        }
        /// <summary>
        /// This uses new, not override, so only calls made through a DialogSetPoint reference reach
        /// it. The standby form's Quit is queued with BeginInvoke instead of being run directly, so
        /// it executes later on that form's thread rather than before base.ShowDialog.
        /// </summary>
        public new DialogResult ShowDialog()
        {            
            if (Program.clFrmStandBy != null)
            {
                Program.clFrmStandBy.BeginInvoke(new FrmStandBy.QuitDelegate(Program.clFrmStandBy.Quit));
            }
            return base.ShowDialog();
        }
    #endregion
    }
}
