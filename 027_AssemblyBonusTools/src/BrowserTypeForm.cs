/*
 * Shows a small fixed dialog where the user picks one of three browser naming choices (file name,
 * part number or default); the dialog renames nothing itself and instead raises parameterless
 * events that its owner subscribes to. Each control property unhooks its handler from the old
 * control and hooks it to the new one, and InitializeComponent assigns them all in the
 * constructor. Load fills the combo, and picking part number while ContainsSuppressed is true
 * disables Apply. Closing sets IsClosing, raises BrowserRenameFinished and saves the position.
 * WndProc serves a UI Automation provider that is made on first request, and button clicks raise a
 * UIA Invoked event through it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AssemblyBonusTools.My.Resources;
using Autodesk.LorsaLio;
using Microsoft.VisualBasic.CompilerServices;

namespace AssemblyBonusTools
{
    /// <summary>
    /// Derives from ASTBaseForm, which supplies InitBaseForm and Saveposition used below.
    /// </summary>
    internal class BrowserTypeForm : ASTBaseForm
    {
        /// <summary>
        /// The three delegates carry no arguments, so a subscriber gets no data with the event
        /// itself.
        /// </summary>
        public delegate void BrowserRenameApplyEventHandler();
        public delegate void BrowserRenameFinishedEventHandler();
        public delegate void BrowserRenameHelpEventHandler();
        /// <summary>
        /// Becomes true once FormClosing starts and is never reset, so a closed instance keeps
        /// reporting it.
        /// </summary>
        private bool m_IsClosing = false;
        /// <summary>
        /// Written only through ContainsSuppressed and read only by the combo selection handler.
        /// </summary>
        private bool m_IsSuppressed = false;
        /// <summary>
        /// Stays null until the first UIA root request reaches WndProc; until then FireInvokeEvent
        /// raises nothing.
        /// </summary>
        private UiaAccessibleObjectBase m_Provider;

        [AccessedThroughProperty("Button_HELP")]
        private System.Windows.Forms.Button _Button_HELP;

        internal virtual System.Windows.Forms.Button Button_HELP
        {
            get
            {
                return _Button_HELP;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is built on each set, and removing it still works because
                // delegates for the same method and target compare equal.
                var withEventsField__Button_HELP_Click = new EventHandler(Button_HELP_Click);
                if (_Button_HELP != null)
                {
                    _Button_HELP.Click -= withEventsField__Button_HELP_Click;
                }

                // Unhooking before replacing keeps a discarded button from still calling
                // Button_HELP_Click.
                _Button_HELP = value;
                if (_Button_HELP != null)
                {
                    _Button_HELP.Click += withEventsField__Button_HELP_Click;
                }
            }
        }


        public bool IsClosing
        {
            get
            {
                return m_IsClosing;
            }
        }

        /// <summary>
        /// Write-only, and it does not re-check Apply; the new value takes effect only on the next
        /// selection change, so an owner should set it before Load picks the first item.
        /// </summary>
        public bool ContainsSuppressed
        {
            set
            {
                m_IsSuppressed = value;
            }
        }

        public event BrowserRenameApplyEventHandler BrowserRenameApply;
        public event BrowserRenameFinishedEventHandler BrowserRenameFinished;
        public event BrowserRenameHelpEventHandler BrowserRenameHelp;
        private System.ComponentModel.IContainer components;

        public BrowserTypeForm() : base("AssemblyBonusToolsBrowserRenameForm")
        {
            // The handlers are attached before InitializeComponent, so they are in place before
            // any control exists.
            base.Load += BrowserTypeForm_Load;
            base.FormClosing += BrowserTypeForm_FormClosing;
            base.HelpRequested += BrowserTypeForm_HelpRequested;
            m_Provider = null;
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [AccessedThroughProperty("lblBrowserType")]
        private Label _lblBrowserType;

        internal virtual Label lblBrowserType
        {
            get
            {
                return _lblBrowserType;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblBrowserType = value;
            }
        }

        [AccessedThroughProperty("cmdApply")]
        private System.Windows.Forms.Button _cmdApply;

        internal virtual System.Windows.Forms.Button cmdApply
        {
            get
            {
                return _cmdApply;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__cmdApply_Click = new EventHandler(cmdApply_Click);
                if (_cmdApply != null)
                {
                    _cmdApply.Click -= withEventsField__cmdApply_Click;
                }

                _cmdApply = value;
                if (_cmdApply != null)
                {
                    _cmdApply.Click += withEventsField__cmdApply_Click;
                }
            }
        }

        [AccessedThroughProperty("cmdClose")]
        private System.Windows.Forms.Button _cmdClose;

        internal virtual System.Windows.Forms.Button cmdClose
        {
            get
            {
                return _cmdClose;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__cmdClose_Click = new EventHandler(cmdClose_Click);
                if (_cmdClose != null)
                {
                    _cmdClose.Click -= withEventsField__cmdClose_Click;
                }

                _cmdClose = value;
                if (_cmdClose != null)
                {
                    _cmdClose.Click += withEventsField__cmdClose_Click;
                }
            }
        }

        [AccessedThroughProperty("cboBrowserType")]
        private ComboBox _cboBrowserType;

        internal virtual ComboBox cboBrowserType
        {
            get
            {
                return _cboBrowserType;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Binding SelectedIndexChanged here means every selection change, including the
                // one Load makes, re-evaluates whether Apply is enabled.
                var withEventsField__cboBrowserType_SelectedIndexChanged = new EventHandler(cboBrowserType_SelectedIndexChanged);
                if (_cboBrowserType != null)
                {
                    _cboBrowserType.SelectedIndexChanged -= withEventsField__cboBrowserType_SelectedIndexChanged;
                }

                _cboBrowserType = value;
                if (_cboBrowserType != null)
                {
                    _cboBrowserType.SelectedIndexChanged += withEventsField__cboBrowserType_SelectedIndexChanged;
                }
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            cboBrowserType = new ComboBox();
            lblBrowserType = new Label();
            cmdApply = new System.Windows.Forms.Button();
            cmdClose = new System.Windows.Forms.Button();
            Button_HELP = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // cboBrowserType
            // 
            cboBrowserType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBrowserType.Location = new System.Drawing.Point(112, 16);
            cboBrowserType.Name = "cboBrowserType";
            cboBrowserType.Size = new System.Drawing.Size(208, 21);
            cboBrowserType.TabIndex = 0;
            // 
            // lblBrowserType
            // 
            lblBrowserType.Location = new System.Drawing.Point(12, 16);
            lblBrowserType.Name = "lblBrowserType";
            lblBrowserType.Size = new System.Drawing.Size(92, 16);
            lblBrowserType.TabIndex = 1;
            lblBrowserType.Text = Resources.IDS_BROTYPE_NEWNAME;
            // 
            // cmdApply
            // 
            cmdApply.Location = new System.Drawing.Point(154, 59);
            cmdApply.Name = "cmdApply";
            cmdApply.Size = new System.Drawing.Size(80, 24);
            cmdApply.TabIndex = 2;
            cmdApply.Text = Resources.IDS_APPLY;
            // 
            // cmdClose
            // 
            cmdClose.DialogResult = DialogResult.Cancel;
            cmdClose.Location = new System.Drawing.Point(240, 59);
            cmdClose.Name = "cmdClose";
            cmdClose.Size = new System.Drawing.Size(80, 24);
            cmdClose.TabIndex = 3;
            cmdClose.Text = Resources.IDS_BROTYPE_CLOSE;
            // 
            // Button_HELP
            // 
            Button_HELP.Location = new System.Drawing.Point(12, 59);
            Button_HELP.Name = "Button_HELP";
            Button_HELP.Size = new System.Drawing.Size(25, 23);
            Button_HELP.TabIndex = 4;
            Button_HELP.UseVisualStyleBackColor = true;
            // 
            // BrowserTypeForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = cmdClose;
            ClientSize = new System.Drawing.Size(336, 94);
            Controls.Add(Button_HELP);
            Controls.Add(cmdClose);
            Controls.Add(cmdApply);
            Controls.Add(lblBrowserType);
            Controls.Add(cboBrowserType);
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "BrowserTypeForm";
            StartPosition = FormStartPosition.Manual;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = Resources.IDS_RENNODES_DISPNAME;
            TopMost = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// Fills the combo and the help image after the form is created; a failure leaves the
        /// dialog open with whatever was filled.
        /// </summary>
        private void BrowserTypeForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Don't do save position as height will be different since
                // user changed height after save position was done
                InitBaseForm(false);
                // The items are added in the order file name, part number, default, which gives
                // each one its index.
                cboBrowserType.Items.Add(Resources.IDS_FILENAME);
                cboBrowserType.Items.Add(Resources.IDS_PARTNUM);
                cboBrowserType.Items.Add(Resources.IDS_DEFAULT);
                // With DropDownList, setting Text to a matching item selects it, so
                // SelectedIndexChanged fires and sets Apply's state for the first time.
                cboBrowserType.Text = Resources.IDS_FILENAME;
                // Set the image for the help button
                Button_HELP.BackgroundImage = Resources.btnHelp_Image;
                Button_HELP.BackgroundImageLayout = ImageLayout.Zoom;
            }
            catch (Exception ex)
            {
                // The exception is recorded and cleared at once, so it is swallowed.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void cboBrowserType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disable the apply button if contains suppressed features or members
            if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(((ComboBox)sender).SelectedItem, Resources.IDS_PARTNUM, false), m_IsSuppressed)))
            {
                cmdApply.Enabled = false;
            }
            else
                cmdApply.Enabled = true;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Normal flow for Cancel button
            FireInvokeEvent((System.Windows.Forms.Button)sender);
            // Clearing the result cancels the automatic close that the Cancel DialogResult would
            // cause, so the form closes only through the Close call passed to UIASupport.Invoke.
            DialogResult = DialogResult.None;
            Autodesk.UiaSupport.UIASupport.Invoke(new Action(() =>
            {
                Close();
            }));
        }

        private void cmdApply_Click(object sender, EventArgs e)
        {
            try
            {
                FireInvokeEvent((System.Windows.Forms.Button)sender);
                // The owner does the actual rename in this handler; any exception it throws is
                // swallowed here and the dialog stays open.
                BrowserRenameApply?.Invoke();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void BrowserTypeForm_FormClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // The flag is set before the event so that BrowserRenameFinished subscribers
                // already see IsClosing as true.
                m_IsClosing = true;
                BrowserRenameFinished?.Invoke();
                // Saveposition runs after the owner is notified; if a subscriber throws, it is
                // skipped.
                Saveposition();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void Button_HELP_Click(object sender, EventArgs e)
        {
            try
            {
                FireInvokeEvent((System.Windows.Forms.Button)sender);
                // Clicking the help button and pressing F1 both raise the same event, but only the
                // button click raises the UIA Invoked event first.
                BrowserRenameHelp?.Invoke();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void BrowserTypeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                // The F1 path raises help without any automation notification.
                BrowserRenameHelp?.Invoke();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_GETOBJECT = 0x003D;
            const int OBJID_UIAROOT = -25;
            // Only the UIA root request gets a provider; base.WndProc runs for every other
            // message.
            if (m.Msg == WM_GETOBJECT & m.LParam.ToInt64() == OBJID_UIAROOT)
            {
                if (m_Provider is null)
                {
                    // The provider is created once and reused for later requests and for
                    // FireInvokeEvent.
                    m_Provider = new BrowserTypeFormAccessible(this);
                }
                // The result is written into the message and base handling is skipped, because the
                // UIA request has already been answered.
                m.Result = UiaCoreProviderApi.UiaReturnRawElementProvider(Handle, m.WParam, m.LParam, ElementProxy.StaticWrap(m_Provider));
                return;
            }
            base.WndProc(ref m);
        }

        private void FireInvokeEvent(System.Windows.Forms.Button button)
        {
            // 20009 is the UI Automation Invoke_Invoked event id.
            const int UIA_Invoke_InvokedEventId = 20009;
            // Nothing is raised when the button is null, no UIA client is listening, or no root
            // request has created the provider yet.
            if (!((object)button is null | !UiaCoreProviderApi.UiaClientsAreListening() | m_Provider is null))
            {
                var eleInfo = ElementInfoHelper.GetAutomationElementInfoFromHandle(button.Handle, Handle);
                // Name is blanked and AutomationId takes the control name, so clients see an id
                // such as cmdApply rather than the localized button text.
                eleInfo.Name = "";
                // Don't remove. Use this over the Text property
                eleInfo.AutomationId = button.Name;
                ElementInfoHelper.RaiseCustomAutomationEvent(m_Provider, UIA_Invoke_InvokedEventId, null, eleInfo);
            }
        }
    }
}
