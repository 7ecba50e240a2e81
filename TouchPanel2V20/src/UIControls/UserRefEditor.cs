/*
 * Property-grid drop-down editor for choosing a UserRef from the User elements of the edited
 * element's document. EditValue fills a borderless list with one entry per User on the root's
 * non-visual functions page, captioned in the default language, preselects the entry equal to the
 * current value, and blocks in DropDownControl until the list closes. A click in the list closes
 * the drop-down, and the selected entry's UserRef becomes the new value.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for UserRefEditor.
	/// </summary>
	public class UserRefEditor : UITypeEditor
	{
		/// <summary>
		/// List entry pairing a UserRef with its caption; ToString supplies the text the ListBox
		/// displays.
		/// </summary>
		private class UserItem
		{
			private UserRef m_clUserRef;
			private string m_strName;

			public UserItem(UserRef clUserRef, string strName)
			{
				m_clUserRef = clUserRef;
				m_strName = strName;
			}

			public UserRef UserRef
			{
				get { return m_clUserRef; }
			}

			public override string ToString()
			{
				return m_strName;
			}
		}

		/// <summary>
		/// Set only while EditValue runs, so ListClick can close the drop-down; both are cleared
		/// afterwards.
		/// </summary>
		private ListBox m_clList = null;
		private IWindowsFormsEditorService m_clEdSvc = null;

		public UserRefEditor() : base()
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
				m_clEdSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (m_clEdSvc != null) {
				m_clList = new ListBox();
				m_clList.Name = "UserList";
				m_clList.BorderStyle = System.Windows.Forms.BorderStyle.None;

				// If the instance is not an Element, or its root lacks a device or functions page,
				// the list opens empty and the value is returned unchanged.
				Element clElement = ctxt.Instance as Element;
				if (clElement != null) {
					Root clRoot = clElement.Root;
					if (clRoot != null && clRoot.Device != null && clRoot.NonVisualFunctionsPage != null)
					{
						TextResourceManager clTxtMgr = clRoot.Device.TextResourceManager;
						foreach (Element clFun in clRoot.NonVisualFunctionsPage.Children) {
							if (clFun is User) {
								UserRef clRefUserID = ((User)clFun).UserID;
								TextRef clRefCaption = ((User)clFun).Caption;
								string strCaption = clTxtMgr.GetText(clRefCaption, C.LANG_DEFAULT);

								int iIndex = m_clList.Items.Add(new UserItem(clRefUserID, strCaption));
								// Compared with object.Equals, so the entry is preselected only
								// when the UserRef equals the current value.
								if (Equals(clRefUserID, value))
									m_clList.SelectedIndex = iIndex;
							}
						}
					}
				}

				m_clList.Click += new EventHandler(ListClick);
				m_clEdSvc.DropDownControl(m_clList);

				// With no selection the incoming value is returned as is.
				if (m_clList.SelectedItem != null) {
					Trace.WriteLine(String.Format("UserRefEditor: new value {0}={1}",
					                              ((UserItem)m_clList.SelectedItem).UserRef, m_clList.SelectedItem.ToString()));
					value = ((UserItem)m_clList.SelectedItem).UserRef;
				}
				else
					Trace.WriteLine("UserRefEditor: SelectedItem == null");

				m_clEdSvc = null;
				m_clList = null;
			}
			return value;
		}

		private void ListClick(object sender, EventArgs e)
		{
			if (m_clEdSvc != null)
				m_clEdSvc.CloseDropDown();
		}
	}
}
