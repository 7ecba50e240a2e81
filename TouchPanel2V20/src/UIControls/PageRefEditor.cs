using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;


namespace Ixlavik.TouchPanel2V20.UIControls
{
    /// <summary>
    /// UITypeEditor for picking Pages from a Touchpanel View
    /// </summary>
    public class PageRefEditor : UITypeEditor
    {
        #region Public Delegates

        /// <summary>
        /// Page Filter Delegate
        /// </summary>
        /// <param name="clPage">Visible pages to be checked</param>
        public delegate bool PageFilterDelegate(Page clPage);

        #endregion


        #region PageItem - Private Class

        /// <summary>
        /// Wrapper for "Page" instance for Picklist
        /// </summary>
        private class PageItem
        {
            #region Private members

            /// <summary>
            /// PageRef associated with Page instance
            /// </summary>
            private PageRef m_clPageRef;

            /// <summary>
            /// Name of the Page, as found in text resources
            /// </summary>
            private string m_strName;

            /// <summary>
            /// Tree hierarchy level, used to indent list box for readability
            /// </summary>
            private uint m_dwLevel;

            #endregion


            #region Construction

            /// <summary>
            /// Create a PageItem wrapper
            /// </summary>
            /// <param name="clPageRef">Page Reference</param>
            /// <param name="dwLevel">Page Hierarchy Level</param>
            public PageItem(PageRef clPageRef, string strName, uint dwLevel)
            {
                m_clPageRef = clPageRef;
                m_strName = strName;
                m_dwLevel = dwLevel;
            }

            #endregion
                    
            #region Properties

            /// <summary>
            /// Page Reference
            /// </summary>
            public PageRef PageRef
            {
                get
                {
                    return m_clPageRef;
                }
            }

            #endregion

            #region Methods

            public override string ToString()
            {
                // One middle dot per hierarchy level; a page at level 2 named "Main" shows as
                // "··Main".
                return new String('·', (int)m_dwLevel) + m_strName;
            }

            #endregion
        }

        #endregion


        #region Member Variables

        private ListBox m_clList;
        private IWindowsFormsEditorService m_clEdSvc;
        private PageFilterDelegate m_clPageFilter;

        #endregion


        #region Construction

        /// <summary>
        /// Create PageRefEditor
        /// </summary>
        public PageRefEditor()
        {            
            m_clList = null;
            m_clEdSvc = null;
            // By default NonVisualFunctionsPage and invisible pages are excluded.
            m_clPageFilter = new PageFilterDelegate(DefaultPageFilter);            
        }

        #endregion


        #region Methods

        /// <summary>
        /// Default Page Filter. Includes all visible pages except
        /// NonVisualFunctionsPage
        /// </summary>
        /// <param name="clPage">Visible pages to be checked</param>
        /// <returns>True if the page is visible</returns>
        public bool DefaultPageFilter(Page clPage)
        {
            // Skip NonVisualFunctionsPage
            if (clPage is NonVisualFunctionsPage)
            {
                return false;
            } // if (clPage is NonVisualFunctionsPage)

            // Skip not visible pages
            if (clPage.Visible == false)
            {
                return false;
            } // if (clPage.Visible == false)

            return true;
        } // DefaultPageFilter(...)

        #endregion


        #region Properties

        /// <summary>
        /// Page filter delegated. Set this to NULL to include all pages, or to new function
        /// to choose pages
        /// </summary>
        public PageFilterDelegate PageFilter
        {
            get
            {
                return m_clPageFilter;
            } // get.
            set
            {
                m_clPageFilter = value;
            } // set.
        } // Property: PageFilter

        #endregion


        #region Overrides

        /// <summary>
        /// A dropdown list is shown inside the property grid instead of a modal dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext ctxt)
        {
            return UITypeEditorEditStyle.DropDown;
        }        

                
        /// <summary>
        /// The list and editor service are kept in fields only while the dropdown is open, so
        /// AddChildPages and ListClick can reach them; both are cleared afterwards.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider,
            object value)
        {
            m_clEdSvc = null;
            if (provider != null)
            {
                m_clEdSvc = 
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }

