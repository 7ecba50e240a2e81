/*
 * Shows a fixed tool window that lists ten memory-usage rows, each with a used/max text and a
 * traffic-light icon. The designer code loads the rows, columns and images from the form's
 * resources. OnLoad then replaces each row's caption with a localized string, and Update writes
 * the current MemoryUsage figures into the rows by index. Closing the window only hides it, and
 * its position is restored and saved through the shared PersistAppearance object.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Zusammenfassung für ResourceMonitor.
	/// </summary>
	public class ResourceMonitor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader m_clColumnName;
		private System.Windows.Forms.ColumnHeader m_clStatus;
		private System.Windows.Forms.ListView m_clResources;
		private System.Windows.Forms.ImageList m_clImageList;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Created with the name "ResMon"; InitAppearance, SaveAppearance and the OnClosing
		/// override all go through this one object to restore or store the window position.
		/// </summary>
		private PersistAppearance	m_clPersistAppearance	= new PersistAppearance("ResMon");

		public ResourceMonitor()
		{
			InitializeComponent();

			// Starts hidden, so constructing the form does not show it.
			this.Visible	= false;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResourceMonitor));
			this.m_clResources = new System.Windows.Forms.ListView();
			this.m_clColumnName = new System.Windows.Forms.ColumnHeader();
			this.m_clStatus = new System.Windows.Forms.ColumnHeader();
			this.m_clImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_clResources
			// 
			this.m_clResources.AccessibleDescription = resources.GetString("m_clResources.AccessibleDescription");
			this.m_clResources.AccessibleName = resources.GetString("m_clResources.AccessibleName");
			this.m_clResources.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("m_clResources.Alignment")));
			this.m_clResources.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clResources.Anchor")));
			this.m_clResources.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clResources.BackgroundImage")));
			this.m_clResources.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_clResources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.m_clColumnName,
																							 this.m_clStatus});
			this.m_clResources.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clResources.Dock")));
			this.m_clResources.Enabled = ((bool)(resources.GetObject("m_clResources.Enabled")));
			this.m_clResources.Font = ((System.Drawing.Font)(resources.GetObject("m_clResources.Font")));
			this.m_clResources.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.m_clResources.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clResources.ImeMode")));
			this.m_clResources.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items1"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items2"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items3"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items4"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items5"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items6"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items7"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items8"))),
																						  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_clResources.Items9")))});
			this.m_clResources.LabelWrap = ((bool)(resources.GetObject("m_clResources.LabelWrap")));
			this.m_clResources.Location = ((System.Drawing.Point)(resources.GetObject("m_clResources.Location")));
			this.m_clResources.MultiSelect = false;
			this.m_clResources.Name = "m_clResources";
			this.m_clResources.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clResources.RightToLeft")));
			this.m_clResources.Size = ((System.Drawing.Size)(resources.GetObject("m_clResources.Size")));
			this.m_clResources.SmallImageList = this.m_clImageList;
			this.m_clResources.TabIndex = ((int)(resources.GetObject("m_clResources.TabIndex")));
			this.m_clResources.Text = resources.GetString("m_clResources.Text");
			this.m_clResources.View = System.Windows.Forms.View.Details;
			this.m_clResources.Visible = ((bool)(resources.GetObject("m_clResources.Visible")));
			// 
			// m_clColumnName
			// 
			this.m_clColumnName.Text = resources.GetString("m_clColumnName.Text");
			this.m_clColumnName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clColumnName.TextAlign")));
			this.m_clColumnName.Width = ((int)(resources.GetObject("m_clColumnName.Width")));
			// 
			// m_clStatus
			// 
			this.m_clStatus.Text = resources.GetString("m_clStatus.Text");
			this.m_clStatus.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_clStatus.TextAlign")));
			this.m_clStatus.Width = ((int)(resources.GetObject("m_clStatus.Width")));
			// 
			// m_clImageList
			// 
			this.m_clImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("m_clImageList.ImageSize")));
			this.m_clImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_clImageList.ImageStream")));
			this.m_clImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ResourceMonitor
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.m_clResources);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ResourceMonitor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion

		public void InitAppearance()
		{
			m_clPersistAppearance.InitPosition(this);
		}

		public void SaveAppearance()
		{
			m_clPersistAppearance.SavePosition(this);
		}

		/// <summary>
		/// Rows are addressed by position, so this order must match the order of the ten items
		/// loaded in InitializeComponent. Rows 8 and 9 convert bytes to megabytes: for example,
		/// 3,145,728 used of 8,388,608 shows "3.0/8.0 MB", with the decimal mark taken from the
		/// current culture.
		/// </summary>
		public void Update(MemoryUsage stMemoryUsage)
		{
			UpdateItem( 0, stMemoryUsage.UsedExternalGroupAddresses, stMemoryUsage.MaxExternalGroupAddresses);
			UpdateItem( 1, stMemoryUsage.UsedExternalAssociations, stMemoryUsage.MaxExternalAssociations);
			UpdateItem( 2, stMemoryUsage.UsedExternalCommunicationObjects, stMemoryUsage.MaxExternalCommunicationObjects);
			UpdateItem( 3, stMemoryUsage.UsedExternalCommunicationObjectMemory, stMemoryUsage.MaxExternalCommunicationObjectMemory);
			UpdateItem( 4, stMemoryUsage.UsedInternalGroupAddresses, stMemoryUsage.MaxInternalGroupAddresses);
			UpdateItem( 5, stMemoryUsage.UsedInternalAssociations, stMemoryUsage.MaxInternalAssociations);
			UpdateItem( 6, stMemoryUsage.UsedInternalCommunicationObjects, stMemoryUsage.MaxInternalCommunicationObjects);
			UpdateItem( 7, stMemoryUsage.UsedParameterSpace, stMemoryUsage.MaxParameterSpace);
			UpdateItem( 8, (double)stMemoryUsage.UsedDataSpace/(1024.0*1024.0), (double)stMemoryUsage.MaxDataSpace/(1024.0*1024.0), "{0:0.0}/{1:0.0} MB");
			UpdateItem( 9, (double)stMemoryUsage.UsedSlideshowSpace/(1024.0*1024.0), (double)stMemoryUsage.MaxSlideshowSpace/(1024.0*1024.0), "{0:0.0}/{1:0.0} MB");
		}

		/// <summary>
		/// Integer counters are shown as plain "used/max", for example "12/256".
		/// </summary>
		private void UpdateItem(int sdwItem, uint dwUsed, uint dwMax)
		{
			UpdateItem(sdwItem, (double)dwUsed, (double)dwMax, "{0}/{1}");
		}

		private void UpdateItem(int sdwItem, double dblUsed, double dblMax, string strFormat)
		{
			// Throws if sdwItem is not an existing row index.
			ListViewItem	item	= m_clResources.Items[sdwItem];
			string			text	= string.Format(strFormat, dblUsed, dblMax);

			// If a row has no status column, one is added; otherwise the existing status text is
			// replaced.
			if (item.SubItems.Count >= 2)
			{
				item.SubItems[1].Text	= text;
			}
			else
			{
				item.SubItems.Add(text);
			}

			uint			dwPercent;
			// A zero maximum gives 0% when nothing is used and 100% otherwise, which avoids a
			// division by zero.
			if (dblMax == 0)
			{
				if (dblUsed == 0)
				{
					dwPercent	= 0;
				}
				else
				{
					dwPercent	= 100;
				}
			}
			else
			{
				// The cast truncates: 205 of 256 gives 80.07, stored as 80.
				dwPercent	= (uint)(100*dblUsed/dblMax);
			}

			// Icon 0 is used up to 60%, icon 1 from 61% to 80%, and icon 2 above that. For
			// example, 205/256 = 80% gets icon 1.
			if (dwPercent <= 60)
			{
				item.ImageIndex	= 0;
			}
			else if (dwPercent <= 80)
			{
				item.ImageIndex	= 1;
			}
			else
			{
				item.ImageIndex	= 2;
			}
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the form alive so it can be shown again. The OnClosing override has
			// already saved the position before this handler runs.
			e.Cancel	= true;
			Hide();
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Row captions come from the resource entries "ResourceMonitor_Item" plus the row
			// index, one per row.
			for (int i=0; i<m_clResources.Items.Count; i++)
			{
				string	sRes		= "ResourceMonitor_Item" + i;
				string	text		= ResFactory.ResourceManager.GetString(sRes);
				
				m_clResources.Items[i].Text	= text;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The position is saved before base.OnClosing raises the Closing event, whose handler
			// then cancels the close and hides the form.
			m_clPersistAppearance.SavePosition(this);

			base.OnClosing (e);
		}
	}
}
