/*
 * Implements a shortcut button that draws its caption onto a released or pushed bitmap and runs
 * its configured function when pressed. The configuration is read from Tag as a
 * Configuration.TButton. Navigation shows another page after a password check, the browser and
 * network-stream functions open their viewers, and other functions only restore the look. Each
 * press also starts a one-shot one-second timer. If the timer fires before the release, its
 * callback moves to the UI thread and opens a dialog that edits the caption and browser link,
 * writing any changes into the configuration. The static PushedEvent reports the page the press
 * reached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUI
{
    public class GUIShortcutButton : GUIInteractionUnit
    {
        /// <summary>
        /// Set by the first constructor only; the copy constructor leaves it at its default.
        /// </summary>
        public ShortcutLocation enShortcutLocation;
        public ShortcutPosition enShortcutPosition;


        public delegate void ShortcutButtonPushedDelegate(BaseForm clDestinationPage);
        private static ShortcutButtonPushedDelegate m_PushedEvent;

        public static event ShortcutButtonPushedDelegate PushedEvent
        {add {m_PushedEvent += value;} remove {m_PushedEvent -= value;}}


        public System.Drawing.Bitmap clBitmapReleased;
  
        public System.Drawing.Bitmap clBitmapPushed;

        /// <summary>
        /// Only its Width and Height are read, to size the caption box in Draw.
        /// </summary>
        public System.Drawing.Rectangle clBtnOutline;


        private bool m_boPushed;

        /// <summary>
        /// A one-shot timer created on each press and disposed on release; a release within one
        /// second keeps LongButtonPush from running.
        /// </summary>
        private System.Threading.Timer m_clTimerButtonPressDuration;

        private bool m_boLongPush; // indicates whether LongPush occured in current OnMouseDown, else ignore OnMouseUp

        private DialogEditURL m_clDlgEditURL;

        public GUIShortcutButton(ShortcutLocation enShortcutLocation)
        {
            this.enShortcutLocation = enShortcutLocation;
        }

        /// <summary>
        /// Copies only Tag, caption, size, location and position. clBitmapReleased, clBitmapPushed
        /// and clBtnOutline stay unset and must be assigned before the copy is painted, since Draw
        /// copies those bitmaps.
        /// </summary>
        public GUIShortcutButton(
            GUIShortcutButton clSource)
        {
            Tag = clSource.Tag;
            Text = clSource.Text;
            Size = clSource.Size;
            Location = clSource.Location;
            enShortcutPosition = clSource.enShortcutPosition;
        }

        /// <summary>
        /// Both branches draw the caption onto a fresh copy of the current state's bitmap and copy
        /// that to the screen, so the stored bitmaps never carry text. The caption is centred
        /// vertically and keeps the default near horizontal alignment.
        /// </summary>
        public override void Draw(PaintEventArgs clPaintArgs, bool boRefresh)
        {
            System.Drawing.Font clLabelFont = GUI.CreateFont(FontSizeAndStyle.Large);
            System.Drawing.StringFormat clLabelFormat = new System.Drawing.StringFormat();
            System.Drawing.Rectangle clDstRect;
            if (boRefresh)
            {
                clDstRect = clPaintArgs.ClipRectangle;
            } else {
                clDstRect = new System.Drawing.Rectangle(0, 0,
                    Width, Height);
            }

            clLabelFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            if (m_boPushed)
            {
                // The pushed caption is shifted down by csdwFontOffsetPushedY, and the box keeps
                // 12 pixels above and below. For example, an outline of 200 by 80 with a caption
                // border of 10 and a right border of 5 gives (10, 12 + offset, 185, 56).
                Rectangle clLabelRectangle = new System.Drawing.Rectangle(
                    GUI.cwShortcutCaptionBorder,
                    12 + GUI.csdwFontOffsetPushedY,
                    clBtnOutline.Width - GUI.cwShortcutCaptionBorder - GUI.cwFunctionBorderRight,
                    clBtnOutline.Height - 24);
                Bitmap clBackgroundBitmap = new Bitmap(clBitmapPushed);
                System.Drawing.Color clTextColor = GUI.clTextColorOffPushed;
                System.Drawing.Graphics clGraphicsObj = System.Drawing.Graphics.FromImage(clBackgroundBitmap);
                System.Drawing.SolidBrush clTextBrush = new System.Drawing.SolidBrush(clTextColor);

                clGraphicsObj.DrawString(
                    Text,
                    clLabelFont,
                    clTextBrush,
                    clLabelRectangle,
                    clLabelFormat);
                // With refresh the clip rectangle is both source and destination, so only the
                // invalidated part of the bitmap is copied, unscaled.
                clPaintArgs.Graphics.DrawImage(
                    clBackgroundBitmap,
                    clPaintArgs.ClipRectangle,
                    clDstRect,
                    GraphicsUnit.Pixel);
                clTextBrush.Dispose();
                clGraphicsObj.Dispose();
                clBackgroundBitmap.Dispose();
            } else
            {
                Rectangle clLabelRectangle = new System.Drawing.Rectangle(
                    GUI.cwShortcutCaptionBorder,
                    12,
                    clBtnOutline.Width - GUI.cwShortcutCaptionBorder - GUI.cwFunctionBorderRight,
                    clBtnOutline.Height - 24);
                Bitmap clBackgroundBitmap = new Bitmap(clBitmapReleased);
                System.Drawing.Color clTextColor = GUI.clTextColorOffReleased;
                System.Drawing.Graphics clGraphicsObj = System.Drawing.Graphics.FromImage(clBackgroundBitmap);
                System.Drawing.SolidBrush clTextBrush = new System.Drawing.SolidBrush(clTextColor);

                clGraphicsObj.DrawString(
                    Text,
                    clLabelFont,
                    clTextBrush,
                    clLabelRectangle,
                    clLabelFormat);
                clPaintArgs.Graphics.DrawImage(
                    clBackgroundBitmap,
                    clPaintArgs.ClipRectangle,
                    clDstRect,
                    GraphicsUnit.Pixel);
                clTextBrush.Dispose();
                clGraphicsObj.Dispose();
                clBackgroundBitmap.Dispose();
            }
            clLabelFormat.Dispose();
            clLabelFont.Dispose();
        }

        public override void DrawBackground(PaintEventArgs clPaintArgs)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e, true);
        }
  
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            DrawBackground(pevent);
        }

        // long push was detected
        private void LongButtonPushInvoke()
        {
            // Tag must hold a Configuration.TButton; dialog changes are written back to this same
            // object as well as to the configuration.
            Configuration.TButton clButton =
                (Configuration.TButton)Tag;

            m_boLongPush = true; // indicate long push for current OnMouseDown
            
            // check whether button has caption and browser link references
            if ((clButton.wCaptionReference != 0XFFFF) &&
                (clButton.wBrowserLinkReference != 0XFFFF))
            {
                // Protection is requested when either setting is on. The system-wide password
                // takes precedence, so with both settings on, wPasswordUserSystemAll is passed.
                bool boPasswordProtection = 
                    GUI.clGeneralSettings.boPasswordProtectionSystemAll ||
                    GUI.clGeneralSettings.boPasswordProtectionEditBrowserLink;
        
                ushort wPassword;
                if (GUI.clGeneralSettings.boPasswordProtectionSystemAll)
                {
                    wPassword = GUI.clGeneralSettings.wPasswordUserSystemAll;
                } else
                {
                    wPassword = GUI.clGeneralSettings.wPasswordEditBrowserLink;
                }

                m_clDlgEditURL = new DialogEditURL(
                    clButton.strCaption,
                    clButton.strBrowserLink,
                    boPasswordProtection,
                    wPassword);
                // The dialog opens only if GUI.boCheckPassword allows it, and it is disposed
                // afterwards whatever its result.
                if (GUI.boCheckPassword(m_clDlgEditURL))
                {
                    DialogResult clDialogResult;
                    clDialogResult = (m_clDlgEditURL.ShowDialog());
                    if (clDialogResult == DialogResult.OK)
                    {
                        // check whether all languages have to be changed (or current language only)
                        System.Windows.Forms.DialogResult clMsgBoxResult;
                        byte bCurrentLanguage;
                        // When the language can change at run time, a Yes to the all-languages
                        // question passes 0xFF as the language byte. Otherwise the current
                        // language ID is passed, cut to its low byte by the cast, so 0x0107
                        // becomes 0x07.
                        if (GUI.clGeneralSettings.boLanguageRuntimeChangeable)
                        {
                            clMsgBoxResult = Touch2MessageBox.Show(
                                GUI.clGeneralSettings.strTextChangeBrowserLinkForAllLanguages,
                                MessageBoxButtons.YesNo);
                            if (clMsgBoxResult == DialogResult.Yes)
                            {
                                bCurrentLanguage = 0XFF;
                            } else // YesNo, cmd == DialogResult.No
                            {
                                bCurrentLanguage = (byte)GUI.clGeneralSettings.wLanguageID;
                            }
                        } else
                        {
                            bCurrentLanguage = (byte)GUI.clGeneralSettings.wLanguageID;
                        }

                        // if something has changed then write the new values to the firmware database
                        // change buttons caption
                        if (clButton.strCaption != m_clDlgEditURL.strTextUpper)
                        {
                            // Each text is written only when it differs from the dialog value. A
                            // caption change shows the restart message with a 10-second argument
                            // and calls WatchdogForce before the browser link is compared and
                            // written.
                            clButton.strCaption = m_clDlgEditURL.strTextUpper;
                            Program.clConfiguration.ChangeText(
                                clButton.wCaptionReference,
                                clButton.strCaption,
                                bCurrentLanguage);

                            // show message box, that all buttons have to be re-ddrawn
                            Touch2MessageBox.Show(
                                GUI.clGeneralSettings.strTextApplicationRestart,
                                MessageBoxButtons.OK,
                                10 /* Time in seconds */,
                                DialogResult.OK);

                            Program.WatchdogForce(false /* BOXC only */);
                        }
                        // change browser link
                        if (clButton.strBrowserLink !=  m_clDlgEditURL.strTextLower)
                        {
                            clButton.strBrowserLink =
                                m_clDlgEditURL.strTextLower;
                            Program.clConfiguration.ChangeText(
                                clButton.wBrowserLinkReference,
                                clButton.strBrowserLink,
                                bCurrentLanguage);
                        }
                    }
                    m_clDlgEditURL.Dispose();
                    m_clDlgEditURL = null;
                }
            }
        }

        // timer OnTick event
        private void LongButtonPush(Object Sender)
        {
            // Runs on a thread-pool thread; BeginInvoke on the start page queues
            // LongButtonPushInvoke to the UI thread, so Program.clStartPage must exist and have a
            // window handle.
            Program.clStartPage.BeginInvoke(new LongButtonPushInvokation(LongButtonPushInvoke));
        }

        /// <remarks>\n
        /// Draws the UserButton in its pressed state.
        /// </remarks>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);


            BaseForm clDestinationPage = null;
            Configuration.TButton clButton =
                (Configuration.TButton)Tag;
            BaseForm clSourcePage = (BaseForm)Parent;
            // The pushed image is painted at once through CreateGraphics, before the timer starts
            // and the function runs.
            System.Windows.Forms.PaintEventArgs clPaintEvent =
                new PaintEventArgs(CreateGraphics(), ClientRectangle);


            GUI.Beep();

            m_boPushed = true;
            Draw(clPaintEvent, true);
            // A push held for a second is a long push (LongButtonPush); the release stops it.
            m_clTimerButtonPressDuration = new System.Threading.Timer(new System.Threading.TimerCallback(LongButtonPush), null, 1000, System.Threading.Timeout.Infinite);

            // An invisible button still beeps, shows the pushed look and starts the long-push
            // timer, but runs no function, and PushedEvent then receives null.
            if (clButton.boVisible)
            {
                switch (clButton.enFunction)
                {
                    case Configuration.ButtonFunction.Navigation:
                        // TryGetValue sets the page to null when the ID is missing, and
                        // PushedEvent receives that null. A found page is passed on even when the
                        // password is refused or it is the current page.
                        if (GUI.clGUIPages.TryGetValue(clButton.wDestinationPageID, out clDestinationPage))
                        {
                            if (clSourcePage != clDestinationPage)
                            {
                                // Only the flag is cleared here; the pushed image stays until the
                                // next paint, such as the one in OnMouseUp.
                                m_boPushed = false; // switching page indication unnecessary

                                if (GUI.boCheckPassword(clDestinationPage))
                                {
                                    clDestinationPage.Show();
                                    clDestinationPage.BringToFront();
                                    GUI.FreePageMemory(clDestinationPage, clSourcePage);
                                }
                            }
                        }
                        break;
                    case Configuration.ButtonFunction.Browser:
                        if (Program.boPreview)
                        {
                            goto default;
                        }
                        m_boPushed = false;
                        // Only one browser window is kept: the previous one is closed before a new
                        // one is created for this button's caption and link.
                        if (Program.clBrowserNavigation != null)
                        {
                            Program.clBrowserNavigation.Close();
                        }
                        Program.clBrowserNavigation = new BrowserNavigation(clButton.strCaption, clButton.strBrowserLink);
                        Program.clBrowserNavigation.Show();
                        Program.clBrowserNavigation.BringToFront();
                        GUI.FreePageMemory(Program.clBrowserNavigation, clSourcePage);
                        break;
                    case Configuration.ButtonFunction.NetworkStream:
                        if (Program.boPreview)
                        {
                            goto default;
                        }
                        m_boPushed = false;
                        // Created on first use and reused; each press calls Show with the stream
                        // URL and timeout from the general settings.
                        if (Program.clStreamNavigation == null)
                        {
                            Program.clStreamNavigation = new StreamNavigation();
                        }
                        Program.clStreamNavigation.Show(GUI.clGeneralSettings.strNetworkStreamURL, GUI.clGeneralSettings.enTimeoutNetworkStream);
                        break;
                    default:
                        // In the preview, every function other than navigation only shows a
                        // notice; on the panel an exit button's own Click handler acts.
                        if (Program.boPreview)
                        {
                            MessageBox.Show("This function is not available in the preview!", "Function not available!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Invalidate queues a repaint, which draws the released image because the
                        // flag is now false.
                        m_boPushed = false;
                        Invalidate();
                        break;
                }
            }

            // call application provided code
            if (m_PushedEvent != null)
            {
                m_PushedEvent(clDestinationPage);
            }
        }


        /// <remarks>\n
        /// Draws the UserButton in its released state.
        /// </remarks>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            System.Windows.Forms.PaintEventArgs clPaintEvent =
                new PaintEventArgs(CreateGraphics(), ClientRectangle);
            Configuration.TButton clButton =
                (Configuration.TButton)Tag;
            // Disposing the timer cancels a long push that has not fired yet; after a long push it
            // only frees the timer.
            if (m_clTimerButtonPressDuration != null)
            {
                m_clTimerButtonPressDuration.Dispose();
                m_clTimerButtonPressDuration = null;
            }
            m_boPushed = false;
            Draw(clPaintEvent, true);
        }

    }
}
