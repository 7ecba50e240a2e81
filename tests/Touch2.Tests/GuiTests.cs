/*
 * Tests that build a device with the business logic, write its image to a temporary folder, read
 * it back with Config and build the runtime's GUI from it, then check the page forms, a button's
 * events and a value view's drawing. Every test calls BuildFromImage first. BuildFromImage sets
 * GUI's static orientation, loads the bitmaps, subscribes to the static AddExternalObjectEvent and
 * only then calls GUI.Build, so the controls that Build hands out are recorded in the list. xUnit
 * makes a new instance for each test and disposes it afterwards: Dispose unsubscribes, disposes
 * the static page forms and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Configuration;
using FileHandling.Logging;
using GUI;
using Xunit;
using BL = Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Touch2.Tests
{
    /// <summary>
    /// The runtime's GUI built from a configurator-made image as Program.StartApplication builds
    /// it: Config.Read, the display orientation of the general settings, new GUI(image folder) for
    /// the system bitmaps, GUI.Build.
    /// </summary>
    public class GuiTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own random folder, so one test's image is never read by
        /// another; Dispose deletes it with everything in it.
        /// </summary>
        private readonly string m_strImage = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        /// <summary>
        /// Object number and control for each AddExternalObjectEvent raised during Build; a key can
        /// be looked up with Single, which throws if it was given twice.
        /// </summary>
        private readonly List<KeyValuePair<int, object>> m_clExternalObjects = new List<KeyValuePair<int, object>>();
        private Config m_clConfig;
        private Form m_clStartPage;

        public void Dispose()
        {
            // The event is static: left subscribed, a later test's Build would also add to this
            // disposed instance's list.
            GUIInteractionUnit.AddExternalObjectEvent -= AddExternalObject;
            foreach (BaseForm clForm in GUI.GUI.clGUIPages.Values)
                clForm.Dispose();
            Directory.Delete(m_strImage, true);
        }

        private void AddExternalObject(int wObjectNr, object clObject)
        {
            m_clExternalObjects.Add(new KeyValuePair<int, object>(wObjectNr, clObject));
        }

        /// <summary>
        /// A landscape device with two function pages: three buttons and a DPT 9 value view
        /// (format 0.00, suffix °C) in the living room, one button in the kitchen.
        /// </summary>
        private void BuildFromImage()
        {
            BL.Device clDevice = ConfigTests.NewDevice(0x1E);
            clDevice.Root.GeneralSettings.Orientation = BL.Orientation.Twelve;
            // Each array holds the page caption first, then its button captions, hence Skip(1)
            // below.
            foreach (string[] astrPage in new[] { new[] { "Living room", "Ceiling light", "Wall light", "Blinds" }, new[] { "Kitchen", "Cooker hood" } })
            {
                BL.FunctionPage clPage = new BL.FunctionPage();
                clDevice.Root.AddChild(clPage);
                clPage.Caption = clDevice.TextResourceManager.FindOrAddTextResource(astrPage[0]);
                foreach (string strCaption in astrPage.Skip(1))
                {
                    BL.FunctionButton clButton = new BL.FunctionButton();
                    clPage.AddChild(clButton);
                    clButton.ControlPhilosophy = BL.ButtonControlPhilosophy.OneButton;
                    clButton.SubFunction = BL.ButtonFunction.SwitchToggle;
                    clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource(strCaption);
                }
                // Only the living room gets the value view, added after its three buttons, so it
                // is the page's fourth unit.
                if (astrPage[0] == "Living room")
                {
                    BL.ValueView clView = new BL.ValueView();
                    clPage.AddChild(clView);
                    clView.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Temperature");
                    clView.DatapointType = BL.DataPointTypeValueView.DPT_9_xxx;
                    clView.Format = new BL.NumberFormat(false, 2, 3);
                    clView.Postfix = clDevice.TextResourceManager.FindOrAddTextResource("°C");
                }
            }
            clDevice.CreateImage(m_strImage, false, false);

            // Config reads the image from the same folder that CreateImage wrote to.
            m_clConfig = new Config(m_strImage, Path.Combine(m_strImage, "current"), LogLevel.Error);
            m_clConfig.Read();
            // Single fails the test unless the image holds exactly one GeneralSettings unit.
            GeneralSettings clSettings = m_clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<GeneralSettings>().Single();
            // Landscape and LandscapeMirror both give the Landscape layout; any other orientation
            // gives Portrait.
            GUI.GUI.enDisplayOrientation = ((clSettings.enOrientation == Configuration.Orientation.Landscape) || (clSettings.enOrientation == Configuration.Orientation.LandscapeMirror))
                ? GUI.GUI.enDisplayOrientationEnum.Landscape : GUI.GUI.enDisplayOrientationEnum.Portrait;
            new GUI.GUI(m_strImage);
            Assert.True(GUI.GUI.boVerifyHomeButtons());
            // Subscribed before Build so that every external object Build hands out is recorded.
            GUIInteractionUnit.AddExternalObjectEvent += AddExternalObject;
            m_clStartPage = GUI.GUI.Build(m_clConfig);
        }

        [Fact]
        public void EveryPageGetsAFormWithItsUnitsInTheCellsRowByRow()
        {
            BuildFromImage();

            // PageGeneric pages are left out, since the form keys must match the remaining page
            // IDs exactly.
            Page[] aclPages = m_clConfig.clPages.Where(p => p.enParamDesc != ParamDesc.PageGeneric).ToArray();
            Assert.Equal(aclPages.Select(p => p.wPageID).OrderBy(w => w), GUI.GUI.clGUIPages.Keys.OrderBy(w => w));
            // The start page Build returns must be the form of the general settings' standard
            // page.
            Assert.Same(GUI.GUI.clGUIPages[GUI.GUI.clGeneralSettings.wStandardPageID], m_clStartPage);
            foreach (Page clPage in aclPages)
                Assert.Equal(clPage.strCaption, GUI.GUI.clGUIPages[clPage.wPageID].Text);

            // Landscape: three cells a row, so the fourth unit starts the second row.
            BaseForm clLivingRoom = GUI.GUI.clGUIPages[aclPages.Single(p => p.strCaption == "Living room").wPageID];
            // Only controls tagged with a configured unit are counted, so that other controls on
            // the form are left out.
            GUIInteractionUnit[] aclUnits = clLivingRoom.Controls.OfType<GUIInteractionUnit>().Where(c => c.Tag is InteractionUnit).ToArray();
            Assert.Equal(new[] { "Ceiling light", "Wall light", "Blinds", "Temperature" }, aclUnits.Select(c => c.Text));
            Assert.All(aclUnits.Take(3), c => Assert.IsType<GUIButton>(c));
            Assert.IsType<GUIValueView>(aclUnits[3]);
            for (int i = 0; i < aclUnits.Length; i++)
                Assert.Equal(GUI.GUI.clGetCellRectangle(i % 3, i / 3, 1, 1).Location, aclUnits[i].Location);

            BaseForm clKitchen = GUI.GUI.clGUIPages[aclPages.Single(p => p.strCaption == "Kitchen").wPageID];
            GUIButton clHood = clKitchen.Controls.OfType<GUIButton>().Single();
            Assert.Equal("Cooker hood", clHood.Text);
            Assert.Equal(GUI.GUI.clGetCellRectangle(0, 0, 1, 1).Location, clHood.Location);
        }

        [Fact]
        public void PressingAButtonRaisesPushedThenReleasedForTheBusinessLogic()
        {
            BuildFromImage();
            GUIButton clButton = GUI.GUI.clGUIPages.Values.SelectMany(f => f.Controls.OfType<GUIButton>()).Single(b => b.Text == "Wall light");
            List<string> clEvents = new List<string>();
            // Text and X are recorded so the test checks the order of the two events and that the
            // touch point is passed through.
            GUIButton.PushedDelegate clPushed = (b, e) => clEvents.Add("pushed " + b.Text + " " + e.X);
            GUIButton.ReleasedDelegate clReleased = (b, e) => clEvents.Add("released " + b.Text + " " + e.X);
            GUIButton.PushedEvent += clPushed;
            GUIButton.ReleasedEvent += clReleased;
            try
            {
                // A touch: the left button down and up again on the control.
                MouseEventArgs clTouch = new MouseEventArgs(MouseButtons.Left, 1, clButton.Width / 2, clButton.Height / 2, 0);
                // OnMouseDown and OnMouseUp are protected members of Control, so they are reached
                // by reflection; called in this order they stand for one touch without a message
                // loop.
                foreach (string strHandler in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(clButton, new object[] { clTouch });
            }
            finally
            {
                // The events are static, so the handlers come off in finally even when a handler
                // call throws.
                GUIButton.PushedEvent -= clPushed;
                GUIButton.ReleasedEvent -= clReleased;
            }
            Assert.Equal(new[] { "pushed Wall light " + clButton.Width / 2, "released Wall light " + clButton.Width / 2 }, clEvents);
        }

        private static Bitmap Render(GUIValueView clView)
        {
            Bitmap clBitmap = new Bitmap(clView.Width, clView.Height);
            using (Graphics clGraphics = Graphics.FromImage(clBitmap))
                clView.Draw(new PaintEventArgs(clGraphics, clView.ClientRectangle), true);
            return clBitmap;
        }

        /// <summary>
        /// Both bitmaps come from Render of the same view, so they have the same size; the first
        /// differing pixel ends the comparison.
        /// </summary>
        private static bool boSame(Bitmap clA, Bitmap clB)
        {
            for (int x = 0; x < clA.Width; x++)
                for (int y = 0; y < clA.Height; y++)
                    if (clA.GetPixel(x, y) != clB.GetPixel(x, y))
                        return false;
            return true;
        }

        /// <summary>
        /// DPT 9 is KNX's two-byte float 0.01 × M × 2^E, with E in bits 14 to 11 and M a 12-bit
        /// two's complement made of bit 15 and bits 10 to 0: 0x0C33 gives E = 1, M = 1075, so 21.5;
        /// 0x85DA gives E = 0, M = -550, so -5.5.
        /// </summary>
        [Theory]
        [InlineData(0x0C, 0x33, 21.5, "21.50 °C")]
        [InlineData(0x85, 0xDA, -5.5, "-5.50 °C")]
        public void AValueViewShowsADpt9BusValueInTheConfiguredFormat(byte bHigh, byte bLow, double dValue, string strShown)
        {
            BuildFromImage();
            ValueView clConfigured = m_clConfig.clPages.SelectMany(p => p.clInteractionUnits).OfType<ValueView>().Single();
            // The control the business logic is given for the view's bus object.
            GUIValueView clView = (GUIValueView)m_clExternalObjects.Single(o => o.Key == clConfigured.wObjectReferenceExternal).Value;

            // The high byte comes first, as on the bus.
            clView.SetValue(new byte[] { bHigh, bLow });
            // Compared to three decimal places.
            Assert.Equal(dValue, clView.dGetValue(), 3);
            Bitmap clFromBus = Render(clView);

            // The view shows a text given as an object as it is.
            clView.SetValue((object)strShown);
            // Same pixels show the bus value was drawn as exactly the expected text.
            Assert.True(boSame(clFromBus, Render(clView)));
            clView.SetValue((object)strShown.Replace(".50", ".5"));
            // A text that differs only in its decimals gives other pixels, so the comparison above
            // is not passing by chance.
            Assert.False(boSame(clFromBus, Render(clView)));
        }
    }
}
