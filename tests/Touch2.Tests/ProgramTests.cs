using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Configuration;
using DeviceSettings;
using FileHandling.Logging;
using Xunit;
using BL = Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Touch2.Tests
{
    /// <summary>
    /// The runtime starts through Program.Main, as the panel starts it, on an image written by the
    /// configurator into the panel's folder (\Application Data\Eib\EtsPlugIn, which MONO_IOMAP=all
    /// maps to /Application Data/Eib/EtsPlugIn), with the stand-ins of the bus coupler and Windows CE.
    /// Each message box on the way is answered once it is shown: the system's is closed, the
    /// panel's is touched on its m_enAnswer button, or else on its first (a password prompt's OK,
    /// with no password).
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private const string m_cstrPanel = "/Application Data";
        private static readonly Type s_clProgram = typeof(global::GUI.GUI).Assembly.GetType("GUI.Program");
        private readonly bool m_boPanelCreated = !Directory.Exists(m_cstrPanel);
        private readonly List<Form> m_aclAnswered = new List<Form>();
        private readonly System.Threading.Timer m_clAnswerer;
        private DialogResult m_enAnswer = DialogResult.OK;
        private Thread m_clMain;

        public ProgramTests()
        {
            // The test plays the watchdog: its restart ends the program's windows (Stop), not this
            // process.
            Microsoft.WindowsCE.Forms.MessageWindow.dlgRestart = delegate { };
            m_clAnswerer = new System.Threading.Timer(delegate
            {
                foreach (Form clForm in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (((clForm.GetType().DeclaringType == typeof(MessageBox)) || (clForm is global::GUI.BaseDialog)) &&
                        clForm.IsHandleCreated)
                        clForm.BeginInvoke(new MethodInvoker(delegate { Answer(clForm); }));
                }
            }, null, 100, 100);
        }

        private void Answer(Form clForm)
        {
            lock (m_aclAnswered)
            {
                if (!clForm.Visible || m_aclAnswered.Contains(clForm))
                    return;
                m_aclAnswered.Add(clForm);
            }
            GUIControls.GUIGenericButton[] aclButtons = clForm.Controls.OfType<GUIControls.GUIGenericButton>().ToArray();
            if (aclButtons.Length == 0)
                clForm.Close();
            else
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
                    aclButtons.FirstOrDefault(b => b.enDialogResult == m_enAnswer) ?? aclButtons[0], new object[] { EventArgs.Empty });
        }

        private static object Field(string strName)
        {
            return s_clProgram.GetField(strName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        private static string WriteImage(byte bManufacturer, Action<BL.FunctionPage> dlgAdd = null)
        {
            string strImage = Directory.CreateDirectory(m_cstrPanel + "/Eib/EtsPlugIn").FullName;
            ConfigTests.WriteImage(strImage, bManufacturer, dlgAdd);
            return strImage;
        }

        private void Launch()
        {
            // A fresh process: no commissioning of an earlier start in progress.
            global::GUI.GUI.boInitialized = false;
            s_clProgram.GetField("boCommissioningInProgress", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, false);
            s_clProgram.GetField("clFrmSystemSettings").SetValue(null, null);
            s_clProgram.GetField("m_clStartApplicationThread", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            m_clMain = new Thread(() => s_clProgram.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { "4711" } }));
            m_clMain.IsBackground = true;
            m_clMain.Start();
        }

        private Form Start()
        {
            Launch();
            for (int i = 0; i < 300; i++)
            {
                Thread.Sleep(100);
                Form clPage = (Form)Field("clStartPage");
                if ((clPage != null) && (clPage != Field("clStartUpWindow")) && clPage.Visible)
                    return clPage;
            }
            throw new TimeoutException("No start page");
        }

        /// <summary>
        /// Stops the program's timers and closes its two windows, which ends its threads: what the
        /// watchdog does after a forced restart.
        /// </summary>
        private void Stop()
        {
            foreach (string strTimer in new[] { "m_clFiveSecondInterval", "m_clWatchIntervall", "m_clStandByTimer", "m_clAutoRebootTimer" })
                ((System.Threading.Timer)Field(strTimer))?.Change(Timeout.Infinite, Timeout.Infinite);
            Thread.Sleep(200);
            foreach (string strForm in new[] { "clStartPage", "clStartUpWindow" })
            {
                Form clForm = (Form)Field(strForm);
                if ((clForm != null) && clForm.IsHandleCreated)
                    clForm.BeginInvoke(new MethodInvoker(clForm.Close));
            }
            m_clMain?.Join(10000);
        }

        public void Dispose()
        {
            Stop();
            m_clAnswerer.Dispose();
            Directory.Delete(m_boPanelCreated ? m_cstrPanel : m_cstrPanel + "/Eib", true);
        }

        /// <summary>
        /// The panel has applied the image's device settings already: otherwise its first start
        /// stores them and asks the watchdog for a reboot.
        /// </summary>
        private static GeneralSettings ApplySettings(string strImage)
        {
            Config clConfig = new Config(strImage, m_cstrPanel + "/Eib/Configuration", LogLevel.Error);
            clConfig.Read();
            GeneralSettings clSettings = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<GeneralSettings>().Single();
            DisplayRotation.SetOrientation(clSettings.enOrientation);
            Internet.StoreNetworkAdapterSettingsEnableDhcp(new[] { clSettings.strDNS1, clSettings.strDNS2 }, new[] { clSettings.strWins1, clSettings.strWins2 });
            TimeService.boSetAutoChangeSummerWinter(clSettings.boAutomaticSummerWinterAdjust);
            TimeService.boSetTimeSynchronization(clSettings.boTimeSynchronisation);
            s_clProgram.Assembly.GetType("DeviceSettings.UserAccounts").GetMethod("SetFtpServerState").Invoke(null, new object[] { clSettings.boEnableFTPDownload });
            return clSettings;
        }

        [Fact]
        public void StartsOnAConfiguratorMadeImageAsFarAsTheStartPage()
        {
            GeneralSettings clSettings = ApplySettings(WriteImage(0x1E));

            Form clStartPage = Start();

            Assert.IsType<global::GUI.BasePage>(clStartPage);
            Assert.True(global::GUI.GUI.boInitialized);
            Assert.Equal(clSettings.wStandardPageID, ((Page)clStartPage.Tag).wPageID);
            Assert.Contains("ResetDevice", File.ReadAllText(m_cstrPanel + "/Eib/Gui/ProgrammerLog.txt"));
        }

        /// <summary>
        /// A BCU table write that the programmer fails (the image has no BCU firmware to write them
        /// with) ends the start with the failure shown and a restart asked of the watchdog; the
        /// tables stay to be written.
        /// </summary>
        [Fact]
        public void AFailedTableWriteEndsTheStartWithARestart()
        {
            ApplySettings(WriteImage(0x1E));
            File.WriteAllText(m_cstrPanel + "/Eib/Tables.update", "");

            Launch();
            Thread clStart = null;
            for (int i = 0; (i < 300) && ((clStart = (Thread)Field("m_clStartApplicationThread")) == null); i++)
                Thread.Sleep(100);
            Assert.True(clStart.Join(30000), "The start still waits for the programmer");
            Assert.True(File.Exists(m_cstrPanel + "/Eib/Tables.update"));
            Assert.Contains(m_aclAnswered, clForm => clForm.GetType().DeclaringType == typeof(MessageBox));
        }

        /// <summary>
        /// A touch as the panel's touch screen gives it: down, up and the click, on the page's thread.
        /// </summary>
        private static void Touch(Control clControl, params string[] astrHandlers)
        {
            IAsyncResult clTouch = clControl.BeginInvoke(new MethodInvoker(delegate
            {
                MouseEventArgs clArgs = new MouseEventArgs(MouseButtons.Left, 1, clControl.Width / 2, clControl.Height / 2, 0);
                foreach (string strHandler in (astrHandlers.Length > 0) ? astrHandlers : new[] { "OnMouseDown", "OnMouseUp", "OnClick" })
                    typeof(Control).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clControl, new object[] { strHandler == "OnClick" ? EventArgs.Empty : clArgs });
            }));
            Assert.True(clTouch.AsyncWaitHandle.WaitOne(30000), "The touch is still being handled");
            clControl.EndInvoke(clTouch);
        }

        private static T Shown<T>(Func<T> clFind) where T : Form
        {
            for (int i = 0; i < 100; i++)
            {
                T clForm = clFind();
                if ((clForm != null) && clForm.Visible)
                    return clForm;
                Thread.Sleep(100);
            }
            throw new TimeoutException(typeof(T).Name + " not shown");
        }

        private static void TouchSystemButton(Form clPage, global::GUI.SystemButtonType enType)
        {
            Touch(clPage.Controls.OfType<global::GUI.GUISystemButton>().Single(b => b.enButtonType == enType));
        }

        /// <summary>
        /// The panel started on an image whose settings it has, and its system button touched.
        /// </summary>
        private Form OpenSystemMenu()
        {
            ApplySettings(WriteImage(0x1E));
            TouchSystemButton(Start(), global::GUI.SystemButtonType.SystemSettings);
            return Shown(() => (global::GUI.FrmSystemSettingsFirst)Field("clFrmSystemSettings"));
        }

        [Fact]
        public void TheSystemButtonOpensTheSystemMenuAndItsPagesOpenByTouch()
        {
            Form clMenu = OpenSystemMenu();
            Assert.False(((Form)Field("clStartPage")).Visible);

            Touch(clMenu.Controls.OfType<global::GUI.GUIShortcutButton>().First());
            Shown(() => Application.OpenForms.OfType<global::GUI.FrmCommissioning>().FirstOrDefault());
        }

        /// <summary>
        /// Execute on the system menu's second page asks first; Yes opens the script page, which
        /// lists a signed script of the USB stick (\Hard Disk) in any case and hands it to the
        /// shell (the stand-in stubs/Win32/cmd, beside the tests).
        /// </summary>
        [Fact]
        public void AYesToTheScriptWarningOpensTheScriptPageWhichExecutesASignedScript()
        {
            string strStick = "/Hard Disk";
            bool boStickCreated = !Directory.Exists(strStick);
            string strBody = "echo done\r\n";
            string strHash = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.ASCII.GetBytes(strBody))).Replace("-", "");
            File.WriteAllText(Directory.CreateDirectory(strStick).FullName + "/run.bat", "REM " + strHash + "\r\n" + strBody);
            string strShellLog = Path.GetTempFileName();
            string strPath = Environment.GetEnvironmentVariable("PATH");
            try
            {
                Form clMenu = OpenSystemMenu();
                global::GUI.GUI.clGeneralSettings.boPasswordProtectionScriptFile = false;
                // The image's system texts are empty: the stick's root caption is given here.
                global::GUI.GUI.clGeneralSettings.strCaptionUSBStick = "USB stick";
                TouchSystemButton(clMenu, global::GUI.SystemButtonType.Forward);
                Form clSecond = Shown(() => ((global::GUI.BaseForm)clMenu).clNextSubPage);

                m_enAnswer = DialogResult.Yes;
                // Its buttons in the order they are made: service, then execute.
                Touch(clSecond.Controls.OfType<global::GUI.GUIShortcutButton>().ElementAt(1));

                Form clScript = Shown(() => Application.OpenForms.OfType<global::GUI.FrmScriptExecute>().FirstOrDefault());
                Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + strPath);
                Environment.SetEnvironmentVariable("TOUCH2_SHELL_LOG", strShellLog);
                TreeView clTree = clScript.Controls.OfType<TreeView>().Single();
                clTree.Invoke(new MethodInvoker(delegate { clTree.SelectedNode = clTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "run.bat"); }));
                int sdwAnswered = m_aclAnswered.Count;
                Touch((Control)typeof(global::GUI.FrmScriptExecute).GetField("m_clButtonScriptExecute", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clScript));

                Assert.Equal(sdwAnswered, m_aclAnswered.Count);
                for (int i = 0; (i < 100) && !File.ReadAllText(strShellLog).Contains("cmd"); i++)
                    Thread.Sleep(100);
                Assert.EndsWith(" cmd /C \"\\Hard Disk\\run.bat\"\n", File.ReadAllText(strShellLog));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", strPath);
                Environment.SetEnvironmentVariable("TOUCH2_SHELL_LOG", null);
                File.Delete(strShellLog);
                if (boStickCreated)
                    Directory.Delete(strStick, true);
                else
                    File.Delete(strStick + "/run.bat");
            }
        }

        /// <summary>
        /// A shortcut with the function Browser, held down, opens its caption and link for editing
        /// (answered OK, unchanged); a touch does not.
        /// </summary>
        [Fact]
        public void AHeldBrowserShortcutOpensItsCaptionAndLinkForEditing()
        {
            ApplySettings(WriteImage(0x1E, delegate(BL.FunctionPage clPage)
            {
                BL.NavigationButton clShortcut = new BL.NavigationButton();
                clPage.Children[typeof(BL.ShortcutBar)].AddChild(clShortcut);
                clShortcut.MainFunction = BL.ButtonMainFunction.Browser;
                clShortcut.Caption = clPage.Root.Device.TextResourceManager.FindOrAddTextResource("Weather");
                clShortcut.BrowserLink = clPage.Root.Device.TextResourceManager.FindOrAddTextResource("http://localhost/");
            }));
            Form clStartPage = Start();
            global::GUI.GUIShortcutButton clBrowser = global::GUI.GUI.clGUIPages.Values.SelectMany(p => p.Controls.OfType<global::GUI.GUIShortcutButton>())
                .Single(b => ((TButton)b.Tag).enFunction == ButtonFunction.Browser);
            Touch(clStartPage.Controls.OfType<global::GUI.GUIShortcutButton>().Single(b => ((TButton)b.Tag).wDestinationPageID == ((Page)clBrowser.Parent.Tag).wPageID));

            Touch(clBrowser);
            Thread.Sleep(2000);
            Assert.DoesNotContain(m_aclAnswered, clForm => clForm is global::GUI.DialogEditURL);
            Touch(clBrowser, "OnMouseDown");
            for (int i = 0; (i < 100) && !m_aclAnswered.Any(clForm => clForm is global::GUI.DialogEditURL); i++)
                Thread.Sleep(100);
            Touch(clBrowser, "OnMouseUp");
            Assert.Contains(m_aclAnswered, clForm => clForm is global::GUI.DialogEditURL);
        }

        /// <summary>
        /// A touch held five seconds on the stand-by screen asks for the start page's password
        /// and then starts the touch calibration, which asks for its own; the release asks no more.
        /// </summary>
        [Fact]
        public void AHeldTouchOnTheStandByScreenAsksForThePasswordOnce()
        {
            ApplySettings(WriteImage(0x1E, delegate(BL.FunctionPage clPage)
            {
                clPage.Root.MainNavigationPage.PasswordProtection = true;
                clPage.Root.GeneralSettings.PasswordProtectionCalibration = true;
            }));
            Form clStartPage = Start();
            clStartPage.Invoke((MethodInvoker)Delegate.CreateDelegate(typeof(MethodInvoker), s_clProgram.GetMethod("InvokeStandByTimeout", BindingFlags.Static | BindingFlags.NonPublic)));
            Form clStandBy = (Form)Field("clFrmStandBy");
            Func<int> dlgPrompts = () => m_aclAnswered.Count(clForm => clForm.GetType() == typeof(global::GUI.BaseDialog));
            int sdwPrompts = dlgPrompts() + 2;

            Touch(clStandBy, "OnMouseDown");
            for (int i = 0; (i < 150) && (dlgPrompts() < sdwPrompts); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);
            Assert.Equal(sdwPrompts, dlgPrompts());
            Touch(clStandBy, "OnMouseUp");
            Thread.Sleep(1000);
            Assert.Equal(sdwPrompts, dlgPrompts());
        }

        [Fact]
        public void AWrongManufacturersImageLandsOnTheCommissioningPage()
        {
            WriteImage(0x20);
            Assert.IsType<global::GUI.PageCommissioningStartup>(Start());
            Assert.False(global::GUI.GUI.boInitialized);
        }

        private class NoProgress : BL.IProgressNotify
        {
            public void SetProgress(int sdwCurrent, int sdwTotal) { }
            public void SetText(string strText) { }
            public bool HasUserCancelled { get { return false; } }
        }

        /// <summary>
        /// The configurator's FtpAccess against the panel's FTP server (Debian's pyftpdlib on the
        /// panel's drop folder) and its remote commissioning, which the test polls every 0.3 s
        /// instead of every 5 s: an image written goes into place and comes back identical.
        /// </summary>
        [Fact]
        public void FtpAccessWritesAnImageToThePanelAndReadsItBackIdentical()
        {
            ApplySettings(WriteImage(0x1E));
            string strFtp = m_cstrPanel + "/Eib/FTP";
            Directory.CreateDirectory(strFtp + "/Download");
            Directory.CreateDirectory(strFtp + "/Upload");
            TcpListener clListener = new TcpListener(IPAddress.Loopback, 0);
            clListener.Start();
            ushort wPort = (ushort)((IPEndPoint)clListener.LocalEndpoint).Port;
            clListener.Stop();
            ProcessStartInfo clInfo = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + wPort + " -d \"" + strFtp + "\" -w -u panel -P secret");
            clInfo.UseShellExecute = false;
            clInfo.RedirectStandardError = true;
            string strImage = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string strRead = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ConfigTests.WriteImage(Directory.CreateDirectory(strImage).FullName, 0x0C);
            MethodInvoker dlgPoll = (MethodInvoker)Delegate.CreateDelegate(typeof(MethodInvoker), s_clProgram.GetMethod("RemoteCommissioning", BindingFlags.Static | BindingFlags.NonPublic));
            using (Process clServer = Process.Start(clInfo))
            using (BL.FtpAccess clFtpAccess = new BL.FtpAccess(new BL.FtpServer("127.0.0.1", wPort, "panel", "secret"), null))
            {
                try
                {
                    clServer.BeginErrorReadLine();
                    for (int i = 0; i < 50 && !boListening(wPort); i++)
                        Thread.Sleep(100);
                    Form clPage = Start();
                    using (new System.Threading.Timer(o => clPage.BeginInvoke(dlgPoll), null, 300, 300))
                        clFtpAccess.WriteConfiguration(strImage, new NoProgress());
                    Assert.Equal(File.ReadAllBytes(strImage + "/config.hex"), File.ReadAllBytes(m_cstrPanel + "/Eib/EtsPlugIn/config.hex"));
                    // The panel asks the watchdog for a restart to use the new configuration and
                    // leaves its pages.
                    Assert.True(((Thread)Field("m_clStartApplicationThread")).Join(30000), "The panel did not ask for its restart");
                    Stop();
                    clPage = Start();
                    using (new System.Threading.Timer(o => clPage.BeginInvoke(dlgPoll), null, 300, 300))
                        clFtpAccess.ReadConfiguration(strRead, new NoProgress());
                    string[] astrFiles = Directory.GetFiles(strImage, "*", SearchOption.AllDirectories).Select(f => f.Substring(strImage.Length)).OrderBy(f => f).ToArray();
                    Assert.Equal(astrFiles, Directory.GetFiles(strRead, "*", SearchOption.AllDirectories).Select(f => f.Substring(strRead.Length)).OrderBy(f => f));
                    foreach (string strFile in astrFiles)
                        Assert.Equal(File.ReadAllBytes(strImage + strFile), File.ReadAllBytes(strRead + strFile));
                }
                finally
                {
                    clServer.Kill();
                    Directory.Delete(strImage, true);
                    if (Directory.Exists(strRead))
                        Directory.Delete(strRead, true);
                }
            }
        }

        private static bool boListening(ushort wPort)
        {
            try
            {
                new TcpClient("127.0.0.1", wPort).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
