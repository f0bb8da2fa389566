/*
 * Base dialog that gives subclasses a shared row of OK, Cancel, Apply, Help and two extra buttons
 * in a table layout. Each button's Click handler forwards to a protected virtual On...Button hook
 * that subclasses override. Only the OK hook has default behaviour, which runs child validation.
 * The Show... properties store flags and reapply visibility to every optional button at once.
 * SupportOldTheme switches the buttons to fixed legacy sizes.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Autodesk.iLogic.CommonUI.UI
{
    [System.CLSCompliant(false)]
    public partial class CommonModalDialog : CommonForm
    {
        #region Constructor

        public CommonModalDialog()
            : base()
        {
            // InitializeComponent must run first, because it creates the buttons that
            // UpdateButtonVisibility touches. With the field defaults, Cancel is shown and Apply,
            // Help and both extra buttons are hidden.
            InitializeComponent();
            UseWindowOwner = false;
            UpdateButtonVisibility();
        }

        #endregion

        #region Properties

        protected SimpleButton OkButton
        {
            get
            {
                return m_okButton;
            }
        }

        protected SimpleButton TheCancelButton
        {
            get
            {
                return m_cancelButton;
            }
        }

        protected SimpleButton ApplyButton
        {
            get
            {
                return m_applyButton;
            }
        }

        protected SimpleButton ExtraButton
        {
            get
            {
                return m_extraButton;
            }
        }

        protected SimpleButton SecondExtraButton
        {
            get
            {
                return m_secondExtraButton;
            }
        }

        protected CommonHelpButton TheHelpButton
        {
            get
            {
                return m_helpButton;
            }
        }

        protected TableLayoutPanel ButtonLayoutPanel
        {
            get
            {
                return m_buttonLayoutPanel;
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void OnOkButton()
        {
            // AutoValidate is disabled on the form, so validation happens only here. The OK button
            // carries DialogResult.OK, which closes the dialog. Resetting the result to None when
            // any child fails validation keeps the dialog open, so overrides should call this base
            // to keep that check.
            if (!ValidateChildren())
            {
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Cancel skips validation because CausesValidation is false, and it closes with
        /// DialogResult.Cancel. This hook runs on its Click.
        /// </summary>
        protected virtual void OnCancelButton()
        {
        }

        protected virtual void OnApplyButton()
        {
        }

        protected virtual void OnHelpButton()
        {
        }

        protected virtual void OnExtraButton()
        {
        }

        protected virtual void OnSecondExtraButton()
        {
        }

        #endregion

        #region Implementation

        private void okButton_Click(object sender, EventArgs e)
        {
            OnOkButton();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            OnCancelButton();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            OnApplyButton();
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            OnHelpButton();
        }

        private void extraButton_Click(object sender, EventArgs e)
        {
            OnExtraButton();
        }

        private void secondExtraButton_Click(object sender, EventArgs e)
        {
            OnSecondExtraButton();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Each Show... setter stores its flag and then reapplies visibility for all five optional
        /// buttons. The OK button's visibility is never changed here.
        /// </summary>
        public bool ShowCancelButton
        {
            get
            {
                return m_showCancelButton;
            }
            set
            {
                m_showCancelButton = value;
                UpdateButtonVisibility();
            }
        }

        public bool ShowApplyButton
        {
            get
            {
                return m_showApplyButton;
            }
            set
            {
                m_showApplyButton = value;
                UpdateButtonVisibility();
            }
        }

        public bool ShowHelpButton
        {
            get
            {
                return m_showHelpButton;
            }
            set
            {
                m_showHelpButton = value;
                UpdateButtonVisibility();
            }
        }

        public bool ShowExtraButton
        {
            get
            {
                return m_showExtraButton;
            }
            set
            {
                m_showExtraButton = value;
                UpdateButtonVisibility();
            }
        }

        public bool ShowSecondExtraButton
        {
            get
            {
                return m_showSecondExtraButton;
            }
            set
            {
                m_showSecondExtraButton = value;
                UpdateButtonVisibility();
            }
        }

        public bool SupportOldTheme
        {
            get
            {
                return m_supportOldTheme;
            }
            set
            {
                m_supportOldTheme = value;
                SetOldTheme();
            }
        }

        #endregion

        #region Implementation

        private void UpdateButtonVisibility()
        {
            m_cancelButton.Visible = m_showCancelButton;
            m_applyButton.Visible = m_showApplyButton;
            m_helpButton.Visible = m_showHelpButton;
            m_extraButton.Visible = m_showExtraButton;
            m_secondExtraButton.Visible = m_showSecondExtraButton;
        }

        /// <summary>
        /// Does nothing unless SupportOldTheme is true, and nothing here undoes the sizing when the
        /// flag is later cleared. The help button is limited to the light theme, and every other
        /// button gets the legacy size and margin.
        /// </summary>
        public void SetOldTheme()
        {
            if (!m_supportOldTheme)
                return;

            m_helpButton.SupportLightThemeOnly();

            SetOldThemeValues(m_cancelButton);
            SetOldThemeValues(m_okButton);
            SetOldThemeValues(m_applyButton);
            SetOldThemeValues(m_extraButton);
            SetOldThemeValues(m_secondExtraButton);

            // Update forces the layout panel to repaint any invalidated area right away.
            m_buttonLayoutPanel.Update();
        }

        private void SetOldThemeValues(SimpleButton button)
        {
            // Setting MinimumSize as well as Size stops the table layout from shrinking the button
            // below 80x24. The margin is 4 pixels on every side.
            Size size = new(80, 24);
            button.MinimumSize = size;
            button.Size = size;
            Padding padding = new(4);
            button.Margin = padding;
        }

        #endregion
    }
}
