namespace Ixlavik.TouchPanel2V20.UIControls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ResFactory = Ixlavik.TouchPanel2V20.ResourceFactory.ResFactory;
	using Ixlavik.TouchPanel2V20.BusinessLogic;

	/// <summary>
	/// Eine TreeView-Steuerung, die alle Gruppenadressen darstellt.
	/// </summary>
	public class GroupAddressTreeControl : TreeViewEx
	{
		/// <summary>
		/// Die Methode, die ausgeführt wird, wenn ein anderes Element selektiert wurde.
		/// </summary>
		public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs args);

		/// <summary>
		/// Die Parameter, die anzeigen, welches Element selektiert wurde.
		/// </summary>
		public class SelectionChangedEventArgs : EventArgs
		{
			/// <summary>
			/// Die Gruppenadresse, die selektiert wurde.
			/// </summary>
			private GroupAddressBase m_clGroupAddress;

			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="SelectionChangedEventArgs" />-Klasse.
			/// </summary>
			/// <param name="clGroupAddress">
			/// Die Gruppenadresse, die selektiert wurde.
			/// </param>
			public SelectionChangedEventArgs(GroupAddressBase clGroupAddress)
			{
				m_clGroupAddress = clGroupAddress;
			}

			/// <summary>
			/// Ruft die selektierte Gruppenadresse ab.
			/// </summary>
			/// <value>
			/// Die selektierte Gruppenadresse.
			/// </value>
			public GroupAddressBase GroupAddress
			{
				get { return m_clGroupAddress; }
			}
		}
		

		/// <summary>
		/// Die Methoden, die ausgeführt werden, wenn ein anderes Element selektiert wurde.
		/// </summary>
		private SelectionChangedEventHandler m_clOnSelectionChanged;

		/// <summary>
		/// Die Bilderliste für die Knoten der TreeView.
		/// </summary>
		private ImageList m_clGroupAddressImageList;

		/// <summary>
		/// Eine benötigte Designer-Variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Der interne Gruppen-Knoten innerhalb der TreeView.
		/// </summary>
		private TreeNode m_clInternalAddresses;

		/// <summary>
		/// Der externe Gruppen-Knoten innerhalb der TreeView.
		/// </summary>
		private TreeNode m_clExternalAddresses;

		/// <summary>
		/// Das Gerät.
		/// </summary>
		private Device m_clDevice;

		/// <summary>
		/// Stellt eine Standardsteuerung für die Verwaltung von UI-Befehle dar.
		/// </summary>
		private UICommandManager m_clUICommandManager;

		/// <summary>
		/// Die selektierte Gruppenadresse (nur für 2-Level).
		/// </summary>
		private GroupAddress m_clSelectedTwoLevelGroupAddressDeleted;

		/// <summary>
		/// Der Zeitpunkt, zudem die selektierte Gruppenadresse gelöscht wurde (nur für 2-Level).
		/// </summary>
		private long m_lSelectedTwoLevelGroupAddressDeleted;


		/// <summary>
		/// Erstellen von GroupAddressTreeControl. 
		/// </summary>
		public GroupAddressTreeControl ()
		{
			InitializeComponent();

			m_clDevice = null;
		}

		/// <summary>
		/// Bereinigen alle verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		///	Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupAddressTreeControl));
			this.m_clGroupAddressImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_clGroupAddressImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.m_clGroupAddressImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_clGroupAddressImageList.ImageStream")));
			this.m_clGroupAddressImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.AllowDrop = true;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ImageIndex = 0;
			this.ImageList = this.m_clGroupAddressImageList;
			this.SelectedImageIndex = 0;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.GotFocus += new System.EventHandler(this.OnGotFocus);
			this.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
		}
		
		/// <summary>
		/// Ruft und setzt das Gerät, für das die Gruppenadressen dargestellt werden.
		/// </summary>
		/// <value>
		/// Das Gerät, für das die Gruppenadressen dargestellt werden.
		/// </value>
		public Device Device
		{
			get { return m_clDevice; }
			set
			{
				// Handlers are removed from the old device before the tree is cleared, so events
				// from that device no longer reach this control.
				if (m_clDevice != null)
				{
					// Unregister from the corresponding events.
					m_clDevice.OnChildGroupAddressAdded -= new Device.ChildGroupAddressEventHandler(OnChildGroupAddressAdded);
					m_clDevice.OnChildGroupAddressDeleted -= new Device.ChildGroupAddressEventHandler(OnChildGroupAddressDeleted);
					m_clDevice.OnGroupAddressPropertyChanged -= new Device.GroupAddressPropertyChangedEventHandler(OnGroupAddressPropertyChanged);
					m_clDevice.OnRootReplaced -= new EventHandler(OnRootReplaced);
					m_clDevice = null;
					Nodes.Clear();
				}

				if (value != null)
				{
					m_clDevice = value;
					// The nodes are built before the events are subscribed, so the add handlers
					// always find the root nodes in place.
					Initialize();

					// Register for the corresponding events.
					m_clDevice.OnChildGroupAddressAdded += new Device.ChildGroupAddressEventHandler(OnChildGroupAddressAdded);
					m_clDevice.OnChildGroupAddressDeleted += new Device.ChildGroupAddressEventHandler(OnChildGroupAddressDeleted);
					m_clDevice.OnGroupAddressPropertyChanged += new Device.GroupAddressPropertyChangedEventHandler(OnGroupAddressPropertyChanged);
					m_clDevice.OnRootReplaced += new EventHandler(OnRootReplaced);
				}
			}
		}

		/// <summary>
		/// Ruft die selektierte Gruppenadresse ab.
		/// </summary>
		/// <value>
		/// Die selektierte Gruppenadresse.
		/// </value>
		public GroupAddressBase SelectedGroupAddress
		{
			get
			{
				TreeNode clNode = SelectedNode;
				return clNode == null ? null : clNode.Tag as GroupAddressBase;
			}
		}

		/// <summary>
		/// Diese Funktion wird verwendet, um das anzuzeigende Text zu formatieren.
		/// </summary>
		/// <param name="clGroupAddress">Die Gruppenadresse.</param>
		/// <returns>Der verwendete Text.</returns>
		public static string FormatGroupAddressText(GroupAddressBase clGroupAddress)
		{
			if (clGroupAddress is GroupAddress)
				return string.Format("[{0}] {1}", ((GroupAddress)clGroupAddress).AddressForUser, clGroupAddress.Name);

			return string.Format("[{0}] {1}", clGroupAddress.Address, clGroupAddress.Name);
		}

		/// <summary>
		/// Sucht den TreeNode für einen speziellen Wert.
		/// </summary>
		/// <param name="clGroupAddress">Die Gruppenadresse, zu der zum TreeNode gesucht wird.</param>
		/// <returns>Der gefundene TreeNode oder null, wenn kein TreeNode gefunden wurde.</returns>
		private TreeNode FindTreeNode(GroupAddressBase clGroupAddress)
		{
			// Only nodes that are already loaded are searched. An address under a collapsed branch
			// that has not yet been expanded is not found.
			foreach(TreeNode clNode in Nodes)
			{
				TreeNode clFound = FindTreeNode(clNode, clGroupAddress);

				if (clFound != null)
					return clFound;
			}

			return null;
		}

		/// <summary>
		/// Sucht den TreeNode für einen speziellen Wert.
		/// </summary>
		/// <param name="clFrom">Der TreeNode, der durchsucht werden soll.</param>
		/// <param name="clGroupAddress">Die Gruppenadresse, zu der zum TreeNode gesucht wird.</param>
		/// <returns>Der gefundene TreeNode oder null, wenn kein TreeNode gefunden wurde.</returns>
		private TreeNode FindTreeNode(TreeNode clFrom, GroupAddressBase clGroupAddress)
		{
			// A node is matched by the reference of its Tag. Root nodes have a null Tag, so a null
			// argument matches the first root.
			if (clFrom.Tag as GroupAddressBase == clGroupAddress)
				return clFrom;

			foreach(TreeNode clNode in clFrom.Nodes)
			{
				TreeNode clFound = FindTreeNode(clNode, clGroupAddress);

				if (clFound != null)
					return clFound;
			}

			return null;
		}

		/// <summary>
		/// Tritt ein, wenn ein anderes Element selektiert wurde.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged
		{
			// The handler is combined without locking. CompareExchange retries until no other
			// thread has replaced the delegate between the read and the write.
			add {
				SelectionChangedEventHandler clHandler, clTmp;
				clHandler = m_clOnSelectionChanged;
				do
				{
					clTmp = clHandler;
					SelectionChangedEventHandler clNewValue =
						(SelectionChangedEventHandler)System.Delegate.Combine(clTmp, value);
					clHandler  = System.Threading.Interlocked.CompareExchange(ref m_clOnSelectionChanged, clNewValue, clTmp);
				}
				while (clHandler != clTmp);
			}
			remove {
				SelectionChangedEventHandler clHandler, clTmp;
				clHandler = m_clOnSelectionChanged;
				do
				{
					clTmp = clHandler;
					SelectionChangedEventHandler clNewValue =
						(SelectionChangedEventHandler)System.Delegate.Remove(clTmp, value);
					clHandler  = System.Threading.Interlocked.CompareExchange(ref m_clOnSelectionChanged, clNewValue, clTmp);
				}
				while (clHandler != clTmp);
			}
		}
		#region Initialization
		
		/// <summary>
		/// Initialisiert das Control.
		/// </summary>
		private void Initialize()
		{
			// Add the external main group nodes to the tree.
			m_clExternalAddresses = CreateNode(ResFactory.ResourceManager.GetString("ExternalAddresses") , 0);
			Nodes.Add(m_clExternalAddresses);
			LoadExternalMainGroups();

			// Add the internal address nodes to the tree.
			m_clInternalAddresses = CreateNode(ResFactory.ResourceManager.GetString("InternalAddresses"), 1);
			Nodes.Add(m_clInternalAddresses);
			LoadInternalAddresses();
		}

		/// <summary>
		/// Erstellt einen neuen TreeNode, wenn nicht die entsprechende verwendet wird.
		/// </summary>
		/// <param name="strText">Der zum TreeNode zugeordnete Text.</param>
		/// <param name="sdwImageIndex">Der Index eines Bildes, das zur UI-Gruppenadresse zugeordnet ist.</param>
		/// <returns>Der generierte TreeNode.</returns>
		private TreeNode CreateNode(string strText, int sdwImageIndex)
		{
			return new TreeNode(strText, sdwImageIndex, sdwImageIndex);
		}

		/// <summary>
		/// Erstellt einen neuen TreeNode, wenn nicht die entsprechende verwendet wird.
		/// </summary>
		/// <param name="clGroupAddress">Das zum TreeNode zugeordnete Wert.</param>
		/// <returns>Der generierte TreeNode.</returns>
		private TreeNode CreateNode(GroupAddressBase clGroupAddress)
		{
			int sdwImageIndex = GetImageIndex(clGroupAddress);
			string strText = FormatGroupAddressText(clGroupAddress);
			TreeNode clNode = new TreeNode(strText, sdwImageIndex, sdwImageIndex);
			clNode.Tag = clGroupAddress;
			return clNode;
		}

		/// <summary>
		/// Ermittelt den Index des Images, der für die Gruppenadresse verwendet wird.
		/// </summary>
		/// <param name="clGroupAddress">Die Gruppenadresse.</param>
		/// <returns>Der Index des Images, der für die Gruppenadresse verwendet wird.</returns>
		private int GetImageIndex(GroupAddressBase clGroupAddress)
		{
			// Internal addresses always use image 2. Any other type must carry a UIImageAttribute,
			// or the indexing below throws.
			UIImageAttribute[] clArray = (UIImageAttribute[])clGroupAddress.GetType().GetCustomAttributes(typeof(UIImageAttribute), false);

			if (clGroupAddress.Internal)
				return 2;

			return (int)clArray[0].UIGroupAddressImageIndex;			
		}

		/// <summary>
		/// Fügt einen TreeNode hinzu.
		/// </summary>
		/// <param name="clParent">Der übergeordnete TreeNode.</param>
		/// <param name="clNode">Der TreeNode, der hinzugefügt werden soll.</param>
		private void AddNode(TreeNode clParent, TreeNode clNode)
		{
			if (clNode != null)
				clParent.Nodes.Add(clNode);
		}

		/// <summary>
		/// Ruft die internen Gruppenadresse des Geräts ab.
		/// </summary>
		/// <value>
		/// Die internen Gruppenadresse des Geräts..
		/// </value>
		private GroupAddresses InternalAddresses
		{
			get { return Device.InternalGroupAddresses; }
		}

		/// <summary>
		/// Ruft die externen Hauptgruppen des Geräts ab.
		/// </summary>
		/// <value>
		/// Die externen Hauptgruppen des Geräts.
		/// </value>
		private ExternalMainGroups ExternalMainGroups
		{
			get { return Device.ExternalMainGroups; }
		}

		/// <summary>
		/// Lädt alle internen Gruppenadressen des Geräts.
		/// </summary>
		private void LoadInternalAddresses()
		{
			// Add the internal group addresses.
			System.Collections.ArrayList clInternalAddresses = new System.Collections.ArrayList(InternalAddresses);
			// The copy is sorted, so the device collection keeps its own order. GroupAddress must
			// support comparison for this sort.
			clInternalAddresses.Sort();
			foreach(GroupAddress clGroupAddress in clInternalAddresses)
			{
				TreeNode clNode = CreateNode(clGroupAddress);
				AddNode(m_clInternalAddresses, clNode);
			}
		}

		/// <summary>
		/// Lädt alle externen Hauptgruppen des Geräts.
		/// </summary>
		private void LoadExternalMainGroups()
		{
			foreach(ExternalMainGroup clExternalMainGroup in ExternalMainGroups)
			{
				TreeNode clNode = CreateNode(clExternalMainGroup);
				// The dummy child makes the main group expandable before its middle groups or
				// addresses are loaded on demand.
				AddDummyChildNode(clNode);
				AddNode(m_clExternalAddresses, clNode);
			}
		}

		/// <summary>
		/// Lädt alle externen Gruppenadressen eines TreeNodes.
		/// </summary>
		/// <param name="clParent">Der TreeNode.</param>
		private void LoadExternalGroupAddresses(TreeNode clParent)
		{
			GroupAddressBase clGroupAddressBase = clParent.Tag as GroupAddressBase;

			if (clGroupAddressBase != null)
			{				
				// A single DummyNode only marks that the node can expand. It is removed before the
				// real children are added, so it never shows next to them.
				if (clParent.Nodes.Count == 1 && clParent.Nodes[0] is DummyNode)
					clParent.Nodes.RemoveAt(0);

				GroupAddressCollection clCollection = clGroupAddressBase.GroupAddressCollection;

				if (clCollection != null)
				{
					// In two-level mode the middle groups are flattened, and every address of
					// every middle group becomes a direct child of the main group node.
					if (Device.TwoLevelGroupAddresses && clGroupAddressBase is ExternalMainGroup)
					{
						foreach (ExternalMiddleGroup clMiddleGroup in clCollection)
						{
							foreach (GroupAddress clGroupAddress in clMiddleGroup.GroupAddresses)
							{
								TreeNode clNode = CreateNode(clGroupAddress);
								clParent.Nodes.Add(clNode);
							}
						}
					}
					else
					{
						foreach (GroupAddressBase clAddress in clCollection)
						{
							TreeNode clNode = CreateNode(clAddress);

							if (clAddress is ExternalMiddleGroup)
								AddDummyChildNode(clNode);

							clParent.Nodes.Add(clNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ermittelt das Objekt, das im Kontextmenü angezeigt werden soll.
		/// </summary>
		/// <param name="clNode">Der im TreeView selektierte TreeNode.</param>
		/// <returns>Das Objekt, das im Kontextmenü angezeigt werden soll.</returns>
		private ContextMenu GetContextMenuForNode(TreeNode clNode)
		{
			if (clNode == null || Device == null)
				return null;

			// A new command manager is built every time the menu opens, so the commands always act
			// on the current counts and the current node.
			m_clUICommandManager = new UICommandManager(m_clDevice != null ? m_clDevice.UndoManager : null);
			ContextMenu clContextMenu = new ContextMenu();

			AddExpandNodeCommands(m_clUICommandManager, clContextMenu, clNode);
			if (clContextMenu.MenuItems.Count > 0)
				clContextMenu.MenuItems.Add(new MenuItem("-"));

			if (clNode.Tag == null)
			{
				// Only the two root nodes have no Tag. They are told apart by the image index they
				// were created with: 0 for external and 1 for internal.
				if ((int)clNode.ImageIndex == 0)
				{
					// Add external main group commands
					if (Device.ExternalMainGroups.Count + 1 <= Device.MaxMainGroupAddress + 1)
					{
						// Main group
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMainGroup"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, m_clDevice.ExternalMainGroups, typeof(ExternalMainGroup)));
						clContextMenu.MenuItems.Add(clMenuItem);
					}

					// The "add more" item is shown only while at least two slots are free. Its
					// maximum is the number of free slots. For example, with a maximum address of
					// 31 and 30 groups, 32 - 30 = 2 can be added.
					if (Device.ExternalMainGroups.Count + 1 < Device.MaxMainGroupAddress + 1)
					{
						// One more main group
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMoreMainGroups"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, m_clDevice.ExternalMainGroups, typeof(ExternalMainGroup), Device.MaxMainGroupAddress + 1 - Device.ExternalMainGroups.Count));
						clContextMenu.MenuItems.Add(clMenuItem);
					}

				}
				else if ((int)clNode.ImageIndex == 1)
				{
					// Add internal address commands
					if (Device.InternalGroupAddresses.Count + 1 <= 254)
					{
						// Internal address
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddInternalAddress"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, m_clDevice.InternalGroupAddresses, typeof(GroupAddress)));
						clContextMenu.MenuItems.Add(clMenuItem);
					}

					if (Device.InternalGroupAddresses.Count + 1 < 254)
					{
						// One more internal address
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMoreInternalAddresses"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, m_clDevice.InternalGroupAddresses, typeof(GroupAddress), 254 - Device.InternalGroupAddresses.Count));
						clContextMenu.MenuItems.Add(clMenuItem);
					}
				}
			}
			else
			{
				if (clNode.Tag is ExternalMainGroup)
				{
					ExternalMainGroup clMainGroup = (ExternalMainGroup)clNode.Tag;

					if (Device.TwoLevelGroupAddresses)
					{
						// Calculate the number of group addresses in the external middle groups.
						int sdwGroupAddressesCount = 0;
						foreach (ExternalMiddleGroup clMiddleGroup in clMainGroup.MiddleGroups)
							sdwGroupAddressesCount += clMiddleGroup.GroupAddresses.Count;

						// Calculate the maximum number of external group addresses.
						int sdwMaxGroupAddresses = 2048;
						// Main group 0 allows one address fewer, 2047 instead of 8 * 256 = 2048,
						// which matches the reduction for complete address 0 in the middle-group
						// case.
						if (clMainGroup.Address == 0)
							sdwMaxGroupAddresses--;

						if (sdwGroupAddressesCount + 1 <= sdwMaxGroupAddresses)
						{							
							// Add a group address.
							MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddGroupAddress"));
							m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMainGroup.MiddleGroups, typeof(GroupAddress)));
							clContextMenu.MenuItems.Add(clMenuItem);
						}
						if (sdwGroupAddressesCount + 1 < sdwMaxGroupAddresses)
						{
							// Add one more group address.
							MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMoreGroupAddresses"));
							m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMainGroup.MiddleGroups, typeof(GroupAddress), sdwMaxGroupAddresses - sdwGroupAddressesCount));
							clContextMenu.MenuItems.Add(clMenuItem);
						}
					}
					else
					{
						int sdwSubGroupCount = clMainGroup.MiddleGroups.Count;
						int sdwMaxSubGroups = 8;

						if (sdwSubGroupCount + 1 <= sdwMaxSubGroups)
						{
							// Add one more sub group.
							MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMiddleGroup"));
							m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMainGroup.MiddleGroups, typeof(ExternalMiddleGroup)));
							clContextMenu.MenuItems.Add(clMenuItem);
						}
						if (sdwSubGroupCount + 1 < sdwMaxSubGroups)
						{
							// Add up to 8 sub group.
							MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMoreMiddleGroups"));
							m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMainGroup.MiddleGroups, typeof(ExternalMiddleGroup), sdwMaxSubGroups - sdwSubGroupCount));
							clContextMenu.MenuItems.Add(clMenuItem);
						}
					}
				}
				else if (clNode.Tag is ExternalMiddleGroup)
				{
					ExternalMiddleGroup clMiddleGroup = (ExternalMiddleGroup)clNode.Tag;
					int sdwGroupAddressesCount = clMiddleGroup.GroupAddresses.Count;
					int sdwMaxGroupAddresses = 256;
					// When the complete address is 0, only 255 of the 256 sub-addresses are
					// allowed.
					if (clMiddleGroup.CompleteAddress == 0)
						sdwMaxGroupAddresses--;

					if (sdwGroupAddressesCount + 1 <= sdwMaxGroupAddresses)
					{							
						// Add a group address.
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddGroupAddress"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMiddleGroup.GroupAddresses, typeof(GroupAddress)));
						clContextMenu.MenuItems.Add(clMenuItem);
					}
					if (sdwGroupAddressesCount + 1 < sdwMaxGroupAddresses)
					{
						// Add one more group address.
						MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_AddMoreGroupAddresses"));
						m_clUICommandManager.RegisterCommand(clMenuItem, new AddNewCommand(this, clMiddleGroup.GroupAddresses, typeof(GroupAddress), sdwMaxGroupAddresses - sdwGroupAddressesCount));
						clContextMenu.MenuItems.Add(clMenuItem);
					}
				}

				if (clNode.Tag is GroupAddressBase)
				{
					// Delete the node
					MenuItem clMenuItem = new MenuItem(ResFactory.ResourceManager.GetString("ContextMenu_Delete"));
					m_clUICommandManager.RegisterCommand(clMenuItem, new DeleteGroupAddressCommand(this, (GroupAddressBase)clNode.Tag));
					clContextMenu.MenuItems.Add(clMenuItem);
				}
			}

			return clContextMenu;
		}

		#endregion Initialization

		#region Events

		/// <summary>
		/// Tritt ein, wenn die Maustaste gedrückt wurde.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="e">Die Ereignis-Argumente.</param>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode clNode = GetNodeAt(e.X, e.Y);
				// A right-click also selects the node under the cursor, so the context menu and
				// SelectionChanged refer to that node.
				SelectedNode = clNode;

				if (clNode != null)
					ContextMenu = GetContextMenuForNode(clNode);
				else
					ContextMenu = null;
			}
		}

		/// <summary>
		/// Tritt ein, wenn sich die ausgewählte Gruppenadresse geaendert hat.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="e">Die Ereignis-Argumente.</param>
		private void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
				ContextMenu = GetContextMenuForNode(e.Node);
			else
				ContextMenu = null;
	
			FireSelectionChanged(e.Node);
		}

		/// <summary>
		/// Tritt ein, wenn der Fokus auf dieses Control gesetzt wurde.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="e">Die Ereignis-Argumente.</param>
		private void OnGotFocus(object sender, EventArgs e)
		{
			// Raising the event again on focus lets listeners take over this tree's selection when
			// the user returns to it.
			if (SelectedNode != null)
				FireSelectionChanged(SelectedNode);
		}

		#endregion Events
		
		#region Helper methods

		/// <summary>
		/// Ruft das OnSelectionChanged-Ereignis auf.
		/// </summary>
		/// <param name="clNode">Der selektierten TreeNode.</param>
		private void FireSelectionChanged(TreeNode clNode)
		{
			// Root nodes have no GroupAddressBase tag, so subscribers may receive a null address.
			GroupAddressBase clGroupAddressBase = clNode.Tag as GroupAddressBase;

			if (m_clOnSelectionChanged != null)
				m_clOnSelectionChanged(this, new SelectionChangedEventArgs(clGroupAddressBase));
		}

		#endregion

		#region TreeViewEx Overrides
		
		/// <summary>
		/// Initialisiert alle Daten, die erst verwendet werden, wenn der TreeView angezeigt werden soll.
		/// </summary>
		/// <param name="clNode">Der selektierten TreeNode.</param>
		protected override void DelayedPopulateChildren(TreeNode clNode)
		{
			GroupAddressBase clGroupAddressBase = clNode.Tag as GroupAddressBase;

			if (clGroupAddressBase is ExternalMainGroup || clGroupAddressBase is ExternalMiddleGroup)
				LoadExternalGroupAddresses(clNode);
		}

		/// <summary>
		/// Wird aufgerufen, wenn ein TreeNode "gedraggt" werden soll.
		/// </summary>
		/// <param name="e">Die Ereignis-Argumente.</param>
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);

			// Support only group addresses.
			DragDropEffects enEffect = DragDropEffects.None;
			// Only GroupAddress nodes can be dragged, and only as a link. Groups and root nodes
			// start no drag.
			object clFrom = ((TreeNode)e.Item).Tag;
			object clData = null;

			if (clFrom is GroupAddress)
			{
				enEffect = DragDropEffects.Link;
				clData = clFrom;
			}

			if (clData != null && enEffect != DragDropEffects.None)
				DoDragDrop(clData, enEffect);
		}

		/// <summary>
		/// Ermittelt, welche Effekte unterstützt werden.
		/// </summary>
		/// <param name="e">Die Argumente eines DragEvents.</param>
		/// <returns>Die Information, die die verschiedenen Effekte beinhaltet.</returns>
		private DropInfo GetPossibleDropEffects(DragEventArgs e)
		{
			DropInfo clDropInfo;

			clDropInfo.m_enPossibleDropEffects = DragDropEffects.None;
			clDropInfo.m_enDefaultDropEffect = DragDropEffects.None;
			clDropInfo.m_clDropTarget = null;
			clDropInfo.m_clDropInsertBefore = null;

			// Find the target node.
			Point clCursorPosition = new Point(e.X, e.Y);
			Point clTreePosition = PointToClient(clCursorPosition);
			TreeNode clDest = GetNodeAt(clTreePosition);

			if ((e.AllowedEffect & DragDropEffects.Link) == (DragDropEffects.Link)
				&& e.Data.GetDataPresent(typeof(CommunicationObject)))
			{
				CommunicationObject clCommunicationObject = (CommunicationObject)e.Data.GetData(typeof(CommunicationObject));
				if (clDest != null)
				{
					if (clDest.Tag is GroupAddress)
					{
						GroupAddress clDestGroupAddress = (GroupAddress)clDest.Tag;

						// Only link communication object without error.
						if (clCommunicationObject.Internal == clDestGroupAddress.Internal 
							&& (clDestGroupAddress.Length == clCommunicationObject.Length || clDestGroupAddress.Length == CommunicationObjectLength.SizeUnknown)
							&& Array.IndexOf(clCommunicationObject.GroupAddresses, clDestGroupAddress) < 0)
						{
							clDropInfo.m_enPossibleDropEffects = DragDropEffects.Link;
							clDropInfo.m_enDefaultDropEffect = DragDropEffects.Link;
							clDropInfo.m_clDropTarget = clDest;
						}
					}
				}
			}				
				
			return clDropInfo;
		}

		/// <summary>
		/// Wird aufgerufen, wenn ein DragOver-Event aufgetreten ist.
		/// </summary>
		/// <param name="e">DragEventArgs.</param>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			DragScroll(e);
			DragAutoExpand(e);

			DropInfo clDropInfo = GetPossibleDropEffects(e);
			e.Effect = clDropInfo.m_enDefaultDropEffect;
			if (e.Effect != DragDropEffects.None)
				DropTarget = clDropInfo.m_clDropTarget;
			else
				DropTarget = null;
		}

		/// <summary>
		/// Wird aufgerufen, wenn ein DragDrop-Event aufgetreten ist.
		/// </summary>
		/// <param name="e">DragEventArgs.</param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);

			// Find the target node.
			TreeNode clTarget = DropTarget;
			if (clTarget == null)
			{
				Point clCursorPosition = new Point(e.X, e.Y);
				Point clTreePosition = PointToClient(clCursorPosition);
				clTarget = GetNodeAt(clTreePosition);
			}
			
			DragEnd();

			// Ok, we can do it
			if (clTarget != null)
			{
				// Get the list of drop effect
				DropInfo clDropInfo = GetPossibleDropEffects(e);

				// Check if we have to ask the user which effect should be executed.
				if (RightDrag)
					e.Effect = SelectDropEffect(e, clDropInfo);

				// Drop the given data onto the tree node.
				if (e.Effect == DragDropEffects.Link && e.Data.GetDataPresent(typeof(CommunicationObject)))
				{
					CommunicationObject clCommunicationObject = (CommunicationObject)e.Data.GetData(typeof(CommunicationObject));

					if (clTarget.Tag is GroupAddress)
					{
						GroupAddress clDestGroupAddress = (GroupAddress)clTarget.Tag;

						clCommunicationObject.AddGroupAddress(clDestGroupAddress);
					}
				}
			}
		}

		/// <summary>
		/// Tritt ein, wenn das Drag&Drop beendet werden soll.
		/// </summary>
		/// <param name="e">Ereignis-Argumente.</param>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			DragEnd();
		}

		#endregion

		#region Device events
		
		/// <summary>
		/// Tritt ein, wenn eine Gruppenadresse dem Gerät hinzugefügt wurde.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="args">Die Ereignis-Argumente.</param>
		private void OnChildGroupAddressAdded(object sender, Device.ChildGroupAddressEventArgs args)
		{
			// Check if node already added.
			TreeNode clNode = FindTreeNode(args.Child);
			if (clNode == null)
			{
				// Get the correct parent node.
				TreeNode clParent = null;

				if (args.Child.Internal)
					clParent = m_clInternalAddresses;
				else if (args.Child is ExternalMainGroup)
					clParent = m_clExternalAddresses;
				else if (args.Child is ExternalMiddleGroup)
				{
					// In two-level mode middle groups have no node of their own, because their
					// addresses hang directly under the main group, so nothing is added here.
					if (Device.TwoLevelGroupAddresses)
						return;
					clParent = FindTreeNode((GroupAddressBase)((ExternalMiddleGroup)args.Child).Parent);
				}
				else
				{
					// In two-level mode an external address belongs under the main group, which is
					// the parent of its middle group. Otherwise it belongs under the middle group
					// node.
					if (Device.TwoLevelGroupAddresses)
						clParent = FindTreeNode((GroupAddressBase)((GroupAddress)args.Child).ParentMiddleGroup.Parent);
					else
						clParent = FindTreeNode((GroupAddressBase)((GroupAddress)args.Child).ParentMiddleGroup);
				}

				// Create the new node if not already exist.
				if (clParent != null)
				{
					// Expand the parent node so that the node is generated.
					clParent.Expand();

					clNode = FindTreeNode(args.Child);
					if (clNode == null)
					{
						// Create only group addresses
						clNode = CreateNode(args.Child);
						AddNode(clParent, clNode);

						if (m_clSelectedTwoLevelGroupAddressDeleted == args.Child)
						{
							// The tick difference is measured in 100-nanosecond units, so 1000000
							// ticks is one second. Only a re-add within that second, for instance
							// a delete followed by an add when an address is moved, restores the
							// selection.
							if (DateTime.Now.Ticks - m_lSelectedTwoLevelGroupAddressDeleted < 1000000)
								SelectedNode = clNode;
						}
					}
				}
			}
			
			// This is cleared on every add, matching or not, so a pending reselection applies only
			// to the first add after the delete.
			m_clSelectedTwoLevelGroupAddressDeleted = null;
		}

		/// <summary>
		/// Tritt ein, wenn eine Gruppenadresse vom Gerät gelöscht wurde.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="args">Die Ereignis-Argumente.</param>
		private void OnChildGroupAddressDeleted(object sender, Device.ChildGroupAddressEventArgs args)
		{
			// Delete the treenode
			TreeNode clNode = FindTreeNode(args.Child);
			if (clNode != null && clNode.Parent != null)
			{
				// The node and the time are remembered only for external addresses in two-level
				// mode, where an address is shown directly under its main group and is removed and
				// added again when it changes.
				if (Device.TwoLevelGroupAddresses && args.Child is GroupAddress && !args.Child.Internal)
				{
					m_clSelectedTwoLevelGroupAddressDeleted = ((GroupAddress)args.Child);
					m_lSelectedTwoLevelGroupAddressDeleted = DateTime.Now.Ticks;
				}

				clNode.Parent.Nodes.Remove(clNode);
			}
		}

		/// <summary>
		/// Tritt ein, wenn eine Propertie einer Gruppenadresse vom Gerät geändert wurde.
		/// </summary>
		/// <param name="sender">Die Quelle des Ereignisses.</param>
		/// <param name="args">Die Ereignis-Argumente.</param>
		private void OnGroupAddressPropertyChanged(object sender, Device.GroupAddressPropertyChangedEventArgs args)
		{
			// Any property change cancels a pending reselection, so only an add that directly
			// follows the delete can restore the selection.
			m_clSelectedTwoLevelGroupAddressDeleted = null;

			if (sender is Device)
			{
				GroupAddressBase clGroupAddress = args.GroupAddress;
				TreeNode clNode = FindTreeNode(clGroupAddress);

				if (clNode != null)
				{
					if (args.Property == "Name" || args.Property == "Address" || args.Property == "AddressForUser")
					{
						// Update the name of the node.
						clNode.Text = GroupAddressTreeControl.FormatGroupAddressText(clGroupAddress);
					}
				}
			}
		}

		private void OnRootReplaced(object sender, EventArgs e)
		{
			Nodes.Clear();
			// The whole tree is rebuilt from the device. Any expansion and the selection are lost.
			Initialize();
		}

		#endregion

		#region Implementation of classes
		
		/// <summary>
		/// Fügt eine neue Gruppenadresse zur entsprechende Sammlung hinzu.
		/// </summary>
		public class AddNewCommand : UICommand
		{
			/// <summary>
			/// Das UI-Control.
			/// </summary>
			private GroupAddressTreeControl m_clControl;

			/// <summary>
			/// Der übergeordnete Parameter zur Gruppenadresse.
			/// </summary>
			private GroupAddressCollection m_clParent;

			/// <summary>
			/// Der Typ der Gruppenadresse.
			/// </summary>
			private Type m_clType;

			/// <summary>
			/// Gibt an, ob eine Anzahl von hinzuzufügenden Gruppenadressen abgefragt werden soll.
			/// </summary>
			private bool m_boPromptForNumber;

			/// <summary>
			/// Die maximale Anzahl hinzuzufügender Gruppenadressen.
			/// </summary>
			private int m_sdwMaximumNumber;

			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="AddNewCommand" />-Klasse.
			/// </summary>
			/// <param name="clControl">Der Control, in dem das Element hinzugefügt werden soll.</param>
			/// <param name="clParent">Der übergeordnete Ordner/Store.</param>
			/// <param name="clType">Der Typ des hinzuzufügenden Objekts.</param>
			public AddNewCommand(GroupAddressTreeControl clControl, GroupAddressCollection clParent, Type clType)
			{
				m_clControl = clControl;
				m_clParent = clParent;
				m_clType = clType;
				m_boPromptForNumber = false;
				m_sdwMaximumNumber = -1;
			}

			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="AddNewCommand" />-Klasse.
			/// </summary>
			/// <param name="clControl">Der Control, in dem das Element hinzugefügt werden soll.</param>
			/// <param name="clParent">Der übergeordnete Ordner/Store.</param>
			/// <param name="clType">Der Typ des hinzuzufügenden Objekts.</param>
			/// <param name="sdwMaximumNumber">Maximum number of elements to add at once.</param>
			public AddNewCommand(GroupAddressTreeControl clControl, GroupAddressCollection clParent, Type clType, int sdwMaximumNumber)
			{
				m_clControl = clControl;
				m_clParent = clParent;
				m_clType = clType;
				m_boPromptForNumber = true;
				m_sdwMaximumNumber = sdwMaximumNumber;
			}

			/// <summary>
			/// Führt das Kommando aus.
			/// </summary>
			/// <param name="owner">Das Dialog-Fenster, auf deen Grundlage die Benutzeroberfläche angezeigt wird.</param>
			public override void Execute(IWin32Window owner)
			{
				// Without a prompt exactly one element is added. A cancelled dialog or a count of
				// 0 returns before the wait cursor is set.
				uint sdwNumber = 1;

				if (m_boPromptForNumber)
				{
					ElementNumberDialog clDialog = new ElementNumberDialog(Element.GetLocalizedElementTypeName(m_clType));
					// A maximum of 0 or less, including the -1 from the constructor without a
					// maximum, leaves the dialog limit unchanged.
					if (m_sdwMaximumNumber > 0)
						clDialog.MaximumNumber = (uint)m_sdwMaximumNumber;
					if (clDialog.ShowDialog() == DialogResult.OK)
						sdwNumber = clDialog.Number;
					else
						sdwNumber = 0;

					if (sdwNumber == 0)
						return;
				}

				System.Resources.ResourceManager clResources = ResFactory.ResourceManager;
				Cursor clHold = Cursor.Current;

				Cursor.Current = Cursors.WaitCursor;

				try
				{
					for (uint sdwI = 0; sdwI < sdwNumber; sdwI++)
					{
						GroupAddressBase clNewItem = null;
						if (m_clType == typeof(GroupAddress))
						{
							// Create a group address on the correct level.
							if (m_clParent is ExternalMiddleGroups)
							{
								// In two-level mode the first middle group (0 to 7) with a free
								// address is used, and a missing middle group is created on the
								// way. An ArgumentOutOfRangeException from GetNextFreeAddress
								// means the group is full, so the next one is tried.
								for (ushort swMiddleGroup = 0; swMiddleGroup < 8; swMiddleGroup++)
								{
									ExternalMiddleGroup clMiddleGroup = ((ExternalMiddleGroups)m_clParent).FindByAddress(swMiddleGroup);
									if (clMiddleGroup == null)
									{
										clMiddleGroup = new ExternalMiddleGroup(swMiddleGroup);
										((ExternalMiddleGroups)m_clParent).Add(clMiddleGroup);
									}

									try
									{
										ushort swGroupAddress = clMiddleGroup.GroupAddresses.GetNextFreeAddress();
										// This runs only when the loop found a free slot. If all
										// eight middle groups are full, clNewItem stays null and
										// this iteration adds nothing.
										GroupAddress clGroupAddress = new GroupAddress(swGroupAddress, false);
										// The displayed number is a flat index across middle
										// groups. For example, middle group 2 with address 5 gives
										// 256 * 2 + 5 = 517.
										clGroupAddress.Name = string.Format("{0} {1}", clResources.GetString("GroupAddress_GroupAddress"), 256 * swMiddleGroup + swGroupAddress);
										clMiddleGroup.GroupAddresses.Add(clGroupAddress);
										clNewItem = clGroupAddress;
										break;
									}
									catch (ArgumentOutOfRangeException) 
									{
									}
								}
							}
							else if (!((GroupAddresses)m_clParent).Internal)
							{
								ushort swGroupAddress = ((GroupAddresses)m_clParent).GetNextFreeAddress();
								GroupAddress clGroupAddress = new GroupAddress(swGroupAddress, false);
								clGroupAddress.Name = string.Format("{0} {1}", clResources.GetString("GroupAddress_GroupAddress"), swGroupAddress);
								((GroupAddresses)m_clParent).Add(clGroupAddress);
								clNewItem = clGroupAddress;
							}
							else
							{
								// Internal addresses take the next free number from the device's
								// internal collection, not from m_clParent.
								ushort swInternalAddress = m_clControl.Device.InternalGroupAddresses.GetNextFreeNumber();
								GroupAddress clGroupAddress = new GroupAddress(swInternalAddress, true);
								clGroupAddress.Name = string.Format("{0} {1}", clResources.GetString("GroupAddress_InternalAddress"), swInternalAddress);
								m_clControl.Device.InternalGroupAddresses.Add(clGroupAddress);
								clNewItem = clGroupAddress;
							}
						}
						else if (m_clType == typeof(ExternalMiddleGroup))
						{
							ushort swMiddleGroup = ((ExternalMiddleGroups)m_clParent).GetNextFreeAddress();
							ExternalMiddleGroup clMiddleGroup = new ExternalMiddleGroup(swMiddleGroup);
							clMiddleGroup.Name = string.Format("{0} {1}", clResources.GetString("GroupAddress_MiddleGroup"), swMiddleGroup);
							((ExternalMiddleGroups)m_clParent).Add(clMiddleGroup);
							clNewItem = clMiddleGroup;
						}
						else if (m_clType == typeof(ExternalMainGroup))
						{
							ushort swMainGroup = ((ExternalMainGroups)m_clParent).GetNextFreeAddress();
							ExternalMainGroup clMainGroup = new ExternalMainGroup(swMainGroup);
							clMainGroup.Name = string.Format("{0} {1}", clResources.GetString("GroupAddress_MainGroup"), swMainGroup);
							((ExternalMainGroups)m_clParent).Add(clMainGroup);
							clNewItem = clMainGroup;
						}

						if (clNewItem != null)
						{
							// The node exists only if the parent branch is loaded. Otherwise
							// nothing is selected.
							TreeNode clTreeNode = m_clControl.FindTreeNode(clNewItem);
							if (clTreeNode != null)
							{
								clTreeNode.EnsureVisible();
								m_clControl.SelectedNode = clTreeNode;
							}
						}
					}
				}
				finally
				{
					// The previous cursor is restored even when adding throws.
					if (clHold != null)
						Cursor.Current = clHold;
				}
			}

			/// <summary>
			/// Ruft ab, ob für das Kommando ein übergeordneter UndoUnit benötigt wird.
			/// </summary>
			/// <returns>Wenn das Kommando einen übergeordneten UndoUnit benötigt, so ist der Rückgabewert true, ansonsten false.</returns>
			public override bool NeedsParentUndoUnit()
			{
				return true;
			}

			/// <summary>
			/// Ruft den übergeordneten Store/Ordner ab.
			/// </summary>
			/// <value>
			/// The übergeordnete store/folder.
			/// </value>
			public GroupAddressCollection Parent
			{
				get { return m_clParent; }
			}
			
			/// <summary>
			/// Ruft den Typ des hinzuzufügenden Objekts ab.
			/// </summary>
			/// <value>
			/// Der Typ des hinzuzufügenden Objekts.
			/// </value>
			public Type Type
			{
				get { return m_clType; }
			}
		}
		
		/// <summary>
		/// Entfernt alle aktuell ausgewählte Gruppenadresse aus ihrem Parent-Ordner.
		/// </summary>
		public class DeleteGroupAddressCommand : UICommand
		{
			/// <summary>
			/// Das UI-Control.
			/// </summary>
			private GroupAddressTreeControl m_clControl;

			/// <summary>
			/// Die zu entfernende Gruppenadresse.
			/// </summary>
			private GroupAddressBase m_clGroupAddress;			
			
			/// <summary>
			/// Initialisiert eine neue Instanz der <see cref="DeleteGroupAddressCommand" />-Klasse.
			/// </summary>
			/// <param name="clControl">Der Control, in dem das Element gelöscht werden soll.</param>
			/// <param name="clGroupAddress">Die aktuell ausgewählte Gruppenadresse.</param>
			public DeleteGroupAddressCommand(GroupAddressTreeControl clControl, GroupAddressBase clGroupAddress)
			{
				m_clControl = clControl;
				m_clGroupAddress = clGroupAddress;
			}

			/// <summary>
			/// Führt das Kommando aus.
			/// </summary>
			/// <param name="owner">Das Dialog-Fenster, auf deen Grundlage die Benutzeroberfläche angezeigt wird.</param>
			public override void Execute(IWin32Window owner) 
			{
				// Read-only addresses raise an InvalidOperationException with a localized message
				// instead of being removed.
				if (m_clGroupAddress.ReadOnly)
					throw new InvalidOperationException(ResFactory.ResourceManager.GetString("Message_GroupAddressReadonly"));

				// An element without a parent collection is left as it is. Removing it from the
				// collection triggers the device's delete event, which then removes the tree node.
				if (m_clGroupAddress.ParentGroupAddressCollection != null)
					m_clGroupAddress.ParentGroupAddressCollection.RemoveGroupAddressBase(m_clGroupAddress);
			}
			
			/// <summary>
			/// Ruft ab, ob für das Kommando ein Parent-UndoUnit benötigt wird.
			/// </summary>
			/// <returns>
			/// Wenn das Kommando einen Parent-UndoUnit benötigt, so ist der Rückgabewert true, 
			/// ansonsten false.
			/// </returns>
			public override bool NeedsParentUndoUnit()
			{
				return true;
			}
		}

		#endregion
	}
}
