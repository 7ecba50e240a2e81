/*
 * Drives a real MainWindow through its menus the way a user does, reaching private fields and
 * protected methods by reflection. Popup raises a menu's OnPopup so its items refresh their
 * Enabled and Text, and Click then asserts the item is enabled before performing the click. A
 * Windows Forms timer, started in the constructor, polls for visible modal forms, records each
 * one's type name in m_astrDialogs and closes it, so a dialog cannot block the click that opened
 * it. Tests then compare m_astrDialogs with the dialogs they expect, or assert it is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.EtsPlugin;
using Ixlavik.TouchPanel2V20.MainUI;
using Ixlavik.TouchPanel2V20.UIControls;
using Xunit;

namespace TouchPanel2V20.Tests
{
    /// <summary>
    /// The main window's File, Edit and Help menus, clicked as the user clicks them on a window
    /// made as UiPlugInAdapter makes it. Every modal dialog that opens is noted and closed.
    /// </summary>
    public class MainWindowFileEditTests : IDisposable
    {
        /// <summary>
        /// Type names in the order the timer first met each dialog, plus a "did not close" entry
        /// for each one it gave up on; tests compare this list directly, so order matters.
        /// </summary>
        private readonly List<string> m_astrDialogs = new List<string>();
        /// <summary>
        /// Each form already told to close, with the time it was told; entries are never removed,
        /// so a form is recorded at most once.
        /// </summary>
        private readonly Dictionary<Form, DateTime> m_aclClosed = new Dictionary<Form, DateTime>();
        /// <summary>
        /// A Windows Forms timer ticks through the message loop, which ShowDialog keeps pumping, so
        /// it still runs while a click is blocked inside a modal dialog.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_clTimer = new System.Windows.Forms.Timer();

        public MainWindowFileEditTests()
        {
            // Every 50 ms, so a dialog is closed almost as soon as it shows.
            m_clTimer.Interval = 50;
            m_clTimer.Tick += delegate
            {
                // A dialog is closed once it is shown, when it can take that. One still shown two
                // minutes later has not taken it: it is noted, which fails the test, and closed.
                List<Form> aclForms = new List<Form>();
                // Collected into a list first because closing or disposing a form changes
                // Application.OpenForms, and changing it during the foreach would throw.
                foreach (Form clForm in Application.OpenForms)
                    if (clForm.Modal && clForm.Visible)
                        aclForms.Add(clForm);
                foreach (Form clForm in aclForms)
                {
                    // First sighting: note it and ask it to close.
                    if (!m_aclClosed.ContainsKey(clForm))
                    {
                        m_aclClosed[clForm] = DateTime.Now;
                        m_astrDialogs.Add(clForm.GetType().Name);
                        clForm.Close();
                    }
                    else if (DateTime.Now - m_aclClosed[clForm] > TimeSpan.FromMinutes(2))
                    {
                        // DateTime.MaxValue makes DateTime.Now minus it negative, so the
                        // two-minute branch cannot fire again for this form.
                        m_aclClosed[clForm] = DateTime.MaxValue;
                        m_astrDialogs.Add(clForm.GetType().Name + " did not close");
                        // Disposed as a forced close, since Close was not taken.
                        clForm.Dispose();
                    }
                }
            };
            m_clTimer.Start();
        }

        public void Dispose()
        {
            // xUnit builds a new instance per test and disposes it afterwards, so each test's
            // timer stops here.
            m_clTimer.Dispose();
        }

        private static T Field<T>(MainWindow clWindow, string strName)
        {
            // GetField gives null for an unknown name, so a misspelled field name fails with a
            // NullReferenceException rather than an assertion.
            return (T)typeof(MainWindow).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clWindow);
        }

        /// <summary>
        /// Opens the menu, which updates its items, and gives the item.
        /// </summary>
        private static MenuItem Popup(MainWindow clWindow, string strMenu, string strItem)
        {
            // OnPopup is protected on MenuItem; invoking it raises the Popup event, so the
            // window's handlers set Enabled and Text as they would when the user opens the menu.
            typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<MenuItem>(clWindow, strMenu), new object[] { EventArgs.Empty });
            return Field<MenuItem>(clWindow, strItem);
        }

        private static void Click(MainWindow clWindow, string strMenu, string strItem)
        {
            MenuItem clItem = Popup(clWindow, strMenu, strItem);
            // The item's field name is the failure message, so a disabled item is reported by name
            // before the click.
            Assert.True(clItem.Enabled, strItem);
            clItem.PerformClick();
        }

        /// <summary>
        /// Selects the element's node in the element tree, which then has the focus.
        /// </summary>
        private static void Select(MainWindow clWindow, Element clElement)
        {
            ElementTreeControl clTree = Field<ElementTreeControl>(clWindow, "m_clElementTree");
            // Focus goes to the tree first, so Edit commands that act on the focused control act
            // on the tree's selection.
            clWindow.ActiveControl = clTree;
            clTree.SelectedNode = clTree.FindTreeNode(clElement);
        }

        [Fact]
        public void SaveAndExitStoresTheNewPageInTheProjectFile()
        {
            // GetTempFileName creates an empty file, overwritten here with a minimal project
            // holding one device at 1.1.1.
            string strFile = Path.GetTempFileName();
            File.WriteAllText(strFile, "<Project><EibDataType ID=\"10\" Subtypes=\"1\" /><EibDataType ID=\"11\" Subtypes=\"1\" />"
                + "<Device IndividualAddress=\"1.1.1\" StdText=\"Touch Panel 2\" ManufacturerName=\"Ixlavik AG\" Manufacturer=\"30\""
                + " ApplicationProgram=\"18320\" Version=\"32\" Objects=\"256\" Description=\"\" Comment=\"\" InstallationHints=\"\" /></Project>");
            try
            {
                ProjectClass clProject = ProjectClass.Load(strFile);
                Device clDevice = new EtsPersistence(clProject.FindDevice("1.1.1")).LoadDeviceData();
                // Language 0 gets a code and name before the window is built on the device.
                clDevice.TextResourceManager.SetLanguageCode(0, "en");
                clDevice.TextResourceManager.SetLanguageName(0, "English");
                MainWindow clWindow = new MainWindow(clDevice);
                clWindow.Show();
                // The page is added after the window is shown, so only Save and Exit can put it
                // into the project.
                clDevice.Root.AddChild(new FunctionPage());
                Click(clWindow, "m_clFileMenu", "m_clFileSaveExitMenuItem");
                // Save and Exit closes and disposes the window.
                Assert.True(clWindow.IsDisposed);
                // Writes the project, including what Save and Exit stored for the device, to
                // strFile, which is then loaded afresh.
                clProject.Save();

                Device clSaved = new EtsPersistence(ProjectClass.Load(strFile).FindDevice("1.1.1")).LoadDeviceData();
                Assert.Equal(1, clSaved.Root.Children.GetCountOfType(typeof(FunctionPage)));
                // Save and Exit showed no dialog.
                Assert.Empty(m_astrDialogs);
            }
            finally
            {
                // Deleted in finally, so a failed assertion does not leave the temp file behind.
                File.Delete(strFile);
            }
        }

        [Fact]
        public void DeletedPageComesBackWithUndoAndGoesAgainWithRedoAndACopyIsPasted()
        {
            Device clDevice = DeviceTests.BuildDevice();
            FunctionPage clPage = (FunctionPage)clDevice.Root.Children[typeof(FunctionPage)];
            Children clButtons = clDevice.Root.MainNavigationPage.Children;
            // Deleting the page also removes one button from the main navigation page, and undoing
            // it puts the button back; the counts below check both.
            int sdwButtons = clButtons.Count;
            using (MainWindow clWindow = new MainWindow(clDevice))
            {
                clWindow.Show();
                Select(clWindow, clPage);
                Click(clWindow, "m_clEditMenu", "m_clEditDeleteMenuItem");
                Assert.Null(clPage.Parent);
                Assert.Equal(sdwButtons - 1, clButtons.Count);

                // The ampersand marks the menu mnemonic.
                Assert.Equal("&Undo", Popup(clWindow, "m_clEditMenu", "m_clEditUndoMenuItem").Text);
                Click(clWindow, "m_clEditMenu", "m_clEditUndoMenuItem");
                Assert.Same(clDevice.Root, clPage.Parent);
                Assert.Equal(sdwButtons, clButtons.Count);
                Click(clWindow, "m_clEditMenu", "m_clEditRedoMenuItem");
                Assert.Null(clPage.Parent);
                Assert.Equal(sdwButtons - 1, clButtons.Count);
                // Redo just used the only undone step, so Redo is disabled again.
                Assert.False(Popup(clWindow, "m_clEditMenu", "m_clEditRedoMenuItem").Enabled);

                // The page is restored before it is copied; pasting with the root selected gives a
                // second FunctionPage.
                Click(clWindow, "m_clEditMenu", "m_clEditUndoMenuItem");
                Select(clWindow, clPage);
                Click(clWindow, "m_clEditMenu", "m_clEditCopyMenuItem");
                Select(clWindow, clDevice.Root);
                Click(clWindow, "m_clEditMenu", "m_clEditPasteMenuItem");
                Assert.Equal(2, clDevice.Root.Children.GetCountOfType(typeof(FunctionPage)));
                Assert.Empty(m_astrDialogs);
                // Cleared, so closing treats the device as unchanged.
                clDevice.Modified = false;
                // Closed, not only disposed: closing ends its idle work.
                clWindow.Close();
            }
        }

        [Fact]
        public void AboutShowsTheManufacturersBoxAndTheHelpPaneNamesTheTopic()
        {
            Device clDevice = DeviceTests.BuildDevice();
            using (MainWindow clWindow = new MainWindow(clDevice))
            {
                clWindow.Show();
                // Each About click blocks until the timer closes its box, so m_astrDialogs follows
                // the order of these three IDs.
                foreach (byte bManufacturer in new byte[] { 0x1E, 12, 100 })
                {
                    clDevice.ManufacturerID = bManufacturer;
                    Click(clWindow, "m_clHelpMenu", "m_clHelpAboutMenuItem");
                }
                Assert.Equal(new[] { "AboutBox", "AboutBoxBriritor", "AboutBoxZallanex" }, m_astrDialogs);
                Assert.True(Popup(clWindow, "m_clHelpMenu", "m_clHelpContentsMenuItem").Enabled);

                // The pane follows the selection when the window is idle.
                Select(clWindow, clDevice.Root.Children[typeof(FunctionPage)]);
                // Called directly with the window as sender, so the pane updates now rather than
                // on the next Application idle.
                typeof(MainWindow).GetMethod("OnIdle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clWindow, new object[] { clWindow, EventArgs.Empty });
                // The help pane's first child control shows text containing the topic path for the
                // selected element's type.
                Assert.Contains("FunctionPage/FunctionPage.htm", Field<ContextHelpControl>(clWindow, "m_clContextHelpView").Controls[0].Text);
                clDevice.Modified = false;
                // Closed, not only disposed: closing ends its idle work.
                clWindow.Close();
            }
        }
    }
}
