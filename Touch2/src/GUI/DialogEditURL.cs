/*
 * Shows a dialog, built on Touch2MessageBox, for editing a browser link and, in its two-box form,
 * also a button caption. Each constructor builds the group labels and any second text box, then
 * wires focus events: gaining focus shows the soft keyboard, and losing it copies that box's text
 * into strTextUpper or strTextLower and hides the keyboard. Callers read those public fields after
 * ShowDialog returns. Activation focuses the upper box at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
	public class DialogEditURL : Touch2MessageBox
	{
		private System.ComponentModel.IContainer components;
		// Fields

		public string strTextUpper;
		/// <summary>
		/// Both fields hold the dialog's results and are refreshed only when their text box loses
		/// focus.
		/// </summary>
		public string strTextLower;

		/// <summary>
		/// Created only by the caption-and-URL constructor, so it stays null in the single-box
		/// form.
		/// </summary>
		private TextBox m_clLowerTextBox;

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DialogEditURL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.Name = "DialogEditURL";
			this.Text = "DialogEditURL";
			this.ResumeLayout(false);

		}

		#endregion

		// Constructors 

		public DialogEditURL(string strUrl, bool boPasswordProtection, ushort wUserId)
			: base(strUrl, MessageBoxButtons.OKCancel, false, GUI.csdwTitleHeight)
		{
			// In this form the URL goes only into strTextLower, and strTextUpper stays null until
			// the message box loses focus.
			strTextLower = strUrl;
			// Generate empty GUI elements
			GenerateInteractionUnits(false);
			// Specify tap events
			m_clMessageTextBox.GotFocus += new EventHandler(m_clTextBox_GotFocus);
			m_clMessageTextBox.LostFocus += new EventHandler(m_clMessageTextBox_LostFocus);
			Activated += new EventHandler(DialogEditURL_Activated);

			// The protection flag and user id are copied into the inherited fields only when
			// protection is requested.
			if (boPasswordProtection)
			{
				this.boPasswordProtection = true;
				this.wUserId = wUserId;
			}
		}

		/// <summary>
		/// The extra height passed to the base leaves room for the second text box and its label.
		/// </summary>
		public DialogEditURL(string strButtonCaption, string strUrl, bool boPasswordProtection, ushort wUserId)
			: base(strButtonCaption, MessageBoxButtons.OKCancel, false, 45 + (2 * GUI.csdwTitleHeight))
		{
			strTextUpper = strButtonCaption;
			// strTextLower must be set before GenerateInteractionUnits runs, because that call
			// copies it into the new box.
			strTextLower = strUrl;
			// Generate empty GUI elements
			GenerateInteractionUnits(true);
			// Specify tap events
			m_clMessageTextBox.GotFocus += new EventHandler(m_clTextBox_GotFocus);
			m_clMessageTextBox.LostFocus += new EventHandler(m_clMessageTextBox_LostFocus);
			m_clLowerTextBox.GotFocus += new EventHandler(m_clTextBox_GotFocus);
			m_clLowerTextBox.LostFocus += new EventHandler(m_clUrlTextBox_LostFocus);
			Activated += new EventHandler(DialogEditURL_Activated);

			if (boPasswordProtection)
			{
				this.boPasswordProtection = true;
				this.wUserId = wUserId;
			}
		}

		// Methods 

		private void m_clUrlTextBox_LostFocus(object sender, EventArgs e)
		{
			strTextLower = m_clLowerTextBox.Text;
			DeviceSettings.SoftKeyboard.Hide();
		}

		private void GenerateInteractionUnits(bool boCreateSecondTextBox)
		{
			Top = 40;
			// Compose and append elements to dialog
			GUIControls.GUIGroupLabel clMessageCaptionLabel = new GUIControls.GUIGroupLabel(m_clMessageTextBox.Left, m_clMessageTextBox.Top, m_clMessageTextBox.Width);
			if (boCreateSecondTextBox)
			{
				Font clCaptionFont = GUI.CreateFont(FontSizeAndStyle.Small);

				clMessageCaptionLabel.strCaption = "Tastenbeschriftung";

				// Create second text box
				m_clLowerTextBox = new TextBox();
				// The second box sits below the first by 40 plus the title height, which leaves
				// room for its group label.
				m_clLowerTextBox.Location = new System.Drawing.Point(m_clMessageTextBox.Left, m_clMessageTextBox.Top + 40 + GUI.csdwTitleHeight);
				m_clLowerTextBox.Width = m_clMessageTextBox.Width;
				m_clLowerTextBox.Height = m_clMessageTextBox.Height;
				m_clLowerTextBox.Multiline = true;
				m_clLowerTextBox.Font = clCaptionFont;
				m_clLowerTextBox.Text = strTextLower;
				m_clLowerTextBox.WordWrap = false;
				m_clLowerTextBox.BackColor = GUI.clColorBackground;
				m_clLowerTextBox.ForeColor = GUI.clTextColorTitle;
				Controls.Add(m_clLowerTextBox);

				GUIControls.GUIGroupLabel clUrlLabel = new GUIControls.GUIGroupLabel(m_clLowerTextBox.Left, m_clLowerTextBox.Top, m_clLowerTextBox.Width);
				clUrlLabel.strCaption = GUI.clGeneralSettings.strTextEditBrowserLink;

				Controls.Add(clUrlLabel);
			}
			else
			{
				// In the single-box form, the only label carries the browser-link caption.
				clMessageCaptionLabel.strCaption = GUI.clGeneralSettings.strTextEditBrowserLink;
			}

			Controls.Add(clMessageCaptionLabel);
		}


		void DialogEditURL_Activated(object sender, EventArgs e)
		{
			m_clMessageTextBox.Focus();
		}

		private void m_clMessageTextBox_LostFocus(object sender, EventArgs e)
		{
			strTextUpper = m_clMessageTextBox.Text;
			DeviceSettings.SoftKeyboard.Hide();
		}

		private void m_clTextBox_GotFocus(object sender, EventArgs e)
		{
			DeviceSettings.SoftKeyboard.Show();
		}

		/// <summary>
		/// Hides the inherited ShowDialog and only forwards to it.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			return base.ShowDialog();
		}
	}
}
