/*
 * Builds a modal OK/Cancel dialog for editing a link, either as one text box holding the link or
 * as a caption box above a second box holding the link. The base constructor creates and sizes
 * m_clMessageTextBox first, then GenerateInteractionUnits here adds the labels and, in the two-box
 * form, the lower box. Text is copied from the boxes into the public string fields only when a box
 * loses focus, and each focus change shows or hides the soft keyboard.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using GUIControls;

namespace GUI
{
	public class DialogEditURL : Touch2MessageBox
	{
		/// <summary>
		/// Filled from the upper box on lost focus; in the one-box form that box holds the link, so
		/// the edited link ends up here, not in strTextLower.
		/// </summary>
		public string strTextUpper;
		/// <summary>
		/// Starts as the passed link and is refreshed from the lower box only in the two-box form.
		/// </summary>
		public string strTextLower;

		private TextBox m_clLowerTextBox;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The extra height passed to the base is one title height, which is above zero, so the
		/// base moves its text box down by one title height to make room for a label.
		/// </summary>
		public DialogEditURL(string strUrl, bool boPasswordProtection, ushort wUserId) :
			base(strUrl, MessageBoxButtons.OKCancel, false, GUI.csdwTitleHeight)
		{
			strTextLower = strUrl;
			GenerateInteractionUnits(false);

			m_clMessageTextBox.GotFocus += new System.EventHandler(m_clTextBox_GotFocus);
			m_clMessageTextBox.LostFocus += new System.EventHandler(m_clMessageTextBox_LostFocus);
			this.Activated += new EventHandler(DialogEditURL_Activated);

			// Password settings reach the base only when requested; otherwise the base values stay
			// as they are.
			if (boPasswordProtection)
			{
				this.boPasswordProtection = true;
				this.wUserId = wUserId;
			}
		}

		/// <summary>
		/// 45 + 2 * title height leaves room for the second box, which sits 40 + one title height
		/// below the first.
		/// </summary>
		public DialogEditURL(string strButtonCaption, string strUrl, bool boPasswordProtection, ushort wUserId)	: 
			base(strButtonCaption, MessageBoxButtons.OKCancel, false, 45 + 2 * GUI.csdwTitleHeight)
		{
			strTextUpper = strButtonCaption;
			strTextLower = strUrl;
			GenerateInteractionUnits(true);

			m_clMessageTextBox.GotFocus += new System.EventHandler(m_clTextBox_GotFocus);
			m_clMessageTextBox.LostFocus += new System.EventHandler(m_clMessageTextBox_LostFocus);
			m_clLowerTextBox.GotFocus += new System.EventHandler(m_clTextBox_GotFocus);
			m_clLowerTextBox.LostFocus += new System.EventHandler(m_clUrlTextBox_LostFocus);
			this.Activated += new EventHandler(DialogEditURL_Activated);

			if (boPasswordProtection)
			{
				this.boPasswordProtection = true;
				this.wUserId = wUserId;
			}
		}

		private void m_clUrlTextBox_LostFocus(object sender, EventArgs e)
		{
			strTextLower = m_clLowerTextBox.Text;
			DeviceSettings.SoftKeyboard.Hide();
		}

		private void GenerateInteractionUnits(bool boCreateSecondTextBox)
		{
			// Runs after the base constructor, so this replaces the vertical position the base set
			// while laying out the form.
			Top = 40;

			GUIGroupLabel clMessageGroupLbl = new GUIGroupLabel(m_clMessageTextBox.Left, m_clMessageTextBox.Top, m_clMessageTextBox.Width);

			if (boCreateSecondTextBox)
			{
				Font fnt = GUI.CreateFont(FontSizeAndStyle.Small);

				clMessageGroupLbl.strCaption = "Tastenbeschriftung";
				
				m_clLowerTextBox = new TextBox();
				m_clLowerTextBox.Location = new Point(m_clMessageTextBox.Left, m_clMessageTextBox.Top + 40 + GUI.csdwTitleHeight);
				m_clLowerTextBox.Width = m_clMessageTextBox.Width;
				m_clLowerTextBox.Height = m_clMessageTextBox.Height;
				m_clLowerTextBox.Multiline = true;
				m_clLowerTextBox.Font = fnt;
				// Both constructors assign strTextLower before calling here, so the lower box
				// opens showing the passed link.
				m_clLowerTextBox.Text = strTextLower;
				m_clLowerTextBox.WordWrap = false;
				m_clLowerTextBox.BackColor = GUI.clColorBackground;
				m_clLowerTextBox.ForeColor = GUI.clTextColorTitle;
				Controls.Add(m_clLowerTextBox);

				GUIGroupLabel clGroupLbl = new GUIGroupLabel(m_clLowerTextBox.Left, m_clLowerTextBox.Top, m_clLowerTextBox.Width);
				clGroupLbl.strCaption = GUI.clGeneralSettings.strTextEditBrowserLink;
				Controls.Add(clGroupLbl);
			}
			else
			{
				clMessageGroupLbl.strCaption = GUI.clGeneralSettings.strTextEditBrowserLink;
			}

			Controls.Add(clMessageGroupLbl);
		}

		/// <summary>
		/// Focuses the upper box on every activation, which fires GotFocus and so shows the soft
		/// keyboard.
		/// </summary>
		private void DialogEditURL_Activated(object sender, System.EventArgs e)
		{
			m_clMessageTextBox.Focus();
		}

		private void m_clMessageTextBox_LostFocus(object sender, System.EventArgs e)
		{
			strTextUpper = m_clMessageTextBox.Text;
			DeviceSettings.SoftKeyboard.Hide();
		}

		private void m_clTextBox_GotFocus(object sender, System.EventArgs e)
		{
			DeviceSettings.SoftKeyboard.Show();
		}

		/// <summary>
		/// base.ShowDialog resolves to Touch2MessageBox.ShowDialog, so in preview mode this returns
		/// OK without showing the form.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			return base.ShowDialog();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
