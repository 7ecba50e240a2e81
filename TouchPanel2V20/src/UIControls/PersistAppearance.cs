/*
 * Restores and saves a form's location, and for resizable borders its size, through
 * GlobalUserSettings under keys made by appending Left, Top, Width and Height to a prefix given at
 * construction. InitPosition applies the stored values, falling back to the form's current ones,
 * and then pulls the form back inside the working area of the screen it lands on. SavePosition
 * writes the values back, optionally as offsets from another form, so both calls need the same
 * reference form.
 */
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Persists the position and size of a window in the global user settings.
	/// </summary>
	public class PersistAppearance 
	{
		/// <summary>
		/// Prefix shared by all four setting keys, e.g. "PrintPreview" gives "PrintPreviewLeft".
		/// </summary>
		private string		m_strKey;

		public PersistAppearance(string strKey)
		{
			m_strKey = strKey;
		}
		
		public void InitPosition(Form clForm)
		{
			InitPosition(clForm, null);
		}
		
		public void InitPosition(Form clForm, Form clRelativeTo)
		{
			// Size is restored only for Sizable or SizableToolWindow borders; other forms keep
			// their designed size.
			bool	boSizable = (clForm.FormBorderStyle == FormBorderStyle.Sizable || clForm.FormBorderStyle == FormBorderStyle.SizableToolWindow);
			Screen	clScreen;
			int		iLeftOffset = 0, iTopOffset = 0;
			
			if (clRelativeTo != null)
			{
				iLeftOffset = clRelativeTo.Left;
				iTopOffset = clRelativeTo.Top;
			}
			
			clForm.Left = iLeftOffset + (int)GlobalUserSettings.Get(m_strKey + "Left", clForm.Left);
			clForm.Top = iTopOffset + (int)GlobalUserSettings.Get(m_strKey + "Top", clForm.Top);
			// The screen is picked after the form is moved, so clamping uses the monitor the
			// restored position falls on.
			clScreen = Screen.FromControl(clForm);
			
			if (boSizable)
			{
				clForm.Width = (int)GlobalUserSettings.Get(m_strKey + "Width", clForm.Width);
				clForm.Height = (int)GlobalUserSettings.Get(m_strKey + "Height", clForm.Height);
				if (clForm.Width >= clScreen.WorkingArea.Width)
				{
					clForm.Width = clScreen.WorkingArea.Width;
				}
				if (clForm.Height >= clScreen.WorkingArea.Height)
				{
					clForm.Height = clScreen.WorkingArea.Height;
				}
			}
			// Shifts the form left by its overhang: with a working-area right edge of 1920 and a
			// form right edge of 2000, Left drops by 80.
			if (clForm.Right >= clScreen.WorkingArea.Right)
			{
				clForm.Left = clForm.Left - (clForm.Right - clScreen.WorkingArea.Right);
			}
			if (clForm.Bottom >= clScreen.WorkingArea.Bottom)
			{
				clForm.Top = clForm.Top - (clForm.Bottom - clScreen.WorkingArea.Bottom);
			}
		}
		
		public void SavePosition(Form clForm)
		{
			SavePosition(clForm, null);
		}
		
		public void SavePosition(Form clForm, Form clRelativeTo)
		{
			// Skipped when minimized or maximized, so the last normal bounds stay stored.
			if (clForm.WindowState == FormWindowState.Normal)
			{
				bool	boSizable = (clForm.FormBorderStyle == FormBorderStyle.Sizable || clForm.FormBorderStyle == FormBorderStyle.SizableToolWindow);
				int		iLeftOffset = 0, iTopOffset = 0;
			
				if (clRelativeTo != null)
				{
					iLeftOffset = clRelativeTo.Left;
					iTopOffset = clRelativeTo.Top;
				}
				
				GlobalUserSettings.Set(m_strKey + "Left", clForm.Left - iLeftOffset);
				GlobalUserSettings.Set(m_strKey + "Top", clForm.Top - iTopOffset);
				if (boSizable)
				{
					GlobalUserSettings.Set(m_strKey + "Width", clForm.Width);
					GlobalUserSettings.Set(m_strKey + "Height", clForm.Height);
				}
			}
		}	
	}
}	//	namespace
