/*
 * Round-trip tests between the configurator and the runtime: each test builds a business-logic
 * device, writes its image with CreateImage into a fresh temporary folder, and reads it back with
 * a new Config. Read always pairs the image folder with a second, per-test folder path, so a
 * change written by one Config is what the next Read sees. Dispose removes both folders after each
 * test, which keeps tests from seeing each other's images.
 */
using System;
using System.IO;
using System.Linq;
using Configuration;
using FileHandling.Logging;
using Xunit;
using BL = Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Touch2.Tests
{
    /// <summary>
    /// The runtime's Config reads the image folder that the configurator's Device.CreateImage writes.
    /// </summary>
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// Created at once, because WriteImage writes straight into it.
        /// </summary>
        private readonly string m_strImage = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Only a path; nothing here creates it, so Dispose checks that it exists before deleting.
        /// </summary>
        private readonly string m_strCurrent = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            foreach (string strDir in new[] { m_strImage, m_strCurrent })
                if (Directory.Exists(strDir))
                    Directory.Delete(strDir, true);
        }

        /// <summary>
        /// Writes an image of a device with one function page holding a toggle button and a
        /// value view, in portrait orientation with a slideshow stand-by.
        /// </summary>
        /// <summary>
        /// A touch panel of the manufacturer, with the application program 0x4790 and one
        /// language, English.
        /// </summary>
        internal static BL.Device NewDevice(byte bManufacturer)
        {
            // The cast picks the constructor overload that takes an IDevicePersistence, passing it
            // null.
            BL.Device clDevice = new BL.Device((BL.IDevicePersistence)null);
            clDevice.ManufacturerID = bManufacturer;
            clDevice.ApplicationProgramNumber = 0x4790;
            clDevice.TextResourceManager.AddLanguage("en", "English");
            return clDevice;
        }

        /// <summary>
        /// dlgAdd runs after the button and value view are on the page, so any unit it adds comes
        /// after them; the image is written only once it returns.
        /// </summary>
        internal static void WriteImage(string strDirectory, byte bManufacturer, Action<BL.FunctionPage> dlgAdd = null)
        {
            BL.Device clDevice = NewDevice(bManufacturer);
            clDevice.Root.GeneralSettings.Orientation = BL.Orientation.Three;
            clDevice.Root.GeneralSettings.BrightnessActive = 70;
            clDevice.Root.GeneralSettings.StandByMode = BL.StandByMode.SlideShow;
            BL.FunctionPage clPage = new BL.FunctionPage();
            clDevice.Root.AddChild(clPage);
            clPage.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Living room");
            BL.FunctionButton clButton = new BL.FunctionButton();
            clPage.AddChild(clButton);
            clButton.ControlPhilosophy = BL.ButtonControlPhilosophy.OneButton;
            clButton.SubFunction = BL.ButtonFunction.SwitchToggle;
            clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Ceiling light");
            clPage.AddChild(new BL.ValueView());
            // Without a delegate the page keeps just the two default units.
            dlgAdd?.Invoke(clPage);
            clDevice.CreateImage(strDirectory, false, false);
        }

        private Config Read()
        {
            // A new Config on each call, so every read starts from the folders and not from state
            // left in memory.
            Config clConfig = new Config(m_strImage, m_strCurrent, LogLevel.Error);
            clConfig.Read();
            return clConfig;
        }

        [Fact]
        public void PagesButtonsValueViewsAndGeneralSettingsComeBackAsConfigured()
        {
            WriteImage(m_strImage, 0x1E);
            Config clConfig = Read();

            // The manufacturer byte written as 0x1E comes back in the wider wManufacturerCode
            // field.
            Assert.Equal(0x1E, clConfig.wManufacturerCode);
            Assert.Equal(0x4790, clConfig.wApplicationId);
            Page clPage = clConfig.clPages.Single(p => p.strCaption == "Living room");
            TButton clButton = clPage.clInteractionUnits.OfType<TButton>().Single();
            Assert.Equal("Ceiling light", clButton.strCaption);
            Assert.Equal(ButtonFunction.SwitchToggle, clButton.enFunction);
            Assert.Single(clPage.clInteractionUnits.OfType<ValueView>());

            // The general settings come back as an interaction unit on a page; Single fails if
            // there is none or more than one across all pages.
            GeneralSettings clSettings = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<GeneralSettings>().Single();
            // Both sides are cast to byte because the configurator's and the runtime's enums are
            // different types.
            Assert.Equal((byte)BL.Orientation.Three, (byte)clSettings.enOrientation);
            Assert.Equal(70, clSettings.bBrightnessActive);
            Assert.Equal((byte)BL.StandByMode.SlideShow, (byte)clSettings.enStandByMode);
        }

        [Fact]
        public void ATooNewVersionIsRefused()
        {
            WriteImage(m_strImage, 0x1E);
            string strHex = Path.Combine(m_strImage, "config.hex");
            byte[] abData;
            // The range read is 0xB800 - 0x4800 = 0x7000 bytes from address 0x4800, so abData[5]
            // is the byte at 0x4805.
            using (StreamReader clReader = new StreamReader(strHex))
                abData = BL.IntelHex.Read(clReader, 0x4800, 0xB800 - 0x4800);
            // The start indicator: size, ParamDesc, caption, then the version word.
            abData[5] = 0x03;
            // The file is written again from the same base address and closed with an end record,
            // so it stays readable and only that one byte differs.
            using (StreamWriter clWriter = new StreamWriter(strHex))
            {
                BL.IntelHex.Write(clWriter, abData, 0x4800);
                BL.IntelHex.WriteEnd(clWriter);
            }
            Assert.Throws<ConfigurationException>(() => Read());
        }

        [Fact]
        public void AChangedTextIsKeptForTheNextRead()
        {
            WriteImage(m_strImage, 0x1E);
            Config clConfig = Read();
            TButton clButton = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<TButton>().Single(b => b.strCaption == "Ceiling light");
            clConfig.ChangeText(clButton.wCaptionReference, "Reading lamp", 0xFF);
            clConfig.Write();

            // A second Config reading the same folders must see the new caption, which proves
            // Write stored it.
            Config clAgain = Read();
            Assert.Contains(clAgain.clPages.SelectMany(p => p.clInteractionUnits).OfType<TButton>(), b => b.strCaption == "Reading lamp");
        }
    }
}
