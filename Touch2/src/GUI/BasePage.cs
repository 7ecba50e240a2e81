using System;
using System.Drawing;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// A full-screen page: the main bar with the page title, the clock and the system buttons,
    /// the shortcut bar and the grid of units. CreateInteractionUnit puts the control of a
    /// configured unit into a cell.
    /// </summary>
    public class BasePage : BaseForm
    {
        /// <summary>
        /// Object reference of a unit without a bus object.
        /// </summary>
        public const ushort cwUnusedObjReference = 0xFFFF;

        private GUILabel m_clClockLabel;
        private TimerTick m_clTimerTick;

        public BasePage()
        {
        }

        public BasePage(bool boPasswordProtection, ushort wUserId)
        {
            this.boPasswordProtection = boPasswordProtection;
            this.wUserId = wUserId;
        }

        /// <summary>
        /// Creates the control of clInteractionUnit in the cell in sdwColumn, sdwRow and adds it
        /// to the page: a shortcut button for a navigation, browser, stream or exit button, a
        /// GUIButton for the other buttons, a value setter (with its value view in the middle)
        /// for a value set, a key pair for a switch or thermostat control, and a view for the
        /// views and states. A container puts its two units side by side into the cell. Other
        /// units have no control; null is returned for them.
        /// </summary>
        public GUIInteractionUnit CreateInteractionUnit(int sdwColumn, int sdwRow, InteractionUnit clInteractionUnit, bool boLargeControl)
        {
            GUIInteractionUnit clControl = clCreateControl(clInteractionUnit, boLargeControl,
                cwFunctionBorderLeft + cwMainBorderWidth + sdwColumn * cwFunctionAndBorderWidth, m_awFunctionPosY[sdwRow]);
            if (clControl != null)
            {
                Controls.Add(clControl);
            }
            return clControl;
        }

        private GUIInteractionUnit clCreateControl(InteractionUnit clInteractionUnit, bool boLargeControl, int sdwX, int sdwY)
        {
            if (clInteractionUnit is TButton)
            {
                TButton clButton = (TButton)clInteractionUnit;
                if ((clButton.enFunction == ButtonFunction.Navigation) || (clButton.enFunction == ButtonFunction.Browser) ||
                    (clButton.enFunction == ButtonFunction.NetworkStream) || (clButton.enFunction == ButtonFunction.PAGE_EXIT))
                {
                    return clCreateShortcutButton(ShortcutLocation.Page, clButton, "Functions\\Navigation\\Btn", new Point(sdwX, sdwY));
                }
                return new GUIButton(clButton, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is ValueSet)
            {
                GUIValueView clValueView = new GUIValueView((ValueSet)clInteractionUnit, boLargeControl, 0, 0);
                GUIValueSetButton clValueSetButton = new GUIValueSetButton((ValueSet)clInteractionUnit, clValueView, boLargeControl, sdwX, sdwY);
                clValueView.boSuppressTitle = true;
                clValueView.Bounds = new Rectangle(clValueSetButton.Width / 3, 0, clValueSetButton.Width / 3, clValueSetButton.Height);
                clValueSetButton.Controls.Add(clValueView);
                GenerateButtonBitmaps(clValueSetButton, boLargeControl);
                return clValueSetButton;
            }
            if (clInteractionUnit is SwitchControl)
            {
                return new GUISwitchControlButton((SwitchControl)clInteractionUnit, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is ThermostatControl)
            {
                return new GUIThermostatControlButton((ThermostatControl)clInteractionUnit, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is ValueView)
            {
                return new GUIValueView((ValueView)clInteractionUnit, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is BoolState)
            {
                return new GUIBoolState((BoolState)clInteractionUnit, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is ValueState)
            {
                return new GUIValueState((ValueState)clInteractionUnit, boLargeControl, sdwX, sdwY);
            }
            if (clInteractionUnit is TContainer)
            {
                for (int sdwIndex = 0; sdwIndex < clInteractionUnit.clInteractionUnits.Count; sdwIndex++)
                {
                    GUIInteractionUnit clControl = clCreateControl(clInteractionUnit.clInteractionUnits[sdwIndex], boLargeControl,
                        sdwX + sdwIndex * cwFunctionAndBorderWidth / 2, sdwY);
                    if (clControl != null)
                    {
                        clControl.Width /= 2;
                        Controls.Add(clControl);
                    }
                }
            }
            return null;
        }

        private GUIShortcutButton clCreateShortcutButton(ShortcutLocation enShortcutLocation, TButton clButton, string strBitmapName, Point clLocation)
        {
            GUIShortcutButton clShortcutButton = new GUIShortcutButton(enShortcutLocation);
            clShortcutButton.Tag = clButton;
            clShortcutButton.Text = clButton.strCaption;
            clShortcutButton.clBitmapReleased = clGetSystemBitmap(strBitmapName + "Released");
            clShortcutButton.clBitmapPushed = clGetSystemBitmap(strBitmapName + "Pushed");
            clShortcutButton.clBtnOutline = new Rectangle(new Point(0, 0), clShortcutButton.clBitmapReleased.Size);
            clShortcutButton.Bounds = new Rectangle(clLocation, clShortcutButton.clBitmapReleased.Size);
            return clShortcutButton;
        }

        /// <summary>
        /// A navigation button in the shortcut bar: left of the grid in landscape, at the bottom
        /// in portrait.
        /// </summary>
        public void CreateShortcutBarButton(ShortcutPosition enShortcutPosition, TButton clButton)
        {
            Size clSize = clGetSystemBitmap("ShortcutBar\\BtnReleased").Size;
            Point clLocation;
            if (enDisplayOrientation == enDisplayOrientationEnum.LandscapeOrientation)
            {
                clLocation = new Point(0, cwMainBarHeight + (int)enShortcutPosition * clSize.Height);
            }
            else
            {
                clLocation = new Point((int)enShortcutPosition * clSize.Width, cwScreenHeight - clSize.Height);
            }
            GUIShortcutButton clShortcutButton = clCreateShortcutButton(ShortcutLocation.ShortcutBar, clButton, "ShortcutBar\\Btn", clLocation);
            clShortcutButton.enShortcutPosition = enShortcutPosition;
            Controls.Add(clShortcutButton);
        }

        /// <summary>
        /// The main bar: Home, NavigationHome and Up on the left, Backward, Forward and
        /// SystemSettings on the right, the title with the clock between them.
        /// </summary>
        public void GenerateMainBarControls()
        {
            SystemButtonType[] aenButtons = new SystemButtonType[] { SystemButtonType.Home, SystemButtonType.NavigationHome, SystemButtonType.Up,
                SystemButtonType.SystemSettings, SystemButtonType.Forward, SystemButtonType.Backward };
            int sdwLeft = 0;
            int sdwRight = cwScreenWidth;
            for (int sdwIndex = 0; sdwIndex < aenButtons.Length; sdwIndex++)
            {
                GUISystemButton clSystemButton = new GUISystemButton();
                clSystemButton.enButtonType = aenButtons[sdwIndex];
                clSystemButton.clBitmapReleased = clGetSystemBitmap("MainBar\\" + aenButtons[sdwIndex].ToString() + "Released");
                clSystemButton.clBitmapPushed = clGetSystemBitmap("MainBar\\" + aenButtons[sdwIndex].ToString() + "Pushed");
                clSystemButton.clBitmapLocked = clGetSystemBitmap("MainBar\\" + aenButtons[sdwIndex].ToString() + "Locked");
                clSystemButton.Size = clSystemButton.clBitmapReleased.Size;
                if (sdwIndex < aenButtons.Length / 2)
                {
                    clSystemButton.Location = new Point(sdwLeft, cwMainBarBorderTop);
                    sdwLeft += clSystemButton.Width;
                }
                else
                {
                    sdwRight -= clSystemButton.Width;
                    clSystemButton.Location = new Point(sdwRight, cwMainBarBorderTop);
                }
                Controls.Add(clSystemButton);
            }

            GUISystemLabel clTitle = new GUISystemLabel();
            clTitle.Bounds = new Rectangle(sdwLeft, 0, sdwRight - sdwLeft, cwMainBarHeight);
            clTitle.clBitmap = clMainBarImage.Clone(clTitle.Bounds, clMainBarImage.PixelFormat);
            clTitle.strCaption = Text;
            Controls.Add(clTitle);

            if ((clGeneralSettings != null) && (clGeneralSettings.enClockViewMode != ClockViewMode.NOTHING))
            {
                m_clClockLabel = new GUILabel(StringAlignment.Far, StringAlignment.Far);
                m_clClockLabel.Bounds = new Rectangle(sdwLeft, 0, sdwRight - sdwLeft - cwMainBorderWidth, csdwTitleHeight);
                m_clClockLabel.Font = CreateFont(FontSizeAndStyle.Small);
                m_clClockLabel.ForeColor = clTextColorMainbar;
                m_clClockLabel.BackColor = clColorTitleBar;
                Controls.Add(m_clClockLabel);
                m_clClockLabel.BringToFront();
                m_clTimerTick = new TimerTick(Program_WatchTimerTickEvent);
                Program.WatchTimerTickEvent += m_clTimerTick;
                UpdateWatch();
            }
        }

        /// <summary>
        /// Shows the time and date as the general settings ask.
        /// </summary>
        protected virtual void UpdateWatch()
        {
            if (m_clClockLabel != null)
            {
                DateTime stNow = DateTime.Now;
                string strTime = stNow.Hour.ToString("D2") + ":" + stNow.Minute.ToString("D2");
                switch (clGeneralSettings.enClockViewMode)
                {
                    case ClockViewMode.TIME:
                        m_clClockLabel.Text = strTime;
                        break;
                    case ClockViewMode.DATE:
                        m_clClockLabel.Text = stNow.ToShortDateString();
                        break;
                    default:
                        m_clClockLabel.Text = stNow.ToShortDateString() + " / " + strTime;
                        break;
                }
                m_clClockLabel.Invalidate();
            }
        }

        /// <summary>
        /// The minute tick comes from a timer thread; a page that was never shown is updated
        /// when it is shown.
        /// </summary>
        private void Program_WatchTimerTickEvent()
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new TimerTick(UpdateWatch));
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                UpdateWatch();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The base image and the main bar.
        /// </summary>
        protected override void DrawPageBackground()
        {
            m_clPageGraphics.DrawImage(clBaseImage, 0, 0);
            m_clPageGraphics.DrawImage(clMainBarImage, cwMainBarLinePosX, cwMainBarLinePosY);
        }

        protected override void Dispose(bool disposing)
        {
            Program.WatchTimerTickEvent -= m_clTimerTick;
            base.Dispose(disposing);
        }
    }
}
