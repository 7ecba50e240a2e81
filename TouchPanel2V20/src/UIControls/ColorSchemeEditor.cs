/*
 * Supplies a drop-down editor for a short color scheme value in a property grid. EditValue gets
 * the editor service, fills a borderless ListBox with one item per named entry from
 * ColorSchemeTypeConverter.GetColorNames, preselects the current value, and shows the list through
 * DropDownControl. It then returns the number of the selected item. ListClick closes the
 * drop-down, and it only acts while m_clEdSvc is set during that call.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ColorSchemeEditor : UITypeEditor
	{
		/// <summary>
		/// Pairs a scheme number with its display name; ToString falls back to the number when the
		/// name is null.
		/// </summary>
		private class ColorSchemeItem
		{
			private short m_swScheme;
			private string m_strName;

			public ColorSchemeItem(short swScheme, string strName)
			{
				m_swScheme = swScheme;
				m_strName = strName;
			}

			public short ColorScheme
			{
				get { return m_swScheme; }
			}

			public override string ToString()
			{
				if (m_strName != null)
				{
					return m_strName;
				}
				else
				{
					return m_swScheme.ToString();
				}
			}
		};

		private ListBox m_clList = null;
		private IWindowsFormsEditorService m_clEdSvc = null;

		public ColorSchemeEditor()
		{
		}

		/// <summary>
		/// Edit value by displaying a drop down list of all available color schemes.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			m_clEdSvc = null;
			if (provider != null)
			{
				m_clEdSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			}
			if (m_clEdSvc != null)
			{
				m_clList = new ListBox();
				m_clList.Name = "ColorSchemeList";
				m_clList.BorderStyle = BorderStyle.None;
				string[] arrstrColors = BusinessLogic.ColorSchemeTypeConverter.GetColorNames();
				for (short swColor = 0; swColor < arrstrColors.Length; ++swColor)
				{
					// Unnamed entries are skipped unless they equal the current value, so the
					// current value is always listed; for example, value 3 with a null name shows
					// as "3".
					if (arrstrColors[swColor] == null && !(value is short && (short) value == swColor))
						continue;
					int nItemIndex = m_clList.Items.Add(new ColorSchemeItem(swColor, arrstrColors[swColor]));
					if (value is short && (short) value == swColor)
					{
						m_clList.SelectedIndex = nItemIndex;
					}
				}
				m_clList.Click += new EventHandler(ListClick);
				// Blocks until the drop-down closes, either by a click through ListClick or by the
				// user dismissing it.
				m_clEdSvc.DropDownControl(m_clList);
				// With no selection the original value is returned unchanged.
				if (m_clList.SelectedItem != null)
				{
					value = ((ColorSchemeItem)m_clList.SelectedItem).ColorScheme;
				}
				// Cleared so that a late ListClick finds no service and does nothing.
				m_clEdSvc = null;
				m_clList = null;
			}

			return value;
		}

		private void ListClick(object sender, EventArgs e)
		{
			if (m_clEdSvc != null)
			{
				m_clEdSvc.CloseDropDown();
			}
		}
	}
}
