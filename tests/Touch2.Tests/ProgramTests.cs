using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Configuration;
using DeviceSettings;
using FileHandling.Logging;
using Xunit;

namespace Touch2.Tests
{
    /// <summary>
    /// The runtime starts through Program.Main, as the panel starts it, on an image written by the
    /// configurator into the panel's folder (\Application Data\Eib\EtsPlugIn, which MONO_IOMAP=all
    /// maps to /Application Data/Eib/EtsPlugIn), with the stand-ins of the bus coupler and Windows CE.
    /// Each message box on the way is answered with OK.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private const string m_cstrPanel = "/Application Data";
        private static readonly Type s_clProgram = typeof(global::GUI.GUI).Assembly.GetType("GUI.Program");
        private readonly bool m_boPanelCreated = !Directory.Exists(m_cstrPanel);
        private Thread m_clMain;

        private static object Field(string strName)
        {
            return s_clProgram.GetField(strName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        private static string WriteImage(byte bManufacturer)
        {
            string strImage = Directory.CreateDirectory(m_cstrPanel + "/Eib/EtsPlugIn").FullName;
            ConfigTests.WriteImage(strImage, bManufacturer);
            return strImage;
        }

        private Form Start()
        {
            global::GUI.GUI.boInitialized = false;
            m_clMain = new Thread(() => s_clProgram.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { "4711" } }));
            m_clMain.IsBackground = true;
            m_clMain.Start();
            for (int i = 0; i < 300; i++)
            {
                Thread.Sleep(100);
                foreach (Form clForm in Application.OpenForms.Cast<Form>().ToArray())
                    if (clForm.GetType().DeclaringType == typeof(MessageBox))
                        clForm.BeginInvoke(new MethodInvoker(clForm.Close));
                Form clPage = (Form)Field("clStartPage");
                if ((clPage != null) && (clPage != Field("clStartUpWindow")) && clPage.Visible)
                    return clPage;
            }
            throw new TimeoutException("No start page");
        }

        /// <summary>
        /// Stops the program's timers and closes its two windows, which ends its threads.
        /// </summary>
        public void Dispose()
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
            Directory.Delete(m_boPanelCreated ? m_cstrPanel : m_cstrPanel + "/Eib", true);
        }

        [Fact]
        public void StartsOnAConfiguratorMadeImageAsFarAsTheStartPage()
        {
            // The panel has applied the image's device settings already: otherwise its first start
            // stores them and asks the watchdog for a reboot.
            string strImage = WriteImage(0x1E);
            Config clConfig = new Config(strImage, m_cstrPanel + "/Eib/Configuration", LogLevel.Error);
            clConfig.Read();
            GeneralSettings clSettings = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<GeneralSettings>().Single();
            DisplayRotation.SetOrientation(clSettings.enOrientation);
            Internet.StoreNetworkAdapterSettingsEnableDhcp(new[] { clSettings.strDNS1, clSettings.strDNS2 }, new[] { clSettings.strWins1, clSettings.strWins2 });
            TimeService.boSetAutoChangeSummerWinter(clSettings.boAutomaticSummerWinterAdjust);
            TimeService.boSetTimeSynchronization(clSettings.boTimeSynchronisation);
            s_clProgram.Assembly.GetType("DeviceSettings.UserAccounts").GetMethod("SetFtpServerState").Invoke(null, new object[] { clSettings.boEnableFTPDownload });

            Form clStartPage = Start();

            Assert.IsType<global::GUI.BasePage>(clStartPage);
            Assert.True(global::GUI.GUI.boInitialized);
            Assert.Equal(clSettings.wStandardPageID, ((Page)clStartPage.Tag).wPageID);
            Assert.Contains("ResetDevice", File.ReadAllText(m_cstrPanel + "/Eib/Gui/ProgrammerLog.txt"));
        }

        [Fact]
        public void AWrongManufacturersImageLandsOnTheCommissioningPage()
        {
            WriteImage(0x20);
            Assert.IsType<global::GUI.PageCommissioningStartup>(Start());
            Assert.False(global::GUI.GUI.boInitialized);
        }
    }
}
