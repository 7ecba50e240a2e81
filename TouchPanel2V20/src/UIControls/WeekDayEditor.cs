/*
 * Modal property-grid editor for WeekDay values that opens WeekDayEditorDialog and returns the
 * dialog's WeekDay when the user confirms with OK.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for WeekDayEditor.
	/// </summary>
	public class WeekDayEditor : UITypeEditor
	{
		public WeekDayEditor() : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			// Without the editor service null is returned, not the original value.
			IWindowsFormsEditorService clEditSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (clEditSvc == null)
				return null;

			using (WeekDayEditorDialog clDialog = new WeekDayEditorDialog()) {
				clDialog.WeekDay = (WeekDay)value;
				clDialog.Top = 100;
				clDialog.Left = 100;
				// GetFocus gives the focused window's handle; when it is a .NET control, the
				// dialog's top-right corner goes to that control's bottom-right, e.g. a control
				// ending at screen (800, 300) and a dialog 250 wide give Left 550, Top 300.
				Control clFocusedControl = Control.FromHandle(GetFocus());
				if (clFocusedControl != null) {
					System.Drawing.Point clFocusedControlLowerRight = clFocusedControl.Parent.PointToScreen(new System.Drawing.Point(clFocusedControl.Right, clFocusedControl.Bottom));

					clDialog.Left = clFocusedControlLowerRight.X - clDialog.Width;
					clDialog.Top = clFocusedControlLowerRight.Y;
					clDialog.StartPosition = FormStartPosition.Manual;
				}
				// Any result other than OK keeps the incoming value.
				if (clEditSvc.ShowDialog(clDialog) == DialogResult.OK)
					value = clDialog.WeekDay;
			}
			return value;
		}

		[DllImport("user32.dll")]
		static extern IntPtr GetFocus();

	}
}
