/*
 * Shows an image scaled down to fit an editor control, with a centered selection rectangle shaped
 * like the maximum target size, and on OK replaces the dialog's image with the selected region.
 * UpdateDisplay is the hub: load, rotate, reset and target-size changes all call it to recompute
 * the shared scale m_flScale, the shown image and the selection. GetSelectionRectInSourceCoords
 * divides control coordinates by that scale, so it depends on UpdateDisplay having run first.
 * Callers read the result through the Image property once the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// General image editor dialog.
	/// Show image with selection rectangle and return image with contents of
	/// selection rectangle. The resulting image has been resized to fit
	/// desired maximum size.
	/// </summary>
	public class ImageEditorDialog : System.Windows.Forms.Form
	{
		#region internal data
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>Image editor control.</summary>
		private ImageEditorControl m_clImageControl;
		/// <summary>OK button.</summary>
		private System.Windows.Forms.Button m_clOK;
		/// <summary>Cancel button.</summary>
		private System.Windows.Forms.Button m_clCancel;
		/// <summary>Rotate button.</summary>
		private System.Windows.Forms.Button m_clRotate;
		/// <summary>Label for "max image size".</summary>
		private System.Windows.Forms.Label label1;
		/// <summary>Max image size.</summary>
		private System.Windows.Forms.Label m_clMaximumImageSizeLabel;
		/// <summary>Current image size.</summary>
		private System.Windows.Forms.Label m_clCurrentImageSize;
		/// <summary>Label for "image size".</summary>
		private System.Windows.Forms.Label label3;
		/// <summary>Image has to be resized by this scale factor.</summary>
		private double m_flScale = 2;
		/// <summary>Size of the clip rectangle.</summary>
		private System.Windows.Forms.Label m_clClipRectangleSize;
		/// <summary>Label for "selection size".</summary>
		private System.Windows.Forms.Label label2;
		/// <summary>Target size.</summary>
		private System.Drawing.Size m_stMaxSize;
		/// <summary>Display / edited image.</summary>
		private System.Drawing.Image m_clImage;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Calls UpdateDisplay, which recenters the selection at its largest size.
		/// </summary>
		private System.Windows.Forms.Button m_clResetSelection;
		/// <summary>
		/// Holds TargetSize entries; a change of index in either box runs MaxTargetSizeChanged.
		/// </summary>
		private System.Windows.Forms.ComboBox m_clMaxTargetWidth;
		private System.Windows.Forms.ComboBox m_clMaxTargetHeight;
		/// <summary>
		/// Both target-size labels and boxes are set visible by AllowMaxTargetSizeSelection.
		/// </summary>
		private System.Windows.Forms.Label m_clMaxTargetWidthLabel;
		private System.Windows.Forms.Label m_clMaxTargetHeightLabel;

		/// <summary>Keep appearance of dialog over multiple uses.</summary>
		private PersistAppearance m_clPersistAppearance = new PersistAppearance("ImgEditor");
		#endregion

		/// <summary>Source image.</summary>
		public Image Image
		{
			// The same object the constructor received until OnOK assigns a new bitmap; rotation
			// acts on it in place.
			get {return m_clImage;}
		}
		
		/// <summary>Target size.</summary>
		public Size MaxTargetSize
		{
			get {return m_stMaxSize;}
			set
			{
				// Only a real change redraws, so reselecting an equal size leaves the user's
				// selection alone.
				if (m_stMaxSize != value)
				{
					m_stMaxSize = value;
					UpdateDisplay();
				}
			}
		}

		/// <summary>
		/// Constructs the image editor dialog.
		/// </summary>
		/// <param name="clImage">The source image.</param>
		/// <param name="stMaxSize">Target size.</param>
		public ImageEditorDialog ( Image clImage, Size stMaxSize )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Set data
			//
			m_clImage = clImage;
			// Must be set before the combo boxes get their entries: selecting them fires
			// MaxTargetSizeChanged, which then finds an equal size and skips UpdateDisplay.
			m_stMaxSize = stMaxSize;
			// Restores the position saved by OnClosing on an earlier use.
			m_clPersistAppearance.InitPosition(this);

			// Initialize maximum target size
			m_clMaxTargetWidth.Items.Add(new TargetSize(1, m_stMaxSize.Width));
			// While the height box is still empty, the change handler sees a null item and does
			// nothing.
			m_clMaxTargetWidth.SelectedIndex = 0;
			// The single entry shows "1", since TargetSize displays its index rather than its
			// pixel count.
			m_clMaxTargetHeight.Items.Add(new TargetSize(1, m_stMaxSize.Height));
			m_clMaxTargetHeight.SelectedIndex = 0;
		}

		/// <summary>
		/// Let the user select the maximum target size from the given widths and heights.
		/// </summary>
		public void AllowMaxTargetSizeSelection(int[] asdwWidths, int[] asdwHeights)
		{
		// The image is compared against each choice; it must not be null.
		Size sizeImage = m_clImage.Size;

		// Deselect before clearing so the change handler sees a null item instead of a stale one.
		m_clMaxTargetWidth.SelectedIndex = -1;
		m_clMaxTargetWidth.Items.Clear();

		// Picks the first width at least as large as the image. For image width 500 and widths
		// {320, 640, 800} this selects index 1 (640). Selecting fires MaxTargetSizeChanged while
		// the height box still holds its old item, so one redraw happens with a mixed size.
		for (int maxWidth_index = 0; maxWidth_index < asdwWidths.Length; maxWidth_index++) {
			m_clMaxTargetWidth.Items.Add(new TargetSize(maxWidth_index + 1, asdwWidths[maxWidth_index]));

			// Set max width selection to first larger than image
			if (m_clMaxTargetWidth.SelectedIndex == -1 && asdwWidths[maxWidth_index] >= sizeImage.Width)
				m_clMaxTargetWidth.SelectedIndex = m_clMaxTargetWidth.Items.Count - 1;
		}

		// If no larger image was available select the last
		if (m_clMaxTargetWidth.SelectedIndex == -1)
			m_clMaxTargetWidth.SelectedIndex = m_clMaxTargetWidth.Items.Count - 1;

		// Clearing leaves SelectedItem null, so the handler ignores the width change until a
		// height is chosen.
		m_clMaxTargetHeight.SelectedIndex = -1;
		m_clMaxTargetHeight.Items.Clear();
		
		for (int maxHeight_index = 0; maxHeight_index < asdwHeights.Length; maxHeight_index++) {
			m_clMaxTargetHeight.Items.Add(new TargetSize(maxHeight_index + 1, asdwHeights[maxHeight_index]));

			// Set max height selection to first larger than image
			if (m_clMaxTargetHeight.SelectedIndex == -1 && asdwHeights[maxHeight_index] >= sizeImage.Height)
				m_clMaxTargetHeight.SelectedIndex = m_clMaxTargetHeight.Items.Count - 1;
		}
		
		// If no larger image was available select the last
		if (m_clMaxTargetHeight.SelectedIndex == -1)
			m_clMaxTargetHeight.SelectedIndex = m_clMaxTargetHeight.Items.Count - 1;

		// Sets the size explicitly as well; with an empty array no item is selected and unboxing
		// the null item throws.
		MaxTargetSize = new Size(
			((TargetSize) m_clMaxTargetWidth.SelectedItem).m_sdwSizeInPixel,
			((TargetSize)m_clMaxTargetHeight.SelectedItem).m_sdwSizeInPixel);

		m_clMaxTargetWidthLabel.Visible = true;
		m_clMaxTargetWidth.Visible = true;
		m_clMaxTargetHeightLabel.Visible = true;
		m_clMaxTargetHeight.Visible = true;
	}
	
	/// <summary>
	/// Override: OnLoad.
	/// </summary>
	private void OnLoad(object sender, System.EventArgs e)
	{
		UpdateDisplay();
	}
	
	/// <summary>
	/// Override: OnClosing.
	/// </summary>
	protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
	{
		// Saves the position before the base raises Closing, so it is stored even if a handler
		// cancels.
		m_clPersistAppearance.SavePosition(this);
		base.OnClosing(e);
	}

	/// <summary>
	/// Rotate counterclockwise.
	/// </summary>
	private void OnRotate(object sender, System.EventArgs e)
	{
		// Rotate90FlipNone turns the image a quarter turn clockwise in place and swaps width and
		// height, so scale and selection must be rebuilt.
		m_clImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
		UpdateDisplay();
	}

	/// <summary>
	/// Reset the selection rectangle.
	/// </summary>
	private void OnResetSelection(object sender, System.EventArgs e)
	{
		UpdateDisplay();
	}

	/// <summary>
	/// OK: Take clipping from m_clSourceImage and resize to fit into
	///     display control. Move selection rectangle to center of updated
	///     clipping.
	/// </summary>
	private void OnOK(object sender, System.EventArgs e)
	{
		// UpdateDisplay always sets this true, so after load the clip normally runs; otherwise the
		// image stays as given.
		if (m_clImageControl.SelectionVisible)
		{
			// Clip image to selection rect
			Rectangle stRect = GetSelectionRectInSourceCoords();
			// The new bitmap has the selection's size in source pixels; MaxTargetSize is not
			// applied here.
			m_clImage = ClipImage(m_clImage, stRect);

			// Redraws the clipping at its own size, so the stored result keeps the selection's
			// dimensions.
			m_clImage = ResizeImage(m_clImage, stRect.Size, false);
		}
	}

	/// <summary>
	/// Clip from upper left corner with desired size.
	/// </summary>
	public static Bitmap ClipImage(Image clImageToClip, Rectangle stRect)
	{
		Size stSize = stRect.Size;

		// Clip smart control image to low res change control image
		Bitmap clResizedClipping = new Bitmap(stSize.Width, stSize.Height, PixelFormat.Format24bppRgb);
		// Copies the source pixels under stRect to the origin of the new bitmap at 1:1 scale.
		using (Graphics g = Graphics.FromImage(clResizedClipping))
			g.DrawImage(clImageToClip, new Rectangle(Point.Empty, stSize), stRect, GraphicsUnit.Pixel);

		return clResizedClipping;
	}

	/// <summary>
	/// Resize image to fit onto display (maybe "Math.Min()" here!?).
	/// </summary>
	public static Bitmap ResizeImage(Image clImageToResize, Size stSize, bool boKeepAspectRatio)
	{
		// Do math
		int desiredWidth = stSize.Width;
		int desiredHeight = stSize.Height;
		int Width = clImageToResize.Width;
		int Height = clImageToResize.Height;
		double widthRatio = (double)desiredWidth / Width;
		double heightRatio = (double)desiredHeight / Height;
		// Keeping the aspect ratio uses the larger ratio, so the image covers the target and
		// overflow is cut off evenly on both sides.
		if (boKeepAspectRatio)
		{
			if (widthRatio < heightRatio)
				widthRatio = heightRatio;
			else
				heightRatio = widthRatio;
		}

		int drawingWidth = (int)Math.Round(Width * widthRatio);
		int drawingHeight = (int)Math.Round(Height * heightRatio);
		// Negative when the drawing overflows. Example: 1000x600 into 399x240 gives ratios 0.399
		// and 0.4, drawing 400x240, drawingX -1, and -1 / 2 truncates to 0, dropping the rightmost
		// column.
		int drawingX = desiredWidth - drawingWidth;
		int drawingY = desiredHeight - drawingHeight;

		// Resize clipping using small bitmaps looks better. Otherwise color identification fails easily.
		Bitmap clResizedClipping = new Bitmap(stSize.Width, stSize.Height, PixelFormat.Format24bppRgb);
		using (Graphics g = Graphics.FromImage(clResizedClipping))
		{
			// These three settings give smoother downscaling at some cost in speed.
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.HighQuality;

			g.DrawImage(clImageToResize, drawingX / 2, drawingY / 2, drawingWidth, drawingHeight);
		}

		return clResizedClipping;
	}

	#region implementation
	/// <summary>
	/// Update image control according to clipping rect. Update anchor
	/// point information.
	/// </summary>
	private void UpdateDisplay()
	{
		// Determine scale showing the image fully
		double scaleX = (double)(m_clImageControl.Width) / (double)Image.Width;
		double scaleY = (double)(m_clImageControl.Height) / (double)Image.Height;
		// The smaller ratio fits the whole image; scales above 1 are capped so small images are
		// never enlarged.
		m_flScale = Math.Min(scaleX, scaleY);
		// Example: control 400x300, image 1000x600 gives 0.4 and 0.5, so 0.4.
		if (m_flScale >= 1)
			m_flScale = 1;

		// Set resized image to image control
		if (m_flScale > 0.001)
			m_flScale = Math.Floor(1024 * m_flScale) / 1024;
		int displayWidth = (int)Math.Round(this.Image.Width * m_flScale);
		int displayHeight = (int)Math.Round(this.Image.Height * m_flScale);

		// Determine image
		Image image = null;
		// At scale 1 the source object is shown directly instead of a resized copy.
		if (m_flScale >= 1)
			image = m_clImage;
		else
			image = ResizeImage(m_clImage, new Size(displayWidth, displayHeight), true);
		m_clImageControl.Image = image;

		// Set selection rect; keep aspect ratio
		double maxRatio = (double)MaxTargetSize.Height / (double)MaxTargetSize.Width;
		// Fits the target's height/width ratio into the image. For target 320x240 (ratio 0.75) and
		// image 1000x600, full width needs height 750, too tall, so the rectangle becomes 800x600.
		Size sizeRect = new Size(Image.Width, (int)Math.Round(maxRatio * Image.Width));
		if (sizeRect.Height > Image.Height)
			sizeRect = new Size((int)Math.Round(Image.Height / maxRatio), Image.Height);
		int rectWidth = (int)Math.Round(m_flScale * sizeRect.Width);
		int rectHeight = (int)Math.Round(m_flScale * sizeRect.Height);
		// At scale 0.3994 the 800x600 rectangle becomes 320x240, centered at x (399-320)/2 = 39, y
		// 0.
		m_clImageControl.Selection = new Rectangle(
			(displayWidth - rectWidth) / 2,
			(displayHeight - rectHeight) / 2,
			rectWidth,
			rectHeight);
		m_clImageControl.SelectionVisible = true;

		// Display informations
		m_clMaximumImageSizeLabel.Text = string.Format("{0}x{1}", MaxTargetSize.Width, MaxTargetSize.Height);
		m_clCurrentImageSize.Text = string.Format("{0}x{1}", this.Image.Width, this.Image.Height);
		if (m_clImageControl.SelectionVisible)
		{
			// Reads back through the scale, so the label shows the rounded source size rather than
			// the requested one.
			Rectangle stRect = GetSelectionRectInSourceCoords();
			m_clClipRectangleSize.Text = string.Format("{0}x{1}", stRect.Width, stRect.Height);
		}
		else
			m_clClipRectangleSize.Text = "";
	}

	/// <summary>
	/// Selection rectangle changed.
	/// </summary>
	private void OnSelectionRectChanged(object sender, System.EventArgs args)
	{
		// Runs on every change raised by the image control, keeping the size label current while
		// dragging.
		Rectangle stRect = GetSelectionRectInSourceCoords();
		m_clClipRectangleSize.Text = string.Format("{0}x{1}", stRect.Width, stRect.Height);
	}
	
	/// <summary>
	/// Get rect selection in source image coordinates.
	/// This should always be correct, even when downscaling.
	/// </summary>
	private Rectangle GetSelectionRectInSourceCoords()
	{
		// Division by m_flScale maps control pixels back to source pixels. Example: x 39, width
		// 320, height 240 at 0.3994 give 98, 801 and 601.
		int x = (int)Math.Round(m_clImageControl.Selection.X / m_flScale);
		int y = (int)Math.Round(m_clImageControl.Selection.Y / m_flScale);
		int width = (int)Math.Round(m_clImageControl.Selection.Width / m_flScale);
		int height = (int)Math.Round(m_clImageControl.Selection.Height / m_flScale);

		// Round to edges (except if we have only a few pixel margins).
		if (x <= 1) x = 0;
		// Offsets of one pixel or less snap to the edge, absorbing rounding from the scale.
		if (y <= 1) y = 0;
		if (width >= Image.Width - 1) width = Image.Width;
		// Sizes within one pixel of the image snap to the full size: 601 becomes 600 for a
		// 600-high image; a width of 801 stays.
		if (height >= Image.Height - 1) height = Image.Height;

		return new Rectangle(x, y, width, height);
	}
	
	/// <summary>
	/// Combobox with max image sizes selected changed down below.
	/// </summary>
	private void MaxTargetSizeChanged(object sender, System.EventArgs e)
	{
		// Either box can be empty during AllowMaxTargetSizeSelection, and unboxing a null item
		// would throw.
		if (m_clMaxTargetWidth.SelectedItem != null && m_clMaxTargetHeight.SelectedItem != null)
			MaxTargetSize = new Size(((TargetSize)m_clMaxTargetWidth.SelectedItem).m_sdwSizeInPixel,
				((TargetSize)m_clMaxTargetHeight.SelectedItem).m_sdwSizeInPixel);
	}
	
	/// <summary>
	/// Max. target size combobox entry.
	/// </summary>
	private struct TargetSize
	{
		public TargetSize(int sdwSizeForDisplay, int sdwSizeInPixel)
		{
			m_sdwSizeForDisplay = sdwSizeForDisplay;
			m_sdwSizeInPixel = sdwSizeInPixel;
		}

		/// <summary>
		/// One-based position in the list, shown to the user.
		/// </summary>
		public int m_sdwSizeForDisplay;
		public int m_sdwSizeInPixel;

		public override string ToString()
		{
			// The list shows the position number, not the pixel value.
			return m_sdwSizeForDisplay.ToString();
		}
	}
	#endregion

	#region Windows Form Designer generated code
	/// <summary>
	/// Properties come from the form's resources, so layout and texts are edited there; this wires
	/// the OK, rotate, reset, selection and combo-box events to the handlers above.
	/// </summary>
	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageEditorDialog));
		this.m_clImageControl = new ImageEditorControl();
		this.m_clOK = new System.Windows.Forms.Button();
		this.m_clRotate = new System.Windows.Forms.Button();
		this.m_clCancel = new System.Windows.Forms.Button();
		this.label1 = new System.Windows.Forms.Label();
		this.m_clMaximumImageSizeLabel = new System.Windows.Forms.Label();
		this.m_clCurrentImageSize = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.m_clClipRectangleSize = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.m_clResetSelection = new System.Windows.Forms.Button();
		this.m_clMaxTargetWidthLabel = new System.Windows.Forms.Label();
		this.m_clMaxTargetWidth = new System.Windows.Forms.ComboBox();
		this.m_clMaxTargetHeight = new System.Windows.Forms.ComboBox();
		this.m_clMaxTargetHeightLabel = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// m_clImageControl
		// 
		this.m_clImageControl.AccessibleDescription = resources.GetString("m_clImageControl.AccessibleDescription");
		this.m_clImageControl.AccessibleName = resources.GetString("m_clImageControl.AccessibleName");
		this.m_clImageControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clImageControl.Anchor")));
		this.m_clImageControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clImageControl.BackgroundImage")));
		this.m_clImageControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clImageControl.Dock")));
		this.m_clImageControl.Enabled = ((bool)(resources.GetObject("m_clImageControl.Enabled")));
		this.m_clImageControl.Font = ((System.Drawing.Font)(resources.GetObject("m_clImageControl.Font")));
		this.m_clImageControl.Image = ((System.Drawing.Image)(resources.GetObject("m_clImageControl.Image")));
		this.m_clImageControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clImageControl.ImeMode")));
		this.m_clImageControl.Location = ((System.Drawing.Point)(resources.GetObject("m_clImageControl.Location")));
		this.m_clImageControl.Name = "m_clImageControl";
		this.m_clImageControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clImageControl.RightToLeft")));
		this.m_clImageControl.Selection = new System.Drawing.Rectangle(0, 0, 0, 0);
		this.m_clImageControl.SelectionVisible = false;
		this.m_clImageControl.Size = ((System.Drawing.Size)(resources.GetObject("m_clImageControl.Size")));
		this.m_clImageControl.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_clImageControl.SizeMode")));
		this.m_clImageControl.TabIndex = ((int)(resources.GetObject("m_clImageControl.TabIndex")));
		this.m_clImageControl.TabStop = false;
		this.m_clImageControl.Text = resources.GetString("m_clImageControl.Text");
		this.m_clImageControl.Visible = ((bool)(resources.GetObject("m_clImageControl.Visible")));
		this.m_clImageControl.SelectionChanged += new Ixlavik.TouchPanel2V20.UIControls.ImageEditorControl.SelectionChangedEventHandler(this.OnSelectionRectChanged);
		// 
		// m_clOK
		// 
		this.m_clOK.AccessibleDescription = resources.GetString("m_clOK.AccessibleDescription");
		this.m_clOK.AccessibleName = resources.GetString("m_clOK.AccessibleName");
		this.m_clOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clOK.Anchor")));
		this.m_clOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clOK.BackgroundImage")));
		this.m_clOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.m_clOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clOK.Dock")));
		this.m_clOK.Enabled = ((bool)(resources.GetObject("m_clOK.Enabled")));
		this.m_clOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clOK.FlatStyle")));
		this.m_clOK.Font = ((System.Drawing.Font)(resources.GetObject("m_clOK.Font")));
		this.m_clOK.Image = ((System.Drawing.Image)(resources.GetObject("m_clOK.Image")));
		this.m_clOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.ImageAlign")));
		this.m_clOK.ImageIndex = ((int)(resources.GetObject("m_clOK.ImageIndex")));
		this.m_clOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clOK.ImeMode")));
		this.m_clOK.Location = ((System.Drawing.Point)(resources.GetObject("m_clOK.Location")));
		this.m_clOK.Name = "m_clOK";
		this.m_clOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clOK.RightToLeft")));
		this.m_clOK.Size = ((System.Drawing.Size)(resources.GetObject("m_clOK.Size")));
		this.m_clOK.TabIndex = ((int)(resources.GetObject("m_clOK.TabIndex")));
		this.m_clOK.Text = resources.GetString("m_clOK.Text");
		this.m_clOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clOK.TextAlign")));
		this.m_clOK.Visible = ((bool)(resources.GetObject("m_clOK.Visible")));
		this.m_clOK.Click += new System.EventHandler(this.OnOK);
		// 
		// m_clRotate
		// 
		this.m_clRotate.AccessibleDescription = resources.GetString("m_clRotate.AccessibleDescription");
		this.m_clRotate.AccessibleName = resources.GetString("m_clRotate.AccessibleName");
		this.m_clRotate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clRotate.Anchor")));
		this.m_clRotate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clRotate.BackgroundImage")));
		this.m_clRotate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clRotate.Dock")));
		this.m_clRotate.Enabled = ((bool)(resources.GetObject("m_clRotate.Enabled")));
		this.m_clRotate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clRotate.FlatStyle")));
		this.m_clRotate.Font = ((System.Drawing.Font)(resources.GetObject("m_clRotate.Font")));
		this.m_clRotate.Image = ((System.Drawing.Image)(resources.GetObject("m_clRotate.Image")));
		this.m_clRotate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clRotate.ImageAlign")));
		this.m_clRotate.ImageIndex = ((int)(resources.GetObject("m_clRotate.ImageIndex")));
		this.m_clRotate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clRotate.ImeMode")));
		this.m_clRotate.Location = ((System.Drawing.Point)(resources.GetObject("m_clRotate.Location")));
		this.m_clRotate.Name = "m_clRotate";
		this.m_clRotate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clRotate.RightToLeft")));
		this.m_clRotate.Size = ((System.Drawing.Size)(resources.GetObject("m_clRotate.Size")));
		this.m_clRotate.TabIndex = ((int)(resources.GetObject("m_clRotate.TabIndex")));
		this.m_clRotate.Text = resources.GetString("m_clRotate.Text");
		this.m_clRotate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clRotate.TextAlign")));
		this.m_clRotate.Visible = ((bool)(resources.GetObject("m_clRotate.Visible")));
		this.m_clRotate.Click += new System.EventHandler(this.OnRotate);
		// 
		// m_clCancel
		// 
		this.m_clCancel.AccessibleDescription = resources.GetString("m_clCancel.AccessibleDescription");
		this.m_clCancel.AccessibleName = resources.GetString("m_clCancel.AccessibleName");
		this.m_clCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCancel.Anchor")));
		this.m_clCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clCancel.BackgroundImage")));
		this.m_clCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.m_clCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCancel.Dock")));
		this.m_clCancel.Enabled = ((bool)(resources.GetObject("m_clCancel.Enabled")));
		this.m_clCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clCancel.FlatStyle")));
		this.m_clCancel.Font = ((System.Drawing.Font)(resources.GetObject("m_clCancel.Font")));
		this.m_clCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_clCancel.Image")));
		this.m_clCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.ImageAlign")));
		this.m_clCancel.ImageIndex = ((int)(resources.GetObject("m_clCancel.ImageIndex")));
		this.m_clCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCancel.ImeMode")));
		this.m_clCancel.Location = ((System.Drawing.Point)(resources.GetObject("m_clCancel.Location")));
		this.m_clCancel.Name = "m_clCancel";
		this.m_clCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCancel.RightToLeft")));
		this.m_clCancel.Size = ((System.Drawing.Size)(resources.GetObject("m_clCancel.Size")));
		this.m_clCancel.TabIndex = ((int)(resources.GetObject("m_clCancel.TabIndex")));
		this.m_clCancel.Text = resources.GetString("m_clCancel.Text");
		this.m_clCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCancel.TextAlign")));
		this.m_clCancel.Visible = ((bool)(resources.GetObject("m_clCancel.Visible")));
		// 
		// label1
		// 
		this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
		this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
		this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
		this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
		this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
		this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
		this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
		this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
		this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
		this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
		this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
		this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
		this.label1.Name = "label1";
		this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
		this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
		this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
		this.label1.Text = resources.GetString("label1.Text");
		this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
		this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
		// 
		// m_clMaximumImageSizeLabel
		// 
		this.m_clMaximumImageSizeLabel.AccessibleDescription = resources.GetString("m_clMaximumImageSizeLabel.AccessibleDescription");
		this.m_clMaximumImageSizeLabel.AccessibleName = resources.GetString("m_clMaximumImageSizeLabel.AccessibleName");
		this.m_clMaximumImageSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaximumImageSizeLabel.Anchor")));
		this.m_clMaximumImageSizeLabel.AutoSize = ((bool)(resources.GetObject("m_clMaximumImageSizeLabel.AutoSize")));
		this.m_clMaximumImageSizeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaximumImageSizeLabel.Dock")));
		this.m_clMaximumImageSizeLabel.Enabled = ((bool)(resources.GetObject("m_clMaximumImageSizeLabel.Enabled")));
		this.m_clMaximumImageSizeLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaximumImageSizeLabel.Font")));
		this.m_clMaximumImageSizeLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clMaximumImageSizeLabel.Image")));
		this.m_clMaximumImageSizeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaximumImageSizeLabel.ImageAlign")));
		this.m_clMaximumImageSizeLabel.ImageIndex = ((int)(resources.GetObject("m_clMaximumImageSizeLabel.ImageIndex")));
		this.m_clMaximumImageSizeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaximumImageSizeLabel.ImeMode")));
		this.m_clMaximumImageSizeLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaximumImageSizeLabel.Location")));
		this.m_clMaximumImageSizeLabel.Name = "m_clMaximumImageSizeLabel";
		this.m_clMaximumImageSizeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaximumImageSizeLabel.RightToLeft")));
		this.m_clMaximumImageSizeLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaximumImageSizeLabel.Size")));
		this.m_clMaximumImageSizeLabel.TabIndex = ((int)(resources.GetObject("m_clMaximumImageSizeLabel.TabIndex")));
		this.m_clMaximumImageSizeLabel.Text = resources.GetString("m_clMaximumImageSizeLabel.Text");
		this.m_clMaximumImageSizeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaximumImageSizeLabel.TextAlign")));
		this.m_clMaximumImageSizeLabel.Visible = ((bool)(resources.GetObject("m_clMaximumImageSizeLabel.Visible")));
		// 
		// m_clCurrentImageSize
		// 
		this.m_clCurrentImageSize.AccessibleDescription = resources.GetString("m_clCurrentImageSize.AccessibleDescription");
		this.m_clCurrentImageSize.AccessibleName = resources.GetString("m_clCurrentImageSize.AccessibleName");
		this.m_clCurrentImageSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clCurrentImageSize.Anchor")));
		this.m_clCurrentImageSize.AutoSize = ((bool)(resources.GetObject("m_clCurrentImageSize.AutoSize")));
		this.m_clCurrentImageSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clCurrentImageSize.Dock")));
		this.m_clCurrentImageSize.Enabled = ((bool)(resources.GetObject("m_clCurrentImageSize.Enabled")));
		this.m_clCurrentImageSize.Font = ((System.Drawing.Font)(resources.GetObject("m_clCurrentImageSize.Font")));
		this.m_clCurrentImageSize.Image = ((System.Drawing.Image)(resources.GetObject("m_clCurrentImageSize.Image")));
		this.m_clCurrentImageSize.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCurrentImageSize.ImageAlign")));
		this.m_clCurrentImageSize.ImageIndex = ((int)(resources.GetObject("m_clCurrentImageSize.ImageIndex")));
		this.m_clCurrentImageSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clCurrentImageSize.ImeMode")));
		this.m_clCurrentImageSize.Location = ((System.Drawing.Point)(resources.GetObject("m_clCurrentImageSize.Location")));
		this.m_clCurrentImageSize.Name = "m_clCurrentImageSize";
		this.m_clCurrentImageSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clCurrentImageSize.RightToLeft")));
		this.m_clCurrentImageSize.Size = ((System.Drawing.Size)(resources.GetObject("m_clCurrentImageSize.Size")));
		this.m_clCurrentImageSize.TabIndex = ((int)(resources.GetObject("m_clCurrentImageSize.TabIndex")));
		this.m_clCurrentImageSize.Text = resources.GetString("m_clCurrentImageSize.Text");
		this.m_clCurrentImageSize.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clCurrentImageSize.TextAlign")));
		this.m_clCurrentImageSize.Visible = ((bool)(resources.GetObject("m_clCurrentImageSize.Visible")));
		// 
		// label3
		// 
		this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
		this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
		this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
		this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
		this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
		this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
		this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
		this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
		this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
		this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
		this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
		this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
		this.label3.Name = "label3";
		this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
		this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
		this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
		this.label3.Text = resources.GetString("label3.Text");
		this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
		this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
		// 
		// m_clClipRectangleSize
		// 
		this.m_clClipRectangleSize.AccessibleDescription = resources.GetString("m_clClipRectangleSize.AccessibleDescription");
		this.m_clClipRectangleSize.AccessibleName = resources.GetString("m_clClipRectangleSize.AccessibleName");
		this.m_clClipRectangleSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clClipRectangleSize.Anchor")));
		this.m_clClipRectangleSize.AutoSize = ((bool)(resources.GetObject("m_clClipRectangleSize.AutoSize")));
		this.m_clClipRectangleSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clClipRectangleSize.Dock")));
		this.m_clClipRectangleSize.Enabled = ((bool)(resources.GetObject("m_clClipRectangleSize.Enabled")));
		this.m_clClipRectangleSize.Font = ((System.Drawing.Font)(resources.GetObject("m_clClipRectangleSize.Font")));
		this.m_clClipRectangleSize.Image = ((System.Drawing.Image)(resources.GetObject("m_clClipRectangleSize.Image")));
		this.m_clClipRectangleSize.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clClipRectangleSize.ImageAlign")));
		this.m_clClipRectangleSize.ImageIndex = ((int)(resources.GetObject("m_clClipRectangleSize.ImageIndex")));
		this.m_clClipRectangleSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clClipRectangleSize.ImeMode")));
		this.m_clClipRectangleSize.Location = ((System.Drawing.Point)(resources.GetObject("m_clClipRectangleSize.Location")));
		this.m_clClipRectangleSize.Name = "m_clClipRectangleSize";
		this.m_clClipRectangleSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clClipRectangleSize.RightToLeft")));
		this.m_clClipRectangleSize.Size = ((System.Drawing.Size)(resources.GetObject("m_clClipRectangleSize.Size")));
		this.m_clClipRectangleSize.TabIndex = ((int)(resources.GetObject("m_clClipRectangleSize.TabIndex")));
		this.m_clClipRectangleSize.Text = resources.GetString("m_clClipRectangleSize.Text");
		this.m_clClipRectangleSize.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clClipRectangleSize.TextAlign")));
		this.m_clClipRectangleSize.Visible = ((bool)(resources.GetObject("m_clClipRectangleSize.Visible")));
		// 
		// label2
		// 
		this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
		this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
		this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
		this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
		this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
		this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
		this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
		this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
		this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
		this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
		this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
		this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
		this.label2.Name = "label2";
		this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
		this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
		this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
		this.label2.Text = resources.GetString("label2.Text");
		this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
		this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
		// 
		// label4
		// 
		this.label4.AccessibleDescription = resources.GetString("label4.AccessibleDescription");
		this.label4.AccessibleName = resources.GetString("label4.AccessibleName");
		this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
		this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
		this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
		this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
		this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
		this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
		this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
		this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
		this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
		this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
		this.label4.Name = "label4";
		this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
		this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
		this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
		this.label4.Text = resources.GetString("label4.Text");
		this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
		this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
		// 
		// label5
		// 
		this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
		this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
		this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
		this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
		this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
		this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
		this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
		this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
		this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
		this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
		this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
		this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
		this.label5.Name = "label5";
		this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
		this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
		this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
		this.label5.Text = resources.GetString("label5.Text");
		this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
		this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
		// 
		// label6
		// 
		this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
		this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
		this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
		this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
		this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
		this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
		this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
		this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
		this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.ImageAlign")));
		this.label6.ImageIndex = ((int)(resources.GetObject("label6.ImageIndex")));
		this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label6.ImeMode")));
		this.label6.Location = ((System.Drawing.Point)(resources.GetObject("label6.Location")));
		this.label6.Name = "label6";
		this.label6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label6.RightToLeft")));
		this.label6.Size = ((System.Drawing.Size)(resources.GetObject("label6.Size")));
		this.label6.TabIndex = ((int)(resources.GetObject("label6.TabIndex")));
		this.label6.Text = resources.GetString("label6.Text");
		this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.TextAlign")));
		this.label6.Visible = ((bool)(resources.GetObject("label6.Visible")));
		// 
		// m_clResetSelection
		// 
		this.m_clResetSelection.AccessibleDescription = resources.GetString("m_clResetSelection.AccessibleDescription");
		this.m_clResetSelection.AccessibleName = resources.GetString("m_clResetSelection.AccessibleName");
		this.m_clResetSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clResetSelection.Anchor")));
		this.m_clResetSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clResetSelection.BackgroundImage")));
		this.m_clResetSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clResetSelection.Dock")));
		this.m_clResetSelection.Enabled = ((bool)(resources.GetObject("m_clResetSelection.Enabled")));
		this.m_clResetSelection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_clResetSelection.FlatStyle")));
		this.m_clResetSelection.Font = ((System.Drawing.Font)(resources.GetObject("m_clResetSelection.Font")));
		this.m_clResetSelection.Image = ((System.Drawing.Image)(resources.GetObject("m_clResetSelection.Image")));
		this.m_clResetSelection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clResetSelection.ImageAlign")));
		this.m_clResetSelection.ImageIndex = ((int)(resources.GetObject("m_clResetSelection.ImageIndex")));
		this.m_clResetSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clResetSelection.ImeMode")));
		this.m_clResetSelection.Location = ((System.Drawing.Point)(resources.GetObject("m_clResetSelection.Location")));
		this.m_clResetSelection.Name = "m_clResetSelection";
		this.m_clResetSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clResetSelection.RightToLeft")));
		this.m_clResetSelection.Size = ((System.Drawing.Size)(resources.GetObject("m_clResetSelection.Size")));
		this.m_clResetSelection.TabIndex = ((int)(resources.GetObject("m_clResetSelection.TabIndex")));
		this.m_clResetSelection.Text = resources.GetString("m_clResetSelection.Text");
		this.m_clResetSelection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clResetSelection.TextAlign")));
		this.m_clResetSelection.Visible = ((bool)(resources.GetObject("m_clResetSelection.Visible")));
		this.m_clResetSelection.Click += new System.EventHandler(this.OnResetSelection);
		// 
		// m_clMaxTargetWidthLabel
		// 
		this.m_clMaxTargetWidthLabel.AccessibleDescription = resources.GetString("m_clMaxTargetWidthLabel.AccessibleDescription");
		this.m_clMaxTargetWidthLabel.AccessibleName = resources.GetString("m_clMaxTargetWidthLabel.AccessibleName");
		this.m_clMaxTargetWidthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaxTargetWidthLabel.Anchor")));
		this.m_clMaxTargetWidthLabel.AutoSize = ((bool)(resources.GetObject("m_clMaxTargetWidthLabel.AutoSize")));
		this.m_clMaxTargetWidthLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaxTargetWidthLabel.Dock")));
		this.m_clMaxTargetWidthLabel.Enabled = ((bool)(resources.GetObject("m_clMaxTargetWidthLabel.Enabled")));
		this.m_clMaxTargetWidthLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaxTargetWidthLabel.Font")));
		this.m_clMaxTargetWidthLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clMaxTargetWidthLabel.Image")));
		this.m_clMaxTargetWidthLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxTargetWidthLabel.ImageAlign")));
		this.m_clMaxTargetWidthLabel.ImageIndex = ((int)(resources.GetObject("m_clMaxTargetWidthLabel.ImageIndex")));
		this.m_clMaxTargetWidthLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaxTargetWidthLabel.ImeMode")));
		this.m_clMaxTargetWidthLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaxTargetWidthLabel.Location")));
		this.m_clMaxTargetWidthLabel.Name = "m_clMaxTargetWidthLabel";
		this.m_clMaxTargetWidthLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaxTargetWidthLabel.RightToLeft")));
		this.m_clMaxTargetWidthLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaxTargetWidthLabel.Size")));
		this.m_clMaxTargetWidthLabel.TabIndex = ((int)(resources.GetObject("m_clMaxTargetWidthLabel.TabIndex")));
		this.m_clMaxTargetWidthLabel.Text = resources.GetString("m_clMaxTargetWidthLabel.Text");
		this.m_clMaxTargetWidthLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxTargetWidthLabel.TextAlign")));
		this.m_clMaxTargetWidthLabel.Visible = ((bool)(resources.GetObject("m_clMaxTargetWidthLabel.Visible")));
		// 
		// m_clMaxTargetWidth
		// 
		this.m_clMaxTargetWidth.AccessibleDescription = resources.GetString("m_clMaxTargetWidth.AccessibleDescription");
		this.m_clMaxTargetWidth.AccessibleName = resources.GetString("m_clMaxTargetWidth.AccessibleName");
		this.m_clMaxTargetWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaxTargetWidth.Anchor")));
		this.m_clMaxTargetWidth.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clMaxTargetWidth.BackgroundImage")));
		this.m_clMaxTargetWidth.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaxTargetWidth.Dock")));
		this.m_clMaxTargetWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.m_clMaxTargetWidth.Enabled = ((bool)(resources.GetObject("m_clMaxTargetWidth.Enabled")));
		this.m_clMaxTargetWidth.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaxTargetWidth.Font")));
		this.m_clMaxTargetWidth.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaxTargetWidth.ImeMode")));
		this.m_clMaxTargetWidth.IntegralHeight = ((bool)(resources.GetObject("m_clMaxTargetWidth.IntegralHeight")));
		this.m_clMaxTargetWidth.ItemHeight = ((int)(resources.GetObject("m_clMaxTargetWidth.ItemHeight")));
		this.m_clMaxTargetWidth.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaxTargetWidth.Location")));
		this.m_clMaxTargetWidth.MaxDropDownItems = ((int)(resources.GetObject("m_clMaxTargetWidth.MaxDropDownItems")));
		this.m_clMaxTargetWidth.MaxLength = ((int)(resources.GetObject("m_clMaxTargetWidth.MaxLength")));
		this.m_clMaxTargetWidth.Name = "m_clMaxTargetWidth";
		this.m_clMaxTargetWidth.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaxTargetWidth.RightToLeft")));
		this.m_clMaxTargetWidth.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaxTargetWidth.Size")));
		this.m_clMaxTargetWidth.TabIndex = ((int)(resources.GetObject("m_clMaxTargetWidth.TabIndex")));
		this.m_clMaxTargetWidth.Text = resources.GetString("m_clMaxTargetWidth.Text");
		this.m_clMaxTargetWidth.Visible = ((bool)(resources.GetObject("m_clMaxTargetWidth.Visible")));
		this.m_clMaxTargetWidth.SelectedIndexChanged += new System.EventHandler(this.MaxTargetSizeChanged);
		// 
		// m_clMaxTargetHeight
		// 
		this.m_clMaxTargetHeight.AccessibleDescription = resources.GetString("m_clMaxTargetHeight.AccessibleDescription");
		this.m_clMaxTargetHeight.AccessibleName = resources.GetString("m_clMaxTargetHeight.AccessibleName");
		this.m_clMaxTargetHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaxTargetHeight.Anchor")));
		this.m_clMaxTargetHeight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_clMaxTargetHeight.BackgroundImage")));
		this.m_clMaxTargetHeight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaxTargetHeight.Dock")));
		this.m_clMaxTargetHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.m_clMaxTargetHeight.Enabled = ((bool)(resources.GetObject("m_clMaxTargetHeight.Enabled")));
		this.m_clMaxTargetHeight.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaxTargetHeight.Font")));
		this.m_clMaxTargetHeight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaxTargetHeight.ImeMode")));
		this.m_clMaxTargetHeight.IntegralHeight = ((bool)(resources.GetObject("m_clMaxTargetHeight.IntegralHeight")));
		this.m_clMaxTargetHeight.ItemHeight = ((int)(resources.GetObject("m_clMaxTargetHeight.ItemHeight")));
		this.m_clMaxTargetHeight.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaxTargetHeight.Location")));
		this.m_clMaxTargetHeight.MaxDropDownItems = ((int)(resources.GetObject("m_clMaxTargetHeight.MaxDropDownItems")));
		this.m_clMaxTargetHeight.MaxLength = ((int)(resources.GetObject("m_clMaxTargetHeight.MaxLength")));
		this.m_clMaxTargetHeight.Name = "m_clMaxTargetHeight";
		this.m_clMaxTargetHeight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaxTargetHeight.RightToLeft")));
		this.m_clMaxTargetHeight.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaxTargetHeight.Size")));
		this.m_clMaxTargetHeight.TabIndex = ((int)(resources.GetObject("m_clMaxTargetHeight.TabIndex")));
		this.m_clMaxTargetHeight.Text = resources.GetString("m_clMaxTargetHeight.Text");
		this.m_clMaxTargetHeight.Visible = ((bool)(resources.GetObject("m_clMaxTargetHeight.Visible")));
		this.m_clMaxTargetHeight.SelectedIndexChanged += new System.EventHandler(this.MaxTargetSizeChanged);
		// 
		// m_clMaxTargetHeightLabel
		// 
		this.m_clMaxTargetHeightLabel.AccessibleDescription = resources.GetString("m_clMaxTargetHeightLabel.AccessibleDescription");
		this.m_clMaxTargetHeightLabel.AccessibleName = resources.GetString("m_clMaxTargetHeightLabel.AccessibleName");
		this.m_clMaxTargetHeightLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_clMaxTargetHeightLabel.Anchor")));
		this.m_clMaxTargetHeightLabel.AutoSize = ((bool)(resources.GetObject("m_clMaxTargetHeightLabel.AutoSize")));
		this.m_clMaxTargetHeightLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_clMaxTargetHeightLabel.Dock")));
		this.m_clMaxTargetHeightLabel.Enabled = ((bool)(resources.GetObject("m_clMaxTargetHeightLabel.Enabled")));
		this.m_clMaxTargetHeightLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_clMaxTargetHeightLabel.Font")));
		this.m_clMaxTargetHeightLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_clMaxTargetHeightLabel.Image")));
		this.m_clMaxTargetHeightLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxTargetHeightLabel.ImageAlign")));
		this.m_clMaxTargetHeightLabel.ImageIndex = ((int)(resources.GetObject("m_clMaxTargetHeightLabel.ImageIndex")));
		this.m_clMaxTargetHeightLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_clMaxTargetHeightLabel.ImeMode")));
		this.m_clMaxTargetHeightLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_clMaxTargetHeightLabel.Location")));
		this.m_clMaxTargetHeightLabel.Name = "m_clMaxTargetHeightLabel";
		this.m_clMaxTargetHeightLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_clMaxTargetHeightLabel.RightToLeft")));
		this.m_clMaxTargetHeightLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_clMaxTargetHeightLabel.Size")));
		this.m_clMaxTargetHeightLabel.TabIndex = ((int)(resources.GetObject("m_clMaxTargetHeightLabel.TabIndex")));
		this.m_clMaxTargetHeightLabel.Text = resources.GetString("m_clMaxTargetHeightLabel.Text");
		this.m_clMaxTargetHeightLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_clMaxTargetHeightLabel.TextAlign")));
		this.m_clMaxTargetHeightLabel.Visible = ((bool)(resources.GetObject("m_clMaxTargetHeightLabel.Visible")));
		// 
		// ImageEditorDialog
		// 
		this.AcceptButton = this.m_clOK;
		this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
		this.AccessibleName = resources.GetString("$this.AccessibleName");
		this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
		this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
		this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
		this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
		this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
		this.CancelButton = this.m_clCancel;
		this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
		this.Controls.Add(this.label6);
		this.Controls.Add(this.label5);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.m_clMaximumImageSizeLabel);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.m_clCancel);
		this.Controls.Add(this.m_clRotate);
		this.Controls.Add(this.m_clOK);
		this.Controls.Add(this.m_clResetSelection);
		this.Controls.Add(this.m_clMaxTargetWidthLabel);
		this.Controls.Add(this.m_clMaxTargetWidth);
		this.Controls.Add(this.m_clMaxTargetHeightLabel);
		this.Controls.Add(this.m_clMaxTargetHeight);
		this.Controls.Add(this.m_clImageControl);
		this.Controls.Add(this.m_clCurrentImageSize);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.m_clClipRectangleSize);
		this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
		this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
		this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
		this.MaximizeBox = false;
		this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
		this.MinimizeBox = false;
		this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
		this.Name = "ImageEditorDialog";
		this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
		this.ShowInTaskbar = false;
		this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
		this.Text = resources.GetString("$this.Text");
		this.Load += new System.EventHandler(this.OnLoad);
		this.ResumeLayout(false);

	}
	#endregion
}
}
