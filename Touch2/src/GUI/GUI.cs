using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Configuration;
using GUIControls;

namespace GUI
{
    /// <summary>
    /// The panel's GUI: paths, layout, colours, bitmaps and fonts shared by all pages, and the
    /// building of the pages from the configuration. Every page derives from it (through
    /// BaseForm), so the pages use its static members without the class name. An instance is
    /// made once, after enDisplayOrientation is set: it sets the layout of that orientation and
    /// loads the system bitmaps of the image.
    /// </summary>
    public class GUI : Form
    {
        #region Display orientation
        /// <summary>
        /// The files name the two values differently; all names are the same type (see
        /// DisplayOrientation.cs).
        /// </summary>
        public enum enDisplayOrientationEnum
        {
            LandscapeOrientation = 0,
            PortraitOrientation = 1,
            Landscape = LandscapeOrientation,
            LANDSCAPE = LandscapeOrientation,
            Portrait = PortraitOrientation
        }

        public static enDisplayOrientationEnum enDisplayOrientation;
        #endregion

        #region Paths
        public const string cstrCommissioningBaseDirectory = "\\Application Data\\Eib";
        public const string cstrPathGeneralDirectory = cstrCommissioningBaseDirectory + "\\Gui";
        /// <summary>
        /// The image of the ETS plug-in (config.hex, tables, txt, system, font, dia, msp, xs).
        /// </summary>
        public const string cstrCommissioningDirectory = cstrCommissioningBaseDirectory + "\\EtsPlugIn";
        /// <summary>
        /// The USB stick.
        /// </summary>
        public const string cstrStorageCardBaseDirectory = "\\Hard Disk";
        public const string cstrPathTables = cstrCommissioningDirectory;
        public const string cstrInternalObjectsTable = cstrCommissioningDirectory + "\\tables_i.hex";
        public const string cstrPathFirmware = cstrCommissioningDirectory + "\\msp";
        /// <summary>
        /// The firmware last programmed into the BCU, the base of the next differential update.
        /// </summary>
        public const string cstrPathFirmwareOld = cstrCommissioningBaseDirectory + "\\MspOld";
        public const string cstrPathXScaleSwSource = cstrCommissioningDirectory + "\\xs";
        public const string cstrPathXScaleSwDestination = "\\Program Files";
        public const string cstrPathDiaShow = cstrCommissioningDirectory + "\\dia";
        public const string cstrAdditionalFontDirectory = cstrCommissioningDirectory + "\\font";
        public const string cstrDiaShowLogPath = cstrPathGeneralDirectory + "\\DiaShowLogFile.txt";

        // Working directories of the modules
        public const string cstrBcuInterfaceDirectory = cstrCommissioningBaseDirectory + "\\BcuInterface";
        public const string cstrTableManagerBaseDirectory = cstrCommissioningBaseDirectory + "\\TableManager";
        public const string cstrVisualStateInterfaceDirectory = cstrCommissioningBaseDirectory + "\\VisualStateInterface";
        public const string cstrAlarmHandlingDirectory = cstrCommissioningBaseDirectory + "\\AlarmHandling";
        public const string cstrLogicDirectory = cstrCommissioningBaseDirectory + "\\Logic";
        public const string cstrTimerHandlerDirectory = cstrCommissioningBaseDirectory + "\\TimerHandler";
        public const string cstrPresenceSimulatorDirectory = cstrCommissioningBaseDirectory + "\\PresenceSimulator";
        public const string cstrLockingDirectory = cstrCommissioningBaseDirectory + "\\Locking";
        public const string cstrThermostatDirectory = cstrCommissioningBaseDirectory + "\\Thermostat";