            if (m_clEdSvc != null)
            {
                m_clList = new ListBox();
                m_clList.Name = "PageList";
                m_clList.BorderStyle = BorderStyle.None;

                // Shall a PageRef.Empty be included
                EditorIncludeNullRefAttribute clInclNullRef = 
                    (EditorIncludeNullRefAttribute)ctxt.PropertyDescriptor.Attributes[
                    typeof(EditorIncludeNullRefAttribute)];
                if (clInclNullRef != null  &&  clInclNullRef.IncludeNullRef)
                {
                    // A new PageRef is compared with the current value through object.Equals, so
                    // the empty entry is only preselected if PageRef equality treats default
                    // instances as equal.
                    PageRef clEmptyRef = new PageRef();
                    string  strCaption = ResFactory.ResourceManager.GetString("ResourceRef_Empty");
                    // The empty entry is added first, at level 0, so it heads the list with no
                    // indent.
                    int iIdx = m_clList.Items.Add(new PageItem(clEmptyRef, strCaption, 0));
                    if (object.Equals(clEmptyRef, value as PageRef))
                    {
                        m_clList.SelectedIndex = iIdx;
                    } // if PageRef.Empty == value
                }

                // Add Pages
                Element clElement = ctxt.Instance as Element;
                if (clElement != null)
                {
                    Root clRoot = clElement.Root;
                    if (clRoot != null  &&  clRoot.Device != null)
                    {
                        // Pages are listed from the root down at level 0; with no Element or no
                        // device the list holds only the optional empty entry.
                        AddChildPages(clRoot, clRoot.Device.TextResourceManager, 0, value as PageRef);
                    }
                }
                

                m_clList.Click += new EventHandler(ListClick);
                // Blocks until the dropdown closes, either by ListClick or by the user leaving it.
                m_clEdSvc.DropDownControl(m_clList);
                // If nothing is selected, the original value is returned unchanged.
                if (m_clList.SelectedItem != null)
                {
                    value = ((PageItem)m_clList.SelectedItem).PageRef;
                }

                // Cleanup
                m_clEdSvc = null;
                m_clList = null;
            }
            
            // All done!
            return value;
        }       
       
        #endregion     
       

        #region Helper Functions

        /// <summary>
        /// Recursively build a list of child pages
        /// </summary>
        private void AddChildPages(Element clParent, TextResourceManager clTextMgr, uint dwLevel, PageRef clCurrentValue)
        {
            // Adds each filtered Page under clParent in child order, then recurses into
            // NavigationPages one level deeper, so children follow their parent in the list.
            PageRef clPageRef;
            TextRef clTextRef;
            string strName;
            int iIdx;

            foreach(Element clChild in clParent.Children)
            {
                if (clChild is Page)
                {                    
                    // A null filter admits every Page, including invisible ones and
                    // NonVisualFunctionsPage.
                    if (m_clPageFilter == null  ||  m_clPageFilter((Page)clChild))
                    {
                        clPageRef = ((Page)clChild).PageID;
                        clTextRef = ((Page)clChild).Caption;
                        strName = clTextMgr.GetText(clTextRef, C.LANG_DEFAULT);
                        iIdx = m_clList.Items.Add(new PageItem(clPageRef, strName, dwLevel));                    
                        // When several entries equal the current value, the last one added stays
                        // selected.
                        if (object.Equals(clPageRef, clCurrentValue))
                        {
                            m_clList.SelectedIndex = iIdx;
                        }


                        // Only NavigationPages are descended into; a page rejected by the filter
                        // hides its whole subtree.
                        if (clChild is NavigationPage)
                        {
                            AddChildPages(clChild, clTextMgr, dwLevel + 1, clCurrentValue);
                        }
                    }

                } // if (clChild is Page)
            }
        } // AddChildPages(...)
        

        /// <summary>
        /// Close the dropdown if the user selects a new reference
        /// </summary>
        private void ListClick(object sender, EventArgs e)
        {
            if (m_clEdSvc != null)
            {
                m_clEdSvc.CloseDropDown();
            }
        }

        #endregion
    }
}
