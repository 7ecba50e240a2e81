/*
 * Shows a fixed-size modal message box: the text is measured to size a multiline text box, the
 * form height is derived from that, and one to three result buttons are placed along the bottom.
 * The timed constructors add a countdown in which a one-shot threading timer re-arms itself each
 * second and marshals each tick to the UI thread. Each tick rewrites the text as the message plus
 * the remaining seconds; at zero the countdown can set a preset result and dispose the form. A
 * button click or Dispose stops the timer. In preview mode no box is shown and OK is returned.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using GUIControls;
using Timer = System.Threading.Timer;

namespace GUI
{
	public class Touch2MessageBox : BaseDialog
	{
		private const int m_csdwBorderBottom = 21;
		private const int m_csdwBtnHeight = 52;

		/// <summary>
		/// Last box opened through Show(string, int); the next such call closes it with Abort
		/// before opening another.
		/// </summary>
		private static Touch2MessageBox clMsgBox;

		delegate DialogResult InvokeShowDialog();

		// enumerations
		private enum ButtonPosition
		{
			/// <summary>
			/// The offsets used in CreateButton assume buttons 124 pixels wide (248 for two, 372
			/// for three).
			/// </summary>
			LeftTwoButtons   = 0,
			LeftThreeButtons = 1,
			Middle           = 2,
			RightTwoButtons  = 3,
			RightThreeButtons= 4
		}

		// member variables
		protected TextBox m_clMessageTextBox;
		private string    m_strText;
		private MessageBoxButtons m_enButtons;
		
		private int m_sdwAutoCloseTime;
		private DialogResult m_enAutoCloseDialogResult;
		/// <summary>
		/// Only the (string, int, bool) constructor can clear this; when it is false the countdown
		/// stops at zero but the form stays open.
		/// </summary>
		private bool m_boAutoClose = true;
		/// <summary>
		/// The button-less constructors set this before CommonConstructor, so
		/// GenerateInteractionUnits already sees it when sizing the form and skipping buttons.
		/// </summary>
		private bool m_boNoButtons;

		/// <summary>
		/// Seconds left, decremented on the UI thread once per tick.
		/// </summary>
		private int				m_sdwTimeToClose;
		private Timer					m_clOneSecondIntervalTimer;

		/// <summary>
		/// Each CreateButton call replaces this, but every copy targets the same method on this
		/// form, so any copy compares equal and can remove the handler from whichever button was
		/// clicked.
		/// </summary>
		private EventHandler m_clBtnEventHandler;

		private System.ComponentModel.IContainer components;

		// constructors
		public Touch2MessageBox(string strText, MessageBoxButtons enButtons, bool boWordWrap)
		{
			CommonConstructor(strText, enButtons, boWordWrap, 0);
		}

		public Touch2MessageBox(string strText, MessageBoxButtons enButtons, bool boWordWrap, int sdwAdditionalHeight)
		{
			CommonConstructor(strText, enButtons, boWordWrap, sdwAdditionalHeight);
		}

		/// <summary>
		/// The first tick fires after 1000 ms; OneSecondElapsed then re-arms the timer for each
		/// following second.
		/// </summary>
		public Touch2MessageBox(string strText, int sdwAutoCloseTime, bool boAutoClose)
		{
			m_boNoButtons = true;
			CommonConstructor(strText, MessageBoxButtons.OK, true, 0);
			m_sdwAutoCloseTime = sdwAutoCloseTime;
			m_enAutoCloseDialogResult = DialogResult.OK;
			m_boAutoClose = boAutoClose;

			// Written again here because m_sdwAutoCloseTime was still 0 while CommonConstructor
			// built the text box, so no seconds were appended then.
			m_clMessageTextBox.Text = m_strText + " " + m_sdwAutoCloseTime.ToString() + "s";

			m_sdwTimeToClose = sdwAutoCloseTime;
			m_clOneSecondIntervalTimer = new Timer(new TimerCallback(OneSecondElapsed), null, 1000, Timeout.Infinite);
		}

		public Touch2MessageBox(string strText, int sdwAutoCloseTime)
		{
			m_boNoButtons = true;
			CommonConstructor(strText, MessageBoxButtons.OK, true, 0);
			m_sdwAutoCloseTime = sdwAutoCloseTime;
			m_enAutoCloseDialogResult = DialogResult.OK;

			m_clMessageTextBox.Text = m_strText + " " + m_sdwAutoCloseTime.ToString() + "s";

			m_sdwTimeToClose = sdwAutoCloseTime;
			m_clOneSecondIntervalTimer = new Timer(new TimerCallback(OneSecondElapsed), null, 1000, Timeout.Infinite);
		}

		/// <summary>
		/// Keeps the chosen buttons; if none is pressed before the countdown ends, the form closes
		/// with enAutoCloseDialogResult.
		/// </summary>
		public Touch2MessageBox(string strText, MessageBoxButtons enButtons, int sdwAutoCloseTime, DialogResult enAutoCloseDialogResult)
		{
			CommonConstructor(strText, enButtons, true, 0);
			m_sdwAutoCloseTime = sdwAutoCloseTime;
			m_enAutoCloseDialogResult = enAutoCloseDialogResult;

			m_clMessageTextBox.Text = m_strText + " " + m_sdwAutoCloseTime.ToString() + "s";
			
			m_sdwTimeToClose = sdwAutoCloseTime;
			m_clOneSecondIntervalTimer = new Timer(new TimerCallback(OneSecondElapsed), null, 1000, Timeout.Infinite);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			
			// InitializeComponent sets Text before the text box exists, and the countdown clears
			// the field when closing, so the check is needed.
			if (m_clMessageTextBox != null)
				m_clMessageTextBox.Text = this.Text;
		}

		/// <summary>
		/// Derived dialogs also reach this through base.ShowDialog, so preview mode covers them
		/// too.
		/// </summary>
		public new DialogResult ShowDialog()
		{
            if (Program.boPreview)
            {
                return DialogResult.OK;
            }
            return base.ShowDialog();
		}

		private delegate void TimerIntervalDelegate();
		private void OneSecondElapsedInvoke()
		{
			// A tick queued before the countdown was stopped is dropped.
			if (m_clOneSecondIntervalTimer == null)
			{
				return;
			}
			// With 5 seconds the text reads 4s, 3s, 2s and 1s on successive ticks; the fifth tick
			// reaches 0 and stops the timer instead of showing 0s.
			m_sdwTimeToClose--;
			if (m_sdwTimeToClose == 0)
			{
				m_clOneSecondIntervalTimer.Dispose();
				m_clOneSecondIntervalTimer = null;
				if (m_boAutoClose)
				{
					// Cleared first so OnTextChanged and later ticks no longer write into the box;
					// setting DialogResult ends the modal loop, and base.Dispose() runs the
					// Dispose(bool) override below, which then finds the timer already null.
					m_clMessageTextBox = null;
					DialogResult = m_enAutoCloseDialogResult;
					base.Dispose();
				}
			}
			else
			{
				if (m_clMessageTextBox != null)
				{
					m_clMessageTextBox.Text = m_strText + " " + m_sdwTimeToClose.ToString() + "s";
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, so UI work is queued with BeginInvoke, and only once the
		/// handle exists; ticks before that are lost and the count does not move. The local copy
		/// guards against the UI thread clearing the field, and ObjectDisposedException, a kind of
		/// InvalidOperationException raised when re-arming a timer disposed in the meantime, is
		/// caught here.
		/// </summary>
		private void OneSecondElapsed(object state)
		{
			try
			{
				Timer clTimer = m_clOneSecondIntervalTimer;
				if (IsHandleCreated)
					BeginInvoke(new TimerIntervalDelegate(OneSecondElapsedInvoke));
				if (clTimer != null)
					clTimer.Change(1000, Timeout.Infinite);
			}
			catch (System.InvalidOperationException)
			{
			}
		}

		private void CommonConstructor(string strText, MessageBoxButtons enButtons, bool boWordWrap, int sdwHeightAddition)
		{
			InitializeComponent();

			FormBorderStyle = FormBorderStyle.FixedDialog;

			// With word wrap, line breaks become spaces so the text flows by box width; without
			// it, breaks are kept and the measured height already covers every line.
			if (boWordWrap)
				m_strText = strText.Replace("\r\n", " ");
			else
				m_strText = strText;

			m_enButtons = enButtons;

			GenerateInteractionUnits(boWordWrap, sdwHeightAddition);
		}

		public new static DialogResult Show(string strText, MessageBoxButtons enButtons)
		{
			return Show(strText, enButtons, true);
		}

		public new static DialogResult Show(string strText, MessageBoxButtons enButtons, bool boWordWrap)
		{
			if (Program.boPreview)
			{
				return DialogResult.OK;
			}
			// The using block disposes the box, and with it any timer, once the modal call
			// returns.
			using (Touch2MessageBox clBox = new Touch2MessageBox(strText, enButtons, boWordWrap))
			{
				return clBox.ShowDialog();
			}
		}

		public static DialogResult Show(string strText, MessageBoxButtons enButtons, int sdwAutoCloseTime, DialogResult AutoCloseDialogResult)
		{
			if (Program.boPreview)
			{
				return DialogResult.OK;
			}
			using (Touch2MessageBox clBox = new Touch2MessageBox(strText, enButtons, sdwAutoCloseTime, AutoCloseDialogResult))
			{
				return clBox.ShowDialog();
			}
		}

		/// <summary>
		/// Blocks until the box closes, since ShowDialog is modal.
		/// </summary>
		public static void Show(string strText, int sdwAutoCloseTime)
		{
			if (clMsgBox != null)
			{
				clMsgBox.DialogResult = DialogResult.Abort;
				clMsgBox.Dispose();
			}

			clMsgBox = new Touch2MessageBox(strText, sdwAutoCloseTime);

			clMsgBox.ShowDialog();
		}

		private void GenerateInteractionUnits(bool boWordWrap, int sdwHeightAddition)
		{
			// A 402-wide text box at x = 15 leaves 15 pixels on each side of the 432-wide form.
			int sdwWidth = 402;
			Width = 432;

			Bitmap clBtmp = new Bitmap(sdwWidth, GUI.cwScreenHeight);
			Graphics fg = Graphics.FromImage(clBtmp);
			Font fnt = GUI.CreateFont(FontSizeAndStyle.Small);

			// calculate TextBox dimensions
			SizeF sfSize = fg.MeasureString(m_strText, fnt);

			int sdwHeight;
			// Estimates the wrapped line count by dividing the one-line width by four fifths of
			// the box width. Example: a width of 700 and a height of 20 give 700 / 321 + 1 = 3
			// lines, so 3 * 20 + 10 = 70.
			if (boWordWrap)
				sdwHeight = (((int)sfSize.Width) / (sdwWidth * 4 / 5) + 1) * ((int)sfSize.Height) + 10;
			else
				sdwHeight = ((int)sfSize.Height) + 10;

			// Continuing the example with buttons and no extra height: 15 + 70 + 15 + 52 + 21 =
			// 173.
			if (m_boNoButtons)
				Height = 15 + sdwHeight + m_csdwBorderBottom + sdwHeightAddition;
			else
				Height = 15 + sdwHeight + 15 + m_csdwBtnHeight + m_csdwBorderBottom + sdwHeightAddition;

			// center the dialog
			CenterDialog();

			m_clMessageTextBox = new TextBox();
			// Callers that pass extra height get the text box moved down by one title height,
			// which the link dialog relies on for its label.
			if (sdwHeightAddition > 0)
				m_clMessageTextBox.Location = new Point(15, 15 + GUI.csdwTitleHeight);
			else
				m_clMessageTextBox.Location = new Point(15, 15);
			m_clMessageTextBox.Width = sdwWidth;
			m_clMessageTextBox.Height = sdwHeight;
			m_clMessageTextBox.Multiline = true;
			m_clMessageTextBox.Font = fnt;
			m_clMessageTextBox.Text = m_strText;
			m_clMessageTextBox.WordWrap = boWordWrap;
			// Still zero during CommonConstructor, because the timed constructors assign it
			// afterwards.
			if (m_sdwAutoCloseTime != 0)
				m_clMessageTextBox.Text += " " + m_sdwAutoCloseTime.ToString() + "s";
			m_clMessageTextBox.BackColor = GUI.clColorBackground;
			m_clMessageTextBox.ForeColor = GUI.clTextColorTitle;

			if (!m_boNoButtons)
			{
				switch (m_enButtons)
				{
					// Unsupported layouts throw, which aborts construction of the box.
					case MessageBoxButtons.AbortRetryIgnore:
						throw new GUIException("The MessageButtons Configuration \"AbortRetryIgnore\" is not (yet) supported !");

					case MessageBoxButtons.OK:
						CreateButton(ButtonPosition.Middle, DialogResult.OK, GUI.clGeneralSettings.strCaptionOKButton);
						break;

					case MessageBoxButtons.OKCancel:
						CreateButton(ButtonPosition.LeftTwoButtons, DialogResult.OK, GUI.clGeneralSettings.strCaptionOKButton);
						CreateButton(ButtonPosition.RightTwoButtons, DialogResult.Cancel, GUI.clGeneralSettings.strCaptionCancelButton);
						break;

					case MessageBoxButtons.RetryCancel:
						throw new GUIException("The MessageButtons Configuration \"RetryCancel\" is not (yet) supported !");

					case MessageBoxButtons.YesNo:
						CreateButton(ButtonPosition.LeftTwoButtons, DialogResult.Yes, GUI.clGeneralSettings.strCaptionYesButton);
						CreateButton(ButtonPosition.RightTwoButtons, DialogResult.No, GUI.clGeneralSettings.strCaptionNoButton);
						break;

					case MessageBoxButtons.YesNoCancel:
						CreateButton(ButtonPosition.LeftThreeButtons, DialogResult.Yes, GUI.clGeneralSettings.strCaptionYesButton);
						CreateButton(ButtonPosition.Middle, DialogResult.No, GUI.clGeneralSettings.strCaptionNoButton);
						CreateButton(ButtonPosition.RightThreeButtons, DialogResult.Cancel, GUI.clGeneralSettings.strCaptionCancelButton);
						break;
				}
			}

			// show the interactive units on the window
			Controls.Add(m_clMessageTextBox);
		}

		/// <summary>
		/// Relies on Height being final, so the top is Height - 73, leaving 21 pixels below the
		/// 52-high button. For the 432-wide form: LeftTwoButtons 56, RightTwoButtons 242, Middle
		/// 149, LeftThreeButtons 10, RightThreeButtons 288.
		/// </summary>
		private void CreateButton(ButtonPosition enButtonPosition, DialogResult enDialogResult, string strCaption)
		{
			Point clPoint = new Point();
			int sdwLeft = 0;
			// calculate the button's left upper point
			int sdwTop = Height - m_csdwBorderBottom - m_csdwBtnHeight;

			switch (enButtonPosition)
			{
				// we need 2 buttons -> LeftTwoButtons will look like: |_B1_|___|_B2_|
				case ButtonPosition.LeftTwoButtons:				sdwLeft = (Width - 248) / 3 - 5; break;
				
				// we need 3 buttons -> LeftThreeButtons will look like: |_B1_|__|_B2_|__|_B3_|
				case ButtonPosition.LeftThreeButtons:			sdwLeft = (Width - 372) / 4 - 5; break;
					
				// we need 1 button -> Middle will appear like: |______|_B1_|______|
				case ButtonPosition.Middle:						sdwLeft = (Width / 2) - 62 - 5; break;

				// for right side configuration read: we need 2 buttons -> the right space is not optically used
				case ButtonPosition.RightTwoButtons:			sdwLeft = Width - ((Width - 248) / 3) - 124 - 5; break;
				case ButtonPosition.RightThreeButtons:			sdwLeft = Width - ((Width - 372) / 4) - 124 - 5; break;
			}
			clPoint.X = sdwLeft;
			clPoint.Y = sdwTop;

			GUIGenericButton clButton = new GUIGenericButton(GUI.clImageDialogButtonReleased, GUI.clImageDialogButtonPushed, clPoint, false);
			clButton.strCaption = strCaption;
			clButton.enDialogResult = enDialogResult;

			Controls.Add(clButton);
			clButton.Focus();

			m_clBtnEventHandler = new EventHandler(clButton_Click);
			clButton.Click += m_clBtnEventHandler;
		}

        /// <summary>
        /// Stops the countdown before setting DialogResult, which closes the modal form, so no
        /// later tick can replace the chosen result.
        /// </summary>
        private void clButton_Click(object sender, EventArgs e)
        {
            GUIGenericButton clGenButton = (GUIGenericButton)sender;

            if (m_clOneSecondIntervalTimer != null)
            {
                m_clOneSecondIntervalTimer.Dispose();
                m_clOneSecondIntervalTimer = null;
            }

            DialogResult = clGenButton.enDialogResult;

            // Removes the handler from the clicked button only.
            clGenButton.Click -= m_clBtnEventHandler;
        }

        /// <summary>
        /// Also stops the countdown, so the thread-pool callback does not keep re-arming for a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (m_clOneSecondIntervalTimer != null)
            {
                m_clOneSecondIntervalTimer.Dispose();
                m_clOneSecondIntervalTimer = null;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Name = "Touch2MessageBox";
            this.Text = "Touch2MessageBox";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
