using System.IO;
using System.Windows.Forms;

using GUIControls;

namespace GUI
{
    /// <summary>
    /// A DirectoryBrowser that also shows the files with the extension strExtension, in any case;
    /// file nodes have the tag true and the second image of the tree.
    /// </summary>
    public class FileBrowser : DirectoryBrowser
    {
        private string m_strExtension;

        public FileBrowser(GUITreeView clTreeView, string strRootCaption, string strExtension)
            : base(clTreeView, strRootCaption)
        {
            m_strExtension = strExtension;
        }

        protected override void AddFiles(TreeNode clNode, DirectoryInfo clDirectory)
        {
            foreach (FileInfo clFile in clDirectory.GetFiles())
            {
                if (string.Compare(clFile.Extension, "." + m_strExtension, true) == 0)
                {
                    TreeNode clFileNode = new TreeNode(clFile.Name, 1, 1);
                    clFileNode.Tag = true;
                    clNode.Nodes.Add(clFileNode);
                }
            }
        }
    }
}
