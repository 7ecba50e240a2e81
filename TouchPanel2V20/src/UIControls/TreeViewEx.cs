using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// TreeViewEx holds all functionality common to tree views specific to or
	/// useful in our project. This control must be public for the form designer,
	/// unfortunately.
	/// </summary>
	public class TreeViewEx : System.Windows.Forms.TreeView
	{
		/// <summary>
		/// This is place holder node added to folders that have not been expanded yet.
		/// </summary>
		protected class DummyNode : TreeNode
		{
			public DummyNode()
			{
			}
		}

		/// <summary>
		/// Command to expand or collapse nodes in the tree.
		/// Note that this class depends on DummyNode and its placeholder pattern for
		/// child nodes that have not been expanded yet.
		/// </summary>
		public class ExpandNodeCommand : UICommand
		{
			/// <summary>
			/// These are the different operations on nodes supported:
			/// Expand - expand the given node, but not any of its children.
			/// ExpandAll - expand the given node and all of its children, grandchildren, etc.
			/// Collpase - collapse the given node.
			/// </summary>
			public enum Operation
			{
				/// <summary>Expand</summary>
				Expand, 
				/// <summary>Expand All</summary>
				ExpandAll, 
				/// <summary>Collapse</summary>
				Collapse};

			/// <summary>Constructor</summary>
			public ExpandNodeCommand(TreeViewEx clControl, System.Windows.Forms.TreeNode clNode,  Operation enOperation)
			{
				m_clControl = clControl;
				m_clNode = clNode;
				m_enOperation = enOperation;
			}

			/// <summary>Update the UI state for this command.</summary>
			public override void UpdateUIState(IUpdateUIState clState)
			{
				clState.Enable(this.Enabled);
			}

			/// <summary>Execute the command.</summary>
			public override void Execute(System.Windows.Forms.IWin32Window owner)
			{
				switch (m_enOperation)
				{
					case Operation.Expand   : m_clNode.Expand();    break;
					case Operation.ExpandAll: m_clNode.ExpandAll(); break;
					case Operation.Collapse : m_clNode.Collapse();  break;
				}
			}

			// For the expand or expand all commands, we need to iterate over each node
			// and all of its children,... to see if any are not expanded and thus
			// the command should be enabled.
			// Note that we depend on the DummyNode pattern for folders that have
			// not been expanded yet.
			/// <summary>Is the command enabled.</summary>
			public bool Enabled
			{
				get
				{
					switch (m_enOperation)
					{
						// A folder that still holds only its DummyNode has a child count of one,
						// so Expand and ExpandAll are offered for folders whose children have
						// never been loaded.
						case Operation.Expand   : return m_clNode.Nodes.Count > 0 && !m_clNode.IsExpanded;
						case Operation.ExpandAll: return m_clNode.Nodes.Count > 0 && (!m_clNode.IsExpanded || AnyChildNotExpanded(m_clNode));
						case Operation.Collapse : return m_clNode.IsExpanded;
						default                 : return false;
					}
				}
			}
			private bool AnyChildNotExpanded(System.Windows.Forms.TreeNode clNode)
			{
				foreach (System.Windows.Forms.TreeNode clSubNode in clNode.Nodes)
				{
					// Recursion stops at any collapsed subnode, so unexpanded folders below it are
					// never visited and their placeholders stay in place.
					if (clSubNode.Nodes.Count > 0 && (!clSubNode.IsExpanded || AnyChildNotExpanded(clSubNode)))
						return true;
				}
				return false;
			}

			/// <summary>Undo/Redo support</summary>
			public override bool NeedsParentUndoUnit()
			{
				return true;
			}

			private TreeViewEx m_clControl;
			private TreeNode m_clNode;
			private Operation m_enOperation;
		}

		/// <summary>
		/// Struct containing information about how a node might be dropped.
		/// </summary>
		protected struct DropInfo
		{
			/// <summary>Possible drop effects allowed.</summary>
			public System.Windows.Forms.DragDropEffects m_enPossibleDropEffects;
			/// <summary>Default drop effect to pick.</summary>
			public System.Windows.Forms.DragDropEffects m_enDefaultDropEffect;
			/// <summary>Where is the target node for the drop.</summary>
			public System.Windows.Forms.TreeNode m_clDropTarget;
			/// <summary>Where to insert the node in case item should be inserted
			/// into the tree view relative to some other node rather than
			/// as a child node of the drop target.</summary>
			public System.Windows.Forms.TreeNode m_clDropInsertBefore;
		}

		/// <summary>Constructor</summary>
		public TreeViewEx() : base()
		{
			m_clAutoScrollTimer = new System.Timers.Timer();
			m_clAutoScrollTimer.Enabled = false;
			m_clAutoScrollTimer.SynchronizingObject = this;
			m_clAutoScrollTimer.Elapsed += new ElapsedEventHandler(AutoScrollTimerElapsed);

			m_clAutoExpandTimer = new System.Timers.Timer();
			m_clAutoExpandTimer.Enabled = false;
			m_clAutoExpandTimer.SynchronizingObject = this;
			m_clAutoExpandTimer.Elapsed += new ElapsedEventHandler(AutoExpandTimerElapsed);

			m_clDropInsertBefore = null;
		}

		/// <summary>Node used to indicate where drop will occur.</summary>
		public System.Windows.Forms.TreeNode DropTarget
		{
			get
			{
				if (Handle != IntPtr.Zero)
				{
					IntPtr hTgt = SendMessage(Handle,TVM_GETNEXTITEM,TVGN_DROPHILITE,0);
					// Zero means no item is drop-highlighted, and that is reported as null.
					return hTgt == IntPtr.Zero ? null : System.Windows.Forms.TreeNode.FromHandle(this,hTgt);
				}
				return null;
			}
			set
			{
				if (Handle != IntPtr.Zero)
					SendMessage(Handle,TVM_SELECTITEM,TVGN_DROPHILITE,(int)(value == null ? IntPtr.Zero : value.Handle));
			}
		}

		/// <summary>Node used to indicate where insertion mark should be placed during drag.</summary>
		public System.Windows.Forms.TreeNode DropInsertBefore
		{
			get { return m_clDropInsertBefore; }
			set
			{ 
				// The insert mark is resent only when the node actually changes, which avoids a
				// window message on every drag-over event.
				if (value != m_clDropInsertBefore)
				{
					m_clDropInsertBefore = value;
					SetInsertMark();
				}
			}
		}

		/// <summary>
		/// Set the cut state of the given node. When an item is in the cut state, it
		/// appears grayed. Note that this information is only stored in the user interface,
		/// not in the application state.
		/// </summary>
		public void SetCutState(System.Windows.Forms.TreeNode clNode, bool boState)
		{
			if (boState)
			{
				TreeView_SetItemState(this.Handle, clNode.Handle, TVIS_CUT, TVIS_CUT);
				if (m_clItemsInCutState == null)
					m_clItemsInCutState = new ArrayList();
				// The same node may be added more than once; AnyItemInCutState tolerates this, and
				// a single Remove on clearing removes only one copy.
				m_clItemsInCutState.Add(clNode);
			}
			else
			{
				TreeView_SetItemState(this.Handle, clNode.Handle, 0, TVIS_CUT);
				if (m_clItemsInCutState != null)
					m_clItemsInCutState.Remove(clNode);
			}
		}

		/// <summary>Get the cut state of the given node.</summary>
		public bool GetCutState(System.Windows.Forms.TreeNode clNode)
		{
			return TreeView_GetItemState(this.Handle, clNode.Handle, TVIS_CUT) != 0;
		}
 
		/// <summary>Is any item currently in the cut state.</summary>
		public bool AnyItemInCutState
		{
			get
			{
				if (m_clItemsInCutState == null)
					return false;

				// The index advances only by removal: a live cut node returns true right away, and
				// every other entry is removed at the current index, so the list shrinks until it
				// is empty or a match is found.
				for (int nIndex = 0; nIndex < m_clItemsInCutState.Count ; )
				{
					TreeNode clNode = (TreeNode)m_clItemsInCutState[nIndex];
					if (clNode != null && clNode.TreeView == this && GetCutState(clNode))
						return true;

					// Not in one of our trees or item does not have cut state, 
					// so remove it from the list.
					m_clItemsInCutState.RemoveAt(nIndex);
				}
				return false;
			}
		}

		/// <summary>Clear the cut state of all nodes that are currently in the cut state.</summary>
		public void ClearAllCutStates()
		{
			if (m_clItemsInCutState == null)
				return;

			// SetCutState(false) also removes the node from this same list, so the loop walks
			// backwards; the list is discarded afterwards in any case.
			for (int nIndex = m_clItemsInCutState.Count - 1; nIndex >= 0 ; --nIndex)
			{
				TreeNode clNode = (TreeNode)m_clItemsInCutState[nIndex];
				if (clNode != null && clNode.TreeView == this)
					SetCutState(clNode,false);
			}
			m_clItemsInCutState = null;
		}

		/// <summary>Find the next (or last) match of the given tree node.</summary>
		public System.Windows.Forms.TreeNode Find(System.Windows.Forms.TreeNode clNodeStart, FindDialog.FindEventArgs clFindArgs)
		{
			TreeNode clNode = NextFindCandidate(clNodeStart, clFindArgs.FindDirection);
			while (clNode != null)
			{
				if (FindMatch(clNode,clFindArgs))
					return clNode;

				clNode = NextFindCandidate(clNode, clFindArgs.FindDirection);
			}
			return clNode;
		}

		private System.Windows.Forms.TreeNode NextFindCandidate(System.Windows.Forms.TreeNode clNode, FindDirection enFindDirection)
		{
			if (enFindDirection == FindDirection.Forward)
			{
				if (clNode == null)
					return Nodes.Count == 0 ? null : Nodes[0];

				// A child-bearing node is entered only after ReplaceDummyNode has swapped its
				// placeholder for real children; if population yields none, the search moves on to
				// the sibling instead.
				if (clNode.Nodes.Count > 0 && ReplaceDummyNode(clNode))
					return clNode.Nodes[0];

				if (clNode.NextNode != null)
					return clNode.NextNode;

				for (clNode = clNode.Parent ; clNode != null ; clNode = clNode.Parent)
				{
					if (clNode.NextNode != null)
						return clNode.NextNode;
				}
				return null;
			}
			else
			{
				if (clNode == null)
				{
					if (Nodes.Count == 0)
						return null;
					// Backward search with no start begins at the deepest last descendant of the
					// last root, populating placeholder folders on the way down, so the search
					// wraps to the bottom of the tree.
					clNode = Nodes[Nodes.Count-1];
					while (clNode.Nodes.Count > 0)
					{
						if (!ReplaceDummyNode(clNode))
							break;
						clNode = clNode.LastNode;
					}
					return clNode;
				}
				else if (clNode.PrevNode != null)
				{
					clNode = clNode.PrevNode;
					while (clNode.Nodes.Count > 0)
					{
						if (!ReplaceDummyNode(clNode))
							break;
						clNode = clNode.LastNode;
					}
					return clNode;
				}
				return clNode.Parent;
			}
		}
		private bool FindMatch(System.Windows.Forms.TreeNode clNode, FindDialog.FindEventArgs clFindArgs)
		{
			string strMe   = clNode.Text;
			string strFind = clFindArgs.FindWhat;
			if (!clFindArgs.MatchCase)
			{
				// With MatchCase off, both strings are lowercased with the current culture before
				// comparison.
				strMe   = strMe.ToLower();
				strFind = strFind.ToLower();
			}
			// When whole-word matching is on, the whole node text must equal the search text, not
			// merely a word inside it; otherwise any substring counts as a match.
			return clFindArgs.MatchWholeWord ? strMe.CompareTo(strFind) == 0 
				                             : strMe.IndexOf(strFind) >= 0;
		}

		/// <summary>
		/// Add a special sub-node that serves as a placeholder for child nodes
		/// that are not volunteered until another node is expanded.
		/// </summary>
		protected void AddDummyChildNode(System.Windows.Forms.TreeNode clNode)
		{
			clNode.Nodes.Add(new DummyNode());
		}

		/// <summary>Override to implement BeforeExpand event handling.</summary>
		protected override void OnBeforeExpand(System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// The base handler runs first so that a subscriber cancelling the expansion also
			// prevents the children from being populated.
			base.OnBeforeExpand(e);
			if (!e.Cancel)
				ReplaceDummyNode(e.Node);
		}
		private bool ReplaceDummyNode(System.Windows.Forms.TreeNode clNode)
		{
			// Only a folder whose sole child is a DummyNode is populated, so calling this again on
			// an already expanded folder never repopulates it or drops real children.
			if (clNode.Nodes.Count == 1 && clNode.Nodes[0] is DummyNode)
			{
				clNode.Nodes.RemoveAt(0);
				DelayedPopulateChildren(clNode);
			}
			// The return value reports whether real children exist after population, which the
			// find walk uses to decide whether to descend.
			return clNode.Nodes.Count > 0;
		}

		/// <summary>
		/// Derived class may implement to fill children of volunteered node.
		/// Default implementation does nothing.
		/// </summary>
		protected virtual void DelayedPopulateChildren(System.Windows.Forms.TreeNode clNode)
		{
		}

		/// <summary>Do scrolling during drag and drop.</summary>
		protected void DragScroll(DragEventArgs e)
		{
			Point ptMouse  = new Point(e.X,e.Y);
			Point ptClient = PointToClient(ptMouse);
			// Scrolling starts when the pointer is within ScrollInset pixels of the top or bottom
			// edge, e.g. 11 pixels with the default profile value.
			if (ptClient.Y <= ScrollInset || ClientRectangle.Bottom - ptClient.Y <= ScrollInset)
			{
				m_nAutoScrollDirection = ptClient.Y <= ScrollInset ? SB_LINEUP : SB_LINEDOWN;
				// The timer is not restarted while it is already running, so the first tick waits
				// ScrollDelay and every later tick uses ScrollInterval.
				if (!m_clAutoScrollTimer.Enabled)
				{
					m_clAutoScrollTimer.Interval = ScrollDelay;
					m_clAutoScrollTimer.Enabled = true;
				}
			}
			else
				m_clAutoScrollTimer.Enabled = false;
		}

		/// <summary>Do automatic node expansion during drag and drop.</summary>
		protected void DragAutoExpand(DragEventArgs e)
		{
			Point ptMouse  = new Point(e.X,e.Y);
			Point ptClient = PointToClient(ptMouse);
			TreeNode clNode = GetNodeAt(ptClient);
			// The expand timer restarts only when the pointer moves onto a different node, so the
			// node must stay under the pointer for AutoExpandDelay (750 ms) before it expands.
			if (clNode != m_clAutoExpandNode)
			{
				m_clAutoExpandNode = clNode;
				if (clNode != null)
				{
					m_clAutoExpandTimer.Enabled = false;
					m_clAutoExpandTimer.Interval = AutoExpandDelay;
					m_clAutoExpandTimer.Enabled = true;
				}
			}
		}

		/// <summary>Do end of drag cleanup.</summary>
		protected void DragEnd()
		{
			// Clearing the highlight, the insert mark and both timers ensures that no scrolling or
			// expansion continues after the drag has ended.
			DropTarget = null;
			DropInsertBefore = null;
			m_clAutoScrollTimer.Enabled = false;
			m_clAutoExpandTimer.Enabled = false;
			m_clAutoExpandNode = null;
		}

		/// <summary>Ovveride to implement OnDragEnter.</summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			// Bit value 2 in KeyState is the right mouse button, and it is recorded on entry so a
			// right drag can present the drop-choice menu when it ends.
			m_boRightDrag = (e.KeyState & 2)!=0;
			base.OnDragEnter (e);
		}

		/// <summary>Indicates drag operation is a right drag.</summary>
		protected bool RightDrag { get { return m_boRightDrag; } }

		/// <summary>
		/// Present user drop effect popup menu offering user choices of drop effect.
		/// A cancel option is always included in the popup.
		/// </summary>
		protected System.Windows.Forms.DragDropEffects SelectDropEffect(DragEventArgs e, DropInfo di)
		{
			ContextMenu clMenu        = new System.Windows.Forms.ContextMenu();
			DropEffectMenuItem clCopy = null; 
			DropEffectMenuItem clMove = null; 
			DropEffectMenuItem clLink = null ;
			DropEffectMenuItem clNone = new DropEffectMenuItem("ContextMenu_Cancel",DragDropEffects.None);

			if ((di.m_enPossibleDropEffects & DragDropEffects.Copy) != 0)
			{
				clCopy = new DropEffectMenuItem("ContextMenu_CopyHere",DragDropEffects.Copy);
				if (di.m_enDefaultDropEffect == DragDropEffects.Copy)
					clCopy.DefaultItem = true;
			}
			if ((di.m_enPossibleDropEffects & DragDropEffects.Move) != 0)
			{
				clMove = new DropEffectMenuItem("ContextMenu_MoveHere",DragDropEffects.Move);
				if (di.m_enDefaultDropEffect == DragDropEffects.Move)
					clMove.DefaultItem = true;
			}
			if ((di.m_enPossibleDropEffects & DragDropEffects.Link) != 0)
			{
				clLink = new DropEffectMenuItem("ContextMenu_LinkHere",DragDropEffects.Link);
				if (di.m_enDefaultDropEffect == DragDropEffects.Link)
					clLink.DefaultItem = true;
			}
			if (clCopy != null) clMenu.MenuItems.Add(clCopy);
			if (clMove != null) clMenu.MenuItems.Add(clMove);
			if (clLink != null) clMenu.MenuItems.Add(clLink);
			// A separator is inserted only when at least one effect item precedes Cancel, so a
			// menu offering nothing shows Cancel alone.
			if (clNone != null) 
			{
				if (clMenu.MenuItems.Count > 0)
					clMenu.MenuItems.Add(new MenuItem("-"));
				clMenu.MenuItems.Add(clNone);
			}

			Point clTemp = new Point(e.X,e.Y);
			this.PointToClient(clTemp);
			// TPM_RETURNCMD makes the call return the chosen item's menu ID rather than posting a
			// command; a return of zero matches no item and so yields None. The coordinates passed
			// are screen coordinates taken straight from the drag event.
			int nChoice = TrackPopupMenu(clMenu.Handle,TPM_RETURNCMD,e.X,e.Y,0,this.Handle,IntPtr.Zero);
			DragDropEffects enEffect = DragDropEffects.None;
			foreach (MenuItem item in clMenu.MenuItems)
			{
				if (item is DropEffectMenuItem && nChoice == ((DropEffectMenuItem)item).GetMenuID())
				{
					enEffect = ((DropEffectMenuItem) item).m_enEffect;
					break;
				}
			}
			return enEffect;
		}
		[DllImport("user32")]
		private static extern int TrackPopupMenu(IntPtr hMenu, int wFlags, int x,
			int y, int nReserved, IntPtr hwnd, IntPtr lprc);
		private const int TPM_RETURNCMD = 0x100;

		private class DropEffectMenuItem : System.Windows.Forms.MenuItem
		{
			public DragDropEffects m_enEffect;
			public DropEffectMenuItem(string strKey, DragDropEffects enEffect) : base(ResFactory.ResourceManager.GetString(strKey))
			{
				m_enEffect = enEffect;
			}

			public int GetMenuID()
			{
				return MenuID;
			}
		}

		private void AutoScrollTimerElapsed(object sender, ElapsedEventArgs e)
		{
			if (Handle != IntPtr.Zero)
				SendMessage(Handle,WM_VSCROLL,m_nAutoScrollDirection,0);
			// After the first scroll the interval switches from the initial delay to the repeat
			// interval.
			m_clAutoScrollTimer.Interval = ScrollInterval;
		}
		private void AutoExpandTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// This runs on the UI thread through the timer's synchronizing object; the node is
			// cleared after expanding so it expands only once per hover.
			if (m_clAutoExpandNode != null)
			{
				m_clAutoExpandNode.Expand();
				m_clAutoExpandNode = null;
				m_clAutoExpandTimer.Enabled = false;
			}
		}
		private void SetInsertMark()
		{
			if (Handle != IntPtr.Zero)
				SendMessage(Handle,TVM_SETINSERTMARK,0,(int)(m_clDropInsertBefore != null ? m_clDropInsertBefore.Handle : IntPtr.Zero));
		}

		/// <summary>
		/// Add commands to the TreeViewEx to expand and collapse nodes.
		/// </summary>
		protected void AddExpandNodeCommands(UICommandManager clUICommandManager, Menu clMenu, TreeNode clNode)
		{
			// The menu order follows the order of the Operation enum fields, and each field name
			// forms the resource key, e.g. "ContextMenu_ExpandAll"; renaming a member requires a
			// matching resource string.
			FieldInfo[] afi = typeof(ExpandNodeCommand.Operation).GetFields(BindingFlags.Public|BindingFlags.Static);
			foreach (FieldInfo fi in afi)
			{
				ExpandNodeCommand clCommand = new ExpandNodeCommand(this,clNode,(ExpandNodeCommand.Operation) fi.GetValue(null));
				if (clCommand.Enabled)
				{
					MenuItem mi = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_" + fi.Name));
					clUICommandManager.RegisterCommand(mi,clCommand);
					clMenu.MenuItems.Add(mi);
				}
			}
		}

		private const int TVM_GETITEMSTATE  = 4391;
		private const int TVM_SETITEMA      = 4365;
		private const uint TVIS_CUT         = 4;
		private const uint TVIF_STATE       = 8;
		private const int WM_VSCROLL        = 277;
		private const int SB_LINEUP         = 0;
		private const int SB_LINEDOWN       = 1;
		private const int TVM_GETNEXTITEM   = 4362;
		private const int TVM_SELECTITEM    = 4363;
		private const int TVGN_DROPHILITE   = 8;
		private const int TVM_SETINSERTMARK = 4378;

		/// <summary>
		/// The layout must match the native TVITEM structure, because SendMessage passes it by
		/// reference to the control.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Auto)]
		private struct TVITEMA
		{
			public uint mask; 
			public IntPtr hItem; 
			public uint state; 
			public uint stateMask; 
			public IntPtr pszText; 
			public int cchTextMax; 
			public int iImage; 
			public int iSelectedImage; 
			public int cChildren; 
			public IntPtr lParam; 
		}
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, int wParam, ref TVITEMA lParam);
		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
		private static void TreeView_SetItemState(IntPtr hwndTV, IntPtr hItem, uint state, uint stateMask)
		{
			TVITEMA item = new TVITEMA();
			item.mask      = TVIF_STATE;
			item.hItem     = hItem;
			item.stateMask = stateMask;
			item.state     = state;
			SendMessage(hwndTV, TVM_SETITEMA, 0, ref item);
		}
		private static uint TreeView_GetItemState(IntPtr hwndTV, IntPtr hItem, uint stateMask)
		{
			// TVM_GETITEMSTATE takes the item handle in wParam and returns only the bits selected
			// by stateMask, so a nonzero result means the cut bit is set.
			return (uint)(int)SendMessage(hwndTV,TVM_GETITEMSTATE,(int)hItem,(int)stateMask);
		}

		private Boolean m_boRightDrag;
		private ArrayList m_clItemsInCutState;

		/// <summary>
		/// These values are read once per process from the user's Windows profile, falling back to
		/// the defaults shown, and are shared by all instances.
		/// </summary>
		private static int ScrollInset    = GetProfileInt("Windows",  "ScrollInset",     11);
		private static int ScrollDelay    = GetProfileInt("Windows",  "ScrollDelay",     50);
		private static int ScrollInterval = GetProfileInt("Windows",  "ScrollInterval",  50);
		private static int AutoExpandDelay = 750;
		[DllImport("kernel32.dll")]
		private static extern int GetProfileInt(string strAppName, string strKeyName, int sdwDefault);

		private int m_nAutoScrollDirection;
		private System.Timers.Timer m_clAutoScrollTimer;
		private System.Timers.Timer m_clAutoExpandTimer;
		private System.Windows.Forms.TreeNode m_clAutoExpandNode;
		private System.Windows.Forms.TreeNode m_clDropInsertBefore;
	}
}
