#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.UIControls;
using Microsoft.Win32;
using Container = Ixlavik.TouchPanel2V20.BusinessLogic.Container;
using PictureBox = Ixlavik.TouchPanel2V20.BusinessLogic.PictureBox;
using Timer = Ixlavik.TouchPanel2V20.BusinessLogic.Timer;
using PrintPreviewDialog = Ixlavik.TouchPanel2V20.UIControls.PrintPreviewDialog;

#endregion

namespace Ixlavik.TouchPanel2V20.MainUI
{
	/// <summary>
	/// The main editor window. The element and group address trees sit on the left, the property
	/// grid and context help on the right. Every menu, toolbar and status-bar action is a UICommand
	/// registered with the command manager, which updates its state on idle.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer container that owns the main menu and the toolbar image list; Dispose releases
		/// it together with them.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu m_clMainMenu;
		private System.Windows.Forms.MenuItem m_clFileMenu;
		private System.Windows.Forms.MenuItem m_clFileExportMenuItem;
		private System.Windows.Forms.MenuItem m_clFileImportMenuItem;
		private System.Windows.Forms.MenuItem m_clFileMenuSeparator1;
		private System.Windows.Forms.MenuItem m_clFileSaveMenuItem;
		private System.Windows.Forms.MenuItem m_clFileMenuSeparator2;
		private System.Windows.Forms.MenuItem m_clFilePrintPreviewMenuItem;
		private System.Windows.Forms.MenuItem m_clFilePrintMenuItem;
		private System.Windows.Forms.MenuItem m_clFileMenuSeparator3;
		private System.Windows.Forms.MenuItem m_clFileSaveExitMenuItem;
		private System.Windows.Forms.MenuItem m_clFileExitMenuItem;
		private System.Windows.Forms.MenuItem m_clEditMenu;
		private System.Windows.Forms.MenuItem m_clEditUndoMenuItem;
		private System.Windows.Forms.MenuItem m_clEditRedoMenuItem;
		private System.Windows.Forms.MenuItem m_clEditMenuSeparator1;
		private System.Windows.Forms.MenuItem m_clEditCutMenuItem;
		private System.Windows.Forms.MenuItem m_clEditCopyMenuItem;
		private System.Windows.Forms.MenuItem m_clEditPasteMenuItem;
		private System.Windows.Forms.MenuItem m_clEditDeleteMenuItem;
		private System.Windows.Forms.MenuItem m_clEditMenuSeparator2;
		private System.Windows.Forms.MenuItem m_clEditFindMenuItem;
		private System.Windows.Forms.MenuItem m_clEditFindObjectMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertMenu;
		private System.Windows.Forms.MenuItem m_clInsertFunctionPageMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertContainerMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertFunctionButtonMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertBoolStateMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertValueStateMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertValueViewMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertValueSetMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertPictureBoxMenuItem;
		/// <summary>
		/// menuItem9 and menuItem12 sit at positions 10 and 13 of the Insert menu, and the
		/// constructor registers no command for either of them.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem m_clInsertNavigationPageMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertNavigationButtonMenuItem;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem m_clInsertThermostatMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertTimerMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertTimerChannelMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertTimerSwitchTimeMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertAlarmMessageMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertPresenceSimulationMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertPresenceSimulationChannelMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertLogicGateMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertLogicInputMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertLogicOutputMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertSceneModuleMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertSceneChannelMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertSceneMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertLockModuleMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertUserMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertAlarmModuleMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertThermostatControlMenuItem;
		private System.Windows.Forms.MenuItem m_clInsertSwitchControlMenuItem;
		private System.Windows.Forms.MenuItem m_clConfigurationMenu;
		private System.Windows.Forms.MenuItem m_clConfigurationTextsMenuItem;
		private System.Windows.Forms.MenuItem m_clConfigurationPicturesMenuItem;
		private System.Windows.Forms.MenuItem m_clConfigurationSlideshowMenuItem;
		private System.Windows.Forms.MenuItem m_clConfigurationMenuSeparator1;
		private System.Windows.Forms.MenuItem m_clConfigurationPasswordMenuItem;
		private System.Windows.Forms.MenuItem m_clConfigurationMenuSeparator2;
		private System.Windows.Forms.MenuItem m_clCheckConfigurationMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceMenu;
		private System.Windows.Forms.MenuItem m_clDeviceWriteMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceWriteFtpMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceFirmwareUpdateMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceMenuSeparator1;
		private System.Windows.Forms.MenuItem m_clDeviceUnloadMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceMenuSeparator2;
		private System.Windows.Forms.MenuItem m_clDeviceReadMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceReadFtpMenuItem;
		private System.Windows.Forms.MenuItem m_clDeviceReadSystemStatusMenuItem;
		private System.Windows.Forms.MenuItem m_clViewMenu;
		private System.Windows.Forms.MenuItem m_clViewPreviewMenuItem;
		private System.Windows.Forms.MenuItem m_clViewResourceMonitorMenuItem;
		private System.Windows.Forms.MenuItem m_clViewMenuSeparator1;
		private System.Windows.Forms.MenuItem m_clViewOptionsMenuItem;
		private System.Windows.Forms.MenuItem m_clHelpMenu;
		private System.Windows.Forms.MenuItem m_clHelpContentsMenuItem;
		private System.Windows.Forms.MenuItem m_clHelpAboutMenuItem;
		/// <summary>
		/// Both test fields stay null unless the constructor builds the Test menu because the
		/// IncludeTestUI user setting is true.
		/// </summary>
		private System.Windows.Forms.MenuItem m_clTestMenu;
		private System.Windows.Forms.MenuItem m_clTestCopyPropertyGridToClipboardMenuItem;
		/// <summary>
		/// The designer adds three panels in this order: the spring-sized default panel, the
		/// language panel and the owner-drawn resource summary that OnStatusBarDrawItem paints.
		/// </summary>
		private System.Windows.Forms.StatusBar m_clStatusBar;
		private System.Windows.Forms.StatusBarPanel m_clDefaultPanel;
		private System.Windows.Forms.StatusBarPanel m_clResMonSummaryPanel;
		private System.Windows.Forms.StatusBarPanel m_clCurrentLanguagePanel;
		private System.Windows.Forms.ToolBar m_clToolBar;
		private System.Windows.Forms.ImageList m_clToolbarImageList;
		private System.Windows.Forms.ToolBarButton m_clSaveToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clPrintToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clToolBarSeparator1;
		private System.Windows.Forms.ToolBarButton m_clCopyToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clCutToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clPasteToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clEditDeleteToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clEditUndoToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clEditRedoToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clFindToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clToolBarSeparator2;
		private System.Windows.Forms.ToolBarButton m_clNewFunctionPageToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewContainerToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewFunctionButtonToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewBoolStateToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewValueStateToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewValueViewToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewValueSetToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clToolBarSeparator3;
		private System.Windows.Forms.ToolBarButton m_clOptionsToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clHelpToolBarButton;
		private System.Windows.Forms.ToolBarButton m_clNewPictureBoxToolBarButton;
		/// <summary>
		/// Both trees and the property grid get the same Device in the constructor, and
		/// DeviceReadCommand assigns it to them again after an import.
		/// </summary>
		private Ixlavik.TouchPanel2V20.UIControls.ElementTreeControl m_clElementTree;
		private Ixlavik.TouchPanel2V20.UIControls.GroupAddressTreeControl m_clGroupAddressTree;
		private Ixlavik.TouchPanel2V20.UIControls.PropertyViewControl m_clPropertyGrid;
		private Ixlavik.TouchPanel2V20.UIControls.ContextHelpControl m_clContextHelpView;
		/// <summary>
		/// The vertical splitter sits between the left and right panels; each horizontal splitter
		/// divides the two controls inside its own panel.
		/// </summary>
		private System.Windows.Forms.Splitter m_clSplitterHorizontalLeft;
		private System.Windows.Forms.Splitter m_clSplitterVertical;
		private System.Windows.Forms.Splitter m_clSplitterHorizontalRight;
		private System.Windows.Forms.Panel m_clPanelLeft;
		private System.Windows.Forms.Panel m_clPanelRight;
		/// <summary>
		/// Holds the pairing of UI items with the commands registered in the constructor. OnIdle
		/// asks it to refresh the toolbar buttons and status-bar panels.
		/// </summary>
		private Ixlavik.TouchPanel2V20.UIControls.UICommandManager m_clUICommandManager;
		/// <summary>
		/// The configuration being edited. The nested command classes read and change it directly
		/// through this field, and OnLoad closes the window if it is null.
		/// </summary>
		private Ixlavik.TouchPanel2V20.BusinessLogic.Device m_clDevice;
		/// <summary>
		/// Null until the monitor is first shown. It is set back to null wherever a disposed
		/// monitor window is detected, so the next show creates a new one.
		/// </summary>
		private Ixlavik.TouchPanel2V20.UIControls.ResourceMonitor m_clResourceMonitor;
		/// <summary>
		/// Last usage read in OnIdle. OnStatusBarDrawItem paints it, and ViewResourceMonitorCommand
		/// fills a newly created monitor with it.
		/// </summary>
		private MemoryUsage m_stMemoryUsage;
		/// <summary>
		/// Null until ViewPreviewCommand first runs. The instance is then reused for every later
		/// show and hide and disposed in OnClosed.
		/// </summary>
		private PreviewProxy m_clPreviewProxy;
		/// <summary>
		/// Modeless find dialog, created by the first Find command; its Find event calls this
		/// form's Find method.
		/// </summary>
		private FindDialog m_clFindDialog;
		/// <summary>
		/// Full path of the compiled help file, or null when the file was not found at startup.
		/// HelpContentsCommand enables itself from this field.
		/// </summary>
		private string m_strHelpFile;
		/// <summary>
		/// Image version returned by the last successful CreateImage for the preview. OnIdle
		/// compares it with Device.ImageVersion to decide whether the preview image must be
		/// rebuilt.
		/// </summary>
		private uint m_dwLastPreviewImageVersion;
		/// <summary>
		/// Page and element last sent to the preview. OnIdle sends a new Show only when the tree
		/// selection no longer matches them.
		/// </summary>
		private PageRef m_clLastPreviewPage;
		private int m_sdwLastPreviewElement;
		/// <summary>
		/// When true, OnClosing skips the save prompt. It is set for a missing device, a cancelled
		/// language prompt and an aborted or failed exception dialog.
		/// </summary>
		private bool m_boEmergencyExit;
		/// <summary>
		/// Vertical and left horizontal splitter positions in thousandths of the client width or of
		/// the left panel height; 0 means no value is known yet.
		/// </summary>
		private int m_sdwSplitterVerticalRatio;
		private int m_sdwSplitterHorizontalLeftRatio;
		/// <summary>
		/// Right-hand splitter position in plain pixels, not a ratio. It is read back from the
		/// splitter only in OnClosing and is not adjusted on resize.
		/// </summary>
		private int m_sdwSplitterHorizontalRight;
		/// <summary>
		/// False during construction and most of OnLoad, and briefly inside FormResize. While it is
		/// false, splitter moves do not change the stored ratios and FormResize does nothing.
		/// </summary>
		private bool m_boAllowSplitterHandling;
		/// <summary>
		/// This flag and the preview flag below are set in OnLoad from the stored visibility;
		/// OnIdle opens the window once and clears the flag.
		/// </summary>
		private bool m_boShowResMonOnIdle;
        private MenuItem m_clFileConvertMenuItem;
        private bool m_boShowPreviewOnIdle;

