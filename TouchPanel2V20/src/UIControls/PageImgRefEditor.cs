/*
 * Property-grid editor for PageImgRef values: it paints a preview of the referenced image in the
 * grid cell and opens a modal image picker to choose another one. Both paths reach the image
 * resource manager through the edited Element's Root.Device. PaintValue draws nothing if the value
 * is null or empty, the instance is not an Element, or no bitmap comes back. EditValue returns the
 * incoming value unchanged unless the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.TextFactory;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.BusinessLogic;


namespace Ixlavik.TouchPanel2V20.UIControls
{
    public class PageImgRefEditor : UITypeEditor
    {
        #region Construction


        public PageImgRefEditor()
        {
        }

        #endregion


        #region Methods


        /// <summary>
        /// Modal makes the grid show an ellipsis button, which calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
        {
            return UITypeEditorEditStyle.Modal;
        }



        /// <summary>
        /// Returning true makes the grid call PaintValue to draw a small preview beside the value.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }


        public override void PaintValue(PaintValueEventArgs e)
        {
            // image picture
            PageImgRef clPageImgRef = (PageImgRef)e.Value;
            if (clPageImgRef != null  &&  !clPageImgRef.IsEmpty)
            {
                Element clElement = e.Context.Instance as Element;
                if (clElement != null)
                {
                    Root clRoot = clElement.Root;
                    if (clRoot != null  &&  clRoot.Device != null  &&  clRoot.Device.PageImgResourceManager != null)
                    {
                        Bitmap clImage = clRoot.Device.PageImgResourceManager.GetImageAsBitmap(clPageImgRef);
                        if (clImage != null)
                        {
                            GraphicsUnit eUnit = GraphicsUnit.Pixel;
                            RectangleF clBmpSource = clImage.GetBounds(ref eUnit);
                            // The cell rectangle is shrunk along one axis so the image keeps its
                            // proportions. For example, a 20x10 cell and a 100x100 image give 2 >
                            // 1, so the width becomes 10*100/100 = 10 and the image is drawn at
                            // 10x10.
                            Rectangle clRect = e.Bounds;

                            // Adjust width or height of rect to maintain aspect ratio
                            if (((double)clRect.Width / clRect.Height) >
                                ((double)clBmpSource.Width / clBmpSource.Height))
                            {
                                clRect.Width =
                                    (int)((double)clRect.Height * clBmpSource.Width / clBmpSource.Height);
                            }
                            else
                            {
                                clRect.Height =
                                    (int)((double)clRect.Width * clBmpSource.Height / clBmpSource.Width);
                            }
                                                                               
                            // The whole bitmap, in pixel units, is scaled into the adjusted
                            // rectangle anchored at the cell's top-left.
                            e.Graphics.DrawImage(clImage, (RectangleF)clRect, 
                                clBmpSource, eUnit);
                        }
                    }
                }                
            }
        }



        public override object EditValue(ITypeDescriptorContext ctxt, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service no dialog can be shown, so null is returned in place of
            // the value.
            if (svc == null)
            {
                return null;
            }  
                                
            Element clElement = ctxt.Instance as Element;
            if (clElement != null)
            {
                Device clDevice = clElement.Root.Device;

                using (ImageResourceEditor clEditor = new ImageResourceEditor(
                    clDevice, (ImageResourceManager)clDevice.PageImgResourceManager,
                    true))
                {
                    clEditor.CloseOnDoubleClick = true;
                    // The current image is preselected only when the value is a PageImgRef.
                    if (value is PageImgRef)
                    {
                        clEditor.SelectedImage = (PageImgRef)value;
                    }
                    
                    // Any result other than OK keeps the original value, and the using block
                    // disposes the dialog afterwards.
                    if(svc.ShowDialog(clEditor) == DialogResult.OK)
                    {
                        value = clEditor.SelectedImage;
                    }
                }
            }
            // If the instance is not an Element, the value comes back unchanged.
            return value;
        }


        #endregion
    }
}
