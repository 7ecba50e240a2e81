/*
 * Tests the touch panel plug-in against an ETS project file by calling its persistence and adapter
 * classes as the ETS host would. Each test copies a sample project to a temporary file, then edits
 * a device through the plug-in's model. It saves through EtsPersistence and the ETS project,
 * reloads the file, and compares the result on both the plug-in side and the ETS side. The last
 * two tests check how the UI and Hawk adapters reject calls they do not support.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;
using EIBA.Interop.EtecHawk;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.EtsPlugin;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Xunit;

namespace TouchPanel2V20.Tests
{
    /// <summary>
    /// The plug-in's entry points on a copy of EtsHost's sample project, called as the host calls them.
    /// </summary>
    public class EtsPluginTests : IDisposable
    {
        /// <summary>
        /// Creator key under which the plug-in stores its block in the ETS device's external data;
        /// ReadExtData returns null when a device has no block.
        /// </summary>
        private const string ExtDataCreator = "IxlavikTouchPanel2";
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own random temp copy,
        /// and no test sees another's saves.
        /// </summary>
        private readonly string m_strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public EtsPluginTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml"), m_strFile);
        }

        public void Dispose()
        {
            File.Delete(m_strFile);
        }

        /// <summary>
        /// Loads the project afresh from the temp file each time, so after a Save the returned
        /// device shows only what was written to disk; the default "1.1.1" is the device every test
        /// edits.
        /// </summary>
        private DeviceClass Open(string strAddress = "1.1.1")
        {
            return ProjectClass.Load(m_strFile).FindDevice(strAddress);
        }

        /// <summary>
        /// The touch panel of the ETS device with its primary language and a function page with a button.
        /// </summary>
        private static Device LoadWithButton(DeviceClass clEtsDevice, out FunctionButton clButton)
        {
            Device clDevice = new EtsPersistence(clEtsDevice).LoadDeviceData();
            clDevice.TextResourceManager.SetLanguageCode(0, "en");
            clDevice.TextResourceManager.SetLanguageName(0, "English");
            FunctionPage clPage = new FunctionPage();
            clDevice.Root.AddChild(clPage);
            clButton = new FunctionButton();
            clPage.AddChild(clButton);
            clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Ceiling light");
            return clDevice;
        }

        /// <summary>
        /// The element tree with each communication object's number, flags, priority and group addresses.
        /// </summary>
        private static string Describe(Element clElement)
        {
            // Builds a flat text form so two trees can be compared with one string equality; child
            // order and object order both affect the result.
            string strTree = clElement.GetType().Name + "(";
            foreach (CommunicationObject clObject in clElement.CommunicationObjects)
                strTree += string.Join(" ", clObject.ObjectIndex, clObject.CommunicationEnabled, clObject.ReadEnabled, clObject.WriteEnabled,
                    clObject.TransmissionEnabled, clObject.UpdateEnabled, clObject.TransmissionPriority,
                    string.Join("+", clObject.GroupAddresses.Select(clGroupAddress => clGroupAddress.CompleteAddress))) + "; ";
            foreach (Element clChild in clElement.Children)
                strTree += Describe(clChild);
            return strTree + ")";
        }

        /// <summary>
        /// ETS DOM collections are non-generic, so items are cast first; Single throws unless
        /// exactly one item matches.
        /// </summary>
        private static T Single<T>(System.Collections.IEnumerable clItems, Func<T, bool> clWhere)
        {
            return clItems.Cast<T>().Single(clWhere);
        }

        [Fact]
        public void SavedDeviceLoadsBackFromTheProjectFileWithItsObjectsInEts()
        {
            DeviceClass clEtsDevice = Open();
            FunctionButton clButton;
            Device clDevice = LoadWithButton(clEtsDevice, out clButton);
            CommunicationObject clObject = clButton.VisibleCommunicationObjects[0];
            clObject.ReadEnabled = true;
            clObject.UpdateEnabled = false;
            clObject.TransmissionPriority = TransmissionPriority.High;
            // The communication object flagged Internal gets its own priority, so the Describe
            // comparison also covers objects that VisibleCommunicationObjects leaves out.
            Single<CommunicationObject>(clButton.CommunicationObjects, clLock => clLock.Internal).TransmissionPriority = TransmissionPriority.System;
            clObject.AddGroupAddress(clDevice.FindExternalGroupAddress(0x0003));
            // The true argument shows up in ETS as Send True on the 0/0/1 association, while
            // 0/0/3, added without it, comes back as Send False.
            clObject.AddGroupAddress(clDevice.FindExternalGroupAddress(0x0001), true);
            // Writes the model into the in-memory ETS device; the following project Save puts it
            // in the file, and without it Open would reload the unchanged sample.
            clDevice.Persistence.SaveDeviceData(clDevice);
            ((ProjectClass)clEtsDevice.Project).Save();

            DeviceClass clReopened = Open();
            Device clLoaded = new EtsPersistence(clReopened).LoadDeviceData();
            Assert.Equal(Describe(clDevice.Root), Describe(clLoaded.Root));
            // Children can be indexed by element type, which here picks the page added in
            // LoadWithButton and then its button.
            FunctionButton clLoadedButton = (FunctionButton)clLoaded.Root.Children[typeof(FunctionPage)].Children[typeof(FunctionButton)];
            // Language index 0 is the one LoadWithButton set to English.
            Assert.Equal("Ceiling light", clLoaded.TextResourceManager.GetText(clLoadedButton.Caption, 0));

            IDeviceCommunicationObject clEtsObject = Single<IDeviceCommunicationObject>(clReopened.DeviceCommunicationObjects,
                clEts => clEts.CommunicationObjectNumber == clObject.ObjectIndex);
            // Only Read and Update were set above; Communication, Write and Transmission are
            // expected to be true without being set here.
            Assert.Equal(new[] { true, true, true, true, false }, new[] { clEtsObject.CommunicationEnabled, clEtsObject.ReadEnabled,
                clEtsObject.WriteEnabled, clEtsObject.TransmissionEnabled, clEtsObject.UpdateEnabled });
            Assert.Equal((int)TransmissionPriority.High, clEtsObject.TransmissionPriority);
            Assert.Equal(1, Convert.ToInt32(Single<IDeviceParameter>(clReopened.DeviceParameters,
                clParameter => clParameter.Name == "ControlParameter Obj#" + clObject.ObjectIndex).Value));
            // The expected order lists 0/0/1 first, although it was added after 0/0/3.
            Assert.Equal(new[] { "0/0/1 True", "0/0/3 False" },
                clEtsObject.Associations.Cast<IAssociation>().Select(clAssociation => clAssociation.GroupAddress + " " + clAssociation.Send));
        }

        [Fact]
        public void NewGroupAddressesOfThePlugInAppearInTheProjectTree()
        {
            DeviceClass clEtsDevice = Open();
            FunctionButton clButton;
            Device clDevice = LoadWithButton(clEtsDevice, out clButton);
            // 0x0004 is 0/0/4 in three-level form: main group 0, middle group 0, sub-address 4,
            // which is the path checked below.
            GroupAddress clHall = clDevice.FindExternalGroupAddress(0x0004, true);
            clHall.Name = "Hall light";
            // 0x1901 splits as main 3 (top five bits 00011), middle 1 (next three bits 001) and
            // sub-address 1 (low byte 0x01), matching the path 3/1/1 looked up below.
            GroupAddress clScene = clDevice.FindExternalGroupAddress(0x1901, true);
            clScene.Name = "Evening scene";
            clButton.VisibleCommunicationObjects[0].AddGroupAddress(clScene, true);
            clDevice.Persistence.SaveDeviceData(clDevice);
            ((ProjectClass)clEtsDevice.Project).Save();

            MainGroups clTree = Open().Project.MainGroups;
            Assert.Equal("Hall light", clTree["$(Address)=0"].MiddleGroups["$(Address)=0"].GroupAddresses["$(Address)=4"].Name);
            GroupAddressClass clEtsScene = clTree["$(Address)=3"].MiddleGroups["$(Address)=1"].GroupAddresses["$(Address)=1"];
            Assert.Equal("Evening scene", clEtsScene.Name);
            // The single association is the one from the button's visible object.
            Assert.Equal(1, clEtsScene.Associations.Count);
            // Main group 0 is expected to be named Lighting after the save.
            Assert.Equal("Lighting", clTree["$(Address)=0"].Name);
        }

        [Fact]
        public void CopyAndTransferMoveTheExtDataBlockToTheOtherDevice()
        {
            DeviceClass clSource = Open();
            ProjectClass clProject = (ProjectClass)clSource.Project;
            FunctionButton clButton;
            Device clDevice = LoadWithButton(clSource, out clButton);
            clDevice.Persistence.SaveDeviceData(clDevice);
            // Kept so that later checks can compare the exact byte array object.
            byte[] abBlock = (byte[])clSource.ReadExtData(ExtDataCreator);

            DeviceClass clCopy = clProject.CopyDevice(clSource, "1.1.2");
            // A device copied through the ETS DOM alone does not carry the plug-in's block.
            Assert.Null(clCopy.ReadExtData(ExtDataCreator));
            IDataPluginDeviceEvent clDataPlugIn = new DataPlugInAdapter();
            clDataPlugIn.OnAddDevice(clCopy, clSource);
            // Same, not Equal: OnAddDevice hands the copy the source's very array instance, not a
            // duplicate.
            Assert.Same(abBlock, clCopy.ReadExtData(ExtDataCreator));

            DeviceClass clExisting = clProject.CopyDevice(clSource, "1.1.3");
            IDataPluginDeviceTransferParameters clTransfer = (IDataPluginDeviceTransferParameters)clDataPlugIn;
            // Queried first, as the host does before a transfer; its result is not checked.
            clTransfer.CanTransferParameters();
            clTransfer.TransferParameters(clSource, new DomList<DeviceClass>(new[] { clExisting }), null);
            clProject.Save();

            Device clLoaded = new EtsPersistence(Open("1.1.3")).LoadDeviceData();
            // 0x1103 is 1.1.3: the target keeps its own individual address while taking the
            // source's pages and button.
            Assert.Equal(0x1103, clLoaded.IndividualAddress);
            Assert.NotNull(clLoaded.Root.Children[typeof(FunctionPage)].Children[typeof(FunctionButton)]);
        }

        [Fact]
        public void UiPlugInAdapterRefusesTwoObjectsAndANonDevice()
        {
            DeviceClass clEtsDevice = Open();
            IDeviceParameterDialogCorrected clDialog = new UiPlugInAdapter();
            // Two entries are refused even when both are the same device.
            ArgumentException clTwo = Assert.Throws<ArgumentException>(() => clDialog.SetObjects(2, new object[] { clEtsDevice, clEtsDevice }));
            Assert.StartsWith(ResFactory.ResourceManager.GetString("Message_OnlyOneDeviceIsSupported"), clTwo.Message);
            // A project object is refused because only a device is accepted.
            ArgumentException clProject = Assert.Throws<ArgumentException>(() => clDialog.SetObjects(1, new object[] { clEtsDevice.Project }));
            Assert.StartsWith(ResFactory.ResourceManager.GetString("Message_MustBeADevice"), clProject.Message);
            // ParamName carries a resource string, not a code identifier.
            Assert.Equal(ResFactory.ResourceManager.GetString("Message_UIPlugInAdapterSetObjects"), clProject.ParamName);
            // No device was taken: the dialog does not open.
            Assert.Throws<InvalidOperationException>(() => clDialog.ShowModal(IntPtr.Zero));
        }

        [Fact]
        public void HawkPlugInAdapterRefusesToCreateAnImage()
        {
            IDeviceCreateImageCorrected clHawk = new HawkPlugInAdapter();
            // The arguments are nulls and zeros, so the test shows the exception comes before any
            // argument is used.
            NotImplementedException clE = Assert.Throws<NotImplementedException>(
                () => clHawk.CreateImage(null, null, 0, null, 0, out IMAGE_SEGMENTS stImage, out UCOMIStream clStream));
            Assert.Equal(ResFactory.ResourceManager.GetString("Message_NoEtsDownload"), clE.Message);
        }
    }
}
