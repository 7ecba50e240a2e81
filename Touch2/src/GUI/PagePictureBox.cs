/*
 * A PictureBox that draws only the invalidated part of its image at 1:1 pixels, moves itself
 * behind its siblings after every paint, and resets the standby timer on touch.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
	/// <summary>A public class extends the System.Windows.Forms.PictureBox.</summary>
	public class PagePictureBox : System.Windows.Forms.PictureBox
	{
		public PagePictureBox()
		{		
		}

		protected override void OnPaint( PaintEventArgs e )
		{
         if (Image!=null)
         {
            // Source and destination are both the clip rectangle, so no scaling occurs. Because
            // base.OnPaint is not called, the Paint event is not raised.
            e.Graphics.DrawImage(Image, e.ClipRectangle, e.ClipRectangle, System.Drawing.GraphicsUnit.Pixel);
            GUI.StopMeasureInterval("... done in ", true);
         }
			this.SendToBack();
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
			string strColorBackgroundARGB8 = BackColor.ToArgb().ToString("X8");
         string strPageName = Parent.Text;

			base.OnPaintBackground(e);
		}

      protected override void OnMouseDown(MouseEventArgs e)
      {
         base.OnMouseDown(e);
         Program.ResetStandByTimer();
      }
	}
}
