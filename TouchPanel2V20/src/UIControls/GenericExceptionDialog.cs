using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Shows an unexpected exception with its details. Continue returns DialogResult.OK; Quit
	/// returns DialogResult.Abort, on which the main window closes without saving.
	/// </summary>
	public class GenericExceptionDialog : System.Windows.Forms.Form
	{
		public GenericExceptionDialog(Exception clException)
		{
			Label clMessage = new Label();
			clMessage.Dock = DockStyle.Top;
			clMessage.Height = 48;
			clMessage.Text = clException.Message;
			TextBox clDetails = new TextBox();
			clDetails.Dock = DockStyle.Fill;
			clDetails.Multiline = true;
			clDetails.ReadOnly = true;
			clDetails.ScrollBars = ScrollBars.Both;
			clDetails.WordWrap = false;
			clDetails.Text = clException.ToString();
			Button clContinue = new Button();
			clContinue.Text = "Continue";
			clContinue.DialogResult = DialogResult.OK;
			Button clQuit = new Button();
			clQuit.Text = "Quit";
			clQuit.DialogResult = DialogResult.Abort;
			FlowLayoutPanel clButtons = new FlowLayoutPanel();
			clButtons.Dock = DockStyle.Bottom;
			clButtons.FlowDirection = FlowDirection.RightToLeft;
			clButtons.AutoSize = true;
			clButtons.Controls.Add(clQuit);
			clButtons.Controls.Add(clContinue);
			// The details box is added first so that it fills the space the others leave.
			Controls.Add(clDetails);
			Controls.Add(clMessage);
			Controls.Add(clButtons);
			AcceptButton = clContinue;
			ActiveControl = clContinue;
			CancelButton = clContinue;
			ClientSize = new Size(520, 320);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Error";
		}
	}
}
