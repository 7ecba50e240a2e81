/*
 * Searches an ElementTreeControl over a device from DeviceTests.BuildDevice, plus a Kitchen page
 * holding a second Ceiling light button. Going down from null finds the Living room match, then
 * the Kitchen one, then nothing. Going up from the Kitchen match returns the very first node.
 */
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.UIControls;
using Xunit;

namespace TouchPanel2V20.Tests
{
    public class FindTests
    {
        [Fact]
        public void FindOverTheElementTreeGoesToTheNextMatchDownwardsAndUpwards()
        {
            Device clDevice = DeviceTests.BuildDevice();
            FunctionPage clKitchen = new FunctionPage();
            clDevice.Root.AddChild(clKitchen);
            clKitchen.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Kitchen");
            FunctionButton clButton = new FunctionButton();
            clKitchen.AddChild(clButton);
            clButton.Caption = clDevice.TextResourceManager.FindOrAddTextResource("Ceiling light");
            ElementTreeControl clTree = new ElementTreeControl();
            clTree.Device = clDevice;

            FindDialog.FindEventArgs clDown = new FindDialog.FindEventArgs("ceiling light", FindDirection.Down, false, true);
            TreeNode clFirst = clTree.Find(null, clDown);
            // Living room is the page that DeviceTests.BuildDevice already gives a Ceiling light
            // button, and it comes before Kitchen in the tree.
            Assert.Equal("Living room", clFirst.Parent.Text);
            TreeNode clSecond = clTree.Find(clFirst, clDown);
            Assert.Equal("Kitchen", clSecond.Parent.Text);
            Assert.Null(clTree.Find(clSecond, clDown));

            FindDialog.FindEventArgs clUp = new FindDialog.FindEventArgs("Ceiling light", FindDirection.Up, true, true);
            Assert.Same(clFirst, clTree.Find(clSecond, clUp));
        }
    }
}
