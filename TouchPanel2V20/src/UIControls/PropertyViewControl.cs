/*
 * Extends the Windows Forms property grid into an editor for the selected device element,
 * communication object or group address. Setting Device subscribes the grid to the device's change
 * events, so the view refreshes when the shown object changes or the root is replaced. Selecting a
 * grid item picks one of two context menus: a reset menu for plain properties, or a
 * delete/set-sending menu for properties that link a communication object to a group address.
 * Before either menu appears, a shared Popup handler enables or disables its items. A custom
 * IUIService is injected by reflection into the internal grid view, so the grid's error dialogs
 * are rewritten into range messages and shown through ShowInvalidMessage. GetAllEntriesAsText also
 * reads the internal grid view by reflection and exports its entries as tab-separated text.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;

using System.Drawing.Design;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;

using Ixlavik.TouchPanel2V20.BusinessLogic;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class PropertyViewControl : System.Windows.Forms.PropertyGrid
	{
		#region members

		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stored by UpdateServiceProvider in the internal grid view's private provider field. It
        /// answers only IUIService requests, and it answers them with m_clUIService.
        /// </summary>
        private IServiceProvider m_clServiceProvider;

        /// <summary>
        /// The device whose change events keep the view current. It is changed only through the
        /// Device setter, which moves the event subscriptions along with it.
        /// </summary>
        private Device m_clDevice;

        /// <summary>
        /// Attached for ordinary properties. Its single item resets the selected property to its
        /// default.
        /// </summary>
        private ContextMenu m_clPropertyContextMenu;
        private MenuItem m_clResetValueMenuItem;

        /// <summary>
        /// Attached for properties that link a communication object and a group address.
        /// OnSelectedGridItemChanged switches between this menu and the property menu.
        /// </summary>
        private ContextMenu m_clAssociationContextMenu;
        private MenuItem m_clDeleteAssociationMenuItem;
        private MenuItem m_clSetSendingAssociationMenuItem;

        /// <summary>
        /// Returned both by the GetService override and by the injected ServiceProvider. Requests
        /// made to the grid and requests made to its internal view therefore reach the same
        /// UIService instance.
        /// </summary>
        private IUIService m_clUIService;

        /// <summary>
        /// Set when the selected objects change and cleared at the first grid item selected
        /// afterwards. The category collapsing in OnSelectedGridItemChanged therefore runs once per
        /// newly shown object, not on every click on a row.
        /// </summary>
        private bool m_boInitNewObject;

		#endregion // members

		#region construction/destruction

        /// <summary>
        /// The services are built before anything else. UpdateServiceProvider stores
        /// m_clServiceProvider in the internal grid view, so that provider must already exist. The
        /// provider hands out m_clUIService, so that must exist as well.
        /// </summary>
        public PropertyViewControl()
		{
			// This call is required by the Windows.Forms design designer.
			InitializeComponent();

            // init service provider
            m_clServiceProvider = new ServiceProvider( this );

            // init ui service
            m_clUIService = new UIService( this );

            // update service provider for internal ui services
            UpdateServiceProvider();

            m_boInitNewObject = false;

            // init context menu
            m_clPropertyContextMenu = new ContextMenu();

            // Menu captions are loaded through the resource manager, so their text follows
            // whatever resources are loaded.
            m_clResetValueMenuItem = new MenuItem( ResFactory.ResourceManager.GetString( "ContextMenu_ResetValue" ) );
            m_clPropertyContextMenu.MenuItems.Add( m_clResetValueMenuItem );

            // Both menus share OnContextMenuPopup, which tells them apart by the sender and sets
            // the enabled state of the items just before the menu opens.
            m_clPropertyContextMenu.Popup += new EventHandler(OnContextMenuPopup);
            m_clResetValueMenuItem.Click += new EventHandler(OnResetValue);

            // init association context menu
            m_clAssociationContextMenu = new System.Windows.Forms.ContextMenu();

            m_clDeleteAssociationMenuItem = new MenuItem( ResFactory.ResourceManager.GetString( "ContextMenu_Delete" ) );
            m_clAssociationContextMenu.MenuItems.Add( m_clDeleteAssociationMenuItem );

            m_clSetSendingAssociationMenuItem = new MenuItem( ResFactory.ResourceManager.GetString( "ContextMenu_SetSending" ) );
            m_clAssociationContextMenu.MenuItems.Add( m_clSetSendingAssociationMenuItem );

            m_clAssociationContextMenu.Popup += new EventHandler(OnContextMenuPopup);
            m_clDeleteAssociationMenuItem.Click += new EventHandler(OnDeleteAssociation);
            m_clSetSendingAssociationMenuItem.Click += new EventHandler(OnSetSendingAssociation);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose( bool disposing )
		{
            // Only the designer components container is released here. The device event
            // subscriptions made by the Device setter stay in place until Device is assigned
            // again.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }

			base.Dispose( disposing );
		}

		#endregion // construction/destruction

		#region component designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Dock = System.Windows.Forms.DockStyle.Fill;

			this.PropertySort = System.Windows.Forms.PropertySort.Categorized;

            this.ToolbarVisible = false;
        }
		#endregion component designer generated code

        #region public object model

        /// <summary>
        /// Assigning moves all five event subscriptions from the old device to the new one, and
        /// assigning null only detaches. Assigning the same device again first unsubscribes and
        /// then resubscribes, so no handler is ever attached twice.
        /// </summary>
        public Device Device
        {
            get
            {
                return m_clDevice;
            }
            set
            {
                // Removal works with freshly created delegates because delegate equality compares
                // the target and the method, not the delegate instance.
                if( m_clDevice != null )
                {
                    // Unsubscribe from device events
                    m_clDevice.OnElementPropertyChanged -= new Device.ElementPropertyChangedEventHandler(OnElementPropertyChanged);
                    m_clDevice.OnCommunicationObjectPropertyChanged -= new Device.CommunicationObjectPropertyChangedEventHandler(OnCommunicationObjectPropertyChanged);
                    m_clDevice.OnGroupAddressPropertyChanged -= new Device.GroupAddressPropertyChangedEventHandler(OnGroupAddressPropertyChanged);
                    m_clDevice.OnElementPropertyVisibilityChanged -= new Device.ElementPropertyVisibilityChangedEventHandler(OnElementPropertyVisibilityChanged);
                    m_clDevice.OnRootReplaced -= new EventHandler(OnRootReplaced);

                    // deregister
                    m_clDevice = null;
                }

                if( value != null )
                {
                    // register
                    m_clDevice = value;

                    // Subscribe for device events
                    m_clDevice.OnElementPropertyChanged += new Device.ElementPropertyChangedEventHandler(OnElementPropertyChanged);
                    m_clDevice.OnCommunicationObjectPropertyChanged += new Device.CommunicationObjectPropertyChangedEventHandler(OnCommunicationObjectPropertyChanged);
                    m_clDevice.OnGroupAddressPropertyChanged += new Device.GroupAddressPropertyChangedEventHandler(OnGroupAddressPropertyChanged);
                    m_clDevice.OnElementPropertyVisibilityChanged += new Device.ElementPropertyVisibilityChangedEventHandler(OnElementPropertyVisibilityChanged);
                    m_clDevice.OnRootReplaced += new EventHandler(OnRootReplaced);
                }
            }
        }

        /// <summary>
        /// Raised from OnSelectedGridItemChanged on every change of the selected grid item.
        /// </summary>
        public delegate void SelectionChangedEventHandler( object sender, SelectionChangedEventArgs args );

        /// <summary>
        /// Carries the shown object and the descriptor of the selected property. The descriptor is
        /// null when no grid item is selected or when the selected item has no descriptor, such as
        /// a category row.
        /// </summary>
        public class SelectionChangedEventArgs : EventArgs
        {
            private object m_clObject;
            private PropertyDescriptor m_clProperty;

            public SelectionChangedEventArgs( object clObject, PropertyDescriptor clProperty )
            {
                m_clObject = clObject;
                m_clProperty = clProperty;
            }

            public object Object
            {
                get
                {
                    return m_clObject;
                }
            }

            public PropertyDescriptor Property
            {
                get
                {
                    return m_clProperty;
                }
            }
        };

		// event declaration if clients need to know if selection changes
		private event SelectionChangedEventHandler m_evSelectionChanged;

		// thread safe event accessors
		public event SelectionChangedEventHandler SelectionChanged
		{
			// Lock-free add: the current list is read, a combined delegate is built, and the
			// result is published only if the field still holds the list that was read. If another
			// thread changed the field meanwhile, CompareExchange returns the newer list and the
			// loop retries with it.
			add 
			{
				SelectionChangedEventHandler clCurrent, clExpected;
				clCurrent = m_evSelectionChanged;
				do
				{
					clExpected = clCurrent;
					SelectionChangedEventHandler clNew = (SelectionChangedEventHandler) Delegate.Combine( clExpected, value );
					clCurrent = Interlocked.CompareExchange( ref m_evSelectionChanged, clNew, clExpected );
				}
				while ( clCurrent != clExpected );
			}
			// Uses the same compare-and-swap loop as add, with Delegate.Remove. Removing a handler
			// that is not in the list leaves the list unchanged, and the loop ends after one pass.
			remove 
			{
				SelectionChangedEventHandler clCurrent, clExpected;
				clCurrent = m_evSelectionChanged;
				do
				{
					clExpected = clCurrent;
					SelectionChangedEventHandler clNew = (SelectionChangedEventHandler) Delegate.Remove( clExpected, value );
					clCurrent = Interlocked.CompareExchange( ref m_evSelectionChanged, clNew, clExpected );
				}
				while ( clCurrent != clExpected );
			}
		}

        private void OnContextMenuPopup(object sender, EventArgs args)
        {
            GridItem clGridItem = this.SelectedGridItem;
            PropertyDescriptor clProperty = clGridItem != null ? clGridItem.PropertyDescriptor : null;

            if( sender == m_clPropertyContextMenu )
            {
                if( clProperty != null )
                {
                    // A non-null DefaultValue takes precedence, and Reset is enabled only while
                    // the current value differs from it. Example: with a default of 10, a current
                    // value of 10 disables the item and a current value of 12 enables it.
                    DefaultValueAttribute clDefaultValueAttribute = clProperty.Attributes[ typeof( DefaultValueAttribute ) ] as DefaultValueAttribute;
                    if( clDefaultValueAttribute != null &&
                        clDefaultValueAttribute.Value != null )
                    {
                        object clTempObject = clProperty.GetValue( this.SelectedObject );

                        m_clResetValueMenuItem.Enabled = !Object.Equals( clTempObject, clDefaultValueAttribute.Value );
                    }
                    else if( clProperty.CanResetValue( this.SelectedObject ) )
                    {
                        // Reached only for a property without a non-null DefaultValue whose
                        // descriptor reports, through CanResetValue, that a reset is possible.
                        m_clResetValueMenuItem.Enabled = true;
                    }
                    else
                    {
                        m_clResetValueMenuItem.Enabled = false;
                    }
                }
                else
                {
                    // A selected row without a property descriptor, such as a category heading,
                    // has nothing to reset.
                    m_clResetValueMenuItem.Enabled = false;
                }
            }
            else if( sender == m_clAssociationContextMenu )
            {
                // OnSelectedGridItemChanged attaches this menu only while the selected item has a
                // descriptor that links the two types, so the descriptor is read here without a
                // check.
                object clTempObject = clProperty.GetValue( this.SelectedObject );

                CommunicationObject clCommunicationObject = null;
                GroupAddress clGroupAddress = null;

                // The pair is resolved from either side. A GroupAddress value means the shown
                // object is the communication object, and a CommunicationObject value means the
                // shown object is the group address. Any other value, including null, matches
                // neither case and leaves both references null.
                if( clTempObject is GroupAddress )
                {
                    clCommunicationObject = (CommunicationObject) this.SelectedObject;
                    clGroupAddress = (GroupAddress) clTempObject;
                }
                else if( clTempObject is CommunicationObject )
                {
                    clCommunicationObject = (CommunicationObject) clTempObject;
                    clGroupAddress = (GroupAddress) this.SelectedObject;
                }

                // Delete needs both ends of the link. Set-sending is enabled only when the shown
                // object is the communication object and the row holds a group address.
                m_clDeleteAssociationMenuItem.Enabled = ( clGroupAddress != null && clCommunicationObject != null );
                m_clSetSendingAssociationMenuItem.Enabled = ( clTempObject is GroupAddress && clCommunicationObject != null );
            }
        }

        /// <summary>
        /// Applies the same rules, in the same order, as the popup handler: a non-null DefaultValue
        /// is written first, and otherwise ResetValue is called.
        /// </summary>
        private void OnResetValue(object sender, EventArgs args)
        {
            GridItem clGridItem = this.SelectedGridItem;
            if( clGridItem == null )
            {
                return;
            }

            PropertyDescriptor clProperty = clGridItem.PropertyDescriptor;
            Debug.Assert( clProperty != null );

            DefaultValueAttribute clDefaultValueAttribute = clProperty.Attributes[ typeof( DefaultValueAttribute ) ] as DefaultValueAttribute;
            if( clDefaultValueAttribute != null &&
                clDefaultValueAttribute.Value != null )
            {
                // The default is written through the descriptor, which is the same path the grid
                // uses for ordinary edits.
                clProperty.SetValue( this.SelectedObject, clDefaultValueAttribute.Value );
            }
            else if( clProperty.CanResetValue( this.SelectedObject ) )
            {
                clProperty.ResetValue( this.SelectedObject );
            }
            else
            {
                // The popup handler disables the item for this case, so this branch is reached
                // only if that check and this one disagree.
                Debug.Assert( false );
            }
        }

        /// <summary>
        /// Removes the link between the communication object and the group address, from whichever
        /// side is shown, and then redraws the grid.
        /// </summary>
        private void OnDeleteAssociation(object sender, EventArgs args)
        {
            GridItem clGridItem = this.SelectedGridItem;
            Debug.Assert( clGridItem != null );

            PropertyDescriptor clProperty = clGridItem.PropertyDescriptor;
            object clTempObject = clProperty.GetValue( this.SelectedObject );

            CommunicationObject clCommunicationObject = null;
            GroupAddress clGroupAddress = null;

            if( clTempObject is GroupAddress )
            {
                clCommunicationObject = (CommunicationObject) this.SelectedObject;
                clGroupAddress = (GroupAddress) clTempObject;
            }
            else if( clTempObject is CommunicationObject )
            {
                clCommunicationObject = (CommunicationObject) clTempObject;
                clGroupAddress = (GroupAddress) this.SelectedObject;
            }

            // A value of any other type leaves both references null, and the click then does
            // nothing.
            if( clCommunicationObject != null &&
                clGroupAddress != null )
            {
                clCommunicationObject.RemoveGroupAddress( clGroupAddress );

                // Refresh reads the property values again, so the removed link disappears from the
                // view.
                this.Refresh();
            }
        }

        /// <summary>
        /// Moves the chosen group address by removing it and adding it back with the flag set to
        /// true. Nothing happens when that address already sits first in the communication object's
        /// GroupAddresses.
        /// </summary>
        private void OnSetSendingAssociation(object sender, EventArgs args)
        {
            GridItem clGridItem = this.SelectedGridItem;
            Debug.Assert( clGridItem != null );

            PropertyDescriptor clProperty = clGridItem.PropertyDescriptor;
            object clTempObject = clProperty.GetValue( this.SelectedObject );

            CommunicationObject clCommunicationObject = null;
            GroupAddress clGroupAddress = null;

            if( clTempObject is GroupAddress )
            {
                clCommunicationObject = (CommunicationObject) this.SelectedObject;
                clGroupAddress = (GroupAddress) clTempObject;
            }
            else if( clTempObject is CommunicationObject )
            {
                clCommunicationObject = (CommunicationObject) clTempObject;
                clGroupAddress = (GroupAddress) this.SelectedObject;
            }

            // The first entry is compared by reference, so an equal but distinct address object
            // still goes through the remove and add.
            if( clCommunicationObject != null &&
                clGroupAddress != null &&
                !object.ReferenceEquals( clGroupAddress, clCommunicationObject.GroupAddresses[ 0 ] ) )
            {
                // The undo manager is reached through the parent root's device. When that manager
                // exists and is enabled, a ParentUndoUnit is created before the remove and add and
                // closed afterwards. The second argument of Close is true on success and false
                // when either step throws.
                UndoManager clUndoManager = clCommunicationObject.Parent.Root.Device.UndoManager;
                ParentUndoUnit undoUnit = null;
                if( clUndoManager != null &&
                    clUndoManager.Enabled )
                {
                    undoUnit = new ParentUndoUnit( true );
                }

                try
                {
                    clCommunicationObject.RemoveGroupAddress( clGroupAddress );
                    clCommunicationObject.AddGroupAddress(clGroupAddress, true);
                    this.Refresh();

                    if( undoUnit != null )
                    {
                        clUndoManager.Close( undoUnit, true );
                    }
                }
                catch( Exception )
                {
                    if( undoUnit != null )
                    {
                        clUndoManager.Close( undoUnit, false );
                    }
                    // The unit is closed first and the exception is then rethrown, so the caller
                    // still sees the failure.
                    throw;
                }
            }
        }

        /// <summary>
        /// Only sets the flag. The category work waits for OnSelectedGridItemChanged, when a grid
        /// item of the new object becomes selected.
        /// </summary>
        protected override void OnSelectedObjectsChanged( EventArgs e )
        {
            base.OnSelectedObjectsChanged( e );

            // if setting a new object set the expanded/collapsed state of categories
            m_boInitNewObject = true;
        }

        protected override void OnSelectedGridItemChanged( SelectedGridItemChangedEventArgs e )
        {
            // may be used to customize processing for each property individually 
            base.OnSelectedGridItemChanged( e );

            // if setting a new object set the expanded/collapsed state of categories
            if( m_boInitNewObject &&
                this.SelectedGridItem != null )
            {
                // The flag is cleared before the work, so later item changes for the same object
                // keep the expanded and collapsed states the user chose.
                m_boInitNewObject = false;

                //  only if GeneralSetting Objekt was seleceted
                if( this.SelectedObject is GeneralSettings )
                {
                    // goto toplevel grid item
                    GridItem clTopLevelGridItem = this.SelectedGridItem;
                    while ( clTopLevelGridItem.Parent != null )
                        clTopLevelGridItem = clTopLevelGridItem.Parent;

                    // collapse all categories under general category
                    int iCategoryIndex = 0;
                    foreach ( GridItem clGridItem in clTopLevelGridItem.GridItems )
                    {
                        if ( clGridItem.GridItemType == GridItemType.Category )
                        {
                            if ( iCategoryIndex >= 9 )
                                clGridItem.Expanded = false;

                            iCategoryIndex++;
                        }
                    }
                }
            }

            // get property for selected grid item
            PropertyDescriptor clTempPropertyDescriptor = null;
            // When nothing is selected, or the selected row has no descriptor, the context menu is
            // removed entirely.
            if( this.SelectedGridItem != null )
            {
                clTempPropertyDescriptor = this.SelectedGridItem.PropertyDescriptor;

                // and set appropriate context menu
                if( clTempPropertyDescriptor != null )
                {
                    // The component and property types are compared exactly, so only a
                    // CommunicationObject/GroupAddress pair, in either order, gets the association
                    // menu. Subclasses of these types fall through to the property menu.
                    if( clTempPropertyDescriptor.ComponentType == typeof( GroupAddress ) &&
                        clTempPropertyDescriptor.PropertyType == typeof( CommunicationObject ) )
                    {
                        this.ContextMenu = m_clAssociationContextMenu;
                    }
                    else if( clTempPropertyDescriptor.ComponentType == typeof( CommunicationObject ) &&
                        clTempPropertyDescriptor.PropertyType == typeof( GroupAddress) )
                    {
                        this.ContextMenu = m_clAssociationContextMenu;
                    }
                    else
                    {
                        this.ContextMenu = m_clPropertyContextMenu;
                    }
                }
                else
                {
                    this.ContextMenu = null;
                }
            }
            else
            {
                this.ContextMenu = null;
            }

            // if client listening fire event notifying interested clients about current selection
            if( m_evSelectionChanged != null )
            {
                m_evSelectionChanged( this, new SelectionChangedEventArgs( this.SelectedObject, clTempPropertyDescriptor ) );
            }
        }

        /// <summary>
        /// Each device handler redraws only when the object named in its event arguments is the
        /// object currently shown, so changes to other objects cause no redraw.
        /// </summary>
        private void OnElementPropertyChanged(object sender, Device.ElementPropertyChangedEventArgs args)
        {
            // Update display
            if( args.Element == this.SelectedObject )
            {
                this.Refresh();
            }
        }

        private void OnCommunicationObjectPropertyChanged( object sender, Device.CommunicationObjectPropertyChangedEventArgs args )
        {
            // Update display
            if( args.CommunicationObject == this.SelectedObject )
            {
                this.Refresh();
            }
        }

        private void OnGroupAddressPropertyChanged( object sender, Device.GroupAddressPropertyChangedEventArgs args )
        {
            // Update display
            if( args.GroupAddress == this.SelectedObject )
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Refresh also queries the property list again, so rows that were shown or hidden by the
        /// visibility change are updated.
        /// </summary>
        private void OnElementPropertyVisibilityChanged(object sender, Device.ElementPropertyVisibilityChangedEventArgs args)
        {
            if ( args.Element == this.SelectedObject )
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Refreshes without checking which object is shown.
        /// </summary>
        private void OnRootReplaced(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Returns the grid's entries as text, or null when no child control's type name ends in
        /// PropertyGridView. Each category becomes a line of the form "+ Label", and each property
        /// a line of the form "Label&lt;TAB&gt;value", with every line ended by CRLF.
        /// </summary>
        public string GetAllEntriesAsText()
        {
// NOTE: that this method is not portable! Worst, the method name used as parameter for InvokeMember
// is not robust to framework renames!
            foreach ( Control clControl in this.Controls )
            {
                if ( clControl.GetType().Name.EndsWith("PropertyGridView") )
                {
                    // Reads the private allGridEntries field of the grid view and casts it to a
                    // GridItemCollection. The output follows the order of that collection.
                    GridItemCollection clGridItemCollection = (GridItemCollection) clControl.GetType().InvokeMember(
                        "allGridEntries",
                        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField,
                        null,
                        clControl,
                        null
                        );

                    StringBuilder clStringBuilder = new StringBuilder();

                    foreach ( GridItem clGridItem in clGridItemCollection )
                    {
                        string strLabel = clGridItem.Label;
                        // Leading zero-width spaces are removed from each label before it is
                        // written.
                        strLabel = strLabel.TrimStart('\u200B'); // trim zero width space

                        if ( clGridItem.GridItemType == GridItemType.Category )
                        {
                            clStringBuilder.AppendFormat( "+ {0}\r\n", strLabel );
                        }
                        else
                        {
                            PropertyDescriptor clPropertyDescriptor = clGridItem.PropertyDescriptor;
                            TypeConverter clTypeConverter = clPropertyDescriptor.Converter;

                            // if type converter avaiable use it for string conversion
                            string strValue;
                            // When the converter can produce strings, it receives a context
                            // carrying the shown object and the descriptor, so converters that
                            // depend on the instance can use it. Otherwise the value's ToString is
                            // used. Example: a property labelled Timeout with the value 500 gives
                            // the line "Timeout\t500\r\n".
                            if ( clTypeConverter != null )
                            {
                                if ( clTypeConverter.CanConvertTo( typeof( string ) ) )
                                {
                                    ITypeDescriptorContext clContext = new TypeDescriptorContext( SelectedObject, clPropertyDescriptor );
                                    strValue = (string) clTypeConverter.ConvertTo( clContext, null, clGridItem.Value, typeof( string ) );
                                }
                                else
                                {
                                    strValue = clGridItem.Value.ToString(); 
                                }
                            }
                            else
                            {
                                strValue = clGridItem.Value.ToString(); 
                            }

                            clStringBuilder.AppendFormat( "{0}\t{1}\r\n", strLabel, strValue );
                        }
                    }

                    return clStringBuilder.ToString();
                }
            }

            return null;
        }

        #endregion

        #region internal class implementation

        // Simple ITypeDescriptorContext implementation
        private class TypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
        {
            // The object instance our descriptor is based on
            private object m_clInstance;
            /// <summary>
            /// The descriptor of the property being converted, returned through PropertyDescriptor.
            /// </summary>
            private PropertyDescriptor m_clPropertyDescriptor;

            // Constructor      
            public TypeDescriptorContext( object clInstance, PropertyDescriptor clPropertyDescriptor )      
            {
                m_clInstance = clInstance;
                m_clPropertyDescriptor = clPropertyDescriptor;
            }

            #region ITypeDescriptorContext interface implementation

            /// <summary>
            /// Minimal context used only for string conversion in GetAllEntriesAsText. Change
            /// notifications do nothing, OnComponentChanging returns false, and neither a container
            /// nor any service is provided.
            /// </summary>
            public void OnComponentChanged(){}
            public IContainer Container{get{return null;}}
            public bool OnComponentChanging() {return false;}
            public object Instance{get {return m_clInstance;}}
            public PropertyDescriptor PropertyDescriptor{get{return m_clPropertyDescriptor;}}
            #endregion

            #region IServiceProvider interface implementation
            public object GetService( Type serviceType ) {return null;}
            #endregion

        }

        /// <summary>
        /// Shows a modal Retry/Cancel box owned by the parent form, with Cancel as the default
        /// button. Retry is mapped to OK and any other answer to Cancel, and that result goes back
        /// to the grid through UIService.ShowDialog.
        /// </summary>
        private DialogResult ShowInvalidMessage(PropertyDescriptor clProperty, string strMessage)
        {
            DialogResult eResult = MessageBox.Show( this.ParentForm, strMessage, ResFactory.ResourceManager.GetString( "Message_InvalidPropertyValue" ), MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2 );

            if( eResult != DialogResult.Retry )
            {
                return DialogResult.Cancel;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// IUIService requests made to the grid itself get the custom service, and every other
        /// service type falls back to the base lookup.
        /// </summary>
        protected override object GetService( Type service )
        {
            if( service == typeof( IUIService ) )
            {
                return m_clUIService;
            }

            return base.GetService( service );
        }

        // Support for Custom UI service. The Default UI service seems to buggy.
        // For example. for PropertyGrid control when we press the enter key for any
        // cell that does not have UI service associated with it (e.g. cell having a textbox),
        // an exception is thrown. Therefore, we supply our own custom UI Service object.
        // However, we need to jump through hoops to make our custom UI service object being used.

        // Our custom service provider
        private class ServiceProvider : IServiceProvider
        {
            private PropertyViewControl m_clPropertyView;

            public ServiceProvider( PropertyViewControl clPropertyView )
            {
                m_clPropertyView = clPropertyView;
            }

            /// <summary>
            /// This provider replaces the grid view's own provider outright, so IUIService is the
            /// only type it resolves. Any other request asserts in debug builds and returns null.
            /// </summary>
            public object GetService( Type serviceType )
            {
                if( serviceType == typeof( IUIService ) )
                {
                    return m_clPropertyView.m_clUIService;
                }

                Debug.Assert( false );

                return null;
            }
        }

        // Inject our own service provider into the internal property grid view so that it
        // returns our own UIService instance
        private void  UpdateServiceProvider()
        {
            // Looks for the child control whose type name ends in PropertyGridView and overwrites
            // its private serviceProvider field. If the field is not found, GetField returns null
            // and the following calls throw. The catch then leaves the grid with its default
            // provider.
            try
            {
                foreach( Control clControl in Controls )
                {
                    // get another internal sub control and inject our own custom service provider
                    if( clControl.GetType().Name.EndsWith("PropertyGridView") )
                    {
                        FieldInfo clFieldInfo = clControl.GetType().GetField( "serviceProvider", BindingFlags.Instance | BindingFlags.NonPublic );

                        clFieldInfo.GetValue( clControl );
                        clFieldInfo.SetValue( clControl, m_clServiceProvider );
                        // Only the first matching child is changed.
                        break;
                    }
                }
            }
            catch( Exception )
            {
                // well do nothing ...
            }
        }


        /// <summary>
        /// Custom IUIService. Every message and dialog is owned by the parent form, and ShowDialog
        /// rewrites the grid's error dialog before anything is shown.
        /// </summary>
        private class UIService : IUIService
        {
            private PropertyViewControl m_clPropertyView;

            // The internal styles hash table required by the IUIService interface
            private Hashtable m_clStyles;

            // Our constructor
            public UIService( PropertyViewControl clPropertyView )
            {
                m_clPropertyView = clPropertyView;
                // Styles starts empty and nothing here fills it, so lookups of fonts or colors
                // find no entries.
                m_clStyles = new Hashtable();
            }

            #region IUIService Members

            /// <summary>
            /// ParentForm is the owner of the message box. When the control is not placed on a
            /// form, that owner is null and the box is shown without one.
            /// </summary>
            public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
            {
                return MessageBox.Show( m_clPropertyView.ParentForm, message, caption, buttons, MessageBoxIcon.Asterisk);
            }

            void IUIService.ShowMessage(string message, string caption)
            {
                MessageBox.Show( m_clPropertyView.ParentForm, message, caption );
            }

            void IUIService.ShowMessage(string message)
            {
                MessageBox.Show( m_clPropertyView.ParentForm, message );
            }

            /// <summary>
            /// No component editors are offered: both CanShowComponentEditor and
            /// ShowComponentEditor return false.
            /// </summary>
            public bool ShowComponentEditor(object component, IWin32Window parent)
            {
                return false;
            }


            public IDictionary Styles
            {
                get
                {
                    return m_clStyles;
                }
            }

            // Dialogs are shown with the parent form as owner so that they stay modal with respect to it
            // and cannot slip behind it.
            public DialogResult ShowDialog(Form form)
            {
				// Only the grid's error dialog, recognized by a type name ending in GridErrorDlg,
				// is intercepted. Every other form falls through to an ordinary modal ShowDialog
				// owned by the parent form. So does the error dialog itself when any step of the
				// interception throws.
				if ( form != null && form.GetType().Name.EndsWith("GridErrorDlg") )
				{
                    try
                    {
                        PropertyDescriptor clProperty = m_clPropertyView.SelectedGridItem.PropertyDescriptor;

                        //Access field info 
                        FieldInfo clFieldInfo = form.GetType().GetField( "details", BindingFlags.Instance | BindingFlags.NonPublic );
                        TextBox clTextBox = clFieldInfo.GetValue( form ) as TextBox;
                        string strMessage = clTextBox.Text;

                        // remove useless addition to message box text if there is some. Try to extract exception data and create
                        // a more specific message to output
                        string[] strLines = strMessage.Replace( "\r\n", "\n" ).Split( '\n' );
                        string strPropertyName = clProperty.Name;

                        if ( strLines.Length >= 3 &&
                            ( strLines[ strLines.Length - 2 ].EndsWith( strPropertyName ) ||
                            ( strPropertyName == "AddressForUser" && strLines[ strLines.Length - 2 ].EndsWith( "Address" ) ) ) )
                        {
                            strMessage = string.Join( "\r\n", strLines, 0, strLines.Length - 2 );
                        }
                        else if ( strLines.Length >= 2 &&
                            ( strLines[ strLines.Length - 1 ].EndsWith( strPropertyName ) ||
                            ( strPropertyName == "AddressForUser" && strLines[ strLines.Length - 1 ].EndsWith( "Address" ) ) ) )
                        {
                            strMessage = string.Join( "\r\n", strLines, 0, strLines.Length - 1 );
                        }
                        else if ( strLines.Length == 1 &&
                            ( strMessage.IndexOf( "Byte" ) >= 0 ||
                            strMessage.IndexOf( "UInt16" ) >= 0 ||
                            strMessage.IndexOf( "UInt32" ) >= 0 ||
                            strMessage.IndexOf( "Single" ) >= 0 ||
                            strMessage.IndexOf( "Double" ) >= 0 ||
                            strMessage.IndexOf( "TimeSpan" ) >= 0 ) )
                        {
                            // The rejected value is taken from between the first and the last
                            // apostrophe. Without an apostrophe it is the first word, blanked when
                            // that word is TimeSpan or The. With neither an apostrophe nor a space
                            // it becomes "?". Example: the line Value 'abc' is not valid yields
                            // abc.
                            string strTempValue;
                            if ( strMessage.IndexOf( "'" ) >= 0 )
                            {
                                strTempValue = strMessage.Substring( strMessage.IndexOf( "'" ) + 1 );
                                if ( strTempValue.LastIndexOf( "'" ) >= 0 )
                                    strTempValue = strTempValue.Substring( 0, strTempValue.LastIndexOf( "'" ) );
                            }
                            else if ( strMessage.IndexOf( " " ) >= 0 )
                            {
                                strTempValue = strMessage.Substring( 0, strMessage.IndexOf( " " ) );
                                if ( strTempValue == "TimeSpan" || strTempValue == "The" )
                                    strTempValue = "";
                            }
                            else
                            {
                                strTempValue = "?";
                            }

                            // The descriptor is wrapped in an ElementPropertyDescriptor, and its
                            // RangeAttribute, when present, supplies the bounds. Otherwise the
                            // bounds of the first type found in the message are used, checked in
                            // the order Byte, UInt16, UInt32, Single, Double.
                            ElementPropertyDescriptor clPropertyDescriptor = new ElementPropertyDescriptor( clProperty );

                            RangeAttribute clRange = (RangeAttribute) clPropertyDescriptor.Attributes[ typeof( RangeAttribute ) ];
                            if ( clRange != null )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, clRange.MinValue, clRange.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "Byte" ) >= 0 )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, byte.MinValue, byte.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "UInt16" ) >= 0 )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, ushort.MinValue, ushort.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "UInt32" ) >= 0 )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, uint.MinValue, uint.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "Single" ) >= 0 )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, float.MinValue, float.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "Double" ) >= 0 )
                            {
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_ValueOutOfRangeSettingPropertyRange" ), strTempValue, double.MinValue, double.MaxValue );
                            }
                            else if ( strMessage.IndexOf( "TimeSpan" ) >= 0 )
                            {
                                // TimeSpan failures have no numeric range, so they use a separate
                                // message that takes only the rejected value.
                                strMessage = string.Format( ResFactory.ResourceManager.GetString( "Message_InvalidValueTime" ), strTempValue );
                            }
                        }

                        // No message box is shown for this exception, whether or not one of the
                        // rules above rewrote the text.
                        if( strMessage.IndexOf( "Ixlavik.TouchPanel2V20.BusinessLogic.OperationAbortedException" ) >= 0 )
                        {
                            return DialogResult.OK; // caller knows that on OK the eventual canceled operation/action in which this exception is/was raised has to be canceled
                        }

                        // Shows the rewritten text, or the original text when no rule matched, and
                        // returns the mapped Retry/Cancel answer.
                        return m_clPropertyView.ShowInvalidMessage( clProperty, strMessage );
                    }
                    catch ( Exception )
                    {
                        // can happen if unknown client display message is to be processed. So assure to display unmodified message
                    }
				}

				return form.ShowDialog( m_clPropertyView.ParentForm );
            }

            /// <summary>
            /// Tool windows are not supported, so this always returns false.
            /// </summary>
            public bool ShowToolWindow(Guid toolWindow)
            {
                return false;
            }

            /// <summary>
            /// Returns the same parent form that owns every message box here.
            /// </summary>
            public IWin32Window GetDialogOwnerWindow()
            {
                return m_clPropertyView.ParentForm;
            }


            public bool CanShowComponentEditor(object component)
            {
                return false;
            }


            /// <summary>
            /// Shows the message followed by the full ToString text of the exception, which
            /// includes its stack trace.
            /// </summary>
            public void ShowError(Exception ex, string message)
            {
                MessageBox.Show(m_clPropertyView.ParentForm, message + Environment.NewLine + ex.ToString());
            }

            void IUIService.ShowError(Exception ex)
            {
                MessageBox.Show(m_clPropertyView.ParentForm, ex.ToString() );
            }

            void IUIService.ShowError(string message)
            {
                MessageBox.Show(m_clPropertyView.ParentForm, message);
            }

            /// <summary>
            /// No dirty state is tracked, so this does nothing.
            /// </summary>
            public void SetUIDirty()
            {
            }

            #endregion
        }

        #endregion internal class implementation
    }
}
