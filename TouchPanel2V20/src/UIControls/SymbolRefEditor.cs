/*
 * Edits SymbolRef properties of an Element through an owner-drawn drop-down list of every symbol
 * in the device's symbol resource manager. EditValue builds a new ListBox for each edit and fills
 * it with SymbolItem entries, each pairing a reference with its bitmap. It preselects the current
 * value and blocks in DropDownControl until the drop-down closes. The list's measure, draw and
 * click handlers share the list, the editor service and the widest image width through instance
 * fields, which are cleared once the drop-down returns. PaintValue draws the current symbol scaled
 * into the grid cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Resources;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.BusinessLogic;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Summary description for SymbolRefEditor.
	/// </summary>
	public class SymbolRefEditor : System.Drawing.Design.UITypeEditor
	{
		#region Private/Protected members

		private ListBox						m_clList;
		private IWindowsFormsEditorService	m_clEdSvc;
		/// <summary>
		/// Width of the widest symbol bitmap seen while filling the list, never less than 58; the
		/// text column starts 4 pixels to its right.
		/// </summary>
		private int							m_sdwMaxImageWidth;

		#endregion

		#region Constructor

		public SymbolRefEditor()
		{
			m_clList	= null;
			m_clEdSvc	= null;
		}

		#endregion

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctxt)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// Null or empty references draw nothing, and a value of another type makes the cast
			// throw.
			SymbolRef	symbol	= (SymbolRef)e.Value;
			if (symbol != null && !symbol.IsEmpty)
			{
				Element	elm	= (e.Context.Instance as Element);
				if (elm != null)
				{
					Root	root	= elm.Root;
					if (root != null && root.Device != null && root.Device.SymbolResourceManager != null)
					{
						Bitmap	bmp	= root.Device.SymbolResourceManager.GetImageAsBitmap(symbol);
						// scale pic
						if (bmp != null)
						{
							GraphicsUnit		unit	= GraphicsUnit.Pixel;
							RectangleF			bmprf	= bmp.GetBounds(ref unit);
							Rectangle			editr	= e.Bounds;
							// Keeps the bitmap's aspect ratio by shrinking either the cell width
							// or its height. For example, a 20x16 cell (ratio 1.25) and a 32x32
							// icon (ratio 1): 1.25 > 1, so the width becomes 16*32/32 = 16.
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
			// The service field is reset first, so a call with no provider or no service returns
			// the value unchanged.
			m_clEdSvc					= null;
			if (provider != null)
			{
				m_clEdSvc	= (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			}
			if (m_clEdSvc != null)
			{
				// alloc list
				m_clList					= new ListBox();
				m_clList.Name				= "SymbolList";
				m_clList.BorderStyle		= BorderStyle.None;
				// OwnerDrawVariable makes the list raise the MeasureItem and DrawItem events
				// handled below.
				m_clList.DrawMode			= DrawMode.OwnerDrawVariable;
				m_clList.Height				= 468;
				// Starting width of the image column; it grows while filling to the widest bitmap.
				m_sdwMaxImageWidth			= 58;
				// events
				m_clList.MeasureItem		+= new MeasureItemEventHandler(ListMeasureItem);
				m_clList.DrawItem			+= new DrawItemEventHandler(ListDrawItem);

				// fill list
				Element		elm	= ctxt.Instance as Element;
				if (elm != null)
				{
					Root		root	= elm.Root;
					if (root != null && root.Device != null && root.Device.SymbolResourceManager != null)
					{
						ResourceRef[]	resrefs	= root.Device.SymbolResourceManager.GetResources();
						foreach (ResourceRef resref in resrefs)
						{
							// Each resource from the symbol manager is cast to SymbolRef, and a
							// resource of another type would throw here.
							SymbolRef	symref	= (SymbolRef)resref;
							// item
							Image		img		= root.Device.SymbolResourceManager.GetImageAsBitmap(symref);
							int			index	= m_clList.Items.Add(new SymbolItem(symref, img));
							// Finds the current value by SymbolRef equality; if nothing matches,
							// no item is preselected.
							if (object.Equals(symref, value))
							{
								m_clList.SelectedIndex	= index;
							}
							// max image width
							if (img != null)
							{
								int	dwImageWidth	= img.Width;
								if (dwImageWidth > m_sdwMaxImageWidth)
								{
									m_sdwMaxImageWidth	= dwImageWidth;
								}
							}
						}
					}
				}
				// A click on any item closes the drop-down, which makes DropDownControl return.
				m_clList.Click		+= new EventHandler(ListClick);

				// Blocks until the drop-down is closed, either by ListClick or by the grid.
				m_clEdSvc.DropDownControl(m_clList);

				// return result
				if (m_clList.SelectedItem != null)
				{
					System.Diagnostics.Trace.WriteLine(string.Format("SymbolRefEditor: new value {0}={1}", ((SymbolItem)m_clList.SelectedItem).SymbolRef, ((SymbolItem)m_clList.SelectedItem).ToString()));
					value		= ((SymbolItem)m_clList.SelectedItem).SymbolRef;
				}
				else
				{
					System.Diagnostics.Trace.WriteLine("SymbolRefEditor: SelectedItem == null");
				}

				// free list
				m_clEdSvc	= null;
				m_clList	= null;
			}

			return value;
		}

		#endregion

		#region ListBox Events

		private void ListClick(object sender, EventArgs e)
		{
			if (m_clEdSvc != null)
			{
				m_clEdSvc.CloseDropDown();
			}
		}

		private void ListMeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Every row is 58 pixels high, which matches the starting width of the image column.
			e.ItemHeight	= 58;
		}

		private void ListDrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index >= 0 && m_clList != null)
			{
				Rectangle		rc							= e.Bounds;
				SymbolItem		symbol						= (SymbolItem)(m_clList.Items[e.Index]);
				// Draw image
				if (symbol.Image != null)
				{
					GraphicsUnit	unit	= GraphicsUnit.Pixel;
					RectangleF		bmprf	= symbol.Image.GetBounds(ref unit);
					// An image taller than the row moves the rectangle down by half the difference
					// and takes the full image height. For example, a 64-pixel image in a 58-pixel
					// row moves it down 3 and makes it 64 high.
					if (rc.Height < bmprf.Height)
					{
						rc.Y	+= ((int)bmprf.Height-rc.Height)/2;
						rc.Height	= (int)bmprf.Height;
					}
					// The width follows the image's aspect ratio from the rectangle height; for
					// example, a 48x32 image in a 58-high row gets width 58*48/32 = 87.
					rc.Width	= (int)(rc.Height*(double)bmprf.Width/bmprf.Height);
					// draw pic
					e.Graphics.DrawImage(symbol.Image, rc, bmprf, unit);
				}
				else
				{
					rc.Width	= m_sdwMaxImageWidth;
				}

				// Draw the text
				SizeF			strsize						= e.Graphics.MeasureString(symbol.ToString(), m_clList.Font);
				Rectangle		rcs							= e.Bounds;
				// The text starts 4 pixels past the widest image, or past this image if it reaches
				// further, and is centred vertically in the row.
				rcs.X		= Math.Max(m_sdwMaxImageWidth + 4, rc.Right);
				rcs.Y		+= (rcs.Height-(int)strsize.Height)/2;
				e.Graphics.DrawString(symbol.ToString(), m_clList.Font, Brushes.Black, rcs.X, rcs.Y);
			}

			// The focus rectangle is drawn even when the index is -1.
			if ((e.State & DrawItemState.Focus) != 0)
			{
				e.DrawFocusRectangle();
			}
		}

		#endregion

		#region SymbolItem Class

		/// <summary>
		/// List entry that pairs a symbol reference with its bitmap; ToString supplies the label
		/// drawn next to the image.
		/// </summary>
		private class SymbolItem
		{
			#region Private/Protected members

			private SymbolRef	m_clSymbolRef;
			private Image		m_clImage;

			#endregion

			#region Constructor

			public SymbolItem(SymbolRef clSymbolRef, Image clImage)
			{
				m_clSymbolRef		= clSymbolRef;
				m_clImage			= clImage;
			}

			#endregion

			#region Properties

			public SymbolRef SymbolRef
			{
				get
				{
					return m_clSymbolRef;
				}
			}

			public Image Image
			{
				get
				{
					return m_clImage;
				}
			}

			#endregion

			#region Methods

			public override string ToString()
			{
				if (m_clSymbolRef == null || m_clSymbolRef.IsEmpty)
				{
					return ResFactory.ResourceManager.GetString("ResourceRef_Empty");
				}

				// The label is the reference's 16-bit value as four uppercase hex digits; for
				// example, 26 gives "X001A.ico". Null or empty references use the
				// "ResourceRef_Empty" string instead.
				return string.Format("X{0:X4}.ico", m_clSymbolRef.ToUInt16());
			}
			#endregion
		}

		#endregion
    }
}
