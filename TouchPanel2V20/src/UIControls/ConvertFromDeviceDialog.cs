/*
 * Dialog that lists the other devices passed to its constructor and reports the one the user picks
 * through SelectedSource. The OK and Cancel buttons set the DialogResult.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ConvertFromDeviceDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds only the controls, with an empty device list.
		/// </summary>
		private ConvertFromDeviceDialog()
		{
			InitializeComponent();
		}

		public ConvertFromDeviceDialog(BusinessLogic.Device clDevice, BusinessLogic.OtherDevice[] clOtherDevices)
		{
			m_clDevice = clDevice;
			m_clOtherDevices = clOtherDevices;
			
			InitializeComponent();
			// Must run after InitializeComponent, which creates the list box.
			m_clSourceDevices.Items.AddRange(m_clOtherDevices);
		}

		public BusinessLogic.OtherDevice SelectedSource
		{
			// The as-cast yields null when nothing is selected.
			get { return m_clSourceDevices.SelectedItem as BusinessLogic.OtherDevice; }
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertFromDeviceDialog));
			this.m_clOK = new System.Windows.Forms.Button();
			this.m_clCancel = new System.Windows.Forms.Button();
			this.m_clCaptionLabel = new System.Windows.Forms.Label();
			this.m_clSourceDevicesLabel = new System.Windows.Forms.Label();
			this.m_clSourceDevices = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// m_clOK
			// 
			resources.ApplyResources(this.m_clOK, "m_clOK");
			this.m_clOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_clOK.Name = "m_clOK";
			// 
			// m_clCancel
			// 
			resources.ApplyResources(this.m_clCancel, "m_clCancel");
			this.m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_clCancel.Name = "m_clCancel";
			// 
			// m_clCaptionLabel
			// 
			resources.ApplyResources(this.m_clCaptionLabel, "m_clCaptionLabel");
			this.m_clCaptionLabel.Name = "m_clCaptionLabel";
			// 
			// m_clSourceDevicesLabel
			// 
			resources.ApplyResources(this.m_clSourceDevicesLabel, "m_clSourceDevicesLabel");
			this.m_clSourceDevicesLabel.Name = "m_clSourceDevicesLabel";
			// 
			// m_clSourceDevices
			// 
			this.m_clSourceDevices.FormattingEnabled = true;
			resources.ApplyResources(this.m_clSourceDevices, "m_clSourceDevices");
			this.m_clSourceDevices.Name = "m_clSourceDevices";
			// 
			// ConvertFromDeviceDialog
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.m_clSourceDevices);
			this.Controls.Add(this.m_clCaptionLabel);
			this.Controls.Add(this.m_clSourceDevicesLabel);
			this.Controls.Add(this.m_clOK);
			this.Controls.Add(this.m_clCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConvertFromDeviceDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion


	
		private System.ComponentModel.Container components;
		private Button m_clOK;
		private Button m_clCancel;
		private ListBox m_clSourceDevices;
		private Label m_clCaptionLabel;
		private Label m_clSourceDevicesLabel;
		private BusinessLogic.Device m_clDevice;
		private BusinessLogic.OtherDevice[] m_clOtherDevices;
	}
}
