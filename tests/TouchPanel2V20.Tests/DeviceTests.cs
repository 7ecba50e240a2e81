/*
 * Tests the configurator's device model with no user interface. BuildDevice assembles a device
 * tree through ordinary element calls, and each test starts from a fresh one, changes it, and
 * checks one behaviour: the consistency check, subpage deletion rules, the image write and load
 * round trip, refusal of another manufacturer's image, page export and import, asking before links
 * are dropped, and undo and redo. xUnit creates a new instance for every test, so each test gets
 * its own random temp folder for images, made by the field initializer and removed in Dispose.
 * NavigationButtonOf, ObjectOf and Link find elements by type or by object name and attach group
 * addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Xunit;

namespace TouchPanel2V20.Tests
{
    /// <summary>
    /// A device built with the configurator's own calls, as its element tree and commands build it.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Created in the field initializer, so the folder exists before any test writes an image
        /// into it.
        /// </summary>
        private readonly string m_strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Directory.Delete would throw on a missing folder, so Dispose checks first.
            if (Directory.Exists(m_strDir))
                Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Touch panel 0x1E/0x4790 with a function page (switch button, value view, value set,
        /// thermostat control), a navigation button to it, a thermostat, a timer channel, a scene
        /// module, an alarm message and a second user.
        /// </summary>
        internal static Device BuildDevice()
        {
            // The cast selects the constructor overload that takes an IDevicePersistence and
            // passes none.
            Device clDevice = new Device((IDevicePersistence)null);
            // AnImageOfAnotherManufacturerIsRefused compares this 0x1E against 0x20 on a second
            // device.
            clDevice.ManufacturerID = 0x1E;
            clDevice.ApplicationProgramNumber = 0x4790;
            // The language is added before any text resource; the tests later read captions back
            // at index 0.
            clDevice.TextResourceManager.AddLanguage("en", "English");
            Root clRoot = clDevice.Root;

            FunctionPage clPage = new FunctionPage();
            clRoot.AddChild(clPage);
            clPage.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Living room");
            FunctionButton clButton = new FunctionButton();
            clPage.AddChild(clButton);
            clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Ceiling light");
            clPage.AddChild(new ValueView());
            clPage.AddChild(new ValueSet());
            clPage.AddChild(new ThermostatControl());

            // The non-visual functions page is looked up, not made. The scene module and the user
            // go under it, while the thermostat, the timer and the alarm module go directly under
            // the root.
            NonVisualFunctionsPage clFunctions = (NonVisualFunctionsPage)clRoot.Children[typeof(NonVisualFunctionsPage)];
            clRoot.AddChild(new Thermostat());
            Timer clTimer = new Timer();
            clRoot.AddChild(clTimer);
            TimerChannel clChannel = new TimerChannel();
            clTimer.AddChild(clChannel);
            clChannel.AddChild(new TimerSwitchTime());
            clRoot.GeneralSettings.ScenePhilosophy = ScenePhilosophy.OldConcept;
            SceneModule clScenes = new SceneModule();
            clFunctions.AddChild(clScenes);
            clScenes.AddChild(new SceneChannel());
            clScenes.AddChild(new Scene());
            AlarmModule clAlarms = new AlarmModule();
            clRoot.AddChild(clAlarms);
            clAlarms.AddChild(new AlarmMessage());
            clFunctions.AddChild(new User(new UserRef((ushort)1)));
            return clDevice;
        }

        /// <summary>
        /// BuildDevice adds no navigation button itself, so the button is looked up under the
        /// root's navigation page by its type.
        /// </summary>
        private static NavigationButton NavigationButtonOf(Device clDevice)
        {
            NavigationPage clNavigation = (NavigationPage)clDevice.Root.Children[typeof(NavigationPage)];
            return (NavigationButton)clNavigation.Children[typeof(NavigationButton)];
        }

        [Fact]
        public void CheckReportsAMissingNavigationTargetAndIsCleanOnceMended()
        {
            Device clDevice = BuildDevice();
            NavigationButton clButton = NavigationButtonOf(clDevice);
            // The original target is kept so the same device can be mended and checked a second
            // time.
            PageRef clTarget = clButton.PageID;
            // An empty PageRef links no page, and Check is expected to count that as at least one
            // error.
            clButton.PageID = new PageRef();

            // The counter is new for each check, so the second count holds only errors that are
            // still present. Errors is unsigned, which is why it is compared with 0u.
            Device.CheckResultsCountOnly clFaulty = new Device.CheckResultsCountOnly();
            clDevice.Check(clFaulty, Device.CheckOptions.Default);
            Assert.True(clFaulty.Errors > 0);

            clButton.PageID = clTarget;
            Device.CheckResultsCountOnly clClean = new Device.CheckResultsCountOnly();
            clDevice.Check(clClean, Device.CheckOptions.Default);
            Assert.Equal(0u, clClean.Errors);
        }

        /// <summary>
        /// A subpage goes only while each page that it links is linked from outside it too, wherever
        /// the outside link stands in the tree; a button goes while another one links its page.
        /// </summary>
        [Fact]
        public void ASubpageIsDeletedOnlyWhileAButtonOutsideItLinksItsPages()
        {
            Device clDevice = BuildDevice();
            NavigationButton clOutside = NavigationButtonOf(clDevice);
            NavigationPage clMain = clDevice.Root.MainNavigationPage;
            NavigationPage clSubpage = new NavigationPage();
            // The subpage is inserted at index 0 of the main navigation page.
            clMain.AddChild(clSubpage, 0);
            NavigationButton clInside = new NavigationButton();
            clSubpage.AddChild(clInside);
            // Both buttons now link the same page. While clOutside remains, the subpage can go.
            // Once clOutside is deleted, the link inside the subpage is the only one left, and
            // CanDeleteChild must refuse.
            clInside.PageID = clOutside.PageID;

            Assert.True(clMain.CanDeleteChild(clSubpage));
            // The outside button may go because the inside one still links its page.
            Assert.True(clMain.CanDeleteChild(clOutside));
            clMain.DeleteChild(clOutside);
            Assert.False(clMain.CanDeleteChild(clSubpage));
        }

        [Fact]
        public void ImageFolderIsWrittenAndLoadsBackTheSameElementsAndTexts()
        {
            Device clDevice = BuildDevice();
            TimerChannel clChannel = (TimerChannel)clDevice.Root.Children[typeof(Timer)].Children[typeof(TimerChannel)];
            // Value mode with DPT 9 makes the switch time carry a 2-byte float. The value -1
            // checks that its sign survives the image.
            clChannel.Function = TimeChannelFunc.Value;
            clChannel.ValueType = DataPointTypeValueView.DPT_9_xxx;
            ((TimerSwitchTime)clChannel.Children[typeof(TimerSwitchTime)]).ValueFloat = -1f;
            clDevice.CreateImage(m_strDir, false, false);

            // Each listed file and the system folder must exist after CreateImage. The file name
            // is the assertion message.
            foreach (string strFile in new[] { "config.hex", "tables_e.hex", "tables_i.hex", "hashtable.xml", "txt/L0.txt" })
                Assert.True(File.Exists(Path.Combine(m_strDir, strFile)), strFile);
            Assert.True(Directory.Exists(Path.Combine(m_strDir, "system")));

            // The image is read into a new root with its own text resource manager, so captions
            // are read through stInfo, not through clDevice.
            Device.ImportInfo stInfo = Device.LoadImage(m_strDir, clDevice);
            Root clLoaded = (Root)stInfo.ImportedRoot;
            FunctionPage clPage = (FunctionPage)clLoaded.Children[typeof(FunctionPage)];
            Assert.Equal("Living room", stInfo.TextResourceManager.GetText(clPage.Caption, 0));
            FunctionButton clButton = (FunctionButton)clPage.Children[typeof(FunctionButton)];
            Assert.Equal("Ceiling light", stInfo.TextResourceManager.GetText(clButton.Caption, 0));
            Assert.NotNull(clPage.Children[typeof(ValueView)]);
            Assert.NotNull(clPage.Children[typeof(ValueSet)]);
            Assert.NotNull(clPage.Children[typeof(ThermostatControl)]);
            Timer clTimer = (Timer)clLoaded.Children[typeof(Timer)];
            Assert.Equal(1, clTimer.Children[typeof(TimerChannel)].Children.GetCountOfType(typeof(TimerSwitchTime)));
            // A negative 2-byte float comes back with its sign in two's complement.
            Assert.Equal(-1f, ((TimerSwitchTime)clTimer.Children[typeof(TimerChannel)].Children[typeof(TimerSwitchTime)]).ValueFloat, 3);
            Assert.Equal(1, clLoaded.Children[typeof(AlarmModule)].Children.GetCountOfType(typeof(AlarmMessage)));
            Assert.NotNull(clLoaded.Children[typeof(Thermostat)]);
        }

        /// <summary>
        /// A mode change that hides a linked object asks first, and a refusal keeps the change and
        /// the link from happening, both ways.
        /// </summary>
        [Fact]
        public void AModeChangeAsksBeforeTheLinksOfTheObjectsItHidesAreDropped()
        {
            Device clDevice = BuildDevice();
            List<string> astrAsked = new List<string>();
            // Every communication object that a change would hide is recorded, and every request
            // is refused. Each mode change that hides a linked object therefore throws
            // OperationAbortedException.
            clDevice.PreDeleteAssociations += delegate(object clSender, Device.PreDeleteAssociationsEventArgs clArgs)
            {
                foreach (CommunicationObject clObject in clArgs.CommunicationObjectsToBeHidden)
                    astrAsked.Add(clObject.Name);
                clArgs.Cancel = true;
            };
            ThermostatControl clControl = (ThermostatControl)clDevice.Root.Children[typeof(FunctionPage)].Children[typeof(ThermostatControl)];
            // ModeComfort is linked to group address 1, so hiding it requires asking first.
            Link(clDevice, clControl, "ModeComfort", 1);
            Assert.Throws<OperationAbortedException>(() => clControl.ThermostatOutputObjects = ThermostatInputObjects.Konnex);
            // With its link removed, the same switch to Konnex hides nothing that is linked. It
            // succeeds without adding an entry to astrAsked.
            ObjectOf(clControl, "ModeComfort").RemoveAllGroupAddresses();
            clControl.ThermostatOutputObjects = ThermostatInputObjects.Konnex;
            // After the switch, Mode is visible and now linked, so switching back to single
            // objects would hide it.
            Link(clDevice, clControl, "Mode", 2);
            Assert.Throws<OperationAbortedException>(() => clControl.ThermostatOutputObjects = ThermostatInputObjects.SingleObjects);

            Thermostat clThermostat = (Thermostat)clDevice.Root.Children[typeof(Thermostat)];
            Link(clDevice, clThermostat, "ModeNight", 3);
            Assert.Throws<OperationAbortedException>(() => clThermostat.ThermostatInputObjects = ThermostatInputObjects.Konnex);
            // One name per refused change, in order. The change that succeeded asked nothing.
            Assert.Equal(new[] { "ModeComfort", "Mode", "ModeNight" }, astrAsked);
            // The refusal left the thermostat's mode unchanged, and ModeNight still holds its one
            // group address.
            Assert.Equal(ThermostatInputObjects.SingleObjects, clThermostat.ThermostatInputObjects);
            Assert.Single(ObjectOf(clThermostat, "ModeNight").GroupAddresses);
        }

        private static CommunicationObject ObjectOf(Element clElement, string strName)
        {
            // Returns null when no communication object has the name.
            return Array.Find(clElement.CommunicationObjects, clObject => clObject.Name == strName);
        }

        private static void Link(Device clDevice, Element clElement, string strObject, ushort wAddress)
        {
            // The group address with number wAddress is obtained from the device and added to the
            // named object.
            ObjectOf(clElement, strObject).AddGroupAddress(clDevice.FindExternalGroupAddress(wAddress, true));
        }

        [Fact]
        public void AnImageOfAnotherManufacturerIsRefused()
        {
            Device clDevice = BuildDevice();
            // The image on disk carries manufacturer 0x1E from BuildDevice.
            clDevice.CreateImage(m_strDir, false, false);
            Device clOther = BuildDevice();
            // The second device differs only in manufacturer, so the refusal must be for that
            // reason.
            clOther.ManufacturerID = 0x20;
            LoadImageException clEx = Assert.Throws<LoadImageException>(() => Device.LoadImage(m_strDir, clOther));
            Assert.Equal(LoadImageException.Reason.DifferentManufacturer, clEx.FailReason);
        }

        [Fact]
        public void ExportedPageImportsWithItsButtonsAndTexts()
        {
            Device clDevice = BuildDevice();
            FunctionPage clPage = (FunctionPage)clDevice.Root.Children[typeof(FunctionPage)];
            MemoryStream clStream = new MemoryStream();
            // The page is written into memory. Analyze then needs the stream rewound, which is
            // done below.
            clDevice.Export(clPage, clStream, new Device.ExportOptions());

            Device clTarget = BuildDevice();
            // Without rewinding, Analyze would start reading at the end of the stream.
            clStream.Position = 0;
            Device.ImportInfo stInfo = Device.Analyze(clStream, new Device.ImportOptions());
            // The page is imported under the root of a second device built the same way, so the
            // target ends up with two function pages.
            Device.ImportResult stResult = clTarget.Import(clTarget.Root, stInfo, new Device.ImportOptions());

            // Errors may be null, which counts as no errors.
            Assert.Empty(stResult.Errors ?? new Exception[0]);
            FunctionPage clImported = (FunctionPage)stResult.ImportedElement;
            Assert.Equal("Living room", clTarget.TextResourceManager.GetText(clImported.Caption, 0));
            Assert.Equal(2, clTarget.Root.Children.GetCountOfType(typeof(FunctionPage)));
            Assert.NotNull(clImported.Children[typeof(FunctionButton)]);
        }

        [Fact]
        public void UndoAndRedoRestoreAPropertyChange()
        {
            Device clDevice = BuildDevice();
            FunctionPage clPage = (FunctionPage)clDevice.Root.Children[typeof(FunctionPage)];
            ValueView clView = (ValueView)clPage.Children[typeof(ValueView)];
            float flOld = clView.Factor;
            // The undo manager is enabled before the change so that the change is recorded.
            clDevice.UndoManager.Enabled = true;

            // Adding 2.5 gives a value that differs from flOld, so both undo and redo are
            // observable.
            clView.Factor = flOld + 2.5f;
            Assert.True(clDevice.UndoManager.CanUndo);
            clDevice.UndoManager.Undo();
            Assert.Equal(flOld, clView.Factor);
            clDevice.UndoManager.Redo();
            Assert.Equal(flOld + 2.5f, clView.Factor);
        }
    }
}
