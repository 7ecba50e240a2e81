/*
 * Modal property editor for a NumberFormat value. EditValue opens a NumberFormatEditorDialog
 * loaded with the current value, places it beside the focused control, and returns the dialog's
 * format only when the user confirms with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using Ixlavik.TouchPanel2V20.BusinessLogic;


namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class NumberFormatEditor : UITypeEditor
	{

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr GetFocus();
		

		public NumberFormatEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc =  (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			// Without an editor service, the method returns null rather than the original value.
			if (edSvc == null)
				return null;

			using (NumberFormatEditorDialog dialog = new NumberFormatEditorDialog())
			{
				dialog.NumberFormat	= (NumberFormat)value;
				dialog.Top	= 100;
				dialog.Left	= 100;
				//get the dialog location to the left and below the focused control
				Control focused	= Control.FromHandle(GetFocus());
				if(focused!=null)
				{
					// The dialog's top-right corner goes to the focused control's bottom-right
					// corner in screen coordinates. For example, a corner at (500, 300) and a
					// dialog 320 wide give Left 180 and Top 300, and the Manual start position
					// keeps those coordinates.
					Point loc	= focused.Parent.PointToScreen(new Point(focused.Right, focused.Bottom));

					dialog.Left	= loc.X - dialog.Width;//immediately to the left
					dialog.Top	= loc.Y;
					dialog.StartPosition=FormStartPosition.Manual;
				}
				
				if (edSvc.ShowDialog(dialog) == DialogResult.OK)
				{
					value	= dialog.NumberFormat;
				}
			}
			// On Cancel or any other result, the original value is returned unchanged.
			return value;
		}
	}
}
