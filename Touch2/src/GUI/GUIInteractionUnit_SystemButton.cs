/*
 * Provides two controls for the page frame. GUISystemLabel paints a caption onto a copy of its
 * bitmap and, on every paint, calls the parent BaseForm's SetPageIndexAndSubPageButtons.
 * GUISystemButton shows a released, pushed or locked bitmap and navigates by its SystemButtonType
 * when pressed. A press repaints the button as pushed, asks the per-instance boValidating
 * handlers, raises ChangePage, switches pages and hands the page it reached to the static
 * PushedEvent. A release clears the pushed state and repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
   public class GUISystemLabel : GUIInteractionUnit
   {
      /// <summary>
      /// Background image that must be set before the first paint; Draw works on a copy, so this
      /// bitmap never receives the caption.
      /// </summary>
      public System.Drawing.Bitmap clBitmap;

      public string strCaption;


      // default constructor
      public GUISystemLabel() {
      }

      public override void DrawBackground(PaintEventArgs clPaintArgs)
      {
      }

      public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
      {
        // Drawing on a per-paint copy keeps the caption from piling up on clBitmap across
        // repaints.
        Bitmap clBackgroundBitmap = new Bitmap(clBitmap);
        // Parent must be a BaseForm; any other parent throws InvalidCastException here.
        BaseForm clForm = (BaseForm)Parent;
        System.Drawing.Font clLabelFont = GUI.CreateFont(FontSizeAndStyle.Large);
        System.Drawing.StringFormat clLabelFormat = new System.Drawing.StringFormat();
        // The caption box spans the full width and the main bar band minus 15 pixels at the top
        // and bottom. For example, a band height of 80 leaves 50 pixels, starting at
        // cwMainBarBorderTop + 15.
        System.Drawing.RectangleF clLabelRectangle = new Rectangle(
          0, GUI.cwMainBarBorderTop + 15,
          Width, GUI.cwMainBarHeight - 30);
        System.Drawing.Rectangle clDstRect;
        // This rectangle becomes the source of the later DrawImage, and the clip rectangle is its
        // destination. With refresh the same area is copied 1:1, so a clip of (10,0,50,20) takes
        // exactly those bitmap pixels. Without refresh the whole bitmap is scaled into the clip
        // rectangle.
        if (boRefresh) 
        {
          clDstRect = clPaintArgs.ClipRectangle;
        } else {
          clDstRect = new System.Drawing.Rectangle(0, 0,
            clBackgroundBitmap.Size.Width, clBackgroundBitmap.Size.Height);
        }

        // Called on every paint, so each repaint of the label also reaches the form.
        clForm.SetPageIndexAndSubPageButtons();

        clLabelFormat.LineAlignment = System.Drawing.StringAlignment.Center;
        clLabelFormat.Alignment = System.Drawing.StringAlignment.Center;
        System.Drawing.Color clTextColor = GUI.clTextColorMainbar;
        System.Drawing.Graphics clGraphicsObj = System.Drawing.Graphics.FromImage(clBackgroundBitmap);
        System.Drawing.SolidBrush clTextBrush = new System.Drawing.SolidBrush(clTextColor);

        // An empty caption skips the text but still paints the bitmap.
        if (strCaption != "")
        {
          clGraphicsObj.DrawString(
            strCaption,
            clLabelFont,
            clTextBrush,
            clLabelRectangle,
            clLabelFormat);
        }
        clPaintArgs.Graphics.DrawImage(
          clBackgroundBitmap,
          clPaintArgs.ClipRectangle,
          clDstRect,
          GraphicsUnit.Pixel);
        clTextBrush.Dispose();
        clGraphicsObj.Dispose();
        clBackgroundBitmap.Dispose();
        clLabelFormat.Dispose();
        clLabelFont.Dispose();
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        Draw(e, true);
      }

      protected override void OnPaintBackground(PaintEventArgs pevent)
      {
        DrawBackground(pevent);
      }
   }

   /// <remarks>
   /// Class GUISystemButton implements a system button control.
   /// </remarks>
   public class GUISystemButton : GUIInteractionUnit
   {
      public System.Drawing.Bitmap clBitmapReleased;
      public System.Drawing.Bitmap clBitmapPushed;
      public System.Drawing.Bitmap clBitmapLocked;
      public SystemButtonType enButtonType;

      /// <summary>
      /// Set on press and cleared on release; Draw uses it only while the button is Enabled.
      /// </summary>
      private bool m_boPushed;

      private const ushort m_cwShortLong = 500; // [ms]

      private delegate void ButtonPushedLongInvokation();


      public delegate void PushedDelegate(BasePage clDestinationPage);

      /// <summary>
      /// Static: every system button raises the same subscriber list, with the page the press
      /// reached or null.
      /// </summary>
      private static PushedDelegate m_PushedEvent;

      public static event PushedDelegate PushedEvent
      {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}


      public delegate bool boValidatingDelegate(object clSender);

      private boValidatingDelegate m_boValidatingEvent;

      public event boValidatingDelegate boValidating
      {add {m_boValidatingEvent += value;} remove {m_boValidatingEvent -= value;}}


      public delegate void ChangePageDelegate(object clSender);

      private ChangePageDelegate m_ChangePageEvent;

      public event ChangePageDelegate ChangePage
      {add {m_ChangePageEvent += value;} remove {m_ChangePageEvent -= value;}}


      public override void DrawBackground(PaintEventArgs clPaintArgs)
      {
      }

      /// <summary>
      /// A disabled button always shows clBitmapLocked, whatever m_boPushed holds; the rectangle
      /// choice works as in GUISystemLabel.Draw, as the source of the copy.
      /// </summary>
      public override void Draw(PaintEventArgs e, bool boRefresh)
      {
        System.Drawing.Rectangle clDstRect;
        if (boRefresh) 
        {
          clDstRect = e.ClipRectangle;
        } else {
          clDstRect = new System.Drawing.Rectangle(0, 0,
            this.Width, this.Height);
        }

        if (Enabled)
        {
          if (m_boPushed)
          {
            e.Graphics.DrawImage(
              clBitmapPushed,
              e.ClipRectangle,
              clDstRect,
              GraphicsUnit.Pixel);
          } else
          {
            e.Graphics.DrawImage(
              clBitmapReleased,
              e.ClipRectangle,
              clDstRect,
              GraphicsUnit.Pixel);
          }
        } else
        {
          e.Graphics.DrawImage(
            clBitmapLocked,
            e.ClipRectangle,
            clDstRect,
            GraphicsUnit.Pixel);
        }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        Draw(e, true);
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         DrawBackground(e);
      }

      protected override void OnMouseDown(MouseEventArgs e)
      {
        base.OnMouseDown(e);

        BaseForm clSourcePage = (BaseForm)Parent;
        // Paints through CreateGraphics right away instead of waiting for a paint message, so the
        // pushed image is on screen before validation and navigation run.
        System.Windows.Forms.PaintEventArgs clPaintEvent =
          new PaintEventArgs(CreateGraphics(), ClientRectangle);
        System.Windows.Forms.Form clDestinationPage = null;

        GUI.Beep();
        m_boPushed = true;
        Draw(clPaintEvent, true);

        // With several validators only the last one's return value counts, as with any multicast
        // delegate. On false the method returns with m_boPushed still true until the release.
        if ((m_boValidatingEvent != null) && !m_boValidatingEvent(this))
        {
          // abort invalid actions
          return;
        }

        // ChangePage runs after validation and before any page is shown, even when the switch
        // below ends up changing nothing.
        if (m_ChangePageEvent != null)
        {
           m_ChangePageEvent(this);
        }

        switch (enButtonType)
        {
            case SystemButtonType.Home:
                // Needs a start page other than the current one; a refused password leaves the
                // destination null. The old page goes to FreePageMemory only after the new one is
                // in front.
                if ((Program.clStartPage != null) && (clSourcePage != Program.clStartPage))
                {
                    if (GUI.boCheckPassword(Program.clStartPage))
                    {
                        clDestinationPage = Program.clStartPage;
                        GUI.StartMeasureInterval(
                          "Activate Page NavigationHome",
                          true /* time interval memory for profiling */);
                        Program.clStartPage.Show();
                        Program.clStartPage.BringToFront();
                        GUI.FreePageMemory(Program.clStartPage, clSourcePage);
                    }
                }
                break;
            case SystemButtonType.NavigationHome:
                    if ((GUI.clNavigationHome != null) && (clSourcePage != GUI.clNavigationHome))
                    {
                        if (GUI.boCheckPassword(GUI.clNavigationHome))
                        {
                            clDestinationPage = GUI.clNavigationHome;
                            GUI.StartMeasureInterval(
                              "Activate Page NavigationHome",
                              true /* time interval memory for profiling */);
                            GUI.clNavigationHome.Show();
                            GUI.clNavigationHome.BringToFront();
                            GUI.FreePageMemory(GUI.clNavigationHome, clSourcePage);
                        }
                }
                break;
            case SystemButtonType.Up:
                // typecast BaseForm to Configuration.Page
                    Configuration.Page clPageConfig = (Configuration.Page)clSourcePage.Tag;

                    // change page if not on application level
                    BaseForm clParentPage;
                    // Relies on the source page's Tag holding a Configuration.Page. A
                    // wParentPageID missing from clGUIPages leaves the page unchanged and the
                    // destination null.
                    if (GUI.clGUIPages.TryGetValue(clPageConfig.wParentPageID, out clParentPage))
                    {
                        if (GUI.boCheckPassword(clParentPage))
                        {
                            clDestinationPage = clParentPage;
                            clParentPage.Show();
                            clParentPage.BringToFront();
                            GUI.FreePageMemory(clParentPage, clSourcePage);
                        }
                }
                break;
            case SystemButtonType.Backward:
                // The neighbour is shown only if the source form links one; at either end of the
                // chain nothing happens.
                if (clSourcePage.clPreviousSubPage != null)
                {
                    clDestinationPage = clSourcePage.clPreviousSubPage;

                    GUI.StartMeasureInterval(
                      "Activate Page " + clDestinationPage.Text,
                      true /* time interval memory for profiling */);
                    clDestinationPage.Show();
                    clDestinationPage.BringToFront();
                    GUI.FreePageMemory(clDestinationPage, clSourcePage);
                }
                break;
            case SystemButtonType.Forward:
                if (clSourcePage.clNextSubPage != null)
                {
                    clDestinationPage = clSourcePage.clNextSubPage;

                    GUI.StartMeasureInterval(
                      "Activate Page " + clDestinationPage.Text,
                      true /* time interval memory for profiling */);
                    clDestinationPage.Show();
                    clDestinationPage.BringToFront();
                    GUI.FreePageMemory(clDestinationPage, clSourcePage);
                }
                break;
            case SystemButtonType.SystemSettings:
                // Outside the preview the settings form is created on first use and reused
                // afterwards. The break inside this if keeps the preview-only lines below from
                // running.
                if (!Program.boPreview)
                {
                    if (Program.clFrmSystemSettings == null)
                    {
                        Program.clFrmSystemSettings = new FrmSystemSettingsFirst();
                    }
                    if (GUI.boCheckPassword(Program.clFrmSystemSettings))
                    {
                        clDestinationPage = Program.clFrmSystemSettings;
                        Program.clFrmSystemSettings.Show();
                        Program.clFrmSystemSettings.BringToFront();
                        GUI.FreePageMemory(Program.clFrmSystemSettings, clSourcePage);
                    }
                    break;
                }
                    MessageBox.Show("This function is not available in the preview!", "Function not available!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Forces the released look after the modal box; the base release then raises
                    // ReleasedEvent with null mouse args.
                    this.OnMouseUp(null);
                break;
            default:
                // A SystemButtonType without a case throws here, after the validating and
                // ChangePage handlers have already run.
                throw new GUIException("Unknown SystemButton type: " + enButtonType.ToString());
        }

        // call application provided code
        if (m_PushedEvent != null)
        {
            // The cast fails at runtime when the page is not a BasePage, and null passes.
            m_PushedEvent((BasePage)clDestinationPage);
        }
      }

      /// <summary>
      /// base.OnMouseUp raises ReleasedEvent before the released image is drawn directly through
      /// CreateGraphics.
      /// </summary>
      protected override void OnMouseUp(MouseEventArgs e)
      {
        System.Windows.Forms.PaintEventArgs clPaintEvent =
           new PaintEventArgs(CreateGraphics(), ClientRectangle);
        base.OnMouseUp(e);

        m_boPushed = false;
        Draw(clPaintEvent, true);
      }
   }
}