        // Remote commissioning through the FTP server. The ETS plug-in's FtpAccess uses the same
        // names relative to the FTP root: Download\Config.zip and Download\Download.req to
        // commission, Upload\Upload.req to get Upload\Config.zip back, DownloadDiaShow\ and
        // UploadDiaShow\ likewise for the slideshow; the progress (<n>%.prg) and Error.log are
        // in the root.
        public const string cstrFTPExchangeDirectory = cstrCommissioningBaseDirectory + "\\FTP";
        public const string cstrFTPDownloadDirectory = cstrFTPExchangeDirectory + "\\Download";
        public const string cstrFTPUploadDirectory = cstrFTPExchangeDirectory + "\\Upload";
        public const string cstrFTPDownloadDiaShowDirectory = cstrFTPExchangeDirectory + "\\DownloadDiaShow";
        public const string cstrFTPUploadDiaShowDirectory = cstrFTPExchangeDirectory + "\\UploadDiaShow";
        public const string cstrDownloadCommissioningDirectory = cstrFTPDownloadDirectory;
        public const string cstrUploadCommissioningDirectory = cstrFTPUploadDirectory;
        public const string cstrDownloadDiaShowDirectory = cstrFTPDownloadDiaShowDirectory;
        public const string cstrUploadDiaShowDirectory = cstrFTPUploadDiaShowDirectory;
        public const string cstrProgressErrorDirectory = cstrFTPExchangeDirectory;
        public const string cstrDownloadRequestFile = cstrFTPDownloadDirectory + "\\Download.req";
        public const string cstrUploadRequestFile = cstrFTPUploadDirectory + "\\Upload.req";
        public const string cstrDiaShowDownloadRequestFile = cstrFTPDownloadDiaShowDirectory + "\\Download.req";
        public const string cstrDiaShowUploadRequestFile = cstrFTPUploadDiaShowDirectory + "\\Upload.req";

        /// <summary>
        /// system\ of the image. The configurator extracts the bitmaps of the chosen orientation
        /// and colour scheme straight into it, so the active colour path is that folder; it ends
        /// with a separator because callers append with and without one.
        /// </summary>
        public static string strSystemPath;
        public static string strActiveColorPath = "\\";
        public const string strSystemBitmapsFileExtension = ".bmp";
        #endregion

        #region Layout
        // A page: the main bar on top, the shortcut bar left (landscape) or at the bottom
        // (portrait), and the grid of twelve cells: 3 x 4 in landscape, 2 x 6 in portrait. A cell
        // is a title strip of csdwTitleHeight over the unit; a large unit also covers the title
        // strip.
        public static ushort cwScreenWidth;
        public static ushort cwScreenHeight;
        /// <summary>
        /// Left of the function window: the shortcut bar in landscape, none in portrait.
        /// </summary>
        public static ushort cwFunctionBorderLeft;
        public static ushort cwFunctionWindowWidth;
        public const ushort cwFunctionBorderRight = 16;
        public const ushort cwMainBorderWidth = 16;
        public const ushort cwFunctionAndBorderWidth = 224;
        public const ushort cwFunctionAndBorderHeight = 64;
        public const ushort cwFunctionAndBorderLargeHeight = 92;
        public const ushort cwMainBarHeight = 100;
        public const ushort cwMainBarBorderTop = 10;
        public const ushort cwMainBarLinePosX = 0;
        public const ushort cwMainBarLinePosY = 0;
        public const ushort cwShortcutCaptionBorder = 16;
        public const int csdwTitleHeight = 28;
        public const int csdwInteractionUnitWidth = cwFunctionAndBorderWidth - 2 * csdwTextPosX;
        public const int csdwBgndOffsetY = -csdwTitleHeight;
        public const int csdwTextPosX = 8;
        public const int csdwTextPosY = -4;
        public const int csdwFontSizeSmall = 10;
        public const int csdwFontSizeLarge = 13;
        public const int csdwFontOffsetPushedY = 2;

        /// <summary>
        /// Top of the unit in each row of the grid.
        /// </summary>
        public class TwelveElements
        {
            public static int[] cawFunctionPosY;
        }
        #endregion

        #region Colours, bitmaps, fonts
        public static Color clColorBackground = Color.FromArgb(48, 48, 48);
        public static Color clColorTitleBar = Color.FromArgb(0, 90, 160);
        public static Color clTextColorTitle = Color.White;
        public static Color clTextColorMainbar = Color.White;
        public static Color clTextColorOffReleased = Color.Black;
        public static Color clTextColorOffPushed = Color.Black;

