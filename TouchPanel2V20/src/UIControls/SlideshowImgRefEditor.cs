/*
 * Edits SlideshowImgRef properties of an Element in the property grid. PaintValue draws a
 * thumbnail of the referenced image, fetched from the device's slideshow image resource manager.
 * EditValue opens an ImageResourceEditor dialog on that same manager and returns the image chosen
 * there.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for SlideshowImgRefEditor.
	/// </summary>
	public class SlideshowImgRefEditor : UITypeEditor
	{
		#region UITypeEditor Members

		public SlideshowImgRefEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// Null or empty references draw nothing, and a value of another type makes the cast
			// throw.
			SlideshowImgRef	imgref	= (SlideshowImgRef)e.Value;
			if (imgref != null && !imgref.IsEmpty)
			{
				Element	elm	= (e.Context.Instance as Element);
				if (elm != null)
				{
					Root	root	= elm.Root;
					if (root != null && root.Device != null && root.Device.SlideshowImgResourceManager != null)
					{
						Bitmap	bmp	= root.Device.SlideshowImgResourceManager.GetImageAsBitmap(imgref);
						// scale pic
						if (bmp != null)
						{
							GraphicsUnit		unit	= GraphicsUnit.Pixel;
							RectangleF			bmprf	= bmp.GetBounds(ref unit);
							Rectangle			editr	= e.Bounds;
							// Shrinks one side of the cell to keep the image's aspect ratio. For
							// example, a 20x16 cell (ratio 1.25) and a 100x50 image (ratio 2):
							// 1.25 > 2 is false, so the height becomes 20*50/100 = 10 and the
							// image is drawn at the cell's top-left.
							if ((double)editr.Width/editr.Height > bmprf.Width/bmprf.Height)
							{
								editr.Width		= (int)(editr.Height*(double)bmprf.Width/bmprf.Height);
							}
							else
							{
								editr.Height	= (int)(editr.Width*(double)bmprf.Height/bmprf.Width);
							}
							// draw pic
							e.Graphics.DrawImage(bmp, editr, bmprf, unit);
						}
					}
				}
			}
		}

		public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
		{
			// Returns null when no editor service is available.
			IWindowsFormsEditorService	svc		= (IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			if (svc == null)
			{
				return null;
			}

			// set resource manager
			Element	elm	= (ctxt.Instance as Element);
			if (elm != null)
			{
				// Requires elm.Root and its Device to be non-null; they are not checked here,
				// unlike in PaintValue.
				Device	dev	= elm.Root.Device;
				using (ImageResourceEditor dlg = new ImageResourceEditor(dev, dev.SlideshowImgResourceManager, false))
				{
					dlg.CloseOnDoubleClick	= true;
					if (value is SlideshowImgRef)
					{
						dlg.SelectedImage	= (SlideshowImgRef)value;
					}
					// The dialog's selection is taken only on OK. Otherwise, and for instances
					// that are not Elements, the incoming value is returned.
					if (svc.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
					{
						value		= dlg.SelectedImage;
					}
				}
			}

			return value;
		}
		#endregion
	}
}
