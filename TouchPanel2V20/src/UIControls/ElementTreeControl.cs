/*
 * Shows a device's configuration as a tree and keeps the tree in step with it. Setting Device
 * builds the tree through Initialize and LoadChildren and subscribes to the device's events, and
 * the handlers then add, remove or relabel nodes one at a time. The tree has a root node, an
 * untagged group node for function pages, untagged group nodes for logic gates, lock modules and
 * users that are created on demand, element nodes, and communication object nodes kept after their
 * sibling elements. Right-clicks and selection changes rebuild a context menu whose items are
 * bound to the nested add, delete, import and export commands. Drag and drop copies, moves or
 * links elements, and links group addresses to communication objects; SelectionChanged publishes
 * what is selected.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Text;
using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Timer = Ixlavik.TouchPanel2V20.BusinessLogic.Timer;

namespace Ixlavik.TouchPanel2V20.UIControls
{
  /// <summary>
  /// Summary description for ElementTreeControl.
  /// </summary>
  public class ElementTreeControl : TreeViewEx
  {
    #region Events defined in this class
    /// <summary>
    /// Signature of SelectionChanged handlers; the args carry whatever FireSelectionChanged chose
    /// to publish, which can be null.
    /// </summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs args);

    /// <summary>
    /// Carries the selected object: null for no selection or a NonVisualFunctionsPage node, the
    /// GeneralSettings for the root node, and otherwise the node's Tag, which is an Element or a
    /// CommunicationObject.
    /// </summary>
    public class SelectionChangedEventArgs : System.EventArgs
    {
      private Object m_clObject;

      public SelectionChangedEventArgs(Object clObject)
      {
        m_clObject = clObject;
      }

      public Object Object { get { return m_clObject; } }
    }

    // Nested Classes
    #region Nested Classes
    public class AddNewCommand : UICommand
    {
      private ElementTreeControl m_clControl;
      private Element m_clParent;
      private Type m_clType;
      /// <summary>
      /// True only through the four-argument constructor, which makes Execute ask for how many
      /// elements to create.
      /// </summary>
      private bool m_boPromptForNumber;
      /// <summary>
      /// Upper limit for the count dialog; -1 from the short constructor means no limit is applied.
      /// </summary>
      private int m_sdwMaximumNumber;
       
      /// <summary>
      /// Adds exactly one element of clType to clParent, with no prompt.
      /// </summary>
      public AddNewCommand(ElementTreeControl clControl, Element clParent, Type clType) 
      {
        m_clControl = clControl;
        m_clParent = clParent;
        m_clType = clType;
        m_boPromptForNumber = false;
        m_sdwMaximumNumber = -1;
      }

      /// <summary>
      /// Prompts for a count; CreateContextMenu passes its CanAddChildren result here, which may be
      /// negative, and only a positive value becomes the dialog's maximum.
      /// </summary>
      public AddNewCommand(ElementTreeControl clControl, Element clParent, Type clType, int sdwMaximumNumber) 
      {
        m_clControl = clControl;
        m_clParent = clParent;
        m_clType = clType;
        m_boPromptForNumber = true;
        m_sdwMaximumNumber = sdwMaximumNumber;
      }

      /// <summary>
      /// Adds one or more new children of m_clType to m_clParent, stopping at the first one the
      /// parent refuses, then reveals and selects the node of each child that was added.
      /// </summary>
      public override void Execute(IWin32Window owner)
      {
        // Adding is only allowed while the text resource manager's current UI language is 0;
        // answering Yes switches it to 0 and continues, while No leaves it unchanged and adds
        // nothing.
        if (this.m_clParent.Root.Device.TextResourceManager.CurrentUILanguage != 0)
        {
          if (MessageBox.Show(ResFactory.ResourceManager.GetString("Message_NonDefaultCurrentUILanguage"), ResFactory.ResourceManager.GetString("Message_AddChildError"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
          {
            this.m_clParent.Root.Device.TextResourceManager.CurrentUILanguage = 0;
          }
          else
          {
            return;
          }
        }

        // A single add by default; in prompting mode the dialog's Number replaces it, and
        // cancelling the dialog returns before the wait cursor is set.
        uint duNumber = 1;

        if (m_boPromptForNumber)
        {
          ElementNumberDialog dialElementNumber = new ElementNumberDialog(
            Element.GetLocalizedElementTypeName(m_clType));

          // A maximum of zero or less is not applied, so the dialog keeps its own limit in that
          // case.
          if (m_sdwMaximumNumber > 0)
          {
            dialElementNumber.MaximumNumber = (uint)m_sdwMaximumNumber;
          }

          if (dialElementNumber.ShowDialog() != DialogResult.OK)
          {
            return;
          }

          duNumber = dialElementNumber.Number;
        }

        // The saved cursor also serves as a flag: it is set to null once it has been restored
        // early for the warning box, so the finally block does not restore it a second time.
        Cursor clCursor = Cursor.Current;

        Cursor.Current = Cursors.WaitCursor;

        try
        {
          // Each pass creates a fresh instance of m_clType through its parameterless constructor.
          // Example: asking for 5 when the parent accepts only 3 more adds 3 elements, shows the
          // warning on the fourth pass and then leaves the loop.
          for (uint i = 0; i < duNumber; i++)
          {
            Element clNewElement = (Element)Activator.CreateInstance(m_clType);

            if (m_clParent.CanAddChild(clNewElement))
            {
              // This command creates no tree node itself; nodes come from the device event
              // handlers further down, so the lookup may find nothing, and in that case nothing is
              // selected.
              m_clParent.AddChild(clNewElement);

              TreeNode clNode = m_clControl.FindTreeNode(clNewElement);

              if (clNode != null)
              {
                clNode.EnsureVisible();

                m_clControl.SelectedNode = clNode;

                // Rebuilds the new node's communication object children from the element's
                // VisibleCommunicationObjects.
                m_clControl.RefreshElementCommunicationObjects(clNewElement);
              }
            }
            else
            {
              // The normal cursor is put back before the message box appears, so the dialog is not
              // shown under the wait cursor.
              if (clCursor != null)
              {
                Cursor.Current = clCursor;
                
                clCursor = null;
              }

              MessageBox.Show(
                string.Format(ResFactory.ResourceManager.GetString("Message_ElementCannotBeAdded"),
                Element.GetLocalizedElementTypeName(m_clType)),
                ResFactory.ResourceManager.GetString("Message_AddChildError"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

              break;
            }
          }
        }
        finally
        {
          if (clCursor != null)
          {
            Cursor.Current = clCursor;
          }
        }
      }

      /// <summary>
      /// Reports that a parent undo unit is needed, unlike ImportCommand and ExportCommand, which
      /// return false.
      /// </summary>
      public override bool NeedsParentUndoUnit() { return true; }  

      public Element Parent { get { return m_clParent; } }

      public Type Type { get { return m_clType; } }
    }

    /// <summary>
    /// Deletes one element through its parent after asking CanDeleteChild; the tree node is removed
    /// by OnChildElementDeleted, not here.
    /// </summary>
    public class DeleteElementCommand : UICommand
    {
      private ElementTreeControl m_clControl;
      private Element m_clElement;
       
      public DeleteElementCommand(ElementTreeControl clControl, Element clElement) 
      {
        m_clControl = clControl;
        m_clElement = clElement;
      }

      public override void Execute(IWin32Window owner)
      {
        if (m_clElement.Parent.CanDeleteChild(m_clElement))
        {
          m_clElement.Parent.DeleteChild(m_clElement);
        }
        else
        {
          MessageBox.Show(
            string.Format(ResFactory.ResourceManager.GetString("Message_ElementCannotBeDeleted"),
            Element.GetLocalizedElementTypeName(m_clElement.GetType())),
            ResFactory.ResourceManager.GetString("Message_DeleteChildError"),
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }

      public override bool NeedsParentUndoUnit() { return true; }
    }

    /// <summary>
    /// Imports an element tree from a file as a child of the chosen element, or replaces the whole
    /// configuration when the file holds a Root.
    /// </summary>
    public class ImportCommand : UICommand
    {
      private ElementTreeControl m_clControl;
      private Element m_clElement;
       
      public ImportCommand(ElementTreeControl clControl, Element clElement) 
      {
        m_clControl = clControl;
        m_clElement = clElement;
      }

      /// <summary>
      /// Steps: pick a file, analyze it with every option on, check the config version and the
      /// primary language, choose the target (possibly the non-visual page, or replacing an
      /// existing element), show the options dialog, analyze again with the chosen options, settle
      /// new languages, import, report errors, refresh the selection and remember the folder.
      /// </summary>
      public override void Execute(IWin32Window owner)
      {
        if (m_clElement == null)
        {
          return;
        }

        // Checked again here even though CanExecute already gates the menu item.
        if (m_clElement.CanImportChildren == false)
        {
          return;
        }

        Device device = m_clElement.Root.Device;
        // The import target; it starts as the clicked element and may be redirected to the root's
        // NonVisualFunctionsPage below.
        Element p_root = m_clElement;

        using (OpenFileDialog dialOpenFile = new OpenFileDialog())
        {
          // The folder is shared with ExportCommand under the same settings key; when it is null
          // the dialog keeps its default directory.
          string strFolder = (string)GlobalUserSettings.Get("ExportImportFolder", typeof(string));

          if (strFolder != null)
          {
            dialOpenFile.InitialDirectory = strFolder;
          }

          dialOpenFile.ShowHelp = false;
          dialOpenFile.Filter = ResFactory.ResourceManager.GetString("Filter_ImportFiles");

          DialogResult result = dialOpenFile.ShowDialog((IWin32Window)this.m_clControl);

          if (result == DialogResult.OK)
          {
            string p_filename = dialOpenFile.FileName;
            // These first options are only for the preliminary analysis; the dialog choices
            // overwrite them before the file is analyzed a second time.
            Device.ImportOptions ImportOptions = new Device.ImportOptions();
                
            ImportOptions.WithExternalGroupAddresses = true;
            ImportOptions.WithInternalGroupAddresses = true;
            ImportOptions.WithSlideshowImages = true;
            ImportOptions.ImportLanguages = null;
            Device.ImportInfo importInfo = Device.Analyze(p_filename, ImportOptions);
              
            Element delElem;

            // check install and globe config version 
            if (importInfo.RelativeConfigVersion == Device.RelativeVersion.Older)
            {
              // A file with an older configuration version needs explicit confirmation; any answer
              // other than Yes cancels.
              if (MessageBox.Show(ResFactory.ResourceManager.GetString("Message_RelativeConfigVersion_Older"),
                ResFactory.ResourceManager.GetString("Message_UserWarning"), MessageBoxButtons.YesNo,  MessageBoxIcon.Warning) != DialogResult.Yes)
              {
                return;
              }
            }

            // Entry 0 of the file's languages must have the same code as the device's language 0;
            // on a mismatch both codes and names are shown and the import stops, with no option to
            // go on.
            if (importInfo.ImportLanguageCodes[0] != device.TextResourceManager.GetLanguageCode(0))
            {
              string str = ResFactory.ResourceManager.GetString("Message_DifferentPrimaryLanguage");
              str = string.Format(str, importInfo.ImportLanguageCodes[0], importInfo.ImportLanguageNames[0],
                device.TextResourceManager.GetLanguageCode(0), device.TextResourceManager.GetLanguageName(0));
              MessageBox.Show(str, ResFactory.ResourceManager.GetString("Message_UserWarning"), MessageBoxButtons.OK);
              return;
            }

            // Set only when the target already holds a single element of the imported type and the
            // user agrees to replace it.
            delElem = null;

            // An imported Root replaces the whole configuration and is later passed to
            // device.Import with a null parent; only confirmation is needed, with no placement
            // checks.
            if (importInfo.ImportedRoot is Root)
            {
              if (MessageBox.Show(ResFactory.ResourceManager.GetString("Message_ImportRoot"),
                ResFactory.ResourceManager.GetString("Message_UserWarning"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
              {
                return;
              }
            }
            else
            {
              bool canAdd = p_root.CanAddChild(importInfo.ImportedRoot);

              if (canAdd == false)
              {
                // can we add the element in the non visuals page? 
                if (p_root is Root &&
                  Array.IndexOf(((Root)p_root).NonVisualFunctionsPage.PossibleChildTypes, importInfo.ImportedRoot.GetType()) >= 0)
                {
                  // Example: importing a LogicGate onto the root node fails CanAddChild on the
                  // Root, but if the NonVisualFunctionsPage lists LogicGate among its
                  // PossibleChildTypes, the target becomes that page and is checked again.
                  p_root = ((Root)p_root).NonVisualFunctionsPage;
                  canAdd = p_root.CanAddChild(importInfo.ImportedRoot);
                }
              }
              else
              {
                // Here a NavigationPage would pass CanAddChild on the Root but is refused anyway,
                // and the second message branch below explains why.
                if (p_root is Root && importInfo.ImportedRoot is NavigationPage)
                {
                  // cannot add navigation pages to the root
                  canAdd = false;
                }
              }

              if (canAdd == false)
              {
                // Defaults give an OK-only error. Only the single-existing-element branch switches
                // to Yes/No with No as the default, so every other branch ends in a return,
                // because OK never equals Yes.
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBoxDefaultButton defbutton = MessageBoxDefaultButton.Button1;
                MessageBoxIcon icon = MessageBoxIcon.Error;

                string strMessage;

                if (p_root is Container && importInfo.ImportedRoot is VisualElement)
                {
                  strMessage =
                    string.Format(ResFactory.ResourceManager.GetString("Message_CannotImportHereMaxCount"),
                    2, Element.GetLocalizedElementTypeName(typeof(VisualElement)));
                }
                else if (p_root is Root && importInfo.ImportedRoot is NavigationPage)
                {
                  strMessage =
                    string.Format(ResFactory.ResourceManager.GetString("Message_CannotImportHere"),
                    Element.GetLocalizedElementTypeName(importInfo.ImportedRoot.GetType()),
                    Element.GetLocalizedElementTypeName(p_root.GetType()));
                }
                else if (Array.IndexOf(p_root.PossibleChildTypes, importInfo.ImportedRoot.GetType()) >= 0
                  && p_root.Children[importInfo.ImportedRoot.GetType()] != null)
                {
                  int count = p_root.Children.GetCountOfType(importInfo.ImportedRoot.GetType());

                  // With exactly one existing element the user may replace it; with more, the
                  // message only reports the count.
                  if (count == 1)
                  {
                    strMessage =
                      string.Format(ResFactory.ResourceManager.GetString("Message_CannotImportHereMaxCount1"),
                      Element.GetLocalizedElementTypeName(importInfo.ImportedRoot.GetType()));
                    buttons = MessageBoxButtons.YesNo;
                    defbutton = MessageBoxDefaultButton.Button2;
                    icon = MessageBoxIcon.Warning;
                    delElem = p_root.Children[importInfo.ImportedRoot.GetType()];
                  }
                  else
                  {
                    strMessage =
                      string.Format(ResFactory.ResourceManager.GetString("Message_CannotImportHereMaxCount"), count,
                      Element.GetLocalizedElementTypeName(importInfo.ImportedRoot.GetType()));
                  }
                }
                else
                {
                  strMessage =
                    string.Format(ResFactory.ResourceManager.GetString("Message_CannotImportHere"),
                    Element.GetLocalizedElementTypeName(importInfo.ImportedRoot.GetType()),
                    Element.GetLocalizedElementTypeName(p_root.GetType()));
                }

                DialogResult ret = MessageBox.Show(strMessage, ResFactory.ResourceManager.GetString("Message_UserWarning"),
                                                   buttons, icon, defbutton);

                // Yes is only possible in the replace branch, which then goes on with delElem set.
                if (ret != DialogResult.Yes)
                {
                  return;
                }
              }
            }

            // The dialog icon comes from the control's ImageList at the imported root's
            // ImageIndex.
            int sdwImageIndex = importInfo.ImportedRoot.ImageIndex;
            Image image = m_clControl.ImageList.Images[sdwImageIndex];

            ExportImportDialog dlg = new ExportImportDialog(device, importInfo.ImportedRoot, importInfo,  image);
            
            if (dlg.ShowDialog(this.m_clControl) == DialogResult.OK)
            {
              Cursor csCursor = Cursor.Current;

              Cursor.Current = Cursors.WaitCursor;

              Device.ImportResult importResult;

              try
              {
                ImportOptions.ImportLanguages = dlg.Languages;
                ImportOptions.WithExternalGroupAddresses = dlg.WithExternalGroupAddresses;
                ImportOptions.WithInternalGroupAddresses = dlg.WithInternalGroupAddresses;
                ImportOptions.WithSlideshowImages = dlg.WithSlideshowImages;
                // A fresh analysis using the user's language, group address and slideshow choices;
                // importInfo is replaced, so all later lookups read this second result.
                importInfo = Device.Analyze(p_filename, ImportOptions);

                // ask user wether new languages should be added to the configuration
                ArrayList newLanguages = new ArrayList();
                string strLanguages = "";

                // ImportLanguages holds indices into ImportLanguageCodes and ImportLanguageNames.
                // Example: with indices {0, 2} where only the code at index 2 is unknown to the
                // device, newLanguages becomes {2} and strLanguages becomes that language's name;
                // further names are joined with ", ".
                foreach (ushort language in ImportOptions.ImportLanguages)
                {
                  string strLanguage;

                  strLanguage = importInfo.ImportLanguageCodes[language];

                  if (device.TextResourceManager.FindLanguage(strLanguage) < 0)
                  {
                    newLanguages.Add(language);

                    if (strLanguages.Length > 0)
                    {
                      strLanguages += ", ";
                    }

                    strLanguages += importInfo.ImportLanguageNames[language];
                  }
                }

                if (newLanguages.Count > 0)
                {
                  string strMessage = string.Format(ResFactory.ResourceManager.GetString("Message_ImportNewLanguage"),
                    strLanguages);

                  // The box is titled with the active form's text. Cancel ends the import with
                  // nothing changed, and the outer finally still restores the cursor; Yes adds the
                  // languages to the device before importing; No keeps only the languages the
                  // device already has.
                  DialogResult dlgResultLanguageImportNew = MessageBox.Show(strMessage, 
                    Form.ActiveForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                  if (dlgResultLanguageImportNew == DialogResult.Cancel)
                  {
                    return; // no import, back to menu level
                  }

                  if (dlgResultLanguageImportNew == DialogResult.Yes)
                  {
                    // import languages as new ones
                    foreach (ushort uw in newLanguages)
                    {
                      // import new languages 
                      device.TextResourceManager.AddLanguage(
                        importInfo.ImportLanguageCodes[uw],
                        importInfo.ImportLanguageNames[uw]);
                    }
                  }
                  else
                  {
                    // drop additional languages
                    ArrayList existingLanguages = new ArrayList();

                    foreach (ushort uw in ImportOptions.ImportLanguages)
                    {
                      if (newLanguages.IndexOf(uw) < 0)
                      {
                        existingLanguages.Add(uw);
                      }
                    }

                    // Example: selected {0, 1, 3} with new {3} gives {0, 1}, in the original
                    // order.
                    ImportOptions.ImportLanguages = (ushort[])existingLanguages.ToArray(typeof(ushort));
                  }
                }

                if (importInfo.ImportedRoot is Root)
                {
                  // A Root import has no parent element, so null is passed as the target.
                  importResult = device.Import(null, importInfo, ImportOptions);
                }
                else
                {
                  UndoManager undoManager = m_clControl.Device.UndoManager;

                  ParentUndoUnit parentUU = null;

                  try
                  {
                    // When an existing element is replaced, its deletion and the import share one
                    // parent undo unit, so a single undo reverts both. The unit is opened only if
                    // an undo manager exists and is enabled.
                    if (delElem != null)
                    {
                      if (undoManager != null && undoManager.Enabled)
                      {
                        parentUU = new ParentUndoUnit(true, "");
                        undoManager.Open(parentUU);
                      }

                      p_root.DeleteChild(delElem);
                    }

                    importResult = device.Import(p_root, importInfo, ImportOptions);

                    if (parentUU != null)
                    {
                      // The unit is closed with true after success and with false if the delete or
                      // import throws; the exception is then rethrown to the caller.
                      undoManager.Close(parentUU, true);
                    }
                  }
                  catch (Exception)
                  {
                    if (parentUU != null)
                    {
                      undoManager.Close(parentUU, false);
                    }

                    throw;
                  }
                }
              }
              finally
              {
                Cursor.Current = csCursor;
              }

              // Errors are shown after the cursor is restored; whatever was imported stays in
              // place.
              if (importResult.Errors.Length > 0)
              {
                ImportErrorDialog dlgErrors = new ImportErrorDialog();

                dlgErrors.Errors = importResult.Errors;
                dlgErrors.ShowDialog(this.m_clControl);
              }

              // Publishes the selection again so listeners reload what the import changed.
              m_clControl.RefreshAfterImport();

              string strDirectory = System.IO.Path.GetDirectoryName(dialOpenFile.FileName);

              // The folder is remembered only when the import ran to this point, not after a
              // cancel or an early return.
              GlobalUserSettings.Set("ExportImportFolder", strDirectory);
            }
          }
        }
      }

      /// <summary>
      /// Uses the same two conditions as the start of Execute; CreateContextMenu adds the Import
      /// item only when this is true, and UpdateUIState enables the item from it.
      /// </summary>
      public bool CanExecute
      {
        get
        {
          if (m_clElement == null)
          {
            return false;
          }

          return m_clElement.CanImportChildren;
        }
      }

      public override void UpdateUIState(IUpdateUIState clState)
      {
        clState.Enable(CanExecute);
      }

      /// <summary>
      /// False because the import opens its own undo unit only for the replace case.
      /// </summary>
      public override bool NeedsParentUndoUnit() { return false; }  
    }

    /// <summary>
    /// Writes one element and its subtree to a file chosen by the user, with options taken from
    /// ExportImportDialog.
    /// </summary>
    public class ExportCommand : UICommand
    {
      private ElementTreeControl m_clControl;
      private Element m_clElement;
      private TreeNode m_clNode;

      public ExportCommand(ElementTreeControl clControl, Element clElement, TreeNode clNode)
      {
        m_clControl = clControl;
        m_clElement = clElement;
        m_clNode = clNode;
      }

      /// <summary>
      /// The guards match CanExecute: an element is needed, it must be exportable, it must not be a
      /// NonVisualFunctionsPage, and a Root can only be exported from a top-level node. Each failed
      /// guard returns silently.
      /// </summary>
      public override void Execute(IWin32Window owner)
      {
        if (m_clElement == null)
        {
          return;
        }

        if (m_clElement.CanExport == false)
        {
          return;
        }

        if (m_clElement is NonVisualFunctionsPage)
        {
          return;
        }

        if (m_clElement is Root && m_clNode.Parent != null)
        {
          return;
        }

        Device device = m_clElement.Root.Device;

        using (SaveFileDialog dialSaveFile = new SaveFileDialog())
        {
          string strFolder = (string)GlobalUserSettings.Get("ExportImportFolder", typeof(string));

          if (strFolder != null)
          {
            dialSaveFile.InitialDirectory = strFolder;
          }

          dialSaveFile.ShowHelp = false;
          dialSaveFile.Filter = ResFactory.ResourceManager.GetString("Filter_ImportFiles");

          // The suggested name is the node text with unsafe characters escaped, and
          // ChangeExtension replaces any suffix after the last dot: "Page 1.5" becomes "Page
          // 1.tpf".
          string strNodeText = MakeValidBaseFileName(m_clNode.Text);

          dialSaveFile.FileName = System.IO.Path.ChangeExtension(strNodeText, ".tpf");

          DialogResult result = dialSaveFile.ShowDialog(this.m_clControl);

          if (result == DialogResult.OK)
          {
            string strFileName = dialSaveFile.FileName;
            int sdwImageIndex = m_clNode.ImageIndex;
            Image image = m_clControl.ImageList.Images[sdwImageIndex];

            ExportImportDialog dlg = new ExportImportDialog(device, m_clElement, image);

            if (dlg.ShowDialog(this.m_clControl) == DialogResult.OK)
            {
              // Export options come from the dialog except WithAllSlideshowImages, which is always
              // false here.
              Device.ExportOptions exportOptions = new Device.ExportOptions();

              exportOptions.WithExternalGroupAddresses = dlg.WithExternalGroupAddresses;
              exportOptions.WithInternalGroupAddresses = dlg.WithInternalGroupAddresses;
              exportOptions.WithAllSlideshowImages = false;
              exportOptions.ExportLanguages = dlg.Languages;

              Cursor csCursor = Cursor.Current;

              Cursor.Current = Cursors.WaitCursor;

              // The wait cursor is restored even if Export throws; the folder is saved only after
              // a successful export.
              try
              {
                device.Export(m_clElement, strFileName, exportOptions);
              }
              finally
              {
                Cursor.Current = csCursor;
              }

              strFolder = System.IO.Path.GetDirectoryName(dialSaveFile.FileName);

              GlobalUserSettings.Set("ExportImportFolder", strFolder);
            }
          }
        }
      }

      /// <summary>
      /// Replaces each character found in Path.InvalidPathChars, and each ':', '\\', '/' and '%',
      /// with '%' followed by its code in hexadecimal, at least two digits. Example: "A/B:1"
      /// becomes "A%2FB%3A1". Escaping '%' as well keeps an existing "%2F" in the text distinct
      /// from an escaped slash. Empty input gives an empty name.
      /// </summary>
      private string MakeValidBaseFileName(string str)
      {
        StringBuilder sb = new StringBuilder(str.Length);

        for (int i = 0; i < str.Length; i++)
        {
          char c = str[i];

          // make valid path!
          if (Array.IndexOf(System.IO.Path.InvalidPathChars, c) >= 0 ||
            c == ':' || c == '\\' || c == '/' || c == '%')
          {
            sb.AppendFormat("%{0:X2}", (ushort)c);
          }
          else
          {
            sb.Append(c);
          }
        }

        return sb.ToString();
      }

      /// <summary>
      /// CreateContextMenu adds the Export item only when this is true, and UpdateUIState enables
      /// the item from it.
      /// </summary>
      public bool CanExecute
      {
        get
        {
          if (m_clElement == null)
          {
            return false;
          }

          if (m_clElement is NonVisualFunctionsPage)
          {
            return false;
          }

          if (m_clElement is Root && m_clNode.Parent != null)
          {
            return false;
          }

          return m_clElement.CanExport;
        }
      }

      public override void UpdateUIState(IUpdateUIState clState)
      {
        clState.Enable(CanExecute);
      }

      public override bool NeedsParentUndoUnit() { return false; }  
    }
    #endregion

    #endregion

    /// <summary>
    /// Backing delegate of SelectionChanged, changed without locks by the event's add and remove
    /// accessors.
    /// </summary>
    private SelectionChangedEventHandler m_dlgSelectionChanged;

    #region Private fields
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Null until Device is set; most private methods use Device without checking it, so they
    /// assume a device is attached.
    /// </summary>
    private Device m_clDevice;

    private ImageList m_clElementImageList;

    /// <summary>
    /// These five nodes are cached so that they can be recognised by reference. Only m_clNodeRoot
    /// has a Tag; the group nodes from CreateNode(string, ...) have none, which is why
    /// ElementFromNode, the menu builder and the drop code compare node references. All five are
    /// reset whenever the tree is cleared.
    /// </summary>
    private TreeNode m_clNodeRoot = null;
    private TreeNode m_clNodePages = null;
    private TreeNode m_clNodeLogicGates = null;
    private TreeNode m_clNodeLockModules = null;
    private TreeNode m_clNodeUsers = null;

    /// <summary>
    /// Replaced for each menu built in GetContextMenuForNode; CreateContextMenu registers its
    /// commands in it, so it must be created first.
    /// </summary>
    private UICommandManager m_clUICommandManager;
    #endregion

    #region Constructors
    public ElementTreeControl()
    {
      m_clDevice = null;

      InitializeComponent();
    }
    #endregion

    #region Destructors
    /// <summary>
    /// Disposing the components container also disposes the element ImageList, which was created
    /// with it.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      
      base.Dispose( disposing );
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Loads the 16x16 element images from resources, turns on AllowDrop so the drag overrides get
    /// events, and hooks mouse down, focus and selection.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ElementTreeControl));
      this.m_clElementImageList = new System.Windows.Forms.ImageList(this.components);

      // ImageList
      this.m_clElementImageList.ImageSize = new System.Drawing.Size(16, 16);
      this.m_clElementImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("m_clElementImageList.ImageStream")));
      this.m_clElementImageList.TransparentColor = System.Drawing.Color.Transparent;

      // ElementTreeControl
      this.AllowDrop = true;
      this.ImageIndex = 0;
      this.ImageList = this.m_clElementImageList;
      this.SelectedImageIndex = 0;

      // register event handlers
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
      this.GotFocus += new EventHandler(OnGotFocus);
      this.AfterSelect += new TreeViewEventHandler(OnAfterSelect);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Attaching a device builds the tree and subscribes to its change events; replacing or
    /// clearing it first unsubscribes from the old device and empties the tree.
    /// </summary>
    public Device Device 
    {
      get 
      { 
        return m_clDevice; 
      }

      set
      {
        // Removal works with new delegate instances because delegates with the same target and
        // method compare equal.
        if (m_clDevice != null)
        {
          // Deregister event handlers
          m_clDevice.OnChildElementAdded -= new Device.ChildElementEventHandler(OnChildElementAdded);
          m_clDevice.OnChildElementDeleted -= new Device.ChildElementEventHandler(OnChildElementDeleted);
          m_clDevice.OnElementPropertyChanged -= new Device.ElementPropertyChangedEventHandler(OnElementPropertyChanged);
          m_clDevice.OnCommunicationObjectPropertyChanged -= new Device.CommunicationObjectPropertyChangedEventHandler(OnCommunicationObjectPropertyChanged);
          m_clDevice.OnCommunicationObjectVisibilityChanged -= new Device.CommunicationObjectVisibilityChangedEventHandler(OnCommunicationObjectVisibilityChanged);
          m_clDevice.OnTextResourceChanged -= new Device.TextResourceChangedEventHandler(OnTextResourceChanged);
          m_clDevice.OnRootReplaced -= new EventHandler(OnRootReplaced);

          m_clDevice = null;

          this.Nodes.Clear();
          m_clNodeRoot = null;
          m_clNodePages = null;
          m_clNodeLogicGates = null;
          m_clNodeLockModules = null;
          m_clNodeUsers = null;
        }

        // Initialize runs before the handlers are subscribed, so a NonVisualFunctionsPage it adds
        // to the root does not also reach OnChildElementAdded. Assigning null leaves an empty
        // tree.
        if (value != null)
        {
          m_clDevice = value;

          Initialize();

          // fill tree control
          // Register event handlers
          m_clDevice.OnChildElementAdded += new Device.ChildElementEventHandler(OnChildElementAdded);
          m_clDevice.OnChildElementDeleted += new Device.ChildElementEventHandler(OnChildElementDeleted);
          m_clDevice.OnElementPropertyChanged += new Device.ElementPropertyChangedEventHandler(OnElementPropertyChanged);
          m_clDevice.OnCommunicationObjectPropertyChanged += new Device.CommunicationObjectPropertyChangedEventHandler(OnCommunicationObjectPropertyChanged);
          m_clDevice.OnCommunicationObjectVisibilityChanged += new Device.CommunicationObjectVisibilityChangedEventHandler(OnCommunicationObjectVisibilityChanged);
          m_clDevice.OnTextResourceChanged += new Device.TextResourceChangedEventHandler(OnTextResourceChanged);
          m_clDevice.OnRootReplaced += new EventHandler(OnRootReplaced);
        }
      }
    }

    /// <summary>
    /// The getter goes through ElementFromNode, so group nodes give Root or NonVisualFunctionsPage
    /// and communication object nodes give null; the setter clears the selection when the element
    /// has no node.
    /// </summary>
    public Element SelectedElement 
    { 
      get 
      { 
        return ElementFromNode(SelectedNode);
      }

      set
      {
        if (value == null)
        {
          SelectedNode = null;
        }
        else
        {
          SelectedNode = FindTreeNode(value);
        }
      }
    }

    #endregion

    #region Public methods
    /// <summary>
    /// Lock-free add: read the current delegate, build the combined one, and install it with
    /// CompareExchange only if the field still holds the value that was read; otherwise retry using
    /// the value CompareExchange returned.
    /// </summary>
    public event SelectionChangedEventHandler SelectionChanged 
    { 
      add 
      { 
        SelectionChangedEventHandler clHandler = m_dlgSelectionChanged;
        SelectionChangedEventHandler clOldHandler;
        
        do
        {
          clOldHandler = clHandler;
          
          SelectionChangedEventHandler clNewHandler =
            (SelectionChangedEventHandler)Delegate.Combine(clOldHandler, value);
          
          clHandler = System.Threading.Interlocked.CompareExchange(ref m_dlgSelectionChanged,
                                                                   clNewHandler, clOldHandler);
        }
        while ((object)clHandler != (object)clOldHandler);
      }

      // Same compare-and-swap loop with Delegate.Remove; removing a handler that was never added
      // leaves the list unchanged.
      remove 
      {
        SelectionChangedEventHandler clHandler = m_dlgSelectionChanged;
        SelectionChangedEventHandler clOldHandler;
        
        do
        {
          clOldHandler = clHandler;
          
          SelectionChangedEventHandler clNewHandler =
            (SelectionChangedEventHandler)Delegate.Remove(clOldHandler, value);
          
          clHandler = System.Threading.Interlocked.CompareExchange(ref m_dlgSelectionChanged,
                                                                   clNewHandler, clOldHandler);
        }
        while ((object)clHandler != (object)clOldHandler);
      }
    }

    /// <summary>
    /// Reports the page that holds the selected node and a flat index of the selected visual
    /// element, where each shortcut bar counts as its number of children. Example: page children
    /// [button A, shortcut bar with 3 children, button B]; selecting B adds 1 for A and 3 for the
    /// bar, giving 4.
    /// </summary>
    public void GetSelectedPageAndElement(out Page clPage, out int sdwElement)
    {
      // These stay null and -1 when nothing is selected or the selection has no page above it,
      // such as the root or a group node.
      clPage = null;
      sdwElement = -1;

      TreeNode clNode = SelectedNode;
      if (clNode != null)
      {
        if (clNode.Tag is Page)
        {
          clPage = (Page)clNode.Tag;
        }
        else
        {
          TreeNode clParent = clNode.Parent;

          // Walks upward until a page or shortcut bar node is found; clNode is always the node
          // just below clParent, so when the page is found clNode is the page's direct child.
          for (;;)
          {
            if (clParent == null)
            {
              break;
            }

            if (clParent.Tag is Page)
            {
              clPage = (Page)clParent.Tag;

              // Only a visual element that is not a shortcut bar gets an index. A communication
              // object under a button therefore reports the button's index, and selecting a
              // shortcut bar gives its page with -1.
              if (clNode.Tag is VisualElement && !(clNode.Tag is ShortcutBar))
              {
                sdwElement = 0;

                foreach (Element clElement in clPage.Children)
                {
                  if (clElement == clNode.Tag)
                  {
                    break;
                  }

                  if (clElement is ShortcutBar)
                  {
                    sdwElement = sdwElement + clElement.Children.Count;
                  }
                  else
                  {
                    sdwElement = sdwElement + 1;
                  }
                }
              }

              break;
            }

            if (clParent.Tag is ShortcutBar)
            {
              ShortcutBar clShortcutBar = (ShortcutBar)clParent.Tag;

              // Array.IndexOf does not work for ElementCollections, it use the operator ==, but has to use the ReferenceEquals method

              clPage = (Page)clParent.Parent.Tag;

              for (int i = 0; i < clShortcutBar.Children.Count; i++)
              {
                if (clShortcutBar.Children[i] == clNode.Tag)
                {
                  sdwElement = i;

                  break;
                }
              }

              break;
            }

            clNode = clParent;

            clParent = clNode.Parent;
          }
        }
      }
    }

    /// <summary>
    /// Selects the page, then the element at a flat index counted as in GetSelectedPageAndElement.
    /// Example: children [A, bar with 3]; index 2 turns into 1 after A, into 0 after the bar's
    /// first child, and selects the bar's second child.
    /// </summary>
    public void SetSelectedPageAndElement(Page clPage, int sdwElement)
    {
      Page clTestPage;
      int sdwTestElement;

      GetSelectedPageAndElement(out clTestPage, out sdwTestElement);

      // The page is selected again when it differs, or when a page-level position (negative index)
      // is requested while an element is selected.
      if (clPage != clTestPage || (sdwElement < 0 && sdwTestElement >= 0))
      {
        // Resetting the index makes sure the element step below runs after switching pages, even
        // if the old index matched.
        sdwTestElement = -1;

        SelectedElement = clPage;
      }

      if (sdwElement >= 0 && sdwElement != sdwTestElement)
      {
        Element clTestElement = null;

        // Both loops stop once an element is found; an index past the end leaves the page
        // selected.
        for (int i = 0; clTestElement == null && i < clPage.Children.Count; i++)
        {
          if (clPage.Children[i] is ShortcutBar)
          {
            ShortcutBar clShortcutBar = (ShortcutBar)clPage.Children[i];

            for (int j = 0; clTestElement == null && j < clShortcutBar.Children.Count; j++)
            {
              if (sdwElement == 0)
              {
                clTestElement = clShortcutBar.Children[j];
              }
              else
              {
                sdwElement--;
              }
            }
          }
          else
          {
            if (sdwElement == 0)
            {
              clTestElement = clPage.Children[i];
            }
            else
            {
              sdwElement--;
            }
          }
        }

        if (clTestElement != null)
        {
          SelectedElement = clTestElement;
        }
      }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Gives the root a NonVisualFunctionsPage if it has none, then builds the root node and the
    /// pages group node and loads the rest recursively. The pages node is added first so it sits at
    /// index 0, which the insertion code in LoadChildren and GetParentNodeForElement expects.
    /// </summary>
    private void Initialize()
    {
      if (Device.Root.NonVisualFunctionsPage == null)
      {
        Device.Root.AddChild(new NonVisualFunctionsPage());
      }

      m_clNodeRoot = CreateNode(Device.Root);

      Nodes.Add(m_clNodeRoot);

      m_clNodePages = CreateNode(ResFactory.ResourceManager.GetString("Node_Pages"), 
        UIElementImageIndex.FunctionPages);

      m_clNodeRoot.Nodes.Add(m_clNodePages);

      LoadChildren(m_clNodeRoot, Device.Root);

      m_clNodeRoot.Expand();
    }

    /// <summary>
    /// Group nodes stand for the element that owns their children: the pages node for Root and the
    /// other three for NonVisualFunctionsPage; nodes whose Tag is not an Element give null.
    /// </summary>
    private Element ElementFromNode(TreeNode clNode)
    {
      if (clNode == null)
      {
        return null;
      }

      if (clNode == m_clNodePages)
      {
        return Device.Root;
      }

      if (clNode == m_clNodeLogicGates || clNode == m_clNodeLockModules || clNode == m_clNodeUsers)
      {
        return Device.Root.NonVisualFunctionsPage;
      }

      return clNode.Tag as Element;
    }

    /// <summary>
    /// Finds the node an element's node belongs under: none for Root, the pages node for function
    /// pages, a group node for logic gates, lock modules and users of the non-visual page, the root
    /// node for other non-visual elements, and otherwise the parent element's node. With
    /// boAddIfMissing a missing group node is created and inserted into the root node's children.
    /// </summary>
    private TreeNode GetParentNodeForElement(Element clElement, bool boAddIfMissing)
    {
      if (clElement is Root)
      {
        return null;
      }

      TreeNode clNode = null;
      bool boAdd = false;

      if (clElement is FunctionPage)
      {
        // Without boAddIfMissing, a missing group node comes back as null.
        if (m_clNodePages == null)
        {
          if (boAddIfMissing)
          {
            m_clNodePages = CreateNode(ResFactory.ResourceManager.GetString("Node_Pages"), UIElementImageIndex.FunctionPages);
            boAdd = true;
          }
        }

        clNode = m_clNodePages;
      }
      else if (clElement.Parent is NonVisualFunctionsPage)
      {
        if (clElement is LogicGate)
        {
          if (m_clNodeLogicGates == null)
          {
            if (boAddIfMissing)
            {
              m_clNodeLogicGates = CreateNode(ResFactory.ResourceManager.GetString("Node_LogicGates"), UIElementImageIndex.LogicGate);
              boAdd = true;
            }
          }

          clNode = m_clNodeLogicGates;
        }
        else if (clElement is LockModule)
        {
          if (m_clNodeLockModules == null)
          {
            if (boAddIfMissing)
            {
              m_clNodeLockModules = CreateNode(ResFactory.ResourceManager.GetString("Node_LockModules"), UIElementImageIndex.LockModule);

              boAdd = true;
            }
          }

          clNode = m_clNodeLockModules;
        }
        else if (clElement is User)
        {
          if (m_clNodeUsers == null)
          {
            if (boAddIfMissing)
            {
              m_clNodeUsers = CreateNode(ResFactory.ResourceManager.GetString("Node_Users"), UIElementImageIndex.User);

              boAdd = true;
            }
          }

          clNode = m_clNodeUsers;
        }
        else
        {
          clNode = m_clNodeRoot;
        }
      }
      else
      {
        clNode = FindTreeNode(clElement.Parent);
      }

      // Root children are kept in the order pages node, navigation pages, predefined function
      // pages, non-visual entries by PossibleChildTypes order, then communication objects.
      if (boAdd)
      {
        int sdwInsertIndex = -1;

        // Insert first element after main navigation page.
        if (clNode == m_clNodePages)
        {
          sdwInsertIndex = 0;
        }
        else if (clElement is NavigationPage)
        {
          sdwInsertIndex = 0;

          if (sdwInsertIndex < m_clNodeRoot.Nodes.Count && m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodePages)
          {
            sdwInsertIndex++;
          }
        }
        else if (clElement is PredefinedFunctionPage)
        {
          // After skipping the pages node and navigation pages, predefined pages are ordered by
          // their type's position in the root's PossibleChildTypes. Example: with existing pages
          // of the types at positions 2 and 5, a new one at position 4 is inserted before the
          // position-5 page.
          sdwInsertIndex = 0;

          while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
            (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodePages || 
            m_clNodeRoot.Nodes[sdwInsertIndex].Tag is NavigationPage)) 
          {
            sdwInsertIndex++;
          }

          // Find predefined function page after which the new one can be inserted
          Element clRoot = clElement.Root;
          int sdwNewType = Array.IndexOf(clRoot.PossibleChildTypes, clElement.GetType());

          while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
            m_clNodeRoot.Nodes[sdwInsertIndex].Tag is PredefinedFunctionPage)
          {
            int sdwIndex = Array.IndexOf(clRoot.PossibleChildTypes, m_clNodeRoot.Nodes[sdwInsertIndex].Tag.GetType());

            if (sdwIndex >= sdwNewType)
            {
              break;
            }

            sdwInsertIndex++;
          }
        }
        else if (clElement.Parent is NonVisualFunctionsPage)
        {
          // Non-visual entries go after all page nodes, in the order of the non-visual page's
          // PossibleChildTypes, and before the first communication object. Group nodes are mapped
          // back to their element type for the comparison; a node with no type gives -1 and is
          // skipped.
          sdwInsertIndex = 0;

          while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
            (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodePages || 
            m_clNodeRoot.Nodes[sdwInsertIndex].Tag is NavigationPage ||
            m_clNodeRoot.Nodes[sdwInsertIndex].Tag is PredefinedFunctionPage))
          {
            sdwInsertIndex++;
          }

          int sdwNewType = Array.IndexOf(clElement.Parent.PossibleChildTypes, clElement.GetType());

          while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
            !(m_clNodeRoot.Nodes[sdwInsertIndex].Tag is CommunicationObject))
          {
            Type clType = null;

            if (m_clNodeRoot.Nodes[sdwInsertIndex].Tag is Element)
            {
              clType = m_clNodeRoot.Nodes[sdwInsertIndex].Tag.GetType();
            }
            else if (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodeLogicGates)
            {
              clType = typeof(LogicGate);
            }
            else if (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodeLockModules)
            {
              clType = typeof(LockModule);
            }
            else if (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodeUsers)
            {
              clType = typeof(User);
            }

            int sdwIndex = Array.IndexOf(clElement.Parent.PossibleChildTypes, clType);

            if (sdwIndex >= sdwNewType)
            {
              break;
            }

            sdwInsertIndex++;
          }
        }
        
        // Fallback placement just before the first communication object, so those stay last under
        // the root.
        if (sdwInsertIndex < 0)
        {
          for (int i = 0; i < m_clNodeRoot.Nodes.Count; i++)
          {
            if (m_clNodeRoot.Nodes[i].Tag is CommunicationObject)
            {
              sdwInsertIndex = i;

              break;
            }
          }
        }

        // An index of -1 or one past the end appends instead of inserting.
        if (sdwInsertIndex < 0 || sdwInsertIndex >= m_clNodeRoot.Nodes.Count)
        {
          m_clNodeRoot.Nodes.Add(clNode);
        }
        else
        {
          m_clNodeRoot.Nodes.Insert(sdwInsertIndex, clNode);
        }
      }

      return clNode;
    }

    /// <summary>
    /// Root nodes use the "Root" resource string, with a literal substring replaced when
    /// ManufacturerID is 12 or 100; elements with no or an empty caption show their localized type
    /// name, and others show their caption in C.LANG_DEFAULT. The Tag is what FindTreeNode and
    /// ElementFromNode rely on.
    /// </summary>
    private TreeNode CreateNode(Element clElement)
    {
      int sdwImageIndex = GetElementImageIndex(clElement);
      string strText;
      
      if (clElement is Root)
      {
        strText = ResFactory.ResourceManager.GetString("Root");

        if (this.Device.ManufacturerID == 12 || this.Device.ManufacturerID == 100)
        {
          strText = strText.Replace("Touch Panel 2", "Touch Panel 7");
        }
      }
      else if (clElement.Caption == null || clElement.Caption.IsEmpty)
      {
        strText = Element.GetLocalizedElementTypeName(clElement.GetType());
      }
      else
      {
        strText = Device.TextResourceManager.GetText(clElement.Caption, C.LANG_DEFAULT);
      }

      TreeNode clNode = new TreeNode(strText, sdwImageIndex, sdwImageIndex);

      clNode.Tag = clElement;

      return clNode;
    }
  
    /// <summary>
    /// The image depends on Internal, and the text is DisplayNameAndFunction, which the change
    /// handlers rewrite when names change.
    /// </summary>
    private TreeNode CreateNode(CommunicationObject clCommunicationObject)
    {
      int sdwImageIndex = clCommunicationObject.Internal ? 31 : 3;

      string strText = clCommunicationObject.DisplayNameAndFunction;

      TreeNode clNode = new TreeNode(strText, sdwImageIndex, sdwImageIndex);

      clNode.Tag = clCommunicationObject;

      return clNode;
    }

    /// <summary>
    /// Group nodes get no Tag and are identified by reference through the cached fields.
    /// </summary>
    private TreeNode CreateNode(string strText, UIElementImageIndex enImageIndex)
    {
      return new TreeNode(strText, (int)enImageIndex, (int)enImageIndex);
    }

    /// <summary>
    /// Recursively adds nodes for clParentElement's children below clParentNode, then its visible
    /// communication objects. GeneralSettings gets no node and NonVisualFunctionsPage gets none
    /// either: its children are loaded against the same parent node and placed through
    /// GetParentNodeForElement.
    /// </summary>
    private void LoadChildren(TreeNode clParentNode, Element clParentElement)
    {
      foreach (Element clElement in clParentElement.Children)
      {
        if (clElement is GeneralSettings)
        {
          continue;
        }

        if (clElement is NonVisualFunctionsPage)
        {
          // Passing the same node means the next level sees the NonVisualFunctionsPage as
          // clParentElement and routes its children into group nodes.
          LoadChildren(clParentNode, clElement);
        }
        else
        {
          TreeNode clNode = CreateNode(clElement);

          if (clElement is FunctionPage)
          {
            AddNode(m_clNodePages, clNode);
          }
          else
          {
            if (clParentElement is NonVisualFunctionsPage)
            {
              // Creates the matching group node on first use, so group nodes appear only for types
              // that have elements.
              TreeNode clParentNode2 = GetParentNodeForElement(clElement, true);

              AddNode(clParentNode2, clNode);
            }
            else
            {
              // Add it directly to root:
              if (clParentNode.Parent == null)
              {
                int sdwInsertIndex = -1;

                // Insert first element after main navigation page.
                if (clElement is NavigationPage)
                {
                  sdwInsertIndex = 0;

                  if (sdwInsertIndex < m_clNodeRoot.Nodes.Count && m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodePages)
                  {
                    sdwInsertIndex++;
                  }
                }
                else if (clElement is PredefinedFunctionPage)
                {
                  sdwInsertIndex = 0;

                  while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
                    (m_clNodeRoot.Nodes[sdwInsertIndex] == m_clNodePages || 
                    m_clNodeRoot.Nodes[sdwInsertIndex].Tag is NavigationPage)) 
                  {
                    sdwInsertIndex++;
                  }

                  // Find predefined function page after which the new one can be inserted
                  Element clRoot = clParentElement.Root;
                  int sdwNewType = Array.IndexOf(clRoot.PossibleChildTypes, clElement.GetType());

                  while (sdwInsertIndex < m_clNodeRoot.Nodes.Count && 
                    m_clNodeRoot.Nodes[sdwInsertIndex].Tag is PredefinedFunctionPage)
                  {
                    int sdwIndex = Array.IndexOf(clRoot.PossibleChildTypes, m_clNodeRoot.Nodes[sdwInsertIndex].Tag.GetType());

                    if (sdwIndex >= sdwNewType)
                    {
                      break;
                    }

                    sdwInsertIndex++;
                  }
                }

                if (sdwInsertIndex < 0)
                {
                  for (int i = 0; i < m_clNodeRoot.Nodes.Count; i++)
                  {
                    if (m_clNodeRoot.Nodes[i].Tag is CommunicationObject)
                    {
                      sdwInsertIndex = i;

                      break;
                    }
                  }
                }

                if (sdwInsertIndex < 0 || sdwInsertIndex >= m_clNodeRoot.Nodes.Count)
                {
                  m_clNodeRoot.Nodes.Add(clNode);
                }
                else
                {
                  m_clNodeRoot.Nodes.Insert(sdwInsertIndex, clNode);
                }
              }
              else
              {
                AddNode(clParentNode, clNode);
              }
            }
          }

          // Element children are recursed before this level's communication objects are added,
          // keeping communication objects after element nodes.
          LoadChildren(clNode, clElement);
        }
      }

      foreach (CommunicationObject clCommunicationObject in clParentElement.VisibleCommunicationObjects)
      {
        TreeNode clNode = CreateNode(clCommunicationObject);
        AddNode(clParentNode, clNode);
      }

      // The root's GeneralSettings communication objects hang directly under the root node;
      // FindTreeNode(CommunicationObject) looks for them there.
      if (clParentElement is Root)
      {
        foreach (CommunicationObject clCommunicationObject in ((Root)clParentElement).GeneralSettings.VisibleCommunicationObjects)
        {
          TreeNode clNode = CreateNode(clCommunicationObject);
          AddNode(m_clNodeRoot, clNode);
        }
      }
    }

    private int GetElementImageIndex(Element clElement)
    {
      return clElement.ImageIndex;
    }

    /// <summary>
    /// A null node is ignored.
    /// </summary>
    private void AddNode(TreeNode clParent, TreeNode clNode, int sdwIndex)
    {
      if (clNode != null)
      {
        clParent.Nodes.Insert(sdwIndex, clNode);
      }
    }

    private void AddNode(TreeNode clParent, TreeNode clNode)
    {
      if (clNode != null)
      {
        clParent.Nodes.Add(clNode);
      }
    }

    /// <summary>
    /// Nodes without a parent, such as the root node, are not removed.
    /// </summary>
    private void DeleteNode(TreeNode clNode)
    {
      if (clNode != null && clNode.Parent != null)
      {
        clNode.Parent.Nodes.Remove(clNode);
      }
    }

    private MenuItem[] CreateContextMenu(Element clElement, TreeNode clNode)
    {
      return CreateContextMenu(clElement, clNode, clElement.PossibleChildTypes);
    }

    /// <summary>
    /// For each allowed child type except ShortcutBar, and except NavigationPage under Root,
    /// CanAddChildren decides the items: any non-zero result adds a single "New" item, and a result
    /// above 1 or below 0 also adds a "More" item that prompts for a count. Example: 3 gives both,
    /// with a maximum of 3; 1 gives only New; -1 gives both with no maximum; 0 gives none.
    /// </summary>
    private MenuItem[] CreateContextMenu(Element clElement, TreeNode clNode, Type[] aclChildTypes)
    {
      ArrayList aclMenuItems = new ArrayList();

      if (aclChildTypes != null)
      {
        for (int i = 0; i < aclChildTypes.Length; i++)
        {
          if (aclChildTypes[i] != typeof(ShortcutBar))
          {
            if (!((clElement is Root) && (aclChildTypes[i] == typeof(NavigationPage))))
            {
              int sdwCanAdd = clElement.CanAddChildren(aclChildTypes[i]);

              if (sdwCanAdd != 0)
              {
                // The menu text key is built from the type's Name, so every addable type needs a
                // "ContextMenu_New_" and a "ContextMenu_More_" resource.
                string str = "ContextMenu_New_" + aclChildTypes[i].Name;

                string strMenuText = ResFactory.ResourceManager.GetString(str);

                MenuItem mi = new MenuItem(strMenuText);
                m_clUICommandManager.RegisterCommand(mi, new AddNewCommand(this, clElement, aclChildTypes[i]));
                aclMenuItems.Add(mi);
              }

              if (sdwCanAdd > 1 || sdwCanAdd < 0)
              {
                string str = "ContextMenu_More_" + aclChildTypes[i].Name;

                string strMenuText = ResFactory.ResourceManager.GetString(str);

                MenuItem mi = new MenuItem(strMenuText);
                m_clUICommandManager.RegisterCommand(mi, new AddNewCommand(this, clElement, aclChildTypes[i], sdwCanAdd));
                aclMenuItems.Add(mi);
              }
            }
          }
        }
      }

      // For the root node, the non-visual page's creation items are appended; that call passes a
      // null node, so it adds no export or import items.
      if (clNode == m_clNodeRoot)
      {
        // Also add non visual elements that can be added to the root directly
        MenuItem[] ami = CreateContextMenu(((Root)clElement).NonVisualFunctionsPage, null);
        aclMenuItems.AddRange(ami);
      }

      // One separator at most, and only when creation items exist, placed before the first of the
      // export, import and delete items.
      bool boSeparatorAdded = (aclMenuItems.Count > 0);
      bool boAdded = false;

      if (clNode != null)
      {
        // export element
        ExportCommand clExportCommand = new ExportCommand(this, clElement, clNode);

        if (clExportCommand.CanExecute)
        {
          if (boSeparatorAdded && !boAdded)
          {
            aclMenuItems.Add(new MenuItem("-"));
            boAdded = true;
          }

          MenuItem miExport = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_Export"));

          m_clUICommandManager.RegisterCommand(miExport, clExportCommand);

          aclMenuItems.Add(miExport);
        }

        // import elements
        ImportCommand clImportCommand = new ImportCommand(this, clElement);

        if (clImportCommand.CanExecute)
        {
          if (boSeparatorAdded && !boAdded)
          {
            aclMenuItems.Add(new MenuItem("-"));
            boAdded = true;
          }

          MenuItem miImport = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_Import"));

          m_clUICommandManager.RegisterCommand(miImport, clImportCommand);

          aclMenuItems.Add(miImport);
        }
      }

      if (clElement.Parent != null && clElement.Parent.CanDeleteChild(clElement))
      {
        if (boSeparatorAdded && !boAdded)
        {
          aclMenuItems.Add(new MenuItem("-"));
          boAdded = true;
        }

        MenuItem mi = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_Delete"));
        m_clUICommandManager.RegisterCommand(mi, new DeleteElementCommand(this, clElement));
        aclMenuItems.Add(mi);
      }

      return (MenuItem[])aclMenuItems.ToArray(typeof(MenuItem));
    }

    /// <summary>
    /// Builds a menu with a new UICommandManager bound to the device's undo manager: expand
    /// commands first, a separator if there are any, then element items. Communication object nodes
    /// get no extra items. The pages node offers only FunctionPage on Root, and each group node
    /// offers only its own type on NonVisualFunctionsPage; ExportCommand refuses both of these
    /// targets.
    /// </summary>
    private ContextMenu GetContextMenuForNode(TreeNode clNode)
    {
      if (clNode == null)
      {
        return null;
      }

      m_clUICommandManager = new UICommandManager(m_clDevice != null ? m_clDevice.UndoManager : null);

      ContextMenu clPopupMenu = new ContextMenu();
      AddExpandNodeCommands(m_clUICommandManager, clPopupMenu, clNode);

      if (clPopupMenu.MenuItems.Count > 0)
      {
        clPopupMenu.MenuItems.Add(new MenuItem("-"));
      }

      if (clNode.Tag != null)
      {
        if (clNode.Tag is Element)
        {
          MenuItem[] aclMenuItems = CreateContextMenu((Element)clNode.Tag, clNode);

          clPopupMenu.MenuItems.AddRange(aclMenuItems);
        }
        else if (clNode.Tag is CommunicationObject)
        {
          // No action
        }
      }
      else
      {
        if (clNode == m_clNodePages)
        {
          MenuItem[] aclMenuItems = CreateContextMenu(
            Device.Root, clNode, new Type[]{typeof(FunctionPage)});

          clPopupMenu.MenuItems.AddRange(aclMenuItems);
        }
        else if (clNode == m_clNodeLogicGates || clNode == m_clNodeLockModules || clNode == m_clNodeUsers)
        {
          Type t = null;

          if (clNode == m_clNodeLogicGates)
          {
            t = typeof(LogicGate);
          }
          else if (clNode == m_clNodeLockModules)
          {
            t = typeof(LockModule);
          }
          else if (clNode == m_clNodeUsers)
          {
            t = typeof(User);
          }

          MenuItem[] aclMenuItems = CreateContextMenu(
            Device.Root.NonVisualFunctionsPage, clNode, t == null ? null : new Type[] { t });

          clPopupMenu.MenuItems.AddRange(aclMenuItems);
        }
      }

      return clPopupMenu;
    }
    #endregion

    #region Overrides of TreeView
    /// <summary>
    /// Only nodes at least two levels deep can be dragged, so the root node and its direct children
    /// stay in place. Elements allow Copy and Move, plus Link for function and navigation pages;
    /// communication objects allow only Link. Elements travel wrapped in ImportExportData.
    /// </summary>
    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      base.OnItemDrag(e);

      DragDropEffects clPossibleDropEffects = DragDropEffects.None;

      // get element
      object objData = ((TreeNode)e.Item).Tag;

      Object objExport = null;

      if (objData is Element)
      {
        // Don't move root
        if (((TreeNode)e.Item).Parent != null && ((TreeNode)e.Item).Parent.Parent != null)
        {
          Element clElement = (Element)objData;

          clPossibleDropEffects = DragDropEffects.Copy | DragDropEffects.Move;

          if (clElement is FunctionPage || clElement is NavigationPage)
          {
            clPossibleDropEffects |= DragDropEffects.Link;
          }

          objExport = new ImportExportData(clElement.Root.Device, clElement);
        }
      }
      else if (objData is CommunicationObject)
      {
        clPossibleDropEffects = DragDropEffects.Link;

        objExport = objData;
      }

      if (objExport != null && clPossibleDropEffects != DragDropEffects.None)
      {
        DoDragDrop(objExport, clPossibleDropEffects);
      }
    }

    /// <summary>
    /// Works out which effects a drop at the pointer allows and which one is the default, and
    /// whether it would drop onto the node or insert before it.
    /// </summary>
    private DropInfo GetPossibleDropEffects(DragEventArgs e)
    {
      DropInfo dropInfo;
      
      dropInfo.m_enPossibleDropEffects = DragDropEffects.None;
      dropInfo.m_enDefaultDropEffect = DragDropEffects.None;
      dropInfo.m_clDropTarget = null;
      dropInfo.m_clDropInsertBefore = null;

      Point clPoint = new Point(e.X, e.Y);

      Point clClient = PointToClient(clPoint);

      TreeNode clNodeCurrent = GetNodeAt(clClient);

      // Was the mouse moved over an tree view element?
      if (clNodeCurrent != null)
      {
        if (e.Data.GetDataPresent(typeof(ImportExportData)))
        {
          ImportExportData ied = (ImportExportData)e.Data.GetData(typeof(ImportExportData));

          Element clDragElement = ied.Root;

          // Group nodes resolve to their owning element, so dropping on the pages node targets
          // Root.
          Element clDropTarget = clNodeCurrent == null ? Device.Root : ElementFromNode(clNodeCurrent);

          bool boCanCopyToTarget = false;
          bool boCanMoveToTarget = false;
          bool boCanLinkToTarget = false;

          if (clDropTarget != null)
          {
            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
              // An index of -1 asks whether the element can go at the end of the target's
              // children.
              boCanCopyToTarget = clDropTarget.CanAddCopyOf(clDragElement, -1);
            }

            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
              boCanMoveToTarget = clDropTarget.CanMoveElement(clDragElement, -1);
            }

            if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
            {
              if (clDragElement is FunctionPage || clDragElement is NavigationPage)
              {
                // Linking creates a navigation button, so it needs a NavigationPage other than the
                // dragged page, or a ShortcutBar not on the dragged page, that still accepts a
                // NavigationButton.
                if (clDropTarget is NavigationPage && clDropTarget != clDragElement)
                {
                  boCanLinkToTarget = (clDropTarget.CanAddChildren(typeof(NavigationButton)) != 0);
                }
                else if (clDropTarget is ShortcutBar && clDropTarget.Parent != clDragElement)
                {
                  boCanLinkToTarget = (clDropTarget.CanAddChildren(typeof(NavigationButton)) != 0);
                }
              }
            }
          }

          // Drop aktion                    
          Element clPrevious = null; 

          // clPrevious is the element owning the node's siblings and is used for inserting before
          // the node; children of group nodes resolve to Root or the NonVisualFunctionsPage when
          // the dragged type matches the group.
          if (!(clDropTarget is Root) & clNodeCurrent.Parent != null)
          {
            if (clDragElement is FunctionPage && clNodeCurrent.Parent == m_clNodePages)
            {
              clPrevious = Device.Root;
            }
            else if (clDragElement is User && clNodeCurrent.Parent == m_clNodeUsers || 
              clDragElement is LockModule && clNodeCurrent.Parent == m_clNodeLockModules ||
              clDragElement is LogicGate && clNodeCurrent.Parent == m_clNodeLogicGates)
            {
              clPrevious = Device.Root.NonVisualFunctionsPage;
            }
            else if (clNodeCurrent.Parent.Tag is Element)
            {
              clPrevious = (Element)clNodeCurrent.Parent.Tag;
            }
          }

          bool boCanCopyToPrevious = false;
          bool boCanMoveToPrevious = false;
          bool boCanLinkToPrevious = false;

          Rectangle rectElement = clNodeCurrent.Bounds;

          // Only the upper quarter of a node's row means "insert before". Example: a row with Top
          // 100 and Height 16 accepts Y values below 104.
          if (clPrevious != null && clClient.Y < (rectElement.Top + rectElement.Height / 4))
          {
            int index = clPrevious.Children.IndexOf(clDropTarget);

            // For a move, the index drops by one when the dragged element's position, looked up in
            // clDropTarget's children, comes before it, since removing the dragged element shifts
            // later items down.
            if (e.Effect == DragDropEffects.Move && clDragElement.Parent == clDropTarget)
            {
              int sdwActualIndex = clDropTarget.Children.IndexOf(clDragElement);

              if (sdwActualIndex < index)
              {
                index--;
              }
            }

            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
              boCanCopyToPrevious = clPrevious.CanAddCopyOf(clDragElement, index);
            }

            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
              boCanMoveToPrevious = clPrevious.CanMoveElement(clDragElement, index);
            }

            if (boCanCopyToPrevious || boCanMoveToPrevious || boCanLinkToPrevious)
            {
              dropInfo.m_clDropInsertBefore = clNodeCurrent;
            }
          }
            
          // Insert-before takes priority over dropping onto the node; DropTarget is set only for
          // the drop-onto case.
          if (boCanCopyToPrevious || boCanMoveToPrevious || boCanLinkToPrevious)
          {
            if (boCanCopyToPrevious)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Copy;
            }
            
            if (boCanMoveToPrevious)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Move;
            }
            
            if (boCanLinkToPrevious)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Link;
            }
          }
          else if (boCanCopyToTarget || boCanMoveToTarget || boCanLinkToTarget)
          {
            if (boCanCopyToTarget)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Copy;
            }

            if (boCanMoveToTarget)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Move;
            }

            if (boCanLinkToTarget)
            {
              dropInfo.m_enPossibleDropEffects |= DragDropEffects.Link;
            }

            dropInfo.m_clDropTarget = clNodeCurrent;
          }

          // Now decide about default effect
          if ((dropInfo.m_enPossibleDropEffects & DragDropEffects.Copy) != 0 && (ModifierKeys & Keys.Control) == Keys.Control)
          {
            // Ctrl-Key pressed
            dropInfo.m_enDefaultDropEffect = DragDropEffects.Copy;
          }
          else if ((dropInfo.m_enPossibleDropEffects & DragDropEffects.Link) != 0 && (ModifierKeys & Keys.Alt) == Keys.Alt)
          {
            // Alt-Key pressed
            dropInfo.m_enDefaultDropEffect = DragDropEffects.Link;
          }
          else if ((dropInfo.m_enPossibleDropEffects & DragDropEffects.Move) != 0)
          {
            // With no modifier key, Move wins over Copy and Copy over Link.
            dropInfo.m_enDefaultDropEffect = DragDropEffects.Move;
          }
          else if ((dropInfo.m_enPossibleDropEffects & DragDropEffects.Copy) != 0)
          {
            dropInfo.m_enDefaultDropEffect = DragDropEffects.Copy;
          }
          else if ((dropInfo.m_enPossibleDropEffects & DragDropEffects.Link) != 0)
          {
            dropInfo.m_enDefaultDropEffect = DragDropEffects.Link;
          }
        }
        else if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link && e.Data.GetDataPresent(typeof(GroupAddress)))
        {
          // A group address can be linked only to a communication object with the same Internal
          // flag and the same length, or to any object if the address length is SizeUnknown, and
          // only if the object does not already have that address.
          CommunicationObject clCommunicationObject = clNodeCurrent.Tag as CommunicationObject;

          if (clCommunicationObject != null)
          {
            GroupAddress clGroupAddress = (GroupAddress)e.Data.GetData(typeof(GroupAddress));

            if (clCommunicationObject.Internal == clGroupAddress.Internal)
            {
              if (clGroupAddress.Length == clCommunicationObject.Length || 
                  clGroupAddress.Length == CommunicationObjectLength.SizeUnknown)
              {
                if (Array.IndexOf(clCommunicationObject.GroupAddresses, clGroupAddress) < 0)
                {
                  dropInfo.m_enPossibleDropEffects = DragDropEffects.Link;
                  dropInfo.m_enDefaultDropEffect = DragDropEffects.Link;
                  dropInfo.m_clDropTarget = clNodeCurrent;
                }
              }
            }
          }
        }
      }

      return dropInfo;
    }

    /// <summary>
    /// Scrolls and auto-expands during the drag, shows the default effect, and highlights the
    /// target or insert position only when some effect is allowed.
    /// </summary>
    protected override void OnDragOver(DragEventArgs e)
    {
      base.OnDragOver(e);

      DragScroll(e);
      DragAutoExpand(e);

      DropInfo dropInfo = GetPossibleDropEffects(e);

      e.Effect = dropInfo.m_enDefaultDropEffect;

      if (e.Effect != DragDropEffects.None)
      {
        DropTarget = dropInfo.m_clDropTarget;
        DropInsertBefore = dropInfo.m_clDropInsertBefore;
      }
      else
      {
        DropTarget = null;
        DropInsertBefore = null;
      }
    }

    /// <summary>
    /// Carries out the drop using the target saved before DragEnd clears it. With an insert
    /// position, the node used is that position's parent, so the element found is the one owning
    /// the siblings; otherwise the node under the pointer is used.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs e)
    {
      base.OnDragDrop(e);

      TreeNode clNodeCurrent;
      TreeNode clDropInsertBefore = null;

      // Save drop target because it may be cleared when mouse pointer is moved out of control
      if (DropInsertBefore != null)
      {
        clNodeCurrent = DropInsertBefore.Parent;
        clDropInsertBefore = DropInsertBefore;
      }
      else
      {
        clNodeCurrent = DropTarget;
      }

      if (clNodeCurrent == null)
      {
        Point clPoint = new Point(e.X, e.Y);

        Point clClient = PointToClient(clPoint);

        clNodeCurrent = GetNodeAt(clClient);
      }

      DragEnd();

      // Valid drop location?
      if (clNodeCurrent != null)
      {
        DropInfo dropInfo = GetPossibleDropEffects(e);

        // A right-button drag lets the user pick the effect from those allowed.
        if (RightDrag)
        {
          e.Effect = SelectDropEffect(e, dropInfo);
        }

        if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Move)
        {
          //---------- Copy/Move
          if (e.Data.GetDataPresent(typeof(ImportExportData)))
          {
            //---------- Import
            ImportExportData ied = (ImportExportData)e.Data.GetData(typeof(ImportExportData));

            // Drop target
            Element clDropTarget = clNodeCurrent == null ? Device.Root : ElementFromNode(clNodeCurrent);

            if (clDropTarget == null)
            {
              // No drop on this node
              return;
            }

            Element clDragElement = ied.Root;
            int sdwIndex = -1;

            if (clDropTarget is Root)
            {
              // Non-visual element types dropped on the root are redirected to the
              // NonVisualFunctionsPage.
              if (clDragElement is User || clDragElement is LockModule || clDragElement is LogicGate || 
                clDragElement is SceneModule)
              {
                clDropTarget = Device.Root.NonVisualFunctionsPage;
              }
            }

            if (clDropInsertBefore != null)
            {
              if (clDropInsertBefore == clNodeCurrent)
              {
                sdwIndex = 0; // First element
              }
              else
              {
                Element clBeforeElement = clDropInsertBefore.Tag as Element;

                if (clBeforeElement != null)
                {
                  // Example: target children [A, B, C] and insert before C gives 2; when moving A
                  // from index 0 within the same parent, 2 becomes 1, because C sits at 1 once A
                  // is removed.
                  sdwIndex = clDropTarget.Children.IndexOf(clBeforeElement);

                  if (e.Effect == DragDropEffects.Move && clDragElement.Parent == clDropTarget)
                  {
                    int sdwActualIndex = clDropTarget.Children.IndexOf(clDragElement);

                    if (sdwActualIndex < sdwIndex)
                    {
                      sdwIndex--;
                    }
                  }
                }
              }
            }

            Element clNewElement;
            TreeNode clTreeNode;

            if (e.Effect == DragDropEffects.Copy)
            {
              // The copy's node comes from the device event handlers, so it is looked up
              // afterwards and selected if it was found.
              clNewElement = clDropTarget.AddCopyOf(clDragElement, sdwIndex);

              clTreeNode = FindTreeNode(clNewElement);

              if (clTreeNode != null)
              {
                clTreeNode.EnsureVisible();
                SelectedNode = clTreeNode;
              }
            }
            else if (e.Effect == DragDropEffects.Move)
            {
              clDropTarget.MoveElement(clDragElement, sdwIndex);

              clTreeNode = FindTreeNode(clDragElement);

              if (clTreeNode != null)
              {
                clTreeNode.EnsureVisible();
                SelectedNode = clTreeNode;
              }
            }
          }
        }
        else if (e.Effect == DragDropEffects.Link && e.Data.GetDataPresent(typeof(ImportExportData)))
        {
          // Drop coming from page tree me-self
          ImportExportData ied = (ImportExportData)e.Data.GetData(typeof(ImportExportData));

          Element clDragElement = ied.Root;

          Element clDropTarget = clNodeCurrent == null ? null : ElementFromNode(clNodeCurrent);

          // Same link conditions as GetPossibleDropEffects; the new button takes the page's PageID
          // and Caption.
          if ((clDragElement is FunctionPage || clDragElement is NavigationPage) &&
            ((clDropTarget is NavigationPage && clDropTarget != clDragElement) ||
            (clDropTarget is ShortcutBar && clDropTarget.Parent != clDragElement)))
          {
            NavigationButton clButton = new NavigationButton();
            clButton.PageID = ((Page)clDragElement).PageID;
            clButton.Caption = ((Page)clDragElement).Caption;

            clDropTarget.AddChild(clButton);

            TreeNode clTreeNode = FindTreeNode(clButton);

            if (clTreeNode != null)
            {
              clTreeNode.EnsureVisible();
              SelectedNode = clTreeNode;
            }
          }
        }
        else if (e.Effect == DragDropEffects.Link && e.Data.GetDataPresent(typeof(GroupAddress)))
        {
          //---------- New GroupAddress
          CommunicationObject clCommunicationObject = clNodeCurrent.Tag as CommunicationObject;

          if (clCommunicationObject != null)
          {
            GroupAddress clGroupAddress = (GroupAddress)e.Data.GetData(typeof(GroupAddress));

            // Adds the dropped group address to the communication object under the drop node.
            clCommunicationObject.AddGroupAddress(clGroupAddress);
          }
        }
      }
    }

    protected override void OnDragLeave(EventArgs e)
    {
      base.OnDragLeave(e);

      // Clears the drop highlight when the pointer leaves the control.
      DragEnd();
    }
    #endregion

    #region Private event handlers
    /// <summary>
    /// A right click first selects the node under the pointer, then attaches that node's menu, or
    /// none if the click hit empty space.
    /// </summary>
    private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        TreeNode clNode = GetNodeAt(e.X, e.Y);

        SelectedNode = clNode;

        if (clNode != null)
        {
          ContextMenu = GetContextMenuForNode(clNode);
        }
        else
        {
          ContextMenu = null;
        }
      }
    }

    /// <summary>
    /// Rebuilds the context menu and publishes the selection under a wait cursor, which is restored
    /// in finally even if a listener throws.
    /// </summary>
    private void OnAfterSelect(Object sender, TreeViewEventArgs e)
    {
      Cursor clCursor = Cursor.Current;

      Cursor.Current = Cursors.WaitCursor;

      try
      {
        TreeNode clNode = e.Node;

        if (clNode != null)
        {
          ContextMenu = GetContextMenuForNode(clNode);
        }
        else
        {
          ContextMenu = null;
        }

        FireSelectionChanged(clNode);
      }
      finally
      {
        if (clCursor != null)
        {
          Cursor.Current = clCursor;
        }
      }
    }

    /// <summary>
    /// Publishes the current selection again when focus returns, so listeners show this control's
    /// selection.
    /// </summary>
    private void OnGotFocus(Object sender, System.EventArgs e)
    {
      if (SelectedNode != null)
      {
        FireSelectionChanged(SelectedNode);
      }
    }
    #endregion

    #region Fire events
    /// <summary>
    /// Publishing null first makes listeners see a change even though the same node is still
    /// selected.
    /// </summary>
    public void RefreshAfterImport()
    {
      FireSelectionChanged(null);

      FireSelectionChanged(SelectedNode);
    }

    /// <summary>
    /// NonVisualFunctionsPage nodes publish null, the root node publishes its GeneralSettings, and
    /// other nodes publish their Tag; group nodes have no Tag and publish null.
    /// </summary>
    private void FireSelectionChanged(TreeNode clNode)
    {
      Object clObject = null;

      if (clNode != null)
      {
        if (clNode.Tag is NonVisualFunctionsPage)
        {
          clObject = null;
        }
        else if (clNode.Tag is Root)
        {
          clObject = ((Root)clNode.Tag).GeneralSettings;
        }
        else
        {
          clObject = clNode.Tag;
        }
      }

      if (m_dlgSelectionChanged != null)
      {
        m_dlgSelectionChanged(this, new SelectionChangedEventArgs(clObject));
      }
    }
    #endregion

    #region Tree helpers
    /// <summary>
    /// Depth-first search over the whole tree, returning the first node whose Tag equals the
    /// element; cost grows with the node count.
    /// </summary>
    public TreeNode FindTreeNode(Element clElement)
    {
      foreach (TreeNode clNode in Nodes)
      {
        TreeNode clResult = FindTreeNode(clNode, clElement);

        if (clResult != null)
        {
          return clResult;
        }
      }

      return null;
    }

    private TreeNode FindTreeNode(TreeNode clFrom, Element clElement)
    {
      if (clFrom.Tag as Element == clElement)
      {
        return clFrom;
      }
      else if (clFrom == m_clNodeRoot && clElement is GeneralSettings)
      {
        return clFrom;
      }
      else
      {
        foreach (TreeNode clNode in clFrom.Nodes)
        {
          TreeNode clResult = FindTreeNode(clNode, clElement);

          if (clResult != null)
          {
            return clResult;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Looks only among the direct children of the owning element's node, matching where
    /// LoadChildren places communication object nodes.
    /// </summary>
    public TreeNode FindTreeNode(CommunicationObject clCommunicationObject)
    {
      TreeNode clParentNode;
      Element clParent = clCommunicationObject.Parent;

      // Communication objects of general settings page are directly added to root node
      if (clParent is GeneralSettings)
      {
        clParentNode = m_clNodeRoot;
      }
      else
      {
        clParentNode = FindTreeNode(clParent);
      }

      if (clParentNode != null)
      {
        foreach (TreeNode clNode in clParentNode.Nodes)
        {
          if (clNode.Tag as CommunicationObject == clCommunicationObject)
          {
            return clNode;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Replaces the element node's communication object children with the current
    /// VisibleCommunicationObjects, appended at the end. Nodes are collected first and removed
    /// afterwards so the Nodes collection is not changed while it is being enumerated.
    /// </summary>
    private void RefreshElementCommunicationObjects(Element clElement)
    {
      TreeNode clNode = FindTreeNode(clElement);

      if (clNode != null)
      {
        ArrayList aclRemovedNodes = new ArrayList();

        foreach (TreeNode clChildNode in clNode.Nodes)
        {
          if (clChildNode.Tag is CommunicationObject)
          {
            aclRemovedNodes.Add(clChildNode);
          }
        }

        foreach (TreeNode clOldNode in aclRemovedNodes)
        {
          DeleteNode(clOldNode);
        }

        foreach (CommunicationObject clCommunicationObject in clElement.VisibleCommunicationObjects)
        {
          TreeNode clNewNode = CreateNode(clCommunicationObject);
          AddNode(clNode, clNewNode);
        }
      }
    }
    #endregion

    #region Event handlers of device
    /// <summary>
    /// A caption change relabels the node, falling back to the type name when the caption is empty,
    /// and refreshes dependent communication object texts; for a Scene it also refreshes old-style
    /// scene buttons and timer channels. Scene number or function changes refresh only
    /// communication object texts. ScenePhilosophy rebuilds the selected node's menu so its items
    /// follow the new CanAddChildren results.
    /// </summary>
    private void OnElementPropertyChanged(Object sender, Device.ElementPropertyChangedEventArgs args)
    {
      if (args.Property == "Caption")
      {
        TreeNode clNode = FindTreeNode(args.Element);

        if (clNode != null)
        {
          TextRef txId = (TextRef)args.NewValue;

          // if the text is empty, the type name is shown instead
          string strText;
          if (txId == null || txId.IsEmpty)
          {
            strText = Element.GetLocalizedElementTypeName(args.Element.GetType());
          }
          else
          {
            // Original text of element
            strText = Device.TextResourceManager.GetText(txId, C.LANG_DEFAULT);
          }

          clNode.Text = strText;

          RefreshDependentCommunicationObjectTexts(clNode);

          if (args.Element is Scene)
          {
            RefreshAllOldSceneButtons((Scene)args.Element, m_clNodePages);

            RefreshAllOldSceneTimerChannels((Scene)args.Element);
          }
        }
      }
      else if (args.Property == "SceneNumber" || args.Property == "SceneFunction")
      {
        TreeNode clNode = FindTreeNode(args.Element);
      
        if (clNode != null)
        {
          RefreshDependentCommunicationObjectTexts(clNode);
        }
      }
      else if (args.Property == "ScenePhilosophy")
      {
        // Update context menu
        TreeNode clNode = SelectedNode;

        if (clNode != null)
        {
          ContextMenu = GetContextMenuForNode(clNode);
        }
        else
        {
          ContextMenu = null;
        }
      }
    }

    /// <summary>
    /// Only language 0 changes are handled. GetResourceUsage finds the elements whose Caption uses
    /// the changed text, and their nodes are relabeled; nodes with no parent are skipped, so the
    /// root keeps its resource-based label.
    /// </summary>
    private void OnTextResourceChanged(object sender, Device.TextResourceChangedEventArgs args)
    {
      if (args.Language == 0)
      {
        ResourceUsage[] aclUsages = m_clDevice.Root.GetResourceUsage(args.TextRef, true);

        if (aclUsages != null) 
        {
          foreach (ResourceUsage clUsage in aclUsages)
          {
            if (clUsage.Element is Element && clUsage.Property == "Caption")
            {
              TreeNode clNode = FindTreeNode((Element)clUsage.Element);

              if (clNode != null && clNode.Parent != null) 
              {
                // Original text of element
                clNode.Text = Device.TextResourceManager.GetText(args.TextRef, C.LANG_DEFAULT);

                RefreshDependentCommunicationObjectTexts(clNode);

                if (clUsage.Element is Scene)
                {
                  RefreshAllOldSceneButtons((Scene)clUsage.Element, m_clNodePages);

                  RefreshAllOldSceneTimerChannels((Scene)clUsage.Element);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Refreshes the direct communication object children, plus their children one level down under
    /// LogicInput and LogicOutput nodes, or under every child when clNode itself is a Container.
    /// </summary>
    private void RefreshDependentCommunicationObjectTexts(TreeNode clNode)
    {
      foreach (TreeNode clChild in clNode.Nodes)
      {
        if (clChild.Tag is CommunicationObject)
        {
          clChild.Text = ((CommunicationObject)clChild.Tag).DisplayNameAndFunction;
        }
        else if (clChild.Tag is LogicInput || clChild.Tag is LogicOutput || clNode.Tag is Container)
        {
          foreach (TreeNode clChild2 in clChild.Nodes)
          {
            if (clChild2.Tag is CommunicationObject)
            {
              clChild2.Text = ((CommunicationObject)clChild2.Tag).DisplayNameAndFunction;
            }
          }
        }
      }
    }

    /// <summary>
    /// Starting from the pages node, recurses through function pages and containers and refreshes
    /// the communication object texts of every FunctionButton whose MainFunction is SceneOld.
    /// </summary>
    private void RefreshAllOldSceneButtons(Scene clScene, TreeNode clNode)
    {
      if (clNode.Tag is FunctionButton && 
        ((FunctionButton)clNode.Tag).MainFunction == ButtonMainFunction.SceneOld)
      {
        foreach (TreeNode clChild in clNode.Nodes)
        {
          if (clChild.Tag is CommunicationObject)
          {
            clChild.Text = ((CommunicationObject)clChild.Tag).DisplayNameAndFunction;
          }
        }
      }
      else if (clNode.Tag is FunctionPage || clNode.Tag is Container || clNode == m_clNodePages)
      {
        foreach (TreeNode clChild in clNode.Nodes)
        {
          RefreshAllOldSceneButtons(clScene, clChild);
        }
      }
    }

    /// <summary>
    /// Timer here is the BusinessLogic Timer from the using alias; the root's Timer child is looked
    /// up and its channels refreshed.
    /// </summary>
    private void RefreshAllOldSceneTimerChannels(Scene clScene)
    {
      Root clRoot = clScene.Root;

      if (clRoot != null)
      {
        Element clElement = clRoot.Children[typeof(Timer)];

        if (clElement != null)
        {
          TreeNode clNode = FindTreeNode(clElement);

          if (clNode != null)
          {
            RefreshAllOldSceneTimerChannels(clScene, clNode);
          }
        }
      }
    }

    /// <summary>
    /// Recurses through Timer nodes and refreshes communication object texts under each
    /// TimerChannel node.
    /// </summary>
    private void RefreshAllOldSceneTimerChannels(Scene clScene, TreeNode clNode)
    {
      if (clNode.Tag is TimerChannel)
      {
        foreach (TreeNode clChild in clNode.Nodes)
        {
          if (clChild.Tag is CommunicationObject)
          {
            clChild.Text = ((CommunicationObject)clChild.Tag).DisplayNameAndFunction;
          }
        }
      }
      else if (clNode.Tag is Timer)
      {
        foreach (TreeNode clChild in clNode.Nodes)
        {
          RefreshAllOldSceneTimerChannels(clScene, clChild);
        }
      }
    }

    /// <summary>
    /// Only DisplayName and DisplayFunction change the label, since the node text is
    /// DisplayNameAndFunction.
    /// </summary>
    private void OnCommunicationObjectPropertyChanged(Object sender, Device.CommunicationObjectPropertyChangedEventArgs args)
    {
      if (args.Property == "DisplayName" || args.Property == "DisplayFunction")
      {
        TreeNode clNode = FindTreeNode(args.CommunicationObject);
        
        if (clNode != null)
        {
          clNode.Text = args.CommunicationObject.DisplayNameAndFunction;
        }
      }
    }

    private void OnCommunicationObjectVisibilityChanged(Object sender, Device.CommunicationObjectVisibilityChangedEventArgs args)
    {
      RefreshElementCommunicationObjects(args.Element);
    }

    /// <summary>
    /// Inserts a node for a newly added element at the position that matches the model, then loads
    /// its subtree. If a node for the child already exists, nothing is done.
    /// </summary>
    private void OnChildElementAdded(Object sender, Device.ChildElementEventArgs args)
    {
      TreeNode clParent = GetParentNodeForElement(args.Child, true);

      if (clParent != null)
      {
        TreeNode clNode = FindTreeNode(args.Child);

        if (clNode == null)
        {
          // New Element
          clNode = CreateNode(args.Child);

          // The child's index in the model; the branches below turn it into a tree index, or -1
          // for appending.
          int sdwIndex = args.Parent.Children.IndexOf(args.Child);

          if (clParent.Tag is Element && (Element)clParent.Tag == args.Parent)
          {
            // A last child goes before the first communication object, SceneModule or group node,
            // so those stay after element nodes; with none of them it is appended.
            if (sdwIndex >= args.Parent.Children.Count - 1)
            {
              // At the end
              sdwIndex = -1;

              for (int i = 0; i < clParent.Nodes.Count; i++)
              {
                if (clParent.Nodes[i].Tag is CommunicationObject || 
                  clParent.Nodes[i].Tag is SceneModule ||
                  clParent.Nodes[i] == m_clNodeLogicGates || 
                  clParent.Nodes[i] == m_clNodeLockModules ||
                  clParent.Nodes[i] == m_clNodeUsers)
                {
                  sdwIndex = i;

                  break;
                }
              }

            }
            else
            {
              // Before another element
              Element clNextElement = args.Parent.Children[sdwIndex + 1];

              sdwIndex = -1;

              for (int i = 0; i < clParent.Nodes.Count; i++)
              {
                TreeNode clTestNode = clParent.Nodes[i];

                if (clTestNode.Tag == clNextElement || 
                (clTestNode == m_clNodeLockModules && clNextElement is LockModule) ||
                (clTestNode == m_clNodeLogicGates && clNextElement is LogicGate) ||
                (clTestNode == m_clNodeUsers && clNextElement is User ))
                {
                  sdwIndex = i;

                  break;
                }
              }
            }
          }
          else if (clParent == m_clNodePages || 
            clParent == m_clNodeLogicGates || 
            clParent == m_clNodeLockModules || 
            clParent == m_clNodeUsers)
          {
            if (clParent.Nodes.Count == 0)
            {
              sdwIndex = -1;
            }
            else
            {
              // Under a group node, the new node goes before the node of the next later sibling of
              // the same type. Example: model [G1, U1, G2] and inserting G3 at index 1 finds G2
              // and places G3 before G2's node.
              Element clNextSameTypeElement = null;

              for (int i = sdwIndex + 1; i < args.Parent.Children.Count; i++)
              {
                if (args.Parent.Children[i].GetType() == args.Child.GetType())
                {
                  clNextSameTypeElement = args.Parent.Children[i];

                  break;
                }
              }

              if (clNextSameTypeElement != null)
              {
                TreeNode clNextSameTypeNode = FindTreeNode(clParent, clNextSameTypeElement);

                sdwIndex = clParent.Nodes.IndexOf(clNextSameTypeNode);
              }
              else
              {
                sdwIndex = -1;
              }
            }
          }
          else if (args.Parent is NonVisualFunctionsPage)
          {
            // Other non-visual elements under the root node are placed after the main navigation
            // page's node, before the first following element node whose type index in
            // PossibleChildTypes is equal or higher.
            TreeNode clSibing = FindTreeNode(clParent, Device.Root.MainNavigationPage);
            
            clSibing = clSibing.NextNode;

            // search for place
            int type = Array.IndexOf(Device.Root.NonVisualFunctionsPage.PossibleChildTypes, args.Child.GetType());

            while (clSibing != null && clSibing.Tag is Element)
            {
              int sdwIndex2 = Array.IndexOf(Device.Root.NonVisualFunctionsPage.PossibleChildTypes, clSibing.Tag.GetType());

              if (sdwIndex2 >= type)
              {
                break;
              }

              clSibing = clSibing.NextNode;
            }

            if (clSibing != null)
            {
              sdwIndex = clParent.Nodes.IndexOf(clSibing);
            }
          }

          if (sdwIndex < 0)
          {
            AddNode(clParent, clNode);
          }
          else
          {
            AddNode(clParent, clNode, sdwIndex);
          }

          // Fills in the new element's children and communication objects below its node.
          LoadChildren(clNode, args.Child);
        }
      }
    }	

    private void OnChildElementDeleted(Object sender, Device.ChildElementEventArgs args)
    {
      // Removing the node also removes its whole subtree.
      TreeNode clNode = FindTreeNode(args.Child);

      if (clNode != null)
      {
        DeleteNode(clNode);
      }
    }	

    /// <summary>
    /// Rebuilds the tree for the new root; the device's handlers stay subscribed because the device
    /// itself has not changed.
    /// </summary>
    private void OnRootReplaced(Object sender, EventArgs e)
    {
      this.Nodes.Clear();

      m_clNodeRoot = null;
      m_clNodePages = null;
      m_clNodeLogicGates = null;
      m_clNodeLockModules = null;
      m_clNodeUsers = null;

      Initialize();
    }
    #endregion
  }
}
