/*
 * Edits TextRef properties of an Element through a modal TextResourceEditor dialog built on the
 * element's device. Read-only properties get no edit button, and the dialog's selection replaces
 * the value only when it closes with OK.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for TextRefEditor.
	/// </summary>
	public class TextRefEditor : System.Drawing.Design.UITypeEditor
	{
		#region UITypeEditor Members

		public TextRefEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			// Returning None hides the edit button, so EditValue is not offered for read-only
			// properties.
			if (ctxt.PropertyDescriptor.IsReadOnly)
			{
				return UITypeEditorEditStyle.None;
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			// Returns null, not the old value, when no editor service is available.
			IWindowsFormsEditorService	svc		= (IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			if (svc == null)
			{
				return null;
			}

			// set resource manager
			Element	elm	= (ctxt.Instance as Element);
			// For an instance that is not an Element, the value is returned unchanged and no
			// dialog is shown; elm.Root must be non-null here.
			if (elm != null)
			{
				using (TextResourceEditor dlg = new TextResourceEditor(elm.Root.Device))
				{
					// Only a TextRef value is passed to the dialog as its initial selection.
					if (value is TextRef)
					{
						dlg.SelectedText	= (TextRef)value;
					}
					if (svc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
					{
						value		= dlg.SelectedText;
					}
				}
			}

			return value;
		}
		#endregion
	}
}
