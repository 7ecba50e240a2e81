/*
 * Tests the tree's insert command and the property grid's editors without showing a window. An
 * AddNewCommand registered on a bare MenuItem runs through UICommandManager and is undone in one
 * step. GridEdit stands in for the PropertyGrid's side of an edit, so a UITypeEditor can be run
 * and its drop-down answered from code. PropertyViewControl's context menu commands act on the row
 * that Select picks out.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.UIControls;
using Xunit;

namespace TouchPanel2V20.Tests
{
    /// <summary>
    /// The main window's Insert commands and its property grid editors.
    /// </summary>
    public class MainWindowInsertPropertyTests
    {
        [Fact]
        public void InsertAddsTheElementUnderTheSelectedOneAsOneUndoStep()
        {
            Device clDevice = DeviceTests.BuildDevice();
            // With undo on, the insert is recorded, so one Undo below can remove it.
            clDevice.UndoManager.Enabled = true;
            FunctionPage clPage = (FunctionPage)clDevice.Root.Children[typeof(FunctionPage)];
            ElementTreeControl clTree = new ElementTreeControl();
            clTree.Device = clDevice;
            // As the tree's context menu "New status display" and Insert > Status display do.
            MenuItem clNew = new MenuItem("New status display");
            // Clicking the item runs the command through the manager, as the tree's context menu
            // and the Insert menu do.
            new UICommandManager(clDevice.UndoManager).RegisterCommand(clNew, new ElementTreeControl.AddNewCommand(clTree, clPage, typeof(BoolState)));

            clNew.PerformClick();
            // The new element becomes the tree's selection and is placed under the page given to
            // the command.
            BoolState clState = Assert.IsType<BoolState>(clTree.SelectedElement);
            Assert.Same(clPage, clState.Parent);
            Assert.Equal(1, clPage.Children.GetCountOfType(typeof(BoolState)));
            // A single Undo removes the element completely, which shows the insert is one step.
            clDevice.UndoManager.Undo();
            Assert.Equal(0, clPage.Children.GetCountOfType(typeof(BoolState)));
        }

        /// <summary>
        /// The property grid's side of an edit: context, editor service and drop-down.
        /// </summary>
        private class GridEdit : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            /// <summary>
            /// No container, so editors get no sited components.
            /// </summary>
            public IContainer Container { get { return null; } }
            /// <summary>
            /// Text of the drop-down list item to choose.
            /// </summary>
            public string Pick;
            /// <summary>
            /// The item already selected when the list dropped down, before Pick was applied.
            /// </summary>
            public object Preselected;

            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            /// <summary>
            /// The edit object is its own editor service; every other service is null.
            /// </summary>
            public object GetService(Type clType) { return clType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            /// <summary>
            /// An editor that opens a modal dialog always sees it cancelled.
            /// </summary>
            public DialogResult ShowDialog(Form clDialog) { return DialogResult.Cancel; }

            /// <summary>
            /// Unlike the grid, this returns at once with the selection already made; the editor
            /// then reads the list's selection as the new value.
            /// </summary>
            public void DropDownControl(Control clControl)
            {
                // The cast assumes the editor drops down a ListBox; any other control throws here.
                ListBox clList = (ListBox)clControl;
                Preselected = clList.SelectedItem;
                // If no item's text matches Pick, the selection stays as it was; with duplicate
                // texts the last match wins.
                foreach (object objItem in clList.Items)
                    if (objItem.ToString() == Pick)
                        clList.SelectedItem = objItem;
            }

            /// <summary>
            /// Edits the property with its editor and sets the result, as the grid does.
            /// </summary>
            public static GridEdit Run(object objInstance, string strProperty, string strPick)
            {
                GridEdit clEdit = new GridEdit { Instance = objInstance, Pick = strPick };
                // The indexer gives null for an unknown property name, which then fails at
                // GetEditor.
                clEdit.PropertyDescriptor = TypeDescriptor.GetProperties(objInstance)[strProperty];
                UITypeEditor clEditor = (UITypeEditor)clEdit.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                // The editor receives the current value and returns the edited one, which is
                // written back through the descriptor, as the grid does.
                clEdit.PropertyDescriptor.SetValue(objInstance, clEditor.EditValue(clEdit, clEdit, clEdit.PropertyDescriptor.GetValue(objInstance)));
                return clEdit;
            }
        }

        [Fact]
        public void GridEditorsResetValueAndSetSendingChangeTheElement()
        {
            Device clDevice = DeviceTests.BuildDevice();
            FunctionButton clButton = (FunctionButton)clDevice.Root.Children[typeof(FunctionPage)].Children[typeof(FunctionButton)];
            // Picking the list text "X0005.ico" gives SymbolRef(5).
            GridEdit.Run(clButton, "SymbolLeft", "X0005.ico");
            Assert.Equal(new SymbolRef(5), clButton.SymbolLeft);

            // The drop-down opens on the current scheme.
            GridEdit clScheme = GridEdit.Run(clDevice.Root.GeneralSettings, "ColorScheme", "Color0");
            // Preselected is read before Pick is applied, so it shows the scheme set before the
            // edit.
            Assert.Equal("Color0", clScheme.Preselected.ToString());

            PropertyViewControl clGrid = new PropertyViewControl();
            clGrid.Device = clDevice;
            clGrid.SelectedObject = clButton;
            Select(clGrid, clItem => clItem.PropertyDescriptor.Name == "SymbolLeft");
            // The first context menu item, run on the SymbolLeft row, sets SymbolRef(1).
            clGrid.ContextMenu.MenuItems[0].PerformClick();
            Assert.Equal(new SymbolRef(1), clButton.SymbolLeft);

            // A number format's grid text, committed unchanged, gives the same format back.
            ValueView clView = (ValueView)clDevice.Root.Children[typeof(FunctionPage)].Children[typeof(ValueView)];
            clView.Format = new NumberFormat(false, 2, 3);
            PropertyDescriptor clFormat = TypeDescriptor.GetProperties(clView)["Format"];
            // The converter's string form of NumberFormat(false, 2, 3) parses back to an equal
            // format.
            clFormat.SetValue(clView, clFormat.Converter.ConvertFromString(clFormat.Converter.ConvertToString(clView.Format)));
            Assert.Equal(new NumberFormat(false, 2, 3), clView.Format);

            // An internal logic input with two internal addresses; Set sending makes the second one first.
            LogicGate clGate = new LogicGate();
            clDevice.Root.NonVisualFunctionsPage.AddChild(clGate);
            LogicInput clInput = new LogicInput();
            clGate.AddChild(clInput);
            // Set to Internal before the search, since the object sought is the one marked
            // Internal; Array.Find returns null if none is.
            clInput.ObjectType = ObjectType.Internal;
            CommunicationObject clObject = Array.Find(clInput.CommunicationObjects, clCandidate => clCandidate.Internal);
            GroupAddress clFirst = new GroupAddress(1, true);
            GroupAddress clSecond = new GroupAddress(2, true);
            clDevice.InternalGroupAddresses.Add(clFirst);
            clDevice.InternalGroupAddresses.Add(clSecond);
            clObject.AddGroupAddress(clFirst);
            clObject.AddGroupAddress(clSecond);
            clGrid.SelectedObject = clObject;
            // The row is matched by reference to the second address.
            Select(clGrid, clItem => clItem.Value == clSecond);
            clGrid.ContextMenu.MenuItems[1].PerformClick();
            // The second context menu item moved the selected address to the front.
            Assert.Equal(new[] { clSecond, clFirst }, clObject.GroupAddresses);
        }

        /// <summary>
        /// Selects the grid row that matches, as a click on it does.
        /// </summary>
        private static void Select(PropertyGrid clGrid, Predicate<GridItem> clMatch)
        {
            // Starts from the current selection, so the grid must already have a selected object,
            // then climbs to the root.
            GridItem clRoot = clGrid.SelectedGridItem;
            while (clRoot.Parent != null)
                clRoot = clRoot.Parent;
            // Looks only at items two levels below the root, the properties under each category;
            // with several matches the last one stays selected.
            foreach (GridItem clCategory in clRoot.GridItems)
                foreach (GridItem clItem in clCategory.GridItems)
                    if (clMatch(clItem))
                        clGrid.SelectedGridItem = clItem;
        }
    }
}
