using System.IO;
using System.Windows.Forms;

using GUIControls;

namespace GUI
{
    /// <summary>
    /// Shows the folders of the USB stick in a tree under a root node with strRootCaption. The
    /// folders of a node are read when the node is selected. Folder nodes have the tag false.
    /// </summary>
    public class DirectoryBrowser
    {
        protected GUITreeView m_clTreeView;
        protected string m_strRootCaption;

        public DirectoryBrowser(GUITreeView clTreeView, string strRootCaption)
        {
            m_clTreeView = clTreeView;
            m_strRootCaption = strRootCaption;
        }

        /// <summary>
        /// Shows the root with the folders of the USB stick.
        /// </summary>
        public void UpdateTreeView()
        {
            m_clTreeView.Nodes.Clear();
            TreeNode clRootNode = new TreeNode(m_strRootCaption);
            clRootNode.Tag = false;
            m_clTreeView.Nodes.Add(clRootNode);
            ScanAndExpandNode(clRootNode);
        }

        /// <summary>
        /// Reads the content of the folder of clNode into it and opens it.
        /// </summary>
        public void ScanAndExpandNode(TreeNode clNode)
        {
            DirectoryInfo clDirectory = new DirectoryInfo(GUI.cstrStorageCardBaseDirectory + clNode.FullPath.Substring(m_strRootCaption.Length));
            if (((bool)clNode.Tag) || !clDirectory.Exists)
            {
                return;
            }
            clNode.Nodes.Clear();
            foreach (DirectoryInfo clSubDirectory in clDirectory.GetDirectories())
            {
                TreeNode clSubNode = new TreeNode(clSubDirectory.Name);
                clSubNode.Tag = false;
                clNode.Nodes.Add(clSubNode);
            }
            AddFiles(clNode, clDirectory);
            clNode.Expand();
        }

        protected virtual void AddFiles(TreeNode clNode, DirectoryInfo clDirectory)
        {
        }

        /// <summary>
        /// True if the folder holds an image of the ETS plug-in.
        /// </summary>
        public bool boContainsParameterization(string strPath)
        {
            return File.Exists(Path.Combine(strPath, "config.hex"));
        }
    }
}
