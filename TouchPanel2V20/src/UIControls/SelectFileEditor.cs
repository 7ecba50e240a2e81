/*
 * Lets a property grid pick a file for a property of an Element through an open-file dialog.
 * SelectFileEditorFilterAttribute names the resource string used as the dialog filter.
 * SelectFileEditorDataAttribute names a second property that receives the file's contents. After a
 * file is chosen, the editor turns the file name into a text reference, optionally loads the file
 * data into the named property, and writes the value directly when the property descriptor is
 * read-only.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Holds a resource key, not a filter string; EditValue looks the key up to build the dialog
	/// filter.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SelectFileEditorFilterAttribute : System.Attribute
	{
		private string m_strFilter;

		public SelectFileEditorFilterAttribute(string strFilter)
		{
			this.m_strFilter	= strFilter; 
		}

		public string Filter
		{
			get
			{
				return m_strFilter;
			}
		}
	}

	/// <summary>
	/// Names a property on the same component type; EditValue sets that property through reflection
	/// to the loaded file data.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SelectFileEditorDataAttribute : System.Attribute
	{
		private string m_strPropName;

		public SelectFileEditorDataAttribute(string strPropName)
		{
			this.m_strPropName	= strPropName; 
		}

		public string PropName
		{
			get
			{
				return m_strPropName;
			}
		}
	}

	/// <summary>
	/// Summary description for SelectFileEditor.
	/// </summary>
	public class SelectFileEditor : UITypeEditor
	{
		[DllImport("user32.dll")] 
		private static extern IntPtr GetFocus();

		public SelectFileEditor()
		{
		}

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Returns null, not the old value, when no editor service is available.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService	svc		= (IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			if (svc == null)
			{
				return null;
			}

			// Either attribute may be absent. A missing filter attribute leaves the dialog
			// unfiltered, and a missing data attribute skips the data load.
			SelectFileEditorFilterAttribute		flt		= (SelectFileEditorFilterAttribute)(ctxt.PropertyDescriptor.Attributes[typeof(SelectFileEditorFilterAttribute)]);
			SelectFileEditorDataAttribute		dat		= (SelectFileEditorDataAttribute)(ctxt.PropertyDescriptor.Attributes[typeof(SelectFileEditorDataAttribute)]);
			OpenFileDialog						dlg		= new OpenFileDialog();

			dlg.ShowHelp = false;
			if (flt != null)
			{
				string	strFilters	= ResFactory.ResourceManager.GetString(flt.Filter);
				dlg.Filter	= strFilters;
			}
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// set textref
				string strUIText	= "$Invisible$" + Path.GetFileName(dlg.FileName);
				
				// The cast throws if the edited instance is not an Element.
				Element			elm	= (Element)ctxt.Instance;
				Root			root= elm.Root;
				if (root != null && root.Device != null)
				{
					TextResourceManager	tbl	= root.Device.TextResourceManager;
					// The language is switched to 0 for the lookup and restored in finally, so an
					// exception cannot leave the manager on another language.
					ushort	dwLang	= tbl.CurrentUILanguage;        
					tbl.CurrentUILanguage	= 0;
					try
					{
						bool	bChanged;
						value	= tbl.SmartGetNewTextRef(elm, ctxt.PropertyDescriptor, strUIText, false, out bChanged);
					}
					finally
					{
						tbl.CurrentUILanguage	= dwLang;
					}
				}

				if (dat != null)
				{
					// set file data
					ExternalFileData data	= ExternalFileData.LoadFromFile(dlg.FileName);
					// GetProperty returns null when no property has that name, and the following
					// SetValue call would then throw.
					PropertyInfo	pi		= ctxt.PropertyDescriptor.ComponentType.GetProperty(dat.PropName);
					pi.SetValue(ctxt.Instance, data, null);
				}

				// reset readonly files
				if (ctxt.PropertyDescriptor.IsReadOnly)
				{
					// The value is written through reflection on the component type, which does
					// not consult the descriptor's read-only flag.
					PropertyInfo	pi		= ctxt.PropertyDescriptor.ComponentType.GetProperty(ctxt.PropertyDescriptor.Name);
					pi.SetValue(ctxt.Instance, value, null);
				}
			}

			// If the dialog is cancelled, the incoming value is returned unchanged.
			return value;
		}

		#endregion
	}
}
