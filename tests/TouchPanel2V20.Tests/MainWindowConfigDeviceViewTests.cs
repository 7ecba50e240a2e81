/*
 * Opens MainWindow on a built device and clicks its Configuration, Device and View menu items
 * through reflection. Modal dialogs block the click, so their answers are queued beforehand. A
 * WinForms timer ticking every 50 ms finds each newly shown modal form and hands it the next
 * queued answer through BeginInvoke, or closes it when none is left. Press, Choose and Then queue
 * answers, Popup refreshes a menu before its item is read, and Click checks that the item is
 * enabled before clicking it. The constructor saves the user's registry settings, and Dispose
 * restores them, closes the window and fails the test if a dialog never took its answer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.MainUI;
using Microsoft.Win32;
using Xunit;


namespace TouchPanel2V20.Tests
{
    /// <summary>
    /// The main window's Configuration, Device and View menus, clicked as the user clicks them. The
    /// modal dialogs they open are answered in the order they open.
    /// </summary>
    public class MainWindowConfigDeviceViewTests : IDisposable
    {
        /// <summary>
        /// All private members the tests reach are instance members, looked up with these flags.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string m_strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Answers in the order the modal dialogs are expected to open; each answer is taken once.
        /// </summary>
        private readonly Queue<Action<Form>> m_aclAnswers = new Queue<Action<Form>>();
        /// <summary>
        /// Every modal form answered so far, in order, so a test can check which dialog opened
        /// first or last.
        /// </summary>
        private readonly List<Form> m_aclShown = new List<Form>();
        /// <summary>
        /// When each form got its answer; a form listed here is never answered again on later
        /// ticks.
        /// </summary>
        private readonly Dictionary<Form, DateTime> m_aclAnswered = new Dictionary<Form, DateTime>();
        /// <summary>
        /// The first form that ignored its answer; Dispose asserts that this stays null.
        /// </summary>
        private string m_strNotTaken;
        private readonly System.Windows.Forms.Timer m_clTimer = new System.Windows.Forms.Timer();
        private readonly Dictionary<string, object> m_aclSettings = new Dictionary<string, object>();
        private MainWindow m_clWindow;

        /// <summary>
        /// The user settings the dialogs change (folders, proxy, languages) are put back afterwards.
        /// </summary>
        public MainWindowConfigDeviceViewTests()
        {
            // Snapshot of every value under the user settings key, restored in Dispose.
            RegistryKey clKey = GlobalUserSettings.GetRegistryKey(true);
            foreach (string strName in clKey.GetValueNames())
                m_aclSettings[strName] = clKey.GetValue(strName);
            // The file dialogs open in the test's folder, not in one a run before deleted.
            foreach (string strName in new string[] { "TextExportImportFolder", "ImageAddFolder", "ImageExportImportFolder" })
                clKey.SetValue(strName, m_strDir);
            // A Forms timer ticks through the message loop, which a modal dialog keeps running, so
            // answers arrive while a menu click is still blocked in that dialog.
            m_clTimer.Interval = 50;
            m_clTimer.Tick += delegate
            {
                // A dialog is answered once it is shown, when it can take the answer. One still shown
                // two minutes after its answer has not taken it: the test fails, and it is closed.
                foreach (Form clForm in new List<Form>(OpenForms()))
                {
                    if (clForm.Modal && clForm.Visible && !m_aclAnswered.ContainsKey(clForm))
                    {
                        m_aclShown.Add(clForm);
                        m_aclAnswered[clForm] = DateTime.Now;
                        // BeginInvoke runs the answer on the form after the tick returns. With no
                        // answer queued the form is just closed, so an unexpected dialog neither
                        // hangs the test nor takes an answer meant for a later one.
                        clForm.BeginInvoke(m_aclAnswers.Count > 0 ? m_aclAnswers.Dequeue() : delegate(Form clExtra) { clExtra.Close(); }, clForm);
                    }
                    else if (m_aclAnswered.ContainsKey(clForm) && clForm.Visible && (m_strNotTaken == null) && (DateTime.Now - m_aclAnswered[clForm] > TimeSpan.FromMinutes(2)))
                    {
                        // Only the first such form is recorded, since the null check above allows
                        // a single message.
                        m_strNotTaken = clForm.GetType().Name + " did not take its answer";
                        clForm.Close();
                    }
                }
            };
            m_clTimer.Start();
        }

        /// <summary>
        /// The window is closed, not only disposed, so that it leaves Application.Idle. Under Mono
        /// the forms it owns (the resource monitor) stay open, and are disposed here.
        /// </summary>
        public void Dispose()
        {
            ((Device)Field(m_clWindow, "m_clDevice")).Modified = false;
            // Modified was reset first, so the window closes with nothing unsaved to report.
            m_clWindow.Close();
            // The forms are copied first, since disposing a form removes it from
            // Application.OpenForms during the loop.
            foreach (Form clForm in new List<Form>(OpenForms()))
                clForm.Dispose();
            m_clTimer.Dispose();
            Directory.Delete(m_strDir, true);
            // Deleting every value first also drops settings a dialog added, before the snapshot
            // is written back.
            RegistryKey clKey = GlobalUserSettings.GetRegistryKey(true);
            foreach (string strName in clKey.GetValueNames())
                clKey.DeleteValue(strName);
            foreach (KeyValuePair<string, object> clSetting in m_aclSettings)
                clKey.SetValue(clSetting.Key, clSetting.Value);
            // Asserted after all cleanup, so a failing test still leaves the folder and settings
            // as they were found.
            Assert.Null(m_strNotTaken);
        }

        /// <summary>
        /// Application.OpenForms is non-generic; this yields it typed so it can be copied into a
        /// List&lt;Form&gt;.
        /// </summary>
        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form clForm in Application.OpenForms)
                yield return clForm;
        }

        /// <summary>
        /// Climbs the base types until one declares the field, so private fields of a base class
        /// are found too. An unknown name runs past object to null and throws.
        /// </summary>
        private static object Field(object clObject, string strName)
        {
            Type clType = clObject.GetType();
            while (clType.GetField(strName, Private) == null)
                clType = clType.BaseType;
            return clType.GetField(strName, Private).GetValue(clObject);
        }

        private static void Handler(Form clForm, string strName)
        {
            // Runs a private handler by name with a null sender and empty arguments.
            clForm.GetType().GetMethod(strName, Private).Invoke(clForm, new object[] { null, EventArgs.Empty });
        }

        private static MenuItem Popup(MainWindow clWindow, string strMenu, string strItem)
        {
            // Raises the menu's protected OnPopup first, so the window can refresh its items'
            // Enabled and Checked state before Click or an assertion reads them.
            typeof(MenuItem).GetMethod("OnPopup", Private).Invoke(Field(clWindow, strMenu), new object[] { EventArgs.Empty });
            return (MenuItem)Field(clWindow, strItem);
        }

        private static void Click(MainWindow clWindow, string strMenu, string strItem)
        {
            MenuItem clItem = Popup(clWindow, strMenu, strItem);
            // The item name is the failure message.
            Assert.True(clItem.Enabled, strItem);
            clItem.PerformClick();
        }

        private static System.Windows.Forms.Button FindButton(Control clParent, string strText)
        {
            foreach (Control clControl in clParent.Controls)
            {
                // Searches depth first: a control that is not a button is searched for nested
                // buttons. Mnemonic ampersands are dropped, so OK matches &OK. The result is null
                // when nothing matches, and the answer then throws at PerformClick.
                System.Windows.Forms.Button clButton = clControl as System.Windows.Forms.Button ?? FindButton(clControl, strText);
                if (clButton != null && clButton.Text.Replace("&", "") == strText)
                    return clButton;
            }
            return null;
        }

        /// <summary>
        /// Answers the next modal form with the button of that text.
        /// </summary>
        private void Press(string strText)
        {
            m_aclAnswers.Enqueue(delegate(Form clForm) { FindButton(clForm, strText).PerformClick(); });
        }

        /// <summary>
        /// Answers the next file or folder dialog with the path.
        /// </summary>
        private void Choose(string strPath)
        {
            m_aclAnswers.Enqueue(delegate(Form clForm)
            {
                // The form's private owner field holds the common dialog object that showed it,
                // which tells a file dialog from a folder dialog.
                object clDialog = Field(clForm, "owner");
                if (clDialog is FileDialog)
                {
                    ((Control)Field(clDialog, "fileNameComboBox")).Text = strPath;
                    ((System.Windows.Forms.Button)Field(clDialog, "openSaveButton")).PerformClick();
                }
                else
                {
                    ((FolderBrowserDialog)clDialog).SelectedPath = strPath;
                    // Setting DialogResult closes a modal form, which is how a folder dialog takes
                    // its answer.
                    clForm.DialogResult = DialogResult.OK;
                }
            });
        }

        /// <summary>
        /// Queues a free-form answer for dialogs that need more than one button.
        /// </summary>
        private void Then(Action<Form> clAnswer)
        {
            m_aclAnswers.Enqueue(clAnswer);
        }

        private MainWindow Show(Device clDevice)
        {
            // Kept in the field so that Dispose can close it.
            m_clWindow = new MainWindow(clDevice);
            m_clWindow.Show();
            return m_clWindow;
        }

        private static Device BuildDevice()
        {
            Device clDevice = DeviceTests.BuildDevice();
            clDevice.Root.GeneralSettings.StandByMode = StandByMode.DisplayOff;
            // English as the primary language, not as a second one.
            clDevice.TextResourceManager.DeleteLanguage(1);
            clDevice.TextResourceManager.SetLanguageCode(0, "en");
            return clDevice;
        }

        [Fact]
        public void TextsPicturesPasswordsAndCheckChangeTheDevice()
        {
            Device clDevice = BuildDevice();
            TextResourceManager clTexts = clDevice.TextResourceManager;
            string strIn = Path.Combine(m_strDir, "in.csv"), strOut = Path.Combine(m_strDir, "out.csv"), strCab = Path.Combine(m_strDir, "pictures.cab");
            File.WriteAllText(strIn, "en = English;de = Deutsch\r\nCeiling light;Deckenlicht\r\n");
            string strPicture = Path.Combine(m_strDir, "picture.png");
            new Bitmap(200, 150).Save(strPicture);
            MainWindow clWindow = Show(clDevice);
            // The configuration check first shows a message box, answered OK, as the assertion
            // below confirms.
            Press("OK");
            Click(clWindow, "m_clConfigurationMenu", "m_clCheckConfigurationMenuItem");
            Assert.Equal("MessageBoxForm", m_aclShown[0].GetType().Name);

            // The texts editor imports, exports and deletes a language. Each handler opens dialogs
            // that take the next answers in turn: the import file, the export options, the export
            // file, then an OK.
            Then(delegate(Form clEditor)
            {
                Handler(clEditor, "OnImport");
                Handler(clEditor, "OnExport");
                Handler(clEditor, "OnDeleteLanguage");
                FindButton(clEditor, "OK").PerformClick();
            });
            Choose(strIn);
            Then(delegate(Form clOptions)
            {
                CheckedListBox clLanguages = (CheckedListBox)Field(clOptions, "m_clLanguages");
                clLanguages.SetItemChecked(0, true);
                FindButton(clOptions, "OK").PerformClick();
            });
            Choose(strOut);
            Press("OK");
            Click(clWindow, "m_clConfigurationMenu", "m_clConfigurationTextsMenuItem");
            Assert.Contains("Ceiling light;Deckenlicht", File.ReadAllText(strOut));
            // The import added a second language and the delete took one away again.
            Assert.Equal(1, clTexts.LanguageCount);

            // A picture added through the image editor goes into a cabinet file, and from
            // there into the slideshow.
            Then(delegate(Form clEditor)
            {
                // Adding a picture takes a file dialog and an OK. Exporting takes the cabinet file
                // dialog, and the slideshow editor below imports from that cabinet.
                Handler(clEditor, "OnAddImage");
                Handler(clEditor, "OnExport");
                FindButton(clEditor, "OK").PerformClick();
            });
            Choose(strPicture);
            Press("OK");
            Choose(strCab);
            Click(clWindow, "m_clConfigurationMenu", "m_clConfigurationPicturesMenuItem");
            Then(delegate(Form clEditor)
            {
                Handler(clEditor, "OnImport");
                FindButton(clEditor, "OK").PerformClick();
            });
            Choose(strCab);
            Click(clWindow, "m_clConfigurationMenu", "m_clConfigurationSlideshowMenuItem");
            // One picture in each manager: the page pictures and the slideshow.
            Assert.Single(clDevice.PageImgResourceManager.GetResources());
            Assert.Single(clDevice.SlideshowImgResourceManager.GetResources());

            // The user's cell of the first row, the main navigation, is clicked. A second user
            // with the administrator's caption has a column of its own.
            User clSecond = new User(new UserRef((ushort)2));
            clDevice.Root.NonVisualFunctionsPage.AddChild(clSecond);
            clSecond.Caption = ((User)clDevice.Root.NonVisualFunctionsPage.Children[typeof(User)]).Caption;
            Then(delegate(Form clMatrix)
            {
                DataGrid clGrid = (DataGrid)Field(clMatrix, "m_clDataGrid");
                Assert.Equal(4, ((System.Data.DataTable)clGrid.DataSource).Columns.Count);
                // Row 0, column 2 is the first user's cell on the main navigation. It is clicked 8
                // and 4 pixels inside its corner through the protected OnMouseDown.
                Rectangle stCell = clGrid.GetCellBounds(0, 2);
                typeof(Control).GetMethod("OnMouseDown", Private).Invoke(clGrid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, stCell.X + 8, stCell.Y + 4, 0) });
                FindButton(clMatrix, "OK").PerformClick();
            });
            Click(clWindow, "m_clConfigurationMenu", "m_clConfigurationPasswordMenuItem");
            Assert.True(clDevice.Root.MainNavigationPage.PasswordProtection);
            Assert.Equal(1, clDevice.Root.MainNavigationPage.PasswordUser.ToUInt16());

            ((NavigationButton)clDevice.Root.MainNavigationPage.Children[typeof(NavigationButton)]).PageID = new PageRef();
            // With the navigation button's page reference emptied, the check finds a fault and
            // shows a preview, answered Close.
            Press("Close");
            Click(clWindow, "m_clConfigurationMenu", "m_clCheckConfigurationMenuItem");
            Assert.IsType<Ixlavik.TouchPanel2V20.UIControls.PrintPreviewDialog>(m_aclShown[m_aclShown.Count - 1]);
        }

        [Fact]
        public void WriteReadSystemStatusFirmwareAndUnloadGoThroughTheImageFolder()
        {
            Device clDevice = BuildDevice();
            Element clPage = clDevice.Root.Children[typeof(FunctionPage)];
            string strImage = Path.Combine(m_strDir, "image"), strUnloaded = Directory.CreateDirectory(Path.Combine(m_strDir, "unloaded")).FullName;
            MainWindow clWindow = Show(clDevice);
            Choose(strImage);
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceWriteMenuItem");
            Assert.True(File.Exists(Path.Combine(strImage, "config.hex")));
            // Writing stores the chosen folder as the device image folder setting.
            Assert.Equal(strImage, GlobalUserSettings.Get("DeviceImageFolder", typeof(string)));

            // The firmware item toggles on. The next write asks Yes, takes the folder and an OK,
            // and adds an msp folder.
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceFirmwareUpdateMenuItem");
            Assert.True(Popup(clWindow, "m_clDeviceMenu", "m_clDeviceFirmwareUpdateMenuItem").Checked);
            Press("Yes");
            Choose(strImage);
            Press("OK");
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceWriteMenuItem");
            Assert.True(Directory.Exists(Path.Combine(strImage, "msp")));

            // The free flash card space put in info.xml is what the system status read reports.
            File.WriteAllText(Path.Combine(strImage, "info.xml"), "<info><hw><diskspace><flashcard><freeforets>2000000</freeforets>"
                + "<clustersize>8192</clustersize></flashcard></diskspace></hw></info>");
            Choose(strImage);
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceReadSystemStatusMenuItem");
            Assert.Equal(2000000u, clDevice.SystemStatus.FreeFlashCard);

            // Reading the image brings back the page deleted since it was written.
            clDevice.Root.DeleteChild(clPage);
            // The read takes Yes, the folder, OK and then No.
            Press("Yes");
            Choose(strImage);
            Press("OK");
            Press("No");
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceReadMenuItem");
            Assert.Equal(1, clDevice.Root.Children.GetCountOfType(typeof(FunctionPage)));

            Choose(strUnloaded);
            Click(clWindow, "m_clDeviceMenu", "m_clDeviceUnloadMenuItem");
            // The unloaded image, loaded back, holds no function page, though the device got its
            // page back.
            Assert.Equal(0, Device.LoadImage(strUnloaded, clDevice).ImportedRoot.Root.Children.GetCountOfType(typeof(FunctionPage)));
        }

        [Fact]
        public void PreviewRefusesAFaultyConfigurationAndMonitorAndOptionsFollowTheUser()
        {
            Device clDevice = BuildDevice();
            // German gives the options' display language combo an index 1, which becomes
            // CurrentUILanguage.
            clDevice.TextResourceManager.AddLanguage("de", "Deutsch");
            // A confirmation text longer than the alarm list shows is a fault for the preview too.
            AlarmMessage clAlarm = (AlarmMessage)clDevice.Root.Children[typeof(AlarmModule)].Children[typeof(AlarmMessage)];
            clAlarm.ConfirmationString = clDevice.TextResourceManager.AddTextResource("Confirmed by the user");
            MainWindow clWindow = Show(clDevice);
            // The refused preview shows a message box answered OK, then a preview dialog answered
            // Close.
            Press("OK");
            Press("Close");
            Click(clWindow, "m_clViewMenu", "m_clViewPreviewMenuItem");
            Assert.Equal("MessageBoxForm", m_aclShown[0].GetType().Name);
            Assert.IsType<Ixlavik.TouchPanel2V20.UIControls.PrintPreviewDialog>(m_aclShown[1]);
            Assert.False(Popup(clWindow, "m_clViewMenu", "m_clViewPreviewMenuItem").Checked);

            // The resource monitor item toggles on and then off again.
            Click(clWindow, "m_clViewMenu", "m_clViewResourceMonitorMenuItem");
            Assert.True(Popup(clWindow, "m_clViewMenu", "m_clViewResourceMonitorMenuItem").Checked);
            Click(clWindow, "m_clViewMenu", "m_clViewResourceMonitorMenuItem");
            Assert.False(Popup(clWindow, "m_clViewMenu", "m_clViewResourceMonitorMenuItem").Checked);

            // The options switch the display language and set an FTP proxy at loopback port 2121.
            Then(delegate(Form clOptions)
            {
                ((ComboBox)Field(clOptions, "m_clDisplayLanguage")).SelectedIndex = 1;
                ((CheckBox)Field(clOptions, "m_clUseFtpProxyComboBox")).Checked = true;
                ((Control)Field(clOptions, "m_clProxyAddressTextBox")).Text = IPAddress.Loopback.ToString();
                ((Control)Field(clOptions, "m_clProxyPortTextBox")).Text = "2121";
                FindButton(clOptions, "OK").PerformClick();
            });
            Click(clWindow, "m_clViewMenu", "m_clViewOptionsMenuItem");
            Assert.Equal(1, clDevice.TextResourceManager.CurrentUILanguage);
            Assert.Equal(2121, GlobalUserSettings.FtpProxy.Port);
        }
    }
}