        public static Bitmap clBaseImage;
        public static Bitmap clMainBarImage;
        public static Bitmap clInteractionUnitTitle;
        public static Bitmap clImageDialogButtonReleased;
        public static Bitmap clImageDialogButtonPushed;

        /// <summary>
        /// Symbol numbers of the plain function button faces, released and pushed.
        /// </summary>
        public const ushort wFunctionButton = 100;
        public const ushort wFunctionButtonPressed = 101;

        /// <summary>
        /// Font of the extended character set; the panel's font otherwise.
        /// </summary>
        public static string strFontName = "Tahoma";

        private static Dictionary<string, Bitmap> m_clSystemBitmaps = new Dictionary<string, Bitmap>();
        private static Dictionary<ushort, Bitmap> m_clSymbols = new Dictionary<ushort, Bitmap>();
        #endregion

        #region State
        public static GeneralSettings clGeneralSettings;
        public static bool boInitialized;
        public static byte bDisplayBrightness;
        /// <summary>
        /// The user whose password was entered last; 0xFFFF for none.
        /// </summary>
        public static ushort wCurrentUserId = 0xFFFF;
        /// <summary>
        /// The first sub-page of every page of the configuration, by page ID.
        /// </summary>
        public static Dictionary<ushort, BaseForm> clGUIPages = new Dictionary<ushort, BaseForm>();
        public static BaseForm clNavigationHome;

        private const ushort m_cwAdministratorUserId = 0;
        private static List<PasswordUser> m_clUsers = new List<PasswordUser>();
        private static string m_strMeasureText;
        private static int m_sdwMeasureStart;
        #endregion

        /// <summary>
        /// For the pages.
        /// </summary>
        protected GUI()
        {
        }

        /// <summary>
        /// Sets the layout of enDisplayOrientation and loads the system bitmaps of the image in
        /// strEtsPlugInDirectory (none of an image loaded before).
        /// </summary>
        public GUI(string strEtsPlugInDirectory)
        {
            if (enDisplayOrientation == enDisplayOrientationEnum.LandscapeOrientation)
            {
                cwScreenWidth = 800;
                cwScreenHeight = 480;
                cwFunctionBorderLeft = 96;
                TwelveElements.cawFunctionPosY = new int[] { 129, 223, 317, 411 };
            }
            else
            {
                cwScreenWidth = 480;
                cwScreenHeight = 800;
                cwFunctionBorderLeft = 0;
                TwelveElements.cawFunctionPosY = new int[] { 129, 223, 317, 411, 505, 599 };
            }
            cwFunctionWindowWidth = (ushort)(cwScreenWidth - cwFunctionBorderLeft - 2 * cwMainBorderWidth);

            strSystemPath = Path.Combine(strEtsPlugInDirectory, "system");
            m_clSystemBitmaps.Clear();
            m_clSymbols.Clear();
            clBaseImage = clGetSystemBitmap("BaseImage");
            clMainBarImage = clGetSystemBitmap("MainBar\\MainBar");
            clInteractionUnitTitle = clGetSystemBitmap("Functions\\Title");
            clImageDialogButtonReleased = clGetSystemBitmap("Dialog\\BtnReleased");
            clImageDialogButtonPushed = clGetSystemBitmap("Dialog\\BtnPushed");
        }

        #region Bitmaps and fonts
        /// <summary>
        /// The file is read through the file system, which maps the panel's paths; the image
        /// loader would take them as they are.
        /// </summary>
        public static Bitmap clGetBitmap(string strPath)
        {
            using (FileStream clStream = File.OpenRead(strPath))
            using (Bitmap clBitmap = new Bitmap(clStream))
            {
                return new Bitmap(clBitmap);
            }
        }

