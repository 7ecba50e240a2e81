/*
 * Presses a button of a generated image through a StateMachine and checks what reaches the bus
 * log. Each test writes an image into its own temporary folder. Start wires Config, BcuInterface,
 * TableManager and StateMachine onto subfolders of that folder. Events are then queued with
 * AddEvent while the test sleeps between them. WaitForBusLog polls BusLog.txt in the bcu folder,
 * and the scene test also feeds bus values by appending to BusInput.txt there.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Configuration;
using FileHandling.Logging;
using VisualStateInterface;
using Xunit;
using BL = Ixlavik.TouchPanel2V20.BusinessLogic;
using Ev = VisualStateInterface.Definitions.InteractionUnit.Events;

namespace Touch2.Tests
{
    /// <summary>
    /// A button of a configurator-made image, pressed through the StateMachine as the runtime
    /// wires it (Config, BcuInterface, TableManager).
    /// </summary>
    public class StateMachineTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own random temp folder, which
        /// Dispose deletes with all its subfolders.
        /// </summary>
        private readonly string m_strBase = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(m_strBase, true);
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about five seconds in all, for at least sdwLines lines.
        /// It then returns the text whether or not they came, leaving the check to the caller's
        /// assertions; a missing file gives an empty string.
        /// </summary>
        private static string WaitForBusLog(string strLog, int sdwLines)
        {
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(strLog) && File.ReadAllLines(strLog).Length >= sdwLines)
                    break;
                Thread.Sleep(50);
            }
            return File.Exists(strLog) ? File.ReadAllText(strLog) : "";
        }

        /// <summary>
        /// Reads the image's Config, opens the bus stand-in (its files in the folder bcu) and starts
        /// the StateMachine on them with the image's tables.
        /// </summary>
        private StateMachine Start(string strImage, out Config clConfig)
        {
            clConfig = new Config(strImage, Path.Combine(m_strBase, "current"), LogLevel.Error);
            clConfig.Read();
            // The bus interface works in the bcu folder, where the tests read BusLog.txt and
            // append to BusInput.txt; it is opened before the StateMachine receives it.
            BcuInterfacing.BcuInterface clBcu = new BcuInterfacing.BcuInterface("COM3", 115200, Directory.CreateDirectory(Path.Combine(m_strBase, "bcu")).FullName, LogLevel.Error);
            clBcu.Open();
            TableManagement.TableManager clTables = new TableManagement.TableManager(Path.Combine(strImage, "tables_i.hex"), Directory.CreateDirectory(Path.Combine(m_strBase, "tm")).FullName, LogLevel.Error);
            StateMachine clStateMachine = new StateMachine(clConfig, clBcu, clTables, Directory.CreateDirectory(Path.Combine(m_strBase, "sm")).FullName, LogLevel.Error);
            // Init runs before any event is queued.
            clStateMachine.Init();
            return clStateMachine;
        }

        [Fact]
        public void ToggleButtonSendsOnThenOffToTheBus()
        {
            string strImage = Directory.CreateDirectory(Path.Combine(m_strBase, "image")).FullName;
            ConfigTests.WriteImage(strImage, 0x1E);
            Config clConfig;
            StateMachine clStateMachine = Start(strImage, out clConfig);
            // Single throws unless the image holds exactly one TButton captioned Ceiling light.
            TButton clButton = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<TButton>().Single(b => b.strCaption == "Ceiling light");

            byte bInstance = (byte)clButton.wStateMachineInstance;
            // Two press-release pairs toggle the button twice, with 150 ms after each event before
            // the next one is queued.
            foreach (Ev enEvent in new[] { Ev.Pushed, Ev.Released, Ev.Pushed, Ev.Released })
            {
                clStateMachine.AddEvent(new StateMachineEventInteractionUnit(bInstance, enEvent));
                Thread.Sleep(150);
            }

            string[] astrWrites = WaitForBusLog(Path.Combine(m_strBase, "bcu", "BusLog.txt"), 2).Split('\n').Where(l => l.Contains(" write ")).ToArray();
            Assert.Equal(2, astrWrites.Length);
            // The first toggle writes 01 to the button's external object reference and the second
            // writes 00; Trim drops a carriage return that the newline split may leave.
            Assert.EndsWith("write " + clButton.wObjectReferenceExternal + " 01", astrWrites[0].Trim());
            Assert.EndsWith("write " + clButton.wObjectReferenceExternal + " 00", astrWrites[1].Trim());
        }

        [Fact]
        public void ASceneStoredByAHeldButtonIsSentAgainOnRecall()
        {
            string strImage = Directory.CreateDirectory(Path.Combine(m_strBase, "image")).FullName;
            // Unlike the first test, the device is built in code: one scene module with one
            // channel and one scene, and a one-button page using the old scene concept.
            BL.Device clDevice = ConfigTests.NewDevice(0x1E);
            clDevice.Root.GeneralSettings.ScenePhilosophy = BL.ScenePhilosophy.OldConcept;
            BL.SceneModule clScenes = new BL.SceneModule();
            ((BL.Element)clDevice.Root.Children[typeof(BL.NonVisualFunctionsPage)]).AddChild(clScenes);
            clScenes.AddChild(new BL.SceneChannel());
            BL.Scene clScene = new BL.Scene();
            clScenes.AddChild(clScene);
            // Off, not the default "don't care", so that storing takes the channel's value.
            clScene.SetSceneValue(0, (byte)BL.SceneValue1Bit.Off);
            BL.FunctionPage clPage = new BL.FunctionPage();
            clDevice.Root.AddChild(clPage);
            BL.FunctionButton clButton = new BL.FunctionButton();
            clPage.AddChild(clButton);
            clButton.ControlPhilosophy = BL.ButtonControlPhilosophy.OneButton;
            clButton.MainFunction = BL.ButtonMainFunction.SceneOld;
            clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Evening");
            clDevice.CreateImage(strImage, false, false);

            Config clConfig;
            StateMachine clStateMachine = Start(strImage, out clConfig);
            TButton clSceneButton = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<TButton>().Single(b => b.strCaption == "Evening");
            // The one SceneConfiguration gives the channel's external object reference, which is
            // the address fed through BusInput.txt and checked in the log.
            ushort wChannel = clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<SceneConfiguration>().Single().aclSceneValueObjects[0].wObjectReferenceExternal;
            byte bInstance = (byte)clSceneButton.wStateMachineInstance;
            string strInput = Path.Combine(m_strBase, "bcu", "BusInput.txt");

            // The channel is on when the scene is stored (a hold of over two seconds) ...
            File.AppendAllText(strInput, wChannel + " 01\n");
            Thread.Sleep(300);
            clStateMachine.AddEvent(new StateMachineEventInteractionUnit(bInstance, Ev.Pushed));
            // Held for 3000 ms, beyond the two seconds noted above, so this press stores; the 150
            // ms press below is short and recalls.
            Thread.Sleep(3000);
            clStateMachine.AddEvent(new StateMachineEventInteractionUnit(bInstance, Ev.Released));
            Thread.Sleep(300);
            // ... and off when it is recalled by a short press.
            File.AppendAllText(strInput, wChannel + " 00\n");
            Thread.Sleep(300);
            clStateMachine.AddEvent(new StateMachineEventInteractionUnit(bInstance, Ev.Pushed));
            Thread.Sleep(150);
            clStateMachine.AddEvent(new StateMachineEventInteractionUnit(bInstance, Ev.Released));

            // The store reads the channel, the recall writes it.
            Assert.Contains("write " + wChannel + " 01", WaitForBusLog(Path.Combine(m_strBase, "bcu", "BusLog.txt"), 2));
        }
    }
}
