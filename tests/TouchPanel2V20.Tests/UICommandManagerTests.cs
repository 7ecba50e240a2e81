/*
 * Checks that UICommandManager runs a registered command inside one undo step and refreshes its
 * menu item from the command's UpdateUIState. ScaleCommand changes two properties per run, so a
 * single Undo reverting both, with nothing left to undo, shows they were grouped.
 */
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.UIControls;
using Xunit;

namespace TouchPanel2V20.Tests
{
    public class UICommandManagerTests
    {
        /// <summary>
        /// A command like the main window's: it changes two properties and is available only
        /// while the factor is below 10.
        /// </summary>
        private class ScaleCommand : UICommand
        {
            public ValueView View;

            public override void Execute(IWin32Window owner)
            {
                View.Factor = View.Factor * 2;
                View.Offset = View.Offset + 1;
            }

            /// <summary>
            /// Returns true; in the test below one Undo reverts both property changes and leaves
            /// nothing to undo.
            /// </summary>
            public override bool NeedsParentUndoUnit()
            {
                return true;
            }

            public override void UpdateUIState(IUpdateUIState clState)
            {
                // Enable and SetText are applied to the menu item when UpdateMenuUIState runs.
                clState.Enable(View.Factor < 10);
                clState.SetText("Scale " + View.Factor);
            }
        }

        [Fact]
        public void ARegisteredCommandRunsAsOneUndoStepAndUpdatesItsMenuItem()
        {
            Device clDevice = DeviceTests.BuildDevice();
            ValueView clView = (ValueView)clDevice.Root.Children[typeof(FunctionPage)].Children[typeof(ValueView)];
            clView.Factor = 3;
            clDevice.UndoManager.Enabled = true;
            UICommandManager clManager = new UICommandManager(clDevice.UndoManager);
            MenuItem clEdit = new MenuItem("Edit");
            MenuItem clScale = clEdit.MenuItems.Add("Scale");
            clManager.RegisterCommand(clScale, new ScaleCommand { View = clView });

            // Factor 3 becomes 6 and Offset goes up by one.
            clScale.PerformClick();
            Assert.Equal(6, clView.Factor);
            clDevice.UndoManager.Undo();
            Assert.Equal(3, clView.Factor);
            // Nothing left: both changes were one step.
            Assert.False(clDevice.UndoManager.CanUndo);

            clScale.PerformClick();
            // Factor 3 becomes 6, then 12.
            clScale.PerformClick();
            clManager.UpdateMenuUIState(clEdit.MenuItems, true);
            // 12 is not below 10, so the item is disabled, and its text shows the factor.
            Assert.False(clScale.Enabled);
            Assert.Equal("Scale 12", clScale.Text);
        }
    }
}