        /// <summary>
        /// A bitmap of the active colour path, named without the extension; loaded once and
        /// shared, so it must not be changed or disposed.
        /// </summary>
        public static Bitmap clGetSystemBitmap(string strName)
        {
            Bitmap clBitmap;
            if (!m_clSystemBitmaps.TryGetValue(strName, out clBitmap))
            {
                clBitmap = clGetBitmap(strSystemPath + strActiveColorPath + strName + strSystemBitmapsFileExtension);
                m_clSystemBitmaps[strName] = clBitmap;
            }
            return clBitmap;
        }

        /// <summary>
        /// A symbol of the image (system\Symbols\n.bmp), loaded once; null if there is none.
        /// </summary>
        public static Bitmap clGetSymbol(ushort wSymbolRef)
        {
            Bitmap clSymbol;
            if (!m_clSymbols.TryGetValue(wSymbolRef, out clSymbol))
            {
                string strPath = strSystemPath + strActiveColorPath + "Symbols\\" + wSymbolRef.ToString() + strSystemBitmapsFileExtension;
                if (File.Exists(strPath))
                {
                    clSymbol = clGetBitmap(strPath);
                }
                m_clSymbols[wSymbolRef] = clSymbol;
            }
            return clSymbol;
        }

        /// <summary>
        /// The area of sdwColumns x sdwRows cells from the cell in sdwColumn, sdwRow, below the
        /// title strip of the first row; neighbours keep a gap of 2 * csdwTextPosX.
        /// </summary>
        public static Rectangle clGetCellRectangle(int sdwColumn, int sdwRow, int sdwColumns, int sdwRows)
        {
            int sdwTop = TwelveElements.cawFunctionPosY[sdwRow];
            return new Rectangle(cwFunctionBorderLeft + cwMainBorderWidth + sdwColumn * cwFunctionAndBorderWidth, sdwTop,
                sdwColumns * cwFunctionAndBorderWidth - 2 * csdwTextPosX,
                TwelveElements.cawFunctionPosY[sdwRow + sdwRows - 1] + cwFunctionAndBorderHeight - sdwTop);
        }

        public static Font CreateFont(FontSizeAndStyle enFontSizeAndStyle)
        {
            if (enFontSizeAndStyle == FontSizeAndStyle.Large)
            {
                return new Font(strFontName, csdwFontSizeLarge, FontStyle.Bold);
            }
            return new Font(strFontName, csdwFontSizeSmall, FontStyle.Regular);
        }
        #endregion