		/// <summary>
		/// Builds the designer controls, binds the device to the views and registers every command.
		/// InitializeComponent must run before anything touches the control fields, and the command
		/// manager is created only after the device is stored so it can take the device's undo
		/// manager. Language setup, layout restore and the idle hook are left to OnLoad.
		/// </summary>
		public MainWindow(Device clDevice)
		{
            // Print_Background is set to "yes" while the components are built, and the previous
            // value is written back right after. If there was no previous value, nothing is
            // written back and "yes" stays.
            object iePrintBackground = SetIEPrintBackground("yes");
            ColorSchemeTypeConverter.ResetColorNames();
			m_clDevice = clDevice;

            // Creates every control field used below; each later statement in this constructor
            // depends on it.
            this.InitializeComponent();

            if (iePrintBackground != null)
            {
                SetIEPrintBackground(iePrintBackground);
            }

			m_boEmergencyExit = false;

			// The Test menu exists only when IncludeTestUI is set in the user settings.
			bool boIncludeTestUI = (bool)GlobalUserSettings.Get("IncludeTestUI", false);
			// Add appends, so the Test menu ends up after Help as the last top-level menu.
			if (boIncludeTestUI)
			{
				m_clTestCopyPropertyGridToClipboardMenuItem = new MenuItem("Copy PropertyGrid To Clipboard",
					new EventHandler(this.OnCopyPropertyGridToClipboard));
				m_clTestMenu = new MenuItem("Test", new MenuItem [] { m_clTestCopyPropertyGridToClipboardMenuItem });
				m_clMainMenu.MenuItems.Add(m_clTestMenu);
			}

			// The designer code sets Device to null on these three views; they receive the real
			// device only here.
			m_clElementTree.Device = m_clDevice;
			m_clGroupAddressTree.Device = m_clDevice;
			m_clPropertyGrid.Device = m_clDevice;

			// CodeBase is a URI. For a local file it is turned into a plain path, and the folder
			// of that path becomes the base for the help file lookup.
			m_strHelpFile = Assembly.GetExecutingAssembly().CodeBase;
			if (m_strHelpFile.StartsWith("file:///"))
			{
				m_strHelpFile = new Uri(m_strHelpFile).LocalPath;
			}
			m_strHelpFile = Path.GetDirectoryName(m_strHelpFile);
			// The UI culture's two-letter code picks a subfolder: with a German UI culture "de" is
			// used when it exists, otherwise "en". The "en" folder itself is not checked here;
			// File.Exists below catches a missing file in either case.
			if (Directory.Exists(Path.Combine(m_strHelpFile, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)))
			{
				m_strHelpFile = Path.Combine(m_strHelpFile, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
			}
			else
			{
				m_strHelpFile = Path.Combine(m_strHelpFile, "en");
			}
            m_strHelpFile = Path.Combine(m_strHelpFile, "TouchPanel2.chm");

			if (File.Exists(m_strHelpFile))
			{
				m_clContextHelpView.HelpFilePath = m_strHelpFile;
			}
			else
			{
				// A null path disables Help Contents, and the context help view gets no help file.
				m_strHelpFile = null;
			}
			// OnIdle enables the view the first time it shows a topic.
			m_clContextHelpView.Enabled = false;

			// Selection in either tree is routed to the property grid through the two handlers
			// further down.
			m_clElementTree.SelectionChanged += new ElementTreeControl.SelectionChangedEventHandler(ElementTreeSelectionChanged);
			m_clGroupAddressTree.SelectionChanged += new GroupAddressTreeControl.SelectionChangedEventHandler(GroupAddressTreeSelectionChanged);

			// Empty or null standard text keeps the designer's window title.
			if (m_clDevice.StdText!=null && m_clDevice.StdText!="")
			{
				// Set after InitializeComponent, so it overrides the title that the resources
				// applied.
				this.Text = m_clDevice.StdText;
			}

			// Menu items and toolbar buttons get separate command instances even for the same
			// action. Per-instance state, such as FileConvertCommand's enable flag, is therefore
			// not shared between them.
			m_clUICommandManager = new UICommandManager((m_clDevice != null) ? m_clDevice.UndoManager : null);
			// Each top-level menu is registered as a popup before its own items are registered.
			m_clUICommandManager.RegisterPopup(m_clFileMenu);
			m_clUICommandManager.RegisterCommand(m_clFileImportMenuItem, new FileImportCommand(this));
			m_clUICommandManager.RegisterCommand(m_clFileExportMenuItem, new FileExportCommand(this));
            m_clUICommandManager.RegisterCommand(m_clFileConvertMenuItem, new FileConvertCommand(this));
			m_clUICommandManager.RegisterCommand(m_clFileSaveMenuItem, new FileSaveCommand(this));
			// The flag chooses between preview (true) and direct printing (false); one class
			// serves both items.
			m_clUICommandManager.RegisterCommand(m_clFilePrintPreviewMenuItem, new FilePrintCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clFilePrintMenuItem, new FilePrintCommand(this, false));
			// The flag chooses whether the device is saved before the window closes.
			m_clUICommandManager.RegisterCommand(m_clFileSaveExitMenuItem, new FileExitCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clFileExitMenuItem, new FileExitCommand(this, false));
			
			m_clUICommandManager.RegisterPopup(m_clEditMenu);
			// The flag selects redo (true) or undo (false).
			m_clUICommandManager.RegisterCommand(m_clEditUndoMenuItem, new EditUndoRedoCommand(this, false));
			m_clUICommandManager.RegisterCommand(m_clEditRedoMenuItem, new EditUndoRedoCommand(this, true));
			// The flag selects cut (true) or copy (false).
			m_clUICommandManager.RegisterCommand(m_clEditCopyMenuItem, new EditCutCopyCommand(this, false));
			m_clUICommandManager.RegisterCommand(m_clEditCutMenuItem, new EditCutCopyCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clEditPasteMenuItem, new EditPasteCommand(this));
			m_clUICommandManager.RegisterCommand(m_clEditDeleteMenuItem, new EditDeleteCommand(this));
			m_clUICommandManager.RegisterCommand(m_clEditFindMenuItem, new EditFindCommand(this));
			m_clUICommandManager.RegisterCommand(m_clEditFindObjectMenuItem, new EditFindObjectCommand(this));

			m_clUICommandManager.RegisterPopup(m_clInsertMenu);
			// Container, PictureBox and Timer resolve to the business logic types through the
			// using aliases at the top, not to the framework classes of the same name. Each item
			// gets its own AddNewCommand bound to the element type it inserts.
			m_clUICommandManager.RegisterCommand(m_clInsertFunctionPageMenuItem, new AddNewCommand(this, typeof(FunctionPage)));
			m_clUICommandManager.RegisterCommand(m_clInsertContainerMenuItem, new AddNewCommand(this, typeof(Container)));
			m_clUICommandManager.RegisterCommand(m_clInsertFunctionButtonMenuItem, new AddNewCommand(this, typeof(FunctionButton)));
			m_clUICommandManager.RegisterCommand(m_clInsertBoolStateMenuItem, new AddNewCommand(this, typeof(BoolState)));
			m_clUICommandManager.RegisterCommand(m_clInsertValueStateMenuItem, new AddNewCommand(this, typeof(ValueState)));
			m_clUICommandManager.RegisterCommand(m_clInsertValueViewMenuItem, new AddNewCommand(this, typeof(ValueView)));
			m_clUICommandManager.RegisterCommand(m_clInsertValueSetMenuItem, new AddNewCommand(this, typeof(ValueSet)));
			m_clUICommandManager.RegisterCommand(m_clInsertThermostatControlMenuItem, new AddNewCommand(this, typeof(ThermostatControl)));
			m_clUICommandManager.RegisterCommand(m_clInsertSwitchControlMenuItem, new AddNewCommand(this, typeof(SwitchControl)));
			m_clUICommandManager.RegisterCommand(m_clInsertPictureBoxMenuItem, new AddNewCommand(this, typeof(PictureBox)));
			m_clUICommandManager.RegisterCommand(m_clInsertNavigationPageMenuItem, new AddNewCommand(this, typeof(NavigationPage)));
			m_clUICommandManager.RegisterCommand(m_clInsertNavigationButtonMenuItem, new AddNewCommand(this, typeof(NavigationButton)));
			m_clUICommandManager.RegisterCommand(m_clInsertThermostatMenuItem, new AddNewCommand(this, typeof(Thermostat)));
			m_clUICommandManager.RegisterCommand(m_clInsertTimerMenuItem, new AddNewCommand(this, typeof(Timer)));
			m_clUICommandManager.RegisterCommand(m_clInsertTimerChannelMenuItem, new AddNewCommand(this, typeof(TimerChannel)));
			m_clUICommandManager.RegisterCommand(m_clInsertTimerSwitchTimeMenuItem, new AddNewCommand(this, typeof(TimerSwitchTime)));
			m_clUICommandManager.RegisterCommand(m_clInsertAlarmModuleMenuItem, new AddNewCommand(this, typeof(AlarmModule)));
			m_clUICommandManager.RegisterCommand(m_clInsertAlarmMessageMenuItem, new AddNewCommand(this, typeof(AlarmMessage)));
			m_clUICommandManager.RegisterCommand(m_clInsertPresenceSimulationMenuItem, new AddNewCommand(this, typeof(PresenceSimulation)));
			m_clUICommandManager.RegisterCommand(m_clInsertPresenceSimulationChannelMenuItem, new AddNewCommand(this, typeof(PresenceSimulationChannel)));
			m_clUICommandManager.RegisterCommand(m_clInsertLogicGateMenuItem, new AddNewCommand(this, typeof(LogicGate)));
			m_clUICommandManager.RegisterCommand(m_clInsertLogicInputMenuItem, new AddNewCommand(this, typeof(LogicInput)));
			m_clUICommandManager.RegisterCommand(m_clInsertLogicOutputMenuItem, new AddNewCommand(this, typeof(LogicOutput)));
			m_clUICommandManager.RegisterCommand(m_clInsertSceneModuleMenuItem, new AddNewCommand(this, typeof(SceneModule)));
			m_clUICommandManager.RegisterCommand(m_clInsertSceneChannelMenuItem, new AddNewCommand(this, typeof(SceneChannel)));
			m_clUICommandManager.RegisterCommand(m_clInsertSceneMenuItem, new AddNewCommand(this, typeof(Scene)));
			m_clUICommandManager.RegisterCommand(m_clInsertLockModuleMenuItem, new AddNewCommand(this, typeof(LockModule)));
			m_clUICommandManager.RegisterCommand(m_clInsertUserMenuItem, new AddNewCommand(this, typeof(User)));
			
			m_clUICommandManager.RegisterPopup(m_clConfigurationMenu);
            m_clUICommandManager.RegisterCommand(m_clConfigurationTextsMenuItem, new ConfigurationTextResourceEditorCommand(this));
            // The image resource manager is chosen by property name and read through reflection.
            // Renaming that property on Device breaks both menu items.
            m_clUICommandManager.RegisterCommand(m_clConfigurationPicturesMenuItem, new ConfigurationImageResourceEditorCommand(this, m_clDevice, m_clDevice.GetType().GetProperty("PageImgResourceManager")));
            // Both picture items use the same command class; its Execute tells the editor which
            // kind it is by comparing the property name with SlideshowImgResourceManager.
            m_clUICommandManager.RegisterCommand(m_clConfigurationSlideshowMenuItem, new ConfigurationImageResourceEditorCommand(this, m_clDevice, m_clDevice.GetType().GetProperty("SlideshowImgResourceManager")));
			m_clUICommandManager.RegisterCommand(m_clConfigurationPasswordMenuItem, new ConfigurationPasswordCommand(this));
            m_clUICommandManager.RegisterCommand(m_clCheckConfigurationMenuItem, new ConfigurationCheckCommand(this));
			                                                         
            m_clUICommandManager.RegisterPopup(m_clDeviceMenu);
            // For the device read and write commands, the flag selects FTP transfer (true) or a
            // folder on a medium (false).
            m_clUICommandManager.RegisterCommand(m_clDeviceWriteMenuItem, new DeviceWriteCommand(this, false));
            m_clUICommandManager.RegisterCommand(m_clDeviceWriteFtpMenuItem, new DeviceWriteCommand(this, true));
            m_clUICommandManager.RegisterCommand(m_clDeviceReadMenuItem, new DeviceReadCommand(this, false));
            m_clUICommandManager.RegisterCommand(m_clDeviceReadFtpMenuItem, new DeviceReadCommand(this, true));
            m_clUICommandManager.RegisterCommand(m_clDeviceUnloadMenuItem, new DeviceUnloadCommand(this));
            m_clUICommandManager.RegisterCommand(m_clDeviceFirmwareUpdateMenuItem, new DeviceFirmwareUpdateCommand(this));
            m_clUICommandManager.RegisterCommand(m_clDeviceReadSystemStatusMenuItem, new DeviceReadSystemStatusCommand(this));

			m_clUICommandManager.RegisterPopup(m_clViewMenu);
			m_clUICommandManager.RegisterCommand(m_clViewPreviewMenuItem, new ViewPreviewCommand(this));
			// The menu item toggles the monitor, while the status panel registered at the end only
			// shows it.
			m_clUICommandManager.RegisterCommand(m_clViewResourceMonitorMenuItem, new ViewResourceMonitorCommand(this, ViewResourceMonitorCommand.Method.Toggle));
			m_clUICommandManager.RegisterCommand(m_clViewOptionsMenuItem, new ViewOptionsCommand(this));

			m_clUICommandManager.RegisterPopup(m_clHelpMenu);
			m_clUICommandManager.RegisterCommand(m_clHelpContentsMenuItem, new HelpContentsCommand(this));
			m_clUICommandManager.RegisterCommand(m_clHelpAboutMenuItem, new HelpAboutCommand(this));

			// The toolbar repeats a subset of the menu actions with command instances of its own.
			// The print button is bound to the preview variant, not to direct printing.
			m_clUICommandManager.RegisterCommand(m_clSaveToolBarButton, new FileSaveCommand(this));
			m_clUICommandManager.RegisterCommand(m_clPrintToolBarButton, new FilePrintCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clCopyToolBarButton, new EditCutCopyCommand(this, false));
			m_clUICommandManager.RegisterCommand(m_clCutToolBarButton, new EditCutCopyCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clPasteToolBarButton, new EditPasteCommand(this));
			m_clUICommandManager.RegisterCommand(m_clEditDeleteToolBarButton, new EditDeleteCommand(this));
			m_clUICommandManager.RegisterCommand(m_clEditUndoToolBarButton, new EditUndoRedoCommand(this, false));
			m_clUICommandManager.RegisterCommand(m_clEditRedoToolBarButton, new EditUndoRedoCommand(this, true));
			m_clUICommandManager.RegisterCommand(m_clFindToolBarButton, new EditFindCommand(this));
			m_clUICommandManager.RegisterCommand(m_clNewFunctionPageToolBarButton, new AddNewCommand(this, typeof(FunctionPage)));
			m_clUICommandManager.RegisterCommand(m_clNewContainerToolBarButton, new AddNewCommand(this, typeof(Container)));
			m_clUICommandManager.RegisterCommand(m_clNewFunctionButtonToolBarButton, new AddNewCommand(this, typeof(FunctionButton)));
			m_clUICommandManager.RegisterCommand(m_clNewBoolStateToolBarButton, new AddNewCommand(this, typeof(BoolState)));
			m_clUICommandManager.RegisterCommand(m_clNewValueStateToolBarButton, new AddNewCommand(this, typeof(ValueState)));
			m_clUICommandManager.RegisterCommand(m_clNewValueViewToolBarButton, new AddNewCommand(this, typeof(ValueView)));
			m_clUICommandManager.RegisterCommand(m_clNewValueSetToolBarButton, new AddNewCommand(this, typeof(ValueSet)));
			m_clUICommandManager.RegisterCommand(m_clNewPictureBoxToolBarButton, new AddNewCommand(this, typeof(PictureBox)));
			m_clUICommandManager.RegisterCommand(m_clOptionsToolBarButton, new ViewOptionsCommand(this));
			// The help button opens the help contents, the same action as the Help menu item.
			m_clUICommandManager.RegisterCommand(m_clHelpToolBarButton, new HelpContentsCommand(this));
			// Clicking the language panel opens the options dialog. The resource summary panel
			// only ever shows the monitor and never hides it.
			m_clUICommandManager.RegisterCommand(m_clCurrentLanguagePanel, new StatusBarCurrentLanguageCommand(this));
			m_clUICommandManager.RegisterCommand(m_clResMonSummaryPanel, new ViewResourceMonitorCommand(this, ViewResourceMonitorCommand.Method.Show));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; the preview proxy is disposed in
			// OnClosed.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.m_clMainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.m_clFileMenu = new System.Windows.Forms.MenuItem();
            this.m_clFileExportMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFileImportMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFileMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.m_clFileSaveMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFileMenuSeparator2 = new System.Windows.Forms.MenuItem();
            this.m_clFilePrintPreviewMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFilePrintMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFileMenuSeparator3 = new System.Windows.Forms.MenuItem();
            this.m_clFileSaveExitMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clFileExitMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditMenu = new System.Windows.Forms.MenuItem();
            this.m_clEditUndoMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditRedoMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.m_clEditCutMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditCopyMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditPasteMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditDeleteMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditMenuSeparator2 = new System.Windows.Forms.MenuItem();
            this.m_clEditFindMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clEditFindObjectMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertMenu = new System.Windows.Forms.MenuItem();
            this.m_clInsertFunctionPageMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertContainerMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertFunctionButtonMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertBoolStateMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertValueStateMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertValueViewMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertValueSetMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertThermostatControlMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertSwitchControlMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertPictureBoxMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.m_clInsertNavigationPageMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertNavigationButtonMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.m_clInsertThermostatMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertTimerMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertTimerChannelMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertTimerSwitchTimeMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertAlarmModuleMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertAlarmMessageMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertPresenceSimulationMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertPresenceSimulationChannelMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertLogicGateMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertLogicInputMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertLogicOutputMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertSceneModuleMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertSceneChannelMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertSceneMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertLockModuleMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clInsertUserMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationMenu = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationTextsMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationPicturesMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationSlideshowMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationPasswordMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clConfigurationMenuSeparator2 = new System.Windows.Forms.MenuItem();
            this.m_clCheckConfigurationMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceMenu = new System.Windows.Forms.MenuItem();
            this.m_clDeviceWriteMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceWriteFtpMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceFirmwareUpdateMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.m_clDeviceUnloadMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceMenuSeparator2 = new System.Windows.Forms.MenuItem();
            this.m_clDeviceReadMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceReadSystemStatusMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clDeviceReadFtpMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clViewMenu = new System.Windows.Forms.MenuItem();
            this.m_clViewPreviewMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clViewResourceMonitorMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clViewMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.m_clViewOptionsMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clHelpMenu = new System.Windows.Forms.MenuItem();
            this.m_clHelpContentsMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clHelpAboutMenuItem = new System.Windows.Forms.MenuItem();
            this.m_clStatusBar = new System.Windows.Forms.StatusBar();
            this.m_clDefaultPanel = new System.Windows.Forms.StatusBarPanel();
            this.m_clCurrentLanguagePanel = new System.Windows.Forms.StatusBarPanel();
            this.m_clResMonSummaryPanel = new System.Windows.Forms.StatusBarPanel();
            this.m_clToolBar = new System.Windows.Forms.ToolBar();
            this.m_clSaveToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clPrintToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clToolBarSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.m_clCopyToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clCutToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clPasteToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clEditDeleteToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clEditUndoToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clEditRedoToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clFindToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clToolBarSeparator2 = new System.Windows.Forms.ToolBarButton();
            this.m_clNewFunctionPageToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewContainerToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewFunctionButtonToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewBoolStateToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewValueStateToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewValueViewToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewValueSetToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clNewPictureBoxToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clToolBarSeparator3 = new System.Windows.Forms.ToolBarButton();
            this.m_clOptionsToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clHelpToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.m_clToolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_clPanelLeft = new System.Windows.Forms.Panel();
            this.m_clGroupAddressTree = new Ixlavik.TouchPanel2V20.UIControls.GroupAddressTreeControl();
            this.m_clSplitterHorizontalLeft = new System.Windows.Forms.Splitter();
            this.m_clElementTree = new Ixlavik.TouchPanel2V20.UIControls.ElementTreeControl();
            this.m_clSplitterVertical = new System.Windows.Forms.Splitter();
            this.m_clPanelRight = new System.Windows.Forms.Panel();
            this.m_clPropertyGrid = new Ixlavik.TouchPanel2V20.UIControls.PropertyViewControl();
            this.m_clSplitterHorizontalRight = new System.Windows.Forms.Splitter();
            this.m_clContextHelpView = new Ixlavik.TouchPanel2V20.UIControls.ContextHelpControl();
            this.m_clFileConvertMenuItem = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.m_clDefaultPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_clCurrentLanguagePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_clResMonSummaryPanel)).BeginInit();
            this.m_clPanelLeft.SuspendLayout();
            this.m_clPanelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_clMainMenu
            // 
            this.m_clMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clFileMenu,
            this.m_clEditMenu,
            this.m_clInsertMenu,
            this.m_clConfigurationMenu,
            this.m_clDeviceMenu,
            this.m_clViewMenu,
            this.m_clHelpMenu});
            // 
            // m_clFileMenu
            // 
            this.m_clFileMenu.Index = 0;
            this.m_clFileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clFileExportMenuItem,
            this.m_clFileImportMenuItem,
            this.m_clFileConvertMenuItem,
            this.m_clFileMenuSeparator1,
            this.m_clFileSaveMenuItem,
            this.m_clFileMenuSeparator2,
            this.m_clFilePrintPreviewMenuItem,
            this.m_clFilePrintMenuItem,
            this.m_clFileMenuSeparator3,
            this.m_clFileSaveExitMenuItem,
            this.m_clFileExitMenuItem});
            resources.ApplyResources(this.m_clFileMenu, "m_clFileMenu");
            // 
            // m_clFileExportMenuItem
            // 
            this.m_clFileExportMenuItem.Index = 0;
            resources.ApplyResources(this.m_clFileExportMenuItem, "m_clFileExportMenuItem");
            // 
            // m_clFileImportMenuItem
            // 
            this.m_clFileImportMenuItem.Index = 1;
            resources.ApplyResources(this.m_clFileImportMenuItem, "m_clFileImportMenuItem");
            // 
            // m_clFileMenuSeparator1
            // 
            this.m_clFileMenuSeparator1.Index = 3;
            resources.ApplyResources(this.m_clFileMenuSeparator1, "m_clFileMenuSeparator1");
            // 
            // m_clFileSaveMenuItem
            // 
            this.m_clFileSaveMenuItem.Index = 4;
            resources.ApplyResources(this.m_clFileSaveMenuItem, "m_clFileSaveMenuItem");
            // 
            // m_clFileMenuSeparator2
            // 
            this.m_clFileMenuSeparator2.Index = 5;
            resources.ApplyResources(this.m_clFileMenuSeparator2, "m_clFileMenuSeparator2");
            // 
            // m_clFilePrintPreviewMenuItem
            // 
            this.m_clFilePrintPreviewMenuItem.Index = 6;
            resources.ApplyResources(this.m_clFilePrintPreviewMenuItem, "m_clFilePrintPreviewMenuItem");
            // 
            // m_clFilePrintMenuItem
            // 
            this.m_clFilePrintMenuItem.Index = 7;
            resources.ApplyResources(this.m_clFilePrintMenuItem, "m_clFilePrintMenuItem");
            // 
            // m_clFileMenuSeparator3
            // 
            this.m_clFileMenuSeparator3.Index = 8;
            resources.ApplyResources(this.m_clFileMenuSeparator3, "m_clFileMenuSeparator3");
            // 
            // m_clFileSaveExitMenuItem
            // 
            this.m_clFileSaveExitMenuItem.Index = 9;
            resources.ApplyResources(this.m_clFileSaveExitMenuItem, "m_clFileSaveExitMenuItem");
            // 
            // m_clFileExitMenuItem
            // 
            this.m_clFileExitMenuItem.Index = 10;
            resources.ApplyResources(this.m_clFileExitMenuItem, "m_clFileExitMenuItem");
            // 
            // m_clEditMenu
            // 
            this.m_clEditMenu.Index = 1;
            this.m_clEditMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clEditUndoMenuItem,
            this.m_clEditRedoMenuItem,
            this.m_clEditMenuSeparator1,
            this.m_clEditCutMenuItem,
            this.m_clEditCopyMenuItem,
            this.m_clEditPasteMenuItem,
            this.m_clEditDeleteMenuItem,
            this.m_clEditMenuSeparator2,
            this.m_clEditFindMenuItem,
            this.m_clEditFindObjectMenuItem});
            resources.ApplyResources(this.m_clEditMenu, "m_clEditMenu");
            // 
            // m_clEditUndoMenuItem
            // 
            this.m_clEditUndoMenuItem.Index = 0;
            resources.ApplyResources(this.m_clEditUndoMenuItem, "m_clEditUndoMenuItem");
            // 
            // m_clEditRedoMenuItem
            // 
            this.m_clEditRedoMenuItem.Index = 1;
            resources.ApplyResources(this.m_clEditRedoMenuItem, "m_clEditRedoMenuItem");
            // 
            // m_clEditMenuSeparator1
            // 
            this.m_clEditMenuSeparator1.Index = 2;
            resources.ApplyResources(this.m_clEditMenuSeparator1, "m_clEditMenuSeparator1");
            // 
            // m_clEditCutMenuItem
            // 
            this.m_clEditCutMenuItem.Index = 3;
            resources.ApplyResources(this.m_clEditCutMenuItem, "m_clEditCutMenuItem");
            // 
            // m_clEditCopyMenuItem
            // 
            this.m_clEditCopyMenuItem.Index = 4;
            resources.ApplyResources(this.m_clEditCopyMenuItem, "m_clEditCopyMenuItem");
            // 
            // m_clEditPasteMenuItem
            // 
            this.m_clEditPasteMenuItem.Index = 5;
            resources.ApplyResources(this.m_clEditPasteMenuItem, "m_clEditPasteMenuItem");
            // 
            // m_clEditDeleteMenuItem
            // 
            this.m_clEditDeleteMenuItem.Index = 6;
            resources.ApplyResources(this.m_clEditDeleteMenuItem, "m_clEditDeleteMenuItem");
            // 
            // m_clEditMenuSeparator2
            // 
            this.m_clEditMenuSeparator2.Index = 7;
            resources.ApplyResources(this.m_clEditMenuSeparator2, "m_clEditMenuSeparator2");
            // 
            // m_clEditFindMenuItem
            // 
            this.m_clEditFindMenuItem.Index = 8;
            resources.ApplyResources(this.m_clEditFindMenuItem, "m_clEditFindMenuItem");
            // 
            // m_clEditFindObjectMenuItem
            // 
            this.m_clEditFindObjectMenuItem.Index = 9;
            resources.ApplyResources(this.m_clEditFindObjectMenuItem, "m_clEditFindObjectMenuItem");
            // 
            // m_clInsertMenu
            // 
            this.m_clInsertMenu.Index = 2;
            this.m_clInsertMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clInsertFunctionPageMenuItem,
            this.m_clInsertContainerMenuItem,
            this.m_clInsertFunctionButtonMenuItem,
            this.m_clInsertBoolStateMenuItem,
            this.m_clInsertValueStateMenuItem,
            this.m_clInsertValueViewMenuItem,
            this.m_clInsertValueSetMenuItem,
            this.m_clInsertThermostatControlMenuItem,
            this.m_clInsertSwitchControlMenuItem,
            this.m_clInsertPictureBoxMenuItem,
            this.menuItem9,
            this.m_clInsertNavigationPageMenuItem,
            this.m_clInsertNavigationButtonMenuItem,
            this.menuItem12,
            this.m_clInsertThermostatMenuItem,
            this.m_clInsertTimerMenuItem,
            this.m_clInsertTimerChannelMenuItem,
            this.m_clInsertTimerSwitchTimeMenuItem,
            this.m_clInsertAlarmModuleMenuItem,
            this.m_clInsertAlarmMessageMenuItem,
            this.m_clInsertPresenceSimulationMenuItem,
            this.m_clInsertPresenceSimulationChannelMenuItem,
            this.m_clInsertLogicGateMenuItem,
            this.m_clInsertLogicInputMenuItem,
            this.m_clInsertLogicOutputMenuItem,
            this.m_clInsertSceneModuleMenuItem,
            this.m_clInsertSceneChannelMenuItem,
            this.m_clInsertSceneMenuItem,
            this.m_clInsertLockModuleMenuItem,
            this.m_clInsertUserMenuItem});
            resources.ApplyResources(this.m_clInsertMenu, "m_clInsertMenu");
            // 
            // m_clInsertFunctionPageMenuItem
            // 
            this.m_clInsertFunctionPageMenuItem.Index = 0;
            resources.ApplyResources(this.m_clInsertFunctionPageMenuItem, "m_clInsertFunctionPageMenuItem");
            // 
            // m_clInsertContainerMenuItem
            // 
            this.m_clInsertContainerMenuItem.Index = 1;
            resources.ApplyResources(this.m_clInsertContainerMenuItem, "m_clInsertContainerMenuItem");
            // 
            // m_clInsertFunctionButtonMenuItem
            // 
            this.m_clInsertFunctionButtonMenuItem.Index = 2;
            resources.ApplyResources(this.m_clInsertFunctionButtonMenuItem, "m_clInsertFunctionButtonMenuItem");
            // 
            // m_clInsertBoolStateMenuItem
            // 
            this.m_clInsertBoolStateMenuItem.Index = 3;
            resources.ApplyResources(this.m_clInsertBoolStateMenuItem, "m_clInsertBoolStateMenuItem");
            // 
            // m_clInsertValueStateMenuItem
            // 
            this.m_clInsertValueStateMenuItem.Index = 4;
            resources.ApplyResources(this.m_clInsertValueStateMenuItem, "m_clInsertValueStateMenuItem");
            // 
            // m_clInsertValueViewMenuItem
            // 
            this.m_clInsertValueViewMenuItem.Index = 5;
            resources.ApplyResources(this.m_clInsertValueViewMenuItem, "m_clInsertValueViewMenuItem");
            // 
            // m_clInsertValueSetMenuItem
            // 
            this.m_clInsertValueSetMenuItem.Index = 6;
            resources.ApplyResources(this.m_clInsertValueSetMenuItem, "m_clInsertValueSetMenuItem");
            // 
            // m_clInsertThermostatControlMenuItem
            // 
            this.m_clInsertThermostatControlMenuItem.Index = 7;
            resources.ApplyResources(this.m_clInsertThermostatControlMenuItem, "m_clInsertThermostatControlMenuItem");
            // 
            // m_clInsertSwitchControlMenuItem
            // 
            this.m_clInsertSwitchControlMenuItem.Index = 8;
            resources.ApplyResources(this.m_clInsertSwitchControlMenuItem, "m_clInsertSwitchControlMenuItem");
            // 
            // m_clInsertPictureBoxMenuItem
            // 
            this.m_clInsertPictureBoxMenuItem.Index = 9;
            resources.ApplyResources(this.m_clInsertPictureBoxMenuItem, "m_clInsertPictureBoxMenuItem");
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 10;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            // 
            // m_clInsertNavigationPageMenuItem
            // 
            this.m_clInsertNavigationPageMenuItem.Index = 11;
            resources.ApplyResources(this.m_clInsertNavigationPageMenuItem, "m_clInsertNavigationPageMenuItem");
            // 
            // m_clInsertNavigationButtonMenuItem
            // 
            this.m_clInsertNavigationButtonMenuItem.Index = 12;
            resources.ApplyResources(this.m_clInsertNavigationButtonMenuItem, "m_clInsertNavigationButtonMenuItem");
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 13;
            resources.ApplyResources(this.menuItem12, "menuItem12");
            // 
            // m_clInsertThermostatMenuItem
            // 
            this.m_clInsertThermostatMenuItem.Index = 14;
            resources.ApplyResources(this.m_clInsertThermostatMenuItem, "m_clInsertThermostatMenuItem");
            // 
            // m_clInsertTimerMenuItem
            // 
            this.m_clInsertTimerMenuItem.Index = 15;
            resources.ApplyResources(this.m_clInsertTimerMenuItem, "m_clInsertTimerMenuItem");
            // 
            // m_clInsertTimerChannelMenuItem
            // 
            this.m_clInsertTimerChannelMenuItem.Index = 16;
            resources.ApplyResources(this.m_clInsertTimerChannelMenuItem, "m_clInsertTimerChannelMenuItem");
            // 
            // m_clInsertTimerSwitchTimeMenuItem
            // 
            this.m_clInsertTimerSwitchTimeMenuItem.Index = 17;
            resources.ApplyResources(this.m_clInsertTimerSwitchTimeMenuItem, "m_clInsertTimerSwitchTimeMenuItem");
            // 
            // m_clInsertAlarmModuleMenuItem
            // 
            this.m_clInsertAlarmModuleMenuItem.Index = 18;
            resources.ApplyResources(this.m_clInsertAlarmModuleMenuItem, "m_clInsertAlarmModuleMenuItem");
            // 
            // m_clInsertAlarmMessageMenuItem
            // 
            this.m_clInsertAlarmMessageMenuItem.Index = 19;
            resources.ApplyResources(this.m_clInsertAlarmMessageMenuItem, "m_clInsertAlarmMessageMenuItem");
            // 
            // m_clInsertPresenceSimulationMenuItem
            // 
            this.m_clInsertPresenceSimulationMenuItem.Index = 20;
            resources.ApplyResources(this.m_clInsertPresenceSimulationMenuItem, "m_clInsertPresenceSimulationMenuItem");
            // 
            // m_clInsertPresenceSimulationChannelMenuItem
            // 
            this.m_clInsertPresenceSimulationChannelMenuItem.Index = 21;
            resources.ApplyResources(this.m_clInsertPresenceSimulationChannelMenuItem, "m_clInsertPresenceSimulationChannelMenuItem");
            // 
            // m_clInsertLogicGateMenuItem
            // 
            this.m_clInsertLogicGateMenuItem.Index = 22;
            resources.ApplyResources(this.m_clInsertLogicGateMenuItem, "m_clInsertLogicGateMenuItem");
            // 
            // m_clInsertLogicInputMenuItem
            // 
            this.m_clInsertLogicInputMenuItem.Index = 23;
            resources.ApplyResources(this.m_clInsertLogicInputMenuItem, "m_clInsertLogicInputMenuItem");
            // 
            // m_clInsertLogicOutputMenuItem
            // 
            this.m_clInsertLogicOutputMenuItem.Index = 24;
            resources.ApplyResources(this.m_clInsertLogicOutputMenuItem, "m_clInsertLogicOutputMenuItem");
            // 
            // m_clInsertSceneModuleMenuItem
            // 
            this.m_clInsertSceneModuleMenuItem.Index = 25;
            resources.ApplyResources(this.m_clInsertSceneModuleMenuItem, "m_clInsertSceneModuleMenuItem");
            // 
            // m_clInsertSceneChannelMenuItem
            // 
            this.m_clInsertSceneChannelMenuItem.Index = 26;
            resources.ApplyResources(this.m_clInsertSceneChannelMenuItem, "m_clInsertSceneChannelMenuItem");
            // 
            // m_clInsertSceneMenuItem
            // 
            this.m_clInsertSceneMenuItem.Index = 27;
            resources.ApplyResources(this.m_clInsertSceneMenuItem, "m_clInsertSceneMenuItem");
            // 
            // m_clInsertLockModuleMenuItem
            // 
            this.m_clInsertLockModuleMenuItem.Index = 28;
            resources.ApplyResources(this.m_clInsertLockModuleMenuItem, "m_clInsertLockModuleMenuItem");
            // 
            // m_clInsertUserMenuItem
            // 
            this.m_clInsertUserMenuItem.Index = 29;
            resources.ApplyResources(this.m_clInsertUserMenuItem, "m_clInsertUserMenuItem");
            // 
            // m_clConfigurationMenu
            // 
            this.m_clConfigurationMenu.Index = 3;
            this.m_clConfigurationMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clConfigurationTextsMenuItem,
            this.m_clConfigurationPicturesMenuItem,
            this.m_clConfigurationSlideshowMenuItem,
            this.m_clConfigurationMenuSeparator1,
            this.m_clConfigurationPasswordMenuItem,
            this.m_clConfigurationMenuSeparator2,
            this.m_clCheckConfigurationMenuItem});
            resources.ApplyResources(this.m_clConfigurationMenu, "m_clConfigurationMenu");
            // 
            // m_clConfigurationTextsMenuItem
            // 
            this.m_clConfigurationTextsMenuItem.Index = 0;
            resources.ApplyResources(this.m_clConfigurationTextsMenuItem, "m_clConfigurationTextsMenuItem");
            // 
            // m_clConfigurationPicturesMenuItem
            // 
            this.m_clConfigurationPicturesMenuItem.Index = 1;
            resources.ApplyResources(this.m_clConfigurationPicturesMenuItem, "m_clConfigurationPicturesMenuItem");
            // 
            // m_clConfigurationSlideshowMenuItem
            // 
            this.m_clConfigurationSlideshowMenuItem.Index = 2;
            resources.ApplyResources(this.m_clConfigurationSlideshowMenuItem, "m_clConfigurationSlideshowMenuItem");
            // 
            // m_clConfigurationMenuSeparator1
            // 
            this.m_clConfigurationMenuSeparator1.Index = 3;
            resources.ApplyResources(this.m_clConfigurationMenuSeparator1, "m_clConfigurationMenuSeparator1");
            // 
            // m_clConfigurationPasswordMenuItem
            // 
            this.m_clConfigurationPasswordMenuItem.Index = 4;
            resources.ApplyResources(this.m_clConfigurationPasswordMenuItem, "m_clConfigurationPasswordMenuItem");
            // 
            // m_clConfigurationMenuSeparator2
            // 
            this.m_clConfigurationMenuSeparator2.Index = 5;
            resources.ApplyResources(this.m_clConfigurationMenuSeparator2, "m_clConfigurationMenuSeparator2");
            // 
            // m_clCheckConfigurationMenuItem
            // 
            this.m_clCheckConfigurationMenuItem.Index = 6;
            resources.ApplyResources(this.m_clCheckConfigurationMenuItem, "m_clCheckConfigurationMenuItem");
            // 
            // m_clDeviceMenu
            // 
            this.m_clDeviceMenu.Index = 4;
            this.m_clDeviceMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clDeviceWriteMenuItem,
            this.m_clDeviceWriteFtpMenuItem,
            this.m_clDeviceFirmwareUpdateMenuItem,
            this.m_clDeviceMenuSeparator1,
            this.m_clDeviceUnloadMenuItem,
            this.m_clDeviceMenuSeparator2,
            this.m_clDeviceReadMenuItem,
            this.m_clDeviceReadSystemStatusMenuItem,
            this.m_clDeviceReadFtpMenuItem});
            resources.ApplyResources(this.m_clDeviceMenu, "m_clDeviceMenu");
            // 
            // m_clDeviceWriteMenuItem
            // 
            this.m_clDeviceWriteMenuItem.Index = 0;
            resources.ApplyResources(this.m_clDeviceWriteMenuItem, "m_clDeviceWriteMenuItem");
            // 
            // m_clDeviceWriteFtpMenuItem
            // 
            this.m_clDeviceWriteFtpMenuItem.Index = 1;
            resources.ApplyResources(this.m_clDeviceWriteFtpMenuItem, "m_clDeviceWriteFtpMenuItem");
            // 
            // m_clDeviceFirmwareUpdateMenuItem
            // 
            this.m_clDeviceFirmwareUpdateMenuItem.Index = 2;
            resources.ApplyResources(this.m_clDeviceFirmwareUpdateMenuItem, "m_clDeviceFirmwareUpdateMenuItem");
            // 
            // m_clDeviceMenuSeparator1
            // 
            this.m_clDeviceMenuSeparator1.Index = 3;
            resources.ApplyResources(this.m_clDeviceMenuSeparator1, "m_clDeviceMenuSeparator1");
            // 
            // m_clDeviceUnloadMenuItem
            // 
            this.m_clDeviceUnloadMenuItem.Index = 4;
            resources.ApplyResources(this.m_clDeviceUnloadMenuItem, "m_clDeviceUnloadMenuItem");
            // 
            // m_clDeviceMenuSeparator2
            // 
            this.m_clDeviceMenuSeparator2.Index = 5;
            resources.ApplyResources(this.m_clDeviceMenuSeparator2, "m_clDeviceMenuSeparator2");
            // 
            // m_clDeviceReadMenuItem
            // 
            this.m_clDeviceReadMenuItem.Index = 6;
            resources.ApplyResources(this.m_clDeviceReadMenuItem, "m_clDeviceReadMenuItem");
            // 
            // m_clDeviceReadSystemStatusMenuItem
            // 
            this.m_clDeviceReadSystemStatusMenuItem.Index = 7;
            resources.ApplyResources(this.m_clDeviceReadSystemStatusMenuItem, "m_clDeviceReadSystemStatusMenuItem");
            // 
            // m_clDeviceReadFtpMenuItem
            // 
            this.m_clDeviceReadFtpMenuItem.Index = 8;
            resources.ApplyResources(this.m_clDeviceReadFtpMenuItem, "m_clDeviceReadFtpMenuItem");
            // 
            // m_clViewMenu
            // 
            this.m_clViewMenu.Index = 5;
            this.m_clViewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clViewPreviewMenuItem,
            this.m_clViewResourceMonitorMenuItem,
            this.m_clViewMenuSeparator1,
            this.m_clViewOptionsMenuItem});
            resources.ApplyResources(this.m_clViewMenu, "m_clViewMenu");
            // 
            // m_clViewPreviewMenuItem
            // 
            this.m_clViewPreviewMenuItem.Index = 0;
            resources.ApplyResources(this.m_clViewPreviewMenuItem, "m_clViewPreviewMenuItem");
            // 
            // m_clViewResourceMonitorMenuItem
            // 
            this.m_clViewResourceMonitorMenuItem.Index = 1;
            resources.ApplyResources(this.m_clViewResourceMonitorMenuItem, "m_clViewResourceMonitorMenuItem");
            // 
            // m_clViewMenuSeparator1
            // 
            this.m_clViewMenuSeparator1.Index = 2;
            resources.ApplyResources(this.m_clViewMenuSeparator1, "m_clViewMenuSeparator1");
            // 
            // m_clViewOptionsMenuItem
            // 
            this.m_clViewOptionsMenuItem.Index = 3;
            resources.ApplyResources(this.m_clViewOptionsMenuItem, "m_clViewOptionsMenuItem");
            // 
            // m_clHelpMenu
            // 
            this.m_clHelpMenu.Index = 6;
            this.m_clHelpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_clHelpContentsMenuItem,
            this.m_clHelpAboutMenuItem});
            resources.ApplyResources(this.m_clHelpMenu, "m_clHelpMenu");
            // 
            // m_clHelpContentsMenuItem
            // 
            this.m_clHelpContentsMenuItem.Index = 0;
            resources.ApplyResources(this.m_clHelpContentsMenuItem, "m_clHelpContentsMenuItem");
            // 
            // m_clHelpAboutMenuItem
            // 
            this.m_clHelpAboutMenuItem.Index = 1;
            resources.ApplyResources(this.m_clHelpAboutMenuItem, "m_clHelpAboutMenuItem");
            // 
            // m_clStatusBar
            // 
            resources.ApplyResources(this.m_clStatusBar, "m_clStatusBar");
            this.m_clStatusBar.Name = "m_clStatusBar";
            this.m_clStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.m_clDefaultPanel,
            this.m_clCurrentLanguagePanel,
            this.m_clResMonSummaryPanel});
            this.m_clStatusBar.ShowPanels = true;
            this.m_clStatusBar.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.OnStatusBarDrawItem);
            this.m_clStatusBar.Resize += new System.EventHandler(this.FormResize);
            // 
            // m_clDefaultPanel
            // 
            this.m_clDefaultPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.m_clDefaultPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            resources.ApplyResources(this.m_clDefaultPanel, "m_clDefaultPanel");
            // 
            // m_clCurrentLanguagePanel
            // 
            resources.ApplyResources(this.m_clCurrentLanguagePanel, "m_clCurrentLanguagePanel");
            // 
            // m_clResMonSummaryPanel
            // 
            resources.ApplyResources(this.m_clResMonSummaryPanel, "m_clResMonSummaryPanel");
            this.m_clResMonSummaryPanel.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
            // 
            // m_clToolBar
            // 
            resources.ApplyResources(this.m_clToolBar, "m_clToolBar");
            this.m_clToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.m_clSaveToolBarButton,
            this.m_clPrintToolBarButton,
            this.m_clToolBarSeparator1,
            this.m_clCopyToolBarButton,
            this.m_clCutToolBarButton,
            this.m_clPasteToolBarButton,
            this.m_clEditDeleteToolBarButton,
            this.m_clEditUndoToolBarButton,
            this.m_clEditRedoToolBarButton,
            this.m_clFindToolBarButton,
            this.m_clToolBarSeparator2,
            this.m_clNewFunctionPageToolBarButton,
            this.m_clNewContainerToolBarButton,
            this.m_clNewFunctionButtonToolBarButton,
            this.m_clNewBoolStateToolBarButton,
            this.m_clNewValueStateToolBarButton,
            this.m_clNewValueViewToolBarButton,
            this.m_clNewValueSetToolBarButton,
            this.m_clNewPictureBoxToolBarButton,
            this.m_clToolBarSeparator3,
            this.m_clOptionsToolBarButton,
            this.m_clHelpToolBarButton});
            this.m_clToolBar.ImageList = this.m_clToolbarImageList;
            this.m_clToolBar.Name = "m_clToolBar";
            // 
            // m_clSaveToolBarButton
            // 
            resources.ApplyResources(this.m_clSaveToolBarButton, "m_clSaveToolBarButton");
            this.m_clSaveToolBarButton.Name = "m_clSaveToolBarButton";
            // 
            // m_clPrintToolBarButton
            // 
            resources.ApplyResources(this.m_clPrintToolBarButton, "m_clPrintToolBarButton");
            this.m_clPrintToolBarButton.Name = "m_clPrintToolBarButton";
            // 
            // m_clToolBarSeparator1
            // 
            this.m_clToolBarSeparator1.Name = "m_clToolBarSeparator1";
            this.m_clToolBarSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // m_clCopyToolBarButton
            // 
            resources.ApplyResources(this.m_clCopyToolBarButton, "m_clCopyToolBarButton");
            this.m_clCopyToolBarButton.Name = "m_clCopyToolBarButton";
            // 
            // m_clCutToolBarButton
            // 
            resources.ApplyResources(this.m_clCutToolBarButton, "m_clCutToolBarButton");
            this.m_clCutToolBarButton.Name = "m_clCutToolBarButton";
            // 
            // m_clPasteToolBarButton
            // 
            resources.ApplyResources(this.m_clPasteToolBarButton, "m_clPasteToolBarButton");
            this.m_clPasteToolBarButton.Name = "m_clPasteToolBarButton";
            // 
            // m_clEditDeleteToolBarButton
            // 
            resources.ApplyResources(this.m_clEditDeleteToolBarButton, "m_clEditDeleteToolBarButton");
            this.m_clEditDeleteToolBarButton.Name = "m_clEditDeleteToolBarButton";
            // 
            // m_clEditUndoToolBarButton
            // 
            resources.ApplyResources(this.m_clEditUndoToolBarButton, "m_clEditUndoToolBarButton");
            this.m_clEditUndoToolBarButton.Name = "m_clEditUndoToolBarButton";
            // 
            // m_clEditRedoToolBarButton
            // 
            resources.ApplyResources(this.m_clEditRedoToolBarButton, "m_clEditRedoToolBarButton");
            this.m_clEditRedoToolBarButton.Name = "m_clEditRedoToolBarButton";
            // 
            // m_clFindToolBarButton
            // 
            resources.ApplyResources(this.m_clFindToolBarButton, "m_clFindToolBarButton");
            this.m_clFindToolBarButton.Name = "m_clFindToolBarButton";
            // 
            // m_clToolBarSeparator2
            // 
            this.m_clToolBarSeparator2.Name = "m_clToolBarSeparator2";
            this.m_clToolBarSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // m_clNewFunctionPageToolBarButton
            // 
            resources.ApplyResources(this.m_clNewFunctionPageToolBarButton, "m_clNewFunctionPageToolBarButton");
            this.m_clNewFunctionPageToolBarButton.Name = "m_clNewFunctionPageToolBarButton";
            // 
            // m_clNewContainerToolBarButton
            // 
            resources.ApplyResources(this.m_clNewContainerToolBarButton, "m_clNewContainerToolBarButton");
            this.m_clNewContainerToolBarButton.Name = "m_clNewContainerToolBarButton";
            // 
            // m_clNewFunctionButtonToolBarButton
            // 
            resources.ApplyResources(this.m_clNewFunctionButtonToolBarButton, "m_clNewFunctionButtonToolBarButton");
            this.m_clNewFunctionButtonToolBarButton.Name = "m_clNewFunctionButtonToolBarButton";
            // 
            // m_clNewBoolStateToolBarButton
            // 
            resources.ApplyResources(this.m_clNewBoolStateToolBarButton, "m_clNewBoolStateToolBarButton");
            this.m_clNewBoolStateToolBarButton.Name = "m_clNewBoolStateToolBarButton";
            // 
            // m_clNewValueStateToolBarButton
            // 
            resources.ApplyResources(this.m_clNewValueStateToolBarButton, "m_clNewValueStateToolBarButton");
            this.m_clNewValueStateToolBarButton.Name = "m_clNewValueStateToolBarButton";
            // 
            // m_clNewValueViewToolBarButton
            // 
            resources.ApplyResources(this.m_clNewValueViewToolBarButton, "m_clNewValueViewToolBarButton");
            this.m_clNewValueViewToolBarButton.Name = "m_clNewValueViewToolBarButton";
            // 
            // m_clNewValueSetToolBarButton
            // 
            resources.ApplyResources(this.m_clNewValueSetToolBarButton, "m_clNewValueSetToolBarButton");
            this.m_clNewValueSetToolBarButton.Name = "m_clNewValueSetToolBarButton";
            // 
            // m_clNewPictureBoxToolBarButton
            // 
            resources.ApplyResources(this.m_clNewPictureBoxToolBarButton, "m_clNewPictureBoxToolBarButton");
            this.m_clNewPictureBoxToolBarButton.Name = "m_clNewPictureBoxToolBarButton";
            // 
            // m_clToolBarSeparator3
            // 
            this.m_clToolBarSeparator3.Name = "m_clToolBarSeparator3";
            this.m_clToolBarSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // m_clOptionsToolBarButton
            // 
            resources.ApplyResources(this.m_clOptionsToolBarButton, "m_clOptionsToolBarButton");
            this.m_clOptionsToolBarButton.Name = "m_clOptionsToolBarButton";
            // 
            // m_clHelpToolBarButton
            // 
            resources.ApplyResources(this.m_clHelpToolBarButton, "m_clHelpToolBarButton");
            this.m_clHelpToolBarButton.Name = "m_clHelpToolBarButton";
            // 
            // m_clToolbarImageList
            // 
            this.m_clToolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_clToolbarImageList.ImageStream")));
            this.m_clToolbarImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.m_clToolbarImageList.Images.SetKeyName(0, "");
            this.m_clToolbarImageList.Images.SetKeyName(1, "");
            this.m_clToolbarImageList.Images.SetKeyName(2, "");
            this.m_clToolbarImageList.Images.SetKeyName(3, "");
            this.m_clToolbarImageList.Images.SetKeyName(4, "");
            this.m_clToolbarImageList.Images.SetKeyName(5, "");
            this.m_clToolbarImageList.Images.SetKeyName(6, "");
            this.m_clToolbarImageList.Images.SetKeyName(7, "");
            this.m_clToolbarImageList.Images.SetKeyName(8, "");
            this.m_clToolbarImageList.Images.SetKeyName(9, "");
            this.m_clToolbarImageList.Images.SetKeyName(10, "");
            this.m_clToolbarImageList.Images.SetKeyName(11, "");
            this.m_clToolbarImageList.Images.SetKeyName(12, "");
            this.m_clToolbarImageList.Images.SetKeyName(13, "");
            this.m_clToolbarImageList.Images.SetKeyName(14, "");
            this.m_clToolbarImageList.Images.SetKeyName(15, "");
            this.m_clToolbarImageList.Images.SetKeyName(16, "");
            this.m_clToolbarImageList.Images.SetKeyName(17, "");
            this.m_clToolbarImageList.Images.SetKeyName(18, "");
            // 
            // m_clPanelLeft
            // 
            this.m_clPanelLeft.Controls.Add(this.m_clGroupAddressTree);
            this.m_clPanelLeft.Controls.Add(this.m_clSplitterHorizontalLeft);
            this.m_clPanelLeft.Controls.Add(this.m_clElementTree);
            resources.ApplyResources(this.m_clPanelLeft, "m_clPanelLeft");
            this.m_clPanelLeft.Name = "m_clPanelLeft";
            // 
            // m_clGroupAddressTree
            // 
            this.m_clGroupAddressTree.AllowDrop = true;
            this.m_clGroupAddressTree.Device = null;
            resources.ApplyResources(this.m_clGroupAddressTree, "m_clGroupAddressTree");
            this.m_clGroupAddressTree.DropInsertBefore = null;
            this.m_clGroupAddressTree.DropTarget = null;
            this.m_clGroupAddressTree.HideSelection = false;
            this.m_clGroupAddressTree.ItemHeight = 16;
            this.m_clGroupAddressTree.Name = "m_clGroupAddressTree";
            // 
            // m_clSplitterHorizontalLeft
            // 
            resources.ApplyResources(this.m_clSplitterHorizontalLeft, "m_clSplitterHorizontalLeft");
            this.m_clSplitterHorizontalLeft.Name = "m_clSplitterHorizontalLeft";
            this.m_clSplitterHorizontalLeft.TabStop = false;
            this.m_clSplitterHorizontalLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterHorizontalLeftMoved);
            // 
            // m_clElementTree
            // 
            this.m_clElementTree.AllowDrop = true;
            this.m_clElementTree.Device = null;
            resources.ApplyResources(this.m_clElementTree, "m_clElementTree");
            this.m_clElementTree.DropInsertBefore = null;
            this.m_clElementTree.DropTarget = null;
            this.m_clElementTree.HideSelection = false;
            this.m_clElementTree.ItemHeight = 16;
            this.m_clElementTree.Name = "m_clElementTree";
            this.m_clElementTree.SelectedElement = null;
            // 
            // m_clSplitterVertical
            // 
            resources.ApplyResources(this.m_clSplitterVertical, "m_clSplitterVertical");
            this.m_clSplitterVertical.Name = "m_clSplitterVertical";
            this.m_clSplitterVertical.TabStop = false;
            this.m_clSplitterVertical.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterVerticalMoved);
            // 
            // m_clPanelRight
            // 
            this.m_clPanelRight.Controls.Add(this.m_clPropertyGrid);
            this.m_clPanelRight.Controls.Add(this.m_clSplitterHorizontalRight);
            this.m_clPanelRight.Controls.Add(this.m_clContextHelpView);
            resources.ApplyResources(this.m_clPanelRight, "m_clPanelRight");
            this.m_clPanelRight.Name = "m_clPanelRight";
            // 
            // m_clPropertyGrid
            // 
            this.m_clPropertyGrid.Device = null;
            resources.ApplyResources(this.m_clPropertyGrid, "m_clPropertyGrid");
            this.m_clPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_clPropertyGrid.Name = "m_clPropertyGrid";
            this.m_clPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.m_clPropertyGrid.ToolbarVisible = false;
            // 
            // m_clSplitterHorizontalRight
            // 
            resources.ApplyResources(this.m_clSplitterHorizontalRight, "m_clSplitterHorizontalRight");
            this.m_clSplitterHorizontalRight.Name = "m_clSplitterHorizontalRight";
            this.m_clSplitterHorizontalRight.TabStop = false;
            // 
            // m_clContextHelpView
            // 
            this.m_clContextHelpView.DefaultTopic = "Default";
            resources.ApplyResources(this.m_clContextHelpView, "m_clContextHelpView");
            this.m_clContextHelpView.HelpFilePath = null;
            this.m_clContextHelpView.Name = "m_clContextHelpView";
            // 
            // m_clFileConvertMenuItem
            // 
            this.m_clFileConvertMenuItem.Index = 2;
            resources.ApplyResources(this.m_clFileConvertMenuItem, "m_clFileConvertMenuItem");
            // 
            // MainWindow
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_clPanelRight);
            this.Controls.Add(this.m_clSplitterVertical);
            this.Controls.Add(this.m_clPanelLeft);
            this.Controls.Add(this.m_clToolBar);
            this.Controls.Add(this.m_clStatusBar);
            this.Menu = this.m_clMainMenu;
            this.MinimizeBox = false;
            this.Name = "MainWindow";
            this.Activated += new System.EventHandler(this.OnActivated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Closed += new System.EventHandler(this.OnClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_clDefaultPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_clCurrentLanguagePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_clResMonSummaryPanel)).EndInit();
            this.m_clPanelLeft.ResumeLayout(false);
            this.m_clPanelRight.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Both trees feed the one property grid, so the latest selection in either tree wins.
		/// </summary>
		private void ElementTreeSelectionChanged(object clSender, ElementTreeControl.SelectionChangedEventArgs clArgs)
		{
			// Whatever object the element tree reports becomes the grid's selection, with no type
			// check.
			m_clPropertyGrid.SelectedObject = clArgs.Object;
		}

		/// <summary>
		/// The selected group address replaces whatever the element tree had put into the grid.
		/// </summary>
		private void GroupAddressTreeSelectionChanged(object clSender, GroupAddressTreeControl.SelectionChangedEventArgs clArgs)
		{
			m_clPropertyGrid.SelectedObject = clArgs.GroupAddress;
		}

		/// <summary>
		/// Searches the active tree from its current selection. Without a hit, it searches the
		/// other tree from the top and focuses it. With neither tree focused, the element tree is
		/// searched from the top.
		/// </summary>
		private void Find(object sender, FindDialog.FindEventArgs args)
		{
			TreeViewEx clTreeViewEx;
			TreeNode clCurrentNode = null;
			// ActivePane climbs out of splitters, so focus inside either tree is recognised here.
			Control clControl = this.ActivePane;
			if (clControl == m_clElementTree)
			{
				clTreeViewEx = m_clElementTree;
				clCurrentNode = m_clElementTree.SelectedNode;
			}
			else if (clControl == m_clGroupAddressTree)
			{
				clTreeViewEx = m_clGroupAddressTree;
				clCurrentNode = m_clGroupAddressTree.SelectedNode;
			}
			else
			{
				clTreeViewEx = m_clElementTree;
				clCurrentNode = null;
			}
			// The search starts from the current node, which is null when neither tree is active.
			// Example: the group address tree is focused and nothing matches after its selection;
			// the element tree is then searched from its top, and a hit there moves focus to it.
			TreeNode clResultNode = clTreeViewEx.Find(clCurrentNode, args);
			if (clResultNode == null)
			{
				// Nix gefunden. Jetzt im anderen tree (und von oben) probieren
				if (clTreeViewEx == m_clElementTree)
				{
					clTreeViewEx = m_clGroupAddressTree;
				}
				else
				{
					clTreeViewEx = m_clElementTree;
				}
				// A null start node makes the other tree search from its top.
				clResultNode = clTreeViewEx.Find(null, args);
				if (clResultNode != null)
				{
					this.ActivePane = clTreeViewEx;
				}
			}
			// When neither tree has a match, the selection and focus stay as they were and no
			// message appears.
			if (clResultNode != null)
			{
				clTreeViewEx.SelectedNode = clResultNode;
				clResultNode.EnsureVisible();
			}
		}

		/// <summary>
		/// Handler for the proxy's SelectionChanged event, attached when ViewPreviewCommand creates
		/// the proxy. The page reference is resolved through the device's Root, and the element
		/// tree then selects that page together with the element from the event.
		/// </summary>
		public void PreviewSelectionChanged(object sender, PreviewProxy.SelectionChangedEventArgs e)
		{
			// Selections in the preview that carry no page are ignored.
			if (e.PageRef != null && !e.PageRef.IsEmpty)
			{
				Page clPage = m_clDevice.Root.GetPage(e.PageRef);
				m_clElementTree.SetSelectedPageAndElement(clPage, e.Element);
			}
		}

		#region Private members

		/// <summary>Returns the top-level active pane</summary>
		private Control ActivePane
		{
			get
			{
				Control clPane = this.ActiveControl;
				// Returns the focused control, or the ancestor reached by climbing while the
				// parent is a Splitter other than the form. Commands compare the result with the
				// two trees and the property grid.
				while (clPane != null && clPane.Parent != this && clPane.Parent is Splitter)
				{
					clPane = clPane.Parent;
				}
				return clPane;
			}
			// Setting it makes the control the form's active control; Find uses this to move focus
			// to the tree where it found a match.
			set
			{
				this.ActiveControl = value;
			}
		}

		/// <summary>
		/// A device with a single language whose code is empty counts as new, and only then does
		/// the user pick the primary language. Returns false only when that dialog is cancelled.
		/// </summary>
		public static bool PromptPrimaryLanguage(Device clDevice, IWin32Window clOwnerWnd)
		{
			// Example: a device whose text resources hold one language with an empty code opens
			// the dialog; a device with one language "de", or with two languages, returns true at
			// once.
			if (clDevice.TextResourceManager.LanguageCount == 1 &&
				clDevice.TextResourceManager.GetLanguageCode(0).Length == 0)
			{ // Neues Device => Primäre Sprache einstellen
				using (AddLanguageDialog clDlg = new AddLanguageDialog())
				{
					// The dialog is put into primary-language mode and is offered only the
					// language folders found next to the executable.
					clDlg.LanguageDialogStyle = LanguageDialogStyle.PrimaryLanguageSelection;
					ArrayList al = new ArrayList();
					// The executable's folder is found the same way as in the constructor:
					// CodeBase is turned into a local path and its directory taken.
					string strBaseDir = Assembly.GetExecutingAssembly().CodeBase;
					if (strBaseDir.StartsWith("file:///"))
					{
						strBaseDir = new Uri(strBaseDir).LocalPath;
					}
					strBaseDir = Path.GetDirectoryName(strBaseDir);
					// Every two-character subfolder next to the executable, such as "en" or "de",
					// is offered as a language.
					string [] astrLanguageDirs = Directory.GetDirectories(strBaseDir, "??");
					foreach (string strLangDir in astrLanguageDirs)
					{
						al.Add(Path.GetFileName(strLangDir));
					}
					clDlg.IncludeLanguages(al);
					// Without an owner (the main window is not shown yet), the dialog gets its own
					// taskbar button.
					if (clOwnerWnd == null)
					{
						clDlg.ShowInTaskbar = true;
					}
					// When called from OnLoad, a null owner is passed through, because the main
					// window is not visible yet.
					if (clDlg.ShowDialog(clOwnerWnd) != DialogResult.OK)
					{
						return false;
					}

					// Language slot 0 receives the chosen code and name. With the code no longer
					// empty, any later call returns true without asking.
					clDevice.TextResourceManager.SetLanguageCode(0, clDlg.LanguageCode);
					clDevice.TextResourceManager.SetLanguageName(0, clDlg.LanguageName);
				}
			}
			return true;
		}

		/// <summary>
		/// Called after the options dialog has changed the display language.
		/// </summary>
		public void UpdateAfterDisplayLanguageChange()
		{
			// Only the property grid is redrawn here; the menus, trees and status bar are not
			// touched.
			m_clPropertyGrid.Refresh();
		}
		
		#endregion

		#region Event handler methods
		/// <summary>
		/// Runs once when the form loads. It checks the device, prepares it for editing, hooks the
		/// idle and device events and then restores the stored layout. The splitter flag is set
		/// only at the end, so none of the restoring steps rewrites the stored ratios.
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
			// Registered first so that failures during the rest of loading already reach the
			// exception dialog.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnUIThreadException);

			// Primäre Sprache einstellen:
			if (m_clDevice == null)
			{
				// A missing device closes the window with emergency exit set, so no save prompt
				// follows.
				this.DialogResult = DialogResult.Cancel;
				m_boEmergencyExit = true;
				this.Close();
				return;
			}

			// A cancelled language choice ends the session the same way as a missing device,
			// without a save prompt.
			if (!PromptPrimaryLanguage(m_clDevice, null))
			{
				this.DialogResult = DialogResult.Cancel;
				m_boEmergencyExit = true;
				this.Close();
				return;
			}

			// If the device was just created in Configuration Builder we must initialize all texts
			// as system texts such that the system is able to identify them:
			if (m_clDevice.InitFirstTime)
			{
				m_clDevice.Root.GeneralSettings.InitializeAllTexts();
				m_clDevice.TextResourceManager.SetSystemTextMark();
			}

			// Alle Captions aller Elemente holen:
			GetAllCaptions(m_clDevice.Root);

			// Undo-Manager einrichten:
			if (m_clDevice.UndoManager != null)
			{
				// Cleared after the captions are initialised, so any undo units recorded while
				// loading are dropped and the first user action becomes the first undo step.
				m_clDevice.UndoManager.Clear();
				m_clDevice.UndoManager.Enabled = true;
			}

			// Both handlers are removed again in OnClosed.
			Application.Idle += new EventHandler(OnIdle);
			// The device raises this before it removes associations, and the handler lets the user
			// veto the removal.
			m_clDevice.PreDeleteAssociations += new Device.PreDeleteAssociationsEventHandler(PreDeleteAssociations);

			// The element tree starts with focus, so the focus-dependent commands and the help
			// view begin from it.
			this.ActiveControl = m_clElementTree;

			// Restore splitter:
			m_sdwSplitterVerticalRatio = (int)GlobalUserSettings.Get("Splitter", 0);
			// A stored ratio of 0 means none was saved; the designer's splitter position is then
			// converted into a ratio, provided the client width is known.
			if (m_sdwSplitterVerticalRatio == 0)
			{
				// Loaded from an image? --> calculate ratio
				if (this.ClientRectangle.Width != 0)
				{
					// Splitter ratios are stored in thousandths of the client size so they survive
					// a resize. A SplitPosition of 300 on a 1200-pixel-wide client gives 250;
					// after a resize to 1600 pixels the splitter goes to 400. A ratio of 0 means
					// "not set", so a stored 0 is never applied.
					m_sdwSplitterVerticalRatio = 1000 * m_clSplitterVertical.SplitPosition / this.ClientRectangle.Width;
				}
			}
			m_sdwSplitterHorizontalLeftRatio = (int)GlobalUserSettings.Get("SplitterL", 0);
			if (m_sdwSplitterHorizontalLeftRatio == 0)
			{
				// Loaded from an image? --> calculate ratio
				if (m_clPanelLeft.ClientRectangle.Height != 0)
				{
					// Example: a designer position of 200 in a left panel 800 pixels high gives a
					// ratio of 250.
					m_sdwSplitterHorizontalLeftRatio = 1000 * m_clSplitterHorizontalLeft.SplitPosition / m_clPanelLeft.ClientRectangle.Height;
				}
			}
			// The right splitter is stored and restored in pixels, so it keeps its absolute
			// position whatever the window size.
			m_sdwSplitterHorizontalRight = (int)GlobalUserSettings.Get("SplitterR", 0);

			// Restore position of window itself:
			int sdwWidth = (int)GlobalUserSettings.Get("Width", 0);
			// Width and height default to 0, which never exceeds the current size, so on a first
			// start the window keeps its designer size.
			int sdwHeight = (int)GlobalUserSettings.Get("Height", 0);
			// The stored size is used only when it exceeds the designer default in either
			// dimension. Each dimension is then at least the default and at most the screen's
			// working area. Example: stored 2000x900, default 1024x768, working area 1920x1040
			// gives 1920x900.
			if (sdwWidth > this.Width || sdwHeight > this.Height)
			{
				// Wenn die gespeicherten Werte größer sind als die Werkseinstellungen
				// dann probieren wir sie zu verwenden:
				sdwWidth = Math.Max(sdwWidth, this.Width);
				sdwHeight = Math.Max(sdwHeight, this.Height);
				Screen clScreen = Screen.FromControl(this);
				sdwWidth = Math.Min(sdwWidth, clScreen.WorkingArea.Width);
				sdwHeight = Math.Min(sdwHeight, clScreen.WorkingArea.Height);
				this.Width = sdwWidth;
				this.Height = sdwHeight;
				// If the enlarged window now runs past the working area, it is shifted left or up
				// by the overflow.
				if (this.Right > clScreen.WorkingArea.Width)
				{
					this.Left = this.Left - (this.Right - clScreen.WorkingArea.Width);
				}
				if (this.Bottom > clScreen.WorkingArea.Height)
				{
					this.Top = this.Top - (this.Bottom - clScreen.WorkingArea.Height);
				}
			}
			int sdwLeft = (int)GlobalUserSettings.Get("Left", -1);
			int sdwTop = (int)GlobalUserSettings.Get("Top", -1);
			// -1 marks a coordinate that was never stored. Each coordinate is applied on its own,
			// and only if the window would still end inside the working area in that direction.
			if (sdwLeft >= 0 && sdwTop >= 0)
			{
				// The screen is chosen from the stored rectangle, so a window saved on a second
				// monitor returns there if it still fits. Example: a stored Left of 100 with a
				// width of 1024 on a working area whose right edge is 1920 gives 1124, which is
				// below 1920, so Left is applied.
				Screen clScreen = Screen.FromRectangle(new Rectangle(sdwLeft, sdwTop, this.Width, this.Height));
				if (sdwLeft + this.Width < clScreen.WorkingArea.Right)
				{
					this.Left = sdwLeft;
				}
				if (sdwTop + this.Height < clScreen.WorkingArea.Bottom)
				{
					this.Top = sdwTop;
				}
			}
			// Maximized is stored as 1 or 0 and applied after the normal size and position have
			// been set.
			bool boMaximized = (((int)GlobalUserSettings.Get("Maximized", 0)) != 0);
			this.WindowState = (boMaximized ? FormWindowState.Maximized : FormWindowState.Normal);

			// Apply UserSettings:
			if (m_sdwSplitterVerticalRatio != 0)
			{
				// The splitters are placed only after the window size and state are final, so the
				// ratios convert with the final client size. The flag is still false here, so the
				// SplitterMoved events raised by these assignments leave the ratios unchanged.
				m_clSplitterVertical.SplitPosition = m_sdwSplitterVerticalRatio * this.ClientRectangle.Width / 1000;
			}
			if (m_sdwSplitterHorizontalLeftRatio != 0)
			{
				m_clSplitterHorizontalLeft.SplitPosition = m_sdwSplitterHorizontalLeftRatio * m_clPanelLeft.ClientRectangle.Height / 1000;
			}
			if (m_sdwSplitterHorizontalRight != 0)
			{
				// The stored right splitter value is applied as a pixel position without
				// conversion.
				m_clSplitterHorizontalRight.SplitPosition = m_sdwSplitterHorizontalRight;
			}
			// Ratios are recorded only from here on. Layout moves during construction and loading
			// therefore cannot overwrite the values just restored.
			m_boAllowSplitterHandling = true;
			// Each window is reopened only if it was visible when the previous session closed, as
			// recorded in OnClosing.
			if (((int)GlobalUserSettings.Get("ResMonVisible", 0)) != 0)
			{
				// The monitor and the preview are opened from OnIdle once the main window is up,
				// not during Load.
				m_boShowResMonOnIdle = true;
			}
			if (((int)GlobalUserSettings.Get("PreviewVisible", 0)) != 0)
			{
				m_boShowPreviewOnIdle = true;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Form.OnClosing raises the Closing event, so the find dialog is closed before the
			// handler below asks about saving, even if the close is then cancelled.
			if (m_clFindDialog != null)
			{
				m_clFindDialog.Close();
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// Called by OnLoad on the Root. Each element is handled before its children, so the
		/// recursion goes as deep as the element tree.
		/// </summary>
		private void GetAllCaptions(Element clElement)
		{
			// Walks the whole element tree depth-first and initialises the caption of every
			// element that has none.
			TextRef clCaption = clElement.Caption;
			if (clCaption == null)
			{
				clElement.InitializeCaption();
			}
			foreach (Element clChild in clElement.Children)
			{
				GetAllCaptions(clChild);
			}
		}
		
		/// <summary>
		/// Runs on every activation of the window and puts focus back on its active control, or on
		/// the element tree when no control is active.
		/// </summary>
		private void OnActivated(object sender, System.EventArgs e)
		{
			Control clControlToActivate = this.ActiveControl;
			if (clControlToActivate == null)
			{
				// Falls back to the element tree when nothing has focus yet.
				clControlToActivate = m_clElementTree;
			}

			// Somehow VS2005 changes an already set ActiveControl to the
			// property grid if set in the Load or Activated event,
			// so we do this here:
			this.ActiveControl = clControlToActivate;
			clControlToActivate.Focus();
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			// After an emergency exit (missing device, cancelled language prompt or fatal
			// exception), the window closes without the save prompt. Otherwise Cancel in the
			// prompt keeps the window open. The user settings are written in both cases.
			if (!m_boEmergencyExit)
			{
				// Save(true) returns false for Cancel in the prompt and for a refused or failed
				// save; each of these keeps the window open.
				if (!Save(true))
				{
					e.Cancel = true;
				}
			}

			// Save user settings:
			m_sdwSplitterHorizontalRight = m_clSplitterHorizontalRight.SplitPosition;
			GlobalUserSettings.Set("Splitter", m_sdwSplitterVerticalRatio);
			GlobalUserSettings.Set("SplitterL", m_sdwSplitterHorizontalLeftRatio);
			GlobalUserSettings.Set("SplitterR", m_sdwSplitterHorizontalRight);
			GlobalUserSettings.Set("Maximized", (this.WindowState == FormWindowState.Maximized) ? 1 : 0);
			// Bounds are stored only in the normal state. A maximized or minimized window
			// therefore never overwrites the restored size and position.
			if (this.WindowState == FormWindowState.Normal)
			{
				GlobalUserSettings.Set("Left", this.Left);
				GlobalUserSettings.Set("Top", this.Top);
				GlobalUserSettings.Set("Width", this.Width);
				GlobalUserSettings.Set("Height", this.Height);
			}
			// SaveAppearance is called only for a visible monitor; a hidden or never-created one
			// just records 0.
			if (m_clResourceMonitor != null && m_clResourceMonitor.Visible)
			{
				GlobalUserSettings.Set("ResMonVisible", 1);
				m_clResourceMonitor.SaveAppearance();
			}
			else
			{
				GlobalUserSettings.Set("ResMonVisible", 0);
			}
			if (m_clPreviewProxy != null && m_clPreviewProxy.Visible)
			{
				GlobalUserSettings.Set("PreviewVisible", 1);
				m_clPreviewProxy.SaveAppearance();
			}
			else
			{
				GlobalUserSettings.Set("PreviewVisible", 0);
			}
		}

		/// <summary>
		/// Example: moving the splitter to 480 in a client 1600 pixels wide stores a ratio of 300.
		/// </summary>
		private void SplitterVerticalMoved(object sender, SplitterEventArgs e)
		{
			if (m_boAllowSplitterHandling)
			{
				// This is skipped while the client width is 0, as when minimized, so the division
				// cannot fail and the stored ratio stays as it was.
				if (this.ClientRectangle.Width != 0)
				{
					m_sdwSplitterVerticalRatio = 1000 * m_clSplitterVertical.SplitPosition / this.ClientRectangle.Width;
				}
			}
		}

		/// <summary>
		/// Example: a position of 240 in a left panel 960 pixels high stores a ratio of 250.
		/// </summary>
		private void SplitterHorizontalLeftMoved(object sender, SplitterEventArgs e)
		{
			if (m_boAllowSplitterHandling)
			{
				// This is skipped while the left panel has no height, for the same reason as the
				// vertical splitter.
				if (m_clPanelLeft.ClientRectangle.Height != 0)
				{
					m_sdwSplitterHorizontalLeftRatio = 1000 * m_clSplitterHorizontalLeft.SplitPosition / m_clPanelLeft.ClientRectangle.Height;
				}
			}
		}

		/// <summary>
		/// Hooked to the status bar's Resize event in the designer code. It turns the stored ratios
		/// back into pixel positions for the new size.
		/// </summary>
		private void FormResize(object sender, EventArgs e)
		{
			if (m_boAllowSplitterHandling)
			{
				// This flag is cleared while the positions are reapplied. Setting SplitPosition
				// raises SplitterMoved, and without the flag those handlers would recompute the
				// ratios from rounded pixel values, so the ratios would drift with every resize.
				m_boAllowSplitterHandling = false;
				try
				{
					if (m_sdwSplitterVerticalRatio != 0)
					{
						// Example: a ratio of 300 with a client width of 1000 puts the splitter at
						// 300 pixels; integer division drops any fraction.
						m_clSplitterVertical.SplitPosition = m_sdwSplitterVerticalRatio * this.ClientRectangle.Width / 1000;
					}
					if (m_sdwSplitterHorizontalLeftRatio != 0)
					{
						m_clSplitterHorizontalLeft.SplitPosition = m_sdwSplitterHorizontalLeftRatio * m_clPanelLeft.ClientRectangle.Height / 1000;
					}
				}
				finally
				{
					m_boAllowSplitterHandling = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns true when the caller may go on, for example with closing, and false when it
		/// should stop. Example: a modified device, Yes in the prompt, but more external
		/// communication objects in use than allowed gives an error box and false; OnClosing then
		/// cancels the close and the device stays modified.
		/// </summary>
		private bool Save(bool boPromptIfModified)
		{
			bool boProceed = true;
			bool boSave = true;
			// When prompting, nothing is saved unless the device is modified and the user answers
			// Yes. No continues without saving. Cancel returns false so the caller can abort
			// closing. Without prompting, the device is always saved.
			if (boPromptIfModified)
			{
				boSave = false;
				if (m_clDevice.Modified)
				{
					switch (MessageBox.Show(this, ResFactory.ResourceManager.GetString("Message_PromptSave"), this.Text, MessageBoxButtons.YesNoCancel))
					{
						case DialogResult.Yes:
							boSave = true;
							break;
						case DialogResult.No:
							break;
						case DialogResult.Cancel:
							boProceed = false;
							break;
					}
				}
			}
			if (boSave)
			{
				// Usage is read with true here, while OnIdle reads it with false.
				MemoryUsage clMemoryUsage = m_clDevice.GetMemoryUsage(true);
				// A configuration with more external communication objects than the maximum is
				// never saved, whether or not the user asked for it. False is returned just as for
				// a cancel.
				if (clMemoryUsage.UsedExternalCommunicationObjects > clMemoryUsage.MaxExternalCommunicationObjects)
				{
					string str = string.Format(ResFactory.ResourceManager.GetString("Message_SaveTooManyObjects"),
						clMemoryUsage.UsedExternalCommunicationObjects);
					MessageBox.Show(this, str, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				IDevicePersistence clDevicePersistence = m_clDevice.Persistence;
				if (clDevicePersistence != null)
				{
					// This is reset before saving so the count checked afterwards reflects only
					// this save.
					clDevicePersistence.TextConversionLosses = 0;
					try
					{
						clDevicePersistence.SaveDeviceData(m_clDevice);
					}
					catch (Exception ex)
					{
						// Any exception from saving is shown and returns false; the device then
						// stays modified and its undo history is kept.
						string msg = ex.Message;
						// An association failure gets its own resource text instead of the
						// exception message.
						if (ex is DevicePersistenceException && ((DevicePersistenceException)ex).ExceptionReason == DevicePersistenceException.Reason.CreatingAssociationsFailed)
						{
							msg = ResFactory.ResourceManager.GetString("Message_CreatingAssociationsFailed");
						}

						MessageBox.Show(this, msg, MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// The loss count is filled in by the persistence object during saving. A
					// non-zero value only informs the user; the save still counts as done.
					if (clDevicePersistence.TextConversionLosses != 0)
					{
						string strMsg = ResFactory.ResourceManager.GetString("Message_TextConversionLosses");
						MessageBox.Show(this, strMsg, MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				// After a save, the undo history is emptied, so undo cannot step back past it, and
				// Modified is cleared so OnClosing will not prompt again.
				m_clDevice.UndoManager.Clear();
				m_clDevice.Modified = false;
			}
			// True after a completed save, after No in the prompt, and when nothing was modified.
			return boProceed;
		}

		public string MessageBoxCaption
		{
			get
			{
				// The base caption is fetched from the resources each time the property is read.
				string msg = ResFactory.ResourceManager.GetString("Message_TouchPanel2");
                // For manufacturer IDs 12 and 100, the product name inside the caption text is
                // replaced. The same replacement is applied to the read and system-status
                // messages.
                if (m_clDevice.ManufacturerID == 12 || m_clDevice.ManufacturerID == 100)
				{
					msg = msg.Replace("Touch Panel 2", "Touch Panel 7");
				}
				return msg;
			}
		}

		private void OnClosed(object sender, System.EventArgs e)
		{
			// Application.Idle and Application.ThreadException are static events. Without removal
			// they would keep calling into this closed form.
			Application.Idle -= new EventHandler(OnIdle);
			if (m_clDevice != null)
			{
				m_clDevice.PreDeleteAssociations -= new Device.PreDeleteAssociationsEventHandler(PreDeleteAssociations);
			}
			Application.ThreadException -= new System.Threading.ThreadExceptionEventHandler(OnUIThreadException);
			if (m_clPreviewProxy != null)
			{
				// The proxy created by ViewPreviewCommand is released here.
				m_clPreviewProxy.Dispose();
			}
			// Clear clipboard:
			IDataObject clDataObject = Clipboard.GetDataObject();
			// The clipboard is emptied only when it holds this program's element format. Data
			// copied by other programs survives; an empty clipboard gives no data object.
			if (clDataObject != null && clDataObject.GetDataPresent("TouchPanel2.Element"))
			{
				// An empty DataObject is placed on the clipboard in place of the element data.
				DataObject clEmptyDataObject = new DataObject();
				Clipboard.SetDataObject(clEmptyDataObject);
			}
		}

		/// <summary>
		/// Runs on every Application.Idle while the form is open. Most steps compare the current
		/// state with a value kept from the previous pass, so little work is done when nothing
		/// changed.
		/// </summary>
		private void OnIdle(object sender, System.EventArgs e)
		{
			// Without a device, only the help view, the command states and the cut marks are
			// updated.
			if (m_clDevice != null)
			{
				if (m_boShowResMonOnIdle)
				{
					// The flag is cleared before the command runs, so the monitor is opened only
					// once.
					m_boShowResMonOnIdle = false;
					ViewResourceMonitorCommand clCommand = new ViewResourceMonitorCommand(this, ViewResourceMonitorCommand.Method.Show);
					clCommand.Execute(this);
					this.Activate();
				}

				// The MemoryUsage value is compared with Equals against the one kept from the
				// previous pass.
				MemoryUsage clMemoryUsage = m_clDevice.GetMemoryUsage(false);
				// The status bar and resource monitor are refreshed only when the usage values
				// change, not on every idle pass.
				if (!clMemoryUsage.Equals(m_stMemoryUsage))
				{
					m_stMemoryUsage = clMemoryUsage;
					m_clStatusBar.Invalidate();
					// Only the monitor update is guarded, because a monitor the user has closed
					// throws ObjectDisposedException when touched.
					try
					{
						if (m_clResourceMonitor != null && m_clResourceMonitor.Visible)
						{
							m_clResourceMonitor.Update(m_stMemoryUsage);
						}
					}
					catch (ObjectDisposedException)
					{
						// The monitor window was closed and disposed; the field is cleared so a
						// later show creates a new one.
						m_clResourceMonitor = null;
					}
				}
				if (m_boShowPreviewOnIdle)
				{
					m_boShowPreviewOnIdle = false;
					// ViewPreviewCommand toggles, so it is run only when the preview is not
					// already visible; on a visible preview it would hide it.
					if ((m_clPreviewProxy == null) || (!m_clPreviewProxy.Visible))
					{
						ViewPreviewCommand clCommand = new ViewPreviewCommand(this);
						clCommand.Execute(this);
						this.Activate();
					}
				}
				// The preview image is rebuilt only when the device's image version differs from
				// the one last sent. On a failed build the stored version stays old, so the next
				// idle pass tries again. The exception itself goes on to OnUIThreadException.
				if (m_clPreviewProxy != null && m_clPreviewProxy.Visible &&
					m_dwLastPreviewImageVersion != m_clDevice.ImageVersion)
				{
					// Important: this check results must call another instance than the one used to
					// save the device, else some header values might be accidentally duplicated.
					Device.CheckResultsCountOnly clCheckResults = new Device.CheckResultsCountOnly();
					// The preview check only counts findings; it keeps an image from being built
					// out of a configuration with errors.
					m_clDevice.Check(clCheckResults, Device.CheckOptions.Preview);
					if (clCheckResults.Errors > 0) // Wohl cached...
					{
						// When the check finds errors, the preview is hidden first so this branch
						// is not entered again on the next idle pass. Then the full check report
						// is shown.
						m_clPreviewProxy.Hide();
						MessageBox.Show(this, ResFactory.ResourceManager.GetString("Message_ClosePreviewOnError"),
							this.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						ConfigurationCheckCommand clCommand = new ConfigurationCheckCommand(this);
						clCommand.Execute(this);
					}
					else
					{
						// BeginCreateNewImage supplies the folder to build into, and
						// EndCreateNewImage closes the bracket on both the success and the failure
						// path.
						string strTemporaryDirectory = m_clPreviewProxy.BeginCreateNewImage();
						try
						{
							m_dwLastPreviewImageVersion = m_clDevice.CreateImage(strTemporaryDirectory, false, false);
							m_clPreviewProxy.EndCreateNewImage(true, true);
						}
						catch (Exception)
						{
							// The failure closes the image bracket before the exception is
							// rethrown.
							m_clPreviewProxy.EndCreateNewImage(false, false);
							throw;
						}
					}
				}
				// This runs on every idle pass while the preview is visible, including right after
				// a rebuild.
				if (m_clPreviewProxy != null && m_clPreviewProxy.Visible)
				{
					Page clPage;
					int sdwElement;
					m_clElementTree.GetSelectedPageAndElement(out clPage, out sdwElement);
					PageRef clCurrentPage = (clPage != null) ? clPage.PageID : new PageRef();
					// The preview is told about a page or element only when it differs from what
					// it last showed. An empty PageRef stands for "no page selected".
					if (clCurrentPage != m_clLastPreviewPage || sdwElement != m_sdwLastPreviewElement)
					{
						m_clPreviewProxy.Show(clCurrentPage, (short)sdwElement, Interop.ImageOwner.izLoadPageRequest);
						m_clLastPreviewPage = clCurrentPage;
						m_sdwLastPreviewElement = sdwElement;
					}
				}
			}
			// The help view follows the active pane; while the help view is hidden, this whole
			// block is skipped.
			if (m_clContextHelpView != null && m_clContextHelpView.Visible)
			{
				Control clControl = this.ActivePane;
				string strTopic = null;
				if (clControl != m_clGroupAddressTree)
				{
					if (clControl == m_clElementTree)
					{
						if (m_clElementTree.SelectedNode != null)
						{
							object clItem = m_clElementTree.SelectedNode.Tag;
							if (clItem is Element)
							{
								// The non-visual functions page has no help topic of its own and
								// uses the Root's topic.
								if (clItem is NonVisualFunctionsPage)
								{
									clItem = m_clDevice.Root;
								}
								// Topic paths follow type names. A FunctionButton gives
								// "parameters_objects/FunctionButton/FunctionButton", its property
								// Caption gives ".../FunctionButton_Caption", and a communication
								// object named Switch on it gives ".../Obj_FunctionButton_Switch".
								// The group address tree and other panes pass a null topic.
								strTopic = string.Format(@"parameters_objects/{0}/{0}", clItem.GetType().Name);
							}
							else if (clItem is CommunicationObject)
							{
								CommunicationObject clCommObj = (CommunicationObject)clItem;
								strTopic = string.Format(@"parameters_objects/{0}/Obj_{0}_{1}", clCommObj.Parent.GetType().Name, clCommObj.Name);
							}
						}
					}
					else if (clControl == m_clPropertyGrid)
					{
						object clItem = m_clPropertyGrid.SelectedObject;
						if (clItem is Element)
						{
							if (clItem is NonVisualFunctionsPage)
							{
								clItem = m_clDevice.Root;
							}
							if (m_clPropertyGrid.SelectedGridItem != null && m_clPropertyGrid.SelectedGridItem.PropertyDescriptor != null)
							{
								strTopic = string.Format(@"parameters_objects/{0}/{0}_{1}", clItem.GetType().Name, m_clPropertyGrid.SelectedGridItem.PropertyDescriptor.Name);
							}
							else
							{
								strTopic = string.Format(@"parameters_objects/{0}/{0}", clItem.GetType().Name);
							}
						}
						else if (clItem is CommunicationObject)
						{
							CommunicationObject clCommObj = (CommunicationObject)clItem;
							strTopic = string.Format(@"parameters_objects/{0}/Obj_{0}_{1}", clCommObj.Parent.GetType().Name, clCommObj.Name);
						}
					}
				}
				m_clContextHelpView.ShowHelpTopic(strTopic);
				m_clContextHelpView.Enabled = true;
			}

			// Only the toolbar buttons and status-bar panels are refreshed here; the menus were
			// registered as popups in the constructor.
			m_clUICommandManager.UpdateToolBarUIState(m_clToolBar.Buttons, true);
			m_clUICommandManager.UpdateStatusBarUIState(m_clStatusBar.Panels, false);

			// Cut only marks tree nodes. Once the clipboard no longer holds cut data, for example
			// after a copy, the marks are removed here.
			if (m_clElementTree.AnyItemInCutState && Element.ClipboardContainsCutData == null)
			{
				// Element.ClipboardContainsCutData is null when the clipboard holds no cut data.
				m_clElementTree.ClearAllCutStates();
			}
		}

		/// <summary>
		/// Hooked in OnLoad and removed in OnClosed; it receives exceptions that reach the UI
		/// thread's message loop unhandled.
		/// </summary>
		private void OnUIThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
		{
			// If an exception came from another thread (e.g. InvokeRequired causing a 
			// method to be invoked, which would cause a thread switch although beeing asynchronous),
			// and one of the parent methods catches, then it is not our responsibility to handle it:
			if (t.Exception is OperationAbortedException)
			{
				return;
			}

			// The message and stack trace are written to the trace listeners with an "E#" prefix
			// before any dialog appears.
			Trace.WriteLine("E#Exception occurred: " + t.Exception.Message);
			Trace.WriteLine(t.Exception.StackTrace);
			DialogResult dlgResult = DialogResult.Cancel;
			// If the exception dialog itself fails, a plain message box is shown and the window
			// closes without saving. dlgResult is set to Abort before that box, so the button
			// pressed there makes no difference.
			try
			{
				using (GenericExceptionDialog clDlg = new GenericExceptionDialog(t.Exception))
				{
					dlgResult = clDlg.ShowDialog(this);
				}
			}
			catch
			{
				try
				{
					dlgResult = DialogResult.Abort;
					MessageBox.Show(this, ResFactory.ResourceManager.GetString("Message_FatalError"), this.MessageBoxCaption,
						MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
				}
				finally
				{
					m_boEmergencyExit = true; // Don't save anyway
				}
			}
			// Abort closes without the save prompt. Any other result keeps the program running.
			if (dlgResult == DialogResult.Abort)
			{
				m_boEmergencyExit = true; // Don't save anyway
				// Close still runs OnClosing, which skips the save prompt but writes the user
				// settings.
				this.Close();
			}
		}

		/// <summary>
		/// Reached only through the Test menu. The grid's entries are placed on the clipboard as
		/// one text.
		/// </summary>
		private void OnCopyPropertyGridToClipboard(object sender, System.EventArgs e)
		{
			string strContents = m_clPropertyGrid.GetAllEntriesAsText();
			Clipboard.SetDataObject(strContents);
		}

		/// <summary>
		/// Only the owner-drawn resource summary panel is painted here; the status bar draws the
		/// other panels itself.
		/// </summary>
		private void OnStatusBarDrawItem(object sender, StatusBarDrawItemEventArgs sbdevent)
		{
			if (sbdevent.Panel == m_clResMonSummaryPanel)
			{
				double dMaxPercent = m_stMemoryUsage.GetSummaryPercent(false);
				// The caption rounds up, while the bar uses the exact percentage. At 73.2% the
				// caption reads "74%", the bar is yellow, and 146 of 200 pixels are filled. Up to
				// 60% is green, up to 80% yellow, anything above is red.
				string strCaption = string.Format("{0}%", (int)Math.Ceiling(dMaxPercent));
				Color clColor;
				if (dMaxPercent <= 60.0)
				{
					clColor = Color.LightGreen;
				}
				else if (dMaxPercent <= 80.0)
				{
					clColor = Color.Yellow;
				}
				else
				{
					clColor = Color.Red;
				}
				Rectangle rectBounds = sbdevent.Bounds;
				// The filled width is proportional to the exact percentage: 50% of a 180-pixel
				// panel fills 90 pixels and leaves 90 white.
				int sdwPosSep = (int)(sbdevent.Bounds.Width * dMaxPercent / 100.0);
				sbdevent.Graphics.FillRectangle(new SolidBrush(clColor),
					rectBounds.Left, rectBounds.Top, sdwPosSep, rectBounds.Height);
				sbdevent.Graphics.FillRectangle(Brushes.White,
					sdwPosSep, rectBounds.Top, rectBounds.Width - sdwPosSep, rectBounds.Height);
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				// The caption is centred over both parts of the bar, in the form's font.
				sbdevent.Graphics.DrawString(strCaption, this.Font, Brushes.Black, rectBounds, format);
			}
		}

		/// <summary>
		/// This reads and replaces Print_Background under HKCU\Software\Microsoft\Internet
		/// Explorer\Main and returns the previous value. A null setting deletes the value. If any
		/// key on that path is missing, nothing changes and null is returned.
		/// </summary>
		private static object SetIEPrintBackground(object clSetting)
		{
			object clResult = null;
			// Each level is opened writable, because the value at the end of the path is set or
			// deleted.
			RegistryKey clKey1 = Registry.CurrentUser.OpenSubKey("Software", true);
			RegistryKey clKey2 = (clKey1 != null) ? clKey1.OpenSubKey("Microsoft", true) : null;
			RegistryKey clKey3 = (clKey2 != null) ? clKey2.OpenSubKey("Internet Explorer", true) : null;
			if (clKey3 != null)
			{
				RegistryKey clKey4 = clKey3.OpenSubKey("Main", true);
				if (clKey4 != null)
				{
					// GetValue returns null when the value does not exist, so the caller sees the
					// same null for a missing value and a missing key.
					clResult = clKey4.GetValue("Print_Background");
					if (clSetting != null)
					{
						clKey4.SetValue("Print_Background", clSetting);
					}
					else
					{
						clKey4.DeleteValue("Print_Background");
					}
				}
			}
			return clResult;
		}

		/// <summary>
		/// Handler for Device.PreDeleteAssociations, attached in OnLoad. Cancel in the message box
		/// sets args.Cancel; OK lets the device continue.
		/// </summary>
		private void PreDeleteAssociations(object sender, Device.PreDeleteAssociationsEventArgs args)
		{
			string msg = string.Format(ResFactory.ResourceManager.GetString("Message_OKToDeleteAssociations"));

			if (MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
			{
				args.Cancel = true;
			}
		}

		#region Commands for ComponentManager
		/// <summary>
		/// Imports into the selected element. Enabled only while the element tree has focus and the
		/// element accepts imported children.
		/// </summary>
		private class FileImportCommand : UICommand
		{
			private MainWindow m_clMainWindow;

			public FileImportCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// The import itself is done by the element tree's ImportCommand for the selected
				// element.
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				ElementTreeControl.ImportCommand clImportCommand = new ElementTreeControl.ImportCommand(m_clMainWindow.m_clElementTree, clElement);
				clImportCommand.Execute(owner);
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				if (m_clMainWindow.ActivePane != m_clMainWindow.m_clElementTree)
				{
					clState.Enable(false);
					return;
				}
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				if (clElement == null)
				{
					clState.Enable(false);
					return;
				}
				clState.Enable(clElement.CanImportChildren);
			}

			/// <summary>
			/// Most commands here return false; only cut, paste and delete return true.
			/// </summary>
			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Exports the selected element through the element tree's ExportCommand. It is enabled
		/// only while the element tree has focus and holds an exportable selection.
		/// </summary>
		private class FileExportCommand : UICommand
		{
			private MainWindow m_clMainWindow;

			public FileExportCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				// The selected tree node is passed along with the element.
				ElementTreeControl.ExportCommand clExportCommand = new ElementTreeControl.ExportCommand(m_clMainWindow.m_clElementTree, clElement, m_clMainWindow.m_clElementTree.SelectedNode);
				clExportCommand.Execute(owner);
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				if (m_clMainWindow.ActivePane != m_clMainWindow.m_clElementTree)
				{
					clState.Enable(false);
					return;
				}
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				if (clElement == null)
				{
					clState.Enable(false);
					return;
				}
				// The non-visual functions page is never exported on its own.
				if (clElement is NonVisualFunctionsPage)
				{
					clState.Enable(false);
					return;
				}
				// A Root can be exported only from the tree's top node.
				if (clElement is Root && m_clMainWindow.m_clElementTree.SelectedNode.Parent != null)
				{
					clState.Enable(false);
					return;
				}
				clState.Enable(clElement.CanExport);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Replaces the configuration with one converted from a source offered by the device's
		/// persistence object. Only the File menu has this command.
		/// </summary>
		private class FileConvertCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			/// <summary>
			/// Null until Execute has run once, and until then UpdateUIState leaves the item's
			/// state as it is. Execute disables the item when there are no conversion sources.
			/// </summary>
			private bool? m_bEnabled;

			public FileConvertCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

            public override void Execute(IWin32Window owner)
            {
                Cursor clOldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // The source list is fetched on every run, under a wait cursor.
                    OtherDevice[] devices = m_clMainWindow.m_clDevice.Persistence.DeviceConversionSources;
                    if (devices == null || devices.Length == 0)
                    {
                        m_bEnabled = false;
                    }
                    else
                    {
                        m_bEnabled = true;
                        ConvertFromDeviceDialog dlg = new ConvertFromDeviceDialog(m_clMainWindow.m_clDevice, devices);
                        // A confirmed dialog with no selected source is handled like a cancel.
                        if (dlg.ShowDialog(m_clMainWindow) == DialogResult.OK && dlg.SelectedSource != null)
                        {
                            // Converting replaces the configuration, so the user confirms first.
                            // No leaves everything unchanged.
                            if (MessageBox.Show(ResFactory.ResourceManager.GetString("Message_ImportRoot"),
                                ResFactory.ResourceManager.GetString("Message_UserWarning"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                // Returning here still runs the outer finally, so the original
                                // cursor comes back.
                                return;
                            }

                            // Import:
                            Device.ImportResult clResult;
                            Cursor clCursor = Cursor.Current;
                            Cursor.Current = Cursors.WaitCursor;
                            try
                            {
                                clResult = m_clMainWindow.m_clDevice.ConvertFrom(dlg.SelectedSource);
                            }
                            finally
                            {
                                Cursor.Current = clCursor;
                            }
                            // Conversion errors are listed in a dialog but do not stop the steps
                            // after it.
                            if (clResult.Errors.Length > 0)
                            {
                                ImportErrorDialog clErrorDialog = new ImportErrorDialog();
                                clErrorDialog.Errors = clResult.Errors;
                                clErrorDialog.ShowDialog(m_clMainWindow);
                            }

                            // The tree is refreshed after the conversion even when errors were
                            // listed.
                            m_clMainWindow.m_clElementTree.RefreshAfterImport();
                        }
                    }
                }
                finally
                {
                    // The cursor captured at the start is restored on every path out of Execute.
                    if (clOldCursor != null)
                    {
                        Cursor.Current = clOldCursor;
                    }
                }
            }

			public override void UpdateUIState(IUpdateUIState clState)
			{
				if (m_bEnabled != null)
				{
					clState.Enable(m_bEnabled.Value);
				}
			}

            public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class FileSaveCommand : UICommand
		{
			private MainWindow m_clMainWindow;

			public FileSaveCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			/// <summary>
			/// An explicit save never prompts. It is still refused when there are too many external
			/// communication objects.
			/// </summary>
			public override void Execute(IWin32Window owner)
			{
				m_clMainWindow.Save(false);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class FilePrintCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private bool m_boPreview;

			public FilePrintCommand(MainWindow clMainWindow, bool boPreview)
			{
				m_clMainWindow = clMainWindow;
				m_boPreview = boPreview;
			}

			public override void Execute(IWin32Window owner)
			{
				// The whole device is turned into XML and handed to this program's own
				// PrintPreviewDialog, which the using alias selects instead of the framework
				// dialog.
				XmlDocument clDocument = m_clMainWindow.m_clDevice.GetAsXml();
				using (PrintPreviewDialog clDlg = new PrintPreviewDialog())
				{
					clDlg.Document = clDocument;
					clDlg.PrintTitle = m_clMainWindow.m_clDevice.StdText;
					// Printing without a preview opens the same dialog, which prints and closes at
					// once.
					clDlg.PrintAndExitImmediately = !m_boPreview;
					clDlg.ShowDialog(owner);
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class FileExitCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private bool m_boSave;

			public FileExitCommand(MainWindow clMainWindow, bool boSave)
			{
				m_clMainWindow = clMainWindow;
				m_boSave = boSave;
			}

			public override void Execute(IWin32Window owner)
			{
				// Save-and-exit saves unconditionally. The close then runs OnClosing, which
				// prompts again only if the device is still marked modified, for example when
				// saving was refused.
				if (m_boSave)
				{
					m_clMainWindow.Save(false);
				}
				// Close goes through OnClosing, so the exit item without saving still asks about
				// unsaved changes.
				m_clMainWindow.Close();
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class EditUndoRedoCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private bool m_boRedo;

			public EditUndoRedoCommand(MainWindow clMainWindow, bool boRedo)
			{
				m_clMainWindow = clMainWindow;
				m_boRedo = boRedo;
			}

			/// <summary>
			/// Undo and redo act on the device's undo manager; UpdateUIState keeps the item
			/// disabled when there is nothing to undo or redo.
			/// </summary>
			public override void Execute(IWin32Window owner)
			{
				if (m_boRedo)
				{
					m_clMainWindow.m_clDevice.UndoManager.Redo();
				}
				else
				{
					m_clMainWindow.m_clDevice.UndoManager.Undo();
				}
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				// The menu text comes from the form's resources plus the unit description, for
				// example "Undo" and "Delete page" give "Undo: Delete page". An empty description
				// leaves the plain text.
				ResourceManager clResourceManager = new ResourceManager(typeof(MainWindow));
				string strText;
				if (m_boRedo)
				{
					clState.Enable(m_clMainWindow.m_clDevice.UndoManager.CanRedo);
					strText = clResourceManager.GetString("m_clEditRedoMenuItem.Text");
					if (m_clMainWindow.m_clDevice.UndoManager.CanRedo)
					{
						string strUnitText = m_clMainWindow.m_clDevice.UndoManager.LastRedoUnit.Description;
						if (strUnitText != null && strUnitText.Length > 0)
						{
							strText = strText + ": " + strUnitText;
						}
					}
					clState.SetText(strText);
				}
				else
				{
					clState.Enable(m_clMainWindow.m_clDevice.UndoManager.CanUndo);
					strText = clResourceManager.GetString("m_clEditUndoMenuItem.Text");
					if (m_clMainWindow.m_clDevice.UndoManager.CanUndo)
					{
						string strUnitText = m_clMainWindow.m_clDevice.UndoManager.LastUndoUnit.Description;
						if (strUnitText != null && strUnitText.Length > 0)
						{
							strText = strText + ": " + strUnitText;
						}
					}
					clState.SetText(strText);
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class EditCutCopyCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private bool m_boCut;

			public EditCutCopyCommand(MainWindow clMainWindow, bool boCut)
			{
				m_clMainWindow = clMainWindow;
				m_boCut = boCut;
			}

			public override void Execute(IWin32Window owner)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					if (clElement != null)
					{
						// Cut offers Move to the paste target; copy offers Copy and Link.
						DragDropEffects clDragDropEffects = (m_boCut ? DragDropEffects.Move : DragDropEffects.Copy | DragDropEffects.Link);
						// The element puts itself on the clipboard together with the allowed drop
						// effects.
						clElement.CopyToClipboard(clDragDropEffects);

						if (m_boCut)
						{
							// This command removes nothing; it only marks the selected node as
							// cut.
							m_clMainWindow.m_clElementTree.SetCutState(m_clMainWindow.m_clElementTree.SelectedNode, true);
						}
					}
				}
			}
			
			public override void UpdateUIState(IUpdateUIState clState)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					if (clElement != null)
					{
						clState.Enable(m_boCut ? clElement.CanCut : clElement.CanCopy);
					}
					else
					{
						clState.Enable(false);
					}
				}
				else
				{
					clState.Enable(false);
				}
			}

			/// <summary>
			/// Only cut asks for a parent undo unit.
			/// </summary>
			public override bool NeedsParentUndoUnit()
			{
				return m_boCut;
			}
		}

		private class EditPasteCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public EditPasteCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					if (clElement != null)
					{
						// The selected element is the paste target and reads the clipboard itself.
						clElement.PasteFromClipboard();
					}
				}
			}
			
			public override void UpdateUIState(IUpdateUIState clState)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					if (clElement != null)
					{
						clState.Enable(clElement.CanPaste);
					}
					else
					{
						clState.Enable(false);
					}
				}
				else
				{
					clState.Enable(false);
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return true;
			}
		}

		private class EditDeleteCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public EditDeleteCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			/// <summary>
			/// Deletion is delegated to whichever tree has focus, through that tree's own delete
			/// command.
			/// </summary>
			public override void Execute(IWin32Window owner)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					if (clElement != null)
					{
						ElementTreeControl.DeleteElementCommand clDeleteCommand = new ElementTreeControl.DeleteElementCommand(m_clMainWindow.m_clElementTree, clElement);
						clDeleteCommand.Execute(owner);
					}
				}
				else if (clControl == m_clMainWindow.m_clGroupAddressTree)
				{
					GroupAddressBase clGroupAddress = m_clMainWindow.m_clGroupAddressTree.SelectedGroupAddress;
					if (clGroupAddress != null)
					{
						GroupAddressTreeControl.DeleteGroupAddressCommand clDeleteCommand = new GroupAddressTreeControl.DeleteGroupAddressCommand(m_clMainWindow.m_clGroupAddressTree, clGroupAddress);
						clDeleteCommand.Execute(owner);
					}
				}
			}
			
			public override void UpdateUIState(IUpdateUIState clState)
			{
				Control clControl = m_clMainWindow.ActivePane;
				if (clControl == m_clMainWindow.m_clElementTree)
				{
					Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
					// The element needs a parent that allows deleting it, so an element without a
					// parent is never deletable here.
					if (clElement != null && clElement.Parent != null)
					{
						clState.Enable(clElement.Parent.CanDeleteChild(clElement));
					}
					else
					{
						clState.Enable(false);
					}
				}
				else if (clControl == m_clMainWindow.m_clGroupAddressTree)
				{
					GroupAddressBase clGroupAddress = m_clMainWindow.m_clGroupAddressTree.SelectedGroupAddress;
					if (clGroupAddress != null)
					{
						// Any selected group address can be deleted.
						clState.Enable(true);
					}
					else
					{
						clState.Enable(false);
					}
				}
				else
				{
					clState.Enable(false);
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return true;
			}
		}

		private class EditFindCommand : UICommand
		{
			private MainWindow m_clMainWindow;

			public EditFindCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// There is one find dialog per window. It is created on first use, kept
				// afterwards, and closed in OnClosing.
				if (m_clMainWindow.m_clFindDialog == null)
				{
					m_clMainWindow.m_clFindDialog = new FindDialog(m_clMainWindow);
					m_clMainWindow.m_clFindDialog.Find += new FindDialog.FindEventHandler(m_clMainWindow.Find);
				}
				// The dialog is modeless; a second Find shows and activates the existing dialog
				// instead of opening another one.
				m_clMainWindow.m_clFindDialog.Visible = true;
				m_clMainWindow.m_clFindDialog.Activate();
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class EditFindObjectCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			/// <summary>
			/// Created on the first run and reused, so every later run shows the same dialog
			/// object.
			/// </summary>
			private FindCommunicationObject m_clDialog;

			public EditFindObjectCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				if (m_clDialog == null)
				{
					m_clDialog = new FindCommunicationObject();
				}
				if (m_clDialog.ShowDialog(m_clMainWindow) == DialogResult.OK)
				{
					// The lookup runs after LightweightImageUpdate. An unknown index is reported;
					// a found object whose node is not in the tree leaves the selection unchanged.
					ushort dwIndex = m_clDialog.ObjectIndex;
					Device clDevice = m_clMainWindow.m_clDevice;
					clDevice.LightweightImageUpdate();
					CommunicationObject clCommObj = clDevice.Root.CommunicationObjectFromObjectIndex(m_clDialog.Internal, (short)dwIndex);
					if (clCommObj != null)
					{
						TreeNode clNode = m_clMainWindow.m_clElementTree.FindTreeNode(clCommObj);
						if (clNode != null)
						{
							m_clMainWindow.m_clElementTree.SelectedNode = clNode;
						}
					}
					else
					{
						MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_CommunicationObjectNotFound"));
					}
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class ConfigurationTextResourceEditorCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public ConfigurationTextResourceEditorCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// The text editor opens modally over the main window for the whole device.
				TextResourceEditor clTxtResEditor = new TextResourceEditor(m_clMainWindow.m_clDevice);
				clTxtResEditor.ShowDialog(m_clMainWindow);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

        private class ConfigurationImageResourceEditorCommand : UICommand
        {
            private MainWindow m_clMainWindow;
            private Device m_clDevice;
            private PropertyInfo m_clProperty;
            public ConfigurationImageResourceEditorCommand(MainWindow clMainWindow, Device clDevice, PropertyInfo clProperty)
            {
                m_clMainWindow = clMainWindow;
                m_clDevice = clDevice;
                m_clProperty = clProperty;
            }

            public override void Execute(IWin32Window owner)
            {
                // The manager is read through reflection on every run, so the editor gets whatever
                // object the property returns at that moment.
                ImageResourceManager clImgResMgr = (ImageResourceManager)m_clProperty.GetValue(m_clDevice, null);
                // The last argument is true for every property except SlideshowImgResourceManager.
                ImageResourceEditor clImgResEd = new ImageResourceEditor(m_clMainWindow.m_clDevice, clImgResMgr, m_clProperty.Name != "SlideshowImgResourceManager");
                clImgResEd.ShowDialog(owner);
            }

            public override bool NeedsParentUndoUnit()
            {
                return false;
            }
        }

        private class ConfigurationPasswordCommand : UICommand
        {
            private MainWindow m_clMainWindow;
            public ConfigurationPasswordCommand(MainWindow clMainWindow)
            {
                m_clMainWindow = clMainWindow;
            }

            public override void Execute(IWin32Window owner)
            {
                // With NoStandBy the user is warned before the password matrix opens, and Cancel
                // skips the matrix.
                if (m_clMainWindow.m_clDevice.Root.GeneralSettings.StandByMode == StandByMode.NoStandBy)
                {
                    if (MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_StandByWarning"),
                        ResFactory.ResourceManager.GetString("Message_UserWarning"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // The password matrix opens modally for the device.
                PasswordProtectionMatrix clPWProtMatrix = new PasswordProtectionMatrix(m_clMainWindow.m_clDevice);
                clPWProtMatrix.ShowDialog(m_clMainWindow);
            }

            public override bool NeedsParentUndoUnit()
            {
                return false;
            }
        }

        /// <summary>
        /// Device.Check calls ReportError for every finding. Each finding is appended as an "error"
        /// element with its severity under a "tp2-check" root. Only errors and warnings are
        /// counted; other severities are listed but do not trigger the report.
        /// </summary>
        private class ConfigurationCheckCommand : UICommand, ICheckResult
        {
            private MainWindow m_clMainWindow;
            private uint m_dwErrors;
            private uint m_dwWarnings;
            private XmlDocument m_clResultDocument;
            private XmlElement m_clResultRoot;

            public ConfigurationCheckCommand(MainWindow clMainWindow)
            {
                m_clMainWindow = clMainWindow;
            }

            public override void Execute(IWin32Window owner)
            {
                Cursor clOldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // One instance serves the menu, so the counters and the result document are
                    // reset at the start of each run.
                    m_dwErrors = 0;
                    m_dwWarnings = 0;
                    // The document must exist before Check runs, because ReportError writes into
                    // it. It is dropped once the report has been shown.
                    m_clResultDocument = new XmlDocument();
                    m_clResultRoot = m_clResultDocument.CreateElement("tp2-check");
                    m_clResultDocument.AppendChild(m_clResultRoot);
                    // Check calls ReportError on this instance for each finding while it runs.
                    m_clMainWindow.m_clDevice.Check(this, Device.CheckOptions.Default);
                }
                finally
                {
                    if (clOldCursor != null)
                    {
                        Cursor.Current = clOldCursor;
                    }
                }
                // Findings of other severities alone still lead to the no-errors message.
                if (m_dwErrors == 0 && m_dwWarnings == 0)
                {
                    MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_CheckNoErors"),
                        ResFactory.ResourceManager.GetString("Message_ConfigurationCheck"), MessageBoxButtons.OK);
                }
                else
                {
                    using (PrintPreviewDialog clDlg = new PrintPreviewDialog())
                    {
                        clDlg.Document = m_clResultDocument;
                        clDlg.Text = ResFactory.ResourceManager.GetString("Message_ConfigurationCheck");
                        clDlg.PrintTitle = clDlg.Text;
                        clDlg.ShowDialog(m_clMainWindow);
                    }
                }
                // The document is dropped after the dialog closes, so ReportError may only be
                // called while Execute is running.
                m_clResultDocument = null;
                m_clResultRoot = null;
            }

            public override bool NeedsParentUndoUnit()
            {
                return false;
            }

            //***ICheckResult***
            public void ReportError(CheckSeverity enSeverity, object clWhere, string strError)
            {
                // Example: one Error and two Warnings leave the counters at 1 and 2 and add three
                // elements whose severity attributes read "Error", "Warning" and "Warning".
                if (enSeverity == CheckSeverity.Error)
                {
                    m_dwErrors++;
                }
                else if (enSeverity == CheckSeverity.Warning)
                {
                    m_dwWarnings++;
                }
                XmlElement clError = m_clResultDocument.CreateElement("error");
                clError.SetAttribute("severity", enSeverity.ToString());
                clError.InnerText = strError;
                m_clResultRoot.AppendChild(clError);
            }
        }

		/// <summary>
		/// Writes the device image either to a chosen folder or via FTP. The full check runs first;
		/// any error or warning shows the report and nothing is written.
		/// </summary>
		private class DeviceWriteCommand : UICommand, ICheckResult
		{
			private MainWindow m_clMainWindow;
			private bool m_boUseFtp;
			private uint m_dwErrors;
			private uint m_dwWarnings;
			private XmlDocument m_clResultDocument;
			private XmlElement m_clResultRoot;

			public DeviceWriteCommand(MainWindow clMainWindow, bool boUseFtp)
			{
				m_clMainWindow = clMainWindow;
				m_boUseFtp = boUseFtp;
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				if (m_boUseFtp)
				{
					// The FTP variant is enabled only when FTP transfer is switched on in the
					// general settings. The medium variant leaves its state untouched.
					clState.Enable(m_clMainWindow.m_clDevice.Root.GeneralSettings.EnableFTPTransfer);
				}
			}

			public override void Execute(IWin32Window owner)
			{
				// The check state is reset and rebuilt on every run, in the same way as in
				// ConfigurationCheckCommand.
				m_dwErrors = 0;
				m_dwWarnings = 0;
				m_clResultDocument = new XmlDocument();
				m_clResultRoot = m_clResultDocument.CreateElement("tp2-check");
				m_clResultDocument.AppendChild(m_clResultRoot);
				m_clMainWindow.m_clDevice.Check(this, Device.CheckOptions.Default);

				// Any error or warning stops the write once the report has been shown; other
				// severities do not stop it.
				if (m_dwErrors != 0 || m_dwWarnings != 0)
				{
					using (PrintPreviewDialog clDlg = new PrintPreviewDialog())
					{
						clDlg.Document = m_clResultDocument;
						clDlg.Text = ResFactory.ResourceManager.GetString("Message_ConfigurationCheck");
						clDlg.PrintTitle = clDlg.Text;
						clDlg.ShowDialog(m_clMainWindow);
					}
                    m_clResultDocument = null; m_clResultRoot = null;
				}
				else
				{
                    m_clResultDocument = null; m_clResultRoot = null;
                    // The prompt appears only while the device is set to include a firmware
                    // update.
                    if (m_clMainWindow.m_clDevice.IncludeFirmwareUpdate)
					{
						string msg3 = ResFactory.ResourceManager.GetString("Message_IncludeFirmwareUpdate");
						// The default button is No. Any answer other than Yes drops the firmware
						// update from this write and from later ones.
						if (MessageBox.Show(owner, msg3,
							m_clMainWindow.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
							!= DialogResult.Yes)
						{
							m_clMainWindow.m_clDevice.IncludeFirmwareUpdate = false;
						}
					}

					string strTargetDir = null;
					if (m_boUseFtp)
					{
						// For FTP, the image is built in a fresh temporary folder, uploaded from
						// there, and deleted in the finally block.
						string strSubDir = Guid.NewGuid().ToString("N");
						strTargetDir = Path.Combine(Path.GetTempPath(), strSubDir);
					}
					else
					{
						FolderBrowserDialog clDialog = new FolderBrowserDialog();
						clDialog.ShowNewFolderButton = true;
						// The last folder used for images, if one is stored, is preselected.
						string strInitialDir = (string)GlobalUserSettings.Get("DeviceImageFolder", typeof(string));
						if (strInitialDir != null)
						{
							clDialog.SelectedPath = strInitialDir;
						}
						// Example: choosing the drive root shows an error and reopens the dialog;
						// choosing a subfolder of it ends the loop with that folder.
						while (true)
						{
							if (clDialog.ShowDialog(m_clMainWindow) != DialogResult.OK)
							{
								break;
							}
							// The drive root itself is refused, and the dialog is shown again
							// until a subfolder is chosen. Cancelling leaves the target null, and
							// nothing is written.
							string strRoot = Path.GetPathRoot(clDialog.SelectedPath);
							// Windows XP comes up with "\\" as the root and the folder as the path
							// Windows 7 comes up with "C:\" as the root and the physical folder as the path
							if (strRoot != clDialog.SelectedPath)
							{
								strTargetDir = clDialog.SelectedPath;
								break;
							}
							string msg2 = string.Format(ResFactory.ResourceManager.GetString("Message_TargetDirectoryIsRoot"), clDialog.SelectedPath);
							MessageBox.Show(owner, msg2,
								m_clMainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}

					if (strTargetDir != null)
					{
						// For a non-empty medium folder, the user must agree to clearing it, with
						// Cancel as the default. Its contents are then deleted under the progress
						// dialog before writing.
						bool boTargetDirNotEmpty = false;
						// A folder that holds any file or subfolder counts as not empty.
						if (Directory.Exists(strTargetDir))
						{
							if (Directory.GetFiles(strTargetDir, "*.*").Length > 0 ||
								Directory.GetDirectories(strTargetDir, "*.*").Length > 0)
							{
								boTargetDirNotEmpty = true;
								if (!m_boUseFtp) // Directory on FTP server may be unclean
								{
									string msg1 = string.Format(ResFactory.ResourceManager.GetString("Message_DeleteTargetDirectory"), strTargetDir);
									if (MessageBox.Show(owner, msg1, m_clMainWindow.Text,
										MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
										!= DialogResult.OK)
									{
										return;
									}
								}
							}
						}
						// A missing folder is created; for FTP this is the fresh temporary folder.
						if (!Directory.Exists(strTargetDir))
						{
							Directory.CreateDirectory(strTargetDir);
						}
						if (!m_boUseFtp)
						{
							// Only medium folders are remembered, never the temporary FTP folder.
							GlobalUserSettings.Set("DeviceImageFolder", strTargetDir);
						}
						// The progress dialog is passed into CreateImage and the FTP upload, and
						// it is stopped on every path out.
						using (ProgressDialog clProgressDlg = new ProgressDialog())
						{
							clProgressDlg.Title = ResFactory.ResourceManager.GetString(m_boUseFtp
								? "Title_WritingViaFtp" : "Title_WritingToMedium");
							clProgressDlg.Animation = ProgressAnimation.FileCopy;
							clProgressDlg.ShowImmediately = true;
							clProgressDlg.Start(m_clMainWindow);
							Cursor clMainCursor = m_clMainWindow.Cursor;
							m_clMainWindow.Cursor = Cursors.WaitCursor;
							try
							{
								if (boTargetDirNotEmpty)
								{
									// Deltete remaining files (remember: write only access on FTP):
									string [] astrFiles = Directory.GetFiles(strTargetDir, "*.*");
									foreach (string strFile in astrFiles)
									{
										File.Delete(strFile);
									}
									string [] astrSubDirs = Directory.GetDirectories(strTargetDir, "*.*");
									foreach (string strDir in astrSubDirs)
									{
										Device.RecursiveDeleteDirectory(strDir);
									}
								}
								// The image must be complete before the upload, because FtpAccess
								// reads it from the same folder.
								m_clMainWindow.m_clDevice.CreateImage(strTargetDir, m_boUseFtp, true, clProgressDlg);
								if (m_boUseFtp)
								{
									FtpServer clFtpServerSetting = m_clMainWindow.m_clDevice.Root.GeneralSettings.FtpServer;
									FtpServer clFtpProxySetting = GlobalUserSettings.FtpProxy;
									using (FtpAccess clFtpAccess = new FtpAccess(clFtpServerSetting, clFtpProxySetting))
									{
										clFtpAccess.WriteConfiguration(strTargetDir, clProgressDlg);
									}
								}
							}
							catch (OperationAbortedException)
							{
								// A cancel from the progress dialog ends the write without a
								// message.
								clProgressDlg.Stop();
								m_clMainWindow.Cursor = clMainCursor;
							}
							catch (Exception clEx)
							{
								// Other failures are shown in a message box here, so they never
								// reach OnUIThreadException.
								clProgressDlg.Stop();
								m_clMainWindow.Cursor = clMainCursor;
								MessageBox.Show(owner, clEx.Message, m_clMainWindow.Text);
							}
							finally
							{
								// The temporary FTP folder is removed even when creating or
								// uploading the image failed.
								if (m_boUseFtp)
								{
									// Dont' expect the ftp server to be clean:
									Device.RecursiveDeleteDirectory(strTargetDir);
								}
								
								clProgressDlg.Stop();
								m_clMainWindow.Cursor = clMainCursor;
							}
						} // using(...)
					}
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}

			//***ICheckResult***
			public void ReportError(CheckSeverity enSeverity, object clWhere, string strError)
			{
				// Same counting and XML building as ConfigurationCheckCommand.ReportError.
				if (enSeverity == CheckSeverity.Error)
				{
					m_dwErrors++;
				}
				else if (enSeverity == CheckSeverity.Warning)
				{
					m_dwWarnings++;
				}
				XmlElement clError = m_clResultDocument.CreateElement("error");
				clError.SetAttribute("severity", enSeverity.ToString());
				clError.InnerText = strError;
				m_clResultRoot.AppendChild(clError);
			}
		}

		private class DeviceReadCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private bool m_boUseFtp;
			public DeviceReadCommand(MainWindow clMainWindow, bool boUseFtp)
			{
				m_clMainWindow = clMainWindow;
				m_boUseFtp = boUseFtp;
			}

			/// <summary>
			/// As with the write command, only the FTP variant depends on the FTP setting; the
			/// medium variant's state is left alone.
			/// </summary>
			public override void UpdateUIState(IUpdateUIState clState)
			{
				if (m_boUseFtp)
				{
					clState.Enable(m_clMainWindow.m_clDevice.Root.GeneralSettings.EnableFTPTransfer);
				}
			}

			public override void Execute(IWin32Window owner)
			{
				// Reading replaces the current configuration, so the user confirms first.
				if (MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_ImportRoot"),
					ResFactory.ResourceManager.GetString("Message_UserWarning"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					return;
				}

				string strSourceDirectory = null;
				if (m_boUseFtp)
				{
					// For FTP, the configuration is first downloaded into a fresh temporary
					// folder, which then serves as the source for the same import path as a medium
					// folder.
					string strSubDir = Guid.NewGuid().ToString("N");
					strSourceDirectory = Path.Combine(Path.GetTempPath(), strSubDir);
					if (!Directory.Exists(strSourceDirectory))
					{
						Directory.CreateDirectory(strSourceDirectory);
					}

					FtpServer clFtpServerSetting = m_clMainWindow.m_clDevice.Root.GeneralSettings.FtpServer;
					FtpServer clFtpProxySetting = GlobalUserSettings.FtpProxy;
					using (FtpAccess clFtpAccess = new FtpAccess(clFtpServerSetting, clFtpProxySetting))
					{
						using (ProgressDialog clProgressDlg = new ProgressDialog())
						{
							clProgressDlg.Title = ResFactory.ResourceManager.GetString("Title_ReadingFromFtp");
							clProgressDlg.Animation = ProgressAnimation.FileCopy;
							clProgressDlg.ShowImmediately = true;
							clProgressDlg.Start(m_clMainWindow);
							Cursor clMainCursor = m_clMainWindow.Cursor;
							m_clMainWindow.Cursor = Cursors.WaitCursor;
							try
							{
								// On cancel or failure the temporary folder is deleted and the
								// source set to null, which skips the whole import below.
								clFtpAccess.ReadConfiguration(strSourceDirectory, clProgressDlg);
							}
							catch (OperationAbortedException)
							{
								Device.RecursiveDeleteDirectory(strSourceDirectory);
								strSourceDirectory = null;
							}
							catch (Exception clEx)
							{
								MessageBox.Show(owner, clEx.Message, m_clMainWindow.Text);
								Device.RecursiveDeleteDirectory(strSourceDirectory);
								strSourceDirectory = null;
							}
							finally
							{
								clProgressDlg.Stop();
								m_clMainWindow.Cursor = clMainCursor;
							}
						}
					}
				}
				else
				{
					// The folder dialog cannot create folders here, because an existing image is
					// expected.
					FolderBrowserDialog clDialog = new FolderBrowserDialog();
					clDialog.ShowNewFolderButton = false;
					string strInitialDir = (string)GlobalUserSettings.Get("DeviceImageFolder", typeof(string));
					if (strInitialDir != null)
					{
						clDialog.SelectedPath = strInitialDir;
					}
					if (clDialog.ShowDialog(owner) == DialogResult.OK)
					{
						strSourceDirectory = clDialog.SelectedPath;
						// A medium folder counts as a device image only if it contains config.hex,
						// and only then is it remembered as the image folder.
						if (!File.Exists(Path.Combine(strSourceDirectory, "config.hex")))
						{
							string msg = ResFactory.ResourceManager.GetString("Message_NoDeviceDataFound");
							if (m_clMainWindow.m_clDevice.ManufacturerID == 12 || m_clMainWindow.m_clDevice.ManufacturerID == 100)
							{
								msg = msg.Replace("Touch Panel 2", "Touch Panel 7");
							}
							MessageBox.Show(owner, msg,
								m_clMainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
						GlobalUserSettings.Set("DeviceImageFolder", strSourceDirectory);
					}
				}

				// A null source means the user cancelled the folder choice or the download failed,
				// so nothing is imported.
				if (strSourceDirectory != null)
				{
					// Everything below sits inside this try, so every return still deletes the
					// temporary FTP folder.
					try
					{
						Device.ImportInfo clImportInfo;
						using (ProgressDialog clProgressDlg = new ProgressDialog())
						{
							m_clMainWindow.Activate(); // You never know...
                            clProgressDlg.Title = ResFactory.ResourceManager.GetString("Title_ReadingFromMedium");
							clProgressDlg.Animation = ProgressAnimation.FileCopy;
							clProgressDlg.ShowImmediately = true;
							clProgressDlg.Start(m_clMainWindow);
							Cursor clMainCursor = m_clMainWindow.Cursor;
							m_clMainWindow.Cursor = Cursors.WaitCursor;
							try
							{
								// LoadImage reads the folder into an ImportInfo; Import is called
								// only after the version prompts and the import dialog.
								clImportInfo = Device.LoadImage(strSourceDirectory, m_clMainWindow.m_clDevice);
							}
							catch (OperationAbortedException)
							{
								// Cancelling the load ends the command silently. The progress
								// dialog is still stopped in the finally block.
								return;
							}
							catch (LoadImageException exLoadImage)
							{
								// A load failure is shown as a warning only after the progress
								// dialog has stopped and the main window is in front, so the box
								// is not hidden behind them.
								clProgressDlg.Stop();
								m_clMainWindow.Activate();
								m_clMainWindow.BringToFront();
								m_clMainWindow.Cursor = clMainCursor;
								MessageBox.Show(owner, exLoadImage.Message,
									m_clMainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return; // Fehler wurden schon gemeldet und dargestellt
							}
							finally
							{
								clProgressDlg.Stop();
								m_clMainWindow.Activate();
								m_clMainWindow.BringToFront();
								m_clMainWindow.Cursor = clMainCursor;
							}
						} // using(...)
						// An older configuration continues only on Yes. Older firmware continues
						// on OK. Newer firmware continues on OK, with Cancel as the default
						// button.
						if (clImportInfo.RelativeConfigVersion == Device.RelativeVersion.Older &&
							MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_RelativeConfigVersion_Older"),
							m_clMainWindow.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
						{
							return;
						}
						// Because of the else, at most one firmware prompt appears, for older or
						// for newer firmware. Example: an older configuration with newer firmware
						// needs Yes and then OK to continue.
						if (clImportInfo.RelativeFirmwareVersion == Device.RelativeVersion.Older &&
							MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_RelativeFirmwareVersion_Older"),
							m_clMainWindow.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
						{
							return;
						}
						else if (clImportInfo.RelativeFirmwareVersion == Device.RelativeVersion.Newer &&
							MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_RelativeFirmwareVersion_Newer"),
							m_clMainWindow.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.OK)
						{
							return;
						}
						// The image counts as unloaded when the non-visual page holds at most two
						// children, every navigation page is empty and there is no other page. In
						// that case the user must confirm, and the default answer is No.
						bool boNoContent = true;
						foreach (Element clChild in clImportInfo.ImportedRoot.Root.Children)
						{
							if (clChild is NonVisualFunctionsPage)
							{
								if (clChild.Children.Count > 2) // More than "Generic Switch" and push button
								{
									boNoContent = false;
								}
							}
							else if (clChild is NavigationPage)
							{
								if (clChild.Children.Count > 0)
								{
									boNoContent = false;
								}
							}
							else
							{
								// Function pages
								boNoContent = false;
							}
						}
						if (boNoContent &&
							MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_Read_Unloaded"),
							m_clMainWindow.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
						{
							return;
						}
						// A missing main navigation page is added, and empty standard and home
						// page references are pointed at it before the import dialog opens.
						if (clImportInfo.ImportedRoot.Root.MainNavigationPage == null)
						{
							clImportInfo.ImportedRoot.Root.AddChild(new NavigationPage());
						}
						if (clImportInfo.ImportedRoot.Root.GeneralSettings.StandardPageID.IsEmpty)
						{
							clImportInfo.ImportedRoot.Root.GeneralSettings.StandardPageID = PageRef.MainNavigationPage;
						}
						if (clImportInfo.ImportedRoot.Root.GeneralSettings.NavigationHomePageID.IsEmpty)
						{
							clImportInfo.ImportedRoot.Root.GeneralSettings.NavigationHomePageID = PageRef.MainNavigationPage;
						}
						// An icon from the element tree's image list is passed to the import
						// dialog.
						Image clFrontPageIcon = m_clMainWindow.m_clElementTree.ImageList.Images[15];
						ExportImportDialog clDlg = new ExportImportDialog(m_clMainWindow.m_clDevice,
							clImportInfo.ImportedRoot, clImportInfo, clFrontPageIcon);
						if (clDlg.ShowDialog(owner) == DialogResult.OK)
						{
							Device.ImportResult clResult;
							Cursor clCursor = m_clMainWindow.Cursor;
							m_clMainWindow.Cursor = Cursors.WaitCursor;
							try
							{
								// The dialog's choices for languages, external and internal group
								// addresses and slideshow images become the import options.
								Device.ImportOptions clImportOptions = new Device.ImportOptions();
								clImportOptions.ImportLanguages = clDlg.Languages;
								clImportOptions.WithExternalGroupAddresses = clDlg.WithExternalGroupAddresses;
								clImportOptions.WithInternalGroupAddresses = clDlg.WithInternalGroupAddresses;
								clImportOptions.WithSlideshowImages = clDlg.WithSlideshowImages;
								clResult = m_clMainWindow.m_clDevice.Import(null, clImportInfo, clImportOptions);
								// Reading an image with older firmware switches the firmware
								// update on for the next write.
								if (clImportInfo.RelativeFirmwareVersion == Device.RelativeVersion.Older)
								{
									m_clMainWindow.m_clDevice.IncludeFirmwareUpdate = true;
								}
								// The selection is cleared before the three views are given the
								// device again, and the Root is selected afterward.
								m_clMainWindow.m_clElementTree.SelectedElement = null;
								m_clMainWindow.m_clElementTree.Device = m_clMainWindow.m_clDevice;
								m_clMainWindow.m_clGroupAddressTree.Device = m_clMainWindow.m_clDevice;
								m_clMainWindow.m_clPropertyGrid.Device = m_clMainWindow.m_clDevice;
								m_clMainWindow.m_clElementTree.SelectedElement = m_clMainWindow.m_clDevice.Root;
							}
							finally
							{
								m_clMainWindow.Cursor = clCursor;
							}
							// Import errors are listed after the cursor has been restored.
							if (clResult.Errors.Length > 0)
							{
								ImportErrorDialog clErrorDialog = new ImportErrorDialog();
								clErrorDialog.Errors = clResult.Errors;
								clErrorDialog.ShowDialog(owner);
							}
							// info.xml is optional. When present, the user is also offered to read
							// the system status from the same folder.
							if (File.Exists(Path.Combine(strSourceDirectory, "info.xml")))
							{
								if (MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_ReadSystemStatus"),
									m_clMainWindow.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
								{
									// ReadSystemStatus reads from the same folder; for FTP, the
									// finally block deletes that folder right afterward.
									m_clMainWindow.m_clDevice.ReadSystemStatus(strSourceDirectory);
								}
							}
						}
					}
					finally
					{
						if (m_boUseFtp)
						{
							Device.RecursiveDeleteDirectory(strSourceDirectory);
						}
					}
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class DeviceReadSystemStatusCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public DeviceReadSystemStatusCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// Reads the system status from a folder on a medium; the folder dialog cannot
				// create folders here.
				FolderBrowserDialog clDialog = new FolderBrowserDialog();
				clDialog.ShowNewFolderButton = false;
				string strInitialDir = (string)GlobalUserSettings.Get("DeviceImageFolder", typeof(string));
				if (strInitialDir != null)
				{
					clDialog.SelectedPath = strInitialDir;
				}
				if (clDialog.ShowDialog(m_clMainWindow) == DialogResult.OK)
				{
					string strFolder = clDialog.SelectedPath;
					// A folder counts only if it contains info.xml, and only then is it
					// remembered.
					if (!File.Exists(Path.Combine(strFolder, "info.xml")))
					{
						string msg = ResFactory.ResourceManager.GetString("Message_NoDeviceSystemStatusFound");
						if (m_clMainWindow.m_clDevice.ManufacturerID == 12 || m_clMainWindow.m_clDevice.ManufacturerID == 100)
						{
							msg = msg.Replace("Touch Panel 2", "Touch Panel 7");
						}
						MessageBox.Show(owner, msg,
							m_clMainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					GlobalUserSettings.Set("DeviceImageFolder", strFolder);
					// The status is read only after the folder has been remembered as the image
					// folder.
					m_clMainWindow.m_clDevice.ReadSystemStatus(strFolder);
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class DeviceFirmwareUpdateCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public DeviceFirmwareUpdateCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				// The menu item shows a check mark while the firmware update is included. Reading
				// older firmware sets this flag, and the write prompt may clear it.
				clState.SetCheck(m_clMainWindow.m_clDevice.IncludeFirmwareUpdate);
			}

			public override void Execute(IWin32Window owner)
			{
				// Toggles the flag that DeviceWriteCommand checks before writing and that the menu
				// shows as a check mark.
				m_clMainWindow.m_clDevice.IncludeFirmwareUpdate = !m_clMainWindow.m_clDevice.IncludeFirmwareUpdate;
			}
		}

		/// <summary>
		/// Writes the image of a freshly created unloaded device. From the current device it takes
		/// only the manufacturer ID, the application program number and version, and the primary
		/// language; none of its configuration is written.
		/// </summary>
		private class DeviceUnloadCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public DeviceUnloadCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// The target folder is chosen the same way as in DeviceWriteCommand, and a drive
				// root is refused in the same way.
				FolderBrowserDialog clDialog = new FolderBrowserDialog();
				clDialog.ShowNewFolderButton = true;
				string strInitialDir = (string)GlobalUserSettings.Get("DeviceImageFolder", typeof(string));
				if (strInitialDir != null)
				{
					clDialog.SelectedPath = strInitialDir;
				}
				string strTargetDir = null;
				while (true)
				{
					if (clDialog.ShowDialog(m_clMainWindow) != DialogResult.OK)
					{
						break;
					}
					string strRoot = Path.GetPathRoot(clDialog.SelectedPath);
					// Windows XP comes up with "\\" as the root and the folder as the path
					// Windows 7 comes up with "C:\" as the root and the physical folder as the path
					if (strRoot != clDialog.SelectedPath)
					{
						strTargetDir = clDialog.SelectedPath;
						break;
					}
					string msg2 = string.Format(ResFactory.ResourceManager.GetString("Message_TargetDirectoryIsRoot"), clDialog.SelectedPath);
					MessageBox.Show(owner, msg2,
						m_clMainWindow.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (strTargetDir != null)
				{
					// A non-empty folder must be confirmed, with Cancel as the default button; its
					// contents are then deleted under the progress dialog.
					bool boTargetDirNotEmpty = false;
					if (Directory.Exists(strTargetDir))
					{
						if (Directory.GetFiles(strTargetDir, "*.*").Length > 0 ||
							Directory.GetDirectories(strTargetDir, "*.*").Length > 0)
						{
							boTargetDirNotEmpty = true;
							string msg = string.Format(ResFactory.ResourceManager.GetString("Message_DeleteTargetDirectory"), strTargetDir);
							if (MessageBox.Show(owner, msg, m_clMainWindow.Text,
								MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
								!= DialogResult.OK)
							{
								return;
							}
						}
					}
					// The folder is remembered before writing, so it is kept even if the write
					// then fails.
					GlobalUserSettings.Set("DeviceImageFolder", strTargetDir);
					using (ProgressDialog clProgressDlg = new ProgressDialog())
					{
						clProgressDlg.Title = ResFactory.ResourceManager.GetString("Title_WritingToMedium");
						clProgressDlg.Animation = ProgressAnimation.FileCopy;
						clProgressDlg.ShowImmediately = true;
						clProgressDlg.Start(m_clMainWindow);
						Cursor clMainCursor = m_clMainWindow.Cursor;
						m_clMainWindow.Cursor = Cursors.WaitCursor;
						// There is no catch here. Errors reach OnUIThreadException after the
						// progress dialog has stopped and the cursor is restored.
						try
						{
							if (boTargetDirNotEmpty)
							{
								// Delete remaining files:
								string [] astrFiles = Directory.GetFiles(strTargetDir, "*.*");
								foreach (string strFile in astrFiles)
								{
									File.Delete(strFile);
								}
								string [] astrSubDirs = Directory.GetDirectories(strTargetDir, "*.*");
								foreach (string strDir in astrSubDirs)
								{
									Device.RecursiveDeleteDirectory(strDir);
								}
							}
							// A separate device is built and written; the configuration being
							// edited is not changed.
							Device clDevice = Device.CreateUnloadedDevice();
							clDevice.ManufacturerID = m_clMainWindow.m_clDevice.ManufacturerID;
							clDevice.ApplicationProgramNumber = m_clMainWindow.m_clDevice.ApplicationProgramNumber;
							clDevice.ApplicationProgramVersion = m_clMainWindow.m_clDevice.ApplicationProgramVersion;
							// The primary language code and name are copied from slot 0 of the
							// current device.
							clDevice.TextResourceManager.SetLanguageCode(0, m_clMainWindow.m_clDevice.TextResourceManager.GetLanguageCode(0));
							clDevice.TextResourceManager.SetLanguageName(0, m_clMainWindow.m_clDevice.TextResourceManager.GetLanguageName(0));
							clDevice.IndividualAddress = 0xFFFF;
							clDevice.Root.GeneralSettings.InitializeAllTexts();
							// Written with the FTP flag off, like a write to a medium.
							clDevice.CreateImage(strTargetDir, false, true, clProgressDlg);
						}
						finally
						{
							clProgressDlg.Stop();
							m_clMainWindow.Cursor = clMainCursor;
						}
					} // using(...)
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Toggles the preview. Opening it requires a preview check without errors; any error shows
		/// the full check report instead.
		/// </summary>
		private class ViewPreviewCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public ViewPreviewCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

            public override void Execute(IWin32Window owner)
            {
                // The preview check runs on every call, even when the command would only hide the
                // preview.
                Device.CheckResultsCountOnly clCheckResults = new Device.CheckResultsCountOnly();
                m_clMainWindow.m_clDevice.Check(clCheckResults, Device.CheckOptions.Preview);
                if (clCheckResults.Errors > 0) // Wird eh schon gecached...
                {
                    if (m_clMainWindow.m_clPreviewProxy != null)
                    {
                        if (m_clMainWindow.m_clPreviewProxy.Visible)
                        {
                            m_clMainWindow.m_clPreviewProxy.Hide();
                        }
                    }
                    MessageBox.Show(owner, ResFactory.ResourceManager.GetString("Message_CannotOpenPreview"),
                        m_clMainWindow.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ConfigurationCheckCommand clCommand = new ConfigurationCheckCommand(m_clMainWindow);
                    clCommand.Execute(owner);
                    return;
                }

                // There is one proxy per window. It is created on first use, reused afterwards,
                // and disposed in OnClosed.
                if (m_clMainWindow.m_clPreviewProxy == null)
                {
                    // The selection handler lets clicks in the preview move the element tree's
                    // selection.
                    m_clMainWindow.m_clPreviewProxy = new PreviewProxy();
                    m_clMainWindow.m_clPreviewProxy.SelectionChanged += new PreviewProxy.SelectionChangedHandler(m_clMainWindow.PreviewSelectionChanged);
                }
                if (!m_clMainWindow.m_clPreviewProxy.Visible)
                {
                    // Start is called every time a hidden preview is opened, before the first
                    // image is built for it.
                    m_clMainWindow.m_clPreviewProxy.Start();
                    string strTemporaryDirectory = m_clMainWindow.m_clPreviewProxy.BeginCreateNewImage();
                    try
                    {
                        // The version is recorded so that OnIdle rebuilds the image only after the
                        // next change.
                        m_clMainWindow.m_dwLastPreviewImageVersion = m_clMainWindow.m_clDevice.CreateImage(strTemporaryDirectory, false, false);
                        m_clMainWindow.m_clPreviewProxy.EndCreateNewImage(true, true);
                    }
                    catch (Exception)
                    {
                        m_clMainWindow.m_clPreviewProxy.EndCreateNewImage(false, false);
                        throw;
                    }
                    Page clPage;
                    int sdwElement;
                    m_clMainWindow.m_clElementTree.GetSelectedPageAndElement(out clPage, out sdwElement);
                    PageRef clCurrentPage = (clPage != null) ? clPage.PageID : new PageRef();
                    m_clMainWindow.m_clPreviewProxy.Show(clCurrentPage, (short)sdwElement, Interop.ImageOwner.izLoadPageRequest);
                    // The page and element are recorded so that OnIdle does not send the same page
                    // again straight away.
                    m_clMainWindow.m_clLastPreviewPage = clCurrentPage;
                    m_clMainWindow.m_sdwLastPreviewElement = sdwElement;
                }
                else
                {
                    // A visible preview is hidden, not disposed, so the next run reuses the same
                    // proxy.
                    m_clMainWindow.m_clPreviewProxy.Hide();
                }
            }

			public override void UpdateUIState(IUpdateUIState clState)
			{
				bool boVisible = false;
				if (m_clMainWindow.m_clPreviewProxy != null)
				{
					boVisible = m_clMainWindow.m_clPreviewProxy.Visible;
				}
				// The menu item shows a check mark while the preview is visible.
				clState.SetCheck(boVisible);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a new element of the given type under the selected element. When the Root cannot
		/// take that type but its non-visual functions page can, the new element goes there. A
		/// NavigationPage is never added directly under the Root by this command.
		/// </summary>
		public class AddNewCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private Type m_clType;
			public AddNewCommand(MainWindow clMainWindow, Type clType)
			{
				m_clMainWindow = clMainWindow;
				m_clType = clType;
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				// Enabled whenever an element is selected in the element tree, whether or not that
				// tree has focus.
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				if (clElement == null)
				{
					clState.Enable(false);
					return;
				}
				// CanAddChildren returns a number; any non-zero value means the type is accepted.
				if (clElement.CanAddChildren(m_clType) != 0)
				{
					if (clElement is Root && m_clType == typeof(NavigationPage))
					{
						clState.Enable(false);
						return;
					}
					clState.Enable(true);
				}
				else if (clElement is Root && ((Root)clElement).NonVisualFunctionsPage.CanAddChildren(m_clType) != 0)
				{
					clState.Enable(true);
				}
				else
				{
					clState.Enable(false);
				}
			}

			/// <summary>
			/// Example: with the Root selected and a type that the Root refuses but its non-visual
			/// functions page accepts, that page becomes the parent of the new element.
			/// </summary>
			public override void Execute(IWin32Window owner)
			{
				Element clElement = m_clMainWindow.m_clElementTree.SelectedElement;
				if (clElement == null)
				{
					return;
				}
				// This repeats the target choice made in UpdateUIState.
				if (clElement.CanAddChildren(m_clType) != 0)
				{
					if (clElement is Root && m_clType == typeof(NavigationPage))
					{
						return;
					}
				}
				else if (clElement is Root && ((Root)clElement).NonVisualFunctionsPage.CanAddChildren(m_clType) != 0)
				{
					clElement = ((Root)clElement).NonVisualFunctionsPage;
				}
				// The element tree's AddNewCommand creates the element and inserts it under the
				// chosen parent.
				ElementTreeControl.AddNewCommand clAddNewCommand = new ElementTreeControl.AddNewCommand(m_clMainWindow.m_clElementTree, clElement, m_clType);
				clAddNewCommand.Execute(owner);
			}
			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Shows, hides or toggles the resource monitor. A window the user has closed is detected
		/// through ObjectDisposedException and recreated on the next show.
		/// </summary>
		private class ViewResourceMonitorCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			private Method m_enMethod;
			/// <summary>
			/// The menu item uses Toggle, and the status panel and OnIdle use Show; none of the
			/// constructor's registrations uses Hide.
			/// </summary>
			public enum Method { Hide, Show, Toggle };

			public ViewResourceMonitorCommand(MainWindow clMainWindow, Method enMethod)
			{
				m_clMainWindow = clMainWindow;
				m_enMethod = enMethod;
			}

			public override void Execute(IWin32Window owner)
			{
				switch (m_enMethod)
				{
					case Method.Show:
						this.Show(true);
						break;
					case Method.Hide:
						this.Show(false);
						break;
					case Method.Toggle:
						this.Show(!this.IsVisible());
						break;
				}
			}
			
			public override void UpdateUIState(IUpdateUIState clState)
			{
				clState.SetCheck(IsVisible());
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}

			/// <summary>
			/// Reading Visible on a disposed monitor throws ObjectDisposedException; the field is
			/// then cleared and false is returned.
			/// </summary>
			private bool IsVisible()
			{
				bool boVisible = false;
				try
				{
					if (m_clMainWindow.m_clResourceMonitor != null)
					{
						boVisible = m_clMainWindow.m_clResourceMonitor.Visible;
					}
				}
				catch (ObjectDisposedException)
				{
					m_clMainWindow.m_clResourceMonitor = null;
				}
				return boVisible;
			}

			/// <summary>
			/// Example: the user closed the monitor, so the field still refers to a disposed form.
			/// Setting Visible throws; for a show, a new monitor is created, filled with the last
			/// usage and made visible and enabled, while for a hide the field is simply cleared.
			/// </summary>
			private void Show(bool boShow)
			{
				if (m_clMainWindow.m_clResourceMonitor == null)
				{
					if (!boShow)
					{
						return;
					}
					this.Create();
					// A new monitor is filled with the last known usage before it is shown.
					m_clMainWindow.m_clResourceMonitor.Update(m_clMainWindow.m_stMemoryUsage);
				}
				try
				{
					m_clMainWindow.m_clResourceMonitor.Visible = boShow;
				}
				catch (ObjectDisposedException)
				{
					if (boShow)
					{
						this.Create();
						m_clMainWindow.m_clResourceMonitor.Update(m_clMainWindow.m_stMemoryUsage);
						m_clMainWindow.m_clResourceMonitor.Visible = true;
						m_clMainWindow.m_clResourceMonitor.Enabled = true;
					}
					else
					{
						m_clMainWindow.m_clResourceMonitor = null;
					}
				}
			}

			/// <summary>
			/// The new monitor is owned by the main window and stays hidden until Show sets
			/// Visible.
			/// </summary>
			private void Create()
			{
				Screen clScreen = Screen.FromControl(m_clMainWindow);
				m_clMainWindow.m_clResourceMonitor = new ResourceMonitor();
				m_clMainWindow.m_clResourceMonitor.Owner = m_clMainWindow;
				// The monitor opens beside the main window's right edge. As an owned form it is
				// minimized and closed together with the main window.
				m_clMainWindow.m_clResourceMonitor.Left = m_clMainWindow.Right;
				m_clMainWindow.m_clResourceMonitor.Top = m_clMainWindow.Top;
				m_clMainWindow.m_clResourceMonitor.InitAppearance();
			}
		}

		private class ViewOptionsCommand : UICommand
		{
			/// <summary>
			/// Protected so that StatusBarCurrentLanguageCommand can reach the window.
			/// </summary>
			protected MainWindow m_clMainWindow;
			public ViewOptionsCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				using (OptionsDialog clDlg = new OptionsDialog(m_clMainWindow.m_clDevice))
				{
					clDlg.ShowDialog(m_clMainWindow);
					// Only a changed display language triggers the refresh.
					if (clDlg.DisplayLanguageChanged)
					{
						m_clMainWindow.UpdateAfterDisplayLanguageChange();
					}
				}
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		/// <summary>
		/// Opens the same options dialog, and the status panel text shows the current UI language
		/// name.
		/// </summary>
		private class StatusBarCurrentLanguageCommand : ViewOptionsCommand
		{
			public StatusBarCurrentLanguageCommand(MainWindow clMainWindow)
				: base(clMainWindow)
			{
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				// The language name is looked up for the current UI language each time the state
				// is updated.
				clState.SetText(m_clMainWindow.m_clDevice.TextResourceManager.GetLanguageName(m_clMainWindow.m_clDevice.TextResourceManager.CurrentUILanguage));
			}
		}

		private class HelpContentsCommand : UICommand
		{
			private MainWindow m_clMainWindow;

			public HelpContentsCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				// Help.ShowHelp opens the help file with the main window as parent.
				Help.ShowHelp(m_clMainWindow, m_clMainWindow.m_strHelpFile);
			}

			public override void UpdateUIState(IUpdateUIState clState)
			{
				// Enabled only when the help file was found at startup.
				clState.Enable(m_clMainWindow.m_strHelpFile != null && m_clMainWindow.m_strHelpFile.Length > 0);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}

		private class HelpAboutCommand : UICommand
		{
			private MainWindow m_clMainWindow;
			public HelpAboutCommand(MainWindow clMainWindow)
			{
				m_clMainWindow = clMainWindow;
			}

			public override void Execute(IWin32Window owner)
			{
				Form clMyForm;
				// Manufacturer IDs 12 and 100 get their own about box; every other ID gets the
				// default one.
				switch (m_clMainWindow.m_clDevice.ManufacturerID)
				{
					default:
						clMyForm = new AboutBox();
						break;
					case 12:
						clMyForm = new AboutBoxBriritor();
						break;
					case 100:
						clMyForm = new AboutBoxZallanex();
						break;
				}
				clMyForm.ShowDialog(owner);
			}

			public override bool NeedsParentUndoUnit()
			{
				return false;
			}
		}
		#endregion

	}
}
