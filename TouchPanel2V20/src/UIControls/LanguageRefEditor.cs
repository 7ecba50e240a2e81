/*
 * Drop-down property editor that lets the user pick a language by name. EditValue builds a list
 * box with one entry per language of the edited Element's device text resource manager, selects
 * the entry equal to the current value, and hands the list to the editor service. A click on the
 * list runs ListClick, which closes the drop-down, and the selected entry's LanguageRef becomes
 * the result. The two fields link these methods only while the drop-down is open.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{

	public class LanguageRefEditor: UITypeEditor
	{
		private ListBox				m_clList;
		private IWindowsFormsEditorService	m_clEdSvc;
		
		public LanguageRefEditor()
		{			
			m_clList = null;
			m_clEdSvc = null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.DropDown;
			
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			m_clEdSvc = null;

			if (provider != null)
				m_clEdSvc = (IWindowsFormsEditorService) 
				provider.GetService(typeof(IWindowsFormsEditorService));

			if (m_clEdSvc != null)
			{

				m_clList					= new ListBox();
				m_clList.Name				= "LanguageList";
				m_clList.BorderStyle		= BorderStyle.None;

				// If the edited instance is not an Element, or it has no root or device, the list
				// stays empty and the value comes back unchanged.
				Element	element = ctxt.Instance as Element;

				if(element!=null)
				{
					Root root=element.Root;

					if(root!=null && root.Device!=null)
					{
						TextResourceManager clTextManager = root.Device.TextResourceManager;

						for(ushort u = 0; u<clTextManager.LanguageCount; u++)
						{
							// Each reference is built from the loop index, so list entry u stands
							// for language u of the manager.
							LanguageRef objLanguageRef = new LanguageRef(u);
							string strLanguageName = clTextManager.GetLanguageName(u);

							int iIndex	= m_clList.Items.Add(new LanguageItem(objLanguageRef, strLanguageName));

							if(objLanguageRef.Equals(value))
								m_clList.SelectedIndex = iIndex;
						}// end for
					}// end if(root!=null && root.Device!=null)
				}// end if(element!=null)

				m_clList.Click += new EventHandler(ListClick);

				// Blocks until the drop-down closes, either through ListClick or when the user
				// leaves it.
				m_clEdSvc.DropDownControl(m_clList);

				if(m_clList.SelectedItem!=null)
				{
					Trace.WriteLine(string.Format("LanguageRefEditor: new value {0}={1}", ((LanguageItem)(m_clList.SelectedItem)).LanguageRef, ((LanguageItem)(m_clList.SelectedItem)).ToString()));
					// With nothing selected, the incoming value is returned as it was.
					value = ((LanguageItem)(m_clList.SelectedItem)).LanguageRef;
				}
				else
					Trace.WriteLine("LanguageRefEditor: SelectedItem == null");

				// Cleared so that ListClick does nothing once editing has ended.
				m_clEdSvc = null;
				m_clList = null;
			}

			return value;
		}

		private void ListClick(object sender, System.EventArgs e)
		{
			if (m_clEdSvc != null)
				m_clEdSvc.CloseDropDown();
		}

		private class LanguageItem
		{
			private LanguageRef		m_clLanguageRef;
			private string			m_strName;

			public LanguageItem(LanguageRef clLanguageRef, string strName)
			{
				m_clLanguageRef = clLanguageRef;
				m_strName = strName;
			}

			public LanguageRef LanguageRef
			{
				get
				{
					return m_clLanguageRef;
				}
			}

			public override string ToString()
			{
				return m_strName;
			}
		}
	}

}
