/*
 * Binds WinForms menu items, toolbar buttons and status bar panels to UICommand objects, refreshes
 * their enabled, checked and text state from those commands, and runs a command when its control
 * is activated. Each Update*State class adapts one kind of control to IUpdateUIState, so a command
 * can set state without knowing the control type. Menu and panel bindings live in hashtables keyed
 * by the control, while a toolbar button keeps its command in its Tag. Menu popups refresh their
 * children's state, and clicks go through ExecuteCommand, which wraps the command in an undo unit
 * and reports failures in a dialog.
 */
using System;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for UpdateMenuItemState.
	/// </summary>
	public class UpdateMenuItemState : IUpdateUIState
	{
		private MenuItem m_clMenuItem;

		public UpdateMenuItemState(MenuItem clMenuItem)
		{
			m_clMenuItem = clMenuItem;
		}

		#region IUpdateUIState Members

		public void Enable(bool boEnable)
		{
			m_clMenuItem.Enabled = boEnable;
		}

		public void SetCheck(bool boCheck)
		{
			m_clMenuItem.Checked = boCheck;
		}

		public void SetText(string strText)
		{
			m_clMenuItem.Text = strText;
		}

		#endregion
	}



	/// <summary>
	/// Summary description for UpdateToolBarButtonState.
	/// </summary>
	public class UpdateToolBarButtonState : IUpdateUIState
	{
		private ToolBarButton m_clButton;

		public UpdateToolBarButtonState(ToolBarButton clButton)
		{
			m_clButton = clButton;
		}

		#region IUpdateUIState Members

		public void Enable(bool boEnable)
		{
			m_clButton.Enabled = boEnable;
		}

		public void SetCheck(bool boCheck)
		{
			// A toolbar button has no checked flag, so the check state is shown as the button's
			// pushed look.
			m_clButton.Pushed = boCheck;
		}

		/// <summary>
		/// Toolbar button text is left unchanged; only enable and check reach the button.
		/// </summary>
		public void SetText(string strText)
		{
		}

		#endregion
	}



	/// <summary>
	/// Summary description for UpdateStatusBarPanelState.
	/// </summary>
	public class UpdateStatusBarPanelState : IUpdateUIState
	{
		private StatusBarPanel m_clPanel;

		public UpdateStatusBarPanelState(StatusBarPanel clPanel)
		{
			m_clPanel = clPanel;
		}

		#region IUpdateUIState Members

		/// <summary>
		/// A panel has no enabled flag, so disabling clears its text; enabling does nothing, so the
		/// text comes back only through SetText.
		/// </summary>
		public void Enable(bool boEnable)
		{
			if (!boEnable)
				m_clPanel.Text = "";
		}

		/// <summary>
		/// Panels have no checked state, so this does nothing.
		/// </summary>
		public void SetCheck(bool boCheck)
		{
		}

		public void SetText(string strText)
		{
			m_clPanel.Text = strText;
		}

		#endregion
	}



	/// <summary>
	/// Summary description for UICommandManager.
	/// </summary>
	public class UICommandManager
	{
		/// <summary>
		/// May be null; ExecuteCommand then runs commands without an undo unit.
		/// </summary>
		private UndoManager m_clUndoManager = null;
		/// <summary>
		/// Maps MenuItem to UICommand; looking up an unregistered item yields null.
		/// </summary>
		private System.Collections.Hashtable m_clMenuItemToCommand = new System.Collections.Hashtable();
		private System.Collections.Hashtable m_clStatusBarPanelToCommand = new System.Collections.Hashtable();
		/// <summary>
		/// Toolbars and status bars whose click event is already hooked, so that registering
		/// several buttons or panels of one bar subscribes the handler only once.
		/// </summary>
		private System.Collections.ArrayList m_aclToolBars = new System.Collections.ArrayList();
		private System.Collections.ArrayList m_aclStatusBars = new System.Collections.ArrayList();

		public UICommandManager(UndoManager clUndoManager)
		{
			m_clUndoManager = clUndoManager;
		}

		/// <summary>
		/// A null command removes the mapping and detaches the handler. Leaf items (no sub-items)
		/// are wired to Click, which runs the command; items with sub-items are wired to Popup,
		/// which refreshes their children before the submenu shows.
		/// </summary>
		public void RegisterCommand(MenuItem clItem, UICommand clCommand)
		{
			if (clCommand == null) {
				m_clMenuItemToCommand.Remove(clItem);
				if (clItem.MenuItems.Count == 0)
					clItem.Click -= new System.EventHandler(MenuItemClick);
				else
					clItem.Popup -= new System.EventHandler(MenuItemPopup);
			}
			else {
				m_clMenuItemToCommand[clItem] = clCommand;
				if (clItem.MenuItems.Count == 0)
					clItem.Click += new System.EventHandler(MenuItemClick);
				else
					clItem.Popup += new System.EventHandler(MenuItemPopup);
			}
		}

		/// <summary>
		/// Hooks only the popup refresh, for a submenu parent that has no command of its own but
		/// whose children are registered.
		/// </summary>
		public void RegisterPopup(MenuItem clItem)
		{
			clItem.Popup += new System.EventHandler(MenuItemPopup);
		}

		public UICommand CommandFromMenuItem(MenuItem clItem)
		{
			return (UICommand)m_clMenuItemToCommand[clItem];
		}

		/// <summary>
		/// The command is kept in the button's Tag, replacing whatever was stored there;
		/// ButtonClick is raised by the toolbar for all its buttons, so one handler per toolbar is
		/// enough.
		/// </summary>
		public void RegisterCommand(ToolBarButton clButton, UICommand clCommand)
		{
			clButton.Tag = clCommand;
			if (clCommand != null) {
				// Parent is read here, so the button must already belong to a toolbar when it is
				// registered.
				ToolBar clToolBar = clButton.Parent;
				if (!m_aclToolBars.Contains(clToolBar)) {
					clToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(ToolBarButtonClick);
					m_aclToolBars.Add(clToolBar);
				}
			}
		}

		public UICommand CommandFromToolBarButton(ToolBarButton clButton)
		{
			return clButton.Tag as UICommand;
		}

		/// <summary>
		/// Passing null keeps the panel as a key with a null value, which CommandFromStatusBarPanel
		/// reads as unbound.
		/// </summary>
		public void RegisterCommand(StatusBarPanel clPanel, UICommand clCommand)
		{
			if (clCommand == null)
				m_clStatusBarPanelToCommand[clPanel] = clCommand;
			else {
				m_clStatusBarPanelToCommand[clPanel] = clCommand;
				// The panel must already belong to a status bar, since its Parent is hooked here.
				StatusBar clStatusBar = clPanel.Parent;
				if (!m_aclStatusBars.Contains(clStatusBar)) {
					clStatusBar.PanelClick += new StatusBarPanelClickEventHandler(StatusBarPanelClick);
					m_aclStatusBars.Add(clStatusBar);
				}
			}
		}

		public UICommand CommandFromStatusBarPanel(StatusBarPanel clPanel)
		{
			return (UICommand)m_clStatusBarPanelToCommand[clPanel];
		}

		/// <summary>
		/// Walks one level only; sub-menus refresh on their own Popup. A command that throws while
		/// updating leaves its item disabled. With boDisableIfNoCommand, unbound leaf items are
		/// disabled, while unbound items with sub-items stay enabled so their submenu can still
		/// open.
		/// </summary>
		public void UpdateMenuUIState(Menu.MenuItemCollection clMenuItems, bool boDisableIfNoCommand)
		{
			UICommand clCommand;

			foreach (MenuItem clItem in clMenuItems) {
				clCommand = CommandFromMenuItem(clItem);
				if (clCommand != null) {
					try {
						clCommand.UpdateUIState(new UpdateMenuItemState(clItem));
					}
					catch (System.Exception) {
						clItem.Enabled = false;
					}
				}
				else if (boDisableIfNoCommand && clItem.MenuItems.Count == 0)
					clItem.Enabled = false;
			}
		}

		/// <summary>
		/// Same pattern as menus, but with boDisableIfNoCommand every unbound button is disabled,
		/// since buttons have no sub-items.
		/// </summary>
		public void UpdateToolBarUIState(ToolBar.ToolBarButtonCollection clButtons, bool boDisableIfNoCommand)
		{
			UICommand clCommand;

			foreach (ToolBarButton clButton in clButtons) {
				clCommand = CommandFromToolBarButton(clButton);
				if (clCommand != null) {
					try {
						clCommand.UpdateUIState(new UpdateToolBarButtonState(clButton));
					}
					catch (System.Exception) {
						clButton.Enabled = false;
					}
				}
				else if (boDisableIfNoCommand)
					clButton.Enabled = false;
			}
		}

		/// <summary>
		/// Panels are disabled by clearing their text; an exception from a command's update is
		/// swallowed, and the panel keeps whatever state it had when it was thrown.
		/// </summary>
		public void UpdateStatusBarUIState(StatusBar.StatusBarPanelCollection clPanels, bool boDisableIfNoCommand)
		{
			UICommand clCommand;

			foreach (StatusBarPanel clPanel in clPanels) {
				clCommand = CommandFromStatusBarPanel(clPanel);
				if (clCommand != null) {
					try {
						clCommand.UpdateUIState(new UpdateStatusBarPanelState(clPanel));
					}
					catch (System.Exception) {
					}
				}
				else if (boDisableIfNoCommand)
					clPanel.Text = "";
			}
		}

		/// <summary>
		/// Runs a command against the active form. When the command asks for a parent undo unit and
		/// undo is enabled, a new ParentUndoUnit is opened before Execute and closed with true on
		/// success or false when Execute throws, so the command's changes are grouped in one unit.
		/// The active form is read first so the error dialog gets the same owner the command ran
		/// against.
		/// </summary>
		private void ExecuteCommand(UICommand clCommand)
		{
			Form clActiveForm = Form.ActiveForm;
			ParentUndoUnit clCommandUndoUnit = null;

			if (clCommand.NeedsParentUndoUnit() && m_clUndoManager != null && m_clUndoManager.Enabled) {
				clCommandUndoUnit = new ParentUndoUnit(true);
				m_clUndoManager.Open(clCommandUndoUnit);
			}
			try {
				clCommand.Execute(clActiveForm);

				if (clCommandUndoUnit != null)
					m_clUndoManager.Close(clCommandUndoUnit, true);
			}
			catch (System.Exception e) {
				if (clCommandUndoUnit != null)
					m_clUndoManager.Close(clCommandUndoUnit, false);

				// An InvalidOperationException with a non-empty message is shown as a plain error
				// box with that text; any other exception, or one without a message, goes to
				// GenericExceptionDialog.
				if (e is InvalidOperationException && e.Message != null && e.Message.Length > 0) {
					MessageBox.Show(clActiveForm, e.Message, (Form.ActiveForm != null ? Form.ActiveForm.Text : ""),
					                MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else {
					GenericExceptionDialog clDialog = new GenericExceptionDialog(e);

					clDialog.ShowDialog(clActiveForm);
				}
			}
		}

		private void MenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem clItem = (MenuItem)sender;
			UICommand clCommand = CommandFromMenuItem(clItem);

			if (clCommand != null)
				ExecuteCommand(clCommand);
		}

		/// <summary>
		/// Raised on a parent item before its submenu shows, so its children's state is refreshed
		/// each time it opens.
		/// </summary>
		private void MenuItemPopup(object sender, System.EventArgs e)
		{
			MenuItem clItem = (MenuItem)sender;

			UpdateMenuUIState(clItem.MenuItems, true);
		}

		private void ToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			UICommand clCommand = CommandFromToolBarButton(e.Button);

			if (clCommand != null)
				ExecuteCommand(clCommand);
		}

		private void StatusBarPanelClick(object sender, StatusBarPanelClickEventArgs e)
		{
			// Only a double click (Clicks of 2 or more) runs a panel's command; a single click is
			// ignored.
			if (e.Clicks >= 2) {
				UICommand clCommand = CommandFromStatusBarPanel(e.StatusBarPanel);

				if (clCommand != null)
					ExecuteCommand(clCommand);
			}
		}
	}
}
