using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20;
using Ixlavik.TouchPanel2V20.Classes;
using Ixlavik.TouchPanel2V20.Methods;
using Ixlavik.TouchPanel2V20.UIControls;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	public class ImageEditorControl : PictureBox
	{

		public delegate void SelectionChangedEventHandler(object sender, EventArgs args);
		public event SelectionChangedEventHandler SelectionChanged;

		// Handling of selection
		Rectangle m_stSelection;
		bool m_boSelectionVisible;

		private enum HitCode
		{
			None = 0,
			Left = 1,
			Right = 2,
			Top = 4,
			Bottom = 8,
			TopLeft = 5,
			TopRight = 6,
			BottomLeft = 9,
			BottomRight = 10,
			Move = 15
		}

		private HitCode m_enTracking;
		private Point m_stTrackOrigin;
		private Rectangle m_stSelectionBeforeTracking;


		// Constructor
		public ImageEditorControl()
		{
			m_boSelectionVisible = false;            
			m_enTracking = HitCode.None;
			// Normal draws the image unscaled at the top-left, so mouse coordinates are image
			// coordinates.
			SizeMode = PictureBoxSizeMode.Normal;
		}

		#region Properties

		public bool SelectionVisible
		{
			get
			{
				return m_boSelectionVisible;
			}
			set
			{
				if (value != m_boSelectionVisible)
				{
					m_boSelectionVisible = value;
					// The visible state of the selection has changed
					Invalidate();
				}
			}
		}

		public Rectangle Selection
		{
			get
			{
				return m_stSelection;
			}

			// Raises SelectionChanged only when the value actually differs.
			set
			{
				if (value != m_stSelection)
				{
					m_stSelection = value;

					if (m_boSelectionVisible)
						Invalidate();

					// Notify observers
					if (SelectionChanged != null)
						SelectionChanged(this, new EventArgs());
				}
			}
		}
		#endregion // Properties

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (SelectionVisible)
			{
				// The brush is used to draw the selection frame
				using (Brush clBrush = new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.DarkGray, Color.LightGray))
				using (Pen pen = new Pen(clBrush, 3))
				{
					e.Graphics.DrawRectangle(pen, m_stSelection);
				}
			}
		}

		// Handler for the MouseMove system event for this picture box
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!SelectionVisible)
			{
				// Selection is invisible, no need for special mouse actions
				Cursor = Cursors.Arrow;
				return;
			}
			// The selection is visible

			// The current mouse position
			Point clPosition = new Point(e.X, e.Y);

			if (m_enTracking != HitCode.None)
			{
				// The left mouse button is held down, change the selection
				Size clMoveBy = new Size(clPosition.X - m_stTrackOrigin.X, clPosition.Y - m_stTrackOrigin.Y);
				// Move is 15, so it carries all four side bits. Left and Right both apply, X gains
				// dx while Width loses and regains it, and the frame is shifted without being
				// resized.
				if ((m_enTracking & (HitCode.Left | HitCode.Right)) == 0)
					clMoveBy.Width = 0; // No horizontal movement
				if ((m_enTracking & (HitCode.Bottom | HitCode.Top)) == 0)
					clMoveBy.Height = 0; // No vertical movement

				// A rejected axis has its offset stepped one pixel toward zero and is retried, so
				// a fast drag stops flush against a limit instead of freezing. After 100 failed
				// tries the selection stays as it was.
				for (int i = 0; i < 100; i++)
				{
					if (clMoveBy.Height == 0 && clMoveBy.Width == 0)
					{
						return; // No movement wanted by user
					}

					Rectangle stOldSelection = m_stSelection;

					// Each attempt starts from the selection at mouse-down, so offsets are
					// absolute from the drag origin and do not accumulate.
					Rectangle suggestedSelection = m_stSelectionBeforeTracking;

					if ((m_enTracking & HitCode.Left) != 0)
					{
						suggestedSelection.X += clMoveBy.Width;
						suggestedSelection.Width -= clMoveBy.Width;
					}

					if ((m_enTracking & HitCode.Right) != 0)
						suggestedSelection.Width += clMoveBy.Width;

					if ((m_enTracking & HitCode.Top) != 0)
					{
						suggestedSelection.Y += clMoveBy.Height;
						suggestedSelection.Height -= clMoveBy.Height;
					}

					if ((m_enTracking & HitCode.Bottom) != 0)
						suggestedSelection.Height += clMoveBy.Height;

					if (m_enTracking == HitCode.TopLeft
						 || m_enTracking == HitCode.TopRight
						 || m_enTracking == HitCode.BottomLeft
						 || m_enTracking == HitCode.BottomRight)
					{
						// Keep image aspect ratio
						double dRatio = (double)m_stSelectionBeforeTracking.Height / (double)m_stSelectionBeforeTracking.Width;

						int widthFromHeight = (int)Math.Round(suggestedSelection.Width * dRatio);
						int heightFromWidth = (int)Math.Round(suggestedSelection.Height / dRatio);

						if (suggestedSelection.Width < heightFromWidth)
						{
							// Use the height as reference
							if ((m_enTracking & HitCode.Left) != 0)
							{
								// Dragging a left corner must keep the right edge fixed, so X
								// moves back by the width that was added.
								suggestedSelection.X -= heightFromWidth - suggestedSelection.Width;
							}

							suggestedSelection.Width = heightFromWidth;
						}
						else if (suggestedSelection.Height < widthFromHeight)
						{
							// Use the width as reference
							if ((m_enTracking & HitCode.Top) != 0)
							{
								suggestedSelection.Y -= widthFromHeight - suggestedSelection.Height;
							}

							suggestedSelection.Height = widthFromHeight;
						}
					}

					bool bSetWidth = true;
					bool bSetHeight = true;

					// The minimum size is 16, or the smaller image side if that is less. An image
					// of 10x40 gives 10. Assumes Image is set whenever the selection is visible.
					int minSize = Math.Min(Image.Height, Image.Width);
					if (minSize > 16)
						minSize = 16;

					if (bSetWidth)
					{
						if (suggestedSelection.Width < minSize)
						{
							bSetWidth = false;
						}
					}

					if (bSetHeight)
					{
						if (suggestedSelection.Height < minSize)
						{
							bSetHeight = false;
						}
					}

					// Bounds are in control pixels. They equal image pixels only because SizeMode
					// is Normal.
					if (bSetWidth)
					{
						if (suggestedSelection.Left < 0)
						{
							bSetWidth = false;
						}
					}

					if (bSetHeight)
					{
						if (suggestedSelection.Top < 0)
						{
							bSetHeight = false;
						}
					}

					if (bSetWidth)
					{
						if (suggestedSelection.Right > Image.Width)
						{
							bSetWidth = false;
						}
					}

					if (bSetHeight)
					{
						if (suggestedSelection.Bottom > Image.Height)
						{
							bSetHeight = false;
						}
					}


					if (bSetWidth)
					{
						if (bSetHeight)
						{
							m_stSelection = suggestedSelection;
							Rectangle clUpdateRegion1 = m_stSelection;
							// The pen is 3 wide and centred on the edges, so only a 3-pixel band
							// either side of the frame needs repainting, for both the new and the
							// old frame.
							clUpdateRegion1.Inflate(3, 3);
							Rectangle clUpdateRegion2 = m_stSelection;
							clUpdateRegion2.Inflate(-3, -3);
							Region clRegion = new Region(clUpdateRegion1);
							clRegion.Exclude(clUpdateRegion2);
							Invalidate(clRegion);

							clUpdateRegion1 = stOldSelection;
							clUpdateRegion1.Inflate(3, 3);
							clUpdateRegion2 = stOldSelection;
							clUpdateRegion2.Inflate(-3, -3);
							clRegion = new Region(clUpdateRegion1);
							clRegion.Exclude(clUpdateRegion2);
							Invalidate(clRegion);

							// Paints now, so the frame follows the mouse during the drag.
							Update();

							// The field is set directly rather than through Selection, so the
							// event is raised here.
							if (SelectionChanged != null)
								SelectionChanged(this, new EventArgs());
							return;
						}
					}

					if (!bSetWidth)
					{
						if (clMoveBy.Width > 0)
							clMoveBy.Width--;
						else if (clMoveBy.Width < 0)
							clMoveBy.Width++;
					}

					if (!bSetHeight)
					{
						if (clMoveBy.Height > 0)
							clMoveBy.Height--;
						else if (clMoveBy.Height < 0)
							clMoveBy.Height++;
					}
				}

				return;
			}

			// The left mouse button is not pressed, set mouse cursor to indicate which
			// action we are performing
			HitCode enHitCode = HitTest(clPosition);
			switch (enHitCode)
			{
				case HitCode.None:
					Cursor = Cursors.Arrow;
					break;

				case HitCode.Left:
				case HitCode.Right:
					Cursor = Cursors.SizeWE;
					break;

				case HitCode.Top:
				case HitCode.Bottom:
					Cursor = Cursors.SizeNS;
					break;

				case HitCode.TopLeft:
				case HitCode.BottomRight:
					Cursor = Cursors.SizeNWSE;
					break;

				case HitCode.TopRight:
				case HitCode.BottomLeft:
					Cursor = Cursors.SizeNESW;
					break;

				case HitCode.Move:
					Cursor = Cursors.SizeAll;
					break;
			}
		}

		// Start tracking when user pressed the left mouse button over a selection
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!SelectionVisible || e.Button != MouseButtons.Left)
				return;

			Point clPosition = new Point(e.X, e.Y);
			HitCode enHitCode = HitTest(clPosition);

			if (HitCode.None != enHitCode)
			{
				// The user has pushed the left mouse button over a selection
				// handle and can start tracking
				m_enTracking = enHitCode;
				m_stTrackOrigin = clPosition;
				m_stSelectionBeforeTracking = m_stSelection;
				// Capture keeps MouseMove and MouseUp coming when the cursor leaves the control.
				Capture = true; // Use mouse as long as the button is down
			}
		}

		// Finish tracking when user releases the left mouse button
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Releasing any button ends tracking and releases capture.
			if (m_enTracking != HitCode.None)
				m_enTracking = HitCode.None;

			Capture = false;
		}

		// Helper function to decide whether to start a selection move or resize
		private HitCode HitTest(Point clPoint)
		{
			const int SENSITIVITY = 5; // Pixels

			HitCode enHit = HitCode.None;

			// Calculate distance between cursor and the selection sides
			int dx1 = clPoint.X - m_stSelection.Left;
			int dx2 = clPoint.X - m_stSelection.Right;
			int dy1 = clPoint.Y - m_stSelection.Top;
			int dy2 = clPoint.Y - m_stSelection.Bottom;

			// Test all selection sides first
			if (dx1 >= -SENSITIVITY && dx2 <= SENSITIVITY && dy1 >= -SENSITIVITY && dy2 <= SENSITIVITY)
			{
				// Cursor is inside the selection (with sensitivity)

				// The cursor is close to a certain selection side if the distance
				// is less than SENSITIVITY. The code below
				// will set the appropriate tracking code flag
				if (Math.Abs(dx1) < SENSITIVITY)
					enHit |= HitCode.Left;
				if (Math.Abs(dx2) < SENSITIVITY)
					enHit |= HitCode.Right;
				if (Math.Abs(dy1) < SENSITIVITY)
					enHit |= HitCode.Top;
				if (Math.Abs(dy2) < SENSITIVITY)
					enHit |= HitCode.Bottom;

				// If the cursor is inside, but not near any of the sides that
				// define the rectangle, move the rectangle
				if (enHit == HitCode.None)
					enHit = HitCode.Move;
			}

			return enHit;
		}

		#endregion // Overrides
	}
}