        #region Build
        /// <summary>
        /// Builds one page form (with its sub-pages) per page of the configuration and returns the
        /// start page. The general settings and the password users are taken from the pages.
        /// </summary>
        public static Form Build(Config clConfiguration)
        {
            clGUIPages = new Dictionary<ushort, BaseForm>();
            m_clUsers = new List<PasswordUser>();
            foreach (Page clPage in clConfiguration.clPages)
            {
                foreach (InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
                {
                    if (clInteractionUnit is GeneralSettings)
                    {
                        clGeneralSettings = (GeneralSettings)clInteractionUnit;
                    }
                    else if (clInteractionUnit is PasswordUser)
                    {
                        m_clUsers.Add((PasswordUser)clInteractionUnit);
                    }
                }
            }
            bDisplayBrightness = clGeneralSettings.bBrightnessActive;

            foreach (Page clPage in clConfiguration.clPages)
            {
                // The page of the non-visual functions has no form.
                if (clPage.enParamDesc == ParamDesc.PageGeneric)
                {
                    continue;
                }
                // The preview has no alarm handler.
                if ((clPage.clInteractionUnits.Count > 0) && (clPage.clInteractionUnits[0] is AlarmModule) && (Program.clAlarmHandler != null))
                {
                    Program.clAlarmHandlerProxy = new AlarmHandlerProxy(clPage);
                }
                clGUIPages[clPage.wPageID] = clBuildPage(clPage);
            }

            clGUIPages.TryGetValue(clGeneralSettings.wNavigationHomePageID, out clNavigationHome);
            BaseForm clStartPage;
            if (!clGUIPages.TryGetValue(clGeneralSettings.wStandardPageID, out clStartPage))
            {
                throw new GUIException("The start page " + clGeneralSettings.wStandardPageID.ToString() + " does not exist!");
            }
            // The handle must exist before the other threads pass calls to the page.
            clStartPage.CreateHandle();
            return clStartPage;
        }

        /// <summary>
        /// The units go into the cells row by row; every twelve units start a new sub-page. Up to
        /// three leading navigation buttons of a page with a shortcut bar go into the bar of every
        /// sub-page.
        /// </summary>
        private static BaseForm clBuildPage(Page clPage)
        {
            List<InteractionUnit> clShortcuts = new List<InteractionUnit>();
            List<InteractionUnit> clUnits = new List<InteractionUnit>();
            foreach (InteractionUnit clInteractionUnit in clPage.clInteractionUnits)
            {
                if (clPage.boShortcutBar && (clUnits.Count == 0) && (clShortcuts.Count < 3) &&
                    (clInteractionUnit is TButton) && (((TButton)clInteractionUnit).enFunction == ButtonFunction.Navigation))
                {
                    clShortcuts.Add(clInteractionUnit);
                }
                else if ((clInteractionUnit is TButton) || (clInteractionUnit is ValueView) || (clInteractionUnit is BoolState) ||
                    (clInteractionUnit is ValueState) || (clInteractionUnit is TContainer) ||
                    (clInteractionUnit is SwitchControl) || (clInteractionUnit is ThermostatControl))
                {
                    clUnits.Add(clInteractionUnit);
                }
            }

            int sdwColumns = cwFunctionWindowWidth / cwFunctionAndBorderWidth;
            int sdwCells = sdwColumns * TwelveElements.cawFunctionPosY.Length;
            BasePage clFirstPage = null;
            BasePage clPreviousPage = null;
            int sdwIndex = 0;
            do
            {
                BasePage clBasePage = new BasePage(clPage.boPasswordProtection, clPage.wPasswordUser);
                clBasePage.Width = cwScreenWidth;
                clBasePage.Height = cwScreenHeight;
                clBasePage.Text = clPage.strCaption;
                clBasePage.Tag = clPage;
                if (clFirstPage == null)
                {
                    clFirstPage = clBasePage;
                }
                clBasePage.clFirstSubPage = clFirstPage;
                clBasePage.clPreviousSubPage = clPreviousPage;
                clBasePage.wSubPageNr = (ushort)(sdwIndex / sdwCells + 1);
                if (clPreviousPage != null)
                {
                    clPreviousPage.clNextSubPage = clBasePage;
                }
                for (int sdwCell = 0; (sdwCell < sdwCells) && (sdwIndex < clUnits.Count); sdwCell++, sdwIndex++)
                {
                    GUIInteractionUnit clControl = clBasePage.CreateInteractionUnit(sdwCell % sdwColumns, sdwCell / sdwColumns, clUnits[sdwIndex], false);
                    if ((clControl != null) && !clUnits[sdwIndex].boVisible)
                    {
                        clControl.Visible = false;
                    }
                }
                for (int sdwShortcut = 0; sdwShortcut < clShortcuts.Count; sdwShortcut++)
                {
                    clBasePage.CreateShortcutBarButton((ShortcutPosition)sdwShortcut, (TButton)clShortcuts[sdwShortcut]);
                }
                clBasePage.GenerateMainBarControls();
                clPreviousPage = clBasePage;
            }
            while (sdwIndex < clUnits.Count);
            return clFirstPage;
        }

        /// <summary>
        /// Hides the page that was left and frees its page bitmap; it is drawn again when it is
        /// shown the next time.
        /// </summary>
        public static void FreePageMemory(Form clShownPage, BaseForm clLeftPage)
        {
            if (clShownPage != clLeftPage)
            {
                clLeftPage.Hide();
                if (clLeftPage.clPictureBox.Image != null)
                {
                    clLeftPage.clPictureBox.Image.Dispose();
                    clLeftPage.clPictureBox.Image = null;
                }
            }
        }
        #endregion

        #region Checks
        /// <summary>
        /// Images of the three manufacturers of the panel made for this application.
        /// </summary>
        public static bool boManufacturerCodeAndApplicationIdValid(ushort wManufacturerCode, ushort wApplicationId)
        {
            return ((wManufacturerCode == 0x1E) || (wManufacturerCode == 0x0C) || (wManufacturerCode == 0x64)) &&
                (wApplicationId == 0x4790);
        }

        /// <summary>
        /// The home buttons of the main bar must be in the image's system bitmaps, which the
        /// plug-in of the panel's manufacturer puts there.
        /// </summary>
        public static bool boVerifyHomeButtons()
        {
            foreach (string strState in new string[] { "Released", "Pushed", "Locked" })
            {
                if (!File.Exists(strSystemPath + strActiveColorPath + "MainBar\\Home" + strState + strSystemBitmapsFileExtension))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A password protected page opens for the user it is protected for and for the
        /// administrator. Once one of their passwords is entered it opens without asking again,
        /// until stand-by resets wCurrentUserId.
        /// </summary>
        public static bool boCheckPassword(Form clForm)
        {
            BaseForm clPage = clForm as BaseForm;
            if ((clPage == null) || !clPage.boPasswordProtection ||
                (wCurrentUserId == clPage.wUserId) || (wCurrentUserId == m_cwAdministratorUserId))
            {
                return true;
            }

            BaseDialog clDialog = new BaseDialog();
            clDialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            clDialog.Width = 2 * cwMainBorderWidth + 256;
            clDialog.Height = 440;
            clDialog.Location = new Point((cwScreenWidth - clDialog.Width) / 2, (cwScreenHeight - clDialog.Height) / 2);
            GUIGroupLabel clLabel = new GUIGroupLabel(cwMainBorderWidth, cwMainBorderWidth, cwFunctionAndBorderWidth);
            clLabel.strCaption = clForm.Text;
            TextBox clPasswordTextBox = new TextBox();
            clPasswordTextBox.Location = new Point(cwMainBorderWidth, cwMainBorderWidth + csdwTitleHeight);
            clPasswordTextBox.Width = cwFunctionAndBorderWidth;
            clPasswordTextBox.Font = CreateFont(FontSizeAndStyle.Large);
            clPasswordTextBox.PasswordChar = '*';
            GUIGenericButton clOkButton = new GUIGenericButton(clImageDialogButtonReleased, clImageDialogButtonPushed, new Point(cwMainBorderWidth, 360), false);
            clOkButton.strCaption = clGeneralSettings.strCaptionOKButton;
            clOkButton.Click += delegate { clDialog.DialogResult = DialogResult.OK; };
            GUIGenericButton clCancelButton = new GUIGenericButton(clImageDialogButtonReleased, clImageDialogButtonPushed, new Point(cwMainBorderWidth + 132, 360), false);
            clCancelButton.strCaption = clGeneralSettings.strCaptionCancelButton;
            clCancelButton.Click += delegate { clDialog.DialogResult = DialogResult.Cancel; };
            clDialog.Controls.Add(clLabel);
            clDialog.Controls.Add(clPasswordTextBox);
            clDialog.Controls.Add(clOkButton);
            clDialog.Controls.Add(clCancelButton);
            new NumericalKeyboard(clDialog, new Point(cwMainBorderWidth, 90));

            bool boAuthorized = false;
            if (clDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (PasswordUser clUser in m_clUsers)
                {
                    if (((clUser.wUserID == clPage.wUserId) || (clUser.wUserID == m_cwAdministratorUserId)) &&
                        (clPasswordTextBox.Text == clUser.dwUserPassword.ToString()))
                    {
                        wCurrentUserId = clUser.wUserID;
                        boAuthorized = true;
                    }
                }
            }
            clDialog.Dispose();
            return boAuthorized;
        }
        #endregion

        #region Sound
        /// <summary>
        /// The key click, if the button feedback is on.
        /// </summary>
        public static void Beep()
        {
            if ((clGeneralSettings != null) && clGeneralSettings.boButtonFeedback)
            {
                Beep(clGeneralSettings.enButtonFeedbackVolume);
            }
        }

        /// <summary>
        /// A click of 30 ms at 2 kHz; enVolume is the loudness in percent.
        /// </summary>
        public static void Beep(Volume enVolume)
        {
            const int csdwSamples = 240;
            MemoryStream clWave = new MemoryStream();
            BinaryWriter clWriter = new BinaryWriter(clWave);
            clWriter.Write(new char[] { 'R', 'I', 'F', 'F' });
            clWriter.Write(36 + csdwSamples);
            clWriter.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
            clWriter.Write(16);
            clWriter.Write((short)1);
            clWriter.Write((short)1);
            clWriter.Write(8000);
            clWriter.Write(8000);
            clWriter.Write((short)1);
            clWriter.Write((short)8);
            clWriter.Write(new char[] { 'd', 'a', 't', 'a' });
            clWriter.Write(csdwSamples);
            for (int sdwSample = 0; sdwSample < csdwSamples; sdwSample++)
            {
                clWriter.Write((byte)(128 + ((sdwSample % 4 < 2) ? 1 : -1) * 127 * (int)enVolume / 100));
            }
            SoundPlaying.SoundPlayer.Play(clWave.ToArray());
        }
        #endregion

        #region Values
        /// <summary>
        /// The bus value of dValue for a value view of enDatapointType; DPT 5.00x is scaled to
        /// percent (ViewFormat 0) or degrees (1), other view formats take the byte as it is.
        /// </summary>
        public static byte[] abDoubleToKnxDpt(double dValue, DataPointTypeValueView enDatapointType, ViewFormat enViewFormat)
        {
            long sdwValue = (long)Math.Round(dValue);
            switch ((byte)enDatapointType)
            {
                case 0: // DPT 5.010
                case 1: // DPT 6.010
                    return new byte[] { (byte)sdwValue };
                case 2: // DPT 7.001
                case 3: // DPT 8.001
                    return new byte[] { (byte)(sdwValue >> 8), (byte)sdwValue };
                case 4: // DPT 12.001
                case 5: // DPT 13.001
                    return new byte[] { (byte)(sdwValue >> 24), (byte)(sdwValue >> 16), (byte)(sdwValue >> 8), (byte)sdwValue };
                case 6: // DPT 9
                    return ConversionCollection.TypeConversion.abDoubleToByteArray(dValue);
                case 7: // DPT 14
                    byte[] abValue = BitConverter.GetBytes((float)dValue);
                    Array.Reverse(abValue);
                    return abValue;
                case 8: // DPT 5.00x
                    if ((byte)enViewFormat == 0)
                    {
                        return new byte[] { (byte)Math.Round(dValue * 255 / 100) };
                    }
                    if ((byte)enViewFormat == 1)
                    {
                        return new byte[] { (byte)Math.Round(dValue * 255 / 360) };
                    }
                    return new byte[] { (byte)sdwValue };
                default:
                    throw new GUIException("Unknown datapoint type " + enDatapointType.ToString());
            }
        }
        #endregion

        #region Profiling
        /// <summary>
        /// Starts a time measurement that StopMeasureInterval writes to the log file; with
        /// boMemory the memory in use is written too.
        /// </summary>
        public static void StartMeasureInterval(string strText, bool boMemory)
        {
            m_strMeasureText = strText;
            m_sdwMeasureStart = Environment.TickCount;
        }

        public static void StopMeasureInterval(string strText, bool boMemory)
        {
            if (m_strMeasureText != null)
            {
                string strLine = m_strMeasureText + strText + (Environment.TickCount - m_sdwMeasureStart).ToString() + " ms";
                if (boMemory)
                {
                    strLine += ", " + GC.GetTotalMemory(false).ToString() + " bytes";
                }
                Program.clLogFile.WriteLine(strLine, FileHandling.Logging.LogCategory.Info);
                m_strMeasureText = null;
            }
        }
        #endregion
    }
}
