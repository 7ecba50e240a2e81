using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Lists the errors of an import or conversion, one message per line.
	/// </summary>
	public class ImportErrorDialog : System.Windows.Forms.Form
	{
		private TextBox m_clErrors;

		public ImportErrorDialog()
		{
			m_clErrors = new TextBox();
			m_clErrors.Dock = DockStyle.Fill;
			m_clErrors.Multiline = true;
			m_clErrors.ReadOnly = true;
			m_clErrors.ScrollBars = ScrollBars.Both;
			m_clErrors.WordWrap = false;
			Button clOK = new Button();
			clOK.Text = "OK";
			clOK.DialogResult = DialogResult.OK;
			clOK.Dock = DockStyle.Bottom;
			// The text box is added first so that it fills the space the button leaves.
			Controls.Add(m_clErrors);
			Controls.Add(clOK);
			AcceptButton = clOK;
			ActiveControl = clOK;
			CancelButton = clOK;
			ClientSize = new Size(480, 300);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Import Errors";
		}

		public Exception[] Errors
		{
			set
			{
				string[] astrErrors = new string[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					astrErrors[i] = value[i].Message;
				}
				m_clErrors.Lines = astrErrors;
			}
		}
	}
}
