/*
 * Builds the first system sub-page as a 2 x 2 block of buttons, each of which opens one settings
 * page. The constructor passes the system-wide password setting and user to the base page. It
 * reuses one button parameter for all four buttons, changing only the caption, and links
 * FrmSystemSettingsSecond as the next sub-page. Each click handler gives its new page the same
 * password protection and user. OpenForm closes the page opened before, remembers the new one and
 * shows it only after boCheckPassword accepts it.
 */
using System;
using System.Windows.Forms;

using Configuration;

namespace GUI
{
    /// <summary>
    /// First sub-page of the system menu: commissioning, data exchange, date and time and
    /// signalling. The pages it opens stay open until DisposeAllOpenForms closes them before
    /// another is opened; FrmSystemSettingsSecond is its next sub-page.
    /// </summary>
    public class FrmSystemSettingsFirst : BasePage
    {
        private BasePage m_clOpenForm;

        public FrmSystemSettingsFirst()
            : base(clGeneralSettings.boPasswordProtectionSystemAll, clGeneralSettings.wPasswordUserSystemAll)
        {
            try
            {
                Width = cwScreenWidth;
                Height = cwScreenHeight;
                // The page is built here rather than by clBuildPage, so it is its own first
                // sub-page.
                clFirstSubPage = this;
                Page clPageParametrization = new Page();
                clPageParametrization.enParamDesc = ParamDesc.SYSTEM_MENU;
                Tag = clPageParametrization;
                Text = clGeneralSettings.strCaptionSystemButton;

                TButton clButtonParameter = new TButton();
                clButtonParameter.enParamDesc = ParamDesc.TEMPLATE_BUTTON;
                clButtonParameter.boVisible = true;
                clButtonParameter.enFunction = ButtonFunction.PAGE_EXIT;
                clButtonParameter.strCaption = clGeneralSettings.strCaptionCommissioningButton;
                // The first argument is the column and the second the row, as in clBuildPage, so
                // the four buttons fill columns 0 and 1 of rows 0 and 1.
                CreateInteractionUnit(0, 0, clButtonParameter, false).Click += new EventHandler(clCommissioningBtn_Click);
                clButtonParameter.strCaption = clGeneralSettings.strCaptionDataExchangeButton;
                CreateInteractionUnit(0, 1, clButtonParameter, false).Click += new EventHandler(clDataExchangeBtn_Click);
                clButtonParameter.strCaption = clGeneralSettings.strCaptionDateTimeButton;
                CreateInteractionUnit(1, 0, clButtonParameter, false).Click += new EventHandler(clDateTimeBtn_Click);
                clButtonParameter.strCaption = clGeneralSettings.strCaptionSignalizationButton;
                CreateInteractionUnit(1, 1, clButtonParameter, false).Click += new EventHandler(clSignalingBtn_Click);

                clNextSubPage = new FrmSystemSettingsSecond(this);
                GenerateMainBarControls();
            }
            catch (Exception clException)
            {
                throw new GUIException("Could not instance the page SystemSettingsFirst!", clException);
            }
        }

        private void clCommissioningBtn_Click(object sender, EventArgs e)
        {
            OpenForm(new FrmCommissioning(boPasswordProtection, wUserId));
        }

        private void clDataExchangeBtn_Click(object sender, EventArgs e)
        {
            OpenForm(new FrmDataExchange(boPasswordProtection, wUserId));
        }

        private void clDateTimeBtn_Click(object sender, EventArgs e)
        {
            OpenForm(new FrmDateTime(boPasswordProtection, wUserId));
        }

        private void clSignalingBtn_Click(object sender, EventArgs e)
        {
            OpenForm(new FrmSignaling(boPasswordProtection, wUserId));
        }

        private void OpenForm(BasePage clForm)
        {
            DisposeAllOpenForms();
            // The page is stored before the password check, so a page whose password is refused is
            // still closed by the next DisposeAllOpenForms.
            m_clOpenForm = clForm;
            if (boCheckPassword(clForm))
            {
                clForm.Show();
            }
        }

        /// <summary>
        /// Closes the page opened from here.
        /// </summary>
        public void DisposeAllOpenForms()
        {
            // Only the page opened last is tracked; closing it and clearing the field makes a
            // second call do nothing.
            if (m_clOpenForm != null)
            {
                m_clOpenForm.Close();
                m_clOpenForm = null;
            }
        }
    }
}
